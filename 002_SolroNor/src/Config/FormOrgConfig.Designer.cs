namespace SolroNor.Config
{
    partial class FormOrgConfig
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOrgConfig));
            System.Windows.Forms.DataGridViewCellStyle priceCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.OptionsFormSplit = new System.Windows.Forms.SplitContainer();
            this.UserTreePanel = new System.Windows.Forms.Panel();
            this.listBoxGroup = new System.Windows.Forms.ListBox();
            this.CatHeaderPanel = new System.Windows.Forms.Panel();
            this.CatHeader = new System.Windows.Forms.Label();
            this.OptionsSplitContainer = new System.Windows.Forms.SplitContainer();
            this.OptionPanelContainer = new System.Windows.Forms.Panel();
            this.panelPrices = new System.Windows.Forms.Panel();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.dataGridViewPrices = new System.Windows.Forms.DataGridView();
            this.fuelTypeNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.priceDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateAddStringDataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.idPricesColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.idOrgDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.idFuelTypeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.isDeletedDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateAddDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateDeleteDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateChangeConfigDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bsPrices = new System.Windows.Forms.BindingSource(this.components);
            this.OptionsPanelPath = new System.Windows.Forms.Label();
            this.OKBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.bsOrg = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.OptionsFormSplit)).BeginInit();
            this.OptionsFormSplit.Panel1.SuspendLayout();
            this.OptionsFormSplit.Panel2.SuspendLayout();
            this.OptionsFormSplit.SuspendLayout();
            this.UserTreePanel.SuspendLayout();
            this.CatHeaderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OptionsSplitContainer)).BeginInit();
            this.OptionsSplitContainer.Panel1.SuspendLayout();
            this.OptionsSplitContainer.SuspendLayout();
            this.OptionPanelContainer.SuspendLayout();
            this.panelPrices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPrices)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsPrices)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsOrg)).BeginInit();
            this.SuspendLayout();
            // 
            // OptionsFormSplit
            // 
            resources.ApplyResources(this.OptionsFormSplit, "OptionsFormSplit");
            this.OptionsFormSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.OptionsFormSplit.Name = "OptionsFormSplit";
            // 
            // OptionsFormSplit.Panel1
            // 
            this.OptionsFormSplit.Panel1.Controls.Add(this.UserTreePanel);
            this.OptionsFormSplit.Panel1.Controls.Add(this.CatHeaderPanel);
            // 
            // OptionsFormSplit.Panel2
            // 
            this.OptionsFormSplit.Panel2.Controls.Add(this.OptionsSplitContainer);
            this.OptionsFormSplit.Panel2.Controls.Add(this.OptionsPanelPath);
            this.OptionsFormSplit.Panel2.Controls.Add(this.OKBtn);
            this.OptionsFormSplit.Panel2.Controls.Add(this.CancelBtn);
            this.OptionsFormSplit.Panel2.Controls.Add(this.label2);
            // 
            // UserTreePanel
            // 
            this.UserTreePanel.Controls.Add(this.listBoxGroup);
            resources.ApplyResources(this.UserTreePanel, "UserTreePanel");
            this.UserTreePanel.Name = "UserTreePanel";
            // 
            // listBoxGroup
            // 
            resources.ApplyResources(this.listBoxGroup, "listBoxGroup");
            this.listBoxGroup.FormattingEnabled = true;
            this.listBoxGroup.Items.AddRange(new object[] {
            resources.GetString("listBoxGroup.Items"),
            resources.GetString("listBoxGroup.Items1"),
            resources.GetString("listBoxGroup.Items2"),
            resources.GetString("listBoxGroup.Items3"),
            resources.GetString("listBoxGroup.Items4")});
            this.listBoxGroup.Name = "listBoxGroup";
            this.listBoxGroup.SelectedIndexChanged += new System.EventHandler(this.listBoxGroup_SelectedIndexChanged);
            // 
            // CatHeaderPanel
            // 
            this.CatHeaderPanel.Controls.Add(this.CatHeader);
            resources.ApplyResources(this.CatHeaderPanel, "CatHeaderPanel");
            this.CatHeaderPanel.Name = "CatHeaderPanel";
            // 
            // CatHeader
            // 
            resources.ApplyResources(this.CatHeader, "CatHeader");
            this.CatHeader.AutoEllipsis = true;
            this.CatHeader.BackColor = System.Drawing.SystemColors.ControlLight;
            this.CatHeader.ForeColor = System.Drawing.SystemColors.ControlText;
            this.CatHeader.Name = "CatHeader";
            // 
            // OptionsSplitContainer
            // 
            this.OptionsSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            resources.ApplyResources(this.OptionsSplitContainer, "OptionsSplitContainer");
            this.OptionsSplitContainer.Name = "OptionsSplitContainer";
            // 
            // OptionsSplitContainer.Panel1
            // 
            this.OptionsSplitContainer.Panel1.Controls.Add(this.OptionPanelContainer);
            this.OptionsSplitContainer.Panel2Collapsed = true;
            // 
            // OptionPanelContainer
            // 
            resources.ApplyResources(this.OptionPanelContainer, "OptionPanelContainer");
            this.OptionPanelContainer.Controls.Add(this.panelPrices);
            this.OptionPanelContainer.Name = "OptionPanelContainer";
            // 
            // panelPrices
            // 
            this.panelPrices.Controls.Add(this.linkLabel1);
            this.panelPrices.Controls.Add(this.dataGridViewPrices);
            resources.ApplyResources(this.panelPrices, "panelPrices");
            this.panelPrices.Name = "panelPrices";
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // dataGridViewPrices
            // 
            this.dataGridViewPrices.AllowUserToAddRows = false;
            this.dataGridViewPrices.AllowUserToDeleteRows = false;
            this.dataGridViewPrices.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridViewPrices, "dataGridViewPrices");
            this.dataGridViewPrices.AutoGenerateColumns = false;
            this.dataGridViewPrices.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dataGridViewPrices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewPrices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.fuelTypeNameDataGridViewTextBoxColumn,
            this.priceDataGridViewTextBoxColumn,
            this.dateAddStringDataGridViewTextBoxColumn1,
            this.Column1,
            this.idPricesColumn,
            this.idOrgDataGridViewTextBoxColumn,
            this.idFuelTypeDataGridViewTextBoxColumn,
            this.isDeletedDataGridViewTextBoxColumn,
            this.dateAddDataGridViewTextBoxColumn,
            this.dateDeleteDataGridViewTextBoxColumn,
            this.dateChangeConfigDataGridViewTextBoxColumn});
            this.dataGridViewPrices.DataSource = this.bsPrices;
            this.dataGridViewPrices.MultiSelect = false;
            this.dataGridViewPrices.Name = "dataGridViewPrices";
            this.dataGridViewPrices.ReadOnly = true;
            this.dataGridViewPrices.RowHeadersVisible = false;
            this.dataGridViewPrices.RowTemplate.Height = 30;
            this.dataGridViewPrices.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewPrices.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewPrices_CellContentClick);
            // 
            // fuelTypeNameDataGridViewTextBoxColumn
            // 
            this.fuelTypeNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.fuelTypeNameDataGridViewTextBoxColumn.DataPropertyName = "FuelTypeName";
            resources.ApplyResources(this.fuelTypeNameDataGridViewTextBoxColumn, "fuelTypeNameDataGridViewTextBoxColumn");
            this.fuelTypeNameDataGridViewTextBoxColumn.Name = "fuelTypeNameDataGridViewTextBoxColumn";
            this.fuelTypeNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // priceDataGridViewTextBoxColumn
            // 
            this.priceDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.priceDataGridViewTextBoxColumn.DataPropertyName = "Price";
            priceCellStyle.Format = "N2";
            priceCellStyle.NullValue = "0";
            this.priceDataGridViewTextBoxColumn.DefaultCellStyle = priceCellStyle;
            resources.ApplyResources(this.priceDataGridViewTextBoxColumn, "priceDataGridViewTextBoxColumn");
            this.priceDataGridViewTextBoxColumn.Name = "priceDataGridViewTextBoxColumn";
            this.priceDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dateAddStringDataGridViewTextBoxColumn1
            // 
            this.dateAddStringDataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dateAddStringDataGridViewTextBoxColumn1.DataPropertyName = "DateAddString";
            resources.ApplyResources(this.dateAddStringDataGridViewTextBoxColumn1, "dateAddStringDataGridViewTextBoxColumn1");
            this.dateAddStringDataGridViewTextBoxColumn1.Name = "dateAddStringDataGridViewTextBoxColumn1";
            this.dateAddStringDataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Text = "Изменить цену";
            this.Column1.UseColumnTextForButtonValue = true;
            // 
            // idPricesColumn
            // 
            this.idPricesColumn.DataPropertyName = "Id";
            resources.ApplyResources(this.idPricesColumn, "idPricesColumn");
            this.idPricesColumn.Name = "idPricesColumn";
            this.idPricesColumn.ReadOnly = true;
            // 
            // idOrgDataGridViewTextBoxColumn
            // 
            this.idOrgDataGridViewTextBoxColumn.DataPropertyName = "IdOrg";
            resources.ApplyResources(this.idOrgDataGridViewTextBoxColumn, "idOrgDataGridViewTextBoxColumn");
            this.idOrgDataGridViewTextBoxColumn.Name = "idOrgDataGridViewTextBoxColumn";
            this.idOrgDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // idFuelTypeDataGridViewTextBoxColumn
            // 
            this.idFuelTypeDataGridViewTextBoxColumn.DataPropertyName = "IdFuelType";
            resources.ApplyResources(this.idFuelTypeDataGridViewTextBoxColumn, "idFuelTypeDataGridViewTextBoxColumn");
            this.idFuelTypeDataGridViewTextBoxColumn.Name = "idFuelTypeDataGridViewTextBoxColumn";
            this.idFuelTypeDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // isDeletedDataGridViewTextBoxColumn
            // 
            this.isDeletedDataGridViewTextBoxColumn.DataPropertyName = "IsDeleted";
            resources.ApplyResources(this.isDeletedDataGridViewTextBoxColumn, "isDeletedDataGridViewTextBoxColumn");
            this.isDeletedDataGridViewTextBoxColumn.Name = "isDeletedDataGridViewTextBoxColumn";
            this.isDeletedDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dateAddDataGridViewTextBoxColumn
            // 
            this.dateAddDataGridViewTextBoxColumn.DataPropertyName = "DateAdd";
            resources.ApplyResources(this.dateAddDataGridViewTextBoxColumn, "dateAddDataGridViewTextBoxColumn");
            this.dateAddDataGridViewTextBoxColumn.Name = "dateAddDataGridViewTextBoxColumn";
            this.dateAddDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dateDeleteDataGridViewTextBoxColumn
            // 
            this.dateDeleteDataGridViewTextBoxColumn.DataPropertyName = "DateDelete";
            resources.ApplyResources(this.dateDeleteDataGridViewTextBoxColumn, "dateDeleteDataGridViewTextBoxColumn");
            this.dateDeleteDataGridViewTextBoxColumn.Name = "dateDeleteDataGridViewTextBoxColumn";
            this.dateDeleteDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dateChangeConfigDataGridViewTextBoxColumn
            // 
            this.dateChangeConfigDataGridViewTextBoxColumn.DataPropertyName = "DateChangeConfig";
            resources.ApplyResources(this.dateChangeConfigDataGridViewTextBoxColumn, "dateChangeConfigDataGridViewTextBoxColumn");
            this.dateChangeConfigDataGridViewTextBoxColumn.Name = "dateChangeConfigDataGridViewTextBoxColumn";
            this.dateChangeConfigDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // bsPrices
            // 
            this.bsPrices.DataSource = typeof(SolroNor.Data.FendevikDbFuelPrices);
            // 
            // OptionsPanelPath
            // 
            resources.ApplyResources(this.OptionsPanelPath, "OptionsPanelPath");
            this.OptionsPanelPath.AutoEllipsis = true;
            this.OptionsPanelPath.BackColor = System.Drawing.SystemColors.Highlight;
            this.OptionsPanelPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.OptionsPanelPath.ForeColor = System.Drawing.SystemColors.Info;
            this.OptionsPanelPath.Name = "OptionsPanelPath";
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
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Name = "label2";
            // 
            // bsOrg
            // 
            this.bsOrg.DataSource = typeof(SolroNor.Data.FendevikDbOrganizations);
            // 
            // FormOrgConfig
            // 
            this.AcceptButton = this.OKBtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.Controls.Add(this.OptionsFormSplit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormOrgConfig";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormUserConfig_FormClosing);
            this.Load += new System.EventHandler(this.FormUserConfig_Load);
            this.Shown += new System.EventHandler(this.FormUserConfig_Shown);
            this.OptionsFormSplit.Panel1.ResumeLayout(false);
            this.OptionsFormSplit.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OptionsFormSplit)).EndInit();
            this.OptionsFormSplit.ResumeLayout(false);
            this.UserTreePanel.ResumeLayout(false);
            this.CatHeaderPanel.ResumeLayout(false);
            this.OptionsSplitContainer.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OptionsSplitContainer)).EndInit();
            this.OptionsSplitContainer.ResumeLayout(false);
            this.OptionPanelContainer.ResumeLayout(false);
            this.panelPrices.ResumeLayout(false);
            this.panelPrices.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPrices)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsPrices)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsOrg)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel OptionPanelContainer;
        private System.Windows.Forms.Panel UserTreePanel;
        private System.Windows.Forms.ListBox listBoxGroup;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.SplitContainer OptionsFormSplit;
        private System.Windows.Forms.Panel CatHeaderPanel;
        private System.Windows.Forms.Label CatHeader;
        private System.Windows.Forms.SplitContainer OptionsSplitContainer;
        private System.Windows.Forms.Label OptionsPanelPath;
        private System.Windows.Forms.Button CancelBtn;
        public System.Windows.Forms.Button OKBtn;
        private System.Windows.Forms.BindingSource bsOrg;
        private System.Windows.Forms.Panel panelPrices;
        private System.Windows.Forms.DataGridView dataGridViewPrices;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.BindingSource bsPrices;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.DataGridViewTextBoxColumn fuelTypeNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn priceDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateAddStringDataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewButtonColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn idPricesColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn idOrgDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn idFuelTypeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn isDeletedDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateAddDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateDeleteDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateChangeConfigDataGridViewTextBoxColumn;
    }
}
