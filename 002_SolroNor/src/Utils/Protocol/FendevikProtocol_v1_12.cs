/*
 * Adds the protocol level "Protocol [1.12]" with command 128, which reads the number of cards from
 * the reply buffer.
 */
using System;
using SolroNor.Data;

namespace SolroNor.Utils.Protocol
{
	class FendevikProtocol_v1_12 : FendevikProtocol_v1_11
	{
		#region ================= Свойства ======================

		public override String NameProtocol { get { return "Protocol [1.12]"; } }

		#endregion

		#region ================= Конструктор ===================

		public FendevikProtocol_v1_12(DataLinkProtocol protocol, DbController controller) : base(protocol, controller) { }

		#endregion


		#region ================= API БЛОКА АГРЕГАТОВ VIP версий ДОЗАТОКОВ =================

		/// <summary>
		/// Чтение количества карт
		/// </summary>
		/// <param name="count"></param>
		/// <param name="ok"></param>
		/// <returns></returns>
		public override bool ReadCountUsers(out int count, out byte ok)
		{
			_outBuffer[0] = 128;//Номер команды

			SendCommand(1, 8, "ReadCountUsers_128", true, true);

			// The count is 16-bit little-endian in reply bytes 3–4: 0x10, 0x02 gives 16 + 512 =
			// 528. Byte 5 is passed back as ok, and the method returns true whatever it holds.
			count = _inBuffer[3] + _inBuffer[4] * 256;
			ok = _inBuffer[5];

			return true;
		}

		#endregion
	}
}
