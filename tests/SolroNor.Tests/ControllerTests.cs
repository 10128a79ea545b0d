using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ControllerDevice;
using SolroNor.Config;
using SolroNor.Controls.ListBox;
using SolroNor.Data;
using SolroNor.Source.Config;
using SolroNor.Source.Data;
using SolroNor.Source.Utils2.Forms;
using SolroNor.Source.Utils2.Protocol;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;
using Npgsql;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>
    /// Controllers as the main window runs them: FormMain.AddController / ConfigController / WriteController /
    /// DeleteController with their dialogs, driven as the operator would (a timer acts on the dialog once it is shown),
    /// on the shared test database and the device stand-in (v1) on a free port.
    /// </summary>
    [Collection("Database")]
    public class ControllerTests : IDisposable
    {
        private readonly Device _device = new Device();
        private readonly FormMain _main = new FormMain();
        private readonly long _linkId;
        private readonly int _port;
        private readonly TestDatabase _database;
        /// <summary>The stand-in's firmware 1.20.38.0 as the program stores it (BS-01).</summary>
        private const long V1 = 18097664;

        public ControllerTests(TestDatabase database)
        {
            _database = database;
            _port = _device.Start(0);
            // as FormMain_Shown does: the data managers and the open connection of the plain SQL lists
            DataAccessFactory.Instance.Init();
            FendevikDBConnection.Connection = new NpgsqlConnection(database.ConnectionString);
            FendevikDBConnection.Connection.Open();
            FormMain.CurrentUser = 2; // logged on as the administrator
            using (var db = new FendevikDB())
            {
                if (!db.FuelsType.Any())
                    db.Insert(new DbFuelsType { ShortName = "ДТ", LongName = "Дизельное топливо" });
                db.Insert(new FendevikDbLinkType { LinkType = 1, Name = "стенд", ServerName = "127.0.0.1", ServerPort = _port });
                _linkId = db.LinkConfigs.Max(l => l.Id);
            }
        }

        public void Dispose()
        {
            FendevikDBConnection.Connection.Dispose();
            _main.Dispose();
            _device.Stop();
        }

        /// <summary>Runs the main window's private method; <paramref name="operator"/> acts on the dialog of type T when it shows.</summary>
        private object Run<T>(string method, Action<T> @operator, object[] args = null) where T : Form
        {
            var timer = new Timer { Interval = 100 };
            DateTime until = DateTime.Now.AddSeconds(30);
            bool done = false;
            int seen = 0;
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                // a few ticks after it shows, once its Load has filled it
                // posted, so that this timer still ticks while a message box of the dialog waits
                if (!done && dialog != null && dialog.IsHandleCreated && ++seen > 2) { done = true; dialog.BeginInvoke(new Action(() => @operator(dialog))); }
                else if (DateTime.Now > until) // the dialog refused or never came: cancel what is open so the test fails, not hangs
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != _main).ToList()) { f.DialogResult = DialogResult.Cancel; f.Close(); }
            };
            timer.Start();
            MethodInfo handler = typeof(FormMain).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic);
            try { return handler.Invoke(_main, args ?? (handler.GetParameters().Length == 0 ? null : new object[] { _main, EventArgs.Empty })); }
            finally { timer.Dispose(); }
        }

        /// <summary>Answers the message box that shows next with the button of <paramref name="answer"/>.</summary>
        private static void Answer(DialogResult answer)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name.Contains("MessageBox"));
                var button = box?.Controls.OfType<Button>().FirstOrDefault(b => b.DialogResult == answer || b.Text == answer.ToString());
                if (button == null) return;
                timer.Dispose();
                button.PerformClick();
            };
            timer.Start();
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>Adds a controller through the main window's add dialog (address, the stand-in's link).</summary>
        private long Add(int address, string method = "AddController")
        {
            return (long)(Run<FormAddController>(method, f =>
            {
                f.Address = address;
                ComboBox links = Field<ComboBox>(f, "comboBoxLink");
                links.SelectedIndex = links.Items.Count - 1;
                f.AcceptButton.PerformClick();
            }) ?? 0L);
        }

        /// <summary>Selects the controller in the main window's list, as a click on its row does.</summary>
        private void Select(long id)
        {
            using (var db = new FendevikDB())
            {
                var view = new ControllersView { Id = id, ControllerDb = db.Controllers.Single(c => c.Id == id) };
                typeof(FormMain).GetField("selectFormListBox", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(_main, new exListBoxItem(true, view, null, true));
            }
        }

        /// <summary>A controller as its first read leaves it: its ids, firmware, hardware (digital, no modem), dispenser strings.</summary>
        private long AddRead(int address, long firmware)
        {
            long id = Add(address);
            using (var db = new FendevikDB())
            {
                DbController c = db.Controllers.Single(x => x.Id == id);
                c.FirstConfigRead = 1;
                c.FirmwareVersion = firmware;
                c.ProtocolVersion = c.IsBS_ver1() ? 16 : 6;
                c.IdCpu1 = 0x11111111; c.IdCpu2 = 0x22222222; c.IdCpu3 = 0x33333333;
                db.Update(c);
                FendevikDbControllerInfo info = db.ControllerInfo.Single(x => x.IdController == id);
                info.ControllerType = 1;
                info.MaxUsers = 1000;
                db.Update(info);
                DbTRK_mechanical trk = db.TRK_mechanical.Single(x => x.IdController == id);
                trk.SvoyClubServer1 = trk.SvoyClubServer2 = "";
                db.Update(trk);
            }
            Select(id);
            return id;
        }

        /// <summary>Контроллер → "Считать начальные данные" (or with first false "Считать данные") on the controller, its notes
        /// closed and its read window once done.</summary>
        private void FirstRead(long id, bool first = true)
        {
            Select(id);
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
                foreach (Form box in forms.Where(f => f.GetType().Name.Contains("MessageBox"))) box.Close(); // the note on fuel types
                // Mono leaves the read window open when its close comes while that note shows
                var read = forms.OfType<Source.FormReadInfo>().FirstOrDefault();
                if (read != null && forms.Count(f => f.GetType().Name.Contains("MessageBox")) == 0
                    && !Field<System.ComponentModel.BackgroundWorker>(read, "backgroundWorkerLogger").IsBusy) read.Close();
            };
            timer.Start();
            try { typeof(FormMain).GetMethod("ReadControllerData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_main, new object[] { first, false }); }
            finally { timer.Dispose(); }
        }

        /// <summary>The texts of the message boxes that show while <paramref name="act"/> runs (each is closed).</summary>
        private static List<string> Messages(Action act)
        {
            var messages = new List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name.Contains("MessageBox"));
                if (box == null) return;
                messages.Add(Field<string>(box, "msgbox_text"));
                box.Close();
            };
            timer.Start();
            try { act(); }
            finally { timer.Dispose(); }
            return messages;
        }

        [Fact]
        public void Add_StoresTheControllerOnTheChosenLinkWithItsConfigurationRows()
        {
            long id = Add(7);
            using (var db = new FendevikDB())
            {
                DbController c = db.Controllers.Single(x => x.Id == id);
                Assert.Equal(new long[] { 7, _linkId, 1 }, new long[] { c.Address, c.LinkTypeId, c.IsDeleted });
                Assert.Single(db.TRK_mechanical.Where(x => x.IdController == id));
                Assert.Equal(4, db.LevelMeters.Count(x => x.IdController == id));
            }
        }

        /// <summary>Настройки → Связь: a link added, named and saved at once is stored as a row of its own; the other links stay.</summary>
        [Fact]
        public void LinkSettings_AddedLinkSaved_IsANewRowAndLeavesTheOthers()
        {
            string name = "Связь " + Guid.NewGuid().ToString("N").Substring(0, 6);
            List<string> before;
            using (var db = new FendevikDB())
                before = db.LinkConfigs.OrderBy(l => l.Id).Select(l => l.Name).ToList();
            Run<FormLinkParams>("tsmiLinkSettings_Click", f =>
            {
                Field<Button>(f, "buttonAdd").PerformClick();
                Field<Button>(f, "buttonEditLink").PerformClick();
                Field<TextBox>(f, "textBoxName").Text = name;
                Field<ComboBox>(f, "cbTypeLink").SelectedIndex = 1; // server
                Field<TextBox>(f, "textBoxServer").Text = "127.0.0.1";
                Field<TextBox>(f, "textBoxServerPort").Text = "2031";
                Field<Button>(f, "btnSaveLink").PerformClick();
                f.Close();
            });
            using (var db = new FendevikDB())
            {
                List<FendevikDbLinkType> links = db.LinkConfigs.OrderBy(l => l.Id).ToList();
                Assert.Equal(before.Concat(new[] { name }), links.Select(l => l.Name));
                Assert.Equal(2031L, links.Last().ServerPort);
            }
        }

        [Fact]
        public void Add_WithTheAddressOfAnotherController_IsRefusedUnlessConfirmed()
        {
            Add(9);
            Answer(DialogResult.No);
            Assert.Equal(-1L, Add(9));
            using (var db = new FendevikDB())
                Assert.Equal(1, db.Controllers.Count(c => c.Address == 9));
        }

        [Fact]
        public void Delete_MarksTheControllerDeletedAndDropsItsTankLinks()
        {
            long id = Add(11);
            using (var db = new FendevikDB())
                db.Insert(new FendevikDbCommunication { IDController = id, IDTank = 0 });
            Select(id);
            Answer(DialogResult.Yes);
            typeof(FormMain).GetMethod("DeleteController", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_main, null);
            using (var db = new FendevikDB())
            {
                Assert.Equal(0, db.Controllers.Single(c => c.Id == id).IsDeleted);
                Assert.False(db.Communication.Any(c => c.IDController == id));
            }
        }

        /// <summary>The tank's menu "Новый контроллер": the controller added in its dialog shows under the tank in the main list at once.</summary>
        [Fact]
        public void NewController_FromTheTankMenu_ShowsUnderTheTankInTheList()
        {
            using (var db = new FendevikDB())
                db.Insert(new DbTanks { Description = "Резервуар 41", SectionCount = 1, IsDeleted = 1 });
            new Source.Config.StatusConnect.StatusConnectController(NLog.LogManager.GetCurrentClassLogger()); // as FormMain_Shown makes it before its first UpdateListBox
            typeof(FormMain).GetMethod("UpdateListBox", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_main, null);
            var list = Field<exListBox>(_main, "exListBox1");
            list.SelectedIndex = list.Items.Cast<exListBoxItem>().ToList().FindIndex(i => !i.IsController && i.Tank.Description == "Резервуар 41");
            Add(41, "ToolStripMenuItemCommunicationNewControllerEventClick");
            List<exListBoxItem> items = list.Items.Cast<exListBoxItem>().ToList();
            int tank = items.FindIndex(i => !i.IsController && i.Tank.Description == "Резервуар 41");
            Assert.Contains(items.Skip(tank + 1).TakeWhile(i => i.IsController), i => i.Controller.Address == 41);
        }

        /// <summary>
        /// The BS-01 window saves what is typed on it; once that is written to the controller and read back, it saves again
        /// with the values as it shows them (the correction factor "1.0000") when only the max dose is changed.
        /// </summary>
        [Fact]
        public void ConfigureV1_ValuesSetOnTheScreen_AreSaved_AndSavedAgainAsShownAfterAReadBack()
        {
            long id = AddRead(12, V1);
            _device.Address = 12;
            Run<FormConfigController>("ConfigController", f =>
            {
                Field<ControllerGeneralPanel>(f, "_panelGeneral").tbGeneralDescription.Text = "АЗС-12";
                var filling = Field<ControllerFillingPanel>(f, "_panelFilling");
                filling.cbMaxDoze.Text = "500";
                filling.cbMinDoze.Text = "2";
                Field<ControllerFlowRatePanel>(f, "_panelFlowRate").cbFlowSensorImpulseLength.Text = "10";
                var metrology = Field<ControllerMetrologPanel>(f, "_panelMetrolog");
                metrology.cbImpulseOnLitr.Text = "100";
                metrology.cbAdjustingFactor.Text = "1";
                f.OKBtn.PerformClick();
            });
            using (var db = new FendevikDB())
            {
                Assert.Equal("АЗС-12", db.Controllers.Single(c => c.Id == id).Description);
                Assert.Equal(500L, db.TRK_mechanical.Single(t => t.IdController == id).DozeMax);
            }
            Run<Source.FormWhatWrite>("WriteController", f => f.AcceptButton.PerformClick());
            FirstRead(id);
            string factor = null;
            Run<FormConfigController>("ConfigController", f =>
            {
                factor = Field<ControllerMetrologPanel>(f, "_panelMetrolog").cbAdjustingFactor.Text;
                Field<ControllerFillingPanel>(f, "_panelFilling").cbMaxDoze.Text = "600";
                // what the window asks for once the read found the modem of the factory description, on a server link
                var modem = Field<ControllerModemPanel>(f, "_panelModem");
                modem.textBoxAPN.Text = "internet.example";
                modem.textBoxServer.Text = "127.0.0.1";
                modem.textBoxServerPort.Text = "2030";
                modem.textBoxControllerLogin.Text = modem.textBoxControllerPassword.Text = "admin";
                f.OKBtn.PerformClick();
            });
            using (var db = new FendevikDB())
            {
                DbTRK_mechanical trk = db.TRK_mechanical.Single(t => t.IdController == id);
                Assert.Equal(string.Format("{0:0.0000}", 1.0), factor);
                Assert.Equal(new long[] { 600, 10000 }, new long[] { trk.DozeMax, trk.AdjustingFactor });
            }
        }

        [Fact]
        public void ConfigureV1_UsersPage_ShowsTheNameAndTypeOfEachUser()
        {
            string name = "Сидоров " + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (var db = new FendevikDB())
                db.Insert(new DbUsers { FullName = name, ShortName = name, UserType = (long)DbUsersTypeUser.DRIVER, IsDeleted = 1, DateAdd = DateTime.Now.Ticks });
            AddRead(20, V1);
            string[] shown = null;
            Run<FormConfigController>("ConfigController", f =>
            {
                var row = Field<ControllerUsersPanel>(f, "_panelUsers").dataGridViewUsers.Rows.Cast<DataGridViewRow>().Single(r => ((ListUsers)r.DataBoundItem).User.FullName == name);
                shown = new[] { row.Cells["FullName"].FormattedValue as string, row.Cells["UserType"].FormattedValue as string };
                f.Close();
            });
            Assert.Equal(new[] { name, new DbUsers { UserType = (long)DbUsersTypeUser.DRIVER }.UserTypeString }, shown);
        }

        /// <summary>
        /// Справочники → Пользователи: a user added, then ticked on the users page of the controller at
        /// <paramref name="address"/> (a BS-01 of <paramref name="firmware"/>) and saved; returns the controller's id.
        /// </summary>
        private long AddUserTicked(string name, byte address, long firmware)
        {
            using (var db = new FendevikDB())
                if (!db.Users.Any(u => u.FullName == "Администратор"))
                    DataBaseManager.FillNewDB(_database.ConnectionString); // as the program's start on a new database
            using (var fdb = new FendevikDB())
            using (var users = new FormUsers { _db = fdb, CurrentUserAdmin = true, AllowAddAdmin = true })
            {
                users.Show();
                RefDataFormTests.Press(users, "btnAdd_Click", d => RefDataFormTests.FillUser(d, name, "100", "1000"));
            }
            _database.Scalar("SELECT setval('users_id_seq', (SELECT max(id) FROM users)) + @id", 0); // the form numbers users max + 1, other tests use the sequence
            long id = AddRead(address, firmware);
            _device.Address = address;
            Run<FormConfigController>("ConfigController", f =>
            {
                Field<System.ComponentModel.BindingList<ListUsers>>(f, "_listUser").Single(u => u.User.FullName == name).MemberController = true;
                Field<ControllerFillingPanel>(f, "_panelFilling").cbMaxDoze.Text = "500";
                Field<ControllerFlowRatePanel>(f, "_panelFlowRate").cbFlowSensorImpulseLength.Text = "10";
                var metrology = Field<ControllerMetrologPanel>(f, "_panelMetrolog");
                metrology.cbImpulseOnLitr.Text = "100";
                metrology.cbAdjustingFactor.Text = "1";
                f.OKBtn.PerformClick();
            });
            return id;
        }

        /// <summary>
        /// Справочники → Пользователи: a user added, ticked on the users page of a BS-01 (1.20) and saved, then "Записать
        /// конфигурацию": the controller gives the user back.
        /// </summary>
        [Fact]
        public void WriteConfiguration_AUserAddedAndTickedOnTheController_IsOnTheController()
        {
            string name = "Водитель " + Guid.NewGuid().ToString("N").Substring(0, 6);
            AddUserTicked(name, 33, V1);
            Run<Source.FormWhatWrite>("WriteController", f =>
            {
                Field<CheckBox>(f, "checkBoxUsers").Checked = true; // "Пользователи и лимиты"
                f.AcceptButton.PerformClick();
            });

            var link = new DatalinkProtocolTcpIp(new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams("127.0.0.1", _port)));
            try
            {
                FendevikProtocol protocol = FendevikProtocolFactory.GetProtocol(link, new DbController { Address = 33 });
                protocol.Open(33);
                protocol = protocol.reConnect(protocol.GetVersionSoftware());
                protocol.GroupGetConfigUserLimit10(0, 1, false, out ControllerUser10[] written, out UserLimit[] limits);
                using (var db = new FendevikDB())
                    Assert.Equal(db.Users.Single(u => u.FullName == name).Id, written[0].Id);
            }
            finally
            {
                link.Close();
            }
        }

        /// <summary>
        /// A BS-01 of firmware 1.05.8 or 1.10 with three users ticked, "Считать данные" (which reckons their limits), then
        /// "Записать конфигурацию" twice: the second reads the users' limits back from the controller first and stores each anew.
        /// </summary>
        [Theory]
        [InlineData(5, 8)]
        [InlineData(10, 0)]
        public void WriteConfiguration_StoresTheLimitsOfEveryLiveUserReadFromTheController(byte minor, byte bugfix)
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            string[] names = { "Водитель А" + tag, "Водитель Б" + tag, "Водитель В" + tag };
            long id = AddUserTicked(names[0], (byte)(50 + minor), 0x01000000 | minor << 16 | bugfix << 8); // addresses 55 and 60
            using (var fdb = new FendevikDB())
            using (var users = new FormUsers { _db = fdb, CurrentUserAdmin = true, AllowAddAdmin = true })
            {
                users.Show();
                foreach (string name in names.Skip(1))
                    RefDataFormTests.Press(users, "btnAdd_Click", d => RefDataFormTests.FillUser(d, name, "100", "1000"));
            }
            _database.Scalar("SELECT setval('users_id_seq', (SELECT max(id) FROM users)) + @id", 0);
            Run<FormConfigController>("ConfigController", f =>
            {
                foreach (ListUsers user in Field<System.ComponentModel.BindingList<ListUsers>>(f, "_listUser").Where(u => names.Contains(u.User.FullName)))
                    user.MemberController = true;
                f.OKBtn.PerformClick();
            });
            _device.Firmware = new byte[] { 1, minor, bugfix, 0 };
            FirstRead(id, false);
            long before = 0;
            for (int i = 0; i < 2; i++)
            {
                before = DateTime.Now.Ticks;
                Run<Source.FormWhatWrite>("WriteController", f =>
                {
                    Field<CheckBox>(f, "checkBoxUsers").Checked = true; // "Пользователи и лимиты"
                    f.AcceptButton.PerformClick();
                });
            }
            using (var db = new FendevikDB())
            {
                List<long> ids = db.Users.Where(u => names.Contains(u.FullName)).Select(u => u.Id).ToList();
                Func<bool> stored = () => ids.All(user => db.UsersLimit2.Any(l => l.IdUser == user && l.DateRead > before));
                for (int i = 0; i < 50 && !stored(); i++)
                    System.Threading.Thread.Sleep(100); // the limits read are stored on a task of their own
                Assert.Equal(3, ids.Count);
                Assert.True(stored());
            }
        }

        /// <summary>Справочники → Группы: a group typed into the new row, then deleted with the Delete key; OK each time.</summary>
        [Fact]
        public void Group_AddedThenDeletedWithTheDeleteKey_IsGoneFromTheDatabase()
        {
            string name = "Группа " + Guid.NewGuid().ToString("N").Substring(0, 6);
            Run<FormGroups>("GroupsToolStripMenuItem_Click", f =>
            {
                var grid = Field<DataGridView>(f, "dataGridViewGroups");
                int row = grid.NewRowIndex;
                grid.CurrentCell = grid.Rows[row].Cells[1]; // ID, Name: the new row gets its group
                grid.Rows[row].Cells[1].Value = name;
                Field<Button>(f, "buttonOK").PerformClick();
            });
            using (var db = new FendevikDB())
                Assert.True(db.ControllerGroups.Any(g => g.Name == name));

            Run<FormGroups>("GroupsToolStripMenuItem_Click", f =>
            {
                var grid = Field<DataGridView>(f, "dataGridViewGroups");
                DataGridViewRow group = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == name);
                grid.CurrentCell = group.Cells[1];
                group.Selected = true; // a click on its row header
                typeof(DataGridView).GetMethod("ProcessDataGridViewKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new KeyEventArgs(Keys.Delete) });
                Field<Button>(f, "buttonOK").PerformClick();
            });
            using (var db = new FendevikDB())
                Assert.False(db.ControllerGroups.Any(g => g.Name == name));
        }

        [Fact]
        public void ConfigureV2_ValuesSetOnTheScreen_AreSavedToTheDatabase()
        {
            long id = AddRead(13, 0x04000503); // firmware 3.5.0.4: BS-02
            Run<FormConfigController_v2>("ConfigController", f =>
            {
                Field<ControlControllerGeneral>(f, "_control_general").tbGeneralDescription.Text = "АЗС-13";
                var filling = Field<ControlControllerFilling>(f, "_control_filling");
                filling.cbMinDoze.SelectedIndex = 1;
                filling.cbMaxDoze.Text = "400";
                Field<Button>(f, "btnSave").PerformClick();
            });
            using (var db = new FendevikDB())
            {
                Assert.Equal("АЗС-13", db.Controllers.Single(c => c.Id == id).Description);
                Assert.Equal(400L, db.TRK_mechanical.Single(t => t.IdController == id).DozeMax);
            }
        }

        /// <summary>The refresh button beside the link list of the v2 configuration window: a link added meanwhile is offered.</summary>
        [Fact]
        public void ConfigureV2_LinkListRefreshed_OffersALinkAddedMeanwhile()
        {
            AddRead(17, 0x04000503); // firmware 3.5.0.4: BS-02
            string name = "стенд " + Guid.NewGuid().ToString("N").Substring(0, 6);
            List<string> offered = null;
            Run<FormConfigController_v2>("ConfigController", f =>
            {
                using (var db = new FendevikDB())
                    db.Insert(new FendevikDbLinkType { LinkType = 1, Name = name, ServerName = "127.0.0.1", ServerPort = _port });
                var general = Field<ControlControllerGeneral>(f, "_control_general");
                Field<Button>(general, "buttonUpdateLinkType").PerformClick();
                offered = general.cbConnectionLinkType.Items.Cast<FendevikDbLinkType>().Select(l => l.Name).ToList();
                f.Close();
            });
            Assert.Contains(name, offered);
        }

        /// <summary>A dispenser setting changed in the v2 configuration window goes into the users' action log.</summary>
        [Fact]
        public void ConfigureV2_ADispenserSettingChanged_IsLogged()
        {
            long id = AddRead(16, 0x04000503); // firmware 3.5.0.4: BS-02
            bool on = false;
            Run<FormConfigController_v2>("ConfigController", f =>
            {
                var filling = Field<ControlControllerFilling>(f, "_control_filling"); // doses the check takes, as the test above sets
                filling.cbMinDoze.SelectedIndex = 1;
                filling.cbMaxDoze.Text = "400";
                CheckBox start = Field<ControlControllerButton>(f, "_control_button").checkBox1;
                on = start.Checked = !start.Checked;
                Field<Button>(f, "btnSave").PerformClick();
            });
            string line = FormMain._locAction.GetString("RunFromStartButton");
            using (var db = new FendevikDB())
            {
                Assert.Equal(on, db.SmartTRK.Where(s => s.IdController == id).OrderBy(s => s.IndexDispenser).First().RunFromStartButton != 0);
                string description = db.Controllers.Single(c => c.Id == id).Description;
                Assert.Contains(db.LogActionUser.Select(l => l.Description).ToList(), d => d.Contains(description) && d.Contains(line));
            }
        }

        [Fact]
        public void WriteConfiguration_TheControllerGivesBackTheStoredValues()
        {
            long id = AddRead(14, V1);
            _device.Address = 14;
            using (var db = new FendevikDB())
            {
                DbTRK_mechanical trk = db.TRK_mechanical.Single(t => t.IdController == id);
                trk.DozeMax = 350;
                trk.DozeMin = 3;
                db.Update(trk);
                FendevikDbModem modem = db.ModemConfig.Single(m => m.IdController == id);
                modem.GprsApn = "internet.example";
                modem.GprsUser = modem.GprsPassword = modem.SMSRestartPwd = "";
                db.Update(modem);
            }
            Run<Source.FormWhatWrite>("WriteController", f => f.AcceptButton.PerformClick());

            var link = new DatalinkProtocolTcpIp(new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams("127.0.0.1", _port)));
            try
            {
                var controller = new DbController { Address = 14 };
                FendevikProtocol protocol = FendevikProtocolFactory.GetProtocol(link, controller);
                protocol.Open(14);
                protocol = protocol.reConnect(protocol.GetVersionSoftware());
                var read = new DbTRK_mechanical();
                protocol.GetConfigTRK_mechanical(ref read);
                Assert.Equal(new long[] { 350, 3 }, new long[] { read.DozeMax, read.DozeMin });
                protocol.ReadModemGprsConfig(out ControllerModemGprsConfig gprs); // written after the dispenser's check
                Assert.Equal("internet.example", gprs.APN);
            }
            finally
            {
                link.Close();
            }
        }

        /// <summary>
        /// Справочники → Уровнемеры on a BS-01 of board 2 (the one that takes calibration tables) with two level meters: the
        /// first with a calibration table entered and written by "Записать конфигурацию", the second without. The window
        /// shows the levels given to the stand-in and the first meter's volume from its table (none for the second).
        /// </summary>
        [Fact]
        public void LevelMeters_ShowTheGivenLevelsAndTheVolumeOfTheWrittenTable()
        {
            _device.Address = 19;
            _device.Firmware = new byte[] { 1, 20, 38, 2 };
            _device.Levels = new float[] { 1500, 800 }; // mm
            long id = AddRead(19, V1 + 2);
            using (var db = new FendevikDB())
            {
                var meters = db.LevelMeters.Where(m => m.IdController == id).OrderBy(m => m.IndexOnController).ToList();
                meters[0].Type = 2; // 1БУ (автомат), with a table
                meters[0].CalibrChartSize = 3;
                meters[1].Type = 1;
                db.Update(meters[0]);
                db.Update(meters[1]);
                long point = 0;
                foreach (var p in new[] { new[] { 500L, 10000 }, new[] { 1000L, 20000 }, new[] { 2000L, 50000 } }) // mm, litres
                    db.Insert(new FendevikDbLevelMeterTable { IdLevelMeter = meters[0].Id, IdPoint = ++point, Levelmm = p[0], Volume = p[1] });
            }
            Run<Source.FormWhatWrite>("WriteController", f => f.AcceptButton.PerformClick());

            var shown = new Dictionary<string, string>();
            Run<Source.FormLevelMeters>("tlsBntReadLevelMeters_Click", f =>
            {
                DateTime until = DateTime.Now.AddSeconds(10);
                while (Field<Label>(f, "lbLevel1").Text == "---" && DateTime.Now < until) // the first reading comes with the timer
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                foreach (string label in new[] { "lbLevel1", "lbAllVolume1", "lbLevel2", "lbAllVolume2" })
                    shown[label] = Field<Label>(f, label).Text;
                f.Close();
            }, new object[] { null, EventArgs.Empty });
            Assert.Equal(new[] { 150.0.ToString("0.0"), 35000.0.ToString("0.0"), 80.0.ToString("0.0"), "---" },
                new[] { shown["lbLevel1"], shown["lbAllVolume1"], shown["lbLevel2"], shown["lbAllVolume2"] });
        }

        /// <summary>
        /// A BS-01 whose level meter 1 has a tank section with an invoice change to send: "Записать конфигурацию" sends the
        /// change (120/9), then "Считать данные" stores the balance that change made in the controller (120/10) and its read time.
        /// </summary>
        [Fact]
        public void ReadData_OfASectionOnTheLevelMeter_StoresTheBalanceTheWrittenChangeMade()
        {
            _device.Address = 32;
            _device.Firmware = new byte[] { 1, 20, 38, 2 };
            _device.Levels = new float[] { 1500, 800 }; // mm
            long id = AddRead(32, V1 + 2), sectionId;
            using (var db = new FendevikDB())
            {
                DbLevelMeters meter = db.LevelMeters.Where(m => m.IdController == id).OrderBy(m => m.IndexOnController).First();
                meter.Type = 1;
                db.Update(meter);
                db.Insert(new DbTanks { Description = "Резервуар 32", SectionCount = 1, IsDeleted = 1 });
                db.Insert(new DbTankSections { IdTank = db.Tanks.Max(t => t.Id), IdFuelType = db.FuelsType.Max(f => f.Id), IdLevelMeter = meter.Id, Description = "Секция 1", VolumeDelta = 150, IsDeleted = 1 });
                sectionId = db.TankSections.Max(s => s.Id);
            }
            Run<Source.FormWhatWrite>("WriteController", f => f.AcceptButton.PerformClick());
            FirstRead(id, false);
            using (var db = new FendevikDB())
            {
                DbTankSections section = db.TankSections.Single(s => s.Id == sectionId);
                Assert.Equal(new[] { 150.0, 0 }, new[] { section.FuelBalanceController, section.VolumeDelta }); // litres
                Assert.NotEqual(0L, section.DateReadController);
            }
        }

        /// <summary>Two stand-ins, each with its own CPU id, first read by the program: "Автоопрос" takes them as two
        /// controllers (the same id would make it refuse with the pair named).</summary>
        [Fact]
        public void AutoRead_TwoStandInsReadFirst_AreTwoControllers()
        {
            var second = new Device { Address = 22, IdCpu = new uint[] { 0x17171717, 0x27272727, 0x37373737 } };
            _device.Address = 21;
            _device.IdCpu = new uint[] { 0x16161616, 0x26262626, 0x36363636 };
            try
            {
                long a = Add(21);
                using (var db = new FendevikDB())
                    db.Insert(new FendevikDbLinkType { LinkType = 1, Name = "стенд 2", ServerName = "127.0.0.1", ServerPort = second.Start(0) });
                long b = Add(22);
                FirstRead(a);
                FirstRead(b);
                string[] names;
                using (var db = new FendevikDB())
                {
                    var read = db.Controllers.Where(c => c.Id == a || c.Id == b).ToList();
                    Assert.All(read, c => Assert.NotEqual(0L, c.IdCpu1));
                    names = read.Select(c => c.Description).ToArray();
                }
                // the check "Автоопрос" makes before it starts; its message names each pair of controllers with one id
                // (other tests' controllers in the database may share one)
                List<string> messages = Messages(() => typeof(FormMain).GetMethod("IsControllersRepetition", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_main, null));
                Assert.DoesNotContain(messages, m => m.Contains(names[0] + " <-> " + names[1]) || m.Contains(names[1] + " <-> " + names[0]));
            }
            finally
            {
                second.Stop();
            }
        }

        /// <summary>The v2 window on a BS-02 just first read: what the stand-in never had set by hand, its modem with no server
        /// unticked, saved; gives the texts of the message boxes the save shows.</summary>
        private List<string> ConfigureV2()
        {
            List<string> messages = null;
            Run<FormConfigController_v2>("ConfigController", f =>
            {
                var filling = Field<ControlControllerFilling>(f, "_control_filling");
                filling.cbMinDoze.SelectedIndex = 1;
                filling.cbMaxDoze.Text = "400";
                Field<ControlControllerModem>(f, "_control_modem").checkBoxModemUse.Checked = false;
                messages = Messages(() => Field<Button>(f, "btnSave").PerformClick());
            });
            return messages;
        }

        /// <summary>
        /// A BS-02 (protocol v2, 11.0) from the main window: the first read (its v1 phase gets no answer, the v2 phase stores
        /// the controller and its journal parameters), then the configuration written and read back over protocol v2, and once
        /// the program has read it back the v2 window saves it again with no new input.
        /// </summary>
        [Fact]
        public void WriteConfigurationV2_AfterTheFirstRead_TheControllerGivesBackTheStoredValues()
        {
            var device = new Device { V2 = true, ProtocolV2 = 11, Address = 15 };
            int port = device.Start(0);
            using (var db = new FendevikDB())
                db.Insert(new FendevikDbLinkType { LinkType = 1, Name = "стенд v2", ServerName = "127.0.0.1", ServerPort = port });
            try
            {
                long id = Add(15);
                FirstRead(id);
                Assert.Empty(ConfigureV2());
                DbController controller;
                using (var db = new FendevikDB())
                {
                    controller = db.Controllers.Single(c => c.Id == id);
                    Assert.Equal(new long[] { 1, 11, 1 }, new long[] { controller.FirstConfigRead, controller.ProtocolVersion, db.JournalParams.Count(j => j.IdController == id) });
                    DbTRK_mechanical trk = db.TRK_mechanical.Single(t => t.IdController == id);
                    trk.DozeMax = 350;
                    trk.DozeMin = 3;
                    db.Update(trk);
                }
                Run<Source.FormWhatWrite>("WriteController", f => f.AcceptButton.PerformClick());

                var link = new SolroNor.Source.Utils.DataLinkProtocol(new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams("127.0.0.1", port)));
                var protocol = FendevikProtocolFactory_v2.GetProtocol(link, controller, new System.Threading.CancellationTokenSource(), DateTime.MinValue);
                try
                {
                    protocol.Open(15);
                    protocol.LogonEthernet(controller.LoginController, controller.PasswordController);
                    protocol.Logon(0, false);
                    var read = new DbTRK_mechanical();
                    var modem = new FendevikDbModem();
                    var smart = new List<FendevikDbSmartTRK> { new FendevikDbSmartTRK() };
                    var meters = Enumerable.Range(0, 4).Select(i => new DbLevelMeters()).ToList();
                    var meterParams = Enumerable.Range(0, 4).Select(i => new FendevikDbLevelMeterParams()).ToList();
                    var info = new FendevikDbControllerInfo();
                    var printer = new FendevikDbPrinter();
                    protocol.GetSettingsController(ref controller, ref modem, ref smart, ref read, ref meters, ref meterParams, ref info, ref printer, 0, 0);
                    Assert.Equal(new long[] { 350, 3 }, new long[] { read.DozeMax, read.DozeMin });
                }
                finally
                {
                    protocol.Close();
                }

                // read back by the program ("Считать данные"), the window saves what it shows again
                FirstRead(id, false);
                List<string> messages = null;
                bool saved = false;
                Run<FormConfigController_v2>("ConfigController", f =>
                {
                    messages = Messages(() => Field<Button>(f, "btnSave").PerformClick());
                    saved = f.DialogResult == DialogResult.OK;
                });
                Assert.Empty(messages);
                Assert.True(saved);
            }
            finally
            {
                device.Stop();
            }
        }

        /// <summary>
        /// "Считать данные" on a BS-02 (protocol 11.0) first read by the program: the journal read logs on again inside the
        /// program's session (with the last logon's IV) and stores both fillings of the journal.
        /// </summary>
        [Fact]
        public void ReadDataV2_StoresTheFillingsOfTheJournal()
        {
            var device = new Device { V2 = true, ProtocolV2 = 11, Address = 29, IdCpu = new uint[] { 0x29292929, 0x39393939, 0x49494949 } };
            using (var db = new FendevikDB())
            {
                db.Insert(new DbUsers { FullName = "Водитель 29", ShortName = "Водитель 29", UserType = (long)DbUsersTypeUser.DRIVER, DateAdd = DateTime.Now.Ticks });
                long user = db.Users.Max(u => u.Id);
                device.LoadJournal(new[] { "2026-12-01 10:00:00;3;1;1;" + user + ";0;2550", "2026-12-01 11:00:00;3;1;2;" + user + ";0;4000" });
                db.Insert(new FendevikDbLinkType { LinkType = 1, Name = "стенд v2 журнал", ServerName = "127.0.0.1", ServerPort = device.Start(0) });
            }
            try
            {
                long id = Add(29);
                FirstRead(id);
                // the fuel type the first read asks for (the window's first), written to the controller
                Assert.Empty(ConfigureV2());
                Run<Source.FormWhatWrite>("WriteController", f => f.AcceptButton.PerformClick());
                FirstRead(id, false);
                using (var db = new FendevikDB())
                {
                    Assert.Equal(new[] { 25.5, 40.0 }, db.Fillings.Where(f => f.IdController == id).OrderBy(f => f.DateFilling).Select(f => f.Litre).ToArray());
                    Assert.Equal(2, db.Journal_v2.Count(j => j.IdController == id));
                }
            }
            finally
            {
                device.Stop();
            }
        }

        /// <summary>
        /// Сервис → пароль контроллера on a BS-02 on protocol 11.0 that the program has first read: the window sends the
        /// change, the program keeps the new hash, and the controller then takes only the new password.
        /// </summary>
        [Fact]
        public void ChangePasswordV2_OnProtocol11AfterTheFirstRead_TheControllerTakesOnlyTheNew()
        {
            var device = new Device { V2 = true, ProtocolV2 = 11, Address = 18, IdCpu = new uint[] { 0x18181818, 0x28282828, 0x38383838 } };
            int port = device.Start(0);
            using (var db = new FendevikDB())
                db.Insert(new FendevikDbLinkType { LinkType = 1, Name = "стенд v2 пароль", ServerName = "127.0.0.1", ServerPort = port });
            try
            {
                long id = Add(18);
                FirstRead(id);
                List<string> messages = null;
                Run<ChangePassword_v2>("ToolStripMenuItemChangePassword_v2EventClick", f =>
                {
                    Field<TextBox>(f, "textBoxCurrent").Text = "factory1"; // a new controller takes any current password
                    Field<TextBox>(f, "textBoxNew").Text = "newpass1";
                    messages = Messages(() => Field<Button>(f, "buttonApply").PerformClick());
                }, new object[] { null, EventArgs.Empty });
                Assert.Empty(messages);

                uint hash = MurmurHash.MurmurHash3.Hash(System.Text.Encoding.ASCII.GetBytes("newpass1"), 3718490625u);
                DbController controller;
                using (var db = new FendevikDB())
                    controller = db.Controllers.Single(c => c.Id == id);
                Assert.Equal((long)hash, controller.Hash_v2);
                var link = new SolroNor.Source.Utils.DataLinkProtocol(new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams("127.0.0.1", port)));
                var protocol = FendevikProtocolFactory_v2.GetProtocol(link, controller, new System.Threading.CancellationTokenSource(), DateTime.MinValue);
                try
                {
                    protocol.Open(18);
                    protocol.LogonEthernet(controller.LoginController, controller.PasswordController);
                    protocol.Logon(0, false);
                    Assert.True(protocol.IsAuthorize(hash));
                    Assert.False(protocol.IsAuthorize(MurmurHash.MurmurHash3.Hash(System.Text.Encoding.ASCII.GetBytes("factory1"), 3718490625u)));
                }
                finally
                {
                    protocol.Close();
                }
            }
            finally
            {
                device.Stop();
            }
        }

        /// <summary>
        /// О контроллере right after the first read of a BS-01: the about window is the v2 one (it needs the journal
        /// parameters only a v2 first read stores), so the main window says so instead of ending the program.
        /// </summary>
        [Fact]
        public void AboutController_AfterTheFirstReadOfAV1Controller_SaysItIsForV2Only()
        {
            long id = Add(23);
            _device.Address = 23;
            FirstRead(id);
            using (var db = new FendevikDB())
                Assert.Equal(1, db.Controllers.Single(c => c.Id == id).FirstConfigRead);
            List<string> messages = RefDataFormTests.Press(_main, "tsmiAboutController_Click", answer: DialogResult.OK);
            Assert.Equal(new[] { FormMain._loc.GetString("AboutControllerV2Only") }, messages);
        }
    }
}
