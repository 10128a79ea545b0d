/*
 * Parses and rebuilds a 29-byte record of seven 32-bit checksums followed by one status byte. Both
 * directions marshal through a pinned byte array.
 */
using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Ответ 13.4: CRC32 блоков данных контроллера; бит 1 StatusConfigAndJournal - есть непрочитанный журнал.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HashGetControllerInfo
    {
        /// <summary>
        /// Each hash is four bytes in native order (low byte first on x86 and x64), at offsets 0,
        /// 4, 8, 12, 16, 20 and 24.
        /// </summary>
        public UInt32 HashGetData;
        public UInt32 HashConfigurationController;
        public UInt32 HashDataUsers;
        public UInt32 HashDataOrganizations;
        public UInt32 HashExtendedData;
        public UInt32 HashInterfacePanelOrIndicator;
        public UInt32 HashKeyboard;
        /// <summary>
        /// At offset 28. Pack = 1 adds no padding after it, so the struct is 29 bytes, not 32.
        /// </summary>
        public Byte StatusConfigAndJournal;

        /// <summary>
        /// data must hold at least 29 bytes.
        /// </summary>
        public static HashGetControllerInfo FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (HashGetControllerInfo)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(HashGetControllerInfo));
            }
            finally
            {
                handle.Free();
            }
        }

        public static Byte[] ToBytes(HashGetControllerInfo value)
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(HashGetControllerInfo))];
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
