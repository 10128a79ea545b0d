namespace SolroNor.Source.Config
{
    partial class ExistControllerForTank
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.labelController = new System.Windows.Forms.Label();
            this.comboBoxController = new System.Windows.Forms.ComboBox();
            this.OKBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelController
            // 
            this.labelController.Location = new System.Drawing.Point(12, 16);
            this.labelController.Name = "labelController";
            this.labelController.Size = new System.Drawing.Size(100, 20);
            this.labelController.Text = "Контроллер";
            // 
            // comboBoxController
            // 
            this.comboBoxController.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxController.Location = new System.Drawing.Point(120, 14);
            this.comboBoxController.Name = "comboBoxController";
            this.comboBoxController.Size = new System.Drawing.Size(240, 22);
            // 
            // OKBtn
            // 
            this.OKBtn.Location = new System.Drawing.Point(190, 52);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(80, 26);
            this.OKBtn.Text = "ОК";
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(280, 52);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(80, 26);
            this.CancelBtn.Text = "Отмена";
            // 
            // ExistControllerForTank
            // 
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(380, 92);
            this.Controls.Add(this.labelController);
            this.Controls.Add(this.comboBoxController);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.CancelBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExistControllerForTank";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Связь с существующим контроллером";
            this.Load += new System.EventHandler(this.ExistControllerForTank_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelController;
        private System.Windows.Forms.ComboBox comboBoxController;
        private System.Windows.Forms.Button OKBtn;
        private System.Windows.Forms.Button CancelBtn;
    }
}
