/*
 * Runs periodic automatic reading of controllers on a background loop. A timer only sets flags.
 * RunTask's loop polls them every 376 ms, and when work is flagged it runs one cycle: connections
 * are rebuilt from the link table, queued configuration writes are shown as modal dialogs, and
 * read tasks start, one per COM link or one per controller on network links. The cycle then waits
 * for all tasks, clears the connection list and raises UpdateDB. Callers see the state-change
 * field, which the loop and the Start, Stop and Suspend methods overwrite; StopTask ends the loop
 * on its next pass.
 */
using SolroNor;
using SolroNor.Data;
using SolroNor.Source;
using SolroNor.Utils;
using SolroNor.Source.Reserves;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SolroNor.Source.Tasks
{
    public class CAutoReadTask : ITask
    {
        #region Переменные

        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These three are static, so every instance shares them and constructing another instance
        /// resets them. _state is assigned only in the constructor, and GetTaskState reports
        /// _stateChangeRequest.
        /// </summary>
        private static TaskState _state;
        private static TaskState _stateChangeRequest;
        private static string _failReason;

        //Количество подключений
        private int _connNumber = 0;

        /// <summary>Флаг запуска операции</summary>
        private bool _startWork;

        //Флаг записи данных о лимитах для всех контроллеров
        private bool _writeAllLimits;

        /// <summary>
        /// Set only by StopTask and checked at the top of each loop pass; nothing here sets it back
        /// to false, so a stopped instance's loop cannot resume.
        /// </summary>
        private bool _stopThread = false;

        //Счетчик времени, через который запускается автоопрос (PeriodAutoRunCaller)
        private System.Timers.Timer _timeAutoRead = new System.Timers.Timer(Properties.Settings.Default.PeriodAutoRunCaller * 1000 + 1);

        //Конфигурация записи для 1 контроллера
        private List<WriteConfigOfController> _listConfig_Controllers = new List<WriteConfigOfController>();

        /// <summary>
        /// Raised after every cycle with null sender and arguments, including cycles whose tasks
        /// threw.
        /// </summary>
        public event EventHandler UpdateDB;

        #endregion

        #region Конструктор

        /// <summary>
        /// Writes the shared static state, so it also affects any other instance.
        /// </summary>
        public CAutoReadTask()
        {
            _state = TaskState.NEW;
            _stateChangeRequest = TaskState.NEW;
            _failReason = String.Empty;
        }

        #endregion

        #region Методы

        /// <summary>
        /// True only when the timer is off and no cycle is flagged to start.
        /// </summary>
        private bool IsWorkStopped { get { return !_timeAutoRead.Enabled && !StartWork; } }

        private bool StartWork { get { return _startWork; } set { _startWork = value; } }

        public TaskState GetTaskState()
        {
            return _stateChangeRequest;
        }

        /// <summary>
        /// Blocks the calling thread until StopTask is called. Each pass first sets HANGED, so an
        /// idle loop reports HANGED, a running cycle reports RUNNING, and SUSPENDED holds only
        /// until the next pass overwrites it.
        /// </summary>
        public void RunTask(FormMain formMain)
        {
            while (true)
            {
                _stateChangeRequest = TaskState.HANGED;

                try
                {
                    if (_stopThread)
                    {
                        _logger.Info("Поток автоматического опроса завершён. (Thread).");
                        break;
                    }
                    if (!_startWork)
                    {
                        // The timer handler only raises the flag, so a cycle starts up to this
                        // interval after the tick.
                        System.Threading.Thread.Sleep(376);
                    }
                    else
                    {
                        _stateChangeRequest = TaskState.RUNNING;
                        GoRequestTask(formMain);
                        _stateChangeRequest = TaskState.SUSPENDED;
                        // Cleared after the cycle, so a tick that arrives while a cycle runs does
                        // not queue another one.
                        _startWork = false;
                    }
                }
                catch (Exception ex)
                {
                    // The error is stored and the loop continues. Clearing the flag means a failed
                    // cycle is not retried until the next timer tick.
                    _failReason = ("Ошибка автоматического опроса.\r\n" + ex.Message);
                    _startWork = false;
                }
            }
            // Reached only through the break on _stopThread.
            _stateChangeRequest = TaskState.COMPLETED;
        }

        /// <summary>
        /// StopAllAuto stops the timer, clears both flags and sets HANGED, which is then replaced
        /// by CANCELED. A cycle already running finishes before the loop sees the stop flag.
        /// </summary>
        public void StopTask()
        {
            _stopThread = true;
            StopAllAuto();
            _stateChangeRequest = TaskState.CANCELED;
        }

        public void SuspendTask()
        {
            _stateChangeRequest = TaskState.SUSPENDED;
        }

        public string GetFailReason()
        {
            return _failReason;
        }

        //Флаг записи данных о лимитах для всех контроллеров
        public bool WriteAllLimits
        {
            get { return _writeAllLimits; }
            set
            {
                _writeAllLimits = value;
                _logger.Info("Автоматическая запись лимитов запущена.");
            }
        }

        /// <summary>
        /// The timer interval is PeriodAutoRunCaller seconds plus 1 ms. A setting of 60 fires every
        /// 60001 ms, and a setting of 0 still gives a positive interval. The first cycle starts
        /// only after one full period, because the handler does nothing but set flags.
        /// </summary>
        public void StartAutoRead()
        {
            _stateChangeRequest = TaskState.SUSPENDED;

            if (_timeAutoRead.Enabled) return;
            _timeAutoRead.Elapsed += new System.Timers.ElapsedEventHandler(_timeAutoRead_Elapsed);
            _timeAutoRead.Start();
            _logger.Info("Автоматический опрос запущен (команда).");
        }

        public void StopAllAuto()
        {
            _stateChangeRequest = TaskState.HANGED;
            StopAutoRead();
           
            _logger.Info("Автоматический опрос остановлен (команда).");
        }

        /// <summary>
        /// Runs on a timer thread. It flags a cycle and a limits write that RunTask's loop picks up
        /// on its next poll.
        /// </summary>
        private void _timeAutoRead_Elapsed(object sender, EventArgs e)
        {
            StartWork = true;
            WriteAllLimits = true;
            _logger.Info("Инициация начала цикла автоматического чтения");
        }

        private void _timeAutoLimit_Elapsed(object sender, EventArgs e)
        {
            WriteAllLimits = true;
            StartWork = true;
            _logger.Info("Инициация начала цикла автоматического обновления лимитов");
        }

        /// <summary>
        /// Stops future ticks, but a cycle already in progress is not interrupted.
        /// </summary>
        private void StopAutoRead()
        {
            StartWork = false;
            WriteAllLimits = false;
            _timeAutoRead.Stop();
        }

        /// <summary>
        /// Queued configs are processed at the start of the next cycle, before any read task
        /// starts.
        /// </summary>
        public void AddConfigControllers(WriteConfigOfController config)
        {
            _listConfig_Controllers.Add(config);
        }

        private void GoRequestTask(FormMain formMain)
        {
            // Connections are rebuilt from the database on every cycle and cleared after WaitAll,
            // so each cycle starts from the current link settings.
            _connNumber = MakeConnections();
            List<Task<bool>> tasks = new List<Task<bool>>();
            List<ConnectionReserve> connections = ConnectionReserve.GetConnections();

            //Чтение и проверка данных для параметров постоянного и период. хранения
            if (_listConfig_Controllers.Count > 0)
            {
                int i = 0;
                // i stays 0 and the head is removed on each pass, so the loop drains the queue in
                // order. Each modal dialog blocks the cycle until it is closed, and a non-numeric
                // idRecord makes long.Parse throw out to RunTask's catch.
                while (i < _listConfig_Controllers.Count)
                {
                    WriteConfigOfController config = _listConfig_Controllers[0];
                    _listConfig_Controllers.Remove(config);
                    WriteConfigParams paramsLogger = FendevikComunicator.PrepareWriteConfigAuto(long.Parse(config.idRecord), this);

                    var newForm = new FormSyncConfig(config.syncConfig, paramsLogger);
                    newForm.ShowDialog();
                }
            }

            foreach (ConnectionReserve conn in connections)
            {
                // A non-GPRS link gets one task for all its controllers. A GPRS link gets one task
                // per controller, so those controllers are read in parallel.
                if (!conn.isGPRS())
                {
                    // The controller list is queried inside the task, and WriteAllLimits is read
                    // when the task runs, not when it is created.
                    tasks.Add(Task<bool>.Factory.StartNew(() => { return OneConnectionRequest(conn, conn.Controllers(conn.connId), WriteAllLimits, formMain); }, TaskCreationOptions.LongRunning));
                }
                else
                {
                    foreach (DbController controller in conn.Controllers(conn.connId))
                    {
                        // A fresh single-item list per controller, so each task's closure gets its
                        // own list.
                        List<DbController> list = new List<DbController>();
                        list.Add(controller);
                        tasks.Add(Task<bool>.Factory.StartNew(() => { return OneConnectionRequest(conn, list, WriteAllLimits, formMain); }, TaskCreationOptions.LongRunning));
                    }
                }
            }
            try
            {
                Task[] Wait = tasks.ToArray();
                // Blocks until every task ends. Any exceptions arrive together as one
                // AggregateException.
                Task.WaitAll(Wait);
            }
            catch (AggregateException ae)
            {
                string exception = "";
                for (int j = 0; j < ae.InnerExceptions.Count; j++)
                {
                    exception += "\n-------------------------------------------------\n{0}";
                    exception += ae.InnerExceptions[j].ToString();
                }
                exception += "\nThe following exceptions have been thrown by WaitAll():" + ae.Message;
                // Replaces any earlier fail reason with the concatenated task errors.
                _failReason = exception;
            }
            finally
            {
                // Runs even when a task throws, so the static connection list does not carry over
                // into the next cycle.
                ConnectionReserve.ClearConnections();
            }

            if (UpdateDB != null) UpdateDB(null, null);
        }

        private bool OneConnectionRequest(ConnectionReserve conn, List<DbController> cList, bool writeAllLimits, FormMain formMain)
        {
            // Each call builds its own reader over the given controllers, and its Run result is
            // the task's result.
            ControllerAutoRead reqCPUMemory = new ControllerAutoRead(conn, cList, writeAllLimits);
            return reqCPUMemory.Run(formMain);
        }

        /// <summary>
        /// Подсчёт подключений
        /// </summary>
        /// <returns>Количество подключений</returns>
        public static int MakeConnections()
        {
            // The count grows by one per COM link or default COM link that is handled, and by one
            // per controller on Server links and on default links set to the server. For example,
            // a COM link with 3 controllers and a Server link with 2 give 3.
            var reqLinks = DataAccessFactory.Instance.LinkManager.GetAllLinkTypes();
            SerialComunicator comm = SerialComunicator.Single;
            int count = 0;
            foreach (var conn in reqLinks)
            {
                var curr_ctr = DataAccessFactory.Instance.ControllerManager.GetControllers(conn.Id);

                switch ((ControllerLinkType)conn.LinkType)
                {
                    case ControllerLinkType.ComPort:
                        if (curr_ctr.Any())
                        {
                            foreach (var ctr in curr_ctr)
                            {
                                
                                // Controllers on the same link land in one reserve entry, because
                                // their link Ids match.
                                ConnectionReserve.AddConnectionToReserve(DataAccessFactory.Instance.LinkManager.GetLinkType(conn.Id), ctr);
                            }

                            // The port is registered once per link, under the link's Id, and only
                            // when the link has controllers.
                            comm.RegisterPort(conn.ComPortName, conn.Id);
                            count++;
                        }
                        break;
                    case ControllerLinkType.Server:
                        foreach (var ctr in curr_ctr)
                        {
                            
                            ConnectionReserve.AddConnectionToReserve(DataAccessFactory.Instance.LinkManager.GetLinkType(conn.Id), ctr);
                            count++;
                        }
                        break;
                    case ControllerLinkType.Default:
                        FendevikDbLinkType curr_conn = conn;
                        if (Properties.Settings.Default.LinkType == 0) //COM
                        {
                            // Default links are overwritten with the COM settings, 9600 baud and
                            // server port 2030, then saved through UpdateLinkParams before
                            // controllers are attached.
                            curr_conn.ComPortName = Properties.Settings.Default.SerialPortName;
                            curr_conn.ComPortSpeed = 9600;
                            curr_conn.ServerName = String.Empty;
                            curr_conn.ServerPort = 2030;
                            curr_conn.ServerUserName = String.Empty;
                            curr_conn.ServerUserPasswd = String.Empty;
                            DataAccessFactory.Instance.LinkManager.UpdateLinkParams(curr_conn);
                            foreach (var ctr in curr_ctr)
                            {
                                
                                ConnectionReserve.AddConnectionToReserve(curr_conn, ctr);
                            }

                            // Unlike ComPort links, this registration uses id 0 and happens even
                            // when the link has no controllers.
                            comm.RegisterPort(curr_conn.ComPortName, 0);
                            count++;
                        }
                        else if (Properties.Settings.Default.LinkType == 1) //Server
                        {
                            // The server settings replace the link's parameters and are saved.
                            // Other LinkType values add nothing for default links.
                            curr_conn.ComPortName = String.Empty;
                            curr_conn.ComPortSpeed = 9600;
                            curr_conn.ServerName = Properties.Settings.Default.ServerName;
                            curr_conn.ServerPort = Properties.Settings.Default.ServerPort;
                            curr_conn.ServerUserName = Properties.Settings.Default.ServerUser;
                            curr_conn.ServerUserPasswd = Properties.Settings.Default.ServerPassword;
                            DataAccessFactory.Instance.LinkManager.UpdateLinkParams(curr_conn);
                            foreach (var ctr in curr_ctr)
                            {
                                
                                ConnectionReserve.AddConnectionToReserve(curr_conn, ctr);
                                count++;
                            }
                        }
                        break;
                }
            }
            return count;
        }

        #endregion
    }

    /// <summary>
    /// Read options with two flags. The parameterless constructor sets both to false.
    /// </summary>
    public class ControllerReadConfig
    {
        public bool ReadLogger;
        public bool ReadLimits;

        public ControllerReadConfig()
        {
            this.ReadLogger = false;
            this.ReadLimits = false;
        }

        public ControllerReadConfig(bool readAll)
        {
            // Both branches assign the same values, so any argument gives ReadLogger true and
            // ReadLimits false.
            if (readAll)
            {
                this.ReadLogger = true;
                this.ReadLimits = false;
            }
            else
            {
                this.ReadLogger = true;
                this.ReadLimits = false;
            }
        }
    }

    /// <summary>
    /// A queued configuration write; idRecord must parse as a long when GoRequestTask processes the
    /// queue.
    /// </summary>
    public class WriteConfigOfController
    {
        public SolroNor.Source.ControllerSyncConfig syncConfig;
        public string idRecord;
    }
}
