/*
 * Builds the page text each time the page becomes current. The text gives the database name,
 * whether the database is missing or empty, its stored structure version, the newest version in
 * DbInitManager.VersionsNew, and whether an update is needed. InitPage sets _needUpdate and
 * GetNextPage only reads it, so the forward target comes from the last InitPage run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WizardUpdater.Args;
using WizardUpdater.Control;

namespace WizardUpdater.Page
{
	/// <summary>
	/// Текущая и последняя версии структуры базы. Вперёд - к установке, если базу надо создать
	/// или обновить, иначе сразу к завершению.
	/// </summary>
	public class InfoPostgreSQLPage : WizardPage
	{
		private IContainer components;
		private Label labelInfo;
		/// <summary>
		/// Starts true, so before InitPage has run the next page is the install page.
		/// </summary>
		bool _needUpdate = true;

		public InfoPostgreSQLPage()
		{
			InitializeComponent();
		}

		public override Type GetNextPage()
		{
			return _needUpdate ? typeof(InstallPostgreSQLPage) : typeof(FinishPage);
		}

		public override Type GetPreviousPage()
		{
			return typeof(SettingsPostgreSQLPage);
		}

		public override void InitPage()
		{
			PostgreSql sql = ParametersPostgreSQL.Instance;
			// The last array element is taken as the newest version; an empty VersionsNew would
			// throw here.
			DBVersion last = DbInitManager.VersionsNew[DbInitManager.VersionsNew.Length - 1];
			string text = string.Format(ParametersPostgreSQL.GetMessege("CheckingPostgreSQLDatabaseVersion"), sql.Database) + "\r\n\r\n";
			// A missing database always gets _needUpdate true, and the version query is skipped.
			if (sql.DatabaseMissing)
			{
				text += string.Format(ParametersPostgreSQL.GetMessege("DatabaseEmpty"), sql.Database) + "\r\n";
				_needUpdate = true;
			}
			else
			{
				DBVersion current = sql.GetCurrentVersion();
				// Version 0.0 only changes the message; _needUpdate still comes from the
				// comparison below.
				if (current.Major == 0 && current.Minor == 0)
					text += string.Format(ParametersPostgreSQL.GetMessege("CurrentDatabaseEmpty"), sql.Database) + "\r\n";
				else
					text += string.Format(ParametersPostgreSQL.GetMessege("CurrentVersionDatabase"), current.Major + "." + current.Minor) + "\r\n";
				_needUpdate = current < last;
			}
			text += string.Format(ParametersPostgreSQL.GetMessege("LastAvailableUpgradeVersion"), last.Major + "." + last.Minor) + "\r\n\r\n";
			if (_needUpdate)
				text += string.Format(ParametersPostgreSQL.GetMessege("VersionDatabaseNotUpdate"), sql.Database) + "\r\n"
					+ string.Format(ParametersPostgreSQL.GetMessege("UpdateToTheVersion"), last.Major + "." + last.Minor) + "\r\n\r\n"
					+ ParametersPostgreSQL.GetMessege("FinishUpdate");
			else
				text += ParametersPostgreSQL.GetMessege("UpdatingNotRequired");
			labelInfo.Text = text;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			labelInfo = new Label();
			SuspendLayout();
			labelInfo.Location = new Point(30, 20);
			labelInfo.Name = "labelInfo";
			labelInfo.Size = new Size(500, 290);
			Controls.Add(labelInfo);
			AutoScaleMode = AutoScaleMode.Font;
			Caption = ParametersPostgreSQL.GetMessege("PageInfoCaption");
			Description = ParametersPostgreSQL.GetMessege("PageInfoDescription");
			Name = "InfoPostgreSQLPage";
			Size = new Size(558, 330);
			ResumeLayout(false);
		}
	}
}
