/*
 * Turns the raw level meter record into nullable values. Each of the eight readings is kept only
 * when its bit in the Valid mask is set, and CriticalLevel is copied regardless of the mask.
 */
using System;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Данные уровнемера для программы (из записи LevelMeterData_v2 ответа 17.1): значения,
    /// отмеченные в маске Valid (бит i - i-е значение по порядку), иначе null.
    /// </summary>
    public class LevelMeterData_v2_1
    {
        public Double? Level;
        public Double? Temperature;
        public Double? Fill;
        public Double? AllVolume;
        public Double? Mass;
        public Double? Density;
        public Double? FuelVolume;
        public Double? WaterLevel;
        public UInt32 CriticalLevel;

        public static LevelMeterData_v2_1 FromV1(LevelMeterData_v2 data)
        {
            // Tests one bit per field. For example, Valid = 0x05 (binary 101) keeps Level and Fill
            // and leaves the other six null. A kept Single is widened to Double.
            Func<Int32, Single, Double?> v = (bit, value) => ((data.Valid >> bit) & 1) == 1 ? (Double?)value : null;
            return new LevelMeterData_v2_1
            {
                Level = v(0, data.Level),
                Temperature = v(1, data.Temperature),
                Fill = v(2, data.Fill),
                AllVolume = v(3, data.AllVolume),
                Mass = v(4, data.Mass),
                Density = v(5, data.Density),
                FuelVolume = v(6, data.FuelVolume),
                WaterLevel = v(7, data.WaterLevel),
                CriticalLevel = data.CriticalLevel
            };
        }
    }
}
