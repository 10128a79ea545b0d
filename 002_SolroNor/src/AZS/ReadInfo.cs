/*
 * Reads configuration and state from a fuel-dispensing controller through FendevikProtocol and
 * stores the results in the FendevikDB tables. Every database query is filtered by the Id of the
 * controller row held in `_protocol._controller`. Most read methods follow the same pattern: check
 * the cancellation token in `_protocol._structRead`, ask the protocol for one block of settings,
 * copy its fields onto that controller's row, and call `Update`. Failures in most methods go
 * through MessageError and return false, while a few methods rethrow or show a dialog themselves.
 * `ReadVersionAndProtocol` sets `_version` and may replace `_protocol`, so it has to run before
 * `SaveVersionSoftware` or `ReadLevelMeters`, which dereference `_version`.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using SolroNor.Data;
using SolroNor.Source;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;
using SolroNor.FTP;
using SolroNor.Source.Comunicator;
using SolroNor.Source.Data;
using BLToolkit.Data.Linq;
using NLog;

namespace SolroNor.AZS;

/// <summary>
/// All methods share `_protocol`, whose `_controller` object is also mutated in memory by several
/// methods and written back by others. A change made by one method can therefore be persisted by a
/// later, unrelated `Update` of that object.
/// </summary>
public class ReadInfo
{
    private NLog.Logger _logger;        // Объект логирования
	private ResourceManager _locDialogs;      // Объект локализации диалогов
 	private ResourceManager _locErrors;       // Объект локализации ошибок
 	/// <summary>
 	/// The form is used as the owner for centered error dialogs and as the target for status-label
 	/// text.
 	/// </summary>
 	private FormReadInfo _formReadInfo;
    /// <summary>
    /// Stays null until `ReadVersionAndProtocol` assigns it; `SaveVersionSoftware` and the firmware
    /// check in `ReadLevelMeters` dereference it.
    /// </summary>
    private ControllerSoftwareVersion _version;
    /// <summary>
    /// Comes from the constructor and is replaced by `ReadVersionAndProtocol` after `reConnect`.
    /// Its `_structRead` carries both the cancellation token and the first recorded error message.
    /// </summary>
    private FendevikProtocol _protocol;

    /// <summary>
    /// Only stores the references; `_version` is left unset here.
    /// </summary>
    public ReadInfo(NLog.Logger logger, ResourceManager locDialogs, ResourceManager locErrors,
        FormReadInfo formReadInfo, FendevikProtocol protocol)
    {
        this._logger = logger;
        this._locDialogs = locDialogs;
        this._locErrors= locErrors;
        this._formReadInfo= formReadInfo;
        this._protocol= protocol;
    }

    //Чтение времени последнего обращения к контроллеру
    public bool QueryDates(out IQueryable<ControllerDates> QueryControllerDates, out ControllerDates controllerDates,FendevikProtocol protocol)
    {
        try
        {
            // `QueryDates` uses the protocol passed in, not the `_protocol` field, for both the
            // cancellation check and the controller Id.
            using (var db = new FendevikDB())
            {
                // When cancelled, it returns false before touching the database and sets both
                // outputs to null.
                if (protocol._structRead.token.IsCancellationRequested)
                {
                    QueryControllerDates= null;
                    controllerDates = null;
                    return false;
                }

                // The query is deferred. `Count()` and `First()` each execute it again, and it is
                // also handed back to the caller through the out parameter.
                var querycontrollerDates = from cd in db.ControllerDates
                    where cd.IdController == protocol._controller.Id
                    select cd;

                // This new record, pre-filled with the controller Id, is only inserted when no row
                // exists for the controller yet.
                var tmpcontrollerDates = new ControllerDates();

                tmpcontrollerDates.IdController = protocol._controller.Id;

                // Upsert: if a row exists, its `DateExchange` is set to the current local time in
                // ticks and updated; otherwise the new record is inserted with that time.
                if (querycontrollerDates.Count() != 0)
                {
                    tmpcontrollerDates = querycontrollerDates.First();
                    tmpcontrollerDates.DateExchange = DateTime.Now.Ticks;
                    db.Update(tmpcontrollerDates);
                }
                else
                {
                    tmpcontrollerDates.DateExchange = DateTime.Now.Ticks;
                    db.Insert(tmpcontrollerDates);
                }

                QueryControllerDates= querycontrollerDates;
                controllerDates = tmpcontrollerDates;
                return true;

            }
        }
        catch (Exception ex)
        {
            // Both outputs are cleared and the exception propagates to the caller. Unlike most
            // methods here, this one does not go through MessageError.
            var msg = _locErrors.GetString("WriteDateControllerdb") + "\r\n";
            QueryControllerDates = null;
            controllerDates = null;
            throw ex;
        }
    }

    /// <summary>
    /// Чтение настроек журнала - используются для получения старых сообщений.
    /// </summary>
    /// <returns></returns>
    public bool ReadJournalParams(ref FendevikDbJournalReadParams _journalParams, bool FirstRead,FendevikProtocol protocol)
    {
        // On cancellation it returns false without touching `_journalParams` or opening the
        // database.
        if (protocol._structRead.token.IsCancellationRequested)
        {
            return false;
        }
        using (var db = new FendevikDB())
        {
            // `_state` is never changed below, so every non-exception path returns true.
            bool _state = true;

            // When `FirstRead` is true, nothing is read and the caller's `_journalParams` is
            // returned unchanged.
            if (!FirstRead)
            {
                // For a controller whose first configuration read has not happened yet, `Update`
                // is given a fresh `DbController` with only Id set. A failure here is only logged,
                // so the journal read still proceeds.
                if (protocol._controller.FirstConfigRead == 0)
                {
                    try
                    {
                        var Controller_ = new DbController();
                        Controller_.Id = protocol._controller.Id;
                        db.Update(Controller_);
                    }
                    catch (Exception e)
                    {
                        _logger.Error($"Ошибка при сбросе контроллера {protocol._controller.Id}. " + e);
                    }
                }

                // Получим настройки журнала
                try
                {
                    // With no journal row, only `HasData` is cleared on the caller's existing
                    // object, so `_journalParams` must be non-null then. Otherwise the caller's
                    // reference is replaced by the stored row.
                    var query = from par in db.JournalParams
                        where par.IdController == protocol._controller.Id
                        select par;

                    if (query.Count() == 0)
                    {
                        _journalParams.HasData = false;
                    }
                    else
                    {
                        _journalParams = query.First();
                        _journalParams.HasData = true;
                        _logger.Info(_locDialogs.GetString("JournalLastMessageIDRead") + " {0}",
                            _journalParams.IndexLastMessage);
                    }
                }
                catch (Exception ex)
                {
                    // The exception is rethrown to the caller.
                    var msg = _locErrors.GetString("ReadLogParams") + "\r\n";
                    throw ex;
                }

                return _state; // все в порядке.

                
            }

            return _state;
        }
        
    }

    /// <summary>
    /// Открытие порта и настройка протокола ТРК1
    /// </summary>
    /// <returns></returns>
    public bool ProtocolOpenWithClose(FendevikProtocol protocol)
    {
        // Запуск связи с контроллером
        // Действия на случай ошибки
        try
        {
            // The address is cast to a byte, so only its low 8 bits are used; for example, address
            // 300 opens address 44. An already-open link is closed first so that `Open` always
            // starts fresh.
            if (protocol.IsOpened(((byte) protocol._controller.Address)))
            {
                protocol.Close();
            }

            // This method returns true or throws; it never returns false.
            protocol.Open(((byte) protocol._controller.Address));

            return true;
        }
        catch (Exception ex)
        {
            var msg = _locErrors.GetString("ErrorPortOpen") + "\r\n";
            throw ex;
        }
    }

    /// <summary>
    /// Чтение версии ПО и создание экземпляра протокола ТРК1
    /// </summary>
    /// <returns></returns>
    public bool ReadVersionAndProtocol(ref ControllerSoftwareVersion version, ref FendevikProtocol protocol)
    {
        // Чтение версии ПО контроллера
        // Действия на случай ошибки
            try
            {
                // The version is stored in both the ref argument and `_version`, then written to
                // the controller row by `SaveVersionSoftware` before the cancellation check. The
                // version is therefore saved even when the run is cancelled.
                _version = version = protocol.GetVersionSoftware();
                SaveVersionSoftware();
                // `SaveVersionSoftware` writes through the `_protocol` field, not the `protocol`
                // parameter, so both should refer to the same controller.
                if (protocol._structRead.token.IsCancellationRequested)
                {
                    return false;
                }

                _logger.Info(_locDialogs.GetString("ControllerSoftwareVersion") + "{0} - используется {1}",
                    version.ToString(),
                    protocol.NameProtocol);
                // `reConnect` returns the protocol instance chosen for this firmware version. It
                // is assigned to both the caller's ref and `_protocol`, so every later method here
                // uses it.
                protocol = protocol.reConnect(version);
                _protocol = protocol;

                return true;
            }
            catch (Exception ex)
            {
                var msg = _locErrors.GetString("ReadProtocol") + "\r\n";
                throw ex;
            }
    }

    /// <summary>
    /// Reads a level meter's calibration chart from the controller in blocks of 20 points, then
    /// replaces the stored chart rows for `id_lm` inside one transaction.
    /// </summary>
    public bool ReadLmTable(int index_urov, long id_lm, long chartSize_lm,BackgroundWorker backgroundWorkerLogger)
    {
        // Действия на случай ошибки
        try
        {
            // One database context spans both the protocol reads and the final delete-and-insert.
            using (var db = new FendevikDB())
            {

                //Выбор способа выполнения групповых операции с таблицей градуировки (20 точек макс.)
                //Запрос дешевле и удобнее с точки зрения ПО и запускается только при переинициализации или первом введении в эксплуатацию.

                //Создание пустого списка
                var tmpTable_mCollection = new List<LevelMeterTableData>();

                //Получение градуировочной таблицы уровнемера пакетным способом
                var i = 0;
                // Number of full blocks is `chartSize_lm / 20`; for 47 points that is 2 blocks
                // (points 1–20 and 21–40), and `i` ends at 2 for the remainder step. Below 20
                // points the loop does not run.
                for (i = 0; i < chartSize_lm / 20; i++)
                {
                LevelMeterTableData[] tableLMdata;
                var queryNum = i * 20;
                _logger.Info(_locDialogs.GetString("ReadingTablePointsWith") + " {0}", queryNum + 1);
                _protocol.GroupGetLmTableData(index_urov, queryNum, 20, out tableLMdata);
                // Progress is `i * 100 / blocks`, computed before the block is counted; with 2
                // blocks it reports 0 and then 50.
                backgroundWorkerLogger.ReportProgress(Convert.ToInt32((i * 100) / (chartSize_lm / 20)),
                    string.Format(_locDialogs.GetString("ReadingTablePointsWith") + " {0} ({1})", queryNum + 1, index_urov));
                // Each full block contributes exactly 20 entries to the list.
                for (var index = 0; index < 20; index++)
                {
                    tmpTable_mCollection.Add(tableLMdata[index]);
                }
            }
            // Remainder step: for 47 points, `kolostat` is 7 and the request starts at offset 40
            // (point 41). The protocol is asked for 20 points, but only the first 7 entries are
            // copied.
            if (chartSize_lm % 20 != 0)
            {
                var kolostat = Convert.ToInt32(chartSize_lm) % 20;
                LevelMeterTableData[] tableLMdataostat = new LevelMeterTableData[kolostat];
                var queryNumostat = i * 20;
                // The out argument replaces the array allocated just above with whatever the
                // protocol returns.
                _protocol.GroupGetLmTableData(index_urov, queryNumostat, 20, out tableLMdataostat);
                // After the remainder block, progress is reported as 100.
                backgroundWorkerLogger.ReportProgress(100,string.Format(_locDialogs.GetString("ReadingTablePointsWith") + " {0} ({1})", queryNumostat + 1, index_urov));
                for (var index = 0; index < kolostat; index++)
                {
                    tmpTable_mCollection.Add(tableLMdataostat[index]);
                }
            }

            //Данные в БД
            var tmpTable_m = new FendevikDbLevelMeterTable();

            // Удалим таблицу для текущего уровнемера
            db.BeginTransaction();
            (from table_lm in db.LmTable
                where table_lm.IdLevelMeter == id_lm
                select table_lm)
                .Delete();
            // Заполним таблицу уровнемера
            
            for ( i = 0; i < tmpTable_mCollection.Count(); i++)
            {
                // A single `FendevikDbLevelMeterTable` object is reused for every insert, with its
                // fields overwritten on each pass.
                tmpTable_m.IdLevelMeter = id_lm;
                // `IdPoint` is the 1-based list position, so a null entry leaves a gap; a null at
                // index 3 means no row with `IdPoint` 4.
                tmpTable_m.IdPoint = i + 1;
                if (tmpTable_mCollection[i] is not null)
                {
                    tmpTable_m.Levelmm = tmpTable_mCollection[i].LevelMm;
                    tmpTable_m.Volume = tmpTable_mCollection[i].Volume;
                    tmpTable_m.Reserv = tmpTable_mCollection[i].Reserv;
                    db.Insert(tmpTable_m);
                }
            }
            // The delete and all inserts become visible together. An exception before this point
            // lands in the catch, and the transaction is not committed.
            db.CommitTransaction();

            return true;
        }
        }
        catch (Exception ex)
        {
            // This error path shows a modal box centered on the form and returns false. It does
            // not set `_structRead.MessageError` or call `TrackError`.
            var msg = _locErrors.GetString("CalibrChartReadDBError") + "\r\n"+ex.Message;
            _logger.Error(ex,msg);
            using (new CenterWinDialog(_formReadInfo))
            {
                MessageBox.Show(msg, _locDialogs.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            return false;
        }
    }

    /// <summary>
    /// Чтение информации об аппаратной части контроллера
    /// </summary>
    /// <returns></returns>
    public bool ReadHardWare()
    {
        // Действия на случай ошибки
        try
        {
            ControllerHardwareConfig hardwareConfig;
            // The hardware configuration is read before the cancellation check, but it is saved
            // only if the run was not cancelled.
            _protocol.ReadHardwareConfig(out hardwareConfig);
            if (_protocol._structRead.token.IsCancellationRequested)
            {
                return false;
            }

            // `SaveHardwareConfig` catches and reports its own errors, so a failed save still lets
            // this method return true.
            SaveHardwareConfig(hardwareConfig);
            _logger.Info(_locDialogs.GetString("ControllerInformationReadSuccessfully"));
            return true;
        }
        catch (Exception ex)
        {
            var msg = _locErrors.GetString("ReadHardWare") + "\r\n";
            MessageError(msg, ex);
            return false;
        }
    }

    /// <summary>
    /// Сохранение информации об аппаратной части контроллера
    /// </summary>
    /// <returns></returns>
    public void SaveHardwareConfig(ControllerHardwareConfig hardwareConfig)
    {
        // Действия на случай ошибки
        try
        {
            // Rebuilds the controller's info row as delete-then-insert, carrying over the stored
            // `MaxOrgs` value.
            using (var db = new FendevikDB())
            {
                // Создадим пустую запись
                var hardwareDesc = new FendevikDbControllerInfo();

                // The new record takes all fields from the hardware config; `MaxOrgs` is replaced
                // just below when an old row exists.
                hardwareDesc.SetFrom(hardwareConfig);

                try
                {
                    // Only the first matching row's `MaxOrgs` is kept, and every matching row is
                    // then deleted.
                    var query = from info in db.ControllerInfo
                        where info.IdController == _protocol._controller.Id
                        select info;

                    //Обновление данных MaxOrgs с помощью метода - ReadConfigurationsOrgs

                    var tmpBDControllerHardWare = query.First();
                    // `MaxOrgs` is written by `ReadConfigurationsOrgs`, and copying it here keeps
                    // it across a hardware re-read. With no existing row, `First()` throws, the
                    // empty catch swallows it, and the value set by `SetFrom` stays.
                    hardwareDesc.MaxOrgs = tmpBDControllerHardWare.MaxOrgs;

                    //Очистка таблицы DbControllerInfo
                    (from Info in db.ControllerInfo
                        where Info.IdController == _protocol._controller.Id
                        select Info)
                        .Delete();
                }
                catch
                {
                }

                // The insert runs whether or not an old row was found, so the controller ends up
                // with a freshly inserted row.
                hardwareDesc.IdController = _protocol._controller.Id;
                db.Insert(hardwareDesc);
            }
        }
        catch (Exception ex)
        {
            // Errors are reported with a dialog and not rethrown, so the caller cannot see the
            // failure.
            var msg = _locErrors.GetString("VersionUpdateError") + "\r\n"+ex.Message;
            _logger.Error(ex,msg);
            using (new CenterWinDialog(_formReadInfo))
            {
                MessageBox.Show(msg, _locDialogs.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// Чтение настроек ТРК1 (Проводов контроллера)
    /// </summary>
    /// <returns></returns>
    public bool ReadConfigTRK_mechanical()
    {
        // Действия на случай ошибки
            try
            {
                using (var db = new FendevikDB())
                {
                    var tmpDbTRK = new DbTRK_mechanical();

                    // A mechanical-TRK row must already exist for the controller; `First()` throws
                    // otherwise, and the catch then reports through MessageError.
                    tmpDbTRK =
                        (from TRK_mechanical in db.TRK_mechanical
                            where TRK_mechanical.IdController == _protocol._controller.Id
                            select TRK_mechanical).First();
                    // Cancellation is checked only after the stored row has been loaded.
                    if (_protocol._structRead.token.IsCancellationRequested)
                    {
                        return false;
                    }

                    // The protocol fills the loaded record in place through the ref parameter.
                    _protocol.GetConfigTRK_mechanical(ref tmpDbTRK);
                    _logger.Info($"TRK-mechanical Fuel[{tmpDbTRK.FuelType}]");
                    _logger.Info($"TRK-mechanical SvoyClub Fuel[{tmpDbTRK.SvoyClubFuelType}]");
                    // The metrological block supplies the summator value and the count of
                    // coefficient changes stored below.
                    var metrolog = _protocol.ReadMetrologParam();

                    var tmpTRK_mecanichesk = tmpDbTRK;
                    // Only `SvoyClubFuelType` is checked against FuelsType; `FuelType` is logged
                    // but not looked up.
                    var query_gsm_tfuel2 = (from fuel1 in db.FuelsType
                        where tmpTRK_mecanichesk.SvoyClubFuelType == fuel1.Id
                        select fuel1).ToList();

                    DbFuelsType tmpFuel = new DbFuelsType();
                    // When no fuel type has that Id, a placeholder named by the `UnknownFuelType`
                    // resource is inserted with external code 0 and marked for use in the app.
                    if (query_gsm_tfuel2.Count == 0)
                    {
                        _logger.Error(
                            $"Контроллер {_protocol._controller.Id}. Ошибка при чтении настроек Mechanical. Добавление неизвестного типа топлива с ID {tmpTRK_mecanichesk.SvoyClubFuelType}.");
                        tmpFuel.ShortName = _locDialogs.GetString("UnknownFuelType");
                        tmpFuel.ExternCode = 0;
                        tmpFuel.LongName = _locDialogs.GetString("UnknownFuelType");
                        tmpFuel.MeasurementUnits = 0;
                        tmpFuel.UseInApp = true;
                        var tmpId_UnknownFuel = Convert.ToInt64(db.InsertWithIdentity(tmpFuel));
                        _logger.Error(
                            $"Контроллер {_protocol._controller.Id}. Добавлен неизвестный тип топлива с ID {tmpTRK_mecanichesk.SvoyClubFuelType}.");
                        // The placeholder then takes the controller's ID, and SetUpdateId
                        // receives the ID the database gave it.
                        tmpFuel.Id = tmpDbTRK.SvoyClubFuelType;

                        tmpFuel.SetUpdateId(tmpId_UnknownFuel);
                    }

                    // Сохранение данных об аппаратной части
                    tmpDbTRK.Summator = (long)metrolog.Summator;
                    // The count is copied from the metrological block as returned by the protocol.
                    tmpDbTRK.CountChangeK = metrolog.CountCnahgeK;
                    // `Id` receives the return value of `db.Update`.
                    tmpDbTRK.Id = db.Update(tmpDbTRK);

                    _logger.Info(_locDialogs.GetString("SettingsTRKReadSuccessfully") + " используется " +
                                 _protocol.NameProtocol);
                    return true;

                }
            }
            catch (Exception ex)
            {
                var msg = _locErrors.GetString("ReadControllerMechanical") + "\r\n";
                MessageError(msg, ex);
                return false;
            }
    }

    /// <summary>
    /// Обновление даты обращения к контроллеру
    /// </summary>
    /// <returns></returns>
    public bool QueryUpdateDates(IQueryable<ControllerDates> query_dates, ControllerDates tmp_date)
    {
        // Действия на случай ошибки
            try
            {
                // Both parameters are passed by value and are overwritten here, so the caller's
                // arguments are ignored and left unchanged.
                using (var db = new FendevikDB())
                {
                    // On cancellation it returns false before querying.
                    if (_protocol._structRead.token.IsCancellationRequested)
                    {
                        return false;
                    }

                    // Обновим данные о дате открытия
                    query_dates = from cd in db.ControllerDates
                        where cd.IdController == _protocol._controller.Id
                        select cd;

                    tmp_date = new ControllerDates();

                    tmp_date.IdController = _protocol._controller.Id;

                    // Same upsert as in `QueryDates`, but on `DateExchangeOk`; `QueryDates` sets
                    // `DateExchange` instead.
                    if (query_dates.Count() != 0)
                    {
                        tmp_date = query_dates.First();
                        tmp_date.DateExchangeOk = DateTime.Now.Ticks;
                        db.Update(tmp_date);
                    }
                    else
                    {
                        tmp_date.DateExchangeOk = DateTime.Now.Ticks;
                        db.Insert(tmp_date);
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                var msg = _locErrors.GetString("UpdateDateController") + "\r\n";
                MessageError(msg, ex);
                return false;
            }
    }

    /// <summary>
    /// Обновление информации о контроллере
    /// </summary>
    /// <returns></returns>
    public bool UpdateController(bool FirstRead, long address)
    {
        // Действия на случай ошибки
            try
            {
                using (var db = new FendevikDB())
                {
                    // Запишем, что конфигурация считана (только, если первый вход на конфигурацию)
                    if (FirstRead || _protocol._controller.FirstConfigRead == 0)
                    {
                        _protocol._controller.FirstConfigRead = 1;
                    }

                    // An address of 0 means the stored address is kept.
                    if (address != 0)
                    {
                        _protocol._controller.Address = address;
                    }

                    // The whole shared controller object is written, including in-memory changes
                    // made earlier by other methods, such as CPU ids, `ControlLevel` or
                    // critical-level settings.
                    db.Update(_protocol._controller);

                    _logger.Info($"Контроллер {_protocol._controller.Id} обновлен. Первое чтение - false");
                    return true;
                }
            }
            catch (Exception ex)
            {
                var msg = _locErrors.GetString("UpdateController");
                MessageError( msg, ex);
                return false;
            }
    }

    /// <summary>
    /// Проверка ID полученного по сети и хранящегося в базе и при необходимости закрытие порта с сообщением.
    /// </summary>
    /// <returns></returns>
    public bool CheckID(bool ReadAll,long idController1, long idController2, long idController3)
    {
        // All three CPU ids must match the stored ones; any single mismatch fails the check.
        if (_protocol._controller.IdCpu1 == idController1 &&
            _protocol._controller.IdCpu2 == idController2 &&
            _protocol._controller.IdCpu3 == idController3)
        {
            return true;
        }

        // On a mismatch, the session is logged out before anything is reported.
        _protocol.Logout();
        _logger.Info(_locDialogs.GetString("ConnectionClosed"));

        var msg = _locErrors.GetString("ErrorsControllerReadConfigID");
        _logger.Info(msg);
        
        // The dialog is shown only when `ReadAll` is false. In both cases the method returns false
        // without calling MessageError, so `_structRead.MessageError` stays as it was.
        if (!ReadAll)
        {
            using (new CenterWinDialog(_formReadInfo))
            {
                MessageBox.Show(msg, _locDialogs.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        return false;
    }

    /// <summary>
    /// Чтение даты и времени из контроллера
    /// </summary>
    /// <returns></returns>
    public bool ReadDateTime()
    {
        // Действия на случай ошибки
            try
            {
                if (_protocol._structRead.token.IsCancellationRequested)
                {
                    return false;
                }

                // The controller time is only logged and is not stored.
                var time = _protocol.ReadDateTime();
                _logger.Info(_locDialogs.GetString("ControllerTimeIs") + "{0}", time.ToString());
                return true;
            }
            catch (Exception ex)
            {
                var msg = _locErrors.GetString("ReadDateTime") + "\r\n";
                MessageError(msg, ex);
                return false;
            }
    }

    /// <summary>
    /// Чтение идентификатора из контроллера
    /// </summary>
    /// <returns></returns>
    public bool ReadID( out long cpu_id1,  out long cpu_id2,  out long cpu_id3)
    {
        // The outputs are zeroed first so they are defined when the method returns early on
        // cancellation or exception.
        cpu_id1 = 0;
        cpu_id2 = 0;
        cpu_id3 = 0;
        // Действия на случай ошибки
        try
            {
                if (_protocol._structRead.token.IsCancellationRequested)
                {
                    return false;
                }

                _protocol.ReadID(out cpu_id1, out cpu_id2, out cpu_id3);
                // `X8` prints each id as 8 hex digits; for example, 305419896 is shown as
                // 12345678.
                _logger.Info(_locDialogs.GetString("ControllerId") + "- {0:X8} {1:X8} {2:X8}", cpu_id1, cpu_id2, cpu_id3);

                return true;
            }
            catch (Exception ex)
            {
                var msg = _locErrors.GetString("ReadIDcontroller") + "\r\n";
                MessageError(msg, ex);
                return false;
            }
    }

    /// <summary>
    /// Обновление информации об ID контроллера
    /// </summary>
    /// <returns></returns>
    public bool UpdateID(bool FirstRead, long cpu_id1, long cpu_id2, long cpu_id3)
    {
        // Действия на случай ошибки
            try
            {
                if (_protocol._structRead.token.IsCancellationRequested)
                {
                    return false;
                }

                using (var db = new FendevikDB())
                {

                    // Ids are stored only on a first read or while `FirstConfigRead` is still 0;
                    // otherwise the method returns true without writing. `UpdateController` sets
                    // `FirstConfigRead` to 1 in memory, so calling it before this method with
                    // `FirstRead` false skips storing the ids.
                    if (FirstRead || _protocol._controller.FirstConfigRead == 0)
                    {
                        _protocol._controller.IdCpu1 = cpu_id1;
                        _protocol._controller.IdCpu2 = cpu_id2;
                        _protocol._controller.IdCpu3 = cpu_id3;
                        db.Update(_protocol._controller);

                        _logger.Info(_locDialogs.GetString("ControllerIDSuccessfullyReadSaved"));
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                var msg = _locErrors.GetString("UpdateIDController") + "\r\n";
                MessageError(msg, ex);
                return false;
            }
    }

    /// <summary>
    /// Запись версии в базу контроллера и её обновление
    /// </summary>
    /// <returns></returns>
    public void SaveVersionSoftware()
    {
        // Requires `_version` to be set; it is called from `ReadVersionAndProtocol` right after
        // `_version` is assigned.
        using (var db = new FendevikDB())
        {
            // Запись версии
            _protocol._controller.FirmwareVersion = (_version.Major << 24) | (_version.Minor << 16) |
                                                    (_version.Bugfix << 8) | _version.Reserv;
            db.Update(_protocol._controller);
        }
    }

    /// <summary>
    /// Чтение лимитов
    /// </summary>
    /// <returns></returns>
    public bool Readlimits(bool ReadConfig_ReadLimits, Comunicator comunicator, out string _text_DoWorkOne)
    {
        // Действия на случай ошибки
            try
            {
                // Чтение лимитов админа и кассира

                _text_DoWorkOne = string.Empty;
                // When the flag is false, nothing is read and the method returns true with empty
                // text.
                if (ReadConfig_ReadLimits)
                {
                    if (_protocol._structRead.token.IsCancellationRequested)
                    {
                        return false;
                    }

                    // Progress is shown on the form's label and also logged.
                    _formReadInfo.SetTextLabelInfo(_locDialogs.GetString("ReadUserLimits"));
                    _logger.Info(_locDialogs.GetString("ReadUserLimits"));
                    // The communicator reports progress to the form through a `FormReadNotifier`.
                    // A false result only sets the label and the output text, and the method still
                    // returns true.
                    if (comunicator.ReadUserLimits(new FormReadInfo.FormReadNotifier(_formReadInfo)))
                    {
                        _formReadInfo.SetTextLabelInfo(_locDialogs.GetString("ReadUserLimitsDone"));
                        _logger.Info(_locDialogs.GetString("ReadUserLimitsDone"));
                    }
                    else
                    {
                        _formReadInfo.SetTextLabelInfo(_locDialogs.GetString("ReadUserLimitsError"));
                        _logger.Error(_locErrors.GetString("ReadUserLimitsError"));
                        _text_DoWorkOne = _locErrors.GetString("ReadUserLimitsError");
                    }
                }

                // Only an exception yields false; a reported read failure reaches the caller
                // through `_text_DoWorkOne` instead.
                return true;
            }
            catch (Exception ex)
            {
                // On an exception the same text goes both to `_text_DoWorkOne` and through
                // MessageError.
                var msg = _locErrors.GetString("ReadUserLimitsError");
                _text_DoWorkOne = msg;
                MessageError(msg, ex);
                return false;
            }
    }

    /// <summary>
    /// Чтение настроек ТРК1 (Проводов контроллера)
    /// </summary>
    /// <returns></returns>
    public bool GettmpDbTRKsmart()
    {
        // Действия на случай ошибки
            try
            {
                using (var db = new FendevikDB())
                {
                    if (_protocol._structRead.token.IsCancellationRequested)
                    {
                        return false;
                    }

                    // A smart-TRK row must already exist for the controller; `First()` throws
                    // otherwise, and the catch reports it.
                    var tmpTRK_s =
                        (from smart in db.SmartTRK
                            where smart.IdController == _protocol._controller.Id
                            select smart).First();
                    // The protocol overwrites the loaded row in place through ref, and the whole
                    // row is then saved.
                    _protocol.GetConfigTRK_smart(ref tmpTRK_s);

                    db.Update(tmpTRK_s);

                    _logger.Info(_locDialogs.GetString("SettingsTRK_s_ReadSuccessfully") + " используется " +
                                 _protocol.NameProtocol);
                    return true;
                }

            }
            catch (Exception ex)
            {
                var msg = _locErrors.GetString("ReadControllerSmart") + "\r\n";
                MessageError(msg, ex);
                return false;
            }
    }

    /// <summary>
    /// Чтение настроек передачи критического уровня
    /// </summary>
    /// <returns></returns>
    public bool ReadCriticalLevel(ref DbController _controller)
    {
        // Действия на случай ошибки
            try
            {
                using (var db = new FendevikDB())
                {
                    if (_protocol._structRead.token.IsCancellationRequested)
                    {
                        return false;
                    }

                    // The protocol writes the critical-level settings directly into the shared
                    // controller object, and the whole object is saved. Any other pending
                    // in-memory changes on it are saved too.
                    _protocol.ReadСriticalLevel(ref _protocol._controller);
                    db.Update(_protocol._controller);

                    _logger.Info("ReadСriticalLevel " + " используется " + _protocol.NameProtocol);
                    return true;
                }
            }
            catch (Exception ex)
            {
                var msg = _locErrors.GetString("ReadCrititicalLevel") + "\r\n";
                MessageError(msg, ex);
                return false;
            }

    }

    /// <summary>
    /// Чтение настроек модема
    /// </summary>
    /// <returns></returns>
    public bool ReadModem()
    {
        
        // The cancellation check and the modem-presence query are outside the try, so an exception
        // in them goes to the caller instead of MessageError.
        if (_protocol._structRead.token.IsCancellationRequested)
        {
            return false;
        }
        using (var db = new FendevikDB())
        {

            // Определение - установлен ли модем
            if ((from hasmodem in db.ControllerInfo
                    where hasmodem.IdController == _protocol._controller.Id
                    orderby hasmodem.Id
                    select hasmodem.HasModem).FirstOrDefault() == 0)
            {
                // When the first info row, ordered by Id, has `HasModem` equal to 0, the modem is
                // treated as absent and true is returned without reading.
                return true;
            }
            // Действия на случай ошибки
            try
            {
                // Чтение настроек модема
                var tmpModemConfig =
                (from modem in db.ModemConfig
                    where modem.IdController == _protocol._controller.Id
                    orderby modem.Id
                    select modem).First();
 
                // GPRS and server settings come from two separate protocol requests; a failure in
                // either one leaves the stored row untouched.
                _protocol.ReadModemGprsConfig(out var modemGprsConfig);
                _protocol.ReadModemServerConfig(out var ModemServerConfig);

                tmpModemConfig.GprsApn = modemGprsConfig.APN;
                tmpModemConfig.GprsUser = modemGprsConfig.User;
                tmpModemConfig.GprsPassword = modemGprsConfig.Password;
                // The SMS restart password is overwritten only when the device returns a value; a
                // null keeps the stored one.
                if (modemGprsConfig.SMS != null)
                {
                    tmpModemConfig.SMSRestartPwd = modemGprsConfig.SMS;
                }

                tmpModemConfig.ServerName = ModemServerConfig.ServerName;
                tmpModemConfig.ServerPort = ModemServerConfig.ServerPort;
                tmpModemConfig.ServerPing = ModemServerConfig.ServerPing;

                db.Update(tmpModemConfig);
                
                return true;
            } catch (Exception ex) {
                var msg = _locErrors.GetString("MessageErrorReadModem") + "\r\n";
                MessageError(msg, ex);
                return false;
            }
        }
    }

    /// <summary>
    /// Чтение настроек CardReader
    /// </summary>
    /// <returns></returns>
    public bool ReadCardReader()
    {

        // Действия на случай ошибки
            try
            {
                // Checks cancellation before opening the database.
                if (_protocol._structRead.token.IsCancellationRequested)
                {
                    return false;
                }

                using (var db = new FendevikDB())
                {
                    //Чтение конфигурации
                    var CardReaderData = db.CardReaderParam
                        .Where(cr => cr.IdController == _protocol._controller.Id)
                        .First();

                    _protocol.ReadCardReaderConfig(out ControllerCardReader cardReaderParams);
                    // Only `ApiKey` and `TerminalInfo` are taken from the device; the other stored
                    // columns stay as they are.
                    CardReaderData.ApiKey = cardReaderParams.ApiKey;
                    CardReaderData.TerminalInfo = cardReaderParams.TerminalInfo;

                    db.Update(CardReaderData);
                    return true;
                }

            }
            catch (Exception ex)
            {
                var msg = _locErrors.GetString("ReadCardReader") + "\r\n";
                MessageError(msg, ex);
                return false;
            }
    }

    /// <summary>
    /// Чтение параметра "Остановка по датчику уровня"
    /// </summary>
    /// <returns></returns>
    public bool ReadStopMode(out int InStopMode)
    {
        // The output starts as the stored controller value, so cancellation or an exception
        // returns that value. The device value is not saved here.
        InStopMode=(int)_protocol._controller.InStopMode;
        // Действия на случай ошибки
        try
        {
            if (_protocol._structRead.token.IsCancellationRequested)
            {
                return false;
            }

            _protocol.ReadControllerStopMode(out bool mode);

            // The device's boolean is mapped to 0 (false) or 1 (true).
            if (!mode)
            {
                InStopMode=0;
            }
            else
            {
                InStopMode=1;
            }
            return true;
        }
        catch (Exception ex)
        {
            var msg = _locErrors.GetString("ReadStartStop") + "\r\n";
            MessageError(msg, ex);
            return false;
        }
    }

    /// <summary>
    /// Чтение показаний уровнемеров (ГЗУ)
    /// </summary>
    /// <returns></returns>
    public bool ReadGroupBalanceData()
    {
        // Действия на случай ошибки
            try
            {
                // Checks cancellation before opening the database.
                if (_protocol._structRead.token.IsCancellationRequested)
                {
                    return false;
                }

                using (var db = new FendevikDB())
                {

                    // Level meters are ordered by `IndexOnController`, and `First()` takes the
                    // lowest index. With no level meter, `First()` throws and the catch reports
                    // it.
                    var query_balancedata_0 =
                        (from lm in db.LevelMeters
                            where lm.IdController == _protocol._controller.Id
                            orderby lm.IndexOnController
                            select lm).ToList();

                    var TankSectionsId = query_balancedata_0.First();
                    //Выбор способа выполнения групповых операции с таблицей остатков (8 групп макс.)

                    var query_balancedata =
                        (from section in db.TankSections
                            where TankSectionsId.Id == section.IdLevelMeter
                            orderby section.Id
                            select section).ToList();

                    //Заполнение показаний остатка по банку
                    if (query_balancedata.Count() != 0)
                    {
                        //Процедура группового чтения.
                        SectionBalance[] tmp_data;
                        // The group read is requested with arguments 0 and 4, but only element 0
                        // is used. It goes to the first section, by Id, of that first level meter.
                        _protocol.GroupGetBalanceData(0, 4, out tmp_data);
                        var TankSection_tmp =
                            query_balancedata.First(); //Объект записи для остатков (одна банка = одна запись)
                        TankSection_tmp.FuelBalanceController =
                            (Double) tmp_data[0]._balanceReal; //Заполнения данными о банке из контроллера
                        // The read time is stored as the current local time in ticks alongside the
                        // balance.
                        TankSection_tmp.DateReadController = DateTime.Now.Ticks;
                        _logger.Info(
                            _locDialogs.GetString("ConfigurationRemainingfuelInvoiceSuccessfullyRead") +
                            "{0} используется " + _protocol.NameProtocol,
                            TankSection_tmp.FuelBalanceController);
                        // With no sections for that level meter, nothing is read from the device
                        // and true is still returned.
                        db.Update(TankSection_tmp);
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                var msg = _locErrors.GetString("ReadFuelReadingsFromController") + "\r\n";
                MessageError(msg, ex);
                return false;
            }
    }

    /// <summary>
    /// Чтение максимального числа ПСИ (Программно-Секретного Ключа) купленного в контроллере
    /// </summary>
    /// <returns></returns>
    public bool ReadConfigurationsOrgs()
    {
        // Действия на случай ошибки
            try
            {
                using (var db = new FendevikDB())
                {
                    if (_protocol._structRead.token.IsCancellationRequested)
                    {
                        return false;
                    }

                    //Чтение конфигурации организаций
                    uint MaxOrgs;
                    uint OrgCount;
                    // Only `MaxOrgs` is stored; `OrgCount` is read but not saved.
                    _protocol.GetConfigurationsOrgs(out MaxOrgs, out OrgCount);
                    //Сохранение информации о максимальном числе ПСИ (в обычном контроллере это всегда 0!).

                    var ControllerHardWare =
                        (from cInfo in db.ControllerInfo
                            where cInfo.IdController == _protocol._controller.Id
                            select cInfo).First();

                    // The info row must already exist, so `SaveHardwareConfig` has to have run at
                    // least once. That method later carries this value over when it rebuilds the
                    // row.
                    ControllerHardWare.MaxOrgs = MaxOrgs;

                    db.Update(ControllerHardWare);

                    return true;
                }
            }
            catch (Exception ex)
            {
                var msg = _locErrors.GetString("ReadConfigOrgs") + "\r\n";
                MessageError(msg, ex);
                return false;
            }
    }

    public void MessageError(string message, Exception ex)
    {
        // Every failure reported through MessageError is logged.
        _logger.Error(message, ex);

        // Only the first message of a run is kept; later failures are logged but do not overwrite
        // it.
        if (_protocol._structRead.MessageError == string.Empty ||
            _protocol._structRead.MessageError == null)
        {
            _protocol._structRead.MessageError = message;
        }

        // Methods call this and then return false, so the caller sees both the flag and the stored
        // message.
        _protocol.TrackError(true);
    }

    /// <summary>
    /// Чтение настроек уровнемеров (ГЗУ)
    /// </summary>
    /// <returns></returns>
    public bool ReadLevelMeters(BackgroundWorker backgroundWorkerLogger)
    {
        // Действия на случай ошибки
            try
            {
                // The label text comes from the form's static `_loc` resources, not from
                // `_locDialogs`.
                _formReadInfo.SetTextLabelInfo(FormReadInfo._loc.GetString("ReadLevelMeter"));
                using (var db = new FendevikDB())
                {
                    // Level meters are addressed by controller index 0 to 3.
                    for (var i = 0; i < 4; ++i)
                    {
                        // Получим список имеющихся уровнемеров - их индекс и id записи о них.
                        // Перебирая индекс будем получать данные с контроллера.
                        var query_lms =
                            from lm in db.LevelMeters
                            where lm.IdController == _protocol._controller.Id && lm.IndexOnController == i &&
                                  lm.IsDeleted == 1
                            select lm;

                        if (query_lms == null)
                        {
                            break;
                        }

                        var tmpLm =
                            new DbLevelMeters();
                        // `First()` throws when no level meter matches an index, and the catch
                        // rethrows it. A matching row is therefore needed for every index that the
                        // loop reaches.
                        tmpLm = query_lms.First();

                        var query_lm_cfg =
                            from m in db.LevelMetersParams
                            where m.IdLevelMeter == tmpLm.Id
                            select m;
                        if (query_lm_cfg == null)
                        {
                            break;
                        }

                        // The params row must exist as well; it is filled in place by the protocol
                        // call below.
                        var tmpLmCfg = query_lm_cfg.First();

                        //Чтение конфигурации
                        _protocol.GetConfigLevelMeter(i, out var levelMeter, ref tmpLmCfg);
                        tmpLm.Type = levelMeter.Type;
                        tmpLm.Address = levelMeter.Address;
                        tmpLm.CalibrChartSize = levelMeter.CalibrChartSize;

                        db.Update(tmpLmCfg);
                        db.Update(tmpLm);

                        // Firmware at or above this packed value gets the extended parameter read.
                        // `_version` must already have been set by `ReadVersionAndProtocol`.
                        if (_version.VersionToUint32() >= 17114368u)
                        {
                            // Opens its own database context and updates the same params row again
                            // with the extended fields.
                            ReadLevelMetersParams(i, tmpLm, out var tmpLmLMParam);

                            // Only meters of type 2 trigger a calibration-chart read, using the
                            // chart size just read from the device.
                            if (tmpLm.Type == 2)
                            {
                                var tmp3 =
                                    string.Format(_locDialogs.GetString("ReadCalibrationChart_LS") + " [{0}] ...",
                                        i + 1);
                                _formReadInfo.SetTextLabelInfo(tmp3);
                                _logger.Info(tmp3);

                                // `ReadLmTable` shows its own error dialog. Its false result stops
                                // the loop and makes this method return false, leaving the
                                // remaining indexes unread.
                                if (!ReadLmTable(i, tmpLmLMParam.IdLevelMeter, tmpLm.CalibrChartSize,
                                        backgroundWorkerLogger))
                                {
                                    return false;
                                }
                            }
                        }
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including those from `ReadLevelMetersParams`, propagates to the
                // caller.
                throw ex;
            }
    }

    /// <summary>
    /// Чтение параметров новой версии протокола уровнемера (для контроллера с новым ПО)
    /// </summary>
    /// <param name="index"></param>
    /// <param name="tmpLm"></param>
    /// <param name="tmpLmCfg"></param>
    /// <returns></returns>
    public void ReadLevelMetersParams(int index, DbLevelMeters tmpLm,  out FendevikDbLevelMeterParams tmpLmCfg)
    {
        
        using (var db = new FendevikDB())
        {
            var query_lm_cfg2 =
                from lm_cfg2 in db.LevelMetersParams
                where lm_cfg2.IdLevelMeter == tmpLm.Id
                select lm_cfg2;

            // A params row must exist for the meter; there is no try here, so exceptions go to the
            // caller.
            tmpLmCfg = query_lm_cfg2.First();
            // The tank-section output is discarded. `ControlLevel` is put on the shared controller
            // object but not saved here; it is persisted only by a later `Update` of that object,
            // such as in `UpdateController`.
            _protocol.GetConfigLevelMeter2(index, out var _tankSectionsNull, out var tmpLmLMParam2, out var ControlLevel);
            _protocol._controller.ControlLevel = ControlLevel;
            tmpLmCfg.DelayAfterFilling = tmpLmLMParam2.DelayAfterFilling;
            tmpLmCfg.AutoWrite = tmpLmLMParam2.AutoWrite;
            tmpLmCfg.VolumeDown = tmpLmLMParam2.VolumeDown;
            tmpLmCfg.LevelDown = tmpLmLMParam2.LevelDown;
            tmpLmCfg.DestinyChange = tmpLmLMParam2.DestinyChange;
            tmpLmCfg.TemperatureChange = tmpLmLMParam2.TemperatureChange;
            tmpLmCfg.WaterLevelChange = tmpLmLMParam2.WaterLevelChange;
            tmpLmCfg.Param1 = tmpLmLMParam2.Param1;
            tmpLmCfg.Param2 = tmpLmLMParam2.Param2;
            tmpLmCfg.Param3 = tmpLmLMParam2.Param3;
            // Saves the nine copied extended fields on top of what `ReadLevelMeters` stored
            // earlier.
            db.Update(tmpLmCfg);
        }
        
    }

    /// <summary>
    /// Чтение конфигурации принтера чеков
    /// </summary>
    /// <returns></returns>
    public bool ReadtmpPrinter()
    {
        // Действия на случай ошибки
            try
            {
                using (var db = new FendevikDB())
                {
                    // There is no cancellation check here. A printer row must already exist for
                    // the controller; `First()` throws otherwise.
                    var query =
                        from c_printer in db.ControllerPrinter
                        where c_printer.IdController == _protocol._controller.Id
                        select c_printer;

                    var tmpPrinter = new FendevikDbPrinter();

                    tmpPrinter = query.First();

                    //Чтение конфигурации принтера чеков
                    FendevikDbPrinter tmpPrinter_0;
                    // The device's printer settings come back as a separate object, and only its
                    // eight fields below are copied onto the stored row.
                    _protocol.ReadPrinterConfig(out tmpPrinter_0);
                    tmpPrinter.Type = tmpPrinter_0.Type;
                    tmpPrinter.Header1 = tmpPrinter_0.Header1;
                    tmpPrinter.Header2 = tmpPrinter_0.Header2;
                    tmpPrinter.Footer = tmpPrinter_0.Footer;
                    tmpPrinter.Param1 = tmpPrinter_0.Param1;
                    tmpPrinter.Param2 = tmpPrinter_0.Param2;
                    tmpPrinter.Param3 = tmpPrinter_0.Param3;
                    tmpPrinter.Param4 = tmpPrinter_0.Param4;

                    db.Update(tmpPrinter);
                    return true;
                }
            }
            catch (Exception ex)
            {
                var msg = _locErrors.GetString("ReadConfigPrinter") + "\r\n";
                MessageError(msg, ex);
                return false;
            }

    }



}
