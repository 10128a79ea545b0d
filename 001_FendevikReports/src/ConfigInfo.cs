using NLog;

namespace Fendevik.Reports
{
    /// <summary>
    /// Общие параметры отчета и экспорта: подключение к БД, организация, пользователь, заголовок.
    /// Report наследует их, XmlExportManager передает их форме настройки как CurrentReport.
    /// </summary>
    public class ConfigInfo
    {
        public static Logger Log = LogManager.GetCurrentClassLogger();

        public string ConnectionString { get; set; }
        public DataAccessManager.DBTypes DBType { get; set; }
        public long? OrgId { get; set; }
        public long? UserId { get; set; }
        public string ReportName { get; set; }
        public string HeaderImageFile { get; set; }
    }
}
