/*
 * Extends level-meter reading and writing for the 1_05_37 firmware with extended parameters and
 * calibration tables. ReadLevelMetersParams is called once per slot from the level-meter read
 * loop. It copies the device's extended parameters into the meter's params row, and for LS_0372
 * meters it calls ReadLmTable to replace the stored calibration table. ReadLmTable fetches the
 * points in ten groups of 20 and rewrites them inside a transaction, rethrowing on failure so that
 * the calling read fails as well.
 */
namespace SolroNor.Source.Comunicator {
  using SolroNor.Data;
  using SolroNor.Utils.Protocol;
  using BLToolkit.Data.Linq;
  using System;
  using System.Collections.Generic;
  using System.Resources;
  using System.Linq;


  /*
   * Бриз "1_05_37"
   */
  class Comunicator_v1_05_37 : Comunicator_v1_05_32 {
    public Comunicator_v1_05_37(DbController controller, FendevikProtocol protocol, ResourceManager loc)
      : base(controller, protocol, loc) { }
    
    
    /// ДУТ: Читаем параметры для ДУТ
    public override bool ReadLevelMetersParams(FendevikDB DataBase, FendevikDB _db, int i, DbLevelMeters tmpLm) {
      var lm_params_cfg = DataBase.LevelMetersParams.Where(lm_cfg => lm_cfg.IdLevelMeter == tmpLm.Id).First();
      DbTankSections sectionTmp;
      FendevikDbLevelMeterParams lmTmp;
      int volumeDown = 0;
      // volumeDown is stored on the shared _controller object in memory; this method does not save
      // that object.
      this._protocol.GetConfigLevelMeter2(i, out sectionTmp, out lmTmp, out volumeDown);
      _controller.ControlLevel              = volumeDown;

      lm_params_cfg.DelayAfterFilling       = lmTmp.DelayAfterFilling;
      lm_params_cfg.AutoWrite               = lmTmp.AutoWrite;
      lm_params_cfg.VolumeDown              = lmTmp.VolumeDown;
      lm_params_cfg.LevelDown               = lmTmp.LevelDown;
      lm_params_cfg.DestinyChange           = lmTmp.DestinyChange;
      lm_params_cfg.TemperatureChange       = lmTmp.TemperatureChange;
      lm_params_cfg.WaterLevelChange        = lmTmp.WaterLevelChange;
      lm_params_cfg.Param1                  = lmTmp.Param1;
      lm_params_cfg.Param2                  = lmTmp.Param2;
      lm_params_cfg.Param3                  = lmTmp.Param3;
      _db.Update(lm_params_cfg);

      if (tmpLm.Type == (int)LMTypes.LS_0372) {
        // The slot index is shown one-based, so slot 0 is logged as [1].
        string msg = string.Format(_loc.GetString("ReadCalibrationChart_LS") + " [{0}] ...", (i + 1));
        _logger.Info(msg);
        ReadLmTable(_db, lm_params_cfg.IdLevelMeter);
      }
      return true;
    }


    /// Записываем параметры для ДУТ
    public override bool WriteLevelMetersParams_(DbLevelMeters lm, int i) {
      // Only LS_0372 meters get a calibration table written; any other type returns true without
      // calling the device.
      if (lm.Type == (int)LMTypes.LS_0372) {
        string msg = string.Format(_loc.GetString("WriteCalibrationChart_LS") + "[{0}] ...", (i + 1));
        WriteLmTable(lm.Id);
      }
      return true;
    }

    /// <summary>
    /// Чтение калибровочной таблицу ДУТ
    /// </summary>
    public void ReadLmTable(FendevikDB _db_temp, long id_lm) {
      List<LevelMeterTableData> level_meter_table = new List<LevelMeterTableData>();


      DbLevelMeters index_lm_ = _db_temp.LevelMeters
        .Where(ty => ty.Id == id_lm)
        .OrderBy(ty => ty.Id)
        .First();

      for (int i = 0; i < 10; i++) {
        LevelMeterTableData[] levelMeterTableData;           // 20 точек
        // The groups start at points 0, 20, …, 180, so ten groups give 200 points. The log shows
        // the one-based start, for example 181 for the last group.
        int startIndex = i*20; // 0, 20, 40 ...
        _logger.Info("Чтение точек таблицы с {0}", (startIndex + 1));

        this._protocol.GroupGetLmTableData(
          Convert.ToInt32(index_lm_.IndexOnController),
          startIndex,
          20,
          out levelMeterTableData);

        for(int j = 0; j < 20; ++j) {
          // The device must return at least 20 entries per group; a shorter array throws here,
          // before any database change.
          level_meter_table.Add(levelMeterTableData[j]);
        }
      }


      var level_meter_table_to_db = new FendevikDbLevelMeterTable();
      
      // The old table is deleted and all the new points are inserted in one transaction, so a
      // failure part-way through is rolled back and the previous table stays.
      _db_temp.BeginTransaction();
      try {
        _db_temp.LmTable.Where(table_lm => table_lm.IdLevelMeter == id_lm).Delete();
        for (int i_j = 0; i_j < level_meter_table.Count(); ++i_j) {
          // One object is reused for every insert, with each field overwritten before Insert;
          // IdPoint numbers the points from 1 to 200.
          level_meter_table_to_db.IdLevelMeter = id_lm;
          level_meter_table_to_db.IdPoint      = i_j + 1;
          level_meter_table_to_db.Levelmm      = level_meter_table[i_j].LevelMm;
          level_meter_table_to_db.Volume       = level_meter_table[i_j].Volume;
          level_meter_table_to_db.Reserv       = level_meter_table[i_j].Reserv;
          _db_temp.Insert(level_meter_table_to_db);
        }
        _db_temp.CommitTransaction();
      } catch(Exception e) {
        _db_temp.RollbackTransaction();
        var msg = "CalibrChartReadDBError\r\n"+ e.Message;
        _logger.Error(e, msg);
        // The connection here is the caller's _db, and rethrowing sends the error to the catch in
        // the level-meter read, which rolls back and returns false.
        throw;
      }
    }
  }
}
