/*
 * Runs a tank settings dialog. The caller fills Tank and up to four section objects. Load builds
 * one docked panel per list entry, Shown copies the stored values into those panels, and closing
 * with OK validates every panel and then writes the edited values back into the same objects. The
 * list box and _panels are filled in the same order, so a list index picks the matching panel and
 * one panel is shown at a time. Combo boxes are backed by side lists (list_orgs, listFuel, listLm)
 * whose positions, shifted by a leading placeholder where one is added, turn a selected index back
 * into a database id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SolroNor.Source.Config.Tank;
using SolroNor.Source.Utils;
using SolroNor.Data;
using SolroNor.Utils;
using System.Resources;

namespace SolroNor.Source.Config
{
    public partial class FormTankConfig : Form
    {
        // classes
        public DbTanks Tank;
        /// <summary>
        /// Section1 must be set before Load because its panel is always built and filled. Section2
        /// to Section4 are optional, and a null one gets no list entry, panel, validation or
        /// write-back.
        /// </summary>
        public DbTankSections Section1, Section2, Section3, Section4;
        // private fields
        private int _currentPanelIndex = 0;
        private TankCommonPanel _panelGeneral;
        /// <summary>
        /// Each section panel stays null when the matching Section field is null. Every Init,
        /// Validate and Get method for sections skips a null panel.
        /// </summary>
        private TankSectionPanel _panelSection1;
        private TankSectionPanel _panelSection2;
        private TankSectionPanel _panelSection3;
        private TankSectionPanel _panelSection4;
        private TankBalancePanel2 _panelBalance;
        private TankPlan _planPanel;

        /// <summary>
        /// Static resource managers shared by all instances. _loc reads dialog captions and labels,
        /// and _loc2 reads error messages, both from resources in this assembly.
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(FormTankConfig).Assembly);
        public static ResourceManager _loc2 = new ResourceManager("SolroNor.Errors", typeof(FormTankConfig).Assembly);
        /// <summary>
        /// Created only for a tank with a non-zero Id, so it stays null for a new tank;
        /// InitPanelComm and GetComms check for that.
        /// </summary>
        private TankCommunication _panelComm;

        /// <summary>
        /// Holds the panels in the same order as the listBoxGroup items, which is what lets a list
        /// index be used as a panel index.
        /// </summary>
        private List<UserControl> _panels = new List<UserControl>();
        /// <summary>
        /// Organizations in combo order without the placeholder, so combo index i maps to
        /// list_orgs[i - 1].
        /// </summary>
        private List<FendevikDbOrganizations> list_orgs = new List<FendevikDbOrganizations>();
        /// <summary>
        /// Level meter (controller id, index) pairs in combo order after the leading "not
        /// connected" entry, so combo index i maps to listLm[i - 1]. It is rebuilt on each
        /// InitPanelDataSections call.
        /// </summary>
        private List<LevelMetersData> listLm;
        /// <summary>
        /// Fuel types in combo order with no placeholder, so a combo index maps straight into
        /// listFuel. It is rebuilt on each InitPanelDataSections call.
        /// </summary>
        private List<FuelData> listFuel;

        public FormTankConfig()
        {
            // Builds the designer controls only. The option panels are added later in the Load
            // handler, after the caller has set Tank and the sections.
            InitializeComponent();
        }

        #region Events

        private void listBoxGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            DoListBoxChangeIndex();
        }


        #endregion
        

        #region Do

        /// <summary>
        /// Switches the visible option panel to the list selection and shows the selected caption
        /// in the path label. It does nothing while _panels is still empty.
        /// </summary>
        private void DoListBoxChangeIndex()
        {
            if (_panels.Count == 0) return;

            OptionsPanelPath.Text = listBoxGroup.Items[listBoxGroup.SelectedIndex].ToString();



            // The old panel is hidden before the bounds check, so an index with no matching panel
            // leaves no panel visible.
            _panels[_currentPanelIndex].Visible = false;

            if (listBoxGroup.SelectedIndex >= _panels.Count)
                return;

            _currentPanelIndex = listBoxGroup.SelectedIndex;
            _panels[_currentPanelIndex].Visible = true;
        }

        /// <summary>
        /// Runs after the caller has set the public fields. The panels are built here, and the
        /// first entry is selected so one panel is visible from the start.
        /// </summary>
        private void FormTankConfig_Load(object sender, EventArgs e)
        {
            LoadPanels();

            listBoxGroup.SelectedIndex = 0;
            OptionsPanelPath.Text = listBoxGroup.Items[listBoxGroup.SelectedIndex].ToString();
        }

        // add panels on form
        private void LoadPanels()
        {
            // Each block adds a caption, creates the panel, docks it to fill the container, hides
            // it and appends it to _panels; caption and panel must be added together to keep the
            // indexes aligned. For example, with sections 1 and 3 only, the order is general 0,
            // section 1 at 1, section 3 at 2, balance 3, plan 4, and communication 5 for an
            // existing tank.
            listBoxGroup.Items.Add("Общие");
            _panelGeneral = new TankCommonPanel();        
            OptionPanelContainer.Controls.Add(_panelGeneral);
            _panelGeneral.Dock = DockStyle.Fill;
            _panelGeneral.Visible = false;
            _panels.Add(_panelGeneral);

            listBoxGroup.Items.Add("Секция 1");
            _panelSection1 = new TankSectionPanel();
            OptionPanelContainer.Controls.Add(_panelSection1);
            _panelSection1.Dock = DockStyle.Fill;
            _panelSection1.Visible = false;
            // Section panels get this form as Owner, unlike the general and balance panels.
            _panelSection1.Owner = this;
            _panels.Add(_panelSection1);

            // Sections 2 to 4 get an entry only when the caller supplied the matching section
            // object.
            if (Section2 != null)
            {
                listBoxGroup.Items.Add("Секция 2");
                _panelSection2 = new TankSectionPanel();
                OptionPanelContainer.Controls.Add(_panelSection2);
                _panelSection2.Dock = DockStyle.Fill;
                _panelSection2.Visible = false;
                _panelSection2.Owner = this;
                _panels.Add(_panelSection2);
            }
            if (Section3 != null)
            {
                listBoxGroup.Items.Add("Секция 3");
                _panelSection3 = new TankSectionPanel();
                OptionPanelContainer.Controls.Add(_panelSection3);
                _panelSection3.Dock = DockStyle.Fill;
                _panelSection3.Visible = false;
                _panelSection3.Owner = this;
                _panels.Add(_panelSection3);
            }
            if (Section4 != null)
            {
                listBoxGroup.Items.Add("Секция 4");
                _panelSection4 = new TankSectionPanel();
                OptionPanelContainer.Controls.Add(_panelSection4);
                _panelSection4.Dock = DockStyle.Fill;
                _panelSection4.Visible = false;
                _panelSection4.Owner = this;
                _panels.Add(_panelSection4);
            }

            listBoxGroup.Items.Add("Остаток топлива");
            // The balance panel is built with the tank id, so Tank must already be set; for a new
            // tank that id is 0.
            _panelBalance = new TankBalancePanel2(Tank.Id);
            OptionPanelContainer.Controls.Add(_panelBalance);
            _panelBalance.Dock = DockStyle.Fill;
            _panelBalance.Visible = false;
            _panels.Add(_panelBalance);
            
            _currentPanelIndex = 0;
            listBoxGroup.SelectedIndex = 0;
            // The explicit call shows the general panel even if setting SelectedIndex raised no
            // change event. The plan and communication panels appended after this do not affect
            // index 0.
            DoListBoxChangeIndex();

            listBoxGroup.Items.Add("Плановое потребление");
            _planPanel = new TankPlan();
            _planPanel.owner = this;
            OptionPanelContainer.Controls.Add(_planPanel);
            _planPanel.Dock = DockStyle.Fill;
            _planPanel.Visible = false;
            _panels.Add(_planPanel);

            
            // The communication panel is added only for a tank that already has a non-zero Id.
            if (Tank.Id != 0)
            {
                listBoxGroup.Items.Add("Связь");
                _panelComm = new TankCommunication();
                OptionPanelContainer.Controls.Add(_panelComm);
                _panelComm.Dock = DockStyle.Fill;
                _panelComm.Visible = false;
                _panels.Add(_panelComm);
            }
        }
        
        /// <summary>
        /// Filling waits until Shown, after Load has created every panel, because the Init methods
        /// write straight into panel controls.
        /// </summary>
        private void FormTankConfig_Shown(object sender, EventArgs e)
        {
            InitPanelData();
            
        }


        //init data contracts(config)
        private void InitPanelData()
        {
            // Each section call is made even for absent sections. InitPanelDataSections returns at
            // once when the panel is null, so a null section object is never read.
            InitPanelDataGeneral();
            InitPanelDataSections(_panelSection1, Section1);

            InitPanelDataSections(_panelSection2, Section2);

            InitPanelDataSections(_panelSection3, Section3);

            InitPanelDataSections(_panelSection4, Section4);

            InitPanelDataBalance();
            InitPanelPlan();
            InitPanelComm();
        }

        private void InitPanelPlan()
        {
            // The plan panel always gets admin rights and enabled add and delete buttons here.
            _planPanel.CurrentUserAdmin = true;
            _planPanel.btnAdd.Enabled = true;
            _planPanel.btnDelete.Enabled = true;

            // For a new tank (Id 0) the whole plan panel is disabled. Otherwise it receives the
            // tank id.
            if (Tank.Id == 0)
                _planPanel.Enabled = false;
            else
                _planPanel.TankId = Tank.Id;

            // The start date is day 1 of the same month one year back. For example, a run in month
            // M of year Y gives day 1 of month M in year Y - 1.
            var date = DateTime.Now.AddYears(-1);
            _planPanel.dateTimePicker1.Value = new DateTime(date.Year, date.Month, 1);
        }

        private void InitPanelComm()
        {
            if (_panelComm != null)
            {
                // Section 1 always counts, so count runs from 1 to 4. With Section2 and Section4
                // set but Section3 null, it is 3.
                var count = 1;
                if (Section2 != null)
                    count++;
                if (Section3 != null)
                    count++;
                if (Section4 != null)
                    count++;
                _panelComm.SetCountSection(count);
                // The section count is passed before Load(Tank.Id) is called.
                _panelComm.Load(Tank.Id);
            }
        }

        /// <summary>
        /// The balance panel needs no filling here because it got the tank id in its constructor.
        /// </summary>
        private void InitPanelDataBalance()
        {
        }


        private void InitPanelDataGeneral()
        {
            // Copies the tank fields into the general panel. Coordinates are shown with four
            // decimals in the current culture, e.g. 12.5 as "12.5000" or "12,5000"; GetDataGeneral
            // turns the comma back into a dot before parsing.
            _panelGeneral.textBoxName.Text = Tank.Description;
            _panelGeneral.textBoxNote.Text = Tank.Note;
            _panelGeneral.textBoxLongitude.Text = string.Format("{0:0.0000}", Tank.Longitude);
            _panelGeneral.textBoxLatitude.Text = string.Format("{0:0.0000}", Tank.Latitude);
            using (var db = new FendevikDB())
            {
                // Organizations come from DataManager, not from db. The db context is used only
                // for the tank groups below.
                List<FendevikDbOrganizations> orgs = DataManager.Instance.GetOrganizationsListOnly();
                // The placeholder sits at index 0, so organization iOrg lands at combo index iOrg
                // + 1. A matching org at iOrg 2 is selected as index 3; with no match the
                // selection stays 0.
                _panelGeneral.comboBoxOrg.Items.Add(_loc.GetString("NotSelectedF"));
                _panelGeneral.comboBoxOrg.SelectedIndex = 0;
                for (int iOrg = 0; iOrg < orgs.Count(); iOrg++)
                {
                    _panelGeneral.comboBoxOrg.Items.Add(orgs[iOrg].Name);
                    list_orgs.Add(orgs[iOrg]);
                    if (Tank.IdOrganization == orgs[iOrg].Id)
                    {
                        _panelGeneral.comboBoxOrg.SelectedIndex = iOrg + 1;
                    }
                }
                // The organization choice is locked when DataManager.Instance.UseOrg is true.
                _panelGeneral.comboBoxOrg.Enabled = !DataManager.Instance.UseOrg;
                var allGroups = db.TankGroups.ToList();
                // A group with Id 0 is put first as the "not selected" choice. A tank with a null
                // IdGroup selects it through the ?? 0 fallback, and GetDataGeneral maps 0 back to
                // null.
                allGroups.Insert(0, new FendevikDbGroupTanks() { Id = 0, Name = _loc.GetString("NotSelectedF") });
                _panelGeneral.bsGroups.DataSource = allGroups;
                _panelGeneral.comboBoxGroup.SelectedValue = Tank.IdGroup ?? 0;
            }

            // The extern code is shown as text, and GetDataGeneral parses it back with long.Parse.
            _panelGeneral.tbExternCode.Text = Tank.ExternCode.ToString();
        }


        /// <summary>
        /// Fills one section panel from its section object. A null panel means the section is
        /// absent and nothing is read; otherwise Section must be non-null.
        /// </summary>
        private void InitPanelDataSections(TankSectionPanel panel, DbTankSections Section)
        {
            if (panel != null)
            {
                panel.textBoxDescription.Text = Section.Description;
                panel.textBoxNote.Text = Section.Note;
                panel.textBoxHeight.Text = Section.Height2.ToString();
                panel.textBoxLevelMin.Text = Section.LevelHeightLow.ToString();
                panel.textBoxLevelMax.Text = Section.LevelHeightUp.ToString();
                panel.textBoxVolumeMin.Text = Section.VolumeLow.ToString();
                panel.textBoxVolumeMax.Text = Section.VolumeUp.ToString();
                panel.textBoxVolumFull.Text = Section.Volume.ToString();
                panel.textBoxPeackVolume.Text = Section.PeakVolume.ToString();

                // SectionCrit reads its own values from the section object.
                panel.SectionCrit.FromDbTankSections(Section);


                panel.textBoxVolumeMinInvoice.Text = Section.VolumeLowInvoice.ToString();



                using (var db = new FendevikDB())
                {
                    // Rebuilt on every section call, so after InitPanelData it holds the list from
                    // the last section filled. Every fuel combo is filled from the same ordered
                    // query.
                    listFuel = new List<FuelData>();
                    //Вид топлива комбо бокс
                    int fuel_index = -1;
                    // fuel_count tracks the position as rows arrive ordered by LongName. A section
                    // whose IdFuelType matches no row falls back to the first fuel.
                    int fuel_count = 0;
                    foreach (var fuel in db.FuelsType.OrderBy(fuel => fuel.LongName))
                    {
                        FuelData fd = new FuelData();
                        fd.Id = fuel.Id;
                        fd.Name = fuel.LongName;
                        listFuel.Add(fd);
                        panel.comboBoxFuel.Items.Add(fd.Name);
                        if (fd.Id == Section.IdFuelType) 
                        {
                            fuel_index = fuel_count;
                        }
                        fuel_count++;
                    }
                    if (fuel_index != -1) panel.comboBoxFuel.SelectedIndex = fuel_index;
                    else panel.comboBoxFuel.SelectedIndex = 0;
                    // Уровнемер комбо бокс
                    listLm = new List<LevelMetersData>();
                    int selected_index = -1;
                    int count = 0;
                    // Controllers are taken with IsDeleted equal to 1 and ordered by description.
                    // Under each one, level meters with a non-zero Type are listed, ordered by
                    // their index on the controller.
                    var contrls = db.Controllers.Where(c => c.IsDeleted == 1).OrderBy(c => c.Description);
                    // The "not connected" entry holds combo index 0 and has no listLm item, which
                    // is why every lookup subtracts 1.
                    panel.comboBoxLevelMeter.Items.Add(_loc.GetString("NotConnected"));
                    foreach (var con in contrls)
                    {
                        // A second context runs the inner query while the outer controller query
                        // is still being enumerated on db.
                        using (var db2 = new FendevikDB())
                        {
                            foreach (var lm in db2.LevelMeters.Where(lm => lm.IdController == con.Id && lm.Type != 0).OrderBy(lm => lm.IndexOnController))
                            {
                                LevelMetersData lmd = new LevelMetersData();
                                lmd.Id_controller = con.Id;
                                lmd.Index_meter = lm.IndexOnController;
                                listLm.Add(lmd);
                                // The caption is the controller description plus a one-based
                                // sensor number, e.g. index on controller 0 shows as 1.
                                string s1 = con.Description + "(" + _loc.GetString("LevelSensor_") + (lm.IndexOnController + 1).ToString() + ")"; ;
                                panel.comboBoxLevelMeter.Items.Add(s1);
                                // selected_index counts listLm positions, so the combo index is
                                // selected_index + 1. For example, the third meter found (count 2)
                                // is shown at combo index 3.
                                if (Section.IdLevelMeter == lm.Id) selected_index = count;
                                count++;
                            }
                        };
                    }

                    if (selected_index != -1) panel.comboBoxLevelMeter.SelectedIndex = selected_index + 1;
                    else panel.comboBoxLevelMeter.SelectedIndex = 0;

                }

                // FirstShow is cleared only after all fields and combos of this panel have been
                // filled.
                panel.FirstShow = false;
            }
        }




        #endregion

        #region Validate

        /// <summary>
        /// Only an OK close is checked. A failed validation cancels the close and keeps the dialog
        /// open; a passing one copies the panel values into Tank and the sections. A Cancel close
        /// leaves those objects unchanged.
        /// </summary>
        private void FormTankConfig_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                if (!ValidateData())
                {
                    e.Cancel = true;
                    return;
                }
                GetData();
            }
        }
        
        // check data panel
        private bool ValidateData()
        {
            // Stops at the first failing panel, so the user sees one error at a time, in the order
            // general, sections 1 to 4, balance.
            if (!ValidateDataGeneral())
                return false;

            if (!ValidateDataSection(_panelSection1, 1))
                return false;

            if (!ValidateDataSection(_panelSection2, 2))
                return false;

            if (!ValidateDataSection(_panelSection3, 3))
                return false;

            if (!ValidateDataSection(_panelSection4, 4))
                return false;

            if (!ValidateDataBalance())
                return false;


            return true;
        }

        // check data panel balance
        private bool ValidateDataBalance()
        {
            // The balance panel always passes.
            return true;
        }
        
        // check data panel
        private bool ValidateDataGeneral()
        {
            // Each failing check switches the list to the general entry, focuses the bad field and
            // shows a centered error box before returning false. This first check requires a
            // non-empty name.
            if (_panelGeneral.textBoxName.Text.Length == 0)
            {
                listBoxGroup.SelectedIndex = 0;
                _panelGeneral.textBoxName.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("TankNameEmpty"),
                        _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }

            // Latitude must be a number from -90 to 90, and longitude below from -180 to 180, as
            // judged by ValidateUtils.ValidateDouble.
            if (!ValidateUtils.ValidateDouble(_panelGeneral.textBoxLatitude.Text, -90, 90))
            {
                listBoxGroup.SelectedIndex = 0;
                _panelGeneral.textBoxLatitude.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("LatitudeRange") + string.Format(" {0} ", -90) +
                        _loc2.GetString("Till") + string.Format(" {0}", 90),
                        _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }

            if (!ValidateUtils.ValidateDouble(_panelGeneral.textBoxLongitude.Text, -180, 180))
            {
                listBoxGroup.SelectedIndex = 0;
                _panelGeneral.textBoxLongitude.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("LongitudeRange") + string.Format(" {0} ", -180) +
                        _loc2.GetString("Till") + string.Format(" {0}", 180),
                        _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
            
            // The extern code text goes to CheckExternCode with a callback that counts other tanks
            // (Id differs from this tank) with the same code under the IsDeleted filter shown. A
            // non-empty returned string is shown as the error. This check does not switch the list
            // selection.
            var error = CheckExternCode.ValidateExternCode(_panelGeneral.tbExternCode.Text, externCode => 
            {
                using (var db = new FendevikDB())
                {
                    return db.Tanks.Count(o => o.IsDeleted != 0 && o.ExternCode == externCode && o.Id != Tank.Id);
                }
            });
            if (!string.IsNullOrEmpty(error))
            {
                _panelGeneral.tbExternCode.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(error, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }

            return true;
        }

        // check data panel
        private bool ValidateDataSection(TankSectionPanel section, int selectIndexListBox)
        {
            // A null section panel passes without any checks.
            if (section != null)
            {
                if (section.textBoxDescription.Text.Length == 0)
                {
                    listBoxGroup.SelectedIndex = selectIndexListBox;
                    section.textBoxDescription.Focus();
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(_loc2.GetString("TankSectionNameEmpty"),
                            _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }

                // SelectedIndex -1 means nothing is chosen. Index 0, "not connected", is accepted.
                if (section.comboBoxLevelMeter.SelectedIndex == -1)
                {
                    listBoxGroup.SelectedIndex = selectIndexListBox;
                    section.comboBoxLevelMeter.Focus();
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(_loc2.GetString("LevelSensorNotChosen"),
                            _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }

                // Ranges checked: height and both level limits 1 to 6000, minimum invoice volume 0
                // to 200000, minimum volume 1 to 100000, maximum and full volume 1 to 250000, peak
                // volume 0 to 100000.
                if (!ValidateUtils.ValidateDouble(section.textBoxHeight.Text, 1, 6000))
                {
                    listBoxGroup.SelectedIndex = selectIndexListBox;
                    section.textBoxHeight.Focus();
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(_loc2.GetString("SectionHighRange") + string.Format(" {0} ", 1) +
                            _loc2.GetString("Till") + string.Format(" {0}", 6000),
                            _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }

                if (!ValidateUtils.ValidateDouble(section.textBoxLevelMin.Text, 1, 6000))
                {
                    listBoxGroup.SelectedIndex = selectIndexListBox;
                    section.textBoxLevelMin.Focus();
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(_loc2.GetString("MinLevelRange") + string.Format(" {0} ", 1) +
                            _loc2.GetString("Till") + string.Format(" {0}", 6000),
                            _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }

                if (!ValidateUtils.ValidateDouble(section.textBoxVolumeMinInvoice.Text, 0, 200000))
                {
                    listBoxGroup.SelectedIndex = selectIndexListBox;
                    section.textBoxVolumeMinInvoice.Focus();
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(_loc2.GetString("MinLevelByInvoice") + string.Format(" {0} ", 0) +
                            _loc2.GetString("Till") + string.Format(" {0}", 200000),
                            _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }

                if (!ValidateUtils.ValidateDouble(section.textBoxLevelMax.Text, 1, 6000))
                {
                    listBoxGroup.SelectedIndex = selectIndexListBox;
                    section.textBoxLevelMax.Focus();
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(_loc2.GetString("MaxLevelRange") + string.Format(" {0} ", 1) +
                            _loc2.GetString("Till") + string.Format(" {0}", 6000),
                            _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }

                if (!ValidateUtils.ValidateDouble(section.textBoxVolumeMin.Text, 1, 100000))
                {
                    listBoxGroup.SelectedIndex = selectIndexListBox;
                    section.textBoxVolumeMin.Focus();
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(_loc2.GetString("MinVolumeRange") + string.Format(" {0} ", 1) +
                            _loc2.GetString("Till") + string.Format(" {0}", 100000),
                            _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }

                if (!ValidateUtils.ValidateDouble(section.textBoxVolumeMax.Text, 1, 250000))
                {
                    listBoxGroup.SelectedIndex = selectIndexListBox;
                    section.textBoxVolumeMax.Focus();
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(_loc2.GetString("MaxVolumeRange") + string.Format(" {0} ", 1) +
                            _loc2.GetString("Till") + string.Format(" {0}", 250000),
                            _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }

                if (!ValidateUtils.ValidateDouble(section.textBoxVolumFull.Text, 1, 250000))
                {
                    listBoxGroup.SelectedIndex = selectIndexListBox;
                    section.textBoxVolumFull.Focus();
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(_loc2.GetString("FullVolumeRange") + string.Format(" {0} ", 1) +
                            _loc2.GetString("Till") + string.Format(" {0}", 250000),
                            _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }

                if (!ValidateUtils.ValidateDouble(section.textBoxPeackVolume.Text, 0, 100000))
                {
                    listBoxGroup.SelectedIndex = selectIndexListBox;
                    section.textBoxPeackVolume.Focus();
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(_loc2.GetString("PeakConsumptionRange") + string.Format(" {0} ", 1) +
                            _loc2.GetString("Till") + string.Format(" {0}", 100000),
                            _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }

                // Проверка наличия вообще уровнемеров для заданного типа
                if (section.comboBoxLevelMeter.SelectedIndex != 0)
                {
                    // For a chosen meter, the stored (controller, index) pair is looked up again
                    // in the database without the Type filter used when filling. A meter no longer
                    // found is reported here rather than reaching First() in GetDataSection.
                    LevelMetersData lmsel = (LevelMetersData)listLm[section.comboBoxLevelMeter.SelectedIndex - 1];
                    using (var db = new FendevikDB())
                    {
                        if (db.LevelMeters.Where(c => c.IdController == lmsel.Id_controller &&
                            c.IndexOnController == lmsel.Index_meter).OrderBy(c => c.IndexOnController).Count() == 0)
                        {
                            listBoxGroup.SelectedIndex = selectIndexListBox;
                            section.comboBoxLevelMeter.Focus();
                            using (new CenterWinDialog(this))
                            {
                                MessageBox.Show(_loc2.GetString("LSNotFound"), _loc.GetString("CAPTION_Error"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            return false;
                        }
                    }
                }


            }
            return true;
        }



        #endregion

        #region GetData



        // save data panel
        private void GetData()
        {
            // GetData runs only after ValidateData has passed, so the parses below rely on that.
            // The order is general, sections 1 to 4, balance, then the communication save.
            GetDataGeneral();

            GetDataSection(_panelSection1, ref Section1);
            GetDataSection(_panelSection2, ref Section2);
            GetDataSection(_panelSection3, ref Section3);
            GetDataSection(_panelSection4, ref Section4);

            GetDataBalance();
            GetComms();
        }

        // save data panel balance
        private void GetDataBalance()
        {
        }

        // save data panel1 - general
        private void GetDataGeneral()
        {
            Tank.Description = _panelGeneral.textBoxName.Text;
            Tank.Note = _panelGeneral.textBoxNote.Text;
            // A comma is replaced by a dot before parsing with FormMain.formatInfo, so "12,5" and
            // "12.5" both give 12.5.
            Tank.Longitude = Convert.ToDecimal(_panelGeneral.textBoxLongitude.Text.Replace(",", "."), FormMain.formatInfo);
            Tank.Latitude = Convert.ToDecimal(_panelGeneral.textBoxLatitude.Text.Replace(",", "."), FormMain.formatInfo);

            // Combo index 0 is the placeholder and stores 0. Any other index i takes list_orgs[i -
            // 1].Id.
            int idx = _panelGeneral.comboBoxOrg.SelectedIndex;
            if (idx == 0)
                Tank.IdOrganization = 0;
            else
                Tank.IdOrganization = list_orgs[idx - 1].Id;

            // SelectedValue is unboxed as long, so the group Id values must be long. The
            // placeholder 0 is stored as null.
            var groupId = (long)_panelGeneral.comboBoxGroup.SelectedValue;
            if (groupId == 0) Tank.IdGroup = null;
            else Tank.IdGroup = groupId;
            
            Tank.ExternCode = long.Parse(_panelGeneral.tbExternCode.Text);
        }

        // save data panel communication
        private void GetComms()
        {
            // Communication is saved only when that panel exists, that is, for a tank with a
            // non-zero Id.
            if (_panelComm != null)
            {
                _panelComm.Save();
            }
        }

        // save data panel_ section
        private void GetDataSection(TankSectionPanel panel, ref DbTankSections SectionDB)
        {
            // Writes one section panel back into its section object, and is skipped for absent
            // sections.
            if (panel != null)
            {
                SectionDB.Description = panel.textBoxDescription.Text;
                SectionDB.Note = panel.textBoxNote.Text;
                SectionDB.Height2 = Convert.ToDouble(panel.textBoxHeight.Text.Replace(",", "."), FormMain.formatInfo);
                SectionDB.LevelHeightLow = Convert.ToDouble(panel.textBoxLevelMin.Text.Replace(",", "."), FormMain.formatInfo);
                SectionDB.LevelHeightUp = Convert.ToDouble(panel.textBoxLevelMax.Text.Replace(",", "."), FormMain.formatInfo);
                SectionDB.VolumeLow = Convert.ToDouble(panel.textBoxVolumeMin.Text.Replace(",", "."), FormMain.formatInfo);
                SectionDB.VolumeUp = Convert.ToDouble(panel.textBoxVolumeMax.Text.Replace(",", "."), FormMain.formatInfo);
                SectionDB.Volume = Convert.ToDouble(panel.textBoxVolumFull.Text.Replace(",", "."), FormMain.formatInfo);
                SectionDB.PeakVolume = Convert.ToDouble(panel.textBoxPeackVolume.Text.Replace(",", "."), FormMain.formatInfo);

                // The invoice minimum is parsed as a double and then converted with
                // Convert.ToInt32, which rounds halves to even: 12.5 gives 12 and 13.5 gives 14.
                SectionDB.VolumeLowInvoice = Convert.ToInt32(Convert.ToDouble(panel.textBoxVolumeMinInvoice.Text.Replace(",", "."), FormMain.formatInfo));
                

                // SectionCrit writes its own values into the section object after the text fields.
                panel.SectionCrit.ToDbTankSections(SectionDB);


                // The fuel combo has no placeholder, so its index is used directly in listFuel.
                var fuel = (FuelData)(listFuel[panel.comboBoxFuel.SelectedIndex]);
                SectionDB.IdFuelType = fuel.Id;
                //Уровнемер
                if (panel.comboBoxLevelMeter.SelectedIndex == 0)
                {
                    SectionDB.IdLevelMeter = 0;
                }
                else
                {
                    // Index 0 stores IdLevelMeter 0. Otherwise the pair at listLm[index - 1] is
                    // looked up and the Id of the first matching meter is stored; First throws
                    // when no row matches, which ValidateDataSection checked just before.
                    LevelMetersData lmsel = (LevelMetersData)listLm[panel.comboBoxLevelMeter.SelectedIndex - 1];

                    using (var db = new FendevikDB())
                    {
                        var list = db.LevelMeters.Where(c => c.IdController == lmsel.Id_controller && c.IndexOnController == lmsel.Index_meter);

                        SectionDB.IdLevelMeter = list.First().Id;
                    }

                }
            }
        }

        #endregion

        #region Save

        /// <summary>
        /// For a new tank (Id 0), DialogResult is set to OK only when no stored tank has the typed
        /// name as its Description; otherwise an error naming it is shown. An existing tank gets OK
        /// without the name check. Field validation itself runs in FormClosing.
        /// </summary>
        private void OKBtn_Click(object sender, EventArgs e)
        {
            using (var db = new FendevikDB())
            {
                var tanks = db.Tanks.Where(c => c.Description == _panelGeneral.textBoxName.Text);

                if (Tank.Id == 0)
                {
                    if (tanks.Count() == 0)
                    {
                        DialogResult = DialogResult.OK;
                    }
                    else
                    { 
                        using (new CenterWinDialog(this))
                        {
                            MessageBox.Show(string.Format(_loc2.GetString("ErrorTankCan"), 
                                _panelGeneral.textBoxName.Text), _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                } 
                else
                {
                    DialogResult = DialogResult.OK;
                }
            }
        }

        // temporal class to operate with fuel
        private class FuelData
        {
            /// <summary>
            /// One fuel type row kept in combo order: its database Id and the LongName shown.
            /// </summary>
            public long Id;
            public string Name;
        }

        // temporal class to operate with level meters     
        private class LevelMetersData
        {
            /// <summary>
            /// Identifies a level meter by controller id and index on that controller.
            /// GetDataSection resolves the pair back to a meter Id.
            /// </summary>
            public long Id_controller;
            public long Index_meter;
        }


        #endregion
    }
}
