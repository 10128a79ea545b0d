/*
 * Reads and writes unsigned integers at a byte offset, either little-endian (low byte first) or
 * big-endian (high byte first). The caller must supply at least 2, 4 or 8 bytes starting at off.
 */
using System;

namespace SolroNor.Utils
{
    /// <summary>
    /// Упаковка и распаковка целых чисел в буфер: LE - младший байт первым, BE - старший байт первым.
    /// </summary>
    public static class Pack
    {
        public static UInt16 LE_To_UInt16(byte[] bs, int off)
        {
            // Bytes {0x34, 0x12} give 0x1234.
            return (UInt16)(bs[off] | bs[off + 1] << 8);
        }

        public static UInt32 LE_To_UInt32(byte[] bs, int off)
        {
            return (UInt32)(bs[off] | bs[off + 1] << 8 | bs[off + 2] << 16 | bs[off + 3] << 24);
        }

        public static UInt64 LE_To_UInt64(byte[] bs, int off)
        {
            // The 32-bit word at off is the low half, and the word at off + 4 is the high half.
            return LE_To_UInt32(bs, off) | (UInt64)LE_To_UInt32(bs, off + 4) << 32;
        }

        public static UInt32 BE_To_UInt32(byte[] bs, int off)
        {
            return (UInt32)(bs[off] << 24 | bs[off + 1] << 16 | bs[off + 2] << 8 | bs[off + 3]);
        }

        public static UInt64 BE_To_UInt64(byte[] bs, int off)
        {
            // Here the first word is the high half: 00 00 00 01 00 00 00 02 gives
            // 0x0000000100000002.
            return (UInt64)BE_To_UInt32(bs, off) << 32 | BE_To_UInt32(bs, off + 4);
        }

        public static void UInt32_To_LE(UInt32 n, byte[] bs, int off)
        {
            bs[off] = (byte)n;
            bs[off + 1] = (byte)(n >> 8);
            bs[off + 2] = (byte)(n >> 16);
            bs[off + 3] = (byte)(n >> 24);
        }

        public static void UInt32_To_BE(UInt32 n, byte[] bs, int off)
        {
            bs[off] = (byte)(n >> 24);
            bs[off + 1] = (byte)(n >> 16);
            bs[off + 2] = (byte)(n >> 8);
            bs[off + 3] = (byte)n;
        }
    }
}
