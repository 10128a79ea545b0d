namespace SolroNor.Config
{
    partial class JournalMessageAll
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JournalMessageAll));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonBeginDate = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonEndDate = new System.Windows.Forms.ToolStripButton();
            this.toolStripSearch = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButUpFindRed = new System.Windows.Forms.ToolStripButton();
            this.toolStripButDownFindRed = new System.Windows.Forms.ToolStripButton();
            this.toolStripButUpFindYellow = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButDownFindYellow = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonToday = new System.Windows.Forms.ToolStripButton();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.bindingSourceMessage = new System.Windows.Forms.BindingSource(this.components);
            this.buttonVisibleColumns = new System.Windows.Forms.Button();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceMessage)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripButtonBeginDate,
            this.toolStripLabel2,
            this.toolStripButtonEndDate,
            this.toolStripSearch,
            this.toolStripSeparator1,
            this.toolStripButUpFindRed,
            this.toolStripButDownFindRed,
            this.toolStripButUpFindYellow,
            this.toolStripSeparator2,
            this.toolStripButDownFindYellow,
            this.toolStripSeparator3,
            this.toolStripButtonToday});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // toolStripButtonBeginDate
            // 
            this.toolStripButtonBeginDate.Checked = true;
            this.toolStripButtonBeginDate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonBeginDate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonBeginDate, "toolStripButtonBeginDate");
            this.toolStripButtonBeginDate.Name = "toolStripButtonBeginDate";
            this.toolStripButtonBeginDate.Click += new System.EventHandler(this.toolStripButtonBeginDate_Click);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            // 
            // toolStripButtonEndDate
            // 
            this.toolStripButtonEndDate.Checked = true;
            this.toolStripButtonEndDate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonEndDate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonEndDate, "toolStripButtonEndDate");
            this.toolStripButtonEndDate.Name = "toolStripButtonEndDate";
            this.toolStripButtonEndDate.Click += new System.EventHandler(this.toolStripButtonEndDate_Click);
            // 
            // toolStripSearch
            // 
            this.toolStripSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSearch.Image = global::SolroNor.Properties.Resources.search;
            resources.ApplyResources(this.toolStripSearch, "toolStripSearch");
            this.toolStripSearch.Margin = new System.Windows.Forms.Padding(5, 1, 5, 2);
            this.toolStripSearch.Name = "toolStripSearch";
            this.toolStripSearch.Click += new System.EventHandler(this.toolStripSearchEventClick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButUpFindRed
            // 
            this.toolStripButUpFindRed.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButUpFindRed, "toolStripButUpFindRed");
            this.toolStripButUpFindRed.Name = "toolStripButUpFindRed";
            this.toolStripButUpFindRed.Click += new System.EventHandler(this.toolStripButUpFindRed_Click);
            // 
            // toolStripButDownFindRed
            // 
            this.toolStripButDownFindRed.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButDownFindRed, "toolStripButDownFindRed");
            this.toolStripButDownFindRed.Name = "toolStripButDownFindRed";
            this.toolStripButDownFindRed.Click += new System.EventHandler(this.toolStripButDownFindRed_Click);
            // 
            // toolStripButUpFindYellow
            // 
            this.toolStripButUpFindYellow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButUpFindYellow, "toolStripButUpFindYellow");
            this.toolStripButUpFindYellow.Name = "toolStripButUpFindYellow";
            this.toolStripButUpFindYellow.Click += new System.EventHandler(this.toolStripButUpFindYellow_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButDownFindYellow
            // 
            this.toolStripButDownFindYellow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButDownFindYellow, "toolStripButDownFindYellow");
            this.toolStripButDownFindYellow.Name = "toolStripButDownFindYellow";
            this.toolStripButDownFindYellow.Click += new System.EventHandler(this.toolStripButDownFindYellow_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButtonToday
            // 
            this.toolStripButtonToday.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonToday, "toolStripButtonToday");
            this.toolStripButtonToday.Name = "toolStripButtonToday";
            this.toolStripButtonToday.Click += new System.EventHandler(this.toolStripButtonTodayEventClick);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoGenerateColumns = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.DataSource = this.bindingSourceMessage;
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.EnableHeadersVisualStyles = false;
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.VirtualMode = true;
            this.dataGridView1.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_ColumnHeaderMouseClick);
            // 
            // buttonVisibleColumns
            // 
            this.buttonVisibleColumns.BackgroundImage = global::SolroNor.Properties.Resources.play_mark;
            resources.ApplyResources(this.buttonVisibleColumns, "buttonVisibleColumns");
            this.buttonVisibleColumns.Name = "buttonVisibleColumns";
            this.buttonVisibleColumns.UseVisualStyleBackColor = true;
            this.buttonVisibleColumns.Click += new System.EventHandler(this.buttonVisibleColumns_Click);
            // 
            // JournalMessageAll
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonVisibleColumns);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.toolStrip1);
            this.Icon = global::SolroNor.Properties.Resources.logo;
            this.Name = "JournalMessageAll";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.JournalMessageAll_Shown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceMessage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.BindingSource bindingSourceMessage;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.ToolStripButton toolStripButtonBeginDate;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripButton toolStripButtonEndDate;
        private System.Windows.Forms.ToolStripButton toolStripSearch;
        private System.Windows.Forms.Button buttonVisibleColumns;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButUpFindRed;
        private System.Windows.Forms.ToolStripButton toolStripButDownFindRed;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButUpFindYellow;
        private System.Windows.Forms.ToolStripButton toolStripButDownFindYellow;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButtonToday;
    }
}
