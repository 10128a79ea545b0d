/*
 * Reads the invoice fuel balance from the controller into the first tank section of the
 * controller's lowest-indexed level meter. It returns true once this step finishes, even when that
 * meter has no sections and nothing is read. It returns false on any exception, including a
 * controller with no level meter, after logging the error with the controller Id.
 */
namespace SolroNor.Source.Comunicator {
  using SolroNor.Data;
  using SolroNor.Utils.Protocol;
  using BLToolkit.Data.Linq;
  using System;
  using System.Resources;
  using System.Runtime.Remoting.Messaging;
  using System.Linq;

  /*
   * Бриз "1_06_3"
   */
  class Comunicator_v1_06_3 : Comunicator_v1_05_37 {
    public Comunicator_v1_06_3(DbController controller, FendevikProtocol protocol, ResourceManager loc)
      : base(controller, protocol, loc) { }


    public override bool ReadInvoiceData() {
      bool request_is_updated = false;

      // чтение данных по накладной
      try {
        using (FendevikDB _db = new FendevikDB()) {
          var level_meter = _db.LevelMeters
                            .Where(lm => lm.IdController == this._controller.Id)
                            .OrderBy(lm => lm.IndexOnController).ToList();

          // Для этого Бриза чтение по накладной идет только по 0-му ДУТ
          var level_meter_tmp = level_meter.First();

          var tank_sections = _db.TankSections
                             .Where(section => level_meter_tmp.Id == section.IdLevelMeter)
                             .OrderBy(section => section.Id).ToList();

          if (tank_sections.Count != 0) {
           
            SectionBalance[] sectionBalances;
            // Only the first returned balance is used, and it goes to the first section by Id. The
            // array must hold at least one entry; otherwise the access below throws into the
            // catch.
            this._protocol.GroupGetBalanceData(0, 4, out sectionBalances);

            DbTankSections tank_section_tmp = tank_sections.First();
            tank_section_tmp.FuelBalanceController = Convert.ToDouble(sectionBalances[0]._balanceReal);
            // The read time is stored as DateTime.Now ticks, which is local time in 100-nanosecond
            // units.
            tank_section_tmp.DateReadController    = DateTime.Now.Ticks;
            _logger.Info("Конфигурация остатка топлива по накладным успешно считана. {0}", tank_section_tmp.FuelBalanceController);
            _db.Update(tank_section_tmp);
          }
          request_is_updated = true;

        } // end using	(FendevikDB _db = new FendevikDB())		
      } // end try
      catch (Exception e) { // во время транзакций произошли ошибки
        var msg = string.Format("Контроллер {0}. Ошибка при чтении остатка по накладной! {1}\r\n", this._controller.Id, e.Message);
        _logger.Error(e, msg);
      }
      return request_is_updated;
    }

    public void WriteInvoiceData() {
    }
  }
}
