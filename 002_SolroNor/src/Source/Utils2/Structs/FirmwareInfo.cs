using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FirmwareInfo
    {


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
    }
}
