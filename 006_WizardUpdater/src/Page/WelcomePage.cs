/*
 * Shows only a caption and description, with no controls or checks. Forward always goes to the
 * connection settings page, and the base GetPreviousPage returns null, so there is no way back.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using WizardUpdater.Args;
using WizardUpdater.Control;

namespace WizardUpdater.Page
{
	/// <summary>
	/// Первая страница мастера: только приветствие в заголовке.
	/// </summary>
	public class WelcomePage : WizardPage
	{
		private IContainer components;

		public WelcomePage()
		{
			InitializeComponent();
		}

		public override Type GetNextPage()
		{
			return typeof(SettingsPostgreSQLPage);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			AutoScaleMode = AutoScaleMode.Font;
			Caption = ParametersPostgreSQL.GetMessege("PageWelcomeCaption");
			Description = ParametersPostgreSQL.GetMessege("PageWelcomeDescription");
			Name = "WelcomePage";
			Size = new System.Drawing.Size(558, 330);
			ResumeLayout(false);
		}
	}
}
