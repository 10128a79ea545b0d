/*
 * Service commands for the selected controller: information, check, clock and address. Each starts
 * with GetSelectedReadController. That helper refuses while auto polling runs or a fill window is
 * open, and returns only controllers whose FirstConfigRead is 1. Commands then branch on
 * IsBS_ver1. Version 1 goes through FendevikProtocol from GetProtocolV1, or through
 * FendevikComunicator for the address. Version 2 goes through OpenProtocolV2, which opens the link
 * and logs on. Opened protocols are closed in a finally, and failures pass to ShowServiceError,
 * which logs them and shows a localized error.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SolroNor.Data;
using SolroNor.Source.Reserves;
using SolroNor.Source.Utils2.Forms;
using SolroNor.Source.Utils2.Protocol;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;
using FendevikProtocol_v2 = SolroNor.Source.Utils2.Protocol.FendevikProtocol_v2;
using static SolroNor.Source.FormReadInfo;

namespace SolroNor
{
    /// <summary>
    /// Сервисные команды контроллера: информация, проверка, время, адрес.
    /// </summary>
    public partial class FormMain
    {
        #region Сервис контроллера
        private void tsmiAboutController_Click(object sender, EventArgs e)
        {
            AboutController();
        }

        /// <summary>
        /// Информация о контроллере из базы (после первого чтения).
        /// </summary>
        private void AboutController()
        {
            // A null result needs no message here: the helper has already warned where needed, and
            // an unread or unselected controller is silently ignored.
            DbController controller = GetSelectedReadController();
            if (controller == null)
                return;

            // Окно читает журнал параметров (journal_read_params), который делает только первое чтение v2.
            if (Source.Utils2.Function.Controller.IsBS_ver1(controller))
            {
                using (CenterWinDialog dlg = new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc.GetString("AboutControllerV2Only"), _loc.GetString("CAPTION_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return;
            }

            FormAboutController_v2 form = new FormAboutController_v2();
            form.IDController = controller.Id;
            form.ShowDialog(this);
        }

        private void toolStripButtonCheckController_Click(object sender, EventArgs e)
        {
            DbController controller = GetSelectedReadController();
            // Version 1 controllers are skipped silently here, while AboutController explains the
            // restriction.
            if (controller == null || Source.Utils2.Function.Controller.IsBS_ver1(controller))
                return;

            FormCheckController form = new FormCheckController();
            form.Controller = controller;
            form.ShowDialog(this);
        }

        /// <summary>
        /// Установка времени контроллера по времени компьютера.
        /// </summary>
        private void toolStripButtonTime_Click(object sender, EventArgs e)
        {
            DbController controller = GetSelectedReadController();
            if (controller == null)
                return;

            try
            {
                if (Source.Utils2.Function.Controller.IsBS_ver1(controller))
                {
                    // GetProtocolV1 throws SettingsProgramsNo when the link type or protocol is
                    // missing; the generic catch passes that to ShowServiceError.
                    FendevikProtocol protocol = GetProtocolV1(controller);
                    try
                    {
                        protocol.Open((byte)controller.Address);
                        // reConnect returns a protocol that replaces the variable, so the finally
                        // closes the reconnected protocol rather than the first one.
                        protocol = protocol.reConnect(protocol.GetVersionSoftware());
                        protocol._controller = controller;
                        protocol.WriteDateTime(DateTime.Now);
                    }
                    finally
                    {
                        protocol.Close();
                    }
                }
                else
                {
                    FendevikProtocol_v2 protocol = OpenProtocolV2(controller);
                    try
                    {
                        // Version 2 takes seconds since 1970-01-01 counted from local
                        // DateTime.Now, not UTC; for example, local midnight of 1970-01-02 gives
                        // 86400.
                        protocol.SetTime((ulong)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds);
                    }
                    finally
                    {
                        protocol.Close();
                    }
                }
                // Logged only when neither branch threw.
                _logger.Info("Контроллер {0}. Время установлено.", controller.Id);
            }
            catch (Exception ex)
            {
                ShowServiceError(ex);
            }
        }

        /// <summary>
        /// Смена адреса контроллера: адрес пишется в контроллер, затем в базу.
        /// </summary>
        private void tsmiChangeAddressController_Click(object sender, EventArgs e)
        {
            DbController controller = GetSelectedReadController();
            if (controller == null)
                return;

            // AskAddress returns -1 on cancel; cancelling or entering the same address changes
            // nothing.
            int newAddress = AskAddress((int)controller.Address);
            if (newAddress < 0 || newAddress == controller.Address)
                return;

            try
            {
                if (Source.Utils2.Function.Controller.IsBS_ver1(controller))
                {
                    // This branch has no database update here; only the version 2 branch writes
                    // the new address to the database itself.
                    FendevikComunicator.ChangeControllerAddress(controller.Id, newAddress, CallControllersTask);
                }
                else
                {
                    FendevikProtocol_v2 protocol = OpenProtocolV2(controller);
                    try
                    {
                        // The device receives the new address before the database. If
                        // ChangeAddress throws, the record keeps the old address.
                        protocol.ChangeAddress((byte)newAddress);
                    }
                    finally
                    {
                        protocol.Close();
                    }
                    using (FendevikDB db = new FendevikDB())
                    {
                        // The entity was loaded by GetSelectedReadController in a context that is
                        // now disposed, so it is saved through a new FendevikDB with Update.
                        // DateChangeConfig stores DateTime ticks.
                        controller.Address = newAddress;
                        controller.DateChangeConfig = DateTime.Now.Ticks;
                        db.Update(controller);
                    }
                }
                // A fresh read follows with ReadControllerData's own checks and messages, and it
                // reloads the list.
                ReadControllerData(false, false);
            }
            catch (FendevikComunicator.WorkDoesNotStoped)
            {
                using (CenterWinDialog dlg = new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc.GetString("StopAutoSurvey"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                ShowServiceError(ex);
            }
        }

        /// <summary>
        /// Выбранный контроллер, считанный хотя бы раз; null - нет выбора, идет опрос или окно отпуска открыто.
        /// </summary>
        private DbController GetSelectedReadController()
        {
            if (selectFormListBox == null || !selectFormListBox.IsController)
                return null;

            // Checks run in order: selection, then auto polling, then open fill windows; each
            // failed check ends with null.
            if (_isAutoRun)
            {
                using (CenterWinDialog dlg = new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc.GetString("StopAutoSurvey"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return null;
            }

            if (_formFillControllers.Count > 0)
            {
                // Unlike the other warnings, this one is shown without CenterWinDialog.
                MessageBox.Show(_loc2.GetString("CloseFormFill"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            long idRecord = selectFormListBox.Controller.Id;
            using (FendevikDB db = new FendevikDB())
            {
                // A deleted record gives null here rather than an exception.
                DbController controller = db.Controllers.Where(c => c.Id == idRecord).FirstOrDefault();
                // при первом чтении значения нет
                return controller != null && controller.FirstConfigRead == 1 ? controller : null;
            }
        }

        private static FendevikProtocol GetProtocolV1(DbController controller)
        {
            FendevikDbLinkType linkType = DataAccessFactory.Instance.LinkManager.GetLinkType(controller.LinkTypeId);
            if (linkType == null)
                throw new SettingsProgramsNo();

            FendevikProtocol protocol = ConnectionReserve.AddConnectionToReserve(linkType, controller).GetProtocol(controller);
            if (protocol == null)
                throw new SettingsProgramsNo();
            // The CPU identifiers stored for the controller are copied onto the data link as uint
            // before the protocol is returned.
            protocol.DataLink.IdCpu1 = (uint)controller.IdCpu1;
            protocol.DataLink.IdCpu2 = (uint)controller.IdCpu2;
            protocol.DataLink.IdCpu3 = (uint)controller.IdCpu3;
            return protocol;
        }

        private static FendevikProtocol_v2 OpenProtocolV2(DbController controller)
        {
            // A new CancellationTokenSource is created per call and not kept, so nothing in this
            // code cancels it.
            FendevikProtocol_v2 protocol = ConnectionReserve_v2.GetProtocol(controller, new CancellationTokenSource());
            if (protocol == null)
                throw new SettingsProgramsNo();
            // The order is open, Ethernet logon with the stored credentials, then Logon(0).
            // Callers get a logged-on protocol and close it themselves.
            protocol.Open((byte)controller.Address);
            protocol.LogonEthernet(controller.LoginController, controller.PasswordController);
            protocol.Logon(0);
            return protocol;
        }

        private void ShowServiceError(Exception ex)
        {
            // Localized prefix, a line break, then the exception text; the same string is logged
            // and shown.
            string message = _loc2.GetString("ErrorCommand") + "\r\n" + ex.Message;
            _logger.Error(ex, message);
            using (CenterWinDialog dlg = new CenterWinDialog(this))
            {
                MessageBox.Show(message, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Запрос нового адреса (1..247); -1 - отмена.
        /// </summary>
        private int AskAddress(int address)
        {
            using (Form form = new Form())
            {
                // NumericUpDown throws when Value is outside Minimum..Maximum, so the current
                // address is clamped first: 0 shows as 1, and 300 as 247.
                NumericUpDown number = new NumericUpDown { Minimum = 1, Maximum = 247, Value = Math.Max(1, Math.Min(247, address)), Left = 10, Top = 10, Width = 120 };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 140, Top = 8 };
                form.Text = "Адрес контроллера";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.ClientSize = new System.Drawing.Size(230, 45);
                form.Controls.Add(number);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                // Any way of closing other than OK, such as the close box, returns -1, which the
                // caller treats as cancel.
                return form.ShowDialog(this) == DialogResult.OK ? (int)number.Value : -1;
            }
        }
        #endregion
    }
}
