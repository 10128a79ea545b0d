/*
 * Reads filling and level-meter journal messages for each controller and groups them into filling
 * sessions. It then writes one dispensing-synchronization row per completed group while a modal
 * progress dialog is shown. On each pass, Process starts a SyncLevelAndFilling with NewSync and
 * feeds the following messages of the same user into open sessions, and SyncOption2 with
 * SyncOption3 continues earlier sessions. When every session in _listSync is Finish, IsFinish
 * moves that list into the controller's ControllerFillings as one group, and WriteSync turns each
 * group into a DispensingSync row. _listSync and the helper objects are shared state that is
 * rebuilt at the start of each Process call.
 */
using Fendevik.Reports.FendevikDB;
using Fendevik.Reports.DispensingSync.LevelMeters;
using SolroNor.Source.Config.Synchronization;
using BLToolkit.Data.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SolroNor.Data;
using SolroNor.Source.Data;


namespace Fendevik.Reports.DispensingSync
{
    public class SynchronizationFillings
    {
        /// <summary>
        /// Holds the sessions still being assembled. IsFinish replaces this field with a new empty
        /// list once every session is Finish and hands the old list to ControllerFillings.
        /// </summary>
        List<SyncLevelAndFilling> _listSync;
        SyncDAManager _syncDAManager;
        LoadingNotifier _loadingNotifier;
        SyncLevelMeterMethods _syncLevelMeterMethods;
        /// <summary>
        /// Created only in the constructor and passed to each new LoadingNotifier. Once it is
        /// cancelled, later Process calls stop at their first controller.
        /// </summary>
        CancellationTokenSource _token;

        private enum OptionsSync { Single = 0, PutInFillings = 1, Mixed = 2 }


        /// <summary>
        /// SyncOption2 adds this to the first session's date and compares the sum with a message's
        /// DateMessage, so it is in that field's units.
        /// </summary>
        private long min20 = 24000000000L;
        
        public SynchronizationFillings()
        {
            _listSync = new List<SyncLevelAndFilling>();
            _syncDAManager = new SyncDAManager();
            _syncLevelMeterMethods = new SyncLevelMeterMethods();
            _token = new CancellationTokenSource();
            _loadingNotifier = new LoadingNotifier(_token);
        }

        /// <summary>
        /// Returns true only when WriteSync succeeded for the last controller that had new
        /// messages. Controllers without messages leave result unchanged, and if none have any it
        /// stays false and the dialog gets Abort. A cancellation returns false before any
        /// DialogResult assignment.
        /// </summary>
        public bool Process()
        {
            try
            {
                _listSync = new List<SyncLevelAndFilling>();
                _syncDAManager = new SyncDAManager();
                _syncLevelMeterMethods = new SyncLevelMeterMethods();
                _loadingNotifier = new LoadingNotifier(_token);							
                bool result = false;
                // The dialog runs its own modal loop on a pool thread; the DialogResult
                // assignments below are the only place this method closes it. They wait until it
                // is shown, as ShowDialog clears DialogResult, and run on the dialog's thread.
                Task.Factory.StartNew(() =>
                {
                    _loadingNotifier.loading.ShowDialog();
                });
                // Blocks with no timeout until the dialog is visible, because BeginInvoke below
                // needs a form whose handle exists.
                SpinWait.SpinUntil(() => _loadingNotifier.loading.Visible);
                using (var _dataBase = new FendevikDBReports())
                {
                    var controllers = (from c in _dataBase.Controllers
                                      where c.IsDeleted == 1
                                      select c.Id).ToArray();


                    for (int l = 0; l < controllers.Length; l++)
                    {

                        if (_token.IsCancellationRequested)
                        {
                            return false; 
                        }

                        // Only messages strictly newer than this value are read, so messages up to
                        // it are not synchronized again.
                        var dateTime = _syncDAManager.FindEndDateTime(controllers[l]);

                        // ControllerFillings collects the finished groups for this controller.
                        // CountLevelMeters fills its level-meter parameters, which
                        // ChecklevelMeters applies to each new session.
                        ControllerFillings listfillings = new ControllerFillings();
                        listfillings.controllerParamsLevelMeters.id_controller = controllers[l];
                        _syncLevelMeterMethods.CountLevelMeters(ref listfillings.controllerParamsLevelMeters);
                        // Keeps TypeMajor 4 messages of minor type 100, whose params_32_0 becomes
                        // the filling amount, and of type 102, which go to the level meter slots.
                        // The Id order sets the processing order. The query runs once, at ToList;
                        // with no rows the controller is skipped and WriteSync is not called.
                        var journal = _dataBase.JournalMessages
                           .Where(c => c.IdController == controllers[l] && c.DateMessage > dateTime && (c.TypeMajor == 4))
                           .Where(c => c.TypeMinor == 100 || c.TypeMinor == 102)
                           .OrderBy(c => c.Id);
                        var riskinfo = journal.ToList();
                        if (riskinfo.Count >= 1)
                        {
                            int i = 0;
                            bool work = true;
                            bool end = false;
                            // Each pass starts a new session from message i, even while earlier
                            // sessions are still open. work turns false only when i reaches the
                            // last message.
                            while (work)
                            {
                                if (_token.IsCancellationRequested)
                                {
                                    return false;
                                }
                                // An earlier unfinished session of the same user is served first
                                // and may consume message i before the new session sees it.
                                var syncLevelAndFilling = NewSync(riskinfo[i]);
                                _syncLevelMeterMethods.ChecklevelMeters(listfillings.controllerParamsLevelMeters, ref syncLevelAndFilling);
                                _listSync.Add(syncLevelAndFilling);
                                if (_listSync.Count > 0)
                                {
                                    // Integer percent of messages passed: i = 3 of 12 reports 25.
                                    _loadingNotifier.ReportProgress((i * 100) / riskinfo.Count());
                                }
                                // Unfinished sessions are served oldest first. A session whose
                                // user differs from message i is skipped without moving i.
                                for (int j = 0; j < _listSync.Count; j++)
                                {
                                    if (_listSync[j].state != SyncLevelAndFilling.StateFilling.Finish)
                                    {
                                        // Consumes consecutive messages while they belong to this
                                        // session's user and the session is open; i stops at the last index, and reaching
                                        // it ends the whole controller loop through work = false.
                                        while (_listSync[j].user == riskinfo[i].idUser)
                                        {
                                            if (riskinfo[i].TypeMinor == 102)
                                            {
                                                if (_listSync[j].syncLevel_1.state != SyncLevelMeter.StateLevelMeter.Finish)
                                                {
                                                    _syncLevelMeterMethods.FillSyncLevelMeter(ref _listSync[j].syncLevel_1, riskinfo[i]);
                                                }
                                                if (_listSync[j].syncLevel_2.state != SyncLevelMeter.StateLevelMeter.Finish)
                                                {
                                                    _syncLevelMeterMethods.FillSyncLevelMeter(ref _listSync[j].syncLevel_2, riskinfo[i]);
                                                }
                                                if (_listSync[j].syncLevel_3.state != SyncLevelMeter.StateLevelMeter.Finish)
                                                {
                                                    _syncLevelMeterMethods.FillSyncLevelMeter(ref _listSync[j].syncLevel_3, riskinfo[i]);
                                                }
                                                if (_listSync[j].syncLevel_4.state != SyncLevelMeter.StateLevelMeter.Finish)
                                                {
                                                    _syncLevelMeterMethods.FillSyncLevelMeter(ref _listSync[j].syncLevel_4, riskinfo[i]);
                                                }
                                            }
                                            // Each filling message overwrites the amount and date,
                                            // so the last one seen before completion counts.
                                            if (riskinfo[i].TypeMinor == 100)
                                            {
                                                _listSync[j].filling = (decimal)riskinfo[i].params_32_0;
                                                _listSync[j].date = riskinfo[i].DateMessage;
                                                _listSync[j].state = SyncLevelAndFilling.StateFilling.filling;
                                            }

                                            if (CheckCompleteFilling(_listSync[j]))
                                            {
                                                _listSync[j].state = SyncLevelAndFilling.StateFilling.Finish;
                                            }
                                            // Advancing before the Finish check below means the
                                            // message that completed a session is not reused to
                                            // start the next one.
                                            if (riskinfo.Count - 1 > i)
                                            {
                                                i++;
                                            }
                                            else
                                            {
                                                work = false;
                                                break;
                                            }
                                            if (_listSync[j].state == SyncLevelAndFilling.StateFilling.Finish)
                                            {
                                                break;
                                            }
                                        }
                                    }

                                }
                                bool mixed = false;

                                // end and mixed stay false, so SyncOption2's final mark-all branch
                                // is not reached from here, and IsFinish moves the list only when
                                // all sessions are Finish. The return value is ignored.
                                SyncOption2(riskinfo, ref i, end);
                                // When the list is moved, the ref argument replaces _listSync with
                                // an empty list, so the next pass starts clean.
                                IsFinish(ref _listSync, ref listfillings, mixed);
                            }
                            // Sessions still open in _listSync at this point belong to no group
                            // and are not written.
                            result = WriteSync(listfillings);
                        }
                    }
                    if (result)
                    {
                        _loadingNotifier.loading.BeginInvoke(new Action(() => _loadingNotifier.loading.DialogResult = System.Windows.Forms.DialogResult.OK));
                        return true;
                    }
                    else
                    {
                        _loadingNotifier.loading.BeginInvoke(new Action(() => _loadingNotifier.loading.DialogResult = System.Windows.Forms.DialogResult.Abort));
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception in the queries or in session handling closes the dialog with Abort
                // and returns false.
                _loadingNotifier.loading.BeginInvoke(new Action(() => _loadingNotifier.loading.DialogResult = System.Windows.Forms.DialogResult.Abort));
                return false;
            }
            finally
            {
                // Runs on every exit, including the early returns on cancellation.
                FendevikDBFuelDispensingSync.DeleteTwoSyncFillings();
            }
        }

        /// <summary>
        /// True only for a session not yet Finish whose state is filling, that is, one that has
        /// seen a type 100 message, and whose four slots are all Finish. A slot that never reaches
        /// Finish keeps the session open.
        /// </summary>
        private bool CheckCompleteFilling(SyncLevelAndFilling levelAndFilling)
        {
            bool result = false;
            if (levelAndFilling.state != SyncLevelAndFilling.StateFilling.Finish &&
                levelAndFilling.syncLevel_1.state == SyncLevelMeter.StateLevelMeter.Finish &
                levelAndFilling.syncLevel_2.state == SyncLevelMeter.StateLevelMeter.Finish &
                levelAndFilling.syncLevel_3.state == SyncLevelMeter.StateLevelMeter.Finish &
                levelAndFilling.syncLevel_4.state == SyncLevelMeter.StateLevelMeter.Finish &
                levelAndFilling.state == SyncLevelAndFilling.StateFilling.filling)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// filling stays 0 and the slots keep their defaults until ChecklevelMeters and later
        /// messages update them.
        /// </summary>
        private SyncLevelAndFilling NewSync(FendevikDbJournalMessage journalMessage)
        {
            var result = new SyncLevelAndFilling
            {
                user = journalMessage.idUser,
                date = journalMessage.DateMessage,
                state = SyncLevelAndFilling.StateFilling.level_start,
                itemInList = SyncLevelAndFilling.StateItemInList.First
            };
        
            return result;
        }

        /// <summary>
        /// Advances index across messages of sync's user until the session completes; like the
        /// loop in Process it stops at the last index.
        /// </summary>
        private bool SyncOption3(List<FendevikDbJournalMessage> listJournal, ref SyncLevelAndFilling sync, ref int index)
        {
            // Returns true only when this call completes the session. It stays false if the
            // session was already Finish, the user changes or the list ends. On completion, index
            // stays on the completing message, whereas Process moves past it.
            bool result = false;

            if (sync.state != SyncLevelAndFilling.StateFilling.Finish)
            {
                while (sync.user == listJournal[index].idUser)
                {

                    if (listJournal[index].TypeMinor == 102)
                    {
                        if (sync.syncLevel_1.state != SyncLevelMeter.StateLevelMeter.Finish)
                        {
                            _syncLevelMeterMethods.FillSyncLevelMeter(ref sync.syncLevel_1, listJournal[index]);
                        }
                        if (sync.syncLevel_2.state != SyncLevelMeter.StateLevelMeter.Finish)
                        {
                            _syncLevelMeterMethods.FillSyncLevelMeter(ref sync.syncLevel_2, listJournal[index]);
                        }
                        if (sync.syncLevel_3.state != SyncLevelMeter.StateLevelMeter.Finish)
                        {
                            _syncLevelMeterMethods.FillSyncLevelMeter(ref sync.syncLevel_3, listJournal[index]);
                        }
                        if (sync.syncLevel_4.state != SyncLevelMeter.StateLevelMeter.Finish)
                        {
                            _syncLevelMeterMethods.FillSyncLevelMeter(ref sync.syncLevel_4, listJournal[index]);
                        }
                    }
                    if (listJournal[index].TypeMinor == 100)
                    {
                        sync.filling = (decimal)listJournal[index].params_32_0;
                        sync.date = listJournal[index].DateMessage;
                        sync.state = SyncLevelAndFilling.StateFilling.filling;
                    }

                    if (CheckCompleteFilling(sync))
                    {
                        sync.state = SyncLevelAndFilling.StateFilling.Finish;
                        result = true;
                        break;
                    }
                    // This check follows the completion check, so the last message can still
                    // finish the session.
                    if (index >= listJournal.Count - 1)
                    {
                        break;
                    }
                    index++;
                }
            }
            return result;
        }

        /// <summary>
        /// Acts only when at least two sessions exist. If either of the last two is unfinished, it
        /// continues whichever of them has message index's user, checking the last one first.
        /// Otherwise a message later than the first session's date plus min20 continues the first
        /// session and forces every other session to Finish. Returns true whenever there are two or
        /// more sessions, and with fewer only if end is set.
        /// </summary>
        private bool SyncOption2(List<FendevikDbJournalMessage> listJournal, ref int index, bool end)
        {
            bool result = false;
            int number = _listSync.Count;
            if (number > 1)
            {

                bool finishLastFilling = _listSync[number - 1].state == SyncLevelAndFilling.StateFilling.Finish;
                bool finishBeforeLastFilling = _listSync[number - 2].state == SyncLevelAndFilling.StateFilling.Finish;
                bool BeforeState = false;
                bool LastState = false;

                // BeforeState is computed only when the last session does not match, so at most
                // one flag is true.
                LastState = _listSync[number - 1].user == listJournal[index].idUser;
                if (!LastState)
                {
                    BeforeState = _listSync[number - 2].user == listJournal[index].idUser;
                }
                if (!finishLastFilling || !finishBeforeLastFilling)
                {
                    if (LastState)
                    {
                        var sync = _listSync[number - 1];
                        SyncOption3(listJournal, ref sync, ref index);
                        _listSync[number - 1] = sync;
                        return true;
                    }
                    else if (BeforeState)
                    {
                        var sync = _listSync[number - 2];
                        SyncOption3(listJournal, ref sync, ref index);
                        _listSync[number - 2] = sync;
                        return true;
                    }
                    

                }
                // Example: first date 1,000 and a message at 1,000 + min20 + 1 takes this branch.
                // SyncOption3 consumes messages only if their user matches the first session, but
                // the others are marked Finish either way.
                if ((_listSync[0].date + min20 < listJournal[index].DateMessage))
                {
                    var sync = _listSync[0];
                    SyncOption3(listJournal, ref sync, ref index);
                    _listSync[0] = sync;
                    for (int i = 1; i < _listSync.Count; i++)
                    {
                        _listSync[i].state = SyncLevelAndFilling.StateFilling.Finish;
                    }
                    return true;
                }
                else
                {
                    result = true;
                }
            }
            if (end)
            {
                for (int i = 0; i < _listSync.Count; i++)
                {
                    _listSync[i].state = SyncLevelAndFilling.StateFilling.Finish;
                }
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Continues the session when _listSync holds exactly one unfinished session. Unlike
        /// SyncOption3, it has no last-index check: the loop stops only on completion or on a
        /// message of another user.
        /// </summary>
        private bool SyncOption1(List<FendevikDbJournalMessage> listJournal, ref int index)
        {
            bool result = false;

            if (_listSync.Count == 1 && _listSync[0].state != SyncLevelAndFilling.StateFilling.Finish)
            {
                while (_listSync[0].user == listJournal[index].idUser)
                {
                    if (listJournal[index].TypeMinor == 102)
                    {
                        if (_listSync[0].syncLevel_1.state != SyncLevelMeter.StateLevelMeter.Finish)
                        {
                            _syncLevelMeterMethods.FillSyncLevelMeter(ref _listSync[0].syncLevel_1, listJournal[index]);
                        }
                        if (_listSync[0].syncLevel_2.state != SyncLevelMeter.StateLevelMeter.Finish)
                        {
                            _syncLevelMeterMethods.FillSyncLevelMeter(ref _listSync[0].syncLevel_2, listJournal[index]);
                        }
                        if (_listSync[0].syncLevel_3.state != SyncLevelMeter.StateLevelMeter.Finish)
                        {
                            _syncLevelMeterMethods.FillSyncLevelMeter(ref _listSync[0].syncLevel_3, listJournal[index]);
                        }
                        if (_listSync[0].syncLevel_4.state != SyncLevelMeter.StateLevelMeter.Finish)
                        {
                            _syncLevelMeterMethods.FillSyncLevelMeter(ref _listSync[0].syncLevel_4, listJournal[index]);
                        }
                    }
                    if (listJournal[index].TypeMinor == 100)
                    {
                        _listSync[0].filling = (decimal)listJournal[index].params_32_0;
                        _listSync[0].date = listJournal[index].DateMessage;
                        _listSync[0].state = SyncLevelAndFilling.StateFilling.filling;
                    }

                    if (CheckCompleteFilling(_listSync[0]))
                    {
                        _listSync[0].state = SyncLevelAndFilling.StateFilling.Finish;
                        result = true;
                        break;
                    }
                    index++;
                }
            }
            return result;
        }

        /// <summary>
        /// With mixed false, moves the list only if every session is Finish; with mixed true or an
        /// empty list, it moves it unconditionally. listfillings then owns the old list, and the
        /// caller's variable gets a new empty one through ref.
        /// </summary>
        private void IsFinish(ref List<SyncLevelAndFilling> list, ref ControllerFillings listfillings, bool mixed)
        {
            bool result = true;
            if (!mixed)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].state != SyncLevelAndFilling.StateFilling.Finish)
                    {
                        result = false;
                        break;
                    }
                }
            }
            if (result)
            {
                listfillings.fillings.Add(list);
                list = new List<SyncLevelAndFilling>();
            }
        }

        /// <summary>
        /// Each group becomes one row. The groups are cleared both after success and after an
        /// exception, such as First failing on a group with no nonzero date or user, which also
        /// stops the loop and returns false.
        /// </summary>
        private bool WriteSync(ControllerFillings listfillings)
        {
            try
            {
                var _dispensingSync = new DispensingSync();

                for (int i = 0; i < listfillings.fillings.Count; i++)
                {
                    _dispensingSync = _dispensingSync.CreateDispensingSync(listfillings.fillings.ElementAt(i), listfillings.controllerParamsLevelMeters.id_controller);
                    _dispensingSync.AddDispensingSync(_dispensingSync);
                }

                listfillings.fillings.Clear();

                return true;
            }
            catch (Exception)
            {
                listfillings.fillings.Clear();
                return false;
            }
        }
    }
}
