/*
 * Handles two context-menu actions for the item selected in selectFormListBox, fills in a user row
 * with Id 0 when it is missing, and disposes the form's components. Both click handlers refuse to
 * run while FormMain._isAutoRun is set: they throw WorkDoesNotStoped and then show the
 * StopAutoSurvey warning. The auto-updater handler calls the two FtpJsonMotherboard read methods
 * first. It then adds a TaskAutoUpdater lock on the controller, waits on it, shows the updater
 * dialog and queues the controller by the dialog's status, releasing the lock in a finally block.
 * The extension-address handler opens its dialog only for controllers that pass several database
 * checks.
 */
using SolroNor.Data;
using SolroNor.Source.Config;
using SolroNor.Source.Data;
using SolroNor.Source.Utils2.Communicator;
using SolroNor.Source.Utils2.Function;
using SolroNor.Utils;
using static SolroNor.Utils.FendevikComunicator;
using SolroNor;
using SolroNor.Source;
using SolroNor.Source.Config.AutoUpdaterInsertion;
using SolroNor.Source.Data;
using SolroNor.Source.Utils2.Forms;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows.Forms;



namespace SolroNor
{
  public partial class FormMain : Form, IProgress
  {
    // --------------------------------------------------------------------------
    #region Контекстное мнею для элемента SelectFormListBox
    private void AutoUpdaterButtonEventClick(object sender, EventArgs e)
    {
      try
      {
        // Both reads run before the auto-run check, so they happen even when the handler then
        // stops with the warning.
        SolroNor.Source.Config.AutoUpdaterInsertion.FtpJsonMotherboard.ReadFileFtpJsonMotherboard();
        SolroNor.Source.Config.AutoUpdaterInsertion.FtpJsonMotherboard.ReadFileFtpJsonIndicator();

        // The throw jumps to the WorkDoesNotStoped catch below, which logs the exception and shows
        // the StopAutoSurvey warning.
        if (FormMain._isAutoRun)
        {
          throw new WorkDoesNotStoped();
        }

        if (this.selectFormListBox != null)
        {
          // Only controller items for which IsBS_ver1 returns false go on to the update.
          if (this.selectFormListBox.IsController 
            && !Source.Utils2.Function.Controller.IsBS_ver1(selectFormListBox.Controller.Id))
          {
            try
            {
              // Status 128 ends the handler without showing anything. If no connectList entry
              // matches the controller, First throws, the empty catch swallows it and the update
              // goes ahead.
              if (SolroNor.Source.Config.StatusConnect.StatusConnectController.connectList
               .Where(c => c.IdController == this.selectFormListBox.Controller.Id).First().Status == 128)
              {
                return;
              }
            }
            catch
            {

            }
            using (FendevikDB db = new FendevikDB())
            {
              // Controllers with ProtocolVersion below 10 get no updater dialog and no lock.
              if (this.selectFormListBox.Controller.ControllerDb.ProtocolVersion >= 10)
              {
                // The lock is added before the try so that the finally always has a matching
                // RunLockDelete; IsLockWait is then called with 2000.
                SolroNor.Source.Config.AutoUpdaterInsertion.TaskAutoUpdater.RunLockAdd(this.selectFormListBox.Controller.ControllerDb);
                try
                {
                SolroNor.Source.Config.AutoUpdaterInsertion.TaskAutoUpdater.IsLockWait(this.selectFormListBox.Controller.ControllerDb, 2000);

                SolroNor.Source.Config.AutoUpdaterInsertion.AutoUpdaterInsertionForm updaterForm = new SolroNor.Source.Config.AutoUpdaterInsertion.AutoUpdaterInsertionForm()
                {
                  Controller = this.selectFormListBox.Controller.ControllerDb
                };

                updaterForm.ShowDialog();

                // Only StatusMotherboard 5 adds the controller to RunController; any other status
                // just closes the dialog.
                if (updaterForm.Status.StatusMotherboard == 5)
                {
                  SolroNor.Source.Config.AutoUpdaterInsertion.TaskAutoUpdater.RunController.Add(this.selectFormListBox.Controller.ControllerDb);
                }
                }
                finally
                {
                // The lock is removed whatever status the dialog returned, also when it throws.
                SolroNor.Source.Config.AutoUpdaterInsertion.TaskAutoUpdater.RunLockDelete(this.selectFormListBox.Controller.ControllerDb);
                }
              }
            }
          }
        }
      }
      catch (WorkDoesNotStoped err)
      {
        _logger.Error(err, err.Message);

        using (CenterWinDialog dialogCenter = new CenterWinDialog(this))
        {
          MessageBox.Show(_loc.GetString("StopAutoSurvey"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK,
  MessageBoxIcon.Warning);
        }
      }
      catch (Exception err)
      {
        _logger.Error(err, err.Message);
      }
    }

    private void ChangeAddressModuleExtensionEventClick(object sender, EventArgs e)
    {
      // Any open fill form blocks the address change, and the user is asked to close them first.
      if (this._formFillControllers.Count > 0)
      {
        MessageBox.Show(_loc2.GetString("CloseFormFill"), _loc.GetString("CAPTION_Warning"),
     MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }

      if (this.selectFormListBox != null)
      {
        if (this.selectFormListBox.IsController)
        {
          long idRecord = this.selectFormListBox.Controller.Id;
          using (FendevikDB db = new FendevikDB())
          {
            try
            {
              // Here the auto-run check sits inside the try, so its catch shows the warning
              // without logging it.
              if (FormMain._isAutoRun)
              {
                throw new WorkDoesNotStoped();
              }

              var recordsController = from c in db.Controllers where c.Id == idRecord select c;
              // First throws when no Controllers or ControllerInfo row matches. The general catch
              // then logs the error and shows it with the fixed prefix.
              DbController dbController = recordsController.First();
              var recordsControllerInfo = from c in db.ControllerInfo where c.IdController == dbController.Id select c;
              FendevikDbControllerInfo dbControllerInfo = recordsControllerInfo.First();

              // The dialog opens only when all three hold, for example FirstConfigRead 1, not
              // BS_ver1 and ProtocolVersion 11 or more. Otherwise the click does nothing.
              if (dbController.FirstConfigRead == 1
                  && Source.Utils2.Function.Controller.IsBS_ver1(dbController) == false
                  && dbController.ProtocolVersion >= 11)
              {
                ChangeExtentionAddress formSetting = new ChangeExtentionAddress(dbController);
                formSetting.ShowDialog();
              }
            }
            catch (WorkDoesNotStoped)
            {
              using (CenterWinDialog dialogCenter = new CenterWinDialog(this))
              {
                MessageBox.Show(_loc.GetString("StopAutoSurvey"), _loc.GetString("CAPTION_Warning"),
      MessageBoxButtons.OK, MessageBoxIcon.Warning);
              }
            }
            catch (Exception err)
            {
              string error = "Ошибка при сбросе настроек контроллера.\r\n" + err.Message;
              _logger.Error(err, error);
              using (CenterWinDialog dialogCenter = new CenterWinDialog(this))
              {
                MessageBox.Show(error, _loc.GetString("CAPTION_Error"),
      MessageBoxButtons.OK, MessageBoxIcon.Error);
              }
            }
          }
        }
      }
    }


    #endregion
    // --------------------------------------------------------------------------
    private void AddUserIdEqual0()
    {
      using (FendevikDB db = new FendevikDB())
      {
        // Only exactly one Id 0 row counts as present. Zero rows, or more than one, fall through
        // to the insert.
        List<DbUsers> userIdEqual0 = (from c in db.Users where c.Id == 0 select c).ToList();

        if (userIdEqual0 != null && userIdEqual0.Count == 1)
          return;
      }
      try
      {
        // The insert text comes from CreateUser0 followed by Insert2. It is run on the shared
        // FendevikDBConnection, and the empty catch ignores any failure.
        DbUsers users = new DbUsers();

        // The insert goes through the shared FendevikDBConnection rather than the FendevikDB
        // context. Any failure is ignored.
        String insert = (users.CreateUser0()).Insert2();

        FendevikDBConnection.Connection.Open();
        var com = FendevikDBConnection.Connection.CreateCommand();

        com.CommandText = insert;
        com.ExecuteNonQuery();
      }
      catch
      {

      }
    }
    #region Закрыте формы и диалоговых окон
    /// <summary>
    /// The components container is freed only when disposing is true and it exists, while
    /// base.Dispose runs in every case.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }
    #endregion
  }
}
