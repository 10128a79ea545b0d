/*
 * Edits the organisation's limit. It is either the account sum, when the check box is set, or an
 * absolute amount in the combo box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolroNor.Config
{
	/// <summary>
	/// Лимит организации в FormOrgConfig: абсолютный лимит (последний пункт списка - "без лимита", индекс 6)
	/// или лимит по сумме на счете. Изменение сразу переносится в Organization (FormOrgConfig.UpdateLimits).
	/// </summary>
	public class OrganizationLimit : UserControl
	{
		private readonly FormOrgConfig _form;
		public CheckBox checkBoxLimitSumAccount;
		public ComboBox cbOrgAbsolutLimit;

		public OrganizationLimit(FormOrgConfig form)
		{
			_form = form;
			InitializeComponent();
		}

		/// <summary>
		/// TextChanged fires on every keystroke, so the form is updated only for a usable state.
		/// For example, "250" updates, while "25a" and "-5" do not. The last item, at index 6, is
		/// the localised unlimited text, which doesn't parse as a number, so it is accepted by its
		/// index.
		/// </summary>
		private void Limit_Changed(object sender, EventArgs e)
		{
			cbOrgAbsolutLimit.Enabled = !checkBoxLimitSumAccount.Checked;
			uint limit;
			if (checkBoxLimitSumAccount.Checked || cbOrgAbsolutLimit.SelectedIndex == 6 || uint.TryParse(cbOrgAbsolutLimit.Text, out limit))
				_form.UpdateLimits();
		}

		private void InitializeComponent()
		{
			var groupBox = new GroupBox { Text = "Лимит организации", Dock = DockStyle.Fill };
			checkBoxLimitSumAccount = new CheckBox { Name = "checkBoxLimitSumAccount", Text = "Лимит по сумме на счете", Location = new Point(10, 24), Size = new Size(300, 22) };
			var label = new Label { Text = "Абсолютный лимит, л", Location = new Point(10, 58), Size = new Size(140, 20) };
			cbOrgAbsolutLimit = new ComboBox { Name = "cbOrgAbsolutLimit", Location = new Point(155, 55), Size = new Size(150, 21) };
			cbOrgAbsolutLimit.Items.AddRange(new object[] { "0", "100", "500", "1000", "5000", "10000", FormMain._loc.GetString("Unlim") });
			checkBoxLimitSumAccount.CheckedChanged += new EventHandler(Limit_Changed);
			cbOrgAbsolutLimit.TextChanged += new EventHandler(Limit_Changed);
			groupBox.Controls.AddRange(new Control[] { checkBoxLimitSumAccount, label, cbOrgAbsolutLimit });
			Controls.Add(groupBox);
			Name = "OrganizationLimit";
			Size = new Size(430, 120);
		}
	}
}
