/*
 * Carries out the single steps of writing a configuration to a fuel controller. Most public
 * methods read their settings from the FendevikDB database, send them through the shared
 * FendevikProtocol, log the outcome and return true or false instead of throwing. The protocol
 * object is the common state: its _controller record supplies ids, firmware and settings, its
 * _structRead token lets steps stop early with false, and MessageError stores the first error text
 * there and raises the error flag. Level-meter steps branch on the controller type and on firmware
 * version thresholds. FirstlevelMeter yields the lowest-slot meter, the kind of argument
 * WriteGroupSetConfigBalanceWithlevelMeter takes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using SolroNor.Data;
using SolroNor.Source;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;
using SolroNor.Source.Data;
using SolroNor.Source.Tasks;
using BLToolkit.Data.Linq;
using NLog;

namespace SolroNor.Source.Utils.Write
{
    /// <summary>
    ///     Класс в котором описываются стандартные читалки из псевдобазального класса
    /// </summary>
    public class WriteCommonMethods
    {
        /// <summary>
        /// Receives progress messages and, through MessageError, every exception caught by these
        /// methods.
        /// </summary>
        private Logger _logger;

        /// <summary>
        /// Source of localized dialog texts such as captions, prompts and the progress-label
        /// format.
        /// </summary>
        private System.Resources.ResourceManager _locDialogs;

        /// <summary>
        /// Source of localized error headers; each catch block uses its own key, so the log and the
        /// stored message name the step that failed.
        /// </summary>
        private System.Resources.ResourceManager _locErrors;

        /// <summary>
        /// Owning form: the parent for the centered error dialog, the holder of the
        /// WhatWrite.SyncTime setting and of the progress label.
        /// </summary>
        private FormSyncConfig _formSyncConfig;

        /// <summary>
        /// Firmware version whose VersionToUint32 value is compared with fixed thresholds to choose
        /// between level-meter write formats.
        /// </summary>
        private ControllerSoftwareVersion _version;

        /// <summary>
        /// Shared connection and state: it carries the controller database record (_controller),
        /// the cancellation token and error text in _structRead, and every device command used
        /// here.
        /// </summary>
        private FendevikProtocol _protocol;

        public WriteCommonMethods(Logger logger, System.Resources.ResourceManager locDialogs,
            System.Resources.ResourceManager locErrors, FormSyncConfig formSyncConfig,
            ControllerSoftwareVersion version, FendevikProtocol protocol)
        {
            // The constructor only stores references; nothing is opened or checked, so the
            // protocol must be connected and its _controller set before any method runs.
            _logger = logger;
            _locDialogs = locDialogs;
            _locErrors = locErrors;
            _formSyncConfig = formSyncConfig;
            _version = version;
            _protocol = protocol;
            
        }

        /// <summary>
        ///     Метод выполняет общие операции, необходимые для записи данных
        /// </summary>
        /// <param name="Id">Id контроллера в базе</param>
        /// <param name="_backGroundValue"> кортеж параметров данных (object argument, DoWorkEventArgs e)</param>
        /// <returns>
        ///     <c>true</c> при успешном выполнении команды,
        ///     <c>false</c> При возникновении ошибки
        /// </returns>
        public bool ReadDataDifferenceVersions(int Id, (object argument, DoWorkEventArgs e) _backGroundValue)
        {
            try
            {
                // On cancellation the step ends with false before any logging or device traffic.
                if (_protocol._structRead.token.IsCancellationRequested)
                    return false;
                // The message puts the firmware version stored in the controller record next to
                // the numeric value of the version object.
                string message = "Версия не совпала при записи Версия в ПО " +
                    string.Format("{0} Версия контроллера {1}", _protocol._controller.FirmwareVersion, _version.VersionToUint32());
                _logger.Info(message);
                // Settings for a full controller read are built with readFirst false and a new
                // automatic-read task, then handed to FormReadInfo together with the current
                // controller record.
                var workParams = new ControllerReadConfig(false);
                var autoReadTask = new CAutoReadTask();
                var readParams = FendevikComunicator.PrepareReadControllerData(Id,
                    readFirst: false,
                    CallControllersTask: autoReadTask);
                var backgroundWorkerLogger = new FormReadInfo(workParams, readParams)
                {
                    _controller = _protocol._controller
                };

                // The read runs synchronously on the caller's background-worker arguments, so
                // progress and cancellation go through the same DoWorkEventArgs as the calling
                // write.
                backgroundWorkerLogger.backgroundWorkerLogger_DoWorkOne(_backGroundValue.argument,
                                                                        _backGroundValue.e);
                // The connection is closed and reopened at the controller's address so the
                // following steps start on a new session; Address is cast to byte, so only its low
                // eight bits reach Open.
                _protocol.Close();
                _protocol.Open((byte)_protocol._controller.Address);
                return true;
            }
            catch (Exception exception)
            {
                // Any exception from the read or the reopen is logged and recorded through
                // MessageError; the caller sees only false.
                string message = _locErrors.GetString("ReadControllerSmart") + "\r\n";
                MessageError(message, exception);
                return false;
            }
        }
        /// <summary>
        ///     Метод получает с контроллера Id и проверяет его с id в базе
        /// </summary>
        /// <param name="cpu_id1">1 часть ID</param>
        /// <param name="cpu_id2">2 часть ID</param>
        /// <param name="cpu_id3">3 часть ID</param>
        /// <returns>
        ///     <c>true</c> при успешном выполнении команды,
        ///     <c>false</c> При возникновении ошибки
        /// </returns>
        public bool ReadID(out long cpu_id1, out long cpu_id2, out long cpu_id3, FendevikProtocol _protocol)
        {
            // The out values are zeroed first, so on cancellation or failure the caller gets 0, 0,
            // 0 rather than leftover data.
            cpu_id1 = 0;
            cpu_id2 = 0;
            cpu_id3 = 0;
            try
            {
                // This method uses the protocol passed in as a parameter, which hides the field of
                // the same name; MessageError in the catch still records into the field's
                // protocol.
                if (_protocol._structRead.token.IsCancellationRequested)
                    return false;
                _protocol.ReadID(out cpu_id1, out cpu_id2, out cpu_id3);
                // Each part is logged as eight hex digits, so 255 prints as 000000FF.
                _logger.Info(_locDialogs.GetString("ControllerId") + "- {0:X8} {1:X8} {2:X8}", cpu_id1, cpu_id2, cpu_id3);
                return true;
            }
            catch (Exception exception)
            {
                string message = _locErrors.GetString("ReadIDcontroller") + "\r\n";
                MessageError(message, exception);
                return false;
            }

        }

        /// <summary>
        ///     Метод проверяет id считанный с контроллера с id в базе
        /// </summary>
        /// <param name="idController1">1 часть ID</param>
        /// <param name="idController2">2 часть ID</param>
        /// <param name="idController3">3 часть ID</param>
        /// <returns>
        ///     <c>true</c> при успешном выполнении команды,
        ///     <c>false</c> При возникновении ошибки
        /// </returns>
        public bool CheckID(long idController1, long idController2, long idController3)
        {
            try
            {
                if (_protocol._structRead.token.IsCancellationRequested)
                    return false;
                // All three parts must equal the ids stored in the controller record; one
                // differing part already counts as a mismatch.
                if (_protocol._controller.IdCpu1 == idController1 &&
                    _protocol._controller.IdCpu2 == idController2 &&
                    _protocol._controller.IdCpu3 == idController3)
                {
                    return true;
                }
                else
                {
                    // On mismatch the session is ended with Logout before the error is logged and
                    // shown, and false is returned.
                    _protocol.Logout();
                    _logger.Info("Соединение закрыто...");
                    string message = _locErrors.GetString("ConfigWriteError") + "\n" +
                        _locErrors.GetString("ControllerIDDontMatchDB");
                    _logger.Info(message);
                    // CenterWinDialog is created around the modal MessageBox with the sync form
                    // and disposed once the box is closed.
                    using (new CenterWinDialog(_formSyncConfig))
                    {
                        MessageBox.Show(message, _locDialogs.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                    return false;
                }

            }
            catch (Exception exception)
            {
                // Exceptions from the comparison or from Logout end here and also return false.
                string message = _locErrors.GetString("CheckId") + "\r\n";
                MessageError(message, exception);
                return false;
            }
        }

        /// <summary>
        ///     Метод проверяет нужно ли ввести контрроллер "по умолчанию"
        /// </summary>
        /// <returns>
        ///     <c>true</c> при успешном выполнении команды,
        ///     <c>false</c> При возникновении ошибки
        /// </returns>
        public bool SetFactoryDefaults()
        {
            try
            {
                if (_protocol._structRead.token.IsCancellationRequested)
                    return false;
                // The context is opened before the flag is checked; it is only needed to save the
                // cleared flag.
                using (FendevikDB context = new FendevikDB())
                {
                    // A DefaultSettings value of 1 marks the controller for a factory reset; any
                    // other value lets the write go on with true.
                    if (_protocol._controller.DefaultSettings == 1)
                    {
                        // The reset command is sent only if the user answers OK; Cancel skips it.
                        if (MessageBox.Show(_locDialogs.GetString("ResetFactory"),
                            _locDialogs.GetString("CAPTION_Warning"),
                            MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                        {
                            _protocol.SetFactoryDefaults();
                        }
                        // The flag is cleared and saved in both cases, so the prompt appears once
                        // per set flag, and the method then returns false whether or not the reset
                        // ran.
                        _protocol._controller.DefaultSettings = 0;
                        context.Update(_protocol._controller);
                        return false;
                    }
                    return true;
                }
            }
            catch (Exception exception)
            {
                // An exception from the dialog, the reset command or the database update ends
                // here.
                string message = _locErrors.GetString("WriteSetFactoryDefault") + "\r\n";
                MessageError(message, exception);
                return false;
            }
        }

        /// <summary>
        ///     Метод записывает конфигурацию от значений  критическго уровня топлива на контроллер 
        /// </summary>
        /// <returns>
        ///     <c>true</c> при успешном выполнении команды,
        ///     <c>false</c> При возникновении ошибки
        /// </returns>
        public bool WriteCriticalLevel()
        {
            try
            {   
                if (_protocol._structRead.token.IsCancellationRequested)
                    return false;
                // Controllers whose firmware maps to type "BS-01" skip this command and still
                // return true.
                if (ConvertUtils.GetTypeController(_protocol._controller.FirmwareVersion) != "BS-01")
                {
                    // записываем конфигурацию от значений  критическго уровня топлива
                    _protocol.WriteСriticalLevel(_protocol._controller);
                    _logger.Info("WriteСriticalLevel  используется " + _protocol.NameProtocol);
                }
                return true;
            }
            catch (Exception exception)
            {
                string message = _locErrors.GetString("WriteCriticalLevel") + "\r\n";
                MessageError(message, exception);
                return false;
            }
        }

        /// <summary>
        ///     Метод пишет дату и время в контроллер 
        /// </summary>
        /// <returns>
        ///     <c>true</c> при успешном выполнении команды,
        ///     <c>false</c> При возникновении ошибки
        /// </returns>
        public bool WriteDateTime(bool _isexit)
        {
            try
            {
                if (_protocol._structRead.token.IsCancellationRequested)
                    return false;
                //Считываем дату и время в контроллере на текущий момент и записываем полученное 
                DateTime controllerDateTime = _protocol.ReadDateTime();
                // The PC clock is the reference; diff is positive when the controller clock is
                // behind.
                DateTime nowDateTime = System.DateTime.Now;
                TimeSpan diff = nowDateTime - controllerDateTime;
                // Example: controller at 12:00:00 and PC at 12:00:25 give a difference of 25
                // seconds.
                _logger.Info("Время контроллера -  {0}. Разница - {1} секунд", controllerDateTime.ToString(), (int)diff.TotalSeconds);
                //Проверяем, нужно ли записывать время в контроллер
                _isexit = (int)_formSyncConfig.WhatWrite.SyncTime == 0 && !_isexit &&
                                                                                        Math.Abs(diff.TotalSeconds) > 10;
                // The time is written only when WhatWrite.SyncTime is 0, the _isexit argument was
                // false and the clocks differ by more than 10 seconds either way, so the 25-second
                // example is written when the other two conditions hold. _isexit is passed by
                // value, so the new value stays inside this method.
                if (_isexit)
                {
                    _logger.Info("Установка времени контроллера -  {0}", nowDateTime.ToString());
                    _protocol.WriteDateTime(nowDateTime);
                }
                return true;
            }
            catch (Exception exception)
            {
                string message = _locErrors.GetString("WriteDateTime") + "\r\n";
                MessageError(message, exception);
                return false;
            }
        }
        /// <summary>
        ///     Метод записывает конфигурацию колонки с механикой
        /// </summary>
        /// <param name="_TRK_mechanical"> колонка Механика </param>
        /// <returns>
        ///     <c>true</c> при успешном выполнении команды,
        ///     <c>false</c> При возникновении ошибки
        /// </returns>
        public bool WriteConfigTRK_mech(ref DbTRK_mechanical _TRK_mechanical)
        {
            try
            {   
                if (_protocol._structRead.token.IsCancellationRequested)
                    return false;
                //Установка конфигурации
                int price = 0;
                // A fuel type object is built with only its Id set from the pump's
                // SvoyClubFuelType, and its default price is looked up from it.
                var sc_price = new DbFuelsType { Id = _TRK_mechanical.SvoyClubFuelType };
                var price_object = sc_price.GetDefaultPrice();
                // Without a default price the pump configuration is sent with price 0.
                if (price_object != null)
                {
                    // The price is sent in hundredths: 52.35 becomes 5235 after Convert.ToInt32
                    // rounds to the nearest integer.
                    price = Convert.ToInt32(price_object.Price * 100);
                }
                // Write, then read back: CheckConfigTRK_mechanical compares the controller's
                // settings with the record just sent.
                _protocol.SetConfigTRK_mechanical(_TRK_mechanical, price);
                var mech_equals = _protocol.CheckConfigTRK_mechanical(_TRK_mechanical);
                _logger.Info("Конфигурация ТРК(m) успешно записана.");
                // The check returns true when the controller gives back what was written.
                if (!mech_equals)
                    throw new FendevikProtocolException(_locErrors.GetString("DispMechConfWriteNotMatch"));
                return true;
            }
            catch (Exception exception)
            {
                // A readback mismatch thrown above also lands here and is recorded through
                // MessageError like any other failure.
                string message = _locErrors.GetString("WriteConfigTRKMech") + "\r\n";
                MessageError(message, exception);
                return false;
            }
        }
        /// <summary>
        ///     Метод записывает конфигурацию колонки с смартом
        /// </summary>
        /// <param name="_TRK_smart"> колонка smart </param>
        /// <returns>
        ///     <c>true</c> при успешном выполнении команды,
        ///     <c>false</c> При возникновении ошибки
        /// </returns>
        public bool WriteConfigTRK_smart(ref FendevikDbSmartTRK _TRK_smart)
        {
            try
            {   
                if (_protocol._structRead.token.IsCancellationRequested)
                    return false;
                FendevikDbSmartTRK tmp_TRK_smart;
                //Установка конфигурации
                _protocol.SetConfigTRK_smart(_TRK_smart);
                // After writing, the settings are read back into a new object; the method returns
                // true as long as neither call throws.
                tmp_TRK_smart = new FendevikDbSmartTRK();
                _protocol.GetConfigTRK_smart(ref tmp_TRK_smart);
                _logger.Info("Конфигурация ТРК(s) успешно записана.");
                return true;
            }
            catch (Exception exception)
            {
                string message = _locErrors.GetString("WriteConfigTRKsmart") + "\r\n";
                MessageError(message, exception);
                return false;
            }
            

        }

        /// <summary>
        /// Writes the GPRS access settings and then the server settings from this controller's
        /// modem row in the database; returns false on cancellation or on any error.
        /// </summary>
        public bool WriteModem()
        {
            try
            {   
                if (_protocol._structRead.token.IsCancellationRequested)
                    return false;
                using (FendevikDB context = new FendevikDB())
                {
                    //Установка конфигурации
                    FendevikDbModem configModem = new FendevikDbModem();
                    // First takes the row with the lowest Id; with no modem row for this
                    // controller it throws and the step fails through the catch.
                    configModem = (from modem in context.ModemConfig
                                    where modem.IdController == _protocol._controller.Id
                                    orderby modem.Id
                                    select modem).First();

                    // Access point, user, password and SMS restart fields are copied one by one
                    // into the protocol's GPRS structure, which is sent before the server
                    // settings.
                    var modemGprs = new ControllerModemGprsConfig();
                    modemGprs.APN = configModem.GprsApn;
                    modemGprs.User = configModem.GprsUser;
                    modemGprs.Password = configModem.GprsPassword;
                    modemGprs.SMS = configModem.SMSRestartPwd;
                    //Запись конфигурации APN GPRS
                    _protocol.WriteModemGprsConfig(modemGprs);
                    //Установка конфигурации
                    var modemServer = new ControllerModemServerConfig();
                    modemServer.ServerName = configModem.ServerName;
                    // Port and ping interval are cast to int for the protocol structure.
                    modemServer.ServerPort = (int)configModem.ServerPort;
                    modemServer.ServerPing = (int)configModem.ServerPing;
                    //Запись конфигурации сервера
                    _protocol.WriteModemServerConfig(modemServer);
                    _logger.Info("Конфигурация модема успешно записана.");
                    return true;
                }
            }
            catch (Exception exception)
            {
                string message = _locErrors.GetString("WriteConfigModem") + "\r\n";
                MessageError(message, exception);
                return false;
            }
            
      
        }
        /// <summary>
        ///     Метод записывает конфигурацию уровнемеров 
        /// </summary>
        /// <param name="index">номер уровнемера</param>
        /// <param name="tmpLm">уровнемер</param>
        /// <returns>
        ///     <c>true</c> при успешном выполнении команды,
        ///     <c>false</c> При возникновении ошибки
        /// </returns>
        public bool SetConfigLevelMeterUpVersion(int index, DbLevelMeters tmpLm)
        {
            try
            {   
                if (_protocol._structRead.token.IsCancellationRequested)
                    return false;
                // Only firmware at or above the 17171712 threshold gets a command; below it the
                // method returns true without sending anything.
                using (FendevikDB context = new FendevikDB())
                {
                    //В версии 17171712 и выше есть поддержка уровнемеров с применением секций
                    if (_version.VersionToUint32() >= 17171712)
                    {
                        //Получаем ссылку на секцию
                        var lm_arr = (from lm in context.LevelMeters
                            where lm.IdController == _protocol._controller.Id
                            orderby lm.IndexOnController
                            select lm).ToList();
                        
                        //получаем первый уровнемер=первый наш
                        var tmp = lm_arr.First();
                        // Sections linked to this level meter, lowest Id first; only the first one
                        // supplies the upper volume.
                        var tank_arr =
                            (from section in context.TankSections
                                where tmpLm.Id == section.IdLevelMeter
                                orderby section.Id
                                select section).ToList();
                        // A parameter row for the meter must exist: First throws when there is
                        // none, and the step fails.
                        var lm_params = (from m in context.LevelMetersParams
                            where m.IdLevelMeter == tmpLm.Id
                            select m).First();
                        //получаем первую секцию=первую нашу
                        if (tank_arr.Count != 0)
                        {
                            var tmp_section = tank_arr.First();
                            // The first section's VolumeUp is truncated to int; with no linked
                            // section, 0 is sent in its place.
                            _protocol.SetConfigLevelMeter_1(index, tmpLm, (int)tmp_section.VolumeUp, lm_params);
                        }
                        else
                        {
                            _protocol.SetConfigLevelMeter_1(index, tmpLm, 0, lm_params);
                        }
                    }

                    return true;
                }
            }
            catch (Exception exception)
            {
                string message = _locErrors.GetString("WriteConfigLevelMeter") + "\r\n";
                MessageError(message, exception);
                return false;
            }
        }

        /// <summary>
        ///     Метод записывает настройки уровнемеров
        /// </summary>
        /// <returns>
        ///     <c>true</c> при успешном выполнении команды,
        ///     <c>false</c> При возникновении ошибки
        /// </returns>
        public bool SetConfigLevelMeter()
        {
            try
            {   
                using (FendevikDB context = new FendevikDB())
                {
                    // BS-01 controllers skip every level-meter write and return true.
                    if (ConvertUtils.GetTypeController(_protocol._controller.FirmwareVersion) != "BS-01")
                    {
                        // Slots 0 to 3 are written in order, with cancellation checked before
                        // each, so cancelling after slot 1 leaves slots 0 and 1 already written.
                        for (int i = 0; i < 4; i++)
                        {
                            if (_protocol._structRead.token.IsCancellationRequested)
                                return false;
                            // Each slot needs its own database row; a missing index makes First
                            // throw, and the remaining slots are not written.
                            var config = from lm in context.LevelMeters
                                         where lm.IdController == _protocol._controller.Id &&
                                             lm.IndexOnController == i
                                         select lm;
                            var configLm = new DbLevelMeters();
                            configLm = config.First();
                            //В версии 17171712 и выше есть поддержка уровнемеров с применением секций
                            if (_version.VersionToUint32() >= 17171712)
                            {
                                //В версии 17171712 и выше есть поддержка уровнемеров с применением секций
                                if (!SetConfigLevelMeterUpVersion(i, configLm))
                                {
                                    // A failure in the newer format stops the loop at once;
                                    // SetConfigLevelMeterUpVersion has already recorded the error,
                                    // so false is returned without a second message.
                                    return false;
                                }
                            }
                            else //В версиях ниже 17171712
                            {
                                // Firmware below the threshold takes the level-meter record in the
                                // older single-command format.
                                _protocol.SetConfigLevelMeter(i, configLm);
                            }
                        }
                        // Logged only after all four slots were sent.
                        _logger.Info("Конфигурация уровнемеров успешно записана.");
                    }
                    return true;
                }
            }
            catch (Exception exception)
            {
                string message = _locErrors.GetString("WriteConfigLevelMeter") + "\r\n";
                MessageError(message, exception);
                return false;
            }
        }

        

        /// <summary>
        ///     Метод пишет настройки принтера на контроллер
        /// </summary>
        /// <returns>
        ///     <c>true</c> при успешном выполнении команды,
        ///     <c>false</c> При возникновении ошибки
        /// </returns>
        public bool SetConfigPrinter()
        {
            try
            {
                if (_protocol._structRead.token.IsCancellationRequested)
                    return false;
                using (FendevikDB context = new FendevikDB())
                {
                    // BS-01 controllers skip the printer write and return true.
                    if (ConvertUtils.GetTypeController(_protocol._controller.FirmwareVersion) != "BS-01")
                    {
                        // First takes one printer row for this controller; with none it throws,
                        // and the error path returns false.
                        var configPrinter = from c_printer in context.ControllerPrinter
                                             where c_printer.IdController == _protocol._controller.Id
                                             select c_printer;
                        var configP = new FendevikDbPrinter();
                        configP = configPrinter.First();
                        _protocol.WriteConfigPrinter(configP);
                        _logger.Info("Конфигурация принтера успешно записана.");
                    }
                    return true;
                }
            }
            catch (Exception exception)
            {
                string message = _locErrors.GetString("WriteConfigPrinter") + "\r\n";
                MessageError(message, exception);
                return false;
            }
        }

        /// <summary>
        ///     Метод записывает "СТОП режима" на контроллер
        /// </summary>
        /// <returns>
        ///     <c>true</c> при успешном выполнении команды,
        ///     <c>false</c> При возникновении ошибки
        /// </returns>
        public bool SetStopMode()
        {
            try
            { 
                if (_protocol._structRead.token.IsCancellationRequested)
                    return false;
                // An InStopMode of 0 switches stop mode off; any other value switches it on.
                if (_protocol._controller.InStopMode == 0)
                {
                    _protocol.WriteControllerStopMode(false);
                }
                else
                {
                    _protocol.WriteControllerStopMode(true);
                }
                _logger.Info("Конфигурация СТОП режима успешно записана.");
                return true;
            }
            catch (Exception exception)
            {
                string message = _locErrors.GetString("WriteConfigStopMode") + "\r\n";
                MessageError(message, exception);
                return false;
            }
        }


        /// <summary>
        ///     Метод записывает конфигурацию считывателя карт на контроллер
        /// </summary>
        /// <returns>
        ///     <c>true</c> при успешном выполнении команды,
        ///     <c>false</c> При возникновении ошибки
        /// </returns>
        public bool WriteConfigCardReader()
        {
            try
            {
                // Here the context is opened before the cancellation check, unlike in most other
                // methods.
                using (FendevikDB context = new FendevikDB())
                {
                    if (_protocol._structRead.token.IsCancellationRequested)
                        return false;
                    var configCR = from cr in context.CardReaderParam
                                    where cr.IdController == _protocol._controller.Id
                                    select cr;
                    // A controller without a card-reader row gets one inserted with only
                    // IdController set and the other fields at their defaults, so the device is
                    // sent a default configuration and the database keeps the new row.
                    if (configCR.Count() == 0)
                    {
                        var newCR = new ControllerCardReader();
                        newCR.IdController = _protocol._controller.Id;
                        context.Insert(newCR);
                        // The query is built again after the insert so that First finds the new
                        // row.
                        configCR = from cr in context.CardReaderParam
                                where cr.IdController == _protocol._controller.Id
                                select cr;
                    }
                    var confCR = new ControllerCardReader();
                    confCR = configCR.First();
                    _protocol.WriteConfigCardReader(confCR);
                    _logger.Info("Конфигурация считывателя карт успешно записана.");
                    return true;
                }
            }
            catch (Exception exception)
            {
                string message = _locErrors.GetString("WriteConfigCardReader") + "\r\n";
                MessageError(message, exception);
                return false;
            }
        }

        /// <summary>
        ///     Метод проверяет аддрес блока управления и уровнемеров
        /// </summary>
        /// <param name="tmp">модель уровнемера из бд</param>
        /// <param name="result">результат выполнения</param>
        /// <returns>
        ///     <c>true</c> при успешном выполнении команды,
        ///     <c>false</c> При возникновении ошибки
        /// </returns>
        public bool FirstlevelMeter(out DbLevelMeters tmp, out bool result)
        {
            try
            {   
                // rez holds the return value, while result reports whether the check ran: it is
                // false only on cancellation or an exception.
                var rez= false;
                result = true;
                if (_protocol._structRead.token.IsCancellationRequested)
                {
                    result = false;
                    tmp=null;
                    return false;
                }

                using (FendevikDB context = new FendevikDB())
                {
                    // Meters are ordered by slot index, so tmp is the meter in the lowest slot;
                    // First throws when the controller has none, which ends in the catch.
                    var lm_arr = (from lm in context.LevelMeters
                        where lm.IdController == _protocol._controller.Id
                        orderby lm.IndexOnController
                        select lm).ToList();
                    tmp = lm_arr.First();
                    // The return is true only when that first meter's Type is nonzero, and tmp is
                    // handed back either way; a first meter of Type 0 gives false with result
                    // true.
                    if (tmp.Type != 0)
                    {
                        rez = true;
                    }
                    return rez;

                }
            }
            catch (Exception exception)
            {
                string message = _locErrors.GetString("FirstLevelMeter") + "\r\n";
                MessageError(message, exception);
                result = false;
                // On failure tmp is null and result false, so a caller can tell an error apart
                // from a first meter of Type 0.
                tmp=null;
                return false;
                
            }
            
        }

        /// <summary>
        ///     Метод записывает остатки топлива по секциям если уровнемеры не были записанны в контроллер
        /// </summary>
        /// <returns>
        ///     <c>true</c> при успешном выполнении команды,
        ///     <c>false</c> При возникновении ошибки
        /// </returns>
        public bool WriteGroupSetConfigBalanceNolevelMeter()
        {
            try
            {
                if (_protocol._structRead.token.IsCancellationRequested)
                    return false;
                using (FendevikDB context = new FendevikDB())
                {
                    _logger.Info("На контроллере нет уровнемеров!");

                    // Tanks are linked to this controller through the Communication table; the
                    // query has no ordering, so the first tank is whichever row the database
                    // returns first.
                    var tanks_bc = (from t in context.Tanks
                        select t).Join(context.Communication, t => t.Id, com => com.IDTank,
                        (t, com) => new {t, com})
                        .Where(h => h.com.IDController == _protocol._controller.Id)
                        .Select(h => h.t).ToList();
                    
                    // With no linked tank, or further down with no section on that tank, nothing
                    // is sent and true is returned.
                    if (tanks_bc.Count() == 0)
                    {
                        _logger.Info("На контроллере нет резервуаров!");
                        return true;
                    }
                    
                    var tmp_tank = tanks_bc.First();

                    var tank_bc = from section in context.TankSections
                        where tmp_tank.Id == section.IdTank
                        select section;

                    if (tank_bc.Count() == 0)
                    {
                        _logger.Info("На резервуаре нет секции!");
                        return true;
                    }
                    
                    var tmp_bc = tank_bc.First();
                    // All four entries get the same values from one section: the balance fields
                    // are zero and the invoice low volume and delta go in hundredths, truncated,
                    // so a VolumeDelta of 12.345 is sent as 1234.
                    SectionBalance[] balanceRight = new SectionBalance[4];
                    for (int i = 0; i < 4; i++)
                    {
                        balanceRight[i] = new SectionBalance();
                        balanceRight[i]._useBalance = 0;
                        balanceRight[i]._balanceReal = 0;
                        balanceRight[i]._balanceInvoice = 0;
                        balanceRight[i]._volumeLowInvoice = (int)(tmp_bc.VolumeLowInvoice * 100);
                        balanceRight[i]._volumeDelta = (int)(tmp_bc.VolumeDelta * 100);
                        balanceRight[i]._reserv3 = 0;
                        balanceRight[i]._reserv4 = 0;
                    }

                    // Entries 0 to 3 go out in a single group command.
                    _protocol.GroupSetConfigBalance(0, 4, balanceRight);
                    // After sending, the section's VolumeDelta is set to 0 and saved, so the delta
                    // is sent once and a later run sends 0 unless the database value changes
                    // again.
                    tmp_bc.VolumeDelta = 0;
                    context.Update(tmp_bc);
                    _logger.Info("Конфигурация остатка топлива по накладным успешно записана. {0}",
                        tmp_bc.VolumeDelta);
                }
                return true;
            }
            catch (Exception exception)
            {
                string message = _locErrors.GetString("WriteConfigBalanceSection") + "\r\n";
                MessageError(message, exception);
                return false;
            }
        }

        /// <summary>
        ///     Метод записывает остатки топлива по секциям при наличии уровнемеров на контроллере
        /// </summary>
        /// <returns>
        ///     <c>true</c> при успешном выполнении команды,
        ///     <c>false</c> При возникновении ошибки
        /// </returns>
        public bool WriteGroupSetConfigBalanceWithlevelMeter(DbLevelMeters tmp)
        {
            try
            {
                if (_protocol._structRead.token.IsCancellationRequested)
                    return false;
                using (FendevikDB context = new FendevikDB())
                {
                    // BS-01 controllers skip this step and return true.
                    if (ConvertUtils.GetTypeController(_protocol._controller.FirmwareVersion) != "BS-01")
                    {
                        // Sections linked to the given meter, lowest Id first; a null tmp throws
                        // when its Id is read and ends in the catch.
                        var tank_bc = (from section in context.TankSections
                                       where tmp.Id == section.IdLevelMeter
                                       orderby section.Id
                                       select section).ToList();
                        _logger.Info("На контроллере есть уровнемеры!");
                        // Without linked sections nothing is sent and true is returned.
                        if (tank_bc.Count() != 0)
                        {
                           
                            var tmp_bc = tank_bc.First();
                            // The same four-entry structure as in the no-meter variant, filled
                            // from this meter's first section.
                            SectionBalance[] balanceRight = new SectionBalance[4];
                            for (int i = 0; i < 4; i++)
                            {
                                balanceRight[i] = new SectionBalance();
                                balanceRight[i]._useBalance = 0;
                                balanceRight[i]._balanceReal = 0;
                                balanceRight[i]._balanceInvoice = 0;
                                balanceRight[i]._volumeLowInvoice = (int)(tmp_bc.VolumeLowInvoice * 100);
                                balanceRight[i]._volumeDelta = (int)(tmp_bc.VolumeDelta * 100);
                                balanceRight[i]._reserv3 = 0;
                                balanceRight[i]._reserv4 = 0;
                            }

                            _protocol.GroupSetConfigBalance(0, 4, balanceRight);
                            // VolumeDelta is zeroed and saved after the send, as in the no-meter
                            // variant.
                            tmp_bc.VolumeDelta = 0;
                            context.Update(tmp_bc);
                            _logger.Info("Конфигурация остатка топлива по накладным успешно записана. {0}", 
                                tmp_bc.VolumeDelta);
                        }
                    }
                    return true;
                }
            }
            catch (Exception exception)
            {
                string message = _locErrors.GetString("WriteConfigBalanceSection") + "\r\n";
                MessageError(message, exception);
                return false;
            }
        }

        /// <summary>
        ///     Метод записывает конфигурацию уровнемеров и таблицы уровнемеров в контроллер
        /// </summary>
        /// <returns>
        ///     <c>true</c> при успешном выполнении команды,
        ///     <c>false</c> При возникновении ошибки
        /// </returns>
        public bool WriteConfigLevelMeterWithSection()
        {
            try
            {   
                if (_protocol._structRead.token.IsCancellationRequested)
                    return false;
                using (FendevikDB context = new FendevikDB())
                {
                    // BS-01 controllers skip the level-meter and table writes and return true.
                    if (ConvertUtils.GetTypeController(_protocol._controller.FirmwareVersion) != "BS-01")
                    {
                        // Meters are handled in slot order; flag counts the handled meters so that
                        // labels and log lines number them from 1.
                        var config = (from lm in context.LevelMeters
                                      where lm.IdController == _protocol._controller.Id
                                      orderby lm.IndexOnController
                                      select lm).ToList();
                        int flag = 0;
                        foreach (var lm in config)
                        {
                            // Empty defaults are sent when a meter has no section or no parameter
                            // row, so each meter in the list still gets a configuration command.
                            var section = new DbTankSections();
                            var conflm = new FendevikDbLevelMeterParams();
                            //Если адрес не равен "Отсутствует"
                            if (lm.Type != 0)
                            {
                                //Получаем ссылку на секцию
                                var section_list = (from section2 in context.TankSections
                                            where section2.IdLevelMeter == lm.Id
                                            select section2).ToList();
                                // Only the first linked section is used; meters of Type 0 keep the
                                // empty section even when sections exist.
                                if (section_list.Count >= 1)
                                {
                                    section = section_list[0];
                                }
                            }
                            var conflm2 = from lm2 in context.LevelMetersParams
                                where lm2.IdLevelMeter == lm.Id
                                select lm2;
                            if (conflm2.Count() != 0)
                            {
                                conflm = conflm2.First();
                            }
                            // The controller's ControlLevel setting is sent along with each meter.
                            _protocol.SetConfigLevelMeter2((int)lm.IndexOnController, section, conflm, _protocol._controller.ControlLevel);
                            //В версии 17114368 и выше есть поддержка калибровочной таблицы внавтомате
                            if (_version.VersionToUint32() >= 17114368)
                            {
                                // Only meters of Type 2 get a calibration table, and only on
                                // firmware at or above the 17114368 threshold.
                                if (lm.Type == 2) //Модель 1БУ (Автомат)
                                {
                                    // The label shows the meter's 1-based position in the list,
                                    // not its slot index.
                                    string tmp = string.Format(_locDialogs.GetString("WriteCalibrationChart_LS") + "[{0}] ...", flag+1);
                                    _formSyncConfig.SetTextLabelInfo(tmp);
                                    // WriteLmTable catches its own exceptions and marks the
                                    // write as failed through MessageError; this loop goes on.
                                    WriteLmTable(Convert.ToInt32(lm.IndexOnController), lm.Id, lm.CalibrChartSize);
                                }
                            }
                            _logger.Info("Конфигурация уровнемера {0} успешно записана.", flag+1);
                            flag++;
                        }
                    }
                    return true;
                }
            }
            catch (Exception exception)
            {
                // This header also covers failures in the configuration loop itself, not only
                // table errors.
                string message = _locErrors.GetString("CalibrChartWriteDBError") + "\r\n";
                MessageError(message, exception);
                return false;
            }
        }

        /// <summary>
        ///     Метод записывает калибровочную таблицу Уровнемера
        /// </summary>
        /// <param name="index_urov">индекс уровнемера</param>
        /// <param name="id_lm">id уровнемера</param>
        /// <param name="table_lm_size">размер таблицы</param>
        private void WriteLmTable(int index_urov, long id_lm, long table_lm_size)
        {
            try
            {
                using (FendevikDB context = new FendevikDB())
                {
                    // Points are read in IdPoint order, so a point's position in lmtable is its
                    // offset on the device.
                    var stablist = from tt in context.LmTable
                                    where tt.IdLevelMeter == id_lm
                                    orderby tt.IdPoint
                                    select tt;
                    List<LevelMeterTableData> lmtable = new List<LevelMeterTableData>();
                    foreach (var item in stablist)
                    {
                        // Each point is sent with ErrorCode 0, and level, volume and reserve are
                        // truncated to int.
                        LevelMeterTableData tmp = new LevelMeterTableData();
                        tmp.ErrorCode = 0;
                        tmp.LevelMm = (int)item.Levelmm;
                        tmp.Volume = (int)item.Volume;
                        tmp.Reserv = (int)item.Reserv;
                        lmtable.Add(tmp);
                    }
                    // The table goes out in blocks of 20 points: a size of 45 sends points 0 to 19
                    // and 20 to 39 in this loop, then the remaining 5 from point 40 below.
                    int cntTable = Convert.ToInt32(table_lm_size);
                    int i = 0;
                    for (; i < cntTable / 20; i++)
                    {
                        LevelMeterTableData[] lmtable2 = new LevelMeterTableData[20];
                        int point = i * 20;
                        for (int j = 0; j < 20; j++)
                        {
                            // table_lm_size, not the number of rows read, decides how many points
                            // are sent; with fewer rows the index runs past lmtable and the
                            // exception ends in the catch after the earlier blocks were sent.
                            lmtable2[j] = lmtable[point + j];
                        }
                        _protocol.GroupSetConfigLmTable(index_urov, point, 20, lmtable2);
                    }
                    // The remainder block is sent only when the size is not a multiple of 20, so a
                    // size of 40 ends after two full blocks.
                    if (table_lm_size % 20 != 0)
                    {
                        int tmp = (Convert.ToInt32(table_lm_size) / 20);
                        int tmp_ = (Convert.ToInt32(table_lm_size) % 20);
                        LevelMeterTableData[] lmtable2 = new LevelMeterTableData[tmp_];
                        int point = tmp * 20;
                        for (int j = 0; j < tmp_; j++)
                        {
                            lmtable2[j] = lmtable[point + j];
                        }
                        _protocol.GroupSetConfigLmTable(index_urov, point, tmp_, lmtable2);
                    }
                }
            }
            catch (Exception exception)
            {
                //Ошибка записи
                string message = _locErrors.GetString("CalibrChartWriteDBError") + "\r\n" + exception.Message;
                // The error is not rethrown, so the calling loop goes on; the stored message and
                // the error flag set by MessageError are the only trace, and this message also
                // carries the exception text.
                MessageError(message, exception);
            }
        }

        /// <summary>
        ///     Метод записывает в протокол значения и присваивает ошибки
        /// </summary>
        /// <param name="message">Сообщение</param>
        /// <param name="ex">Ошибка</param>
        public void MessageError(string message, Exception ex)
        {
            //Ошибка
            _logger.Error(ex, message);
            // Only the first error is kept: later errors are logged but do not replace the stored
            // message.
            if (_protocol._structRead.MessageError == string.Empty)
                _protocol._structRead.MessageError = message;

            // The error flag is raised on every call, whether or not the message was stored.
            _protocol.TrackError(true);
        }
    }
}
