/*
 * Runs the data layer's insert, read, update, delete, batch-insert, join, raw-SQL and transaction
 * calls against the "Database" collection's PostgreSQL database, with one FendevikDB connection
 * per test. An insert hands back no id, so each test stamps its rows with a tick value from
 * NewTicks. It then finds them again by DateAdd, or by a name built from the ticks, before
 * asserting on ids the database assigned. The tests share one database, so every query and cleanup
 * is scoped to the test's own ticks or ids rather than to whole tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLToolkit.Data.Linq;
using SolroNor.Data;
using Xunit;

namespace SolroNor.Tests
{
	/// <summary>FendevikDB (BLToolkit names over linq2db) on a fresh PostgreSQL database built from the wizard's script.</summary>
	[Collection("Database")]
	public class DataLayerTests
	{
		/// <summary>
		/// Comes from the collection fixture; here it is used only for a raw SQL count that
		/// bypasses FendevikDB's value mapping.
		/// </summary>
		readonly TestDatabase _database;

		public DataLayerTests(TestDatabase database)
		{
			_database = database;
		}

		/// <summary>A unique tick value that the tests use to find their rows again, as the program finds new rows by DateAdd.</summary>
		static long NewTicks()
		{
			// The Guid's hash, which may be negative, shifts the clock ticks so that two tests
			// started in the same tick are unlikely to share a value.
			return DateTime.Now.Ticks + Guid.NewGuid().GetHashCode();
		}

		[Fact]
		public void Controller_InsertGetsDatabaseId_UpdateAndDeleteByKey()
		{
			var ticks = NewTicks();
			using (var db = new FendevikDB())
			{
				db.Insert(new DbController { Description = "АЗС", DateAdd = ticks });
				// As ControllerDAManager: the id comes from the database; the row is read back by DateAdd.
				var controller = db.Controllers.First(c => c.DateAdd == ticks);
				// 0 is the default Id of an unsaved entity, so a non-zero value shows the database
				// assigned one.
				Assert.NotEqual(0, controller.Id);

				// Appending the id makes the expected text specific to this row, e.g. "АЗС 42" for
				// id 42.
				controller.Description += " " + controller.Id;
				db.Update(controller);
				Assert.Equal("АЗС " + controller.Id, db.Controllers.First(c => c.Id == controller.Id).Description);

				// Update and Delete locate the row by its key, so afterwards the count by that id
				// must be 0.
				db.Delete(controller);
				Assert.Equal(0, db.Controllers.Count(c => c.Id == controller.Id));
			}
		}

		[Fact]
		public void UserLimits_BatchInsert_JoinedToTheirUser()
		{
			var ticks = NewTicks();
			using (var db = new FendevikDB())
			{
				db.Insert(new DbUsers { FullName = "Иванов Иван", ShortName = "Иванов", DateAdd = ticks });
				var user = db.Users.First(u => u.DateAdd == ticks);
				var limits = new List<DbFendevikDbUsersLimit2>
				{
					new DbFendevikDbUsersLimit2 { IdUser = user.Id, LimitMonth = 300 },
					new DbFendevikDbUsersLimit2 { IdUser = user.Id, LimitMonth = 100 },
				};
				// Passed as IEnumerable so the call takes the sequence form and inserts each limit
				// as its own row, not the List as one object.
				db.Insert(limits.AsEnumerable());

				// The join through Users limits the result to this test's user, and ordering by
				// LimitMonth turns the insert order 300, 100 into 100, 300.
				var months = (from l in db.UsersLimit2
							  join u in db.Users on l.IdUser equals u.Id
							  where u.DateAdd == ticks
							  orderby l.LimitMonth
							  select l.LimitMonth).ToList();
				// The cast to decimal lets the comparison hold whatever numeric type LimitMonth
				// has.
				Assert.Equal(new decimal[] { 100, 300 }, months.Select(m => (decimal)m));
			}
		}

		[Fact]
		public void OrganisationDelete_DetachesCarsAndMarksUsers_AsFormOrgsDoes()
		{
			var ticks = NewTicks();
			using (var db = new FendevikDB())
			{
				db.Insert(new FendevikDbOrganizations { Name = "ООО Ромашка", ShortName = "Ромашка", DateAdd = ticks });
				var org = db.Organizations.First(o => o.DateAdd == ticks);
				db.Insert(new FendevikDbCars { Number = "А001АА", Model = "КАМАЗ", IdOrg = org.Id, DateAdd = ticks });
				// The user starts with IsDeleted = 1 so that the later update to 0 can be seen.
				db.Insert(new DbUsers { FullName = "Петров", ShortName = "Петров", IdOrg = org.Id, IsDeleted = 1, DateAdd = ticks });

				// Cars are detached through raw SQL with a named parameter and users through a
				// LINQ Set/Update, so both paths are exercised.
				db.SetCommand("update cars set id_org=0 where id_org=@id", db.Parameter("@id", org.Id)).ExecuteNonQuery();
				db.Users.Where(user => user.IdOrg == org.Id).Set(user => user.IsDeleted, 0).Update();

				Assert.Equal(0, db.Cars.First(c => c.DateAdd == ticks).IdOrg);
				Assert.Equal(0, db.Users.First(u => u.IdOrg == org.Id).IsDeleted);

				// Cleanup removes the user and car rows by the same keys that were used to find
				// them.
				db.Users.Where(u => u.IdOrg == org.Id).Delete();
				db.Cars.Delete(c => c.DateAdd == ticks);
				Assert.False(db.Users.Any(u => u.IdOrg == org.Id));
				Assert.Equal(0, db.Cars.Count(c => c.DateAdd == ticks));
			}
		}

		[Fact]
		public void Fillings_NoCarIsStoredAsNull_AndSelectedByIdList()
		{
			var ticks = NewTicks();
			using (var db = new FendevikDB())
			{
				db.Insert(new DbController { Description = "ТРК", DateAdd = ticks });
				db.Insert(new DbUsers { FullName = "Сидоров", ShortName = "Сидоров", DateAdd = ticks });
				// FuelsType rows are found by ShortName, so the ticks go into the name to keep it
				// unique to this test.
				db.Insert(new DbFuelsType { ShortName = "ДТ" + ticks, LongName = "Дизельное топливо" });
				var controller = db.Controllers.First(c => c.DateAdd == ticks);
				var user = db.Users.First(u => u.DateAdd == ticks);
				var fuel = db.FuelsType.First(f => f.ShortName == "ДТ" + ticks);
				// The fillings get DateFilling values ticks+1 to ticks+3 and Litre values 10, 20
				// and 30, so ordering by DateFilling restores the insert order.
				var fillings = Enumerable.Range(1, 3)
					.Select(i => new DbFillings { IdController = controller.Id, IdUser = user.Id, IdFuel = fuel.Id, IdCar = 0, DateFilling = ticks + i, Litre = 10 * i })
					.ToList();
				db.Insert(fillings.AsEnumerable());

				// NullValue(0L): "no car" is NULL in the database (id_car references cars) and 0 again when read.
				Assert.Equal(3L, _database.Scalar("select count(*) from fillings where id_car is null and id_controller=@id", controller.Id));
				var stored = db.Fillings.Where(f => f.IdController == controller.Id).OrderBy(f => f.DateFilling).ToList();
				Assert.All(stored, f => Assert.Equal(0L, f.IdCar));
				// This takes the first and third fillings, 10 + 30 = 40 litres; Contains over the
				// list becomes an IN condition on the ids.
				var ids = new List<long> { stored[0].Id, stored[2].Id };
				Assert.Equal(40.0, db.Fillings.Where(f => ids.Contains(f.Id)).Sum(f => f.Litre));
			}
		}

		[Fact]
		public void Version_IsReadFromTheDataSchema()
		{
			// The version table is expected to hold the schema name "fendevik" in its first row.
			using (var db = new FendevikDB())
				Assert.Equal("fendevik", db.Version.First().Name);
		}

		[Fact]
		public void RollbackTransaction_UndoesInsert_AndWithoutTransactionDoesNothing()
		{
			var ticks = NewTicks();
			using (var db = new FendevikDB())
			{
				// The program's catch blocks roll back connections that never began a transaction.
				db.RollbackTransaction();

				// Inside the transaction the same connection already sees the new organisation;
				// after the rollback it is gone.
				db.BeginTransaction();
				db.Insert(new FendevikDbOrganizations { Name = "Откат", ShortName = "Откат", DateAdd = ticks });
				Assert.Equal(1, db.Organizations.Count(o => o.DateAdd == ticks));
				db.RollbackTransaction();
				Assert.Equal(0, db.Organizations.Count(o => o.DateAdd == ticks));
			}
		}
	}
}
