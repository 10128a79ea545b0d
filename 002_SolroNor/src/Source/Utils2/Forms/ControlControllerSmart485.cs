/*
 * Settings panel with four address and fuel-type groups; the sub-type choice decides whether group
 * 2 can be edited, and groups 3 and 4 stay disabled.
 */
using System;
using System.Windows.Forms;

namespace SolroNor.Source.Utils2.Forms
{
	public partial class ControlControllerSmart485 : UserControl
	{
		public ControlControllerSmart485()
		{
			InitializeComponent();
		}

		private void cbSubTypeTRK_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 0 locks groups 2–4; any other index, including -1 for no selection, unlocks
			// group 2 only.
			if (cbSubTypeTRK.SelectedIndex == 0)
			{
				groupBox2.Enabled = false;
				groupBox3.Enabled = false;
				groupBox4.Enabled = false;
				return;
			}
			groupBox2.Enabled = true;
			groupBox3.Enabled = false;
			groupBox4.Enabled = false;
		}
	}
}
