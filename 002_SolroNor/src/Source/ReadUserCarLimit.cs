/*
 * Reads per-user and per-vehicle limit records from a controller and writes them to the local
 * database. The reading loop runs on the caller's thread, reports progress and checks for
 * cancellation through the BackgroundWorker, and hands each record through a TQueue to a separate
 * save task. A record whose UserId has the top bit 0x80000000 set is treated as a vehicle,
 * otherwise as a user. ReadUserCarLimitOld fetches one record per index; ReadUserCarLimitNew
 * either lets a communicator do the whole read or fetches groups of 20 through
 * ReadGroupGetUserLimit. The save task stops only after readDone is set with Volatile.Write and
 * the queue gives nothing more.
 */
using SolroNor.Data;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;
using SolroNor.Source.Comunicator;
using SolroNor.Source.Utils;
using BLToolkit.Data.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DbFendevikDbCarsLimit = SolroNor.Data.FendevikDbCarsLimit;
using DbFendevikDbCarsLimit2 = SolroNor.Data.FendevikDbCarsLimit2;

namespace SolroNor.Source
{
    /// <summary>
    /// Holds the dependencies of one limit read and exposes two read paths plus the save methods
    /// they feed.
    /// </summary>
    public class ReadUserCarLimit
    {
        private NLog.Logger _logger;
        private ResourceManager _locDialogs;
        private ResourceManager _locErrors;
        /// <summary>
        /// Owner handed to CenterWinDialog for every message box shown here.
        /// </summary>
        private FormReadInfo _formReadInfo;
        
        /// <summary>
        /// Selects both the read path in ReadUserCarLimitNew and the communicator the factory
        /// returns.
        /// </summary>
        ControllerSoftwareVersion _version;
        /// <summary>
        /// Supplies the controller Id used in database queries, the single and group limit reads,
        /// and the cancellation token that every Save method checks before writing.
        /// </summary>
        FendevikProtocol _protocol;
        /// <summary>
        /// Polled for CancellationPending between reads and given a percentage plus a localized
        /// message as progress.
        /// </summary>
        BackgroundWorker _worker;

        /// <summary>
        /// Only stores the arguments; nothing is checked for null here.
        /// </summary>
        public ReadUserCarLimit(NLog.Logger logger, ResourceManager locDialogs, ResourceManager locErrors,
            FormReadInfo formReadInfo, ControllerSoftwareVersion version,
            FendevikProtocol protocol, BackgroundWorker worker)
        {
            _logger = logger;
            _locDialogs = locDialogs;
            _locErrors = locErrors;
            _formReadInfo = formReadInfo;
            _version = version;
            _protocol = protocol;
            _worker = worker;
        }
        /// <summary>
        /// Reads indexes 0 to MaxUsers - 1 one at a time and queues each record for the save task.
        /// Returns true when the loop ends or is cancelled and false after the settings warning.
        /// After any other exception it returns res, which the save task also writes, and the task
        /// is not awaited.
        /// </summary>
        public bool ReadUserCarLimitOld()
        {
            bool res = false;
            bool readDone = false;
            Notify += ReadUserCarLimit_Notify;
            SemaphoreSlim semaphore = new SemaphoreSlim(0, 1);
            // Carries records from the reading loop below to the save task.
            TQueue<UserLimit> queueLimits = new TQueue<UserLimit>(int.MaxValue);

            using (var db = new FendevikDB())
            {
                try
                {
                    // First throws when no ControllerInfo row matches the controller Id; the
                    // general catch below handles that.
                    long usersCount = db.ControllerInfo.Where(cInfo => cInfo.IdController == _protocol._controller.Id).First().MaxUsers;

                    // Consumer loop: it takes records until a Dequeue yields null after readDone
                    // is set, so records still queued when reading ends are saved first.
                    Task saveTask = Task.Factory.StartNew(() =>
                    {
                        while (true)
                        {
                            UserLimit userLimit;
                            queueLimits.Dequeue(out userLimit, 100);
                            //Предыдущая задача еще выполняется.

                            // The task exits only when the queue gave nothing and reading has
                            // finished. An empty dequeue alone does not end the loop.
                            if (userLimit == null && Volatile.Read(ref readDone))
                                break;

                            if (userLimit != null)
                            {
                                // Records with UserId 0 are dropped without touching the database.
                                if (userLimit.UserId == 0)
                                    continue;
                                // Example: 0x80000005 goes to SaveCarLimitsOld, which clears the
                                // bit and stores it as vehicle 5; 0x00000005 goes to
                                // SaveUserLimitsOld as user 5.
                                if ((userLimit.UserId & 0x80000000) == 0)
                                    res = SaveUserLimitsOld(userLimit);
                                else
                                    res = SaveCarLimitsOld(userLimit);
                            }
                        }
                    });

                    for (int i = 0; i < usersCount; i++)
                    {
                        // A cancel leaves the loop through break, so readDone is still set below
                        // and already queued records still get saved.
                        if (_worker.CancellationPending)
                        {
                            _logger.Info(FormReadInfo._loc.GetString("ReadingUserLimitsInterrupted"));
                            break;
                        }

                        String message = String.Format(FormReadInfo._loc.GetString("ReadLimitsUsersVehicles") + " ({0} " + FormReadInfo._loc.GetString("from") + " {1})", i + 1, usersCount);
                        // Multiplying before dividing keeps integer precision: i = 4, usersCount =
                        // 10 gives 5 * 100 / 10 = 50.
                        _worker.ReportProgress((int)((i + 1) * 100 / usersCount), message);

                        UserLimit userLimit = new UserLimit();

                        // An out argument must be assigned by the callee, so the UserLimit created
                        // above is always replaced.
                        _protocol.GetUserLimit(i, out userLimit);

                        queueLimits.Enqueue(userLimit);
                    }

                    // Written only after the last Enqueue, so the save task cannot stop while
                    // reads are still coming.
                    Volatile.Write(ref readDone, true);
                    res = true;
                }
                catch (FormReadInfo.SettingsProgramsNo)
                {
                    // A SettingsProgramsNo raised during the read shows a warning instead of an
                    // error and makes the method return false.
                    using (var winWrapper = new CenterWinDialog(_formReadInfo))
                        MessageBox.Show(FormReadInfo._loc2.GetString("SettingsProgramNo"),
                            FormReadInfo._loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                catch (Exception ex)
                {
                    // Lets the save task leave its loop once it has drained what was queued before
                    // the failure.
                    Volatile.Write(ref readDone, true);
                    db.RollbackTransaction();
                    string message = FormReadInfo._loc.GetString("LimitDataAddError") + "\r\n" + ex.Message;
                    _logger.Error(ex, message);

                    using (var winWrapper = new CenterWinDialog(_formReadInfo))
                        MessageBox.Show(message, FormReadInfo._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                return res;
            }
        }
        /// <summary>
        /// Returns false only when the empty-cell count fails; every other outcome, including a
        /// caught exception, returns true. Exceptions from GetComunicator reach the caller.
        /// </summary>
        public bool ReadUserCarLimitNew(ComunicatorFactory _comunicatorFactory)
        {
            bool res = true;
            bool readDone = false;
            Notify += ReadUserCarLimit_Notify;
            SemaphoreSlim semaphore = new SemaphoreSlim(0, 1);
            TQueue<UserLimit> queueLimits = new TQueue<UserLimit>(int.MaxValue);
            // The communicator is chosen from _version before either branch runs.
            var comunicator = _comunicatorFactory.GetComunicator(_version);

            // At 0x01140000 and above the communicator reads and stores the limits itself, with
            // progress through a FormReadNotifier; this branch returns true whether ReadUserLimits
            // succeeds or not.
            if (_version.VersionToUint32() >= 0x01140000)
            {
                List<UserLimit> limitsList = new List<UserLimit>();
                if (!comunicator.ReadUserLimits(new FormReadInfo.FormReadNotifier(_formReadInfo)))
                    return true;
            }
            else
            {
                using (var db = new FendevikDB())
                {
                    try
                    {
                        // The query is deferred; First on the next line throws if no row matches,
                        // and the catch below handles it.
                        var controllerInfo = db.ControllerInfo.Where(cInfo => cInfo.IdController == _protocol._controller.Id);
                        int userFromCnt = comunicator.GetMaxCountUsers((Int32)controllerInfo.First().MaxUsers);
                        UserLimit[] userLimits = new UserLimit[userFromCnt];

                        // Batch size, passed as the second argument of ReadGroupGetUserLimit.
                        int usersToReadCount = 20;      // Количество пользователей для чтения

                        long usersCount = userFromCnt;

                        // Контроллер начиная v.17.x.x.x
                        if (_version.VersionToUint32() >= 17432576)
                        {
                            // Threshold 17432576 is below 0x01140000, so this count runs for
                            // versions from the first value up to the second.
                            int beginEmpty, countEmpty;
                            if (!FendevikComunicator.CountEmptyUserConfigs(_protocol, _logger, userFromCnt,
                                out beginEmpty, out countEmpty))
                                return false;

                            _logger.Info(FormReadInfo._loc.GetString("Free") + " {0}" + FormReadInfo._loc.GetString("UserCellsStarting") + " {1}.", countEmpty, beginEmpty);
                            // Example: userFromCnt 1000, countEmpty 300, beginEmpty 700 gives 700
                            // records read from index 0; countEmpty 0 or beginEmpty -1 keeps all
                            // 1000.
                            usersCount = countEmpty > 0 && beginEmpty >= 0 ? userFromCnt - countEmpty : userFromCnt;
                        }

                        //Задержка запуск потока чтения 
                        ReadUserCarLimit_Notify(true, semaphore);

                        // Same consumer loop as in ReadUserCarLimitOld, but it saves to the
                        // second-generation limit tables through SaveUserLimits and SaveCarLimits.
                        // The Notify call just before it has already raised semaphore to 1, and
                        // that count is logged when the loop exits.
                        Task saveTask = Task.Factory.StartNew(() =>
                        {
                            while (true)
                            {
                                UserLimit userLimit;
                                queueLimits.Dequeue(out userLimit, 100);
                                //Предыдущая задача еще выполняется.

                                if (userLimit == null && Volatile.Read(ref readDone))
                                {
                                    _logger.Info($"Контроллер: {_protocol._controller.Id} Выход из Потока сохранения лимитов. Семафор. Количество: {semaphore.CurrentCount}");
                                    break;
                                }

                                if (userLimit != null)
                                {
                                    if (userLimit.UserId == 0)
                                        continue;
                                    if ((userLimit.UserId & 0x80000000) == 0)
                                        res = SaveUserLimits(userLimit);
                                    else
                                        res = SaveCarLimits(userLimit);
                                }
                            }
                        });
                        // First argument is the total to read, second the batch size; the value
                        // stored in res here is replaced by the assignment after the catch.
                        res = ReadGroupGetUserLimit(usersCount, usersToReadCount, queueLimits);
                        // Set after ReadGroupGetUserLimit returns, even when it returned false, so
                        // the save task can finish.
                        Volatile.Write(ref readDone, true);
                        //Задержка запуск потока чтения 
                        ReadUserCarLimit_Notify(true, semaphore);
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the database query, the communicator or the read
                        // lands here; it is logged and shown, and the save task, if started, keeps
                        // its own loop.
                        string message = FormReadInfo._loc2.GetString("LimitDataAddError") + "\r\n" + ex.Message;
                        _logger.Error(ex, message);

                        using (var winWrapper = new CenterWinDialog(_formReadInfo))
                            MessageBox.Show(message, FormReadInfo._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // Replaces whatever res held, so this branch returns true after both success
                    // and a caught exception.
                    res = true;
                }
            }
            
            
            return res;
        }
        /// <summary>
        /// Reads usersToReadCount records in blocks of countUser and enqueues them in order.
        /// Example: 45 and 20 read 0–19 and 20–39 in the loop, then 40–44 as the remainder. Returns
        /// false on cancel or on any exception, true otherwise; 0 records reads nothing and returns
        /// true.
        /// </summary>
        protected bool ReadGroupGetUserLimit(long usersToReadCount, int countUser, TQueue<UserLimit> queueLimits)
        {
            try
            {
                // Integer division counts the full blocks only; 45 / 20 = 2.
                for (int i = 0; i < (usersToReadCount / countUser); i++)
                {
                    if (_worker.CancellationPending)
                    {
                        _logger.Info(FormReadInfo._loc.GetString("ReadingUserLimitsInterrupted"));
                        return false;
                    }

                    string message = string.Format(FormReadInfo._loc.GetString("ReadLimitsUsersVehicles") + " ({0} " + FormReadInfo._loc.GetString("from") + " {1})", i * countUser, usersToReadCount);
                    // Progress is reported before each block: for 45 records it shows 0 and then
                    // 20 * 100 / 45 = 44.
                    _worker.ReportProgress((int)(i * countUser * 100 / usersToReadCount), message);

                    UserLimit[] userLimits;

                    // Every element of the returned array is queued, including entries with UserId
                    // 0 that the save task skips.
                    _protocol.GroupGetUserLimit(i * countUser, countUser, out userLimits);

                    for (int j0 = 0; j0 < userLimits.Length; j0++)
                    {
                        queueLimits.Enqueue(userLimits[j0]);
                    }
                }

                // Reads the leftover records that do not fill a whole block.
                if ((usersToReadCount % countUser) != 0)
                {
                    long div = usersToReadCount / countUser;
                    long ost = usersToReadCount % countUser;
                    string message = string.Format(FormReadInfo._loc.GetString("ReadLimitsUsersVehicles") + " ({0} " + FormReadInfo._loc.GetString("from") + " {1})", div * countUser, usersToReadCount);
                    // The +1 makes the last step show 4100 / 45 = 91 for 45 records, while the
                    // message shows 40.
                    _worker.ReportProgress((int)((div * countUser + 1) * 100 / usersToReadCount), message);

                    UserLimit[] userLimits;
                    // Both values are cast to int because the protocol takes int start and count.
                    _protocol.GroupGetUserLimit((int)(div * countUser), (int)ost, out userLimits);

                    for (int j0 = 0; j0 < userLimits.Length; j0++)
                    {
                        queueLimits.Enqueue(userLimits[j0]);
                    }
                }

                _logger.Info(FormReadInfo._loc.GetString("ReadingUserLimitsCompleted"));
                return true;
            }
            catch (Exception ex)
            {
                // Also reached when countUser is 0, since the long division above throws
                // DivideByZeroException.
                string message = "Ошибка при чтении лимитов. ";
                MessageError(message, ex);

                return false;
            }
        }
        /// <summary>
        /// Writes one user's limit to UsersLimit2. Returns false on cancellation or on a caught
        /// exception, otherwise true, including when nothing was written.
        /// </summary>
        protected bool SaveUserLimits(UserLimit userLimit)
        {
            //Задача была отмененна
            if (_protocol._structRead.token.IsCancellationRequested)
            {
                return false;
            }
            try
            {
                using (var db = new FendevikDB())
                {

                    // Both queries are deferred and run at their Count calls below.
                    var usersFind = db.Users.Where(user => user.Id == userLimit.UserId && user.IsDeleted == 0);
                    var users = db.Users.Where(user => user.Id == userLimit.UserId);

                    // An Id unknown to Users is only logged and the method still returns true.
                    if (users.Count() == 0)
                    {
                        string message = string.Format("Пользователь с ID[{0}] не найден (чтение лимита).", userLimit.UserId);
                        _logger.Error(message);
                    }
                    else if (usersFind.Count() == 0)
                    {
                        // Reached only when rows with this Id exist and none has IsDeleted == 0; a
                        // user that exists with IsDeleted == 0 matches neither branch, so nothing
                        // is written.
                        var limits = db.UsersLimit2.Where(ulimit => ulimit.IdUser == userLimit.UserId);
                        bool insertRez = true;
                        if (limits.Count() != 0)
                        {
                            // A nonzero LimitChanged on the first stored row keeps the local row
                            // and skips the insert.
                            if (limits.First().LimitChanged != 0)
                            {
                                insertRez = false;
                            }
                        }
                        if (insertRez)
                        {
                            var users2 = db.Users.Where(limits => limits.Id == userLimit.UserId);
                            {
                                // Removes every UsersLimit2 row for this user so that after the
                                // insert only the row from this read remains.
                                var deleted = db.UsersLimit2.Where(UsersLimit => UsersLimit.IdUser == userLimit.UserId).Delete();
                                DbFendevikDbUsersLimit2 entityPerson2 = new DbFendevikDbUsersLimit2();

                                entityPerson2.IdUser = userLimit.UserId;
                                entityPerson2.LimitDay = userLimit.DayLimit;
                                entityPerson2.LimitMonth = userLimit.MonthLimit;
                                entityPerson2.DateLastFilling = userLimit.DateLastFilling.Ticks;
                                entityPerson2.DateRead = DateTime.Now.Ticks;
                                // TypeLimit comes from the controller record, while the kg test
                                // below uses the type stored on the Users row.
                                entityPerson2.TypeLimit = userLimit.TypeLimit;
                                entityPerson2.AbsolutLimit = userLimit.AbsolutLimit;
                                // With kg limits the absolute limit is taken from the day limit
                                // instead of AbsolutLimit.
                                if (users2.First().TypeLimit == (int)LimitType.LimitType_kg)
                                {
                                    entityPerson2.AbsolutLimit = userLimit.DayLimit;
                                }
                                db.Insert(entityPerson2);
                            }
                        }
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                string message = "Ошибка при сохранении лимитов пользователей. ";
                MessageError(message, ex);
                return false;
            }
        }


        /// <summary>
        /// Applies the same rules as SaveCarLimits but rethrows exceptions to the caller instead of
        /// showing a message. The FendevikDB is created before the cancellation check.
        /// </summary>
        public bool SaveCarLimitsAutoReadController(UserLimit userLimit)
        {
            try
            {
                using (var db = new FendevikDB())
                {
                    ////Задача была отмененна
                    if (_protocol._structRead.token.IsCancellationRequested)
                    {
                        return false;
                    }

                    // Clears the vehicle flag on the caller's object, so the caller sees the
                    // masked Id afterwards; 0x80000007 becomes 7.
                    userLimit.UserId &= 0x7FFFFFFF;

                    var carsFind = db.Cars.Where(car => car.Id == userLimit.UserId && car.IsDeleted == 0);
                    var cars = db.Cars.Where(car => car.Id == userLimit.UserId);

                    // An Id unknown to Cars is only logged and the method returns true.
                    if (cars.Count() == 0)
                    {
                        string message = string.Format(FormReadInfo._loc.GetString("VehicleWith") + " ID[{0}]" + FormReadInfo._loc.GetString("NotFoundReadingLimit"), userLimit.UserId);
                        _logger.Error(message);
                    }
                    else if (carsFind.Count() == 0)
                    {
                        // Reached only when cars with this Id exist and none has IsDeleted == 0.
                        var limits = db.CarsLimit2.Where(ulimit => ulimit.IdCar == userLimit.UserId);
                        bool insertRez = true;
                        if (limits.Count() != 0)
                        {
                            // A nonzero LimitChanged on the first stored row leaves the local
                            // limit in place.
                            if (limits.First().LimitChanged != 0)
                            {
                                insertRez = false;
                            }
                        }
                        if (insertRez)
                        {
                            var cars2 = db.Cars.Where(Carlimits => Carlimits.Id == userLimit.UserId);
                            {
                                // Replaces all CarsLimit2 rows for the vehicle; unlike the user
                                // save, TypeLimit is not copied.
                                var deleted = db.CarsLimit2.Where(CarLimit => CarLimit.IdCar == userLimit.UserId).Delete();

                                DbFendevikDbCarsLimit2 entityCar2 = new DbFendevikDbCarsLimit2();

                                entityCar2.IdCar = userLimit.UserId;
                                entityCar2.LimitDay = userLimit.DayLimit;
                                entityCar2.LimitMonth = userLimit.MonthLimit;
                                entityCar2.DateLastFilling = userLimit.DateLastFilling.Ticks;
                                entityCar2.DateRead = DateTime.Now.Ticks;
                                entityCar2.AbsolutLimit = userLimit.AbsolutLimit;

                                // Kg vehicles store the day limit as AbsolutLimit.
                                if (cars2.First().TypeLimit == (int)LimitType.LimitType_kg)
                                {
                                    entityCar2.AbsolutLimit = userLimit.DayLimit;
                                }

                                db.Insert<DbFendevikDbCarsLimit2>(entityCar2);
                            }

                        }

                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // The exception propagates to the caller.
                throw ex;
            }
        }

        /// <summary>
        /// Applies the same rules as SaveUserLimits, including the LimitChanged check and the kg
        /// rule, but rethrows exceptions to the caller instead of showing a message.
        /// </summary>
        public bool SaveUserLimitsAutoReadController(UserLimit userLimit)
        {
            //Задача была отмененна
            if (_protocol._structRead.token.IsCancellationRequested)
            {
                return false;
            }
            try
            {
                using (var db = new FendevikDB())
                {

                    // Both queries are deferred and run at their Count calls below.
                    var usersFind = db.Users.Where(user => user.Id == userLimit.UserId && user.IsDeleted == 0);
                    var users = db.Users.Where(user => user.Id == userLimit.UserId);

                    if (users.Count() == 0)
                    {
                        string message = string.Format("Пользователь с ID[{0}] не найден (чтение лимита).", userLimit.UserId);
                        _logger.Error(message);
                    }
                    else if (usersFind.Count() == 0)
                    {
                        // Reached only when users with this Id exist and none has IsDeleted == 0.
                        var limits = db.UsersLimit2.Where(ulimit => ulimit.IdUser == userLimit.UserId);
                        bool insertRez = true;
                        if (limits.Count() != 0)
                        {
                            if (limits.First().LimitChanged != 0)
                            {
                                insertRez = false;
                            }
                        }
                        if (insertRez)
                        {
                            var users2 = db.Users.Where(limits => limits.Id == userLimit.UserId);
                            {
                                // Removes all UsersLimit2 rows for the user before inserting the
                                // new one.
                                var deleted = db.UsersLimit2.Where(UsersLimit => UsersLimit.IdUser == userLimit.UserId).Delete();
                                DbFendevikDbUsersLimit2 entityPerson2 = new DbFendevikDbUsersLimit2();

                                entityPerson2.IdUser = userLimit.UserId;
                                entityPerson2.LimitDay = userLimit.DayLimit;
                                entityPerson2.LimitMonth = userLimit.MonthLimit;
                                entityPerson2.DateLastFilling = userLimit.DateLastFilling.Ticks;
                                entityPerson2.DateRead = DateTime.Now.Ticks;
                                entityPerson2.TypeLimit = userLimit.TypeLimit;
                                entityPerson2.AbsolutLimit = userLimit.AbsolutLimit;
                                // The kg test reads the type stored on the Users row, not the one
                                // from the controller record.
                                if (users2.First().TypeLimit == (int)LimitType.LimitType_kg)
                                {
                                    entityPerson2.AbsolutLimit = userLimit.DayLimit;
                                }
                                db.Insert(entityPerson2);
                            }
                        }
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // The exception propagates to the caller.
                throw ex;
            }
        }
        /// <summary>
        /// Vehicle save used by ReadUserCarLimitNew's save task for records with the top bit set.
        /// Returns false on cancellation or on a caught exception, otherwise true.
        /// </summary>
        protected bool SaveCarLimits(UserLimit userLimit)
        {
            try
            {
                using (var db = new FendevikDB())
                {
                    ////Задача была отмененна
                    if (_protocol._structRead.token.IsCancellationRequested)
                    {
                        return false;
                    }

                    // Clears the vehicle flag in place so the Id matches Cars.Id; 0x80000005
                    // becomes 5.
                    userLimit.UserId &= 0x7FFFFFFF;

                    var carsFind = db.Cars.Where(car => car.Id == userLimit.UserId && car.IsDeleted == 0);
                    var cars = db.Cars.Where(car => car.Id == userLimit.UserId);

                    // An Id unknown to Cars is only logged and the method still returns true.
                    if (cars.Count() == 0)
                    {
                        string message = string.Format(FormReadInfo._loc.GetString("VehicleWith") + " ID[{0}]" + FormReadInfo._loc.GetString("NotFoundReadingLimit"), userLimit.UserId);
                        _logger.Error(message);
                    }
                    else if (carsFind.Count() == 0)
                    {
                        // Reached only when cars with this Id exist and none has IsDeleted == 0.
                        var limits = db.CarsLimit2.Where(ulimit => ulimit.IdCar == userLimit.UserId);
                        bool insertRez = true;
                        if (limits.Count() != 0)
                        {
                            // A nonzero LimitChanged on the first stored row keeps the local
                            // limit.
                            if (limits.First().LimitChanged != 0)
                            {
                                insertRez = false;
                            }
                        }
                        if (insertRez)
                        {
                            var cars2 = db.Cars.Where(Carlimits => Carlimits.Id == userLimit.UserId);
                            {
                                // Delete-then-insert leaves one CarsLimit2 row for the vehicle
                                // from this read.
                                var deleted = db.CarsLimit2.Where(CarLimit => CarLimit.IdCar == userLimit.UserId).Delete();

                                DbFendevikDbCarsLimit2 entityCar2 = new DbFendevikDbCarsLimit2();

                                entityCar2.IdCar = userLimit.UserId;
                                entityCar2.LimitDay = userLimit.DayLimit;
                                entityCar2.LimitMonth = userLimit.MonthLimit;
                                entityCar2.DateLastFilling = userLimit.DateLastFilling.Ticks;
                                entityCar2.DateRead = DateTime.Now.Ticks;
                                entityCar2.AbsolutLimit = userLimit.AbsolutLimit;

                                // Kg vehicles store the day limit as AbsolutLimit.
                                if (cars2.First().TypeLimit == (int)LimitType.LimitType_kg)
                                {
                                    entityCar2.AbsolutLimit = userLimit.DayLimit;
                                }

                                db.Insert<DbFendevikDbCarsLimit2>(entityCar2);
                            }

                        }

                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Shown and logged through MessageError, which here runs on the save task's
                // thread.
                string message = "Ошибка при сохранении лимитов ТС. ";
                MessageError(message, ex);
                return false;
            }
        }
        /// <summary>
        /// Writes to UsersLimit keyed by controller and user. Unlike SaveUserLimits it has no
        /// LimitChanged check and no kg rule.
        /// </summary>
        protected bool SaveUserLimitsOld(UserLimit userLimit)
        {
            try
            {
                using (var db = new FendevikDB())
                {
                    ////Задача была отмененна
                    if (_protocol._structRead.token.IsCancellationRequested)
                    {
                        return false;
                    }

                    var usersFind = db.Users.Where(user => user.Id == userLimit.UserId && user.IsDeleted == 0);
                    var users = db.Users.Where(user => user.Id == userLimit.UserId);

                    if (users.Count() == 0)
                    {
                        string message = string.Format(FormReadInfo._loc.GetString("UserWith") + " ID[{0}]" + FormReadInfo._loc.GetString("NotFoundReadingLimit"), userLimit.UserId);
                        _logger.Error(message);
                    }
                    else if (usersFind.Count() == 0)
                    {
                        // Deletes only this controller's row for the user, so rows for other
                        // controllers stay untouched.
                        var deleted = db.UsersLimit.Where(UsersLimit => UsersLimit.IdController == _protocol._controller.Id && UsersLimit.IdUser == userLimit.UserId).Delete();

                        DbFendevikDbUsersLimit entityPerson = new DbFendevikDbUsersLimit();

                        entityPerson.IdController = _protocol._controller.Id;
                        entityPerson.IdUser = userLimit.UserId;
                        entityPerson.LimitDay = userLimit.DayLimit;
                        entityPerson.LimitMonth = userLimit.MonthLimit;
                        entityPerson.DateLastFilling = userLimit.DateLastFilling.Ticks;
                        entityPerson.DateRead = DateTime.Now.Ticks;

                        db.Insert(entityPerson);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                string message = "Ошибка при сохранении лимитов пользователей. ";
                MessageError(message, ex);
                return false;
            }
        }
        /// <summary>
        /// Vehicle counterpart of SaveUserLimitsOld, writing to CarsLimit keyed by controller and
        /// vehicle.
        /// </summary>
        protected bool SaveCarLimitsOld(UserLimit userLimit)
        {
            try
            {
                using (var db = new FendevikDB())
                {
                    ////Задача была отмененна
                    if (_protocol._structRead.token.IsCancellationRequested)
                    {
                        return false;
                    }

                    // Clears the vehicle flag in place so the Id matches Cars.Id.
                    userLimit.UserId &= 0x7FFFFFFF;

                    var carsFind = db.Cars.Where(car => car.Id == userLimit.UserId && car.IsDeleted == 0);
                    var cars = db.Cars.Where(car => car.Id == userLimit.UserId);
                    
                    if (cars.Count() == 0)
                    {
                        string message = string.Format(FormReadInfo._loc.GetString("VehicleWith")+ "ID[{0}]" + FormReadInfo._loc.GetString("NotFoundReadingLimit"), userLimit.UserId);
                        _logger.Error(message);
                    }
                    else if (carsFind.Count() == 0)
                    {
                        // Deletes only this controller's row for the vehicle before inserting the
                        // new one.
                        var deleted = db.CarsLimit.Where(CarLimit => CarLimit.IdController == _protocol._controller.Id && CarLimit.IdCar == userLimit.UserId).Delete();

                        DbFendevikDbCarsLimit entityCar = new DbFendevikDbCarsLimit();

                        entityCar.IdController = _protocol._controller.Id;
                        entityCar.IdCar = userLimit.UserId;
                        entityCar.LimitDay = userLimit.DayLimit;
                        entityCar.LimitMonth = userLimit.MonthLimit;
                        entityCar.DateLastFilling = userLimit.DateLastFilling.Ticks;
                        entityCar.DateRead = DateTime.Now.Ticks;

                        db.Insert(entityCar);

                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                string message = "Ошибка при сохранении лимитов ТС. ";
                MessageError(message, ex);
                return false;
            }
        }
        /// <summary>
        /// Logs the message with the exception and shows a modal error box owned by _formReadInfo;
        /// both reading and save-task code call it.
        /// </summary>
        protected void MessageError(string message, Exception ex)
        {
            _logger.Error(message, ex);
            using (var winWrapper = new CenterWinDialog(_formReadInfo))
                MessageBox.Show(message, FormReadInfo._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        protected static bool stopRead = false;
        public static SemaphoreSlim semaphore2 = new SemaphoreSlim(0, 1);

        /// <summary>
        /// Signature matched by ReadUserCarLimit_Notify.
        /// </summary>
        protected delegate void ClickCancel(bool _stopRead, SemaphoreSlim _semaphore);
        /// <summary>
        /// Static, so handlers added by any instance share one invocation list.
        /// </summary>
        protected static event ClickCancel Notify;
        /// <summary>
        /// Raises a count-0 semaphore to 1 when asked to stop, then logs the count. In
        /// ReadUserCarLimitNew the first call raises it and the second finds it already at 1.
        /// </summary>
        protected void ReadUserCarLimit_Notify(bool _stopRead, SemaphoreSlim _semaphore)
        {
            // The semaphore's maximum is 1, and Release at count 1 would throw
            // SemaphoreFullException, so it releases only at 0.
            if (_stopRead)
                if (_semaphore.CurrentCount == 0)
                    _semaphore.Release();

            _logger.Info("Семафор. Количество:  " + _semaphore.CurrentCount.ToString());
        }
    }
}
