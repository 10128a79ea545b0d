/*
 * Implements the main window's actions for refuelling computers, firmware updates, summator
 * display and automatic controller polling, all driven by the controller currently selected in the
 * list box. Each action reads controller records through short-lived FendevikDB contexts and
 * reports failures in a message box. Firmware work depends on shared form state: TaskAutoUpdater
 * locks for the selected controller, the _listFormUpdater collection of open FormUpdater windows,
 * and the window's ControlBox, which stays hidden while any updater is open. Automatic polling is
 * switched on and off from one button and is refused while fill forms are open, controllers share
 * CPU identifiers, or an updater error is recorded.
 */
using SolroNor.Source;
using SolroNor.Source.Config.AutoUpdaterInsertion;
using SolroNor.Source.Reserves;
using SolroNor.Source.Tasks;
using SolroNor.Source.Utils;
using SolroNor.Source.Utils2.Forms;
using SolroNor.Data;
using static SolroNor.Source.FormReadInfo;
using SolroNor.Source.Utils2.Communicator;
using SolroNor.Source.Utils2.Function;
using SolroNor.Utils;
using static SolroNor.Utils.FendevikComunicator;
using SolroNor.Utils.Protocol;
using SolroNor.Controls.ListBox;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading.Tasks;
using SolroNor.Source.Config.FillingComputer;
using NLog;
using System.Resources;

namespace SolroNor
{
	public partial class FormMain : Form, IProgress
	{
        /// <summary>
        /// Gives the selected controller's Id in idRecord and returns true; when nothing is
        /// selected or the selected item is not a controller, idRecord stays -1 and the result is
        /// false.
        /// </summary>
        private bool GetControllerIdRecord(out int idRecord)
        {
            idRecord = -1;
            if ((this.selectFormListBox != null) && this.selectFormListBox.IsController)
            {
                idRecord = Convert.ToInt32(this.selectFormListBox.Controller.Id);
                return true;
            }
            return false;
        }

        // AutoFilling

        #region Автозаправка
        private void TrkFill()
        {
            using (FendevikDB db = new FendevikDB())
            {
                try
                {
                    // Refuelling computer setup is refused while automatic polling has been
                    // started; the throw leads to the StopAutoSurvey warning below.
                    if (_isAutoRun)
                    {
                        throw new WorkDoesNotStoped();
                    }
                    // The whole selection runs only when no FormUpdater window is open; otherwise
                    // the method ends without any message.
                    if (this._listFormUpdater.Count == 0)
                    {
                        // если есть контроллеры с одинаковыми ID
                        if(!IsControllersRepetition())
                        {
                            return;
                        }
                        // Получаем список контроллеров
                        var controllers1 = db.Controllers.Join(
                            db.LinkConfigs,
                            c => c.LinkTypeId,
                            link => link.Id,
                            (c, link) => new { c, link }).Where(h => h.c.IsDeleted == 1).Select(h => h.c).ToList();

                        // Получаем список SmartТРК
                        var controllers2 = db.SmartTRK.Join(
                            db.Controllers,
                            smart => smart.IdController,
                            c => c.Id,
                            (smart, c) => new { smart, c }).Where(h => h.c.IsDeleted == 1).Select(h => h.smart).ToList();

                        // Из контроллеров BS1 (версия ПО не ниже 17367040, тип BS-02)
                        // и из контроллеров BS3 отбираем по SmartTRK
                        List<DbController> dbControllerstData1 = new List<DbController>();
                        // A BS ver1 controller needs the firmware and type checks as well as a
                        // suitable SmartTRK entry, while a BS ver3 controller needs only the
                        // SmartTRK entry; any other controller is skipped.
                        for (int i = 0; i < controllers1.Count; i++)
                        {
                            if (SolroNor.Source.Utils2.Function.Controller.IsBS_ver1(controllers1[i]))
                            {
                                if (controllers1[i].FirmwareVersion >= 17367040 && 
                                    ConvertUtils.GetTypeController(controllers1[i].FirmwareVersion) == "BS-02")
                                {
                                    if (IsSmartTRKfor1(controllers2, controllers1[i]))
                                    {
                                        dbControllerstData1.Add(controllers1[i]);
                                    }
                                }
                            }
                            else  // если BS3 контроллер
                                if (SolroNor.Source.Utils2.Function.Controller.IsBS_ver3(controllers1[i]))
                            {
                                    if (IsSmartTRKfor1(controllers2, controllers1[i]))
                                    {
                                        dbControllerstData1.Add(controllers1[i]);
                                    }
                                }
                        }

                        // When no controller qualifies, a plain message box is shown and the
                        // dialog does not open.
                        if (dbControllerstData1.Count == 0)
                        {
                            MessageBox.Show(_loc2.GetString("TRKFillErrorControllerNoPull"));
                            return;
                        }

                        FillingsComputer filingsComputer = new FillingsComputer();
                        // Controllers reach the dialog sorted by Description.
                        filingsComputer.SetListControllers(dbControllerstData1.OrderBy(c=>c.Description).ToList());
                        filingsComputer.ShowDialog();
                    }
                }
                catch (WorkDoesNotStoped)
                {
                    using (CenterWinDialog hk = new CenterWinDialog(this))
                    {
                        MessageBox.Show(_loc.GetString("StopAutoSurvey"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    };
                    return;
                }
                catch (SolroNor.Source.FormReadInfo.SettingsProgramsNo)
                {
                    using (CenterWinDialog hk = new CenterWinDialog(this))
                    {
                        MessageBox.Show(_loc2.GetString("SettingsProgramNo"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    };
                    return;
                }
                catch (Exception exception1)
                {
                    // Any other failure, including database errors from the queries above, is
                    // logged with the localized prefix and shown as an error.
                    string textError = _loc2.GetString("FillingControllerError") + "\r\n" + exception1.Message;
                    _logger.Error(exception1, textError);
                    using (CenterWinDialog hk = new CenterWinDialog(this))
                    {
                        MessageBox.Show(textError, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    };
                    return;
                }

            }
        }

        /// <summary>
        /// Если у первой найденной TRK контроллера ModeFilling == 1
        /// Или ModeFilling == 2 при этом LinkType == 0
        /// вернет True
        /// </summary>
        /// <returns></returns>
        private bool IsSmartTRKfor1(List<FendevikDbSmartTRK> smart_list, DbController c)
        {
            // Only the first SmartTRK entry whose IdController matches c decides the result. For
            // example, with entries for controller 7 in the order mode 3 then mode 1, the answer
            // is false, because the mode 3 entry is reached first.
            using (FendevikDB db = new FendevikDB())
            {
                foreach (var smart in smart_list)
                {
                    if (c.Id == smart.IdController)
                    {
                        if (smart.ModeFilling == 1)
                        {
                            return true;
                        }
                        else if (smart.ModeFilling == 2)
                        {
                            // For mode 2 the controller's link configuration must exist; First
                            // throws InvalidOperationException if there is none, and the caller's
                            // generic catch reports it.
                            long linkType0 = db.LinkConfigs.Where(c1 => c.LinkTypeId == c1.Id).First().LinkType;
                            if (linkType0 == 0)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            // A controller with no SmartTRK entry in the list is never selected.
            return false;
        }
        #endregion

        /// <summary>
        /// Runs when a fill form is disposed: it closes that form's protocol and removes the form
        /// from _formFillControllers, so tsddbReadAuto_Click stops counting it as open.
        /// </summary>
        private void FormFill_Disposed(object sender, EventArgs e)
        {
            FormFill form = (FormFill)sender;
            form.Protocol.Close();
            _formFillControllers.Remove(form);
        }

        #region Show Data
        private void toolStripButtonSummator_Click(object sender, EventArgs e)
        {
            ShowSummator();
        }

        /// <summary>
        /// Reloads the selected controller from the database by Id, so the summator dialog gets the
        /// stored record and not the list item's copy; a record that no longer exists ends the
        /// method without a message.
        /// </summary>
        private void ShowSummator()
        {
            try
            {
                if (this.selectFormListBox != null)
                {
                    if (this.selectFormListBox.IsController)
                    {
                        long idRecord = this.selectFormListBox.Controller.Id;

                        DbController controller = null;
                        using (FendevikDB db = new FendevikDB())
                        {
                            var q = db.Controllers.Where(c => c.Id == idRecord);
                            if (q.Count() > 0)
                            {
                                controller = q.First();
                            }
                        }

                        if (controller == null)
                        {
                            return;
                        }

                        FormViewSummator form = new FormViewSummator();
                        form.Controller = controller;
                        // Shown modally with this window as owner; errors raised while the dialog
                        // runs are caught below and reported as a summator error.
                        form.ShowDialog(this);
                    }
                }
            }
            catch (Exception ex)
            {
                string text = _loc2.GetString("SummIndicationsError") + "\r\n" + ex.Message;
                _logger.Error(ex, text);
                using (CenterWinDialog hk = new CenterWinDialog(this))
                {
                    MessageBox.Show(text, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                };
            }
        }
        #endregion

        #region Общие методы для работы с контроллером
        /// <summary>
        /// Clicking column 0 sorts by Id and clicking column 5 switches to the other order; any
        /// other column keeps the current order, but the list is rebuilt every time.
        /// </summary>
        private void dataGridViewController_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                this._DataGridSortOrderId = true;
            }
            if (e.ColumnIndex == 5)
            {
                this._DataGridSortOrderId = false;
            }
            this.UpdateListBox();
        }


        /// <summary>
        /// Нажатие на кнопку обновить по и тд
        /// </summary>
        private void tsmiUpdateFirmware_Click(object sender, EventArgs e)
        {
            try
            {
                // Firmware updates are refused while the polling task is suspended or running,
                // because both states still own controller connections.
                if (CallControllersTask.GetTaskState() == TaskState.SUSPENDED || CallControllersTask.GetTaskState() == TaskState.RUNNING)
                {
                    using (CenterWinDialog frm = new CenterWinDialog(this))
                    {
                        MessageBox.Show(_loc.GetString("StopAutoSurvey"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    return;
                }
                if ((this.selectFormListBox != null) && this.selectFormListBox.IsController)
                {
                    long idRecord = this.selectFormListBox.Controller.Id;

                    using (FendevikDB db = new FendevikDB())
                    {
                        // First throws when the record has vanished; the outer catch then shows
                        // the generic firmware error and logs the message.
                        DbController controller = db.Controllers.Where(c => c.Id == idRecord).First();
                        // The lock taken here is released in the finally block below. A BS ver3
                        // updater window is shown modelessly, so the lock is released as soon as
                        // Show returns, while that window is still working.
                        TaskAutoUpdater.RunLockAdd(this.selectFormListBox.Controller.ControllerDb);
                        try
                        {
                        // Waits on the lock for this controller, with 800 as the wait argument,
                        // before any update work starts.
                        TaskAutoUpdater.IsLockWait(this.selectFormListBox.Controller.ControllerDb, 800);

                        // Если контроллер на Bs 1 
                        if (SolroNor.Source.Utils2.Function.Controller.IsBS_ver1(controller))
                        {
                            // BS ver1 controllers go through the modal dialog path in
                            // UpdateFirmwareController, which also takes a settings backup.
                            this.UpdateFirmwareController(db, controller);
                        }
                        // Если контроллер на Bs 3
                        else
                        {
                                // A controller with a recorded updater error is refused. Its lock
                                // is released before returning.
                                if (IsCheckErrorControllerUpdater(controller.Id) == true)
                                {
                                    using (CenterWinDialog frm = new CenterWinDialog(this))
                                    {

                                        MessageBox.Show(_loc2.GetString("WriteControllerErrorUpdater"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    TaskAutoUpdater.RunLockDelete(this.selectFormListBox.Controller.ControllerDb);
                                    return;
                                }
                                // Each FormUpdater is tracked in _listFormUpdater until
                                // UpdaterEventEnd removes it; while the list is not empty, TrkFill
                                // does nothing and the ControlBox is hidden.
                                FormUpdater _frm = new FormUpdater();
                                _frm.Controller = controller;
                                _frm.End += new FormUpdater.TheEnd(this.UpdaterEventEnd);
                                _frm.ProgressBar += new FormUpdater.Progress(this.UpdaterEventProgressBar);
                                _frm.Show(this);
                                _listFormUpdater.Add(_frm);
                        }
                        }
                        finally
                        {
                        TaskAutoUpdater.RunLockDelete(this.selectFormListBox.Controller.ControllerDb);
                        }
                    }
                }
            }
            catch (Exception exception1)
            {
                // The error is logged through Program._logger with only the exception message, not
                // the stack trace.
                MessageBox.Show(_loc2.GetString("FirmwareUpdateError"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Program._logger.Error("Ошибка при обновлении прошивки " + exception1.Message);
            }
        }

        /// <summary>
        /// Writes the progress text onto every list item whose controller has the same Id, so
        /// duplicate entries for one controller all show it. The list box is only read here and not
        /// refreshed.
        /// </summary>
        private void SetProzentInstall(DbController controller, string proz)
        {
            for (int i = 0; i < exListBox1.Items.Count; i++)
            {
                if (((exListBoxItem)exListBox1.Items[i]).IsController)
                {
                    if (((exListBoxItem)exListBox1.Items[i]).Controller.Id == controller.Id)
                    {
                        ((exListBoxItem)exListBox1.Items[i]).Controller.Progress = proz;
                    }
                }
            }
        }

        /// <summary>
        /// Progress events are posted to the UI thread with BeginInvoke. Exceptions from posting
        /// and from updating the list are swallowed, so a progress report never breaks the updater.
        /// </summary>
        private void UpdaterEventProgressBar(FormUpdater form, DbController controller, string prozent)
        {
            try
            {
                BeginInvoke((Action)(() =>
                {
                    if (this._listFormUpdater.Count > 0)
                    {
                        // The window's ControlBox is hidden while any updater window is open;
                        // UpdaterEventEnd shows it again once the list is empty.
                        ControlBox = false;
                    }

                    try
                    {
                        // When the updater form reports IsAbout, the localized
                        // AboutUpdaterController text replaces the percentage.
                        SetProzentInstall(controller, (form.IsAbout) ? _loc2.GetString("AboutUpdaterController") : prozent);
                    }
                    catch { }
                }));
            }
            catch { }
        }

        private void UpdaterEventEnd(FormUpdater form)
        {

            // A cancelled updater is removed and disposed at once, and its list item shows the
            // AboutUpdaterController text, which stays there.
            if (form.IsCancel)
            {
                SetProzentInstall(form.Controller, _loc2.GetString("AboutUpdaterController"));
                _listFormUpdater.Remove(form);
                form.Dispose();
                if (_listFormUpdater.Count == 0)
                {
                    ControlBox = true;
                }

                return;
            }

            // The success or error text appears only for an update that actually started; a form
            // that neither started nor was cancelled still goes through the delayed cleanup below,
            // with no status text.
            if (form.IsStart)
            {
                SetProzentInstall(form.Controller, (form.IsError) ? _loc2.GetString("ErrorUpdaterController") : _loc2.GetString("SuccessfullUpdaterController"));
            }

            // Keeps the final status visible for five seconds on a background thread, then posts
            // back to the UI thread to remove the form, clear the progress text, dispose the form
            // and show the ControlBox again if no updater is left.
            _ = Task.Factory.StartNew(new Action(() =>
              {
                  Thread.Sleep(5000);
                  this.BeginInvoke((Action)(() =>
                  {
                      this._listFormUpdater.Remove(form);
                      SetProzentInstall(form.Controller, "");
                      form.Dispose();
                      if (this._listFormUpdater.Count == 0)
                      {
                          ControlBox = true;
                      }
                  }));
              }));
        }

        /// <summary>
        /// Процесс обновления
        /// </summary>
        private void UpdateFirmwareController(FendevikDB db, DbController controller)
        {
            // Backups go to a "backup settings" folder next to the executable, which is created on
            // first use.
            string backupDir = Application.StartupPath + @"\backup settings";
            if (!Directory.Exists(backupDir))
            {
                Directory.CreateDirectory(backupDir);
            }

            using (FendevikDB db1 = new FendevikDB())
            {
                long idRecord = this.selectFormListBox.Controller.Id;
                DateTime dtNow = DateTime.Now;

                // The settings are exported before any of the checks below, so a backup file is
                // written even when the update is then refused. The name holds the description, id
                // and a timestamp whose month, day, hour, minute and second are padded to two
                // digits, so month 3 becomes "03".
                SettingsControllerXML.ExportSettingController(backupDir + "\\" + String.Format("{0}(id{1}) {2}-{3}-{4} {5}-{6}-{7}.xml",
                    controller.Description, controller.Id, dtNow.Year, dtNow.Month.ToString("d2"), dtNow.Day.ToString("d2"),
                    dtNow.Hour.ToString("d2"), dtNow.Minute.ToString("d2"), dtNow.Second.ToString("d2")),
                    idRecord);

                FendevikProtocol protocol = null;
                try
                {
                    // First throws when the controller has no ControllerInfo row, and the generic
                    // catch reports that as a firmware update error.
                    FendevikDbControllerInfo ctr_info = db.ControllerInfo.Where(c => c.IdController == controller.Id).First();
                    // An update is refused until the factory configuration has been read at least
                    // once, as the FirstConfigRead flag records.
                    if (controller.FirstConfigRead == 0)
                    {
                        using (CenterWinDialog frm = new CenterWinDialog(this))
                        {
                            MessageBox.Show(_loc.GetString("NeedFactoryConfigRead7") + "\n" +
                                    _loc.GetString("NeedFactoryConfigRead8"), _loc.GetString("CAPTION_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        return;
                    }

                    // Firmware older than 17235968 cannot be updated this way; the user is told
                    // which version is needed, and no connection is opened.
                    if (controller.FirmwareVersion < 17235968)
                    {
                        using (CenterWinDialog frm = new CenterWinDialog(this))
                        {
                            MessageBox.Show(_loc2.GetString("ControllerUpdateNotSupported") + "\n\n"
                                + _loc2.GetString("ControllerUpdateVersionNeeded"),
                                    _loc.GetString("CAPTION_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        return;
                    }

                    // A missing link type and a missing protocol both end in the same
                    // SettingsProgramNo warning through the SettingsProgramsNo exception.
                    FendevikDbLinkType linkType = DataAccessFactory.Instance.LinkManager.GetLinkType(controller.LinkTypeId);
                    if (linkType == null)
                    {
                        throw new SettingsProgramsNo();
                    }

                    var pulseConnectionReserve = ConnectionReserve.AddConnectionToReserve(linkType, controller);
                    protocol = pulseConnectionReserve.GetProtocol(controller);
                    if (protocol == null)
                    {
                        throw new SettingsProgramsNo();
                    }

                    // The three CPU identifiers are copied to the data link before the dialog uses
                    // the protocol.
                    protocol.DataLink.IdCpu1 = (uint)controller.IdCpu1;
                    protocol.DataLink.IdCpu2 = (uint)controller.IdCpu2;
                    protocol.DataLink.IdCpu3 = (uint)controller.IdCpu3;
                    FormUpdateFirmware f = new FormUpdateFirmware();
                    f.Protocol = protocol;
                    f.Controller = controller;
                    f.ProtocolGPRS = protocol.isGPRS();
                    // The dialog is modal, so the controller data is read again only after the
                    // update window closes.
                    f.ShowDialog(this);

                    this.ReadControllerData(false, false);
                    return;
                }
                catch (SettingsProgramsNo)
                {
                    using (CenterWinDialog frm = new CenterWinDialog(this))
                    {
                        MessageBox.Show(_loc2.GetString("SettingsProgramNo"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    };
                    return;
                }
                catch (Exception ex)
                {
                    string textError = _loc2.GetString("FirmwareUpdateError") + "\r\n" + ex.Message;
                    _logger.Error(ex, textError);
                    using (CenterWinDialog frm = new CenterWinDialog(this))
                    {
                        MessageBox.Show(textError, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    };
                    return;
                }
                finally
                {
                    // The protocol is closed on every path once it exists, including refusals and
                    // errors raised after it was obtained.
                    if (protocol != null)
                    {
                        protocol.Close();
                    }
                }
            }
        }
        #endregion

        #region Автоматический опрос контроллеров
        /// <summary>
        /// Switches automatic polling on or off, using the checked state of ribbonButton7 to tell
        /// which; the refusals below apply to both directions.
        /// </summary>
        private void tsddbReadAuto_Click(object sender, EventArgs e)
        {
            // Polling cannot be toggled while any fill form is open, because FormFill_Disposed
            // removes forms from this list only when they are disposed.
            if (_formFillControllers.Count > 0)
            {
                using (CenterWinDialog frm = new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("CloseFormFill"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return;
            }
            // проверка перед запуском автоопроса
            if (IsCheckErrorControllerUpdater() == true)
            {
                using (CenterWinDialog frm = new CenterWinDialog(this))
                {

                    MessageBox.Show(_loc2.GetString("ErroGoToProcessUpdater"), _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }
            // Starting needs the duplicate CPU identifier check to pass. It then sets both auto
            // flags, creates a new CancellationTokenSource in structRead.token and locks all
            // controllers for the auto updater before checking the button.
            if (!this.ribbonButton7.Checked)
            {
                // если нет контроллеров с одинаковыми ID
                if (IsControllersRepetition())
                {
                    this._isAuto = true;
                    _isAutoRun = true;
                    structRead.token = new System.Threading.CancellationTokenSource();
                    TaskAutoUpdater.LockAllControllers = true;
                    this.ribbonButton7.Checked = true;
                }
            }
            else
            {
                // Stopping clears _isAuto, removes the global updater lock and cancels the token
                // created at start.
                this._isAuto = false;
                TaskAutoUpdater.LockAllControllers = false;
                structRead.token.Cancel();
                this.ribbonButton7.Checked = false;
            }
            // The menu text is refreshed after every click, including one where the duplicate
            // check failed and nothing changed.
            this.UpdateToolStripMenuItemOnText();
        }
        #endregion
        #region Проверка на возможность запуска автоопроса
        /// <summary>
        /// Проверка ID. Если есть дублежи, запускается сообщения и возращяеться false
        /// </summary>
        private bool IsControllersRepetition()
        {
            // Returns true when no two controllers share all three CPU identifiers, otherwise
            // shows the clashes and returns false. Every pair is compared once, and a pair counts
            // only when the first controller's three identifiers are all non-zero. For example,
            // three controllers with identical identifiers give three lines: A <-> B, A <-> C and
            // B <-> C.
            using (new FendevikDB())
            {
                string s = "";
                // The list comes from DataManager and not from the context opened above, which is
                // never read.
                List<DbController> controllers_list = DataManager.Instance.GetDBControllersList(false);
                for (int i = 0; i < controllers_list.Count; i++)
                {
                    for (int j = i + 1; j < controllers_list.Count; j++)
                    {
                        if ((controllers_list[i].IdCpu1 != 0) && (controllers_list[i].IdCpu2 != 0) && (controllers_list[i].IdCpu3 != 0) &&
                            (controllers_list[i].IdCpu1 == controllers_list[j].IdCpu1) &&
                            (controllers_list[i].IdCpu2 == controllers_list[j].IdCpu2) &&
                            (controllers_list[i].IdCpu3 == controllers_list[j].IdCpu3))
                        {
                            if (s != "")
                            {
                                s += "\r\n";
                            }
                            s += controllers_list[i].Description + " <-> " + controllers_list[j].Description;
                        }
                    }
                }
                if (s != "")
                {
                    // Every clashing pair is listed on its own line under the localized error
                    // heading.
                    MessageBox.Show(String.Format(_loc2.GetString("RepetitionControllerError") + "\r\n" + s, new object[0]), _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region IProgeress interface method

        /// <summary>
        /// Implements IProgress by passing the controller name, text and percentage, in that order,
        /// to the auto read and write message handler.
        /// </summary>
        public void Progress(string text, int Proz, string NameController)
        {
            this._cAutoReadWrite_OnSetTextMessage(NameController, text, Proz);
        }
        #endregion
    }
}
