/*
 * Carries one 10-byte board record (presence byte, two version words, module-type byte) and maps
 * it to or from the controller-info fields chosen by a device and a record number. Number 1
 * selects the first board's fields and any other number selects the second board's; the panel has
 * only first-board fields. GetInDatabase fills the struct before ToArray serializes it. After
 * FromBytes parses a reply, SetInDatabase stores it for the same device and number.
 */
using System;
using System.Runtime.InteropServices;
using SolroNor.Data;
using SolroNor.Source.Utils2.Protocol;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Плата интерфейса (ответ 13.3, протоколы 11.0 и 12.0): ответ несёт две такие записи подряд - первый (number = 1) и второй (number = 2) индикатор или клавиатуру. Тип модуля один на вид, его пишет первая запись; у панели интерфейса второй нет.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ControllerInterfaceVersion_v2_2
    {
        public Byte IsPresent;
        public UInt32 VersionFirmware;
        public UInt32 VersionHardware;
        public Byte TypeModule;

        public void GetInDatabase(Device_ForBs_ver2 device, Int32 number, FendevikDbControllerInfo info, DbTRK_mechanical mech)
        {
            switch (device)
            {
                case Device_ForBs_ver2.InterfacePanel:
                    // A panel record with any number other than 1 leaves the struct unchanged.
                    if (number != 1) break;
                    IsPresent = (Byte)info.IsInterfacePanel; VersionFirmware = (UInt32)info.InterfaceVersionFirmware; VersionHardware = (UInt32)info.InterfaceVersionHardware; TypeModule = (Byte)info.TypeModuleIndicator;
                    break;
                case Device_ForBs_ver2.Indicator:
                    // Any number other than 1, including 0 or 3, falls to the second-board fields;
                    // number 2, for example, reads IsIndicator2 and the two version words ending
                    // in 2.
                    if (number == 1) { IsPresent = (Byte)info.IsIndicator; VersionFirmware = (UInt32)info.IndicatorVersionFirmware; VersionHardware = (UInt32)info.IndicatorVersionHardware; }
                    else { IsPresent = (Byte)info.IsIndicator2; VersionFirmware = (UInt32)info.IndicatorVersionFirmware2; VersionHardware = (UInt32)info.IndicatorVersionHardware2; }
                    // The type byte is shared, so both indicator records send the same
                    // TypeModuleIndicator.
                    TypeModule = (Byte)info.TypeModuleIndicator;
                    break;
                case Device_ForBs_ver2.KeyBoard:
                    if (number == 1) { IsPresent = (Byte)info.IsKeyBoard; VersionFirmware = (UInt32)info.KeyboardVersionFirmware; VersionHardware = (UInt32)info.KeyboardVersionHardware; }
                    else { IsPresent = (Byte)info.IsKeyBoard2; VersionFirmware = (UInt32)info.KeyboardVersionFirmware2; VersionHardware = (UInt32)info.KeyboardVersionHardware2; }
                    // Likewise, both keyboard records send TypeModuleKeyboard.
                    TypeModule = (Byte)info.TypeModuleKeyboard;
                    break;
            }
        }

        public void SetInDatabase(Device_ForBs_ver2 device, Int32 number, ref FendevikDbControllerInfo info, ref DbTRK_mechanical mech)
        {
            switch (device)
            {
                case Device_ForBs_ver2.InterfacePanel:
                    // With a number other than 1, neither info nor mech changes.
                    if (number != 1) break;
                    info.IsInterfacePanel = IsPresent; info.InterfaceVersionFirmware = VersionFirmware; info.InterfaceVersionHardware = VersionHardware; info.TypeModuleIndicator = TypeModule;
                    // Only the panel case touches the mechanics object, copying its presence byte.
                    mech.InterfacePanel = IsPresent;
                    break;
                case Device_ForBs_ver2.Indicator:
                    // TypeModule is stored only from record 1; the second record's type byte is
                    // dropped, so the stored indicator type comes from record 1 whatever record 2
                    // sends.
                    if (number == 1) { info.IsIndicator = IsPresent; info.IndicatorVersionFirmware = VersionFirmware; info.IndicatorVersionHardware = VersionHardware; info.TypeModuleIndicator = TypeModule; }
                    else { info.IsIndicator2 = IsPresent; info.IndicatorVersionFirmware2 = VersionFirmware; info.IndicatorVersionHardware2 = VersionHardware; }
                    break;
                case Device_ForBs_ver2.KeyBoard:
                    // Keyboards follow the same rule: only record 1 sets TypeModuleKeyboard.
                    if (number == 1) { info.IsKeyBoard = IsPresent; info.KeyboardVersionFirmware = VersionFirmware; info.KeyboardVersionHardware = VersionHardware; info.TypeModuleKeyboard = TypeModule; }
                    else { info.IsKeyBoard2 = IsPresent; info.KeyboardVersionFirmware2 = VersionFirmware; info.KeyboardVersionHardware2 = VersionHardware; }
                    break;
            }
        }

        public Byte[] ToArray()
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(ControllerInterfaceVersion_v2_2))];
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

        public static ControllerInterfaceVersion_v2_2 FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                // PtrToStructure reads only the first 10 bytes of data, so parsing a second record
                // needs a buffer that starts at that record.
                return (ControllerInterfaceVersion_v2_2)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(ControllerInterfaceVersion_v2_2));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
