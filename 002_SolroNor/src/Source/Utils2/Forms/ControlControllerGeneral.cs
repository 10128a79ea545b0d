/*
 * Edits a controller's general settings and saves its connection link type. The constructor loads
 * every link type and binds it to the link-type combo while the load flag is set. A later user
 * selection writes the chosen type's Id into the controller row and raises UpdateController. The
 * refresh button reloads the list and reselects the controller's current type, and the work-mode
 * and RFID lists change each other's availability.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using SolroNor.Source.Config;
using SolroNor;
using BLToolkit.Data.Linq;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Forms {
    public partial class ControlControllerGeneral : UserControl {
        public ControlControllerGeneral(DbController Controller) {
            InitializeComponent();
            this._data = DataAccessFactory.Instance.LinkManager;
            this._listLinksShown = this._data.GetAllLinkTypes();
            this._Controller = Controller;

            // Binding a data source can fire SelectedIndexChanged; with load true that handler
            // does nothing, so building the control writes nothing to the database.
            load = true;
            // выбор и сохранение в текущий объект выбранного пользователем в выпадающем списке соединения
            this.cbConnectionLinkType.DataSource = new BindingSource(_listLinksShown, null);
            this.cbConnectionLinkType.DisplayMember = "Description";
            load = false;
        }

        // дополнительная настройка устройства чтения идентификаторов
        void comboBoxRfid_SelectedIndexChanged(object sender, EventArgs e) {
            // Only the reader entry at index 2 shows and enables the reader settings button; any
            // other index hides it.
            if (this.comboBoxRfid.SelectedIndex == 2) {
                this.btnParamCardReader.Enabled = true;
                this.btnParamCardReader.Visible = true;
            }
            else {
                this.btnParamCardReader.Enabled = false;
                this.btnParamCardReader.Visible = false;
            }
        }

        // дополнительная настройка устройства чтения идентификаторов
        void btnParamCardReader_Click(object sender, EventArgs e) {
        }

        // Определение номер выпадающего списка по его идентификатору
        public int FindConnectionTypeIndex(Int64 TypeId)
        {
            // Linear search by Id; returns -1 when no loaded link type matches, and the refresh
            // handler then keeps the selection the binding gave.
            for (int i = 0; i < _listLinksShown.Count<FendevikDbLinkType>(); i++)
            {
                if (_listLinksShown[i].Id == TypeId)
                {
                    return i;
                }
            }
            return -1;
        }

        private void buttonOpenLinks_Click(object sender, EventArgs e)
        {
            FormLinkParams f = new FormLinkParams();
            f.ShowDialog(this);
        }

        private void buttonUpdateLinkTypeEventClick(object sender, EventArgs e)
        {
            // The reloaded list replaces the shown one, so FindConnectionTypeIndex searches the
            // same items the combo shows; load stays true so the rebind and reselect are not
            // saved.
            load = true;
            this._listLinksShown = this._data.GetAllLinkTypes();
            this.cbConnectionLinkType.DataSource = new BindingSource(_listLinksShown, null);
            this.cbConnectionLinkType.DisplayMember = "Description";
            int selectedIndex = FindConnectionTypeIndex(this._Controller.LinkTypeId);
            if (selectedIndex >= 0)
            {
                this.cbConnectionLinkType.SelectedIndex = selectedIndex;
            }
            load = false;
        }

        public FendevikDbLinkType linkTypeSelect;
        // Смена выбранного способа соединения
        private void cbConnectionLinkType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.load == false)
            {
                using (FendevikDB db = new FendevikDB())
                {
                    if (this.cbConnectionLinkType.SelectedValue != null)
                    {
                        try
                        {
                            linkTypeSelect = (FendevikDbLinkType)this.cbConnectionLinkType.SelectedValue;
                        }
                        catch
                        {

                        }
                        // Id is narrowed to Int32 for LinkTypeId, then the whole controller row is
                        // updated and subscribers receive the same object.
                        this._Controller.LinkTypeId = (Int32)((FendevikDbLinkType)this.cbConnectionLinkType.SelectedValue).Id;
                        db.Update<DbController>(_Controller);
                        if (UpdateController != null) UpdateController(this._Controller);
                    }
                }
            }
        }

        private void comboBoxModeWork_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxModeWork.SelectedItem.ToString() == "SvoyClub")
            {
                // If this changes the index, comboBoxRfid_SelectedIndexChanged runs and hides the
                // reader settings button, since 3 is not 2; leaving this mode re-enables the list
                // but keeps index 3.
                comboBoxRfid.SelectedIndex = 3;
                comboBoxRfid.Enabled = false;
            }
            else comboBoxRfid.Enabled = true;
        }
    }
}
