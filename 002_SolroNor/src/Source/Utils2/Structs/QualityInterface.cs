/*
 * Converts the 24-byte link quality reply to and from bytes. It holds six UInt32 counters:
 * reception then transmission for interface 1, then interface 2, then interface 3.
 */
using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Качество связи по трём интерфейсам (ответ 20.2): принято и передано.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct QualityInterface
    {
        /// <summary>
        /// Field order is wire order. With Pack = 1 each counter starts four bytes after the
        /// previous one, so inserting or reordering fields shifts every later counter.
        /// </summary>
        public UInt32 Interface1_Reception;
        public UInt32 Interface1_Transmission;
        public UInt32 Interface2_Reception;
        public UInt32 Interface2_Transmission;
        public UInt32 Interface3_Reception;
        public UInt32 Interface3_Transmission;

        /// <summary>
        /// The array must hold at least 24 bytes, and it stays pinned only for the copy.
        /// </summary>
        public static QualityInterface FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (QualityInterface)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(QualityInterface));
            }
            finally
            {
                handle.Free();
            }
        }

        public static Byte[] ToBytes(QualityInterface value)
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(QualityInterface))];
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
