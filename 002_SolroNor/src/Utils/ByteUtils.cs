/*
 * Generic counterpart of the per-struct FromBytes and ToBytes methods. It copies through a
 * temporary unmanaged buffer instead of pinning the array, and frees that buffer in finally.
 */
using System;
using System.Runtime.InteropServices;

namespace SolroNor.Utils
{
    /// <summary>
    /// Структура с последовательной раскладкой в байты записи протокола и обратно.
    /// </summary>
    public static class ByteUtils<T>
    {
        public static byte[] GetBytes(T str)
        {
            int size = Marshal.SizeOf(typeof(T));
            byte[] arr = new byte[size];
            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(str, ptr, false);
                Marshal.Copy(ptr, arr, 0, size);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
            return arr;
        }

        /// <summary>
        /// Copies exactly Marshal.SizeOf(T) bytes. A longer array is read only up to that size, and
        /// a shorter one makes Marshal.Copy throw.
        /// </summary>
        public static T FromBytes(byte[] arr)
        {
            int size = Marshal.SizeOf(typeof(T));
            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(arr, 0, ptr, size);
                return (T)Marshal.PtrToStructure(ptr, typeof(T));
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }
    }
}
