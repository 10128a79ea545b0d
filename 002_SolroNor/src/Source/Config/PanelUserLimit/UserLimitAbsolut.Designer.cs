namespace SolroNor.Source.Config.PanelUserLimit
{
    partial class UserLimitAbsolut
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserLimitAbsolut));
            this.labelUserLimitAbsolut = new System.Windows.Forms.Label();
            this.cbUserAbsolutLimit = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // labelUserLimitAbsolut
            // 
            resources.ApplyResources(this.labelUserLimitAbsolut, "labelUserLimitAbsolut");
            this.labelUserLimitAbsolut.Name = "labelUserLimitAbsolut";
            // 
            // cbUserAbsolutLimit
            // 
            resources.ApplyResources(this.cbUserAbsolutLimit, "cbUserAbsolutLimit");
            this.cbUserAbsolutLimit.FormattingEnabled = true;
            this.cbUserAbsolutLimit.Items.AddRange(new object[] {
            resources.GetString("cbUserAbsolutLimit.Items"),
            resources.GetString("cbUserAbsolutLimit.Items1"),
            resources.GetString("cbUserAbsolutLimit.Items2"),
            resources.GetString("cbUserAbsolutLimit.Items3"),
            resources.GetString("cbUserAbsolutLimit.Items4"),
            resources.GetString("cbUserAbsolutLimit.Items5")});
            this.cbUserAbsolutLimit.Name = "cbUserAbsolutLimit";
            this.cbUserAbsolutLimit.TextChanged += new System.EventHandler(this.cbUserAbsolutLimit_TextChanged);
            // 
            // UserLimitAbsolut
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbUserAbsolutLimit);
            this.Controls.Add(this.labelUserLimitAbsolut);
            this.Name = "UserLimitAbsolut";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelUserLimitAbsolut;
        public System.Windows.Forms.ComboBox cbUserAbsolutLimit;
    }
}
