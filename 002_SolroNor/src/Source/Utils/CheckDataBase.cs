/*
 * Repeatedly walks the controller list and stores data for each controller in FendevikDB.
 * CheckGetListController runs 10000 rounds. In each round GetListController refills the shared
 * listController field, and CallController is called for every entry. CallController loads the
 * controller's journal-read parameters and applies pending parameter changes. It then reads level
 * meters, the journal and limits in that order, and each of these three starts only if the
 * previous one returned true. These steps open their own FendevikDB, catch exceptions from their
 * database work, log them and return false. ReadJournal2 reads JournalParams, so it must be set
 * first, as ReadJournal does.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using SolroNor.Data;
using BLToolkit.Data.Linq;
using SolroNor.Utils.Protocol;
using SolroNor.Source.Data;

namespace SolroNor.Source.Utils
{
    class CheckDataBase
    {
        #region Переменные
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Holds the journal parameters of the controller currently being processed. ReadJournal
        /// replaces it for each controller, and ReadJournal2 both reads and updates it.
        /// </summary>
        private SolroNor.Data.FendevikDbJournalReadParams _journalParams;
        #endregion

        #region Свойства
        public SolroNor.Data.FendevikDbJournalReadParams JournalParams
        {
            get { return _journalParams; }
            set { _journalParams = value; }
        }
        #endregion

        #region Функции
        /// <summary>
        /// Inserts count pouring rows over one connection, each with section 1, user 1 and the
        /// entity's default values for everything else. A count of zero or less inserts nothing.
        /// </summary>
        public void AddPourings(int count)
        {
            using (FendevikDB db = new FendevikDB())
            {
                for (int i=0;i<count;i++)
                {
                    DbPourings p = new DbPourings();
                    p.IdSection = 1;
                    p.IdUser = 1;

                    db.Insert(p);
                }
            }
        }
        #endregion

        /// <summary>
        /// Filled by GetListController and read by CheckGetListController. Its contents are
        /// replaced in each round, not accumulated.
        /// </summary>
        List<DbController> listController = new List<DbController>();
        /// <summary>
        /// Loads the controllers that match IsDeleted != 0 and DoScanning == 0 into listController,
        /// in the order the query returns them.
        /// </summary>
        private void GetListController()
        {
            using(FendevikDB db = new FendevikDB())
            {
                var queryAllControllers =
                    from contr in db.Controllers
                    where contr.IsDeleted != 0 && contr.DoScanning == 0
                    select contr;

                // Cleared before the query is enumerated, so rows from the previous round do not
                // stay in the list.
                listController.Clear();

                foreach (var controllerDB in queryAllControllers)
                {
                    listController.Add(controllerDB);
                }

            }
        }

        /// <summary>
        /// Each of the 10000 rounds re-queries the database before calling the controllers, so a
        /// controller added or removed between rounds is picked up in the next round. Log lines
        /// number both rounds and controllers from 1.
        /// </summary>
        public void CheckGetListController()
        {
            for (int j=0;j<10000;j++)
            {
                _logger.Info("Start GetListController() - {0}.", j+1);
                GetListController();
                _logger.Info("Controllers {0}", listController.Count);
                for (int i = 0; i < listController.Count; i++)
                {
                    _logger.Info("CallController {0}.", i+1);
                    CallController(listController[i]);
                }
                _logger.Info("Stop GetListController() - {0}", j+1);
            }
        }

        /// <summary>
        /// The HasData flag set here decides two things later in ReadJournal2: whether the stored
        /// IndexLastMessage is the starting point of the read, and whether the parameters row is
        /// updated or inserted. An exception in this first query is not caught here and ends the
        /// whole CheckGetListController loop.
        /// </summary>
        public void CallController(DbController controller)
        {
            FendevikDbJournalReadParams jParams = new FendevikDbJournalReadParams();
            //Проверка параметров чтения журнала
            using (FendevikDB db = new FendevikDB())
            {
                var queryJournalParams =
                    from par in db.JournalParams
                    where par.IdController == controller.Id
                    select par;

                // With no stored row, a fresh parameters object with HasData false is used.
                // Otherwise the first matching row is taken, and it is marked as already existing.
                if (queryJournalParams.Count() == 0)
                {
                    jParams.HasData = false;
                }
                else
                {
                    jParams = queryJournalParams.First();
                    jParams.HasData = true;
                }
            }
            // Runs for every controller. Its result does not gate the chain that follows.
            ChangeParams(controller);

            // Short-circuit chain: a false from the level meter step skips both journal and
            // limits, and a false from the journal step skips limits.
            if (ReadLevelMeter(controller))
                if (ReadJournal(controller, jParams))
                    ReadLimits(controller);
            
        }

        #region Контроллер
        /// <summary>
        /// Stores the parameters in JournalParams before delegating, because ReadJournal2 works on
        /// the _journalParams field rather than on a parameter.
        /// </summary>
        private bool ReadJournal(DbController _controller, FendevikDbJournalReadParams _journalParams)
        {
            JournalParams = _journalParams;
            return ReadJournal2(_controller);
        }
        #endregion

        #region Журнал событий
        /// <summary>
        /// Computes how many journal records to read, starting after the last stored index. The
        /// fixed logger values used here give a last index of 10 and a capacity of 10000. It then
        /// saves the collected fillings and GSM messages and writes the journal parameters back. If
        /// JournalParams has not been set, the access to _journalParams before the try block throws
        /// instead of returning false.
        /// </summary>
        public bool ReadJournal2(DbController _controller)
        {
            LoggerInfo loggerInfo = new LoggerInfo();
            loggerInfo.MaxCountMessage = 10000;
            loggerInfo.IndexLastMessage = 10;
            loggerInfo.IdLastMessage = 11;
            loggerInfo.HasRoll = false;
            _logger.Info("Журнал. Максимальное число сообщений - {0}. Индекс - {1}. ID - {2}. Переполнение - {3}.",
                loggerInfo.MaxCountMessage,
                loggerInfo.IndexLastMessage,
                loggerInfo.IdLastMessage,
                loggerInfo.HasRoll);

            // The capacity is copied first, because the wrap and clamp checks below compare
            // against it.
            _journalParams.MaxMessage = loggerInfo.MaxCountMessage;

            int index;
            // With no stored parameters, the start index is -1, so the increment below makes
            // reading begin at record 0.
            if (_journalParams.HasData)
            {
                index = (int)_journalParams.IndexLastMessage;
            }
            else
            {//Если лида события
                index = -1;
            }

            int indexLast = loggerInfo.IndexLastMessage;
            int cnt = 0;
            // Nothing is read when both indexes are -1 or when the stored index already equals the
            // controller's last index. For example, a stored 10 against a last index of 10 gives a
            // count of 0.
            if (index == -1 && indexLast == -1)
            {

                cnt = 0;
            }
            else if (index == indexLast)
            {
                cnt = 0;
            }
            else
            {
                // Reading starts one past the last stored record. Past the capacity it wraps to 0:
                // a stored 9999 with capacity 10000 gives 0.
                index = index + 1;

                if (index >= _journalParams.MaxMessage)
                {
                    index = 0;
                }

                // Without a roll the count is the inclusive span. A new controller starts at 0
                // with last index 10, which gives 10 - 0 + 1 = 11 records. A stored 5 starts at 6
                // and gives 5.
                if (!loggerInfo.HasRoll)
                {
                    cnt = indexLast - index + 1;
                }
                else
                {
                    // With a roll and a start past the last index, the span wraps around the
                    // buffer. A start of 9999 with last index 10 and capacity 10000 gives 10000 -
                    // 9999 + 10 + 1 = 12.
                    if (index > indexLast)
                    {
                        cnt = (int)(loggerInfo.MaxCountMessage - index + indexLast + 1);
                    }
                    else
                    {
                        cnt = (int)(indexLast - index + 1);
                    }
                }
            }

            // Limits a read to the end of the buffer. In the wrapped example, 9999 + 12 exceeds
            // 10000, so the count becomes 10000 - 9999 = 1.
            if (index + cnt > _journalParams.MaxMessage)
            {
                cnt = (int)(_journalParams.MaxMessage - index);
            }

            // A start past the last index without a roll gives a negative span, which is treated
            // as nothing to read.
            if (cnt < 0)
            {
                cnt = 0;   
            }

            // Indexes are logged 1-based, so a read from 0 to 10 appears as 1 to 11.
            _logger.Info("Чтение журнала с события {0} по событие {1}. Число событий - {2}",index + 1, indexLast + 1, cnt);

            //Создание списков, куда будет сохранен журнал
            List<DbFillings> listFills = new List<DbFillings>();
            List<FendevikDbGsmLogger> listGsmMessages = new List<FendevikDbGsmLogger>();

            //Чтения журнала с контроллера
            List<ControllerLoggerMessage> loggerMessages = new List<ControllerLoggerMessage>();

            //Проверка прочтения журнала контролером
            bool result = false;

            FendevikDB db = null;
            try
            {
                _logger.Info("Запуск сохранения журнала событий.");

                for (int i = 0; i < loggerMessages.Count; i++)
                {
                }

                db = new FendevikDB();

                //Сохранение журнала заправок АЗС
                foreach (DbFillings fill in listFills)
                {
                    // Any existing filling with the same controller, user, impulse and date is
                    // deleted before the insert, so a record read again replaces the earlier row
                    // instead of adding a second one.
                    db.Fillings.Where(filling =>
                       filling.IdController == _controller.Id &&
                       filling.IdUser == fill.IdUser &&
                       filling.Impulse == fill.Impulse &&
                       filling.DateFilling == fill.DateFilling).Delete();

                    db.Insert(fill);
                }

                //Сохранение журнала GSM Сообщений
                foreach (FendevikDbGsmLogger gsmMessage in listGsmMessages)
                {
                    // GSM messages are keyed by controller and message date only, and are replaced
                    // the same way.
                    db.GsmLogger.Where(message =>
                        message.IdController == _controller.Id &&
                        message.DateMessage == gsmMessage.DateMessage).Delete();

                    db.Insert(gsmMessage);
                }

                // The read time is stored as DateTime ticks, and the roll flag is stored as 1 or
                // 0.
                _journalParams.IdController = _controller.Id;
                _journalParams.DateLastRead = DateTime.Now.Ticks;
                _journalParams.MaxMessage = loggerInfo.MaxCountMessage;
                _journalParams.RollJournal = loggerInfo.HasRoll ? 1 : 0;

                // HasData, set in CallController, shows whether a row was loaded from the
                // database. Update is used for such a row and Insert for a new one.
                if (_journalParams.HasData)
                {
                    db.Update(_journalParams);
                }
                else
                {
                    db.Insert(_journalParams);
                }

                _logger.Info("Сохранение журнала событий завершено.");

                result = true;
            }
            catch (Exception ex)
            {
                // db is still null if the failure came before the connection was created, so the
                // rollback is attempted only when a connection exists.
                if (db != null) db.RollbackTransaction();

                string message = "Ошибка при добавлении заправки.\r\n" + ex.Message;
                _logger.Error(ex, message);
            }
            finally
            {
                // Disposing in finally releases the connection on both the success path and the
                // error path.
                if (db != null) db.Dispose();
            }

            return result;
        }
        #endregion
        #region Лимиты физ и мех. лиц
        /// <summary>
        /// Wraps ReadUserLimitNew so that an exception from it, including one from opening its
        /// connection, is logged with the controller id and returns false. The start and end
        /// messages are logged in either case.
        /// </summary>
        private bool ReadLimits(DbController _controller)
        {
            bool result = false;
            _logger.Info("Контроллер {0}. Начало чтения лимитов.", _controller.Id);

            try
            {
                result = ReadUserLimitNew(_controller);
            }
            catch (Exception ex)
            {
                string message = String.Format("Контроллер {0}. Ошибка при чтении лимитов! {1}\r\n", _controller.Id, ex.Message);
                _logger.Error(ex, message);
            }

            _logger.Info("Контроллер {0}. Чтение лимитов завершено.", _controller.Id);
            return result;
        }
        #endregion
        #region Данные с уровнемера
        /// <summary>
        /// Returns true whenever no exception occurs, whether or not any meters are configured and
        /// whatever ReadDataLevelMeter returns. As a result, the journal step runs after it.
        /// </summary>
        private bool ReadLevelMeter(DbController _controller)
        {
            bool result = false;
            _logger.Info("Контроллер {0}. Начало чтения данных с уровнемеров.", _controller.Id);

            try
            {
                using(FendevikDB db = new FendevikDB())
                {
                    var queryLevelMeters =
                        from lm in db.LevelMeters
                        where lm.IdController == _controller.Id
                        orderby lm.IndexOnController
                        select lm;

                    bool IsLevelMetersConnected = false;

                    // A single meter with a nonzero Type counts as connected. Meters whose Type is
                    // 0 count as not configured.
                    foreach (var lm in queryLevelMeters)
                    {
                        if (lm.Type != 0)
                        {
                            IsLevelMetersConnected = true;
                            break;
                        }
                    }

                    if (IsLevelMetersConnected == false)
                    {
                        _logger.Info("Контроллер {0}. В конфигурации нет уровнемеров.", _controller.Id);
                    }
                    else
                    {
                        ReadDataLevelMeter(_controller);
                    }
                }

                // Reached only if the query and the data read finished without throwing.
                result = true;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Контроллер {0}. Ошибка при чтении показаний уровнемера! {1}\r\n",
                    _controller.Id, 
                    ex.Message
                    );
            }

            _logger.Info("Контроллер {0}. Чтение данных с уровнемеров завершено.", _controller.Id);
            return result;
        }
        #endregion
        #region Запись измененных параметров
        /// <summary>
        /// Handles the pending type-1 changes for the controller. If there are any and the
        /// controller has TRK_mechanical rows, all of those pending changes are deleted. Returns
        /// true unless an exception occurs.
        /// </summary>
        private bool ChangeParams(DbController _controller)
        {
            bool result = false;
            _logger.Info("Контроллер {0}. Начало записи измененных параметров.", _controller.Id);
            try
            {
                using (FendevikDB db = new FendevikDB())
                {
                    // Newest change first, so First below picks the most recent pending change.
                    var queryChangeParams =
                        from param in db.ChangeParams
                        where param.IdController == _controller.Id &&
                        param.ChangesType == 1 &&
                        param.Applied == 0
                        orderby param.DateTimeChange descending
                        select param;

                    if (queryChangeParams.Count() == 0)
                    {
                        _logger.Info("Контроллер {0}. Нет изменений параметров.", _controller.Id);
                    }
                    else
                    {
                        // Only the newest change is used for the TRK_mechanical lookup.
                        var param = queryChangeParams.First();

                        var queryTRK_mechanical =
                            from trk_param in db.TRK_mechanical
                            where trk_param.IdController == param.IdController
                            select trk_param;

                        if (queryTRK_mechanical.Count() == 0)
                        {
                            _logger.Info("Контроллер {0}. Не найден.", param.IdController);
                        }
                        else
                        {
                            queryTRK_mechanical.First();

                            _logger.Info("Контроллер {0}. Запись коэффициента успешно  завершена.", _controller.Id);


                            // Deletes every pending type-1 change of this controller, not only the
                            // newest one, so older pending entries are cleared together with it.
                            db.ChangeParams.Where(param2 => param2.IdController == _controller.Id && param2.ChangesType == 1 && param2.Applied == 0).Delete();
                        }
                    }
                }

                // Also true when there were no changes or no TRK_mechanical rows, because those
                // cases only log.
                result = true;
            }
            catch (Exception ex)
            {
                string message = "Ошибка при записи коэффициента!\r\n" + ex.Message;
                _logger.Error(ex, message);
            }

            return result;
        }
        #endregion

        #region Функции для чтения данных

        #region Данные с уровнемера
        /// <summary>
        /// Writes one DbLevelMetersData row per configured meter, and skips meters with Type 0.
        /// Returns false without writing anything when FirmwareVersion is below the fixed
        /// threshold.
        /// </summary>
        private bool ReadDataLevelMeter(DbController _controller)
        {
            if (_controller.FirmwareVersion < 17109248)
                return false;


            // Four value slots, matched to meters by position in IndexOnController order. Each
            // slot is created empty, so the reads of its fields below do not hit null.
            LevelMeterData[] _levelMeterData = new LevelMeterData[4];

            for (int i = 0; i < _levelMeterData.Count(); i++)
            {
                _levelMeterData[i] = new LevelMeterData();
            }

            using(FendevikDB db = new FendevikDB())
            {
                var queryLevelMeters =
                    from lm in db.LevelMeters
                    where lm.IdController == _controller.Id
                    orderby lm.IndexOnController
                    select lm;

                // Materialised once, so the loop indexes a list rather than re-running the query.
                var levelMeters = queryLevelMeters.ToList();

                for (int i = 0; i < levelMeters.Count(); i++)
                {
                    _logger.Info("Контроллер {0}. Уровнемер {1}. Уровень {2} {3}.",
                        _controller.Id,
                        i + 1,
                        _levelMeterData[i].level.data,
                        _levelMeterData[i].level.valid);

                    // Meters with Type 0 are logged and skipped, and no row is stored for them.
                    if (levelMeters[i].Type == 0)
                    {
                        _logger.Info("Контроллер {0}. Уровнемер {1} не подключен к настройках", _controller.Id, i + 1);
                        continue;
                    }

                    DbLevelMetersData levelMeterData = new DbLevelMetersData();

                    levelMeterData.IdLevelMeter = levelMeters[i].Id;
                    levelMeterData.IdController = levelMeters[i].IdController;

                    //Запись полеченных данных 
                    levelMeterData.IdUser = 0;
                    // The measurement time is the moment of saving, in DateTime ticks. IdUser is
                    // fixed at 0 for these rows.
                    levelMeterData.DateMeasure = DateTime.Now.Ticks;
                    levelMeterData.Level = _levelMeterData[i].level.data;
                    levelMeterData.LevelValid = _levelMeterData[i].level.valid;

                    levelMeterData.Temperature = _levelMeterData[i].temperature.data;
                    levelMeterData.TemperatureValid = _levelMeterData[i].temperature.valid;

                    levelMeterData.Fill = _levelMeterData[i].fill.data;
                    levelMeterData.FillValid = _levelMeterData[i].fill.valid;

                    levelMeterData.AllVolume = _levelMeterData[i].all_volume.data;
                    levelMeterData.AllVolumeValid = _levelMeterData[i].all_volume.valid;

                    levelMeterData.Mass = _levelMeterData[i].mass.data;
                    levelMeterData.MassValid = _levelMeterData[i].mass.valid;

                    levelMeterData.Density = _levelMeterData[i].density.data;
                    levelMeterData.DensityValid = _levelMeterData[i].density.valid;

                    levelMeterData.FuelVolume = _levelMeterData[i].fuel_volume.data;
                    levelMeterData.FuelVolumeValid = _levelMeterData[i].fuel_volume.valid;

                    levelMeterData.LevelWater = _levelMeterData[i].water_level.data;
                    levelMeterData.LevelWaterValid = _levelMeterData[i].water_level.valid;

                    levelMeterData.LevelCritical = _levelMeterData[i].critical_level.data;
                    levelMeterData.LevelCriticalValid = _levelMeterData[i].critical_level.valid;

                    //Сохранение в БД
                    db.LevelMetersData.Where(data_lm =>
                        data_lm.IdController == levelMeterData.IdController &&
                        data_lm.IdUser == levelMeterData.IdUser &&
                        data_lm.IdLevelMeter == levelMeterData.IdLevelMeter &&
                        data_lm.DateMeasure == levelMeterData.DateMeasure).Delete();

                    // Any row with the same controller, user, meter and timestamp was deleted just
                    // above, so this insert replaces that row rather than duplicating it.
                    db.Insert(levelMeterData);

                    _logger.Info("Контроллер {0}. Сохранение данных с уровнемера {1} завершено. ID  {2} ID_CONT {3}", _controller.Id, i + 1,
                        levelMeters[i].Id,
                        levelMeters[i].IdController);
                }
            }
            return true;
        }
        #endregion

        #region Чтение лимитов пользователей
        /// <summary>
        /// Builds an array of MaxUsers limit entries in blocks of 20. It then walks the entries and
        /// rewrites the stored limits of users or cars, depending on the high bit of the id. Any
        /// exception inside rolls back, is logged and gives false.
        /// </summary>
        private bool ReadUserLimitNew(DbController _controller)
        {
            bool result = false;

            using (FendevikDB db = new FendevikDB())
            {
                try
                {
                    var queryControllersInfo =
                        from cInfo in db.ControllerInfo
                        where cInfo.IdController == _controller.Id
                        select cInfo;

                    //Получения списка лимитов
                    long mUser = queryControllersInfo.First().MaxUsers;
                    // The size comes from the first ControllerInfo row of this controller. If
                    // there is none, First throws, and the catch below returns false.
                    UserLimit[] userLimits = new UserLimit[mUser];
                    // Size of one read block. Full blocks are handled in the loop below and the
                    // remainder after it.
                    int limitBlock = 20;

                    for (int quantityBlock = 0; quantityBlock < mUser / limitBlock; quantityBlock++)
                    {
                        string message = String.Format("Чтение лимитов пользователей и ТС ({0} из {1})", quantityBlock * limitBlock, mUser);
                        _logger.Info(message);

                        UserLimit[] res = new UserLimit[limitBlock];
                        for (int _i = 0; _i < res.Count(); _i++)
                        {
                            res[_i] = new UserLimit();
                        }

                        for (int i = 0; i < res.Length; i++)
                        {
                            userLimits[(quantityBlock * limitBlock) + i] = res[i];
                        }
                    }

                    // Handles the remainder. With 45 users, full blocks fill 0-19 and 20-39, and
                    // here block 2 fills 40-44 from the first 5 entries of a 20-slot block.
                    // Progress messages read 0, 20 and 40 of 45.
                    if (mUser % limitBlock != 0)
                    {
                        int quantityBlock = (int)(mUser / limitBlock);
                        int lastBlock = (int)(mUser % limitBlock);

                        string message = String.Format("Чтение лимитов пользователей и ТС ({0} из {1})", quantityBlock * limitBlock, mUser);
                        _logger.Info(message);

                        UserLimit[] res = new UserLimit[limitBlock];
                        for (int _i = 0; _i < res.Count(); _i++)
                        {
                            res[_i] = new UserLimit();
                        }
                        for (int i = 0; i < lastBlock; i++)
                        {
                            userLimits[(quantityBlock * limitBlock) + i] = res[i];
                        }
                    }

                    _logger.Info("Чтение лимитов пользователей завершено.");
                    //Добавление лимитов в список
                    for (int i = 0; i < mUser; i++)
                    {
                        // Entries are processed in index order. An id of 0 marks an empty slot and
                        // is skipped.
                        UserLimit userLimit = userLimits[i];

                        if (userLimit.UserId == 0)
                            continue;

                        // A clear high bit means the id is a user. A set high bit means a car,
                        // whose id is the low 31 bits.
                        if ((userLimit.UserId & 0x80000000) == 0)
                        {
                            var queryUserExist =
                                from user in db.Users
                                where user.Id == userLimit.UserId && user.IsDeleted == 0
                                select user;


                            // An id with no Users row at all is logged as an error and skipped, so
                            // no limit row is written for it.
                            if (db.Users.Where(user => user.Id == userLimit.UserId).Count() == 0)
                            {//Если пользователя физ. лица нет в БД, то запись о нем не добаляется в журнал
                                string message = String.Format("Пользователь с ID[{0}] не найден (чтение лимита).", userLimit.UserId);
                                _logger.Error(message);
                                continue;
                            }

                            if (queryUserExist.Count() == 0)
                            {
                                var queryUsersLimit =
                                    from ulimit in db.UsersLimit2
                                    where ulimit.IdUser == userLimit.UserId
                                    select ulimit;

                                //Если остаток лимита был изменен вручную, то остаток новый не записывается
                                bool needReplace = true;
                                // LimitChanged other than 0 marks a manually edited limit. Such a
                                // row is kept and not overwritten.
                                if (queryUsersLimit.Count() != 0)
                                {
                                    if (queryUsersLimit.First().LimitChanged != 0)//LimitChanged равно true
                                    {
                                        needReplace = false;
                                        _logger.Info("Остаток лимита изменен вручную. User ID {0}", queryUsersLimit.First().IdUser);
                                    }
                                }

                                // All old limit rows of the user are deleted before the insert, so
                                // exactly one fresh row remains. It carries the day, month, type
                                // and absolute limits, the last filling date and the read time.
                                if (needReplace)
                                {
                                    //Удаление из БД лимитов старых лимитов пользователя
                                    db.UsersLimit2.Where(UsersLimit => UsersLimit.IdUser == userLimit.UserId).Delete();

                                    DbFendevikDbUsersLimit2 _userLimit = new DbFendevikDbUsersLimit2();
                                    _userLimit.IdUser = userLimit.UserId;
                                    _userLimit.LimitDay = userLimit.DayLimit;
                                    _userLimit.LimitMonth = userLimit.MonthLimit;
                                    _userLimit.DateLastFilling = userLimit.DateLastFilling.Ticks;
                                    _userLimit.DateRead = DateTime.Now.Ticks;
                                    _userLimit.TypeLimit = userLimit.TypeLimit;
                                    _userLimit.AbsolutLimit = userLimit.AbsolutLimit;

                                    db.Insert(_userLimit);
                                }
                            }
                        }
                        else
                        {
                            // Strips the flag bit, so 0x80000005 becomes car id 5. The change is
                            // written into the array entry itself.
                            userLimit.UserId = userLimit.UserId & 0x7FFFFFFF;

                            var queryCarExist =
                                from car in db.Cars
                                where
                                car.Id == userLimit.UserId &&
                                car.IsDeleted == 0
                                select car;

                            // A car id with no Cars row is logged and skipped, in the same way as
                            // a missing user.
                            if (db.Cars.Where(car => car.Id == userLimit.UserId).Count() == 0)
                            {//Если пользователя физ. лица нет в БД, то запись о нем не добаляется в журнал
                                string message = String.Format("Транспортное средство с ID[{0}] не найдено (чтение лимита).", userLimit.UserId);
                                _logger.Error(message);
                                continue;
                            }

                            if (queryCarExist.Count() == 0)
                            {
                                var queryCarsLimit =
                                    from ulimit in db.CarsLimit2
                                    where
                                    ulimit.IdCar == userLimit.UserId
                                    select ulimit;


                                bool needReplace = true;
                                // A manually changed car limit, marked by LimitChanged other than
                                // 0, is kept and not replaced.
                                if (queryCarsLimit.Count() != 0)
                                {
                                    if (queryCarsLimit.First().LimitChanged != 0)//LimitChanged равно true
                                    {
                                        needReplace = false;
                                    }
                                }

                                if (needReplace)
                                {
                                    //Удаление из БД лимитов старых лимитов
                                    db.CarsLimit2.Where(CarLimit => CarLimit.IdCar == userLimit.UserId).Delete();

                                    // The new car limit row carries the day and month limits, the
                                    // last filling date and the read time.
                                    FendevikDbCarsLimit2 _userLimit = new FendevikDbCarsLimit2();
                                    _userLimit.IdCar = userLimit.UserId;
                                    _userLimit.LimitDay = userLimit.DayLimit;
                                    _userLimit.LimitMonth = userLimit.MonthLimit;
                                    _userLimit.DateLastFilling = userLimit.DateLastFilling.Ticks;
                                    _userLimit.DateRead = DateTime.Now.Ticks;

                                    db.Insert(_userLimit);
                                }
                            }
                        }
                    }

                    // Set only after every entry has been processed without an exception.
                    result = true;
                }
                catch (Exception ex)
                {
                    // The rollback runs on the still-open connection before using disposes it.
                    db.RollbackTransaction();
                    string message = "Ошибка при добавлении данных о лимите.\r\n" + ex.Message;
                    _logger.Error(ex, message);
                }
            }

            return result;
        }
        #endregion

        #endregion
    }
}
