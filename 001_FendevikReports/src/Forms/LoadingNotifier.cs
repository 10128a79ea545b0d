/*
 * Forwards INotifier calls to a Loading form built with the caller's cancellation token source.
 * Messages go to the form's info label, and percentages go to its progress bar.
 */
using Fendevik.Reports.Forms;
using Fendevik.Reports.Source;

namespace Fendevik.Reports.Forms
{
    public class LoadingNotifier : INotifier
    {
        Loading _loading;
        public Loading loading
        {
            get
            {
                return _loading;
            }
            
            set
            {
                _loading = value;
            }
        }

        public LoadingNotifier(System.Threading.CancellationTokenSource token)
        {
            _loading = new Loading(token);
            
        }

        public void Notify(string message)
        {
            _loading.SetTextLabelInfo(message);
        }

        public void ReportProgress(int percentProgress)
        {
            _loading.SetProgressBarValue(percentProgress);
        }

        public void ReportProgress(int percentProgress, object userState)
        {
            _loading.SetProgressBarValue(percentProgress);
            
            // userState is cast to string, so any other object type throws InvalidCastException,
            // while null passes through as null.
            _loading.SetTextLabelInfo((string)userState);
        }
    }
}
