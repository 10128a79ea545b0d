// Stands in for the controller's bootloader (protocol v1, command 130: page info, write page, reboot). It keeps
// the pages written to it, checks the image they make (header signature and CRC32, firmware CRC32, STM32 style),
// reports the version and CRC32 of what it received, and on reboot runs a valid image (its version is then reported
// by command 0). Protocol v2 (commands 3..11): loader and firmware versions, storage parameters, erase, pages, and
// the start of the update, accepted only when the pages written give the file size and its SHA-256 or CRC32.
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
    
        /// <summary>v2 insertion storage (8.0): count of pages, page size, erase time (ms).</summary>
        public uint InsertionCountPage = 2048, InsertionSizePage = 512, InsertionTimeout = 5000;
        /// <summary>Pages of the v2 insertion; the image accepted by 11.0 (null until then); the versions 3.0 reports.</summary>
        public readonly SortedDictionary<int, byte[]> InsertionPages = new SortedDictionary<int, byte[]>();
        public byte[] InsertionAccepted;
        public byte[] LoaderV2 = { 1, 0, 0, 0 };

        /// <summary>Reply data of a v2 firmware command, or null when the command is not one of them.</summary>
        private byte[] FirmwareV2Answer(byte[] p)
        {
            switch (p[0] << 8 | p[1])
            {
                case 0x0300: return LoaderV2;
                case 0x0400: return new byte[] { FirmwareV2[0], FirmwareV2[1], FirmwareV2[2], 0 };
                case 0x0500: return new byte[0]; // reboot: the accepted image stays in InsertionAccepted
                case 0x0600: InsertionPages.Clear(); InsertionAccepted = null; return new byte[0];
                case 0x0700: return new byte[] { (byte)(InsertionPages.Count == 0 ? 0 : 1) };
                case 0x0800:
                    byte[] st = new byte[12];
                    PutU32(st, 0, InsertionCountPage); PutU32(st, 4, InsertionSizePage); PutU32(st, 8, InsertionTimeout);
                    return st;
                case 0x0900:
                    int page = (int)U32(p, 2);
                    if (page >= InsertionCountPage || p.Length < 6 + InsertionSizePage) return null;
                    InsertionPages[page] = Tail(p, 6, (int)InsertionSizePage);
                    return new byte[0];
                case 0x0B00:
                    var image = new List<byte>();
                    foreach (var pg in InsertionPages.Values) image.AddRange(pg);
                    int size = (int)U32(p, 2);
                    if (size > image.Count) return new byte[] { 1 };
                    byte[] file = image.GetRange(0, size).ToArray();
                    byte[] sha;
                    using (var h = System.Security.Cryptography.SHA256.Create()) sha = h.ComputeHash(file);
                    bool ok = U32(p, 6) == Crc32(file) || (p.Length >= 38 && Equal(Tail(p, 6, 32), sha));
                    if (ok) InsertionAccepted = file;
                    return new byte[] { (byte)(ok ? 0 : 1) };
                default:
                    return null;
            }
        }

        private static bool Equal(byte[] a, byte[] b)
        {
            if (a.Length != b.Length) return false;
            for (int i = 0; i < a.Length; i++) if (a[i] != b[i]) return false;
            return true;
        }
    }
}
