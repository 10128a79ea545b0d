namespace SolroNor.Config
{
	partial class FormOrgs
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOrgs));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			this.dataGridViewOrgs = new System.Windows.Forms.DataGridView();
			this.idDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.shortNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.innDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.kppDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.AcountStateDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.AcountLimitDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.сontactsDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.isDeletedDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dateAddDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dateDeleteDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dateChangeConfigDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dateChangeConfigStringDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.AccountSum = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Limit_Absolut = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.bindingSourceOrgs = new System.Windows.Forms.BindingSource(this.components);
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripUsers = new System.Windows.Forms.ToolStrip();
			this.btnAdd = new System.Windows.Forms.ToolStripButton();
			this.btnConfig = new System.Windows.Forms.ToolStripButton();
			this.btnDelete = new System.Windows.Forms.ToolStripButton();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewOrgs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bindingSourceOrgs)).BeginInit();
			this.toolStripUsers.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGridViewOrgs
			// 
			resources.ApplyResources(this.dataGridViewOrgs, "dataGridViewOrgs");
			this.dataGridViewOrgs.AllowUserToAddRows = false;
			this.dataGridViewOrgs.AllowUserToDeleteRows = false;
			this.dataGridViewOrgs.AllowUserToOrderColumns = true;
			this.dataGridViewOrgs.AllowUserToResizeColumns = false;
			this.dataGridViewOrgs.AllowUserToResizeRows = false;
			this.dataGridViewOrgs.AutoGenerateColumns = false;
			this.dataGridViewOrgs.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.dataGridViewOrgs.BorderStyle = System.Windows.Forms.BorderStyle.None;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewOrgs.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridViewOrgs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewOrgs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.idDataGridViewTextBoxColumn,
			this.nameDataGridViewTextBoxColumn,
			this.shortNameDataGridViewTextBoxColumn,
			this.innDataGridViewTextBoxColumn,
			this.kppDataGridViewTextBoxColumn,
			this.AcountStateDataGridViewTextBoxColumn,
			this.AcountLimitDataGridViewTextBoxColumn,
			this.сontactsDataGridViewTextBoxColumn,
			this.isDeletedDataGridViewTextBoxColumn,
			this.dateAddDataGridViewTextBoxColumn,
			this.dateDeleteDataGridViewTextBoxColumn,
			this.dateChangeConfigDataGridViewTextBoxColumn,
			this.dateChangeConfigStringDataGridViewTextBoxColumn,
			this.AccountSum,
			this.Limit_Absolut});
			this.dataGridViewOrgs.DataSource = this.bindingSourceOrgs;
			this.dataGridViewOrgs.EnableHeadersVisualStyles = false;
			this.dataGridViewOrgs.MultiSelect = false;
			this.dataGridViewOrgs.Name = "dataGridViewOrgs";
			this.dataGridViewOrgs.ReadOnly = true;
			this.dataGridViewOrgs.RowHeadersVisible = false;
			this.dataGridViewOrgs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewOrgs.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridViewOrgs_CellFormatting);
			this.dataGridViewOrgs.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewOrgs_ColumnHeaderMouseClick);
			this.dataGridViewOrgs.DoubleClick += new System.EventHandler(this.dataGridViewCars_DoubleClick);
			// 
			// idDataGridViewTextBoxColumn
			// 
			this.idDataGridViewTextBoxColumn.DataPropertyName = "Id";
			resources.ApplyResources(this.idDataGridViewTextBoxColumn, "idDataGridViewTextBoxColumn");
			this.idDataGridViewTextBoxColumn.Name = "idDataGridViewTextBoxColumn";
			this.idDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// nameDataGridViewTextBoxColumn
			// 
			this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
			resources.ApplyResources(this.nameDataGridViewTextBoxColumn, "nameDataGridViewTextBoxColumn");
			this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
			this.nameDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// shortNameDataGridViewTextBoxColumn
			// 
			this.shortNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.shortNameDataGridViewTextBoxColumn.DataPropertyName = "ShortName";
			resources.ApplyResources(this.shortNameDataGridViewTextBoxColumn, "shortNameDataGridViewTextBoxColumn");
			this.shortNameDataGridViewTextBoxColumn.Name = "shortNameDataGridViewTextBoxColumn";
			this.shortNameDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// innDataGridViewTextBoxColumn
			// 
			this.innDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.innDataGridViewTextBoxColumn.DataPropertyName = "Inn";
			resources.ApplyResources(this.innDataGridViewTextBoxColumn, "innDataGridViewTextBoxColumn");
			this.innDataGridViewTextBoxColumn.Name = "innDataGridViewTextBoxColumn";
			this.innDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// kppDataGridViewTextBoxColumn
			// 
			this.kppDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.kppDataGridViewTextBoxColumn.DataPropertyName = "Kpp";
			resources.ApplyResources(this.kppDataGridViewTextBoxColumn, "kppDataGridViewTextBoxColumn");
			this.kppDataGridViewTextBoxColumn.Name = "kppDataGridViewTextBoxColumn";
			this.kppDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// AcountStateDataGridViewTextBoxColumn
			// 
			this.AcountStateDataGridViewTextBoxColumn.DataPropertyName = "AcountState";
			dataGridViewCellStyle2.Format = "N2";
			dataGridViewCellStyle2.NullValue = null;
			this.AcountStateDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle2;
			resources.ApplyResources(this.AcountStateDataGridViewTextBoxColumn, "AcountStateDataGridViewTextBoxColumn");
			this.AcountStateDataGridViewTextBoxColumn.Name = "AcountStateDataGridViewTextBoxColumn";
			this.AcountStateDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// AcountLimitDataGridViewTextBoxColumn
			// 
			this.AcountLimitDataGridViewTextBoxColumn.DataPropertyName = "AcountLimit";
			dataGridViewCellStyle3.Format = "N2";
			dataGridViewCellStyle3.NullValue = null;
			this.AcountLimitDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle3;
			resources.ApplyResources(this.AcountLimitDataGridViewTextBoxColumn, "AcountLimitDataGridViewTextBoxColumn");
			this.AcountLimitDataGridViewTextBoxColumn.Name = "AcountLimitDataGridViewTextBoxColumn";
			this.AcountLimitDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// сontactsDataGridViewTextBoxColumn
			// 
			this.сontactsDataGridViewTextBoxColumn.DataPropertyName = "Сontacts";
			resources.ApplyResources(this.сontactsDataGridViewTextBoxColumn, "сontactsDataGridViewTextBoxColumn");
			this.сontactsDataGridViewTextBoxColumn.Name = "сontactsDataGridViewTextBoxColumn";
			this.сontactsDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// isDeletedDataGridViewTextBoxColumn
			// 
			this.isDeletedDataGridViewTextBoxColumn.DataPropertyName = "IsDeleted";
			resources.ApplyResources(this.isDeletedDataGridViewTextBoxColumn, "isDeletedDataGridViewTextBoxColumn");
			this.isDeletedDataGridViewTextBoxColumn.Name = "isDeletedDataGridViewTextBoxColumn";
			this.isDeletedDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// dateAddDataGridViewTextBoxColumn
			// 
			this.dateAddDataGridViewTextBoxColumn.DataPropertyName = "DateAdd";
			resources.ApplyResources(this.dateAddDataGridViewTextBoxColumn, "dateAddDataGridViewTextBoxColumn");
			this.dateAddDataGridViewTextBoxColumn.Name = "dateAddDataGridViewTextBoxColumn";
			this.dateAddDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// dateDeleteDataGridViewTextBoxColumn
			// 
			this.dateDeleteDataGridViewTextBoxColumn.DataPropertyName = "DateDelete";
			resources.ApplyResources(this.dateDeleteDataGridViewTextBoxColumn, "dateDeleteDataGridViewTextBoxColumn");
			this.dateDeleteDataGridViewTextBoxColumn.Name = "dateDeleteDataGridViewTextBoxColumn";
			this.dateDeleteDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// dateChangeConfigDataGridViewTextBoxColumn
			// 
			this.dateChangeConfigDataGridViewTextBoxColumn.DataPropertyName = "DateChangeConfig";
			resources.ApplyResources(this.dateChangeConfigDataGridViewTextBoxColumn, "dateChangeConfigDataGridViewTextBoxColumn");
			this.dateChangeConfigDataGridViewTextBoxColumn.Name = "dateChangeConfigDataGridViewTextBoxColumn";
			this.dateChangeConfigDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// dateChangeConfigStringDataGridViewTextBoxColumn
			// 
			this.dateChangeConfigStringDataGridViewTextBoxColumn.DataPropertyName = "DateChangeConfigString";
			resources.ApplyResources(this.dateChangeConfigStringDataGridViewTextBoxColumn, "dateChangeConfigStringDataGridViewTextBoxColumn");
			this.dateChangeConfigStringDataGridViewTextBoxColumn.Name = "dateChangeConfigStringDataGridViewTextBoxColumn";
			this.dateChangeConfigStringDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// AccountSum
			// 
			this.AccountSum.DataPropertyName = "AccountSum";
			resources.ApplyResources(this.AccountSum, "AccountSum");
			this.AccountSum.Name = "AccountSum";
			this.AccountSum.ReadOnly = true;
			// 
			// Limit_Absolut
			// 
			this.Limit_Absolut.DataPropertyName = "Limit_Absolut";
			resources.ApplyResources(this.Limit_Absolut, "Limit_Absolut");
			this.Limit_Absolut.Name = "Limit_Absolut";
			this.Limit_Absolut.ReadOnly = true;
			// 
			// bindingSourceOrgs
			// 
			this.bindingSourceOrgs.DataSource = typeof(SolroNor.Data.FendevikDbOrganizations);
			// 
			// toolStripSeparator1
			// 
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			// 
			// toolStripUsers
			// 
			resources.ApplyResources(this.toolStripUsers, "toolStripUsers");
			this.toolStripUsers.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.toolStripUsers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnAdd,
			this.btnConfig,
			this.btnDelete,
			this.toolStripSeparator1});
			this.toolStripUsers.Name = "toolStripUsers";
			// 
			// btnAdd
			// 
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.btnAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnAdd.Image = global::SolroNor.Properties.Resources.Add_24x24;
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnConfig
			// 
			resources.ApplyResources(this.btnConfig, "btnConfig");
			this.btnConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnConfig.Image = global::SolroNor.Properties.Resources.Edit_24x24;
			this.btnConfig.Name = "btnConfig";
			this.btnConfig.Click += new System.EventHandler(this.btnConfig_Click);
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnDelete.Image = global::SolroNor.Properties.Resources.Delete_24x24;
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// statusStrip
			// 
			resources.ApplyResources(this.statusStrip, "statusStrip");
			this.statusStrip.Name = "statusStrip";
			// 
			// FormOrgs
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dataGridViewOrgs);
			this.Controls.Add(this.toolStripUsers);
			this.Controls.Add(this.statusStrip);
			this.DoubleBuffered = true;
			this.Name = "FormOrgs";
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_FormClosing);
			this.Load += new System.EventHandler(this.FormCars_Load);
			this.Shown += new System.EventHandler(this.Form_Shown);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewOrgs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bindingSourceOrgs)).EndInit();
			this.toolStripUsers.ResumeLayout(false);
			this.toolStripUsers.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.DataGridView dataGridViewOrgs;
		private System.Windows.Forms.BindingSource bindingSourceOrgs;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStrip toolStripUsers;
		public System.Windows.Forms.ToolStripButton btnAdd;
		private System.Windows.Forms.ToolStripButton btnConfig;
		public System.Windows.Forms.ToolStripButton btnDelete;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.DataGridViewTextBoxColumn idDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn shortNameDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn innDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn kppDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn AcountStateDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn AcountLimitDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn сontactsDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn isDeletedDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn dateAddDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn dateDeleteDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn dateChangeConfigDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn dateChangeConfigStringDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn AccountSum;
		private System.Windows.Forms.DataGridViewTextBoxColumn Limit_Absolut;
	}
}
