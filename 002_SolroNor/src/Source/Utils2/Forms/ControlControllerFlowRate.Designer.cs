namespace SolroNor.Source.Utils2.Forms
{
    partial class ControlControllerFlowRate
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlControllerFlowRate));
            this.cbFlowSensorCounterType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbFlowSensorType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbFlowSensorImpulseNextTime = new System.Windows.Forms.ComboBox();
            this.cbFlowSensorImpulseFirstTime = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.numericUpDownAddressFlowrate = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddressFlowrate)).BeginInit();
            this.SuspendLayout();
            // 
            // cbFlowSensorCounterType
            // 
            resources.ApplyResources(this.cbFlowSensorCounterType, "cbFlowSensorCounterType");
            this.cbFlowSensorCounterType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFlowSensorCounterType.FormattingEnabled = true;
            this.cbFlowSensorCounterType.Name = "cbFlowSensorCounterType";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cbFlowSensorType
            // 
            resources.ApplyResources(this.cbFlowSensorType, "cbFlowSensorType");
            this.cbFlowSensorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFlowSensorType.FormattingEnabled = true;
            this.cbFlowSensorType.Name = "cbFlowSensorType";
            this.cbFlowSensorType.SelectedIndexChanged += new System.EventHandler(this.cbFlowSensorTypeEventSelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbFlowSensorImpulseNextTime
            // 
            resources.ApplyResources(this.cbFlowSensorImpulseNextTime, "cbFlowSensorImpulseNextTime");
            this.cbFlowSensorImpulseNextTime.FormattingEnabled = true;
            this.cbFlowSensorImpulseNextTime.Items.AddRange(new object[] {
            resources.GetString("cbFlowSensorImpulseNextTime.Items"),
            resources.GetString("cbFlowSensorImpulseNextTime.Items1"),
            resources.GetString("cbFlowSensorImpulseNextTime.Items2"),
            resources.GetString("cbFlowSensorImpulseNextTime.Items3"),
            resources.GetString("cbFlowSensorImpulseNextTime.Items4"),
            resources.GetString("cbFlowSensorImpulseNextTime.Items5"),
            resources.GetString("cbFlowSensorImpulseNextTime.Items6"),
            resources.GetString("cbFlowSensorImpulseNextTime.Items7"),
            resources.GetString("cbFlowSensorImpulseNextTime.Items8")});
            this.cbFlowSensorImpulseNextTime.Name = "cbFlowSensorImpulseNextTime";
            // 
            // cbFlowSensorImpulseFirstTime
            // 
            resources.ApplyResources(this.cbFlowSensorImpulseFirstTime, "cbFlowSensorImpulseFirstTime");
            this.cbFlowSensorImpulseFirstTime.FormattingEnabled = true;
            this.cbFlowSensorImpulseFirstTime.Items.AddRange(new object[] {
            resources.GetString("cbFlowSensorImpulseFirstTime.Items"),
            resources.GetString("cbFlowSensorImpulseFirstTime.Items1"),
            resources.GetString("cbFlowSensorImpulseFirstTime.Items2"),
            resources.GetString("cbFlowSensorImpulseFirstTime.Items3"),
            resources.GetString("cbFlowSensorImpulseFirstTime.Items4"),
            resources.GetString("cbFlowSensorImpulseFirstTime.Items5"),
            resources.GetString("cbFlowSensorImpulseFirstTime.Items6"),
            resources.GetString("cbFlowSensorImpulseFirstTime.Items7"),
            resources.GetString("cbFlowSensorImpulseFirstTime.Items8")});
            this.cbFlowSensorImpulseFirstTime.Name = "cbFlowSensorImpulseFirstTime";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // numericUpDownAddressFlowrate
            // 
            resources.ApplyResources(this.numericUpDownAddressFlowrate, "numericUpDownAddressFlowrate");
            this.numericUpDownAddressFlowrate.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownAddressFlowrate.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDownAddressFlowrate.Name = "numericUpDownAddressFlowrate";
            this.numericUpDownAddressFlowrate.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // ControlControllerFlowRate
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numericUpDownAddressFlowrate);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbFlowSensorImpulseNextTime);
            this.Controls.Add(this.cbFlowSensorImpulseFirstTime);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cbFlowSensorCounterType);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbFlowSensorType);
            this.Controls.Add(this.label1);
            this.Name = "ControlControllerFlowRate";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddressFlowrate)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public delegate void cbFlowSensorTypeDelegate(int index);
        public event cbFlowSensorTypeDelegate FlowSensorTypeEvent;

        public System.Windows.Forms.ComboBox cbFlowSensorCounterType;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.ComboBox cbFlowSensorType;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.ComboBox cbFlowSensorImpulseNextTime;
        public System.Windows.Forms.ComboBox cbFlowSensorImpulseFirstTime;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        public System.Windows.Forms.NumericUpDown numericUpDownAddressFlowrate;
        private System.Windows.Forms.Label label3;
    }
}
