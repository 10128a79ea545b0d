/*
 * Drives a settings panel for four level-meter slots, each with a type list, an address box and
 * two buttons, plus a timer checkbox and a critical-level button. Changing a slot's type enables
 * its buttons only for type index 2 and locks the address to "80" for index 3, remembering the
 * previous type in icurrent. The buttons open a parameters dialog or a calibration-table dialog
 * for the matching entries of LevelMetesrList and LevelMetersParamList. The caller must therefore
 * fill both lists with at least four entries before the user clicks. Localized text comes from the
 * static resource managers at the bottom.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SolroNor.Data;
using SolroNor.Source.Config;
using SolroNor.Utils;
using NLog;
using System.Resources;

namespace SolroNor.Config
{
    public partial class ControllerLevelPanel : UserControl
    {
        /// <summary>
        /// Controller settings handed to the critical-level form and replaced only when that form
        /// returns OK.
        /// </summary>
        public DbController Controller = new DbController();
        /// <summary>
        /// Passed through unchanged to the calibration-table form.
        /// </summary>
        public bool CurrentUserAdmin;
        /// <summary>
        /// Indexed 0 to 3 by slot; the parameters dialog gets the entry, and the calibration form
        /// takes its IdLevelMeter.
        /// </summary>
        public List<FendevikDbLevelMeterParams> LevelMetersParamList;

        /// <summary>
        /// Indexed 0 to 3 by slot; an entry's Id selects that slot's rows in LmTable.
        /// </summary>
        public List<DbLevelMeters> LevelMetesrList;
        /// <summary>
        /// Type index each slot held before its latest change, one cell per slot in order; all
        /// cells start at 0.
        /// </summary>
        private int[] icurrent = new int[4];

        public ControllerLevelPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaces the designer tooltips of the eight slot buttons with localized strings from the
        /// dialogs resources.
        /// </summary>
        private void ControllerLevelPanel_Load(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(buttonParamLm1, _loc.GetString("LevelSensorSettings"));
            toolTip1.SetToolTip(buttonParamLm2, _loc.GetString("LevelSensorSettings"));
            toolTip1.SetToolTip(buttonParamLm3, _loc.GetString("LevelSensorSettings"));
            toolTip1.SetToolTip(buttonParamLm4, _loc.GetString("LevelSensorSettings"));

            toolTip1.SetToolTip(buttonParamLmG1, _loc.GetString("CalibrationShartOfLS"));
            toolTip1.SetToolTip(buttonParamLmG2, _loc.GetString("CalibrationShartOfLS"));
            toolTip1.SetToolTip(buttonParamLmG3, _loc.GetString("CalibrationShartOfLS"));
            toolTip1.SetToolTip(buttonParamLmG4, _loc.GetString("CalibrationShartOfLS"));
        }

        private void button1_Click(object sender, EventArgs e)
        {
            ShowParamsDialog(0, cbLevel1);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            ShowParamsDialog(1, cbLevel2);
        }

        private void button3_Click(object sender, EventArgs e)
        {
            ShowParamsDialog(2, cbLevel3);
        }

        private void button4_Click(object sender, EventArgs e)
        {
            ShowParamsDialog(3, cbLevel4);
        }

        /// <summary>
        /// Slot index and type list travel together; the click handlers pair slot 0 with cbLevel1
        /// through slot 3 with cbLevel4.
        /// </summary>
        private void ShowParamsDialog(int index, ComboBox comboxLevel)
        {
            // Type 0 or no selection means no meter in this slot, so there is nothing to
            // configure.
            if (comboxLevel.SelectedIndex == 0 || comboxLevel.SelectedIndex == -1) return;
            if ((index < 0) || (index >= 4)) return;

            // Shown modally; nothing is read back from the dialog after it closes.
            FormLevelMeterOmnicommParams frm =
                new FormLevelMeterOmnicommParams(LevelMetesrList[index])
                {
                    Params = LevelMetersParamList[index]
                };
            frm.ShowDialog(this);
        }

        /// <summary>
        /// Enables both slot buttons only for type 2. Example: switching from 3 to 1 re-enables the
        /// address box and, since icurrent[0] was 3, resets its text from "80" to "1", then stores
        /// 1. The other three handlers repeat this for their own slot.
        /// </summary>
        public void cbLevel1_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonParamLm1.Enabled = cbLevel1.SelectedIndex == 2;
            buttonParamLmG1.Enabled = cbLevel1.SelectedIndex == 2;

            if (cbLevel1.SelectedIndex == 3)
            {
                cbLevelAddress1.Enabled = false;
                cbLevelAddress1.Text = "80";
            }
            else
            {
                cbLevelAddress1.Enabled = true;
            }

            // Runs after the type-3 branch and reads the old type, so leaving type 3 resets the
            // address to "1"; icurrent must be updated only after this check.
            if (icurrent[0] == 3) cbLevelAddress1.Text = "1";
            
            icurrent[0] = cbLevel1.SelectedIndex;
        }

        /// <summary>
        /// Same steps as the slot 1 handler, using icurrent[1] and the slot 2 controls.
        /// </summary>
        public void cbLevel2_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonParamLm2.Enabled = cbLevel2.SelectedIndex == 2;
            buttonParamLmG2.Enabled = cbLevel2.SelectedIndex == 2;

            if (cbLevel2.SelectedIndex == 3)
            {
                cbLevelAddress2.Enabled = false;
                cbLevelAddress2.Text = "80";
            }
            else
            {
                cbLevelAddress2.Enabled = true;
            }

            if (icurrent[1] == 3) cbLevelAddress2.Text = "1";
            
            icurrent[1] = cbLevel2.SelectedIndex;
        }

        /// <summary>
        /// Same steps as the slot 1 handler, using icurrent[2] and the slot 3 controls.
        /// </summary>
        public void cbLevel3_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonParamLm3.Enabled = cbLevel3.SelectedIndex == 2;
            buttonParamLmG3.Enabled = cbLevel3.SelectedIndex == 2;

            if (cbLevel3.SelectedIndex == 3)
            {
                cbLevelAddress3.Enabled = false;
                cbLevelAddress3.Text = "80";
            }
            else
            {
                cbLevelAddress3.Enabled = true;
            }

            if (icurrent[2] == 3) cbLevelAddress3.Text = "1";
            
            icurrent[2] = cbLevel3.SelectedIndex;
        }

        /// <summary>
        /// Same steps as the slot 1 handler, using icurrent[3] and the slot 4 controls.
        /// </summary>
        public void cbLevel4_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonParamLm4.Enabled = cbLevel4.SelectedIndex == 2;
            buttonParamLmG4.Enabled = cbLevel4.SelectedIndex == 2;

            if (cbLevel4.SelectedIndex == 3)
            {
                cbLevelAddress4.Enabled = false;
                cbLevelAddress4.Text = "80";
            }
            else
            {
                cbLevelAddress4.Enabled = true;
            }

            if (icurrent[3] == 3) cbLevelAddress4.Text = "1";
            icurrent[3] = cbLevel4.SelectedIndex;
        }

        private void buttonParamLmG1_Click(object sender, EventArgs e)
        {
            ShowTableDialog(0, cbLevel1);
        }

        private void buttonParamLmG2_Click(object sender, EventArgs e)
        {
            ShowTableDialog(1, cbLevel2);
        }

        private void buttonParamLmG3_Click(object sender, EventArgs e)
        {
            ShowTableDialog(2, cbLevel3);
        }

        private void buttonParamLmG4_Click(object sender, EventArgs e)
        {
            ShowTableDialog(3, cbLevel4);
        }

        /// <summary>
        /// Checks whether the slot's meter already has calibration points, asks before starting a
        /// first chart for a type other than 2, then opens the table form.
        /// </summary>
        private void ShowTableDialog(int index, ComboBox comboxLevel)
        {
            if (comboxLevel.SelectedIndex == 0 || comboxLevel.SelectedIndex == -1) return;
            if ((index < 0) || (index >= 4)) return;

            // Becomes false when LmTable already holds at least one point for this meter.
            var firstUse = true;
            using (var db = new FendevikDB())
            {
                try
                {
                    if (db.LmTable.Where(tt => tt.IdLevelMeter == LevelMetesrList[index].Id).OrderBy(tt => tt.IdPoint)
                            .Count() != 0)
                        firstUse = false;
                }
                catch (Exception ex)
                {
                    // On a read failure the error is logged and shown, and the table form is not
                    // opened.
                    var message = _loc2.GetString("DBTableReadError") + "\r\n" + ex.Message;
                    _logger.Error(ex, message);
                    using (var center = new CenterWinDialog(this.ParentForm))
                    {
                        MessageBox.Show(message, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    return;
                }
            }

            // Only a first chart for a meter whose type is not 2 needs confirmation; any answer
            // but Yes cancels.
            if (firstUse && comboxLevel.SelectedIndex != 2)
            {
                using (var center = new CenterWinDialog(this.ParentForm))
                {
                    if (MessageBox.Show(_loc.GetString("CalibrChartForGaugingRodOnly") + "\r\n\r\n" + _loc.GetString("DoAddCalibrationChart"),
                          _loc.GetString("CAPTION_Warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                        return;
                }
            }

            // LevelMeterType carries the raw type index, so the form sees the same numbering as
            // the type list.
            FormViewCalibrTable frm = new FormViewCalibrTable
            {
                param = LevelMetesrList[index],
                CurrentUserAdmin = CurrentUserAdmin,
                IdLevelMeter = LevelMetersParamList[index].IdLevelMeter,
                LevelMeterType = comboxLevel.SelectedIndex
            };
            frm.ShowDialog(this);

        }

        private void btnConfigCritical_Click(object sender, EventArgs e)
        {
            Source.Utils2.Forms.CriticalLevelForm frm = new Source.Utils2.Forms.CriticalLevelForm();
            frm.Controller = Controller;
            // Cancelling the form leaves Controller as it was.
            if (frm.ShowDialog(this) != DialogResult.OK) return;
            Controller = frm.Controller;
        }

        /// <summary>
        /// The timer checkbox is usable only when at least one slot has a type above 0; otherwise
        /// it is cleared and the timer value is disabled.
        /// </summary>
        private void EnabledCheckBoxData()
        {
            if (cbLevel1.SelectedIndex > 0 || cbLevel2.SelectedIndex > 0 ||
                cbLevel3.SelectedIndex > 0 || cbLevel4.SelectedIndex > 0)
            {
                checkBoxTimer.Enabled = true;
            }
            else
            {
                checkBoxTimer.Enabled = false;
                checkBoxTimer.Checked = false;
                numericUpDownValueTimer.Enabled = false;
            }

        }
        /// <summary>
        /// Checking the box raises the minimum to 1, which NumericUpDown applies by lifting a value
        /// of 0 to 1; unchecking lowers the minimum back to 0. The value therefore stays between 0
        /// and the designer maximum of 32767.
        /// </summary>
        public void checkBoxTimerEventCheckedChnaged(object sender, EventArgs e)
        {
            if (checkBoxTimer.Checked)
            {
                numericUpDownValueTimer.Enabled = true;
                numericUpDownValueTimer.Minimum = 1;
            }
            else
            {
                numericUpDownValueTimer.Enabled = false;
                numericUpDownValueTimer.Minimum = 0;
            }
        }

        /// <summary>
        /// Dialogs resources supply tooltips, captions and prompts; Errors supplies the table-read
        /// error text.
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(ControllerLevelPanel).Assembly);
        public static ResourceManager _loc2 = new ResourceManager("SolroNor.Errors", typeof(ControllerLevelPanel).Assembly);
        /// <summary>
        /// Receives the exception and message when reading LmTable fails.
        /// </summary>
        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
