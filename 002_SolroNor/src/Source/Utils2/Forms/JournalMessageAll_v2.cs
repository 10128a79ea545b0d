/*
 * Lists one controller's journal messages for a chosen range of whole days in a grid, and can
 * export the listed rows to a PDF. The range is kept in _start (always midnight) and _end (always
 * 23:59:59), and is changed through toolbar buttons that open a date dialog. Search turns both
 * bounds into seconds since 1970 and queries Journal_v2 rows for the current Controller. Each row
 * is wrapped in a ListMessageJournal_v2, bound to the grid, and coloured when that wrapper flags
 * it. A click on one of the first three column headers changes the sort key and runs the search
 * again. The PDF export reads _listMessage, so it contains whatever the last search produced.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;


namespace SolroNor.Source.Utils2.Forms
{
    /// <summary>
    /// Holds the date range, the sort column and the last search result between clicks, so every
    /// handler works on that shared state.
    /// </summary>
    public class JournalMessageAll_v2 : Form
    {
        /// <summary> Начальная дата выборки </summary>
        private DateTime _start;
        /// <summary> Конечная дата выборки </summary>
        private DateTime _end;
        /// <summary> Db контроллера </summary>
        private SolroNor.Data.DbController _controller;
        /// <summary> Колонка сортировки </summary>
        private int _columnClickSort;
        /// <summary> Список пользователей </summary>
        List<SolroNor.Data.DbUsers> _usersList;
        /// <summary> Список машин </summary>
        List<SolroNor.Data.FendevikDbCars> _carsList;

        /// <summary>
        /// Db контроллера
        /// </summary>
        public SolroNor.Data.DbController Controller
        {
            get
            {
                return _controller;
            }
            set
            {
                // Search and row building both read this value, so it has to be set before the
                // search button is used.
                _controller = value;
            }
        }

        /// <summary> Переменная для работы с базой sqlite </summary>
        private SolroNor.Data.FendevikDB _db = new SolroNor.Data.FendevikDB();

        /// <summary> Список сообщений рассчитанных на вывод в грид </summary>
        private System.Collections.Generic.List<SolroNor.Data.ListMessageJournal_v2> _listMessage = new System.Collections.Generic.List<SolroNor.Data.ListMessageJournal_v2>();

        public JournalMessageAll_v2()
        {
            InitializeComponent();

            DateTime t = DateTime.Now;
            // If today is day D, _end is D at 23:59:59 and _start is D-7 at 23:59:59 plus one
            // second, that is D-6 at 00:00:00, so the default range covers seven calendar days
            // including today.
            _end = new DateTime(t.Year, t.Month, t.Day, 23, 59, 59);
            _start = _end.AddDays(-7).AddSeconds(1);

            toolStripButtonBeginDate.Text = DateTimeToString(_start);
            toolStripButtonEndDate.Text = DateTimeToString(_end);

            // Users and cars are read into lists once, when the form opens. The same lists are
            // passed to every row built by later searches, so changes made to those tables
            // afterwards are not seen.
            _usersList = (from uc in _db.Users select uc).ToList();
            _carsList = (from uc in _db.Cars select uc).ToList();
        }

        /// <summary>
        /// Нажатие кнопки даты начала
        /// </summary>
        private void toolStripButtonBeginDate_Click(object sender, EventArgs e)
        {
            SolroNor.Config.FormDateTime dateTime = new SolroNor.Config.FormDateTime();
            dateTime.CurrentDateTime = _start;
            // Converts the button's location to screen coordinates and moves it down by the
            // button's height, so the date dialog opens just under the button.
            Point p = this.PointToScreen(toolStripButtonBeginDate.Bounds.Location);
            p.Y = p.Y + Convert.ToInt32(toolStripButtonBeginDate.Size.Height);
            dateTime.Location = p;
            if (dateTime.ShowDialog() == DialogResult.OK)
            {
                // The picked value is compared before it is cut to midnight, and a start later
                // than the current end is refused.
                if (IsYesRight(dateTime.CurrentDateTime, _end) == true)
                {
                    // Only the date part is kept, and the time is forced to 00:00:00.
                    _start = new DateTime(dateTime.CurrentDateTime.Year, dateTime.CurrentDateTime.Month, dateTime.CurrentDateTime.Day, 0, 0, 0);
                    toolStripButtonBeginDate.Text = DateTimeToString(_start);
                }
                else
                {
                    MessageBox.Show(SolroNor.FormMain._loc2.GetString("ErrorStartEndDate"));
                }
            }
        }

        /// <summary>
        /// Нажатие кнопки даты окончания
        /// </summary>
        private void toolStripButtonEndDate_Click(object sender, EventArgs e)
        {
            SolroNor.Config.FormDateTime dateTime = new SolroNor.Config.FormDateTime();
            dateTime.CurrentDateTime = _end;
            Point p = this.PointToScreen(toolStripButtonEndDate.Bounds.Location);
            p.Y = p.Y + Convert.ToInt32(toolStripButtonEndDate.Size.Height);
            dateTime.Location = p;
            if (dateTime.ShowDialog() == DialogResult.OK)
            {
                // The new end is checked against _start, which is at midnight, so an end on the
                // same day as the start is accepted.
                if (IsYesRight(_start, dateTime.CurrentDateTime) == true)
                {
                    // The time is forced to 23:59:59 so that the last selected day is fully
                    // included.
                    _end = new DateTime(dateTime.CurrentDateTime.Year, dateTime.CurrentDateTime.Month, dateTime.CurrentDateTime.Day, 23, 59, 59);
                    toolStripButtonEndDate.Text = DateTimeToString(_end);
                }
                else
                {
                    MessageBox.Show(SolroNor.FormMain._loc2.GetString("ErrorEndStartDate"));
                }
            }
        }

        /// <summary>
        /// Приводит время к заданному формату для дальнейшего вывода ее в toolStripButton
        /// </summary>
        /// <param name="t">Время которое приводится</param>
        /// <returns>Строка которая возвращается</returns>
        private string DateTimeToString(DateTime t)
        {
            // The result is the culture-dependent short date, with no time part shown.
            return t.ToShortDateString();
        }

        /// <summary>
        /// Проверка правильно ли выбраны дата и время
        /// </summary>
        /// <param name="end">Дата за которой следует start</param>
        /// <param name="start">Дата за которой следует end</param>
        /// <returns></returns>
        private bool IsYesRight(DateTime start, DateTime end)
        {
            // Equal values count as valid, which allows a range of a single day.
            if (start <= end)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Runs the search. It queries the journal, sorts by the chosen column, wraps each record
        /// for display, binds the result and colours flagged rows. A Stopwatch times each stage and
        /// writes it to Trace.
        /// </summary>
        private void toolStripSearchEventClick(object sender, EventArgs e)
        {
            _listMessage.Clear();
            bindingSourceMessage.DataSource = null;
            // Auto-sizing is off while rows are built and bound, and it is switched back on at the
            // end. Columns are generated from the bound item type, even though the designer turns
            // generation off.
            this.dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            this.dataGridView1.AutoGenerateColumns = true;
            // The bounds are rebuilt from their date parts, so the query always covers whole days
            // whatever time the fields hold.
            DateTime start = new DateTime(_start.Year, _start.Month, _start.Day, 0, 0, 0);
            DateTime end = new DateTime(_end.Year, _end.Month, _end.Day, 23, 59, 59);

            // The epoch has DateTimeKind.Unspecified, so local wall-clock times are turned into
            // seconds with no time-zone shift. For example, one day after the epoch gives 86400.
            DateTime epochTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
            double start_sec = (start - epochTime).TotalSeconds;
            double end_sec = (end - epochTime).TotalSeconds;

            var sw = new Stopwatch();
            sw.Start();
            // A new FendevikDB is made for every search. It is also passed by ref to every row
            // wrapper and is the one closed in FormClosing.
            _db = new SolroNor.Data.FendevikDB();
            // The query is deferred and is only executed by ToList below, so the database read
            // falls inside the "SORT DATA" timing.
            var list = (from uc in _db.Journal_v2
                        where _controller.Id == uc.IdController && uc.TimeDateMessage >= start_sec && uc.TimeDateMessage <= end_sec
                        orderby uc.TimeDateMessage
                        select uc);
            sw.Stop();
            Trace.WriteLine("READ DATA in DB: " + sw.ElapsedMilliseconds);
            sw.Restart();

            // _columnClickSort starts at 0, so the first search sorts by Id. Values 1 and 2 sort
            // by time and by message id, and any other value keeps the query's time order.
            switch (_columnClickSort)
            {
                case 0: list = list.OrderBy(c => c.Id); break;
                case 1: list = list.OrderBy(c => c.TimeDateMessage); break;
                case 2: list = list.OrderBy(c => c.IdMessage); break;
                default: break;
            }
            List<SolroNor.Data.FendevikDbJournalMessage_v2> bs = list.ToList();
            sw.Stop();
            Trace.WriteLine("SORT DATA: " + sw.ElapsedMilliseconds);
            sw.Restart();
            int index = 0;
            List<SolroNor.Config.JournalMessageAll.MessageColor> L_color = new List<SolroNor.Config.JournalMessageAll.MessageColor>();
            foreach (var b in bs)
            {
                bool c = false;
                // index is the row's position in the sorted list, and c comes back true when the
                // wrapper wants this row coloured.
                SolroNor.Data.ListMessageJournal_v2 list_message = new SolroNor.Data.ListMessageJournal_v2(_controller, index, b, _usersList, _carsList, ref _db, out c);
                _listMessage.Add(list_message);
                if (c == true)
                {
                    SolroNor.Config.JournalMessageAll.MessageColor messageColor = new SolroNor.Config.JournalMessageAll.MessageColor();
                    // Every record is added, so Count - 1 equals index. It is also the grid row
                    // index, because the grid shows _listMessage in the same order.
                    messageColor.Index = _listMessage.Count - 1;
                    messageColor.ColorDataGridViewRow = list_message.color;
                    L_color.Add(messageColor);
                }
                index++;
            }
            Trace.WriteLine("PARSING DATA: " + sw.ElapsedMilliseconds);
            sw.Restart();
            bindingSourceMessage.DataSource = _listMessage;
            // Mono's grid makes no columns when only the BindingSource's list changes: bind it again.
            dataGridView1.DataSource = null;
            dataGridView1.DataSource = bindingSourceMessage;
            sw.Stop();
            Trace.WriteLine("SET DATA: " + sw.ElapsedMilliseconds);
            // Colours can only be applied after binding, because the grid rows exist only then.
            // Both the normal and the selection colours are set, so a flagged row keeps its colour
            // when selected, with black text.
            for (int i = 0; i < L_color.Count; i++)
            {
                this.dataGridView1.Rows[L_color[i].Index].DefaultCellStyle.BackColor = L_color[i].ColorDataGridViewRow;
                this.dataGridView1.Rows[L_color[i].Index].DefaultCellStyle.SelectionBackColor = L_color[i].ColorDataGridViewRow;
                this.dataGridView1.Rows[L_color[i].Index].DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                this.dataGridView1.Rows[L_color[i].Index].DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            }
            // Marks the header of the sort column. If that column does not exist, the exception is
            // swallowed.
            try
            {
                this.dataGridView1.Columns[_columnClickSort].HeaderCell.Style.BackColor = Color.LightBlue;
                this.dataGridView1.Columns[_columnClickSort].HeaderCell.Style.SelectionBackColor = Color.LightBlue;
            }
            catch
            { }
            sw.Restart();
            // Once the data is in, rows and columns are auto-sized to their content, and columns 1
            // and 3 wrap their text. These two lines are outside any try, so they need at least
            // four generated columns.
            this.dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridView1.Columns[3].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.Columns[1].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            sw.Stop();
            Trace.WriteLine("datagrid resize: " + sw.ElapsedMilliseconds);
        }

        private void JournalMessageAll_v2_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closes the database object that _db holds at closing time, which is the one from the
            // last search, or the one from the field initializer if no search ran.
            _db.Close();
        }

        private void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // Clears the highlight from the previous sort column before a new one is chosen.
                this.dataGridView1.Columns[_columnClickSort].HeaderCell.Style.BackColor = SystemColors.Control;

                // Only columns 0 to 2 change the sort key. A click on any other header still runs
                // the search again with the old key.
                if (e.ColumnIndex >= 0 && e.ColumnIndex <= 2)
                    _columnClickSort = e.ColumnIndex;

                this.dataGridView1.Columns[_columnClickSort].HeaderCell.Style.BackColor = Color.LightBlue;
                toolStripSearchEventClick(null, null);
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// Sets the range to today's whole day and updates the button texts, but does not run a
        /// search.
        /// </summary>
        private void toolStripButtonTodayEventClick(object sender, EventArgs e)
        {
            DateTime t = DateTime.Now;
            _start = new DateTime(t.Year, t.Month, t.Day, 0, 0, 0);
            _end = new DateTime(t.Year, t.Month, t.Day, 23, 59, 59);

            toolStripButtonBeginDate.Text = DateTimeToString(_start);
            toolStripButtonEndDate.Text = DateTimeToString(_end);
        }

        private void toolStripButtonTheEndEventClick(object sender, EventArgs e)
        {
            try
            {
                this.dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
                // Scrolls so that the last row is shown first. On an empty grid the index is -1,
                // and the exception this throws is swallowed.
                dataGridView1.FirstDisplayedCell = dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[0];
            }
            catch
            {
                ;
            }
        }

        #region сохранить в PDF
        /// <summary>
        /// Writes the last search result to Journal.pdf in the current working directory, replacing
        /// any existing file. Pages are landscape A4, and the text uses Arial from the system Fonts
        /// folder with Identity-H encoding, so Cyrillic text can be shown. Any failure is reported
        /// in a message box.
        /// </summary>
        private void toolStripButtonPdfEventClick(object sender, EventArgs e)
        {
            try
            {
                if (File.Exists(@"Journal.pdf"))
                    File.Delete(@"Journal.pdf");

                iTextSharp.text.Document document = new iTextSharp.text.Document();
                document.SetPageSize(iTextSharp.text.PageSize.A4.Rotate());
                iTextSharp.text.Font f = new iTextSharp.text.Font(
                                iTextSharp.text.pdf.BaseFont.CreateFont(
                                    System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "ARIAL.TTF"),
                                    iTextSharp.text.pdf.BaseFont.IDENTITY_H, false),
                                    12,
                                    iTextSharp.text.Font.NORMAL);

                FileStream fs = new FileStream(@"Journal.pdf", FileMode.Create);

                iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, fs);
                document.Open();

                //Установить количество столбцов
                iTextSharp.text.pdf.PdfPTable table = new iTextSharp.text.pdf.PdfPTable(5);
                table.WidthPercentage = 100;

                DateTime t = DateTime.Now;
                // The stamp shows the save time as hh:mm:ss, then the date as dd.MM.yyyy, using
                // two-digit day, month, hour, minute and second.
                string st = string.Format("Журнал сообщений. Время/дата сохранения в файл данных: {3}:{4}:{5} {0}.{1}.{2} г.", t.Day.ToString("00"), t.Month.ToString("00"), t.Year, t.Hour.ToString("00"), t.Minute.ToString("00"), t.Second.ToString("00"));
                iTextSharp.text.pdf.PdfPCell cell_Date_UD = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(st, f));

                //Создание заголовка для файла pdf с установлением ширины столбцов
                float[] widths = new float[] { 10f, 7.5f, 42.5f, 10f, 30f };
                // The five relative widths add up to 100, so each one works as a percentage share.
                // There must be exactly five of them to match the table's column count.
                table.SetWidths(widths);
                // The title cell spans all five columns and is centred. The next five cells form
                // the header row.
                cell_Date_UD.Colspan = 5;
                cell_Date_UD.HorizontalAlignment = 1; //0=Left, 1=Centre, 2=Right
                table.AddCell(cell_Date_UD);

                table.AddCell(new iTextSharp.text.Phrase("Время", f));
                table.AddCell(new iTextSharp.text.Phrase("id message", f));
                table.AddCell(new iTextSharp.text.Phrase("Расшифровка сообщение", f));
                table.AddCell(new iTextSharp.text.Phrase("Код ошибки", f));
                table.AddCell(new iTextSharp.text.Phrase("Сообщение", f));

                // Adds one table row per message, in the order of the last search, and each cell
                // takes that message's colour as its background.
                for (int r = 0; r < _listMessage.Count; r++)
                {
                    System.Drawing.Color c = _listMessage[r].color;
                    table.AddCell(SetPdfPCell(new iTextSharp.text.Phrase(_listMessage[r].DateMessage, f), c));
                    table.AddCell(SetPdfPCell(new iTextSharp.text.Phrase(_listMessage[r].IdMessageInController.ToString(), f), c));
                    table.AddCell(SetPdfPCell(new iTextSharp.text.Phrase(_listMessage[r].MessageParsing, f), c));
                    table.AddCell(SetPdfPCell(new iTextSharp.text.Phrase(_listMessage[r].ErrorCode.ToString(), f), c));
                    table.AddCell(SetPdfPCell(new iTextSharp.text.Phrase(_listMessage[r].DescriptionMessage, f), c));
                }

                document.Add(table);
                document.Close();
                MessageBox.Show("Файл \"Journal.pdf\" создан успешно", "Информация", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Файл \"Journal.pdf\" не создан! Error: " + ex.Message, "Информация", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Wraps a phrase in a table cell whose background is converted from a System.Drawing
        /// colour.
        /// </summary>
        private iTextSharp.text.pdf.PdfPCell SetPdfPCell(iTextSharp.text.Phrase p, System.Drawing.Color colorBackground)
        {
            iTextSharp.text.pdf.PdfPCell res = new iTextSharp.text.pdf.PdfPCell(p);
            res.BackgroundColor = new iTextSharp.text.BaseColor(colorBackground);
            return res;
        }

        #endregion

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripButton toolStripButtonBeginDate;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripButton toolStripButtonEndDate;
        private System.Windows.Forms.ToolStripButton toolStripSearch;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.BindingSource bindingSourceMessage;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonToday;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButtonTheEnd;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButtonPdf;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The designer setup turns AutoGenerateColumns off and VirtualMode on, binds the grid to
        /// bindingSourceMessage, and wires the toolbar buttons, the header click and FormClosing to
        /// the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JournalMessageAll_v2));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonBeginDate = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonEndDate = new System.Windows.Forms.ToolStripButton();
            this.toolStripSearch = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonToday = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonTheEnd = new System.Windows.Forms.ToolStripButton();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.bindingSourceMessage = new System.Windows.Forms.BindingSource(this.components);
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPdf = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceMessage)).BeginInit();
            this.SuspendLayout();
            //
            // toolStrip1
            //
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripButtonBeginDate,
            this.toolStripLabel2,
            this.toolStripButtonEndDate,
            this.toolStripSearch,
            this.toolStripSeparator1,
            this.toolStripButtonToday,
            this.toolStripSeparator2,
            this.toolStripButtonTheEnd,
            this.toolStripSeparator3,
            this.toolStripButtonPdf});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            //
            // toolStripLabel1
            //
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            //
            // toolStripButtonBeginDate
            //
            this.toolStripButtonBeginDate.Checked = true;
            this.toolStripButtonBeginDate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonBeginDate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonBeginDate, "toolStripButtonBeginDate");
            this.toolStripButtonBeginDate.Name = "toolStripButtonBeginDate";
            this.toolStripButtonBeginDate.Click += new System.EventHandler(this.toolStripButtonBeginDate_Click);
            //
            // toolStripLabel2
            //
            this.toolStripLabel2.Name = "toolStripLabel2";
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            //
            // toolStripButtonEndDate
            //
            this.toolStripButtonEndDate.Checked = true;
            this.toolStripButtonEndDate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonEndDate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonEndDate, "toolStripButtonEndDate");
            this.toolStripButtonEndDate.Name = "toolStripButtonEndDate";
            this.toolStripButtonEndDate.Click += new System.EventHandler(this.toolStripButtonEndDate_Click);
            //
            // toolStripSearch
            //
            this.toolStripSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSearch.Image = global::SolroNor.Properties.Resources.search;
            resources.ApplyResources(this.toolStripSearch, "toolStripSearch");
            this.toolStripSearch.Name = "toolStripSearch";
            this.toolStripSearch.Click += new System.EventHandler(this.toolStripSearchEventClick);
            //
            // toolStripSeparator1
            //
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            //
            // toolStripButtonToday
            //
            this.toolStripButtonToday.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonToday, "toolStripButtonToday");
            this.toolStripButtonToday.Name = "toolStripButtonToday";
            this.toolStripButtonToday.Click += new System.EventHandler(this.toolStripButtonTodayEventClick);
            //
            // toolStripSeparator2
            //
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            //
            // toolStripButtonTheEnd
            //
            this.toolStripButtonTheEnd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonTheEnd, "toolStripButtonTheEnd");
            this.toolStripButtonTheEnd.Name = "toolStripButtonTheEnd";
            this.toolStripButtonTheEnd.Click += new System.EventHandler(this.toolStripButtonTheEndEventClick);
            //
            // dataGridView1
            //
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoGenerateColumns = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.DataSource = this.bindingSourceMessage;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.EnableHeadersVisualStyles = false;
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView1.RowTemplate.Height = 66;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.VirtualMode = true;
            this.dataGridView1.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_ColumnHeaderMouseClick);
            //
            // toolStripSeparator3
            //
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            //
            // toolStripButtonPdf
            //
            this.toolStripButtonPdf.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPdf.Image = global::SolroNor.Properties.Resources.Pdf;
            resources.ApplyResources(this.toolStripButtonPdf, "toolStripButtonPdf");
            this.toolStripButtonPdf.Name = "toolStripButtonPdf";
            this.toolStripButtonPdf.Click += new System.EventHandler(this.toolStripButtonPdfEventClick);
            //
            // JournalMessageAll_v2
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "JournalMessageAll_v2";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.JournalMessageAll_v2_FormClosing);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceMessage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
