/*
 * Holds one controller configuration record and converts it both ways: to and from a
 * DbTRK_mechanical database object, and to and from a flat byte array. SetFromDataBase fills the
 * struct from the database object, and GetBytes then packs it. FromBytes unpacks a byte array, and
 * SetToDataBase copies the result back into a database object. Three settings are kept here as
 * tenths in 16-bit integers and as doubles in the database object, so they are multiplied by 10 on
 * the way in and divided by 10 on the way out. Version through InterfacePanel sit at the same
 * fixed offsets, 2 to 45, in both GetBytes and FromBytes, with 16-bit values stored low byte
 * first.
 */
using System;
using System.Runtime.InteropServices;

namespace SolroNor.Data
{
    /// <summary>
    /// The order of the members below does not fix the byte layout. GetBytes and FromBytes place
    /// each value at hand-written offsets. The declared members only affect the array length that
    /// Marshal.SizeOf reports in GetBytes.
    /// </summary>
    public struct ControllerTRK_mechanical_v1_5
    {
        /// <summary>
        /// Version is written to offset 2 and read back from it. SetFromDataBase always resets it
        /// to 0.
        /// </summary>
        public byte Version;
        public byte Type { set; get; }
        public byte Used { set; get; }
        public byte FuelType { get; set; }
        /// <summary>
        /// DozeMin is signed while DozeMax is unsigned, so the same bytes 0xFF 0xFF decode as -1
        /// for DozeMin and 65535 for DozeMax.
        /// </summary>
        public Int16 DozeMin { get; set; }
        public UInt16 DozeMax { get; set; }
        /// <summary>
        /// VolumeBeforeStop, VolumeAfterStart and FlowSensorImpulseLength hold tenths: a database
        /// value of 2.5 is stored here as 25.
        /// </summary>
        public Int16 VolumeBeforeStop { get; set; }
        public Int16 VolumeAfterStart { get; set; }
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
        public Int16 FlowSensorImpulseLength { get; set; }

        public Int16 FlowSensorImpulseFirstTime { get; set; }
        public Int16 FlowSensorImpulseNextTime { get; set; }
        public byte ButtonType { get; set; }
        public byte ButtonInput { get; set; }
        public byte ButtonDuration { get; set; }
        public Int16 ImpulseCount { get; set; }
        public Int16 AdjustingFactor { get; set; }
        public byte HatchOpenType { get; set; }
        public byte HatchOpenInput { get; set; }
        public byte InterfacePanel { get; set; }
        /// <summary>
        /// Dummy is written as its low byte only, at offset 0, with offset 1 forced to 0. FromBytes
        /// reads it from offsets 46 and 47.
        /// </summary>
        public Int16 Dummy;

        /// <summary>
        /// Copies every setting except Version and Dummy into config. The three tenths-scaled
        /// values are turned back into doubles, so VolumeBeforeStop 25 becomes 2.5.
        /// </summary>
        public void SetToDataBase(DbTRK_mechanical config)
        {
            config.TypeTRK = this.Type;
            config.Used = this.Used;
            config.FuelType = this.FuelType;
            config.DozeMin = this.DozeMin;
            config.DozeMax = this.DozeMax;
            // The cast to double keeps the fraction; integer division would turn 25 into 2 instead
            // of 2.5.
            config.VolumeBeforeStop = (double)this.VolumeBeforeStop / 10;
            config.VolumeAfterStart = (double)this.VolumeAfterStart / 10;
            config.DelayDozeStopAfterPumpOff = this.DelayDozeStopAfterPumpOff;
            config.StopIfErrorFlowSensor = this.StopIfErrorFlowSensor;
            config.TimeShowLastDoze = this.TimeShowLastDoze;
            config.PumpControlOutput = this.PumpControlOutput;
            config.PumpTypeControl = this.PumpTypeControl;
            config.PumpStartDelay = this.PumpStartDelay;
            config.ValveGateType = this.ValveGateType;
            config.ValveGateOutput = this.ValveGateOutput;
            config.ValveGateControl = this.ValveGateControl;
            config.ValveDecreaseType = this.ValveDecreaseType;
            config.ValveDecreaseOutput = this.ValveDecreaseOutput;
            config.ValveDecreaseControl = this.ValveDecreaseControl;
            config.FlowSensorType = this.FlowSensorType;
            config.FlowSensorCounterType = this.FlowSensorCounterType;
            config.FlowSensorInput1 = this.FlowSensorInput1;
            config.FlowSensorInput2 = this.FlowSensorInput2;
            config.FlowSensorImpulseLength = (double)this.FlowSensorImpulseLength / 10;
            config.FlowSensorImpulseFirstTime = this.FlowSensorImpulseFirstTime;
            config.FlowSensorImpulseNextTime = this.FlowSensorImpulseNextTime;
            config.ButtonType = this.ButtonType;
            config.ButtonInput = this.ButtonInput;
            config.ButtonDuration = this.ButtonDuration;
            config.ImpulseCount = this.ImpulseCount;
            config.AdjustingFactor = this.AdjustingFactor;
            config.HatchOpenType = this.HatchOpenType;
            config.HatchOpenInput = this.HatchOpenInput;
            config.InterfacePanel = this.InterfacePanel;
        }

        /// <summary>
        /// Reverses SetToDataBase: it reads config, scales the tenths values back up and narrows
        /// each value to the struct's field type. It also zeros Version and Dummy, so the packed
        /// record starts with known bytes.
        /// </summary>
        public void SetFromDataBase(DbTRK_mechanical config)
        {
            this.Dummy = 0;
            this.Version = 0;
            // For integer sources, the explicit casts in the default unchecked context keep only
            // the low bits of a value too large for the target: 300 cast to byte becomes 44.
            this.Type = (byte)config.TypeTRK;
            this.Used = (byte)config.Used;

            this.FuelType = (byte)config.FuelType;
            this.DozeMin = (Int16)config.DozeMin;
            this.DozeMax = (UInt16)config.DozeMax;
            // Multiplying by 10 and then casting truncates toward zero, so 2.57 becomes 25 and the
            // hundredths are lost. A value whose tenths fall outside the Int16 range does not
            // survive the cast unchanged.
            this.VolumeBeforeStop = (Int16)(config.VolumeBeforeStop * 10);
            this.VolumeAfterStart = (Int16)(config.VolumeAfterStart * 10);
            this.DelayDozeStopAfterPumpOff = (byte)config.DelayDozeStopAfterPumpOff;
            this.StopIfErrorFlowSensor = (byte)config.StopIfErrorFlowSensor;
            this.TimeShowLastDoze = (byte)config.TimeShowLastDoze;
            this.PumpControlOutput = (byte)config.PumpControlOutput;
            this.PumpTypeControl = (byte)config.PumpTypeControl;
            this.PumpStartDelay = (byte)config.PumpStartDelay;
            this.ValveGateType = (byte)config.ValveGateType;
            this.ValveGateOutput = (byte)config.ValveGateOutput;
            this.ValveGateControl = (byte)config.ValveGateControl;
            this.ValveDecreaseType = (byte)config.ValveDecreaseType;
            this.ValveDecreaseOutput = (byte)config.ValveDecreaseOutput;
            this.ValveDecreaseControl = (byte)config.ValveDecreaseControl;
            this.FlowSensorType = (byte)config.FlowSensorType;
            this.FlowSensorCounterType = (byte)config.FlowSensorCounterType;
            this.FlowSensorInput1 = (byte)config.FlowSensorInput1;
            this.FlowSensorInput2 = (byte)config.FlowSensorInput2;
            this.FlowSensorImpulseLength = (Int16)(config.FlowSensorImpulseLength * 10);
            this.FlowSensorImpulseFirstTime = (Int16)config.FlowSensorImpulseFirstTime;
            this.FlowSensorImpulseNextTime = (Int16)config.FlowSensorImpulseNextTime;
            this.ButtonType = (byte)config.ButtonType;
            this.ButtonInput = (byte)config.ButtonInput;
            this.ButtonDuration = (byte)config.ButtonDuration;
            this.ImpulseCount = (Int16)config.ImpulseCount;
            this.AdjustingFactor = (Int16)config.AdjustingFactor;
            this.HatchOpenType = (byte)config.HatchOpenType;
            this.HatchOpenInput = (byte)config.HatchOpenInput;
            this.InterfacePanel = config.InterfacePanel;
        }

        /// <summary>
        /// Packs the record into a byte array. Single-byte settings take one offset each, and
        /// 16-bit values take two consecutive offsets, low byte first. The array length comes from
        /// Marshal.SizeOf of the struct; it must be at least 46 for the writes up to offset 45 to
        /// succeed, and any bytes past 45 stay 0.
        /// </summary>
        public static byte[] GetBytes(ControllerTRK_mechanical_v1_5 str)
        {
            int size = Marshal.SizeOf(str);
            byte[] arr = new byte[size];

            arr[0] = (byte)(str.Dummy & 0xFF);
            arr[1] = 0;  
            arr[2] = str.Version;
            arr[3] = str.Type;
            arr[4] = str.Used;
            arr[5] = str.FuelType;
            // For a signed value, >> keeps the sign. DozeMin -2 (0xFFFE) is written as 0xFE then
            // 0xFF, and FromBytes reassembles that pair back into -2.
            arr[6] = (byte)(str.DozeMin & 0xFF);
            arr[7] = (byte)(str.DozeMin >> 8);
            arr[8] = (byte)(str.DozeMax & 0xFF);
            arr[9] = (byte)(str.DozeMax >> 8);
            arr[10] = (byte)(str.VolumeBeforeStop & 0xFF);
            arr[11] = (byte)(str.VolumeBeforeStop >> 8);
            arr[12] = (byte)(str.VolumeAfterStart & 0xFF);
            arr[13] = (byte)(str.VolumeAfterStart >> 8);
            arr[14] = str.DelayDozeStopAfterPumpOff;
            arr[15] = str.StopIfErrorFlowSensor;
            arr[16] = str.TimeShowLastDoze;
            arr[17] = str.PumpControlOutput;
            arr[18] = str.PumpTypeControl;
            arr[19] = str.PumpStartDelay;
            arr[20] = str.ValveGateType;
            arr[21] = str.ValveGateOutput;
            arr[22] = str.ValveGateControl;
            arr[23] = str.ValveDecreaseType;
            arr[24] = str.ValveDecreaseOutput;
            arr[25] = str.ValveDecreaseControl;
            arr[26] = str.FlowSensorType;
            arr[27] = str.FlowSensorCounterType;
            arr[28] = str.FlowSensorInput1;
            arr[29] = str.FlowSensorInput2;
            arr[30] = (byte)(str.FlowSensorImpulseLength & 0xFF);
            arr[31] = (byte)(str.FlowSensorImpulseLength >> 8); ;
            arr[32] = (byte)(str.FlowSensorImpulseFirstTime & 0xFF);
            arr[33] = (byte)(str.FlowSensorImpulseFirstTime >> 8);
            arr[34] = (byte)(str.FlowSensorImpulseNextTime & 0xFF);
            arr[35] = (byte)(str.FlowSensorImpulseNextTime >> 8);
            arr[36] = str.ButtonType;
            arr[37] = str.ButtonInput;
            arr[38] = str.ButtonDuration;
            arr[39] = (byte)(str.ImpulseCount & 0xFF);
            arr[40] = (byte)(str.ImpulseCount >> 8);
            arr[41] = (byte)(str.AdjustingFactor & 0xFF);
            arr[42] = (byte)(str.AdjustingFactor >> 8);
            arr[43] = (byte)(str.HatchOpenType);
            arr[44] = (byte)(str.HatchOpenInput);
            arr[45] = (byte)(str.InterfacePanel);
            return arr;
        }

        /// <summary>
        /// Unpacks a record laid out as GetBytes writes it, ignoring offsets 0 and 1. arr needs at
        /// least 48 elements because Dummy is read from offsets 46 and 47; a shorter array makes
        /// the indexing throw IndexOutOfRangeException.
        /// </summary>
        public static ControllerTRK_mechanical_v1_5 FromBytes(byte[] arr)
        {
            ControllerTRK_mechanical_v1_5 str = new ControllerTRK_mechanical_v1_5();


            str.Version = arr[2];
            str.Type = arr[3];
            str.Used = arr[4];
            str.FuelType = arr[5];
            // Each pair is combined low byte first as an int and then cast, and the cast wraps in
            // the default unchecked context. Bytes 0x10 0x27 give 10000, and bytes 0xFF 0xFF give
            // -1 for an Int16 field.
            str.DozeMin = (Int16)(arr[6] + (arr[7] * 256));
            str.DozeMax = (UInt16)(arr[8] + (arr[9] * 256));
            str.VolumeBeforeStop = (Int16)(arr[10] + (arr[11] * 256));
            str.VolumeAfterStart = (Int16)(arr[12] + (arr[13] * 256));
            str.DelayDozeStopAfterPumpOff = arr[14];
            str.StopIfErrorFlowSensor = arr[15];
            str.TimeShowLastDoze = arr[16];
            str.PumpControlOutput = arr[17];
            str.PumpTypeControl = arr[18];
            str.PumpStartDelay = arr[19];
            str.ValveGateType = arr[20];
            str.ValveGateOutput = arr[21];
            str.ValveGateControl = arr[22];
            str.ValveDecreaseType = arr[23];
            str.ValveDecreaseOutput = arr[24];
            str.ValveDecreaseControl = arr[25];
            str.FlowSensorType = arr[26];
            str.FlowSensorCounterType = arr[27];
            str.FlowSensorInput1 = arr[28];
            str.FlowSensorInput2 = arr[29];
            // The impulse length read here is still in tenths; only SetToDataBase divides it by
            // 10.
            str.FlowSensorImpulseLength = (Int16)(arr[30] + (256 * arr[31]));
            str.FlowSensorImpulseFirstTime = (Int16)(arr[32] + (256 * arr[33]));
            str.FlowSensorImpulseNextTime = (Int16)(arr[34] + (256 * arr[35]));
            str.ButtonType = arr[36];
            str.ButtonInput = arr[37];
            str.ButtonDuration = arr[38];
            str.ImpulseCount = (Int16)(arr[39] + (256 * arr[40]));
            str.AdjustingFactor = (Int16)(arr[41] + (arr[42] * 256));
            str.HatchOpenType = (byte)(arr[43]);
            str.HatchOpenInput = (byte)(arr[44]);
            str.InterfacePanel = (byte)(arr[45]);
            // Dummy's two bytes follow InterfacePanel directly, so this is the highest offset
            // FromBytes touches.
            str.Dummy = (Int16)(arr[46] + (256 * arr[47]));

            return str;
        }

    }
}
