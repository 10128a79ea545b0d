/*
 * Menu and toolbar handlers of the main window for tank groups, level meters and fuel arrivals.
 * Reading level meters follows one path: check the selected item, load its controller from the
 * database, resolve a link and a protocol, open it and read the software version, then reconnect
 * and read the meters. It then shows a dialog that uses the same protocol and database context.
 * Fuel arrivals are either entered by hand and inserted after the dialog returns OK, or
 * synchronized from controller messages when any exist.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SolroNor.Data;
using SolroNor.Source;
using SolroNor.Source.Comunicator;
using SolroNor.Source.Config;
using SolroNor.Source.Config.Synchronization;
using SolroNor.Source.Reserves;
using SolroNor.Source.Utils2.Communicator;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;

namespace SolroNor
{
    /// <summary>
    /// Команды резервуаров, уровнемеров и поступления топлива, которых нет в остальных частях окна.
    /// </summary>
    public partial class FormMain : Form, IProgress
    {
        #region Резервуары
        private void tankGroupstoolStripMenuItem_Click(object sender, EventArgs e)
        {
            new FormTankGroups().ShowDialog(this);
        }
        #endregion

        #region Уровнемеры
        /// <summary>
        /// Показания уровнемеров выбранного контроллера (v1): сохраняются в level_meters_data, затем
        /// окно живого опроса.
        /// </summary>
        private void tlsBntReadLevelMeters_Click(object sender, EventArgs e)
        {
            // With nothing selected, or a selection that is not a controller, the handler returns
            // before the try, so no cursor change or cleanup is needed.
            if (selectFormListBox == null || !selectFormListBox.IsController) return;
            FendevikProtocol protocol = null;
            try
            {
                // While the auto survey runs, this exception is routed to the catch that asks the
                // user to stop it first.
                if (_isAutoRun)
                    throw new FendevikComunicator.WorkDoesNotStoped();
                using (FendevikDB db = new FendevikDB())
                {
                    long idRecord = selectFormListBox.Controller.Id;
                    // First throws if the id is no longer in the table; the general catch below
                    // reports it as a read error.
                    DbController controller = db.Controllers.Where(c => c.Id == idRecord).First();
                    // Controllers other than v1 leave silently; protocol is still null, so the
                    // finally only resets the cursor.
                    if (!controller.IsBS_ver1()) return;
                    FendevikDbLinkType linkType = DataAccessFactory.Instance.LinkManager.GetLinkType(controller.LinkTypeId);
                    if (linkType == null)
                        throw new FormReadInfo.SettingsProgramsNo();
                    // A missing link type and a missing protocol both end in the same settings
                    // warning.
                    protocol = ConnectionReserve.AddConnectionToReserve(linkType, controller).GetProtocol(controller);
                    if (protocol == null)
                        throw new FormReadInfo.SettingsProgramsNo();
                    // The controller's CPU ids are copied onto the data link before the link is
                    // opened.
                    protocol.DataLink.IdCpu1 = (uint)controller.IdCpu1;
                    protocol.DataLink.IdCpu2 = (uint)controller.IdCpu2;
                    protocol.DataLink.IdCpu3 = (uint)controller.IdCpu3;

                    Cursor = Cursors.WaitCursor;
                    protocol.Open((byte)controller.Address);
                    ControllerSoftwareVersion version = protocol.GetVersionSoftware();
                    // reConnect returns a protocol chosen for the version, and it replaces the
                    // variable, so the finally closes this object and not the one that was first
                    // opened.
                    protocol = protocol.reConnect(version);
                    new ComunicatorFactory(controller, protocol, _loc).GetComunicator(version).ReadLevelMeter();
                    Cursor = Cursors.Default;

                    // The dialog gets the open protocol and the live context, which stays
                    // undisposed until ShowDialog returns because it sits inside the using block.
                    FormLevelMeters dialog = new FormLevelMeters
                    {
                        Protocol = protocol,
                        DataBase = db,
                        Id = controller.Id,
                        IndexLevelMeter = -1
                    };
                    dialog.ShowDialog(this);
                }
            }
            catch (FendevikComunicator.WorkDoesNotStoped)
            {
                using (new CenterWinDialog(this))
                    MessageBox.Show(_loc.GetString("StopAutoSurvey"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (FormReadInfo.SettingsProgramsNo)
            {
                using (new CenterWinDialog(this))
                    MessageBox.Show(_loc2.GetString("SettingsProgramNo"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                // One text is both logged with the exception and shown to the user.
                string text = _loc2.GetString("ReadDataError") + "\r\n" + ex.Message;
                _logger.Error(ex, text);
                using (new CenterWinDialog(this))
                    MessageBox.Show(text, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // Runs on every exit from the try, including the early return and every catch.
                if (protocol != null)
                    protocol.Close();
                Cursor = Cursors.Default;
            }
        }
        #endregion

        #region Поступление топлива
        /// <summary>
        /// The toolbar button and the menu item below share the same entry routine.
        /// </summary>
        private void toolStripButtonFuelArrival_Click(object sender, EventArgs e)
        {
            AddFuelArrival();
        }

        private void tsmiViewFuelArrival_Click(object sender, EventArgs e)
        {
            AddFuelArrival();
        }

        /// <summary>
        /// Новое поступление топлива (pourings2), оформленное оператором.
        /// </summary>
        private void AddFuelArrival()
        {
            try
            {
                // The new record starts with an empty invoice number, FirstEdit set and the
                // current user's id.
                FormFuelArrivalConfig form = new FormFuelArrivalConfig
                {
                    FuelArrival = new DbPourings2 { InvoiceNumber = string.Empty, FirstEdit = true },
                    CurrentUserID = CurrentUserId
                };
                // On cancel nothing is written.
                if (form.ShowDialog(this) != DialogResult.OK) return;
                // A fresh context is opened only for this insert and disposed right after it.
                using (FendevikDB db = new FendevikDB())
                    db.Insert(form.FuelArrival);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, ex.Message);
                using (new CenterWinDialog(this))
                    MessageBox.Show(ex.Message, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Поступления по контроллерам: сообщения о приёме топлива из журналов контроллеров
        /// переносятся в pourings2 (FuelArrivalSync).
        /// </summary>
        private void tsmiViewFuelArrivalController_Click(object sender, EventArgs e)
        {
            // The cancellation source is created here and nothing in this handler cancels it.
            FuelArrivalSync sync = new FuelArrivalSync(new LoadingNotifier(new CancellationTokenSource()));
            // With no arrival messages, an information box is shown and synchronization is
            // skipped.
            if (sync.CountMessageArrivals() == 0)
            {
                using (new CenterWinDialog(this))
                    MessageBox.Show(FuelArrivalSync.InfoSyncArrivalRus(), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            sync.SyncArrival();
        }
        #endregion
    }
}
