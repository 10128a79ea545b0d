/*
 * Tracks up to four level meters on a controller during a sync. CountLevelMeters reads the
 * controller's meter rows and sets one presence flag per slot. ChecklevelMeters then copies those
 * flags into the four sync slots, so it needs those flags set first. FillSyncLevelMeter is fed
 * journal messages one at a time and records a start and an end level for the slot whose meter id
 * matches.
 */
using System;
using System.Linq;
using Fendevik.Reports.FendevikDB;
using SolroNor.Source.Data;

namespace Fendevik.Reports.DispensingSync.LevelMeters
{
    public class SyncLevelMeterMethods
    {
        /// <summary>
        /// Slots without a meter are marked Finish up front, so they count as complete without any
        /// readings. For slots that have a meter, only haslevelMeter is set; their state is left as
        /// it was and is not reset here.
        /// </summary>
        public void ChecklevelMeters(ControllerParamsLevelMeters controllerParams, ref SyncLevelAndFilling sync)
        {
            if (!controllerParams.hasLevelMeter_1)
            {
                sync.syncLevel_1.state = SyncLevelMeter.StateLevelMeter.Finish;
                sync.syncLevel_1.haslevelMeter = false;
            }
            else 
            {
                sync.syncLevel_1.haslevelMeter = true;
            }

            if (!controllerParams.hasLevelMeter_2)
            {
                sync.syncLevel_2.state = SyncLevelMeter.StateLevelMeter.Finish;
                sync.syncLevel_2.haslevelMeter = false;
            }
            else
            {
                sync.syncLevel_2.haslevelMeter =true;
            }

            if (!controllerParams.hasLevelMeter_3)
            {
                sync.syncLevel_3.state = SyncLevelMeter.StateLevelMeter.Finish;
                sync.syncLevel_3.haslevelMeter = false;
            }
            else
            {
                sync.syncLevel_3.haslevelMeter = true;
            }

            if (!controllerParams.hasLevelMeter_4)
            {
                sync.syncLevel_4.state = SyncLevelMeter.StateLevelMeter.Finish;
                sync.syncLevel_4.haslevelMeter = false;
            }
            else
            {
                sync.syncLevel_4.haslevelMeter = true;
            }
        }

        public void FillSyncLevelMeter(ref SyncLevelMeter syncLevel, FendevikDbJournalMessage journalMessage)
        {
            // Messages whose params_16_0 differs from this slot's meter id leave the slot
            // unchanged.
            if (syncLevel.id_LevelMeter == journalMessage.params_16_0)
            {
                // The first matching message, seen while the state is still No, gives the
                // start level. Every later match overwrites level_end and sets Finish again, so
                // the last matching message wins. Message order therefore decides which reading is
                // start and which is end.
                if (syncLevel.state == SyncLevelMeter.StateLevelMeter.No)
                {
                    syncLevel.level_start = journalMessage.params_32_1;
                    syncLevel.state = SyncLevelMeter.StateLevelMeter.level_start;
                }
                else
                {
                    syncLevel.level_end = journalMessage.params_32_1;
                    syncLevel.state = SyncLevelMeter.StateLevelMeter.Finish;
                }
            }
        }

        /// <summary>
        /// Returns how many of the four slots hold a meter and also writes the four flags into
        /// controllerParams, which is why it is passed by ref. It expects at least four meter rows
        /// for the controller.
        /// </summary>
        public int CountLevelMeters(ref ControllerParamsLevelMeters controllerParams)
        {
            int CountLevelMeters = 0;
            // Copied into a local because a lambda cannot capture the ref parameter
            // controllerParams.
            long Controller = controllerParams.id_controller;

            // The query runs lazily, so every ElementAt call must stay inside this using block,
            // before the context is disposed.
            using (FendevikDBReports context = new FendevikDBReports())
            {

                // Rows are sorted by IndexOnController, so slot N is the meter at index N-1. For
                // example, types 0, 2, 0, 1 give slots false, true, false, true, and the count is 2.
                var query = context.LevelMeters
                                   .Where(l => l.IdController == Controller)
                                   .Select(l => new { 
                                       ControllerID = l.IndexOnController,
                                       TypeController = l.Type })
                                   .OrderBy(l => l.ControllerID);

                // A slot counts as having a meter only when its type is not 0.
                controllerParams.hasLevelMeter_1 = query.ElementAt(0).TypeController != 0;
                if (controllerParams.hasLevelMeter_1) CountLevelMeters++;

                controllerParams.hasLevelMeter_2 = query.ElementAt(1).TypeController != 0;
                if (controllerParams.hasLevelMeter_2) CountLevelMeters ++;

                controllerParams.hasLevelMeter_3 = query.ElementAt(2).TypeController != 0;
                if (controllerParams.hasLevelMeter_3) CountLevelMeters++;

                controllerParams.hasLevelMeter_4 = query.ElementAt(3).TypeController != 0;
                if (controllerParams.hasLevelMeter_4) CountLevelMeters++;
            }
            return CountLevelMeters;
        }
    }
}
