/*
 * Gives one button per organisation report, each calling ReportManager.Instance at click time.
 */
using SolroNor.Source;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolroNor.Config
{
	/// <summary>
	/// Отчеты организации в FormOrgConfig (для пользователя организации - по своей организации, см. ReportManager.ShowReport).
	/// </summary>
	public class OrganisationReportPanel : UserControl
	{
		private readonly FormOrgConfig _form;

		public OrganisationReportPanel(FormOrgConfig form)
		{
			_form = form;
			InitializeComponent();
		}

		/// <summary>
		/// Any exception from the report is logged through the form's logger with the button text
		/// and shown in a box, and does not escape the click.
		/// </summary>
		private Button AddButton(GroupBox box, int row, string text, Action show)
		{
			var button = new Button { Text = text, Location = new Point(10, 24 + row * 32), Size = new Size(300, 26) };
			button.Click += (s, e) =>
			{
				try
				{
					show();
				}
				catch (Exception ex)
				{
					_form.logger.Error(ex, text);
					MessageBox.Show(this, ex.Message, text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			};
			box.Controls.Add(button);
			return button;
		}

		private void InitializeComponent()
		{
			var groupBox = new GroupBox { Text = "Отчеты", Dock = DockStyle.Fill };
			AddButton(groupBox, 0, "Суммарный отпуск по организациям", () => ReportManager.Instance.ShowReportFillingsByOrgSum());
			AddButton(groupBox, 1, "Транзакции по счету", () => ReportManager.Instance.ShowReportTransactions());
			AddButton(groupBox, 2, "Цены", () => ReportManager.Instance.ShowReportPrices());
			Controls.Add(groupBox);
			Name = "OrganisationReportPanel";
			Size = new Size(430, 130);
		}
	}
}
