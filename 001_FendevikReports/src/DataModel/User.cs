/*
 * Maps public.users rows: full name, daily and monthly limits, deleted flag, organization and the
 * visible_all_controllers flag. Checked is kept in memory, and DeletedStr is computed for display.
 */
namespace Fendevik.Reports.DataModel
{
    /// <summary>
    /// Пользователь для отчётов (таблица users). Checked - отметка в списке выбора.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("users", Schema = "public")]
    public class User
    {
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public bool Checked { get; set; }

        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("id")]
        public long Id { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("full_name")]
        public string FullName { get; set; }

        /// <summary>
        /// These limits are int, while Car keeps its day_limit and month_limit as long.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("day_limit")]
        public int DayLimit { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("month_limit")]
        public int MonthLimit { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("deleted")]
        public long Deleted { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("id_org")]
        public long IdOrg { get; set; }

        /// <summary>
        /// Read as an int from the column rather than as a bool.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("visible_all_controllers")]
        public int VisibleAllControllers { get; set; }

        /// <summary>
        /// "X" у удалённого пользователя (Deleted = 0), иначе пустая строка
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string DeletedStr
        {
            // Only the exact value 0 yields "X"; 1 or any other value gives an empty string.
            get { return Deleted == 0 ? "X" : ""; }
        }
    }
}
