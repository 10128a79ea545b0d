namespace SolroNor.Source.Config.PanelUserLimit
{
    partial class UserLimitDefault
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserLimitDefault));
            this.labelDayLimit = new System.Windows.Forms.Label();
            this.cbUserDayLimit = new System.Windows.Forms.ComboBox();
            this.labelMonthLimit = new System.Windows.Forms.Label();
            this.cbUserMonthLimit = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // labelDayLimit
            // 
            resources.ApplyResources(this.labelDayLimit, "labelDayLimit");
            this.labelDayLimit.Name = "labelDayLimit";
            // 
            // cbUserDayLimit
            // 
            resources.ApplyResources(this.cbUserDayLimit, "cbUserDayLimit");
            this.cbUserDayLimit.FormattingEnabled = true;
            this.cbUserDayLimit.Items.AddRange(new object[] {
            resources.GetString("cbUserDayLimit.Items"),
            resources.GetString("cbUserDayLimit.Items1"),
            resources.GetString("cbUserDayLimit.Items2"),
            resources.GetString("cbUserDayLimit.Items3"),
            resources.GetString("cbUserDayLimit.Items4"),
            resources.GetString("cbUserDayLimit.Items5")});
            this.cbUserDayLimit.Name = "cbUserDayLimit";
            this.cbUserDayLimit.TextChanged += new System.EventHandler(this.cbUserDayLimit_TextChanged);
            // 
            // labelMonthLimit
            // 
            resources.ApplyResources(this.labelMonthLimit, "labelMonthLimit");
            this.labelMonthLimit.Name = "labelMonthLimit";
            // 
            // cbUserMonthLimit
            // 
            resources.ApplyResources(this.cbUserMonthLimit, "cbUserMonthLimit");
            this.cbUserMonthLimit.FormattingEnabled = true;
            this.cbUserMonthLimit.Items.AddRange(new object[] {
            resources.GetString("cbUserMonthLimit.Items"),
            resources.GetString("cbUserMonthLimit.Items1"),
            resources.GetString("cbUserMonthLimit.Items2"),
            resources.GetString("cbUserMonthLimit.Items3"),
            resources.GetString("cbUserMonthLimit.Items4"),
            resources.GetString("cbUserMonthLimit.Items5"),
            resources.GetString("cbUserMonthLimit.Items6"),
            resources.GetString("cbUserMonthLimit.Items7"),
            resources.GetString("cbUserMonthLimit.Items8")});
            this.cbUserMonthLimit.Name = "cbUserMonthLimit";
            this.cbUserMonthLimit.TextChanged += new System.EventHandler(this.cbUserMonthLimit_TextChanged);
            // 
            // UserLimitDefault
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbUserMonthLimit);
            this.Controls.Add(this.labelMonthLimit);
            this.Controls.Add(this.cbUserDayLimit);
            this.Controls.Add(this.labelDayLimit);
            this.Name = "UserLimitDefault";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelDayLimit;
        public System.Windows.Forms.ComboBox cbUserDayLimit;
        private System.Windows.Forms.Label labelMonthLimit;
        public System.Windows.Forms.ComboBox cbUserMonthLimit;
    }
}
