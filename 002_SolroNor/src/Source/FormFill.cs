/*
 * A dialog that sets a fuel dose on a dispenser controller, starts and stops the fill, and shows
 * the delivered volume while it runs. When it is shown, it loads the controller's dose limits and
 * the fuel list, then starts background polling. The buttons set request flags that a worker
 * thread sends to the device, and the same worker reads the impulse counter every 100 ms into
 * fields guarded by a lock. A 300 ms UI timer copies those fields, updates the display, and stops
 * the fill on its own when the pump turns off. Closing the form ends both loops, and a read error
 * ends the worker, closes the form and shows the message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;
using System.Resources;

using SolroNor.Utils;
using SolroNor.Utils.Protocol;
using SolroNor.Data;
using Npgsql;
using SolroNor.Source.Utils;

namespace SolroNor.Source
{
    public class FormFill : Form
    {
        /// <summary>
        /// Both managers look up strings by key: _loc holds dialog texts and captions, and _loc2
        /// holds error texts such as DozeError and DataReadError.
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(FormFill).Assembly);
        public static ResourceManager _loc2 = new ResourceManager("SolroNor.Errors", typeof(FormFill).Assembly);

        #region Свойства
        public FendevikProtocol Protocol {
            get { return _protocol;	}
            set { _protocol = value; }
        }

        #endregion
        #region Контролер
        /// <summary>
        /// The priceActive flag only decides whether the price box can be edited when the form is
        /// shown.
        /// </summary>
        public FormFill(bool priceActive)
        {
            InitializeComponent();
            this.PriceActive = priceActive;
        }
        #endregion Контролер

        #region Переменные формы
        /// <summary>
        /// Set only in FormClosing; it ends the backgroundWorkerStart polling loop.
        /// </summary>
        private bool _isExit;
        private FendevikProtocol _protocol;
        /// <summary>
        /// The first TRK_mechanical row for the controller; its DozeMin and DozeMax bound every
        /// dose entered.
        /// </summary>
        private DbTRK_mechanical  _mechanical;

        /// <summary>
        /// These two flags gate the completion block in timerUpdate_Tick: the doze button is
        /// re-enabled only when the stop flag is true and the doze flag is false.
        /// </summary>
        private bool _ifPressDozeStart = false;
        private bool _ifPressStopFill = false;

        // PROTOCOL
        public bool ProtocolGPRS;
        #endregion Переменные формы

        #region Public Переменные формы

        public DbController Controller;
        public List<DbFuelsType> FuelsList;

        /// <summary>
        /// Дополнительный "доливной" объем, который будет добавлен к введенной суммарной дозе
        /// </summary>
        public double DozePlus = 0;

        /// <summary>
        /// Id текущего пользователя
        /// </summary>
        public long CurrentUserId = 0;
        #endregion

        #region Reader data

        /// <summary>
        /// Its token is cancelled when the form closes.
        /// </summary>
        private StructRead structRead = new StructRead();
        /// <summary>
        /// The dose actually sent is the entered dose minus DozePlus.
        /// </summary>
        private double _realDoze;
        /// <summary>
        /// The three request flags are set on the UI thread and cleared by the worker after it
        /// sends the matching command, so each click sends its command once.
        /// </summary>
        private bool _realDozeSet = false;
        private bool _realDozeSetStart = false;
        private bool _realDozeSetStop = false;

        /// <summary>
        /// Guards FillVolume, FillPump, FillValid and FillComplete, which the worker writes and
        /// timerUpdate_Tick reads.
        /// </summary>
        private object dataLock = new object();
        /// <summary>
        /// Parsed from the price box and sent in hundredths with the dose.
        /// </summary>
        private double CustomPrice = 0;
        /// <summary>
        /// Index of the selected fuel, sent as the last argument of FillSetDoze.
        /// </summary>
        private Int16 TrkIndex = 0;
        /// <summary>
        /// Set in FormClosing; the main worker loop checks it at the top of every pass and exits.
        /// </summary>
        private bool _protocol_closed = false;
        /// <summary>
        /// Set by the worker's outer catch along with errorMessage and shown to the user when the
        /// form closes.
        /// </summary>
        private bool errorRead;

        private double FillVolume;
        private bool FillPump;
        /// <summary>
        /// Latched true by the timer when it first sees the pump on, so the later on-to-off change
        /// can be detected.
        /// </summary>
        bool FillPumpStart;
        private bool FillComplete;
        private bool FillValid;
        /// <summary>
        /// Always overwritten by the constructor.
        /// </summary>
        bool PriceActive=true;

        string errorMessage=string.Empty;
        #endregion

        #region Элементы формы
        private IContainer components;
        private TextBox textBoxDoze;
        private Label label1;
        private Label label2;
        private TextBox textBoxOutDoze;
        private Button buttonDoze;
        private Button buttonStart;
        private Label labelState;
        private Label labelInfo;
        private TextBox textBoxDozeReal;
        private Button buttonStop;
        private BackgroundWorker backgroundWorker;
        private BackgroundWorker backgroundWorkerStart;
        private System.Windows.Forms.Timer timerUpdate;
        private Label labelPrice;
        private TextBox textBoxPrice;
        private ComboBox comboFuelType;
        private Label labelFuelType;
        #endregion

        /// <summary>
        /// Requires at least one TRK_mechanical row for the controller, because First throws
        /// otherwise, and a non-empty FuelsList, because index 0 is read.
        /// </summary>
        private void FormFill_Shown(object sender, EventArgs e)
        {
            FendevikDB db = new FendevikDB();
            var mechanicalList = db.TRK_mechanical.Where(c => c.IdController == Controller.Id);
            _mechanical = mechanicalList.First();

            labelInfo.Text = Controller.Description;

            textBoxDoze.Enabled = true;
            buttonDoze.Enabled = true;
            // A zero or negative DozePlus is stored as 0, so the dose sent is never larger than
            // the one entered.
            if (DozePlus > 0)
            {
                this.textBoxDozeReal.Visible = true;
            }
            else
            {
                DozePlus = 0;
            }
            foreach (var fuel in FuelsList)
            {
                comboFuelType.Items.Add(fuel.LongName);
            }
            // This raises SelectedIndexChanged, which also sets TrkIndex to 0.
            comboFuelType.SelectedIndex = 0;
            this.textBoxPrice.Text = FuelsList[0].GetDefaultPrice().Price.ToString("0.00");

            textBoxPrice.Enabled = PriceActive;

            Boolean tPumpOn = false;
            Boolean tFill = false;
            // A failed read leaves the pump treated as off, so the stop button stays disabled.
            try
            {
                var result = _protocol.ReadImpulseCounter(out tPumpOn, out tFill);
            }
            catch (Exception)
            {
                tPumpOn = false;
            }
            if (tPumpOn)
                this.buttonStop.Enabled = true;

            // Проверяем сигнал "Можно нажать кнопку налива"
            if (Controller.FirmwareVersion >= 17892352)
            {
                if(!tFill)
                {
                    buttonDoze.Enabled = false;
                    // инициируем поток, в котором опрашиваем так же и ввод налива 
                    backgroundWorkerStart.RunWorkerAsync();
                }
                else
                {
                    buttonDoze.Enabled = true;
                    backgroundWorker.RunWorkerAsync();
                    timerUpdate.Enabled = true;
                    timerUpdate.Start();
                }
            }
            else
            {
                this.backgroundWorker.RunWorkerAsync();
                this.timerUpdate.Enabled = true;
                this.timerUpdate.Start();
            }
        }

        private void textBoxDoze_TextChanged(object sender, EventArgs e)
        {
            // Only valid input updates the preview; an out-of-range value leaves the last valid
            // preview shown. For example, 50 entered with DozePlus 2.5 shows 47.50.
            if (ValidateUtils.ValidateDouble(textBoxDoze.Text, _mechanical.DozeMin, _mechanical.DozeMax))
            {
                _realDoze = Convert.ToDouble(textBoxDoze.Text.Replace(",", "."), FormMain.formatInfo) - DozePlus;
                textBoxDozeReal.Text = string.Format("{0:0.00}", _realDoze);
            }
        }

        /// <summary>
        /// The dose is only recorded here. The worker sends it on its next pass, and the start
        /// button is enabled only after valid input.
        /// </summary>
        private void buttonDoze_Click(object sender, EventArgs e)
        {
            _ifPressDozeStart = true;
            _ifPressStopFill = false;
            if (ValidateUtils.ValidateDouble(textBoxDoze.Text, _mechanical.DozeMin, _mechanical.DozeMax))
            {
                _realDoze = Convert.ToDouble(textBoxDoze.Text.Replace(",", "."), FormMain.formatInfo) - DozePlus;
                textBoxDozeReal.Text = string.Format("{0:0.00}", _realDoze);
                buttonStart.Enabled = true;
                _realDozeSet = true;
            }
            else
            {
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(FormFill._loc2.GetString("DozeError"), FormFill._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// No device call happens here; the worker sends the start command on its next pass.
        /// </summary>
        private void buttonStart_Click(object sender, EventArgs e)
        {
            _ifPressStopFill = false;
            _ifPressDozeStart = false;
            this.buttonDoze.Enabled = false;
            this.buttonStart.Enabled = false;
            this.buttonStop.Enabled = true;
            this._realDozeSetStart = true;
        }

        /// <summary>
        /// Requests a stop through the worker; the doze button is re-enabled later by the timer
        /// when the device reports the fill complete.
        /// </summary>
        private void buttonStop_Click(object sender, EventArgs e)
        {
            _ifPressStopFill = true;
            _ifPressDozeStart = false;
            this.buttonStart.Enabled = false;
            this.buttonStop.Enabled = false;
            this._realDozeSetStop = true;
        }

        private void buttonStop_Click()
        {
            this.buttonDoze.Enabled = false;
            this.buttonStart.Enabled = false;
            this.buttonStop.Enabled = false;
        }

        /// <summary>
        /// Выполнение подключения
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The loop runs until the form closes. If the firmware is below the threshold, a
                // pass only checks _protocol_closed and the connection.
                while (true)
                {
                    if (_protocol_closed)
                        break;

                    var port = _protocol.DataLink.IoDevice.IsConnected();
                     
                    if (Controller.FirmwareVersion >= 17176064)
                    {
                        try
                        {
                            // Выполняем только если была нажата кнопка
                            if (_realDozeSet == true)
                            {
                                // Volumes go to the controller as integer hundredths. The value
                                // is rounded, so 12.346 becomes 1235.
                                var _dozeInCL = (int)Math.Round(_realDoze * 100);
                                // DozePlus is sent in hundredths too, so 2.5 becomes 250.
                                var _dozeInCL_2 = (int)Math.Round(DozePlus * 100);

                                // The price is scaled the same way, so 45.99 becomes 4599.
                                var tempPrice = (int)Math.Round(CustomPrice * 100);
                                _protocol.FillSetDoze(_dozeInCL, _dozeInCL_2, CurrentUserId, tempPrice, TrkIndex);
                                // Cleared only after a successful send; if FillSetDoze throws, the
                                // flag stays set and the send is retried on the next pass.
                                _realDozeSet = false;
                            }

                            if (_realDozeSetStart)
                            {
                                _protocol.FillSetStart(true);

                                _realDozeSetStart = false;
                            }

                            if (_realDozeSetStop)
                            {
                                _protocol.FillSetStart(false);

                                _realDozeSetStop = false;
                                // Clearing the latch stops the timer from requesting the stop
                                // again on a later tick.
                                FillPumpStart = false;
                            }


                            //чтение счетчика импульсов 
                            var count = _protocol.ReadImpulseCounter(out var pumpOn, out var tmpFill);
                            lock (dataLock)
                            {
                                // The counter is in hundredths, so a count of 1234 is shown as
                                // 12.34.
                                FillVolume = (double)count / 100;
                                FillPump = pumpOn;
                                FillValid = true;
                                FillComplete = tmpFill;
                            }
                            // ждем 100 мс 
                            Thread.Sleep(100);
                        }
                        catch (Exception)
                        {
                            // On any device error the reading is marked invalid, so the timer
                            // shows "---" and the no-link message until a read succeeds.
                            lock (dataLock)
                            {
                                FillVolume = 0;
                                FillPump = false;
                                FillValid = false;
                                FillComplete = false;
                            }
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                // Only errors outside the inner try reach here. They end the loop, so
                // RunWorkerCompleted closes the form and FormClosing shows this message.
                var exceptionInfo = _loc2.GetString("DataReadError")
                                    + "\r\n"
                                    + ex.Message;
                this.errorRead = true;
                this.errorMessage = exceptionInfo;
            }
        }

        
        //ожидание нажатия кнопки ПУСК с ТРК
        private void backgroundWorkerStart_DoWork(object sender, DoWorkEventArgs e)
        {
            // Polls every 500 ms until the fill signal is on or the form is closing, updating the
            // buttons on the UI thread each time.
            while (!_isExit)
            {
                Boolean tPumpOn;
                Boolean tmpFill = false;
                try
                {
                    var result = _protocol.ReadImpulseCounter(out tPumpOn, out tmpFill);                           
                }
                catch (Exception)
                {
                    tPumpOn = false;
                }

                // Передача необходимой информации (в потоке чтения состояния ТРК) в поток пользовательского интерфейса
                try
                {
                    // Controls may only be touched on the UI thread. Errors from BeginInvoke, for
                    // example when the form has no handle, are ignored and polling goes on until
                    // the fill signal is on or _isExit.
                    this.BeginInvoke(new System.Action(() =>
                    {
                        // Если нажали кнопку, включаем активность кнопки старта налива
                        if (tPumpOn)
                        {
                            this.buttonStop.Enabled = true;
                        }
                        // The return only leaves the lambda; while the signal is off the doze
                        // button stays disabled.
                        if (!tmpFill)
                        {
                            this.buttonDoze.Enabled = false;
                            return;
                        }
                        this.buttonDoze.Enabled = true;
                    }));
                }
                catch { }
                // Once the signal is on, the loop ends, and RunWorkerCompleted starts the main
                // worker and the timer.
                if (tmpFill)
                    break;
                Thread.Sleep(500);          

            }
        }

        /// <summary>
        /// This is the second stage after backgroundWorkerStart; the main polling and display begin
        /// only here.
        /// </summary>
        private void backgroundWorkerStart_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.backgroundWorker.RunWorkerAsync();
            this.timerUpdate.Enabled = true;
            this.timerUpdate.Start(); 
        }

        /// <summary>
        /// Setting both exit flags ends whichever polling loop is running.
        /// </summary>
        private void FormFill_FormClosing(object sender, FormClosingEventArgs e)
        {
            structRead.token.Cancel();
            timerUpdate.Enabled = false;
            this._protocol_closed = true;
            _isExit = true;
            if (this.errorRead)
            {
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(this, errorMessage, FormFill._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// The main worker ends on a read error or after _protocol_closed, and either way the form
        /// closes.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// Обновление отображаемой информации
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerUpdate_Tick(object sender, EventArgs e)
        {
            // The four values are copied under the lock so that all of them come from the same
            // worker pass before the UI is updated.
            double fillVolume;
            Boolean fillPump;
            Boolean fillValid;
            Boolean fillComplete;
            lock (dataLock)
            {
                fillVolume = FillVolume;
                fillPump = FillPump;
                fillValid = FillValid;
                fillComplete = FillComplete;
            }
            if (fillPump)
                FillPumpStart = true;
            // Определяем условие срабатывания дозы завершения 
            if ((this.FillPumpStart == true) && (!fillPump))
            {
                this._ifPressStopFill = true;
                this._ifPressDozeStart = false;
                this.buttonStart.Enabled = false;
                this.buttonStop.Enabled = false;
                this._realDozeSetStop = true;
            }

            if (fillValid )
            {

                textBoxOutDoze.Text = string.Format("{0:0.00}", fillVolume);

                if (fillPump)
                    labelState.Text = FormFill._loc.GetString("PumpOn");
                else
                    labelState.Text = FormFill._loc.GetString("PumpOff");
            }
            else
            {
                textBoxOutDoze.Text = "---";
                labelState.Text = FormFill._loc.GetString("ErrorNoLink");
            }

            // The doze button comes back only after a stop request, whether manual or automatic,
            // once the device reports the fill complete with the pump off.
            if ((fillPump == false) && (fillComplete == true) && (this._ifPressDozeStart == false) && (this._ifPressStopFill == true))
            {
                this.FillPumpStart = false;
                this.buttonStop.Enabled = false;
                this.buttonStart.Enabled = false;
                this.buttonDoze.Enabled = true;

            }
        }

        /// <summary>
        /// The combo items were added in FuelsList order, so the selected index also indexes
        /// FuelsList.
        /// </summary>
        private void comboFuelType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.textBoxPrice.Text = FuelsList[this.comboFuelType.SelectedIndex].GetDefaultPrice().Price.ToString("0.00");
            this.TrkIndex = (Int16)(this.comboFuelType.SelectedIndex);
        }

        /// <summary>
        /// The text is parsed with the current culture, and unparsable text leaves the last good
        /// price in place.
        /// </summary>
        private void textBoxPrice_TextChanged(object sender, EventArgs e)
        {
            double price;
            if (double.TryParse(textBoxPrice.Text, out price))
                this.CustomPrice = price;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls from resources and wires all event handlers; the timer interval is
        /// 300 ms, while the worker polls every 100 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFill));
            this.textBoxDoze = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxOutDoze = new System.Windows.Forms.TextBox();
            this.buttonDoze = new System.Windows.Forms.Button();
            this.buttonStart = new System.Windows.Forms.Button();
            this.labelState = new System.Windows.Forms.Label();
            this.labelInfo = new System.Windows.Forms.Label();
            this.textBoxDozeReal = new System.Windows.Forms.TextBox();
            this.buttonStop = new System.Windows.Forms.Button();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerStart = new System.ComponentModel.BackgroundWorker();
            this.timerUpdate = new System.Windows.Forms.Timer(this.components);
            this.labelPrice = new System.Windows.Forms.Label();
            this.textBoxPrice = new System.Windows.Forms.TextBox();
            this.comboFuelType = new System.Windows.Forms.ComboBox();
            this.labelFuelType = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // textBoxDoze
            // 
            resources.ApplyResources(this.textBoxDoze, "textBoxDoze");
            this.textBoxDoze.Name = "textBoxDoze";
            this.textBoxDoze.TextChanged += new System.EventHandler(this.textBoxDoze_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textBoxOutDoze
            // 
            resources.ApplyResources(this.textBoxOutDoze, "textBoxOutDoze");
            this.textBoxOutDoze.Name = "textBoxOutDoze";
            this.textBoxOutDoze.ReadOnly = true;
            // 
            // buttonDoze
            // 
            resources.ApplyResources(this.buttonDoze, "buttonDoze");
            this.buttonDoze.Name = "buttonDoze";
            this.buttonDoze.UseVisualStyleBackColor = true;
            this.buttonDoze.Click += new System.EventHandler(this.buttonDoze_Click);
            // 
            // buttonStart
            // 
            resources.ApplyResources(this.buttonStart, "buttonStart");
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // labelState
            // 
            resources.ApplyResources(this.labelState, "labelState");
            this.labelState.Name = "labelState";
            // 
            // labelInfo
            // 
            resources.ApplyResources(this.labelInfo, "labelInfo");
            this.labelInfo.Name = "labelInfo";
            // 
            // textBoxDozeReal
            // 
            resources.ApplyResources(this.textBoxDozeReal, "textBoxDozeReal");
            this.textBoxDozeReal.Name = "textBoxDozeReal";
            this.textBoxDozeReal.ReadOnly = true;
            // 
            // buttonStop
            // 
            resources.ApplyResources(this.buttonStop, "buttonStop");
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // backgroundWorkerStart
            // 
            this.backgroundWorkerStart.WorkerSupportsCancellation = true;
            this.backgroundWorkerStart.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerStart_DoWork);
            this.backgroundWorkerStart.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerStart_RunWorkerCompleted);
            // 
            // timerUpdate
            // 
            this.timerUpdate.Interval = 300;
            this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
            // 
            // labelPrice
            // 
            resources.ApplyResources(this.labelPrice, "labelPrice");
            this.labelPrice.Name = "labelPrice";
            // 
            // textBoxPrice
            // 
            resources.ApplyResources(this.textBoxPrice, "textBoxPrice");
            this.textBoxPrice.Name = "textBoxPrice";
            this.textBoxPrice.TextChanged += new System.EventHandler(this.textBoxPrice_TextChanged);
            // 
            // comboFuelType
            // 
            this.comboFuelType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboFuelType, "comboFuelType");
            this.comboFuelType.FormattingEnabled = true;
            this.comboFuelType.Name = "comboFuelType";
            this.comboFuelType.SelectedIndexChanged += new System.EventHandler(this.comboFuelType_SelectedIndexChanged);
            // 
            // labelFuelType
            // 
            resources.ApplyResources(this.labelFuelType, "labelFuelType");
            this.labelFuelType.Name = "labelFuelType";
            // 
            // FormFill
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelFuelType);
            this.Controls.Add(this.comboFuelType);
            this.Controls.Add(this.textBoxPrice);
            this.Controls.Add(this.labelPrice);
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.textBoxDozeReal);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.labelState);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.buttonDoze);
            this.Controls.Add(this.textBoxOutDoze);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxDoze);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormFill";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormFill_FormClosing);
            this.Shown += new System.EventHandler(this.FormFill_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
