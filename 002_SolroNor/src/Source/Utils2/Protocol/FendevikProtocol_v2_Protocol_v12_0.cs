/*
 * Adds a loader query to the version-11 protocol. GetLoader opens the link and sends command 3
 * with the device type and target address in one encrypted packet. It then decodes the reply into
 * a FirmwareInfo structure.
 */
using SolroNor.Data;
using SolroNor.Source.Utils2.Crypt;
using SolroNor.Source.Utils2.Packets;
using SolroNor.Source.Utils2.Structs;
using SolroNor.Utils;
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace SolroNor.Source.Utils2.Protocol
{
    public class FendevikProtocol_v2_Protocol_v12_0 : FendevikProtocol_v2_Protocol_v11_0
    {
        public override string NameProtocol => "Protocol version 3 [12.0]";

        public FendevikProtocol_v2_Protocol_v12_0(DbController controller, DataLinkProtocol protocol, CancellationTokenSource cancel, DateTime tStartLogon) : base(controller, protocol, cancel, tStartLogon)
        {
            // The cast keeps only the low 8 bits of the controller address. This byte is the
            // address put into the CryptInfo that GetLoader builds.
            _address = (byte)controller.Address;
        }

        public override bool GetLoader(int typeDevice, byte address, out FirmwareInfo firmwareInfo)
        {
            firmwareInfo = new FirmwareInfo();
            // firmwareInfo already holds a default-constructed instance, so the out value is set
            // even when the connection cannot be opened.
            if (!OpenConnection())
                return false;

            // Request layout: command 3, a zero byte, four bytes for typeDevice filled in below,
            // then the address. For example, typeDevice 258 on a little-endian host gives
            // {3,0,2,1,0,0,address}.
            byte[] data = new byte[] { 3, 0, 0, 0, 0, 0, address };
            Array.Copy(BitConverter.GetBytes(typeDevice), 0, data, 2, 4);

            CryptPacket packet_in = new CryptPacket(
                new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, data, _dataLinkProtocol.IV));

            Packet packet_out = _dataLinkProtocol.DoExchange(packet_in, calcCrc: true, nameOperation: "GetLoader - 0x03", maxLength: 32, reps: new byte[] { 3, 0 });

            int numBytes = Marshal.SizeOf(typeof(FirmwareInfo));
            byte[] outData = new byte[numBytes];
            // The structure starts at offset 5 of the reply data. Array.Copy throws if the reply
            // is shorter than 5 plus the FirmwareInfo size.
            Array.Copy(packet_out.Data, 5, outData, 0, numBytes);

            firmwareInfo = FirmwareInfo.FromBytes(outData);

            return true;
        }
    }
}
