/*
 * Settings panel for one database controller. The constructor loads every link type from the link
 * manager and binds them to the connection combo box. When the user picks another link type, the
 * controller's LinkTypeId is written to the database and UpdateController subscribers are
 * notified. The load flag is raised while the combo box is rebound, so selection changes caused by
 * binding do not write anything.
 */
using SolroNor.Data;
using SolroNor.Source.Config;

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BLToolkit.Data.Linq;
using System.Linq;

namespace SolroNor.Config
{
    public partial class ControllerGeneralPanel : UserControl
    {
        /// <summary>
        /// ApiKey and TerminalInfo change only when the card-reader dialog is closed with OK.
        /// </summary>
        public string ApiKey { get; set; }
        public string TerminalInfo { get; set; }
        public int ModeIntake { get; set; }
        LinkDAManager _data;
        public FendevikDbLinkType linkTypeSelect;
        /// <summary>
        /// This must be the same list that is bound as the combo box DataSource, because
        /// FindConnectionTypeIndex returns positions in this list.
        /// </summary>
        private List<FendevikDbLinkType> _listLinksShown;
        private DbController _Controller = null;

        public ControllerGeneralPanel(DbController Controller)
        {
            InitializeComponent();
            _data = DataAccessFactory.Instance.LinkManager;
            _listLinksShown = _data.GetAllLinkTypes();
            _Controller = Controller;
            // Assigning DataSource raises SelectedIndexChanged; with load set, that event does not
            // save the first bound item to the controller.
            load = true;
            cbConnectionLinkType.DataSource = new BindingSource(_listLinksShown, null);
            cbConnectionLinkType.DisplayMember = "Description";

            load = false;
        }

        public delegate void SetUpdateController(DbController controller);
        public event SetUpdateController UpdateController;
        /// <summary>
        /// The initializer runs before the constructor body, so load is already true during
        /// InitializeComponent.
        /// </summary>
        private bool load = true;
        private void comboBoxRfid_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the third RFID option shows and enables the card-reader settings button; all
            // others hide it.
            if (comboBoxRfid.SelectedIndex == 2)
            {
                btnParamCardReader.Enabled = true;
                btnParamCardReader.Visible = true;
            }
            else
            {
                btnParamCardReader.Enabled = false;
                btnParamCardReader.Visible = false;
            }
        }
        private void btnParamCardReader_Click(object sender, EventArgs e)
        {
            FormCardReaderConfig cardReader = new FormCardReaderConfig();
            cardReader.tbApiKey.Text = ApiKey;
            cardReader.tbTermInfo.Text = TerminalInfo;
            if (cardReader.ShowDialog() == DialogResult.OK)
            {
                ApiKey = cardReader.tbApiKey.Text;
                TerminalInfo = cardReader.tbTermInfo.Text;
            }
        }
        /// <summary>
        /// Linear search by Id, for example Ids [3, 7, 9] with TypeId 7 gives 1; an Id not in the
        /// list gives -1.
        /// </summary>
        public int FindConnectionTypeIndex(long TypeId)
        {
            for (int i = 0; i < _listLinksShown.Count(); i++)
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
            FormLinkParams form = new FormLinkParams();
            form.ShowDialog(this);
        }

        private void buttonUpdateLinkTypeEventClick(object sender, EventArgs e)
        {
            load = true;
            _listLinksShown = _data.GetAllLinkTypes();
            cbConnectionLinkType.DataSource = new BindingSource(_listLinksShown, null);
            cbConnectionLinkType.DisplayMember = "Description";
            int selectedIndex = FindConnectionTypeIndex(_Controller.LinkTypeId);
            // If the controller's link type is no longer in the refreshed list, the selection the
            // binding made is left as it is.
            if (selectedIndex >= 0)
            {
                cbConnectionLinkType.SelectedIndex = selectedIndex;
            }
            load = false;
        }

        private void comboBoxModeWork_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SvoyClub mode forces the fourth RFID option and locks the combo box; other modes
            // unlock it and keep the current choice.
            if (comboBoxModeWork.SelectedItem.ToString() == "SvoyClub")
            {
                // Setting the index raises comboBoxRfid_SelectedIndexChanged, which hides the
                // card-reader button.
                comboBoxRfid.SelectedIndex = 3;
                comboBoxRfid.Enabled = false;
            }
            else
            {
                comboBoxRfid.Enabled = true;
            }
        }

        private void cbConnectionLinkType_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (load == false)
            {
                using (FendevikDB db = new FendevikDB())
                {
                    if (cbConnectionLinkType.SelectedValue != null)
                    {
                        try
                        {
                            linkTypeSelect = (FendevikDbLinkType)cbConnectionLinkType.SelectedValue;
                        }
                        catch { }

                        _Controller.LinkTypeId = (int)((FendevikDbLinkType)cbConnectionLinkType.SelectedValue).Id;
                        // The record is saved before subscribers receive the updated controller.
                        db.Update(_Controller);

                        if (UpdateController != null)
                        {
                            UpdateController(_Controller);
                        }
                    }
                }
            }
        }

        private void tbGeneralDescription_KeyPress(object sender, KeyPressEventArgs e)
        {
            char ch = e.KeyChar;
            // KeyPress sees only typed characters, so these three are blocked when typed but can
            // still arrive by pasting.
            if (ch == '/' || ch == '\\' || ch == '|')
            {
                e.Handled = true;
            }
        }
    }
}
