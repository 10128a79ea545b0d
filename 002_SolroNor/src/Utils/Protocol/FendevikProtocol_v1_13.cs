/*
 * Adds the protocol level "Protocol [1.13]", which reads the controller's metrology block with
 * command 13 and unpacks the 42-byte reply into a ControllerMetrolog.
 */
using System;
using SolroNor.Data;

namespace SolroNor.Utils.Protocol
{
	class FendevikProtocol_v1_13 : FendevikProtocol_v1_12
	{
		#region ================= Свойства ======================

		public override String NameProtocol { get { return "Protocol [1.13]"; } }

		#endregion

		#region ================= Конструктор ===================

		public FendevikProtocol_v1_13(DataLinkProtocol protocol, DbController controller) : base(protocol, controller) { }

		#endregion


		#region ================= API БЛОКА АГРЕГАТОВ VIP версий ДОЗАТОКОВ =================

		/// <summary>
		/// Чтение метрологических данных
		/// </summary>
		/// <returns>Свойства</returns>
		public override ControllerMetrolog ReadMetrologParam()
		{
			_outBuffer[0] = 13;//Номер команды

			SendCommand(1, 42, "ReadMetrologParam", true, true);

			ControllerMetrolog info = new ControllerMetrolog();

			// Five 4-byte little-endian fields sit back to back from reply offset 4, then Summator
			// as an 8-byte value at 24. The fields used end at byte 31, and the rest of the reply
			// is not read.
			info.CountCnahgeK = (int)Pack.LE_To_UInt32(_inBuffer, 4);
			info.MetrologVersion = (int)Pack.LE_To_UInt32(_inBuffer, 8);
			info.MetrologCrc = (int)Pack.LE_To_UInt32(_inBuffer, 12);
			info.ImpulseCount = (int)Pack.LE_To_UInt32(_inBuffer, 16);
			info.AdjustingFactor = (int)Pack.LE_To_UInt32(_inBuffer, 20);
			info.Summator = Pack.LE_To_UInt64(_inBuffer, 24);

			return info;
		}

		#endregion
	}
}
