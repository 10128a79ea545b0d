/*
 * Shows a journal window for one controller over a chosen time range. The Shown event sets the
 * range to today, and the two date buttons let the user change the start and end through a date
 * picker dialog. The search and chart buttons then put either a connection list panel or a
 * connection status chart into panelLoadJournal. The mode field records which view is loaded (0
 * for the list, 1 for the chart) and drives the window size, its resize limits and which view is
 * rebuilt after a resize. Each view is built from the range as ticks, the controller id and the
 * panel's current size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SolroNor;
using SolroNor.Config;
using SolroNor.Source.Config.Journals.JournalConnect;

namespace SolroNor.Source.Config.Journals {
    public partial class Journal : Form {
        /// <summary>
        /// Journal kind passed in by the caller; only the connection journal kind creates a view,
        /// and any other value leaves the panel empty.
        /// </summary>
        private readonly TypeJournal.TypesJournal TypeJournal;
        private DateTime _start;
        private DateTime _end;
        long idController;
        /// <summary>
        /// Which view is in the panel: 0 for the connection list, 1 for the chart; each toolbar
        /// button sets it before calling Resize.
        /// </summary>
        public int mode;

        public Journal(TypeJournal.TypesJournal _typesJournal, long _idController) {
            InitializeComponent();
            this.TypeJournal = _typesJournal;
            this.idController = _idController;
        }

        public void LoadDate() {
            _start = DateTime.Today;
            // The default range is the whole of today, from midnight to 23:59:59.
            _end = DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59);

            toolStripButBegin.Text = _start.ToString();
            toolStripButEnd.Text = _end.ToString();
        }

        private string DateTimeToString(DateTime t) {
            return t.ToShortDateString();
        }

        private bool IsYesRight(DateTime start, DateTime end) {
            if (start <= end) { return true; } else { return false; }
        }

        private void tsButtonFindConnects_Click(object sender, EventArgs e) {
            mode = 0;            
            panelLoadJournal.Controls.Clear();
            switch (this.TypeJournal) {
                case SolroNor.Source.Config.Journals.TypeJournal.TypesJournal.JournalConnect:
                    // mode is already 0 here, so Resize applies the fixed 495 by 556 size before
                    // the panel is measured, and the new view fits that size.
                    this.Resize();
                    PanelConnects panelConnects = new PanelConnects(_start.Ticks, _end.Ticks, idController, panelLoadJournal.Width, panelLoadJournal.Height);
                    panelLoadJournal.Controls.Add(panelConnects);
                    break;
            }
        }

        /// <summary>
        /// В момент открытия формы перед показом инициализировались переменные даты
        /// </summary>
        private void toolStripButBegin_Click(object sender, EventArgs e) {
            FormDateTime dateTime = new FormDateTime {
                CurrentDateTime = _start
            };
            var location = this.PointToScreen(toolStripButBegin.Bounds.Location);
            location.Y += Convert.ToInt32(toolStripButBegin.Size.Height);
            dateTime.Location = location;

            if (dateTime.ShowDialog() == DialogResult.OK) {
                // The picked start is accepted only if it is not later than the current end;
                // otherwise the old start stays and an error message is shown.
                var x = IsYesRight(dateTime.CurrentDateTime, _end);
                if (x == true) {
                    _start = dateTime.CurrentDateTime;
                    toolStripButBegin.Text = DateTimeToString(_start);
                } else {
                    MessageBox.Show(FormMain._loc2.GetString("ErrorStartEndDate"));
                }
            }
        }
        ///<summary>
        /// В момент открытия формы перед показом инициализировались переменные даты
        /// </summary>
        private void toolStripButEnd_Click(object sender, EventArgs e) {
            FormDateTime dateTime = new FormDateTime {
                CurrentDateTime = this._end
            };
            var location = this.PointToScreen(toolStripButEnd.Bounds.Location);
            location.Y += Convert.ToInt32(toolStripButEnd.Size.Height);
            dateTime.Location = location;

            if (dateTime.ShowDialog() == DialogResult.OK) {
                // The picked end must not be earlier than the current start, or it is rejected
                // with an error message.
                var x = IsYesRight(this._start, dateTime.CurrentDateTime);
                if (x == true) {
                    this._end = dateTime.CurrentDateTime;
                    // Adds 23:59:59 so that, for a pick at midnight, the range ends at the last
                    // second of that day; the ordering check above uses the value before this
                    // step.
                    _end = _end.AddHours(23).AddMinutes(59).AddSeconds(59);
                    toolStripButEnd.Text = DateTimeToString(_end);
                } else {
                    MessageBox.Show(FormMain._loc2.GetString("ErrorEndStartDate"));
                }
            }
        }

        private void JournalConnect_Shown(object sender, EventArgs e) {
            this.LoadDate();
        }

        private void toolStripButtonChart_Click(object sender, EventArgs e) {
            panelLoadJournal.Controls.Clear();
            mode = 1;
            switch (this.TypeJournal) {
                case SolroNor.Source.Config.Journals.TypeJournal.TypesJournal.JournalConnect:
                    this.Resize();
                    var ps = new ChartStatusConnect(_start.Ticks, _end.Ticks, idController, panelLoadJournal.Width, panelLoadJournal.Height);
                    panelLoadJournal.Controls.Add(ps);
                    break;
            }
        }

        public void Resize() {
            switch (mode) {
                case 0:
                    this.Width = 495;
                    this.Height = 556;
                    break;
                case 1:
                    // Integer division runs first, so a 1920-pixel working area gives 1920 / 100 =
                    // 19, times 85 = 1615, slightly below 85 percent.
                    var w = Screen.PrimaryScreen.WorkingArea.Width / 100 * 85;
                    var h = Screen.PrimaryScreen.WorkingArea.Height / 100 * 85;
                    this.Width = w;
                    this.Height = h;
                    break;
            }
        }

        public Size MaxResize() {
            switch (mode) {
                case 0:
                    return new Size(495, 1056);
                case 1:
                    // The upper limit is 95 percent of the primary screen's working area, rounded
                    // down the same way as in Resize.
                    var w = Screen.PrimaryScreen.WorkingArea.Width / 100 * 95;
                    var h = Screen.PrimaryScreen.WorkingArea.Height / 100 * 95;
                    return new Size(w, h);
                default:
                    return new Size(495, 556);
            }
        }

        public Size MinResize() {
            switch (mode) {
                case 0:
                    return new Size(200, 256);
                case 1:
                    return new Size(944, 307);
                default:
                    return new Size(495, 556);
            }
        }

        private void Journal_ResizeEnd(object sender, EventArgs e) {
            // Only a loaded view is rebuilt, and the new instance takes the panel's size after the
            // resize.
            if (this.panelLoadJournal.Controls.Count != 0) {
                this.panelLoadJournal.Controls.Clear();
                switch (mode) {
                    case 0:
                        PanelConnects panelConnects = new PanelConnects(_start.Ticks, _end.Ticks, idController, panelLoadJournal.Width, panelLoadJournal.Height);
                        this.panelLoadJournal.Controls.Add(panelConnects);
                        break;
                    case 1:
                        var ps = new ChartStatusConnect(_start.Ticks, _end.Ticks, idController, panelLoadJournal.Width, panelLoadJournal.Height);
                        this.panelLoadJournal.Controls.Add(ps);
                        break;
                }
            }
        }
        public void MaxMinSize() {
            MaximumSize = MaxResize();
            MinimumSize = MinResize();
        }

        private void Journal_ResizeBegin(object sender, EventArgs e) {
            // Limits are applied only once a view is loaded, so an empty form can be resized
            // freely.
            if (this.panelLoadJournal.Controls.Count != 0) {
                MaxMinSize();
            }
        }
    }
}
