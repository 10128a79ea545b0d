using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RemoteControl
    {


        public static RemoteControl FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (RemoteControl)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(RemoteControl));
            }
            finally
            {
                handle.Free();
            }
        }

        public static Byte[] ToBytes(RemoteControl value)
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(RemoteControl))];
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
