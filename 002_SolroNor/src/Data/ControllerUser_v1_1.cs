/*
 * Wraps the 48-byte ControllerUser bytes plus a two-byte Reserv; with Pack = 1 the total is 50
 * bytes.
 */
using System.Runtime.InteropServices;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;

namespace SolroNor.Data
{
    /// <summary>
    /// Запись пользователя протокола 1.1 (50 байт): запись 1.0 и два резервных байта.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ControllerUser_v1_1
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
        public byte[] Data;
        public ushort Reserv;

        /// <summary>
        /// Only Data is set here and in CopyToControllerUser; Reserv is left as it is.
        /// </summary>
        public void InitFromControllerUser(ControllerUser user)
        {
            Data = ByteUtils<ControllerUser>.GetBytes(user ?? new ControllerUser());
        }

        public void CopyToControllerUser(ref ControllerUser user)
        {
            user = ByteUtils<ControllerUser>.FromBytes(Data);
        }
    }
}
