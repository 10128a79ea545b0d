using System;

namespace SolroNor.Source.Utils.FirmwareUpdate
{
    /// <summary>
    /// CRC32 так, как его считает аппаратный блок CRC STM32: полином 0x04C11DB7, начальное значение 0xFFFFFFFF,
    /// 32-битные слова (little-endian) старшим битом вперёд, без отражения и без финального XOR.
    /// Неполное последнее слово дополняется нулями.
    /// </summary>
    public static class CRC
    {
        public static UInt32 STM32_SoftCRC32(Byte[] data, int length)
        {
            UInt32 crc = 0xFFFFFFFF;
            for (int i = 0; i < length; i += 4)
            {
                UInt32 word = 0;
                for (int j = 0; j < 4 && i + j < length; j++)
                {
                    word |= (UInt32)data[i + j] << (8 * j);
                }

                crc ^= word;
                for (int bit = 0; bit < 32; bit++)
                {
                    crc = (crc & 0x80000000) != 0 ? (crc << 1) ^ 0x04C11DB7 : crc << 1;
                }
            }
            return crc;
        }
    }
}
