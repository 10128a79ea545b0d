/*
 * Lets the user browse, add, edit, delete and save controller link settings, each either a serial
 * port or a network server. The list box is bound to the link list from the data manager, and
 * choosing an entry reloads it into _currentLink. UpdateLinkConfigFields copies _currentLink into
 * the controls and then locks them through DisableEditing. EnableEditing unlocks the controls for
 * the chosen link type. Add, save and delete all write through the data manager, log the action,
 * rebuild the list and refresh the fields, in that order.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using SolroNor.Data;
using SolroNor.Properties;

using SolroNor.Utils;
using System.IO.Ports;
using SolroNor;

namespace SolroNor.Source.Config
{
    public partial class FormLinkParams : Form
    {
        /// <summary>
        /// Link shown in the fields and changed by save or delete; null means none is selected and
        /// the fields are cleared.
        /// </summary>
        private FendevikDbLinkType _currentLink;
        /// <summary>
        /// Backing list for listBoxLinks; RefreshLinkList replaces it with a new list on every
        /// refresh, so delete checks its Count after refreshing.
        /// </summary>
        private List<FendevikDbLinkType> _listLinksShown;
        private LinkDAManager _data;

        public FormLinkParams()
        {
            InitializeComponent();

            _data = DataAccessFactory.Instance.LinkManager;

            // The list box shows each link's Description, and its SelectedValue is the bound link
            // object.
            _listLinksShown = _data.GetAllLinkTypes();
            listBoxLinks.DataSource = new BindingSource(_listLinksShown, null);
            listBoxLinks.DisplayMember = "Description";

            UpdateComPortList();

            tipUsage.SetToolTip(groupUsage, _loc.GetString("UsageTipControllerIDs"));
            UpdateLinkConfigFields();


        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // Keeps the new link in a local variable, because RefreshLinkList below can raise the
            // list box selection handler, which overwrites _currentLink with the selected entry.
            var addedLink = _currentLink = _data.AddLinkType();

            FendevikDbLogActionUser.Insert(FormMain._locAction.GetString("LinkTypeInsert") + _currentLink.Description);

            RefreshLinkList();
            // Puts the new link back after the refresh so the fields show the link just added, not
            // the list's selection.
            _currentLink = addedLink;
            UpdateLinkConfigFields();
        }

        private void btnSaveLink_Click(object sender, EventArgs e)
        {
            string explanation;
            if (ValidateLinkType(out explanation))
            {
                // Copy of the link before editing, passed with the edited one to the action log.
                var oldLink = _currentLink.Clone() as FendevikDbLinkType;
                try
                {
                    _currentLink.Name = textBoxName.Text;
                    // The combo index is stored as the link type: 0 means serial and 1 means
                    // network, as the branches below show.
                    _currentLink.LinkType = cbTypeLink.SelectedIndex;

                    if (cbTypeLink.SelectedIndex == 0)
                    {
                        // The port name comes from labelComPort, which
                        // comPortComboBox_SelectedIndexChanged fills, not from the combo box
                        // itself.
                        _currentLink.ComPortName = labelComPort.Text;
                        // Serial links use a fixed speed of 9600 and clear every server field, so
                        // only one kind of setting stays on the link.
                        _currentLink.ComPortSpeed = 9600;
                        SerialComunicator.Single.RegisterPort(_currentLink.ComPortName, _currentLink.Id);
                        _currentLink.ServerName = string.Empty;
                        _currentLink.ServerPort = 2030;
                        _currentLink.ServerUserName = string.Empty;
                        _currentLink.ServerUserPasswd = string.Empty;
                    }
                    else if (cbTypeLink.SelectedIndex == 1)
                    {
                        _currentLink.ComPortName = string.Empty;
                        // A network link clears the port name; long.Parse throws on a non-numeric
                        // port, and the catch below shows that message instead.
                        _currentLink.ComPortSpeed = 9600;
                        _currentLink.ServerName = textBoxServer.Text;
                        _currentLink.ServerPort = long.Parse(textBoxServerPort.Text);
                        _currentLink.ServerUserName = textBoxServerUser.Text;
                        _currentLink.ServerUserPasswd = textBoxServerPassword.Text;
                    }

                    // The link is persisted before logging and before the list is rebuilt, so the
                    // refreshed list shows the saved values.
                    _data.UpdateLinkParams(_currentLink);

                    FendevikDbLogActionUser.UpdateLink(oldLink, _currentLink);

                    RefreshLinkList();
                    UpdateLinkConfigFields();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show(explanation, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        private bool ValidateLinkType(out string explanation)
        {
            explanation = string.Empty;

            return true;
        }

        private void listBoxLinks_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reloads the link by Id from the data manager instead of using the bound object, so
            // the fields show stored values.
            var selected = listBoxLinks.SelectedValue as FendevikDbLinkType;
            if (selected == null) { return; }

            var id = selected.Id;
            _currentLink = _data.GetLinkType(id);
            UpdateLinkConfigFields();
        }

        private void buttonDeleteLink_Click(object sender, EventArgs e)
        {
            // Nothing to delete when no link is chosen.
            if (_currentLink == null) { return; }

            _data.DeleteLinkType(_currentLink);

            FendevikDbLogActionUser.Insert(FormMain._locAction.GetString("LinkTypeDelete") + _currentLink.Description);

            RefreshLinkList();
            // With an empty list no selection event replaces _currentLink, so it is cleared here;
            // otherwise the deleted link would stay in the fields.
            if (_listLinksShown.Count == 0) { _currentLink = null; }
            UpdateLinkConfigFields();
        }

        private void cbTypeLink_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Setting SelectedIndex in UpdateLinkConfigFields also lands here and unlocks the
            // fields; the DisableEditing call at the end of that method locks them again.
            EnableEditing();
        }

        private void buttonEditLink_Click(object sender, EventArgs e)
        {
            EnableEditing();
        }

        private void UpdateLinkConfigFields()
        {
            // есть ли выбранное соединение с контроллером?
            if (_currentLink == null)
            {
                // нет - очищаем формулер
                textBoxName.Text = String.Empty;
                // Index -1 leaves no type chosen, so DisableEditing turns off both the serial and
                // the server groups.
                cbTypeLink.SelectedIndex = -1;
                labelComPort.Text = String.Empty;
                textBoxServer.Text = "server.example";
                textBoxServerPort.Text = "2030";
                textBoxServerUser.Text = "1";
                textBoxServerPassword.Text = "<password>";
            }
            else if ( _currentLink.LinkType == 2 )
            {
                try
                {
                    textBoxName.Text = _currentLink.Name;
                    // тип соединения с контроллером
                    cbTypeLink.SelectedIndex = (int)_currentLink.LinkType;
                    // используемый ком-порт
                    labelComPort.Text = Settings.Default.SerialPortName;
                    // IP или сетевое имя сервера
                    textBoxServer.Text = "server.example";
                    // порт сервера
                    textBoxServerPort.Text = "2030";
                    // имя пользователя
                    textBoxServerUser.Text = "1";
                    // пароль
                    textBoxServerPassword.Text = "<password>";

                    // Shows where this link is in use, as returned by the data manager for the
                    // link's Id.
                    labelUsage.Text = _data.GetLinkUsageString(_currentLink.Id);
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    textBoxName.Text = _currentLink.Name;
                    // тип соединения с контроллером
                    cbTypeLink.SelectedIndex = (int)_currentLink.LinkType;
                    // используемый ком-порт
                    labelComPort.Text = _currentLink.ComPortName;
                    // IP или сетевое имя сервера
                    textBoxServer.Text = _currentLink.ServerName;
                    // порт сервера
                    textBoxServerPort.Text = _currentLink.ServerPort.ToString();
                    // имя пользователя
                    textBoxServerUser.Text = _currentLink.ServerUserName;
                    // пароль
                    textBoxServerPassword.Text = _currentLink.ServerUserPasswd;
                }
                catch
                {
                }

                labelUsage.Text = _data.GetLinkUsageString(_currentLink.Id);
            }

            // Runs last so the fields are read-only after loading, even though changing cbTypeLink
            // above may have enabled them.
            DisableEditing();
        }

        private void DisableEditing()
        {
            textBoxName.Enabled = false;
            cbTypeLink.Enabled = false;
            // The group for the chosen type stays enabled so its values can be read, but its inner
            // controls are disabled.
            if (cbTypeLink.SelectedIndex == 0)
            {
                groupComPort.Enabled = true;
                groupServer.Enabled = false;

                comPortComboBox.Enabled = false;
                btnUpdateComport.Enabled = false;
            }
            else if (cbTypeLink.SelectedIndex == 1)
            {
                groupComPort.Enabled = false;
                groupServer.Enabled = true;

                textBoxServer.Enabled = false;
                textBoxServerPort.Enabled = false;
                textBoxServerUser.Enabled = false;
                textBoxServerPassword.Enabled = false;
            }
            else
            {
                groupComPort.Enabled = false;
                groupServer.Enabled = false;
            }
            // Save only works after EnableEditing turns it back on.
            btnSaveLink.Enabled = false;
        }

        private void EnableEditing()
        {
            // Editing needs a selected link, because the fields below read from _currentLink.
            if (_currentLink == null) { return; }

            textBoxName.Enabled = true;
            cbTypeLink.Enabled = true;
            if (cbTypeLink.SelectedIndex == 0)
            {
                groupComPort.Enabled = true;
                groupServer.Enabled = false;

                comPortComboBox.Enabled = true;
                btnUpdateComport.Enabled = true;

                // With exactly one port it is selected, and the handler is called directly so
                // labelComPort gets the name even if the index was already 0.
                if (comPortComboBox.Items.Count == 1)
                {
                    comPortComboBox.SelectedIndex = 0;
                    comPortComboBox_SelectedIndexChanged(null, null);
                }
            }
            else if (cbTypeLink.SelectedIndex == 1)
            {
                groupComPort.Enabled = false;
                groupServer.Enabled = true;

                textBoxServer.Enabled = true;
                textBoxServerPort.Enabled = true;
                textBoxServerUser.Enabled = true;
                textBoxServerPassword.Enabled = true;


                // Reloads the server fields from the link, replacing any text left in them.
                textBoxServer.Text = _currentLink.ServerName;
                textBoxServerPort.Text = _currentLink.ServerPort.ToString();
                textBoxServerUser.Text = _currentLink.ServerUserName;
                textBoxServerPassword.Text = _currentLink.ServerUserPasswd;
            }
            else
            {
                groupComPort.Enabled = false;
                groupServer.Enabled = false;
            }

            btnSaveLink.Enabled = true;
        }

        private void RefreshLinkList()
        {
            _listLinksShown = _data.GetAllLinkTypes();
            // A new BindingSource is made because the list object itself has been replaced.
            listBoxLinks.DataSource = new BindingSource(_listLinksShown, null);
            listBoxLinks.DisplayMember = "Description";
        }

        #region UI Serial methods

        public void UpdateComPortList()
        {
            // Clears the old entries before adding, so pressing the update button twice does not
            // list each port twice.
            comPortComboBox.Items.Clear();

            String[] ports = SerialPort.GetPortNames();

            this.comPortComboBox.Items.AddRange(ports);

            // With one port it is picked at once; with none or several, the user chooses and
            // labelComPort is left as it is.
            if(ports.Length == 1)
            {
                try
                {
                    this.comPortComboBox.SelectedIndex = 0;
                    comPortComboBox_SelectedIndexChanged(null, null);
                }
                catch
                { }
            }
        }

        private void comPortComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // When no item is selected, SelectedIndex is -1 and the indexer throws, so the
                // catch clears the label.
                labelComPort.Text = comPortComboBox.Items[comPortComboBox.SelectedIndex].ToString();
            }
            catch (Exception)
            {
                labelComPort.Text = String.Empty;
            }
        }

        #endregion // UI Serial methods

        #region UI Event Handlers

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Link changes are already saved by the save button, so OK and Cancel only set the
            // dialog result and close.
            DialogResult = DialogResult.OK;
            Close();
        }


        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion // UI Event Handlers

        private void btnUpdateComport_Click(object sender, EventArgs e)
        {
            UpdateComPortList();
        }
    }
}
