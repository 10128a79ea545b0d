/*
 * Builds a new SQLite database file with synthetic test data for the app. Any existing file is
 * deleted and the schema is recreated first. Then groups, controllers with one mechanical TRK row
 * each, cars, users, user-controller links, level meters and fillings are inserted. DoGenerateDB
 * registers the connection before any FendevikDB is opened, and it runs the steps in an order
 * where later steps read back rows written by earlier ones. Each step opens its own FendevikDB
 * contexts, and nothing is wrapped in a transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BLToolkit.Data;
using BLToolkit.Data.Linq;
using NLog;

namespace SolroNor.Data
{
	public class GenerateDB
	{
		/// <summary>
		/// Shared by every step to log "Start"/"Stop" markers around each bulk insert.
		/// </summary>
		private static Logger _logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Five controllers, with addresses 1 to 5; AddFilling also caps IdFuel at this value.
		/// </summary>
		private const int COUNT_CONTROLLER = 5;
		/// <summary>
		/// Gives 4 rows per controller in AddLevelMeters, so 5 × 4 = 20 level meters.
		/// </summary>
		private const int COUNT_LEVEL_METER_ON_CONTROLLER = 4;
		/// <summary>
		/// Two groups are created, matching the IdGroup values 1 and 2 that AddControllers assigns.
		/// </summary>
		private const int COUNT_CONTROLLER_GROUPS = 2;
		/// <summary>
		/// 130 cars, numbered 001 to 130 in AddAuto.
		/// </summary>
		private const int COUNT_AUTO = 130;
		/// <summary>
		/// 15 entries. AddAuto picks one at random per car, and AddFilling uses its length as the
		/// exclusive upper bound for IdCar.
		/// </summary>
		private readonly String[] LIST_CAR_MODEL ={
													"ГАЗ",
													"Lada",
													"Камаз",
													"ЗИЛ",
													"УАЗ",
													"АЗЛК",
													"ТагАЗ",
													"БелАЗ",
													"МАЗ",
													"Hansa",
													"Heinkel",
													"Horch",
													"Maybach",
													"MAN",
													"Mercedes-Benz"
												};
		/// <summary>
		/// 123 names; AddUsers gives the first three AdminController = 0, and AddFilling turns that
		/// into FillDosimeter = 1.
		/// </summary>
		private readonly String[] LIST_USERS = {
												   "Оператор001 Тест Тестович", //администраторы - начало
												   "Оператор002 Тест Тестович",
												   "Оператор003 Тест Тестович", //администраторы - конец
												   "Оператор004 Тест Тестович",
												   "Оператор005 Тест Тестович",
												   "Оператор006 Тест Тестович",
												   "Оператор007 Тест Тестович",
												   "Оператор008 Тест Тестович",
												   "Оператор009 Тест Тестович",
												   "Оператор010 Тест Тестович",
												   "Оператор011 Тест Тестович",
												   "Оператор012 Тест Тестович",
												   "Оператор013 Тест Тестович",
												   "Оператор014 Тест Тестович",
												   "Оператор015 Тест Тестович",
												   "Оператор016 Тест Тестович",
												   "Оператор017 Тест Тестович",
												   "Оператор018 Тест Тестович",
												   "Оператор019 Тест Тестович",
												   "Оператор020 Тест Тестович",
												   "Оператор021 Тест Тестович",
												   "Оператор022 Тест Тестович",
												   "Оператор023 Тест Тестович",
												   "Оператор024 Тест Тестович",
												   "Оператор025 Тест Тестович",
												   "Оператор026 Тест Тестович",
												   "Оператор027 Тест Тестович",
												   "Оператор028 Тест Тестович",
												   "Оператор029 Тест Тестович",
												   "Оператор030 Тест Тестович",
												   "Оператор031 Тест Тестович",
												   "Оператор032 Тест Тестович",
												   "Оператор033 Тест Тестович",
												   "Оператор034 Тест Тестович",
												   "Оператор035 Тест Тестович",
												   "Оператор036 Тест Тестович",
												   "Оператор037 Тест Тестович",
												   "Оператор038 Тест Тестович",
												   "Оператор039 Тест Тестович",
												   "Оператор040 Тест Тестович",
												   "Оператор041 Тест Тестович",
												   "Оператор042 Тест Тестович",
												   "Оператор043 Тест Тестович",
												   "Оператор044 Тест Тестович",
												   "Оператор045 Тест Тестович",
												   "Оператор046 Тест Тестович",
												   "Оператор047 Тест Тестович",
												   "Оператор048 Тест Тестович",
												   "Оператор049 Тест Тестович",
												   "Оператор050 Тест Тестович",
												   "Оператор051 Тест Тестович",
												   "Оператор052 Тест Тестович",
												   "Оператор053 Тест Тестович",
												   "Оператор054 Тест Тестович",
												   "Оператор055 Тест Тестович",
												   "Оператор056 Тест Тестович",
												   "Оператор057 Тест Тестович",
												   "Оператор058 Тест Тестович",
												   "Оператор059 Тест Тестович",
												   "Оператор060 Тест Тестович",
												   "Оператор061 Тест Тестович",
												   "Оператор062 Тест Тестович",
												   "Оператор063 Тест Тестович",
												   "Оператор064 Тест Тестович",
												   "Оператор065 Тест Тестович",
												   "Оператор066 Тест Тестович",
												   "Оператор067 Тест Тестович",
												   "Оператор068 Тест Тестович",
												   "Оператор069 Тест Тестович",
												   "Оператор070 Тест Тестович",
												   "Оператор071 Тест Тестович",
												   "Оператор072 Тест Тестович",
												   "Оператор073 Тест Тестович",
												   "Оператор074 Тест Тестович",
												   "Оператор075 Тест Тестович",
												   "Оператор076 Тест Тестович",
												   "Оператор077 Тест Тестович",
												   "Оператор078 Тест Тестович",
												   "Оператор079 Тест Тестович",
												   "Оператор080 Тест Тестович",
												   "Оператор081 Тест Тестович",
												   "Оператор082 Тест Тестович",
												   "Оператор083 Тест Тестович",
												   "Оператор084 Тест Тестович",
												   "Оператор085 Тест Тестович",
												   "Оператор086 Тест Тестович",
												   "Оператор087 Тест Тестович",
												   "Оператор088 Тест Тестович",
												   "Оператор089 Тест Тестович",
												   "Оператор090 Тест Тестович",
												   "Оператор091 Тест Тестович",
												   "Оператор092 Тест Тестович",
												   "Оператор093 Тест Тестович",
												   "Оператор094 Тест Тестович",
												   "Оператор095 Тест Тестович",
												   "Оператор096 Тест Тестович",
												   "Оператор097 Тест Тестович",
												   "Оператор098 Тест Тестович",
												   "Оператор099 Тест Тестович",
												   "Оператор100 Тест Тестович",
												   "Оператор101 Тест Тестович",
												   "Оператор102 Тест Тестович",
												   "Оператор103 Тест Тестович",
												   "Оператор104 Тест Тестович",
												   "Оператор105 Тест Тестович",
												   "Оператор106 Тест Тестович",
												   "Оператор107 Тест Тестович",
												   "Оператор108 Тест Тестович",
												   "Оператор109 Тест Тестович",
												   "Оператор110 Тест Тестович",
												   "Оператор111 Тест Тестович",
												   "Оператор112 Тест Тестович",
												   "Оператор113 Тест Тестович",
												   "Оператор114 Тест Тестович",
												   "Оператор115 Тест Тестович",
												   "Оператор116 Тест Тестович",
												   "Оператор117 Тест Тестович",
												   "Оператор118 Тест Тестович",
												   "Оператор119 Тест Тестович",
												   "Оператор120 Тест Тестович",
												   "Оператор121 Тест Тестович",
												   "Оператор122 Тест Тестович",
												   "Оператор123 Тест Тестович"
											   };

		/// <summary>
		/// Returns true only when the database was recreated and every insert step finished. On a
		/// failed step the rows already written stay in the file.
		/// </summary>
		public bool DoGenerateDB()
		{
			// Relative file name, resolved to a full path by DataBaseManager.
			String nameDB = "fendevik-azs2.db";
			// Stops before any connection is registered if the file could not be created;
			// CreateDataBase has already shown the error.
			if (!CreateDataBase(nameDB))
			{
				return false;
			}

			string		connectionString = DataBaseManager.CreateConnectionStringSQLite(nameDB);

			// Both registrations must come before any FendevikDB is constructed by the Add methods
			// below.
			FendevikDB.RegisterDataProviderSQLite();
			DbManager.AddConnectionString("SQLite", "Default", connectionString);

			bool result = false;

            // Order matters: controllers need groups, level meters, user links and fillings query
            // Controllers, and user links and fillings query Users.
            try
            {
                AddGroups();
				AddControllers();
				AddAuto();
				AddUsers();
				AddUsersOnController();
				AddLevelMeters();
				AddFilling();

				result = true;
            }
            catch (Exception e)
            {
                // The exception is only shown, not rethrown, so the caller sees just the false
                // result.
                MessageBox.Show(e.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				
            }

			return result;

		}

		/// <summary>
		/// Inserts COUNT_AUTO cars with a random model and limits that grow with the index.
		/// </summary>
		public void AddAuto()
		{
			_logger.Info("Start AddAuto ");
			using (var db = new FendevikDB())
			{
				// Random seeded by time; models differ between runs.
				var rnd = new Random();
				for (int i = 0; i < COUNT_AUTO; i++)
				{
					var card = new FendevikDbCars();
					// D3 pads the number to three digits, e.g. i = 4 gives "a 005 aa 58", and i =
					// 129 gives "a 130 aa 58".
					card.Number = String.Format("a {0:D3} aa 58", i + 1);
					card.Model = LIST_CAR_MODEL[rnd.Next(0, LIST_CAR_MODEL.Length)];
					card.DateAdd = DateTime.Now.Ticks;
					card.DateChangeConfig = DateTime.Now.Ticks;
					// i = 0 gives DayLimit 11 and MonthLimit 101; i = 129 gives 1301 and 13001.
					card.DayLimit = (i + 1) * 10 + 1;
					card.MonthLimit = (i + 1) * 100 + 1;
					db.Insert(card);
				}
			}
			_logger.Info("Stop AddAuto ");

		}

		/// <summary>
		/// Creates gauge readings for fillings from the first level meter only; DoGenerateDB does
		/// not call this step.
		/// </summary>
		public void AddLevelMetersData()
		{
			_logger.Info("Start AddLevelMetersData ");
			var list = new List<DbLevelMeters>();
			using (FendevikDB db = new FendevikDB())
			{
				foreach (DbLevelMeters level_meters in
					from lm in db.LevelMeters
					select lm)
				{
					list.Add(level_meters);
					// The break keeps only the first level meter returned, so readings are written
					// for a single controller.
					break;
				}
			}
			using (var db = new FendevikDB())
			{
				var fillings =
					from c in db.Fillings
					select c;

				// One object is reused for every insert, and each Insert writes its current field
				// values.
				var level_meter_data = new DbLevelMetersData();

			    // Inserts go through a second context while the fillings query is still being
			    // enumerated on db.
			    using (FendevikDB db2 = new FendevikDB())
			    {
			        foreach (DbFillings fill in fillings)
			        {
			            foreach (DbLevelMeters level_meters in list)
			            {
			                if (level_meters.IdController == fill.IdController)
			                {
								// DateFilling holds ticks, so the reading values below are derived
								// from the filling's calendar date.
								var date = new DateTime(fill.DateFilling);

			                    level_meter_data.IdController = fill.IdController;
			                    level_meter_data.IdLevelMeter = level_meters.Id;
			                    level_meter_data.IdUser = fill.IdUser;
			                    // DateMeasure equals DateFilling, which is the key
			                    // DoWriteLevelMeters in GenerateXML uses to find these rows.
			                    level_meter_data.DateMeasure = fill.DateFilling;
								// E.g. controller 1 and user 7 give Level 1007; a March date gives
								// Density 803.1 and a day of 15 gives Temperature 15.1.
								level_meter_data.Level = fill.IdController * 1000 + fill.IdUser;
								level_meter_data.Density = 800 + date.Month + 0.1f;
			                    level_meter_data.Temperature = date.Day + 0.1f;
			                    level_meter_data.LevelWater = date.Hour;
			                    level_meter_data.Fill = ((float) date.Minute) + 0.1f;
			                    level_meter_data.AllVolume = ((float) date.Year) + 0.1f;
			                    level_meter_data.FuelVolume = ((float) date.Second) + 0.1f;
			                    level_meter_data.Mass = ((float) fill.Id) + 0.1f;
			                    db2.Insert(level_meter_data);
			                }
			            }
			        }
			    }
			}
			_logger.Info("Stop AddLevelMetersData ");
		}

        /// <summary>
        /// Inserts one filling per controller, per user, per day for days 1 to 28 of every month of
        /// the current year.
        /// </summary>
        public void AddFilling()
        {
            _logger.Info("Start add fillings");
            // Controllers and users are copied into lists and that context is closed before the
            // insert context opens.
            var control = new List<DbController>();
            var lstUsers = new List<DbUsers>();
            using (var db = new FendevikDB())
            {
                var controllers = from c in db.Controllers select c;
                foreach (DbController controller in controllers)
                {
                    control.Add(controller);
                }

                var users = from u in db.Users select u;
                foreach (DbUsers user in users)
                {
                    lstUsers.Add(user);
                }
            }
            using (var db = new FendevikDB())
            {
                // One reused object; only the fields set in the loops change between inserts.
                var fill = new DbFillings();
                DateTime now = DateTime.Now;
				var random = new Random();
                foreach (DbController controller in control)
                {
                    foreach (DbUsers user in lstUsers)
                    {
                        fill.IdController = controller.Id;
                        fill.IdUser = user.Id;
						// Controller ids above 5 map to fuel 5, e.g. controller 7 gives IdFuel 5.
						fill.IdFuel = controller.Id > 5 ? 5 : controller.Id;
						fill.AdjustingFactor = 1;
						// Administrators (AdminController 0) get FillDosimeter 1 and all others
						// get 0.
						if (user.AdminController == 0) fill.FillDosimeter = 1; else fill.FillDosimeter = 0;
                        fill.PowerOff = 0;
                        // Days stop at 28 so every month, February included, gives a valid date.
                        // With 5 controllers and 123 users that is 5 × 123 × 12 × 28 = 206,640
                        // rows.
                        for (int m = 0; m < 12; m++)
                        {
                            for (int d = 0; d < 28; d++)
                            {
                                // Encodes month, day, controller and user. E.g. March (m = 2), day
                                // 5 (d = 4), controller 2, user 7 gives 3,000,000 + 50,000 + 2,000
                                // + 7 = 3,052,007.
                                fill.Impulse = (m + 1)*1000*1000 + (d + 1)*1000*10 + controller.Id*1000 + user.Id;
                                fill.ImpulsePerLitre = 1000;
                                // Litre is Impulse divided by ImpulsePerLitre, 1000.
                                fill.Litre = fill.Impulse/fill.ImpulsePerLitre;
                                // Current year and current time of day, with only month and day
                                // varying.
                                var date = new DateTime(now.Year, m + 1, d + 1, now.Hour, now.Minute, now.Second);
                                fill.DateFilling = date.Ticks;
								// Only controller 1 gets a car id, drawn from 0 to 14; every other
								// controller records 0.
								if (controller.Id == 1)
								{
									fill.IdCar = random.Next(0, LIST_CAR_MODEL.Length);
								}
								else
								{
									fill.IdCar = 0;
								}
                                db.Insert(fill);
                            }
                        }
                    }
                }
                _logger.Info("Stop add fillings");
            }
        }

        /// <summary>
        /// Adds COUNT_LEVEL_METER_ON_CONTROLLER level meters for every controller in the table.
        /// </summary>
        public void AddLevelMeters()
		{
			using (var db = new FendevikDB())
			{
				using (var db2 = new FendevikDB())
				{
				    _logger.Info("Start add level meters");
					// Enumerated on db while inserts go through db2.
					var control =
                        from c in db.Controllers
                        select c;
					var level_meter = new DbLevelMeters();
					// Every generated meter is written with IsDeleted = 1 and DateDelete = 0.
					level_meter.IsDeleted = 1;
					level_meter.DateDelete = 0;
					foreach (DbController controller in control)
					{
						for (int j = 0; j < COUNT_LEVEL_METER_ON_CONTROLLER; j++)
						{
							// Address runs 1 to 4 and IndexOnController runs 0 to 3 on each
							// controller.
							level_meter.Address = j + 1;
							level_meter.IdController = controller.Id;
							level_meter.IndexOnController = j;
							level_meter.Type = 1;
							db2.Insert(level_meter);
						}
					}
				    _logger.Info("Stop add level meters");
				}
			}
		}

		/// <summary>
		/// Links every user to every controller, e.g. 123 users × 5 controllers = 615 rows.
		/// </summary>
		public void AddUsersOnController()
		{
			using (var db = new FendevikDB())
			{
				using (var db2 = new FendevikDB())
				{
					using (var db3 = new FendevikDB())
					{
						_logger.Info("Start add users on controller");
						var userController = new DbControllerUsers();
						// The query is deferred, so it runs again against db2 for each user in the
						// outer loop.
						var controllers = from c in db2.Controllers select c;

						foreach (DbUsers user in from c in db3.Users select c)
						{
							foreach (DbController controller in controllers)
							{
								userController.IdController = controller.Id;
								userController.IdUser = user.Id;
								db.Insert(userController);
							}
						}
						_logger.Info("Stop add users on controller");
					}
				}
			}

		}

		/// <summary>
		/// Inserts one user per LIST_USERS entry, with limits growing with the index.
		/// </summary>
		public void AddUsers()
		{
			using (var db = new FendevikDB())
			{
				_logger.Info("Start add users");
				for (int i = 0; i < LIST_USERS.Length; i++)
				{
					var user = new DbUsers();
					user.FullName = LIST_USERS[i];
					// Split returns at least one element for a non-null string, so ShortName is
					// always the first word, e.g. "Оператор001".
					String[] sname = LIST_USERS[i].Split(' ');
					if (sname.Length > 0)
					{
						user.ShortName = sname[0];
					}
					// Only the first three users are set to AdminController 0; the rest keep the
					// value DbUsers starts with.
					if (i < 3)
					{
						user.AdminController = 0;
					}
					user.DateAdd = DateTime.Now.Ticks;
					user.DateChangeConfig = DateTime.Now.Ticks;
					// i = 0 gives 10 and 100; i = 122 gives 1230 and 12300.
					user.DayLimit = (i + 1) * 10;
					user.MonthLimit = (i + 1) * 100;
					db.Insert(user);
				}
				_logger.Info("Stop add users");
			}
		}

		/// <summary>
		/// Inserts "Группа 1" and "Группа 2".
		/// </summary>
		public void AddGroups()
		{
			_logger.Info("Start AddGroups ");
			using (var db = new FendevikDB())
			{
				for (int i = 0; i < COUNT_CONTROLLER_GROUPS; i++)
				{
					var group = new FendevikDbGroups();
					group.Name = "Группа " + (i + 1);
					db.Insert(group);
				}
			}
			_logger.Info("Stop AddGroups ");
		}

		/// <summary>
		/// Inserts COUNT_CONTROLLER controllers, each followed by a mechanical TRK row linked to
		/// it.
		/// </summary>
		public void AddControllers()
		{
			using (var db = new FendevikDB())
			{
				_logger.Info("Start add controllers");
				for (int i = 0; i < COUNT_CONTROLLER; i++)
				{
					var controller = new DbController();
					// Appends the number to whatever Description the new object already holds.
					controller.Description += " " + (i + 1);
					controller.Address = i + 1;
					controller.DateAdd = DateTime.Now.Ticks;
					controller.DateChangeConfig = DateTime.Now.Ticks;

					// Index 0 gets group 0, indexes 1 and 2 get group 1, and indexes 3 and 4 get
					// group 2.
					if (i == 0)
					{
						controller.IdGroup = 0;
					}
					else
						if (i < 3)
						{
							controller.IdGroup = 1;

						}
						else
						{
							controller.IdGroup = 2;
						}

					db.Insert(controller);
					// Reads the row back by DateAdd and Description so the database-assigned Id
					// can be used for the TRK row.
					IQueryable<DbController> ctrl = from c in db.Controllers
													where (controller.DateAdd == c.DateAdd) && (controller.Description == c.Description)
													select c;
					// First throws if no row matches; DoGenerateDB catches this and reports it.
					controller = ctrl.First();

					DbTRK_mechanical trk = new DbTRK_mechanical();
					trk.IdController = controller.Id;
					var fuels = from fuel in db.FuelsType select fuel;
					// Needs at least one FuelsType row already in the new database, or First
					// throws.
					trk.FuelType = fuels.First().Id;
					db.Insert(trk);
				}
				_logger.Info("Stop add controllers");
			}
		}

		/// <summary>
		/// Replaces any existing database file with a freshly created one, returning false after
		/// showing an error.
		/// </summary>
		public bool CreateDataBase(String nameDB)
		{
			bool result = false;
			try
			{
			    // An existing file is removed first, so the previous data is lost.
			    if (DataBaseManager.CheckDataBaseExist(nameDB)) 
                    System.IO.File.Delete(DataBaseManager.GetPathToDataBase(nameDB));
				DataBaseManager.CreateDataBase(nameDB);
				result = true;

			}
			catch (Exception e)
			{
				MessageBox.Show("Ошибка при создании базы данных!\nПриложение будет завершено.\n\n" + e.Message, "Ошибка",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
			    // Removes a partly created file after the failure has been reported.
			    System.IO.File.Delete(DataBaseManager.GetPathToDataBase(nameDB));
			}
			return result;
		}
	}
}
