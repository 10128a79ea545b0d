/*
 * Dialog that lets the user choose which columns are visible through a checked list. The caller
 * sets ParserInt to a comma-separated list of indexes before assigning Items, because the Items
 * setter fills the list and checks those indexes. On closing, ParserInt is rebuilt from the
 * checked items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace SolroNor.Config
{
	public class VisibleColumns : Form
	{
        #region Свойства

        private List<string> _items = new List<string>();
        private string _ItemsInt = "";
		/// <summary>
		/// Comma-separated item indexes, for example "0,2".
		/// </summary>
		public string ParserInt
		{
			get
			{
				return this._ItemsInt;
			}
			set
			{
				this._ItemsInt = value;
			}
		}
		public List<string> Items
		{
			get
			{
				return this._items;
			}
			set
			{
				this._items = value;
				string[] __ItemsInt = this._ItemsInt.Split(new char[]
				{
					','
				});
                for (int i = 0; i < _items.Count; i++) {

                    checkedListBox1.Items.Add(this._items[i]);
                }
                for (int i = 0; i < __ItemsInt.Length; i++) {
                    // Non-numeric or out-of-range entries throw and are skipped, so an empty
                    // ParserInt checks nothing.
                    try
                    {
                        int ItemNumber = Convert.ToInt32(__ItemsInt[i]);
                        checkedListBox1.SetItemChecked(ItemNumber, true);
                    }
                    catch { }
                }
			}
		}
        #endregion
        /// <summary>
        /// Runs on every close, however the form is closed; with items 0 and 2 checked the result
        /// is "0,2", and with none checked it is an empty string.
        /// </summary>
        private void VisibleColumns_FormClosing(object sender, FormClosingEventArgs e)
        {
            string stritem = "";
            for (int i = 0; i < checkedListBox1.Items.Count; i++) {
                if (checkedListBox1.GetItemChecked(i))
                {
                    if (stritem != "") stritem += ",";
                    stritem += i.ToString();
                }
            }
            this._ItemsInt = stritem;
        }


        public VisibleColumns()
		{
			this.InitializeComponent();
		}

        private IContainer components;
        private CheckedListBox checkedListBox1;
			

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager ResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(VisibleColumns));
			this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			ResourceManager.ApplyResources(this.checkedListBox1, "checkedListBox1");
			this.checkedListBox1.FormattingEnabled = true;
			this.checkedListBox1.Name = "checkedListBox1";
			ResourceManager.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.checkedListBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = global::SolroNor.Properties.Resources.logo;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VisibleColumns";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.VisibleColumns_FormClosing);
			this.ResumeLayout(false);
		}
	}
}
