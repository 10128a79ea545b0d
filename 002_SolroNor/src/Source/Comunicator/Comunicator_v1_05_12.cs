/*
 * Adds reading and writing of the level-meter and printer configuration for the 1_05_12 firmware.
 * The level-meter read goes through controller slots 0 to 3. For each slot it takes the meter's
 * type, address and parameters from the device into the database, then hands the rest of the slot
 * to the virtual ReadLevelMetersParams. The write goes through the same four slots and gives
 * SetConfigLevelMeter the first chance. The printer settings are copied field by field between the
 * device and the controller's printer row.
 */
namespace SolroNor.Source.Comunicator {
  using SolroNor.Data;
  using SolroNor.Utils.Protocol;
  using BLToolkit.Data.Linq;
  using System;
  using System.Resources;
  using System.Linq;

  /*
   * Бриз "1_05_12"
   */
  class Comunicator_v1_05_12 : Comunicator_v1_05_8 {
    public Comunicator_v1_05_12(DbController controller, FendevikProtocol protocol, ResourceManager loc)
      : base(controller, protocol, loc) { }

    /// <summary>
    /// Чтение конфигурации ДУТ
    /// </summary>
    public override bool ReadLevelMeterConfig() {   
      using (var _db  = new FendevikDB()) {
        var _db_temp = new FendevikDB();
        try {
          // Each of the four slots needs a level-meter row with a matching IndexOnController and a
          // params row. If either is missing, First throws and the loop ends with false, while the
          // updates for earlier slots have already been issued.
          for (int i = 0; i < 4; ++i) {
            var controllerLevelMeter = _db_temp.LevelMeters
             .Where( lm => lm.IdController == this._controller.Id && lm.IndexOnController == i);
            var tmpLm = new DbLevelMeters();
            tmpLm = controllerLevelMeter.First();

            // Читаем параметры ДУТ
            var controllerLmParams = _db_temp.LevelMetersParams.Where(m => m.IdLevelMeter == tmpLm.Id).First();

            var levelMeter = new DbLevelMeters();
            // The device fills a fresh levelMeter and overwrites controllerLmParams in place
            // through ref; only Type and Address are taken from levelMeter.
            this._protocol.GetConfigLevelMeter(i, out levelMeter, ref controllerLmParams);

            tmpLm.Type     = levelMeter.Type;
            tmpLm.Address  = levelMeter.Address;     // Adr
            // After both rows are updated, ReadLevelMetersParams runs for this slot.
            // Comunicator_v1_05_37 overrides it to read the extended parameters and, for LS_0372
            // meters, the calibration table.
            _db.Update(controllerLmParams);
            _db.Update(tmpLm);

            // Читаем калибровочные таблицы.
            ReadLevelMetersParams(_db_temp, _db, i, tmpLm);
          }
        }
        catch (Exception e) {
          _db.RollbackTransaction();
          var msg  = "DataReadError.\r\n"+ e.Message;
          _logger.Error(e, msg);
          return false;
        }
      }
      return true;
    }




    /// <summary>
    /// Записать конфигурацию ДУТ
    /// </summary>
    public override bool WriteLevelMeterConfig() {    
      FendevikDB _db_temp = new FendevikDB();
      for (int i = 0; i < 4; ++i) {
        var controllerLevelMeter = from lm in _db_temp.LevelMeters where lm.IdController == this._controller.Id && lm.IndexOnController == i select lm;

        var tmp = new DbLevelMeters();
        tmp = controllerLevelMeter.First<DbLevelMeters>();

        // A true result means the override already sent the configuration, so the direct protocol
        // call is skipped. The override in Comunicator_v1_06_5 returns true whenever it completes.
        if (!SetConfigLevelMeter(_db_temp, i, tmp)) {
          this._protocol.SetConfigLevelMeter(i, tmp);
        }
      }
      return true;
    }


    /// <summary>
    /// Чтение конфигурации принтера
    /// </summary>
    public override bool ReadPrinterConfig() {   
      using (var _db = new FendevikDB()) {
        var _db_temp = new FendevikDB();
        try {
          // Читаем конфигурацию принтера.
          var controllerPrinter = from c_printer in _db_temp.ControllerPrinter where c_printer.IdController == this._controller.Id select c_printer;
          var printer = new FendevikDbPrinter();
          printer = controllerPrinter.First<FendevikDbPrinter>();

          FendevikDbPrinter controllerPrinterFromDevice;
          this._protocol.ReadPrinterConfig(out controllerPrinterFromDevice);

          printer.Type    = controllerPrinterFromDevice.Type;
          printer.Header1 = controllerPrinterFromDevice.Header1;
          printer.Header2 = controllerPrinterFromDevice.Header2;
          printer.Footer  = controllerPrinterFromDevice.Footer;
          printer.Param1  = controllerPrinterFromDevice.Param1;
          printer.Param2  = controllerPrinterFromDevice.Param2;
          printer.Param3  = controllerPrinterFromDevice.Param3;
          printer.Param4  = controllerPrinterFromDevice.Param4;
          _db.Update(printer);
          // The commit comes right after the single update; an exception at any earlier point goes
          // to the catch, which rolls back and returns false.
          _db.CommitTransaction();
        }
        catch (Exception e) {
          _db.RollbackTransaction();
          var msg = "DataReadError.\r\n"+ e.Message;
          _logger.Error(e, msg);
          return false;
        }
      }
      return true;
    }



    /// <summary>
    /// Записать конфигурацию принтера
    /// </summary>
    public override bool WritePrinterConfig() {   
      FendevikDB _db_temp = new FendevikDB();

      var PrinterController = from c_printer in _db_temp.ControllerPrinter
      where c_printer.IdController == this._controller.Id select c_printer;
      var printer = new FendevikDbPrinter();
      printer = PrinterController.First<FendevikDbPrinter>();
      // The whole printer row is passed to the protocol. There is no catch, so a missing row or a
      // send failure reaches the caller as an exception.
      _protocol.WriteConfigPrinter(printer);

      _logger.Info("Конфигурация принтера успешно записана.");
      return true;
    }
  }
}
