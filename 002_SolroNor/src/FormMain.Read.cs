/*
 * Reads controller data on manual command and opens the fillings and hatch-openings windows. Three
 * commands call ReadControllerData with different flag pairs. That method requires no open fill
 * windows, auto polling off, a selected controller and no updater error. It then locks the
 * controller for the auto-updater, shows FormReadInfo modally and releases the lock. Known
 * exceptions become localized warnings, and anything else is logged and shown as an error.
 * ShowFillings takes the selected controller's printer headers from the database before opening
 * the fillings window.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SolroNor.Data;
using SolroNor.Properties;
using SolroNor.Source;
using SolroNor.Source.Config.AutoUpdaterInsertion;
using SolroNor.Source.Tasks;
using SolroNor.Utils;

namespace SolroNor
{
    /// <summary>
    /// Чтение данных контроллера вручную (журнал, заправки, настройки) и окна просмотра заправок и открытий люков.
    /// </summary>
    public partial class FormMain
    {
        private void tsbtnRead_Click(object sender, EventArgs e)
        {
            // Plain read: the selected controller only, without factory settings.
            ReadControllerData(false, false);
        }

        private void tsmiReadBeginInfo_Click(object sender, EventArgs e)
        {
            // Reads the factory settings first.
            ReadControllerData(true, false);
        }

        private void tsbtnReadUpdate_Click(object sender, EventArgs e)
        {
            // Reads all controllers starting from the selected one.
            ReadControllerData(false, true);
        }

        /// <summary>
        /// Считывает выделенный контроллер (readAll - все контроллеры, начиная с выделенного) в окне FormReadInfo.
        /// readFirst - прочитать начальные (заводские) настройки; без них читать остальное нельзя.
        /// </summary>
        private void ReadControllerData(bool readFirst, bool readAll)
        {
            try
            {
                //Если есть не закрытые формы заливки то чтение нельзя
                if (_formFillControllers.Count > 0)
                {
                    // Returning here leaves the try. The finally resets the cursor, but
                    // UpdateListBox at the end of the method is skipped.
                    MessageBox.Show(_loc2.GetString("CloseFormFill"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                //Проверяем что работа приостановлена
                if (_isAutoRun)
                    throw new FendevikComunicator.WorkDoesNotStoped();

                if (selectFormListBox == null || !selectFormListBox.IsController)
                    return;

                long idRecord = selectFormListBox.Controller.Id;
                // Convert.ToInt32 throws OverflowException for an Id beyond the int range, and
                // that lands in the generic catch.
                if (IsCheckErrorControllerUpdater(Convert.ToInt32(idRecord)))
                {
                    using (var dialog = new CenterWinDialog(this))
                        MessageBox.Show(_loc2.GetString("WriteControllerErrorUpdater"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Whichever way the method leaves the try, the outer finally puts the default
                // cursor back.
                this.Cursor = Cursors.WaitCursor;
                ReadConfigParams readParams = FendevikComunicator.PrepareReadControllerData(idRecord, readFirst, CallControllersTask);
                // ReadAll is set on the returned parameters after preparation;
                // ControllerReadConfig below receives the same flag.
                readParams.ReadAll = readAll;

                DbController controller = selectFormListBox.Controller.ControllerDb;
                // The lock is taken before the dialog opens and is removed in the inner finally
                // even if FormReadInfo throws, so the auto-updater never sees the controller left
                // locked.
                TaskAutoUpdater.RunLockAdd(controller);
                TaskAutoUpdater.IsLockWait(controller, 800);
                try
                {
                    using (FormReadInfo form = new FormReadInfo(new ControllerReadConfig(readAll), readParams))
                        form.ShowDialog(this);
                }
                finally
                {
                    TaskAutoUpdater.RunLockDelete(controller);
                }
            }
            catch (FormReadInfo.SettingsProgramsNo)
            {
                // FormReadInfo's nested SettingsProgramsNo exception gets a warning, not the error
                // path with logging.
                using (var dialog = new CenterWinDialog(this))
                    MessageBox.Show(_loc2.GetString("SettingsProgramNo"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (FendevikComunicator.WorkDoesNotStoped)
            {
                using (var dialog = new CenterWinDialog(this))
                    MessageBox.Show(_loc.GetString("StopAutoSurvey"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (FendevikComunicator.NeededFirstConfigRead)
            {
                using (var dialog = new CenterWinDialog(this))
                    MessageBox.Show(_loc.GetString("NeedFactoryConfigRead5") + "\n" + _loc.GetString("NeedFactoryConfigRead6"), _loc.GetString("CAPTION_Info"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                // Any other failure is logged together with the exception, and its message is
                // appended to the localized text.
                string message = _loc2.GetString("ControllerDataReadError") + "\r\n" + ex.Message;
                _logger.Error(ex, message);
                using (var dialog = new CenterWinDialog(this))
                    MessageBox.Show(message, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // The list reload below still runs after a handled exception, but not after the
                // early returns inside the try.
                this.Cursor = Cursors.Default;
            }

            //Перезагрузка таблички
            UpdateListBox();
        }

        private void tsmihatchOpenings_Click(object sender, EventArgs e)
        {
            if (selectFormListBox != null && selectFormListBox.IsController)
            {
                using (FendevikDB db = new FendevikDB())
                {
                    long idRecord = selectFormListBox.Controller.Id;
                    // First requires the row to exist. A controller removed from the database
                    // after the list was built makes it throw, and nothing here catches that.
                    DbController controller = db.Controllers.Where(c => c.Id == idRecord).First();
                    // The controller entity comes from db, which stays open until the window
                    // closes.
                    using (FormViewHatchOpens form = new FormViewHatchOpens(controller))
                        form.ShowDialog(this);
                }
            }
        }

        private void tsmiViewLastFilling_Click(object sender, EventArgs e)
        {
            ShowFillings();
        }

        private void tsBbtnPrintCheck_Click(object sender, EventArgs e)
        {
            ShowFillings();
        }

        /// <summary>
        /// Окно заправок; чек печатается на принтер из настроек, в шапке чека - заголовки принтера выделенного контроллера.
        /// </summary>
        private void ShowFillings()
        {
            // The form is created before the lookup, so the printer name is set even when no
            // controller is selected.
            FormShowFillings form = new FormShowFillings { PrinterCheckName = Settings.Default.PrinterCheckName };
            if (selectFormListBox != null && selectFormListBox.IsController)
            {
                using (FendevikDB db = new FendevikDB())
                {
                    long idRecord = selectFormListBox.Controller.Id;
                    // With FirstOrDefault, a controller without a printer row leaves the form's
                    // header properties at their defaults.
                    FendevikDbPrinter printer = db.ControllerPrinter.Where(p => p.IdController == idRecord).FirstOrDefault();
                    if (printer != null)
                    {
                        // Null headers become empty strings.
                        form.CompanyNamePrint = printer.Header1 ?? string.Empty;
                        form.AzsName = printer.Header2 ?? string.Empty;
                    }
                }
            }
            // The form was created outside a using so the headers could be set first. This using
            // disposes it once the modal dialog returns.
            using (form)
                form.ShowDialog(this);
        }
    }
}
