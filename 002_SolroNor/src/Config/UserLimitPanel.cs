/*
 * Hosts a per-user limit editor where a drop-down picks default (day and month), absolute or
 * unlimited limits, and the matching sub-panel is swapped into a host panel. The constructor
 * copies the user's stored limits, then FirstLoadPanels sets the drop-down index. That raises
 * SelectedIndexChanged and so runs loadPanels, which fills the sub-panel's combo boxes from those
 * copies.
 */
using SolroNor.Data;
using SolroNor.Properties;
using SolroNor.Source.Config.PanelUserLimit;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SolroNor.Config
{
	public class UserLimitPanel : UserControl
	{

        #region Визуал
        private IContainer components;
        private GroupBox groupBoxGeneral;
        private Label labelTimeActiv;
        public DateTimePicker dateTimePickerEndDate;
        private Label labelSelectLimit;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panelSelectLimit;
        private Panel panel2;
        private Panel PanelLoadTypeLimit;
        public ComboBox comboBoxSelectLimit;
        /// <summary>
        /// Mode code 0 default, 1 absolute, 2 unlimited, matching the drop-down index; set by
        /// loadPanels and then again by the constructor.
        /// </summary>
        public int TypeSwitchLimit { get; set; }
        #endregion

        /// <summary>
        /// Stored limits copied from the user; a zero is shown as the first combo item rather than
        /// as the number.
        /// </summary>
        private long _limitday;
        private long _limitMonth;
        private long _absolutLimit;

        /// <summary>
        /// Both panels start as fresh instances; FirstLoadPanels replaces one of them with the
        /// caller's control, so the other stays a new panel.
        /// </summary>
        private UserLimitDefault _panelDefaultLimit = new UserLimitDefault();//Лимиты по умолчанию
        private UserLimitAbsolut _panelLimitAbsolut = new UserLimitAbsolut();//Абсолютные лимиты


        public UserLimitPanel(UserControl userControl, TypeLimit typeLimit, DbUsers user)
        {
            InitializeComponent();

            // These must be copied before FirstLoadPanels, because setting the drop-down index
            // there runs loadPanels, which reads these fields.
            this._absolutLimit = user.AbsolutLimit;
            this._limitMonth = user.MonthLimit;
            this._limitday = user.DayLimit;

            FirstLoadPanels(userControl, typeLimit);
            // Assigned last, so the caller's type overrides the value loadPanels just set.
            this.TypeSwitchLimit = (int)typeLimit;
        }




        private void loadPanels()
        {
            // Only one sub-panel is hosted at a time, so the previous one is removed first.
            PanelLoadTypeLimit.Controls.Clear();
            switch (comboBoxSelectLimit.SelectedIndex)
            {
                case 0:
                    PanelLoadTypeLimit.Controls.Add(this._panelDefaultLimit);
                    EnabledLimits(true);
                    // Example: a day limit of 0 selects item 0 of the day combo; 500 sets its text
                    // to "500".
                    if (_limitday == 0)
                        _panelDefaultLimit.cbUserDayLimit.SelectedIndex = 0;
                    else
                        _panelDefaultLimit.cbUserDayLimit.Text = _limitday.ToString();
                    if (_limitMonth == 0)
                        _panelDefaultLimit.cbUserMonthLimit.SelectedIndex = 0;
                    else
                        _panelDefaultLimit.cbUserMonthLimit.Text = _limitMonth.ToString();
                    this.TypeSwitchLimit = 0;
                    break;
                case 1:
                    EnabledLimits(true);
                    PanelLoadTypeLimit.Controls.Add(this._panelLimitAbsolut);
                    if (_absolutLimit == 0)
                        _panelLimitAbsolut.cbUserAbsolutLimit.SelectedIndex = 0;
                    else
                        _panelLimitAbsolut.cbUserAbsolutLimit.Text = _absolutLimit.ToString();
                    this.TypeSwitchLimit = 1;
                    break;
                case 2:
                    // Unlimited reuses the default panel with both combos disabled and set to the
                    // localized "Unlim" item; the stored limit fields are left unchanged.
                    EnabledLimits(false);
                    PanelLoadTypeLimit.Controls.Add(this._panelDefaultLimit);
                    this.TypeSwitchLimit = 2;
                    _panelDefaultLimit.cbUserDayLimit.SelectedItem = FormMain._loc.GetObject("Unlim").ToString();
                    _panelDefaultLimit.cbUserMonthLimit.SelectedItem = FormMain._loc.GetObject("Unlim").ToString();
                    break;
                // Reached when SelectedIndex is outside 0 to 2, such as -1 with nothing selected;
                // behaves like default mode.
                default:
                    EnabledLimits(true);
                    if (_limitday == 0)
                        _panelDefaultLimit.cbUserDayLimit.SelectedIndex = 0;
                    else
                        _panelDefaultLimit.cbUserDayLimit.Text = _limitday.ToString();
                    if (_limitMonth == 0)
                        _panelDefaultLimit.cbUserMonthLimit.SelectedIndex = 0;
                    else
                        _panelDefaultLimit.cbUserMonthLimit.Text = _limitMonth.ToString();
                    this.TypeSwitchLimit = 0;
                    PanelLoadTypeLimit.Controls.Add(this._panelDefaultLimit);
                    break;
            }

        }



        /// <summary>
        /// Only touches the default panel's day and month combos; the absolute panel's combo is
        /// never disabled here.
        /// </summary>
        private void EnabledLimits(bool flag)
        {
            if (flag)
            {
                _panelDefaultLimit.cbUserDayLimit.Enabled = true;
                _panelDefaultLimit.cbUserMonthLimit.Enabled = true;
            }
            else
            {
                _panelDefaultLimit.cbUserDayLimit.Enabled = false;
                _panelDefaultLimit.cbUserMonthLimit.Enabled = false;
            }
        }



        /// <summary>
        /// Casts the caller's control to the panel type for the given mode, so a control of another
        /// type throws InvalidCastException. Setting SelectedIndex from its initial -1 raises
        /// SelectedIndexChanged, which runs loadPanels.
        /// </summary>
        private void FirstLoadPanels(UserControl PanelLimit, TypeLimit typeLimit)
        {
            switch (typeLimit)
            {
                case TypeLimit.Default:
                    this._panelDefaultLimit = (UserLimitDefault)PanelLimit;
                    this.comboBoxSelectLimit.SelectedIndex = 0;
                    break;
                case TypeLimit.Absolut:
                    this._panelLimitAbsolut = (UserLimitAbsolut)PanelLimit;
                    this.comboBoxSelectLimit.SelectedIndex = 1;
                    break;
                case TypeLimit.Unlimited:
                    this._panelDefaultLimit = (UserLimitDefault)PanelLimit;
                    this.comboBoxSelectLimit.SelectedIndex = 2;
                    break;
                default:
                    this._panelDefaultLimit = (UserLimitDefault)PanelLimit;
                    this.comboBoxSelectLimit.SelectedIndex = 0;
                    break;
            }
        }


        #region Пользовательский вид
        /// <summary>
        /// Every drop-down change rebuilds the hosted panel.
        /// </summary>
        private void comboBoxSelectLimit_SelectedIndexChanged(object sender, EventArgs e)
        {
            loadPanels();
        }
        #endregion


        protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Builds the controls from localized resources. The three drop-down items fix, by their
        /// order, the indices 0, 1 and 2 that loadPanels and FirstLoadPanels rely on. The change
        /// handler is attached here, so this must run before FirstLoadPanels.
        /// </summary>
        private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager ResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(UserLimitPanel));
			this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.panelSelectLimit = new System.Windows.Forms.Panel();
			this.labelSelectLimit = new System.Windows.Forms.Label();
			this.comboBoxSelectLimit = new System.Windows.Forms.ComboBox();
			this.PanelLoadTypeLimit = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.dateTimePickerEndDate = new System.Windows.Forms.DateTimePicker();
			this.labelTimeActiv = new System.Windows.Forms.Label();
			this.groupBoxGeneral.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.panelSelectLimit.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			ResourceManager.ApplyResources(this.groupBoxGeneral, "groupBoxGeneral");
			this.groupBoxGeneral.Controls.Add(this.tableLayoutPanel1);
			this.groupBoxGeneral.Name = "groupBoxGeneral";
			this.groupBoxGeneral.TabStop = false;
			ResourceManager.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.panelSelectLimit, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.PanelLoadTypeLimit, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			ResourceManager.ApplyResources(this.panelSelectLimit, "panelSelectLimit");
			this.panelSelectLimit.Controls.Add(this.labelSelectLimit);
			this.panelSelectLimit.Controls.Add(this.comboBoxSelectLimit);
			this.panelSelectLimit.Name = "panelSelectLimit";
			ResourceManager.ApplyResources(this.labelSelectLimit, "labelSelectLimit");
			this.labelSelectLimit.Name = "labelSelectLimit";
			ResourceManager.ApplyResources(this.comboBoxSelectLimit, "comboBoxSelectLimit");
			this.comboBoxSelectLimit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSelectLimit.FormattingEnabled = true;
			this.comboBoxSelectLimit.Items.AddRange(new object[]
			{
				ResourceManager.GetString("comboBoxSelectLimit.Items"),
				ResourceManager.GetString("comboBoxSelectLimit.Items1"),
				ResourceManager.GetString("comboBoxSelectLimit.Items2")
			});
			this.comboBoxSelectLimit.Name = "comboBoxSelectLimit";
			this.comboBoxSelectLimit.SelectedIndexChanged += new System.EventHandler(this.comboBoxSelectLimit_SelectedIndexChanged);
			ResourceManager.ApplyResources(this.PanelLoadTypeLimit, "PanelLoadTypeLimit");
			this.PanelLoadTypeLimit.Name = "PanelLoadTypeLimit";
			ResourceManager.ApplyResources(this.panel2, "panel2");
			this.panel2.Controls.Add(this.dateTimePickerEndDate);
			this.panel2.Controls.Add(this.labelTimeActiv);
			this.panel2.Name = "panel2";
			ResourceManager.ApplyResources(this.dateTimePickerEndDate, "dateTimePickerEndDate");
			this.dateTimePickerEndDate.Name = "dateTimePickerEndDate";
			ResourceManager.ApplyResources(this.labelTimeActiv, "labelTimeActiv");
			this.labelTimeActiv.Name = "labelTimeActiv";
			ResourceManager.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBoxGeneral);
			this.Name = "UserLimitPanel";
			this.groupBoxGeneral.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.panelSelectLimit.ResumeLayout(false);
			this.panelSelectLimit.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
