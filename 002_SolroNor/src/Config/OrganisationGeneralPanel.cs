/*
 * Edits an organisation's general fields. Each text box is bound to FormOrgConfig.Organization and
 * writes on every text change. The binding is made when the panel loads, so the form must have set
 * Organization before that.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolroNor.Config
{
	/// <summary>
	/// Общие данные организации в FormOrgConfig: поля привязаны к FormOrgConfig.Organization (привязка при загрузке панели,
	/// когда организация уже задана), так что ValidateDataGeneral читает введенное из Organization.
	/// </summary>
	public class OrganisationGeneralPanel : UserControl
	{
		private readonly FormOrgConfig _form;
		private BindingSource bsOrg = new BindingSource();
		public TextBox textBoxFullName;
		public TextBox textBoxShortName;
		public TextBox tbInn;
		public TextBox tbKpp;
		public TextBox tbContacts;
		public TextBox tbExternCode;

		public OrganisationGeneralPanel(FormOrgConfig form)
		{
			_form = form;
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Organization is read here, at load, not in the constructor.
			bsOrg.DataSource = _form.Organization;
			textBoxFullName.DataBindings.Add("Text", bsOrg, "Name", true, DataSourceUpdateMode.OnPropertyChanged);
			textBoxShortName.DataBindings.Add("Text", bsOrg, "ShortName", true, DataSourceUpdateMode.OnPropertyChanged);
			tbInn.DataBindings.Add("Text", bsOrg, "Inn", true, DataSourceUpdateMode.OnPropertyChanged);
			tbKpp.DataBindings.Add("Text", bsOrg, "Kpp", true, DataSourceUpdateMode.OnPropertyChanged);
			tbContacts.DataBindings.Add("Text", bsOrg, "Сontacts", true, DataSourceUpdateMode.OnPropertyChanged);
			tbExternCode.DataBindings.Add("Text", bsOrg, "ExternCode", true, DataSourceUpdateMode.OnPropertyChanged);
		}

		/// <summary>
		/// For example, "Alpha Beta" gives "Alpha"; the new text reaches ShortName through its
		/// binding. A full name starting with a space gives an empty first word.
		/// </summary>
		private void textBoxFullName_Leave(object sender, EventArgs e)
		{
			//Краткое имя по умолчанию - первое слово полного
			if (textBoxShortName.Text.Length == 0 && textBoxFullName.Text.Length != 0)
				textBoxShortName.Text = textBoxFullName.Text.Split(' ')[0];
		}

		/// <summary>
		/// Rows are 30 pixels apart. Each text box sits 2 pixels above its label, so row 5 puts the
		/// label at y 174 and the box at 172.
		/// </summary>
		private void AddRow(GroupBox box, int row, string label, TextBox control)
		{
			box.Controls.Add(new Label { Text = label, Location = new Point(10, 24 + row * 30), Size = new Size(140, 20) });
			control.Location = new Point(155, 22 + row * 30);
			control.Width = 260;
			box.Controls.Add(control);
		}

		private void InitializeComponent()
		{
			var groupBoxGeneral = new GroupBox { Text = "Общие", Dock = DockStyle.Fill };
			textBoxFullName = new TextBox { Name = "textBoxFullName" };
			textBoxFullName.Leave += new EventHandler(textBoxFullName_Leave);
			textBoxShortName = new TextBox { Name = "textBoxShortName" };
			tbInn = new TextBox { Name = "tbInn", MaxLength = 12 };
			tbKpp = new TextBox { Name = "tbKpp", MaxLength = 9 };
			tbContacts = new TextBox { Name = "tbContacts" };
			tbExternCode = new TextBox { Name = "tbExternCode" };
			AddRow(groupBoxGeneral, 0, "Полное название", textBoxFullName);
			AddRow(groupBoxGeneral, 1, "Краткое название", textBoxShortName);
			AddRow(groupBoxGeneral, 2, "ИНН", tbInn);
			AddRow(groupBoxGeneral, 3, "КПП", tbKpp);
			AddRow(groupBoxGeneral, 4, "Контакты", tbContacts);
			AddRow(groupBoxGeneral, 5, "Внешний код", tbExternCode);
			Controls.Add(groupBoxGeneral);
			Name = "OrganisationGeneralPanel";
			Size = new Size(430, 230);
		}
	}
}
