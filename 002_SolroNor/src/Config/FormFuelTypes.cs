/*
 * Lists fuel types from the database in a grid and lets the user add or edit them, toggle whether
 * each is used, and set a new price for a day. UpdateDataGridView copies _db.FuelsType into the
 * bsFuels binding source, and the other handlers call it again after they change data. Adding and
 * editing go through AddFuelForm and the shared _db, while price changes and the UseInApp toggle
 * each open their own FendevikDB context. The caller must assign _db before the form is shown,
 * because Form_Shown loads the grid from it. Holding Shift skips both restoring and saving the
 * window position.
 */
using SolroNor.Source.Config;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using BLToolkit.Data.Linq;
using SolroNor.Utils;
using SolroNor.Data;
using NLog;


namespace SolroNor.Config
{
    public class FormFuelTypes : Form
    {
        /// <summary>
        /// Supplies the error texts used below (FuelTypeEditError, PriceChangeError, CAPTION_Error)
        /// from the assembly's SolroNor.Errors resources.
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("SolroNor.Errors", typeof(FormFuelTypes).Assembly);
        private static NLog.Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Shared database used for loading, adding, editing and saving; while it is null,
        /// UpdateDataGridView throws as soon as the form is shown.
        /// </summary>
        public FendevikDB _db = null;
        /// <summary>
        /// Only when true does bsFuels_CurrentChanged enable or disable the edit and delete
        /// buttons; when false their state is left unchanged.
        /// </summary>
        public bool CurrentUserAdmin = false;

        private IContainer components;
        private DataGridView dataGridView;
        private BindingSource bsFuels;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStrip toolStripUsers;
        public ToolStripButton btnAdd;
        private ToolStripButton btnConfig;
        public ToolStripButton btnDelete;
        private StatusStrip statusStrip;
        private DataGridViewTextBoxColumn idDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn longNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn shortNameDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn useInAppDataGridViewCheckBoxColumn;
        private DataGridViewTextBoxColumn ColumnUnits;
        private DataGridViewTextBoxColumn ColumnPrice;
        private DataGridViewButtonColumn ColumnChangePrice;

        public FormFuelTypes()
        {
            InitializeComponent();
            SolroNor.Source.Config.DoubleBuffer.DoubleBuffered(dataGridView, true);
            // Runs after InitializeComponent, so the localized text replaces the button caption
            // set in the designer code.
            ColumnChangePrice.Text = SolroNor.LocStrings.GetH("ChangePrice");
        }


        #region Form events
        /// <summary>
        /// With Shift held during load, the saved location is ignored and the window is placed at
        /// the screen origin (0, 0).
        /// </summary>
        private void FormCars_Load(object sender, EventArgs e)
        {
            if ((Control.ModifierKeys & Keys.Shift) == 0)
            {
                String loc = SolroNor.Properties.Settings.Default.FormFuelsLocation;
                this.RestoreWindowSettings(loc);
            }
            else
            {
                System.Drawing.Point loc = new System.Drawing.Point(0, 0);
                this.Location = loc;
            }
        }

        /// <summary>
        /// Before closing, the checkbox value of the current row is read from the grid, including
        /// any uncommitted edit, copied onto the bound item and written through SaveCurrent.
        /// </summary>
        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.bsFuels.Current is DbFuelsType)
            {
                (this.bsFuels.Current as DbFuelsType).UseInApp = (bool)dataGridView[this.useInAppDataGridViewCheckBoxColumn.Index, this.bsFuels.Position].EditedFormattedValue;
                SaveCurrent();
            }
            if ((Control.ModifierKeys & Keys.Shift) == 0)
            {
                this.SaveWindowSettings("FormFuelsLocation");
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            EditFuel(new DbFuelsType());
        }

        /// <summary>
        /// A null fuel, as when nothing is selected, does nothing. A cancelled dialog leaves the
        /// grid untouched, while OK reloads it whether or not the save succeeded.
        /// </summary>
        private void EditFuel(DbFuelsType fuel)
        {
            if (fuel == null) return;

            AddFuelForm f = new AddFuelForm();
            f.Fuel = fuel;
            // The Id is taken before the dialog so SetUpdateId receives the value the record had
            // when editing started.
            long fuelTypeId = f.Fuel.Id;
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    this.Cursor = Cursors.WaitCursor;

                    // Id 0 marks a new record, as created by btnAdd_Click; it is inserted and the
                    // insertion is written to the user action log.
                    if (f.Fuel.Id == 0)
                    {
                        _db.Insert(f.Fuel);
                        FendevikDbLogActionUser.Insert(string.Format(FormMain._locAction.GetString("FuelTypeInsert"), f.Fuel.LongName));
                    }
                    else
                    {
                        _db.Update(f.Fuel);
                        f.Fuel.SetUpdateId(fuelTypeId);
                    }


                }
                catch (Exception ex)
                {
                    // On failure the shared _db transaction is rolled back, the error is logged,
                    // and a message box is shown centred on this form.
                    _db.RollbackTransaction();
                    string msg = _loc.GetString("FuelTypeEditError") + "\r\n" + ex.Message;
                    _logger.Error(ex, msg);
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(msg, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }
                this.UpdateDataGridView();
            }
        }

        /// <summary>
        /// ColumnUnits is bound to MeasurementUnits and shows the text from GetMeasurementUnits
        /// instead of the stored number. ColumnPrice has no bound property and shows the default
        /// price with two decimals, e.g. 12.5 becomes "12.50"; without a default price the cell
        /// stays empty.
        /// </summary>
        private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (this.dataGridView.Columns[e.ColumnIndex].Name == "ColumnUnits")
            {
                int id = Convert.ToInt32(e.Value.ToString());
                e.Value = DbFuelsType.GetMeasurementUnits(id);
            }
            if (this.dataGridView.Columns[e.ColumnIndex].Name == "ColumnPrice")
            {
                // Uses the row index as the list index, which holds because the grid shows bsFuels
                // in list order.
                FendevikDbFuelPrices price = (bsFuels[e.RowIndex] as DbFuelsType).GetDefaultPrice();
                if (price != null)
                {
                    e.Value = price.Price.ToString("0.00");
                }
            }
        }
        #endregion


        private void Form_Shown(object sender, EventArgs e)
        {
            this.UpdateDataGridView();
        }

        /// <summary>
        /// Records are loaded ordered by Id, so the grid shows fuel types in ascending Id order.
        /// </summary>
        private void UpdateDataGridView()
        {
            var f = _db.FuelsType.OrderBy(c => c.Id);
            bsFuels.DataSource = f.ToList(); // Mono's BindingSource resets the enumerator of a query
        }

        private void btnConfig_Click(object sender, EventArgs e)
        {
            EditFuel(this.bsFuels.Current as DbFuelsType);
        }

        private void dataGridViewCars_DoubleClick(object sender, EventArgs e)
        {
            EditFuel(this.bsFuels.Current as DbFuelsType);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteFuel();
        }

        private void DeleteFuel()
        {
        }

        private void bsFuels_CurrentChanged(object sender, EventArgs e)
        {
            if (CurrentUserAdmin)
            {
                this.btnConfig.Enabled = this.btnDelete.Enabled = (this.bsFuels.Current != null);
            }
        }

        /// <summary>
        /// Writes the current item back through _db. On failure it rolls back, logs and shows the
        /// same error as EditFuel. Runs on every current-item change and on closing.
        /// </summary>
        private void SaveCurrent()
        {
            if (this.bsFuels.Current is DbFuelsType)
            {
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    _db.Update(this.bsFuels.Current as DbFuelsType);

                }
                catch (Exception ex)
                {
                    _db.RollbackTransaction();
                    string msg = _loc.GetString("FuelTypeEditError") + "\r\n" + ex.Message;
                    _logger.Error(ex, msg);
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(msg, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// BindingSource raises this when the current item changes or reports a property change, so
        /// each such change is saved at once.
        /// </summary>
        private void bsFuels_CurrentItemChanged(object sender, EventArgs e)
        {
            SaveCurrent();
        }

        /// <summary>
        /// Header clicks (RowIndex -1) are ignored. The button column opens a price dialog, and the
        /// checkbox column toggles UseInApp. After any content click the grid is reloaded.
        /// </summary>
        private void dataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dataGrid = (DataGridView)sender;
            //column button changes the price
            if (((dataGrid.Columns[e.ColumnIndex] as DataGridViewButtonColumn) != null) && e.RowIndex >= 0)
            {
                // The dialog opens only if the current fuel already has a default price, which
                // supplies the fuel id, name and starting price.
                var prices = (bsFuels.Current as DbFuelsType).GetDefaultPrice();
                if (prices != null)
                {
                    AddFuelPriceForm form = new AddFuelPriceForm(false);
                    // DateAdd is today's midnight in ticks and IdOrg is 0, so repeated changes on
                    // the same day match the lookup below.
                    FendevikDbFuelPrices newPrice = new FendevikDbFuelPrices { DateAdd = DateTime.Now.Date.Ticks, IdOrg = 0, IdFuelType = prices.IdFuelType, FuelTypeName = prices.FuelTypeName, Price = prices.Price };
                    form.FuelPrice = newPrice;

                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        using (var context = new FendevikDB())
                        {
                            try
                            {
                                this.Cursor = Cursors.WaitCursor;

                                newPrice = form.FuelPrice;
                                newPrice.DateChangeConfig = DateTime.Now.Ticks;
                                // At most one price per fuel, organization and day is kept. An
                                // existing row for that key gets the new price, otherwise a new
                                // row is inserted.
                                var priceDb = context.FuelPrices.Where(c => c.IdFuelType == newPrice.IdFuelType && c.IdOrg == newPrice.IdOrg && c.DateAdd == newPrice.DateAdd).FirstOrDefault();
                                if (priceDb != null)
                                {
                                    //Update (изменить цену, если есть на этот день)
                                    priceDb.Price = newPrice.Price;
                                    context.Update(priceDb);
                                }
                                else
                                {
                                    //Insert (добавить цену на выбраный день)
                                    context.Insert(newPrice);
                                }
                                // Every saved price change is recorded in the user action log
                                // after the insert or update.
                                FendevikDbLogActionUser.UpdatePrice(newPrice, null);
                            }
                            catch (Exception ex)
                            {
                                context.RollbackTransaction();
                                string msg = _loc.GetString("PriceChangeError") + "\r\n" + ex.Message;
                                _logger.Error(ex, msg);
                                using (new CenterWinDialog(this))
                                {
                                    MessageBox.Show(msg, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            finally
                            {
                                this.Cursor = Cursors.Default;
                            }
                        }
                    }
                }
            }
            //column checkbox is column UseInApp
            if (((dataGrid.Columns[e.ColumnIndex] as DataGridViewCheckBoxColumn) != null) && e.RowIndex >= 0)
            {
                // The grid's checkbox column is read-only, so the value is flipped here on the
                // bound item and saved through a separate context.
                DbFuelsType fuel = bsFuels.Current as DbFuelsType;
                fuel.UseInApp = !fuel.UseInApp;
                using (FendevikDB context = new FendevikDB())
                {
                    context.Update(fuel);
                }
            }
            this.UpdateDataGridView();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the read-only grid is bound to bsFuels and shows only the declared
        /// columns. All grid, binding-source, toolbar and form event handlers are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFuelTypes));
            this.dataGridView = new DataGridView();
            this.bsFuels = new BindingSource(this.components);
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripUsers = new ToolStrip();
            this.btnAdd = new ToolStripButton();
            this.btnConfig = new ToolStripButton();
            this.btnDelete = new ToolStripButton();
            this.statusStrip = new StatusStrip();
            this.idDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.longNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.shortNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.useInAppDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            this.ColumnUnits = new DataGridViewTextBoxColumn();
            this.ColumnPrice = new DataGridViewTextBoxColumn();
            this.ColumnChangePrice = new DataGridViewButtonColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsFuels)).BeginInit();
            this.toolStripUsers.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeColumns = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.AutoGenerateColumns = false;
            this.dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridView.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dataGridView.BorderStyle = BorderStyle.None;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new DataGridViewColumn[] {
                this.idDataGridViewTextBoxColumn,
                this.longNameDataGridViewTextBoxColumn,
                this.shortNameDataGridViewTextBoxColumn,
                this.useInAppDataGridViewCheckBoxColumn,
                this.ColumnUnits,
                this.ColumnPrice,
                this.ColumnChangePrice});
            this.dataGridView.DataSource = this.bsFuels;
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.CellContentClick += new DataGridViewCellEventHandler(this.dataGridView_CellContentClick);
            this.dataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dataGridView_CellFormatting);
            this.dataGridView.DoubleClick += new EventHandler(this.dataGridViewCars_DoubleClick);
            // 
            // bsFuels
            // 
            this.bsFuels.DataSource = typeof(DbFuelsType);
            this.bsFuels.Sort = "";
            this.bsFuels.CurrentChanged += new EventHandler(this.bsFuels_CurrentChanged);
            this.bsFuels.CurrentItemChanged += new EventHandler(this.bsFuels_CurrentItemChanged);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // toolStripUsers
            // 
            resources.ApplyResources(this.toolStripUsers, "toolStripUsers");
            this.toolStripUsers.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStripUsers.Items.AddRange(new ToolStripItem[] {
                this.btnAdd,
                this.btnConfig,
                this.btnDelete,
                this.toolStripSeparator1});
            this.toolStripUsers.Name = "toolStripUsers";
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnAdd.Image = SolroNor.Properties.Resources.Add_24x24;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnConfig
            // 
            resources.ApplyResources(this.btnConfig, "btnConfig");
            this.btnConfig.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnConfig.Image = SolroNor.Properties.Resources.Edit_24x24;
            this.btnConfig.Name = "btnConfig";
            this.btnConfig.Click += new EventHandler(this.btnConfig_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnDelete.Image = SolroNor.Properties.Resources.Delete_24x24;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // statusStrip
            // 
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Name = "statusStrip";
            // 
            // idDataGridViewTextBoxColumn
            // 
            this.idDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.idDataGridViewTextBoxColumn.DataPropertyName = "Id";
            resources.ApplyResources(this.idDataGridViewTextBoxColumn, "idDataGridViewTextBoxColumn");
            this.idDataGridViewTextBoxColumn.Name = "idDataGridViewTextBoxColumn";
            this.idDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // longNameDataGridViewTextBoxColumn
            // 
            this.longNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.longNameDataGridViewTextBoxColumn.DataPropertyName = "LongName";
            resources.ApplyResources(this.longNameDataGridViewTextBoxColumn, "longNameDataGridViewTextBoxColumn");
            this.longNameDataGridViewTextBoxColumn.Name = "longNameDataGridViewTextBoxColumn";
            this.longNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // shortNameDataGridViewTextBoxColumn
            // 
            this.shortNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.shortNameDataGridViewTextBoxColumn.DataPropertyName = "ShortName";
            resources.ApplyResources(this.shortNameDataGridViewTextBoxColumn, "shortNameDataGridViewTextBoxColumn");
            this.shortNameDataGridViewTextBoxColumn.Name = "shortNameDataGridViewTextBoxColumn";
            this.shortNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // useInAppDataGridViewCheckBoxColumn
            // 
            this.useInAppDataGridViewCheckBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.useInAppDataGridViewCheckBoxColumn.DataPropertyName = "UseInApp";
            resources.ApplyResources(this.useInAppDataGridViewCheckBoxColumn, "useInAppDataGridViewCheckBoxColumn");
            this.useInAppDataGridViewCheckBoxColumn.Name = "useInAppDataGridViewCheckBoxColumn";
            this.useInAppDataGridViewCheckBoxColumn.ReadOnly = true;
            // 
            // ColumnUnits
            // 
            this.ColumnUnits.DataPropertyName = "MeasurementUnits";
            resources.ApplyResources(this.ColumnUnits, "ColumnUnits");
            this.ColumnUnits.Name = "ColumnUnits";
            this.ColumnUnits.ReadOnly = true;
            // 
            // ColumnPrice
            // 
            resources.ApplyResources(this.ColumnPrice, "ColumnPrice");
            this.ColumnPrice.Name = "ColumnPrice";
            this.ColumnPrice.ReadOnly = true;
            // 
            // ColumnChangePrice
            // 
            resources.ApplyResources(this.ColumnChangePrice, "ColumnChangePrice");
            this.ColumnChangePrice.Name = "ColumnChangePrice";
            this.ColumnChangePrice.ReadOnly = true;
            this.ColumnChangePrice.Text = "Изменить цену";
            this.ColumnChangePrice.UseColumnTextForButtonValue = true;
            // 
            // FormFuelTypes
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.toolStripUsers);
            this.Controls.Add(this.statusStrip);
            this.Name = "FormFuelTypes";
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.Form_FormClosing);
            this.Load += new EventHandler(this.FormCars_Load);
            this.Shown += new EventHandler(this.Form_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsFuels)).EndInit();
            this.toolStripUsers.ResumeLayout(false);
            this.toolStripUsers.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
