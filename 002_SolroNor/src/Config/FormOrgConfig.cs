using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using SolroNor.Data;
using System.Linq;

using BLToolkit.Data.Linq;

using SolroNor;
using SolroNor.Source.Config;
using SolroNor.Data;
using SolroNor.Utils;

using NLog;
using SolroNor.Source.Utils;
using System.Drawing;

namespace SolroNor.Config
{
    public partial class FormOrgConfig : Form
    {
        public static ResourceManager _loc = new ResourceManager("SolroNor.Errors",
        typeof(FormOrgConfig).Assembly);
        public static ResourceManager _locDialogs = new ResourceManager("SolroNor.Dialogs",
        typeof(FormOrgConfig).Assembly);

        private static Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Read in Load, so it must be set before the form is shown.
        /// </summary>
        public bool CurrentUserAdmin;
        OrganisationAccountPanel panelAccount;
        OrganisationGeneralPanel panelGeneral;
        OrganisationReportPanel panelReport;
        OrganizationLimit panelLimits;
        private DateTimePicker _dtFromFilter;
        private DateTimePicker _dtToFilter;
        public Logger logger { get { return _logger; } }
        /// <summary>
        /// Used by every query in this form and passed to the journals. It must be set before Load.
        /// </summary>
        public FendevikDB DB { get; set; }
        /// <summary>
        /// The designer sets bsOrg.DataSource to a Type, so this returns null until a
        /// FendevikDbOrganizations is assigned. Load dereferences it, so the caller must set it
        /// before showing the form.
        /// </summary>
        public FendevikDbOrganizations Organization
        {
            get
            {
                return bsOrg.DataSource as FendevikDbOrganizations;
            }
            set
            {
                bsOrg.DataSource = value;
                bsOrg.ResetBindings(true);
            }
        }
        public DateTime FromFilter { get; set; }
        public DateTime ToFilter { get; set; }
        public FormOrgConfig()
        {
            InitializeComponent();

            
            Column1.Text = LocStrings.GetH("ChangePrice");
            
            panelAccount = new OrganisationAccountPanel(this, bsOrg, _loc, _locDialogs);
            
            panelGeneral = new OrganisationGeneralPanel(this);
            panelReport = new OrganisationReportPanel(this);
            panelLimits = new OrganizationLimit(this);
            OptionPanelContainer.Controls.Add(panelGeneral);
            OptionPanelContainer.Controls.Add(panelAccount);
            OptionPanelContainer.Controls.Add(panelReport);         
            OptionPanelContainer.Controls.Add(panelLimits);
            
            // Only the columns defined in the designer are shown. Columns that would be generated
            // from the bound type's properties are not added.
            panelAccount.dataGridViewTransactions.AutoGenerateColumns = false;
            dataGridViewPrices.AutoGenerateColumns = false;

            OptionsSplitContainer.Panel2Collapsed = true;
            OptionsSplitContainer.Panel2.Hide();

            panelGeneral.Dock = DockStyle.Fill; panelGeneral.Visible = true;
            panelAccount.Dock = DockStyle.Fill; panelAccount.Visible = false;
            panelPrices.Dock = DockStyle.Fill; panelPrices.Visible = false;
            panelReport.Dock = DockStyle.Fill; panelReport.Visible = false;
            panelLimits.Dock = DockStyle.Fill; panelLimits.Visible = false;
            //панель лимитов
           
           

            listBoxGroup.SelectedIndex = 0;

            // The default range runs from January 1 of the current year up to now.
            FromFilter = new DateTime(DateTime.Now.Year, 01, 1);
            ToFilter = DateTime.Now;
            _dtFromFilter = new DateTimePicker();
            _dtFromFilter.DataBindings.Add(new Binding("Value", this, "FromFilter", true));
            _dtFromFilter.Size = new System.Drawing.Size(130, 20);
            _dtFromFilter.CloseUp += new EventHandler(_dtFromFilter_CloseUp);

            _dtToFilter = new DateTimePicker();
            _dtToFilter.DataBindings.Add(new Binding("Value", this, "ToFilter", true));
            _dtToFilter.Size = new System.Drawing.Size(130, 20);
            _dtToFilter.CloseUp += new EventHandler(_dtFromFilter_CloseUp);
            // Order matters here. The first insert shifts the later items, so index 7 is counted
            // after the picker at 5 is already in place. Changing toolStrip1's items moves both
            // pickers.
            panelAccount.toolStrip1.Items.Insert(5, new ToolStripControlHost(_dtFromFilter));
            panelAccount.toolStrip1.Items.Insert(7, new ToolStripControlHost(_dtToFilter));
            // With UseOrg on, every editing page is disabled. The report page stays enabled only
            // for UserType 2.
            if (DataManager.Instance.UseOrg)
            {
                panelGeneral.Enabled = false;

                 panelLimits.Enabled = false;
                 panelPrices.Enabled = false;
                 panelAccount.Enabled = false;

                if (DataManager.Instance.CurrentUser.UserType != 2)
                {
                    panelReport.Enabled = false;
                }
            }
        }
        void _dtFromFilter_CloseUp(object sender, EventArgs e)
        {
            // The bindings above use the default OnValidation update mode, so FromFilter and
            // ToFilter may still hold old values when CloseUp fires. Both pickers share this
            // handler and copy both values before reloading.
            FromFilter = _dtFromFilter.Value;
            ToFilter = _dtToFilter.Value;
            UpdateAccountData();
        }

        void listBoxGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            DoListBoxChangeIndex();
        }

        /// <summary>
        /// The cases must match the item order of listBoxGroup: 0 general, 1 account, 2 prices, 3
        /// report, 4 limits. Validation jumps to pages by these same indexes.
        /// </summary>
        private void DoListBoxChangeIndex()
        {
            switch (listBoxGroup.SelectedIndex)
            {
                case 0:
                    panelGeneral.Show();
                    panelAccount.Hide();
                    panelLimits.Hide();
                    panelPrices.Hide();
                    panelReport.Hide();
                    break;
                case 1:
                    panelGeneral.Hide();
                    panelLimits.Hide();
                    panelAccount.Show();
                    panelPrices.Hide();
                    panelReport.Hide();
                    break;
                case 2:
                    panelGeneral.Hide();
                    panelAccount.Hide();
                    panelLimits.Hide();
                    panelPrices.Show();
                    panelReport.Hide();
                    break;
                case 3:
                    panelGeneral.Hide();
                    panelAccount.Hide();
                    panelPrices.Hide();
                    panelLimits.Hide();
                    panelReport.Show();
                    break;
                case 4:
                    panelGeneral.Hide();
                    panelAccount.Hide();
                    panelPrices.Hide();
                    panelReport.Hide();
                    panelLimits.Show();
                    break;
                default:
                    break;
            }

            // Needs a selected item; an index of -1 makes Items[...] throw.
            OptionsPanelPath.Text = listBoxGroup.Items[listBoxGroup.SelectedIndex].ToString();


        }

        private void FormUserConfig_Load(object sender, EventArgs e)
        {
            panelAccount.dataGridViewTransactions.AutoGenerateColumns = false;
            dataGridViewPrices.AutoGenerateColumns = false;

            panelGeneral.textBoxFullName.Focus();

            // Id 0 means the organization has no stored record yet, so it has no transactions or
            // prices to edit.
            if (Organization.Id == 0)
            {
                panelAccount.Enabled = false;
                panelPrices.Enabled = false;
            }
            // Load only ever disables pages. It never re-enables one that the constructor turned
            // off.
            if (!CurrentUserAdmin)
            {
                panelAccount.Enabled = false;
                panelPrices.Enabled = false;
             }

            UpdateAccountData();
            UpdatePricesData();

            UpdateOrgLimit();
        }

        private void FormUserConfig_Shown(object sender, EventArgs e)
        {

        }

        private void FormUserConfig_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only an OK close is validated; Cancel closes without checks. Setting e.Cancel keeps
            // the dialog open with the data intact.
            if (DialogResult == DialogResult.OK)
            {
                if (!ValidateData())
                {
                    e.Cancel = true;
                }
            }
        }
        /// <summary>
        /// Stops at the first failing group, so the user sees messages from one page at a time.
        /// </summary>
        private bool ValidateData()
        {
            if (!ValidateDataGeneral())
            {
                return false;
            }
            if (!ValidateDataAccount())
            {
                return false;
            }

            if (!ValidateDataLimit())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The limit box is checked as text. The localized "Unlim" entry is accepted without a
        /// range check. Any other text must parse as a UInt32 between lim and limMax.
        /// </summary>
        private bool ValidateDataLimit()
        {
            uint limMax = 42949671;
            uint lim = 0;
            
            string txtLim= panelLimits.cbOrgAbsolutLimit.Text;
            string sLangOrg = _locDialogs.GetString("Unlim");
            
            if (panelLimits.cbOrgAbsolutLimit.Text == sLangOrg)
            {
                txtLim = limMax.ToString();

                return true;

            }
            
            if (!ValidateUtils.ValidateUint32(txtLim, lim, limMax))
            {
                // Index 4 is the limits page in DoListBoxChangeIndex.
                listBoxGroup.SelectedIndex = 4;
                panelLimits.cbOrgAbsolutLimit.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(string.Format(_loc.GetString("LimitNotInRange"),lim,limMax),
                        _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }                
                return false;
            }
            return true;

        }

        /// <summary>
        /// Collects every failing rule into one message. Focus goes only to the first failing
        /// field, which is why each later check tests description.Length == 0.
        /// </summary>
        private bool ValidateDataGeneral()
        {            
            StringBuilder description = new StringBuilder();
            if (String.IsNullOrEmpty(Organization.Name))
            {
                panelGeneral.textBoxFullName.Focus();
                description.AppendLine(_loc.GetString("NameEmpty"));
            }
            if (String.IsNullOrEmpty(Organization.ShortName))
            {
                if (description.Length == 0)
                {
                    panelGeneral.textBoxShortName.Focus();
                }
                description.AppendLine(_loc.GetString("ShortNameEmpty"));
            }
            // An empty INN is allowed. A non-empty one is valid if it passes either CheckINN.IsINN
            // or CheckBIN.IIN.
            if (!String.IsNullOrEmpty(Organization.Inn) && !CheckINN.IsINN(Organization.Inn) && !CheckBIN.IIN(Organization.Inn))
            {
                if (description.Length == 0)
                {
                    panelGeneral.tbInn.Focus();
                }
                description.AppendLine(_loc.GetString("InnFormatWrong"));
            }
            
            // An empty KPP is allowed.
            if (!String.IsNullOrEmpty(Organization.Kpp) && !CheckINN.check_KPP(Organization.Kpp) )
            {
                if (description.Length == 0)
                {
                    panelGeneral.tbKpp.Focus();
                }
                description.AppendLine(_loc.GetString("KppFormatWrong"));
            }
            // The extern code is checked only while its text box is visible.
            if(panelGeneral.tbExternCode.Visible == true)
            {
                string errMsg = CheckExternCode.ValidateExternCode(panelGeneral.tbExternCode.Text, (externCode) =>
                {
                    using (var db = new FendevikDB())
                    {
                        // Excludes the organization being edited, so an unchanged code is not
                        // counted as a duplicate of itself. A short-lived FendevikDB is opened for
                        // each call and disposed.
                        return db.Organizations.Count(o => o.IsDeleted != 0 && o.ExternCode == externCode && o.Id != Organization.Id);
                    }
                });
                if (!string.IsNullOrEmpty(errMsg))
                {
                    if (description.Length == 0)
                    {
                        panelGeneral.tbExternCode.Focus();
                    }
                    description.AppendLine(errMsg);
                }
            }
            
            if (description.Length > 0)
            {
                // Switches to the general page so the focused field is visible behind the message.
                listBoxGroup.SelectedIndex = 0;
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(description.ToString(),
                        _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                return false;
            }

            return true;
        }
        private bool ValidateDataAccount()
        {
            return true;
        }
        public void UpdateAccountData()
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                // DateAdd is stored as ticks. The upper bound is the last millisecond of
                // ToFilter's day, so the time of day picked has no effect. For example, any time
                // on day D gives a bound of D 23:59:59.999, so D's transactions are included. Rows
                // are listed newest first.
                var transactions = DB.AccountTransactions.Where(c => c.IsDeleted != 0 && c.IdOrg == Organization.Id && 
                    c.DateAdd >= FromFilter.Date.Ticks && c.DateAdd <= ToFilter.Date.AddDays(1).AddMilliseconds(-1).Ticks).OrderByDescending(c=>c.DateAdd);

                panelAccount.bsTransactions.DataSource = transactions.ToList(); // Mono's BindingSource resets the enumerator of a query

                DataAccessFactory.Instance._db = new FendevikDB();
                DataAccessFactory.Instance.AccountManager.GetTotalOrganizationBalance(Organization, true);
                // The Organization object itself is unchanged, so bindings must be reset for the
                // recomputed balance to show.
                bsOrg.ResetBindings(true);
            }
            catch (Exception error)
            {
                string msgErrorNew = _loc.GetString("AccountLoadDataError") + "\r\n" + error.Message;
                _logger.Error(error, msgErrorNew);
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(msgErrorNew,
                        _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Type_limit is 1 when the checkbox is ticked, otherwise 0. Limit_Absolut is written only
        /// when unticked, so a ticked box keeps the stored absolute limit unchanged.
        /// </summary>
        public void UpdateLimits()
        {
            if (panelLimits.checkBoxLimitSumAccount.Checked == true)
            {
                Organization.Type_limit = 1;
            }
            else
            {
                Organization.Type_limit = 0;
            }
            
            {
                if(panelLimits.checkBoxLimitSumAccount.Checked == false)
                {
                    //для Unlim 
                    if (panelLimits.cbOrgAbsolutLimit.SelectedIndex == 6)
                    {
                        // The same sentinel that ValidateDataLimit uses as limMax.
                        Organization.Limit_Absolut = 42949671;
                    }
                    else
                    {
                        // Convert.ToInt64 throws on text that is not a number. ValidateDataLimit
                        // checks this same box when the dialog closes with OK.
                        Organization.Limit_Absolut = Convert.ToInt64(panelLimits.cbOrgAbsolutLimit.Text);
                    }
                }               
            }            
        }

        /// <summary>
        /// Builds one row per fuel type with UseInApp set, holding that organization's latest price
        /// by DateAdd. A type with no price gets an unsaved placeholder priced 0.
        /// </summary>
        private void UpdatePricesData()
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                var queryFuelType = DB.FuelsType.Where(ft => ft.UseInApp == true).ToList();
                List<FendevikDbFuelPrices> prices = new List<FendevikDbFuelPrices>();
                foreach (var ft in queryFuelType)
                {
                    FendevikDbFuelPrices currentPrice = DB.FuelPrices.
                        Where(price => price.IsDeleted != 0 && price.IdOrg == Organization.Id && price.IdFuelType == ft.Id).
                        OrderByDescending(price => price.DateAdd).FirstOrDefault();

                    if (currentPrice == null)
                    {
                        currentPrice = new FendevikDbFuelPrices();
                        currentPrice.IdOrg = Organization.Id;
                        currentPrice.IdFuelType = ft.Id;
                        currentPrice.Price = 0;
                    }
                    // For example, ShortName A with unit text u gives "A [u]".
                    currentPrice.FuelTypeName = ft.ShortName + " [" + DbFuelsType.GetMeasurementUnits(ft.MeasurementUnits) + "]";
                    prices.Add(currentPrice);
                }
                bsPrices.DataSource = prices;
            }
            catch (Exception error)
            {
                string msgErrorNew = _loc.GetString("PriceLoadDataError") + "\r\n" + error.Message;
                _logger.Error(error, msgErrorNew);

                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(msgErrorNew, 
                        _loc.GetString("CAPTION_Error"), 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Error);
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void UpdateOrgLimit()
        {
            try
            {
                panelLimits.cbOrgAbsolutLimit.Text = Organization.Limit_Absolut.ToString();
                // When Type_limit is 1, the box shows "0" instead of the stored Limit_Absolut.
                if (Organization.Type_limit == 1)
                {
                    panelLimits.checkBoxLimitSumAccount.Checked = true;
                    panelLimits.cbOrgAbsolutLimit.Text = "0";
                }
                else
                {
                    panelLimits.checkBoxLimitSumAccount.Checked = false;

                }
            }
            catch (Exception e)
            {
                logger.Error("Ошибка Организации " + Organization.Name + " Не записался лимит в cbOrgAbsolutLimit. Описание исключения " + e.Message);
                panelLimits.cbOrgAbsolutLimit.Text = "0";
            }
        }


        private void dataGridViewPrices_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView gridView = (DataGridView)sender;
            // RowIndex is -1 for the header, and only clicks in the button column open the price
            // editor.
            if (gridView.Columns[e.ColumnIndex] is DataGridViewButtonColumn && e.RowIndex >= 0)
            {
                FendevikDbFuelPrices currentPrice = bsPrices[e.RowIndex] as FendevikDbFuelPrices;
                if (currentPrice != null)
                {
                    AddFuelPriceForm addForm = new AddFuelPriceForm(true);
                    FendevikDbFuelPrices newPrice = new FendevikDbFuelPrices();
                    // DateAdd is today's date at midnight, in ticks. Together with fuel type and
                    // organization it is the lookup key below, so a second change on the same day
                    // overwrites that day's row instead of adding a new one.
                    newPrice.DateAdd = DateTime.Now.Date.Ticks;
                    newPrice.IdOrg = Organization.Id;
                    newPrice.IdFuelType = currentPrice.IdFuelType;
                    newPrice.FuelTypeName = currentPrice.FuelTypeName;
                    newPrice.Price = currentPrice.Price;
                    // The editor starts with the current price so the user edits from that value.
                    addForm.FuelPrice = newPrice;
                    if (addForm.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            Cursor = Cursors.WaitCursor;
                            newPrice = addForm.FuelPrice;
                            newPrice.DateChangeConfig = DateTime.Now.Ticks;
                            if (addForm.IsCheckAllOrg == false)
                            {
                                var oldPrice = DB.FuelPrices.Where(c => c.IdFuelType == newPrice.IdFuelType && c.IdOrg == newPrice.IdOrg && c.DateAdd == newPrice.DateAdd).FirstOrDefault();
                                if (oldPrice != null)
                                {
                                    oldPrice.Price = newPrice.Price;
                                    DB.Update(oldPrice);
                                }
                                else
                                {
                                    DB.Insert(newPrice);
                                }
                                FendevikDbLogActionUser.UpdatePrice(newPrice, Organization);
                            }
                            else
                            {                                
                                newPrice = addForm.FuelPrice;
                                newPrice.DateChangeConfig = DateTime.Now.Ticks;
                                // For all organizations, the same newPrice object has its IdOrg
                                // changed and is inserted again for each organization without a
                                // row for that day.
                                DB.BeginTransaction();
                                foreach (var org in DB.Organizations.Where(c => c.IsDeleted == 1).ToList())
                                {
                                    var oldPrice = DB.FuelPrices.Where(c => c.IdFuelType == newPrice.IdFuelType && c.IdOrg == org.Id && c.DateAdd == newPrice.DateAdd).FirstOrDefault();
                                    if (oldPrice != null)
                                    {
                                        oldPrice.Price = newPrice.Price;
                                        DB.Update(oldPrice);
                                    }
                                    else
                                    {
                                        newPrice.IdOrg = org.Id;
                                        DB.Insert(newPrice);
                                    }
                                    FendevikDbLogActionUser.UpdatePrice(newPrice, org);
                                }
                                DB.CommitTransaction();
                            }                            
                        }
                        catch (Exception error)
                        {
                            DB.RollbackTransaction();
                            string msgErrorNew = _loc.GetString("PriceChangeError") + "\r\n" + error.Message;
                            _logger.Error(error, msgErrorNew);
                            using (new CenterWinDialog(this))
                            {
                                MessageBox.Show(msgErrorNew,
                                   _loc.GetString("CAPTION_Error"),
                                   MessageBoxButtons.OK,
                                   MessageBoxIcon.Error);
                            }
                        }
                        finally
                        {
                            Cursor = Cursors.Default;
                        }

                        // Reloads prices and balance after the editor closes with OK, whether or
                        // not the save succeeded.
                        UpdatePricesData();
                        DataAccessFactory.Instance.AccountManager.GetTotalOrganizationBalance(Organization, true);
                        bsOrg.ResetBindings(true);
                    }
                }
            }
        }

        private void linkLabel3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
           FiltredJornalForm form = new FiltredJornalForm(_loc, _locDialogs) { Jornal = new SolroNor.Source.Config.Jornal.TransactionJornal(Organization.Id, DB, _locDialogs) };
            form.ShowDialog();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FiltredJornalForm form = new FiltredJornalForm(_loc, _locDialogs) { WithFuelsFilter = true, Jornal = new SolroNor.Source.Config.Jornal.PricesJornal(Organization.Id, DB, _locDialogs) };
            form.ShowDialog();
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            UpdateAccountData();
        }

        public void button1_Click(object sender, EventArgs e)
        {
            DataAccessFactory.Instance.AccountManager.GetTotalOrganizationBalance(Organization, true);
            bsOrg.ResetBindings(false); // ResetCurrentItem does not refresh simple bindings under Mono
        }
    }
}
