using BLToolkit.DataAccess;
using BLToolkit.Mapping;
using System.ComponentModel;

namespace SolroNor.Source.Data
{
    /// <summary>
    /// Отчёт по уровнемерам
    /// </summary>
    [TableName("level_meters_report")]
    public class FendevikDbReportLevelMeters
    {
        /// <summary>
        /// Database key, excluded from updates.
        /// </summary>
        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        /// <summary>
        /// NotNull, like every column here except id_car.
        /// </summary>
        [MapField("id_controller"), NotNull]
        public long IdController { get; set; }

        /// <summary>
        /// ID пользователя (отчёт)
        /// </summary>
        [MapField("id_user"), NotNull]
        public long IdUser { get; set; }

        /// <summary>
        /// ID автомобиля
        /// </summary>
        [MapField("id_car"), NullValue(0L)]
        public long IdCar { get; set; }

        /// <summary>
        /// Вид топлива
        /// </summary>
        [MapField("id_fuel"), NotNull]
        public long IdFuel { get; set; }

        /// <summary>
        /// Дата заправки (дата чтения отчёта)
        /// </summary>
        [MapField("date_time"), NotNull]
        public long dateTime { get; set; }

        /// <summary>
        /// Литры заправки
        /// </summary>
        [MapField("litre"), NotNull]
        public double Litre { get; set; }

        /// <summary>
        /// До заправки ДУТа
        /// </summary>
        [MapField("to_level_meter_data"), NotNull]
        public double ToLevelMeters { get; set; }

        /// <summary>
        /// После заправки ДУТа
        /// </summary>
        [MapField("after_level_meter_data"), NotNull]
        public double AfterLevelMeters { get; set; }

        /// <summary>
        /// Показания уровнемера после заправки - то же, что AfterLevelMeters (имя из синхронизации отчётов).
        /// </summary>
        [MapIgnore]
        public double LaterLevelMeters
        {
            get { return AfterLevelMeters; }
            set { AfterLevelMeters = value; }
        }

        [MapField("sleeve"), NotNull]
        public int Sleeve { get; set; }

        /// <summary>
        /// Разница до и после заправки ДУТа
        /// </summary>
        [MapField("raz"), NotNull]
        public double Raz { get; set; }
    }
}
