/*
 * Holds a check list of controllers inside a group box; one click toggles an item.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SolroNor.Config
{
	/// <summary>
	/// Список контроллеров, в которые пишется пользователь или машина (отмеченные - пишутся).
	/// </summary>
	public class UserListController : UserControl
	{
		public CheckedListBox checkedListBox;

		public UserListController()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			var groupBox = new GroupBox { Text = "Контроллеры", Dock = DockStyle.Fill };
			checkedListBox = new CheckedListBox { Name = "checkedListBox", Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
			groupBox.Controls.Add(checkedListBox);
			Controls.Add(groupBox);
			Name = "UserListController";
			Size = new Size(400, 280);
		}
	}
}
