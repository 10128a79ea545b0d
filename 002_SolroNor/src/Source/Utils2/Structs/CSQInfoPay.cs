/*
 * Converts the 17-byte payment record, two 64-bit values then a status byte with no padding
 * between them, to and from a byte array through a pinned buffer and the marshaller.
 */
using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Сведения об оплате связи от сервера: начало и конец периода, состояние (17 байт).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CSQInfoPay
    {
        public long StartTime;
        public long EndTime;
        public byte Status;

        public static CSQInfoPay FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (CSQInfoPay)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(CSQInfoPay));
            }
            finally
            {
                handle.Free();
            }
        }

        public static Byte[] ToBytes(CSQInfoPay value)
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(CSQInfoPay))];
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                // The new array is zero-filled and owns no old data, so false tells StructureToPtr
                // to free nothing; the longs land in the machine's byte order.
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
