using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CSQInfo
    {


        public static CSQInfo FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (CSQInfo)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(CSQInfo));
            }
            finally
            {
                handle.Free();
            }
        }

        public static Byte[] ToBytes(CSQInfo value)
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(CSQInfo))];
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
