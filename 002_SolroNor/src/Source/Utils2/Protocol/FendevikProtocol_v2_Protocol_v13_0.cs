/*
 * Reads controller and interface configuration from the device only when the locally stored copy
 * appears out of date. Each method rebuilds the structure from the database objects, hashes its
 * bytes with CRC-32 and compares the result with hashes supplied by the caller. On a mismatch it
 * sends a 13.x command and decodes structures from the reply starting at offset 5. It then writes
 * them back through the ref parameters. Both methods call OpenConnection first and return false
 * only when that fails or when nothing was read.
 */
using Force.Crc32;
using SolroNor.Data;
using SolroNor.Source.Utils2.Crypt;
using SolroNor.Source.Utils2.Packets;
using SolroNor.Source.Utils2.Structs;
using SolroNor.Utils;
using SolroNor.Source.Utils2.Structs;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace SolroNor.Source.Utils2.Protocol
{
    public class FendevikProtocol_v2_Protocol_v13_0 : FendevikProtocol_v2_Protocol_v12_0
    {
        public override string NameProtocol => "Protocol version 3 [13.0]";

        public FendevikProtocol_v2_Protocol_v13_0(DbController controller, DataLinkProtocol protocol, CancellationTokenSource cancel, DateTime tStartLogon) : base(controller, protocol, cancel, tStartLogon)
        {
            _address = (byte)controller.Address;
        }

        public override bool GetDataOfController(uint hash, ref DbController controller, ref FendevikDbControllerInfo info, ref FendevikDbJournalReadParams param, ref DbTRK_mechanical mech, bool ReadYesSettings, out List<uint> ID)
        {
            // ID is assigned before the connection check, so a failed connection still returns an
            // empty list.
            ID = new List<uint>();
            if (!OpenConnection())
                return false;

            ControllerHardwareConfig_v2_3 temp = new ControllerHardwareConfig_v2_3();
            temp.GetInDatabase(controller, info, param, mech);
            // The hash covers the serialized bytes of the locally rebuilt configuration. It is
            // therefore only comparable with a device hash computed over the same layout.
            uint hashOfMyController = Crc32Algorithm.Compute(temp.ToArray());

            // ReadYesSettings forces the read even when the two hashes agree.
            if (hashOfMyController != hash || ReadYesSettings)
            {
                FormMain._logger.Debug("GetDataOfController hash!={0}, My hash={1}", hash, hashOfMyController);

                CryptPacket packet_in = new CryptPacket(
                   new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new byte[] { 13, 1 }, _dataLinkProtocol.IV));

                Packet packet_out = _dataLinkProtocol.DoExchange(packet_in, calcCrc: true, nameOperation: "GetDataOfController - 13.1", maxLength: 64, reps: new byte[] { 13, 1 });

                byte[] localBuffer = new byte[Marshal.SizeOf(typeof(ControllerHardwareConfig_v2_3))];
                // The configuration begins at offset 5 of the reply data and fills exactly one
                // ControllerHardwareConfig_v2_3.
                Array.Copy(packet_out.Data, 5, localBuffer, 0, Marshal.SizeOf(typeof(ControllerHardwareConfig_v2_3)));
                ControllerHardwareConfig_v2_3 status = ControllerHardwareConfig_v2_3.FromBytes(localBuffer);

                // SetInDatabase assigns ID, replacing the empty list created at the start.
                status.SetInDatabase(ref controller, ref info, ref param, ref mech, out ID);

                return true;
            }
            else
            {
                // When the hashes match, the three CPU identifiers come from the stored controller
                // record instead of the device.
                ID.Add(Convert.ToUInt32(controller.IdCpu1));
                ID.Add(Convert.ToUInt32(controller.IdCpu2));
                ID.Add(Convert.ToUInt32(controller.IdCpu3));
            }



            // Here false means no read took place rather than an error; ID still carries the three
            // stored identifiers.
            return false;
        }



        public override bool GetFirmwareHardwareInterface(Device_ForBs_ver2 device, HashGetControllerInfo_2_0 hash, ref FendevikDbControllerInfo info, ref DbTRK_mechanical mech)
        {
            if (!OpenConnection())
                return false;

            // The same device is rebuilt for slot 1 and slot 2, producing two separate local
            // hashes.
            ControllerInterfaceVersion_v2_3 temp_v = new ControllerInterfaceVersion_v2_3();
            temp_v.GetInDatabase(device, 1, info, mech);
            ControllerInterfaceVersion_v2_3 temp_v2 = new ControllerInterfaceVersion_v2_3();
            temp_v2.GetInDatabase(device, 2, info, mech);

            uint hashOfMyController = Crc32Algorithm.Compute(temp_v.ToArray());
            uint hashOfMyController2 = Crc32Algorithm.Compute(temp_v2.ToArray());

            // Indicator and KeyBoard are reread if either slot's hash differs. InterfacePanel is
            // reread only when the first slot's hash differs from HashInterfacePanelOrIndicator.
            // Any other device value never triggers a read.
            if ((device == Device_ForBs_ver2.Indicator && (hashOfMyController != hash.HashInterfacePanelOrIndicator || hashOfMyController2 != hash.HashInterfacePanelOrIndicator2))
                || (device == Device_ForBs_ver2.KeyBoard && (hashOfMyController != hash.HashKeyboard || hashOfMyController2 != hash.HashKeyboard2))
                || (device == Device_ForBs_ver2.InterfacePanel && hashOfMyController != hash.HashInterfacePanelOrIndicator))
            {
                FormMain._logger.Debug("GetFirmwareHardwareInterface hash!={0}, My hash={1}", hash, hashOfMyController);

                CryptPacket packet_in = new CryptPacket(
                   new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new byte[] { 13, 3, (byte)device }, _dataLinkProtocol.IV));

                // The request carries only the device byte, yet the reply holds both slots.
                Packet packet_out = _dataLinkProtocol.DoExchange(packet_in, calcCrc: true, nameOperation: "GetFirmwareHardwareInterface - 13.3", maxLength: 32, reps: new byte[] { 13, 3 });

                byte[] localBuffer = new byte[Marshal.SizeOf(typeof(ControllerInterfaceVersion_v2_3))];
                byte[] localBuffer2 = new byte[Marshal.SizeOf(typeof(ControllerInterfaceVersion_v2_3))];
                Array.Copy(packet_out.Data, 5, localBuffer, 0, Marshal.SizeOf(typeof(ControllerInterfaceVersion_v2_3)));
                // The two structures lie back to back. If the structure size were 8, slot 1 would
                // occupy bytes 5 to 12 and slot 2 bytes 13 to 20.
                Array.Copy(packet_out.Data, 5 + Marshal.SizeOf(typeof(ControllerInterfaceVersion_v2_3)), localBuffer2, 0, Marshal.SizeOf(typeof(ControllerInterfaceVersion_v2_3)));
                ControllerInterfaceVersion_v2_3 status = ControllerInterfaceVersion_v2_3.FromBytes(localBuffer);
                ControllerInterfaceVersion_v2_3 status2 = ControllerInterfaceVersion_v2_3.FromBytes(localBuffer2);

                // The first decoded structure is written as slot 1 and the second as slot 2,
                // mirroring the order used when hashing.
                status.SetInDatabase(device, 1, ref info, ref mech);
                status2.SetInDatabase(device, 2, ref info, ref mech);

                return true;
            }

            // Reached when the hashes match or the device is not one of the three listed types.
            // Because it also returns true, the result does not show whether a read happened.
            return true;
        }
    }
}
