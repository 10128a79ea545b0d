/*
 * Runs a background polling loop that, each cycle, groups eligible controllers by communication
 * link, queries every group's controllers for their auto-update status in parallel tasks, and
 * reports through two static events. A controller is polled only if it is listed in RunController
 * and is not excluded by ControllersLock or LockAllControllers. It must also pass checks on its
 * CPU ids, first configuration read, protocol version and model. Other code uses RunLockAdd and
 * RunLockDelete to exclude controllers, IsLockController2 and IsLockWait to observe or wait for a
 * controller being queried, and the CheckInsertion methods to match a controller's stored hardware
 * data against the configuration filled by FtpJsonMotherboard. All of this state is static and
 * shared between the loop's tasks and callers.
 */
using SolroNor;
using SolroNor.Data;
using SolroNor.Source.Utils2.Communicator;
using SolroNor.Source.Utils2.Protocol;
using SolroNor.Source.Utils2.Structs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SolroNor.Source.Config.AutoUpdaterInsertion
{
    /// <summary>
    /// One link plus the controllers queried through it by a single task. For LinkType 1 a group
    /// holds one controller; for LinkType 0 it holds every eligible controller on that link.
    /// </summary>
    class ConnectionControllers
    {
        public ConnectionControllers()
        {
            ListControllers = new List<ControllerAutoUpdater>();
        }

        public FendevikDbLinkType Link { get; set; }

        public List<ControllerAutoUpdater> ListControllers { get; set; }
    }

    internal class TaskAutoUpdater
    {
        //Заблокировать все записи
        public static bool LockAllControllers = false;

        /// <summary>
        /// Handed to ConnectionReserve_v2.GetProtocol for every query. It is cancelled once, when
        /// the polling loop ends.
        /// </summary>
        private static CancellationTokenSource _cancel = new CancellationTokenSource();

        /// <summary>
        /// Filled by FtpJsonMotherboard.ReadFileFtpJsonMotherboard and read by
        /// CheckInsertionMotherboard. The two Indicator and Keyboard fields below pair with their
        /// own readers and checks in the same way.
        /// </summary>
        public static RootJson RootJsonFtpConfig = new RootJson();

        public static ActionUpdatingIndicator.RootJson RootJsonFtpConfigIndicator = new ActionUpdatingIndicator.RootJson();

        public static ActionUpdatingIndicator.RootJson RootJsonFtpConfigKeyboard = new ActionUpdatingIndicator.RootJson();

        /// <summary>
        /// Parsed insertion files keyed by server file name. The CheckInsertion methods look a file
        /// up here by linear search, and the first match wins.
        /// </summary>
        public static List<RootJsonFile> RootJsonFiles = new List<RootJsonFile>();

        public static List<RootJsonFile> RootJsonFilesIndicator = new List<RootJsonFile>();

        public static List<RootJsonFile> RootJsonFilesKeyboard = new List<RootJsonFile>();

        public static event StatusNewController GetStatusController = null;
        public static event StatusEndControllers GetStatusEndControllers = null;

        /// <summary>
        /// Assigned after every task of a cycle has finished. It refers to the same list object as
        /// connection, not a copy, so the next cycle's Clear empties it too.
        /// </summary>
        public static List<ConnectionControllers> connection1 = new List<ConnectionControllers>();

        /// <summary>
        /// Rebuilt at the start of every cycle. TaskRunController reads it by index, and
        /// IsLockController2 and IsLockWait search it.
        /// </summary>
        private static List<ConnectionControllers> connection = new List<ConnectionControllers>();

        /// <summary>
        /// Controllers excluded from polling. On a LinkType 0 link, one entry here also drops the
        /// whole group for that link.
        /// </summary>
        private static List<DbController> ControllersLock = new List<DbController>();

        /// <summary>
        /// Controllers the loop is allowed to poll. TaskRunController removes a controller once its
        /// motherboard status is anything other than Game.
        /// </summary>
        public static List<DbController> RunController = new List<DbController>();

        private static List<FendevikDbLinkType> links = new List<FendevikDbLinkType>();

        public delegate void StatusEndControllers(List<ConnectionControllers> list);

        public delegate void StatusNewController(ControllerAutoUpdater controller);

        /// <summary>
        /// Adds the controller unless one with the same Id is already present, so repeated calls
        /// keep a single entry.
        /// </summary>
        public static void RunLockAdd(DbController controller)
        {
            bool isExist = false;
            foreach (DbController controll in ControllersLock)
            {
                if (controll.Id == controller.Id)
                {
                    isExist = true;
                    break;
                }
            }

            if (isExist == false)
            {
                ControllersLock.Add(controller);
            }
        }

        /// <summary>
        /// Returns IsRun of the first entry with the same Id in the current cycle's groups. It
        /// returns false when the controller is not in any group, including right after a cycle has
        /// cleared the list.
        /// </summary>
        public static bool IsLockController2(DbController controller)
        {
            foreach (ConnectionControllers contr in connection)
            {
                foreach (ControllerAutoUpdater controll in contr.ListControllers)
                {
                    if (controll.Controller.Id == controller.Id)
                    {
                        return controll.IsRun;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true if any locked controller belongs to any link of type 0. MainTaskRun passes
        /// the full link list, so one such lock blocks every link in that cycle, not just its own.
        /// An exception counts as not locked.
        /// </summary>
        private static bool IsLockLink(List<FendevikDbLinkType> links)
        {
            try
            {
                if (LockAllControllers == true)
                {
                    return true;
                }

                foreach (DbController controll in ControllersLock)
                {
                    for (int i = 0; i < links.Count; i++)
                    {
                        if (controll.LinkTypeId == links[i].Id && links[i].LinkType == 0)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }


        //Заблокирован ли контроллер
        private static bool IsLockController(DbController controller)
        {
            try
            {
                if (LockAllControllers == true)
                {
                    return true;
                }

                foreach (DbController controll in ControllersLock)
                {
                    if (controll.Id == controller.Id)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return true;
            }
        }

        //Ждет пока все закончат
        public static void IsLockWait(DbController controller, int Timeout)
        {
            DateTime dtStart = DateTime.Now;
            while (FormMain._isExit == false)
            {
                try
                {
                    foreach (ConnectionControllers con in connection)
                    {
                        foreach (ControllerAutoUpdater controll in con.ListControllers)
                        {
                            if (controll.Controller.Id == controller.Id || controller.LinkTypeId == con.Link.Id && con.Link.LinkType == 0)
                            {
                                try
                                {
                                    while (controll.IsRun)
                                    {
                                        TimeSpan span = DateTime.Now - dtStart;
                                        if (Math.Abs(span.TotalSeconds) > 10)
                                        {
                                            return;
                                        }

                                        Thread.Sleep(999);
                                    }
                                }
                                catch
                                {
                                }

                                // Blocks the caller for Timeout milliseconds by waiting on a task
                                // that sleeps that long.
                                Task.Factory.StartNew(() => Thread.Sleep(Timeout)).Wait();
                                return;
                            }
                        }
                    }

                    Task.Factory.StartNew(() => Thread.Sleep(Timeout)).Wait();
                    break;
                }
                catch
                {
                    continue;
                }

                break;
            }
        }

        //Проверяет верная ли структура файла
        public static string CheckInsertionMotherboard(DbController controller)
        {
           using(FendevikDB db = new FendevikDB())
            {
                //Проверить устройство
                FendevikDbControllerInfo controllerInfos = db.ControllerInfo.Where(x => x.IdController == controller.Id).First();
                
                if(RootJsonFtpConfig != null && RootJsonFtpConfig.Dev != null)
                {
                    for (int i = 0; i < RootJsonFtpConfig.Dev.Count; i++)
                    {
                        if(RootJsonFtpConfig.Dev[i].Val == 4)
                        {
                            if(RootJsonFtpConfig.Dev[i].HW != null)
                            {
                                bool isFind = false;
                                for (int j = 0; j < RootJsonFtpConfig.Dev[i].HW.Count; j++)
                                {
                                    // The HW value packs the revision as major in the high byte
                                    // and minor in the low byte. For example, major 2 and minor 1
                                    // give 2*256+1 = 513.
                                    if(RootJsonFtpConfig.Dev[i].HW[j].Val == ((controllerInfos.HardwareRevisionMajor << 8)+ controllerInfos.HardwareRevisionMinor))
                                    {
                                        isFind = true;

                                        if (RootJsonFtpConfig.Dev[i].HW[j].VConf != null)
                                        {
                                            for (int k = 0; k < RootJsonFtpConfig.Dev[i].HW[j].VConf.Count; k++)
                                            {
                                                // The VConf entry is chosen by the controller's
                                                // configuration family. If HW matched but no VConf
                                                // value equals it, the message after the loop is
                                                // returned.
                                                if(RootJsonFtpConfig.Dev[i].HW[j].VConf[k].Val == controllerInfos.VersionFamilyConfig)
                                                {
                                                    RootJsonInsertion rootJsonInsertion = null;

                                                    if(RootJsonFiles != null)
                                                    {
                                                        for (int s = 0; s < RootJsonFiles.Count; s++)
                                                        {
                                                            if(RootJsonFiles[s].File == RootJsonFtpConfig.Dev[i].HW[j].VConf[k].File)
                                                            {
                                                                rootJsonInsertion = RootJsonFiles[s].Insertion;
                                                                break;
                                                            }
                                                        }

                                                        if (rootJsonInsertion != null)
                                                        {
                                                            // Example: an insertion with VerMajor 1, VerMinor 4
                                                            // and VerPatch 0 yields "1.4.0".
                                                            return rootJsonInsertion.VerMajor + "." + rootJsonInsertion.VerMinor + "." + rootJsonInsertion.VerPatch;

                                                        }
                                                        else
                                                        {
                                                            return "Файл не найден";
                                                        }
                                                    }
                                                }
                                            }
                                            return "Неподдерживаемая структура конфигурации в контроллере";
                                        }
                                    }
                                }

                                // Reached only when no HW revision in this Dev entry matched. A
                                // match whose VConf list is null instead falls through to the
                                // final message.
                                if(isFind == false)
                                {
                                    return "Неподдерживаемая версия HW";
                                }
                            }
                        }
                    }
                }
            }

            return "Неизвестная структура файла";
        }

        /// <summary>
        /// Matches the indicator module type against Dev, then a byte of the stored firmware value
        /// against HW. It returns the version of the linked insertion file or a message. Index 0
        /// reads the first firmware field, and any other value reads the second.
        /// </summary>
        public static string CheckInsertionIndicator(DbController controller, int index)
        {
            using (FendevikDB db = new FendevikDB())
            {
                //Проверить устройство
                FendevikDbControllerInfo controllerInfos = db.ControllerInfo.Where(x => x.IdController == controller.Id).First();

                if (RootJsonFtpConfigIndicator != null && RootJsonFtpConfigIndicator.Dev != null)
                {
                    for (int i = 0; i < RootJsonFtpConfigIndicator.Dev.Count; i++)
                    {
                        if (RootJsonFtpConfigIndicator.Dev[i].Val == controllerInfos.TypeModuleIndicator)
                        {
                            if (RootJsonFtpConfigIndicator.Dev[i].HW != null)
                            {
                                bool isFind = false;
                                byte[] nums = new byte[0];

                                if(index == 0)
                                {
                                    // BitConverter uses machine byte order. On little-endian hosts
                                    // nums[3] is the most significant byte, so 0x03020100 yields 3
                                    // for the HW comparison below.
                                    nums = BitConverter.GetBytes(((uint)controllerInfos.IndicatorVersionFirmware));
                                }
                                else
                                {
                                    nums = BitConverter.GetBytes(((uint)controllerInfos.IndicatorVersionFirmware2));
                                }

                                for (int j = 0; j < RootJsonFtpConfigIndicator.Dev[i].HW.Count; j++)
                                {
                                    if (RootJsonFtpConfigIndicator.Dev[i].HW[j].Val == nums[3])
                                    {
                                        isFind = true;

                                        RootJsonInsertion rootJsonInsertion = null;

                                        if(RootJsonFilesIndicator != null)
                                        {
                                            for (int s = 0; s < RootJsonFilesIndicator.Count; s++)
                                            {
                                                if (RootJsonFilesIndicator[s].File == RootJsonFtpConfigIndicator.Dev[i].HW[j].File)
                                                {
                                                    rootJsonInsertion = RootJsonFilesIndicator[s].Insertion;
                                                    break;
                                                }
                                            }

                                            if (rootJsonInsertion != null)
                                            {
                                                return rootJsonInsertion.VerMajor + "." + rootJsonInsertion.VerMinor + "." + rootJsonInsertion.VerPatch;
                                            }
                                            else
                                            {
                                                return "Файл не найден";
                                            }
                                        }
                                    }
                                }

                                // Reached when the module type matched but no HW value equals the
                                // chosen byte.
                                if (isFind == false)
                                {
                                    return "Неподдерживаемая структура конфигурации";
                                }
                            } 
                        }
                    }
                }
            }

            return "Неизвестная структура файла";
        }

        /// <summary>
        /// Same lookup as the indicator check, except that HW Val is compared with the whole stored
        /// keyboard hardware value for the chosen index, with no byte extraction.
        /// </summary>
        public static string CheckInsertionKeyboard(DbController controller, int index)
        {
            using (FendevikDB db = new FendevikDB())
            {
                //Проверить устройство
                FendevikDbControllerInfo controllerInfos = db.ControllerInfo.Where(x => x.IdController == controller.Id).First();

                if (RootJsonFtpConfigKeyboard != null && RootJsonFtpConfigKeyboard.Dev != null)
                {
                    for (int i = 0; i < RootJsonFtpConfigKeyboard.Dev.Count; i++)
                    {
                        if (RootJsonFtpConfigKeyboard.Dev[i].Val == controllerInfos.TypeModuleKeyboard)
                        {
                            if (RootJsonFtpConfigKeyboard.Dev[i].HW != null)
                            {
                                bool isFind = false;
                                Int64 nums = 0;

                                if(index == 0)
                                {
                                    nums = controllerInfos.KeyboardVersionHardware;
                                }
                                else
                                {
                                    nums = controllerInfos.KeyboardVersionHardware2;
                                }

                                for (int j = 0; j < RootJsonFtpConfigKeyboard.Dev[i].HW.Count; j++)
                                {
                                    if (RootJsonFtpConfigKeyboard.Dev[i].HW[j].Val == nums)
                                    {
                                        isFind = true;

                                        RootJsonInsertion rootJsonInsertion = null;

                                        if(RootJsonFilesKeyboard != null)
                                        {
                                            for (int s = 0; s < RootJsonFilesKeyboard.Count; s++)
                                            {
                                                if (RootJsonFilesKeyboard[s].File == RootJsonFtpConfigKeyboard.Dev[i].HW[j].File)
                                                {
                                                    rootJsonInsertion = RootJsonFilesKeyboard[s].Insertion;
                                                    break;
                                                }
                                            }

                                            if (rootJsonInsertion != null)
                                            {
                                                return rootJsonInsertion.VerMajor + "." + rootJsonInsertion.VerMinor + "." + rootJsonInsertion.VerPatch;
                                            }
                                            else
                                            {
                                                return "Файл не найден";
                                            }
                                        }
                                    }
                                }

                                if (isFind == false)
                                {
                                    return "Неподдерживаемая структура конфигурации";
                                }
                            }
                        }
                    }
                }
            }

            return "Неизвестная структура файла";
        }

        /// <summary>
        /// Removes entries with the controller's Id from the lock list. Exceptions are ignored, and
        /// the caller always blocks for one second afterwards, whether or not anything was removed.
        /// </summary>
        public static void RunLockDelete(DbController controller)
        {
            try
            {
                foreach (DbController controll in ControllersLock)
                {
                    if (controll.Id == controller.Id)
                    {
                        ControllersLock.Remove(controll);
                    }
                }
            }
            catch
            {

            }
            Thread.Sleep(1000);
        }

        /// <summary>
        /// Starts the polling loop on a background task and returns at once. Each cycle clears the
        /// groups, reloads links and controllers from the database, builds groups, starts one task
        /// per group, waits for them all, raises GetStatusEndControllers, then pauses 5 s. An
        /// exception is logged, skips that pause and starts the next cycle. The loop ends when
        /// FormMain._isExit becomes true.
        /// </summary>
        public static void MainTaskRun()
        {
            Task.Factory.StartNew(() =>
            {
                while (FormMain._isExit == false)
                {
                    try
                    {
                        connection.Clear();

                        using (FendevikDB db = new FendevikDB())
                        {
                            List<FendevikDbLinkType> iList = db.LinkConfigs.Select(x => x).ToList();
                            // A second copy of the same link rows, passed whole to IsLockLink for
                            // every link.
                            links = db.LinkConfigs.Select(x => x).ToList();

                            foreach (FendevikDbLinkType link in iList)
                            {
                                ConnectionControllers connectionController = new ConnectionControllers();
                                connectionController.Link = link;
                                // Only controllers on this link whose IsDeleted equals 1 are
                                // considered.
                                List<DbController> list = db.Controllers.Where(co => co.IsDeleted == 1 && co.LinkTypeId == link.Id).ToList();

                                if (IsLockLink(links) == false)
                                {
                                    foreach (DbController controller in list)
                                    {
                                        // Each nested condition must pass in order: a nonzero CPU
                                        // id, FirstConfigRead set, protocol version above 9,
                                        // IsBS_ver1 false, presence in RunController, and no lock
                                        // on the controller.
                                        if (controller.IdCpu1 != 0 || controller.IdCpu2 != 0 || controller.IdCpu3 != 0)
                                        {
                                            if (controller.FirstConfigRead != 0)
                                            {
                                                if (controller.ProtocolVersion > 9)
                                                {
                                                    if (SolroNor.Source.Utils2.Function.Controller.IsBS_ver1(controller) == false)
                                                    {
                                                        bool run = false;

                                                        for (int i = 0; i < RunController.Count; i++)
                                                        {
                                                            if (RunController[i].Id == controller.Id)
                                                            {
                                                                run = true;
                                                                break;
                                                            }
                                                        }

                                                        if (run == true)
                                                        {
                                                            if (IsLockController(controller) == false)
                                                            {
                                                                ControllerAutoUpdater controllerAuto = new ControllerAutoUpdater();
                                                                controllerAuto.Controller = controller;
                                                                controllerAuto.Status = new StatusAutoUpdating();
                                                                controllerAuto.IsRun = false;
                                                                controllerAuto.AutoUpdaterStatus = false;

                                                                connectionController.ListControllers.Add(controllerAuto);

                                                                // On a LinkType 1 link every controller goes into
                                                                // its own group, and so gets its own task. A fresh
                                                                // group is started, which leaves nothing for the
                                                                // type 0 block below.
                                                                if (link.LinkType == 1)
                                                                {
                                                                    if (connectionController.ListControllers.Count > 0)
                                                                    {
                                                                        connection.Add(connectionController);
                                                                    }

                                                                    connectionController = new ConnectionControllers();
                                                                    connectionController.Link = link;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // On a LinkType 0 link all eligible controllers share one
                                    // group and are queried one after another by a single task.
                                    // The whole group is dropped if any controller on this link is
                                    // in ControllersLock.
                                    if(link.LinkType == 0)
                                    {
                                        bool isLock = false;
                                        for (int a = 0; a < ControllersLock.Count; a++)
                                        {
                                            if (ControllersLock[a].LinkTypeId == link.Id)
                                            {
                                                isLock = true;
                                                break;
                                            }
                                        }

                                        if(isLock == false)
                                        {
                                            if (connectionController.ListControllers.Count > 0)
                                            {
                                                connection.Add(connectionController);
                                            }
                                        }
                                    }
                                }
                            }

                            List<Task> tasks = new List<Task>();
                            for (int t = 0; t < connection.Count; t++)
                            {
                                // Copying t gives each lambda its own index. Without the copy,
                                // tasks could read the loop variable after it had moved on. The
                                // 100 ms pause staggers the task starts.
                                int index = t;
                                Task t1 = Task.Factory.StartNew(() => TaskRunController(index));
                                tasks.Add(t1);
                                Thread.Sleep(100);
                            }

                            // Waiting for all tasks keeps the next cycle's Clear from running
                            // while a task still reads connection by index.
                            Task.WaitAll(tasks.ToArray());

                            connection1 = connection;
                        }

                        if (GetStatusEndControllers != null)
                        {
                            // Handlers receive the live connection list, which the next cycle
                            // clears after the 5 s pause.
                            GetStatusEndControllers(connection);
                        }

                        Thread.Sleep(5000);
                    }
                    catch (Exception ex)
                    {
                        FormMain._logger.Error("[Автоматическое обновление прошивки] Error! " + ex.Message);
                    }
                }

                // Runs only after the loop ends, so queries still using this token can be
                // cancelled.
                _cancel.Cancel();
            });
        }

        /// <summary>
        /// Queries the controllers of one group in sequence. Each is marked running, connected and
        /// logged on, asked for its auto-update status, and logged out. Then it is marked idle and
        /// reported through GetStatusController. Exceptions are swallowed, so a failed controller
        /// is still reported, with the Status it had before the call.
        /// </summary>
        private static void TaskRunController(int upd)
        {
            foreach (ControllerAutoUpdater controll in connection[upd].ListControllers)
            {
                controll.IsRun = true;

                FendevikProtocol_v2 protocol = null;

                try
                {
                    protocol = ConnectionReserve_v2.GetProtocol(controll.Controller, _cancel);
                    protocol.Open((byte)(controll.Controller.Address));
                    protocol.LogonEthernet(controll.Controller.LoginController, controll.Controller.PasswordController);
                    protocol.Logon((uint)FendevikProtocol_v2.UserPermissions.OperaterHeg, false);
                    CommunicatorFactory.GetCommunicator(controll.Controller, protocol);

                    // Every query replaces StatusController with a fresh object.
                    controll.StatusController = new StatusController();

                    controll.Status = protocol.StatusAutoUpdater();

                    // A controller whose motherboard status is not Game leaves RunController, so
                    // later cycles skip it until it is added back. A controller in the Game state
                    // stays and is polled again.
                    if (controll.Status.StatusMotherboard != (int)SolroNor.Source.Config.AutoUpdater.StatusActionUpdating.Game)
                    {
                        for (int i = 0; i < RunController.Count; i++)
                        {
                            if (RunController[i].Id == controll.Controller.Id)
                            {
                                RunController.Remove(RunController[i]);
                            }
                        }
                    }

                    protocol.Logout();
                    protocol.Close();
                }
                catch (Exception ex)
                {

                }
                finally
                {
                    // Closes the protocol whenever one was obtained, including after the normal
                    // path has already closed it.
                    if (protocol != null)
                    {
                        protocol.Close();
                    }
                }

                // IsRun is cleared even after a failure, so IsLockWait and IsLockController2 stop
                // treating the controller as busy.
                controll.IsRun = false;

                if (GetStatusController != null)
                {
                    GetStatusController(controll);
                }
            }
        }
    }
}
