/*
 * Moves sixteen alarm limits, an upper and a lower bound for each of eight quantities, between a
 * controller record and a 64-byte packed block. The record holds decimals. SetFromDatabase
 * multiplies each limit by 100 and truncates it to Int32, and SetInDatabase divides by 100m, so a
 * round trip keeps two decimal places. ToArray and FromBytes serialise the block in declaration
 * order, each value taking four bytes in host byte order.
 */
using System;
using System.Runtime.InteropServices;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Критические уровни в блоке настроек: пары верх/низ восьми величин уровнемера, в сотых долях (флаги Use в контроллер не уходят).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ControllerSettingsCriticalLevel
    {
        /// <summary>
        /// Offsets step by four, from LevelUp at 0 to LevelWaterLow at 60, and each Up field comes
        /// before its Low field.
        /// </summary>
        public Int32 LevelUp;
        public Int32 LevelLow;
        public Int32 TemperatureUp;
        public Int32 TemperatureLow;
        public Int32 FillUp;
        public Int32 FillLow;
        public Int32 AllVolumeUp;
        public Int32 AllVolumeLow;
        public Int32 MassUp;
        public Int32 MassLow;
        public Int32 DensityUp;
        public Int32 DensityLow;
        public Int32 FuelVolumeUp;
        public Int32 FuelVolumeLow;
        public Int32 LevelWaterUp;
        public Int32 LevelWaterLow;

        /// <summary>
        /// The decimal-to-Int32 cast truncates toward zero. For example, 12.345 becomes 1234.5 and
        /// then 1234, which reads back as 12.34; -0.567 becomes -56. A limit whose scaled value
        /// leaves the Int32 range (beyond about 21474836.47) throws OverflowException, and the
        /// fields before it stay already assigned.
        /// </summary>
        public void SetFromDatabase(DbController controller)
        {
            LevelUp = (Int32)(controller.LevelUp * 100);
            LevelLow = (Int32)(controller.LevelLow * 100);
            TemperatureUp = (Int32)(controller.TemperatureUp * 100);
            TemperatureLow = (Int32)(controller.TemperatureLow * 100);
            FillUp = (Int32)(controller.FillUp * 100);
            FillLow = (Int32)(controller.FillLow * 100);
            AllVolumeUp = (Int32)(controller.AllVolumeUp * 100);
            AllVolumeLow = (Int32)(controller.AllVolumeLow * 100);
            MassUp = (Int32)(controller.MassUp * 100);
            MassLow = (Int32)(controller.MassLow * 100);
            DensityUp = (Int32)(controller.DensityUp * 100);
            DensityLow = (Int32)(controller.DensityLow * 100);
            FuelVolumeUp = (Int32)(controller.FuelVolumeUp * 100);
            FuelVolumeLow = (Int32)(controller.FuelVolumeLow * 100);
            LevelWaterUp = (Int32)(controller.LevelWaterUp * 100);
            LevelWaterLow = (Int32)(controller.LevelWaterLow * 100);
        }

        /// <summary>
        /// Dividing by 100m gives an exact decimal, so 1234 becomes 12.34 with no binary rounding
        /// error.
        /// </summary>
        public void SetInDatabase(ref DbController controller)
        {
            controller.LevelUp = LevelUp / 100m;
            controller.LevelLow = LevelLow / 100m;
            controller.TemperatureUp = TemperatureUp / 100m;
            controller.TemperatureLow = TemperatureLow / 100m;
            controller.FillUp = FillUp / 100m;
            controller.FillLow = FillLow / 100m;
            controller.AllVolumeUp = AllVolumeUp / 100m;
            controller.AllVolumeLow = AllVolumeLow / 100m;
            controller.MassUp = MassUp / 100m;
            controller.MassLow = MassLow / 100m;
            controller.DensityUp = DensityUp / 100m;
            controller.DensityLow = DensityLow / 100m;
            controller.FuelVolumeUp = FuelVolumeUp / 100m;
            controller.FuelVolumeLow = FuelVolumeLow / 100m;
            controller.LevelWaterUp = LevelWaterUp / 100m;
            controller.LevelWaterLow = LevelWaterLow / 100m;
        }

        /// <summary>
        /// Pinning keeps the buffer fixed while the marshaler writes through its address, and the
        /// handle is released even if writing fails.
        /// </summary>
        public Byte[] ToArray()
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(ControllerSettingsCriticalLevel))];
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
        /// data must hold at least 64 bytes; the marshaler reads only that many.
        /// </summary>
        public static ControllerSettingsCriticalLevel FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (ControllerSettingsCriticalLevel)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(ControllerSettingsCriticalLevel));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
