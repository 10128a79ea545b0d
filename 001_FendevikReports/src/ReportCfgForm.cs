/*
 * Builds the report settings dialog in code: a period row on top, four checked lists in a 2x2
 * grid, and buttons at the bottom. OnLoad picks one of two modes, provided CurrentReport is set.
 * In normal mode it fills the lists from the database, and OK first runs the data preparation the
 * report class needs, then closes with a ReportCfg available through GetReportConfig. In save
 * mode, switched on by EnabledSave before loading, a panel chosen by _typeConfig replaces the
 * lists, and Save stores its selection as a new or updated auto-report setting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Fendevik.Reports.DataModel;
using Fendevik.Reports.ConfigXML;
using Fendevik.Reports.DispensingSync;
using Fendevik.Reports.ReportsPanel;

namespace Fendevik.Reports
{
    /// <summary>
    /// Форма настройки отчета или экспорта: период (готовые периоды или произвольный) и списки
    /// контроллеров, пользователей, машин и организаций для выбора. По OK собирает ReportCfg
    /// (GetReportConfig) и готовит данные отчетов, которые строятся по вспомогательным таблицам.
    /// Для настройки автоотчета (EnabledSave) вместо списков показывает панель выбора по типу настройки
    /// и сохраняет выбор под введенным названием.
    /// </summary>
    public class ReportCfgForm : Form
    {
        public enum ConfigTarget { XMLExport, AutoReport, azs, Settings }

        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Localized strings from the Fendevik.Reports.Labels resource of this assembly;
        /// btnOk_Click reads its SelectController text from here.
        /// </summary>
        private static ResourceManager _loc = new ResourceManager("Fendevik.Reports.Labels", typeof(ReportCfgForm).Assembly);

        /// <summary>
        /// Пользователь, вошедший в программу: по нему выбираются видимые контроллеры
        /// </summary>
        public static long idUserAutorizer;

        /// <summary>
        /// Must be set before the form loads: without it OnLoad fills nothing and builds no panel,
        /// and btnSave_Click dereferences it directly.
        /// </summary>
        public ConfigInfo CurrentReport { get; set; }
        public ConfigTarget Target { get; set; }
        /// <summary>
        /// Id of the auto-report setting being edited. Zero or less means a new one: LoadPanel then
        /// reads no saved setting, and btnSave_Click adds instead of updating.
        /// </summary>
        public long _idConfig;
        /// <summary>
        /// Selects the panel in LoadPanel and is passed to every save call; 2 and any value not
        /// listed fall through to the cars panel.
        /// </summary>
        public int _typeConfig;

        /// <summary>
        /// Элемент списка: объект и его подпись
        /// </summary>
        private class Item
        {
            /// <summary>
            /// Holds the entity itself (Controller, User, Car or Organization); Checked&lt;T&gt;
            /// casts it back, so T must match what the list was filled with.
            /// </summary>
            public object Value;
            public string Text;
            /// <summary>
            /// CheckedListBox displays each item through ToString, so Text is what the user sees.
            /// </summary>
            public override string ToString() { return Text; }
        }

        internal readonly ComboBox cbPeriod = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        /// <summary>
        /// Both pickers show seconds, and GetReportConfig copies their values unchanged into
        /// ReportCfg before calling its SetTime.
        /// </summary>
        internal readonly DateTimePicker dtpStart = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy HH:mm:ss", Width = 160 };
        internal readonly DateTimePicker dtpEnd = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy HH:mm:ss", Width = 160 };
        internal readonly CheckedListBox clbControllers = new CheckedListBox { CheckOnClick = true, Dock = DockStyle.Fill };
        internal readonly CheckedListBox clbUsers = new CheckedListBox { CheckOnClick = true, Dock = DockStyle.Fill };
        internal readonly CheckedListBox clbCars = new CheckedListBox { CheckOnClick = true, Dock = DockStyle.Fill };
        internal readonly CheckedListBox clbOrgs = new CheckedListBox { CheckOnClick = true, Dock = DockStyle.Fill };
        internal readonly Button btnOk = new Button { Text = "OK", Width = 90 };
        /// <summary>
        /// With this DialogResult, the button closes a modal form as Cancel without a handler;
        /// CancelButton also ties Esc to it.
        /// </summary>
        internal readonly Button btnCancel = new Button { Text = "Отмена", Width = 90, DialogResult = DialogResult.Cancel };
        /// <summary>
        /// Save and the name box stay hidden until EnabledSave switches them on.
        /// </summary>
        internal readonly Button btnSave = new Button { Text = "Сохранить", Width = 90, Visible = false };
        internal readonly TextBox tbNameConfig = new TextBox { Width = 250, Visible = false };
        private readonly TableLayoutPanel _lists = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 2 };
        /// <summary>
        /// Панель выбора автоотчета; null, пока форма не в режиме сохранения настройки
        /// </summary>
        internal UserControl _panel;
        /// <summary>
        /// Set only by EnabledSave and read once in OnLoad, so EnabledSave must be called before
        /// the form is shown, or no panel is built.
        /// </summary>
        private bool _save;

        /// <summary>
        /// Готовые периоды в порядке списка cbPeriod; последний пункт - произвольный период
        /// </summary>
        private readonly Action<ReportCfg>[] _periods =
        {
            c => c.SetDayPeriod(),
            c => c.SetSinceMonthStartPeriod(),
            c => c.SetPrevMonthPeriod(1),
            c => c.SetQuaterPeriod(),
            c => c.SetSinceYearStartPeriod(),
            c => c.SetYearPeriod(),
            null
        };

        public ReportCfgForm()
        {
            Text = "Настройка отчета";
            Size = new Size(760, 560);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            AcceptButton = btnOk;
            CancelButton = btnCancel;

            // Items must match _periods index by index, because SetPeriod runs
            // _periods[SelectedIndex]; the seventh item pairs with the null entry for the custom
            // period.
            cbPeriod.Items.AddRange(new object[] { "Текущие сутки", "С начала месяца", "Прошлый месяц", "Текущий квартал", "С начала года", "За год", "Произвольный период" });
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36, Padding = new Padding(4) };
            top.Controls.AddRange(new Control[] { new Label { Text = "Период:", AutoSize = true, Margin = new Padding(3, 7, 3, 3) }, cbPeriod,
                new Label { Text = "с", AutoSize = true, Margin = new Padding(3, 7, 3, 3) }, dtpStart,
                new Label { Text = "по", AutoSize = true, Margin = new Padding(3, 7, 3, 3) }, dtpEnd });

            var lists = _lists;
            lists.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            lists.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            lists.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            lists.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            lists.Controls.Add(Group("Контроллеры", clbControllers), 0, 0);
            lists.Controls.Add(Group("Пользователи", clbUsers), 1, 0);
            lists.Controls.Add(Group("Транспортные средства", clbCars), 0, 1);
            lists.Controls.Add(Group("Организации", clbOrgs), 1, 1);

            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            bottom.Controls.AddRange(new Control[] { btnCancel, btnOk, btnSave, tbNameConfig });

            // Controls added later dock first, so top and bottom claim their edges before the Fill
            // grid takes what is left.
            Controls.Add(lists);
            Controls.Add(bottom);
            Controls.Add(top);

            cbPeriod.SelectedIndexChanged += (s, e) => SetPeriod(cbPeriod.SelectedIndex);
            // Setting the index fires the handler attached just above, so the form opens on "since
            // month start" with the dates filled in and the pickers disabled.
            cbPeriod.SelectedIndex = 1;
            btnOk.Click += btnOk_Click;
            btnSave.Click += btnSave_Click;
        }

        internal static GroupBox Group(string text, Control list)
        {
            var box = new GroupBox { Text = text, Dock = DockStyle.Fill };
            // Without IntegralHeight false, the list would snap to whole rows instead of filling
            // the group box.
            if (list is ListBox listBox)
                listBox.IntegralHeight = false;
            box.Controls.Add(list);
            return box;
        }

        /// <summary>
        /// Выставляет даты готового периода; у произвольного периода даты остаются как есть
        /// </summary>
        private void SetPeriod(int index)
        {
            // Each preset is applied to a fresh ReportCfg, so only the StartDate and EndDate its
            // setter computes reach the pickers.
            bool custom = _periods[index] == null;
            dtpStart.Enabled = dtpEnd.Enabled = custom;
            if (custom)
                return;
            var cfg = new ReportCfg();
            _periods[index](cfg);
            dtpStart.Value = cfg.StartDate;
            dtpEnd.Value = cfg.EndDate;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Without a report there is no connection string, so the form opens empty.
            if (CurrentReport == null)
                return;
            if (_save)
                LoadPanel();
            else
                LoadLists();
        }

        /// <summary>
        /// Заполняет списки выбора из БД отчета; все пункты отмечены
        /// </summary>
        internal void LoadLists()
        {
            try
            {
                // A new DataAccessManager is built from the report's connection string, database
                // type and organization; LoadPanel and btnSave_Click build theirs the same way.
                var dbManager = new DataAccessManager(CurrentReport.ConnectionString, CurrentReport.DBType, CurrentReport.OrgId);
                // Controllers are filtered by the static idUserAutorizer, so it has to be assigned
                // before the form loads; each label is the id, a space, then the description.
                Fill(clbControllers, dbManager.GetControllers(idUserAutorizer), c => c.Id + " " + c.Description);
                Fill(clbUsers, dbManager.GetUsers(), u => u.FullName);
                Fill(clbCars, dbManager.GetCars(), c => c.Number + " " + c.Model);
                Fill(clbOrgs, dbManager.GetOrgs(), o => o.ShortName);
            }
            catch (Exception ex)
            {
                // A failure stops at the list being filled: lists before it keep their items, the
                // rest stay empty, and only a toast reports it.
                _logger.Error(ex, "Ошибка при загрузке списков отчета - " + CurrentReport.ReportName);
                FormToast.ShowToast(ex.Message);
            }
        }

        /// <summary>
        /// Заполняет список; отмечены пункты, для которых check дает true (без check - все)
        /// </summary>
        internal static void Fill<T>(CheckedListBox list, IEnumerable<T> items, Func<T, string> text, Func<T, bool> check = null)
        {
            // Clearing first makes a repeated call replace the items instead of appending; with
            // check null, every item is added checked.
            list.Items.Clear();
            foreach (var item in items)
                list.Items.Add(new Item { Value = item, Text = text(item) }, check == null || check(item));
        }

        /// <summary>
        /// Есть ли id в сохраненном списке настройки ("3,7,"); ids == null - настройки нет, отмечено все
        /// </summary>
        internal static bool Saved(string ids, long id)
        {
            // The string is split on commas and matched token by token: "3,7," gives "3", "7" and
            // a trailing empty token, so 7 matches and 17 or 37 do not.
            return ids == null || ids.Split(',').Contains(id.ToString());
        }

        internal static List<T> Checked<T>(CheckedListBox list)
        {
            // Reads CheckedItems, so unchecked entries are skipped, and the cast to T throws if
            // the list holds another type.
            return list.CheckedItems.Cast<Item>().Select(i => (T)i.Value).ToList();
        }

        /// <summary>
        /// Настройки отчета по выбору в форме
        /// </summary>
        public ReportCfg GetReportConfig()
        {
            var cfg = new ReportCfg();
            cfg.StartDate = dtpStart.Value;
            cfg.EndDate = dtpEnd.Value;
            cfg.SetTime();
            // With no report or no organization id, _orgId becomes 0.
            cfg._orgId = CurrentReport?.OrgId ?? 0;
            // Each list contributes its checked entities even when none are checked; btnOk_Click
            // only refuses an empty controller list.
            cfg.SetControllerInIds(Checked<Controller>(clbControllers));
            cfg.SetUserIds(Checked<User>(clbUsers));
            cfg.SetCarIds(Checked<Car>(clbCars));
            cfg.SetOrgIds(Checked<Organization>(clbOrgs));
            return cfg;
        }

        public void EnabledSave()
        {
            _save = true;
            // Swaps OK for Save and the name box; the lists are hidden later, when LoadPanel runs
            // from OnLoad.
            btnSave.Visible = tbNameConfig.Visible = true;
            btnOk.Visible = false;
        }

        /// <summary>
        /// Панель по типу настройки автоотчета: 1 - пользователи, 2 - ТС, 3 и 4 - организации (4 - суммарный),
        /// 5 - поступления денежных средств, 6 - поставки топлива (резервуары)
        /// </summary>
        private void LoadPanel()
        {
            var dbManager = new DataAccessManager(CurrentReport.ConnectionString, CurrentReport.DBType, CurrentReport.OrgId);
            // У сохраненной настройки отмечены ее пункты, у новой - все
            var saved = _idConfig > 0 ? dbManager.GetConfig(_idConfig) : null;
            switch (_typeConfig)
            {
                // With Is_All equal to 1, PanelUser is built without saved ids; otherwise the
                // saved controller and user ids are passed, which are null for a new setting.
                case 1: _panel = saved?.Is_All == 1 ? new PanelUser(dbManager) : new PanelUser(dbManager, saved?.ControllersID, saved?.UsersID); break;
                case 3: _panel = new PanelOrgs(dbManager, saved?.ControllersID, saved?.OrgsID); break;
                // Type 4 reuses PanelOrgs, but with the saved OrgSum list instead of OrgsID.
                case 4: _panel = new PanelOrgs(dbManager, saved?.ControllersID, saved?.OrgSum); break;
                case 5: _panel = new PanelPrice(dbManager, saved?.OrgIDTransaction); break;
                case 6: _panel = new PanelTanks(dbManager, saved?.TanksID); break;
                default: _panel = new PanelCarsSum(dbManager, saved?.ControllersID, saved?.CarsID); break;
            }
            // A new setting is named after the report until the user types another name.
            tbNameConfig.Text = _idConfig > 0 ? dbManager.GetNameConfig(_idConfig) : CurrentReport.ReportName;
            // The panel takes the place of the hidden grid; BringToFront puts it on top of the
            // z-order.
            _lists.Visible = false;
            Controls.Add(_panel);
            _panel.BringToFront();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Отчет строится по выбранным контроллерам: без них он не имеет смысла
            if (clbControllers.CheckedItems.Count == 0)
            {
                FormToast.ShowToast(_loc.GetString("SelectController"));
                return;
            }
            try
            {
                // The finally block restores the cursor even if preparation throws, and a throw
                // also skips setting DialogResult below.
                Cursor.Current = Cursors.WaitCursor;
                PrepareData(GetReportConfig());
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            // Setting DialogResult on a form shown modally closes it with OK.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Заполняет вспомогательные таблицы отчетов, которые строятся по ним
        /// </summary>
        internal void PrepareData(ReportCfg cfg)
        {
            // The report is matched by class and the first matching branch wins; other reports
            // need no preparation. The sync processes receive the period as longs from ReportCfg
            // and the ids as arrays.
            if (CurrentReport is ReportsModel.ReportLevelMetersFillings)
                new SyncLevelMetersData.Sync().Process(cfg.StartDateAsLong, cfg.EndDateAsLong, cfg.ControllerIds.ToArray());
            else if (CurrentReport is ReportLimitsUsers)
                new SyncLimitsUsers.Sync().Process(cfg.StartDateAsLong, cfg.EndDateAsLong, cfg.UsersIds.ToArray());
            else if (CurrentReport is ReportsModel.ReportSyncLevelMetersFillings)
                new SynchronizationFillings().Process();
        }

        /// <summary>
        /// Сохраняет выбор панели как настройку автоотчета (_idConfig = 0 - новая настройка)
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            var dbManager = new DataAccessManager(CurrentReport.ConnectionString, CurrentReport.DBType, CurrentReport.OrgId);
            var auto = new ConfigAutoReports();
            // A null organization id becomes 0 and is narrowed to int for the save calls.
            int org = (int)(CurrentReport.OrgId ?? 0);
            string name = tbNameConfig.Text;
            ConfigConfiguration config;
            // The guarded PanelOrgs case for type 4 must come before the plain PanelOrgs case, or
            // summed settings would be saved as ordinary organization settings.
            switch (_panel)
            {
                case PanelUser p: config = auto.UserReportSaveConfig(_idConfig, _typeConfig, dbManager, p, name, org, false); break;
                case PanelOrgs p when _typeConfig == 4: config = auto.SumOrgsReportSaveConfig(_idConfig, _typeConfig, dbManager, p, name, 1, org); break; // суммы по дням (1), как ReportSumPeriods.Day в ReportCfg
                case PanelOrgs p: config = auto.OrgsReportSaveConfig(_idConfig, _typeConfig, dbManager, p, name, org); break;
                case PanelPrice p: config = auto.TransactionReportSaveConfig(_idConfig, _typeConfig, p, name, org); break;
                case PanelTanks p: config = auto.TanksReportSaveConfig(_idConfig, _typeConfig, p, name, org); break;
                // The default case casts to PanelCarsSum, so a panel of any other unlisted type
                // throws here.
                default: config = auto.CarsReportSaveConfig(_idConfig, _typeConfig, dbManager, (PanelCarsSum)_panel, name, org); break;
            }
            // The same _idConfig > 0 test as in LoadPanel decides between update and insert.
            if (_idConfig > 0)
                dbManager.UpdateConfig(config);
            else
                dbManager.AddNewConfig(config);
            DialogResult = DialogResult.OK;
        }
    }
}
