/*
 * Maps only the id and measurement_units columns of public.fuels_type; the unit code is a plain
 * int, and nothing here restricts it to the two listed values.
 */
namespace Fendevik.Reports.DataModel
{
    /// <summary>
    /// Тип топлива (таблица fuels_type): 0 - литры, 1 - килограммы.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("fuels_type", Schema = "public")]
    public class FuelsType
    {
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("id")]
        public long Id { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("measurement_units")]
        public int MeasurementUnits { get; set; }
    }
}
