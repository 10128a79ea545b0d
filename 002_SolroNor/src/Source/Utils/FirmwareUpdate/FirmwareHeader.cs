/*
 * Converts the firmware file header between a byte array and nine unsigned 32-bit fields, packed
 * with no padding into 36 bytes in the machine's native byte order.
 */
using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils.FirmwareUpdate
{
    /// <summary>
    /// Заголовок файла прошивки контроллера (BS-02, загрузчик v1): сигнатура, формат, тип контроллера,
    /// алгоритм шифрования, версия, смещение, размер и CRC32 зашифрованной прошивки, CRC32 заголовка (последнее поле).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FirmwareHeader
    {
        public UInt32 Signature;
        public UInt32 VersionFormat;
        public UInt32 TypeController;
        public UInt32 CryptAlgoritm;
        public UInt32 FirmwareVersion;
        public UInt32 FirmwareOffset;
        public UInt32 FirmwareCryptSize;
        public UInt32 FirmwareCryptCRC32;
        public UInt32 HeeaderCRC32;

        public static FirmwareHeader FromBytes(Byte[] data)
        {
            // Pinning keeps the array from moving while its address is read; the caller must pass
            // at least 36 bytes, since the fields are read from the start of the array.
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (FirmwareHeader)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(FirmwareHeader));
            }
            finally
            {
                handle.Free();
            }
        }

        public static Byte[] GetBytes(FirmwareHeader value)
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(FirmwareHeader))];
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                // False is passed because the fresh buffer holds no earlier structure whose
                // references need freeing.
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
