/*
 * Implements one controller command protocol over a shared data-link object. Each operation builds
 * a byte payload whose first two bytes are a command group and a subcommand. It wraps that payload
 * with the cached address, the link's indexCommand and its IV, runs it through DoExchange, and
 * reads the reply from offset 5 of the reply data. Most commands first pass through
 * OpenConnection, which re-runs Logon once 25 seconds have passed since the timestamp Logon leaves
 * in _logonStartDate. Configuration reads compare a CRC32 of a locally built struct with a hash
 * supplied by the caller or the controller, and fetch only on a mismatch. The group reads use a
 * multi-packet DoExchange, close the link and rethrow any collected exception only after parsing
 * what arrived.
 */
using Force.Crc32;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using SolroNor.Source.Utils2.Packets;
using SolroNor.Source.Utils2.Structs;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Threading;
using System.Net.Sockets;
using SolroNor.Source.Utils2.Crypt;
using SolroNor.Source.Utils2.Communicator;
using SolroNor.Utils;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Protocol
{
	/// <summary>
	/// The decimal pair in each exchange label matches the two command bytes it sends: 0x0E,0x01 is
	/// labelled 14.1 and 0x12,0x06 is labelled 18.6. Every call passes those same two bytes again
	/// as DoExchange's last argument.
	/// </summary>
	public class FendevikProtocol_v2_Protocol_v1_0 : FendevikProtocol_v2
	{
		/// <summary>
		/// Display name for this protocol variant.
		/// </summary>
		public override String NameProtocol
		{
			get
			{
				return "Protocol version 2 [1.0]";
			}
		}

		/// <summary>
		/// Passes the controller, the link, the cancellation source and the logon start time to the
		/// base class, then caches the controller address as a byte. The cast keeps only the low 8
		/// bits, so an address of 300 would be sent as 44. Every packet below reads this cached
		/// value rather than controller.Address.
		/// </summary>
		public FendevikProtocol_v2_Protocol_v1_0(DbController controller, DataLinkProtocol protocol, CancellationTokenSource cancel, DateTime tStartLogon) :
			base(controller, protocol, cancel, tStartLogon)
		{
			_address = (byte)controller.Address;
		}

		/// <summary>
		/// Gate called at the start of most commands. It fails at once when cancellation has been
		/// requested. Otherwise it refreshes the session only when it is stale: with the last logon
		/// 26 seconds ago it calls Logon again, and with 10 seconds ago it returns true without any
		/// traffic.
		/// </summary>
		protected override Boolean OpenConnection()
		{
			if (cancel.IsCancellationRequested == true)
			{
				return false;
			}
			// The threshold is inclusive, so exactly 25.0 seconds already triggers a new logon.
			if ((DateTime.Now - _logonStartDate).TotalSeconds >= 25)
			{
				// Logon is called with userId 0. Any false it returns becomes the command's false
				// result, and no command packet is sent.
				if (Logon(0, true) == false)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Runs only on a GPRS link; on any other link it sends nothing and returns true. It first
		/// sends 16 random bytes as a raw Packet, then runs the encrypted login and password step
		/// in AuthorizationEthernet. Neither reply is examined, so a rejection can surface only as
		/// an exception from DoExchange.
		/// </summary>
		public override Boolean LogonEthernet(String login, String password)
		{
			if (_dataLinkProtocol.isGPRS() == true)
			{
				Byte[] array = new Byte[16];
				// RandomNumberGenerator fills the array with cryptographic random bytes, and the
				// using block disposes the generator afterwards.
				using (RandomNumberGenerator rand = RandomNumberGenerator.Create())
				{
					rand.GetBytes(array);
				}

				// A plain Packet is filled by hand with its data, its length and a start CRC of 0,
				// instead of going through CryptPacket or NoCryptPacket.
				Packet packet_0 = new Packet();
				packet_0.Data = array;
				packet_0.Lenght = (ushort)array.Length;
				packet_0.StartCRC = (UInt16)0;

				// The second argument is false here, while the encrypted commands below pass true.
				Packet result0 = _dataLinkProtocol.DoExchange(packet_0, false, "LogonEthernet - 1", 32, new Byte[] { 0x01, 0x00 });

				AuthorizationEthernet(login, password);
			}

			return true;
		}

		/// <summary>
		/// Makes sure the link is open and sends the logon request. If the link reports it is
		/// closed, the method closes it and reopens it with the controller address. It then sends a
		/// fixed six-byte body, and on return stamps _logonStartDate. OpenConnection measures its
		/// 25-second window from that stamp.
		/// </summary>
		public override Boolean Logon(UInt32 userId, Boolean read_authorize)
		{
			if (_dataLinkProtocol.IsOpen == false)
			{
				if(_dataLinkProtocol != null)
				{
					_dataLinkProtocol.Close();
				}

				// Opens the link with _controller.Address cast to a byte, the same value the
				// constructor cached in _address.
				_dataLinkProtocol.Open((Byte)_controller.Address);
			}

			// The logon request goes out unencrypted as a NoCryptPacket, unlike the CryptPacket
			// commands that follow it.
			NoCryptPacket packet = new NoCryptPacket(new Info(true, _address, _dataLinkProtocol.indexCommand, 0, new Byte[] { 0x01, 0x00, 0xAA, 0xBB, 0xCC, 0xDD }));

			Boolean isGPRS = false;
			// The second DoExchange argument follows the link type, so on a GPRS link the flag is
			// true and otherwise false.
			if (_dataLinkProtocol.isGPRS() == true)
			{
				isGPRS = true;
			}

			Packet result = _dataLinkProtocol.DoExchange(packet, isGPRS, "Logon - 1", 32, new byte[] { 0x01, 0x00 });

			// The stamp is set only after DoExchange returns. If the exchange throws, the old
			// stamp remains, and the next OpenConnection attempts another logon once 25 seconds
			// have passed since the earlier one.
			_logonStartDate = DateTime.Now;

			return true;
		}

		/// <summary>
		/// On a GPRS link it requests modem status and reports a signal/operator record plus three
		/// time values; elsewhere it returns true with a default CSQInfo and an empty list. It does
		/// not pass through OpenConnection. It also uses the DoExchange overload that takes two
		/// flags and two integers, not a label and a size.
		/// </summary>
		public override Boolean GetInfoEthernet(out CSQInfo CSQ, out List<Int64> time)
		{
			CSQ = new CSQInfo();
			time = new List<Int64>();

			if (_dataLinkProtocol.isGPRS() == true)
			{
				// The payload is the eight bytes of the current DateTime tick count.
				Byte[] rand = BitConverter.GetBytes(DateTime.Now.Ticks);

				CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, rand, _dataLinkProtocol.IV));

				Packet result = _dataLinkProtocol.DoExchange(packet, true, true, 1, 0, new Byte[] { 0x01, 0x00 });

				// Unlike most replies in this class, the fields here are read from offset 2.
				// CSQInfo takes 23 bytes starting at offset 2, and CSQInfoPay takes 17 bytes
				// starting at offset 24. A reply shorter than 41 bytes makes Array.Copy throw.
				Byte[] array_CSQINFO = new Byte[23];
				Array.Copy(result.Data, 2, array_CSQINFO, 0, 23);

				Byte[] array_CSQINFOPAY = new Byte[17];
				Array.Copy(result.Data, 24, array_CSQINFOPAY, 0, 17);

				CSQ = CSQInfo.FromBytes(array_CSQINFO);

				// Fixed-width text fields arrive padded with NUL characters; removing them turns
				// "ABC\0\0" into "ABC".
				CSQ.ModeWork = CSQ.ModeWork.Replace("\0", "");
				CSQ.Operator = CSQ.Operator.Replace("\0", "");

				CSQInfoPay csqPay = CSQInfoPay.FromBytes(array_CSQINFOPAY);

				// The list order is fixed: index 0 is StartTime, 1 is EndTime and 2 is Status.
				// Callers read the list by position.
				time.Add(csqPay.StartTime);
				time.Add(csqPay.EndTime);
				time.Add(csqPay.Status);
			}

			return true;
		}

		/// <summary>
		/// GPRS-only login step, called from LogonEthernet after the random-bytes packet. Both
		/// strings are ASCII-encoded, so a character outside ASCII becomes '?', and a null string
		/// becomes empty.
		/// </summary>
		protected override Boolean AuthorizationEthernet(String login, String password)
		{
			if (_dataLinkProtocol.isGPRS() == true)
			{
				// The login is placed at offset 0 and the password at offset 17 in a zero-filled
				// 34-byte block, so short values are padded with zeros. A password longer than 17
				// bytes, or a login longer than 34 bytes, makes Array.Copy throw
				// ArgumentException.
				Byte[] log = new Byte[34];

				Byte[] logIn = Encoding.ASCII.GetBytes(login ?? String.Empty);
				Array.Copy(logIn, 0, log, 0, logIn.Length);

				Byte[] pass = Encoding.ASCII.GetBytes(password ?? String.Empty);
				Array.Copy(pass, 0, log, 17, pass.Length);

				CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, log, _dataLinkProtocol.IV));

				// The reply is not checked; this call only reports failure by throwing.
				Packet result = _dataLinkProtocol.DoExchange(packet, true, true, 2, 0, new Byte[] { 0x02, 0x00 });

			}

			return true;
		}

		/// <summary>
		/// Sends command 0x02,0x00. Because it first goes through OpenConnection, a session older
		/// than 25 seconds is logged on again just before it is logged out.
		/// </summary>
		public override Boolean Logout()
		{
			if (OpenConnection() == false)
			{
				return false;
			}
			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new Byte[] { 0x02, 0x00 }, _dataLinkProtocol.IV));

			Packet result = _dataLinkProtocol.DoExchange(packet, true, "Logout - 2", 16, new Byte[] { 0x02, 0x00 });

			return true;
		}

		/// <summary>
		/// Sends 0x03,0x00 with the device type cast to one byte. It then decodes a FirmwareInfo
		/// from the reply bytes at offset 5. The firmwareInfo out value stays default when the gate
		/// fails.
		/// </summary>
		public override Boolean GetLoader(Int32 typeDevice, Byte address, out FirmwareInfo firmwareInfo)
		{
			firmwareInfo = new FirmwareInfo();
			if (OpenConnection() == false)
				return false;

			var packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new Byte[] { 0x03, 0x00, (Byte)typeDevice }, _dataLinkProtocol.IV));
			Packet result2 = _dataLinkProtocol.DoExchange(packet, true, "GetLoader - 0x03", 32, new Byte[] { 0x03, 0x00 });

			// Marshal.SizeOf gives the unmanaged size of the struct, and that size decides how
			// many reply bytes are copied. Changing the FirmwareInfo layout therefore changes what
			// is read here. A reply shorter than 5 plus that size throws from Array.Copy.
			Int32 sizePacket = Marshal.SizeOf(typeof(FirmwareInfo));
			Byte[] dataAnswerPacket = new byte[sizePacket];
			Array.Copy(result2.Data, 5, dataAnswerPacket, 0, sizePacket);
			firmwareInfo = FirmwareInfo.FromBytes(dataAnswerPacket);

			return true;
		}

		/// <summary>
		/// Same request-and-decode pattern as GetLoader, using command 0x04,0x00 and no device
		/// byte.
		/// </summary>
		public override Boolean GetVersion(out FirmwareInfo firmwareInfo)
		{
			firmwareInfo = new FirmwareInfo();
			if (OpenConnection() == false)
				return false;

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new Byte[] { 0x04, 0x00 }, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "GetVersion - 0x04", 32, new Byte[] { 0x04, 0x00 });

			Int32 sizePacket = Marshal.SizeOf(typeof(FirmwareInfo));
			Byte[] dataAnswerPacket = new byte[sizePacket];
			Array.Copy(result.Data, 5, dataAnswerPacket, 0, sizePacket);
			firmwareInfo = FirmwareInfo.FromBytes(dataAnswerPacket);

			return true;
		}

		/// <summary>
		/// Sends 0x05,0x00 followed by Timeout cast to one byte, so a value of 300 goes out as 44.
		/// This overload takes an extra integer before the label; here it is fixed at 30000.
		/// </summary>
		public override Boolean Reboot(Int32 Timeout)
		{
			if (OpenConnection() == false)
				return false;

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new Byte[] { 0x05, 0x00, (Byte)Timeout }, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, 30000, "Reboot - 0x05", 16, new Byte[] { 0x05, 0x00 });

			return true;
		}

		/// <summary>
		/// Sends 0x06,0x00 with no argument bytes. The caller's Timeout goes into the same
		/// DoExchange slot where Reboot passes 30000, not into the payload.
		/// </summary>
		public override Boolean EraseInsertion(Int32 Timeout)
		{
			if (OpenConnection() == false)
				return false;

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new Byte[] { 0x06, 0x00 }, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, Timeout, "EraseInsertion - 0x06", 16, new Byte[] { 0x06, 0x00 });

			return true;
		}

		/// <summary>
		/// Returns true only when status byte 5 of the reply is 0; any other value gives false. A
		/// failed OpenConnection also returns false, so a caller cannot tell a refused link from a
		/// non-zero status.
		/// </summary>
		public override Boolean CheckErase()
		{
			if (OpenConnection() == false)
				return false;

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new Byte[] { 0x07, 0x00 }, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "CheckErase - 0x07", 16, new Byte[] { 0x07, 0x00 });

			if (result.Data[5] == 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Command 0x08,0x00. It decodes a ParamStorage from offset 5 of the reply, sizing the copy
		/// with Marshal.SizeOf in the same way as GetLoader.
		/// </summary>
		public override Boolean ReadParamStorageInsertion(out ParamStorage storage)
		{
			storage = new ParamStorage();
			if (OpenConnection() == false)
				return false;

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new Byte[] { 0x08, 0x00 }, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "ReadParamStorageInsertion - 0x08", 32, new Byte[] { 0x08, 0x00 });

			Int32 sizePacket = Marshal.SizeOf(typeof(ParamStorage));
			Byte[] dataAnswerPacket = new byte[sizePacket];
			Array.Copy(result.Data, 5, dataAnswerPacket, 0, sizePacket);
			storage = ParamStorage.FromBytes(dataAnswerPacket);

			return true;
		}

		/// <summary>
		/// Payload layout is [0x09,0x00], then the page index in 4 bytes, then the page bytes, so a
		/// 256-byte page gives a 262-byte payload. A null array throws before anything is sent.
		/// </summary>
		public override Boolean WriteInsertionPage(Int32 index, Byte[] array)
		{
			if (OpenConnection() == false)
				return false;

			Byte[] buffer = new Byte[array.Length + 4 + 2];

			buffer[0] = (Byte)0x09;
			buffer[1] = (Byte)0x00;


			// BitConverter writes the index in the machine's byte order, which is little-endian on
			// x86 and x64: index 1 becomes 01 00 00 00.
			Array.Copy(BitConverter.GetBytes(index), 0, buffer, 2, 4);
			Array.Copy(Array.ConvertAll(array, val => val), 0, buffer, 6, array.Length);

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, buffer, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "WriteInsertionPage - 0x09", 16, new Byte[] { 0x09, 0x00 });

			return true;
		}

		/// <summary>
		/// Payload layout is [0x0B,0x00], then 4 bytes of fileParam.Size, then every byte of
		/// HashSha256OrCRC32. A 32-byte hash gives a 38-byte payload and a 4-byte hash gives 10.
		/// </summary>
		public override Boolean RunUpdaterInsertion(ParamFile fileParam, int TypePlate)
		{
			if (OpenConnection() == false)
				return false;

			Byte[] buffer = new Byte[2 + 4 + fileParam.HashSha256OrCRC32.Length];

			buffer[0] = (Byte)0x0B;
			buffer[1] = (Byte)0x00;

			Array.Copy(BitConverter.GetBytes(fileParam.Size), 0, buffer, 2, 4);
			Array.Copy(fileParam.HashSha256OrCRC32, 0, buffer, 6, fileParam.HashSha256OrCRC32.Length);

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, buffer, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "RunUpdaterInsertion - 11", 16, new Byte[] { 0x0B, 0x00 });

			// Only TypePlate 0 looks at the reply, and it succeeds only when status byte 5 is 0.
			// Every other TypePlate returns true whatever the reply says.
			if (TypePlate == 0)
			{
				if (result.Data[5] == 0)
				{
					return true;
				}
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Sends 0x0C,0x01 followed by the speed as a 4-byte integer in machine byte order. For
		/// example, 115200 is sent as 00 C2 01 00 on a little-endian machine.
		/// </summary>
		public override Boolean SetSpeedComPort(Int32 speed)
		{
			if (OpenConnection() == false)
				return false;
			Byte[] buffer = new Byte[6];

			Byte[] spd_array = BitConverter.GetBytes(speed);

			buffer[0] = (Byte)0x0C;
			buffer[1] = (Byte)0x01;

			Array.Copy(spd_array, 0, buffer, 2, 4);

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, buffer, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "SetSpeedComPort - 12.1", 16, new Byte[] { 0x0C, 0x01 });

			return true;
		}

		/// <summary>
		/// Sends 0x0C,0x02 with the new address byte. _address keeps the value cached in the
		/// constructor, so later packets from this instance still carry that cached address.
		/// </summary>
		public override Boolean ChangeAddress(Byte address)
		{
			if (OpenConnection() == false)
				return false;
			Byte[] buffer = new Byte[3];

			buffer[0] = (Byte)0x0C;
			buffer[1] = (Byte)0x02;
			buffer[2] = address;

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, buffer, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "ChangeAddress - 12.2", 16, new Byte[] { 0x0C, 0x02 });

			return true;
		}

		/// <summary>
		/// Builds the hardware-config struct from the database objects and hashes its bytes with
		/// CRC32. It downloads the controller's copy only when that hash differs from the given
		/// hash or when ReadYesSettings is set. The downloaded struct is written back through the
		/// ref parameters and fills ID. The result is true only when a download happened. False
		/// means either the gate failed or nothing needed reading, and in both cases ID is empty.
		/// </summary>
		public override Boolean GetDataOfController(UInt32 hash, ref DbController controller, ref FendevikDbControllerInfo info, ref FendevikDbJournalReadParams param, ref DbTRK_mechanical mech, Boolean ReadYesSettings, out List<UInt32> ID)
		{
			ID = new List<uint>();
			// The gate runs before the hash comparison, so a stale session is logged on again even
			// when no download follows.
			if (OpenConnection() == false)
				return false;

			ControllerHardwareConfig_v2 controllerHardwareConfig_v2 = new ControllerHardwareConfig_v2();
			controllerHardwareConfig_v2.GetInDatabase(controller, info, param, mech);

			UInt32 myHash = Crc32Algorithm.Compute(controllerHardwareConfig_v2.ToArray());
			// A matching hash with ReadYesSettings true still downloads. This flag is the only way
			// to force a reread when the local data already hashes the same.
			if (myHash != hash || ReadYesSettings == true)
			{

				FormMain._logger.Debug("GetDataOfController hash!={0}, My hash={1}", hash, myHash);

				CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new Byte[] { 0x0D, 0x01 }, _dataLinkProtocol.IV));
				Packet result2 = _dataLinkProtocol.DoExchange(packet, true, "GetDataOfController - 13.1", 64, new Byte[] { 0x0D, 0x01 });

				Byte[] dataAnswerPacket = new byte[Marshal.SizeOf(typeof(ControllerHardwareConfig_v2))];
				// The reply is copied from offset 5 for exactly
				// Marshal.SizeOf(ControllerHardwareConfig_v2) bytes. A shorter reply throws before
				// any database object is changed.
				Array.Copy(result2.Data, 5, dataAnswerPacket, 0, Marshal.SizeOf(typeof(ControllerHardwareConfig_v2)));

				ControllerHardwareConfig_v2.FromBytes(dataAnswerPacket).SetInDatabase(ref controller, ref info, ref param, ref mech, out ID);

				return true;
			}
			return false;
		}

		/// <summary>
		/// Same compare-then-fetch pattern for the expanded controller data, using command
		/// 0x0D,0x02. There is no force flag, and the result is true whether or not a download
		/// happened.
		/// </summary>
		public override Boolean GetDataExpandedOfController(UInt32 hash, ref FendevikDbControllerInfo info)
		{
			if (OpenConnection() == false)
				return false;

			ControllerExpandedData_v2 controllerHardwareConfig_v2 = new ControllerExpandedData_v2();
			controllerHardwareConfig_v2.GetInDatabase(info);

			UInt32 myHash = Crc32Algorithm.Compute(controllerHardwareConfig_v2.ToArray());
			if (myHash != hash)
			{
				FormMain._logger.Debug("GetDataExpandedOfController hash!={0}, My hash={1}", hash, myHash);

				CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new Byte[] { 0x0D, 0x02 }, _dataLinkProtocol.IV));
				Packet result2 = _dataLinkProtocol.DoExchange(packet, true, "GetDataExpandedOfController - 13.2", 128, new Byte[] { 0x0D, 0x02 });

				Byte[] dataAnswerPacket = new byte[Marshal.SizeOf(typeof(ControllerExpandedData_v2))];
				Array.Copy(result2.Data, 5, dataAnswerPacket, 0, Marshal.SizeOf(typeof(ControllerExpandedData_v2)));

				ControllerExpandedData_v2.FromBytes(dataAnswerPacket).SetInDatabase(ref info);
			}
			return true;
		}

		/// <summary>
		/// Hashes the interface-version struct built for one device and downloads it with 0x0D,0x03
		/// plus the device byte when the matching hash differs. The hash used depends on the
		/// device: Indicator and InterfacePanel both compare with HashInterfacePanelOrIndicator,
		/// while KeyBoard compares with HashKeyboard. Any other device value never downloads and
		/// returns true.
		/// </summary>
		public override Boolean GetFirmwareHardwareInterface(Device_ForBs_ver2 device, HashGetControllerInfo_2_0 hash, ref FendevikDbControllerInfo info, ref DbTRK_mechanical mech)
		{
			if (OpenConnection() == false)
				return false;

			ControllerInterfaceVersion_v2 controllerInterfaceVersion_v2 = new ControllerInterfaceVersion_v2();
			controllerInterfaceVersion_v2.GetInDatabase(device, info, mech);

			UInt32 myHash = Crc32Algorithm.Compute(controllerInterfaceVersion_v2.ToArray());

			if ((device == Device_ForBs_ver2.Indicator && myHash != hash.HashInterfacePanelOrIndicator) ||
				(device == Device_ForBs_ver2.KeyBoard && myHash != hash.HashKeyboard) ||
				(device == Device_ForBs_ver2.InterfacePanel && myHash != hash.HashInterfacePanelOrIndicator))
			{

				// The {0} placeholder formats the whole hash struct through its ToString, not just
				// the single value that was compared.
				FormMain._logger.Debug("GetFirmwareHardwareInterface hash!={0}, My hash={1}", hash, myHash);

				CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new Byte[] { 0x0D, 0x03, (Byte)device }, _dataLinkProtocol.IV));
				Packet result2 = _dataLinkProtocol.DoExchange(packet, true, "GetFirmwareHardwareInterface - 13.3", 16, new Byte[] { 0x0D, 0x03 });

				Byte[] dataAnswerPacket = new byte[Marshal.SizeOf(typeof(ControllerInterfaceVersion_v2))];
				Array.Copy(result2.Data, 5, dataAnswerPacket, 0, Marshal.SizeOf(typeof(ControllerInterfaceVersion_v2)));

				ControllerInterfaceVersion_v2.FromBytes(dataAnswerPacket).SetInDatabase(device, ref info, ref mech);
			}

			return true;
		}

		/// <summary>
		/// Command 0x0D,0x04. The reply is decoded with the older HashGetControllerInfo layout and
		/// then converted with From_v1_0, so the out value always has the 2.0 shape.
		/// </summary>
		public override Boolean GetHashControllerInfo(out HashGetControllerInfo_2_0 hashes, out Boolean isReadJournal)
		{
			isReadJournal = false;
			hashes = new HashGetControllerInfo_2_0();

			if (OpenConnection() == false)
				return false;

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new Byte[] { 0x0D, 0x04 }, _dataLinkProtocol.IV));
			Packet result2 = _dataLinkProtocol.DoExchange(packet, true, "GetHashControllerInfo - 13.4", 32, new Byte[] { 0x0D, 0x04 });

			int sizePacket = Marshal.SizeOf(typeof(HashGetControllerInfo));
			Byte[] dataAnswerPacket = new byte[sizePacket];
			Array.Copy(result2.Data, 5, dataAnswerPacket, 0, sizePacket);
			HashGetControllerInfo hash_v01 = HashGetControllerInfo.FromBytes(dataAnswerPacket);
			hashes = HashGetControllerInfo_2_0.From_v1_0(hash_v01);
			// Bit 1 of StatusConfigAndJournal decides isReadJournal. A status of 6 (binary 110)
			// shifts to 3 and 3 % 2 is 1, giving true. A status of 5 (binary 101) shifts to 2 and
			// 2 % 2 is 0, giving false.
			isReadJournal = Convert.ToBoolean((hashes.StatusConfigAndJournal >> 1) % 2);
			return true;
		}

		/// <summary>
		/// Offline check: builds the full 0x0E,0x02 settings buffer from the database objects and
		/// reports whether its CRC32 equals hashConfiguration. Nothing is sent and the gate is
		/// never called. Both level-meter lists need at least four entries and smart needs at least
		/// one, otherwise the indexers throw ArgumentOutOfRangeException.
		/// </summary>
		public override Boolean GetSettingsController_noRun(ref DbController controller, ref FendevikDbModem modem, ref List<FendevikDbSmartTRK> smart, ref DbTRK_mechanical mech, ref List<DbLevelMeters> listLevelMeters, ref List<FendevikDbLevelMeterParams> listLevelMeterParams, ref FendevikDbControllerInfo info, ref FendevikDbPrinter printer, Int32 price, UInt32 hashConfiguration)
		{
			if (info.VersionStructConfigaration > 1 && info.VersionStructConfigaration < 0)
			{
				throw new DataLinkProtocol2Exception("Не верная версия конфигурации для чтения с контроллера. Пожалуйста обновите программу!", 100);
			}

			ControllerSettingsGSM csgsm = new ControllerSettingsGSM();
			csgsm.SetFromDatabase(modem, info);
			byte[] csgsmData = csgsm.ToArray();

			ControllerSettingsSvoyClub svoyClub = new ControllerSettingsSvoyClub();
			svoyClub.SetFromDatabase(mech, price);
			byte[] svoyClubData = svoyClub.ToArray();

			ControllerSettingsCriticalLevel CL = new ControllerSettingsCriticalLevel();
			CL.SetFromDatabase(controller);
			byte[] CLData = CL.ToArray();

			// The four level meters are packed back to back, each taking Marshal.SizeOf bytes.
			// With a 20-byte struct, meter i would start at i * 20 and the block would take 80
			// bytes.
			Int32 countLM = 4;
			Int32 sizelLM = Marshal.SizeOf(typeof(ControllerSettingsLevelMeter));
			byte[] LM = new Byte[sizelLM * countLM];

			for (Int32 i = 0; i < countLM; i++)
			{
				ControllerSettingsLevelMeter lm = new ControllerSettingsLevelMeter();
				lm.SetFromDatabase(listLevelMeters[i], listLevelMeterParams[i]);
				Array.Copy(lm.ToArray(), 0, LM, i * sizelLM, sizelLM);
			}

			ControllerSettingsSmartTRK s = new ControllerSettingsSmartTRK();
			s.SetFromDatabase(smart[0], controller, listLevelMeterParams[0], info);
			byte[] sData = s.ToArray();

			ControllerSettingsMechTRK mechTRK = new ControllerSettingsMechTRK();
			mechTRK.SetFromDatabase(mech);
			byte[] array_mech = mechTRK.ToArray();

			// Section order is GSM, SvoyClub, critical level, four level meters, smart TRK, then
			// mechanical TRK. GetSettingsController parses a reply in the same order, and
			// SetSettingsController sends this same buffer. Reordering the sections in one method
			// but not the others breaks both the hash match and the parsing.
			Byte[] buffer = new Byte[2 + csgsmData.Length + svoyClubData.Length + CLData.Length + LM.Length + sData.Length + array_mech.Length];
			buffer[0] = (Byte)0x0E;
			buffer[1] = (Byte)0x02;

			Array.Copy(csgsmData, 0, buffer, 2, csgsmData.Length);
			Array.Copy(svoyClubData, 0, buffer, 2 + csgsmData.Length, svoyClubData.Length);
			Array.Copy(CLData, 0, buffer, 2 + csgsmData.Length + svoyClubData.Length, CLData.Length);
			Array.Copy(LM, 0, buffer, 2 + csgsmData.Length + svoyClubData.Length + CLData.Length, LM.Length);
			Array.Copy(sData, 0, buffer, 2 + csgsmData.Length + svoyClubData.Length + CLData.Length + LM.Length, sData.Length);
			Array.Copy(array_mech, 0, buffer, 2 + csgsmData.Length + svoyClubData.Length + CLData.Length + LM.Length + sData.Length, array_mech.Length);

			// The hash skips the two command bytes, so it covers only the settings data. It
			// therefore matches what the controller is compared against regardless of the header.
			Byte[] hashData = new Byte[buffer.Length - 2];
			Array.Copy(buffer, 2, hashData, 0, hashData.Length);

			UInt32 myHash = Crc32Algorithm.Compute(hashData);
			if (myHash != hashConfiguration)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Builds and hashes the local settings exactly as GetSettingsController_noRun does. When
		/// the hash matches it returns true without any traffic. On a mismatch it downloads the
		/// controller's settings with 0x0E,0x01, writes every section back into the ref parameters,
		/// and returns false. A false result therefore means either that the settings were
		/// refreshed or that the gate failed.
		/// </summary>
		public override Boolean GetSettingsController(ref DbController controller, ref FendevikDbModem modem, ref List<FendevikDbSmartTRK> smart, ref DbTRK_mechanical mech, ref List<DbLevelMeters> listLevelMeters, ref List<FendevikDbLevelMeterParams> listLevelMeterParams, ref FendevikDbControllerInfo info, ref FendevikDbPrinter printer, Int32 price, UInt32 hashConfiguration)
		{
			if (info.VersionStructConfigaration > 1 && info.VersionStructConfigaration < 0)
			{
				throw new DataLinkProtocol2Exception("Не верная версия конфигурации для чтения с контроллера. Пожалуйста обновите программу!", 100);
			}

			ControllerSettingsGSM csgsm = new ControllerSettingsGSM();
			csgsm.SetFromDatabase(modem, info);
			Byte[] csgsmData = csgsm.ToArray();

			ControllerSettingsSvoyClub svoyClub = new ControllerSettingsSvoyClub();
			svoyClub.SetFromDatabase(mech, price);
			Byte[] svoyClubData = svoyClub.ToArray();

			ControllerSettingsCriticalLevel CL = new ControllerSettingsCriticalLevel();
			CL.SetFromDatabase(controller);
			Byte[] CLData = CL.ToArray();

			Int32 countLM = 4;
			Int32 sizelLM = Marshal.SizeOf(typeof(ControllerSettingsLevelMeter));
			Byte[] LM = new Byte[sizelLM * countLM];

			for (Int32 i = 0; i < countLM; i++)
			{
				ControllerSettingsLevelMeter lm = new ControllerSettingsLevelMeter();
				lm.SetFromDatabase(listLevelMeters[i], listLevelMeterParams[i]);
				Array.Copy(lm.ToArray(), 0, LM, i * sizelLM, sizelLM);
			}

			ControllerSettingsSmartTRK s = new ControllerSettingsSmartTRK();
			s.SetFromDatabase(smart[0], controller, listLevelMeterParams[0], info);
			Byte[] sData = s.ToArray();

			ControllerSettingsMechTRK mechTRK = new ControllerSettingsMechTRK();
			mechTRK.SetFromDatabase(mech);
			Byte[] array_mech = mechTRK.ToArray();

			Byte[] buffer = new Byte[2 + csgsmData.Length + svoyClubData.Length + CLData.Length + LM.Length + sData.Length + array_mech.Length];
			buffer[0] = (Byte)0x0E;
			buffer[1] = (Byte)0x02;

			Array.Copy(csgsmData, 0, buffer, 2, csgsmData.Length);
			Array.Copy(svoyClubData, 0, buffer, 2 + csgsmData.Length, svoyClubData.Length);
			Array.Copy(CLData, 0, buffer, 2 + csgsmData.Length + svoyClubData.Length, CLData.Length);
			Array.Copy(LM, 0, buffer, 2 + csgsmData.Length + svoyClubData.Length + CLData.Length, LM.Length);
			Array.Copy(sData, 0, buffer, 2 + csgsmData.Length + svoyClubData.Length + CLData.Length + LM.Length, sData.Length);
			Array.Copy(array_mech, 0, buffer, 2 + csgsmData.Length + svoyClubData.Length + CLData.Length + LM.Length + sData.Length, array_mech.Length);

			Byte[] hashData = new Byte[buffer.Length - 2];
			Array.Copy(buffer, 2, hashData, 0, hashData.Length);

			UInt32 myHash = Crc32Algorithm.Compute(hashData);
			if (myHash != hashConfiguration)
			{
				FormMain._logger.Debug("GetSettingsController hash!={0}, My hash={1}", hashConfiguration, myHash);

				// The gate is reached only on a mismatch, so a matching hash never triggers a
				// logon.
				if (OpenConnection() == false)
					return false;

				CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new Byte[] { 0x0E, 0x01 }, _dataLinkProtocol.IV));
				Packet result2 = _dataLinkProtocol.DoExchange(packet, true, "GetSettingsController - 14.1", 272, new Byte[] { 0x0E, 0x01 });

				FormMain._logger.Debug("GetSettingsController - 14.1 " + "Answer: " + GetData(result2));

				// indexStart walks the reply from offset 5, advancing by each struct's marshalled
				// size in the same section order used to build the buffer. If any struct size
				// changes, every later section is read from the wrong place.
				Int32 sizePacket = Marshal.SizeOf(typeof(ControllerSettingsGSM));
				Byte[] dataAnswerPacket2 = new byte[sizePacket];
				Int32 indexStart = 5;
				Array.Copy(result2.Data, indexStart, dataAnswerPacket2, 0, sizePacket);

				FormMain._logger.Debug("GSM" + GetData(dataAnswerPacket2));

				indexStart += sizePacket;
				ControllerSettingsGSM csgsmR = ControllerSettingsGSM.FromBytes(dataAnswerPacket2);

				sizePacket = Marshal.SizeOf(typeof(ControllerSettingsSvoyClub));
				Byte[] svoyClubPacket2 = new byte[sizePacket];
				Array.Copy(result2.Data, indexStart, svoyClubPacket2, 0, sizePacket);

				FormMain._logger.Debug("SVOYCLUB" + GetData(svoyClubPacket2));

				indexStart += sizePacket;
				ControllerSettingsSvoyClub svoyClubR = ControllerSettingsSvoyClub.FromBytes(svoyClubPacket2);

				sizePacket = Marshal.SizeOf(typeof(ControllerSettingsCriticalLevel));
				Byte[] criticLevePacket2 = new byte[sizePacket];
				Array.Copy(result2.Data, indexStart, criticLevePacket2, 0, sizePacket);

				FormMain._logger.Debug("LEVELCRITIC" + GetData(criticLevePacket2));

				indexStart += sizePacket;
				ControllerSettingsCriticalLevel CLR = ControllerSettingsCriticalLevel.FromBytes(criticLevePacket2);

				sizePacket = Marshal.SizeOf(typeof(ControllerSettingsLevelMeter));
				// Each of the four level-meter records is read in turn, and indexStart advances
				// after each one.
				ControllerSettingsLevelMeter[] lms2 = new ControllerSettingsLevelMeter[4];
				for (Int32 i = 0; i < 4; i++)
				{
					Byte[] arrayLMPacket2 = new byte[sizePacket];
					Array.Copy(result2.Data, indexStart, arrayLMPacket2, 0, sizePacket);

					FormMain._logger.Debug("ARRAY LEVEL" + GetData(arrayLMPacket2));
					lms2[i] = ControllerSettingsLevelMeter.FromBytes(arrayLMPacket2);
					indexStart += sizePacket;
				}

				sizePacket = Marshal.SizeOf(typeof(ControllerSettingsSmartTRK));
				Byte[] sByte2 = new byte[sizePacket];
				Array.Copy(result2.Data, indexStart, sByte2, 0, sizePacket);
				FormMain._logger.Debug("smart" + GetData(sByte2));

				indexStart += sizePacket;
				ControllerSettingsSmartTRK sR = ControllerSettingsSmartTRK.FromBytes(sByte2);

				sizePacket = Marshal.SizeOf(typeof(ControllerSettingsMechTRK));
				Byte[] sByteMech2 = new byte[sizePacket];
				Array.Copy(result2.Data, indexStart, sByteMech2, 0, sizePacket);
				FormMain._logger.Debug("mech" + GetData(sByteMech2));

				indexStart += sizePacket;
				ControllerSettingsMechTRK sMech = ControllerSettingsMechTRK.FromBytes(sByteMech2);

				// The database writes run in this order: GSM, SvoyClub, the level meters, critical
				// level, smart TRK, then mechanical TRK.
				FormMain._logger.Debug("ID_FUEL=" + sMech.TypeFuel);

				csgsmR.SetInDatabase(ref modem, ref info);
				svoyClubR.SetInDatabase(ref mech);

				for (Int32 i = 0; i < countLM; i++)
				{
					// C# cannot pass a list indexer by ref, so each element is copied to a local,
					// updated, and stored back at the same index.
					DbLevelMeters dbl = listLevelMeters[i];
					FendevikDbLevelMeterParams dblp = listLevelMeterParams[i];

					lms2[i].SetInDatabase(ref dbl, ref dblp);

					listLevelMeters[i] = dbl;
					listLevelMeterParams[i] = dblp;
				}

				CLR.SetInDatabase(ref controller);


				// Only element 0 of smart and of listLevelMeterParams takes part in the smart-TRK
				// section, the same element used when the buffer is built.
				FendevikDbSmartTRK dbsmart = smart[0];
				FendevikDbLevelMeterParams dbPL = listLevelMeterParams[0];

				sR.SetInDatabase(ref dbsmart, ref controller, ref dbPL, ref info);

				smart[0] = dbsmart;
				listLevelMeterParams[0] = dbPL;

				// SvoyClubFuelType is set from the mechanical section's TypeFuel before
				// sMech.SetInDatabase is applied to mech.
				mech.SvoyClubFuelType = sMech.TypeFuel;

				sMech.SetInDatabase(ref mech);

				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds the same settings buffer and hash as GetSettingsController. It uploads only when
		/// the hash differs from hashConfiguration, sending the whole buffer, header included, as
		/// the 0x0E,0x02 payload. isRestart is true only when upload reply byte 5 is exactly 1.
		/// When the hashes match, nothing is sent and the method returns true with isRestart false.
		/// </summary>
		public override Boolean SetSettingsController(DbController controller, FendevikDbModem modem, List<FendevikDbSmartTRK> smart, DbTRK_mechanical mech, List<DbLevelMeters> listLevelMeters, List<FendevikDbLevelMeterParams> listLevelMeterParams, FendevikDbControllerInfo info, FendevikDbPrinter printer, Int32 Price, out Boolean isRestart, UInt32 hashConfiguration)
		{
			if (info.VersionStructConfigaration > 1 && info.VersionStructConfigaration < 0)
			{
				throw new DataLinkProtocol2Exception("Не верная конфигурация для записи в контроллер. Пожалуйста обновите программу!", 100);
			}
			isRestart = false;

			ControllerSettingsGSM csgsm = new ControllerSettingsGSM();
			csgsm.SetFromDatabase(modem, info);
			Byte[] csgsmData = csgsm.ToArray();

			ControllerSettingsSvoyClub svoyClub = new ControllerSettingsSvoyClub();
			svoyClub.SetFromDatabase(mech, Price);
			Byte[] svoyClubData = svoyClub.ToArray();

			ControllerSettingsCriticalLevel CL = new ControllerSettingsCriticalLevel();
			CL.SetFromDatabase(controller);
			Byte[] CLData = CL.ToArray();

			Int32 countLM = 4;
			Int32 sizelLM = Marshal.SizeOf(typeof(ControllerSettingsLevelMeter));
			Byte[] LM = new Byte[sizelLM * countLM];

			for (Int32 i = 0; i < countLM; i++)
			{
				ControllerSettingsLevelMeter lm = new ControllerSettingsLevelMeter();
				lm.SetFromDatabase(listLevelMeters[i], listLevelMeterParams[i]);
				Array.Copy(lm.ToArray(), 0, LM, i * sizelLM, sizelLM);
			}

			ControllerSettingsSmartTRK s = new ControllerSettingsSmartTRK();
			s.SetFromDatabase(smart[0], controller, listLevelMeterParams[0], info);
			Byte[] sData = s.ToArray();

			ControllerSettingsMechTRK mechTRK = new ControllerSettingsMechTRK();
			mechTRK.SetFromDatabase(mech);
			Byte[] array_mech = mechTRK.ToArray();

			Byte[] buffer = new Byte[2 + csgsmData.Length + svoyClubData.Length + CLData.Length + LM.Length + sData.Length + array_mech.Length];
			buffer[0] = (Byte)0x0E;
			buffer[1] = (Byte)0x02;

			Array.Copy(csgsmData, 0, buffer, 2, csgsmData.Length);
			Array.Copy(svoyClubData, 0, buffer, 2 + csgsmData.Length, svoyClubData.Length);
			Array.Copy(CLData, 0, buffer, 2 + csgsmData.Length + svoyClubData.Length, CLData.Length);
			Array.Copy(LM, 0, buffer, 2 + csgsmData.Length + svoyClubData.Length + CLData.Length, LM.Length);
			Array.Copy(sData, 0, buffer, 2 + csgsmData.Length + svoyClubData.Length + CLData.Length + LM.Length, sData.Length);
			Array.Copy(array_mech, 0, buffer, 2 + csgsmData.Length + svoyClubData.Length + CLData.Length + LM.Length + sData.Length, array_mech.Length);

			Byte[] hashData = new Byte[buffer.Length - 2];
			Array.Copy(buffer, 2, hashData, 0, hashData.Length);

			UInt32 myHash = Crc32Algorithm.Compute(hashData);
			if (myHash != hashConfiguration)
			{
				FormMain._logger.Debug("SetSettingsController hash!={0}, My hash={1}", hashConfiguration, myHash);

				if (OpenConnection() == false)
					return false;

				CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, buffer, _dataLinkProtocol.IV));
				Packet result = _dataLinkProtocol.DoExchange(packet, true, "SetSettingsController - 14.2", 16, new Byte[] { 0x0E, 0x02 });

				// Any reply byte other than 1 leaves isRestart false. A value of 2, for example,
				// is not treated as a restart.
				if (result.Data[5] == (Byte)1)
				{
					isRestart = true;
				}
			}

			return true;
		}

		/// <summary>
		/// Command 0x0E,0x03. isRestart becomes true only when reply byte 5 is 1, and it stays
		/// false when the gate fails.
		/// </summary>
		public override Boolean ResetSettingsController(out Boolean isRestart)
		{
			isRestart = false;
			if (OpenConnection() == false)
				return false;

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new Byte[] { 0x0E, 0x03 }, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "ResetSettingsController - 14.3", 16, new Byte[] { 0x0E, 0x03 });

			if (result.Data[5] == (Byte)1)
			{
				isRestart = true;
			}

			return true;
		}

		/// <summary>
		/// Sends 0x0E,0x04 with the TRK index cast to one byte. It reports isRestart the same way
		/// as ResetSettingsController.
		/// </summary>
		public override Boolean SetConfigurationTrk(Int32 indexTrk, out Boolean isRestart)
		{
			isRestart = false;
			if (OpenConnection() == false)
				return false;

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new Byte[] { 0x0E, 0x04, (Byte)indexTrk }, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "SetConfigurationTrk - 14.4", 16, new Byte[] { 0x0E, 0x04 });


			if (result.Data[5] == (Byte)1)
			{
				isRestart = true;
			}

			return true;
		}

		/// <summary>
		/// Command 0x0F,0x01. The last journal id is read as four bytes at offset 5 through
		/// Pack.LE_To_UInt32, and id stays 0 if the gate fails.
		/// </summary>
		public override Boolean JournalGetIdLast(out UInt32 id)
		{
			id = 0;
			if (OpenConnection() == false)
				return false;

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new Byte[] { 0x0F, 0x01 }, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "JournalGetIdLast - 15.1", 16, new Byte[] { 0x0F, 0x01 });

			id = Pack.LE_To_UInt32(result.Data, 5);

			return true;
		}

		/// <summary>
		/// Payload layout is [0x0F,0x02], then the start id in 4 bytes, then count in 2 bytes, 8
		/// bytes in all. The expected reply size comes from CalcAnswer(5 + recordSize * count + 2);
		/// with a 32-byte record and count 10 that is CalcAnswer(327). Records whose TimeInSecond
		/// is 0 are dropped, so the list can hold fewer than count entries.
		/// </summary>
		public override Boolean JournalGetData(UInt32 id, ushort count, out List<JournalMessage_v2> list)
		{
			list = new List<JournalMessage_v2>();

			if (OpenConnection() == false)
				return false;

			Byte[] buffer = new Byte[8];
			buffer[0] = (Byte)0x0F;
			buffer[1] = (Byte)0x02;
			Array.Copy(BitConverter.GetBytes(id), 0, buffer, 2, 4);
			Array.Copy(BitConverter.GetBytes(count), 0, buffer, 6, 2);

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, buffer, _dataLinkProtocol.IV));

			Int32 sizeJournalAbonentMessageStruct = Marshal.SizeOf(typeof(JournalMessage_v2));

			Packet result = _dataLinkProtocol.DoExchange(packet, true, "JournalGetData - 15.2", CalcAnswer((5 + sizeJournalAbonentMessageStruct * count + 2)), new Byte[] { 0x0F, 0x02 });

			// With count 0 the request is still sent, and the method returns an empty list.
			for (int i = 0; i < count; i++)
			{
				Byte[] dataMessagePacket = new byte[sizeJournalAbonentMessageStruct];
				Array.Copy(result.Data, i * sizeJournalAbonentMessageStruct + 5, dataMessagePacket, 0, sizeJournalAbonentMessageStruct);
				JournalMessage_v2 message = JournalMessage_v2.FromBytes(dataMessagePacket);
				if (message.TimeInSecond != 0)
				{
					list.Add(message);
				}
			}
			return true;
		}

		/// <summary>
		/// Reads many journal records through the multi-packet DoExchange, which receives the
		/// cancellation source, a progress sink, the controller description and a localized
		/// progress text. It does not go through OpenConnection. Unlike JournalGetData, records are
		/// kept even when TimeInSecond is 0.
		/// </summary>
		public override Boolean JournalGetDataGroup(UInt32 id, ushort count, IProgress progress, out List<JournalMessage_v2> list)
		{
			list = new List<JournalMessage_v2>();

			Byte[] buffer = new Byte[8];
			buffer[0] = (Byte)0x0F;
			buffer[1] = (Byte)0x04;
			Array.Copy(BitConverter.GetBytes(id), 0, buffer, 2, 4);
			Array.Copy(BitConverter.GetBytes(count), 0, buffer, 6, 2);

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, buffer, _dataLinkProtocol.IV));

			Int32 sizeJournalAbonentMessageStruct = Marshal.SizeOf(typeof(JournalMessage_v2));

			// DoExchange does not throw here; it stores a failure in exception, so packets
			// received before the failure can still be parsed below.
			Exception exception = null;
			List<Packet> results = _dataLinkProtocol.DoExchange(packet, count, cancel, sizeJournalAbonentMessageStruct, progress, _controller.Description,
				"JournalGetDataGroup - 15.4", new Byte[] { 0x0F, 0x04 }, FormMain._loc.GetString("ProgressJournalRead"), ref exception);

			// DataLink is closed only after a clean exchange, whereas _dataLinkProtocol is closed
			// on every path.
			if (exception == null)
			{
				DataLink.Close();
			}

			_dataLinkProtocol.Close();

			Int32 countMessagesInPacket = 20;
			for (Int32 j = 0; j < results.Count; j++)
			{
				// Each packet holds at most 20 records. The loop stops early when the next record
				// start at offset 5 would reach the two trailing bytes of the packet, so a short
				// final packet yields fewer records.
				for (Int32 i = 0; i < countMessagesInPacket && i * sizeJournalAbonentMessageStruct + 5 < results[j].Lenght - 2; i++)
				{
					Byte[] dataMessagePacket = new byte[sizeJournalAbonentMessageStruct];
					Array.Copy(results[j].Data, i * sizeJournalAbonentMessageStruct + 5, dataMessagePacket, 0, sizeJournalAbonentMessageStruct);


					// Each record is logged as two lowercase hex digits per byte, so a byte of 10
					// appears as "0a".
					StringBuilder sb = new StringBuilder(dataMessagePacket.Length * 2);
					for (int k = 0; k < dataMessagePacket.Length; k++)
					{
						sb.AppendFormat("{0:x2}", dataMessagePacket[k]);
					}
					FormMain._logger.Info("Прием заголовка " + sb);
					JournalMessage_v2 message = JournalMessage_v2.FromBytes(dataMessagePacket);
					list.Add(message);
					FormMain._logger.Info("LOG INFO id=" + message.IdMessage);
				}
			}

			// The stored exception is rethrown only after parsing. Because list is an out
			// parameter, a caller that catches it still holds the records parsed up to the
			// failure.
			if (exception != null)
			{
				throw exception;
			}
			return true;
		}

		/// <summary>
		/// Command 0x10,0x01. Reads eight bytes at offset 5 through Pack.BE_To_UInt64, and time
		/// stays 0 if the gate fails.
		/// </summary>
		public override Boolean GetTime(out UInt64 time)
		{
			time = 0;
			if (OpenConnection() == false)
				return false;

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new Byte[] { 0x10, 0x01 }, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "GetTime - 16.1", 16, new Byte[] { 0x10, 0x01 });

			time = Pack.BE_To_UInt64(result.Data, 5);

			return true;
		}

		/// <summary>
		/// Payload layout is [0x10,0x02] followed by the 8-byte time. BitConverter writes it in
		/// machine byte order, which is little-endian on x86 and x64.
		/// </summary>
		public override Boolean SetTime(UInt64 time)
		{
			if (OpenConnection() == false)
				return false;

			Byte[] buffer = new Byte[10];
			buffer[0] = (Byte)0x10;
			buffer[1] = (Byte)0x02;
			Array.Copy(BitConverter.GetBytes(time), 0, buffer, 2, 8);

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, buffer, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "SetTime - 16.2", 16, new Byte[] { 0x10, 0x02 });

			return true;
		}

		/// <summary>
		/// Sends a caller-supplied payload unchanged. Its first two bytes are reused as the
		/// expected command bytes, and count is passed as the size argument. It returns null when
		/// the gate fails; an array shorter than 2 bytes throws from Array.Copy.
		/// </summary>
		public override Packet Test(byte[] array, Int32 count)
		{
			if (OpenConnection() == false)
				return null;

			Byte[] indexArray = new Byte[2];

			Array.Copy(array, 0, indexArray, 0, 2);

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, array, _dataLinkProtocol.IV));
			return _dataLinkProtocol.DoExchange(packet, true, "Test", count, indexArray);
		}

		/// <summary>
		/// Requests data for the selected level meters and returns exactly four entries, using null
		/// at each unselected index. levelMeter must have at least four elements.
		/// </summary>
		public override Boolean GetLevelMeterData(Boolean[] levelMeter, out List<LevelMeterData_v2_1> listLevelMeterData)
		{
			listLevelMeterData = new List<LevelMeterData_v2_1>();
			if (OpenConnection() == false)
				return false;

			int count = 0;
			for(int i = 0;i < 4; i++)
			{
				if(levelMeter[i] == true)
				{
					count++;
				}
			}

			Byte[] commandArray = new Byte[3];
			commandArray[0] = (Byte)0x11;
			commandArray[1] = (Byte)0x01;
			// Each selected meter sets one bit, 0x01, 0x02, 0x04 or 0x08. Selecting meters 0 and 2
			// gives 0x05.
			commandArray[2] = (Byte)((levelMeter[0] == true ? 0x01 : 0) + (levelMeter[1] == true ? 0x02 : 0) + (levelMeter[2] == true ? 0x04 : 0) + (levelMeter[3] == true ? 0x08 : 0));

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, commandArray, _dataLinkProtocol.IV));
			Int32 sizeLevelMeterDataStruct = Marshal.SizeOf(typeof(LevelMeterData_v2));
			// The expected size is built from count * the LevelMeterData_v2 size. Each record is
			// decoded with that older layout and converted through FromV1.
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "GetLevelMeterData - 17.1", CalcAnswer((2 + count * sizeLevelMeterDataStruct + 2)), new Byte[] { 0x11, 0x01 });

			// The records for selected meters follow one another from offset 5 in ascending index
			// order. With meters 1 and 3 selected, meter 1 is read at offset 5 and meter 3 at 5
			// plus one record size.
			Int32 index = 5;
			for (int i = 0; i < 4; i++)
			{
				if (levelMeter[i] == true)
				{
					Byte[] dataLevelMeterDataPacket = new byte[sizeLevelMeterDataStruct];
					Array.Copy(result.Data, index, dataLevelMeterDataPacket, 0, sizeLevelMeterDataStruct);
					listLevelMeterData.Add(LevelMeterData_v2_1.FromV1(LevelMeterData_v2.FromBytes(dataLevelMeterDataPacket)));
					index += sizeLevelMeterDataStruct;
				}
				else
				{
					listLevelMeterData.Add(null);
				}
			}

			return true;
		}

		/// <summary>
		/// Payload layout is [0x11,0x02], the meter index byte, the start index as 2 bytes, then
		/// count as 1 byte. The start index wraps above 65535 and count wraps above 255. Volumes
		/// are read as 4-byte values from offset 5, so the third one (i = 2) is at offset 13.
		/// </summary>
		public override Boolean GetGradTable(Int32 indexLevelMeter, Int32 indexStart, Int32 count, out List<uint> listVolume)
		{
			listVolume = new List<uint>();
			if (OpenConnection() == false)
				return false;

			Byte[] commandArray = new Byte[6];
			commandArray[0] = (Byte)0x11;
			commandArray[1] = (Byte)0x02;
			commandArray[2] = (Byte)indexLevelMeter;
			Array.Copy(BitConverter.GetBytes((UInt16)indexStart), 0, commandArray, 3, 2);
			commandArray[5] = (Byte)count;

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, commandArray, _dataLinkProtocol.IV));

			Packet result = _dataLinkProtocol.DoExchange(packet, true, "GetGradTable - 17.2", CalcAnswer((6 + count * 4 + 2)), new Byte[] { 0x11, 0x02 });

			for (int i = 0; i < count; i++)
			{
				Byte[] dataPacket = new byte[4];
				Array.Copy(result.Data, 5 + i * 4, dataPacket, 0, 4);

				UInt32 volume = BitConverter.ToUInt32(dataPacket, 0);
				listVolume.Add(volume);
			}

			return true;
		}

		/// <summary>
		/// The payload is sized for count volumes, each taking 4 bytes after a 6-byte header. A
		/// listVolume with more than count entries throws from Array.Copy, and one with fewer
		/// leaves the remaining slots zero.
		/// </summary>
		public override Boolean SetGradTable(Int32 indexLevelMeter, Int32 indexStart, Int32 count, List<uint> listVolume)
		{
			if (OpenConnection() == false)
				return false;

			Byte[] commandArray = new Byte[6 + count * 4];
			commandArray[0] = (Byte)0x11;
			commandArray[1] = (Byte)0x03;
			commandArray[2] = (Byte)indexLevelMeter;
			Array.Copy(BitConverter.GetBytes((UInt16)indexStart), 0, commandArray, 3, 2);
			commandArray[5] = (Byte)count;

			for (int i = 0; i < listVolume.Count; i++)
			{
				Array.Copy(BitConverter.GetBytes(listVolume[i]), 0, commandArray, 6 + i * 4, 4);
			}

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, commandArray, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "SetGradTable - 17.3", 16, new Byte[] { 0x11, 0x03 });

			return true;
		}

		/// <summary>
		/// Command 0x12,0x01. The user count is a 2-byte unsigned value at offset 5, so it ranges
		/// from 0 to 65535.
		/// </summary>
		public override Boolean ReadCountUsers(out Int32 count)
		{
			count = 0;
			if (OpenConnection() == false)
				return false;

			Byte[] array = new Byte[2];
			array[0] = (Byte)0x12;
			array[1] = (Byte)0x01;

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, array, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "ReadCountUsers - 18.1", 16, new Byte[] { 0x12, 0x01 });


			Byte[] countArray = new byte[2];
			Array.Copy(result.Data, 5, countArray, 0, 2);
			count = (Int32)BitConverter.ToUInt16(countArray, 0);

			return true;
		}

		/// <summary>
		/// Sends 0x12,0x02 with the count cast to UInt16, so 70000 goes out as 4464.
		/// </summary>
		public override Boolean WriteCountUsers(Int32 count)
		{
			if (OpenConnection() == false)
				return false;

			Byte[] array = new Byte[4];
			array[0] = (Byte)0x12;
			array[1] = (Byte)0x02;
			Array.Copy(BitConverter.GetBytes((UInt16)count), 0, array, 2, 2);

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, array, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "WriteCountUsers - 18.2", 16, new Byte[] { 0x12, 0x02 });

			return true;
		}

		/// <summary>
		/// Payload layout is [0x12,0x03], the start index in 2 bytes, then count in 2 bytes. It
		/// reads count 4-byte hashes from offset 5, in the order the controller returns them.
		/// </summary>
		public override Boolean ReadHashUsers(Int32 indexStart, Int32 count, out List<uint> listCRC32)
		{
			listCRC32 = new List<uint>();

			if (OpenConnection() == false)
				return false;

			Byte[] commandArray = new Byte[6];
			commandArray[0] = (Byte)0x12;
			commandArray[1] = (Byte)0x03;
			Array.Copy(BitConverter.GetBytes((UInt16)indexStart), 0, commandArray, 2, 2);
			Array.Copy(BitConverter.GetBytes((UInt16)count), 0, commandArray, 4, 2);

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, commandArray, _dataLinkProtocol.IV));

			Packet result = _dataLinkProtocol.DoExchange(packet, true, "ReadHashUsers - 18.3", CalcAnswer((6 + count * 4 + 2)), new Byte[] { 0x12, 0x03 });

			for (int i = 0; i < count; i++)
			{
				Byte[] dataPacket = new byte[4];
				Array.Copy(result.Data, 5 + i * 4, dataPacket, 0, 4);

				UInt32 hash = BitConverter.ToUInt32(dataPacket, 0);
				listCRC32.Add(hash);
			}

			return true;
		}

		/// <summary>
		/// Multi-packet read of user hashes (0x12,0x06) with progress reporting. It does not go
		/// through OpenConnection. It closes DataLink after a clean exchange, but unlike
		/// JournalGetDataGroup it does not close _dataLinkProtocol here.
		/// </summary>
		public override Boolean ReadHashUsersGroup(Int32 indexStart, Int32 count, IProgress progress, out List<uint> list)
		{
			list = new List<uint>();

			Int32 limitCount = 300;

			Byte[] commandArray = new Byte[6];
			commandArray[0] = (Byte)0x12;
			commandArray[1] = (Byte)0x06;
			Array.Copy(BitConverter.GetBytes((UInt16)indexStart), 0, commandArray, 2, 2);
			Array.Copy(BitConverter.GetBytes((UInt16)count), 0, commandArray, 4, 2);

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, commandArray, _dataLinkProtocol.IV));

			Exception exception = null;
			// Each hash is a 4-byte UInt32, so this size is passed to DoExchange and used as the
			// step when slicing packets.
			Int32 sizeStructHashUser = Marshal.SizeOf(typeof(UInt32));
			List<Packet> results = _dataLinkProtocol.DoExchange(packet, count, cancel, sizeStructHashUser, progress, _controller.Description,
				"ReadHashUsersGroup - 18.6", new Byte[] { 0x12, 0x06 }, "Чтение хешей пользователей: {0} из {1}", ref exception);

			if (exception == null)
			{
				DataLink.Close();
			}

			for (int j = 0; j < results.Count; j++)
			{
				// At most 300 hashes are taken per packet, and reading stops before the two
				// trailing bytes. A packet with Lenght 45 yields 10 hashes: 9 * 4 + 5 = 41 is
				// below 43, but 10 * 4 + 5 = 45 is not.
				for (int i = 0; i < limitCount && i * sizeStructHashUser + 5 < results[j].Lenght - 2; i++)
				{
					Byte[] dataPacket = new byte[4];
					Array.Copy(results[j].Data, 5 + i * sizeStructHashUser, dataPacket, 0, 4);

					UInt32 hash = BitConverter.ToUInt32(dataPacket, 0);
					list.Add(hash);
				}
			}

			// As in the journal group read, any stored exception is rethrown only after the
			// received packets have been parsed into list.
			if (exception != null)
			{
				throw exception;
			}

			return true;
		}

		/// <summary>
		/// Payload layout is [0x12,0x04], the start index in 2 bytes, count in 2 bytes, then count
		/// UserConfig_v2 records of Marshal.SizeOf size each. More list entries than count throws;
		/// fewer leaves zero-filled records.
		/// </summary>
		public override Boolean WriteUserConfig(Int32 indexStart, Int32 count, List<UserConfig_v2> listUserLimitConfig)
		{
			if (OpenConnection() == false)
				return false;

			Int32 configStructSize = Marshal.SizeOf(typeof(UserConfig_v2));

			Byte[] commandArray = new Byte[6 + count * configStructSize];
			commandArray[0] = (Byte)0x12;
			commandArray[1] = (Byte)0x04;
			Array.Copy(BitConverter.GetBytes((UInt16)indexStart), 0, commandArray, 2, 2);
			Array.Copy(BitConverter.GetBytes((UInt16)count), 0, commandArray, 4, 2);

			for (int i = 0; i < listUserLimitConfig.Count; i++)
			{
				Array.Copy(UserConfig_v2.ToBytes(listUserLimitConfig[i]), 0, commandArray, 6 + i * configStructSize, configStructSize);
			}

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, commandArray, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "WriteUserConfig - 18.4", 16, new Byte[] { 0x12, 0x04 });

			return true;
		}

		/// <summary>
		/// Same layout as WriteUserConfig but with command 0x12,0x05 and UserLimit_v2 records.
		/// </summary>
		public override Boolean WriteUserLimit(Int32 indexStart, Int32 count, List<UserLimit_v2> listUserLimitConfig)
		{
			if (OpenConnection() == false)
				return false;

			Int32 limitStructSize = Marshal.SizeOf(typeof(UserLimit_v2));

			Byte[] commandArray = new Byte[6 + count * limitStructSize];
			commandArray[0] = (Byte)0x12;
			commandArray[1] = (Byte)0x05;
			Array.Copy(BitConverter.GetBytes((UInt16)indexStart), 0, commandArray, 2, 2);
			Array.Copy(BitConverter.GetBytes((UInt16)count), 0, commandArray, 4, 2);

			for (int i = 0; i < listUserLimitConfig.Count; i++)
			{
				Array.Copy(UserLimit_v2.ToBytes(listUserLimitConfig[i]), 0, commandArray, 6 + i * limitStructSize, limitStructSize);
			}

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, commandArray, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "WriteUserLimit - 18.5", 16, new Byte[] { 0x12, 0x05 });

			return true;
		}

		/// <summary>
		/// Command 0x13,0x01. The organization count is a 2-byte unsigned value at offset 5.
		/// </summary>
		public override Boolean ReadCountOrgs(out Int32 count)
		{
			count = 0;

			if (OpenConnection() == false)
				return false;

			Byte[] array = new Byte[2];
			array[0] = (Byte)0x13;
			array[1] = (Byte)0x01;

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, array, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "ReadCountOrgs - 19.1", 16, new Byte[] { 0x13, 0x01 });


			Byte[] countArray = new byte[2];
			Array.Copy(result.Data, 5, countArray, 0, 2);
			count = (Int32)BitConverter.ToUInt16(countArray, 0);

			return true;
		}

		/// <summary>
		/// Sends 0x13,0x02 with the count cast to UInt16, so values above 65535 wrap.
		/// </summary>
		public override Boolean WriteCountOrgs(Int32 count)
		{
			if (OpenConnection() == false)
				return false;

			Byte[] array = new Byte[4];
			array[0] = (Byte)0x13;
			array[1] = (Byte)0x02;
			Array.Copy(BitConverter.GetBytes((UInt16)count), 0, array, 2, 2);

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, array, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "WriteCountOrgs - 19.2", 16, new Byte[] { 0x13, 0x02 });

			return true;
		}

		/// <summary>
		/// Same header layout as the user writes, with command 0x13,0x03 and OrganizationConfig_v2
		/// records serialized by ToArray.
		/// </summary>
		public override Boolean WriteOrganizationConfig(Int32 start_index, Int32 count, List<OrganizationConfig_v2> listOrgs)
		{
			if (OpenConnection() == false)
				return false;

			Int32 configStructSize = Marshal.SizeOf(typeof(OrganizationConfig_v2));

			Byte[] commandArray = new Byte[6 + count * configStructSize];
			commandArray[0] = (Byte)0x13;
			commandArray[1] = (Byte)0x03;
			Array.Copy(BitConverter.GetBytes((UInt16)start_index), 0, commandArray, 2, 2);
			Array.Copy(BitConverter.GetBytes((UInt16)count), 0, commandArray, 4, 2);

			for (int i = 0; i < listOrgs.Count; i++)
			{
				Array.Copy(OrganizationConfig_v2.ToArray(listOrgs[i]), 0, commandArray, 6 + i * configStructSize, configStructSize);
			}

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, commandArray, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "WriteOrganizationConfig - 19.3", 16, new Byte[] { 0x13, 0x03 });

			return true;
		}

		/// <summary>
		/// Packs the input flags into a 16-bit mask and sends it with 0x14,0x01. The reply holds a
		/// 16-bit output mask at offset 5 and three 16-bit modem values at 7, 9 and 11. If the gate
		/// fails, array_output has length 0 and arrayModem holds three zeros.
		/// </summary>
		public override Boolean ControlExternalCircuits(Boolean[] array_input, out Boolean[] array_output, out UInt16[] arrayModem)
		{
			array_output = new Boolean[0];
			arrayModem = new UInt16[3];

			if (OpenConnection() == false)
				return false;

			UInt16 start_index = 0;
			// Input i sets bit i, so {true, false, true} gives 1 + 4 = 5. Entries 16 to 31 add
			// nothing, because (UInt16)(1 << 16) is 0.
			for (int i = 0; i < array_input.Length; i++)
			{
				if (array_input[i] == true)
					start_index += (UInt16)(1 << i);
			}

			Console.WriteLine((Int32)start_index);

			Byte[] indexArray = new Byte[4];

			indexArray[0] = (Byte)0x14;
			indexArray[1] = (Byte)0x01;
			Array.Copy(BitConverter.GetBytes(start_index), 0, indexArray, 2, 2);

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, indexArray, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "ControlExternalCircuits - 20.1", 16, new Byte[] { 0x14, 0x01 });

			UInt16 indexReceive = BitConverter.ToUInt16(result.Data, 5);
			arrayModem[0] = BitConverter.ToUInt16(result.Data, 7);
			arrayModem[1] = BitConverter.ToUInt16(result.Data, 9);
			arrayModem[2] = BitConverter.ToUInt16(result.Data, 11);

			// The output mask is expanded into 16 flags, lowest bit first. A reply mask of 6 gives
			// flags 1 and 2 true and all the others false.
			array_output = new Boolean[16];
			for (int i = 0; i < 16; i++)
			{
				array_output[i] = Convert.ToBoolean((indexReceive >> i) % 2);
			}

			return true;
		}

		/// <summary>
		/// Command 0x14,0x02. A QualityInterface struct is decoded from offset 5 of the reply.
		/// </summary>
		public override Boolean QualityInterface20_2(out QualityInterface q)
		{
			q = new QualityInterface();
			if (OpenConnection() == false)
				return false;

			Byte[] indexArray = new Byte[2];

			indexArray[0] = (Byte)0x14;
			indexArray[1] = (Byte)0x02;

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, indexArray, _dataLinkProtocol.IV));
			Packet result2 = _dataLinkProtocol.DoExchange(packet, true, "QualityInterface - 20.2", 32, new Byte[] { 0x14, 0x02 });

			Int32 sizePacket = Marshal.SizeOf(typeof(QualityInterface));
			Byte[] dataAnswerPacket = new byte[sizePacket];
			Int32 indexStart = 5;
			Array.Copy(result2.Data, indexStart, dataAnswerPacket, 0, sizePacket);
			q = QualityInterface.FromBytes(dataAnswerPacket);

			return true;
		}

		/// <summary>
		/// Sends 0x15,0x01 padded with two zero bytes to a 4-byte payload. mech is changed only
		/// after a successful exchange.
		/// </summary>
		public override Boolean GetSummator(ref DbTRK_mechanical mech)
		{
			if (OpenConnection() == false)
				return false;

			Byte[] array = new Byte[4];

			array[0] = (Byte)0x15;
			array[1] = (Byte)0x01;

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, array, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "GetSummator - 21.1", 32, new Byte[] { 0x15, 0x01 });

			Byte[] summatorArray = new Byte[8];
			Array.Copy(result.Data, 5, summatorArray, 0, 8);
			// The 8-byte unsigned value is cast to Int64, so any value above Int64.MaxValue
			// becomes negative.
			Int64 summator = (Int64)BitConverter.ToUInt64(summatorArray, 0);

			Byte[] countArray = new Byte[4];
			Array.Copy(result.Data, 13, countArray, 0, 4);
			// A 4-byte unsigned counter at offset 13 is stored in CountChangeK.
			Int64 count = BitConverter.ToUInt32(countArray, 0);

			mech.Summator = summator;
			mech.CountChangeK = count;

			return true;
		}
		/// <summary>
		/// Payload layout is [0x16,0x00], the command byte, UserID in 4 bytes, then Volume in 2
		/// bytes, 9 bytes in all. A RemoteControl struct is decoded from offset 5 of the reply.
		/// </summary>
		public override Boolean ControlWithPK(CommandControlWithPK command, UInt32 UserID, UInt16 Volume, out RemoteControl control)
		{
			control = new RemoteControl();
			if (OpenConnection() == false)
				return false;

			Byte[] indexArray = new Byte[9];

			indexArray[0] = (Byte)0x16;
			indexArray[1] = (Byte)0x00;
			indexArray[2] = (Byte)command;
			Array.Copy(BitConverter.GetBytes(UserID), 0, indexArray, 3, 4);
			Array.Copy(BitConverter.GetBytes(Volume), 0, indexArray, 7, 2);

			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, indexArray, _dataLinkProtocol.IV));
			Packet result = _dataLinkProtocol.DoExchange(packet, true, "RemoteControl - 22.0", 32, new Byte[] { 0x16, 0x00 });

			Int32 sizePacket = Marshal.SizeOf(typeof(RemoteControl));
			Byte[] dataAnswerPacket = new byte[sizePacket];

			Array.Copy(result.Data, 5, dataAnswerPacket, 0, sizePacket);
			control = RemoteControl.FromBytes(dataAnswerPacket);

			return true;
		}
	}
}
