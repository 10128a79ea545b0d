/*
 * Base communicator between the local database and a controller device reached through
 * FendevikProtocol: it reads rows through FendevikDB contexts, turns them into protocol structures
 * and sends them to the device, or reads device state and logs it. Many members are virtual and
 * here return fixed false, true or empty results, so the derived communicators that
 * ComunicatorFactory creates can override them per firmware version. The controller record,
 * protocol and resource manager are set once in the constructor and shared by every method. Each
 * database method opens and disposes its own context. User lists built by MakeUserList or
 * MakeUserList10 are meant to be handed to WriteUsersAndLimits.
 */
using BLToolkit.Data;
using BLToolkit.Data.Linq;
using SolroNor.Data;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;
using SolroNor.Source.Comunicator;
using SolroNor.Source.Data;
using SolroNor.Source.Notification;
using SolroNor.Source.Utils2.Communicator;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Threading;

namespace SolroNor.Source.Comunicator
{
    public class Comunicator
    {
        protected static Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Resource manager used to look up localized progress texts such as
        /// "WriteUserVehiclesConfig" and "from".
        /// </summary>
        public ResourceManager _loc;
        /// <summary>
        /// Database record of the controller this instance serves; its Id filters every query on
        /// change params, users and cars.
        /// </summary>
        protected DbController _controller;
        protected FendevikProtocol _protocol;
        /// <summary>
        /// Handlers get the stop flag and the semaphore passed to ReleaseSimaphore; the event is
        /// null until something subscribes.
        /// </summary>
        protected event ReleaseSimaphoreNotify Notify = null;
        protected delegate void ReleaseSimaphoreNotify(bool _stopRead, SemaphoreSlim _semaphore);
        /// <summary>
        /// Raises Notify only when a handler is attached, so calling it with no subscribers does
        /// nothing instead of throwing.
        /// </summary>
        protected void ReleaseSimaphore(bool _stopRead, SemaphoreSlim _semaphore)
        {
            if (Notify != null)
            {
                Notify(_stopRead, _semaphore);
            }
        }
        public Comunicator(DbController controller, FendevikProtocol protocol, ResourceManager loc)
        {
            _controller = controller;
            _protocol = protocol;
            _loc = loc;
        }
        #region Старый wrapper
        /// <summary>
        /// The methods in this region return false here, so an instance without an override reports
        /// each operation as not done.
        /// </summary>
        public virtual bool ReadTRKSmartConig(BackgroundWorker worker)
        {
            return false;
        }

        public virtual bool WriteTRKSmartConfig()
        {
            return false;
        }

        public virtual bool ReadModemConfig()
        {
            return false;
        }

        public virtual bool WriteModemConfig()
        {
            return false;
        }

        /// <summary>
        /// Returns an empty list here, meaning no problems are reported for the given users.
        /// </summary>
        public virtual List<string> IsCheckOrgsAndUsers(List<ControllerUser10> userList)
        {
            return  new List<string>();
        }
        public virtual bool ReadLevelMeterConfig()
        {
            return false;
        }

        public virtual bool WriteLevelMeterConfig()
        {
            return false;
        }

        public virtual bool ReadPrinterConfig()
        {
            return false;
        }

        public virtual bool WritePrinterConfig()
        {
            return false;
        }

        public virtual bool ReadLevelMeter()
        {
            return false;
        }

        public virtual bool WriteStopMode()
        {
            return false;
        }

        public virtual bool WriteLevelMetersParams()
        {
            return false;
        }

        public virtual bool ReadLevelMetersParams(FendevikDB DataBase, FendevikDB _db, int i, DbLevelMeters tmpLm)
        {
            return false;
        }

        public virtual bool WriteLevelMetersParams_(DbLevelMeters lm, int i)
        {
            return false;
        }

        public virtual bool ReadInvoiceData()
        {
            return false;
        }

        public virtual bool ReadLevelMeters()
        {
            return false;
        }

        public virtual bool SetConfigLevelMeter(FendevikDB DataBase, int i, DbLevelMeters tmpLm)
        {
            return false;
        }

        public virtual bool WriteBalanceDelta()
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Default reports success without sending anything to the device.
        /// </summary>
        public virtual bool WriteOrganizationsLimits ()
        {
            return true;
        }

        /// <summary>
        /// The starting value of 250 is always replaced by the MaxUsersRead setting, and the result
        /// is the smaller of that setting and the controller's own limit. For example, a setting of
        /// 300 and a controller limit of 250 give 250, while a setting of 100 gives 100.
        /// </summary>
        public virtual int GetMaxCountUsers(int controllerMaxUsers)
        {
            int countUsers = 250;
            countUsers = Properties.Settings.Default.MaxUsersRead;

            if (countUsers > controllerMaxUsers)
            {
                countUsers = controllerMaxUsers;
            }
            return countUsers;
        }

        /// <summary>
        /// Returns the journal read position stored for the given controller. When the controller
        /// has no rows, it returns a fresh object with HasData false. Otherwise it returns the row
        /// with the lowest Id and HasData true, and logs its IndexLastMessage.
        /// </summary>
        public virtual FendevikDbJournalReadParams ReadJournalParams(DbController controller)
        {
            var journalParams = new FendevikDbJournalReadParams();

            using (var _db = new FendevikDB())
            {
                var query = _db.JournalParams.Where(par => par.IdController == controller.Id).OrderBy(par => par.Id);

                if (query.Count() == 0)
                {
                    journalParams.HasData = false;
                    return journalParams;
                }
                journalParams = query.First();
                journalParams.HasData = true;
                _logger.Info("Контроллер {0}. Журнал. ID последнего считанного сообщения {1}.", controller.Id, journalParams.IndexLastMessage);
            }
            return journalParams;
        }

        /// <summary>
        /// Delegates the whole journal read to a new ControllerReader built from this instance's
        /// logger, localization, protocol and the given version; the first argument is passed as
        /// null.
        /// </summary>
        public bool ReadJournal(ControllerSoftwareVersion Version, FendevikDbJournalReadParams _journalParams, out int countFillings, SolroNor.Source.FormReadInfo formReadInfo, SolroNor.FormMain formMain, IProgress progress)
        {
            var controllerReader = new ControllerReader(_logger, _loc, _protocol, Version);
                return controllerReader.ReadJournal(null, out countFillings, formReadInfo, formMain, _journalParams, progress );
        }

        /// <summary>
        /// Reads the device clock, logs it, and overwrites it with the PC clock when the two differ
        /// by more than 10 seconds in either direction. For example, a controller showing 12:00:00
        /// while the PC shows 12:00:15 gives a delta of 15 s, so the PC time is written.
        /// </summary>
        public virtual void CheckControllerTime(DbController controller)
        {
            var timeController = _protocol.ReadDateTime();
            _logger.Info("Время контроллера -  {0}", timeController.ToString());

            var timeTmp = DateTime.Now;
            var deltaTime = timeTmp - timeController;
            _logger.Info("Время контроллера -  {0}. Разница - {1} секунд", timeController.ToString(), (int)deltaTime.TotalSeconds);
            if (Math.Abs(deltaTime.TotalSeconds) > 10)
            {
                _logger.Info("Установка времени контроллера -  {0}", timeTmp.ToString());
                _protocol.WriteDateTime(timeTmp);
            }
        }

        /// <summary>
        /// Sends pending change requests of type 1 for this controller to the device. It returns
        /// true when nothing is pending or no TRK_mechanical row exists; in that case the pending
        /// rows are kept.
        /// </summary>
        public virtual bool ChangeParams()
        {
            bool result = false;

            _logger.Info("Контроллер {0}. Начало записи измененных параметров.", _controller.Id);
            try
            {
                using (var _db = new FendevikDB())
                {

                    // Newest pending change first; only its IdController is used, which equals
                    // _controller.Id because of the filter.
                    var tt = _db.ChangeParams.Where(param => param.IdController == _controller.Id && param.ChangesType == 1 && param.Applied == 0).OrderByDescending(param => param.DateTimeChange);
                    if (tt.Count() == 0)
                    {
                        _logger.Info("Контроллер {0}. Нет изменений параметров.", _controller.Id);
                        return true;
                    }
                    var temp = tt.First();
                    var tRRKPhys = _db.TRK_mechanical.Where(trk_param => trk_param.IdController == temp.IdController);
                    if (tRRKPhys.Count() == 0)
                    {
                        _logger.Info("Контроллер {0}. Не найден.", temp.IdController);
                        return true;
                    }
                    DbTRK_mechanical trkPhys = tRRKPhys.First();

                    // The mechanical settings row is written at index 0 before the pending rows
                    // are deleted. If the write throws, the change rows stay for a later attempt
                    // and the method returns false.
                    _protocol.SetConfigTRK_mechanical(trkPhys, 0);
                    _logger.Info("Контроллер {0}. Запись коэффициента успешно  завершена.", _controller.Id);

                    // Deletes all matching pending rows, not just the newest one, because a single
                    // write sends the current settings row.
                    LinqExtensions.Delete<FendevikDbChangeParams>(_db.ChangeParams.Where(param => param.IdController == _controller.Id && param.ChangesType == 1 && param.Applied == 0));
                }
                    result = true;
            }
            catch (Exception ex)
            {
                string err_msg = "Ошибка при записи коэффициента!\r\n" + ex.Message;
                _logger.Error(ex, err_msg);
            }
            return result;
        }

        /// <summary>
        /// Uploads the calibration table of one level meter, whose points are ordered by IdPoint.
        /// It uploads only when the table has exactly 200 points; any other count silently writes
        /// nothing. A missing level meter makes First throw, and that error, like any device error,
        /// only reaches the log because the method returns no result.
        /// </summary>
        protected void WriteLmTable(long id_lm)
        {
            using (var _db = new FendevikDB())
            {
                try
                {
                    var tTable = _db.LmTable.Where(tt => tt.IdLevelMeter == id_lm).OrderBy(tt => tt.IdPoint);
                    var tLM = _db.LevelMeters.Where(ty => ty.Id == id_lm).OrderBy(ty => ty.Id);
                    var _lm = tLM.First();

                    var _list = new List<LevelMeterTableData>();

                    foreach (var _tk in tTable)
                    {
                        var data = new LevelMeterTableData();

                        data.ErrorCode = 0;
                        data.LevelMm = (int)_tk.Levelmm;
                        data.Volume = (int)_tk.Volume;
                        data.Reserv = (int)_tk.Reserv;
                        _list.Add(data);
                    }

                    // The 200 points go out as 10 blocks of 20 at offsets 0, 20, …, 180. For
                    // example, j = 3 sends points 60–79 with start index 60 to the meter's
                    // IndexOnController slot.
                    if (_list.Count == 200)
                    {
                        for (int j = 0; j < 10; j++)
                        {
                            int step = 20;
                            var data_tr = new LevelMeterTableData[20];
                            int index = j * step;
                            for (int k = 0; k < 20; k++)
                            {
                                data_tr[k] = _list[index + k];
                            }

                            _protocol.GroupSetConfigLmTable(Convert.ToInt32(_lm.IndexOnController), index, 20, data_tr);
                        }
                    }
                }
                catch (Exception ex)
                {
                    string err_msg = "CalibrChartWriteDBError\r\n" + ex.Message;
                    _logger.Error(ex, err_msg);
                }
            }

        }

        /// <summary>
        /// Default reports success without reading anything.
        /// </summary>
        public virtual bool ReadUserLimits(INotifier notifier)
        {
            return true;
        }

        public virtual List<OrganizationPrice> MakeOrganizationPriceList()
        {
            return new List<OrganizationPrice>();
        }

        /// <summary>
        /// Builds the list of users, then vehicles, for this controller. Users come first, ordered
        /// by Id, from Users rows linked through ControllerUsers and filtered on IsDeleted != 0.
        /// Cars linked through ControllerCars are appended after them.
        /// </summary>
        public virtual List<ControllerUser> MakeUserList(List<OrganizationPrice> orgs, ControllerSoftwareVersion version = null)
        {
            List<ControllerUser> userList = new List<ControllerUser>();

            using (var _db = new FendevikDB())
            {
                var users = (from c in _db.Users
                             from uc in _db.ControllerUsers
                             where c.IsDeleted != 0
                             && _controller.Id == uc.IdController
                             && c.Id == uc.IdUser
                             orderby c.Id
                             select c).ToList ();

                foreach (DbUsers _user in users)
                {
                    ControllerUser user = new ControllerUser();
                    // is_dino is true when the version value is below 0x01060010 and is passed on
                    // to SetFromDataBase for each user.
                    bool is_dino = version.VersionToUint32() < 0x01060010; //1.06.00.16
                    user.SetFromDataBase(_user, is_dino);
                    userList.Add(user);
                }

                //Таблица пользователей заправляющихся транспортных средств
                var cars = (from car in _db.Cars where car.IsDeleted != 0 orderby car.Id select car);

                // The link query runs on a second context, so it can be enumerated while the outer
                // car query is still being read. It is re-enumerated for every car, and a car with
                // two link rows is added twice.
                using (var _db_1 = new FendevikDB())
                {
                    var ucars = (from ucar in _db_1.ControllerCars where _controller.Id == ucar.IdController select ucar);

                    foreach (FendevikDbCars _cars in cars)
                    {
                        foreach (FendevikDbControllerCars _uc in ucars)
                        {
                            if (_cars.Id == _uc.IdCar)
                            {
                                ControllerUser user = new ControllerUser();
                                user.SetFromDataBaseCar(_cars);
                                userList.Add(user);
                            }
                        }
                    }
                }
            }

            return userList;

        }

        /// <summary>
        /// Same selection and order as MakeUserList, producing ControllerUser10 entries instead.
        /// </summary>
        public virtual List<ControllerUser10> MakeUserList10(List<OrganizationPrice> orgs, ControllerSoftwareVersion version = null)
        {
            List<ControllerUser10> userList = new List<ControllerUser10>();

            using (var _db = new FendevikDB())
            {
                var users = (from c in _db.Users
                             from uc in _db.ControllerUsers
                             where c.IsDeleted != 0
                             && _controller.Id == uc.IdController
                             && c.Id == uc.IdUser
                             orderby c.Id
                             select c).ToList();

                foreach (DbUsers _user in users)
                {
                    ControllerUser10 user = new ControllerUser10();
                    bool is_dino = version.VersionToUint32() < 0x01060010; //1.06.00.16
                    user.SetFromDataBase(_user, is_dino);
                    userList.Add(user);
                }


                //Таблица пользователей заправляющихся транспортных средств
                var cars = (from car in _db.Cars where car.IsDeleted != 0 orderby car.Id select car);

                using (var _db_1 = new FendevikDB())
                {
                    var ucars = (from ucar in _db_1.ControllerCars where _controller.Id == ucar.IdController select ucar);

                    foreach (FendevikDbCars _cars in cars)
                    {
                        foreach (FendevikDbControllerCars _uc in ucars)
                        {
                            if (_cars.Id == _uc.IdCar)
                            {
                                ControllerUser10 user = new ControllerUser10();
                                user.SetFromDataBaseCar(_cars);
                                userList.Add(user);
                            }
                        }
                    }
                }
            }

            return userList;

        }

        /// <summary>
        /// Appends emptyCount blank users to the end of the list; zero or a negative count leaves
        /// the list unchanged.
        /// </summary>
        public virtual void MakeUserListEmptyTrail(int emptyCount, ref List<ControllerUser> userList)
        {
            if (emptyCount > 0)
            {
                for (int i = 0; i < emptyCount; i++)
                {
                    ControllerUser _cu = new ControllerUser();
                    userList.Add(_cu);
                }
            }
        }
        /// <summary>
        /// Does nothing here; the ControllerUser10 list is left as given.
        /// </summary>
        public virtual void MakeUserListEmptyTrail10(int emptyCount, ref List<ControllerUser10> userList)
        {

        }

        public virtual bool WriteOrganizations(INotifier notifier, List<OrganizationPrice> orgList, int maxCountOrgs)
        {
            return true;
        }

        public virtual bool WriteUsersAndLimits(long id_controller, INotifier notifier, int maxCountUsers, List<ControllerUser10> userList, List<UserLimit> limitList)
        {
            return true;
        }

        public virtual bool WriteUsersAndLimits(long id_controller, INotifier notifier, int index_start, ControllerUser10 userList, UserLimit limitList)
        {
            return true;
        }

        /// <summary>
        /// Writes each user into device slot i, in list order, together with that user's limit.
        /// Progress is reported as i * 100 / maxCountUsers, so user index 50 of 250 reports 20%.
        /// </summary>
        public virtual bool WriteUsersAndLimits(long id_controller, INotifier notifier, int maxCountUsers, List<ControllerUser> userList, List<UserLimit> limitList)
        {
            _logger.Info("Начало записи списка пользователей и ТС.");
            for (int i = 0; i < userList.Count; i++)
            {
                String message = _loc.GetString("WriteUserVehiclesConfig") + " (" + (i + 1) + " " + _loc.GetString("from") + " " + maxCountUsers + ")";
                if (notifier != null)
                {
                    notifier.ReportProgress(i * 100 / maxCountUsers, message);
                }
                // Проверка была ли команда отмены
                if (_protocol._structRead.token.IsCancellationRequested)
                {
                    return false;
                }

                uint id = userList[i].Id;
                // If no limit matches the user's Id, a default UserLimit is written for that slot.
                var limit = new UserLimit();
                foreach (var item in limitList)
                {
                    if (item.UserId == id)
                    {
                        limit = item;
                        break;
                    }
                }
                _logger.Debug("write limit I[{0}] ID[{1}] c[{2}]", i, limit.UserId, id_controller);

                _protocol.SetConfigUser(i, userList[i]);
                _protocol.SetUserLimit(i, limit);
            }
            _logger.Info("Cписок пользователей и ТС передан на контроллер.");

            return true;
        }
    }
}
