using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace Fendevik.Reports.FendevikDB
{
    /// <summary>
    /// Строка отчёта "Лимиты пользователей": остатки дневного и месячного лимита после заправки.
    /// Таблицу заполняет SyncLimitsUsers.Sync перед построением отчёта.
    /// </summary>
    [TableName("report_limits_users")]
    public class FendevikDbReportLimitsUsers
    {
        [MapField("id"), PrimaryKey, NonUpdatable]
        public long Id { get; set; }

        [MapField("id_filling"), NotNull]
        public long IdFilling { get; set; }

        [MapField("ost_day_limit"), NotNull]
        public double OstDayLimit { get; set; }

        [MapField("ost_month_limit"), NotNull]
        public double OstMonthLimit { get; set; }
    }
}
