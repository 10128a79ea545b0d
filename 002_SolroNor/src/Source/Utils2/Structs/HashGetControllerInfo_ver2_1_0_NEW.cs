/*
 * Parses and rebuilds an 8-byte packed record of two 32-bit hashes for second modules, marshalling
 * through a pinned byte array.
 */
using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Ответ 13.8: хеши вторых модулей индикатора/панели и клавиатуры.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HashGetControllerInfo_ver2_1_0_NEW
    {
        /// <summary>
        /// Offsets 0 and 4. The names match HashInterfacePanelOrIndicator2 and HashKeyboard2 in
        /// HashGetControllerInfo_2_0, which From_v1_0 leaves at 0.
        /// </summary>
        public uint HashInterfacePanelOrIndicator2;
        public uint HashKeyboard2;

        /// <summary>
        /// data must hold at least 8 bytes.
        /// </summary>
        public static HashGetControllerInfo_ver2_1_0_NEW FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (HashGetControllerInfo_ver2_1_0_NEW)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(HashGetControllerInfo_ver2_1_0_NEW));
            }
            finally
            {
                handle.Free();
            }
        }

        public static Byte[] ToBytes(HashGetControllerInfo_ver2_1_0_NEW value)
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(HashGetControllerInfo_ver2_1_0_NEW))];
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
