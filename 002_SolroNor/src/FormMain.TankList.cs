/*
 * Manages the main form's list of tanks and the controllers linked to each tank, and handles the
 * menu and mouse actions on that list. SelectListBox keeps the selected row and its index in
 * shared fields, and the other handlers act on those fields. UpdateListBox rebuilds the whole list
 * from the database and then restores the selection by the saved index. Handlers that open a
 * controller dialog first take a per-controller lock through TaskAutoUpdater (RunLockAdd, then
 * IsLockWait) and release it with RunLockDelete once the dialog work ends. MonitoringSoftware
 * records which program version last ran on this computer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using SolroNor.Data;
using SolroNor.Source.Utils2.Communicator;
using SolroNor.Source.Utils2.Function;
using SolroNor.Source.Utils2.Structs;
using SolroNor.Utils;
using SolroNor;
using SolroNor.Controls.ListBox;
using SolroNor.Source;
using SolroNor.Source.Config;
using SolroNor.Source.Config.AutoUpdaterInsertion;
using SolroNor.Source.Config.StatusConnect;
using SolroNor.Source.Data;
using SolroNor.Source.Utils2.Forms;
using BLToolkit.Data.Linq;
using SolroNor.Source.Utils2.Protocol;

namespace SolroNor
{
    public partial class FormMain : Form, IProgress
    {
    #region Properties

        #endregion


    #region Methods


        
        #region Events

        /// <summary>
        ///     Функция выполняется при клике пункта меню ПРОПИСКА ИНТЕРФЕЙСНОГО КАЧЕСТВА --АВТОЗАПРАВКИ (100МС)----
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripMenuItemQualityInterface_Click(object sender, EventArgs e)
        {

            // Any open fill form blocks this action: a non-zero count of _formFillControllers
            // shows the CloseFormFill warning and returns before any lock is taken.
            if (_formFillControllers.Count > 0)
            {
                MessageBox.Show(_loc2.GetString("CloseFormFill"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Only a controller row acts here; no selection or a tank row does nothing and shows
            // no message.
            if (selectFormListBox != null)
            {
                if (selectFormListBox.IsController)
                {
                    long idRecord = selectFormListBox.Controller.Id;

                    // Lock on the controller's DB record is added first, then waited on with the
                    // argument 800; the matching RunLockDelete comes after the using block, and
                    // the catches inside absorb errors from the body so that release is reached.
                    TaskAutoUpdater.RunLockAdd(selectFormListBox.Controller.ControllerDb);

                    TaskAutoUpdater.IsLockWait(selectFormListBox.Controller.ControllerDb, 800);


                    using (FendevikDB db = new FendevikDB())
                    {
                        try
                        {

                            // With auto run active, WorkDoesNotStoped is thrown on purpose and
                            // caught below, which shows the StopAutoSurvey warning instead of
                            // opening the form.
                            if (_isAutoRun)
                                throw new FendevikComunicator.WorkDoesNotStoped();



                            IQueryable<DbController> queryController =
                                db.Controllers.Where(c => c.Id == idRecord);

                            // First() fails when no controller row has this id; that failure goes
                            // to the general catch, which logs it and shows an error box.
                            DbController controller = queryController.First();

                            // A ControllerInfo row for the controller must also exist, otherwise
                            // First() fails here and the error path runs instead of the form.
                            var cnInfo =
                                db.ControllerInfo.Where(c => c.IdController == controller.Id).
                                   First();

                            // The form opens only when FirstConfigRead equals 1 and the controller
                            // is not BS version 1; any other case ends silently.
                            if (controller.FirstConfigRead == 1 && !controller.IsBS_ver1())
                            {
                                // Show is modeless, so the handler goes on and the lock is
                                // released as soon as Show returns, while the form stays open.
                                FormQualityInterface form = new FormQualityInterface(controller);
                                form.Show(this);

                            }

                        }
                        catch (FendevikComunicator.WorkDoesNotStoped wex)
                        {
                            using (CenterWinDialog dialogCenter = new CenterWinDialog(this))
                            {
                                MessageBox.Show(_loc.GetString("StopAutoSurvey"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Message joins a fixed text with the exception message; the same text
                            // is logged and shown.
                            string message = "Ошибка при сбросе настроек контроллера." + "\r\n" + ex.Message;

                            _logger.Error(ex, message);

                            using (CenterWinDialog dialogCenter = new CenterWinDialog(this))
                            {
                                MessageBox.Show(message, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }


                    // Releases the lock taken by RunLockAdd above.
                    TaskAutoUpdater.RunLockDelete(selectFormListBox.Controller.ControllerDb);

                }
            }
        }

        /// <summary>
        /// Вызывается при клике по кнопку добавить резервуар
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param> 
        private void AddTankEventClick(object sender, EventArgs e)
        {
            // Dialogs and inserts run inside one try; any failure is logged and shown, and finally
            // always restores the cursor.
            try
            {
                using (FendevikDB db = new FendevikDB())
                {
                    //Показываем диалог выбора тип резервуара
                    CountSection countSection = new CountSection();
                    // Canceling the section-count dialog skips everything and falls through to the
                    // list refresh at the end.
                    if (countSection.ShowDialog() == DialogResult.OK)
                    {
                        //Сам диалог создания резервуара
                        FormTankConfig confDialog = new FormTankConfig();
                        //Описываем резервуар
                        DbTanks tank = new DbTanks();
                        // With organizations in use, the new tank belongs to the current
                        // organization.
                        if (DataManager.Instance.UseOrg)
                            tank.IdOrganization = DataManager.Instance.CurrentOrg.Id;
                        confDialog.Tank = tank;
                        // Sections are created to match the count, with IndexOfSection from 0: for
                        // example, 3 sections give Section1..Section3 with indexes 0, 1 and 2,
                        // while Section4 stays null; counts above 4 still create only four.
                        confDialog.Tank.SectionCount = countSection.CountSections;
                        confDialog.Section1 = new DbTankSections();
                        confDialog.Section1.IndexOfSection = 0;
                        if (countSection.CountSections >= 2)
                        {
                            confDialog.Section2 = new DbTankSections();
                            confDialog.Section2.IndexOfSection = 1;
                        }
                        if (countSection.CountSections >= 3)
                        {
                            confDialog.Section3 = new DbTankSections();
                            confDialog.Section3.IndexOfSection = 2;
                        }
                        if (countSection.CountSections >= 4)
                        {
                            confDialog.Section4 = new DbTankSections();
                            confDialog.Section4.IndexOfSection = 3;
                        }

                        //Если нажата ОК
                        if (confDialog.ShowDialog(this) != DialogResult.OK) return;
                        //Идет смена курсора на крутилку
                        Cursor = Cursors.WaitCursor;
                        // Takes the tank back from the dialog, which holds the values the user
                        // edited.
                        tank = confDialog.Tank;
                        //При нажатии ОК добавляем имя резервуара
                        db.Insert(tank);
                        // Writes a user-action log entry built from the localized TankInsert
                        // template and the tank description.
                        FendevikDbLogActionUser.Insert(string.Format(_locAction.GetString("TankInsert"), tank.Description));
                        // The insert here yields no id, so the new row is read back by
                        // description, organization and section count, with the highest Id first;
                        // if several tanks match, the newest one is the row just inserted.
                        DbTanks insertTank = (from c in db.Tanks
                                              where tank.Description == c.Description && tank.IdOrganization == c.IdOrganization &&
                                              tank.SectionCount == c.SectionCount && tank.IsDeleted == 1
                                              orderby c.Id descending
                                              select c).First();

                        // Each existing section gets the new tank's Id before its insert; null
                        // sections are not written.
                        confDialog.Section1.IdTank = insertTank.Id;

                        db.Insert(confDialog.Section1);
                        if (confDialog.Section2 != null)
                        {
                            confDialog.Section2.IdTank = insertTank.Id;
                            db.Insert(confDialog.Section2);
                        }
                        if (confDialog.Section3 != null)
                        {
                            confDialog.Section3.IdTank = insertTank.Id;
                            db.Insert(confDialog.Section3);
                        }
                        if (confDialog.Section4 != null)
                        {
                            confDialog.Section4.IdTank = insertTank.Id;
                            db.Insert(confDialog.Section4);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Localized TankAddError text plus the exception message, logged and then shown to
                // the user.
                string message = _loc2.GetString("TankAddError") + "\r\n" + ex.Message;

                _logger.Error(ex, message);

                using (CenterWinDialog dialogCenter = new CenterWinDialog(this))
                {
                    MessageBox.Show(message,
                        _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            // Reached after success, after an error, or after canceling the count dialog;
            // canceling the config dialog returns from inside the try and skips this refresh.
            UpdateListBox();
        }


        private void UpdateListBox()
        {
            // The flag stays false while the list is rebuilt and is set true at the end, even
            // after a failure, since the catch swallows every error.
            _isDrawLicense = false;

            try
            {

                System.Diagnostics.Stopwatch swUpdateLisBox = new Stopwatch();
                swUpdateLisBox.Start();

                // Copies the shared connection list once so the whole rebuild uses one consistent
                // set.
                List<StatusConnectList> connectList = StatusConnectController.connectList.ToList();
                // The list is cleared before loading, so an error partway leaves only the rows
                // added up to that point.
                exListBox1.Items.Clear();
                using (FendevikDB db = new FendevikDB())
                {
                    // Only tanks with IsDeleted equal to 1 are listed; DeleteTankEventClick sets 0
                    // to remove a tank from this list.
                    List<DbTanks> tanks =
                        db.Tanks.Where(c => c.IsDeleted == 1).OrderBy(c => c.Id).ToList();

                    // Users without VisibleAllControllers see only tanks of organization _IdOrg.
                    if (DataManager.Instance.UseOrg && DataManager.Instance.CurrentUser.VisibleAllControllers == 0)
                        tanks = tanks.Where(c => c.IdOrganization == _IdOrg).ToList();




                    List<ControllersView> controllers = DataManager.Instance.GetControllersViewList(false, connectList);

                    // All tank-controller links are loaded once and filtered in memory for each
                    // tank.
                    List<FendevikDbCommunication> communications = db.Communication.OrderBy(c => c.IDTank).
                        ThenBy(c => c.IDController).ToList();


                    // Each tank row is followed by its controller rows only while its Visible is
                    // 1; a double click toggles Visible, which folds or unfolds the tank.
                    for (int i = 0; i < tanks.Count; i++)
                    {

                        //Создаем объект резервура
                        exListBoxItem itemTank = new exListBoxItem(false, null, tanks[i], true);

                        //Добавляем его в список
                        exListBox1.Items.Add(itemTank);
                        //Если резервуар отображается выводим и его контроллер
                        if (tanks[i].Visible == 1)
                        {

                            if (tanks[i].Visible == 1)
                            {

                                //Достаем ID контроллера и соответвие его резервуару
                                var comms = communications.Where(c => c.IDTank == tanks[i].Id).ToList();

                                // An error while building one tank's controller rows skips that
                                // tank's remaining controllers, and the loop goes on with the next
                                // tank.
                                try
                                {
                                    for (int j = 0; j < comms.Count; j++)
                                    {
                                        //Получаем контроллер из списока контроллеров
                                        List<ControllersView> controller = controllers.Where(c => c.Id == comms[j].IDController).ToList();

                                        // Links to a controller that is not in the view list add
                                        // no row.
                                        if (controller != null && controller.Count > 0)
                                        {
                                            // The shared TaskAutoUpdater.connection1 is passed to
                                            // GetStatus, whose two statuses set the controller's
                                            // auto-update text.
                                            var cn = TaskAutoUpdater.connection1;


                                            (StatusAutoUpdating status, StatusController status1) = GetStatus(controller[0].ControllerDb.Id, cn);


                                            controller[0].AutoUpdaterGenericText(status, status1);

                                            //Формируем новый элемент для ListBox
                                            exListBoxItem item1 = new exListBoxItem(true, controller[0], null, true);

                                            // With a non-empty connection list, a controller
                                            // missing from it gets the image for the value -95;
                                            // version 1 gets the image chosen by CSQ; other
                                            // versions get SetImageVer2 for the whole entry. With
                                            // an empty list, neither image nor StatusLic is set.
                                            if (connectList != null && connectList.Count > 0)
                                            {
                                                var controllerConnect = connectList.Where(c => c.IdController == item1.Controller.Id).ToList();

                                                if (controllerConnect == null || controllerConnect.Count == 0)
                                                {
                                                    item1.Controller.StatusConnect = StatusImageConnection.GetImageConnection(-95);
                                                }
                                                else
                                                {
                                                    item1.Controller.StatusLic = controllerConnect[0];

                                                    if (controllerConnect[0].VersionController == 1)
                                                        item1.Controller.StatusConnect =
                                                            StatusImageConnection.GetImageConnection(controllerConnect[0].CSQ);
                                                    else
                                                    {
                                                        Bitmap image = StatusImageConnection.SetImageVer2(controllerConnect[0]);
                                                        item1.Controller.StatusConnect = image;
                                                    }
                                                }

                                            }

                                            //Добавляем его в список под резервуаром
                                            exListBox1.Items.Add(item1);
                                        }
                                    }
                                }
                                catch(Exception ex)
                                {
                                }
                            }
                        }
                    }
                    swUpdateLisBox.Stop();
                }

                // Restores selection by position, not by item, so after rows shift a different row
                // can be selected; setting it raises SelectedIndexChanged, which refreshes the
                // shared selection fields, and an index past the new count throws into the catch
                // below.
                exListBox1.SelectedIndex = selectFormListBoxIndex;
            }
            catch
            {
            }


            _isDrawLicense = true;

        }


        /// <summary>
        /// Only the left button acts: a tank row flips Visible between 1 and 0, saves it and
        /// rebuilds the list; a controller row opens its configuration.
        /// </summary>
        private void exListBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {


            try
            {
                //Левая кнопка мыши
                if (e.Button == MouseButtons.Left)
                {
                    //Если выделен элемент
                    if (selectFormListBox != null)
                    {
                        //Если резервуар
                        if (!selectFormListBox.IsController)
                        {
                            //Меняем видимость
                            selectFormListBox.Tank.Visible = (selectFormListBox.Tank.Visible == 0) ? 1 : 0;
                            using (FendevikDB db = new FendevikDB())
                            {
                                //Обновляем запись в БД
                                db.Update(selectFormListBox.Tank);
                            }
                            UpdateListBox();
                        }
                        //Если контроллер, то выводим конфигурацию контроллера на экран
                        else
                        {
                            ConfigController();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Вызывается при клике удаления резервуара в контекстном меню
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteTankEventClick(object sender, EventArgs e)
        {
            try
            {
                // With no selection the cast yields null and the access below throws; the empty
                // catch hides this and the list is still refreshed.
                DbTanks tank = ((exListBoxItem)exListBox1.SelectedItem).Tank;

                using (FendevikDB db = new FendevikDB())
                {
                    if (MessageBox.Show(_loc.GetString("IsDeleteTank"), _loc.GetString("Question"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        // Deletion is soft: IsDeleted becomes 0 and DateDelete gets the current
                        // ticks, so the row stays in the table but UpdateListBox no longer shows
                        // it; sections and links are not touched here.
                        tank.IsDeleted = 0;
                        tank.DateDelete = DateTime.Now.Ticks;
                        db.Update(tank);
                    }
                }
            }
            catch
            {
            }
            UpdateListBox();
        }

        /// <summary>
        /// Функция вызывается при смене выделения элмента на спике резервуаров
        /// </summary>
        private void SelectListBox()
        {
            // The item and index saved here are read by the other handlers and by UpdateListBox
            // when it restores the selection.
            selectFormListBox = (exListBoxItem)(exListBox1.SelectedItem);
            selectFormListBoxIndex = exListBox1.SelectedIndex;

            if (selectFormListBox != null)
            {
                // Tank rows get the tank context menu and controller rows get the controller one;
                // with no selection the current menu stays.
                if (!selectFormListBox.IsController)
                {
                    exListBox1.ContextMenuStrip = contextMenuStrip1;
                }
                else
                {
                    exListBox1.ContextMenuStrip = contextMenuStripDataGrid;
                }
            }

            // Forces a redraw so the list repaints for the new selection.
            exListBox1.Invalidate();


        }

        /// <summary>
        /// Вызывается при смене выбранного элемента на списке резервуаров
        /// </summary>
        private void exListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectListBox();
        }

        /// <summary>
        /// Вызывается при клике на связи существующего контроллер
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripMenuItemCommunicationExistControllerEventClick(object sender, EventArgs e)
        {

            try
            {
                if (selectFormListBox != null)
                {
                    if (!selectFormListBox.IsController)
                    {
                        using (FendevikDB db = new FendevikDB())
                        {
                            //Идет создание диалога по созданию существующей связки
                            ExistControllerForTank dialog = new ExistControllerForTank(selectFormListBox.Tank);
                            // The list is rebuilt only when the dialog ends with OK.
                            if (dialog.ShowDialog() == DialogResult.OK)
                            {
                                UpdateListBox();
                            }
                        }

                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Вызывается при редактировании конфигурации секций резервуара
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripMenuItemShowControllersInTankEventClick(object sender, EventArgs e)
        {
            if (selectFormListBox != null)
            {
                if (!selectFormListBox.IsController)
                {
                    using (FendevikDB db = new FendevikDB())
                    {
                        // Sections are ordered by IndexOfSection, so sections[0] is index 0; at
                        // least one section row must exist for the tank.
                        List<DbTankSections> sections = (from c in db.TankSections
                                                         where c.IdTank == selectFormListBox.Tank.Id
                                                         orderby c.IndexOfSection
                                                         select c).ToList();

                        FormTankConfig confDialog = new FormTankConfig();
                        confDialog.Tank = selectFormListBox.Tank;
                        confDialog.Section1 = sections[0];
                        if (sections.Count >= 2)
                        {
                            confDialog.Section2 = sections[1];
                        }
                        if (sections.Count >= 3)
                        {
                            confDialog.Section3 = sections[2];
                        }
                        if (sections.Count >= 4)
                        {
                            confDialog.Section4 = sections[3];
                        }
                        //Если нажата ОК
                        if (confDialog.ShowDialog(this) != DialogResult.OK) return;

                        // Tank and sections are saved only after OK; slots beyond the section
                        // count stay null and are skipped.
                        db.Update(confDialog.Tank);
                        db.Update(confDialog.Section1);
                        if (confDialog.Section2 != null)
                        {
                            db.Update(confDialog.Section2);
                        }
                        if (confDialog.Section3 != null)
                        {
                            db.Update(confDialog.Section3);
                        }
                        if (confDialog.Section4 != null)
                        {
                            db.Update(confDialog.Section4);
                        }
                        UpdateListBox();
                    }

                }
            }

        }

        /// <summary>
        /// Вызывается при клике создания нового контроллера
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripMenuItemCommunicationNewControllerEventClick(object sender, EventArgs e)
        {
            if (selectFormListBox != null)
            {
                if (!selectFormListBox.IsController)
                {
                    using (FendevikDB db = new FendevikDB())
                    {
                        // AddController returns the new controller id or -1; with -1 no link row
                        // is written, but the list is still rebuilt.
                        long idInsertController = AddController();

                        FendevikDbCommunication insert = new FendevikDbCommunication();

                        insert.IDController = idInsertController;
                        insert.IDTank = selectFormListBox.Tank.Id;

                        // A new link starts with every section sleeve set to 0.
                        insert.Section1_Sleeve = 0;
                        insert.Section2_Sleeve = 0;
                        insert.Section3_Sleeve = 0;
                        insert.Section4_Sleeve = 0;

                        if (idInsertController != -1)
                            db.Insert(insert);
                        UpdateListBox();
                    }
                }
            }
        }

        private void ToolStripMenuItemControllerDeleteContextMenu_Click(object sender, EventArgs e)
        {
            // Runs the main delete-controller handler with null sender and args.
            ToolStripMenuItemDeleteController_Click(null, null);
        }

        private void ReportLevelMeters(object sender, EventArgs e)
        {
            ReportManager.Instance.ShowReportLevelMetersFillings();
        }

        private void ToolStripMenuItemChangePassword_v2EventClick(object sender, EventArgs e)
        {
            using (CenterWinDialog centerWinDialog = new CenterWinDialog(this))
            {
                if (selectFormListBox != null)
                {
                    if (selectFormListBox.IsController)
                    {
                        // This check runs before the lock is taken, so the early return needs no
                        // RunLockDelete.
                        if (_formFillControllers.Count > 0)
                        {
                            MessageBox.Show(_loc2.GetString("CloseFormFill"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        long idRecord = selectFormListBox.Controller.Id;

                        TaskAutoUpdater.RunLockAdd(selectFormListBox.Controller.ControllerDb);

                        TaskAutoUpdater.IsLockWait(selectFormListBox.Controller.ControllerDb,800);

                        using (FendevikDB db = new FendevikDB())
                        {
                            try
                            {

                                // Same lock and auto-run check as the quality-interface handler,
                                // but the password dialog also excludes BS version 2 and is shown
                                // modally.
                                if (_isAutoRun)
                                    throw new FendevikComunicator.WorkDoesNotStoped();



                                IQueryable<DbController> queryController =
                                    db.Controllers.Where(c => c.Id == idRecord);

                                DbController controller = queryController.First();

                                // A missing ControllerInfo row makes First() fail, which leads to
                                // the logged error box.
                                var cnInfo =
                                    db.ControllerInfo
                                        .Where(c => c.IdController == controller.Id)
                                        .First();


                                if (controller.FirstConfigRead == 1 &&
                                    !controller.IsBS_ver1() &&
                                    !controller.IsBS_ver2())
                                {

                                    ChangePassword_v2 changePassword = new ChangePassword_v2();

                                    changePassword.Controller = controller;
                                    changePassword.ShowDialog(this);
                                }
                            }
                            catch (FendevikComunicator.WorkDoesNotStoped wex)
                            {
                                MessageBox.Show(_loc.GetString("StopAutoSurvey"), _loc.GetString("CAPTION_Warning"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            catch (Exception ex)
                            {
                                string message = "Ошибка при сбросе настроек контроллера." + "\r\n" + ex.Message;

                                _logger.Error(ex, message);

                                MessageBox.Show(message,
                                    _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }

                        // Runs after the using block; errors inside it are caught, so the lock is
                        // released.
                        TaskAutoUpdater.RunLockDelete(selectFormListBox.Controller.ControllerDb);
                    }
                }
            }
        }

        private void ribbonButton70_Click(object sender, EventArgs e)
        {
            if (selectFormListBox != null)
            {
                if (selectFormListBox.IsController)
                {
                    using (FendevikDB db = new FendevikDB())
                    {

                        // The controller is read before the lock is taken; the try/finally below
                        // releases the lock even if the dialog throws.
                        DbController controller = (from c in db.Controllers
                                                   where c.Id == Convert.ToInt64(selectFormListBox.Controller.Id)
                                                   select c).First();


                        TaskAutoUpdater.RunLockAdd(selectFormListBox.Controller.ControllerDb);
                        try
                        {
                        TaskAutoUpdater.IsLockWait(selectFormListBox.Controller.ControllerDb,800);

                        // The dialog opens only for the exact firmware string "BS-02/2 GOST", and
                        // it is modal, so the lock is held while it is open.
                        if (controller.FirmwareVersionBSString == "BS-02/2 GOST")
                        {
                            DigitalFendevikGost form = new DigitalFendevikGost(controller);
                            form.ShowDialog();
                        }
                        }
                        finally
                        {
                        TaskAutoUpdater.RunLockDelete(selectFormListBox.Controller.ControllerDb);
                        }

                    }
                }
            }
        }

        private void ribbonButton71_Click(object sender, EventArgs e)
        {
            // Opens the version monitoring dialog modally.
            MonitoringVersionSoftware monitoringVersionSoftware = new MonitoringVersionSoftware();
            monitoringVersionSoftware.ShowDialog();
        }

        private void MonitoringSoftware()
        {

            // The key is the host name plus every address joined with "; " after each one; for
            // example, two addresses a and b give "a; b; ".
            var name_copm = Dns.GetHostName();
            var host = Dns.GetHostByName(name_copm);
            var ips = host.AddressList;
            string ip_address = "";
            for (int i = 0; i < ips.Length; i++)
            {
                ip_address += ips[i].ToString() + "; ";
            }

            using (FendevikDB db = new FendevikDB())
            {
                try
                {
                    // If a row for this computer exists, its end-run time and program version are
                    // updated.
                    var pc_name_version =
                        db.MonitoringRunSoftware
                        .Where(c => c.IpAddress == ip_address && c.NameComputer == name_copm).First();

                    pc_name_version.DateTimeEndRun = DateTime.Now.Ticks;
                    // The version comes from the running assembly.
                    pc_name_version.VersionSoftware = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    db.Update(pc_name_version);

                }
                catch (Exception)
                {
                    // Any failure above, including First() finding no row, leads to inserting a
                    // new record with the same fields.
                    var insert_computerSoft = new ComputerSoftwareVersionRun();

                    insert_computerSoft.NameComputer = name_copm;
                    insert_computerSoft.IpAddress = ip_address;
                    insert_computerSoft.DateTimeEndRun = DateTime.Now.Ticks;
                    insert_computerSoft.VersionSoftware = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                    db.Insert(insert_computerSoft);
                }
            }
        }

        private void ribbonButton73EventClick(object sender, EventArgs e)
        {
            ReportManager.Instance.ShowReportLimitsUsers();
        }

        private void buttonMenuDBEventClick(object sender, EventArgs e)
        {
            // The help page is opened through the shell; under Mono the address is passed to
            // xdg-open instead.
            ProcessStartInfo sInfo = new ProcessStartInfo("https://vendor.example/help/office_manual");
            // Mono 6 не отдаёт ссылку браузеру сам (Win32Exception "Cannot find the specified file"): под Mono её открывает xdg-open.
            if (Type.GetType("Mono.Runtime") != null)
                sInfo = new ProcessStartInfo("xdg-open", sInfo.FileName);
            Process.Start(sInfo);
        }

        #endregion
    #endregion
    }
}
