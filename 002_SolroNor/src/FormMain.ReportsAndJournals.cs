/*
 * Holds the main form's handlers for the report menus, the controller journals and the controller
 * settings, plus a check for newer software and firmware versions. Most controller actions read
 * selectFormListBox first and act only when it holds a controller. Actions that talk to a
 * controller are blocked when fill forms are open, when an updater form exists for that
 * controller, or when automatic reading runs (_isAutoRun). The version check downloads a small XML
 * file over FTP and parses it with ReadParamSiteFendevik into _site. It then updates the status
 * label on the UI thread, and AboutBox reads the same _site.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using SolroNor.Source.Utils;
using SolroNor;
using SolroNor.Properties;
using SolroNor.Source.Utils2.Function;
using BLToolkit.Data.Linq;
using SolroNor.Data;
using SolroNor.Source;
using SolroNor.Utils;
using SolroNor.Source.Utils2.Forms;
using SolroNor.Source.Utils;
using SolroNor.Source.Config.AutoUpdaterInsertion;
using NLog;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Xml.Linq;
using SolroNor.Source.Utils2.Communicator;
using SolroNor.Source.Utils2.Communicator;
using SolroNor.Controls.ListBox;
using SolroNor.Source.Utils2.Forms;
using FormUpdater = SolroNor.Source.Utils2.Forms.FormUpdater;
using SolroNor.FTP;
using SolroNor.Source;
using SolroNor.AutoReports;
using SolroNor.Source.Config;
using SolroNor.Controls;
using SolroNor.Source.Utils2;
using SolroNor.Config;
using SolroNor.Source.Config.AutoUpdaterInsertion;
using SolroNor.Source.Config;
using static SolroNor.Source.Config.Journals.TypeJournal;
using SolroNor.Source.Config.Journals;

namespace SolroNor
{
    public partial class FormMain : Form, IProgress
    {
        /// <summary>
        /// Removes grid rows whose controller is no longer in the given list, matching column 0 of
        /// each row against DbController.Description. It does nothing while the form is hidden, and
        /// any exception is swallowed, so a failed sync leaves the grid as it was at that point.
        /// </summary>
        private void DeleteControllerToDataGridView(List<DbController> controllers)
        {
            if (Visible)
            {
                try
                {
                    // A snapshot of the row names is taken first so that removing rows later does
                    // not disturb the matching pass.
                    List<SolroNor.Source.FormReadInfo.ControllerProz> controllerProz = new List<SolroNor.Source.FormReadInfo.ControllerProz>();

                    for (int i = 0; i < dataGridViewStateControllerAuto.Rows.Count; i++)
                    {
                        SolroNor.Source.FormReadInfo.ControllerProz controller_proz = new SolroNor.Source.FormReadInfo.ControllerProz(dataGridViewStateControllerAuto.Rows[i].Cells[0].Value.ToString());
                        controllerProz.Add(controller_proz);
                    }

                    // Marks each name that still has a controller. For example, rows A, B, C and
                    // descriptions A, C mark A and C and leave B unmarked.
                    for (int i = 0; i < controllerProz.Count; i++)
                    {
                        for (int j = 0; j < controllers.Count; j++)
                        {
                            if (controllerProz[i].NameController == controllers[j].Description)
                            {
                                controllerProz[i].IsUse = true;
                                break;
                            }
                        }
                    }

                    // Each unmarked name removes only the first grid row with that name, because
                    // of the break after RemoveAt.
                    for (int i = 0; i < controllerProz.Count; i++)
                    {
                        if (!controllerProz[i].IsUse)
                        {
                            for (int j = 0; j < dataGridViewStateControllerAuto.Rows.Count; j++)
                            {
                                if (controllerProz[i].NameController == dataGridViewStateControllerAuto.Rows[j].Cells[0].Value.ToString())
                                {
                                    dataGridViewStateControllerAuto.Rows.RemoveAt(j);
                                    break;
                                }
                            }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Repaints the whole form whenever the panel is resized.
        /// </summary>
        private void extendedPanel1_SizeChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        private void отчетПоПоступлениюТопливаToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            ReportManager.Instance.ShowReportTanks();
        }

        private void показанияУровнемеровToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ReportManager.Instance.ShowReportLevelMeters();
        }

        private void настройкаАвтоматическогоОтчетаXMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SettingsAutoReports settings = new SettingsAutoReports();
            settings.IdOrg = _IdOrg;
            settings.ShowDialog();
        }

        private void GraphicsLevelMetersToolStripMenuItemEventClick(object sender, EventArgs e)
        {
            ReportManager.Instance.ShowReportGraphicsLevelMeters();
        }

        /// <summary>
        /// Toggles the shared auto-report flag. A click while it is on turns it off and returns,
        /// and a click while it is off turns it on.
        /// </summary>
        private void toolStripButtonAutoReport_Click(object sender, EventArgs e)
        {
            if (ValueForThreadAutoReport.__startAutoReport)
            {
                ValueForThreadAutoReport.__startAutoReport = false;
                return;
            }
            
            ValueForThreadAutoReport.__startAutoReport = true;
        }

        private void MenuReportPouringsContr_Click(object sender, EventArgs e)
        {
            ReportManager.Instance.ShowReportPouringsControllers();
        }

        /// <summary>
        /// Deletes the file only if it exists, so a missing file is not an error.
        /// </summary>
        private void DeleteFilePOTXT(string file)
        {
            if(File.Exists(file))
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Fetches the version file, parses it into _site and shows any newer program or BS-02
        /// firmware version in the status label.
        /// </summary>
        private void CheckVersionFendevik()
        {
            string text = "";
            try
            {
                string con = Application.StartupPath + "\\data_software.txt";
                // The old copy is deleted before the download so that a stale file can never be
                // read as fresh data.
                DeleteFilePOTXT(con);
                FtpClient f = new FtpClient("updates.example", "anonymous", "");
                f.Download("data_software.txt", con);
                f.Close();
                text = File.ReadAllText(con);
                DeleteFilePOTXT(con);
            }
            catch { }

            _site = ReadParamSiteFendevik(text);

            try
            {
                // BeginInvoke runs the label and database work on the UI thread, because the
                // status label is a WinForms control.
                BeginInvoke(
                    new Action(() =>
                    { 
                        if(_site != null)
                        {
                            // The label is cleared first, so it shows only the messages added
                            // below.
                            toolStripStatusLabelUpdate1.Text = "";
                            if (_site.Version_PO != "")
                            {
                                // Version compares part by part, so a site value of 2.1.0 is newer
                                // than a running 2.0.5 and the update text is shown.
                                Version version = new Version(_site.Version_PO);
                                Version current_version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                                if(version > current_version)
                                {
                                    toolStripStatusLabelUpdate1.Text = _loc2.GetString("UpdateNewPO") + version.ToString() + ".  ";
                                }
                            }

                            if(_site.Version_Hardware != "")
                            {
                                Version version_hardware = new Version(_site.Version_Hardware);
                                List<DbController> controllers = new List<DbController>();
                                using(FendevikDB db = new FendevikDB())
                                {
                                    // Only controllers whose IsDeleted equals 1 are loaded, and
                                    // they are further limited to the current organization when
                                    // _IdOrg is not 0.
                                    var dbControllers = from c in db.Controllers where c.IsDeleted == 1 select c;
                                    if(_IdOrg != 0)
                                    {
                                        dbControllers = from c in dbControllers where c.IdOrganization == _IdOrg select c;
                                    }

                                    controllers = dbControllers.ToList();
                                }

                                for(int i = 0; i < controllers.Count; i++)
                                {
                                    // Only BS version 1 controllers with a non-zero
                                    // FirmwareVersion below 4294967295 are compared, and the
                                    // string form FirmwareVersionString is parsed for the
                                    // comparison.
                                    if(controllers[i].FirmwareVersion != 0 && Source.Utils2.Function.Controller.IsBS_ver1(controllers[i]) && controllers[i].FirmwareVersion < 4294967295)
                                    {
                                        Version version_controller = new Version(controllers[i].FirmwareVersionString);
                                        if (version_controller < version_hardware && ConvertUtils.GetTypeController(controllers[i].FirmwareVersion) == "BS-02")
                                        {
                                            // The hardware notice is appended after any program
                                            // notice. The break shows it once, even if several
                                            // controllers are behind.
                                            toolStripStatusLabelUpdate1.Text += _loc2.GetString("UpdateNewHardware") + version_hardware.ToString();
                                            break;
                                        }
                                    }
                                    
                                }
                            }

                        }
                    })
                );
            }
            catch (Exception ex)
            {
                _logger.Error("Ошибка при проверки версии программы " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the four version and file elements in a fixed order and stops at the first one
        /// that is missing. For example, a root with version_software and webfile_software but no
        /// version_hardware_BS_02 returns a site with only the program fields filled. Fields that
        /// are not reached keep whatever FendevikSite sets them to. Text that is not valid XML
        /// returns null instead of a site.
        /// </summary>
        public FendevikSite ReadParamSiteFendevik(string text)
        {
            try
            {
                FendevikSite site = new FendevikSite();
                XDocument xdoc = XDocument.Parse(text);
                IEnumerable<XElement> elements;
                            
                elements = from t in xdoc.Root.Elements("version_software")
                    select t;
                if(elements.Count() == 0)
                {
                    return site;
                }

                // Only the first element with a given name is used, and duplicates are ignored.
                site.Version_PO = elements.First().Value;

                elements = from t in xdoc.Root.Elements("webfile_software")
                           select t;

                if (elements.Count() == 0)
                {
                    return site;
                }

                site.Web_file_PO = elements.First().Value;

                elements = from t in xdoc.Root.Elements("version_hardware_BS_02")
                           select t;

                if (elements.Count() == 0)
                {
                    return site;
                }

                site.Version_Hardware = elements.First().Value;

                elements = from t in xdoc.Root.Elements("webfile_hardware_BS_02")
                           select t;

                if (elements.Count() == 0)
                {
                    return site;
                }

                site.Web_file_Hardware = elements.First().Value;

                return site;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Opens the message journal only when the selected list item is a controller.
        /// </summary>
        private void JournalAllMessageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (selectFormListBox != null)
            {
                if (selectFormListBox.IsController)
                {
                    OpenJournalAllMessage(selectFormListBox.Controller.Id);
                }
            }
        }

        /// <summary>
        /// Loads the controller by id and picks the journal form by protocol generation: BS version
        /// 1 controllers get JournalMessageAll, and all others get JournalMessageAll_v2. First
        /// throws when no row has that id, and nothing here catches that. Errors while showing
        /// either dialog are swallowed.
        /// </summary>
        private void OpenJournalAllMessage(long SelectIdController)
        {
            using (var db = new FendevikDB())
            {
                var query = db.Controllers.Where(c => c.Id == SelectIdController);
                var controller = query.First();

                if(!Source.Utils2.Function.Controller.IsBS_ver1(controller))
                {
                    JournalMessageAll_v2 journal = new JournalMessageAll_v2();
                    // Only the v2 journal is placed at the main form's location.
                    journal.Location = Location;
                    try
                    {
                        journal.Controller = controller;
                        journal.ShowDialog(this);
                    }
                    catch { };

                    return;
                }

                JournalMessageAll journal1 = new JournalMessageAll();
                try
                {
                    journal1.Controller = controller;
                    journal1.ShowDialog(this);
                }
                catch { };
            }
        }

        /// <summary>
        /// Shows the about box with the last parsed version data, which may be null if the check
        /// failed.
        /// </summary>
        private void toolStripStatusLabelUpdate1_Click(object sender, EventArgs e)
        {
            AboutBox form = new AboutBox();
            form.SiteFendevik = _site;
            form.ShowDialog();
        }

        /// <summary>
        /// Opens the configuration dialog for the selected controller and re-reads its data after a
        /// confirmed change. Each guard returns before any database or device work is done.
        /// </summary>
        private void ToolStripMenuItemInstallConfigurationControllerEventClick(object sender, EventArgs e)
        {
            if (_formFillControllers.Count > 0)
            {
                MessageBox.Show(_loc2.GetString("CloseFormFill"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (selectFormListBox != null)
            {
                if (selectFormListBox.IsController)
                {
                    long idRecord = selectFormListBox.Controller.Id;

                    // An open updater form for this controller means an update error is pending
                    // for it, so configuration writes are refused.
                    if (IsCheckErrorControllerUpdater(idRecord))
                    {
                        using (CenterWinDialog dlg = new CenterWinDialog(this))
                        {
                            System.Windows.Forms.MessageBox.Show(_loc.GetString("WriteControllerErrorUpdater"), _loc.GetString("CAPTION_Warning"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        }

                        return;
                    }

                    using (var db = new FendevikDB())
                    {
                        try
                        {
                            if (_isAutoRun)
                            {
                                // Thrown on purpose so that the dedicated catch below shows the
                                // stop-auto-survey warning.
                                throw new FendevikComunicator.WorkDoesNotStoped();
                            }

                            var query = db.Controllers.Where(c => c.Id == idRecord);
                            var controller = query.First();
                            // The ControllerInfo row must exist; First throws otherwise, and the
                            // general catch below reports that as an error.
                            var controllerInfo = db.ControllerInfo
                                .Where(c => c.IdController == controller.Id).First();
                            // при первом чтении значения нет
                            if (controller.FirstConfigRead == 1)
                            {
                                // закрепили блокировку обновления
                                TaskAutoUpdater.RunLockAdd(selectFormListBox.Controller.ControllerDb);
                                // The lock is added before the try so that the finally always
                                // releases exactly the lock taken here, even if a dialog throws.
                                try
                                {
                                // ждем когда обновление уже выполняется
                                TaskAutoUpdater.IsLockWait(selectFormListBox.Controller.ControllerDb, 800);

                                // BS version 1 controllers are configured through a data-link
                                // protocol built here from the link settings. Other controllers
                                // get the v2 form, which receives the controller itself.
                                if (Source.Utils2.Function.Controller.IsBS_ver1(controller))
                                {
                                    var avalibleLinks = (from links in db.LinkConfigs
                                                         where links.Id == controller.LinkTypeId
                                                         select links).First();

                                    SolroNor.Utils.DataLinkProtocol dataLinkProtocol = null;

                                    // The link record chosen by LinkTypeId decides the transport:
                                    // a serial port name, or a server name and port for TCP/IP.
                                    if (avalibleLinks.LinkType == (long)LinkTypes.LinkTypeSerial)
                                    {
                                        // com-порт
                                        dataLinkProtocol = new DatalinkProtocolSerial(avalibleLinks.ComPortName);
                                    }
                                    else
                                    {
                                        // tcp-ip
                                        dataLinkProtocol = new DatalinkProtocolTcpIp(new TcpIpHelper(
                                                DatalinkProtocolTcpIp.GetIpAddressParams(avalibleLinks.ServerName, Convert.ToInt32(avalibleLinks.ServerPort))));
                                        // The timeout error count and the three CPU ids are set
                                        // only for the TCP/IP link, and the serial link is left
                                        // with its own defaults.
                                        dataLinkProtocol.CountErrorTimeout = 5;
                                        dataLinkProtocol.IdCpu1 = Convert.ToUInt32(controller.IdCpu1);
                                        dataLinkProtocol.IdCpu2 = Convert.ToUInt32(controller.IdCpu2);
                                        dataLinkProtocol.IdCpu3 = Convert.ToUInt32(controller.IdCpu3);
                                    }

                                    SolroNor.Source.Config.FormInstallSettingsController formConfiguration = new SolroNor.Source.Config.FormInstallSettingsController();
                                    // The controller address is stored as a long in the database
                                    // and narrowed to int for the form.
                                    formConfiguration.Address = (int)(controller.Address);
                                    formConfiguration.ControllerInfo = controllerInfo;
                                    formConfiguration.dataLinkProtocol = dataLinkProtocol;

                                    formConfiguration.ShowDialog(this);

                                    if (formConfiguration.DialogResult == DialogResult.OK)
                                    {
                                        // Only an OK result triggers a re-read, so a cancelled
                                        // dialog leaves the shown data untouched.
                                        ReadControllerData(false, false);    
                                    }
                                }
                                else
                                {
                                    FormInstallSettingsController_v2 form = new FormInstallSettingsController_v2();
                                    form.Controller = controller;
                                    form.ControllerInfo = controllerInfo;

                                    form.ShowDialog(this);

                                    if(form.DialogResult == DialogResult.OK)
                                    {
                                        ReadControllerData(false, false);
                                    }
                                }
                                }
                                finally
                                {
                                    // отпускание блокировку обновления
                                    TaskAutoUpdater.RunLockDelete(selectFormListBox.Controller.ControllerDb);
                                }

                            }
                        }
                        catch (FendevikComunicator.WorkDoesNotStoped ex1)
                        {
                            using (CenterWinDialog dlg = new CenterWinDialog(this))
                            {
                                System.Windows.Forms.MessageBox.Show(_loc.GetString("StopAutoSurvey"), _loc.GetString("CAPTION_Warning"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            }
                            return;
                        }
                        catch (Exception ex)
                        {
                            // The same Russian error text is shown and logged for every failure in
                            // this action, including database lookups.
                            var message = "Ошибка при сбросе настроек контроллера.\r\n" + ex.Message;

                            _logger.Error(ex, message);

                            using (CenterWinDialog dlg = new CenterWinDialog(this))
                            {
                                System.Windows.Forms.MessageBox.Show(message, _loc.GetString("CAPTION_Error"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            }

                        }
                    }
                }
            }
        }

        private void сихронизацияЗаправокИПоказанийУровнемеровToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ReportManager.Instance.ShowReportSynchronizationFillings();
        }

        private void отпускГСМПоКонтроллерамбезГруппировкиToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ReportManager.Instance.ShowReportFillingsNoGroup();
        }

        /// <summary>
        /// Assigns the toolbar images from resources. The auto-report button always starts with its
        /// off image here.
        /// </summary>
        private void UpdateIcons()
        {
            toolStripButtonAddController.Image = Resources.Add_24x24;
            tsbProperties.Image = Resources.Edit_24x24;
            toolStripButtonDeleteController.Image = Resources.Delete_24x24;
            updateControllerList.Image = Resources.Refresh_24x24;
            tsbtnWriteConfig.Image = Resources.Write_24x24;
            tsbtnRead.Image = Resources.Read_24x24;
            tsbtnReadUpdate.Image = Resources.AllRead_24x24;
            tsddbReadAuto.Image = Resources.AutoRead_24x24;
            toolStripButton3.Image = Resources.Organizations_24x24;
            tsbUsers.Image = Resources.Users_24x24;
            tsbCars.Image = Resources.Cars_24x24;
            toolStripButtonTanks.Image = Resources.Tanks_24x24;
            tsbtnViewFillng.Image = Resources.Fillings_24x24;
            toolStripButtonFuelArrival.Image = Resources.FuelIntake_24x24;
            tlsBntReadLevelMeters.Image = Resources.LevelMeter_24x24;
            toolStripButtonSummator.Image = Resources.Summator_24x24;
            toolStripButtonFill.Image = Resources.Fuel_PK;
            toolStripButtonAutoReport.Image = Resources.AutoReport_off_24x24;
            toolStripButtonUserLimit.Image = Resources.limits_2;
        }

        private void MenuItemPreviewListActionUsers_Admin_Click(object sender, EventArgs e)
        {
            FormActionUsersForAdmin form = new FormActionUsersForAdmin();
            form.ShowDialog();
        }

        /// <summary>
        /// The file is chosen before the selection is checked, so with no controller selected the
        /// chosen file is silently ignored.
        /// </summary>
        private void ImportSettingsControllerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "xml|*.xml";
            dialog.Title = _loc.GetString("Open");
            dialog.Multiselect = false;

            if(dialog.ShowDialog() == DialogResult.OK)
            {
                if (selectFormListBox != null)
                {
                    if (selectFormListBox.IsController)
                    {
                        long idRecord = selectFormListBox.Controller.Id;

                        // Import is keyed by the controller's database id, not by its address.
                        SettingsControllerXML.ImportSettingController(dialog.FileName, idRecord);
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as import. The save dialog comes first, and the export runs only if a
        /// controller is selected.
        /// </summary>
        private void ExportSettingControllerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "xml|*.xml";
            dialog.Title = _loc.GetString("Save");

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                if (selectFormListBox != null)
                {
                    if (selectFormListBox.IsController)
                    {
                        long idRecord = selectFormListBox.Controller.Id;

                        SettingsControllerXML.ExportSettingController(dialog.FileName, idRecord);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the connection journal for the selected controller, the same journal the menu item
        /// below opens.
        /// </summary>
        private void viewGsmLog_Click_new(object sender, EventArgs e)
        {
            if (selectFormListBox != null)
            {
                if (selectFormListBox.IsController)
                {
                    var journal = new SolroNor.Source.Config.Journals.Journal(TypeJournal.TypesJournal.JournalConnect, selectFormListBox.Controller.Id);
                    journal.ShowDialog();
                }
            }
        }

        private void отпускГСМПоТСToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ReportManager.Instance.ShowReportFillingsByCars();
        }

        /// <summary>
        /// Asks for a factory reset using the configuration form's localized prompt. The result of
        /// ResetController is not used here.
        /// </summary>
        private void ResetSettingsStripMenuItemEventClick(object sender, EventArgs e)
        {
            ResetController(FormConfigController._loc.GetString("ResetFactorySettings"));
        }

        /// <summary>
        /// Marks the selected controller for a reset to default settings and returns true only when
        /// the flag was written. Only the admin user may do this; any other user gets a warning and
        /// false. The flag is written only for firmware newer than the value
        /// Versions.ReverseFirmwareVersion gives for 1, 17, 11, 0, and only after the user presses
        /// OK. Older firmware, a cancelled prompt or no selected controller all return false
        /// without a message.
        /// </summary>
        private bool ResetController(string Message)
        {
            var defaultSettings = false;

            if (CurrentUser == (long)Security.SecurityVariables.Admin)
            {
                try
                {
                    if (selectFormListBox != null)
                    {
                        if (selectFormListBox.IsController)
                        {
                            long idRecord = selectFormListBox.Controller.Id;

                            using (var db = new FendevikDB())
                            {
                                var query = db.Controllers.Where(c => c.Id == idRecord);
                                var controller = query.First();
                                if (controller.FirmwareVersion > Versions.ReverseFirmwareVersion(1, 17, 11, 0))
                                {
                                    if (MessageBox.Show(Message, FormConfigController._loc.GetString("CAPTION_Warning"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                                    {
                                        // Only the DefaultSettings field is changed and saved; the
                                        // device itself is not contacted here.
                                        controller.DefaultSettings = 1;
                                        db.Update(controller);
                                        defaultSettings = true;
                                    }
                                }
                            }
                        }
                    }
                    return (defaultSettings);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(LocStrings.Get2("ErrorResetSettingsController") + "\n" + ex.Message, LocStrings.Get("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return (false);
                }
            }
            else
            {
                MessageBox.Show(LocStrings.Get("ResetSvoyClubNoRules") + "\n", LocStrings.Get("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return (defaultSettings);
            }

        }

        /// <summary>
        /// Opens the test form for the selected controller, behind the same guards as the
        /// configuration action except the updater check.
        /// </summary>
        private void testToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_formFillControllers.Count > 0)
            {
                MessageBox.Show(_loc2.GetString("CloseFormFill"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (selectFormListBox != null)
            {
                if (selectFormListBox.IsController)
                {
                    long idRecord = selectFormListBox.Controller.Id;

                    using (var db = new FendevikDB())
                    {
                        try
                        {
                            if (_isAutoRun)
                            {
                                throw new FendevikComunicator.WorkDoesNotStoped();
                            }

                            var query = db.Controllers.Where(c => c.Id == idRecord);
                            var controller = query.First();
                            var controllerInfo = db.ControllerInfo
                                .Where(c => c.IdController == controller.Id).First();
                            // при первом чтении значения нет
                            if (controller.FirstConfigRead == 1)
                            {
                                // Only controllers that are not BS version 1 get the test form.
                                // For version 1 controllers nothing happens and no message is
                                // shown.
                                if (!Source.Utils2.Function.Controller.IsBS_ver1(controller))
                                {
                                    FormTest formTest = new FormTest();
                                    formTest.Controller = controller;
                                    // Show is non-modal, so the test form stays open while the
                                    // main form keeps running.
                                    formTest.Show(this);
                                }
                            }
                        }
                        catch (FendevikComunicator.WorkDoesNotStoped ex1)
                        {
                            using (CenterWinDialog dlg = new CenterWinDialog(this))
                            {
                                System.Windows.Forms.MessageBox.Show(_loc.GetString("StopAutoSurvey"), _loc.GetString("CAPTION_Warning"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            }
                            return;
                        }
                        catch (Exception ex)
                        {
                            var message = "Ошибка при сбросе настроек контроллера.\r\n" + ex.Message;

                            _logger.Error(ex, message);

                            using (CenterWinDialog dlg = new CenterWinDialog(this))
                            {
                                System.Windows.Forms.MessageBox.Show(message, _loc.GetString("CAPTION_Error"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when any open updater form belongs to the controller with this id.
        /// </summary>
        private bool IsCheckErrorControllerUpdater(long id)
        {
            if(_listFormUpdater.Count > 0)
            {
                for(int i = 0; i < _listFormUpdater.Count; i++)
                {
                    if(_listFormUpdater[i].Controller.Id == id)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when any updater form is open at all, regardless of its controller.
        /// </summary>
        private bool IsCheckErrorControllerUpdater()
        {   
            if (_listFormUpdater.Count > 0)
            {
                return true;
            }

            return false;
        }

        private void посмотретьЖурналСообщенийToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (selectFormListBox != null)
            {
                if (selectFormListBox.IsController)
                {
                    long idRecord = selectFormListBox.Controller.Id;
                    OpenJournalAllMessage(idRecord);
                }
            }
        }

        private void посмотретьЖурналGSMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (selectFormListBox != null)
            {
                if (selectFormListBox.IsController)
                {
                    long idRecord = selectFormListBox.Controller.Id;
                    SolroNor.Source.Config.Journals.Journal journal = new SolroNor.Source.Config.Journals.Journal(TypeJournal.TypesJournal.JournalConnect, idRecord);
                    journal.ShowDialog();
                }
            }
        }

        private void информацияОКонтроллереToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutController();
        }

        /// <summary>
        /// Stops all automatic work before asking for a new login: it leaves auto mode, cancels the
        /// read token, unchecks the auto-read button and turns off the auto-report flag. The order
        /// matters because EnterProgramm runs with the background work already told to stop.
        /// </summary>
        private void toolStripButtonLogon_Click(object sender, EventArgs e)
        {
            _isAuto = false;

            structRead.token.Cancel();
            tsddbReadAuto.Checked = false;
            ValueForThreadAutoReport.__startAutoReport = false;

            EnterProgramm();

            Update();
        }

        private void считатьДанныеToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The read handler is called with null sender and arguments, so it must not depend on
            // them.
            tsbtnRead_Click(null, null);
        }

        private void записатьДанныеToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteController();
        }
    }
}
