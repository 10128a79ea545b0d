#region File association

// Projects = SolroNor
// Files = FormFuelArrivalConfig.cs, FormFuelArrivalConfig.Designer.cs

#endregion

#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SolroNor.Data;
using SolroNor.Source;
using static SolroNor.Source.FormReadInfo;
using SolroNor.Source.Utils2.Function;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;
using SolroNor.Source.Reserves;
using SolroNor.Source.Utils2;
using SolroNor.Source.Utils2.Forms;
using NLog;

#endregion

namespace SolroNor.Source.Config
{
    public partial class FormFuelArrivalConfig : Form
    {
        /// <summary>
        /// NLog logger for this form. UpdateLmTable logs a missing level sensor at Info level, and
        /// GetLevelMeterData logs the same case and read failures at Error level.
        /// </summary>
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The pouring record this dialog edits in place. The caller must assign it before the form
        /// is shown, because the Shown handler, InitData and several calculators read it straight
        /// away. GetData writes the accepted values back into the same object and does not copy it.
        /// </summary>
        public DbPourings2 FuelArrival;
        /// <summary>
        /// User id written into FuelArrival.IdUser by GetData. It is used only when the record has
        /// no user yet, meaning IdUser is 0, so an existing author is kept.
        /// </summary>
        public long CurrentUserID;
        /// <summary>
        /// When set, the Shown handler disables the invoice mass box. InitData also shows the
        /// stored invoice volume even if the record has no invoice number yet.
        /// </summary>
        public bool ViewController;
        /// <summary>
        /// Sections of the selected tank, kept in the same order as comboBoxSection.Items. An index
        /// taken from the combo box is used directly as an index into this list, so the two must
        /// always be rebuilt together.
        /// </summary>
        private List<DbTankSections> _listSection = new List<DbTankSections>();
        /// <summary>
        /// Tanks in the same order as comboBoxTank.Items (sorted by Description). The section
        /// loader and the Shown handler map a combo index to a tank id through this list.
        /// </summary>
        private List<DbTanks> _listTanks = new List<DbTanks>();
        /// <summary>
        /// Calibration rows of the selected section's level meter, ordered by IdPoint. CalcLevel
        /// reads them to turn a level into a volume, and an empty list makes every conversion fail.
        /// </summary>
        private List<FendevikDbLevelMeterTable> _listTable = new List<FendevikDbLevelMeterTable>();

        /// <summary>
        /// InitializeComponent also wires every TextChanged, Click, Shown and FormClosing handler
        /// below. Nothing record-specific happens here; all data loading waits for the Shown event,
        /// after the caller has set FuelArrival.
        /// </summary>
        public FormFuelArrivalConfig()
        {
            InitializeComponent();
        }

        #region ** Form Events

        /// <summary>
        /// Load sequence: fill the tank list, preselect the tank that owns the record's section,
        /// load that tank's sections and level-meter table, then copy the record into the controls
        /// with InitData. InitData runs last, so the TextChanged calculators it triggers see the
        /// final section state.
        /// </summary>
        private void FormFuelArrivalConfig_Shown(object sender, EventArgs e)
        {
            if (ViewController)
            {
                // Disabling the box also blocks the double-click that would otherwise make the
                // invoice mass editable.
                textBoxTTN_mass.Enabled = false;
            }
            // Picks the first of the two operation types loaded from resources. The selection is
            // not read back into the record anywhere in this form.
            comboBoxTypeOperation.SelectedIndex = 0;
            using (var db = new FendevikDB())
            {
                // Tanks come from DataManager rather than the open db context. They are sorted so
                // that the combo order and _listTanks order match item for item.
                foreach (var t in ((IEnumerable<DbTanks>) DataManager.Instance.GetTankList()).OrderBy(c => c.Description)
                )
                {
                    _listTanks.Add(t);
                    comboBoxTank.Items.Add(t.Description);
                }
                // Looks up the record's current section (by FuelArrival.IdSection) only to find
                // which tank to preselect. For a new record with no matching section, no tank is
                // selected and the user must choose one.
                var tank_section = db.TankSections.Where(c => c.IsDeleted != 0 && c.Id == FuelArrival.IdSection)
                    .OrderBy(c => c.Description);
                if (tank_section.Count() != 0)
                {
                    for (var i = 0; i < _listTanks.Count(); i++)
                    {
                        if (_listTanks[i].Id == tank_section.First().IdTank)
                        {
                            // Setting SelectedIndex fires comboBoxLevelMeter_SelectedIndexChanged
                            // through the designer wiring, which loads the sections of this tank.
                            comboBoxTank.SelectedIndex = i;
                        }
                    }
                }
            }

            // Explicit call so sections and the calibration table are loaded for whatever tank is
            // now selected. With no tank selected it only reaches UpdateLmTable, which returns
            // early because no section is selected. When a tank was just preselected, this
            // rebuilds the same lists a second time.
            comboBoxLevelMeter_SelectedIndexChanged(null, null);

            InitData();
        }

        /// <summary>
        /// Loads the calibration table of the level meter attached to the selected section into
        /// _listTable, for use by the metre-stick volume calculation. It does nothing while no
        /// section is selected.
        /// </summary>
        private void UpdateLmTable()
        {
            if (comboBoxSection.SelectedIndex < 0)
            {
                return;
            }
            using (var db = new FendevikDB())
            {
                var section = _listSection[comboBoxSection.SelectedIndex];
                // A section references at most one level meter by IdLevelMeter. The ordering only
                // matters for which row First() returns if several match.
                var s = db.LevelMeters.Where(lm => lm.Id == section.IdLevelMeter)
                    .OrderBy(lm => lm.IndexOnController);
                if (s.Count() == 0)
                {
                    var smsg = _loc2.GetString("LevelSensorNotFound");
                    _logger.Info("Оформление поступления топлива. " + smsg);
                    // The missing-sensor message box is shown only for a record without an invoice
                    // number, so reopening an existing record only logs it. Both branches leave
                    // the form usable, with manual entry.
                    if (FuelArrival.InvoiceNumber.Length == 0)

                    {
                        using (new CenterWinDialog(this))
                        {
                            MessageBox.Show(smsg, _loc.GetString("CAPTION_Info"), MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
                            return;
                        }
                    }
                }
                else
                {
                    var levelMeter = s.First();
                    var table = db.LmTable.Where(lm_t => lm_t.IdLevelMeter == levelMeter.Id).OrderBy(lm_t => lm_t.IdPoint);
                    // Replaces the whole table so rows of a previously selected section are not
                    // mixed in.
                    _listTable = table.ToList(); //FendevikDbLevelMeterTable
                }
            }

        }

        /// <summary>
        /// Converts two levels into volumes through the calibration table and returns end minus
        /// start. For example, levels converting to 3200 and 11700 litres give a delta of 8500. If
        /// either level cannot be converted, it returns false and delta_volume stays 0.
        /// </summary>
        private bool CalcDeltaLevel(double first_mm, double end_mm, out double delta_volume)
        {
            delta_volume = 0;
            if (!CalcLevel(first_mm, out var volume_first))
            {
                return false;
            }
            if (!CalcLevel(end_mm, out var volume_end))
            {
                return false;
            }
            delta_volume = volume_end - volume_first;
            return true;
        }

        /// <summary>
        /// Linear interpolation in the calibration table. It scans rows in list order and stops at
        /// the first row whose Levelmm is greater than or equal to the level, so it relies on
        /// Levelmm rising along the IdPoint order. An exact match returns that row's volume, and a
        /// level below the first row returns the first row's volume. A level above the last row, or
        /// an empty table, returns false.
        /// </summary>
        private bool CalcLevel(double level_mm, out double volume)
        {
            volume = 0;
            if (_listTable.Count() == 0)
            {
                return false;
            }
            var interval_index = -1;
            var up = new FendevikDbLevelMeterTable();
            for (var i = 0; i < _listTable.Count(); i++)
            {
                up = _listTable[i];
                if (level_mm == up.Levelmm)
                {
                    volume = up.Volume;
                    return true;
                }
                if (level_mm < up.Levelmm)
                {
                    interval_index = i;
                    break;
                }
            }
            // No row was above the level, so the level lies beyond the top of the table and
            // extrapolation is not attempted.
            if (interval_index == -1)
            {
                return false;
            }
            if (interval_index == 0)
            {
                volume = _listTable[0].Volume;
                return true;
            }
            // Example: down row (1000, 5000 L), up row (1100, 5600 L), level 1050. Then
            // level_segment is 100, level_value is 50, k is 0.5, volume_segment is 600, and the
            // volume is 600 × 0.5 + 5000 = 5300.
            var down = _listTable[interval_index - 1];
            var level_segment = up.Levelmm - down.Levelmm;
            var level_value = level_mm - down.Levelmm;
            // The float cast forces non-integer division even if Levelmm is an integer type, so k
            // is a fraction between 0 and 1.
            var k = level_value / (float) level_segment;
            var volume_segment = up.Volume - down.Volume;
            volume = volume_segment * k + down.Volume;
            return true;
        }

        /// <summary>
        /// Copies the record into the controls, rounding stored values to two decimals for display.
        /// Each assignment to a text box fires its TextChanged handler, so the delta and mass boxes
        /// are recalculated as a side effect.
        /// </summary>
        private void InitData()
        {
            if (FuelArrival.InvoiceNumber == null)
            {
                // Normalising null to empty lets the Length checks here and in UpdateLmTable treat
                // "no invoice yet" uniformly.
                FuelArrival.InvoiceNumber = string.Empty;
            }
            textBoxTTN_number.Text = FuelArrival.InvoiceNumber;
            // Invoice figures are shown only for a record that already has an invoice number; a
            // new record starts with empty invoice boxes.
            if (FuelArrival.InvoiceNumber.Length != 0)
            {
                textBoxTTN_volume.Text = Math.Round(FuelArrival.InvoiceVolume, 2).ToString();
                textBoxTTN_density.Text = Math.Round(FuelArrival.InvoiceDensity, 2).ToString();
                textBoxTTN_temperature.Text = Math.Round(FuelArrival.InvoiceTemperature, 2).ToString();
                textBoxTTN_mass.Text = Math.Round(FuelArrival.InvoiceMass, 2).ToString();
            }
            else if (ViewController)
            {
                textBoxTTN_volume.Text = Math.Round(FuelArrival.InvoiceVolume, 2).ToString();
            }
            // Date-time fields are stored as DateTime tick counts, with 0 meaning not yet set. In
            // that case only the date picker gets the current date, and the invoice time picker
            // keeps its default.
            if (FuelArrival.InvoiceDateTime == 0)
            {
                dateTimePickerTTN.Value = DateTime.Now;
            }
            else
            {
                dateTimePickerTTN.Value = new DateTime(FuelArrival.InvoiceDateTime);
                dateTimePickerTTNtime.Value = new DateTime(FuelArrival.InvoiceDateTime);
            }

            // The measured start values (level, volume, density, temperature) are shown only when
            // a start time exists. Otherwise the boxes stay empty for manual entry or a
            // level-meter read.
            if (FuelArrival.StartDateTime == 0)
            {
                dateTimePickerBeginDate.Value = DateTime.Now;
                dateTimePickerBeginTime.Value = DateTime.Now;
            }
            else
            {
                dateTimePickerBeginDate.Value = new DateTime(FuelArrival.StartDateTime);
                dateTimePickerBeginTime.Value = new DateTime(FuelArrival.StartDateTime);
                textBoxBeginLevel.Text = Math.Round(FuelArrival.StartLevel, 2).ToString();
                textBoxBeginVolume.Text = Math.Round(FuelArrival.StartVolume, 2).ToString();
                textBoxBeginDensity.Text = Math.Round(FuelArrival.StartDensity, 2).ToString();
                textBoxBeginTemp.Text = Math.Round(FuelArrival.StartTemperature, 2).ToString();
            }

            if (FuelArrival.EndDateTime == 0)
            {
                dateTimePickerEndDate.Value = DateTime.Now;
                dateTimePickerEndTime.Value = DateTime.Now;
            }
            else
            {
                dateTimePickerEndDate.Value = new DateTime(FuelArrival.EndDateTime);
                dateTimePickerEndTime.Value = new DateTime(FuelArrival.EndDateTime);
                textBoxEndLevel.Text = Math.Round(FuelArrival.EndLevel, 2).ToString();
                textBoxEndVolume.Text = Math.Round(FuelArrival.EndVolume, 2).ToString();
                textBoxEndDensity.Text = Math.Round(FuelArrival.EndDensity, 2).ToString();
                textBoxEndTemp.Text = Math.Round(FuelArrival.EndTemperature, 2).ToString();
            }

            // Zero tank-truck values are treated as unset and leave the boxes empty, unlike price
            // and metre-stick values, which are always shown even when 0.
            if (FuelArrival.TankTruckVolume != 0)
            {
                textBoxAutoVolume.Text = FuelArrival.TankTruckVolume.ToString();
            }

            if (FuelArrival.TankTruckDensity != 0)
            {
                textBoxAutoDensity.Text = FuelArrival.TankTruckDensity.ToString();
            }

            textBoxPrice.Text = FuelArrival.Price.ToString();
            textBoxMetreStickStart.Text = Math.Round(FuelArrival.MetreStickStart, 2).ToString();
            textBoxMetreStickEnd.Text = Math.Round(FuelArrival.MetreStickEnd, 2).ToString();
            textBoxMetreStickDelta.Text = Math.Round(FuelArrival.MetreStickDeltaVolume, 2).ToString();
        }

        /// <summary>
        /// Runs on a tank change. It rebuilds _listSection and the section combo in matching order,
        /// reselects the record's section if it belongs to this tank, and then refreshes the
        /// calibration table.
        /// </summary>
        private void comboBoxLevelMeter_SelectedIndexChanged(object sender, EventArgs e)
        {
            using (var db = new FendevikDB())
            {
                if (comboBoxTank.SelectedIndex != -1)
                {
                    var sections = db.TankSections.Where(c => c.IdTank == _listTanks[comboBoxTank.SelectedIndex].Id)
                        .OrderBy(c => c.Description);
                    // Both collections are cleared before refilling so that combo index i keeps
                    // pointing at _listSection[i].
                    _listSection.Clear();
                    comboBoxSection.Items.Clear();
                    var index = 0;
                    if (sections.Count() != 0)
                    {
                        foreach (var s in sections)
                        {
                            _listSection.Add(s);
                            // The item text shows the section description with its volume and the
                            // localized litre unit. GetData maps the selection back through
                            // _listSection, not through this text.
                            comboBoxSection.Items.Add(s.Description + " (" + s.Volume + " " + _loc.GetString("OfLitre") + ")");
                            if (s.Id == FuelArrival.IdSection)
                            {
                                // If the record's section is not in this tank, nothing is
                                // selected, UpdateLmTable returns early, and the section must be
                                // chosen by hand.
                                comboBoxSection.SelectedIndex = index;
                            }
                            index++;
                        }
                    }
                }
            }
            // Called even when no tank is selected; the SelectedIndex guard in UpdateLmTable makes
            // that a no-op.
            UpdateLmTable();
        }

        /// <summary>
        /// Validation and saving happen only when closing with OK (the OK button's DialogResult and
        /// the form's AcceptButton). Cancel or the window close box exits without touching
        /// FuelArrival.
        /// </summary>
        private void FormFuelArrivalConfig_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                return;
            }
            if (!ValidateData() || !GetData())
            {
                // Cancelling the close keeps the dialog open with the user's input, after a failed
                // check or after declining a confirmation prompt.
                e.Cancel = true;
                return;
            }
        }

        #endregion

        #region ** Data Validation

        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure. The tank and section
        /// check comes first because the later steps, and GetData, index _listSection with the
        /// section combo's SelectedIndex.
        /// </summary>
        private bool ValidateData()
        {
            if (!ValidateDataMandatory())
            {
                return false;
            }
            if (!ValidateDataMandatory2())
            {
                return false;
            }
            if (!ValidateTTN())
            {
                return false;
            }
            if (!ValidateBegin())
            {
                return false;
            }
            if (!ValidateEnd())
            {
                return false;
            }
            if (!ValidateMetreStick())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the two metre-stick level boxes against 0–6000 and the computed volume delta
        /// against 0–600000. A negative delta therefore fails. Each failure shows its own error box
        /// and returns false. UpdateMetreStickDelta calls this too, so those boxes can also appear
        /// during a recalculation.
        /// </summary>
        private bool ValidateMetreStick()
        {
            if (!ValidateUtils.ValidateDouble(textBoxMetreStickStart.Text, 0, 6000))
            {
                textBoxMetreStickStart.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("GaugingRodDrainStartError"),
                        _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            if (!ValidateUtils.ValidateDouble(textBoxMetreStickEnd.Text, 0, 6000))
            {
                textBoxMetreStickEnd.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("GaugingRodDrainEndError"),
                        _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            if (!ValidateUtils.ValidateDouble(textBoxMetreStickDelta.Text, 0, 600000))
            {
                textBoxMetreStickEnd.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("VolumeChangeGaugingRodError"),
                        _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Two kinds of problem are handled. A value that is present but out of range or unparsable
        /// is an immediate error. A value that is missing is collected into msg, and the user may
        /// still confirm saving with Yes. The end volume is not checked here because
        /// ValidateDataMandatory2 already requires it.
        /// </summary>
        private bool ValidateEnd()
        {
            var msg = string.Empty;
            if (textBoxEndLevel.Text.Length == 0)
            {
                msg += _loc.GetString("DrainEndLevelNotSet") + "\n";
            }
            else if (!ValidateUtils.ValidateDouble(textBoxEndLevel.Text, 0, 6000))
            {
                textBoxEndLevel.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("DrainEndLevelError"),
                        _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            if (textBoxEndDensity.Text.Length == 0)
            {
                msg += _loc.GetString("DrainEndDensityNotSet") + "\n";
            }
            else if (!ValidateUtils.ValidateDouble(textBoxEndDensity.Text, 500, 1000))
            {
                textBoxEndDensity.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("DrainEndDensityError"),
                        _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            if (textBoxEndTemp.Text.Length == 0)
            {
                msg += _loc.GetString("DrainEndTemperatureNotSet") + "\n";
            }
            else if (!ValidateUtils.ValidateDouble(textBoxEndTemp.Text, -50, 100))
            {
                textBoxEndTemp.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("DrainEndTemperatureError"),
                        _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            // Mass has no range check because it is normally filled by CalcMass2. An empty mass
            // usually means density or volume is missing or out of range.
            if (textBoxEndMass.Text.Length == 0)
            {
                msg += _loc.GetString("DrainEndMassNotSet") + "\n";
            }
            if (msg.Length == 0)
            {
                return true;
            }
            // A single prompt lists every missing field, each line taken from resources, and
            // answering No blocks the close.
            if (MessageBox.Show(msg + "\n" + _loc.GetString("DoContinue"),
                _loc.GetString("CAPTION_Error"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same scheme as ValidateEnd, applied to the start-of-drain measurements.
        /// </summary>
        private bool ValidateBegin()
        {
            var msg = string.Empty;
            if (textBoxBeginLevel.Text.Length == 0)
            {
                msg += _loc.GetString("DrainStartLevelNotSet") + "\n";
            }
            else if (!ValidateUtils.ValidateDouble(textBoxBeginLevel.Text, 0, 6000))
            {
                textBoxBeginLevel.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("DrainStartLevelError"),
                        _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            if (textBoxBeginDensity.Text.Length == 0)
            {
                msg += _loc.GetString("DrainStartDensityNotSet") + "\n";
            }
            else if (!ValidateUtils.ValidateDouble(textBoxBeginDensity.Text, 500, 1000))
            {
                textBoxBeginDensity.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("DrainStartDensityError"),
                        _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            if (textBoxBeginTemp.Text.Length == 0)
            {
                msg += _loc.GetString("DrainStartTemperatureNotSet") + "\n";
            }
            else if (!ValidateUtils.ValidateDouble(textBoxBeginTemp.Text, -50, 100))
            {
                textBoxBeginTemp.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("DrainStartTemperatureError"),
                        _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            if (textBoxBeginMass.Text.Length == 0)
            {
                msg += _loc.GetString("DrainStartMassNotSet") + "\n";
            }
            if (msg.Length == 0)
            {
                return true;
            }
            if (MessageBox.Show(msg + "\n" + _loc.GetString("DoContinue"),
                _loc.GetString("CAPTION_Error"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same missing-versus-invalid scheme for the invoice fields. The invoice number has no
        /// format check; it only triggers the missing-field prompt when empty.
        /// </summary>
        private bool ValidateTTN()
        {
            var msg = string.Empty;
            if (textBoxTTN_number.Text.Length == 0)
            {
                msg += _loc.GetString("InvoiceNumberNotSet") + "\n";
            }
            if (textBoxTTN_volume.Text.Length == 0)
            {
                msg += _loc.GetString("InvoiceVolumeNotSet") + "\n";
            }
            else if (!ValidateUtils.ValidateDouble(textBoxTTN_volume.Text, 0, 1000000))
            {
                textBoxTTN_volume.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("VolumeByInvoiceError"),
                        _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            if (textBoxTTN_density.Text.Length == 0)
            {
                msg += _loc.GetString("InvoiceDensityNotSet") + "\n";
            }
            else if (!ValidateUtils.ValidateDouble(textBoxTTN_density.Text, 500, 1000))
            {
                textBoxTTN_density.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("DensityByInvoiceError"),
                        _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            if (textBoxTTN_temperature.Text.Length == 0)
            {
                msg += _loc.GetString("InvoiceTemperatureNotSet") + "\n";
            }
            else if (!ValidateUtils.ValidateDouble(textBoxTTN_temperature.Text, -50, 100))
            {
                textBoxTTN_temperature.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("TemperatureByInvoiceError"),
                        _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            if (textBoxTTN_mass.Text.Length == 0)
            {
                msg += _loc.GetString("InvoiceMassNotSet") + "\n";
            }
            else if (!ValidateUtils.ValidateDouble(textBoxTTN_mass.Text, 0, 1000000))
            {
                textBoxTTN_mass.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("MassByInvoiceError"),
                        _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            if (msg.Length == 0)
            {
                return true;
            }
            if (MessageBox.Show(msg + "\n" + _loc.GetString("DoContinue"),
                _loc.GetString("CAPTION_Error"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The precondition for any code that indexes _listSection or reads a level meter. The
        /// level-meter buttons call it before GetLevelMeterData for that reason.
        /// </summary>
        private bool ValidateDataMandatory()
        {
            if (comboBoxTank.SelectedIndex == -1)
            {
                comboBoxTank.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("TankNotChosen"), _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    return false;
                }
            }
            if (comboBoxSection.SelectedIndex == -1)
            {
                comboBoxSection.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("TankSectionNotChosen"), _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Start volume, end volume and price are required outright, with no continue prompt.
        /// GetData parses these three boxes without an emptiness check, so it depends on this check
        /// having passed. The lower price bound of 0.0001 rejects a zero price.
        /// </summary>
        private bool ValidateDataMandatory2()
        {
            if (!ValidateUtils.ValidateDouble(textBoxBeginVolume.Text, 0, 100000))
            {
                textBoxBeginVolume.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("DrainStartVolumeNotSetOrErr"), _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            if (!ValidateUtils.ValidateDouble(textBoxEndVolume.Text, 0, 100000))
            {
                textBoxEndVolume.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("DrainEndVolumeNotSetOrErr"), _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            if (!ValidateUtils.ValidateDouble(textBoxPrice.Text, 0.0001, 1000000))
            {
                textBoxPrice.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("PricePerLitreNotSetOrErr"), _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region ** Form Data Receiving

        /// <summary>
        /// Writes the dialog values back into FuelArrival. It runs only after ValidateData has
        /// passed, so the parsed boxes are known to be valid. Optional boxes that are empty leave
        /// the stored field unchanged instead of zeroing it. It returns false only when the user
        /// declines the invoice-volume change prompt.
        /// </summary>
        private bool GetData()
        {
            var bChangeTTNVolume = false;
            var fdelta = 0.0;
            // Once the record has been saved at least once (FirstEdit false), a change of the
            // invoice volume is treated as a correction. It is measured against the stored
            // InvoiceVolume and must be confirmed.
            if (!FuelArrival.FirstEdit && textBoxTTN_volume.Text.Length != 0)
            {
                // Commas are replaced by points before parsing with FormMain.formatInfo, so both
                // separators can be typed. The same pattern is used for every numeric box in this
                // form.
                fdelta = Math.Round(Convert.ToDouble(textBoxTTN_volume.Text.Replace(",", "."), FormMain.formatInfo), 2) -
                             FuelArrival.InvoiceVolume;
                // Differences below 0.01 are treated as no change, which matches the two-decimal
                // rounding applied on both sides.
                if (Math.Abs(fdelta) >= 0.01)
                {
                    // The prompt shows the change together with the current InvoiceVolumeReal and
                    // the accumulated InvoiceVolumeDelta, all with two decimals.
                    var sMsg = string.Format(_loc.GetString("InvoiceVolumeChanged1") +
                                             " \"{0:0.00}\" " +
                                             _loc.GetString("OfLitre") + ".\r\n\r\n" +
                                             _loc.GetString("InvoiceVolumeChanged2") +
                                             " - \"{1:0.00}\" " + _loc.GetString("OfLitre") + ".\r\n" +
                                             _loc.GetString("InvoiceVolumeChanged3") +
                                             " \"{2:0.00}\" " + _loc.GetString("OfLitre") + ".\r\n\r\n" +
                                             _loc.GetString("DoContinue"), fdelta,
                        FuelArrival.InvoiceVolumeReal, FuelArrival.InvoiceVolumeDelta);
                    using (new CenterWinDialog(this))
                    {
                        if (MessageBox.Show(sMsg, _loc.GetString("CAPTION_Info"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Information) != DialogResult.Yes)
                        {
                            return false;
                        }
                        bChangeTTNVolume = true;
                    }
                }
            }
            // This index is valid because ValidateDataMandatory ran earlier in ValidateData.
            FuelArrival.IdSection = _listSection[comboBoxSection.SelectedIndex].Id;
            if (FuelArrival.IdUser == 0)
            {
                FuelArrival.IdUser = CurrentUserID;
            }
            FuelArrival.InvoiceNumber = textBoxTTN_number.Text;
            if (textBoxTTN_volume.Text.Length != 0)
            {
                if (!FuelArrival.FirstEdit)
                {
                    FuelArrival.InvoiceVolume = Math.Round(Convert.ToDouble(textBoxTTN_volume.Text.Replace(",", "."), FormMain.formatInfo), 2);
                    if (bChangeTTNVolume)
                    {
                        // Corrections accumulate. For example, with stored 10000, typed 10050.5
                        // and an existing delta of 0, the new InvoiceVolume is 10050.5 and
                        // InvoiceVolumeDelta becomes 50.5, while InvoiceVolumeReal keeps the
                        // first-saved 10000.
                        FuelArrival.InvoiceVolumeDelta += fdelta;
                    }
                }
                else
                {
                    // On the first save the typed volume becomes the baseline. InvoiceVolumeReal
                    // is set equal to it, the delta is reset to 0, and FirstEdit is cleared so
                    // later edits go through the correction path.
                    FuelArrival.FirstEdit = false;
                    FuelArrival.InvoiceVolume = Math.Round(Convert.ToDouble(textBoxTTN_volume.Text.Replace(",", "."), FormMain.formatInfo), 2);
                    FuelArrival.InvoiceVolumeDelta = 0;
                    FuelArrival.InvoiceVolumeReal = FuelArrival.InvoiceVolume;
                }
            }
            if (textBoxTTN_density.Text.Length != 0)
            {
                FuelArrival.InvoiceDensity = Math.Round(Convert.ToDouble(textBoxTTN_density.Text.Replace(",", "."), FormMain.formatInfo), 2);
            }
            if (textBoxTTN_temperature.Text.Length != 0)
            {
                FuelArrival.InvoiceTemperature = Math.Round(Convert.ToDouble(textBoxTTN_temperature.Text.Replace(",", "."), FormMain.formatInfo), 2);
            }
            if (textBoxTTN_mass.Text.Length != 0)
            {
                FuelArrival.InvoiceMass = Math.Round(Convert.ToDouble(textBoxTTN_mass.Text.Replace(",", "."), FormMain.formatInfo), 2);
            }
            // Each timestamp joins the date from one picker with the time of day from its paired
            // picker. ConvertUtils.GetDateTimeUnspecified produces the stored value that InitData
            // later reads back as DateTime ticks.
            FuelArrival.InvoiceDateTime = ConvertUtils.GetDateTimeUnspecified(dateTimePickerTTN.Value.Date.Add(dateTimePickerTTNtime.Value.TimeOfDay));
            FuelArrival.StartDateTime = ConvertUtils.GetDateTimeUnspecified(dateTimePickerBeginDate.Value.Date.Add(dateTimePickerBeginTime.Value.TimeOfDay));
            if (textBoxBeginLevel.Text.Length != 0)
            {
                FuelArrival.StartLevel = Math.Round(Convert.ToDouble(textBoxBeginLevel.Text.Replace(",", "."), FormMain.formatInfo), 2);
            }
            FuelArrival.StartVolume = Math.Round(Convert.ToDouble(textBoxBeginVolume.Text.Replace(",", "."), FormMain.formatInfo), 2);
            if (textBoxBeginDensity.Text.Length != 0)
            {
                FuelArrival.StartDensity = Math.Round(Convert.ToDouble(textBoxBeginDensity.Text.Replace(",", "."), FormMain.formatInfo), 2);
            }
            if (textBoxBeginTemp.Text.Length != 0)
            {
                FuelArrival.StartTemperature = Math.Round(Convert.ToDouble(textBoxBeginTemp.Text.Replace(",", "."), FormMain.formatInfo), 2);
            }
            FuelArrival.EndDateTime = ConvertUtils.GetDateTimeUnspecified(dateTimePickerEndDate.Value.Date.Add(dateTimePickerEndTime.Value.TimeOfDay));
            if (textBoxEndLevel.Text.Length != 0)
            {
                FuelArrival.EndLevel = Math.Round(Convert.ToDouble(textBoxEndLevel.Text.Replace(",", "."), FormMain.formatInfo), 2);
            }
            FuelArrival.EndVolume = Math.Round(Convert.ToDouble(textBoxEndVolume.Text.Replace(",", "."), FormMain.formatInfo), 2);
            if (textBoxEndDensity.Text.Length != 0)
            {
                FuelArrival.EndDensity = Math.Round(Convert.ToDouble(textBoxEndDensity.Text.Replace(",", "."), FormMain.formatInfo), 2);
            }
            if (textBoxEndTemp.Text.Length != 0)
            {
                FuelArrival.EndTemperature = Math.Round(Convert.ToDouble(textBoxEndTemp.Text.Replace(",", "."), FormMain.formatInfo), 2);
            }
            if (textBoxAutoVolume.Text.Length != 0)
            {
                FuelArrival.TankTruckVolume = Math.Round(Convert.ToDouble(textBoxAutoVolume.Text.Replace(",", "."), FormMain.formatInfo), 2);
            }
            if (textBoxAutoDensity.Text.Length != 0)
            {
                FuelArrival.TankTruckDensity = Math.Round(Convert.ToDouble(textBoxAutoDensity.Text.Replace(",", "."), FormMain.formatInfo), 2);
            }
            FuelArrival.Price = Math.Round(Convert.ToDouble(textBoxPrice.Text.Replace(",", "."), FormMain.formatInfo), 2);
            // DateTimeOperation is set only once, on the first save, while DateTimeCorrection is
            // refreshed on every accepted save.
            if (FuelArrival.DateTimeOperation == 0)
            {
                FuelArrival.DateTimeOperation = ConvertUtils.GetDateTimeUnspecified(DateTime.Now);
            }
            FuelArrival.DateTimeCorrection = ConvertUtils.GetDateTimeUnspecified(DateTime.Now);
            // Actual received litres equal end volume minus start volume. For example, 25000 −
            // 5000 gives 20000. It uses the two-decimal values just stored.
            FuelArrival.FactLitre = FuelArrival.EndVolume - FuelArrival.StartVolume;
            // Recomputes the metre-stick delta from the current start and end boxes and the
            // calibration table before the box is read, so the saved delta matches the saved
            // levels. The delta is 0 when the table cannot convert them.
            UpdateMetreStickDelta();
            FuelArrival.MetreStickStart = Math.Round(Convert.ToDouble(textBoxMetreStickStart.Text.Replace(",", "."), FormMain.formatInfo), 2);
            FuelArrival.MetreStickEnd = Math.Round(Convert.ToDouble(textBoxMetreStickEnd.Text.Replace(",", "."), FormMain.formatInfo), 2);
            FuelArrival.MetreStickDeltaVolume = Math.Round(Convert.ToDouble(textBoxMetreStickDelta.Text.Replace(",", "."), FormMain.formatInfo), 2);
            return true;
        }

        /// <summary>
        /// A start volume change affects both the volume delta and the start mass. The start mass
        /// change then cascades into CalcMassDelta through textBoxBeginMass_TextChanged.
        /// </summary>
        private void textBoxBeginVolume_TextChanged(object sender, EventArgs e)
        {
            CalcVolumeDelta();
            CalcMass1();
        }

        private void textBoxEndVolume_TextChanged(object sender, EventArgs e)
        {
            CalcVolumeDelta();
            CalcMass2();
        }

        /// <summary>
        /// Shows end minus start volume, and shows an empty box when either side is missing or
        /// outside 0–100000, so a half-filled form never displays a stale difference.
        /// </summary>
        private void CalcVolumeDelta()
        {
            bool bStartValid = ValidateUtils.ValidateDouble(textBoxBeginVolume.Text, 0, 100000);
            bool bEndValid = ValidateUtils.ValidateDouble(textBoxEndVolume.Text, 0, 100000);
            if ((!bStartValid) || (!bEndValid))
            {
                textBoxDeltaVolume.Text = string.Empty;
                return;
            }
            double fBegin = Math.Round( Convert.ToDouble(textBoxBeginVolume.Text.Replace(",", "."), FormMain.formatInfo), 2);
            double fEnd = Math.Round( Convert.ToDouble(textBoxEndVolume.Text.Replace(",", "."), FormMain.formatInfo), 2);
            textBoxDeltaVolume.Text = (fEnd - fBegin).ToString();
        }

        private void textBoxBeginTemp_TextChanged(object sender, EventArgs e)
        {
            CalcTempDelta();
        }

        private void textBoxEndTemp_TextChanged(object sender, EventArgs e)
        {
            CalcTempDelta();
        }

        /// <summary>
        /// Same delta rule for temperature, using the −50 to 100 range of the validators.
        /// </summary>
        private void CalcTempDelta()
        {
            bool bStartValid = ValidateUtils.ValidateDouble(textBoxBeginTemp.Text, -50, 100);
            bool bEndValid = ValidateUtils.ValidateDouble(textBoxEndTemp.Text, -50, 100);
            if ((!bStartValid) || (!bEndValid))
            {
                textBoxDeltaTemp.Text = string.Empty;
                return;
            }
            double fBegin = Math.Round( Convert.ToDouble(textBoxBeginTemp.Text.Replace(",", "."), FormMain.formatInfo), 2);
            double fEnd = Math.Round( Convert.ToDouble(textBoxEndTemp.Text.Replace(",", "."), FormMain.formatInfo), 2);
            textBoxDeltaTemp.Text = (fEnd - fBegin).ToString();
        }

        private void textBoxBeginDensity_TextChanged(object sender, EventArgs e)
        {
            CalcMass1();
        }

        private void textBoxEndDensity_TextChanged(object sender, EventArgs e)
        {
            CalcMass2();
        }

        /// <summary>
        /// Start mass equals density times volume divided by 1000, shown with one decimal. For
        /// example, 750 × 20000 / 1000 = 15000.0. Writing the box fires
        /// textBoxBeginMass_TextChanged, which updates the mass delta.
        /// </summary>
        private void CalcMass1()
        {

            bool bStartValid = ValidateUtils.ValidateDouble(textBoxBeginDensity.Text, 500, 1000);
            bool bVolumeValid = ValidateUtils.ValidateDouble(textBoxBeginVolume.Text, 0, 100000);
            if ((!bStartValid) || (!bVolumeValid))
            {
                textBoxBeginMass.Text = string.Empty;
                return;
            }
            double fDensity = Math.Round( Convert.ToDouble(textBoxBeginDensity.Text.Replace(",", "."), FormMain.formatInfo), 2);
            double fVolume = Math.Round( Convert.ToDouble(textBoxBeginVolume.Text.Replace(",", "."), FormMain.formatInfo), 2);
            textBoxBeginMass.Text = string.Format("{0:0.0}", (fDensity * fVolume / 1000));
        }

        /// <summary>
        /// End-of-drain twin of CalcMass1. Its result feeds CalcMassDelta through
        /// textBoxEndMass_TextChanged.
        /// </summary>
        private void CalcMass2()
        {
            var bStartValid = ValidateUtils.ValidateDouble(textBoxEndDensity.Text, 500, 1000);
            var bVolumeValid = ValidateUtils.ValidateDouble(textBoxEndVolume.Text, 0, 100000);
            if (!bStartValid || !bVolumeValid)
            {
                textBoxEndMass.Text = string.Empty;
                return;
            }
            var fDensity = Math.Round(Convert.ToDouble(textBoxEndDensity.Text.Replace(",", "."), FormMain.formatInfo), 2);
            var fVolume = Math.Round( Convert.ToDouble(textBoxEndVolume.Text.Replace(",", "."), FormMain.formatInfo), 2);
            textBoxEndMass.Text = string.Format("{0:0.0}", (fDensity * fVolume / 1000));
        }

        private void textBoxBeginMass_TextChanged(object sender, EventArgs e)
        {
            CalcMassDelta();
        }

        private void textBoxEndMass_TextChanged(object sender, EventArgs e)
        {
            CalcMassDelta();
        }

        /// <summary>
        /// Subtracts the start mass from the end mass, both re-parsed from their boxes. This runs
        /// whenever either mass box changes, including when CalcMass1 or CalcMass2 clears it.
        /// </summary>
        private void CalcMassDelta()
        {
            var bStartValid = ValidateUtils.ValidateDouble(textBoxBeginMass.Text, 0, 100000);
            var bEndValid = ValidateUtils.ValidateDouble(textBoxEndMass.Text, 0, 100000);
            if (!bStartValid || !bEndValid)
            {
                textBoxDeltaMass.Text = string.Empty;
                return;
            }
            var fBegin = Math.Round( Convert.ToDouble(textBoxBeginMass.Text.Replace(",", "."), FormMain.formatInfo), 2);
            var fEnd = Math.Round( Convert.ToDouble(textBoxEndMass.Text.Replace(",", "."), FormMain.formatInfo), 2);
            textBoxDeltaMass.Text = string.Format("{0:0.0}", fEnd - fBegin);
        }

        private void textBoxBeginLevel_TextChanged(object sender, EventArgs e)
        {
            CalcLevelDelta();
        }

        private void textBoxEndLevel_TextChanged(object sender, EventArgs e)
        {
            CalcLevelDelta();
        }

        /// <summary>
        /// Level delta accepts levels up to 100000, wider than the 0–6000 that ValidateBegin and
        /// ValidateEnd enforce on save.
        /// </summary>
        private void CalcLevelDelta()
        {
            bool bStartValid = ValidateUtils.ValidateDouble(textBoxBeginLevel.Text, 0, 100000);
            bool bEndValid = ValidateUtils.ValidateDouble(textBoxEndLevel.Text, 0, 100000);
            if ((!bStartValid) || (!bEndValid))
            {
                textBoxDeltaLevel.Text = string.Empty;
                return;
            }
            double fBegin = Math.Round( Convert.ToDouble(textBoxBeginLevel.Text.Replace(",", "."), FormMain.formatInfo), 2);
            double fEnd = Math.Round( Convert.ToDouble(textBoxEndLevel.Text.Replace(",", "."), FormMain.formatInfo), 2);
            textBoxDeltaLevel.Text = (fEnd - fBegin).ToString();
        }

        private void textBoxTTN_volume_TextChanged(object sender, EventArgs e)
        {
            CalcMassTTN();
        }

        private void textBoxTTN_density_TextChanged(object sender, EventArgs e)
        {
            CalcMassTTN();
        }

        /// <summary>
        /// Keeps the invoice mass in step with invoice density times volume divided by 1000. For
        /// example, 820 × 10000 / 1000 = 8200. Once EditInvoiceMass is nonzero, after the mass box
        /// has been double-clicked, it stops so a hand-entered mass is not overwritten.
        /// </summary>
        private void CalcMassTTN()
        {
            if (FuelArrival.EditInvoiceMass != 0)
            {
                return;
            }
            var bStartValid = ValidateUtils.ValidateDouble(textBoxTTN_density.Text, 500, 1000);
            var bVolumeValid = ValidateUtils.ValidateDouble(textBoxTTN_volume.Text, 0, 100000);
            if (!bStartValid || !bVolumeValid)
            {
                textBoxTTN_mass.Text = string.Empty;
                return;
            }
            var fDensity = Math.Round( Convert.ToDouble(textBoxTTN_density.Text.Replace(",", "."), FormMain.formatInfo), 2);
            var fVolume = Math.Round(Convert.ToDouble(textBoxTTN_volume.Text.Replace(",", "."), FormMain.formatInfo), 2);
            textBoxTTN_mass.Text = (fDensity * fVolume / 1000).ToString();
        }

        /// <summary>
        /// Fills the start-of-drain boxes from a live level-meter reading. Tank and section must be
        /// chosen first, because GetLevelMeterData resolves the level meter from the selected
        /// section.
        /// </summary>
        private void buttonBeginLevelMeter_Click(object sender, EventArgs e)
        {
            if (!ValidateDataMandatory())
            {
                return;
            }
            LevelMeterData lm_data;
            if (!GetLevelMeterData(out lm_data))
            {
                return;
            }

            // Each value is written only if the reading marks it valid, otherwise the box is
            // cleared. The writes fire the TextChanged calculators, so deltas and masses update
            // immediately. Mass itself is not taken from the meter.
            textBoxBeginLevel.Text = !lm_data.level.valid ? "" : $@"{lm_data.GetLevelCm():0.0}";
            textBoxBeginVolume.Text = !lm_data.all_volume.valid ? "" : $@"{lm_data.GetAllVolumeLitre():0.0}";
            textBoxBeginDensity.Text = !lm_data.density.valid ? "" : $@"{lm_data.GetDensityKgM():0.0}";
            textBoxBeginTemp.Text = !lm_data.temperature.valid ? "" : $@"{lm_data.temperature.data:0.0}";
        }

        /// <summary>
        /// End-of-drain twin of buttonBeginLevelMeter_Click.
        /// </summary>
        private void buttonEndLevelMeter_Click(object sender, EventArgs e)
        {
            if (!ValidateDataMandatory())
            {
                return;
            }
            LevelMeterData lm_data;
            if (!GetLevelMeterData(out lm_data))
            {
                return;
            }
            textBoxEndLevel.Text = !lm_data.level.valid ? "" : $@"{lm_data.GetLevelCm():0.0}";
            textBoxEndVolume.Text = !lm_data.all_volume.valid ? "" : $@"{lm_data.GetAllVolumeLitre():0.0}";
            textBoxEndDensity.Text = !lm_data.density.valid ? "" : $@"{lm_data.GetDensityKgM():0.0}";
            textBoxEndTemp.Text = !lm_data.temperature.valid ? "" : $@"{lm_data.temperature.data:0.0}";
        }

        /// <summary>
        /// Resolves the section's level meter and its controller, then lets the user take a reading
        /// in one of two dialogs, depending on the controller kind. It returns true only when that
        /// dialog closes with OK and data holds the entry at the meter's IndexOnController. Every
        /// error is reported to the user here and produces false.
        /// </summary>
        private bool GetLevelMeterData(out LevelMeterData data)
        {
            var bRes = false;
            data = new LevelMeterData();
            using (var db = new FendevikDB())
            {
                FendevikProtocol protocol = null;
                try
                {
                    var section = _listSection[comboBoxSection.SelectedIndex];
                    var s = db.LevelMeters.Where(lm => lm.Id == section.IdLevelMeter)
                        .OrderBy(lm => lm.IndexOnController);
                    if (s.Count() == 0)
                    {
                        var sMsg = _loc2.GetString("LevelSensorNotFound");
                        _logger.Error(sMsg);
                        using (new CenterWinDialog(this))
                        {
                            MessageBox.Show(sMsg, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
                        }
                        return false;
                    }
                    var levelMeter = s.First();
                    // First() throws if the controller row is missing. The general catch below
                    // turns that into the read-error message.
                    var controller = db.Controllers.Where(c => c.Id == levelMeter.IdController).First();
                    if (Controller.IsBS_ver1(controller))
                    {
                        var linkType = DataAccessFactory.Instance.LinkManager.GetLinkType(controller.LinkTypeId);
                        if (linkType == null)
                        {
                            // Raised when the controller's link type or protocol cannot be
                            // resolved. It is caught below and reported as a settings warning
                            // rather than a read error.
                            throw new SettingsProgramsNo();
                        }
                        protocol = ConnectionReserve.AddConnectionToReserve(linkType, controller).GetProtocol(controller);
                        if (protocol == null)
                        {
                            throw new SettingsProgramsNo();
                        }
                        // The three CPU identifiers of the controller are copied onto the data
                        // link before the dialog communicates through this protocol.
                        protocol.DataLink.IdCpu1 = (uint)controller.IdCpu1;
                        protocol.DataLink.IdCpu2 = (uint)controller.IdCpu2;
                        protocol.DataLink.IdCpu3 = (uint)controller.IdCpu3;
                        var dialog = new FormLevelMeters
                        {
                            Protocol = protocol,
                            DataBase = db,
                            Id = levelMeter.IdController,
                            IndexLevelMeter = levelMeter.IndexOnController
                        };
                        // The db context and the open protocol are handed to FormLevelMeters, so
                        // it must be shown and closed before this using block disposes the context
                        // and the finally block closes the protocol.
                        if (dialog.ShowDialog(this) != DialogResult.OK)
                        {
                            return false;
                        }
                        data = dialog.lm_data[levelMeter.IndexOnController];
                        bRes = true;
                    }
                    else
                    {
                        // For other controllers the reading dialog receives only the controller
                        // and the meter index, and no protocol is opened here.
                        var dialog = new FormLevelMeterData
                        {
                            Controller = controller,
                            StatusLevelMeters = FormLevelMeterData.StatusLevelMeter.One,
                            IndexLevelMeter = (int)levelMeter.IndexOnController
                        };
                        if (dialog.ShowDialog(this) == DialogResult.OK)
                        {
                            data = dialog.listLevelMeters[(int)levelMeter.IndexOnController];
                            bRes = true;
                        }

                    }
                }
                catch (SettingsProgramsNo)
                {
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(_loc2.GetString("SettingsProgramNo"), _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                }
                catch (Exception ex)
                {
                    var sMsg = _loc2.GetString("ReadDataError") + "\r\n" + ex.Message;
                    _logger.Error(ex, sMsg);
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(sMsg, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }
                }
                finally
                {
                    if (protocol != null)
                    {
                        // The protocol is closed on every path (success, cancel, or exception),
                        // and only for the branch that opened one.
                        protocol.Close();
                    }
                    Cursor = Cursors.Default;
                }
            }
            return bRes;
        }

        /// <summary>
        /// Turns the two metre-stick readings into a volume change through the calibration table
        /// and writes it, with two decimals, to the read-only delta box. On any failure it writes 0
        /// instead.
        /// </summary>
        private void UpdateMetreStickDelta()
        {
            // ValidateMetreStick also checks the delta box's current text, so a previous
            // out-of-range delta resets the box to 0 here and shows its error box.
            if (!ValidateMetreStick())
            {
                textBoxMetreStickDelta.Text = 0.ToString();
                return;
            }
            // The readings are multiplied by 10 before lookup, since CalcDeltaLevel is compared
            // against Levelmm. For example, 105.5 becomes 1055.
            var fStart = Math.Round( Convert.ToDouble(textBoxMetreStickStart.Text.Replace(",", "."), FormMain.formatInfo), 2) * 10;
            var fEnd = Math.Round(Convert.ToDouble(textBoxMetreStickEnd.Text.Replace(",", "."), FormMain.formatInfo), 2) * 10;
            #region Рассчитываем дельту
            double fDelta;
            // Fails when _listTable is empty, such as when the section has no level meter, or when
            // a reading is above the table's top row.
            if (!CalcDeltaLevel(fStart, fEnd, out fDelta))
            {
                textBoxMetreStickDelta.Text = 0.ToString();
                return;
            }
            string sDelta = $@"{fDelta:0.00}";
            textBoxMetreStickDelta.Text = sDelta;
            #endregion
        }

        #endregion
        #region Метрштоки

        /// <summary>
        /// Lets the user refresh the metre-stick delta on demand. Editing the start or end boxes
        /// does not recalculate it.
        /// </summary>
        private void buttonUpdateMetreStick_Click(object sender, EventArgs e)
        {
            UpdateMetreStickDelta();
        }

        /// <summary>
        /// Double-clicking the read-only invoice mass unlocks it for manual entry. The flag is
        /// stored on the record, so CalcMassTTN stops overwriting the mass in this session and in
        /// later openings once saved.
        /// </summary>
        private void textBoxTTN_mass_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            textBoxTTN_mass.ReadOnly = false;
            FuelArrival.EditInvoiceMass = 1;
        }

        #endregion
    }
}
