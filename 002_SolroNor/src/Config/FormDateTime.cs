using System;
using System.Windows.Forms;

namespace SolroNor.Config
{
    /// <summary>
    /// Выбор дня для фильтра журналов; открывается в точке Location (под кнопкой даты). Выбранный день
    /// возвращается в CurrentDateTime на 00:00:00, конец дня вызывающие добавляют сами.
    /// </summary>
    public class FormDateTime : Form
    {
        private readonly MonthCalendar monthCalendar = new MonthCalendar();

        public FormDateTime()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            KeyPreview = true;
            monthCalendar.MaxSelectionCount = 1;
            // Выбор дня (щелчок или Enter) закрывает окно с OK, Escape - без выбора.
            monthCalendar.DateSelected += (s, e) => { DialogResult = DialogResult.OK; };
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) DialogResult = DialogResult.OK;
                else if (e.KeyCode == Keys.Escape) DialogResult = DialogResult.Cancel;
            };
            Controls.Add(monthCalendar);
            ClientSize = monthCalendar.PreferredSize;
        }

        public DateTime CurrentDateTime
        {
            get { return monthCalendar.SelectionStart.Date; }
            set { monthCalendar.SetDate(value); }
        }
    }
}
