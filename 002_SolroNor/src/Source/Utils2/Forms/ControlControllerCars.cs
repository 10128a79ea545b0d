/*
 * A user control that lists cars in a grid and lets the user narrow them by organization and by
 * car-number text, and mark them with select-all or select-none links. The owner supplies the full
 * list in BufListCars. The organization combo box rebinds bindingSourceCars to that list or to a
 * per-organization copy kept in _listCars2. The search box, bound to a Filter object, then filters
 * _listCars2 by number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SolroNor;
using SolroNor.Source.Config;
using SolroNor.Data;
using SolroNor.Properties;

namespace SolroNor.Source.Utils2.Forms
{
    public partial class ControlControllerCars : UserControl
    {
        /// <summary>
        /// Cars for the chosen organization before any number search; clearing the search rebinds
        /// the grid to this list.
        /// </summary>
        private BindingList<ListCars> _listCars2 = new BindingList<ListCars>();
        private BindingList<ListCars> _listCars = new BindingList<ListCars>();

        /// <summary>
        /// Full car list set by the owner; the filter and select-link code enumerate it, so it must
        /// be assigned before they run.
        /// </summary>
        public BindingList<ListCars> BufListCars;
        private List<string> filtersCars = new List<string>();
        private readonly Filter _filterDgv = new Filter();
        private bool _isEdit;
        /// <summary>
        /// Only ever set to true here; the Load handler sets it at once, so it reads true after
        /// load.
        /// </summary>
        public bool IsEdit
        {
            get
            {
                return _isEdit;
            }
        }

        public ControlControllerCars()
        {
            InitializeComponent();

            FillOrgsFilter();
        }

        /// <summary>
        /// Index 0 is a pseudo-organization with Id -1 meaning all; other methods treat combo index
        /// 0 as no organization filter.
        /// </summary>
        private void FillOrgsFilter()
        {
            List<FendevikDbOrganizations> orgs = this.GetOrganizations();
            FendevikDbOrganizations notSetOrgModel = new FendevikDbOrganizations()
            {
                Id = -1,
                ShortName = FormMain._loc.GetString("_All_")
            };
            orgs.Insert(0, notSetOrgModel);
            this.Organizations.DataSource = orgs;
            this.AddSelectedOrgEventHandler(new EventHandler(_dtFilter_ValueChangedCars));
        }

        /// <summary>
        /// Id -1 rebinds the grid to BufListCars; any other Id copies the cars whose Car.IdOrg
        /// matches into a new BindingList, e.g. Id 0 (the not-set entry) keeps cars with IdOrg 0.
        /// The result becomes _listCars2.
        /// </summary>
        private void _dtFilter_ValueChangedCars(object sender, EventArgs e)
        {
            var org = ((ComboBox)sender).SelectedItem as FendevikDbOrganizations;
            if (org is object)
            {
                if (org.Id == -1L)
                {
                    this.bindingSourceCars.DataSource = this.BufListCars;
                    _listCars = this.BufListCars;
                    _listCars2 = this.BufListCars;
                }
                else
                {
                    _listCars = this.BufListCars;
                    var buft = _listCars.Where(obj => obj.Car.IdOrg == org.Id).ToList();
                    BindingList<ListCars> bindingList1 = new BindingList<ListCars>(buft);
                    this.bindingSourceCars.DataSource = bindingList1;
                    _listCars2 = bindingList1;
                }

                dataGridViewCars.Update();
            }
        }

        /// <summary>
        /// With UseOrg on, only the current organization is listed; otherwise a not-set entry with
        /// Id 0 comes first. On failure the error is shown and the partly filled or empty list is
        /// returned.
        /// </summary>
        private List<FendevikDbOrganizations> GetOrganizations()
        {
            var _orgs = new List<FendevikDbOrganizations>();

            try
            {
                base.Cursor = Cursors.WaitCursor;
                if (DataManager.Instance.UseOrg)
                {
                    _orgs.AddRange(DataAccessFactory.Instance.OrganizationManager.GetOrganizationID(DataManager.Instance.CurrentOrg.Id));
                }
                else
                {
                    _orgs.AddRange(DataAccessFactory.Instance.OrganizationManager.GetOrganizationsWithOutAcountState());

                    var orgNotSet = new FendevikDbOrganizations()
                    {
                        Id = 0L,
                        ShortName = FormMain._loc.GetString("_NotSet_"),
                        Name = FormMain._loc.GetString("_NotSet_")
                    };
                    _orgs.Insert(0, orgNotSet);
                }

            }
            catch (Exception ex)
            {
                var text = FormMain._loc2.GetString("OrgListLoadError") + "\r\n" + ex.Message;
                AppNotificationManager.Instance.ShowError(text, ex, base.ParentForm);
            }
            finally
            {
                base.Cursor = Cursors.Default;
            }

            return _orgs;
        }

        /// <summary>
        /// Index 0 uses all of BufListCars, otherwise _listCars2. _listCars2 is replaced by a new
        /// BindingList over the updated items, but bindingSourceCars is not rebound; the grid is
        /// only repainted.
        /// </summary>
        private void linkLabelSelectAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            _isEdit = true;
            List<ListCars> temp = new List<ListCars>();
            if (this.comboBoxOrgs.SelectedIndex == 0)
            {
                temp = this.BufListCars.ToList();
            }
            else
            {
                temp = this._listCars2.ToList();
            }
            temp.ForEach(c => c.IsNotify = false);
            temp.ForEach(c => c.MemberController = true);
            this._listCars2 = new BindingList<ListCars>(temp);
            dataGridViewCars.Refresh();
        }

        /// <summary>
        /// Picks the list like select-all but only clears MemberController, leaving IsNotify as it
        /// was.
        /// </summary>
        private void linkLabelSelectNone_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            _isEdit = true;
            List<ListCars> temp = new List<ListCars>();
            if (this.comboBoxOrgs.SelectedIndex == 0)
            {
                temp = this.BufListCars.ToList();
            }
            else
            {
                temp = this._listCars2.ToList();
            }
            temp.ForEach(c => c.MemberController = false);
            this._listCars2 = new BindingList<ListCars>(temp);
            dataGridViewCars.Refresh();
        }

        private void comboBoxOrgs_SelectedIndexChanged(object sender, EventArgs e)
        {
            this._dtFilter_ValueChangedCars(sender, e);
        }

        /// <summary>
        /// Acts only on exactly one filter: keeps _listCars2 cars whose CarNumber contains it
        /// case-sensitively, e.g. "12" matches "AB123", and binds a plain List.
        /// </summary>
        public void FindCars(List<string> filters)
        {
            if (filters.Count == 1)
            {
                var findCars = _listCars2.Where(c => c.CarNumber.Contains(filters.First()));
                this.bindingSourceCars.DataSource = findCars.ToList();
            }

        }

        /// <summary>
        /// Non-empty Number searches _listCars2 when index is above 0; at index 0 or -1 it first
        /// resets _listCars2 to BufListCars. Empty Number rebinds the unfiltered list.
        /// </summary>
        private void _filterDgv_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            filtersCars.Clear();

            if (!string.IsNullOrEmpty(_filterDgv.Number))
                filtersCars.Add(_filterDgv.Number);

            if (filtersCars.Count == 1)
            {
                if (comboBoxOrgs.SelectedIndex > 0)
                    FindCars(filtersCars);

                else
                {
                    _listCars2 = BufListCars;
                    FindCars(filtersCars);
                }

            }
            else
            {
                if (comboBoxOrgs.SelectedIndex > 0)
                    this.bindingSourceCars.DataSource = _listCars2;
                else
                {
                    this.bindingSourceCars.DataSource = BufListCars;
                    this.dataGridViewCars.Update();
                }

            }
        }

        /// <summary>
        /// OnPropertyChanged pushes each keystroke into Filter.Number, so the search runs while
        /// typing.
        /// </summary>
        private void ControllerAutoPanel_Load(object sender, EventArgs e)
        {
            _filterDgv.PropertyChanged += _filterDgv_PropertyChanged;
            var binding = new Binding("Text", _filterDgv, "Number");
            binding.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
            this.textBoxSearchCars.DataBindings.Add(binding);

            dataGridViewCars_CellValueChanged(null, null);
        }

        private void dataGridViewCars_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            _isEdit = true;
        }

        private void dataGridViewCars_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            _isEdit = true;
        }
    }
}
