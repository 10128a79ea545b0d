/*
 * Adds the protocol level named "Protocol [1.11]" on top of FendevikProtocol_v1_10. It reads and
 * writes organization group records and card settings with limits in batches. Each method fills
 * the shared _outBuffer with a command byte (127, or 120 with a subcommand), calls SendCommand,
 * then decodes the shared _inBuffer by fixed offsets, so the parsing is only valid right after its
 * own SendCommand call. In the batch methods the reply carries one status byte per record, and any
 * nonzero status is logged and makes the method return false.
 */
using System;
using SolroNor.Data;

namespace SolroNor.Utils.Protocol
{
	class FendevikProtocol_v1_11 : FendevikProtocol_v1_10
	{

		#region ================= Свойства ======================

		public override String NameProtocol { get { return "Protocol [1.11]"; } }

		#endregion

		#region ================= Конструктор ===================

		public FendevikProtocol_v1_11(DataLinkProtocol protocol, DbController controller) : base(protocol, controller) { }

		#endregion


		#region ================= API БЛОКА АГРЕГАТОВ VIP версий ДОЗАТОКОВ =================

		/// <summary>
		/// Получение информации о групповых картах о количестве организаций.
		/// </summary>
		/// <param name="max"></param>
		/// <param name="count_orgs"></param>
		/// <returns></returns>
		public override bool GetConfigurationsOrgs(out UInt32 max, out UInt32 count_orgs)
		{
			// The request is the single command byte, so SendCommand gets length 1. Both counts
			// come back as 16-bit little-endian values: reply bytes 0x2C and 0x01 at positions 3–4
			// give max = 44 + 256 = 300.
			_outBuffer[0] = 127;//Номер команды

			SendCommand(1, 10, "GetConfigurationsOrgs_command_127", true, true);

			max = Convert.ToUInt32(_inBuffer[3] + _inBuffer[4] * 0x100);
			count_orgs = Convert.ToUInt32(_inBuffer[5] + _inBuffer[6] * 0x100);

			// True only when the reply reports zero organizations and byte 7 is zero. Every other
			// reply, including a nonzero count, gives false, while max and count_orgs are still
			// filled.
			if (count_orgs == 0 && _inBuffer[7] == 0) return true;

			return false;
		}

		/// <summary>
		/// Чтение групп организаций 15 байт.
		/// </summary>
		/// <param name="index">Начало с какого чтения</param>
		/// <param name="count_org">Сколько чтения</param>
		/// <param name="listOrgs">Список организаций</param>
		/// <returns></returns>
		public override bool ReadGroupOrganizations(UInt32 index, UInt32 count_org, out System.Collections.Generic.List<Organisation> listOrgs)
		{
			// The list is created before sending, so the out parameter is set even when a record
			// error returns false; it then holds only the records decoded before the failing one.
			listOrgs = new System.Collections.Generic.List<Organisation>();

			_outBuffer[0] = 120; //Номер команды
			_outBuffer[1] = 15;

			// Start index and record count go as 16-bit little-endian values, so only the low 16
			// bits of each are sent.
			_outBuffer[2] = (Byte)(index & 0xFF);
			_outBuffer[3] = (Byte)((index >> 8) & 0xFF);

			_outBuffer[4] = (Byte)(count_org & 0xFF);
			_outBuffer[5] = (Byte)((count_org >> 8) & 0xFF);

			//5 - смещение начало данных, 15 - размер
			SendCommand(6, 5 + 2 + (int)count_org * 15, "ReadGroupOrganization_command_120_15", true, true);

			// The expected reply is 5 header bytes, 15 bytes per record and 2 more: count_org = 3
			// gives 52. Each record starts at 5 + i * 15 with a status byte, then the id at +1 and
			// the limit at +5; the last six bytes of a record are not read.
			for (int i=0; i<(int)count_org; i++)
			{
				int inPtr = 5 + i * (15);

				if (_inBuffer[inPtr] != 0)
				{
					var err = String.Format("Входящий пакет. Ошибка при чтении данных на контроллере [{0}][{1}].", i, _inBuffer[inPtr]);
					_logger.Error(err);

					return false;
				}

				Organisation config = new Organisation();
				config.id = Pack.LE_To_UInt32(_inBuffer, inPtr + 1);
				// The limit is stored in hundredths: raw 12345 becomes 123.45.
				config.limit = Convert.ToDecimal(Pack.LE_To_UInt32(_inBuffer, inPtr + 5) / 100.0);

				listOrgs.Add(config);

			}

			return true;
		}

		/// <summary>
		/// Запись групп организаций 12 байт.
		/// </summary>
		/// <param name="index">Какой по номеру первая организация</param>
		/// <param name="size">Какой размер списка</param>
		/// <param name="remain">Какой остаток от списка записываем</param>
		/// <param name="listOrg">Список организаций</param>
		/// <returns></returns>
		public override bool WriteGroupOrganizations(int index, int size, int remain, System.Collections.Generic.List<Organisation> listOrg)
		{
			// The request header is command 120, subcommand 16, then index, size and remain as
			// 16-bit little-endian values in bytes 2–7. Organization records of 12 bytes follow
			// from byte 8.
			_outBuffer[0] = 120; // - команда
			_outBuffer[1] = 16; // - подкоманда

			_outBuffer[2] = (Byte)(index & 0xFF);
			_outBuffer[3] = (Byte)((index >> 8) & 0xFF);

			_outBuffer[4] = (Byte)(size & 0xFF);
			_outBuffer[5] = (Byte)((size >> 8) & 0xFF);

			_outBuffer[6] = (Byte)(remain & 0xFF);
			_outBuffer[7] = (Byte)((remain >> 8) & 0xFF);

			//данные
			for (int i = 0; i < listOrg.Count; i++)
			{
				int Offs = 8 + i * 12;

				Organisation cfg = listOrg[i];

				UInt32 id = cfg.id;
				// The decimal limit is cast directly, so the fractional part is dropped and a
				// value outside the UInt32 range throws OverflowException.
				UInt32 limit = (UInt32)cfg.limit;
				UInt32 reserv = cfg.reserv;

				//id
				Pack.UInt32_To_LE(id, _outBuffer, Offs);
				//limit
				Pack.UInt32_To_LE(limit, _outBuffer, Offs + 4);
				//reserv
				Pack.UInt32_To_LE(reserv, _outBuffer, Offs + 8);
			}

			// The expected reply grows by one byte per organization. For example, 10 organizations
			// give 19, and 20 when remain is 0 but index or size is not.
			int DataInSize = 5 + listOrg.Count + 4;//4 байта это результат CRC по коду ошибки 1 байт и 2 x 2 байта контрольная
			if (!(index == 0 && size == 0 && remain == 0))
			{
				if (remain == 0) DataInSize += 1;
			}

			// The request length is the 8-byte header plus 12 bytes per organization, matching
			// what the loop above filled.
			SendCommand(8 + 12 * listOrg.Count, DataInSize, "WriteGroupOrganizations_120_16", true, true);

			//Результат - коды ошибок
			for (int i = 0; i < listOrg.Count; i++)
			{
				// The reply holds one status byte per organization starting at offset 5; the first
				// nonzero one ends the call with false.
				if (_inBuffer[5 + i] != 0)
				{
					var err = String.Format("Входящий пакет. Ошибка при записи данных на контроллере WriteGroupOrganizations_120_16 [{0}][{1}].", i, _inBuffer[5 + i]);
					_logger.Error(err);

					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Пакетная запись настроек карт и лимитов
		/// </summary>
		/// <param name="index"></param>
		/// <param name="count"></param>
		/// <param name="config"></param>
		/// <param name="userLimit"></param>
		/// <returns></returns>
		public override bool GroupSetConfigUserLimit10(int index, int count, bool check_crc, ControllerUser10[] config, UserLimit[] userLimit)
		{
			// Command 120, subcommand 18. Index and count go as 16-bit little-endian values in
			// bytes 2–5, then one record per card from byte 6.
			_outBuffer[0] = 120; // - команда
			_outBuffer[1] = 18; // - подкоманда

			_outBuffer[2] = (Byte)(index & 0xFF);
			_outBuffer[3] = (Byte)((index >> 8) & 0xFF);

			_outBuffer[4] = (Byte)(count & 0xFF);
			_outBuffer[5] = (Byte)((count >> 8) & 0xFF);

			const Int32 ControllerUserSize = 54;
			// Each record is 72 bytes: 54 for the card settings plus three 4-byte and three 2-byte
			// limit fields, so card i starts at 6 + i * 72.
			Int32 UserSize = ControllerUserSize + sizeof(uint) * 3 + sizeof(ushort) * 3;

			for (int i = 0; i < count; i++)
			{
				int Offs = 6 + i * (UserSize);
				ControllerUser_v10_0 dd = new ControllerUser_v10_0();

				// Both config and userLimit are indexed up to count - 1, so each must hold at
				// least count entries or the loop throws IndexOutOfRangeException.
				dd.InitFromControllerUser(config[i]);

				byte[] arr = ByteUtils<ControllerUser_v10_0>.GetBytes(dd);

				Array.Copy(arr, 0, _outBuffer, Offs, arr.Length);

				// Limits go in hundredths and are capped at UInt32.MaxValue: a DayLimit of 150.75
				// is sent as 15075.
				UInt32 dayLimit = (UInt32)((userLimit[i].DayLimit * 100) >= (decimal)UInt32.MaxValue ? (decimal)UInt32.MaxValue : (userLimit[i].DayLimit * 100));
				UInt32 monthLimit = (UInt32)((userLimit[i].MonthLimit * 100) >= (decimal)UInt32.MaxValue ? (decimal)UInt32.MaxValue : (userLimit[i].MonthLimit * 100));

				// The year is sent relative to 2000, so 2023 goes out as 23.
				int lstDateCard_year = userLimit[i].DateLastFilling.Year - 2000;
				UInt32 lstDateCard_month = Convert.ToUInt32(userLimit[i].DateLastFilling.Month);
				UInt32 lstDateCard_day = Convert.ToUInt32(userLimit[i].DateLastFilling.Day);

				// The limit block starts right after the marshalled size of the card structure.
				Offs = Offs + System.Runtime.InteropServices.Marshal.SizeOf(dd);
				Pack.UInt32_To_LE(userLimit[i].UserId, _outBuffer, Offs);
				Pack.UInt32_To_LE(dayLimit, _outBuffer, Offs + sizeof(UInt32));
				Pack.UInt32_To_LE(monthLimit, _outBuffer, Offs + sizeof(UInt32) * 2);
				// Year, month and day sit 2 bytes apart but are each written as 4 bytes, so the
				// order matters. Each later write replaces the zero upper half of the one before,
				// and the day's upper zero bytes land where the next card's record is copied on
				// the following iteration.
				Pack.UInt32_To_LE((UInt32)lstDateCard_year, _outBuffer, Offs + sizeof(UInt32) * 3);
				Pack.UInt32_To_LE(lstDateCard_month, _outBuffer, Offs + sizeof(UInt32) * 3 + sizeof(UInt16));
				Pack.UInt32_To_LE(lstDateCard_day, _outBuffer, Offs + sizeof(UInt32) * 3 + sizeof(UInt16) * 2);
			}

			int DataInSize = (5) + count + (2) + (2);//4 байта это результат CRC по коду ошибки 1 байт и 2 x 2 байта контрольная

			// The request length is 6 + count * 72. The reply is 5 header bytes, one status byte
			// per card and a 2-byte checksum in its last two bytes, count + 9 in total: 4 cards
			// give 13.
			SendCommand(6 + count * (UserSize), DataInSize, "SetConfigUserLimit_120_4", false, true);

			// With check_crc set, the little-endian checksum at the end of the reply must match
			// CrcHelper.CRC16 over the count status bytes from offset 5. Otherwise the call fails
			// before any status byte is examined.
			if (check_crc)
			{
				int offs = DataInSize;
				UInt16 crc_in = (UInt16)((int)_inBuffer[offs - 2] | ((int)_inBuffer[offs - 1] << 8));

				//проверка CRC16 данных
				UInt16 crc_8 = CrcHelper.CRC16(_inBuffer, 5, count);
				if (crc_8 != crc_in)
				{
					var err = String.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crc_8, crc_in);
					_logger.Error(err);

					return false;
				}
			}

			//Результат - коды ошибок
			for (int i = 0; i < count; i++)
			{
				// Only reached when the checksum matched or was not checked; the first nonzero
				// status fails the call.
				if (_inBuffer[5 + i] != 0)
				{
					var err = String.Format("Входящий пакет. Ошибка при записи данных на контроллере SetConfigUserLimit_120_4 [{0}][{1}].", i, _inBuffer[5 + i]);
					_logger.Error(err);

					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Пакетное чтение настроек карт
		/// </summary>
		/// <param name="index">Какой по номеру первая карта</param>
		/// <param name="count">Какой размер списка</param>
		/// <param name="userConfig">Конфигурации</param>
		/// <param name="userLimit">Лимиты</param>
		/// <param name="check_crc">Расчет CRC</param>
		/// <returns></returns>
		public override bool GroupGetConfigUserLimit10(int index, int count, bool check_crc, out ControllerUser10[] userConfig, out UserLimit[] userLimit)
		{
			// Each card in the reply takes 75 bytes: a status byte, the 72-byte record and a
			// 2-byte checksum.
			const Int32 ControllerUserSize = 54;
			Int32 UserSize = ControllerUserSize + sizeof(uint) * 3 + sizeof(ushort) * 3;

			_outBuffer[0] = 120; //Номер команды
			_outBuffer[1] = 17;

			// Command 120, subcommand 17 asks for count cards starting at index, both sent as
			// 16-bit little-endian. The expected reply is 5 + count * 75 bytes, so 2 cards give
			// 155.
			_outBuffer[2] = (Byte)(index & 0xFF);
			_outBuffer[3] = (Byte)((index >> 8) & 0xFF);

			_outBuffer[4] = (Byte)(count & 0xFF);
			_outBuffer[5] = (Byte)((count >> 8) & 0xFF);

			//5 - смещение начало данных, (UserSize+crc) - размер
			SendCommand(6, 5 + count * (1 + UserSize + 2), "GroupGetUserLimit_120_17", false, true);

			// The arrays are allocated after sending, so on a false return they exist but entries
			// from the failed card on keep their default values.
			userConfig = new ControllerUser10[count];
			userLimit = new UserLimit[count];

			// Header check: the little-endian value in reply bytes 3–4 must equal
			// CrcHelper.CRC16(_inBuffer, 3), or the whole call fails.
			if (check_crc)
			{
				int offs = 5;
				byte[] crcBuf = new byte[2];
				crcBuf[0] = _inBuffer[offs - 2];
				crcBuf[1] = _inBuffer[offs - 1];
				UInt16 crcInCmd = BitConverter.ToUInt16(crcBuf, 0);
				UInt16 crc = CrcHelper.CRC16(_inBuffer, offs - 2);
				if (crc != crcInCmd)
				{
					var err = String.Format("Входящий пакет. Не совпала контрольная сумма (заголовок)[{0:X}] - [{1:X}].", crc, crcInCmd);
					_logger.Error(err);
					return false;
				}
			}

			// A scratch buffer reused for every card; each pass overwrites only its first part.
			byte[] pBuffer = new byte[MAX_SIZE_PACKET];

			for (int i = 0; i < count; i++)
			{
				// For card 1 the record starts at 80 and its data ends at 152. Its checksum sits
				// at 153–154 and is computed over the 73 bytes from 80.
				int offs = 5 + i * (1 + UserSize + 2);

				if (check_crc)
				{
					int offs_crc = offs + 1 + UserSize + 2;
					byte[] crcBuf = new byte[2];
					crcBuf[0] = _inBuffer[offs_crc - 2];
					crcBuf[1] = _inBuffer[offs_crc - 1];
					UInt16 crcInCmd = BitConverter.ToUInt16(crcBuf, 0);
					UInt16 crc = CrcHelper.CRC16(_inBuffer, offs, 1 + UserSize);
					if (crc != crcInCmd)
					{
						var err = String.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crc, crcInCmd);
						_logger.Error(err);
						return false;
					}
				}

				// The status is checked after the checksum, so a corrupted record is reported as a
				// checksum error rather than by its status.
				if (_inBuffer[offs] != 0)
				{
					var err = String.Format("Входящий пакет. Ошибка при чтении данных на контроллере GroupGetUserLimit_120_17 [{0}][{1}].", i, _inBuffer[offs]);
					_logger.Error(err);
					return false;
				}

				//парсинг пакета
				Array.Copy(_inBuffer, offs + 1, pBuffer, 0, System.Runtime.InteropServices.Marshal.SizeOf(typeof(ControllerUser10)));
				ControllerUser_v10_0 dd = ByteUtils<ControllerUser_v10_0>.FromBytes(pBuffer);

				dd.CopyToControllerUser(ref userConfig[i]);

				// Moving offs by 54 makes the limit fields start at offs + 1, right after the
				// status byte and the card settings.
				offs += ControllerUserSize;

				userLimit[i] = new UserLimit();

				userLimit[i].UserId = Pack.LE_To_UInt32(_inBuffer, offs + 1);
				userLimit[i].DayLimit = Convert.ToDecimal(Pack.LE_To_UInt32(_inBuffer, offs + 5) / 100.0);
				userLimit[i].MonthLimit = Convert.ToDecimal(Pack.LE_To_UInt32(_inBuffer, offs + 9) / 100.0);
				// Year, month and day are 16-bit values read through 4-byte reads masked to the
				// low half; the year is stored relative to 2000. A month or day of zero, or any
				// impossible date, makes the DateTime constructor throw
				// ArgumentOutOfRangeException.
				int lstDateCard_year = 2000 + ((int)Pack.LE_To_UInt32(_inBuffer, offs + 13) & 0xFFFF);
				int lstDateCard_month = ((int)Pack.LE_To_UInt32(_inBuffer, offs + 15) & 0xFFFF);
				int lstDateCard_day = ((int)Pack.LE_To_UInt32(_inBuffer, offs + 17) & 0xFFFF);

				userLimit[i].DateLastFilling = new DateTime(lstDateCard_year, lstDateCard_month, lstDateCard_day);
			}

			return true;
		}

		#endregion

	}
}
