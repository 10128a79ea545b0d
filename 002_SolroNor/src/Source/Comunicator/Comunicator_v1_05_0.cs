/*
 * Extends the 1_04_2 communicator so it can move the modem configuration between the database and
 * the controller. Reading takes the GPRS and server settings from the device through the protocol
 * and stores them in the controller's modem row. Writing sends the same fields from that row back
 * to the device. Both methods pick the controller's modem row with the lowest Id, so when several
 * rows exist, the others are neither filled nor sent.
 */
namespace SolroNor.Source.Comunicator {
  using SolroNor.Data;
  using SolroNor.Utils.Protocol;
  using BLToolkit.Data.Linq;
  using System;
  using System.Resources;
  using System.Linq;

  class Comunicator_v1_05_0 : Comunicator_v1_04_2 {
    public Comunicator_v1_05_0(DbController controller, FendevikProtocol protocol, ResourceManager loc)
      : base(controller, protocol, loc) { }

    /// <summary>
    /// Чтение конфигурации Модема
    /// </summary>
    public override bool ReadModemConfig () {    
      using (var _db = new FendevikDB()) {
        var _db_temp = new FendevikDB();
        try {
          //
          // Чтение конфигурации Модема
          // из контроллера
          var controller_modem = new FendevikDbModem();
          // First throws when the controller has no modem row. The catch then rolls back, logs and
          // returns false, so the caller cannot tell a missing row from a device error.
          controller_modem = _db_temp.ModemConfig.Where(modem => modem.IdController == this._controller.Id).OrderBy(modem => modem.Id).First();

          ControllerModemGprsConfig controllerModemGprsConfig;
          // Both device reads finish before any field is copied, so if either one fails, the row
          // is left as it was and nothing is updated.
          this._protocol.ReadModemGprsConfig(out controllerModemGprsConfig);
          ControllerModemServerConfig controllerModemServerConfig;
          this._protocol.ReadModemServerConfig(out controllerModemServerConfig);

          controller_modem.GprsApn = controllerModemGprsConfig.APN;
          controller_modem.GprsUser = controllerModemGprsConfig.User;
          controller_modem.GprsPassword = controllerModemGprsConfig.Password;
          controller_modem.SMSRestartPwd = controllerModemGprsConfig.SMS;

          controller_modem.ServerName = controllerModemServerConfig.ServerName;
          controller_modem.ServerPort = controllerModemServerConfig.ServerPort;
          controller_modem.ServerPing = controllerModemServerConfig.ServerPing;
          // The row was loaded through _db_temp but is saved through _db; these are two separate
          // connections opened by this method.
          _db.Update(controller_modem);
        }
        catch (Exception e) {
          _db.RollbackTransaction();
          var msg = "DataReadError.\r\n"+ e.Message;
          _logger.Error(e, msg);
          return false;
        }
      }
      // Reached only when the read succeeded.
      return true;
    }


    /// <summary>
    /// Записать конфигурацию Модема
    /// </summary>
    public override bool WriteModemConfig() {    
      using (var _db = new FendevikDB()) {
        // There is no catch here, so a missing modem row or a protocol failure reaches the caller
        // as an exception rather than as a false result.
        FendevikDbModem controller_modem = _db.ModemConfig.Where(modem => modem.IdController == this._controller.Id).OrderBy(modem => modem.Id).First();


        ControllerModemGprsConfig controllerModemGprsConfig = new ControllerModemGprsConfig();
        controllerModemGprsConfig.APN      = controller_modem.GprsApn;
        controllerModemGprsConfig.User     = controller_modem.GprsUser;
        controllerModemGprsConfig.Password = controller_modem.GprsPassword;
        controllerModemGprsConfig.SMS      = controller_modem.SMSRestartPwd;
        this._protocol.WriteModemGprsConfig(controllerModemGprsConfig);

        ControllerModemServerConfig controllerModemServerConfig = new ControllerModemServerConfig();
        controllerModemServerConfig.ServerName =  controller_modem.ServerName;
        controllerModemServerConfig.ServerPort = (int)controller_modem.ServerPort;
        controllerModemServerConfig.ServerPing = (int)controller_modem.ServerPing;
        this._protocol.WriteModemServerConfig(controllerModemServerConfig);

        _logger.Info("Конфигурация модема успешно записана.");
      }
      return true;
    }    
  }
}
