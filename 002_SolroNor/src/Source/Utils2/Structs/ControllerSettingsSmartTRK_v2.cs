using System;
using System.Runtime.InteropServices;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Умная ТРК в блоке настроек протокола 3.0. Протокол 3.0 отмеряет её в ответе 14.1 размером ControllerSettingsSmartTRK, поэтому поля и размер (27 байт) те же: весь блок - 263 байта, с заголовком укладывается в 272.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ControllerSettingsSmartTRK_v2
    {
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
        public Byte CountParty;
        public Byte AddressParty1;
        public Byte AddressParty2;
        public Byte CountTypeFuel;
        public Byte FuelType1;
        public Byte FuelType2;
        public Byte FuelType3;
        public Byte FuelType4;
        public Byte ModeFilling;
        public Byte ModeRfid;
        public Byte ModeTopaz20;
        public Byte RunFromStartButton;

        public void SetFromDatabase(FendevikDbSmartTRK smart, DbController controller, FendevikDbLevelMeterParams param, FendevikDbControllerInfo info)
        {
            Type = (Byte)(smart.Type);
            SubType = (Byte)(smart.SubType);
            Version = (Byte)(smart.Version);
            InterfaceTrk = (Byte)(smart.InterfaceTrk);
            Speed = (UInt32)(smart.Speed);
            DataBits = (Byte)(smart.DataBits);
            StopBits = (Byte)(smart.StopBits);
            Parity = (Byte)(smart.Parity);
            Address = (Byte)(smart.Address);
            Address2 = (Byte)(smart.Address2);
            Address3 = (Byte)(smart.Address3);
            Address4 = (Byte)(smart.Address4);
            CountParty = (Byte)(smart.CountParty);
            AddressParty1 = (Byte)(smart.AddressParty1);
            AddressParty2 = (Byte)(smart.AddressParty2);
            CountTypeFuel = (Byte)(smart.CountTypeFuel);
            FuelType1 = (Byte)(smart.FuelType1);
            FuelType2 = (Byte)(smart.FuelType2);
            FuelType3 = (Byte)(smart.FuelType3);
            FuelType4 = (Byte)(smart.FuelType4);
            ModeFilling = (Byte)(smart.ModeFilling);
            ModeRfid = (Byte)(smart.ModeRfid);
            ModeTopaz20 = (Byte)(smart.ModeTopaz20);
            RunFromStartButton = (Byte)(smart.RunFromStartButton);
        }

        public void SetInDatabase(ref FendevikDbSmartTRK smart, ref DbController controller, ref FendevikDbLevelMeterParams param, ref FendevikDbControllerInfo info)
        {
            smart.Type = Type;
            smart.SubType = SubType;
            smart.Version = Version;
            smart.InterfaceTrk = InterfaceTrk;
            smart.Speed = Speed;
            smart.DataBits = DataBits;
            smart.StopBits = StopBits;
            smart.Parity = Parity;
            smart.Address = Address;
            smart.Address2 = Address2;
            smart.Address3 = Address3;
            smart.Address4 = Address4;
            smart.CountParty = CountParty;
            smart.AddressParty1 = AddressParty1;
            smart.AddressParty2 = AddressParty2;
            smart.CountTypeFuel = CountTypeFuel;
            smart.FuelType1 = FuelType1;
            smart.FuelType2 = FuelType2;
            smart.FuelType3 = FuelType3;
            smart.FuelType4 = FuelType4;
            smart.ModeFilling = ModeFilling;
            smart.ModeRfid = ModeRfid;
            smart.ModeTopaz20 = ModeTopaz20;
            smart.RunFromStartButton = RunFromStartButton;
        }

        public Byte[] ToArray()
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(ControllerSettingsSmartTRK_v2))];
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

        public static ControllerSettingsSmartTRK_v2 FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (ControllerSettingsSmartTRK_v2)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(ControllerSettingsSmartTRK_v2));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
