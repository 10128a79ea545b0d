/*
 * Adds the protocol level "Protocol [1.16]" with command 129, which writes the card count to the
 * controller.
 */
using System;
using SolroNor.Data;

namespace SolroNor.Utils.Protocol
{
	internal class FendevikProtocol_v1_16 : FendevikProtocol_v1_15
	{
		#region ================= Свойства ======================
		public override string NameProtocol { get { return "Protocol [1.16]"; } }

		#endregion

		#region ================= Конструктор ===================

		public FendevikProtocol_v1_16(DataLinkProtocol protocol, DbController controller)
			: base(protocol, controller)
		{ }

		#endregion

		#region ================= API БЛОКА АГРЕГАТОВ VIP версий ДОЗАТОКОВ =================

		/// <summary>
		/// Запись количества карт
		/// </summary>
		/// <param name="count"></param>
		/// <returns></returns>
		public override bool WriteCountUsers(UInt16 count)
		{
			_outBuffer[0] = 129;//Номер команды
			// The count is copied with BitConverter in the running machine's byte order. The
			// 5-byte reply is not inspected, and the method always returns true.
			Array.Copy(BitConverter.GetBytes(count), 0, _outBuffer, 1, 2);

			SendCommand(3, 5, "WriteCountUsers_129", true, true);

			return true;
		}

		#endregion
	}
}
