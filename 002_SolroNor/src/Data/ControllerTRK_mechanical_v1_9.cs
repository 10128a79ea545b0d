/*
 * Extends the same controller configuration record with a block of SvoyClub connection settings,
 * and converts it to and from a DbTRK_mechanical object and a byte array. Offsets 0 to 45 use the
 * same positions and tenths scaling as ControllerTRK_mechanical_v1_5. Offsets 46 to 110 carry a
 * service point number, two 20-byte ASCII server names with their ports, a fuel type, a price,
 * three single-byte settings and a 32-bit interface setting. SetFromDataBase takes the price as a
 * separate argument instead of reading it from config, and SetToDataBase writes no price back.
 * GetBytes and FromBytes wrap several conversions in try/catch blocks that zero or skip fields,
 * while some other conversions can still throw.
 */
using System;
using System.Linq;
using System.Text;

namespace SolroNor.Data
{
    public struct ControllerTRK_mechanical_v1_9
    {
        public byte Version;
        public byte Type { set; get; }
        public byte Used { set; get; }
        public byte FuelType { get; set; }
        public Int16 DozeMin { get; set; }
        public UInt16 DozeMax {get;set;}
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
        public Int64 CountCnahgeK { get; set; }

        public byte HatchOpenType { get; set; }
        public byte HatchOpenInput { get; set; }
        public byte InterfacePanel { get; set; }

        public Int64 SvoyClubNumberPointService { get; set; }
        /// <summary>
        /// Each server name travels as at most 20 ASCII bytes. GetBytes cuts longer names to 20
        /// bytes. A name of exactly 20 bytes has no terminating zero, and CountCopyFromArray then
        /// falls back to the full 20.
        /// </summary>
        public String SvoyClubServer1 { get; set; }
        public UInt32 SvoyClubPort1 { get; set; }
        public String SvoyClubServer2 { get; set; }
        public UInt32 SvoyClubPort2 { get; set; }
        public Int16 SvoyClubFuelType { get; set; }
        /// <summary>
        /// GetBytes sends a SvoyClubPrice of 0 as -1, so a zero price never appears in the packed
        /// bytes.
        /// </summary>
        public Int32 SvoyClubPrice { get; set; }
        public byte SvoyClubCodeCurrency { get; set; }
        public byte SvoyClubTimeoutConnection { get; set; }
        public byte SvoyClubTimeoutShowError { get; set; }
        public Int32 SvoyClubSettingsIntefaceUser { get; set; }

        /// <summary>
        /// Dummy is written as its low byte at offset 0, while FromBytes reads it from offsets 111
        /// and 112.
        /// </summary>
        public Int16 Dummy;

        /// <summary>
        /// Copies the same settings as ControllerTRK_mechanical_v1_5 and then the SvoyClub block.
        /// SvoyClubPrice is not copied to config.
        /// </summary>
        public void SetToDataBase(DbTRK_mechanical config)
        {
            config.TypeTRK = this.Type;
            config.Used = this.Used;
            config.FuelType = this.FuelType;
            config.DozeMin = this.DozeMin;
            config.DozeMax = this.DozeMax;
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
            // These Convert.ToInt32 calls throw OverflowException, which nothing here catches,
            // when the 64-bit service point number or a port above Int32.MaxValue does not fit in
            // an int.
            config.SvoyClubServicePointNumber = Convert.ToInt32(this.SvoyClubNumberPointService);
            config.SvoyClubServer1 = this.SvoyClubServer1;
            config.SvoyClubServer2 = this.SvoyClubServer2;
            config.SvoyClubPort1 = Convert.ToInt32(this.SvoyClubPort1);
            config.SvoyClubPort2 = Convert.ToInt32(this.SvoyClubPort2);
            config.SvoyClubFuelType = this.SvoyClubFuelType;
            config.SvoyClubCurrency = this.SvoyClubCodeCurrency;
            config.SvoyClubTimeoutConnection = this.SvoyClubTimeoutConnection;
            config.SvoyClubTimeoutShowError = this.SvoyClubTimeoutShowError;
            config.SvoyClubSettingsInterfaceUser = this.SvoyClubSettingsIntefaceUser;
        }

        /// <summary>
        /// Fills the struct from config and the caller's Price, scaling and narrowing the shared
        /// settings as ControllerTRK_mechanical_v1_5 does.
        /// </summary>
        public void SetFromDataBase(DbTRK_mechanical config, Double Price)
        {
            this.Dummy = 0;
            this.Version = 0;
            this.Type = (byte)config.TypeTRK;
            this.Used = (byte)config.Used;

            this.FuelType = (byte)config.FuelType;
            this.DozeMin = (Int16)config.DozeMin;
            this.DozeMax = (UInt16)config.DozeMax;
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

            this.SvoyClubNumberPointService = Convert.ToInt64(config.SvoyClubServicePointNumber);
            this.SvoyClubServer1 = config.SvoyClubServer1;
            // When Convert.ToUInt32 rejects the port, for instance a negative number, the port
            // becomes 0 and the rest of the load continues.
            try
            {
                this.SvoyClubPort1 = Convert.ToUInt32(config.SvoyClubPort1);
            }
            catch
            {
                this.SvoyClubPort1 = 0;
            }
            
            this.SvoyClubServer2 = config.SvoyClubServer2;
            try
            {
                this.SvoyClubPort2 = Convert.ToUInt32(config.SvoyClubPort2);
            }
            catch
            {
                this.SvoyClubPort2 = 0;
            }
            this.SvoyClubFuelType = config.SvoyClubFuelType;
            // Convert.ToInt32 rounds Price to the nearest integer, with halves going to the even
            // neighbour (2.5 gives 2). A Price outside the Int32 range throws OverflowException.
            this.SvoyClubPrice = Convert.ToInt32(Price);
            this.SvoyClubCodeCurrency = config.SvoyClubCurrency;
            this.SvoyClubTimeoutConnection = config.SvoyClubTimeoutConnection;
            this.SvoyClubTimeoutShowError = config.SvoyClubTimeoutShowError;
            this.SvoyClubSettingsIntefaceUser = config.SvoyClubSettingsInterfaceUser;
        }

        /// <summary>
        /// Packs the record into a fixed 112-byte array: offsets 0 to 45 as in
        /// ControllerTRK_mechanical_v1_5, then the SvoyClub block up to offset 110. Offset 111 is
        /// never written and stays 0. The SvoyClub multi-byte values use BitConverter, whose byte
        /// order follows the machine, so they come out low byte first on little-endian hosts,
        /// matching the hand-built 16-bit fields.
        /// </summary>
        public static byte[] GetBytes(ControllerTRK_mechanical_v1_9 str)
        {
            byte[] arr = new byte[112];
            arr[0] = (byte)(str.Dummy & 0xFF);
            arr[1] = 0;
            arr[2] = str.Version;
            arr[3] = str.Type;
            arr[4] = str.Used;
            arr[5] = str.FuelType;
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
            try
            {
                // Convert.ToUInt32 throws for a negative number or one above UInt32.MaxValue. The
                // catch then writes four zero bytes, so an out-of-range service point number is
                // sent as 0.
                byte[] ClubServicePoint = BitConverter.GetBytes(Convert.ToUInt32(str.SvoyClubNumberPointService));
                ClubServicePoint = ClubServicePoint.ToArray();
                arr[46] = ClubServicePoint[0];
                arr[47] = ClubServicePoint[1];
                arr[48] = ClubServicePoint[2];
                arr[49] = ClubServicePoint[3];
            }
            catch
            {
                arr[46] = 0;
                arr[47] = 0;
                arr[48] = 0;
                arr[49] = 0;
            }

            byte[] emptyData;
            byte[] tmpArray;
            // Encoding.ASCII turns non-ASCII characters into '?' and throws ArgumentNullException
            // for a null name, which is not caught here. A short name such as "abc" fills offsets
            // 50 to 52 and leaves 53 to 69 at 0, which FromBytes treats as the end of the string.
            emptyData = Encoding.ASCII.GetBytes(str.SvoyClubServer1);
            Array.Copy(emptyData, 0, arr, 50, Math.Min(emptyData.Length, 20));

            // Because the port is a UInt32, BitConverter always returns exactly four bytes, which
            // fill offsets 70 to 73.
            tmpArray = BitConverter.GetBytes(str.SvoyClubPort1);
            arr[70] = tmpArray[0];
            arr[71] = tmpArray[1];
            arr[72] = tmpArray[2];
            arr[73] = tmpArray[3];

            emptyData = Encoding.ASCII.GetBytes(str.SvoyClubServer2);
            Array.Copy(emptyData, 0, arr, 74, Math.Min(emptyData.Length, 20));

            tmpArray = BitConverter.GetBytes(str.SvoyClubPort2);
            arr[94] = tmpArray[0];
            arr[95] = tmpArray[1];
            arr[96] = tmpArray[2];
            arr[97] = tmpArray[3];

            // Convert.ToUInt16 throws OverflowException for a negative SvoyClubFuelType, and no
            // catch surrounds it. Values from 0 to 32767 pass through unchanged.
            tmpArray = BitConverter.GetBytes(Convert.ToUInt16(str.SvoyClubFuelType));
            tmpArray = tmpArray.ToArray();
            arr[98] = tmpArray[0];
            arr[99] = tmpArray[1];

            // A zero price is replaced by -1, which goes out as FF FF FF FF; any other price is
            // written as it is.
            int defaultPrice = -1;
            tmpArray = str.SvoyClubPrice == 0 ? BitConverter.GetBytes(defaultPrice) : BitConverter.GetBytes(str.SvoyClubPrice);
            tmpArray = tmpArray.ToArray();
            arr[100] = tmpArray[0];
            arr[101] = tmpArray[1];
            arr[102] = tmpArray[2];
            arr[103] = tmpArray[3];

            arr[104] = str.SvoyClubCodeCurrency;
            arr[105] = str.SvoyClubTimeoutConnection;
            arr[106] = str.SvoyClubTimeoutShowError;
            try
            {
                // A negative interface setting makes Convert.ToUInt32 throw, and the catch sends
                // four zero bytes instead.
                byte[] ClubSettingsIntefaceUser = BitConverter.GetBytes(Convert.ToUInt32(str.SvoyClubSettingsIntefaceUser));
                ClubSettingsIntefaceUser = ClubSettingsIntefaceUser.ToArray();
                arr[107] = ClubSettingsIntefaceUser[0];
                arr[108] = ClubSettingsIntefaceUser[1];
                arr[109] = ClubSettingsIntefaceUser[2];
                arr[110] = ClubSettingsIntefaceUser[3];
            }
            catch
            {
                arr[107] = 0;
                arr[108] = 0;
                arr[109] = 0;
                arr[110] = 0;
            }
            return arr;
        }

        /// <summary>
        /// Returns the index of the first zero byte in tmp_array, which is the string length before
        /// the terminator, or default_count when no zero is found. For bytes 61 62 00 it returns 2;
        /// for 20 non-zero bytes it returns default_count.
        /// </summary>
        private static int CountCopyFromArray(int default_count, byte[] tmp_array)
        {
            int count = default_count;
            for (int i = 0; i < tmp_array.Length; i++)
            {
                if (tmp_array[i] == 0)
                {
                    count = i;
                    break;
                }
            }

            return count;
        }

        /// <summary>
        /// Unpacks a record as GetBytes lays it out, reading offsets 0 to 45 outside any try block.
        /// arr must hold at least 113 elements because Dummy is read from offsets 111 and 112;
        /// otherwise the final read throws IndexOutOfRangeException.
        /// </summary>
        public static ControllerTRK_mechanical_v1_9 FromBytes(byte[] arr)
        {
            ControllerTRK_mechanical_v1_9 str = new ControllerTRK_mechanical_v1_9();

            str.Version = arr[2];
            str.Type = arr[3];
            str.Used = arr[4];
            str.FuelType = arr[5];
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

            // The SvoyClub reads share one try block. The first conversion that throws leaves that
            // field and every later one in the block at its default value, 0 or null, and the
            // exception is swallowed.
            try
            {
                // The four bytes are summed as an int: bytes 01 02 00 00 give 1 + 2*256 = 513.
                // When arr[49] is 128 or more, the sum wraps negative and Convert.ToUInt32 throws,
                // so this field and all later fields stay unset.
                str.SvoyClubNumberPointService = Convert.ToUInt32(arr[46] + (arr[47] * 256) + (65536 * arr[48]) + (16777216 * arr[49]));
                byte[] tmp_array = new byte[20];
                Array.Copy(arr, 50, tmp_array, 0, 20);
                // Decoding stops at the first zero byte, or takes all 20 bytes when there is none.
                str.SvoyClubServer1 = Encoding.ASCII.GetString(tmp_array, 0, CountCopyFromArray(20, tmp_array));

                // The same wrap applies here: a port whose top byte is 128 or more makes
                // Convert.ToUInt32 throw and abandons the rest of the block.
                str.SvoyClubPort1 = Convert.ToUInt32(arr[70] + (arr[71] * 256) + (65536 * arr[72]) + (16777216 * arr[73]));
                tmp_array = new byte[20];
                Array.Copy(arr, 74, tmp_array, 0, 20);
                str.SvoyClubServer2 = Encoding.ASCII.GetString(tmp_array, 0, CountCopyFromArray(20, tmp_array));
                str.SvoyClubPort2 = Convert.ToUInt32(arr[94] + (arr[95] * 256) + (65536 * arr[96]) + (16777216 * arr[97]));
                // Convert.ToInt16 throws when the pair exceeds 32767 (FF FF gives 65535), which
                // leaves the price and every setting after it unset.
                str.SvoyClubFuelType = Convert.ToInt16(arr[98] + (arr[99] * 256));
                // Convert.ToInt32 of an int never throws, so the wrapped sum yields signed values:
                // FF FF FF FF gives back -1, the value GetBytes sends for a zero price.
                str.SvoyClubPrice = Convert.ToInt32(arr[100] + (arr[101] * 256) + (65536 * arr[102]) + (16777216 * arr[103]));
                str.SvoyClubCodeCurrency = arr[104];
                str.SvoyClubTimeoutConnection = arr[105];
                str.SvoyClubTimeoutShowError = arr[106];
                // Like the price, this sum wraps instead of throwing, so a setting with the top
                // bit set comes back negative.
                str.SvoyClubSettingsIntefaceUser = Convert.ToInt32(arr[107] + (arr[108] * 256) + (65536 * arr[109]) + (16777216 * arr[110]));   
            }
            catch
            {
                //Нечего проблемами заниматься, считываем всё что приходит
            }
            // Dummy is read after the try block, so the catch does not cover an out-of-range index
            // here.
            str.Dummy = (Int16)(arr[111] + (256 * arr[112]));

            return str;
        }
    }
}
