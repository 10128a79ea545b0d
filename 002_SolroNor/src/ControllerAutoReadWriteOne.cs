/*
 * Polls a list of controllers recorded in the database and writes user and vehicle limits to them,
 * one controller at a time. Run goes through DoRun and DoRunOne, which skip controllers polled too
 * recently or not enabled in the config list, then pass each due controller to CallController.
 * CallController opens the protocol, checks the CPU IDs and reads data, then stores the
 * controller's user and limit tables in _userGetController and _userLimitGetController.
 * RunWriteLimit builds the database-side lists in DoWriteLimit, and WriteUsersAndLimitsNew
 * compares them with those stored tables, so a read of the same controller must come before a
 * write for the comparison to have data. RunWriteLimitAll instead sends the whole database
 * configuration through WriteConfigUsers. The protocol, communicator factory and _structRead
 * fields are replaced for every controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Resources;
using System.Net.Mail;
using System.Threading;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using SolroNor.Data;
using SolroNor.Utils.Protocol;
using SolroNor.Source;
using NLog;
using BLToolkit.Data.Linq;
using SolroNor.Source.Comunicator;
using SolroNor.Source.Reserves;
using SolroNor.Source.Notification;
using SolroNor.Source.Config;
using SolroNor.Source.Utils;

namespace SolroNor
{
    public class ControllerAutoReadWriteOne
    {
        private Logger _logger;
        /// <summary>
        /// Protocol for the controller being served. It is replaced by GetProtocol and by every
        /// reConnect call, and each public path closes it in a finally block.
        /// </summary>
        private FendevikProtocol _protocol;
        /// <summary>
        /// Firmware version read most recently. WriteUsersAndLimitsNew takes its communicator from
        /// this field, so DoWriteLimit must set it before calling that method.
        /// </summary>
        private ControllerSoftwareVersion Version;
        /// <summary>
        /// True except while DoRun is between its first and last statement. IsWorkStopped exposes
        /// it.
        /// </summary>
        private bool _isWorkStopped;
        /// <summary>
        /// Rebuilt for each controller. WriteConfigUsers and WriteUsersAndLimitsNew take their
        /// communicator from whichever factory their caller built last.
        /// </summary>
        private ComunicatorFactory _comunicatorFactory;

        /// <summary>
        /// Supplies the protocol object for each controller through GetProtocol.
        /// </summary>
        private ConnectionReserve _connection;
        /// <summary>
        /// Carries the cancellation token that is checked between protocol steps. It is taken from
        /// the current protocol, or is a new StructRead at the start of each DoRunOne iteration.
        /// </summary>
        private StructRead _structRead;
        /// <summary>
        /// Minimum number of seconds between two polls of the same controller, reloaded from
        /// settings on every DoRun.
        /// </summary>
        private int _periodAutoRunCaller;
        /// <summary>
        /// Last poll time for each controller Id. It persists across DoRun calls on the same
        /// instance, and no entry is ever removed.
        /// </summary>
        private List<ControllerCallInfo> _controllersList;
        private bool _ProtocolGPRS;
        /// <summary>
        /// The controller-side lists (_userGetController, _userLimitGetController) are filled by
        /// CallController, and the database-side lists by DoWriteLimit. WriteUsersAndLimitsNew
        /// compares the two sides, and RunWriteLimit and RunWriteLimitAll clear all four lists when
        /// they finish.
        /// </summary>
        private List<UserLimit> _userLimitGetController;
        private List<ControllerUser> _userGetController;
        private List<UserLimit> _userLimitGetDB;
        private List<ControllerUser> _userGetDB;
        /// <summary>
        /// Static, so one value is shared by every instance. It is set through ReleaseSimaphore.
        /// </summary>
        private static bool stopRead;
        /// <summary>
        /// Controllers handled by every run method. If the list is empty, those methods return
        /// false without doing anything.
        /// </summary>
        public List<DbController> _requestList;
        private bool _writeLimitAll;
        private delegate void ClickCancel(bool _stopRead);
        /// <summary>
        /// Signature of WriteErrorForm, used to marshal that method onto the UI thread with
        /// BeginInvoke.
        /// </summary>
        private delegate void SetErrorMessage(int error, DbController controller);

        /// <summary>
        /// Both resource managers load from the assembly that contains FormMain. _loc supplies
        /// dialog and progress texts, and _loc2 supplies the error and status texts sent through
        /// OnSetTextMessage.
        /// </summary>
        public System.Resources.ResourceManager _loc = new System.Resources.ResourceManager("SolroNor.Dialogs", typeof(FormMain).Assembly);
        public System.Resources.ResourceManager _loc2 = new System.Resources.ResourceManager("SolroNor.Errors", typeof(FormMain).Assembly);


        private CancellationTokenSource _token = new CancellationTokenSource();


        /// <summary>
        /// Only stores the connection, the controller list and the write-all flag, and starts in
        /// the stopped state with empty lists. No controller is contacted here.
        /// </summary>
        public ControllerAutoReadWriteOne(ConnectionReserve conn, List<DbController> listController, bool writeAllLimits)
        {
            _logger = LogManager.GetCurrentClassLogger();
            _connection = conn;
            _isWorkStopped = true;
            _requestList = listController;
            _controllersList = new List<ControllerCallInfo>();

            _userLimitGetController = new List<UserLimit>();
            _userGetController = new List<ControllerUser>();
            _userLimitGetDB = new List<UserLimit>();
            _userGetDB = new List<ControllerUser>();
            _writeLimitAll = writeAllLimits;

        }

        /// <summary>
        /// Static event, so subscribers on any instance receive every ReleaseSimaphore call.
        /// </summary>
        private static event ClickCancel Notify;
        /// <summary>
        /// Stores the flag in the shared static field, then raises Notify with the same value if
        /// any handler is attached. It affects all instances at once.
        /// </summary>
        public static void ReleaseSimaphore(bool _stopRead)
        {
            stopRead = _stopRead;
            if (Notify != null)
                Notify(_stopRead);
        }


        /// <summary>
        /// Status event. Reads raise it with 50 as the percentage and limit writes raise it with
        /// 100. Handlers run on the thread that is doing the work.
        /// </summary>
        public event SetTextMessage OnSetTextMessage;
        public delegate void SetTextMessage(DbController conn, string messager, int prozent);


        public void SetWriteLimitAll(bool writeLimitAll)
        {
            _writeLimitAll = writeLimitAll;
        }

        public bool IsWorkStopped
        {
            get { return _isWorkStopped; }
        }

        /// <summary>
        /// Returns false only when the list is empty. Otherwise it returns true even if DoRun
        /// threw, because the exception is only logged. The forms are passed down to the journal
        /// read and the progress reporting.
        /// </summary>
        public bool Run(FormReadInfo formReadInfo, FormMain formMain)
        {
            if (!_requestList.Any())
                return false;
            try
            {
                DoRun(formReadInfo, formMain);
            }
            catch (Exception ex)
            {
                _logger.Error("Опрос ControllerAutoReadWriteOne функция Run: " + ex.Message);
            }
            return true;
        }

        /// <summary>
        /// Calls DoWriteLimit for each controller in order. The catch is outside the loop, so an
        /// exception that escapes one controller stops the rest. The finally block empties the four
        /// comparison lists, so the next write needs a fresh read.
        /// </summary>
        public bool RunWriteLimit()
        {
            if (!_requestList.Any())
                return false;
            try
            {
                foreach (var controller in _requestList)
                    this.DoWriteLimit(controller);
            }
            catch (Exception ex)
            {
                _logger.Error("Опрос ControllerAutoReadWriteOne функция RunWriteLimit: " + ex.Message);
            }
            finally
            {
                _userGetController.Clear();
                _userGetDB.Clear();
                _userLimitGetController.Clear();
                _userLimitGetDB.Clear();
            }
            return true;
        }

        /// <summary>
        /// Same pattern as RunWriteLimit, but each controller receives the full configuration
        /// through DoWriteAllLimite. The comparison lists are also emptied at the end.
        /// </summary>
        public bool RunWriteLimitAll()
        {
            if (!_requestList.Any())
                return false;
            try
            {
                foreach (var controller in _requestList)
                    this.DoWriteAllLimite(controller);
            }
            catch (Exception ex)
            {
                _logger.Error("Опрос ControllerAutoReadWriteOne функция RunWriteLimit: " + ex.Message);
            }
            finally
            {
                _userGetController.Clear();
                _userGetDB.Clear();
                _userLimitGetController.Clear();
                _userLimitGetDB.Clear();
            }
            return true;
        }


        /// <summary>
        /// Выполняет опрос контроллеров
        /// </summary>
        protected void DoRun(FormReadInfo formReadInfo, FormMain formMain)
        {
            // Marks the object busy for the whole poll. DoRunOne swallows every exception, so the
            // flag is always set back to true afterwards.
            _isWorkStopped = false;

            // Reloaded on every run, so a changed setting takes effect on the next pass.
            _periodAutoRunCaller = SolroNor.Properties.Settings.Default.PeriodAutoRunCaller;

            // Passing false for syncLimits only selects the log wording that has no group; polling
            // is otherwise the same.
            DoRunOne(_requestList, false, formReadInfo, formMain);
            _isWorkStopped = true;
        }

        /// <summary>
        /// Static and independent of any controller. It recalculates user limits, then car limits,
        /// then organisations, in that order. An exception at any step skips the remaining steps
        /// and is logged, and the stop message is logged either way.
        /// </summary>
        static internal void CalcLimit()
        {
            Logger _logger = LogManager.GetCurrentClassLogger();

            _logger.Info("Автоматический опрос контроллеров - перерасчет остатков лимитов. Старт");
            try
            {
                DbFendevikDbUsersLimit2Utils limitsUtils = new DbFendevikDbUsersLimit2Utils();
                limitsUtils.RecalcLimitsUser();
                limitsUtils.RecalcLimitsCar();
                Organisation.RecalcOrganizations();
            }
            catch (Exception eRead)
            {
                _logger.Error(eRead, "Автоматический опрос контроллеров - перерасчет остатков лимитов. Ошибка: {0}", eRead.Message);
            }
            _logger.Info("Автоматический опрос контроллеров - перерасчет остатков лимитов. Стоп.");
        }


		/// <summary>
		/// Опрос контроллеров по списку
		/// </summary>
		protected void DoRunOne(List<DbController> list, bool syncLimits, FormReadInfo formReadInfo, FormMain formMain)
        {
            // The outer catch is empty, so any exception ends the loop for the remaining
            // controllers without a log entry.
            try
            {
                // Collect the combined outcome and the running count of fillings, which the group
                // log line prints.
                bool result = false;
                int countFillings = 0;
                foreach (var controller in list)
                {
                    bool isExist = _controllersList.Exists(p => p.Id == controller.Id);
                    // A new StructRead replaces the one left over from the previous controller
                    // before the first cancellation check.
                    _structRead = new StructRead();

                    if (_structRead.token.IsCancellationRequested)
                    {
                        return;
                    }
                    ControllerCallInfo controllerCallInfo;
                    if (isExist)
                    {
                        controllerCallInfo = _controllersList.Find(p => p.Id == controller.Id);
                    }
                    else
                    {
                        // A controller seen for the first time gets a last-call time one second
                        // older than the period. With a period of 60 it is stamped 61 s in the
                        // past, so the interval check passes and it is polled at once.
                        DateTime _lastCall = DateTime.Now.AddSeconds(-_periodAutoRunCaller - 1);
                        _controllersList.Add(new ControllerCallInfo(controller.Id, _lastCall));
                        controllerCallInfo = _controllersList.Find(p => p.Id == controller.Id);
                    }
                    TimeSpan interval = DateTime.Now - controllerCallInfo.DateLastCall;
                    // A controller polled less than the period ago is skipped after a 100 ms
                    // pause. With a period of 60 and a last poll 45 s ago, 45 < 60 and the loop
                    // moves on.
                    if (interval.TotalSeconds < _periodAutoRunCaller)
                    {
                        Thread.Sleep(100);
                        continue;
                    }
                    // The timestamp is set before polling, so a failed poll also waits a full
                    // period before the next attempt.
                    _controllersList.Where (d => d.Id == controller.Id).First().DateLastCall = DateTime.Now;
                     bool Run = true;
                    // When a config list exists, a controller must be in it with Run set, or it is
                    // skipped. Without a config list, every due controller is polled.
                    if (ControllerConfigList.ConfigExist)
                    {
                        ControllerConfig info = ControllerConfigList.Controllers.Find(c => c.Id == controller.Id);
                        if (info == null)
                        {
                            _logger.Info("Контроллер ID[{0}] не найден в списке.", controller.Id);
                            Run = false;
                        }
                        else
                        {
                            _logger.Info("Контроллер ID[{0}] найден в списке.", controller.Id);
                            if (!info.Run)
                            {
                                _logger.Info("Контроллер ID[{0}]. Автоматический опрос запрещен.", controller.Id);
                                Run = false;
                            }
                        }
                        if (_structRead.token.IsCancellationRequested)
                        {
                            return;
                        }
                    }

                    if (Run)
                    {
                        if (!syncLimits) _logger.Info("Контроллер ID {0} без групп. Автоматический опрос. Старт.", controller.Id);
                        else _logger.Info("Контроллер ID {0} с группой {1}. Автоматический опрос. Старт.", controller.Id, controller.IdGroup);


                        if (_structRead.token.IsCancellationRequested)
                        {
                            return;
                        }
                        int groupCountFillings;
                        // All protocol work happens in CallController. Its fillings count and
                        // success are added to the running totals.
                        bool groupRes = CallController(controller, out groupCountFillings, formReadInfo, formMain);

                        if (_structRead.token.IsCancellationRequested)
                        {
                            return;
                        }
                        countFillings += groupCountFillings;
                        result |= groupRes;
                        if (!syncLimits) _logger.Info("Контроллер ID {0} без групп. Автоматический опрос. Стоп.", controller.Id);
                        else _logger.Info("Контроллер ID {0} с группой {1}. Автоматический опрос. Стоп. Заправок {2}. Всего в группе {3}", controller.Id, controller.IdGroup, groupCountFillings, countFillings);
                    }
                }
            }
            catch { }
        }


        #region Операции с лимитами на запись

        /// <summary>
        /// Opens the controller, logs on with 0, reads the firmware version and reconnects with it.
        /// It then builds a factory around the new protocol and sends the whole configuration with
        /// read_limit true. Exceptions are logged through FormMain._logger, the protocol is closed
        /// in finally, and the method returns true whatever happened.
        /// </summary>
        protected bool DoWriteAllLimite(DbController controller)
        {
            _protocol = _connection.GetProtocol(controller);
            try
            {
                // The cancellation token must come from the protocol that will do the work.
                _structRead = _protocol._structRead;

                _protocol.Open((byte)controller.Address);
                _protocol.Logon(0);

                _logger.Info("Контроллер ID {0}. Запись лимитов.", controller.Id);

                ControllerSoftwareVersion Version = _protocol.GetVersionSoftware();

                _logger.Info("Версия ПО контроллера - {0}", Version.ToString());
                // reConnect returns the protocol to use from now on, so the factory is built only
                // after it and wraps the new object.
                _protocol = _protocol.reConnect(Version);
                _comunicatorFactory = new ComunicatorFactory(controller, _protocol, _loc);

                WriteConfigUsers(controller, Version, true);
            }
            catch (Exception ex)
            {
                FormMain._logger.Error(ex, ex.Message);
            }
            finally
            {
                _protocol.Close();
            }
            return true;
        }


        /// <summary>
        /// Sends organisations, users and limits from the database to the controller. The firmware
        /// version chooses between two branches. A step that fails returns true at once and leaves
        /// the LimitChanged flags untouched. An exception returns false, and a complete run also
        /// ends with false. The protocol is closed in finally.
        /// </summary>
        private bool WriteConfigUsers(DbController _controller, ControllerSoftwareVersion version, bool read_limit)
        {
            Comunicator comunicator = _comunicatorFactory.GetComunicator(version);
            try
            {

                // The number of user slots comes from the communicator, given MaxUsers from the
                // ControllerInfo row. First() throws when no row exists, and the outer catch then
                // returns false.
                int Сount_users_fw = 0;
                // Cap on organisations. The older branch checks against it, and both branches pass
                // it to WriteOrganizations.
                int maxOrgLimit = 256;
                using (FendevikDB bd = new FendevikDB())
                {
                    var controllerInfo = bd.ControllerInfo.Where(cInfo => cInfo.IdController == _controller.Id);
                    Сount_users_fw = comunicator.GetMaxCountUsers((int)controllerInfo.First().MaxUsers);
                }
                List<UserLimit> userLimits = new List<UserLimit>();
                List<OrganizationPrice> listOrg = comunicator.MakeOrganizationPriceList();
                // At or above this firmware value, the list types ending in 10 are used,
                // organisation limits are written first, and no user or organisation count check
                // is made.
                if (_controller.FirmwareVersion >= 18087936)
                {
                    List<ControllerUser10> userList = comunicator.MakeUserList10(listOrg, version);
                    // Pads the list with empty entries up to the slot count. With 500 slots and
                    // 320 users, 180 empty entries are appended.
                    comunicator.MakeUserListEmptyTrail10(Сount_users_fw - userList.Count(), ref userList);
                    using (FendevikDB bdLimits = new FendevikDB())
                    {
                        // User limits are added ordered by user Id, followed by all car limits
                        // ordered by car Id. Both go into one list.
                        foreach (var userLimit in bdLimits.UsersLimit2.OrderBy(userLimit => userLimit.IdUser))
                        {
                            UserLimit elem = new UserLimit();
                            elem.UserId = (uint)userLimit.IdUser;
                            elem.DayLimit = userLimit.LimitDay;
                            elem.MonthLimit = userLimit.LimitMonth;
                            elem.DateLastFilling = new DateTime(userLimit.DateLastFilling);
                            elem.LimitChanged = userLimit.LimitChanged;
                            elem.TypeLimit = userLimit.TypeLimit;
                            elem.AbsolutLimit = userLimit.AbsolutLimit;
                            userLimits.Add(elem);
                        }
                        foreach (var carLimit in bdLimits.CarsLimit2.OrderBy(carLimit => carLimit.IdCar))
                        {
                            UserLimit elem = new UserLimit();
                            elem.UserId = (uint)carLimit.IdCar;
                            // The top bit marks a car entry so that cars and users share one Id
                            // space in the list. The LimitChanged reset loop relies on it to skip
                            // cars.
                            elem.UserId |= 0x80000000;
                            elem.DayLimit = carLimit.LimitDay;
                            elem.MonthLimit = carLimit.LimitMonth;
                            elem.DateLastFilling = new DateTime(carLimit.DateLastFilling);
                            elem.LimitChanged = carLimit.LimitChanged;
                            userLimits.Add(elem);
                        }
                    }
                    // Each write returns false on failure, and the method then stops before the
                    // later writes and the flag reset.
                    if (!comunicator.WriteOrganizationsLimits())
                    {
                        return true;
                    }
                    if (!comunicator.WriteOrganizations(null, listOrg, maxOrgLimit))
                    {
                        return true;
                    }
                    // The count passed is the padded list length, which equals the slot count when
                    // the database held fewer users.
                    if (!comunicator.WriteUsersAndLimits(_controller.Id, null, userList.Count, userList, userLimits))
                    {
                        return true;
                    }
                    comunicator.IsCheckOrgsAndUsers(userList);
                }
                else
                {
                    // On older firmware, both counts are checked before anything is written. When
                    // there are too many users or organisations, a localized message is logged and
                    // nothing is sent.
                    List<ControllerUser> userList = comunicator.MakeUserList(listOrg, version);
                    if (userList.Count > Сount_users_fw)
                    {
                        string msg = string.Format(_loc.GetString("UserCountExceeded1") + "\r\n" + _loc.GetString("UserCountExceeded2") + " - {0}." + "\r\n\r\n" +
                            _loc.GetString("UserCountExceeded3") + "\r\n" + _loc.GetString("_onController") + ".", Сount_users_fw);
                        _logger.Info(msg);
                        return true;
                    }
                    if (listOrg.Count > maxOrgLimit)
                    {
                        string msg = string.Format(_loc.GetString("OrganisationCountExceeds1") + " - {0}.\r\n\r\n" + _loc.GetString("OrganisationCountExceeds2")
                            + "\r\n" + _loc.GetString("OrganisationCountExceeds3"), maxOrgLimit);
                        _logger.Info(msg);
                        return true;
                    }
                    // The current limits are read from the controller first. If ReadUserLimits
                    // returns false the method stops; if it throws, the error is caught and the
                    // write continues.
                    if (read_limit)
                    {
                        _logger.Info("Требуется чтение лимитов пользователей.");
                        try
                        {
                            if (!comunicator.ReadUserLimits(null))
                            {
                                return true;
                            }
                        }
                        catch (Exception eRead)
                        {
                            string msg = _loc2.GetString("LimitDataAddError") + "\r\n" + eRead.Message;
                        }
                    }
                    // Padding happens only after the count check, so the subtraction here is never
                    // negative.
                    comunicator.MakeUserListEmptyTrail(Сount_users_fw - userList.Count(), ref userList);
                    using (FendevikDB _db = new FendevikDB())
                    {
                        foreach (var userLimit in _db.UsersLimit2.OrderBy(userLimit => userLimit.IdUser))
                        {
                            UserLimit elem = new UserLimit();
                            elem.UserId = (uint)userLimit.IdUser;
                            elem.DayLimit = userLimit.LimitDay;
                            elem.MonthLimit = userLimit.LimitMonth;
                            elem.DateLastFilling = new DateTime(userLimit.DateLastFilling);
                            elem.LimitChanged = userLimit.LimitChanged;
                            elem.TypeLimit = userLimit.TypeLimit;
                            elem.AbsolutLimit = userLimit.AbsolutLimit;
                            userLimits.Add(elem);
                        }
                        foreach (var carLimit in _db.CarsLimit2.OrderBy(carLimit => carLimit.IdCar))
                        {
                            UserLimit elem = new UserLimit();
                            elem.UserId = (uint)carLimit.IdCar;
                            elem.UserId |= 0x80000000;
                            elem.DayLimit = carLimit.LimitDay;
                            elem.MonthLimit = carLimit.LimitMonth;
                            elem.DateLastFilling = new DateTime(carLimit.DateLastFilling);
                            elem.LimitChanged = carLimit.LimitChanged;

                            userLimits.Add(elem);
                        }
                    }

                    if (!comunicator.WriteOrganizations(null, listOrg, maxOrgLimit))
                    {
                        return true;
                    }
                    // Both the organisation write and the user write must succeed before the
                    // LimitChanged flags are reset.
                    if (!comunicator.WriteUsersAndLimits(_controller.Id, null, Сount_users_fw, userList, userLimits))
                    {
                        return true;
                    }
                }
                // After a successful write, LimitChanged is cleared for each user entry whose flag
                // was set, one Update per row. Car entries and Id 0 are skipped. An exception here
                // is logged and the method still finishes normally.
                using (FendevikDB _db = new FendevikDB())
                {
                    try
                    {
                        foreach (UserLimit list in userLimits)
                        {
                            // Keeps only real user entries: a nonzero Id with the car bit clear.
                            if ((list.UserId != 0) && ((list.UserId & 0x80000000) == 0))
                            {
                                if (list.LimitChanged != 0)
                                {
                                    IQueryable<DbFendevikDbUsersLimit2> _limitCode = _db.UsersLimit2.Where(u_limit => u_limit.IdUser == list.UserId);
                                    if (_limitCode.Count() != 0)
                                    {
                                        DbFendevikDbUsersLimit2 _limit = _limitCode.First();
                                        _limit.LimitChanged = 0;
                                        _db.Update<DbFendevikDbUsersLimit2>(_limit);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _db.RollbackTransaction();
                        string msg = _loc2.GetString("LimitUpdateChangeError") + "\r\n" + ex.Message;
                        _logger.Error(ex, msg);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, ex.Message);
                return false;
            }
            finally
            {
                // The caller also closes the protocol in its own finally block.
                _protocol.Close();
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Writes only what differs from the last read. It checks the controller IDs, builds the
        /// database lists of linked users and cars with their limits, checks them against MaxUsers,
        /// and hands them to WriteUsersAndLimitsNew. For firmware below the threshold, the version
        /// is logged as unsupported, and execution continues to the success status and returns
        /// true.
        /// </summary>
        protected bool DoWriteLimit(DbController controller)
        {
            using (FendevikDB fendevikDB = new FendevikDB())
            {
                try
                {
                    // MaxUsers is read before connecting. A missing ControllerInfo row throws, and
                    // the catch below reports a write error.
                    int counAllUsers = this.GetMaxCountUser(controller.Id);
                    _protocol = _connection.GetProtocol(controller);
                    _structRead = _protocol._structRead;

                    _comunicatorFactory = new ComunicatorFactory(controller, _protocol, _loc);
                    Comunicator comunicator = _comunicatorFactory.GetComunicator();

                    _protocol.Open((byte)controller.Address);
                    _protocol.Logon(0);

                    _logger.Info("Контроллер ID {0}. Запись лимитов.", controller.Id);

                    ControllerSoftwareVersion version = _protocol.GetVersionSoftware();

                    _logger.Info("Версия ПО контроллера - {0}", version.ToString());
                    _protocol = _protocol.reConnect(version);
                    // A new factory is built around the protocol returned by reConnect, so the
                    // communicator that WriteUsersAndLimitsNew obtains uses that protocol.
                    _comunicatorFactory = new ComunicatorFactory(controller, _protocol, _loc);
                    DateTime _controllerTime = _protocol.ReadDateTime();
                    _logger.Info("Время контроллера -  {0}", _controllerTime.ToString());
                    long ID1, ID2, ID3;
                    // Reads the three CPU IDs. CheckID requires all three to equal the values
                    // stored for this controller, or nothing is written.
                    _protocol.ReadID(out ID1, out ID2, out ID3);
                    _logger.Info("ID контроллера - {0:X8} {1:X8} {2:X8}", ID1, ID2, ID3);
                    bool _val_id = CheckID(controller, ID1, ID2, ID3);
                    if (_val_id == false)
                    {
                        string msg2 = "Ошибка при записи лимитов. ID контроллера в БД не совпал с ID контроллера.";
                        _logger.Info(msg2);
                        if (this.OnSetTextMessage != null)
                        {
                            this.OnSetTextMessage(controller, _loc2.GetString("LimitWriteError"), 100);
                        }
                        return false;
                    }
                    // Sets the Version field that WriteUsersAndLimitsNew later uses to choose its
                    // communicator.
                    Version = _protocol.GetVersionSoftware();
                    _protocol = _protocol.reConnect(version);
                    if (Version.VersionToUint32() >= 17106944)
                    {
                        using (FendevikDB _db = new FendevikDB())
                        {
                            // Users and vehicles are taken as their IsDeleted flag is stored. The
                            // user queries run on fendevikDB, while the links run on _db.
                            IQueryable<DbUsers> users = fendevikDB.Users.Where(user => user.IsDeleted != 0);
                            IQueryable<FendevikDbCars> cars = fendevikDB.Cars.Where(user => user.IsDeleted != 0);

                            // Links of users and cars to this controller. Only links whose user or
                            // car also passes the filter above are used.
                            IQueryable<DbControllerUsers> userControllers = _db.ControllerUsers.Where(uc => controller.Id == uc.IdController);
                            IQueryable<FendevikDbControllerCars> carControllers = _db.ControllerCars.Where(uc => controller.Id == uc.IdController);
                            List<ControllerUser> userList = new List<ControllerUser>();
                            List<UserLimit> userLimits = new List<UserLimit>();

                            int Сount_users = 0;
                            int All_count_users = userControllers.Count();
                            using (FendevikDB _db_refresh = new FendevikDB())
                            {
                                // For each linked user, a ControllerUser and a UserLimit are added
                                // together. If no limit row exists, an empty UserLimit is still
                                // added, so both lists keep the same length and order.
                                foreach (var userController in userControllers)
                                {
                                    IQueryable<DbUsers> users_check = users.Where(c => c.Id == userController.IdUser);
                                    if (users_check.Count() == 0)
                                    {
                                        continue;
                                    }

                                    Сount_users++;
                                    ControllerUser elem = new ControllerUser();

                                    // The second argument is true for firmware below this value
                                    // and changes how the user record is filled.
                                    elem.SetFromDataBase(users_check.First(), Version.VersionToUint32() < 17170432);
                                    userList.Add(elem);
                                    IQueryable<DbFendevikDbUsersLimit2> userLimitsDB = _db_refresh.UsersLimit2.Where(userLimit => userLimit.IdUser == userController.IdUser);
                                    UserLimit userLimit2 = new UserLimit();
                                    if (userLimitsDB.Count() != 0)
                                    {
                                        DbFendevikDbUsersLimit2 _userDB = userLimitsDB.First();
                                        userLimit2.UserId = (uint)_userDB.IdUser;
                                        userLimit2.DayLimit = _userDB.LimitDay;
                                        userLimit2.MonthLimit = _userDB.LimitMonth;
                                        userLimit2.DateLastFilling = new DateTime(_userDB.DateLastFilling);
                                        userLimit2.TypeLimit = _userDB.TypeLimit;
                                        userLimit2.AbsolutLimit = _userDB.AbsolutLimit;
                                    }
                                    userLimits.Add(userLimit2);
                                }
                            }

                            // The version is read again and the protocol reconnected between the
                            // user pass and the car pass.
                            Version = _protocol.GetVersionSoftware();
                            _protocol = _protocol.reConnect(version);
                            using (FendevikDB _db_refresh = new FendevikDB())
                            {
                                foreach (var carController in carControllers)
                                {
                                    IQueryable<FendevikDbCars> cars_check = cars.Where(c => c.Id == carController.IdCar);
                                    if (cars_check.Count() == 0)
                                    {
                                        continue;
                                    }
                                    Сount_users++;

                                    ControllerUser elem = new ControllerUser();

                                    elem.SetFromDataBaseCar(cars_check.First());
                                    userList.Add(elem);
                                    IQueryable<FendevikDbCarsLimit2> carLimitsDB = _db_refresh.CarsLimit2.Where(userLimit => userLimit.IdCar == carController.IdCar);
                                    UserLimit carLimit2 = new UserLimit();
                                    if (carLimitsDB.Count() != 0)
                                    {
                                        FendevikDbCarsLimit2 _carDB = carLimitsDB.First();
                                        // Car limits carry the top bit, matching the Id space used
                                        // for car entries elsewhere in this class.
                                        carLimit2.UserId = (uint)_carDB.IdCar; carLimit2.UserId |= 0x80000000;
                                        carLimit2.DayLimit = _carDB.LimitDay;
                                        carLimit2.MonthLimit = _carDB.LimitMonth;
                                        carLimit2.DateLastFilling = new DateTime(_carDB.DateLastFilling);
                                        carLimit2.TypeLimit = _carDB.TypeLimit;
                                        carLimit2.AbsolutLimit = _carDB.AbsolutLimit;
                                    }
                                    userLimits.Add(carLimit2);
                                }
                            }

                            if (_structRead.token.IsCancellationRequested)
                            {
                                return false;
                            }
                            // Users and cars together must fit in MaxUsers. With 500 slots and 420
                            // users plus 90 cars, 510 > 500, so an error is reported and nothing
                            // is written.
                            if (userList.Count() > counAllUsers)
                            {
                                string msg3 = string.Format("Число пользователей и транспортных средств\r\nбольше максимального количества - {0}.\r\n\r\nВы должны уменьшить число пользователей или ТС\r\nна контроллере.", counAllUsers);
                                _logger.Info(msg3);
                                if (this.OnSetTextMessage != null)
                                {
                                    this.OnSetTextMessage(controller, _loc2.GetString("LimitWriteError"), 100);
                                }
                                return false;
                            }
                            else
                            {
                                // These fields are the database side of the comparison, matched
                                // against the controller side stored by the last CallController.
                                this._userLimitGetDB = userLimits;
                                this._userGetDB = userList;
                                if (_structRead.token.IsCancellationRequested)
                                {
                                    return false;
                                }
                                // Сount_users is the number of users and cars actually added,
                                // which can be smaller than the number of links.
                                if (WriteUsersAndLimitsNew(controller, counAllUsers, Сount_users))
                                {
                                    if (this.OnSetTextMessage != null)
                                    {
                                        this.OnSetTextMessage(controller, _loc2.GetString("LimitWriteSuccessfully"), 100);
                                    }
                                    return true;
                                }
                                if (this.OnSetTextMessage != null)
                                {
                                    this.OnSetTextMessage(controller, _loc2.GetString("LimitWriteError"), 100);
                                }
                                return false;
                            }
                        }
                    }
                    else
                    {
                        _logger.Error("Версия ПО контроллера не поддерживается - " + Version.ToString());
                    }
                }

                catch (Exception ex)
                {
                    // The failure is logged and reported with 100, and the protocol is closed here
                    // and again in finally.
                    string msg = string.Format("Контроллер ID[{0}]. Ошибка записи лимитов контроллера.\r\n", controller.Id) + ex.Message;
                    _logger.Error(ex, msg);
                    if (this.OnSetTextMessage != null)
                    {
                        this.OnSetTextMessage(controller,_loc2.GetString("LimitWriteError"), 100);
                    }
                    _protocol.Close();
                    return false;
                }
                finally
                {
                    _protocol.Close();
                }
            }
            // Reached only when the firmware version is below the supported threshold.
            if (this.OnSetTextMessage != null)
            {
                this.OnSetTextMessage(controller,_loc2.GetString("LimitWriteSuccessfully"), 100);
            }
            return true;
        }

        /// <summary>
        /// Compares the database lists with the lists last read from the controller. Changed limits
        /// are written one slot at a time with SetUserLimit. The full user and limit table is
        /// rewritten only when the Id sets differ or a user record changed. It returns the result
        /// of that full write, true when no full write is needed, and false on an exception.
        /// </summary>
        protected bool WriteUsersAndLimitsNew(DbController controller, int maxCountUsers2, int real_count)
        {
            _logger.Info("Начало записи списка пользователей и ТС.");

            try
            {
                bool read_all = false;

                // Uses the Version field, so it depends on DoWriteLimit having set it.
                Comunicator comunicator2 = _comunicatorFactory.GetComunicator(Version);
                // This check uses the firmware value stored in the database, not the version just
                // read from the controller.
                if (controller.FirmwareVersion >= 18087936)
                {
                    comunicator2.WriteOrganizationsLimits();
                }

                List<ControllerUser> usersForUpdate = new List<ControllerUser>();
                List<UserLimit> userLimitsForUpdate = new List<UserLimit>();

                int usersLimitsForUpdateCount = 0;


                // First pass: for each limit read from the controller, find the database limit
                // with the same UserId and compare month and day limits rounded to two decimals.
                // For example, controller day limit 50.00 and database 49.50 give 0.50 > 0.01, so
                // the database user and limit are queued. Each failing entry is skipped silently.
                try {
                    //Добавление записей
                    for (int i = 0; i < _userLimitGetController.Count; i++)
                    {
                        try
                        {
                            UserLimit elemDB = _userLimitGetDB.Find(c => c.UserId == _userLimitGetController[i].UserId);
                            if (elemDB == null)
                            {
                                elemDB = _userLimitGetController.Find(c => c.UserId == _userLimitGetDB[i].UserId);
                            }
                            if (elemDB != null)
                            {
                                decimal diff_mod = 0;
                                decimal _monto_limit_ctr = Math.Abs(Math.Round(_userLimitGetController[i].MonthLimit - elemDB.MonthLimit, 2));
                                diff_mod = Math.Abs(Math.Round(_userLimitGetController[i].DayLimit - elemDB.DayLimit, 2));

                                if (_monto_limit_ctr > 0.01m || diff_mod > 0.01m)
                                {
                                    ControllerUser _userUpdateDB = _userGetDB.Find(c => c.Id == _userLimitGetController[i].UserId);
                                    if (_userUpdateDB != null)
                                    {
                                        userLimitsForUpdate.Add(elemDB);
                                        usersForUpdate.Add(_userUpdateDB);
                                        usersLimitsForUpdateCount++;
                                    }
                                }
                            }
                            
                        }
                        catch
                        {
                        }
                    }

                    // Изменение записей
                    for (int i = 0; i < _userGetController.Count; i++)
                    {
                        try
                        {
                            ControllerUser _userUpdateDB = _userGetDB.Find(c => c.Id == _userGetController[i].Id);

                            if (_userUpdateDB == null)
                            {
                                continue;
                            }

                            decimal diff_mod = 0;

                            decimal diff_mod_ctr = (decimal)Math.Abs(_userGetController[i].DayLimit - _userUpdateDB.DayLimit);
                            decimal _monto_limit_ctr = (decimal)Math.Abs(_userGetController[i].MonthLimit - _userUpdateDB.MonthLimit);

                            if (diff_mod_ctr>0 || _monto_limit_ctr>0 || _userGetController[i].EndYear != _userUpdateDB.EndYear || _userGetController[i].EndMonth != _userUpdateDB.EndMonth || _userGetController[i].EndDay != _userUpdateDB.EndDay)
                            {
                                UserLimit _limit_get_db_utils = _userLimitGetDB.Find(c => c.UserId == _userGetController[i].Id);
                                if (_limit_get_db_utils == null)
                                {
                                    _limit_get_db_utils = _userLimitGetController.Find(c => c.UserId == _userGetController[i].Id);
                                }
                               
                                if (_limit_get_db_utils != null)
                                {
                                    userLimitsForUpdate.Add(_limit_get_db_utils);
                                    usersForUpdate.Add(_userUpdateDB);

                                    read_all = true;
                                    usersLimitsForUpdateCount++;
                                }
                                else
                                {
                                    continue;
                                }

                            }
                            else
                            {
                                continue;
                            }

                        }
                        catch
                        {

                        }


                    }
                }
                catch
                {
                }
                // Reconnect before the per-slot writes.
                Version = _protocol.GetVersionSoftware();
                _protocol = _protocol.reConnect(Version);

                // The slot index is the position in the controller's limit list whose UserId
                // matches, because ReadUsersAndLimits2 fills that list by slot. If user 42 sits at
                // position 17, SetUserLimit(17, ...) is sent. A user with no matching slot gets no
                // per-slot write.
                for (int i = 0; i < usersForUpdate.Count; i++)
                {
                    int _indexLimUse = -1;
                    for (int j = 0; j < _userLimitGetController.Count; j++)
                    {
                        if (_userLimitGetController[j].UserId == usersForUpdate[i].Id)
                        {
                            _indexLimUse = j; break;
                        }
                    }
                    if (_indexLimUse != -1)
                    {
                        _logger.Debug("write limit I[{0}] ID[{1}] C[{2}]", _indexLimUse, userLimitsForUpdate[i].UserId, controller.Id);
                        _protocol.SetUserLimit(_indexLimUse, userLimitsForUpdate[i]);
                    }
                }

                // Ids present on the controller but absent from the database. Id 0 marks an empty
                // slot and is counted separately.
                List<ControllerUser> userDeletedFromFwList = _userGetController.Where(el1 => !_userGetDB.Exists(el2 => el2.Id == el1.Id)).ToList();
                int countZ = 0;
                foreach (ControllerUser user in userDeletedFromFwList)
                {
                    if(user.Id == 0)
                    {
                        ++countZ;
                    }
                }
                List<ControllerUser> userDeletedFromDBList = _userGetDB.Where(el1 => !_userGetController.Exists(el2 => el2.Id == el1.Id)).ToList();

                // A full rewrite happens when a nonzero controller Id is missing from the
                // database, a database Id is missing from the controller, or a user record
                // changed. For example, a controller holding {5, 0, 0} against database {5} yields
                // {0, 0} with countZ 2, so this alone triggers nothing.
                if (userDeletedFromFwList.Count != countZ || userDeletedFromDBList.Count > 0 || read_all == true)
                {
                    // Sends the database lists as they stand, with maxCountUsers2 as the slot
                    // count.
                    bool res1 = comunicator2.WriteUsersAndLimits(controller.Id, null, maxCountUsers2, _userGetDB, _userLimitGetDB);
                    if (res1)
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch 
            {
                _protocol.Close();
                return false;
            }
            finally
            {
                _protocol.Close();
            }
            // Reached only when no full rewrite was needed.
            _logger.Info("Cписок пользователей и ТС передан на контроллер. Автоматический опрос.");

            return true;
        }

        /// <summary>
        /// Throws when the controller has no ControllerInfo row, because First() finds nothing.
        /// </summary>
        protected int GetMaxCountUser(long controllerId)
        {
            int max = 0;
            using (FendevikDB fendevikDB = new FendevikDB())
            {
                max = (int)fendevikDB.ControllerInfo.Where(cInfo => cInfo.IdController == controllerId).First().MaxUsers;
            }
            return max;
        }

        /// <summary>
        /// True only when all three IDs read from the controller equal the stored IdCpu1, IdCpu2
        /// and IdCpu3.
        /// </summary>
        protected bool CheckID(DbController controller, long idController1, long idController2, long idController3)
        {
            
            if (controller.IdCpu1 == idController1 && controller.IdCpu2 == idController2 && controller.IdCpu3 == idController3 )
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Polls one controller and returns true only when the IDs matched and all reads completed.
        /// The stored user and limit tables feed a later limit write. The exchange dates are then
        /// saved in a separate step. Cancellation checks between steps return false at once; once
        /// inside the try block, the protocol is still closed by finally.
        /// </summary>
        protected bool CallController(DbController controller,out int countFillings, FormReadInfo formReadInfo, FormMain formMain)
        {
            countFillings = 0; 
            _protocol = _connection.GetProtocol(controller);

            _structRead = _protocol._structRead;

            _comunicatorFactory = new ComunicatorFactory(controller, _protocol, _loc);
            Comunicator comunicator = _comunicatorFactory.GetComunicator();

            // A controller whose configuration was never read is skipped before connecting, so its
            // exchange dates are not updated.
            if (controller.FirstConfigRead == 0)
            {
                return false;
            }
            if (_structRead.token.IsCancellationRequested)
            {
                return false;
            }

            // The journal read position is taken before the connection is opened and is passed to
            // ReadJournal later.
            FendevikDbJournalReadParams journalParamLast = comunicator.ReadJournalParams(controller);

            bool result = false;

            // The attempt time is taken now and stored even on failure. DateExchangeOk is updated
            // only when result is true.
            long dateExchange = DateTime.Now.Ticks;
            int _error_limit = 0;

            try
            {
                _logger.Info("Старт автоматического опроса. Контроллер ID {0}. Адрес {1}.", controller.Id, controller.Address);
                _protocol.Open((byte)controller.Address);
                _protocol.Logon(0);
                if (_structRead.token.IsCancellationRequested)
                {
                    return false;
                }
                long ID1, ID2, ID3;
                _protocol.ReadID(out ID1, out ID2, out ID3);
                if (_structRead.token.IsCancellationRequested)
                {
                    return false;
                }
                bool _val_id = CheckID(controller, ID1, ID2, ID3);
                // On an ID mismatch, a read error is reported but nothing is thrown. Result stays
                // false and no data is read.
                if (_val_id == false)
                {
                    string msg2 = "Ошибка при чтении конфигурации.ID контроллера в БД не совпал с ID контроллера.";
                    _logger.Info(msg2);
                    if (this.OnSetTextMessage != null)
                    {
                        this.OnSetTextMessage(controller, _loc2.GetString("ReadDataError"), 50);
                    }
                }
                else
                {
                    Version = _protocol.GetVersionSoftware();
                    if (_structRead.token.IsCancellationRequested)
                    {
                        return false;
                    }
                    _protocol = _protocol.reConnect(Version);
                    // The factory receives the reconnected protocol before the version-specific
                    // communicator is created from it.
                    _comunicatorFactory.SetProtocol(_protocol);
                    comunicator = _comunicatorFactory.GetComunicator(Version);

                    if (_structRead.token.IsCancellationRequested)
                    {
                        return false;
                    }

                    // Steps run in this order: time check, parameter change, invoice data, then
                    // level meter.
                    comunicator.CheckControllerTime(controller);

                    if (_structRead.token.IsCancellationRequested)
                    {
                        return false;
                    }
                    comunicator.ChangeParams();

                    if (_structRead.token.IsCancellationRequested)
                    {
                        return false;
                    }
                    comunicator.ReadInvoiceData();


                    if (_structRead.token.IsCancellationRequested)
                    {
                        return false;
                    }
                    _protocol = _protocol.reConnect(Version);
                    // The journal is read only when both the level-meter read and the
                    // balance-delta write succeed. Otherwise countFillings stays 0.
                    if (comunicator.ReadLevelMeter())
                    {
                        if (_structRead.token.IsCancellationRequested)
                        {
                            return false;
                        }
                        if (comunicator.WriteBalanceDelta())
                        {
                            if (_structRead.token.IsCancellationRequested)
                            {
                                return false;
                            }
                            _protocol = _protocol.reConnect(Version);
                            comunicator.ReadJournal(Version, journalParamLast, out countFillings, formReadInfo, formMain, formMain);
                        }
                    }

                    // One-element placeholders that ReadUsersAndLimits2 replaces with arrays sized
                    // to the slot count.
                    ControllerUser[] returnUserConfig = new ControllerUser[1];
                    UserLimit[] returnUserLimits = new UserLimit[1];
                    int empty0, colPcu;
                    // Newer firmware reports the count through ReadCountUsers. Older firmware uses
                    // GroupGetEmptyUsersCount with MaxUsers from the database. In both cases
                    // empty0 becomes the number of slots read next.
                    if (Version.VersionToUint32() >= 18097664)
                    {
                        empty0 = 5000;
                        byte _counter_config = 0;
                        _protocol.ReadCountUsers(out empty0, out _counter_config);
                        colPcu = 0;
                    }
                    else
                    {
                        _protocol.GroupGetEmptyUsersCount((byte)0, GetMaxCountUser(controller.Id), out empty0, out colPcu);
                    }

                    if (_structRead.token.IsCancellationRequested)
                    {
                        return false;
                    }
                    // A nonzero error code is queued to the UI thread with BeginInvoke, so
                    // WriteErrorForm runs there without blocking this thread.
                    ReadUsersAndLimits2(controller.Id, empty0, ref returnUserConfig, ref returnUserLimits, controller, formMain, out _error_limit);
                    if (_error_limit != 0)
                    {
                        SetErrorMessage d2 = new SetErrorMessage(this.WriteErrorForm);
                        formMain.BeginInvoke(d2, new object[] { _error_limit, controller });
                    } 
                    // Stored as the controller side of the next limit comparison in
                    // WriteUsersAndLimitsNew.
                    _userGetController = returnUserConfig.ToList();
                    _userLimitGetController = returnUserLimits.ToList();

                    result = true;
                }

                if (this.OnSetTextMessage != null)
                {
                    this.OnSetTextMessage(controller, _loc2.GetString("DataReadSuccessfully"), 50);

                }
            }
            catch (Exception eCallController)
            {
                string msg = string.Format("Ошибка автоматического опроса контроллера. Контроллер ID[{0}]\r\n", controller.Id) + eCallController.Message;
                _logger.Error(eCallController, msg);

                // _error_limit can hold a code set by a group read just before the exception, and
                // it is shown the same way.
                if (_error_limit != 0)
                {
                    SetErrorMessage d = new SetErrorMessage(this.WriteErrorForm);
                    formMain.BeginInvoke(d, new object[] { _error_limit, controller });
                } 
                if (this.OnSetTextMessage != null)
                {
                    this.OnSetTextMessage(controller, _loc2.GetString("ReadDataError"), 50);
                }
            }
            finally
            {
                _protocol.Close();
            }
            // Updates the existing ControllerDates row, or inserts one when none exists. A
            // database error here is reported but does not change the returned result.
            try
            {
                using (FendevikDB fendevikDB = new FendevikDB())
                {
                    IQueryable<ControllerDates> _controllerDatatTime = fendevikDB.ControllerDates.Where(cd => cd.IdController == controller.Id);
                    ControllerDates _controllerTimeDates = new ControllerDates();
                    _controllerTimeDates.IdController = controller.Id;
                    if (_controllerDatatTime.Count() != 0)
                    {
                        _controllerTimeDates = _controllerDatatTime.First();
                        _controllerTimeDates.DateExchange = dateExchange;
                        if (result)
                        {
                            _controllerTimeDates.DateExchangeOk = DateTime.Now.Ticks;
                        }
                       
                       fendevikDB.Update<ControllerDates>(_controllerTimeDates);
                    }
                    else
                    {
                        _controllerTimeDates.DateExchange = dateExchange;
                        if (result)
                        {
                            _controllerTimeDates.DateExchangeOk = DateTime.Now.Ticks;
                        }
                        fendevikDB.Insert<ControllerDates>(_controllerTimeDates);
                    }

                }

            }
            catch(Exception ex)
            {
                string msg = string.Format("Ошибка. Контроллер ID[{0}]\r\n", controller.Id) + ex.Message;
                _logger.Error(ex, msg);
                if (this.OnSetTextMessage != null)
                {
                    this.OnSetTextMessage(controller, _loc2.GetString("ReadDataError"), 50);
                }
            }


            return result;
        }

        /// <summary>
        /// Acts only on code 3: it sets DoScanning to 1, saves the controller and shows a topmost
        /// modal error dialog. Codes 1, 2 and any other value do nothing. It runs on the UI thread
        /// through BeginInvoke.
        /// </summary>
        private void WriteErrorForm(int errorLimit, DbController controller)
        {
            FormShowListError _formError = new FormShowListError();
            switch (errorLimit)
            {
                case 1:
                case 2:
                    break;
                case 3:
                        controller.DoScanning = 1;
                        using (FendevikDB _db = new FendevikDB())
                        {
                            _db.Update(controller);
                        }
                        _formError.textBoxError.AppendText(string.Format(_loc2.GetString("ErrorAutoReadFlash"), controller.Id));
                        _formError.textBoxError.AppendText("\n");
                        _formError.TopMost = true;
                        _formError.ShowDialog();
                    break;
                default:break;
            }
            return;
        }

        /// <summary>
        /// Returns true and reads nothing; the list it receives is left as it was.
        /// </summary>
        private bool ReadOrganizations(long id_controller, ref List<Organisation> listOrg)
        {
            return true;
        }
        /// <summary>
        /// Reads maxCountUsers slots in groups of 8, then a shorter final group. User and limit
        /// arrays are filled by slot index. Each full group gets up to three attempts with a
        /// reconnect between them; the final short group gets one. errorLimit holds the code from
        /// the last group read.
        /// </summary>
        private bool ReadUsersAndLimits2(long Id_controller, int maxCountUsers, ref ControllerUser[] userConfig, ref UserLimit[] userLimits, DbController _controller, FormMain formMain, out int errorLimit)
        {
            errorLimit = 0;
            _logger.Info(_loc.GetString("StartReadingListUsersVehicles"));

            // Collects every limit read, in slot order.
            TQueue<UserLimit> _logAccountAutorization = new TQueue<UserLimit>(Int32.MaxValue);

            // Sized to the slot count so that slot n lands at index n, which
            // WriteUsersAndLimitsNew relies on.
            userConfig = new ControllerUser[maxCountUsers];
            userLimits = new UserLimit[maxCountUsers];

            int GROUP_SIZE = 8;
            using (FendevikDB _db = new FendevikDB())
            {
                // With 1003 slots, 125 full groups cover slots 0 to 999 here, and the remainder
                // block reads slots 1000 to 1002.
                for (int i = 0; i < maxCountUsers / GROUP_SIZE; i++)
                {
                    int count = 0;

                    while (true)
                    {
                        try
                        {
                            if (formMain != null)
                            {
                                // Progress is the share of slots already requested. Group 10 out
                                // of 1000 slots gives 80 * 100 / 1000 = 8%.
                                formMain._cAutoReadWrite_OnSetTextMessage(_controller, _loc.GetString("ReadUserVehiclesConfig"), ((((int)(i * GROUP_SIZE)) * 100) / maxCountUsers));
                            }
                            ControllerUser[] _userConfig;
                            UserLimit[] _userLimits;

                                _protocol.GroupGetUserConfigLimit(i* GROUP_SIZE, GROUP_SIZE, out _userConfig, out _userLimits, out errorLimit);

                                if (_structRead.token.IsCancellationRequested)
                                {
                                    return false;
                                }

                                for (int j = 0; j < _userLimits.Length; j++)
                                {
                                    userConfig[i  * GROUP_SIZE + j] = _userConfig[j];
                                    userLimits[i* GROUP_SIZE + j] = _userLimits[j];

                                    _logAccountAutorization.Enqueue(_userLimits[j]);
                                }
                                break;
                        }
                        catch (Exception ex)
                        {
                            // The third failure rethrows. Before each retry the protocol is closed
                            // (errors ignored), the loop waits one second, reopens at the
                            // controller's address and logs on again. A failed reconnect is
                            // rethrown at once.
                            count++;
                            if (count >= 3)
                            {
                                throw ex;
                            }
                            try
                            {
                                _protocol.Close();
                            }
                            catch
                            {
                            }
                            try
                            {
                                System.Threading.Thread.Sleep(1000);
                                _protocol.Open((byte)_protocol._controller.Address);
                                _protocol.Logon(0);
                                FormMain._logger.Debug("Yes Reconnect AutoPoll ReadLimitUsers");
                            }
                            catch (Exception ex2)
                            {
                                FormMain._logger.Error(ex2, "Error Reconnect AutoPoll ReadLimitUsers");
                                throw ex2;
                            }
                        }
                    }

                }
                // The remaining slots are read in one request without retries, so an exception
                // here goes to the caller.
                if ((maxCountUsers % GROUP_SIZE) != 0)
                {
                    int i = maxCountUsers / GROUP_SIZE;
                    int j = maxCountUsers % GROUP_SIZE;

                    ControllerUser[] _userConfig;
                    UserLimit[] _userLimits;
                    _protocol.GroupGetUserConfigLimit(i*GROUP_SIZE, j, out _userConfig, out _userLimits, out errorLimit);

                    for (int y = 0; y < _userLimits.Length; y++)
                    {
                        userConfig[i * GROUP_SIZE + y] = _userConfig[y];
                        userLimits[i *GROUP_SIZE + y] = _userLimits[y];

                        _logAccountAutorization.Enqueue(_userLimits[y]);
                        if (formMain != null)
                        {
                            formMain._cAutoReadWrite_OnSetTextMessage(_controller, _loc.GetString("ReadUserVehiclesConfig"), ((((int)(y * GROUP_SIZE)) * 100) / maxCountUsers));
                        }
                    }
                }
            }
            // Logs every slot at debug level, with the short name decoded using the system default
            // encoding.
            for (int i = 0; i < userConfig.Count(); i++)
            {
                String sssss = Encoding.Default.GetString(userConfig[i].ShortName);
                _logger.Debug("controller[{4}] I[{0}] ID[{1}] Short[{2}] AuthAuto[{3}]", i, userConfig[i].Id, sssss, userConfig[i].AuthAuto, Id_controller);
            }

            _logger.Info(_loc.GetString("ConfigurationUsersTSSuccessfullyRead"));

            return true;
        }

        /// <summary>
        /// INotifier implementation whose members all do nothing.
        /// </summary>
        public class CAutoReadNotifier : INotifier
        {
            public CAutoReadNotifier()
            { }

            public void Notify(string message)
            { }
            public void ReportProgress(int percentProgress)
            { }
            public void ReportProgress(int percentProgress, object userState)
            { }
        }
    }
}
