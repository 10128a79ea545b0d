/*
 * A closing wizard info page that only applies layout resources and takes its caption and
 * description from localized ParametersPostgreSQL messages.
 */
using WizardUpdater.Control;
using System.ComponentModel;
using System.Windows.Forms;
using WizardUpdater.Args;

namespace WizardUpdater.Page
{
	public class FinishPage : WizardInfoPage
	{
		private IContainer components;

		public FinishPage()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FinishPage));
			SuspendLayout();
			resources.ApplyResources(panel, "panel");
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Caption = ParametersPostgreSQL.GetMessege("PageFinishCaption");
			Description = ParametersPostgreSQL.GetMessege("PageFinishDescription");
			Name = "FinishPage";
			ResumeLayout(false);
		}
	}
}
