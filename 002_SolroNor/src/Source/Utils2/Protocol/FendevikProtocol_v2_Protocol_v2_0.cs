/*
 * Runs the protocol 2.0 session for one controller on top of the 1.0 session. Logon first sends an
 * unencrypted command 1.0. It can then call IsAuthorize with the stored Hash_v2. IsAuthorize sends
 * encrypted sub-command 23.1 and also stores the controller's password change and reset counters.
 * If the check fails, the stored hash is set to zero and written back to the database.
 */
using System;
using System.Data;
using System.IO.Ports;
using System.Security.Permissions;
using System.Threading;
using BLToolkit.Data.Linq;
using SolroNor.Data;
using SolroNor.Source.Utils2.Crypt;
using SolroNor.Source.Utils2.Packets;
using SolroNor.Source.Utils2.Structs;
using SolroNor.Utils;

namespace SolroNor.Source.Utils2.Protocol
{
	/// <summary>
	/// Protocol 2.0 session for one controller. It adds the password check (sub-command 23.1; the
	/// change 23.2 is in the base, FendevikProtocol_v2) and a logon that can verify the stored hash.
	/// </summary>
	public class FendevikProtocol_v2_Protocol_v2_0 : FendevikProtocol_v2_Protocol_v1_0
	{
		public override string NameProtocol
		{
			get
			{
				return "Protocol version 2 [2.0]";
			}
		}

		public FendevikProtocol_v2_Protocol_v2_0(DbController controller, DataLinkProtocol protocol, CancellationTokenSource cancel, DateTime tStartLogon) : base(controller, protocol, cancel, tStartLogon)
		{
			this._address = (byte)controller.Address;
		}

		/// <summary>
		/// The payload is 6 bytes: sub-command 23, 1, then the 4 hash bytes from BitConverter in
		/// machine byte order. In the answer, Data[5] is the status and only 0 counts as
		/// authorized. The counters at offsets 6 and 8 are stored whatever the status is.
		/// </summary>
		public override bool IsAuthorize(uint hash)
		{
			byte[] array = new byte[6];
			array[0] = 23;
			array[1] = 1;
			Array.Copy(BitConverter.GetBytes(hash), 0, array, 2, 4);
			CryptPacket packet = new CryptPacket(new CryptInfo((int)this._address, this._dataLinkProtocol.indexCommand, 0, array, this._dataLinkProtocol.IV));
			Packet answer = this._dataLinkProtocol.DoExchange(packet, true, "IsAuthorize - 0x23", 16, new byte[]{23,1});
			this._controller.CountChangePassword_v2 = BitConverter.ToUInt16(answer.Data, 6);
			this._controller.CountResetPassword_v2 = BitConverter.ToUInt16(answer.Data, 8);
			return answer.Data[5] == 0;
		}

		public override bool Logon(uint userId, bool read_authorize)
		{
			// This packet is built as NoCryptPacket, so it goes out unencrypted, unlike the 23.1
			// check that follows.
			NoCryptPacket packet = new NoCryptPacket(new Info(true, (int)this._address, this._dataLinkProtocol.indexCommand, 0, new byte[]{1, 0, 170, 187, 204, 221}));
			bool isGPRS = false;
			if (this._dataLinkProtocol.isGPRS())
			{
				isGPRS = true;
			}
			this._dataLinkProtocol.DoExchange(packet, isGPRS, "Logon - 1", 32, new byte[]{1,0});
			// The logon start time is taken only after the logon exchange has returned.
			this._logonStartDate = DateTime.Now;
			if (read_authorize)
			{
				// Hash_v2 is a long, and the cast keeps only its low 32 bits for the comparison.
				bool res = this.IsAuthorize((uint)this.Controller.Hash_v2);
				if (!res)
				{
					// After a failed check, the stored hash is cleared and the whole controller
					// row is written through a new database context.
					this._controller.Hash_v2 = 0L;
					using (FendevikDB db = new FendevikDB())
					{
						db.Update(this.Controller);
					}
				}
				return res;
			}
			// Without read_authorize, the logon reports success with no password check.
			return true;
		}
	}
}
