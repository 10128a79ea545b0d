/*
 * Shows and drives firmware auto-updating for one controller. On load, the form reads the
 * controller's info, mechanics and journal records from the database and starts a background
 * worker. The worker connects, logs on and refreshes controller data, then polls the update status
 * every 500 ms until the form closes, reconnecting after any error. Button clicks only set flags,
 * and the worker's loop turns them into update commands. The worker sends results back through
 * ReportProgress, using the progress value as a message code rather than a percentage. The
 * UI-thread handler uses those codes to fill the grid, write the log and enable or disable the
 * buttons.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SolroNor.Data;
using SolroNor.Source.Utils2.Protocol;
using SolroNor.Source.Utils2.Structs;
using SolroNor.Source.Utils2.Structs;
using SolroNor.FTP;
using BLToolkit.Data.Linq;
using BLToolkit.ServiceModel;
using StatusAutoUpdating = SolroNor.Source.Utils2.Structs.StatusAutoUpdating;

namespace SolroNor.Source.Config.AutoUpdaterInsertion
{
   public partial class AutoUpdaterInsertionForm : Form
   {
      /// <summary>
      /// Set only by FormClosing; both worker loops test it, and once it is true the worker logs
      /// out and closes the protocol.
      /// </summary>
      private bool isExit;
      /// <summary>
      /// Must be assigned through Controller before the form loads, because Load and the worker
      /// query by its Id.
      /// </summary>
      private DbController _controller;

      /// <summary>
      /// 1 - доступна вставка
      /// 2 - применить
      /// </summary>
      public StateButton _stateButton = StateButton.LoadInsertion;

      /// <summary>
      /// Loaded in Load, then refreshed by ref in GetDataOfController and written back to the
      /// database when the CPU ids match.
      /// </summary>
      private FendevikDbControllerInfo _controllerInfo;
      private DbTRK_mechanical _mech;
      private FendevikDbJournalReadParams _journalParam;

      private System.ComponentModel.BackgroundWorker _worker = new System.ComponentModel.BackgroundWorker();
      /// <summary>
      /// One-shot requests set by the click handlers and cleared by the worker once it sends the
      /// matching command, so a click waits up to one 500 ms pass.
      /// </summary>
      private bool IsClickCheckInsertion = false;
      private bool IsClickLoadInsertion = false;
      private bool IsClickUpdaterModem = false;

      /// <summary>
      /// Last status received with code 1, exposed through Status.
      /// </summary>
      private StatusAutoUpdating _status;
      /// <summary>
      /// Last logged message, used so repeated messages overwrite the last list line instead of
      /// adding new ones.
      /// </summary>
      private string oldtext = "";

      public DbController Controller { get => _controller; set => _controller = value; }
      public Source.Utils2.Structs.StatusAutoUpdating Status { get => _status; }

      /// <summary>
      /// Selects which command the shared load/apply button sends; set from each code 1 status
      /// report.
      /// </summary>
      public enum StateButton
      {
         LoadInsertion = 1,
         ApplyUpdater = 2,
      }

      public AutoUpdaterInsertionForm()
      {
         InitializeComponent();
      }

      private void _worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
      {

      }
      /// <summary>
      /// Safe to call from any thread: off the UI thread it re-invokes itself through Invoke, and
      /// any exception from Invoke is ignored.
      /// </summary>
      private void AddTextboxLog(string newText)
      {
         if (this.listBox1.InvokeRequired)
         {
            try
            {
               this.Invoke((MethodInvoker)(() => AddTextboxLog(newText)));
            }
            catch
            {

            }
         }
         else
         {
            // A new message adds a line. A repeat only refreshes the timestamp, so the "Норма"
            // heartbeat sent about every 2.5 s keeps one line.
            if (this.oldtext != newText)
            {
               listBox1.Items.Add(DateTime.Now.ToLongTimeString() + " - " + newText);
               this.oldtext = newText;
               // Selecting the last item scrolls the list to it.
               listBox1.SelectedIndex = listBox1.Items.Count - 1;
            }
            else
            {
               listBox1.Items[listBox1.Items.Count - 1] = DateTime.Now.ToLongTimeString() + " - " + newText;
            }
         }
      }



      /// <summary>
      /// Runs on the UI thread. Codes: 87 means the modem update was sent, 13 carries log text in
      /// UserState, 11 refreshes the current firmware cell, 10 refreshes the server version cell,
      /// and 1 carries a StatusAutoUpdating.
      /// </summary>
      private void _worker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
      {
         if (e.ProgressPercentage == 87)
         {
            // Locks the buttons after a modem update command; the next code 1 report re-enables
            // them according to the module statuses.
            this.buttonUpdaterModem.Visible = false;

            this.buttonCheckUpdater.Enabled = false;
            this.buttonLoadUpdateFileAndApply.Enabled = false;
         }
         if (e.ProgressPercentage == 13)
         {
            string mes = (string)e.UserState;
            AddTextboxLog(mes);
         }
         if (e.ProgressPercentage == 11)
         {
            // Grid rows exist only after the first code 1 report, and row 0 is the motherboard.
            if (!isFirst)
            {
               dataGridView1.Rows[0].Cells[1].Value = _controller.FirmwareVersionString;
            }
         }
         if (e.ProgressPercentage == 10)
         {
            if (!isFirst)
            {
               dataGridView1.Rows[0].Cells[2].Value = TaskAutoUpdater.CheckInsertionMotherboard(_controller);
            }
         }
         if (e.ProgressPercentage == 1)
         {
            StatusAutoUpdating status = (StatusAutoUpdating)e.UserState;
            // Status 1 on the modem shows the modem update button; any other value hides it.
            if (status.StatusModem == 1)
            {
               this.buttonUpdaterModem.Visible = true;
            }
            else
            {
               this.buttonUpdaterModem.Visible = false;
            }
            _status = status;
            string textMotherboard = TextStatus(_status.StatusMotherboard, _status.StatusProgress);
            string textIndicator1 = TextStatus(_status.StatusIndicator1, _status.StatusProgress);
            string textIndicator2 = TextStatus(_status.StatusIndicator2, _status.StatusProgress);
            string textKeyboard1 = TextStatus(_status.StatusKeyboard1, _status.StatusProgress);
            string textKeyboard2 = TextStatus(_status.StatusKeyboard2, _status.StatusProgress);
            // The first report builds the rows in a fixed order: 0 motherboard, 1 indicator 1, 2
            // keyboard 1, then 3 indicator 2 and 4 keyboard 2 only when OnIndAndKey is 1. Later
            // reports only rewrite column 3 at those indexes.
            if (isFirst)
            {
               isFirst = false;
               dataGridView1.Rows.Add(
                  "Материнская плата",
                  _controller.FirmwareVersionString,
                  TaskAutoUpdater.CheckInsertionMotherboard(_controller),
                  textMotherboard
                  );

               // Re-reads the stored info for the version columns; First throws if the controller
               // has no ControllerInfo row.
               FendevikDbControllerInfo ctI = new FendevikDbControllerInfo();
               using (FendevikDB db = new FendevikDB())
               {
                  ctI = db.ControllerInfo
                     .Where(_ => _.IdController == _controller.Id)
                     .First();
               }
               // Shows the top three bytes as a dotted version and drops the lowest byte. On a
               // little-endian machine, 0x01020300 shows as "1.2.3".
               var a = BitConverter.GetBytes((uint)ctI.IndicatorVersionFirmware);
               dataGridView1.Rows.Add(
                  "Индикатор 1",
                  $"{a[3]}.{a[2]}.{a[1]}",
                  TaskAutoUpdater.CheckInsertionIndicator(_controller, 0),
                  textIndicator1
                  );

               var b = BitConverter.GetBytes((uint)ctI.KeyboardVersionFirmware);
               dataGridView1.Rows.Add(
                  "Клавиатура 1",
                  $"{b[3]}.{b[2]}.{b[1]}",
                  TaskAutoUpdater.CheckInsertionKeyboard(_controller, 0),
                  textKeyboard1
                  );

               // The second indicator/keyboard pair gets rows, and counts in the checks below,
               // only when OnIndAndKey is 1.
               if(_mech.OnIndAndKey == 1)
               {
                  a = BitConverter.GetBytes((uint)ctI.IndicatorVersionFirmware2);
                  dataGridView1.Rows.Add(
                     "Индикатор 2",
                     $"{a[3]}.{a[2]}.{a[1]}",
                     TaskAutoUpdater.CheckInsertionIndicator(_controller, 1),
                     textIndicator2
                     );
                  b = BitConverter.GetBytes((uint)ctI.KeyboardVersionFirmware2);
                  dataGridView1.Rows.Add(
                    "Клавиатура 2",
                    $"{b[3]}.{b[2]}.{b[1]}",
                    TaskAutoUpdater.CheckInsertionKeyboard(_controller, 1),
                    textKeyboard2
                    );
               }
            }
            else
            {
               dataGridView1.Rows[0].Cells[3].Value = textMotherboard;
               dataGridView1.Rows[1].Cells[3].Value = textIndicator1;
               dataGridView1.Rows[2].Cells[3].Value = textKeyboard1;
               if (_mech.OnIndAndKey == 1)
               {
                  dataGridView1.Rows[3].Cells[3].Value = textIndicator2;
                  dataGridView1.Rows[4].Cells[3].Value = textKeyboard2;
               }
            }
            // Status 1 (update available) on any present module offers Load; otherwise status 4
            // (downloaded, ready) offers Apply; otherwise the button is disabled. Load wins, so
            // motherboard 4 with keyboard 1 at 1 gives Load.
            if (status.StatusMotherboard == 1 ||
               status.StatusIndicator1 == 1 ||
               ((status.StatusIndicator2 == 1 && _mech.OnIndAndKey == 1) ||
               status.StatusKeyboard1 == 1 ||
               (status.StatusKeyboard2 == 1 && _mech.OnIndAndKey == 1)))
            {
               _stateButton = StateButton.LoadInsertion;
               buttonLoadUpdateFileAndApply.Text = "Загрузить новое обновление прошивки";
               buttonLoadUpdateFileAndApply.Enabled = true;
            }
            else if (status.StatusMotherboard == 4 ||
               status.StatusIndicator1 == 4 ||
               ((status.StatusIndicator2 == 4 && _mech.OnIndAndKey == 1) ||
               status.StatusKeyboard1 == 4 ||
               (status.StatusKeyboard2 == 4 && _mech.OnIndAndKey == 1)))
            {
               _stateButton = StateButton.ApplyUpdater;
               buttonLoadUpdateFileAndApply.Enabled = true;
               buttonLoadUpdateFileAndApply.Text = "Применить новое обновление прошивки";
            }
            else
            {
               buttonLoadUpdateFileAndApply.Enabled = false;
            }
            Console.WriteLine("Status=" + status.StatusMotherboard + "    " + textMotherboard);
            // Statuses 2, 3 and 5 (checking, downloading, updating) on any present module disable
            // both buttons. Otherwise only Check is re-enabled, and the load button keeps the
            // choice made above.
            if (status.StatusMotherboard == 2 ||
               status.StatusMotherboard == 3 ||
               status.StatusMotherboard == 5 ||
               status.StatusKeyboard1 == 2 ||
               status.StatusKeyboard1 == 3 ||
               status.StatusKeyboard1 == 5 ||
               ((status.StatusKeyboard2 == 2 || status.StatusKeyboard2 == 3 || status.StatusKeyboard2 == 5)&& _mech.OnIndAndKey == 1)||
               status.StatusIndicator1 == 2 ||
               status.StatusIndicator1 == 3 ||
               status.StatusIndicator1 == 5 ||
               ((status.StatusIndicator2 == 2 || status.StatusIndicator2 == 3 || status.StatusIndicator2 == 5) && _mech.OnIndAndKey == 1))
            {
               buttonCheckUpdater.Enabled = false;
               buttonLoadUpdateFileAndApply.Enabled = false;
            }
            else
            {
               buttonCheckUpdater.Enabled = true;
            }
         }
      }
      /// <summary>
      /// Maps a module status code to the text shown in the grid. Code 5 appends the progress
      /// percent, and unknown codes show the raw number.
      /// </summary>
      string TextStatus(byte a , byte progress)
      {
         string textStatus = "";
         switch (a)
         {
            case 0:
               textStatus = "Прошивка актуальна (на момент последней проверки)";
               break;
            case 1:
               textStatus = "Доступно новое обновление";
               break;
            case 2:
               textStatus = "Проверка данных обновления";
               break;
            case 3:
               textStatus = "Загрузка обновления";
               break;
            case 4:
               textStatus = "Новое обновление загружено и готово к применению";
               break;
            case 5:
               textStatus = "Обновление: " + progress.ToString() + "%";
               break;
            case 6:
               textStatus = "Сервер обновлений не доступен";
               break;
            case 7:
               textStatus = "Отсутствует конфигурационый файл";
               break;
            case 8:
               textStatus = "Ошибка структуры конфигурационного файла";
               break;
            case 9:
               textStatus = "Отсутствует файл прошивки";
               break;
            default:
               textStatus =$"Статус: {a}";
               break;
         }
         return textStatus;
      }

      /// <summary>
      /// Counts inner-loop passes for the heartbeat: every 5th pass (about 2.5 s) logs "Норма". It
      /// is reset after an error.
      /// </summary>
      int  co =0;
      /// <summary>
      /// The outer loop makes one connection per pass and retries after any exception. The inner
      /// loop polls and sends commands until the form closes.
      /// </summary>
      private void _worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
      {
         HashGetControllerInfo_2_0 hash = new HashGetControllerInfo_2_0();
         bool isChanged = false;
         var idCpu = new List<UInt32>();
         FendevikProtocol_v2 protocol = null;
         while (!isExit)
         {
            // A fresh protocol is taken on every reconnect, each with its own new cancellation
            // source.
            protocol = ConnectionReserve_v2.GetProtocol(_controller, new System.Threading.CancellationTokenSource());
            try
            {
               // Required order: open at the controller's address, log on over Ethernet with the
               // stored credentials, log on, then have the factory build the protocol to use on
               // the same data link and logon date.
               protocol.Open((byte)_controller.Address);

               protocol.LogonEthernet(_controller.LoginController, _controller.PasswordController);
               protocol.Logon(0u, true);
               protocol = FendevikProtocolFactory_v2.GetProtocol(protocol.DataLink, _controller, new CancellationTokenSource(), protocol.StartLogonDate);
               protocol.GetHashControllerInfo(out hash, out isChanged);
               // Refreshes controller, info, journal and mechanics by ref. Only when all three CPU
               // ids equal the stored ones are the records saved, code 11 reported and the
               // protocol rebuilt from the refreshed controller.
               if (protocol.GetDataOfController(hash.HashGetData, ref _controller, ref _controllerInfo, ref _journalParam, ref _mech, false, out idCpu))
               {
                  if (idCpu[0] == _controller.IdCpu1 && idCpu[1] == _controller.IdCpu2 && idCpu[2] == _controller.IdCpu3)
                  {
                     using (FendevikDB PgDB = new FendevikDB())
                     {
                        PgDB.Update(_controller);
                        PgDB.Update(_mech);
                        PgDB.Update(_controllerInfo);
                        _worker.ReportProgress(11);
                     }
                     protocol = FendevikProtocolFactory_v2.GetProtocol(protocol.DataLink, _controller, new CancellationTokenSource(), protocol.StartLogonDate);
                  }
               }
               while (!isExit)
               {
                  // Skips the status poll in any pass where a check or load request is pending.
                  if (!IsClickCheckInsertion)
                  {
                      if(!IsClickLoadInsertion)
                     {
                        StatusAutoUpdating status = protocol.StatusAutoUpdater();
                        Console.WriteLine("Status Get = " + status.StatusMotherboard);
                        _worker.ReportProgress(1, status);
                     }
                  }
                  // A check request repeats the connect-time refresh of controller data, then asks
                  // the controller to check for an update.
                  if (IsClickCheckInsertion)
                  {
                     IsClickCheckInsertion = false;
                     protocol.GetHashControllerInfo(out hash, out isChanged);
                     if (protocol.GetDataOfController(hash.HashGetData, ref _controller, ref _controllerInfo, ref _journalParam, ref _mech, false, out idCpu))
                     {
                        if (idCpu[0] == _controller.IdCpu1 && idCpu[1] == _controller.IdCpu2 && idCpu[2] == _controller.IdCpu3)
                        {
                           using (FendevikDB PgDB = new FendevikDB())
                           {
                              PgDB.Update(_controller);
                              PgDB.Update(_mech);
                              PgDB.Update(_controllerInfo);
                              _worker.ReportProgress(11);
                           }
                           protocol = FendevikProtocolFactory_v2.GetProtocol(protocol.DataLink, _controller, new CancellationTokenSource(), protocol.StartLogonDate);
                        }
                     }
                     protocol.RunActionUpdating(ActionUpdating.CheckExistUpdater);
                     Console.WriteLine("Run CheckExistUpdater");
                  }
                  // Load or Apply is chosen by _stateButton as set by the latest code 1 report.
                  if(IsClickLoadInsertion && _stateButton == StateButton.LoadInsertion)
                  {
                     IsClickLoadInsertion = false;
                     protocol.RunActionUpdating(ActionUpdating.LoadUpdater);
                  }
                  if (IsClickLoadInsertion && _stateButton == StateButton.ApplyUpdater)
                  {
                     IsClickLoadInsertion = false;
                     protocol.RunActionUpdating(ActionUpdating.ApplyUpdater);
                  }
                  // Code 87 makes the UI lock its buttons once the modem command has been sent.
                  if(IsClickUpdaterModem)
                  {
                     IsClickUpdaterModem = false;
                     protocol.RunActionUpdating(ActionUpdating.UpdaterModem);
                     _worker.ReportProgress(87);
                  }

                  co++;
                  if(co >= 5)
                  {
                     co = 0;
                     _worker.ReportProgress(13 , "Норма");
                  }
                  // Sets the polling interval, and so the delay before a click is acted on.
                  Thread.Sleep(500);
               }
               // Reached only after isExit is set; an exception skips it.
               protocol.Logout();
            }
            catch (Exception ex)
            {
               // After any failure, the worker resets the heartbeat, closes the connection, waits
               // 5 s, logs the error text and lets the outer loop reconnect unless the form is
               // closing.
               co = 0;
               if (protocol != null)
               {
                  protocol.Close();
               }
               // Blocks the worker thread for 5 seconds, so closing during this wait is delayed by
               // up to that long.
               Task.Factory.StartNew(() =>
               {
                  Thread.Sleep(5000);
               }).Wait();
               _worker.ReportProgress(13, (object)ex.Message);
            }
         }
         // Closes the last protocol after the outer loop ends.
         if (protocol != null)
         {
            protocol.Close();
        }
    }

    /// <summary>
    /// Requires ControllerInfo, TRK_mechanical and JournalParams rows for the controller; First
    /// throws if any is missing. WorkerReportsProgress must be true before the worker calls
    /// ReportProgress, or ReportProgress throws.
    /// </summary>
    private void AutoUpdaterInsertionFormEventLoad(object sender, EventArgs e)
      {
         using (FendevikDB PgDB = new FendevikDB())
         {
            // получить инфу по контроллеру
            _controllerInfo = PgDB.ControllerInfo.Where(_ => _.IdController == _controller.Id).First();

            // получить информацию по механике
            _mech = PgDB.TRK_mechanical.Where(_ => _.IdController == _controller.Id).First();

            // получить информацию по журналу
            _journalParam = PgDB.JournalParams.Where(_ => _.IdController == _controller.Id).First();
         }
         _worker.DoWork += _worker_DoWork;
         _worker.ProgressChanged += _worker_ProgressChanged;
         _worker.RunWorkerCompleted += _worker_RunWorkerCompleted;
         _worker.WorkerReportsProgress = true;
         _worker.RunWorkerAsync();
      }

      /// <summary>
      /// Only sets a flag. The worker stops by itself after the current pass, or after the 5 s
      /// error wait.
      /// </summary>
      private void AutoUpdaterInsertionFormEventFormClosing(object sender, FormClosingEventArgs e)
      {
         isExit = true;
      }

      /// <summary>
      /// Disables Check until a later code 1 report finds no module busy. It then runs the three
      /// FtpJsonMotherboard read methods and refreshes the motherboard's server version cell once
      /// rows exist.
      /// </summary>
      private void buttonCheckUpdaterEventClick(object sender, EventArgs e)
      {
         IsClickCheckInsertion = true;
         Console.WriteLine("ClickCheckUpdater");
         buttonCheckUpdater.Enabled = false;
         FtpJsonMotherboard.ReadFileFtpJsonMotherboard();
         FtpJsonMotherboard.ReadFileFtpJsonIndicator();
         FtpJsonMotherboard.ReadFileFtpJsonKeyboard();
         if (!isFirst)
         {
            dataGridView1.Rows[0].Cells[2].Value = TaskAutoUpdater.CheckInsertionMotherboard(_controller);
         }
      }

      /// <summary>
      /// Only records the click; the worker decides between load and apply from _stateButton.
      /// </summary>
      private void buttonLoadUpdateFileEventClick(object sender, EventArgs e)
      {
         IsClickLoadInsertion = true;
      }




      /// <summary>
      /// Stays true until the first code 1 report builds the grid rows; guards every write to a
      /// fixed row index.
      /// </summary>
      bool isFirst = true;
      /// <summary>
      /// The modem request is queued only when the user confirms with OK.
      /// </summary>
      private void buttonUpdaterModemEventClick(object sender, EventArgs e)
      {
         if (MessageBox.Show("Вы точно уверены, что хотите обновить прошивку модема?"+ "\r\n" + 
            "ВНИМАНИЕ! В процессе обновления прошивки модема, контроллер будет несколько раз перезагружен. Не отключайте питание контроллера во время процесса обновления!",
            "Вопрос", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
         {
            IsClickUpdaterModem = true;
         }
      }
   }
}
