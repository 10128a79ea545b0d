/*
 * Holds the options that report templates read, registered by Report as the "ReportCfg" business
 * object: display flags, header data, the date range and the selected entities. Period helpers
 * compute StartDate and EndDate from the current clock, switch both bounds on and copy the dates
 * into the time fields through SetTime; JoinDataAndTime merges each date with a separate
 * time-of-day. Selection setters keep entity Ids as a list and as a comma-joined string from
 * GetStringForInQuery, with "0" for an empty selection. A new instance starts with the period from
 * the first of the current month to the end of today.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fendevik.Reports.FendevikDB;

namespace Fendevik.Reports
{
    public class ReportCfg
    {
      
        /// <summary>
        /// Comma-joined form of _contlrIds; the ControllerInIds setter can overwrite it directly
        /// and leaves the list unchanged.
        /// </summary>
        protected string _controllerIds;
        protected List<long> _contlrIds = null;
        protected string _usersInControllerIds;
        protected List<long> _usersIds;
        protected string _carIds;
        protected string _orgIds;
        /// <summary>
        /// No method in this class assigns it; OrgId only reads it.
        /// </summary>
        public long _orgId;
        public string _tankIds;
       
        protected List<long> _carLongIds;
        protected List<long> _orgLongIds;
        protected string _levelMeterIds;
        public List<long> _tankLongIds;
        /// <summary>
        /// Default axis step for the level meters chart; Report copies Shag into its own _shag when
        /// loading that template.
        /// </summary>
        protected int _shag = 200;
        /// <summary>
        /// Defaults to "Day", one of the ReportSumPeriods values.
        /// </summary>
        protected string _sumPeriod = ReportSumPeriods.Day;
        /// <summary>
        /// No method in this class assigns it; NewCountChangeK only reads it.
        /// </summary>
        public bool _newCountChangeK;
       
        public string ControllerInIds
        {
            get { return _controllerIds; }
            set { _controllerIds = value; }
        }
        /// <summary>
        /// Text for the date range: both bounds give "start - end" in dd.MM.yyyy HH:mm:ss, neither
        /// gives "за все время", and a single bound gives "до" (until) or "от" (from) with that
        /// date.
        /// </summary>
        public string DateInfoString
        {
            get
            {
                var result = string.Empty;
                if (UseStart && UseEnd)
                {
                    // When both flags are set, the else branch below changes nothing, so this
                    // value is returned.
                    result = StartDate.ToString("dd.MM.yyyy HH:mm:ss") + " - " + EndDate.ToString("dd.MM.yyyy HH:mm:ss");
                }
                if (!UseStart && !UseEnd)
                {
                    result = "за все время";
                }
                else
                {
                    if (!UseStart)
                    {
                        result = "до " + EndDate.ToString("dd.MM.yyyy HH:mm:ss");
                    }
                    if (!UseEnd)
                    {
                        result = "от " + StartDate.ToString("dd.MM.yyyy HH:mm:ss");
                    }
                }
                return result;
            }
        }




        public int Shag { get { return _shag; } set { _shag = value; } }
        public string HeaderImageFile { get; set; }
        public string HeaderImageFileOrg { get; set; }

        
        public bool ShowRFID { get; set; }
        public bool ShowPrices { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string OrganizationInfo { get; set; }
        
        public bool OrgSelfHeader { get; set; }
        public string OrgRightText { get; set; }
        public string OrgBottomText { get; set; }
        public string OrgLogoPath { get; set; }

        public bool ShowDensityFact { get; set; }

        public bool ShowDensityInvoice { get; set; }
        
        public bool ShowMassFact { get; set; }
        public bool ShowMassInvoice { get; set; }
        public bool ShowSignature { get; set; }
        public string TextSignature { get; set; }
        public bool InputOrientation { get; set; }
        public bool ShowTypeFuelCars { get; set; }
        public bool ShowDensityCars { get; set; }
        /// <summary>
        /// Ticks hold only the time value, while ToBinary also encodes DateTimeKind, so the AsLong
        /// and Binary pairs can differ for the same date.
        /// </summary>
        public long StartDateAsLong { get { return StartDate.Ticks; } }
        public long BinaryStartDate { get { return StartDate.ToBinary(); } }
        public long EndDateAsLong { get { return EndDate.Ticks; } }
        public long BinaryEndDate { get { return EndDate.ToBinary(); } }
        /// <summary>
        /// Read afresh on each access, so every evaluation gets the current time.
        /// </summary>
        public long NowAsLong { get { return DateTime.Now.Ticks; } }
        public bool UseStart { get; set; }
        public bool UseEnd { get; set; }
        public List<long> ControllerIds { get { return _contlrIds; } }

        public string UsersInControllerIds { get { return _usersInControllerIds; } }
        public List<long> UsersIds { get { return _usersIds; } }
        public string CarIds { get { return _carIds; } }
        public string OrgIds { get { return _orgIds; } }
        public long OrgId { get { return _orgId; } }
        public string TankIds { get { return _tankIds; } }


        public List<long> CarLongIds { get { return _carLongIds; } }
        public List<long> OrgLongIds { get { return _orgLongIds; } }
        public string LevelMeterIds { get { return _levelMeterIds; } }
        public List<long> TankLongIds { get { return _tankLongIds; } }
        public string SumPeriod { get { return _sumPeriod; } set { _sumPeriod = value; } }

        public bool NewCountChangeK { get { return _newCountChangeK; } }


        public bool SyncChart { get; set; }
        public bool TransactionsChart { get; set; }
        public int Step { get; set; }

        public decimal DinstityCof { get; set; }




        public ReportCfg()
        {
            SetSinceMonthStartPeriod();
        }

        /// <summary>
        /// Example: StartDate 05.03 10:00 with StartTime 08:30 gives a StartDate of 05.03 08:30.
        /// </summary>
        public void JoinDataAndTime()
        {
            StartDate = StartDate.Date.Add(StartTime.TimeOfDay);
            EndDate = EndDate.Date.Add(EndTime.TimeOfDay);
        }

        /// <summary>
        /// Copying whole dates makes a later JoinDataAndTime reproduce the same StartDate and
        /// EndDate.
        /// </summary>
        public void SetTime()
        {
            StartTime = new DateTime(StartDate.Ticks);
            EndTime = new DateTime(EndDate.Ticks);
        }

        public void SetDayTime()
        {
            StartTime = StartDate.Date;
            EndTime = StartDate.Date.AddDays(-1).AddSeconds(-1);
        }



        /// <summary>
        /// prevNum counts months back from the current one; on 17 March with prevNum 1 the range is
        /// 1 February 00:00:00 to the last day of February 23:59:59.
        /// </summary>
        public void SetPrevMonthPeriod(int prevNum)
        {
            StartDate = DateTime.Now.Date.AddDays(-DateTime.Now.Day + 1).AddMonths(-prevNum);
            // Adding one month and subtracting one second lands on the last second of the start
            // month, whatever its length.
            EndDate = StartDate.AddMonths(1).AddSeconds(-1);
            UseStart = true;
            UseEnd = true;
            SetTime();
        }

        /// <summary>
        /// Установка периода текущих суток
        /// </summary>
        public void SetDayPeriod()
        {
            StartDate = DateTime.Now.Date;
            EndDate = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            UseStart = true;
            UseEnd = true;
            SetTime();
        }


        public void SetYearPeriod()
        {
            // Runs from the same calendar day one year ago up to the end of today.
            StartDate = DateTime.Now.Date.AddYears(-1);
            EndDate = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            UseStart = true;
            UseEnd = true;
            SetTime();
        }

         

        /// <summary>
        /// Установка периода за текущий месяц
        /// </summary>
        public void SetSinceMonthStartPeriod()
        {
            // Subtracting Day-1 days reaches the first of the month, e.g. on the 17th it goes back
            // 16 days.
            StartDate = DateTime.Now.Date.AddDays(-DateTime.Now.Day + 1);
            // Midnight of tomorrow minus one second is today at 23:59:59.
            EndDate = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            UseStart = true;
            UseEnd = true;
            SetTime();
        }

        /// <summary>
        /// Установка периода за текущий год
        /// </summary>
        public void SetSinceYearStartPeriod()
        {
            // Going back DayOfYear-1 days reaches 1 January, e.g. 10 February (day 41) goes back
            // 40 days.
            StartDate = DateTime.Now.Date.AddDays(-DateTime.Now.DayOfYear + 1);
            EndDate = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            UseStart = true;
            UseEnd = true;
            SetTime();
        }

        /// <summary>
        /// Установка периода для квартала
        /// </summary>
        public void SetQuaterPeriod()
        {
            // Maps the month to the first month of its quarter (1-3 to 1, 4-6 to 4, 7-9 to 7,
            // 10-12 to 10), so in May the range starts on 1 April.
            var currQuater = DateTime.Now.Month;
            if (currQuater <= 3) currQuater = 1;
            else if (currQuater > 3 && currQuater <= 6) currQuater = 4;
            else if (currQuater > 6 && currQuater <= 9) currQuater = 7;
            else if (currQuater > 9) currQuater = 10;
            StartDate = new DateTime(DateTime.Now.Year, currQuater, 1);
            EndDate = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            UseStart = true;
            UseEnd = true;
            SetTime();
        }

        /// <summary>
        /// Извлечение айдишников пользоватей
        /// </summary>
        /// <param name="users"></param>
        public void SetUserIds(IEnumerable<DataModel.User> users)
        {
            // Only Id is read from each user; an empty sequence gives the string "0".
            _usersIds = users.Select(u => u.Id).ToList();
            _usersInControllerIds = GetStringForInQuery(_usersIds);
        }

        /// <summary>
        /// Извлечение айдишников баков
        /// </summary>
        /// <param name="tanks"></param>
        public void SetTankIds(IEnumerable<DataModel.Tank> tanks)
        {
            // Only the string form changes here; unlike SetTanksIds, it leaves _tankLongIds and
            // TankLongIds at their earlier value.
            var ids = tanks.Select(u => u.Id).ToList();
            _tankIds = GetStringForInQuery(ids);
        }


        /// <summary>
        /// Извлечение айдишников АЗС
        /// </summary>
        /// <param name="clrs"></param>
        public void SetControllerInIds(IList<DataModel.Controller> clrs)
        {
            _contlrIds = clrs.Select(u => u.Id).ToList();
            _controllerIds = GetStringForInQuery(_contlrIds);
        }

        private string GetStringForInQuery(long[] ids)
        {
            return ids.Length > 0 ? string.Join(",", ids) : "0";
        }

        /// <summary>
        /// Joins with commas and no spaces, e.g. [3, 7] gives "3,7"; an empty list gives "0", so
        /// the string is never empty.
        /// </summary>
        private string GetStringForInQuery(List<long> ids)
        {
            return ids.Count > 0 ? string.Join(",", ids) : "0";
        }

        public void SetLevelMeterIds(IList<DataModel.LevelMeter> lvs)
        {
            // Level meters keep only the string form; there is no list property for them.
            _levelMeterIds = GetStringForInQuery(lvs.Select(u => u.Id).ToList());
        }

        /// <summary>
        /// Извлечение айдишников машин
        /// </summary>
        /// <param name="cars"></param>
        public void SetCarIds(IEnumerable<DataModel.Car> cars)
        {
            _carLongIds = cars.Select(u => u.Id).ToList();
            _carIds = GetStringForInQuery(_carLongIds);
        }

        public void SetTanksIds(IEnumerable<DataModel.Tank> tanks)
        {
            _tankLongIds = tanks.Select(u => u.Id).ToList();
            _tankIds = GetStringForInQuery(_tankLongIds);
        }

        public void SetOrgIds(IEnumerable<DataModel.Organization> orgs)
        {
            _orgLongIds = orgs.Select(u => u.Id).ToList();
            _orgIds = GetStringForInQuery(_orgLongIds);
        }
    }
}
