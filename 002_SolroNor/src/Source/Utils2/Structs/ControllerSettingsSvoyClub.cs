/*
 * Mirrors the "Svoy" club settings as a 38-byte packed record: currency, two servers with ports, a
 * service point, interface and timeout bytes, and a price. SetFromDatabase fills it from the
 * mechanical dispenser record and a separate price argument. ToArray and FromBytes convert it to
 * and from bytes. SetInDatabase returns every field except Price to the record.
 */
using System;
using System.Runtime.InteropServices;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Настройки клуба "Свой" в блоке настроек: валюта, два сервера с портами, точка обслуживания, интерфейс, таймауты и цена топлива по умолчанию (сотые доли, -1 - нет).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ControllerSettingsSvoyClub
    {
        public Byte Currency;
        /// <summary>
        /// ByValTStr with SizeConst 12 holds at most 11 characters plus a terminating zero, using
        /// the ANSI code page because the layout sets no CharSet. Longer text is cut.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)] public String Server1;
        public UInt16 Port1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)] public String Server2;
        public UInt16 Port2;
        public UInt16 ServicePointNumber;
        public Byte SettingsInterfaceUser;
        public Byte TimeoutConnection;
        public Byte TimeoutShowError;
        /// <summary>
        /// At offset 34, after the two 12-byte strings and the other fields. It is signed, so -1
        /// (FF FF FF FF) can stand for no price, and 5250 would mean 52.50.
        /// </summary>
        public Int32 Price;

        public void SetFromDatabase(DbTRK_mechanical mech, Int32 price)
        {
            Currency = (Byte)(mech.SvoyClubCurrency);
            // A null server becomes an empty string, so the field is marshalled as zeros.
            Server1 = mech.SvoyClubServer1 ?? String.Empty;
            Port1 = (UInt16)(mech.SvoyClubPort1);
            Server2 = mech.SvoyClubServer2 ?? String.Empty;
            Port2 = (UInt16)(mech.SvoyClubPort2);
            ServicePointNumber = (UInt16)(mech.SvoyClubServicePointNumber);
            SettingsInterfaceUser = (Byte)(mech.SvoyClubSettingsInterfaceUser);
            TimeoutConnection = (Byte)(mech.SvoyClubTimeoutConnection);
            TimeoutShowError = (Byte)(mech.SvoyClubTimeoutShowError);
            // Price comes from the argument, not from mech.
            Price = (Int32)(price);
        }

        public void SetInDatabase(ref DbTRK_mechanical mech)
        {
            // Price is not written back here. Only the mech fields that SetFromDatabase read are
            // restored.
            mech.SvoyClubCurrency = Currency;
            mech.SvoyClubServer1 = Server1;
            mech.SvoyClubPort1 = Port1;
            mech.SvoyClubServer2 = Server2;
            mech.SvoyClubPort2 = Port2;
            mech.SvoyClubServicePointNumber = ServicePointNumber;
            mech.SvoyClubSettingsInterfaceUser = SettingsInterfaceUser;
            mech.SvoyClubTimeoutConnection = TimeoutConnection;
            mech.SvoyClubTimeoutShowError = TimeoutShowError;
        }

        public Byte[] ToArray()
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(ControllerSettingsSvoyClub))];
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

        public static ControllerSettingsSvoyClub FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                // Each server string is read up to the first zero byte inside its 12-byte field.
                return (ControllerSettingsSvoyClub)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(ControllerSettingsSvoyClub));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
