/*
 * Converts the 2-byte controller status reply to and from bytes. The first byte is the main state
 * and the second is the filling state.
 */
using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Состояние контроллера (ответ 13.5): основное состояние (биты 1, 2 - идёт автообновление) и состояние отпуска.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct StatusController
    {
        /// <summary>
        /// Field order is wire order, so swapping these two fields would swap the meaning of the
        /// two bytes.
        /// </summary>
        public byte StatusMainController;
        public byte StatusFilling;

        /// <summary>
        /// Needs at least 2 bytes. The pinned handle is freed in finally even if marshaling throws.
        /// </summary>
        public static StatusController FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (StatusController)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(StatusController));
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// Returns a new two-byte array with the main state first.
        /// </summary>
        public static Byte[] ToBytes(StatusController value)
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(StatusController))];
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
