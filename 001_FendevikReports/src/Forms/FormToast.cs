/*
 * Shows a borderless, top-most yellow message in the lower right corner of the primary screen's
 * working area. ShowToast opens it modeless and returns at once, and a three-second WinForms timer
 * closes it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Fendevik.Reports
{
    /// <summary>
    /// Всплывающее сообщение в правом нижнем углу экрана; закрывается само через несколько секунд
    /// и не останавливает вызывающий код.
    /// </summary>
    public class FormToast : Form
    {
        private readonly Timer _timer = new Timer { Interval = 3000 };

        public FormToast(string message)
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(320, 60);
            BackColor = Color.LightYellow;
            Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            // Offset 10 pixels from the right and bottom edges: on a 1920x1040 working area, the
            // 320x60 form lands at (1590, 970).
            Location = new Point(area.Right - Width - 10, area.Bottom - Height - 10);
            _timer.Tick += (s, e) => Close();
            _timer.Start();
        }

        public static void ShowToast(string message)
        {
            new FormToast(message).Show();
        }

        protected override void Dispose(bool disposing)
        {
            // The timer belongs to the form and is disposed with it.
            if (disposing)
                _timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
