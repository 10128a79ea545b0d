namespace SolroNor.Source.Comunicator {
  using SolroNor.Data;
  using SolroNor.Utils.Protocol;
  using BLToolkit.Data.Linq;
  using System;
  using System.ComponentModel;
  using System.Resources;
  using System.Linq;

  /*
   * Бриз "1_04_2"
   */
  class Comunicator_v1_04_2 : Comunicator {
    /// <summary>
    /// Communicator for controller firmware 1_04_2; later firmware classes derive from it and
    /// override only what changed.
    /// </summary>
    public Comunicator_v1_04_2(DbController controller, FendevikProtocol protocol, ResourceManager loc)
      : base(controller, protocol, loc) { }

    /// <summary>
    /// Cмарт ТРК
    /// Читаем конфиг
    /// </summary>
    public override bool ReadTRKSmartConig(BackgroundWorker worker) {    
      using (var _db = new FendevikDB()) {
        var _db_temp = new FendevikDB();
        try {
          // Cмарт ТРК
          var controllerSmart = new FendevikDbSmartTRK();
          // First throws when the controller has no smart dispenser row; the catch below logs it
          // and the method returns false.
          controllerSmart = _db_temp.SmartTRK.Where(smart => smart.IdController == this._controller.Id).First();

          // The device fills the row loaded from the database, so its Id and IdController are kept
          // for the update below.
          this._protocol.GetConfigTRK_smart(ref controllerSmart);
          _db.Update(controllerSmart);

          _logger.Info("Настройки ТРК (s) успешно прочитаны.");
        }
        catch(Exception e) {
          _db.RollbackTransaction();
          var msg = "DataReadError.\r\n"+ e.Message;
          _logger.Error(e, msg);
          return false;
        }
      }
      // True only after a successful read; a failed read is logged and returns false above.
      return true;
    }




    /// <summary>
    /// Бриз "1_04_2". (Cмарт ТРК, Настройки КСТО)
    /// Записать конфигурацию "КСТО и Cмарт ТРК".
    /// </summary>
    public override bool WriteTRKSmartConfig() {
      FendevikDB _db_temp = new FendevikDB();
      // Reads from the database and writes to the device in one step; any exception here reaches
      // the caller, since there is no catch.
      FendevikDbSmartTRK controller_trk2 = _db_temp.SmartTRK.Where(c => c.IdController == this._controller.Id).First();
      this._protocol.SetConfigTRK_smart(controller_trk2);

      var tmp_trk2 = new FendevikDbSmartTRK();
      // The config is read back after writing, but the result is discarded and never compared.
      this._protocol.GetConfigTRK_smart(ref tmp_trk2);
      return true;
    }
  }
}
