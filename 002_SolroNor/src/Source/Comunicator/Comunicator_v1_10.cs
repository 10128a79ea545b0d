/*
 * Keeps user and vehicle limit configurations in step between a controller and the local database.
 * ReadUserLimits runs a producer and a consumer. ReadGroupGetUserLimit_v_1_10 pulls limit records
 * from the controller in batches and puts them into a shared queue. At the same time, a background
 * task takes items off that queue and hands each record to SaveUserLimits_v_1_10 or
 * SaveCarLimits_v_1_10, chosen by the high bit of its id. A SemaphoreSlim gates that task.
 * WriteUsersAndLimits goes the other way: it pushes each user configuration, paired with its
 * limit, in batches of ten and then blanks the unused controller slots. Cancellation is polled
 * through the protocol's read token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolroNor.Data;
using SolroNor.Utils.Protocol;
using SolroNor.Utils;
using System.Threading.Tasks;
using BLToolkit.Data.Linq;
using System.Resources;
using System.Threading;
using SolroNor.Source.Comunicator;
using SolroNor.Source.Notification;
using SolroNor.Source.Utils;


namespace SolroNor.Source.Comunicator
{
    /// <summary>
    /// Overrides limit reading and the combined user and limit write, on top of
    /// Comunicator_v1_06_9.
    /// </summary>
    class Comunicator_v1_10 : Comunicator_v1_06_9
    {
        public Comunicator_v1_10(DbController controller, FendevikProtocol protocol, ResourceManager loc)
            : base(controller, protocol, loc) { }

        public override bool ReadUserLimits(INotifier notifier)
        {
            bool ret = false;
            
            // Starts with no permit and allows at most one, so the save task cannot pass its wait
            // until a release happens; a release past the maximum of one would throw
            // SemaphoreFullException, which is why the Notify handler checks CurrentCount first.
            SemaphoreSlim semaphore = new SemaphoreSlim(0,1); //запрет на чтение по умолчанию
            TQueue<UserLimit> queueLimits = new TQueue<UserLimit>(int.MaxValue);
            // Written by the reading thread and read by the save task, so every access goes
            // through Volatile to make the update visible across threads.
            bool readFinished = false;
            // Lets an external Notify event release the semaphore through
            // Comunicator_v1_10_Notify.
            Notify += Comunicator_v1_10_Notify;
            try
            {
                using (FendevikDB db = new FendevikDB())
                {
                    //quantity users
                    var controllerinfo = db.ControllerInfo.Where(cInfo => cInfo.IdController == _controller.Id);

                    // Takes MaxUsers from the first ControllerInfo row of this controller; First
                    // throws if the controller has no such row, and the catch below logs and
                    // rethrows.
                    int maxCountUsers = GetMaxCountUsers((int)controllerinfo.First().MaxUsers);

                    UserLimit[] userLimits_legacy = new UserLimit[maxCountUsers];

                    // Number of slots requested per GroupGetUserLimit call.
                    int usageCountByOneCommand = 20;
                    
                    long userCountToRead = maxCountUsers;

                    //чтение с контроллера данных об использовании
                    int countReadConfigs;
                    int countEmptyConfigs;
                    // A failed count returns false before the save task is started or anything is
                    // queued.
                    if (!FendevikComunicator.CountEmptyUserConfigs(_protocol, _logger, maxCountUsers, out countReadConfigs, out countEmptyConfigs)) { return false; }


                    _logger.Info(_loc.GetString("Free") + " {0}" + _loc.GetString("UserCellsStarting") + " {1}.", countEmptyConfigs, countReadConfigs);


                    // Reads only the leading occupied slots when the controller reports empty
                    // ones; for example, with 1000 slots and 300 empty, 700 are read starting at
                    // index 0, while a zero empty count reads all 1000.
                    userCountToRead = countEmptyConfigs > 0 && countReadConfigs >= 0 ? maxCountUsers - countEmptyConfigs : maxCountUsers;
                    ReleaseSimaphore(true, semaphore); // разрешаем чтение, только запущена задача по сохранению лимитов в БД
                    

                    // Consumer side: runs concurrently with ReadGroupGetUserLimit_v_1_10 below and
                    // shares queueLimits, semaphore and readFinished with it.
                    Task.Factory.StartNew(() =>
                    {
                        while (true)
                        {
                            // The flag is sampled before dequeuing. If it was already true, the
                            // reader had enqueued everything, so an empty dequeue on that pass
                            // really means the queue is drained.
                            bool finished = Volatile.Read(ref readFinished);
                            queueLimits.Dequeue(out UserLimit limit, 100);

                            // Each pass waits until a permit is available without taking it, so
                            // every queued item is processed once reading is allowed.
                            semaphore.AvailableWaitHandle.WaitOne();

                            // The task exits only when the queue is empty after reading has
                            // finished.
                            if (limit == null && finished)
                            {
                                _logger.Info($"Контроллер: {_controller.Id} Выход из Потока сохранения лимитов. Семафор. Количество: {semaphore.CurrentCount}");
                                return;
                            }

                            // Entries with UserId 0 are dropped without touching the database.
                            if (limit != null && limit.UserId != 0)
                            {
                                // The high bit marks a vehicle record, so 0x00000005 saves user 5
                                // and 0x80000005 saves vehicle 5 after SaveCarLimits_v_1_10 clears
                                // the bit.
                                if ((limit.UserId & 0x80000000) == 0)
                                    ret = SaveUserLimits_v_1_10(limit);
                                else
                                    ret = SaveCarLimits_v_1_10(limit);
                            }
                        }
                    });

                    // Runs on the calling thread and fills queueLimits while the task above
                    // consumes it.
                    ret = ReadGroupGetUserLimit_v_1_10(userCountToRead, usageCountByOneCommand, queueLimits, maxCountUsers, notifier);
                    
                    // Marking the read as finished allows the save task to reach its exit
                    // condition once the queue drains. The method returns without waiting for that task.
                    Volatile.Write(ref readFinished, true);
                    ReleaseSimaphore(true, semaphore); // разрешаем чтение
                    return ret;
                }
            }
            catch (Exception err)
            {
                // Setting the flag on failure lets an already started save task leave once the
                // queue is empty.
                Volatile.Write(ref readFinished, true);
                String message = "Ошибка при добавлении данных о лимите.\r\n" + err.Message;
                _logger.Error(err, message);
                throw err;
            }
        }

        /// <summary>
        /// Releases the single permit only when reading is to stop and no permit is currently free,
        /// which keeps the count within the semaphore's maximum of one.
        /// </summary>
        private void Comunicator_v1_10_Notify(bool _stopRead, SemaphoreSlim _semaphore)
        {
            if (_stopRead && _semaphore.CurrentCount == 0)
            {
                _semaphore.Release();
            }
            _logger.Info($"Семафор Чтения лимитов _Communicator_v1_10. Количество: {_semaphore.CurrentCount}");
        }


        /// <summary>
        /// Reads usersToReadCount slots in full batches of countUser starting at index 0, then one
        /// shorter batch for the remainder. Every returned record is enqueued in slot order for the
        /// save task. Cancellation returns false. For example, 705 slots with a batch size of 20
        /// give 35 full batches covering indexes 0 to 699, then 5 slots from index 700.
        /// </summary>
        protected bool ReadGroupGetUserLimit_v_1_10(long usersToReadCount, int countUser, TQueue<UserLimit> queueLimits, int maxCountUsers, INotifier notifier)
        {
            try
            {
                for (int i = 0; i < usersToReadCount / countUser; i++)
                {
                    // Checked before each full batch; items already queued are still processed by
                    // the save task.
                    if (_protocol._structRead.token.IsCancellationRequested)
                    {
                        _logger.Info(_loc.GetString("ReadingUserLimitsInterrupted"));
                        return false;
                    }
                    string state = string.Format(_loc.GetString("ReadLimitsUsersVehicles") + " ({0} " + _loc.GetString("from") + " {1})", countUser * i, maxCountUsers);
                    // Integer percentage of maxCountUsers, not of usersToReadCount, so a partial
                    // read never reports 100.
                    notifier.ReportProgress(i * countUser * 100 / maxCountUsers, state);

                    _protocol.GroupGetUserLimit((int)(i * countUser), countUser,
                        out UserLimit[] userLimits_legacy);

                    for (int j = 0; j < userLimits_legacy.Length; j++)
                    {
                        queueLimits.Enqueue(userLimits_legacy[j]);
                    }
                }

                if (usersToReadCount % countUser != 0)
                {
                    long usersIdx = usersToReadCount / countUser;
                    long lastPart = usersToReadCount % countUser;

                    string state = string.Format(_loc.GetString("ReadLimitsUsersVehicles") + " ({0} " + _loc.GetString("from") + " {1})", usersIdx * countUser, maxCountUsers);
                    // The remainder's progress is computed from the first index of that batch plus
                    // one.
                    notifier.ReportProgress((int)((usersIdx * countUser + 1) * 100 / maxCountUsers), state);

                    _protocol.GroupGetUserLimit((int)(usersIdx * countUser), (int)lastPart,
                       out UserLimit[] userLimits_legacy);

                    for (int j = 0; j < userLimits_legacy.Length; j++)
                    {
                        queueLimits.Enqueue(userLimits_legacy[j]);
                    }
                }
                _logger.Info(this._loc.GetString("ReadingUserLimitsCompleted"));
                return true;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Stores one controller limit for a user. It first looks the user up by id. If no row with
        /// that id exists, it logs an error and returns true. If a matching row has IsDeleted equal
        /// to 0, nothing is written. If the local limit row has LimitChanged set, it is kept as is.
        /// Otherwise every existing limit row for the user is replaced by a single new one.
        /// </summary>
        protected bool SaveUserLimits_v_1_10(UserLimit userLimit)
        {

            if (_protocol._structRead.token.IsCancellationRequested)
            {
                return false;
            }
            try
            {
                using (FendevikDB db = new FendevikDB())
                {

                    // Deferred query that is evaluated only in the else-if below.
                    var requUserExist = from user in db.Users where user.Id == userLimit.UserId && user.IsDeleted == 0 select user;
                    if (db.Users.Where(user => user.Id == userLimit.UserId).Count() == 0)
                    {
                        //нет такого пользователя в списке пользователей системы., не будем сохранять данные об использовании
                        var message = string.Format("Пользователь с ID[{0}] не найден (чтение лимита).", userLimit.UserId);
                        _logger.Error(message);
                    }
                    else if (requUserExist.Count() == 0)
                    {
                        // Reached only when rows with this id exist but none has IsDeleted equal
                        // to 0.
                        var requUserLimit = db.UsersLimit2.Where(ulimit => ulimit.IdUser == (uint)userLimit.UserId);
                        bool limitChanged = true;
                        // Only the first matching limit row's LimitChanged flag is consulted; a
                        // nonzero value keeps the local row and skips the controller value.
                        if (requUserLimit.Count() != 0 && requUserLimit.First().LimitChanged != 0)
                        {
                            limitChanged = false;
                        }
                        if (limitChanged)
                        {
                            DbUsers user = db.Users.Where(limits => limits.Id == (uint)userLimit.UserId).First<DbUsers>();
                            // Deleting all rows first guarantees exactly one UsersLimit2 row for
                            // the user after the insert.
                            db.UsersLimit2.Where(UsersLimit => UsersLimit.IdUser == (uint)userLimit.UserId)
                                          .Delete();
                            DbFendevikDbUsersLimit2 dbUserLimit = new DbFendevikDbUsersLimit2();
                            dbUserLimit.IdUser = (uint)userLimit.UserId;
                            dbUserLimit.LimitDay = userLimit.DayLimit;
                            dbUserLimit.LimitMonth = userLimit.MonthLimit;
                            // Dates are persisted as DateTime ticks.
                            dbUserLimit.DateLastFilling = userLimit.DateLastFilling.Ticks;
                            dbUserLimit.DateRead = DateTime.Now.Ticks;
                            dbUserLimit.TypeLimit = userLimit.TypeLimit;
                            dbUserLimit.AbsolutLimit = userLimit.AbsolutLimit;
                            
                            // For users with TypeLimit 1, the day limit read from the controller
                            // is stored as the absolute limit too.
                            if (user.TypeLimit == 1)
                            {
                                dbUserLimit.AbsolutLimit = userLimit.DayLimit;
                            }
                            db.Insert(dbUserLimit);
                        }
                    }
                }
                return true;
            }
            catch (Exception err)
            {
                throw err;
            }

        }

        /// <summary>
        /// Same flow as SaveUserLimits_v_1_10, applied to the Cars and CarsLimit2 tables. The
        /// cancellation check happens after the database context is opened, and no TypeLimit is
        /// copied into the new row.
        /// </summary>
        protected bool SaveCarLimits_v_1_10(UserLimit userLimit)
        {

            try
            {
                using (FendevikDB db = new FendevikDB())
                {
                    if (_protocol._structRead.token.IsCancellationRequested)
                    {
                        return false;
                    }
                    // Clears the vehicle marker bit on the queued object itself, so 0x80000005
                    // becomes 5 before any lookup.
                    userLimit.UserId &= 0x7fffffff;

                    var requCarExist = from car in db.Cars where car.Id == userLimit.UserId && car.IsDeleted == 0 select car;
                    if (db.Cars.Where(car => car.Id == userLimit.UserId).Count() == 0)
                    {
                        //нет такого пользователя в списке пользователей системы., не будем сохранять данные об использовании
                        var message = string.Format(_loc.GetString("VehicleWith") + " ID[{0}]" + _loc.GetString("NotFoundReadingLimit"), userLimit.UserId);
                        _logger.Error(message);
                    }
                    else if (requCarExist.Count() == 0)
                    {
                        var requCarLimit = db.CarsLimit2.Where(c => c.IdCar == (uint)userLimit.UserId);
                        bool limitChanged = true;
                        // A nonzero LimitChanged on the first existing car limit row keeps the
                        // local value.
                        if (requCarLimit.Count() != 0 && requCarLimit.First().LimitChanged != 0)
                        {
                            limitChanged = false;
                        }
                        if (limitChanged)
                        {
                            FendevikDbCars car = db.Cars.Where(Carlimits => Carlimits.Id == (uint)userLimit.UserId).First<FendevikDbCars>();
                            db.CarsLimit2.Where(CarLimit => CarLimit.IdCar == (uint)userLimit.UserId)
                                          .Delete();

                            FendevikDbCarsLimit2 dbCarLimit = new FendevikDbCarsLimit2();
                            dbCarLimit.IdCar = (uint)userLimit.UserId;
                            dbCarLimit.LimitDay = userLimit.DayLimit;
                            dbCarLimit.LimitMonth = userLimit.MonthLimit;
                            dbCarLimit.DateLastFilling = userLimit.DateLastFilling.Ticks;
                            dbCarLimit.DateRead = DateTime.Now.Ticks;
                            dbCarLimit.AbsolutLimit = userLimit.AbsolutLimit;
                            // A car with TypeLimit 1 stores its day limit as the absolute limit.
                            if (car.TypeLimit == 1)
                            {
                                dbCarLimit.AbsolutLimit = userLimit.DayLimit;
                            }
                            db.Insert(dbCarLimit);
                        }
                    }
                }
                return true;
            }
            catch (Exception err)
            {
                throw err;
            }

        }


        /// <summary>
        /// Appends emptyCount default ControllerUser entries to the caller's list; zero or a
        /// negative count leaves it unchanged.
        /// </summary>
        public override void MakeUserListEmptyTrail(int emptyCount, ref List<ControllerUser> userList)
        {
            if (emptyCount > 0)
            {
                for (int index = 0; index < emptyCount; index++)
                {
                    ControllerUser conUser = new ControllerUser();
                    
                    userList.Add(conUser);
                }
            }
        }

        

        /// <summary>
        /// Writes userList in slot order from index 0, each user paired with its limit, in batches
        /// of ten plus a remainder batch. It then asks the controller how many slots are empty and
        /// clears the slots after the written users so that unused positions hold empty
        /// configurations. It returns false on cancellation during the user batches or when the
        /// empty count cannot be read.
        /// </summary>
        public override bool WriteUsersAndLimits(long id_controller,
            INotifier notifier,
            int maxCountUsers,
            List<ControllerUser> userList,
            List<UserLimit> limitList)
        {
            _logger.Info("Начало записи списка пользователей и ТС.");
            // Batch size for both the user and the empty-slot writes.
            int count = 10;
            int usersCount = userList.Count();
            int configNumber = 0;

            for (int iter = 0; iter < (usersCount / count); iter++)
            {
                if (_protocol._structRead.token.IsCancellationRequested)
                {
                    return false;
                }
                
                string state = String.Format(_loc.GetString("WriteUserVehiclesConfig") + " ({0} " + _loc.GetString("from") + " {1})",
                                                        (iter * count),
                                                        maxCountUsers);

                notifier.ReportProgress(iter * count * 100 / maxCountUsers, state);

                ControllerUser[] users = new ControllerUser[count];
                UserLimit[] limits = new UserLimit[count];
                
                for (int i = 0; i < count; i++)
                {
                    UserLimit limit = new UserLimit();
                    // Linear search for the first limit whose UserId equals the user's Id; a user
                    // with no match gets a default UserLimit.
                    foreach (UserLimit lim1 in limitList)
                    {
                        if (lim1.UserId == userList[iter * count + i].Id)
                        {
                            limit = lim1;
                            break;
                        }
                    }   
                    
                    users[i] = userList[iter * count + i];
                    limits[i] = limit;

                    _logger.Debug("write limit I[{0}] ID[{1}] c[{2}]", configNumber, limits[i].UserId, id_controller);

                    // configNumber is used only in the debug log as a running slot counter.
                    configNumber += 1;
                }
                // Batch i goes to controller slots starting at i*10.
                _protocol.GroupSetConfigUserLimit(iter * count, count, users, limits);
                _logger.Debug("Передача конфигурации пользователей и ТС ({0} начиная с {1})", count, iter * count);
            }

            // Remainder batch; for example, 23 users give two full batches and then 3 users from
            // slot 20.
            if ((usersCount % count) != 0)
            {
                int iter = (usersCount / count);
                int lastCount = usersCount % count;

                string state = String.Format(_loc.GetString("WriteUserVehiclesConfig") + " ({0} " + _loc.GetString("from") + " {1})",
                                                        (iter * count),
                                                        maxCountUsers);

                notifier.ReportProgress((iter * count + 1) * 100 / maxCountUsers, state);

                ControllerUser[] users = new ControllerUser[lastCount];
                UserLimit[] limits = new UserLimit[lastCount];

                for (int i = 0; i < lastCount; i++)
                {

                    UserLimit limit = new UserLimit();
                    foreach (UserLimit lim1 in limitList)
                    {
                        if (lim1.UserId == userList[iter * count + i].Id)
                        {
                            limit = lim1;
                            break;
                        }
                    }

                    users[i] = userList[iter * count + i];
                    limits[i] = limit;

                    _logger.Debug("write limit I[{0}] ID[{1}] c[{2}]", configNumber, limits[i].UserId, id_controller);

                    configNumber += 1;
                }
                _protocol.GroupSetConfigUserLimit(iter * count, lastCount, users, limits);
                _logger.Debug("Передача конфигурации пользователей и ТС ({0} начиная с {1})", lastCount, iter * count);
            }

            //чтение с контроллера данных об использовании
            int countReadConfigs = 0;
            int countEmptyConfigs = 0;
            // Counted after the users are written, so the empty count reflects the new
            // configuration.
            if (!FendevikComunicator.CountEmptyUserConfigs(_protocol, _logger, maxCountUsers, out countReadConfigs, out countEmptyConfigs))
            {
                return false;
            }
            _logger.Debug("Подсчет пустых конфигураций на контроллере ({0} начиная с {1})", countEmptyConfigs, countReadConfigs);

            // Slots left that are neither written users nor already empty; with 1000 slots, 650
            // users and 300 empty, 50 slots from index 650 are cleared in five batches of ten. A
            // negative result is clamped to zero.
            int configsToWriteEmptyCount = maxCountUsers - usersCount - countEmptyConfigs;
            configsToWriteEmptyCount = configsToWriteEmptyCount > 0 ? configsToWriteEmptyCount : 0;

            // Empty-slot batches start right after the last written user.
            for (int iter = 0; iter < (configsToWriteEmptyCount / count); iter++)
            {
                int startIdx = (int)(usersCount + iter * count);
                int cnt = count;

                string state = String.Format(_loc.GetString("WriteUserVehiclesConfig") + " ({0} " + _loc.GetString("from") + " {1})",
                                                        startIdx,
                                                        maxCountUsers);

                notifier.ReportProgress((startIdx + 1) * 100 / maxCountUsers, state);


                _protocol.GroupSetConfigUserEmpty(startIdx, cnt);
                _logger.Debug("Передача пустых пользователей и ТС ({0} начиная с {1})", cnt, startIdx);
            }

            // Clears the leftover slots, fewer than ten, after the full empty batches.
            if ((configsToWriteEmptyCount % count) != 0)
            {
                int iter = configsToWriteEmptyCount / count;
                int lastCount = configsToWriteEmptyCount % count;

                string state = String.Format(_loc.GetString("WriteUserVehiclesConfig") + " ({0} " + _loc.GetString("from") + " {1})",
                                                        (usersCount + iter * count),
                                                        maxCountUsers);
                notifier.ReportProgress((usersCount + iter * count + 1) * 100 / maxCountUsers, state);

                _protocol.GroupSetConfigUserEmpty((int)(usersCount + iter * count), lastCount);
                _logger.Debug("Передача пустых пользователей и ТС ({0} начиная с {1})", lastCount, usersCount + iter * count);
            }

            _logger.Info("Cписок пользователей и ТС передан на контроллер.");

            return true;
        }
    }

}
