/*
 * Mirrors the smart fuel dispenser settings of the newer settings block as a 48-byte packed
 * record, with eight addresses, eight two-byte fuel types, a dispenser count and a reserve.
 * SetFromDatabase fills the struct from the first entry of the smart list, plus the dispenser
 * count from the mechanical record. SetInDatabase writes the values back to those same two places.
 * ToArray and FromBytes convert between the struct and its bytes by pinning a byte array and
 * marshalling through its address.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Умная ТРК в блоке настроек протоколов 4.0 и выше (по первой записи списка): тип, интерфейс, восемь адресов, партии, восемь видов топлива, режимы, число постов механики и резерв. 48 байт: блок протокола 4.0 с заголовком укладывается в 304, которые ждёт GetSettingsController.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ControllerSettingsSmartTRK_v3
    {
        /// <summary>
        /// Offsets under Pack = 1: Speed is 4-7, Address to Address8 are 11-18, CountParty is 19,
        /// CountTypeFuel is 22, FuelType1 is 23 (odd, but allowed), FuelType8 is 37, ModeFilling is
        /// 39, CountDispenser is 43 and Reserve is 44-47.
        /// </summary>
        public Byte Type;
        public Byte SubType;
        public Byte Version;
        public Byte InterfaceTrk;
        public UInt32 Speed;
        public Byte DataBits;
        public Byte StopBits;
        public Byte Parity;
        public Byte Address;
        public Byte Address2;
        public Byte Address3;
        public Byte Address4;
        public Byte Address5;
        public Byte Address6;
        public Byte Address7;
        public Byte Address8;
        public Byte CountParty;
        public Byte AddressParty1;
        public Byte AddressParty2;
        public Byte CountTypeFuel;
        /// <summary>
        /// Fuel types take two bytes here, but one byte in ControllerSettingsSmartTRK, so bytes of
        /// one layout cannot be parsed with the other's FromBytes.
        /// </summary>
        public UInt16 FuelType1;
        public UInt16 FuelType2;
        public UInt16 FuelType3;
        public UInt16 FuelType4;
        public UInt16 FuelType5;
        public UInt16 FuelType6;
        public UInt16 FuelType7;
        public UInt16 FuelType8;
        public Byte ModeFilling;
        public Byte ModeRfid;
        public Byte ModeTopaz20;
        public Byte RunFromStartButton;
        /// <summary>
        /// This value comes from the mechanical dispenser record, not from the smart list.
        /// </summary>
        public Byte CountDispenser;
        public UInt32 Reserve;

        public void SetFromDatabase(DbTRK_mechanical mech, List<FendevikDbSmartTRK> smart, DbController controller, FendevikDbLevelMeterParams param, FendevikDbControllerInfo info)
        {
            // Only the first list entry is read. An empty list throws ArgumentOutOfRangeException
            // here, before any field is set.
            FendevikDbSmartTRK trk = smart[0];
            Type = (Byte)(trk.Type);
            SubType = (Byte)(trk.SubType);
            Version = (Byte)(trk.Version);
            InterfaceTrk = (Byte)(trk.InterfaceTrk);
            Speed = (UInt32)(trk.Speed);
            DataBits = (Byte)(trk.DataBits);
            StopBits = (Byte)(trk.StopBits);
            Parity = (Byte)(trk.Parity);
            Address = (Byte)(trk.Address);
            Address2 = (Byte)(trk.Address2);
            Address3 = (Byte)(trk.Address3);
            Address4 = (Byte)(trk.Address4);
            Address5 = (Byte)(trk.Address5);
            Address6 = (Byte)(trk.Address6);
            Address7 = (Byte)(trk.Address7);
            Address8 = (Byte)(trk.Address8);
            CountParty = (Byte)(trk.CountParty);
            AddressParty1 = (Byte)(trk.AddressParty1);
            AddressParty2 = (Byte)(trk.AddressParty2);
            CountTypeFuel = (Byte)(trk.CountTypeFuel);
            // Casts to UInt16 wrap in an unchecked build, so 70000 becomes 4464.
            FuelType1 = (UInt16)(trk.FuelType1);
            FuelType2 = (UInt16)(trk.FuelType2);
            FuelType3 = (UInt16)(trk.FuelType3);
            FuelType4 = (UInt16)(trk.FuelType4);
            FuelType5 = (UInt16)(trk.FuelType5);
            FuelType6 = (UInt16)(trk.FuelType6);
            FuelType7 = (UInt16)(trk.FuelType7);
            FuelType8 = (UInt16)(trk.FuelType8);
            ModeFilling = (Byte)(trk.ModeFilling);
            ModeRfid = (Byte)(trk.ModeRfid);
            ModeTopaz20 = (Byte)(trk.ModeTopaz20);
            RunFromStartButton = (Byte)(trk.RunFromStartButton);
            Reserve = (UInt32)(trk.Reserve);
            CountDispenser = (Byte)(mech.CountDispenser);
        }

        public void SetInDatabase(ref DbTRK_mechanical mech, ref List<FendevikDbSmartTRK> smart, ref DbController controller, ref FendevikDbLevelMeterParams param, ref FendevikDbControllerInfo info)
        {
            // Values go to the first list entry only, and an empty list throws here as well.
            FendevikDbSmartTRK trk = smart[0];
            trk.Type = Type;
            trk.SubType = SubType;
            trk.Version = Version;
            trk.InterfaceTrk = InterfaceTrk;
            trk.Speed = Speed;
            trk.DataBits = DataBits;
            trk.StopBits = StopBits;
            trk.Parity = Parity;
            trk.Address = Address;
            trk.Address2 = Address2;
            trk.Address3 = Address3;
            trk.Address4 = Address4;
            trk.Address5 = Address5;
            trk.Address6 = Address6;
            trk.Address7 = Address7;
            trk.Address8 = Address8;
            trk.CountParty = CountParty;
            trk.AddressParty1 = AddressParty1;
            trk.AddressParty2 = AddressParty2;
            trk.CountTypeFuel = CountTypeFuel;
            trk.FuelType1 = FuelType1;
            trk.FuelType2 = FuelType2;
            trk.FuelType3 = FuelType3;
            trk.FuelType4 = FuelType4;
            trk.FuelType5 = FuelType5;
            trk.FuelType6 = FuelType6;
            trk.FuelType7 = FuelType7;
            trk.FuelType8 = FuelType8;
            trk.ModeFilling = ModeFilling;
            trk.ModeRfid = ModeRfid;
            trk.ModeTopaz20 = ModeTopaz20;
            trk.RunFromStartButton = RunFromStartButton;
            trk.Reserve = Reserve;
            // CountDispenser is the one field written to mech rather than to the list entry, which
            // mirrors where SetFromDatabase read it.
            mech.CountDispenser = CountDispenser;
        }

        public Byte[] ToArray()
        {
            // The buffer is the marshalled size, 48 bytes.
            Byte[] data = new Byte[Marshal.SizeOf(typeof(ControllerSettingsSmartTRK_v3))];
            // Pinning keeps the array in place while StructureToPtr writes through its raw
            // address, and the finally block always releases it.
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

        public static ControllerSettingsSmartTRK_v3 FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                // data must hold at least 48 bytes starting with Type. Bytes after the 48th are
                // ignored.
                return (ControllerSettingsSmartTRK_v3)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(ControllerSettingsSmartTRK_v3));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
