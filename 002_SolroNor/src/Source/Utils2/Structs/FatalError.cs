using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Фатальная ошибка микропрограммы (сообщения журнала 00-00 и 02-00, данные с 2-го байта):
    /// номер строки и имя файла исходника (ASCII, дополнено нулями). Всего 48 байт.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct FatalError
    {
        public UInt16 Line;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 46)] public String file;

        public static FatalError FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (FatalError)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(FatalError));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
