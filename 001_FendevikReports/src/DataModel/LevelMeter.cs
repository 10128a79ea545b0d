/*
 * Maps one reading from public.level_meters_data: the controller and user it belongs to, when it
 * was taken, whether the level is valid, and the density.
 */
namespace Fendevik.Reports.DataModel
{
    /// <summary>
    /// Показание уровнемера (таблица level_meters_data); время в ticks.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("level_meters_data", Schema = "public")]
    public class LevelMeter
    {
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("id")]
        public long Id { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("id_controller")]
        public long IdController { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("id_user")]
        public long IdUser { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("date_time")]
        public long DateMeasure { get; set; }

        /// <summary>
        /// A reading whose level is invalid is still loaded; only this flag marks it, so any
        /// filtering is left to the code that reads it.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("level_valid")]
        public bool LevelValid { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("density")]
        public float Density { get; set; }
    }
}
