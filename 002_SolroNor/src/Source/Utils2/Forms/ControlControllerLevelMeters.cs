/*
 * A user control for configuring four level-meter slots, each with a type list, an address box, a
 * parameters button and a calibration-table button. Picking a type in a slot enables or disables
 * that slot's address box and buttons, and icurrent remembers each slot's previous type so the
 * address can be reset when a slot leaves type 3. Button clicks go through ShowParamsDialog and
 * ShowTableDialog with a slot index from 0 to 3, which reads the matching entries of
 * LevelMetesrList and LevelMetersParamList. Both lists must therefore hold at least four items
 * before any slot button is used. A separate type list gates the critical-level dialog, which
 * edits Controller.
 */
using SolroNor.Source.Config;
using SolroNor;
using SolroNor.Data;
using SolroNor.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;


namespace SolroNor.Source.Utils2.Forms
{
	public class ControlControllerLevelMeters : UserControl
	{
		private IContainer components;
		public bool CurrentUserAdmin;
		public Button btnConfigCritical;
		/// <summary>
		/// Handed to the critical-level dialog, and replaced by that dialog's Controller only when
		/// it closes with OK.
		/// </summary>
		public DbController Controller = new DbController();
		public ComboBox cbTypeControl;
		public Label label11;
		private GroupBox groupBox5;
		private Button buttonParamLmG4;
		private Button buttonParamLm4;
		private Label label4;
		public ComboBox cbLevelAddress4;
		public ComboBox cbLevel4;
		private GroupBox groupBox4;
		private Button buttonParamLmG3;
		private Button buttonParamLm3;
		private Label label3;
		public ComboBox cbLevelAddress3;
		public ComboBox cbLevel3;
		private GroupBox groupBox3;
		private Button buttonParamLmG2;
		private Button buttonParamLm2;
		private Label label1;
		public ComboBox cbLevelAddress2;
		public ComboBox cbLevel2;
		private GroupBox groupBox2;
		private Button buttonParamLmG1;
		private Button buttonParamLm1;
		private Label label2;
		public ComboBox cbLevelAddress1;
		public ComboBox cbLevel1;
		/// <summary>
		/// Indexed by slot number 0 to 3; ShowParamsDialog hands the entry to the parameters dialog
		/// and ShowTableDialog reads its IdLevelMeter.
		/// </summary>
		public List<FendevikDbLevelMeterParams> LevelMetersParamList;
		public NumericUpDown numericUpDownValueTimer;
		public CheckBox checkBoxTimer;
		/// <summary>
		/// Indexed by slot number 0 to 3; its Id selects the calibration rows counted in
		/// ShowTableDialog.
		/// </summary>
		public List<DbLevelMeters> LevelMetesrList;
		/// <summary>
		/// Previous SelectedIndex of cbLevel1 to cbLevel4, one entry per slot, all starting at 0.
		/// </summary>
		private int[] icurrent = new int[4];

		public ControlControllerLevelMeters()
		{
			InitializeComponent();
		}

		private void ControllerLevelPanel_Load(object sender, EventArgs e)
		{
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
		/// Returns without showing anything when the slot has no selection (-1) or type 0, or when
		/// index is outside 0 to 3.
		/// </summary>
		private void ShowParamsDialog(int index, ComboBox comboxLevel)
		{
			if (comboxLevel.SelectedIndex == 0 || comboxLevel.SelectedIndex == -1)
            {
				return;
            }

			if (index < 0 || index > 3)
				return;

			// The meter record goes into the constructor and the parameter record into Params; the
			// dialog is modal and owned by this control.
			FormLevelMeterOmnicommParams formLmParams = new FormLevelMeterOmnicommParams(LevelMetesrList[index]);
			formLmParams.Params = LevelMetersParamList[index];
			formLmParams.ShowDialog(this);
		}

		/// <summary>
		/// Both slot buttons are enabled only for type 2. Type 3 locks the address at "80", type 0
		/// locks it as is, and any other type unlocks it.
		/// </summary>
		public void cbLevel1_SelectedIndexChanged(object sender, EventArgs e)
		{
			buttonParamLm1.Enabled = (cbLevel1.SelectedIndex == 2);
			buttonParamLmG1.Enabled = (cbLevel1.SelectedIndex == 2);

			if (cbLevel1.SelectedIndex == 3)
			{// TCP/IP
				cbLevelAddress1.Enabled = false;
				cbLevelAddress1.Text = "80";
			}
			else if (cbLevel1.SelectedIndex == 0)
			{// None
				cbLevelAddress1.Enabled = false;
            }
            else
			{
				cbLevelAddress1.Enabled = true;
			}

			// This must run before icurrent[0] is overwritten. For example, going from type 3 to
			// type 1 first unlocks the box, then replaces the "80" with "1", then stores 1.
			if(icurrent[0] == 3)
            {
				cbLevelAddress1.Text = "1";
            }

			icurrent[0] = cbLevel1.SelectedIndex;
		}

		/// <summary>
		/// Same rules as slot 1, using icurrent[1].
		/// </summary>
		public void cbLevel2_SelectedIndexChanged(object sender, EventArgs e)
		{
			buttonParamLm2.Enabled = (cbLevel2.SelectedIndex == 2);
			buttonParamLmG2.Enabled = (cbLevel2.SelectedIndex == 2);

			if (cbLevel2.SelectedIndex == 3)
			{// TCP/IP
				cbLevelAddress2.Enabled = false;
				cbLevelAddress2.Text = "80";
			}
			else if (cbLevel2.SelectedIndex == 0)
			{// None
				cbLevelAddress2.Enabled = false;
			}
			else
            {
				cbLevelAddress2.Enabled = true;
			}

			if (icurrent[1] == 3)
			{
				cbLevelAddress2.Text = "1";
			}

			icurrent[1] = cbLevel2.SelectedIndex;
		}

		/// <summary>
		/// Same rules as slot 1, using icurrent[2].
		/// </summary>
		public void cbLevel3_SelectedIndexChanged(object sender, EventArgs e)
        {
			buttonParamLm3.Enabled = (cbLevel3.SelectedIndex == 2);
			buttonParamLmG3.Enabled = (cbLevel3.SelectedIndex == 2);

			if (cbLevel3.SelectedIndex == 3)
			{// TCP/IP
				cbLevelAddress3.Enabled = false;
				cbLevelAddress3.Text = "80";
			}
			else if (cbLevel3.SelectedIndex == 0)
			{// None
				cbLevelAddress3.Enabled = false;
			}
			else
			{
				cbLevelAddress3.Enabled = true;
			}

			if (icurrent[2] == 3)
			{
				cbLevelAddress3.Text = "1";
			}

			icurrent[2] = cbLevel3.SelectedIndex;
		}

		/// <summary>
		/// Same rules as slot 1, using icurrent[3].
		/// </summary>
		public void cbLevel4_SelectedIndexChanged(object sender, EventArgs e)
		{
			buttonParamLm4.Enabled = (cbLevel4.SelectedIndex == 2);
			buttonParamLmG4.Enabled = (cbLevel4.SelectedIndex == 2);

			if (cbLevel4.SelectedIndex == 3)
			{// TCP/IP
				cbLevelAddress4.Enabled = false;
				cbLevelAddress4.Text = "80";
			}
			else if (cbLevel4.SelectedIndex == 0)
			{// None
				cbLevelAddress4.Enabled = false;
			}
			else
			{
				cbLevelAddress4.Enabled = true;
			}

			if (icurrent[3] == 3)
			{
				cbLevelAddress4.Text = "1";
			}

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
		/// Counts the stored calibration rows for the slot's meter before opening the table editor.
		/// </summary>
		private void ShowTableDialog(int index, ComboBox comboxLevel)
		{
			if (comboxLevel.SelectedIndex == 0 || comboxLevel.SelectedIndex == -1)
			{
				return;
			}

			if (index < 0 || index > 3)
				return;

			bool empty = true;

			using (FendevikDB fendevikDB = new FendevikDB())
			{
				try
				{
					// Any positive count marks the chart as non-empty; the ordering has no effect
					// on the count.
					int count = (from tt in fendevikDB.LmTable where tt.IdLevelMeter == LevelMetesrList[index].Id orderby tt.IdPoint select tt).Count();
					if (count > 0)
						empty = false;
				}
				catch (Exception ex)
				{
					// On a read error the message is logged and shown, and the editor is not
					// opened.
					string s2 = FormMain._loc2.GetString("DBTableReadError") + "\r\n" + ex.Message;
					FormMain._logger.Error(ex, s2);
					using (CenterWinDialog centerWinDialog = new CenterWinDialog(this.ParentForm))
					{
						MessageBox.Show(s2, FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
					return;
				}
			}
			// A type 2 slot opens the editor even with no rows. Any other type with zero rows, for
			// example type 1, must first confirm with Yes.
			if (empty && comboxLevel.SelectedIndex != 2)
			{
				using (CenterWinDialog centerWinDialog2 = new CenterWinDialog(this.ParentForm))
				{
					string text = FormMain._loc.GetString("CalibrChartForGaugingRodOnly") + "\r\n\r\n" + FormMain._loc.GetString("DoAddCalibrationChart");
					string caption = FormMain._loc.GetString("CAPTION_Warning");
					if (MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
					{
						return;
					}
				}
			}

			FormViewCalibrTable tableForm = new FormViewCalibrTable();
			tableForm.param = LevelMetesrList[index];
			// The editor receives the meter record, admin flag, meter id and the slot's type
			// index.
			tableForm.CurrentUserAdmin = CurrentUserAdmin;
			tableForm.IdLevelMeter = LevelMetersParamList[index].IdLevelMeter;
			tableForm.LevelMeterType = comboxLevel.SelectedIndex;
			if (tableForm.ShowDialog(this) != DialogResult.OK)
				LevelMetesrList[index].CalibrChartSize = tableForm.listLmTable.Count;
		}

		private void btnConfigCritical_Click(object sender, EventArgs e)
		{
			// The dialog works on the current Controller, and the result is kept only on OK.
			CriticalLevelForm criticalLevelForm = new CriticalLevelForm();
			criticalLevelForm.Controller = Controller;

			if (criticalLevelForm.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}

			this.Controller = criticalLevelForm.Controller;
		}

		public void checkBoxTimerEventCheckedChnaged(object sender, EventArgs e)
		{
			// Raising Minimum to 1 also lifts a current value of 0 up to 1, because NumericUpDown
			// keeps Value within its range. Unchecking allows 0 again and disables the box.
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

		private void cbTypeControlEventSelectedIndexChanged(object sender, EventArgs e)
		{
			// Type 0 disables the critical-level button, and any other selection enables it.
			if(cbTypeControl.SelectedIndex == 0)
			{
				this.btnConfigCritical.Enabled = false;
            }
            else
            {
				this.btnConfigCritical.Enabled = true;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlControllerLevelMeters));
			this.btnConfigCritical = new System.Windows.Forms.Button();
			this.cbTypeControl = new System.Windows.Forms.ComboBox();
			this.label11 = new System.Windows.Forms.Label();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.buttonParamLmG4 = new System.Windows.Forms.Button();
			this.buttonParamLm4 = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.cbLevelAddress4 = new System.Windows.Forms.ComboBox();
			this.cbLevel4 = new System.Windows.Forms.ComboBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.buttonParamLmG3 = new System.Windows.Forms.Button();
			this.buttonParamLm3 = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.cbLevelAddress3 = new System.Windows.Forms.ComboBox();
			this.cbLevel3 = new System.Windows.Forms.ComboBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.buttonParamLmG2 = new System.Windows.Forms.Button();
			this.buttonParamLm2 = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.cbLevelAddress2 = new System.Windows.Forms.ComboBox();
			this.cbLevel2 = new System.Windows.Forms.ComboBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.buttonParamLmG1 = new System.Windows.Forms.Button();
			this.buttonParamLm1 = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.cbLevelAddress1 = new System.Windows.Forms.ComboBox();
			this.cbLevel1 = new System.Windows.Forms.ComboBox();
			this.numericUpDownValueTimer = new System.Windows.Forms.NumericUpDown();
			this.checkBoxTimer = new System.Windows.Forms.CheckBox();
			this.groupBox5.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownValueTimer)).BeginInit();
			this.SuspendLayout();
			// 
			// btnConfigCritical
			// 
			resources.ApplyResources(this.btnConfigCritical, "btnConfigCritical");
			this.btnConfigCritical.Name = "btnConfigCritical";
			this.btnConfigCritical.UseVisualStyleBackColor = true;
			this.btnConfigCritical.Click += new System.EventHandler(this.btnConfigCritical_Click);
			// 
			// cbTypeControl
			// 
			this.cbTypeControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbTypeControl, "cbTypeControl");
			this.cbTypeControl.FormattingEnabled = true;
			this.cbTypeControl.Items.AddRange(new object[] {
            resources.GetString("cbTypeControl.Items"),
            resources.GetString("cbTypeControl.Items1")});
			this.cbTypeControl.Name = "cbTypeControl";
			this.cbTypeControl.SelectedIndexChanged += new System.EventHandler(this.cbTypeControlEventSelectedIndexChanged);
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.buttonParamLmG4);
			this.groupBox5.Controls.Add(this.buttonParamLm4);
			this.groupBox5.Controls.Add(this.label4);
			this.groupBox5.Controls.Add(this.cbLevelAddress4);
			this.groupBox5.Controls.Add(this.cbLevel4);
			resources.ApplyResources(this.groupBox5, "groupBox5");
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.TabStop = false;
			// 
			// buttonParamLmG4
			// 
			resources.ApplyResources(this.buttonParamLmG4, "buttonParamLmG4");
			this.buttonParamLmG4.Image = global::SolroNor.Properties.Resources.File_40x40;
			this.buttonParamLmG4.Name = "buttonParamLmG4";
			this.buttonParamLmG4.UseVisualStyleBackColor = true;
			this.buttonParamLmG4.Click += new System.EventHandler(this.buttonParamLmG4_Click);
			// 
			// buttonParamLm4
			// 
			resources.ApplyResources(this.buttonParamLm4, "buttonParamLm4");
			this.buttonParamLm4.Image = global::SolroNor.Properties.Resources.Settings_40x40;
			this.buttonParamLm4.Name = "buttonParamLm4";
			this.buttonParamLm4.UseVisualStyleBackColor = true;
			this.buttonParamLm4.Click += new System.EventHandler(this.button4_Click);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// cbLevelAddress4
			// 
			this.cbLevelAddress4.FormattingEnabled = true;
			this.cbLevelAddress4.Items.AddRange(new object[] {
            resources.GetString("cbLevelAddress4.Items"),
            resources.GetString("cbLevelAddress4.Items1"),
            resources.GetString("cbLevelAddress4.Items2"),
            resources.GetString("cbLevelAddress4.Items3"),
            resources.GetString("cbLevelAddress4.Items4"),
            resources.GetString("cbLevelAddress4.Items5"),
            resources.GetString("cbLevelAddress4.Items6"),
            resources.GetString("cbLevelAddress4.Items7"),
            resources.GetString("cbLevelAddress4.Items8"),
            resources.GetString("cbLevelAddress4.Items9")});
			resources.ApplyResources(this.cbLevelAddress4, "cbLevelAddress4");
			this.cbLevelAddress4.Name = "cbLevelAddress4";
			// 
			// cbLevel4
			// 
			this.cbLevel4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLevel4.FormattingEnabled = true;
			resources.ApplyResources(this.cbLevel4, "cbLevel4");
			this.cbLevel4.Name = "cbLevel4";
			this.cbLevel4.SelectedIndexChanged += new System.EventHandler(this.cbLevel4_SelectedIndexChanged);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.buttonParamLmG3);
			this.groupBox4.Controls.Add(this.buttonParamLm3);
			this.groupBox4.Controls.Add(this.label3);
			this.groupBox4.Controls.Add(this.cbLevelAddress3);
			this.groupBox4.Controls.Add(this.cbLevel3);
			resources.ApplyResources(this.groupBox4, "groupBox4");
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.TabStop = false;
			// 
			// buttonParamLmG3
			// 
			resources.ApplyResources(this.buttonParamLmG3, "buttonParamLmG3");
			this.buttonParamLmG3.Image = global::SolroNor.Properties.Resources.File_40x40;
			this.buttonParamLmG3.Name = "buttonParamLmG3";
			this.buttonParamLmG3.UseVisualStyleBackColor = true;
			this.buttonParamLmG3.Click += new System.EventHandler(this.buttonParamLmG3_Click);
			// 
			// buttonParamLm3
			// 
			resources.ApplyResources(this.buttonParamLm3, "buttonParamLm3");
			this.buttonParamLm3.Image = global::SolroNor.Properties.Resources.Settings_40x40;
			this.buttonParamLm3.Name = "buttonParamLm3";
			this.buttonParamLm3.UseVisualStyleBackColor = true;
			this.buttonParamLm3.Click += new System.EventHandler(this.button3_Click);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// cbLevelAddress3
			// 
			this.cbLevelAddress3.FormattingEnabled = true;
			this.cbLevelAddress3.Items.AddRange(new object[] {
            resources.GetString("cbLevelAddress3.Items"),
            resources.GetString("cbLevelAddress3.Items1"),
            resources.GetString("cbLevelAddress3.Items2"),
            resources.GetString("cbLevelAddress3.Items3"),
            resources.GetString("cbLevelAddress3.Items4"),
            resources.GetString("cbLevelAddress3.Items5"),
            resources.GetString("cbLevelAddress3.Items6"),
            resources.GetString("cbLevelAddress3.Items7"),
            resources.GetString("cbLevelAddress3.Items8"),
            resources.GetString("cbLevelAddress3.Items9")});
			resources.ApplyResources(this.cbLevelAddress3, "cbLevelAddress3");
			this.cbLevelAddress3.Name = "cbLevelAddress3";
			// 
			// cbLevel3
			// 
			this.cbLevel3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLevel3.FormattingEnabled = true;
			resources.ApplyResources(this.cbLevel3, "cbLevel3");
			this.cbLevel3.Name = "cbLevel3";
			this.cbLevel3.SelectedIndexChanged += new System.EventHandler(this.cbLevel3_SelectedIndexChanged);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.buttonParamLmG2);
			this.groupBox3.Controls.Add(this.buttonParamLm2);
			this.groupBox3.Controls.Add(this.label1);
			this.groupBox3.Controls.Add(this.cbLevelAddress2);
			this.groupBox3.Controls.Add(this.cbLevel2);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// buttonParamLmG2
			// 
			resources.ApplyResources(this.buttonParamLmG2, "buttonParamLmG2");
			this.buttonParamLmG2.Image = global::SolroNor.Properties.Resources.File_40x40;
			this.buttonParamLmG2.Name = "buttonParamLmG2";
			this.buttonParamLmG2.UseVisualStyleBackColor = true;
			this.buttonParamLmG2.Click += new System.EventHandler(this.buttonParamLmG2_Click);
			// 
			// buttonParamLm2
			// 
			resources.ApplyResources(this.buttonParamLm2, "buttonParamLm2");
			this.buttonParamLm2.Image = global::SolroNor.Properties.Resources.Settings_40x40;
			this.buttonParamLm2.Name = "buttonParamLm2";
			this.buttonParamLm2.UseVisualStyleBackColor = true;
			this.buttonParamLm2.Click += new System.EventHandler(this.button2_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// cbLevelAddress2
			// 
			this.cbLevelAddress2.FormattingEnabled = true;
			this.cbLevelAddress2.Items.AddRange(new object[] {
            resources.GetString("cbLevelAddress2.Items"),
            resources.GetString("cbLevelAddress2.Items1"),
            resources.GetString("cbLevelAddress2.Items2"),
            resources.GetString("cbLevelAddress2.Items3"),
            resources.GetString("cbLevelAddress2.Items4"),
            resources.GetString("cbLevelAddress2.Items5"),
            resources.GetString("cbLevelAddress2.Items6"),
            resources.GetString("cbLevelAddress2.Items7"),
            resources.GetString("cbLevelAddress2.Items8"),
            resources.GetString("cbLevelAddress2.Items9")});
			resources.ApplyResources(this.cbLevelAddress2, "cbLevelAddress2");
			this.cbLevelAddress2.Name = "cbLevelAddress2";
			// 
			// cbLevel2
			// 
			this.cbLevel2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLevel2.FormattingEnabled = true;
			resources.ApplyResources(this.cbLevel2, "cbLevel2");
			this.cbLevel2.Name = "cbLevel2";
			this.cbLevel2.SelectedIndexChanged += new System.EventHandler(this.cbLevel2_SelectedIndexChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.buttonParamLmG1);
			this.groupBox2.Controls.Add(this.buttonParamLm1);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.cbLevelAddress1);
			this.groupBox2.Controls.Add(this.cbLevel1);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// buttonParamLmG1
			// 
			resources.ApplyResources(this.buttonParamLmG1, "buttonParamLmG1");
			this.buttonParamLmG1.Image = global::SolroNor.Properties.Resources.File_40x40;
			this.buttonParamLmG1.Name = "buttonParamLmG1";
			this.buttonParamLmG1.UseVisualStyleBackColor = true;
			this.buttonParamLmG1.Click += new System.EventHandler(this.buttonParamLmG1_Click);
			// 
			// buttonParamLm1
			// 
			resources.ApplyResources(this.buttonParamLm1, "buttonParamLm1");
			this.buttonParamLm1.Image = global::SolroNor.Properties.Resources.Settings_40x40;
			this.buttonParamLm1.Name = "buttonParamLm1";
			this.buttonParamLm1.UseVisualStyleBackColor = true;
			this.buttonParamLm1.Click += new System.EventHandler(this.button1_Click);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// cbLevelAddress1
			// 
			this.cbLevelAddress1.FormattingEnabled = true;
			this.cbLevelAddress1.Items.AddRange(new object[] {
            resources.GetString("cbLevelAddress1.Items"),
            resources.GetString("cbLevelAddress1.Items1"),
            resources.GetString("cbLevelAddress1.Items2"),
            resources.GetString("cbLevelAddress1.Items3"),
            resources.GetString("cbLevelAddress1.Items4"),
            resources.GetString("cbLevelAddress1.Items5"),
            resources.GetString("cbLevelAddress1.Items6"),
            resources.GetString("cbLevelAddress1.Items7"),
            resources.GetString("cbLevelAddress1.Items8"),
            resources.GetString("cbLevelAddress1.Items9")});
			resources.ApplyResources(this.cbLevelAddress1, "cbLevelAddress1");
			this.cbLevelAddress1.Name = "cbLevelAddress1";
			// 
			// cbLevel1
			// 
			this.cbLevel1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLevel1.FormattingEnabled = true;
			resources.ApplyResources(this.cbLevel1, "cbLevel1");
			this.cbLevel1.Name = "cbLevel1";
			this.cbLevel1.SelectedIndexChanged += new System.EventHandler(this.cbLevel1_SelectedIndexChanged);
			// 
			// numericUpDownValueTimer
			// 
			resources.ApplyResources(this.numericUpDownValueTimer, "numericUpDownValueTimer");
			this.numericUpDownValueTimer.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
			this.numericUpDownValueTimer.Name = "numericUpDownValueTimer";
			// 
			// checkBoxTimer
			// 
			resources.ApplyResources(this.checkBoxTimer, "checkBoxTimer");
			this.checkBoxTimer.Name = "checkBoxTimer";
			this.checkBoxTimer.UseVisualStyleBackColor = true;
			this.checkBoxTimer.CheckedChanged += new System.EventHandler(this.checkBoxTimerEventCheckedChnaged);
			// 
			// ControlControllerLevelMeters
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.numericUpDownValueTimer);
			this.Controls.Add(this.checkBoxTimer);
			this.Controls.Add(this.btnConfigCritical);
			this.Controls.Add(this.cbTypeControl);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Name = "ControlControllerLevelMeters";
			this.Load += new System.EventHandler(this.ControllerLevelPanel_Load);
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownValueTimer)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
