namespace SolroNor.Source.Comunicator
{
    using SolroNor.Data;
    using SolroNor.Utils.Protocol;
    using BLToolkit.Data.Linq;
    using NLog;
    using System;
    using System.Linq;
    using System.Resources;

    /// <summary> Класс работы с контроллером со своим протоколом версии 1.06.09 </summary>
    internal class Comunicator_v1_06_9 : Comunicator_v1_06_5
    {
        /// <summary>Конструктор класса</summary>
        /// <param name="controller">Данные контроллера с которым работает коммуникатор</param>
        /// <param name="protocol">Протокол обращения к контроллеру</param>
        /// <param name="loc">Локализация</param>
        public Comunicator_v1_06_9(DbController controller, FendevikProtocol protocol, ResourceManager loc)
            : base(controller, protocol, loc)
        {
        }

        /// <summary> Запись изменения остатка для накладной </summary>
        /// <returns>Получилось ли выполнить запись</returns>
        public override bool WriteBalanceDelta()
        {
            // Stays false only if an exception is thrown; empty tanks or sections still end with
            // true.
            bool result = false;
            _logger.Info("Контроллер {0}. Начало записи изменения остатка по накладным.", _controller.Id);

            try
            {
                using (FendevikDB db = new FendevikDB())
                {
                    // Берем уровнемеры из БД где есть конфигурация
                    var lMetersList = (from lm in db.LevelMeters
                                       where lm.IdController == _controller.Id
                                       orderby lm.IndexOnController
                                       select lm).ToList<DbLevelMeters>();

                    // First throws when the controller has no level meter rows; the catch below
                    // turns that into a false result.
                    var tmp = lMetersList.First();
                    bool isFoundLevelMeter = false;
                    // Only the first meter by IndexOnController decides which branch runs; other
                    // meters are not checked.
                    if (tmp.Type != 0)
                    {
                        isFoundLevelMeter = true;
                    }

                    // если на контроллере нет уровнемеров - пишем вычисленное значение
                    // списания топлива по накладным
                    if (!isFoundLevelMeter)
                    {
                        _logger.Info("На контроллере нет уровнемеров!");

                        // находим резервуары на контроллере
                        var tank = (from t in db.Tanks
                                    join com in db.Communication on t.Id equals com.IDTank
                                    where _controller.Id == com.IDController
                                    select t).ToList<DbTanks>();

                        // проверяем есть ли хоть один резервуар
                        if (tank.Count == 0)
                        {
                            _logger.Info("На контроллере нет резервуаров!");
                        }
                        else
                        {
                            // Only the first tank linked to the controller is used; its order is
                            // not specified by the query.
                            var tmp_tank = tank.First();

                            // находим секции в резервуаре
                            var list = (from s in db.TankSections
                                        where tmp_tank.Id == s.IdTank
                                        select s).ToList<DbTankSections>();

                            // проверяем есть ли хоть одна секция
                            if (list.Count == 0)
                            {
                                _logger.Info("На резервуаре нет секции!");
                            }
                            else
                            {
                                // берем первую секцию резервуара
                                var dbLM = list.First();

                                // подготавливаем структуру данных
                                var sb = new SectionBalance[4];
                                // All four slots receive the same values from one section, so
                                // every slot carries that section's invoice data.
                                for (var i = 0; i < 4; i++)
                                {
                                    sb[i] = new SectionBalance();
                                    sb[i]._useBalance = 0;
                                    sb[i]._balanceReal = 0;
                                    sb[i]._balanceInvoice = 0;
                                    // Volumes are sent scaled by 100 and truncated toward zero,
                                    // for example 12.345 becomes 1234.
                                    sb[i]._volumeLowInvoice = (int)(dbLM.VolumeLowInvoice * 100);
                                    sb[i]._volumeDelta = (int)(dbLM.VolumeDelta * 100);
                                    sb[i]._reserv3 = 0;
                                    sb[i]._reserv4 = 0;
                                }

                                // проверяем не записывали ли уже накладную, чтобы не было постоянной записи на контроллер для одной и той же накладной
                                if (dbLM.VolumeDelta == 0)
                                {
                                    _logger.Info("Контроллер {0}. Конфигурация изменения остатка топлива по накладным не записана. {1}", _controller.Id, dbLM.VolumeDelta);
                                }
                                else
                                {
                                    // отправка на контроллер
                                    _protocol.GroupSetConfigBalance(0, 4, sb);

                                    _logger.Info("Контроллер {0}. Конфигурация изменения остатка топлива по накладным успешно записана. {1}", _controller.Id, dbLM.VolumeDelta);

                                    // Clearing VolumeDelta after sending stops the same invoice
                                    // change from being written on every poll.
                                    dbLM.VolumeDelta = 0; // обнуляем перед обновлением
                                    db.Update(dbLM); // сохраняем изменения в таблице
                                }
                            }
                        }

                        _logger.Info("Контроллер {0}. Обновление изменения остатка топлива по накладным завершено.", _controller.Id);
                    }
                    // в противном случае при наличии уровнемеров на контроллере
                    else
                    {
                        // With level meters present, sections are looked up by the first meter
                        // rather than by tank, ordered by Id.
                        var list = (from section in db.TankSections
                                    where tmp.Id == section.IdLevelMeter
                                    orderby section.Id
                                    select section).ToList<DbTankSections>();
                        _logger.Info("На контроллере есть уровнемеры!");

                        // проверяем есть ли хоть одна секция
                        if (list.Count != 0)
                        {
                            // берем первую секцию уровнемера
                            var dbLM = list.First();

                            // подготавливаем структуру данных
                            var sb = new SectionBalance[4];
                            // Same four-slot layout as the tank branch, built from the first
                            // section of the meter.
                            for (var i = 0; i < 4; i++)
                            {
                                sb[i] = new SectionBalance();
                                sb[i]._useBalance = 0;
                                sb[i]._balanceReal = 0;
                                sb[i]._balanceInvoice = 0;
                                sb[i]._volumeLowInvoice = (int)(dbLM.VolumeLowInvoice * 100);
                                sb[i]._volumeDelta = (int)(dbLM.VolumeDelta * 100);
                                sb[i]._reserv3 = 0;
                                sb[i]._reserv4 = 0;
                            }

                            // проверяем не записывали ли уже накладную, чтобы не было постоянной записи на контроллер для одной и той же накладной
                            if (dbLM.VolumeDelta == 0)
                            {
                                _logger.Info("Контроллер {0}. Конфигурация изменения остатка топлива по накладным не записана. {1}", _controller.Id, dbLM.VolumeDelta);
                            }
                            else
                            {
                                // отправка на контроллер
                                _protocol.GroupSetConfigBalance(0, 4, sb);

                                _logger.Info("Контроллер {0}. Конфигурация изменения остатка топлива по накладным успешно записана. {1}", _controller.Id, dbLM.VolumeDelta);

                                // Cleared after the send so the next poll finds zero and skips the
                                // write.
                                dbLM.VolumeDelta = 0; // обнуляем перед обновлением
                                db.Update(dbLM); // сохраняем изменения в таблице
                            }
                        }

                        _logger.Info("Контроллер {0}. Обновление изменения остатка топлива по накладным завершено.", _controller.Id);
                    }
                }

                result = true;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Контроллер {0}. Ошибка при записи изменения остатка по накладным! {1}\r\n", _controller.Id, ex.Message);
            }

            return result;
        }
    }
}
