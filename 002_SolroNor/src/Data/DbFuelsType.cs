/*
 * Maps a fuels_type row through BLToolkit and adds helpers that each open their own FendevikDB
 * connection. GetMeasurementUnits turns a unit number into a header text. GetDefaultPrice picks
 * one organization-0 price row for this type. SetUpdateId moves an existing row to the current Id
 * and writes every mapped field.
 */
using System;
using System.ComponentModel;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;
using System.Linq;
using SolroNor.Source.Data;

namespace SolroNor.Data
{
    /// <summary>
    /// Тип топлива. MeasurementUnits: 0 - литры, 1 - килограммы.
    /// </summary>
    [TableName("fuels_type")]
    public class DbFuelsType
    {
        public DbFuelsType()
        {
            // Empty strings instead of null, so a new instance can be inserted into the NotNull
            // name columns.
            ShortName = string.Empty;
            LongName = string.Empty;
            UseInApp = true;
        }

        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapField("short_name"), NotNull]
        public string ShortName { get; set; }

        [MapField("long_name"), NotNull]
        public string LongName { get; set; }

        [MapField("measurement_units"), NotNull]
        public int MeasurementUnits { get; set; }

        [MapField("extern_code"), NotNull]
        public int ExternCode { get; set; }

        /// <summary>
        /// Показывать в списках программы
        /// </summary>
        [MapField("use_in_app"), NotNull]
        public bool UseInApp { get; set; }

        /// <summary>
        /// Название единиц измерения по их номеру
        /// </summary>
        public static string GetMeasurementUnits(long units)
        {
            // Any value other than 1 gives the litres header, including 0 and unknown codes; for
            // example, units 2 yields litres.
            return units == 1 ? DataHeaders.kilos : DataHeaders.litres;
        }

        /// <summary>
        /// Действующая цена по умолчанию (организация 0): последняя по дате неудалённая. null - если цены нет.
        /// </summary>
        public FendevikDbFuelPrices GetDefaultPrice()
        {
            using (var db = new FendevikDB())
            {
                // The newest DateAdd wins, and on equal DateAdd the higher Id breaks the tie.
                // FirstOrDefault gives null when no row matches.
                return (from p in db.FuelPrices
                        where p.IdFuelType == Id && p.IdOrg == 0 && p.IsDeleted != 0
                        orderby p.DateAdd descending, p.Id descending
                        select p).FirstOrDefault();
            }
        }

        /// <summary>
        /// Меняет ключ записи: строке с Id = oldId даёт текущий Id и текущие значения полей.
        /// </summary>
        public void SetUpdateId(long oldId)
        {
            // Equal ids mean no key change, so no UPDATE is sent.
            if (oldId == Id)
                return;
            using (var db = new FendevikDB())
            {
                // Null names are sent as empty strings for the NotNull columns. If no row has
                // oldId, the UPDATE changes nothing and raises no error.
                db.SetCommand("UPDATE fuels_type SET id = @id, short_name = @short_name, long_name = @long_name, measurement_units = @units, " +
                              "extern_code = @extern_code, use_in_app = @use_in_app WHERE id = @old_id",
                    db.Parameter("@id", Id), db.Parameter("@short_name", ShortName ?? string.Empty), db.Parameter("@long_name", LongName ?? string.Empty),
                    db.Parameter("@units", MeasurementUnits), db.Parameter("@extern_code", ExternCode), db.Parameter("@use_in_app", UseInApp),
                    db.Parameter("@old_id", oldId)).ExecuteNonQuery();
            }
        }
    }
}
