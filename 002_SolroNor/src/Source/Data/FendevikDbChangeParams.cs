using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Source.Data
{
    /// <summary>
    /// One pending parameter change for a controller, flagged by Applied until the change takes
    /// effect.
    /// </summary>
    [TableName("changes")]
    public class FendevikDbChangeParams
    {
        /// <summary>
        /// Database-generated key, never written back on update.
        /// </summary>
        [MapField("id")]
        [PrimaryKey, NonUpdatable]
        public long Id { get; set; }

        /// <summary>
        /// id контроллера
        /// </summary>
        [MapField("id_controller"), NotNull]
        public long IdController { get; set; }

        /// <summary>
        /// Дата изменения
        /// </summary>
        [MapField("date_time"), NotNull]
        public long DateTimeChange { get; set; }

        /// <summary>
        /// Тип изменений (свой для каждого контроллера)
        /// 1 - восстановить (коэффициенты)
        /// </summary>
        [MapField("changes_type"), NotNull]
        public long ChangesType { get; set; }

        /// <summary>
        /// 0 - Параметр не применен
        /// 1 - Параметр применен
        /// </summary>
        [MapField("applied"), NotNull]
        public long Applied { get; set; }

        /// <summary>
        /// Не применен - 0
        /// </summary>
        public const int ParamNotApplied = 0;

        /// <summary>
        /// Применен - 1
        /// </summary>
        public const int ParamApplied = 1;

        /// <summary>
        /// Изменение параметров - 1
        /// </summary>
        public const int ChangesTypeK = 1;
    }
}
