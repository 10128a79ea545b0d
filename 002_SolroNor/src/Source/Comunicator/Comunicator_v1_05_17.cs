namespace SolroNor.Source.Comunicator
{
    using System;
    using System.Linq;
    using System.Resources;
    using NLog;
    using BLToolkit.Data.Linq;
    using SolroNor.Data;
    using SolroNor.Utils.Protocol;

    /// <summary> Класс работы со старой версией протокола с контроллером </summary>
    internal class Comunicator_v1_05_17 : Comunicator_v1_05_12
    {
        /// <summary>Конструктор класса</summary>
        /// <param name="controller">Данные контроллера с которым работает коммуникатор</param>
        /// <param name="protocol">Протокол обращения к контроллеру</param>
        /// <param name="loc">Локализация</param>
        public Comunicator_v1_05_17(DbController controller, FendevikProtocol protocol, ResourceManager loc)
            : base(controller, protocol, loc)
        {
        }

        /// <summary> Чтение данных с уровнемеров</summary>
        /// <returns>Получилось ли прочитать</returns>
        public override bool ReadLevelMeter()
        {
            // Stays false unless the whole read finishes without an exception or a failed read, so
            // the caller sees false on either.
            var result = false;
            _logger.Info("Контроллер {0}. Начало чтения данных с уровнемеров.", _controller.Id);

            // если сохранение данных уровнемеров отключено - выходим
            if (!Properties.Settings.Default.AutoPollSaveLevelMeterData) return true;

            try
            {
                using (var db = new FendevikDB())
                {
                    var lMetersList = from lm in db.LevelMeters
                                      where lm.IdController == _controller.Id
                                      orderby lm.IndexOnController
                                      select lm;

                    // проверяем есть ли хотя бы один уровнемер в конфигурации контроллера
                    var isFoundLevelMeter = false;
                    // A meter whose Type is zero is treated as absent from the configuration, so
                    // the controller is polled only if at least one row has a nonzero Type.
                    foreach (var lm in lMetersList)
                    {
                        if (lm.Type != 0)
                        {
                            isFoundLevelMeter = true;
                            break;
                        }
                    }

                    if (!isFoundLevelMeter)
                    {
                        _logger.Info("Контроллер {0}. В конфигурации нет уровнемеров.", _controller.Id);
                    }
                    else // в противном случае читаем уровнемеры из конфигурации
                    {
                        // опрашиваем уровнемеры
                        if (!ReadDataLevelMeter()) return false;
                    }
                }

                // Reached even when no meters are configured.
                result = true;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Контроллер {0}. Ошибка при чтении показаний уровнемера! {1}\r\n", _controller.Id, ex.Message);
            }

            _logger.Info("Контроллер {0}. Чтение данных с уровнемеров завершено.", _controller.Id);

            return result;
        }

        /// <summary>Чтение значенений с уровнемеров</summary>
        /// <returns>Получилось ли прочитать</returns>
        private bool ReadDataLevelMeter()
        {
            // Always requests four meters starting at index zero, whatever the number of
            // configured rows.
            var count = 4;
            LevelMeterData[] lMData;

            // метод протокола для чтения данных уровнемеров с контроллера
            if (!_protocol.GroupGetLevelMeters(0, count, out lMData))
            {
                // A failed read is logged and nothing is saved.
                _logger.Error("Контроллер {0}. Чтение данных с уровнемеров завершено с ошибкой.", _controller.Id);
                return false;
            }

            // сохраняем в базу в таблицу данных
            using (var db = new FendevikDB())
            {
                // получаем список уровнемеров 
                var lMetersList = (from lm in db.LevelMeters
                                   where lm.IdController == _controller.Id
                                   orderby lm.IndexOnController
                                   select lm).ToList<DbLevelMeters>();

                // цикл сохранения показаний уровнемеров
                for (var i = 0; i < lMetersList.Count; i++)
                {
                    // если уровнемер существует в конфигурации
                    if (lMetersList[i].Type != 0)
                    {
                        // Readings are matched to database rows by position: row i, ordered by
                        // IndexOnController, takes lMData[i]. More than four rows would index past
                        // the four requested readings.
                        var dbData = new DbLevelMetersData();

                        dbData.IdLevelMeter = lMetersList[i].Id;
                        dbData.IdController = lMetersList[i].IdController;
                        dbData.IndexOnController = lMetersList[i].IndexOnController;
                        dbData.IdUser = SolroNor.FormMain.CurrentUserId;

                        // DateMeasure holds raw DateTime ticks of local time, not a formatted
                        // date.
                        dbData.DateMeasure = DateTime.Now.Ticks;

                        // Values are rounded to three decimals before narrowing to float, for
                        // example 1234.56789 becomes 1234.568.
                        dbData.Level = (float)Math.Round(lMData[i].level.data, 3);
                        dbData.LevelValid = lMData[i].level.valid;

                        dbData.Temperature = (float)Math.Round(lMData[i].temperature.data, 3);
                        dbData.TemperatureValid = lMData[i].temperature.valid;

                        dbData.Fill = (float)Math.Round(lMData[i].fill.data, 3);
                        dbData.FillValid = lMData[i].fill.valid;

                        dbData.AllVolume = (float)Math.Round(lMData[i].all_volume.data, 3);
                        dbData.AllVolumeValid = lMData[i].all_volume.valid;

                        dbData.Mass = (float)Math.Round(lMData[i].mass.data, 3);
                        dbData.MassValid = lMData[i].mass.valid;

                        dbData.Density = (float)Math.Round(lMData[i].density.data, 3);
                        dbData.DensityValid = lMData[i].density.valid;

                        dbData.FuelVolume = (float)Math.Round(lMData[i].fuel_volume.data, 3);
                        dbData.FuelVolumeValid = lMData[i].fuel_volume.valid;

                        dbData.LevelWater = (float)Math.Round(lMData[i].water_level.data, 3);
                        dbData.LevelWaterValid = lMData[i].water_level.valid;

                        // The critical level is copied without rounding, unlike the other
                        // readings.
                        dbData.LevelCritical = lMData[i].critical_level.data;
                        dbData.LevelCriticalValid = lMData[i].critical_level.valid;

                        dbData.DataFrom = 0;

                        // Removes any earlier row with the same controller, user, meter and tick
                        // timestamp, so a repeat save at the same instant replaces the row instead
                        // of duplicating it.
                        db.LevelMetersData.Where(data_lm => data_lm.IdController == dbData.IdController &&
                                                            data_lm.IdUser == dbData.IdUser &&
                                                            data_lm.IdLevelMeter == dbData.IdLevelMeter &&
                                                            data_lm.DateMeasure == dbData.DateMeasure).Delete();

                        // Проверяем данные которые сохраняются в БД
                        if (Source.Utils.SaveMessages.CheckLevelMetersData(dbData))
                        {
                            // Only data that passes CheckLevelMetersData is inserted; rejected
                            // readings are dropped after the matching old row has already been
                            // deleted.
                            db.Insert(dbData); // сохраняем прочитанные данные в таблицу
                            _logger.Info("Контроллер {0}. Сохранение данных с уровнемера {1} завершено. ID  {2} ID_CONT {3}", _controller.Id, i + 1, lMetersList[i].Id, lMetersList[i].IdController);
                        }
                    }
                }
            }

            // Returns true once the protocol read has succeeded.
            return true;
        }
    }
}
