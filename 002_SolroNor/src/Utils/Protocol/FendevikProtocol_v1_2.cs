/*
 * Adds the protocol level "Protocol [1.2]" directly over FendevikProtocol_default, with commands
 * for the mechanical dispenser configuration and for level meters. Mechanical settings travel as
 * the serialized ControllerTRK_mechanical_v1_2 structure: command 100 writes it, 101 reads it, and
 * the check method reads it back and compares the serialized bytes. Level meter commands 114, 115
 * and 121 pack their fields by hand. Each method that returns an int passes back reply byte 3.
 */
using System;
using SolroNor.Data;

namespace SolroNor.Utils.Protocol
{
	class FendevikProtocol_v1_2 : FendevikProtocol_default
	{
		#region ================= Свойства ======================

		public override String NameProtocol { get { return "Protocol [1.2]"; } }

		#endregion

		#region ================= Конструктор ===================

		public FendevikProtocol_v1_2(DataLinkProtocol protocol, DbController controller) : base(protocol, controller) { }

		#endregion


		#region ================= API БЛОКА АГРЕГАТОВ MECH версий ДОЗАТОКОВ =================

		/// <summary>
		/// Запись настроек
		/// </summary>
		/// <param name="TRK_mech"></param>
		/// <param name="Price"></param>
		/// <returns></returns>
		public override int SetConfigTRK_mechanical(DbTRK_mechanical TRK_mech, int Price)
		{
			// The database record is converted into the wire structure first. Its serialized bytes
			// follow the command byte, so the request is one byte longer than the structure.
			ControllerTRK_mechanical_v1_2 tt = new ControllerTRK_mechanical_v1_2();

			tt.SetFromDataBase(TRK_mech);

			byte[] arr = ControllerTRK_mechanical_v1_2.GetBytes(tt);

			_outBuffer[0] = 100;//Номер команды
			Array.Copy(arr, 0, _outBuffer, 1, arr.Length);

			SendCommand(arr.Length + 1, 6, "SetConfigTRK_mechanical_100", true, true);
			return _inBuffer[3];
		}

		/// <summary>
		/// Чтение настроек
		/// </summary>
		/// <param name="TRK_mech"></param>
		public override void GetConfigTRK_mechanical(ref DbTRK_mechanical TRK_mech)
		{
			ControllerTRK_mechanical_v1_2 tt = new ControllerTRK_mechanical_v1_2();

			_outBuffer[0] = 101;//Номер команды

			// The expected reply is 5 bytes plus the marshalled structure size, and the structure
			// itself starts at reply byte 3.
			SendCommand(1, 5 + System.Runtime.InteropServices.Marshal.SizeOf(tt), "GetConfigTRK_mechanical_101", true, true);

			// The structure bytes are copied into a buffer of MAX_SIZE_PACKET bytes before
			// FromBytes decodes them.
			byte[] pArr = new byte[MAX_SIZE_PACKET];
			Array.Copy(_inBuffer, 3, pArr, 0, System.Runtime.InteropServices.Marshal.SizeOf(tt));

			tt = ControllerTRK_mechanical_v1_2.FromBytes(pArr);

			// запись в DbTRK_mechanical
			tt.SetToDataBase(TRK_mech);
		}

		/// <summary>
		/// Проверка настроек
		/// </summary>
		/// <param name="TRK_mech_sample"></param>
		public override bool CheckConfigTRK_mechanical(DbTRK_mechanical TRK_mech_sample)
		{
			DbTRK_mechanical TRK_mech = new DbTRK_mechanical();

			// The controller's current settings are read into a fresh record. That record and the
			// given sample then both pass through the same wire structure, so only what the
			// structure carries is compared, byte by byte; the first difference gives false.
			GetConfigTRK_mechanical(ref TRK_mech);

			ControllerTRK_mechanical_v1_2 config_db_ctrl = new ControllerTRK_mechanical_v1_2();
			ControllerTRK_mechanical_v1_2 config_db_ctrl_sample = new ControllerTRK_mechanical_v1_2();
			config_db_ctrl.SetFromDataBase(TRK_mech_sample);
			config_db_ctrl_sample.SetFromDataBase(TRK_mech);

			byte[] arr_sample = ControllerTRK_mechanical_v1_2.GetBytes(config_db_ctrl);
			byte[] arr = ControllerTRK_mechanical_v1_2.GetBytes(config_db_ctrl_sample);

			for (int i = 0; i < arr_sample.Length; i++) if (arr_sample[i] != arr[i]) return false;

			return true;


		}

		/// <summary>
		/// Команда чтения данных [конфигурация устройства]
		/// </summary>
		/// <returns></returns>
		public override int GetConfigLevelMeter(int index, out DbLevelMeters configLM, ref FendevikDbLevelMeterParams par)
		{
			_outBuffer[0] = 115; //номер команды
			// The level meter index is 16-bit little-endian in request bytes 1–2.
			_outBuffer[1] = (Byte)(index & 0xFF);
			_outBuffer[2] = (Byte)((index >> 8) & 0xFF);

			SendCommand(3, 38, "GetConfigLevelMeter_115", true, true);

			configLM = new DbLevelMeters();

			// Address is read big-endian from bytes 9 (high) and 10 (low): 0x01, 0x02 gives 258.
			// CalibrChartSize is little-endian in bytes 24–25.
			configLM.Type = (int)_inBuffer[8];
			configLM.Address = _inBuffer[10] | (_inBuffer[9] << 8);
			configLM.CalibrChartSize = _inBuffer[24] | (_inBuffer[25] << 8);

			return _inBuffer[3];
		}

		/// <summary>
		/// Запись данных [конфигурация устройства]
		/// /// </summary>
		/// <param name="config"></param>
		/// <returns></returns>
		public override int SetConfigLevelMeter(int index, DbLevelMeters config)
		{
			_outBuffer[0] = 114; //номер команды
			_outBuffer[1] = (Byte)(index & 0xFF);
			_outBuffer[2] = (Byte)((index >> 8) & 0xFF);
			_outBuffer[3] = (Byte)config.Type;
			// Only the low byte of Address is sent, so 258 would go out as 2.
			_outBuffer[4] = (Byte)config.Address;
			_outBuffer[5] = (Byte)(config.CalibrChartSize & 0xFF);
			_outBuffer[6] = (Byte)((config.CalibrChartSize >> 8) & 0xFF);

			SendCommand(7, 6, "SetConfigLevelMeter_114", true, true);

			return _inBuffer[3];
		}

		/// <summary>
		/// Запись данных [конфигурация устройства]
		/// /// </summary>
		/// <param name="config"></param>
		/// <returns></returns>
		public override int SetConfigLevelMeter_1(int index, DbLevelMeters config, Int32 maxVolume, FendevikDbLevelMeterParams par)
		{
			// Builds a 31-byte request: index, type, a zero byte, the address, three zero fields,
			// maxVolume, the chart size and three more zero fields.
			_outBuffer[0] = 121; //номер команды
			_outBuffer[1] = (Byte)(index & 0xFF);
			_outBuffer[2] = (Byte)((index >> 8) & 0xFF);
			_outBuffer[3] = (Byte)config.Type;
			//Контроллер
			_outBuffer[4] = 0;
			// The address goes as 16-bit little-endian in bytes 5–6.
			Int64 tempValue = (Int64)config.Address;
			_outBuffer[5] = (Byte)(tempValue & 0xFF);
			_outBuffer[6] = (Byte)((tempValue >> 8) & 0xFF);
			//resetMask
			tempValue = 0 & 0xFFFFFFFF;
			_outBuffer[7] = (Byte)(tempValue & 0xFF);
			_outBuffer[8] = (Byte)((tempValue >> 8) & 0xFF);
			//index
			tempValue = 0;
			_outBuffer[9] = (Byte)(tempValue & 0xFF);
			_outBuffer[10] = (Byte)((tempValue >> 8) & 0xFF);
			//id
			tempValue = 0;
			_outBuffer[11] = (Byte)(tempValue & 0xFF);
			_outBuffer[12] = (Byte)((tempValue >> 8) & 0xFF);
			_outBuffer[13] = (Byte)((tempValue >> 16) & 0xFF);
			_outBuffer[14] = (Byte)((tempValue >> 24) & 0xFF);

			//maxVolume
			tempValue = maxVolume;
			_outBuffer[15] = (Byte)(tempValue & 0xFF);
			_outBuffer[16] = (Byte)((tempValue >> 8) & 0xFF);
			_outBuffer[17] = (Byte)((tempValue >> 16) & 0xFF);
			_outBuffer[18] = (Byte)((tempValue >> 24) & 0xFF);

			//CalibrChartSize чарт
			tempValue = config.CalibrChartSize;
			_outBuffer[19] = (Byte)(tempValue & 0xFF);
			_outBuffer[20] = (Byte)((tempValue >> 8) & 0xFF);
			//v0
			tempValue = (0 & 0xFFFFFFFF);
			_outBuffer[21] = (Byte)(tempValue & 0xFF);
			_outBuffer[22] = (Byte)((tempValue >> 8) & 0xFF);
			//t
			tempValue = (0 & 0xFFFFFFFF);
			_outBuffer[23] = (Byte)(tempValue & 0xFF);
			_outBuffer[24] = (Byte)((tempValue >> 8) & 0xFF);
			_outBuffer[25] = (Byte)((tempValue >> 16) & 0xFF);
			_outBuffer[26] = (Byte)((tempValue >> 24) & 0xFF);
			//p
			tempValue = (0 & 0xFFFFFFFF);
			_outBuffer[27] = (Byte)(tempValue & 0xFF);
			_outBuffer[28] = (Byte)((tempValue >> 8) & 0xFF);
			_outBuffer[29] = (Byte)((tempValue >> 16) & 0xFF);
			_outBuffer[30] = (Byte)((tempValue >> 24) & 0xFF);

			// The request length 31 covers bytes 0–30 filled above.
			SendCommand(31, 6, "SetConfigLevelMeter_1_121", true, true);

			return _inBuffer[3];
		}

		#endregion
	}
}
