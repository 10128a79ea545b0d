/*
 * Decodes a 48-byte journal record of level meter readings into a display line and a
 * DbLevelMetersData row. The record is the one-byte index, the 37-byte LevelMeterData_v2 and 10
 * reserve bytes, packed without padding. Parsing and ParsingAutoSave differ only in the DataFrom
 * code they pass to ToText, and both pass user 0 because this record has no user field.
 * MessageLevelMeter_v2_1 also calls ToText, passing its own user ID.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Показания уровнемера в журнале (сообщения 01-06 автосохранение и 03-04 отчет датчика уровня,
    /// 48 байт с 2-го байта данных): номер уровнемера на контроллере, запись как в ответе 17.1
    /// (LevelMeterData_v2), резерв.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MessageLevelMeter_v2
    {
        public Byte Index;
        public LevelMeterData_v2 Data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)] public Byte[] Reserv;

        /// <summary>
        /// Expects at least 48 bytes. The array is pinned only while the marshaler copies it into
        /// the struct.
        /// </summary>
        public static MessageLevelMeter_v2 FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (MessageLevelMeter_v2)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(MessageLevelMeter_v2));
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// Отчет датчика уровня при отпуске топлива (DataFrom = 2)
        /// </summary>
        public String Parsing(FendevikDB db, Int64 date, Int64 idController, out DbLevelMetersData levelMeterData)
        {
            return ToText(db, Data, Index, 0, 2, date, idController, out levelMeterData);
        }

        /// <summary>
        /// Автосохранение (DataFrom = 1)
        /// </summary>
        public String ParsingAutoSave(FendevikDB db, Int64 date, Int64 idController, out DbLevelMetersData levelMeterData)
        {
            return ToText(db, Data, Index, 0, 1, date, idController, out levelMeterData);
        }

        /// <summary>
        /// Показания в строку журнала и в запись level_meters_data. Без db (только показ) IdLevelMeter
        /// не ищется; с db - по номеру уровнемера на контроллере (0, если уровнемера нет в базе).
        /// </summary>
        internal static String ToText(FendevikDB db, LevelMeterData_v2 data, Byte index, Int64 idUser, Int64 dataFrom, Int64 date, Int64 idController, out DbLevelMetersData levelMeterData)
        {
            // The nullable view supplies only the validity flags and the text. The row stores the
            // raw Single values even when their bit is clear.
            LevelMeterData_v2_1 v = LevelMeterData_v2_1.FromV1(data);
            levelMeterData = new DbLevelMetersData
            {
                IdController = idController,
                IdUser = idUser,
                DateMeasure = date,
                IndexOnController = index,
                DataFrom = dataFrom,
                Level = data.Level, LevelValid = v.Level.HasValue,
                Temperature = data.Temperature, TemperatureValid = v.Temperature.HasValue,
                Fill = data.Fill, FillValid = v.Fill.HasValue,
                AllVolume = data.AllVolume, AllVolumeValid = v.AllVolume.HasValue,
                Mass = data.Mass, MassValid = v.Mass.HasValue,
                Density = data.Density, DensityValid = v.Density.HasValue,
                FuelVolume = data.FuelVolume, FuelVolumeValid = v.FuelVolume.HasValue,
                LevelWater = data.WaterLevel, LevelWaterValid = v.WaterLevel.HasValue,
                LevelCritical = data.CriticalLevel, LevelCriticalValid = true,
            };
            // Without db, the row keeps its default IdLevelMeter. With db, the meter is matched by
            // controller ID and index, and the first match wins.
            if (db != null)
            {
                DbLevelMeters levelMeter = db.LevelMeters.Where(c => c.IdController == idController && c.IndexOnController == index).FirstOrDefault();
                if (levelMeter != null)
                    levelMeterData.IdLevelMeter = levelMeter.Id;
            }

            StringBuilder sb = new StringBuilder();
            // Index is zero-based in the record but shown one-based, so index 2 prints as [3].
            sb.AppendFormat(" [{0}]", index + 1);
            // Only values present in the mask are printed, with at most two decimals. For example,
            // Valid = 0x03, Level 1500 and Temperature 21.37 give " [3] Level: 1500 Temperature:
            // 21.37".
            Action<String, Double?> add = (name, value) => { if (value.HasValue) sb.AppendFormat(" {0}: {1:0.##}", name, value.Value); };
            add("Level", v.Level);
            add("Temperature", v.Temperature);
            add("Fill", v.Fill);
            add("Volume", v.AllVolume);
            add("Mass", v.Mass);
            add("Density", v.Density);
            add("Fuel volume", v.FuelVolume);
            add("Water level", v.WaterLevel);
            // A zero critical code is left out of the text, although the row always marks it as
            // valid.
            if (data.CriticalLevel != 0)
                sb.AppendFormat(" Critical: {0}", data.CriticalLevel);
            sb.Append(Environment.NewLine);
            return sb.ToString();
        }
    }
}
