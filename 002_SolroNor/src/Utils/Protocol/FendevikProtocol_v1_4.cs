/*
 * Implements version 1.4 of a controller's binary command protocol by overriding the batch
 * commands of the 1.3 class. These cover reading firmware page info, logger records, users with
 * their limits and level-meter table rows, and writing those tables. Each method fills the
 * inherited _outBuffer with a command byte, a subcommand and a 16-bit little-endian start index
 * and record count, then calls SendCommand with the request length and the expected reply size. It
 * then decodes fixed-size records from _inBuffer starting at offset 5. When check_crc is set, the
 * method verifies CRC16 values itself: the header and each record for reads, the block of status
 * bytes for writes. On a mismatch or a bad status byte it logs the error and returns false.
 * Because both buffers are shared fields, a reply must be decoded right after its own SendCommand,
 * before any other command reuses them.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Runtime.InteropServices;
using SolroNor.Data;


using System.Windows.Forms;

using Microsoft.Win32;






namespace SolroNor.Utils.Protocol
{
	//----------------------------------------------------
	//-------Бензоаппарат АЗС протокол версии 1.4---------
	//----------------------------------------------------
	class FendevikProtocol_v1_4 : FendevikProtocol_v1_3
	{
		/// <summary>
		/// The label that identifies this protocol version; derived classes override it with their
		/// own.
		/// </summary>
		public override String NameProtocol
		{
			get { return "Protocol [1.4]"; }
		}

		/// <summary>
		/// Takes no extra state; the link and the controller record are handed to the 1.3 base,
		/// which owns the buffers and the logger.
		/// </summary>
		public FendevikProtocol_v1_4(DataLinkProtocol protocol, DbController controller)
			: base(protocol, controller)
		{
		}

		/// <summary>
		/// Reads count firmware page records from index onward. Each record is 11 bytes: a status
		/// byte, a 4-byte version, a 4-byte CRC32 and a 2-byte CRC16. For count = 3 the expected
		/// reply is 5 + 33 + 2 = 40 bytes.
		/// </summary>
		public override bool BootloaderGetPageInfo2(int index, int count, bool check_crc, out FirmwarePageInfo[] pageInfo)
		{
			_outBuffer[0] = 0x82;  //Команда
			_outBuffer[1] = 0x01;  //Подкоманда

			// Index and count go out as little-endian 16-bit values, so index 300 becomes 0x2C,
			// 0x01; values above 65535 lose their high bits.
			_outBuffer[2] = (byte)(index & 0xFF);
			_outBuffer[3] = (byte)((index >> 8) & 0xFF);

			_outBuffer[4] = (byte)(count & 0xFF);
			_outBuffer[5] = (byte)((count >> 8) & 0xFF);


			int size_answer = 5 + count * 11 + 2;
			// SendCommand is told not to check the CRC, because verification is done below, part
			// by part, when check_crc is set.
			SendCommand(6, size_answer, "BootloaderGetPageInfo_130_1", check_crc: false);

			int error_code = _inBuffer[2];
			// The array is allocated before any check, so the out parameter is set even when false
			// is returned; entries from the failing record on stay null.
			pageInfo = new FirmwarePageInfo[count];

			if (check_crc)
			{
				int pos = 5;
				// The reply header's CRC16 sits little-endian in bytes 3 and 4 and is compared
				// with a CRC over the three bytes before it (pos - 2 = 3).
				UInt16 crc_orig = (UInt16)(_inBuffer[pos - 2] | (_inBuffer[pos - 1] << 8));
				UInt16 crc_calc = CrcHelper.CRC16(_inBuffer, pos - 2);
				if (crc_calc != crc_orig)
				{
					string msg = string.Format("Входящий пакет. Не совпала контрольная сумма (заголовок)[{0:X}] - [{1:X}].", crc_calc, crc_orig);
					_logger.Error(msg);
					return false;
				}
				UInt16 crc_orig2 = (UInt16)(_inBuffer[size_answer - 2] | (_inBuffer[size_answer - 1] << 8));
				UInt16 crc_calc2 = CrcHelper.CRC16(_inBuffer, size_answer - 2);
			}

			for (int j = 0; j < count; j++)
			{
				// Records are packed back to back from offset 5, so record 2 of this layout starts
				// at 5 + 2 * 11 = 27.
				int pos = 5 + j * 11;
				if (check_crc)
				{
					// The record's own CRC16 is its last two bytes (pos + 9, pos + 10) and covers
					// the status byte plus the 8 data bytes.
					int end_pos = pos + 1 + 8 + 2;
					UInt16 crc_orig = (UInt16)(_inBuffer[end_pos - 2] | (_inBuffer[end_pos - 1] << 8));
					UInt16 crc_calc = CrcHelper.CRC16(_inBuffer, pos, 1 + 8);
					if (crc_calc != crc_orig)
					{
						string msg = string.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crc_calc, crc_orig);
						_logger.Error(msg);
						return false;
					}
				}



				pageInfo[j] = new FirmwarePageInfo();
				// The status byte at pos is not inspected here; only the version and CRC32 that
				// follow it are decoded.
				pageInfo[j].Version = (UInt32)Pack.LE_To_UInt32(_inBuffer, pos + 1);
				pageInfo[j].CRC32 = (UInt32)Pack.LE_To_UInt32(_inBuffer, pos + 5);

			}
			return true;
		}


		/// <summary>читаем список записей логгера</summary>
		/// <param name="index">начиная с N записи.</param>
		/// <param name="count">Количество записей.</param>
		/// <param name="check_crc">применять CRC.</param>
		/// <param name="messages">Записи логгера.</param>
		/// <returns>результат</returns>
		public override bool GroupGetLogger2(int index, int count, bool check_crc, out ControllerLoggerMessage[] messages)
		{
			// Reads count logger records of 43 bytes each: a status byte, 40 data bytes and a
			// CRC16. For count = 2 the reply is 5 + 86 + 2 = 93 bytes.
			_outBuffer[0] = 0x78;  //Команда
			_outBuffer[1] = 0x05;  //Подкоманда

			_outBuffer[2] = (byte)(index & 0xFF);
			_outBuffer[3] = (byte)((index >> 8) & 0xFF);

			_outBuffer[4] = (byte)(count & 0xFF);
			_outBuffer[5] = (byte)((count >> 8) & 0xFF);


			int size_answer = 5 + count * 43 + 2;
			SendCommand(6, size_answer, "GroupGetLogger_120_5", check_crc: false);

			int error_code = _inBuffer[2];
			messages = new ControllerLoggerMessage[count];

			if (check_crc)
			{
				int pos = 5;
				UInt16 crc_orig = (UInt16)(_inBuffer[pos - 2] | (_inBuffer[pos - 1] << 8));
				UInt16 crc_calc = CrcHelper.CRC16(_inBuffer, pos - 2);
				if (crc_calc != crc_orig)
				{
					string msg = string.Format("Входящий пакет. Не совпала контрольная сумма (заголовок)[{0:X}] - [{1:X}].", crc_calc, crc_orig);
					_logger.Error(msg);
					return false;
				}
				UInt16 crc_orig2 = (UInt16)(_inBuffer[size_answer - 2] | (_inBuffer[size_answer - 1] << 8));
				UInt16 crc_calc2 = CrcHelper.CRC16(_inBuffer, size_answer - 2);
			}

			for (int j = 0; j < count; j++)
			{
				//Записей с ошибкой CRC может не быть, значит остальные записи по смещениям cдвинутся!
				int pos = 5 + j * 43;
				if (check_crc)
				{
					// The record CRC covers the status byte and all 40 data bytes, 41 bytes in
					// all, and is stored in the two bytes after them.
					int end_pos = pos + 1 + 40 + 2;
					UInt16 crc_orig = (UInt16)(_inBuffer[end_pos - 2] | (_inBuffer[end_pos - 1] << 8));
					UInt16 crc_calc = CrcHelper.CRC16(_inBuffer, pos, 1 + 40);
					if (crc_calc != crc_orig)
					{
						string msg = string.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crc_calc, crc_orig);
						_logger.Error(msg);
						return false;
					}
				}
				// Status 4 marks a record the controller itself flagged with a CRC error; it is
				// only logged, and the record is still decoded with ErrorCode 4 so the caller can
				// see it.
				if (_inBuffer[pos] == 4)
				{
					string msg = string.Format("Входящий пакет. Ошибка CRC сообщения при чтении данных на контроллере [{0}][{1}].", j, _inBuffer[pos]);
					_logger.Error(msg);
				}
				// Any other non-zero status aborts the whole batch, leaving this and later array
				// entries null.
				if (_inBuffer[pos] != 0 && _inBuffer[pos] != 4)
				{
					string msg = string.Format("Входящий пакет. Ошибка при чтении данных на контроллере [{0}][{1}].", j, _inBuffer[pos]);
					_logger.Error(msg);
					return false;
				}
				messages[j] = new ControllerLoggerMessage();
				messages[j].ErrorCode = _inBuffer[pos];
				// Layout after the status byte: crc16 at 1–2, time 3–6, message id 7–10, major and
				// minor codes 11–14, user id 15–18, three 32-bit params 19–30, five 16-bit params
				// 31–40. The 16-bit fields are read as 32-bit values and masked, so the two bytes
				// that belong to the next field are dropped.
				messages[j].m_crc16 = (UInt16)(Pack.LE_To_UInt32(_inBuffer, pos + 1) & 0xFFFF);
				messages[j].m_time = (UInt32)Pack.LE_To_UInt32(_inBuffer, pos + 3);
				messages[j].m_msgId = (UInt32)Pack.LE_To_UInt32(_inBuffer, pos + 7);
				messages[j].m_codeMajor = (UInt16)(Pack.LE_To_UInt32(_inBuffer, pos + 11) & 0xFFFF);
				messages[j].m_codeMinor = (UInt16)(Pack.LE_To_UInt32(_inBuffer, pos + 13) & 0xFFFF);
				messages[j].m_userId = (UInt32)Pack.LE_To_UInt32(_inBuffer, pos + 15);
				messages[j].m_params_32_0 = (UInt32)Pack.LE_To_UInt32(_inBuffer, pos + 19);
				messages[j].m_params_32_1 = (UInt32)Pack.LE_To_UInt32(_inBuffer, pos + 23);
				messages[j].m_params_32_2 = (UInt32)Pack.LE_To_UInt32(_inBuffer, pos + 27);
				messages[j].m_params_16_0 = (UInt16)(Pack.LE_To_UInt32(_inBuffer, pos + 31) & 0xFFFF);
				messages[j].m_params_16_1 = (UInt16)(Pack.LE_To_UInt32(_inBuffer, pos + 33) & 0xFFFF);
				messages[j].m_params_16_2 = (UInt16)(Pack.LE_To_UInt32(_inBuffer, pos + 35) & 0xFFFF);
				// This one parameter is cast to a signed Int16, so a raw 0xFFFF comes out as -1.
				messages[j].m_params_16_3 = (Int16)(Pack.LE_To_UInt32(_inBuffer, pos + 37) & 0xFFFF);
				messages[j].m_params_16_4 = (UInt16)(Pack.LE_To_UInt32(_inBuffer, pos + 39) & 0xFFFF);
			}
			return true;
		}
		/// <summary>
		/// Writes count level-meter table rows of 12 bytes each, starting at table row index. Each
		/// row is two zero bytes, a 2-byte level in mm, a 4-byte volume and a 4-byte reserve value.
		/// </summary>
		public override bool GroupSetConfigLmTable2(int index_urov, int index, int count, bool check_crc, LevelMeterTableData[] lmTableConfig)
		{
			_outBuffer[0] = 0x78;  //Команда
			_outBuffer[1] = 0x08;  //Подкоманда

			_outBuffer[2] = (byte)(index & 0xFF);
			_outBuffer[3] = (byte)((index >> 8) & 0xFF);

			_outBuffer[4] = (byte)(count & 0xFF);
			_outBuffer[5] = (byte)((count >> 8) & 0xFF);

			int size_packet = 12;
			for (int j = 0; j < count; j++)
			{
				int pos = 6 + j * size_packet;							//12 байт - размер записи
				// The 32-bit writes for the 2-byte fields are spaced only 2 bytes apart, so each
				// one lays its high bytes over the start of the next field, which the next write
				// then replaces. These writes must stay in ascending offset order.
				Pack.UInt32_To_LE(0, _outBuffer, pos);					//2 байта 
				Pack.UInt32_To_LE((UInt32)lmTableConfig[j].LevelMm, _outBuffer, pos + 2);	//2 байта 
				Pack.UInt32_To_LE((UInt32)lmTableConfig[j].Volume, _outBuffer, pos + 4);	//4 байт
				Pack.UInt32_To_LE((UInt32)lmTableConfig[j].Reserv, _outBuffer, pos + 8);	//4 байт
			}
			/*
			1 - Возвращаемое значение
			2 - CRC16 заголовка ответа (возвращаемые данные отсутствуют)
			*/
			int size_answer_ok = 5 + count * 1 + 2;
			// A successful reply holds one status byte per row plus a CRC16. The error variant is
			// 2 bytes longer, and the larger size is what SendCommand waits for. For count = 4: ok
			// = 11, error = 13.
			int size_answer_error = size_answer_ok + 2;
			SendCommand(6 + count * size_packet, size_answer_error, "GroupSetConfigLmTable2_120_8", check_crc: false);
			if (check_crc)
			{
				int end_pos1 = size_answer_ok;
				UInt16 crc_orig = (UInt16)(_inBuffer[end_pos1 - 2] | (_inBuffer[end_pos1 - 1] << 8));
				// The CRC covers the count status bytes starting at offset 5 and is read from the
				// two bytes that follow them (size_answer_ok - 2).
				UInt16 crc_calc = CrcHelper.CRC16(_inBuffer, 5, count);
				if (crc_calc != crc_orig)
				{
					string msg = string.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crc_calc, crc_orig);
					_logger.Error(msg);
					return false;
				}

				int end_pos2 = size_answer_error;
				UInt16 crc_orig2 = (UInt16)(_inBuffer[end_pos2 - 2] | (_inBuffer[end_pos2 - 1] << 8));
				UInt16 crc_calc2 = CrcHelper.CRC16(_inBuffer, end_pos2 - 2);
			}
			for (int j = 0; j < count; j++)
			{
				// The first row with a non-zero status makes the whole call return false, and its
				// index and code are logged.
				if (_inBuffer[5 + j] != 0)
				{
					string msg = string.Format("Входящий пакет. Ошибка при записи данных на контроллере [{0}][{1}].", j, _inBuffer[5 + j]);
					_logger.Error(msg);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Writes count user records of 66 bytes each. Every record is a ControllerUser_v1_0
		/// serialized with ByteUtils, followed by an 18-byte limit block.
		/// </summary>
		public override bool GroupSetConfigUserLimit2(int index, int count, bool check_crc, ControllerUser[] config, UserLimit[] userLimit)
		{
			_outBuffer[0] = 0x78;  //Команда
			_outBuffer[1] = 0x04;  //Подкоманда

			_outBuffer[2] = (byte)(index & 0xFF);
			_outBuffer[3] = (byte)((index >> 8) & 0xFF);

			_outBuffer[4] = (byte)(count & 0xFF);
			_outBuffer[5] = (byte)((count >> 8) & 0xFF);

			int size_packet = 66;
			for (int j = 0; j < count; j++)
			{
				int pos = 6 + j * size_packet;

				//48
				ControllerUser_v1_0 user1_0 = new ControllerUser_v1_0();
				user1_0.InitFromControllerUser(config[j]);
				byte[] buffer = ByteUtils<ControllerUser_v1_0>.GetBytes(user1_0);
				Array.Copy(buffer, 0, _outBuffer, pos, buffer.Length);


				// Limits are sent as integer hundredths, truncated toward zero: 12.345 becomes
				// 1234. A negative value, or one too large for uint, makes the decimal-to-uint
				// cast throw OverflowException.
				uint day_limit = (uint)(userLimit[j].DayLimit * 100);
				uint month_limit = (uint)(userLimit[j].MonthLimit * 100);
				// The year is sent as an offset from 2000, matching the reader below, which adds
				// 2000 back.
				int year = userLimit[j].DateLastFilling.Year - 2000;
				uint month_to = (uint)(userLimit[j].DateLastFilling.Month);
				uint day_to = (uint)(userLimit[j].DateLastFilling.Day);
				// The limit block starts right after the marshaled user structure. size_packet =
				// 66 assumes that structure plus the 18-byte block fills the record.
				int pos2 = pos + Marshal.SizeOf(user1_0);
				Pack.UInt32_To_LE(userLimit[j].UserId, _outBuffer, pos2);	//4 байт 
				Pack.UInt32_To_LE(day_limit, _outBuffer, pos2 + 4);			//4 байт
				Pack.UInt32_To_LE(month_limit, _outBuffer, pos2 + 8);		//4 байт
				Pack.UInt32_To_LE((uint)year, _outBuffer, pos2 + 12);			//2 байт
				Pack.UInt32_To_LE(month_to, _outBuffer, pos2 + 14);			//2 байт
				// This last 32-bit write reaches 2 bytes past the 18-byte block. The next record's
				// user bytes overwrite them, and after the final record they lie beyond the length
				// passed to SendCommand.
				Pack.UInt32_To_LE(day_to, _outBuffer, pos2 + 16);				//2 байт
																				//18 байт
			}
			int size_answer_ok = 5 + count * 1 + 2;
			int size_answer_error = size_answer_ok + 2;
			// Request length is the 6-byte header plus all records: for count = 2 that is 6 + 132
			// = 138 bytes.
			SendCommand(6 + count * size_packet, size_answer_error, "SetConfigUserLimit_120_4", check_crc: false);
			if (check_crc)
			{
				int end_pos1 = size_answer_ok;
				UInt16 crc_orig = (UInt16)(_inBuffer[end_pos1 - 2] | (_inBuffer[end_pos1 - 1] << 8));
				UInt16 crc_calc = CrcHelper.CRC16(_inBuffer, 5, count);
				if (crc_calc != crc_orig)
				{
					string msg = string.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crc_calc, crc_orig);
					_logger.Error(msg);
					return false;
				}

				int end_pos2 = size_answer_error;
				UInt16 crc_orig2 = (UInt16)(_inBuffer[end_pos2 - 2] | (_inBuffer[end_pos2 - 1] << 8));
				UInt16 crc_calc2 = CrcHelper.CRC16(_inBuffer, end_pos2 - 2);
			}

			for (int j = 0; j < count; j++)
			{
				if (_inBuffer[5 + j] != 0)
				{
					string msg = string.Format("Входящий пакет. Ошибка при записи данных на контроллере [{0}][{1}].", j, _inBuffer[5 + j]);
					_logger.Error(msg);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Sends only the index and count with subcommand 0x0D. The reply carries a single status
		/// byte whatever the count: 5 + 1 + 2 = 8 bytes, or 10 for the error variant.
		/// </summary>
		public override bool GroupSetConfigUserTrail2(int index, int count, bool check_crc)
		{
			_outBuffer[0] = 0x78;  //Команда
			_outBuffer[1] = 0x0D;  //Подкоманда

			_outBuffer[2] = (byte)(index & 0xFF);
			_outBuffer[3] = (byte)((index >> 8) & 0xFF);

			_outBuffer[4] = (byte)(count & 0xFF);
			_outBuffer[5] = (byte)((count >> 8) & 0xFF);

			int size_answer = 5 + 1 + 2;
			int size_answer_error = size_answer + 2;
			SendCommand(6, size_answer_error, "SetConfigUserTrail_120_13", check_crc: false);

			if (check_crc)
			{
				int end_pos1 = size_answer;
				UInt16 crc_orig = (UInt16)(_inBuffer[end_pos1 - 2] | (_inBuffer[end_pos1 - 1] << 8));
				// The CRC covers just the one status byte at offset 5 and is read from bytes 6 and
				// 7.
				UInt16 crc_calc = CrcHelper.CRC16(_inBuffer, 5, 1);
				if (crc_calc != crc_orig)
				{
					string msg = string.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crc_calc, crc_orig);
					_logger.Error(msg);
					return false;
				}

				int end_pos2 = size_answer_error;
				UInt16 crc_orig2 = (UInt16)(_inBuffer[end_pos2 - 2] | (_inBuffer[end_pos2 - 1] << 8));
				UInt16 crc_calc2 = CrcHelper.CRC16(_inBuffer, end_pos2 - 2);
			}

			if (_inBuffer[5] != 0)
			{
				string msg = string.Format("Входящий пакет. Ошибка при записи данных на контроллере [{0}].", _inBuffer[5]);
				_logger.Error(msg);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Like the table write, but the request carries only the range (subcommand 0x0B). The
		/// reply has one status byte per record, checked the same way.
		/// </summary>
		public override bool GroupSetConfigUserEmpty2(int index, int count, bool check_crc)
		{
			_outBuffer[0] = 0x78;  //Команда
			_outBuffer[1] = 0x0B;  //Подкоманда

			_outBuffer[2] = (byte)(index & 0xFF);
			_outBuffer[3] = (byte)((index >> 8) & 0xFF);

			_outBuffer[4] = (byte)(count & 0xFF);
			_outBuffer[5] = (byte)((count >> 8) & 0xFF);

			int size_answer = 5 + count + 2;
			int size_answer_error = size_answer + 2;
			SendCommand(6, size_answer_error, "SetConfigUserEmpty_120_11", check_crc: false);

			if (check_crc)
			{
				int end_pos1 = size_answer;
				UInt16 crc_orig = (UInt16)(_inBuffer[end_pos1 - 2] | (_inBuffer[end_pos1 - 1] << 8));
				UInt16 crc_calc = CrcHelper.CRC16(_inBuffer, 5, count);
				if (crc_calc != crc_orig)
				{
					string msg = string.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crc_calc, crc_orig);
					_logger.Error(msg);
					return false;
				}

				int end_pos2 = size_answer_error;
				UInt16 crc_orig2 = (UInt16)(_inBuffer[end_pos2 - 2] | (_inBuffer[end_pos2 - 1] << 8));
				UInt16 crc_calc2 = CrcHelper.CRC16(_inBuffer, end_pos2 - 2);
			}

			for (int j = 0; j < count; j++)
			{
				if (_inBuffer[5 + j] != 0)
				{
					string msg = string.Format("Входящий пакет. Ошибка при записи данных на контроллере [{0}][{1}].", j, _inBuffer[5 + j]);
					_logger.Error(msg);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Asks the controller about free user slots in the given range. The reply carries 4 data
		/// bytes, first_empty at 5–6 and count_empty at 7–8, so it is 11 bytes long, or 13 for the
		/// error variant.
		/// </summary>
		public override bool GroupGetEmptyUsersCount2(int index, int count, bool check_crc, out int first_empty, out int count_empty)
		{
			_outBuffer[0] = 0x78;  //Команда
			_outBuffer[1] = 0x0C;  //Подкоманда

			_outBuffer[2] = (byte)(index & 0xFF);
			_outBuffer[3] = (byte)((index >> 8) & 0xFF);

			_outBuffer[4] = (byte)(count & 0xFF);
			_outBuffer[5] = (byte)((count >> 8) & 0xFF);

			//5-6 байты with first_empty; 7-8 байты with count_empty
			// Если не найдено свободных записей, ставим first_empty=MAX_USER_CONFIG_USER3

			int size_answer = 5 + 4 + 2;
			int size_answer_error = size_answer + 2;
			SendCommand(6, size_answer_error, "GetEmptyUsersCount_120_12", check_crc: false);

			// Both outputs are zeroed before any check, so a CRC failure returns false with them
			// at 0.
			first_empty = 0; count_empty = 0;
			if (check_crc)
			{
				int end_pos2 = size_answer;
				UInt16 crc_orig2 = (UInt16)(_inBuffer[end_pos2 - 2] | (_inBuffer[end_pos2 - 1] << 8));
				// The data CRC covers the 4 value bytes at 5–8 and sits in bytes 9 and 10. No
				// status byte is checked in this reply.
				UInt16 crc_calc2 = CrcHelper.CRC16(_inBuffer, 5, 4);
				if (crc_calc2 != crc_orig2)
				{
					string msg = string.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crc_calc2, crc_orig2);
					_logger.Error(msg);
					return false;
				}

				int end_pos3 = size_answer_error;
				UInt16 crc_orig3 = (UInt16)(_inBuffer[end_pos3 - 2] | (_inBuffer[end_pos3 - 1] << 8));
				UInt16 crc_calc3 = CrcHelper.CRC16(_inBuffer, end_pos3 - 2);
			}
			first_empty = (int)Pack.LE_To_UInt16(_inBuffer, 5) & 0xFFFF;
			count_empty = (int)Pack.LE_To_UInt16(_inBuffer, 7) & 0xFFFF;
			return true;
		}

		/// <summary>
		/// Reads count users with their limits. Each record is a status byte, 66 data bytes and a
		/// CRC16, 69 bytes in all, so count = 2 expects 5 + 138 + 2 = 145 bytes. errorLimit2
		/// reports why false was returned: 1 header CRC, 2 record CRC, 3 non-zero status, and 0 on
		/// success.
		/// </summary>
		public override bool GroupGetUserConfigLimit2(int index, int count, bool check_crc, out ControllerUser[] userConfig, out UserLimit[] userLimit, out int errorLimit2)
		{
			int size_user = 66;
			_outBuffer[0] = 0x78;  //Команда
			_outBuffer[1] = 0x03;  //Подкоманда

			_outBuffer[2] = (byte)(index & 0xFF);
			_outBuffer[3] = (byte)((index >> 8) & 0xFF);

			_outBuffer[4] = (byte)(count & 0xFF);
			_outBuffer[5] = (byte)((count >> 8) & 0xFF);

			int size_answer = 5 + count * (1 + size_user + 2) + 2;
			SendCommand(6, size_answer, "GroupGetUserConfigLimit2_120_3", check_crc: false);

			int error_code = _inBuffer[2];
			userConfig = new ControllerUser[count];
			userLimit = new UserLimit[count];

			if (check_crc)
			{
				int pos = 5;
				UInt16 crc_orig = (UInt16)(_inBuffer[pos - 2] | (_inBuffer[pos - 1] << 8));
				UInt16 crc_calc = CrcHelper.CRC16(_inBuffer, pos - 2);
				if (crc_calc != crc_orig)
				{
					string msg = string.Format("Входящий пакет. Не совпала контрольная сумма (заголовок)[{0:X}] - [{1:X}].", crc_calc, crc_orig);
					_logger.Error(msg);
					errorLimit2 = 1;
					return false;
				}
				UInt16 crc_orig2 = (UInt16)(_inBuffer[size_answer - 2] | (_inBuffer[size_answer - 1] << 8));
				UInt16 crc_calc2 = CrcHelper.CRC16(_inBuffer, size_answer - 2);
			}
			// One scratch buffer is reused for every record, because FromBytes reads the structure
			// from the start of a byte array.
			var buffer = new byte[MAX_SIZE_PACKET];
			var myctypes = new ControllerUser();

			for (int j = 0; j < count; j++)
			{
				int pos = 5 + j * (1 + size_user + 2);
				if (check_crc)
				{
					int end_pos = pos + 1 + size_user + 2;
					UInt16 crc_orig = (UInt16)(_inBuffer[end_pos - 2] | (_inBuffer[end_pos - 1] << 8));
					UInt16 crc_calc = CrcHelper.CRC16(_inBuffer, pos, 1 + size_user);
					if (crc_calc != crc_orig)
					{
						string msg = string.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crc_calc, crc_orig);
						_logger.Error(msg);
						errorLimit2 = 2;
						return false;
					}
				}

				// Unlike the logger and table reads, any non-zero status here, including 4, stops
				// the batch.
				if (_inBuffer[pos] != 0)
				{
					string msg = string.Format($"Контроллер {Controller.Id}.Ошибка при чтении данных c контроллера, Ошибка Flash - Пакет {j}, Смещение - {pos} Код - {_inBuffer[pos]}");
					_logger.Error(msg);
					errorLimit2 = 3;
					return false;
				}


				//48
				int _size_of2 = 47;
				// The 47 bytes after the status byte are copied to the start of the scratch buffer
				// and deserialized as ControllerUser_v1_0.
				Array.Copy(_inBuffer, pos + 1, buffer, 0, _size_of2);
				var user = ByteUtils<ControllerUser_v1_0>.FromBytes(buffer);

				user.CopyToControllerUser(ref userConfig[j]);

				// Moving pos past the 48-byte user area makes the limit fields below start at pos
				// + 1, which is the original pos + 49.
				pos += 48;
				userLimit[j] = new UserLimit();
				userLimit[j].UserId = (uint)Pack.LE_To_UInt32(_inBuffer, pos + 1);  //4 байта id пользователя (наименование) для контроля лимита нод не для обмена
				// Limits arrive as integer hundredths and are divided as double before the decimal
				// conversion: 1234 becomes 12.34.
				userLimit[j].DayLimit = (Convert.ToDecimal(Pack.LE_To_UInt32(_inBuffer, pos + 5) / 100.0)); //4 байта
				userLimit[j].MonthLimit = (Convert.ToDecimal(Pack.LE_To_UInt32(_inBuffer, pos + 9) / 100.0)); //4 байта
				// An invalid stored date, such as month 0 or day 31 in a 30-day month, makes the
				// DateTime constructor throw. The catch replaces it with a fixed fallback date, so
				// one bad date does not fail the batch.
				try
				{
					int year = (int)(2000 + (Pack.LE_To_UInt32(_inBuffer, pos + 13) & 0xFFFF)); //2 байта
					int mon = (int)(Pack.LE_To_UInt32(_inBuffer, pos + 15) & 0xFFFF);            //2 байта
					int day = (int)(Pack.LE_To_UInt32(_inBuffer, pos + 17) & 0xFFFF);            //2 байта
					userLimit[j].DateLastFilling = new DateTime(year, mon, day);
				}
				catch
				{
					userLimit[j].DateLastFilling = new DateTime(2014, 1, 1);
				}
			}
			errorLimit2 = 0;
			return true;
		}

		/// <summary>
		/// Reads count level-meter rows of 15 bytes each: a status byte, 12 data bytes and a CRC16.
		/// </summary>
		public override bool GroupGetLmTableData2(int intex_urov, int index, int count, bool check_crc, out LevelMeterTableData[] table_data)
		{
			_outBuffer[0] = 0x78;  //Команда
			_outBuffer[1] = 0x07;  //Подкоманда

			_outBuffer[2] = (byte)(index & 0xFF);
			_outBuffer[3] = (byte)((index >> 8) & 0xFF);

			_outBuffer[4] = (byte)(count & 0xFF);
			_outBuffer[5] = (byte)((count >> 8) & 0xFF);


			int size_answer = 5 + count * (1 + 12 + 2) + 2;
			SendCommand(6, size_answer, "GroupGetLmTableData_120_7", check_crc: false);

			int error_code = _inBuffer[2];
			table_data = new LevelMeterTableData[count];

			if (check_crc)
			{
				int pos = 5;
				UInt16 crc_orig = (UInt16)(_inBuffer[pos - 2] | (_inBuffer[pos - 1] << 8));
				UInt16 crc_calc = CrcHelper.CRC16(_inBuffer, pos - 2);
				if (crc_calc != crc_orig)
				{
					string msg = string.Format("Входящий пакет. Не совпала контрольная сумма (заголовок)[{0:X}] - [{1:X}].", crc_calc, crc_orig);
					_logger.Error(msg);
					return false;
				}
				UInt16 crc_orig2 = (UInt16)(_inBuffer[size_answer - 2] | (_inBuffer[size_answer - 1] << 8));
				UInt16 crc_calc2 = CrcHelper.CRC16(_inBuffer, size_answer - 2);
			}

			for (int j = 0; j < count; j++)
			{
				//Записей с ошибкой CRC может не быть, значит остальные записи по смещениям cдвинутся!
				int pos = 5 + j * (1 + 12 + 2);
				if (check_crc)
				{
					int end_pos = pos + 1 + 12 + 2;
					UInt16 crc_orig = (UInt16)(_inBuffer[end_pos - 2] | (_inBuffer[end_pos - 1] << 8));
					UInt16 crc_calc = CrcHelper.CRC16(_inBuffer, pos, 1 + 12);
					if (crc_calc != crc_orig)
					{
						string msg = string.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crc_calc, crc_orig);
						_logger.Error(msg);
						return false;
					}
				}
				// As in the logger read, status 4 is logged but the row is kept with that
				// ErrorCode; any other non-zero status aborts.
				if (_inBuffer[pos] == 4)
				{
					string msg = string.Format("Входящий пакет. Ошибка CRC сообщения при чтении данных на контроллере [{0}][{1}].", j, _inBuffer[pos]);
					_logger.Error(msg);
				}

				if (_inBuffer[pos] != 0 && _inBuffer[pos] != 4)
				{
					string msg = string.Format("Входящий пакет. Ошибка при чтении данных на контроллере [{0}][{1}].", j, _inBuffer[pos]);
					_logger.Error(msg);
					return false;
				}

				table_data[j] = new LevelMeterTableData();
				table_data[j].ErrorCode = _inBuffer[pos];

				//new				  [1байт]+[2 РЕЗЕРВ] [2-2байт]+[4-4байт]+[8-4 резерв байт]

				table_data[j].LevelMm = (short)(Pack.LE_To_UInt32(_inBuffer, pos + 3) & 0xFFFF);
				table_data[j].Volume = (int)Pack.LE_To_UInt32(_inBuffer, pos + 5);
				table_data[j].Reserv = (int)Pack.LE_To_UInt32(_inBuffer, pos + 9);
			}
			return true;
		}

		/// <summary>
		/// Reads count limit records of 21 bytes each: a status byte, the same 18-byte limit block
		/// that the user write sends, and a CRC16.
		/// </summary>
		public override bool GroupGetUserLimit2(int index, int count, bool check_crc, out UserLimit[] userLimit)
		{
			_outBuffer[0] = 0x78;  //Команда
			_outBuffer[1] = 0x01;  //Подкоманда

			_outBuffer[2] = (byte)(index & 0xFF);
			_outBuffer[3] = (byte)((index >> 8) & 0xFF);

			_outBuffer[4] = (byte)(count & 0xFF);
			_outBuffer[5] = (byte)((count >> 8) & 0xFF);


			int size_answer = 5 + count * (1 + 18 + 2) + 2;
			SendCommand(6, size_answer, "GroupGetUserLimit_120_1", check_crc: false);

			int error_code = _inBuffer[2];
			userLimit = new UserLimit[count];

			if (check_crc)
			{
				int pos = 5;
				UInt16 crc_orig = (UInt16)(_inBuffer[pos - 2] | (_inBuffer[pos - 1] << 8));
				UInt16 crc_calc = CrcHelper.CRC16(_inBuffer, pos - 2);
				if (crc_calc != crc_orig)
				{
					string msg = string.Format("Входящий пакет. Не совпала контрольная сумма (заголовок)[{0:X}] - [{1:X}].", crc_calc, crc_orig);
					_logger.Error(msg);
					return false;
				}
				UInt16 crc_orig2 = (UInt16)(_inBuffer[size_answer - 2] | (_inBuffer[size_answer - 1] << 8));
				UInt16 crc_calc2 = CrcHelper.CRC16(_inBuffer, size_answer - 2);
			}

			for (int j = 0; j < count; j++)
			{
				int pos = 5 + j * (1 + 18 + 2);
				if (check_crc)
				{
					int end_pos = pos + 1 + 18 + 2;
					UInt16 crc_orig = (UInt16)(_inBuffer[end_pos - 2] | (_inBuffer[end_pos - 1] << 8));
					UInt16 crc_calc = CrcHelper.CRC16(_inBuffer, pos, 1 + 18);
					if (crc_calc != crc_orig)
					{
						string msg = string.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crc_calc, crc_orig);
						_logger.Error(msg);
						return false;
					}
				}
				// Every record must report status 0; anything else returns false with later
				// entries left null.
				if (_inBuffer[pos] != 0)
				{
					string msg = string.Format("Входящий пакет. Ошибка при чтении данных на контроллере [{0}][{1}].", j, _inBuffer[pos]);
					_logger.Error(msg);
					return false;
				}
				userLimit[j] = new UserLimit();
				userLimit[j].UserId = (uint)Pack.LE_To_UInt32(_inBuffer, pos + 1);  //4 байта id пользователя (наименование) для контроля лимита нод не для обмена
				userLimit[j].DayLimit = (Convert.ToDecimal(Pack.LE_To_UInt32(_inBuffer, pos + 5) / 100.0)); //4 байта
				userLimit[j].MonthLimit = (Convert.ToDecimal(Pack.LE_To_UInt32(_inBuffer, pos + 9) / 100.0)); //4 байта
				try
				{
					// The year is stored as an offset from 2000, with month and day as separate
					// 16-bit values. An impossible combination falls back to the fixed date in the
					// catch.
					int year = (int)(2000 + (Pack.LE_To_UInt32(_inBuffer, pos + 13) & 0xFFFF)); //2 байта
					int mon = (int)(Pack.LE_To_UInt32(_inBuffer, pos + 15) & 0xFFFF);            //2 байта
					int day = (int)(Pack.LE_To_UInt32(_inBuffer, pos + 17) & 0xFFFF);            //2 байта
					userLimit[j].DateLastFilling = new DateTime(year, mon, day);
				}
				catch
				{
					userLimit[j].DateLastFilling = new DateTime(2014, 1, 1);
				}
			}
			return true;
		}

	}
}
