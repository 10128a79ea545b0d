/*
 * Holds a four-byte version number (major, minor, bugfix, reserve), converts it to and from bytes
 * by marshalling through a pinned array, and formats it as dotted text.
 */
using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Версия прошивки или загрузчика (ответы 3.0, 4.0): старший, младший номер, исправление, резерв.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FirmwareInfo
    {
        public Byte Major;
        public Byte Minor;
        public Byte Bugfix;
        public Byte Reserv;

        /// <summary>
        /// data must hold at least 4 bytes. They become Major, Minor, Bugfix and Reserv, in that
        /// order.
        /// </summary>
        public static FirmwareInfo FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (FirmwareInfo)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(FirmwareInfo));
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// Returns a new 4-byte array laid out in field order.
        /// </summary>
        public static Byte[] ToBytes(FirmwareInfo value)
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(FirmwareInfo))];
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

        public String ParsingFirmwareInfo()
        {
            // Reserv is left out, so Major 4, Minor 0, Bugfix 12 gives "4.0.12".
            return String.Format("{0}.{1}.{2}", Major, Minor, Bugfix);
        }
    }
}
