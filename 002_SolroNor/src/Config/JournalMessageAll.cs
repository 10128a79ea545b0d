/*
 * Shows one controller's event journal from the local database in a grid, with a date window the
 * user picks. A search loads the controller's records for that window and turns each record into
 * readable text. It then colors rows that stand out and binds the list to the grid. The search
 * reads records by date. If the identifier range from the first to the highest record holds a
 * different count, it reads that range instead, so rows in message-identifier order can be checked
 * for gaps (red) and for dates outside the window (yellow). DecodeMessageParams builds each row's
 * text and may mark the row itself. The four find buttons then move between rows by the background
 * color the search set. Controller must be assigned before the form is shown or searched, and
 * clicking one of the first three headers changes the sort key and reruns the whole search.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SolroNor.Data;
using SolroNor.Properties;
using SolroNor.Source.Data;
using System.Text;
using System.Runtime.InteropServices;
using System.Data.Common;
using System.Diagnostics;
using SolroNor.Source.Config;

namespace SolroNor.Config
{
    public partial class JournalMessageAll : Form
    {
        #region [Параметры и Переменные]

        /// <summary>
        /// Win32 SendMessage import, used here only with WM_SETREDRAW to switch grid painting off
        /// while rows are bound and columns resized, and back on afterwards.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, bool wParam, int lParam);
        /// <summary>
        /// Message code for WM_SETREDRAW; a wParam of false suspends redrawing of the window, true
        /// resumes it.
        /// </summary>
        private const int WM_SETREDRAW = 11;

        /// <summary>
        /// Start of the search window; the constructor sets it, and the date and Today buttons
        /// replace it. The search uses only its date part and moves it to 00:00:00.
        /// </summary>
        private DateTime _start;
        /// <summary>
        /// End of the search window, kept no earlier than _start by the date buttons; the search
        /// always widens it to 23:59:59 of its day.
        /// </summary>
        private DateTime _end;

        /// <summary>
        /// Controller whose journal is read: its Id filters the queries, FirmwareVersion picks some
        /// message texts and Description goes into the title. It must be assigned before the form
        /// is shown, since the Shown handler and the search dereference it.
        /// </summary>
        private DbController _controller;
        public DbController Controller
        {
            get { return _controller; }
            set { _controller = value; }
        }

        //Сортировка по [1->2->3] столбу в таблице
        private int _columnClickSort = 2;

        //Храним данные в памяти
        private List<ListMessageJournal> _listMessage = new List<ListMessageJournal>();
        #endregion


        /// <summary>
        /// Builds the controls, styles the row headers and opens on a seven-day window ending
        /// today, without running a search; rows appear only after the search button is pressed.
        /// </summary>
        public JournalMessageAll()
        {
            InitializeComponent();

            DoubleBuffer.DoubleBuffered(dataGridView1, true);

            // Row headers keep the control color, while the header of a selected row turns red.
            dataGridView1.RowHeadersDefaultCellStyle.BackColor = SystemColors.Control;
            dataGridView1.RowHeadersDefaultCellStyle.SelectionBackColor = Color.Red;

            DateTime temp = DateTime.Now;
            // Example: at any time on the 10th, _end is the 10th at 23:59:59 and _start, seven
            // days back plus one second, is the 4th at 00:00:00, so the window spans seven whole
            // days including today.
            _end = new DateTime(temp.Year, temp.Month, temp.Day, 23, 59, 59);
            _start = _end.AddDays(-7).AddSeconds(1);

            // The buttons show only the short date, matching how the search ignores the time part
            // of both ends.
            toolStripButtonBeginDate.Text = DateTimeToString(_start);
            toolStripButtonEndDate.Text = DateTimeToString(_end);
        }

        /// <summary>
        /// Formats a date for the toolbar buttons with the current culture's short date pattern.
        /// </summary>
        private string DateTimeToString(DateTime t)
        {
            return t.ToShortDateString();
        }

        #region [Поиск записей журнала по дате]
        //В таблице обнаружено отсутствие записей
        public class MessageColor
        {
            /// <summary>
            /// Pairs a position in _listMessage with the background color its grid row should get.
            /// The search collects these while reading and applies them only after binding, once
            /// the rows exist. The -1 index and red are defaults only; every instance made here
            /// gets both set.
            /// </summary>
            private int _index = -1;
            public int Index
            {
                get { return _index; }
                set { _index = value; }
            }

            private Color _color = Color.Red;
            public Color ColorDataGridViewRow
            {
                get { return _color; }
                set { _color = value; }
            }
        }

        /// <summary>
        /// Reloads the journal: clears the list and binding, queries the controller's records for
        /// the window and picks the record set. It then decodes each record, marks rows, binds the
        /// list, and sizes and colors the grid. The header click also calls it with null arguments
        /// to resort, so each sort is a fresh database read.
        /// </summary>
        private void toolStripSearchEventClick(object sender, EventArgs e)
        {
            // Rows to color, filled while records are parsed and applied after binding, because
            // grid rows exist only once the list is bound.
            List<MessageColor> _markRowList = new List<MessageColor>();
            // Turns on column generation, which the designer leaves off, so binding the list
            // creates the columns from ListMessageJournal's properties; later code addresses those
            // columns only by index.
            dataGridView1.AutoGenerateColumns = true;

            //присваиваем initialId для выявления пропущеных  записей
            long _initialId = 0;

            // The database context lives only for this search; every query below, including the
            // foreach enumeration, runs before it is disposed.
            using (FendevikDB db = new FendevikDB())
            {
                // Clearing and unbinding first means that a window with no records leaves the
                // binding empty rather than showing the previous result.
                _listMessage.Clear();
                bindingSourceMessage.DataSource = null;

                //Выставляем коректное время дат для поиска
                DateTime bs = new DateTime(_start.Year, _start.Month, _start.Day, 0, 0, 0);
                // Whatever times the buttons hold, the window becomes 00:00:00 of the start day
                // through 23:59:59 of the end day. Both bounds are compared as ticks, because
                // DateMessage stores DateTime ticks.
                DateTime ed = new DateTime(_end.Year, _end.Month, _end.Day, 23, 59, 59);

                // The stopwatch only feeds the Trace timings of each phase and has no effect on
                // the result.
                Stopwatch sw = new Stopwatch();
                sw.Start();

                // Deferred query: this controller's records dated inside the window, in IdMessage
                // order. Each later FirstOrDefault, Max, Count or enumeration sends its own query
                // to the database.
                var _dbData = db.JournalMessages
                    .Where(uc => _controller.Id == uc.IdController && uc.DateMessage >= bs.Ticks && uc.DateMessage <= ed.Ticks)
                    .OrderBy(uc => uc.IdMessage);

                // Null means no record falls in the window; then nothing below runs and the grid
                // stays unbound.
                var _firstMessages = _dbData.FirstOrDefault();

                if (_firstMessages != null)                   //Есть данные, скрипт должен работать
                {
                    //Идентификатор первого и последнего блока
                    long DateFirstMessage = _firstMessages.IdMessage;
                    // The lowest and highest IdMessage among the dated records bound the
                    // identifier range checked next.
                    long DateLastMessage = _dbData.Max(q => q.IdMessage);

                    // The range query is skipped only when both identifiers are zero.
                    if (DateFirstMessage != 0 || DateLastMessage != 0)
                    {
                        // All of this controller's records whose IdMessage lies in that range,
                        // whatever their date. Example: the dated records have identifiers 100,
                        // 101 and 105, while 103 is stored with a date outside the window. The
                        // range query then holds 4 records against 3, so it replaces the date
                        // query and record 103 is shown.
                        var _dbDataMax = db.JournalMessages
                            .Where(uc => _controller.Id == uc.IdController && uc.IdMessage >= DateFirstMessage && uc.IdMessage <= DateLastMessage)
                            .OrderBy(uc => uc.IdMessage);

                        // The range set contains every dated record, since each one's identifier
                        // lies between the first and the highest. Counts therefore differ only
                        // when the range also holds records dated outside the window.
                        if (_dbData.Count() != _dbDataMax.Count())
                        {
                            // The range query keeps IdMessage order, so the gap checks below still
                            // apply to it.
                            _dbData = _dbDataMax;
                        }
                    }

                    // _initialId starts one below the first identifier, so the first record is
                    // never reported as a gap.
                    if (_dbData.Count() > 0)
                    {
                        _initialId = _dbData.First().IdMessage - 1;
                    }

                    sw.Stop();
                    Trace.WriteLine("READ DATA in DB: " + sw.ElapsedMilliseconds);
                    sw.Restart();

                    // Reorders by the chosen header column: 0 by Id, 1 by DateMessage, 2 by
                    // IdMessage.
                    switch (_columnClickSort)
                    {
                        case 0:
                            _dbData = _dbData.OrderBy(c => c.Id);
                            break;
                        case 1:
                            _dbData = _dbData.OrderBy(c => c.DateMessage);
                            break;
                        case 2:
                            _dbData = _dbData.OrderBy(c => c.IdMessage);
                            break;
                    }
                    sw.Stop();
                    Trace.WriteLine("SORT DATA: " + sw.ElapsedMilliseconds);
                    sw.Restart();

                    // Enumerating runs the query. Each record becomes a ListMessageJournal row
                    // with a readable date and text, appended in display order, so its list
                    // position equals its grid row index after binding.
                    foreach (var u in _dbData)
                    {
                        ListMessageJournal temp = new ListMessageJournal(u);

                        // Placeholders only; DecodeMessageParams overwrites both through its out
                        // parameters on every path.
                        bool _red = false;
                        Color _color = Color.White;

                        // DateMessage holds ticks, so the DateTime is rebuilt from it and shown as
                        // long date plus long time in the current culture.
                        temp.DateMessage = new DateTime(u.DateMessage).ToLongDateString() + " " + new DateTime(u.DateMessage).ToLongTimeString();
                        // Decoding may already mark the row, yellow for most marked codes or red
                        // for a start record with bit 13 set; the checks below can override that
                        // mark.
                        temp.DescriptionMessage = DecodeMessageParams(_controller.FirmwareVersion, u, out _red, out _color);

                        _listMessage.Add(temp);

                        // Only in IdMessage order do neighbouring rows carry consecutive
                        // identifiers, so the gap and window checks run only for sort key 2. With
                        // keys 0 and 1, only the marks from decoding remain.
                        if (_columnClickSort == 2)
                        {
                            // Gap check: the pre-increment compares each identifier with the one
                            // after the previous record. Example: 102 follows 100, _initialId
                            // becomes 101, which differs, so row 102 turns red.
                            if (u.IdMessage != ++_initialId)
                            {
                                _red = true;
                                _color = Color.Red;
                            }

                            // Rows dated at or beyond either bound turn yellow, which covers
                            // anything the range query brought in from outside the window. Yellow
                            // is set after red, so a record that is both a gap and out of the
                            // window ends up yellow; in the range example, 103 is yellow and 105
                            // is red.
                            if (u.DateMessage <= bs.Ticks || u.DateMessage >= ed.Ticks)
                            {
                                _red = true;
                                _color = Color.Yellow;
                            }
                        }


                        // The flag only says the row is marked; the color decides between red and
                        // yellow.
                        if (_red)
                        {
                            var _mark = new MessageColor();
                            // Index is the position of the row just appended, which becomes its
                            // grid row index after binding.
                            _mark.Index = _listMessage.Count - 1;
                            _mark.ColorDataGridViewRow = _color;
                            _markRowList.Add(_mark);
                        }

                        // Tracks the last identifier actually seen, so a gap is reported once, at
                        // the record after it, and not again on later rows.
                        _initialId = u.IdMessage;
                    }

                    Trace.WriteLine("PARSING DATA: " + sw.ElapsedMilliseconds);
                    sw.Restart();

                    // Painting is suspended before binding, so the grid does not redraw while
                    // columns are generated and resized.
                    SendMessage(dataGridView1.Handle, WM_SETREDRAW, false, 0);
                    // Nonzero whenever a record was read, since the loop appends every record it
                    // enumerates.
                    if (_listMessage.Count > 0)
                    {
                        // The helper receives the list, grid and binding source and returns
                        // widths, which are applied by column index after binding; auto-sizing is
                        // switched off so those widths are kept.
                        int[] sizeColumn = SolroNor.Source.Config.ConfigsForms.FactoryReSizeDataGridView<ListMessageJournal>.GetColumn(_listMessage, dataGridView1, bindingSourceMessage).SizesColumns();
                        //Отключаем автокзполнение столбцов
                        dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

                        // Binding generates the columns, and the widths array, the visible-column
                        // setting and the sort key all refer to the generated column order.
                        bindingSourceMessage.DataSource = _listMessage;
                        // Mono's grid makes no columns when only the BindingSource's list changes: bind it again.
                        dataGridView1.DataSource = null;
                        dataGridView1.DataSource = bindingSourceMessage;

                        //Выполнение расчета ширины таблицы [columnWidth]
                        for (int i = 0; i < sizeColumn.Length; i++)
                        {
                            // Each width goes to the column at the same index, so the array must
                            // not be longer than the number of generated columns.
                            dataGridView1.Columns[i].Width = sizeColumn[i];
                        }

                        // Redraw resumes here, and Refresh repaints the grid once before columns
                        // are hidden by the saved setting.
                        SendMessage(dataGridView1.Handle, WM_SETREDRAW, true, 0);
                        dataGridView1.Refresh();

                        Trace.WriteLine("DataSource: " + sw.ElapsedMilliseconds);
                        sw.Restart();
                        // Applies the saved visible-column list to the freshly generated columns.
                        VisibleColumns();
                        Trace.WriteLine("VIEW DATAGRIDVIEW DATA: " + sw.ElapsedMilliseconds);
                        sw.Stop();

                        // Шуганем выделенные строки
                        for (int i = 0; i < _markRowList.Count; i++)
                        {
                            // Both the normal and the selection back color are set, so a marked
                            // row keeps its color when selected; the find buttons later recognize
                            // rows by this BackColor.
                            dataGridView1.Rows[_markRowList[i].Index].DefaultCellStyle.BackColor = _markRowList[i].ColorDataGridViewRow;
                            dataGridView1.Rows[_markRowList[i].Index].DefaultCellStyle.SelectionBackColor = _markRowList[i].ColorDataGridViewRow;

                            //Изменить цвет текста
                            dataGridView1.Rows[_markRowList[i].Index].DefaultCellStyle.ForeColor = Color.Black;
                            // Black text stays readable on red and yellow, selected or not.
                            dataGridView1.Rows[_markRowList[i].Index].DefaultCellStyle.SelectionForeColor = Color.Black;

                        }

                        //Выделить ячейку для сортировки
                        dataGridView1.Columns[_columnClickSort].HeaderCell.Style.BackColor = Color.LightBlue;
                        // Highlights the header of the sort column; the header click clears this
                        // highlight before it picks a new column.
                        dataGridView1.Columns[_columnClickSort].HeaderCell.Style.SelectionBackColor = Color.LightBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Lays the values out as bytes one after another in BitConverter order, little-endian on
        /// usual platforms. It then combines the bytes from start through start + length inclusive,
        /// so length + 1 bytes, with the first byte read as the lowest. Example: values
        /// {0x04030201, 0x08070605} give bytes 01 to 08, and start 5 with length 2 reads 06 07 08
        /// and returns 0x080706 = 526086.
        /// </summary>
        private static long ToDec(uint[] values, int start, int length)
        {
            byte[] bytes = values.SelectMany(v => BitConverter.GetBytes(v)).ToArray();
            int power = 0;
            long result = 0;
            // With start 0 and length 4, five bytes are read: all of the first value and the low
            // byte of the second. Callers must keep start + length below the total byte count.
            for (int i = start; i <= start + length; i++)
            {
                // Each byte is weighted by 256 raised to its position; Math.Pow returns a double,
                // which is converted back to long for each byte.
                result += Convert.ToInt64(bytes[i] * Math.Pow(256, power));
                power++;
            }
            return result;
        }

        /// <summary>
        /// Turns one journal record into localized text and reports through red and color whether
        /// its row should be highlighted. TypeMajor 5 records use their own table and return at
        /// once; all other records are chosen by TypeMinor alone. Codes with no case keep the
        /// MessageUnknown text and no mark. controllerVersion changes only the text of code 0x26.
        /// </summary>
        private string DecodeMessageParams(long controllerVersion, FendevikDbJournalMessage message, out bool red, out Color color)
        {
            // Defaults for every path: not marked, black. Only the cases that set red change how
            // the row looks.
            color = Color.Black;
            red = false;
            string result = string.Format(FormMain._loc2.GetString("MessageUnknown"));

            // For TypeMajor 5, idUser and params_32_0 are read as one eight-byte block: bytes 0-4
            // form the first number and bytes 5-7 the second. Example: idUser 0x04030201 and
            // params_32_0 0x08070605 give 0x0504030201 = 21542142465 and 0x080706 = 526086.
            if (message.TypeMajor == 5)
            {
                switch (message.TypeMinor)
                {
                    case 0://Начали
                        // The third value is only the low byte of params_16_1; cases 1 and 5 use
                        // the same three values with their own texts.
                        result = String.Format(FormMain._loc2.GetString("SvoyClubFuelling_Start"), ToDec(new uint[] { (uint)message.idUser, (uint)message.params_32_0 }, 0, 4), ToDec(new uint[] { (uint)message.idUser, (uint)message.params_32_0 }, 5, 2), ToDec(new uint[] { (uint)message.params_16_1 }, 0, 0));
                        break;
                    case 1://Закончили
                        result = String.Format(FormMain._loc2.GetString("SvoyClubFuelling_Stop"), ToDec(new uint[] { (uint)message.idUser, (uint)message.params_32_0 }, 0, 4), ToDec(new uint[] { (uint)message.idUser, (uint)message.params_32_0 }, 5, 2), ToDec(new uint[] { (uint)message.params_16_1 }, 0, 0));
                        break;
                    case 2://Уровнемер
                        // Here the second value is a single byte, byte 5 of the block.
                        result = String.Format(FormMain._loc2.GetString("SvoyClubLevel_Meter"), ToDec(new uint[] { (uint)message.idUser, (uint)message.params_32_0 }, 0, 4), ToDec(new uint[] { (uint)message.idUser, (uint)message.params_32_0 }, 5, 0));
                        break;
                    case 3://Списание с карты
                        // Besides the block numbers, bytes 0-1 of params_32_1 form one value.
                        // Bytes 2-3 of params_32_1 together with bytes 0-1 of params_32_2 form
                        // another, four bytes wide; case 4 reads the same values.
                        result = String.Format(FormMain._loc2.GetString("SvoyClubTransaction_Debit"), ToDec(new uint[] { (uint)message.idUser, (uint)message.params_32_0 }, 0, 4), ToDec(new uint[] { (uint)message.idUser, (uint)message.params_32_0 }, 5, 2), ToDec(new uint[] { (uint)message.params_32_1 }, 0, 1), ToDec(new uint[] { (uint)message.params_32_1, (uint)message.params_32_2 }, 2, 3));
                        break;
                    case 4://Возврат средств
                        result = String.Format(FormMain._loc2.GetString("SvoyClubTransaction_Return"), ToDec(new uint[] { (uint)message.idUser, (uint)message.params_32_0 }, 0, 4), ToDec(new uint[] { (uint)message.idUser, (uint)message.params_32_0 }, 5, 2), ToDec(new uint[] { (uint)message.params_32_1 }, 0, 1), ToDec(new uint[] { (uint)message.params_32_1, (uint)message.params_32_2 }, 2, 3));
                        break;
                    case 5://Дозаправка
                        result = String.Format(FormMain._loc2.GetString("SvoyClubFuelling_Input_Dose"), ToDec(new uint[] { (uint)message.idUser, (uint)message.params_32_0 }, 0, 4), ToDec(new uint[] { (uint)message.idUser, (uint)message.params_32_0 }, 5, 2), ToDec(new uint[] { (uint)message.params_16_1 }, 0, 0));
                        break;
                }
                // A TypeMajor 5 record never reaches the general table, even when its TypeMinor
                // matches a code there; an unlisted minor code keeps the unknown text.
                return result;
            }

            // General table by TypeMinor. Cases that mark the row choose their own color: every
            // one of them uses yellow except the start case, which uses red.
            switch (message.TypeMinor)
            {
                case 0x00: //Старт
                    DateTime dtBasic = new DateTime(1970, 1, 1, 0, 0, 0);
                    // params_32_0 is counted as seconds from the Unix epoch; the result has
                    // unspecified kind, so no time-zone shift is applied before formatting.
                    DateTime resultTime = dtBasic.AddSeconds(message.params_32_0);

                    result = string.Format(FormMain._loc2.GetString("MessageStart"), resultTime.ToString(), message.params_16_0.ToString());
                    //Проверка на сброс при старте
                    BitArray coilReset = new BitArray(BitConverter.GetBytes((ushort)message.params_16_0));
                    if (coilReset[13])
                    {
                        red = true;
                        color = Color.Red;
                    }
                    break;
                case 0x01:  //Установка RTC
                    result = FormMain._loc2.GetString("MessageSetRTC");
                    break;
                case 0x02:  //Форматирование fram
                    result = string.Format(FormMain._loc2.GetString("MessageFormatFram"), message.params_16_0.ToString(), message.params_16_1.ToString(), message.params_16_2.ToString());
                    red = true;
                    color = Color.Yellow;
                    break;
                case 0x03:  //Запись конфигурации по умолчанию
                    result = FormMain._loc2.GetString("MessageWriteDefaultConfig");
                    break;
                case 0x04:  //Запись конфигурации по умолчанию
                    result = FormMain._loc2.GetString("MessageWriteDefaultConfig2");
                    break;
                case 0x05:  //Ошибка чтения заголовка конфигурации
                    result = FormMain._loc2.GetString("MessageErrorReadHeader");
                    red = true;
                    color = Color.Yellow;
                    break;
                case 0x06:  //Ошибка чтения конфигурации USART2 (ТРК)
                    result = FormMain._loc2.GetString("MessageErrorReadUsartUp");
                    red = true;
                    color = Color.Yellow;
                    break;
                case 0x07:  //Ошибка чтения конфигурации TRIASconfig
                    result = FormMain._loc2.GetString("MessageErrorReadTRKMech");
                    red = true;
                    color = Color.Yellow;
                    break;
                case 0x08:  //Ошибка чтения конфигурации пользователей
                    result = string.Format(FormMain._loc2.GetString("MessageErrorReadUser"));
                    red = true;
                    color = Color.Yellow;
                    break;
                case 0x09:  //Ошибка чтения конфигурации уровнемера
                    result = string.Format(FormMain._loc2.GetString("MessageErrorLevelMeter"));
                    red = true;
                    color = Color.Yellow;
                    break;
                case 0x0A:  //Ошибка чтения конфигурации TRIASconfig
                    result = string.Format(FormMain._loc2.GetString("MessageErrorSmartTRK"));
                    red = true;
                    color = Color.Yellow;
                    break;
                case 0x0B:  //Ошибка чтения конфигурации modem
                    result = string.Format(FormMain._loc2.GetString("MessageErrorReadModem"));
                    red = true;
                    color = Color.Yellow;
                    break;
                case 0x0C:  //Ошибка чтения конфигурации printer
                    result = string.Format(FormMain._loc2.GetString("MessageErrorReadPrinter"));
                    red = true;
                    color = Color.Yellow;
                    break;
                case 0x0D:  //Ошибка чтения конфигурации уровнемера 2
                    result = string.Format(FormMain._loc2.GetString("MessageErrorReadLevelMeter2"));
                    red = true;
                    color = Color.Yellow;
                    break;
                case 0x0E:  //Ошибка чтения таблицы уровень- объем
                    result = string.Format(FormMain._loc2.GetString("MessageErrorReadLevelTable"));
                    red = true;
                    color = Color.Yellow;
                    break;
                case 0x10:  //Ошибка чтения баланаса счёта пользователя
                    result = string.Format(FormMain._loc2.GetString("MessageErrorReadInvoiceBalance"), message.idUser);
                    red = true;
                    color = Color.Yellow;
                    break;

                case 0x11:  //Ошибка записи баланаса счёта пользователя
                    result = string.Format(FormMain._loc2.GetString("MessageErrorWriteInvoiceBalance"), message.idUser);
                    red = true;
                    color = Color.Yellow;
                    break;

                case 0x12:  //Ошибка связи с ТРК
                    result = string.Format(FormMain._loc2.GetString("MessageErrorLinkTRK"), message.idUser, message.params_16_0);
                    break;
                case 0x13:  //Ливенка
                    result = string.Format(FormMain._loc2.GetString("MessageLivenkaSum"), message.idUser, message.params_16_0, message.params_32_0);
                    break;
                case 0x16:  //Стирание данных лога
                    result = string.Format(FormMain._loc2.GetString("MessageEraseLogData"));
                    red = true;
                    color = Color.Yellow;
                    break;
                case 0x17:  //Восстановление конфигурации ТРК
                    result = string.Format(FormMain._loc2.GetString("MessageRestoreConfigTRKMech"));
                    red = true;
                    color = Color.Yellow;
                    break;
                case 0x18:  //Восстановление конфигурации ТРК
                    result = string.Format(FormMain._loc2.GetString("MessageRestoreConfigTRKSmart"));
                    red = true;
                    color = Color.Yellow;
                    break;
                case 0x19:  //Состояние карточки водителя
                    result = string.Format(FormMain._loc2.GetString("MessageFendevikNFCCardReaderInfo"), message.params_16_0, message.params_16_1, message.params_16_2);
                    break;
                case 0x29:  //Переинициализация карточки водителя
                    result = string.Format(FormMain._loc2.GetString("MessageResetCardReader"), message.params_16_0, message.params_16_1, message.params_16_2);
                    break;
                case 0x37:  //Люк открыт
                    result = FormMain._loc2.GetString("MessageHatchWasOpened");
                    break;
                case 0x38:  //Люк закрыт
                    result = FormMain._loc2.GetString("MessageHatchWasClosed");
                    break;

                #region [Заправка]

                case 0x64: //Filling
                    // Liters arrive in hundredths and the price in ten-thousandths: params_32_0 =
                    // 1234 shows 12.34 and params_16_1 = 45000 shows 4.5. Cases 0x65, 0x68, 0x69,
                    // 0x6A and 0x6B use the same scaling and argument order with their own texts.
                    result = string.Format(FormMain._loc2.GetString("MessageFilling"),
                        Convert.ToDouble(message.params_32_0) / 100,    //Литры
                        message.params_32_1,                            //Импульсы                    
                        message.params_16_0,                            //Номер продукта
                        Convert.ToDouble(message.params_16_1) / 10000,  //Цена литра
                        message.params_16_2,                            //Номер ТРК
                        message.params_16_3,                            //Код  ошибки завершения заправки
                        message.params_16_4                             //Номер ТРУБКИ
                        );
                    break;
                case 0x65: //FillingPowerOff
                    result = string.Format(FormMain._loc2.GetString("MessageFillingPowerOff"),
                       Convert.ToDouble(message.params_32_0) / 100,     //Литры
                       message.params_32_1,                             //Импульсы
                       message.params_16_0,                             //Номер продукта
                       Convert.ToDouble(message.params_16_1) / 10000,   //Цена литра
                       message.params_16_2,                             //Номер ТРК
                       message.params_16_3,                             //Код ошибки завершения заправки
                       message.params_16_4                              //Номер ТРУБЕК
                       );
                    break;
                case 0x67: //FillingTank
                    // Start and end times are seconds from the Unix epoch. The end time is a
                    // 32-bit value split over two fields, with params_16_0 as the low half and
                    // params_16_4 as the high half, so 0x5678 and 0x1234 give 0x12345678 seconds.
                    // Volumes are in thousandths, temperature in tenths, and the fuel type is
                    // shown one higher.
                    result = String.Format(FormMain._loc2.GetString("MessageFillTank"),
                       new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(message.params_32_0),   //Дата начала
                       Convert.ToDouble(message.params_32_1) / 1000,                        //Объем до
                       Convert.ToDouble(message.params_32_2) / 1000,                        //Объем после

                       new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(message.params_16_0 | (message.params_16_4 << 16)), //Дата окончания
                       (message.params_16_1 + 1),                           //Тип топлива
                       message.params_16_2,                                 //Уровнемер
                       Convert.ToDouble(message.params_16_3) / 10,          //Температура
                       message.params_16_4                                  //Трубка
                       );
                    break;
                case 0x68: //FillingWithError
                    result = string.Format(FormMain._loc2.GetString("MessageFillingWithError"),
                       Convert.ToDouble(message.params_32_0) / 100,     //Литры
                       message.params_32_1,                             //Импульсы
                       message.params_16_0,                             //Номер продукта
                       Convert.ToDouble(message.params_16_1) / 10000,   //Цена литра
                       message.params_16_2,                             //Номер ТРК
                       message.params_16_3,                             //Код конца заправки
                       message.params_16_4                              //Номер трубки
                       );
                    break;
                case 0x69: //FillingStart
                    result = string.Format(FormMain._loc2.GetString("MessageFillingStart"),
                       Convert.ToDouble(message.params_32_0) / 100,     //Литры
                       message.params_32_1,                             //Импульсы
                       message.params_16_0,                             //Номер продукта
                       Convert.ToDouble(message.params_16_1) / 10000,   //Цена литра
                       message.params_16_2,                             //Номер ТРК
                       message.params_16_3,                             //Код ошибки старта
                       message.params_16_4                              //Трубка
                       );
                    break;
                case 0x6A: //FillingStartPC
                    result = string.Format(FormMain._loc2.GetString("MessageFillingStartPC"),
                        Convert.ToDouble(message.params_32_0) / 100,    //Литры
                        message.params_32_1,                            //Импульсы
                        message.params_16_0,                            //Номер продукта
                        Convert.ToDouble(message.params_16_1) / 10000,  //Цена
                        message.params_16_2,                            //Номер ТРК
                        message.params_16_3,                            //Остаток литры
                        message.params_16_4                             //Трубка
                        );
                    break;
                case 0x6B: //FillingPC
                    result = string.Format(FormMain._loc2.GetString("MessageFillingPC"),
                        Convert.ToDouble(message.params_32_0) / 100,     //Литры
                        message.params_32_1,                             //Импульсы
                        message.params_16_0,                             //Номер продукта
                        Convert.ToDouble(message.params_16_1) / 10000,   //Цена
                        message.params_16_2,                             //Номер ТРК
                        message.params_16_3,                             //Конец отпуска
                        message.params_16_4                              //Трубка
                        );
                    break;
                #endregion

                #region [Уровнемер]
                case 0x66: //Получили архивные данные
                    // The tank number is shown one higher, and water level and temperature are in
                    // tenths. Density is read as a signed 16-bit value before dividing by ten, so
                    // 0xFFF6 shows -1.
                    result = string.Format(FormMain._loc2.GetString("MessageLevelMeterData"),
                        message.params_16_0 + 1,                             //Номер резервуара
                        message.params_32_0,                                 //Уровень
                        message.params_32_1,                                 //Объем
                        Convert.ToDouble(message.params_16_3) / 10,          //Температура
                        Convert.ToDouble(message.params_32_2) / 10,          //Уровень воды в резервуаре
                        Convert.ToDouble((short)message.params_16_2) / 10,   //Плотность нефтепродукта
                        message.params_16_4,                                 //+Статус ошибок ?Target? 
                        message.params_16_1);                                //+Тип нефтепродукта
                    break;
                #endregion

                case 0xC8: //Установили RTC с компьютера
                    // Both parameters are converted the same way, as seconds from the Unix epoch,
                    // and formatted with the current culture.
                    DateTime dtBasicRTC = new DateTime(1970, 1, 1, 0, 0, 0);
                    DateTime resultTimeRTC = dtBasicRTC.AddSeconds(message.params_32_0);
                    DateTime resultTimeCOMP = dtBasicRTC.AddSeconds(message.params_32_1);

                    result = string.Format(FormMain._loc2.GetString("MessageSetRTCFromPC"), resultTimeRTC.ToString(), resultTimeCOMP.ToString());
                    break;
                case 0x6F: //Перезагрузка по команде смс

                    // The three parameters carry text: each is split into its BitConverter bytes,
                    // read as ASCII, stripped of zero bytes and appended to the label. Example:
                    // bytes 41 42 00 00 add "AB". Cases 0x70 and 0x71 do the same with other
                    // labels.
                    byte[] byteParam1_32_0 = BitConverter.GetBytes(message.params_32_0);
                    byte[] byteParam1_32_1 = BitConverter.GetBytes(message.params_32_1);
                    byte[] byteParam1_32_2 = BitConverter.GetBytes(message.params_32_2);
                    result = FormMain._loc2.GetString("MessageSMSReboot") +
                    System.Text.Encoding.ASCII.GetString(byteParam1_32_0).Replace("\0", "") +
                    System.Text.Encoding.ASCII.GetString(byteParam1_32_1).Replace("\0", "") +
                    System.Text.Encoding.ASCII.GetString(byteParam1_32_2).Replace("\0", "");
                    break;
                case 0x70:  //Установка информации о входящем смс
                    byte[] byteParam2_32_0 = BitConverter.GetBytes(message.params_32_0);
                    byte[] byteParam2_32_1 = BitConverter.GetBytes(message.params_32_1);
                    byte[] byteParam2_32_2 = BitConverter.GetBytes(message.params_32_2);
                    result = FormMain._loc2.GetString("MessageIncomingSMS") +
                     System.Text.Encoding.ASCII.GetString(byteParam2_32_0).Replace("\0", "") +
                     System.Text.Encoding.ASCII.GetString(byteParam2_32_1).Replace("\0", "") +
                     System.Text.Encoding.ASCII.GetString(byteParam2_32_2).Replace("\0", "");
                    break;
                case 0x71:  //Установка информации о входящем звонке
                    byte[] byteParam3_32_0 = BitConverter.GetBytes(message.params_32_0);
                    byte[] byteParam3_32_1 = BitConverter.GetBytes(message.params_32_1);
                    byte[] byteParam3_32_2 = BitConverter.GetBytes(message.params_32_2);
                    result = FormMain._loc2.GetString("MessageIncomingCall") +
                     System.Text.Encoding.ASCII.GetString(byteParam3_32_0).Replace("\0", "") +
                     System.Text.Encoding.ASCII.GetString(byteParam3_32_1).Replace("\0", "") +
                     System.Text.Encoding.ASCII.GetString(byteParam3_32_2).Replace("\0", "");
                    break;
                case 0x6E:  //Ошибка при регистрации в GSM
                    result = string.Format(FormMain._loc2.GetString("MessageGSMError"),
                        message.params_32_1,  //Error from function gsm_registration when returning TRUE
                        message.params_32_2,  //Error de gsmStatus
                        message.params_16_0,  //State transmission in command function gsm_command equal 1 (успешно)
                        message.params_16_1  //Сell transition between gsm_registration and gsm_command= 6 
                    );
                    break;
                case 0x15:  //Метрология
                    // params_32_0 holds two 16-bit values in ten-thousandths, low half first.
                    // Example: 0x00032710 gives 10000 / 10000 = 1 and 3 / 10000 = 0.0003.
                    double con1 = (double)(message.params_32_0 & 0xffff) / 10000;
                    double con2 = (double)((message.params_32_0 >> 16) & 0xffff) / 10000;
                    // params_32_1 is split the same way into two raw values, low half first,
                    // without scaling.
                    long SensA = message.params_32_1 & 0xffff;
                    long SensB = (message.params_32_1 >> 16) & 0xffff;
                    // Convert.ToInt32 throws OverflowException if params_32_2 lies outside the
                    // Int32 range.
                    long switchStatus = Convert.ToInt32(message.params_32_2);

                    result = string.Format(FormMain._loc2.GetString("MessageMetrolog"), con1.ToString(), con2.ToString(), SensA.ToString(), SensB.ToString(), switchStatus.ToString());
                    break;
                case 0x1A:  //Ошибка чтения конфигурации критических уровней
                    result = string.Format(FormMain._loc2.GetString("MessageErrorReadCriticalLevels"));
                    red = true;
                    color = Color.Yellow;
                    break;

                case 0x1B:  //Ошибка чтения регистра состояния fram
                    long framStatusResult = (message.params_16_0);
                    result = string.Format(FormMain._loc2.GetString("MessageFramStatusRegister"), framStatusResult);
                    red = true;
                    color = Color.Yellow;
                    break;
                case 0x1C:  //Ошибка считывателя карт
                    long cardReaderStatusResult = (message.params_16_0);
                    result = string.Format(FormMain._loc2.GetString("MessageFendevikNFCCardReaderError"), cardReaderStatusResult);
                    break;
                case 0x1D:  //Ошибка чтения файла настроек уровнемера
                    long levelAnswer = (message.params_16_0);
                    long levelLink = (message.params_16_1);
                    long levelNumber = (message.params_16_2);
                    result = string.Format(FormMain._loc2.GetString("MessageLevelMeterReadError"), levelAnswer, levelLink, levelNumber);
                    red = true;
                    color = Color.Yellow;
                    break;

                case 0x1E:  //Ошибка данных уровнемера

                    result = string.Format(FormMain._loc2.GetString("MessageLevelMeterDataError1"));
                    // Extra text is appended in two cases: one variant when params_16_1 is 1 and
                    // params_32_0 is 0, and another carrying params_32_0 when params_16_1 is 2.
                    // Other values leave only the base text, and the row is marked yellow either
                    // way.
                    if ((message.params_16_1 == 1) && (message.params_32_0 == 0))
                    {
                        result += string.Format(FormMain._loc2.GetString("MessageLevelMeterDataError2"));
                    }
                    if (message.params_16_1 == 2)
                    {
                        result += string.Format(FormMain._loc2.GetString("MessageLevelMeterDataError3"), message.params_32_0);
                    }
                    red = true;
                    color = Color.Yellow;
                    break;

                case 0x1F:  //Ошибка чтения заголовка конфигурации версии HEADER 
                    result = string.Format(FormMain._loc2.GetString("MessageFormatConfigToHeaderVer"), message.params_16_0, message.params_16_1, message.params_16_2);
                    red = true;
                    color = Color.Yellow;
                    break;

                case 0x20:  //Перезагрузка из-за FIRMWARE UPDATE 
                    result = string.Format(FormMain._loc2.GetString("MessageRebootFromFwUpdate"));
                    red = true;
                    color = Color.Yellow;
                    break;

                case 0x21:  //Ошибка контрольной суммы ORGANISATION
                    result = string.Format(FormMain._loc2.GetString("MessageOrganisationCRCError"));
                    red = true;
                    color = Color.Yellow;
                    break;

                case 0x22:  //Форматирование fram
                    result = string.Format(FormMain._loc2.GetString("MessageFormatFram1"), message.params_16_0);
                    red = true;
                    color = Color.Yellow;
                    break;

                case 0x23:  //Ошибка контрольной суммы количества пользователей
                    result = string.Format(FormMain._loc2.GetString("MessageUsersCountCRCError"));
                    red = true;
                    color = Color.Yellow;
                    break;

                case 0x24:  //Ошибка контрольной суммы данных пользователей
                    result = string.Format(FormMain._loc2.GetString("MessageUsersDataConfigError"), message.params_16_0, message.params_16_1);
                    red = true;
                    color = Color.Yellow;
                    break;

                case 0x25:  //Ошибка контрольной суммы лимитов пользователей
                    result = string.Format(FormMain._loc2.GetString("MessageUsersLimitsError"), message.params_16_0, message.params_16_1);
                    red = true;
                    color = Color.Yellow;
                    break;

                case 0x26:  //Записан дефолтный профиль пользователя
                    result = string.Format(FormMain._loc2.GetString("MessageWriteUserData"), message.params_16_0, message.params_16_1);
                    // Firmware versions above the constant get the one-parameter text; equal or
                    // older versions keep the two-parameter text.
                    if (controllerVersion > 0x01142600)
                    {
                        result = string.Format(FormMain._loc2.GetString("MessageWriteUserData1"), message.params_16_0);
                    }
                    break;

                case 0x27:  //Записан дефолтный профиль пользователя - имя FREE FIELD
                    result = string.Format(FormMain._loc2.GetString("MessageWriteUserDataEmpty"), message.params_16_0, message.params_16_1);
                    break;

            }

            // Reached by every general code, including unknown ones, which still hold the
            // MessageUnknown text and no mark.
            return result;
        }

        #endregion

        #region [New code. Обработка по нажатию кнопок форматив таблицы]

        /// <summary>
        /// Opens the date picker below the button with the current start. A value chosen with OK is
        /// kept only if it is not after _end; otherwise an error is shown and _start stays
        /// unchanged. No search runs until the search button is pressed.
        /// </summary>
        private void toolStripButtonBeginDate_Click(object sender, EventArgs e)
        {
            FormDateTime f = new FormDateTime();
            f.CurrentDateTime = _start;
            // The button position goes through the form's PointToScreen and is moved down by the
            // button height, so the picker opens just under the button.
            Point p = PointToScreen(toolStripButtonBeginDate.Bounds.Location);
            p.Y = p.Y + Convert.ToInt32(toolStripButtonBeginDate.Size.Height);
            f.Location = p;

            if (f.ShowDialog() == DialogResult.OK)
            {
                if (IsYesRight(f.CurrentDateTime, _end))
                {
                    _start = f.CurrentDateTime;
                    toolStripButtonBeginDate.Text = DateTimeToString(_start);
                }
                else
                    MessageBox.Show(FormMain._loc2.GetString("ErrorStartEndDate"));
            }
        }
        /// <summary>
        /// Works like the start picker: the chosen end is kept only if _start is not after it.
        /// </summary>
        private void toolStripButtonEndDate_Click(object sender, EventArgs e)
        {
            FormDateTime f = new FormDateTime();
            f.CurrentDateTime = _end;
            //Y + Height
            Point p = PointToScreen(toolStripButtonEndDate.Bounds.Location);
            p.Y = p.Y + Convert.ToInt32(toolStripButtonEndDate.Size.Height);
            f.Location = p;

            if (f.ShowDialog() == DialogResult.OK)
            {
                if (IsYesRight(_start, f.CurrentDateTime))
                {
                    _end = f.CurrentDateTime;
                    toolStripButtonEndDate.Text = DateTimeToString(_end);
                }
                else
                    MessageBox.Show(FormMain._loc2.GetString("ErrorEndStartDate"));
            }
        }

        /// <summary>
        /// Equal values pass, so start and end may fall on the same day.
        /// </summary>
        private bool IsYesRight(DateTime start, DateTime end)
        {
            if (start <= end)
                return true;

            return false;
        }

        #endregion

        #region [Видимость столбцов]
        //Visible Columns in DataGridView
        private void VisibleColumns()
        {
            // The setting is a comma-separated list of column indices to show, and every column
            // not listed is hidden. Example: "0,1,3" shows columns 0, 1 and 3. An entry that fails
            // to parse stays -1 and matches nothing, so an empty setting hides every column.
            string[] parserInt = Settings.Default.VisibleColumnsJournal.Split(',');

            // Loops over the grid's actual columns, so indices in the setting beyond the column
            // count have no effect.
            for (int i = 0; i < dataGridView1.Columns.Count; i++)
            {
                bool flag = false;
                for (int j = 0; j < parserInt.Length; j++)
                {
                    int number = -1;
                    // Conversion errors are swallowed entry by entry, so one bad entry does not
                    // stop the others from being checked.
                    try { number = Convert.ToInt32(parserInt[j]); }
                    catch { }

                    if (i == number)
                    {
                        flag = true;
                        dataGridView1.Columns[i].Visible = true;
                        break;
                    }
                }

                // A column is hidden unless some entry matched its index.
                if (!flag) dataGridView1.Columns[i].Visible = false;
            }
        }

        /// <summary>
        /// Shows the column chooser with the current setting and one label per generated column.
        /// After the dialog closes, it saves whatever setting the dialog holds, without checking
        /// how it was closed, and reapplies it to the grid.
        /// </summary>
        private void buttonVisibleColumns_Click(object sender, EventArgs e)
        {
            VisibleColumns f = new VisibleColumns();
            f.ParserInt = Settings.Default.VisibleColumnsJournal;
            Point p = PointToScreen(buttonVisibleColumns.Bounds.Location);
            p.Y = p.Y + Convert.ToInt32(buttonVisibleColumns.Size.Height);
            f.Location = p;

            // The labels follow the generated column order, since VisibleColumns() reads the
            // setting as column indices.
            List<string> _value = new List<string>();

            _value.Add("ID");
            _value.Add(FormMain._loc.GetString("DateTime"));
            _value.Add("id_message");
            _value.Add(FormMain._loc.GetString("Message"));
            _value.Add("Major");
            _value.Add("Minor");
            _value.Add("idUser");
            _value.Add("params_32_0");
            _value.Add("params_32_1");
            _value.Add("params_32_2");
            _value.Add("params_16_0");
            _value.Add("params_16_1");
            _value.Add("params_16_2");
            _value.Add("params_16_3");
            _value.Add("params_16_4");
            _value.Add("error");

            f.Items = _value;
            f.ShowDialog();
            // Stored in user settings, so the choice persists between runs and applies to the
            // journal of any controller.
            Settings.Default.VisibleColumnsJournal = f.ParserInt;
            Settings.Default.Save();
            // Reapplying updates the current grid at once, without a new search.
            VisibleColumns();
        }
        #endregion

        #region [Сортировка Столбцов]
        //Сортирвока данных в таблице
        private void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Any exception, including one thrown by the reloading search, is swallowed, leaving
            // the grid as it was at that point.
            try
            {
                //Снять выделение с поля
                dataGridView1.Columns[_columnClickSort].HeaderCell.Style.BackColor = SystemColors.Control;

                // Only the first three columns are sort keys; a click on any other header keeps
                // the current key but still reruns the search.
                if (e.ColumnIndex >= 0 && e.ColumnIndex <= 2)
                {
                    _columnClickSort = e.ColumnIndex;
                }

                //Выделить ячейку для сортировки
                dataGridView1.Columns[_columnClickSort].HeaderCell.Style.BackColor = Color.LightBlue;
                // Resorting reloads everything from the database, including colors and gap marks.
                SetSortDataGridView();
            }
            catch { }
        }

        /// <summary>
        /// Sorting repeats the search with the new key instead of sorting the grid rows in place.
        /// </summary>
        private void SetSortDataGridView()
        {
            toolStripSearchEventClick(null, null);
        }

        #endregion

        /// <summary>
        /// Appends the controller description in quotes to the title; _controller must be set by
        /// then, or this throws.
        /// </summary>
        private void JournalMessageAll_Shown(object sender, EventArgs e)
        {
            Text = Text + " '" + _controller.Description + "'";
        }

        //Find Red up
        private void toolStripButUpFindRed_Click(object sender, EventArgs e)
        {
            // Moves to the nearest red row above the current one. Rows are recognized only by the
            // BackColor the search set, and at least two rows must exist. The current cell is read
            // without a null check.
            if (dataGridView1.Rows.Count > 1)
            {
                int indRow = dataGridView1.CurrentCell.RowIndex;

                // When the first row is current, nothing lies above, so the scan starts from the
                // last row instead.
                if (indRow < 1)
                {
                    // Selects the first red row found scanning upward; setting CurrentCell to its
                    // first cell also scrolls the grid to it.
                    for (int i = dataGridView1.RowCount - 1; i > 0; i--)
                    {
                        if (dataGridView1.Rows[i].DefaultCellStyle.BackColor == Color.Red)
                        {
                            dataGridView1.Rows[i].Selected = true;
                            dataGridView1.CurrentCell = dataGridView1.Rows[i].Cells[0];
                            return;
                        }
                    }
                    return;
                }

                // Scans above the current row, nearest first; if no red row is found, the
                // selection stays where it was.
                for (int i = indRow - 1; i > 0; i--)
                {
                    if (dataGridView1.Rows[i].DefaultCellStyle.BackColor == Color.Red)
                    {
                        dataGridView1.Rows[i].Selected = true;
                        dataGridView1.CurrentCell = dataGridView1.Rows[i].Cells[0];
                        return;
                    }
                }

            }
        }

        //Down find Red
        private void toolStripButDownFindRed_Click(object sender, EventArgs e)
        {
            // Moves to the nearest red row below the current one. When the first row is current,
            // the scan starts at that row itself. Past the last red row nothing changes, since
            // there is no wrap at the bottom.
            if (dataGridView1.Rows.Count > 1)
            {
                int indRow = dataGridView1.CurrentCell.RowIndex;

                if (indRow < 1)
                {
                    for (int i = 0; i < dataGridView1.RowCount; i++)
                    {
                        if (dataGridView1.Rows[i].DefaultCellStyle.BackColor == Color.Red)
                        {
                            dataGridView1.Rows[i].Selected = true;
                            dataGridView1.CurrentCell = dataGridView1.Rows[i].Cells[0];
                            return;
                        }
                    }
                    return;
                }

                // Scans below the current row, nearest first, and stops at the first match.
                for (int i = indRow + 1; i < dataGridView1.RowCount; i++)
                {
                    if (dataGridView1.Rows[i].DefaultCellStyle.BackColor == Color.Red)
                    {
                        dataGridView1.Rows[i].Selected = true;
                        dataGridView1.CurrentCell = dataGridView1.Rows[i].Cells[0];
                        return;
                    }
                }

            }
        }
        //Find Yellow up
        private void toolStripButUpFindYellow_Click(object sender, EventArgs e)
        {
            // Same as the upward red search, including the wrap from the first row, but matches
            // rows colored yellow.
            if (dataGridView1.Rows.Count > 1)
            {
                int indRow = dataGridView1.CurrentCell.RowIndex;

                if (indRow < 1)
                {
                    for (int i = dataGridView1.RowCount - 1; i > 0; i--)
                    {
                        if (dataGridView1.Rows[i].DefaultCellStyle.BackColor == Color.Yellow)
                        {
                            dataGridView1.Rows[i].Selected = true;
                            dataGridView1.CurrentCell = dataGridView1.Rows[i].Cells[0];
                            return;
                        }
                    }
                    return;
                }

                for (int i = indRow - 1; i > 0; i--)
                {
                    if (dataGridView1.Rows[i].DefaultCellStyle.BackColor == Color.Yellow)
                    {
                        dataGridView1.Rows[i].Selected = true;
                        dataGridView1.CurrentCell = dataGridView1.Rows[i].Cells[0];
                        return;
                    }
                }
            }
        }


        //Find Yellow down
        private void toolStripButDownFindYellow_Click(object sender, EventArgs e)
        {
            // Same as the downward red search, without wrap, but matches rows colored yellow.
            if (dataGridView1.Rows.Count > 1)
            {
                int indRow = dataGridView1.CurrentCell.RowIndex;

                if (indRow < 1)
                {
                    for (int i = 0; i < dataGridView1.RowCount; i++)
                    {
                        if (dataGridView1.Rows[i].DefaultCellStyle.BackColor == Color.Yellow)
                        {
                            dataGridView1.Rows[i].Selected = true;
                            dataGridView1.CurrentCell = dataGridView1.Rows[i].Cells[0];
                            return;
                        }
                    }
                    return;
                }
                for (int i = indRow + 1; i < dataGridView1.RowCount; i++)
                {
                    if (dataGridView1.Rows[i].DefaultCellStyle.BackColor == Color.Yellow)
                    {
                        dataGridView1.Rows[i].Selected = true;
                        dataGridView1.CurrentCell = dataGridView1.Rows[i].Cells[0];
                        return;
                    }
                }
            }
        }

        //Кнопка Сегодня
        private void toolStripButtonTodayEventClick(object sender, EventArgs e)
        {
            // Sets the window to the whole of today and updates both buttons; it does not start a
            // search.
            DateTime temp = DateTime.Now;
            _start = new DateTime(temp.Year, temp.Month, temp.Day, 0, 0, 0);
            _end = new DateTime(temp.Year, temp.Month, temp.Day, 23, 59, 59);
            toolStripButtonBeginDate.Text = DateTimeToString(_start);
            toolStripButtonEndDate.Text = DateTimeToString(_end);
        }

    }
}
