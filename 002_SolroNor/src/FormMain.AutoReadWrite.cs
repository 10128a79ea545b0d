/*
 * Runs the periodic automatic poll of the controllers and sets up their connections.
 * OnThreadAutoStart loops until _isExit is set. It idles while _isAuto is off, and otherwise
 * starts a cycle once PeriodAutoRunCaller seconds have passed since tStart. A cycle registers
 * connections through MakeConnections and refreshes the state grid from the database. It then
 * writes the queued configurations held in _listConfig_Controllers, after Union removes
 * duplicates. Next it reads every controller and finally writes the limits computed by
 * ControllerAutoReadWriteOne.CalcLimit. Each phase waits for all of its tasks before the next
 * phase starts. Grid and list box changes go through Invoke or BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Security.AccessControl;
using Npgsql;
using OfficeOpenXml;
using SolroNor.Source;
using System.Security.Permissions;
using System.DirectoryServices.ActiveDirectory;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;
using SolroNor.Source.Utils2;
using SolroNor.Source.Utils2.Communicator;
using SolroNor.Source.Utils2.Class;
using SolroNor.Data;
using SolroNor.Utils;
using SolroNor.Source.Reserves;
using SolroNor.Source.Tasks;
using SolroNor.Controls.ListBox;

namespace SolroNor
{
    public partial class FormMain : Form, IProgress
    {
        #region [.EventHandlers.]
        /// <summary>
        /// Loops until _isExit is true. Each pass either idles for about a second or runs one full
        /// cycle. After a cycle it resets tStart, so the schedule is measured from the end of the
        /// previous cycle.
        /// </summary>
        private void OnThreadAutoStart(object sender)
        {
            List<ControllerAutoReadWriteOne> listAutoRun = new List<ControllerAutoReadWriteOne>();

            // Groups of runners for BS_ver1 controllers. An inner list holds either one runner for
            // a whole non-GPRS connection, or all per-controller runners on GPRS connections that
            // share one IdGroup. The list is rebuilt on every cycle and emptied in the finally
            // block.
            List<List<ControllerAutoReadWriteOne>> ListMasterRun = new List<List<ControllerAutoReadWriteOne>> { };

            // Runners for controllers that are not BS_ver1. They are filled during the read phase
            // and reused for the limit-writing phase of the same cycle.
            List<ControllerAutoReadWriteOne_v2> listAutoRun_v2 = new List<ControllerAutoReadWriteOne_v2>();

            // Registers the reserve connections once before the loop. Each cycle calls
            // MakeConnections again before it writes or reads.
            MakeConnections();

            List<Source.FormReadInfo.ControllerProz> listControllerProz = new List<Source.FormReadInfo.ControllerProz>();
            List<Task<bool>> listTask = new List<Task<bool>>();
            // The token of this instance is given to every _v2 runner as its Cancel value.
            structRead = new SolroNor.Source.Utils.StructRead();
            // Becomes true on the first due cycle, so the locking and grouping block below runs
            // once for the life of this loop. It stays true even after auto mode is switched off
            // and back on.
            bool isUpdater = false;
            while (!_isExit)
            {
                // Auto mode off: controllers are unlocked and the grid is emptied if the form is
                // visible. The loop then sleeps and checks again.
                if (!_isAuto)
                {
                    SolroNor.Source.Config.AutoUpdaterInsertion.TaskAutoUpdater.LockAllControllers = false;

                    if (Visible)
                    {
                        _isAutoRun = false;
                        try
                        {
                            // Invoke waits for the UI thread, so the grid is empty before the
                            // sleep starts.
                            Invoke(new Action(() =>
                            {
                                // countRow stays 0, so each pass removes the current first row
                                // until none are left.
                                int countRow = 0;
                                while (dataGridViewStateControllerAuto.Rows.Count > countRow)
                                {
                                    dataGridViewStateControllerAuto.Rows.RemoveAt(countRow);
                                }

                                UpdateToolStripMenuItemOnText();
                            }));
                        }
                        catch (Exception ex)
                        {
                            _logger.Error("Автоматический опрос удаление из datagridview записи: " + ex.Message);
                        }
                    }

                    Thread.Sleep(1000);
                    continue;
                }

                GC.GetTotalMemory(false);


                // A full collection and a wait for finalizers run on every pass while auto mode is
                // on, including passes where no cycle is due.
                GC.Collect();
                GC.WaitForPendingFinalizers();

                // Splits the period in seconds into hours, minutes and seconds. For example, 3725
                // gives hour 1, min (3725-3600)/60 = 2 and sec 3725-3600-120 = 5.
                int hour = SolroNor.Properties.Settings.Default.PeriodAutoRunCaller / 3600;
                int min = (SolroNor.Properties.Settings.Default.PeriodAutoRunCaller - (60 * 60 * hour)) / 60;
                int sec = SolroNor.Properties.Settings.Default.PeriodAutoRunCaller - (60 * 60 * hour) - (60 * min);

                // tPast is tStart plus the period. With the example above it is tStart + 1 h 2 min
                // 5 s, and a cycle runs once the clock reaches that point.
                DateTime tPast = tStart;
                tPast = tPast.AddHours(hour);
                tPast = tPast.AddMinutes(min);
                tPast = tPast.AddSeconds(sec);

                if (tPast <= DateTime.Now)
                {
                    try
                    {
                        if (Visible)
                        {
                            // BeginInvoke does not wait, so UpdateListBox may run on the UI thread
                            // while this cycle continues.
                            BeginInvoke(new Action(() =>
                            {
                                UpdateListBox();
                            })
                            );
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.Error("Автоматический опрос после обновления datagridview: " + ex.Message);
                    }

                    // One-time pass: locks all controllers for the auto-updater and groups the
                    // BS_ver1 controllers the same way as the read phase below, but into a local
                    // list.
                    if (!isUpdater)
                    {
                        SolroNor.Source.Config.AutoUpdaterInsertion.TaskAutoUpdater.LockAllControllers = true;
                        isUpdater = true;
                        List<List<ControllerAutoReadWriteOne>> list = new List<List<ControllerAutoReadWriteOne>>();
                        foreach (ConnectionReserve connect in ConnectionReserve.GetConnections())
                        {
                            List<DbController> Controllers = new List<DbController>();
                            try
                            {
                                Controllers = connect.Controllers(connect.connId);
                            }
                            catch { }

                            // The first controller of a connection decides whether the whole
                            // connection is treated as BS_ver1. A connection with no controllers,
                            // or whose lookup throws, is skipped.
                            if (Controllers.Count > 0)
                                if (Source.Utils2.Function.Controller.IsBS_ver1(Controllers[0]))
                                {
                                    if (!connect.isGPRS())
                                    {
                                        ControllerAutoReadWriteOne autoReadWriteOneController = new ControllerAutoReadWriteOne(connect, connect.Controllers(connect.connId), true);
                                        list.Add(new List<ControllerAutoReadWriteOne> { });
                                        list[list.Count - 1].Add(autoReadWriteOneController);
                                    }
                                    else
                                    {
                                        // GPRS connections get one runner per controller, ordered
                                        // by IdGroup. Each runner joins every existing group whose
                                        // first runner's first request has the same IdGroup, or
                                        // else starts a new group. For example, IdGroup values 3,
                                        // 1, 3 become the groups [1] and [3, 3].
                                        foreach (DbController controller in connect.Controllers(connect.connId).OrderBy<DbController, long>((Func<DbController, long>)((DbController c) => c.IdGroup)).ToList())
                                        {
                                            List<DbController> dbControllerList = new List<DbController>();
                                            dbControllerList.Add(controller);
                                            ControllerAutoReadWriteOne autoReadWriteOneController = new ControllerAutoReadWriteOne(connect, dbControllerList, true);
                                            bool isAdd = false;
                                            for (int index = 0; index < list.Count; ++index)
                                                if (list[index][0]._requestList[0].IdGroup == controller.IdGroup)
                                                {
                                                    list[index].Add(autoReadWriteOneController);
                                                    isAdd = true;
                                                }
                                            if (!isAdd)
                                            {
                                                list.Add(new List<ControllerAutoReadWriteOne> { });
                                                list[list.Count - 1].Add(autoReadWriteOneController);
                                            }
                                        }
                                    }
                                }
                        }
                    }

                    // Any exception in the cycle is logged and ends that cycle. The finally block
                    // still empties the runner lists.
                    try
                    {
                        List<DbController> listControllers = new List<DbController>();
                        using (FendevikDB fendevikDb = new FendevikDB())
                        {
                            // The controller list comes from DataManager.Instance inside the using
                            // block that opens FendevikDB.
                            listControllers = DataManager.Instance.GetDBControllersList(false);

                            // The copy is the list handed to the UI-thread closure and used to
                            // build the ControllerProz entries.
                            List<DbController> listControllers1 = listControllers.ToList<DbController>();

                            if (Visible)
                            {
                                BeginInvoke(new Action(() =>
                                {
                                    int countRow = 0;
                                    while (dataGridViewStateControllerAuto.Rows.Count > countRow)
                                    {
                                        dataGridViewStateControllerAuto.Rows.RemoveAt(countRow);
                                    }

                                    AddControllerToDataGridView(listControllers1);
                                }));

                                // One ControllerProz per controller description, added only when
                                // the form is visible. Entries build up across cycles until the
                                // list is replaced below.
                                for (int i = 0; i < listControllers1.Count; i++)
                                {
                                    var cProz = new Source.FormReadInfo.ControllerProz(listControllers1[i].Description);

                                    listControllerProz.Add(cProz);
                                }
                            }
                        }

                        listAutoRun.Clear();

                        // Configurations queued for writing. Duplicate idRecord entries are
                        // removed first.
                        if (_listConfig_Controllers.Count > 0)
                        {
                            _listConfig_Controllers = Union(_listConfig_Controllers);

                            int cnt = MakeConnections();

                            listControllerProz = new List<Source.FormReadInfo.ControllerProz>();
                            _ = ConnectionReserve.GetConnections();
                            List<Task<bool>> listTaskWrite = new List<Task<bool>>();

                            int count = 0;
                            // count stays 0 and element 0 is removed on every pass, so the loop
                            // drains the queue. Every entry is removed, but a write task starts
                            // only for ids that IsBS_ver1 accepts.
                            while (count < _listConfig_Controllers.Count)
                            {
                                // A fresh local on each pass gives each task its own controller in
                                // the closure.
                                var controller = _listConfig_Controllers[0];

                                if(Source.Utils2.Function.Controller.IsBS_ver1(Convert.ToInt32(controller.idRecord)))
                                    listTaskWrite.Add(Task<bool>.Factory.StartNew(() => DoWorkWriteSettings(controller), TaskCreationOptions.LongRunning));

                                _listConfig_Controllers.Remove(controller);
                            }

                            Task[] taskArrayWrite = listTaskWrite.ToArray();
                            // All configuration writes finish before the read phase begins.
                            Task.WaitAll(taskArrayWrite);

                            _logger.Info("настройки записаны в контроллеры");
                        }

                        listTask = new List<Task<bool>>();


                        bool isReadLimit = false;
                        // Checked again because auto mode or exit may have changed while the
                        // settings were being written.
                        if (_isAuto && !_isExit)
                        {
                            ListMasterRun.Clear();

                            int cnt = MakeConnections();

                            foreach (ConnectionReserve connect in ConnectionReserve.GetConnections())
                            {
                                List<DbController> Controllers = new List<DbController>();
                                try
                                {
                                    Controllers = connect.Controllers(connect.connId);
                                }
                                catch { }

                                if (Controllers.Count > 0)
                                {
                                    // Controllers that are not BS_ver1 use _v2 runners: one per
                                    // controller on GPRS, or one for all controllers of the
                                    // connection otherwise. Each runner gets the cancel token and
                                    // this form as progress.
                                    if (!Source.Utils2.Function.Controller.IsBS_ver1(Controllers[0]))
                                    {
                                        if (connect.isGPRS())
                                        {
                                            for (int c = 0; c < Controllers.Count; c++)
                                            {
                                                var t = new ControllerAutoReadWriteOne_v2();
                                                t.Controllers = new List<DbController> { Controllers[c] };
                                                t.Cancel = structRead.token;
                                                t.Progress = this;
                                                listAutoRun_v2.Add(t);
                                            }
                                        }
                                        else
                                        {
                                            var t = new ControllerAutoReadWriteOne_v2();
                                            t.Controllers = connect.Controllers(connect.connId);
                                            t.Cancel = structRead.token;
                                            t.Progress = this;
                                            listAutoRun_v2.Add(t);
                                        }
                                    }
                                    else
                                    {
                                        // BS_ver1 controllers are grouped as in the one-time
                                        // block, with isReadLimit passed as false.
                                        if (!connect.isGPRS())
                                        {
                                            ControllerAutoReadWriteOne autoReadWriteOneController = new ControllerAutoReadWriteOne(connect, connect.Controllers(connect.connId), isReadLimit);
                                            ListMasterRun.Add(new List<ControllerAutoReadWriteOne> { });
                                            ListMasterRun[ListMasterRun.Count - 1].Add(autoReadWriteOneController);

                                        }
                                        else
                                        {
                                            foreach (DbController controller in connect.Controllers(connect.connId).OrderBy<DbController, long>((Func<DbController, long>)((DbController c) => c.IdGroup)).ToList())
                                            {
                                                List<DbController> dbControllerList = new List<DbController>();
                                                dbControllerList.Add(controller);
                                                ControllerAutoReadWriteOne autoReadWriteOneController = new ControllerAutoReadWriteOne(connect, dbControllerList, isReadLimit);
                                                bool isAdd = false;
                                                for (int index = 0; index < ListMasterRun.Count; ++index)
                                                    if (ListMasterRun[index][0]._requestList[0].IdGroup == controller.IdGroup)
                                                    {
                                                        ListMasterRun[index].Add(autoReadWriteOneController);
                                                        isAdd = true;
                                                    }
                                                if (!isAdd)
                                                {
                                                    ListMasterRun.Add(new List<ControllerAutoReadWriteOne> { });
                                                    ListMasterRun[ListMasterRun.Count - 1].Add(autoReadWriteOneController);
                                                }
                                            }
                                        }
                                    }
                                }
                            }


                            listTask.Clear();
                            // One long-running task is started per runner in every group, so
                            // runners in the same group also run at the same time.
                            foreach (List<ControllerAutoReadWriteOne> autoRead_v3 in ListMasterRun)
                            {
                                foreach (var autoRead in autoRead_v3)
                                {
                                    try
                                    {
                                        listTask.Add(Task<bool>.Factory.StartNew(() => DoWork(autoRead, this), TaskCreationOptions.LongRunning));
                                    }
                                    catch
                                    {

                                    }
                                }

                            }

                            Task[] taskArray = listTask.ToArray();
                            // The BS_ver1 reads finish before any _v2 runner starts.
                            Task.WaitAll(taskArray);


                            // listTask still holds the finished BS_ver1 tasks. Those return at
                            // once in the next WaitAll, which in effect waits for the _v2 runs.
                            foreach (var autoRead in listAutoRun_v2)
                                try
                                {
                                    listTask.Add(Task<bool>.Factory.StartNew(() => autoRead.Run(), TaskCreationOptions.LongRunning));
                                }
                                catch { }

                            taskArray = listTask.ToArray();
                            Task.WaitAll(taskArray);

                            // For every status that was read, the status texts are copied into the
                            // list box item with the same controller Id. This happens only while
                            // _isDrawLicense is set. An exception skips only that status.
                            foreach (var a in listAutoRun_v2)
                                foreach (var b in a.ListStatus)
                                    if (b.IsStatusRead)
                                        try
                                        {
                                            for (int i = 0; i < exListBox1.Items.Count; i++)
                                            {
                                                exListBoxItem item = exListBox1.Items[i] as exListBoxItem;
                                                if (_isDrawLicense && item != null && item.IsController && b.Controller.Id == item.Controller.Id)
                                                {
                                                    item.Controller.AutoUpdaterGenericText(b.StatusAutoUpdatingMain, b.StatusControllerMain);
                                                }
                                            }
                                        }
                                        catch { }

                            try
                            {
                                // Repaints the list box on the UI thread so the updated texts
                                // appear.
                                BeginInvoke(new Action(() =>
                                {
                                    exListBox1.Refresh();
                                }));
                            }
                            catch { }


                            _logger.Info("чтение настроек в контроллеры завершены успешно!");
                        }



                        // Called after the read phase, including cycles where that phase was
                        // skipped, and before the limits are written.
                        ControllerAutoReadWriteOne.CalcLimit();

                        // The limit phase mirrors the read phase: BS_ver1 runners first, then the
                        // _v2 runners, in one growing task list.
                        if (_isAuto && !_isExit)
                        {
                            List<Task<bool>> listTaskLimit = new List<Task<bool>>();

                            foreach (List<ControllerAutoReadWriteOne> autoRead_v3 in ListMasterRun)
                            {
                                foreach (var a in autoRead_v3)
                                {
                                    try
                                    {
                                        listTaskLimit.Add(Task<bool>.Factory.StartNew(() => DoWorkWriteLimit(a), TaskCreationOptions.LongRunning));
                                    }
                                    catch
                                    {

                                    }
                                }

                            }

                            Task[] taskArray2 = listTaskLimit.ToArray();
                            Task.WaitAll(taskArray2);


                            foreach (var autoRead in listAutoRun_v2)
                                try
                                {
                                    // The same _v2 runner objects from the read phase now write
                                    // their limits.
                                    listTaskLimit.Add(Task<bool>.Factory.StartNew(() => autoRead.RunWriteLimit(), TaskCreationOptions.LongRunning));
                                }
                                catch { }

                            taskArray2 = listTaskLimit.ToArray();
                            Task.WaitAll(taskArray2);


                            _logger.Info("лимиты записаны в контроллеры успешно!");
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.Error("Автоматический опрос: " + ex.Message);
                    }
                    finally
                    {
                        // Emptying the lists here means the next cycle rebuilds every runner from
                        // the current connections.
                        listAutoRun.Clear();
                        listTask.Clear();
                        listAutoRun_v2.Clear();
                        ListMasterRun.Clear();
                    }

                    // tStart is reset after the pause, so the next cycle is timed from now. For
                    // example, with a period of 600 s and a 90 s cycle, the next cycle starts
                    // about 600 s after this one ends.
                    Thread.Sleep(2500);
                    tStart = DateTime.Now;
                }
                else
                {
                    // No cycle is due yet, so the time is checked again after a second.
                    Thread.Sleep(1000);
                }
            }
        }
        
        /// <summary>
        /// Subscribes the form's message handler before running, so messages raised during
        /// RunWriteLimitAll reach the form.
        /// </summary>
        private bool DoWorkWriteAllLimit(ControllerAutoReadWriteOne con)
        {
            con.OnSetTextMessage += _cAutoReadWrite_OnSetTextMessage;

            return con.RunWriteLimitAll();
        }

        /// <summary>
        /// Keeps the first entry for each idRecord and removes later duplicates in place, returning
        /// the same list. j is stepped back after a removal so the shifted element is checked too.
        /// For example, ids 5, 7, 5, 5 become 5, 7.
        /// </summary>
        private List<WriteConfigOfController> Union(List<WriteConfigOfController> list)
        {
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                    if (list[i].idRecord == list[j].idRecord)
                    {
                        list.RemoveAt(j);
                        j--;
                    }

            return list;
        }


        /// <summary>
        /// Registers a reserve connection for each controller of each known link type and returns a
        /// count. RS232 adds 1 per link that has controllers and registers its COM port under the
        /// link Id. Simulator adds 1 per controller. A TCP/IP gateway is rewritten from application
        /// settings: LinkType 0 uses the serial port, counts once and registers the port under id
        /// 0; LinkType 1 uses the server and counts 1 per controller. Any other setting registers
        /// nothing for that link.
        /// </summary>
        private static int MakeConnections()
        {
            List<FendevikDbLinkType> allLinkTypes = DataAccessFactory.Instance.LinkManager.GetAllLinkTypes();
            SerialComunicator single = SerialComunicator.Single;

            int cnt = 0;
            foreach (FendevikDbLinkType fendevikDbLinkType in allLinkTypes)
            {
                List<DbController> controllers = DataAccessFactory.Instance.ControllerManager.GetControllers(fendevikDbLinkType.Id);
                if (fendevikDbLinkType.LinkType == LinkType.LinkTypeRS232 && controllers.Any<DbController>())
                {
                    foreach (DbController dbCon in controllers)
                    {
                        ConnectionReserve.AddConnectionToReserve(DataAccessFactory.Instance.LinkManager.GetLinkType(fendevikDbLinkType.Id), dbCon);
                    }
                    single.RegisterPort(fendevikDbLinkType.ComPortName, fendevikDbLinkType.Id);

                    cnt++;
                }
                else
                {
                    if (fendevikDbLinkType.LinkType == LinkType.LinkTypeSimulator)
                    {
                        foreach (DbController dbCon in controllers)
                        {
                            ConnectionReserve.AddConnectionToReserve(DataAccessFactory.Instance.LinkManager.GetLinkType(fendevikDbLinkType.Id), dbCon);

                            cnt++;
                        }
                    }
                    else if (fendevikDbLinkType.LinkType == LinkType.LinkTypeTcpIpGateway)
                    {
                        FendevikDbLinkType linkType = fendevikDbLinkType;
                        // The gateway's stored link parameters are overwritten from application
                        // settings and saved before connections are added, so the database matches
                        // the chosen mode.
                        if (SolroNor.Properties.Settings.Default.LinkType == 0)
                        {
                            linkType.ComPortName = SolroNor.Properties.Settings.Default.SerialPortName;
                            linkType.ComPortSpeed = 9600L;
                            linkType.ServerName = string.Empty;
                            linkType.ServerPort = 2030L;
                            linkType.ServerUserName = string.Empty;
                            linkType.ServerUserPasswd = string.Empty;
                            DataAccessFactory.Instance.LinkManager.UpdateLinkParams(linkType);
                            foreach (DbController controller in controllers)
                                ConnectionReserve.AddConnectionToReserve(linkType, controller);
                            // The gateway's serial port is registered under id 0, not under the
                            // link's Id.
                            single.RegisterPort(linkType.ComPortName, 0);

                            cnt++;
                        }
                        else if (SolroNor.Properties.Settings.Default.LinkType == 1)
                        {
                            linkType.ComPortName = string.Empty;
                            linkType.ComPortSpeed = 9600L;
                            linkType.ServerName = SolroNor.Properties.Settings.Default.ServerName;
                            linkType.ServerPort = SolroNor.Properties.Settings.Default.ServerPort;
                            linkType.ServerUserName = SolroNor.Properties.Settings.Default.ServerUser;
                            linkType.ServerUserPasswd = SolroNor.Properties.Settings.Default.ServerPassword;
                            DataAccessFactory.Instance.LinkManager.UpdateLinkParams(linkType);
                            foreach (DbController controller in controllers)
                            {
                                ConnectionReserve.AddConnectionToReserve(linkType, controller);
                                cnt++;
                            }
                        }
                    }
                }
            }
            return cnt;
        }

        /// <summary>
        /// Subscribes the message handler, then runs the read with a null first argument and this
        /// form as the second.
        /// </summary>
        private bool DoWork(ControllerAutoReadWriteOne con, FormMain formMain)
        {
            con.OnSetTextMessage += _cAutoReadWrite_OnSetTextMessage;

            return con.Run(null, formMain);
        }

        /// <summary>
        /// Subscribes the message handler, then writes the limits computed by
        /// ControllerAutoReadWriteOne.CalcLimit for this runner.
        /// </summary>
        private bool DoWorkWriteLimit(ControllerAutoReadWriteOne con)
        {
            con.OnSetTextMessage += _cAutoReadWrite_OnSetTextMessage;

            return con.RunWriteLimit();
        }
        #endregion
    }
}
