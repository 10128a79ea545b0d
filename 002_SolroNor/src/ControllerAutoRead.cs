/*
 * Polls a list of controllers over a ConnectionReserve, then recalculates user and car limit
 * balances in the database and, when asked, writes users and limits back to the controllers. Run
 * rejects an empty list and wraps DoRun, which reloads the poll period and hands the list to
 * DoRunOne. DoRunOne throttles each controller by the time of its last call, filters it through
 * ControllerConfigList and calls CallController, which checks the three-part controller ID, drives
 * a version-specific Comunicator and records exchange times in ControllerDates. After the loop, a
 * completed exchange or the write-all flag triggers the limit recalculation, and syncLimits or
 * _writeAllLimits makes DoWriteLimit send users and limits in batches through
 * WriteUsersAndLimitsNew. The _protocol, Version and _comunicatorFactory fields are shared between
 * these methods, so in GPRS mode a session opened by one method is used by the next.
 */
using SolroNor.Source.Comunicator;
using SolroNor.Source.Config;
using SolroNor.Source.Notification;
using SolroNor.Source.Utils;
using SolroNor.Data;
using SolroNor.Source.Reserves;
using SolroNor.Utils.Protocol;
using BLToolkit.Data.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace SolroNor
{
    /*
    Этот класс нужен для считывания информации с контроллера автоматически*/
    public class ControllerAutoRead
    {
        /// <summary>
        /// NLog logger named after this class; polling, limit writes and their errors are reported
        /// here rather than to the UI.
        /// </summary>
        private Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Starts true; DoRun sets it false for the length of a poll pass and sets it back to true
        /// only after DoRunOne returns normally.
        /// </summary>
        private bool _isWorkStopped = true;
        /// <summary>
        /// When set, limits are recalculated and written to every controller in the list after a
        /// pass even if no exchange succeeded, and CallController leaves the protocol open in GPRS
        /// mode. DoRunOne clears it once the pass has handled it, so it acts for one pass only.
        /// </summary>
        private bool _writeAllLimits;
        public bool IsWorkStopped
        {
            get { return _isWorkStopped; }
        }
        /// <summary>
        /// Texts from the "SolroNor.Dialogs" resource set, looked up in the assembly that holds
        /// FormMain; passed to every ComunicatorFactory built here.
        /// </summary>
        public ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(FormMain).Assembly);
        /// <summary>
        /// Error texts; CallController takes its ID mismatch message from here.
        /// </summary>
        public ResourceManager _locErrors = new ResourceManager("SolroNor.Errors", typeof(FormMain).Assembly);
        /// <summary>
        /// Protocol of the controller being handled now; CallController and DoWriteLimit both
        /// replace and use it, and in GPRS mode DoWriteLimit works on the one left here by the last
        /// CallController.
        /// </summary>
        private FendevikProtocol _protocol;
        /// <summary>
        /// Software version read last from a controller; CallController and DoWriteLimit set it,
        /// and ReadLimits compares it with the AllLimits threshold.
        /// </summary>
        private ControllerSoftwareVersion Version;
        private ComunicatorFactory _comunicatorFactory;
        private ConnectionReserve _connection;
        private StructRead _structRead;
        /// <summary>
        /// Minimum gap in seconds between two calls to the same controller, reloaded from settings
        /// at the start of each DoRun.
        /// </summary>
        private int _periodAutoRunCaller;
        /// <summary>
        /// One entry per controller ID polled by this instance, holding the time of its last call;
        /// it lives as long as the instance and drives the throttle in DoRunOne.
        /// </summary>
        private List<ControllerCallInfo> _controllersList = new List<ControllerCallInfo>();
        /// <summary>
        /// Picks which capacity rule GetMaxCountUser applies.
        /// </summary>
        bool _ProtocolGPRS;
        /// <summary>
        /// Controllers to poll, as given to the constructor; an empty list makes Run return false.
        /// </summary>
        List<DbController> _requestList = new List<DbController>();
        List<UserLimit> _readListUserList = new List<UserLimit>();
        public delegate void SetTextMessage(DbController conn, string messager);
        public event SetTextMessage OnSetTextMessage;

        /// <summary>
        /// Cancellation source handed to _structRead at the start of each DoRunOne.
        /// </summary>
        CancellationTokenSource _token = new CancellationTokenSource();
        /// <summary>
        /// Only stores its arguments; nothing is opened until Run. The list is kept by reference,
        /// so changes the caller makes to it show in the next pass.
        /// </summary>
        public ControllerAutoRead(ConnectionReserve conn, List<DbController> listController, bool writeAllLimits)
        {
            _connection = conn;
            _requestList = listController;
            _writeAllLimits = writeAllLimits;
        }

        /// <summary>
        /// Returns false only when there is nothing to poll. Any exception from the pass is logged
        /// with the connection number and swallowed, and true is still returned, so true does not
        /// mean every controller answered.
        /// </summary>
        public bool Run(FormMain formMain)
        {
            if (_requestList.Any() == false)
                return false;

            try
            { 
                this.DoRun(formMain);
            }
            catch (Exception e)
            {
                var text = "Ошибка автоматического опроса. Подключение №" + _connection.connId + "\r\n" + e.Message;
                _logger.Error(e, text);
            }
            return true;
        }

        protected void DoRun(FormMain formMain)
        {
            _isWorkStopped = false;
            // Reading the period here lets a changed setting take effect on the next pass.
            _periodAutoRunCaller = SolroNor.Properties.Settings.Default.PeriodAutoRunCaller;
            // This entry point always passes syncLimits false, so from here limits are written
            // back only when _writeAllLimits is set.
            DoRunOne(_requestList, false, formMain);
            _isWorkStopped = true;
        }

        /// <summary>
        /// Метод запускает опрос контроллера.
        /// Если syncLimits == true, то после перерасчета остатков лимитов выполняется
        /// запись новых остатков на контроллеры.
        /// </summary>
        protected void DoRunOne(List<DbController> list, bool syncLimits, FormMain formMain)
        {
            // anyFilling turns true when any CallController returns true, which happens only on a
            // completed exchange with a matching ID; countFillingInGroup adds up the countFilling
            // values it reports.
            var anyFilling = false;
            _structRead.token = _token;
            var countFillingInGroup = 0;
            foreach (var controller in list)
            {
                ControllerCallInfo callInfo;

                // Finds the call record for this controller or creates one, so each ID has exactly
                // one entry in _controllersList.
                if ( _controllersList.Exists(p => p.Id == controller.Id))
                {
                    callInfo = _controllersList.Find(p => p.Id == controller.Id);
                }
                else
                {
                    // A controller seen for the first time is dated one second further back than
                    // the period, so the throttle check below lets it through at once: with a
                    // period of 60 the last call is set 61 seconds ago and ts comes out at about
                    // 61 seconds.
                    DateTime lastCallDefault = DateTime.Now.AddSeconds(((-this._periodAutoRunCaller) - 1));
                    _controllersList.Add(new ControllerCallInfo(controller.Id, lastCallDefault));
                    callInfo = _controllersList.Find(p => p.Id == controller.Id);
                }

                var ts = DateTime.Now - callInfo.DateLastCall;

                // A controller called less than the period ago is skipped for this pass after a
                // 100 ms pause, and that pause is paid for each skipped controller.
                if (ts.TotalSeconds < this._periodAutoRunCaller)
                {
                    System.Threading.Thread.Sleep(100);
                    continue;
                }

                // The last-call time is stamped before the config check and the call itself, so a
                // controller that is filtered out or fails still waits a full period before its
                // next try.
                _controllersList.Where(d => d.Id == controller.Id).First().DateLastCall = DateTime.Now;
                bool runController = true;
                // When a controller config list is loaded, only controllers present in it with Run
                // set are polled; without such a list every controller that passed the throttle is
                // polled.
                if (ControllerConfigList.ConfigExist)
                {
                    var controllerConfig = ControllerConfigList.Controllers.Find(c => c.Id == controller.Id);

                    if (controllerConfig == null)
                    {
                        _logger.Info("Контроллер ID[{0}] не найден в списке.", controller.Id);
                        runController = false;
                    }
                    else
                    {
                        _logger.Info("Контроллер ID[{0}] найден в списке.", controller.Id);
                        if (!controllerConfig.Run)
                        {
                            _logger.Info("Контроллер ID[{0}]. Автоматический опрос запрещен.", controller.Id);
                            runController = false;
                        }
                    }

                }

                if (runController)
                {
                    if (!syncLimits)
                        _logger.Info("Контроллер ID {0} без групп. Автоматический опрос. Старт.", controller.Id);
                    else
                        _logger.Info("Контроллер ID {0} с группой {1}. Автоматический опрос. Старт.", controller.Id, controller.IdGroup);

                    var anyFillingController = CallController(controller, out int countFilling, formMain);
                    countFillingInGroup += countFilling;
                    anyFilling |= anyFillingController;

                    if (!syncLimits)
                        _logger.Info("Контроллер ID {0} без групп. Автоматический опрос. Стоп.", controller.Id);
                    else
                        _logger.Info("Контроллер ID {0} с группой {1}. Автоматический опрос. Стоп. Заправок {2}. Всего в группе {3}", controller.Id, controller.IdGroup, countFilling, countFillingInGroup);
                }
            }
            // Limits are recalculated once for the whole list after all controllers are handled,
            // not after each one.
            if (anyFilling || _writeAllLimits)
            {
                _logger.Info("Автоматический опрос контроллеров - перерасчет остатков лимитов. Старт");
                // Users are recalculated before cars; an exception from either is dropped without
                // a log entry, and the write step below still runs.
                try
                {
                    DbFendevikDbUsersLimit2Utils limits = new DbFendevikDbUsersLimit2Utils();
                    limits.RecalcLimitsUser();
                    _logger.Info("Автоматический опрос контроллеров - перерасчет остатков лимитов. Пересчет лимитов пользователя завершен.");
                    limits.RecalcLimitsCar();
                    _logger.Info("Автоматический опрос контроллеров - перерасчет остатков лимитов. Пересчет лимитов ТС завершен.");
                }
                catch (Exception)
                {
                }

                _logger.Info("Автоматический опрос контроллеров - перерасчет остатков лимитов. Стоп.");
                // syncLimits or _writeAllLimits decides whether the recalculated balances are
                // written; with only syncLimits set, at least one filling in the group is also
                // needed.
                if (syncLimits || _writeAllLimits)
                {
                    _logger.Info("Автоматический опрос контроллеров - запись остатков лимитов. Старт. Заправок в группе - {0}", countFillingInGroup);
                    if (countFillingInGroup != 0 || _writeAllLimits)
                    {
                        // DoWriteLimit catches and logs its own errors, so one failing controller
                        // does not stop the writes to the rest of the list.
                        foreach (var controller in list)
                        {
                            DoWriteLimit(controller);
                        }
                    }
                    _logger.Info("Автоматический опрос контроллеров - запись остатков лимитов. Стоп.");
                }
                // Cleared here, so a write-all request covers a single pass.
                _writeAllLimits = false;
            }
        }

        /// <summary>
        /// Opens a session outside GPRS, verifies the three-part controller ID and, for software at
        /// or above the AllLimits version, sends the users and cars linked to this controller
        /// together with their stored limits. Returns false only when there are more linked entries
        /// than the controller can hold; exceptions are logged and still give true, and the finally
        /// block closes the protocol.
        /// </summary>
        protected bool DoWriteLimit(DbController controller)
        {
            using (var _db = new FendevikDB())
            {
                try
                {
                    // Read first, so a missing ControllerInfo row ends the write in the catch
                    // below before any connection is opened.
                    int maxCountUsers2 = GetMaxCountUser(controller.Id);
                    // In GPRS mode no protocol is taken or opened here; the _protocol left open by
                    // the last CallController is used as is.
                    if (!_connection.isGPRS())
                    {
                        _protocol = _connection.GetProtocol(controller);
                        _protocol.Open((byte)controller.Address);
                        _protocol.Logon(0);
                    }
                    _logger.Info("Контроллер ID {0}. Запись лимитов.", controller.Id);

                    // The version, structure, time and ID read here are logged; the version is
                    // read again below for the support check.
                    ControllerSoftwareVersion controllerVersion = _protocol.GetVersionSoftware();
                    StructRead controllerStruct = this._protocol._structRead;
                    _logger.Info("Версия ПО контроллера - {0}", controllerVersion.ToString());
                    // The factory is rebuilt on the protocol now in use.
                    this._comunicatorFactory = new ComunicatorFactory(controller, this._protocol, this._loc);

                    DateTime time = this._protocol.ReadDateTime();
                    _logger.Info("Время контроллера -  {0}", time.ToString());

                    long newID1, newID2, newID3;
                    this._protocol.ReadID(out newID1, out newID2, out newID3);
                    _logger.Info("ID контроллера - {0:X8} {1:X8} {2:X8}", newID1, newID2, newID3);

                    // If any of the three ID words differs from the database record, only a log
                    // entry is made and nothing is written.
                    if (!CheckID(controller, newID1, newID2, newID3))
                    {
                        string msg = "Ошибка при записи лимитов. ID контроллера в БД не совпал с ID контроллера.";
                        _logger.Info(msg);
                    }
                    else
                    {
                        Version = this._protocol.GetVersionSoftware();
                        // Software below AllLimits gets an error log and no write.
                        if (Version.VersionToUint32() >= (uint)ControllerSoftwareVersion.VersionLimits.AllLimits)
                        {
                            using (var dbn = new FendevikDB())
                            {
                                // Users rows whose IsDeleted is nonzero, read through _db; the
                                // controller links come from a second context dbn and the limits
                                // from a third, _db_local.
                                var dbn_Users = from d in _db.Users
                                                where d.IsDeleted != 0
                                                select d;

                                var query_userController = from uc in dbn.ControllerUsers
                                                           where controller.Id == uc.IdController
                                                           select uc;

                                List<ControllerUser> userList = new List<ControllerUser>();
                                List<UserLimit> limitList = new List<UserLimit>();
                                int countUser = 0;

                                // Each user is compared with every ControllerUsers row of this
                                // controller, and the link query is enumerated again for each
                                // user. Each match adds a user and a limit, so both lists grow
                                // together and countUser counts the matches.
                                using (var _db_local = new FendevikDB())
                                    foreach (var d in dbn_Users)
                                    {
                                        foreach (var uc in query_userController)
                                        {
                                            if (d.Id == uc.IdUser)
                                            {
                                                countUser++;
                                                ControllerUser controllerUser = new ControllerUser();
                                                bool oldSoft = (Version.VersionToUint32() < (uint)ControllerSoftwareVersion.VersionLimits.NewRealLimits);
                                                controllerUser.SetFromDataBase(d, oldSoft);
                                                userList.Add(controllerUser);

                                                var query_userLimit = from userLimit in _db_local.UsersLimit2
                                                                      where userLimit.IdUser == d.Id
                                                                      select userLimit;

                                                UserLimit new_userLimit = new UserLimit();
                                                // A user without a UsersLimit2 row gets a default
                                                // UserLimit; with several rows only the first is
                                                // used, and its DateLastFilling is stored as ticks.
                                                if (query_userLimit.Count() != 0)
                                                {
                                                    DbFendevikDbUsersLimit2 _userLimit = query_userLimit.First();
                                                    new_userLimit.UserId = (uint)_userLimit.IdUser;
                                                    new_userLimit.DayLimit = _userLimit.LimitDay;
                                                    new_userLimit.MonthLimit = _userLimit.LimitMonth;
                                                    new_userLimit.DateLastFilling = new DateTime(_userLimit.DateLastFilling);
                                                }
                                                limitList.Add(new_userLimit);
                                            }
                                        }
                                    }

                                // More linked entries than the capacity from GetMaxCountUser
                                // aborts the write with false; the finally block still closes the
                                // connection.
                                if (userList.Count() > maxCountUsers2)
                                {
                                    string msg = string.Format("Число пользователей и транспортных средств\r\nбольше максимального количества - {0}.\r\n\r\nВы должны уменьшить число пользователей или ТС\r\nна контроллере.", maxCountUsers2);
                                    _logger.Info(msg);
                                    return false;
                                }

                                // добьем недостающих
                                for (int i = countUser; i < maxCountUsers2; i++)
                                {
                                    // Both lists are padded with empty entries up to the capacity,
                                    // e.g. 37 matches and a capacity of 100 give lists of 100
                                    // entries.
                                    ControllerUser user = new ControllerUser();
                                    UserLimit limit = new UserLimit();
                                    userList.Add(user);
                                    limitList.Add(limit);
                                }

                                // посмотрим результаты
                                for (int i = 0; i < userList.Count; i++)
                                {
                                    ControllerUser user = userList[i];
                                    UserLimit limit = limitList[i];
                                    // Day-last-filling text built from the stored limit date for
                                    // the debug line below.
                                    string time_limit = limit.DateLastFilling.ToShortDateString() + " " + limit.DateLastFilling.ToLongTimeString();

                                    if(user.ShortName != null)
                                    {
                                        // ShortName is a byte array decoded with the Windows-1251
                                        // code page; entries with a null ShortName are passed
                                        // over.
                                        string userShortName = Encoding.GetEncoding(1251).GetString(user.ShortName);
                                        string debug_string = string.Format("User {0}{1}. Day {2}. Month {3}. L_Day {4}. L_Month {5} {6}",
                                            userShortName, user.Id,
                                            user.DayLimit, user.MonthLimit, limit.DayLimit, limit.MonthLimit,
                                            time_limit);
                                    }
                                }

                                // countUser is passed as the count to send, so of the padded lists
                                // only the first countUser entries reach the controller; both
                                // outcomes return true.
                                if (WriteUsersAndLimitsNew(maxCountUsers2, countUser, userList, limitList) == false)
                                    return true;
                            }
                        }
                        else
                        {
                            _logger.Error("Версия ПО контроллера не поддерживается - " + Version.ToString());
                        }
                    }

                }
                catch (Exception e)
                {
                    // The message carries the controller ID and the exception text; the exception
                    // is also handed to the logger.
                    string txt = string.Format("Контроллер ID[{0}]. Ошибка записи лимитов контроллера.\r\n", controller.Id) + e.Message;
                    _logger.Error(e, txt);
                }
                finally
                {
                    // Outside GPRS the protocol is always closed; in GPRS mode it is closed only
                    // when CheckConnection returns true.
                    if(_connection.isGPRS() == false || _connection.CheckConnection())
                    {
                        _protocol.Close();
                    }
                    
                }
            }
            return true;
        }

        /// <summary>
        /// Sends the first real_count entries of userList in batches of 10 through
        /// GroupSetConfigUserLimit, each batch at its offset in the controller's table. The limit
        /// for each user is looked up in the whole limitList by matching UserId with the user's Id,
        /// and a fresh UserLimit is sent when nothing matches. Example: real_count 23 gives batches
        /// of 10 at offsets 0 and 10, then 3 at offset 20. Always returns true; protocol exceptions
        /// reach the caller.
        /// </summary>
        protected bool WriteUsersAndLimitsNew(int maxCountUsers2, int real_count, List<ControllerUser> userList, List<UserLimit> limitList)
        {
            _logger.Info("Начало записи списка пользователей и ТС.");
            int step = 10;
            int max = real_count;
            // Full batches only; integer division drops the remainder, e.g. 23 / 10 = 2.
            for (int i = 0; i < (max / step); i++)
            {
                string msg = string.Format("Передача конфигурации пользователей и ТС ({0} из {1})", i * step, max);
                _logger.Info(msg);
                ControllerUser[] list_cu = new ControllerUser[step];
                UserLimit[] list_ul = new UserLimit[step];
                for (int j = 0; j < step; j++)
                {
                    UserLimit ul = new UserLimit();
                    // Linear search for each user; the first limit with the same ID wins and later
                    // duplicates are ignored.
                    foreach (UserLimit limit in limitList)
                    {
                        if (limit.UserId == userList[i * step + j].Id)
                        {
                            ul = limit;
                            break;
                        }
                    }

                    list_cu[j] = userList[i * step + j];
                    list_ul[j] = ul;
                }
                // The offset i * step tells the controller where in its table this batch of step
                // entries starts.
                _protocol.GroupSetConfigUserLimit(i * step, step, list_cu, list_ul);
            }

            // The remainder is sent as a last, shorter batch of max % step entries, e.g. 3 when
            // max is 23.
            if ((max % step) != 0)
            {
                int i = (max / step);
                int step2 = max % step;
                string msg = string.Format("Передача конфигурации пользователей и ТС ({0} из {1})", i * step, max);

                _logger.Info(msg);
                ControllerUser[] list_cu = new ControllerUser[step2];
                UserLimit[] list_ul = new UserLimit[step2];
                for (int j = 0; j < step2; j++)
                {
                    UserLimit ul = new UserLimit();
                    foreach (UserLimit limit in limitList)
                    {
                        if (limit.UserId == userList[i * step + j].Id)
                        {
                            ul = limit;
                            break;
                        }
                    }

                    list_cu[j] = userList[i * step + j];
                    list_ul[j] = ul;
                }
                // Same offset scheme as the full batches, with count step2 instead of step.
                _protocol.GroupSetConfigUserLimit(i * step, step2, list_cu, list_ul);
            }
            _logger.Info("Cписок пользователей и ТС передан на контроллер.");
            return true;
        }

        /// <summary>
        /// Capacity for users and cars from the controller's ControllerInfo.MaxUsers, so the
        /// controller needs a ControllerInfo row. In the other branch the MaxUsersRead setting caps
        /// it: a setting of 50 with MaxUsers 200 gives 50, while MaxUsers 30 gives 30.
        /// </summary>
        protected int GetMaxCountUser(long controllerId)
        {
            int userCount = 0;
            using (var _db = new FendevikDB())
            {
                var query_cInfo = from cInfo in _db.ControllerInfo
                                  where cInfo.IdController == controllerId
                                  select cInfo;
                if (_ProtocolGPRS == false)
                {
                    userCount = (int)query_cInfo.First().MaxUsers;
                }
                else // в gprs режиме жесткое ограничение (для скорости)
                {
                    userCount = SolroNor.Properties.Settings.Default.MaxUsersRead;
                    if (userCount > query_cInfo.First().MaxUsers)
                        userCount = (int)query_cInfo.First().MaxUsers;
                }
            }
            return userCount;
        }

        // Проверка ID контроллера при авторизации на нем.
        protected bool CheckID(DbController controller, Int64 idController1, Int64 idController2, Int64 idController3)
        {
            // All three CPU ID words must equal IdCpu1, IdCpu2 and IdCpu3 of the database record;
            // a single mismatch gives false.
            if (controller.IdCpu1 == idController1 && controller.IdCpu2 == idController2 && controller.IdCpu3 == idController3)
                return true;
            return false;
        }

        /// <summary>
        /// Runs one exchange with a controller and records its time. Returns true only when the ID
        /// matches and every Comunicator step completes without an exception; countFillings is set
        /// to zero at the start.
        /// </summary>
        protected bool CallController(DbController controller, out int countFillings, FormMain formMain)
        {
            countFillings = 0;
            bool result = false;
            _protocol = _connection.GetProtocol(controller);
            this._comunicatorFactory = new ComunicatorFactory(controller, this._protocol, this._loc);
            Comunicator comunicator = this._comunicatorFactory.GetComunicator();
            // A controller whose FirstConfigRead is zero is skipped before any connection opens,
            // and no ControllerDates record is written for it.
            if (controller.FirstConfigRead == 0)
                return false;
            // The journal parameters are read with the generic Comunicator, before the protocol is
            // opened.
            comunicator.ReadJournalParams(controller);
            // Captured before opening the connection; it becomes DateExchange even when the
            // exchange fails.
            long ticks = DateTime.Now.Ticks;
            try
            {
                _logger.Info("Старт автоматического опроса. Контроллер ID {0}. Адрес {1}.", controller.Id, controller.Address);
                _protocol.Open((byte)controller.Address);
                _protocol.Logon(0);
                Int64 newID1, newID2, newID3;
                this._protocol.ReadID(out newID1, out newID2, out newID3);
                // On an ID mismatch the _locErrors message is logged and result stays false; the
                // connection is still closed and the dates still written.
                if (!this.CheckID(controller, newID1, newID2, newID3))
                {
                    string msg = this._locErrors.GetString("ErrorsControllerReadConfigID");
                    _logger.Info(msg);
                }
                else
                {
                    Version = _protocol.GetVersionSoftware();
                    // The factory gets the protocol again and a Comunicator chosen by the version
                    // just read replaces the generic one.
                    _comunicatorFactory.SetProtocol(_protocol);
                    comunicator = this._comunicatorFactory.GetComunicator(Version);
                    comunicator.CheckControllerTime(controller);
                    comunicator.ChangeParams();
                    comunicator.ReadInvoiceData();
                    // WriteBalanceDelta runs only when ReadLevelMeter returns true.
                    if (comunicator.ReadLevelMeter())
                    {
                        comunicator.WriteBalanceDelta();
                    }
                    // An exception in any step above skips this, so true means the whole sequence
                    // ran.
                    result = true;
                }
            }
            catch (Exception err)
            {
                string msg = string.Format("Ошибка автоматического опроса контроллера. Контроллер ID[{0}]\r\n", controller.Id) + err.Message;
                _logger.Error(err, msg);
            }
            finally
            {
                // With _writeAllLimits set, the protocol stays open in GPRS mode for DoWriteLimit;
                // outside GPRS the second check below closes it in any case.
                if (_writeAllLimits == false)
                {
                    if(_connection.isGPRS() == false || _connection.CheckConnection())
                    {
                        _protocol.Close();
                    }
                }
                 
                // далее проверку соединения не делаем, т.к. это процедура чтения на сервере
                if (_connection.isGPRS() == false)
                {
                    _protocol.Close();
                }
            }


            // запишем время опроса
            try
            {
                // DateExchange always gets the start ticks and DateExchangeOk only a success, so a
                // failed exchange updates only DateExchange and keeps the last good time.
                using (var _db = new FendevikDB())
                {
                    var query_controllerDates = from cd in _db.ControllerDates
                                                where cd.IdController == controller.Id
                                                select cd;

                    ControllerDates cd_item = new ControllerDates();
                    cd_item.IdController = controller.Id;

                    // запись в локальную таблицу controllerDates
                    if (query_controllerDates.Count() != 0)
                    {
                        // The first existing row for the controller is updated; without one a new
                        // row is inserted.
                        cd_item = query_controllerDates.First();
                        cd_item.DateExchange = ticks;
                        if (result == true)
                            cd_item.DateExchangeOk = DateTime.Now.Ticks;
                        _db.Update<ControllerDates>(cd_item);
                    }
                    else
                    {
                        cd_item.DateExchange = ticks;
                        if (result == true)
                            cd_item.DateExchangeOk = DateTime.Now.Ticks;
                        _db.Insert<ControllerDates>(cd_item);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure to store the dates is logged on its own and does not change result.
                string msg = string.Format("Ошибка автоматического опроса контроллера 2. Контроллер ID[{0}]\r\n", controller.Id) + ex.Message;
                _logger.Error(ex, msg);
            }

            return result;
        }

        /// <summary>
        /// Reads the limits stored on the controller into the database, using the Version set by
        /// the last GetVersionSoftware. Exceptions from ReadUserLimitNew are logged and give false.
        /// </summary>
        private bool ReadLimits(DbController _controller)
        {
            bool result = false;
            _logger.Info("Контроллер {0}. Начало чтения лимитов.", _controller.Id);
            if (Version.VersionToUint32() < (uint)ControllerSoftwareVersion.VersionLimits.AllLimits)
            {
                _logger.Info("Контроллер {0}. Чтение лимитов не поддерживается.", _controller.Id);
                return true; // не поддерживается - результат считаем успешным
            }
            try
            {
                result = ReadUserLimitNew(_controller);
            }
            catch (Exception e)
            {
                string errText = string.Format("Контроллер {0}. Ошибка при чтении лимитов! {1}\r\n",
                    _controller.Id, e.Message);
                _logger.Error(e, errText);
            }
            _logger.Info("Контроллер {0}. Чтение лимитов завершено.", _controller.Id);
            return result;
        }

        /// <summary>
        /// Reads every limit slot of the controller, MaxUsers of them, in batches of 20 through
        /// GroupGetUserLimit, then stores each occupied slot as a user or car limit. Rows changed
        /// by hand, marked by LimitChanged, keep their database values. Returns true only when all
        /// slots are processed without an exception.
        /// </summary>
        private bool ReadUserLimitNew(DbController _controller)
        {
            bool result = false;
            using (var _db = new FendevikDB())
            {
                try
                {
                    var query_cInfo = from cInfo in _db.ControllerInfo
                                      where cInfo.IdController == _controller.Id
                                      select cInfo;

                    Int64 countUser = query_cInfo.First().MaxUsers;
                    UserLimit[] lim = new UserLimit[countUser];

                    // Example: 45 slots give full batches at offsets 0 and 20, then 5 slots at
                    // offset 40.
                    int step = 20;
                    for (int i = 0; i < (countUser / step); i++)
                    {
                        string msg = string.Format("Чтение лимитов пользователей и ТС ({0} из {1})", i * step, countUser);
                        _logger.Info(msg);
                        UserLimit[] _list;
                        _protocol.GroupGetUserLimit(i * step, step, out _list);
                        // Each returned batch is copied into its slots; the copy follows
                        // _list.Length, not the batch size asked for.
                        for (int j = 0; j < _list.Length; j++)
                            lim[i * step + j] = _list[j];
                    }

                    if ((countUser % step) != 0)
                    {
                        Int64 i = countUser / step;
                        Int64 step2 = countUser % step;
                        string msg = string.Format("Чтение лимитов пользователей и ТС ({0} из {1})", i * step, countUser);
                        _logger.Info(msg);

                        UserLimit[] _list;
                        _protocol.GroupGetUserLimit((int)(i * step), (int)step2, out _list);

                        for (int j = 0; j < _list.Length; j++)
                            lim[i * step + j] = _list[j];
                    }
                    _logger.Info("Чтение лимитов пользователей завершено.");

                    // теперь лимиты надо обработать и заполнить $usersLimit2
                    for (int j = 0; j < countUser; j++)
                    {
                        UserLimit user = lim[j];

                        // UserId 0 marks an empty slot.
                        if (user.UserId == 0)
                            continue;

                        // A set high bit marks a car and a clear one a user: 0x80000007 is car 7,
                        // 0x00000007 is user 7.
                        if ((user.UserId & 0x80000000) == 0) // если user
                        {
                            var query_user = from user2 in _db.Users
                                             where user2.Id == user.UserId && user2.IsDeleted == 0
                                             select user2;

                            var query_userIsDeleted = from user2 in _db.Users
                                                      where user2.Id == user.UserId
                                                      select user2;

                            // An ID unknown to Users is only logged; a limit is stored only when
                            // the row exists but its IsDeleted is nonzero.
                            if (query_userIsDeleted.Count() == 0)
                            {
                                string msg = string.Format("Пользователь с ID[{0}] не найден (чтение лимита).", user.UserId);
                                _logger.Error(msg);
                            }
                            else if (query_user.Count() == 0)
                            {
                                var query_usersLimit2 = from ulimit in _db.UsersLimit2
                                                        where ulimit.IdUser == user.UserId
                                                        select ulimit;

                                bool changeUserLimit = true;
                                // A nonzero LimitChanged on the first UsersLimit2 row keeps the
                                // database values; otherwise all rows of the user are deleted and
                                // replaced by one built from the controller.
                                if (query_usersLimit2.Count() != 0 && query_usersLimit2.First().LimitChanged != 0)
                                {
                                    changeUserLimit = false;
                                    _logger.Info("Остаток лимита изменен вручную. User ID {0}", query_usersLimit2.First().IdUser);
                                }

                                if (changeUserLimit)
                                {
                                    _db.UsersLimit2.Where(UsersLimit => UsersLimit.IdUser == user.UserId).Delete();

                                    DbFendevikDbUsersLimit2 _userLmite = new DbFendevikDbUsersLimit2();
                                    _userLmite.IdUser = user.UserId;
                                    _userLmite.LimitDay = user.DayLimit;
                                    _userLmite.LimitMonth = user.MonthLimit;
                                    // Both dates are stored as ticks, DateRead being the time of
                                    // this read.
                                    _userLmite.DateLastFilling = user.DateLastFilling.Ticks;
                                    _userLmite.DateRead = DateTime.Now.Ticks;

                                    _db.Insert<DbFendevikDbUsersLimit2>(_userLmite);
                                }
                            }
                        }
                        else
                        {
                            // The flag bit is cleared before the ID is looked up in Cars.
                            user.UserId &= 0x7FFFFFFF;
                            var query_cars = from car in _db.Cars
                                             where car.Id == user.UserId && car.IsDeleted == 0
                                             select car;

                            var query_carsIsDeleted = from car in _db.Cars
                                                      where car.Id == user.UserId
                                                      select car;

                            if (query_carsIsDeleted.Count() == 0)
                            {
                                string msg = string.Format("Транспортное средство с ID[{0}] не найдено (чтение лимита).", user.UserId);
                                _logger.Error(msg);
                            }
                            else if (query_cars.Count() == 0)
                            {
                                var query_carsLimit2 = from ulimit in _db.CarsLimit2
                                                       where ulimit.IdCar == user.UserId
                                                       select ulimit;

                                bool changeUserLimit = true;
                                // Same rule as for users: a manually changed car limit is kept,
                                // here without a log entry.
                                if (query_carsLimit2.Count() != 0 && query_carsLimit2.First().LimitChanged != 0)
                                {
                                    changeUserLimit = false;
                                }

                                if (changeUserLimit)
                                {
                                    _db.CarsLimit2.Where(CarLimit => CarLimit.IdCar == user.UserId).Delete();
                                    FendevikDbCarsLimit2 _carLimit = new FendevikDbCarsLimit2();
                                    _carLimit.IdCar = user.UserId;
                                    _carLimit.LimitDay = user.DayLimit;
                                    _carLimit.LimitMonth = user.MonthLimit;
                                    _carLimit.DateLastFilling = user.DateLastFilling.Ticks;
                                    _carLimit.DateRead = DateTime.Now.Ticks;
                                    _db.Insert<FendevikDbCarsLimit2>(_carLimit);
                                }
                            }
                        }

                    }
                    result = true;

                }
                catch (Exception e)
                {
                    // Any exception stops the remaining slots and leaves result false.
                    _db.RollbackTransaction();
                    string msg = "Ошибка при добавлении данных о лимите.\r\n" + e.Message;
                    _logger.Error(e, msg);
                }
            }

            return result;
        }
        // Класс уведомления о прохождении не показывает.
        public class CAutoReadNotifier : INotifier
        {
            /// <summary>
            /// INotifier whose members all have empty bodies: messages and progress reports, with
            /// or without user state, are discarded.
            /// </summary>
            public CAutoReadNotifier()
            {
            }

            public void Notify(string message)
            {
            }

            public void ReportProgress(int percentProgress)
            {
            }

            public void ReportProgress(int percentProgress, object userState)
            {
            }
        }
    }
}
