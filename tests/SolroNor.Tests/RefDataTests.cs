/*
 * Tests the program's reference-data windows by calling their private handlers through reflection,
 * as a click would, while a Windows Forms timer on the same thread plays the user in whatever
 * modal windows those handlers open. RefDataTests checks the two card-entry dialogs without a
 * database. RefDataFormTests first opens the shared connection and makes an administrator the
 * current user. It then adds, edits and deletes users, vehicles, organisations and fuel types, and
 * checks prices, an account balance and an Excel round trip, reading the results back through the
 * same data context the forms were given. Press is the engine: message-box texts are collected and
 * answered, editors are filled and their OK pressed, and windows still open later are cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Npgsql;
using SolroNor.Config;
using SolroNor.Data;
using SolroNor.Source.Data;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>
    /// Reference data: the RFID card number typed by hand where no USB reader is found.
    /// </summary>
    public class RefDataTests
    {
        /// <summary>
        /// Mixed-case hex of eight digits is accepted: "04a1B2c3" gives Bsize 4 and bytes 04 A1 B2
        /// C3. Only the first four UidByte entries are compared, so the buffer may be longer than
        /// the tag.
        /// </summary>
        [Fact]
        public void RfidTag_TypedByHand_GivesTheTagBytes()
        {
            using (var form = new FormRfid())
            {
                // textBoxUid is a private field, reached by name, so renaming it in the form
                // breaks this test with a NullReferenceException.
                Field<TextBox>(form, "textBoxUid").Text = "04a1B2c3";
                // The handler is called directly, so the form never needs to be shown or its modal
                // loop run.
                Click(form, "buttonOk_Click");
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(4, form.Rfid_UID.Bsize);
                Assert.Equal(new byte[] { 0x04, 0xA1, 0xB2, 0xC3 }, form.Rfid_UID.UidByte.Take(4));
            }
        }

        [Fact]
        public void RfidTag_OddLengthOrNotHex_IsRefused()
        {
            // "04A1B" has an odd count of digits, leaving half a byte, and "04A1G2" holds a letter
            // that is not hex.
            foreach (var typed in new[] { "04A1B", "04A1G2" })
                using (var form = new FormRfid())
                {
                    Field<TextBox>(form, "textBoxUid").Text = typed;
                    // A refusal opens a message window whose modal loop would block the test, so
                    // it is run under a timer that closes it.
                    CloseMessageBoxes(() => Click(form, "buttonOk_Click"));
                    Assert.NotEqual(DialogResult.OK, form.DialogResult);
                    // Bsize stays 0, so nothing partly parsed from the refused text is kept.
                    Assert.Equal(0, form.Rfid_UID.Bsize);
                }
        }

        [Fact]
        public void CardSearch_TypedCard_IsTheStoredUpperCaseHex()
        {
            using (var form = new FormInpRfid())
            {
                // Surrounding spaces are trimmed and the hex upper-cased, so " 04a1b2c3 " becomes
                // "04A1B2C3".
                Field<TextBox>(form, "textBoxRfid").Text = " 04a1b2c3 ";
                Click(form, "buttonOk_Click");
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal("04A1B2C3", form.CardUid);
            }
        }

        private static T Field<T>(object o, string name)
        {
            // GetField returns null for a wrong name, and the call then throws
            // NullReferenceException instead of a clearer error.
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        private static void Click(Form form, string handler)
        {
            // The form is passed as sender, with EventArgs.Empty, as a click event would pass
            // them. An exception in the handler arrives wrapped in TargetInvocationException.
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        /// <summary>Runs an action that shows a MessageBox on refusal, closing the box as soon as it opens.</summary>
        private static void CloseMessageBoxes(Action action)
        {
            // This timer ticks on the UI thread's message loop, so it fires only while the action
            // pumps messages, as a modal window's loop does.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // The list is copied first, because closing a form removes it from
                // Application.OpenForms while the loop would still be enumerating it.
                foreach (Form f in new List<Form>(Application.OpenForms.Cast<Form>()))
                    f.Close();
            };
            timer.Start();
            // The finally disposes the timer even when the action throws, so it cannot tick into a
            // later test.
            try { action(); }
            finally { timer.Dispose(); }
        }
    }

    /// <summary>
    /// Reference data through the program's lists and editors, created under Xvfb, on the test database: the list
    /// form's button handlers are called as the buttons call them, while a timer plays the user in the windows they open.
    /// </summary>
    [Collection("Database")]
    public class RefDataFormTests : IDisposable
    {
        /// <summary>
        /// The shared fixture of the "Database" collection, used here for raw SQL through Scalar.
        /// </summary>
        private readonly TestDatabase _db;
        /// <summary>
        /// The forms are handed this context, so the asserts read what the forms wrote through the
        /// same instance.
        /// </summary>
        private readonly FendevikDB _fdb = new FendevikDB();
        /// <summary>
        /// The name is unique to each test instance ("Тест " plus eight GUID hex digits), so Single
        /// lookups find only this test's rows even though the database is shared.
        /// </summary>
        private readonly string _name = "Тест " + Guid.NewGuid().ToString("N").Substring(0, 8);

        public RefDataFormTests(TestDatabase db)
        {
            _db = db;
            // Open, as the program keeps it from its start.
            FendevikDBConnection.Connection = new NpgsqlConnection(db.ConnectionString);
            FendevikDBConnection.Connection.Open();
            // As after log-on as the administrator, with no organisation of his own.
            if (!_fdb.Users.Any(u => u.FullName == "Администратор"))
                DataBaseManager.FillNewDB(db.ConnectionString);
            // First throws if seeding did not produce a user named "Администратор".
            DataManager.Instance.setCurrentUser(_fdb.Users.First(u => u.FullName == "Администратор").Id);
            DataManager.Instance.resetCurrentOrganization();
        }

        public void Dispose()
        {
            _fdb.Dispose();
            // The program numbers new users itself (max + 1); the other tests insert users through the schema's sequence.
            _db.Scalar("SELECT setval('users_id_seq', (SELECT max(id) FROM users)) + @id", 0);
        }

        /// <summary>
        /// In these tables IsDeleted is 1 for a live row and 0 after deletion, as the asserts after
        /// each delete show.
        /// </summary>
        [Fact]
        public void User_WithDayAndMonthLimits_AddedEditedDeleted_ThroughFormUsers()
        {
            using (var form = new FormUsers { _db = _fdb, CurrentUserAdmin = true, AllowAddAdmin = true })
            {
                form.Show();
                Press(form, "btnAdd_Click", d => FillUser(d, _name, "100", "1000"));
                DbUsers user = _fdb.Users.Single(u => u.FullName == _name);
                Assert.Equal(new long[] { 100, 1000, 1 }, new[] { user.DayLimit, user.MonthLimit, user.IsDeleted });
                // Adding the user must write exactly one log_action_users row whose description
                // contains the unique name.
                Assert.Equal(1L, _db.Scalar("SELECT count(*) FROM log_action_users WHERE description LIKE '%' || @id || '%'", _name));

                // Moving the current row makes btnConfig_Click edit this user and not whichever
                // row was selected.
                Select(form, "dataGridViewUsers", user.Id);
                Press(form, "btnConfig_Click", d => FillUser(d, _name, "100", "2000"));
                Assert.Equal(2000L, _fdb.Users.Single(u => u.Id == user.Id).MonthLimit);

                Select(form, "dataGridViewUsers", user.Id);
                // Delete opens no editor, only the confirmation, which Press answers with its
                // default Yes.
                Assert.Single(Press(form, "btnDelete_Click")); // the question only
                Assert.Equal(0L, _fdb.Users.Single(u => u.Id == user.Id).IsDeleted);
            }
        }

        /// <summary>
        /// Справочники → Пользователи: the list's twelve columns carry the DataHeaders captions in the order FormUsers sorts
        /// them by, and a click on a header orders the rows by that column.
        /// </summary>
        [Fact]
        public void UsersList_ShowsItsCaptionedColumns_AndSortsByTheClickedOne()
        {
            using (var form = new FormUsers { _db = _fdb, CurrentUserAdmin = true, AllowAddAdmin = true })
            {
                form.Show();
                // Names starting with "Я" and "А" sit at opposite ends of the Cyrillic alphabet,
                // so a sort by name must place А first.
                Press(form, "btnAdd_Click", d => FillUser(d, "Я " + _name, "100", "1000"));
                Press(form, "btnAdd_Click", d => FillUser(d, "А " + _name, "100", "1000"));
                var grid = Field<DataGridView>(form, "dataGridViewUsers");
                // Each caption is looked up by its key in the DataHeaders resources. Hidden
                // columns are left out, and the rest are compared in the grid's column-collection
                // order.
                Assert.Equal(new[] { "ID", "NameP", "ShortNameP", "UserType", "Organisation", "AutorisationType", "RfidKeySize", "RfidNumber",
                        "Admin_controller", "LimitDay", "LimitMonth", "DateLastFilling" }.Select(DataHeaders.ResourceManager.GetString),
                    grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.HeaderText));

                // Column 1 with row -1 is a click on the name column's header, passed with the
                // grid as sender, as the grid would raise it.
                form.GetType().GetMethod("dataGridViewUsers_ColumnHeaderMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { grid, new DataGridViewCellMouseEventArgs(1, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
                var names = grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).ToList();
                // The rows must already stand in the order the default string comparer gives.
                Assert.Equal(names.OrderBy(n => n), names);
                // This pins the order of the two users added here, besides the order of the list
                // as a whole.
                Assert.True(names.IndexOf("А " + _name) < names.IndexOf("Я " + _name));
            }
        }

        [Fact]
        public void Car_WithLimits_AddedEditedDeleted_ThroughFormCars()
        {
            using (var form = new FormCars { _db = _fdb, CurrentUserAdmin = true })
            {
                form.Show();
                // An empty card makes FillCar choose password authorisation, and "50" goes into
                // both the day and the month limit.
                Press(form, "btnAdd_Click", d => FillCar(d, _name, "", "50"));
                FendevikDbCars car = _fdb.Cars.Single(c => c.Number == _name);
                Assert.Equal(new long[] { 50, 50, 1 }, new[] { car.DayLimit, car.MonthLimit, car.IsDeleted });

                Select(form, "dataGridViewCars", car.Id);
                // The edit writes 70 into both limits, but only DayLimit is checked.
                Press(form, "btnConfig_Click", d => FillCar(d, _name, "", "70"));
                Assert.Equal(70L, _fdb.Cars.Single(c => c.Id == car.Id).DayLimit);

                Select(form, "dataGridViewCars", car.Id);
                Assert.Single(Press(form, "btnDelete_Click")); // the question only
                Assert.Equal(0L, _fdb.Cars.Single(c => c.Id == car.Id).IsDeleted);
            }
        }

        [Fact]
        public void EmptyUserName_OrACardHeldByAUser_IsRefused()
        {
            // Eight upper-case hex digits from a GUID, so the card is new to the database on each
            // run.
            string card = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
            // The owner is inserted directly, numbered max(id) + 1 as the program numbers users,
            // live (deleted 1), and holding the card.
            _db.Scalar("INSERT INTO users (id, full_name, short_name, type_auth, rfid_key, rfid_key_size, deleted) SELECT max(id) + 1, 'Владелец', 'Владелец', 0, @id, 4, 1 FROM users", card);
            // Taken before the forms run, to show at the end that the refused user was not added.
            long users = _fdb.Users.Count();

            using (var form = new FormUsers { _db = _fdb, CurrentUserAdmin = true, AllowAddAdmin = true })
            {
                form.Show();
                // A name of only a space counts as empty. The one message is the refusal, and
                // Press cancels the still-open editor ten ticks after its OK.
                var messages = Press(form, "btnAdd_Click", d => FillUser(d, " ", "100", "1000"));
                Assert.Equal(FormUserConfig._loc2.GetString("NameEmpty"), messages.Single());
            }
            using (var form = new FormCars { _db = _fdb, CurrentUserAdmin = true })
            {
                form.Show();
                var messages = Press(form, "btnAdd_Click", d => FillCar(d, _name, card, "50"));
                // The refusal text is the resource string followed directly by the holder's full
                // name.
                Assert.Equal(FormCarConfig._loc2.GetString("NumberRFIDInUseUser_") + "Владелец", messages.Single());
            }
            Assert.Equal(users, _fdb.Users.Count());
            Assert.False(_fdb.Cars.Any(c => c.Number == _name));
        }

        /// <summary>With the magnetic-card reader (RfidType 1), a vehicle's card of ten hex digits (over 32 bits) is refused.</summary>
        [Fact]
        public void MagneticCardOfMoreThan32Bits_IsRefused()
        {
            // Settings.Default is shared by the whole process, so the old RfidType is kept and put
            // back in the finally.
            int rfidType = SolroNor.Properties.Settings.Default.RfidType;
            SolroNor.Properties.Settings.Default.RfidType = 1;
            try
            {
                using (var form = new FormCars { _db = _fdb, CurrentUserAdmin = true })
                {
                    form.Show();
                    // "A1B2C3D4E5" is ten hex digits, that is 40 bits, over the 32 this reader
                    // type allows.
                    var messages = Press(form, "btnAdd_Click", d => FillCar(d, _name, "A1B2C3D4E5", "50"));
                    Assert.Equal(FormCarConfig._loc2.GetString("NumberRFIDIncorrectLength"), messages.Single());
                }
                Assert.False(_fdb.Cars.Any(c => c.Number == _name));
            }
            finally { SolroNor.Properties.Settings.Default.RfidType = rfidType; }
        }

        [Fact]
        public void UsersExcelExport_WithTheOrganisationFilterOnAll_IsRefused()
        {
            // A live organisation named after this test is inserted before the list opens.
            _db.Scalar("INSERT INTO organizations (name, short_name, deleted) VALUES (@id, @id, 1) RETURNING id", _name);
            using (var form = new FormUsers { _db = _fdb, CurrentUserAdmin = true, AllowAddAdmin = true })
            {
                form.Show(); // the filter starts on "Все"
                // The export answers with this one message and nothing else.
                Assert.Equal(new[] { FormUsers._loc2.GetString("OrgChoiseNeeded") }, Press(form, "toolStripButtonExportExcel_Click"));
            }
        }

        [Fact]
        public void Organisation_AddedEditedDeleted_ThroughFormOrgs()
        {
            using (var form = new FormOrgs { _db = _fdb, CurrentUserAdmin = true })
            {
                form.Show();
                Press(form, "btnAdd_Click", d =>
                {
                    // The editor's general panel is a private field, while its text boxes are
                    // reached directly.
                    var general = Field<OrganisationGeneralPanel>(d, "panelGeneral");
                    general.textBoxFullName.Text = general.textBoxShortName.Text = _name;
                });
                FendevikDbOrganizations org = _fdb.Organizations.Single(o => o.Name == _name);

                Select(form, "dataGridViewOrgs", org.Id);
                Press(form, "btnConfig_Click", d => Field<OrganisationGeneralPanel>(d, "panelGeneral").tbContacts.Text = "тел. 123");
                Assert.Equal("тел. 123", _fdb.Organizations.Single(o => o.Id == org.Id).Сontacts);

                Select(form, "dataGridViewOrgs", org.Id);
                // Every message box on deletion gets Press's default answer, Yes.
                Press(form, "btnDelete_Click");
                Assert.Equal(0L, _fdb.Organizations.Single(o => o.Id == org.Id).IsDeleted);
            }
        }

        /// <summary>FormOrgs' "Удалить", answered so that the users and vehicles go too: the organisation's vehicle is marked deleted.</summary>
        [Fact]
        public void Organisation_DeletedWithItsUsersAndVehicles_MarksItsVehicleDeleted()
        {
            // The organisation and one of its vehicles are inserted directly, both live, with the
            // car tied to the organisation through id_org.
            long orgId = Convert.ToInt64(_db.Scalar("INSERT INTO organizations (name, short_name, deleted) VALUES (@id, @id, 1) RETURNING id", _name));
            long carId = Convert.ToInt64(_db.Scalar("INSERT INTO cars (number, model, id_org, deleted) SELECT @id, @id, id, 1 FROM organizations WHERE name = @id RETURNING id", _name));
            using (var form = new FormOrgs { _db = _fdb, CurrentUserAdmin = true })
            {
                form.Show();
                Select(form, "dataGridViewOrgs", orgId);
                // The three message boxes get Yes, No and Yes in that order. A fourth box would
                // index past the array and throw.
                Press(form, "btnDelete_Click", answers: new[] { DialogResult.Yes, DialogResult.No, DialogResult.Yes });
            }
            Assert.Equal(0L, _fdb.Cars.Single(c => c.Id == carId).IsDeleted);
        }

        /// <summary>A fuel type added and renamed in FormFuelTypes, then priced for an organisation on its editor's price page.</summary>
        [Fact]
        public void FuelType_AddedEdited_AndPriced_ThroughFormFuelTypesAndTheOrganisationsPrices()
        {
            // Declared outside the first form's block so the price step can find the fuel by its
            // id.
            DbFuelsType fuel;
            using (var form = new FormFuelTypes { _db = _fdb, CurrentUserAdmin = true })
            {
                form.Show();
                // FillFuel uses the name's last four characters as the short name, for example
                // "3c4d" from "Тест 1a2b3c4d".
                Press(form, "btnAdd_Click", d => FillFuel(d, _name));
                fuel = _fdb.FuelsType.Single(f => f.LongName == _name);
                var fuels = Field<BindingSource>(form, "bsFuels");
                // The binding source is moved onto the new fuel so btnConfig_Click edits it.
                // FindIndex gives -1 if the fuel is not in the list.
                fuels.Position = fuels.Cast<DbFuelsType>().ToList().FindIndex(f => f.Id == fuel.Id);
                // After the edit the short name becomes "ред.", the last four characters of the
                // new name.
                Press(form, "btnConfig_Click", d => FillFuel(d, _name + " ред."));
                Assert.Equal(_name + " ред.", _fdb.FuelsType.Single(f => f.Id == fuel.Id).LongName);
            }

            long orgId = Convert.ToInt64(_db.Scalar("INSERT INTO organizations (name, short_name, deleted) VALUES (@id, @id, 1) RETURNING id", _name));
            using (var form = new FormOrgs { _db = _fdb, CurrentUserAdmin = true })
            {
                form.Show();
                Select(form, "dataGridViewOrgs", orgId);
                // The fill runs once for each editor-like window. For the organisation editor it
                // clicks the price row's button, which opens a price dialog that the timer then
                // meets on a later tick and fills with "55,5".
                Press(form, "btnConfig_Click", d =>
                {
                    if (d is FormOrgConfig config)
                    {
                        var prices = Field<DataGridView>(config, "dataGridViewPrices");
                        // The grid row is taken as the fuel's index in bsPrices, on the premise
                        // that both list the prices in the same order.
                        int row = Field<BindingSource>(config, "bsPrices").Cast<FendevikDbFuelPrices>().ToList().FindIndex(p => p.IdFuelType == fuel.Id);
                        // The first button column is the one whose click opens the price editor.
                        int button = prices.Columns.Cast<DataGridViewColumn>().First(c => c is DataGridViewButtonColumn).Index;
                        config.GetType().GetMethod("dataGridViewPrices_CellContentClick", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(config, new object[] { prices, new DataGridViewCellEventArgs(button, row) });
                    }
                    else
                        Field<TextBox>(d, "textBoxPrice").Text = "55,5";
                });
            }
            // The text "55,5", with a comma as decimal separator, must be stored as 55.5, compared
            // to two decimal places.
            Assert.Equal(55.5, (double)_fdb.FuelPrices.Single(p => p.IdFuelType == fuel.Id && p.IdOrg == orgId).Price, 2);
        }

        /// <summary>
        /// The balance on the organisation editor's page "Счет" after "Добавить" in it, and after "Пересчитать" in it once
        /// another editor of the organisation has added to the account.
        /// </summary>
        [Fact]
        public void OrganisationBalance_OnTheAccountPage_FollowsAddAndRecalculate()
        {
            long orgId = Convert.ToInt64(_db.Scalar("INSERT INTO organizations (name, short_name, deleted) VALUES (@id, @id, 1) RETURNING id", _name));
            // Two editors of the same organisation, shown modeless and disposed in the finally
            // since no using covers them.
            var editors = new[] { new FormOrgConfig(), new FormOrgConfig() };
            foreach (var editor in editors)
            {
                editor.DB = _fdb;
                editor.CurrentUserAdmin = true;
                editor.Organization = _fdb.Organizations.Single(o => o.Id == orgId);
                editor.Show();
                // Index 1 of the group list switches the editor to its "Счет" page.
                Field<ListBox>(editor, "listBoxGroup").SelectedIndex = 1; // "Счет"
            }
            // The balance is read from labelBalance inside the account panel.
            Func<FormOrgConfig, string> balance = f => Field<Label>(Field<Control>(f, "panelAccount"), "labelBalance").Text;
            // tsbAdd_Click belongs to the account panel, so it is called on that panel as owner.
            // The sum goes into the dialog's first text box.
            Action<FormOrgConfig, string> add = (f, sum) => Press(f, "tsbAdd_Click", d => d.Controls.OfType<TextBox>().First().Text = sum, owner: Field<Control>(f, "panelAccount"));
            try
            {
                add(editors[0], "700");
                // The expected text is built with "0.00" in the current culture, so the decimal
                // separator matches whatever the label shows.
                Assert.Equal(700m.ToString("0.00"), balance(editors[0]));
                // The second editor withdraws 200. The first editor still shows 700 until it
                // recalculates, and then 700 - 200 = 500.
                add(editors[1], "-200");
                editors[0].button1_Click(null, EventArgs.Empty); // "Пересчитать"
                Assert.Equal(500m.ToString("0.00"), balance(editors[0]));
            }
            finally { foreach (var editor in editors) editor.Dispose(); }
        }

        [Fact]
        public void ExcelExport_OfUsersAndCars_IsReadBackByImport()
        {
            // Export and import share one temporary file named after the test, so import reads
            // exactly what export just wrote.
            ExcelExport.FileName = ExcelImport.FileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), _name + ".xlsx");
            try
            {
                ExcelExport.GetUsers(new List<DbUsers> { new DbUsers { Id = 7, FullName = "Петров Пётр", ShortName = "Петров", TypeAuth = 0, RfidKey = "0A0B0C0D", DayLimit = 100, MonthLimit = 1000, IsDeleted = 1 } });
                ExcelImport.GetUsers(out List<ExcelUserConfig> users, out List<string> userErrors);
                var user = users.Single();
                Assert.Empty(userErrors);
                Assert.Equal(new object[] { "Петров Пётр", "Петров", "0A0B0C0D", 100L, 1000L }, new object[] { user.FullName, user.ShortName, user.RfidNumber, user.LimitDay, user.LimitMonth });

                ExcelExport.GetCars(new List<FendevikDbCars> { new FendevikDbCars { Id = 8, Number = "А123ВС", Model = "ГАЗ", TypeAuth = 2, RfidKey = "01020304", DayLimit = 50, MonthLimit = 500, IsDeleted = 1 } });
                ExcelImport.GetCars(out List<ExcelCarConfig> cars, out List<string> carErrors);
                var car = cars.Single();
                Assert.Empty(carErrors);
                Assert.Equal(new object[] { "А123ВС", "ГАЗ", 2L, "01020304", 50, 500 }, new object[] { car.Number, car.Model, car.TypeAuth, car.RfidNumber, car.LimitDay, car.LimitMonth });
            }
            finally { System.IO.File.Delete(ExcelExport.FileName); }
        }

        private static void FillCar(Form dialog, string number, string card, string limit)
        {
            var general = Field<CarGeneralPanel>(dialog, "_panelGeneral");
            general.textBoxNumber.Text = number;
            general.textBoxModel.Text = "ГАЗ";
            // Index 1 is used when no card is given, index 0 when one is.
            general.cbCarAuthType.SelectedIndex = card.Length == 0 ? 1 : 0; // пароль или карта
            general.tbRFID.Text = card;
            var limits = Field<SolroNor.Source.Config.PanelCarLimit.CarLimitDefault>(dialog, "_panelLimitDefault");
            // The day and the month limit always get the same value here.
            limits.cbCarDayLimit.Text = limits.cbCarMonthLimit.Text = limit;
        }

        private static void FillFuel(Form dialog, string name)
        {
            Field<TextBox>(dialog, "textBoxLongName").Text = name;
            // A name shorter than four characters would make Substring throw.
            Field<TextBox>(dialog, "textBoxShortName").Text = name.Substring(name.Length - 4);
        }

        internal static void FillUser(Form dialog, string name, string day, string month)
        {
            var general = Field<UserGeneralPanel>(dialog, "_panelGeneral");
            general.textBoxFullName.Text = general.textBoxShortName.Text = name;
            // Password authorisation, so the editor asks for no card.
            general.cbUserAuthType.SelectedIndex = 1; // пароль: метка не нужна
            var limits = Field<SolroNor.Source.Config.PanelUserLimit.UserLimitDefault>(dialog, "_panelLimitDefault");
            limits.cbUserDayLimit.Text = day;
            limits.cbUserMonthLimit.Text = month;
        }

        /// <summary>Selects the row of the list whose first cell (Id) holds id.</summary>
        private static void Select(Form form, string grid, long id)
        {
            var view = Field<DataGridView>(form, grid);
            // First throws if no row holds the id. Setting CurrentCell moves the current row as a
            // click would, so the handlers that read it act on this record.
            view.CurrentCell = view.Rows.Cast<DataGridViewRow>().First(r => Convert.ToInt64(r.Cells[0].Value) == id).Cells[0];
        }

        /// <summary>
        /// Calls the form's button handler while a timer plays the user in the topmost window: a message box is answered
        /// with answer and its text kept; another window is given to fill once and its OK pressed; one still open after
        /// that (refused) is cancelled. A handler of one of the form's panels is called on that panel (owner).
        /// </summary>
        internal static List<string> Press(Form form, string handler, Action<Form> fill = null, DialogResult answer = DialogResult.Yes, Control owner = null, DialogResult[] answers = null)
        {
            // A panel's handler is called on the panel itself, which is also passed as sender.
            Control target = owner ?? form;
            return Press(form, () => target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { target, EventArgs.Empty }), fill, answer, answers);
        }

        /// <summary>The same for the windows that <paramref name="press"/> opens.</summary>
        /// <param name="answers">Where given, the answer to each message box in turn.</param>
        internal static List<string> Press(Form form, Action press, Action<Form> fill = null, DialogResult answer = DialogResult.Yes, DialogResult[] answers = null)
        {
            // Message texts are kept in the order the boxes appeared, which is also the index into
            // answers.
            var messages = new List<string>();
            // A window is only recorded on the tick that first sees it and is played from the next
            // tick on.
            var seen = new HashSet<Form>();
            // Counts the ticks since OK was scheduled for each window, to tell a refused editor
            // from one that closed.
            var ticksSinceOk = new Dictionary<Form, int>();
            // At 100 ms a tick, ten ticks make about one second.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The topmost window is taken as the last visible modal form in
                // Application.OpenForms other than the form under test.
                var top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != form && f.Visible && f.Modal);
                // A window is played from the tick after it is first seen, once its modal loop runs.
                if (top == null || seen.Add(top))
                    return;
                // Message windows are recognised by a private msgbox_text field. Any other modal
                // window is treated as an editor.
                var text = top.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                if (text != null)
                {
                    messages.Add((string)text.GetValue(top));
                    // With answers given, the box is answered from that array in turn, otherwise
                    // with answer. Setting DialogResult on a modal form closes it.
                    top.DialogResult = answers?[messages.Count - 1] ?? answer;
                }
                else if (!ticksSinceOk.ContainsKey(top))
                {
                    // The window is marked before its fill is scheduled, so it is filled and its
                    // OK pressed only once.
                    ticksSinceOk[top] = 0;
                    // Played after this tick returns: the windows that OK opens (refusals) need the timer to tick again.
                    top.BeginInvoke(new Action(() =>
                    {
                        fill?.Invoke(top);
                        (top.AcceptButton ?? Field<IButtonControl>(top, "OKBtn")).PerformClick();
                    }));
                }
                else if (++ticksSinceOk[top] == 10)
                    { top.DialogResult = DialogResult.Cancel; top.Close(); } // still open a second after OK: refused (or failed)
            };
            timer.Start();
            // press runs synchronously. Ticks happen only while a modal loop inside it pumps
            // messages, so a handler that opens no window never meets the timer.
            try { press(); }
            finally { timer.Dispose(); }
            return messages;
        }

        /// <summary>
        /// Unlike the helper in RefDataTests, this version also finds public fields.
        /// </summary>
        internal static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }
    }
}
