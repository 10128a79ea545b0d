/*
 * Reads data from one controller, or from all controllers, on a BackgroundWorker and shows
 * progress in this dialog. The Shown handler loads the DbController by Id and starts the worker.
 * DoWork then either reads one controller (backgroundWorkerLogger_DoWorkOne) or, when ReadAll is
 * set, runs backgroundWorkerLogger_Sync, which builds connections, starts one task per connection
 * or per GPRS controller, waits for them, recalculates limits and then writes limits in parallel.
 * The fields _protocol, _protocol2, _controller, version, _journalParams and listController hold
 * the state of the read in progress. The Cancel button and FormClosed cancel the v1 protocol token
 * and close both protocols. Worker-side code changes the UI only through Invoke or BeginInvoke.
 */
using SolroNor.Data;
using SolroNor.Source.Utils2.Class;
using SolroNor.Source.Utils2.Communicator;
using SolroNor.Source.Utils2.Function;
using SolroNor.Source.Utils2.Protocol;
using SolroNor.Source.Utils2.Structs;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;
using FendevikProtocol_v2 = SolroNor.Source.Utils2.Protocol.FendevikProtocol_v2;
using SolroNor.AZS;
using SolroNor.Properties;
using SolroNor.Source.Comunicator;
using SolroNor.Source.Notification;
using SolroNor.Source.Tasks;
using SolroNor.Source.Reserves;
using SolroNor.Source.Utils2.Forms;
using SolroNor.Source.Utils2.Structs;
using BLToolkit.Data.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SolroNor.Source
{
    public partial class FormReadInfo : Form, IProgress
    {
        /// <summary>
        /// Progress record for one controller in ReadAll mode. Entries are added to listController
        /// in the same order as the grid rows, so SetUpdateStateController can use a grid row index
        /// to reach the matching entry.
        /// </summary>
        public class ControllerProz
        {
            /// <summary>
            /// Last percentage reported for this controller. SetUpdateStateController averages this
            /// value over all entries to drive the overall progress bar.
            /// </summary>
            int _proz = 0;
            bool _isUse = false;
            string _nameController = "";
            string _messege = "";

            /// <summary>
            /// The name is fixed at construction. It is the key that grid rows are matched on, so
            /// it must equal the Description later passed to SetUpdateStateController.
            /// </summary>
            public ControllerProz(string NameController) {
                _nameController = NameController;
            }

            public string NameController { get { return _nameController; } }

            public string Messege{ get { return _messege; } set { _messege = value; } }
            public int Proz { get { return _proz; } set { _proz = value; } }
            public bool IsUse { get { return _isUse; } set { _isUse = value; } }
        }

        /// <summary>
        /// Thrown when a controller's link type or protocol cannot be resolved. Each read or write
        /// method catches it, shows the "SettingsProgramNo" warning and treats the run as failed.
        /// </summary>
        public class SettingsProgramsNo : Exception
        {
            public SettingsProgramsNo()
            {
            }
        }

        /// <summary>
        /// Adapts INotifier to this form. Messages go to labelInfo and percentages go to the
        /// progress bar, both through the form's setters, which marshal to the UI thread.
        /// </summary>
        public class FormReadNotifier : INotifier
        {
            private FormReadInfo _form;

            public FormReadNotifier(FormReadInfo form)
            {
                _form = form;
            }

            public void Notify(string message)
            {
                _form.SetTextLabelInfo(message);
            }

            /// <summary>
            /// Forwards the percentage unchanged. It must lie within the progress bar's
            /// Minimum..Maximum, or the ProgressBar.Value setter throws ArgumentOutOfRangeException
            /// on the UI thread.
            /// </summary>
            public void ReportProgress(int percentProgress)
            {
                _form.SetProgressBarValue(percentProgress);
            }

            public void ReportProgress(int percentProgress, object userState)
            {
                // userState must be a string or null, because any other type makes this cast throw
                // InvalidCastException before the progress value is applied.
                _form.SetTextLabelInfo((string)userState);
                _form.SetProgressBarValue(percentProgress);
            }
        }

        /// <summary>
        /// Captured on the UI thread in the constructor and applied to the worker thread at the
        /// start of DoWork, so resource lookups made on the worker use the same UI language as the
        /// dialog.
        /// </summary>
        private readonly CultureInfo _currentCulture;

        /// <summary>
        /// Dialog-text resources (_loc) and error-text resources (_loc2). Every message in this
        /// form is looked up by key in these two managers.
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(FormReadInfo).Assembly);
        public static ResourceManager _loc2 = new ResourceManager("SolroNor.Errors", typeof(FormReadInfo).Assembly);
        static Stopwatch stop = new Stopwatch();
        /// <summary>
        /// Tells the read which optional parts to include. DoWorkOne checks ReadLogger and
        /// ReadLimits.
        /// </summary>
        public ControllerReadConfig ReadConfig;
        public DbController _controller;
        protected ControllerSoftwareVersion version;
        /// <summary>
        /// Rebuilt for each controller from that controller's _controller and _protocol.
        /// GetComunicator(version) selects the communicator for the firmware version just read.
        /// </summary>
        private ComunicatorFactory _comunicatorFactory;
        /// <summary>
        /// Created only in backgroundWorkerLogger_Sync. Its order matches the grid rows added by
        /// SetAddController in the same loop.
        /// </summary>
        private List<ControllerProz> listController;
        static Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Current v1 protocol. It starts as the one passed in ReadConfigParams and is replaced by
        /// GetProtocol, ReadVersionAndProtocol and reConnect. Its _structRead.token is the
        /// cancellation source shared by the Cancel button, the Sync tasks and the v2 protocols.
        /// </summary>
        private FendevikProtocol _protocol;
        /// <summary>
        /// v2 protocol used in the second phase of DoWorkOne. It is closed by the Cancel button, by
        /// that phase's finally block and by FormClosed.
        /// </summary>
        private FendevikProtocol_v2 _protocol2;
        /// <summary>
        /// Set for the first configuration read of a controller. It routes DoWorkOne through the
        /// ReadInfo phase, skips the journal and limit steps, and skips the CPU-id comparison in
        /// the v2 phase.
        /// </summary>
        public bool FirstRead;
        /// <summary>
        /// Selects backgroundWorkerLogger_Sync over a single-controller read. It also changes the
        /// window size and makes Progress update grid rows instead of labelInfo.
        /// </summary>
        public bool ReadAll;

        /// <summary>
        /// Exposes _protocol directly. DoWorkOne reassigns it after ReadVersionAndProtocol, which
        /// can hand back a different protocol instance through its ref argument.
        /// </summary>
        public FendevikProtocol Protocol 
        { 
            get => _protocol;
            set => _protocol = value;
        }

        /// <summary>
        /// Primary key of the controller row loaded in FormReadInfo_Shown.
        /// </summary>
        public int Id { get; set; }
        #region [ -- Status_2_0 -- ]
        /// <summary>
        /// Filled only in the v2 phase of DoWorkOne. Callers should check IsStatusRead before
        /// relying on StatusControllerMain.
        /// </summary>
        StatusController _statusController;
        public StatusController StatusControllerMain { get { return _statusController; } }
        /// <summary>
        /// Read only when bit 1 or bit 2 of StatusMainController is set. Otherwise it keeps
        /// whatever value it already had.
        /// </summary>
        StatusAutoUpdating _statusAutoUpdating;
        public StatusAutoUpdating StatusAutoUpdatingMain { get { return _statusAutoUpdating; } }
        /// <summary>
        /// Set to true right after StatusOfController returns in the v2 phase, and never reset in
        /// the shown code.
        /// </summary>
        bool _isStatusRead = false;

        public bool IsStatusRead { get { return _isStatusRead; } }
        #endregion

        /// <summary>
        /// Default instance used until a read replaces it. The v1 phase updates it through
        /// ReadJournalParams(ref ...); the v2 phase loads the row from JournalParams and later
        /// inserts or updates it depending on its Id.
        /// </summary>
        FendevikDbJournalReadParams _journalParams = new FendevikDbJournalReadParams();

        public FormReadInfo(ControllerReadConfig whatRead, ReadConfigParams rcp)
        {
            InitializeComponent();
            ReadConfig = whatRead;
            this.Protocol = rcp._protocol;
            this.FirstRead = rcp.FirstRead;
            this.ReadAll = rcp.ReadAll;
            // In ReadAll mode the window is made taller (322 instead of 174) and labelInfo is
            // hidden, because per-controller progress is shown in the grid instead.
            if (ReadAll)
            {
                Size = new System.Drawing.Size(491, 322);
                labelInfo.Visible = false;
            }
            else
            {
                 Size = new System.Drawing.Size(491, 174);
            }
            // idRecord is narrowed to int with an unchecked cast before it is used to look up the
            // controller row.
            Id = (int)rcp.idRecord;
            _currentCulture = CultureInfo.CurrentUICulture;
        }

        /// <summary>
        /// Loads _controller before the worker starts, so DoWorkOne always has a controller to
        /// read. First() throws InvalidOperationException on the UI thread if no row has this Id,
        /// in which case the worker is never started. In ReadAll mode the row is still loaded,
        /// although Sync works from its own controller list.
        /// </summary>
        private void FormReadInfo_Shown(object sender, EventArgs e)
        {
            labelInfo.Text = _loc.GetString("Connection_");

            using (var dbContext = new FendevikDB())
            {
                var query = dbContext.Controllers.Where(c => c.Id == Id);
                _controller = query.First();
                labelControllerName.Text = _loc.GetString("DataRead_") + _controller.Description;
            }
            backgroundWorkerLogger.RunWorkerAsync();
        }

        /// <summary>
        /// WorkerSupportsCancellation is set in InitializeComponent, so this branch runs on every
        /// click. The v1 token is cancelled before the links are closed, so reads in progress see
        /// the cancellation. CancelAsync then sets CancellationPending for the write loops, and
        /// Close ends the dialog.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)//Нажали кнопку отмены чтения
        {
            if (backgroundWorkerLogger.WorkerSupportsCancellation)
            {
                if (_protocol != null)
                {
                    // _structRead can still be null if no read has set it up yet, so the token is
                    // only cancelled when it exists.
                    if (_protocol._structRead != null)
                        _protocol._structRead.token.Cancel();
                    _protocol.Close();
                }
                if (_protocol2 != null)
                {
                    _protocol2.cancel.Cancel();
                    _protocol2.Close();
                }
                backgroundWorkerLogger.CancelAsync();
                Close();
            }
        }

        /// <summary>
        /// Raised on the UI thread. Text is replaced only when UserState is a string, so a call
        /// such as ReportProgress(100) without state leaves the last message visible.
        /// </summary>
        private void backgroundWorkerLogger_ProgressChanged(object sender, ProgressChangedEventArgs e)//Прогресс записи
        {
            if (e.UserState as string != null) labelInfo.Text = (string)e.UserState;
            progressBar.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Intentionally empty, because DoWork itself posts Close and clears connections once its
        /// work returns.
        /// </summary>
        private void backgroundWorkerLogger_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// IProgress callback used by the readers and communicators. In single mode the text and
        /// percentage go to the label and bar. In ReadAll mode they go to the grid row named
        /// nameController. Any exception is swallowed so that a UI update failure cannot abort a
        /// read.
        /// </summary>
        public void Progress(string text, int Prozent, string nameController)//Прогресс
        {
            try
            {
                if (!ReadAll)
                { 
                    SetTextLabelInfo(text);
                    SetProgressBarValue(Prozent);
                }
                else
                {
                    SetUpdateStateController(nameController, text, Prozent);
                }
            }
            catch { }
        }
        /// <summary>
        /// Skips the update while the form is hidden. From a worker thread it re-enters itself
        /// through the synchronous Invoke, so the caller blocks until the UI thread has set the
        /// text.
        /// </summary>
        public void SetTextLabelInfo(string text)
        {
            if (Visible)
            {
                if (labelInfo.InvokeRequired)
                {
                    Invoke(new MethodInvoker(() => {
                        SetTextLabelInfo(text);
                    })); 
                }
                else labelInfo.Text = text;
            }
        }
        /// <summary>
        /// Same marshalling pattern as SetTextLabelInfo, but without the Visible check, so it also
        /// runs while the form is hidden.
        /// </summary>
        void SetTextLabelControllerName(string text)
        {
            if (labelControllerName.InvokeRequired)
            {
                Invoke(new MethodInvoker(() => {
                    SetTextLabelControllerName(text);
                })); 
            }
            else labelControllerName.Text = text;
        }
        /// <summary>
        /// Uses a synchronous Invoke from worker threads. Values outside the bar's range throw from
        /// the ProgressBar.Value setter.
        /// </summary>
        void SetProgressBarValue(int value)
        {
            if (progressBar.InvokeRequired)
            {
                Invoke(new MethodInvoker(() => {
                    SetProgressBarValue(value);
                })); 
            }
            else progressBar.Value = value;
        }

        /// <summary>
        /// The worker thread takes the dialog's UI culture first, so localized strings match the
        /// dialog. After either mode returns, Close is posted to the UI thread, so the dialog
        /// closes on both success and failure. A failed post, for example after the Cancel button
        /// has already closed the form, is ignored. Reserved connections are cleared last in both
        /// modes.
        /// </summary>
        private void backgroundWorkerLogger_DoWork(object sender, DoWorkEventArgs e)//работа с данными контроллера
        {
            Thread.CurrentThread.CurrentUICulture = _currentCulture;
            if (!ReadAll) backgroundWorkerLogger_DoWorkOne(sender, e);
            else backgroundWorkerLogger_Sync(sender, e);
            #region [ -- Close -- ]
            try
            {
                BeginInvoke(new System.Action(() => { Close(); }));
            }
            catch { }
            #endregion
            ConnectionReserve.ClearConnections();
        }

        /// <summary>
        /// Registers every controller of every link type with ConnectionReserve and each serial
        /// port with the shared SerialComunicator. It returns a count whose meaning depends on the
        /// link kind: one per COM-port link type, and one per controller on server links. For
        /// example, a COM link with 3 controllers plus a server link with 2 controllers gives 1 + 2
        /// = 3. Sync ignores the returned count.
        /// </summary>
        public static int MakeConnections()
        {
            var linkTypeList = DataAccessFactory.Instance.LinkManager.GetAllLinkTypes();
            SerialComunicator sc = SerialComunicator.Single;
            int countConnections = 0;
            foreach (var lt in linkTypeList)
            {
                var controllerList = DataAccessFactory.Instance.ControllerManager.GetControllers(lt.Id);
                // A COM-port link type with no controllers falls into the else branch, matches
                // neither Server nor Default there, and so registers nothing.
                if (lt.LinkType == (long)ControllerLinkType.ComPort && controllerList.Any())
                {
                    foreach (var c in controllerList)
                    {
                        ConnectionReserve.AddConnectionToReserve(DataAccessFactory.Instance.LinkManager.GetLinkType(lt.Id), c);
                    }
                    // The port is registered once per link type after all of its controllers are
                    // reserved, and it is keyed by the link type Id.
                    sc.RegisterPort(lt.ComPortName, lt.Id);
                    countConnections++;
                }
                else
                {
                    // On server links each controller is a separate connection, so the count grows
                    // per controller. The continue skips the Default check below.
                    if (lt.LinkType == (long)ControllerLinkType.Server)
                    {
                        foreach (var c in controllerList)
                        {
                            ConnectionReserve.AddConnectionToReserve(DataAccessFactory.Instance.LinkManager.GetLinkType(lt.Id), c);
                            countConnections++;
                        }
                        continue;
                    }
                    // For the Default link type, parameters are copied from application settings
                    // and written back with UpdateLinkParams, so the stored link row follows the
                    // settings. LinkType 0 means serial at 9600 baud and LinkType 1 means server;
                    // any other value registers nothing.
                    if (lt.LinkType == (long)ControllerLinkType.Default)
                    {
                        var link = lt;
                        if (SolroNor.Properties.Settings.Default.LinkType == 0)
                        {
                            link.ComPortName = SolroNor.Properties.Settings.Default.SerialPortName;
                            link.ComPortSpeed = 9600;
                            link.ServerName = string.Empty;
                            link.ServerPort = 2030;
                            link.ServerUserName = string.Empty;
                            link.ServerUserPasswd = string.Empty;
                            DataAccessFactory.Instance.LinkManager.UpdateLinkParams(link);
                            foreach (var c in controllerList)
                            {
                                ConnectionReserve.AddConnectionToReserve(link, c);
                            }

                            // The serial port of the Default link is registered with id 0, not
                            // with lt.Id as in the COM-port branch.
                            sc.RegisterPort(link.ComPortName, 0);
                            countConnections++;
                        }
                        else
                            if (SolroNor.Properties.Settings.Default.LinkType == 1)
                        {
                            link.ComPortName = string.Empty;
                            link.ComPortSpeed = 9600;
                            link.ServerName = SolroNor.Properties.Settings.Default.ServerName;
                            link.ServerPort = SolroNor.Properties.Settings.Default.ServerPort;
                            link.ServerUserName = SolroNor.Properties.Settings.Default.ServerUser;
                            link.ServerUserPasswd = SolroNor.Properties.Settings.Default.ServerPassword;
                            DataAccessFactory.Instance.LinkManager.UpdateLinkParams(link);
                            foreach (var c in controllerList)
                            {
                                ConnectionReserve.AddConnectionToReserve(link, c);
                                countConnections++;
                            }
                        }
                    }
                }
            }
            return countConnections;
        }

        /// <summary>
        /// ReadAll mode. It builds connections, adds a grid row per controller, starts read tasks
        /// per connection and waits for all of them. It then recalculates limits in the database,
        /// starts limit-write tasks and waits again. It returns false only for SettingsProgramsNo;
        /// other exceptions are not caught here.
        /// </summary>
        bool backgroundWorkerLogger_Sync(object sender, DoWorkEventArgs e)
        {
            try
            {
                SetTextLabelControllerName(_loc.GetString("DataRead_") + " " + _loc.GetString("All"));
                MakeConnections();

                // listController and the grid rows are both built from this one query in the same
                // order. That keeps grid row i and listController[i] pointing at the same
                // controller for SetUpdateStateController.
                listController = new List<ControllerProz>();
                List<Task<bool>> tasks = new List<Task<bool>>();
                var connList = ConnectionReserve.GetConnections();
                List<ControllerAutoReadWriteOne_v2> listControllerAutoReadWriteOne_v2 = new List<ControllerAutoReadWriteOne_v2>();
                #region [ -- Add controllers -- ]
                using (var db = new FendevikDB())
                {
                    var query = DataManager.Instance.GetDBControllersList(false).ToList();
                    for (int i = 0; i < query.Count; i++)
                    {
                        ControllerProz cp = new ControllerProz(query[i].Description);
                        listController.Add(cp);
                    }
                }
                // SetAddController posts each row with BeginInvoke. Rows therefore appear
                // asynchronously, but in posting order, ahead of progress updates the tasks post
                // later.
                for (int i = 0; i < listController.Count; i++)
                    SetAddController(listController[i].NameController);
                #endregion
                #region [ -- Запускаем чтение контроллеров -- ]
                // Always true here. It is passed to every ControllerAutoReadWriteOne built in this
                // method.
                bool readGroupTRK = true;
                // The reader kind is chosen from the first controller on each connection.
                // Non-BS_ver1 controllers get a ControllerAutoReadWriteOne_v2. BS_ver1 controllers
                // on a non-GPRS link share one task for the whole connection. On GPRS links each
                // controller gets its own task.
                foreach (var conn in connList)
                {
                    
                    // Indexing [0] requires every reserved connection to have at least one
                    // controller; an empty list throws ArgumentOutOfRangeException.
                    if (!SolroNor.Source.Utils2.Function.Controller.IsBS_ver1(conn.Controllers(conn.connId)[0]))
                    {
                        ControllerAutoReadWriteOne_v2 _cAutoRead = new ControllerAutoReadWriteOne_v2();
                        _cAutoRead.Controllers = conn.Controllers(conn.connId);
                        // The v2 readers share the v1 protocol's token, so the Cancel button stops
                        // them as well. This requires _protocol and its _structRead to be set
                        // before Sync runs.
                        _cAutoRead.Cancel = _protocol._structRead.token;
                        _cAutoRead.Progress = this;
                        listControllerAutoReadWriteOne_v2.Add(_cAutoRead);
                        // _cAutoRead is declared inside the loop body, so each lambda captures its
                        // own reader. LongRunning asks for a dedicated thread, so blocking link
                        // I/O does not tie up pool threads.
                        tasks.Add(Task<bool>.Factory.StartNew(() => { return _cAutoRead.Run(); },
                                    TaskCreationOptions.LongRunning));
                    }
                    else if (!conn.isGPRS())
                    {
                        var writeOne = new ControllerAutoReadWriteOne(conn, conn.Controllers(conn.connId), readGroupTRK);
                        tasks.Add(Task<bool>.Factory.StartNew(() => { return DoWork(writeOne); },
                                    TaskCreationOptions.LongRunning));
                    }
                    else //GPRS
                    {
                        // Each GPRS controller gets its own one-item list and task, so controllers
                        // on one GPRS connection are read in parallel rather than one after
                        // another.
                        foreach (var item in conn.Controllers(conn.connId))
                        {
                            List<DbController> tempList = new List<DbController>();
                            tempList.Add(item);
                            var writeOne = new ControllerAutoReadWriteOne(conn, tempList, readGroupTRK);
                            tasks.Add(Task<bool>.Factory.StartNew(() => { return DoWork(writeOne); },
                                        TaskCreationOptions.LongRunning));
                        }
                    }
                }
                #endregion
                #region [ -- Ждем пока все контрилеры проченятся -- ]
                {
                    // WaitAll blocks the worker until every read task finishes. If any task
                    // faulted, it throws AggregateException after all have completed, and that
                    // exception leaves this method.
                    var t = tasks.ToArray();
                    Task.WaitAll(t);
                    #endregion
                    #region [ -- Запускаем запись лимитов -- ]
                    SetTextLabelControllerName(_loc.GetString("LimitWrite_") + " " + _loc.GetString("All"));
                    List<Task<bool>> tasksWriteLimt = new List<Task<bool>>();
                    // Organisation, car and user limits are recalculated in the database before
                    // any are written, so the writers send the updated figures. The returned
                    // result is not checked.
                    backgroundWorkerLogger_DoCalcLimit(sender, e);
                    try
                    {
                        foreach (var conn in connList)
                        {
                            // The limit phase covers BS_ver1 connections with new
                            // ControllerAutoReadWriteOne instances, using the same per-connection
                            // or per-GPRS-controller split as the read phase. Non-BS_ver1
                            // controllers reuse their v2 reader objects from the read phase
                            // through RunWriteLimit.
                            if (SolroNor.Source.Utils2.Function.Controller.IsBS_ver1(conn.Controllers(conn.connId)[0]))
                            {
                                if (!conn.isGPRS())//Ычо не gprs - работаем как раньше
                                {
                                    var writeOne = new ControllerAutoReadWriteOne(conn, conn.Controllers(conn.connId), readGroupTRK);
                                    tasksWriteLimt.Add(Task<bool>.Factory.StartNew(() => { return DoWorkWriteLimit(writeOne); },
                                    TaskCreationOptions.LongRunning));
                                }
                                else
                                {
                                    foreach (var item in conn.Controllers(conn.connId))
                                    {
                                        List<DbController> tempList = new List<DbController>();
                                        tempList.Add(item);
                                        var writeOne = new ControllerAutoReadWriteOne(conn, tempList, readGroupTRK);
                                        tasksWriteLimt.Add(Task<bool>.Factory.StartNew(() => { return DoWorkWriteLimit(writeOne); },
                                                    TaskCreationOptions.LongRunning));
                                    }
                                }
                            } 
                        }

                        // The foreach variable is fresh on each iteration, so every task calls
                        // RunWriteLimit on its own item.
                        foreach (var item in listControllerAutoReadWriteOne_v2)
                        {
                            tasksWriteLimt.Add(Task<bool>.Factory.StartNew(() => { return item.RunWriteLimit(); },
                                        TaskCreationOptions.LongRunning));
                        }

                        BeginInvoke(new System.Action(() => { labelInfo.Text = _loc.GetString("LimitWrite_"); })); 
                    }
                    catch { }
                    {
                        // The wait runs even if starting some writers threw, because that
                        // exception is swallowed above; only the tasks that were added are waited
                        // on.
                        t = tasksWriteLimt.ToArray();
                        Task.WaitAll(t);
                    }
                    // Holds the worker for five seconds after all writes, so the final grid state
                    // stays on screen before DoWork posts Close.
                    Thread.Sleep(5000);
                    #endregion
                }
            }
            catch (SettingsProgramsNo)
            {
                using (new CenterWinDialog(this))
                    MessageBox.Show(_loc2.GetString("SettingsProgramNo"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Subscribes before Run, so the very first status message already reaches the grid. This
        /// form is passed as the progress sink.
        /// </summary>
        bool DoWork(ControllerAutoReadWriteOne con)
        {
            con.OnSetTextMessage += new ControllerAutoReadWriteOne.SetTextMessage(_cAutoRead_OnSetTextMessage);
            return con.Run(this, null);
        }

        /// <summary>
        /// Same wiring as DoWork, but it runs only the limit-write pass of the reader.
        /// </summary>
        bool DoWorkWriteLimit(ControllerAutoReadWriteOne con)
        {
            con.OnSetTextMessage += new ControllerAutoReadWriteOne.SetTextMessage(_cAutoRead_OnSetTextMessage);
            return con.RunWriteLimit();
        }

        /// <summary>
        /// The row is found by DbController.Description, which must match the name used when the
        /// grid row was added.
        /// </summary>
        void _cAutoRead_OnSetTextMessage(DbController conn, string messager, int prozent)
        {
            SetUpdateStateController(conn.Description, messager, prozent);
        }

        /// <summary>
        /// Writes limits to each selected controller in turn and stops at the first failure. Rows
        /// are kept exactly when IsDeleted is nonzero and DoScanning is zero. The whole list is
        /// loaded into memory before the database context is disposed.
        /// </summary>
        bool backgroundWorkerLogger_DoWriteLimitAll(object sender, DoWorkEventArgs e)
        {
            List<DbController> listController = new List<DbController>();
            using (FendevikDB bd = new FendevikDB())
            {
                var query = (from d in bd.Controllers
                    where d.IsDeleted != 0 && d.DoScanning == 0
                                select d);

                foreach (var constroler in query)
                {
                    listController.Add(constroler);
                }
            }

            try
            {
                foreach (var constroler in listController)
                {
                    SetTextLabelControllerName(_loc.GetString("LimitWrite_") + constroler.Description);
                    // _controller is shared state, and backgroundWorkerLogger_DoWriteLimit reads
                    // it to know which controller to write.
                    _controller = constroler;
                    var _LinkType = DataAccessFactory.Instance.LinkManager.GetLinkType(_controller.LinkTypeId);
                    if (_LinkType == null)
                    {
                        throw new SettingsProgramsNo();
                    }
                    ConnectionReserve conn =
                        ConnectionReserve.AddConnectionToReserve(_LinkType, _controller);

                    _protocol = conn.GetProtocol(_controller);
                    if (_protocol == null)
                    {
                        throw new SettingsProgramsNo();
                    }
                    // Stored CPU ids are narrowed from long to uint before they are set on the
                    // data link.
                    _protocol.DataLink.IdCpu1 = (uint)constroler.IdCpu1;
                    _protocol.DataLink.IdCpu2 = (uint)constroler.IdCpu2;
                    _protocol.DataLink.IdCpu3 = (uint)constroler.IdCpu3;
                    if (!backgroundWorkerLogger_DoWriteLimit(sender, e))
                        return false;
                }
            }
            catch (SettingsProgramsNo)
            {
                using (new CenterWinDialog(this))
                    MessageBox.Show(_loc2.GetString("SettingsProgramNo"), _loc.GetString("CAPTION_Warning"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Запись пользователей и их лимитов на один контроллер
        /// </summary>
        bool backgroundWorkerLogger_DoWriteLimit(object sender, DoWorkEventArgs e)
        {
            // Writes all users and their limits to _controller. Steps in order: resolve and open
            // the protocol, read the version, get the controller's user capacity, collect the
            // users assigned to this controller with their limits, pad to capacity, reconnect for
            // the version, then write in batches or one at a time. Returns true when the write
            // completed, and false on a settings problem or if there are too many users.
            bool isBool = false;
            using (FendevikDB db = new FendevikDB())
            {
                try
                {
                    try
                    {
                        // The query is deferred. Its First() runs at the GetMaxCountUsers call and
                        // throws when no ControllerInfo row exists, which the general catch below
                        // handles.
                        var info_query = from cInfo in db.ControllerInfo
                                         where cInfo.IdController == _controller.Id
                                         select cInfo;
                        var _LinkType = DataAccessFactory.Instance.LinkManager.GetLinkType(_controller.LinkTypeId);
                        if (_LinkType == null)
                        {
                            throw new SettingsProgramsNo();
                        }
                        ConnectionReserve conn = ConnectionReserve.AddConnectionToReserve(_LinkType, _controller);
                        _protocol = conn.GetProtocol(_controller);
                        if (_protocol == null)
                        {
                            throw new SettingsProgramsNo();
                        }
                        _protocol.Open((byte)_controller.Address);
                        version = _protocol.GetVersionSoftware();
                        _comunicatorFactory = new ComunicatorFactory(_controller, _protocol, _loc);
                        //считали сколько допускает контроллер считывать пользователей
                        int maxCountUsers = _comunicatorFactory.GetComunicator(version)
                            .GetMaxCountUsers((int)info_query.First().MaxUsers);

                        using (var dbUsers = new FendevikDB())
                        {
                            var users_query = from us in db.Users
                                              where us.IsDeleted != 0
                                              select us;

                            var userController_query = from uc in dbUsers.ControllerUsers
                                                       where _controller.Id == uc.IdController
                                                       select uc;

                            var limitsUsers = new List<ControllerUser>();//список пользователей для записи
                            var tempLimitList = new List<UserLimit>();//список лимитов для записи

                            int countUsersControler = 0;
                            using (var dbb = new FendevikDB())
                            {
                                // Every user is compared against every assignment row of this
                                // controller. The inner query is enumerated again for each user. A
                                // user assigned twice is added twice.
                                foreach (var user_t in users_query)
                                {
                                    foreach (var userCon in userController_query)
                                    {
                                        if (user_t.Id == userCon.IdUser)
                                        {
                                            countUsersControler++;
                                            var userController = new ControllerUser();
                                            // The second argument is true only for firmware
                                            // versions packed below 0x01060000, as compared
                                            // through VersionToUint32.
                                            userController.SetFromDataBase(user_t,
                                                version.VersionToUint32() < 0x01060000);
                                            limitsUsers.Add(userController);

                                            var userLimit2_query =
                                                from userLimit in dbb.UsersLimit2
                                                where userLimit.IdUser == user_t.Id
                                                select userLimit;

                                            // A user without a UsersLimit2 row still gets a
                                            // default UserLimit appended, so limitsUsers and
                                            // tempLimitList stay the same length.
                                            var limit = new UserLimit();
                                            if (userLimit2_query.Count() != 0)
                                            {
                                                var lm = userLimit2_query.First();
                                                limit.UserId = (uint)lm.IdUser;
                                                limit.DayLimit = lm.LimitDay;
                                                limit.MonthLimit = lm.LimitMonth;
                                                // DateLastFilling is stored in the database as ticks
                                                // and is rebuilt into a DateTime here.
                                                limit.DateLastFilling = new DateTime(lm.DateLastFilling);
                                            }

                                            tempLimitList.Add(limit);
                                        }
                                    }
                                }
                            }

                            // Nothing is written when the assigned users exceed capacity. For
                            // example, 25 users against a capacity of 20 logs and shows the
                            // message and returns false.
                            if (limitsUsers.Count > maxCountUsers)
                            {
                                String str = String.Format(_loc.GetString("UserCountExceeded1") + "\r\n" +
                                    _loc.GetString("UserCountExceeded2") + " - {0}.\r\n\r\n" + _loc.GetString("UserCountExceeded3") +
                                    " \r\n" + _loc.GetString("_onController") + ".", maxCountUsers);
                                _logger.Info(str);
                                using (new CenterWinDialog(this))
                                    MessageBox.Show(str, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }

                            // Pads both lists with blank entries up to capacity, so every user
                            // slot on the controller is overwritten. For example, 7 assigned users
                            // and a capacity of 20 add 13 blanks, giving lists of 20.
                            for (int cj = countUsersControler; cj < maxCountUsers; cj++)
                            {
                                var nt = new ControllerUser();
                                var nl = new UserLimit();
                                limitsUsers.Add(nt);
                                tempLimitList.Add(nl);
                            }

                            // Both write methods call ReportProgress and CancellationPending on
                            // this object, so sender must be the BackgroundWorker.
                            var tempWorker = sender as BackgroundWorker;

                            // On GPRS links the link is opened again before the version is read a
                            // second time.
                            if (_protocol.isGPRS())
                                _protocol.Open((byte)_controller.Address);
                            version = _protocol.GetVersionSoftware();
                            // reConnect can return a different protocol instance for this version.
                            // The field is replaced, so the finally block closes the instance
                            // actually in use.
                            _protocol = _protocol.reConnect(version);
                            // Firmware at or above 0x01050800 (packed) takes the grouped writer
                            // with the full padded count; older firmware writes one user per call.
                            if (version.VersionToUint32() >= 0x01050800)
                            {
                                if (!WriteUsersAndLimitsNew(tempWorker, limitsUsers.Count, limitsUsers, tempLimitList))
                                    return true;
                            }
                            else
                            {
                                if (!WriteUsersAndLimitsOld(tempWorker, maxCountUsers, limitsUsers, tempLimitList)) return true;
                            }
                        }
                        isBool = true;
                    }
                    catch (SettingsProgramsNo)
                    {
                        using (new CenterWinDialog(this))
                            MessageBox.Show(_loc2.GetString("SettingsProgramNo"), _loc.GetString("CAPTION_Warning"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                    catch (Exception exception)
                    {
                        // The error text is stored in _text_DoWorkOne for the ReadAll grid. The
                        // dialog is shown only in single mode, and isBool stays false.
                        db.RollbackTransaction();
                        string mes = _loc2.GetString("LimitUpdateError") + "\r\n" + exception.Message;
                        _logger.Error(exception, mes);
                        _text_DoWorkOne = mes;
                        if (!ReadAll)
                            using (new CenterWinDialog(this))
                                MessageBox.Show(mes, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                finally
                {
                    // Runs on every exit path, including the early returns inside the try, so the
                    // link is closed even after a refused or cancelled write.
                    if (_protocol != null)
                        _protocol.Close();
                }
            }
            return isBool;
        }

        /// <summary>
        /// Cчитывание журнала
        /// </summary>
        /// <param name="worker"></param>
        /// <param name="progress"></param>
        /// <returns></returns>
        bool ReadJournal(BackgroundWorker worker, SolroNor.Source.Utils2.Communicator.IProgress progress)
        {
            // Builds a reader over the current _protocol and version and reads the journal with
            // _journalParams. The event count it returns is discarded, and this form serves as
            // progress sink together with the passed progress object.
            var reader = new ControllerReader(_logger, _loc, _protocol, version);
            var tEventVse = 0;
            return reader.ReadJournal(worker, out tEventVse, this, null, _journalParams, progress);
        }

        /// <summary>
        /// Запись других типов пользователей и их лимитов на контроллер группами
        /// </summary>
        /// <param name="maxCountUsers">количество пользователей</param>
        /// <returns></returns>
        bool WriteUsersAndLimitsNew(BackgroundWorker worker, int maxCountUsers, List<ControllerUser> userList, List<UserLimit> limitList)
        {
            // Sends users in groups of 10, each call starting at slot i*10, then sends one final
            // short group. With 25 users, groups start at slots 0 and 10, and the remainder writes
            // slots 20–24. Progress reads 0, 40, then (21*100)/25 = 84, and finally 100.
            // Cancellation is checked only before each full group.
            _logger.Info(_loc.GetString("StartRecordingListUsersVehicles"));
            int cont = 10;
            for (int i = 0; i < maxCountUsers / cont; i++)
            {
                if (worker.CancellationPending)
                {
                    _logger.Info(_loc.GetString("TransmissionUserVehicleConfigurationInterrupted"));
                    return false;
                }

                string str = string.Format(_loc.GetString("WriteUserVehiclesConfig") + " ({0} " + _loc.GetString("from") +
                                        " {1})", i * cont, maxCountUsers);
                worker.ReportProgress(i * cont * 100 / maxCountUsers, str);
                ControllerUser[] cu = new ControllerUser[cont];
                UserLimit[] ul = new UserLimit[cont];
                for (int j = 0; j < cont; j++)
                {
                    UserLimit userLimit = new UserLimit();
                    // Limits are matched to users by UserId with a linear search, and the first
                    // match wins. A user with no match gets a new UserLimit.
                    foreach (var item in limitList)
                    {
                        if (item.UserId == userList[i * cont + j].Id)
                        {
                            userLimit = item;
                            break;
                        }
                    }
                    cu[j] = userList[i * cont + j];
                    ul[j] = userLimit;
                }
                _protocol.GroupSetConfigUserLimit(i * cont, cont, cu, ul);
            }
            // Handles the tail that is not a multiple of 10; for example, 25 users give tmp_1 = 2
            // full groups and tmp_2 = 5 leftover users. With 0 users neither loop runs and only
            // the final 100% report is made.
            if (maxCountUsers % cont != 0)
            {
                int tmp_1 = maxCountUsers / cont;
                int tmp_2 = maxCountUsers % cont;
                string str = string.Format(_loc.GetString("WriteUserVehiclesConfig") + " ({0} " + _loc.GetString("from") +
                                        " {1})", tmp_1 * cont, maxCountUsers);
                worker.ReportProgress((tmp_1 * cont + 1) * 100 / maxCountUsers, str);
                ControllerUser[] cu = new ControllerUser[tmp_2];
                UserLimit[] ul = new UserLimit[tmp_2];
                for (int j = 0; j < tmp_2; j++)
                {
                    UserLimit userLimit = new UserLimit();
                    foreach (var item in limitList)
                    {
                        if (item.UserId == userList[tmp_1 * cont + j].Id)
                        {
                            userLimit = item;
                            break;
                        }
                    }
                    cu[j] = userList[tmp_1 * cont + j];
                    ul[j] = userLimit;
                }
                _protocol.GroupSetConfigUserLimit(tmp_1 * cont, tmp_2, cu, ul);
            }
            _logger.Info(_loc.GetString("ListUsersVehiclesTransferredController"));
            worker.ReportProgress(100);
            return true;
        }

        /// <summary>
        /// Запись других типов пользователей и их лимитов на контроллер по одному
        /// </summary>
        /// <param name="maxCountUsers">количество пользователей</param>
        /// <returns></returns>
        bool WriteUsersAndLimitsOld(BackgroundWorker worker, int maxCountUsers, List<ControllerUser> userList, List<UserLimit> limitList)
        {
            // Writes one user per slot, where slot i equals the list index. The label shows i+1 of
            // maxCountUsers, while the percentage uses i; for example, i = 5 of 20 reports 25%.
            // Progress is reported before the cancellation check, so a cancelled run still shows
            // the slot it stopped at.
            _logger.Info(_loc.GetString("StartRecordingListUsersVehicles"));
            for (int i = 0; i < userList.Count; i++)
            {
                string str = string.Format(_loc.GetString("WriteUserVehiclesConfig") + " ({0} " + _loc.GetString("from") +
                                        " {1})", i + 1, maxCountUsers);
                worker.ReportProgress(i * 100 / maxCountUsers, str);
                if (worker.CancellationPending)
                {
                    _logger.Info(_loc.GetString("TransmissionUserVehicleConfigurationInterrupted"));
                    return false;
                }

                UserLimit userLimit = new UserLimit();
                foreach (var item in limitList)
                {
                    if (item.UserId == userList[i].Id)
                    {
                        userLimit = item;
                        break;
                    }
                }

                #region [ --Запись одного пользователя и его лимита на контроллер-- ]
                // For firmware at or above the packed threshold, the user and the limit go in one
                // combined call. Below it, two separate calls write the same slot i.
                if (version.VersionToUint32() >= 0x01050800)
                {
                    _protocol.SetConfigUserLimit(i, userList[i], userLimit);
                }
                else
                {
                    _protocol.SetConfigUser(i, userList[i]);
                    _protocol.SetUserLimit(i, userLimit);
                }
                #endregion
            }
            _logger.Info(_loc.GetString("ListUsersVehiclesTransferredController"));
            return true;
        }

        #region [ -- bool backgroundWorkerLogger_DoCalcLimit -- ]
        /// <summary>
        /// Recalculates organisations first, then car limits, then user limits, updating labelInfo
        /// before each step. Only the car and user results decide the return value. An exception
        /// shows an error box and returns false; both callers ignore the result.
        /// </summary>
        bool backgroundWorkerLogger_DoCalcLimit(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                SetTextLabelInfo(_loc.GetString("CalcLimitsOrganization"));
                //Пересчет лимитов Организаций
                Organisation.RecalcOrganizations();
                DbFendevikDbUsersLimit2Utils DbFendevikDQq = new DbFendevikDbUsersLimit2Utils();
                SetTextLabelInfo(_loc.GetString("CalcLimitsCars"));
                bool r1 = DbFendevikDQq.RecalcLimitsCar();
                SetTextLabelInfo(_loc.GetString("CalcLimitsUser"));
                bool r2 = DbFendevikDQq.RecalcLimitsUser();
                return r1 && r2;
            }
            catch (Exception exception)
            {
                string mes= _loc2.GetString("LimitUpdateError") + "\r\n" + exception.Message;
                using (new CenterWinDialog(this))
                    MessageBox.Show(mes, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Queues a grid row holding the name, the initial "DataRead_" state and a percentage of
        /// "0". BeginInvoke needs the form's handle, which exists once the form has been shown.
        /// </summary>
        void SetAddController(string Name)
        {
            BeginInvoke(new System.Action(() =>
            {
                dataGridView1.Rows.Add(Name, _loc.GetString("DataRead_"),"0");
            }));
        }
        /// <summary>
        /// Runs on the UI thread. It finds the first row whose first cell equals Name, so duplicate
        /// names only update the first row. It then sets the overall bar to the integer mean of all
        /// stored percentages; for example, 100, 50 and 0 give 150 / 3 = 50.
        /// </summary>
        public void SetUpdateStateController(string Name, string State, int Proz)
        {
            BeginInvoke(new System.Action(() =>
            {
                for (int i = 0; i < dataGridView1.Rows.Count; i++)
                {
                    if (dataGridView1.Rows[i].Cells[0].Value.ToString() == Name)
                    {
                        dataGridView1.Rows[i].Cells[1].Value = State;
                        dataGridView1.Rows[i].Cells[2].Value = String.Format("{0}", Proz);
                        listController[i].Proz = Proz;
                        int Prozent = 0;
                        for (int j = 0; j < listController.Count; j++)
                            Prozent += listController[j].Proz;
                        Prozent = Prozent / listController.Count;
                        progressBar.Value = Prozent;
                        break;
                    }
                }
            }));
        }
        /// <summary>
        /// Reads the selected controllers one after another through DoWorkOne, adding a grid row
        /// for each and marking it with success or with _text_DoWorkOne. It stops at the first
        /// failed controller. The selection filter is the same as in
        /// backgroundWorkerLogger_DoWriteLimitAll.
        /// </summary>
        bool backgroundWorkerLogger_DoWorkAll(object sender, DoWorkEventArgs e)
        {
            List<DbController> listController = new List<DbController>();
            using (FendevikDB bd = new FendevikDB())
            {
                var query = (from d in bd.Controllers
                    where d.IsDeleted != 0 && d.DoScanning == 0
                                select d);

                foreach (var constroler in query)
                {
                    listController.Add(constroler);
                }
            }

            try
            {
                foreach (var constroler in listController)
                {
                    SetTextLabelControllerName(_loc.GetString("DataRead_") + constroler.Description);
                    _controller = constroler;
                    SetAddController(_controller.Description);
                    var _LinkType = DataAccessFactory.Instance.LinkManager.GetLinkType(_controller.LinkTypeId);
                    if (_LinkType == null)
                    {
                        throw new SettingsProgramsNo();
                    }
                    ConnectionReserve conn =
                        ConnectionReserve.AddConnectionToReserve(_LinkType, _controller);

                    _protocol = conn.GetProtocol(_controller);
                    if (_protocol == null)
                    {
                        throw new SettingsProgramsNo();
                    }
                    _protocol.DataLink.IdCpu1 = (uint)constroler.IdCpu1;
                    _protocol.DataLink.IdCpu2 = (uint)constroler.IdCpu2;
                    _protocol.DataLink.IdCpu3 = (uint)constroler.IdCpu3;
                    if (backgroundWorkerLogger_DoWorkOne(sender, e) == false)
                    {
                        // A failed row still shows 100 together with the last error text stored by
                        // DoWorkOne; the remaining controllers are not read.
                        SetUpdateStateController(_controller.Description, _text_DoWorkOne, 100);
                        return false;
                    }
                    else
                        SetUpdateStateController(_controller.Description, FormReadInfo._loc2.GetString("Successfully"), 100);
                }
            }
            catch (SettingsProgramsNo)
            {
                using (new CenterWinDialog(this))
                    MessageBox.Show(_loc2.GetString("SettingsProgramNo"), _loc.GetString("CAPTION_Warning"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// отлавливания событий (событие)
        /// </summary>
        /// <param name="_error"></param>
        void StructRead_Notify(bool _error)
        {

            // Handler for the v1 protocol's Notify event, run on whichever thread raises it. On
            // error it shows and logs the text from _structRead.MessageError, then cancels the
            // token, so the read steps that check IsCancellationRequested stop.
            if (_error)
            {
                using (new CenterWinDialog(this))
                {
                    var mes = _protocol._structRead.MessageError;
                    MessageBox.Show(mes, _loc.GetString("CAPTION_Warning"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _logger.Error(mes);
                    _protocol._structRead.token.Cancel();
                }
            }
        }

        /// <summary>
        /// Shows protocol error text in labelInfo, which is dropped while the form is hidden.
        /// </summary>
        void _protocol_NotifyError(string error)
        {
            SetTextLabelInfo(error);
        }

        /// <summary>
        /// Holds the last error text written by DoWriteLimit or by Readlimits in DoWorkOne.
        /// DoWorkAll copies it into the grid row when a controller fails.
        /// </summary>
        string _text_DoWorkOne = "";
        /// <summary>
        /// Считывание всех данных с одного контроллера 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool backgroundWorkerLogger_DoWorkOne(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Reads one controller in up to two phases. The v1 phase, through ReadInfo, runs on a
            // first read or for BS_ver1 controllers. The v2 phase runs while _errorReadInfo is
            // still false: for non-BS_ver1 controllers outside a first read, or after a v1 first
            // read that stopped before logon. Each step returns false at once on failure. isBool
            // becomes true only when the last phase that ran completes.
            var isBool = false;
            System.ComponentModel.BackgroundWorker worker = sender as System.ComponentModel.BackgroundWorker;
            var  _errorReadInfo = false;
            long addressInGsm = 0;

            if (FirstRead || SolroNor.Source.Utils2.Function.Controller.IsBS_ver1(_controller))
            {
                SolroNor.AZS.ReadInfo readInfo = new SolroNor.AZS.ReadInfo(_logger, _loc, _loc2, this, _protocol);
                // For BS_ver1 controllers the flag is set before any step, so the v2 phase never
                // runs for them, whatever the v1 outcome.
                if (SolroNor.Source.Utils2.Function.Controller.IsBS_ver1(_controller))
                    _errorReadInfo = true;
                try
                {
                    if (_protocol == null)
                    {
                        throw new SettingsProgramsNo();
                    }

                    IQueryable<ControllerDates> queryDates;
                    ControllerDates dates;
                    // The dates query and row obtained here are written back at the end by
                    // QueryUpdateDates, and only if every step before it succeeded.
                    if (!readInfo.QueryDates(out queryDates, out dates, _protocol))
                        return false;

                    if (!readInfo.ReadJournalParams(ref _journalParams, FirstRead, _protocol))
                        return false;

                    if (!readInfo.ProtocolOpenWithClose(_protocol))
                        return false;

                    _logger.Info(_loc.GetString("StartConnectingToTheController") + "{0}. ID[{1}]", _controller.Address, _controller.Id);
                    // The flag is set only after logon and event wiring. An exception before this
                    // point leaves it false, so the v2 phase can still run for a non-BS_ver1
                    // controller.
                    _protocol.Logon(0);

                    _protocol.Notify += new FendevikProtocol.AnErrorOccured(StructRead_Notify);
                    _protocol.NotifyError += new FendevikProtocol.SetError(_protocol_NotifyError);
                    _errorReadInfo = true;


                    if (_protocol._structRead.token.IsCancellationRequested) return false;

                    string n = _loc.GetString("ConnectionDone_");
                    _logger.Info(n);
                    SetTextLabelInfo(n);
                    SetTextLabelInfo(_loc.GetString("ReadFirmwareVersion"));
                    // ReadVersionAndProtocol can replace _protocol through ref, so Protocol is
                    // reassigned and later steps use the new instance.
                    bool isVersionRead = readInfo.ReadVersionAndProtocol(ref version, ref _protocol);
                    Protocol = _protocol;
                    if (!isVersionRead)
                    {
                        return false;
                    }

                    // The modem address is read only on GPRS links with firmware above 0x01142400
                    // (packed). Otherwise 0 is passed to UpdateController.
                    if (version.VersionToUint32() > 0x01142400 && _protocol.isGPRS())
                        addressInGsm = _protocol.ReadAddress();

                    _comunicatorFactory = new ComunicatorFactory(_controller, _protocol, _loc);
                    var c = _comunicatorFactory.GetComunicator(version);
                    var typeController = ConvertUtils.GetTypeController(_protocol._controller.FirmwareVersion);
                    #region [ -- OnEvent -- ]
                    // Handlers built from the same method and target compare equal, so removing
                    // and then adding leaves exactly one Notify subscription. This holds both when
                    // the instance is unchanged and when ReadVersionAndProtocol has supplied a new
                    // one.
                    _protocol.Notify -= new FendevikProtocol.AnErrorOccured(StructRead_Notify);
                    _protocol.Notify += new FendevikProtocol.AnErrorOccured(StructRead_Notify);
                    if (_protocol._structRead.token.IsCancellationRequested) return false;
                    #endregion
                    if (!readInfo.ReadDateTime()) return false;
                    #region [ -- Read ID controller -- ]
                    SetTextLabelInfo(_loc.GetString("ReadControllerId"));
                    // The three CPU ids read here are first stored according to FirstRead, then
                    // checked with ReadAll. Either step failing ends the read.
                    if (!readInfo.ReadID(out long id_cpu_1, out long id_cpu_2, out long id_cpu_3))
                        return false;
                    if (!readInfo.UpdateID(FirstRead, id_cpu_1, id_cpu_2, id_cpu_3))
                        return false;
                    if (!readInfo.CheckID(ReadAll, id_cpu_1, id_cpu_2, id_cpu_3))
                        return false;

                    #endregion
                    #region [ -- Read HardTware -- ]
                    SetTextLabelInfo(_loc.GetString("ReadControllerInfo"));
                    if (!readInfo.ReadHardWare()) return false;
                    if (!readInfo.ReadConfigTRK_mechanical()) return false;
                    // Optional reads run in a fixed order, each gated by a minimum packed firmware
                    // version. Printer, critical-level and level-meter reads are also skipped when
                    // the controller type is "BS-01".
                    if (version.VersionToUint32() >= 0x01040200)
                        if (!readInfo.GettmpDbTRKsmart()) return false;
                    if (version.VersionToUint32() >= 0x01050000)
                        if (!readInfo.ReadModem()) return false;

                    if (version.VersionToUint32() >= 0x01050C00 && typeController != "BS-01")
                        if(!readInfo.ReadtmpPrinter()) return false;
                    if (version.VersionToUint32() >= 0x01051900)
                    {
                        bool isStopModeRead = readInfo.ReadStopMode(out int inStopMode);
                        // InStopMode is stored before success is checked, so the value written to
                        // the out parameter is kept even when the read fails.
                        _controller.InStopMode = inStopMode;
                        if (!isStopModeRead) return false;
                    }
                    if (version.VersionToUint32() >= 0x01060300)
                        if (!readInfo.ReadGroupBalanceData()) return false;

                    if (version.VersionToUint32() >= 0x01111300 && typeController != "BS-01")
                        if(!readInfo.ReadCriticalLevel(ref _controller)) return false;

                    if (version.VersionToUint32() >= 0x01090000)
                        if (!readInfo.ReadCardReader()) return false;

                    if (version.VersionToUint32() >= 0x01140000)
                        if (!readInfo.ReadConfigurationsOrgs()) return false;
                    #endregion
                    #region [ -- Update controller -- ]
                    if(!readInfo.UpdateController(FirstRead, addressInGsm)) return false;
                    #endregion
                    #region [ -- Read Levels -- ]
                    if (version.VersionToUint32() >= 0x01050C00 && typeController != "BS-01")
                        if (!readInfo.ReadLevelMeters(worker)) return false;
                    #endregion
                    #region [ -- Read Journal -- ]
                    // Journal and limits are skipped on a first read, which goes straight to the
                    // dates update.
                    if (!FirstRead)
                    {
                        #region [ --Считываем журнал-- ]
                        if (ReadConfig.ReadLogger)
                        {
                            if (_protocol._structRead.token.IsCancellationRequested) return false;
                            SetTextLabelInfo(_loc.GetString("ReadLog"));
                            if (ReadJournal(worker, this))
                                _logger.Info(_loc.GetString("JournalReadSuccessfully"));
                            else
                            {
                                // MessageError is set before TrackError(true), so
                                // StructRead_Notify, if it is raised, reads this text rather than
                                // an older one.
                                _protocol._structRead.MessageError = _loc2.GetString("ReadingJournalError");
                                _protocol.TrackError(true);
                                _logger.Error(_loc2.GetString("ReadingJournalError"));
                                return false;
                            }
                        }
                        #endregion
                        #region [ --Writing the limit of controller-- ]
                        // Retries the limit step until it succeeds or the read is abandoned.
                        // ArgumentOutOfRangeException shows a warning and moves on without limits.
                        // IoDeviceHelperException closes and reopens the link, logs on again and
                        // re-reads the version before retrying. Cancellation or a failed version
                        // read ends with false.
                        while (true)
                        {
                            try
                            {
                                if(!readInfo.Readlimits(ReadConfig.ReadLimits, c, out _text_DoWorkOne)) return false;
                                break;
                            }
                            catch (ArgumentOutOfRangeException)
                            {
                                using (new CenterWinDialog(this))
                                {
                                    MessageBox.Show(_loc2.GetString("ErrorWriteUsers"),
                                        _loc.GetString("CAPTION_Warning"),
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                break;
                            }
                            catch (IoDeviceHelperException)
                            {
                                _protocol.Close();
                                _protocol.Open((byte)_controller.Address);
                                _logger.Info(_loc.GetString("StartConnectingToTheController") + "{0}. ID[{1}]", _controller.Address, _controller.Id);
                                _protocol.NotifyError += new FendevikProtocol.SetError(_protocol_NotifyError);
                                _protocol.Logon(0);
                                if (_protocol._structRead.token.IsCancellationRequested) return false;

                                n = _loc.GetString("ConnectionDone_");
                                _logger.Info(n);
                                bool isReconnected = readInfo.ReadVersionAndProtocol(ref version, ref _protocol);
                                Protocol = _protocol;
                                if (!isReconnected)
                                    return false;
                            }
                        }
                        #endregion
                    }
                    #endregion
                    #region [ -- Final action and logging -- ]
                    if (!readInfo.QueryUpdateDates(queryDates, dates))
                        return false;
                    _logger.Info(_loc.GetString("ConnectionClosed"));
                    #endregion
                    // Limits are recalculated after every successful single read. Its result is
                    // ignored, and isBool is set regardless.
                    backgroundWorkerLogger_DoCalcLimit(sender, e);
                    isBool = true;
                }
                catch (SettingsProgramsNo)
                {
                    // The warning is posted to the UI thread and isBool stays false. Because
                    // _errorReadInfo may still be false here, the v2 phase can follow.
                    this.BeginInvoke(new System.Action(() => 
                    {
                        using (new CenterWinDialog(this))
                            MessageBox.Show(_loc2.GetString("SettingsProgramNo"), _loc.GetString("CAPTION_Warning"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }));
                }
                catch (DataLinkProtocolException exception)
                {
                    #region [ -- Если пароль не подошел -- ]
                    try
                    {
                        // Taken together, the three tests hold for any ErrorCode of 1 or more.
                        // Code 25 additionally asks for a new login and password, saves them to
                        // the controller row, and asks the user to read again. Every branch ends
                        // with false.
                        if (exception.ErrorCode >= 21 || exception.ErrorCode >= 1 || exception.ErrorCode > 6)
                        {
                            if (MessageBox.Show(exception.Message, _loc.GetString("CAPTION_Error"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error)
                                       == DialogResult.OK && exception.ErrorCode == 25)
                            {
                                FormLoginPasswordController f = new FormLoginPasswordController();
                                if (f.ShowDialog() == DialogResult.OK)
                                {
                                    using (var db = new FendevikDB())
                                    {
                                        _controller.LoginController = f.Login;
                                        _controller.PasswordController = f.Password;
                                        db.Update<DbController>(_controller);
                                    }
                                    MessageBox.Show(_loc2.GetString("WarningRebootReadController"),
                                        _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    catch
                    {
                    } 
                    #endregion
                    return false;
                }
                catch (Exception exception)
                {
                    // The error is reported only when the read was not cancelled and the
                    // controller already has a completed configuration read. In that case the flag
                    // is set so the v2 phase is skipped. Otherwise the flag is left as it was.
                    if (!_protocol._structRead.token.IsCancellationRequested && _controller.FirstConfigRead != 0)
                    {
                        _errorReadInfo = true;
                        string _textError = string.Empty;
                        if (_protocol._structRead.MessageError == String.Empty)
                        {
                            _textError = _loc2.GetString("ControllerDataReadError") + "\r\n" + exception.Message;
                        }

                        _text_DoWorkOne = _textError;
                        _logger.Error(exception, _textError);
                        if (ReadAll == false)
                            this.BeginInvoke(new System.Action(() => 
                            {
                                using (new CenterWinDialog(this))
                                    MessageBox.Show(exception.Message, _loc.GetString("CAPTION_Error"),
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }));
                    }
                }
                finally
                {
                    // The v1 link is closed before the v2 phase, which opens its own protocol on
                    // the controller.
                    if (_protocol != null)
                        _protocol.Close();
                }
            }

            // Second phase, over the v2 protocol. It reads the controller's hash blocks, data,
            // settings, status, extended devices, level-meter tables and optionally the journal.
            // It writes every result back to the database and sets FirstConfigRead to 1 on
            // success.
            if (!_errorReadInfo)
            {
                SolroNor.Source.Utils2.Communicator.Communicator _communicator = null;
                try
                {
                    // Each First() below requires the related row to exist for this controller; a
                    // missing one throws and is reported by the general catch.
                    using (var db = new FendevikDB())
                    {
                        var info_query = from info in db.ControllerInfo
                                         where info.IdController == _controller.Id
                                         select info;
                        var _info = info_query.First();

                        var modem_query = from mod in db.ModemConfig
                                          where mod.IdController == _controller.Id
                                          select mod;
                        var modem = modem_query.First();

                        var smart_query = from sma in db.SmartTRK
                                          where sma.IdController == _controller.Id
                                          orderby sma.IndexDispenser
                                          select sma;
                        var smart = smart_query.ToList();

                        var mechanical_query = from m in db.TRK_mechanical
                                               where m.IdController == _controller.Id
                                               select m;
                        var mechanical = mechanical_query.First();

                        var printer_query = from pr1 in db.ControllerPrinter
                                            where pr1.IdController == _controller.Id
                                            select pr1;
                        var printer = printer_query.First();

                        var query_ControllerDates = from cd in db.ControllerDates
                                                    where cd.IdController == _protocol._controller.Id
                                                    select cd;

                        var cDates = query_ControllerDates.First();
                        // DateExchange is stamped at the start, while DateExchangeOk is written
                        // only after every step succeeds. A failed exchange therefore updates only
                        // DateExchange.
                        cDates.DateExchange = System.DateTime.Now.Ticks;
                        db.Update<ControllerDates>(cDates);

                        #region [ -- Считаем хеш -- ]
                        bool is8Url = false;
                        HashGetControllerInfo_2_0 hashOut;
                        List<DbLevelMeters> listLevelMeters;
                        List<FendevikDbLevelMeterParams> listLevelMetersParams;
                        List<uint> idCpu;
                        int price;
                        // Logon loop: open, log on with the stored Ethernet credentials, read
                        // hashes, level meters and controller data. The loop exits when
                        // ProtocolVersion is below 50 or Hash_v2 is nonzero. Otherwise the user is
                        // asked for a hash and the loop reconnects; refusing the dialog ends the
                        // read with false.
                        while (true)
                        {
                            // A fresh v2 protocol is obtained on each pass and shares the v1
                            // token, so the Cancel button also stops this phase.
                            _protocol2 = ConnectionReserve_v2.GetProtocol(_controller, _protocol._structRead.token);

                            _protocol2.Open((byte)_controller.Address);
                            _protocol2.LogonEthernet(_controller.LoginController, _controller.PasswordController);

                            _protocol2.Logon(0, true);

                            _communicator = SolroNor.Source.Utils2.Communicator.CommunicatorFactory.GetCommunicator(_controller, _protocol2);
                            is8Url = false;
                            SetTextLabelInfo(_loc.GetString("ReadControllerInfo"));
                            try
                            {
                                // When no JournalParams row exists, First() throws. The exception
                                // is ignored and the current _journalParams object is kept, to be
                                // inserted later.
                                _journalParams = (from jp in db.JournalParams
                                                  where jp.IdController == _controller.Id
                                                  select jp).First();
                            }
                            catch
                            { }

                            _protocol2.GetHashControllerInfo(out hashOut, out is8Url);

                            listLevelMeters = (from lm in db.LevelMeters
                                               where lm.IdController == _controller.Id
                                               orderby lm.IndexOnController
                                               select lm).ToList();
                            listLevelMetersParams = new List<FendevikDbLevelMeterParams>();
                            // Exactly four level meters are expected. Fewer rows make
                            // listLevelMeters[i] throw ArgumentOutOfRangeException, which the
                            // general catch reports.
                            for (int i = 0; i < 4; i++)
                            {
                                var param = (from lp in db.LevelMetersParams
                                             where lp.IdLevelMeter == listLevelMeters[i].Id
                                             select lp).First();
                                listLevelMetersParams.Add(param);
                            }

                            // Price is sent in hundredths, rounded by Convert.ToInt32; for
                            // example, 52.35 becomes 5235. When the fuel type has no default
                            // price, -1 is sent instead.
                            var defaultPrice = new DbFuelsType() { Id = mechanical.SvoyClubFuelType }.GetDefaultPrice();
                            if (defaultPrice != null)
                                price = Convert.ToInt32(defaultPrice.Price * 100d);
                            else
                                price = -1;

                            _protocol2.GetDataOfController(hashOut.HashGetData, ref _controller, ref _info, ref _journalParams, ref mechanical, true, out idCpu);
                            if (_controller.ProtocolVersion < 50 || _controller.Hash_v2 != 0)
                                break;

                            _protocol2.Close();
                            MessageBox.Show("Неверный пароль для контроллера!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            FormPasswordHashController formHash = new FormPasswordHashController();
                            if (formHash.ShowDialog() != DialogResult.OK)
                                return false;
                            // The entered hash is stored on _controller. The next pass uses it
                            // after reconnecting, and it is persisted by the later Update calls.
                            _controller.Hash_v2 = formHash.Hash;
                        }
                        #endregion
                        #region [ -TRK and other- ]
                        // Replaces the protocol with one built by the factory for this controller,
                        // over the same data link and keeping the original logon date.
                        _protocol2 = FendevikProtocolFactory_v2.GetProtocol(_protocol2.DataLink, _controller, _protocol._structRead.token, _protocol2.StartLogonDate);
                        _protocol2.GetHashControllerInfo2(ref hashOut);

                        // A hash the controller does not accept is cleared to 0 before the
                        // controller row is saved.
                        if (!_protocol2.IsAuthorize((uint)_controller.Hash_v2))
                            _controller.Hash_v2 = 0;
                        db.Update<DbController>(_controller);

                        _statusController = _protocol2.StatusOfController();
                        // Auto-update status is read when bit 1 or bit 2 of the main status is
                        // set; for example, a status of 4 gives (4 >> 2) % 2 = 1, while a status
                        // of 1 reads nothing.
                        if ((_statusController.StatusMainController >> 1) % 2 == 1 || (_statusController.StatusMainController >> 2) % 2 == 1)
                            _statusAutoUpdating = _protocol2.StatusAutoUpdater();
                        _isStatusRead = true;

                        _protocol2.GetSettingsController(ref _controller, ref modem, ref smart, ref mechanical,
                            ref listLevelMeters, ref listLevelMetersParams, ref _info, ref printer, price, hashOut.HashConfigurationController);
                        #endregion

                        #region [ -- IsIdCpu not 0 -- ]
                        // Outside a first read, CPU ids from the controller must match the stored
                        // ones. A mismatch posts an error and returns false before any id is
                        // overwritten. On a first read the ids are simply stored. idCpu must hold
                        // at least three values.
                        if (!FirstRead)
                        {
                            if (_controller.IdCpu1 != idCpu[0] ||
                                _controller.IdCpu2 != idCpu[1] ||
                                _controller.IdCpu3 != idCpu[2])
                            {
                                this.BeginInvoke(new System.Action(() =>
                                {
                                    String str; str = FormMain._loc2.GetString("ErrorsControllerReadConfigID");
                                    _logger.Info(str);

                                    using (new CenterWinDialog(this))
                                        MessageBox.Show(str, FormMain._loc.GetString("CAPTION_Error"),
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }));
                                return false;
                            }
                        }
                        _controller.IdCpu1 = idCpu[0];
                        _controller.IdCpu2 = idCpu[1];
                        _controller.IdCpu3 = idCpu[2];
                        #endregion
                        #region [ -- ExtendedData -- ]
                        _protocol2.GetDataExpandedOfController(hashOut.HashExtendedData, ref _info);

                        // Firmware and hardware details are read only for the devices flagged 1 in
                        // the extended data.
                        if(_info.IsInterfacePanel == 1)
                        {
                            _protocol2.GetFirmwareHardwareInterface(Device_ForBs_ver2.InterfacePanel, hashOut, ref _info, ref mechanical);
                        }

                        if (_info.IsIndicator == 1)
                        {
                            _protocol2.GetFirmwareHardwareInterface(Device_ForBs_ver2.Indicator, hashOut, ref _info, ref mechanical);
                        }

                        if (_info.IsKeyBoard == 1)
                        {
                            _protocol2.GetFirmwareHardwareInterface(Device_ForBs_ver2.KeyBoard, hashOut, ref _info, ref mechanical);
                        }

                        db.Update<FendevikDbPrinter>(printer);
                        db.Update<FendevikDbControllerInfo>(_info);
                        db.Update<DbTRK_mechanical>(mechanical);
                        #endregion
                        #region [ -- Read smart -- ]
                        // Smart dispenser rows with Id 0 are inserted; every other row is updated.
                        for (int i = 0; i < smart.Count; i++)
                            if (smart[i].Id == 0) db.Insert<FendevikDbSmartTRK>(smart[i]);
                            else db.Update<FendevikDbSmartTRK>(smart[i]);

                        // For ControllerType 0, the summators are read with GetSummator2 when
                        // FirmwareVersionBSString equals "BS-02 GOST", and with GetSummator for
                        // any other string.
                        if (_info.ControllerType == 0)
                        {
                            if (_controller.FirmwareVersionBSString == "BS-02 GOST")
                                _protocol2.GetSummator2(ref mechanical);
                            else
                                _protocol2.GetSummator(ref mechanical);
                        }
                        #endregion
                        #region [ -- Read journal params -- ]
                        // Id 0 marks journal parameters not yet stored for this controller, so the
                        // row is linked to the controller and inserted; otherwise it is updated.
                        if (_journalParams.Id == 0)
                        {//первый раз
                            _journalParams.IdController = _controller.Id;
                            db.Insert<FendevikDbJournalReadParams>(_journalParams);
                        }
                        else
                            db.Update<FendevikDbJournalReadParams>(_journalParams);
                        #endregion
                        #region [ -- Read levelMeters -- ]
                        // Only level meters of Type 2 get a graduation table. Old points are
                        // deleted, then one point is inserted per volume: point numbers start at 1
                        // and levels start at 10 mm and rise by 10. For example, three volumes
                        // give (1, 10 mm), (2, 20 mm), (3, 30 mm).
                        for (int i = 0; i < 4; i++)
                        {
                            if (listLevelMeters[i].Type != 2) continue;
                            _communicator.GetGradTable(this, (int)listLevelMeters[i].IndexOnController, listLevelMeters[i], out List<uint> tabl);
                            db.LmTable.Delete(d => d.IdLevelMeter == listLevelMeters[i].Id);

                            int k = 1, n = 10;
                            foreach (var item in tabl)
                            {
                                var levelTable = new FendevikDbLevelMeterTable();

                                levelTable.IdLevelMeter = listLevelMeters[i].Id;
                                levelTable.Volume = item;
                                levelTable.IdPoint = k;
                                levelTable.Levelmm = n;
                                levelTable.Reserv = 0;
                                db.Insert<FendevikDbLevelMeterTable>(levelTable);
                                k++;
                                n += 10;
                            }
                        }
                        #endregion
                        #region [ --Journal-- ]
                        // Outside a first read, the journal is read only when ReadLogger is set
                        // and the hash read reported is8Url; organisations are recalculated either
                        // way. On a first read, ControllerType 1 only posts an information
                        // message.
                        if (!FirstRead)
                        {
                            if (ReadConfig.ReadLogger)
                            {
                                if (is8Url)
                                {
                                    SetTextLabelInfo(_loc.GetString("ReadLog"));
                                    _communicator.GetJournal(this, mechanical, smart);
                                }
                            }

                            Organisation.RecalcOrganizations();
                        }
                        else if (_info.ControllerType == 1)
                        {
                            this.BeginInvoke(new System.Action(() =>
                            {
                                using (new CenterWinDialog(this))
                                    MessageBox.Show("Чтобы сумматор был виден, нужно прочитать журнал, то есть заново нажать прочитать данные с контроллера",
                                        _loc.GetString("CAPTION_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                _logger.Info("Чтобы сумматор был виден, нужно прочитать журнал, то есть заново нажать прочитать данные с контроллера");
                            }));
                        }
                        #endregion
                        // Final commit: log out if the link is still open, mark FirstConfigRead,
                        // persist every loaded entity and stamp DateExchangeOk. isBool becomes
                        // true only after these updates.
                        SetProgressBarValue(100);
                        if (_protocol2.DataLink.IsOpen)
                            _protocol2.Logout();
                        _controller.FirstConfigRead = 1;
                        db.Update<DbController>(_controller);
                        db.Update<FendevikDbControllerInfo>(_info);
                        db.Update<DbTRK_mechanical>(mechanical);
                        db.Update<FendevikDbModem>(modem);
                        for (int i = 0; i < 4; i++)
                        {
                            db.Update<DbLevelMeters>(listLevelMeters[i]);
                            db.Update<FendevikDbLevelMeterParams>(listLevelMetersParams[i]);
                        }
                        cDates.DateExchangeOk = System.DateTime.Now.Ticks;
                        db.Update<ControllerDates>(cDates);
                        isBool = true;
                        // On a first read, a warning from the Errors resources is posted to the UI
                        // thread and logged after the successful commit.
                        if (FirstRead) 
                            this.BeginInvoke(new System.Action(() =>
                        {
                            using (new CenterWinDialog(this))
                                MessageBox.Show(_loc2.GetString("ErrorSettingsControllerTypeFuels"), _loc.GetString("CAPTION_Warning"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            _logger.Info(_loc2.GetString("ErrorSettingsControllerTypeFuels"));
                        }));
                    }
                }
                catch (Source.Utils2.DataLinkProtocol2Exception exception)
                {
                    try
                    {
                        // Taken together, the three tests hold for any ErrorCode of 0 or more.
                        // Code 25 asks for new credentials as in the v1 catch, and every branch
                        // ends with false.
                        if (exception.ErrorCode >= 21 || exception.ErrorCode >= 0 || exception.ErrorCode > 6)
                        {
                            if (MessageBox.Show(exception.Message, _loc.GetString("CAPTION_Error"), 
                                MessageBoxButtons.OK, MessageBoxIcon.Error)
                                       == DialogResult.OK && exception.ErrorCode == 25)
                            {
                                FormLoginPasswordController f = new FormLoginPasswordController();
                                if (f.ShowDialog() == DialogResult.OK)
                                {
                                    using (var db = new FendevikDB())
                                    {
                                        _controller.LoginController = f.Login;
                                        _controller.PasswordController = f.Password;
                                        db.Update<DbController>(_controller);
                                    }
                                    MessageBox.Show(_loc2.GetString("WarningRebootReadController"), _loc.GetString("CAPTION_Warning"),
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    catch
                    { }
                    return false;
                }
                catch (Exception exception)
                {
                    // Unless the read was cancelled, the message is shown and logged on the UI
                    // thread. Any failure while doing so is ignored, and isBool stays false.
                    try
                    {
                        if (!_protocol._structRead.token.IsCancellationRequested)
                        {
                            this.BeginInvoke(new System.Action(() =>
                                {
                                    using (new CenterWinDialog(this))
                                        MessageBox.Show(exception.Message, _loc.GetString("CAPTION_Error"),
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);                                    
                                    _logger.Error(exception.Message,exception);
                                }));
                        }
                    }
                    catch
                    {}
                }
                finally
                {
                    // Closes the v2 link on every exit from this phase and ignores errors from
                    // Close.
                    try
                    {
                        if (_protocol2 != null)
                            _protocol2.Close();
                    }
                    catch
                    { }
                    
                }
            }
            return isBool;
        }

        /// <summary>
        /// Runs however the dialog closes: through the Cancel button, or through the Close that
        /// DoWork posts. It cancels the v1 token so any read still running stops, then closes the
        /// v2 link.
        /// </summary>
        private void FormReadInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_protocol != null && _protocol._structRead != null)
                _protocol._structRead.token.Cancel();
            if (_protocol2 != null)
                _protocol2.Close();
        }
    }
}
