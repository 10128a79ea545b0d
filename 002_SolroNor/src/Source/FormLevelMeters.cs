  /*
   * Shows live readings from up to four level meters on one controller in a fixed-size dialog.
   * When the form is shown it looks up the controller by Id, hides the label column of any meter
   * whose configured type is 0, fills every reading label with "---", then starts a
   * BackgroundWorker and a one-second timer. The worker opens the protocol at the controller's
   * address and loops, storing each meter's reading in lm_data under dataLock. The timer copies
   * the entries out under the same lock, formats the labels and sums the totals. The loop ends on
   * the _protocol_closed flag or after ten counted read events, and a fatal worker error is shown
   * to the user as the form closes.
   */
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Data;
  using System.Drawing;
  using System.Linq;
  using System.Text;
  using System.Windows.Forms;
  using SolroNor.Data;
  using SolroNor.Utils.Protocol;
  using System.Threading;
  using System.Collections.Concurrent;
  namespace SolroNor.Source {
    
    public  class FormLevelMeters : System.Windows.Forms.Form {
        
        // Fields
        private object dataLock = new object ( );
        /// <summary>
        /// Controller row loaded in the Shown handler. The worker uses its Address for every Open
        /// call and its FirmwareVersion to choose between group and per-meter reads. It stays null
        /// if that lookup throws, and the worker's first use of it then ends in the worker's outer
        /// catch.
        /// </summary>
        private SolroNor.Data.DbController _controller;
        /// <summary>
        /// Text of the last fatal worker error, built in the worker's outer catch and shown by
        /// FormLevelMeters_FormClosing when errorRead is set.
        /// </summary>
        private string errorMessage = string.Empty;
        /// <summary>
        /// Set only by the worker's outer catch. It tells the closing handler that errorMessage
        /// holds something to show.
        /// </summary>
        private bool errorRead;
        /// <summary>
        /// Time of the most recent pass of the worker loop, whether or not that pass read anything.
        /// The timer displays it in labelTime.
        /// </summary>
        private System.DateTime _date_time_read;
        /// <summary>
        /// Context the caller must assign before the form is shown, because the Shown handler
        /// queries its Controllers set to find the row matching Id.
        /// </summary>
        public SolroNor.Data.FendevikDB DataBase;

        /// <summary>
        /// Stop flag for the worker loop, which checks it at the top of every pass. The OK button
        /// and the closing handler set it. The loop does not watch the worker's
        /// CancellationPending, so this flag is what actually ends the polling.
        /// </summary>
        private bool _protocol_closed;

        
        /// <summary>
        /// Protocol object supplied through the Protocol property. It must be set before the form
        /// is shown, since the worker opens it and both the worker and the closing handler close
        /// it.
        /// </summary>
        private SolroNor.Utils.Protocol.FendevikProtocol _protocol;
        /// <summary>
        /// One reading per meter slot, always four entries, indexed the same way as the lbXxx1..4
        /// label columns. Replaced by the worker and read by the timer, both under dataLock.
        /// </summary>
        public SolroNor.Utils.Protocol.LevelMeterData[] lm_data;
        /// <summary>
        /// Cancellation source handed to structRead in the Shown handler.
        /// </summary>
        private readonly System.Threading.CancellationTokenSource _token = new System.Threading.CancellationTokenSource ( );

        
        /// <summary>
        /// Receives _token as its token in the Shown handler before polling starts.
        /// </summary>
        private readonly SolroNor.Source.Utils.StructRead structRead = new SolroNor.Source.Utils.StructRead ( );

        /// <summary>
        /// Only builds the controls. Data loading and polling wait for the Shown event, so the
        /// caller has time to set Id, IndexLevelMeter, DataBase and Protocol after construction.
        /// </summary>
        public FormLevelMeters ( ) {
            InitializeComponent ( );
        }


        /// <summary>
        /// Runs once when the form first appears and sets up every piece the worker and the timer
        /// depend on. It must finish filling lm_data and loading _controller before RunWorkerAsync
        /// and the timer start. Otherwise the first tick would index a null array, and the worker
        /// would read a controller that had not yet been loaded.
        /// </summary>
        private void FormLevelMeters_Shown ( object sender , System.EventArgs e ) {
            this.structRead.token = this._token;
            // Starting point of the one-minute auto-close window checked in timerUpdate_Tick.
            this._startDate = System.DateTime.Now;
            // Four default readings exist before the first read completes, so the timer can format
            // labels straight away. A default entry presumably carries invalid flags and shows as
            // "---".
            this.lm_data = new LevelMeterData[ 4 ];
            for ( int i = 0 ; i < this.lm_data.Length ; i++ ) {
                this.lm_data[ i ] = new LevelMeterData ( );
            }
            using ( SolroNor.Data.FendevikDB db = new SolroNor.Data.FendevikDB ( ) ) {
                try {
                    // The controller comes from the caller's DataBase, not the local db. First()
                    // throws InvalidOperationException when no row has this Id, and that exception
                    // lands in the catch below.
                    IQueryable<DbController> q = from c in DataBase.Controllers where ( c.Id == Id ) select c;
                    this._controller = q.First ( );
                    // Meters are ordered by IndexOnController, so list position 0..3 lines up with
                    // label column 1..4 in HideUnusedLm.
                    List<DbLevelMeters> tankList = db.LevelMeters.Where ( lm => lm.IdController == this._controller.Id ).OrderBy ( lm => lm.IndexOnController ).ToList ( );
                    this.HideUnusedLm ( tankList );
                } 
                catch ( Exception exception ) {
                    // The localised prefix and the exception message are joined with CRLF. The
                    // same string goes to the log and to the dialog.
                    string str = FormLevelMeters._loc.GetString ( "LevelSensorConfigReadErr" ) + "\r\n" + exception.Message;
                    FormLevelMeters._logger.Error ( exception , str );
                    // CenterWinDialog wraps the MessageBox call so the box is centred on this
                    // form; the using block ends that arrangement once the box closes.
                    using ( SolroNor.Utils.CenterWinDialog dialog = new SolroNor.Utils.CenterWinDialog ( this ) ) {
                        string message = str;
                        string caption = FormLevelMeters._loc.GetString ( "CAPTION_Error" );
                        MessageBox.Show ( message , caption , MessageBoxButtons.OK , MessageBoxIcon.Hand );
                    }
                }
            }
            // Every reading label and all three totals start at "---". This covers the time before
            // the first timer tick replaces them with real values.
            this.lbLevel1.Text = "---";
            this.lbTemp1.Text = "---";
            this.lbFill1.Text = "---";
            this.lbAllVolume1.Text = "---";
            this.lbMass1.Text = "---";
            this.lbDensity1.Text = "---";
            this.lbFuelVolume1.Text = "---";
            this.lbWaterLevel1.Text = "---";
            this.lbCritical1.Text = "---";
            this.lbLevel2.Text = "---";
            this.lbTemp2.Text = "---";
            this.lbFill2.Text = "---";
            this.lbAllVolume2.Text = "---";
            this.lbMass2.Text = "---";
            this.lbDensity2.Text = "---";
            this.lbFuelVolume2.Text = "---";
            this.lbWaterLevel2.Text = "---";
            this.lbCritical2.Text = "---";
            this.lbLevel3.Text = "---";
            this.lbTemp3.Text = "---";
            this.lbFill3.Text = "---";
            this.lbAllVolume3.Text = "---";
            this.lbMass3.Text = "---";
            this.lbDensity3.Text = "---";
            this.lbFuelVolume3.Text = "---";
            this.lbWaterLevel3.Text = "---";
            this.lbCritical3.Text = "---";
            this.lbLevel4.Text = "---";
            this.lbTemp4.Text = "---";
            this.lbFill4.Text = "---";
            this.lbAllVolume4.Text = "---";
            this.lbMass4.Text = "---";
            this.lbDensity4.Text = "---";
            this.lbFuelVolume4.Text = "---";
            this.lbWaterLevel4.Text = "---";
            this.lbCritical4.Text = "---";
            this.lbAllVolumeAll.Text = "---";
            this.lbMassAll.Text = "---";
            this.lbFuelVolumeAll.Text = "---";
            // Bolding must come after the placeholder text is set. It changes only fonts, and it
            // has to be done before polling begins.
            this.SelectLevelMeter ( );
            // Starts the polling loop on a pool thread. Completion, whether normal or after an
            // error, triggers backgroundWorker_RunWorkerCompleted, which closes the form.
            this.backgroundWorker.RunWorkerAsync ( );
            // The interval is set to 1000 ms in InitializeComponent, so labels refresh once a
            // second from whatever the worker last stored.
            this.timerUpdate.Enabled = true;
            this.timerUpdate.Start ( );
        }

        /// <summary>
        /// Hides the nine labels of each slot whose configured Type is 0. It does nothing unless
        /// exactly four rows came back. For example, with three rows nothing is hidden, even if one
        /// of them has Type 0.
        /// </summary>
        private void HideUnusedLm ( List<DbLevelMeters> list ) {
            // The fixed indexes 0..3 below are only valid with four rows, so a shorter or longer
            // list skips hiding altogether.
            if ( list.Count == 4 ) {
                if ( list[ 0 ].Type == 0 ) {
                    this.lbLevel1.Visible = false;
                    this.lbTemp1.Visible = false;
                    this.lbFill1.Visible = false;
                    this.lbAllVolume1.Visible = false;
                    this.lbMass1.Visible = false;
                    this.lbDensity1.Visible = false;
                    this.lbFuelVolume1.Visible = false;
                    this.lbWaterLevel1.Visible = false;
                    this.lbCritical1.Visible = false;
                }
                if ( list[ 1 ].Type == 0 ) {
                    this.lbLevel2.Visible = false;
                    this.lbTemp2.Visible = false;
                    this.lbFill2.Visible = false;
                    this.lbAllVolume2.Visible = false;
                    this.lbMass2.Visible = false;
                    this.lbDensity2.Visible = false;
                    this.lbFuelVolume2.Visible = false;
                    this.lbWaterLevel2.Visible = false;
                    this.lbCritical2.Visible = false;
                }
                if ( list[ 2 ].Type == 0 ) {
                    this.lbLevel3.Visible = false;
                    this.lbTemp3.Visible = false;
                    this.lbFill3.Visible = false;
                    this.lbAllVolume3.Visible = false;
                    this.lbMass3.Visible = false;
                    this.lbDensity3.Visible = false;
                    this.lbFuelVolume3.Visible = false;
                    this.lbWaterLevel3.Visible = false;
                    this.lbCritical3.Visible = false;
                }
                if ( list[ 3 ].Type == 0 ) {
                    this.lbLevel4.Visible = false;
                    this.lbTemp4.Visible = false;
                    this.lbFill4.Visible = false;
                    this.lbAllVolume4.Visible = false;
                    this.lbMass4.Visible = false;
                    this.lbDensity4.Visible = false;
                    this.lbFuelVolume4.Visible = false;
                    this.lbWaterLevel4.Visible = false;
                    this.lbCritical4.Visible = false;
                }
            }
        }

        /// <summary>
        /// Bolds the nine reading labels of the column that matches IndexLevelMeter. The value -1
        /// marks no selection. Any value outside 0..3 also bolds nothing, because none of the four
        /// checks match.
        /// </summary>
        private void SelectLevelMeter ( ) {
            if ( this.IndexLevelMeter != -1L ) {
                if ( this.IndexLevelMeter == 0L ) { //выделяем жирным первый резервуар
                    // Each label gets a new Font built from its current one with the Bold style,
                    // so family and size are kept.
                    this.lbLevel1.Font = new System.Drawing.Font ( this.lbLevel1.Font , System.Drawing.FontStyle.Bold );
                    this.lbTemp1.Font = new System.Drawing.Font ( this.lbTemp1.Font , System.Drawing.FontStyle.Bold );
                    this.lbFill1.Font = new System.Drawing.Font ( this.lbFill1.Font , System.Drawing.FontStyle.Bold );
                    this.lbAllVolume1.Font = new System.Drawing.Font ( this.lbAllVolume1.Font , System.Drawing.FontStyle.Bold );
                    this.lbMass1.Font = new System.Drawing.Font ( this.lbMass1.Font , System.Drawing.FontStyle.Bold );
                    this.lbDensity1.Font = new System.Drawing.Font ( this.lbDensity1.Font , System.Drawing.FontStyle.Bold );
                    this.lbFuelVolume1.Font = new System.Drawing.Font ( this.lbFuelVolume1.Font , System.Drawing.FontStyle.Bold );
                    this.lbWaterLevel1.Font = new System.Drawing.Font ( this.lbWaterLevel1.Font , System.Drawing.FontStyle.Bold );
                    this.lbCritical1.Font = new System.Drawing.Font ( this.lbCritical1.Font , System.Drawing.FontStyle.Bold );
                }
                if ( this.IndexLevelMeter == 1L ) {//выделяем жирным второй резервуар
                    this.lbLevel2.Font = new System.Drawing.Font ( this.lbLevel2.Font , System.Drawing.FontStyle.Bold );
                    this.lbTemp2.Font = new System.Drawing.Font ( this.lbTemp2.Font , System.Drawing.FontStyle.Bold );
                    this.lbFill2.Font = new System.Drawing.Font ( this.lbFill2.Font , System.Drawing.FontStyle.Bold );
                    this.lbAllVolume2.Font = new System.Drawing.Font ( this.lbAllVolume2.Font , System.Drawing.FontStyle.Bold );
                    this.lbMass2.Font = new System.Drawing.Font ( this.lbMass2.Font , System.Drawing.FontStyle.Bold );
                    this.lbDensity2.Font = new System.Drawing.Font ( this.lbDensity2.Font , System.Drawing.FontStyle.Bold );
                    this.lbFuelVolume2.Font = new System.Drawing.Font ( this.lbFuelVolume2.Font , System.Drawing.FontStyle.Bold );
                    this.lbWaterLevel2.Font = new System.Drawing.Font ( this.lbWaterLevel2.Font , System.Drawing.FontStyle.Bold );
                    this.lbCritical2.Font = new System.Drawing.Font ( this.lbCritical2.Font , System.Drawing.FontStyle.Bold );
                }
                if ( this.IndexLevelMeter == 2L ) {//выделяем жирным третий резервуар
                    this.lbLevel3.Font = new System.Drawing.Font ( this.lbLevel3.Font , System.Drawing.FontStyle.Bold );
                    this.lbTemp3.Font = new System.Drawing.Font ( this.lbTemp3.Font , System.Drawing.FontStyle.Bold );
                    this.lbFill3.Font = new System.Drawing.Font ( this.lbFill3.Font , System.Drawing.FontStyle.Bold );
                    this.lbAllVolume3.Font = new System.Drawing.Font ( this.lbAllVolume3.Font , System.Drawing.FontStyle.Bold );
                    this.lbMass3.Font = new System.Drawing.Font ( this.lbMass3.Font , System.Drawing.FontStyle.Bold );
                    this.lbDensity3.Font = new System.Drawing.Font ( this.lbDensity3.Font , System.Drawing.FontStyle.Bold );
                    this.lbFuelVolume3.Font = new System.Drawing.Font ( this.lbFuelVolume3.Font , System.Drawing.FontStyle.Bold );
                    this.lbWaterLevel3.Font = new System.Drawing.Font ( this.lbWaterLevel3.Font , System.Drawing.FontStyle.Bold );
                    this.lbCritical3.Font = new System.Drawing.Font ( this.lbCritical3.Font , System.Drawing.FontStyle.Bold );
                }
                if ( this.IndexLevelMeter == 3L ) {// четвертый резервуар
                    this.lbLevel4.Font = new System.Drawing.Font ( this.lbLevel4.Font , System.Drawing.FontStyle.Bold );
                    this.lbTemp4.Font = new System.Drawing.Font ( this.lbTemp4.Font , System.Drawing.FontStyle.Bold );
                    this.lbFill4.Font = new System.Drawing.Font ( this.lbFill4.Font , System.Drawing.FontStyle.Bold );
                    this.lbAllVolume4.Font = new System.Drawing.Font ( this.lbAllVolume4.Font , System.Drawing.FontStyle.Bold );
                    this.lbMass4.Font = new System.Drawing.Font ( this.lbMass4.Font , System.Drawing.FontStyle.Bold );
                    this.lbDensity4.Font = new System.Drawing.Font ( this.lbDensity4.Font , System.Drawing.FontStyle.Bold );
                    this.lbFuelVolume4.Font = new System.Drawing.Font ( this.lbFuelVolume4.Font , System.Drawing.FontStyle.Bold );
                    this.lbWaterLevel4.Font = new System.Drawing.Font ( this.lbWaterLevel4.Font , System.Drawing.FontStyle.Bold );
                    this.lbCritical4.Font = new System.Drawing.Font ( this.lbCritical4.Font , System.Drawing.FontStyle.Bold );
                }
            }
        }

        /// <summary>
        /// Runs for every close path: OK, Cancel, the auto-close timer, the worker's completion and
        /// the window's close box. It stops the timer, closes the port and raises the stop flag, so
        /// neither the timer nor the worker loop touches the protocol afterwards. It then reports
        /// any fatal read error.
        /// </summary>
        private void FormLevelMeters_FormClosing ( object sender , System.Windows.Forms.FormClosingEventArgs e ) {
            this.backgroundWorker.CancelAsync ( ); //Если сюда попали, то BackgroundWorker ещё выполняеться  сообщаем об отмене
            this.timerUpdate.Enabled = false;
            // The protocol may already have been closed by the worker after it left its loop, so
            // Close can run twice during one shutdown.
            this._protocol.Close ( ); //Делаем принудительное закрытие порта
            this._protocol_closed = true;
            // errorRead is set only by the worker's outer catch. When the close was caused by that
            // error, the user sees the message here, owned by this form.
            if ( this.errorRead ) {//если произошла ошибка, сообщаем пользователю
                using ( new SolroNor.Utils.CenterWinDialog ( this ) ) {
                    MessageBox.Show ( this , errorMessage , _loc.GetString ( "CAPTION_Error" ) , MessageBoxButtons.OK , MessageBoxIcon.Hand );
                }

            }
        }

        /// <summary>
        /// WorkerSupportsCancellation is set to true in InitializeComponent, so this branch always
        /// runs. The flag is raised before Close so the worker loop sees it on its next pass.
        /// </summary>
        private void btnOK_Click ( object sender , System.EventArgs e ) {
            if ( this.backgroundWorker.WorkerSupportsCancellation ) { //BackgroundWorker поддерживает отмену (он должен)
                this._protocol_closed = true;
                this.backgroundWorker.CancelAsync ( ); //сообщаем о необходимости отмены
                this.Close ( );
            }
        }

        //обрезаем текстбох до 5 строк
        private void AddTextboxLog ( string newText ) {
            if ( this.textBoxLog.InvokeRequired ) {
                try {
                    // Invoke blocks the worker until the UI thread has run the nested call. Any
                    // exception from Invoke is dropped, such as one raised once the form's handle
                    // is gone during shutdown, so logging never escapes into the worker.
                    this.Invoke( new MethodInvoker ( ( ) => AddTextboxLog ( newText ) ) );
                } 
                catch {
                      
                }
            }
            else {
                // The newest entry goes on top with a trailing newline, followed by the older
                // text. The first entry therefore produces two lines: the message and an empty
                // one.
                this.textBoxLog.Text = $"{DateTime.Now.ToLongTimeString ( )} - {newText}{Environment.NewLine}{this.textBoxLog.Text}";
                // Trimming keeps the first five lines. With five entries plus the trailing empty
                // line, Lines has six elements, so the empty one drops and the five newest
                // messages remain.
                if ( this.textBoxLog.Lines.Count ( ) > 5 ) {
                    string[ ] strArray = new string[ 5 ];
                    Array.Copy ( this.textBoxLog.Lines , 0 , strArray , 0 , 5 );
                    this.textBoxLog.Lines = strArray;
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread. It opens the link, then polls all four meters until
        /// _protocol_closed is set or attempts reaches 10. Readings go into lm_data under dataLock.
        /// Progress and errors go to the log box through AddTextboxLog, which marshals to the UI
        /// thread.
        /// </summary>
        private void backgroundWorker_DoWork ( object sender , System.ComponentModel.DoWorkEventArgs e ) {
            try {
                this.AddTextboxLog ( FormLevelMeters._loc.GetString ( "ConnectionToController" ) );
                // The controller address is cast to byte, so only its low eight bits are used. For
                // example, 300 becomes 44.
                this._protocol.Open ( ( byte ) this._controller.Address ); //связываемся с контроллером с текущим адресом
                // Logon is called once after the first Open, with argument 0. Reconnects inside
                // the loop call Open again but do not log on again.
                this._protocol.Logon ( 0 );
                this.AddTextboxLog ( FormLevelMeters._loc.GetString ( "ConnectionToContrDone" ) );
                // attempts counts failed group reads and also recoveries after a failure. hadError
                // marks that the previous group read threw, so the next successful read is logged
                // as a recovery.
                int attempts = 0;
                bool hadError = false;
                while ( true ) {
                    // Both exits are checked at the top of each pass. After ten counted events,
                    // for example five failure-then-recovery cycles, the loop ends and the
                    // protocol is closed below.
                    if ( attempts >= 10 || this._protocol_closed ) {
                        break;
                    }
                    //---connection control -----
                    if ( !this._protocol.DataLink.IoDevice.IsConnected ( ) ) {
                        _logger.Error ( "!IoDevice.IsConnected(). Адрес {0}. ID[{1}]" , _controller.Address , this.Id );
                        this._protocol.Open ( ( byte ) this._controller.Address ); //переподключаемся с контроллером с текущим адресом
                    }
                    //---connection control end -----
                    if ( this._controller.FirmwareVersion >= 17109248 ) { //попробуем читать разом
                        try {
                            int count = 4;
                            LevelMeterData[ ] values;
                            // readOk reports whether the group read succeeded. When it is false,
                            // values is not copied, and lm_data keeps the previous readings.
                            bool readOk = this._protocol.GroupGetLevelMeters ( 0 , count , out values );
                            // The non-short-circuit & evaluates both bools, which gives the same
                            // result as && here. A success right after a failure logs a recovery
                            // message, counts toward attempts and clears hadError.
                            if ( hadError & readOk ) {
                                this.AddTextboxLog ( FormLevelMeters._loc.GetString ( "LevelSensorIndicationsRead" ) );
                                attempts++;
                                hadError = false;
                            }
                            // Whole-slot assignment happens inside the lock, so a timer tick sees
                            // either the old entry or the new one for each index.
                            lock ( this.dataLock ) {//устанавливаем блокировку
                                // The loop assumes values has at least four entries whenever
                                // readOk is true.
                                for ( int j = 0 ; j < 4 ; j++ ) {//устанавливаем значения
                                    if ( readOk ) {
                                        this.lm_data[ j ] = values[ j ];
                                    }
                                }
                            }
                        } 
                        catch ( Exception groupException ) {//выдаём сообщения об ошибках
                            hadError = true;
                            this.AddTextboxLog ( FormLevelMeters._loc.GetString ( "Error_" ) + " "+ groupException.Message );
                            attempts++;
                        }
                    }
                    else {//попытаемся читать по одному (улучшенная связь)
                        // Each meter is read with its own request, and a failure on one is logged
                        // without stopping the others. These errors do not count toward attempts,
                        // so on this path only the _protocol_closed flag ends the loop.
                        for ( int i = 0 ; i < 4 ; i++ ) {
                            try {
                                LevelMeterData meterData;
                                this._protocol.LevelMeterReadData ( i , out meterData );
                                lock ( this.dataLock ) {
                                    // Only a read that returned normally replaces the slot. A
                                    // meter whose read threw keeps its previous data.
                                    this.lm_data[ i ] = meterData;
                                }
                            } 
                            catch ( Exception readException ) {//выдаём сообщения об ошибках
                                this.AddTextboxLog ( FormLevelMeters._loc.GetString ( "Error_" ) + " " + readException.Message );
                            }
                        }
                    }
                    // The stamp is taken after every pass, including passes where all reads
                    // failed, so labelTime shows the last attempt rather than the last good
                    // reading.
                    this._date_time_read = System.DateTime.Now;
                }
                // Reached only on a normal loop exit. The closing handler calls Close on the
                // protocol again later.
                this._protocol.Close ( );
            } 
            catch ( Exception exception ) { //выдаём сообщения об ошибках
                this.AddTextboxLog ( FormLevelMeters._loc.GetString ( "Error_" ) + " " + exception.Message );
                string errorText = FormLevelMeters._loc.GetString ( "DataReadError" ) + "\r\n" + exception.Message;
                FormLevelMeters._logger.Error ( exception , errorText );
                this.errorRead = true;
                this.errorMessage = errorText;
                // CancelAsync only sets CancellationPending. The method is already returning, and
                // completion still runs backgroundWorker_RunWorkerCompleted.
                this.backgroundWorker.CancelAsync ( );
            }
        }

        /// <summary>
        /// Any end of the worker, whether a normal loop exit or an error, closes the form.
        /// FormClosing then shows errorMessage if errorRead is set.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted ( object sender , System.ComponentModel.RunWorkerCompletedEventArgs e ) {
            this.Close ( );
        }

        /// <summary>
        /// Runs once a second on the UI thread. It checks the auto-close option, shows the time of
        /// the last worker pass, copies each meter's reading out under dataLock and formats it into
        /// that meter's column, then fills the three totals.
        /// </summary>
        private void timerUpdate_Tick ( object sender , System.EventArgs e ) {
            TimeSpan span = DateTime.Now - this._startDate;
            // With checkBox1 checked, which is its default, the form closes itself once a minute
            // has passed since _startDate. Checking the box again restarts that minute.
            if ( ( span.TotalMinutes >= 1.0 ) && this.checkBox1.Checked ) {
                this.backgroundWorker.CancelAsync ( );
                this.Close ( );
            }
            SolroNor.Utils.Protocol.LevelMeterData data = new SolroNor.Utils.Protocol.LevelMeterData ( );
            this.labelTime.Text = this._date_time_read.ToShortDateString ( ) + " " + this._date_time_read.ToLongTimeString ( );
            // Each slot is fetched under the lock and formatted outside it, so the lock is held
            // only for the fetch and not during label work.
            lock ( this.dataLock ) {
                data = this.lm_data[ 0 ];
            }
            // Each field has its own valid flag. An invalid field shows "---", and a valid one is
            // converted through the matching Get accessor and printed with one decimal.
            this.lbLevel1.Text = !( data.level.valid ) ? "---" : data.GetLevelCm ( ).ToString ( "0.0" );
            this.lbTemp1.Text = !( data.temperature.valid ) ? "---" : data.temperature.data.ToString ( "0.0" );
            // Fill is printed straight from its raw data with two decimals, so 0.456 shows as
            // "0.46".
            this.lbFill1.Text = !( data.fill.valid ) ? "---" : data.fill.data.ToString ( "0.00" );
            this.lbAllVolume1.Text = !( data.all_volume.valid ) ? "---" : data.GetAllVolumeLitre ( ).ToString ( "0.0" );
            this.lbMass1.Text = !( data.mass.valid ) ? "---" : data.GetMassKg ( ).ToString ( "0.0" );
            this.lbDensity1.Text = !( data.density.valid ) ? "---" : data.GetDensityKgM ( ).ToString ( "0.0" );
            this.lbFuelVolume1.Text = !( data.fuel_volume.valid ) ? "---" : data.GetFuelvolumeLitre ( ).ToString ( "0.0" );
            this.lbWaterLevel1.Text = !( data.water_level.valid ) ? "---" : data.GetWaterLevelMetre ( ).ToString ( "0.0" );
            // The "X" format prints the critical-level data as uppercase hexadecimal, for example
            // 26 as "1A". This format is defined only for integral values.
            this.lbCritical1.Text = !( data.critical_level.valid ) ? "---" : data.critical_level.data.ToString ( "X" );
            // ------------------
            lock ( this.dataLock ) {
                data = this.lm_data[ 1 ];
            }
            this.lbLevel2.Text = !( data.level.valid ) ? "---" : data.GetLevelCm ( ).ToString ( "0.0" );
            this.lbTemp2.Text = !( data.temperature.valid ) ? "---" : data.temperature.data.ToString ( "0.0" );
            this.lbFill2.Text = !( data.fill.valid ) ? "---" : data.fill.data.ToString ( "0.00" );
            this.lbAllVolume2.Text = !( data.all_volume.valid ) ? "---" : data.GetAllVolumeLitre ( ).ToString ( "0.0" );
            this.lbMass2.Text = !( data.mass.valid ) ? "---" : data.GetMassKg ( ).ToString ( "0.0" );
            this.lbDensity2.Text = !( data.density.valid ) ? "---" : data.GetDensityKgM ( ).ToString ( "0.0" );
            this.lbFuelVolume2.Text = !( data.fuel_volume.valid ) ? "---" : data.GetFuelvolumeLitre ( ).ToString ( "0.0" );
            this.lbWaterLevel2.Text = !( data.water_level.valid ) ? "---" : data.GetWaterLevelMetre ( ).ToString ( "0.0" );
            this.lbCritical2.Text = !( data.critical_level.valid ) ? "---" : data.critical_level.data.ToString ( "X" );
            //------------------
            lock ( this.dataLock ) {
                data = this.lm_data[ 2 ];
            }
            this.lbLevel3.Text = !( data.level.valid ) ? "---" : data.GetLevelCm ( ).ToString ( "0.0" );
            this.lbTemp3.Text = !( data.temperature.valid ) ? "---" : data.temperature.data.ToString ( "0.0" );
            this.lbFill3.Text = !( data.fill.valid ) ? "---" : data.fill.data.ToString ( "0.00" );
            this.lbAllVolume3.Text = !( data.all_volume.valid ) ? "---" : data.GetAllVolumeLitre ( ).ToString ( "0.0" );
            this.lbMass3.Text = !( data.mass.valid ) ? "---" : data.GetMassKg ( ).ToString ( "0.0" );
            this.lbDensity3.Text = !( data.density.valid ) ? "---" : data.GetDensityKgM ( ).ToString ( "0.0" );
            this.lbFuelVolume3.Text = !( data.fuel_volume.valid ) ? "---" : data.GetFuelvolumeLitre ( ).ToString ( "0.0" );
            this.lbWaterLevel3.Text = !( data.water_level.valid ) ? "---" : data.GetWaterLevelMetre ( ).ToString ( "0.0" );
            this.lbCritical3.Text = !( data.critical_level.valid ) ? "---" : data.critical_level.data.ToString ( "X" );
            //-------------------
            lock ( this.dataLock ) {
                data = this.lm_data[ 3 ];
            }
            this.lbLevel4.Text = !( data.level.valid ) ? "---" : data.GetLevelCm ( ).ToString ( "0.0" );
            this.lbTemp4.Text = !( data.temperature.valid ) ? "---" : data.temperature.data.ToString ( "0.0" );
            this.lbFill4.Text = !( data.fill.valid ) ? "---" : data.fill.data.ToString ( "0.00" );
            this.lbAllVolume4.Text = !( data.all_volume.valid ) ? "---" : data.GetAllVolumeLitre ( ).ToString ( "0.0" );
            this.lbMass4.Text = !( data.mass.valid ) ? "---" : data.GetMassKg ( ).ToString ( "0.0" );
            this.lbDensity4.Text = !( data.density.valid ) ? "---" : data.GetDensityKgM ( ).ToString ( "0.0" );
            this.lbFuelVolume4.Text = !( data.fuel_volume.valid ) ? "---" : data.GetFuelvolumeLitre ( ).ToString ( "0.0" );
            this.lbWaterLevel4.Text = !( data.water_level.valid ) ? "---" : data.GetWaterLevelMetre ( ).ToString ( "0.0" );
            this.lbCritical4.Text = !( data.critical_level.valid ) ? "---" : data.critical_level.data.ToString ( "X" );
            //итоговые данные
            float allVolume = 0,
                  mass = 0,
                  fuelVolume = 0;
            // All four slots are read inside one lock, so the sums come from one consistent
            // snapshot of lm_data.
            lock ( this.dataLock ) {
                for ( int i = 0 ; i < 4 ; i++ ) {
                    if ( this.lm_data[ i ].all_volume.valid ) {
                        allVolume += this.lm_data[ i ].all_volume.data;
                    }
                    if ( this.lm_data[ i ].mass.valid ) {
                        mass += this.lm_data[ i ].mass.data;
                    }
                    if ( this.lm_data[ i ].fuel_volume.valid ) {
                        fuelVolume += this.lm_data[ i ].fuel_volume.data;
                    }
                }
            }
            // Each sum is scaled by 1000 before formatting. For example, valid raw volumes 1.5 and
            // 2.25 total 3.75 and display as "3750.0". When no entry is valid, the label shows
            // "0.0" rather than "---".
            this.lbAllVolumeAll.Text = (allVolume * 1000.0f).ToString ( "0.0" );
            this.lbMassAll.Text = (mass * 1000.0f).ToString ( "0.0" );
            this.lbFuelVolumeAll.Text = (fuelVolume * 1000.0f).ToString ( "0.0" );
        }

        /// <summary>
        /// Re-checking the box restarts the one-minute countdown from now. Unchecking leaves
        /// _startDate alone, and the timer ignores it while the box is clear.
        /// </summary>
        private void checkBox1_CheckedChanged ( object sender , System.EventArgs e ) {
            if ( this.checkBox1.Checked ) {
                this._startDate = System.DateTime.Now;
            }
        }

        
        /// <summary>
        /// Disposes the designer container, which owns timerUpdate because the timer was created
        /// with this.components, and then disposes the base form and its controls.
        /// </summary>
        protected override void Dispose ( bool disposing ) {
            if ( disposing && ( this.components != null ) ) {
                this.components.Dispose ( );
            }
            base.Dispose ( disposing );
        }

        
        /// <summary>
        /// Builds and lays out every control, applies the localised resources, and wires the
        /// button, worker, timer, checkbox and form events that drive the flow described above.
        /// </summary>
        private void InitializeComponent ( ) {
            this.components = new System.ComponentModel.Container ( );
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager ( typeof ( FormLevelMeters ) );
            this.btnOK = new System.Windows.Forms.Button ( );
            this.lbName = new System.Windows.Forms.Label ( );
            this.label1 = new System.Windows.Forms.Label ( );
            this.label2 = new System.Windows.Forms.Label ( );
            this.label3 = new System.Windows.Forms.Label ( );
            this.label4 = new System.Windows.Forms.Label ( );
            this.label5 = new System.Windows.Forms.Label ( );
            this.label6 = new System.Windows.Forms.Label ( );
            this.label7 = new System.Windows.Forms.Label ( );
            this.label8 = new System.Windows.Forms.Label ( );
            this.label9 = new System.Windows.Forms.Label ( );
            this.label10 = new System.Windows.Forms.Label ( );
            this.label11 = new System.Windows.Forms.Label ( );
            this.lbLevel1 = new System.Windows.Forms.Label ( );
            this.lbLevel2 = new System.Windows.Forms.Label ( );
            this.lbLevel3 = new System.Windows.Forms.Label ( );
            this.lbLevel4 = new System.Windows.Forms.Label ( );
            this.lbTemp1 = new System.Windows.Forms.Label ( );
            this.lbTemp2 = new System.Windows.Forms.Label ( );
            this.lbTemp3 = new System.Windows.Forms.Label ( );
            this.lbTemp4 = new System.Windows.Forms.Label ( );
            this.lbFill1 = new System.Windows.Forms.Label ( );
            this.lbFill2 = new System.Windows.Forms.Label ( );
            this.lbFill3 = new System.Windows.Forms.Label ( );
            this.lbFill4 = new System.Windows.Forms.Label ( );
            this.lbAllVolume1 = new System.Windows.Forms.Label ( );
            this.lbAllVolume2 = new System.Windows.Forms.Label ( );
            this.lbAllVolume3 = new System.Windows.Forms.Label ( );
            this.lbAllVolume4 = new System.Windows.Forms.Label ( );
            this.lbMass1 = new System.Windows.Forms.Label ( );
            this.lbMass2 = new System.Windows.Forms.Label ( );
            this.lbMass3 = new System.Windows.Forms.Label ( );
            this.lbMass4 = new System.Windows.Forms.Label ( );
            this.lbDensity1 = new System.Windows.Forms.Label ( );
            this.lbDensity2 = new System.Windows.Forms.Label ( );
            this.lbDensity3 = new System.Windows.Forms.Label ( );
            this.lbDensity4 = new System.Windows.Forms.Label ( );
            this.lbFuelVolume1 = new System.Windows.Forms.Label ( );
            this.lbFuelVolume2 = new System.Windows.Forms.Label ( );
            this.lbFuelVolume3 = new System.Windows.Forms.Label ( );
            this.lbFuelVolume4 = new System.Windows.Forms.Label ( );
            this.lbWaterLevel1 = new System.Windows.Forms.Label ( );
            this.lbWaterLevel2 = new System.Windows.Forms.Label ( );
            this.lbWaterLevel3 = new System.Windows.Forms.Label ( );
            this.lbWaterLevel4 = new System.Windows.Forms.Label ( );
            this.label12 = new System.Windows.Forms.Label ( );
            this.lbCritical1 = new System.Windows.Forms.Label ( );
            this.lbCritical2 = new System.Windows.Forms.Label ( );
            this.lbCritical3 = new System.Windows.Forms.Label ( );
            this.lbCritical4 = new System.Windows.Forms.Label ( );
            // The worker is created without the container, so disposing components does not
            // dispose it.
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker ( );
            this.timerUpdate = new System.Windows.Forms.Timer ( this.components );
            this.label13 = new System.Windows.Forms.Label ( );
            this.lbAllVolumeAll = new System.Windows.Forms.Label ( );
            this.lbMassAll = new System.Windows.Forms.Label ( );
            this.lbFuelVolumeAll = new System.Windows.Forms.Label ( );
            this.btnCancel = new System.Windows.Forms.Button ( );
            this.labelTime = new System.Windows.Forms.Label ( );
            this.textBoxLog = new System.Windows.Forms.TextBox ( );
            this.checkBox1 = new System.Windows.Forms.CheckBox ( );
            this.SuspendLayout ( );
            // 
            // btnOK
            // 
            resources.ApplyResources ( this.btnOK , "btnOK" );
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // Only btnOK has a Click handler. It stops polling before the form closes, in addition
            // to its DialogResult of OK.
            this.btnOK.Click += new System.EventHandler ( this.btnOK_Click );
            // 
            // lbName
            // 
            resources.ApplyResources ( this.lbName , "lbName" );
            this.lbName.Name = "lbName";
            // 
            // label1
            // 
            resources.ApplyResources ( this.label1 , "label1" );
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources ( this.label2 , "label2" );
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources ( this.label3 , "label3" );
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources ( this.label4 , "label4" );
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources ( this.label5 , "label5" );
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources ( this.label6 , "label6" );
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources ( this.label7 , "label7" );
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources ( this.label8 , "label8" );
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources ( this.label9 , "label9" );
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources ( this.label10 , "label10" );
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources ( this.label11 , "label11" );
            this.label11.Name = "label11";
            // 
            // lbLevel1
            // 
            resources.ApplyResources ( this.lbLevel1 , "lbLevel1" );
            this.lbLevel1.Name = "lbLevel1";
            // 
            // lbLevel2
            // 
            resources.ApplyResources ( this.lbLevel2 , "lbLevel2" );
            this.lbLevel2.Name = "lbLevel2";
            // 
            // lbLevel3
            // 
            resources.ApplyResources ( this.lbLevel3 , "lbLevel3" );
            this.lbLevel3.Name = "lbLevel3";
            // 
            // lbLevel4
            // 
            resources.ApplyResources ( this.lbLevel4 , "lbLevel4" );
            this.lbLevel4.Name = "lbLevel4";
            // 
            // lbTemp1
            // 
            resources.ApplyResources ( this.lbTemp1 , "lbTemp1" );
            this.lbTemp1.Name = "lbTemp1";
            // 
            // lbTemp2
            // 
            resources.ApplyResources ( this.lbTemp2 , "lbTemp2" );
            this.lbTemp2.Name = "lbTemp2";
            // 
            // lbTemp3
            // 
            resources.ApplyResources ( this.lbTemp3 , "lbTemp3" );
            this.lbTemp3.Name = "lbTemp3";
            // 
            // lbTemp4
            // 
            resources.ApplyResources ( this.lbTemp4 , "lbTemp4" );
            this.lbTemp4.Name = "lbTemp4";
            // 
            // lbFill1
            // 
            resources.ApplyResources ( this.lbFill1 , "lbFill1" );
            this.lbFill1.Name = "lbFill1";
            // 
            // lbFill2
            // 
            resources.ApplyResources ( this.lbFill2 , "lbFill2" );
            this.lbFill2.Name = "lbFill2";
            // 
            // lbFill3
            // 
            resources.ApplyResources ( this.lbFill3 , "lbFill3" );
            this.lbFill3.Name = "lbFill3";
            // 
            // lbFill4
            // 
            resources.ApplyResources ( this.lbFill4 , "lbFill4" );
            this.lbFill4.Name = "lbFill4";
            // 
            // lbAllVolume1
            // 
            resources.ApplyResources ( this.lbAllVolume1 , "lbAllVolume1" );
            this.lbAllVolume1.Name = "lbAllVolume1";
            // 
            // lbAllVolume2
            // 
            resources.ApplyResources ( this.lbAllVolume2 , "lbAllVolume2" );
            this.lbAllVolume2.Name = "lbAllVolume2";
            // 
            // lbAllVolume3
            // 
            resources.ApplyResources ( this.lbAllVolume3 , "lbAllVolume3" );
            this.lbAllVolume3.Name = "lbAllVolume3";
            // 
            // lbAllVolume4
            // 
            resources.ApplyResources ( this.lbAllVolume4 , "lbAllVolume4" );
            this.lbAllVolume4.Name = "lbAllVolume4";
            // 
            // lbMass1
            // 
            resources.ApplyResources ( this.lbMass1 , "lbMass1" );
            this.lbMass1.Name = "lbMass1";
            // 
            // lbMass2
            // 
            resources.ApplyResources ( this.lbMass2 , "lbMass2" );
            this.lbMass2.Name = "lbMass2";
            // 
            // lbMass3
            // 
            resources.ApplyResources ( this.lbMass3 , "lbMass3" );
            this.lbMass3.Name = "lbMass3";
            // 
            // lbMass4
            // 
            resources.ApplyResources ( this.lbMass4 , "lbMass4" );
            this.lbMass4.Name = "lbMass4";
            // 
            // lbDensity1
            // 
            resources.ApplyResources ( this.lbDensity1 , "lbDensity1" );
            this.lbDensity1.Name = "lbDensity1";
            // 
            // lbDensity2
            // 
            resources.ApplyResources ( this.lbDensity2 , "lbDensity2" );
            this.lbDensity2.Name = "lbDensity2";
            // 
            // lbDensity3
            // 
            resources.ApplyResources ( this.lbDensity3 , "lbDensity3" );
            this.lbDensity3.Name = "lbDensity3";
            // 
            // lbDensity4
            // 
            resources.ApplyResources ( this.lbDensity4 , "lbDensity4" );
            this.lbDensity4.Name = "lbDensity4";
            // 
            // lbFuelVolume1
            // 
            resources.ApplyResources ( this.lbFuelVolume1 , "lbFuelVolume1" );
            this.lbFuelVolume1.Name = "lbFuelVolume1";
            // 
            // lbFuelVolume2
            // 
            resources.ApplyResources ( this.lbFuelVolume2 , "lbFuelVolume2" );
            this.lbFuelVolume2.Name = "lbFuelVolume2";
            // 
            // lbFuelVolume3
            // 
            resources.ApplyResources ( this.lbFuelVolume3 , "lbFuelVolume3" );
            this.lbFuelVolume3.Name = "lbFuelVolume3";
            // 
            // lbFuelVolume4
            // 
            resources.ApplyResources ( this.lbFuelVolume4 , "lbFuelVolume4" );
            this.lbFuelVolume4.Name = "lbFuelVolume4";
            // 
            // lbWaterLevel1
            // 
            resources.ApplyResources ( this.lbWaterLevel1 , "lbWaterLevel1" );
            this.lbWaterLevel1.Name = "lbWaterLevel1";
            // 
            // lbWaterLevel2
            // 
            resources.ApplyResources ( this.lbWaterLevel2 , "lbWaterLevel2" );
            this.lbWaterLevel2.Name = "lbWaterLevel2";
            // 
            // lbWaterLevel3
            // 
            resources.ApplyResources ( this.lbWaterLevel3 , "lbWaterLevel3" );
            this.lbWaterLevel3.Name = "lbWaterLevel3";
            // 
            // lbWaterLevel4
            // 
            resources.ApplyResources ( this.lbWaterLevel4 , "lbWaterLevel4" );
            this.lbWaterLevel4.Name = "lbWaterLevel4";
            // 
            // label12
            // 
            resources.ApplyResources ( this.label12 , "label12" );
            this.label12.Name = "label12";
            // 
            // lbCritical1
            // 
            resources.ApplyResources ( this.lbCritical1 , "lbCritical1" );
            this.lbCritical1.Name = "lbCritical1";
            // 
            // lbCritical2
            // 
            resources.ApplyResources ( this.lbCritical2 , "lbCritical2" );
            this.lbCritical2.Name = "lbCritical2";
            // 
            // lbCritical3
            // 
            resources.ApplyResources ( this.lbCritical3 , "lbCritical3" );
            this.lbCritical3.Name = "lbCritical3";
            // 
            // lbCritical4
            // 
            resources.ApplyResources ( this.lbCritical4 , "lbCritical4" );
            this.lbCritical4.Name = "lbCritical4";
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler ( this.backgroundWorker_DoWork );
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler ( this.backgroundWorker_RunWorkerCompleted );
            // 
            // timerUpdate
            // 
            this.timerUpdate.Interval = 1000;
            this.timerUpdate.Tick += new System.EventHandler ( this.timerUpdate_Tick );
            // 
            // label13
            // 
            resources.ApplyResources ( this.label13 , "label13" );
            this.label13.Name = "label13";
            // 
            // lbAllVolumeAll
            // 
            resources.ApplyResources ( this.lbAllVolumeAll , "lbAllVolumeAll" );
            this.lbAllVolumeAll.Name = "lbAllVolumeAll";
            // 
            // lbMassAll
            // 
            resources.ApplyResources ( this.lbMassAll , "lbMassAll" );
            this.lbMassAll.Name = "lbMassAll";
            // 
            // lbFuelVolumeAll
            // 
            resources.ApplyResources ( this.lbFuelVolumeAll , "lbFuelVolumeAll" );
            this.lbFuelVolumeAll.Name = "lbFuelVolumeAll";
            // 
            // btnCancel
            // 
            resources.ApplyResources ( this.btnCancel , "btnCancel" );
            // btnCancel has no Click handler. It closes the form through its DialogResult when the
            // form is shown modally, and cleanup then happens in FormLevelMeters_FormClosing.
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // labelTime
            // 
            resources.ApplyResources ( this.labelTime , "labelTime" );
            this.labelTime.Name = "labelTime";
            // 
            // textBoxLog
            // 
            resources.ApplyResources ( this.textBoxLog , "textBoxLog" );
            this.textBoxLog.Name = "textBoxLog";
            // The log box is filled only by AddTextboxLog, so user edits are blocked.
            this.textBoxLog.ReadOnly = true;
            // 
            // checkBox1
            // 
            resources.ApplyResources ( this.checkBox1 , "checkBox1" );
            // Auto-close starts enabled, so by default the dialog shuts itself one minute after it
            // is shown.
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler ( this.checkBox1_CheckedChanged );
            // 
            // FormLevelMeters
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            resources.ApplyResources ( this , "$this" );
            this.CancelButton = this.btnCancel;
            this.Controls.Add ( this.checkBox1 );
            this.Controls.Add ( this.textBoxLog );
            this.Controls.Add ( this.labelTime );
            this.Controls.Add ( this.btnCancel );
            this.Controls.Add ( this.lbFuelVolumeAll );
            this.Controls.Add ( this.lbMassAll );
            this.Controls.Add ( this.lbAllVolumeAll );
            this.Controls.Add ( this.label13 );
            this.Controls.Add ( this.lbCritical4 );
            this.Controls.Add ( this.lbCritical3 );
            this.Controls.Add ( this.lbCritical2 );
            this.Controls.Add ( this.lbCritical1 );
            this.Controls.Add ( this.label12 );
            this.Controls.Add ( this.lbWaterLevel4 );
            this.Controls.Add ( this.lbWaterLevel3 );
            this.Controls.Add ( this.lbWaterLevel2 );
            this.Controls.Add ( this.lbWaterLevel1 );
            this.Controls.Add ( this.lbFuelVolume4 );
            this.Controls.Add ( this.lbFuelVolume3 );
            this.Controls.Add ( this.lbFuelVolume2 );
            this.Controls.Add ( this.lbFuelVolume1 );
            this.Controls.Add ( this.lbDensity4 );
            this.Controls.Add ( this.lbDensity3 );
            this.Controls.Add ( this.lbDensity2 );
            this.Controls.Add ( this.lbDensity1 );
            this.Controls.Add ( this.lbMass4 );
            this.Controls.Add ( this.lbMass3 );
            this.Controls.Add ( this.lbMass2 );
            this.Controls.Add ( this.lbMass1 );
            this.Controls.Add ( this.lbAllVolume4 );
            this.Controls.Add ( this.lbAllVolume3 );
            this.Controls.Add ( this.lbAllVolume2 );
            this.Controls.Add ( this.lbAllVolume1 );
            this.Controls.Add ( this.lbFill4 );
            this.Controls.Add ( this.lbFill3 );
            this.Controls.Add ( this.lbFill2 );
            this.Controls.Add ( this.lbFill1 );
            this.Controls.Add ( this.lbTemp4 );
            this.Controls.Add ( this.lbTemp3 );
            this.Controls.Add ( this.lbTemp2 );
            this.Controls.Add ( this.lbTemp1 );
            this.Controls.Add ( this.lbLevel4 );
            this.Controls.Add ( this.lbLevel3 );
            this.Controls.Add ( this.lbLevel2 );
            this.Controls.Add ( this.lbLevel1 );
            this.Controls.Add ( this.label11 );
            this.Controls.Add ( this.label10 );
            this.Controls.Add ( this.label9 );
            this.Controls.Add ( this.label8 );
            this.Controls.Add ( this.label7 );
            this.Controls.Add ( this.label6 );
            this.Controls.Add ( this.label5 );
            this.Controls.Add ( this.label4 );
            this.Controls.Add ( this.label3 );
            this.Controls.Add ( this.label2 );
            this.Controls.Add ( this.label1 );
            this.Controls.Add ( this.lbName );
            this.Controls.Add ( this.btnOK );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLevelMeters";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            // FormClosing does the shutdown for every close path, and Shown starts the whole data
            // flow once the window is visible.
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler ( this.FormLevelMeters_FormClosing );
            this.Shown += new System.EventHandler ( this.FormLevelMeters_Shown );
            this.ResumeLayout ( false );
            this.PerformLayout ( );

        }

        /// <summary>
        /// Database key of the controller whose meters are shown. It must be set before the form is
        /// shown.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Zero-based slot to highlight in bold. Use -1 for no highlight, and values 0..3 select
        /// columns 1..4.
        /// </summary>
        public long IndexLevelMeter { get; set; }

        /// <summary>
        /// The caller supplies the protocol instance here. The form opens and closes it, but it
        /// does not create it.
        /// </summary>
        public SolroNor.Utils.Protocol.FendevikProtocol Protocol
        {
            get { return _protocol; }
            set { _protocol = value; }
        }

        
        /// <summary>
        /// These instance fields are filled from _loc when each form is constructed. The static
        /// _loc is already initialised by then, because static initialisers run before any instance
        /// is created.
        /// </summary>
        private string _ConnectionToController = _loc.GetString ( "ConnectionToController" );
        private string _ConnectionToContrDone = _loc.GetString ( "ConnectionToContrDone" );
        private string _LevelSensorIndicationsRead = _loc.GetString ( "LevelSensorIndicationsRead" );
        private string Error = _loc.GetString ( "Error_" );
        private string _DataReadError = _loc.GetString ( "DataReadError" );
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lbName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label lbLevel1;
        private System.Windows.Forms.Label lbLevel2;
        private System.Windows.Forms.Label lbLevel3;
        private System.Windows.Forms.Label lbLevel4;
        private System.Windows.Forms.Label lbTemp1;
        private System.Windows.Forms.Label lbTemp2;
        private System.Windows.Forms.Label lbTemp3;
        private System.Windows.Forms.Label lbTemp4;
        private System.Windows.Forms.Label lbFill1;
        private System.Windows.Forms.Label lbFill2;
        private System.Windows.Forms.Label lbFill3;
        private System.Windows.Forms.Label lbFill4;
        private System.Windows.Forms.Label lbAllVolume1;
        private System.Windows.Forms.Label lbAllVolume2;
        private System.Windows.Forms.Label lbAllVolume3;
        private System.Windows.Forms.Label lbAllVolume4;
        private System.Windows.Forms.Label lbMass1;
        private System.Windows.Forms.Label lbMass2;
        private System.Windows.Forms.Label lbMass3;
        private System.Windows.Forms.Label lbMass4;
        private System.Windows.Forms.Label lbDensity1;
        private System.Windows.Forms.Label lbDensity2;
        private System.Windows.Forms.Label lbDensity3;
        private System.Windows.Forms.Label lbDensity4;
        private System.Windows.Forms.Label lbFuelVolume1;
        private System.Windows.Forms.Label lbFuelVolume2;
        private System.Windows.Forms.Label lbFuelVolume3;
        private System.Windows.Forms.Label lbFuelVolume4;
        private System.Windows.Forms.Label lbWaterLevel1;
        private System.Windows.Forms.Label lbWaterLevel2;
        private System.Windows.Forms.Label lbWaterLevel3;
        private System.Windows.Forms.Label lbWaterLevel4;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label lbCritical1;
        private System.Windows.Forms.Label lbCritical2;
        private System.Windows.Forms.Label lbCritical3;
        private System.Windows.Forms.Label lbCritical4;
        private System.ComponentModel.IContainer components;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private System.Windows.Forms.Timer timerUpdate;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label lbAllVolumeAll;
        private System.Windows.Forms.Label lbMassAll;
        private System.Windows.Forms.Label lbFuelVolumeAll;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label labelTime;
        private System.Windows.Forms.TextBox textBoxLog;
        private System.Windows.Forms.CheckBox checkBox1;
        /// <summary>
        /// Start of the one-minute auto-close window. It is set in the Shown handler and reset
        /// whenever checkBox1 becomes checked.
        /// </summary>
        private System.DateTime _startDate;
        /// <summary>
        /// Localised texts come from the "SolroNor.Errors" resources in this assembly.
        /// </summary>
        public static System.Resources.ResourceManager _loc = new System.Resources.ResourceManager ( "SolroNor.Errors" , typeof ( FormLevelMeters ).Assembly );
        /// <summary>
        /// Shared logger for configuration-read failures, dropped connections and fatal worker
        /// errors.
        /// </summary>
        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger ( );
    }
}
