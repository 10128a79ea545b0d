/*
 * Recomputes the stored per-user and per-car limit records from aggregated fillings. Each
 * recalculation takes the current day and month bounds. It loads the day, month and absolute
 * fillings lists and all existing limit rows once. It then builds one new limit record per user or
 * car according to its TypeLimit. InsertUpdate decides by key whether a record is inserted or
 * updated, reusing the stored row's Id, and flags linked controller rows with NeedWrite when the
 * day or month value changed. New and changed records are then written in two batches on the outer
 * connection.
 */
using BLToolkit.Data.Linq;
using System;
using System.Linq;
using System.Diagnostics;
using System.Threading.Tasks;
using NLog;
using System.Collections.Generic;

namespace SolroNor.Data
{
	/// <summary>
	///Соадержит набор методов для обработки данных лимитов
	/// </summary>
	public partial class DbFendevikDbUsersLimit2Utils
	{
	    /// <summary>
	    /// Получает даты интервала дня
	    /// </summary>
	    /// <param name="DayStart">Дата начала суток</param>
	    /// <param name="DayEnd">Дата конца суток</param>
	    public static void PeiodDay(out DateTime DayStart, out DateTime DayEnd) {
	        // Both bounds use local time and whole seconds, so the day runs from 00:00:00 to
	        // 23:59:59 of today.
	        DateTime dateNow = DateTime.Now;

	        DayStart = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day, 0, 0, 0);
	        DayEnd = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day, 23, 59, 59);
	    }

	    /// <summary>
	    /// Получает даты месяца
	    /// </summary>
	    /// <param name="MonthStart">Дата начала месяца</param>
	    /// <param name="MonthEnd">Дата конца месяца</param>
	    public static void PeriodMonth(out DateTime MonthStart, out DateTime MonthEnd) {
	        DateTime dateNow = DateTime.Now;

	        MonthStart = new DateTime(dateNow.Year, dateNow.Month, 1, 0, 0, 0);
	        // DaysInMonth gives the last day, so in a 30-day month MonthEnd is day 30 at 23:59:59,
	        // and a leap February ends on day 29.
	        MonthEnd = new DateTime(dateNow.Year, dateNow.Month, DateTime.DaysInMonth(dateNow.Year, dateNow.Month), 23, 59, 59);
	    }



		/// <summary>
		///Производим перерасчет лимитов пользователей.
		/// </summary>
		public bool RecalcLimitsUser()
		{
			var isCompleted = false;
			Stopwatch stopWatchRecalcLimits = new Stopwatch();
			stopWatchRecalcLimits.Start();
			// This connection reads the source lists up front and is also used inside the task for
			// the final batch insert and update, so it must stay open until the task ends.
			using (var _db = new FendevikDB()) {
				try {
					Stopwatch sw = new Stopwatch();
					sw.Start();

				    // Only users whose IsDeleted equals 1 get a limit record built.
				    List<DbUsers> listUser = _db.Users.Where(c => c.IsDeleted == 1).ToList();

					DateTime dayStart;
					DateTime dayEnd;
					PeiodDay(out dayStart, out dayEnd);

					DateTime monthStart;
					DateTime monthEnd;
					PeriodMonth(out monthStart, out monthEnd);

					Task task = null;
					// The three lists are computed once here and shared by every iteration;
					// CalcDayLimit, CalcMonthLimit and CalcAbsolutLimit find a user's row in them
					// by UserID.
					var ListDayLimits = DayLimitsUser(_db, dayStart, dayEnd);
					var ListMonthLimits = MonthLimitsUser(_db, monthStart, monthEnd);
					var ListAbsolutLimits = AbsolutLimitsUser(_db);

					// All stored limit rows are loaded once, so InsertUpdate can match by IdUser
					// in memory instead of querying per user.
					List<DbFendevikDbUsersLimit2> listLimitDb = _db.UsersLimit2.Select(l => l).ToList();

					// The work runs on a task, but the method waits for it below, so the call
					// still blocks until all limits are written.
					task = Task.Factory.StartNew(() => {
						List<DbFendevikDbUsersLimit2> listUserLimit2Add = new List<DbFendevikDbUsersLimit2>();
						List<DbFendevikDbUsersLimit2> listUserLimit2Update = new List<DbFendevikDbUsersLimit2>();
					
						foreach (var user in listUser) {
							// Each user gets its own connection. InsertUpdate uses it to update
							// that user's controller rows right away, while the limit records
							// themselves are only collected here.
							using (var db2 = new FendevikDB()) {
	
								DbFendevikDbUsersLimit2 tmpUserLimit = new DbFendevikDbUsersLimit2();
								var isAdd = false;

								// Types 0 and 2 take the day and month sums, and type 1 takes the
								// absolute sum. Any other value leaves the default record with
								// zero limits and IdUser 0, which still goes through InsertUpdate
								// and gets saved.
								switch (user.TypeLimit) {
								case 0:
									tmpUserLimit = CreatetmpUserLimit(db2, user, ListDayLimits, ListMonthLimits);
									break;
								case 2:
									tmpUserLimit = CreatetmpUserLimit(db2, user, ListDayLimits, ListMonthLimits);
									break;
								case 1:
									tmpUserLimit = CreatetmpUserLimit(db2, user, ListAbsolutLimits);
									break;
								default:
								    break;
								}
		
								InsertUpdate(db2, listLimitDb, user.Id, ref tmpUserLimit, out isAdd);
		
								// Если записи нет в базе, то добавляем. Если есть, то обновляем.
								if (isAdd) {
									listUserLimit2Add.Add(tmpUserLimit);
								} else {
									listUserLimit2Update.Add(tmpUserLimit);
								}
							}
						}
					
						// Inserts run before updates, and each list goes through the outer
						// connection in one batch after the loop.
						_db.Insert(listUserLimit2Add.AsEnumerable());
						_db.Update(listUserLimit2Update.AsEnumerable());
						});
					if (task != null) {
						// Waiting here keeps _db from being disposed while the task still uses it.
						// An exception inside the task arrives as an AggregateException and
						// reaches the catch below.
						task.Wait();
					}
					sw.Stop();
					isCompleted = true;
					stopWatchRecalcLimits.Restart();
				} catch (Exception ex) {
					// The error is logged and rethrown, so the method returns true on success and
					// never returns false from these paths.
					_db.RollbackTransaction();
					var message = "Ошибка при обновлении лимитов.\r\n" + ex.Message;
					FormMain._logger.Error(ex, message);
					throw ex;
				}
			}
			return isCompleted;
		}

		/// <summary>
		///Производим перерасчет лимитов автомобилей.
		/// </summary>
		public bool RecalcLimitsCar()
		{
			var isCompleted = false;
		
			using (var baseDB = new FendevikDB()) {
				try {
					// Unlike the user pass, cars are selected by IsDeleted not equal to 0. One
					// connection serves every car, including the controller updates in
					// InsertUpdate.
					List<FendevikDbCars> listCar = baseDB.Cars.Where(c => c.IsDeleted != 0).ToList();

					DateTime dayStart;
					DateTime dayEnd;
					PeiodDay(out dayStart, out dayEnd);

					DateTime monthStart;
					DateTime monthEnd;
					PeriodMonth(out monthStart, out monthEnd);

					Task taskCar = null;
					List<FendevikDbCarsLimit2> listLimitDb = baseDB.CarsLimit2.Select(l => l).ToList();

					var ListDayLimits = DayLimitsCar(baseDB, dayStart, dayEnd);
					var ListMonthLimits = MonthLimitsCar(baseDB, monthStart, monthEnd);
					var ListAbsolutLimits = AbsolutLimitsCar(baseDB);

					taskCar = Task.Factory.StartNew(() => {
						List<FendevikDbCarsLimit2> listCarLimit2Add = new List<FendevikDbCarsLimit2>();
						List<FendevikDbCarsLimit2> listCarLimit2Update = new List<FendevikDbCarsLimit2>();
						foreach (var car in listCar) {

							var isAddCar = false;

							FendevikDbCarsLimit2 carLimit2 = new FendevikDbCarsLimit2();

							// Same type dispatch as for users; an unmatched type keeps a zeroed
							// record with IdCar 0.
							switch (car.TypeLimit) {
								case 0:
									carLimit2 = CreatetmpCarLimit(baseDB, car, ListDayLimits, ListMonthLimits);
									break;
								case 2:
									carLimit2 = CreatetmpCarLimit(baseDB, car, ListDayLimits, ListMonthLimits);
									break;
								case 1:
									carLimit2 = CreatetmpCarLimit(baseDB, car, ListAbsolutLimits);
									break;
								default:
								    break;
							}

							InsertUpdate(baseDB, listLimitDb, car.Id, ref carLimit2, out isAddCar);

						
							// Если записи нет в базе, то добавляем. Если есть, то обновляем.
							if (isAddCar) {
								listCarLimit2Add.Add(carLimit2);
							} else {
								listCarLimit2Update.Add(carLimit2);
							}
						}

						baseDB.Insert(listCarLimit2Add.AsEnumerable());
						baseDB.Update(listCarLimit2Update.AsEnumerable());
					});
					if (taskCar != null) {
						// Waiting keeps baseDB alive for the task's batch writes and surfaces task
						// exceptions to the catch.
						taskCar.Wait();
					}
					isCompleted = true;
				} catch (Exception ex) {
					baseDB.RollbackTransaction();
					var message = "Ошибка при обновлении лимитов.\r\n" + ex.Message;
					FormMain._logger.Error(ex, message);
					throw ex;
				}
			}
			return isCompleted;
		}

        private long GetIDLimit(FendevikDB _db) {
            // Counts the stored user limit rows and adds one, so with 5 rows it returns 6.
            return _db.UsersLimit2.Count() + 1;
        }

		#region CalcLimitDay


		/// <summary>
		/// Returns the day fillings sum found for KeyID. It is forced to 0 for type 2 or when
		/// DayLimit is 0, and it is 0 when no row matches. With SumFillings 35.5, type 0 and
		/// DayLimit 100 the result is 35.5; with type 2 it is 0.
		/// </summary>
		private decimal CalcDayLimit(List<DbFendevikDbUsersLimit2Querys> ListDayLimits, long KeyID, long DayLimit, int typeLimit)
		{
			var item = ListDayLimits.Where(c => c.UserID == KeyID).FirstOrDefault();

			if (item != null) {
				var sum = item.SumFillings;
				if ((typeLimit == 2) || (DayLimit == 0)) {
					//Если лимит неограничен или это оперативный лимит, то показываем что лимит исчерпан
					sum = 0;
				}
				return sum;
			}			
			return 0;
		}

		/// <summary>
		/// Car version of the same rule, matching on CarID.
		/// </summary>
		private decimal CalcDayLimit(List<DbFendevikDbCarsLimit2Querys> ListDayLimits, long KeyID, long DayLimit, int typeLimit)
		{

			var item = ListDayLimits.Where(c => c.CarID == KeyID).FirstOrDefault();

			if (item != null) {
				var sum = item.SumFillings;
				if ((typeLimit == 2) || (DayLimit == 0)) {
					//Если лимит неограничен или это оперативный лимит, то показываем что лимит исчерпан
					sum = 0;
				}
				return sum;
			}
			return 0;
		}

		#endregion

		#region CalcLimitMonth

		/// <summary>
		/// Month variant of the day rule: it returns the sum of the month row, or 0 for type 2, for
		/// MonthLimit 0, or when the user has no row.
		/// </summary>
		private decimal CalcMonthLimit(List<DbFendevikDbUsersLimit2Querys> ListMonthLimits, long KeyID, long MonthLimit, int typeLimit)
		{

			var item = ListMonthLimits.Where(c => c.UserID == KeyID).FirstOrDefault();

			if (item != null) {
				var sum = item.SumFillings;
				if ((typeLimit == 2) || (MonthLimit == 0)) {
					//Если лимит неограничен или это оперативный лимит, то показываем что лимит исчерпан
					sum = 0;
				}
				return sum;
			}
			return 0;
		}

		/// <summary>
		/// Car month variant, matched on CarID.
		/// </summary>
		private decimal CalcMonthLimit(List<DbFendevikDbCarsLimit2Querys> ListMonthLimits, long KeyID, long MonthLimit, int typeLimit)
		{

			var item = ListMonthLimits.Where(c => c.CarID == KeyID).FirstOrDefault();

			if (item != null) {
				var sum = item.SumFillings;
				if ((typeLimit == 2) || (MonthLimit == 0)) {
					//Если лимит неограничен или это оперативный лимит, то показываем что лимит исчерпан
					sum = 0;
				}
				return sum;
			}
			return 0;
		}

		#endregion

		#region CalcLimitAbsolut

		/// <summary>
		/// Selects SumFillings of the first row for KeyID. With no row, FirstOrDefault on decimal
		/// gives 0, so the result is the sum or 0. MonthLimit does not affect the result.
		/// </summary>
		private decimal CalcAbsolutLimit(List<DbFendevikDbUsersLimit2Querys> ListAbsolutLimits, long KeyID, long MonthLimit)
		{
			var item = ListAbsolutLimits.Where(u => u.UserID == KeyID).Select(u => u.SumFillings).FirstOrDefault();
			if (item == 0) {
				return 0;
			}
			return item;
		}

		/// <summary>
		/// Same lookup for cars by CarID.
		/// </summary>
		private decimal CalcAbsolutLimit(List<DbFendevikDbCarsLimit2Querys> ListAbsolutLimits, long KeyID, long MonthLimit)
		{
			var item = ListAbsolutLimits.Where(u => u.CarID == KeyID).Select(u => u.SumFillings).FirstOrDefault();
			if (item == 0) {
				return 0;
			}
			return item;
		}

		#endregion

		#region InsertUpdate

		/// <summary>
		/// Вставляем или обновляем лимит пользователя
		/// </summary>
		private void InsertUpdate(FendevikDB _db, List<DbFendevikDbUsersLimit2> listuserLimit2, long id, ref DbFendevikDbUsersLimit2 lim, out bool isAdd)
		{

			// A match makes the record an update: copying the stored Id into lim lets the batch
			// Update target that row. Without a match, lim's Id stays unset and the record is
			// inserted.
			var user = listuserLimit2.Where(c => c.IdUser == id).FirstOrDefault();
			if (user == null) {
				isAdd = true;
			} else {
				lim.Id = user.Id;
				isAdd = false;
			}

			//Обновляем контроллеры, чтобы они вычитали лимиты.
			if (user != null) {
				// Only a change of the day or month value against the stored row flags
				// controllers. New records and changes to other fields flag none.
				if ((lim.LimitDay != user.LimitDay) || (lim.LimitMonth != user.LimitMonth)) {
					// Every controller link of this user gets NeedWrite 1 and is written at once
					// through the given connection, not in the final batch.
					List<DbControllerUsers> listControllerUsers = _db.ControllerUsers.Where(c => c.IdUser == id).ToList();

					for (int i = 0; i < listControllerUsers.Count; i++) {
						listControllerUsers[i].NeedWrite = 1;
					}
					_db.Update(listControllerUsers.AsEnumerable());
				}
			}
		}

		/// <summary>
		/// Вставляем или обновляем лимит автомобиля
		/// </summary>
		private void InsertUpdate(FendevikDB _db, List<FendevikDbCarsLimit2> listcarLimit2, long id, ref FendevikDbCarsLimit2 carLimit2, out bool isAdd)
		{
			// Matches by IdCar; the rest follows the user version, flagging ControllerCars rows
			// for the car.
			var limit = listcarLimit2.Where(x => x.IdCar == id).FirstOrDefault();

			if (limit == null) {
				isAdd = true;
			} else {
				carLimit2.Id = limit.Id;
				isAdd = false;
			}

			if (limit != null) {
				if ((carLimit2.LimitDay != limit.LimitDay) || (carLimit2.LimitMonth != limit.LimitMonth)) {
					List<FendevikDbControllerCars> listControllerCars = _db.ControllerCars.Where(c => c.IdCar == id).ToList();

					for (int i = 0; i < listControllerCars.Count; i++) {
						listControllerCars[i].NeedWrite = 1;
					}

					_db.Update(listControllerCars.AsEnumerable());
				}
			}
		}

		#endregion

		#region CreatetmpUser

		/// <summary>
		/// Пересчитывает остатки лимитов пользователя
		/// </summary>
		private DbFendevikDbUsersLimit2 CreatetmpUserLimit(FendevikDB _db2, DbUsers user, List<DbFendevikDbUsersLimit2Querys> ListAbsolutLimits)
		{
			var limit = new DbFendevikDbUsersLimit2();

			// The one absolute sum fills day, month and AbsolutLimit alike, so a sum of 120 makes
			// all three 120.
			var sum = CalcAbsolutLimit(ListAbsolutLimits, user.Id, user.MonthLimit);
			limit.IdUser = user.Id;
			limit.LimitChanged = 0;
			limit.LimitDay = sum;
			limit.LimitMonth = sum;
			limit.TypeLimit = user.TypeLimit;
			limit.AbsolutLimit = sum;
			// No filling time is taken from the lists here; both dates are the current time in
			// ticks.
			limit.DateLastFilling = DateTime.Now.Ticks;
			limit.DateRead = DateTime.Now.Ticks;

			return limit;
		}

		/// <summary>
		/// Пересчитывает остатки лимитов автомобиля
		/// </summary>
		private FendevikDbCarsLimit2 CreatetmpCarLimit(FendevikDB _db2, FendevikDbCars car, List<DbFendevikDbCarsLimit2Querys> ListAbsolutLimits)
		{
			var limit = new FendevikDbCarsLimit2();

			// Car absolute record built the same way, keyed by IdCar.
			var sum = CalcAbsolutLimit(ListAbsolutLimits, car.Id, car.MonthLimit);
			limit.IdCar = car.Id;
			limit.LimitChanged = 0;
			limit.LimitDay = sum;
			limit.LimitMonth = sum;
			limit.TypeLimit = car.TypeLimit;
			limit.AbsolutLimit = sum;
			limit.DateLastFilling = DateTime.Now.Ticks;
			limit.DateRead = DateTime.Now.Ticks;

			return limit;
		}
		#endregion

		#region CreatetmpUser

		/// <summary>
		/// Пересчитывает остатки лимитов пользователя
		/// </summary>
		private DbFendevikDbUsersLimit2 CreatetmpUserLimit(FendevikDB _db2, DbUsers user, List<DbFendevikDbUsersLimit2Querys> ListDayLimits, List<DbFendevikDbUsersLimit2Querys> ListMonthLimits)
		{
			var limit = new DbFendevikDbUsersLimit2();
			limit.IdUser = user.Id;
			limit.LimitChanged = 0;
			limit.LimitDay = CalcDayLimit(ListDayLimits, user.Id, user.DayLimit, user.TypeLimit);
			limit.LimitMonth = CalcMonthLimit(ListMonthLimits, user.Id, user.MonthLimit, user.TypeLimit);
			limit.TypeLimit = user.TypeLimit;
			// AbsolutLimit is copied from the user as it stands rather than computed.
			limit.AbsolutLimit = user.AbsolutLimit;
			// The last filling time comes from the user's month row. With no row,
			// GetTimeEndFilling gives 0, which the record's setter shows as not known.
			limit.DateLastFilling = GetTimeEndFilling(
				ListMonthLimits.Where(c => c.UserID == user.Id).FirstOrDefault());
			limit.DateRead = DateTime.Now.Ticks;

			return limit;
		}

		/// <summary>
		/// Пересчитывает остатки лимитов
		/// </summary>
		private FendevikDbCarsLimit2 CreatetmpCarLimit(FendevikDB _db2, FendevikDbCars car, List<DbFendevikDbCarsLimit2Querys> ListDayLimits, List<DbFendevikDbCarsLimit2Querys> ListMonthLimits)
		{
			var limit = new FendevikDbCarsLimit2();
			limit.IdCar = car.Id;
			limit.LimitChanged = 0;
			// Same day and month rules for the car, keyed by CarID.
			limit.LimitDay = CalcDayLimit(ListDayLimits, car.Id, car.DayLimit, car.TypeLimit);
			limit.LimitMonth = CalcMonthLimit(ListMonthLimits, car.Id, car.MonthLimit, car.TypeLimit);
			limit.TypeLimit = car.TypeLimit;
			limit.AbsolutLimit = car.AbsolutLimit;
			limit.DateLastFilling = GetTimeEndFilling(
				ListMonthLimits.Where(c => c.CarID == car.Id).FirstOrDefault());
			limit.DateRead = DateTime.Now.Ticks;

			return limit;
		}
		#endregion

		/// <summary>
		/// Returns the row's FillingDateTime, or 0 when no row was found.
		/// </summary>
		public long GetTimeEndFilling(DbFendevikDbCarsLimit2Querys q)
		{
			if (q == null) {
				return 0;
			} else {
				return q.FillingDateTime;
			}
		}

		/// <summary>
		/// User counterpart of the car overload, with the same 0 for a null row.
		/// </summary>
		public long GetTimeEndFilling(DbFendevikDbUsersLimit2Querys q)
		{
			if (q == null) {
				return 0;
			} else {
				return q.FillingDateTime;
			}
		}
	}
}
