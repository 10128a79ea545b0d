namespace SolroNor.Data
{
    using BLToolkit.DataAccess;
    using BLToolkit.Mapping;
    using System.ComponentModel;

    /// <summary>
    /// Параметры принтера
    /// </summary>
    [TableName("controller_printer")]
    public class FendevikDbPrinter
    {
        /// <summary>
        /// Clone returns object, so callers must cast the result back to FendevikDbPrinter.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone makes a shallow copy: every long and string field is copied as it
            // stands, and strings are immutable, so a clone can be edited without touching the
            // source. Id is copied too, so a clone still holds the same primary key until Id is
            // reset.
            return base.MemberwiseClone();
        }

        public FendevikDbPrinter()
        {
            // Id is left at 0; it is NonUpdatable and is never written on update.
            this.IdController = 0;
            this.Type = 0;
            // The string columns are mapped NotNull, so a new record starts with empty strings
            // rather than null.
            this.Header1 = string.Empty;
            this.Header2 = string.Empty;
            this.Footer = string.Empty;
            this.Param1 = 0;
            this.Param2 = 0;
            this.Param3 = 0;
            this.Param4 = 0;
        }

        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey]
        [NonUpdatable]
        [MapField("id")]
        [DisplayName("ID")]
        public long Id { get; set; }

        /// <summary>
        /// ID контроллера
        /// </summary>
        [NotNull]
        [MapField("id_controller")]
        public long IdController { get; set; }

        /// <summary>
        /// Тип принтера
        /// </summary>
        [NotNull]
        [MapField("type")]
        public long Type { get; set; }

        /// <summary>
        /// Заголовок 1
        /// </summary>
        [NotNull]
        [MapField("header1")]
        public string Header1 { get; set; }

        /// <summary>
        /// Заголовок 2
        /// </summary>
        [NotNull]
        [MapField("header2")]
        public string Header2 { get; set; }

        /// <summary>
        /// Подвал
        /// </summary>
        [NotNull]
        [MapField("footer")]
        public string Footer { get; set; }

        /// <summary>
        /// Параметр 1
        /// </summary>
        [NotNull]
        [MapField("param1")]
        public long Param1 { get; set; }

        /// <summary>
        /// Параметр 2
        /// </summary>
        [NotNull]
        [MapField("param2")]
        public long Param2 { get; set; }

        /// <summary>
        /// Параметр 3
        /// </summary>
        [NotNull]
        [MapField("param3")]
        public long Param3 { get; set; }

        /// <summary>
        /// Параметр 4
        /// </summary>
        [NotNull]
        [MapField("param4")]
        public long Param4 { get; set; }
    }
}
