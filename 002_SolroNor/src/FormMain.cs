/*
 * Runs the main window's startup when it is first shown. It sets the UI culture, reads the
 * PostgreSQL settings and opens the database, checks the schema version against the required one,
 * and asks the user to log on. After a successful logon it starts the auto-updater task and worker
 * threads for automatic reports, connection-status polling, info messages and version checking.
 * Those sources call back into the handlers here, which match their data to controller items in
 * exListBox1 by controller Id and marshal list repaints to the UI thread with BeginInvoke. Logon
 * state lives in static fields, so ShowFormLogon can tell a cancel before any successful logon
 * from a cancel after one.
 */
using SolroNor.AutoReports;
using SolroNor.Source;
using SolroNor.Source.Config;
using SolroNor.Source.Config.AutoUpdaterInsertion;
using SolroNor.Source.Config.MessageInfo;
using SolroNor.Source.Config.Password;
using SolroNor.Source.Config.StatusConnect;
using SolroNor.Source.Data;
using SolroNor.Source.Utils2.Communicator;
using SolroNor.Source.Utils2.Structs;
using Npgsql;
using SolroNor.Data;
using SolroNor.Utils;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Fendevik.Reports;
using FendevikVideo.Remoting;
using Microsoft.Win32;

namespace SolroNor
{
    public partial class FormMain : Form, IProgress
    {
        /// <summary>
        /// User type of the logged-on user, copied from DbUsers.UserType in EnterProgramm. It is
        /// passed to EnableAdminControls, and it must equal 2 (with _IdOrg 0) for ribbonPanel21 and
        /// ribbonButton45 to stay visible.
        /// </summary>
        public static long CurrentUser { get; set; }

        /// <summary>
        /// Id taken as the first element returned by DbUsers.GetPasswordUser for the selected user
        /// name; it is the key for the password-expiry check.
        /// </summary>
        private static long _currentUserId;

        /// <summary>
        /// Organization of the logged-on user; 0 means no organization. It is also passed to the
        /// logon form before the user is chosen.
        /// </summary>
        private static long _IdOrg;

        /// <summary>
        /// Runs OnThreadAutoStart. Each report thread field below runs the Start method of its
        /// matching ThreadReport* object.
        /// </summary>
        private Thread _threadAuto;

        private Thread _threadAutoReportUser;

        private Thread _threadAutoReportCar;

        private Thread _threadAutoReportOrg;

        private Thread _threadAutoReportSumOrg;

        private Thread _threadAutoReportTransaction;

        private Thread _threadAutoReportFuelSupply;

        /// <summary>
        /// Runs StatusConnectController.StartThreadCheckConnection, which feeds
        /// _threadStatusConnectCheck_Status and _threadStatucConnect_Notify.
        /// </summary>
        private Thread _threadStatusConnect;



        /// <summary>
        /// Delegate wrapping UpdateStatus. It is created at the end of EnterProgramm and invoked on
        /// the UI thread when the connection status changes.
        /// </summary>
        public UpdateControllers updateControllers;

        /// <summary>
        /// Runs OnThreadVersion, so the online version check stays off the UI thread.
        /// </summary>
        private Thread _threadCheckVersion;

        private ToolStripButton toolStripButtonAutoReport;

        private PictureBox pictureBoxzenlator;

        private RibbonButton ribbonButton45;

        private SolroNor.Controls.ListBox.exListBox exListBox1;

        private RibbonPanel ribbonPanel21;

        /// <summary>
        /// Gate for all list-updating handlers; while it is false they leave the controller items
        /// untouched.
        /// </summary>
        private bool _isDrawLicense;

        /// <summary>
        /// PostgreSQL connection string built in FormMain_Shown. EnterProgramm also uses it to fill
        /// a new database when no users are found.
        /// </summary>
        private string connectionString;

        /// <summary>
        /// Used only for the password-expiry check after a type 1 logon.
        /// </summary>
        private Passwords _passwords;


        /// <summary>
        /// Swaps the auto-report button image when a report thread sends a new status text.
        /// </summary>
        private ChangeButtonImageAutoReport ChangeButtonAutoReport;

        ThreadReportUser _threadReportUser;

        ThreadReportCar _threadReportCar;

        ThreadReportOrg _threadReportOrg;

        ThreadReportSumOrg _threadReportSumOrg;

        /// <summary>
        /// Price report object; its thread is stored in _threadAutoReportTransaction.
        /// </summary>
        ThreadReportPrice _threadReportPrice;

        ThreadReportFuelSupply _threadReportFuelSupply;

        /// <summary>
        /// Polls controller connections and raises Status with per-controller data and Notify when
        /// anything changed.
        /// </summary>
        StatusConnectController _threadStatusConnectCheck;

        /// <summary>
        /// Times startup. It is paused while the logon dialog is open, so time spent typing is not
        /// counted.
        /// </summary>
        Stopwatch stop;

        /// <summary>
        /// Started near the end of FormMain_Shown, after the worker threads.
        /// </summary>
        MessageInfoFendevikShow _infoMessageThread;

        /// <summary>
        /// Set to true by ShowFormLogon after the first successful logon; after that, cancelling
        /// the dialog returns -2 instead of -1.
        /// </summary>
        public static bool AuthorizationProgram;


        /// <summary>
        /// Проверить базу данных
        /// </summary>
        private bool CheckVersionDB(DbVersions reqVersion)
        {
            Stopwatch watch = new Stopwatch();
            watch.Reset();
            watch.Start();
            bool retVal = false;
            using (FendevikDB DB = new FendevikDB())
            {
                try
                {
                    watch.Reset();
                    watch.Start();
                    // Проверка версии
                    long[] version = SolroNor.Data.DbVersions.GetFirst(out string VarError);
                    // A null result means no version row could be read; the method then returns
                    // false, and the caller closes the form.
                    if (version == null)
                    {
                        _logger.Error("Не найдена версия БД (global)");
                        MessageBox.Show(_loc2.GetString("NotFoundVersionDatabase"), _loc.GetString("CAPTION_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        _logger.Info("Версия БД (global) - {0}.{1}. Требуется - {2}.{3}", version[0], version[1], reqVersion.Major, reqVersion.Minor);
                        // Only an exact match on both parts passes, so a newer database fails the
                        // check just like an older one.
                        if (version[0] == reqVersion.Major && version[1] == reqVersion.Minor)
                        {
                            retVal = true;
                        }
                        else
                        {
                            // Without PostgreSQL no explanation is shown, but the method still
                            // returns false.
                            if (AppGlobalConfig.UsePSQL())
                            {
                                string message = string.Empty;
                                // Older database: with 3.4 stored and 3.5 required, the message
                                // tells the administrator to update the database with
                                // WizardUpdater.exe.
                                if (version[0] < reqVersion.Major || (version[0] == reqVersion.Major && version[1] < reqVersion.Minor))
                                {

                                    message = string.Format(_loc2.GetString("CurrentDBVersion") + " - {0}.{1}. " + _loc2.GetString("Needed") + " - {2}.{3}\r\n" + _loc2.GetString("AdminMustUpdateDB") + "\r\n\r\n" + _loc2.GetString("RunFile") + " \"WizardUpdater.exe\"",
                                        version[0], version[1], reqVersion.Major, reqVersion.Minor);
                                }


                                // Newer database: with 3.6 stored and 3.5 required, the message
                                // tells the user to update the program instead.
                                if (version[0] > reqVersion.Major || (version[0] == reqVersion.Major && version[1] > reqVersion.Minor))
                                {
                                    message = _loc2.GetString("CurrentDBVersion") + " - " + version[0] + "." + version[1] + _loc2.GetString("Needed") + " - " + reqVersion.Major + "." + reqVersion.Minor + " \r\n" + _loc2.GetString("NeedUpdateSoft") + "\r\n" + _loc2.GetString("ErrorVersionDBSiteFendevik");
                                }



                                using (new CenterWinDialog(this))
                                {
                                    MessageBox.Show(message, _loc.GetString("CAPTION_Info"), MessageBoxButtons.OK,
                                            MessageBoxIcon.Information);
                                }
                            }
                            // Any mismatch gives false, even after the message is shown.
                            retVal = false;
                        }


                    }
                }
                catch (Exception excVers)
                {
                    // Any read error is reported as a missing version and leaves retVal false.
                    string message = _loc2.GetString("NotFoundVersionDatabase") + "\r\n" + excVers.Message;
                    MessageBox.Show(message, _loc.GetString("CAPTION_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _logger.Error(excVers, message);
                }
            }
            return retVal;
        }

        private void FormMain_Shown(object sender, EventArgs e)
        {
            // The order of the steps below matters: culture first, then the database, then the
            // version check, then logon, and only then the background threads, which need a
            // logged-on user and an open database.
            pictureBoxzenlator.Visible = true;

            #region Get_IP_ADDRESS
            try
            {
                // Takes the first address the host name resolves to. A resolution failure is
                // ignored and leaves IpAddress unchanged.
                IpAddress = System.Net
                              .Dns
                              .GetHostByName(System.Net.Dns.GetHostName())
                              .AddressList[0].ToString();
            }
            catch 
            {

            }
            #endregion




            // Startup timing begins here. EnterProgramm pauses and resumes this stopwatch around
            // the logon dialog.
            stop.Reset();
            stop.Start();


            #region RUSSIA OR ENGLISH ???
            UpdateToolStripMenuItemOnText();
            #endregion

            #region!
            // With auto logon and auto read both enabled, startup waits Timeout seconds first, for
            // example 5 gives a 5000 ms pause on the UI thread.
            if (Program.ProgramRunСonfig.Valid && Program.ProgramRunСonfig.AutoLogon && Program.ProgramRunСonfig.AutoRead)
            {                
                System.Threading.Thread.Sleep(Program.ProgramRunСonfig.Timeout * 1000);
            }
            #endregion
            string lang = string.Empty;
            #region выставляем язык
            try
            {
                // A null Language keeps lang empty, which selects Russian below. An error reading
                // the config shows a warning and requests application exit.
                if (Program.ProgramRunСonfig.Language != null)
                {
                    lang = Program.ProgramRunСonfig.Language.ToLower();
                }
            }
            catch (Exception exLang)
            {
                MessageBox.Show(_loc2.GetString("NotFoundProgrammConfig") + "\r\n" + exLang.Message, _loc.GetString("CAPTION_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Application.Exit();
            }

            // Only "en" and "lt" (any letter case, because of ToLower) are recognized; every other
            // value falls back to Russian for both culture and UI culture.
            if (lang == "en")
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en");
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
            }
            else if (lang == "lt")
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("lt");
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("lt");
            }
            else // По умолчанию - русский
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("ru");
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("ru");
            }
            #endregion


            #region ConnectionDB
            // Проверка настроек подключения к БД
            if (AppGlobalConfig.UsePSQL())
            {
                // The stored PostgreSQL config is deleted before it is read again, then the
                // connection string for the default database is built from it.
                DataBaseManager.DeletePostgreSqlConfig();
                // Параметры подключения к БД
                try
                {
                    DataBaseManager.ReadPostgreSqlConfig();
                    connectionString =
                        DataBaseManager.CreateConnectionString(DataBaseManager.DataBaseDefaultName);
                }
                catch (Exception excReadConfig)
                {
                    string message = _loc2.GetString("DBConnectionSettingsReadError") + "\r\n" + excReadConfig.Message;
                    _logger.Error(excReadConfig, message);
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(message, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // Exit is only requested here; the method carries on with whatever
                    // connectionString holds.
                    Application.Exit();
                }


                Stopwatch watch = new Stopwatch();
                watch.Start();
                // Регистрация провайдера PostgreSQL
                FendevikDB.RegisterDataProviderPostgreSQL();
                // Строка подключения БД PostgreSQL
                BLToolkit.Data.DbManager.AddConnectionString("PostgreSQL", "Default", connectionString);
                try
                {
                    // Opens one connection and shares it through FendevikDBConnection.Connection.
                    // A failure is ignored, because TryOpenDataBasePostgre below decides whether
                    // startup goes on.
                    DbConnection connectio = new NpgsqlConnection(connectionString);
                    connectio.Open();
                    FendevikDBConnection.Connection = connectio;
                }
                catch
                {
                    // ignored
                }

                watch.Stop();

                // Открытие базы данных
                if (DataBaseManager.TryOpenDataBasePostgre(connectionString, out string connErr) == false)
                {
                    // An unreachable database ends startup: the error is logged and shown, and the
                    // application exits.
                    string message = _loc2.GetString("DBConnectionError") + "\n" + connErr;
                    _logger.Error(message);
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(message, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    Application.Exit();
                    return;
                }
            }



            #endregion


            // The data-access layer is set up only after the connection checks, since later steps
            // read through it.
            SolroNor.Data.DataAccessFactory.Instance.Init();

            #region AutoInsertionModule
            // The motherboard, indicator and keyboard JSON files are read before the auto-updater
            // task starts.
            FtpJsonMotherboard.ReadFileFtpJsonMotherboard(); //Считываем файл JSON при открытии приложения
            FtpJsonMotherboard.ReadFileFtpJsonIndicator(); //Считываем файл JSON при открытии приложения Индикаторов
            FtpJsonMotherboard.ReadFileFtpJsonKeyboard(); //Считываем файл JSON при открытии приложения клавиатуры
            TaskAutoUpdater.MainTaskRun();
            // These handlers update the controller items in exListBox1 with the auto-updater
            // status.
            TaskAutoUpdater.GetStatusController += TaskAutoUpdater_GetStatusController;
            TaskAutoUpdater.GetStatusEndControllers += TaskAutoUpdater_GetStatusEndControllers;
            #endregion

            #region CheckVersionDB
            // The required version comes from the DataBaseManager constants; any mismatch closes
            // the form before logon.
            DbVersions requiredVersion = new DbVersions();
            requiredVersion.Major = DataBaseManager.REQUIRED_MAJOR;
            requiredVersion.Minor = DataBaseManager.REQUIRED_MINOR;
            if (!CheckVersionDB(requiredVersion))
            {
                Close();
                return;
            }
            #endregion



            EnterProgramm();
            // EnterProgramm closes the form when logon is cancelled for the first time or the user
            // list cannot be read. Closing the main form disposes it, so this check stops the rest
            // of startup.
            if (IsDisposed)
            {
                return;
            }

            #region SA32_ADvertising
            // Next(0, 11) returns 0 to 10, so the advertising dialog opens on about 1 start in 11.
            if (new Random().Next(0, 11) == 1)
            {
                FormAdvertising formAdvertising = new FormAdvertising();
                formAdvertising.ShowDialog();
            }
            #endregion


            #region ThreadAutoReport
            #region AutoReport
            // Each report object gets its own thread, and all of them send status text to
            // _threadReport_Notify through Notify.
            _threadAuto = new Thread(OnThreadAutoStart);
            _threadAuto.Start();


            _threadReportUser = new ThreadReportUser();
            _threadAutoReportUser = new Thread(_threadReportUser.StartAutoReportUser);
            _threadAutoReportUser.Start();
            _threadReportUser.Notify += _threadReport_Notify;


            _threadReportCar = new ThreadReportCar();
            _threadAutoReportCar = new Thread(_threadReportCar.StartAutoReportCars);
            _threadAutoReportCar.Start();
            _threadReportCar.Notify += _threadReport_Notify;

            _threadReportOrg = new ThreadReportOrg();
            _threadAutoReportOrg = new Thread(_threadReportOrg.StartAutoReportOrgs);
            _threadAutoReportOrg.Start();
            _threadReportOrg.Notify += _threadReport_Notify;

            _threadReportSumOrg = new ThreadReportSumOrg();
            _threadAutoReportSumOrg = new Thread(_threadReportSumOrg.StartTAutoReportSumOrgs);
            _threadAutoReportSumOrg.Start();
            _threadReportSumOrg.Notify += _threadReport_Notify;

            _threadReportPrice = new ThreadReportPrice();
            // The price report runs on the thread stored in _threadAutoReportTransaction.
            _threadAutoReportTransaction = new Thread(_threadReportPrice.StartAutoReportPrice);
            _threadAutoReportTransaction.Start();
            _threadReportPrice.Notify += _threadReport_Notify;



            _threadReportFuelSupply = new ThreadReportFuelSupply();
            _threadAutoReportFuelSupply = new Thread(_threadReportFuelSupply.StartAutoReportFuelSupply);
            _threadAutoReportFuelSupply.Start();
            _threadReportFuelSupply.Notify += _threadReport_Notify;
            // The Telegram bot is given ReportManager's send method as its callback for sending
            // reports.
            SolroNor.Source.Config.ProgramConfigTelegramBot.StartTelegramBot(ReportManager.Instance.SendReportToTelegram);



            #endregion

            #region StatucConnect
            // The status checker gets the form's logger. Status updates list items and Notify
            // triggers a repaint.
            _threadStatusConnectCheck = new StatusConnectController(_logger);
            _threadStatusConnectCheck.Status += _threadStatusConnectCheck_Status;
            _threadStatusConnect = new Thread(_threadStatusConnectCheck.StartThreadCheckConnection);
            _threadStatusConnect.Start();
            _threadStatusConnectCheck.Notify += _threadStatucConnect_Notify;
            #endregion
            #endregion


            #region Messages
            _infoMessageThread.Start();
            #endregion

            Refresh();
            #region AutoOnlineVers
            _threadCheckVersion = new Thread(OnThreadVersion);
            _threadCheckVersion.Start();
            #endregion

            #region LoadListBoxSOFT
            // Fills the software list box after the threads are running.
            UpdateListBox();
            #endregion


            #region MonitoringSoftware
            MonitoringSoftware();
            #endregion

            #region AdmitSetUpsoftware
            AddUserIdEqual0();
            #endregion
        }

        /// <summary>
        /// Called when the auto-updater finishes a pass. It looks up every controller item's status
        /// in the full list, so controllers that are missing from it get the GetStatus defaults.
        /// </summary>
        private void TaskAutoUpdater_GetStatusEndControllers(List<ConnectionControllers> list)
        {
            try
            {
                if (_isDrawLicense)
                {
                    for (int i = 0; i < exListBox1.Items.Count; i++)
                    {

                        SolroNor.Controls.ListBox.exListBoxItem exListControllerBoxItem = exListBox1.Items[i] as SolroNor.Controls.ListBox.exListBoxItem;

                        // Only controller items take status text; other entries in exListBox1 are
                        // skipped.
                        if (_isDrawLicense && exListControllerBoxItem != null && exListControllerBoxItem.IsController)
                        {
                            var (status, statusController) = GetStatus(exListControllerBoxItem.Controller.Id, list);

                            exListControllerBoxItem.Controller.AutoUpdaterGenericText(status, statusController);
                        }
                    }
                }
            }
            catch
            {
            }

            try
            {
                // The repaint is posted to the UI thread. Exceptions from BeginInvoke, such as
                // when the window handle does not exist yet, are swallowed.
                this.BeginInvoke(new Action(() => { exListBox1.Refresh(); }));
            }
            catch
            {
            }
        }


        (StatusAutoUpdating, StatusController) GetStatus(long idController, List<ConnectionControllers> list)
        {
            StatusAutoUpdating statusAutoUpdating = new StatusAutoUpdating
            {
                StatusMotherboard = 255,
                StatusProgress = 255,
                StatusIndicator1 = 255,
                StatusIndicator2 = 255,
                StatusKeyboard1 = 255,
                StatusKeyboard2 = 255
            };

            StatusController statusController = new StatusController
            {
                StatusMainController = 255,
                StatusFilling = 100
            };

            foreach (ConnectionControllers connectionController in list)
            {
                foreach (ControllerAutoUpdater contShortVers in connectionController.ListControllers)
                {
                    if (contShortVers.Controller.Id == idController)
                    {
                        return (contShortVers.Status, contShortVers.StatusController);
                    }
                }
            }

            return (statusAutoUpdating, statusController);
        }


        /// <summary>
        /// Updates one controller during an update pass. Only the item whose controller Id equals
        /// the reported one is changed, then the whole list is repainted.
        /// </summary>
        private void TaskAutoUpdater_GetStatusController(ControllerAutoUpdater controller)
        {
            try
            {
                if (_isDrawLicense)
                {
                    for (int i = 0; i < exListBox1.Items.Count; i++)
                    {

                        SolroNor.Controls.ListBox.exListBoxItem exListControllerBoxItem = exListBox1.Items[i] as SolroNor.Controls.ListBox.exListBoxItem;

                        if (_isDrawLicense && exListControllerBoxItem != null && exListControllerBoxItem.IsController && exListControllerBoxItem.Controller.Id == controller.Controller.Id)
                        {
                            StatusAutoUpdating sAuI = controller.Status;
                            StatusController sCI = controller.StatusController;

                            exListControllerBoxItem.Controller.AutoUpdaterGenericText(sAuI, sCI);
                        }
                    }
                }
            }
            catch
            {
            }

            try
            {
                this.BeginInvoke(new Action(() => { exListBox1.Refresh(); }));
            }
            catch
            {
            }

        }


        /// <summary>
        /// Receives polled connection data and sets each controller item's connection image from
        /// the entry whose IdController matches the item's controller Id.
        /// </summary>
        private void _threadStatusConnectCheck_Status(List<StatusConnectList> list)
        {
            try
            {
                if (_isDrawLicense)
                {
                    for (int i = 0; i < exListBox1.Items.Count; i++)
                    {
                        SolroNor.Controls.ListBox.exListBoxItem item = exListBox1.Items[i] as SolroNor.Controls.ListBox.exListBoxItem;
                        if (_isDrawLicense && item != null && item.IsController)
                        {
                            // A controller can have several entries; only the first one is used
                            // below.
                            var templist = list
                                .Where(c => c.IdController == item.Controller.Id)
                                .ToList();

                            if (templist == null)
                            {
                                item.Controller.StatusConnect = StatusImageConnection.GetImageConnection(-95);
                            }
                            else
                            {
                                // Добавление информации о номере устройств
                                if (templist.Count > 0)
                                {
                                    // The first matching entry is stored as StatusLic, which
                                    // carries the device number information.
                                    item.Controller.StatusLic = templist[0];
                                }

                                // No entry, or a null first entry, gives the image for the fixed
                                // value -95.
                                if (templist.Count == 0)
                                {
                                    item.Controller.StatusConnect = StatusImageConnection.GetImageConnection(-95);
                                }
                                else if (templist[0] == null)
                                {
                                    item.Controller.StatusConnect = StatusImageConnection.GetImageConnection(-95);
                                }
                                else if (templist[0].VersionController == 1)
                                {
                                    item.Controller.StatusConnect = StatusImageConnection.GetImageConnection(templist[0].CSQ);
                                }
                                else
                                {
                                    var imageStatusConnect = StatusImageConnection.SetImageVer2(templist[0]);
                                    item.Controller.StatusConnect = imageStatusConnect;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Runs the logon. It reads the user list (filling a new database if there is none), shows
        /// the logon dialog and sets the current user, organization and admin controls. Then it
        /// optionally starts auto reading, hides the admin-only ribbon items and creates
        /// updateControllers.
        /// </summary>
        private void EnterProgramm()
        {
            using (FendevikDB db = new FendevikDB())
            {
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    int indexUser;
                    string[] usersNames;
                    // Returns user ids, and the names through usersNames, in the same order; the
                    // logon dialog's selected index is used to pick the id from query.
                    long[] query = SolroNor.Data.DbUsers.GetUsersToLogin(out usersNames);


                    // Null means the user list could not be read, which is taken as an empty
                    // database: it is filled through connectionString and read again.
                    if (query == null)
                    {
                        SolroNor.Data.DataBaseManager.FillNewDB(connectionString);
                        query = SolroNor.Data.DbUsers.GetUsersToLogin(out usersNames);
                    }

                    // GetOrgFirstUser(0) returns a nonzero value when the admin account is tied to
                    // an organization; only a warning is shown and logon goes on.
                    if (SolroNor.Data.DbUsers.GetOrgFirstUser(0) != 0) //Прока на то, чтобы у аккаунта Админ было нельзя добавлять организации
                    {
                        long idUsers = SolroNor.Data.DbUsers.GetOrgFirstUser(1);

                        string massage = _loc2.GetString("AdminAttachedToOrganisationError") + "\r\n\r\n"
                                      + _loc2.GetString("AdminOrgWillBeDeleted") + "\r\n"
                                      + "\r\n" + _loc2.GetString("IfOrgAdminNeededAddNew");
                        AppNotificationManager.Instance.ShowInfo(massage, this);
                    }
                    string name;
                    int result = 1;
                    name = string.Empty;
                    if (Program.ProgramRunСonfig.Valid && Program.ProgramRunСonfig.AutoLogon)
                    {
                        // With auto logon, the organization is passed to the logon form before any
                        // user is chosen.
                        _IdOrg = SolroNor.Data.DbUsers.GetOrgFirstUser(0);
                    }

                    // result is set to 1 just above, so this block always runs.
                    if (result != 0)
                    {
                        stop.Stop();
                        // Despite the variable names, name receives the password text and select
                        // receives the user name, matching the out order of ShowFormLogon.
                        indexUser = ShowFormLogon(usersNames, out name, out string select);
                        stop.Start();

                        // -1 is a first cancel, so the program closes; -2 is a cancel after an
                        // earlier successful logon, so the current session is kept.
                        if (indexUser == -1)
                        {
                            Close();
                        }
                        else if (indexUser == -2)
                        {
                            return;
                        }
                        else
                        {

                            // Types 0 and 1 choose a user from the list. Any other type uses a
                            // typed login and is handled in the else branch.
                            if (SolroNor.Properties.Settings.Default.AuthenticationUsersType == 0 || SolroNor.Properties.Settings.Default.AuthenticationUsersType == 1)
                            {




                                // query[indexUser] maps the chosen row to a user id; First throws
                                // if that id is missing, and the catch below then closes the form.
                                SolroNor.Data.DbUsers user = db.Users
                                                .Where(u => u.Id == query.ElementAt(indexUser))
                                                .First();


                                SolroNor.Data.DbUsers dbUser = db.Users
                                                .Select(c => c)
                                                .Where(c => c.Id == query.ElementAt(indexUser))
                                                .First();

                                _IdOrg = user.IdOrg;


                                // CurrentUser holds the user type, not the id; EnableAdminControls
                                // reads it as a permission level.
                                CurrentUser = (long)user.UserType;
                                DataManager.Instance.CurrentUser = user;
                                ReportCfgForm.idUserAutorizer = user.Id;
                                stop.Stop();

                                this.Text = SolroNor.LocStrings.GetStringFormNames("Soft Name");
                                // The title shows the user name, followed by the organization name
                                // only when organizations are in use, for example "Name (Ivanov,
                                // Org1)".
                                this.Text = this.Text + " (" + select
                                            + (DataManager.Instance.UseOrg
                                                ? ", " + DataManager.Instance.CurrentOrg.Name
                                                : "") + ")";
                                // GetPasswordUser looks up by the user name shown in the dialog,
                                // so two users with the same name would give the first match.
                                _currentUserId = SolroNor.Data.DbUsers.GetPasswordUser(select)[0];

                                SolroNor.Data.FendevikDbLogActionUser.Insert(_locAction.GetString("LogonProgram"));


                                _logger.Info("Успешный вход пользователя - {0}. ID[{1}]", user.FullName, user.Id.ToString());
                                _logger.Info("Организация пользователя - {0}", DataManager.Instance.UseOrg ? DataManager.Instance.CurrentOrg.Name : "<нет>");

                                #region  Если включен парольный вход для пользователей, то блокируем кнопки "Пользователи" и Сервис

                                EnableAdminControls(CurrentUser);
                                #endregion



                                #region  Проверка срока действия пароля
                                // Password expiry is checked only for type 1. It is skipped for
                                // the main admin, while the password still works, and when NoPassword is
                                // set.
                                if (SolroNor.Properties.Settings.Default.AuthenticationUsersType == 1)
                                {
                                    var statys = _passwords.CheckStatusPassword(_currentUserId);
                                    if (statys != Passwords.StatusPassword.AdminMain && statys != Passwords.StatusPassword.Working &&
                                        SolroNor.Properties.Settings.Default.NoPassword == false)
                                    {
                                        NotificationPassword notificationPassword = new NotificationPassword(_loc2, statys, Passwords.TypeChangePassword.New);
                                        notificationPassword.ShowDialog();
                                    }
                                }
                                #endregion
                            }
                            else
                            {

                                // For login-based authentication the user with Id 1 is set as the
                                // current data user, and the organization is cleared.
                                SolroNor.Data.DbUsers User2 = db.Users
                                                .Where(u => u.Id == 1)
                                                .First();


                                DataManager.Instance.CurrentUser = User2;
                                ReportCfgForm.idUserAutorizer = 1;
                                _IdOrg = 0;

                                // The admin list is a CRLF-separated setting with empty lines
                                // dropped. A login that exactly matches one entry (case-sensitive)
                                // gets level 2, and anything else gets level 1.
                                string[] arrAdmins = SolroNor.Properties.Settings.Default.AuthenticationUsersAdmins.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                                bool IsAdmins = false;
                                for (int i = 0; i < arrAdmins.Length; i++)
                                {
                                    if (arrAdmins[i] == select)
                                    {
                                        IsAdmins = true;
                                        break;
                                    }
                                }
                                EnableAdminControls(IsAdmins ? 2 : 1);

                            }

                            // Runs after both branches, once a user is set.
                            CheckControllersDatesExist();
                        }

                    }
                }
                catch (Exception excUserQuery)
                {
                    // Any error while reading users or applying the logon is shown, and the form
                    // is closed.
                    string message = _loc2.GetString("UserListReadError_") + "\r\n" + excUserQuery.Message;
                    _logger.Error(excUserQuery, message);
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(message, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    Close();
                }
                finally
                {
                    // The wait cursor set at the start is restored on every path, including
                    // errors.
                    this.Cursor = Cursors.Default;
                }



                try
                {

                    // Auto reading is started as if the toolbar button had been clicked; its
                    // errors are ignored.
                    if (Program.ProgramRunСonfig.AutoRead)
                        tsddbReadAuto_Click(null, null);
                }
                catch (Exception)
                {

                }
                // The admin-only ribbon items stay visible only for user type 2 with no
                // organization; for example, type 2 with organization 5 hides them.
                if (_IdOrg != 0 || CurrentUser != 2)
                {
                    ribbonPanel21.Visible = false;
                    ribbonButton45.Visible = false;
                }
                db.Dispose();
                db.Close();
            }
            // Монитор.

            updateControllers = new UpdateControllers(UpdateStatus);
        }


        #region SoftwareMonitoring
        private void OnThreadVersion(object sender)
        {
            CheckVersionFendevik();
        }
        #endregion

        /// <summary>
        /// The method has no await, so it runs synchronously. It opens a new connection and only
        /// writes an open failure to the console.
        /// </summary>
        public async Task DataBaseConnection(string connectionString)
        {
            NpgsqlConnection connection = new NpgsqlConnection(connectionString);
            try
            {
                connection.Open();
            }
            catch (Exception error)
            {
                Console.WriteLine("DataBaseConnection " + error);
            }
        }


        /// <summary>
        /// Called by each report thread. The button image is changed only when the status text
        /// differs from the current tooltip, so repeated equal messages cause no redraw.
        /// </summary>
        private void _threadReport_Notify(string status)
        {
            if (toolStripButtonAutoReport.ToolTipText != status)
            {
                toolStripButtonAutoReport.ToolTipText = status;
                ChangeButtonAutoReport.ButtonImageAutoReport(ValueForThreadAutoReport.ButtonAutoReport);
            }
        }

        /// <summary>
        /// Only a change triggers work. The update is posted to the UI thread, and it is skipped
        /// while the form is hidden.
        /// </summary>
        private void _threadStatucConnect_Notify(bool StatusChanged)
        {
            if (StatusChanged)
            {
                try
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        if (Visible)
                        {
                            // Runs UpdateStatus through updateControllers before the list is
                            // repainted.
                            this.Invoke(updateControllers);
                            this.Invoke(new MethodInvoker(delegate ()
                            {
                                exListBox1.Refresh();
                            }));
                        }
                    }));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns the chosen list index for types 0 and 1, or 0 for a typed login. A cancel
        /// returns -1 before any successful logon and -2 after one. The password goes out through
        /// password and the user name through nameUser.
        /// </summary>
        private int ShowFormLogon(string[] NameUsers, out string password, out string nameUser)
        {
            password = string.Empty;
            FormLogon LogonUser = new FormLogon();
            if (SolroNor.Properties.Settings.Default.AuthenticationUsersType == 0 || SolroNor.Properties.Settings.Default.AuthenticationUsersType == 1)
            {
                foreach (string nameUs in NameUsers)
                {
                    LogonUser.cbUserList.Items.Add(nameUs);
                }

                // NameUsers must hold at least one name, because selecting index 0 in an empty
                // combo box throws.
                LogonUser.cbUserList.SelectedIndex = 0;

                LogonUser.ListUsers = NameUsers;

                LogonUser.IdOrg = _IdOrg;

                LogonUser.textBoxLogin.Visible = false;
            }
            else
            {
                // For a typed login, the text box takes the combo box's place and the combo box is
                // hidden.
                LogonUser.textBoxLogin.Location = LogonUser.cbUserList.Location;
                LogonUser.cbUserList.Visible = false;
                LogonUser.textBoxLogin.Visible = true;
            }

            DialogResult result = LogonUser.ShowDialog(this);
            // Any result other than OK counts as a cancel; AuthorizationProgram decides which
            // cancel code is returned.
            if (result != DialogResult.OK & !AuthorizationProgram)
            {
                nameUser = null;
                return -1;
            }
            else if (result != DialogResult.OK & AuthorizationProgram)
            {
                nameUser = null;
                return -2;
            }
            else
            {
                // From here on, later cancels return -2 instead of closing the program.
                AuthorizationProgram = true;
                if (SolroNor.Properties.Settings.Default.AuthenticationUsersType == 0 || SolroNor.Properties.Settings.Default.AuthenticationUsersType == 1)
                {
                    password = LogonUser.tbPassword.Text;
                    nameUser = LogonUser.cbUserList.Text;
                    return LogonUser.cbUserList.SelectedIndex;
                }
                else
                {
                    // A typed login yields an empty password; the caller uses the login only to
                    // check it against the admin list.
                    nameUser = LogonUser.Login;
                    password = "";
                    return 0;
                }
            }
        }
    }
}
