/*
 * A small fixed dialog with no close box, centered on screen, holding a label and a 0-100 progress
 * bar. The caller shows it, reports progress through SetProgressBarValue and closes it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Fendevik.Reports.Forms
{
    /// <summary>
    /// Окно хода подготовки данных отчета (заправки и уровнемеры); показывается немодально,
    /// процент выставляет вызывающий код.
    /// </summary>
    public class LoadingFillingsAndLevelMeters : Form
    {
        private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Bottom, Minimum = 0, Maximum = 100 };

        public LoadingFillingsAndLevelMeters()
        {
            Text = "Подготовка данных отчета";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            Size = new Size(360, 100);
            Controls.Add(new Label { Text = "Обработка заправок и данных уровнемеров...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            Controls.Add(progressBar);
        }

        public void SetProgressBarValue(int value)
        {
            // Clamps instead of throwing: 130 shows as 100 and -5 as 0. DoEvents then repaints the
            // bar while the caller's work keeps the UI thread busy.
            progressBar.Value = System.Math.Max(0, System.Math.Min(100, value));
            Application.DoEvents();
        }
    }
}
