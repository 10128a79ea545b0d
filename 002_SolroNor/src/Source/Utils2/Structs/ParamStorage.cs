/*
 * Reads and writes the 12-byte storage parameters reply. It holds three UInt32 values (page count,
 * page size and timeout) back to back in host byte order.
 */
using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Параметры памяти вставки прошивки (ответ 8.0): число и размер страниц, время стирания.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ParamStorage
    {
        public UInt32 CountPage;
        public UInt32 SizePage;
        public UInt32 Timeout;

        /// <summary>
        /// Needs at least 12 bytes. The pinned handle is released in finally even when marshaling
        /// throws.
        /// </summary>
        public static ParamStorage FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (ParamStorage)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(ParamStorage));
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// Writes into a new zero-filled array, so false is passed to skip freeing old contents at
        /// the destination.
        /// </summary>
        public static Byte[] ToBytes(ParamStorage value)
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(ParamStorage))];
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
