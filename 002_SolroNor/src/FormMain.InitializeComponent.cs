/*
 * Builds the main window's menus, toolbar, ribbon and controller grid; many ribbon buttons reuse
 * the menu items' click handlers.
 */
using System.Windows.Forms;
using SolroNor.Source.Utils2.Communicator;

namespace SolroNor
{
    public partial class FormMain : Form, IProgress
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridViewStateControllerAuto = new System.Windows.Forms.DataGridView();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MenuMain = new System.Windows.Forms.MenuStrip();
            this.FileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemAddController = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiParameters = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemDeleteController = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.miWriteControllerConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemReadControllerData = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiAboutController = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiReadBeginInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiChangeAddressController = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.ExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.orgsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiUsers = new System.Windows.Forms.ToolStripMenuItem();
            this.carsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.GroupsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tankGroupstoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tanksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.видыТопливаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFuel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLinkSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.отчетыToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiViewLastFilling = new System.Windows.Forms.ToolStripMenuItem();
            this.поступлениеТопливаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiViewFuelArrival = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiViewFuelArrivalController = new System.Windows.Forms.ToolStripMenuItem();
            this.отчетПоПоступлениюТопливаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuReportPouringsContr = new System.Windows.Forms.ToolStripMenuItem();
            this.журналыToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiReleaseLevelMeters = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemPreviewListActionUsers_Admin = new System.Windows.Forms.ToolStripMenuItem();
            this.JournalAllMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewGsmLog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmihatchOpenings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.отпускГСМToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.отпускГСМПоКонтроллерамбезГруппировкиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiReleaseUsers = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiReleaseMass = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiReleaseController = new System.Windows.Forms.ToolStripMenuItem();
            this.отпускГСМПоТСToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.суммарныйОтпускToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiReleaseControllerSum = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiReleaseUsersSum = new System.Windows.Forms.ToolStripMenuItem();
            this.tstsmiReleaseCarsSum = new System.Windows.Forms.ToolStripMenuItem();
            this.суммарныйОтпускГСМПоОрганизациямToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.tsTransactions = new System.Windows.Forms.ToolStripMenuItem();
            this.tsPrices = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.exportByUserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportByCarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportByOrgToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAccountTransaction = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSumByOrg = new System.Windows.Forms.ToolStripMenuItem();
            this.настройкаАвтоматическогоОтчетаXMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.уровнемерыToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.показанияУровнемеровToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.GraphicsLevelMetersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.сихронизацияЗаправокИПоказанийУровнемеровToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiUpdateFirmware = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemInstallConfigurationController = new System.Windows.Forms.ToolStripMenuItem();
            this.настройкиКотроллераToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ImportSettingsControllerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExportSettingControllerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ResetSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemQualityInterface = new System.Windows.Forms.ToolStripMenuItem();
            this.testToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.StatusStripMain = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelUpdate1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonAddController = new System.Windows.Forms.ToolStripButton();
            this.tsbProperties = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDeleteController = new System.Windows.Forms.ToolStripButton();
            this.updateControllerList = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnWriteConfig = new System.Windows.Forms.ToolStripButton();
            this.tsbtnRead = new System.Windows.Forms.ToolStripButton();
            this.tsbtnReadUpdate = new System.Windows.Forms.ToolStripButton();
            this.tsddbReadAuto = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.tsbUsers = new System.Windows.Forms.ToolStripButton();
            this.tsbCars = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonTanks = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonUserLimit = new System.Windows.Forms.ToolStripButton();
            this.tsbtnViewFillng = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFuelArrival = new System.Windows.Forms.ToolStripButton();
            this.tlsBntReadLevelMeters = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSummator = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFill = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAutoReport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCheckDb = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCheckController = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonChangeLimit = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonTime = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonLogon = new System.Windows.Forms.ToolStripButton();
            this.contextMenuStripDataGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemReadData = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemWriteData = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemJournalData = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemJournalGSM = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemInfoController = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemControllerDeleteContextMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.bindingSourceController = new System.Windows.Forms.BindingSource(this.components);
            this.pictureBoxzenlator = new System.Windows.Forms.PictureBox();
            this.ribbon1 = new System.Windows.Forms.Ribbon();
            this.ribbonOrbMenuItem1 = new System.Windows.Forms.RibbonOrbMenuItem();
            this.ribbonTab1 = new System.Windows.Forms.RibbonTab();
            this.ribbonPanel3 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton1 = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel4 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton3 = new System.Windows.Forms.RibbonButton();
            this.ribbonTab2 = new System.Windows.Forms.RibbonTab();
            this.ribbonPanel1 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton2 = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel5 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton4 = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel6 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton5 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton6 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton7 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton20 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton24 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton28 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton29 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton65 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton67 = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel11 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton23 = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel10 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton21 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton22 = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel12 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton26 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton27 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton66 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton70 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton75 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton72 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton76 = new System.Windows.Forms.RibbonButton();
            this.ribbonTab3 = new System.Windows.Forms.RibbonTab();
            this.ribbonPanel7 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton8 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton9 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton10 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton11 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton19 = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel8 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton12 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton13 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton14 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton15 = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel9 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton17 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton18 = new System.Windows.Forms.RibbonButton();
            this.ribbonTab4 = new System.Windows.Forms.RibbonTab();
            this.ribbonPanel13 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton30 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton31 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton32 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton33 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton73 = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel14 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton34 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton35 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton36 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton37 = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel15 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton38 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton64 = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel16 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton39 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton40 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton41 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton42 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton43 = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel17 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton44 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton45 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton46 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton47 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton48 = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel18 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton49 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton50 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton57 = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel19 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton51 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton54 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton52 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton53 = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel20 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton55 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton56 = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel21 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton71 = new System.Windows.Forms.RibbonButton();
            this.ribbonTab5 = new System.Windows.Forms.RibbonTab();
            this.ribbonPanel22 = new System.Windows.Forms.RibbonPanel();
            this.ribbonLabel1 = new System.Windows.Forms.RibbonLabel();
            this.ribbonPanel23 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton74 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton63 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton62 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton60 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton61 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton59 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton58 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton25 = new System.Windows.Forms.RibbonButton();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemCommunicationExistController = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemCommunicationNewController = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemShowControllersInTank = new System.Windows.Forms.ToolStripMenuItem();
            this.ribbonButton16 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton68 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton69 = new System.Windows.Forms.RibbonButton();
            this.buttonChangeUser = new System.Windows.Forms.Button();
            this.exListBox1 = new SolroNor.Controls.ListBox.exListBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewStateControllerAuto)).BeginInit();
            this.MenuMain.SuspendLayout();
            this.StatusStripMain.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.contextMenuStripDataGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceController)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxzenlator)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridViewStateControllerAuto
            // 
            this.dataGridViewStateControllerAuto.AllowUserToAddRows = false;
            this.dataGridViewStateControllerAuto.AllowUserToDeleteRows = false;
            this.dataGridViewStateControllerAuto.AllowUserToResizeColumns = false;
            this.dataGridViewStateControllerAuto.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            this.dataGridViewStateControllerAuto.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewStateControllerAuto.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewStateControllerAuto.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewStateControllerAuto.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewStateControllerAuto.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewStateControllerAuto.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column3,
            this.Column2,
            this.Column1});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewStateControllerAuto.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.dataGridViewStateControllerAuto, "dataGridViewStateControllerAuto");
            this.dataGridViewStateControllerAuto.MultiSelect = false;
            this.dataGridViewStateControllerAuto.Name = "dataGridViewStateControllerAuto";
            this.dataGridViewStateControllerAuto.ReadOnly = true;
            this.dataGridViewStateControllerAuto.RowHeadersVisible = false;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewStateControllerAuto.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewStateControllerAuto.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // Column3
            // 
            this.Column3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            this.Column3.DefaultCellStyle = dataGridViewCellStyle5;
            this.Column3.FillWeight = 40F;
            resources.ApplyResources(this.Column3, "Column3");
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            this.Column2.DefaultCellStyle = dataGridViewCellStyle6;
            this.Column2.FillWeight = 50F;
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column1.DefaultCellStyle = dataGridViewCellStyle7;
            this.Column1.FillWeight = 10F;
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // MenuMain
            // 
            this.MenuMain.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.MenuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FileToolStripMenuItem,
            this.ConfigToolStripMenuItem,
            this.отчетыToolStripMenuItem,
            this.toolStripMenuItem4,
            this.HelpToolStripMenuItem});
            resources.ApplyResources(this.MenuMain, "MenuMain");
            this.MenuMain.Name = "MenuMain";
            // 
            // FileToolStripMenuItem
            // 
            this.FileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemAddController,
            this.tsmiParameters,
            this.ToolStripMenuItemDeleteController,
            this.toolStripSeparator6,
            this.miWriteControllerConfig,
            this.ToolStripMenuItemReadControllerData,
            this.toolStripMenuItem3,
            this.toolStripMenuItem1,
            this.tsmiAboutController,
            this.tsmiReadBeginInfo,
            this.tsmiChangeAddressController,
            this.toolStripSeparator5,
            this.ExitToolStripMenuItem});
            this.FileToolStripMenuItem.Name = "FileToolStripMenuItem";
            resources.ApplyResources(this.FileToolStripMenuItem, "FileToolStripMenuItem");
            // 
            // ToolStripMenuItemAddController
            // 
            resources.ApplyResources(this.ToolStripMenuItemAddController, "ToolStripMenuItemAddController");
            this.ToolStripMenuItemAddController.Name = "ToolStripMenuItemAddController";
            this.ToolStripMenuItemAddController.Click += new System.EventHandler(this.ToolStripMenuItemAddController_Click);
            // 
            // tsmiParameters
            // 
            this.tsmiParameters.Name = "tsmiParameters";
            resources.ApplyResources(this.tsmiParameters, "tsmiParameters");
            this.tsmiParameters.Click += new System.EventHandler(this.tsmiParameters_Click);
            // 
            // ToolStripMenuItemDeleteController
            // 
            resources.ApplyResources(this.ToolStripMenuItemDeleteController, "ToolStripMenuItemDeleteController");
            this.ToolStripMenuItemDeleteController.Name = "ToolStripMenuItemDeleteController";
            this.ToolStripMenuItemDeleteController.Click += new System.EventHandler(this.ToolStripMenuItemDeleteController_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // miWriteControllerConfig
            // 
            resources.ApplyResources(this.miWriteControllerConfig, "miWriteControllerConfig");
            this.miWriteControllerConfig.Name = "miWriteControllerConfig";
            this.miWriteControllerConfig.Click += new System.EventHandler(this.tsbtnWriteConfig_Click);
            // 
            // ToolStripMenuItemReadControllerData
            // 
            this.ToolStripMenuItemReadControllerData.Name = "ToolStripMenuItemReadControllerData";
            resources.ApplyResources(this.ToolStripMenuItemReadControllerData, "ToolStripMenuItemReadControllerData");
            this.ToolStripMenuItemReadControllerData.Click += new System.EventHandler(this.tsbtnRead_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            this.toolStripMenuItem3.Click += new System.EventHandler(this.toolStripMenuItem3_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // tsmiAboutController
            // 
            resources.ApplyResources(this.tsmiAboutController, "tsmiAboutController");
            this.tsmiAboutController.Name = "tsmiAboutController";
            this.tsmiAboutController.Click += new System.EventHandler(this.tsmiAboutController_Click);
            // 
            // tsmiReadBeginInfo
            // 
            resources.ApplyResources(this.tsmiReadBeginInfo, "tsmiReadBeginInfo");
            this.tsmiReadBeginInfo.Name = "tsmiReadBeginInfo";
            this.tsmiReadBeginInfo.Click += new System.EventHandler(this.tsmiReadBeginInfo_Click);
            // 
            // tsmiChangeAddressController
            // 
            resources.ApplyResources(this.tsmiChangeAddressController, "tsmiChangeAddressController");
            this.tsmiChangeAddressController.Name = "tsmiChangeAddressController";
            this.tsmiChangeAddressController.Click += new System.EventHandler(this.tsmiChangeAddressController_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // ExitToolStripMenuItem
            // 
            this.ExitToolStripMenuItem.Name = "ExitToolStripMenuItem";
            resources.ApplyResources(this.ExitToolStripMenuItem, "ExitToolStripMenuItem");
            this.ExitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolStripMenuItem_Click);
            // 
            // ConfigToolStripMenuItem
            // 
            this.ConfigToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.orgsToolStripMenuItem,
            this.tsmiUsers,
            this.carsToolStripMenuItem,
            this.GroupsToolStripMenuItem,
            this.tankGroupstoolStripMenuItem,
            this.tanksToolStripMenuItem,
            this.видыТопливаToolStripMenuItem,
            this.tsmiFuel,
            this.toolStripSeparator4,
            this.tsmConfig,
            this.tsmiLinkSettings});
            this.ConfigToolStripMenuItem.Name = "ConfigToolStripMenuItem";
            resources.ApplyResources(this.ConfigToolStripMenuItem, "ConfigToolStripMenuItem");
            // 
            // orgsToolStripMenuItem
            // 
            this.orgsToolStripMenuItem.Name = "orgsToolStripMenuItem";
            resources.ApplyResources(this.orgsToolStripMenuItem, "orgsToolStripMenuItem");
            this.orgsToolStripMenuItem.Click += new System.EventHandler(this.orgsToolStripMenuItem_Click);
            // 
            // tsmiUsers
            // 
            this.tsmiUsers.Name = "tsmiUsers";
            resources.ApplyResources(this.tsmiUsers, "tsmiUsers");
            this.tsmiUsers.Click += new System.EventHandler(this.tsmiUsers_Click);
            // 
            // carsToolStripMenuItem
            // 
            this.carsToolStripMenuItem.Name = "carsToolStripMenuItem";
            resources.ApplyResources(this.carsToolStripMenuItem, "carsToolStripMenuItem");
            this.carsToolStripMenuItem.Click += new System.EventHandler(this.carsToolStripMenuItem_Click);
            // 
            // GroupsToolStripMenuItem
            // 
            this.GroupsToolStripMenuItem.Name = "GroupsToolStripMenuItem";
            resources.ApplyResources(this.GroupsToolStripMenuItem, "GroupsToolStripMenuItem");
            this.GroupsToolStripMenuItem.Click += new System.EventHandler(this.GroupsToolStripMenuItem_Click);
            // 
            // tankGroupstoolStripMenuItem
            // 
            this.tankGroupstoolStripMenuItem.Name = "tankGroupstoolStripMenuItem";
            resources.ApplyResources(this.tankGroupstoolStripMenuItem, "tankGroupstoolStripMenuItem");
            this.tankGroupstoolStripMenuItem.Click += new System.EventHandler(this.tankGroupstoolStripMenuItem_Click);
            // 
            // tanksToolStripMenuItem
            // 
            this.tanksToolStripMenuItem.Name = "tanksToolStripMenuItem";
            resources.ApplyResources(this.tanksToolStripMenuItem, "tanksToolStripMenuItem");
            this.tanksToolStripMenuItem.Click += new System.EventHandler(this.tanksToolStripMenuItem_Click);
            // 
            // видыТопливаToolStripMenuItem
            // 
            this.видыТопливаToolStripMenuItem.Name = "видыТопливаToolStripMenuItem";
            resources.ApplyResources(this.видыТопливаToolStripMenuItem, "видыТопливаToolStripMenuItem");
            this.видыТопливаToolStripMenuItem.Click += new System.EventHandler(this.видыТопливаToolStripMenuItem_Click);
            // 
            // tsmiFuel
            // 
            this.tsmiFuel.Name = "tsmiFuel";
            resources.ApplyResources(this.tsmiFuel, "tsmiFuel");
            this.tsmiFuel.Click += new System.EventHandler(this.tsmiFuel_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // tsmConfig
            // 
            this.tsmConfig.Name = "tsmConfig";
            resources.ApplyResources(this.tsmConfig, "tsmConfig");
            this.tsmConfig.Click += new System.EventHandler(this.tsmConfig_Click);
            // 
            // tsmiLinkSettings
            // 
            this.tsmiLinkSettings.Name = "tsmiLinkSettings";
            resources.ApplyResources(this.tsmiLinkSettings, "tsmiLinkSettings");
            this.tsmiLinkSettings.Click += new System.EventHandler(this.tsmiLinkSettings_Click);
            // 
            // отчетыToolStripMenuItem
            // 
            this.отчетыToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiViewLastFilling,
            this.поступлениеТопливаToolStripMenuItem,
            this.журналыToolStripMenuItem,
            this.toolStripSeparator11,
            this.отпускГСМToolStripMenuItem,
            this.суммарныйОтпускToolStripMenuItem,
            this.toolStripSeparator10,
            this.tsTransactions,
            this.tsPrices,
            this.toolStripSeparator9,
            this.toolStripMenuItem2,
            this.настройкаАвтоматическогоОтчетаXMLToolStripMenuItem,
            this.toolStripSeparator12,
            this.уровнемерыToolStripMenuItem});
            this.отчетыToolStripMenuItem.Name = "отчетыToolStripMenuItem";
            resources.ApplyResources(this.отчетыToolStripMenuItem, "отчетыToolStripMenuItem");
            // 
            // tsmiViewLastFilling
            // 
            this.tsmiViewLastFilling.Name = "tsmiViewLastFilling";
            resources.ApplyResources(this.tsmiViewLastFilling, "tsmiViewLastFilling");
            this.tsmiViewLastFilling.Click += new System.EventHandler(this.tsmiViewLastFilling_Click);
            // 
            // поступлениеТопливаToolStripMenuItem
            // 
            this.поступлениеТопливаToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiViewFuelArrival,
            this.tsmiViewFuelArrivalController,
            this.отчетПоПоступлениюТопливаToolStripMenuItem,
            this.MenuReportPouringsContr});
            this.поступлениеТопливаToolStripMenuItem.Name = "поступлениеТопливаToolStripMenuItem";
            resources.ApplyResources(this.поступлениеТопливаToolStripMenuItem, "поступлениеТопливаToolStripMenuItem");
            // 
            // tsmiViewFuelArrival
            // 
            this.tsmiViewFuelArrival.Name = "tsmiViewFuelArrival";
            resources.ApplyResources(this.tsmiViewFuelArrival, "tsmiViewFuelArrival");
            this.tsmiViewFuelArrival.Click += new System.EventHandler(this.tsmiViewFuelArrival_Click);
            // 
            // tsmiViewFuelArrivalController
            // 
            this.tsmiViewFuelArrivalController.Name = "tsmiViewFuelArrivalController";
            resources.ApplyResources(this.tsmiViewFuelArrivalController, "tsmiViewFuelArrivalController");
            this.tsmiViewFuelArrivalController.Click += new System.EventHandler(this.tsmiViewFuelArrivalController_Click);
            // 
            // отчетПоПоступлениюТопливаToolStripMenuItem
            // 
            this.отчетПоПоступлениюТопливаToolStripMenuItem.Name = "отчетПоПоступлениюТопливаToolStripMenuItem";
            resources.ApplyResources(this.отчетПоПоступлениюТопливаToolStripMenuItem, "отчетПоПоступлениюТопливаToolStripMenuItem");
            this.отчетПоПоступлениюТопливаToolStripMenuItem.Click += new System.EventHandler(this.отчетПоПоступлениюТопливаToolStripMenuItem_Click_1);
            // 
            // MenuReportPouringsContr
            // 
            this.MenuReportPouringsContr.Name = "MenuReportPouringsContr";
            resources.ApplyResources(this.MenuReportPouringsContr, "MenuReportPouringsContr");
            this.MenuReportPouringsContr.Click += new System.EventHandler(this.MenuReportPouringsContr_Click);
            // 
            // журналыToolStripMenuItem
            // 
            this.журналыToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiReleaseLevelMeters,
            this.MenuItemPreviewListActionUsers_Admin,
            this.JournalAllMessageToolStripMenuItem,
            this.viewGsmLog,
            this.tsmihatchOpenings});
            this.журналыToolStripMenuItem.Name = "журналыToolStripMenuItem";
            resources.ApplyResources(this.журналыToolStripMenuItem, "журналыToolStripMenuItem");
            // 
            // tsmiReleaseLevelMeters
            // 
            this.tsmiReleaseLevelMeters.Name = "tsmiReleaseLevelMeters";
            resources.ApplyResources(this.tsmiReleaseLevelMeters, "tsmiReleaseLevelMeters");
            this.tsmiReleaseLevelMeters.Click += new System.EventHandler(this.tsmiReleaseLevelMeters_Click);
            // 
            // MenuItemPreviewListActionUsers_Admin
            // 
            this.MenuItemPreviewListActionUsers_Admin.Name = "MenuItemPreviewListActionUsers_Admin";
            resources.ApplyResources(this.MenuItemPreviewListActionUsers_Admin, "MenuItemPreviewListActionUsers_Admin");
            this.MenuItemPreviewListActionUsers_Admin.Click += new System.EventHandler(this.MenuItemPreviewListActionUsers_Admin_Click);
            // 
            // JournalAllMessageToolStripMenuItem
            // 
            this.JournalAllMessageToolStripMenuItem.Name = "JournalAllMessageToolStripMenuItem";
            resources.ApplyResources(this.JournalAllMessageToolStripMenuItem, "JournalAllMessageToolStripMenuItem");
            this.JournalAllMessageToolStripMenuItem.Click += new System.EventHandler(this.JournalAllMessageToolStripMenuItem_Click);
            // 
            // viewGsmLog
            // 
            this.viewGsmLog.Name = "viewGsmLog";
            resources.ApplyResources(this.viewGsmLog, "viewGsmLog");
            this.viewGsmLog.Click += new System.EventHandler(this.viewGsmLog_Click_new);
            // 
            // tsmihatchOpenings
            // 
            this.tsmihatchOpenings.Name = "tsmihatchOpenings";
            resources.ApplyResources(this.tsmihatchOpenings, "tsmihatchOpenings");
            this.tsmihatchOpenings.Click += new System.EventHandler(this.tsmihatchOpenings_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            // 
            // отпускГСМToolStripMenuItem
            // 
            this.отпускГСМToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.отпускГСМПоКонтроллерамбезГруппировкиToolStripMenuItem,
            this.tsmiReleaseUsers,
            this.tsmiReleaseMass,
            this.tsmiReleaseController,
            this.отпускГСМПоТСToolStripMenuItem});
            this.отпускГСМToolStripMenuItem.Name = "отпускГСМToolStripMenuItem";
            resources.ApplyResources(this.отпускГСМToolStripMenuItem, "отпускГСМToolStripMenuItem");
            // 
            // отпускГСМПоКонтроллерамбезГруппировкиToolStripMenuItem
            // 
            this.отпускГСМПоКонтроллерамбезГруппировкиToolStripMenuItem.Name = "отпускГСМПоКонтроллерамбезГруппировкиToolStripMenuItem";
            resources.ApplyResources(this.отпускГСМПоКонтроллерамбезГруппировкиToolStripMenuItem, "отпускГСМПоКонтроллерамбезГруппировкиToolStripMenuItem");
            this.отпускГСМПоКонтроллерамбезГруппировкиToolStripMenuItem.Click += new System.EventHandler(this.отпускГСМПоКонтроллерамбезГруппировкиToolStripMenuItem_Click);
            // 
            // tsmiReleaseUsers
            // 
            this.tsmiReleaseUsers.Name = "tsmiReleaseUsers";
            resources.ApplyResources(this.tsmiReleaseUsers, "tsmiReleaseUsers");
            this.tsmiReleaseUsers.Click += new System.EventHandler(this.tsmiReleaseUsers_Click);
            // 
            // tsmiReleaseMass
            // 
            this.tsmiReleaseMass.Name = "tsmiReleaseMass";
            resources.ApplyResources(this.tsmiReleaseMass, "tsmiReleaseMass");
            this.tsmiReleaseMass.Click += new System.EventHandler(this.tsmiReleaseMass_Click);
            // 
            // tsmiReleaseController
            // 
            this.tsmiReleaseController.Name = "tsmiReleaseController";
            resources.ApplyResources(this.tsmiReleaseController, "tsmiReleaseController");
            this.tsmiReleaseController.Click += new System.EventHandler(this.tsmiRelaseController_Click);
            // 
            // отпускГСМПоТСToolStripMenuItem
            // 
            this.отпускГСМПоТСToolStripMenuItem.Name = "отпускГСМПоТСToolStripMenuItem";
            resources.ApplyResources(this.отпускГСМПоТСToolStripMenuItem, "отпускГСМПоТСToolStripMenuItem");
            this.отпускГСМПоТСToolStripMenuItem.Click += new System.EventHandler(this.отпускГСМПоТСToolStripMenuItem_Click);
            // 
            // суммарныйОтпускToolStripMenuItem
            // 
            this.суммарныйОтпускToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiReleaseControllerSum,
            this.tsmiReleaseUsersSum,
            this.tstsmiReleaseCarsSum,
            this.суммарныйОтпускГСМПоОрганизациямToolStripMenuItem});
            this.суммарныйОтпускToolStripMenuItem.Name = "суммарныйОтпускToolStripMenuItem";
            resources.ApplyResources(this.суммарныйОтпускToolStripMenuItem, "суммарныйОтпускToolStripMenuItem");
            // 
            // tsmiReleaseControllerSum
            // 
            this.tsmiReleaseControllerSum.Name = "tsmiReleaseControllerSum";
            resources.ApplyResources(this.tsmiReleaseControllerSum, "tsmiReleaseControllerSum");
            this.tsmiReleaseControllerSum.Click += new System.EventHandler(this.tsmiReleaseControllerSum_Click);
            // 
            // tsmiReleaseUsersSum
            // 
            this.tsmiReleaseUsersSum.Name = "tsmiReleaseUsersSum";
            resources.ApplyResources(this.tsmiReleaseUsersSum, "tsmiReleaseUsersSum");
            this.tsmiReleaseUsersSum.Click += new System.EventHandler(this.tsmiReleaseUsersSum_Click);
            // 
            // tstsmiReleaseCarsSum
            // 
            this.tstsmiReleaseCarsSum.Name = "tstsmiReleaseCarsSum";
            resources.ApplyResources(this.tstsmiReleaseCarsSum, "tstsmiReleaseCarsSum");
            this.tstsmiReleaseCarsSum.Click += new System.EventHandler(this.tstsmiReleaseCarsSum_Click);
            // 
            // суммарныйОтпускГСМПоОрганизациямToolStripMenuItem
            // 
            this.суммарныйОтпускГСМПоОрганизациямToolStripMenuItem.Name = "суммарныйОтпускГСМПоОрганизациямToolStripMenuItem";
            resources.ApplyResources(this.суммарныйОтпускГСМПоОрганизациямToolStripMenuItem, "суммарныйОтпускГСМПоОрганизациямToolStripMenuItem");
            this.суммарныйОтпускГСМПоОрганизациямToolStripMenuItem.Click += new System.EventHandler(this.суммарныйОтпускГСМПоОрганизациямToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            // 
            // tsTransactions
            // 
            this.tsTransactions.Name = "tsTransactions";
            resources.ApplyResources(this.tsTransactions, "tsTransactions");
            this.tsTransactions.Click += new System.EventHandler(this.tsTransactions_Click);
            // 
            // tsPrices
            // 
            this.tsPrices.Name = "tsPrices";
            resources.ApplyResources(this.tsPrices, "tsPrices");
            this.tsPrices.Click += new System.EventHandler(this.tsPrices_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportByUserToolStripMenuItem,
            this.exportByCarToolStripMenuItem,
            this.exportByOrgToolStripMenuItem,
            this.tsmiAccountTransaction,
            this.tsmiSumByOrg});
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // exportByUserToolStripMenuItem
            // 
            this.exportByUserToolStripMenuItem.Name = "exportByUserToolStripMenuItem";
            resources.ApplyResources(this.exportByUserToolStripMenuItem, "exportByUserToolStripMenuItem");
            this.exportByUserToolStripMenuItem.Click += new System.EventHandler(this.exportByUserToolStripMenuItem_Click);
            // 
            // exportByCarToolStripMenuItem
            // 
            this.exportByCarToolStripMenuItem.Name = "exportByCarToolStripMenuItem";
            resources.ApplyResources(this.exportByCarToolStripMenuItem, "exportByCarToolStripMenuItem");
            this.exportByCarToolStripMenuItem.Click += new System.EventHandler(this.exportByCarToolStripMenuItem_Click);
            // 
            // exportByOrgToolStripMenuItem
            // 
            this.exportByOrgToolStripMenuItem.Name = "exportByOrgToolStripMenuItem";
            resources.ApplyResources(this.exportByOrgToolStripMenuItem, "exportByOrgToolStripMenuItem");
            this.exportByOrgToolStripMenuItem.Click += new System.EventHandler(this.exportByOrgToolStripMenuItem_Click);
            // 
            // tsmiAccountTransaction
            // 
            this.tsmiAccountTransaction.Name = "tsmiAccountTransaction";
            resources.ApplyResources(this.tsmiAccountTransaction, "tsmiAccountTransaction");
            this.tsmiAccountTransaction.Click += new System.EventHandler(this.tsmiAccountTransaction_Click);
            // 
            // tsmiSumByOrg
            // 
            this.tsmiSumByOrg.Name = "tsmiSumByOrg";
            resources.ApplyResources(this.tsmiSumByOrg, "tsmiSumByOrg");
            this.tsmiSumByOrg.Click += new System.EventHandler(this.tsmiSumByOrg_Click);
            // 
            // настройкаАвтоматическогоОтчетаXMLToolStripMenuItem
            // 
            this.настройкаАвтоматическогоОтчетаXMLToolStripMenuItem.Name = "настройкаАвтоматическогоОтчетаXMLToolStripMenuItem";
            resources.ApplyResources(this.настройкаАвтоматическогоОтчетаXMLToolStripMenuItem, "настройкаАвтоматическогоОтчетаXMLToolStripMenuItem");
            this.настройкаАвтоматическогоОтчетаXMLToolStripMenuItem.Click += new System.EventHandler(this.настройкаАвтоматическогоОтчетаXMLToolStripMenuItem_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
            // 
            // уровнемерыToolStripMenuItem
            // 
            this.уровнемерыToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.показанияУровнемеровToolStripMenuItem,
            this.GraphicsLevelMetersToolStripMenuItem,
            this.сихронизацияЗаправокИПоказанийУровнемеровToolStripMenuItem});
            this.уровнемерыToolStripMenuItem.Name = "уровнемерыToolStripMenuItem";
            resources.ApplyResources(this.уровнемерыToolStripMenuItem, "уровнемерыToolStripMenuItem");
            // 
            // показанияУровнемеровToolStripMenuItem
            // 
            this.показанияУровнемеровToolStripMenuItem.Name = "показанияУровнемеровToolStripMenuItem";
            resources.ApplyResources(this.показанияУровнемеровToolStripMenuItem, "показанияУровнемеровToolStripMenuItem");
            this.показанияУровнемеровToolStripMenuItem.Click += new System.EventHandler(this.показанияУровнемеровToolStripMenuItem_Click);
            // 
            // GraphicsLevelMetersToolStripMenuItem
            // 
            this.GraphicsLevelMetersToolStripMenuItem.Name = "GraphicsLevelMetersToolStripMenuItem";
            resources.ApplyResources(this.GraphicsLevelMetersToolStripMenuItem, "GraphicsLevelMetersToolStripMenuItem");
            this.GraphicsLevelMetersToolStripMenuItem.Click += new System.EventHandler(this.GraphicsLevelMetersToolStripMenuItemEventClick);
            // 
            // сихронизацияЗаправокИПоказанийУровнемеровToolStripMenuItem
            // 
            this.сихронизацияЗаправокИПоказанийУровнемеровToolStripMenuItem.Name = "сихронизацияЗаправокИПоказанийУровнемеровToolStripMenuItem";
            resources.ApplyResources(this.сихронизацияЗаправокИПоказанийУровнемеровToolStripMenuItem, "сихронизацияЗаправокИПоказанийУровнемеровToolStripMenuItem");
            this.сихронизацияЗаправокИПоказанийУровнемеровToolStripMenuItem.Click += new System.EventHandler(this.сихронизацияЗаправокИПоказанийУровнемеровToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiUpdateFirmware,
            this.ToolStripMenuItemInstallConfigurationController,
            this.настройкиКотроллераToolStripMenuItem,
            this.ResetSettingsToolStripMenuItem,
            this.ToolStripMenuItemQualityInterface,
            this.testToolStripMenuItem});
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            // 
            // tsmiUpdateFirmware
            // 
            this.tsmiUpdateFirmware.Name = "tsmiUpdateFirmware";
            resources.ApplyResources(this.tsmiUpdateFirmware, "tsmiUpdateFirmware");
            this.tsmiUpdateFirmware.Click += new System.EventHandler(this.tsmiUpdateFirmware_Click);
            // 
            // ToolStripMenuItemInstallConfigurationController
            // 
            this.ToolStripMenuItemInstallConfigurationController.Name = "ToolStripMenuItemInstallConfigurationController";
            resources.ApplyResources(this.ToolStripMenuItemInstallConfigurationController, "ToolStripMenuItemInstallConfigurationController");
            this.ToolStripMenuItemInstallConfigurationController.Click += new System.EventHandler(this.ToolStripMenuItemInstallConfigurationControllerEventClick);
            // 
            // настройкиКотроллераToolStripMenuItem
            // 
            this.настройкиКотроллераToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ImportSettingsControllerToolStripMenuItem,
            this.ExportSettingControllerToolStripMenuItem});
            this.настройкиКотроллераToolStripMenuItem.Name = "настройкиКотроллераToolStripMenuItem";
            resources.ApplyResources(this.настройкиКотроллераToolStripMenuItem, "настройкиКотроллераToolStripMenuItem");
            // 
            // ImportSettingsControllerToolStripMenuItem
            // 
            this.ImportSettingsControllerToolStripMenuItem.Name = "ImportSettingsControllerToolStripMenuItem";
            resources.ApplyResources(this.ImportSettingsControllerToolStripMenuItem, "ImportSettingsControllerToolStripMenuItem");
            this.ImportSettingsControllerToolStripMenuItem.Click += new System.EventHandler(this.ImportSettingsControllerToolStripMenuItem_Click);
            // 
            // ExportSettingControllerToolStripMenuItem
            // 
            this.ExportSettingControllerToolStripMenuItem.Name = "ExportSettingControllerToolStripMenuItem";
            resources.ApplyResources(this.ExportSettingControllerToolStripMenuItem, "ExportSettingControllerToolStripMenuItem");
            this.ExportSettingControllerToolStripMenuItem.Click += new System.EventHandler(this.ExportSettingControllerToolStripMenuItem_Click);
            // 
            // ResetSettingsToolStripMenuItem
            // 
            this.ResetSettingsToolStripMenuItem.Name = "ResetSettingsToolStripMenuItem";
            resources.ApplyResources(this.ResetSettingsToolStripMenuItem, "ResetSettingsToolStripMenuItem");
            this.ResetSettingsToolStripMenuItem.Click += new System.EventHandler(this.ResetSettingsStripMenuItemEventClick);
            // 
            // ToolStripMenuItemQualityInterface
            // 
            this.ToolStripMenuItemQualityInterface.Name = "ToolStripMenuItemQualityInterface";
            resources.ApplyResources(this.ToolStripMenuItemQualityInterface, "ToolStripMenuItemQualityInterface");
            this.ToolStripMenuItemQualityInterface.Click += new System.EventHandler(this.ToolStripMenuItemQualityInterface_Click);
            // 
            // testToolStripMenuItem
            // 
            this.testToolStripMenuItem.Name = "testToolStripMenuItem";
            resources.ApplyResources(this.testToolStripMenuItem, "testToolStripMenuItem");
            this.testToolStripMenuItem.Click += new System.EventHandler(this.testToolStripMenuItem_Click);
            // 
            // HelpToolStripMenuItem
            // 
            this.HelpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AboutToolStripMenuItem});
            this.HelpToolStripMenuItem.Name = "HelpToolStripMenuItem";
            resources.ApplyResources(this.HelpToolStripMenuItem, "HelpToolStripMenuItem");
            // 
            // AboutToolStripMenuItem
            // 
            this.AboutToolStripMenuItem.Name = "AboutToolStripMenuItem";
            resources.ApplyResources(this.AboutToolStripMenuItem, "AboutToolStripMenuItem");
            this.AboutToolStripMenuItem.Click += new System.EventHandler(this.AboutToolStripMenuItem_Click);
            // 
            // StatusStripMain
            // 
            this.StatusStripMain.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.StatusStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelUpdate1});
            resources.ApplyResources(this.StatusStripMain, "StatusStripMain");
            this.StatusStripMain.Name = "StatusStripMain";
            // 
            // toolStripStatusLabelUpdate1
            // 
            this.toolStripStatusLabelUpdate1.BackColor = System.Drawing.Color.Lime;
            this.toolStripStatusLabelUpdate1.ForeColor = System.Drawing.Color.Black;
            this.toolStripStatusLabelUpdate1.Name = "toolStripStatusLabelUpdate1";
            resources.ApplyResources(this.toolStripStatusLabelUpdate1, "toolStripStatusLabelUpdate1");
            this.toolStripStatusLabelUpdate1.Click += new System.EventHandler(this.toolStripStatusLabelUpdate1_Click);
            // 
            // toolStripMain
            // 
            this.toolStripMain.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAddController,
            this.tsbProperties,
            this.toolStripButtonDeleteController,
            this.updateControllerList,
            this.toolStripSeparator2,
            this.tsbtnWriteConfig,
            this.tsbtnRead,
            this.tsbtnReadUpdate,
            this.tsddbReadAuto,
            this.toolStripSeparator3,
            this.toolStripButton3,
            this.tsbUsers,
            this.tsbCars,
            this.toolStripButtonTanks,
            this.toolStripSeparator7,
            this.toolStripButtonUserLimit,
            this.tsbtnViewFillng,
            this.toolStripButtonFuelArrival,
            this.tlsBntReadLevelMeters,
            this.toolStripButtonSummator,
            this.toolStripButtonFill,
            this.toolStripSeparator1,
            this.toolStripButton2,
            this.toolStripButtonAutoReport,
            this.toolStripButtonCheckDb,
            this.toolStripButton1,
            this.toolStripButtonCheckController,
            this.toolStripButtonChangeLimit,
            this.toolStripButtonTime,
            this.toolStripButtonLogon});
            resources.ApplyResources(this.toolStripMain, "toolStripMain");
            this.toolStripMain.Name = "toolStripMain";
            // 
            // toolStripButtonAddController
            // 
            this.toolStripButtonAddController.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonAddController, "toolStripButtonAddController");
            this.toolStripButtonAddController.Name = "toolStripButtonAddController";
            this.toolStripButtonAddController.Click += new System.EventHandler(this.toolStripButtonAddController_Click);
            // 
            // tsbProperties
            // 
            this.tsbProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbProperties, "tsbProperties");
            this.tsbProperties.Name = "tsbProperties";
            this.tsbProperties.Click += new System.EventHandler(this.tsbProperties_Click);
            // 
            // toolStripButtonDeleteController
            // 
            this.toolStripButtonDeleteController.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDeleteController, "toolStripButtonDeleteController");
            this.toolStripButtonDeleteController.Name = "toolStripButtonDeleteController";
            this.toolStripButtonDeleteController.Click += new System.EventHandler(this.toolStripButtonDeleteController_Click);
            // 
            // updateControllerList
            // 
            this.updateControllerList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.updateControllerList, "updateControllerList");
            this.updateControllerList.Name = "updateControllerList";
            this.updateControllerList.Click += new System.EventHandler(this.updateControllerList_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // tsbtnWriteConfig
            // 
            this.tsbtnWriteConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnWriteConfig, "tsbtnWriteConfig");
            this.tsbtnWriteConfig.Name = "tsbtnWriteConfig";
            this.tsbtnWriteConfig.Click += new System.EventHandler(this.tsbtnWriteConfig_Click);
            // 
            // tsbtnRead
            // 
            this.tsbtnRead.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnRead, "tsbtnRead");
            this.tsbtnRead.Name = "tsbtnRead";
            this.tsbtnRead.Click += new System.EventHandler(this.tsbtnRead_Click);
            // 
            // tsbtnReadUpdate
            // 
            this.tsbtnReadUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnReadUpdate, "tsbtnReadUpdate");
            this.tsbtnReadUpdate.Name = "tsbtnReadUpdate";
            this.tsbtnReadUpdate.Click += new System.EventHandler(this.tsbtnReadUpdate_Click);
            // 
            // tsddbReadAuto
            // 
            this.tsddbReadAuto.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsddbReadAuto, "tsddbReadAuto");
            this.tsddbReadAuto.Name = "tsddbReadAuto";
            this.tsddbReadAuto.Click += new System.EventHandler(this.tsddbReadAuto_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton3, "toolStripButton3");
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // tsbUsers
            // 
            this.tsbUsers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbUsers, "tsbUsers");
            this.tsbUsers.Name = "tsbUsers";
            this.tsbUsers.Click += new System.EventHandler(this.tsbUsers_Click);
            // 
            // tsbCars
            // 
            this.tsbCars.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbCars, "tsbCars");
            this.tsbCars.Name = "tsbCars";
            this.tsbCars.Click += new System.EventHandler(this.tsbCars_Click);
            // 
            // toolStripButtonTanks
            // 
            this.toolStripButtonTanks.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonTanks, "toolStripButtonTanks");
            this.toolStripButtonTanks.Name = "toolStripButtonTanks";
            this.toolStripButtonTanks.Click += new System.EventHandler(this.toolStripButtonTanks_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // toolStripButtonUserLimit
            // 
            this.toolStripButtonUserLimit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonUserLimit, "toolStripButtonUserLimit");
            this.toolStripButtonUserLimit.Name = "toolStripButtonUserLimit";
            this.toolStripButtonUserLimit.Click += new System.EventHandler(this.toolStripButtonUserLimit_Click);
            // 
            // tsbtnViewFillng
            // 
            this.tsbtnViewFillng.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnViewFillng, "tsbtnViewFillng");
            this.tsbtnViewFillng.Name = "tsbtnViewFillng";
            this.tsbtnViewFillng.Click += new System.EventHandler(this.tsBbtnPrintCheck_Click);
            // 
            // toolStripButtonFuelArrival
            // 
            this.toolStripButtonFuelArrival.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonFuelArrival, "toolStripButtonFuelArrival");
            this.toolStripButtonFuelArrival.Name = "toolStripButtonFuelArrival";
            this.toolStripButtonFuelArrival.Click += new System.EventHandler(this.toolStripButtonFuelArrival_Click);
            // 
            // tlsBntReadLevelMeters
            // 
            this.tlsBntReadLevelMeters.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tlsBntReadLevelMeters, "tlsBntReadLevelMeters");
            this.tlsBntReadLevelMeters.Name = "tlsBntReadLevelMeters";
            this.tlsBntReadLevelMeters.Click += new System.EventHandler(this.tlsBntReadLevelMeters_Click);
            // 
            // toolStripButtonSummator
            // 
            this.toolStripButtonSummator.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSummator, "toolStripButtonSummator");
            this.toolStripButtonSummator.Name = "toolStripButtonSummator";
            this.toolStripButtonSummator.Click += new System.EventHandler(this.toolStripButtonSummator_Click);
            // 
            // toolStripButtonFill
            // 
            this.toolStripButtonFill.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonFill, "toolStripButtonFill");
            this.toolStripButtonFill.Name = "toolStripButtonFill";
            this.toolStripButtonFill.Click += new System.EventHandler(this.toolStripButtonFill_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click_1);
            // 
            // toolStripButtonAutoReport
            // 
            this.toolStripButtonAutoReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonAutoReport, "toolStripButtonAutoReport");
            this.toolStripButtonAutoReport.Name = "toolStripButtonAutoReport";
            this.toolStripButtonAutoReport.Click += new System.EventHandler(this.toolStripButtonAutoReport_Click);
            // 
            // toolStripButtonCheckDb
            // 
            this.toolStripButtonCheckDb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCheckDb, "toolStripButtonCheckDb");
            this.toolStripButtonCheckDb.Name = "toolStripButtonCheckDb";
            this.toolStripButtonCheckDb.Click += new System.EventHandler(this.toolStripButtonCheckDb_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripButtonCheckController
            // 
            this.toolStripButtonCheckController.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCheckController, "toolStripButtonCheckController");
            this.toolStripButtonCheckController.Name = "toolStripButtonCheckController";
            this.toolStripButtonCheckController.Click += new System.EventHandler(this.toolStripButtonCheckController_Click);
            // 
            // toolStripButtonChangeLimit
            // 
            this.toolStripButtonChangeLimit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonChangeLimit, "toolStripButtonChangeLimit");
            this.toolStripButtonChangeLimit.Name = "toolStripButtonChangeLimit";
            this.toolStripButtonChangeLimit.Click += new System.EventHandler(this.toolStripButtonChangeLimit_Click);
            // 
            // toolStripButtonTime
            // 
            this.toolStripButtonTime.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonTime, "toolStripButtonTime");
            this.toolStripButtonTime.Name = "toolStripButtonTime";
            this.toolStripButtonTime.Click += new System.EventHandler(this.toolStripButtonTime_Click);
            // 
            // toolStripButtonLogon
            // 
            this.toolStripButtonLogon.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonLogon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonLogon, "toolStripButtonLogon");
            this.toolStripButtonLogon.Name = "toolStripButtonLogon";
            this.toolStripButtonLogon.Click += new System.EventHandler(this.toolStripButtonLogon_Click);
            // 
            // contextMenuStripDataGrid
            // 
            this.contextMenuStripDataGrid.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStripDataGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemReadData,
            this.ToolStripMenuItemWriteData,
            this.ToolStripMenuItemJournalData,
            this.ToolStripMenuItemJournalGSM,
            this.ToolStripMenuItemInfoController,
            this.ToolStripMenuItemControllerDeleteContextMenu});
            this.contextMenuStripDataGrid.Name = "contextMenuStripDataGrid";
            resources.ApplyResources(this.contextMenuStripDataGrid, "contextMenuStripDataGrid");
            // 
            // ToolStripMenuItemReadData
            // 
            this.ToolStripMenuItemReadData.Name = "ToolStripMenuItemReadData";
            resources.ApplyResources(this.ToolStripMenuItemReadData, "ToolStripMenuItemReadData");
            this.ToolStripMenuItemReadData.Click += new System.EventHandler(this.считатьДанныеToolStripMenuItem_Click);
            // 
            // ToolStripMenuItemWriteData
            // 
            this.ToolStripMenuItemWriteData.Name = "ToolStripMenuItemWriteData";
            resources.ApplyResources(this.ToolStripMenuItemWriteData, "ToolStripMenuItemWriteData");
            this.ToolStripMenuItemWriteData.Click += new System.EventHandler(this.записатьДанныеToolStripMenuItem_Click);
            // 
            // ToolStripMenuItemJournalData
            // 
            this.ToolStripMenuItemJournalData.Name = "ToolStripMenuItemJournalData";
            resources.ApplyResources(this.ToolStripMenuItemJournalData, "ToolStripMenuItemJournalData");
            this.ToolStripMenuItemJournalData.Click += new System.EventHandler(this.посмотретьЖурналСообщенийToolStripMenuItem_Click);
            // 
            // ToolStripMenuItemJournalGSM
            // 
            this.ToolStripMenuItemJournalGSM.Name = "ToolStripMenuItemJournalGSM";
            resources.ApplyResources(this.ToolStripMenuItemJournalGSM, "ToolStripMenuItemJournalGSM");
            this.ToolStripMenuItemJournalGSM.Click += new System.EventHandler(this.посмотретьЖурналGSMToolStripMenuItem_Click);
            // 
            // ToolStripMenuItemInfoController
            // 
            resources.ApplyResources(this.ToolStripMenuItemInfoController, "ToolStripMenuItemInfoController");
            this.ToolStripMenuItemInfoController.Name = "ToolStripMenuItemInfoController";
            this.ToolStripMenuItemInfoController.Click += new System.EventHandler(this.информацияОКонтроллереToolStripMenuItem_Click);
            // 
            // ToolStripMenuItemControllerDeleteContextMenu
            // 
            this.ToolStripMenuItemControllerDeleteContextMenu.Name = "ToolStripMenuItemControllerDeleteContextMenu";
            resources.ApplyResources(this.ToolStripMenuItemControllerDeleteContextMenu, "ToolStripMenuItemControllerDeleteContextMenu");
            this.ToolStripMenuItemControllerDeleteContextMenu.Click += new System.EventHandler(this.ToolStripMenuItemControllerDeleteContextMenu_Click);
            // 
            // pictureBoxzenlator
            // 
            resources.ApplyResources(this.pictureBoxzenlator, "pictureBoxzenlator");
            this.pictureBoxzenlator.Image = global::SolroNor.Properties.Resources.zenlator;
            this.pictureBoxzenlator.Name = "pictureBoxzenlator";
            this.pictureBoxzenlator.TabStop = false;
            this.pictureBoxzenlator.Click += new System.EventHandler(this.AboutToolStripMenuItem_Click);
            // 
            // ribbon1
            // 
            this.ribbon1.AllowDrop = true;
            resources.ApplyResources(this.ribbon1, "ribbon1");
            this.ribbon1.BackColor = System.Drawing.Color.Red;
            this.ribbon1.BorderMode = System.Windows.Forms.RibbonWindowMode.InsideWindow;
            this.ribbon1.CaptionBarVisible = false;
            this.ribbon1.CausesValidation = false;
            this.ribbon1.ForeColor = System.Drawing.Color.Blue;
            this.ribbon1.Minimized = false;
            this.ribbon1.Name = "ribbon1";
            this.ribbon1.OrbDropDown.BorderRoundness = 8;
            this.ribbon1.OrbDropDown.Location = ((System.Drawing.Point)(resources.GetObject("ribbon1.OrbDropDown.Location")));
            this.ribbon1.OrbDropDown.MenuItems.Add(this.ribbonOrbMenuItem1);
            this.ribbon1.OrbDropDown.Name = "";
            this.ribbon1.OrbDropDown.Size = ((System.Drawing.Size)(resources.GetObject("ribbon1.OrbDropDown.Size")));
            this.ribbon1.OrbDropDown.TabIndex = ((int)(resources.GetObject("ribbon1.OrbDropDown.TabIndex")));
            this.ribbon1.OrbImage = ((System.Drawing.Image)(resources.GetObject("ribbon1.OrbImage")));
            this.ribbon1.OrbStyle = System.Windows.Forms.RibbonOrbStyle.Office_2013;
            this.ribbon1.OrbVisible = false;
            this.ribbon1.QuickAccessToolbar.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbon1.QuickAccessToolbar.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbon1.RibbonTabFont = new System.Drawing.Font("Trebuchet MS", 9F);
            this.ribbon1.Tabs.Add(this.ribbonTab1);
            this.ribbon1.Tabs.Add(this.ribbonTab2);
            this.ribbon1.Tabs.Add(this.ribbonTab3);
            this.ribbon1.Tabs.Add(this.ribbonTab4);
            this.ribbon1.Tabs.Add(this.ribbonTab5);
            this.ribbon1.TabSpacing = 4;
            this.ribbon1.TabStop = false;
            this.ribbon1.ThemeColor = System.Windows.Forms.RibbonTheme.Black;
            this.ribbon1.UseAlwaysStandardTheme = true;
            // 
            // ribbonOrbMenuItem1
            // 
            this.ribbonOrbMenuItem1.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonOrbMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("ribbonOrbMenuItem1.Image")));
            this.ribbonOrbMenuItem1.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonOrbMenuItem1.LargeImage")));
            this.ribbonOrbMenuItem1.Name = "ribbonOrbMenuItem1";
            this.ribbonOrbMenuItem1.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonOrbMenuItem1.SmallImage")));
            resources.ApplyResources(this.ribbonOrbMenuItem1, "ribbonOrbMenuItem1");
            this.ribbonOrbMenuItem1.Click += new System.EventHandler(this.AboutToolStripMenuItem_Click);
            // 
            // ribbonTab1
            // 
            this.ribbonTab1.Name = "ribbonTab1";
            this.ribbonTab1.Panels.Add(this.ribbonPanel3);
            this.ribbonTab1.Panels.Add(this.ribbonPanel4);
            resources.ApplyResources(this.ribbonTab1, "ribbonTab1");
            // 
            // ribbonPanel3
            // 
            this.ribbonPanel3.Items.Add(this.ribbonButton1);
            this.ribbonPanel3.Name = "ribbonPanel3";
            resources.ApplyResources(this.ribbonPanel3, "ribbonPanel3");
            // 
            // ribbonButton1
            // 
            this.ribbonButton1.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton1.Image")));
            this.ribbonButton1.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton1.LargeImage")));
            this.ribbonButton1.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton1.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton1.Name = "ribbonButton1";
            this.ribbonButton1.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton1.SmallImage")));
            resources.ApplyResources(this.ribbonButton1, "ribbonButton1");
            this.ribbonButton1.Click += new System.EventHandler(this.AddTankEventClick);
            // 
            // ribbonPanel4
            // 
            this.ribbonPanel4.Items.Add(this.ribbonButton3);
            this.ribbonPanel4.Name = "ribbonPanel4";
            resources.ApplyResources(this.ribbonPanel4, "ribbonPanel4");
            // 
            // ribbonButton3
            // 
            this.ribbonButton3.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton3.Image")));
            this.ribbonButton3.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton3.LargeImage")));
            this.ribbonButton3.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton3.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton3.Name = "ribbonButton3";
            this.ribbonButton3.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton3.SmallImage")));
            resources.ApplyResources(this.ribbonButton3, "ribbonButton3");
            this.ribbonButton3.Click += new System.EventHandler(this.DeleteTankEventClick);
            // 
            // ribbonTab2
            // 
            this.ribbonTab2.Name = "ribbonTab2";
            this.ribbonTab2.Panels.Add(this.ribbonPanel1);
            this.ribbonTab2.Panels.Add(this.ribbonPanel5);
            this.ribbonTab2.Panels.Add(this.ribbonPanel6);
            this.ribbonTab2.Panels.Add(this.ribbonPanel11);
            this.ribbonTab2.Panels.Add(this.ribbonPanel10);
            this.ribbonTab2.Panels.Add(this.ribbonPanel12);
            resources.ApplyResources(this.ribbonTab2, "ribbonTab2");
            // 
            // ribbonPanel1
            // 
            this.ribbonPanel1.Items.Add(this.ribbonButton2);
            this.ribbonPanel1.Name = "ribbonPanel1";
            resources.ApplyResources(this.ribbonPanel1, "ribbonPanel1");
            this.ribbonPanel1.Visible = false;
            // 
            // ribbonButton2
            // 
            this.ribbonButton2.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton2.Image")));
            this.ribbonButton2.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton2.LargeImage")));
            this.ribbonButton2.Name = "ribbonButton2";
            this.ribbonButton2.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton2.SmallImage")));
            resources.ApplyResources(this.ribbonButton2, "ribbonButton2");
            this.ribbonButton2.Click += new System.EventHandler(this.toolStripButtonAddController_Click);
            // 
            // ribbonPanel5
            // 
            this.ribbonPanel5.Items.Add(this.ribbonButton4);
            this.ribbonPanel5.Name = "ribbonPanel5";
            resources.ApplyResources(this.ribbonPanel5, "ribbonPanel5");
            // 
            // ribbonButton4
            // 
            this.ribbonButton4.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton4.Image")));
            this.ribbonButton4.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton4.LargeImage")));
            this.ribbonButton4.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton4.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton4.Name = "ribbonButton4";
            this.ribbonButton4.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton4.SmallImage")));
            resources.ApplyResources(this.ribbonButton4, "ribbonButton4");
            this.ribbonButton4.Click += new System.EventHandler(this.toolStripButtonDeleteController_Click);
            // 
            // ribbonPanel6
            // 
            this.ribbonPanel6.Image = global::SolroNor.Properties.Resources.Read_24;
            this.ribbonPanel6.Items.Add(this.ribbonButton5);
            this.ribbonPanel6.Items.Add(this.ribbonButton6);
            this.ribbonPanel6.Items.Add(this.ribbonButton7);
            this.ribbonPanel6.Items.Add(this.ribbonButton20);
            this.ribbonPanel6.Items.Add(this.ribbonButton24);
            this.ribbonPanel6.Items.Add(this.ribbonButton28);
            this.ribbonPanel6.Items.Add(this.ribbonButton29);
            this.ribbonPanel6.Items.Add(this.ribbonButton65);
            this.ribbonPanel6.Items.Add(this.ribbonButton67);
            this.ribbonPanel6.Name = "ribbonPanel6";
            resources.ApplyResources(this.ribbonPanel6, "ribbonPanel6");
            // 
            // ribbonButton5
            // 
            this.ribbonButton5.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton5.Image")));
            this.ribbonButton5.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton5.LargeImage")));
            this.ribbonButton5.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton5.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton5.Name = "ribbonButton5";
            this.ribbonButton5.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton5.SmallImage")));
            resources.ApplyResources(this.ribbonButton5, "ribbonButton5");
            this.ribbonButton5.Click += new System.EventHandler(this.tsbtnWriteConfig_Click);
            // 
            // ribbonButton6
            // 
            this.ribbonButton6.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton6.Image")));
            this.ribbonButton6.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton6.LargeImage")));
            this.ribbonButton6.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton6.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton6.Name = "ribbonButton6";
            this.ribbonButton6.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton6.SmallImage")));
            resources.ApplyResources(this.ribbonButton6, "ribbonButton6");
            this.ribbonButton6.Click += new System.EventHandler(this.tsbtnRead_Click);
            // 
            // ribbonButton7
            // 
            this.ribbonButton7.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton7.Image")));
            this.ribbonButton7.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton7.LargeImage")));
            this.ribbonButton7.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton7.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton7.Name = "ribbonButton7";
            this.ribbonButton7.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton7.SmallImage")));
            resources.ApplyResources(this.ribbonButton7, "ribbonButton7");
            this.ribbonButton7.Click += new System.EventHandler(this.tsddbReadAuto_Click);
            // 
            // ribbonButton20
            // 
            this.ribbonButton20.Image = global::SolroNor.Properties.Resources.Updater_24;
            this.ribbonButton20.LargeImage = global::SolroNor.Properties.Resources.Updater_24;
            this.ribbonButton20.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton20.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton20.Name = "ribbonButton20";
            this.ribbonButton20.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton20.SmallImage")));
            resources.ApplyResources(this.ribbonButton20, "ribbonButton20");
            this.ribbonButton20.Click += new System.EventHandler(this.tsmiUpdateFirmware_Click);
            // 
            // ribbonButton24
            // 
            this.ribbonButton24.Image = global::SolroNor.Properties.Resources.ResetFactorySettings_24;
            this.ribbonButton24.LargeImage = global::SolroNor.Properties.Resources.ResetFactorySettings_24;
            this.ribbonButton24.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton24.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton24.Name = "ribbonButton24";
            this.ribbonButton24.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton24.SmallImage")));
            resources.ApplyResources(this.ribbonButton24, "ribbonButton24");
            this.ribbonButton24.Click += new System.EventHandler(this.ResetSettingsStripMenuItemEventClick);
            // 
            // ribbonButton28
            // 
            this.ribbonButton28.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton28.Image")));
            this.ribbonButton28.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton28.LargeImage")));
            this.ribbonButton28.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton28.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton28.Name = "ribbonButton28";
            this.ribbonButton28.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton28.SmallImage")));
            resources.ApplyResources(this.ribbonButton28, "ribbonButton28");
            this.ribbonButton28.Click += new System.EventHandler(this.tsmiAboutController_Click);
            // 
            // ribbonButton29
            // 
            this.ribbonButton29.Image = global::SolroNor.Properties.Resources.ChangeAddress_24;
            this.ribbonButton29.LargeImage = global::SolroNor.Properties.Resources.ChangeAddress_24;
            this.ribbonButton29.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton29.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton29.Name = "ribbonButton29";
            this.ribbonButton29.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton29.SmallImage")));
            resources.ApplyResources(this.ribbonButton29, "ribbonButton29");
            this.ribbonButton29.Click += new System.EventHandler(this.tsmiChangeAddressController_Click);
            // 
            // ribbonButton65
            // 
            this.ribbonButton65.Image = global::SolroNor.Properties.Resources.Fuel_PK_24;
            this.ribbonButton65.LargeImage = global::SolroNor.Properties.Resources.Fuel_PK_24;
            this.ribbonButton65.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton65.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton65.Name = "ribbonButton65";
            this.ribbonButton65.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton65.SmallImage")));
            resources.ApplyResources(this.ribbonButton65, "ribbonButton65");
            this.ribbonButton65.Click += new System.EventHandler(this.toolStripButtonFill_Click);
            // 
            // ribbonButton67
            // 
            this.ribbonButton67.Image = global::SolroNor.Properties.Resources.Refresh_24;
            this.ribbonButton67.LargeImage = global::SolroNor.Properties.Resources.Refresh_24;
            this.ribbonButton67.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton67.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton67.Name = "ribbonButton67";
            this.ribbonButton67.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton67.SmallImage")));
            resources.ApplyResources(this.ribbonButton67, "ribbonButton67");
            this.ribbonButton67.Click += new System.EventHandler(this.toolStripButtonCheckController_Click);
            // 
            // ribbonPanel11
            // 
            this.ribbonPanel11.Image = global::SolroNor.Properties.Resources.Doc_24;
            this.ribbonPanel11.Items.Add(this.ribbonButton23);
            this.ribbonPanel11.Name = "ribbonPanel11";
            resources.ApplyResources(this.ribbonPanel11, "ribbonPanel11");
            // 
            // ribbonButton23
            // 
            this.ribbonButton23.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton23.Image")));
            this.ribbonButton23.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton23.LargeImage")));
            this.ribbonButton23.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton23.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton23.Name = "ribbonButton23";
            this.ribbonButton23.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton23.SmallImage")));
            resources.ApplyResources(this.ribbonButton23, "ribbonButton23");
            this.ribbonButton23.Click += new System.EventHandler(this.ToolStripMenuItemInstallConfigurationControllerEventClick);
            // 
            // ribbonPanel10
            // 
            this.ribbonPanel10.Image = global::SolroNor.Properties.Resources.Export_24;
            this.ribbonPanel10.Items.Add(this.ribbonButton21);
            this.ribbonPanel10.Items.Add(this.ribbonButton22);
            this.ribbonPanel10.Name = "ribbonPanel10";
            resources.ApplyResources(this.ribbonPanel10, "ribbonPanel10");
            // 
            // ribbonButton21
            // 
            this.ribbonButton21.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton21.Image")));
            this.ribbonButton21.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton21.LargeImage")));
            this.ribbonButton21.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton21.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton21.Name = "ribbonButton21";
            this.ribbonButton21.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton21.SmallImage")));
            resources.ApplyResources(this.ribbonButton21, "ribbonButton21");
            this.ribbonButton21.Click += new System.EventHandler(this.ImportSettingsControllerToolStripMenuItem_Click);
            // 
            // ribbonButton22
            // 
            this.ribbonButton22.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton22.Image")));
            this.ribbonButton22.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton22.LargeImage")));
            this.ribbonButton22.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton22.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton22.Name = "ribbonButton22";
            this.ribbonButton22.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton22.SmallImage")));
            resources.ApplyResources(this.ribbonButton22, "ribbonButton22");
            this.ribbonButton22.Click += new System.EventHandler(this.ExportSettingControllerToolStripMenuItem_Click);
            // 
            // ribbonPanel12
            // 
            this.ribbonPanel12.Image = global::SolroNor.Properties.Resources.CounterImpulses_24;
            this.ribbonPanel12.Items.Add(this.ribbonButton26);
            this.ribbonPanel12.Items.Add(this.ribbonButton27);
            this.ribbonPanel12.Items.Add(this.ribbonButton66);
            this.ribbonPanel12.Items.Add(this.ribbonButton70);
            this.ribbonPanel12.Items.Add(this.ribbonButton75);
            this.ribbonPanel12.Items.Add(this.ribbonButton72);
            this.ribbonPanel12.Items.Add(this.ribbonButton76);
            this.ribbonPanel12.Name = "ribbonPanel12";
            resources.ApplyResources(this.ribbonPanel12, "ribbonPanel12");
            // 
            // ribbonButton26
            // 
            this.ribbonButton26.Image = global::SolroNor.Properties.Resources.Test_24;
            this.ribbonButton26.LargeImage = global::SolroNor.Properties.Resources.Test_24;
            this.ribbonButton26.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton26.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton26.Name = "ribbonButton26";
            this.ribbonButton26.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton26.SmallImage")));
            resources.ApplyResources(this.ribbonButton26, "ribbonButton26");
            this.ribbonButton26.Click += new System.EventHandler(this.testToolStripMenuItem_Click);
            // 
            // ribbonButton27
            // 
            this.ribbonButton27.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton27.Image")));
            this.ribbonButton27.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton27.LargeImage")));
            this.ribbonButton27.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton27.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton27.Name = "ribbonButton27";
            this.ribbonButton27.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton27.SmallImage")));
            resources.ApplyResources(this.ribbonButton27, "ribbonButton27");
            this.ribbonButton27.Click += new System.EventHandler(this.ToolStripMenuItemQualityInterface_Click);
            // 
            // ribbonButton66
            // 
            this.ribbonButton66.Image = global::SolroNor.Properties.Resources.Refresh_24;
            this.ribbonButton66.LargeImage = global::SolroNor.Properties.Resources.Refresh_24;
            this.ribbonButton66.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton66.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton66.Name = "ribbonButton66";
            this.ribbonButton66.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton66.SmallImage")));
            resources.ApplyResources(this.ribbonButton66, "ribbonButton66");
            this.ribbonButton66.Click += new System.EventHandler(this.ToolStripMenuItemChangePassword_v2EventClick);
            // 
            // ribbonButton70
            // 
            this.ribbonButton70.Image = global::SolroNor.Properties.Resources.CounterImpulses_24;
            this.ribbonButton70.LargeImage = global::SolroNor.Properties.Resources.CounterImpulses_24;
            this.ribbonButton70.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton70.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton70.Name = "ribbonButton70";
            this.ribbonButton70.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton70.SmallImage")));
            resources.ApplyResources(this.ribbonButton70, "ribbonButton70");
            this.ribbonButton70.Click += new System.EventHandler(this.ribbonButton70_Click);
            // 
            // ribbonButton75
            // 
            this.ribbonButton75.Image = global::SolroNor.Properties.Resources.AutoRead_24;
            this.ribbonButton75.LargeImage = global::SolroNor.Properties.Resources.AutoRead_24;
            this.ribbonButton75.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton75.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton75.Name = "ribbonButton75";
            this.ribbonButton75.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton75.SmallImage")));
            resources.ApplyResources(this.ribbonButton75, "ribbonButton75");
            this.ribbonButton75.Click += new System.EventHandler(this.AutoUpdaterButtonEventClick);
            // 
            // ribbonButton72
            // 
            this.ribbonButton72.Image = global::SolroNor.Properties.Resources.logo1;
            this.ribbonButton72.LargeImage = global::SolroNor.Properties.Resources.logo1;
            this.ribbonButton72.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton72.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton72.Name = "ribbonButton72";
            this.ribbonButton72.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton72.SmallImage")));
            resources.ApplyResources(this.ribbonButton72, "ribbonButton72");
            this.ribbonButton72.Click += new System.EventHandler(this.toolStripButtonCheckController_Click);
            // 
            // ribbonButton76
            // 
            this.ribbonButton76.Image = global::SolroNor.Properties.Resources.logo1;
            this.ribbonButton76.LargeImage = global::SolroNor.Properties.Resources.logo1;
            this.ribbonButton76.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton76.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton76.Name = "ribbonButton76";
            this.ribbonButton76.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton76.SmallImage")));
            resources.ApplyResources(this.ribbonButton76, "ribbonButton76");
            this.ribbonButton76.Click += new System.EventHandler(this.ChangeAddressModuleExtensionEventClick);
            // 
            // ribbonTab3
            // 
            this.ribbonTab3.Name = "ribbonTab3";
            this.ribbonTab3.Panels.Add(this.ribbonPanel7);
            this.ribbonTab3.Panels.Add(this.ribbonPanel8);
            this.ribbonTab3.Panels.Add(this.ribbonPanel9);
            resources.ApplyResources(this.ribbonTab3, "ribbonTab3");
            // 
            // ribbonPanel7
            // 
            this.ribbonPanel7.Image = global::SolroNor.Properties.Resources.Users_24;
            this.ribbonPanel7.Items.Add(this.ribbonButton8);
            this.ribbonPanel7.Items.Add(this.ribbonButton9);
            this.ribbonPanel7.Items.Add(this.ribbonButton10);
            this.ribbonPanel7.Items.Add(this.ribbonButton11);
            this.ribbonPanel7.Items.Add(this.ribbonButton19);
            this.ribbonPanel7.Name = "ribbonPanel7";
            resources.ApplyResources(this.ribbonPanel7, "ribbonPanel7");
            // 
            // ribbonButton8
            // 
            this.ribbonButton8.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton8.Image")));
            this.ribbonButton8.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton8.LargeImage")));
            this.ribbonButton8.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton8.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton8.Name = "ribbonButton8";
            this.ribbonButton8.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton8.SmallImage")));
            resources.ApplyResources(this.ribbonButton8, "ribbonButton8");
            this.ribbonButton8.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // ribbonButton9
            // 
            this.ribbonButton9.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton9.Image")));
            this.ribbonButton9.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton9.LargeImage")));
            this.ribbonButton9.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton9.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton9.Name = "ribbonButton9";
            this.ribbonButton9.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton9.SmallImage")));
            resources.ApplyResources(this.ribbonButton9, "ribbonButton9");
            this.ribbonButton9.Click += new System.EventHandler(this.tsbUsers_Click);
            // 
            // ribbonButton10
            // 
            this.ribbonButton10.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton10.Image")));
            this.ribbonButton10.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton10.LargeImage")));
            this.ribbonButton10.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton10.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton10.Name = "ribbonButton10";
            this.ribbonButton10.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton10.SmallImage")));
            resources.ApplyResources(this.ribbonButton10, "ribbonButton10");
            this.ribbonButton10.Click += new System.EventHandler(this.tsbCars_Click);
            // 
            // ribbonButton11
            // 
            this.ribbonButton11.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton11.Image")));
            this.ribbonButton11.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton11.LargeImage")));
            this.ribbonButton11.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton11.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton11.Name = "ribbonButton11";
            this.ribbonButton11.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton11.SmallImage")));
            resources.ApplyResources(this.ribbonButton11, "ribbonButton11");
            this.ribbonButton11.Click += new System.EventHandler(this.видыТопливаToolStripMenuItem_Click);
            // 
            // ribbonButton19
            // 
            this.ribbonButton19.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton19.Image")));
            this.ribbonButton19.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton19.LargeImage")));
            this.ribbonButton19.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton19.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton19.Name = "ribbonButton19";
            this.ribbonButton19.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton19.SmallImage")));
            resources.ApplyResources(this.ribbonButton19, "ribbonButton19");
            this.ribbonButton19.Click += new System.EventHandler(this.tsmiFuel_Click);
            // 
            // ribbonPanel8
            // 
            this.ribbonPanel8.Image = global::SolroNor.Properties.Resources.Limits_24;
            this.ribbonPanel8.Items.Add(this.ribbonButton12);
            this.ribbonPanel8.Items.Add(this.ribbonButton13);
            this.ribbonPanel8.Items.Add(this.ribbonButton14);
            this.ribbonPanel8.Items.Add(this.ribbonButton15);
            this.ribbonPanel8.Name = "ribbonPanel8";
            resources.ApplyResources(this.ribbonPanel8, "ribbonPanel8");
            // 
            // ribbonButton12
            // 
            this.ribbonButton12.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton12.Image")));
            this.ribbonButton12.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton12.LargeImage")));
            this.ribbonButton12.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton12.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton12.Name = "ribbonButton12";
            this.ribbonButton12.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton12.SmallImage")));
            resources.ApplyResources(this.ribbonButton12, "ribbonButton12");
            this.ribbonButton12.Click += new System.EventHandler(this.toolStripButtonUserLimit_Click);
            // 
            // ribbonButton13
            // 
            this.ribbonButton13.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton13.Image")));
            this.ribbonButton13.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton13.LargeImage")));
            this.ribbonButton13.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton13.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton13.Name = "ribbonButton13";
            this.ribbonButton13.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton13.SmallImage")));
            resources.ApplyResources(this.ribbonButton13, "ribbonButton13");
            this.ribbonButton13.Click += new System.EventHandler(this.tsBbtnPrintCheck_Click);
            // 
            // ribbonButton14
            // 
            this.ribbonButton14.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton14.Image")));
            this.ribbonButton14.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton14.LargeImage")));
            this.ribbonButton14.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton14.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton14.Name = "ribbonButton14";
            this.ribbonButton14.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton14.SmallImage")));
            resources.ApplyResources(this.ribbonButton14, "ribbonButton14");
            this.ribbonButton14.Click += new System.EventHandler(this.toolStripButtonFuelArrival_Click);
            // 
            // ribbonButton15
            // 
            this.ribbonButton15.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton15.Image")));
            this.ribbonButton15.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton15.LargeImage")));
            this.ribbonButton15.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton15.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton15.Name = "ribbonButton15";
            this.ribbonButton15.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton15.SmallImage")));
            resources.ApplyResources(this.ribbonButton15, "ribbonButton15");
            this.ribbonButton15.Click += new System.EventHandler(this.tlsBntReadLevelMeters_Click);
            // 
            // ribbonPanel9
            // 
            this.ribbonPanel9.Image = global::SolroNor.Properties.Resources.Settings_24;
            this.ribbonPanel9.Items.Add(this.ribbonButton17);
            this.ribbonPanel9.Items.Add(this.ribbonButton18);
            this.ribbonPanel9.Name = "ribbonPanel9";
            resources.ApplyResources(this.ribbonPanel9, "ribbonPanel9");
            // 
            // ribbonButton17
            // 
            this.ribbonButton17.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton17.Image")));
            this.ribbonButton17.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton17.LargeImage")));
            this.ribbonButton17.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton17.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton17.Name = "ribbonButton17";
            this.ribbonButton17.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton17.SmallImage")));
            resources.ApplyResources(this.ribbonButton17, "ribbonButton17");
            this.ribbonButton17.Click += new System.EventHandler(this.tsmConfig_Click);
            // 
            // ribbonButton18
            // 
            this.ribbonButton18.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton18.Image")));
            this.ribbonButton18.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton18.LargeImage")));
            this.ribbonButton18.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton18.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton18.Name = "ribbonButton18";
            this.ribbonButton18.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton18.SmallImage")));
            resources.ApplyResources(this.ribbonButton18, "ribbonButton18");
            this.ribbonButton18.Click += new System.EventHandler(this.tsmiLinkSettings_Click);
            // 
            // ribbonTab4
            // 
            this.ribbonTab4.Name = "ribbonTab4";
            this.ribbonTab4.Panels.Add(this.ribbonPanel13);
            this.ribbonTab4.Panels.Add(this.ribbonPanel14);
            this.ribbonTab4.Panels.Add(this.ribbonPanel15);
            this.ribbonTab4.Panels.Add(this.ribbonPanel16);
            this.ribbonTab4.Panels.Add(this.ribbonPanel17);
            this.ribbonTab4.Panels.Add(this.ribbonPanel18);
            this.ribbonTab4.Panels.Add(this.ribbonPanel19);
            this.ribbonTab4.Panels.Add(this.ribbonPanel20);
            this.ribbonTab4.Panels.Add(this.ribbonPanel21);
            resources.ApplyResources(this.ribbonTab4, "ribbonTab4");
            // 
            // ribbonPanel13
            // 
            this.ribbonPanel13.Image = global::SolroNor.Properties.Resources.Fillings_24;
            this.ribbonPanel13.Items.Add(this.ribbonButton30);
            this.ribbonPanel13.Items.Add(this.ribbonButton31);
            this.ribbonPanel13.Items.Add(this.ribbonButton32);
            this.ribbonPanel13.Items.Add(this.ribbonButton33);
            this.ribbonPanel13.Items.Add(this.ribbonButton73);
            this.ribbonPanel13.Name = "ribbonPanel13";
            resources.ApplyResources(this.ribbonPanel13, "ribbonPanel13");
            // 
            // ribbonButton30
            // 
            this.ribbonButton30.DrawDropDownIconsBar = false;
            this.ribbonButton30.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton30.DropDownResizable = true;
            this.ribbonButton30.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton30.Image")));
            this.ribbonButton30.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton30.LargeImage")));
            this.ribbonButton30.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton30.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton30.Name = "ribbonButton30";
            this.ribbonButton30.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton30.SmallImage")));
            resources.ApplyResources(this.ribbonButton30, "ribbonButton30");
            this.ribbonButton30.Click += new System.EventHandler(this.отпускГСМПоКонтроллерамбезГруппировкиToolStripMenuItem_Click);
            // 
            // ribbonButton31
            // 
            this.ribbonButton31.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton31.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton31.Image")));
            this.ribbonButton31.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton31.LargeImage")));
            this.ribbonButton31.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton31.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton31.Name = "ribbonButton31";
            this.ribbonButton31.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton31.SmallImage")));
            resources.ApplyResources(this.ribbonButton31, "ribbonButton31");
            this.ribbonButton31.Click += new System.EventHandler(this.tsmiRelaseController_Click);
            // 
            // ribbonButton32
            // 
            this.ribbonButton32.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton32.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton32.Image")));
            this.ribbonButton32.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton32.LargeImage")));
            this.ribbonButton32.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton32.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton32.Name = "ribbonButton32";
            this.ribbonButton32.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton32.SmallImage")));
            resources.ApplyResources(this.ribbonButton32, "ribbonButton32");
            this.ribbonButton32.Click += new System.EventHandler(this.tsmiReleaseUsers_Click);
            // 
            // ribbonButton33
            // 
            this.ribbonButton33.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton33.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton33.Image")));
            this.ribbonButton33.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton33.LargeImage")));
            this.ribbonButton33.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton33.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton33.Name = "ribbonButton33";
            this.ribbonButton33.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton33.SmallImage")));
            resources.ApplyResources(this.ribbonButton33, "ribbonButton33");
            this.ribbonButton33.Click += new System.EventHandler(this.tsmiReleaseMass_Click);
            // 
            // ribbonButton73
            // 
            this.ribbonButton73.Image = global::SolroNor.Properties.Resources.Fillings_24;
            this.ribbonButton73.LargeImage = global::SolroNor.Properties.Resources.Fillings_24;
            this.ribbonButton73.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton73.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton73.Name = "ribbonButton73";
            this.ribbonButton73.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton73.SmallImage")));
            resources.ApplyResources(this.ribbonButton73, "ribbonButton73");
            this.ribbonButton73.Click += new System.EventHandler(this.ribbonButton73EventClick);
            // 
            // ribbonPanel14
            // 
            this.ribbonPanel14.Image = global::SolroNor.Properties.Resources.SumFillings_24;
            this.ribbonPanel14.Items.Add(this.ribbonButton34);
            this.ribbonPanel14.Items.Add(this.ribbonButton35);
            this.ribbonPanel14.Items.Add(this.ribbonButton36);
            this.ribbonPanel14.Items.Add(this.ribbonButton37);
            this.ribbonPanel14.Name = "ribbonPanel14";
            resources.ApplyResources(this.ribbonPanel14, "ribbonPanel14");
            // 
            // ribbonButton34
            // 
            this.ribbonButton34.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton34.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton34.Image")));
            this.ribbonButton34.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton34.LargeImage")));
            this.ribbonButton34.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton34.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton34.Name = "ribbonButton34";
            this.ribbonButton34.SmallImage = global::SolroNor.Properties.Resources.SumFillings_16;
            resources.ApplyResources(this.ribbonButton34, "ribbonButton34");
            this.ribbonButton34.Click += new System.EventHandler(this.tsmiReleaseControllerSum_Click);
            // 
            // ribbonButton35
            // 
            this.ribbonButton35.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton35.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton35.Image")));
            this.ribbonButton35.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton35.LargeImage")));
            this.ribbonButton35.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton35.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton35.Name = "ribbonButton35";
            this.ribbonButton35.SmallImage = global::SolroNor.Properties.Resources.SumFillings_16;
            resources.ApplyResources(this.ribbonButton35, "ribbonButton35");
            this.ribbonButton35.Click += new System.EventHandler(this.tsmiReleaseUsersSum_Click);
            // 
            // ribbonButton36
            // 
            this.ribbonButton36.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton36.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton36.Image")));
            this.ribbonButton36.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton36.LargeImage")));
            this.ribbonButton36.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton36.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton36.Name = "ribbonButton36";
            this.ribbonButton36.SmallImage = global::SolroNor.Properties.Resources.SumFillings_16;
            resources.ApplyResources(this.ribbonButton36, "ribbonButton36");
            this.ribbonButton36.Click += new System.EventHandler(this.tstsmiReleaseCarsSum_Click);
            // 
            // ribbonButton37
            // 
            this.ribbonButton37.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton37.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton37.Image")));
            this.ribbonButton37.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton37.LargeImage")));
            this.ribbonButton37.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton37.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton37.Name = "ribbonButton37";
            this.ribbonButton37.SmallImage = global::SolroNor.Properties.Resources.SumFillings_16;
            resources.ApplyResources(this.ribbonButton37, "ribbonButton37");
            this.ribbonButton37.Click += new System.EventHandler(this.суммарныйОтпускГСМПоОрганизациямToolStripMenuItem_Click);
            // 
            // ribbonPanel15
            // 
            this.ribbonPanel15.Image = global::SolroNor.Properties.Resources.AutoReport_off_24;
            this.ribbonPanel15.Items.Add(this.ribbonButton38);
            this.ribbonPanel15.Items.Add(this.ribbonButton64);
            this.ribbonPanel15.Name = "ribbonPanel15";
            resources.ApplyResources(this.ribbonPanel15, "ribbonPanel15");
            // 
            // ribbonButton38
            // 
            this.ribbonButton38.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton38.Image")));
            this.ribbonButton38.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton38.LargeImage")));
            this.ribbonButton38.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton38.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton38.Name = "ribbonButton38";
            this.ribbonButton38.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton38.SmallImage")));
            resources.ApplyResources(this.ribbonButton38, "ribbonButton38");
            this.ribbonButton38.TextAlignment = System.Windows.Forms.RibbonItem.RibbonItemTextAlignment.Center;
            this.ribbonButton38.Click += new System.EventHandler(this.настройкаАвтоматическогоОтчетаXMLToolStripMenuItem_Click);
            // 
            // ribbonButton64
            // 
            this.ribbonButton64.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton64.Image")));
            this.ribbonButton64.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton64.LargeImage")));
            this.ribbonButton64.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton64.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton64.Name = "ribbonButton64";
            this.ribbonButton64.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton64.SmallImage")));
            resources.ApplyResources(this.ribbonButton64, "ribbonButton64");
            this.ribbonButton64.Click += new System.EventHandler(this.toolStripButtonAutoReport_Click);
            // 
            // ribbonPanel16
            // 
            this.ribbonPanel16.Image = global::SolroNor.Properties.Resources.Doc_24;
            this.ribbonPanel16.Items.Add(this.ribbonButton39);
            this.ribbonPanel16.Items.Add(this.ribbonButton40);
            this.ribbonPanel16.Items.Add(this.ribbonButton41);
            this.ribbonPanel16.Items.Add(this.ribbonButton42);
            this.ribbonPanel16.Items.Add(this.ribbonButton43);
            this.ribbonPanel16.Name = "ribbonPanel16";
            resources.ApplyResources(this.ribbonPanel16, "ribbonPanel16");
            // 
            // ribbonButton39
            // 
            this.ribbonButton39.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton39.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton39.Image")));
            this.ribbonButton39.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton39.LargeImage")));
            this.ribbonButton39.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton39.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton39.Name = "ribbonButton39";
            this.ribbonButton39.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton39.SmallImage")));
            resources.ApplyResources(this.ribbonButton39, "ribbonButton39");
            this.ribbonButton39.Click += new System.EventHandler(this.exportByUserToolStripMenuItem_Click);
            // 
            // ribbonButton40
            // 
            this.ribbonButton40.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton40.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton40.Image")));
            this.ribbonButton40.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton40.LargeImage")));
            this.ribbonButton40.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton40.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton40.Name = "ribbonButton40";
            this.ribbonButton40.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton40.SmallImage")));
            resources.ApplyResources(this.ribbonButton40, "ribbonButton40");
            this.ribbonButton40.Click += new System.EventHandler(this.exportByCarToolStripMenuItem_Click);
            // 
            // ribbonButton41
            // 
            this.ribbonButton41.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton41.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton41.Image")));
            this.ribbonButton41.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton41.LargeImage")));
            this.ribbonButton41.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton41.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton41.Name = "ribbonButton41";
            this.ribbonButton41.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton41.SmallImage")));
            resources.ApplyResources(this.ribbonButton41, "ribbonButton41");
            this.ribbonButton41.Click += new System.EventHandler(this.exportByOrgToolStripMenuItem_Click);
            // 
            // ribbonButton42
            // 
            this.ribbonButton42.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton42.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton42.Image")));
            this.ribbonButton42.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton42.LargeImage")));
            this.ribbonButton42.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton42.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton42.Name = "ribbonButton42";
            this.ribbonButton42.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton42.SmallImage")));
            resources.ApplyResources(this.ribbonButton42, "ribbonButton42");
            this.ribbonButton42.Click += new System.EventHandler(this.tsmiAccountTransaction_Click);
            // 
            // ribbonButton43
            // 
            this.ribbonButton43.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton43.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton43.Image")));
            this.ribbonButton43.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton43.LargeImage")));
            this.ribbonButton43.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton43.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton43.Name = "ribbonButton43";
            this.ribbonButton43.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton43.SmallImage")));
            resources.ApplyResources(this.ribbonButton43, "ribbonButton43");
            this.ribbonButton43.Click += new System.EventHandler(this.tsmiSumByOrg_Click);
            // 
            // ribbonPanel17
            // 
            this.ribbonPanel17.Image = global::SolroNor.Properties.Resources.Doc_24;
            this.ribbonPanel17.Items.Add(this.ribbonButton44);
            this.ribbonPanel17.Items.Add(this.ribbonButton45);
            this.ribbonPanel17.Items.Add(this.ribbonButton46);
            this.ribbonPanel17.Items.Add(this.ribbonButton47);
            this.ribbonPanel17.Items.Add(this.ribbonButton48);
            this.ribbonPanel17.Name = "ribbonPanel17";
            resources.ApplyResources(this.ribbonPanel17, "ribbonPanel17");
            // 
            // ribbonButton44
            // 
            this.ribbonButton44.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton44.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton44.Image")));
            this.ribbonButton44.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton44.LargeImage")));
            this.ribbonButton44.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton44.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton44.Name = "ribbonButton44";
            this.ribbonButton44.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton44.SmallImage")));
            resources.ApplyResources(this.ribbonButton44, "ribbonButton44");
            this.ribbonButton44.Visible = false;
            this.ribbonButton44.Click += new System.EventHandler(this.tsmiReleaseLevelMeters_Click);
            // 
            // ribbonButton45
            // 
            this.ribbonButton45.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton45.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton45.Image")));
            this.ribbonButton45.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton45.LargeImage")));
            this.ribbonButton45.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton45.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton45.Name = "ribbonButton45";
            this.ribbonButton45.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton45.SmallImage")));
            resources.ApplyResources(this.ribbonButton45, "ribbonButton45");
            this.ribbonButton45.Click += new System.EventHandler(this.MenuItemPreviewListActionUsers_Admin_Click);
            // 
            // ribbonButton46
            // 
            this.ribbonButton46.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton46.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton46.Image")));
            this.ribbonButton46.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton46.LargeImage")));
            this.ribbonButton46.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton46.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton46.Name = "ribbonButton46";
            this.ribbonButton46.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton46.SmallImage")));
            resources.ApplyResources(this.ribbonButton46, "ribbonButton46");
            this.ribbonButton46.Click += new System.EventHandler(this.JournalAllMessageToolStripMenuItem_Click);
            // 
            // ribbonButton47
            // 
            this.ribbonButton47.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton47.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton47.Image")));
            this.ribbonButton47.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton47.LargeImage")));
            this.ribbonButton47.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton47.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton47.Name = "ribbonButton47";
            this.ribbonButton47.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton47.SmallImage")));
            resources.ApplyResources(this.ribbonButton47, "ribbonButton47");
            this.ribbonButton47.Click += new System.EventHandler(this.viewGsmLog_Click_new);
            // 
            // ribbonButton48
            // 
            this.ribbonButton48.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton48.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton48.Image")));
            this.ribbonButton48.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton48.LargeImage")));
            this.ribbonButton48.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton48.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton48.Name = "ribbonButton48";
            this.ribbonButton48.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton48.SmallImage")));
            resources.ApplyResources(this.ribbonButton48, "ribbonButton48");
            this.ribbonButton48.Click += new System.EventHandler(this.tsmihatchOpenings_Click);
            // 
            // ribbonPanel18
            // 
            this.ribbonPanel18.Image = global::SolroNor.Properties.Resources.LevelMeter_24;
            this.ribbonPanel18.Items.Add(this.ribbonButton49);
            this.ribbonPanel18.Items.Add(this.ribbonButton50);
            this.ribbonPanel18.Items.Add(this.ribbonButton57);
            this.ribbonPanel18.Name = "ribbonPanel18";
            resources.ApplyResources(this.ribbonPanel18, "ribbonPanel18");
            // 
            // ribbonButton49
            // 
            this.ribbonButton49.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton49.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton49.Image")));
            this.ribbonButton49.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton49.LargeImage")));
            this.ribbonButton49.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton49.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton49.Name = "ribbonButton49";
            this.ribbonButton49.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton49.SmallImage")));
            resources.ApplyResources(this.ribbonButton49, "ribbonButton49");
            this.ribbonButton49.TextAlignment = System.Windows.Forms.RibbonItem.RibbonItemTextAlignment.Center;
            this.ribbonButton49.Click += new System.EventHandler(this.показанияУровнемеровToolStripMenuItem_Click);
            // 
            // ribbonButton50
            // 
            this.ribbonButton50.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton50.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton50.Image")));
            this.ribbonButton50.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton50.LargeImage")));
            this.ribbonButton50.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton50.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton50.Name = "ribbonButton50";
            this.ribbonButton50.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton50.SmallImage")));
            resources.ApplyResources(this.ribbonButton50, "ribbonButton50");
            this.ribbonButton50.TextAlignment = System.Windows.Forms.RibbonItem.RibbonItemTextAlignment.Center;
            this.ribbonButton50.Click += new System.EventHandler(this.GraphicsLevelMetersToolStripMenuItemEventClick);
            // 
            // ribbonButton57
            // 
            this.ribbonButton57.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton57.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton57.Image")));
            this.ribbonButton57.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton57.LargeImage")));
            this.ribbonButton57.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton57.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton57.Name = "ribbonButton57";
            this.ribbonButton57.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton57.SmallImage")));
            resources.ApplyResources(this.ribbonButton57, "ribbonButton57");
            this.ribbonButton57.Click += new System.EventHandler(this.ReportLevelMeters);
            // 
            // ribbonPanel19
            // 
            this.ribbonPanel19.Image = global::SolroNor.Properties.Resources.Doc_24;
            this.ribbonPanel19.Items.Add(this.ribbonButton51);
            this.ribbonPanel19.Items.Add(this.ribbonButton54);
            this.ribbonPanel19.Items.Add(this.ribbonButton52);
            this.ribbonPanel19.Items.Add(this.ribbonButton53);
            this.ribbonPanel19.Name = "ribbonPanel19";
            resources.ApplyResources(this.ribbonPanel19, "ribbonPanel19");
            // 
            // ribbonButton51
            // 
            this.ribbonButton51.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton51.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton51.Image")));
            this.ribbonButton51.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton51.LargeImage")));
            this.ribbonButton51.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton51.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton51.Name = "ribbonButton51";
            this.ribbonButton51.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton51.SmallImage")));
            resources.ApplyResources(this.ribbonButton51, "ribbonButton51");
            this.ribbonButton51.Click += new System.EventHandler(this.tsmiViewFuelArrival_Click);
            // 
            // ribbonButton54
            // 
            this.ribbonButton54.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton54.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton54.Image")));
            this.ribbonButton54.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton54.LargeImage")));
            this.ribbonButton54.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton54.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton54.Name = "ribbonButton54";
            this.ribbonButton54.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton54.SmallImage")));
            resources.ApplyResources(this.ribbonButton54, "ribbonButton54");
            this.ribbonButton54.Click += new System.EventHandler(this.tsmiViewFuelArrivalController_Click);
            // 
            // ribbonButton52
            // 
            this.ribbonButton52.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton52.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton52.Image")));
            this.ribbonButton52.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton52.LargeImage")));
            this.ribbonButton52.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton52.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton52.Name = "ribbonButton52";
            this.ribbonButton52.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton52.SmallImage")));
            resources.ApplyResources(this.ribbonButton52, "ribbonButton52");
            this.ribbonButton52.Click += new System.EventHandler(this.отчетПоПоступлениюТопливаToolStripMenuItem_Click_1);
            // 
            // ribbonButton53
            // 
            this.ribbonButton53.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton53.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton53.Image")));
            this.ribbonButton53.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton53.LargeImage")));
            this.ribbonButton53.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton53.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton53.Name = "ribbonButton53";
            this.ribbonButton53.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton53.SmallImage")));
            resources.ApplyResources(this.ribbonButton53, "ribbonButton53");
            this.ribbonButton53.Click += new System.EventHandler(this.MenuReportPouringsContr_Click);
            // 
            // ribbonPanel20
            // 
            this.ribbonPanel20.Items.Add(this.ribbonButton55);
            this.ribbonPanel20.Items.Add(this.ribbonButton56);
            this.ribbonPanel20.Name = "ribbonPanel20";
            resources.ApplyResources(this.ribbonPanel20, "ribbonPanel20");
            // 
            // ribbonButton55
            // 
            this.ribbonButton55.Image = global::SolroNor.Properties.Resources.DinamicMoney_24;
            this.ribbonButton55.LargeImage = global::SolroNor.Properties.Resources.DinamicMoney_24;
            this.ribbonButton55.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton55.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton55.Name = "ribbonButton55";
            this.ribbonButton55.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton55.SmallImage")));
            resources.ApplyResources(this.ribbonButton55, "ribbonButton55");
            this.ribbonButton55.Click += new System.EventHandler(this.tsTransactions_Click);
            // 
            // ribbonButton56
            // 
            this.ribbonButton56.Image = global::SolroNor.Properties.Resources.ChangePrice_24;
            this.ribbonButton56.LargeImage = global::SolroNor.Properties.Resources.ChangePrice_24;
            this.ribbonButton56.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton56.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton56.Name = "ribbonButton56";
            this.ribbonButton56.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton56.SmallImage")));
            resources.ApplyResources(this.ribbonButton56, "ribbonButton56");
            this.ribbonButton56.Click += new System.EventHandler(this.tsPrices_Click);
            // 
            // ribbonPanel21
            // 
            this.ribbonPanel21.Items.Add(this.ribbonButton71);
            this.ribbonPanel21.Name = "ribbonPanel21";
            resources.ApplyResources(this.ribbonPanel21, "ribbonPanel21");
            // 
            // ribbonButton71
            // 
            this.ribbonButton71.Image = global::SolroNor.Properties.Resources.CounterImpulses_24;
            this.ribbonButton71.LargeImage = global::SolroNor.Properties.Resources.CounterImpulses_24;
            this.ribbonButton71.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton71.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton71.Name = "ribbonButton71";
            this.ribbonButton71.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton71.SmallImage")));
            resources.ApplyResources(this.ribbonButton71, "ribbonButton71");
            this.ribbonButton71.Click += new System.EventHandler(this.ribbonButton71_Click);
            // 
            // ribbonTab5
            // 
            this.ribbonTab5.Name = "ribbonTab5";
            this.ribbonTab5.Panels.Add(this.ribbonPanel22);
            this.ribbonTab5.Panels.Add(this.ribbonPanel23);
            resources.ApplyResources(this.ribbonTab5, "ribbonTab5");
            // 
            // ribbonPanel22
            // 
            this.ribbonPanel22.Items.Add(this.ribbonLabel1);
            this.ribbonPanel22.Name = "ribbonPanel22";
            resources.ApplyResources(this.ribbonPanel22, "ribbonPanel22");
            // 
            // ribbonLabel1
            // 
            this.ribbonLabel1.Name = "ribbonLabel1";
            resources.ApplyResources(this.ribbonLabel1, "ribbonLabel1");
            // 
            // ribbonPanel23
            // 
            this.ribbonPanel23.Items.Add(this.ribbonButton74);
            this.ribbonPanel23.Name = "ribbonPanel23";
            resources.ApplyResources(this.ribbonPanel23, "ribbonPanel23");
            // 
            // ribbonButton74
            // 
            this.ribbonButton74.Image = global::SolroNor.Properties.Resources.iconmonstr_warning_4_icon_64;
            this.ribbonButton74.LargeImage = global::SolroNor.Properties.Resources.iconmonstr_warning_4_icon_64;
            this.ribbonButton74.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton74.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton74.Name = "ribbonButton74";
            this.ribbonButton74.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton74.SmallImage")));
            resources.ApplyResources(this.ribbonButton74, "ribbonButton74");
            this.ribbonButton74.Value = "Помощь";
            this.ribbonButton74.Click += new System.EventHandler(this.buttonMenuDBEventClick);
            // 
            // ribbonButton63
            // 
            this.ribbonButton63.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton63.Image")));
            this.ribbonButton63.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton63.LargeImage")));
            this.ribbonButton63.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton63.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton63.Name = "ribbonButton63";
            this.ribbonButton63.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton63.SmallImage")));
            this.ribbonButton63.Style = System.Windows.Forms.RibbonButtonStyle.DropDown;
            resources.ApplyResources(this.ribbonButton63, "ribbonButton63");
            // 
            // ribbonButton62
            // 
            this.ribbonButton62.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton62.Image")));
            this.ribbonButton62.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton62.LargeImage")));
            this.ribbonButton62.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton62.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton62.Name = "ribbonButton62";
            this.ribbonButton62.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton62.SmallImage")));
            this.ribbonButton62.Style = System.Windows.Forms.RibbonButtonStyle.DropDown;
            resources.ApplyResources(this.ribbonButton62, "ribbonButton62");
            // 
            // ribbonButton60
            // 
            this.ribbonButton60.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton60.Image")));
            this.ribbonButton60.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton60.LargeImage")));
            this.ribbonButton60.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton60.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton60.Name = "ribbonButton60";
            this.ribbonButton60.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton60.SmallImage")));
            this.ribbonButton60.Style = System.Windows.Forms.RibbonButtonStyle.DropDown;
            resources.ApplyResources(this.ribbonButton60, "ribbonButton60");
            // 
            // ribbonButton61
            // 
            this.ribbonButton61.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton61.Image")));
            this.ribbonButton61.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton61.LargeImage")));
            this.ribbonButton61.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton61.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton61.Name = "ribbonButton61";
            this.ribbonButton61.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton61.SmallImage")));
            this.ribbonButton61.Style = System.Windows.Forms.RibbonButtonStyle.DropDown;
            resources.ApplyResources(this.ribbonButton61, "ribbonButton61");
            // 
            // ribbonButton59
            // 
            this.ribbonButton59.Image = global::SolroNor.Properties.Resources.SumFillings_24;
            this.ribbonButton59.LargeImage = global::SolroNor.Properties.Resources.SumFillings_24;
            this.ribbonButton59.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton59.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton59.Name = "ribbonButton59";
            this.ribbonButton59.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton59.SmallImage")));
            this.ribbonButton59.Style = System.Windows.Forms.RibbonButtonStyle.DropDown;
            resources.ApplyResources(this.ribbonButton59, "ribbonButton59");
            // 
            // ribbonButton58
            // 
            this.ribbonButton58.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton58.Image")));
            this.ribbonButton58.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton58.LargeImage")));
            this.ribbonButton58.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton58.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButton58.Name = "ribbonButton58";
            this.ribbonButton58.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton58.SmallImage")));
            this.ribbonButton58.Style = System.Windows.Forms.RibbonButtonStyle.DropDown;
            resources.ApplyResources(this.ribbonButton58, "ribbonButton58");
            // 
            // ribbonButton25
            // 
            this.ribbonButton25.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton25.Image")));
            this.ribbonButton25.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton25.LargeImage")));
            this.ribbonButton25.Name = "ribbonButton25";
            this.ribbonButton25.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton25.SmallImage")));
            resources.ApplyResources(this.ribbonButton25, "ribbonButton25");
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemCommunicationExistController,
            this.ToolStripMenuItemCommunicationNewController,
            this.ToolStripMenuItemShowControllersInTank});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // ToolStripMenuItemCommunicationExistController
            // 
            this.ToolStripMenuItemCommunicationExistController.Name = "ToolStripMenuItemCommunicationExistController";
            resources.ApplyResources(this.ToolStripMenuItemCommunicationExistController, "ToolStripMenuItemCommunicationExistController");
            this.ToolStripMenuItemCommunicationExistController.Click += new System.EventHandler(this.ToolStripMenuItemCommunicationExistControllerEventClick);
            // 
            // ToolStripMenuItemCommunicationNewController
            // 
            this.ToolStripMenuItemCommunicationNewController.Name = "ToolStripMenuItemCommunicationNewController";
            resources.ApplyResources(this.ToolStripMenuItemCommunicationNewController, "ToolStripMenuItemCommunicationNewController");
            this.ToolStripMenuItemCommunicationNewController.Click += new System.EventHandler(this.ToolStripMenuItemCommunicationNewControllerEventClick);
            // 
            // ToolStripMenuItemShowControllersInTank
            // 
            this.ToolStripMenuItemShowControllersInTank.Name = "ToolStripMenuItemShowControllersInTank";
            resources.ApplyResources(this.ToolStripMenuItemShowControllersInTank, "ToolStripMenuItemShowControllersInTank");
            this.ToolStripMenuItemShowControllersInTank.Click += new System.EventHandler(this.ToolStripMenuItemShowControllersInTankEventClick);
            // 
            // ribbonButton16
            // 
            this.ribbonButton16.DrawDropDownIconsBar = false;
            this.ribbonButton16.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton16.Image")));
            this.ribbonButton16.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton16.LargeImage")));
            this.ribbonButton16.Name = "ribbonButton16";
            this.ribbonButton16.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton16.SmallImage")));
            resources.ApplyResources(this.ribbonButton16, "ribbonButton16");
            // 
            // ribbonButton68
            // 
            this.ribbonButton68.Image = global::SolroNor.Properties.Resources.Refresh_24;
            this.ribbonButton68.LargeImage = global::SolroNor.Properties.Resources.Refresh_24;
            this.ribbonButton68.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton68.Name = "ribbonButton68";
            this.ribbonButton68.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton68.SmallImage")));
            resources.ApplyResources(this.ribbonButton68, "ribbonButton68");
            // 
            // ribbonButton69
            // 
            this.ribbonButton69.Image = global::SolroNor.Properties.Resources.Refresh_24;
            this.ribbonButton69.LargeImage = global::SolroNor.Properties.Resources.Refresh_24;
            this.ribbonButton69.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButton69.Name = "ribbonButton69";
            this.ribbonButton69.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton69.SmallImage")));
            resources.ApplyResources(this.ribbonButton69, "ribbonButton69");
            // 
            // buttonChangeUser
            // 
            resources.ApplyResources(this.buttonChangeUser, "buttonChangeUser");
            this.buttonChangeUser.Name = "buttonChangeUser";
            this.buttonChangeUser.UseVisualStyleBackColor = true;
            this.buttonChangeUser.Click += new System.EventHandler(this.toolStripButtonLogon_Click);
            // 
            // exListBox1
            // 
            this.exListBox1.BackColor = System.Drawing.Color.White;
            this.exListBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.exListBox1, "exListBox1");
            this.exListBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.exListBox1.Name = "exListBox1";
            this.exListBox1.SelectedIndexChanged += new System.EventHandler(this.exListBox1_SelectedIndexChanged);
            this.exListBox1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.exListBox1_MouseDoubleClick);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.exListBox1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.dataGridViewStateControllerAuto, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // FormMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.buttonChangeUser);
            this.Controls.Add(this.pictureBoxzenlator);
            this.Controls.Add(this.ribbon1);
            this.Controls.Add(this.StatusStripMain);
            this.Controls.Add(this.MenuMain);
            this.Controls.Add(this.toolStripMain);
            this.DoubleBuffered = true;
            this.KeyPreview = true;
            this.MainMenuStrip = this.MenuMain;
            this.Name = "FormMain";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.Shown += new System.EventHandler(this.FormMain_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewStateControllerAuto)).EndInit();
            this.MenuMain.ResumeLayout(false);
            this.MenuMain.PerformLayout();
            this.StatusStripMain.ResumeLayout(false);
            this.StatusStripMain.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.contextMenuStripDataGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceController)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxzenlator)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
