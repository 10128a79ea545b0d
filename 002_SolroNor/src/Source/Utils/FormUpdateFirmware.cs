/*
 * Lets the user pick a firmware file, checks its header and payload, and sends it to the device on
 * a worker thread through FirmwareUpdater. ReadFirmware fills _fwHeader and _firmware before the
 * worker starts, and the worker reads them. Progress text from the worker goes through
 * ErrorTextFieldInvoke, which moves it onto the UI thread. A UI timer polls
 * firmwareUpdateInProgress; when the worker clears it, OnEndUpdate stops the timer and closes
 * Protocol. Protocol must therefore be assigned before an update starts or the Exit button is
 * pressed.
 */
using SolroNor.Data;
using SolroNor.Utils;
using NLog;
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace SolroNor.Source.Utils
{
    public class FormUpdateFirmware : Form
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Path chosen in the dialog, or empty after a cancelled dialog. Start checks that the file
        /// still exists before reading it.
        /// </summary>
        private string fileName = string.Empty;

        /// <summary>
        /// Passed through to FirmwareUpdater when the worker starts, together with ProtocolGPRS.
        /// </summary>
        public DbController Controller;

        public bool ProtocolGPRS;
        private Thread bThread = null;
        /// <summary>
        /// Set true by the worker when it starts and false by OnEndUpdate. The worker loop checks
        /// it only on entry.
        /// </summary>
        private bool runThread;

        /// <summary>
        /// Written by ReadFirmware on the UI thread before the worker thread is created, then
        /// handed to FirmwareUpdater.
        /// </summary>
        private FirmwareUpdate.FirmwareHeader _fwHeader;
        private byte[] _firmware;

        // Объект протокола
        public SolroNor.Utils.Protocol.FendevikProtocol Protocol { get; set; }

        // Флаг процедуры обновления прошивки в данный момент времени
        private bool firmwareUpdateInProgress = false;

        private IContainer components = null;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButtonOpen;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolStripButtonStart;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonStop;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripButtonCancel;
        private TextBox textBoxDebug;
        /// <summary>
        /// Polls on the UI thread for the end of the worker's run, so OnEndUpdate and
        /// Protocol.Close run on the UI thread.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private OpenFileDialog openFileFirmware;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;

        public FormUpdateFirmware()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Обработчик кнопки "Выход"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonCancel_Click(object sender, EventArgs e)
        {
            // OnEndUpdate calls Protocol.Close, so this throws if Protocol was never assigned.
            OnEndUpdate();
            this.Close();
        }

        /// <summary>
        /// Обработчик кнопки "Открыть файл"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonOpen_Click(object sender, EventArgs e)
        {
            // CodeBase is a file URI: LocalPath turns it into a plain path, whose directory the
            // dialog opens in.
            String path = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            openFileFirmware.InitialDirectory = path;
            openFileFirmware.Title = "Выберите файл прошивки";

            if (openFileFirmware.ShowDialog() == DialogResult.OK)
            {
                fileName = openFileFirmware.FileName;
                // Start stays disabled until a file is chosen, so fileName is non-empty whenever
                // Start can be clicked.
                toolStripButtonStart.Enabled = true;
            }
            else
            {
                toolStripButtonStart.Enabled = false;
                fileName = string.Empty;
            }

            toolStripStatusLabel1.Text = fileName;
        }

        /// <summary>
        /// Отображение сообщения в поле отладки
        /// </summary>
        /// <param name="msg"></param>
        public void ErrorTextFieldInvoke(String msg)
        {
            // Called from the worker as fwUpdater.OutString. Invoke re-enters this method on the
            // UI thread and blocks the worker until the line is appended.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(
                () => { ErrorTextFieldInvoke(msg); }
                ));
            }
            else
            {
                textBoxDebug.Text = textBoxDebug.Text + DateTime.Now.ToLongTimeString() + " - " + msg + "\r\n";
                // Putting the caret at the end and scrolling keeps the newest line in view.
                textBoxDebug.SelectionStart = textBoxDebug.Text.Length;
                textBoxDebug.ScrollToCaret();
            }
        }

        /// <summary>
        /// Проверка прошивки
        /// </summary>
        /// <param name="fileNameIn"></param>
        /// <param name="firmware"></param>
        /// <param name="errorDescription"></param>
        /// <returns></returns>
        private bool ReadFirmware(string fileNameIn, out byte[] firmware, out string errorDescription)
        {
            // Файл на чтение
            FileInfo fi = new FileInfo(fileNameIn);
            // A missing or locked file throws here; the exception reaches the catch in
            // toolStripButtonStart_Click.
            BinaryReader br = new BinaryReader(fi.OpenRead());
            // The header is read first, in its marshalled size. The payload is read from the bytes
            // right after it.
            byte[] bin_img = new byte[Marshal.SizeOf(typeof(FirmwareUpdate.FirmwareHeader))];
            br.Read(bin_img, 0, Marshal.SizeOf(typeof(FirmwareUpdate.FirmwareHeader)));
            _fwHeader = FirmwareUpdate.FirmwareHeader.FromBytes(bin_img);

            // FirmwareCryptSize from the header sets the payload length. If the file is shorter,
            // Read returns fewer bytes and the rest of the array stays zero.
            firmware = new byte[_fwHeader.FirmwareCryptSize];
            br.Read(firmware, 0, firmware.Length);

            // Проверяем контрольную сумму заголовка
            uint crc_img = FirmwareUpdate.CRC.STM32_SoftCRC32(FirmwareUpdate.FirmwareHeader.GetBytes(_fwHeader), Marshal.SizeOf(typeof(FirmwareUpdate.FirmwareHeader)) - 4);
            if (_fwHeader.HeeaderCRC32 != crc_img)
            {
                errorDescription = "Ошибка! Контрольная сумма заголовка прошивки.";
                return false;
            }

            // Проверяем сигнатуру
            if (_fwHeader.Signature != 1437226410u)
            {
                errorDescription = "Ошибка! Сигнатура заголовка прошивки.";
                return false;
            }

            // Проверяем формат прошивки
            if (_fwHeader.VersionFormat != 1u)
            {
                errorDescription = "Ошибка! Неизвестная версия формата прошивки.";
                return false;
            }

            // Проверяем тип контроллера
            if ((_fwHeader.TypeController != 1u && _fwHeader.TypeController != 2u))
            {
                errorDescription = "Ошибка! Неизвестный тип контроллера.";
                return false;
            }

            // Проверяем Алгоритм шифрования
            if (_fwHeader.CryptAlgoritm != 1u)
            {
                errorDescription = "Ошибка! Неизвестный алгоритм шифрования.";
                return false;
            }

            // Проверяем смещение
            if (_fwHeader.FirmwareOffset != Marshal.SizeOf(typeof(FirmwareUpdate.FirmwareHeader)))
            {
                errorDescription = "Ошибка! Смещение прошивки.";
                return false;
            }

            // Проверяем контрольную сумму прошивки
            uint crc = FirmwareUpdate.CRC.STM32_SoftCRC32(firmware, firmware.Length);
            if (_fwHeader.FirmwareCryptCRC32 != crc)
            {
                errorDescription = "Ошибка! Контрольная сумма прошивки.";
                return false;
            }

            // заголовок проверен успешно
            errorDescription = "";
            return true;
        }

        /// <summary>
        /// Процедура заверешения обновления ПО
        /// </summary>
        private void OnEndUpdate()
        {
            // Stopping the timer first keeps later ticks from calling OnEndUpdate again. Clearing
            // both flags resets the form for another run.
            timer1.Stop();
            firmwareUpdateInProgress = false;
            runThread = false;
            Protocol.Close();
        }


        private bool StopFirmwareUpdate()
        {
            return true;
        }

        private void toolStripButtonStop_Click(object sender, EventArgs e)
        {
            StopFirmwareUpdate();
        }

        private void FormUpdateFirmware_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The close is cancelled only when StopFirmwareUpdate returns false. Since it returns
            // true, the form always closes.
            e.Cancel = !StopFirmwareUpdate();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // процесс обновления завершен
            if (firmwareUpdateInProgress == false)
            {
                OnEndUpdate();
            }
        }

        private void toolStripButtonStart_Click(object sender, EventArgs e)
        {
            // Covers a file deleted or moved after it was chosen. Start is disabled until another
            // file is opened.
            if (File.Exists(fileName) == false)
            {
                MessageBox.Show("Файл -" + fileName + " не найден!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                toolStripButtonStart.Enabled = false;
                return;
            }

            textBoxDebug.Clear();

            try
            {
                string error;
                // Validation failures return with a message. Exceptions from reading go to the
                // catch below. In both cases no thread is started.
                if (!ReadFirmware(fileName, out _firmware, out error))
                {
                    MessageBox.Show(error, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            catch (Exception exc)
            {
                using (CenterWinDialog dlgCenter = new CenterWinDialog(this))
                {
                    MessageBox.Show(exc.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }

            toolStripButtonOpen.Enabled = false;
            toolStripButtonStart.Enabled = false;

            // Set before the timer starts so that an early tick does not take the update as
            // already finished.
            firmwareUpdateInProgress = true;

            timer1.Start();
            bThread = new Thread(DoFirmwareUpdate);
            bThread.Start();
        }

        // Процедура обновления прошивки
        private void DoFirmwareUpdate()
        {
            runThread = true;

            // The updater receives this form, the checked header and the payload read by
            // ReadFirmware.
            FirmwareUpdate.FirmwareUpdater fwUpdater = new FirmwareUpdate.FirmwareUpdater(Protocol, this, _fwHeader, _firmware);
            fwUpdater.OutString = ErrorTextFieldInvoke;
            fwUpdater.Controller = this.Controller;
            fwUpdater.ProtocolGPRS = ProtocolGPRS;

            // The body ends in return, so DoUpdate runs once per thread. runThread only decides
            // whether that call happens.
            while (runThread)
            {
                try
                {
                    fwUpdater.DoUpdate();
                }
                catch (SolroNor.Utils.Protocol.FendevikProtocolException exc)
                {
                    ReportFromWorker(exc.Message);
                }
                catch (Exception exc)
                {
                    ReportFromWorker(exc.Message);
                }

                // Reached whether DoUpdate succeeded or threw. The UI timer picks this up on its
                // next tick.
                firmwareUpdateInProgress = false;

                return;
            }
        }

        private void ReportFromWorker(string msg)
        {
            // Skips reporting when the form is already disposed. Invoke can still throw if the
            // form closes between this check and the call, so those two exceptions are caught and
            // ignored below.
            if (IsDisposed || Disposing)
            {
                return;
            }
            try
            {
                ErrorTextFieldInvoke(msg);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns timer1, since it was created with this.components. Disposing the
            // form therefore disposes the timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar, debug box and status strip, with texts and layout from the form's
        /// resources. It also wires the button, timer and FormClosing handlers. The open dialog's
        /// InitialDirectory is replaced with the program's folder each time Open is clicked.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormUpdateFirmware));
            this.toolStrip1 = new ToolStrip();
            this.toolStripButtonOpen = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.toolStripButtonStart = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButtonStop = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripButtonCancel = new ToolStripButton();
            this.textBoxDebug = new TextBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.openFileFirmware = new OpenFileDialog();
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripButtonOpen,
            this.toolStripSeparator3,
            this.toolStripButtonStart,
            this.toolStripSeparator1,
            this.toolStripButtonStop,
            this.toolStripSeparator2,
            this.toolStripButtonCancel});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripButtonOpen
            // 
            this.toolStripButtonOpen.DisplayStyle = ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonOpen, "toolStripButtonOpen");
            this.toolStripButtonOpen.Name = "toolStripButtonOpen";
            this.toolStripButtonOpen.Click += new EventHandler(this.toolStripButtonOpen_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButtonStart
            // 
            this.toolStripButtonStart.DisplayStyle = ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonStart, "toolStripButtonStart");
            this.toolStripButtonStart.Name = "toolStripButtonStart";
            this.toolStripButtonStart.Click += new EventHandler(this.toolStripButtonStart_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonStop
            // 
            this.toolStripButtonStop.DisplayStyle = ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonStop, "toolStripButtonStop");
            this.toolStripButtonStop.Name = "toolStripButtonStop";
            this.toolStripButtonStop.Click += new EventHandler(this.toolStripButtonStop_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonCancel
            // 
            this.toolStripButtonCancel.DisplayStyle = ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonCancel, "toolStripButtonCancel");
            this.toolStripButtonCancel.Name = "toolStripButtonCancel";
            this.toolStripButtonCancel.Click += new EventHandler(this.toolStripButtonCancel_Click);
            // 
            // textBoxDebug
            // 
            resources.ApplyResources(this.textBoxDebug, "textBoxDebug");
            this.textBoxDebug.Name = "textBoxDebug";
            this.textBoxDebug.ReadOnly = true;
            // 
            // timer1
            // 
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // openFileFirmware
            // 
            resources.ApplyResources(this.openFileFirmware, "openFileFirmware");
            this.openFileFirmware.InitialDirectory = ".";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripStatusLabel1});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            // 
            // FormUpdateFirmware
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.textBoxDebug);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormUpdateFirmware";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.FormUpdateFirmware_FormClosing);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
