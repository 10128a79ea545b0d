/*
 * Runs the install on a worker thread. InitPage blocks both buttons, subscribes Progress to
 * DbInitManager and starts Install. Install creates the database only if the previous connection
 * attempt failed because it was missing, then runs the main script on a 0.0 database and the
 * update scripts. It logs the resulting version against the last entry of VersionsNew. Every log
 * line reaches listBoxLog through BeginInvoke.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using WizardUpdater.Args;
using WizardUpdater.Control;

namespace WizardUpdater.Page
{
	/// <summary>
	/// Создаёт базу (если её нет) и её структуру главным скриптом, затем обновляет до последней
	/// версии скриптами AlterTablePsql*. Работа идёт в отдельном потоке; пока она идёт, окно
	/// не закрывается и кнопки заблокированы.
	/// </summary>
	public class InstallPostgreSQLPage : WizardPage
	{
		private IContainer components;
		private ListBox listBoxLog;
		/// <summary>
		/// Set in InitPage and cleared on the UI thread when Install ends; Cancel reads it to keep
		/// the window open meanwhile.
		/// </summary>
		bool _running;

		public InstallPostgreSQLPage()
		{
			InitializeComponent();
		}

		public override Type GetNextPage()
		{
			return typeof(FinishPage);
		}

		public override Type GetPreviousPage()
		{
			return typeof(InfoPostgreSQLPage);
		}

		public override bool Cancel()
		{
			return !_running;
		}

		public override void InitPage()
		{
			_running = true;
			BlockBack = true;
			BlockForward = true;
			listBoxLog.Items.Clear();
			// Subscribed before the thread starts so no UpdateDB progress is missed; removed at
			// the end of Install so a later InitPage does not log each version twice.
			DbInitManager.Instance.EventProgress += Progress;
			new Thread(Install) { IsBackground = true }.Start();
		}

		private void Install()
		{
			PostgreSql sql = ParametersPostgreSQL.Instance;
			try
			{
				// DatabaseMissing reflects SqlState 3D000 from the last ConnectionPostgreSql;
				// after CREATE DATABASE the connection is reopened so GetCurrentVersion reads the
				// new base.
				if (sql.DatabaseMissing)
				{
					sql.CreateDatabase();
					sql.ConnectionPostgreSql();
				}
				DBVersion current = sql.GetCurrentVersion();
				// Пустая база: главный скрипт, затем только скрипты после его версии (VersionsNext).
				bool empty = current.Major == 0 && current.Minor == 0;
				if (empty)
				{
					Log(string.Format(ParametersPostgreSQL.GetMessege("CreatingDatabaseStructure"), sql.Database));
					LogError(DbInitManager.Instance.CreateNewDB());
				}
				DbInitManager.Instance.CountAndLast(!empty);
				LogError(DbInitManager.Instance.UpdateDB());
				current = sql.GetCurrentVersion();
				DBVersion last = DbInitManager.VersionsNew[DbInitManager.VersionsNew.Length - 1];
				Log(string.Format(ParametersPostgreSQL.GetMessege("CurrentVersionDatabase"), current.Major + "." + current.Minor));
				Log(current == last ? ParametersPostgreSQL.GetMessege("AvailableVersionDatabase")
					: string.Format(ParametersPostgreSQL.GetMessege("VersionDatabaseNotUpdate"), sql.Database));
			}
			catch (Exception ex)
			{
				Log(ParametersPostgreSQL.GetMessege("Error") + " " + ex.Message);
			}
			// Reached after success or a caught exception alike, so Forward is always re-enabled;
			// Back stays blocked.
			BeginInvoke(new Action(() =>
			{
				DbInitManager.Instance.EventProgress -= Progress;
				_running = false;
				BlockForward = false;
			}));
		}

		private void Progress(DBVersion ver, int current)
		{
			Log(string.Format(ParametersPostgreSQL.GetMessege("VersionDatabase"), ver.Major + "." + ver.Minor));
		}

		private void LogError(string error)
		{
			// CreateNewDB and UpdateDB report success as an empty string.
			if (error != "")
				Log(ParametersPostgreSQL.GetMessege("Error") + " " + error);
		}

		private void Log(string text)
		{
			BeginInvoke(new Action(() =>
			{
				listBoxLog.Items.Add(text);
				listBoxLog.TopIndex = listBoxLog.Items.Count - 1;
			}));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			listBoxLog = new ListBox();
			SuspendLayout();
			listBoxLog.Location = new Point(20, 15);
			listBoxLog.Name = "listBoxLog";
			listBoxLog.Size = new Size(518, 300);
			Controls.Add(listBoxLog);
			AutoScaleMode = AutoScaleMode.Font;
			Caption = ParametersPostgreSQL.GetMessege("PageInstallCaption");
			Description = ParametersPostgreSQL.GetMessege("PageInstallDescription");
			Name = "InstallPostgreSQLPage";
			Size = new Size(558, 330);
			ResumeLayout(false);
		}
	}
}
