/*
 * Holds the settings of one mechanical TRK channel as a packed struct whose raw bytes are
 * exchanged with a controller, and maps them to and from a DbTRK_mechanical record. Going out,
 * SetFromDataBase fills the struct from the record and GetBytes turns it into a byte array. Coming
 * in, FromBytes rebuilds the struct from such an array and SetToDataBase writes its values back
 * into the record. A few fields are kept in tenths on the struct side and as doubles in the
 * record, so both copy methods scale them by 10.
 */
using BLToolkit.DataAccess;
using System;
using System.Runtime.InteropServices;

namespace SolroNor.Data
{
    /// <summary>
    /// Pack = 1 places every field, including the hidden backing field of each auto-property, in
    /// declaration order with no padding, for a total of 51 bytes. Adding, removing, reordering or
    /// retyping any member changes the offsets that GetBytes and FromBytes rely on.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ControllerTRK_mechanical_v1_0
    {
        /// <summary>
        /// Dummy fills the first two bytes of the image. It is zeroed in SetFromDataBase and never
        /// written to the record.
        /// </summary>
        public short Dummy;
        /// <summary>
        /// Version is also zeroed in SetFromDataBase and is not stored in the record.
        /// </summary>
        public byte Version;

        /// <summary>
        /// Тип механічного ТРК
        /// 0 - нема
        /// 1 - Механічний
        /// </summary>
        public byte Type { get; set; }
        /// <summary>
        /// Дозування
        /// 0 - Відключено
        /// 1 - Активно
        /// </summary>
        public byte Used { get; set; }
        /// <summary>
        /// 0 - бензин
        /// 1 - дизель
        /// 2 - газ
        /// </summary>
        public byte FuelType { get; set; }

        public short DozeMin { get; set; }

        /// <summary>
        /// Unlike DozeMin, this is unsigned, so values from 0 to 65535 fit.
        /// </summary>
        public ushort DozeMax { get; set; }

        /// <summary>
        /// Kept in tenths. A record value of 1.5 is stored here as 15, and SetToDataBase turns it
        /// back into 1.5.
        /// </summary>
        public short VolumeBeforeStop { get; set; }
        public short VolumeAfterStart { get; set; }

        public byte DelayDozeStopAfterPumpOff { get; set; }
        /// <summary>
        /// 0-нет
        /// 1-все остановить
        /// 2-выдать оплаченное
        /// </summary>
        public byte StopIfErrorFlowSensor { get; set; }
        public byte TimeShowLastDoze { get; set; }

        /// <summary>
        /// Номер дискретного выхода дозатора: 29-16.
        /// </summary>
        public byte PumpControlOutput { get; set; }
        public byte PumpTypeControl { get; set; }
        public byte PumpStartDelay { get; set; }


        /// <summary>
        /// Тип дискретного выхода: 0 bi-stable or 1 - mono-stable.
        /// </summary>
        public byte ValveGateType { get; set; }
        /// <summary>
        /// Номер Дискретного выхода: 29-16.
        /// </summary>
        public byte ValveGateOutput { get; set; }
        /// <summary>
        /// Длительность импульса при смене состояния клапана, намбер, 100 ms.
        /// </summary>
        public byte ValveGateControl { get; set; }


        /// <summary>
        /// Тип дискретного выхода: 0 bi-stable or 1 - mono-stable.
        /// </summary>
        public byte ValveDecreaseType { get; set; }
        /// <summary>
        /// Номер Дискретного выхода: 29-16.
        /// </summary>
        public byte ValveDecreaseOutput { get; set; }
        /// <summary>
        /// Длительность импульса при смене состояния клапана, намбер, 100 ms.
        /// </summary>
        public byte ValveDecreaseControl { get; set; }


        /// <summary>
        /// Тип расходомера.
        /// 0 - ничего.
        /// 1 - Шариковый.
        /// 2 - Овальный.
        /// 3 - Аналоговый расходомер.
        /// 4,5,6,... - Бабочка
        /// </summary>
        public byte FlowSensorType { get; set; }
        public byte FlowSensorCounterType { get; set; }

        /// <summary>
        /// 0 - не используется
        /// </summary>
        public byte FlowSensorInput1 { get; set; }
        /// <summary>
        /// 0 - не используется
        /// </summary>
        public byte FlowSensorInput2 { get; set; }
        /// <summary>
        /// Kept in tenths like the volume fields. FlowSensorImpulseFirstTime and
        /// FlowSensorImpulseNextTime below are not scaled.
        /// </summary>
        public short FlowSensorImpulseLength { get; set; }
        public short FlowSensorImpulseFirstTime { get; set; }
        public short FlowSensorImpulseNextTime { get; set; }

        /// <summary>
        /// 0 - no use.
        /// 1 - Type geidush.
        /// 2 - Type wayne.
        /// </summary>
        public sbyte ButtonType { get; set; }
        /// <summary>
        /// Дискретный вход.
        /// 0 - отключено.
        /// </summary>
        public sbyte ButtonInput { get; set; }
        /// <summary>
        /// Длительность за которую определяется нажатие кнопки.
        /// Значения от 1 до 100. где значение*100=количество ms.
        /// </summary>
        public sbyte ButtonDuration { get; set; }

        /// <summary>
        /// Количество импульсов на литр, а также его можно посчитать. 
        /// Если получилось гладкое число, то тогда записать.
        /// Если дробное или бесконечное то записать 1000.
        /// </summary>
        public short ImpulseCount { get; set; }
        /// <summary>
        /// Процент коррекции расходомера.
        /// 100 = 100%
        /// </summary>
        public short AdjustingFactor { get; set; }

        /// <summary>
        /// Чтобы знать сколько раз расходомер выключался и включался, для инкассации.
        /// </summary>
        public long CountCnahgeK { get; set; }

        /// <summary>
        /// Copies each setting into the record, except Dummy, Version and CountCnahgeK. The
        /// tenths-scaled fields are divided by 10 on the way.
        /// </summary>
        public void SetToDataBase(DbTRK_mechanical config)
        {
            config.TypeTRK = Type;
            config.Used = Used;
            config.FuelType = FuelType;
            config.DozeMin = DozeMin;
            config.DozeMax = DozeMax;
            // Casting to double before dividing keeps the fraction. Integer division would turn 25
            // into 2 instead of 2.5.
            config.VolumeBeforeStop = (double)VolumeBeforeStop / 10;
            config.VolumeAfterStart = (double)VolumeAfterStart / 10;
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
            config.FlowSensorImpulseLength = (double)FlowSensorImpulseLength / 10;
            // Copied as is, without the tenths scaling applied to FlowSensorImpulseLength.
            config.FlowSensorImpulseFirstTime = FlowSensorImpulseFirstTime;
            config.FlowSensorImpulseNextTime = FlowSensorImpulseNextTime;
            config.ButtonType = ButtonType;
            config.ButtonInput = ButtonInput;
            config.ButtonDuration = ButtonDuration;
            // ImpulseCount and AdjustingFactor are copied unscaled, so an AdjustingFactor of 100
            // stays 100.
            config.ImpulseCount = ImpulseCount;
            config.AdjustingFactor = AdjustingFactor;
        }
        /// <summary>
        /// Inverse of SetToDataBase. It narrows each record value with a cast, so values must
        /// already fit the target type. CountCnahgeK is not assigned here and keeps whatever value
        /// the struct already had, which is zero for a new struct.
        /// </summary>
        public void SetFromDataBase(DbTRK_mechanical config)
        {
            Dummy = 0;
            Version = 0;
            Type = (byte)config.TypeTRK;
            Used = (byte)config.Used;
            FuelType = (byte)config.FuelType;
            DozeMin = (short)config.DozeMin;
            DozeMax = (ushort)config.DozeMax;
            // Multiplying by 10 and then casting to short drops anything below a tenth, toward
            // zero. For example, 2.57 becomes 25.7 and then 25, and -2.57 becomes -25.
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
            // Same tenths scaling and truncation as the volume fields.
            FlowSensorImpulseLength = (short)(config.FlowSensorImpulseLength * 10);
            FlowSensorImpulseFirstTime = (short)(config.FlowSensorImpulseFirstTime);
            FlowSensorImpulseNextTime = (short)(config.FlowSensorImpulseNextTime);
            ButtonType = (sbyte)config.ButtonType;
            ButtonInput = (sbyte)config.ButtonInput;
            ButtonDuration = (sbyte)config.ButtonDuration;
            ImpulseCount = (short)(config.ImpulseCount);
            AdjustingFactor = (short)(config.AdjustingFactor);
        }

        /// <summary>
        /// Serializes the struct by marshalling it into a temporary unmanaged buffer of
        /// Marshal.SizeOf bytes. The buffer is then copied into a new managed array of that length,
        /// so the result always has the full struct size.
        /// </summary>
        public static byte[] GetBytes(ControllerTRK_mechanical_v1_0 str)
        {
            // Marshal.SizeOf follows the sequential Pack = 1 layout, so this is the sum of the
            // field sizes with no padding.
            int size = Marshal.SizeOf(str);
            byte[] arr = new byte[size];
            IntPtr ptr = Marshal.AllocHGlobal(size);

            Marshal.StructureToPtr(str, ptr, true);
            Marshal.Copy(ptr, arr, 0, size);
            // The unmanaged buffer is released only after its contents have been copied into arr.
            Marshal.FreeHGlobal(ptr);
            return arr;
        }

        /// <summary>
        /// Rebuilds a struct from raw bytes. arr must hold at least Marshal.SizeOf bytes, otherwise
        /// Marshal.Copy throws. Only the first Marshal.SizeOf bytes are read, and any bytes after
        /// them are ignored.
        /// </summary>
        public static ControllerTRK_mechanical_v1_0 FromBytes(byte[] arr)
        {
            // This instance only supplies the size and runtime type. Its values are replaced by
            // the result of PtrToStructure.
            ControllerTRK_mechanical_v1_0 str = new ControllerTRK_mechanical_v1_0();

            int size = Marshal.SizeOf(str);
            IntPtr ptr = Marshal.AllocHGlobal(size);

            Marshal.Copy(arr, 0, ptr, size);

            // PtrToStructure returns a boxed object, and the cast unboxes it back into the struct.
            str = (ControllerTRK_mechanical_v1_0)Marshal.PtrToStructure(ptr, str.GetType());
            Marshal.FreeHGlobal(ptr);

            return str;
        }
    }
}
