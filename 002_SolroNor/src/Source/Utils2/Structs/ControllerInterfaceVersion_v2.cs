/*
 * Carries one 9-byte board record, a presence byte then firmware and hardware version words with
 * no padding, and routes it to or from the controller-info fields of the board named by device.
 * GetInDatabase copies the matching stored fields into the struct before ToArray serializes it.
 * After FromBytes parses a reply, SetInDatabase writes them back for the same device. The record
 * shape is shared by all three boards, so the device argument alone picks the stored fields.
 */
using System;
using System.Runtime.InteropServices;
using SolroNor.Data;
using SolroNor.Source.Utils2.Protocol;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Плата интерфейса (ответ 13.3): есть ли она, версии прошивки и платы. Панель интерфейса,
    /// индикатор и клавиатура пишутся в свои поля сведений о контроллере.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ControllerInterfaceVersion_v2
    {
        public Byte IsPresent;
        public UInt32 VersionFirmware;
        public UInt32 VersionHardware;

        public void GetInDatabase(Device_ForBs_ver2 device, FendevikDbControllerInfo info, DbTRK_mechanical mech)
        {
            // A device value other than the three listed matches no case and leaves the fields as
            // they were, all zeros for a new struct.
            switch (device)
            {
                case Device_ForBs_ver2.InterfacePanel:
                    // Casts narrow to the wire widths; in an unchecked context a presence value of
                    // 256 would be sent as 0.
                    IsPresent = (Byte)info.IsInterfacePanel; VersionFirmware = (UInt32)info.InterfaceVersionFirmware; VersionHardware = (UInt32)info.InterfaceVersionHardware;
                    break;
                case Device_ForBs_ver2.Indicator:
                    IsPresent = (Byte)info.IsIndicator; VersionFirmware = (UInt32)info.IndicatorVersionFirmware; VersionHardware = (UInt32)info.IndicatorVersionHardware;
                    break;
                case Device_ForBs_ver2.KeyBoard:
                    IsPresent = (Byte)info.IsKeyBoard; VersionFirmware = (UInt32)info.KeyboardVersionFirmware; VersionHardware = (UInt32)info.KeyboardVersionHardware;
                    break;
            }
        }

        public void SetInDatabase(Device_ForBs_ver2 device, ref FendevikDbControllerInfo info, ref DbTRK_mechanical mech)
        {
            // An unlisted device writes nothing, so info and mech keep their values.
            switch (device)
            {
                case Device_ForBs_ver2.InterfacePanel:
                    info.IsInterfacePanel = IsPresent; info.InterfaceVersionFirmware = VersionFirmware; info.InterfaceVersionHardware = VersionHardware;
                    // Only the panel case also copies the presence byte into the mechanics object;
                    // the indicator and keyboard cases leave mech untouched.
                    mech.InterfacePanel = IsPresent;
                    break;
                case Device_ForBs_ver2.Indicator:
                    info.IsIndicator = IsPresent; info.IndicatorVersionFirmware = VersionFirmware; info.IndicatorVersionHardware = VersionHardware;
                    break;
                case Device_ForBs_ver2.KeyBoard:
                    info.IsKeyBoard = IsPresent; info.KeyboardVersionFirmware = VersionFirmware; info.KeyboardVersionHardware = VersionHardware;
                    break;
            }
        }

        public Byte[] ToArray()
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(ControllerInterfaceVersion_v2))];
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(this, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            return data;
        }

        public static ControllerInterfaceVersion_v2 FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (ControllerInterfaceVersion_v2)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(ControllerInterfaceVersion_v2));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
