using System;
using System.Threading;
using System.Windows.Forms;

namespace SolroNor.Source.Config.Synchronization
{
    /// <summary>
    /// Окно хода синхронизации поступления топлива (LoadingNotifier): текст, процент и отмена.
    /// Отмена и завершение синхронизации идут через общий Token.
    /// </summary>
    public partial class FormSampleSync : Form
    {
        public CancellationTokenSource Token { get; private set; }

        public FormSampleSync(CancellationTokenSource token)
        {
            Token = token;
            InitializeComponent();
        }

        public void SetTextLabelInfo(string text)
        {
            if (labelInfo.InvokeRequired)
                Invoke(new MethodInvoker(() => SetTextLabelInfo(text)));
            else
                labelInfo.Text = text;
        }

        /// <summary>
        /// Значения вне диапазона полосы отбрасываются.
        /// </summary>
        public void SetProgressBarValue(int value)
        {
            if (value < progressBar1.Minimum || value > progressBar1.Maximum) return;
            if (progressBar1.InvokeRequired)
                Invoke(new MethodInvoker(() => SetProgressBarValue(value)));
            else
                progressBar1.Value = value;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Token.Cancel();
            Close();
        }
    }
}
