/*
 * Part of the main form that manages controllers. It switches admin menu and ribbon items by
 * access level, adds date records that controllers lack, sets each controller's connection-quality
 * icon in the list box, and adds or soft-deletes controllers. Adding goes through
 * FormAddController and the controller manager from DataAccessFactory, while the date check and
 * deletion each open their own FendevikDB context. Add and delete show a wait cursor and restore
 * it in finally. Errors go to message boxes or the notification manager, except the status update,
 * which only logs them.
 */
using SolroNor.Controls.ListBox;
using System.Windows.Forms;
using System;
using System.Linq;
using System.Diagnostics;
using SolroNor.Data;
using SolroNor.Source.Utils2.Communicator;
using BLToolkit.Data.Linq;
using SolroNor.Utils;
using SolroNor.Source.Config;
using SolroNor.Source.Config.StatusConnect;


namespace SolroNor
{
    public partial class FormMain : Form, IProgress
    {
        #region ==================  Функции управления сообщениями и событиями  ==================
        /// <summary>
        /// Делаем кнопки доступными в зависимости от уровня доступа пользователя
        /// </summary>
        /// <param name="type">2 - полный доступ, 3 - частичный доступ, иначе кнопки отключаются</param>
        private void EnableAdminControls(long type)
        {
            // Access level 2 turns every listed item on; any other value first turns the same
            // whole set off.
            if (type == 2)
            {
                ToolStripMenuItemCommunicationNewController.Enabled = true;
                ribbonButton4.Enabled = true;
                ribbonButton5.Enabled = true;
                ToolStripMenuItemWriteData.Enabled = true;
                ribbonButton29.Enabled = true;
                tsmiReadBeginInfo.Enabled = true;
                ribbonButton28.Enabled = true;
                ribbonButton18.Enabled = true;
                ribbonButton17.Enabled = true;
                toolStripMenuItem4.Enabled = true;
                toolStripButtonAddController.Enabled = true;
                toolStripButtonDeleteController.Enabled = true;
                // ribbonPanel21 and the admin action-list menu item use Visible rather than
                // Enabled, so below level 2 they are hidden, not greyed out.
                ribbonPanel21.Visible = true;
                MenuItemPreviewListActionUsers_Admin.Visible = true;
                ToolStripMenuItemInfoController.Enabled = true;
                ToolStripMenuItemControllerDeleteContextMenu.Enabled = true;
                ToolStripMenuItemShowControllersInTank.Enabled = true;
                ribbonPanel7.Enabled = true;
                ribbonPanel3.Enabled = true;
                ribbonPanel4.Enabled = true;
                ribbonButton24.Enabled = true;
            }
            else
            {
                ToolStripMenuItemCommunicationNewController.Enabled = false;
                ribbonButton4.Enabled = false;
                ribbonButton5.Enabled = false;
                ToolStripMenuItemWriteData.Enabled = false;
                ribbonButton29.Enabled = false;
                tsmiReadBeginInfo.Enabled = false;
                ribbonButton28.Enabled = false;
                ribbonButton18.Enabled = false;
                ribbonButton17.Enabled = false;
                toolStripMenuItem4.Enabled = false;
                toolStripButtonAddController.Enabled = false;
                toolStripButtonDeleteController.Enabled = false;
                // These two are hidden rather than disabled, and the level 3 block below does not
                // bring them back.
                ribbonPanel21.Visible = false;
                MenuItemPreviewListActionUsers_Admin.Visible = false;
                ToolStripMenuItemInfoController.Enabled = false;
                ToolStripMenuItemControllerDeleteContextMenu.Enabled = false;
                ToolStripMenuItemShowControllersInTank.Enabled = false;
                ribbonPanel7.Enabled = false;
                ribbonPanel3.Enabled = false;
                ribbonPanel4.Enabled = false;
                ribbonButton24.Enabled = false;
            }

            // Runs after the else branch has already cleared everything. For type 3, all items are
            // first disabled. Then ShowControllersInTank, ribbonButton5, WriteData, the three
            // ribbon panels and ribbonButton24 (seven items) are enabled again. Add, delete, info
            // and ribbonPanel21 stay off.
            if(type == 3)
            {
                ToolStripMenuItemShowControllersInTank.Enabled = true;
                ribbonButton5.Enabled = true;
                ToolStripMenuItemWriteData.Enabled = true;
                ribbonPanel7.Enabled = true;
                ribbonPanel3.Enabled = true;
                ribbonPanel4.Enabled = true;
                ribbonButton24.Enabled = true;
            }
        }

        /// <summary>
        /// Проверка на правильность конфигурации дат, если были записаны при возник. ошибок.
        /// </summary>
        private void CheckControllersDatesExist()
        {
            try
            {
                using (FendevikDB db = new FendevikDB())
                {
                    var sw = new Stopwatch();
                    sw.Start();
                    _logger.Info("Начало преобразования списка контроллеров.");
                    // Only controllers whose IsDeleted equals 1 are checked. ToList reads them all
                    // first, so the count queries and inserts below are not issued while that
                    // query is still being enumerated.
                    foreach (var controller in db.Controllers.Where(u => u.IsDeleted == 1).ToList())
                    {
                        // A controller with at least one ControllerDates row is left alone. One
                        // with none gets a single new row carrying only its Id, so running this
                        // again adds nothing for it.
                        if (db.ControllerDates.Where(u => u.IdController == controller.Id).Count() == 0)
                        {
                            _logger.Info("Преобразования дат для контроллера {0}", controller.Id);
                            var val = new ControllerDates();
                            val.IdController = controller.Id;
                            db.Insert(val);
                        }
                    }
                    sw.Stop();
                    _logger.Info("Преобразование списка контроллеров завершено.");
                }
            }
            catch (Exception ex)
            {
                // Any failed query or insert ends the pass at that controller and is shown through
                // the notification manager with the exception message appended.
                string msg = _loc2.GetString("ControllerListModificationErr") + "\r\n" + ex.Message;
                AppNotificationManager.Instance.ShowError(msg, ex, this);
            }
        }

        /// <summary>
        /// Показываем качество связи
        /// </summary>
        private void UpdateStatus()
        {
            try
            {
                if (StatusConnectController.connectList != null)
                {
                    // Copies the shared connection list so the loop works on a snapshot taken at
                    // this moment.
                    var listcon = StatusConnectController.connectList.ToList();

                    for (int i = 0; i < exListBox1.Items.Count; i++)
                    {
                        // Only controller rows get an icon; other items in the list box are
                        // skipped.
                        if (((exListBoxItem)exListBox1.Items[i]).IsController)
                        {
                            var con = listcon.Find(item => item.IdController == ((exListBoxItem)exListBox1.Items[i]).Controller.Id);

                            // With no entry for this controller Id, the icon comes from
                            // GetImageConnection called with the fixed value -95.
                            if (con == null)
                            {
                                ((exListBoxItem)exListBox1.Items[i]).Controller.StatusConnect = StatusImageConnection.GetImageConnection(-95);
                            }
                            else
                            {
                                // Version 1 controllers map their CSQ value directly. Any other
                                // version passes the whole connection record to SetImageVer2.
                                if (con.VersionController == 1)
                                {
                                    ((exListBoxItem)exListBox1.Items[i]).Controller.StatusConnect = StatusImageConnection.GetImageConnection(con.CSQ);
                                }
                                else
                                {
                                    var byMat = StatusImageConnection.SetImageVer2(con);
                                    ((exListBoxItem)exListBox1.Items[i]).Controller.StatusConnect = byMat;
                                }
                            }
                        }
                    }

                    // Repaints so the new icons show. When connectList is null, nothing is changed
                    // or repainted.
                    exListBox1.Refresh();
                }
            }
            catch(Exception e)
            {
                // Errors are only logged, with no dialog. Icons already set before the failure
                // keep their new values.
                _logger.Error("Ошибка при показе качества связи. " + e.Message + " ");
            }

        }
        /// <summary>
        /// Shows the add dialog with the address preset to 1. Returns the new controller's id, or
        /// -1 when the dialog is cancelled, the user declines the address warning, or adding
        /// throws.
        /// </summary>
        private long AddController()
        {
            long id_controller = -1;
            FormAddController fac = new FormAddController();
            fac.Address = 1;
            if (fac.ShowDialog(this) != DialogResult.OK) return -1;
            var crManager = DataAccessFactory.Instance.ControllerManager;
            try
            {
                Cursor = Cursors.WaitCursor;                                                          // задаем курсор ожидания
                // A true result adds the controller at once. On false, the user is told the
                // address already exists and must confirm, with No as the default button.
                if (crManager.CheckControllerExistance(fac.Address))
                {
                    id_controller = crManager.AddController(fac.Address, fac.ConnectionType);
                }
                else
                {
                    using (CenterWinDialog dialog = new CenterWinDialog(this))
                    {
                        if (MessageBox.Show(
                            String.Format(_loc.GetString("ControllerAddressExists1") + " {0} " + _loc.GetString("ControllerAddressExists2") + "\n" + _loc.GetString("DoContinue"), fac.Address),
                            _loc.GetString("CAPTION_Confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2
                            ) == DialogResult.Yes)
                        {
                            id_controller = crManager.AddController(fac.Address, fac.ConnectionType);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown, and id_controller is returned still holding -1.
                string msg = _loc2.GetString("ControllerAddError") + "\r\n" + ex.Message;
                _logger.Error(ex, msg);
                using (CenterWinDialog dialog = new CenterWinDialog(this))
                {
                    MessageBox.Show(msg, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;                                                        // возвращаем курсор
            }
            return id_controller;
        }
        /// <summary>
        /// Удаление выбранного контроллера.
        /// </summary>
        private void DeleteController()
        {
            // Does nothing when no list item is selected.
            if (selectFormListBox != null)
            {
                using (var db = new FendevikDB())
                {
                    try
                    {
                        Cursor = Cursors.WaitCursor;                                                         // задаем курсор ожидания
                        if (selectFormListBox.IsController)
                        {
                            using (CenterWinDialog dialog = new CenterWinDialog(this))
                            {
                                // Declining returns at once. The finally block still restores the
                                // cursor, but the UpdateListBox call below is skipped.
                                if (MessageBox.Show(_loc.GetString("DoDeleteController"), _loc.GetString("CAPTION_Confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                                    return;
                            }
                            // First throws when no row has this Id, which sends control to the
                            // catch below.
                            var controller = db.Controllers.Where(c => c.Id == selectFormListBox.Controller.Id).First();
                            // Soft delete: the row stays, IsDeleted becomes 0, and DateDelete
                            // stores the current local time as DateTime ticks, counted in
                            // 100-nanosecond units from DateTime.MinValue.
                            controller.IsDeleted = 0;
                            controller.DateDelete = DateTime.Now.Ticks;

                            // Communication rows for this controller are removed outright, before
                            // the controller update is written.
                            var dbcon = db.Communication.Where(c => c.IDController == selectFormListBox.Controller.Id).ToList();

                            if (dbcon != null && dbcon.Count != 0)
                            {
                                db.Delete(dbcon.AsEnumerable());
                            }

                            db.Update(controller);
                        }
                    }
                    catch (Exception ex)
                    {
                        // On failure the user sees the localized delete error with the exception
                        // message, and the error is logged.
                        db.RollbackTransaction();
                        string msg = _loc2.GetString("ControllerDeleteError") + "\r\n" + ex.Message;
                        _logger.Error(ex, msg);
                        using (CenterWinDialog dialog = new CenterWinDialog(this))
                        {
                            MessageBox.Show(msg, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    finally
                    {
                        this.Cursor = Cursors.Default;                                                       // возвращаем курсор
                    }
                }

                // Rebuilds the list after a successful delete, after an error, and when the
                // selection was not a controller.
                UpdateListBox();
            }
        }
        #endregion

    }

}
