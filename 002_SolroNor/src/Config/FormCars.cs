/*
 * Shows the cars in a grid and lets the user add, edit and delete cars, import them from Excel and
 * export them to Excel, with filters by organization, by RFID tag number and by typed car number.
 * The caller sets _db and CurrentUserAdmin before the form is shown. On Shown, the organization
 * filter is filled, the grid is loaded and the search box is bound to a Filter object.
 * UpdateDataGridView rebuilds the in-memory _cars list from DataManager and passes it to
 * SetSortDataGridView, which orders it by the column index in _columnClickSort and binds it to the
 * grid. Each add, edit, delete, import or export that goes ahead ends with UpdateDataGridView, so
 * the grid is reloaded afterwards.
 */
using SolroNor.Config;
using SolroNor.Data;
using SolroNor.Source.Config;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BLToolkit.Data.Linq;
using System.Resources;
using SolroNor.Source.Data;
using SolroNor.Utils;
using SolroNor.Properties;
using SolroNor.Config;

namespace SolroNor.Config
{
    public partial class FormCars : Form
    {
        /// <summary>
        /// Holds the current car-number search text, and at most one entry:
        /// _filterDgv_PropertyChanged clears it and adds back only a non-empty Number.
        /// </summary>
        private List<string> filtersCars = new List<string>();
        /// <summary>
        /// Source of the binding set up in FormCars_Shown: each edit of textBoxSearchCars writes
        /// its Number property.
        /// </summary>
        private readonly Filter _filterDgv = new Filter();

        /// <summary>
        /// Dialog captions and prompts are read from the Dialogs resource set.
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(FormCars).Assembly);
        /// <summary>
        /// Error message prefixes come from the separate Errors resource set.
        /// </summary>
        public static ResourceManager _loc2 = new ResourceManager("SolroNor.Errors", typeof(FormCars).Assembly);
        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The organization combo box is bound here to bsOrgs, which the designer creates empty;
        /// FillOrgsFilter gives it its real list later, on Shown.
        /// </summary>
        public FormCars()
        {
            InitializeComponent();

            // The ComboBox inside the ToolStripComboBox is bound, so SelectedItem returns
            // FendevikDbOrganizations objects, which UpdateDataGridView and FindCars cast.
            _orgsBox.ComboBox.DataSource = bsOrgs;
            _orgsBox.ComboBox.DisplayMember = "ShortName";
            _orgsBox.ComboBox.DropDownStyle = ComboBoxStyle.DropDown;
        }

        /// <summary>
        /// Must be set by the caller before any add, edit or delete. OrganizationList also stays
        /// null while this is null.
        /// </summary>
        public FendevikDB _db;
        /// <summary>
        /// When false, ConfigCar still opens the car dialog but disables its OK button, so changes
        /// can't be confirmed.
        /// </summary>
        public bool CurrentUserAdmin;

        /// <summary>
        /// In-memory snapshot of the filtered car list. SetSortDataGridView reorders it, and both
        /// FindCars and the export read it.
        /// </summary>
        private IQueryable<FendevikDbCars> _cars;
        /// <summary>
        /// Index of the grid column to sort by, set by a header click. It starts at 0, which sorts
        /// by Id.
        /// </summary>
        private int _columnClickSort;
        private List<FendevikDbOrganizations> _OrganizationList;
        /// <summary>
        /// Lazily loads the organizations once, the first time they are read after _db is set.
        /// Later reads reuse the cached list, so organizations added later are not seen until the
        /// form is reopened.
        /// </summary>
        private List<FendevikDbOrganizations> OrganizationList
        {
            get
            {
                if (_db != null && _OrganizationList == null)
                {
                    _OrganizationList = GetOrganizations();
                }
                return _OrganizationList;
            }
        }

        private void FormCars_Load(object sender, EventArgs e)
        {
            string config;
            // Holding Shift while the form opens skips the saved window placement and puts the
            // form at the top-left corner. This is a way back when the stored location is off
            // screen.
            if ((ModifierKeys & Keys.Shift) == 0)
            {
                config = SolroNor.Properties.Settings.Default.FormCarsLocation;        
                this.RestoreWindowSettings(config);
            }
            else
            {
                var loc = new Point(0, 0);
                this.Location = loc;
            }
        }
        private void FillOrgsFilter()
        {
            // GetOrganizations returns a new list each call, so inserting the "All" entry here
            // does not change the cached OrganizationList.
            var bmarkOrgs = GetOrganizations();
            // The "All" entry, with Id -1, is added only when there is more than one organization.
            // With a single organization, index 0 is that organization itself.
            if (bmarkOrgs.Count > 1)
            {
                var orgFilterAll
                    = new FendevikDbOrganizations
                    {
                        Id = -1,
                        ShortName = _loc.GetString("_All_"),
                    };
                bmarkOrgs.Insert(0, orgFilterAll);
            }

            this.bsOrgs.DataSource = bmarkOrgs;
            
            // The handler is attached only after the data source is set, so selection changes
            // raised while the list is bound don't reload the grid. Calling this method a second
            // time would attach the handler twice.
            _orgsBox.SelectedIndexChanged += _dtFilter_ValueChanged;
        }
        private void _dtFilter_ValueChanged(object sender, EventArgs e)
        {
            // Keeps bsOrgs' current item in step with the combo box before the grid is reloaded.
            bsOrgs.Position = _orgsBox.SelectedIndex;
            this.UpdateDataGridView();
        }
        private void FormCars_FormClosing(object sender, FormClosingEventArgs e)
        {
            // As in FormCars_Load, holding Shift on close leaves the stored window location
            // unchanged.
            if ((ModifierKeys & Keys.Shift) == 0)
            {
                this.SaveWindowSettings("FormCarsLocation");
            }
        }
        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddCar();
        }
        /// <summary>
        /// Builds the organization list for the current user. A load error is shown to the user and
        /// the method goes on with whatever was added, which may be an empty list.
        /// </summary>
        private List<FendevikDbOrganizations> GetOrganizations()
        {
            var list = new List<FendevikDbOrganizations>();
            try
            {
                this.Cursor = Cursors.WaitCursor;
                list.AddRange(DataManager.Instance.GetOrganizationsListForUser());
            }
            catch (Exception ex)
            {
                var text = _loc2.GetString("LoadOrgListErr") + "\r\n" + ex.Message;
                AppNotificationManager.Instance.ShowError(text, ex, this);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            // With organizations in use, the list is returned as loaded. Otherwise a "not set"
            // entry with Id 0 is put first, so cars without an organization can be picked and
            // filtered.
            if (DataManager.Instance.UseOrg)
            {
                return list;
            }

            var org = new FendevikDbOrganizations
            {
                Id = 0,
                ShortName = _loc.GetString("_NotSet_"),
                Name = _loc.GetString("_NotSet_"),
            };
            list.Insert(0, org);

            return list;
        }
        private void AddCar()
        {
            // The dialog gets a blank car, pre-set to the current organization when organizations
            // are in use. Cancelling returns before the try block, so the grid is not reloaded.
            var form = new FormCarConfig();
            
            FendevikDbCars record = new FendevikDbCars();
            
            if (DataManager.Instance.UseOrg)
            {
                record.IdOrg = DataManager.Instance.CurrentOrg.Id;
            }
        
            form.Car = record;
            form.OrganizationList = OrganizationList;
            
            if (form.ShowDialog(this) != DialogResult.OK)
                return;

            try
            {
                this.Cursor = Cursors.WaitCursor;
                record = form.Car;
                // Both timestamps are stored as DateTime ticks, the same form used for DateDelete
                // and LastDate elsewhere in this form.
                record.DateAdd = DateTime.Now.Ticks;
                record.DateChangeConfig = DateTime.Now.Ticks;
                _db.Insert(record);
                
                // The insert does not hand back the generated Id. The newest row matching the
                // dialog's RFID key, model and number is read back instead, and its Id is copied
                // into record, because SaveDataPanelControllers needs the stored car.
                var car = _db.Cars.Where(c => c.RfidKey == form.Car.RfidKey && c.Model == form.Car.Model && c.Number == form.Car.Number).OrderByDescending(c => c.Id).First();
                record.Id = car.Id;

                form.SaveDataPanelControllers(_db, record);
                FendevikDbLogActionUser.Insert(String.Format(FormMain._locAction.GetString("CarInsert"), record.Number, 
                                                                            record.RfidKey, 
                                                                            record.DayLimit, 
                                                                            record.MonthLimit));
            }
            catch (Exception ex)
            {
                // On any failure during insert, read-back, panel save or log write, the
                // transaction is rolled back, and the error is logged and shown. The grid is still
                // reloaded afterwards.
                _db.RollbackTransaction();
                var text = _loc2.GetString("AddNewCarErr") + "\r\n" + ex.Message;
                _logger.Error(ex, text);
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(text, _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
    
            UpdateDataGridView();

        }
        private void FormCars_Shown(object sender, EventArgs e)
        {
            FillOrgsFilter();
            UpdateDataGridView();
            _filterDgv.PropertyChanged += _filterDgv_PropertyChanged;
            Binding binding = new Binding("Text", _filterDgv, "Number");
            binding.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
            textBoxSearchCars.DataBindings.Add(binding);
        }
        private void btnConfig_Click(object sender, EventArgs e)
        {
            ConfigCar();
        }

        private void dataGridViewCars_DoubleClick(object sender, EventArgs e)
        {
            ConfigCar();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteCar();
        }

        private void DeleteCar()
        {
            // The grid has MultiSelect off and full-row selection, so at most one row is
            // processed. With no selection nothing is asked.
            if (dataGridViewCars.SelectedRows.Count == 0)
            {
                return;
            }
            using (new CenterWinDialog(this))
            {
                if (MessageBox.Show(_loc.GetString("DoDeleteVehicle"),
                                    _loc.GetString("CAPTION_Confirmation"),
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
            }

            try
            {
                foreach (DataGridViewRow row in dataGridViewCars.SelectedRows)
                {
                    this.Cursor = Cursors.WaitCursor;
                    // Cell 0 is read as the car Id. This relies on the first grid column being Id,
                    // the same column that sort case 0 uses.
                    string cellValue = dataGridViewCars.Rows[row.Index].Cells[0].Value.ToString();
                    int indexDelete = int.Parse(cellValue);

                    var query = _db.Cars.Where(c => c.Id == indexDelete);
                    var car = query.First();
                    // The car row is kept: it is updated with IsDeleted set to 0 and a DateDelete
                    // timestamp. Its controller links and limits are then removed from
                    // ControllerCars and CarsLimit by IdCar.
                    car.IsDeleted = 0;
                    car.DateDelete = DateTime.Now.Ticks;
                   
                    _db.Update(car);
                    _db.ControllerCars.Where(p => p.IdCar == car.Id).Delete();
                    _db.CarsLimit.Where(p => p.IdCar == car.Id).Delete();
                    FendevikDbLogActionUser.Insert(String.Format(FormMain._locAction.GetString("CarDelete"), car.Number));
                }
            }
            catch (Exception ex)
            {
                // A failure rolls back, logs and reports, and the grid is reloaded either way.
                _db.RollbackTransaction();
                var text = _loc2.GetString("DeleteCarErr") + "\r\n" + ex.Message;
                _logger.Error(ex, text);
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(text, _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }

            UpdateDataGridView();
        }

        private void ConfigCar()
        {
            //Проверка, что одна строка выделена
            if (dataGridViewCars.SelectedRows.Count != 1)
            {
                return;
            }
            // Id comes from column 0 of the selected row, as in DeleteCar.
            int cell = dataGridViewCars.SelectedRows[0].Index;
            string cellValue = dataGridViewCars.Rows[cell].Cells[0].Value.ToString();
            int idRecord = int.Parse(cellValue);

            try
            {
                // The wait cursor is set before the dialog opens. The finally block resets it on
                // every path, including the cancel return, which also skips the grid reload.
                this.Cursor = Cursors.WaitCursor;

                var form = new FormCarConfig();
                var query = _db.Cars.Where(c => c.Id == idRecord);
                form.Car = query.First();
                form.OrganizationList = OrganizationList;
                if (CurrentUserAdmin)
                    form.OKBtn.Enabled = true;
                else
                    form.OKBtn.Enabled = false;

                // A copy of the car is taken before the dialog edits form.Car, so UpdateCar can
                // log the old and new values side by side.
                var oldCar = form.Car.Clone() as FendevikDbCars;
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;

                // Only a confirmed dialog reaches this point. The change timestamp is refreshed
                // and the car row is written before the panel data.
                form.Car.DateChangeConfig = DateTime.Now.Ticks;
                _db.Update(form.Car);
                var newCar = form.Car;

                //Панели сохраняются в последнюю очередь
                form.SaveDataPanelControllers(_db, form.Car);
                FendevikDbLogActionUser.UpdateCar(oldCar, newCar);

            }
            catch (Exception ex)
            {
                // As in AddCar, any failure rolls back, logs and shows the error.
                _db.RollbackTransaction();
                var text = _loc2.GetString("ChangeCarErr") + "\r\n" + ex.Message;
                _logger.Error(ex, text);
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(text, _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            
            UpdateDataGridView();

        }

        private void tbsExcelImport_Click(object sender, EventArgs e)
        {
            using (new CenterWinDialog(this))
            { 
                // The import needs a specific organization. Index 0 is the "All" entry, and when
                // organizations are not in use, index 1 is the "not set" entry. Only index 2 and
                // above pass this check.
                if (_orgsBox.SelectedIndex < 2)
                {
                    MessageBox.Show(_loc.GetString("ChooseOrganisation"),
                                            _loc.GetString("CAPTION_Warning"),
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning);
                    return;
                }
            }

            if (openFileDialog1.ShowDialog() != DialogResult.OK)
                return;

            try
            {
                ExcelImport.FileName = openFileDialog1.FileName;
                // The spreadsheet is parsed into car configs plus a list of parse errors. Any
                // parse error cancels the whole import and lists the errors in a non-modal window
                // instead.
                ExcelImport.GetCars(out List <ExcelCarConfig> list_config, out List<string> list_error);

                if (list_error.Count() == 0)
                {
                    using (new CenterWinDialog(this))
                    {
                        // The confirmation text is built from two resource parts around the number
                        // of cars read, e.g. "… 12 …" for twelve rows.
                        if (MessageBox.Show(_loc.GetString("DoAddVehicleFromFile1") + " " + list_config.Count() + " " + _loc.GetString("DoAddVehicleFromFile2"),
                                        _loc.GetString("CAPTION_Info"),
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) != DialogResult.Yes)
                            return;
                    }
                        
                    // Database errors for single rows come back in list_error_2 and are shown in
                    // the same kind of error window.
                    AddCarFromExcel(list_config, out List<string> list_error_2);
                    if (list_error_2.Count() != 0)
                    {
                        FormShowListError FormErr = new FormShowListError();        
                        FormErr.textBoxError.Lines = list_error_2.ToArray();
                        FormErr.Show(this);
                    }
                }
                else
                {
                    FormShowListError FormErr = new FormShowListError();        
                    FormErr.textBoxError.Lines = list_error.ToArray();
                    FormErr.Show(this);
                }
            }
            catch (Exception ex)
            {
                var text = _loc2.GetString("ImportListCarErr") + "\r\n" + ex.Message;
                _logger.Error(ex, text);
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(text, 
                        _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // The grid is reloaded after the import or after any error, but not after the early
            // returns above.
            UpdateDataGridView();
        }

        private void AddCarFromExcel(List<ExcelCarConfig> list_config, out List<string> list_error)
        {
            list_error = new List<string>();
            // This outer connection is used only to roll back if a row fails. Each row gets its
            // own FendevikDB below.
            using (var db = new FendevikDB())
            {
                var FendevikDbOrganizations = GetOrganizations();
                // Maps the combo box index back to GetOrganizations' list, which lacks the leading
                // "All" entry. For example, with the filter list [All, not set, A, B], index 3
                // gives GetOrganizations()[2], which is B.
                var org_id = FendevikDbOrganizations[_orgsBox.SelectedIndex - 1];
                try
                {
                    foreach (ExcelCarConfig car in list_config)
                    {
                        using (var db_ = new FendevikDB())
                        {
                            var newCar = new FendevikDbCars()
                            {
                                Id = car.ID,
                                Number = car.Number,
                                Model = car.Model,
                                TypeAuth = car.TypeAuth,
                                RfidKeySize = car.RfidNumber.Length/2,
                                RfidKey = car.RfidNumber,
                                Password = car.Password,
                                DayLimit = car.LimitDay,
                                MonthLimit = car.LimitMonth,
                                LastDate = DateTime.Now.Date.AddYears(10).Ticks,
                                IsDeleted = 1,
                                DateAdd = DateTime.Now.Ticks,
                                DateChangeConfig = DateTime.Now.Ticks,
                                DateDelete = 0,
                                IdOrg = org_id.Id,
                                ExternCode = car.ExternCode,
                            };

                            // The Id comes from the spreadsheet. A car with that Id in the chosen
                            // organization is updated in place. Any other row is inserted with
                            // that Id.
                            var newQuery = from c in db_.Cars where c.IdOrg == org_id.Id && newCar.Id == c.Id select c;
                            if (newQuery.ToList().Count == 1)
                                db_.Update(newCar);
                            else
                            {
                                // The insert runs as raw SQL on the shared FendevikDBConnection. It
                                // is opened if needed and closed again after each row.
                                var query = newCar.Insert();

                                if (FendevikDBConnection.Connection.State != ConnectionState.Open)
                                    FendevikDBConnection.Connection.Open();
                                var com = FendevikDBConnection.Connection.CreateCommand();
                                com.CommandText = query;
                                com.ExecuteNonQuery();

                                FendevikDBConnection.Connection.Close();  
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception in any row ends the loop, and it is reported once here.
                    db.RollbackTransaction();
                    var text = _loc2.GetString("ImportListCarDBErr") + "\r\n" + ex.Message;
                    _logger.Error(ex, text);
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(text,_loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private void dataGridViewCars_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e) {

            try
            {
                // Resets the previously highlighted header and marks the clicked one in light
                // blue. Any exception while recolouring is ignored, so the sort below still runs.
                dataGridViewCars.Columns[_columnClickSort].HeaderCell.Style.BackColor = SystemColors.Control;
                _columnClickSort = e.ColumnIndex;
                dataGridViewCars.Columns[_columnClickSort].HeaderCell.Style.BackColor = Color.LightBlue;
            }
            catch { }
            
            SetSortDataGridView();
        }

        /// <summary>
        /// Неудаленные машины (организации пользователя, если UseOrg), с названием организации; выбранная в фильтре
        /// организация (кроме "Все", Id -1) и номер метки из toolStripTextBox1 сужают список. Порядок - по колонке сортировки.
        /// </summary>
        private void UpdateDataGridView()
        {
            // Every call reloads the whole car list from DataManager, so it reflects adds and
            // deletes made since the last load.
            IEnumerable<FendevikDbCars> cars = DataManager.Instance.GetCarsList();
            var orgs = OrganizationList ?? new List<FendevikDbOrganizations>();
            foreach (var car in cars)
            {
                // Fills each car's display name from the cached organizations. It stays null when
                // no organization has the car's IdOrg, for example when the list failed to load.
                car.OrgName = orgs.Where(o => o.Id == car.IdOrg).Select(o => o.ShortName).FirstOrDefault();
            }
            var org = _orgsBox.SelectedItem as FendevikDbOrganizations;
            if (org != null && org.Id != -1)
            {
                // The "not set" entry has Id 0, so picking it shows only cars whose IdOrg is 0.
                cars = cars.Where(c => c.IdOrg == org.Id);
            }
            string rfid = toolStripTextBox1.Text.Trim();
            if (rfid.Length != 0)
            {
                // The RFID text is trimmed and must match RfidKey exactly. For example, " 0AFF "
                // matches a key of "0AFF", but "0aff" does not.
                cars = cars.Where(c => c.RfidKey == rfid);
            }
            // The result is materialized so that later sorting and FindCars' filtering work on
            // objects in memory, not on a new database query.
            _cars = cars.ToList().AsQueryable();
            SetSortDataGridView();
        }

        private void SetSortDataGridView()
        {
            // Each case maps a grid column index to a car property. The date columns sort by their
            // string forms, so their order follows the text, not the date. Any index outside 0–8
            // falls back to Id.
            switch (_columnClickSort)
            {
                case 0:
                    _cars = _cars.OrderBy(c => c.Id);
                    break;
                case 1:
                    _cars = _cars.OrderBy(c => c.Number);
                    break;
                case 2:
                    _cars = _cars.OrderBy(c => c.Model);
                    break;
                case 3:
                    _cars = _cars.OrderBy(c => c.OrgName);
                    break;
                case 4:
                    _cars = _cars.OrderBy(c => c.TypeAuthString);
                    break;
                case 5:
                    _cars = _cars.OrderBy(c => c.DayLimit);
                    break;
                case 6:
                    _cars = _cars.OrderBy(c => c.MonthLimit);
                    break;
                case 7:
                    _cars = _cars.OrderBy(c => c.LastDateString);
                    break;
                case 8:
                    _cars = _cars.OrderBy(c => c.DateChangeConfigString);
                    break;
                default:
                    _cars = _cars.OrderBy(c => c.Id);
                    break;
            }
            this.bindingSourceCars.Position = 0; // Mono's grid goes to the old position in the new list, past the end once a car is deleted
            // A new list is bound each time, so the grid shows the freshly sorted order.
            this.bindingSourceCars.DataSource = _cars.ToList();
            // The grid shows the cars' own columns (RowPostPaint sizes nine); Mono's grid makes them only when it is bound.
            if (dataGridViewCars.Columns.Count == 0 && _cars.Any()) { dataGridViewCars.AutoGenerateColumns = true; dataGridViewCars.DataSource = null; dataGridViewCars.DataSource = bindingSourceCars; }
            DoubleBuffer.DoubleBuffered(dataGridViewCars, true);
        }

        private void toolStripButtonExport_Click(object sender, EventArgs e)
        {
            using (new CenterWinDialog(this))
            {
                // Same organization check as the import.
                if (_orgsBox.SelectedIndex < 2)
                {
                    MessageBox.Show(_loc.GetString("ChooseOrganisation"),
                                            _loc.GetString("CAPTION_Warning"),
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning);
                    return;
                }
            }
            SaveFileDialog SaveFileDlg = new SaveFileDialog();
            SaveFileDlg.Filter = "Excel файл (*.xlsx)|*.xlsx";

            var result = SaveFileDlg.ShowDialog();
            if(result == DialogResult.OK)
            {
                try
                {
                    ExcelExport.FileName = SaveFileDlg.FileName;
                    // Exports the current _cars snapshot: the organization and RFID filters and
                    // sort order apply, but the typed number search in FindCars does not.
                    ExcelExport.GetCars(_cars.ToList());
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, ex.Message);
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(ex.Message, _loc.GetString("CAPTION_Error"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            UpdateDataGridView();
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            FormRfid formRfid = new FormRfid();
            var result = formRfid.ShowDialog();
            if (result == DialogResult.OK)
            {
                // A Bsize of 0 means no tag was read, and the filter is left as it was.
                if(formRfid.Rfid_UID.Bsize != 0) //Если метка найдена
                {
                    RFID_Uid Rfid_UID = formRfid.Rfid_UID;

                    // Each UID byte becomes two upper-case hex digits. For example, the bytes 0x0A
                    // and 0xFF give "0AFF", which UpdateDataGridView then matches against RfidKey.
                    StringBuilder buffer = new StringBuilder(Rfid_UID.Bsize * 2);
                    for (int i = 0; i < Rfid_UID.Bsize; i++)
                    {
                        buffer.AppendFormat("{0:X2}", Rfid_UID.UidByte[i]);
                    }

                    toolStripTextBox1.Text = buffer.ToString();
                    UpdateDataGridView();
                }
            }
        }

        private void toolStripTextBox1_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter applies the RFID text typed by hand. Other keys only edit it.
            if (e.KeyCode == Keys.Return)
            {
                UpdateDataGridView();
            }
        }

        /// <summary>
        /// Works only with exactly one filter string and searches within the current _cars
        /// snapshot. It keeps cars whose number contains the text or whose IsDeleted is 0, and the
        /// result is bound directly, without sorting again.
        /// </summary>
        public void FindCars(List<string> filters)
        {
            
            if (filters.Count == 1)
            {              
                var query = _cars.Where(c => c.Number.Contains(filters.First()) == true || c.IsDeleted == 0);

                // Index 0 is skipped because it is the "All" entry whenever there is more than one
                // organization.
                if (_orgsBox.SelectedIndex > 0)
                {
                    var org = (FendevikDbOrganizations)_orgsBox.SelectedItem;
                    query = query.Where(c => c.IdOrg == org.Id);
                }
                
                bindingSourceCars.DataSource = query.ToList();
            }
        }

        /// <summary>
        /// Each edit of the search box updates Filter.Number through the binding and lands here.
        /// Non-empty text runs FindCars. Clearing the box reloads the full filtered list.
        /// </summary>
        private void _filterDgv_PropertyChanged(object sender, PropertyChangedEventArgs e) {           
            filtersCars.Clear();

            if (!String.IsNullOrEmpty(_filterDgv.Number))
            {
                filtersCars.Add(_filterDgv.Number);
            }

            if (filtersCars.Count == 1)
            {
                this.FindCars(filtersCars);
            }
            else if (filtersCars.Count == 0)
            {
                this.UpdateDataGridView();
            }
        }

        /// <summary>
        /// Runs on every painted row and sets fixed widths for columns 0, 1, 2, 7 and 8. It
        /// therefore expects the grid to have at least nine columns, as SetSortDataGridView's sort
        /// cases do.
        /// </summary>
        private void dataGridViewCars_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            dataGridViewCars.Columns[0].Width = 40;
            dataGridViewCars.Columns[1].Width = 150;
            dataGridViewCars.Columns[2].Width = 150;
            dataGridViewCars.Columns[7].Width = 120;
            dataGridViewCars.Columns[8].Width = 120;
            dataGridViewCars.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }
    }
}
