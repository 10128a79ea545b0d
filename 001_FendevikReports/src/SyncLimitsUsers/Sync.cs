/*
 * Rebuilds a report table of remaining day and month limits, one row per filling, for the chosen
 * users while a progress form is shown. Process first clears the table. For each user id it then
 * picks one of three calculations by the user's TypeLimit, and after all users it inserts every
 * collected row in one call. Times arrive as DateTime tick counts and are compared as ticks.
 */
using Fendevik.Reports.FendevikDB;
using BLToolkit.Data.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using SolroNor.Data;

namespace Fendevik.Reports.SyncLimitsUsers
{
    using ReportLimitsUsers = Fendevik.Reports.FendevikDB.FendevikDbReportLimitsUsers;
    class Sync
    {
        internal void Process(long tStart, long tEnd, long[] idUsers)
        {
            // The progress form stays up for the whole run, takes percentages from the user loop
            // and is closed at the end.
            Forms.LoadingFillingsAndLevelMeters asyncOpenDB = new Forms.LoadingFillingsAndLevelMeters();
            asyncOpenDB.Show();

            List<ReportLimitsUsers> listResult = new List<ReportLimitsUsers>();
            using (FendevikDBReports db = new FendevikDBReports())
            {
                try
                {
                    // Deletes every existing row before recomputing. Any error from the delete is
                    // swallowed and processing continues.
                    db.Delete<ReportLimitsUsers>(db.fendevikDbReportLimitsUsers.Select(c => c).ToList().AsEnumerable());
                }
                catch
                {
                }

                // A null idUsers throws here. An empty array skips the loop, so an empty list is
                // passed to Insert.
                for (int i = 0; i < idUsers.Length; i++)
                {
                    // First throws if no user has this id, which ends the run before anything is
                    // inserted.
                    DbUsers user = db.Users.First(u => u.Id == idUsers[i]);
                    // Integer percentage of users started so far. With 4 users it reports 0, 25,
                    // 50 and 75, and the final 100 is set after the loop.
                    asyncOpenDB.SetProgressBarValue((100 * i) / idUsers.Length);

                    // TypeLimit 0 keeps running day and month remainders within the requested
                    // months.
                    if (user.TypeLimit == 0)
                    {

                        DateTime loadFrom = new DateTime(tStart);
                        DateTime loadTo = new DateTime(tEnd);
                        // The window is widened to whole months: it runs from midnight on the
                        // first day of tStart's month to the last millisecond of the last day of
                        // tEnd's month.
                        DateTime startO = new DateTime(loadFrom.Year, loadFrom.Month, 1, 0, 0, 0, 0);
                        DateTime endO = new DateTime(loadTo.Year, loadTo.Month, DateTime.DaysInMonth(loadTo.Year, loadTo.Month), 23, 59, 59, 999);

                        // Only fillings whose controller has IsDeleted equal to 1 are taken. They
                        // are sorted by time so the running remainders build up in order.
                        List<DbFillings> list = (from f in db.Fillings
                                                 join c in db.Controllers on f.IdController equals c.Id
                                                 where c.IsDeleted == 1 && f.IdUser == user.Id && f.DateFilling >= startO.Ticks && f.DateFilling <= endO.Ticks
                                                 orderby f.DateFilling
                                                 select f).ToList();

                        double cetDayLimit = user.DayLimit;
                        double cetMonthLimit = user.MonthLimit;
                        int cetMonth = startO.Month;
                        // cetDay starts at 1, so fillings on the first day of the start month use
                        // the full day limit without a reset.
                        int cetDay = startO.Day;

                        for (int j = 0; j < list.Count; j++)
                        {
                            DateTime dtFilling = new DateTime(list[j].DateFilling);

                            // A new day in the same month restores only the day limit, and a new
                            // month restores both. With DayLimit 50 and MonthLimit 500, fillings
                            // of 20 and 10 on one day give 30/480 and 20/470, then 15 on the next
                            // day gives 35/455.
                            if (cetDay != dtFilling.Day && cetMonth == dtFilling.Month)
                            {
                                cetDay = dtFilling.Day;
                                cetDayLimit = user.DayLimit;
                            }
                            if (cetMonth != dtFilling.Month)
                            {
                                cetMonth = dtFilling.Month;
                                cetDay = dtFilling.Day;
                                cetMonthLimit = user.MonthLimit;
                                cetDayLimit = user.DayLimit;
                            }

                            // Nothing clamps these, so a remainder goes negative once the fillings
                            // exceed the limit.
                            cetDayLimit -= list[j].Litre;
                            cetMonthLimit -= list[j].Litre;

                            ReportLimitsUsers cet = new ReportLimitsUsers();
                            cet.IdFilling = list[j].Id;
                            cet.OstDayLimit = cetDayLimit;
                            cet.OstMonthLimit = cetMonthLimit;
                            listResult.Add(cet);
                        }
                    }
                    else if (user.TypeLimit == 1)
                    {
                        // TypeLimit 1 takes every filling of the user, ignoring tStart and tEnd.
                        // Limits are subtracted cumulatively and never reset.
                        List<DbFillings> list = (from f in db.Fillings
                                                 join c in db.Controllers on f.IdController equals c.Id
                                                 where c.IsDeleted == 1 && f.IdUser == user.Id
                                                 orderby f.DateFilling
                                                 select f).ToList();

                        double cetDayLimit = user.DayLimit;
                        double cetMonthLimit = user.MonthLimit;

                        for (int j = 0; j < list.Count; j++)
                        {
                            cetDayLimit -= list[j].Litre;
                            cetMonthLimit -= list[j].Litre;

                            ReportLimitsUsers cet = new ReportLimitsUsers();
                            cet.IdFilling = list[j].Id;
                            cet.OstDayLimit = cetDayLimit;
                            cet.OstMonthLimit = cetMonthLimit;
                            listResult.Add(cet);
                        }
                    }
                    else if (user.TypeLimit == 2)
                    {
                        // TypeLimit 2 uses the same widened month window but records zero for both
                        // remainders.
                        DateTime loadFrom = new DateTime(tStart);
                        DateTime loadTo = new DateTime(tEnd);
                        DateTime startO = new DateTime(loadFrom.Year, loadFrom.Month, 1, 0, 0, 0, 0);
                        DateTime endO = new DateTime(loadTo.Year, loadTo.Month, DateTime.DaysInMonth(loadTo.Year, loadTo.Month), 23, 59, 59, 999);

                        List<DbFillings> list = (from f in db.Fillings
                                                 join c in db.Controllers on f.IdController equals c.Id
                                                 where c.IsDeleted == 1 && f.IdUser == user.Id && f.DateFilling >= startO.Ticks && f.DateFilling <= endO.Ticks
                                                 orderby f.DateFilling
                                                 select f).ToList();

                        for (int j = 0; j < list.Count; j++)
                        {
                            ReportLimitsUsers cet = new ReportLimitsUsers();
                            cet.IdFilling = list[j].Id;
                            cet.OstDayLimit = 0;
                            cet.OstMonthLimit = 0;
                            listResult.Add(cet);
                        }
                    }
                }
                // One insert covers all users. A user whose TypeLimit is not 0, 1 or 2 adds no
                // rows.
                db.Insert<ReportLimitsUsers>(listResult.AsEnumerable());
            }
            asyncOpenDB.SetProgressBarValue(100);
            asyncOpenDB.Close();
        }
    }
}
