/*
 * Rebuilds the level-meter report table for a chosen period and set of controllers. Process clears
 * the table and loads fillings, tank links and level-meter readings for the period. For each
 * filling it calls Sections to find the level meters behind the filling's sleeve. It adds up the
 * readings taken at the filling time and before it, then inserts all the rows together at the end.
 * A progress form stays open while this runs.
 */
using BLToolkit.Data.Linq;
using Fendevik.Reports.DataModel;
using Fendevik.Reports.Forms;
using Fendevik.Reports.SyncLevelMetersData;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Fendevik.Reports.FendevikDB;
using SolroNor.Data;
using SolroNor.Source.Data;

namespace Fendevik.Reports.SyncLevelMetersData
{
    public class Sync
    {
        /// <summary>
        /// tStart and tEnd bound both the filling time and the measure time inclusively, and
        /// idContr restricts all three queries to those controllers.
        /// </summary>
        internal void Process(long tStart, long tEnd, long[] idContr)
        {
            LoadingFillingsAndLevelMeters loadingForm = new LoadingFillingsAndLevelMeters();
            loadingForm.Show();
            using (var db = new FendevikDBReports())
            {
                List<FendevikDbReportLevelMeters> reportLevelMeters = new List<FendevikDbReportLevelMeters>();
                try
                {
                    // Removes every existing report row before any new rows are built, and any
                    // failure is ignored, so old rows may remain if the delete throws.
                    db.Delete(db.fendevikDbReportLevelMeter.Select(c => c).ToList().AsEnumerable());
                }
                catch { }


                // Fillings of the chosen controllers in the period.
                var fillings = db.Fillings.Where(c => c.DateFilling >= tStart && c.DateFilling <= tEnd && idContr.Contains(c.IdController)).ToList();
                // Keeps only the communication rows whose joined tank has IsDeleted == 1 and whose
                // controller is in idContr; Sections searches only this list.
                var comms = db.fendevikDbCommunication.Join(db.fendevikDBTanks, c => c.IDTank, t => t.Id,
             (c, t) => new { c, t })
            .Where(h => h.t.IsDeleted == 1 && idContr.Contains(h.c.IDController)).Select(h => h.c).ToList();
                // Sorted by DataFrom; the backward search below relies on this list order to find
                // an earlier reading.
                var levelMetersData = db.fendevikLevelMeterData.Where(c => idContr.Contains(c.IdController) && c.DateMeasure >= tStart && c.DateMeasure <= tEnd).OrderBy(c => c.DataFrom).ToList();
                for (int i = 0; i < fillings.Count; i++)
                {
                    // Integer percentage of fillings handled so far, for example filling index 25
                    // of 50 gives 50.
                    loadingForm.SetProgressBarValue((i * 100) / fillings.Count);
                    FendevikDbReportLevelMeters fendevikDb = new FendevikDbReportLevelMeters();
                    fendevikDb.dateTime = fillings[i].DateFilling;
                    fendevikDb.IdCar = fillings[i].IdCar;
                    fendevikDb.IdController = fillings[i].IdController;
                    fendevikDb.IdFuel = fillings[i].IdFuel;
                    fendevikDb.IdUser = fillings[i].IdUser;
                    fendevikDb.Sleeve = fillings[i].Sleeve;
                    fendevikDb.Litre = fillings[i].Litre;
                    var levelMeter = Sections(comms, fendevikDb);
                    // A filling whose sleeve maps to no level meter is still stored, with both
                    // volumes left at their initial values and no scaling applied.
                    if (levelMeter.Count == 0)
                    {
                        reportLevelMeters.Add(fendevikDb); continue;
                    }
                    for (int j = 0; j < levelMeter.Count; j++)
                    {
                        for (int k = 0; k < levelMetersData.Count; k++)
                        {
                            // Only a reading whose DateMeasure equals the filling time exactly
                            // counts as the after-filling level, and only the first such reading
                            // per meter is used because of the break below.
                            if (levelMeter[j].Index == levelMetersData[k].IdLevelMeter &&
                                levelMetersData[k].DateMeasure == fillings[i].DateFilling)
                            {
                                fendevikDb.LaterLevelMeters += levelMetersData[k].AllVolume;
                                // Walks back through the list to the nearest earlier reading of
                                // the same meter; a reading with the same volume is skipped while
                                // Litre is positive, so the before-filling level is the last
                                // reading where the volume differed.
                                for (int n = k - 1; n >= 0; n--)
                                {
                                    if (levelMeter[j].Index == levelMetersData[n].IdLevelMeter && levelMetersData[n].DateMeasure < fillings[i].DateFilling)
                                    {
                                        if (levelMetersData[n].AllVolume != levelMetersData[k].AllVolume && fillings[i].Litre > 0)
                                        {
                                            fendevikDb.ToLevelMeters += levelMetersData[n].AllVolume; break;
                                        }
                                        // A zero-litre filling takes the matching reading itself
                                        // as its before-filling level, so ToLevelMeters equals
                                        // LaterLevelMeters for that meter.
                                        if (fillings[i].Litre == 0)
                                        {
                                            fendevikDb.ToLevelMeters += levelMetersData[k].AllVolume;
                                            break;
                                        }
                                    }
                                }
                                break;
                            }
                        }
                    }

                    // Volumes from all the sleeve's meters are summed, multiplied by 1000 and
                    // truncated to whole numbers, for example 1.2345 becomes 1234 and 0.5 becomes
                    // 500, which gives Raz = 734.
                    fendevikDb.ToLevelMeters = (int)(fendevikDb.ToLevelMeters * 1000);
                    fendevikDb.LaterLevelMeters = (int)(fendevikDb.LaterLevelMeters * 1000);
                    fendevikDb.Raz = fendevikDb.ToLevelMeters - fendevikDb.LaterLevelMeters;
                    reportLevelMeters.Add(fendevikDb);
                }

                // Every row, including the rows that have no level meter, is written in a single
                // insert after the loop.
                db.Insert(reportLevelMeters.AsEnumerable());
            }
            loadingForm.Close();
        }
        /// <summary>
        /// Returns one LevelMeterID for each of the four tank sections whose sleeve matches the
        /// filling, so one filling can map to several meters.
        /// </summary>
        private List<LevelMeterID> Sections(List<FendevikDbCommunication> comm, FendevikDbReportLevelMeters l)
        {

            List<LevelMeterID> reportLevelMeters = new List<LevelMeterID>();
            FendevikDbCommunication comm1 = new FendevikDbCommunication();
            try
            {
                // Section sleeve numbers are one higher than the filling's Sleeve, so Sleeve 0
                // matches a section sleeve of 1; First throws when nothing matches, and the catch
                // then returns an empty list.
                comm1 = comm.Where(c => c.IDController == l.IdController &&
                (c.Section1_Sleeve == l.Sleeve + 1 || c.Section2_Sleeve == l.Sleeve + 1
                || c.Section3_Sleeve == l.Sleeve + 1
                || c.Section4_Sleeve == l.Sleeve + 1)).First();
                using (var db = new FendevikDBReports())
                {
                    // Section k of the tank is looked up with IndexOfSection k−1 in its own
                    // database context, and a missing section row makes First throw, so any meters
                    // found before the failure are still returned.
                    if (comm1.Section1_Sleeve == l.Sleeve + 1)
                    {
                        LevelMeterID levelMeterID = new LevelMeterID(db.fendevikDBSection.Where(c => c.IdTank == comm1.IDTank &&
                        c.IndexOfSection == 0).Select(c => c.IdLevelMeter).First());
                        reportLevelMeters.Add(levelMeterID);
                    }
                    if (comm1.Section2_Sleeve == l.Sleeve + 1)
                    {
                        LevelMeterID levelMeterID = new LevelMeterID(db.fendevikDBSection.Where(c => c.IdTank == comm1.IDTank &&
                       c.IndexOfSection == 1).Select(c => c.IdLevelMeter).First());
                        reportLevelMeters.Add(levelMeterID);
                    }
                    if (comm1.Section3_Sleeve == l.Sleeve + 1)
                    {
                        LevelMeterID levelMeterID = new LevelMeterID(db.fendevikDBSection.Where(c => c.IdTank == comm1.IDTank &&
                        c.IndexOfSection == 2).Select(c => c.IdLevelMeter).First());
                        reportLevelMeters.Add(levelMeterID);
                    }
                    if (comm1.Section4_Sleeve == l.Sleeve + 1)
                    {
                        LevelMeterID levelMeterID = new LevelMeterID(db.fendevikDBSection.Where(c => c.IdTank == comm1.IDTank &&
                        c.IndexOfSection == 3).Select(c => c.IdLevelMeter).First());
                        reportLevelMeters.Add(levelMeterID);
                    }
                }
            }
            catch { }
            return reportLevelMeters;
        }
    }
}
