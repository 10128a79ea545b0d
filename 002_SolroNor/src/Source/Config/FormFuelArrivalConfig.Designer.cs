namespace SolroNor.Source.Config
{
    using SolroNor.Data;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    
    
    public partial class FormFuelArrivalConfig : Form
    {
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(FormFuelArrivalConfig).Assembly);
        public static ResourceManager _loc2 = new ResourceManager("SolroNor.Errors", typeof(FormFuelArrivalConfig).Assembly);
        
        private IContainer components;
        
        public Button OKBtn;
        
        private Button CancelBtn;
        
        private Label label9;
        
        private Label label1;
        
        public ComboBox comboBoxTank;
        
        public ComboBox comboBoxSection;
        
        public ComboBox comboBoxTypeOperation;
        
        private GroupBox groupBoxTTN;
        
        private TextBox textBoxTTN_density;
        
        private Label label4;
        
        private TextBox textBoxTTN_volume;
        
        private Label label3;
        
        private TextBox textBoxTTN_number;
        
        private Label label2;
        
        private TextBox textBoxTTN_mass;
        
        private Label label6;
        
        private TextBox textBoxTTN_temperature;
        
        private Label label5;
        
        private GroupBox groupBox1;
        
        private Label label8;
        
        private Label label7;
        
        private DateTimePicker dateTimePickerBeginTime;
        
        private DateTimePicker dateTimePickerBeginDate;
        
        private Label label11;
        
        private Label label10;
        
        private Button buttonBeginLevelMeter;
        
        private TextBox textBoxBeginMass;
        
        private TextBox textBoxBeginTemp;
        
        private TextBox textBoxBeginDensity;
        
        private TextBox textBoxBeginVolume;
        
        private TextBox textBoxBeginLevel;
        
        private Label label12;
        
        private GroupBox groupBox2;
        
        private Button buttonEndLevelMeter;
        
        private TextBox textBoxEndMass;
        
        private TextBox textBoxEndTemp;
        
        private TextBox textBoxEndDensity;
        
        private TextBox textBoxEndVolume;
        
        private TextBox textBoxEndLevel;
        
        private Label label13;
        
        private Label label14;
        
        private Label label15;
        
        private Label label16;
        
        private Label label17;
        
        private DateTimePicker dateTimePickerEndTime;
        
        private DateTimePicker dateTimePickerEndDate;
        
        private GroupBox groupBox3;
        
        private TextBox textBoxDeltaMass;
        
        private TextBox textBoxDeltaTemp;
        
        private TextBox textBoxDeltaDensity;
        
        private TextBox textBoxDeltaVolume;
        
        private TextBox textBoxDeltaLevel;

        private Label label18;
        private DateTimePicker dateTimePickerTTN;
        private GroupBox groupBox4;
        private TextBox textBoxAutoVolume;
        private Label label19;
        private Label label20;
        private TextBox textBoxAutoDensity;
        private GroupBox groupBox5;
        private Label label22;
        private TextBox textBoxPrice;
        private DateTimePicker dateTimePickerTTNtime;
        private GroupBox gbMetreStick;
        private Label label24;
        private TextBox textBoxMetreStickDelta;
        private TextBox textBoxMetreStickEnd;
        private TextBox textBoxMetreStickStart;
        private Label label23;
        private Label label21;
        private Button buttonUpdateMetreStick;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="This is generated code.")]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFuelArrivalConfig));
            this.OKBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxTank = new System.Windows.Forms.ComboBox();
            this.comboBoxSection = new System.Windows.Forms.ComboBox();
            this.comboBoxTypeOperation = new System.Windows.Forms.ComboBox();
            this.groupBoxTTN = new System.Windows.Forms.GroupBox();
            this.dateTimePickerTTNtime = new System.Windows.Forms.DateTimePicker();
            this.label18 = new System.Windows.Forms.Label();
            this.dateTimePickerTTN = new System.Windows.Forms.DateTimePicker();
            this.textBoxTTN_mass = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxTTN_temperature = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxTTN_density = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxTTN_volume = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxTTN_number = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonBeginLevelMeter = new System.Windows.Forms.Button();
            this.textBoxBeginMass = new System.Windows.Forms.TextBox();
            this.textBoxBeginTemp = new System.Windows.Forms.TextBox();
            this.textBoxBeginDensity = new System.Windows.Forms.TextBox();
            this.textBoxBeginVolume = new System.Windows.Forms.TextBox();
            this.textBoxBeginLevel = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.dateTimePickerBeginTime = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerBeginDate = new System.Windows.Forms.DateTimePicker();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.buttonEndLevelMeter = new System.Windows.Forms.Button();
            this.textBoxEndMass = new System.Windows.Forms.TextBox();
            this.textBoxEndTemp = new System.Windows.Forms.TextBox();
            this.textBoxEndDensity = new System.Windows.Forms.TextBox();
            this.textBoxEndVolume = new System.Windows.Forms.TextBox();
            this.textBoxEndLevel = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.dateTimePickerEndTime = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerEndDate = new System.Windows.Forms.DateTimePicker();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.textBoxDeltaMass = new System.Windows.Forms.TextBox();
            this.textBoxDeltaTemp = new System.Windows.Forms.TextBox();
            this.textBoxDeltaDensity = new System.Windows.Forms.TextBox();
            this.textBoxDeltaVolume = new System.Windows.Forms.TextBox();
            this.textBoxDeltaLevel = new System.Windows.Forms.TextBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.textBoxAutoDensity = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.textBoxAutoVolume = new System.Windows.Forms.TextBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label22 = new System.Windows.Forms.Label();
            this.textBoxPrice = new System.Windows.Forms.TextBox();
            this.gbMetreStick = new System.Windows.Forms.GroupBox();
            this.buttonUpdateMetreStick = new System.Windows.Forms.Button();
            this.label24 = new System.Windows.Forms.Label();
            this.textBoxMetreStickDelta = new System.Windows.Forms.TextBox();
            this.textBoxMetreStickEnd = new System.Windows.Forms.TextBox();
            this.textBoxMetreStickStart = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.groupBoxTTN.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.gbMetreStick.SuspendLayout();
            this.SuspendLayout();
            // 
            // OKBtn
            // 
            resources.ApplyResources(this.OKBtn, "OKBtn");
            this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.UseVisualStyleBackColor = true;
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxTank
            // 
            resources.ApplyResources(this.comboBoxTank, "comboBoxTank");
            this.comboBoxTank.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTank.FormattingEnabled = true;
            this.comboBoxTank.Name = "comboBoxTank";
            this.comboBoxTank.SelectedIndexChanged += new System.EventHandler(this.comboBoxLevelMeter_SelectedIndexChanged);
            // 
            // comboBoxSection
            // 
            resources.ApplyResources(this.comboBoxSection, "comboBoxSection");
            this.comboBoxSection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSection.FormattingEnabled = true;
            this.comboBoxSection.Name = "comboBoxSection";
            // 
            // comboBoxTypeOperation
            // 
            resources.ApplyResources(this.comboBoxTypeOperation, "comboBoxTypeOperation");
            this.comboBoxTypeOperation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTypeOperation.FormattingEnabled = true;
            this.comboBoxTypeOperation.Items.AddRange(new object[] {
            resources.GetString("comboBoxTypeOperation.Items"),
            resources.GetString("comboBoxTypeOperation.Items1")});
            this.comboBoxTypeOperation.Name = "comboBoxTypeOperation";
            // 
            // groupBoxTTN
            // 
            resources.ApplyResources(this.groupBoxTTN, "groupBoxTTN");
            this.groupBoxTTN.Controls.Add(this.dateTimePickerTTNtime);
            this.groupBoxTTN.Controls.Add(this.label18);
            this.groupBoxTTN.Controls.Add(this.dateTimePickerTTN);
            this.groupBoxTTN.Controls.Add(this.textBoxTTN_mass);
            this.groupBoxTTN.Controls.Add(this.label6);
            this.groupBoxTTN.Controls.Add(this.textBoxTTN_temperature);
            this.groupBoxTTN.Controls.Add(this.label5);
            this.groupBoxTTN.Controls.Add(this.textBoxTTN_density);
            this.groupBoxTTN.Controls.Add(this.label4);
            this.groupBoxTTN.Controls.Add(this.textBoxTTN_volume);
            this.groupBoxTTN.Controls.Add(this.label3);
            this.groupBoxTTN.Controls.Add(this.textBoxTTN_number);
            this.groupBoxTTN.Controls.Add(this.label2);
            this.groupBoxTTN.Name = "groupBoxTTN";
            this.groupBoxTTN.TabStop = false;
            // 
            // dateTimePickerTTNtime
            // 
            resources.ApplyResources(this.dateTimePickerTTNtime, "dateTimePickerTTNtime");
            this.dateTimePickerTTNtime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePickerTTNtime.Name = "dateTimePickerTTNtime";
            this.dateTimePickerTTNtime.ShowUpDown = true;
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // dateTimePickerTTN
            // 
            resources.ApplyResources(this.dateTimePickerTTN, "dateTimePickerTTN");
            this.dateTimePickerTTN.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerTTN.Name = "dateTimePickerTTN";
            // 
            // textBoxTTN_mass
            // 
            resources.ApplyResources(this.textBoxTTN_mass, "textBoxTTN_mass");
            this.textBoxTTN_mass.Name = "textBoxTTN_mass";
            this.textBoxTTN_mass.ReadOnly = true;
            this.textBoxTTN_mass.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.textBoxTTN_mass_MouseDoubleClick);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // textBoxTTN_temperature
            // 
            resources.ApplyResources(this.textBoxTTN_temperature, "textBoxTTN_temperature");
            this.textBoxTTN_temperature.Name = "textBoxTTN_temperature";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // textBoxTTN_density
            // 
            resources.ApplyResources(this.textBoxTTN_density, "textBoxTTN_density");
            this.textBoxTTN_density.Name = "textBoxTTN_density";
            this.textBoxTTN_density.TextChanged += new System.EventHandler(this.textBoxTTN_density_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textBoxTTN_volume
            // 
            resources.ApplyResources(this.textBoxTTN_volume, "textBoxTTN_volume");
            this.textBoxTTN_volume.Name = "textBoxTTN_volume";
            this.textBoxTTN_volume.TextChanged += new System.EventHandler(this.textBoxTTN_volume_TextChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textBoxTTN_number
            // 
            resources.ApplyResources(this.textBoxTTN_number, "textBoxTTN_number");
            this.textBoxTTN_number.Name = "textBoxTTN_number";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.buttonBeginLevelMeter);
            this.groupBox1.Controls.Add(this.textBoxBeginMass);
            this.groupBox1.Controls.Add(this.textBoxBeginTemp);
            this.groupBox1.Controls.Add(this.textBoxBeginDensity);
            this.groupBox1.Controls.Add(this.textBoxBeginVolume);
            this.groupBox1.Controls.Add(this.textBoxBeginLevel);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.dateTimePickerBeginTime);
            this.groupBox1.Controls.Add(this.dateTimePickerBeginDate);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonBeginLevelMeter
            // 
            resources.ApplyResources(this.buttonBeginLevelMeter, "buttonBeginLevelMeter");
            this.buttonBeginLevelMeter.Name = "buttonBeginLevelMeter";
            this.buttonBeginLevelMeter.UseVisualStyleBackColor = true;
            this.buttonBeginLevelMeter.Click += new System.EventHandler(this.buttonBeginLevelMeter_Click);
            // 
            // textBoxBeginMass
            // 
            resources.ApplyResources(this.textBoxBeginMass, "textBoxBeginMass");
            this.textBoxBeginMass.Name = "textBoxBeginMass";
            this.textBoxBeginMass.TextChanged += new System.EventHandler(this.textBoxBeginMass_TextChanged);
            // 
            // textBoxBeginTemp
            // 
            resources.ApplyResources(this.textBoxBeginTemp, "textBoxBeginTemp");
            this.textBoxBeginTemp.Name = "textBoxBeginTemp";
            this.textBoxBeginTemp.TextChanged += new System.EventHandler(this.textBoxBeginTemp_TextChanged);
            // 
            // textBoxBeginDensity
            // 
            resources.ApplyResources(this.textBoxBeginDensity, "textBoxBeginDensity");
            this.textBoxBeginDensity.Name = "textBoxBeginDensity";
            this.textBoxBeginDensity.TextChanged += new System.EventHandler(this.textBoxBeginDensity_TextChanged);
            // 
            // textBoxBeginVolume
            // 
            resources.ApplyResources(this.textBoxBeginVolume, "textBoxBeginVolume");
            this.textBoxBeginVolume.Name = "textBoxBeginVolume";
            this.textBoxBeginVolume.TextChanged += new System.EventHandler(this.textBoxBeginVolume_TextChanged);
            // 
            // textBoxBeginLevel
            // 
            resources.ApplyResources(this.textBoxBeginLevel, "textBoxBeginLevel");
            this.textBoxBeginLevel.Name = "textBoxBeginLevel";
            this.textBoxBeginLevel.TextChanged += new System.EventHandler(this.textBoxBeginLevel_TextChanged);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // dateTimePickerBeginTime
            // 
            resources.ApplyResources(this.dateTimePickerBeginTime, "dateTimePickerBeginTime");
            this.dateTimePickerBeginTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePickerBeginTime.Name = "dateTimePickerBeginTime";
            this.dateTimePickerBeginTime.ShowUpDown = true;
            // 
            // dateTimePickerBeginDate
            // 
            resources.ApplyResources(this.dateTimePickerBeginDate, "dateTimePickerBeginDate");
            this.dateTimePickerBeginDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerBeginDate.Name = "dateTimePickerBeginDate";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.buttonEndLevelMeter);
            this.groupBox2.Controls.Add(this.textBoxEndMass);
            this.groupBox2.Controls.Add(this.textBoxEndTemp);
            this.groupBox2.Controls.Add(this.textBoxEndDensity);
            this.groupBox2.Controls.Add(this.textBoxEndVolume);
            this.groupBox2.Controls.Add(this.textBoxEndLevel);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.label17);
            this.groupBox2.Controls.Add(this.dateTimePickerEndTime);
            this.groupBox2.Controls.Add(this.dateTimePickerEndDate);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // buttonEndLevelMeter
            // 
            resources.ApplyResources(this.buttonEndLevelMeter, "buttonEndLevelMeter");
            this.buttonEndLevelMeter.Name = "buttonEndLevelMeter";
            this.buttonEndLevelMeter.UseVisualStyleBackColor = true;
            this.buttonEndLevelMeter.Click += new System.EventHandler(this.buttonEndLevelMeter_Click);
            // 
            // textBoxEndMass
            // 
            resources.ApplyResources(this.textBoxEndMass, "textBoxEndMass");
            this.textBoxEndMass.Name = "textBoxEndMass";
            this.textBoxEndMass.TextChanged += new System.EventHandler(this.textBoxEndMass_TextChanged);
            // 
            // textBoxEndTemp
            // 
            resources.ApplyResources(this.textBoxEndTemp, "textBoxEndTemp");
            this.textBoxEndTemp.Name = "textBoxEndTemp";
            this.textBoxEndTemp.TextChanged += new System.EventHandler(this.textBoxEndTemp_TextChanged);
            // 
            // textBoxEndDensity
            // 
            resources.ApplyResources(this.textBoxEndDensity, "textBoxEndDensity");
            this.textBoxEndDensity.Name = "textBoxEndDensity";
            this.textBoxEndDensity.TextChanged += new System.EventHandler(this.textBoxEndDensity_TextChanged);
            // 
            // textBoxEndVolume
            // 
            resources.ApplyResources(this.textBoxEndVolume, "textBoxEndVolume");
            this.textBoxEndVolume.Name = "textBoxEndVolume";
            this.textBoxEndVolume.TextChanged += new System.EventHandler(this.textBoxEndVolume_TextChanged);
            // 
            // textBoxEndLevel
            // 
            resources.ApplyResources(this.textBoxEndLevel, "textBoxEndLevel");
            this.textBoxEndLevel.Name = "textBoxEndLevel";
            this.textBoxEndLevel.TextChanged += new System.EventHandler(this.textBoxEndLevel_TextChanged);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // dateTimePickerEndTime
            // 
            resources.ApplyResources(this.dateTimePickerEndTime, "dateTimePickerEndTime");
            this.dateTimePickerEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePickerEndTime.Name = "dateTimePickerEndTime";
            this.dateTimePickerEndTime.ShowUpDown = true;
            // 
            // dateTimePickerEndDate
            // 
            resources.ApplyResources(this.dateTimePickerEndDate, "dateTimePickerEndDate");
            this.dateTimePickerEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerEndDate.Name = "dateTimePickerEndDate";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.textBoxDeltaMass);
            this.groupBox3.Controls.Add(this.textBoxDeltaTemp);
            this.groupBox3.Controls.Add(this.textBoxDeltaDensity);
            this.groupBox3.Controls.Add(this.textBoxDeltaVolume);
            this.groupBox3.Controls.Add(this.textBoxDeltaLevel);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // textBoxDeltaMass
            // 
            resources.ApplyResources(this.textBoxDeltaMass, "textBoxDeltaMass");
            this.textBoxDeltaMass.Name = "textBoxDeltaMass";
            // 
            // textBoxDeltaTemp
            // 
            resources.ApplyResources(this.textBoxDeltaTemp, "textBoxDeltaTemp");
            this.textBoxDeltaTemp.Name = "textBoxDeltaTemp";
            // 
            // textBoxDeltaDensity
            // 
            resources.ApplyResources(this.textBoxDeltaDensity, "textBoxDeltaDensity");
            this.textBoxDeltaDensity.Name = "textBoxDeltaDensity";
            // 
            // textBoxDeltaVolume
            // 
            resources.ApplyResources(this.textBoxDeltaVolume, "textBoxDeltaVolume");
            this.textBoxDeltaVolume.Name = "textBoxDeltaVolume";
            // 
            // textBoxDeltaLevel
            // 
            resources.ApplyResources(this.textBoxDeltaLevel, "textBoxDeltaLevel");
            this.textBoxDeltaLevel.Name = "textBoxDeltaLevel";
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.textBoxAutoDensity);
            this.groupBox4.Controls.Add(this.label20);
            this.groupBox4.Controls.Add(this.label19);
            this.groupBox4.Controls.Add(this.textBoxAutoVolume);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // textBoxAutoDensity
            // 
            resources.ApplyResources(this.textBoxAutoDensity, "textBoxAutoDensity");
            this.textBoxAutoDensity.Name = "textBoxAutoDensity";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // textBoxAutoVolume
            // 
            resources.ApplyResources(this.textBoxAutoVolume, "textBoxAutoVolume");
            this.textBoxAutoVolume.Name = "textBoxAutoVolume";
            // 
            // groupBox5
            // 
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Controls.Add(this.label22);
            this.groupBox5.Controls.Add(this.textBoxPrice);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // textBoxPrice
            // 
            resources.ApplyResources(this.textBoxPrice, "textBoxPrice");
            this.textBoxPrice.Name = "textBoxPrice";
            // 
            // gbMetreStick
            // 
            resources.ApplyResources(this.gbMetreStick, "gbMetreStick");
            this.gbMetreStick.Controls.Add(this.buttonUpdateMetreStick);
            this.gbMetreStick.Controls.Add(this.label24);
            this.gbMetreStick.Controls.Add(this.textBoxMetreStickDelta);
            this.gbMetreStick.Controls.Add(this.textBoxMetreStickEnd);
            this.gbMetreStick.Controls.Add(this.textBoxMetreStickStart);
            this.gbMetreStick.Controls.Add(this.label23);
            this.gbMetreStick.Controls.Add(this.label21);
            this.gbMetreStick.Name = "gbMetreStick";
            this.gbMetreStick.TabStop = false;
            // 
            // buttonUpdateMetreStick
            // 
            resources.ApplyResources(this.buttonUpdateMetreStick, "buttonUpdateMetreStick");
            this.buttonUpdateMetreStick.Image = global::SolroNor.Properties.Resources.refresh_20x20;
            this.buttonUpdateMetreStick.Name = "buttonUpdateMetreStick";
            this.buttonUpdateMetreStick.UseVisualStyleBackColor = true;
            this.buttonUpdateMetreStick.Click += new System.EventHandler(this.buttonUpdateMetreStick_Click);
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // textBoxMetreStickDelta
            // 
            resources.ApplyResources(this.textBoxMetreStickDelta, "textBoxMetreStickDelta");
            this.textBoxMetreStickDelta.Name = "textBoxMetreStickDelta";
            this.textBoxMetreStickDelta.ReadOnly = true;
            // 
            // textBoxMetreStickEnd
            // 
            resources.ApplyResources(this.textBoxMetreStickEnd, "textBoxMetreStickEnd");
            this.textBoxMetreStickEnd.Name = "textBoxMetreStickEnd";
            // 
            // textBoxMetreStickStart
            // 
            resources.ApplyResources(this.textBoxMetreStickStart, "textBoxMetreStickStart");
            this.textBoxMetreStickStart.Name = "textBoxMetreStickStart";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // FormFuelArrivalConfig
            // 
            this.AcceptButton = this.OKBtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.Controls.Add(this.gbMetreStick);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBoxTTN);
            this.Controls.Add(this.comboBoxTypeOperation);
            this.Controls.Add(this.comboBoxSection);
            this.Controls.Add(this.comboBoxTank);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.CancelBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormFuelArrivalConfig";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormFuelArrivalConfig_FormClosing);
            this.Shown += new System.EventHandler(this.FormFuelArrivalConfig_Shown);
            this.groupBoxTTN.ResumeLayout(false);
            this.groupBoxTTN.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.gbMetreStick.ResumeLayout(false);
            this.gbMetreStick.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
