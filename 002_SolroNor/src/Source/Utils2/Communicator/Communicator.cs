/*
 * Moves data in both directions between the application database and one controller reached
 * through _protocol. Going out, it builds organization, user and car records from linked database
 * rows. It compares them with the controller by CRC32 and writes only what differs, then writes
 * limits for rows whose NeedWrite flag is 1 and resets those flags. Coming in, it reads
 * calibration tables and the message journal. Fillings found in the journal pass through
 * FillingLimitsOnWriter, which sets NeedWrite on every link row of the filling's user and car, so
 * a later WriteUserLimitAll picks them up. GetUsersAllFromDb returns three index-aligned lists,
 * and WriteUserLimitAll relies on that alignment throughout.
 */
using Force.Crc32;
using System;
using System.Collections.Generic;
using System.Linq;
using SolroNor.Data;
using BLToolkit.Data.Linq;
using SolroNor.Source.Utils2.Protocol;
using SolroNor.Source.Utils2.Structs;
using SolroNor.Source.Utils2.Crypt;
using Organisation = SolroNor.Utils.Protocol.Organisation;

namespace SolroNor.Source.Utils2.Communicator
{
    /// <summary>
    /// Carries out the Commutator operations for one controller (_controller) over _protocol. Each
    /// method opens its own FendevikDB for database work.
    /// </summary>
    public class Communicator : Commutator
    {
        /// <summary>
        /// Passes the controller and protocol to the base class. Every method here reads them back
        /// as _controller and _protocol, and none of them reassigns either.
        /// </summary>
        public Communicator(DbController controller, FendevikProtocol_v2 protocol) : base(controller, protocol)
        {
        }

        /// <summary>
        /// Returns warning lines for organizations used by the given users and cars that have no
        /// ControllerOrgs link to this controller. An empty result means every non-zero
        /// organization id is linked. When there are warnings, a header line comes first, added
        /// only before the first offending organization, followed by one line per organization with
        /// its name and id.
        /// </summary>
        public override List<string> IsCheckOrgsAndUsers( List< UserConfig_v2> listConfigUsers )
        {
            List<string> list = new List<string>();

            using(FendevikDB db=new FendevikDB())
            {
                // Collects the distinct organization ids in first-seen order by linear search.
                // Configs with ids 5, 7, 5, 0 give the list 5, 7, 0.
                List<long> OrgId = new List<long>();
                for (int i = 0; i < listConfigUsers.Count; i++)
                {
                    long id = listConfigUsers[i].IdOrganization;
                    bool isFind = false;
                    for (int j = 0; j < OrgId.Count; j++)
                    {
                        if (OrgId[j] == id)
                        {
                            isFind = true;
                            break;
                        }
                    }
                    if (!isFind)
                    {
                        OrgId.Add(id);
                    }
                }

                // All organizations are loaded, not only linked ones, because the unlinked ones
                // are exactly those whose names the warning needs.
                List<FendevikDbOrganizations> Orgs = (from orgs in db.Organizations select orgs).ToList();
                // Only links of this controller are loaded. An id missing here is an organization
                // the controller has no link to.
                List<DbControllerOrgs> listCO = (from lm in db.ControllerOrgs where lm.IdController == this._controller.Id select lm).ToList();

                // Each distinct id is checked against the controller's links by linear search,
                // just as the ids were collected above.
                for (int i = 0; i < OrgId.Count; i++)
                {
                    bool isFind = false;
                    for (int j = 0; j < listCO.Count; j++)
                    {
                        if (listCO[j].IdOrg == OrgId[i])
                        {
                            isFind = true;
                            break;
                        }
                    }
                    // Id 0 is skipped, so configs with organization 0 never produce a warning.
                    // With ids 5, 7, 0 and only 5 linked, the result is the header plus one line
                    // for 7.
                    if (!isFind && OrgId[i] != 0)
                    {
                        // The header is added only while the list is still empty, so it appears
                        // once, at the top.
                        if (list.Count == 0)
                        {
                            list.Add(string.Format(FormMain._loc.GetString("ErrorOrgAndUser"), Environment.NewLine));                            
                        }

                        // The name comes from the full organization list loaded above, not from
                        // the links.
                        FendevikDbOrganizations org = Orgs.Find(c => c.Id == OrgId[i]);

                        list.Add(string.Format(FormMain._loc.GetString("ErrorOrgAndUser2"), org.Name,org.Id, Environment.NewLine));
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Получения списков данных Пользователей из базы данных
        /// </summary>
        /// <param name="listConfigUsers"></param>
        /// <param name="listLimitUsers"></param>
        public override bool GetUsersAllFromDb( out List<UserConfig_v2> listConfigUsers, out List<UserLimit_v2> listLimitUsers, out List<UserTC> listNeedWrite )
        {

            // Fills three parallel lists, users first and then cars, so that entry n of
            // listConfigUsers, listLimitUsers and listNeedWrite describes the same user or car.
            // Returns false only when cancellation is requested during the car pass; the lists
            // then hold every user and only part of the cars. The user pass never checks for
            // cancellation.
            listConfigUsers = new List<UserConfig_v2>();
            listLimitUsers = new List<UserLimit_v2>();
            listNeedWrite = new List<UserTC>();

            using (FendevikDB db = new FendevikDB())
            {
                // Selects users linked to this controller whose IsDeleted is non-zero, ordered by
                // id. A user linked more than once appears once per link, because the query joins
                // through ControllerUsers.
                var AllReq = (from c in db.Users
                              from uc in db.ControllerUsers
                              where c.IsDeleted != 0 && this._controller.Id == uc.IdController && c.Id == uc.IdUser
                              orderby c.Id
                              select c).ToList();

                // Selects the link rows for the same users, under the same filter and order, so
                // row n here belongs to user n of AllReq. The loop below reads them by position
                // through countUC instead of searching.
                var allUC = (from f in db.ControllerUsers
                             join us in db.Users on f.IdUser equals us.Id
                             where us.IsDeleted != 0 && this._controller.Id == f.IdController
                             orderby us.Id
                             select f).ToList();

                // Limit rows of every user linked to this controller are fetched once, so the loop
                // filters them in memory rather than querying once per user. Only rows whose
                // IdUser matches a user from AllReq are ever used.
                var allLimits = (from c in db.UsersLimit2
                                 from uc in db.ControllerUsers
                                 where uc.IdController == this._controller.Id && c.IdUser == uc.IdUser
                                 orderby c.IdUser 
                                 select c).ToList();

                // countUC walks allUC in step with AllReq. It relies on both queries returning the
                // same rows in the same order.
                int countUC = 0;
                foreach (var u in AllReq)
                {
                    List<DbFendevikDbUsersLimit2> listUserLimits = new List<DbFendevikDbUsersLimit2>();

                    // If the in-memory filter throws, the empty list stays and the user falls
                    // through to the parameterless SetFromDatabase below.
                    try
                    {
                        listUserLimits = (from c in allLimits where c.IdUser== u.Id select c).ToList();
                    }
                    catch (Exception ex)
                    {

                    }

                    UserConfig_v2 userConfig = new UserConfig_v2();
                    userConfig.SetFromDatabase(u);

                    UserLimit_v2 userLimit = new UserLimit_v2();
                    // Only the first limit row is used when a user has several. When there is
                    // none, the parameterless SetFromDatabase is called instead.
                    if (listUserLimits.Count > 0)
                    {
                        userLimit.SetFromDatabase(listUserLimits[0]);
                    }
                    else
                    {
                        userLimit.SetFromDatabase();
                    }

                    listConfigUsers.Add(userConfig);
                    listLimitUsers.Add(userLimit);

                    // UserTC records which link row to reset after the limits are written. isUser
                    // true tells WriteUserLimitAll to update ControllerUsers rather than
                    // ControllerCars.
                    UserTC userTC = new UserTC();
                    // Indexing allUC by countUC needs allUC to have at least as many rows as
                    // AllReq. Both queries come from the same join and filter, so their row counts
                    // match.
                    userTC.ID = allUC[countUC].Id;
                    userTC.idController = allUC[countUC].IdController;
                    userTC.idUser = allUC[countUC].IdUser;
                    userTC.NeedWrite = allUC[countUC].NeedWrite;
                    userTC.isUser = true;
                    listNeedWrite.Add(userTC);

                    countUC++;
                }


                // Cars follow the same three-query pattern and are appended after the users, so
                // their indexes continue from the user count. With 10 users and 4 cars, the cars
                // take indexes 10 to 13 in all three lists.
                var AllReq2 = (from c in db.Cars
                               from uc in db.ControllerCars
                               where c.IsDeleted != 0 && this._controller.Id == uc.IdController && c.Id == uc.IdCar
                               orderby c.Id
                               select c).ToList();

                var allUC2 = (from f in db.ControllerCars
                              join us in db.Cars on f.IdCar equals us.Id
                              where us.IsDeleted != 0 && this._controller.Id == f.IdController
                              orderby us.Id
                              select f).ToList();

                var allLimits2 = (from c in db.CarsLimit2
                                  from uc in db.ControllerCars
                                  where uc.IdController == this._controller.Id && c.IdCar == uc.IdCar
                                  orderby c.IdCar 
                                  select c).ToList();

                // The position counter restarts because allUC2 is a separate list, even though the
                // output lists keep growing.
                countUC = 0;
                foreach (var u in AllReq2)
                {
                    // Cancellation is checked once per car. Returning false makes
                    // WriteUserLimitAll stop before it contacts the controller.
                    if (this._protocol.Cancel.IsCancellationRequested)
                    {
                        return false;
                    }

                    List<FendevikDbCarsLimit2> listCarLimits = new List<FendevikDbCarsLimit2>();

                    try
                    {
                        listCarLimits = (from c in allLimits2 where c.IdCar== u.Id select c).ToList();
                    }
                    catch (Exception ex)
                    {

                    }

                    // Cars are also stored as UserConfig_v2 and UserLimit_v2, so users and cars
                    // share one list and one index space.
                    UserConfig_v2 userConfig = new UserConfig_v2();
                    userConfig.SetFromDatabase(u);

                    UserLimit_v2 userLimit = new UserLimit_v2();
                    if (listCarLimits.Count > 0)
                    {
                        userLimit.SetFromDatabase(listCarLimits[0]);
                    }
                    else
                    {
                        userLimit.SetFromDatabase();
                    }

                    listConfigUsers.Add(userConfig);
                    listLimitUsers.Add(userLimit);

                    UserTC userTC = new UserTC();
                    userTC.ID = allUC2[countUC].Id;
                    userTC.idController = allUC2[countUC].IdController;
                    // For a car, idUser holds the car id. isUser false routes the later NeedWrite
                    // reset to ControllerCars.
                    userTC.idUser = allUC2[countUC].IdCar;
                    userTC.NeedWrite = allUC2[countUC].NeedWrite;
                    userTC.isUser = false;
                    listNeedWrite.Add(userTC);

                    countUC++;
                }

            }
            return true;
        }

        /// <summary>
        /// Запись организаций в базу данных контроллера
        /// </summary>
        public override void WriteOrganizations(IProgress progress, int maxCountOrgs, uint hash)
        {
            // Writes the organizations linked to this controller, but only if their serialized
            // form differs from what hash describes. Every config is serialized into one buffer
            // and the CRC32 of that buffer is compared with hash; a match skips all writes. The
            // method returns early, without writing configs, when there are no organizations
            // (after setting the count to 0) or when there are more than maxCountOrgs.
            using (FendevikDB db = new FendevikDB())
            {
                // Progress starts at 0 under the check caption. Later reports move it to 100 with
                // the write, skip or error caption.
                progress.Progress( FormMain._loc.GetString( "OrgCheck" ), 0, this._controller.Description );

                // Selects organizations with non-zero IsDeleted that are linked through
                // ControllerOrgs. The order of this list fixes each organization's slot on the
                // controller and its place in the CRC buffer.
                List<FendevikDbOrganizations> resOrgs = ( from c in db.Organizations
                                                       from uc in db.ControllerOrgs
                                                       where c.IsDeleted != 0 && this._controller.Id == uc.IdController && c.Id == uc.IdOrg
                                                       select c ).ToList();

                int countOrgs = 0;
                this._protocol.ReadCountOrgs( out countOrgs );

                // With no organizations, the controller's organization count is set to 0. The
                // method then ends without writing configs and without a progress report at 100.
                if (resOrgs.Count == 0)
                {
                    _protocol.WriteCountOrgs(0);

                    FormMain._logger.Debug( string.Format( "Запись организаций в контроллер не будет осуществлен, так как для данного контроллера нет организаций!!!"));

                    return;
                }

                // With too many organizations, nothing is written, not even the count. Progress is
                // set to 100 with an error caption.
                if( resOrgs.Count > maxCountOrgs )
                {
                    FormMain._logger.Debug( string.Format( "Запись организаций в контроллер не будет осуществлена, так как в базе данных больше организаций, чем можно записать в контроллер!!!" ) );

                    progress.Progress( FormMain._loc.GetString( "ErrorOrgAndUser3" ), 100, this._controller.Description );

                    return;
                }

                // listOrgs holds the write blocks. Each block keeps its start slot and its
                // configs.
                List<OrgLimitForWrite> listOrgs = new List<OrgLimitForWrite>();
                // Each serialized config takes sizeOrg bytes, the unmanaged size of
                // OrganizationConfig_v2. The configs lie back to back in bufCrc, so config i
                // starts at byte i * sizeOrg; with a 64-byte size, config 3 starts at byte 192.
                int sizeOrg = System.Runtime.InteropServices.Marshal.SizeOf(typeof(OrganizationConfig_v2));
                byte[] bufCrc = new byte[resOrgs.Count * sizeOrg];
                int idLastOrg = -1;

                // The fuel type is looked up once and passed to every config.
                long fuelType = FillingsDAManager.GetFuelType(db, _controller);

                // Groups configs into write blocks of at most 150. Because i grows by one each
                // pass, the idLastOrg + 1 == i test always holds after the first config, so a new
                // block starts only when the current one is full. For example, 320 organizations
                // give blocks starting at 0, 150 and 300, holding 150, 150 and 20 entries.
                for (int i = 0; i < resOrgs.Count; i++)
                {
                    OrganizationConfig_v2 userConfig = new OrganizationConfig_v2();
                    userConfig.SetInDatabase( resOrgs[i], this._controller, db, fuelType );
                    
                    byte[] buf = userConfig.ToArray();
                    // Copies the serialized config into its slot of the CRC buffer, in the same
                    // order it will be written.
                    Array.Copy(buf, 0, bufCrc, i * sizeOrg, buf.Length);

                    if (idLastOrg != -1)
                    {
                        if (idLastOrg + 1 == i)
                        {
                            if (listOrgs[listOrgs.Count - 1].ListOrgsLimits.Count == 150)
                            {
                                listOrgs.Add(new OrgLimitForWrite());
                                listOrgs[listOrgs.Count - 1].Start = i;
                            }
                            listOrgs[listOrgs.Count - 1].ListOrgsLimits.Add(userConfig);
                        }
                        else
                        {
                            listOrgs.Add(new OrgLimitForWrite());
                            listOrgs[listOrgs.Count - 1].Start = i;
                            listOrgs[listOrgs.Count - 1].ListOrgsLimits.Add(userConfig);
                        }
                    }
                    else
                    {
                        listOrgs.Add(new OrgLimitForWrite());
                        listOrgs[listOrgs.Count - 1].Start = i;
                        listOrgs[listOrgs.Count - 1].ListOrgsLimits.Add(userConfig);
                    }
                    idLastOrg = i;
                }

                // The CRC32 covers the whole buffer. Any change to any organization, or to their
                // count or order, changes the result and triggers a rewrite of every block.
                if (Crc32Algorithm.Compute(bufCrc) != hash)
                {
                    progress.Progress(FormMain._loc.GetString( "OrgWrite" ), 0, this._controller.Description);
                    
                    // count holds the controller offset of the next block. Because the blocks are
                    // contiguous, it always equals that block's Start.
                    int count = 0;
                    for (int i = 0; i < listOrgs.Count; i++)
                    {
                        // A failed block ends the method before the count is written, so the
                        // controller keeps its previous organization count.
                        if (!this._protocol.WriteOrganizationConfig(count, listOrgs[i].ListOrgsLimits.Count, listOrgs[i].ListOrgsLimits))
                        {
                            return;
                        }
                        count += listOrgs[i].ListOrgsLimits.Count;
                    }
                    // The count is written after all configs, so it only changes once every block
                    // has succeeded.
                    this._protocol.WriteCountOrgs(resOrgs.Count);
                    progress.Progress( FormMain._loc.GetString( "OrgWriting" ), 100, this._controller.Description );
                }
                else
                {
                    // A matching CRC leaves the controller untouched and only reports 100 under
                    // the check caption.
                    progress.Progress( FormMain._loc.GetString( "OrgChecking" ), 100, this._controller.Description );
                }
                
            }
        }

        /// <summary>
        /// Загрузка лимитов за заправки на контроллере
        /// </summary>
        /// <param name="listFillings"></param>
        public override void FillingLimitsOnWriter(List<DbFillings> listFillings)
        {

            // Stores each filling. It then sets NeedWrite to 1 on every ControllerUsers row of the
            // filling's user and every ControllerCars row of its car, across all controllers, not
            // just this one, so each controller's next WriteUserLimitAll rewrites those limits. An
            // exception for one filling is logged with its ids, and the loop goes on with the next
            // one.
            using (FendevikDB db = new FendevikDB())
            {
                foreach (DbFillings filling in listFillings)
                {
                    try
                    {
                        // The insert has already been executed when a flag update throws. The
                        // catch below only logs; it does not touch the inserted row.
                        db.Insert(filling);

                        // Обновляем Пользователя
                        var users = (from uc in db.ControllerUsers
                                     where uc.IdUser == filling.IdUser
                                     select uc).ToList();

                        // Every link of the user is flagged, whichever controller it belongs to.
                        for (int i = 0; i < users.Count; i++)
                        {
                            users[i].NeedWrite = 1;
                        }

                        db.Update(users.AsEnumerable());

                        // Cars are flagged the same way, through ControllerCars rows matching the
                        // filling's car id.
                        var carsC = (from uc in db.ControllerCars
                                     where uc.IdCar == filling.IdCar
                                     select uc).ToList();

                        for (int i = 0; i < carsC.Count; i++)
                        {
                            carsC[i].NeedWrite = 1;
                        }

                        db.Update(carsC.AsEnumerable());

                    }
                    catch (Exception ex)
                    {
                        // The log line carries the user, car, fuel and tank ids of the failed
                        // filling, so it can be found in the database later.
                        FormMain._logger.Error($"{ex.Message}\r\n{ex.StackTrace}Не добавилась заправка в БД! Заправка[id_user={filling.IdUser}, id_car={filling.IdCar}, id_fuel={filling.IdFuel}, id_tank={filling.IdTank}]");
                    }
                }
            }
        }

        /// <summary>
        /// Запись лимитов польхзователей в контроллер
        /// </summary>
        /// <param name="progress"></param>
        /// <returns></returns>
        public override List<string> WriteUserLimitAll(IProgress progress, int maxCountUsers)
        {

            // Brings the controller's user and car list in line with the database in two phases.
            // Phase one compares a per-record CRC32 with hashes read from the controller and
            // writes runs of mismatching configs. Phase two writes limits for every record whose
            // link row has NeedWrite 1, then resets those flags to 0. Returns the organization
            // warnings on success; returns an empty list on cancellation, on no records, or on a
            // failed hash read or config write; throws when there are more records than
            // maxCountUsers.
            FormMain._logger.Debug(string.Format("Limit[Контроллер ID: {0}, {1}]", this._controller.Id, this._controller.Description));

            List<UserLimit_v2> allReadLimits = new List<UserLimit_v2>();

            // Пользователи
            List<UserConfig_v2> allReadUConfigs = new List<UserConfig_v2>();

            // Класс обертка TRK_ver и ID в связке с User
            List<UserTC> listNeedWrite = new List<UserTC>();


            // Loading from the database comes first, and no connection is opened until it
            // finishes.
            progress.Progress( FormMain._loc.GetString( "ReadFromDBUsers" ), 0, this._controller.Description );
            // A false result means loading was canceled. Nothing has been sent to the controller
            // at that point.
            if (!GetUsersAllFromDb(out allReadUConfigs, out allReadLimits, out listNeedWrite))
            {                
                return new List<string>();
            }
            
            // The warnings are computed before contacting the controller but returned only at the
            // very end. Every early return below discards them.
            List<string> listComment = IsCheckOrgsAndUsers( allReadUConfigs );

            progress.Progress( FormMain._loc.GetString( "ProgressCheckUsersAndCars" ), 0, this._controller.Description );

            // Opens the link at the controller's address and logs on. The same three calls are
            // repeated before the write phase.
            this._protocol.Open( (byte)this._controller.Address );
            this._protocol.LogonEthernet( this._controller.LoginController, this._controller.PasswordController );
            this._protocol.Logon( 0, true );
                                   
            // With no records, the controller's user count is set to 0 and nothing else is
            // written.
            if (allReadUConfigs.Count == 0)
            {              
                _protocol.WriteCountUsers(0);
                FormMain._logger.Debug(string.Format("Запись пользователей в контроллер не будет осуществлен, так как для данного контроллера нет пользователей и ТС!!!"));
                return new List<string>();
            }

            // Throwing here, after progress shows the error at 100, leaves the controller
            // untouched apart from the logon.
            if (allReadUConfigs.Count > maxCountUsers)
            {
                FormMain._logger.Debug(string.Format("Запись пользователей в контроллер[{0}] не будет осуществлена, так как в базе данных[{1}] больше пользоваталей и ТС, чем можно записать в контроллер!!!", maxCountUsers, allReadUConfigs.Count));
                
                progress.Progress( FormMain._loc.GetString( "ErrorUserBol" ), 100, this._controller.Description );
                
                throw new Exception(FormMain._loc.GetString("ErrorUserBol"));
            }


            // Проверяем количество пользователей в контроллере.
            string caption = string.Format(FormMain._loc.GetString("ReadHashUsers"));
            int proc = 0;
            progress.Progress( caption, proc, this._controller.Description );

            int countUsers = 0;
            this._protocol.ReadCountUsers( out countUsers );
            
            if( countUsers != allReadUConfigs.Count )
            {
                // The count is written before the hashes are read, and only when it differs from
                // the database count.
                this._protocol.WriteCountUsers( allReadUConfigs.Count );
            }
            
            // один раз не получится прочитать защитные слова, так как протокол поддерживает фиксированную длину в 300 пользователей
            // разобъем обращение к контроллер на подблоки
            int step = 300;
            // countAllUsers is the number of local records. It sets how many hashes are requested
            // and is the base for every percentage below.
            int countAllUsers = allReadUConfigs.Count;

            // Общее количество, которое уже опрошено
            int statAllUsers = 0;
            proc = 0;

            // listWriteUsers holds runs of consecutive indexes whose hash differs, each run split
            // every 20 entries. idLastUser is the last mismatching index, or -1 before the first.
            // Mismatches at 3, 4, 5 and 9 give a block starting at 3 with three configs and a
            // block starting at 9 with one. Twenty-five consecutive mismatches from 0 give blocks
            // starting at 0 and 20.
            List<UserConfigForWrite> listWriteUsers = new List<UserConfigForWrite>();
            List<uint> readUserHashes = new List<uint>();
            int idLastUser = -1;

            // Сравнение для GPRS
            if( _protocol.isGPRS())
            {

                // Over GPRS, all hashes are requested in one group call from offset 0.
                // statAllUsers is still 0 here, so i is already the record index.
                List<uint> listHash = new List<uint>();
                _protocol.ReadHashUsersGroup(statAllUsers, countAllUsers, progress, out listHash);
                for (int i = 0; i < listHash.Count; i++)
                {
                    // Hashes beyond the number of local records are ignored.
                    if (allReadUConfigs.Count > (i + statAllUsers))
                    {

                        // CheckCRC32 decides, record by record, whether the controller's copy
                        // matches. Only mismatches are collected.
                        bool isHash = UserConfig_v2.CheckCRC32(allReadUConfigs[i + statAllUsers], listHash[i]);

                        if (!isHash)
                        {
                            if (idLastUser != -1)
                            {
                                if (idLastUser + 1 == i + statAllUsers)
                                {
                                    // A block that already holds 20 configs is closed, and the
                                    // next mismatch opens a new block at its own index.
                                    if (listWriteUsers[listWriteUsers.Count - 1].ListUserConfig.Count == 20)
                                    {
                                        listWriteUsers.Add(new UserConfigForWrite());
                                        listWriteUsers[listWriteUsers.Count - 1].Start = i + statAllUsers;
                                    }
                                    listWriteUsers[listWriteUsers.Count - 1].ListUserConfig.Add(allReadUConfigs[i + statAllUsers]);
                                }
                                else
                                {
                                    listWriteUsers.Add(new UserConfigForWrite());
                                    listWriteUsers[listWriteUsers.Count - 1].Start = i + statAllUsers;
                                    listWriteUsers[listWriteUsers.Count - 1].ListUserConfig.Add(allReadUConfigs[i + statAllUsers]);
                                }
                            }
                            else
                            {
                                listWriteUsers.Add(new UserConfigForWrite());
                                listWriteUsers[listWriteUsers.Count - 1].Start = i + statAllUsers;
                                listWriteUsers[listWriteUsers.Count - 1].ListUserConfig.Add(allReadUConfigs[i + statAllUsers]);
                            }
                            idLastUser = i + statAllUsers;
                        }
                    }
                }
            }
            else
            {
                // проверяем хеша.
                for (int i = 0; i < (int)countAllUsers / step; i++)
                {
                    // Reads hashes in full blocks of step (300) records; statAllUsers is the
                    // offset of the current block. With 650 records, two reads of 300 start at 0
                    // and 300, and the remainder branch reads the last 50 from 600. Progress is
                    // the share already read: at the second block, 300 * 100 / 650 gives 46.
                    int I = i;
                    caption = string.Format(FormMain._loc.GetString("ReadHashUsers") + " {0} " + FormMain._loc.GetString("from") + " {1}", I * step, countAllUsers);
                    proc = I * step * 100 / countAllUsers;
                    progress.Progress(caption, proc, this._controller.Description);

                    readUserHashes = new List<uint>();
                    // A failed hash read ends the whole method with an empty list. Nothing has
                    // been written at that point, apart from the count update above.
                    if (!this._protocol.ReadHashUsers(statAllUsers, step, out readUserHashes))
                    {
                        return new List<string>();
                    }

                    for (int k = 0; k < readUserHashes.Count; k++)
                    {
                        if (allReadUConfigs.Count > (k + statAllUsers))
                        {

                            // k + statAllUsers maps a position within the block to the record
                            // index. idLastUser survives across blocks, so a run can continue over
                            // a block boundary: mismatches at 299 and 300 land in the same write
                            // block.
                            bool isHash = UserConfig_v2.CheckCRC32(allReadUConfigs[k + statAllUsers], readUserHashes[k]);

                            if (!isHash)
                            {
                                if (idLastUser != -1)
                                {
                                    if (idLastUser + 1 == k + statAllUsers)
                                    {
                                        if (listWriteUsers[listWriteUsers.Count - 1].ListUserConfig.Count == 20)
                                        {
                                            listWriteUsers.Add(new UserConfigForWrite());
                                            listWriteUsers[listWriteUsers.Count - 1].Start = k + statAllUsers;
                                        }
                                        listWriteUsers[listWriteUsers.Count - 1].ListUserConfig.Add(allReadUConfigs[k + statAllUsers]);
                                    }
                                    else
                                    {
                                        listWriteUsers.Add(new UserConfigForWrite());
                                        listWriteUsers[listWriteUsers.Count - 1].Start = k + statAllUsers;
                                        listWriteUsers[listWriteUsers.Count - 1].ListUserConfig.Add(allReadUConfigs[k + statAllUsers]);
                                    }
                                }
                                else
                                {
                                    listWriteUsers.Add(new UserConfigForWrite());
                                    listWriteUsers[listWriteUsers.Count - 1].Start = k + statAllUsers;
                                    listWriteUsers[listWriteUsers.Count - 1].ListUserConfig.Add(allReadUConfigs[k + statAllUsers]);
                                }
                                idLastUser = k + statAllUsers;
                            }
                        }
                    }
                    // The offset advances by a full block, whether or not the controller returned
                    // that many hashes.
                    statAllUsers += step;
                }


                // The remainder block reads k records after the full blocks. With fewer than 300
                // records, this is the only read.
                if ((countAllUsers % step) != 0)
                {
                    int i = (int)countAllUsers / step;
                    int k = countAllUsers % step;
                    caption = string.Format(FormMain._loc.GetString("ReadHashUsers") + " {0} " + FormMain._loc.GetString("from") + " {1}", i * step, countAllUsers);
                    proc = i * step * 100 / countAllUsers;
                    progress.Progress(caption, proc, this._controller.Description);

                    readUserHashes = new List<uint>();
                    if (!this._protocol.ReadHashUsers(statAllUsers, k, out readUserHashes))
                    {
                        return new List<string>();
                    }

                    for (int a = 0; a < readUserHashes.Count; a++)
                    {
                        if (allReadUConfigs.Count > (a + statAllUsers))
                        {

                            bool isHash = UserConfig_v2.CheckCRC32(allReadUConfigs[a + statAllUsers], readUserHashes[a]);

                            if (!isHash)
                            {
                                if (idLastUser != -1)
                                {
                                    if (idLastUser + 1 == a + statAllUsers)
                                    {
                                        if (listWriteUsers[listWriteUsers.Count - 1].ListUserConfig.Count == 20)
                                        {
                                            listWriteUsers.Add(new UserConfigForWrite());
                                            listWriteUsers[listWriteUsers.Count - 1].Start = a + statAllUsers;
                                        }
                                    }
                                    else
                                    {
                                        listWriteUsers.Add(new UserConfigForWrite());
                                        listWriteUsers[listWriteUsers.Count - 1].Start = a + statAllUsers;
                                    }
                                }
                                else
                                {
                                    listWriteUsers.Add(new UserConfigForWrite());
                                    listWriteUsers[listWriteUsers.Count - 1].Start = a + statAllUsers;
                                }
                                // Unlike the loops above, the add comes after the branch. The
                                // effect is the same: the record always goes into the last block,
                                // whether new or not.
                                listWriteUsers[listWriteUsers.Count - 1].ListUserConfig.Add(allReadUConfigs[a + statAllUsers]);
                                idLastUser = a + statAllUsers;
                            }
                        }
                    }

                    // Advancing by k brings statAllUsers to countAllUsers, matching the final 100
                    // report that follows.
                    statAllUsers += k;

                    caption = string.Format(FormMain._loc.GetString("ReadHashUsers") + " {0} " + FormMain._loc.GetString("from") + " {1}", i * step + k, countAllUsers);
                    proc = 100;
                    progress.Progress(caption, proc, this._controller.Description);
                }
            }

            // allCount is the total number of configs to be written. It is used only in the
            // progress text.
            int allCount = 0;

            for (int i = 0; i < listWriteUsers.Count; i++)
            {
                allCount += listWriteUsers[i].ListUserConfig.Count;
            }
            // The connection is closed and opened again with a fresh logon before any writes.
            _protocol.Close();

            this._protocol.Open((byte)this._controller.Address);
            this._protocol.LogonEthernet(this._controller.LoginController, this._controller.PasswordController);
            this._protocol.Logon(0, true);

            int allWriteUser = 0;
            for (int i = 0; i < listWriteUsers.Count; i++)
            {
                List<UserLimit_v2> listForWrite = new List<UserLimit_v2>();
                for (int j = 0; j < listWriteUsers[i].ListUserConfig.Count; j++)
                {
                    int idx = allReadUConfigs.FindIndex(c => c.Id == listWriteUsers[i].ListUserConfig[j].Id );
                    listForWrite.Add(allReadLimits[idx]);
                }


                // Each block is written at its Start index. A failed write returns an empty list;
                // earlier blocks stay written and the limit phase is skipped.
                if (!this._protocol.WriteUserConfig(listWriteUsers[i].Start, listWriteUsers[i].ListUserConfig.Count, listWriteUsers[i].ListUserConfig))
                {                    
                    return new List<string>();
                }

                allWriteUser += listWriteUsers[i].ListUserConfig.Count;

                // The percentage uses the block index before the current block is counted. Four
                // blocks therefore report 0, 25, 50 and 75, and the final report below sets 100.
                caption = string.Format(FormMain._loc.GetString("WriteUsers"), 100.0f * i / listWriteUsers.Count, allWriteUser, allCount);

                proc = Convert.ToInt32(100.0f * i / listWriteUsers.Count);

                progress.Progress(caption, proc, this._controller.Description);
            }

            // The closing report shows 100 and the totals, even when no block needed writing (0 of
            // 0).
            string strEnd = string.Format(FormMain._loc.GetString("WriteUsers"), 100, allWriteUser, allCount);


            proc = Convert.ToInt32(100);

            progress.Progress(strEnd, proc, this._controller.Description);

            // Phase two selects limits by NeedWrite alone, independent of which configs were
            // rewritten above. listNeedWrite is index-aligned with allReadUConfigs and
            // allReadLimits, so i is also the controller slot. Flagged indexes form consecutive
            // runs split every 120: flags at 0, 1, 2 and 7 give blocks starting at 0 (three
            // limits) and 7 (one). idLastUser is reset because it still holds phase one's last
            // index.
            idLastUser = -1;
            List<UserLimitForWrite> listLimitsForWrite = new List<UserLimitForWrite>();
            for (int i = 0; i < listNeedWrite.Count; i++)
            {
                if (listNeedWrite[i].NeedWrite == 1)
                {
                    if (idLastUser != -1)
                    {
                        if (idLastUser + 1 == i)
                        {
                            if (listLimitsForWrite[listLimitsForWrite.Count - 1].ListUserLimits.Count == 120)
                            {
                                listLimitsForWrite.Add(new UserLimitForWrite());
                                listLimitsForWrite[listLimitsForWrite.Count - 1].Start = i;
                            }
                            // UserLimitWithId keeps the record Id alongside the limit, so the flag
                            // reset below can find the matching UserTC.
                            listLimitsForWrite[listLimitsForWrite.Count - 1].ListUserLimits.Add(new UserLimitWithId(allReadUConfigs[i].Id, allReadLimits[i]));
                        }
                        else
                        {
                            listLimitsForWrite.Add(new UserLimitForWrite());
                            listLimitsForWrite[listLimitsForWrite.Count - 1].Start = i;
                            listLimitsForWrite[listLimitsForWrite.Count - 1].ListUserLimits.Add(new UserLimitWithId(allReadUConfigs[i].Id, allReadLimits[i]));
                        }
                    }
                    else
                    {
                        listLimitsForWrite.Add(new UserLimitForWrite());
                        listLimitsForWrite[listLimitsForWrite.Count - 1].Start = i;
                        listLimitsForWrite[listLimitsForWrite.Count - 1].ListUserLimits.Add(new UserLimitWithId(allReadUConfigs[i].Id, allReadLimits[i]));
                    }
                    idLastUser = i;
                }
            }

            // allCount is recounted for the limit blocks, replacing the config total used above.
            allCount = 0;
            foreach (var us in listLimitsForWrite)
            {
                allCount += us.ListUserLimits.Count;
            }

            // A database context is opened only for the flag resets; the limit writes themselves
            // go over the protocol.
            using (FendevikDB db = new FendevikDB())
            {
                allWriteUser = 0;

                foreach (var us in listLimitsForWrite)
                {
                    List<UserLimit_v2> list = new List<UserLimit_v2>();

                    foreach (var l in us.ListUserLimits)
                    {
                        list.Add(l.limit);
                    }

                    // A failed limit block is skipped, not fatal. Its flags stay 1, so those
                    // limits are tried again on the next run, and later blocks are still written.
                    if (!this._protocol.WriteUserLimit(us.Start, us.ListUserLimits.Count, list))
                    {
                        continue;
                    }

                    allWriteUser += us.ListUserLimits.Count;

                    // Progress here counts limits actually written, so it reaches 100 only if
                    // every block succeeds. allCount cannot be zero inside this loop, because each
                    // block holds at least one limit.
                    caption = string.Format(FormMain._loc.GetString("WriteUsers"), 100.0f * allWriteUser / allCount, allWriteUser, allCount);

                    proc = Convert.ToInt32(100.0f * allWriteUser / allCount);

                    progress.Progress(caption, proc, this._controller.Description);

                    foreach( var ul in us.ListUserLimits )
                    {
                        // The record index is found again by Id to reach the matching UserTC,
                        // which holds the link row's key and values.
                        int idFind = allReadUConfigs.FindIndex(c => (long)c.Id == ul.ID );

                        UserTC tc = listNeedWrite[idFind];

                        // A new entity carrying the link row's Id, owner id and controller id,
                        // with NeedWrite 0, is passed to Update, so the row is not read again
                        // first. isUser picks the car or the user link table.
                        if (!tc.isUser)
                        {
                            FendevikDbControllerCars carCont = new FendevikDbControllerCars();
                            carCont.Id = tc.ID;
                            carCont.IdCar = tc.idUser;
                            carCont.IdController = tc.idController;
                            carCont.NeedWrite = 0;
                            db.Update(carCont);
                        }
                        else
                        {
                            DbControllerUsers userCont = new DbControllerUsers();
                            userCont.Id = tc.ID;
                            userCont.IdUser = tc.idUser;
                            userCont.IdController = tc.idController;
                            userCont.NeedWrite = 0;
                            db.Update(userCont);
                        }
                    }
                }
            }

            // Reached only when both phases ran through. Failed limit blocks do not prevent the
            // warnings from being returned.
            return listComment;
        }

        /// <summary>
        /// Запись градуировочной таблицы
        /// </summary>
        public override void SetGradTable(IProgress progress, DbLevelMeters levelMeter, List<uint> listVolume)
        {
            // Sends listVolume to the level meter at IndexOnController in chunks of 200 values,
            // each written at its offset i. With 450 values, chunks of 200 go to offsets 0 and
            // 200, then 50 to offset 400. The first failed chunk ends the method without an error,
            // leaving earlier chunks written. An empty list sends nothing and never divides by
            // countAll.
            int countAll = listVolume.Count;

            int i = 0; // позиция в буфере, читаемом из базы данных
            int proc = 0;
            int step = 200;

            for (int j = 0; j < countAll / step; j++)
            {
                int J = j;
                string caption = string.Format(FormMain._loc.GetString("WriteGradTable") + " ({2}) {0} " + FormMain._loc.GetString("from") + " {1}", J * step, countAll, levelMeter.IndexOnController);
                // Progress is the share already sent: the second of three chunks for 450 values
                // reports 200 * 100 / 450, which is 44.
                proc = J * step * 100 / countAll;
                progress.Progress(caption, proc, this._controller.Description);

                List<uint> tmp2 = new List<uint>();
                for (int k = 0; k < step; k++)
                {
                    tmp2.Add(listVolume[i + k]);                  
                }
                
                // The offset i goes with each chunk, so the controller places values by position
                // rather than by arrival order.
                if (!this._protocol.SetGradTable((int)levelMeter.IndexOnController, i, step, tmp2))
                {
                    return;
                }

                i = i + step;
            }

            if ((countAll % step) != 0)
            {
                int j = countAll / step;
                int k = countAll % step;
                string caption = string.Format(FormMain._loc.GetString("WriteGradTable") + " ({2}) {0} " + FormMain._loc.GetString("from") + " {1}", j * step, countAll, levelMeter.IndexOnController);
                proc = j * step * 100 / countAll;
                progress.Progress(caption, proc, this._controller.Description);

                // остаток числа
                // записываем градуировку в контроллер.                
                List<uint> tmp2 = new List<uint>();
                // Copies from j * step, which equals i after the full chunks, up to the end of the
                // list, so exactly k values are sent.
                for (int a = j * step; a < listVolume.Count; a++)
                {
                    tmp2.Add(listVolume[a]);
                }

                // The remainder is written at offset i, right after the last full chunk.
                if (!this._protocol.SetGradTable((int)levelMeter.IndexOnController, i, k, tmp2))
                {
                    return;
                }

                caption = string.Format(FormMain._loc.GetString("WriteGradTable") + " ({2}) {0} " + FormMain._loc.GetString("from") + " {1}", j * step + k, countAll, levelMeter.IndexOnController);
                proc = 100;
                progress.Progress(caption, proc, this._controller.Description);
            }

        }

        /// <summary>
        /// Чтение градуировочной таблицы
        /// </summary>
        public override void GetGradTable(IProgress progress, int indexLevelMeter, DbLevelMeters info, out List<uint> ListVolume)
        {
            // Reads CalibrChartSize values from level meter indexLevelMeter in chunks of 200 and
            // appends them in order to ListVolume. A failed read returns at once, with the values
            // gathered so far and no error. The chunk arithmetic mirrors SetGradTable: a size of
            // 450 reads 200 at 0, 200 at 200 and 50 at 400.
            ListVolume = new List<uint>();

            // A size of 0 skips both reads and leaves ListVolume empty, with no division by
            // countAll.
            int countAll = (int)info.CalibrChartSize;

            int position = 0;
            int proc = 0;
            int step = 200;

            for (int j = 0; j < countAll / step; j++)
            {
                int J = j;
                string caption = string.Format(FormMain._loc.GetString("ReadGradTable") + " ({2}) {0} " + FormMain._loc.GetString("from") + " {1}", J * step, countAll, indexLevelMeter);
                proc = J * step * 100 / countAll;
                progress.Progress(caption, proc, this._controller.Description);

                List<uint> tmp = new List<uint>();
                if (!this._protocol.GetGradTable(indexLevelMeter, position, step, out tmp))
                {
                    return;
                }

                // Chunks are appended in read order, so the index in ListVolume matches the
                // position on the controller.
                ListVolume.AddRange(tmp);

                position += step;
            }

            if ((countAll % step) != 0)
            {
                int j = countAll / step;
                int k = countAll % step;
                string caption = string.Format(FormMain._loc.GetString("ReadGradTable") + " {0} " + FormMain._loc.GetString("from") + " {1}", j * step, countAll);
                proc = j * step * 100 / countAll;
                progress.Progress(caption, proc, this._controller.Description);

                // остаток числа
                List<uint> tmp = new List<uint>();
                // The last read asks for only the k remaining values, starting where the full
                // chunks ended.
                if (!this._protocol.GetGradTable(indexLevelMeter, position, k, out tmp))
                {
                    return;
                }

                ListVolume.AddRange(tmp);

                caption = string.Format(FormMain._loc.GetString("ReadGradTable") + " {0} " + FormMain._loc.GetString("from") + " {1}", (j * step + k), countAll);
                proc = 100;
                progress.Progress(caption, proc, this._controller.Description);
            }
        }


        public override void GetJournal(IProgress progress, DbTRK_mechanical mech, List<FendevikDbSmartTRK> smart)
        {
            // Copies new journal messages from the controller into the database. Each pass of the
            // while loop reconnects, works out which message ids the database still lacks, reads
            // them, stores every message, and turns parsed messages into fillings, controller
            // events and level meter data. A pass that hits the 65535-message cap sets isCycle, so
            // another pass continues from the newly stored maximum. A reading pass ends by saving
            // video through SaveVideoSystem and writing the last non-zero summator into mech.
            bool isCycle = true;
            while( isCycle )
            {
                // Every pass starts by closing, waiting two seconds and logging on again, the
                // first pass included.
                this._protocol.Close();
                System.Threading.Thread.Sleep(2000);
                this._protocol.Open((byte)this._controller.Address);
                this._protocol.LogonEthernet(this._controller.LoginController, this._controller.PasswordController);
                this._protocol.Logon(0, true);
                UInt32 id = 0;
                // isYes false means the controller's last id could not be read. The pass then does
                // nothing, and the loop ends because isCycle has just been set to false.
                bool isYes = this._protocol.JournalGetIdLast(out id);
                long idLastController = id;
                long idLastFendevikDB = 0;
                isCycle = false;
                // controllerInfo stays null if its lookup below throws, and is then passed to
                // Parsing as null.
                FendevikDbControllerInfo controllerInfo = null;

                using (FendevikDB db = new FendevikDB())
                {
                    FormMain._logger.Debug("[Контроллер ID: " + this._controller.Id.ToString() + ", " + this._controller.Description + "]Журнал: isYes=" + isYes.ToString() + " idLastController=" + idLastController.ToString());

                    UInt32 count = 0;

                    if (isYes)
                    {
                        UInt32 id_message_first = 0;

                        bool isRead = false;
                        bool isResult = false;

                        try
                        {
                            // Here count is MaxMessage for this controller and idLastFendevikDB is
                            // the highest id already stored. If any lookup fails, for example
                            // First finding no row, isResult stays false and values not yet read
                            // keep their defaults (idLastFendevikDB stays 0).
                            controllerInfo = db.ControllerInfo.Where(c => c.IdController == this._controller.Id).First();

                            count = (UInt32)db.JournalParams.Where(c => c.IdController == this._controller.Id ).First().MaxMessage;

                            idLastFendevikDB = db.Journal_v2.Where(c => c.IdController == this._controller.Id).Max(w => w.IdMessage);
                            isResult = true;
                        }
                        catch {}

                        FormMain._logger.Debug("Журнал: idLastFendevikDB=" + idLastFendevikDB.ToString() + " idLastController=" + idLastController.ToString() + " isRead=" + isRead.ToString());
                        


                        // A controller whose last id is lower than the database's is treated as an
                        // error. Progress shows both ids, and break leaves the while loop after a
                        // three-second pause, without reading.
                        if (idLastController < idLastFendevikDB)
                        {
                            progress.Progress(string.Format(FormMain._loc.GetString("ProgressJournalError"), idLastController, idLastFendevikDB), 100, this._controller.Description);

                            System.Threading.Thread.Sleep(3000);
                            break;
                        }
                        else
                        {

                            // Chooses the first id. If the database is more than count
                            // (MaxMessage) behind, reading starts count ids before the
                            // controller's last id; otherwise it starts at the database's last id.
                            // With count 1000 and controller 5000, a database at 100 gives a start
                            // of 4000, and a database at 4990 gives 4990. Equal ids leave isRead
                            // false.
                            if (idLastFendevikDB < (idLastController - count))
                            {
                                id_message_first = (uint)(idLastController - count);
                                isRead = true;
                            }
                            else if (idLastFendevikDB < idLastController)
                            {
                                id_message_first = (uint)idLastFendevikDB;
                                isRead = true;
                            }
                        }

                        // A controller last id of 0 forces a read attempt, even though the ranges
                        // above select nothing in that case.
                        if( idLastController == 0 )
                        {
                            isRead = true;
                        }

                        // ------------------------- Чтение журнала --------------------------------//
                        if (isRead)
                        {
                            int proc2 = 0;

                            // countAll counts both ends, then is adjusted. A non-zero start id is
                            // skipped, so reading begins one later: database 100 and controller
                            // 130 give start 101 and 30 messages. With start 0 and all lookups
                            // successful, reading begins at 1 for idLastController messages, and a
                            // controller at 0 gives countAll 1, which cancels the read. If a
                            // lookup failed, reading begins at 0 for idLastController + 1
                            // messages.
                            int countAll = (int)(idLastController - id_message_first + 1);
                            if (id_message_first != 0)
                            {
                                id_message_first++;
                                countAll--;
                            }
                            else if(isResult )
                            {
                                if( countAll == 1 )
                                {
                                    isRead = false;
                                }
                                else
                                {
                                    id_message_first = 1;
                                    countAll--;
                                }
                            }

                            // The chunk size for non-GPRS reads, and also the threshold that picks
                            // the GPRS group read.
                            UInt16 step = 20;
                            // idLast collects the summator from parsed fillings. 0 means none was
                            // seen, and mech is then left alone.
                            UInt32 idLast = 0;

                            // Backlogs above 65535 are read 65535 at a time, the largest count the
                            // ushort casts below can carry. isCycle then requests another pass.
                            if (countAll > 65535)
                            {
                                countAll = 65535;
                                isCycle = true;
                            }

                            if( isRead )
                            {
                                // Holds the customer ids of fillings already taken in this pass. A
                                // second filling with the same LastCustomer is left out of
                                // listFillings, though its message is still stored in the journal.
                                // A LastCustomer of -1 is never deduplicated.
                                List<long> listIdFillings = new List<long>();
                                
                                if (this._protocol.isGPRS())
                                {
                                    List<JournalMessage_v2> allMesages = new List<JournalMessage_v2>();

                                    try
                                    {
                                        // Over GPRS, 20 or more messages use one group read with
                                        // its own progress. Fewer messages use a single
                                        // JournalGetData of countAll messages, since Z is then 0
                                        // and K equals countAll.
                                        if (countAll >= 20)
                                        {
                                            // A false result breaks out of the while loop. Nothing
                                            // from this pass is stored, and the video save and
                                            // summator update are skipped.
                                            if (!this._protocol.JournalGetDataGroup(id_message_first, (ushort)countAll, progress, out allMesages))
                                            {
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            int Z = (int)countAll / step;
                                            int K = (int)countAll % step;
                                            string caption = string.Format(FormMain._loc.GetString("ReadLogEvents") + " {0} " + FormMain._loc.GetString("from") + " {1}", Z * step, countAll);
                                            proc2 = Z * step * 100 / countAll;
                                            progress.Progress(caption, proc2, this._controller.Description);

                                            if (!this._protocol.JournalGetData(id_message_first, (ushort)K, out allMesages))
                                            {
                                                break;
                                            }

                                            caption = string.Format(FormMain._loc.GetString("ReadLogEvents") + " {0} " + FormMain._loc.GetString("from") + " {1}", (Z * step + K), countAll);
                                            proc2 = 100;
                                            progress.Progress(caption, proc2, this._controller.Description);
                                        }
                                    }
                                    catch( Exception ex )
                                    {
                                        // A read exception is logged and shown unless cancellation
                                        // was requested. Either way, processing continues with
                                        // whatever allMesages holds at that point.
                                        if( !this._protocol.cancel.IsCancellationRequested )
                                        {
                                            FormMain._logger.Error( ex, ex.Message );

                                            // The message box is modal, so storing waits until the
                                            // user closes it.
                                            System.Windows.Forms.MessageBox.Show( ex.Message, FormMain._loc.GetString( "CAPTION_Error" ), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
                                        }
                                    }

                                    // These lists gather the whole GPRS batch, which is inserted
                                    // at once after parsing.
                                    List<DbLevelMetersData> listLevelMetesData = new List<DbLevelMetersData>();
                                    List<DbFillings> listFillings = new List<DbFillings>();
                                    List<FendevikDbJournalMessage_v2> listJournalAll = new List<FendevikDbJournalMessage_v2>();
                                    List<FendevikDbControllerEvent> listCE = new List<FendevikDbControllerEvent>();

                                    foreach (JournalMessage_v2 message in allMesages)
                                    {
                                        UInt32 TempReadControllerSummator = 0;

                                        FendevikDbJournalMessage_v2 mess = message.GetMessageDB(_controller.Id);

                                        object elem = null;

                                        long LastCustomer = -1;

                                        // Parsing sets elem to the record the message maps to, or
                                        // leaves it null. It also returns a summator value and the
                                        // customer id used for deduplication. It receives db and
                                        // controllerInfo, and controllerInfo may be null.
                                        ParsingCommunicator.Parsing(_controller, mess, controllerInfo, mech, smart, out elem, db, out TempReadControllerSummator, out LastCustomer);

                                        if (elem != null)
                                        {
                                            if (elem.GetType() == typeof(DbFillings))
                                            {

                                                if (LastCustomer != -1)
                                                {
                                                    bool isFind = true;
                                                    for (int i = 0; i < listIdFillings.Count; i++)
                                                    {
                                                        if (listIdFillings[i] == LastCustomer)
                                                        {
                                                            isFind = false;
                                                            break;
                                                        }
                                                    }
                                                    if (isFind)
                                                    {
                                                        listIdFillings.Add(LastCustomer);
                                                        listFillings.Add((DbFillings)elem);
                                                    }
                                                }
                                                else
                                                {
                                                    listFillings.Add((DbFillings)elem);
                                                }

                                                // The last non-zero summator seen in the pass wins
                                                // and is written to mech at the end.
                                                if (TempReadControllerSummator != 0)
                                                {
                                                    idLast = TempReadControllerSummator;
                                                }
                                            }

                                            if (elem.GetType() == typeof(FendevikDbControllerEvent))
                                            {
                                                listCE.Add((FendevikDbControllerEvent)elem);
                                            }

                                            if (elem.GetType() == typeof(DbLevelMetersData))
                                            {
                                                // Level meter readings are scaled to stored units
                                                // before insert, each record exactly once.
                                                listLevelMetesData.Add(SetDataLevelMeters((DbLevelMetersData)elem));
                                            }
                                        }

                                        // Every message goes into the journal, whether or not it
                                        // produced a record.
                                        listJournalAll.Add(mess);

                                    }

                                    // Journal messages, events and level data are inserted in
                                    // bulk. Fillings go through FillingLimitsOnWriter, so their
                                    // users' and cars' limits are flagged for rewrite.
                                    db.Insert(listJournalAll.AsEnumerable());
                                    db.Insert(listCE.AsEnumerable());
                                    db.Insert(listLevelMetesData.AsEnumerable());
                                    this.FillingLimitsOnWriter(listFillings);

                                }
                                else
                                {
                                    // Without GPRS, messages are read in chunks of 20, and each
                                    // chunk is parsed and stored before the next read, so a
                                    // failure keeps earlier chunks. 45 messages give chunks at
                                    // offsets 0 and 20, then 5 in the remainder branch.
                                    for (int i = 0; i < countAll / step; i++)
                                    {
                                        int I = i;
                                        string caption = string.Format(FormMain._loc.GetString("ReadLogEvents") + " {0} " + FormMain._loc.GetString("from") + " {1}", I * step, countAll);
                                        proc2 = I * step * 100 / countAll;
                                        progress.Progress(caption, proc2, this._controller.Description);

                                        List<JournalMessage_v2> allMesagesG = new List<JournalMessage_v2>();

                                        // A failed chunk read returns from the whole method, which
                                        // skips the video save and the summator update.
                                        if (!this._protocol.JournalGetData(id_message_first, step, out allMesagesG))
                                        {
                                            return;
                                        }
                                        // The start id advances by the chunk size; the remainder
                                        // read continues from the result.
                                        id_message_first += step;

                                        List<DbLevelMetersData> listLevelMeterData = new List<DbLevelMetersData>();
                                        List<DbFillings> listFillings = new List<DbFillings>();
                                        List<FendevikDbControllerEvent> listCE = new List<FendevikDbControllerEvent>();
                                        List<FendevikDbJournalMessage_v2> listJournal = new List<FendevikDbJournalMessage_v2>();

                                        foreach ( JournalMessage_v2 message in allMesagesG)
                                        {
                                            UInt32 TempReadControllerSummator = 0;

                                            FendevikDbJournalMessage_v2 mess = message.GetMessageDB(_controller.Id);

                                            object elem = null;

                                            long LastCustomer = -1;

                                            ParsingCommunicator.Parsing(_controller, mess, controllerInfo, mech, smart, out elem, db, out TempReadControllerSummator, out LastCustomer);

                                            if (elem != null)
                                            {
                                                if (elem.GetType() == typeof(DbFillings))
                                                {

                                                    if (LastCustomer != -1)
                                                    {
                                                        bool isFind = true;
                                                        for (int k = 0; k < listIdFillings.Count; k++)
                                                        {
                                                            if (listIdFillings[k] == LastCustomer)
                                                            {
                                                                isFind = false;
                                                                break;
                                                            }
                                                        }
                                                        if (isFind)
                                                        {
                                                            listIdFillings.Add(LastCustomer);
                                                            listFillings.Add((DbFillings)elem);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        listFillings.Add((DbFillings)elem);
                                                    }

                                                    if (TempReadControllerSummator != 0)
                                                    {
                                                        idLast = TempReadControllerSummator;
                                                    }
                                                }

                                                if (elem.GetType() == typeof(FendevikDbControllerEvent))
                                                {
                                                    listCE.Add((FendevikDbControllerEvent)elem);
                                                }

                                                if (elem.GetType() == typeof(DbLevelMetersData))
                                                {
                                                    listLevelMeterData.Add(SetDataLevelMeters((DbLevelMetersData)elem));
                                                }
                                            }

                                            listJournal.Add(mess);

                                        }

                                        db.Insert(listJournal.AsEnumerable());
                                        db.Insert(listCE.AsEnumerable());
                                        db.Insert(listLevelMeterData.AsEnumerable());
                                        this.FillingLimitsOnWriter(listFillings);
                                    }

                                    // Reads the remainder of fewer than 20 messages, using the
                                    // same parse and store steps as the full chunks.
                                    if ((countAll % step) != 0)
                                    {
                                        int I = countAll / step;
                                        int K = countAll % step;
                                        string caption = string.Format(FormMain._loc.GetString("ReadLogEvents") + " {0} " + FormMain._loc.GetString("from") + " {1}", I * step, countAll);
                                        proc2 = I * step * 100 / countAll;
                                        progress.Progress(caption, proc2, this._controller.Description);

                                        List<JournalMessage_v2> allMesages = new List<JournalMessage_v2>();
                                        // A failed remainder read breaks out of the while loop,
                                        // which also skips the video save and the summator update.
                                        if (!this._protocol.JournalGetData(id_message_first, (ushort)K, out allMesages))
                                        {
                                            break;
                                        }

                                        caption = string.Format(FormMain._loc.GetString("ReadLogEvents") + " {0} " + FormMain._loc.GetString("from") + " {1}", (I * step + K), countAll);
                                        proc2 = 100;
                                        progress.Progress(caption, proc2, this._controller.Description);

                                        List<DbLevelMetersData> listLevelMetesData = new List<DbLevelMetersData>();
                                        List<DbFillings> listFillings = new List<DbFillings>();
                                        List<FendevikDbControllerEvent> listCE = new List<FendevikDbControllerEvent>();
                                        List<FendevikDbJournalMessage_v2> listJournalAll = new List<FendevikDbJournalMessage_v2>();

                                        foreach (JournalMessage_v2 message in allMesages)
                                        {
                                            UInt32 TempReadControllerSummator = 0;

                                            FendevikDbJournalMessage_v2 mess = message.GetMessageDB(_controller.Id);

                                            object elem = null;

                                            long LastCustomer = -1;
                                            ParsingCommunicator.Parsing(_controller, mess, controllerInfo, mech, smart, out elem, db, out TempReadControllerSummator, out LastCustomer);

                                            if (elem != null)
                                            {
                                                if (elem.GetType() == typeof(DbFillings))
                                                {

                                                    if (LastCustomer != -1)
                                                    {
                                                        bool isFind = true;
                                                        for (int i = 0; i < listIdFillings.Count; i++)
                                                        {
                                                            if (listIdFillings[i] == LastCustomer)
                                                            {
                                                                isFind = false;
                                                                break;
                                                            }
                                                        }
                                                        if (isFind)
                                                        {
                                                            listIdFillings.Add(LastCustomer);
                                                            listFillings.Add((DbFillings)elem);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        listFillings.Add((DbFillings)elem);
                                                    }

                                                    if (TempReadControllerSummator != 0)
                                                    {
                                                        idLast = TempReadControllerSummator;
                                                    }
                                                }

                                                if (elem.GetType() == typeof(FendevikDbControllerEvent))
                                                {
                                                    listCE.Add((FendevikDbControllerEvent)elem);
                                                }

                                                if (elem.GetType() == typeof(DbLevelMetersData))
                                                {
                                                    listLevelMetesData.Add(SetDataLevelMeters((DbLevelMetersData)elem));
                                                }
                                            }

                                            listJournalAll.Add(mess);
                                        }

                                        db.Insert(listJournalAll.AsEnumerable());
                                        db.Insert(listCE.AsEnumerable());
                                        db.Insert(listLevelMetesData.AsEnumerable());
                                        FillingLimitsOnWriter(listFillings);
                                    }
                                }
                            }

                            

                            // Runs whenever a read was selected, even if the inner isRead was
                            // later cleared because only message 0 was expected. It is skipped
                            // when no read was selected, and when the pass is left early by break
                            // or return.
                            SolroNor.Source.Utils.SaveVideoSystem sVS = new SolroNor.Source.Utils.SaveVideoSystem();

                            sVS.SaveVideo(db, _controller, progress);

                            // mech.Summator is overwritten only when some filling in this pass
                            // carried a non-zero summator.
                            if ( idLast != 0 )
                            {
                                mech.Summator = idLast;
                                db.Update(mech);
                            }                            
                        }
                        // ------------------------- Чтение журнала --------------------------------//
                    }

                }
            }
        }

        /// <summary>
        /// Converts a level meter record from the controller's scaled values in place and returns
        /// the same object. Level and LevelWater are divided by 100; AllVolume, Density, Mass and
        /// FuelVolume are divided by 1000. A Level of 12345 becomes 123.45. A second call would
        /// divide again, so each record must pass through only once.
        /// </summary>
        internal static DbLevelMetersData SetDataLevelMeters(DbLevelMetersData level)
        {
            level.Level /= 100.0f; // clm:ms_lev
            level.AllVolume /= 1000; // clm: nps_vol
            level.Density /= 1000.0f; // clm: nps_rho
            level.Mass /= 1000; // clm: nps_mas
            level.FuelVolume /= 1000;
            level.LevelWater /= 100;

            return level;
        }

        /// <summary>
        /// Recalculates limits in a fixed order: organizations, then cars, then users, each step
        /// preceded by a progress caption at 100. No controller communication takes place;
        /// _controller only supplies the progress description.
        /// </summary>
        public override void RecalcLimit(IProgress progress)
        {
            string caption = FormMain._loc.GetString("CalcLimitsOrganization");
            progress.Progress(caption, 100, this._controller.Description);

            Organisation.RecalcOrganizations();

            DbFendevikDbUsersLimit2Utils orgUtils = new DbFendevikDbUsersLimit2Utils();

            caption = FormMain._loc.GetString("CalcLimitsCars");
            progress.Progress(caption, 100, this._controller.Description);

            // Limits for cars are recalculated after organizations and before users, through the
            // same DbFendevikDbUsersLimit2Utils instance.
            orgUtils.RecalcLimitsCar();

            caption = FormMain._loc.GetString("CalcLimitsUser");
            progress.Progress( caption, 100, this._controller.Description );

            orgUtils.RecalcLimitsUser();
        }
    }
}
