using System;
using System.Linq;
using System.Windows.Forms;
using NLog;
using SolroNor.Data;

namespace SolroNor.Source
{
    /// <summary>
    /// Журнал действий пользователей программы (log_action_users) за выбранные дни, новые первыми; для администратора.
    /// </summary>
    public class FormActionUsersForAdmin : Form
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();

        private readonly ToolStrip toolStripFilter = new ToolStrip();
        private readonly DateTimePicker dateTimePickerFrom = new DateTimePicker();
        private readonly DateTimePicker dateTimePickerTo = new DateTimePicker();
        private readonly ToolStripButton toolStripButtonFind = new ToolStripButton("Показать");
        private readonly DataGridView dataGridViewActions = new DataGridView();

        public FormActionUsersForAdmin()
        {
            Text = "Действия пользователей";
            Size = new System.Drawing.Size(800, 500);
            StartPosition = FormStartPosition.CenterParent;
            dateTimePickerFrom.Format = dateTimePickerTo.Format = DateTimePickerFormat.Short;
            dateTimePickerFrom.Width = dateTimePickerTo.Width = 100;
            // From starts a week before today. To keeps the picker's default of now, and only its
            // date is used.
            dateTimePickerFrom.Value = DateTime.Today.AddDays(-7);
            toolStripFilter.Items.AddRange(new ToolStripItem[] {
                new ToolStripLabel("С"), new ToolStripControlHost(dateTimePickerFrom),
                new ToolStripLabel("по"), new ToolStripControlHost(dateTimePickerTo), toolStripButtonFind });
            dataGridViewActions.Dock = DockStyle.Fill;
            dataGridViewActions.ReadOnly = true;
            dataGridViewActions.AllowUserToAddRows = false;
            dataGridViewActions.RowHeadersVisible = false;
            dataGridViewActions.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridViewActions.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            dataGridViewActions.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dataGridViewActions.Columns.Add("Date", "Дата");
            dataGridViewActions.Columns.Add("UserName", "Пользователь");
            dataGridViewActions.Columns.Add("IpAddress", "IP адрес");
            dataGridViewActions.Columns.Add("Description", "Действие");
            Controls.Add(dataGridViewActions);
            Controls.Add(toolStripFilter);
            // The grid loads when the form is first shown and on each button press. Changing the
            // dates alone does not reload it.
            toolStripButtonFind.Click += (s, e) => UpdateDataGridView();
            Shown += (s, e) => UpdateDataGridView();
        }

        /// <summary>
        /// Действия с 00:00:00 первого дня по 23:59:59 последнего; пользователь, которого уже нет в базе, показывается по id.
        /// </summary>
        private void UpdateDataGridView()
        {
            long dateFrom = dateTimePickerFrom.Value.Date.Ticks;
            // A To day becomes 23:59:59 of that day, so an action at 23:59:59.5 falls outside the
            // range. If From is after To, the range is empty.
            long dateTo = dateTimePickerTo.Value.Date.AddDays(1).AddSeconds(-1).Ticks;
            // Rows are cleared before the query, so after a failure the grid stays empty.
            dataGridViewActions.Rows.Clear();
            try
            {
                using (FendevikDB db = new FendevikDB())
                {
                    // DefaultIfEmpty makes this a left join. An action whose user no longer exists
                    // is still listed, with a null UserName.
                    var list = (from a in db.LogActionUser
                                from u in db.Users.Where(u => u.Id == a.idUser).DefaultIfEmpty()
                                where a.DateTimeAction >= dateFrom && a.DateTimeAction <= dateTo
                                orderby a.DateTimeAction descending
                                select new { a.DateTimeAction, a.idUser, UserName = u.FullName, a.IpAdress, a.Description }).ToList();
                    // Ticks become a DateTime shown in the current culture's format.
                    foreach (var a in list)
                        dataGridViewActions.Rows.Add(new DateTime(a.DateTimeAction).ToString(), a.UserName ?? a.idUser.ToString(), a.IpAdress, a.Description);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Журнал действий пользователей");
                // A failure is shown to the user as well as logged.
                MessageBox.Show(ex.Message, FormMain._loc2.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
