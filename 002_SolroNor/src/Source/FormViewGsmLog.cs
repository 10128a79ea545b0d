/*
 * Shows the GSM log rows stored for one controller over a chosen recent period in a read-only
 * grid. Showing the form or changing the period combo box runs UpdateDataGridView. That method
 * queries FendevikDB for rows newer than the period's start, turns each row into a ListGsmMessage
 * with display strings, and rebinds the grid through bindingSourceLog. Window placement is
 * restored on load and saved on closing unless Shift is held. Controller must be assigned before
 * the form is shown, because the query reads its Id.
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
using SolroNor.Properties;

namespace SolroNor.Source {
	public class FormViewGsmLog : Form {
		/// <summary>
		/// Looks up the localized names shown for GSM error codes 1 to 4.
		/// </summary>
		public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(FormViewGsmLog).Assembly);
		
		public DbController Controller;
		
		private BindingList<ListGsmMessage> _listMessage = new BindingList<ListGsmMessage>();

		private IContainer components;
		private StatusStrip statusStrip;
		private ToolStrip toolStripUsers;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripComboBox cbSelect;
		private DataGridView dataGridViewLog;
		private BindingSource bindingSourceLog;
		
		public FormViewGsmLog() {
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			DoubleBuffer.DoubleBuffered(this.dataGridViewLog,true);
		}
		
		void FormViewGsmLog_Load(object sender, EventArgs e) {
            // Holding Shift while the form opens skips the saved placement and puts the window at
            // (0,0).
            if (((Control.ModifierKeys & Keys.Shift)==0))
            {
                var setting = Settings.Default.FormGsmLogLocatilon;
                this.RestoreWindowSettings(setting);
            }
			else
			{
				var point = new Point(0,0);
				this.Location = point;
			}
		}
		
		void FormViewGsmLog_FormClosing(object sender, FormClosingEventArgs e) {
            // With Shift held on closing, the saved placement is left untouched, so a reset to
            // (0,0) is not stored.
            if (((Control.ModifierKeys & Keys.Shift) == 0))
            {
                this.SaveWindowSettings("FormGsmLogLocatilon");
            }
		}


		void FormViewGsmLog_Shown(object sender, EventArgs e) {
			// When the index was not already 0, selecting the first period (one day) also raises
			// SelectedIndexChanged, which refreshes the grid as well.
			this.cbSelect.SelectedIndex = 0;
			UpdateDataGridView();
		}
		
		void cbSelect_SelectedIndexChanged(object sender, EventArgs e) {
			UpdateDataGridView();
		}
		
		void UpdateDataGridView() {
            using (FendevikDB db = new FendevikDB())
            {
                DateTime dateTime = DateTime.Now;
                // Index 0 goes back one day and index 1 one week; any other index, including 2 and
                // -1 for no selection, goes back one month.
                switch (cbSelect.SelectedIndex)
                {
                    case 0:
                        dateTime = dateTime.AddDays(-1);
                        break;
                    case 1:
                        dateTime = dateTime.AddDays(-7);
                        break;
                    default:
                        dateTime = dateTime.AddMonths(-1);
                        break;
                }
                // Rebuilding from the parts drops the fractional second: for a now of 14:30:15.750
                // with index 0, the cutoff is the previous day at 14:30:15. DateMessage holds
                // ticks, so the comparison uses realDate.Ticks.
                var realDate = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour,
                                            dateTime.Minute, dateTime.Second, DateTimeKind.Unspecified);
                bindingSourceLog.DataSource = null;
                // The query is deferred: it runs when enumerated below and again in Count().
                var obj = (from f in db.GsmLogger
                           where f.IdController == Controller.Id && f.DateMessage > realDate.Ticks
                           orderby f.DateMessage descending
                           select f);
                // Detaching the grid first keeps it from reacting to each Clear and Add on the
                // bound list.
                bindingSourceLog.DataSource = null;
                _listMessage.Clear();
                using (new FendevikDB())
                {
                    foreach (var fendevikDbGsmLogger in obj)
                    {
                        var message = new ListGsmMessage();
                        message.GsmDbMessage = fendevikDbGsmLogger;
                        var dateMessage = new DateTime(fendevikDbGsmLogger.DateMessage);
                        message.DateMessage = dateMessage.ToShortDateString() + @" " + dateMessage.ToLongTimeString();
                        // Codes 1 to 4 get localized text; any other code, 0 included, is shown as
                        // its number.
                        switch (fendevikDbGsmLogger.Error)
                        {
                            case 1:
                                message.Error = _loc.GetString("ModemSetUp");
                                break;
                            case 2:
                                message.Error = _loc.GetString("OfGPRSConnection");
                                break;
                            case 3:
                                message.Error = _loc.GetString("OfServerConnection");
                                break;
                            case 4:
                                message.Error = _loc.GetString("OfDataSend");
                                break;
                            default:
                                message.Error = fendevikDbGsmLogger.Error.ToString();
                                break;
                        }
                        message.ErrorCme = fendevikDbGsmLogger.CmeError.ToString();
                        message.ErrorModem = fendevikDbGsmLogger.ModemError.ToString();
                        message.ErrorState = fendevikDbGsmLogger.StateError.ToString();
                        message.ErrorCount = fendevikDbGsmLogger.CountError.ToString();


                        _listMessage.Add(message);
                    }
                }
                bindingSourceLog.DataSource = _listMessage;
                // With no rows, auto-generation is turned off and the columns are removed, leaving
                // an empty grid without headers.
                if (obj.Count() == 0)
                {
                    dataGridViewLog.AutoGenerateColumns = false;
                    dataGridViewLog.Columns.Clear();
                    return;
                }
                dataGridViewLog.AutoGenerateColumns = true;
                for (int i = 7; i < dataGridViewLog.Columns.Count; i++)
                {
                    dataGridViewLog.Columns[i].Visible = false;
                }
            }
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer setup: the three cbSelect items come from resources, and their order must match
		/// the index cases in UpdateDataGridView.
		/// </summary>
		private void InitializeComponent() {
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormViewGsmLog));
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
			resources.ApplyResources(this.toolStripUsers, "toolStripUsers");
			this.toolStripUsers.ImageScalingSize = new Size(24, 24);
			this.toolStripUsers.Items.AddRange(new ToolStripItem[] {
				this.toolStripSeparator1,
				this.cbSelect});
			this.toolStripUsers.Name = "toolStripUsers";
			// 
			// toolStripSeparator1
			// 
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			// 
			// cbSelect
			// 
			resources.ApplyResources(this.cbSelect, "cbSelect");
			this.cbSelect.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbSelect.Items.AddRange(new object[] {
				resources.GetString("cbSelect.Items"),
				resources.GetString("cbSelect.Items1"),
				resources.GetString("cbSelect.Items2")});
			this.cbSelect.Name = "cbSelect";
			this.cbSelect.SelectedIndexChanged += new EventHandler(this.cbSelect_SelectedIndexChanged);
			// 
			// dataGridViewLog
			// 
			resources.ApplyResources(this.dataGridViewLog, "dataGridViewLog");
			this.dataGridViewLog.AllowUserToAddRows = false;
			this.dataGridViewLog.AllowUserToDeleteRows = false;
			this.dataGridViewLog.AllowUserToResizeColumns = false;
			this.dataGridViewLog.AllowUserToResizeRows = false;
			this.dataGridViewLog.AutoGenerateColumns = false;
			this.dataGridViewLog.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
			this.dataGridViewLog.BorderStyle = BorderStyle.None;
			this.dataGridViewLog.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewLog.DataSource = this.bindingSourceLog;
			this.dataGridViewLog.MultiSelect = false;
			this.dataGridViewLog.Name = "dataGridViewLog";
			this.dataGridViewLog.ReadOnly = true;
			this.dataGridViewLog.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			// 
			// FormViewGsmLog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.dataGridViewLog);
			this.Controls.Add(this.toolStripUsers);
			this.Controls.Add(this.statusStrip);
			this.Name = "FormViewGsmLog";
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
