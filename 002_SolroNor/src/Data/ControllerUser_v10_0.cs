/*
 * Holds a ControllerUser10 record as a fixed 54-byte array, which ByteUtils fills from the
 * structure and reads back.
 */
using System.Runtime.InteropServices;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;

namespace SolroNor.Data
{
    /// <summary>
    /// Запись пользователя прошивок 1.10 (54 байта), раскладка как у ControllerUser10.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ControllerUser_v10_0
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 54)]
        public byte[] Data;

        public void InitFromControllerUser(ControllerUser10 user)
        {
            // A null user is replaced by a default one, so Data always gets filled.
            Data = ByteUtils<ControllerUser10>.GetBytes(user ?? new ControllerUser10());
        }

        public void CopyToControllerUser(ref ControllerUser10 user)
        {
            user = ByteUtils<ControllerUser10>.FromBytes(Data);
        }
    }
}
