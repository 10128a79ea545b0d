using System;
using System.Runtime.InteropServices;
using System.Threading;
using SolroNor.Data;
using SolroNor.Source.Utils2.Crypt;
using SolroNor.Source.Utils2.Packets;
using SolroNor.Source.Utils2.Structs;

namespace SolroNor.Source.Utils2.Protocol
{
	/// <summary>
	/// Протокол 9.0: команды прежней версии без изменений (вызывающий код не называет других); фабрика выбирает эту версию для ProtocolVersion 9.
	/// </summary>
	public class FendevikProtocol_v2_Protocol_v9_0 : FendevikProtocol_v2_Protocol_v8_0
	{
		public override string NameProtocol => "Protocol version 3 [9.0]";

		public FendevikProtocol_v2_Protocol_v9_0(DbController controller, SolroNor.Utils.DataLinkProtocol protocol, CancellationTokenSource cancel, DateTime tStartLogon) : base(controller, protocol, cancel, tStartLogon)
		{
			_address = (byte)controller.Address;
		}

	}
}
