/*
 * Polls each controller the database query selects for its link quality and publishes the results
 * as StatusConnectList entries. StartThreadCheckConnection loops on a worker thread and calls
 * CheckConnection, which runs one pass on a task and blocks until that pass ends. A pass queries
 * version-1 controllers through their server with a raw TCP request and the others through
 * FendevikProtocol_v2. It records one entry per controller and may journal the result. Finally it
 * replaces the static connectList and raises Status for any subscriber.
 */
using SolroNor;
using SolroNor.Source.StatusConnect;
using SolroNor.Data;
using BLToolkit.Data;
using BLToolkit.Data.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using SolroNor.Source.Utils2.Protocol;
using SolroNor.Source.Utils2.Function;
using SolroNor.Source.Utils2.Structs;
using SolroNor.Source.Utils2;
using SolroNor.Source.Data;
using static SolroNor.Source.FormReadInfo;

namespace SolroNor.Source.Config.StatusConnect
{
    public class StatusConnectController
    {

        Logger _logger;
        /// <summary>
        /// The shared result of the last finished pass. This class only replaces it as a whole
        /// after a pass, so readers get either the old or the new complete list.
        /// </summary>
        public static List<StatusConnectList> connectList;
        /// <summary>
        /// Holds the entries of the pass in progress; a new list is created at the start of each
        /// pass.
        /// </summary>
        List<StatusConnectList> _connectListBuf;
        CreateCommand _createCommand;
        CheckConnect _checkConnect;
        /// <summary>
        /// Counts the seconds waited since the last pass and is reset before each pass.
        /// </summary>
        private int countTimeOut;
        private int CountWriteJournal;

        public event GetStatus Status;
        public event StatusConnectСhanged Notify;
        public delegate void GetStatus(List<StatusConnectList> list);
        public delegate void StatusConnectСhanged(bool status);
        /// <summary>
        /// The request and reply buffers are reallocated for each version-1 controller, so a short
        /// reply is never parsed together with bytes left from an earlier one.
        /// </summary>
        byte[] ArrayRequest = new byte[256];
        byte[] bytesReceived = new byte[256];

        /// <summary>
        /// Set when the version-1 TCP client could not be obtained; it decides whether the request
        /// is sent.
        /// </summary>
        private bool ErrorConnect = false;

        public StatusConnectController(Logger logger)
        {
            _logger = logger;
            _createCommand = new CreateCommand();
            _checkConnect = new CheckConnect(_logger);
            connectList = new List<StatusConnectList>();
        }

        public void ChangeStatus(bool _status)
        {
            if (Notify != null)
                Notify.Invoke(_status);
        }

        /// <summary>
        /// Runs until FormMain._isExit is set. Exceptions from a pass are logged and the loop goes
        /// on. After each pass ChangeStatus(true) is raised and the thread waits in one-second
        /// steps, so an exit request ends the wait within a second. countTimeOut runs from 0 to 21,
        /// which gives a 21-second pause between passes.
        /// </summary>
        public void StartThreadCheckConnection(object sender)
        {
            while (!FormMain._isExit)
            {
                countTimeOut = 0;
                try
                {
                    CheckConnection(true);
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, $"Ошибка при обращении к серверу {ex.Message}");
                }
                finally
                {
                    ChangeStatus(true);
                    while (countTimeOut <= 20 && !FormMain._isExit)
                    {
                        countTimeOut++;
                        CountWriteJournal++;
                        Thread.Sleep(1000);
                    }
                    // The counter grows by 21 per full pass, so it reaches 189 (9 × 21) and is
                    // reset at the end of the ninth pass.
                    if (CountWriteJournal >= 180)
                        CountWriteJournal = 0;
                }
            }
        }

        /// <summary>
        /// Inserts one journal row per check. A non-negative answer is a CSQ value and is stored
        /// with ErrorConnect 0. A negative answer is stored as CSQ 0 with its negation, so NoData
        /// (-95) becomes ErrorConnect 95. Insert failures are logged with the controller id and not
        /// rethrown, so a database error does not stop the pass.
        /// </summary>
        public void WriteLog(DbController controller, FendevikDB _db, int answer)
        {
            try
            {
                FendevikDbJournalConnect journal = new FendevikDbJournalConnect();
                journal.IdController = controller.Id;
                // The timestamp is local time in ticks.
                journal.DateConnect = DateTime.Now.Ticks;
                if (answer > -1)
                {
                    journal.CSQ = answer;
                    journal.ErrorConnect = 0;
                }
                else
                {
                    journal.CSQ = 0;
                    journal.ErrorConnect = answer * -1;
                }
                _db.Insert(journal);
            }
            catch (Exception ex)
            {
                _logger.Error($"Контроллер {controller.Id}. Ошибка при записи в базу {ex.Message}");
            }
        }

        /// <summary>
        /// Blocks the caller until the pass on the task finishes: the task's finally sets EndYes,
        /// and the loop below checks it once a second. An exception from starting the task or from
        /// the wait ends in the empty outer catch and does not reach the caller. _writelog decides
        /// whether results are journaled.
        /// </summary>
        public void CheckConnection(bool _writelog)
        {
            try
            {
                bool EndYes = false;
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                    using (FendevikDB _db = new FendevikDB())
                    {
                        ErrorConnect = false;

                        List<long> id = null;
                        // Selects rows whose IsDeleted equals 1, ordered by Id. The variable stays
                        // a query, so Controllers.ElementAt(i) below reads the i-th id of the same
                        // ordering.
                        var Controllers = _db.Controllers.Where(c => c.IsDeleted == 1).OrderBy(c => c.Id).Select(c => c.Id);
                        try
                        {
                            id = Controllers.ToList();
                        }
                        catch (DataException ex)
                        {
                            _logger.Error($"Ошибка при формировании листа из контроллеров для качества связи {ex}");
                            // Returning here skips publishing, so connectList keeps the entries of
                            // the previous pass; the finally still sets EndYes.
                            return;
                        }
                        _connectListBuf = new List<StatusConnectList>();
                        for (int i = 0; i < id.Count(); i++)
                        {
                            // On exit the loop stops early, and the partly filled list is still
                            // published below.
                            if (FormMain._isExit)
                                break;
                            DbController controller = null;
                            // Starts as NoData and is overwritten by whichever path below
                            // completes.
                            int answer = ErrorListStatusConnection.NoData;
                            DateTime tEnd = new DateTime();
                            DateTime tStart = new DateTime();
                            byte Status = 0;
                            try
                            {
                                var conn = _db.Controllers.Where(c => c.Id == Controllers.ElementAt(i));
                                controller = conn.First();
                                var controllerLinkTypes = _db.LinkConfigs.Where(c1 => c1.Id == controller.LinkTypeId);
                                // First throws when no link config matches; the generic catch then
                                // records UnknownAnswer.
                                var controllerLinkType = controllerLinkTypes.First();

                                if (controllerLinkType != null)
                                {
                                    // Link type 0 is recorded as RS485 without any query. Its
                                    // dates are 1 tick, while the no-config case below uses 2
                                    // ticks.
                                    if (controllerLinkType.LinkType == 0)
                                    {
                                        WriteListStatus(ref _connectListBuf, controller.Id, ErrorListStatusConnection.RS485, 1, "", "", new DateTime(1), new DateTime(1), Status);
                                        _logger.Error(ErrorListStatusConnection.StrRS485);
                                        continue;
                                    }

                                    // A link config with Id 0 throws SettingsProgramsNo, which the
                                    // catch below records as ControllerNoReadConfig.
                                    if (controllerLinkType.Id == 0)
                                        throw new SettingsProgramsNo();

                                    ArrayRequest = new byte[256];
                                    bytesReceived = new byte[256];
                                    string dataPacket = string.Empty;
                                    (byte[], string) value = (new byte[256], string.Empty);
                                    uint controllerNoCpu1 = (uint)controller.IdCpu1;
                                    uint controllerNoCpu2 = (uint)controller.IdCpu2;
                                    uint controllerNoCpu3 = (uint)controller.IdCpu3;

                                    // A controller whose three CPU ids are all zero is recorded as
                                    // ControllerNoReadConfig and is not queried.
                                    if ((controllerNoCpu1 == 0x00) && (controllerNoCpu2 == 0x00) && (controllerNoCpu3 == 0x00))
                                    {
                                        WriteListStatus(ref _connectListBuf, controller.Id, ErrorListStatusConnection.ControllerNoReadConfig, 1, "", "", new DateTime(2), new DateTime(2), Status);
                                        _logger.Error(ErrorListStatusConnection.StrControllerNoReadConfig);
                                        continue;
                                    }

                                    // Version 1 controllers are queried through their server by a
                                    // raw TCP request; the other versions use FendevikProtocol_v2.
                                    if (Controller.IsBS_ver1(controller))
                                    {
                                        value = _createCommand.CommandStatusConnection(controllerNoCpu1, controllerNoCpu2, controllerNoCpu3);
                                        ArrayRequest = value.Item1;
                                        dataPacket = value.Item2;
                                        // ConnectTCP returns null on failure. A using statement
                                        // accepts a null resource, so the block still runs.
                                        using (TcpClient _socket = _checkConnect.ConnectTCP(controllerLinkType.ServerName, Convert.ToInt32(controllerLinkType.ServerPort)))
                                        {
                                            int count = 0;
                                            ErrorConnect = false;
                                            // _socket?.Connected is null only when _socket itself
                                            // is null, so this test catches the failed-connect
                                            // case. A non-null client from ConnectTCP is already
                                            // connected.
                                            if (_socket?.Connected == null)
                                            {
                                                answer = ErrorListStatusConnection.SoftNullAnswer;
                                                _logger.Error($"Ошибка при чтении данных с сервера: {ErrorListStatusConnection.StrSoftNullAnswer}");
                                                ErrorConnect = true;
                                            }
                                            if (!ErrorConnect)
                                            {
                                                NetworkStream stream = _socket.GetStream();
                                                // Only dataPacket.Length bytes of the request buffer
                                                // are sent. A single Read takes whatever reply has
                                                // arrived, up to 256 bytes.
                                                stream.Write(ArrayRequest, 0, dataPacket.Length);
                                                count = stream.Read(bytesReceived, 0, bytesReceived.Length);
                                                answer = ParseAnswerStatusServer.ParseAnswer(bytesReceived, count, out tEnd, out tStart, out Status);
                                                _socket.Close();
                                            }
                                        }
                                        // Runs for both outcomes, so a failed connection is
                                        // journaled as SoftNullAnswer (ErrorConnect 97).
                                        if (_writelog)
                                            WriteLog(controller, _db, answer);
                                        WriteListStatus(ref _connectListBuf, controller.Id, answer, 1, "", "", tEnd, tStart, Status);
                                        if (answer > -1)
                                            _logger.Info($"Качество связи CSQ = {answer}, контроллера {controller.Id}");
                                        else
                                            _logger.Info($"Качество связи Error = {answer * -1}, контроллера {controller.Id}");
                                    }
                                    else
                                    {
                                        CSQInfo _CSQInfo = new CSQInfo();
                                        List<long> list = new List<long>();
                                        int res = 0;

                                        FendevikProtocol_v2 _protocol = ConnectionReserve_v2.GetProtocol(controller, new System.Threading.CancellationTokenSource());
                                        try
                                        {
                                            // If Open fails, the controller is recorded as
                                            // NoRunServer with empty CSQInfo fields and is
                                            // skipped, without logon or Close.
                                            _protocol.Open((byte)controller.Address);
                                        }
                                        catch
                                        {
                                            res = ErrorListStatusConnection.NoRunServer;
                                            WriteListStatus(ref _connectListBuf, controller.Id, res, 2, _CSQInfo.ModeWork, _CSQInfo.Operator, tEnd, tStart, 0);
                                            FormMain._logger.Info(string.Format("Controller ver2={0}, CSQ={1}, Mode={2}, MobileOperator={3}", controller.Description, res, _CSQInfo.ModeWork, _CSQInfo.Operator));
                                            answer = res;
                                            if (_writelog)
                                                WriteLog(controller, _db, answer);
                                            continue;
                                        }

                                        try
                                        {

                                            _protocol.LogonEthernet(controller.LoginController, controller.PasswordController);
                                            _protocol.GetInfoEthernet(out _CSQInfo, out list);
                                            res = _CSQInfo.CSQ;
                                            // The info list holds start ticks at index 0, end
                                            // ticks at index 1 and the service code at index 2. A
                                            // service code outside 0–255 leaves Status at 0
                                            // through the empty catch. A list shorter than two
                                            // items throws, and the catch below records
                                            // ControllerNoConnectionServer.
                                            tStart = new DateTime(list[0]);
                                            tEnd = new DateTime(list[1]);
                                            try
                                            {
                                                Status = Convert.ToByte(list[2]);
                                            }
                                            catch { }
                                        }
                                        catch (DataLinkProtocol2Exception dlex)
                                        {
                                            // Error codes 1 and 2 map to -1 and -2, the same
                                            // values version-1 'E' replies give. Any other code
                                            // becomes UnknownAnswer.
                                            if (dlex.ErrorCode == 1)
                                                res = ErrorListStatusConnection.ControllerNoRegistrationServer;
                                            else if (dlex.ErrorCode == 2)
                                                res = ErrorListStatusConnection.ControllerNoConnectionServer;
                                            else
                                                res = ErrorListStatusConnection.UnknownAnswer;
                                        }
                                        catch (Exception)
                                        {
                                            // Any other exception type after Open, including an
                                            // out-of-range index, is recorded as no connection to
                                            // the server and replaces a CSQ already read.
                                            res = ErrorListStatusConnection.ControllerNoConnectionServer;
                                        }
                                        finally
                                        {
                                            // Close runs whether the query succeeded or not,
                                            // because Open has succeeded by this point.
                                            _protocol.Close();
                                        }

                                        WriteListStatus(ref _connectListBuf, controller.Id, res, 2, _CSQInfo.ModeWork, _CSQInfo.Operator, tEnd, tStart, Status);                                        
                                        FormMain._logger.Info(string.Format("Controller ver2={0}, CSQ={1}, Mode={2}, MobileOperator={3}", controller.Description, res, _CSQInfo.ModeWork, _CSQInfo.Operator));
                                        answer = res;
                                        if (_writelog)
                                            WriteLog(controller, _db, answer);
                                    }
                                }
                            }
                            catch (SettingsProgramsNo ex)
                            {
                                // controller is not null here, because SettingsProgramsNo is
                                // thrown only after the row has been loaded.
                                WriteListStatus(ref _connectListBuf, controller.Id, ErrorListStatusConnection.ControllerNoReadConfig, 1, "", "", new DateTime(), new DateTime(), Status);
                                _logger.Error($"{ErrorListStatusConnection.StrControllerNoReadConfig}{ex.Message}");
                            }
                            catch (Exception ex)
                            {
                                // If the controller row itself could not be loaded, there is no id
                                // to record, so that controller is left out of the list.
                                if (controller != null)
                                {
                                    WriteListStatus(ref _connectListBuf, controller.Id, ErrorListStatusConnection.UnknownAnswer, 1, "", "", new DateTime(), new DateTime(), Status);
                                    _logger.Error($"{ErrorListStatusConnection.StrControllerNoConnectionServer} {ex.Message}");
                                }
                            }
                        }
                    }
                    // The finished buffer replaces the shared list in one assignment before
                    // subscribers receive it.
                    connectList = _connectListBuf;
                    if (Status != null)
                        Status.Invoke(connectList);
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex, $"Ошибка при проверке качества связи {ex.Message}");
                    }
                    finally
                    {
                        EndYes = true;
                    }
                });
                while (!EndYes)
                {
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Adds an entry only if none exists yet for the controller id, so the first result
        /// recorded in a pass wins. For example, an exception thrown after a version-1 entry was
        /// written cannot replace that entry with UnknownAnswer. Errors are swallowed.
        /// </summary>
        private void WriteListStatus(ref List<StatusConnectList> ListConnectBuf, long _Id, int _csq, int Version, string WorkMode, string Operator, DateTime tEndLic, DateTime tStartLic, byte Status)
        {
            try
            {
                StatusConnectList _connect = ListConnectBuf.Find(item => item.IdController == _Id);
                if (_connect == null)
                {
                    _connect = new StatusConnectList();
                    _connect.IdController = _Id;
                    _connect.CSQ = _csq;
                    _connect.ModeWork = WorkMode;
                    _connect.Operator = Operator;
                    _connect.VersionController = Version;
                    _connect.EndLicense = tEndLic;
                    _connect.StartLicense = tStartLic;
                    _connect.Status = Status;
                    ListConnectBuf.Add(_connect);
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
