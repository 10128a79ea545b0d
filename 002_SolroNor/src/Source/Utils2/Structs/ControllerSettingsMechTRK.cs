/*
 * Translates one mechanical dispenser's settings between its record and a 22-byte packed block.
 * The block holds a fuel type, eight single-byte options, two UInt32 pulse values and two UInt16
 * dose limits. SetFromDatabase narrows each record value to its field width, and SetInDatabase
 * copies the values back with no scaling. ToArray and FromBytes move the block to and from bytes
 * in declaration order and host byte order.
 */
using System;
using System.Runtime.InteropServices;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Механическая ТРК в блоке настроек: вид топлива, типы датчика расхода, насоса, клапана, кнопки и люка, число постов, импульсы и коэффициент, дозы.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ControllerSettingsMechTRK
    {
        /// <summary>
        /// With Pack = 1 the offsets are TypeFuel 0, the eight single bytes 2 to 9, ImpulseCount
        /// 10, AdjustingFactor 14, DozeMin 18 and DozeMax 20.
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

        /// <summary>
        /// The casts are unchecked by default, so an integer source such as 300 stored in a Byte
        /// field becomes 44.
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
        }

        /// <summary>
        /// mech is passed by ref, so the caller's record changes even if it is a struct.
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
        }

        /// <summary>
        /// The array is pinned only while StructureToPtr writes through its address, and the
        /// finally block always releases it.
        /// </summary>
        public Byte[] ToArray()
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(ControllerSettingsMechTRK))];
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
        /// data must hold at least 22 bytes; any bytes after that are ignored.
        /// </summary>
        public static ControllerSettingsMechTRK FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (ControllerSettingsMechTRK)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(ControllerSettingsMechTRK));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
