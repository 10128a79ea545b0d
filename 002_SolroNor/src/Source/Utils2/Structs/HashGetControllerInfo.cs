using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HashGetControllerInfo
    {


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
