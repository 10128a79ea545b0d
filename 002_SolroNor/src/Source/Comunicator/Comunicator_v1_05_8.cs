/*
 * Reads each user and vehicle limit from a controller in fixed-size groups, saves them to the
 * local database, and writes users with their matched limits back to the controller, also in
 * groups. ReadUserLimits queues every limit it reads, then starts a background task that takes
 * them off the queue and sends each one, by the high bit of UserId, to SaveUserLimits_v_1_05_08 or
 * SaveCarLimits_v_1_05_08. A SemaphoreSlim shared with on_Receive holds the saving task back until
 * reading has finished. Every loop checks the protocol's cancellation token, and the save methods
 * open their own FendevikDB each time, so they don't rely on the reader's context.
 */
using SolroNor.Data;
using SolroNor.Utils.Protocol;
using NLog;
using SolroNor.Source.Notification;
using SolroNor.Source.Utils;
using BLToolkit.Data.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Resources;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace SolroNor.Source.Comunicator
{
    /// <summary>
    /// Overrides only the limit read and write paths of Comunicator_v1_05_0; every other behaviour
    /// comes from the base class.
    /// </summary>
    class Comunicator_v1_05_8 : Comunicator_v1_05_0

    {
        public Comunicator_v1_05_8(DbController controller, FendevikProtocol protocol, ResourceManager loc) : base(controller, protocol, loc)
        {
        }

        /// <summary>
        /// Returns isCancel, which is set to true only once the saving task has been started
        /// without an exception, so true means the work was launched, not that saving has finished.
        /// </summary>
        public override bool ReadUserLimits(INotifier notifier)
        {
            bool isCancel = false;
            // Starts with no permit and allows at most one, so the saving task blocks until a
            // release happens; a second Release while the count is 1 would throw
            // SemaphoreFullException.
            SemaphoreSlim semaphore = new SemaphoreSlim(0, 1);
            TQueue<UserLimit> queueLimits = new TQueue<UserLimit>(Int32.MaxValue);
            // Lets a Notify event raised with stopRead true release the semaphore that comes with
            // it; the handler stays subscribed after this method returns.
            Notify += on_Receive;
            using (var db = new FendevikDB())
            {
                try
                {
                    // читаем лимиты для всех активных пользователей заданного контроллера
                    var queryCInfo = db.ControllerInfo.Where(cInfo => cInfo.IdController == _controller.Id);

                    // First() throws if the controller has no ControllerInfo row; the catch below
                    // logs and rethrows.
                    int maxCountUsers = GetMaxCountUsers((int)queryCInfo.First().MaxUsers);

                    _logger.Info($"Начало чтения лимитов пользователей.");

                    // чтение лимитов для пользователей (по частям)
                    int countUser = 20;
                    // An empty placeholder only; the callee replaces its copy through out, so this
                    // array stays empty here.
                    UserLimit[] controllerLimits = new UserLimit[0];

                    // The returned flag is ignored; after a cancellation the save loop still runs,
                    // but each save method checks the token and returns without writing.
                    ReadGroupGetUserLimit_v_1_05_08( countUser,
                                                     queueLimits,
                                                    maxCountUsers,
                                                    notifier,
                                                     controllerLimits);


                    // Получение списка пользователей и ТС
                    var query20 = db.Users.Where(user => user.IsDeleted == 0).ToList();
                    var queryUser2 = db.Users.Select(user => user).ToList();

                    // после чтения лимитов, запись в базу
                    ReleaseSimaphore(true, semaphore);
                    //добавление в бд
                    _logger.Info($"Сохранение лимитов пользователей.");

                    // The task is not awaited, so saving can continue on a pool thread after
                    // ReadUserLimits has returned.
                    Task.Factory.StartNew(() =>
                    {
                        // Bounded by maxCountUsers, which is also the number of slots requested
                        // from the controller, so one pass per possible limit.
                        for (int i = 0; i < maxCountUsers; i++)
                        {
                            queueLimits.Dequeue(out UserLimit userLimit, 100);
                            // Each iteration waits until the semaphore is released, either by
                            // ReleaseSimaphore or by on_Receive, without taking the permit, so
                            // every queued limit is saved.
                            semaphore.AvailableWaitHandle.WaitOne();

                            // A null userLimit while the semaphore holds a permit ends the task
                            // early, before maxCountUsers passes.
                            if (userLimit == null && semaphore.CurrentCount > 0)
                            {
                                _logger.Info($"Контроллер: {_controller.Id} Выход из Потока сохранения лимитов. Семафор. Количество: {semaphore.CurrentCount}");
                                return;
                            }
                            // UserId 0 is skipped and nothing is saved for it.
                            if (userLimit.UserId != 0)
                            {
                                // The top bit marks a vehicle: 0x00000005 goes to the user path,
                                // and 0x80000005 goes to the vehicle path as car 5.
                                if ((userLimit.UserId & 0x80000000) == 0)
                                {
                                    SaveUserLimits_v_1_05_08(userLimit,
                                                             query20,
                                                            queryUser2);
                                }
                                else
                                {
                                    SaveCarLimits_v_1_05_08(userLimit);
                                }
                            }
                        }
                    });
                    // Разрешаем проверять семафор в потоке
                    _logger.Info($"Сохранение лимитов пользователей и тс завершено.");

                    // The log line above and this release both run as soon as the task has
                    // started, not when saving ends.
                    ReleaseSimaphore(true, semaphore);

                    isCancel = true;

                }
                catch (Exception ex)
                {
                    db.RollbackTransaction();

                    string message = $"Ошибка при добавлении данных о лимите.\r\n{ex.Message}";
                    _logger.Error(ex, message);
                    throw ex;
                }

                return isCancel;
            }
        }
        /// <summary>
        /// Releases only when stopping is requested and no permit is held, which keeps the count at
        /// its maximum of 1; otherwise it only logs the current count.
        /// </summary>
        private void on_Receive(bool _stopRead, SemaphoreSlim _semaphore)
        {
            if (_stopRead && _semaphore.CurrentCount == 0)
            {
                _semaphore.Release();
            }
            _logger.Info($"Семафор Чтения лимитов _Communicator_v1_05_8. Количество: {_semaphore.CurrentCount}");
        }
        /// <summary>
        /// Each group result is enqueued in order for the saving task; cancellation is checked only
        /// before each full group, so limits already queued stay in the queue.
        /// </summary>
        protected bool ReadGroupGetUserLimit_v_1_05_08(int countUser,
                                               TQueue<UserLimit> queueLimits,
                                                int maxCountUsers,
                                                INotifier notifier,
                                                UserLimit[] controllerLimits)
        {
            try
            {
                // Example: maxCountUsers 1010 with countUser 20 gives 50 full groups starting at
                // 0, 20 through 980, then a remainder of 10 starting at 1000; when maxCountUsers
                // is 0 no request is sent.
                for (int i = 0; i < maxCountUsers / countUser; i++)
                {
                    string description = String.Format(_loc.GetString("ReadLimitsUsersVehicles") + " ({0} " + _loc.GetString("from") + " {1})", i * countUser, maxCountUsers);
                    // Integer percentage: with i 49 and 1010 slots, 980*100/1010 gives 97.
                    notifier.ReportProgress(i * countUser * 100 / maxCountUsers, description);

                    if (_protocol._structRead.token.IsCancellationRequested)
                    {
                        return false;
                    }

                    //запрашиваем лимиты на чтение в группе
                    _protocol.GroupGetUserLimit(i * countUser, countUser, out controllerLimits);

                    for (int j = 0; j < controllerLimits.Length; j++)
                    {
                        queueLimits.Enqueue(controllerLimits[j]);
                    }
                }
                // Covers the leftover slots after the full groups; when maxCountUsers is below
                // countUser, e.g. 7, this is the only request, starting at 0.
                if (maxCountUsers % countUser != 0)
                {
                    int i = maxCountUsers / countUser;
                    int remains = maxCountUsers % countUser;


                    string description = String.Format(_loc.GetString("ReadLimitsUsersVehicles") + " ({0} " + _loc.GetString("from") + " {1})", i * countUser, maxCountUsers);
                    // The +1 keeps the value above zero when i is 0: with 7 slots, 1*100/7 gives
                    // 14; with 1010 slots, 1001*100/1010 gives 99.
                    notifier.ReportProgress((i * countUser + 1) * 100 / maxCountUsers, description);

                    _protocol.GroupGetUserLimit(i * countUser, remains, out controllerLimits);

                    for (int j = 0; j < controllerLimits.Length; j++)
                    {
                        queueLimits.Enqueue(controllerLimits[j]);
                    }
                }
                _logger.Info($"Чтение лимитов пользователей завершено.");
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Returns false without writing when cancellation was requested; an unknown user is logged
        /// and counted as handled (true).
        /// </summary>
        protected bool SaveUserLimits_v_1_05_08(UserLimit userLimit,
                                                            List<DbUsers> query20,
                                                            List<DbUsers> queryUser2)
        {
            if (_protocol._structRead.token.IsCancellationRequested)
            {
                return false;
            }
            try
            {
                using (var db = new FendevikDB())
                {
                    bool queryFlag = queryUser2.Exists(user => user.Id == userLimit.UserId);

                    if (!queryFlag)
                    {
                        string message = $"Пользователь с ID[{userLimit.UserId}] не найден (чтение лимита).";
                        _logger.Error(message);
                    }
                    else
                    {
                        // The write branch below runs only for a user who is in the full list but
                        // not in the IsDeleted == 0 list.
                        queryFlag = query20.Exists(user => user.Id == userLimit.UserId);

                        if (!queryFlag)
                        {
                            // Removes this controller's UsersLimit rows for the user before the
                            // UsersLimit2 row is considered.
                            db.UsersLimit.Where(UsersLimit => UsersLimit.IdController == _controller.Id && UsersLimit.IdUser == userLimit.UserId).Delete();

                            var queryUserLimt2 = db.UsersLimit2.Where(ulimit => ulimit.IdUser == userLimit.UserId);

                            // Only the first UsersLimit2 row is checked; a row with nonzero
                            // LimitChanged is kept, so the controller's values don't replace it.
                            if ((queryUserLimt2.Count() == 0) || (queryUserLimt2.First().LimitChanged == 0))
                            {
                                var query = db.Users.Where(limits => limits.Id == userLimit.UserId).First();

                                db.UsersLimit2.Where(UsersLimit => UsersLimit.IdUser == userLimit.UserId).Delete();

                                DbFendevikDbUsersLimit2 usersLimit = new DbFendevikDbUsersLimit2();
                                usersLimit.IdUser = userLimit.UserId;
                                usersLimit.LimitDay = userLimit.DayLimit;
                                usersLimit.LimitMonth = userLimit.MonthLimit;
                                // Both dates are stored as DateTime tick counts.
                                usersLimit.DateLastFilling = userLimit.DateLastFilling.Ticks;
                                usersLimit.DateRead = DateTime.Now.Ticks;
                                usersLimit.TypeLimit = userLimit.TypeLimit;
                                usersLimit.AbsolutLimit = userLimit.AbsolutLimit;

                                // The check reads the type from the Users row in the database, not
                                // from userLimit.TypeLimit; for type 1 the day limit overwrites
                                // AbsolutLimit.
                                if (query.TypeLimit == 1) //Тип лимита "Сумма" 
                                {
                                    usersLimit.AbsolutLimit = userLimit.DayLimit;
                                }

                                db.Insert(usersLimit);
                            }

                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        protected bool SaveCarLimits_v_1_05_08(UserLimit userLimit)
        {
            try
            {
                using (var db = new FendevikDB())
                {
                    if (_protocol._structRead.token.IsCancellationRequested)
                    {
                        return false;
                    }

                    // Example: UserId 0x80000005 becomes car id 5; the error message below still
                    // logs the value with the bit set.
                    long id = userLimit.UserId & 0x7fffffff; //сбрасываем признак карты

                    var queryCarFind = db.Cars.Where(car => car.Id == id && car.IsDeleted == 0);

                    // A car missing in every state is only logged; a car that exists but has no
                    // IsDeleted == 0 row gets its limits rewritten; a car with such a row is left
                    // untouched.
                    if (db.Cars.Where(car => car.Id == id).Count() == 0)
                    {
                        string message = $"Транспортное средство с ID[{userLimit.UserId}] не найдено (чтение лимита).";
                        _logger.Error(message);
                    }
                    else if (queryCarFind.Count() == 0)
                    {
                        db.CarsLimit.Where(CarLimit => CarLimit.IdController == _controller.Id && CarLimit.IdCar == id).Delete();

                        var queryUserLimt2 = db.CarsLimit2.Where(ulimit => ulimit.IdCar == id);

                        // Same rule as for users: only the first CarsLimit2 row is checked, and
                        // one with nonzero LimitChanged is kept.
                        if ((queryUserLimt2.Count() == 0) || (queryUserLimt2.First().LimitChanged == 0))
                        {
                            var query = db.Cars.Where(Carlimits => Carlimits.Id == id).First();

                            db.CarsLimit2.Where(CarLimit => CarLimit.IdCar == id).Delete();



                            FendevikDbCarsLimit2 carLimit = new FendevikDbCarsLimit2();

                            carLimit.IdCar = id;
                            carLimit.LimitDay = userLimit.DayLimit;
                            carLimit.LimitMonth = userLimit.MonthLimit;
                            carLimit.DateLastFilling = userLimit.DateLastFilling.Ticks;
                            carLimit.DateRead = DateTime.Now.Ticks;
                            carLimit.AbsolutLimit = userLimit.AbsolutLimit;

                            // Type 1 is read from the Cars row, and the day limit then becomes
                            // AbsolutLimit.
                            if (query.TypeLimit == 1) //Тип лимита "Сумма" 
                            {
                                carLimit.AbsolutLimit = userLimit.DayLimit;
                            }

                            db.Insert(carLimit);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Sends users in groups of 10 with the limit whose UserId matches each user's Id; a user
        /// without one gets a new UserLimit(). userList must hold at least maxCountUsers entries,
        /// or the indexer throws; id_controller appears only in log messages.
        /// </summary>
        public override bool WriteUsersAndLimits(long id_controller,
                                   INotifier notifier,
                                   int maxCountUsers,
                                   List<ControllerUser> userList,
                                   List<UserLimit> limitList)
        {
            _logger.Info($"Начало записи списка пользователей и ТС.");

            int countUsers = 10;// количество пользователей в посылке
            // j counts every slot sent, across all groups, only for the debug log.
            int j = 0;
            // Example: maxCountUsers 25 sends groups at 0 and 10, then a remainder of 5 at 20,
            // with progress (20+1)*100/25 = 84.
            for (int i = 0; i < maxCountUsers / countUsers; i++)
            {
                if (_protocol._structRead.token.IsCancellationRequested)
                {
                    return false;
                }
                string description = String.Format(_loc.GetString("WriteUserVehiclesConfig") + " ({0} " + _loc.GetString("from") + " {1})", i * countUsers, maxCountUsers);
                notifier.ReportProgress(i * countUsers * 100 / maxCountUsers, description);

                //группа пользователей и лимитов
                ControllerUser[] users = new ControllerUser[countUsers];
                UserLimit[] limits = new UserLimit[countUsers];

                for (int k = 0; k < countUsers; k++)
                {
                    // сопоставляем лимиты с пользователями 
                    UserLimit l = new UserLimit();

                    // A linear scan of limitList for every user; only the first match is taken.
                    foreach (UserLimit limit in limitList)
                    {
                        if (limit.UserId == userList[i * countUsers + k].Id)
                        {
                            l = limit;
                            break;
                        }
                    }
                    users[k] = userList[i * countUsers + k];

                    limits[k] = l;

                    _logger.Debug($"write limit I[{j}] ID[{limits[k].UserId}] c[{id_controller}]");

                    j++;
                }
                _protocol.GroupSetConfigUserLimit(i * countUsers, countUsers, users, limits);
            }

            //оставшиеся
            if (maxCountUsers % countUsers != 0)
            {
                int i = maxCountUsers / countUsers;
                int remains = maxCountUsers % countUsers;

                string description = String.Format(_loc.GetString("WriteUserVehiclesConfig") + " ({0} " + _loc.GetString("from") + " {1})", i * countUsers, maxCountUsers);
                notifier.ReportProgress((i * countUsers + 1) * 100 / maxCountUsers, description);

                ControllerUser[] users = new ControllerUser[remains];
                UserLimit[] limits = new UserLimit[remains];

                for (int k = 0; k < remains; k++)
                {
                    // сопоставляем лимиты с пользователями 
                    UserLimit l = new UserLimit();

                    foreach (UserLimit limit in limitList)
                    {
                        if (limit.UserId == userList[i * countUsers + k].Id)
                        {
                            l = limit;
                            break;
                        }
                    }
                    users[k] = userList[i * countUsers + k];

                    limits[k] = l;

                    _logger.Debug($"write limit I[{j}] ID[{limits[k].UserId}] c[{id_controller}]");

                    j++;
                }
                _protocol.GroupSetConfigUserLimit(i * countUsers, remains, users, limits);
            }
            
            _logger.Info($"Cписок пользователей и ТС передан на контроллер.");
            // True once every group has been passed to GroupSetConfigUserLimit; false only when
            // cancellation stops a full group.
            return true;
        }
    }
}
