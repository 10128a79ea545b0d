/*
 * Holds one vehicle's daily and monthly fuel filled, balance and limit figures, with DisplayName
 * captions for bound columns. The two dates are kept as DateTime tick counts, and setting
 * DateLastFilling or DateRead rewrites the matching string property, so assign the long properties
 * rather than the strings. A tick value of 0 becomes the text "неизвестно" instead of a date.
 */
using System;
using System.ComponentModel;

namespace SolroNor.Data
{
	public class CarsLimitsView
	{
		/// <summary>
		/// Tick counts; 0 means the date is not known.
		/// </summary>
		protected long _dateRead;
		protected long _dateLastFilling;

		/// <summary>
		/// Номер машины
		/// </summary>
		[DisplayName("Номер ТС")]
		public string Number { get; set; }

		[DisplayName("Заправлено за сутки")]
		public decimal DayFilling { get; set; }

		/// <summary>
		/// Остаток (для дня)
		/// </summary>
		[DisplayName("Остаток (сутки)")]
		public decimal DayFillingBalance { get; set; }

		[DisplayName("Лимит (сутки)")]
		public decimal DayLimit { get; set; }

		[DisplayName("Заправлено за месяц")]
		public decimal MonthFilling { get; set; }

		/// <summary>
		/// Остаток (для месяца)
		/// </summary>
		[DisplayName("Остаток (месяц)")]
		public decimal MonthFillingBalance { get; set; }

		[DisplayName("Лимит (месяц)")]
		public decimal MonthLimit { get; set; }

		/// <summary>
		/// Дата последней заправки
		/// </summary>
		[DisplayName("Дата последней заправки")]
		public string DateLastFillingString { get; set; }

		/// <summary>
		/// Дата чтения
		/// </summary>
		[DisplayName("Дата чтения")]
		public string DateReadString { get; set; }

		/// <summary>
		/// Assigning this also refreshes DateLastFillingString, whereas writing that string
		/// directly does not change the stored ticks.
		/// </summary>
		public long DateLastFilling {
			get => _dateLastFilling;
			set
			{
				_dateLastFilling = value;
				UpdateDateLastFillingString(_dateLastFilling);
			}
		}

		public long DateRead {
			get => _dateRead;
			set {
				_dateRead = value;
				UpdateDateReadString(_dateRead);
			}
		}

		private void UpdateDateLastFillingString(long newDate)
		{
			if (newDate == 0)
			{
				DateLastFillingString = "неизвестно";
				return;
			}
			// new DateTime throws for negative ticks or ticks past DateTime.MaxValue.
			var dt = new DateTime(newDate);
			DateLastFillingString = $"{dt.ToShortDateString()}";
		}

		private void UpdateDateReadString(long newDate)
		{
			if (newDate == 0)
			{
				DateReadString = "неизвестно";
				return;
			}
			var dt = new DateTime(newDate);
			// Read dates show date and time, but last-filling dates show only the date.
			DateReadString = $"{dt.ToShortDateString()} {dt.ToLongTimeString()}";
		}
	}
}
