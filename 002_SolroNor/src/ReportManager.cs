/*
 * Opens report viewers and produces PDF report files from the application's database, and routes
 * Telegram report requests to those PDF exports. Each Show method passes a new report object to
 * ShowReport. ShowReport checks the database with TryConnection, sets the header image, connection
 * string and database type, and shows the report for the current organization when organizations
 * are in use. The Export methods set the same header image and connection string, set the type to
 * PostgreSQL, and return the string from ExportPdfFile for the date range. SendReportToTelegram
 * picks one of four exports by name and sends the resulting file through the Telegram bot.
 */
using System;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using SolroNor.Data;
using SolroNor.Properties;
using Fendevik.Reports;
using SolroNor.Source;
using Fendevik.Reports.ReportsModel;

namespace SolroNor
{
    public class ReportManager
    {
        private static ReportManager _instance = null;

        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        public static ReportManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ReportManager();
                return _instance;
            }
        }

        public void ShowReportPrices()
        {
            ShowReport(new ReportPrices());
        }
        public void ShowReportFillings()
        {
            ShowReport(new ReportFillings());
        }
        public void ShowReportFillingsByUsers()
        {
            ShowReport(new ReportFillingsByUsers());
        }
        public void ShowReportFillingsByCarsSum()
        {
            ShowReport(new ReportFillingsByCarsSum());
        }
        public void ShowReportFillingsByCars()
        {
            ShowReport(new ReportFillingsByCars());
        }

        /// <summary>
        /// Unlike ShowReport, no connection check is made here and no organization Id is passed;
        /// the returned string is what SendReportToTelegram hands to SendFile.
        /// </summary>
        public string ExportReportFillings(DateTime start, DateTime end)
        {
            var report = new ReportFillings();
            report.HeaderImageFile = GetReportHeaderImageFile();

            report.ConnectionString = DataBaseManager.ConnectionString;
            report.DBType = DataAccessManager.DBTypes.Postgresql;

            return report.ExportPdfFile(start, end);
        }

        public string ExportReportFillingsByUsers(DateTime start, DateTime end)
        {
            var report = new ReportFillingsByUsers();
            report.HeaderImageFile = GetReportHeaderImageFile();

            report.ConnectionString = DataBaseManager.ConnectionString;
            report.DBType = DataAccessManager.DBTypes.Postgresql;

            return report.ExportPdfFile(start, end);
        }

        public string ExportReportFillingsMass(DateTime start, DateTime end)
        {
            var report = new ReportFillingsMass();
            report.HeaderImageFile = GetReportHeaderImageFile();

            report.ConnectionString = DataBaseManager.ConnectionString;
            report.DBType = DataAccessManager.DBTypes.Postgresql;

            return report.ExportPdfFile(start, end);
        }

        public string ExportReportLevelMeters(DateTime start, DateTime end)
        {
            var report = new ReportLevelMeters();
            report.HeaderImageFile = GetReportHeaderImageFile();

            report.ConnectionString = DataBaseManager.ConnectionString;
            report.DBType = DataAccessManager.DBTypes.Postgresql;

            return report.ExportPdfFile(start, end);
        }

        /// <summary>
        /// Ответ на запрос отчёта из Telegram: PDF отчёта name (Fillings, FillingsByUsers, FillingsMass, LevelMeters) за период.
        /// </summary>
        public void SendReportToTelegram(string name, DateTime start, DateTime end)
        {
            string file;
            // Matching is case-insensitive through ToLower, so "LevelMeters" and "levelmeters"
            // both select ExportReportLevelMeters; a null name throws NullReferenceException
            // before any export.
            switch (name.ToLower())
            {
                case "fillings": file = ExportReportFillings(start, end); break;
                case "fillingsbyusers": file = ExportReportFillingsByUsers(start, end); break;
                case "fillingsmass": file = ExportReportFillingsMass(start, end); break;
                case "levelmeters": file = ExportReportLevelMeters(start, end); break;
                // An unknown name is logged as a warning and the method returns without sending
                // anything.
                default: _logger.Warn("Telegram: неизвестный отчёт " + name); return;
            }
            SolroNor.TelegramBot.SingletonTelegram.Bot.SendFile(file);
        }

        public void ShowReportFillingsByOrgSum()
        {
            ShowReport(new ReportFillingsByOrgSum());
        }
        public void ShowReportReportFillingsSum()
        {
            ShowReport(new ReportFillingsSum());
        }
        public void ShowReportFillingsByUserSum()
        {
            ShowReport(new ReportFillingsByUserSum());
        }
        public void ShowReportFillingsMass()
        {
            ShowReport(new ReportFillingsMass());
        }
        public void ShowReportTransactions()
        {
            ShowReport(new ReportTransactions());
        }
        public void ShowReportTanks()
        {
            ShowReport(new ReportTanks());
        }
        public void ShowReportLevelMeters()
        {
            ShowReport(new ReportLevelMeters());
        }
        public void ShowReportGraphicsLevelMeters()
        {
            ShowReport(new GraphicsLevelMeters());
        }
        public void ShowReportPouringsControllers()
        {
            ShowReport(new ReportPouringsControllers());
        }
        public void ShowReportSynchronizationFillings()
        {
            ShowReport(new ReportSyncLevelMetersFillings());
        }
        public void ShowReportLevelMetersFillings()
        {
            ShowReport(new ReportLevelMetersFillings());
        }
        public void ShowReportFillingsNoGroup()
        {
            ShowReport(new ReportFillingsNoGroup());
        }
        public void ShowReportLimitsUsers()
        {
            ShowReport(new ReportLimitsUsers());
        }

        /// <summary>
        /// Путь до картинки для шапки отчета.
        /// </summary>
        /// <returns></returns>
        private string GetReportHeaderImageFile()
        {
            // A relative setting is resolved against the executable's folder, e.g. "header.png"
            // becomes Application.StartupPath joined with header.png, while a rooted path such as
            // C:\img\h.png is returned unchanged.
            string file = Settings.Default.ReportImageHeaderFile;

            if (!Path.IsPathRooted(file))
                file = Path.Combine(Application.StartupPath, file);
            return file;
        }

        private void ShowReport(Report report)
        {
            bool designer = false;
            // If TryConnection fails it has already shown an error box, so the report is simply
            // not shown.
            if (TryConnection())
            {
                report.HeaderImageFile = GetReportHeaderImageFile();

                // PostgreSQL uses the shared connection string; otherwise a SQLite connection
                // string is built for the default database file, the same one TryConnection
                // checked.
                if (AppGlobalConfig.UsePSQL())
                {
                    report.ConnectionString = DataBaseManager.ConnectionString;
                    report.DBType = DataAccessManager.DBTypes.Postgresql;
                }
                else
                {
                    report.ConnectionString = DataBaseManager.CreateConnectionStringSQLite(DataBaseManager.DataBaseDefaultName);
                    report.DBType = DataAccessManager.DBTypes.SQLite;
                }

                // With organizations in use, the current organization's Id is passed to the
                // report; otherwise the parameterless ShowReport is called.
                if (DataManager.Instance.UseOrg)
                {
                    if (designer)
                        report.ShowDesigner(DataManager.Instance.CurrentOrg.Id, DataManager.Instance.CurrentUser.Id);
                    else
                        report.ShowReport(DataManager.Instance.CurrentOrg.Id);
                }
                else
                {
                    if (designer)
                        report.ShowDesigner(report.UserId.Value);
                    else
                        report.ShowReport();
                }
            }
        }

        /// <summary>
        /// Looks up localized error texts and captions in the SolroNor.Errors resources of this
        /// assembly; TryConnection builds both of its error messages from it.
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("SolroNor.Errors", typeof(ReportManager).Assembly);

        /// <summary>
        /// Returns true at once for PostgreSQL without any check. For SQLite it confirms that the
        /// database file exists and that a connection opens, showing an error box and returning
        /// false on either failure.
        /// </summary>
        private bool TryConnection()
        {
            if (AppGlobalConfig.UsePSQL())
                return true;

            string connectionString = DataBaseManager.CreateConnectionStringSQLite(DataBaseManager.DataBaseDefaultName);

            try
            {
                using (var conn = new System.Data.SQLite.SQLiteConnection(connectionString))
                {
                    string dataFile = connectionString;
                    // Extracts the file path between "Data Source=" and the next semicolon: for
                    // "Data Source=app.db;Version=3" pos is 12, end is 18 and saveto is "app.db".
                    // If no semicolon follows, Substring throws and the catch below reports it as
                    // a connection failure.
                    int pos = dataFile.IndexOf("Data Source=") + "Data Source=".Length;
                    int end = dataFile.IndexOf(";", pos);
                    string saveto = dataFile.Substring(pos, end - pos);
                    // A missing file is reported by its path before any Open is attempted.
                    if (!File.Exists(saveto))
                    {
                        string message = _loc.GetString("DBFileNotFound") + ": " + saveto;
                        _logger.Error(message);
                        MessageBox.Show(message, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    // Opening and closing once proves the file can be opened; the connection is
                    // not kept.
                    conn.Open();
                    conn.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception raised in the try block, including from the constructor or Open,
                // is logged and shown with the full connection string and the exception message.
                string message = _loc.GetString("NoConnectionToDB") + ": " + connectionString + "\n" + ex.Message;
                _logger.Error(message);
                MessageBox.Show(message, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
