/*
 * Maps one level meter into an 11-byte packed block and back. Its type, address and polling period
 * come from the meter record, and its filling delay, auto-write flag and volume and level
 * thresholds come from a separate parameter record. ToArray and FromBytes follow the field order
 * below with no padding, so VolumeDown and LevelDown start at the odd offsets 7 and 9.
 */
using System;
using System.Runtime.InteropServices;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Уровнемер в блоке настроек (их четыре): тип, адрес, период опроса, задержка после налива, автозапись, пороги объёма и уровня.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ControllerSettingsLevelMeter
    {
        public Byte Type;
        public Byte Address;
        public UInt16 PollingPeriod;
        public UInt16 DelayAfterFilling;
        public Byte AutoWrite;
        public UInt16 VolumeDown;
        public UInt16 LevelDown;

        /// <summary>
        /// The narrowing casts run unchecked by default, so an out-of-range integer source keeps
        /// only its low bits instead of throwing.
        /// </summary>
        public void SetFromDatabase(DbLevelMeters lm, FendevikDbLevelMeterParams param)
        {
            Type = (Byte)(lm.Type);
            Address = (Byte)(lm.Address);
            PollingPeriod = (UInt16)(lm.PollingPeriod);
            DelayAfterFilling = (UInt16)(param.DelayAfterFilling);
            AutoWrite = (Byte)(param.AutoWrite);
            VolumeDown = (UInt16)(param.VolumeDown);
            LevelDown = (UInt16)(param.LevelDown);
        }

        /// <summary>
        /// Both records are passed by ref so that struct records are updated in the caller's
        /// storage.
        /// </summary>
        public void SetInDatabase(ref DbLevelMeters lm, ref FendevikDbLevelMeterParams param)
        {
            lm.Type = Type;
            lm.Address = Address;
            lm.PollingPeriod = PollingPeriod;
            param.DelayAfterFilling = DelayAfterFilling;
            param.AutoWrite = AutoWrite;
            param.VolumeDown = VolumeDown;
            param.LevelDown = LevelDown;
        }

        /// <summary>
        /// Pinning holds the array in place while the marshaler writes into it, and the handle is
        /// freed in every case.
        /// </summary>
        public Byte[] ToArray()
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(ControllerSettingsLevelMeter))];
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

        /// <summary>
        /// data must hold at least 11 bytes.
        /// </summary>
        public static ControllerSettingsLevelMeter FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (ControllerSettingsLevelMeter)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(ControllerSettingsLevelMeter));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
