/*
 * Carries modem and server connection settings between a 68-byte packed block and two records: the
 * modem record, and the controller info record that supplies the IP address. The four leading
 * strings take 48 bytes inline, followed by five UInt16 values, a 6-byte string and the UInt32
 * address. SetFromDatabase replaces null strings with empty ones before any marshaling, and
 * SetInDatabase copies every field back without conversion.
 */
using System;
using System.Runtime.InteropServices;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Настройки модема в блоке настроек (14.1/14.2): точка доступа, пользователь и пароль GPRS, сервер, порт, период связи, параметры сервера, пароль SMS-перезапуска.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ControllerSettingsGSM
    {
        /// <summary>
        /// Each ByValTStr field occupies exactly SizeConst bytes, including a terminating zero, and
        /// longer text is cut to fit. With the default ANSI character set, non-ASCII text passes
        /// through the system code page.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public String GprsApn;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)] public String GprsUser;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)] public String GprsPassword;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public String ServerName;
        /// <summary>
        /// ServerPort through ServerParam3 sit at offsets 48 to 57, SMSRestartPwd at 58 and
        /// IP_Address at 64.
        /// </summary>
        public UInt16 ServerPort;
        public UInt16 ServerPing;
        public UInt16 ServerParam1;
        public UInt16 ServerParam2;
        public UInt16 ServerParam3;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)] public String SMSRestartPwd;
        public UInt32 IP_Address;

        /// <summary>
        /// The casts run unchecked by default, so a wider integer source keeps only its low bits; a
        /// port of 70000 would become 4464.
        /// </summary>
        public void SetFromDatabase(FendevikDbModem modem, FendevikDbControllerInfo info)
        {
            GprsApn = modem.GprsApn ?? String.Empty;
            GprsUser = modem.GprsUser ?? String.Empty;
            GprsPassword = modem.GprsPassword ?? String.Empty;
            ServerName = modem.ServerName ?? String.Empty;
            ServerPort = (UInt16)(modem.ServerPort);
            ServerPing = (UInt16)(modem.ServerPing);
            ServerParam1 = (UInt16)(modem.ServerParam1);
            ServerParam2 = (UInt16)(modem.ServerParam2);
            ServerParam3 = (UInt16)(modem.ServerParam3);
            SMSRestartPwd = modem.SMSRestartPwd ?? String.Empty;
            IP_Address = (UInt32)(info.IP_Address);
        }

        /// <summary>
        /// The strings come back as FromBytes read them, up to the first zero byte in each fixed
        /// field.
        /// </summary>
        public void SetInDatabase(ref FendevikDbModem modem, ref FendevikDbControllerInfo info)
        {
            modem.GprsApn = GprsApn;
            modem.GprsUser = GprsUser;
            modem.GprsPassword = GprsPassword;
            modem.ServerName = ServerName;
            modem.ServerPort = ServerPort;
            modem.ServerPing = ServerPing;
            modem.ServerParam1 = ServerParam1;
            modem.ServerParam2 = ServerParam2;
            modem.ServerParam3 = ServerParam3;
            modem.SMSRestartPwd = SMSRestartPwd;
            info.IP_Address = IP_Address;
        }

        public Byte[] ToArray()
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(ControllerSettingsGSM))];
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(this, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            return data;
        }

        /// <summary>
        /// data must hold at least 68 bytes.
        /// </summary>
        public static ControllerSettingsGSM FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (ControllerSettingsGSM)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(ControllerSettingsGSM));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
