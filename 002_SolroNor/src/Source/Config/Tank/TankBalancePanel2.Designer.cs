namespace SolroNor.Source.Config.Tank
{
    partial class TankBalancePanel2
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.dataGridViewBalance = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewBalance)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewBalance
            // 
            this.dataGridViewBalance.AllowUserToAddRows = false;
            this.dataGridViewBalance.AllowUserToDeleteRows = false;
            this.dataGridViewBalance.ReadOnly = true;
            this.dataGridViewBalance.RowHeadersVisible = false;
            this.dataGridViewBalance.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewBalance.Columns.Add("Section", "Секция");
            this.dataGridViewBalance.Columns.Add("FuelBalance", "Остаток, л");
            this.dataGridViewBalance.Columns.Add("FuelBalanceController", "Остаток в контроллере, л");
            this.dataGridViewBalance.Columns.Add("DateReadController", "Считан");
            this.dataGridViewBalance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewBalance.Name = "dataGridViewBalance";
            // 
            // TankBalancePanel2
            // 
            this.Controls.Add(this.dataGridViewBalance);
            this.Name = "TankBalancePanel2";
            this.Size = new System.Drawing.Size(460, 300);
            this.Load += new System.EventHandler(this.TankBalancePanel2_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewBalance)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridViewBalance;
    }
}
