/*
 * Maps a controller's ProtocolVersion number to the matching version class. Every branch passes
 * the same controller, channel, cancellation source and logon start time, so the choice changes
 * only which class handles the commands.
 */
using System;
using System.Threading;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Protocol
{
	/// <summary>
	/// Выбор версии протокола v2 по DbController.ProtocolVersion (старший номер версии протокола
	/// контроллера: 1 - "[1.0]" ... 13 - "[13.0]"). Неизвестная (0, до первого чтения) - 1.0,
	/// новее 13 - 13.0.
	/// </summary>
	public static class FendevikProtocolFactory_v2
	{
		public static FendevikProtocol_v2 GetProtocol(SolroNor.Utils.DataLinkProtocol protocol, DbController controller, CancellationTokenSource cancel, DateTime tStartLogon)
		{
			// Versions 2 to 12 each have their own case. Versions 1, 0 and negative values all
			// reach the default branch.
			switch (controller.ProtocolVersion)
			{
				case 2: return new FendevikProtocol_v2_Protocol_v2_0(controller, protocol, cancel, tStartLogon);
				case 3: return new FendevikProtocol_v2_Protocol_v3_0(controller, protocol, cancel, tStartLogon);
				case 4: return new FendevikProtocol_v2_Protocol_v4_0(controller, protocol, cancel, tStartLogon);
				case 5: return new FendevikProtocol_v2_Protocol_v5_0(controller, protocol, cancel, tStartLogon);
				case 6: return new FendevikProtocol_v2_Protocol_v6_0(controller, protocol, cancel, tStartLogon);
				case 7: return new FendevikProtocol_v2_Protocol_v7_0(controller, protocol, cancel, tStartLogon);
				case 8: return new FendevikProtocol_v2_Protocol_v8_0(controller, protocol, cancel, tStartLogon);
				case 9: return new FendevikProtocol_v2_Protocol_v9_0(controller, protocol, cancel, tStartLogon);
				case 10: return new FendevikProtocol_v2_Protocol_v10_0(controller, protocol, cancel, tStartLogon);
				case 11: return new FendevikProtocol_v2_Protocol_v11_0(controller, protocol, cancel, tStartLogon);
				case 12: return new FendevikProtocol_v2_Protocol_v12_0(controller, protocol, cancel, tStartLogon);
				default:
					// Examples: ProtocolVersion 15 gives the 13.0 class. ProtocolVersion 0 or 1 is
					// below 13, so it falls through to the 1.0 class.
					if (controller.ProtocolVersion >= 13)
						return new FendevikProtocol_v2_Protocol_v13_0(controller, protocol, cancel, tStartLogon);
					return new FendevikProtocol_v2_Protocol_v1_0(controller, protocol, cancel, tStartLogon);
			}
		}
	}
}
