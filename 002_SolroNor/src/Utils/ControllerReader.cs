/*
 * Reads a controller's event journal over FendevikProtocol and hands the messages to a
 * SaveMessages instance, whose SaveAllMessages runs on a background task. ReadJournal chooses the
 * method from the protocol version in NameProtocol. From 1.15 on, ReadJournal2 derives a range of
 * message IDs from the newest ID already stored in FendevikDB. Below that, ReadJournal1 derives a
 * range of ring-buffer indexes from JournalParams and the controller's LoggerInfo. The reading
 * methods fetch messages in groups of ten, or one at a time on older firmware, queue them while
 * updating JournalParams.IndexLastMessage, then cancel the saver and wait for its task. Progress
 * goes to the BackgroundWorker when one is given, otherwise to the forms.
 */
using SolroNor.Data;
using SolroNor.Source;
using SolroNor.Source.Data;
using SolroNor.Source.Utils;
using SolroNor.Source.Utils2.Communicator;
using SolroNor.Utils.Protocol;
using BLToolkit.Data.Linq;
using NLog;
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using static System.Linq.Queryable;
using static BLToolkit.Data.Linq.LinqExtensions;
using System.Diagnostics;

namespace SolroNor.Utils
{
    /// <summary>
    /// Works on one controller's protocol connection and firmware version. Each journal read
    /// replaces _saveMessages with a fresh SaveMessages, and every cancellation check in the read
    /// loops goes through that field.
    /// </summary>
    class ControllerReader
    {
        private Logger _logger;
        private ResourceManager _locDialogs;
        private FendevikProtocol _protocol;
        private ControllerSoftwareVersion _version;
        /// <summary>
        /// Passed to every SaveMessages created here; nothing in this class adds to it.
        /// </summary>
        public List<DbFillings> listMessage = new List<DbFillings>();
        /// <summary>
        /// Filled by ReadJournalMessagesFirstNew and ReadJournalMessagesOld. ReadJournal1 uses
        /// entry 0 as its probe message and then replaces the list before the main read.
        /// </summary>
        public List<ControllerLoggerMessage> listMessageController = new List<ControllerLoggerMessage>();
        private Stopwatch stop = new Stopwatch();
        /// <summary>
        /// Saver of the current read, replaced when each read starts. The readers cancel it through
        /// its cancel source when reading stops, then wait for the task that runs its
        /// SaveAllMessages.
        /// </summary>
        private SaveMessages _saveMessages;
        public ControllerReader(Logger logger, ResourceManager locDialogs, FendevikProtocol protocol, ControllerSoftwareVersion version)
        {
            _logger = logger;
            _locDialogs = locDialogs;
            _protocol = protocol;
            _version = version;
        }

        public int _countFillings { get; set; }

        /// <summary>
        /// Always throws, so no code after a call to it runs.
        /// </summary>
        protected void GenerateException(string message)
        {
            throw new FendevikProtocolException(message);
        }

        /// <summary>
        /// Chooses the read algorithm from the protocol name. For example, "Protocol [1.15]"
        /// reduces to version 1.15 and goes to ReadJournal2, while 1.14 goes to ReadJournal1. A
        /// name that does not reduce to a version string makes the Version constructor throw.
        /// </summary>
        public bool ReadJournal(BackgroundWorker worker, out int countFillings, FormReadInfo form, FormMain formMain, FendevikDbJournalReadParams JournalParams, IProgress progress)
        {
            if(new Version(_protocol.NameProtocol.Replace("Protocol [", "").Replace("]", "")) >= new Version("1.15"))
            {
                return ReadJournal2(worker, out countFillings, form, formMain, JournalParams, progress);
            }
            else
            {
                return ReadJournal1(worker, out countFillings, form, formMain, JournalParams, progress);
            }
        }

        /// <summary>
        /// Reads by message ID. It compares the newest error-free ID stored for this controller
        /// with the controller's LoggerInfo, reads only the newer IDs, then saves video data. A
        /// failure whose message contains NACK2, in any letter case, restarts the whole attempt
        /// including LoggerReadInfo, and it does so for as long as such failures occur. Any other
        /// failure is logged and yields false.
        /// </summary>
        public bool ReadJournal2(BackgroundWorker worker, out int countFillings, FormReadInfo form, FormMain formMain, FendevikDbJournalReadParams JournalParams, IProgress progress)
        {
            stop.Start();
            countFillings = 0;
            while (true)
            {
                try
                {
                    LoggerInfo loggerInfo;
                    _protocol.LoggerReadInfo(out loggerInfo);
                    uint idLastMsgDB = 0;
                    uint startID = 0;
                    bool hasData = false;
                    using (FendevikDB db = new FendevikDB())
                    {
                        try
                        {
                            // Newest stored ID among this controller's rows with error 0. Any
                            // failure of this query is swallowed and leaves idLastMsgDB at 0, so
                            // the read proceeds as if nothing were stored.
                            idLastMsgDB = (uint)db.JournalMessages
                                .Where(c => c.IdController == _protocol._controller.Id && c.error == 0)
                                .Max(w => w.IdMessage);
                        }
                        catch{ }
                        // Oldest ID the controller can still hold. For example, IdLastMessage 5000
                        // with MaxCountMessage 1000 gives 4000.
                        int minMsg = (int)loggerInfo.IdLastMessage - loggerInfo.MaxCountMessage;
                        
                        // The controller reports a newest ID below the newest stored one. Cancel
                        // returns false and leaves the database as it is. OK deletes every stored
                        // journal row of this controller and goes on as if none were stored.
                        if (loggerInfo.IdLastMessage < idLastMsgDB)
                        {
                            if (MessageBox.Show(FormReadInfo._loc2.GetString("ErrorJournalAddControllerNew"), FormMain._loc.GetString("CAPTION_Info"),
                                MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.Cancel)
                            {
                                _logger.Info("Журнал устарел. Добавьте новый контроллер и можете считать журнал");
                                return false;
                            }

                            db.JournalMessages.Where(c => c.IdController == _protocol._controller.Id).Delete();
                            idLastMsgDB = 0;
                        }
                        
                        // When the stored data ends before the controller's window, the read
                        // starts from minMsg. For example, 3000 stored against the 4000 to 5000
                        // window gives startID 4000.
                        if(idLastMsgDB < ((long)loggerInfo.IdLastMessage - loggerInfo.MaxCountMessage))
                        {
                           
                            startID = (uint)minMsg; ;
                            hasData = true;
                        }
                        else if(idLastMsgDB < loggerInfo.IdLastMessage)
                        {
                            // Otherwise only IDs after the newest stored one are read. When the
                            // stored ID equals IdLastMessage, hasData stays false and nothing is
                            // requested.
                            startID = idLastMsgDB;
                            hasData = true;
                        }
                    }
                    _logger.Info(string.Format("Чтение журнала. Контроллер_id={0}. id_start_db={1}", JournalParams.IdController, startID));
                    
                    if (hasData)
                    {
                        // Counts from startID through IdLastMessage inclusive, then moves one past
                        // startID, which is already stored or lies just below the window. For
                        // example, stored 100 with newest 150 gives 51, then start 101 with 50
                        // messages.
                        int countMessages = (int)(loggerInfo.IdLastMessage - startID) + 1;
                        if (startID >= 0)
                        {
                            startID++;
                            countMessages--;
                        }

                        // Returns only after the saver task for this range has been waited on.
                        ReadJournalMessagesNew2(worker, startID, countMessages, loggerInfo, form, formMain, JournalParams, progress);
                    }

                    // Runs after every attempt that gets this far, including when no new messages
                    // were found.
                    Video(worker, form, formMain);
                }
                catch (Exception ex)
                {
                    // Any exception in the attempt whose text contains NACK2 counts, including one
                    // from the database or the video step.
                    if (ex.Message.ToUpper().IndexOf("NACK2") != -1)
                    {
                        continue;
                    }
                    _logger.Error(ex, ex.Message);
                    return false;
                }
                break;
            }
            return true;
        }

        /// <summary>
        /// Reads by ring-buffer index for protocols below 1.15. A probe read of the message at
        /// index 1 supplies a time that decides whether the stored index still holds. The range
        /// then runs from the message after JournalParams.IndexLastMessage to
        /// LoggerInfo.IndexLastMessage, wrapping at MaxMessage once the journal has rolled over.
        /// Read failures are logged and rethrown through GenerateException.
        /// </summary>
        public bool ReadJournal1(BackgroundWorker worker, out int countFillings, FormReadInfo form, FormMain formMain, FendevikDbJournalReadParams JournalParams, IProgress progress)
        {
            stop.Start();
            countFillings = 0;
            bool result = false;
            // Firmware at or above packed version 0x01050100 is read in groups, older firmware one
            // message at a time. Both probes fill listMessageController, whose entry 0 is read
            // below, so a probe that adds nothing makes that access throw.
            if (_version.VersionToUint32() >= 0x01050100)
            {
                // With count 1 only the remainder branch of ReadJournalMessagesFirstNew runs,
                // which reads one message at index 1.
                this.ReadJournalMessagesFirstNew(null, 1, 1, JournalParams);
                this.stop.Restart();
            }
            else
            {
                // loggerInfo is null here, so no saver is started and the message only lands in
                // listMessageController.
                this.ReadJournalMessagesOld(null, 1, 1, null, form, formMain, JournalParams, progress);
                this.stop.Restart();
            }            
            

            // DateLastRead holds ticks.
            DateTime endTimeJournal = new DateTime(JournalParams.DateLastRead);
            LoggerInfo loggerInfo1;
            // m_time is taken as a number of seconds added to the start of 1970, with an
            // unspecified DateTimeKind.
            DateTime date1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds(listMessageController[0].m_time);
            this._protocol.LoggerReadInfo(out loggerInfo1);
            // From here MaxMessage matches the controller's buffer size, which the wrap checks
            // below rely on.
            JournalParams.MaxMessage = loggerInfo1.MaxCountMessage;

            // The probe message has minor code 2 and is newer than the last read, so the stored
            // index is reset to 0. With HasData the read then starts at index 1.
            if(listMessageController[0].m_codeMinor == 2 && endTimeJournal < date1970)
            {
                JournalParams.IndexLastMessage = 0;
            }

            _logger.Info($"Controller {_protocol._controller.Id}. Журнал loggerInfo. Максимальное число сообщений - {loggerInfo1.MaxCountMessage}. Индекс - {loggerInfo1.IndexLastMessage}. ID - {loggerInfo1.IdLastMessage}. Переполнение - {loggerInfo1.HasRoll}.");
            _logger.Info($"Controller {_protocol._controller.Id}. Журнал _journalParams. Максимальное число сообщений - {JournalParams.MaxMessage}. Индекс - {JournalParams.IndexLastMessage}. ID Controller - {JournalParams.IdController}. Переполнение - {JournalParams.RollJournal}. Данные в базе {JournalParams.HasData}");

            int start;
            int finish;
            int count;
            using (var db = new FendevikDB())
            {
                // Deletes this controller's level-meter rows measured after the last read time
                // before the journal is read again from that point.
                db.LevelMetersData.Where(c => c.DateMeasure > endTimeJournal.Ticks && c.IdController == _protocol._controller.Id).Delete();
            }

                // start is the last index already read, or -1 when nothing is stored. finish is
                // the controller's newest index.
                start = -1;
                finish = (int)loggerInfo1.IndexLastMessage;
                count = 0;

                if (JournalParams.HasData)
                {
                    start = (int)JournalParams.IndexLastMessage;
                }

                // An empty journal, or no new message since the last read, gives count 0.
                if (start == -1 && finish == -1)
                {
                    count = 0;
                }
                else if (start == finish)
                {
                    count = 0;
                }
                else
                {
                    // Moves to the first unread index and wraps to 0 at MaxMessage.
                    if ((++start) >= JournalParams.MaxMessage)
                    {
                        start = 0;
                    }
                    // Without roll-over the range is straight. For example, stored 10 with finish
                    // 20 gives start 11 and count 10. With nothing stored, start -1 becomes 0, and
                    // finish 20 gives count 21.
                    if (!loggerInfo1.HasRoll)
                    {
                        count = (finish - start) + 1;
                    }
                    else
                    {
                        // After roll-over, a start past finish wraps round the buffer. For
                        // example, MaxCountMessage 1000, start 996 and finish 5 give 1000 - 996 +
                        // 5 + 1 = 10 messages: 996 to 999, then 0 to 5.
                        if (start > finish)
                        {
                            count = loggerInfo1.MaxCountMessage - start + finish + 1;
                        }
                        else
                        {
                            count = (finish - start) + 1;
                        }
                    }
                }

                // Steps back one so the last message of the previous read is read again. For
                // example, start 11 with count 10 becomes start 10 with count 11. A start of 0 or
                // 1 is left as it is.
                if (start > 1 && count > 0)
                {
                    start -= 1;
                    count += 1;
                }

                // Cuts the range at the buffer end, so a wrapping range reads only its tail here.
                // For example, start 995 with count 11 becomes count 5, covering indexes 995 to
                // 999.
                if ((start + count) > JournalParams.MaxMessage)
                {
                    count = (int)JournalParams.MaxMessage - start;
                }



                // A negative count can arise when data is stored but finish is -1. For example,
                // stored 10 gives start 11 and count -1 - 11 + 1 = -11, which becomes 0.
                if (count < 0)
                {
                    count = 0;
                }


            _logger.Info($"Controller {_protocol._controller.Id}. Чтение журнала с события {start} по событие {finish + 1}. Число событий - {count} ");
            // Drops the probe message so the list holds only messages of this range.
            listMessageController = new List<ControllerLoggerMessage>();
            try
            {
                if (_version.VersionToUint32() >= 0x01050100)
                {
                    // Returns after the saver task has ended; messages go to the saver's list, not
                    // to listMessageController.
                    this.ReadJournalMessagesNew(worker, start, count, loggerInfo1, form, formMain, JournalParams, progress);
                    this.stop.Restart();
                }
                else
                {
                    // loggerInfo is given here, so the old path does start a saver for this read.
                    this.ReadJournalMessagesOld(worker, start, count, loggerInfo1, form, formMain, JournalParams, progress);
                    this.stop.Restart();
                }                   

                result = true;
            }
            catch (Exception ex)
            {
                string lastInformationMessage = (FormReadInfo._loc.GetString("ReadLogError") + "\r\n" + ex.Message);
                result = false;
                _logger.Error(ex, lastInformationMessage);
                // The exception is rethrown as a FendevikProtocolException carrying the localized
                // message, so result = false is never returned.
                GenerateException(lastInformationMessage);
            }
            finally
            {
                // Reported whether the read succeeded or threw.
                string meesage = string.Format(FormReadInfo._loc.GetString("RemovingDuplicates"), new object[0]);
                if (worker != null)
                    worker.ReportProgress(99, meesage);
            }

            return result;
        }

        private void ControllerReader_Notify(bool _stopRead)
        {
        }

        /// <summary>
        /// Producer side of a read by ring index. This thread fetches groups of ten messages
        /// starting at indexFistMsg and appends them to the saver's ControllerLoggerMessage list,
        /// while a background task runs SaveAllMessages on the same saver. When reading stops, for
        /// any reason, the saver is cancelled, the task is waited on and video data is saved. A
        /// read exception is held until then and rethrown, while saver errors are only logged.
        /// </summary>
        private bool ReadJournalMessagesNew(BackgroundWorker worker, int indexFistMsg, int countMessage, LoggerInfo loggerInfo, FormReadInfo form, FormMain formMain, FendevikDbJournalReadParams JournalParams, IProgress progress)
        {
            Exception lastException = null;
            int step = 10;
            ControllerLoggerMessage[] msg;
            int idCurrentMessage = indexFistMsg;

            // SaveMessages is created before the task starts, so the loop always uses the saver
            // that belongs to this read.
            var saver = new SaveMessages(_logger, _locDialogs, _protocol, loggerInfo, listMessage, progress);
            _saveMessages = saver;
            // Errors inside SaveAllMessages are logged here and never reach the caller.
            var task = Task.Factory.StartNew(() =>
            {
                try
                {
                    
                    saver.SaveAllMessages((uint)indexFistMsg, JournalParams);
                }
                catch (Exception exRead1)
                {
                    _logger.Error("Ошибка при запуске записи данных в базу данных " + exRead1.Message  + " " + exRead1.ToString());
                }
            });
            Thread.Sleep(2000);
            try
            {
                _logger.Info($"Controller {_protocol._controller.Id}. Индекс последнего сообщения перед чтением = " + JournalParams.IndexLastMessage.ToString());

                // Runs countMessage / step full groups. For example, 23 messages give two groups
                // of ten plus a remainder of three, which is handled below.
                for (int i = 0; i < countMessage / step; i++)
                {
                    int ii = i;
                    string meesage = string.Format(FormReadInfo._loc.GetString("ReadLogEvents") + " {0} " + FormReadInfo._loc.GetString("from") + " {1}", new object[] { ii * step, countMessage });
                    if (worker != null)
                    {
                        // Percent of messages requested before this group. For example, the second
                        // group of 23 reports 10 * 100 / 23 = 43.
                        worker.ReportProgress((ii * step * 100) / countMessage, meesage);
                        if (worker.CancellationPending)
                        {
                            _logger.Info("Чтение журнала событий прервано.");
                            // Worker cancellation only leaves the loop here; the saver is
                            // cancelled after the loop.
                            break;
                        }
                    }
                    else
                    {
                        if (form != null)
                            form.SetUpdateStateController(_protocol._controller.Description, FormReadInfo._loc.GetString("WriteAndRead"), ((ii * step * 100) / countMessage));
                        if (formMain != null)
                            formMain._cAutoReadWrite_OnSetTextMessage(_protocol._controller, FormReadInfo._loc.GetString("WriteAndRead"), ((ii * step * 100) / countMessage));
                    }
                    // Protocol-level cancellation stops the saver at once.
                    if (_protocol._structRead.token.IsCancellationRequested)
                    {
                        _logger.Info("Чтение журнала событий прервано.");
                        _saveMessages.cancel.Cancel();
                        break;
                    }
                    _logger.Info(meesage);
                    
                    if (!_protocol.isGPRS())
                    {
                        // The flag is true on links other than GPRS.
                        _protocol.GroupGetLogger(idCurrentMessage, step, true, out msg);
                    }                     
                    else
                    {
                        _protocol.GroupGetLogger(idCurrentMessage, step, false, out msg);
                    }
                       

                    for (int j = 0; j < msg.Length; j++)
                    {
                        if (_protocol._structRead.token.IsCancellationRequested)
                        {
                            _logger.Info("Чтение журнала событий прервано.");
                            _saveMessages.cancel.Cancel();
                            // Leaves only the inner loop. If there is a next group, the token
                            // check at its start ends the outer loop.
                            break;
                        }

                        // A null entry ends the group's returned messages.
                        if (msg[j] == null)
                            break;

                        _saveMessages.ControllerLoggerMessage.Add(msg[j]);

                        _logger.Info($"Controller {_protocol._controller.Id}. Read Message: ID {msg[j].m_msgId} major: {msg[j].m_codeMajor} minor: {msg[j].m_codeMinor}");
                        // Records the ring index of the message just queued, so after a complete
                        // read it names the last index read.
                        JournalParams.IndexLastMessage = idCurrentMessage;

                       // Wraps at MaxMessage; for example, with MaxMessage 1000, index 999 is
                       // followed by 0.
                       if ((++idCurrentMessage) >= JournalParams.MaxMessage)
                            idCurrentMessage = 0;

                    }
                }

                // The remainder is read only while the saver has not been cancelled.
                if ((!_saveMessages.cancel.IsCancellationRequested) && (countMessage % step != 0))
                {
                    int countFullStepMsg = countMessage / step;
                    int msgLeft = countMessage % step;
                    // The remainder starts at indexFistMsg plus the full groups. For example,
                    // start 5 with 23 messages gives 25, with 3 messages left.
                    idCurrentMessage = indexFistMsg + countFullStepMsg * step;
                    string meesage = string.Format(FormReadInfo._loc.GetString("ReadLogEvents") + " {0} " + FormReadInfo._loc.GetString("from") + " {1}", new object[] { countFullStepMsg * step, countMessage });
                    if (worker != null)
                        worker.ReportProgress((((countFullStepMsg * step) + 1) * 100) / countMessage, meesage);
                   
                    _logger.Info(meesage);

                    if (!_protocol.isGPRS())
                        _protocol.GroupGetLogger(idCurrentMessage, msgLeft, true, out msg);
                    else
                        _protocol.GroupGetLogger(idCurrentMessage, msgLeft, false, out msg);

                    for (int j = 0; j < msg.Length; j++)
                    {
                        if (msg[j] == null)
                            break;

                        _saveMessages.ControllerLoggerMessage.Add(msg[j]);
                        _logger.Info($"Controller {_protocol._controller.Id}. Read Message: ID {msg[j].m_msgId} major: {msg[j].m_codeMajor} minor: {msg[j].m_codeMinor}");
                        JournalParams.IndexLastMessage = idCurrentMessage;

                        if ((++idCurrentMessage) >= JournalParams.MaxMessage)
                            idCurrentMessage = 0;
                    }
                }
            }
            catch (Exception exRead)
            {
                lastException = exRead;
            }

            // Reached after both a finished and a failed read, so the saver is cancelled in every
            // outcome before its task is waited on.
            if (!_saveMessages.cancel.IsCancellationRequested)
            {
                _saveMessages.cancel.Cancel();
            }
                

            Thread.Sleep(2000);
            task.Wait();
            Video(worker, form, formMain);
            // Read errors surface only after the saver has stopped and video data has been saved.
            if (lastException != null)
                throw lastException;

            return true;
        }

        /// <summary>
        /// Uses the same producer and saver pairing as ReadJournalMessagesNew, but addresses
        /// messages by ID through GroupGetLogger2 and never wraps. A failed group request
        /// reconnects and retries. Other read errors are logged and sent as the worker's final
        /// progress text rather than rethrown. The method returns false only when the worker
        /// cancels inside the group loop.
        /// </summary>
        private bool ReadJournalMessagesNew2(BackgroundWorker worker, uint indexFistMsg_id, int countMessage, LoggerInfo loggerInfo, FormReadInfo form, FormMain formMain, FendevikDbJournalReadParams JournalParams, IProgress progress)
        {
            int step = 10;
            ControllerLoggerMessage[] msg;
            uint idCurrentMessage = indexFistMsg_id;

            var saver = new SaveMessages(_logger, _locDialogs, _protocol, loggerInfo, listMessage, progress);
            _saveMessages = saver;
            var task = Task.Factory.StartNew(() =>
            {
                try
                {
                    saver.SaveAllMessages(indexFistMsg_id, JournalParams);
                }
                catch (Exception exRead1)
                {
                    _logger.Error("Ошибка при запуске записи данных в базу данных " + exRead1.Message + " " + exRead1.ToString());
                }
            });
            Thread.Sleep(2000);
            try
            {
                _logger.Info($"Controller {_protocol._controller.Id}. Индекс последнего сообщения перед чтением = " + JournalParams.IndexLastMessage.ToString());


                

                for (int i = 0; i < countMessage / step; i++)
                {
                    int ii = i;
                    string meesage = string.Format(FormReadInfo._loc.GetString("ReadLogEvents") + " {0} " + FormReadInfo._loc.GetString("from") + " {1}", new object[] { ii * step, countMessage });
                    if (worker != null)
                    {
                        worker.ReportProgress((ii * step * 100) / countMessage, meesage);
                        if (worker.CancellationPending)
                        {
                            // Worker cancellation here stops the saver, waits for its task and
                            // returns false at once.
                            _logger.Info("Чтение журнала событий прервано.");
                            _saveMessages.cancel.Cancel();
                            task.Wait();
                            return false;
                        }
                    }
                    else
                    {
                        if (form != null)
                            form.SetUpdateStateController(_protocol._controller.Description, FormReadInfo._loc.GetString("WriteAndRead"), ((ii * step * 100) / countMessage));
                        if (formMain != null)
                            formMain._cAutoReadWrite_OnSetTextMessage(_protocol._controller, FormReadInfo._loc.GetString("WriteAndRead"), ((ii * step * 100) / countMessage));
                    }
                    if (_protocol._structRead.token.IsCancellationRequested)
                    {
                        _logger.Info("Чтение журнала событий прервано.");
                        _saveMessages.cancel.Cancel();
                        break;
                    }
                    _logger.Info(meesage);
                    _logger.Info($"idCurrentMessage = {idCurrentMessage}");
                    
                    int countRead = 0;
                    // Each failed request in a row for this group counts up, and the fifth failure
                    // rethrows. Between attempts the connection is closed, given one second,
                    // reopened at the controller's address and logged on again. A failed reconnect
                    // rethrows the original request error.
                    while (true)
                    {
                        try
                        {
                            if (!_protocol.isGPRS())
                            {
                                _protocol.GroupGetLogger2(idCurrentMessage, step, true, out msg);
                            }
                            else
                            {
                                _protocol.GroupGetLogger2(idCurrentMessage, step, false, out msg);
                            }
                            countRead = 0;

                            break;
                        }                            
                        catch (Exception ex)
                        {
                            countRead++;
                            if (countRead == 5)
                            {
                                throw ex;
                            }
                            else
                            {
                                msg = new ControllerLoggerMessage[0];

                                try
                                {
                                    _protocol.Close();
                                }
                                catch { }
                                try
                                {
                                    System.Threading.Thread.Sleep(1000);
                                    _protocol.Open((byte)_protocol._controller.Address);
                                    _protocol.Logon(0);
                                    FormMain._logger.Debug("Yes Reconnect LoggerRead");
                                    continue;
                                }
                                catch (Exception ex1)
                                {

                                    FormMain._logger.Error(ex1, "Error Reconnect LoggerRead");

                                    throw ex;
                                }
                                
                            }
                            
                        }
                    }

                    

                    // Advances by a full group whatever came back, so the requests follow the ID
                    // range. For example, a start of 101 requests 101, then 111, then 121.
                    idCurrentMessage += 10;

                    for (int j = 0; j < msg.Length; j++)
                    {
                        if (_protocol._structRead.token.IsCancellationRequested)
                        {
                            _logger.Info("Чтение журнала событий прервано.");
                            _saveMessages.cancel.Cancel();
                            break;
                        }

                        _saveMessages.ControllerLoggerMessage.Add(msg[j]);
                        // Stores the ID after the group; for example, 111 once the group starting
                        // at 101 is queued.
                        JournalParams.IndexLastMessage = idCurrentMessage;


                    }
                }

                if ((!_saveMessages.cancel.IsCancellationRequested) && (countMessage % step != 0))
                {
                    int countFullStepMsg = countMessage / step;
                    int msgLeft = countMessage % step;
                    // The remainder starts at the first ID after the full groups. For example,
                    // start 101 with 23 messages gives 121, with 3 messages left.
                    idCurrentMessage = (uint)((uint)indexFistMsg_id + countFullStepMsg * step);
                    string meesage = string.Format(FormReadInfo._loc.GetString("ReadLogEvents") + " {0} " + FormReadInfo._loc.GetString("from") + " {1}", new object[] { countFullStepMsg * step, countMessage });
                    if (worker != null)
                        worker.ReportProgress((((countFullStepMsg * step) + 1) * 100) / countMessage, meesage);

                    _logger.Info(meesage);
                    _logger.Info($"idCurrentMessage = {idCurrentMessage}");

                    // The remainder is requested once, without the reconnect retry used for full
                    // groups.
                    if (!_protocol.isGPRS())
                        _protocol.GroupGetLogger2(idCurrentMessage, msgLeft, true, out msg);
                    else
                        _protocol.GroupGetLogger2(idCurrentMessage, msgLeft, false, out msg);

                    // Progress is set to 100 before the remainder is queued. A worker cancellation
                    // here only cancels the saver; the messages below are still queued.
                    if (worker != null)
                    {
                        worker.ReportProgress(100);
                        if (worker.CancellationPending)
                        {
                            _logger.Info("Чтение журнала событий прервано.");
                            _saveMessages.cancel.Cancel();
                        }
                    }
                    else
                    {
                        if (form != null)
                            form.SetUpdateStateController(_protocol._controller.Description, FormReadInfo._loc.GetString("WriteAndRead"), 100);
                        if (formMain != null)
                            formMain._cAutoReadWrite_OnSetTextMessage(_protocol._controller, FormReadInfo._loc.GetString("WriteAndRead"), 100);
                    }

                    for (int j = 0; j < msg.Length; j++)
                    {
                        if (msg[j] == null)
                            break;

                        _saveMessages.ControllerLoggerMessage.Add(msg[j]);
                        _logger.Info($"Controller {_protocol._controller.Id}. Read Message: ID {msg[j].m_msgId} major: {msg[j].m_codeMajor} minor: {msg[j].m_codeMinor}");
                        JournalParams.IndexLastMessage = idCurrentMessage;
                    }
                }
            }
            catch (Exception exRead)
            {
                // Read errors are logged and sent as progress text, then the read ends normally
                // after a three second pause.
                FormMain._logger.Error(exRead, "Error ControllerReader!");
                worker?.ReportProgress(100, exRead.Message);
                Thread.Sleep(3000);
            }

            // Each path that reaches here cancels the saver and waits for its task before
            // returning true.
            if (!_saveMessages.cancel.IsCancellationRequested)
                _saveMessages.cancel.Cancel();

            Thread.Sleep(2000);

            task.Wait();

            return true;
        }

        /// <summary>
        /// Reads a range by ring index into listMessageController, with no saver, no form updates
        /// and no wrap at MaxMessage. ReadJournal1 calls it with index 1 and count 1 to fetch its
        /// probe message.
        /// </summary>
        private bool ReadJournalMessagesFirstNew(BackgroundWorker worker, int indexFistMsg, int countMessage, FendevikDbJournalReadParams JournalParams)
        {

            int step = 10;
            ControllerLoggerMessage[] msg;
            int idCurrentMessage = indexFistMsg;


            // With the count of 1 used by ReadJournal1 this loop does not run, since 1 / 10 is 0.
            for (int i = 0; i < countMessage / step; i++)
            {
                string meesage = string.Format(FormReadInfo._loc.GetString("ReadLogEvents") + " {0} " + FormReadInfo._loc.GetString("from") + " {1}", new object[] { i * step, countMessage });
                if (worker != null || indexFistMsg == 1 & countMessage == 1)
                {
                    
                        worker.ReportProgress((i * step * 100) / countMessage, meesage);
                        if (worker.CancellationPending)
                        {
                            _logger.Info("Чтение журнала первого события прервано.");
                            break;
                        }
                    
                }
                
                if (_protocol._structRead.token.IsCancellationRequested)
                {
                    _logger.Info("Чтение журнала первого события прервано.");
                    break;
                }
                    

                _logger.Info($"Начало чтения журнала. Кратное {step}" + meesage);

                
                
                if (!_protocol.isGPRS())
                    _protocol.GroupGetLogger(idCurrentMessage, step, true, out msg);
                else
                    _protocol.GroupGetLogger(idCurrentMessage, step, false, out msg);

                for (int j = 0; j < msg.Length; j++)
                {
                    listMessageController.Add(msg[j]);
                     
                    _logger.Info($"Read Message: ID {msg[j].m_msgId} major: {msg[j].m_codeMajor} minor: {msg[j].m_codeMinor}");
                }
            }

            // Requests countMessage % step messages starting after the full groups. For index 1
            // and count 1 that is one message at index 1.
            if (countMessage % step != 0)
            {
                int countFullStepMsg = countMessage / step;
                int msgLeft = countMessage % step;
                idCurrentMessage = indexFistMsg + countFullStepMsg * step;
                string meesage = string.Format(FormReadInfo._loc.GetString("ReadLogEvents") + " {0} " + FormReadInfo._loc.GetString("from") + " {1}", new object[] { countFullStepMsg * step, countMessage });
                if (worker != null)
                    worker.ReportProgress((((countFullStepMsg * step) + 1) * 100) / countMessage, meesage);
                
                _logger.Info($"Начало чтения журнала. Не кратное {step}" + meesage);

                if (!_protocol.isGPRS())
                    _protocol.GroupGetLogger(idCurrentMessage, msgLeft, true, out msg);
                else
                    _protocol.GroupGetLogger(idCurrentMessage, msgLeft, false, out msg);

                for (int j = 0; j < msg.Length; j++)
                {
                    listMessageController.Add(msg[j]);

                    _logger.Info($"Controller {_protocol._controller.Id}. Read Message: ID {msg[j].m_msgId} major: {msg[j].m_codeMajor} minor: {msg[j].m_codeMinor}");

                }
            }
            return true;
        }

        /// <summary>
        /// Reads one message per LoggerReadMessage request, adds each to listMessageController and
        /// advances the ring index, wrapping at MaxMessage. A saver task is started only when
        /// loggerInfo is given, and the probe call from ReadJournal1 passes null. res turns true at
        /// the end of each completed iteration and false on worker cancellation, so a count of 0
        /// returns false.
        /// </summary>
        private bool ReadJournalMessagesOld(BackgroundWorker worker, int indexFistMsg, int countMessage, LoggerInfo loggerInfo, FormReadInfo form, FormMain formMain, FendevikDbJournalReadParams JournalParams, IProgress progress)
        {
            
            Task task = null;

            ControllerLoggerMessage msg;
            
            int indexCurrentMessage = indexFistMsg;

            bool res = false;

            Exception lastException = null;

            if (loggerInfo != null)
            {
                _logger.Info("ReadJournalMessagesOld TaskStart ReleaseSimaphore ");
                var saver = new SaveMessages(this._logger, this._locDialogs, this._protocol, loggerInfo, this.listMessage, progress);
                this._saveMessages = saver;
                task = Task.Factory.StartNew((Action)(() =>
                {
                    try
                    {
                        saver.SaveAllMessages((uint)indexFistMsg, JournalParams);
                    }
                    catch (Exception ex)
                    {
                        this._logger.Error("Ошибка при запуске записи данных в базу данных " + ex.Message + " " + ex.ToString());
                    }
                }));
            }
             Thread.Sleep(2000);
            

            try
            {
            for (int i = 0; i < countMessage; i++)
            {
                _protocol.LoggerReadMessage(indexCurrentMessage, out msg);

                listMessageController.Add(msg);
                
                _logger.Info($"Controller {_protocol._controller.Id}. Read Message: ID {msg.m_msgId} major: {msg.m_codeMajor} minor: {msg.m_codeMinor}");
                // Stores the index of the message just read before advancing, so it names the last
                // message obtained.
                JournalParams.IndexLastMessage = indexCurrentMessage;

                _logger.Info($"Контроллер {_protocol._controller.Id}. Журнал. ReadJournalMessagesOld сообщения. ID последнего считанного сообшения {JournalParams.IndexLastMessage}.");

                if ((++indexCurrentMessage) >= JournalParams.MaxMessage)
                    indexCurrentMessage = 0;
                

                if (worker != null)
                {
                    int idx = i;
                    string meesage = string.Format(FormReadInfo._loc.GetString("ReadLogEvents") + " {0} " + FormReadInfo._loc.GetString("from") + " {1}", new object[] { (idx + 1), countMessage });
                    // Percent uses the zero-based iteration. For example, the first of 50 messages
                    // reports 0 while its text says 1 of 50.
                    worker.ReportProgress((idx * 100) / countMessage, meesage);
                    
                    if (worker.CancellationPending)
                    {
                        _logger.Info("Чтение журнала событий прервано.");
                        // This assumes a saver was created for this read. When
                        // loggerInfo is null it is never created.
                        _saveMessages.cancel.Cancel();
                        res = false;
                        break;
                    }
                }
                else
                {
                    if (form != null)
                        form.SetUpdateStateController(_protocol._controller.Description, FormReadInfo._loc.GetString("WriteAndRead"), ((i * 100) / countMessage));
                    if (formMain != null)
                        formMain._cAutoReadWrite_OnSetTextMessage(_protocol._controller, FormReadInfo._loc.GetString("WriteAndRead"), ((i * 100) / countMessage));
                }

                if (_protocol._structRead.token.IsCancellationRequested)
                {
                    _logger.Info("Чтение журнала событий прервано.");
                    _saveMessages.cancel.Cancel();
                    break;
                }

                res = true;
            }
            }
            catch (Exception exRead)
            {
                lastException = exRead;
            }

            // When loggerInfo was null, this is the saver of an earlier read, or null if no read
            // has created one.
            if (_saveMessages != null && !_saveMessages.cancel.IsCancellationRequested)
            {
                _saveMessages.cancel.Cancel();
            }

            Thread.Sleep(2000);
            // task is null when no saver was started.
            task?.Wait();

            // Read errors are rethrown only after the saver, if any, has been stopped and waited
            // on.
            if (lastException != null)
                throw lastException;

            return res;
        }

        /// <summary>
        /// Removes duplicate fillings and journal messages through the static helpers and logs both
        /// counts. Errors are only logged, and if the first helper throws, the second is not run.
        /// </summary>
        private void deleteDoubleRows()
        {
            try
            {
                int doubleFillings = DbFillings.DeleteTwoFillings();
                int doubleMessages = FendevikDbJournalMessage.DeleteTwoMessages();

                _logger.Info($"Двойных заправок было: {doubleFillings}\n" +
                    $"Двойные записи в журнале: {doubleMessages}.");
            }
            catch (Exception ex)
            {
                _logger.Error("Ошибка при удалении двойных записей " + ex?.ToString());
            }
        }

        /// <summary>
        /// Saves video system data for the current controller on the calling thread, using a
        /// FendevikDB context that is disposed right after.
        /// </summary>
        private void Video(BackgroundWorker worker, FormReadInfo form, FormMain formMain)
        {
            
            SaveVideoSystem saveVideo = new SaveVideoSystem();
            using (FendevikDB db = new FendevikDB())
            {
                saveVideo.SaveVideo(db, _protocol._controller, _logger, worker, form, formMain);
            }
            
        }
    }
}
