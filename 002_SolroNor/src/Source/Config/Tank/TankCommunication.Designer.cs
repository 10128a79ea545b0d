namespace SolroNor.Source.Config.Tank
{
    partial class TankCommunication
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
            this.dataGridViewComm = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewComm)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewComm
            // 
            this.dataGridViewComm.AllowUserToAddRows = false;
            this.dataGridViewComm.AllowUserToDeleteRows = false;
            this.dataGridViewComm.RowHeadersVisible = false;
            this.dataGridViewComm.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewComm.Columns.Add("Controller", "Контроллер");
            this.dataGridViewComm.Columns["Controller"].ReadOnly = true;
            this.dataGridViewComm.Columns.Add("Section1", "Рукав секции 1");
            this.dataGridViewComm.Columns.Add("Section2", "Рукав секции 2");
            this.dataGridViewComm.Columns.Add("Section3", "Рукав секции 3");
            this.dataGridViewComm.Columns.Add("Section4", "Рукав секции 4");
            this.dataGridViewComm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewComm.Name = "dataGridViewComm";
            // 
            // TankCommunication
            // 
            this.Controls.Add(this.dataGridViewComm);
            this.Name = "TankCommunication";
            this.Size = new System.Drawing.Size(460, 300);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewComm)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridViewComm;
    }
}
