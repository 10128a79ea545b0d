/*
 * Runs periodic automatic report exports on background loops, one class per report kind, and each
 * loop polls once a second until FormMain._isExit is set. Each loop first checks the shared start
 * flag in ValueForThreadAutoReport and then its own enable setting. It keeps the shared ribbon
 * button's status in step through ChangeStatus and asks GetXmlExportManager for the exporter that
 * matches VersionTypeAutoReport. Id-based reports keep their resume point in
 * Properties.Settings.Default, as returned by the exporter. The transaction and org-sum reports
 * keep the start of their next time window only in a local variable. An exception inside an export
 * pass clears that kind's enable setting, so a failing report stops trying until it is switched on
 * again.
 */
using SolroNor;
using Fendevik.Reports.DataModel;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace SolroNor.AutoReports
{
    /// <summary>
    /// Static state shared by all the report loops. It is read on every pass, so a change is seen
    /// within about a second. The exception is the inner waiting loops of the fuel-supply, car and
    /// user reports, which watch only FormMain._isExit.
    /// </summary>
    public static class ValueForThreadAutoReport
    {
        /// <summary>
        /// Master switch. While it is false, each loop sets the status to off on every pass and
        /// exports nothing, whatever the per-report settings say.
        /// </summary>
        public static bool __startAutoReport { get; set; }
        public static string _status { get; set; }
        /// <summary>
        /// Its ToolTip is read before the try block on each enabled pass. It must therefore be
        /// assigned before the master switch and any report setting are both true, or the exception
        /// leaves the loop method.
        /// </summary>
        public static RibbonButton ButtonAutoReport { get; set; }
    }
    /// <summary>
    /// Numeric codes and localized display names for the auto-report kinds. The names are fetched
    /// once, when the class is first used, from the SolroNor.Dialogs resources in this assembly.
    /// </summary>
    public static class TypeAutoConfig
    {
        /// <summary>
        /// Must stay above the name fields: static field initializers run in textual order, and the
        /// GetString calls below need _loc to exist already.
        /// </summary>
        public static System.Resources.ResourceManager _loc = new System.Resources.ResourceManager("SolroNor.Dialogs", typeof(TypeAutoConfig).Assembly);
        /// <summary>
        /// NewConfig and ConfigDefault share the value 0, so a code of 0 cannot tell them apart.
        /// </summary>
        public static int NewConfig = 0;
        public static int ConfigDefault = 0;
        public static int ConfigUser = 1;
        public static int ConfigCar = 2;
        public static int ConfigOrs = 3;
        public static int ConfigSumOrg = 4;
        public static int ConfigTransaction = 5;
        public static int ConfigFuelSupply = 6;


        /// <summary>
        /// ResourceManager.GetString returns null for a missing key. These names go to ReportPath
        /// together with the report folder to build each output path.
        /// </summary>
        public static string NameAutoReportUser = _loc.GetString("FuelIssuanceByUsers");
        public static string NameAutoReportCars = _loc.GetString("FuelIssuanceByCars");
        public static string NameAutoReportOrg = _loc.GetString("FuelIssuanceByOrgs");
        public static string NameAutoReportSumOrg = _loc.GetString("FuelIssuanceBySumOrgs");
        public static string NameAutoReportTransaction = _loc.GetString("MoneySupplies");
        public static string NameAutoReportFuelSupply = _loc.GetString("FuelSupply");
    }
    public class ThreadReportFuelSupply : MainThreadAutoReport
    {


        /// <summary>
        /// Thread entry point; the argument is not used. Each enabled pass waits one full period
        /// from the moment it starts, exports once, then returns to the outer loop.
        /// </summary>
        public void StartAutoReportFuelSupply(Object sender)
        {

            while (!FormMain._isExit)
            {
                if (ValueForThreadAutoReport.__startAutoReport)
                {

                    // GetTime splits a period setting into hours, minutes and seconds through its
                    // out parameters. It runs on every pass while the master switch is on, even
                    // when this report is disabled.
                    GetTime(Properties.Settings.Default.PeriodAutoReportUser, out int hour, out int minute, out int second);
                    if (Properties.Settings.Default.AutoReportFuelSupply)
                    {
                        // Comparing the tooltip first avoids calling ChangeStatus every second
                        // when the indicator already shows the on status.
                        if (ValueForThreadAutoReport.ButtonAutoReport.ToolTip != StatusAutoReportOn)
                        {
                            ChangeStatus(StatusAutoReportOn);
                        }
                        try
                        {
                            _path = ReportPath(Properties.Settings.Default.PathAutoReports, TypeAutoConfig.NameAutoReportFuelSupply);
                            DateTime timePeriodAutoReport = DateTime.Now;
                          
                            // Adding the three parts gives a deadline one period after now.
                            // Because it is recomputed on each pass, consecutive exports are about
                            // one period plus the export time apart.
                            timePeriodAutoReport = timePeriodAutoReport.AddHours(hour);
                            timePeriodAutoReport = timePeriodAutoReport.AddMinutes(minute);
                            timePeriodAutoReport = timePeriodAutoReport.AddSeconds(second);

                            Int64 timePeriodReport = timePeriodAutoReport.Ticks;
                            // Blocks here until the deadline, polling once a second. Only
                            // FormMain._isExit ends the wait early, so switching this report or
                            // the master switch off is seen only after this export.
                            while (!FormMain._isExit)
                            {
                               
                                if (timePeriodReport <= DateTime.Now.Ticks)
                                {

                                    Int64 result;
                                    // Unlike the car, org and user exports, the stored id is
                                    // passed as it is, not plus one, and no end time is given.
                                    result = GetXmlExportManager(Properties.Settings.Default.VersionTypeAutoReport).AutoExportByFuelSupply(Properties.Settings.Default.AutoReportIdConfigFuelSupply, Properties.Settings.Default.AutoReportUsersEndIdFuelSupply, _path);
                                    // A result of 0 leaves the stored id untouched, so the next
                                    // pass starts again from the same point after another full
                                    // period.
                                    if (result == 0)
                                    {
                                        break;
                                    }

                                    Properties.Settings.Default.AutoReportUsersEndIdFuelSupply = result;

                                    break;
                                }
                                Thread.Sleep(1000);
                            }
                        }
                        catch (Exception)
                        {
                            // Clearing the setting stops further attempts; from the next pass on,
                            // the outer loop takes the disabled branch.
                            Properties.Settings.Default.AutoReportFuelSupply = false;
                            if (CheckOffAutoReport())
                            {
                                ChangeStatus(StatusAutoReportOff);
                            }
                        }

                    }
                    else
                    {
                        // The shared indicator follows CheckOffAutoReport, so this report being
                        // off does not by itself switch the status off.
                        if (CheckOffAutoReport())
                        {
                            ChangeStatus(StatusAutoReportOff);
                        }
                        else
                        {
                            ChangeStatus(StatusAutoReportOn);
                        }

                    }
                }
                else
                {
                    ChangeStatus(StatusAutoReportOff);
                }
                Thread.Sleep(1000);
            }

        }

    }
    public class ThreadReportCar : MainThreadAutoReport
    {


        /// <summary>
        /// Same blocking scheme as the fuel-supply loop, for cars. Each pass waits one period,
        /// exports the fillings after AutoReportCarsEndFillings, and stores the last filling the
        /// exporter returns.
        /// </summary>
        public void StartAutoReportCars(Object sender)
        {
            while (!FormMain._isExit)
            {
                if (ValueForThreadAutoReport.__startAutoReport)
                {

                    if (Properties.Settings.Default.AutoReportCars)
                    {
                        if (ValueForThreadAutoReport.ButtonAutoReport.ToolTip != StatusAutoReportOn)
                        {
                            ChangeStatus(StatusAutoReportOn);
                        }


                        try
                        {
                            _path = ReportPath(Properties.Settings.Default.PathAutoReports, TypeAutoConfig.NameAutoReportCars);
                            // Splits a period given in seconds by integer division. For example,
                            // 3725 gives hour 1, minute (3725 - 3600) / 60 = 2, and second 3725 -
                            // 3600 - 120 = 5.
                            int hour = Properties.Settings.Default.PeriodAutoReportCars / 3600;       //время в часах
                            int minute = (Properties.Settings.Default.PeriodAutoReportCars - hour * 3600) / 60;     //время в минутах
                            int second = Properties.Settings.Default.PeriodAutoReportCars - hour * 3600 - minute * 60;      //время в секундах

                            DateTime timePeriodAutoReport = DateTime.Now;
                            timePeriodAutoReport = timePeriodAutoReport.AddHours(hour);
                            timePeriodAutoReport = timePeriodAutoReport.AddMinutes(minute);
                            timePeriodAutoReport = timePeriodAutoReport.AddSeconds(second);

                            Int64 timePeriodReport = timePeriodAutoReport.Ticks;

                            while (!FormMain._isExit)
                            {
                                if (timePeriodReport <= DateTime.Now.Ticks)
                                {
                                    // The deadline's ticks bound the export's end, and the first
                                    // filling is AutoReportCarsEndFillings + 1, so the previous
                                    // export's last filling is not repeated.
                                    Int64 result = GetXmlExportManager(Properties.Settings.Default.VersionTypeAutoReport).AutoExportByCar(Properties.Settings.Default.AutoReportIdConfigCars, Properties.Settings.Default.AutoReportCarsEndFillings + 1, timePeriodReport, _path);
                                    // 0 means no new position; the stored value is kept and the
                                    // next pass waits another full period before asking again.
                                    if (result == 0)
                                    {
                                        break;
                                    }

                                    Properties.Settings.Default.AutoReportCarsEndFillings = result;

                                    break;
                                }

                                Thread.Sleep(1000);
                            }
                        }
                        catch (Exception)
                        {

                            // A failed export disables car reports until the setting is turned on
                            // again; the stored filling position is left as it was.
                            Properties.Settings.Default.AutoReportCars = false;
                            if (CheckOffAutoReport())
                            {
                                ChangeStatus(StatusAutoReportOff);
                            }
                        }
                    }
                    else
                    {
                        if (CheckOffAutoReport())
                        {
                            ChangeStatus(StatusAutoReportOff);
                        }
                        else
                        {
                            ChangeStatus(StatusAutoReportOn);
                        }
                    }
                }
                else
                {
                    ChangeStatus(StatusAutoReportOff);
                }
                Thread.Sleep(1000);
            }
        }

    }
    public class ThreadReportOrg : MainThreadAutoReport
    {

        /// <summary>
        /// Does not block. On each pass it checks whether one period has passed since testTime,
        /// which starts at the thread's start time and is reset to the current time after each
        /// export.
        /// </summary>
        public void StartAutoReportOrgs(Object sender)
        {
            DateTime testTime = DateTime.Now;

            while (!FormMain._isExit)
            {
                if (ValueForThreadAutoReport.__startAutoReport)
                {

                    if (Properties.Settings.Default.AutoReportOrg)
                    {
                        if (ValueForThreadAutoReport.ButtonAutoReport.ToolTip != StatusAutoReportOn)
                        {
                            ChangeStatus(StatusAutoReportOn);
                        }


                        try
                        {
                            _path = ReportPath(Properties.Settings.Default.PathAutoReports, TypeAutoConfig.NameAutoReportOrg);


                            int hour = Properties.Settings.Default.PeriodAutoReportOrg / 3600;       //время в часах
                            int minute = (Properties.Settings.Default.PeriodAutoReportOrg - hour * 3600) / 60;     //время в минутах
                            int second = Properties.Settings.Default.PeriodAutoReportOrg - hour * 3600 - minute * 60;      //время в секундах

                            // The deadline counts from testTime, not from now, so the period keeps
                            // running across passes instead of restarting every second. While the
                            // report is off, testTime does not move, so turning it back on after
                            // more than a period exports at once.
                            DateTime timePeriodAutoReport = testTime;

                            timePeriodAutoReport = timePeriodAutoReport.AddHours(hour);
                            timePeriodAutoReport = timePeriodAutoReport.AddMinutes(minute);
                            timePeriodAutoReport = timePeriodAutoReport.AddSeconds(second);

                            Int64 timePeriodReport = timePeriodAutoReport.Ticks;

                            Int64 currentTime = DateTime.Now.Ticks;
                            if (timePeriodReport <= currentTime)
                            {
                                // Exports the fillings after the stored position up to the
                                // deadline's ticks, so the last filling of the previous export is
                                // not sent again.
                                Int64 result = GetXmlExportManager(Properties.Settings.Default.VersionTypeAutoReport).AutoExportByOrg(Properties.Settings.Default.AutoReportIdConfigOrg, Properties.Settings.Default.AutoReportOrgsEndFillings + 1, timePeriodReport, _path);
                                // A result of 0 keeps the stored position, but testTime below
                                // still advances, so the next try comes one period later.
                                if (result != 0)
                                {
                                    Properties.Settings.Default.AutoReportOrgsEndFillings = result;
                                }
                                // The next period counts from when the export finished, not from
                                // the deadline. For example, with a 600-second period, a start at
                                // 10:00:00 and an export finishing at 10:10:05, the next deadline
                                // is 10:20:05.
                                testTime = DateTime.Now;
                            }
                        }
                        catch (Exception)
                        {
                            Properties.Settings.Default.AutoReportOrg = false;
                            if (CheckOffAutoReport())
                            {
                                ChangeStatus(StatusAutoReportOff);
                            }
                        }
                    }
                    else
                    {
                        if (CheckOffAutoReport())
                        {
                            ChangeStatus(StatusAutoReportOff);
                        }
                        else
                        {
                            ChangeStatus(StatusAutoReportOn);
                        }
                    }
                }
                else
                {
                    ChangeStatus(StatusAutoReportOff);
                }
                Thread.Sleep(1000);
            }
        }

    }
    public class ThreadReportPrice : MainThreadAutoReport
    {
        /// <summary>
        /// Exports money transactions over consecutive time windows. Each window runs from testTime
        /// to testTime plus PeriodAutoReportTransaction and is exported once its end has passed.
        /// </summary>
        public void StartAutoReportPrice(Object sender)
        {
            DateTime testTime = DateTime.Now;

            while (!FormMain._isExit)
            {
                if (ValueForThreadAutoReport.__startAutoReport)
                {
                    if (Properties.Settings.Default.AutoReportPrice)
                    {
                        if (ValueForThreadAutoReport.ButtonAutoReport.ToolTip != StatusAutoReportOn)
                        {
                            ChangeStatus(StatusAutoReportOn);
                        }

                        try
                        {
                            _path = ReportPath(Properties.Settings.Default.PathAutoReports, TypeAutoConfig.NameAutoReportTransaction);

                            int hour = Properties.Settings.Default.PeriodAutoReportTransaction / 3600;       //время в часах
                            int minute = (Properties.Settings.Default.PeriodAutoReportTransaction - hour * 3600) / 60;     //время в минутах
                            int second = Properties.Settings.Default.PeriodAutoReportTransaction - hour * 3600 - minute * 60;      //время в секундах

                            DateTime timePeriodAutoReport = testTime;
                            timePeriodAutoReport = timePeriodAutoReport.AddHours(hour);
                            timePeriodAutoReport = timePeriodAutoReport.AddMinutes(minute);
                            timePeriodAutoReport = timePeriodAutoReport.AddSeconds(second);

                            // The window's end is the planned deadline, not the moment of export,
                            // and the next window starts exactly at that end.
                            DateTime timeEndReport = timePeriodAutoReport;

                            DateTime timeStartReport = testTime;

                            DateTime currentTime = DateTime.Now;
                            // testTime moves by only one period per export, so windows missed
                            // while the report was off go out on later passes, about one per
                            // second. With a one-hour period starting at 08:00 and the report
                            // switched on at 11:30, windows 08–09, 09–10 and 10–11 are exported on
                            // three passes in a row, and 11–12 waits until 12:00.
                            if (timeEndReport <= currentTime)
                            {
                                // The exporter gets explicit start and end times and its result is
                                // not read. Progress therefore rests only on testTime, which is
                                // held in memory and starts again at the current time whenever the
                                // thread starts.
                                GetXmlExportManager(Properties.Settings.Default.VersionTypeAutoReport).AutoExportByAccountTransaction(Properties.Settings.Default.AutoReportIdConfigPrice, timeStartReport, timeEndReport, _path);

                                // The next window starts where this one ended.
                                testTime = timeEndReport;
                            }
                        }
                        catch (Exception)
                        {

                            Properties.Settings.Default.AutoReportPrice = false;
                            if (CheckOffAutoReport())
                            {
                                ChangeStatus(StatusAutoReportOff);
                            }
                        }
                    }
                    else
                    {
                        if (CheckOffAutoReport())
                        {
                            ChangeStatus(StatusAutoReportOff);
                        }
                        else
                        {
                            ChangeStatus(StatusAutoReportOn);
                        }
                    }
                }
                else
                {
                    ChangeStatus(StatusAutoReportOff);
                }
                Thread.Sleep(1000);
            }
        }

    }
    public class ThreadReportSumOrg : MainThreadAutoReport
    {

        /// <summary>
        /// Same windowed scheme as the transaction loop, using PeriodAutoReportOrgSum and
        /// AutoExportByOrgSum, including catching up on windows missed while the report was off.
        /// </summary>
        public void StartTAutoReportSumOrgs(Object sender)
        {
          
            DateTime testTime = DateTime.Now;
            
            while (!FormMain._isExit)
            {
                if (ValueForThreadAutoReport.__startAutoReport)
                {

                    if (Properties.Settings.Default.AutoReportSumOrg)
                    {
                        if (ValueForThreadAutoReport.ButtonAutoReport.ToolTip != StatusAutoReportOn)
                        {
                            ChangeStatus(StatusAutoReportOn);
                        }
                        try
                        {
                            _path = ReportPath(Properties.Settings.Default.PathAutoReports, TypeAutoConfig.NameAutoReportSumOrg);

                            int hour = Properties.Settings.Default.PeriodAutoReportOrgSum / 3600;       //время в часах
                            int minute = (Properties.Settings.Default.PeriodAutoReportOrgSum - hour * 3600) / 60;     //время в минутах
                            int second = Properties.Settings.Default.PeriodAutoReportOrgSum - hour * 3600 - minute * 60;      //время в секундах

                            DateTime timePeriodAutoReport = testTime;

                            timePeriodAutoReport = timePeriodAutoReport.AddHours(hour);
                            timePeriodAutoReport = timePeriodAutoReport.AddMinutes(minute);
                            timePeriodAutoReport = timePeriodAutoReport.AddSeconds(second);

                            DateTime timeEndReport = timePeriodAutoReport;

                            DateTime timeStartReport = testTime;

                            DateTime currentTime = DateTime.Now;
                            if (timeEndReport <= currentTime)
                            {
                                GetXmlExportManager(Properties.Settings.Default.VersionTypeAutoReport).AutoExportByOrgSum(Properties.Settings.Default.AutoReportIdConfigSumOrg, timeStartReport, timeEndReport, _path);
                                // Setting the next start to this window's end keeps windows back
                                // to back, with no gap or overlap, even when the export runs late.
                                testTime = timeEndReport;
                            }
                        }
                        catch (Exception)
                        {
                            Properties.Settings.Default.AutoReportSumOrg = false;
                            if (CheckOffAutoReport())
                            {
                                ChangeStatus(StatusAutoReportOff);
                            }
                        }
                    }
                    else
                    {
                        if (CheckOffAutoReport())
                        {
                            ChangeStatus(StatusAutoReportOff);
                        }
                        else
                        {
                            ChangeStatus(StatusAutoReportOn);
                        }
                    }
                }
                else
                {
                    ChangeStatus(StatusAutoReportOff);
                }
                Thread.Sleep(1000);
            }
        }
    }
    public class ThreadReportUser : MainThreadAutoReport
    {

        public void StartAutoReportUser(Object sender)
        {
            // The first period starts at the thread's start time; each later period starts where
            // the previous one ended.
            DateTime testTime = DateTime.Now;

            while (!FormMain._isExit)
            {
                if (ValueForThreadAutoReport.__startAutoReport)
                {

                    // GetTime returns the hours, minutes and seconds of PeriodAutoReportUser, and
                    // it runs on every pass while the master switch is on.
                    GetTime(Properties.Settings.Default.PeriodAutoReportUser, out int hour, out int minute, out int second);
                    if (Properties.Settings.Default.AutoReportUser)
                    {
                        if (ValueForThreadAutoReport.ButtonAutoReport.ToolTip != StatusAutoReportOn)
                        {
                            ChangeStatus(StatusAutoReportOn);
                        }

                        try
                        {
                            _path = ReportPath(Properties.Settings.Default.PathAutoReports, TypeAutoConfig.NameAutoReportUser);
                            // The end is now plus one period, while the start is testTime. After
                            // the report has been off for a while, the window sent to the exporter
                            // can therefore be longer than one period, because its start stays at
                            // the last window's end.
                            DateTime timePeriodAutoReport = DateTime.Now;
                            timePeriodAutoReport = timePeriodAutoReport.AddHours(hour);
                            timePeriodAutoReport = timePeriodAutoReport.AddMinutes(minute);
                            timePeriodAutoReport = timePeriodAutoReport.AddSeconds(second);

                            Int64 timePeriodReport = timePeriodAutoReport.Ticks;
                            Int64 startTimeReport = testTime.Ticks;
                            while (!FormMain._isExit)
                            {
                                if (timePeriodReport <= DateTime.Now.Ticks)
                                {
                                    Int64 result;
                                    List<FillingPrice> fillingPrices;


                                    // The previous period's prices and bounds are passed in before
                                    // they are overwritten below, and this period's prices come
                                    // back through fillingPrices. The first filling is the stored
                                    // position plus one, so the last one is not repeated.
                                    result = GetXmlExportManager(Properties.Settings.Default.VersionTypeAutoReport).AutoExportByUser(Properties.Settings.Default.AutoReportIdConfigUser, Properties.Settings.Default.AutoReportUsersEndFillings + 1, timePeriodReport, _path, out fillingPrices, PreviousPeriodUser.FillingPrices, PreviousPeriodUser.StartTime, PreviousPeriodUser.EndTime);
                                    // Only a nonzero result moves the stored position. The
                                    // previous-period record and testTime advance either way.
                                    if (result != 0)
                                    {
                                        Properties.Settings.Default.AutoReportUsersEndFillings = result;
                                    }
                                    // These assignments must follow the export call, because the
                                    // call reads the old values. If the call throws, they are
                                    // skipped and the record keeps the last successful period.
                                    PreviousPeriodUser.EndTime = timePeriodReport;
                                    PreviousPeriodUser.StartTime = startTimeReport;
                                    PreviousPeriodUser.FillingPrices = fillingPrices;
                                    // The next window starts exactly at this deadline, not at the
                                    // moment the export finished.
                                    testTime = timePeriodAutoReport;
                                    break;
                                }
                                Thread.Sleep(1000);
                            }
                        }
                        catch (Exception)
                        {

                            // A failure disables user reports; testTime and the previous-period
                            // record keep their last values for when the report is turned on
                            // again.
                            Properties.Settings.Default.AutoReportUser = false;
                            if (CheckOffAutoReport())
                            {
                                ChangeStatus(StatusAutoReportOff);
                            }
                        }
                    }
                    else
                    {
                        if (CheckOffAutoReport())
                        {
                            ChangeStatus(StatusAutoReportOff);
                        }
                        else
                        {
                            ChangeStatus(StatusAutoReportOn);
                        }

                    }

                }
                else
                {
                    ChangeStatus(StatusAutoReportOff);
                }
                Thread.Sleep(1000);
            }

        }

    }
}
