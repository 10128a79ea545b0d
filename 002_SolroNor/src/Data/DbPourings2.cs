/*
 * Maps one row of the pourings2 table, a fuel receipt built from controller log messages. Its
 * columns repeat DbPourings one for one, so code that moves values between the two can copy them
 * field by field. The extra columns hold an invoice volume delta and a real volume, the dipstick
 * readings at start and end with the volume difference between them, edit markers, a readiness
 * flag and the time of the first log message. A receipt may be stored before it is complete, which
 * is what the readiness flag tells apart.
 */
using System;
using System.ComponentModel;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
    /// <summary>
    /// Приход топлива в секцию резервуара по журналу контроллера (накладная, замеры до и после).
    /// </summary>
    [TableName("pourings2")]
    public class DbPourings2
    {
        /// <summary>
        /// Id is the key and is kept out of updates, as in DbPourings.
        /// </summary>
        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapField("id_section"), NotNull]
        public long IdSection { get; set; }

        [MapField("operation_type"), NotNull]
        public long OperationType { get; set; }

        /// <summary>
        /// Время операции в ticks
        /// </summary>
        [MapField("date_time"), NotNull]
        public long DateTimeOperation { get; set; }

        [MapField("id_user"), NotNull]
        public long IdUser { get; set; }

        /// <summary>
        /// The operation codes are plain long values, and the class does not check them.
        /// </summary>
        [MapField("operation_source"), NotNull]
        public long OperationSource { get; set; }

        [MapField("operation_location"), NotNull]
        public long OperationLocation { get; set; }

        /// <summary>
        /// Номер ТТН
        /// </summary>
        [MapField("invoice_number")]
        public string InvoiceNumber { get; set; }

        /// <summary>
        /// InvoiceDateTime, StartDateTime and EndDateTime are long, like the tick-count
        /// DateTimeOperation above.
        /// </summary>
        [MapField("invoice_date_time"), NotNull]
        public long InvoiceDateTime { get; set; }

        [MapField("invoice_volume"), NotNull]
        public double InvoiceVolume { get; set; }

        [MapField("invoice_density"), NotNull]
        public double InvoiceDensity { get; set; }

        [MapField("invoice_temperature"), NotNull]
        public double InvoiceTemperature { get; set; }

        [MapField("invoice_mass"), NotNull]
        public double InvoiceMass { get; set; }

        [MapField("start_date_time"), NotNull]
        public long StartDateTime { get; set; }

        [MapField("start_level"), NotNull]
        public double StartLevel { get; set; }

        [MapField("start_volume"), NotNull]
        public double StartVolume { get; set; }

        [MapField("start_density"), NotNull]
        public double StartDensity { get; set; }

        [MapField("start_temperature"), NotNull]
        public double StartTemperature { get; set; }

        [MapField("end_date_time"), NotNull]
        public long EndDateTime { get; set; }

        [MapField("end_level"), NotNull]
        public double EndLevel { get; set; }

        [MapField("end_volume"), NotNull]
        public double EndVolume { get; set; }

        [MapField("end_density"), NotNull]
        public double EndDensity { get; set; }

        [MapField("end_temperature"), NotNull]
        public double EndTemperature { get; set; }

        /// <summary>
        /// As in DbPourings, the two truck text columns may be null while every numeric column is
        /// required.
        /// </summary>
        [MapField("tank_truck_info")]
        public string TankTruckInfo { get; set; }

        [MapField("tank_truck_driver")]
        public string TankTruckDriver { get; set; }

        [MapField("tank_truck_full_volume"), NotNull]
        public double TankTruckFullVolume { get; set; }

        [MapField("tank_truck_volume"), NotNull]
        public double TankTruckVolume { get; set; }

        [MapField("tank_truck_density"), NotNull]
        public double TankTruckDensity { get; set; }

        [MapField("fact_litre"), NotNull]
        public double FactLitre { get; set; }

        [MapField("fact_kg"), NotNull]
        public double FactKg { get; set; }

        [MapField("fact_density"), NotNull]
        public double FactDensity { get; set; }

        /// <summary>
        /// Время корректировки в ticks
        /// </summary>
        [MapField("date_time_corection"), NotNull]
        public long DateTimeCorrection { get; set; }

        [MapField("price"), NotNull]
        public double Price { get; set; }

        /// <summary>
        /// InvoiceVolumeDelta and InvoiceVolumeReal sit beside InvoiceVolume without replacing it,
        /// so the invoice value as issued stays in the row.
        /// </summary>
        [MapField("invoice_volume_delta"), NotNull]
        public double InvoiceVolumeDelta { get; set; }

        [MapField("invoice_volume_real"), NotNull]
        public double InvoiceVolumeReal { get; set; }

        /// <summary>
        /// The dipstick readings give a manual start and end measure next to the StartLevel and
        /// EndLevel columns, with their volume difference in MetreStickDeltaVolume.
        /// </summary>
        [MapField("metre_stick_start"), NotNull]
        public double MetreStickStart { get; set; }

        [MapField("metre_stick_end"), NotNull]
        public double MetreStickEnd { get; set; }

        [MapField("metre_stick_delta_volume"), NotNull]
        public double MetreStickDeltaVolume { get; set; }

        /// <summary>
        /// EditInvoiceMass is an int code, not a bool, so it can hold more than two states.
        /// </summary>
        [MapField("edit_invoice_mass"), NotNull]
        public int EditInvoiceMass { get; set; }

        /// <summary>
        /// FirstEdit is mapped as a bool column, unlike the int flags around it.
        /// </summary>
        [MapField("first_edit"), NotNull]
        public bool FirstEdit { get; set; }

        /// <summary>
        /// 1 - приход завершён (есть замеры до и после)
        /// </summary>
        [MapField("pouring_ready"), NotNull]
        public int ArrivalReady { get; set; }

        /// <summary>
        /// Время первого сообщения прихода из журнала
        /// </summary>
        [MapField("date_first"), NotNull]
        public long DateFirst { get; set; }
    }
}
