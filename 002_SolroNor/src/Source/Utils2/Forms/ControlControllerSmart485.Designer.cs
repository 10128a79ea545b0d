namespace SolroNor.Source.Utils2.Forms
{
	partial class ControlControllerSmart485
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public System.Windows.Forms.Label    labelSpeed;

		private System.Windows.Forms.GroupBox groupBox4;
		public  System.Windows.Forms.ComboBox cbFuelType4;
		private System.Windows.Forms.Label    label9;
		private System.Windows.Forms.Label    label10;
		public  System.Windows.Forms.ComboBox cbAddress4;
		private System.Windows.Forms.GroupBox groupBox3;
		public  System.Windows.Forms.ComboBox cbFuelType3;
		private System.Windows.Forms.Label    label6;
		private System.Windows.Forms.Label    label7;
		public System.Windows.Forms.ComboBox  cbAddress3;
		private System.Windows.Forms.GroupBox groupBox2;
		public  System.Windows.Forms.ComboBox cbFuelType2;
		private System.Windows.Forms.Label    label4;
		private System.Windows.Forms.Label    label5;
		public  System.Windows.Forms.ComboBox cbAddress2;
		private System.Windows.Forms.GroupBox groupBox1;
		public  System.Windows.Forms.ComboBox cbFuelType1;
		private System.Windows.Forms.Label    label8;
		private System.Windows.Forms.Label    label3;
		public  System.Windows.Forms.ComboBox cbAddress1;
		public  System.Windows.Forms.ComboBox cbSubTypeTRK;
		public  System.Windows.Forms.ComboBox cbTypeTPK;
		private System.Windows.Forms.Label    label2;
		private System.Windows.Forms.Label    label1;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlControllerSmart485));
			this.labelSpeed = new System.Windows.Forms.Label();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.cbFuelType4 = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.cbAddress4 = new System.Windows.Forms.ComboBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.cbFuelType3 = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.cbAddress3 = new System.Windows.Forms.ComboBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.cbFuelType2 = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.cbAddress2 = new System.Windows.Forms.ComboBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbFuelType1 = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.cbAddress1 = new System.Windows.Forms.ComboBox();
			this.cbSubTypeTRK = new System.Windows.Forms.ComboBox();
			this.cbTypeTPK = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox4.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelSpeed
			// 
			resources.ApplyResources(this.labelSpeed, "labelSpeed");
			this.labelSpeed.Name = "labelSpeed";
			// 
			// groupBox4
			// 
			resources.ApplyResources(this.groupBox4, "groupBox4");
			this.groupBox4.Controls.Add(this.cbFuelType4);
			this.groupBox4.Controls.Add(this.label9);
			this.groupBox4.Controls.Add(this.label10);
			this.groupBox4.Controls.Add(this.cbAddress4);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.TabStop = false;
			// 
			// cbFuelType4
			// 
			this.cbFuelType4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFuelType4.FormattingEnabled = true;
			resources.ApplyResources(this.cbFuelType4, "cbFuelType4");
			this.cbFuelType4.Name = "cbFuelType4";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// cbAddress4
			// 
			this.cbAddress4.FormattingEnabled = true;
			this.cbAddress4.Items.AddRange(new object[] {
            resources.GetString("cbAddress4.Items"),
            resources.GetString("cbAddress4.Items1"),
            resources.GetString("cbAddress4.Items2"),
            resources.GetString("cbAddress4.Items3"),
            resources.GetString("cbAddress4.Items4"),
            resources.GetString("cbAddress4.Items5"),
            resources.GetString("cbAddress4.Items6"),
            resources.GetString("cbAddress4.Items7"),
            resources.GetString("cbAddress4.Items8"),
            resources.GetString("cbAddress4.Items9")});
			resources.ApplyResources(this.cbAddress4, "cbAddress4");
			this.cbAddress4.Name = "cbAddress4";
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.cbFuelType3);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Controls.Add(this.label7);
			this.groupBox3.Controls.Add(this.cbAddress3);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// cbFuelType3
			// 
			this.cbFuelType3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFuelType3.FormattingEnabled = true;
			resources.ApplyResources(this.cbFuelType3, "cbFuelType3");
			this.cbFuelType3.Name = "cbFuelType3";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// cbAddress3
			// 
			this.cbAddress3.FormattingEnabled = true;
			this.cbAddress3.Items.AddRange(new object[] {
            resources.GetString("cbAddress3.Items"),
            resources.GetString("cbAddress3.Items1"),
            resources.GetString("cbAddress3.Items2"),
            resources.GetString("cbAddress3.Items3"),
            resources.GetString("cbAddress3.Items4"),
            resources.GetString("cbAddress3.Items5"),
            resources.GetString("cbAddress3.Items6"),
            resources.GetString("cbAddress3.Items7"),
            resources.GetString("cbAddress3.Items8"),
            resources.GetString("cbAddress3.Items9")});
			resources.ApplyResources(this.cbAddress3, "cbAddress3");
			this.cbAddress3.Name = "cbAddress3";
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.cbFuelType2);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.cbAddress2);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// cbFuelType2
			// 
			this.cbFuelType2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFuelType2.FormattingEnabled = true;
			resources.ApplyResources(this.cbFuelType2, "cbFuelType2");
			this.cbFuelType2.Name = "cbFuelType2";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// cbAddress2
			// 
			this.cbAddress2.FormattingEnabled = true;
			this.cbAddress2.Items.AddRange(new object[] {
            resources.GetString("cbAddress2.Items"),
            resources.GetString("cbAddress2.Items1"),
            resources.GetString("cbAddress2.Items2"),
            resources.GetString("cbAddress2.Items3"),
            resources.GetString("cbAddress2.Items4"),
            resources.GetString("cbAddress2.Items5"),
            resources.GetString("cbAddress2.Items6"),
            resources.GetString("cbAddress2.Items7"),
            resources.GetString("cbAddress2.Items8"),
            resources.GetString("cbAddress2.Items9")});
			resources.ApplyResources(this.cbAddress2, "cbAddress2");
			this.cbAddress2.Name = "cbAddress2";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.cbFuelType1);
			this.groupBox1.Controls.Add(this.label8);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.cbAddress1);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// cbFuelType1
			// 
			this.cbFuelType1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFuelType1.FormattingEnabled = true;
			resources.ApplyResources(this.cbFuelType1, "cbFuelType1");
			this.cbFuelType1.Name = "cbFuelType1";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// cbAddress1
			// 
			this.cbAddress1.FormattingEnabled = true;
			this.cbAddress1.Items.AddRange(new object[] {
            resources.GetString("cbAddress1.Items"),
            resources.GetString("cbAddress1.Items1"),
            resources.GetString("cbAddress1.Items2"),
            resources.GetString("cbAddress1.Items3"),
            resources.GetString("cbAddress1.Items4"),
            resources.GetString("cbAddress1.Items5"),
            resources.GetString("cbAddress1.Items6"),
            resources.GetString("cbAddress1.Items7"),
            resources.GetString("cbAddress1.Items8"),
            resources.GetString("cbAddress1.Items9")});
			resources.ApplyResources(this.cbAddress1, "cbAddress1");
			this.cbAddress1.Name = "cbAddress1";
			// 
			// cbSubTypeTRK
			// 
			this.cbSubTypeTRK.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSubTypeTRK.FormattingEnabled = true;
			this.cbSubTypeTRK.Items.AddRange(new object[] {
            resources.GetString("cbSubTypeTRK.Items"),
            resources.GetString("cbSubTypeTRK.Items1")});
			resources.ApplyResources(this.cbSubTypeTRK, "cbSubTypeTRK");
			this.cbSubTypeTRK.Name = "cbSubTypeTRK";
			this.cbSubTypeTRK.SelectedIndexChanged += new System.EventHandler(this.cbSubTypeTRK_SelectedIndexChanged);
			// 
			// cbTypeTPK
			// 
			this.cbTypeTPK.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTypeTPK.FormattingEnabled = true;
			this.cbTypeTPK.Items.AddRange(new object[] {
            resources.GetString("cbTypeTPK.Items"),
            resources.GetString("cbTypeTPK.Items1")});
			resources.ApplyResources(this.cbTypeTPK, "cbTypeTPK");
			this.cbTypeTPK.Name = "cbTypeTPK";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// ControlControllerSmart485
			// 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelSpeed);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.cbSubTypeTRK);
			this.Controls.Add(this.cbTypeTPK);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Name = "ControlControllerSmart485";
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
