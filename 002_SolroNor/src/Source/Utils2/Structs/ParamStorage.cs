using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ParamStorage
    {


        public static ParamStorage FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (ParamStorage)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(ParamStorage));
            }
            finally
            {
                handle.Free();
            }
        }

        public static Byte[] ToBytes(ParamStorage value)
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(ParamStorage))];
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
