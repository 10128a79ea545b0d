using SolroNor;
using SolroNor.Data;
using SolroNor.Utils.Protocol;
using SolroNor.Source.Notification;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using static SolroNor.Utils.FendevikComunicator;

namespace SolroNor.Source.Comunicator
{
#pragma warning disable S2952 // Если классу нужно реализовывать IDisposable лучше не наследоваться тоже от IDisposable
    internal class Comunicator_v1_12 : Comunicator_v1_10
#pragma warning restore S2952 // Если классу нужно реализовывать IDisposable лучше не наследоваться тоже от IDisposable
    {
        public Comunicator_v1_12(DbController controller, FendevikProtocol protocol, ResourceManager loc) : base(controller, protocol, loc)
        {
        }

        /// <summary>
        /// Эта функция общая с 12 и 10 только в ней вызывается 10 с ид пользователя и индификатором трамвая
        /// </summary>
        /// <returns></returns>
        public override bool WriteUsersAndLimits(long id_controller, INotifier notifier, int maxCountUsers, List<ControllerUser> userList, List<UserLimit> limitList)
        {
            _logger.Info("Начало записи списка пользователей и ТС.");
            var countUser = userList.Count();
            List<ControllerUser10> userList10 = new List<ControllerUser10>();
            bool isM10 = false;
            using (var db = new FendevikDB())
            {
                foreach (ControllerUser u in userList)
                {
                    ControllerUser10 userItem10 = new ControllerUser10();
                    // Ids above 0x80000000 mark vehicles and the low 31 bits are the car id, e.g.
                    // 0x80000005 gives car 5. Any other id, 0x80000000 included, is looked up as a
                    // user.
                    if (u.Id > 0x80000000)
                    {
                        long id = u.Id & 0x7FFFFFFF;
                        // First throws if the car row no longer exists, so one missing vehicle
                        // stops the whole conversion before anything is sent.
                        FendevikDbCars car = db.Cars.Where(p => p.Id == id).First();
                        userItem10.SetFromDataBaseCar(car);
                    }
                    else
                    {
                        // As with cars, First throws when the user row is missing.
                        DbUsers user = db.Users.Where(p => p.Id == u.Id).First();
                        userItem10.SetFromDataBase(user, isM10);
                    }
                    userList10.Add(userItem10);
                }
            }
            // Hands the converted list to the overload that actually talks to the controller; its
            // result is returned to the caller.
            return WriteUsersAndLimits(id_controller, notifier, maxCountUsers, userList10, limitList);
        }

        /// <summary>
        /// Проверка организаций перед записью на контроллер
        /// </summary>
        public override List<string> IsCheckOrgsAndUsers(List<ControllerUser10> userList)
        {
            List<string> errorList = new List<string>();
            using (var db = new FendevikDB())
            {
                List<long> OrgId = new List<long>();
                //получаем все организации перечисленные в списке клиентов
                for (int i = 0; i < userList.Count; i++)
                {
                    // Collects each organisation id once, so a company shared by many users is
                    // checked once.
                    long orgId = userList[i].IdOrg;
                    bool isHas = false;
                    for (int j = 0; j < OrgId.Count; j++)
                    {
                        if (OrgId[j] == orgId)
                        {
                            //Такая организация уже присутствует
                            isHas = true;
                            break;
                        }
                    }
                    if (!isHas)
                    {
                        OrgId.Add(orgId);
                    }
                }

                //Все орагнизации
                List<FendevikDbOrganizations> orgAll = db.Organizations.Select(orgs => orgs).ToList();
                //Организации по данному контроллеру
                List<DbControllerOrgs> orgController = db.ControllerOrgs.Where(lm => lm.IdController == _controller.Id).ToList();
                for (int i = 0; i < OrgId.Count; i++)
                {
                    bool isHas = false;
                    //Проверяем привязана ли данная организация к текущему контроллеру
                    for (int j = 0; j < orgController.Count; j++)
                    {
                        if (orgController[j].IdOrg == OrgId[i])
                        {
                            isHas = true;
                            break;
                        }
                    }
                    // Id 0 is never reported, so users without an organisation pass the check.
                    if (!isHas && OrgId[i] != 0)
                    {
                        // The heading line is added only before the first error, so an empty list
                        // means every organisation is linked to this controller.
                        if (errorList.Count == 0)
                        {
                            errorList.Add(string.Format(FormMain._loc2.GetString("ErrorCheckOrgsWriteInController"), Environment.NewLine));
                        }
                        //Получаем организаци по id для выдачи ошибки
                        FendevikDbOrganizations org = orgAll.Find(c => c.Id == OrgId[i]);
                        errorList.Add(string.Format(FormMain._loc2.GetString("ErrorOrgNoWriteInController"),
                            org.Name,
                            org.Id,
                            Environment.NewLine));
                    }
                }
            }
            return errorList;
        }

        /// <summary>
        /// Записывает список пользователей и ТС на контроллер.
        /// </summary>
        public override bool WriteUsersAndLimits(long id_controller, INotifier notifier, int maxCountUsers, List<ControllerUser10> userList, List<UserLimit> limitList)
        {
            _logger.Info("Начало записи списка пользователей и ТС.");

            // Batch size for one controller packet; the table index of every batch is a multiple
            // of this value.
            int maxCount = 10;
            //для устройств GPRS размер списка 9
            if (_protocol.isGPRS())
            {
                maxCount = 9;
            }

            int countUser = userList.Count();
            int dcUser = 0;

            // Only full batches are sent here, e.g. 23 users with batch 10 send indexes 0 to 9 and
            // 10 to 19, and the remaining 3 go in the partial batch below.
            for (int i = 0; i < countUser / maxCount; i++)
            {
                if (_protocol._structRead.token.IsCancellationRequested)
                {
                    return false;
                }
                string TextProgress = string.Format(_loc.GetString("WriteUserVehiclesConfig") + " ({0} " + _loc.GetString("from") + " {1})",
                    i * maxCount,
                    maxCountUsers);//"Запись списка клиентов и ТС в контроллер: {0} из {1}."
                // Percent uses integer division and is truncated, e.g. 20 of 150 gives 13.
                if (notifier != null) notifier.ReportProgress((i * maxCount * 100) / maxCountUsers, TextProgress);
                ControllerUser10[] controllerUserGroup = new ControllerUser10[maxCount];
                UserLimit[] controllerUserLimit = new UserLimit[maxCount];
                for (int u = 0; u < maxCount; u++)
                {
                    // A user with no entry in limitList is written with a default UserLimit, so
                    // every slot in the packet always has a limit object.
                    UserLimit userLimit = new UserLimit();
                    foreach (UserLimit l in limitList)
                    {
                        if (l.UserId == userList[i * maxCount + u].Id)
                        {
                            userLimit = l;
                            break;
                        }
                    }

                    controllerUserGroup[u] = userList[i * maxCount + u];
                    controllerUserLimit[u] = userLimit;
                    _logger.Debug("write limit I[{0}] ID[{1}] c[{2}]", dcUser, controllerUserLimit[u].UserId, id_controller);
                    dcUser++;
                }
                // Each batch gets up to 3 attempts. After a failure the link is closed (errors
                // ignored), we wait a second, reopen and log on again, then continue resends the
                // same batch at the same index. The third failure, or any failure while
                // reconnecting, propagates to the caller.
                int tryCount = 0;
                while (true)
                {
                    try
                    {
                        //Внутри протокола идет пребор по 3 раза осторожней с merge
                        _protocol.GroupSetConfigUserLimit10(i * maxCount, maxCount, false, controllerUserGroup, controllerUserLimit);
                    }
                    catch (Exception err)//Если есть ошибка при записи пробуем переподключиться и продолжить запись до 3-х раз
                    {
                        tryCount++;
                        if (tryCount >= 3)
                        {
                            throw err;
                        }
                        try
                        {
                            _protocol.Close();
                        }
                        catch
                        {
                        }
                        try
                        {
                            System.Threading.Thread.Sleep(1000);
                            _protocol.Open((byte)_protocol._controller.Address);
                            _protocol.Logon(0);
                            FormMain._logger.Debug("Yes Reconnect Write WriteLimitUsers");
                        }
                        catch (Exception errR)
                        {
                            FormMain._logger.Error(errR, "Error Reconnect Write WriteLimitUsers");
                            throw errR;
                        }
                        continue;
                    }
                    break;
                }                    
                _logger.Debug("Передача конфигурации пользователей и ТС ({0} начиная с {1})", maxCount, (i * maxCount));
            }

            ///Если елси остаток от деления не равен нулю то записываем остаток а именно (остаток/10)+1(если в последнем пакете чтонибудь записано то отправляем в последний пакет 10 записей)
            if (countUser % maxCount != 0)
            {
                // The partial batch starts right after the last full batch and carries only the
                // leftover count, e.g. 23 users give index 20 with 3 entries.
                int curGrp = countUser / maxCount;//Узнаем текущую группу
                int counter = countUser % maxCount;//Колличество в текущей группе
                string TextProgress = string.Format(_loc.GetString("WriteUserVehiclesConfig") + " ({0} " + _loc.GetString("from") + " {1})",
                    curGrp * maxCount,
                    maxCountUsers);//"Запись списка клиентов и ТС в контроллер: {0} из {1}."
                if (notifier != null) notifier.ReportProgress((curGrp * maxCount + 1) * 100 / maxCountUsers, TextProgress);
                ControllerUser10[] controllerUserGroup = new ControllerUser10[counter];
                UserLimit[] controllerUserLimit = new UserLimit[counter];
                for (int u = 0; u < counter; u++)
                {
                    //На основе _userList.Id подбираем из спсика лимитов нужный
                    UserLimit userLimit = new UserLimit();
                    foreach (UserLimit l in limitList)
                    {
                        if (l.UserId == userList[curGrp * maxCount + u].Id)
                        {
                            userLimit = l;
                            break;
                        }
                    }

                    controllerUserGroup[u] = userList[curGrp * maxCount + u];
                    controllerUserLimit[u] = userLimit;
                    _logger.Debug("write limit I[{0}] ID[{1}] c[{2}]", dcUser, controllerUserLimit[u].UserId, id_controller);
                    dcUser++;
                }
                //Внутри протокола идет пребор по 3 раза осторожней с merge
                _protocol.GroupSetConfigUserLimit10(curGrp * maxCount, counter, false, controllerUserGroup, controllerUserLimit);
                _logger.Debug("Передача конфигурации пользователей и ТС ({0} начиная с {1})", counter, curGrp * maxCount);//Писать сообщение о конфигурации если ошибки не возникло
            }

            //Начинаем записывать пустые пользователи
            //Подсчитываем сколько пустых групп на контроллере
            int requestIndex = 0;
            int requestCount = 0;
            // If the empty slots cannot be counted, the user part stays written but the padding is
            // skipped and false is returned.
            if (!CountEmptyUserConfigs(_protocol, _logger, maxCountUsers, out requestIndex, out requestCount))
            {
                return false;
            }
            _logger.Debug("Подсчет пустых конфигураций на контроллере ({0} начиная с {1})", requestCount, requestIndex);

            // Slots left after the real users are padded with empty entries, minus the ones the
            // controller already reports as empty. For example, capacity 100 with 23 users gives
            // 77; if 30 are already empty, 47 are written. If 77 or more are empty, nothing is
            // written.
            int countEmpty = maxCountUsers - countUser;

            if (requestCount < countEmpty)
            {
                //В группах произошли запись не нулевых групп меньшаем countEmpty на колличество пустых групп
                countEmpty = countEmpty - requestCount;
            }
            else
            {
                countEmpty = 0;
            }
            for (int i = 0; i < countEmpty / maxCount; i++)
            {
                // Empty batches start at the first index after the users, e.g. 23 users and batch
                // 10 write at 23, 33, 43 and 53.
                int curGrp = countUser + (i * maxCount);//Узнаем текущую группу
                int counter = maxCount;//Колличество в текущей группе
                string TextProgress = string.Format(_loc.GetString("WriteUserVehiclesConfig") + " ({0} " + _loc.GetString("from") + " {1})",
                    curGrp,
                    maxCountUsers);//"Запись списка клиентов и ТС в контроллер: {0} из {1}."
                if (notifier != null) notifier.ReportProgress(((curGrp + 1) * 100) / maxCountUsers, TextProgress);
                _protocol.GroupSetConfigUserEmpty(curGrp, counter);
                _logger.Debug("Передача пустых пользователей и ТС ({0} начиная с {1})", counter, curGrp);
            }

            ///Если елси остаток от деления не равен нулю то записываем остаток а именно (остаток/10)+1(если в последнем пакете чтонибудь записано то отправляем в последний пакет 10 записей)
            if (countEmpty % maxCount != 0)
            {
                // The leftover empty entries follow the full empty batches, e.g. 47 empty entries
                // leave 7 written at 23 + 4 * 10 = 63.
                int curGrp = countEmpty / maxCount;//Узнаем текущую группу
                int counter = countEmpty % maxCount;//Колличество в текущей группе
                string TextProgress = string.Format(_loc.GetString("WriteUserVehiclesConfig") + " ({0} " + _loc.GetString("from") + " {1})",
                    countUser + (curGrp * maxCount),
                    maxCountUsers);//"Запись списка клиентов и ТС в контроллер: {0} из {1}."
                if (notifier != null) notifier.ReportProgress(((countUser + (curGrp * maxCount)) + 1) * 100 / maxCountUsers, TextProgress);
                _protocol.GroupSetConfigUserEmpty(countUser + (curGrp * maxCount), counter);
                _logger.Debug("Передача пустых пользователей и ТС ({0} начиная с {1})", counter, (countUser + (curGrp * maxCount)));//Писать сообщение о конфигурации если ошибки не возникло
            }
            _logger.Info("Cписок пользователей и ТС передан на контроллер.");
            return true;
        }

        #region Организации от 11 с лимитом и привязкой к Сети
        /// <summary>
        /// Записывает организации
        /// </summary>
        public override bool WriteOrganizationsLimits()
        {
            // Непосредственная запись информации в контроллер. В зависимости от типа контроллера запись производится разными командами.          
            using (var db = new FendevikDB())
            {
                //Получаем количество и номер текущей записи на контроллере(нас интересует попытка записи)
                uint numOrgNew;
                uint numOrgCur;
                // numOrgNew caps how many organisations are sent to the controller.
                _protocol.GetConfigurationsOrgs(out numOrgNew, out numOrgCur);

                //Удаляем удаленные организации из списка сканирования
                List<FendevikDbOrganizations> org = db.Organizations.Where(lm => lm.IsDeleted == 1).ToList();
                List<DbControllerOrgs> orders = db.ControllerOrgs.Where(lm => lm.IdController == _controller.Id).ToList();
                List<FendevikDbOrganizations> orgListWrite = new List<FendevikDbOrganizations>();

                for (int j = 0; j < orders.Count; j++)
                {
                    for (int i = 0; i < org.Count; i++)
                    {                       
                        if (orders[j].IdOrg == org[i].Id)
                        {
                            orgListWrite.Add(org[i]);
                            break;
                        }
                    }
                }
                long idFuelType = FillingsDAManager.GetFuelType(db, _controller);

                //Формируем список аназания лимитов для каждой организации
                AccountDAManager AccountDAManager = new AccountDAManager(db);
                List<Organisation> listOrg = new List<Organisation>();
                foreach (var lOrg in orgListWrite)
                {
                    Organisation orgElem = new Organisation();
                    orgElem.id = (uint)lOrg.Id;
                    if (lOrg.Type_limit == 0)//Если Тип лимит абсолтюный берем limit_absolut
                    {
                        // 0xFFFFFFFF in Limit_Absolut means no limit and is sent as uint.MaxValue.
                        if (lOrg.Limit_Absolut == 0xFFFFFFFF)
                        {
                            orgElem.limit = uint.MaxValue;
                        }
                        else
                        {
                            // The remaining limit is clamped at 0 and sent in hundredths, e.g.
                            // limit 150 with 40 used gives 110, sent as 11000.
                            if (lOrg.Limit_Absolut - lOrg.Balance_limit < 0)
                            {
                                orgElem.limit = 0;
                            }
                            else
                            {
                                orgElem.limit = (lOrg.Limit_Absolut - lOrg.Balance_limit) * 100;
                            }
                        }
                    }
                    else //Если счетный или посменный лимит берем сумму по лимитным счетам организации
                    {
                        // Account-based limits are converted to litres using a single fuel type,
                        // so they are refused for multi-sleeve dispensers by the exception below.
                        if (!FillingsDAManager.IsManySleeve(db, _controller))
                        {
                            double totalBalance = (double)AccountDAManager.GetTotalOrganizationBalance(lOrg.Id);
                            //Преобразуем сумму в литры для этого берем последнии цены на топливо
                            FendevikDbFuelPrices fuePrice = new FendevikDbFuelPrices();
                            double value = totalBalance;
                            try
                            {
                                // The latest price for this organisation and the controller's fuel
                                // type is used, e.g. balance 1000 at price 50 gives 20 litres. If
                                // no price row exists, First throws, the catch ignores it and
                                // value stays the money balance.
                                fuePrice = db.FuelPrices.Where(p => p.IdOrg == lOrg.Id && p.IdFuelType == idFuelType).OrderByDescending(p => p.DateAdd).First();
                                value = totalBalance / fuePrice.Price;//Сумма деленная на цену
                            }
                            catch
                            {
                                //Такого не бывает
                            }

                            //Если значение в сотых долях не помещается в uint ставим uint.MaxValue иначе записываем значение в литрах
                            if (value >= 42949672d)
                            {
                                orgElem.limit = uint.MaxValue;
                            }
                            else if (value < 0)
                            {
                                orgElem.limit = 0;
                            }
                            else
                            {
                                orgElem.limit = (decimal)(value * 100);//в сотых долях
                            }
                        }
                        else
                        {
                            throw new Exception(string.Format("Для многорукавной колонки не может быть тип для организации {0} с лимитом по счетам",
                                lOrg.ShortName));
                        }
                    }
                    orgElem.reserv = 0;//Всегда равен 0
                    orgElem.code_error = 0;//Всегда равен 0
                    listOrg.Add(orgElem);
                }

                //Сортируем org в порядке возрастания по id   
                listOrg = listOrg.OrderBy(c => c.id).ToList();

                Console.WriteLine("Орг=" + listOrg.Count.ToString());

                //Формируем пакеты по 50 записей
                List<Organisation> SendList = new List<Organisation>();
                int startIndex = 0;
                // The third argument of each packet is the number still to come after it. Starting
                // at Count + 1, e.g. 120 organisations give 71 after the first packet of 50, 21
                // after the second, and the last packet of 20 is sent with size 21 and 0
                // remaining.
                int count = listOrg.Count + 1;
                bool isFirst = true;
                //Переподключаемся перед записью лимитов организации, мы долгое время с контроллером не общались, а до этого запись организаций
                //Все висит на паузе и также организации пишутся оч долго
                try
                {
                    if (_protocol != null) _protocol.Close();
                }
                catch
                {
                }
                try
                {
                    _protocol.Open((byte)_controller.Address);
                    _protocol.Logon(0);

                    for (int i = 0; i < listOrg.Count && i < numOrgNew; i++)
                    {
                        SendList.Add(listOrg[i]);
                        if (SendList.Count == 50)//Размер текущего пакета 50
                        {
                            count -= 50;
                            //Отправляем 50 организаций
                            _protocol.WriteGroupOrganizations(startIndex, 50, count, SendList);

                            startIndex += 50;
                            SendList.Clear();
                        }
                        // isFirst stays true only when no organisation went through the loop.
                        isFirst = false;
                    }
                    // When the count is an exact multiple of 50, the list is empty here and no
                    // final packet is sent.
                    if (SendList.Count != 0)
                    {
                        //Если в SendList остались организации отправляем их
                        _protocol.WriteGroupOrganizations(startIndex, SendList.Count + 1, 0, SendList);
                    }
                    else if (isFirst)//Если не было ни одтной записи то пишем пустую запись в контроллер
                    {
                        //Пример данный орг не привязан ни к одному контроллеру
                        _protocol.WriteGroupOrganizations(0, 0, 0, new List<Organisation>());
                    }
                }
                catch (Exception err)
                {
                    throw err;
                }
            }
            return true;
        }
        #endregion
    }
}
