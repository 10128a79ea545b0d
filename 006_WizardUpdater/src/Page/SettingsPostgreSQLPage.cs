/*
 * Loads the connection settings from the shared ParametersPostgreSQL.Instance into the text boxes.
 * On Forward it validates them, writes them back to that instance and tests the connection.
 * CheckBeforeForward also sets _emptyDatabase, which GetNextPage reads afterwards. The information
 * page follows when the database is missing or its users cannot be read, otherwise the
 * administrator page.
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
	/// Параметры подключения к PostgreSQL. Вперёд - только после удачного подключения; если базы
	/// ещё нет или в ней нет пользователей SolroNor, выбор администратора пропускается.
	/// </summary>
	public class SettingsPostgreSQLPage : WizardPage
	{
		private IContainer components;
		private Label labelServer;
		private TextBox textBoxServer;
		private Label labelPort;
		private TextBox textBoxPort;
		private Label labelDatabase;
		private TextBox textBoxDatabase;
		private Label labelUser;
		private TextBox textBoxUser;
		private Label labelPassword;
		private TextBox textBoxPassword;
		/// <summary>
		/// False until CheckBeforeForward sets it, so GetNextPage defaults to AdminPanelPage.
		/// </summary>
		bool _emptyDatabase;

		public SettingsPostgreSQLPage()
		{
			InitializeComponent();
		}

		public override Type GetNextPage()
		{
			return _emptyDatabase ? typeof(InfoPostgreSQLPage) : typeof(AdminPanelPage);
		}

		public override Type GetPreviousPage()
		{
			return typeof(WelcomePage);
		}

		public override void InitPage()
		{
			PostgreSql sql = ParametersPostgreSQL.Instance;
			textBoxServer.Text = sql.Server;
			textBoxPort.Text = sql.Port.ToString();
			textBoxDatabase.Text = sql.Database;
			textBoxUser.Text = sql.Username;
			textBoxPassword.Text = sql.Password;
		}

		public override bool CheckBeforeForward()
		{
			int port;
			// Server, database and user must have non-blank text, and the port must parse as an
			// int; an empty password is accepted.
			if (textBoxServer.Text.Trim() == "" || textBoxDatabase.Text.Trim() == "" || textBoxUser.Text.Trim() == ""
				|| !int.TryParse(textBoxPort.Text, out port))
			{
				MessageBox.Show(ParametersPostgreSQL.GetMessege("PleaseSettingsMainProgram"),
					ParametersPostgreSQL.GetMessege("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			PostgreSql sql = ParametersPostgreSQL.Instance;
			// The values go into the shared instance before the connection test, so they stay
			// changed even when the check below returns false.
			sql.Server = textBoxServer.Text.Trim();
			sql.Port = port;
			sql.Database = textBoxDatabase.Text.Trim();
			sql.Username = textBoxUser.Text.Trim();
			sql.Password = textBoxPassword.Text;

			// Базы ещё нет: сервер пароль принял, базу создаст страница установки.
			if (!sql.ConnectionPostgreSql() && !sql.DatabaseMissing)
			{
				// Only a failed connection with DatabaseMissing false stops the page here.
				MessageBox.Show(ParametersPostgreSQL.GetMessege("ErrorConnectionToDatabase"),
					ParametersPostgreSQL.GetMessege("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			// ReadUsers runs only when the database exists; a false result from it is handled like
			// a missing database.
			_emptyDatabase = sql.DatabaseMissing || !sql.ReadUsers();
			// Users were read but none were found: the page stays rather than going on to the
			// administrator choice.
			if (!_emptyDatabase && sql._userList.Count == 0)
			{
				MessageBox.Show(ParametersPostgreSQL.GetMessege("UsernameEmpty"),
					ParametersPostgreSQL.GetMessege("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private static Label NewLabel(string name, string text, int y)
		{
			return new Label { Name = name, Text = text, AutoSize = true, Location = new Point(40, y + 3) };
		}

		private static TextBox NewTextBox(string name, int y)
		{
			return new TextBox { Name = name, Location = new Point(200, y), Size = new Size(300, 20) };
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			labelServer = NewLabel("labelServer", "Сервер:", 30);
			textBoxServer = NewTextBox("textBoxServer", 30);
			labelPort = NewLabel("labelPort", "Порт:", 65);
			textBoxPort = NewTextBox("textBoxPort", 65);
			labelDatabase = NewLabel("labelDatabase", "База данных:", 100);
			textBoxDatabase = NewTextBox("textBoxDatabase", 100);
			labelUser = NewLabel("labelUser", "Пользователь:", 135);
			textBoxUser = NewTextBox("textBoxUser", 135);
			labelPassword = NewLabel("labelPassword", "Пароль:", 170);
			textBoxPassword = NewTextBox("textBoxPassword", 170);
			textBoxPassword.PasswordChar = '*';
			Controls.AddRange(new System.Windows.Forms.Control[] { labelServer, textBoxServer, labelPort, textBoxPort,
				labelDatabase, textBoxDatabase, labelUser, textBoxUser, labelPassword, textBoxPassword });
			AutoScaleMode = AutoScaleMode.Font;
			Caption = ParametersPostgreSQL.GetMessege("PageSettingsCaption");
			Description = ParametersPostgreSQL.GetMessege("PageSettingsDescription");
			Name = "SettingsPostgreSQLPage";
			Size = new Size(558, 330);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
