/*
 * Lets an operator edit the stored configuration of the controller selected in the list, and start
 * writing a configuration to the device. ConfigController opens one transaction and reloads the
 * controller's rows, adding printer and card-reader rows when none exist. It then opens one of two
 * configuration dialogs, chosen by Controller.IsBS_ver1, and gives it clones of those rows. After
 * OK it saves the edited clones and logs before/after pairs through
 * FendevikDbLogActionUser.UpdateController; only the v1 path also queues a WriteConfigOfController
 * task. WriteController checks that no fill forms are open and auto-run is off, lets the user
 * choose what to sync, and shows FormSyncConfig while a TaskAutoUpdater lock is held. ShowUsers
 * opens user management with rights chosen from CurrentUser.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SolroNor.Controls.ListBox;
using SolroNor.Source.Utils2.Function;
using SolroNor.FTP;
using NLog;
using System.Linq;
using SolroNor.Source.Utils2.Forms;
using SolroNor.Source.Utils2.Communicator;
using SolroNor.Source.Tasks;
using SolroNor.Utils;
using SolroNor.Data;
using SolroNor.Controls;
using SolroNor.Config;
using System.Net.Sockets;
using BLToolkit.Data.Linq;
using System.Resources;
using SolroNor.Source.Config;
using SolroNor.Source;
using static SolroNor.Source.FormReadInfo;
using SolroNor.Controls.ListBox;
using SolroNor.Source;
using SolroNor.Source.Data;
using SolroNor.TelegramBot;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using SolroNor.Source.Config;
using SolroNor.Source.Config.AutoUpdaterInsertion;
using SolroNor.Source.Utils2.Forms;
using SolroNor.Source.Tasks;


namespace SolroNor
{
    public partial class FormMain : Form, IProgress
    {
        //Запись конфигурации в контроллер 
        private void ConfigController()
        {
            // Проверяем, что выбрана нужная форма и это контроллер
            if (selectFormListBox != null && selectFormListBox.IsController)
            {

                // Only the Id is taken from the list item; every row used below is read again from
                // the database through this Id.
                long idRecord = selectFormListBox.Controller.Id; //Находим выделеную запись

                // One context serves the whole edit, including both dialogs that receive it, and
                // is disposed when the method leaves this block.
                using (FendevikDB DB = new FendevikDB())
                {
                    try
                    {
                        // Everything written from here on, the default printer and card-reader
                        // rows and all dialog results, belongs to this transaction. The catch
                        // below rolls it back on any exception.
                        DB.BeginTransaction();

                        IQueryable<DbController> qC = DB.Controllers.Where(c => c.Id == idRecord);
                        // First() throws if the row is gone; the outer catch then rolls back and
                        // shows ControllerUpdateError.
                        DbController controller = qC.First();

                        //*********************Гарантия если не было первого считывания*****************
                        if (controller.FirstConfigRead == 0)
                        {
                            // A controller whose factory configuration was never read gets only
                            // this notice. Nothing was written, so the commit below has nothing to
                            // apply.
                            using (var dialog = new CenterWinDialog(this))
                                MessageBox.Show(_loc.GetString("NeedFactoryConfigRead1") + "\n" + _loc.GetString("NeedFactoryConfigRead2"), _loc.GetString("CAPTION_Info"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            #region Загустка

                            // The finally block restores the cursor on every exit, early returns
                            // included.
                            this.Cursor = Cursors.WaitCursor;
                            // stop is restarted between steps, but nothing in this method reads
                            // its elapsed time.
                            this.stop.Restart();
                            // These queries are deferred. They run only when Count(), First() or
                            // ToList() is called on them further down.
                            IQueryable<DbTRK_mechanical> qMechanical = DB.TRK_mechanical.Where(c => c.IdController == controller.Id);
                            this.stop.Restart();
                            IQueryable<FendevikDbControllerInfo> qInfo = DB.ControllerInfo.Where(ci => ci.IdController == controller.Id);
                            this.stop.Restart();
                            IOrderedQueryable<FendevikDbSmartTRK> qSmart = DB.SmartTRK.Where(smart => smart.IdController == controller.Id).OrderBy(smart => smart.IndexDispenser);
                            this.stop.Restart();
                            IOrderedQueryable<FendevikDbModem> qModem = DB.ModemConfig.Where(modem => modem.IdController == controller.Id).OrderBy(modem => modem.Id);
                            this.stop.Restart();
                            IQueryable<FendevikDbPrinter> qPrinter = DB.ControllerPrinter.Where(c_printer => c_printer.IdController == controller.Id);
                            this.stop.Restart();
                            FendevikDbPrinter printer = new FendevikDbPrinter();
                            // If no printer row exists, a default one carrying only IdController
                            // is inserted and the query rebuilt. This is what lets the First()
                            // below succeed.
                            if (qPrinter.Count() == 0)
                            {
                                printer.IdController = controller.Id;
                                DB.Insert(printer);
                                qPrinter = DB.ControllerPrinter.Where(c_printer => c_printer.IdController == controller.Id);
                                this.stop.Restart();
                            }
                            // The object created above is replaced by the stored row, so the
                            // dialogs and the history always get a database row.
                            printer = qPrinter.First();

                            IQueryable<ControllerCardReader> qCardReader = DB.CardReaderParam.Where(cr => cr.IdController == controller.Id);
                            this.stop.Restart();
                            // Same guarantee for the card reader, which the v1 dialog reads with
                            // qCardReader.First().
                            if (qCardReader.Count() == 0)
                            {
                                ControllerCardReader insert = new ControllerCardReader();
                                insert.IdController = controller.Id;
                                DB.Insert(insert);
                                qCardReader = DB.CardReaderParam.Where(cr => cr.IdController == controller.Id);
                                this.stop.Restart();
                            }


                            // First() throws when no info row exists, which ends in rollback.
                            FendevikDbControllerInfo info = qInfo.First();
                            // Only values 0 through 3 pass. Anything else shows the notice and
                            // returns, which skips CommitTransaction, UpdateListBox and
                            // stop.Stop(); only the finally block runs.
                            if (info.ControllerType < 0 || info.ControllerType > 3)
                            {
                                MessageBox.Show("Тип контроллера должен быть от 1 до 4");
                                return;
                            }

                            #endregion


                            //Прверяем что не новая версия контроллера
                            if (Source.Utils2.Function.Controller.IsBS_ver1(controller) == false)
                            {
                                #region Диалог если контроллер новый

                                // Newer controller path. Unlike the v1 path, a missing mechanical
                                // or modem row makes First() throw here and the whole edit is
                                // rolled back.
                                FormConfigController_v2 fc = new FormConfigController_v2();
                                DbTRK_mechanical trkMech = qMechanical.First();
                                List<FendevikDbSmartTRK> smartTrk = qSmart.ToList();
                                FendevikDbModem modem = qModem.First();


                                // These hold the same references as the loaded rows. The dialog
                                // gets Clone() results instead, and the history call compares
                                // these references against the dialog's objects. Info is handed
                                // over without Clone().
                                DbController controller_CopyToHistory = controller;
                                FendevikDbPrinter printer_CopyToHistory = printer;

                                //Передаем текущий пользватель
                                if (CurrentUser == 2)
                                {
                                    // Only CurrentUser 2 sets the admin flag; for other users the
                                    // dialog keeps its own default.
                                    fc.CurrentUserAdmin = true;
                                }

                                // Because the dialog edits clones, cancelling it leaves the loaded
                                // rows untouched for the history comparison.
                                fc.FendevikController = controller.Clone() as DbController;
                                fc.FendevikTRKMechanical = trkMech.Clone() as DbTRK_mechanical;
                                fc.FendevikInfo = info;
                                fc.PrinterCheck = printer.Clone() as FendevikDbPrinter;
                                fc.FendevikTRKSmart = smartTrk.Select(s => s.Clone() as FendevikDbSmartTRK).ToList();
                                fc.FendevikModem = modem.Clone() as FendevikDbModem;
                                // The dialog gets the open context, so anything it does through DB
                                // joins this transaction.
                                fc.DB = DB;

                                // Snapshot of the tank rows taken before the dialog. It is ordered
                                // by IndexOnController so it lines up with the list read after
                                // saving.
                                List<DbLevelMeters> listLevelMeters_CopyToHistory = DB.LevelMeters.Where(c => c.IdController == controller.Id).OrderBy(c => c.IndexOnController).ToList();

                                // Cancel returns without CommitTransaction; only the finally block
                                // runs.
                                if (fc.ShowDialog(this) != DialogResult.OK) return;

                                //Записываем результаты в базу
                                DB.Update(fc.FendevikController);
                                DB.Update(fc.FendevikTRKMechanical);
                                // Every smart TRK row from the dialog is saved, not just the
                                // first.
                                for (int i = 0; i < fc.FendevikTRKSmart.Count; i++)
                                {
                                    DB.Update(fc.FendevikTRKSmart[i]);
                                }
                                DB.Update(fc.FendevikModem);
                                DB.Update(fc.FendevikInfo);
                                DB.Update(fc.PrinterCheck);

                                this.stop.Restart();
                                // Exactly four tank slots are written. Any exception for one index
                                // is swallowed and the loop goes on. For example, with a two-item
                                // LevelMetesrList, indexes 2 and 3 fail silently. A null
                                // LevelMetersParamList skips just the parameter update.
                                for (int i = 0; i < 4; i++) //Записываем резервуары
                                {
                                    try
                                    {

                                        DB.Update(fc.LevelMetesrList[i]);

                                        if (fc.LevelMetersParamList != null)
                                        {
                                            DB.Update(fc.LevelMetersParamList[i]);
                                        }

                                    }
                                    catch
                                    {
                                    }
                                }
                                this.stop.Restart();


                                //Сохранение истории
                                List<DbLevelMeters> listLevelMeters_Current = DB.LevelMeters.Where(c => c.IdController == controller.Id).OrderBy(c => c.IndexOnController).ToList();
                                DbController edit_controller = fc.FendevikController;
                                DbTRK_mechanical edit_TRKMechanical = fc.FendevikTRKMechanical;
                                // History covers only the first smart TRK. An empty list would
                                // throw here and roll back everything saved above.
                                FendevikDbSmartTRK edit_smartTrk = fc.FendevikTRKSmart[0];
                                FendevikDbModem edit_modem = fc.FendevikModem;
                                FendevikDbPrinter edit_printer = fc.PrinterCheck;

                                // Nothing is queued for the device on this path; only the database
                                // and the history are changed.
                                FendevikDbLogActionUser.UpdateController(controller_CopyToHistory, edit_controller, trkMech, edit_TRKMechanical, smartTrk[0], edit_smartTrk, modem, edit_modem
                                    , printer_CopyToHistory, edit_printer, listLevelMeters_CopyToHistory, listLevelMeters_Current);
                                //Сохранение истории

                                #endregion
                            }
                            else
                            {
                                #region Диалог для контроллера v1

                                // Older controller path. It takes a single smart TRK row and ends
                                // by queuing a device write.
                                FormConfigController fc = new FormConfigController();
                                // The dialog receives _currentUserId as CurrentOrg.
                                fc.CurrentOrg = _currentUserId;
                                this.stop.Restart();
                                fc.DataBase = DB;

                                DbTRK_mechanical trkMech = null;
                                DbController currentController = null;
                                FendevikDbSmartTRK sTrk = null;
                                FendevikDbModem modem = null;
                                FendevikDbPrinter cp = null;

                                currentController = controller;
                                try
                                {
                                    // If no mechanical row exists, First() throws. The catch
                                    // inserts a default row, reads it back and reports
                                    // ErrorTrkMech, so the dialog always gets a row.
                                    trkMech = qMechanical.First();
                                }
                                catch
                                {
                                    DbTRK_mechanical dbTRKMech = new DbTRK_mechanical();
                                    dbTRKMech.IdController = currentController.Id;
                                    DB.Insert(dbTRKMech);

                                    trkMech = DB.TRK_mechanical.Where(c => c.IdController == controller.Id).First();
                                    using (var dialog = new CenterWinDialog(this))
                                        MessageBox.Show(_loc2.GetString("ErrorTrkMech"), _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                }
                                // Only the first smart TRK, modem and printer rows are used. A
                                // missing smart TRK or modem throws and leads to rollback.
                                sTrk = qSmart.First();
                                modem = qModem.First();
                                cp = qPrinter.First();

                                fc.Controller = controller.Clone() as DbController;
                                fc.TRK_mechanical = trkMech.Clone() as DbTRK_mechanical;
                                fc.ControllerInfo = info;
                                fc.SmartTRK = sTrk.Clone() as FendevikDbSmartTRK;
                                fc.modem = modem.Clone() as FendevikDbModem;
                                fc.c_printer = cp.Clone() as FendevikDbPrinter;
                                // The card reader is passed without Clone(). It is saved below but
                                // is not part of the history call.
                                fc.cardReader = qCardReader.First();

                                this.stop.Restart();

                                List<DbLevelMeters> listLevelMeters_CopyToHistory = DB.LevelMeters.Where(c => c.IdController == controller.Id).OrderBy(c => c.IndexOnController).ToList();

                                if (CurrentUser == 2)
                                {
                                    // Non-admins can open the dialog but the OK button is
                                    // disabled, so they cannot confirm changes through it.
                                    fc.OKBtn.Enabled = true;
                                    fc.CurrentUserAdmin = true;
                                    fc.AllowViewMetrolog = true;
                                }
                                else
                                {
                                    fc.OKBtn.Enabled = false;
                                    fc.CurrentUserAdmin = false;
                                    fc.AllowViewMetrolog = false;
                                }

                                // When the first smart TRK has ModeFilling 3, the user must
                                // confirm ResetController with the ResetSvoyClub text before the
                                // dialog opens. Refusing returns without committing.
                                if (sTrk.ModeFilling == 3 && ResetController(SolroNor.LocStrings.Get("ResetSvoyClub")) == false) return;

                                if (fc.ShowDialog(this) != DialogResult.OK) return;

                                this.stop.Restart();
                                // The edit time is stamped on the edited clone as
                                // DateTime.Now.Ticks, local time in 100-nanosecond units.
                                fc.Controller.DateChangeConfig = DateTime.Now.Ticks;
                                DB.Update(fc.Controller);
                                DB.Update(fc.TRK_mechanical);
                                DB.Update(fc.SmartTRK);
                                // fc.section is not loaded in this method; it comes from the
                                // dialog itself.
                                DB.Update(fc.section);

                                this.stop.Restart();
                                // Same four-slot tank write with swallowed per-index failures as
                                // in the newer path.
                                for (int i = 0; i < 4; i++) //Записываем резервуары
                                {
                                    try
                                    {

                                        DB.Update(fc.LevelMetesrList[i]);

                                        if (fc.LevelMetersParamList != null)
                                        {
                                            DB.Update(fc.LevelMetersParamList[i]);
                                        }

                                    }
                                    catch
                                    {
                                    }
                                }

                                this.stop.Restart();
                                DB.Update(fc.modem);
                                DB.Update(fc.c_printer);
                                DB.Update(fc.cardReader);
                                // Read after the updates inside the same transaction, so it
                                // already shows the new tank values.
                                List<DbLevelMeters> listLevelMeters_Current = DB.LevelMeters.Where(c => c.IdController == controller.Id).OrderBy(c => c.IndexOnController).ToList();
                                DbController edit_controller = fc.Controller;
                                DbTRK_mechanical edit_TRKMechanical = fc.TRK_mechanical;
                                FendevikDbSmartTRK edit_smartTrk = fc.SmartTRK;
                                FendevikDbModem edit_modem = fc.modem;
                                FendevikDbPrinter edit_printer = fc.c_printer;
                                //Сохранение истории
                                FendevikDbLogActionUser.UpdateController(currentController, edit_controller, trkMech, edit_TRKMechanical, sTrk, edit_smartTrk, modem, edit_modem
                                    , cp, edit_printer, listLevelMeters_CopyToHistory, listLevelMeters_Current);
                                //Сохранение истории

                                #endregion

                                #region Запись в контроллер
                                WriteConfigOfController taskConfigWrite = new WriteConfigOfController();

                                // The queued task syncs controller config, time and user limits,
                                // but not level-meter tables, and does more than write limits.
                                taskConfigWrite.syncConfig = new ControllerSyncConfig();
                                taskConfigWrite.syncConfig.ControllerConfig = ControllerSyncConfig.CheckBox.True;
                                taskConfigWrite.syncConfig.SyncTime = ControllerSyncConfig.CheckBox.True;
                                taskConfigWrite.syncConfig.SyncUsersLimits = ControllerSyncConfig.CheckBox.True;
                                taskConfigWrite.syncConfig.WriteLmTables = ControllerSyncConfig.CheckBox.False;
                                taskConfigWrite.syncConfig.WriteOnlyLimits = false;

                                taskConfigWrite.idRecord = idRecord.ToString();
                                // The task is only added to the list here, before
                                // CommitTransaction. Sending it to the device happens wherever
                                // that list is processed.
                                _listConfig_Controllers.Add(taskConfigWrite);

                                #endregion

                                this.stop.Restart();
                            }
                        }

                        DB.CommitTransaction();
                    }
                    catch (Exception ex)
                    {
                        // Rolls back the default rows inserted above as well as any dialog results
                        // already updated.
                        DB.RollbackTransaction();

                        string message = _loc2.GetString("ControllerUpdateError") + "\r\n" + ex.Message;

                        // The exception is logged together with the localized message before it is
                        // shown.
                        _logger.Error(ex, message);

                        using (var dialog = new CenterWinDialog(this))
                            MessageBox.Show(message, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    finally
                    {
                        this.Cursor = Cursors.Default;
                        this.stop.Restart();
                    }

                }
            }

            //Перезагустка таблички
            UpdateListBox();

            // Reached only when no early return happened inside the transaction block.
            stop.Stop();
        }

        //Настройка пользователей

        private void ShowUsers()
        {
            // The context stays open while the users dialog is shown and is disposed when it
            // closes.
            using (FendevikDB DB = new FendevikDB())
            {
                FormUsers FU = new FormUsers();
                FU._db = DB;

                //Если это не пользователь и не админ, то повышать пользователя до админа нельзя
                //Парам this.CurrentUserAdmin = false не даст его видеть и повышать
                if (!((CurrentUser == 2) || (CurrentUser == 3)))
                {
                    // Users other than 2 and 3 get no admin flag, and their add, delete and
                    // Excel-import buttons keep the form's defaults.
                    FU.CurrentUserAdmin = false;
                }
                else
                {
                    FU.CurrentUserAdmin = true;

                    //Если пользователь Админ
                    if (CurrentUser == 2)
                    {
                        // Only CurrentUser 2 may create admins; 3 can manage users but not promote
                        // them.
                        FU.AllowAddAdmin = true;
                    }
                    else//Если не админ
                    {
                        FU.AllowAddAdmin = false;
                    }

                    // Both 2 and 3 get add, delete and Excel import.
                    FU.btnAdd.Enabled = true;
                    FU.btnDelete.Enabled = true;
                    FU.tbsExcelImport.Enabled = true;

                }

                FU.ShowDialog(this);
            }
        }

        //Запись конфигурации в контроллер
        private void tsbtnWriteConfig_Click(object sender, EventArgs e)
        {
            // The toolbar button delegates straight to WriteController.
            WriteController();
        }

        /// <summary>
        /// Runs a series of guards before any device access: no open fill forms, auto-run stopped,
        /// a controller selected, and no updater error recorded for it. Each failed guard ends with
        /// a message.
        /// </summary>
        private void WriteController()
        {

            // This placeholder is replaced at the query below. If no controller is selected it is
            // never used.
            DbController controller = new DbController();

            try
            {
                //Если есть не закрытые формы заливки то запись конфигурации нельзя
                if (_formFillControllers.Count > 0)
                {
                    // Any open fill form blocks writing; returning from inside the try still runs
                    // the finally.
                    MessageBox.Show(_loc2.GetString("CloseFormFill"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                //Проверяем что работа приостановлена
                if (_isAutoRun)
                {
                    // Thrown only to reach the matching catch below, which shows StopAutoSurvey.
                    throw new FendevikComunicator.WorkDoesNotStoped();
                }

                //Проверяем что есть-ли в списке выделенный контроллер или форма резервуара
                //Если выделенное есть, то шолучаем номер записи в базе
                if (selectFormListBox != null && selectFormListBox.IsController)// контроллер
                {
                    using (FendevikDB DB = new FendevikDB())
                    {

                        // Id is a long. Convert.ToInt32 throws OverflowException beyond Int32
                        // range, which the general catch reports.
                        long idRecordString = selectFormListBox.Controller.Id;
                        // A controller with a recorded updater error gets a warning and no write.
                        if (IsCheckErrorControllerUpdater(Convert.ToInt32(idRecordString)))
                        {
                            using (var dialog = new CenterWinDialog(this))
                                MessageBox.Show(_loc2.GetString("WriteControllerErrorUpdater"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        //Ищем нужный елемент списка
                        IQueryable<DbController> qC = DB.Controllers.Where(c => c.Id == idRecordString);
                        controller = qC.First();//Выделеный контроллер

                        // Only the first smart TRK row decides the filling mode. ModeFilling 3
                        // calls DisableUserFalse on the sync options.
                        FendevikDbSmartTRK sTrk = DB.SmartTRK.Where(c => c.IdController == controller.Id).First();
                        // Default sync options are built from CurrentUser before the mode and tank
                        // checks adjust them.
                        ControllerSyncConfig syncConfig = new ControllerSyncConfig(CurrentUser);
                        if (sTrk.ModeFilling == 3)
                        {
                            syncConfig.DisableUserFalse();
                        }

                        List<DbLevelMeters> listLMTables = DB.LevelMeters.Where(c => c.IdController == controller.Id).ToList();

                        bool haveLMTables = false;
                        // Any single tank row of Type 2 counts as having tables and stops the
                        // scan. For example, types {1, 2, 1} give true at the second row.
                        for (int i = 0; i < listLMTables.Count; i++)
                        {
                            if (listLMTables[i].Type == 2)
                            {
                                haveLMTables = true;
                                break;
                            }
                        }
                        if (!haveLMTables)
                        {
                            // Without such a row, level-meter table writing is disabled in the
                            // options offered to the user.
                            syncConfig.DisableLmTable();
                        }



                        // The user sees the adjusted options. Cancel returns; OK replaces
                        // syncConfig with their choice.
                        FormWhatWrite fWhatWrite = new FormWhatWrite(syncConfig, controller);

                        if (fWhatWrite.ShowDialog(this) != DialogResult.OK) return;

                        syncConfig = fWhatWrite.GetWhatWrite();


                        // The finally block at the end restores the default cursor.
                        this.Cursor = Cursors.WaitCursor;
                        //идем в функции обращения к контроллеру 
                        WriteConfigParams writeConfParams = FendevikComunicator.PrepareWriteConfig(idRecordString, CallControllersTask);

                        // The lock is added on the list item's ControllerDb and removed on the
                        // loaded row, also when the sync dialog throws.
                        TaskAutoUpdater.RunLockAdd(selectFormListBox.Controller.ControllerDb);
                        // The try/finally makes RunLockDelete run even when IsLockWait or the sync
                        // dialog throws.
                        try
                        {
                        // Called with 800 after the lock is added; its return value is not used.
                        TaskAutoUpdater.IsLockWait(selectFormListBox.Controller.ControllerDb, 800);

                        // The sync dialog gets the chosen options and the prepared parameters, and
                        // its result is ignored.
                        Source.FormSyncConfig fc = new Source.FormSyncConfig(syncConfig, writeConfParams);
                        fc.ShowDialog(this);
                        }
                        finally
                        {
                        TaskAutoUpdater.RunLockDelete(controller);
                        }
                    }
                }
            }
            catch (FormReadInfo.SettingsProgramsNo)
            {
                // Shown when any call in the try throws FormReadInfo.SettingsProgramsNo.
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
                // NeededFirstConfigRead from any call in the try ends here with the factory-read
                // notice.
                using (var dialog = new CenterWinDialog(this))
                    MessageBox.Show(_loc.GetString("NeedFactoryConfigRead5") + "\n" + _loc.GetString("NeedFactoryConfigRead6"), _loc.GetString("CAPTION_Info"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            catch (Exception ex)
            {

                // Any other failure is logged and shown with ControllerConfigWriteError.
                string message = _loc2.GetString("ControllerConfigWriteError") + "\r\n" + ex.Message;

                _logger.Error(ex, message);

                using (var dialog = new CenterWinDialog(this))
                    MessageBox.Show(message, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // Runs on every path, including the early returns for open fill forms and
                // cancelled dialogs.
                this.Cursor = Cursors.Default;
            }

            //Перезагустка таблички
            UpdateListBox();
        }
    }
}
