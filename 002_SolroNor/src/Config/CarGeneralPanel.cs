using SolroNor.Data;
using SolroNor.Utils;
using SolroNor.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace SolroNor.Config
{
	/// <summary>
	/// Общие параметры машины в FormCarConfig: номер, модель, организация, авторизация (RFID метка, пароль),
	/// договор и внешний код. Метку можно считать (FormRfid / FormRfidEnMarine) или ввести вручную в tbRFID.
	/// </summary>
	public class CarGeneralPanel : UserControl
	{
		public RFID_Uid CardUid = new RFID_Uid();
		private IContainer components;
		private BindingSource bsorgs;
		public TextBox textBoxNumber;
		public TextBox textBoxModel;
		public ComboBox cbOrg;
		public ComboBox cbCarAuthType;
		public TextBox tbRFID;
		private Button btnReadRFID;
		public TextBox tbPassword;
		public TextBox tbContract;
		public TextBox tbExternCode;

		public List<FendevikDbOrganizations> OrganizationList
		{
			get { return bsorgs.DataSource as List<FendevikDbOrganizations>; }
			set { bsorgs.DataSource = value; }
		}

		public CarGeneralPanel()
		{
			InitializeComponent();
		}

		private void btnReadRFID_Click(object sender, EventArgs e)
		{
			if (Settings.Default.RfidType == 0)
			{
				FormRfid fRfid = new FormRfid();
				if (fRfid.ShowDialog(this) == DialogResult.OK && fRfid.Rfid_UID.Bsize != 0)
				{
					CardUid = fRfid.Rfid_UID;
					StringBuilder rfid = new StringBuilder(CardUid.Bsize * 2);
					for (int i = 0; i < CardUid.Bsize; i++)
						rfid.AppendFormat("{0:X2}", CardUid.UidByte[i]);
					tbRFID.Text = rfid.ToString();
				}
				return;
			}
			FormRfidEnMarine fEm = new FormRfidEnMarine();
			if (fEm.ShowDialog(this) == DialogResult.OK && fEm.textBoxRfidNumber.TextLength == 10)
			{
				uint card = Convert.ToUInt32(fEm.textBoxRfidNumber.Text);
				CardUid.Bsize = 4;
				CardUid.UidByte = BitConverter.GetBytes(card);
				tbRFID.Text = card.ToString("X8");
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void AddRow(GroupBox box, int row, string label, Control control)
		{
			box.Controls.Add(new Label { Text = label, Location = new Point(10, 24 + row * 30), Size = new Size(140, 20) });
			control.Location = new Point(155, 22 + row * 30);
			if (control.Width < 100)
				control.Width = 230;
			box.Controls.Add(control);
		}

		private void InitializeComponent()
		{
			components = new Container();
			bsorgs = new BindingSource(components);
			bsorgs.DataSource = typeof(FendevikDbOrganizations);
			var groupBoxGeneral = new GroupBox { Text = "Общие", Dock = DockStyle.Fill };
			textBoxNumber = new TextBox { Name = "textBoxNumber", MaxLength = 20 };
			textBoxModel = new TextBox { Name = "textBoxModel", MaxLength = 50 };
			cbOrg = new ComboBox { Name = "cbOrg", DataSource = bsorgs, DisplayMember = "ShortName", ValueMember = "Id", DropDownStyle = ComboBoxStyle.DropDownList };
			cbCarAuthType = new ComboBox { Name = "cbCarAuthType", DropDownStyle = ComboBoxStyle.DropDownList };
			cbCarAuthType.Items.AddRange(new object[] { "RFID метка", "Пароль", "RFID метка + пароль" });
			tbRFID = new TextBox { Name = "tbRFID", MaxLength = 20, Width = 195 };
			btnReadRFID = new Button { Name = "btnReadRFID", Text = "...", Size = new Size(30, 23) };
			btnReadRFID.Click += new EventHandler(btnReadRFID_Click);
			tbPassword = new TextBox { Name = "tbPassword", ReadOnly = true };
			tbContract = new TextBox { Name = "tbContract", MaxLength = 50 };
			tbExternCode = new TextBox { Name = "tbExternCode", Text = "0" };
			AddRow(groupBoxGeneral, 0, "Номер", textBoxNumber);
			AddRow(groupBoxGeneral, 1, "Модель", textBoxModel);
			AddRow(groupBoxGeneral, 2, "Организация", cbOrg);
			AddRow(groupBoxGeneral, 3, "Авторизация", cbCarAuthType);
			AddRow(groupBoxGeneral, 4, "RFID метка", tbRFID);
			btnReadRFID.Location = new Point(355, 21 + 4 * 30);
			groupBoxGeneral.Controls.Add(btnReadRFID);
			AddRow(groupBoxGeneral, 5, "Пароль", tbPassword);
			AddRow(groupBoxGeneral, 6, "Договор", tbContract);
			AddRow(groupBoxGeneral, 7, "Внешний код", tbExternCode);
			Controls.Add(groupBoxGeneral);
			Name = "CarGeneralPanel";
			Size = new Size(400, 280);
		}
	}
}
