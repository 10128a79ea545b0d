/*
 * Holds a ControllerUser record as a fixed 48-byte array, which ByteUtils fills from the structure
 * and reads back.
 */
using System.Runtime.InteropServices;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;

namespace SolroNor.Data
{
    /// <summary>
    /// Запись пользователя протокола 1.0 (48 байт), раскладка как у ControllerUser.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ControllerUser_v1_0
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
        public byte[] Data;

        public void InitFromControllerUser(ControllerUser user)
        {
            // A null user is replaced by a default one, so Data always gets filled.
            Data = ByteUtils<ControllerUser>.GetBytes(user ?? new ControllerUser());
        }

        public void CopyToControllerUser(ref ControllerUser user)
        {
            user = ByteUtils<ControllerUser>.FromBytes(Data);
        }
    }
}
