namespace SolroNor.Source.Utils2.Forms
{
    partial class DigitalFendevikGost
    {
        /// <summary>
        /// Контейнер компонентов формы
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        /// <param name="disposing">Освобождать управляемые ресурсы</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Инициализация элементов формы
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DigitalFendevikGost));
            this.buttonWriteSettings = new System.Windows.Forms.Button();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxStatusController = new System.Windows.Forms.TextBox();
            this.textBoxCountImpuls1L = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxAdjustingFactor = new System.Windows.Forms.TextBox();
            this.textBoxFlowDirectionFuel = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxSpeedThreadFuel = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxCurrentCountImpuls = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxCountK = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxSummatorIdRow = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxSummator = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxStatusData = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonChangePassword = new System.Windows.Forms.Button();
            this.buttonGetServiceCode = new System.Windows.Forms.Button();
            this.buttonResetPassword = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonWriteSettings
            // 
            resources.ApplyResources(this.buttonWriteSettings, "buttonWriteSettings");
            this.buttonWriteSettings.Name = "buttonWriteSettings";
            this.buttonWriteSettings.UseVisualStyleBackColor = true;
            this.buttonWriteSettings.Click += new System.EventHandler(this.buttonWriteSettingsEventClick);
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.Name = "listBox1";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // textBoxStatusController
            // 
            resources.ApplyResources(this.textBoxStatusController, "textBoxStatusController");
            this.textBoxStatusController.Name = "textBoxStatusController";
            // 
            // textBoxCountImpuls1L
            // 
            resources.ApplyResources(this.textBoxCountImpuls1L, "textBoxCountImpuls1L");
            this.textBoxCountImpuls1L.Name = "textBoxCountImpuls1L";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // textBoxAdjustingFactor
            // 
            resources.ApplyResources(this.textBoxAdjustingFactor, "textBoxAdjustingFactor");
            this.textBoxAdjustingFactor.Name = "textBoxAdjustingFactor";
            // 
            // textBoxFlowDirectionFuel
            // 
            resources.ApplyResources(this.textBoxFlowDirectionFuel, "textBoxFlowDirectionFuel");
            this.textBoxFlowDirectionFuel.Name = "textBoxFlowDirectionFuel";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // textBoxSpeedThreadFuel
            // 
            resources.ApplyResources(this.textBoxSpeedThreadFuel, "textBoxSpeedThreadFuel");
            this.textBoxSpeedThreadFuel.Name = "textBoxSpeedThreadFuel";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // textBoxCurrentCountImpuls
            // 
            resources.ApplyResources(this.textBoxCurrentCountImpuls, "textBoxCurrentCountImpuls");
            this.textBoxCurrentCountImpuls.Name = "textBoxCurrentCountImpuls";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // textBoxCountK
            // 
            resources.ApplyResources(this.textBoxCountK, "textBoxCountK");
            this.textBoxCountK.Name = "textBoxCountK";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textBoxSummatorIdRow
            // 
            resources.ApplyResources(this.textBoxSummatorIdRow, "textBoxSummatorIdRow");
            this.textBoxSummatorIdRow.Name = "textBoxSummatorIdRow";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textBoxSummator
            // 
            resources.ApplyResources(this.textBoxSummator, "textBoxSummator");
            this.textBoxSummator.Name = "textBoxSummator";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textBoxStatusData
            // 
            resources.ApplyResources(this.textBoxStatusData, "textBoxStatusData");
            this.textBoxStatusData.Name = "textBoxStatusData";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonChangePassword
            // 
            resources.ApplyResources(this.buttonChangePassword, "buttonChangePassword");
            this.buttonChangePassword.Name = "buttonChangePassword";
            this.buttonChangePassword.UseVisualStyleBackColor = true;
            this.buttonChangePassword.Click += new System.EventHandler(this.buttonChangePasswordEventClick);
            // 
            // buttonGetServiceCode
            // 
            resources.ApplyResources(this.buttonGetServiceCode, "buttonGetServiceCode");
            this.buttonGetServiceCode.Name = "buttonGetServiceCode";
            this.buttonGetServiceCode.UseVisualStyleBackColor = true;
            this.buttonGetServiceCode.Click += new System.EventHandler(this.buttonGetServiceCodeEventClick);
            // 
            // buttonResetPassword
            // 
            resources.ApplyResources(this.buttonResetPassword, "buttonResetPassword");
            this.buttonResetPassword.Name = "buttonResetPassword";
            this.buttonResetPassword.UseVisualStyleBackColor = true;
            this.buttonResetPassword.Click += new System.EventHandler(this.buttonResetPasswordEventClick);
            // 
            // DigitalFendevikGost
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonResetPassword);
            this.Controls.Add(this.buttonGetServiceCode);
            this.Controls.Add(this.buttonChangePassword);
            this.Controls.Add(this.buttonWriteSettings);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.textBoxStatusController);
            this.Controls.Add(this.textBoxCountImpuls1L);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.textBoxAdjustingFactor);
            this.Controls.Add(this.textBoxFlowDirectionFuel);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.textBoxSpeedThreadFuel);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.textBoxCurrentCountImpuls);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.textBoxCountK);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBoxSummatorIdRow);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBoxSummator);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxStatusData);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DigitalFendevikGost";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormQualityInterface_FormClosing);
            this.Load += new System.EventHandler(this.DigitalFendevikGost_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button buttonWriteSettings;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxStatusController;
        private System.Windows.Forms.TextBox textBoxCountImpuls1L;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox textBoxAdjustingFactor;
        private System.Windows.Forms.TextBox textBoxFlowDirectionFuel;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox textBoxSpeedThreadFuel;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBoxCurrentCountImpuls;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBoxCountK;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxSummatorIdRow;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxSummator;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxStatusData;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonChangePassword;
        private System.Windows.Forms.Button buttonGetServiceCode;
        private System.Windows.Forms.Button buttonResetPassword;
    }
}
