/*
 * Polls a controller's external circuits in a background loop while the form is open and shows the
 * results on screen. Load wires up the BackgroundWorker and starts Worker_DoWork. That method
 * connects and logs on, then every 100 ms sends the seven flags in _array_input and gets back
 * flags and numbers. Results reach Worker_ProgressChanged on the UI thread through ReportProgress.
 * The checkbox handler keeps _array_input current, and closing the form sets _isExitForm so the
 * loop ends and logs out.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using SolroNor;
using SolroNor.Source.Utils2.Protocol;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Forms
{
    public partial class FormCheckController : Form
    {
        /// <summary>
        /// Must be set before the form loads, because the worker reads its address, login and
        /// password as soon as it starts.
        /// </summary>
        DbController _controller;
        public DbController Controller
        {
            get { return _controller; }
            set { _controller = value; }
        }

        #region Private Fields

        BackgroundWorker _worker = new BackgroundWorker();
        bool _isExitForm;
        /// <summary>
        /// Index 0 to 6 matches checkBoxInp1 to checkBoxInp7. The UI thread writes it and the
        /// worker loop sends it on every poll.
        /// </summary>
        private bool[] _array_input = new bool[7];

        #endregion

        #region Constructor
        
        public FormCheckController()
        {
            InitializeComponent();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Главная функция бекграунд потока, которая взаимодействует с контроллером
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            FendevikProtocol_v2 fendevik = null;
            try
            {
                fendevik = ConnectionReserve_v2.GetProtocol(_controller, new CancellationTokenSource());
                
                // подключаемся к контроллеру
                fendevik.Open((byte)_controller.Address);

                // заходим в ТРК
                fendevik.LogonEthernet(_controller.LoginController, _controller.PasswordController);
                fendevik.Logon(0, true);

                // пока форма не закрылась
                while (!_isExitForm)
                {
                    // A failed poll is logged and reported as progress 0, then the code tries once
                    // to reopen and log on again. If that attempt throws too, it is ignored and
                    // the next pass tries again.
                    try
                    {
                        // управление каналами
                        bool[] input = new bool[5];
                        ushort[] outsignals = new ushort[3];
                        // The out arguments replace the arrays allocated above.
                        // Worker_ProgressChanged reads up to five flags and exactly three numbers
                        // from them.
                        fendevik.ControlExternalCircuits(_array_input, out input, out outsignals);

                        // Отправка данных в UI, что бы отобразить результаты работы
                        _worker.ReportProgress(1, input);
                        // Sent after the flags, so each pass updates the checkboxes before the
                        // text boxes.
                        _worker.ReportProgress(2, outsignals);
                    }
                    catch (Exception exc)
                    {
                        FormMain._logger.Info(FormMain._loc2.GetString("Error_") + exc.Message + exc.StackTrace);
                        try
                        {
                            // Отправка данных в UI, что бы отобразить результаты работы
                            _worker.ReportProgress(0, exc.Message);
                            
                            // подключаемся к контроллеру
                            fendevik.Open((byte)_controller.Address);

                            // заходим в ТРК
                            fendevik.LogonEthernet(_controller.LoginController, _controller.PasswordController);
                            fendevik.Logon(0, true);
                        }
                        catch
                        {
                        }
                    }

                    // Задержка 0.1 сек
                    Thread.Sleep(100);
                }

                // Разлогиниваемся
                fendevik.Logout();
                // Reached only once the form is closing. The finally block still closes the
                // connection.
                return;

            }
            catch (Exception exc)
            {
                // A failure while connecting or logging on before the loop ends the worker for
                // good. The form then shows the not-running title and the error message.
                FormMain._logger.Info(FormMain._loc2.GetString("Error_") + exc.Message + "\r\n" + exc.StackTrace  );
                _worker.ReportProgress(0, exc.Message);
                return;
            }
            finally
            {
                // fendevik is null only when GetProtocol itself threw, so Close also runs after a
                // failed Open or logon.
                if (fendevik != null)
                    fendevik.Close();
            }
        }
        /// <summary>
        /// Ф-ция для отображение информации в UI
        /// </summary>
        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressPercentage serves as a message kind, not a percentage: 0 carries error text,
            // 1 a bool array and 2 a ushort array.
            if (e.ProgressPercentage == 0)
            {
                AddListBox(e.UserState.ToString());
                Text = FormMain._loc.GetString("MonitoringOfExternalCircuitsNotRunThread");
            }
            if (e.ProgressPercentage == 1)
            {
                AddListBox("Функция выполнилась!!!");
                var result = e.UserState as bool[];
                Text = FormMain._loc.GetString("MonitoringOfExternalCircuitsRunThread");
                // Each checkbox is set only if the array is long enough, so a shorter result
                // leaves the remaining output boxes unchanged.
                if (result.Length >= 1) checkBoxOut1.Checked = result[0];
                if (result.Length >= 2) checkBoxOut2.Checked = result[1];
                if (result.Length >= 3) checkBoxOut3.Checked = result[2];
                if (result.Length >= 4) checkBoxOut4.Checked = result[3];
                if (result.Length >= 5) checkBoxOut5.Checked = result[4];
            }
            if (e.ProgressPercentage == 2)
            {
                var result = e.UserState as ushort[];
                textBoxModemA.Text = result[0].ToString();
                textBoxModemF.Text = result[1].ToString();
                textBoxModemK.Text = result[2].ToString();
            }
        }
        /// <summary>
        /// Holds the last text added so repeats are skipped. The success line reported every 100 ms
        /// appears once, until a different message such as an error comes between.
        /// </summary>
        string oldtext = "";
        private void AddListBox(string text)
        {
            // From another thread it calls itself again through Invoke, and any exception from
            // Invoke is ignored.
            if (listBox1.InvokeRequired)
            {
                try
                {
                    Invoke(new MethodInvoker(() => AddListBox(text)));
                }
                catch {}
            }
            else
            {
                if (oldtext != text)
                {
                    listBox1.Items.Add($"{DateTime.Now.ToLongTimeString()} - {text}");
                    // Selecting the last entry keeps the newest line in view.
                    listBox1.SelectedIndex = listBox1.Items.Count - 1;
                    oldtext = text;
                }
            }
        }
        /// <summary>
        /// если изменились входы - обновить массив
        /// </summary>
        private void EventCheckedChanged(object sender, EventArgs e)
        {
            // All seven flags are copied from the checkboxes on any change, so the array matches
            // the full set no matter which box fired.
            _array_input[0] = checkBoxInp1.Checked;
            _array_input[1] = checkBoxInp2.Checked;
            _array_input[2] = checkBoxInp3.Checked;
            _array_input[3] = checkBoxInp4.Checked;
            _array_input[4] = checkBoxInp5.Checked;
            _array_input[5] = checkBoxInp6.Checked;
            _array_input[6] = checkBoxInp7.Checked;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Closing is neither cancelled nor delayed. The worker notices the flag on its next check,
        /// after at most one poll plus 100 ms.
        /// </summary>
        private void FormCheckController_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Выставление признака выйти из формы и закончить поток
            _isExitForm = true;
        }

        private void FormCheckController_Load(object sender, EventArgs e)
        {
            // Both flags and handlers are set before RunWorkerAsync. ReportProgress throws if
            // WorkerReportsProgress is false.
            _worker.WorkerReportsProgress = true;
            _worker.ProgressChanged += new ProgressChangedEventHandler(Worker_ProgressChanged);

            _worker.WorkerSupportsCancellation = true;
            _worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
            _worker.RunWorkerAsync();
        }

        #endregion
    }
}
