/*
 * Edits the general fields of one user account inside a group box: names, user type, authorization
 * type, organization, notes and credentials. No password is kept as text here. Each change dialog
 * returns a value that is hashed with MurmurHash3 into Password or PasswordSoft, and the matching
 * Changed flag is set. RFID card data is read into CardUid through one of two dialogs, chosen by
 * the RfidType setting, and shown as hex in tbRFID.
 */
using SolroNor.Source.Config;
using SolroNor.Data;
using SolroNor.Utils;
using SolroNor.Properties;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Text;
using System.Windows.Forms;

namespace SolroNor.Config
{
	public class UserGeneralPanel : UserControl
	{
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(UserGeneralPanel).Assembly);
        private static Logger _logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Hash of the main password, or 0 when none is assigned.
		/// </summary>
		public uint Password { get; set; }
        public uint PasswordSoft { get; set; }
		public long PasswordTimeEnd { get; set; }
        public long PasswordChange { get; set; }
		/// <summary>
		/// Both flags start false and are set only by the change buttons, so a loaded hash stays
		/// distinguishable from a newly entered one.
		/// </summary>
		public bool PasswordChanged;
        public bool PasswordSoftChanged;
		public RFID_Uid CardUid;
		/// <summary>
		/// When false, cbUserAuthType changes leave tbRFID in its designer state, which is
		/// read-only.
		/// </summary>
		public bool RfidEnableEdit;
		private IContainer components;
		private GroupBox groupBoxGeneral;
		private Label label1;
		private Label label2;
		private Label label3;
		public ComboBox cbUserType;
		public ComboBox cbUserAuthType;
		private Label label4;
		private Label label6;
		private Label label5;
		public TextBox textBoxShortName;
		public TextBox textBoxFullName;
		public TextBox tbPassword;
		public TextBox tbRFID;
		private Button btnChangePassword;
		private Button btnReadRFID;
		public CheckBox cbAuthAuto;
		private Label label7;
		public ComboBox cbOrg;
		private Label label9;
		private BindingSource bsorgs;
		public TextBox tbNote;
		private Label label11;
		public TextBox tbContract;
		private Label label10;
		public TextBox tbExternCode;
		private Label label8;
		public TextBox tbPasswordSoft;
		private Label label12;
        public Button btnChangePasswordSoft;
        public CheckBox checkBoxVisibleAllControllers;

        public DbUsers User { get; set; }

        /// <summary>
        /// The getter returns null until a list is assigned, because the designer sets the binding
        /// source's DataSource to a type rather than a list.
        /// </summary>
        public List<FendevikDbOrganizations> OrganizationList
        {
            get
            {
                return bsorgs.DataSource as List<FendevikDbOrganizations>;
            }
            set
            {
                bsorgs.DataSource = value;
            }
        }

		public UserGeneralPanel()
		{
			this.Password = 0u;
            this.PasswordSoft = 0u;
			this.InitializeComponent();
			this.PasswordChanged = false;
			this.PasswordSoftChanged = false;
		}

		private void cbUserType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 0 is the first of the four resource-defined user types; indexes 1 to 3 show
			// the checkbox.
			if (this.cbUserType.SelectedIndex == 0)
			{
                this.checkBoxVisibleAllControllers.Visible = false;
				return;
			}
            this.checkBoxVisibleAllControllers.Visible = true;
		}

		private void btnChangePassword_Click(object sender, EventArgs e)
		{
            FormChangePassword fcp = new FormChangePassword
            {
                Password = this.Password
            };
			if (fcp.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}
			// A returned 0 clears the password instead of hashing it.
			if (fcp.Password == 0)
			{
				this.Password = 0u;
				this.PasswordChanged = true;
				this.tbPassword.Text = UserGeneralPanel._loc.GetString("NotAssigned");
				return;
			}
			// The number is hashed as its decimal ASCII text, so 1234 hashes the bytes of "1234",
			// using the same seed as the soft password.
			uint tbhash = Utils.MurmurHash.MurmurHash3.Hash(Encoding.ASCII.GetBytes(fcp.Password.ToString()), 2538058380u);
			this.Password = tbhash;
			this.PasswordChanged = true;
			this.tbPassword.Text = UserGeneralPanel._loc.GetString("Assigned");
		}

        private void btnChangePasswordSoft_Click(object sender, EventArgs e)
        {
            FormChangePasswordSoft fcp;
            // Editing the currently signed-in user opens the dialog in New mode; any other user
            // opens it in EditAdmin mode.
            if (User!=null && (User.Id==FormMain.CurrentUserId))
                fcp = new FormChangePasswordSoft(SolroNor.Source.Config.Password.Passwords.TypeChangePassword.New, User.Id);
            else
                fcp = new FormChangePasswordSoft(SolroNor.Source.Config.Password.Passwords.TypeChangePassword.EditAdmin, User.Id);
            
            if (fcp.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            // These two values are copied before the empty check, so they are kept even when the
            // soft password is cleared.
            PasswordChange = fcp.PasswordChange;
            PasswordTimeEnd = fcp.PasswordTimeEnd;
            // When User.PasswordChange is 2, an empty string is not treated as clearing and falls
            // through to be hashed.
            if (fcp.PasswordSoft == string.Empty && User.PasswordChange != 2)
            {
                this.PasswordSoft = 0u;
                this.PasswordSoftChanged = true;
                this.tbPasswordSoft.Text = UserGeneralPanel._loc.GetString("NotAssigned");
                return;
            }
            uint tbhash = Utils.MurmurHash.MurmurHash3.Hash(Encoding.ASCII.GetBytes(fcp.PasswordSoft), 2538058380u);
            this.PasswordSoft = tbhash;
            this.PasswordSoftChanged = true;
            this.tbPasswordSoft.Text = UserGeneralPanel._loc.GetString("Assigned");
        }


		private void textBoxFullName_Leave(object sender, EventArgs e)
		{
			// Only an empty short name is filled in, so a typed short name is never overwritten.
			if (this.textBoxShortName.Text.Length != 0)
			{
				return;
			}
			string[] subStrings = this.textBoxFullName.Text.Split(new char[]
			{
				' '
			});
			// Split always returns at least one element, so this takes the first word; a leading
			// space yields an empty short name.
			if (subStrings.Length != 0)
			{
				this.textBoxShortName.Text = subStrings[0];
			}
		}
		private void GetRfidMifare()
		{
			FormRfid fRfid = new FormRfid();
			if (fRfid.ShowDialog() == DialogResult.OK && fRfid.Rfid_UID.Bsize != 0)
			{
				this.CardUid = fRfid.Rfid_UID;
				// Each UID byte becomes two hex digits, so a 4-byte UID {0x04,0xA1,0x3F,0x7B}
				// shows as "04A13F7B".
				StringBuilder rfid = new StringBuilder((int)(this.CardUid.Bsize * 2));
				for (int i = 0; i < (int)this.CardUid.Bsize; i++)
				{
					rfid.AppendFormat("{0:X2}", this.CardUid.UidByte[i]);
				}
				this.tbRFID.Text = rfid.ToString();
			}
		}
		private void GetRfidEmMarine()
		{
			FormRfidEnMarine fRfid = new FormRfidEnMarine();
			// Only a 10-character number is accepted; it is stored as a 4-byte UID.
			if (fRfid.ShowDialog() == DialogResult.OK && fRfid.textBoxRfidNumber.TextLength == 10)
			{
				this.CardUid.Bsize = 4;
				uint Card = Convert.ToUInt32(fRfid.textBoxRfidNumber.Text);
				// UidByte holds the bytes in BitConverter order, while the text shows the value as
				// 8 hex digits, so 1234567 displays as "0012D687".
				this.CardUid.UidByte = BitConverter.GetBytes(Card);
				this.tbRFID.Text = Card.ToString("X8");
			}
		}
		private void btnReadRFID_Click(object sender, EventArgs e)
		{
			if (Settings.Default.RfidType == 0)
			{
				this.GetRfidMifare();
				return;
			}
			this.GetRfidEmMarine();
		}
		private void cbUserAuthType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!this.RfidEnableEdit)
			{
				return;
			}
			// Index 1 locks the RFID box; the other two authorization types unlock it.
			if (this.cbUserAuthType.SelectedIndex == 1)
			{
				this.tbRFID.ReadOnly = true;
				return;
			}
			this.tbRFID.ReadOnly = false;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The combo box items are loaded from resources in a fixed order, and the selection
		/// handlers depend on that order for their indexes.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager ResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(UserGeneralPanel));
			this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
			this.btnChangePasswordSoft = new System.Windows.Forms.Button();
			this.tbPasswordSoft = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.tbExternCode = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.tbNote = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.tbContract = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.cbOrg = new System.Windows.Forms.ComboBox();
			this.bsorgs = new System.Windows.Forms.BindingSource(this.components);
			this.label9 = new System.Windows.Forms.Label();
			this.cbAuthAuto = new System.Windows.Forms.CheckBox();
			this.label7 = new System.Windows.Forms.Label();
			this.btnReadRFID = new System.Windows.Forms.Button();
			this.btnChangePassword = new System.Windows.Forms.Button();
			this.tbPassword = new System.Windows.Forms.TextBox();
			this.tbRFID = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.cbUserAuthType = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.cbUserType = new System.Windows.Forms.ComboBox();
			this.textBoxShortName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxFullName = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.checkBoxVisibleAllControllers = new System.Windows.Forms.CheckBox();
			this.groupBoxGeneral.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bsorgs)).BeginInit();
			this.SuspendLayout();
			this.groupBoxGeneral.Controls.Add(this.checkBoxVisibleAllControllers);
			this.groupBoxGeneral.Controls.Add(this.btnChangePasswordSoft);
			this.groupBoxGeneral.Controls.Add(this.tbPasswordSoft);
			this.groupBoxGeneral.Controls.Add(this.label12);
			this.groupBoxGeneral.Controls.Add(this.tbExternCode);
			this.groupBoxGeneral.Controls.Add(this.label8);
			this.groupBoxGeneral.Controls.Add(this.tbNote);
			this.groupBoxGeneral.Controls.Add(this.label11);
			this.groupBoxGeneral.Controls.Add(this.tbContract);
			this.groupBoxGeneral.Controls.Add(this.label10);
			this.groupBoxGeneral.Controls.Add(this.cbOrg);
			this.groupBoxGeneral.Controls.Add(this.label9);
			this.groupBoxGeneral.Controls.Add(this.cbAuthAuto);
			this.groupBoxGeneral.Controls.Add(this.label7);
			this.groupBoxGeneral.Controls.Add(this.btnReadRFID);
			this.groupBoxGeneral.Controls.Add(this.btnChangePassword);
			this.groupBoxGeneral.Controls.Add(this.tbPassword);
			this.groupBoxGeneral.Controls.Add(this.tbRFID);
			this.groupBoxGeneral.Controls.Add(this.label6);
			this.groupBoxGeneral.Controls.Add(this.label5);
			this.groupBoxGeneral.Controls.Add(this.cbUserAuthType);
			this.groupBoxGeneral.Controls.Add(this.label4);
			this.groupBoxGeneral.Controls.Add(this.label3);
			this.groupBoxGeneral.Controls.Add(this.cbUserType);
			this.groupBoxGeneral.Controls.Add(this.textBoxShortName);
			this.groupBoxGeneral.Controls.Add(this.label2);
			this.groupBoxGeneral.Controls.Add(this.textBoxFullName);
			this.groupBoxGeneral.Controls.Add(this.label1);
			ResourceManager.ApplyResources(this.groupBoxGeneral, "groupBoxGeneral");
			this.groupBoxGeneral.Name = "groupBoxGeneral";
			this.groupBoxGeneral.TabStop = false;
			ResourceManager.ApplyResources(this.btnChangePasswordSoft, "btnChangePasswordSoft");
			this.btnChangePasswordSoft.Name = "btnChangePasswordSoft";
			this.btnChangePasswordSoft.UseVisualStyleBackColor = true;
			this.btnChangePasswordSoft.Click += new System.EventHandler(this.btnChangePasswordSoft_Click);
			ResourceManager.ApplyResources(this.tbPasswordSoft, "tbPasswordSoft");
			this.tbPasswordSoft.Name = "tbPasswordSoft";
			this.tbPasswordSoft.ReadOnly = true;
			ResourceManager.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			ResourceManager.ApplyResources(this.tbExternCode, "tbExternCode");
			this.tbExternCode.Name = "tbExternCode";
			ResourceManager.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			ResourceManager.ApplyResources(this.tbNote, "tbNote");
			this.tbNote.Name = "tbNote";
			ResourceManager.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			ResourceManager.ApplyResources(this.tbContract, "tbContract");
			this.tbContract.Name = "tbContract";
			ResourceManager.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			this.cbOrg.DataSource = this.bsorgs;
			this.cbOrg.DisplayMember = "ShortName";
			this.cbOrg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			ResourceManager.ApplyResources(this.cbOrg, "cbOrg");
			this.cbOrg.FormattingEnabled = true;
			this.cbOrg.Name = "cbOrg";
			this.cbOrg.ValueMember = "Id";
			this.bsorgs.DataSource = typeof(FendevikDbOrganizations);
			ResourceManager.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			ResourceManager.ApplyResources(this.cbAuthAuto, "cbAuthAuto");
			this.cbAuthAuto.Name = "cbAuthAuto";
			this.cbAuthAuto.UseVisualStyleBackColor = true;
			ResourceManager.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			ResourceManager.ApplyResources(this.btnReadRFID, "btnReadRFID");
			this.btnReadRFID.Name = "btnReadRFID";
			this.btnReadRFID.UseVisualStyleBackColor = true;
			this.btnReadRFID.Click += new System.EventHandler(this.btnReadRFID_Click);
			ResourceManager.ApplyResources(this.btnChangePassword, "btnChangePassword");
			this.btnChangePassword.Name = "btnChangePassword";
			this.btnChangePassword.UseVisualStyleBackColor = true;
			this.btnChangePassword.Click += new System.EventHandler(this.btnChangePassword_Click);
			ResourceManager.ApplyResources(this.tbPassword, "tbPassword");
			this.tbPassword.Name = "tbPassword";
			this.tbPassword.ReadOnly = true;
			ResourceManager.ApplyResources(this.tbRFID, "tbRFID");
			this.tbRFID.Name = "tbRFID";
			this.tbRFID.ReadOnly = true;
			ResourceManager.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			ResourceManager.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			this.cbUserAuthType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			ResourceManager.ApplyResources(this.cbUserAuthType, "cbUserAuthType");
			this.cbUserAuthType.FormattingEnabled = true;
			this.cbUserAuthType.Items.AddRange(new object[]
			{
				ResourceManager.GetString("cbUserAuthType.Items"),
				ResourceManager.GetString("cbUserAuthType.Items1"),
				ResourceManager.GetString("cbUserAuthType.Items2")
			});
			this.cbUserAuthType.Name = "cbUserAuthType";
			this.cbUserAuthType.SelectedIndexChanged += new System.EventHandler(this.cbUserAuthType_SelectedIndexChanged);
			ResourceManager.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			ResourceManager.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			this.cbUserType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			ResourceManager.ApplyResources(this.cbUserType, "cbUserType");
			this.cbUserType.FormattingEnabled = true;
			this.cbUserType.Items.AddRange(new object[]
			{
				ResourceManager.GetString("cbUserType.Items"),
				ResourceManager.GetString("cbUserType.Items1"),
				ResourceManager.GetString("cbUserType.Items2"),
				ResourceManager.GetString("cbUserType.Items3")
			});
			this.cbUserType.Name = "cbUserType";
			this.cbUserType.SelectedIndexChanged += new System.EventHandler(this.cbUserType_SelectedIndexChanged);
			ResourceManager.ApplyResources(this.textBoxShortName, "textBoxShortName");
			this.textBoxShortName.Name = "textBoxShortName";
			ResourceManager.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			ResourceManager.ApplyResources(this.textBoxFullName, "textBoxFullName");
			this.textBoxFullName.Name = "textBoxFullName";
			this.textBoxFullName.Leave += new System.EventHandler(this.textBoxFullName_Leave);
			ResourceManager.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			ResourceManager.ApplyResources(this.checkBoxVisibleAllControllers, "checkBoxVisibleAllControllers");
			this.checkBoxVisibleAllControllers.Name = "checkBoxVisibleAllControllers";
			this.checkBoxVisibleAllControllers.UseVisualStyleBackColor = true;
			ResourceManager.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBoxGeneral);
			this.Name = "UserGeneralPanel";
			this.groupBoxGeneral.ResumeLayout(false);
			this.groupBoxGeneral.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.bsorgs)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
