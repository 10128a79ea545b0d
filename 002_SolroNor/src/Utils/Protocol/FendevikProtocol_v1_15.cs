/*
 * Adds the protocol level "Protocol [1.15]", which reads a batch of controller log messages with
 * command 120, subcommand 19, starting at a message id. The reply has a checksummed header, then
 * one 43-byte block per message: a status byte, 40 message bytes and a 2-byte checksum. Only a
 * header checksum mismatch aborts the call. Per-message checksum and status problems are logged,
 * the message is still decoded, and its status is kept in ErrorCode for the caller.
 */
using SolroNor.Data;
using System;

namespace SolroNor.Utils.Protocol
{
	internal class FendevikProtocol_v1_15 : FendevikProtocol_v1_14
	{
		#region ================= Свойства ======================

		public override string NameProtocol { get { return "Protocol [1.15]"; } }

		#endregion

		#region ================= Конструктор ===================

		public FendevikProtocol_v1_15(DataLinkProtocol protocol, DbController controller)
			: base(protocol, controller)
		{ }

		#endregion

		#region ================= API БЛОКА АГРЕГАТОВ VIP версий ДОЗАТОКОВ =================

		/// <summary>
		/// Чтение сообщений
		/// ID_start идентификатор начала чтения
		/// count количество возвращаемых сообщений
		/// </summary>
		/// <returns></returns>
		public override bool GroupGetLogger2(UInt32 ID_start, int count, bool check_crc, out ControllerLoggerMessage[] messages)
		{
			_outBuffer[0] = 120;//Номер команды
			_outBuffer[1] = 19;//Подкоманда

			// ID_start is copied with BitConverter, so its byte order is that of the running
			// machine; count follows as 16-bit little-endian.
			Array.Copy(BitConverter.GetBytes(ID_start), 0, _outBuffer, 2, 4);

			_outBuffer[6] = (Byte)(count & 0xFF);
			_outBuffer[7] = (Byte)((count >> 8) & 0xFF);

			//1 - код ошибки 40+1 - размер сообщения, 2 - контрольная сумма
			//5 - смещение начала данных,
			int size = 5 + count * (1 + 40 + 2) + 2;
			// For 10 messages the expected reply is 5 + 10 * 43 + 2 = 437 bytes.
			SendCommand(8, size, "GroupGetLogger_120_19", false, true);

			messages = new ControllerLoggerMessage[count];

			// The header checksum in bytes 3–4 is compared with CrcHelper.CRC16(_inBuffer, 3). A
			// mismatch returns false with the messages array allocated but no message filled.
			if (check_crc)
			{
				int offs = 5;
				UInt16 crc_in = (UInt16)((int)_inBuffer[offs - 2] | ((int)_inBuffer[offs - 1] << 8));

				//проверка CRC16 заголовка
				UInt16 crc_8 = CrcHelper.CRC16(_inBuffer, offs - 2);
				if (crc_8 != crc_in)
				{
					var err = String.Format("Входящий пакет. Не совпала контрольная сумма (заголовок)[{0:X}] - [{1:X}].", crc_8, crc_in);
					_logger.Error(err);
					return false;
				}
			}

			for (int i = 0; i < count; i++)
			{
				int offs = 5 + i * (43);
				if (check_crc)
				{
					int offs_crc = offs + 1 + 40 + 2;

					UInt16 crc_in = (UInt16)((int)_inBuffer[offs_crc - 2] | ((int)_inBuffer[offs_crc - 1] << 8));

					//проверка CRC16 данных
					UInt16 crc_8 = CrcHelper.CRC16(_inBuffer, offs, 41);
					// The checksum covers the status byte and the 40 message bytes; unlike the
					// header check, a mismatch here is only logged.
					if (crc_8 != crc_in)
					{
						var err = String.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crc_8, crc_in);
						_logger.Error(err);
					}
				}

				// Status 4 is logged as a message checksum error and any other nonzero status as a
				// read error; neither stops decoding.
				if (_inBuffer[offs] == 4)
				{
					var err = String.Format("Входящий пакет. Ошибка CRC сообщения при чтении данных на контроллере [{0}][{1}].", i, _inBuffer[offs]);
					_logger.Error(err);
				}

				if (_inBuffer[offs] != 0 && _inBuffer[offs] != 4)
				{
					var err = String.Format("Входящий пакет. Ошибка при чтении данных на контроллере [{0}][{1}].", i, _inBuffer[offs]);
					_logger.Error(err);
				}

				messages[i] = new ControllerLoggerMessage();

				messages[i].ErrorCode = _inBuffer[offs];

				// 16-bit fields are read through 4-byte reads masked to the low half. The read at
				// offs + 39 reaches into the block's checksum bytes, which the mask drops.
				// m_params_16_3 is kept as a signed value.
				messages[i].m_crc16 = (UInt16)(Pack.LE_To_UInt32(_inBuffer, offs + 1) & 0xFFFF);
				messages[i].m_time = Pack.LE_To_UInt32(_inBuffer, offs + 3);
				messages[i].m_msgId = Pack.LE_To_UInt32(_inBuffer, offs + 7);
				messages[i].m_codeMajor = (UInt16)(Pack.LE_To_UInt32(_inBuffer, offs + 11) & 0xFFFF);
				messages[i].m_codeMinor = (UInt16)(Pack.LE_To_UInt32(_inBuffer, offs + 13) & 0xFFFF);
				messages[i].m_userId = Pack.LE_To_UInt32(_inBuffer, offs + 15);

				messages[i].m_params_32_0 = Pack.LE_To_UInt32(_inBuffer, offs + 19);
				messages[i].m_params_32_1 = Pack.LE_To_UInt32(_inBuffer, offs + 23);
				messages[i].m_params_32_2 = Pack.LE_To_UInt32(_inBuffer, offs + 27);

				messages[i].m_params_16_0 = (UInt16)(Pack.LE_To_UInt32(_inBuffer, offs + 31) & 0xFFFF);
				messages[i].m_params_16_1 = (UInt16)(Pack.LE_To_UInt32(_inBuffer, offs + 33) & 0xFFFF);
				messages[i].m_params_16_2 = (UInt16)(Pack.LE_To_UInt32(_inBuffer, offs + 35) & 0xFFFF);
				messages[i].m_params_16_3 = (Int16)(Pack.LE_To_UInt32(_inBuffer, offs + 37) & 0xFFFF);
				messages[i].m_params_16_4 = (UInt16)(Pack.LE_To_UInt32(_inBuffer, offs + 39) & 0xFFFF);
			}

			return true;
		}
		#endregion
	}
}
