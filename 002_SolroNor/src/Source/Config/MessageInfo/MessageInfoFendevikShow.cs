/*
 * Polls a remote text file roughly every half hour on a background thread, parses it into a
 * message record, and shows that message in a non-modal form. The loop sleeps one second per pass,
 * counts passes to time both downloads and repeat displays, and stops only when FormMain._isExit
 * is true. The progress handler caps how often one message ID is shown and keeps the count in
 * persisted settings, so the cap holds across restarts.
 */
using SolroNor;
using SolroNor;
using SolroNor.FTP;
using SolroNor.Properties;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace SolroNor.Source.Config.MessageInfo
{
    class MessageInfoFendevikShow
    {
        BackgroundWorker _worker;
        bool _isReadMessage;
        /// <summary>
        /// This is the number of one-second passes between downloads. A download runs once the
        /// counter exceeds 1800, which is every 1801st pass.
        /// </summary>
        int _check = 1800;

        public MessageInfoFendevikShow()
        {
            _worker = new BackgroundWorker();
            _worker.DoWork += workerEventDoWork;
            _worker.WorkerReportsProgress = true;
            _worker.ProgressChanged += workerEventProgressChanged;
        }

        /// <summary>
        /// Старт метода
        /// </summary>
        public void Start()
        {
            // BackgroundWorker throws if started while busy, and the loop stays busy until exit,
            // so Start can succeed only once.
            _worker.RunWorkerAsync();
        }


        
        private void workerEventProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A progress value of 1 marks a message to show. A new ID resets the shown count
            // before the limit check, so a message with TimeCount 3 is shown on its first three
            // reports and then ignored until a different ID arrives. An empty title returns before
            // the count is raised or saved.
            if (e.ProgressPercentage == 1)
            {
                FileXMLMessageInfo data = (FileXMLMessageInfo)e.UserState;

                if (data.ID != Settings.Default.MessageInfoID)
                {
                    Settings.Default.MessageInfoCount = 0;
                    Settings.Default.MessageInfoID = data.ID;
                }

                if (Settings.Default.MessageInfoCount < data.TimeCount)
                {
                    if (data.MessageTitle == "")
                    {
                        return;
                    }

                    Settings.Default.MessageInfoCount += 1;
                    Settings.Default.Save();

                    FormMessageInfo showMessageInfo = new FormMessageInfo
                    {
                        TextBody = data.MessageBody,
                        TextTitle = data.MessageTitle,
                    };
                    showMessageInfo.Show();
                }
                
            }
        }

        /// <summary>
        /// Выполняется в фоновом потоке.
        /// </summary>
        private void workerEventDoWork(object sender, DoWorkEventArgs e)
        {
            FileXMLMessageInfo newSite = new FileXMLMessageInfo();
            FileXMLMessageInfo oldSite = null;

            int counterTimeCheck = 0;
            long counterTimeRead = 0;

            while (!FormMain._isExit)
            {
                //Чтение при скачивании первый раз
                if (oldSite == null && counterTimeCheck == 0)
                {
                    oldSite = FileXMLMessageInfo.ReadParamSiteFendevik(GetFile());

                    if (oldSite != null)
                    {
                        _worker.ReportProgress(1, oldSite);
                    }
                }

                // With TimeSec 60, the value checked here reaches 60 on the 61st pass and again
                // every 60 passes after each reset.
                if (oldSite != null && oldSite.TimeSec == counterTimeRead)
                {
                    _worker.ReportProgress(1, oldSite);
                    counterTimeRead = 0;
                }

                counterTimeCheck += 1;
                counterTimeRead += 1;
                // A download replaces the held message only when its ID differs, so edits that
                // keep the same ID are ignored. If downloads keep failing, oldSite stays null, and
                // the first-read block runs again whenever this counter is reset to zero.
                if (counterTimeCheck > _check)
                {
                    newSite = FileXMLMessageInfo.ReadParamSiteFendevik(GetFile());
                    if (newSite != null)
                    {
                        if (oldSite == null || oldSite.ID != newSite.ID)
                        {
                            oldSite = newSite;
                            _worker.ReportProgress(1, oldSite);
                            counterTimeRead = 0;
                        }
                    }
                    counterTimeCheck = 0;
                }
                Thread.Sleep(1000);
            }
        }

        private string GetFile()
        {
            try
            {
                // Removes any leftover local copy before downloading and again after reading. Any
                // exception in these steps makes the method return an empty string.
                DeleteFile();

                FtpClient client = new FtpClient("messages.example", "anonymous", "");
                client.Download("MessageZenlatorOffice.txt", Application.StartupPath + "\\MessageZenlatorOffice.txt", false);
                client.Close();
                string body = File.ReadAllText(Application.StartupPath + "\\MessageZenlatorOffice.txt");

                DeleteFile();
                return body;
            }
            catch
            {
                return "";
            }

        }

        private void DeleteFile()
        {
            if (File.Exists(Application.StartupPath + "\\MessageZenlatorOffice.txt"))
            {
                File.Delete(Application.StartupPath + "\\MessageZenlatorOffice.txt");
            }
        }


    }
}
