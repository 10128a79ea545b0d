/*
 * Mirrors a controller's binary configuration record for a mechanical dispenser and converts it in
 * two directions. It converts between this packed struct and the DbTRK_mechanical database object,
 * and between the struct and a raw byte array. Sequential layout with Pack = 1 means the bytes
 * follow declaration order with no padding, and that includes the hidden backing fields of the
 * auto-properties. Three fields are stored on the wire as tenths in a short and appear in the
 * database as doubles, so the two mapping methods scale them by 10 in opposite directions.
 */
using System;
using System.Runtime.InteropServices;

namespace SolroNor.Data
{
    /// <summary>
    /// Field order here is the byte order of the record, so reordering, adding or retyping any
    /// member changes the layout that GetBytes and FromBytes produce and read.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ControllerTRK_mechanical_v1_2
    {
        /// <summary>
        /// Dummy and Version are never copied to the database; SetFromDataBase sets both to zero.
        /// </summary>
        public short Dummy;
        public byte Version;

        public byte Type { get; set; }
        public byte Used { get; set; }
        public byte FuelType { get; set; }
        public short DozeMin { get; set; }
        /// <summary>
        /// Unlike DozeMin, this is unsigned, so it holds 0 to 65535.
        /// </summary>
        public ushort DozeMax { get; set; }
        public short VolumeBeforeStop { get; set; }
        public short VolumeAfterStart { get; set; }
        public byte DelayDozeStopAfterPumpOff { get; set; }
        public byte StopIfErrorFlowSensor { get; set; }
        public byte TimeShowLastDoze { get; set; }

        public byte PumpControlOutput { get; set; }
        public byte PumpTypeControl { get; set; }
        public byte PumpStartDelay { get; set; }

        public byte ValveGateType { get; set; }
        public byte ValveGateOutput { get; set; }
        public byte ValveGateControl { get; set; }

        public byte ValveDecreaseType { get; set; }
        public byte ValveDecreaseOutput { get; set; }
        public byte ValveDecreaseControl { get; set; }

        public byte FlowSensorType { get; set; }
        public byte FlowSensorCounterType { get; set; }
        public byte FlowSensorInput1 { get; set; }
        public byte FlowSensorInput2 { get; set; }
        public short FlowSensorImpulseLength { get; set; }
        public short FlowSensorImpulseFirstTime { get; set; }
        public short FlowSensorImpulseNextTime { get; set; }

        public byte ButtonType { get; set; }
        public byte ButtonInput { get; set; }
        public byte ButtonDuration { get; set; }
        public short ImpulseCount { get; set; }

        public short AdjustingFactor { get; set; }

        public byte HatchOpenType { get; set; }
        public byte HatchOpenInput { get; set; }

        /// <summary>
        /// Copies every field except Dummy and Version into config. Volumes and impulse length are
        /// divided by 10, so a raw 25 becomes 2.5.
        /// </summary>
        public void SetToDataBase( DbTRK_mechanical config )
        {
            config.TypeTRK = Type;
            config.Used = Used;
            config.FuelType = FuelType;

            config.DozeMin = DozeMin;
            config.DozeMax = DozeMax;

            config.VolumeBeforeStop = ((double)VolumeBeforeStop) / 10;
            config.VolumeAfterStart = ((double)VolumeAfterStart) / 10;

            config.DelayDozeStopAfterPumpOff = DelayDozeStopAfterPumpOff;
            config.StopIfErrorFlowSensor = StopIfErrorFlowSensor;
            config.TimeShowLastDoze = TimeShowLastDoze;

            config.PumpControlOutput = PumpControlOutput;
            config.PumpTypeControl = PumpTypeControl;
            config.PumpStartDelay = PumpStartDelay;

            config.ValveGateType = ValveGateType;
            config.ValveGateOutput = ValveGateOutput;
            config.ValveGateControl = ValveGateControl;

            config.ValveDecreaseType = ValveDecreaseType;
            config.ValveDecreaseOutput = ValveDecreaseOutput;
            config.ValveDecreaseControl = ValveDecreaseControl;

            config.FlowSensorType = FlowSensorType;
            config.FlowSensorCounterType = FlowSensorCounterType;
            config.FlowSensorInput1 = FlowSensorInput1;
            config.FlowSensorInput2 = FlowSensorInput2;
            config.FlowSensorImpulseLength = ((double)FlowSensorImpulseLength) / 10;
            config.FlowSensorImpulseFirstTime = FlowSensorImpulseFirstTime;
            config.FlowSensorImpulseNextTime = FlowSensorImpulseNextTime;

            config.ButtonType = ButtonType;
            config.ButtonInput = ButtonInput;
            config.ButtonDuration = ButtonDuration;
            config.ImpulseCount = ImpulseCount;

            config.AdjustingFactor = AdjustingFactor;

            config.HatchOpenType = HatchOpenType;
            config.HatchOpenInput = HatchOpenInput;
        }

        /// <summary>
        /// Fills the struct from config with narrowing casts. In an unchecked context, values
        /// outside a field's range wrap instead of throwing; for example, 300 cast to byte becomes
        /// 44.
        /// </summary>
        public void SetFromDataBase( DbTRK_mechanical config )
        {
            Dummy = 0;
            Version = 0;

            Type = (byte)config.TypeTRK;
            Used = (byte)config.Used;
            FuelType = (byte)config.FuelType;

            DozeMin = (short)config.DozeMin;
            DozeMax = (ushort)config.DozeMax;

            // Multiplying by 10 and casting truncates toward zero, so 2.57 becomes 25 and reads
            // back as 2.5. A product such as 2.9999999 from floating-point rounding would become
            // 29.
            VolumeBeforeStop = (short)(config.VolumeBeforeStop * 10);
            VolumeAfterStart = (short)(config.VolumeAfterStart * 10);

            DelayDozeStopAfterPumpOff = (byte)config.DelayDozeStopAfterPumpOff;
            StopIfErrorFlowSensor = (byte)config.StopIfErrorFlowSensor;
            TimeShowLastDoze = (byte)config.TimeShowLastDoze;

            PumpControlOutput = (byte)config.PumpControlOutput;
            PumpTypeControl = (byte)config.PumpTypeControl;
            PumpStartDelay = (byte)config.PumpStartDelay;

            ValveGateType = (byte)config.ValveGateType;
            ValveGateOutput = (byte)config.ValveGateOutput;
            ValveGateControl = (byte)config.ValveGateControl;

            ValveDecreaseType = (byte)config.ValveDecreaseType;
            ValveDecreaseOutput = (byte)config.ValveDecreaseOutput;
            ValveDecreaseControl = (byte)config.ValveDecreaseControl;

            FlowSensorType = (byte)config.FlowSensorType;
            FlowSensorCounterType = (byte)config.FlowSensorCounterType;
            FlowSensorInput1 = (byte)config.FlowSensorInput1;
            FlowSensorInput2 = (byte)config.FlowSensorInput2;
            // Uses the same tenths scaling as the volume fields above, so it must stay in step
            // with the division in SetToDataBase.
            FlowSensorImpulseLength = (short)(config.FlowSensorImpulseLength * 10);
            FlowSensorImpulseFirstTime = (short)config.FlowSensorImpulseFirstTime;
            FlowSensorImpulseNextTime = (short)config.FlowSensorImpulseNextTime;

            ButtonType = (byte)config.ButtonType;
            ButtonInput = (byte)config.ButtonInput;
            ButtonDuration = (byte)config.ButtonDuration;
            ImpulseCount = (short)config.ImpulseCount;

            AdjustingFactor = (short)config.AdjustingFactor;

            HatchOpenType = (byte)config.HatchOpenType;
            HatchOpenInput = (byte)config.HatchOpenInput;
        }

        /// <summary>
        /// Marshals the struct into unmanaged memory, copies those bytes into a new array and frees
        /// the buffer. The array length equals Marshal.SizeOf for this layout.
        /// </summary>
        public static byte[] GetBytes( ControllerTRK_mechanical_v1_2 str )
        {
            int size = Marshal.SizeOf( str );
            byte[] arr = new byte[size];
            IntPtr ptr = Marshal.AllocHGlobal( size );
            Marshal.StructureToPtr( str, ptr, true );
            Marshal.Copy( ptr, arr, 0, size );
            Marshal.FreeHGlobal( ptr );
            return arr;
        }

        /// <summary>
        /// Reads exactly Marshal.SizeOf bytes from the start of arr and ignores any extra bytes. If
        /// arr is shorter, Marshal.Copy throws.
        /// </summary>
        public static ControllerTRK_mechanical_v1_2 FromBytes( byte[] arr )
        {
            ControllerTRK_mechanical_v1_2 str = new ControllerTRK_mechanical_v1_2();

            int size = Marshal.SizeOf( str );
            IntPtr ptr = Marshal.AllocHGlobal( size );
            Marshal.Copy( arr, 0, ptr, size );
            // PtrToStructure returns a boxed object, so it is cast back to the struct type. This
            // replaces the default instance created above.
            str = (ControllerTRK_mechanical_v1_2)Marshal.PtrToStructure( ptr, str.GetType() );
            Marshal.FreeHGlobal( ptr );
            return str;
        }
    }
}
