/*
 * Computes a 16-bit CRC with polynomial 0x1021 and initial value 0xFFFF, most significant bit
 * first, with no final XOR. The two overloads differ only in where reading starts in the buffer.
 */
namespace SolroNor.Utils
{
    class CrcHelper
    {
        public static ushort CRC16(byte[] buffer, int length)
        {
            ushort wCrc = 0xFFFF;

            for (int i = 0; i < length; i++)
            {
                // Each byte is XORed into the high half of the register, then eight shifts fold in
                // the polynomial whenever the top bit is set; a length of 0 returns 0xFFFF
                // unchanged.
                wCrc ^= (ushort)(buffer[i] << 8);
                for (int j = 0; j < 8; j++)
                {
                    if ((wCrc & 0x8000) != 0)
                        wCrc = (ushort)((wCrc << 1) ^ 0x1021);
                    else
                        wCrc <<= 1;
                }
            }
            return wCrc;
        }

        public static ushort CRC16(byte[] buffer, int offset, int length)
        {
            ushort wCrc = 0xFFFF;

            for (int i = 0; i < length; i++)
            {
                wCrc ^= (ushort)(buffer[offset + i] << 8);
                for (int j = 0; j < 8; j++)
                {
                    if ((wCrc & 0x8000) != 0)
                        wCrc = (ushort)((wCrc << 1) ^ 0x1021);
                    else
                        wCrc <<= 1;
                }
            }
            return wCrc;
        }
    }
}
