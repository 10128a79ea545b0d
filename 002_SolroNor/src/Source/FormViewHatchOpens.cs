/*
 * Lists the controller events stored for one controller over a chosen recent period, newest first,
 * in a read-only grid. The controller comes in through the constructor. Showing the form or
 * changing the period runs UpdateDataGridView, which queries EventController, wraps each row in a
 * ListEventMessage and binds the list through UpdateTable. Double-clicking a column header records
 * its index, and UpdateTable sorts by MessageId only while that index is 0. Holding Shift on load
 * or closing bypasses the saved window placement.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using SolroNor.Source.Config;
using SolroNor.Data;
using SolroNor.Source;
using Microsoft.Win32;
using NLog;
using SolroNor.Properties;

namespace SolroNor.Source {
	public class FormViewHatchOpens : Form {
		public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(FormViewHatchOpens).Assembly);
		
		public DbController Controller;
		/// <summary>
		/// Index of the last double-clicked header, -1 until one is clicked. It persists across
		/// refreshes, so a MessageId sort survives a period change.
		/// </summary>
		private int _column = -1;
		
		private BindingList<ListEventMessage> _listMessage = new BindingList<ListEventMessage>();

		private IContainer components;
		private StatusStrip statusStrip;
		private ToolStrip toolStripUsers;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripComboBox cbSelect;
		private DataGridView dataGridViewLog;
		private BindingSource bindingSourceLog;
		
		public FormViewHatchOpens(DbController dbc) {
			Controller = dbc;
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			DoubleBuffer.DoubleBuffered(this.dataGridViewLog,true);
		}
		
		void FormViewGsmLog_Load(object sender, EventArgs e) {
			if (((Control.ModifierKeys & Keys.Shift) == 0)) {
				var setting = Settings.Default.FormHatchOpensLocation;
				this.RestoreWindowSettings(setting);
			}
			else {
				var point = new Point(0,0);
				this.Location = point;
			}
		}
		
		void FormViewGsmLog_FormClosing(object sender, FormClosingEventArgs e) {
			if (((Control.ModifierKeys & Keys.Shift) == 0)) {
				this.SaveWindowSettings("FormHatchOpensLocation");
			}
		}


		void FormViewGsmLog_Shown(object sender, EventArgs e) {
			this.cbSelect.SelectedIndex = 0;
			UpdateDataGridView();
		}
		
		void cbSelect_SelectedIndexChanged(object sender, EventArgs e) {
			UpdateDataGridView();
		}
		
		void UpdateDataGridView() {
			using (FendevikDB db = new FendevikDB()) {
				var dateTime = DateTime.Now;
				// Four periods: index 0 is one day, 1 one week, 2 one month, and any other index
				// one year.
				switch (cbSelect.SelectedIndex) {
					case 0:
						dateTime = dateTime.AddDays(-1);
						break;
					case 1:
						dateTime = dateTime.AddDays(-7);
						break;
					case 2:
						dateTime = dateTime.AddMonths(-1);
						break;
					default:
						dateTime = dateTime.AddYears(-1);
						break;
				}
				var realDate = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour,
				                            dateTime.Minute, dateTime.Second, DateTimeKind.Unspecified);

				// EventDate is compared as ticks against the cutoff rounded down to the whole
				// second.
				var obj = (from f in db.EventController where f.IdController == Controller.Id && f.EventDate > realDate.Ticks orderby f.EventDate descending select f);
				bindingSourceLog.DataSource = null;
				_listMessage.Clear();
				using (new FendevikDB()) {
					foreach (var fendevikDbControllerEvent in obj) {
						var message = new ListEventMessage(fendevikDbControllerEvent);
						_listMessage.Add(message);
					}
				}
				UpdateTable();
				if (obj.Count() == 0) {
					dataGridViewLog.AutoGenerateColumns = false;
					dataGridViewLog.Columns.Clear();
					return;
				}
				dataGridViewLog.AutoGenerateColumns = true;
				// Mono's grid makes its columns only when it is bound: bound again while it has none.
				if (dataGridViewLog.Columns.Count == 0) { dataGridViewLog.DataSource = null; dataGridViewLog.DataSource = bindingSourceLog; }
				for (int i = 4; i < dataGridViewLog.Columns.Count; i++) {
					dataGridViewLog.Columns[i].Visible = false;
				}
			}
		}
		
		void dataGridViewLog_ColumnHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e) {
			// Double-clicking any header other than the first restores the query's newest-first
			// order.
			_column = e.ColumnIndex;
			UpdateTable();
		}
		
		private void UpdateTable() {
			if (_column == 0) {
				// Sorting is ascending by MessageId; because OrderBy is stable, rows with equal
				// ids keep their newest-first order.
				bindingSourceLog.DataSource = _listMessage.OrderBy(c => c.MessageId);
			} else {
				bindingSourceLog.DataSource = _listMessage;
			}
			
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer setup: cbSelect gets four resource items, one per case in UpdateDataGridView,
		/// and header double-clicks are wired to re-sort the grid.
		/// </summary>
		private void InitializeComponent() {
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormViewHatchOpens));
			this.statusStrip = new StatusStrip();
			this.toolStripUsers = new ToolStrip();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.cbSelect = new ToolStripComboBox();
			this.dataGridViewLog = new DataGridView();
			this.bindingSourceLog = new BindingSource(this.components);
			this.toolStripUsers.SuspendLayout();
			((ISupportInitialize)(this.dataGridViewLog)).BeginInit();
			((ISupportInitialize)(this.bindingSourceLog)).BeginInit();
			this.SuspendLayout();
			// 
			// statusStrip
			// 
			resources.ApplyResources(this.statusStrip, "statusStrip");
			this.statusStrip.Name = "statusStrip";
			// 
			// toolStripUsers
			// 
			this.toolStripUsers.ImageScalingSize = new Size(24, 24);
			this.toolStripUsers.Items.AddRange(new ToolStripItem[] {
				this.toolStripSeparator1,
				this.cbSelect});
			resources.ApplyResources(this.toolStripUsers, "toolStripUsers");
			this.toolStripUsers.Name = "toolStripUsers";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// cbSelect
			// 
			this.cbSelect.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbSelect.Items.AddRange(new object[] {
				resources.GetString("cbSelect.Items"),
				resources.GetString("cbSelect.Items1"),
				resources.GetString("cbSelect.Items2"),
				resources.GetString("cbSelect.Items3")});
			this.cbSelect.Name = "cbSelect";
			resources.ApplyResources(this.cbSelect, "cbSelect");
			this.cbSelect.SelectedIndexChanged += new EventHandler(this.cbSelect_SelectedIndexChanged);
			// 
			// dataGridViewLog
			// 
			this.dataGridViewLog.AllowUserToAddRows = false;
			this.dataGridViewLog.AllowUserToDeleteRows = false;
			this.dataGridViewLog.AllowUserToResizeColumns = false;
			this.dataGridViewLog.AllowUserToResizeRows = false;
			this.dataGridViewLog.AutoGenerateColumns = false;
			this.dataGridViewLog.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
			this.dataGridViewLog.BorderStyle = BorderStyle.None;
			this.dataGridViewLog.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewLog.DataSource = this.bindingSourceLog;
			resources.ApplyResources(this.dataGridViewLog, "dataGridViewLog");
			this.dataGridViewLog.MultiSelect = false;
			this.dataGridViewLog.Name = "dataGridViewLog";
			this.dataGridViewLog.ReadOnly = true;
			this.dataGridViewLog.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewLog.ColumnHeaderMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.dataGridViewLog_ColumnHeaderMouseDoubleClick);
			// 
			// FormViewHatchOpens
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.dataGridViewLog);
			this.Controls.Add(this.toolStripUsers);
			this.Controls.Add(this.statusStrip);
			this.Name = "FormViewHatchOpens";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosing += new FormClosingEventHandler(this.FormViewGsmLog_FormClosing);
			this.Load += new EventHandler(this.FormViewGsmLog_Load);
			this.Shown += new EventHandler(this.FormViewGsmLog_Shown);
			this.toolStripUsers.ResumeLayout(false);
			this.toolStripUsers.PerformLayout();
			((ISupportInitialize)(this.dataGridViewLog)).EndInit();
			((ISupportInitialize)(this.bindingSourceLog)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
