/*
 * Translates one mechanical dispenser's settings for newer protocols between its record and a
 * 52-byte packed block. The first 49 bytes keep the ControllerSettingsMechTRK_v2_1 layout,
 * followed by one byte for the flow-meter address and a UInt16 counter. SetFromDatabase narrows
 * each record value to its field width, and SetInDatabase copies the values back. Only
 * VolumeAfterStart and VolumeBeforeStop are scaled, by 100 outward and by 1/100 inward. ToArray
 * and FromBytes convert the struct to and from its byte image in declaration order and host byte
 * order.
 */
using System;
using System.Runtime.InteropServices;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Механическая ТРК в блоке настроек протоколов 11.0 и выше: поля версии 2.1, затем адрес расходомера и счётчик смен коэффициента.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ControllerSettingsMechTRK_v2_2
    {
        /// <summary>
        /// The fields from TypeFuel through Summator repeat ControllerSettingsMechTRK_v2_1 exactly,
        /// so that block's 49 bytes are a prefix of this one and the extension begins at offset 49.
        /// </summary>
        public Int16 TypeFuel;
        public Byte Used;
        public Byte TypeTRK;
        public Byte FlowSensorType;
        public Byte PumpTypeControl;
        public Byte ValveGateType;
        public Byte ButtonType;
        public Byte HatchOpenType;
        public Byte CountDispenser;
        public UInt32 ImpulseCount;
        public UInt32 AdjustingFactor;
        public UInt16 DozeMin;
        public UInt16 DozeMax;
        public Byte FlowSensorCounterType;
        public Byte StopIfErrorFlowSensor;
        public UInt16 FlowSensorImpulseFirstTime;
        public UInt16 FlowSensorImpulseNextTime;
        public Byte PumpControlOutput;
        public UInt16 PumpStartDelay;
        public UInt16 DelayDozeStopAfterPumpOff;
        public Byte ValveGateControl;
        public Byte ValveDecreaseControl;
        public UInt16 VolumeAfterStart;
        public UInt16 VolumeBeforeStop;
        public UInt16 ButtonDuration;
        public UInt16 TimeShowLastDoze;
        public Byte IN_1;
        public Byte IN_2;
        public Byte IN_3;
        public Byte IN_4;
        public Byte OnIndAndKey;
        public Byte Summator;
        /// <summary>
        /// AddressFlowrate sits at offset 49 and CountChangeK at offsets 50 to 51, giving 52 bytes
        /// in all.
        /// </summary>
        public Byte AddressFlowrate;
        public UInt16 CountChangeK;

        /// <summary>
        /// The casts are unchecked by default, so an integer source wider than its field keeps only
        /// its low bits. For example, an address of 260 becomes 4.
        /// </summary>
        public void SetFromDatabase(DbTRK_mechanical mech)
        {
            TypeFuel = (Int16)(mech.FuelType);
            Used = (Byte)(mech.Used);
            TypeTRK = (Byte)(mech.TypeTRK);
            FlowSensorType = (Byte)(mech.FlowSensorType);
            PumpTypeControl = (Byte)(mech.PumpTypeControl);
            ValveGateType = (Byte)(mech.ValveGateType);
            ButtonType = (Byte)(mech.ButtonType);
            HatchOpenType = (Byte)(mech.HatchOpenType);
            CountDispenser = (Byte)(mech.CountDispenser);
            ImpulseCount = (UInt32)(mech.ImpulseCount);
            AdjustingFactor = (UInt32)(mech.AdjustingFactor);
            DozeMin = (UInt16)(mech.DozeMin);
            DozeMax = (UInt16)(mech.DozeMax);
            FlowSensorCounterType = (Byte)(mech.FlowSensorCounterType);
            StopIfErrorFlowSensor = (Byte)(mech.StopIfErrorFlowSensor);
            FlowSensorImpulseFirstTime = (UInt16)(mech.FlowSensorImpulseFirstTime);
            FlowSensorImpulseNextTime = (UInt16)(mech.FlowSensorImpulseNextTime);
            PumpControlOutput = (Byte)(mech.PumpControlOutput);
            PumpStartDelay = (UInt16)(mech.PumpStartDelay);
            DelayDozeStopAfterPumpOff = (UInt16)(mech.DelayDozeStopAfterPumpOff);
            ValveGateControl = (Byte)(mech.ValveGateControl);
            ValveDecreaseControl = (Byte)(mech.ValveDecreaseControl);
            ButtonDuration = (UInt16)(mech.ButtonDuration);
            TimeShowLastDoze = (UInt16)(mech.TimeShowLastDoze);
            IN_1 = (Byte)(mech.IN_1);
            IN_2 = (Byte)(mech.IN_2);
            IN_3 = (Byte)(mech.IN_3);
            IN_4 = (Byte)(mech.IN_4);
            OnIndAndKey = (Byte)(mech.OnIndAndKey);
            Summator = (Byte)(mech.Summator);
            // The record property address_flowrate maps to AddressFlowrate.
            AddressFlowrate = (Byte)(mech.address_flowrate);
            CountChangeK = (UInt16)(mech.CountChangeK);
            // The double product is truncated toward zero. 0.75 gives 75, but 0.57 gives 56,
            // because 0.57 * 100 is 56.99999999999999 in double. A product of 65536 or more does
            // not fit a UInt16, and the unchecked conversion then gives an unspecified value.
            VolumeAfterStart = (UInt16)(mech.VolumeAfterStart * 100);
            VolumeBeforeStop = (UInt16)(mech.VolumeBeforeStop * 100);
        }

        /// <summary>
        /// The record is passed by ref, so a struct record is updated in the caller's storage. All
        /// fields are copied directly except the two volumes.
        /// </summary>
        public void SetInDatabase(ref DbTRK_mechanical mech)
        {
            mech.FuelType = TypeFuel;
            mech.Used = Used;
            mech.TypeTRK = TypeTRK;
            mech.FlowSensorType = FlowSensorType;
            mech.PumpTypeControl = PumpTypeControl;
            mech.ValveGateType = ValveGateType;
            mech.ButtonType = ButtonType;
            mech.HatchOpenType = HatchOpenType;
            mech.CountDispenser = CountDispenser;
            mech.ImpulseCount = ImpulseCount;
            mech.AdjustingFactor = AdjustingFactor;
            mech.DozeMin = DozeMin;
            mech.DozeMax = DozeMax;
            mech.FlowSensorCounterType = FlowSensorCounterType;
            mech.StopIfErrorFlowSensor = StopIfErrorFlowSensor;
            mech.FlowSensorImpulseFirstTime = FlowSensorImpulseFirstTime;
            mech.FlowSensorImpulseNextTime = FlowSensorImpulseNextTime;
            mech.PumpControlOutput = PumpControlOutput;
            mech.PumpStartDelay = PumpStartDelay;
            mech.DelayDozeStopAfterPumpOff = DelayDozeStopAfterPumpOff;
            mech.ValveGateControl = ValveGateControl;
            mech.ValveDecreaseControl = ValveDecreaseControl;
            mech.ButtonDuration = ButtonDuration;
            mech.TimeShowLastDoze = TimeShowLastDoze;
            mech.IN_1 = IN_1;
            mech.IN_2 = IN_2;
            mech.IN_3 = IN_3;
            mech.IN_4 = IN_4;
            mech.OnIndAndKey = OnIndAndKey;
            mech.Summator = Summator;
            mech.address_flowrate = AddressFlowrate;
            mech.CountChangeK = CountChangeK;
            // Dividing by 100.0 gives a double, so 75 returns as 0.75.
            mech.VolumeAfterStart = VolumeAfterStart / 100.0;
            mech.VolumeBeforeStop = VolumeBeforeStop / 100.0;
        }

        /// <summary>
        /// Pinning stops the array from moving while StructureToPtr writes through its address, and
        /// the handle is freed even if marshaling throws.
        /// </summary>
        public Byte[] ToArray()
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(ControllerSettingsMechTRK_v2_2))];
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
        /// data must hold at least 52 bytes, so a 49-byte v2_1 image is too short for this type.
        /// </summary>
        public static ControllerSettingsMechTRK_v2_2 FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (ControllerSettingsMechTRK_v2_2)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(ControllerSettingsMechTRK_v2_2));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
