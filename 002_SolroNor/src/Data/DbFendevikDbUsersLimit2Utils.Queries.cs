/*
 * Sums litres of fillings per user and per car. The date range is a day, a month or all time. Each
 * helper builds a query over db.Fillings, groups it in the database and finishes the result
 * objects in memory. Users or cars with no fillings in the range are not in the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolroNor.Data
{
	/// <summary>
	/// Запросы сумм заправок за период по пользователям и автомобилям для перерасчета лимитов.
	/// Дата заправки хранится в тиках; FillingDateTime — время последней заправки за период.
	/// </summary>
	public partial class DbFendevikDbUsersLimit2Utils
	{
		/// <summary>
		/// For example, two fillings of 20 and 35.5 litres by one user give SumFillings 55.5, and
		/// FillingDateTime is the larger of their tick values.
		/// </summary>
		private static List<DbFendevikDbUsersLimit2Querys> SumByUser(IQueryable<DbFillings> fillings)
		{
			return fillings.GroupBy(f => f.IdUser)
				.Select(g => new { UserID = g.Key, Sum = g.Sum(f => f.Litre), Last = g.Max(f => f.DateFilling) })
				.ToList()
				.Select(r => new DbFendevikDbUsersLimit2Querys { UserID = r.UserID, SumFillings = (decimal)r.Sum, FillingDateTime = r.Last })
				.ToList();
		}

		private static List<DbFendevikDbCarsLimit2Querys> SumByCar(IQueryable<DbFillings> fillings)
		{
			// Fillings with IdCar 0 have no car and are left out.
			return fillings.Where(f => f.IdCar != 0).GroupBy(f => f.IdCar)
				.Select(g => new { CarID = g.Key, Sum = g.Sum(f => f.Litre), Last = g.Max(f => f.DateFilling) })
				.ToList()
				.Select(r => new DbFendevikDbCarsLimit2Querys { CarID = r.CarID, SumFillings = (decimal)r.Sum, FillingDateTime = r.Last })
				.ToList();
		}

		private static IQueryable<DbFillings> InPeriod(FendevikDB db, DateTime start, DateTime end)
		{
			// Both bounds are inclusive and compared as ticks, the form in which DateFilling is
			// stored.
			long from = start.Ticks, to = end.Ticks;
			return db.Fillings.Where(f => f.DateFilling >= from && f.DateFilling <= to);
		}

		private List<DbFendevikDbUsersLimit2Querys> DayLimitsUser(FendevikDB db, DateTime dayStart, DateTime dayEnd)
		{
			return SumByUser(InPeriod(db, dayStart, dayEnd));
		}

		private List<DbFendevikDbUsersLimit2Querys> MonthLimitsUser(FendevikDB db, DateTime monthStart, DateTime monthEnd)
		{
			return SumByUser(InPeriod(db, monthStart, monthEnd));
		}

		/// <summary>
		/// Uses every filling, whatever its date.
		/// </summary>
		private List<DbFendevikDbUsersLimit2Querys> AbsolutLimitsUser(FendevikDB db)
		{
			return SumByUser(db.Fillings);
		}

		private List<DbFendevikDbCarsLimit2Querys> DayLimitsCar(FendevikDB db, DateTime dayStart, DateTime dayEnd)
		{
			return SumByCar(InPeriod(db, dayStart, dayEnd));
		}

		private List<DbFendevikDbCarsLimit2Querys> MonthLimitsCar(FendevikDB db, DateTime monthStart, DateTime monthEnd)
		{
			return SumByCar(InPeriod(db, monthStart, monthEnd));
		}

		private List<DbFendevikDbCarsLimit2Querys> AbsolutLimitsCar(FendevikDB db)
		{
			return SumByCar(db.Fillings);
		}
	}
}
