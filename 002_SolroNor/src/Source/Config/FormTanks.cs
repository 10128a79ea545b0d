using SolroNor.Data;
using SolroNor.Utils;
using SolroNor.Properties;
using BLToolkit.Data.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using static SolroNor.ExtensionMethods;
using static SolroNor.FormMain;
namespace SolroNor.Source.Config
{


public partial class FormTanks : Form
    {
        /// <summary>
        /// Strings for prompts and captions; error texts come from _loc2.
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(FormTanks).Assembly);
        public static ResourceManager _loc2 = new ResourceManager("SolroNor.Errors", typeof(FormTanks).Assembly);
        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set by the caller before editing. When false, the edit dialog opens with OK disabled, so
        /// the tank can be viewed but not saved.
        /// </summary>
        public bool CurrentUserAdmin;

        public FormTanks()
        {
            InitializeComponent();
            // поддержка отрисовки DataGridView в два буфера
            DoubleBuffer.DoubleBuffered(dataGridViewTanks, true);
          
        }

        #region // Events Handlers
        /// <summary>
        /// Загрузка формы
        /// </summary>
        private void FormTanks_Load(object sender, EventArgs e)
        {
            // если не нажат шифт - загружаем настройки формы
            if ((ModifierKeys & Keys.Shift) == 0)
                this.RestoreWindowSettings(Settings.Default.FormTanksLocation);
            else
                this.Location = new Point(0, 0);
        }

        /// <summary>
        /// Закрытие формы
        /// </summary>
        private void FormTanks_FormClosing(object sender, FormClosingEventArgs e)
        {
            // если не нажат шифт - сохраняем настройки формы
            if ((ModifierKeys & Keys.Shift) == 0)
                this.SaveWindowSettings("FormTanksLocation");
        }

        /// <summary>
        /// Событие после отображения формы
        /// </summary>
        private void FormTanks_Shown(object sender, EventArgs e)
        {
            // The grid is first filled here, once the window is visible. Each add, edit or delete
            // reloads it afterwards.
            UpdateDataGridView();
        }

        /// <summary>
        /// кнопка Add
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddTank();
        }

        /// <summary>
        /// кнопка Config
        /// </summary>
        private void btnConfig_Click(object sender, EventArgs e)
        {
            ConfigTank();
        }

        /// <summary>
        /// кнопка Delete
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteTank();
        }
        #endregion

        #region -- Functions --

        /// <summary>
        /// Обновление данных в таблице dataGridViewTanks
        /// </summary>
        private void UpdateDataGridView()
        {
            using (var fendevikDB = new FendevikDB())
            {
                try
                {
                    // "песочные часы"
                    this.Cursor = Cursors.WaitCursor;

                    // загружаем список резервуаров
                    List<DbTanks> tankList = DataManager.Instance.GetTankList();

                    // заполняем таблицу для отображения
                    bindingSourceTanks.DataSource = tankList;

                    // оформление и скрытие колонок
                    if (tankList.Count() == 0)
                    {
                        // With no tanks, the columns are cleared so the grid shows no headers at
                        // all.
                        dataGridViewTanks.AutoGenerateColumns = false;
                        dataGridViewTanks.Columns.Clear();
                    }
                    else
                    {
                        dataGridViewTanks.AutoGenerateColumns = true;
                        // Mono's grid makes its columns only when it is bound: bound again while it has none.
                        if (dataGridViewTanks.Columns.Count == 0) { dataGridViewTanks.DataSource = null; dataGridViewTanks.DataSource = bindingSourceTanks; }
                        // Only the first seven generated columns stay visible. Cell 0 is read as
                        // the tank id when editing or deleting, so the property order of DbTanks
                        // must keep Id first.
                        for (int i = 7; i < dataGridViewTanks.Columns.Count; i++)
                        {
                            dataGridViewTanks.Columns[i].Visible = false;
                        }
                    }
                }
                finally
                {
                    // обычный курсор
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Удаление резервуара
        /// </summary>
        private void DeleteTank()
        {
            if (dataGridViewTanks.SelectedRows.Count == 0)
                return;

            using (new CenterWinDialog(this))
            {
                // Declining returns before any database connection is opened.
                if (MessageBox.Show(_loc.GetString("DoDeleteTank"), _loc.GetString("CAPTION_Confirmation"),
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
            }

            using (FendevikDB fendevikDB = new FendevikDB())
            {
                try
                {
                    // "песочные часы"
                    this.Cursor = Cursors.WaitCursor;

                    // удаляем все выделенные резервуары
                    foreach (DataGridViewRow row in dataGridViewTanks.SelectedRows)
                    {
                        // A non-numeric id makes int.Parse throw, and the catch below then
                        // abandons all remaining selected rows.
                        string sId = dataGridViewTanks.Rows[row.Index].Cells[0].Value.ToString();
                        int indexDelete = int.Parse(sId);

                        // проверяем, нет ли контроллеров прявязанных к резервуару
                        if (fendevikDB.Controllers.Join(
                                fendevikDB.Communication,
                                cont => cont.Id, com => com.IDController,
                                (cont, com) => new { cont, com })
                            .Where(h => (h.com.IDTank == indexDelete) &&
                                        (h.cont.IsDeleted != 0))
                            .Select(h => h.cont)
                            .Count() != 0)

                        // повідомлення - резервуар не можливо видалити
                        {
                            using (new CenterWinDialog(this))
                                MessageBox.Show(_loc2.GetString("LinkedTankNotDeletable"), _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // Only this tank is skipped; the other selected rows are still
                            // processed.
                            continue;
                        }

                        // выбираем резервуар из базы
                        var query = fendevikDB.Tanks.Where(c => c.Id == indexDelete);

                        // проверка
                        if (query.Count() != 0)
                        {
                            DbTanks tank = query.First();

                            // флаг разрешения удаления
                            bool confirmAction = true;

                            // предупреждение, что у резервуара есть владелец
                            if (tank.IdOrganization != 0)
                            {
                                // A tank with a non-zero IdOrganization is never deleted here; the
                                // user is told to unlink it first.
                                confirmAction = false;

                                // уведомление об отвязке
                                string msg = _loc2.GetString("UnlinkTankBeforeDeletion");

                                using (new CenterWinDialog(this))
                                    MessageBox.Show(msg, _loc.GetString("CAPTION_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }

                            if (confirmAction)
                            {
                                // помечаем резервуар как удаленный
                                tank.IsDeleted = 0;
                                // Stored as local-time ticks, counted in 100 ns units from
                                // 0001-01-01.
                                tank.DateDelete = DateTime.Now.Ticks;
                                fendevikDB.Update(tank);

                                // Logged only after the update returns. If Update throws, no log
                                // entry is written.
                                FendevikDbLogActionUser.Insert(
                                    string.Format(_locAction.GetString("TankDelete"), // 1. Удаление резервуара "{0}".
                                    tank.Description)
                                );
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    fendevikDB?.RollbackTransaction();

                    // ошибка удаления
                    string msg = _loc2.GetString("TankDeletionError") + "\r\n" + ex.Message;
                    _logger.Error(ex, msg);
                    using (new CenterWinDialog(this))
                        MessageBox.Show(msg, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // обычный курсор
                    this.Cursor = Cursors.Default;
                }
            }

            // обновляем только после закрытия транзакции в БД
            UpdateDataGridView();
        }

        /// <summary>
        /// Добавление резервуара
        /// </summary>
        private void AddTank()
        {
            // показываем диалог и добавляем запись в БД
            using (var fendevikDB = new FendevikDB())
            {
                try
                {
                    // подготовка формы с заполненными полями
                    FormTankConfig formTank = new FormTankConfig();
                    DbTanks tank = new DbTanks();
                    DbTankSections section = new DbTankSections();
                    // With organisations in use, a new tank starts linked to the current one, and
                    // it stays undeletable until unlinked.
                    if (DataManager.Instance.UseOrg)
                        tank.IdOrganization = DataManager.Instance.CurrentOrg.Id;
                    // The dialog edits these objects and hands them back through Tank and
                    // Section1. Cancelling returns without refreshing the grid.
                    formTank.Tank = tank;
                    formTank.Section1 = section;

                    // показ формы
                    if (formTank.ShowDialog(this) != DialogResult.OK)
                        return;

                    // "песочные часы"
                    this.Cursor = Cursors.WaitCursor;

                    // добавление резервуара в БД
                    tank = formTank.Tank;
                    fendevikDB.Insert(tank);

                    FendevikDbLogActionUser.Insert(
                        string.Format(_locAction.GetString("TankInsert"), // 1. Добавление резервуара "{0}".
                        tank.Description)
                    );

                    // получаем вставленный, тк нам нужен его id для вставки секций
                    DbTanks addedTank = fendevikDB.Tanks
                        .Where(c => tank.Description == c.Description && tank.IdOrganization == c.IdOrganization)
                        .OrderByDescending(c => c.Id)
                        .First();

                    // The tank id comes from a lookup by description and organisation, so the
                    // section is attached to the newest tank matching both.
                    section = formTank.Section1;
                    section.IdTank = addedTank.Id;

                    fendevikDB.Insert(section);
                }
                catch (Exception ex)
                {
                    fendevikDB?.RollbackTransaction();

                    // ошибка добавления резервуара
                    string msg = _loc2.GetString("TankAddError") + "\r\n" + ex.Message;
                    _logger.Error(ex, msg);
                    using (new CenterWinDialog(this))
                        MessageBox.Show(msg, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // обычный курсор
                    this.Cursor = Cursors.Default;
                }
            }

            // обновляем только после закрытия транзакции в БД
            UpdateDataGridView();
        }

        /// <summary>
        /// Настройка резервуара
        /// </summary>
        private void ConfigTank()
        {
            // показываем диалог и обновляем запись в БД
            using (var fendevikDB = new FendevikDB())
            {
                try
                {
                    // проверяем, что резервуар выделен
                    if (dataGridViewTanks.SelectedRows.Count != 1)
                        return;
                    // Exactly one row must be selected; otherwise the method returns before the
                    // refresh.
                    int row = dataGridViewTanks.SelectedRows[0].Index;
                    string sId = dataGridViewTanks.Rows[row].Cells[0].Value.ToString();
                    int idRecord = int.Parse(sId);

                    // подготовка формы с заполненными полями
                    FormTankConfig form = new FormTankConfig();

                    // выбираем резервуар из базы
                    var query1 = fendevikDB.Tanks.Where(tank => tank.Id == idRecord);
                    // First throws if the row no longer exists, and the user sees it as an update
                    // error.
                    form.Tank = query1.First();

                    // выбираем секцию резервуара
                    var query2 = fendevikDB.TankSections.Where(section => section.IdTank == form.Tank.Id);
                    // A tank without a section row also fails here, because First needs at least
                    // one match.
                    form.Section1 = query2.First();

                    // сохраняем для журнала истории действий изначальный объект резервуара
                    // через клонирование
                    DbTanks originTank = form.Tank.Clone() as DbTanks;
                    // Both snapshots are cloned before the dialog opens, so the log compares the
                    // values as they were first loaded.
                    DbTankSections originSection = form.Section1.Clone() as DbTankSections;

                    // Non-admins can still open the dialog, but they cannot confirm changes.
                    if (CurrentUserAdmin)
                        form.OKBtn.Enabled = true;
                    else
                        form.OKBtn.Enabled = false;

                    // показываем форму
                    if (form.ShowDialog(this) != DialogResult.OK)
                        return;

                    // обновляем запись в БД
                    fendevikDB.Update(form.Tank);
                    // Tank and section are written by separate calls. The log below runs only if
                    // both succeed.
                    fendevikDB.Update(form.Section1);

                    // сравниваем значения, журналируем
                    DbTanks modifiedTank = form.Tank.Clone() as DbTanks;
                    DbTankSections modifiedSection = form.Section1.Clone() as DbTankSections;

                    // Compares the pre-dialog clones with the saved values to decide what gets
                    // logged.
                    FendevikDbLogActionUser.UpdateTank(originTank, modifiedTank);
                    FendevikDbLogActionUser.UpdateSection(originSection, modifiedSection);
                }
                catch (Exception ex)
                {
                    fendevikDB?.RollbackTransaction();

                    // ошибка обновления резервуара
                    string msg = _loc2.GetString("TankUpdateError") + "\r\n" + ex.Message;
                    _logger.Error(ex, msg);
                    using (new CenterWinDialog(this))
                        MessageBox.Show(msg, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // обновляем только после закрытия транзакции в БД
            UpdateDataGridView();
        }
        #endregion

        /// <summary>
        /// Double-clicking a row does the same as the Config button.
        /// </summary>
        private void dataGridViewTanks_DoubleClick(object sender, EventArgs e)
        {
            ConfigTank();
        }
    }
}
