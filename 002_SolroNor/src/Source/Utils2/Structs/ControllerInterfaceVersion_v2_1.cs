/*
 * Carries one 10-byte board record (a presence byte, firmware and hardware version words, and a
 * module-type byte) and routes it to or from the controller-info fields of the board named by
 * device. GetInDatabase fills the struct from the stored fields before ToArray serializes it.
 * After FromBytes parses a reply, SetInDatabase writes the fields back for that device. Conversion
 * pins a byte array and lets the marshaller copy fields in order with no padding.
 */
using System;
using System.Runtime.InteropServices;
using SolroNor.Data;
using SolroNor.Source.Utils2.Protocol;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Плата интерфейса (ответ 13.3, протоколы 5.0-10.0): есть ли она, версии прошивки и платы, тип модуля. Панель интерфейса и индикатор пишут тип модуля индикатора (его и показывает окно "О контроллере"), клавиатура - свой.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ControllerInterfaceVersion_v2_1
    {
        public Byte IsPresent;
        public UInt32 VersionFirmware;
        public UInt32 VersionHardware;
        /// <summary>
        /// Offset 9, after the two version words.
        /// </summary>
        public Byte TypeModule;

        public void GetInDatabase(Device_ForBs_ver2 device, FendevikDbControllerInfo info, DbTRK_mechanical mech)
        {
            // An unlisted device leaves every field as it was.
            switch (device)
            {
                case Device_ForBs_ver2.InterfacePanel:
                    // Panel and indicator both read TypeModuleIndicator, so either record sends
                    // the same type byte.
                    IsPresent = (Byte)info.IsInterfacePanel; VersionFirmware = (UInt32)info.InterfaceVersionFirmware; VersionHardware = (UInt32)info.InterfaceVersionHardware; TypeModule = (Byte)info.TypeModuleIndicator;
                    break;
                case Device_ForBs_ver2.Indicator:
                    IsPresent = (Byte)info.IsIndicator; VersionFirmware = (UInt32)info.IndicatorVersionFirmware; VersionHardware = (UInt32)info.IndicatorVersionHardware; TypeModule = (Byte)info.TypeModuleIndicator;
                    break;
                case Device_ForBs_ver2.KeyBoard:
                    IsPresent = (Byte)info.IsKeyBoard; VersionFirmware = (UInt32)info.KeyboardVersionFirmware; VersionHardware = (UInt32)info.KeyboardVersionHardware; TypeModule = (Byte)info.TypeModuleKeyboard;
                    break;
            }
        }

        public void SetInDatabase(Device_ForBs_ver2 device, ref FendevikDbControllerInfo info, ref DbTRK_mechanical mech)
        {
            switch (device)
            {
                case Device_ForBs_ver2.InterfacePanel:
                    // The panel and indicator cases both write TypeModuleIndicator, so when both
                    // records are applied, the one applied last sets the stored type.
                    info.IsInterfacePanel = IsPresent; info.InterfaceVersionFirmware = VersionFirmware; info.InterfaceVersionHardware = VersionHardware; info.TypeModuleIndicator = TypeModule;
                    // Only the panel case updates the mechanics object, with its presence byte.
                    mech.InterfacePanel = IsPresent;
                    break;
                case Device_ForBs_ver2.Indicator:
                    info.IsIndicator = IsPresent; info.IndicatorVersionFirmware = VersionFirmware; info.IndicatorVersionHardware = VersionHardware; info.TypeModuleIndicator = TypeModule;
                    break;
                case Device_ForBs_ver2.KeyBoard:
                    // The keyboard keeps its own type in TypeModuleKeyboard, apart from the
                    // indicator's.
                    info.IsKeyBoard = IsPresent; info.KeyboardVersionFirmware = VersionFirmware; info.KeyboardVersionHardware = VersionHardware; info.TypeModuleKeyboard = TypeModule;
                    break;
            }
        }

        public Byte[] ToArray()
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(ControllerInterfaceVersion_v2_1))];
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

        public static ControllerInterfaceVersion_v2_1 FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                // data must hold at least 10 bytes from its start; any extra bytes are ignored.
                return (ControllerInterfaceVersion_v2_1)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(ControllerInterfaceVersion_v2_1));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
