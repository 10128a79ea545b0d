/*
 * Lets the user narrow a car grid by organization and by a car-number search, and set or clear
 * MemberController on the listed cars. The constructor loads organizations, puts an "All" entry
 * with Id -1 first and binds them to the combo box. Each selection rebinds the grid to BufListCars
 * or to its cars whose Car.IdOrg matches, and keeps that subset in _listCars2. Load binds the
 * search box to a Filter object, and each change of it filters _listCars2 by number. BufListCars
 * is the source of every view, so the owner has to fill it before the user filters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using SolroNor.Data;
using SolroNor.Source.Config;

namespace SolroNor.Config
{
    public partial class ControllerAutoPanel : UserControl
    {
        /// <summary>
        /// Rebuilt on each filter change; it holds the typed number only when that is non-empty, so
        /// its count is 0 or 1.
        /// </summary>
        private List<string> filtersCars = new List<string>();
        private readonly Filter _filterDgv = new Filter();
        public BindingList<ListCars> BufListCars;
        /// <summary>
        /// The organization subset currently chosen; searches and the select links work on it when
        /// a specific organization is selected.
        /// </summary>
        private BindingList<ListCars> _listCars2 = new BindingList<ListCars>();
        private BindingList<ListCars> _listCars = new BindingList<ListCars>();
        /// <summary>
        /// Supplies the error text for load failures; _loc supplies the captions of the "All" and
        /// "Not set" entries.
        /// </summary>
        public static ResourceManager _loc2 = new ResourceManager("SolroNor.Errors", typeof(ControllerUsersPanel).Assembly);
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(FormConfigController).Assembly);

        public BindingSource Organizations => bsOrgs;

        /// <summary>
        /// Handlers added here run alongside the panel's own rebinding on every organization
        /// change.
        /// </summary>
        public void AddSelectedOrgEventHandler(EventHandler handler)
        {
            comboBoxOrgs.SelectedIndexChanged += handler;
        }

        public ControllerAutoPanel()
        {
            InitializeComponent();
            FillOrgsFilter();
        }
        private void FillOrgsFilter()
        {
            List<FendevikDbOrganizations> org = GetOrganizations();
            // apped empty value
            FendevikDbOrganizations empty = new FendevikDbOrganizations()
            {
                Id = -1,
                ShortName = _loc.GetString("_All_")
            };
            // The "All" entry has to stay at index 0, because the select links and the search
            // handler test SelectedIndex against 0.
            org.Insert(0, empty);
            Organizations.DataSource = org;

            // The designer also wires comboBoxOrgs_SelectedIndexChanged, which forwards to this
            // same method, so each selection change reaches it through both subscriptions.
            AddSelectedOrgEventHandler(_dtFilter_ValueChangedCars);
        }

        private void _dtFilter_ValueChangedCars(object sender, EventArgs e)
        {
            // A null or non-organization SelectedItem leaves the grid untouched.
            var combo = (ComboBox)sender;
            var org = combo.SelectedItem as FendevikDbOrganizations;
            if (org != null)
            {
                // Id -1 is the "All" entry, so the grid and both working lists point at the full
                // buffer.
                if (org.Id == -1)
                {
                    bindingSourceCars.DataSource = BufListCars;
                    _listCars = BufListCars;
                    _listCars2 = BufListCars;
                }
                else
                {
                    _listCars = BufListCars;
                    // Any other Id, including 0 for "Not set", keeps only cars whose Car.IdOrg
                    // equals it. For example, Id 7 shows only cars with IdOrg 7, and an Id with no
                    // cars gives an empty grid.
                    BindingList<ListCars> l = new BindingList<ListCars>(_listCars.Where(obj => obj.Car.IdOrg == org.Id).ToList());
                    bindingSourceCars.DataSource = l;
                    _listCars2 = l;
                }
                dataGridViewCars.Update();
            }
        }

        private List<FendevikDbOrganizations> GetOrganizations()
        {
            var org = new List<FendevikDbOrganizations>();
            // Each branch resets the cursor in its finally block, so the cursor returns to default
            // even when loading fails.
            Cursor = Cursors.WaitCursor;
            // With UseOrg, only the organizations returned for the current organization's Id are
            // offered, with no "Not set" entry.
            if (DataManager.Instance.UseOrg)
            {
                try
                {
                    org.AddRange(DataAccessFactory.Instance.OrganizationManager.GetOrganizationID(
                        DataManager.Instance.CurrentOrg.Id));
                }
                catch (Exception e)
                {
                    // On failure the error is shown and the partly filled list is returned, so the
                    // combo still gets at least the "All" entry.
                    var message = _loc2.GetString("OrgListLoadError") + "\r\n" + e.Message;
                    AppNotificationManager.Instance.ShowError(message, e, ParentForm);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
            else
            {
                try
                {
                    org.AddRange(DataAccessFactory.Instance.OrganizationManager.GetOrganizationsWithOutAcountState());
                    // apped empty value
                    var empty = new FendevikDbOrganizations()
                    {
                        Id = 0,
                        ShortName = _loc.GetString("_NotSet_"),
                        Name = _loc.GetString("_NotSet_")
                    };
                    // After FillOrgsFilter, the order is All (-1), Not set (0), then the loaded
                    // organizations. This entry is skipped if loading throws.
                    org.Insert(0, empty);
                }
                catch (Exception e)
                {
                    var message = _loc2.GetString("OrgListLoadError") + "\r\n" + e.Message;
                    AppNotificationManager.Instance.ShowError(message, e, ParentForm);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
            return org;
        }

        private void linkLabelSelectAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Index 0 is "All", so every car in the buffer gets the flag; otherwise only the
            // current organization subset does.
            if (comboBoxOrgs.SelectedIndex == 0)
            {
                var cars = BufListCars.ToList();
                cars.ForEach(c => c.MemberController = true);
                _listCars2 = new BindingList<ListCars>(cars);
                // The grid source is not reassigned; Refresh repaints the grid to show the changed
                // flags.
                dataGridViewCars.Refresh();
            }
            else
            {
                var cars2 = _listCars2.ToList();
                cars2.ForEach(c => c.MemberController = true);
                _listCars2 = new BindingList<ListCars>(cars2);
                dataGridViewCars.Refresh();
            }
        }

        private void linkLabelSelectNone_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Same split as the select-all link, but it clears the flag.
            if (comboBoxOrgs.SelectedIndex == 0)
            {
                var cars = BufListCars.ToList();
                cars.ForEach(c => c.MemberController = false);
                _listCars2 = new BindingList<ListCars>(cars);
                dataGridViewCars.Refresh();
            }
            else
            {
                var cars2 = _listCars2.ToList();
                cars2.ForEach(c => c.MemberController = false);
                _listCars2 = new BindingList<ListCars>(cars2);
                dataGridViewCars.Refresh();
            }
        }

        private void splitContainer1_Resize(object sender, EventArgs e)
        {
            // For example, a height of 300 and a splitter width of 4 give a Panel2MinSize of 196.
            splitContainer1.Panel1MinSize = 100;
            // Pins the splitter: Panel2's minimum takes the height left after Panel1's 100 and the
            // splitter width.
            splitContainer1.Panel2MinSize = splitContainer1.Size.Height - splitContainer1.Panel1MinSize - splitContainer1.SplitterWidth;
        }

        private void comboBoxOrgs_SelectedIndexChanged(object sender, EventArgs e)
        {
            _dtFilter_ValueChangedCars(sender, e);
        }

        public void FindCars(List<string> filters)
        {
            // Only a single filter is applied, and any other count leaves the grid as it is. The
            // match is a case-sensitive substring test, so "12" finds "A123BC".
            if (filters.Count == 1)
            {
                var res = _listCars2.Where(c => c.CarNumber.Contains(filters.First()));
                // The grid is bound to a plain list of the matches, while _listCars2 keeps the
                // unfiltered subset for the next search.
                bindingSourceCars.DataSource = res.ToList();
            }
        }

        private void _filterDgv_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            filtersCars.Clear();
            if (!string.IsNullOrEmpty(_filterDgv.Number)) filtersCars.Add(_filterDgv.Number);
            if (filtersCars.Count == 1)
            {
                // Index 0 (All) or -1 (no selection) searches the full buffer after resetting
                // _listCars2 to it; otherwise the search stays within the chosen organization.
                if (comboBoxOrgs.SelectedIndex <= 0)
                {
                    _listCars2 = BufListCars;
                    FindCars(filtersCars);
                }
                else
                {
                    FindCars(filtersCars);
                }

            }
            else
            {
                // An empty search box restores the unfiltered list for the current organization
                // choice.
                if (comboBoxOrgs.SelectedIndex <= 0)
                {
                    bindingSourceCars.DataSource = BufListCars;
                    dataGridViewCars.Update();
                }
                else
                {
                    bindingSourceCars.DataSource = _listCars2;
                }
            }
        }

        private void ControllerAutoPanel_Load(object sender, EventArgs e)
        {
            _filterDgv.PropertyChanged += _filterDgv_PropertyChanged;
            Binding numberLengthData = new Binding("Text", _filterDgv, "Number");
            // OnPropertyChanged writes Number on every text change rather than on validation, so
            // the grid narrows as the user types.
            numberLengthData.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
            textBoxSearchCars.DataBindings.Add(numberLengthData);
        }
    }
}
