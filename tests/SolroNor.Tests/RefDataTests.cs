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
    /// Reference data (issue 9): the RFID card number typed by hand where no USB reader is found.
    /// </summary>
    public class RefDataTests
    {
        [Fact]
        public void RfidTag_TypedByHand_GivesTheTagBytes()
        {
            using (var form = new FormRfid())
            {
                Field<TextBox>(form, "textBoxUid").Text = "04a1B2c3";
                Click(form, "buttonOk_Click");
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(4, form.Rfid_UID.Bsize);
                Assert.Equal(new byte[] { 0x04, 0xA1, 0xB2, 0xC3 }, form.Rfid_UID.UidByte.Take(4));
            }
        }

        [Fact]
        public void RfidTag_OddLengthOrNotHex_IsRefused()
        {
            foreach (var typed in new[] { "04A1B", "04A1G2" })
                using (var form = new FormRfid())
                {
                    Field<TextBox>(form, "textBoxUid").Text = typed;
                    CloseMessageBoxes(() => Click(form, "buttonOk_Click"));
                    Assert.NotEqual(DialogResult.OK, form.DialogResult);
                    Assert.Equal(0, form.Rfid_UID.Bsize);
                }
        }

        [Fact]
        public void CardSearch_TypedCard_IsTheStoredUpperCaseHex()
        {
            using (var form = new FormInpRfid())
            {
                Field<TextBox>(form, "textBoxRfid").Text = " 04a1b2c3 ";
                Click(form, "buttonOk_Click");
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal("04A1B2C3", form.CardUid);
            }
        }

        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        private static void Click(Form form, string handler)
        {
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        /// <summary>Runs an action that shows a MessageBox on refusal, closing the box as soon as it opens.</summary>
        private static void CloseMessageBoxes(Action action)
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in new List<Form>(Application.OpenForms.Cast<Form>()))
                    f.Close();
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
        }
    }

    /// <summary>
    /// Reference data (issue 9) through the program's lists and editors, created under Xvfb, on the test database: the list
    /// form's button handlers are called as the buttons call them, while a timer plays the user in the windows they open.
    /// </summary>
    [Collection("Database")]
    public class RefDataFormTests : IDisposable
    {
        private readonly TestDatabase _db;
        private readonly FendevikDB _fdb = new FendevikDB();
        private readonly string _name = "Тест " + Guid.NewGuid().ToString("N").Substring(0, 8);

        public RefDataFormTests(TestDatabase db)
        {
            _db = db;
            FendevikDBConnection.Connection = new NpgsqlConnection(db.ConnectionString);
            // As after log-on as the administrator, with no organisation of his own.
            if (!_fdb.Users.Any(u => u.FullName == "Администратор"))
                DataBaseManager.FillNewDB(db.ConnectionString);
            DataManager.Instance.setCurrentUser(_fdb.Users.First(u => u.FullName == "Администратор").Id);
            DataManager.Instance.resetCurrentOrganization();
        }

        public void Dispose()
        {
            _fdb.Dispose();
        }

        [Fact]
        public void User_WithDayAndMonthLimits_AddedEditedDeleted_ThroughFormUsers()
        {
            using (var form = new FormUsers { _db = _fdb, CurrentUserAdmin = true, AllowAddAdmin = true })
            {
                form.Show();
                Press(form, "btnAdd_Click", d => FillUser(d, _name, "100", "1000"));
                DbUsers user = _fdb.Users.Single(u => u.FullName == _name);
                Assert.Equal(new long[] { 100, 1000, 1 }, new[] { user.DayLimit, user.MonthLimit, user.IsDeleted });
                Assert.Equal(1L, _db.Scalar("SELECT count(*) FROM log_action_users WHERE description LIKE '%' || @id || '%'", _name));

                Select(form, "dataGridViewUsers", user.Id);
                Press(form, "btnConfig_Click", d => FillUser(d, _name, "100", "2000"));
                Assert.Equal(2000L, _fdb.Users.Single(u => u.Id == user.Id).MonthLimit);

                Select(form, "dataGridViewUsers", user.Id);
                Press(form, "btnDelete_Click");
                Assert.Equal(0L, _fdb.Users.Single(u => u.Id == user.Id).IsDeleted);
            }
        }

        private static void FillUser(Form dialog, string name, string day, string month)
        {
            var general = Field<UserGeneralPanel>(dialog, "_panelGeneral");
            general.textBoxFullName.Text = general.textBoxShortName.Text = name;
            general.cbUserAuthType.SelectedIndex = 1; // пароль: метка не нужна
            var limits = Field<SolroNor.Source.Config.PanelUserLimit.UserLimitDefault>(dialog, "_panelLimitDefault");
            limits.cbUserDayLimit.Text = day;
            limits.cbUserMonthLimit.Text = month;
        }

        /// <summary>Selects the row of the list whose first cell (Id) holds id.</summary>
        private static void Select(Form form, string grid, long id)
        {
            var view = Field<DataGridView>(form, grid);
            view.CurrentCell = view.Rows.Cast<DataGridViewRow>().First(r => Convert.ToInt64(r.Cells[0].Value) == id).Cells[0];
        }

        /// <summary>
        /// Calls the form's button handler while a timer plays the user: a message box is answered with answer and its
        /// text kept; another window opened is given to fill once and its OK pressed; one still open after that
        /// (refused) is cancelled.
        /// </summary>
        private static List<string> Press(Form form, string handler, Action<Form> fill = null, DialogResult answer = DialogResult.Yes)
        {
            var messages = new List<string>();
            var seen = new HashSet<Form>();
            var filled = new HashSet<Form>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // A window is played from the tick after it is first seen, once its modal loop runs.
                var open = Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible && f.Modal && !seen.Add(f)).ToList();
                var boxes = open.Where(f => f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic) != null).ToList();
                foreach (var box in boxes)
                {
                    messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                    box.DialogResult = answer;
                }
                if (boxes.Count > 0)
                    return;
                foreach (var dialog in open)
                    if (filled.Add(dialog))
                    {
                        fill?.Invoke(dialog);
                        dialog.AcceptButton.PerformClick();
                    }
                    else
                        dialog.DialogResult = DialogResult.Cancel;
            };
            timer.Start();
            try { form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty }); }
            finally { timer.Dispose(); }
            return messages;
        }

        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }
    }
}
