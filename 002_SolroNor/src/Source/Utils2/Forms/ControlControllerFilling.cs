/*
 * A settings panel of combo boxes for doses, filling options and fuel type, a checkbox and labels,
 * all laid out from resources. It has no event handlers; the owner reads and sets values through
 * the public fields.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace SolroNor.Source.Utils2.Forms
{
    public class ControlControllerFilling : UserControl
    {
        /// <summary>
        /// InitializeComponent never creates a container, so this stays null and Dispose only calls
        /// the base.
        /// </summary>
        private IContainer components = null;
        public ControlControllerFilling()
        {
            InitializeComponent();
        }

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

        /// <summary>
        /// Item lists come from resource strings; no selection is set here, so each combo starts
        /// empty.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlControllerFilling));
            this.cbFuelType = new System.Windows.Forms.ComboBox();
            this.labelFuelType = new System.Windows.Forms.Label();
            this.cbTimeShowLastDoze = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.cbFillingErrorFlowSensor = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbFillingEndAfterOffPump = new System.Windows.Forms.ComboBox();
            this.cbFillingFull = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbFillingLow = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbMaxDoze = new System.Windows.Forms.ComboBox();
            this.cbMinDoze = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cbFuelType
            // 
            this.cbFuelType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbFuelType, "cbFuelType");
            this.cbFuelType.FormattingEnabled = true;
            this.cbFuelType.Name = "cbFuelType";
            // 
            // labelFuelType
            // 
            resources.ApplyResources(this.labelFuelType, "labelFuelType");
            this.labelFuelType.Name = "labelFuelType";
            // 
            // cbTimeShowLastDoze
            // 
            resources.ApplyResources(this.cbTimeShowLastDoze, "cbTimeShowLastDoze");
            this.cbTimeShowLastDoze.FormattingEnabled = true;
            this.cbTimeShowLastDoze.Items.AddRange(new object[] {
            resources.GetString("cbTimeShowLastDoze.Items"),
            resources.GetString("cbTimeShowLastDoze.Items1"),
            resources.GetString("cbTimeShowLastDoze.Items2"),
            resources.GetString("cbTimeShowLastDoze.Items3"),
            resources.GetString("cbTimeShowLastDoze.Items4"),
            resources.GetString("cbTimeShowLastDoze.Items5"),
            resources.GetString("cbTimeShowLastDoze.Items6"),
            resources.GetString("cbTimeShowLastDoze.Items7")});
            this.cbTimeShowLastDoze.Name = "cbTimeShowLastDoze";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.TabStop = false;
            // 
            // cbFillingErrorFlowSensor
            // 
            resources.ApplyResources(this.cbFillingErrorFlowSensor, "cbFillingErrorFlowSensor");
            this.cbFillingErrorFlowSensor.Name = "cbFillingErrorFlowSensor";
            this.cbFillingErrorFlowSensor.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbFillingEndAfterOffPump
            // 
            resources.ApplyResources(this.cbFillingEndAfterOffPump, "cbFillingEndAfterOffPump");
            this.cbFillingEndAfterOffPump.FormattingEnabled = true;
            this.cbFillingEndAfterOffPump.Items.AddRange(new object[] {
            resources.GetString("cbFillingEndAfterOffPump.Items"),
            resources.GetString("cbFillingEndAfterOffPump.Items1"),
            resources.GetString("cbFillingEndAfterOffPump.Items2"),
            resources.GetString("cbFillingEndAfterOffPump.Items3"),
            resources.GetString("cbFillingEndAfterOffPump.Items4"),
            resources.GetString("cbFillingEndAfterOffPump.Items5"),
            resources.GetString("cbFillingEndAfterOffPump.Items6"),
            resources.GetString("cbFillingEndAfterOffPump.Items7"),
            resources.GetString("cbFillingEndAfterOffPump.Items8"),
            resources.GetString("cbFillingEndAfterOffPump.Items9"),
            resources.GetString("cbFillingEndAfterOffPump.Items10"),
            resources.GetString("cbFillingEndAfterOffPump.Items11"),
            resources.GetString("cbFillingEndAfterOffPump.Items12")});
            this.cbFillingEndAfterOffPump.Name = "cbFillingEndAfterOffPump";
            // 
            // cbFillingFull
            // 
            resources.ApplyResources(this.cbFillingFull, "cbFillingFull");
            this.cbFillingFull.FormattingEnabled = true;
            this.cbFillingFull.Items.AddRange(new object[] {
            resources.GetString("cbFillingFull.Items"),
            resources.GetString("cbFillingFull.Items1"),
            resources.GetString("cbFillingFull.Items2"),
            resources.GetString("cbFillingFull.Items3")});
            this.cbFillingFull.Name = "cbFillingFull";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // cbFillingLow
            // 
            resources.ApplyResources(this.cbFillingLow, "cbFillingLow");
            this.cbFillingLow.FormattingEnabled = true;
            this.cbFillingLow.Items.AddRange(new object[] {
            resources.GetString("cbFillingLow.Items"),
            resources.GetString("cbFillingLow.Items1"),
            resources.GetString("cbFillingLow.Items2"),
            resources.GetString("cbFillingLow.Items3"),
            resources.GetString("cbFillingLow.Items4"),
            resources.GetString("cbFillingLow.Items5"),
            resources.GetString("cbFillingLow.Items6"),
            resources.GetString("cbFillingLow.Items7")});
            this.cbFillingLow.Name = "cbFillingLow";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // cbMaxDoze
            // 
            resources.ApplyResources(this.cbMaxDoze, "cbMaxDoze");
            this.cbMaxDoze.FormattingEnabled = true;
            this.cbMaxDoze.Items.AddRange(new object[] {
            resources.GetString("cbMaxDoze.Items"),
            resources.GetString("cbMaxDoze.Items1"),
            resources.GetString("cbMaxDoze.Items2"),
            resources.GetString("cbMaxDoze.Items3"),
            resources.GetString("cbMaxDoze.Items4"),
            resources.GetString("cbMaxDoze.Items5"),
            resources.GetString("cbMaxDoze.Items6"),
            resources.GetString("cbMaxDoze.Items7")});
            this.cbMaxDoze.Name = "cbMaxDoze";
            // 
            // cbMinDoze
            // 
            resources.ApplyResources(this.cbMinDoze, "cbMinDoze");
            this.cbMinDoze.FormattingEnabled = true;
            this.cbMinDoze.Items.AddRange(new object[] {
            resources.GetString("cbMinDoze.Items"),
            resources.GetString("cbMinDoze.Items1"),
            resources.GetString("cbMinDoze.Items2"),
            resources.GetString("cbMinDoze.Items3"),
            resources.GetString("cbMinDoze.Items4"),
            resources.GetString("cbMinDoze.Items5"),
            resources.GetString("cbMinDoze.Items6")});
            this.cbMinDoze.Name = "cbMinDoze";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // ControlControllerFilling
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbFuelType);
            this.Controls.Add(this.labelFuelType);
            this.Controls.Add(this.cbTimeShowLastDoze);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.cbFillingErrorFlowSensor);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbFillingEndAfterOffPump);
            this.Controls.Add(this.cbFillingFull);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cbFillingLow);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cbMaxDoze);
            this.Controls.Add(this.cbMinDoze);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Name = "ControlControllerFilling";
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        public ComboBox cbFuelType;
        public Label labelFuelType;
        public ComboBox cbTimeShowLastDoze;
        private Label label2;
        private TextBox textBox1;
        public CheckBox cbFillingErrorFlowSensor;
        private Label label1;
        public ComboBox cbFillingEndAfterOffPump;
        public ComboBox cbFillingFull;
        private Label label6;
        public ComboBox cbFillingLow;
        private Label label5;
        public ComboBox cbMaxDoze;
        public ComboBox cbMinDoze;
        private Label label4;
        private Label label3;
    }
}
