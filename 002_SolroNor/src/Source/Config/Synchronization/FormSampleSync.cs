using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace SolroNor.Source.Config.Synchronization
{
    /// <summary>
    /// Окно хода синхронизации с кнопкой отмены. Показывается модально в отдельной задаче,
    /// текст и процент выставляются из потока синхронизации; отмена взводит Token,
    /// а Token.Cancel() из синхронизации закрывает окно.
    /// </summary>
    public class FormSampleSync : Form
    {
        private readonly Label labelInfo = new Label { Dock = DockStyle.Top, Height = 40, TextAlign = ContentAlignment.MiddleLeft };
        private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Top, Minimum = 0, Maximum = 100 };
        private readonly Button buttonCancel = new Button { Text = "Отмена", Dock = DockStyle.Bottom };

        public CancellationTokenSource Token { get; }

        public FormSampleSync(CancellationTokenSource token)
        {
            Token = token;
            Text = "Синхронизация";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            Size = new Size(400, 140);
            Controls.Add(buttonCancel);
            Controls.Add(progressBar);
            Controls.Add(labelInfo);
            buttonCancel.Click += (s, e) => { Token.Cancel(); Close(); };
            Token.Token.Register(() => Invoke(() => Close()));
        }

        public void SetTextLabelInfo(string text)
        {
            Invoke(() => labelInfo.Text = text);
        }

        public void SetProgressBarValue(int value)
        {
            Invoke(() => progressBar.Value = Math.Max(0, Math.Min(100, value)));
        }

        /// <summary>Выполняет действие в потоке окна, если оно уже создано.</summary>
        private void Invoke(System.Action action)
        {
            if (IsDisposed) return;
            if (IsHandleCreated && InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }
    }
}
