/*
 * Runs one-off exchanges with controllers stored in FendevikDB, outside the automatic polling
 * task. Each Prepare method loads a controller row and resolves its link type through the
 * data-access link manager. It then obtains a protocol from ConnectionReserve and returns it with
 * the record id in a parameter object, clearing the reserve afterwards. PrepareReadControllerData
 * and ChangeControllerAddress first require the CAutoReadTask to be neither running nor suspended.
 * The remaining helpers query addresses and link configurations, and ChangeControllerAddress
 * rewrites the address on the device and then in the database.
 */
using System;
using System.Linq;
using SolroNor.Data;
using SolroNor.Source.Reserves;
using SolroNor.Source;
using SolroNor.Source.Tasks;
using SolroNor.Utils.Protocol;
using BLToolkit.Data.Linq;
using NLog;


namespace SolroNor.Utils
{
    /// <summary>
    /// Класс отвечающий за синхронный опрос контроллеров.
    /// </summary>
    class FendevikComunicator
    {
        /// <summary>
        /// Exception генерируется, если основная задача (опроса контроллеров) еще продолжается в данный момент.
        /// </summary>
        public class WorkDoesNotStoped : Exception { }

        /// <summary>
        /// Thrown when a controller whose FirstConfigRead is still 0 is asked for a normal read or
        /// for a configuration write.
        /// </summary>
        public class NeededFirstConfigRead : Exception { }
        public class FirstConfigAlreadyRead : Exception { }

        /// <summary>
        /// Возвращает количество свободных конфигураций.
        /// </summary>
        /// <param name="_protocol">протокол общения с контроллерами.</param>
        /// <param name="maxCountUsers">Максимальное количество конфигураций.</param>
        /// <param name="very_first_empty">Первая свободная запись.</param>
        /// <param name="total_empty">Все подряд свободные.</param>
        /// <returns>true - если все в порядке.</returns>

        public static bool CountEmptyUserConfigs(FendevikProtocol _protocol, Logger _logger, int maxCountUsers, out int very_first_empty, out int total_empty)
        {
            // Both outputs start at 0, so with maxCountUsers of 0 both scans are skipped and the
            // method reports 0 and 0.
            very_first_empty = 0;
            total_empty = 0;

            // The slot range is queried in packets of this size, and a shorter final packet covers
            // any remainder.
            int maxcountpacket = 500;
            
            // This loop covers full packets only. For example, 1200 slots give packets at offsets
            // 0 and 500 here, and the remaining 200 from offset 1000 are handled below.
            for (int i = 0; i < maxCountUsers / maxcountpacket; i++)
            {
                int firstEmpty = 0;
                int empty = 0;

                _protocol.GroupGetEmptyUsersCount(i * maxcountpacket, maxcountpacket, out firstEmpty, out empty);

                _logger.Debug("Подсчет пустых конфигураций на контроллере ({0} начиная с {1})", empty, firstEmpty);

                // If a packet has no free slot, the free run must start after it. The candidate
                // start moves to the next packet's offset and the count resets to 0.
                if (empty == 0)
                {
                    very_first_empty = (i + 1) * maxcountpacket;
                    total_empty = 0;
                }
                else if (empty == maxcountpacket)
                    total_empty += maxcountpacket;
                else
                {
                    // A partly free packet replaces the run with its reported first slot and
                    // count, and a later fully free packet adds its whole size. Example with 1200
                    // slots: packet 0 reports 100 free from 400, giving 400 and 100. Packet 500 is
                    // fully free, giving 600. A fully occupied remainder then sets 1200 and 0.
                    very_first_empty = firstEmpty;
                    total_empty = empty;
                }
            }

            // The final, shorter packet follows the same three cases with its own size. If it is
            // fully occupied, the start becomes maxCountUsers, one past the last slot.
            if (maxCountUsers % maxcountpacket != 0)
            {
                int i = maxCountUsers / maxcountpacket;
                int maxcountpacket1 = maxCountUsers % maxcountpacket;

                int firstEmpty = 0;
                int empty = 0;

                // The offset is the end of the full packets and the count is the remainder, e.g.
                // 1000 and 200 for 1200 slots.
                _protocol.GroupGetEmptyUsersCount(i * maxcountpacket, maxcountpacket1, out firstEmpty, out empty);

                _logger.Debug("Подсчет пустых конфигураций на контроллере ({0} начиная с {1})", empty, firstEmpty);

                if (empty == 0)
                {
                    very_first_empty = maxCountUsers;
                    total_empty = 0;
                }
                else if (empty == maxcountpacket1)
                    total_empty += maxcountpacket1;
                else
                {
                    very_first_empty = firstEmpty;
                    total_empty = empty;
                }
            }

            // Every path that reaches this point returns true.
            return true;
        }

        /// <summary>
        /// Подготавливает данные для коммуникации с контроллером.
        /// </summary>
        /// <param name="idRecord">ID контроллера в БД.</param>
        /// <param name="readFirst">прочитать первые настройки контролллера?</param>
        /// <param name="CallControllersTask">основная задача.</param>
        public static ReadConfigParams PrepareReadControllerData(long idRecord, bool readFirst, CAutoReadTask CallControllersTask)
        {
            // Preparation is refused while the polling task is running or suspended. Any other
            // state lets it continue.
            if (CallControllersTask.GetTaskState() == TaskState.SUSPENDED || 
                CallControllersTask.GetTaskState() == TaskState.RUNNING)
                throw new WorkDoesNotStoped();

            using (FendevikDB db = new FendevikDB())
            {
                FendevikProtocol _protocol = null;
                try
                {
                    // First throws when no controller has this id, and that exception leaves
                    // through the general catch.
                    DbController controller = (from x in db.Controllers where x.Id == idRecord select x).First();

                    // A link type unknown to the link manager and a reserve that yields no
                    // protocol both end in FormReadInfo.SettingsProgramsNo.
                    FendevikDbLinkType linkType = DataAccessFactory.Instance.LinkManager.GetLinkType(controller.LinkTypeId);
                    if (linkType == null)
                        throw new FormReadInfo.SettingsProgramsNo();
                    else
                    {
                        _protocol = ConnectionReserve.AddConnectionToReserve(linkType, controller).GetProtocol(controller);
                        if (_protocol == null)
                            throw new FormReadInfo.SettingsProgramsNo();
                    }

                    // A normal read needs a completed first read. A first read (readFirst true) is
                    // allowed whatever FirstConfigRead holds.
                    if (!readFirst && controller.FirstConfigRead == 0)
                        throw new NeededFirstConfigRead();

                    // ReadAll is not set here and keeps its default of false.
                    return new ReadConfigParams() { _protocol = _protocol, FirstRead = readFirst, idRecord = idRecord};
                }
                catch (FormReadInfo.SettingsProgramsNo db_error)
                {
                    throw db_error;
                }

                catch (Exception ex)
                {

                    throw ex;
                }
                finally
                {
                    // This also runs on success, so the reserve is cleared before the caller
                    // receives the protocol. Unlike the write methods, this method does not close
                    // the protocol here.
                    ConnectionReserve.ClearConnections();
                }
            }
        }

        /// <summary>
        /// Подготавливает данные для коммуникации с контроллером.
        /// </summary>
        /// <param name="idRecord">ID контроллера в БД.</param>
        public static WriteConfigParams PrepareWriteConfig(long idRecord, CAutoReadTask CallControllersTask)
        {
            // Unlike PrepareReadControllerData, this method makes no task-state check, and the
            // CallControllersTask argument is not read.
            using (FendevikDB db = new FendevikDB())
            {
                FendevikProtocol _protocol = null;
                try
                {
                    DbController controller = (from x in db.Controllers where x.Id == idRecord select x).First();

                    FendevikDbLinkType linkType = DataAccessFactory.Instance.LinkManager.GetLinkType(controller.LinkTypeId);
                    if (linkType == null)
                        throw new FormReadInfo.SettingsProgramsNo();
                    else
                    {
                        _protocol = ConnectionReserve.AddConnectionToReserve(linkType, controller).GetProtocol(controller);
                        if (_protocol == null)
                            throw new FormReadInfo.SettingsProgramsNo();
                    }

                    // A write always requires FirstConfigRead to be nonzero, with no first-read
                    // exception.
                    if (controller.FirstConfigRead == 0)
                        throw new NeededFirstConfigRead();

                    return new WriteConfigParams() { _protocol = _protocol, idRecord = idRecord };
                }
                catch (FormReadInfo.SettingsProgramsNo db_error)
                {
                    throw db_error;
                }

                catch (Exception ex)
                {

                    throw ex;
                }
                finally
                {
                    // This finally block also runs after the return, so Close is called on the
                    // same protocol placed in the returned WriteConfigParams.
                    if (_protocol != null)
                        _protocol.Close();

                    ConnectionReserve.ClearConnections();
                }
            }
        }
        
        
        /// <summary>
        /// Подготавливает данные для коммуникации с контроллером.
        /// </summary>
        /// <param name="idRecord">ID контроллера в БД.</param>
        public static WriteConfigParams PrepareWriteConfigAuto(long idRecord, CAutoReadTask CallControllersTask)
        {
            
            
            // Follows the same steps and checks as PrepareWriteConfig, including closing the
            // protocol and clearing the reserve in the finally block.
            using (FendevikDB db = new FendevikDB())
            {
                FendevikProtocol _protocol = null;
                try
                {
                    DbController controller = (from x in db.Controllers where x.Id == idRecord select x).First();

                    FendevikDbLinkType linkType = DataAccessFactory.Instance.LinkManager.GetLinkType(controller.LinkTypeId);
                    if (linkType == null)
                        throw new FormReadInfo.SettingsProgramsNo();
                    else
                    {
                        _protocol = ConnectionReserve.AddConnectionToReserve(linkType, controller).GetProtocol(controller);
                        if (_protocol == null)
                            throw new FormReadInfo.SettingsProgramsNo();
                    }

                    if (controller.FirstConfigRead == 0)
                        throw new NeededFirstConfigRead();

                    return new WriteConfigParams() { _protocol = _protocol, idRecord = idRecord };
                }
                catch (FormReadInfo.SettingsProgramsNo db_error)
                {
                    throw db_error;
                }

                catch (Exception ex)
                {

                    throw ex;
                }
                finally
                {
                    if (_protocol != null)
                        _protocol.Close();

                    ConnectionReserve.ClearConnections();
                }
            }
        }

        /// <summary>
        /// Текущий адрес контроллера.
        /// </summary>
        /// <param name="idRecord">ID контроллера в БД.</param>
        public static long GetControllerAddress(long idRecord)
        {
            using (FendevikDB db = new FendevikDB())
            {
                try
                {
                    DbController controller = (from x in db.Controllers where x.Id == idRecord select x).First();

                    // Returns the Address column of the row. A missing id throws from First, and
                    // the general catch rethrows it.
                    return controller.Address;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            } 

        }

        /// <summary>
        /// Проверка адреса на существование удаленного контроллера.
        /// </summary>
        /// <param name="desiredAddress">проверяемый адрес.</param>
        public static bool CheckControllerAddressExists(int desiredAddress)
        {
            using (FendevikDB db = new FendevikDB())
            {
                // Only rows whose IsDeleted is 1 are matched, so the result is true when at least
                // one such row already uses this address.
                var listForCheck = from x in db.Controllers where x.Address == desiredAddress && x.IsDeleted == 1 select x.Address;
                if (listForCheck.Count() == 0)
                    return false;
                else
                    return true;
            }
        }
        
        /// <summary>
        /// Проверяет наличие конфигурации для связи по контроллару.
        /// </summary>
        /// <returns>Возвращает доступную связь или null.</returns>
        public static FendevikDbLinkType CheckLinkTypeExists(long idController)
        {
            using (FendevikDB db = new FendevikDB())
            {
                // Counting before calling First lets a missing controller or link configuration
                // return null instead of throwing.
                var q1 = from x in db.Controllers where x.Id == idController select x;
                if (q1.Count() == 0)
                    return null;
                var controller = q1.First();

                // The controller's LinkTypeId is matched against LinkConfigs ids, and the row
                // found there is the returned link type.
                var q2 = from x in db.LinkConfigs where x.Id == controller.LinkTypeId select x;
                if (q2.Count() == 0)
                    return null;

                return q2.First();
            }
        }

        /// <summary>
        /// Изменяет адрес контроллера.
        /// </summary>
        /// <param name="idRecord">ID контроллера в БД.</param>
        /// <param name="newAddress">новый адрес.</param>
        /// <param name="CallControllersTask">основная задача.</param>
        public static void ChangeControllerAddress(long idRecord, int newAddress, CAutoReadTask CallControllersTask)
        {
            // Applies the same task-state guard as PrepareReadControllerData.
            if (CallControllersTask.GetTaskState() == TaskState.SUSPENDED || 
                CallControllersTask.GetTaskState() == TaskState.RUNNING)
                throw new WorkDoesNotStoped();

            using (FendevikDB db = new FendevikDB())
            {
                FendevikProtocol _protocol = null;
                try
                {
                    // Unlike CheckLinkTypeExists, a missing controller or link configuration
                    // throws here from First and reaches the rollback path.
                    var q1 = from x in db.Controllers where x.Id == idRecord select x;
                    var controller = q1.First();
                    var q2 = from x in db.LinkConfigs where x.Id == controller.LinkTypeId select x;
                    var linkType = q2.First();

                    // This path opens a serial link directly on the configured COM port instead of
                    // going through ConnectionReserve.
                    SerialComunicator.Single.RegisterPort(linkType.ComPortName, 0);
                    _protocol = FendevikProtocolFactory.GetProtocol(new DatalinkProtocolSerial(linkType.ComPortName), controller);
                    // The stored address is cast to byte, so values above 255 wrap. For example,
                    // 300 opens address 44.
                    _protocol.Open((byte)controller.Address);
                    _protocol.Logon(0);
                    // The device receives the new address before the database row changes, so a
                    // failure in Open, Logon or WriteAddress leaves the stored address unchanged.
                    _protocol.WriteAddress(newAddress);

                    controller.Address = newAddress;
                    // DateChangeConfig records the time of the change as DateTime ticks.
                    controller.DateChangeConfig = DateTime.Now.Ticks;
                    db.Update(controller);
                }
                catch (Exception ex)
                {
                    // The transaction is rolled back first, then the exception is rethrown to the
                    // caller.
                    db.RollbackTransaction();
                    throw ex;
                }
                finally
                {
                    // The serial protocol is closed on success and on failure alike.
                    if (_protocol != null)
                        _protocol.Close();
                }
            }
        }
    }
}
