using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct JournalMessage_v2
    {


        public static JournalMessage_v2 FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (JournalMessage_v2)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(JournalMessage_v2));
            }
            finally
            {
                handle.Free();
            }
        }

        public static Byte[] ToBytes(JournalMessage_v2 value)
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(JournalMessage_v2))];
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
