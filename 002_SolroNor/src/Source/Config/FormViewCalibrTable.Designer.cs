namespace SolroNor.Source.Config
{
    partial class FormViewCalibrTable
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormViewCalibrTable));
            this.toolStripUsers = new System.Windows.Forms.ToolStrip();
            this.btnAdd = new System.Windows.Forms.ToolStripButton();
            this.btnConfig = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tbsExcelImport = new System.Windows.Forms.ToolStripButton();
            this.tbsExcelExport = new System.Windows.Forms.ToolStripButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.dataGridViewTable = new System.Windows.Forms.DataGridView();
            this.bindingSourceTable = new System.Windows.Forms.BindingSource(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.toolStripUsers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceTable)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripUsers
            // 
            resources.ApplyResources(this.toolStripUsers, "toolStripUsers");
            this.toolStripUsers.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStripUsers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAdd,
            this.btnConfig,
            this.toolStripButton1,
            this.btnDelete,
            this.toolStripSeparator1,
            this.tbsExcelImport,
            this.tbsExcelExport});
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
            // 
            // toolStripButton1
            // 
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = global::SolroNor.Properties.Resources.Delete_24x24;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDelete.Image = global::SolroNor.Properties.Resources.Delete_24x24;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // tbsExcelImport
            // 
            resources.ApplyResources(this.tbsExcelImport, "tbsExcelImport");
            this.tbsExcelImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbsExcelImport.Image = global::SolroNor.Properties.Resources.Import;
            this.tbsExcelImport.Name = "tbsExcelImport";
            this.tbsExcelImport.Click += new System.EventHandler(this.tbsExcelImport_Click);
            // 
            // tbsExcelExport
            // 
            resources.ApplyResources(this.tbsExcelExport, "tbsExcelExport");
            this.tbsExcelExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbsExcelExport.Image = global::SolroNor.Properties.Resources.Export_24x24;
            this.tbsExcelExport.Name = "tbsExcelExport";
            this.tbsExcelExport.Click += new System.EventHandler(this.tbsExcelExport_Click);
            // 
            // statusStrip
            // 
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Name = "statusStrip";
            // 
            // dataGridViewTable
            // 
            resources.ApplyResources(this.dataGridViewTable, "dataGridViewTable");
            this.dataGridViewTable.AllowUserToAddRows = false;
            this.dataGridViewTable.AllowUserToDeleteRows = false;
            this.dataGridViewTable.AllowUserToResizeColumns = false;
            this.dataGridViewTable.AllowUserToResizeRows = false;
            this.dataGridViewTable.AutoGenerateColumns = false;
            this.dataGridViewTable.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewTable.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridViewTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewTable.DataSource = this.bindingSourceTable;
            this.dataGridViewTable.EnableHeadersVisualStyles = false;
            this.dataGridViewTable.MultiSelect = false;
            this.dataGridViewTable.Name = "dataGridViewTable";
            this.dataGridViewTable.RowHeadersVisible = false;
            this.dataGridViewTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewTable.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewTable_CellValueChanged);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "xlsx";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // FormViewCalibrTable
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridViewTable);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStripUsers);
            this.Name = "FormViewCalibrTable";
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.FormViewCalibrTable_Shown);
            this.toolStripUsers.ResumeLayout(false);
            this.toolStripUsers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceTable)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStripUsers;
        public System.Windows.Forms.ToolStripButton btnAdd;
        private System.Windows.Forms.ToolStripButton btnConfig;
        public System.Windows.Forms.ToolStripButton btnDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.DataGridView dataGridViewTable;
        public System.Windows.Forms.ToolStripButton tbsExcelImport;
        private System.Windows.Forms.BindingSource bindingSourceTable;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.ToolStripButton tbsExcelExport;
        public System.Windows.Forms.ToolStripButton toolStripButton1;
    }
}
