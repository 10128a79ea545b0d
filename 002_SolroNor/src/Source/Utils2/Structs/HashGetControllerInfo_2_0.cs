using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HashGetControllerInfo_2_0
    {


        public static HashGetControllerInfo_2_0 FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (HashGetControllerInfo_2_0)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(HashGetControllerInfo_2_0));
            }
            finally
            {
                handle.Free();
            }
        }

        public static Byte[] ToBytes(HashGetControllerInfo_2_0 value)
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(HashGetControllerInfo_2_0))];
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
