/*
 * Extends the BLToolkit data context SolroNor.Data.FendevikDB with extra typed tables. Each
 * property calls GetTable<T>() when it is read and returns a queryable Table<T>, so nothing is
 * fetched until a query over it is enumerated; BLToolkit maps T by its own attributes. The
 * properties cover the daily and monthly filling views, price and transaction views, auto-report
 * settings, level meter and tank data, communication, dispensing sync state and two report tables.
 */
using BLToolkit.Data.Linq;
using SolroNor.Data;
using SolroNor.Source.Data;

namespace Fendevik.Reports.FendevikDB
{
    /// <summary>
    /// Доступ к БД для отчётов и синхронизаций: те же таблицы, что у SolroNor.Data.FendevikDB
    /// (Controllers, Fillings, Users, Organizations, LevelMeters, Cars, JournalMessages и др. наследуются),
    /// плюс таблицы под именами, которые используют отчёты.
    /// </summary>
    public class FendevikDBReports : SolroNor.Data.FendevikDB
    {
        public Table<Fendevik.Reports.DataModel.FillingPrice> FillingPrices
        {
            get { return GetTable<Fendevik.Reports.DataModel.FillingPrice>(); }
        }

        /// <summary>
        /// BLToolkit resolves this to the fillings_day view through the class's TableName
        /// attribute; Fillings_months works the same way for fillings_month.
        /// </summary>
        public Table<Fendevik.Reports.DataModel.fillings_day> Fillings_days
        {
            get { return GetTable<Fendevik.Reports.DataModel.fillings_day>(); }
        }

        public Table<Fendevik.Reports.DataModel.fillings_month> Fillings_months
        {
            get { return GetTable<Fendevik.Reports.DataModel.fillings_month>(); }
        }

        public Table<Fendevik.Reports.DataModel.TransactionWithSpent> TransactionWithSpents
        {
            get { return GetTable<Fendevik.Reports.DataModel.TransactionWithSpent>(); }
        }

        public Table<Fendevik.Reports.DataModel.TransactionWithBalance> TransactionWithBalances
        {
            get { return GetTable<Fendevik.Reports.DataModel.TransactionWithBalance>(); }
        }

        public Table<FendevikDbConfigAutoReport> fendevikDbConfigAutoReports
        {
            get { return GetTable<FendevikDbConfigAutoReport>(); }
        }

        public Table<DbLevelMetersData> fendevikLevelMeterData
        {
            get { return GetTable<DbLevelMetersData>(); }
        }

        public Table<DbTankSections> fendevikDBSection
        {
            get { return GetTable<DbTankSections>(); }
        }

        public Table<DbTanks> fendevikDBTanks
        {
            get { return GetTable<DbTanks>(); }
        }

        public Table<FendevikDbCommunication> fendevikDbCommunication
        {
            get { return GetTable<FendevikDbCommunication>(); }
        }

        public Table<FendevikDBFuelDispensingSync> fendevikDBFuelDispensingSyncs
        {
            get { return GetTable<FendevikDBFuelDispensingSync>(); }
        }

        public Table<FendevikDbReportLevelMeters> fendevikDbReportLevelMeter
        {
            get { return GetTable<FendevikDbReportLevelMeters>(); }
        }

        /// <summary>
        /// SyncLimitsUsers.Sync, started from ReportCfgForm.PrepareData when the current report is
        /// ReportLimitsUsers, fills this table for the chosen period and users.
        /// </summary>
        public Table<FendevikDbReportLimitsUsers> fendevikDbReportLimitsUsers
        {
            get { return GetTable<FendevikDbReportLimitsUsers>(); }
        }
    }
}
