/*
 * A wizard page where the user picks an administrator account and enters its password before
 * continuing. The account names come from the shared ParametersPostgreSQL.Instance._userList. On
 * forward navigation the typed password is hashed with MurmurHash3 and checked against the chosen
 * user's stored hash. A mismatch shows a localized warning and blocks the step.
 */
using WizardUpdater.Args;
using static WizardUpdater.Cryptography.MurmurHash;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using WizardUpdater.Control;
using WizardUpdater.Data;

namespace WizardUpdater.Page
{
	public class AdminPanelPage : WizardPage
	{
		List<User> _usersAdmin;
		private IContainer components;
		private Label label1;
		private ComboBox comboBoxAdmin;
		private Label label2;
		private TextBox textBoxPasswordAdmin;
		private PictureBox pictureBox2;
		/// <summary>
		/// Makes InitPage fill the combo box only once, so a return to this page does not reload or
		/// duplicate the names.
		/// </summary>
		bool _first = true;
		public AdminPanelPage()
		{
			InitializeComponent();
		}
		
		public override Type GetNextPage()
		{
			return typeof(InfoPostgreSQLPage);
		}
		
		public override Type GetPreviousPage()
		{
			return typeof(SettingsPostgreSQLPage);
		}
		
		public override void InitPage()
		{
			if (_first)
			{
				comboBoxAdmin.Items.Clear();
				for (int i = 0; i < ParametersPostgreSQL.Instance._userList.Count; i++)
					comboBoxAdmin.Items.Add(ParametersPostgreSQL.Instance._userList[i].FullName);
				_first = false;
			}
		}

		public override bool CheckBeforeForward()
		{
			if (comboBoxAdmin.SelectedIndex == -1)
			{
				MessageBox.Show(ParametersPostgreSQL.GetMessege("InputUserName"),
					ParametersPostgreSQL.GetMessege("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			// The text is ASCII-encoded and hashed with a fixed seed, so stored passwords must be
			// hashed the same way to match.
			uint CreateHash = MurmurHash3.Hash(Encoding.ASCII.GetBytes(textBoxPasswordAdmin.Text), 2538058380u);
			User _user = SearchUser(comboBoxAdmin.Text);
			// An account whose stored hash is 0 passes only with an empty password; any other
			// account needs an exact hash match.
			if ((_user.password == 0 && textBoxPasswordAdmin.Text == "") || CreateHash == _user.password)
				return true;
			else
			{
				MessageBox.Show(ParametersPostgreSQL.GetMessege("LoginOrPasswordIncorrect"),
					ParametersPostgreSQL.GetMessege("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
		}

		User SearchUser(string username)
		{
			for (int i = 0; i < ParametersPostgreSQL.Instance._userList.Count; i++)
			{
				if (ParametersPostgreSQL.Instance._userList[i].FullName == username)
					return ParametersPostgreSQL.Instance._userList[i];
			}
			// Reached only when no name matches; this returns the first user and throws if the
			// list is empty.
			return ParametersPostgreSQL.Instance._userList[0];
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AdminPanelPage));
			label1 = new Label();
			comboBoxAdmin = new ComboBox();
			label2 = new Label();
			textBoxPasswordAdmin = new TextBox();
			pictureBox2 = new PictureBox();
			((ISupportInitialize)pictureBox2).BeginInit();
			SuspendLayout();
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			resources.ApplyResources(comboBoxAdmin, "comboBoxAdmin");
			comboBoxAdmin.FormattingEnabled = true;
			comboBoxAdmin.Name = "comboBoxAdmin";
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			resources.ApplyResources(textBoxPasswordAdmin, "textBoxPasswordAdmin");
			textBoxPasswordAdmin.Name = "textBoxPasswordAdmin";
			resources.ApplyResources(pictureBox2, "pictureBox2");
			pictureBox2.BackgroundImage = WizardUpdater.Properties.Resources.way;
			pictureBox2.Name = "pictureBox2";
			pictureBox2.TabStop = false;
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Caption = ParametersPostgreSQL.GetMessege("PageAdminPanelCaption");
			Controls.Add(pictureBox2);
			Controls.Add(textBoxPasswordAdmin);
			Controls.Add(label2);
			Controls.Add(comboBoxAdmin);
			Controls.Add(label1);
			Description = ParametersPostgreSQL.GetMessege("PageAdminPanelDescription");
			Name = "AdminPanelPage";
			((ISupportInitialize)pictureBox2).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
