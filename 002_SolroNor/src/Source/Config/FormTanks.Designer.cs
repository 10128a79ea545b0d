namespace SolroNor.Source.Config
{
    partial class FormTanks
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTanks));
            this.toolStripUsers = new System.Windows.Forms.ToolStrip();
            this.btnAdd = new System.Windows.Forms.ToolStripButton();
            this.btnConfig = new System.Windows.Forms.ToolStripButton();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.dataGridViewTanks = new System.Windows.Forms.DataGridView();
            this.bindingSourceTanks = new System.Windows.Forms.BindingSource(this.components);
            this.toolStripUsers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTanks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceTanks)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripUsers
            // 
            this.toolStripUsers.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStripUsers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAdd,
            this.btnConfig,
            this.btnDelete});
            resources.ApplyResources(this.toolStripUsers, "toolStripUsers");
            this.toolStripUsers.Name = "toolStripUsers";
            // 
            // btnAdd
            // 
            this.btnAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Image = global::SolroNor.Properties.Resources.Add_24x24;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnConfig
            // 
            this.btnConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnConfig.Image = global::SolroNor.Properties.Resources.Edit_24x24;
            resources.ApplyResources(this.btnConfig, "btnConfig");
            this.btnConfig.Name = "btnConfig";
            this.btnConfig.Click += new System.EventHandler(this.btnConfig_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Image = global::SolroNor.Properties.Resources.Delete_24x24;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // statusStrip
            // 
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Name = "statusStrip";
            // 
            // dataGridViewTanks
            // 
            this.dataGridViewTanks.AllowUserToAddRows = false;
            this.dataGridViewTanks.AllowUserToDeleteRows = false;
            this.dataGridViewTanks.AllowUserToResizeColumns = false;
            this.dataGridViewTanks.AllowUserToResizeRows = false;
            this.dataGridViewTanks.AutoGenerateColumns = false;
            this.dataGridViewTanks.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewTanks.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridViewTanks.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewTanks.DataSource = this.bindingSourceTanks;
            resources.ApplyResources(this.dataGridViewTanks, "dataGridViewTanks");
            this.dataGridViewTanks.MultiSelect = false;
            this.dataGridViewTanks.Name = "dataGridViewTanks";
            this.dataGridViewTanks.ReadOnly = true;
            this.dataGridViewTanks.RowHeadersVisible = false;
            this.dataGridViewTanks.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewTanks.DoubleClick += new System.EventHandler(this.dataGridViewTanks_DoubleClick);
            // 
            // FormTanks
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridViewTanks);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStripUsers);
            this.Name = "FormTanks";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormTanks_FormClosing);
            this.Load += new System.EventHandler(this.FormTanks_Load);
            this.Shown += new System.EventHandler(this.FormTanks_Shown);
            this.toolStripUsers.ResumeLayout(false);
            this.toolStripUsers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTanks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceTanks)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStripUsers;
        public System.Windows.Forms.ToolStripButton btnAdd;
        private System.Windows.Forms.ToolStripButton btnConfig;
        public System.Windows.Forms.ToolStripButton btnDelete;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.DataGridView dataGridViewTanks;
        private System.Windows.Forms.BindingSource bindingSourceTanks;
    }
}
