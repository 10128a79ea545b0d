/*
 * Polls a controller's digital data on a BackgroundWorker and shows it in the form's text boxes,
 * once per loop pass. The button handlers run on the UI thread and only store parameters and raise
 * flag fields. The worker checks those flags on its next pass, clears each one, runs the matching
 * protocol request and sends the outcome back through ReportProgress codes that
 * _worker_ProgressChanged turns into display updates, log lines or dialogs. AddTextboxLog can be
 * called from either thread and skips a message equal to the last one logged. Closing the form
 * sets _isExitForm, which ends the worker loop and closes the connection.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SolroNor.Source.Utils2.Protocol;
using SolroNor;
using SolroNor.Data;
using System.Diagnostics;
using System.Threading;
using SolroNor.Source.Utils2.Structs;

namespace SolroNor.Source.Utils2.Forms
{
    /// <summary>
    /// Форма работы с телеметрией
    /// </summary>
    public partial class DigitalFendevikGost : Form
    {
        /// <summary>
        /// Фоновый поток чтения данных
        /// </summary>
        private BackgroundWorker _worker;
        /// <summary>
        /// Флаг закрытия формы
        /// </summary>
        private Boolean _isExitForm;
        /// <summary>
        /// ТРК, с которым работает форма
        /// </summary>
        private DbController _controller;
        /// <summary>
        /// Механическая часть ТРК
        /// </summary>
        private DbTRK_mechanical _mech;
        /// <summary>
        /// Нажата кнопка записи новой конфигурации в контроллер
        /// </summary>
        private Boolean _buttonClickWriteSettings;
        /// <summary>
        /// Новое параметры метрологии
        /// </summary>
        private UInt16 countimpulse1L, adjustingFactor;
        
        /// <summary>
        /// Новое параметры доступа
        /// </summary>
        private System.String password = "";
        /// <summary>
        /// Для отображения в окне уже выполненных действий
        /// </summary>
        private System.String oldMessage = "";
        /// <summary>
        /// Запрошена смена пароля
        /// </summary>
        private Boolean change_pass;
        /// <summary>
        /// Старый и новый пароли
        /// </summary>
        private System.String change_pass_curr = "";
        /// <summary>
        /// Filled from the change-password dialog together with change_pass_curr, and read by the
        /// worker only after change_pass is raised.
        /// </summary>
        private System.String change_pass_new = "";
        /// <summary>
        /// Запрос сервисного кода
        /// </summary>
        private Boolean _getservicecode;
        /// <summary>
        /// Массив сервисного кода
        /// </summary>
        private Byte[] array_service_code = new Byte[16];
        /// <summary>
        /// Сброс пароля
        /// </summary>
        private Boolean _resetpassword;
        /// <summary>
        /// Новый пароль при сбросе пароля
        /// </summary>
        private System.String new_password = "";
        
        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="controller">DbController</param>
        public DigitalFendevikGost(DbController controller)
        {
            // Controls must exist before anything else touches the form, so this runs first.
            this.InitializeComponent();
            this._controller = controller;
            using (FendevikDB db = new FendevikDB())
            {
                // First throws InvalidOperationException when no mechanical row has this
                // controller's Id, so constructing the form fails in that case.
                this._mech 
                    = db.TRK_mechanical.Where(d => d.IdController == this._controller.Id).First();
            }
        }
        /// <summary>
        /// Событие форме: Загрузка
        /// </summary>
        private void DigitalFendevikGost_Load(object sender, EventArgs e)
        {
            // The worker is created on Load rather than in the constructor, so polling starts only
            // when the form is actually shown.
            this._worker = new BackgroundWorker();
            this._worker.DoWork += new DoWorkEventHandler(this._worker_DoWork);
            this._worker.ProgressChanged += new ProgressChangedEventHandler(this._worker_ProgressChanged);
            // ReportProgress throws InvalidOperationException unless this is true, so it must be
            // set before RunWorkerAsync.
            this._worker.WorkerReportsProgress = true;
            this._worker.RunWorkerAsync();
        }
        /// <summary>
        /// Поток выполнения: Изменение выполнения процесса
        /// </summary>
        /// <param name="e">Аргументы переменного состояния</param>
        private void _worker_ProgressChanged(Object sender, ProgressChangedEventArgs e)
        {
            //Отправляем содержимое в страницу отображения сервисного кода
            if (e.ProgressPercentage == 90)
            {
                // Progress codes used by the worker: 1 is a DataDigitFendevik reading, 10 is a log
                // line, 90 is the service code bytes, and 99, 98 and 97 carry the failed
                // AuthorizationDigitalFendevik of a metrology write, a password change and a
                // password reset. "as Byte[]" gives null for any other payload.
                GetServiceCodeDigitalFendevik f = new GetServiceCodeDigitalFendevik(e.UserState as Byte[]);
                // The dialog is modal on the UI thread; ReportProgress does not wait for it, so
                // the worker keeps polling while it is open.
                f.ShowDialog();
            }
            //Отображаем сообщения о записи метрологии или об успешной смене пароля
            else if (e.ProgressPercentage == 10) this.AddTextboxLog(e.UserState as System.String);
            //Отправляем содержимое по мере готовности
            else if (e.ProgressPercentage == 1)
            {
                // The empty catch swallows a failed cast or formatting error, so the text boxes
                // keep their previous values.
                try
                {
                    DataDigitFendevik dt = (DataDigitFendevik)e.UserState;
                    // The worker sends a newly constructed DataDigitFendevik after an error so the
                    // display gets reset, and an all-zero reading is shown as "NoData" in every
                    // box.
                    if (this.IsNullData(dt))
                    {
                        textBoxAdjustingFactor.Text = FormMain._loc.GetString("NoData");
                        textBoxCountImpuls1L.Text = FormMain._loc.GetString("NoData");
                        textBoxCountK.Text = FormMain._loc.GetString("NoData");
                        textBoxCurrentCountImpuls.Text = FormMain._loc.GetString("NoData");
                        textBoxFlowDirectionFuel.Text = FormMain._loc.GetString("NoData");
                        textBoxSpeedThreadFuel.Text = FormMain._loc.GetString("NoData");
                        textBoxStatusController.Text = FormMain._loc.GetString("NoData");
                        textBoxStatusData.Text = FormMain._loc.GetString("NoData");
                        textBoxSummator.Text = FormMain._loc.GetString("NoData");
                        textBoxSummatorIdRow.Text = FormMain._loc.GetString("NoData");
                    } else
                    {
                        // AdjustingFactor is held in ten-thousandths, so a raw 10234 shows as
                        // "1.0234"; buttonWriteSettingsEventClick multiplies by 10000 on the way
                        // back.
                        textBoxAdjustingFactor.Text = string.Format("{0:0.0000}", (double)dt.AdjustingFactor / 10000.0d);
                        textBoxCountImpuls1L.Text = dt.CountImpulses1L.ToString();
                        textBoxCountK.Text = dt.CountK.ToString();
                        textBoxCurrentCountImpuls.Text = dt.CurrentCountImpulses.ToString();
                        // Speed is SpeedFuel * 60 / CountImpulses1L in double arithmetic, for
                        // example 500 * 60 / 1000 = "30.0". A zero CountImpulses1L gives Infinity
                        // or NaN text, not an exception.
                        textBoxSpeedThreadFuel.Text = string.Format("{0:0.0}", (double)dt.SpeedFuel * 60.0d / Convert.ToDouble(dt.CountImpulses1L));
                        // Only 0 and 1 have resource texts; any other status shows "Unknown". The
                        // same applies to DirectionFuel below.
                        switch (dt.StatusData)
                        {
                            case 0:
                                textBoxStatusData.Text = FormMain._loc.GetString("DigitalDataReaded");
                                break;
                            case 1:
                                textBoxStatusData.Text = FormMain._loc.GetString("DigitalDataNotReaded");
                                break;
                            default:
                                textBoxStatusData.Text = FormMain._loc.GetString("Unknown");
                                break;
                        }
                        switch (dt.DirectionFuel)
                        {
                            case 0:
                                textBoxFlowDirectionFuel.Text = FormMain._loc.GetString("FlowDirectionFuelDigital0");
                                break;
                            case 1:
                                textBoxFlowDirectionFuel.Text = FormMain._loc.GetString("FlowDirectionFuelDigital1");
                                break;
                            default:
                                textBoxFlowDirectionFuel.Text = FormMain._loc.GetString("Unknown");
                                break;
                        }
                        // Codes 1 to 8 and 255 have texts; 0 and every other value fall to
                        // "Unknown".
                        switch (dt.StatusController)
                        {
                            case 1:
                                textBoxStatusController.Text = FormMain._loc.GetString("StatusController1");
                                break;
                            case 2:
                                textBoxStatusController.Text = FormMain._loc.GetString("StatusController2");
                                break;
                            case 3:
                                textBoxStatusController.Text = FormMain._loc.GetString("StatusController3");
                                break;
                            case 4:
                                textBoxStatusController.Text = FormMain._loc.GetString("StatusController4");
                                break;
                            case 5:
                                textBoxStatusController.Text = FormMain._loc.GetString("StatusController5");
                                break;
                            case 6:
                                textBoxStatusController.Text = FormMain._loc.GetString("StatusController6");
                                break;
                            case 7:
                                textBoxStatusController.Text = FormMain._loc.GetString("StatusController7");
                                break;
                            case 8:
                                textBoxStatusController.Text = FormMain._loc.GetString("StatusController8");
                                break;
                            case 255:
                                textBoxStatusController.Text = FormMain._loc.GetString("StatusController255");
                                break;
                            default:
                                textBoxStatusController.Text = FormMain._loc.GetString("Unknown");
                                break;
                        }
                        // Summator is held in hundredths, so 123456 shows as "1234.56".
                        textBoxSummator.Text = string.Format("{0:0.00}", (double)dt.Summator / 100.0d);
                        textBoxSummatorIdRow.Text = dt.Summator_Id_Row.ToString();
                    }
                }
                catch
                {
                }
            }
            //Отправляем содержимое при неуспешной записи значений метрологии
            else if (e.ProgressPercentage == 99)
            {
                try
                {
                    // Status 1 and 2 choose the reason text. Any other status leaves it empty. The
                    // reason and the attempt Counter are the two format arguments of the shared
                    // error text.
                    AuthorizationDigitalFendevik dt = (AuthorizationDigitalFendevik)e.UserState;
                    System.String message = "";
                    switch (dt.Status)
                    {
                        case 1:
                            message = FormMain._loc.GetString("DigitalInvalidPassword");
                            break;
                        case 2:
                            message = FormMain._loc.GetString("DigitalAccessDenied");
                            break;
                    }
                    MessageBox.Show(string.Format(FormMain._loc2.GetString("ErrorNoDataWrite").Replace("\r\n", Environment.NewLine), message, dt.Counter.ToString()));
                }
                catch
                {
                }
            }
            //Отправляем содержимое при неуспешной смене пароля
            else if (e.ProgressPercentage == 98)
            {
                try
                {
                    // Same layout as the metrology failure, but the two statuses name the current
                    // or the new password as the one rejected.
                    AuthorizationDigitalFendevik dt = (AuthorizationDigitalFendevik)e.UserState;
                    System.String message = "";
                    switch (dt.Status)
                    {
                        case 1:
                            message = FormMain._loc.GetString("DigitalInvalidCurrentPassword");
                            break;
                        case 2:
                            message = FormMain._loc.GetString("DigitalInvalidNewPassword");
                            break;
                    }
                    MessageBox.Show(string.Format(FormMain._loc2.GetString("ErrorNoDataWrite").Replace("\r\n", Environment.NewLine), message, dt.Counter.ToString()));
                }
                catch
                {
                }
            }
            //Отправляем содержимое при неуспешном сбросе пароля
            else if (e.ProgressPercentage == 97)
            {
                try
                {
                    // Same layout again, with the statuses naming the reset key or the new key as
                    // the one rejected.
                    AuthorizationDigitalFendevik dt = (AuthorizationDigitalFendevik)e.UserState;
                    System.String message = "";
                    switch (dt.Status)
                    {
                        case 1:
                            message = FormMain._loc.GetString("DigitalInvalidKey");
                            break;
                        case 2:
                            message = FormMain._loc.GetString("DigitalInvalidNewKey");
                            break;
                    }
                    MessageBox.Show(string.Format(FormMain._loc2.GetString("ErrorNoDataWrite").Replace("\r\n", Environment.NewLine), message, dt.Counter.ToString()));
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Проверка на пустое значение DataDigitFendevik
        /// </summary>
        /// <param name="dt">DataDigitFendevik</param>
        private bool IsNullData(DataDigitFendevik dt)
        {
            // Returns true only when all ten fields are zero. One non-zero field, for example
            // Summator 5 with StatusController 0, counts as a real reading and is displayed, with
            // "Unknown" for the status.
            if (dt.AdjustingFactor == 0 && dt.CountImpulses1L == 0 && dt.CountK == 0 && dt.CurrentCountImpulses == 0
                && dt.DirectionFuel == 0 && dt.SpeedFuel == 0 && dt.StatusController == 0 && dt.StatusData == 0
                && dt.Summator == 0 && dt.Summator_Id_Row == 0)
                    return true;
            return false;
        }
        /// <summary>
        /// Поток выполнения: выполнение процесса
        /// </summary>
        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The cancellation source is created here and never cancelled, so only _isExitForm
            // stops the loop.
            FendevikProtocol_v2 protocol = ConnectionReserve_v2.GetProtocol(this._controller, new System.Threading.CancellationTokenSource());

            // This MessageBox is shown from the worker thread. The method returns before the final
            // log line, so no end-of-thread message is logged on this path.
            if (protocol == null) {
                MessageBox.Show(FormMain._loc2.GetString("ErrorCommand"),
                    FormMain._loc.GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                //Открываем соединение и регистрируем оператора
                protocol.Open((byte)this._controller.Address);
                // The order Open, LogonEthernet, Logon is repeated in the reconnect path below and
                // should stay the same in both places.
                protocol.LogonEthernet(_controller.LoginController, _controller.PasswordController);
                protocol.Logon(0, true);

                //Пока окно не закроется
                while (!this._isExitForm)
                {
                    try
                    {
                        //Для контроля выставления задержки между чтениями (в 1 секунду только 1 пакет данных)
                        Stopwatch sp = new Stopwatch();
                        sp.Start();

                        //Считываем состояние ТРК
                        DataDigitFendevik dt = protocol.GetDataDigitFendevik();
                        // The reading is reported before any pending request is handled. Requests
                        // then run in a fixed order: metrology write, password change, service
                        // code, password reset. Each one runs at most once per pass.
                        this._worker.ReportProgress(1, dt);

                        //Запись данных в контроллер - метрология
                        if (this._buttonClickWriteSettings == true)
                        {
                            //Сброс флага сразу
                            this._buttonClickWriteSettings = false;
                            AuthorizationDigitalFendevik authorization = new AuthorizationDigitalFendevik();
                            // The preset 255 is replaced by the result of the call below; if that
                            // call throws, the cleared flag means the write is not retried.
                            authorization.Status = 255;
                            //Авторизуемся в цифровой бензе
                            authorization = protocol.GetDataDigitFendevikAuthorization(password);
                            //Если статус авторизации - авторизирован
                            if (authorization.Status == 0)
                            {
                                //Если пакет записи осуществён - статус запись осуществлена
                                if (protocol.WriteMetrologyDataGost(countimpulse1L, adjustingFactor))
                                {
                                    // Success is reported only when WriteMetrologyDataGost returns
                                    // true; a false return reports nothing.
                                    this._worker.ReportProgress(10, FormMain._loc.GetString("NewDataWriteInController"));
                                }
                            }
                            //Иначе ошибка авторизации
                            else
                            {
                                // The whole authorization result is sent so the UI can show both
                                // its Status and its Counter.
                                this._worker.ReportProgress(99, authorization);
                            }
                        }
                        //Запись данных в контроллер - смена пароля
                        if (this.change_pass == true)
                        {
                            //Сброс флага сразу
                            this.change_pass = false;
                            AuthorizationDigitalFendevik authorizationc = new AuthorizationDigitalFendevik();
                            // As with the metrology write, the flag is already cleared, so an
                            // exception in this call drops the request.
                            authorizationc.Status = 255;
                            //Меняем пароль в цифровой бензе
                            authorizationc = protocol.GetDataDigitFendevikChangePassword(change_pass_curr, change_pass_new);
                            //Если пароль изменён
                            if (authorizationc.Status == 0) this._worker.ReportProgress(10, FormMain._loc.GetString("PasswordChanged"));
                            //Иначе ошибка смены пароля
                            else this._worker.ReportProgress(98, authorizationc);
                        }
                        //Запись данных в контроллер - запрос сервисного кода
                        if (this._getservicecode == true)
                        {
                            //Сброс флага сразу
                            this._getservicecode = false;

                            //Запрашиваем сервисный код у цифровой бензы
                            Byte[] sc = protocol.GetDataDigitFendevikServiceCode();
                            // The bytes go to progress code 90, which opens the service-code
                            // dialog; they are not stored in array_service_code.
                            this._worker.ReportProgress(90, sc);
                        }
                        //Запись данных в контроллер - сброс пароля
                        if (this._resetpassword == true)
                        {
                            //Сброс флага сразу
                            this._resetpassword = false;
                            AuthorizationDigitalFendevik authorizationr = new AuthorizationDigitalFendevik();
                            // The reset uses the password and service-code array taken from the
                            // reset dialog.
                            authorizationr.Status = 255;
                            //Сбрасываем пароль в цифровой бензе
                            authorizationr = protocol.GetDataDigitFendevikResetPassword(new_password, array_service_code);
                            //Если пароль сброшен
                            if (authorizationr.Status == 0) this._worker.ReportProgress(10, FormMain._loc.GetString("PasswordChanged"));
                            //Иначе ошибка сброса пароля
                            else this._worker.ReportProgress(97, authorizationr);
                        }

                        // The pause applies only when the pass took under 50 ms, and it then waits
                        // 1000 minus the elapsed time; 30 ms gives 970 ms. A pass of 50 ms or
                        // longer starts the next one at once.
                        sp.Stop();
                        // Because AddTextboxLog drops repeats of the last message, this appears
                        // again only after some other message has been logged in between.
                        this.AddTextboxLog(FormMain._loc.GetString("ReadDataSuccessful"));

                        //В 1 секунду 1 запрос 1 ответ
                        if (sp.ElapsedMilliseconds < 50) System.Threading.Thread.Sleep(Math.Abs(1000 - (int)sp.ElapsedMilliseconds));
                    }
                    //Если возникла ошибка, то пытаемся переоткрыться
                    catch (Exception ex)
                    {
                        // Any failure inside one pass lands here: the error is logged, the display
                        // is blanked with an empty reading, and the connection is reopened.
                        this.AddTextboxLog(ex.Message);
                        //Пишем в ProgressChanged пустое значение, чтобы сбросить состояние ТРК
                        this._worker.ReportProgress(1, new DataDigitFendevik());
                        //Переоткрываемся
                        protocol.Close();
                        // If reopening or logging on throws here, the exception leaves the loop
                        // for the outer handler, which blanks the display and ends the worker for
                        // good.
                        protocol.Open((byte)this._controller.Address);
                        protocol.LogonEthernet(_controller.LoginController, _controller.PasswordController);
                        protocol.Logon(0, true);
                    }
                }

                //Работа окончена, закрываем соединение
                protocol.Logout();
            }
            catch (Exception)
            {
                // Logout is skipped on this path, but the finally block still closes the protocol.
                this._worker.ReportProgress(1, new DataDigitFendevik());
            }
            finally
            {
                //Работа окончена, закрываем соединение
                try { if (protocol != null) protocol.Close(); }
                catch { }
            }
            // Runs on every path except a null protocol, including after the outer catch;
            // AddTextboxLog's catch absorbs a failed Invoke once the form is gone.
            this.AddTextboxLog(FormMain._loc.GetString("ThreadEndCloseForm"));
        }
        private void FormQualityInterface_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The worker checks this flag only at the start of each pass, so it can finish the
            // current pass, including its pause of up to about a second, after closing begins.
            _isExitForm = true;
        }
        /// <summary>
        /// Добавить новую строку в лог
        /// </summary>
        /// <param name="newText">строка</param>
        private void AddTextboxLog(System.String newText)
        {
            // From the worker this is true; Invoke runs the same method again on the UI thread and
            // makes the worker wait for it. Any exception from Invoke is swallowed.
            if (this.listBox1.InvokeRequired)
            {
                try
                {
                    this.Invoke((MethodInvoker)delegate { AddTextboxLog(newText); });
                }
                catch { }
            }
            else
            {
                // Only the previous message is compared, so text that repeats after a different
                // message is logged again.
                if (this.oldMessage != newText)
                {
                    this.listBox1.Items.Add(DateTime.Now.ToLongTimeString() + " - " + newText);
                    // Selecting the newest item keeps it scrolled into view.
                    this.listBox1.SelectedIndex = this.listBox1.Items.Count - 1;
                    this.oldMessage = newText;
                }
            }
        }
        /// <summary>
        /// Нажали кнопку сохранения конфигурации в контроллере
        /// </summary>
        private void buttonWriteSettingsEventClick(object sender, EventArgs e)
        {
            // The dialog is pre-filled with the displayed values, so the factor arrives in its
            // four-decimal display form, or as "NoData" text, which that dialog rejects when
            // validating.
            DigitalFendevikWriteMetrology f = new DigitalFendevikWriteMetrology();
            f.CountImpuls1L = this.textBoxCountImpuls1L.Text;
            f.AdjustingFactor = this.textBoxAdjustingFactor.Text;
            // Two dialogs in sequence: first the new values, then the password; cancelling either
            // one leaves everything unchanged.
            if (f.ShowDialog() == DialogResult.OK)
            {
                AuthorizeDigitalFendevik ff = new AuthorizeDigitalFendevik();
                if (ff.ShowDialog() == DialogResult.OK)
                {
                    // IsWrite turns true only after the dialog's Apply has checked that both texts
                    // parse.
                    if (f.IsWrite == true)
                    {
                        password = ff.Password;
                        // In the default unchecked context, the cast to UInt16 wraps values
                        // outside 0..65535; 70000 becomes 4464.
                        countimpulse1L = (UInt16)Convert.ToInt32(f.CountImpuls1L);
                        // Parsing follows the current culture, as the display formatting does. The
                        // cast truncates toward zero, so "1.5" gives 15000, and a product slightly
                        // below a whole number loses one.
                        adjustingFactor = (UInt16)(Convert.ToDouble(f.AdjustingFactor) * 10000.0d);
                        // The flag is raised after the values it uses are stored; the worker
                        // applies them on its next pass.
                        this._buttonClickWriteSettings = true;
                    }
                }
            }
        }
        /// <summary>
        /// Нажали кнопку смены пароля доступа
        /// </summary>
        private void buttonChangePasswordEventClick(object sender, EventArgs e)
        {
            ChangePasswordFendevikDigital f = new ChangePasswordFendevikDigital();
            if (f.ShowDialog() == DialogResult.OK)
            {
                change_pass_curr = f.PasswordCurrent;
                change_pass_new = f.PasswordNew;
                // Raised after both passwords are stored; the worker sends them on its next pass
                // and reports code 10 or 98.
                this.change_pass = true;
            }
        }
        /// <summary>
        /// Нажали кнопку запроса сервисного кода
        /// </summary>
        private void buttonGetServiceCodeEventClick(object sender, EventArgs e)
        {
            // No dialog is needed here; the worker requests the code on its next pass and shows it
            // through progress code 90.
            _getservicecode = true;
        }
        /// <summary>
        /// Нажали кнопку сброса пароля доступа
        /// </summary>
        private void buttonResetPasswordEventClick(object sender, EventArgs e)
        {
            ResetPasswordDigitalFendevik f = new ResetPasswordDigitalFendevik();
            if (f.ShowDialog() == DialogResult.OK)
            {
                // The new password and service-code array from the dialog are passed to the
                // worker's reset request, whose result comes back as code 10 or 97.
                _resetpassword = true;
                new_password = f.PasswordNew;
                array_service_code = f.ArrayServiceCode;
            }
        }
    }
}
