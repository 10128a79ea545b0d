// Stands in for the controller's bootloader (protocol v1, command 130: page info, write page, reboot). It keeps
// the pages written to it, checks the image they make (header signature and CRC32, firmware CRC32, STM32 style),
// reports the version and CRC32 of what it received, and on reboot runs a valid image (its version is then reported
// by command 0).
using System;
using System.Collections.Generic;

namespace ControllerDevice
{
    public partial class Device
    {
        /// <summary>Pages written through the bootloader, by index.</summary>
        public readonly SortedDictionary<int, byte[]> FirmwarePages = new SortedDictionary<int, byte[]>();
        /// <summary>Size of the firmware image header (nine u32, the last one its CRC32).</summary>
        public const int FirmwareHeaderSize = 36;

        private byte[] Bootloader(byte index, byte[] p)
        {
            switch (p[1])
            {
                case 1: // page info: index, count -> status, version, CRC32 of the received firmware
                    {
                        uint version, crc;
                        bool valid = ReceivedFirmware(out version, out crc);
                        var recs = new List<byte[]>();
                        for (int i = 0; i < U16(p, 4); i++)
                        {
                            var rec = new byte[8];
                            PutU32(rec, 0, valid ? version : 0);
                            PutU32(rec, 4, crc);
                            recs.Add(rec);
                        }
                        return Records(index, recs, true);
                    }
                case 2: // write page: index, 2 bytes 0, page data
                    {
                        var page = new byte[p.Length - 6];
                        Array.Copy(p, 6, page, 0, page.Length);
                        FirmwarePages[U16(p, 2)] = page;
                        return Single(index, 6, 0);
                    }
                case 3: // reboot: a valid received image becomes the running firmware
                    {
                        uint version, crc;
                        if (ReceivedFirmware(out version, out crc))
                            Firmware = new[] { (byte)(version >> 24), (byte)(version >> 16), (byte)(version >> 8), (byte)version };
                        FirmwarePages.Clear();
                        return Single(index, 6, 0);
                    }
                default:
                    return Single(index, 5, NACK);
            }
        }

        /// <summary>True when the pages make a whole image whose header and firmware CRCs match; crc is the CRC32 of
        /// the firmware as received (0 without a header).</summary>
        private bool ReceivedFirmware(out uint version, out uint crc)
        {
            version = crc = 0;
            var image = new List<byte>();
            foreach (var page in FirmwarePages.Values) image.AddRange(page);
            byte[] b = image.ToArray();
            if (b.Length < FirmwareHeaderSize) return false;
            version = U32(b, 16);
            uint offset = U32(b, 20), size = U32(b, 24);
            if (U32(b, 0) != 0x55AA55AA || StmCrc32(b, 0, FirmwareHeaderSize - 4) != U32(b, 32) || offset != FirmwareHeaderSize)
                return false;
            int have = (int)Math.Min(size, (uint)(b.Length - FirmwareHeaderSize));
            crc = StmCrc32(b, FirmwareHeaderSize, have);
            return have == size && crc == U32(b, 28);
        }

        /// <summary>CRC32 as the STM32 CRC unit computes it (poly 0x04C11DB7, init 0xFFFFFFFF, little-endian words, zero-padded).</summary>
        public static uint StmCrc32(byte[] b, int offset, int length)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = 0; i < length; i += 4)
            {
                uint word = 0;
                for (int j = 0; j < 4 && i + j < length; j++) word |= (uint)b[offset + i + j] << (8 * j);
                crc ^= word;
                for (int k = 0; k < 32; k++) crc = (crc & 0x80000000) != 0 ? (crc << 1) ^ 0x04C11DB7 : crc << 1;
            }
            return crc;
        }
    }
}
