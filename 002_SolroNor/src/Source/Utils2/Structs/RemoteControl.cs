/*
 * Converts the 9-byte remote filling status reply to and from bytes. The fields are status, error
 * code, dispensed volume, nozzle flag and set dose, packed with no padding.
 */
using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Состояние отпуска с ПК (ответ 22.0): состояние, код ошибки, отпущенный объём (сотые доли литра), пистолет снят, заданная доза.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RemoteControl
    {
        public Byte StatusFilling;
        public Byte CodeError;
        /// <summary>
        /// Counts hundredths of a litre, so a value of 1234 means 12.34 litres.
        /// </summary>
        public UInt32 GetVolumeFilling;
        /// <summary>
        /// U1 marshals the Boolean as one byte. The default four-byte Boolean would make the struct
        /// 12 bytes and move VolumeSetDoze.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)] public Boolean IsPump;
        /// <summary>Доза, заданная контроллеру (литры).</summary>
        public UInt16 VolumeSetDoze;

        /// <summary>
        /// Needs at least 9 bytes, and the pinned handle is freed in finally.
        /// </summary>
        public static RemoteControl FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (RemoteControl)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(RemoteControl));
            }
            finally
            {
                handle.Free();
            }
        }

        public static Byte[] ToBytes(RemoteControl value)
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(RemoteControl))];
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
