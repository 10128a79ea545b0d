/*
 * Drives report generation through Stimulsoft. The constructor sets licensing, the localization
 * folder and the UI culture. ShowReport and ShowDesigner show a subclass-supplied configuration
 * dialog and turn its ReportCfg into a loaded template, which is then previewed or opened in the
 * designer. ExportPdfFile builds a ReportCfg without a dialog and renders the template to a PDF on
 * disk. LoadAndConfigReport is the shared step: it picks a template path from DB type, culture and
 * chart flags, registers the config, and swaps in a database built from the inherited connection
 * string. For the level meters template it compiles the report and hooks a BeforePrint handler
 * that applies the stored axis step.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using NLog;
using Fendevik.Reports.FendevikDB;
using Fendevik.Reports.DataModel;
using Fendevik.Reports.PDF;
using Stimulsoft.Report;
using Stimulsoft.Report.Chart;
using Stimulsoft.Report.Dictionary;
using Stimulsoft.Report.Export;

namespace Fendevik.Reports
{
    public abstract class Report:ConfigInfo
    {
       
        
        public static string DefaultHeaderFile = @"Reports\DefaultReportHeader.png";
       
        /// <summary>
        /// Shared resource set for the Labels base name in this assembly; it supplies localized
        /// display names and the "_locSuffix" culture key.
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("Fendevik.Reports.Labels", typeof(Report).Assembly);
        /// <summary>
        /// Static, so it is shared by all instances and replaced each time a Report is constructed.
        /// </summary>
        public static CultureInfo _ci;
        public string ReportFile { get; set; }
        /// <summary>
        /// Culture name such as "ru"; it selects the Stimulsoft localization XML and, for any value
        /// other than "ru", a language subfolder of the templates.
        /// </summary>
        protected string locSuffix;
        /// <summary>
        /// Axis step for the level meters chart; LoadAndConfigReport copies cfg.Shag into it and
        /// the BeforePrint handler reads it later, so the value comes from the most recent load.
        /// </summary>
        protected int _shag = 1;
     
        

       
        /// <summary>
        /// Создаем команду на вывод конфигурационной формы, генерацию и построение отчета
        /// </summary>
        public Report()
        {
            Stimulsoft.Base.StiLicense.Key = "<STIMULSOFT_LICENSE_KEY>";
             // These Stimulsoft options are process-wide static settings, so each new Report
             // reapplies them.
             Stimulsoft.Report.StiOptions.Appearance.ShowFormsHelp = false;
            Stimulsoft.Report.StiOptions.Configuration.DirectoryLocalization = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Localization");
            StiOptions.Configuration.SearchLocalizationFromRegistry = false;
            // This lookup runs before CurrentUICulture is changed below, so it reads the key under
            // the thread's previous UI culture; an empty value falls back to Russian.
            locSuffix = _loc.GetString("_locSuffix");
            if (locSuffix == string.Empty)
            {
                locSuffix = "ru";
            }
            _ci = new CultureInfo(locSuffix);
            // Setting the UI culture here makes later _loc lookups on this thread use the chosen
            // locale, including the report-name comparison in ShowReport.
            Thread.CurrentThread.CurrentUICulture = _ci;
            // This path is built from StartupPath, matching the option set above.
            Stimulsoft.Report.StiOptions.Localization.Load(Path.Combine(Path.Combine(Application.StartupPath, "Localization"), locSuffix + ".xml"));
        }

        /// <summary>
        /// конфигурация и показ формы отчетов, генерация и вывод отчета
        /// </summary>
        public void ShowReport()
        {
            ReportCfgForm reportCfgForm = GetReportConfigForm();
            reportCfgForm.CurrentReport = this;
            // Nothing is built unless the dialog returns OK.
            if (reportCfgForm.ShowDialog() == DialogResult.OK)
            {
                // The level meters report is recognised by its localized display name and bypasses
                // BuildReport; its prepared config goes straight to GraphicsLevelMeters.
                if (this.ReportName == _loc.GetString("GraphicsLevelMeters"))
                {
                    GraphicsLevelMeters.ProcessCreateLevelMeters(PrepareReport(reportCfgForm));
                }
                else
                {
                    BuildReport(reportCfgForm);
                }
            }
        }

        /// <summary>
        /// Builds a config without any dialog, covering t_start to t_end with every controller,
        /// user and car whose IsDeleted equals 1 selected, and returns the full path of the written
        /// PDF.
        /// </summary>
        public string ExportPdfFile(DateTime t_start, DateTime t_end)
        {
            using (FendevikDBReports db = new FendevikDBReports())
            {
                // The ReportCfg constructor already sets UseStart and UseEnd to true, so both
                // assigned bounds apply; date and time fields get equal values, so JoinDataAndTime
                // would leave them unchanged.
                ReportCfg data = new ReportCfg();
                data.StartDate = t_start;
                data.StartTime = t_start;
                data.EndTime = t_end;
                data.EndDate = t_end;


                // On a freshly created ReportCfg HeaderImageFileOrg is null, so this takes the
                // report's own HeaderImageFile.
                if (data.HeaderImageFileOrg != "" & data.HeaderImageFileOrg != null & data.HeaderImageFileOrg != "")
                {
                    data.HeaderImageFile = data.HeaderImageFileOrg;
                }
                else { data.HeaderImageFile = HeaderImageFile; }
                // Each matching row becomes a Checked item carrying only its Id, which is the only
                // field SetControllerInIds reads.
                var cntrls = db.Controllers.Where(c => c.IsDeleted == 1).ToList();
                List<DataModel.Controller> controllers = new List<DataModel.Controller>();
                for (int i = 0; i < cntrls.Count; i++)
                {
                    var item = new DataModel.Controller()
                    {
                        Checked = true,
                        Id = cntrls[i].Id
                    };
                    controllers.Add(item);
                }

                data.SetControllerInIds(controllers);



                var usrs = db.Users.Where(c => c.IsDeleted == 1).ToList();
                List<DataModel.User> users = new List<DataModel.User>();
                for (int i = 0; i < usrs.Count; i++)
                {
                    var item = new DataModel.User()
                    {
                        Checked = true,
                        Id = usrs[i].Id
                    };
                    users.Add(item);
                }

                data.SetUserIds(users);



                var crs = db.Cars.Where(c => c.IsDeleted == 1).ToList();
                List<DataModel.Car> cars = new List<DataModel.Car>();
                for (int i = 0; i < crs.Count; i++)
                {
                    var item = new DataModel.Car()
                    {
                        Checked = true,
                        Id = crs[i].Id
                    };
                    cars.Add(item);
                }

                data.SetCarIds(cars);
                
                StiReport rep = LoadAndConfigReport(data);



                
                // Images are exported at quality 1 and 300 dpi, and text uses the standard PDF
                // fonts without embedding or Unicode.
                StiPdfExportService pdfExportService = new StiPdfExportService();
                StiPdfExportSettings pdfExportSettings = new StiPdfExportSettings
                {
                    ImageQuality = 1F,
                    ImageResolution = 300F
                };
                pdfExportSettings.EmbeddedFonts = false;
                pdfExportSettings.UseUnicode = false;
                
                
                pdfExportSettings.StandardPdfFonts = true;
                // The file goes into a pdf folder under the startup path, created on first use,
                // and is named after the report as "<ReportName>.pdf".
                string pdfFileDir = Application.StartupPath + @"//pdf//";
                if (!Directory.Exists(pdfFileDir))
                {
                    Directory.CreateDirectory(pdfFileDir);
                }
                pdfFileDir = pdfFileDir + rep.ReportName + ".pdf";
                // File.Delete does not throw for a missing file, so this clears any earlier export
                // with the same report name.
                File.Delete(pdfFileDir);


                rep.Render();
                rep.ExportDocument(StiExportFormat.Pdf, pdfFileDir, pdfExportSettings);

                    return pdfFileDir;
            }
        }
        /// <summary>
        /// Loads the template for the dialog's config and previews it; any exception is logged with
        /// the report name and not rethrown, so callers get no failure signal.
        /// </summary>
        public void BuildReport(ReportCfgForm cfgForm)
        {
            try
            {
                Log.Info("Загрузка отчета - " + ReportName);
                var cfg = PrepareReport(cfgForm);

                // An organization-specific header image, when non-null and non-empty, takes
                // precedence over the default HeaderImageFile.
                if (cfg.HeaderImageFileOrg != "" & cfg.HeaderImageFileOrg != null)
                {
                    cfg.HeaderImageFile = cfg.HeaderImageFileOrg;
                }
                else { cfg.HeaderImageFile = HeaderImageFile; }

                StiReport report = LoadAndConfigReport(cfg);
                report.Show();
            }
            catch (Exception e)
            {
                Log.Error(e, "Ошибка при загрузке отчета - " + ReportName);
            }
        }
      
        /// <summary>
        /// конфигурация и показ формы дизайнера отчетов
        /// </summary>
        public void ShowDesigner(long orgId, long userId)
        {
            // Same flow as ShowDesigner(long), with OrgId set on this instance before the dialog
            // opens.
            OrgId = orgId;
            ShowDesigner(userId);
        }

        /// <summary>
        /// конфигурация и показ формы отчетов с учетом id организации
        /// </summary>
        public void ShowReport(long orgId)
        {
            OrgId = orgId;
            ShowReport();
        }
      
        /// <summary>
        /// конфигурация и показ формы дизайнера отчетов
        /// </summary>
        public void ShowDesigner(long IdUserAuthorize)
        {
            // The field is static on ReportCfgForm, so it is set before the form is created and
            // stays shared by all form instances until changed.
            ReportCfgForm.idUserAutorizer = IdUserAuthorize;
            ReportCfgForm reportCfgForm = GetReportConfigForm();
            reportCfgForm.CurrentReport = this;
            if (reportCfgForm.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Log.Info("Загрузка дизайнера отчета - " + ReportName);
                    var cfg = PrepareReport(reportCfgForm);
                    if (cfg.HeaderImageFileOrg != "" & cfg.HeaderImageFileOrg != null & cfg.HeaderImageFileOrg != "")
                    {
                        cfg.HeaderImageFile = cfg.HeaderImageFileOrg;
                    }
                    else { cfg.HeaderImageFile = HeaderImageFile; }
                    var report = LoadAndConfigReport(cfg);
                    // Opens the template in the Stimulsoft designer with the config and database
                    // already registered.
                    report.Design();
                }
                catch (Exception e)
                {
                    Log.Error(e, "Ошибка при загрузке отчета - " + ReportName);
                }
            }
        }

        /// <summary>
        /// Создаем и возвращаем форму для конфигураций того или иного отчета
        /// </summary>
        protected abstract ReportCfgForm GetReportConfigForm();

        /// <summary>
        /// Default simply takes the form's config; ShowReport, BuildReport and ShowDesigner all
        /// pass through this, so an override can adjust the config before loading.
        /// </summary>
        protected virtual ReportCfg PrepareReport(ReportCfgForm cfgForm)
        {
            return cfgForm.GetReportConfig();
        }
        
       
        /// <summary>
        /// Order matters: pick the template, load it, then register the config and replace the
        /// template's own connections. The chart flags pick the chart template for this call only;
        /// ReportFile stays the report's own.
        /// </summary>
        public StiReport LoadAndConfigReport(ReportCfg cfg)
        {
            StiReport report = new StiReport();
            string reportFile = ReportFile;
            // If both chart flags are set, TransactionsChart wins because it is checked last.
            if(cfg.SyncChart)
            {
                reportFile = "ReportChartSync.mrt";
            }
            if(cfg.TransactionsChart)
            {
                reportFile = "ReportChartTransactions.mrt";
            }
            // Example: PostgreSQL with locSuffix "en" loads StartupPath + \Reports\PSQL\en\ +
            // file, while SQLite with "ru" loads StartupPath + \Reports\ + file.
            string lngDir = "\\Reports\\";
            if (DBType == DataAccessManager.DBTypes.Postgresql)
            {
                lngDir = "\\Reports\\PSQL\\";
            }
            if (locSuffix != "ru")
            {
                lngDir = lngDir + locSuffix + "\\"; 
            }
           
            report.Load(Application.StartupPath + lngDir + reportFile);
            report.RegBusinessObject("ReportCfg", cfg);
            // For a DB type other than PostgreSQL or SQLite, no database is added after the clear.
            report.Dictionary.Databases.Clear();
            if (DBType == DataAccessManager.DBTypes.Postgresql)
            {
                // These database names must match the names the templates refer to: "PostgreSQL1"
                // and "FendevikDB".
                report.Dictionary.Databases.Add(new StiPostgreSQLDatabase("PostgreSQL1", ConnectionString));
            }
            else if (DBType == DataAccessManager.DBTypes.SQLite)
            {
                report.Dictionary.Databases.Add(new StiSQLiteDatabase("FendevikDB", ConnectionString));
            }
            report.ReportName = ReportName;
            if (cfg.InputOrientation)
            {
                // Templates read Orientation as the string "1" when InputOrientation is set and
                // "0" otherwise.
                report.Dictionary.Variables.Add("Orientation","1");
            } else report.Dictionary.Variables.Add("Orientation", "0");

            report.Dictionary.Variables.Add("NameSignature", cfg.TextSignature);
            if (cfg.SyncChart | cfg.TransactionsChart)
            {
                // StepChart is only added for the two chart templates.
                report.Dictionary.Variables.Add("StepChart",cfg.Step);
            }
            report.Dictionary.Variables.Add("DensityCof",cfg.DinstityCof);
            // This tests ReportFile, not the chart-substituted reportFile, so the hook depends
            // only on the report's own template.
            if (ReportFile == "GraphicsLevelMeters.mrt")
            {
                report.ReportName = _loc.GetString("GraphicsLevelMeters");
                // CompiledReport, and components looked up by name, exist only after Compile.
                report.Compile();
                var chart = report.CompiledReport.GetComponentByName("Chart1");
                _shag = cfg.Shag;
                if (chart != null)
                {
                    // If no component named Chart1 exists, no handler is attached and the axis
                    // keeps the template's step.
                    chart.BeforePrint += new System.EventHandler(GraphicsLevelMeters_BeforePrint);
                    
                }
            }
            return report;
        }

        /// <summary>
        /// Sets both the X axis step and its tick step to _shag, e.g. Shag 200 gives Step 200f and
        /// Ticks.Step 200. If sender is not a chart with an axis area, the exception is swallowed
        /// and the chart keeps its template settings.
        /// </summary>
        private void GraphicsLevelMeters_BeforePrint(object sender, System.EventArgs e)
        {
            try
            {
                (((sender as StiChart).Area as StiAxisArea).XAxis as IStiAxis).Step = (float)_shag;
                (((sender as StiChart).Area as StiAxisArea).XAxis as StiAxis).Ticks.Step = _shag;
            }
            catch { }
            
        }
    }
}
