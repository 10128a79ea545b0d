/*
 * Adds the protocol level "Protocol [1.3]" with command 150, subcommand 7, a variable-size
 * exchange that fetches integration monitoring state into a MonitoringInfoObject.
 */
using System;
using SolroNor.Data;

namespace SolroNor.Utils.Protocol
{
	class FendevikProtocol_v1_3 : FendevikProtocol_v1_2
	{
		#region ================= Свойства ======================

		public override String NameProtocol { get { return "Protocol [1.3]"; } }

		#endregion

		#region ================= Конструктор ===================

		public FendevikProtocol_v1_3(DataLinkProtocol protocol, DbController controller) : base(protocol, controller) { }

		#endregion

		#region ================= API БЛОКА АГРЕГАТОВ VIP версий ДОЗАТОКОВ =================

		/// <summary>
		/// Запрос состояния мониторинга интеграции
		/// </summary>
		/// <returns></returns>
		public override MonitoringInfoObject MonitoringIntegration_GetFullInfo()
		{
			const Int32 SIZE_RESERV = 2;
			_outBuffer[0] = 150;
			_outBuffer[1] = 7;

			String cmd_name = "MonitIntegration_GetFullInfo";
			// SendCommand_VarSize returns the received size. The reply's own length field is
			// 16-bit little-endian in bytes 4–5, and Info.scan parses from byte 6 with size - 2 as
			// its bound. When the count scan returns differs from that length field,
			// GenerateException is called with the command name.
			Int32 size = SendCommand_VarSize(SIZE_RESERV, "MonitIntegration_GetFullInfo_150_7", true, true);

			MonitoringInfoObject Info = new MonitoringInfoObject();

			Int32 len = (Int32)_inBuffer[4] | ((Int32)_inBuffer[5]) << 8;

			Int32 res = Info.scan(ref _inBuffer, 6, size - 2);
			if (res != len)
			{
				var err = string.Format("Команда "+ cmd_name + " - ошибка размера пакета. Ожидалось[{0}] - Считано[{1}]", res, size);
				GenerateException(err);
			}

			return Info;
		}
		#endregion
	}
}
