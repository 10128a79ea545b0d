/*
 * Integration tests for the report side on the shared PostgreSQL test database. They cover the
 * configuration window (period, ticked ids, refused OK, saved auto-report configs), the sync
 * routines for level meters, user limits and dispensing, and the PDF output of the level-meter
 * chart and ExportPdfFile. Every test inserts its own rows through the raw-SQL helper Sql, with
 * GUID-based names where it must find them again, then reads results back through
 * FendevikDBReports. Windows are built by OpenForm, which wires the report to the connection
 * string and creates the authorising user before showing the form, because the lists load on show.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Fendevik.Reports;
using Fendevik.Reports.DispensingSync;
using Fendevik.Reports.FendevikDB;
using Npgsql;
using PdfSharp.Pdf.IO;
using SolroNor.Source.Data;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>
    /// Reports: the config form's ReportCfg, the sync routines on rows put in the test database
    /// (TestDatabase: schema from the 006 scripts, shared by the "Database" collection), the level-meter PDF,
    /// Report.ExportPdfFile. Each test puts in its own rows and reads back only what belongs to them.
    /// </summary>
    [Collection("Database")]
    public class ReportTests
    {
        /// <summary>
        /// Connection string of the shared TestDatabase fixture, used by Sql and handed to every
        /// report and export object.
        /// </summary>
        private readonly string _cs;
        /// <summary>
        /// Ids of the fuel type and car rows that the constructor inserts, so fillings inserted
        /// later have valid references.
        /// </summary>
        private readonly long _fuel, _car;
        /// <summary>
        /// GUID-based values make this test's car and user rows distinguishable from rows that
        /// other tests leave in the shared database; CheckOnly matches list items by these texts.
        /// </summary>
        private readonly string _carNumber = Guid.NewGuid().ToString("N"), _userName = "Иванов " + Guid.NewGuid();
        /// <summary>
        /// A fixed day in ticks. Journal, fillings and level-meter times are built as offsets in
        /// ticks from it, so only their order matters.
        /// </summary>
        private static readonly long Day = new DateTime(2024, 3, 5).Ticks;

        /// <summary>
        /// Each test gets a new instance, so every test inserts its own fuel type and car before it
        /// runs.
        /// </summary>
        public ReportTests(TestDatabase db)
        {
            _cs = db.ConnectionString;
            // Points the static FendevikDBConnection.Connection at the test database, so report
            // code that reads it uses the same database as these tests.
            FendevikDBConnection.Connection = new NpgsqlConnection(_cs);
            _fuel = Sql("INSERT INTO fuels_type (short_name) VALUES ('ДТ') RETURNING id");
            _car = Sql($"INSERT INTO cars (number, model, deleted) VALUES ('{_carNumber}', 'ГАЗ', 1) RETURNING id");
        }

        /// <summary>
        /// Runs one statement on its own short-lived connection and returns the first column of the
        /// first row as a long; statements without RETURNING give null, which becomes 0.
        /// </summary>
        private long Sql(string sql)
        {
            using (var c = new NpgsqlConnection(_cs))
            {
                c.Open();
                return Convert.ToInt64(new NpgsqlCommand(sql, c).ExecuteScalar() ?? 0L);
            }
        }

        /// <summary>
        /// The report must know its connection and DB type before the form loads its lists. The
        /// static idUserAutorizer is set to a fresh user named _userName, so that user appears in
        /// clbUsers. setUp runs before Show, so fields it changes are in place when Show loads the
        /// lists.
        /// </summary>
        private ReportCfgForm OpenForm(Report report, Action<ReportCfgForm> setUp = null)
        {
            report.ConnectionString = _cs;
            report.DBType = DataAccessManager.DBTypes.Postgresql;
            ReportCfgForm.idUserAutorizer = Sql($"INSERT INTO users (full_name, deleted) VALUES ('{_userName}', 1) RETURNING id");
            var form = new ReportCfgForm { CurrentReport = report };
            setUp?.Invoke(form);
            form.Show(); // списки загружаются при открытии формы
            return form;
        }

        /// <summary>Leaves checked only the items of the list whose text starts with start.</summary>
        private static void CheckOnly(CheckedListBox list, string start)
        {
            // Prefix match on the item text, for example "17 АЗС 1" for controller 17; every other
            // item is unticked, including rows left by earlier tests.
            for (int i = 0; i < list.Items.Count; i++)
                list.SetItemChecked(i, list.Items[i].ToString().StartsWith(start));
        }

        [Fact]
        public void ConfigForm_GivesPeriodPresetAndCheckedIds()
        {
            // Two controllers are inserted, but only the first is ticked, so the config must carry
            // exactly c1 and not c2.
            long c1 = Sql("INSERT INTO controllers (description, deleted) VALUES ('АЗС 1', 1) RETURNING id");
            Sql("INSERT INTO controllers (description, deleted) VALUES ('АЗС 2', 1) RETURNING id");
            using (var form = OpenForm(new ReportFillings()))
            {
                CheckOnly(form.clbControllers, c1 + " АЗС 1");
                CheckOnly(form.clbUsers, _userName);
                CheckOnly(form.clbCars, _carNumber);
                // The expected period is built the same way, with SetPrevMonthPeriod(1), so the
                // assert does not depend on today's date.
                form.cbPeriod.SelectedIndex = 2; // прошлый месяц
                ReportCfg cfg = form.GetReportConfig();
                var expected = new ReportCfg();
                expected.SetPrevMonthPeriod(1);
                Assert.Equal(expected.StartDate, cfg.StartDate);
                Assert.Equal(expected.EndDate, cfg.EndDate);
                // Controller and car ids come back as text, while user ids come back as an array
                // of longs.
                Assert.Equal(c1.ToString(), cfg.ControllerInIds);
                Assert.Equal(new[] { ReportCfgForm.idUserAutorizer }, cfg.UsersIds);
                Assert.Equal(_car.ToString(), cfg.CarIds);
            }
        }

        [Fact]
        public void ConfigForm_RefusesReportWithoutController()
        {
            // At least one controller exists, so the list has an item that can be ticked later.
            Sql("INSERT INTO controllers (description, deleted) VALUES ('АЗС 1', 1) RETURNING id");
            using (var form = OpenForm(new ReportFillingsByCars()))
            {
                // Unticks every item whose text does not start with "-", leaving no real
                // controller ticked; OK must then leave DialogResult at None.
                CheckOnly(form.clbControllers, "-");
                form.btnOk.PerformClick();
                Assert.Equal(DialogResult.None, form.DialogResult);
                // Ticking the first item is enough for OK to close the form with DialogResult.OK.
                form.clbControllers.SetItemChecked(0, true);
                form.btnOk.PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }

        [Fact]
        public void ConfigForm_SavesAutoReportConfigOfTheUserPanel()
        {
            long c = Sql("INSERT INTO controllers (description, deleted) VALUES ('АЗС 1', 1) RETURNING id");
            string name = "Автоотчет " + Guid.NewGuid();
            // _typeConfig = 1 and EnabledSave are set in setUp, before the form loads, so the form
            // opens in save-config mode.
            using (var form = OpenForm(new ReportFillingsByUsers(), f => { f._typeConfig = 1; f.EnabledSave(); }))
            {
                form.tbNameConfig.Text = name;
                form.btnSave.PerformClick();
            }
            using (var db = new FendevikDBReports())
            {
                // The config is found by its GUID-based name; Single fails if the save wrote zero
                // rows or more than one.
                var cfg = db.fendevikDbConfigAutoReports.Where(a => a.NameConfig == name).Single();
                Assert.Equal(1L, cfg.TypeReports);
                // Ids are stored as text with a trailing comma after each id, so "c," checks that
                // the new controller id is in the list.
                Assert.Contains(c + ",", cfg.ControllersID);
                Assert.Contains(ReportCfgForm.idUserAutorizer + ",", cfg.UsersID);
            }
        }

        [Fact]
        public void ConfigForm_EditedAutoReportConfig_KeepsWhatWasUnticked()
        {
            Sql("INSERT INTO controllers (description, deleted) VALUES ('АЗС 1', 1) RETURNING id");
            // Only c2 is kept ticked on the panel list, so the saved config must list only c2 even
            // though another controller exists.
            long c2 = Sql("INSERT INTO controllers (description, deleted) VALUES ('АЗС 2', 1) RETURNING id");
            string name = "Автоотчет " + Guid.NewGuid();
            using (var form = OpenForm(new ReportFillingsByUsers(), f => { f._typeConfig = 1; f.EnabledSave(); }))
            {
                CheckOnly(PanelList(form._panel, "Контроллеры"), c2 + " АЗС 2");
                form.tbNameConfig.Text = name;
                form.btnSave.PerformClick();
            }
            long id;
            using (var db = new FendevikDBReports())
                id = db.fendevikDbConfigAutoReports.Where(a => a.NameConfig == name).Single().Id;
            // правка сохраненной настройки (кнопка изменения в настройке автоотчета): сохранить как есть
            using (var form = OpenForm(new ReportFillingsByUsers(), f => { f._idConfig = id; f._typeConfig = 1; f.EnabledSave(); }))
                form.btnSave.PerformClick();
            using (var db = new FendevikDBReports())
                Assert.Equal(c2 + ",", db.fendevikDbConfigAutoReports.Where(a => a.Id == id).Single().ControllersID);
        }

        [Fact]
        public void ConfigForm_EditedAutoReportConfigOfAnOrganisation_StaysInItsList()
        {
            long org = Sql("INSERT INTO organizations (short_name, deleted) VALUES ('Ромашка', 1) RETURNING id");
            string name = "Автоотчет " + Guid.NewGuid();
            // OrgId ties the report, and so the saved config, to this organisation.
            using (var form = OpenForm(new ReportFillingsByUsers { OrgId = org }, f => { f._typeConfig = 1; f.EnabledSave(); }))
            {
                form.tbNameConfig.Text = name;
                form.btnSave.PerformClick();
            }
            long id;
            using (var db = new FendevikDBReports())
                id = db.fendevikDbConfigAutoReports.Where(a => a.NameConfig == name).Single().Id;
            // Re-saving the same config with the same OrgId must keep it among the organisation's
            // auto-report configs.
            using (var form = OpenForm(new ReportFillingsByUsers { OrgId = org }, f => { f._idConfig = id; f._typeConfig = 1; f.EnabledSave(); }))
                form.btnSave.PerformClick();
            Assert.Contains(new SolroNor.AutoReports.AutoReportConfigDAManager().GetConfigAutoReportUser(org), c => c.Id == id);
        }

        [Fact]
        public void ConfigForm_SumByOrgConfig_IsExportedByTheAutoReport()
        {
            // GetTempFileName already creates an empty file, which the export writes to and the
            // test removes afterwards.
            string name = "Суммы " + Guid.NewGuid(), file = Path.GetTempFileName();
            // _typeConfig = 4 saves the config in the form used by the sum-by-organisation
            // auto-report.
            using (var form = OpenForm(new ReportFillingsByOrgSum(), f => { f._typeConfig = 4; f.EnabledSave(); }))
            {
                form.tbNameConfig.Text = name;
                form.btnSave.PerformClick();
            }
            long id;
            using (var db = new FendevikDBReports())
                id = db.fendevikDbConfigAutoReports.Where(a => a.NameConfig == name).Single().Id;
            // The export is run for the span from yesterday to today on the saved config id; the
            // test checks only that it reports success.
            Assert.True(new SolroNor.XMLExport.XmlExportManager(_cs, DataAccessManager.DBTypes.Postgresql, 0).AutoExportByOrgSum(id, DateTime.Today.AddDays(-1), DateTime.Today, file));
            File.Delete(file);
        }

        /// <summary>The checked list of the panel's group box with that caption.</summary>
        private static CheckedListBox PanelList(Control panel, string caption)
        {
            // Depth-first search through nested controls; it returns null when no group box has
            // that caption, and Single throws if the matching box does not hold exactly one
            // CheckedListBox.
            foreach (Control c in panel.Controls)
            {
                if (c is GroupBox box && box.Text == caption)
                    return box.Controls.OfType<CheckedListBox>().Single();
                var list = PanelList(c, caption);
                if (list != null)
                    return list;
            }
            return null;
        }

        [Fact]
        public void SyncLevelMetersData_GivesVolumesBeforeAndAfterFilling()
        {
            // Builds the chain that level-meter sync reads: controller, tank, level meter, section
            // with fuel, and communication linking controller and tank.
            long c = Sql("INSERT INTO controllers (deleted) VALUES (1) RETURNING id");
            long tank = Sql("INSERT INTO tanks (deleted) VALUES (1) RETURNING id");
            long lm = Sql($"INSERT INTO level_meters (id_controller, number_on_controller) VALUES ({c}, 0) RETURNING id");
            Sql($"INSERT INTO sections (id_tank, id_fuels_type, id_level_meter, number_section) VALUES ({tank}, {_fuel}, {lm}, 0)");
            Sql($"INSERT INTO communication (id_controller, id_tank, section1_sleeve) VALUES ({c}, {tank}, 1)");
            // Two readings, 100.5 l at Day and 80.25 l at Day + 600, with the filling at Day + 600
            // between them in the data.
            Sql($"INSERT INTO level_meters_data (id_level_meter, id_controller, date_time, all_volume, data_from) VALUES ({lm}, {c}, {Day}, 100.5, 1), ({lm}, {c}, {Day + 600}, 80.25, 2)");
            long u = Sql("INSERT INTO users (full_name, deleted) VALUES ('Петров', 1) RETURNING id");
            Sql($"INSERT INTO fillings (id_controller, id_user, id_car, id_fuel, date_time, litre, sleeve) VALUES ({c}, {u}, {_car}, {_fuel}, {Day + 600}, 20.25, 0)");

            // Syncs only controller c over Day to Day + 1000, which covers both readings and the
            // filling.
            new Fendevik.Reports.SyncLevelMetersData.Sync().Process(Day, Day + 1000, new[] { c });

            using (var db = new FendevikDBReports())
            {
                var row = Assert.Single(db.fendevikDbReportLevelMeter.Where(r => r.IdController == c).ToList());
                // Volumes are stored as integers in thousandths of a litre: 100.5 becomes 100500
                // and 80.25 becomes 80250.
                Assert.Equal(100500, row.ToLevelMeters);
                Assert.Equal(80250, row.LaterLevelMeters);
                // 20250 equals both the filling's 20.25 l and the drop 100500 − 80250.
                Assert.Equal(20250, row.Raz);
            }
        }

        [Fact]
        public void LevelMetersFillingsReport_HoldsOnlyTheCheckedController()
        {
            long c1 = Sql("INSERT INTO controllers (description, deleted) VALUES ('АЗС 1', 1) RETURNING id");
            long c2 = Sql("INSERT INTO controllers (description, deleted) VALUES ('АЗС 2', 1) RETURNING id");
            long u = Sql("INSERT INTO users (full_name, deleted) VALUES ('Петров', 1) RETURNING id");
            // Both controllers get an identical filling, so only the ticked controller decides
            // what the report table holds.
            foreach (long c in new[] { c1, c2 })
                Sql($"INSERT INTO fillings (id_controller, id_user, id_car, id_fuel, date_time, litre, sleeve) VALUES ({c}, {u}, {_car}, {_fuel}, {Day + 600}, 20.25, 0)");
            using (var form = OpenForm(new Fendevik.Reports.ReportsModel.ReportLevelMetersFillings()))
            {
                // The custom-period item is chosen first, then the dates are set, covering Day
                // through the following day.
                form.cbPeriod.SelectedIndex = 6; // произвольный период
                form.dtpStart.Value = new DateTime(Day);
                form.dtpEnd.Value = new DateTime(Day).AddDays(1);
                CheckOnly(form.clbControllers, c2 + " АЗС 2");
                form.btnOk.PerformClick();
            }
            using (var db = new FendevikDBReports())
                Assert.Equal(new[] { c2 }, db.fendevikDbReportLevelMeter.Select(r => r.IdController).ToArray());
        }

        [Fact]
        public void SyncLimitsUsers_GivesDayAndMonthRemainders()
        {
            long c = Sql("INSERT INTO controllers (deleted) VALUES (1) RETURNING id");
            // Day limit 100 and month limit 1000 for the user whose remainders are checked.
            long u = Sql("INSERT INTO users (full_name, day_limit, month_limit, type_limit, deleted) VALUES ('Петров', 100, 1000, 0, 1) RETURNING id");
            long day2 = new DateTime(2024, 3, 6, 9, 0, 0).Ticks;
            // Fills of 30 l and 20 l on Day, then 10 l on the next morning.
            foreach (var (t, litre) in new[] { (Day + 1, 30), (Day + 2, 20), (day2, 10) })
                Sql($"INSERT INTO fillings (id_controller, id_user, id_car, id_fuel, date_time, litre) VALUES ({c}, {u}, {_car}, {_fuel}, {t}, {litre})");

            new Fendevik.Reports.SyncLimitsUsers.Sync().Process(Day, day2, new[] { u });

            using (var db = new FendevikDBReports())
            {
                var rows = (from r in db.fendevikDbReportLimitsUsers
                            join f in db.Fillings on r.IdFilling equals f.Id
                            orderby f.DateFilling
                            select new { r.OstDayLimit, r.OstMonthLimit }).ToList();
                // Trace: 100 − 30 = 70 and 1000 − 30 = 970; then 70 − 20 = 50 and 970 − 20 = 950;
                // on the next day the day remainder restarts at 100 − 10 = 90, while the month
                // goes on to 950 − 10 = 940.
                Assert.Equal(new[] { (70.0, 970.0), (50.0, 950.0), (90.0, 940.0) }, rows.Select(r => (r.OstDayLimit, r.OstMonthLimit)));
            }
        }

        /// <summary>With the meter in slot 0, and with only the third meter fitted.</summary>
        [Theory]
        [InlineData(0)]
        [InlineData(2)]
        public void SynchronizationFillings_GivesLitresByLevelMeterAndJournal(int meter)
        {
            // Every controller row already present gets deleted = 0 before this test's row is
            // inserted with deleted = 1. This keeps other tests' controllers out of the run that,
            // per the comment, covers all active controllers.
            Sql("UPDATE controllers SET deleted = 0"); // синхронизация идет по всем действующим контроллерам
            long c = Sql("INSERT INTO controllers (deleted) VALUES (1) RETURNING id");
            // Four meter slots; type 1 marks the fitted meter, which is slot 0 or slot 2 depending
            // on the case. The journal's params_16_0 points at the same slot.
            Sql($"INSERT INTO level_meters (id_controller, number_on_controller, type) VALUES " +
                $"({c}, 0, {(meter == 0 ? 1 : 0)}), ({c}, 1, 0), ({c}, 2, {(meter == 2 ? 1 : 0)}), ({c}, 3, 0)");
            // уровень до, отпуск 25,00 л (в сотых), уровень после - по пользователю 5
            Sql($"INSERT INTO journal (id_controller, date_time, major, minor, iduser, params_16_0, params_32_1, params_32_0) VALUES " +
                $"({c}, {Day}, 4, 102, 5, {meter}, 1000, 0), ({c}, {Day + 10}, 4, 100, 5, 0, 0, 2500), ({c}, {Day + 20}, 4, 102, 5, {meter}, 760, 0)");

            // Process takes no arguments and works from the journal rows; the test only needs it
            // to report success before the rows are checked.
            Assert.True(new SynchronizationFillings().Process());

            using (var db = new FendevikDBReports())
            {
                var row = Assert.Single(db.fendevikDBFuelDispensingSyncs.Where(r => r.Id_controller == c).ToList());
                // The row gets the time and user of the dispensing message at Day + 10, not those
                // of the level rows around it.
                Assert.Equal((Day + 10, c, 5L), (row.DateTime, row.Id_controller, row.Iduser));
                // Level-meter litres are the difference of the two level values: 1000 − 760 = 240.
                Assert.Equal(240m, row.Litrelvlmeter);
                Assert.Equal(25m, row.Litrejournal);
            }
        }

        [Fact]
        public void SynchronizationFillings_TwoFillsOfOneUserInARow_GiveTwoRows()
        {
            Sql("UPDATE controllers SET deleted = 0");
            long c = Sql("INSERT INTO controllers (deleted) VALUES (1) RETURNING id");
            Sql($"INSERT INTO level_meters (id_controller, number_on_controller, type) VALUES ({c}, 0, 1), ({c}, 1, 0), ({c}, 2, 0), ({c}, 3, 0)");
            // пользователь 5 заправляется дважды подряд: 25,00 л, затем 10,00 л
            Sql($"INSERT INTO journal (id_controller, date_time, major, minor, iduser, params_16_0, params_32_1, params_32_0) VALUES " +
                $"({c}, {Day}, 4, 102, 5, 0, 1000, 0), ({c}, {Day + 10}, 4, 100, 5, 0, 0, 2500), ({c}, {Day + 20}, 4, 102, 5, 0, 760, 0), " +
                $"({c}, {Day + 30}, 4, 102, 5, 0, 760, 0), ({c}, {Day + 40}, 4, 100, 5, 0, 0, 1000), ({c}, {Day + 50}, 4, 102, 5, 0, 660, 0)");

            Assert.True(new SynchronizationFillings().Process());

            // The second fill's levels go from 760 to 660, and its journal value 1000 hundredths
            // gives 10; two separate rows must come out in time order.
            using (var db = new FendevikDBReports())
                Assert.Equal(new[] { 25m, 10m }, db.fendevikDBFuelDispensingSyncs.Where(r => r.Id_controller == c).OrderBy(r => r.DateTime).Select(r => r.Litrejournal).ToArray());
        }

        [Fact]
        public void SynchronizationFillings_JournalEndingInAFillOfTwoInterleavedUsers_IsSynchronized()
        {
            Sql("UPDATE controllers SET deleted = 0");
            long c = Sql("INSERT INTO controllers (deleted) VALUES (1) RETURNING id");
            Sql($"INSERT INTO level_meters (id_controller, number_on_controller, type) VALUES ({c}, 0, 1), ({c}, 1, 0), ({c}, 2, 0), ({c}, 3, 0)");
            // пользователь 5 начал, между его сообщениями - сообщение пользователя 6; журнал кончается отпуском пользователя 5
            Sql($"INSERT INTO journal (id_controller, date_time, major, minor, iduser, params_16_0, params_32_1, params_32_0) VALUES " +
                $"({c}, {Day}, 4, 102, 5, 0, 1000, 0), ({c}, {Day + 10}, 4, 102, 6, 0, 1000, 0), ({c}, {Day + 20}, 4, 100, 5, 0, 0, 2500)");

            // Only success is checked: user 6's message sits between user 5's, and no level row
            // follows the last dispensing message.
            Assert.True(new SynchronizationFillings().Process());
        }

        /// <summary>Графики уровнемеров as the menu runs it: the controller and period chosen in the report's window, OK.</summary>
        [Fact]
        public void GraphicsLevelMeters_WritesPdfWithOneLandscapePage_AndOpensIt()
        {
            long c = Sql("INSERT INTO controllers (description, deleted) VALUES ('АЗС 1', 1) RETURNING id");
            long lm = Sql($"INSERT INTO level_meters (id_controller, number_on_controller) VALUES ({c}, 0) RETURNING id");
            Sql($"INSERT INTO level_meters_data (id_level_meter, id_controller, date_time, level) VALUES ({lm}, {c}, {Day + 1}, 2.5), ({lm}, {c}, {Day + 2}, 2.0)");
            // An old file is removed, so the PDF read below can only come from this run.
            File.Delete("ReportGraphicsLevelMeters.pdf");
            var report = new Fendevik.Reports.ReportsModel.GraphicsLevelMeters { ConnectionString = _cs, DBType = DataAccessManager.DBTypes.Postgresql };
            ReportCfgForm.idUserAutorizer = Sql($"INSERT INTO users (full_name, deleted) VALUES ('{_userName}', 1) RETURNING id");
            // ShowReport opens the configuration window itself, out of reach of this method. A
            // WinForms timer ticks on the UI message loop while that window runs, finds the
            // visible ReportCfgForm and fills it in.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<ReportCfgForm>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                // Stopped at once, so the window is answered only once.
                timer.Stop();
                CheckOnly(form.clbControllers, c + " АЗС 1");
                // The last period item is the custom period, which the dates set next depend on.
                form.cbPeriod.SelectedIndex = form.cbPeriod.Items.Count - 1; // произвольный период
                form.dtpStart.Value = new DateTime(Day);
                form.dtpEnd.Value = new DateTime(Day).AddDays(2);
                form.btnOk.PerformClick();
            };
            timer.Start();
            // the PDF is then handed to xdg-open (xdg-utils): with no viewer it fails on its own, the program goes on
            try { report.ShowReport(); }
            finally { timer.Dispose(); }

            // Import mode is enough to read the page count and page size.
            var pdf = PdfReader.Open("ReportGraphicsLevelMeters.pdf", PdfDocumentOpenMode.Import);
            Assert.Equal(1, pdf.PageCount);
            Assert.True(pdf.Pages[0].Width.Point > pdf.Pages[0].Height.Point); // the chart is laid out for A4 landscape
        }

        [Fact]
        public void ExportPdfFile_WritesTheReportFile()
        {
            Sql("INSERT INTO controllers (deleted) VALUES (1) RETURNING id");
            var report = new ReportFillingsByUsers { ConnectionString = _cs, DBType = DataAccessManager.DBTypes.Postgresql };

            // Returns the path of the written file, which is read back as raw text.
            string file = report.ExportPdfFile(new DateTime(Day), new DateTime(Day).AddDays(1));

            string text = File.ReadAllText(file);
            // The file text must contain both the report's name and the template file name
            // ReportFillingsByUsers.mrt.
            Assert.Contains(report.ReportName, text);
            Assert.Contains("ReportFillingsByUsers.mrt", text);
        }
    }
}
