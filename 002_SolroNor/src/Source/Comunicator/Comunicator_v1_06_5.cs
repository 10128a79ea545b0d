/*
 * Turns off level-meter polling for the 1_06_5 firmware and replaces the per-slot level-meter
 * write. ReadLevelMeters returns false without contacting the device. SetConfigLevelMeter returns
 * true whenever it completes, so the write loop inherited from Comunicator_v1_05_12 does not reach
 * its plain protocol call.
 */
namespace SolroNor.Source.Comunicator {
  using SolroNor.Data;
  using SolroNor.Utils.Protocol;
  using BLToolkit.Data.Linq;
  using System.Resources;
  using System.Runtime.Remoting.Messaging;
  using System.Linq;

  /*
   * Бриз "1_06_5"
   */
  class Comunicator_v1_06_5 : Comunicator_v1_06_3 {
    public Comunicator_v1_06_5(DbController controller, FendevikProtocol protocol, ResourceManager loc)
      : base(controller, protocol, loc) { }

    /// <summary>
    /// Запрет опроса ДУТ
    /// </summary>
    public override bool ReadLevelMeters() {
      return false;
    }

    /// <summary>
    /// Запись конфигурации ДУТ
    /// </summary>
    public override bool SetConfigLevelMeter(FendevikDB DataBase, int i, DbLevelMeters tmpLm) {
      var level_meter = DataBase.LevelMeters
                                .Where(lm => lm.IdController == this._controller.Id)
                                .OrderBy(lm => lm.IndexOnController).ToList();

      var level_meter_tmp = level_meter.First();

      // The sections always come from the controller's lowest-indexed meter, whatever slot i is,
      // while the params row belongs to tmpLm.
      var tank_sections = DataBase.TankSections
                             .Where(section => level_meter_tmp.Id == section.IdLevelMeter)
                             .OrderBy(section => section.Id).ToList();

      var _lm_params = DataBase.LevelMetersParams
                        .Where(m => m.IdLevelMeter == tmpLm.Id)
                        .First();

      // When there are no sections, the device gets 0 in place of a VolumeUp value.
      if (tank_sections.Count != 0) {
        var tank_sections_tmp = tank_sections.First();
        int volume_up = (int)tank_sections_tmp.VolumeUp;
        this._protocol.SetConfigLevelMeter_1(i, tmpLm, volume_up, _lm_params);
      }else {
        this._protocol.SetConfigLevelMeter_1(i, tmpLm, 0, _lm_params);
      }
      return true;
    }
  }
}
