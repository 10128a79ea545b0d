namespace SolroNor.Source.Config.Journals
{
    partial class Journal
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows
        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Journal));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelStart = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButBegin = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabelEnd = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButEnd = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsButtonFindConnects = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonChart = new System.Windows.Forms.ToolStripButton();
            this.panelLoadJournal = new System.Windows.Forms.Panel();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.toolStrip1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelLoadJournal, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelStart,
            this.toolStripButBegin,
            this.toolStripSeparator3,
            this.toolStripLabelEnd,
            this.toolStripButEnd,
            this.toolStripSeparator2,
            this.tsButtonFindConnects,
            this.toolStripSeparator1,
            this.toolStripButtonChart});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripLabelStart
            // 
            resources.ApplyResources(this.toolStripLabelStart, "toolStripLabelStart");
            this.toolStripLabelStart.Name = "toolStripLabelStart";
            // 
            // toolStripButBegin
            // 
            resources.ApplyResources(this.toolStripButBegin, "toolStripButBegin");
            this.toolStripButBegin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButBegin.Name = "toolStripButBegin";
            this.toolStripButBegin.Click += new System.EventHandler(this.toolStripButBegin_Click);
            // 
            // toolStripSeparator3
            // 
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // toolStripLabelEnd
            // 
            resources.ApplyResources(this.toolStripLabelEnd, "toolStripLabelEnd");
            this.toolStripLabelEnd.Name = "toolStripLabelEnd";
            // 
            // toolStripButEnd
            // 
            resources.ApplyResources(this.toolStripButEnd, "toolStripButEnd");
            this.toolStripButEnd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButEnd.Name = "toolStripButEnd";
            this.toolStripButEnd.Click += new System.EventHandler(this.toolStripButEnd_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // tsButtonFindConnects
            // 
            resources.ApplyResources(this.tsButtonFindConnects, "tsButtonFindConnects");
            this.tsButtonFindConnects.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsButtonFindConnects.Image = global::SolroNor.Properties.Resources.search;
            this.tsButtonFindConnects.Name = "tsButtonFindConnects";
            this.tsButtonFindConnects.Click += new System.EventHandler(this.tsButtonFindConnects_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // toolStripButtonChart
            // 
            resources.ApplyResources(this.toolStripButtonChart, "toolStripButtonChart");
            this.toolStripButtonChart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonChart.Image = global::SolroNor.Properties.Resources.chart;
            this.toolStripButtonChart.Name = "toolStripButtonChart";
            this.toolStripButtonChart.Click += new System.EventHandler(this.toolStripButtonChart_Click);
            // 
            // panelLoadJournal
            // 
            resources.ApplyResources(this.panelLoadJournal, "panelLoadJournal");
            this.panelLoadJournal.Name = "panelLoadJournal";
            // 
            // Journal
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "Journal";
            this.Shown += new System.EventHandler(this.JournalConnect_Shown);
            this.ResizeBegin += new System.EventHandler(this.Journal_ResizeBegin);
            this.ResizeEnd += new System.EventHandler(this.Journal_ResizeEnd);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel toolStripLabelStart;
        private System.Windows.Forms.ToolStripLabel toolStripLabelEnd;
        private System.Windows.Forms.ToolStripButton tsButtonFindConnects;
        private System.Windows.Forms.ToolStripButton toolStripButBegin;
        private System.Windows.Forms.ToolStripButton toolStripButEnd;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.Panel panelLoadJournal;
        private System.Windows.Forms.ToolStripButton toolStripButtonChart;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    }
}
