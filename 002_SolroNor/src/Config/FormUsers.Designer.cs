namespace SolroNor.Config
{
    partial class FormUsers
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormUsers));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStripUsers = new System.Windows.Forms.ToolStrip();
            this.btnAdd = new System.Windows.Forms.ToolStripButton();
            this.btnConfig = new System.Windows.Forms.ToolStripButton();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.tsbWriteLimitUsers = new System.Windows.Forms.ToolStripButton();
            this.tbsExcelImport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExportExcel = new System.Windows.Forms.ToolStripButton();
            this.btnFindByRfid = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEditPassword = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cbSelect = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.miniToolStrip = new System.Windows.Forms.StatusStrip();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.dataGridViewUsers = new System.Windows.Forms.DataGridView();
            this.bindingSourceUsers = new System.Windows.Forms.BindingSource(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.textBoxSearchUsers = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.toolTipSearchUser = new System.Windows.Forms.ToolTip(this.components);
            this.bsOrgs = new System.Windows.Forms.BindingSource(this.components);
            this.toolStripUsers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewUsers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceUsers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsOrgs)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripUsers
            // 
            this.toolStripUsers.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStripUsers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAdd,
            this.btnConfig,
            this.btnDelete,
            this.tsbWriteLimitUsers,
            this.tbsExcelImport,
            this.toolStripButtonExportExcel,
            this.btnFindByRfid,
            this.toolStripButtonEditPassword,
            this.toolStripSeparator1,
            this.cbSelect,
            this.toolStripSeparator2,
            this.toolStripLabel1});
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
            // tsbWriteLimitUsers
            // 
            this.tsbWriteLimitUsers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbWriteLimitUsers.Image = global::SolroNor.Properties.Resources.Write_limits_2;
            resources.ApplyResources(this.tsbWriteLimitUsers, "tsbWriteLimitUsers");
            this.tsbWriteLimitUsers.Name = "tsbWriteLimitUsers";
            this.tsbWriteLimitUsers.Click += new System.EventHandler(this.tsbWriteLimitUsers_Click);
            // 
            // tbsExcelImport
            // 
            this.tbsExcelImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbsExcelImport, "tbsExcelImport");
            this.tbsExcelImport.Image = global::SolroNor.Properties.Resources.Import;
            this.tbsExcelImport.Name = "tbsExcelImport";
            this.tbsExcelImport.Click += new System.EventHandler(this.tbsExcelImport_Click);
            // 
            // toolStripButtonExportExcel
            // 
            this.toolStripButtonExportExcel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExportExcel.Image = global::SolroNor.Properties.Resources.Export_24x24;
            this.toolStripButtonExportExcel.Name = "toolStripButtonExportExcel";
            resources.ApplyResources(this.toolStripButtonExportExcel, "toolStripButtonExportExcel");
            this.toolStripButtonExportExcel.Click += new System.EventHandler(this.toolStripButtonExportExcel_Click);
            // 
            // btnFindByRfid
            // 
            this.btnFindByRfid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnFindByRfid.Image = global::SolroNor.Properties.Resources.Search_RFID_2;
            resources.ApplyResources(this.btnFindByRfid, "btnFindByRfid");
            this.btnFindByRfid.Name = "btnFindByRfid";
            this.btnFindByRfid.Click += new System.EventHandler(this.btnFindByRfid_Click);
            // 
            // toolStripButtonEditPassword
            // 
            this.toolStripButtonEditPassword.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonEditPassword.Image = global::SolroNor.Properties.Resources.Settings;
            resources.ApplyResources(this.toolStripButtonEditPassword, "toolStripButtonEditPassword");
            this.toolStripButtonEditPassword.Name = "toolStripButtonEditPassword";
            this.toolStripButtonEditPassword.Click += new System.EventHandler(this.toolStripButtonEditPassword_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // cbSelect
            // 
            this.cbSelect.Items.AddRange(new object[] {
            resources.GetString("cbSelect.Items"),
            resources.GetString("cbSelect.Items1"),
            resources.GetString("cbSelect.Items2"),
            resources.GetString("cbSelect.Items3"),
            resources.GetString("cbSelect.Items4")});
            this.cbSelect.Name = "cbSelect";
            resources.ApplyResources(this.cbSelect, "cbSelect");
            this.cbSelect.SelectedIndexChanged += new System.EventHandler(this.cbSelect_SelectedIndexChanged);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // miniToolStrip
            // 
            resources.ApplyResources(this.miniToolStrip, "miniToolStrip");
            this.miniToolStrip.Name = "miniToolStrip";
            // 
            // statusStrip
            // 
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Name = "statusStrip";
            // 
            // dataGridViewUsers
            // 
            this.dataGridViewUsers.AllowUserToAddRows = false;
            this.dataGridViewUsers.AllowUserToDeleteRows = false;
            this.dataGridViewUsers.AllowUserToOrderColumns = true;
            this.dataGridViewUsers.AllowUserToResizeColumns = false;
            this.dataGridViewUsers.AllowUserToResizeRows = false;
            this.dataGridViewUsers.AutoGenerateColumns = false;
            this.dataGridViewUsers.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewUsers.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewUsers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewUsers.DataSource = this.bindingSourceUsers;
            resources.ApplyResources(this.dataGridViewUsers, "dataGridViewUsers");
            this.dataGridViewUsers.EnableHeadersVisualStyles = false;
            this.dataGridViewUsers.MultiSelect = false;
            this.dataGridViewUsers.Name = "dataGridViewUsers";
            this.dataGridViewUsers.ReadOnly = true;
            this.dataGridViewUsers.RowHeadersVisible = false;
            this.dataGridViewUsers.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewUsers.VirtualMode = true;
            this.dataGridViewUsers.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewUsers_ColumnHeaderMouseClick);
            this.dataGridViewUsers.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridViewUsers_RowPostPaint);
            this.dataGridViewUsers.DoubleClick += new System.EventHandler(this.dataGridViewUsers_DoubleClick);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "xlsx";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // textBoxSearchUsers
            // 
            resources.ApplyResources(this.textBoxSearchUsers, "textBoxSearchUsers");
            this.textBoxSearchUsers.Name = "textBoxSearchUsers";
            this.toolTipSearchUser.SetToolTip(this.textBoxSearchUsers, resources.GetString("textBoxSearchUsers.ToolTip"));
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::SolroNor.Properties.Resources.search;
            this.pictureBox1.InitialImage = global::SolroNor.Properties.Resources.search;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.toolTipSearchUser.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
            // 
            // FormUsers
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.textBoxSearchUsers);
            this.Controls.Add(this.dataGridViewUsers);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStripUsers);
            this.Name = "FormUsers";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormUsers_FormClosing);
            this.Load += new System.EventHandler(this.FormUsers_Load);
            this.Shown += new System.EventHandler(this.FormUsers_Shown);
            this.toolStripUsers.ResumeLayout(false);
            this.toolStripUsers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewUsers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceUsers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsOrgs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStripUsers;
        private System.Windows.Forms.ToolStripButton btnConfig;
        private System.Windows.Forms.ToolStripComboBox cbSelect;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.BindingSource bindingSourceUsers;
        private System.Windows.Forms.StatusStrip miniToolStrip;
        private System.Windows.Forms.StatusStrip statusStrip;
        public System.Windows.Forms.ToolStripButton btnAdd;
        public System.Windows.Forms.ToolStripButton btnDelete;
        private System.Windows.Forms.DataGridView dataGridViewUsers;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.BindingSource bsOrgs;
        private System.Windows.Forms.ToolStripButton tsbWriteLimitUsers;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        public System.Windows.Forms.ToolStripButton tbsExcelImport;
        public System.Windows.Forms.ToolStripButton btnFindByRfid;
        private System.Windows.Forms.ToolStripButton toolStripButtonExportExcel;
        private System.Windows.Forms.TextBox textBoxSearchUsers;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolTip toolTipSearchUser;
        private System.Windows.Forms.ToolStripButton toolStripButtonEditPassword;
    }
}
