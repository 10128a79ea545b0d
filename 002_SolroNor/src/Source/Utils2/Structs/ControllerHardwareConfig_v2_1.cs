/*
 * Maps a 39-byte controller description: the 38-byte ControllerHardwareConfig_v2 layout unchanged
 * plus one trailing byte, so the first 38 bytes of both records line up field for field.
 * GetInDatabase gathers the values from the controller, controller-info, journal-parameter and
 * mechanics objects, and ToArray serializes them. FromBytes parses a reply and SetInDatabase
 * writes every field back to those objects. Conversion pins a byte array and lets the marshaller
 * copy without padding, in the machine's byte order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Сведения о контроллере (ответ 13.1, протоколы 5.0-10.0): поля ControllerHardwareConfig_v2 и версия семейства конфигурации (окно "О контроллере" показывает её как "семейство.структура").
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ControllerHardwareConfig_v2_1
    {
        public UInt32 IdCpu1;
        public UInt32 IdCpu2;
        public UInt32 IdCpu3;
        public UInt32 FirmwareVersion;
        public Byte ProtocolVersion;
        public Byte ControllerType;
        public Byte HardwareRevisionMajor;
        public Byte HardwareRevisionMinor;
        public Byte VersionStructConfigaration;
        public UInt16 MaxUsers;
        public UInt16 MaxOrgs;
        public UInt32 VersionLoader;
        public UInt32 DateManufacture;
        public UInt32 MaxMessage;
        public Byte CountDispenser;
        /// <summary>
        /// Appended at offset 38; like the hardware revision and type bytes, it is kept in the
        /// controller-info object in both directions.
        /// </summary>
        public Byte VersionFamilyConfig;

        public void GetInDatabase(DbController controller, FendevikDbControllerInfo info, FendevikDbJournalReadParams param, DbTRK_mechanical mech)
        {
            // Casts narrow stored values to wire widths; in an unchecked context a
            // VersionFamilyConfig of 258 would be sent as 2.
            IdCpu1 = (UInt32)(controller.IdCpu1);
            IdCpu2 = (UInt32)(controller.IdCpu2);
            IdCpu3 = (UInt32)(controller.IdCpu3);
            FirmwareVersion = (UInt32)(controller.FirmwareVersion);
            ProtocolVersion = (Byte)(controller.ProtocolVersion);
            ControllerType = (Byte)(info.ControllerType);
            HardwareRevisionMajor = (Byte)(info.HardwareRevisionMajor);
            HardwareRevisionMinor = (Byte)(info.HardwareRevisionMinor);
            VersionStructConfigaration = (Byte)(info.VersionStructConfigaration);
            MaxUsers = (UInt16)(info.MaxUsers);
            MaxOrgs = (UInt16)(info.MaxOrgs);
            VersionLoader = (UInt32)(info.VersionLoader);
            DateManufacture = (UInt32)(info.DateManufacture);
            MaxMessage = (UInt32)(param.MaxMessage);
            CountDispenser = (Byte)(mech.CountDispenser);
            VersionFamilyConfig = (Byte)(info.VersionFamilyConfig);
        }

        public void SetInDatabase(ref DbController controller, ref FendevikDbControllerInfo info, ref FendevikDbJournalReadParams param, ref DbTRK_mechanical mech, out List<UInt32> ID)
        {
            controller.IdCpu1 = IdCpu1;
            controller.IdCpu2 = IdCpu2;
            controller.IdCpu3 = IdCpu3;
            controller.FirmwareVersion = FirmwareVersion;
            controller.ProtocolVersion = ProtocolVersion;
            info.ControllerType = ControllerType;
            info.HardwareRevisionMajor = HardwareRevisionMajor;
            info.HardwareRevisionMinor = HardwareRevisionMinor;
            info.VersionStructConfigaration = VersionStructConfigaration;
            info.MaxUsers = MaxUsers;
            info.MaxOrgs = MaxOrgs;
            info.VersionLoader = VersionLoader;
            info.DateManufacture = DateManufacture;
            param.MaxMessage = MaxMessage;
            mech.CountDispenser = CountDispenser;
            info.VersionFamilyConfig = VersionFamilyConfig;
            // The out list is always new and holds the three CPU id words in the same order as in
            // ControllerHardwareConfig_v2.
            ID = new List<UInt32> { IdCpu1, IdCpu2, IdCpu3 };
        }

        public Byte[] ToArray()
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(ControllerHardwareConfig_v2_1))];
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                // false suits the fresh zero-filled array, which holds nothing for StructureToPtr
                // to free.
                Marshal.StructureToPtr(this, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            return data;
        }

        public static ControllerHardwareConfig_v2_1 FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                // PtrToStructure reads 39 bytes from the start of data, so a buffer in the shorter
                // 38-byte layout does not satisfy this type; longer buffers have their extra bytes
                // ignored.
                return (ControllerHardwareConfig_v2_1)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(ControllerHardwareConfig_v2_1));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
