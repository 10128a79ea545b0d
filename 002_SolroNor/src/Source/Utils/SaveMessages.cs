/*
 * Drains a queue of controller log messages into the database, one message at a time, from the
 * front. SaveAllMessages always inserts the raw journal row first. DecodeMessageParams then turns
 * the minor code into a routing number, and a matching Save* builder produces a typed row: a
 * dispensing, GSM error, fuel delivery, level-meter reading, summator or controller event. After
 * each message the read position is written through SaveJournal. When the loop ends,
 * FillingLimitsOnWriter flags the users and cars of every saved dispensing for rewriting, and
 * SaveJournal runs once more in its final form. Each database write is retried on a fresh
 * FendevikDB before the message is given up.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Resources;
using System.Threading;
using SolroNor;
using SolroNor.Data;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;
using SolroNor.Source.Utils2.Communicator;
using NLog;
using BLToolkit.Data;
using BLToolkit.Data.Linq;
using SolroNor.Source.Data;

namespace SolroNor.Source.Utils
{
    public class SaveMessages
    {
        /// <summary>
        /// Once cancellation is requested, the save loop keeps going until the queue is empty and
        /// reports progress for each message. It does not stop at once.
        /// </summary>
        public CancellationTokenSource cancel = new CancellationTokenSource();
        /// <summary>
        /// Work queue read from index 0 by SaveAllMessages. This class only removes entries, so
        /// they must be appended by code outside it.
        /// </summary>
        public List<ControllerLoggerMessage> ControllerLoggerMessage = new List<ControllerLoggerMessage>();
        private Logger _logger;
        private ResourceManager _locDialogs;
        private LoggerInfo _loggerInfo;
        private FendevikProtocol _protocol;
        /// <summary>
        /// Fillings handed in by the constructor. Case 4 of the save loop searches them by
        /// DateFilling to mark a level reading as taken during a dispensing.
        /// </summary>
        private List<DbFillings> _listMessage;
        /// <summary>
        /// Every dispensing saved during the run. It is consumed once, after the loop, by
        /// FillingLimitsOnWriter.
        /// </summary>
        List<DbFillings> _listFillingsOnLimitsWriter = new List<DbFillings>();
        /// <summary>
        /// Fuel deliveries waiting for their closing minor-103 message. The list lives as long as
        /// this object, so a start and an end read in separate runs of SaveAllMessages on the same
        /// instance can still be paired.
        /// </summary>
        List<DbPourings2> _listMessageFillTank = new List<DbPourings2>();
        private bool _existUser0;

        /// <summary>
        /// Setting this ends the save loop before its next iteration, even if messages are still
        /// queued, unlike cancel, which drains the queue first.
        /// </summary>
        public bool isExitSaveMessages = false;

        private IProgress _progress;

        /// <summary>
        /// Only stores the collaborators; nothing runs until SaveAllMessages is called.
        /// protocol._controller.Id is read throughout as the controller every row is written for.
        /// </summary>
        public SaveMessages(Logger logger, ResourceManager locDialogs, FendevikProtocol protocol, LoggerInfo loggerInfo, List<DbFillings> listMessage, IProgress progress)
        {
            this._logger = logger;
            this._locDialogs = locDialogs;
            this._loggerInfo = loggerInfo;
            this._protocol = protocol;
            this._listMessage = listMessage;
            this._progress = progress;
        }

        /// <summary>
        /// Copies one log message, unchanged, into a journal row and inserts it through the
        /// caller's db. The caller's db may have just been recreated after an error. m_time counts
        /// seconds from 1970-01-01 and is stored as ticks of an Unspecified DateTime. For example,
        /// m_time 86400 gives the ticks of 1970-01-02 00:00. This runs for every message, including
        /// those with a nonzero ErrorCode, before any decoding.
        /// </summary>
        public void JournalMessage(FendevikDB db, ControllerLoggerMessage _listMessageController)
        {
            long ticks;
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
            dt = dt.AddSeconds(_listMessageController.m_time);
            ticks = dt.Ticks;
            FendevikDbJournalMessage journalMessage = new FendevikDbJournalMessage();
            journalMessage.DateMessage = ticks;
            journalMessage.error = _listMessageController.ErrorCode;
            journalMessage.IdController = _protocol._controller.Id;
            journalMessage.IdMessage = _listMessageController.m_msgId;
            journalMessage.idUser = _listMessageController.m_userId;
            journalMessage.TypeMajor = _listMessageController.m_codeMajor;
            journalMessage.TypeMinor = _listMessageController.m_codeMinor;
            journalMessage.params_16_0 = _listMessageController.m_params_16_0;
            journalMessage.params_16_1 = _listMessageController.m_params_16_1;
            journalMessage.params_16_2 = _listMessageController.m_params_16_2;
            journalMessage.params_16_3 = _listMessageController.m_params_16_3;
            journalMessage.params_16_4 = _listMessageController.m_params_16_4;
            journalMessage.params_32_0 = _listMessageController.m_params_32_0;
            journalMessage.params_32_1 = _listMessageController.m_params_32_1;
            journalMessage.params_32_2 = _listMessageController.m_params_32_2;
            db.Insert<FendevikDbJournalMessage>(journalMessage);
        }

        /// <summary>
        /// Main loop. It takes one message per iteration, journals it, decodes it and routes it by
        /// the code from DecodeMessage. After each message it saves the read position. It stops
        /// when isExitSaveMessages is set, or when cancel is requested and the queue is empty. The
        /// starting position comes from _journalParams.IndexLastMessage and advances once per
        /// message that decodes without error.
        /// </summary>
        public void SaveAllMessages(uint _indexFistMsg, FendevikDbJournalReadParams _journalParams)
        {
            FendevikDB db = new FendevikDB();
            var gsmMessages = db.GsmLogger;
            var pouringsMessages = db.Pourings2;
            var summators = db.Summators;

            uint indexFirstMsg = _indexFistMsg;

            long lastIndexMessage = _journalParams.IndexLastMessage;
            // The user with Id 0 is looked up only once, here, before the loop. Case 1 reads this
            // snapshot, not the live table.
            List<DbUsers> listUser0 = db.Users.Where(u => u.Id == 0).ToList();
            _logger.Info(string.Format("Контроллер: {0} Запуск Потока сохранения журнала.", _protocol._controller.Id));
            // Stays -1 until the first cancelled iteration. At that point it records how many
            // messages remain, and that count becomes the fixed total for the progress bar.
            int countMessages = -1;
            int indexProgressMessage = 0;
            int countErrorReconect = 0;
            while (!this.isExitSaveMessages)
            {
                try
                {
                    // Reset at the start of every iteration, so each message gets its own
                    // allowance of three failed attempts per stage.
                    countErrorReconect = 0;
                    if (this.cancel.IsCancellationRequested)
                    {
                        if (this.ControllerLoggerMessage.Count == 0)
                        {
                            break;
                        }
                        if (countMessages == -1)
                        {
                            countMessages = this.ControllerLoggerMessage.Count;
                        }
                        // The shown index is clamped to the captured total. Example: with 40
                        // messages queued at cancel, the first step shows 1/40 and
                        // (int)(100*1/40.0) = 2%, and the fortieth shows 100%.
                        ++indexProgressMessage;
                        if (indexProgressMessage > countMessages)
                        {
                            indexProgressMessage = countMessages;
                        }
                        this._progress.Progress(string.Format(this._locDialogs.GetString("SaveJournal"), indexProgressMessage, countMessages), (int)(100f * indexProgressMessage / (double)countMessages), this._protocol._controller.Description);
                    }
                    // With nothing queued, the loop sleeps 25 ms before polling again, so an idle
                    // loop does not spin the CPU.
                    if (this.ControllerLoggerMessage.Count == 0)
                    {
                        Thread.Sleep(25);
                    }
                    else
                    {
                        // The message is removed before it is saved. If every retry below fails,
                        // the outer catch logs the error and this message is not attempted again.
                        ControllerLoggerMessage lM = this.ControllerLoggerMessage[0];
                        this.ControllerLoggerMessage.RemoveAt(0);
                        if (lM == null)
                            continue;
                        // Each failed insert disposes the context and opens a new one before
                        // trying again. The third failure rethrows to the outer catch, which logs
                        // it and moves on to the next message.
                        while (true)
                        {
                            try
                            {
                                JournalMessage(db, lM);
                                break;
                            }
                            catch (Exception ex)
                            {
                                db.Dispose();
                                db = new FendevikDB();
                                ++countErrorReconect;
                                if (countErrorReconect == 3)
                                    throw ex;
                            }
                        }
                        int decodeMessageComeTo;
                        // DecodeMessage returns false only for a nonzero ErrorCode. Such a message
                        // stays journaled, but gets no typed row and does not advance
                        // lastIndexMessage.
                        if (this.DecodeMessage(indexFirstMsg, lM, false, out decodeMessageComeTo))
                        {
                            ++lastIndexMessage;
                            // Resetting here gives the typed save its own three attempts, even if
                            // the journal insert above needed retries.
                            countErrorReconect = 0;
                            switch (decodeMessageComeTo)
                            {
                                case 0:
                                    break;
                                case 1:
                                    while (true)
                                    {
                                        try
                                        {
                                            DbFillings fill;
                                            // A false result means the message was not a storable
                                            // dispensing, for example an unknown user. The inner
                                            // loop exits without inserting anything.
                                            if (!this.SaveMessage(indexFirstMsg, lM, out fill))
                                                break;
                                            // The fill is queued for FillingLimitsOnWriter before
                                            // the insert below. A fill whose insert later fails on
                                            // every retry is still flagged at the end of the run.
                                            _listFillingsOnLimitsWriter.Add(fill);
                                            // A dispensing for user 0 needs that user row to
                                            // exist. If the startup snapshot found none, the row
                                            // is inserted with a raw command on the shared
                                            // FendevikDBConnection, opened first if needed, and
                                            // the connection is closed afterwards.
                                            if (fill.IdUser == 0L)
                                            {
                                                if (listUser0 == null || listUser0.Count == 0)
                                                {
                                                    if (FendevikDBConnection.Connection.State != ConnectionState.Open)
                                                    {
                                                        FendevikDBConnection.Connection.Open();
                                                    }
                                                    DbUsers user0 = new DbUsers();
                                                    user0.CreateUser0();
                                                    string insertUser0 = user0.Insert2();
                                                    DbCommand command = FendevikDBConnection.Connection.CreateCommand();
                                                    command.CommandText = insertUser0;
                                                    command.ExecuteNonQuery();
                                                    FendevikDBConnection.Close();
                                                }
                                            }
                                            db.Insert<DbFillings>(fill);
                                            break;
                                        }
                                        catch (Exception ex)
                                        {
                                            this._logger.Error("Ошибка при сохранении заправок " + ex);
                                            db.Dispose();
                                            db = new FendevikDB();
                                            ++countErrorReconect;
                                            if (countErrorReconect == 3)
                                                throw ex;
                                        }
                                    }
                                    break;
                                case 2:
                                    while (true)
                                    {
                                        try
                                        {
                                            FendevikDbGsmLogger gsmMessage;
                                            this.SaveMessageGsmLog(indexFirstMsg, lM, out gsmMessage);
                                            db.Insert<FendevikDbGsmLogger>(gsmMessage);
                                            break;
                                        }
                                        catch (Exception ex)
                                        {
                                            this._logger.Error("Ошибка при сохранении сообщения GSM " + ex);
                                            db.Dispose();
                                            db = new FendevikDB();
                                            ++countErrorReconect;
                                            if (countErrorReconect == 3)
                                                throw ex;
                                        }
                                    }
                                    break;
                                case 3:
                                    while (true)
                                    {
                                        try
                                        {
                                            DbPourings2 messageFillTank;
                                            if (!this.SaveMessageFillTankLog(indexFirstMsg, lM, out messageFillTank))
                                                break;

                                            // A new delivery start comes back with Id 0 and is
                                            // inserted. A completed delivery already carries an Id
                                            // and is only updated below.
                                            if (messageFillTank.Id == 0)
                                                db.Insert<DbPourings2>(messageFillTank);
                                            // The row is read back by section and operation time
                                            // to get its database Id. That Id then becomes the
                                            // invoice number, replacing any number
                                            // SaveMessageFillTankLog set. First throws if no row
                                            // matches, which sends the step into the retry path.
                                            var checkmess = db.Pourings2.First(pourings_list =>
                                                messageFillTank.IdSection == pourings_list.IdSection
                                                && messageFillTank.DateTimeOperation == pourings_list.DateTimeOperation);

                                            messageFillTank.Id = checkmess.Id;
                                            messageFillTank.InvoiceNumber = messageFillTank.Id.ToString();
                                            db.Update<DbPourings2>(messageFillTank);
                                            break;
                                        }
                                        catch (Exception ex)
                                        {
                                            this._logger.Error("Ошибка при сохранении поступления топлива " + ex);
                                            db.Dispose();
                                            db = new FendevikDB();
                                            ++countErrorReconect;
                                            if (countErrorReconect == 3)
                                                throw ex;
                                        }
                                    }
                                    break;
                                case 4:
                                    while (true)
                                    {
                                        try
                                        {
                                            DbLevelMetersData data;
                                            this.SaveMessageLevelMeterData(indexFirstMsg, lM, out data);
                                            // DataFrom is 1 for a plain reading. It becomes 2 when
                                            // a dispensing has exactly the same timestamp, either
                                            // already stored for this controller or present in
                                            // _listMessage. The timestamp is cut to whole seconds
                                            // before comparing.
                                            data.DataFrom = 1L;
                                            DateTime date = new DateTime(data.DateMeasure);
                                            DateTime tmpDate2 = new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second, DateTimeKind.Unspecified);
                                            if (db.Fillings.Where(f => f.IdController == _protocol._controller.Id && f.DateFilling == tmpDate2.Ticks).Count() != 0)
                                            {
                                                data.DataFrom = 2L;
                                            }
                                            if (_listMessage.Where(f => f.DateFilling == tmpDate2.Ticks).Count() != 0)
                                            {
                                                data.DataFrom = 2L;
                                            }

                                            // Only readings that CheckLevelMetersData accepts for
                                            // this level meter's type are stored. Rejected
                                            // readings are dropped without a retry.
                                            if (CheckLevelMetersData(data))
                                            {
                                                db.Insert<DbLevelMetersData>(data);
                                            }
                                            break;
                                        }
                                        catch (Exception ex)
                                        {
                                            this._logger.Error("Ошибка при сохранении показаний уровнемеров " + ex);
                                            db.Dispose();
                                            db = new FendevikDB();
                                            ++countErrorReconect;
                                            if (countErrorReconect == 3)
                                                throw ex;
                                        }
                                    }
                                    break;
                                case 5:
                                    // Summators get a single attempt, with no reconnect loop. A
                                    // failure is logged and the message still counts as saved.
                                    try
                                    {
                                        FendevikDbTrkSummator messageSum;
                                        this.SaveMessageSummators(indexFirstMsg, lM, out messageSum);
                                        // Any stored row with the same controller, TRK index and
                                        // read time is deleted before the insert, so replaying a
                                        // message leaves one row per key.
                                        summators.Delete<FendevikDbTrkSummator>(storedSum => messageSum.IdController == storedSum.IdController && messageSum.IndexTrk == storedSum.IndexTrk && messageSum.DateRead == storedSum.DateRead);
                                        db.Insert<FendevikDbTrkSummator>(messageSum);
                                    }
                                    catch (Exception ex)
                                    {
                                        this._logger.Error("Ошибка при сохранении messageSum " + ex);
                                    }
                                    break;
                                case 6:
                                    while (true)
                                    {
                                        try
                                        {
                                            FendevikDbControllerEvent eventMsg;
                                            this.SaveMessageEvents(indexFirstMsg, lM, out eventMsg);
                                            db.Insert<FendevikDbControllerEvent>(eventMsg);
                                            break;
                                        }
                                        catch (Exception ex)
                                        {
                                            this._logger.Error("Ошибка при сохранении eventMsg " + ex);
                                            db.Dispose();
                                            db = new FendevikDB();
                                            ++countErrorReconect;
                                            if (countErrorReconect == 3)
                                                throw ex;
                                        }
                                    }
                                    break;
                            }
                        }
                        // Logged for every dequeued message, decoded or not. The read position is
                        // then written after each message, so an interrupted run loses at most the
                        // message in progress.
                        this._logger.Info(string.Format("Save Message: ID {0} major: {1} minor: {2}", lM.m_msgId, lM.m_codeMajor, lM.m_codeMinor));
                        this.SaveJournal(_journalParams, false, lastIndexMessage);
                    }
                }
                catch (Exception ex)
                {
                    string log = this._locDialogs.GetString("WriteDBError") + "\r\n" + ex.Message;
                    this._logger.Error(ex, log);
                }
            }
            // These run only once the loop has ended. The final SaveJournal call may insert the
            // read-parameters row, which the per-message calls never create.
            this.FillingLimitsOnWriter(db);
            this.SaveJournal(_journalParams, true, lastIndexMessage);
            this._logger.Info("Сохранение журнала событий завершено.");
            db.Dispose();
        }

        /// <summary>
        /// For each dispensing saved in this run, sets NeedWrite = 1 on every controller-user row
        /// of its user and every controller-car row of its car, then updates those rows. The
        /// lookups filter only by user or car id. A user or car that occurs in several fills is
        /// flagged again each time.
        /// </summary>
        private void FillingLimitsOnWriter(FendevikDB db)
        {
            List<DbFillings>.Enumerator enumerator = _listFillingsOnLimitsWriter.GetEnumerator();
            using (enumerator)
            {
                while (enumerator.MoveNext())
                {
                    DbFillings filling;
                    filling = enumerator.Current;
                    List<DbControllerUsers> controllerUsers = db.ControllerUsers.Where(uc => uc.IdUser == filling.IdUser).ToList();
                    for (int indexUser = 0; indexUser < controllerUsers.Count; ++indexUser)
                        controllerUsers[indexUser].NeedWrite = 1L;
                    db.Update<DbControllerUsers>(controllerUsers);
                    long idCar = filling.IdCar;
                    List<FendevikDbControllerCars> controllerCars = db.ControllerCars.Where(uc => uc.IdCar == idCar).ToList();
                    int indexCar = 0;
                    for (; indexCar < controllerCars.Count; ++indexCar)
                        controllerCars[indexCar].NeedWrite = 1L;
                    db.Update<FendevikDbControllerCars>(controllerCars);
                }
            }
        }


        /// <summary>
        /// Calls the two static duplicate-removal helpers and logs how many dispensings and journal
        /// rows each reported. Any exception is logged instead of propagated.
        /// </summary>
        private void deleteDoubleRows()
        {
            try
            {
                int countDoubleFillings = SolroNor.Data.DbFillings.DeleteTwoFillings();
                int countDoubleMessages = FendevikDbJournalMessage.DeleteTwoMessages();
                this._logger.Info(string.Format("Двойных заправок было: {0}\n", countDoubleFillings) + string.Format("Двойные записи в журнале: {0}.", countDoubleMessages));
            }
            catch (Exception ex)
            {
                this._logger.Error("Ошибка при удалении двойных записей " + ex);
            }
        }

        /// <summary>
        /// Decides whether a reading may be stored, based on the Type of the level meter matched by
        /// controller and IndexOnController. Type 0 is rejected. Type 1 needs temperature, fuel
        /// volume, density, total volume and fill all valid. Types 2 and 3 are accepted whatever
        /// the flags say. An unknown type, or no matching meter, is rejected. It opens its own
        /// FendevikDB and logs through the static FormMain._logger.
        /// </summary>
        public static bool CheckLevelMetersData(DbLevelMetersData lmMessage)
        {
            using (FendevikDB db = new FendevikDB())
            {
                var metrlevel = db.LevelMeters.Where(lm => lm.IndexOnController == lmMessage.IndexOnController & lm.IdController == lmMessage.IdController);

                if (metrlevel.Count() > 0)
                {
                    long type = metrlevel.First().Type;
                    switch (type)
                    {
                        case 0:
                            FormMain._logger.Info("Проверка показаний уровнемеров на валидность. Уровнемеры не найдены.");
                            return false;
                        case 1:
                            // Non-short-circuit & over bools still requires all five flags to be
                            // true. Level, water and mass validity are not part of this check.
                            if (lmMessage.TemperatureValid & lmMessage.FuelVolumeValid & lmMessage.DensityValid & lmMessage.AllVolumeValid & lmMessage.FillValid)
                                return true;
                            FormMain._logger.Info(string.Format("Проверка показаний уровнемеров на валидность. Контроллер {0}. Уровнемер {1} Данные не корректные, ПМП - 201. ", lmMessage.IdController, lmMessage.IndexOnController + 1L) + string.Format("Температура: {0} Объем продукта: {1} Плотность : {2} Общий объем: {3} Заполнение {4}", lmMessage.TemperatureValid, lmMessage.FuelVolumeValid, lmMessage.DensityValid, lmMessage.AllVolumeValid, lmMessage.FillValid));
                            break;
                        case 2:
                            return true;
                        case 3:
                            return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Sets controller, current time, log capacity, roll flag and IndexLastMessage on the
        /// read-parameters object. An existing row (HasData) is updated on every call. Without one,
        /// the row is inserted only when EndSave is true. A database error is logged, not thrown,
        /// so the save loop keeps running.
        /// </summary>
        public void SaveJournal(FendevikDbJournalReadParams _journalParams, bool EndSave, long IndexLastMessage)
        {
            FendevikDbJournalReadParams journalParams = _journalParams;
            journalParams.Id = journalParams.Id;
            journalParams.IdController = _protocol._controller.Id;
            journalParams.DateLastRead = DateTime.Now.Ticks;
            journalParams.MaxMessage = this._loggerInfo.MaxCountMessage;
            journalParams.IndexLastMessage = IndexLastMessage;
            journalParams.RollJournal = this._loggerInfo.HasRoll ? 1 : 0;
            using (SolroNor.Data.FendevikDB db = new SolroNor.Data.FendevikDB())
            {
                try
                {
                    if (journalParams.HasData)
                        db.Update<FendevikDbJournalReadParams>(journalParams);
                    else if (EndSave)
                        db.Insert<FendevikDbJournalReadParams>(journalParams);
                }
                catch (Exception ex)
                {
                    this._logger.Error("Контроллер {0}. Ошибка при сохранении последнего считанного сообшения. ID последнего считанного сообшения {1}. " + ex, this._protocol._controller.Id, IndexLastMessage);
                }
            }
            if (EndSave)
            {
                this._logger.Info(string.Format("Контроллер {0}. Журнал. ID последнего считанного сообшения в потоке SaveMessage {1}; \n ", this._protocol._controller.Id, IndexLastMessage) + string.Format("ID последнего считанного сообшения в потоке CotrollerReader {0}", journalParams.IndexLastMessage));
            }
            else
            {
                this._logger.Info(string.Format("Контроллер {0}. Журнал. ID последнего считанного сообшения в потоке SaveMessage {1}. ", this._protocol._controller.Id, IndexLastMessage));
            }
        }

        /// <summary>
        /// A nonzero ErrorCode logs the message index and returns false with codeMessage 0.
        /// Otherwise codeMessage is set from DecodeMessageParams inside the string.Format argument
        /// list. The formatted line goes to Debug, or to Error when isError is set; SaveAllMessages
        /// always passes false.
        /// </summary>
        private bool DecodeMessage(uint index, ControllerLoggerMessage message, bool isError, out int codeMessage)
        {
            if (message.ErrorCode != 0)
            {
                string log = string.Format("Message {0}. Error {1}", index, message.ErrorCode);
                this._logger.Info(log);
                codeMessage = 0;
                return false;
            }
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds((double)message.m_time);
            string mess = string.Format("{0} {1} USER[{2}] CAR[{3}] {4} [{5}] ID[{6}]", dt.ToString(), (codeMessage = this.DecodeMessageParams(message)), message.m_userId, message.m_params_32_2, this.DecodeTypeMessage(message.m_codeMajor), message.m_codeMinor, message.m_msgId);
            if (isError)
                this._logger.Error(mess);
            else
                this._logger.Debug(mess);
            return true;
        }

        /// <summary>
        /// Turns a major code into a short log label: 0 to 4 map to DBG, INF, ERR, FATAL and FUEL,
        /// and any other value gives UNDEF.
        /// </summary>
        private string DecodeTypeMessage(int typeMessage)
        {
            string result = "UNDEF";
            switch (typeMessage)
            {
                case 0:
                    result = "DBG";
                    break;
                case 1:
                    result = "INF";
                    break;
                case 2:
                    result = "ERR";
                    break;
                case 3:
                    result = "FATAL";
                    break;
                case 4:
                    result = "FUEL";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns the routing number used by SaveAllMessages, chosen only by m_codeMinor. 100,
        /// 101, 104 and 107 give 1 (dispensing), 110 gives 2 (GSM), 103 gives 3 (delivery), 102
        /// gives 4 (level meter), 19 gives 5 (summator), and 55 and 56 give 6 (event). Every other
        /// minor, including 106, gives 0. The major code is not checked here; the Save* builders
        /// check it themselves.
        /// </summary>
        private int DecodeMessageParams(ControllerLoggerMessage message)
        {
            int result = 0;
            string description = string.Format("Неизвестное сообщение. codeMajor[{9}], codeMinor[{10}], iduser[{0}] 32[{1}] 32[{2}] 32[{3}] 16[{4}] 16[{5}] 16[{6}] 16[{7}] 16[{8}]", message.m_userId, message.m_params_32_0, message.m_params_32_1, message.m_params_32_2, message.m_params_16_0, message.m_params_16_1, message.m_params_16_2, message.m_params_16_3, message.m_params_16_4, message.m_codeMajor, message.m_codeMinor);
            switch (message.m_codeMinor)
            {
                case 0:
                    DateTime powerOffTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds((double)message.m_params_32_0);
                    description = string.Format("Включение контроллера. Время выключения - {0}. Сброс[{1:X}]", powerOffTime.ToString(), message.m_params_16_0);
                    break;
                case 2:
                    description = string.Format("Форматирование внутренней памяти контроллера [{0},{1},{2}].", message.m_params_16_0, message.m_params_16_1, message.m_params_16_2);
                    break;
                case 8:
                    description = string.Format("Ошибка при чтении конфигурации пользователя. Номер[{0}]. Запишите новую конфигурацию!", message.m_userId + 1U);
                    break;
                case 16:
                    description = string.Format("Ошибка при чтении конфигурации остатка топлива. Ошибка[{0}]!", message.m_userId);
                    break;
                case 17:
                    description = string.Format("Ошибка при записи конфигурации остатка топлива. Ошибка[{0}]!", message.m_userId);
                    break;
                case 18:
                    description = string.Format("Ошибка. Нет связи с ТРК. Ошибка[{0}][{1}]!", message.m_userId, message.m_params_16_0);
                    break;
                case 19:
                    description = string.Format("Ливенка. Сумматор[{0}][{1:X4}] Доза = {2}!", message.m_userId, message.m_params_16_0, message.m_params_32_0);
                    result = 5;
                    break;
                case 21:
                    // The low 16 bits hold the old adjusting factor and the high 16 bits the new
                    // one, each scaled by 10000. Example: 658646800 splits into 10000 and 10050,
                    // which read as 1.0 and 1.005. m_params_32_1 splits the same way into old and
                    // new impulses per litre.
                    double adjustingFactorOld = (message.m_params_32_0 & 65535U) / 10000.0;
                    double adjustingFactorNew = (message.m_params_32_0 >> 16 & 65535U) / 10000.0;
                    long impulsePerLitreOld = message.m_params_32_1 & 65535U;
                    long impulsePerLitreNew = message.m_params_32_1 >> 16 & 65535U;
                    long countChanges = Convert.ToInt32(message.m_params_32_2);
                    description = string.Format("Изменение метрологической части: Юстировочный коэффициент было: {0} стало {1}. Число импульсов на литр было {2} стало {3}, кол-во изменений коэффициента {4}.", adjustingFactorOld.ToString(), adjustingFactorNew.ToString(), impulsePerLitreOld.ToString(), impulsePerLitreNew.ToString(), countChanges.ToString());
                    break;
                case 55:
                    result = 6;
                    break;
                case 56:
                    result = 6;
                    break;
                case 100:
                    // Volume is in hundredths of a litre and the factor in ten-thousandths.
                    // Example: m_params_32_0 = 2550 shows 25.50 л, and m_params_16_1 = 10000 shows
                    // K = 1.0000.
                    description = string.Format("Заправка {0:F2}л, импульсов - {1}. Имп/л - {2}. К - {3:F4} [{4}] OFF[0] ERROR0, ERR[{5}] STATE[{6}]", (double)message.m_params_32_0 / 100.0, message.m_params_32_1, message.m_params_16_0, (double)message.m_params_16_1 / 10000.0, message.m_params_16_2, message.m_params_16_3, message.m_params_16_4);
                    result = 1;
                    break;
                case 101:
                    description = string.Format("Заправка {0:F2}л, импульсов - {1}. Имп/л - {2}. К - {3:F4} [{4}] OFF[1] ERROR0 ERR[{5}] STATE[{6}]", (double)message.m_params_32_0 / 100.0, message.m_params_32_1, message.m_params_16_0, (double)message.m_params_16_1 / 10000.0, message.m_params_16_2, message.m_params_16_3, message.m_params_16_4);
                    result = 1;
                    break;
                case 102:
                    description = string.Format("Уровнемер [{0}]. Уровень {1} мм. Объем - {2}. %[{3}] Плотность {4} кг/м3. Температура {5}. Воды {6} мм. Достоверность {7:X4} ", message.m_params_16_0 + 1, message.m_params_32_0, message.m_params_32_1, (double)message.m_params_16_3 / 10.0, (double)message.m_params_32_2 / 10.0, (double)message.m_params_16_2 / 10.0, message.m_params_16_4, message.m_params_16_1);
                    result = 4;
                    break;
                case 103:
                    int level = (int)message.m_params_16_0;
                    int fill = (int)message.m_params_16_4;
                    // Here the two 16-bit fields 16_0 and 16_4 are joined as low and high halves
                    // into one seconds count. The tank index is shown one-based.
                    description = string.Format(FormMain._loc2.GetString("MessageFillTank"), new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds((double)message.m_params_32_0), (double)message.m_params_32_1 / 1000.0, (double)message.m_params_32_2 / 1000.0, new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds((double)((int)message.m_params_16_0 | (int)message.m_params_16_4 << 16)), (int)message.m_params_16_1 + 1, message.m_params_16_2, (double)message.m_params_16_3 / 10.0, message.m_params_16_4);
                    result = 3;
                    break;
                case 104:
                    description = string.Format("Заправка {0:F2}л, импульсов - {1}. Имп/л - {2}. К - {3:F4} [{4}] OFF[0] ERROR1 ERR[{5}] STATE[{6}]", (double)message.m_params_32_0 / 100.0, message.m_params_32_1, message.m_params_16_0, (double)message.m_params_16_1 / 10000.0, message.m_params_16_2, message.m_params_16_3, message.m_params_16_4);
                    result = 1;
                    break;
                case 106:
                    description = string.Format("Старт заправки с компьютера {0:F2}л, импульсов - {1}. Имп/л - {2}. К - {3:F4} [{4}] OFF[0] ERROR0, ERR[{5}] STATE[{6}]", (double)message.m_params_32_0 / 100.0, message.m_params_32_1, message.m_params_16_0, (double)message.m_params_16_1 / 10000.0, message.m_params_16_2, message.m_params_16_3, message.m_params_16_4);
                    result = 0;
                    break;
                case 107:
                    description = string.Format("Заправка с компьютера {0:F2}л, импульсов - {1}. Имп/л - {2}. К - {3:F4} [{4}] OFF[0] ERROR0, ERR[{5}] STATE[{6}]", (double)message.m_params_32_0 / 100.0, message.m_params_32_1, message.m_params_16_0, (double)message.m_params_16_1 / 10000.0, message.m_params_16_2, message.m_params_16_3, message.m_params_16_4);
                    result = 1;
                    break;
                case 110:
                    description = string.Format("GSM ошибка - CME[{0}], Modem[{1}], Число одинаковых ошибок идущих подряд[{2}], Состояние из которых была ошибка[{3}]", message.m_params_32_1, message.m_params_32_2, message.m_params_16_0, message.m_params_16_1);
                    result = 2;
                    break;
                case 200:
                    DateTime oldTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds((double)message.m_params_32_0);
                    DateTime newTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds((double)message.m_params_32_1);
                    description = string.Format("Установка часов. Было {0}, Стало {1}.", oldTime.ToString(), newTime.ToString());
                    break;
            }
            return result;
        }

        /// <summary>
        /// Builds a reading from a minor-102 message for the level meter whose IndexOnController
        /// equals m_params_16_0 on this controller. It returns false if the minor differs or no
        /// such meter exists. Its own FendevikDB is used only for that lookup.
        /// </summary>
        private bool SaveMessageLevelMeterData(uint index, ControllerLoggerMessage message, out DbLevelMetersData data)
        {
            using (SolroNor.Data.FendevikDB db = new SolroNor.Data.FendevikDB())
            {
                data = new SolroNor.Data.DbLevelMetersData();
                if (message.m_codeMinor != 102)
                    return false;
                IQueryable<SolroNor.Data.DbLevelMeters> metrlevel = db.LevelMeters.Where(lm => this._protocol._controller.Id == lm.IdController & (int)message.m_params_16_0 == (int)lm.IndexOnController);
                if (metrlevel.Count() == 0)
                {
                    string log = string.Format("Сохранение показаний уровнемера. Уровнемер с номером[{0}] не найден на контроллере с ID[{1}].", message.m_params_16_0, this._protocol._controller.Id);
                    this._logger.Error(log);
                    return false;
                }
                data.IdLevelMeter = metrlevel.First().Id;
                data.IdController = this._protocol._controller.Id;
                data.IdUser = message.m_userId;
                data.IndexOnController = (long)message.m_params_16_0;
                // Unlike the other timestamps in this class, this one is built with
                // DateTimeKind.Local. Its Ticks still count from the same 1970 base.
                System.DateTime measureTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local).AddSeconds((double)message.m_time);
                this._logger.Debug("Level = " + measureTime);
                data.DateMeasure = measureTime.Ticks;
                // Level and total volume are in thousandths. Example: m_params_32_0 = 1534 gives a
                // Level of 1.534.
                data.Level = (float)Math.Round(Convert.ToDouble(message.m_params_32_0 / 1000.0), 3);
                // m_params_16_1 is a bit mask of validity flags: bit 0 level, bit 1 temperature,
                // bit 2 fill, bit 3 total volume, bit 5 density and bit 7 water. Example: 0xAF
                // sets all six.
                data.LevelValid = ((int)message.m_params_16_1 & 1) == 1;
                // The cast to short makes the temperature signed. Example: 0xFFEC becomes -20,
                // which reads as -2.0.
                data.Temperature = (float)Math.Round(Convert.ToDouble((int)(short)message.m_params_16_2 / 10.0), 3);
                data.TemperatureValid = ((int)message.m_params_16_1 & 2) == 2;
                data.Fill = (float)Math.Round(Convert.ToDouble((int)message.m_params_16_3 / 10.0), 3);
                data.FillValid = ((int)message.m_params_16_1 & 4) == 4;
                data.AllVolume = (float)Math.Round(Convert.ToDouble(message.m_params_32_1 / 1000.0), 3);
                data.AllVolumeValid = ((int)message.m_params_16_1 & 8) == 8;
                // Density is in ten-thousandths and kept to four decimals. Example: 8350 gives
                // 0.835.
                data.Density = (float)Math.Round(Convert.ToDouble(message.m_params_32_2 / 10000.0), 4);
                data.DensityValid = ((int)message.m_params_16_1 & 32) == 32;
                // Mass is derived from the rounded float values. It is valid only when density and
                // total volume both are.
                data.Mass = (float)Math.Round((double)data.Density * (double)data.AllVolume, 3);
                data.MassValid = !data.DensityValid || !data.AllVolumeValid ? false : true;
                data.LevelWater = (float)Math.Round(Convert.ToDouble((int)message.m_params_16_4 / 1000.0), 3);
                data.LevelWaterValid = ((int)message.m_params_16_1 & 128) == 128;
                // The water value is subtracted from the total volume to give fuel volume. Its
                // validity needs both inputs valid.
                data.FuelVolume = (float)Math.Round((double)data.AllVolume - (double)data.LevelWater, 3);
                data.FuelVolumeValid = data.AllVolumeValid & data.LevelWaterValid;
                data.LevelCritical = 0L;
                data.LevelCriticalValid = false;
                // Set to 0 here. SaveAllMessages overwrites it with 1 or 2 before the row is
                // checked and stored.
                data.DataFrom = 0L;
                return true;
            }
        }

        /// <summary>
        /// A delivery arrives as two minor-103 messages: the first, whose start time has no pending
        /// entry, creates a new record; the next one is treated as the end and completes the
        /// record with the matching start time in _listMessageFillTank.
        /// </summary>
        private bool SaveMessageFillTankLog(uint index, ControllerLoggerMessage message, out DbPourings2 messageFill)
        {
            messageFill = new DbPourings2();
            if (message.m_codeMinor != 103)
                return false;
            using (FendevikDB db = new FendevikDB())
            {
                // The user, the level meter (matched by m_params_16_1) and a tank section for that
                // meter must all exist. Otherwise the method logs and returns false, and the
                // caller stores nothing.
                if (db.Users.Count(user => user.Id == (long)message.m_userId) == 0)
                {
                    string log = string.Format("Прием топлива. Пользователь с ID[{0}] не найден.", message.m_userId);
                    this._logger.Error(log);
                    return false;
                }
                else
                {
                    var metrLevel = db.LevelMeters.Where(lm => _protocol._controller.Id == lm.IdController && message.m_params_16_1 == lm.IndexOnController);
                    if (metrLevel.Count() == 0)
                    {
                        string log = string.Format("Прием топлива. Уровнемер с номером[{0}] не найден на контроллере с ID[{1}].", message.m_params_16_4, this._protocol._controller.Id);
                        this._logger.Error(log);
                        return false;
                    }
                    DbLevelMeters levelMeter = metrLevel.First();

                    IQueryable<DbTankSections> querySection = db.TankSections.Where(section => section.IdLevelMeter == levelMeter.Id);
                    if (querySection.Count() == 0)
                    {
                        string log = string.Format("Прием топлива. Для секции не найден уровнемер с ID[{0}]", metrLevel.First().Id);
                        this._logger.Error(log);
                        return false;
                    }

                    // Joins 16_0 and 16_4 into one 32-bit number, with 16_4 as the high half.
                    // Example: 5000 and 1 give 70536.
                    uint Inv = message.m_params_16_0 | (uint)((int)message.m_params_16_4 << 16);
                    uint time_first2 = message.m_params_32_0;
                    var cachedPourings = _listMessageFillTank.Where(pourings => pourings.DateFirst == (long)time_first2);
                    bool add = false;
                    if (cachedPourings.Count() == 0)
                    {
                        // When no pending entry matches, the database is searched for a delivery
                        // with this DateFirst in the section. A row found there is pulled into the
                        // pending list and completed. Only if both searches miss is a new delivery
                        // started.
                        var storedPourings = db.Pourings2.Where
                            (pourings => pourings.DateFirst == (long)time_first2
                            && pourings.IdSection == querySection.First().Id);
                        if (storedPourings.Count() == 0)
                        {
                            add = true;
                        }
                        else
                            _listMessageFillTank.Add(storedPourings.First());
                    }
                    if (add)
                    {
                        messageFill.IdSection = querySection.AsEnumerable().First().Id;
                        messageFill.OperationType = 0L;
                        System.DateTime startTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds((double)message.m_params_32_0);
                        messageFill.DateTimeOperation = startTime.Ticks;
                        messageFill.IdUser = message.m_userId;
                        messageFill.OperationSource = 0L;
                        messageFill.OperationLocation = 1L;
                        messageFill.InvoiceNumber = string.Empty;
                        messageFill.InvoiceDateTime = 0L;
                        messageFill.InvoiceDensity = 0.0;
                        messageFill.InvoiceTemperature = 0.0;
                        messageFill.InvoiceMass = 0.0;
                        messageFill.StartDateTime = startTime.Ticks;
                        // Level and temperature are in tenths. Volume and density are copied
                        // unscaled from m_params_32_2 and m_params_32_1.
                        messageFill.StartLevel = Convert.ToDouble((int)message.m_params_16_2) / 10.0;
                        messageFill.StartVolume = message.m_params_32_2;
                        messageFill.StartDensity = message.m_params_32_1;
                        messageFill.StartTemperature = Convert.ToDouble((int)message.m_params_16_3 / 10.0);
                        messageFill.TankTruckInfo = string.Empty;
                        messageFill.TankTruckDriver = string.Empty;
                        messageFill.TankTruckFullVolume = 0.0;
                        messageFill.TankTruckVolume = 0.0;
                        messageFill.TankTruckDensity = 0.0;
                        messageFill.FactLitre = 0.0;
                        messageFill.FactKg = 0.0;
                        messageFill.FactDensity = 0.0;
                        System.DateTime now = System.DateTime.Now;
                        messageFill.DateTimeCorrection = ConvertUtils.GetDateTimeUnspecified(now);
                        messageFill.Price = 0.0;
                        // ArrivalReady is 1 while a delivery waits for its end message. The
                        // completion branch sets it to 0.
                        messageFill.ArrivalReady = 1;

                        messageFill.DateFirst = Inv;
                        _listMessageFillTank.Add(messageFill);
                    }
                    else
                    {
                        // The end message updates the cached delivery whose start time matched.
                        messageFill = cachedPourings.Last();
                        // InvoiceVolume is the same joined 16_0 and 16_4 value computed as Inv
                        // above.
                        messageFill.InvoiceVolume = message.m_params_16_0 | (int)message.m_params_16_4 << 16;
                        messageFill.InvoiceVolumeReal = messageFill.InvoiceVolume;
                        messageFill.InvoiceVolumeDelta = 0.0;
                        messageFill.FirstEdit = false;
                        System.DateTime endTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds((double)message.m_params_32_0);
                        messageFill.EndDateTime = endTime.Ticks;
                        messageFill.EndLevel = Convert.ToDouble(message.m_params_16_2 / 10.0);
                        messageFill.EndVolume = message.m_params_32_2;
                        messageFill.EndDensity = message.m_params_32_1;
                        messageFill.EndTemperature = Convert.ToDouble(message.m_params_16_3 / 10.0);
                        // The received quantity is the end volume minus the start volume. Example:
                        // a start of 12000 and an end of 15500 give FactLitre 3500.
                        messageFill.FactLitre = (double)messageFill.EndVolume - (double)messageFill.StartVolume;
                        System.DateTime now = System.DateTime.Now;
                        messageFill.DateTimeCorrection = ConvertUtils.GetDateTimeUnspecified(now);
                        messageFill.ArrivalReady = 0;
                        messageFill.InvoiceNumber = "Fendevik BS-02";
                        // Writes the updated object back at the position where it was found in the
                        // pending list.
                        _listMessageFillTank[_listMessageFillTank.IndexOf(messageFill)] = messageFill;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Builds a dispensing for major 4 with minors 100, 101, 104, 106 or 107. Minors 106 and
        /// 107 skip the user check; for the others an unknown user yields false with an empty
        /// DbFillings that the caller skips.
        /// </summary>
        private bool SaveMessage(uint index, ControllerLoggerMessage message, out DbFillings fill)
        {
            // The out parameter is always assigned, so callers receive an empty DbFillings
            // whenever this returns false.
            fill = new DbFillings();
            if (message.m_codeMajor != 4)
                return false;
            if (message.m_codeMinor != 100 && message.m_codeMinor != 104 && message.m_codeMinor !=  101 && message.m_codeMinor != 106 && message.m_codeMinor != 107)
                return false;
            using (FendevikDB db = new FendevikDB())
            {
                if (message.m_codeMinor != 107 && message.m_codeMinor != 106)
                {
                    if (db.Users.Count(user => user.Id == (long)message.m_userId) == 0)
                    {
                        string log = string.Format("Пользователь с ID[{0}] не найден.", message.m_userId);
                        this._logger.Error(log);
                        return false;
                    }
                }

                // Clearing the top bit of m_params_32_2 gives the car id. Example: 0x80000007
                // gives 7. An unknown non-zero car is logged and replaced by 0, and the dispensing
                // is still saved.
                uint idCar = message.m_params_32_2 & 2147483647U;
                if ((int)idCar != 0 && db.Cars.Count(car => car.Id == (long)idCar) == 0)
                {
                    string log = string.Format("Транспортное средство с ID[{0}] не найдено.", idCar);
                    this._logger.Error(log);
                    idCar = 0U;
                }

                DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds((double)message.m_time);
                // First throws when this controller has no TRK_mechanical, ControllerInfo or
                // SmartTRK row. The caller's retry loop then rethrows after three tries and the
                // dispensing is lost.
                DbTRK_mechanical trkMetrologyBase = db.TRK_mechanical.First(c => c.IdController == _protocol._controller.Id);

                IQueryable<FendevikDbControllerInfo> controllerInfo = db.ControllerInfo.Where(hw => hw.IdController == _protocol._controller.Id);
                FendevikDbSmartTRK smartTrk = db.SmartTRK.First(smart => smart.IdController == _protocol._controller.Id);

                fill.IdController = _protocol._controller.Id;
                fill.IdUser = (long)message.m_userId;
                fill.IdCar = (long)idCar;

                long fuelType = trkMetrologyBase.FuelType;
                int sleeve = 0;
                fill.Sleeve = 0;

                // ControllerType decides how the sleeve is read from m_params_16_2. Types 1, 2 and
                // any other type use the base fuel with sleeve 0. Type 3 takes the bits above bit
                // 0, and type 4 the bits from bit 5 upward. The sleeve then picks the base or a
                // SmartTRK fuel type.
                switch (controllerInfo.First().ControllerType)
                {
                    case 1:
                        fuelType = trkMetrologyBase.FuelType;
                        break;
                    case 2:
                        fuelType = trkMetrologyBase.FuelType;
                        break;
                    case 3:
                        // Example: m_params_16_2 = 5 gives sleeve 2, so FuelType3 is used. Any
                        // sleeve above 3 falls back to the base fuel with Sleeve 0.
                        sleeve = (int)message.m_params_16_2 >> 1;
                        fill.Sleeve = sleeve;
                        switch (sleeve)
                        {
                            case 0:
                                fuelType = trkMetrologyBase.FuelType;
                                break;
                            case 1:
                                fuelType = smartTrk.FuelType2;
                                break;
                            case 2:
                                fuelType = smartTrk.FuelType3;
                                break;
                            case 3:
                                fuelType = smartTrk.FuelType4;
                                break;
                            default:
                                fuelType = trkMetrologyBase.FuelType;
                                fill.Sleeve = 0;
                                break;
                        }
                        break;
                    case 4:
                        // Example: m_params_16_2 = 65 gives sleeve 2, so FuelType3 is used. A
                        // sleeve above 5 keeps the base fuel but leaves Sleeve at the shifted
                        // value, because this switch has no default branch.
                        sleeve = (int)message.m_params_16_2 >> 5;
                        fill.Sleeve = sleeve;
                        switch (sleeve)
                        {
                            case 0:
                                fuelType = trkMetrologyBase.FuelType;
                                break;
                            case 1:
                                fuelType = smartTrk.FuelType2;
                                break;
                            case 2:
                                fuelType = smartTrk.FuelType3;
                                break;
                            case 3:
                                fuelType = smartTrk.FuelType4;
                                break;
                            case 4:
                                fuelType = smartTrk.FuelType5;
                                break;
                            case 5:
                                fuelType = smartTrk.FuelType6;
                                break;
                        }
                        break;
                    default:
                        fuelType = trkMetrologyBase.FuelType;
                        fill.Sleeve = 0;
                        break;
                }

                fill.IdFuel = fuelType;
                // A minor-101 dispensing, which also gets PowerOff = 1, takes its date from the
                // controller's most recent earlier journal message with TypeMinor 0. That
                // message's params_32_0 holds the power-off time. The list is ordered by Id and
                // searched from the end. If no such message exists, DateFilling keeps its default.
                if (message.m_codeMinor == 101)
                {

                    var logMessages = db.JournalMessages
                        .Where(c => c.IdController == _protocol._controller.Id && message.m_msgId > c.IdMessage)
                        .OrderBy(c => c.Id)
                        .ToList();

                    for (int i = logMessages.Count() - 1; i >= 0; i--)
                    {
                        if (logMessages[i].TypeMinor == 0)
                        {
                            DateTime logtime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds(logMessages[i].params_32_0);
                            fill.DateFilling = logtime.Ticks;
                            break;
                        }
                    }
                }
                else
                {
                    fill.DateFilling = dateTime.Ticks;
                }
                // Litres come in hundredths. Example: 4523 gives 45.23.
                fill.Litre = Convert.ToDouble(message.m_params_32_0 / 100.0);
                fill.Impulse = (long)message.m_params_32_1;
                fill.ImpulsePerLitre = (long)message.m_params_16_0;
                fill.AdjustingFactor = (long)message.m_params_16_1;
                // Bit 0 of m_params_16_2 is the dosimeter flag. It shares that field with the
                // type-3 and type-4 sleeve bits read above.
                fill.FillDosimeter = (long)(int)message.m_params_16_2 & 1;
                fill.PowerOff = message.m_codeMinor != 101 ? 0L : 1L;
                fill.TrkError = message.m_codeMinor != 104 ? 0 : 1;
                var tanks = db.Tanks;
                var communication = db.Communication;
                // Takes the first tank linked to this controller through the Communication table.
                // The tank id is 0 when none is linked.
                var controllerTanks = tanks.Join(
                    communication,
                    tank => tank.Id,
                    com => com.IDTank,
                    (tank, com) => new { tank, com })
                    .Where(t => t.com.IDController == (long)_protocol._controller.Id)
                    .Select(t => t.tank);
                if (controllerTanks.Count() == 0)
                    fill.IdTank = 0L;
                else
                    fill.IdTank = controllerTanks.First().Id;
                fill.CountErrorLink = (long)message.m_params_16_3;
                fill.StateEnd = (long)message.m_params_16_4;
            }

            string mess = string.Format("FILLING USER[{0}] CAR[{1}] FUEL[{2}] Minor[{3}] IdMess[{4}] DOSE[{5}]", fill.IdUser, fill.IdCar, fill.IdFuel, message.m_codeMinor, message.m_msgId, fill.Litre);
            this._logger.Debug(mess);

            return true;
        }

        /// <summary>
        /// Accepts only major 2 with minor 19. m_userId carries the summator in hundredths; for
        /// example, 123456 gives 1234.56. The TRK index is always 0, and the read time comes from
        /// m_time.
        /// </summary>
        public bool SaveMessageSummators(uint index, ControllerLoggerMessage message, out FendevikDbTrkSummator msgSummator)
        {
            msgSummator = new FendevikDbTrkSummator();

            if (message.m_codeMajor != 2)
                return false;
            if (message.m_codeMinor != 19)
                return false;

            var date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
            date = date.AddSeconds(message.m_time);

            msgSummator.IdController = _protocol._controller.Id;
            msgSummator.IndexTrk = 0;
            msgSummator.Summator = message.m_userId / 100.0;
            msgSummator.DateRead = date.Ticks;
            msgSummator.Doze = (long)message.m_params_32_0;
            msgSummator.Status = message.m_params_16_0;

            return true;
        }

        /// <summary>
        /// Accepts only major 2 with minor 110 and copies the error fields as they are. m_userId
        /// becomes IdMessage, and 16_0 and 16_1 become the error count and state. The three extra
        /// parameters are set to 0. The caller ignores the bool and inserts the out value either
        /// way.
        /// </summary>
        private bool SaveMessageGsmLog(uint index, ControllerLoggerMessage message, out FendevikDbGsmLogger gsmMessage)
        {
            gsmMessage = new FendevikDbGsmLogger();
            if (message.m_codeMajor != 2)
                return false;
            if (message.m_codeMinor != 110)
                return false;
            DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds((double)message.m_time);
            gsmMessage.IdController = _protocol._controller.Id;
            gsmMessage.IdMessage = message.m_userId;
            gsmMessage.DateMessage = dateTime.Ticks;
            gsmMessage.TypeMajor = message.m_codeMajor;
            gsmMessage.TypeMinor = message.m_codeMinor;
            gsmMessage.Error = message.m_params_32_0;
            gsmMessage.CmeError = message.m_params_32_1;
            gsmMessage.ModemError = message.m_params_32_2;
            gsmMessage.StateError = message.m_params_16_1;
            gsmMessage.CountError = message.m_params_16_0;
            gsmMessage.Param1 = 0L;
            gsmMessage.Param2 = 0L;
            gsmMessage.Param3 = 0L;
            return true;
        }

        /// <summary>
        /// Accepts only major 1 with minor 0, 55 or 56. Minor 56 records Start, 55 records Shutdown
        /// and 0 records the remaining enum value, dated from m_time. DecodeMessageParams routes
        /// only minors 55 and 56 here; minor 0 goes to route 0.
        /// </summary>
        private bool SaveMessageEvents(uint index, ControllerLoggerMessage message, out FendevikDbControllerEvent msgEvent)
        {
            msgEvent = new FendevikDbControllerEvent();

            if (message.m_codeMajor != 1)
                return false;
            if (message.m_codeMinor != 56 && message.m_codeMinor != 0 && message.m_codeMinor != 55)
                return false;

            var date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
            date = date.AddSeconds(message.m_time);

            msgEvent.IdController = _protocol._controller.Id;
            
            if (message.m_codeMinor == 56)
                msgEvent.EventType = (long)FendevikDbControllerEvent.Events.Start;
            else if (message.m_codeMinor == 55)
                msgEvent.EventType = (long)FendevikDbControllerEvent.Events.Shutdown;
            else
                msgEvent.EventType = (long)FendevikDbControllerEvent.Events.Еmployment;

            msgEvent.EventDate = date.Ticks;

            return true;
        }

        private static Stopwatch stop = new Stopwatch();
    }
}
