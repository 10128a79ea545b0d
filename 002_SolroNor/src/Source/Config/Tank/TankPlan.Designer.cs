namespace SolroNor.Source.Config.Tank
{
    partial class TankPlan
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
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.comboBoxFuel = new System.Windows.Forms.ComboBox();
            this.numericUpDownLitre = new System.Windows.Forms.NumericUpDown();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.dataGridViewPlan = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLitre)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPlan)).BeginInit();
            this.SuspendLayout();
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.Location = new System.Drawing.Point(10, 10);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(150, 22);
            this.dateTimePicker1.ValueChanged += new System.EventHandler(this.dateTimePicker1_ValueChanged);
            // 
            // comboBoxFuel
            // 
            this.comboBoxFuel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFuel.Location = new System.Drawing.Point(170, 10);
            this.comboBoxFuel.Name = "comboBoxFuel";
            this.comboBoxFuel.Size = new System.Drawing.Size(120, 22);
            // 
            // numericUpDownLitre
            // 
            this.numericUpDownLitre.Location = new System.Drawing.Point(300, 10);
            this.numericUpDownLitre.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.numericUpDownLitre.Name = "numericUpDownLitre";
            this.numericUpDownLitre.Size = new System.Drawing.Size(90, 22);
            // 
            // btnAdd
            // 
            this.btnAdd.Enabled = false;
            this.btnAdd.Location = new System.Drawing.Point(10, 40);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(100, 26);
            this.btnAdd.Text = "Добавить";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(120, 40);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(100, 26);
            this.btnDelete.Text = "Удалить";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // dataGridViewPlan
            // 
            this.dataGridViewPlan.AllowUserToAddRows = false;
            this.dataGridViewPlan.ReadOnly = true;
            this.dataGridViewPlan.RowHeadersVisible = false;
            this.dataGridViewPlan.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dataGridViewPlan.Location = new System.Drawing.Point(10, 74);
            this.dataGridViewPlan.Name = "dataGridViewPlan";
            this.dataGridViewPlan.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewPlan.Size = new System.Drawing.Size(440, 216);
            // 
            // TankPlan
            // 
            this.Controls.Add(this.dateTimePicker1);
            this.Controls.Add(this.comboBoxFuel);
            this.Controls.Add(this.numericUpDownLitre);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.dataGridViewPlan);
            this.Name = "TankPlan";
            this.Size = new System.Drawing.Size(460, 300);
            this.Load += new System.EventHandler(this.TankPlan_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLitre)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPlan)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        public System.Windows.Forms.DateTimePicker dateTimePicker1;
        private System.Windows.Forms.ComboBox comboBoxFuel;
        private System.Windows.Forms.NumericUpDown numericUpDownLitre;
        public System.Windows.Forms.Button btnAdd;
        public System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.DataGridView dataGridViewPlan;
    }
}
