/*
 * Converts the 23-byte modem record (a signal byte, then 6-byte and 16-byte fixed text fields,
 * unpadded) to and from a byte array through a pinned buffer and the marshaller.
 */
using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Сведения модема от сервера связи: уровень сигнала CSQ, режим работы, оператор (23 байта, строки дополнены нулями).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CSQInfo
    {
        public Byte CSQ;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)] public String ModeWork;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public String Operator;

        public static CSQInfo FromBytes(Byte[] data)
        {
            // Pinning keeps the array in place while the marshaller reads through its raw address;
            // data must hold at least 23 bytes, later bytes are ignored, and finally frees the
            // handle even if parsing throws.
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (CSQInfo)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(CSQInfo));
            }
            finally
            {
                handle.Free();
            }
        }

        public static Byte[] ToBytes(CSQInfo value)
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(CSQInfo))];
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
