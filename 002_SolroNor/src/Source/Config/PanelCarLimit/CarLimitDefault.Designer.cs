namespace SolroNor.Source.Config.PanelCarLimit
{
    partial class CarLimitDefault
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

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CarLimitDefault));
            this.label1 = new System.Windows.Forms.Label();
            this.cbCarDayLimit = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbCarMonthLimit = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbCarDayLimit
            // 
            resources.ApplyResources(this.cbCarDayLimit, "cbCarDayLimit");
            this.cbCarDayLimit.FormattingEnabled = true;
            this.cbCarDayLimit.Items.AddRange(new object[] {
            resources.GetString("cbCarDayLimit.Items"),
            resources.GetString("cbCarDayLimit.Items1"),
            resources.GetString("cbCarDayLimit.Items2"),
            resources.GetString("cbCarDayLimit.Items3"),
            resources.GetString("cbCarDayLimit.Items4"),
            resources.GetString("cbCarDayLimit.Items5")});
            this.cbCarDayLimit.Name = "cbCarDayLimit";
            this.cbCarDayLimit.TextChanged += new System.EventHandler(this.cbCarDayLimit_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cbCarMonthLimit
            // 
            resources.ApplyResources(this.cbCarMonthLimit, "cbCarMonthLimit");
            this.cbCarMonthLimit.FormattingEnabled = true;
            this.cbCarMonthLimit.Items.AddRange(new object[] {
            resources.GetString("cbCarMonthLimit.Items"),
            resources.GetString("cbCarMonthLimit.Items1"),
            resources.GetString("cbCarMonthLimit.Items2"),
            resources.GetString("cbCarMonthLimit.Items3"),
            resources.GetString("cbCarMonthLimit.Items4"),
            resources.GetString("cbCarMonthLimit.Items5")});
            this.cbCarMonthLimit.Name = "cbCarMonthLimit";
            this.cbCarMonthLimit.TextChanged += new System.EventHandler(this.cbCarMonthLimit_TextChanged);
            // 
            // CarLimitDefault
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbCarMonthLimit);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbCarDayLimit);
            this.Controls.Add(this.label1);
            this.Name = "CarLimitDefault";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.ComboBox cbCarDayLimit;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.ComboBox cbCarMonthLimit;
    }
}
