/*
 * Supplies the shared pieces of automatic report generation: a helper that sets a ribbon button's
 * image and tooltip from the global start flag, and a base class with status text, a change event,
 * export-manager selection, timestamped output paths, period splitting and the report switches in
 * Settings. CheckOffAutoReport reads those switches and clears the start flag that the button
 * helper later reads.
 */
using System;
using System.IO;


using static Fendevik.Reports.DataAccessManager;
using Fendevik.Reports.XMLExport;
using SolroNor.Data;
using SolroNor.Properties;
using System.Windows.Forms;
using SolroNor;
using SolroNor.XMLExport;

namespace SolroNor.AutoReports
{
    public class ChangeButtonImageAutoReport
    {
        /// <summary>
        /// Picks the on or off image and tooltip from the static start flag. The tooltip texts come
        /// from MainThreadAutoReport's static fields, which read FormMain._loc when that type is
        /// first used.
        /// </summary>
        public void ButtonImageAutoReport(RibbonButton buttonAutoReport)
        {
            if (ValueForThreadAutoReport.__startAutoReport == true)
            {
                buttonAutoReport.LargeImage = Resources.AutoReport_on_24;
                buttonAutoReport.ToolTip = MainThreadAutoReport.StatusAutoReportOn;
            }
            else
            {
                buttonAutoReport.LargeImage = Resources.AutoReport_off_24;
                buttonAutoReport.ToolTip = MainThreadAutoReport.StatusAutoReportOff;
            }
        }
    }
    
    public class MainThreadAutoReport
    {
        public string _path { get; set; }
        protected PreviousPeriod PreviousPeriodUser = new PreviousPeriod();

        /// <summary>
        /// Set when the type is first used and set again by every constructor call, so the texts
        /// follow the localizer's current strings.
        /// </summary>
        public static string StatusAutoReportOn = FormMain._loc.GetString("AutoReportOn");
        public static string StatusAutoReportOff = FormMain._loc.GetString("AutoReportOff");

        public string Status = "";
        public MainThreadAutoReport()
        {
            StatusAutoReportOn = FormMain._loc.GetString("AutoReportOn");
            StatusAutoReportOff = FormMain._loc.GetString("AutoReportOff");
        }

        public delegate void StatusAutoRead(string status);
        public event StatusAutoRead Notify;

        /// <summary>
        /// Stores the text first, then raises Notify only if a handler is attached; with no
        /// handler, only Status changes.
        /// </summary>
        public void ChangeStatus(string _status)
        {
            Status = _status;
            if (Notify != null)
            {
                Notify(_status);
            }
        }

        /// <summary>
        /// Version 1 gets XmlExportManager1 and every other value falls back to XmlExportManager.
        /// Both are bound to the PostgreSQL database type and to the current organisation's Id, or 0 when
        /// organisations are not in use.
        /// </summary>
        protected static AbstractXMLExportAuto GetXmlExportManager(long ver)
        {
            if (ver == 1)
                return new XmlExportManager1(DataBaseManager.ConnectionString, DBTypes.Postgresql, new long?(DataManager.Instance.UseOrg ? DataManager.Instance.CurrentOrg.Id : 0L));

            return new XmlExportManager(DataBaseManager.ConnectionString, DBTypes.Postgresql, new long?(DataManager.Instance.UseOrg ? DataManager.Instance.CurrentOrg.Id : 0L));
        }

        public string ReportPath(string Path, String NameReport)
        {
            // Dots stand in for colons in the time because colons are not allowed in Windows file
            // names; two reports with the same name in the same second get the same path.
            string name = NameReport + "_" + DateTime.Now.ToString("yy.MM.dd HH.mm.ss");

            string Extension = ".xml";

            DirectoryInfo di = new DirectoryInfo(Path);
            // Listing the subfolders throws if the folder does not exist, so a missing folder
            // stops the call before a path is returned.
            di.GetDirectories();
                       
            return Path + "\\" + name + Extension;
        }

        /// <summary>
        /// Returns true, clears the start flag and announces the off status only when all six
        /// report flags are false; otherwise nothing changes.
        /// </summary>
        public bool CheckOffAutoReport()
        {
            // проверка, если ничего не выбрано - отключить автоотчёт
            if (!(Settings.Default.AutoReportUser ||
                Settings.Default.AutoReportCars ||
                Settings.Default.AutoReportOrg ||
                Settings.Default.AutoReportSumOrg ||
                Settings.Default.AutoReportPrice ||
                Settings.Default.AutoReportFuelSupply))
            {
                ValueForThreadAutoReport.__startAutoReport = false;
                ChangeStatus(FormMain._loc.GetString("AutoReportOff"));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Splits a count of seconds into hours, minutes and seconds, e.g. 3725 gives h = 1, m =
        /// (3725 - 3600) / 60 = 2, s = 5.
        /// </summary>
        protected void GetTime(int period, out int h, out int m, out int s)
        {
            h = period / 3600;
            m = (period - h * 3600) / 60;
            s = (period - h * 3600 - m * 60);
        }

        /// <summary>
        /// Clears only the six report flags; the start flag and Status are left as they are.
        /// </summary>
        public static void OffAutoReport()
        {
            Settings.Default.AutoReportUser = false;
            Settings.Default.AutoReportCars = false;
            Settings.Default.AutoReportOrg = false;
            Settings.Default.AutoReportSumOrg = false;
            Settings.Default.AutoReportPrice = false;
            Settings.Default.AutoReportFuelSupply = false;
            return;
        }

    }
}
