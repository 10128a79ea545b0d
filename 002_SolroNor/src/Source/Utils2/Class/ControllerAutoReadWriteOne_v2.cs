/*
 * Connects to each requested controller in turn, reads its configuration, data, status and
 * level-meter calibration tables, and saves them to FendevikDB; it can also upload user limits and
 * organizations separately. Run drives WriteSettings and RunWriteLimit drives DoWriteLimit, one
 * controller at a time. Each call opens its own database context and protocol session and closes
 * the protocol in finally once one was obtained. Progress must be set before either entry point,
 * because both paths report through it without a null check, and Cancel is passed to
 * ConnectionReserve_v2.GetProtocol. WriteSettings leaves one Status per controller in ListStatus
 * and stores an organization hash by controller Id, which DoWriteLimit later sends.
 */
using BLToolkit.Data.Linq;
using SolroNor.Data;

using SolroNor.Source.Utils2.Structs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Threading;
using SolroNor.Source.Data;
using SolroNor.Source.Utils2.Communicator;
using SolroNor.Source.Utils2.Protocol;
using SolroNor.Source.Utils2.Structs;

namespace SolroNor.Source.Utils2.Class {
    public class ControllerAutoReadWriteOne_v2 {
        private List<DbController> _requestControllers = new List<DbController>();
        private IProgress _progress;
        private CancellationTokenSource _cancel;

        /// <summary>
        /// These stay -1 until WriteSettings copies MaxUsers and MaxOrgs from the controller's info
        /// row.
        /// </summary>
        private int _countUsers = -1;
        private int _countOrgs = -1;

        /// <summary>
        /// Set only by WriteSettings, by controller Id, and passed to WriteOrganizations by DoWriteLimit.
        /// </summary>
        private Dictionary<long, uint> _hashOrgs = new Dictionary<long, uint>();

        /// <summary>
        /// WriteSettings appends one Status for each controller whose status it read; nothing here
        /// clears the list, so repeated Run calls keep adding to it.
        /// </summary>
        public List<Status> ListStatus = new List<Status>();

        public List<DbController> Controllers {
            get {
                return _requestControllers;
            }
            set {
                _requestControllers = value;
            }
        }

        public IProgress Progress {
            get {
                return _progress;
            }
            set {
                _progress = value;
            }
        }

        public CancellationTokenSource Cancel {
            get {
                return _cancel;
            }
            set {
                _cancel = value;
            }
        }

        /// <summary>
        /// Returns false only when the list is empty, and true otherwise even if a controller
        /// failed, because WriteSettings catches its own errors. An exception that reaches the
        /// outer catch stops the loop for the remaining controllers.
        /// </summary>
        public bool Run() {
            if(!_requestControllers.Any()) {
                return false;
            }

            try {
                foreach(var controller in _requestControllers) {
                    WriteSettings(controller);
                    
                }
            } catch(Exception error) {
                FormMain._logger.Error("Опрос ControllerAutoReadWriteOne_v2 функция Run: "+error.Message); 
            }

            return true;
        }


        /// <summary>
        /// Config rows are loaded with First(), so a missing row throws and ends in the catch,
        /// which reports the message at 100 percent progress; finally closes the protocol on every
        /// path.
        /// </summary>
        protected void WriteSettings(DbController controller) {
            FendevikProtocol_v2 protocol = null;
            try {
                using(var db = new FendevikDB()) {

                    FendevikDbControllerInfo fendevikDbControllerInfo = db.ControllerInfo.Where(info => info.IdController == controller.Id).First();
                    FendevikDbModem modemConfig = db.ModemConfig.Where(mod => mod.IdController == controller.Id).First();
                    List<FendevikDbSmartTRK> listSmartTRK = db.SmartTRK.Where(sma => sma.IdController == controller.Id).OrderBy(c => c.IndexDispenser).ToList();
                    DbTRK_mechanical tRK_Mechanical = db.TRK_mechanical.Where(m => m.IdController == controller.Id).First();
                    ControllerDates controllerDates = db.ControllerDates.Where(cd => cd.IdController == controller.Id).First();
                    FendevikDbPrinter printerConfig = db.ControllerPrinter.Where(c => c.IdController == controller.Id).First();
                    // DateExchange is stamped before the controller is contacted, and
                    // DateExchangeOk only after every save succeeds, so a failed exchange leaves
                    // DateExchangeOk earlier than DateExchange.
                    controllerDates.DateExchange = DateTime.Now.Ticks;
                    db.Update(controllerDates);
                    protocol = ConnectionReserve_v2.GetProtocol(controller, _cancel);
                    // Connection order: open the link at the controller's address, then log on
                    // over Ethernet, then log on to the protocol; the communicator is built on
                    // this session.
                    protocol.Open((Byte)controller.Address);

                    protocol.LogonEthernet(controller.LoginController, controller.PasswordController);

                    protocol.Logon();
                    SolroNor.Source.Utils2.Communicator.Communicator communicator = CommunicatorFactory.GetCommunicator(controller, protocol);
                    bool journalReadError = false;
                    // A new params object has Id 0. If no row exists, the lookup throws, the empty
                    // catch keeps this object, and it is inserted rather than updated further
                    // down.
                    FendevikDbJournalReadParams journalReadParams = new FendevikDbJournalReadParams();
                    try {
                        journalReadParams = db.JournalParams.Where(c => c.IdController == controller.Id).First();
                    } catch {
                        //бывает что в таблице нет записи по данному контроллеру, тогда по умолчанию считываем множество записей
                    }
                    // The CPU ids are captured before the hash query and compared after it. On a
                    // mismatch the method logs and returns, skipping all saves and the final
                    // progress report.
                    long id_Cpu1 = controller.IdCpu1;
                    long id_Cpu2 = controller.IdCpu2;
                    long id_Cpu3 = controller.IdCpu3;

                    this._progress.Progress(FormMain._loc.GetString("AutoWrite"), 10, controller.Description);

                    HashGetControllerInfo_2_0 hashGetControllerInfo;
                    hashGetControllerInfo.HashDataOrganizations = 0;
                    hashGetControllerInfo.HashConfigurationController = 0;
                    hashGetControllerInfo.HashDataUsers = 0;
                    hashGetControllerInfo.HashExtendedData = 0;
                    hashGetControllerInfo.HashExtendedData2 = 0;
                    hashGetControllerInfo.HashGetData = 0;

                    protocol.GetHashControllerInfo(out hashGetControllerInfo, out journalReadError);
                    //если id контроллера изменились: сообщаем об этом и прерываем работу
                    if(!(controller.IdCpu1 == id_Cpu1
                       && controller.IdCpu2 == id_Cpu2
                       && controller.IdCpu3 == id_Cpu3)) {
                        string errorMessage = FormMain._loc2.GetString("ErrorsControllerReadConfigID");
                        FormMain._logger.Error(errorMessage);
                        return;
                    }

                    List<DbLevelMeters> listLevelMeters = db.LevelMeters.Where(c => c.IdController == controller.Id).OrderBy(c => c.IndexOnController).ToList();
                    List<FendevikDbLevelMeterParams> listLevelMetersParams = new List<FendevikDbLevelMeterParams>();
                    // Exactly four level meters are assumed per controller; with fewer rows,
                    // listLevelMeters[i] throws and the catch aborts the whole exchange.
                    for(int i = 0; i < 4; i++) {
                        FendevikDbLevelMeterParams fendevikDbLevelMeterParams = db.LevelMetersParams.Where(c => c.IdLevelMeter == listLevelMeters[i].Id).First();
                        listLevelMetersParams.Add(fendevikDbLevelMeterParams);
                    }
                    int fuelPrice = 0;
                    // The price is sent in hundredths, so 52.35 becomes 5235; if the fuel type has
                    // no default price, 0 is sent.
                    FendevikDbFuelPrices fuelPriceData = new DbFuelsType() { Id = tRK_Mechanical.SvoyClubFuelType }.GetDefaultPrice();
                    if(fuelPriceData != null) {
                        fuelPrice = Convert.ToInt32(fuelPriceData.Price * 100);
                    }


                    protocol.GetSettingsController(ref controller, ref modemConfig, ref listSmartTRK, ref tRK_Mechanical, ref listLevelMeters, ref listLevelMetersParams, ref fendevikDbControllerInfo, ref printerConfig, fuelPrice, hashGetControllerInfo.HashConfigurationController);
                    List<uint> lgs = new List<uint>();

                    // This status result is discarded; the status is queried again below for the
                    // Status record.
                    protocol.StatusOfController();
                    protocol.GetDataOfController(hashGetControllerInfo.HashGetData, ref controller, ref fendevikDbControllerInfo, ref journalReadParams, ref tRK_Mechanical, true, out lgs);
                    protocol.GetDataExpandedOfController(hashGetControllerInfo.HashExtendedData, ref fendevikDbControllerInfo);

                    Status status = new Status(controller);
                    status.StatusControllerMain = protocol.StatusOfController();
                    // Tests bits 1 and 2 of the main status word: values 2, 4 or 6 trigger the
                    // auto-updater query, while 1 or 8 do not.
                    if(((status.StatusControllerMain.StatusMainController >> 1) % 2 == 1) || ((status.StatusControllerMain.StatusMainController >> 2) % 2 == 1)) {
                        status.StatusAutoUpdatingMain = protocol.StatusAutoUpdater();
                    }

                    status.IsStatusRead = true;

                    // The Status is added before any database save, so a later failure still
                    // leaves it in ListStatus.
                    ListStatus.Add(status);

                    // Firmware and hardware data is read for each optional peripheral whose flag
                    // in the info row is 1.
                    if(fendevikDbControllerInfo.IsInterfacePanel == 1) {
                        protocol.GetFirmwareHardwareInterface(Device_ForBs_ver2.InterfacePanel, hashGetControllerInfo, ref fendevikDbControllerInfo, ref tRK_Mechanical);
                    }
                    if(fendevikDbControllerInfo.IsIndicator == 1) {
                        protocol.GetFirmwareHardwareInterface(Device_ForBs_ver2.Indicator, hashGetControllerInfo, ref fendevikDbControllerInfo, ref tRK_Mechanical);
                    }
                    if(fendevikDbControllerInfo.IsKeyBoard == 1) {
                        protocol.GetFirmwareHardwareInterface(Device_ForBs_ver2.KeyBoard, hashGetControllerInfo, ref fendevikDbControllerInfo, ref tRK_Mechanical);
                    }

                    if(journalReadParams.Id == 0) {
                        journalReadParams.IdController = controller.Id;
                        db.Insert(journalReadParams);
                    } else {
                        db.Update(journalReadParams);
                    }
                    #region выгружаем метрологические таблицы
                    //Таблица1
                    for(int i = 0; i < 4; i++) {
                        // A calibration table is read only for meters of Type 2. Their stored
                        // points are deleted first, so an empty read leaves the table empty.
                        if(listLevelMeters[i].Type == 2) {
                            this._progress.Progress(FormMain._loc.GetString("AutoWriteGradTable"), 10, controller.Description);
                            List<UInt32> volumes = new List<uint>();
                            communicator.GetGradTable(_progress, (int)listLevelMeters[i].IndexOnController, listLevelMeters[i], out volumes);
                            db.LmTable.Where(c => c.IdLevelMeter == listLevelMeters[i].Id).Delete();
                            if(volumes.Any()) { //если прочитали что-то осмысленное
                                // Points are numbered from 1 in 10 mm steps starting at 10 mm, so
                                // three volumes become points 1, 2 and 3 at 10, 20 and 30 mm.
                                int IdPoint = 1;
                                int Levelmm = 10;  //решение некорректное это считавать от 10 мм, но лучше так чем ничего:)
                                foreach(uint volume in volumes) {
                                    FendevikDbLevelMeterTable lmTable = new FendevikDbLevelMeterTable();
                                    lmTable.IdLevelMeter = listLevelMeters[i].Id;
                                    lmTable.Volume = volume;
                                    lmTable.IdPoint = IdPoint;
                                    lmTable.Levelmm = Levelmm;
                                    lmTable.Reserv = 0;
                                    db.Insert(lmTable);
                                    IdPoint++;
                                    Levelmm = Levelmm + 10;
                                }
                            }
                        }
                    }
                    #endregion
                // The journal is read only when GetHashControllerInfo reported journalReadError.
                if(journalReadError) {
                    communicator.GetJournal(_progress, tRK_Mechanical, listSmartTRK);
                }

                // Logout needs an open link; the protocol itself is closed in finally.
                if(protocol.DataLink.IsOpen) {
                    protocol.Logout();
                }

                controller.FirstConfigRead = 1;
                db.Update(controller);
                db.Update(fendevikDbControllerInfo);

                _countUsers = (int)fendevikDbControllerInfo.MaxUsers;
                _countOrgs = (int)fendevikDbControllerInfo.MaxOrgs;
                // Each controller's hash is kept by its Id for DoWriteLimit.
                _hashOrgs[controller.Id] = hashGetControllerInfo.HashDataOrganizations;
                db.Update(modemConfig);
                for(int i = 0; i < listSmartTRK.Count; i++) {
                    // Dispenser rows with Id 0 are new and get inserted; the rest are updated.
                    if(listSmartTRK[i].Id == 0) {
                        db.Insert(listSmartTRK[i]);
                    } else {
                        db.Update(listSmartTRK[i]);
                    }
                }
                db.Update(tRK_Mechanical);
                // Saves all four meters and their params, matching the four loaded above.
                for(int i = 0; i < 4; i++) {
                    db.Update(listLevelMeters[i]);
                    db.Update(listLevelMetersParams[i]);
                }

                controllerDates.DateExchangeOk = DateTime.Now.Ticks;
                db.Update(controllerDates);

                this._progress.Progress(FormMain._loc.GetString("AutoSuccessWrite"), 100, controller.Description);
            }

            return;
            } catch(Exception err) {
                _progress.Progress(FormMain._loc.GetString("AutoErrorWrite")+": "+err.Message, 100, controller.Description);
                FormMain._logger.Info("Ошибка записи настроек: " + err.Message);
                FormMain._logger.Error(err, err.Message);
                return;
            } finally {
                if(protocol != null) {
                    protocol.Close();
                }
            }
        }

        /// <summary>
        /// Same contract as Run: returns false only for an empty list, and true otherwise.
        /// </summary>
        public bool RunWriteLimit() {
            if(!_requestControllers.Any()) {
                return false;
            }

            try {
                foreach(var controller in _requestControllers) {
                    DoWriteLimit(controller);
                }
            } catch(Exception error) {
                FormMain._logger.Error(error, error.Message);
                FormMain._logger.Error("Опрос ControllerAutoReadWriteOne_v2 функция RunWriteLimit: "+error.Message); 
            }

            return true;
        }

        /// <summary>
        /// Uploads user limits and organizations. Counts come from the database; the organization
        /// hash comes from the WriteSettings for that controller on this instance and is 0 if none ran.
        /// </summary>
        protected void DoWriteLimit(DbController controller) {
            FendevikProtocol_v2 protocol = null;
            try {
                using(var db = new FendevikDB()) {
                    protocol = ConnectionReserve_v2.GetProtocol(controller, _cancel);
                    protocol.Open((Byte)controller.Address);
                    protocol.LogonEthernet(controller.LoginController, controller.PasswordController);
                    protocol.Logon();

                    FendevikDbControllerInfo fendevikDbControllerInfo = db.ControllerInfo.Where(info => info.IdController == controller.Id).First();
                    SolroNor.Source.Utils2.Communicator.Communicator communicator = CommunicatorFactory.GetCommunicator(controller, protocol);

                    // User limits are sent before organizations. If the user write throws,
                    // organizations are skipped and the error is reported at 100 percent.
                    communicator.WriteUserLimitAll(this._progress, (int)fendevikDbControllerInfo.MaxUsers);
                    uint hashOrgs;
                    _hashOrgs.TryGetValue(controller.Id, out hashOrgs);
                    communicator.WriteOrganizations(this._progress, (int)fendevikDbControllerInfo.MaxOrgs, hashOrgs);

                    // The protocol is closed here on success and again in finally, where the inner
                    // try keeps a failing second Close from escaping.
                    protocol.Logout();
                    protocol.Close();

                }
                return;
            } catch(Exception err) {
                FormMain._logger.Error(err, err.Message);
                this._progress.Progress("Ошибка записи лимитов: "+err.Message, 100, controller.Description);
                return;
            } finally {
                try {
                    if(protocol != null) {
                        protocol.Close();
                    }
                } catch {

                }
            }
        }



        /// <summary>
        /// Holds the WriteSettings result for one controller. IsStatusRead starts false and is set
        /// true once the main status is read, and StatusAutoUpdatingMain stays unset unless status
        /// bit 1 or 2 was on.
        /// </summary>
        public class Status {
            DbController _controller;
            StatusController _statusController;
            StatusAutoUpdating _statusAutoUpdating;
            private bool _isStatusRead;
            public Status(DbController controller) {
                _controller = controller;
                _isStatusRead = false;
            }

            public DbController Controller {
                get {
                    return _controller;
                }
            }

            public StatusController StatusControllerMain {
                get {
                    return _statusController;
                }
                set {
                    _statusController = value;
                }
            }

            public StatusAutoUpdating StatusAutoUpdatingMain {
                get {
                    return _statusAutoUpdating;
                }
                set {
                    _statusAutoUpdating = value;
                }
            }

            public bool IsStatusRead {
                get {
                    return _isStatusRead;
                }
                set {
                    _isStatusRead = value;
                }
            }
        }
    }


}
