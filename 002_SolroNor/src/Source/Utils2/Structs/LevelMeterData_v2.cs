/*
 * Converts the 37-byte level meter record to and from a byte array by marshaling the struct
 * through a pinned array. Pack = 1 puts the fields back to back in declaration order with no
 * padding, in the host's byte order. Reordering or inserting a field therefore changes the wire
 * layout.
 */
using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Запись уровнемера (ответ 17.1, 37 байт): маска действительных значений, уровень, температура, заливка, объём, масса, плотность, объём топлива, уровень подтоварной воды, код критической ситуации.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LevelMeterData_v2
    {
        public Byte Valid;
        public Single Level;
        public Single Temperature;
        public Single Fill;
        public Single AllVolume;
        public Single Mass;
        public Single Density;
        public Single FuelVolume;
        public Single WaterLevel;
        public UInt32 CriticalLevel;

        /// <summary>
        /// The array must hold at least 37 bytes, and any extra bytes are ignored. Pinning keeps
        /// the array still while the marshaler reads it, and finally frees the handle even if
        /// marshaling throws.
        /// </summary>
        public static LevelMeterData_v2 FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (LevelMeterData_v2)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(LevelMeterData_v2));
            }
            finally
            {
                handle.Free();
            }
        }

        public static Byte[] ToBytes(LevelMeterData_v2 value)
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(LevelMeterData_v2))];
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            return data;
        }
    }
}
