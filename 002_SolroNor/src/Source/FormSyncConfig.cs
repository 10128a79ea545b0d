/*
 * Shows a small progress dialog that writes configuration from the database to one controller. The
 * controller is chosen by its record Id, and WhatWrite selects which sections are written. The
 * constructor stores the flags and protocol. When the form is shown, it loads the controller and
 * dispenser rows and then starts the background worker. DoWork follows one of two connection
 * paths: a second protocol object when Controller.IsBS_ver1 returns false, or the supplied
 * protocol with firmware-version-gated steps otherwise. Cancel, protocol error notifications and
 * the shared cancellation token can stop the work early. Both protocols are closed in every
 * outcome before the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using BLToolkit.Data.Linq;
using SolroNor.Data;
using SolroNor.Source;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;
using SolroNor.Source.Comunicator;
using SolroNor.Source.Config;
using SolroNor.Source.Notification;
using SolroNor.Source.Utils.Write;
using SolroNor.Source.Utils2.Communicator;
using SolroNor.Source.Utils2.Function;
using SolroNor.Source.Utils2.Protocol;
using SolroNor.Source.Utils2.Structs;
using NLog;
using FendevikProtocol_v2 = SolroNor.Source.Utils2.Protocol.FendevikProtocol_v2;

namespace SolroNor.Source
{
    /// <summary>
    /// Modal progress form that also serves as the IProgress sink, so write helpers can report text
    /// and percentages back to the label and progress bar.
    /// </summary>
    public class FormSyncConfig : Form, IProgress
    {
        /// <summary>
        /// Captured in the constructor and copied onto the worker thread in DoWork, so resource
        /// strings looked up there use the same UI language as the form.
        /// </summary>
        private readonly CultureInfo _currentCulture;
        /// <summary>
        /// Shared connection used for row lookups in Shown and DoWork, and for saving the cleared
        /// DefaultSettings flag.
        /// </summary>
        public FendevikDB DataBase;
        /// <summary>
        /// Loaded in Shown before the worker starts; passed by ref to protocol calls that can
        /// refresh its values.
        /// </summary>
        private DbTRK_mechanical _TRK_mechanical;
        private FendevikDbSmartTRK _TRK_smart;
        private DbController _controller;
        /// <summary>
        /// Created only on the second branch of DoWork, after reconnecting; WriteConfigUsers needs
        /// it, so it can run only after that point.
        /// </summary>
        private ComunicatorFactory _comunicatorFactory;

        /// <summary>
        /// Flags that choose which sections DoWork writes: time, controller config, level meter
        /// tables, users and limits.
        /// </summary>
        public ControllerSyncConfig WhatWrite;

        /// <summary>
        /// Set by Cancel before the connections are closed. Later steps read it to skip
        /// version-gated writes and to suppress error dialogs for failures caused by the
        /// cancellation.
        /// </summary>
        protected bool _isexit;

        /// <summary>
        /// Supplied through WriteConfigParams; its _structRead.token is the cancellation token for
        /// both paths.
        /// </summary>
        private FendevikProtocol _protocol;
        /// <summary>
        /// Created only on the first branch of DoWork; Cancel and the finally block close it only
        /// if it exists.
        /// </summary>
        private FendevikProtocol_v2 _protocol2;

        /// <summary>
        /// Read from the device on the second path; it drives every version gate and the choice of
        /// communicator in WriteConfigUsers.
        /// </summary>
        protected ControllerSoftwareVersion version;

        private IContainer components;
        private Button btnCancel;
        private Label labelInfo;
        private ProgressBar progressBar1;
        private BackgroundWorker backgroundWorkerConfig;

        public FendevikProtocol Protocol
        {
            get { return _protocol; }
            set { _protocol = value; }
        }

        public int Id { get; set; }

        /// <summary>
        /// Dialog text resources, looked up from the assembly that contains FormMain.
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof (FormMain).Assembly);

        /// <summary>
        /// Error message resources from the same assembly.
        /// </summary>
        public static ResourceManager _loc2 = new ResourceManager("SolroNor.Errors", typeof (FormMain).Assembly);

        private List<UserLimit> _readListUserList = new List<UserLimit>();

        private static Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Stores the request only. Database rows are loaded later in Shown, so constructing the
        /// form touches nothing but the new FendevikDB object.
        /// </summary>
        public FormSyncConfig(ControllerSyncConfig whatWrite, WriteConfigParams wcp)
        {
            WhatWrite = whatWrite;
            Protocol = wcp._protocol;
            DataBase = new FendevikDB();
            Id = (int) wcp.idRecord;
            _currentCulture = CultureInfo.CurrentUICulture;
            InitializeComponent();
        }

        #region FORM

        /// <summary>
        /// Loads the controller row and its mechanical and smart dispenser rows, then starts the
        /// worker. DoWork reads these fields, so they must be loaded before RunWorkerAsync. First
        /// throws on the UI thread if any row is missing, and the worker then never starts.
        /// </summary>
        private void FormSyncConfig_Shown(object sender, EventArgs e)
        {
            labelInfo.Text = _loc.GetString("Connection_");
            _controller = (from c in DataBase.Controllers where c.Id == Id select c).First();
            _TRK_mechanical =
                (from c in DataBase.TRK_mechanical where c.IdController == _controller.Id select c).First();
            _TRK_smart = (from c in DataBase.SmartTRK where c.IdController == _controller.Id select c).First();
            backgroundWorkerConfig.WorkerSupportsCancellation = true;
            backgroundWorkerConfig.RunWorkerAsync();
        }

        /// <summary>
        /// Sets _isexit first, so the worker's catch treats the failure caused by closing the
        /// connection as a user exit and shows no dialog. Cancelling the token stops loops that
        /// poll it. Errors while closing are swallowed so that the form always closes.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (backgroundWorkerConfig.WorkerSupportsCancellation)
            {
                try
                {
                    _isexit = true;
                    if (_protocol != null)
                    {
                        _protocol._structRead.token.Cancel();
                        _protocol.Close();
                    }
                    if (_protocol2 != null)
                    {
                        _protocol2.Close();
                    }
                }
                catch
                {
                }

                Close();
            }
        }

        /// <summary>
        /// Updates the label only when the state object is a string. The percentage is assigned
        /// unchecked, so a value outside the bar's range would throw here, unlike
        /// SetProgressBarValue.
        /// </summary>
        private void backgroundWorkerConfig_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is string)
            {
                labelInfo.Text = (string) e.UserState;
            }

            progressBar1.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Closes the dialog however the worker ended: finished, returned early, cancelled or
        /// caught an exception.
        /// </summary>
        private void backgroundWorkerConfig_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Close();
        }

        #endregion

        /// <summary>
        /// IProgress entry point; nameController is not used. Exceptions are dropped, for example
        /// when marshaling fails because the form is already disposed, so the caller's write keeps
        /// running.
        /// </summary>
        public void Progress(string text, int Prozent, string nameController)
        {
            try
            {
                SetTextLabelInfo(text);
                SetProgressBarValue(Prozent);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// From a non-UI thread, this re-enters itself through a synchronous Invoke. The worker
        /// therefore waits until the UI thread has set the text, and the second call takes the else
        /// branch.
        /// </summary>
        public void SetTextLabelInfo(string text)
        {
            if (labelInfo.InvokeRequired)
            {
                Invoke(
                    new MethodInvoker(() =>
                                          {
                                              SetTextLabelInfo(text);
                                          }));
            }
            else
            {
                labelInfo.Text = text;
            }
        }

        /// <summary>
        /// Values outside Minimum..Maximum are ignored before any marshaling; for example, 150 on a
        /// 0..100 bar leaves the bar unchanged. In-range values are forwarded to the UI thread the
        /// same way as the label text.
        /// </summary>
        private void SetProgressBarValue(int value)
        {
            if ((value <= progressBar1.Maximum) && (value >= progressBar1.Minimum))
            {
                if (progressBar1.InvokeRequired)
                {
                    Invoke(
                        new MethodInvoker(() =>
                                              {
                                                  SetProgressBarValue(value);
                                              }));
                }
                else
                {
                    progressBar1.Value = value;
                }
            }
        }

        /// <summary>
        /// Runs the whole write on the worker thread. Every return exits through finally, which
        /// closes both protocols, and then Close is posted to the UI thread.
        /// </summary>
        private void backgroundWorkerConfig_DoWork(object sender, DoWorkEventArgs e)
        {
            // Worker threads do not inherit the form's UI culture, so localized strings would
            // otherwise fall back to the thread default.
            Thread.CurrentThread.CurrentUICulture = _currentCulture;

            //Подписка к ошибке чтения
            _protocol.Notify += StructRead_Notify;
            //Обработка ошибок чтения

            Communicator communicator = null;
            // Errors thrown on either path end up in the single catch below, which logs them and
            // shows a dialog unless Cancel was pressed.
            try
            {
                #region BS_ver1

                // This branch uses the second protocol and runs when IsBS_ver1 returns false. The
                // else branch uses the supplied protocol with version checks.
                if (!Controller.IsBS_ver1(_controller))
                {
                    // This separate connection serves the smart dispenser and level meter table
                    // queries; the other rows come from DataBase.
                    using (FendevikDB db = new FendevikDB())
                    {
                        //Открываем соединение
                        FendevikDbModem config_modem =
                            DataBase.ModemConfig.Where(c => c.IdController == _controller.Id).First();
                        // First throws if a row is missing. The catch then reports it, and nothing
                        // has been sent to the controller yet.
                        FendevikDbControllerInfo controller_info =
                            DataBase.ControllerInfo.Where(c => c.IdController == _controller.Id).First();
                        // Ordered by IndexDispenser so the list follows the dispensers' order on
                        // the controller.
                        List<FendevikDbSmartTRK> list_Smarts = (from c in db.SmartTRK
                                                             where c.IdController == _controller.Id
                                                             orderby c.IndexDispenser
                                                             select c).ToList();
                        FendevikDbJournalReadParams journalParams =
                            DataBase.JournalParams.Where(c => c.IdController == _controller.Id).First();

                        // Ordered by IndexOnController. The code below indexes positions 0 to 3,
                        // so at least four level meter rows must exist, or an
                        // ArgumentOutOfRangeException ends the write.
                        List<DbLevelMeters> listLevelMeters = (from c in DataBase.LevelMeters
                                                               where c.IdController == _controller.Id
                                                               orderby c.IndexOnController
                                                               select c).ToList();
                        FendevikDbPrinter controllerPrinter =
                            DataBase.ControllerPrinter.Where(c => c.IdController == _controller.Id).First();
                        List<FendevikDbLevelMeterParams> levelMeterParamsList = new List<FendevikDbLevelMeterParams>();
                        // Collects the parameter row of each of the first four level meters in the
                        // same order. A meter without a parameter row makes First throw.
                        for (int i = 0; i < 4; i++)
                        {
                            FendevikDbLevelMeterParams levelMeterParam =
                                DataBase.LevelMetersParams
                                    .Where(c => c.IdLevelMeter == listLevelMeters[i].Id)
                                    .First();
                            levelMeterParamsList.Add(levelMeterParam);
                        }
                        // Stays -1 when the configured fuel type has no default price. Otherwise
                        // it is the price in hundredths, rounded by Convert.ToInt32: 45.67 becomes
                        // 4567.
                        int priceSvoih = -1;
                        FendevikDbFuelPrices PriceSvoih_Club =
                            new DbFuelsType {Id = _TRK_mechanical.SvoyClubFuelType}.GetDefaultPrice();
                        if (PriceSvoih_Club != null)
                        {
                            priceSvoih = Convert.ToInt32(100*PriceSvoih_Club.Price);
                        }

                        // The new protocol shares the first protocol's cancellation token, so
                        // Cancel and StructRead_Notify also stop work on this path.
                        _protocol2 = ConnectionReserve_v2.GetProtocol(_controller, _protocol._structRead.token);
                        // Open with the controller's address as a byte, then the Ethernet logon
                        // with the stored credentials, then the protocol logon. The reset path
                        // repeats this same sequence.
                        _protocol2.Open((byte) _controller.Address);
                        _protocol2.LogonEthernet(_controller.LoginController, _controller.PasswordController);
                        _protocol2.Logon();
                        //ЧИТАЕМ ПРОШИВКУ
                        SetTextLabelInfo(_loc.GetString("ReadFirmwareVersion"));
                        bool fcheckerrorWrite = false;
                        HashGetControllerInfo_2_0 hashgetCI = new HashGetControllerInfo_2_0();
                        // The returned hashes are used later: HashGetData here,
                        // HashConfigurationController for the settings write, and
                        // HashDataOrganizations for organizations.
                        _protocol2.GetHashControllerInfo(out hashgetCI, out fcheckerrorWrite);
                        List<uint> FirmwareVersion = new List<uint>();
                        // Refreshes the passed rows by ref and returns the CPU identifiers; the
                        // check below reads its first three entries.
                        _protocol2.GetDataOfController(hashgetCI.HashGetData, ref _controller, ref controller_info, ref journalParams,ref _TRK_mechanical, true, out FirmwareVersion);
                        // Any of the three stored CPU ids that differs from the device's value
                        // stops the write before anything is sent. The user sees an error, and
                        // finally still closes the connection.
                        if ((_controller.IdCpu1 != FirmwareVersion[0]) || (_controller.IdCpu2 != FirmwareVersion[1]) || (_controller.IdCpu3 != FirmwareVersion[2]))
                        {
                            string err = FormMain._loc2.GetString("ErrorsControllerReadConfigID");
                            _logger.Info(err);
                            using (CenterWinDialog x = new CenterWinDialog(this))
                            {
                                MessageBox.Show(err, FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            return;
                        }

                        // Sends the seconds from 1970-01-01 to DateTime.Now, so the value is local
                        // wall-clock time, not UTC. For example, 1970-01-02 00:00 local gives
                        // 86400. Fractional seconds are rounded.
                        if (WhatWrite.SyncTime == ControllerSyncConfig.CheckBox.True)
                        {
                            DateTime time0Uinx = new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Unspecified);
                            TimeSpan span = DateTime.Now - time0Uinx;
                            uint second = Convert.ToUInt32(span.TotalSeconds);
                            _protocol2.SetTime(second);
                        }


                        //Сброс настроек
                        bool fReboot = false;
                        // A pending factory reset takes over the whole run. Whether the user
                        // confirms or cancels, and whether the reset succeeds or fails, the flag
                        // is cleared and saved, and DoWork returns without writing any
                        // configuration.
                        if (_controller.DefaultSettings == 1)
                        {
                            DialogResult res = MessageBox.Show(FormMain._loc.GetString("ResetFactory"), FormMain._loc.GetString("CAPTION_Warning"),
                                                               MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

                            if (res == DialogResult.OK)
                            {
                                try
                                {
                                    // Reconnects from scratch before the reset, rebuilding the
                                    // session after the user has been waiting at the prompt.
                                    _protocol2.Close();
                                    _protocol2.Open((byte)_controller.Address);
                                    _protocol2.LogonEthernet(_controller.LoginController, _controller.PasswordController);
                                    _protocol2.Logon();
                                    _protocol2.ResetSettingsController(out fReboot);
                                    // Reboots only when the controller reports that the reset
                                    // needs one.
                                    if (fReboot) _protocol2.Reboot(1);
                                }
                                catch (Exception exx)
                                {
                                    try
                                    {
                                        // A failure caused by Cancel closing the connection is not
                                        // reported. The dialog is posted to the UI thread only
                                        // while the form is visible, and the outer try drops
                                        // errors such as a disposed form.
                                        if (!_isexit)
                                        {
                                            string errSetFactory =
                                                _loc2.GetString("ErrorResetSettingsController") + "\r\n" + exx.Message;
                                            _logger.Error(exx, errSetFactory);

                                            if (Visible)
                                            {
                                                BeginInvoke(new System.Action(() =>
                                                {
                                                    using (CenterWinDialog x = new CenterWinDialog(this))
                                                    {
                                                        MessageBox.Show(errSetFactory, _loc.GetString("CAPTION_Error"),
                                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                    }
                                                }));
                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }

                            }

                            // Runs after both choices, so the prompt does not appear again on the
                            // next run.
                            _controller.DefaultSettings = 0;
                            DataBase.Update(_controller);
                            return;
                        }

                        // Writes all controller settings in one call. The fReboot it returns is
                        // acted on only at the end of this branch, after tables and users.
                        if (WhatWrite.ControllerConfig == ControllerSyncConfig.CheckBox.True)
                        {
                            SetTextLabelInfo(_loc.GetString("WriteDispenserInfo"));
                            {
                                {
                                    _protocol2.SetSettingsController(_controller, config_modem, list_Smarts, _TRK_mechanical, listLevelMeters,
                                                              levelMeterParamsList, controller_info, controllerPrinter, priceSvoih, out fReboot, hashgetCI.HashConfigurationController);
                                }
                            }
                        }

                        // Built on the second protocol; it is used for calibration tables and for
                        // the user and organization writes.
                        communicator = CommunicatorFactory.GetCommunicator(_controller, _protocol2);
                        if (WhatWrite.WriteLmTables == ControllerSyncConfig.CheckBox.True)
                        {
                            // Only level meters of Type 2 whose chart size is at most 400 get a
                            // table written. The others in the first four positions are skipped.
                            for (int i = 0; i < 4; i++)
                            {
                                //запись градуировочных таблиц для УБ
                                if ((listLevelMeters[i].Type == 2) && (listLevelMeters[i].CalibrChartSize <= 400))
                                {
                                    // Points are ordered by IdPoint, so the volume list sent to
                                    // the controller follows point order; each volume is cast to
                                    // uint.
                                    List<FendevikDbLevelMeterTable> gradTable =
                                        (from tt in db.LmTable
                                         where tt.IdLevelMeter == listLevelMeters[i].Id
                                         orderby tt.IdPoint
                                         select tt).ToList();
                                    List<uint> listvolumevalTable = new List<uint>();

                                    for (int j = 0; j < gradTable.Count; j++)
                                    {
                                        listvolumevalTable.Add((uint) gradTable[j].Volume);
                                    }
                                    communicator.SetGradTable(this, listLevelMeters[i], listvolumevalTable);
                                }
                            }
                        }
                        // The second protocol's session is ended before the communicator writes
                        // users and then organizations. Errors returned from the user write are
                        // listed in a FormShowListError posted to the UI thread, so the worker
                        // does not wait for it.
                        if (WhatWrite.SyncUsersLimits == ControllerSyncConfig.CheckBox.True)
                        {
                            _protocol2.Logout();
                            _protocol2.Close();
                            List<string> textError = communicator.WriteUserLimitAll(this, (int) controller_info.MaxUsers);
                            communicator.WriteOrganizations(this, (int) controller_info.MaxOrgs, hashgetCI.HashDataOrganizations);
                            if (textError.Count > 0)
                            {
                                BeginInvoke(new System.Action(() =>
                                {
                                    using (CenterWinDialog x = new CenterWinDialog(this))
                                    {
                                        FormShowListError f = new FormShowListError();
                                        f.textBoxError.Lines = textError.ToArray();
                                        f.ShowDialog(this);
                                    }

                                }));
                            }
                        }
                        // A reboot requested by the settings write is sent last, after all other
                        // sections.
                        if (fReboot)
                        {
                            _protocol2.Reboot(1);
                            return;
                        }
                    }
                }

                #endregion

                else
                {
                    #region NS_ver1

                    // Second path. The token is checked after each blocking step, because Cancel
                    // or a read error may have fired while the step waited.
                    _protocol.Open((byte) _controller.Address);

                    if (_protocol._structRead.token.IsCancellationRequested)
                    {
                        return;
                    }

                    // The log text is Russian by design and stays untranslated: it reports that
                    // the controller connection is starting, with its address and record id.
                    _logger.Info("Начало соединения с контроллером. Адрес {0}. ID[{1}]", _controller.Address, Id);
                    //Подписываемся на ошибки протокола
                    _protocol.NotifyError += _protocol_NotifyError;
                    // The protocol's NotifyError events, subscribed just above, are shown in the
                    // label through _protocol_NotifyError from this logon onward.
                    _protocol.Logon(0);

                    if (_protocol._structRead.token.IsCancellationRequested)
                    { return; }
                    string strcon = _loc.GetString("ConnectionDone_");
                    _logger.Info(strcon);
                    SetTextLabelInfo(strcon);
                    SetTextLabelInfo(_loc.GetString("ReadFirmwareVersion"));
                    // reConnect returns the protocol object that matches the firmware version and
                    // replaces _protocol. Notify is subscribed again on the returned object so
                    // read errors are still reported.
                    version = _protocol.GetVersionSoftware();
                    _protocol = _protocol.reConnect(version);
                    _protocol.Notify += StructRead_Notify;
                    if (_protocol._structRead.token.IsCancellationRequested)
                    {
                        return;
                    }
                    _logger.Info("Версия ПО контроллера - {0}", version.ToString());
                    WriteCommonMethods writeCommonMethods = new WriteCommonMethods(_logger, _loc, _loc2, this, version,
                                                                                   _protocol);
                    // When the stored firmware version differs from the device's, the data is
                    // converted first; the worker's sender and event args are passed as a tuple.
                    if (_controller.FirmwareVersion != version.VersionToUint32())
                    {
                        //Если различны версии, запускаем конвертацию
                        (object, DoWorkEventArgs) workargs = (sender, e);
                        writeCommonMethods.ReadDataDifferenceVersions(Id, workargs);
                    }
                    // Uses the protocol after reconnecting; WriteConfigUsers gets its communicator
                    // from this factory.
                    _comunicatorFactory = new ComunicatorFactory(_controller, _protocol, _loc);

                    SetTextLabelInfo(_loc.GetString("ReadControllerId"));
                    // Each helper step returns false on failure or cancellation, and every false
                    // ends DoWork here. The steps therefore run strictly in order: id, id check,
                    // factory defaults, date and time.
                    bool complete = writeCommonMethods.ReadID(out var id_cpu1, out var id_cpu2, out var id_cpu3, Protocol);

                    if (!complete)
                    {
                        return;
                    }

                    if (!writeCommonMethods.CheckID(id_cpu1, id_cpu2, id_cpu3))
                    {
                        return;
                    }

                    complete = writeCommonMethods.SetFactoryDefaults();

                    if (!complete)
                    {
                        return;
                    }

                    // Passes _isexit as it is at the time of the call, not as a live flag.
                    complete = writeCommonMethods.WriteDateTime(_isexit);
                    if (!complete)
                    {
                        return;
                    }

                    // Each later block runs only when the device version, packed by
                    // VersionToUint32, is at least the block's threshold and Cancel has not been
                    // pressed. The blocks are independent checks, so more than one can run.
                    if (WhatWrite.ControllerConfig == ControllerSyncConfig.CheckBox.True)
                    {
                        SetTextLabelInfo(_loc.GetString("WriteDispenserInfo"));
                        complete = writeCommonMethods.WriteConfigTRK_mech(ref _TRK_mechanical);

                        if (!complete)
                        {
                            return;
                        }

                        if ((version.VersionToUint32() >= 0x01040200) && (!_isexit))
                        {
                            complete = writeCommonMethods.WriteConfigTRK_smart(ref _TRK_smart);
                            if (!complete)
                            {
                                return;
                            }
                        }

                        if ((version.VersionToUint32() >= 0x01050000) && (!_isexit))
                        {
                            complete = writeCommonMethods.WriteModem();
                            if (!complete)
                            {
                                return;
                            }
                        }

                        if ((version.VersionToUint32() >= 0x01050C00) && (!_isexit))
                        {
                            complete = writeCommonMethods.SetConfigLevelMeter();
                            if (!complete)
                            {
                                return;
                            }

                            complete = writeCommonMethods.SetConfigPrinter();
                            if (!complete)
                            {
                                return;
                            }
                        }

                        if ((version.VersionToUint32() >= 0x01051900) && (!_isexit))
                        {
                            complete = writeCommonMethods.SetStopMode();
                            if (!complete)
                            {
                                return;
                            }
                        }

                        if ((version.VersionToUint32() >= 0x01052000) && (!_isexit))
                        {
                            complete = writeCommonMethods.WriteConfigLevelMeterWithSection();
                            if (!complete)
                            {
                                return;
                            }
                        }

                        // FirstlevelMeter reports success in complete2 and whether a level meter
                        // was found in its return value. That choice selects which group balance
                        // configuration is written.
                        if ((version.VersionToUint32() >= 0x01060900) && (!_isexit))
                        {
                            DbLevelMeters level_Meter;

                            bool complete2;
                            bool fLevelMeter = writeCommonMethods.FirstlevelMeter(out level_Meter, out complete2);
                            DbLevelMeters levelMeter = level_Meter;
                            if (!complete2)
                            {
                                return;
                            }

                            if (!fLevelMeter)
                            {
                                complete = writeCommonMethods.WriteGroupSetConfigBalanceNolevelMeter();
                                if (!complete)
                                {
                                    return;
                                }
                            }
                            else
                            {
                                complete = writeCommonMethods.WriteGroupSetConfigBalanceWithlevelMeter(levelMeter);
                                if (!complete)
                                {
                                    return;
                                }
                            }
                        }


                        // This threshold is checked before the card reader block; each block tests
                        // only its own threshold.
                        if ((version.VersionToUint32() >= 0x01111300) && (!_isexit))
                        {
                            if (!writeCommonMethods.WriteCriticalLevel())
                            {
                                return;
                            }
                        }

                        if ((version.VersionToUint32() >= 0x01090000) && (!_isexit))
                        {
                            complete = writeCommonMethods.WriteConfigCardReader();
                            if (!complete)
                            {
                                return;
                            }
                        }
                    }


                    // Stops here if a read error or Cancel set the token during the configuration
                    // writes.
                    if (_protocol._structRead.token.IsCancellationRequested)
                    {
                        return;
                    }

                    //Запись таблиц УБ
                    if ((WhatWrite.WriteLmTables == ControllerSyncConfig.CheckBox.True) &&
                        (WhatWrite.ControllerConfig == ControllerSyncConfig.CheckBox.False))
                    {
                        // Tables are written here only when the configuration was not written.
                        // When it was, the gated WriteConfigLevelMeterWithSection call above has
                        // already run, and running it here too would repeat it.
                        if ((!_isexit))
                        {
                            if ((version.VersionToUint32() >= 0x01052000) && (!_isexit))
                            {
                                complete = writeCommonMethods.WriteConfigLevelMeterWithSection();
                                if (!complete)
                                {
                                    return;
                                }

                            }
                        }
                    }



                    // WriteConfigUsers returns true on failure. Setting e.Cancel makes the
                    // completed event report the run as cancelled.
                    if (WhatWrite.SyncUsersLimits == ControllerSyncConfig.CheckBox.True && !_isexit)
                    {
                        SetTextLabelInfo(_loc.GetString("WriteUserList"));
                        bool fail = WriteConfigUsers(new FormSyncConfigNotifier(this), true);

                        if (fail)
                        {
                            e.Cancel = true;
                            _logger.Info("Запись списка пользователей прервана или завершена с ошибкой.");
                        }
                        else
                        {
                            _logger.Info("Список пользователей успешно записан.");
                        }
                    }
                    // Russian log text, kept as written: it records that the connection is closed.
                    _logger.Info("Соединение закрыто...");
                    

                    #endregion
                }
            }
            catch (Exception ee)
            {
                // Catches failures from both paths. A failure that follows Cancel is not reported,
                // and the dialog is posted to the UI thread only while the form is visible.
                try
                {
                    if (!_isexit)
                    {
                        string errorWrite = _loc2.GetString("ConfigWriteError") + "\r\n" + ee.Message;
                        _logger.Error(ee, errorWrite);

                        if (Visible)
                        {
                            BeginInvoke(new System.Action(() =>
                            {
                                using (CenterWinDialog x = new CenterWinDialog(this))
                                {
                                    MessageBox.Show(errorWrite, _loc.GetString("CAPTION_Error"),
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }));
                        }
                    }
                }
                catch
                {

                }
            }

            finally
            {
                // Closes whichever protocols exist, and swallows close errors so that they cannot
                // replace the original outcome.
                try
                {
                    if (_protocol2 != null)
                    {
                        _protocol2.Close();
                    }

                    if (_protocol != null)
                    {
                        _protocol.Close();
                    }
                }
                catch
                {
                }
            }
            try
            {
                // Posts Close to the UI thread. RunWorkerCompleted closes the form as well, and an
                // error here, for example from a form already gone, is dropped.
                BeginInvoke(new MethodInvoker(Close));
            }
            catch
            {

            }

        }

        /// <summary>
        /// Runs on whichever thread raises the protocol's read notification. On an error it shows
        /// and logs the protocol's message, then cancels the shared token, so the next cancellation
        /// check in DoWork ends the write.
        /// </summary>
        private void StructRead_Notify(bool _error)
        {
            if (_error)
            {
                using (CenterWinDialog x = new CenterWinDialog(this))
                {
                    string errorString = _protocol._structRead.MessageError;
                    MessageBox.Show(errorString, _loc.GetString("CAPTION_Warning"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    _logger.Error(errorString);
                    _protocol._structRead.token.Cancel();
                }
            }
        }

        /// <summary>
        /// Shows protocol error text in the status label; it does not stop the write.
        /// </summary>
        private void _protocol_NotifyError(string error)
        {
            SetTextLabelInfo(error);
        }

        /// <summary>
        /// Writes users and limits without first reading the limits from the controller.
        /// </summary>
        private bool WriteConfigLimits(INotifier notifier)
        {
            return WriteConfigUsers(notifier, false);
        }

        /// <summary>
        /// Returns true on failure or abort and false on success. It needs the version and
        /// _comunicatorFactory, which DoWork sets only on its second path. The user capacity comes
        /// from the communicator, which is given the stored MaxUsers, and the organization capacity
        /// is fixed at 256.
        /// </summary>
        private bool WriteConfigUsers(INotifier notifier, bool read_limit)
        {
            SolroNor.Source.Comunicator.Comunicator comunicator = _comunicatorFactory.GetComunicator(version);
            int maxUsers = 0;
            int maxOrganization = 256;
            using (FendevikDB db = new FendevikDB())
            {
                maxUsers =
                    comunicator.GetMaxCountUsers(
                        (int)
                            (from cInfo in db.ControllerInfo
                             where cInfo.IdController == _controller.Id
                             select cInfo).First().MaxUsers);
            }

            // Collects the limits stored in the database for the write. User entries keep their
            // id, and car entries get the high bit set.
            List<UserLimit> _readListUserList = new List<UserLimit>();
            List<OrganizationPrice> organizationPriceList = comunicator.MakeOrganizationPriceList();
            {
                // The choice uses the firmware version stored in the controller row, not the
                // version just read from the device. The newer branch handles authorization by
                // groups and does not check counts before writing.
                if (_controller.FirmwareVersion >= 0x01140000)
                {
                    //Новая реализация со списком авторизации по группам

                    List<ControllerUser10> userList =
                        comunicator.MakeUserList10(organizationPriceList, version);
                    // Pads the list with empty entries up to capacity; for example, maxUsers 500
                    // with 120 users adds 380 empty ones.
                    comunicator.MakeUserListEmptyTrail10(maxUsers - userList.Count(), ref userList);

                    using (FendevikDB db1 = new FendevikDB()) {
                        foreach (var userLimit in 
                            from userLimit in db1.UsersLimit2 orderby userLimit.IdUser select userLimit) {
                            UserLimit tmp = new UserLimit();
                            tmp.UserId = (uint) userLimit.IdUser;
                            tmp.DayLimit = userLimit.LimitDay;
                            tmp.MonthLimit = userLimit.LimitMonth;
                            // The single-argument DateTime constructor treats the stored value as
                            // ticks.
                            tmp.DateLastFilling = new DateTime(userLimit.DateLastFilling);
                            tmp.LimitChanged = userLimit.LimitChanged;
                            tmp.TypeLimit = userLimit.TypeLimit;
                            tmp.AbsolutLimit = userLimit.AbsolutLimit;
                            _readListUserList.Add(tmp);
                        }

                        foreach (var carLimit in 
                            from carLimit in db1.CarsLimit2 orderby carLimit.IdCar select carLimit)
                        {
                            UserLimit tmp1 = new UserLimit();
                            tmp1.UserId = (uint) carLimit.IdCar;
                            // The high bit marks car entries in the shared list: car 5 becomes
                            // 0x80000005. Car entries leave TypeLimit and AbsolutLimit unset.
                            tmp1.UserId |= 0x80000000;
                            tmp1.DayLimit = carLimit.LimitDay;
                            tmp1.MonthLimit = carLimit.LimitMonth;
                            tmp1.DateLastFilling = new DateTime(carLimit.DateLastFilling);
                            tmp1.LimitChanged = carLimit.LimitChanged;
                            _readListUserList.Add(tmp1);
                        }
                    }

                    // Organization limits, then organizations, then users and limits. Any false
                    // stops the sequence and reports failure, so later parts are not written.
                    if (!comunicator.WriteOrganizationsLimits())
                    {
                        return true;
                    }

                    if (!comunicator.WriteOrganizations(notifier, organizationPriceList, maxOrganization))
                    {
                        return true;
                    }

                    if (!comunicator.WriteUsersAndLimits(_controller.Id, notifier, userList.Count, userList,
                                                         _readListUserList))
                    {
                        return true;
                    }
                    // Consistency problems between organizations and users are shown in a list
                    // dialog posted to the UI thread. They do not count as failure.
                    List<string> textError; textError = comunicator.IsCheckOrgsAndUsers(userList);
                    if (textError.Count > 0)
                    {
                        BeginInvoke(new System.Action(() =>
                        {
                            using (CenterWinDialog x = new CenterWinDialog(this))
                            {
                                FormShowListError f = new FormShowListError();
                                f.textBoxError.Lines = textError.ToArray();
                                f.ShowDialog(this);
                            }
                        }));
                    }
                }
                else
                {
                    // Older branch: the counts are checked before anything is written. For
                    // example, 300 organizations against the fixed 256 shows an error and returns
                    // failure.
                    List<ControllerUser> userList = comunicator.MakeUserList(organizationPriceList, version);

                    if (userList.Count() > maxUsers)
                    {
                        string err = string.Format(_loc.GetString("UserCountExceeded1") + "\r\n" +
                                                   _loc.GetString("UserCountExceeded2") + " - {0}.\r\n\r\n" +
                                                   _loc.GetString("UserCountExceeded3") + "\r\n" +
                                                   _loc.GetString("_onController") + ".", maxUsers);
                        _logger.Info(err);
                        using (CenterWinDialog x = new CenterWinDialog(this))
                        {
                            MessageBox.Show(err, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        }

                        return true;
                    }

                    if (organizationPriceList.Count() > maxOrganization)
                    {
                        string err = string.Format(_loc.GetString("OrganisationCountExceeds1") + " - {0}.\r\n\r\n" +
                                                   _loc.GetString("OrganisationCountExceeds2") + "\r\n" +
                                                   _loc.GetString("OrganisationCountExceeds3"), maxOrganization);
                        _logger.Info(err);
                        using (CenterWinDialog x = new CenterWinDialog(this))
                        {
                            MessageBox.Show(err, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        }

                        return true;
                    }

                    // When requested, limits are read from the controller first. A false result
                    // aborts the write, but an exception is only shown, and the write then
                    // continues.
                    if (read_limit)
                    {
                        _logger.Info("Требуется чтение лимитов пользователей.");
                        try
                        {
                            if (!comunicator.ReadUserLimits(notifier))
                            {
                                return true;
                            }
                        }
                        catch (Exception e)
                        {
                            string error = _loc2.GetString("LimitDataAddError") + "\r\n" + e.Message;
                            using (CenterWinDialog x = new CenterWinDialog(this))
                            {
                                MessageBox.Show(error, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                            }
                        }
                    }

                    // Padding happens after the count check, so the number of empty entries is
                    // never negative here.
                    comunicator.MakeUserListEmptyTrail(maxUsers - userList.Count(), ref userList);

                    using (FendevikDB userLimits = new FendevikDB())
                    {
                        foreach (var userLimit in
                            from userLimit in userLimits.UsersLimit2 orderby userLimit.IdUser select userLimit)
                        {
                            UserLimit tmp = new UserLimit();
                            tmp.UserId = (uint) userLimit.IdUser;
                            tmp.DayLimit = userLimit.LimitDay;
                            tmp.MonthLimit = userLimit.LimitMonth;
                            tmp.DateLastFilling = new DateTime(userLimit.DateLastFilling);
                            tmp.LimitChanged = userLimit.LimitChanged;
                            tmp.TypeLimit = userLimit.TypeLimit;
                            tmp.AbsolutLimit = userLimit.AbsolutLimit;
                            _readListUserList.Add(tmp);
                        }

                        foreach (var carLimit in
                            from carLimit in userLimits.CarsLimit2 orderby carLimit.IdCar select carLimit)
                        {
                            UserLimit tmp = new UserLimit();
                            tmp.UserId = (uint) carLimit.IdCar;
                            tmp.UserId |= 0x80000000; //компенсация для контроллера!!
                            tmp.DayLimit = carLimit.LimitDay;
                            tmp.MonthLimit = carLimit.LimitMonth;
                            tmp.DateLastFilling = new DateTime(carLimit.DateLastFilling);
                            tmp.LimitChanged = carLimit.LimitChanged;
                            _readListUserList.Add(tmp);
                        }
                    }
                    // Organizations are written before users, with maxUsers as the full list
                    // length after padding.
                    if (!comunicator.WriteOrganizations(notifier, organizationPriceList, maxOrganization))
                    {
                        return true;
                    }

                    if (!comunicator.WriteUsersAndLimits(_controller.Id, notifier, maxUsers, userList, _readListUserList))
                    {
                        return true;
                    }  
                }

                // Runs after a successful write on either branch. It clears LimitChanged for user
                // rows whose limit was marked changed, and skips entry id 0 and car entries by
                // their high bit. A failure here is reported and rolled back but still returns
                // success.
                using (FendevikDB db1 = new FendevikDB())
                {
                    try
                    {
                        foreach (UserLimit item in _readListUserList)
                        {
                            if ((item.UserId != 0) && ((item.UserId & 0x80000000) == 0) && (item.LimitChanged != 0))
                            {
                                var temp = (from u_limit in db1.UsersLimit2 where u_limit.IdUser == item.UserId select u_limit);
                                if (temp.Count() != 0)
                                {
                                    DbFendevikDbUsersLimit2 c = temp.First();
                                    c.LimitChanged = 0;
                                    db1.Update(c);
                                }
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        db1.RollbackTransaction();

                        string error = _loc2.GetString("LimitUpdateChangeError") + "\r\n" + e.Message;
                        _logger.Error(e, error);
                        using (CenterWinDialog x = new CenterWinDialog(this))
                        {
                            MessageBox.Show(error, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Disposes the designer components container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup: localized layout comes from the form's resources, and the worker's
        /// events are wired here. With ControlBox off, the Cancel button is the only close control
        /// on the form.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof (FormSyncConfig));
            btnCancel = new Button();
            labelInfo = new Label();
            progressBar1 = new ProgressBar();
            backgroundWorkerConfig = new BackgroundWorker();
            SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // labelInfo
            // 
            resources.ApplyResources(labelInfo, "labelInfo");
            labelInfo.Name = "labelInfo";
            // 
            // progressBar1
            // 
            resources.ApplyResources(progressBar1, "progressBar1");
            progressBar1.Name = "progressBar1";
            // 
            // backgroundWorkerConfig
            // 
            backgroundWorkerConfig.WorkerReportsProgress = true;
            backgroundWorkerConfig.WorkerSupportsCancellation = true;
            backgroundWorkerConfig.DoWork += backgroundWorkerConfig_DoWork;
            backgroundWorkerConfig.ProgressChanged += backgroundWorkerConfig_ProgressChanged;
            backgroundWorkerConfig.RunWorkerCompleted += backgroundWorkerConfig_RunWorkerCompleted;
            // 
            // FormSyncConfig
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            ControlBox = false;
            Controls.Add(progressBar1);
            Controls.Add(labelInfo);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "FormSyncConfig";
            ShowIcon = false;
            ShowInTaskbar = false;
            Shown += FormSyncConfig_Shown;
            ResumeLayout(false);
        }

        /// <summary>
        /// Adapts the form to INotifier so the communicator can report through the same marshaled
        /// label and bar setters.
        /// </summary>
        public class FormSyncConfigNotifier : INotifier
        {
            private FormSyncConfig _form;

            public FormSyncConfigNotifier(FormSyncConfig form)
            {
                _form = form;
            }

            public void Notify(string message)
            {
                _form.SetTextLabelInfo(message);
            }

            public void ReportProgress(int percentProgress)
            {
                _form.SetProgressBarValue(percentProgress);
            }

            /// <summary>
            /// userState is cast to string, so any other type throws InvalidCastException, and null
            /// clears the label.
            /// </summary>
            public void ReportProgress(int percentProgress, object userState)
            {
                _form.SetTextLabelInfo((string) userState);
                _form.SetProgressBarValue(percentProgress);
            }
        }
    }
}
