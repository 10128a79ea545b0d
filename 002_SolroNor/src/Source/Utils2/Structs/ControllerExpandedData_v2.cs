/*
 * Holds a 43-byte controller record (two memory sizes, voltage, modem flag and two 16-byte text
 * fields) and moves it both ways. GetInDatabase fills it from a stored controller-info object and
 * ToArray turns it into bytes. In the other direction FromBytes parses received bytes and
 * SetInDatabase copies the parsed values back into that object.
 */
using System;
using System.Runtime.InteropServices;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Расширенные сведения о контроллере (ответ 13.2): память, питание, модем.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ControllerExpandedData_v2
    {
        public UInt32 FlashSize;
        public UInt32 FramSize;
        public UInt16 Volt;
        public Byte HasModem;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public String GsmType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public String GsmVersion;

        public void GetInDatabase(FendevikDbControllerInfo info)
        {
            // Casts narrow the stored values to the wire widths; in an unchecked context a wider
            // value keeps only its low bits, so a Volt of 70000 becomes 4464.
            FlashSize = (UInt32)(info.FlashSize);
            FramSize = (UInt32)(info.FramSize);
            Volt = (UInt16)(info.Volt);
            HasModem = (Byte)(info.HasModem);
            // A null string is replaced by an empty one, which marshals as an all-zero 16-byte
            // field.
            GsmType = info.GsmType ?? String.Empty;
            GsmVersion = info.GsmVersion ?? String.Empty;
        }

        /// <summary>
        /// ref lets the caller's variable receive the values even when the type is a value type.
        /// </summary>
        public void SetInDatabase(ref FendevikDbControllerInfo info)
        {
            info.FlashSize = FlashSize;
            info.FramSize = FramSize;
            info.Volt = Volt;
            info.HasModem = HasModem;
            info.GsmType = GsmType;
            info.GsmVersion = GsmVersion;
        }

        public Byte[] ToArray()
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(ControllerExpandedData_v2))];
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(this, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            return data;
        }

        public static ControllerExpandedData_v2 FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (ControllerExpandedData_v2)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(ControllerExpandedData_v2));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
