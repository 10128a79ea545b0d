/*
 * Lists, filters, sorts and edits user records in a grid, and imports users from an Excel file or
 * exports them to one for a single organization. A reload runs through three methods in order.
 * GetUsers builds a deferred query filtered by user type, RFID key, organization and soft-delete
 * flag. SetSortDataGridView orders it by the last clicked column and binds it. ChangeSelectedUsers
 * sets up the grid columns, and UpdateDataGridView wraps this path after adds, edits, deletes,
 * imports and exports. The handlers share the _db connection, the cached organization list and the
 * organization combo's index, which is offset by one from GetOrganizations when an "All" entry is
 * put first. The caller has to set _db and the permission flags before the form is shown.
 */
namespace SolroNor.Config
{
    using System;
    using System.Windows.Forms;
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using BLToolkit.Data;
    using BLToolkit.Data.Linq;
    using SolroNor.Utils;
    using SolroNor.Data;
    using SolroNor.Source.Config;
    using SolroNor.Source;
    using NLog;
    using SolroNor.Config;
    using SolroNor.Properties;
    using SolroNor.Source.Data;
    using SolroNor.Source.Config.Password;

    public partial class FormUsers : Form
    {
        /// <summary>
        /// When set, UpdateDataGridView copies it into DataManager.Instance.CurrentOrg before each
        /// reload, so AddUser takes the new user's IdOrg from it when organizations are in use.
        /// </summary>
        public SolroNor.Data.FendevikDbOrganizations org;
        /// <summary>
        /// Key text typed in the RFID dialog; GetUsers reads it only while filterByRfid is true.
        /// </summary>
        private string CardUid;
        /// <summary>
        /// True only for the single reload inside btnFindByRfid_Click; while it is set, GetUsers
        /// ignores the type filter and matches RfidKey against CardUid.
        /// </summary>
        private bool filterByRfid;
        /// <summary>
        /// Connection used for every read and most writes in this form. It is not assigned in this
        /// class, so it has to be set before the form is shown, because the Shown handler already
        /// queries it.
        /// </summary>
        public SolroNor.Data.FendevikDB _db;
        /// <summary>
        /// Chooses the inner ordering in GetUsers: Id when true, FullName when false. The later
        /// join orders by Id and SetSortDataGridView reorders again, so the order the grid shows
        /// comes from _columnClickSort.
        /// </summary>
        protected bool DataGridSortOrderId;
        protected bool CanDrawChangeSortOrder;
        /// <summary>
        /// Index of the last clicked column header. It starts at 0, so the first load sorts by Id
        /// and highlights column 0.
        /// </summary>
        private int _columnClickSort;
        /// <summary>
        /// Current user list held as a deferred query, so each enumeration (Count, ToList,
        /// FindUsers) runs the database query again.
        /// </summary>
        private IEnumerable<DbUsers> _users;
        /// <summary>
        /// Localized dialog texts, such as captions, prompts and the "All" and "not set" entries.
        /// </summary>
        public static System.Resources.ResourceManager _loc = new System.Resources.ResourceManager("SolroNor.Dialogs", typeof(FormUsers).Assembly);
        /// <summary>
        /// Localized error texts shown in message boxes and written to the log.
        /// </summary>
        public static System.Resources.ResourceManager _loc2 = new System.Resources.ResourceManager("SolroNor.Errors", typeof(FormUsers).Assembly);
        private static Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Cache behind OrganizationList; UpdateDataGridView sets it to null so the next read
        /// fetches fresh data.
        /// </summary>
        private List<Data.FendevikDbOrganizations> _OrganizationList;
        /// <summary>
        /// Organization filter combo built in code and hosted on the tool strip. Its index drives
        /// the grid filter and also picks the organization for adding, writing limits, import and
        /// export.
        /// </summary>
        private ComboBox _cbOrgsFilter;
        private ToolStripControlHost _orgsBox;

        /// <summary>
        /// Fetches the list on first read and caches it; it stays null while _db is null. GetUsers
        /// joins users against it, so a user whose IdOrg has no entry here is left out of the grid.
        /// </summary>
        private List<Data.FendevikDbOrganizations> OrganizationList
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

        public FormUsers()
        {
            InitializeComponent();
            // Setting the type first gives the combo a ShortName schema before FillOrgsFilter
            // supplies real data. The hosted combo is added after the designer items, so it sits
            // at the end of the tool strip.
            bsOrgs.DataSource = typeof(Data.FendevikDbOrganizations);

            _cbOrgsFilter = new ComboBox();
            _cbOrgsFilter.DataSource = bsOrgs;
            _cbOrgsFilter.DisplayMember = "ShortName";
            _cbOrgsFilter.DropDownStyle = ComboBoxStyle.DropDown;
            _cbOrgsFilter.FlatStyle = FlatStyle.Flat;
            _orgsBox = new ToolStripControlHost(_cbOrgsFilter);
            toolStripUsers.Items.Add(_orgsBox);
        }

        /// <summary>
        /// Permission flags set by the caller. CurrentUserAdmin enables saving in the edit dialogs,
        /// AllowAddAdmin lets the dialogs change the user type and opens the password dialog, and
        /// AllowLimitChanged disables add and delete on Shown.
        /// </summary>
        public bool CurrentUserAdmin;
        public bool AllowAddAdmin;
        public bool AllowLimitChanged;

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            AddUser();
        }

        private void FormUsers_Shown(object sender, System.EventArgs e)
        {
            // At this point bsOrgs holds no organization yet, so bsOrgs.Current is not one and
            // GetUsers applies no organization filter.
            cbSelect.SelectedIndex = 0;
            FillOrgsFilter();

            // A synthetic left click on the saved sort column highlights its header and runs
            // UpdateDataGridView. The sender is null because the handler does not read it.
            var e1 = new System.Windows.Forms.DataGridViewCellMouseEventArgs(_columnClickSort, 0, 0, 0,
                                                                             new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 1));
            dataGridViewUsers_ColumnHeaderMouseClick(null, e1);

            // The search box is bound only after the first loads. OnPropertyChanged makes each
            // keystroke write _filterDgv.Name at once, instead of when focus leaves the box.
            _filterDgv.PropertyChanged += _filterDgv_PropertyChanged;
            Binding _bind = new Binding("Text", _filterDgv, "Name");
            _bind.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
            textBoxSearchUsers.DataBindings.Add(_bind);
            DoubleBuffer.DoubleBuffered(dataGridViewUsers, true);

            // A user who may only change limits cannot add or delete users.
            if (AllowLimitChanged)
            {
                btnAdd.Enabled = false;
                btnDelete.Enabled = false;
            }
        }

        private void FillOrgsFilter()
        {
            var orgs = GetOrganizations();
            // With more than one entry, an "All" item with Id -1 goes first, and GetUsers treats
            // -1 as no organization filter. Without organizations in use the list becomes [All,
            // NotSet (Id 0), A, B, ...], so combo index i maps to GetOrganizations()[i - 1] and
            // index 2 is the first real organization.
            if (orgs.Count > 1)
            {
                FendevikDbOrganizations _all = new FendevikDbOrganizations
                {
                    Id = -1,
                    ShortName = _loc.GetString("_All_")
                };
                orgs.Insert(0, _all);
            }

            bsOrgs.DataSource = orgs;
            // Hooked only after the data source is set, so the binding's own selection changes do
            // not reload the grid.
            _cbOrgsFilter.SelectedIndexChanged += _dtFilter_ValueChanged;
        }

        private void _dtFilter_ValueChanged(object sender, EventArgs e)
        {
            stop.Reset();
            stop.Start();
            // GetUsers reads the organization from bsOrgs.Current, so the binding position is
            // moved to the combo index before the reload.
            bsOrgs.Position = _cbOrgsFilter.SelectedIndex;

            CanDrawChangeSortOrder = false;
            ChangeSelectedUsers();
            stop.Stop();
        }



        /// <summary>
        /// One stopwatch shared by most methods. Each method resets and restarts it, so a nested
        /// call restarts its caller's timing.
        /// </summary>
        System.Diagnostics.Stopwatch stop = new System.Diagnostics.Stopwatch();

        private string StrFindUsers = _loc.GetString("SearchUsers");

        private void UpdateDataGridView()
        {
            stop.Reset();
            stop.Start();

            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                // A preset organization is pushed into DataManager so it is current before
                // GetUsersList runs.
                if (org != null)
                {
                    DataManager.Instance.CurrentOrg = org;
                }

                // This list only decides the column setup: no users clears the columns, otherwise
                // auto-generation is turned on and columns from index 12 are hidden. The rows
                // actually bound come from ChangeSelectedUsers below.
                _users = Data.DataManager.Instance.GetUsersList();
                if (_users.Count() == 0)
                {
                    dataGridViewUsers.AutoGenerateColumns = false;
                    dataGridViewUsers.Columns.Clear();
                    CanDrawChangeSortOrder = false;
                }
                else
                {
                    dataGridViewUsers.AutoGenerateColumns = true;

                    for (int c = 12; c < dataGridViewUsers.Columns.Count; c++)
                    {
                        dataGridViewUsers.Columns[c].Visible = false;
                    }
                }
                // Drops the organization cache so GetUsers joins against fresh organization data.
                _OrganizationList = null;
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }

            // Runs after the finally has reset the cursor. ChangeSelectedUsers sets its own wait
            // cursor and catches its own errors.
            ChangeSelectedUsers();
            stop.Stop();
        }

        private void SetSortDataGridView()
        {
            // The grid stays disabled while the ordering is replaced and is enabled again just
            // before the new list is bound.
            dataGridViewUsers.Enabled = false;

            // Cases follow the visible column order. A column index above 11 leaves the Id order
            // from GetUsers. OrderBy stays lazy, so the query runs again each time _users is
            // enumerated; the binding gets a list (Mono's BindingSource resets the enumerator).
            switch (_columnClickSort)
            {
                // Only ascending order is applied, so clicking the same header again gives the
                // same order.
                case 0:
                    _users = _users.OrderBy(c => c.Id);
                    break;

                case 1:
                    _users = _users.OrderBy(c => c.FullName);
                    break;

                case 2:
                    _users = _users.OrderBy(c => c.ShortName);
                    break;

                case 3:
                    _users = _users.OrderBy(c => c.UserTypeString);
                    break;

                case 4:
                    _users = _users.OrderBy(c => c.OrgName);
                    break;

                case 5:
                    _users = _users.OrderBy(c => c.TypeAuthString);
                    break;

                case 6:
                    _users = _users.OrderBy(c => c.RfidKeySize);
                    break;

                case 7:
                    _users = _users.OrderBy(c => c.RfidKey);
                    break;

                case 8:
                    _users = _users.OrderBy(c => c.AdminController);
                    break;

                case 9:
                    _users = _users.OrderBy(c => c.DayLimit);
                    break;

                case 10:
                    _users = _users.OrderBy(c => c.MonthLimit);
                    break;

                case 11:
                    _users = _users.OrderBy(c => c.LastDateString);
                    break;
            }
            stop.Reset();
            stop.Start();

            dataGridViewUsers.Enabled = true;
            bindingSourceUsers.Position = 0; // Mono's grid goes to the old position in the new list, past the end once a user is deleted
            // ToList runs the query once and binds that snapshot, so later database changes appear
            // only after another reload.
            bindingSourceUsers.DataSource = _users.ToList();

            stop.Stop();
        }


        private void btnConfig_Click(object sender, System.EventArgs e)
        {
            ConfigUser();
        }

        private List<Data.FendevikDbOrganizations> GetOrganizations()
        {
            stop.Reset();
            stop.Start();
            // Organizations come from DataManager for the current user, sorted by ShortName. Each
            // call builds a new list, so callers may insert entries into it.
            var orgs = (from c in DataManager.Instance.GetOrganizationsListForUser()
                                                      orderby c.ShortName
                                                      select c).ToList();
            stop.Stop();

            stop.Reset();
            stop.Start();

            //Basic on use organizations
            if (DataManager.Instance.UseOrg)
            {
                return orgs;
            }

            //If Use organization not working
            Data.FendevikDbOrganizations nO = new Data.FendevikDbOrganizations();
            // Users with IdOrg 0 join to this Id 0 entry in GetUsers, so they stay listed under
            // the "not set" name.
            nO.Id = 0;
            nO.ShortName = _loc.GetString("_NotSet_");
            nO.Name = _loc.GetString("_NotSet_");
            orgs.Insert(0, nO);
            stop.Stop();
            return orgs;
        }

        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            DeleteUser();
        }

        private void AddUser()
        {
            var _configForm = new FormUserConfig();
            _configForm.CurrentUserAdmin = CurrentUserAdmin;

            DbUsers User = new DbUsers();
            if (DataManager.Instance.UseOrg)
            {
                // With organizations in use, the new user starts in the current organization; a
                // real entry picked in the filter combo overrides this below.
                User.IdOrg = DataManager.Instance.CurrentOrg.Id;
            }

            if (_cbOrgsFilter.SelectedIndex >= 2)
            {
                // The combo has the "All" entry that GetOrganizations lacks. In [All, NotSet, A,
                // B], index 3 is orgs[2], organization B. Indexes 0 and 1 leave IdOrg as it is.
                var orgs = GetOrganizations();
                User.IdOrg = orgs[_cbOrgsFilter.SelectedIndex - 1].Id;
            }

            _configForm.AllowEditTypeUser = AllowAddAdmin;
            if (!AllowAddAdmin)
            {
                // Without the right to add admins the dialog cannot change the type, so the user
                // is forced to type 0.
                User.UserType = 0;
            }

            _configForm.User = User;
            _configForm.OrganizationList = OrganizationList;

            // Cancelling returns before any write, so the grid is not reloaded.
            if (_configForm.ShowDialog(this) != DialogResult.OK)
                return;

            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                User = _configForm.User;
                // Both timestamps are stored as DateTime ticks of local time.
                User.DateAdd = DateTime.Now.Ticks;
                User.DateChangeConfig = DateTime.Now.Ticks;

                if (AppGlobalConfig.UsePSQL())
                {
                    // Under PostgreSQL the new Id is the current maximum plus one, for example 41
                    // when the highest Id is 40, and the row is written as raw SQL from Insert2.
                    User.Id = (from m in _db.Users
                               select m.Id).Max();
                    User.Id++;

                    string sql = User.Insert2();
                    // The program keeps this connection open from its start, as the import below finds it.
                    if (FendevikDBConnection.Connection.State != System.Data.ConnectionState.Open)
                        FendevikDBConnection.Connection.Open();
                    var comPSQL = FendevikDBConnection.Connection.CreateCommand();
                    comPSQL.CommandText = sql;
                    comPSQL.ExecuteNonQuery();
                }
                else
                {
                    _db.Insert(User);

                    //Set NeedWrite=1 for allcontroller that user user authorizated
                    var list3 = (from us in _db.Users
                                 where us.FullName == User.FullName && us.ShortName == User.ShortName
                                 select us).ToList();

                    // Of the rows matching both names, the first one returned gives the Id. Every
                    // ControllerUsers row for it is flagged NeedWrite = 1 and saved in one Update
                    // call.
                    var list2 = (from c in _db.ControllerUsers
                                 where list3[0].Id == c.IdUser
                                 select c).ToList();

                    for (int i = 0; i < list2.Count; i++)
                    {
                        list2[i].NeedWrite = 1;
                    }
                    _db.Update(list2.AsEnumerable());
                }

                // The dialog's controller panel is saved for this user in both branches, and then
                // the insert is logged with the name, key and limits.
                _configForm.SaveDataPanelControllers(_db, User);
                FendevikDbLogActionUser.Insert(string.Format(FormMain._locAction.GetString("UserInsert"), User.FullName, User.RfidKey, User.DayLimit, User.MonthLimit));
            }
            catch (System.Exception ex)
            {
                // Rolls back on _db whichever branch failed, then logs the error and shows it.
                _db.RollbackTransaction();

                string str = _loc2.GetString("UserAddError") + "\r\n" + ex.Message;
                _logger.Error(ex, str);
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(str,
                                    _loc.GetString("CAPTION_Error"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
                // The shared connection is closed after both branches and after a failure.
                FendevikDBConnection.Connection.Close();
            }
            // Reached after success or a handled error, so the grid shows what is now stored.
            UpdateDataGridView();
        }

        private void DeleteUser()
        {
            // The grid allows only one selected row, so the loop below handles at most one user.
            if (dataGridViewUsers.SelectedRows.Count == 0)
                return;

            using (new CenterWinDialog(this))
            {
                if (MessageBox.Show(_loc.GetString("DoDeleteUser"), _loc.GetString("CAPTION_Confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
            }


            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                foreach (DataGridViewRow _rowGrid in dataGridViewUsers.SelectedRows)
                {
                    // Column 0 holds the Id; its text is parsed to int before the lookup.
                    string _selectIndex = dataGridViewUsers.Rows[_rowGrid.Index].Cells[0].Value.ToString();
                    int indexDelete = int.Parse(_selectIndex);

                    var users = from c in _db.Users
                                where c.Id == indexDelete
                                select c;

                    if (users.Count() != 0)
                    {
                        DbUsers user = users.First();
                        // The user with Id 1 is never deleted; an error message naming that user
                        // is shown instead.
                        if (user.Id != 1)
                        {
                            // The current user's type limits what may be deleted: type 1 cannot
                            // delete types below 1, type 2 cannot delete type 2, type 3 cannot
                            // delete types 2 or 3, and other types have no limit. These returns
                            // leave from inside the try, so the finally resets the cursor but the
                            // reload is skipped and no message is shown.
                            switch (DataManager.Instance.CurrentUser.UserType)
                            {
                                case 1:
                                    if (user.UserType < DataManager.Instance.CurrentUser.UserType)
                                        return;
                                    break;

                                case 2:
                                    if (user.UserType == 2)
                                        return;
                                    break;

                                case 3:
                                    if (user.UserType == 3 || user.UserType == 2)
                                        return;
                                    break;
                            }

                            // Deletion is soft: IsDeleted 0 hides the row from GetUsers, which
                            // lists only IsDeleted != 0 rows, and the delete time is stored in
                            // ticks.
                            user.IsDeleted = 0;
                            user.DateDelete = DateTime.Now.Ticks;
                            _db.Update(user);

                            // The user's controller links and limit rows are removed outright with
                            // BLToolkit's Delete on each query.
                            var cu = from p in _db.ControllerUsers
                                     where p.IdUser == user.Id
                                     select p;
                            cu.Delete();

                            var ul = from p in _db.UsersLimit
                                     where p.IdUser == user.Id
                                     select p;
                            ul.Delete();

                            FendevikDbLogActionUser.Insert(string.Format(FormMain._locAction.GetString("UserDelete"), user.FullName));
                        }
                        else
                        {
                            using (new CenterWinDialog(this))
                            {
                                MessageBox.Show(_loc2.GetString("UserCantBeDeleted1") + " \"" + user.FullName + "\" " + _loc2.GetString("UserCantBeDeleted2") + " .\r\n",
                                    _loc.GetString("CAPTION_Error"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                _db.RollbackTransaction();

                string str = _loc2.GetString("UserDeleteError") + "\r\n" + ex.Message;
                _logger.Error(ex, str);
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(str,
                                    _loc.GetString("CAPTION_Error"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
            UpdateDataGridView();
        }

        private void ConfigUser()
        {
            // Needs exactly one selected row, so a double click on an empty grid does nothing.
            if (dataGridViewUsers.SelectedRows.Count != 1)
                return;

            // A first row whose Id is 0 cannot be edited. The cell value is unboxed straight to
            // long, so column 0 has to hold a long for this check to pass.
            if (dataGridViewUsers.SelectedRows[0].Index == 0 && (long)dataGridViewUsers.Rows[0].Cells[0].Value == 0)
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
                MessageBox.Show(_loc.GetString("NoEditUser0"),
                                 _loc.GetString("Warning"),
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Warning);

                return;
            }

            int index = dataGridViewUsers.SelectedRows[0].Index;
            string _selectIndex = dataGridViewUsers.Rows[index].Cells[0].Value.ToString();
            int idRecord = int.Parse(_selectIndex);

            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                var _configForm = new FormUserConfig();
                _configForm.CurrentUserAdmin = CurrentUserAdmin;

                // The record is read again from _db instead of taken from the grid row, because
                // grid rows are copies built in GetUsers that leave out fields such as Note.
                var users = from c in _db.Users
                            where c.Id == idRecord
                            select c;

                _configForm.User = users.First();
                _configForm.OrganizationList = OrganizationList;
                _configForm.AllowEditTypeUser = AllowAddAdmin;

                // Non-admins may open the dialog, but its OK button is disabled.
                if (CurrentUserAdmin)
                {
                    _configForm.OKBtn.Enabled = true;
                }
                else
                {
                    _configForm.OKBtn.Enabled = false;
                }

                // A copy taken before the dialog opens lets UpdateUser log the old values against
                // the new ones.
                var oldUser = _configForm.User.Clone() as DbUsers;

                // Cancel returns inside the try: the finally resets the cursor and the reload
                // after it is skipped.
                if (_configForm.ShowDialog(this) != DialogResult.OK)
                    return;
                DbUsers newUser = _configForm.User;
                _configForm.User.DateChangeConfig = DateTime.Now.Ticks;
                _db.Update(_configForm.User);

                FendevikDbLogActionUser.UpdateUser(oldUser, newUser);
                _configForm.SaveDataPanelControllers(_db, _configForm.User);
            }
            catch (System.Exception ex)
            {
                _db.RollbackTransaction();

                string str = _loc2.GetString("UserEditError") + "\r\n" + ex.Message;
                _logger.Error(ex, str);
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(str,
                                    _loc.GetString("CAPTION_Error"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
            UpdateDataGridView();
        }

        private IEnumerable<SolroNor.Data.DbUsers> GetUsers(int filter)
        {
            stop.Reset();
            stop.Start();

            IEnumerable<DbUsers> _users1 = null;

            // An RFID search overrides the type filter and keeps users whose RfidKey equals
            // CardUid exactly.
            if (filterByRfid)
            {
                switch (DataGridSortOrderId)
                {
                    case true:
                        _users1 = from c in _db.Users
                                  where c.RfidKey == this.CardUid.ToString()
                                      && c.IsDeleted != 0
                                  orderby c.Id
                                  select c;
                        break;

                    case false:
                        _users1 = from c in _db.Users
                                  where c.RfidKey == this.CardUid.ToString()
                                      && c.IsDeleted != 0
                                  orderby c.FullName
                                  select c;
                        break;
                }
            }
            else
                switch (filter)
                {
                    // The filter is the cbSelect index: 0 lists all users, and 1 to 4 list
                    // UserType 0 to 3. Every branch keeps only rows with IsDeleted != 0, that is,
                    // rows not soft-deleted.
                    case 0:
                        switch (DataGridSortOrderId)
                        {
                            case true:
                                _users1 = from c in _db.Users
                                          where c.IsDeleted != 0
                                          orderby c.Id
                                          select c;
                                break;

                            case false:
                                _users1 = from c in _db.Users
                                          where c.IsDeleted != 0
                                          orderby c.FullName
                                          select c;
                                break;
                        }
                        break;
                    case 1:
                        switch (DataGridSortOrderId)
                        {
                            case true:
                                _users1 = from c in _db.Users
                                          where c.UserType == 0 && c.IsDeleted != 0
                                          orderby c.Id
                                          select c;
                                break;

                            case false:
                                _users1 = from c in _db.Users
                                          where c.UserType == 0 && c.IsDeleted != 0
                                          orderby c.FullName
                                          select c;
                                break;
                        }
                        break;
                    case 2:
                        switch (DataGridSortOrderId)
                        {
                            case true:
                                _users1 = from c in _db.Users
                                          where c.UserType == 1 && c.IsDeleted != 0
                                          orderby c.Id
                                          select c;
                                break;

                            case false:

                                _users1 = from c in _db.Users
                                          where c.UserType == 1 && c.IsDeleted != 0
                                          orderby c.FullName
                                          select c;
                                break;
                        }
                        break;
                    case 3:
                        switch (DataGridSortOrderId)
                        {
                            case true:
                                _users1 = from c in _db.Users
                                          where c.UserType == 2 && c.IsDeleted != 0
                                          orderby c.Id
                                          select c;
                                break;

                            case false:

                                _users1 = from c in _db.Users
                                          where c.UserType == 2 && c.IsDeleted != 0
                                          orderby c.FullName
                                          select c;
                                break;
                        }
                        break;
                    case 4:
                        switch (DataGridSortOrderId)
                        {
                            case true:
                                _users1 = from c in _db.Users
                                          where c.UserType == 3 && c.IsDeleted != 0
                                          orderby c.Id
                                          select c;
                                break;

                            case false:

                                _users1 = from c in _db.Users
                                          where c.UserType == 3 && c.IsDeleted != 0
                                          orderby c.FullName
                                          select c;
                                break;
                        }
                        break;
                }

            if (Data.DataManager.Instance.UseOrg)
            {
                // With organizations in use, the list is cut to the current user's organization
                // before the combo filter is applied.
                _users1 = _users1.Where(c => c.IdOrg == Data.DataManager.Instance.CurrentUser.IdOrg);
            }
            IEnumerable<DbUsers> _users = null;
            if (_users1 != null)
            {
                // -1 means no organization filter. It is used for the "All" entry and whenever
                // bsOrgs has no organization as Current.
                long orgId = -1;

                if (bsOrgs.Current is FendevikDbOrganizations)
                    orgId = (bsOrgs.Current as FendevikDbOrganizations).Id;

                _users = new List<DbUsers>();
                // The inner join on OrganizationList fills OrgName from the organization's
                // ShortName and drops users whose IdOrg has no entry there. Rows are new DbUsers
                // copies holding only the listed fields, and the query stays deferred until
                // enumerated.
                _users = (from c in _users1
                                   join org in OrganizationList
                                       on c.IdOrg equals org.Id
                                   where c.IdOrg == orgId || orgId == -1
                                   orderby c.Id
                                   select
                                       new
                                       {
                                           c,
                                           org
                                       }).Select(a => new DbUsers()
                                       {
                                           Id = a.c.Id,
                                           FullName = a.c.FullName,
                                           ShortName = a.c.ShortName,
                                           OrgName = a.org.ShortName,
                                           RfidKey = a.c.RfidKey,
                                           DayLimit = a.c.DayLimit,
                                           MonthLimit = a.c.MonthLimit,
                                           IdOrg = a.c.IdOrg,
                                           TypeAuth = a.c.TypeAuth,
                                           RfidKeySize = a.c.RfidKeySize,
                                           PasswordController = a.c.PasswordController,
                                           PasswordSoft = a.c.PasswordSoft,
                                           UserType = a.c.UserType,
                                           AdminController = a.c.AdminController,
                                           LastDate = a.c.LastDate,
                                           IsDeleted = a.c.IsDeleted,
                                           DateAdd = a.c.DateAdd,
                                           DateChangeConfig = a.c.DateChangeConfig,
                                           DateDelete = a.c.DateDelete,
                                           AuthAuto = a.c.AuthAuto,
                                       });
            }
            stop.Stop();
            // Null when neither branch set _users1, for example for a filter index outside 0 to 4.
            return _users;
        }

        private void ChangeSelectedUsers()
        {
            stop.Reset();
            stop.Start();
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                // The type filter comes from cbSelect; the organization filter is read from
                // bsOrgs.Current inside GetUsers.
                _users = GetUsers(cbSelect.SelectedIndex);

                // Sorting also binds the list, so the grid is filled before the column checks
                // below.
                SetSortDataGridView();

                // Count runs the query once more against the database.
                if (_users.Count() == 0)
                {
                    dataGridViewUsers.AutoGenerateColumns = false;
                    dataGridViewUsers.Columns.Clear();
                }
                else
                {
                    dataGridViewUsers.AutoGenerateColumns = true;
                    // Mono's grid makes its columns only when it is bound: bound again while it has none.
                    if (dataGridViewUsers.Columns.Count == 0) { dataGridViewUsers.DataSource = null; dataGridViewUsers.DataSource = bindingSourceUsers; }

                    // Only columns 0 to 11 stay visible; they match the cases in
                    // SetSortDataGridView.
                    for (int c = 12; c < dataGridViewUsers.Columns.Count; c++)
                    {
                        dataGridViewUsers.Columns[c].SortMode = DataGridViewColumnSortMode.Automatic;
                        dataGridViewUsers.Columns[c].Visible = false;
                    }
                }
                stop.Stop();
            }
            catch (System.Exception ex)
            {
                // Any failure while querying, sorting or binding ends here and is logged and shown
                // with the localized filter error text.
                string str = _loc2.GetString("UserFilterEditError") + "\r\n" + ex.Message;
                _logger.Error(ex, str);
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(str,
                                    _loc.GetString("CAPTION_Error"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
            }
            finally
            {
                stop.Reset();
                stop.Start();
                this.Cursor = System.Windows.Forms.Cursors.Default;
                stop.Stop();
            }
        }

        private void cbSelect_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Every selection reloads here, including index 0 set by FormUsers_Shown and
            // btnFindByRfid_Click before their own later call.
            if (cbSelect.SelectedIndex >= 0)
            {
                ChangeSelectedUsers();
            }
        }

        private void FormUsers_Load(object sender, System.EventArgs e)
        {
            // Holding Shift while the form opens skips the saved position and places the form at
            // the top-left corner; otherwise the position is restored from the FormUsersLocation
            // setting.
            if ((Control.ModifierKeys & Keys.Shift) == 0)
            {
                string location = SolroNor.Properties.Settings.Default.FormUsersLocation;

                this.RestoreWindowSettings(location);
            }
            else
            {
                System.Drawing.Point pointLocaltiom = new Point(0, 0);
                this.Location = pointLocaltiom;
            }
        }

        private void FormUsers_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Holding Shift while closing leaves the saved position unchanged.
            if ((Control.ModifierKeys & Keys.Shift) == 0)
            {
                this.SaveWindowSettings("FormUsersLocation");
            }
        }

        private void dataGridViewUsers_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking the grid opens the editor for the selected row.
            ConfigUser();
        }


        List<string> filtersUsers = new List<string>();


        private void dataGridViewUsers_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            stop.Reset();
            stop.Start();
            // The old header loses its highlight and the clicked one turns light blue. If the old
            // index is out of range, for example after the columns were cleared for an empty list,
            // the exception is swallowed before _columnClickSort changes, so the old sort index
            // stays.
            try
            {
                //------------------------для сортировки-----
                dataGridViewUsers.Columns[_columnClickSort].HeaderCell.Style.BackColor = SystemColors.Control;
                _columnClickSort = e.ColumnIndex;
                dataGridViewUsers.Columns[_columnClickSort].HeaderCell.Style.BackColor = Color.LightBlue;
            }
            catch { }

            stop.Stop();

            // The reload queries again and sorts by the new column; indexes past 11 keep the Id
            // order.
            UpdateDataGridView();
        }

        private void tsbWriteLimitUsers_Click(object sender, EventArgs e)
        {

            using (new CenterWinDialog(this))
            {
                // Needs a real organization in the combo, at index 2 or more. Index 0 is "All" and
                // index 1 is the "not set" or first entry.
                if (_cbOrgsFilter.SelectedIndex < 2)
                {
                    MessageBox.Show(_loc2.GetString("OrgChoiseNeeded"),
                                    _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (MessageBox.Show(_loc.GetString("DoAddEmptyLimits"),
                                    _loc.GetString("CAPTION_Confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
            }

            using (var db = new Data.FendevikDB())
            {
                try
                {
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                    var orgs = GetOrganizations();
                    // Same offset as in AddUser: combo index i is GetOrganizations()[i - 1].
                    long IdOrg = orgs[_cbOrgsFilter.SelectedIndex - 1].Id;

                    // Users are read through this local connection, while counting and inserting
                    // limit rows go through _db.
                    var query = from user in db.Users
                                where user.IdOrg == IdOrg
                                select user;

                    int addedRecords = 0;

                    foreach (var user in query)
                    {
                        int count = (from limit2 in _db.UsersLimit2
                                     where limit2.IdUser == user.Id
                                     select limit2).Count();

                        // Only users with no UsersLimit2 row get one, so a second run adds nothing
                        // for the same users.
                        if (count == 0)
                        {
                            addedRecords++;
                            DbFendevikDbUsersLimit2 li2 = new DbFendevikDbUsersLimit2();
                            li2.IdUser = user.Id;
                            li2.LimitDay = 0M;
                            li2.LimitMonth = 0M;
                            var prevMo = DateTime.Now;
                            // Both dates become midnight on the first day of the current month,
                            // stored as ticks; a run on day 17 gives day 1 of that month at 00:00.
                            var dt = new DateTime(prevMo.Year, prevMo.Month, 1);
                            var prevM = dt.Ticks;
                            li2.DateLastFilling = prevM;
                            li2.DateRead = prevM;
                            li2.LimitChanged = 0;
                            li2.TypeLimit = 0;
                            li2.AbsolutLimit = 0M;
                            _db.Insert(li2);
                        }
                    }
                    // The success message appears only when at least one row was added. No message
                    // is shown when every user already had limits, and the grid is not reloaded
                    // either way.
                    if (addedRecords > 0)
                    {
                        using (new CenterWinDialog(this))
                        {
                            MessageBox.Show(_loc2.GetString("LimitsAddSuccess1") + String.Format(" {0} ", addedRecords) + _loc2.GetString("LimitsAddSuccess2"),
                                             _loc.GetString("CAPTION_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
                catch (Exception ex)
                {
                    db.RollbackTransaction();
                    string str = _loc2.GetString("LimitAddToUserError") + "\r\n" + ex.Message;
                    _logger.Error(ex, str);
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(str,
                            _loc.GetString("CAPTION_Error"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                    return;
                }
                finally
                {
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
        }



        /// <summary>
        /// Runs on the worker task. ExcelImport.GetUsers fills the two fields below through out
        /// parameters, and the UI thread reads them after Task.WaitAll.
        /// </summary>
        private bool DoWorkWriteSettings()
        {
            ExcelImport.GetUsers(out list_config, out list_error);
            return true;
        }

        /// <summary>
        /// Parsed rows and parse errors from the last import, written by the worker thread.
        /// </summary>
        private List<ExcelUserConfig> list_config;
        private List<string> list_error;

        private void tbsExcelImport_Click(object sender, EventArgs e)
        {
            using (new CenterWinDialog(this))
            {
                // Import needs a real organization chosen as for limits, and every imported user
                // is put in it.
                if (_cbOrgsFilter.SelectedIndex < 2)
                {
                    MessageBox.Show(_loc2.GetString("OrgChoiseNeeded"),
                                    _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            if (openFileDialog1.ShowDialog() != DialogResult.OK)
                return;

            try
            {
                // The file name is set on ExcelImport before the task starts, since GetUsers takes
                // no file argument.
                ExcelImport.FileName = openFileDialog1.FileName;
                var task = new List<Task<bool>>
                {
                    Task<bool>.Factory.StartNew(() => DoWorkWriteSettings(), TaskCreationOptions.LongRunning)
                }.ToArray();

                // WaitAll blocks the UI thread until parsing ends, so the form does not repaint
                // meanwhile. A worker exception arrives as an AggregateException and is caught
                // below.
                Task.WaitAll(task);

                // Without parse errors, the user confirms the count first. With errors, the parsed
                // rows are still imported without asking, and the parse errors are listed before
                // the insert errors.
                if (list_error.Count() == 0)
                {
                    using (new CenterWinDialog(this))
                    {
                        if (MessageBox.Show(string.Format(_loc.GetString("DoAddUserFromFile1") + " {0} " + _loc.GetString("DoAddUserFromFile2"), list_config.Count()),
                                               _loc.GetString("CAPTION_Info"),
                                               MessageBoxButtons.YesNo,
                                               MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            // Declining returns inside the try, so the reload at the end is
                            // skipped.
                            return;
                        }
                    }
                    List<string> _error;
                    AddUserFromExcel(list_config, out _error);
                    if (_error.Count() != 0)
                    {
                        SolroNor.Source.Config.FormShowListError form1 = new SolroNor.Source.Config.FormShowListError();
                        // The error window is modeless and shown with this form as its owner.
                        form1.textBoxError.Lines = _error.ToArray();
                        form1.Show(this);
                    }
                }
                else
                {
                    List<string> _error;
                    AddUserFromExcel(list_config, out _error);

                    var finalError = new List<string>(list_error);
                    finalError.AddRange(_error);

                    SolroNor.Source.Config.FormShowListError form1 = new SolroNor.Source.Config.FormShowListError();
                    form1.textBoxError.Lines = finalError.ToArray();
                    form1.Show(this);
                }
            }
            catch (System.Exception ex)
            {
                string str = _loc2.GetString("UserListImportError") + "\r\n" + ex.Message;
                _logger.Error(ex, str);
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(str,
                                    _loc.GetString("CAPTION_Error"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
            }
            // Reloads after an import or a handled error.
            UpdateDataGridView();
        }


        private void AddUserFromExcel(List<ExcelUserConfig> list_config, out List<string> list_error)
        {
            list_error = new List<string>();
            using (var db1 = new Data.FendevikDB())
            {
                // The target organization is resolved once from the combo with the usual offset of
                // one.
                Data.FendevikDbOrganizations org = GetOrganizations()[_cbOrgsFilter.SelectedIndex - 1];
                foreach (var itemConfig in list_config)
                {
                    // Each row has its own try, so a bad row adds "FullName: message" to the error
                    // list and the remaining rows continue.
                    try
                    {
                        using (var db = new Data.FendevikDB())
                        {
                            Data.DbUsers user_config = new Data.DbUsers();
                            user_config.Id = itemConfig.Id;
                            user_config.FullName = itemConfig.FullName;

                            // A blank short name falls back to the first word of FullName, so
                            // "Alpha Beta" gives "Alpha"; Split always returns at least one part.
                            if (itemConfig.ShortName != string.Empty)
                            {
                                user_config.ShortName = itemConfig.ShortName;
                            }
                            else
                            {
                                var arrStr = itemConfig.FullName.Split(' ');
                                if (arrStr.Length > 0)
                                {
                                    user_config.ShortName = arrStr[0];
                                }
                            }

                            // A password of 0 means no controller password and TypeAuth 0. Any
                            // other value sets TypeAuth 2 and stores the password.
                            if (itemConfig.PasswordController == 0)
                            {
                                user_config.TypeAuth = 0;
                            }
                            else
                            {
                                user_config.TypeAuth = 2;
                                user_config.PasswordController = itemConfig.PasswordController;
                            }

                            user_config.PasswordSoft = itemConfig.PasswordSoft;
                            user_config.Id = itemConfig.Id;
                            // The key size counts two characters per byte, so an 8-character
                            // number gives 4 and an odd length rounds down.
                            user_config.RfidKeySize = itemConfig.RfidNumber.Length / 2;
                            user_config.RfidKey = itemConfig.RfidNumber;
                            user_config.UserType = itemConfig.TypeUser;
                            // Each true admin flag from the file is stored as 0, and each false
                            // one as 1.
                            user_config.AdminController = itemConfig.AdminController == true ? 0 : 1;
                            user_config.AdminFillTank = itemConfig.AdminFillTank == true ? 0 : 1;
                            user_config.AdminOffSirena = itemConfig.AdminOffSirena == true ? 0 : 1;
                            user_config.AdminViewLevelMeters = itemConfig.AdminViewLevelMeters == true ? 0 : 1;
                            user_config.DayLimit = itemConfig.LimitDay;
                            user_config.MonthLimit = itemConfig.LimitMonth;
                            // LastDate is today's midnight plus ten years, stored as ticks.
                            user_config.LastDate = DateTime.Now.Date.AddYears(10).Ticks;
                            // IsDeleted 1 marks an active row, which matches the IsDeleted != 0
                            // filter in GetUsers.
                            user_config.IsDeleted = 1;
                            user_config.DateAdd = System.DateTime.Now.Ticks;
                            user_config.DateChangeConfig = System.DateTime.Now.Ticks;
                            user_config.DateDelete = 0;
                            user_config.IdOrg = org.Id;
                            user_config.Note = itemConfig.Comment;
                            user_config.ExternCode = itemConfig.ExternCode;
                            user_config.Contract = itemConfig.Contract;
                            user_config.AuthAuto = itemConfig.AuthAuto;

                            if (AppGlobalConfig.UsePSQL())
                            {
                                // Under PostgreSQL an Id from the file that already exists is
                                // updated in place; otherwise the row is inserted with that Id as
                                // raw SQL on the shared connection, which is closed after each
                                // row.
                                var queryIsUser = db.Users.Where(us => user_config.Id == us.Id).ToList();
                                if (queryIsUser.Count == 1)
                                {
                                    db.Update(user_config);
                                }
                                else
                                {
                                    user_config.Id = itemConfig.Id;
                                    string sql = user_config.Insert2();
                                    if (SolroNor.Source.Data.FendevikDBConnection.Connection.State != System.Data.ConnectionState.Open)
                                    {
                                        SolroNor.Source.Data.FendevikDBConnection.Connection.Open();
                                    }
                                    var comPSQL = SolroNor.Source.Data.FendevikDBConnection.Connection.CreateCommand();
                                    comPSQL.CommandText = sql;
                                    comPSQL.ExecuteNonQuery();
                                    SolroNor.Source.Data.FendevikDBConnection.Connection.Close();
                                }
                            }
                            else
                            {
                                // For other databases the row is inserted through the outer
                                // connection, keeping the Id from the file.
                                db1.Insert(user_config);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        list_error.Add(itemConfig.FullName + ": " + ex.Message);
                    }
                }
            }
        }



        private void btnFindByRfid_Click(object sender, EventArgs e)
        {
            // Both filters go back to index 0 first, and each change can fire its own reload
            // before the RFID search.
            cbSelect.SelectedIndex = 0;
            _cbOrgsFilter.SelectedIndex = 0;
            var inputRfidForm = new FormInpRfid();
            if (inputRfidForm.ShowDialog() == DialogResult.OK)
            {
                this.CardUid = inputRfidForm.CardUid;
                filterByRfid = true;
            }
            else
            {
                filterByRfid = false;
            }
            // The flag is cleared right after the reload, so the RFID result stays on screen only
            // until the next reload.
            UpdateDataGridView();
            filterByRfid = false;
        }

        private void toolStripButtonExportExcel_Click(object sender, EventArgs e)
        {
            using (new CenterWinDialog(this))
            {
                string _all = _loc.GetString("_All_");
                string _notSet = _loc.GetString("_NotSet_");
                // The "All" and "not set" entries are refused by comparing display text, not by
                // index (under Mono the combo shows the first entry with no item selected).
                if (_cbOrgsFilter.Text == _all || _cbOrgsFilter.Text == _notSet)
                {
                    MessageBox.Show(_loc2.GetString("OrgChoiseNeeded"),
                                    _loc.GetString("CAPTION_Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            var save = new SaveFileDialog();
            save.Filter = "Excel файл (*.xlsx)|*.xlsx";
            if (save.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    ExcelExport.FileName = save.FileName;
                    using (Data.FendevikDB db = new Data.FendevikDB())
                    {
                        // The selected combo item is taken as the organization. Only its rows with
                        // IsDeleted == 1 are exported, read through a new connection.
                        var org = (FendevikDbOrganizations)_cbOrgsFilter.SelectedItem;
                        ExcelExport.GetUsers(db.Users.Where(c => c.IdOrg == org.Id && c.IsDeleted == 1).ToList());
                    }
                }
                catch (System.Exception ex)
                {
                    _logger.Error(ex, ex.Message);
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(ex.Message,
                                        _loc.GetString("CAPTION_Error"),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                    }
                }
            }
            // The grid is reloaded even when the save dialog is cancelled.
            UpdateDataGridView();
        }

        public void FindUsers(List<string> filters)
        {
            // Acts only for exactly one filter string. Matching uses string.Contains, which is
            // case-sensitive, so "alp" does not match "Alpha".
            if (filters.Count == 1)
            {
                var filtredUsers = _users.Where(c => c.FullName.Contains(filters.First()) || c.IsDeleted == 0);

                // Any combo entry past the first narrows the list to the selected organization's
                // Id.
                if (_cbOrgsFilter.SelectedIndex > 0)
                {
                    Data.FendevikDbOrganizations org = (Data.FendevikDbOrganizations)_cbOrgsFilter.SelectedItem;
                    filtredUsers = filtredUsers.Where(c => c.IdOrg == org.Id);
                }

                // _users is already in the column sort order, so the filtered rows keep it; the
                // search does not call UpdateDataGridView.
                bindingSourceUsers.DataSource = filtredUsers.ToList();
            }
        }

        private void _filterDgv_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Non-empty search text filters the current list, and clearing the box reloads the
            // full list from the database.
            filtersUsers.Clear();
            if (!string.IsNullOrEmpty(_filterDgv.Name))
            {
                filtersUsers.Add(_filterDgv.Name);
            }

            if (filtersUsers.Count == 1)
            {
                FindUsers(filtersUsers);
            }
            else
            {
                UpdateDataGridView();
            }
        }

        /// <summary>
        /// Holds the search text; FormUsers_Shown binds the search box's Text to its Name.
        /// </summary>
        private readonly Filter _filterDgv = new Filter();

        private void dataGridViewUsers_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
        }

        private void toolStripButtonEditPassword_Click(object sender, EventArgs e)
        {
            // Needs exactly one selected row.
            if (dataGridViewUsers.SelectedRows.Count != 1)
            {
                this.Cursor = Cursors.Default;
                return;
            }

            // The first grid row is refused whatever its Id, whereas ConfigUser checks for Id 0.
            if (dataGridViewUsers.SelectedRows[0].Index == 0)
            {
                this.Cursor = Cursors.Default;
                MessageBox.Show(_loc.GetString("NoEditUser0"),
                                 _loc.GetString("Warning"),
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Warning);

                return;
            }

            int index = dataGridViewUsers.SelectedRows[0].Index;
            string _selectIndex = dataGridViewUsers.Rows[index].Cells[0].Value.ToString();
            int idRecord = int.Parse(_selectIndex);

            this.Cursor = Cursors.WaitCursor;
            FormChangePasswordSoft _configForm;
            // The user's own row opens the dialog in New mode for the current user's Id; any other
            // row opens it in EditAdmin mode for that row's Id.
            if (_db.Users.Where(c => c.Id == idRecord).FirstOrDefault().Id == FormMain.CurrentUserId)
            {
                _configForm = new FormChangePasswordSoft(Passwords.TypeChangePassword.New, FormMain.CurrentUserId);
            }
            else
            {
                _configForm = new FormChangePasswordSoft(Passwords.TypeChangePassword.EditAdmin, idRecord);
            }
            _configForm.CurrentUserAdmin = CurrentUserAdmin;
            _configForm.OrganizationList = OrganizationList;
            _configForm.AllowEditTypeUser = this.AllowAddAdmin;
            // Save is enabled only for admins.
            if (this.CurrentUserAdmin)
            {
                _configForm.buttonSave.Enabled = true;
            }
            else
            {
                _configForm.buttonSave.Enabled = false;
            }
            // Without AllowAddAdmin the dialog is built but never shown: a no-rights message
            // appears and the method returns.
            if (!this.AllowAddAdmin)
            {
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(_loc2.GetString("UserConfigEditNoRights"),
                        _loc.GetString("CAPTION_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                this.Cursor = Cursors.Default;
                return;
            }
            _configForm.ShowDialog();
            this.Cursor = Cursors.Default;
        }
    }


}
