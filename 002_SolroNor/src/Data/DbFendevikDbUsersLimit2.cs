using System;
using BLToolkit.Mapping;
using BLToolkit.DataAccess;
using System.ComponentModel;
using SolroNor;

namespace SolroNor.Data
{
    /// <summary>
    /// Row of the users_limit2 table holding one user's computed limit remainders. Dates are stored
    /// as DateTime ticks, and each has a display string kept in step by the property setters.
    /// </summary>
    [TableName("users_limit2")]
    public class DbFendevikDbUsersLimit2
    {
		/// <summary>
		/// Содержит дату последнего чтения в ticks
		/// </summary>
		protected long _dateRead;
		/// <summary>
		/// Содержит дату последней заправки в ticks
		/// </summary>
		protected long _dateLastFilling;
        /// <summary>
        /// Показывает состояние лимита, частично вычитывался ли на контроллер
        /// </summary>
        [MapField("limit_changed"), NotNull]
        public long LimitChanged;
        /// <summary>
        /// ТипЛимита. 0 - месячный лимит, 1 - одноразовый лимит
        /// </summary>
        [MapField("type_limit"), NotNull]
        public int TypeLimit;
		[MapField("absolut_limit"), NotNull]
		public decimal AbsolutLimit;

		/// <summary>
		/// The date properties are assigned through their setters here, so the display strings end
		/// up as the "NotKnown" text and not the empty string set just before.
		/// </summary>
		public DbFendevikDbUsersLimit2()
        {
			LimitMonth = 0;
			LimitDay = 0;
            DateLastFillingString = string.Empty;
			DateLastFilling = 0;
			DateReadString = string.Empty;
			DateRead = 0;
			this.LimitChanged = 0;
			this.TypeLimit = 0;
			AbsolutLimit = 0;
        }

        #region Field

        /// <summary>
        /// ID в таблице USERS_LIMIT2
        /// </summary>
        [MapField("id"), PrimaryKey, NonUpdatable]
        [DisplayName("ID")]
        public Int64 Id { get; set; }

        /// <summary>
        /// ID пользователя, для которого устанавливается лимит
        /// </summary>
        [MapField("id_user"), NotNull]
        [DisplayName("ID_USER")]
		public Int64 IdUser { get; set; }

        /// <summary>
        /// Лимит на заправки в текущем месяце
        /// </summary>
        [MapField("limit_month"), NotNull]
        [DisplayName("Остаток лимита (месяц)")]
        public decimal LimitMonth { get; set; }

        /// <summary>
        /// Лимит на заправки в текущем дне
        /// </summary>
        [MapField("limit_day"), NotNull]
        [DisplayName("Остаток лимита (день)")]
        public decimal LimitDay { get; set; }

        /// <summary>
        /// Дата и время последней заправки
        /// </summary>
		[MapIgnore]
		[DisplayName("Дата последней заправки")]
		public string DateLastFillingString { get; set; }

        /// <summary>
        /// Дата и время чтения из БД
        /// </summary>
		[MapIgnore]
        [DisplayName("Дата чтения")]
        public string DateReadString { get; set; }

		/// <summary>
		/// Setting this property also rewrites DateLastFillingString. Writing _dateLastFilling
		/// directly would leave the display text stale.
		/// </summary>
		[MapField("date_last_filling"), NotNull]
		public long DateLastFilling {
			get {
				return _dateLastFilling;
			}
			set {
				_dateLastFilling = value;
				UpdateDateLastFillingString(_dateLastFilling);
			}
		}

		/// <summary>
		/// Данные последнего чтения
		/// </summary>
		[MapField("date_read"), NotNull]
		public long DateRead {
			get {
				return _dateRead;
			}
			// Setting this property also rewrites DateReadString, so the ticks value and its text
			// always change together.
			set {
				_dateRead = value;
				UpdateDateReadString(_dateRead);
			}
		}

		/// <summary>
		///  Записывает в текстовое поле пользователю последню дату заправки.
		/// </summary>
		/// <param name="newDate">дата последней заправки в ticks</param>
		private void UpdateDateLastFillingString(long newDate)
		{

			// Both zero and the ticks of 1 January 2014 count as an unknown filling date, so
			// either value shows the "NotKnown" text instead of a date.
			if ((newDate == 0) || (newDate == (new DateTime(2014, 1, 1).Ticks)))
			{
				//если дата последней заправки на первого января 2014, то считаем что дата не известна.
				//если дата последней равна 0, то считаем что дата не известна.
				DateLastFillingString = LocStrings.Get("NotKnown");
			}
			else {
				var newDat = new DateTime(newDate);
				DateLastFillingString = newDat.ToShortDateString();
			}
		}

		 /// <summary>
		///  Записывает в текстовое поле пользователю последню дату чтения с контроллера лимитов
		/// </summary>
		/// <param name="newDate">дата последней записи лимита в контроллер</param>
		private void UpdateDateReadString(long newDate)
		{
			// Only zero counts as unknown here. Unlike the filling date, no fixed date is treated
			// as a placeholder.
			if (newDate == 0)
			{
				DateReadString = LocStrings.Get("NotKnown");
			}
			else {
			    DateTime dateWhithOutMills = new DateTime(newDate);
			    // The read date shows the time of day as well as the date, while the filling date
			    // shows only the date.
			    DateReadString = dateWhithOutMills.ToShortDateString() + " " + dateWhithOutMills.ToLongTimeString();
			}
		}

        #endregion

    }
}
