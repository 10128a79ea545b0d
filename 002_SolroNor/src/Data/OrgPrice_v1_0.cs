using System;
using System.Runtime.InteropServices;
using SolroNor.Utils.Protocol;

namespace SolroNor.Data
{
    /// <summary>
    /// Запись организации в списке цен (групповая команда 120/14), 18 байт: id и резерв.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct OrgPrice_v1_0
    {
        public UInt32 Id;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
        public byte[] Reserv;

        public void InitFromOrganisationPrice(OrganizationPrice org)
        {
            Id = (UInt32)(org?.Id ?? 0);
            Reserv = new byte[14];
        }
    }
}
