/*
 * Dialog that edits the automatic-report settings for the id in IdOrg. For each of six report
 * kinds it holds an on/off checkbox, a time of day and a chosen export configuration, plus an
 * output folder and a two-way version choice. On Load it binds each config combo to the lists from
 * AutoReportConfigDAManager. It then restores the version, selected configs, times, folder and
 * finally the checkboxes from Properties.Settings.Default, in that order because each checkbox
 * change is validated against the folder and the combo. Selecting entry 0 of a combo opens the XML
 * export editor for a new configuration, the edit and delete buttons act on the selected config,
 * and clicking a combo reloads its list. OK writes everything back to the settings, checks the
 * folder and raises the shared start flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using SolroNor.Source.Data;
using SolroNor.AutoReports.ModelsConfig;
using static Fendevik.Reports.DataAccessManager;
using SolroNor.XMLExport;
using static Fendevik.Reports.ReportCfgForm;
using SolroNor;
using SolroNor.Data;
using SolroNor.Data.Remoting;
using NLog;
using NLog.Targets;

namespace SolroNor.AutoReports
{
    /// <summary>
    /// Every config combo relies on index 0 being the new-configuration entry: the selection
    /// handlers, edit and delete buttons, SaveIdConfigs and CheckSettingsReport all treat index 0
    /// as "no saved config chosen".
    /// </summary>
    internal class SettingsAutoReports : Form
    {
        /// <summary>
        /// Must be set before the form is shown, because the Load handler queries every config list
        /// with it and each export manager is created for it.
        /// </summary>
        public long IdOrg;

        /// <summary>
        /// Container that owns the BindingSources and the tooltip created in InitializeComponent;
        /// Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox checkBoxAutoTC;
        private System.Windows.Forms.CheckBox checkBoxAutoOrg;
        private System.Windows.Forms.CheckBox checkBoxAutoPrice;
        private System.Windows.Forms.CheckBox checkBoxAutoSumOrg;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox checkBoxAutoUser;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dateTimePickerAutoUser;
        private System.Windows.Forms.DateTimePicker dateTimePickerAutoTC;
        private System.Windows.Forms.DateTimePicker dateTimePickerAutoOrg;
        private System.Windows.Forms.DateTimePicker dateTimePickerAutoSumOrg;
        private System.Windows.Forms.DateTimePicker dateTimePickerAutoPrice;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxAutoUser;
        private System.Windows.Forms.ComboBox comboBoxAutoTC;
        private System.Windows.Forms.ComboBox comboBoxAutoOrg;
        private System.Windows.Forms.ComboBox comboBoxAutoSumOrg;
        private System.Windows.Forms.ComboBox comboBoxAutoPrice;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Label labelPathFolder;
        private System.Windows.Forms.Button SelectFolder;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Button butDeletingConfigUser;
        private System.Windows.Forms.Button butEditingConfigUsers;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Button butDeletingConfigCars;
        private System.Windows.Forms.Button butEditConfigCars;
        private System.Windows.Forms.Button butDeletingConfigOrg;
        private System.Windows.Forms.Button butEditConfigOrg;
        private System.Windows.Forms.Button butDeletingConfigSumOrg;
        private System.Windows.Forms.Button butEditConfigSumOrg;
        private System.Windows.Forms.Button butDeletingConfigTransaction;
        private System.Windows.Forms.Button butEditConfigTransaction;
        private System.Windows.Forms.ToolTip toolTipEdit;
        private System.Windows.Forms.BindingSource bsConfigsUser;
        private System.Windows.Forms.BindingSource bsConfigsCars;
        private System.Windows.Forms.BindingSource bsConfigsOrgs;
        private System.Windows.Forms.BindingSource bsConfigsSumOrgs;
        private System.Windows.Forms.BindingSource bsTransactions;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox comboBoxVersionTypeAutoReport;
        private System.Windows.Forms.CheckBox checkBoxAutoFuelSupply;
        private System.Windows.Forms.DateTimePicker dateTimePickerAutoFuelSupply;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.Button butDeletingConfigFuelSupply;
        private System.Windows.Forms.Button butEditConfigFuelSupply;
        private System.Windows.Forms.ComboBox comboBoxAutoFuelSupply;
        private System.Windows.Forms.BindingSource bsConfigFuelSupply;

        /// <summary>
        /// The six Check* flags are what SaveCheckAutoReport writes. They are set only by the
        /// CheckedChanged handlers through CheckSettingsReport and are never read back from the
        /// checkboxes, so a box that failed validation is saved as off.
        /// </summary>
        private bool CheckUser { get; set; }

        private bool CheckCars { get; set; }

        private bool CheckOrg { get; set; }

        private bool CheckSumOrg { get; set; }

        private bool CheckPrice { get; set; }

        private bool CheckFuelSupply { get; set; }

        /// <summary>
        /// Set only when a folder is picked in this session; butOK_Click saves the folder setting
        /// only in that case and otherwise falls back to the label text.
        /// </summary>
        private string Path { get; set; }

        /// <summary>
        /// One data-access manager for the form's lifetime, shared by list loading, id lookups by
        /// text and deletes.
        /// </summary>
        private AutoReportConfigDAManager configDAManager = new AutoReportConfigDAManager();
        /// <summary>
        /// Receives the failures from list loading and rebinding, which are logged instead of
        /// shown.
        /// </summary>
        private NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// True while config lists are being bound; the SelectedIndexChanged handlers then do not
        /// open the new-configuration export.
        /// </summary>
        private bool reloadingLists;

        /// <summary>
        /// Only builds the controls; data and settings are loaded in SettingsAutoReports_Load, so
        /// IdOrg can be assigned between construction and showing.
        /// </summary>
        public SettingsAutoReports()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Binds all six config BindingSources from the database lists for IdOrg, with a shared
        /// default list as the fallback. It runs under reloadingLists, so the selection changes
        /// made by binding do not open an export editor.
        /// </summary>
        private void AddDefaultSettingsCb()
        {
            // Fallback list used only when every one of the six queries returns null.
            var defaultItem = this.configDAManager.GetDefaultItem();

            List<FendevikDbConfigAutoReport> configUser = new List<FendevikDbConfigAutoReport>();
            List<FendevikDbConfigAutoReport> configCars = new List<FendevikDbConfigAutoReport>();
            List<FendevikDbConfigAutoReport> configOrgs = new List<FendevikDbConfigAutoReport>();
            List<FendevikDbConfigAutoReport> configSumOrgs = new List<FendevikDbConfigAutoReport>();
            List<FendevikDbConfigAutoReport> configTransactions = new List<FendevikDbConfigAutoReport>();
            List<FendevikDbConfigAutoReport> configFuelSupply = new List<FendevikDbConfigAutoReport>();

            configUser = this.configDAManager.GetConfigAutoReportUser(this.IdOrg);
            configCars = this.configDAManager.GetConfigAutoReportCars(this.IdOrg);
            configOrgs = this.configDAManager.GetConfigAutoReportOrgs(this.IdOrg);
            configSumOrgs = this.configDAManager.GetConfigAutoReportSumOrgs(this.IdOrg);
            configTransactions = this.configDAManager.GetConfigAutoReportTransactions(this.IdOrg);
            configFuelSupply = this.configDAManager.GetConfigAutoReportFuelSupply(this.IdOrg);

            // The non-short-circuit & still compares all six lists; the defaults are bound only
            // when every list is null.
            if (configUser == null & configCars == null & configOrgs == null & configSumOrgs == null & configTransactions == null & configFuelSupply == null)
            {
                bsConfigsUser.DataSource = new BindingList<FendevikDbConfigAutoReport>(defaultItem);
                bsConfigsCars.DataSource = new BindingList<FendevikDbConfigAutoReport>(defaultItem);
                bsConfigsOrgs.DataSource = new BindingList<FendevikDbConfigAutoReport>(defaultItem);
                bsConfigsSumOrgs.DataSource = new BindingList<FendevikDbConfigAutoReport>(defaultItem);
                bsTransactions.DataSource = new BindingList<FendevikDbConfigAutoReport>(defaultItem);
                bsConfigFuelSupply.DataSource = new BindingList<FendevikDbConfigAutoReport>(defaultItem);
            }
            // Building a BindingList from a null list throws, so only the lists before the first
            // null one are bound, and the rest keep their earlier source. When all six are null,
            // nothing here is bound and the defaults set above stay in place.
            try
            {
                bsConfigsUser.DataSource = new BindingList<FendevikDbConfigAutoReport>(configUser);
                bsConfigsCars.DataSource = new BindingList<FendevikDbConfigAutoReport>(configCars);
                bsConfigsOrgs.DataSource = new BindingList<FendevikDbConfigAutoReport>(configOrgs);
                bsConfigsSumOrgs.DataSource = new BindingList<FendevikDbConfigAutoReport>(configSumOrgs);
                bsTransactions.DataSource = new BindingList<FendevikDbConfigAutoReport>(configTransactions);
                bsConfigFuelSupply.DataSource = new BindingList<FendevikDbConfigAutoReport>(configFuelSupply);

            }
            catch (Exception ex)
            {
                string msg = string.Format("Неверная таблица auto_report_config", ex.Message);
                _logger.Error(ex, msg);
            }

        }

        /// <summary>
        /// Shows the saved folder in labelPathFolder. CheckSettingsReport tests that label, and
        /// butOK_Click checks it when no folder was picked in this session.
        /// </summary>
        private void LoadPath()
        {
            if (Properties.Settings.Default.PathAutoReports != null | Properties.Settings.Default.PathAutoReports != string.Empty | Properties.Settings.Default.PathAutoReports != "")
            {
                labelPathFolder.Text = Properties.Settings.Default.PathAutoReports;
            }
        }

        /// <summary>
        /// Must run last in the Load sequence. Each assignment that changes a box raises
        /// CheckedChanged, so the Check* flags are recomputed through CheckSettingsReport rather
        /// than copied. A saved "on" with no folder or with entry 0 selected shows an error and
        /// turns the box off; assigning false to an unchecked box raises no event, and the flag
        /// stays false.
        /// </summary>
        private void LoadSettingsCheckBox()
        {
            checkBoxAutoUser.Checked = Properties.Settings.Default.AutoReportUser;
            checkBoxAutoTC.Checked = Properties.Settings.Default.AutoReportCars;
            checkBoxAutoOrg.Checked = Properties.Settings.Default.AutoReportOrg;
            checkBoxAutoSumOrg.Checked = Properties.Settings.Default.AutoReportSumOrg;
            checkBoxAutoPrice.Checked = Properties.Settings.Default.AutoReportPrice;
            checkBoxAutoFuelSupply.Checked = Properties.Settings.Default.AutoReportFuelSupply;
        }

        /// <summary>
        /// Saved periods are seconds since midnight; CalculationTime turns each into today's date
        /// at that time, and the pickers show only the time part.
        /// </summary>
        private void LoadSettingsDateTime()
        {
            dateTimePickerAutoUser.Value = this.CalculationTime(Properties.Settings.Default.PeriodAutoReportUser);
            dateTimePickerAutoTC.Value = this.CalculationTime(Properties.Settings.Default.PeriodAutoReportCars);
            dateTimePickerAutoOrg.Value = this.CalculationTime(Properties.Settings.Default.PeriodAutoReportOrg);
            dateTimePickerAutoSumOrg.Value = this.CalculationTime(Properties.Settings.Default.PeriodAutoReportOrgSum);
            dateTimePickerAutoPrice.Value = this.CalculationTime(Properties.Settings.Default.PeriodAutoReportTransaction);
            dateTimePickerAutoFuelSupply.Value = this.CalculationTime(Properties.Settings.Default.PeriodAutoReportFuelSupply);
        }

        /// <summary>
        /// Only 0 and 1 are applied, matching the two resource items of the version combo. Any
        /// other saved value leaves the combo unselected, and SaveTypeVersion then blocks OK until
        /// the user chooses one.
        /// </summary>
        private void LoadTypeVersion()
        {
            if (Properties.Settings.Default.VersionTypeAutoReport >= 0 && Properties.Settings.Default.VersionTypeAutoReport <= 1)
            {
                this.comboBoxVersionTypeAutoReport.SelectedIndex = Convert.ToInt32(Properties.Settings.Default.VersionTypeAutoReport);
            }
        }

        /// <summary>
        /// Returns false after an error box when no version is selected, which makes butOK_Click
        /// stop before saving anything. The value is only assigned here; the Save calls that follow
        /// in butOK_Click write it to disk.
        /// </summary>
        private bool SaveTypeVersion()
        {
            if (this.comboBoxVersionTypeAutoReport.SelectedIndex == -1)
            {
                MessageBox.Show(FormMain._loc2.GetString("ErrorTypeVersionAutoReport"), FormMain._loc.GetString("CAPTION_Error"),
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            Properties.Settings.Default.VersionTypeAutoReport = this.comboBoxVersionTypeAutoReport.SelectedIndex;
            return true;
        }

        /// <summary>
        /// For each kind, turns the saved config id into its display text with SelectConfigText and
        /// selects the first combo item whose text starts with it. FindString matches prefixes
        /// regardless of case and returns -1 when nothing matches. Any exception falls back to
        /// index 0. This runs with reloadingLists false, so a change that lands on index 0 opens
        /// the new-configuration export.
        /// </summary>
        private void LoadIdsConfig()
        {
            try
            {
                this.comboBoxAutoUser.SelectedIndex = comboBoxAutoUser.FindString(this.configDAManager.SelectConfigText(Properties.Settings.Default.AutoReportIdConfigUser));
            }
            catch (Exception)
            {
                this.comboBoxAutoUser.SelectedIndex = 0;
            }

            try
            {
                this.comboBoxAutoTC.SelectedIndex = comboBoxAutoTC.FindString(this.configDAManager.SelectConfigText(Properties.Settings.Default.AutoReportIdConfigCars));
            }
            catch (Exception)
            {
                this.comboBoxAutoTC.SelectedIndex = 0;
            }

            try
            {
                this.comboBoxAutoOrg.SelectedIndex = comboBoxAutoOrg.FindString(this.configDAManager.SelectConfigText(Properties.Settings.Default.AutoReportIdConfigOrg));
            }
            catch (Exception)
            {
                this.comboBoxAutoOrg.SelectedIndex = 0;
            }

            try
            {
                this.comboBoxAutoSumOrg.SelectedIndex = comboBoxAutoSumOrg.FindString(this.configDAManager.SelectConfigText(Properties.Settings.Default.AutoReportIdConfigSumOrg));
            }
            catch (Exception)
            {
                this.comboBoxAutoSumOrg.SelectedIndex = 0;
            }

            try
            {
                this.comboBoxAutoPrice.SelectedIndex = comboBoxAutoPrice.FindString(this.configDAManager.SelectConfigText(Properties.Settings.Default.AutoReportIdConfigPrice));
            }
            catch (Exception)
            {
                this.comboBoxAutoPrice.SelectedIndex = 0;
            }

            try
            {
                this.comboBoxAutoFuelSupply.SelectedIndex = comboBoxAutoFuelSupply.FindString(this.configDAManager.SelectConfigText(Properties.Settings.Default.AutoReportIdConfigFuelSupply));
            }
            catch (Exception)
            {
                this.comboBoxAutoFuelSupply.SelectedIndex = 0;
            }

        }

        /// <summary>
        /// Splits seconds since midnight into hours, minutes and seconds. For example, 45296 gives
        /// 45296 / 3600 = 12 hours, (45296 - 43200) / 60 = 34 minutes and 2096 - 2040 = 56 seconds,
        /// that is 12:34:56 today.
        /// </summary>
        private DateTime CalculationTime(int SettingsPeriod)
        {
            int ihour = SettingsPeriod / 3600;
            int iMinut = (SettingsPeriod - ihour * 3600) / 60;
            int iSec = SettingsPeriod - ihour * 3600 - iMinut * 60;
            // The input must lie in 0 to 86399; 86400 or more gives hour 24 or more, and a
            // negative value gives negative seconds, and in both cases the DateTime constructor
            // throws.
            return new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, ihour, iMinut, iSec);
        }

        /// <summary>
        /// Selecting entry 0 opens the user-report export editor in new-configuration mode, unless
        /// the list is being rebound. The other five SelectedIndexChanged handlers follow the same
        /// pattern with their own export method.
        /// </summary>
        private void comboBoxAutoUser_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.comboBoxAutoUser.SelectedIndex == 0 && !this.reloadingLists)
            {
                GetXmlExportManager().ExportByUser(ConfigTarget.AutoReport, (long)TypeAutoConfig.NewConfig, TypeAutoConfig.ConfigUser);
            }
        }

        /// <summary>
        /// Creates a new export manager on each call, built from the shared connection string, the
        /// default DBTypes value and IdOrg.
        /// </summary>
        public XmlExportManager GetXmlExportManager()
        {
            return new XmlExportManager(DataBaseManager.ConnectionString, default(DBTypes), IdOrg);
        }

        /// <summary>
        /// All six delete buttons use this helper: it loads the record for the id with
        /// GetConfigUser and passes it to DeletedConfig. The bound list is not touched here.
        /// </summary>
        private void delConfig(long ID)
        {
            configDAManager.DeletedConfig(configDAManager.GetConfigUser(ID));
        }

        /// <summary>
        /// Rebinds a config list and selects again the config that was selected before, when it is
        /// still in the list. With the new-configuration entry selected, the rebinding still opens
        /// the new-configuration export.
        /// </summary>
        private void RebindConfigs(ComboBox comb, BindingSource bs, List<FendevikDbConfigAutoReport> configs)
        {
            // Index 0 (new-configuration entry) or -1 gives null, so nothing is re-selected
            // afterwards and reloadingLists stays false during the rebinding.
            long? selectedId = comb.SelectedIndex > 0 ? (long?)((FendevikDbConfigAutoReport)bs[comb.SelectedIndex]).Id : null;
            this.reloadingLists = selectedId != null;
            try
            {
                bs.DataSource = new BindingList<FendevikDbConfigAutoReport>(configs);
                // Starts at 1 to skip the new-configuration entry. If the old id is no longer in
                // the list, the selection stays where the rebinding left it.
                for (int i = 1; i < bs.Count; i++)
                {
                    if (((FendevikDbConfigAutoReport)bs[i]).Id == selectedId)
                    {
                        comb.SelectedIndex = i;
                        break;
                    }
                }
            }
            finally
            {
                // Cleared in finally so that an exception from the rebinding cannot leave the
                // selection handlers suppressed.
                this.reloadingLists = false;
            }
        }

        /// <summary>
        /// Reloads the list on every click, so configs created, edited or deleted in the export
        /// editor appear without reopening the dialog. Replacing DataSource rebuilds the items; the
        /// selected config is kept when it is still in the list.
        /// </summary>
        private void comboBoxAutoUser_Click(object sender, EventArgs e)
        {
            try
            {
                List<FendevikDbConfigAutoReport> configUser = new List<FendevikDbConfigAutoReport>();
                configUser = this.configDAManager.GetConfigAutoReportUser(this.IdOrg);

                RebindConfigs(comboBoxAutoUser, bsConfigsUser, configUser);
            }
            catch (Exception ex)
            {
                // Data-access and binding failures are only logged, so the dialog stays usable
                // with whatever list is currently bound.
                string msg = string.Format("Неверная таблица auto_report_config", ex.Message);
                _logger.Error(ex, msg);
            }

        }

        /// <summary>
        /// Each CheckedChanged handler stores the validated state for its own report kind, pairing
        /// the checkbox with the combo of the same row.
        /// </summary>
        private void checkBoxAutoUser_CheckedChanged(object sender, EventArgs e)
        {
            CheckUser = CheckSettingsReport(comboBoxAutoUser, checkBoxAutoUser);
        }

        private void checkBoxAutoTC_CheckedChanged(object sender, EventArgs e)
        {
            CheckCars = CheckSettingsReport(comboBoxAutoTC, checkBoxAutoTC);
        }

        private void checkBoxAutoOrg_CheckedChanged(object sender, EventArgs e)
        {
            CheckOrg = CheckSettingsReport(comboBoxAutoOrg, checkBoxAutoOrg);
        }

        private void checkBoxAutoSumOrg_CheckedChanged(object sender, EventArgs e)
        {
            CheckSumOrg = CheckSettingsReport(comboBoxAutoSumOrg, checkBoxAutoSumOrg);
        }

        private void checkBoxAutoPrice_CheckedChanged(object sender, EventArgs e)
        {
            CheckPrice = CheckSettingsReport(comboBoxAutoPrice, checkBoxAutoPrice);
        }

        private void checkBoxAutoFuelSupply_CheckedChanged(object sender, EventArgs e)
        {
            CheckFuelSupply = CheckSettingsReport(comboBoxAutoFuelSupply, checkBoxAutoFuelSupply);
        }

        /// <summary>
        /// Returns true only when a folder is shown, the combo is not on entry 0 and the box is
        /// checked. Turning the box off inside this method raises CheckedChanged again, and that
        /// nested call returns false. The result is captured only when the box changes, so later
        /// changes to the combo or the folder do not update the flag.
        /// </summary>
        private bool CheckSettingsReport(ComboBox comb, CheckBox checkb)
        {
            // The non-short-circuit | and & evaluate every operand; the folder rule is checked
            // before the config rule, so a missing folder is reported first.
            if ((labelPathFolder.Text == "" | labelPathFolder.Text == null) & checkb.Checked)
            {
                MessageBox.Show("Выберите папку для отчетов", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                checkb.Checked = false;
                return false;

            }
            else
            {
                if (comb.SelectedIndex != 0)
                {
                    try
                    {
                        if (checkb.Checked)
                        {
                            return true;
                        }
                        return false;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
                else
                {
                    if (checkb.Checked)
                    {
                        MessageBox.Show("Конфигурация не выбрана", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        checkb.Checked = false;
                        return false;
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// Resolves the selected config's id from its display text with type code 1, the same code
        /// SaveIdConfigs uses for this list, and opens that config in the export editor.
        /// </summary>
        private void butEditingConfigUsers_Click(object sender, EventArgs e)
        {
            if (comboBoxAutoUser.SelectedIndex != 0)
            {
                GetXmlExportManager().ExportByUser(ConfigTarget.AutoReport, configDAManager.SelectConfig(comboBoxAutoUser.Text, 1), TypeAutoConfig.ConfigUser);
            }
        }

        /// <summary>
        /// Deletes by the Id of the bound item at the selected index. The combo keeps showing the
        /// entry until its next Click reloads the list.
        /// </summary>
        private void butDeletingConfigUser_Click(object sender, EventArgs e)
        {
            if (comboBoxAutoUser.SelectedIndex != 0)
            {
                delConfig(((FendevikDbConfigAutoReport)(bsConfigsUser[comboBoxAutoUser.SelectedIndex])).Id);
            }
        }

        /// <summary>
        /// reloadingLists covers only the initial binding, so the automatic selection made when
        /// each DataSource is set does not open an export editor.
        /// </summary>
        private void SettingsAutoReports_Load(object sender, EventArgs e)
        {
            this.reloadingLists = true;
            try
            {
                AddDefaultSettingsCb();
            }
            finally
            {
                this.reloadingLists = false;
            }
            // The path label and the combo selections must be in place before
            // LoadSettingsCheckBox, because its CheckedChanged events validate against both.
            LoadTypeVersion();
            LoadIdsConfig();
            LoadSettingsDateTime();
            LoadPath();
            LoadSettingsCheckBox();
        }

        /// <summary>
        /// Inverse of CalculationTime: only the time of day is kept. For example, a picker showing
        /// 12:34:56 stores 12*3600 + 34*60 + 56 = 45296.
        /// </summary>
        private void SaveTimeAutoReport()
        {
            DateTime Timer = dateTimePickerAutoUser.Value;
            Properties.Settings.Default.PeriodAutoReportUser = Timer.Hour * 3600 + Timer.Minute * 60 + Timer.Second;

            Timer = dateTimePickerAutoTC.Value;
            Properties.Settings.Default.PeriodAutoReportCars = Timer.Hour * 3600 + Timer.Minute * 60 + Timer.Second;

            Timer = dateTimePickerAutoOrg.Value;
            Properties.Settings.Default.PeriodAutoReportOrg = Timer.Hour * 3600 + Timer.Minute * 60 + Timer.Second;

            Timer = dateTimePickerAutoSumOrg.Value;
            Properties.Settings.Default.PeriodAutoReportOrgSum = Timer.Hour * 3600 + Timer.Minute * 60 + Timer.Second;

            Timer = dateTimePickerAutoPrice.Value;
            Properties.Settings.Default.PeriodAutoReportTransaction = Timer.Hour * 3600 + Timer.Minute * 60 + Timer.Second;

            Timer = dateTimePickerAutoFuelSupply.Value;
            Properties.Settings.Default.PeriodAutoReportFuelSupply = Timer.Hour * 3600 + Timer.Minute * 60 + Timer.Second;
            // Save persists every pending value in Settings.Default, including those assigned
            // earlier in butOK_Click.
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Its Save also writes VersionTypeAutoReport, which SaveTypeVersion has just assigned
        /// without saving.
        /// </summary>
        private void SaveCheckAutoReport()
        {
            Properties.Settings.Default.AutoReportUser = this.CheckUser;
            Properties.Settings.Default.AutoReportCars = this.CheckCars;
            Properties.Settings.Default.AutoReportOrg = this.CheckOrg;
            Properties.Settings.Default.AutoReportSumOrg = this.CheckSumOrg;
            Properties.Settings.Default.AutoReportPrice = this.CheckPrice;
            Properties.Settings.Default.AutoReportFuelSupply = this.CheckFuelSupply;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Combos left on entry 0 keep their previously saved id. Each chosen id is looked up again
        /// by display text plus the list's type code 1 to 6, the same codes the edit buttons use,
        /// and is narrowed to int for the setting.
        /// </summary>
        private void SaveIdConfigs()
        {
            if (comboBoxAutoUser.SelectedIndex != 0)
            {
                Properties.Settings.Default.AutoReportIdConfigUser = (int)configDAManager.SelectConfig(comboBoxAutoUser.Text, 1);
                Properties.Settings.Default.Save();
            }

            if (comboBoxAutoTC.SelectedIndex != 0)
            {
                Properties.Settings.Default.AutoReportIdConfigCars = (int)configDAManager.SelectConfig(comboBoxAutoTC.Text, 2);
                Properties.Settings.Default.Save();
            }

            if (comboBoxAutoOrg.SelectedIndex != 0)
            {
                Properties.Settings.Default.AutoReportIdConfigOrg = (int)configDAManager.SelectConfig(comboBoxAutoOrg.Text, 3);
                Properties.Settings.Default.Save();
            }

            if (comboBoxAutoSumOrg.SelectedIndex != 0)
            {
                Properties.Settings.Default.AutoReportIdConfigSumOrg = (int)configDAManager.SelectConfig(comboBoxAutoSumOrg.Text, 4);
                Properties.Settings.Default.Save();
            }

            if (comboBoxAutoPrice.SelectedIndex != 0)
            {
                Properties.Settings.Default.AutoReportIdConfigPrice = (int)configDAManager.SelectConfig(comboBoxAutoPrice.Text, 5);
                Properties.Settings.Default.Save();
            }

            if (comboBoxAutoFuelSupply.SelectedIndex != 0)
            {
                Properties.Settings.Default.AutoReportIdConfigFuelSupply = (int)configDAManager.SelectConfig(comboBoxAutoFuelSupply.Text, 6);
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Same reload-and-reselect pattern as comboBoxAutoUser_Click, for the list behind
        /// comboBoxAutoTC.
        /// </summary>
        private void comboBoxAutoTC_Click(object sender, EventArgs e)
        {
            try
            {
                List<FendevikDbConfigAutoReport> configCars = new List<FendevikDbConfigAutoReport>();
                configCars = this.configDAManager.GetConfigAutoReportCars(this.IdOrg);

                RebindConfigs(comboBoxAutoTC, bsConfigsCars, configCars);
            }
            catch (Exception ex)
            {
                string msg = string.Format("Неверная таблица auto_report_config", ex.Message);
                _logger.Error(ex, msg);
            }

        }

        private void comboBoxAutoTC_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxAutoTC.SelectedIndex == 0 && !this.reloadingLists)
            {
                GetXmlExportManager().ExportByCar(ConfigTarget.AutoReport, (long)TypeAutoConfig.NewConfig, TypeAutoConfig.ConfigCar);
            }

        }

        /// <summary>
        /// Looks up the id with code 2, matching the lookup for this list in SaveIdConfigs.
        /// </summary>
        private void butEditConfigCars_Click(object sender, EventArgs e)
        {
            if (comboBoxAutoTC.SelectedIndex != 0)
            {
                GetXmlExportManager().ExportByCar(ConfigTarget.AutoReport, configDAManager.SelectConfig(comboBoxAutoTC.Text, 2), 2);
            }
        }

        private void butDeletingConfigCars_Click_1(object sender, EventArgs e)
        {
            if (comboBoxAutoTC.SelectedIndex != 0)
            {
                delConfig(((FendevikDbConfigAutoReport)(bsConfigsCars[comboBoxAutoTC.SelectedIndex])).Id);
            }
        }

        /// <summary>
        /// Same reload-and-reselect pattern, for the list behind comboBoxAutoOrg.
        /// </summary>
        private void comboBoxAutoOrg_Click(object sender, EventArgs e)
        {
            try
            {
                List<FendevikDbConfigAutoReport> configOrgs = new List<FendevikDbConfigAutoReport>();
                configOrgs = this.configDAManager.GetConfigAutoReportOrgs(this.IdOrg);

                RebindConfigs(comboBoxAutoOrg, bsConfigsOrgs, configOrgs);
            }
            catch (Exception ex)
            {
                string msg = string.Format("Неверная таблица auto_report_config", ex.Message);
                _logger.Error(ex, msg);
            }

        }

        private void comboBoxAutoOrg_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxAutoOrg.SelectedIndex == 0 && !this.reloadingLists)
            {
                GetXmlExportManager().ExportByOrg(ConfigTarget.AutoReport, (long)TypeAutoConfig.NewConfig, TypeAutoConfig.ConfigOrs);
            }
        }

        private void butEditConfigOrg_Click(object sender, EventArgs e)
        {
            if (comboBoxAutoOrg.SelectedIndex != 0)
            {
                // Looks up the id with code 3, as SaveIdConfigs does for this list.
                GetXmlExportManager().ExportByOrg(ConfigTarget.AutoReport, configDAManager.SelectConfig(comboBoxAutoOrg.Text, 3), TypeAutoConfig.ConfigOrs);
            }
        }

        private void butDeletingConfigOrg_Click(object sender, EventArgs e)
        {
            if (comboBoxAutoOrg.SelectedIndex != 0)
            {
                delConfig(((FendevikDbConfigAutoReport)(bsConfigsOrgs[comboBoxAutoOrg.SelectedIndex])).Id);
            }
        }

        /// <summary>
        /// Same reload-and-reselect pattern, for the list behind comboBoxAutoSumOrg.
        /// </summary>
        private void comboBoxAutoSumOrg_Click(object sender, EventArgs e)
        {
            try
            {
                List<FendevikDbConfigAutoReport> configSumOrgs = new List<FendevikDbConfigAutoReport>();
                configSumOrgs = this.configDAManager.GetConfigAutoReportSumOrgs(this.IdOrg);

                RebindConfigs(comboBoxAutoSumOrg, bsConfigsSumOrgs, configSumOrgs);
            }
            catch (Exception ex)
            {
                string msg = string.Format("Неверная таблица auto_report_config", ex.Message);
                _logger.Error(ex, msg);
            }
        }

        private void comboBoxAutoSumOrg_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxAutoSumOrg.SelectedIndex == 0 && !this.reloadingLists)
            {
                GetXmlExportManager().ExportByOrgSumXml(ConfigTarget.AutoReport, (long)TypeAutoConfig.NewConfig, TypeAutoConfig.ConfigSumOrg);
            }
        }

        private void butEditConfigSumOrg_Click(object sender, EventArgs e)
        {
            if (comboBoxAutoSumOrg.SelectedIndex != 0)
            {
                // Looks up the id with code 4, as SaveIdConfigs does for this list.
                GetXmlExportManager().ExportByOrgSumXml(ConfigTarget.AutoReport, configDAManager.SelectConfig(comboBoxAutoSumOrg.Text, 4), TypeAutoConfig.ConfigSumOrg);
            }
        }

        private void butDeletingConfigSumOrg_Click(object sender, EventArgs e)
        {
            if (comboBoxAutoSumOrg.SelectedIndex != 0)
            {
                delConfig(((FendevikDbConfigAutoReport)(bsConfigsSumOrgs[comboBoxAutoSumOrg.SelectedIndex])).Id);
            }
        }

        /// <summary>
        /// Same reload-and-reselect pattern, for the list behind comboBoxAutoPrice, which is bound
        /// to bsTransactions.
        /// </summary>
        private void comboBoxAutoPrice_Click(object sender, EventArgs e)
        {
            try
            {
                List<FendevikDbConfigAutoReport> configTransactions = new List<FendevikDbConfigAutoReport>();
                configTransactions = this.configDAManager.GetConfigAutoReportTransactions(this.IdOrg);

                RebindConfigs(comboBoxAutoPrice, bsTransactions, configTransactions);
            }
            catch (Exception ex)
            {
                string msg = string.Format("Неверная таблица auto_report_config", ex.Message);
                _logger.Error(ex, msg);
            }

        }

        private void comboBoxAutoPrice_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxAutoPrice.SelectedIndex == 0 && !this.reloadingLists)
            {
                GetXmlExportManager().ExportByAccountTransaction(ConfigTarget.AutoReport, (long)TypeAutoConfig.NewConfig, TypeAutoConfig.ConfigTransaction);
            }
        }

        private void butEditConfigTransaction_Click(object sender, EventArgs e)
        {
            if (comboBoxAutoPrice.SelectedIndex != 0)
            {
                // Looks up the id with code 5, as SaveIdConfigs does for this list.
                GetXmlExportManager().ExportByAccountTransaction(ConfigTarget.AutoReport, configDAManager.SelectConfig(comboBoxAutoPrice.Text, 5), TypeAutoConfig.ConfigTransaction);
            }
        }

        private void butDeletingConfigTransaction_Click(object sender, EventArgs e)
        {
            if (comboBoxAutoPrice.SelectedIndex != 0)
            {
                delConfig(((FendevikDbConfigAutoReport)(bsTransactions[comboBoxAutoPrice.SelectedIndex])).Id);
            }
        }

        /// <summary>
        /// Cancelling the folder dialog leaves both the label and Path unchanged. A picked folder
        /// is shown at once and remembered in Path, but it is saved only by butOK_Click.
        /// </summary>
        private void SelectFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();

            DialogResult dialogRes = dialog.ShowDialog();
            if (dialogRes == DialogResult.OK)
            {
                this.labelPathFolder.Text = dialog.SelectedPath;
                this.Path = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// Saves in a fixed order: the version first, as a gate, then the flags, times and config
        /// ids, then the folder check. Only when all of these succeed does it raise the start flag
        /// and close.
        /// </summary>
        private void butOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (!SaveTypeVersion())
                {
                    return;
                }

                SaveCheckAutoReport();
                SaveTimeAutoReport();
                SaveIdConfigs();
                // The non-short-circuit & evaluates both comparisons; a folder picked in this
                // session is checked and then saved as PathAutoReports.
                if (this.Path != null & this.Path != "")
                {
                    var pt = new DirectoryInfo(this.Path);
                    // GetDirectories is called only to prove that the folder exists and can be
                    // listed. A missing folder throws, which is caught below after the other
                    // settings were already saved.
                    DirectoryInfo[] subFolders = pt.GetDirectories();
                    Properties.Settings.Default.PathAutoReports = this.Path;
                    Properties.Settings.Default.Save();
                }
                else
                {
                    // No folder was picked now, so the displayed folder is checked instead and not
                    // saved again. An empty label makes the DirectoryInfo constructor throw.
                    this.Path = labelPathFolder.Text;
                    var pt = new DirectoryInfo(this.Path);
                    DirectoryInfo[] subFolders = pt.GetDirectories();
                }

                // Set only after every save and the folder check have passed.
                ValueForThreadAutoReport.__startAutoReport = true;

                this.Close();
            }
            catch (Exception ex)
            {
                // Any failure keeps the dialog open with the message; settings saved earlier in
                // this method are not rolled back.
                MessageBox.Show(ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Closes without writing any settings; configs removed with the delete buttons were
        /// already passed to delConfig.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Same reload-and-reselect pattern, for the list behind comboBoxAutoFuelSupply.
        /// </summary>
        private void comboBoxAutoFuelSupply_Click(object sender, EventArgs e)
        {
            try
            {
                List<FendevikDbConfigAutoReport> configOrgs = new List<FendevikDbConfigAutoReport>();
                configOrgs = this.configDAManager.GetConfigAutoReportFuelSupply(this.IdOrg);

                RebindConfigs(comboBoxAutoFuelSupply, bsConfigFuelSupply, configOrgs);
            }
            catch (Exception ex)
            {
                string msg = string.Format("Неверная таблица auto_report_config", ex.Message);
                _logger.Error(ex, msg);
            }

        }

        /// <summary>
        /// Looks up the id with code 6, as SaveIdConfigs does for this list.
        /// </summary>
        private void butEditConfigFuelSupply_Click(object sender, EventArgs e)
        {
            if (comboBoxAutoFuelSupply.SelectedIndex != 0)
            {
                GetXmlExportManager().ExportByFuelSupplyXml(ConfigTarget.AutoReport, configDAManager.SelectConfig(comboBoxAutoFuelSupply.Text, 6), TypeAutoConfig.ConfigFuelSupply);
            }
        }

        private void butDeletingConfigFuelSupply_Click(object sender, EventArgs e)
        {
            if (comboBoxAutoFuelSupply.SelectedIndex != 0)
            {
                delConfig(((FendevikDbConfigAutoReport)(bsConfigFuelSupply[comboBoxAutoFuelSupply.SelectedIndex])).Id);
            }
        }

        /// <summary>
        /// Selecting entry 0 opens the new-configuration export through ExportByFuelSupply, while
        /// the edit button uses ExportByFuelSupplyXml.
        /// </summary>
        private void comboBoxAutoFuelSupply_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxAutoFuelSupply.SelectedIndex == 0 && !this.reloadingLists)
            {
                this.GetXmlExportManager().ExportByFuelSupply(ConfigTarget.AutoReport, (long)TypeAutoConfig.NewConfig, TypeAutoConfig.ConfigFuelSupply);
            }
        }

        /// <summary>
        /// Disposes the designer container, and with it the BindingSources and the tooltip it owns.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: one table row per report kind, with the checkbox, time picker and a
        /// panel holding the combo and its edit and delete buttons, and a bottom panel for the
        /// version, folder, OK and Cancel. Each config combo is a drop-down list bound to its
        /// BindingSource, showing NameConfig with Id as value, and its Click and
        /// SelectedIndexChanged handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsAutoReports));
            this.checkBoxAutoTC = new System.Windows.Forms.CheckBox();
            this.checkBoxAutoOrg = new System.Windows.Forms.CheckBox();
            this.checkBoxAutoPrice = new System.Windows.Forms.CheckBox();
            this.checkBoxAutoSumOrg = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxAutoFuelSupply = new System.Windows.Forms.CheckBox();
            this.checkBoxAutoUser = new System.Windows.Forms.CheckBox();
            this.dateTimePickerAutoUser = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerAutoTC = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerAutoOrg = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerAutoSumOrg = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerAutoPrice = new System.Windows.Forms.DateTimePicker();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.butDeletingConfigUser = new System.Windows.Forms.Button();
            this.butEditingConfigUsers = new System.Windows.Forms.Button();
            this.comboBoxAutoUser = new System.Windows.Forms.ComboBox();
            this.bsConfigsUser = new System.Windows.Forms.BindingSource(this.components);
            this.panel7 = new System.Windows.Forms.Panel();
            this.butDeletingConfigCars = new System.Windows.Forms.Button();
            this.butEditConfigCars = new System.Windows.Forms.Button();
            this.comboBoxAutoTC = new System.Windows.Forms.ComboBox();
            this.bsConfigsCars = new System.Windows.Forms.BindingSource(this.components);
            this.panel8 = new System.Windows.Forms.Panel();
            this.butDeletingConfigOrg = new System.Windows.Forms.Button();
            this.butEditConfigOrg = new System.Windows.Forms.Button();
            this.comboBoxAutoOrg = new System.Windows.Forms.ComboBox();
            this.bsConfigsOrgs = new System.Windows.Forms.BindingSource(this.components);
            this.panel9 = new System.Windows.Forms.Panel();
            this.butDeletingConfigSumOrg = new System.Windows.Forms.Button();
            this.butEditConfigSumOrg = new System.Windows.Forms.Button();
            this.comboBoxAutoSumOrg = new System.Windows.Forms.ComboBox();
            this.bsConfigsSumOrgs = new System.Windows.Forms.BindingSource(this.components);
            this.panel10 = new System.Windows.Forms.Panel();
            this.butDeletingConfigTransaction = new System.Windows.Forms.Button();
            this.butEditConfigTransaction = new System.Windows.Forms.Button();
            this.comboBoxAutoPrice = new System.Windows.Forms.ComboBox();
            this.bsTransactions = new System.Windows.Forms.BindingSource(this.components);
            this.dateTimePickerAutoFuelSupply = new System.Windows.Forms.DateTimePicker();
            this.panel11 = new System.Windows.Forms.Panel();
            this.butDeletingConfigFuelSupply = new System.Windows.Forms.Button();
            this.butEditConfigFuelSupply = new System.Windows.Forms.Button();
            this.comboBoxAutoFuelSupply = new System.Windows.Forms.ComboBox();
            this.bsConfigFuelSupply = new System.Windows.Forms.BindingSource(this.components);
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.comboBoxVersionTypeAutoReport = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelPathFolder = new System.Windows.Forms.Label();
            this.SelectFolder = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.butOK = new System.Windows.Forms.Button();
            this.toolTipEdit = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsConfigsUser)).BeginInit();
            this.panel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsConfigsCars)).BeginInit();
            this.panel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsConfigsOrgs)).BeginInit();
            this.panel9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsConfigsSumOrgs)).BeginInit();
            this.panel10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsTransactions)).BeginInit();
            this.panel11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsConfigFuelSupply)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxAutoTC
            // 
            resources.ApplyResources(this.checkBoxAutoTC, "checkBoxAutoTC");
            this.checkBoxAutoTC.Name = "checkBoxAutoTC";
            this.checkBoxAutoTC.UseVisualStyleBackColor = true;
            this.checkBoxAutoTC.CheckedChanged += new System.EventHandler(this.checkBoxAutoTC_CheckedChanged);
            // 
            // checkBoxAutoOrg
            // 
            resources.ApplyResources(this.checkBoxAutoOrg, "checkBoxAutoOrg");
            this.checkBoxAutoOrg.Name = "checkBoxAutoOrg";
            this.checkBoxAutoOrg.UseVisualStyleBackColor = true;
            this.checkBoxAutoOrg.CheckedChanged += new System.EventHandler(this.checkBoxAutoOrg_CheckedChanged);
            // 
            // checkBoxAutoPrice
            // 
            resources.ApplyResources(this.checkBoxAutoPrice, "checkBoxAutoPrice");
            this.checkBoxAutoPrice.Name = "checkBoxAutoPrice";
            this.checkBoxAutoPrice.UseVisualStyleBackColor = true;
            this.checkBoxAutoPrice.CheckedChanged += new System.EventHandler(this.checkBoxAutoPrice_CheckedChanged);
            // 
            // checkBoxAutoSumOrg
            // 
            resources.ApplyResources(this.checkBoxAutoSumOrg, "checkBoxAutoSumOrg");
            this.checkBoxAutoSumOrg.Name = "checkBoxAutoSumOrg";
            this.checkBoxAutoSumOrg.UseVisualStyleBackColor = true;
            this.checkBoxAutoSumOrg.CheckedChanged += new System.EventHandler(this.checkBoxAutoSumOrg_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.checkBoxAutoFuelSupply, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxAutoPrice, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxAutoSumOrg, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxAutoTC, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxAutoOrg, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxAutoUser, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.dateTimePickerAutoUser, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.dateTimePickerAutoTC, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.dateTimePickerAutoOrg, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.dateTimePickerAutoSumOrg, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.dateTimePickerAutoPrice, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel4, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel5, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel6, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel7, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel8, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.panel9, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.panel10, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.dateTimePickerAutoFuelSupply, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.panel11, 2, 6);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // checkBoxAutoFuelSupply
            // 
            resources.ApplyResources(this.checkBoxAutoFuelSupply, "checkBoxAutoFuelSupply");
            this.checkBoxAutoFuelSupply.Name = "checkBoxAutoFuelSupply";
            this.checkBoxAutoFuelSupply.UseVisualStyleBackColor = true;
            this.checkBoxAutoFuelSupply.CheckedChanged += new System.EventHandler(this.checkBoxAutoFuelSupply_CheckedChanged);
            // 
            // checkBoxAutoUser
            // 
            resources.ApplyResources(this.checkBoxAutoUser, "checkBoxAutoUser");
            this.checkBoxAutoUser.Name = "checkBoxAutoUser";
            this.checkBoxAutoUser.UseVisualStyleBackColor = true;
            this.checkBoxAutoUser.CheckedChanged += new System.EventHandler(this.checkBoxAutoUser_CheckedChanged);
            // 
            // dateTimePickerAutoUser
            // 
            resources.ApplyResources(this.dateTimePickerAutoUser, "dateTimePickerAutoUser");
            this.dateTimePickerAutoUser.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerAutoUser.Name = "dateTimePickerAutoUser";
            this.dateTimePickerAutoUser.ShowUpDown = true;
            this.dateTimePickerAutoUser.Value = new System.DateTime(2020, 6, 18, 0, 0, 0, 0);
            // 
            // dateTimePickerAutoTC
            // 
            resources.ApplyResources(this.dateTimePickerAutoTC, "dateTimePickerAutoTC");
            this.dateTimePickerAutoTC.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerAutoTC.Name = "dateTimePickerAutoTC";
            this.dateTimePickerAutoTC.ShowUpDown = true;
            this.dateTimePickerAutoTC.Value = new System.DateTime(2020, 6, 18, 0, 0, 0, 0);
            // 
            // dateTimePickerAutoOrg
            // 
            resources.ApplyResources(this.dateTimePickerAutoOrg, "dateTimePickerAutoOrg");
            this.dateTimePickerAutoOrg.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerAutoOrg.Name = "dateTimePickerAutoOrg";
            this.dateTimePickerAutoOrg.ShowUpDown = true;
            this.dateTimePickerAutoOrg.Value = new System.DateTime(2020, 6, 18, 0, 0, 0, 0);
            // 
            // dateTimePickerAutoSumOrg
            // 
            resources.ApplyResources(this.dateTimePickerAutoSumOrg, "dateTimePickerAutoSumOrg");
            this.dateTimePickerAutoSumOrg.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerAutoSumOrg.Name = "dateTimePickerAutoSumOrg";
            this.dateTimePickerAutoSumOrg.ShowUpDown = true;
            this.dateTimePickerAutoSumOrg.Value = new System.DateTime(2020, 6, 18, 0, 0, 0, 0);
            // 
            // dateTimePickerAutoPrice
            // 
            resources.ApplyResources(this.dateTimePickerAutoPrice, "dateTimePickerAutoPrice");
            this.dateTimePickerAutoPrice.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerAutoPrice.Name = "dateTimePickerAutoPrice";
            this.dateTimePickerAutoPrice.ShowUpDown = true;
            this.dateTimePickerAutoPrice.Value = new System.DateTime(2020, 6, 18, 0, 0, 0, 0);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.label1);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.label2);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.label3);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.butDeletingConfigUser);
            this.panel6.Controls.Add(this.butEditingConfigUsers);
            this.panel6.Controls.Add(this.comboBoxAutoUser);
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // butDeletingConfigUser
            // 
            this.butDeletingConfigUser.BackgroundImage = Properties.Resources.minusflat_105990;
            resources.ApplyResources(this.butDeletingConfigUser, "butDeletingConfigUser");
            this.butDeletingConfigUser.Name = "butDeletingConfigUser";
            this.butDeletingConfigUser.UseVisualStyleBackColor = true;
            this.butDeletingConfigUser.Click += new System.EventHandler(this.butDeletingConfigUser_Click);
            // 
            // butEditingConfigUsers
            // 
            this.butEditingConfigUsers.BackgroundImage = Properties.Resources.Settings;
            resources.ApplyResources(this.butEditingConfigUsers, "butEditingConfigUsers");
            this.butEditingConfigUsers.Name = "butEditingConfigUsers";
            this.butEditingConfigUsers.UseVisualStyleBackColor = true;
            this.butEditingConfigUsers.Click += new System.EventHandler(this.butEditingConfigUsers_Click);
            // 
            // comboBoxAutoUser
            // 
            this.comboBoxAutoUser.DataSource = this.bsConfigsUser;
            this.comboBoxAutoUser.DisplayMember = "NameConfig";
            this.comboBoxAutoUser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAutoUser.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxAutoUser, "comboBoxAutoUser");
            this.comboBoxAutoUser.Name = "comboBoxAutoUser";
            this.comboBoxAutoUser.ValueMember = "Id";
            this.comboBoxAutoUser.SelectedIndexChanged += new System.EventHandler(this.comboBoxAutoUser_SelectedIndexChanged);
            this.comboBoxAutoUser.Click += new System.EventHandler(this.comboBoxAutoUser_Click);
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.butDeletingConfigCars);
            this.panel7.Controls.Add(this.butEditConfigCars);
            this.panel7.Controls.Add(this.comboBoxAutoTC);
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // butDeletingConfigCars
            // 
            this.butDeletingConfigCars.BackgroundImage = Properties.Resources.minusflat_105990;
            resources.ApplyResources(this.butDeletingConfigCars, "butDeletingConfigCars");
            this.butDeletingConfigCars.Name = "butDeletingConfigCars";
            this.butDeletingConfigCars.UseVisualStyleBackColor = true;
            this.butDeletingConfigCars.Click += new System.EventHandler(this.butDeletingConfigCars_Click_1);
            // 
            // butEditConfigCars
            // 
            this.butEditConfigCars.BackgroundImage = Properties.Resources.Settings;
            resources.ApplyResources(this.butEditConfigCars, "butEditConfigCars");
            this.butEditConfigCars.Name = "butEditConfigCars";
            this.butEditConfigCars.UseVisualStyleBackColor = true;
            this.butEditConfigCars.Click += new System.EventHandler(this.butEditConfigCars_Click);
            // 
            // comboBoxAutoTC
            // 
            this.comboBoxAutoTC.DataSource = this.bsConfigsCars;
            this.comboBoxAutoTC.DisplayMember = "NameConfig";
            this.comboBoxAutoTC.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAutoTC.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxAutoTC, "comboBoxAutoTC");
            this.comboBoxAutoTC.Name = "comboBoxAutoTC";
            this.comboBoxAutoTC.ValueMember = "Id";
            this.comboBoxAutoTC.SelectedIndexChanged += new System.EventHandler(this.comboBoxAutoTC_SelectedIndexChanged);
            this.comboBoxAutoTC.Click += new System.EventHandler(this.comboBoxAutoTC_Click);
            // 
            // bsConfigsCars
            // 
            this.bsConfigsCars.DataSource = typeof(ModelConfig);
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.butDeletingConfigOrg);
            this.panel8.Controls.Add(this.butEditConfigOrg);
            this.panel8.Controls.Add(this.comboBoxAutoOrg);
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // butDeletingConfigOrg
            // 
            this.butDeletingConfigOrg.BackgroundImage = Properties.Resources.minusflat_105990;
            resources.ApplyResources(this.butDeletingConfigOrg, "butDeletingConfigOrg");
            this.butDeletingConfigOrg.Name = "butDeletingConfigOrg";
            this.butDeletingConfigOrg.UseVisualStyleBackColor = true;
            this.butDeletingConfigOrg.Click += new System.EventHandler(this.butDeletingConfigOrg_Click);
            // 
            // butEditConfigOrg
            // 
            this.butEditConfigOrg.BackgroundImage = Properties.Resources.Settings;
            resources.ApplyResources(this.butEditConfigOrg, "butEditConfigOrg");
            this.butEditConfigOrg.Name = "butEditConfigOrg";
            this.butEditConfigOrg.UseVisualStyleBackColor = true;
            this.butEditConfigOrg.Click += new System.EventHandler(this.butEditConfigOrg_Click);
            // 
            // comboBoxAutoOrg
            // 
            this.comboBoxAutoOrg.DataSource = this.bsConfigsOrgs;
            this.comboBoxAutoOrg.DisplayMember = "NameConfig";
            this.comboBoxAutoOrg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAutoOrg.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxAutoOrg, "comboBoxAutoOrg");
            this.comboBoxAutoOrg.Name = "comboBoxAutoOrg";
            this.comboBoxAutoOrg.ValueMember = "Id";
            this.comboBoxAutoOrg.SelectedIndexChanged += new System.EventHandler(this.comboBoxAutoOrg_SelectedIndexChanged);
            this.comboBoxAutoOrg.Click += new System.EventHandler(this.comboBoxAutoOrg_Click);
            // 
            // bsConfigsOrgs
            // 
            this.bsConfigsOrgs.DataSource = typeof(ModelConfig);
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.butDeletingConfigSumOrg);
            this.panel9.Controls.Add(this.butEditConfigSumOrg);
            this.panel9.Controls.Add(this.comboBoxAutoSumOrg);
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.Name = "panel9";
            // 
            // butDeletingConfigSumOrg
            // 
            this.butDeletingConfigSumOrg.BackgroundImage = Properties.Resources.minusflat_105990;
            resources.ApplyResources(this.butDeletingConfigSumOrg, "butDeletingConfigSumOrg");
            this.butDeletingConfigSumOrg.Name = "butDeletingConfigSumOrg";
            this.butDeletingConfigSumOrg.UseVisualStyleBackColor = true;
            this.butDeletingConfigSumOrg.Click += new System.EventHandler(this.butDeletingConfigSumOrg_Click);
            // 
            // butEditConfigSumOrg
            // 
            this.butEditConfigSumOrg.BackgroundImage = Properties.Resources.Settings;
            resources.ApplyResources(this.butEditConfigSumOrg, "butEditConfigSumOrg");
            this.butEditConfigSumOrg.Name = "butEditConfigSumOrg";
            this.butEditConfigSumOrg.UseVisualStyleBackColor = true;
            this.butEditConfigSumOrg.Click += new System.EventHandler(this.butEditConfigSumOrg_Click);
            // 
            // comboBoxAutoSumOrg
            // 
            this.comboBoxAutoSumOrg.DataSource = this.bsConfigsSumOrgs;
            this.comboBoxAutoSumOrg.DisplayMember = "NameConfig";
            this.comboBoxAutoSumOrg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAutoSumOrg.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxAutoSumOrg, "comboBoxAutoSumOrg");
            this.comboBoxAutoSumOrg.Name = "comboBoxAutoSumOrg";
            this.comboBoxAutoSumOrg.ValueMember = "Id";
            this.comboBoxAutoSumOrg.SelectedIndexChanged += new System.EventHandler(this.comboBoxAutoSumOrg_SelectedIndexChanged);
            this.comboBoxAutoSumOrg.Click += new System.EventHandler(this.comboBoxAutoSumOrg_Click);
            // 
            // bsConfigsSumOrgs
            // 
            this.bsConfigsSumOrgs.DataSource = typeof(ModelConfig);
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.butDeletingConfigTransaction);
            this.panel10.Controls.Add(this.butEditConfigTransaction);
            this.panel10.Controls.Add(this.comboBoxAutoPrice);
            resources.ApplyResources(this.panel10, "panel10");
            this.panel10.Name = "panel10";
            // 
            // butDeletingConfigTransaction
            // 
            this.butDeletingConfigTransaction.BackgroundImage = Properties.Resources.minusflat_105990;
            resources.ApplyResources(this.butDeletingConfigTransaction, "butDeletingConfigTransaction");
            this.butDeletingConfigTransaction.Name = "butDeletingConfigTransaction";
            this.butDeletingConfigTransaction.UseVisualStyleBackColor = true;
            this.butDeletingConfigTransaction.Click += new System.EventHandler(this.butDeletingConfigTransaction_Click);
            // 
            // butEditConfigTransaction
            // 
            this.butEditConfigTransaction.BackgroundImage = Properties.Resources.Settings;
            resources.ApplyResources(this.butEditConfigTransaction, "butEditConfigTransaction");
            this.butEditConfigTransaction.Name = "butEditConfigTransaction";
            this.butEditConfigTransaction.UseVisualStyleBackColor = true;
            this.butEditConfigTransaction.Click += new System.EventHandler(this.butEditConfigTransaction_Click);
            // 
            // comboBoxAutoPrice
            // 
            this.comboBoxAutoPrice.DataSource = this.bsTransactions;
            this.comboBoxAutoPrice.DisplayMember = "NameConfig";
            this.comboBoxAutoPrice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAutoPrice.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxAutoPrice, "comboBoxAutoPrice");
            this.comboBoxAutoPrice.Name = "comboBoxAutoPrice";
            this.comboBoxAutoPrice.ValueMember = "Id";
            this.comboBoxAutoPrice.SelectedIndexChanged += new System.EventHandler(this.comboBoxAutoPrice_SelectedIndexChanged);
            this.comboBoxAutoPrice.Click += new System.EventHandler(this.comboBoxAutoPrice_Click);
            // 
            // bsTransactions
            // 
            this.bsTransactions.DataSource = typeof(ModelConfig);
            // 
            // dateTimePickerAutoFuelSupply
            // 
            resources.ApplyResources(this.dateTimePickerAutoFuelSupply, "dateTimePickerAutoFuelSupply");
            this.dateTimePickerAutoFuelSupply.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerAutoFuelSupply.Name = "dateTimePickerAutoFuelSupply";
            this.dateTimePickerAutoFuelSupply.ShowUpDown = true;
            this.dateTimePickerAutoFuelSupply.Value = new System.DateTime(2020, 6, 18, 0, 0, 0, 0);
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.butDeletingConfigFuelSupply);
            this.panel11.Controls.Add(this.butEditConfigFuelSupply);
            this.panel11.Controls.Add(this.comboBoxAutoFuelSupply);
            resources.ApplyResources(this.panel11, "panel11");
            this.panel11.Name = "panel11";
            // 
            // butDeletingConfigFuelSupply
            // 
            this.butDeletingConfigFuelSupply.BackgroundImage = Properties.Resources.minusflat_105990;
            resources.ApplyResources(this.butDeletingConfigFuelSupply, "butDeletingConfigFuelSupply");
            this.butDeletingConfigFuelSupply.Name = "butDeletingConfigFuelSupply";
            this.butDeletingConfigFuelSupply.UseVisualStyleBackColor = true;
            this.butDeletingConfigFuelSupply.Click += new System.EventHandler(this.butDeletingConfigFuelSupply_Click);
            // 
            // butEditConfigFuelSupply
            // 
            this.butEditConfigFuelSupply.BackgroundImage = Properties.Resources.Settings;
            resources.ApplyResources(this.butEditConfigFuelSupply, "butEditConfigFuelSupply");
            this.butEditConfigFuelSupply.Name = "butEditConfigFuelSupply";
            this.butEditConfigFuelSupply.UseVisualStyleBackColor = true;
            this.butEditConfigFuelSupply.Click += new System.EventHandler(this.butEditConfigFuelSupply_Click);
            // 
            // comboBoxAutoFuelSupply
            // 
            this.comboBoxAutoFuelSupply.DataSource = this.bsConfigFuelSupply;
            this.comboBoxAutoFuelSupply.DisplayMember = "NameConfig";
            this.comboBoxAutoFuelSupply.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAutoFuelSupply.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxAutoFuelSupply, "comboBoxAutoFuelSupply");
            this.comboBoxAutoFuelSupply.Name = "comboBoxAutoFuelSupply";
            this.comboBoxAutoFuelSupply.ValueMember = "Id";
            this.comboBoxAutoFuelSupply.SelectedIndexChanged += new System.EventHandler(this.comboBoxAutoFuelSupply_SelectedIndexChanged);
            this.comboBoxAutoFuelSupply.Click += new System.EventHandler(this.comboBoxAutoFuelSupply_Click);
            // 
            // bsConfigFuelSupply
            // 
            this.bsConfigFuelSupply.DataSource = typeof(ModelConfig);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel2, 0, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.comboBoxVersionTypeAutoReport);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.buttonCancel);
            this.panel2.Controls.Add(this.labelPathFolder);
            this.panel2.Controls.Add(this.SelectFolder);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this.butOK);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // comboBoxVersionTypeAutoReport
            // 
            this.comboBoxVersionTypeAutoReport.FormattingEnabled = true;
            this.comboBoxVersionTypeAutoReport.Items.AddRange(new object[] {
            resources.GetString("comboBoxVersionTypeAutoReport.Items"),
            resources.GetString("comboBoxVersionTypeAutoReport.Items1")});
            resources.ApplyResources(this.comboBoxVersionTypeAutoReport, "comboBoxVersionTypeAutoReport");
            this.comboBoxVersionTypeAutoReport.Name = "comboBoxVersionTypeAutoReport";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelPathFolder
            // 
            resources.ApplyResources(this.labelPathFolder, "labelPathFolder");
            this.labelPathFolder.Name = "labelPathFolder";
            // 
            // SelectFolder
            // 
            resources.ApplyResources(this.SelectFolder, "SelectFolder");
            this.SelectFolder.Name = "SelectFolder";
            this.SelectFolder.UseVisualStyleBackColor = true;
            this.SelectFolder.Click += new System.EventHandler(this.SelectFolder_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // butOK
            // 
            resources.ApplyResources(this.butOK, "butOK");
            this.butOK.Name = "butOK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // SettingsAutoReports
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "SettingsAutoReports";
            this.Load += new System.EventHandler(this.SettingsAutoReports_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bsConfigsUser)).EndInit();
            this.panel7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bsConfigsCars)).EndInit();
            this.panel8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bsConfigsOrgs)).EndInit();
            this.panel9.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bsConfigsSumOrgs)).EndInit();
            this.panel10.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bsTransactions)).EndInit();
            this.panel11.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bsConfigFuelSupply)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
