using System;
using System.Collections;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using NLog;
using SolroNor.Data;
using SolroNor.Source.Config.Jornal;

namespace SolroNor.Config
{
    /// <summary>
    /// Окно журнала организации (BaseJornal: пополнения счёта, цены): постранично все записи или записи
    /// за период, для цен ещё и по виду топлива (WithFuelsFilter).
    /// </summary>
    public class FiltredJornalForm : Form
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        private const int PageSize = 50;
        private readonly ResourceManager _loc;
        private readonly ResourceManager _locDialogs;
        private int _page;

        private readonly ToolStrip toolStripFilter = new ToolStrip();
        private readonly DateTimePicker dateTimePickerFrom = new DateTimePicker();
        private readonly DateTimePicker dateTimePickerTo = new DateTimePicker();
        private readonly ToolStripComboBox toolStripComboBoxFuel = new ToolStripComboBox();
        private readonly ToolStripButton toolStripButtonFind = new ToolStripButton("Найти");
        private readonly ToolStripButton toolStripButtonAll = new ToolStripButton("Все записи");
        private readonly ToolStripButton toolStripButtonPrev = new ToolStripButton("<");
        private readonly ToolStripLabel toolStripLabelPage = new ToolStripLabel();
        private readonly ToolStripButton toolStripButtonNext = new ToolStripButton(">");
        private readonly DataGridView dataGridViewJornal = new DataGridView();

        public FiltredJornalForm(ResourceManager loc, ResourceManager locDialogs)
        {
            _loc = loc;
            _locDialogs = locDialogs;
            Size = new System.Drawing.Size(640, 480);
            StartPosition = FormStartPosition.CenterParent;
            dateTimePickerFrom.Format = dateTimePickerTo.Format = DateTimePickerFormat.Short;
            dateTimePickerFrom.Width = dateTimePickerTo.Width = 100;
            dateTimePickerFrom.Value = DateTime.Today.AddMonths(-1);
            toolStripComboBoxFuel.DropDownStyle = ComboBoxStyle.DropDownList;
            toolStripFilter.Items.AddRange(new ToolStripItem[] {
                new ToolStripLabel("С"), new ToolStripControlHost(dateTimePickerFrom),
                new ToolStripLabel("по"), new ToolStripControlHost(dateTimePickerTo),
                toolStripComboBoxFuel, toolStripButtonFind, new ToolStripSeparator(), toolStripButtonAll,
                toolStripButtonPrev, toolStripLabelPage, toolStripButtonNext });
            dataGridViewJornal.Dock = DockStyle.Fill;
            dataGridViewJornal.ReadOnly = true;
            dataGridViewJornal.AllowUserToAddRows = false;
            dataGridViewJornal.RowHeadersVisible = false;
            dataGridViewJornal.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            Controls.Add(dataGridViewJornal);
            Controls.Add(toolStripFilter);
            toolStripButtonFind.Click += (s, e) => ShowPeriod();
            toolStripButtonAll.Click += (s, e) => ShowPage(0);
            toolStripButtonPrev.Click += (s, e) => ShowPage(_page - 1);
            toolStripButtonNext.Click += (s, e) => ShowPage(_page + 1);
            Shown += FiltredJornalForm_Shown;
        }

        public BaseJornal Jornal { get; set; }

        /// <summary>
        /// Показывать выбор вида топлива (журнал цен).
        /// </summary>
        public bool WithFuelsFilter { get; set; }

        private void FiltredJornalForm_Shown(object sender, EventArgs e)
        {
            Text = Jornal.GetJornalName();
            toolStripComboBoxFuel.Visible = WithFuelsFilter;
            if (WithFuelsFilter)
            {
                toolStripComboBoxFuel.ComboBox.DisplayMember = "ShortName";
                toolStripComboBoxFuel.ComboBox.DataSource = Jornal.GetFuelsType();
            }
            ShowPage(0);
        }

        /// <summary>
        /// Страница журнала без фильтра; номер страницы ограничен числом записей.
        /// </summary>
        private void ShowPage(int page)
        {
            try
            {
                int pages = Math.Max(1, (Jornal.GetDataCount() + PageSize - 1) / PageSize);
                _page = Math.Max(0, Math.Min(page, pages - 1));
                ShowRows(Jornal.GetData(_page, PageSize));
                toolStripLabelPage.Text = string.Format("{0} / {1}", _page + 1, pages);
                toolStripButtonPrev.Enabled = _page > 0;
                toolStripButtonNext.Enabled = _page < pages - 1;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Журнал {0}", Jornal.GetType().Name);
                MessageBox.Show(ex.Message, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Записи за выбранные дни целиком (с 00:00:00 первого по 23:59:59 последнего).
        /// </summary>
        private void ShowPeriod()
        {
            DateTime from = dateTimePickerFrom.Value.Date;
            DateTime to = dateTimePickerTo.Value.Date.AddDays(1).AddSeconds(-1);
            if (from > to)
            {
                MessageBox.Show(_loc.GetString("ErrorStartEndDate"));
                return;
            }
            try
            {
                DbFuelsType fuel = toolStripComboBoxFuel.ComboBox.SelectedItem as DbFuelsType;
                ShowRows(WithFuelsFilter && fuel != null ? Jornal.GetData(from, to, fuel.Id) : Jornal.GetData(from, to));
                toolStripLabelPage.Text = string.Empty;
                toolStripButtonPrev.Enabled = toolStripButtonNext.Enabled = false;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Журнал {0} за период", Jornal.GetType().Name);
                MessageBox.Show(ex.Message, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ShowRows(IList list)
        {
            dataGridViewJornal.DataSource = list;
        }
    }
}
