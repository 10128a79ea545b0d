/*
 * Edits one controller's settings in a dialog. LoadPanels builds a list of pages that fits the
 * controller type and firmware, and on Shown InitPanelData fills them from the public data
 * objects, each filler running once behind a flag in _initPanels. List entry i shows page
 * _panels[i]. The work-mode combo swaps the loyalty-club page with the button, users, cars and
 * organization pages. Closing with OK runs ValidateData, which cancels the close at the first
 * failed check, and then GetData, which writes the edits back into Controller, TRK_mechanical,
 * SmartTRK and the other public objects and rewrites the controller's user, car and organization
 * link rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using BLToolkit.Data.Linq;
using SolroNor.Data;
using SolroNor.Utils;

namespace SolroNor.Config
{
    public partial class FormConfigController : Form
    {
        /// <summary>
        /// _loc supplies dialog captions and labels and _loc2 supplies error texts. Both read named
        /// resource sets embedded in this assembly, and every message box below takes its caption
        /// from _loc and its body mostly from _loc2.
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof (FormConfigController).Assembly);
        public static ResourceManager _loc2 = new ResourceManager("SolroNor.Errors", typeof (FormConfigController).Assembly);
        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Enables button1 on Load and is passed to the level-meter page when LoadPanels adds it.
        /// </summary>
        public bool CurrentUserAdmin;
        /// <summary>
        /// When false, InitPanelMetrolog hides the impulse, factor and change-count fields. The
        /// values are still loaded into them, so they are still validated and saved.
        /// </summary>
        public bool AllowViewMetrolog;
        /// <summary>
        /// One field per possible settings page. A page that LoadPanels does not add for this
        /// controller stays null, so several fillers, validators and GetData steps test the field
        /// for null before they use it.
        /// </summary>
        private ControllerGeneralPanel _panelGeneral;
        private ControllerFillingPanel _panelFilling;
        private ControllerPumpPanel _panelPump;
        private ControllerValvePanel _panelValve;
        private ControllerFlowRatePanel _panelFlowRate;
        private ControllerButtonPanel _panelButton;
        private ControllerOpeningPanel _panelOpenSensor;
        private ControllerMetrologPanel _panelMetrolog;
        private ControllerModemPanel _panelModem;
        private ControllerUsersPanel _panelUsers;
        private ControllerAutoPanel _panelCars;
        private ControllerLevelPanel _panelLevelMeters;
        private ControllerSmartTRK _panelSmartTRK;
        private SolroNor.Source.Config.ControllerSmartTrk485 _panelSmartTrk485;
        private SolroNor.Source.Config.ControllerSmartTrkGilbarco _panelSmartTrkGilbarco;
        private SolroNor.Source.Config.ControllerSmartGOTRK _panelSmartGOTRK;
        private ControllerPrinterPanel _panelPrinter;
        private SolroNor.Source.Config.ControllerSvoyClub _panelSvoyClub;
        private ControllerOrganizations _panelOrgs;
        /// <summary>
        /// Index in _panels of the page now visible. DoListBoxChangeIndex hides that page before it
        /// shows the newly selected one.
        /// </summary>
        private int _currentPanelIndex;
        /// <summary>
        /// Kept in step with listBoxGroup.Items: list entry i names page i. Pages are added to and
        /// removed from both lists together, or the list box would show the wrong page.
        /// </summary>
        private List<UserControl> _panels = new List<UserControl>();
        /// <summary>
        /// One flag per filler. A set flag means the page already holds the loaded values, so a
        /// second call cannot add duplicate combo items or grid columns. Clearing the flag when a
        /// page is disposed lets a newly created page be filled again.
        /// </summary>
        private SolroNor.Source.Config.ConfigsController.InitPanels _initPanels = new SolroNor.Source.Config.ConfigsController.InitPanels();
        /// <summary>
        /// These public objects are both what the fillers read and what GetData writes. They start
        /// out empty, so they must hold the controller's data before Load and Shown run, and they
        /// carry the edited values once the form closes with OK.
        /// </summary>
        public DbController Controller = new DbController();
        public DbTRK_mechanical TRK_mechanical = new DbTRK_mechanical();
        public FendevikDbSmartTRK SmartTRK = new FendevikDbSmartTRK();
        public FendevikDbControllerInfo ControllerInfo = new FendevikDbControllerInfo();
        public List<DbLevelMeters> LevelMetesrList = new List<DbLevelMeters>();
        public List<FendevikDbLevelMeterParams> LevelMetersParamList = new List<FendevikDbLevelMeterParams>();
        public FendevikDbModem modem = new FendevikDbModem();
        public FendevikDbPrinter c_printer = new FendevikDbPrinter();
        public SolroNor.Source.Data.ControllerCardReader cardReader = new SolroNor.Source.Data.ControllerCardReader();
        /// <summary>
        /// Each AddItems call gets the list box, the container, the page field and _panels by ref.
        /// After the call the form treats that field as the created page, so a page must be added
        /// before any filler reads its field.
        /// </summary>
        public SolroNor.Source.Config.ConfigsController.LoadItems AddItems = new SolroNor.Source.Config.ConfigsController.LoadItems();
        /// <summary>
        /// Connection used by the fuel queries, the group query and the per-car link writes. It is
        /// not created in this class, so it must be set before Shown.
        /// </summary>
        public FendevikDB DataBase;
        /// <summary>
        /// Set by LoadPanels for an unknown controller type. Shown then closes the form instead of
        /// filling the pages.
        /// </summary>
        private bool ErrorTypeController;
        /// <summary>
        /// Row lists behind the users, organizations and cars grids. Each row carries a
        /// MemberController tick, which the count checks and the link writers in GetData read.
        /// </summary>
        private BindingList<ListUsers> _listUser = new BindingList<ListUsers>();
        private BindingList<ListOrganizations> _listOrgs = new BindingList<ListOrganizations>();
        private BindingList<ListCars> _listCars = new BindingList<ListCars>();
        /// <summary>
        /// Fuel rows behind the loyalty-club fuel combo, in the same order as its items.
        /// ComboBoxFuelType_SelectedIndexChanged reads the default price from them by index.
        /// </summary>
        private List<DbFuelsType> listFuel = new List<DbFuelsType>();
        /// <summary>
        /// Maps fuel combo indices on the filling and loyalty pages to fuel Ids. Both pages fill it
        /// from the same UseInApp query ordered by Id, so an index from either combo gives the same
        /// Id.
        /// </summary>
        private List<long> listIdFuel = new List<long>();
        /// <summary>
        /// Maps the fuel combos of this controller type's dispenser page to fuel Ids. Each
        /// dispenser filler clears and refills it, and LoadPanelsSmart adds at most one such page.
        /// </summary>
        private List<long> listIdFuel485 = new List<long>();
        private List<DbTanks> _list_tanks = new List<DbTanks>();
        /// <summary>
        /// Groups in the order of comboBoxGroup without its leading not-selected item, so combo
        /// index k maps to _list_group[k - 1].
        /// </summary>
        private List<FendevikDbGroups> _list_group = new List<FendevikDbGroups>();
        private List<FendevikDbOrganizations> list_orgs = new List<FendevikDbOrganizations>();
        /// <summary>
        /// Replaced in InitPanelGeneral by the Id array returned with the organization names.
        /// Organization combo index k (k &gt; 0) maps to list_orgs_ids[k - 1].
        /// </summary>
        private long[] list_orgs_ids = new long[256];
        public long CurrentOrg;
        public DbTankSections section;
        private SectionCriticalLevel sectionLevel;

        /// <summary>
        /// Builds only the designer controls. The settings pages are created later, on Load.
        /// </summary>
        public FormConfigController()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs after Load has built the pages. If LoadPanels flagged an unknown controller type,
        /// the form is closed; otherwise the pages are filled here. The title then gets a localized
        /// dispenser name for types 1 to 5, the type string ConvertUtils derives from the firmware
        /// version and the intake suffix. An unknown type matches no case, so the title stays as
        /// the designer set it.
        /// </summary>
        private void FormConfigController_Shown(object sender, EventArgs e)
        {
            if (ErrorTypeController)
            {
                Close();
            }
            else
            {
                InitPanelData();
            }

            var type = StrModeIntake();
            var StrController = ConvertUtils.GetTypeController(Controller.FirmwareVersion);
            switch (ControllerInfo.ControllerType)
            {
                case 1: this.Text += _loc.GetString("_ElectroMechDispencer") + " - " + StrController + $"{type}"; break;
                case 2: this.Text += _loc.GetString("_LivenkaDispencer") + " - " + StrController + $"{type}"; break;
                case 3: this.Text += _loc.GetString("_RS485Dispencer") + " - " + StrController + $"{type}"; break;
                case 4: this.Text += _loc.GetString("_GilbarcoDispencer") + " - " + StrController + $"{type}"; break;
                case 5: this.Text += $" (SmartGO Fendevik)  - " + StrController + $"{type}"; break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns an empty string when ModeIntake is 0 and a fixed non-empty suffix otherwise.
        /// Shown appends the result to the window title.
        /// </summary>
        public string StrModeIntake()
        {
            if (Controller.ModeIntake == 0)
                return string.Empty;
            else
                return $" Прием топлива";
        }

        /// <summary>
        /// Fires on every change of selection, including changes made in code, such as a validator
        /// jumping to the page of a bad field.
        /// </summary>
        private void listBoxGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            DoListBoxChangeIndex();
        }

        /// <summary>
        /// The pages must exist before Shown fills them, since the fillers use the page fields.
        /// LoadPanels has already selected index 0, so assigning 0 again raises no event, and the
        /// path label is therefore set here directly. button1 also closes with DialogResult.OK, and
        /// this handler enables it only for administrators.
        /// </summary>
        private void FormConfigController_Load(object sender, EventArgs e)
        {
            LoadPanels();
            this.listBoxGroup.SelectedIndex = 0;
            this.OptionsPanelPath.Text = this.listBoxGroup.Items[this.listBoxGroup.SelectedIndex].ToString();

            if (this.CurrentUserAdmin)
            {
                this.button1.Enabled = true;
            }
        }

        /// <summary>
        /// Adds pages in a fixed order so that list index and page index agree. The general page
        /// always comes first, at index 0. After it come the pages for the controller type, then
        /// filling, level meters, modem, button, printer, opening sensor, users and cars, and
        /// organizations, each under its own type or firmware condition.
        /// </summary>
        private void LoadPanels()
        {
            this.AddItems.AddItemGeneral(ref this.listBoxGroup, ref this.OptionPanelContainer, ref this._panelGeneral, ref this._panels, Controller);
            // The type value picks the page set. Type 1 gets the pump, valve, flow-sensor and
            // metrology pages, and types 2 to 5 get one dispenser page each through
            // LoadPanelsSmart. Any other value sets ErrorTypeController, then logs and shows the
            // error, and the common pages below are still added before Shown closes the form.
            switch (this.ControllerInfo.ControllerType)
            {
                case 1:
                    this.LoadPanelsDigital();
                    break;
                case 2:
                    this.LoadPanelsSmart(ControllerTypes.SmartCurrentLoop);
                    break;
                case 3:
                    this.LoadPanelsSmart(ControllerTypes.Smart485);
                    break;
                case 4:
                    this.LoadPanelsSmart(ControllerTypes.Gilbarco);
                    break;
                case 5: 
                    this.LoadPanelsSmart(ControllerTypes.SmartGO);
                    break;
                default:
                    this.ErrorTypeController = true;
                    var message =
                        $"{FormConfigController._loc2.GetString("UnknownControllerType")} {this.ControllerInfo.ControllerType}.\r\n";
                    FormConfigController._logger.Error(message);
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(message,
                            FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }

                    break;
            }

            this.AddItems.AddItemFilling(ref this.listBoxGroup, ref this.OptionPanelContainer, ref this._panelFilling,
                ref this._panels, this.ControllerInfo);
            // Level meters are left out when the firmware maps to the "BS-01" type string.
            // _panelLevelMeters then stays null, which ValidateDataLevelMeters and
            // GetDataPanelLevelMeters test for.
            if (ConvertUtils.GetTypeController(Controller.FirmwareVersion) != "BS-01")
                this.AddItems.AddItemLevelMeters(ref this.listBoxGroup, ref this.OptionPanelContainer,
                    ref this._panelLevelMeters, ref this._panels, this.CurrentUserAdmin);

            this.AddItems.AddItemModem(ref this.listBoxGroup, ref this.OptionPanelContainer, ref this._panelModem,
                ref this._panels);
            // Type 4 gets no button page. InitPanelButton returns before it touches the page for
            // type 4, so the null field is not read there.
            if (this.ControllerInfo.ControllerType != 4L)
                this.AddItems.AddItemButton(ref this.listBoxGroup, ref this.OptionPanelContainer,
                    ref this._panelButton, ref this._panels);

            // The printer page is added for every type except 2, 3 and 4, and never for the
            // "BS-01" type. InitPanelData tests the same condition before calling
            // InitPanelPrinter, and GetDataPanelPrinter skips when the page is null.
            if (this.ControllerInfo.ControllerType != 4L && this.ControllerInfo.ControllerType != 3L &&
                this.ControllerInfo.ControllerType != 2L && ConvertUtils.GetTypeController(Controller.FirmwareVersion) != "BS-01")
                this.AddItems.AddItemPrinter(ref this.listBoxGroup, ref this.OptionPanelContainer,
                    ref this._panelPrinter, ref this._panels);

            // The opening-sensor page appears only when FirmwareVersion is at least this value.
            // InitPanelOpening and GetDataPanelIndicators return early while the field is null.
            if (this.Controller.FirmwareVersion >= 17432576L)
                this.AddItems.AddItemOpenSensor(ref this.listBoxGroup, ref this.OptionPanelContainer,
                    ref this._panelOpenSensor, ref this._panels);
            // Users and cars pages are added here only for types 2, 4 and 5. For types 1 and 3
            // they appear during InitPanelGeneral, when the work-mode change handler runs its else
            // branch and adds the missing pages.
            if (this.ControllerInfo.ControllerType == 2L || this.ControllerInfo.ControllerType == 4L ||
                this.ControllerInfo.ControllerType == 5L)
            {
                this.AddItems.AddItemUsers(ref this.listBoxGroup, ref this.OptionPanelContainer, ref this._panelUsers,
                    ref this._panels);
                this.AddItems.AddItemCars(ref this.listBoxGroup, ref this.OptionPanelContainer, ref this._panelCars,
                    ref this._panels);
            }

            // Unlike the other pages, the organizations page is filled right here in Load, under
            // its flag, not in InitPanelData.
            if (this.Controller.FirmwareVersion >= 18087936L)
            {
                this.AddItems.AddItemOrgs(ref this.listBoxGroup, ref this.OptionPanelContainer, ref this._panelOrgs,
                    ref this._panels);
                if (!this._initPanels.InitOrgs)
                {
                    this.InitPanelOrgs();
                    this._initPanels.InitOrgs = true;
                }
            }

            // Goes back to the first page after all pages are added. DoListBoxChangeIndex is
            // called directly because assigning SelectedIndex = 0 raises no event when the index
            // is already 0.
            this._currentPanelIndex = 0;
            this.listBoxGroup.SelectedIndex = 0;
            this.DoListBoxChangeIndex();
        }

        /// <summary>
        /// Adds exactly one dispenser page for types 2 to 5. Each branch fills a different page
        /// field, and the matching filler, validator and GetData step read only that field.
        /// </summary>
        private void LoadPanelsSmart(ControllerTypes type)
        {
            if (type == ControllerTypes.SmartCurrentLoop)
            {
                this.AddItems.AddItemParamsCurrentLoop(ref this.listBoxGroup, ref this.OptionPanelContainer,
                    ref this._panelSmartTRK, ref this._panels);
            }
            else if (type == ControllerTypes.Smart485)
            {
                this.AddItems.AddItemParamsTrk485(ref this.listBoxGroup, ref this.OptionPanelContainer,
                    ref this._panelSmartTrk485, ref this._panels);
            }
            else if (type == ControllerTypes.Gilbarco)
            {
                this.AddItems.AddItemParamsGilbarco(ref this.listBoxGroup, ref this.OptionPanelContainer,
                    ref this._panelSmartTrkGilbarco, ref this._panels);
            }
            else if (type == ControllerTypes.SmartGO)
            {
                this.AddItems.AddItemParamsSmartGO(ref this.listBoxGroup, ref this.OptionPanelContainer, ref this._panelSmartGOTRK,
                    ref this._panels);
            }
        }

        /// <summary>
        /// Type 1 pages, in list order: pump, valves, flow sensor, metrology. InitPanelDataDigital
        /// fills them and GetDataDigital reads them back.
        /// </summary>
        private void LoadPanelsDigital()
        {
            this.AddItems.AddItemPump(ref this.listBoxGroup, ref this.OptionPanelContainer, ref this._panelPump,
                ref this._panels);
            this.AddItems.AddItemValves(ref this.listBoxGroup, ref this.OptionPanelContainer, ref this._panelValve,
                ref this._panels);
            this.AddItems.AddItemFlowSensor(ref this.listBoxGroup, ref this.OptionPanelContainer, ref this._panelFlowRate,
                ref this._panels);
            this.AddItems.AddItemMetrolog(ref this.listBoxGroup, ref this.OptionPanelContainer, ref this._panelMetrolog,
                ref this._panels);
        }

        /// <summary>
        /// Switches the visible page. The path label takes the text of the selected entry, the page
        /// stored in _currentPanelIndex is hidden, and the page at the selected index is shown and
        /// stored. With no pages it does nothing. When the list has more entries than there are
        /// pages and one beyond them is chosen, the old page stays hidden, nothing is shown and
        /// _currentPanelIndex keeps its value. Example: going from entry 2 to entry 5 hides
        /// _panels[2], shows _panels[5] and stores 5.
        /// </summary>
        private void DoListBoxChangeIndex()
        {
            if (this._panels.Count == 0)
                return;
            this.OptionsPanelPath.Text = this.listBoxGroup.Items[this.listBoxGroup.SelectedIndex].ToString();
            this._panels[this._currentPanelIndex].Visible = false;
            if (this.listBoxGroup.SelectedIndex >= this._panels.Count)
                return;
            this._currentPanelIndex = this.listBoxGroup.SelectedIndex;
            this._panels[this._currentPanelIndex].Visible = true;
        }
        #region Init Panels

        /// <summary>
        /// Fills the general page and subscribes to its events. InitPanelData runs it before every
        /// other filler. It also reads the groups and organizations from the database and builds
        /// the lists _list_group and list_orgs_ids, which GetDataPanelGeneral later indexes.
        /// </summary>
        private void InitPanelGeneral()
        {
            this._panelGeneral.UpdateController += this._panelGeneral_UpdateController;
            this._panelGeneral.lbGeneralAddress.Text = Convert.ToString(Controller.Address);
            this._panelGeneral.tbGeneralDescription.Text = Controller.Description;
            this._panelGeneral.cbGeneralNotScanning.Checked = (Controller.DoScanning == 1L);
            // This value is provisional. Inside the database block below it is replaced by the
            // intake mode read through ControllerDAManager, and that is what the page finally
            // shows.
            this._panelGeneral.cbModeIntakeFuel.Checked = Controller.ModeIntake == 0;

            this._panelGeneral.comboBoxModeWork.SelectedIndexChanged += ComboBoxModeWork_SelectedIndexChanged;
            // Values above 1 are reset to 0; negative values are left as they are.
            if (Controller.SerialPortIndex > 1)
                Controller.SerialPortIndex = 0;

            this._panelGeneral.cbConnectionLinkType.SelectedIndex = this._panelGeneral.FindConnectionTypeIndex(Controller.LinkTypeId);
            List<FendevikDbGroups> groups = this.DataBase.ControllerGroups.Select(gr => gr).ToList<FendevikDbGroups>();
            // Item 0 is the not-selected entry, so each group sits at combo index index + 1 while
            // _list_group keeps it at index. Example: groups with Ids 7 and 9 and IdGroup 9 give
            // three items and select 2, and saving index 2 reads _list_group[1].Id, which is 9.
            // With no match the selection stays 0, which is saved as IdGroup 0.
            this._panelGeneral.comboBoxGroup.Items.Add(FormConfigController._loc.GetString("NotSelectedF"));
            this._panelGeneral.comboBoxGroup.SelectedIndex = 0;

            for (int index = 0; index < groups.Count<FendevikDbGroups>(); ++index)
            {
                this._panelGeneral.comboBoxGroup.Items.Add(groups[index].Name);
                this._list_group.Add(groups[index]);
                if (Controller.IdGroup == (long) this._list_group[index].Id)
                    this._panelGeneral.comboBoxGroup.SelectedIndex = index + 1;
            }

            // The mapping is inverted: the box is checked when InStopMode is 0, and
            // GetDataPanelGeneral writes 0 back when it is checked.
            this._panelGeneral.cbInStopMode.Checked = (Controller.InStopMode == 0L);

            // Only type 1 may edit this box, but it is loaded for every type (any non-zero value
            // checks it) and saved back as 1 or 0.
            this._panelGeneral.cbModeFilling.Enabled = (ControllerInfo.ControllerType == 1L);
            this._panelGeneral.cbModeFilling.Checked = (SmartTRK.ModeTopaz20 != 0L);
            // Firmware not of the "BS-01" type shows four RFID modes, indices 0 to 3, one to one
            // with ModeRfid. Any other stored value falls back to index 0.
            if (ConvertUtils.GetTypeController(Controller.FirmwareVersion) != "BS-01")
            {
                switch ((int)this.SmartTRK.ModeRfid)
                {
                    case 0:
                        this._panelGeneral.comboBoxRfid.SelectedIndex = 0;
                        break;
                    case 1:
                        this._panelGeneral.comboBoxRfid.SelectedIndex = 1;
                        break;
                    case 2:
                        this._panelGeneral.comboBoxRfid.SelectedIndex = 2;
                        break;
                    case 3:
                        this._panelGeneral.comboBoxRfid.SelectedIndex = 3;
                        break;
                    default:
                        this._panelGeneral.comboBoxRfid.SelectedIndex = 0;
                        break;
                }
            }
            else
            {
                // Removing index 1 twice drops the original items 1 and 2, leaving the original
                // items 0 and 3 at indices 0 and 1. ModeRfid 0 selects index 0 and any other value
                // selects index 1. For this firmware GetDataPanelGeneral saves index 1 as ModeRfid
                // 3, so a stored 1 is shown at index 1 and written back as 3.
                this._panelGeneral.comboBoxRfid.Items.RemoveAt(1);
                this._panelGeneral.comboBoxRfid.Items.RemoveAt(1);
                switch ((int)this.SmartTRK.ModeRfid)
                {
                    case 0:
                        this._panelGeneral.comboBoxRfid.SelectedIndex = 0;
                        break;
                    case 1:
                        this._panelGeneral.comboBoxRfid.SelectedIndex = 1;
                        break;
                    default:
                        this._panelGeneral.comboBoxRfid.SelectedIndex = 1;
                        break;
                }
            }

            // Only types 1 and 3 can change the work mode. A stored ModeFilling past the last item
            // falls back to 0; for example ModeFilling 5 with four items selects 0. If the combo
            // is left with no selection, GetDataPanelGeneral saves it as 0.
            this._panelGeneral.comboBoxModeWork.Enabled = ControllerInfo.ControllerType == 1L || ControllerInfo.ControllerType == 3L;
            if (this._panelGeneral.comboBoxModeWork.Enabled)
            {
                this._panelGeneral.comboBoxModeWork.SelectedIndex = (int)this.SmartTRK.ModeFilling >= this._panelGeneral.comboBoxModeWork.Items.Count ? 0 : (int)this.SmartTRK.ModeFilling;
            }

            using (new FendevikDB())
            {
                ControllerDAManager controllerManager = DataAccessFactory.Instance.ControllerManager;
                string[] TheNames;
                long[] lat;
                // GetOrganizationsListForController returns the names, and through lat the
                // matching Ids in the same order. Name i goes to combo index i + 1, behind the
                // not-selected item, and maps back through list_orgs_ids[i]. Example: Ids [4, 8]
                // with IdOrganization 8 select index 2, and saving index 2 reads list_orgs_ids[1],
                // which is 8. With no match index 0 stays selected and is saved as organization 0.
                TheNames = DataManager.Instance.GetOrganizationsListForController(out lat);
                this._panelGeneral.comboBoxOrg.Items.Add(FormConfigController._loc.GetString("NotSelectedF"));
                this._panelGeneral.comboBoxOrg.SelectedIndex = 0;
                for (int index = 0; index < TheNames.Count<string>(); ++index)
                {
                    this._panelGeneral.comboBoxOrg.Items.Add(TheNames[index]);
                    this.list_orgs_ids = lat;
                    if (Controller.IdOrganization == (long)list_orgs_ids[(index)])
                        this._panelGeneral.comboBoxOrg.SelectedIndex = index + 1;
                }

                // While DataManager.Instance.UseOrg is true, the organization choice for this
                // controller is locked. InitPanelOrgs disables the organizations page on the same
                // test.
                if (DataManager.Instance.UseOrg)
                    this._panelGeneral.comboBoxOrg.Enabled = false;
                else
                    this._panelGeneral.comboBoxOrg.Enabled = true;

                if (controllerManager.GetModeIntake(Controller.Id) == 0)
                {
                    this._panelGeneral.cbModeIntakeFuel.Checked = false;
                }
                else
                {
                    this._panelGeneral.cbModeIntakeFuel.Checked = true;
                }

            }
            // The external code is shown as text and parsed back with long.Parse on save, after
            // ValidateExternalCode has checked it. ApiKey and TerminalInfo are handed to the page,
            // and GetDataPanelGeneral copies the page's values back into cardReader.
            this._panelGeneral.tbExternCode.Text = Controller.ExternCode.ToString();
            this._panelGeneral.ApiKey = this.cardReader.ApiKey;
            this._panelGeneral.TerminalInfo = this.cardReader.TerminalInfo;


            // The interface-panel combo and its label are hidden for firmware up to this value and
            // for the "BS-01" type. ValidateDataFilling writes InterfacePanel only while the combo
            // is visible, so hiding it keeps the stored value.
            if (Controller.FirmwareVersion <= 17894144L)
            {
                this._panelGeneral.comboBoxInterfacePanel.Visible = false;
                this._panelGeneral.label12.Visible = false;
            }
            else
            {
                if (ConvertUtils.GetTypeController(Controller.FirmwareVersion) == "BS-01")
                {
                    this._panelGeneral.comboBoxInterfacePanel.Visible = false;
                    this._panelGeneral.label12.Visible = false;

                }
            }
        }

        /// <summary>
        /// Handles the general page's UpdateController event and takes only LinkTypeId from the
        /// controller passed in. On save, GetDataPanelGeneral sets LinkTypeId again from the link
        /// combo.
        /// </summary>
        private void _panelGeneral_UpdateController(DbController controller)
        {
            this.Controller.LinkTypeId = controller.LinkTypeId;
        }

        /// <summary>
        /// Runs when the work mode changes, including once during InitPanelGeneral. Choosing the
        /// item whose text is "SvoyClub" turns on loyalty-club mode: the button, users, cars and
        /// organization pages are taken out of both the list and _panels, disposed, and their flags
        /// cleared. The filling page's fuel and maximum-dose boxes are then locked. Any other item
        /// reverses this. Entries are removed by text, so each entry's text must equal its
        /// localized resource string, or the list and _panels fall out of step.
        /// </summary>
        private void ComboBoxModeWork_SelectedIndexChanged(object sender, EventArgs e)
        {

            if ((this._panelGeneral.comboBoxModeWork.SelectedItem as string) == "SvoyClub")
            {
                if (this._panelButton != null)
                {
                    this.listBoxGroup.Items.Remove(FormConfigController._loc.GetString("StartStopButton"));
                    this._panels.Remove((UserControl)this._panelButton);
                    this._panelButton.Dispose();
                    this._panelButton = (ControllerButtonPanel)null;
                    // Nulling the field and clearing its flag together means that a page added
                    // again by the else branch is filled again from the data objects.
                    this._initPanels.InitButton = false;
                }

                if (this._panelUsers != null)
                {
                    this.listBoxGroup.Items.Remove(FormConfigController._loc.GetString("Users"));
                    this._panels.Remove((UserControl)this._panelUsers);
                    this._panelUsers.Dispose();
                    this._panelUsers = (ControllerUsersPanel)null;
                    this._initPanels.InitUsers = false;
                }

                if (this._panelCars != null)
                {
                    this.listBoxGroup.Items.Remove(FormConfigController._loc.GetString("Vehicles"));
                    this._panels.Remove((UserControl)this._panelCars);
                    this._panelCars.Dispose();
                    this._panelCars = (ControllerAutoPanel)null;
                    this._initPanels.InitCars = false;
                }

                if (this._panelOrgs != null)
                {
                    this.listBoxGroup.Items.Remove(FormConfigController._loc.GetString("Organisations"));
                    this._panels.Remove((UserControl)this._panelOrgs);
                    this._panelOrgs.Dispose();
                    this._panelOrgs = (ControllerOrganizations)null;
                    this._initPanels.InitOrgs = false;
                }

                // The loyalty-club page is added only once, at the end of both lists. The flag
                // makes sure each new page's fields are loaded from TRK_mechanical once.
                if (this._panelSvoyClub == null)
                {
                    this.listBoxGroup.Items.Add("SvoyClub");
                    this._panelSvoyClub = new SolroNor.Source.Config.ControllerSvoyClub();
                    this.OptionPanelContainer.Controls.Add((Control)this._panelSvoyClub);
                    this._panelSvoyClub.Dock = DockStyle.Fill;
                    this._panelSvoyClub.Visible = false;
                    this._panelSvoyClub.comboBoxFuelType.SelectedIndexChanged +=ComboBoxFuelType_SelectedIndexChanged;
                    this._panels.Add((UserControl)this._panelSvoyClub);
                    this._panelSvoyClub.controller = this.Controller;
                    if (!this._initPanels.InitSvoyClub)
                    {
                        this.InitPanelSvoyClub();
                        this._initPanels.InitSvoyClub = true;
                    }
                }
                // While this mode is on, the filling page's fuel follows the loyalty page's fuel
                // combo through ComboBoxFuelType_SelectedIndexChanged, so the filling page's own
                // controls are locked.
                if (this._panelFilling != null)
                {
                    this._panelFilling.cbFuelType.Enabled = false;
                    this._panelFilling.cbMaxDoze.Enabled = false;
                }
                // This tests the stored SmartTRK.ModeFilling, not the new selection, so the notice
                // appears whenever the loaded mode was not 3. It only informs the user and changes
                // no value.
                if (this.SmartTRK.ModeFilling != 3)
                {
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(
                            FormConfigController._loc2.GetString("SvoyClubErrorCheck"),
                            FormConfigController._loc.GetString("CAPTION_Info"), MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }
                }
            }
            else
            {
                // Leaving loyalty-club mode takes the page out of the list and _panels and clears
                // its flag, so choosing the mode again creates and fills a new page.
                if (this._panelSvoyClub != null)
                {
                    this.listBoxGroup.Items.Remove("SvoyClub");
                    this._panels.Remove((UserControl)this._panelSvoyClub);
                    this._panelSvoyClub = (SolroNor.Source.Config.ControllerSvoyClub)null;
                    this._initPanels.InitSvoyClub = false;
                }
                if (this._panelFilling != null)
                {
                    this._panelFilling.cbFuelType.Enabled = true;
                    this._panelFilling.cbMaxDoze.Enabled = true;
                }

                // Each page is re-added only if it is missing, and its data is loaded only if that
                // initializer's flag is clear.
                if (this._panelButton == null)
                {
                    this.AddItems.AddItemButton(ref this.listBoxGroup, ref this.OptionPanelContainer,
                        ref this._panelButton, ref this._panels);
                    if (!this._initPanels.InitButton)
                    {
                        this.InitPanelButton();
                        this._initPanels.InitButton = true;
                    }
                }

                if (this._panelUsers == null)
                {
                    this.AddItems.AddItemUsers(ref this.listBoxGroup, ref this.OptionPanelContainer,
                        ref this._panelUsers, ref this._panels);
                    if (!this._initPanels.InitUsers)
                    {
                        this.InitPanelUsers();
                        this._initPanels.InitUsers = true;
                    }
                }

                if (this._panelCars == null)
                {
                    this.AddItems.AddItemCars(ref this.listBoxGroup, ref this.OptionPanelContainer, ref this._panelCars,
                        ref this._panels);
                    if (!this._initPanels.InitCars)
                    {
                        this.InitPanelCars();
                        this._initPanels.InitCars = true;
                    }
                }

                // The organizations page also needs the firmware threshold used in LoadPanels, so
                // older firmware does not get it back here.
                if (this._panelOrgs == null && this.Controller.FirmwareVersion >= 18087936L)
                {
                    this.AddItems.AddItemOrgs(ref this.listBoxGroup, ref this.OptionPanelContainer, ref this._panelOrgs,
                        ref this._panels);
                    if (!this._initPanels.InitOrgs)
                    {
                        this.InitPanelOrgs();
                        this._initPanels.InitOrgs = true;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the run-type controls in step with the start-button box. They are enabled only
        /// when the box is checked, the firmware is at least this value and not of the "BS-01"
        /// type, and the combo is then set from the stored start-button code. In every other case
        /// the run-type label, the combo and the level-meter box are disabled. InitPanelButton
        /// calls this handler once with null arguments to apply the loaded state.
        /// </summary>
        private void CheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (this._panelButton.checkBox1.Checked)
            {
                if (this.Controller.FirmwareVersion >= 18094336L & ConvertUtils.GetTypeController(Controller.FirmwareVersion) != "BS-01")
                {
                    this._panelButton.labelTypeButtonRun.Enabled =  true;
                    this._panelButton.comboBoxTypeButtonRun.Enabled = true;
                    // Once ComboBoxTypeButtonRun_SelectedIndexChanged is attached, a change made
                    // here also runs it, which enables or clears the level-meter box to match.
                    this._panelButton.comboBoxTypeButtonRun.SelectedIndex = this.GetIndexTypeButtonRun();
                }
                else
                {
                    this._panelButton.labelTypeButtonRun.Enabled = false;
                    this._panelButton.comboBoxTypeButtonRun.Enabled = false;
                    this._panelButton.checkBoxViewLevelMeter.Enabled = false;
                }
            }
            else
            {
                this._panelButton.labelTypeButtonRun.Enabled = false;
                this._panelButton.comboBoxTypeButtonRun.Enabled = false;
                this._panelButton.checkBoxViewLevelMeter.Enabled = false;
            }
        }

        /// <summary>
        /// Mirrors the loyalty page's fuel choice. It shows the fuel's Id and default price, and
        /// copies the index into the filling fuel combo and, when the type-3 page exists, into its
        /// four fuel combos, which it then locks. The same index works in every combo because all
        /// of them were filled from the same UseInApp query ordered by Id. The price is shown with
        /// two decimals, so 52.5 appears as 52.50.
        /// </summary>
        private void ComboBoxFuelType_SelectedIndexChanged(object sender, EventArgs e)
        {
            using (new FendevikDB())
            {
                FendevikDbFuelPrices defaultPrice = this.listFuel[this._panelSvoyClub.comboBoxFuelType.SelectedIndex].GetDefaultPrice();
                this._panelSvoyClub.labelCode.Text = string.Format(FormMain._loc.GetString("Code") + this.listFuel[this._panelSvoyClub.comboBoxFuelType.SelectedIndex].Id, new object[0]);
                if (this._panelFilling != null)
                    this._panelFilling.cbFuelType.SelectedIndex = this._panelSvoyClub.comboBoxFuelType.SelectedIndex;
                this._panelSvoyClub.labelPrice.Text = FormMain._loc.GetString("Price") + defaultPrice.Price.ToString("0.00");
                if (this._panelSmartTrk485 != null)
                {
                    this._panelSmartTrk485.cbFuelType1.SelectedIndex = this._panelSvoyClub.comboBoxFuelType.SelectedIndex;
                    this._panelSmartTrk485.cbFuelType2.SelectedIndex = this._panelSvoyClub.comboBoxFuelType.SelectedIndex;
                    this._panelSmartTrk485.cbFuelType3.SelectedIndex = this._panelSvoyClub.comboBoxFuelType.SelectedIndex;
                    this._panelSmartTrk485.cbFuelType4.SelectedIndex = this._panelSvoyClub.comboBoxFuelType.SelectedIndex;
                    this._panelSmartTrk485.cbFuelType1.Enabled = false;
                    this._panelSmartTrk485.cbFuelType2.Enabled = false;
                    this._panelSmartTrk485.cbFuelType3.Enabled = false;
                    this._panelSmartTrk485.cbFuelType4.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Index 0, the "WithDoze" item, lets firmware at or above this value enable the
        /// level-meter option, and ticks it when the stored code is 17. Index 1, "NoDoze", clears
        /// and disables the option, so GetDataPanelButton can write 17 only for index 0.
        /// </summary>
        private void ComboBoxTypeButtonRun_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (this._panelButton.comboBoxTypeButtonRun.SelectedIndex)
            {
                case 0:
                    if (Controller.FirmwareVersion >= 18094592L)
                        this._panelButton.checkBoxViewLevelMeter.Enabled = true;
                    if (this.SmartTRK.RunFromStartButton == 17L)
                    {
                        this._panelButton.checkBoxViewLevelMeter.Checked = true;
                        break;
                    }

                    break;
                case 1:
                    this._panelButton.checkBoxViewLevelMeter.Checked = false;
                    this._panelButton.checkBoxViewLevelMeter.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Refuses the level-meter option when no level meter is set up, which means all four type
        /// combos are at index 0 and their indices sum to less than 1. Example: indices 0, 0, 0, 0
        /// sum to 0, so the warning is shown and the box is unchecked; 0, 2, 0, 0 sum to 2 and the
        /// box stays checked. Unchecking raises this handler again, and that call returns at the
        /// first test.
        /// </summary>
        private void CheckBoxViewLevelMeter_CheckedChanged(object sender, EventArgs e)
        {
            if (!this._panelButton.checkBoxViewLevelMeter.Checked ||
                this._panelLevelMeters.cbLevel1.SelectedIndex + this._panelLevelMeters.cbLevel2.SelectedIndex + this._panelLevelMeters.cbLevel3.SelectedIndex + this._panelLevelMeters.cbLevel4.SelectedIndex >= 1)
                return;
            MessageBox.Show(FormConfigController._loc.GetString("NoLevelMeters"), FormConfigController._loc.GetString("Warning"),
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            this._panelButton.checkBoxViewLevelMeter.Checked = false;
        }

        /// <summary>
        /// Reverses the mapping in GetDataPanelButton: codes 1 and 17 select index 0, and every
        /// other code selects index 1. Example: 2 gives 1, 17 gives 0, and 0 gives 1; with code 0
        /// the start-button box is unchecked, so the combo is disabled.
        /// </summary>
        private int GetIndexTypeButtonRun()
        {
            return this.SmartTRK.RunFromStartButton == 1L || this.SmartTRK.RunFromStartButton == 17L ? 0 : 1;
        }

        /// <summary>
        /// Sets DefaultSettings to 1 on the Controller object the form hands back.
        /// </summary>
        private void _panelGeneral_OnDefaultSettings()
        {
            this.Controller.DefaultSettings = 1;
        }

        /// <summary>
        /// Goes through every link type, registers its controllers with ConnectionReserve and
        /// returns a count. A type-0 link with at least one controller also registers its COM port
        /// with SerialComunicator and counts 1 for the whole link. A type-1 link counts 1 per
        /// controller. A type-2 link is first rewritten from the application settings and saved
        /// through UpdateLinkParams. Example: a type-0 link with 3 controllers plus a type-1 link
        /// with 2 controllers returns 1 + 2 = 3.
        /// </summary>
        private static int MakeConnections()
        {
            List<FendevikDbLinkType> allLinkTypes = DataAccessFactory.Instance.LinkManager.GetAllLinkTypes();
            SerialComunicator single = SerialComunicator.Single;
            int connectionCount = 0;
            foreach (FendevikDbLinkType linkType in allLinkTypes)
            {
                List<DbController> controllers = DataAccessFactory.Instance.ControllerManager.GetControllers(linkType.Id);
                // A type-0 link without controllers reaches the else branch, where neither inner
                // test matches, so it is neither registered nor counted.
                if (linkType.LinkType == 0 && controllers.Any<DbController>())
                {
                    controllers.ForEach((Action<DbController>) (i => SolroNor.Source.Reserves.ConnectionReserve.AddConnectionToReserve(DataAccessFactory.Instance.LinkManager.GetLinkType(linkType.Id), i)));
                    single.RegisterPort(linkType.ComPortName, linkType.Id);
                    ++connectionCount;
                }
                else
                {
                    if (linkType.LinkType == 1)
                    {
                        controllers.ForEach((Action<DbController>) (i =>
                        {
                            SolroNor.Source.Reserves.ConnectionReserve.AddConnectionToReserve(DataAccessFactory.Instance.LinkManager.GetLinkType(linkType.Id), i);
                            // The lambda captures connectionCount, so each increment inside ForEach adds to
                            // the count this method returns.
                            ++connectionCount;
                        }));
                    }
                    else if (linkType.LinkType == 2)
                    {
                        FendevikDbLinkType fendevikDbLinkType = linkType;
                        // Settings LinkType 0 turns the link into a serial link: port name from
                        // settings, speed 9600, server fields emptied and server port 2030. The
                        // port is registered under Id 0 and counted once. A settings value other
                        // than 0 or 1 changes nothing and counts nothing.
                        if (SolroNor.Properties.Settings.Default.LinkType == 0)
                        {
                            fendevikDbLinkType.ComPortName = SolroNor.Properties.Settings.Default.SerialPortName;
                            fendevikDbLinkType.ComPortSpeed = (long) 9600;
                            fendevikDbLinkType.ServerName = string.Empty;
                            fendevikDbLinkType.ServerPort = 2030L;
                            fendevikDbLinkType.ServerUserName = string.Empty;
                            fendevikDbLinkType.ServerUserPasswd = string.Empty;
                            DataAccessFactory.Instance.LinkManager.UpdateLinkParams(fendevikDbLinkType);
                            controllers.ForEach((Action<DbController>) (i => SolroNor.Source.Reserves.ConnectionReserve.AddConnectionToReserve(fendevikDbLinkType, i)));
                            single.RegisterPort(fendevikDbLinkType.ComPortName, 0);
                            ++connectionCount;
                        }
                        else if (SolroNor.Properties.Settings.Default.LinkType == 1)
                        {
                            fendevikDbLinkType.ComPortName = string.Empty;
                            fendevikDbLinkType.ComPortSpeed = (long) 9600;
                            fendevikDbLinkType.ServerName = SolroNor.Properties.Settings.Default.ServerName;
                            fendevikDbLinkType.ServerPort = SolroNor.Properties.Settings.Default.ServerPort;
                            fendevikDbLinkType.ServerUserName = SolroNor.Properties.Settings.Default.ServerUser;
                            fendevikDbLinkType.ServerUserPasswd = SolroNor.Properties.Settings.Default.ServerPassword;
                            DataAccessFactory.Instance.LinkManager.UpdateLinkParams(fendevikDbLinkType);
                            controllers.ForEach((Action<DbController>) (i =>
                            {
                                SolroNor.Source.Reserves.ConnectionReserve.AddConnectionToReserve(fendevikDbLinkType, i);
                                ++connectionCount;
                            }));
                        }
                    }
                }
            }
            return connectionCount;
        }

        /// <summary>
        /// Enables or disables the six modem inputs together. The SMS-restart and controller login
        /// controls are not affected.
        /// </summary>
        private void EnablePanelModem(bool enabled)
        {
            this._panelModem.checkBoxModemUse.Enabled = enabled;
            this._panelModem.textBoxAPN.Enabled = enabled;
            this._panelModem.textBoxUser.Enabled = enabled;
            this._panelModem.textBoxPassword.Enabled = enabled;
            this._panelModem.textBoxServer.Enabled = enabled;
            this._panelModem.textBoxServerPort.Enabled = enabled;
        }

        /// <summary>
        /// Fills the modem page. The server host and port are copied only while their boxes are
        /// enabled, that is when ControllerInfo.HasModem is non-zero. The SMS-restart password
        /// controls are hidden for firmware up to this value and for the "BS-01" type; otherwise a
        /// non-empty stored password ticks the box. The controller login and password are always
        /// filled in.
        /// </summary>
        private void InitPanelModem()
        {
            if (this.ControllerInfo.HasModem == 0L)
                this.EnablePanelModem(false);
            else
                this.EnablePanelModem(true);
            // Inverted bit: the use box is checked when bit 0 of ServerPing is clear. Example:
            // ServerPing 5, binary 101, has bit 0 set, so the box starts unchecked.
            // GetDataPanelModem sets or clears that bit again on save.
            if ((this.modem.ServerPing & 1L) == 0L)
                this._panelModem.checkBoxModemUse.Checked = true;
            else
                this._panelModem.checkBoxModemUse.Checked = false;
            this._panelModem.textBoxAPN.Text = this.modem.GprsApn;
            this._panelModem.textBoxUser.Text = this.modem.GprsUser;
            this._panelModem.textBoxPassword.Text = this.modem.GprsPassword;
            if (this._panelModem.textBoxServer.Enabled)
                this._panelModem.textBoxServer.Text = this.modem.ServerName;
            if (this._panelModem.textBoxServerPort.Enabled)
                this._panelModem.textBoxServerPort.Text = this.modem.ServerPort.ToString();

            if (this.Controller.FirmwareVersion <= 17895680L)
            {
                this._panelModem.checkBoxIsPwdSMSRestart.Visible = false;
                this._panelModem.textBoxPwdSMSRestart.Visible = false;
                this._panelModem.LabelPassword.Visible = false;
            }
            else if (ConvertUtils.GetTypeController(Controller.FirmwareVersion) == "BS-01")
            {
                this._panelModem.checkBoxIsPwdSMSRestart.Visible = false;
                this._panelModem.textBoxPwdSMSRestart.Visible = false;
                this._panelModem.LabelPassword.Visible = false;
            }
            else if (this.modem.SMSRestartPwd != "")
            {
                this._panelModem.checkBoxIsPwdSMSRestart.Checked = true;
                this._panelModem.textBoxPwdSMSRestart.Text = this.modem.SMSRestartPwd;
            }

            this._panelModem.textBoxControllerLogin.Text = Controller.LoginController;
            this._panelModem.textBoxControllerPassword.Text = Controller.PasswordController;
            this._panelModem.groupBox3.Visible = true;
        }

        /// <summary>
        /// Copies the printer type and texts. The stored Type is used directly as the combo index.
        /// </summary>
        private void InitPanelPrinter()
        {
            this._panelPrinter.comboBoxType.SelectedIndex = (int) this.c_printer.Type;
            this._panelPrinter.textBoxHeader1.Text = this.c_printer.Header1;
            this._panelPrinter.textBoxHeader2.Text = this.c_printer.Header2;
            this._panelPrinter.textBoxFooter.Text = this.c_printer.Footer;
        }

        /// <summary>
        /// Fills the filling page. No flag guards it, so it rebuilds the fuel list on every call,
        /// clearing listIdFuel first. The visibility rules test ControllerInfo.ControllerType: for
        /// types other than 1 the fuel choice is hidden and the low and full volume inputs are
        /// disabled, and only type 2 keeps the end-after-pump-off input enabled.
        /// </summary>
        private void InitPanelFilling(long ControllerType)
        {
            if (this.ControllerInfo.ControllerType != 1L)
            {
                this._panelFilling.labelFuelType.Visible = false;
                this._panelFilling.cbFuelType.Visible = false;
                this._panelFilling.cbFillingLow.Enabled = false;
                this._panelFilling.cbFillingFull.Enabled = false;
                if (this.ControllerInfo.ControllerType != 2L)
                    this._panelFilling.cbFillingEndAfterOffPump.Enabled = false;
                else
                    this._panelFilling.cbFillingEndAfterOffPump.Enabled = true;
                this._panelFilling.cbFillingErrorFlowSensor.Enabled = false;
            }

            // Numeric settings are shown as text. GetDataPanelFilling parses them back after
            // ValidateDataFilling has checked their ranges.
            this._panelFilling.cbMinDoze.Text = this.TRK_mechanical.DozeMin.ToString();
            this._panelFilling.cbMaxDoze.Text = this.TRK_mechanical.DozeMax.ToString();
            this._panelFilling.cbFillingLow.Text = this.TRK_mechanical.VolumeBeforeStop.ToString();
            this._panelFilling.cbFillingFull.Text = this.TRK_mechanical.VolumeAfterStart.ToString();
            this._panelFilling.cbFillingEndAfterOffPump.Text = this.TRK_mechanical.DelayDozeStopAfterPumpOff.ToString();
            this._panelFilling.cbTimeShowLastDoze.Text = this.TRK_mechanical.TimeShowLastDoze.ToString();
            this._panelFilling.cbFillingErrorFlowSensor.Checked = this.TRK_mechanical.StopIfErrorFlowSensor != 0L;

            this._panelFilling.cbFuelType.Items.Clear();
            this.listIdFuel.Clear();
            foreach (DbFuelsType fuelType in this.DataBase.FuelsType.Where(c => c.UseInApp == true).OrderBy(c => c.Id))
            {
                this.listIdFuel.Add(fuelType.Id);
                this._panelFilling.cbFuelType.Items.Add((object) (fuelType.LongName + " [" + DbFuelsType.GetMeasurementUnits(fuelType.MeasurementUnits) + "]"));
            }

            if (ControllerInfo.ControllerType == 3)
            {
                this._panelFilling.cbFuelType.Visible = false;
                this._panelFilling.labelFuelType.Visible = false;
            }


            // Selects the position of the stored fuel Id in listIdFuel, or 0 when the Id is
            // absent. Example: Ids [2, 5, 9] with FuelType 9 select index 2; FuelType 4 selects 0,
            // so saving without a change writes Id 2. With an empty list the assignment below
            // throws, and the empty catch leaves the combo with no selection.
            int fuelIndex = 0;
            for (int i = 0; i < this.listIdFuel.Count<long>(); ++i)
            {
                if (this.listIdFuel[i] == this.TRK_mechanical.FuelType)
                {
                    fuelIndex = i;
                    break;
                }
            }

            try
            {
                this._panelFilling.cbFuelType.SelectedIndex = fuelIndex;
            }
            catch
            {
            }

            try
            {
                // InterfacePanel is used as the index; a value outside the items throws and is
                // ignored, leaving the combo as it was.
                this._panelGeneral.comboBoxInterfacePanel.SelectedIndex = (int) this.TRK_mechanical.InterfacePanel;
            }
            catch
            {
            }

            // In loyalty-club mode the filling fuel follows the loyalty page's fuel, which
            // replaces the stored fuel selected above.
            if(this._panelSvoyClub != null)
                this._panelFilling.cbFuelType.SelectedIndex = this._panelSvoyClub.comboBoxFuelType.SelectedIndex;
        }

        /// <summary>
        /// Fills the loyalty page from TRK_mechanical. A NumericUpDown throws for a value outside
        /// its range, so a stored port out of range leaves the control at its default. The fuel
        /// combo appends to the shared listIdFuel and keeps its rows in listFuel, both in Id order.
        /// </summary>
        private void InitPanelSvoyClub()
        {
            this._panelSvoyClub.textBoxNumberTochkaUse.Text = this.TRK_mechanical.SvoyClubServicePointNumber.ToString();
            this._panelSvoyClub.textBoxIpAdress1.Text = this.TRK_mechanical.SvoyClubServer1;
            this._panelSvoyClub.textBoxIpAdress2.Text = this.TRK_mechanical.SvoyClubServer2;
            try
            {
                this._panelSvoyClub.numericUpDownPort1.Value = this.TRK_mechanical.SvoyClubPort1;
            }
            catch
            {
            }

            try
            {
                this._panelSvoyClub.numericUpDownPort2.Value = this.TRK_mechanical.SvoyClubPort2;
            }
            catch
            {
            }

            IOrderedQueryable<DbFuelsType> fuelsInUse = this.DataBase.FuelsType.Where(c => c.UseInApp == true).OrderBy(c => c.Id);
            foreach (DbFuelsType dbFuelsType in fuelsInUse)
            {
                this.listIdFuel.Add(dbFuelsType.Id);
                this._panelSvoyClub.comboBoxFuelType.Items.Add((object) (dbFuelsType.LongName + " [" + DbFuelsType.GetMeasurementUnits(dbFuelsType.MeasurementUnits) + "]"));
            }

            this.listFuel = fuelsInUse.ToList<DbFuelsType>();
            // Finds the stored loyalty fuel Id, and selects 0 when it is absent. listIdFuel may
            // already hold the filling page's Ids in the same order, so the first match still
            // gives the right position.
            int fuelIndex = 0;
            for (int i = 0; i < this.listIdFuel.Count<long>(); ++i)
            {
                if (this.listIdFuel[i] == this.TRK_mechanical.SvoyClubFuelType)
                {
                    fuelIndex = i;
                    break;
                }
            }
            try
            {
                this._panelSvoyClub.comboBoxFuelType.SelectedIndex = fuelIndex;
            }
            catch
            {
            }


            // Currency is stored counting from 1 and shown counting from 0: a stored 1 selects
            // index 0, and GetDataPanelSvoyClub adds 1 back. A stored 0 gives -1, which a ComboBox
            // takes as no selection.
            this._panelSvoyClub.comboBoxCurrency.SelectedIndex = this.TRK_mechanical.SvoyClubCurrency - 1;
            this._panelSvoyClub.numericUpDownTimeoutConnection.Value = (Decimal)this.TRK_mechanical.SvoyClubTimeoutConnection;
            this._panelSvoyClub.numericUpDownTimeoutShowError.Value = (Decimal)this.TRK_mechanical.SvoyClubTimeoutShowError;
            // The three interface options are bits 0 to 2 of the stored value; on little-endian
            // machines BitArray over BitConverter's bytes puts the lowest bit at index 0. Example:
            // 5, binary 101, checks items 0 and 2, and saving adds 1 + 4 to give 5 again. Bits
            // above 2 are not written back.
            BitArray bitArray = new BitArray(BitConverter.GetBytes(this.TRK_mechanical.SvoyClubSettingsInterfaceUser));
            this._panelSvoyClub.checkedListBoxSettingsInterfaceUser.SetItemChecked(0, bitArray[0]);
            this._panelSvoyClub.checkedListBoxSettingsInterfaceUser.SetItemChecked(1, bitArray[1]);
            this._panelSvoyClub.checkedListBoxSettingsInterfaceUser.SetItemChecked(2, bitArray[2]);
        }

        /// <summary>
        /// Loads the pump settings as combo indices. A stored output above 1 is reset to 0 in
        /// TRK_mechanical itself, then reported and logged. Any other out-of-range index throws
        /// inside the try; the catch reports it and sets all three combos to 0, which
        /// GetDataPanelPump then saves.
        /// </summary>
        private void InitPanelPump()
        {
            try
            {
                if ((int) this.TRK_mechanical.PumpControlOutput > 1)
                {
                    this.TRK_mechanical.PumpControlOutput = 0L;
                    MessageBox.Show(
                        FormConfigController._loc2.GetString("ConfigReadError") + " " +
                        FormConfigController._loc.GetString("DefaultSettings"),
                        FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                    FormConfigController._logger.Info(
                        $"Контроллер {this.Controller.Id}. Неверный параметр TRK_mechanical.PumpControlOutput {this.TRK_mechanical.PumpControlOutput}. Сброшен до 0.");
                }

                this._panelPump.cbControlPumpOutput.SelectedIndex = (int) this.TRK_mechanical.PumpControlOutput;
                this._panelPump.cbControlPumpType.SelectedIndex = (int) this.TRK_mechanical.PumpTypeControl;
                this._panelPump.cbControlPumpDelayOn.SelectedIndex = (int) this.TRK_mechanical.PumpStartDelay;
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    FormConfigController._loc2.GetString("ConfigReadError") + " " +
                    FormConfigController._loc.GetString("DefaultSettings"),
                    FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                this._panelPump.cbControlPumpOutput.SelectedIndex = 0;
                this._panelPump.cbControlPumpType.SelectedIndex = 0;
                this._panelPump.cbControlPumpDelayOn.SelectedIndex = 0;
                FormConfigController._logger.Info(
                    $"Контроллер {this.Controller.Id}. Неверные параметры насоса. Сброшены до 0.");
            }
        }

        /// <summary>
        /// Each stored value is used directly as the combo index. Only an out-of-range gate control
        /// type is ignored, leaving that combo as it was.
        /// </summary>
        private void InitPanelValve()
        {
            this._panelValve.cbValveGate.SelectedIndex = (int) this.TRK_mechanical.ValveGateControl;
            this._panelValve.cbValveGateControl.SelectedIndex = (int) this.TRK_mechanical.ValveGateOutput;
            try
            {
                this._panelValve.cbValveGateControlType.SelectedIndex = (int) this.TRK_mechanical.ValveGateType;
            }
            catch
            {
            }

            this._panelValve.cbValveDecrease.SelectedIndex = (int) this.TRK_mechanical.ValveDecreaseControl;
            this._panelValve.cbValveDecreaseControl.SelectedIndex = (int) this.TRK_mechanical.ValveDecreaseOutput;
            this._panelValve.cbValveDecreaseControlType.SelectedIndex = (int) this.TRK_mechanical.ValveDecreaseType;
        }

        /// <summary>
        /// Sensor type, counter type and the two inputs are combo indices. The impulse timings are
        /// shown as text and read back with Convert after ValidateDataFlowRate has checked them.
        /// </summary>
        private void InitPanelFlowRate()
        {
            this._panelFlowRate.cbFlowSensorType.SelectedIndex = (int) this.TRK_mechanical.FlowSensorType;
            this._panelFlowRate.cbFlowSensorCounterType.SelectedIndex = (int) this.TRK_mechanical.FlowSensorCounterType;
            this._panelFlowRate.cbFlowSensorInput1.SelectedIndex = (int) this.TRK_mechanical.FlowSensorInput1;
            this._panelFlowRate.cbFlowSensorInput2.SelectedIndex = (int) this.TRK_mechanical.FlowSensorInput2;
            this._panelFlowRate.cbFlowSensorImpulseLength.Text = this.TRK_mechanical.FlowSensorImpulseLength.ToString();
            this._panelFlowRate.cbFlowSensorImpulseFirstTime.Text =
                this.TRK_mechanical.FlowSensorImpulseFirstTime.ToString();
            this._panelFlowRate.cbFlowSensorImpulseNextTime.Text =
                this.TRK_mechanical.FlowSensorImpulseNextTime.ToString();
        }

        /// <summary>
        /// Fills the start-button page, except for type 4, which has no such page, or when the
        /// stored ModeFilling is 3. For types 2 and 3 the input, type and duration controls are
        /// hidden. Each value is set before its handler is attached, and then the checkbox and
        /// run-type handlers are called once in code. That way the dependent controls match the
        /// loaded state, and the level-meter warning does not fire while loading.
        /// </summary>
        private void InitPanelButton()
        {
            if (this.ControllerInfo.ControllerType != 4L && (int) this.SmartTRK.ModeFilling != 3)
            {
                if (this.ControllerInfo.ControllerType == 2L || this.ControllerInfo.ControllerType == 3L)
                {
                    this._panelButton.cbButtonDuration.Visible = false;
                    this._panelButton.cbButtonType.Visible = false;
                    this._panelButton.groupBoxTypeButton.Visible = false;
                    this._panelButton.cbButtonInput.Visible = false;
                    this._panelButton.label1.Visible = false;
                    this._panelButton.label3.Visible = false;
                    this._panelButton.textBox1.Visible = false;
                }

                this._panelButton.checkBox1.Checked = this.SmartTRK.RunFromStartButton != 0L;
                // The two items come from ListComboBoxTypeRunButton in a fixed order and match the
                // codes GetDataPanelButton writes.
                this._panelButton.comboBoxTypeButtonRun.DataSource = ListComboBoxTypeRunButton();
                this._panelButton.checkBox1.CheckedChanged += CheckBox1_CheckedChanged;
                CheckBox1_CheckedChanged(null, null);


                this._panelButton.comboBoxTypeButtonRun.SelectedIndexChanged += ComboBoxTypeButtonRun_SelectedIndexChanged;
                this._panelButton.comboBoxTypeButtonRun.SelectedIndex = GetIndexTypeButtonRun();
                ComboBoxTypeButtonRun_SelectedIndexChanged(null, null);

                // The box is set before its handler is attached, so a stored code 17 with no level
                // meter loads without a warning. The warning appears only when the user ticks the
                // box.
                this._panelButton.checkBoxViewLevelMeter.Checked = this.SmartTRK.RunFromStartButton == 17L;
                this._panelButton.checkBoxViewLevelMeter.CheckedChanged += CheckBoxViewLevelMeter_CheckedChanged;
                try
                {
                    // Stored values are combo indices. An out-of-range value throws, and the empty
                    // catch skips the rest of these assignments.
                    this._panelButton.cbButtonType.SelectedIndex = (int) this.TRK_mechanical.ButtonType;
                    this._panelButton.cbButtonInput.SelectedIndex = (int) this.TRK_mechanical.ButtonInput;
                    this._panelButton.cbButtonDuration.SelectedIndex = (int) this.TRK_mechanical.ButtonDuration;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Loads the opening-sensor type and input when that page exists; errors from out-of-range
        /// indices are ignored.
        /// </summary>
        private void InitPanelOpening()
        {
            try
            {
                if (this._panelOpenSensor == null)
                    return;
                this._panelOpenSensor.cbButtonType.SelectedIndex = (int) this.TRK_mechanical.HatchOpenType;
                this._panelOpenSensor.cbButtonInput.SelectedIndex = (int) this.TRK_mechanical.HatchOpenInput;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Fills the metrology page. Without AllowViewMetrolog the fields are hidden but still
        /// loaded, so ValidateDataMetrolog checks their loaded text and GetDataPanelMetrolog saves
        /// it unchanged.
        /// </summary>
        private void InitPanelMetrolog()
        {
            if (!this.AllowViewMetrolog)
            {
                this._panelMetrolog.cbImpulseOnLitr.Visible = false;
                this._panelMetrolog.cbAdjustingFactor.Visible = false;
                this._panelMetrolog.labelCountChangeK.Visible = false;
                this._panelMetrolog.textBoxCountChangeK.Visible = false;
                this._panelMetrolog.label1.Visible = false;
                this._panelMetrolog.label2.Visible = false;
            }

            this._panelMetrolog.cbImpulseOnLitr.Text = this.TRK_mechanical.ImpulseCount.ToString();
            // AdjustingFactor is stored as an integer scaled by 10000 and shown with four
            // decimals, in the current culture: 10250 shows as 1.0250. GetDataPanelMetrolog
            // multiplies by 10000 again and truncates the result to int.
            var adjustingFactorText = string.Format("{0:0.0000}", this.TRK_mechanical.AdjustingFactor / 10000d);
            this._panelMetrolog.cbAdjustingFactor.Text = adjustingFactorText;
            this._panelMetrolog.textBoxCountChangeK.Text = this.TRK_mechanical.CountChangeK.ToString();
            // Types other than 1 may not edit the impulses or the factor. The change count is also
            // hidden unless the LivenkaChangeK application setting is on.
            if (ControllerInfo.ControllerType != 1L)
            {
                this._panelMetrolog.cbImpulseOnLitr.Enabled = false;
                this._panelMetrolog.cbAdjustingFactor.Enabled = false;

                if (!SolroNor.Properties.Settings.Default.LivenkaChangeK)
                {
                    this._panelMetrolog.labelCountChangeK.Visible = false;
                    this._panelMetrolog.textBoxCountChangeK.Visible = false;
                }
            }
            // Firmware at or above this value also shows Summator, which is stored in hundredths,
            // so 123456 shows as 1234.56. GetDataPanelMetrolog does not read this box back.
            if (Controller.FirmwareVersion >= 18089728L)
            {
                this._panelMetrolog.label3.Visible = true;
                this._panelMetrolog.textBoxSummator.Visible = true;
                this._panelMetrolog.textBoxSummator.Text = ((float)this.TRK_mechanical.Summator / 100f).ToString();
            }
        }

        /// <summary>
        /// Fills the type-5 page: address, type, sub-type, count fields and one fuel combo.
        /// listIdFuel485 is rebuilt and the stored TRK_mechanical.FuelType is selected, or index 0
        /// when absent. GetDataPanelSmartGO reads back only the address and that fuel.
        /// </summary>
        private void InitPanelSmartGO()
        {
            this._panelSmartGOTRK.numericUpDownAddress.Value = this.SmartTRK.Address;
            this._panelSmartGOTRK.textBoxType.Text = this.SmartTRK.Type.ToString();

            this.listIdFuel485.Clear();
            foreach (DbFuelsType FuelType in this.DataBase.FuelsType.Where(c => c.UseInApp == true).OrderBy(c => c.Id))
            {
                this.listIdFuel485.Add(FuelType.Id);
                this._panelSmartGOTRK.cbFuelType1.Items.Add((object) (FuelType.LongName + " [" +
                                                                       FuelType.ShortName + "]"));
            }

            int fuelIndex = 0;
            for (int i = 0; i < this.listIdFuel485.Count<long>(); ++i)
            {
                if (this.listIdFuel485[i] == this.TRK_mechanical.FuelType)
                {
                    fuelIndex = i;
                    break;
                }
            }

            try
            {
                this._panelSmartGOTRK.cbFuelType1.SelectedIndex = fuelIndex;
            }
            catch
            {
            }
            this._panelSmartGOTRK.textBoxSupType.Text = this.SmartTRK.SubType.ToString();
            this._panelSmartGOTRK.textBoxCountParty.Text = this.SmartTRK.CountParty.ToString();
            this._panelSmartGOTRK.textBoxCountSleeves.Text = this.SmartTRK.CountTypeFuel.ToString();

        }

        /// <summary>
        /// Fills the type-3 page. The outer try catches every error, so after the first unexpected
        /// failure the remaining controls are left as they are; the inner tries guard only single
        /// index assignments. Fuel 1 comes from TRK_mechanical.FuelType and fuels 2 to 4 come from
        /// SmartTRK, each looked up in listIdFuel485 with 0 as the fallback index.
        /// </summary>
        private void InitPanelTRK_smart485()
        {
            try
            {
                try
                {
                    this._panelSmartTrk485.cbTypeTPK.SelectedIndex = (int) this.SmartTRK.Type;
                }
                catch
                {
                }

                try
                {
                    this._panelSmartTrk485.cbSubTypeTRK.SelectedIndex = (int) this.SmartTRK.SubType;
                }
                catch
                {
                }

                this._panelSmartTrk485.cbAddress1.Text = this.SmartTRK.Address.ToString();
                this._panelSmartTrk485.cbAddress2.Text = this.SmartTRK.Address2.ToString();
                this._panelSmartTrk485.cbAddress3.Text = this.SmartTRK.Address3.ToString();
                this._panelSmartTrk485.cbAddress4.Text = this.SmartTRK.Address4.ToString();
                // The speed is only displayed; GetDataPanelSmart485 always writes 4800.
                this._panelSmartTrk485.labelSpeed.Text = this.SmartTRK.Speed.ToString() + FormConfigController._loc.GetString("_bod");
                this.listIdFuel485.Clear();
                foreach (DbFuelsType FuelType in this.DataBase.FuelsType.Where(c => c.UseInApp == true).OrderBy(c => c.Id))
                {
                    this.listIdFuel485.Add(FuelType.Id);
                    this._panelSmartTrk485.cbFuelType1.Items.Add((object) (FuelType.LongName + " [" +
                                                                           FuelType.ShortName + "]"));
                    this._panelSmartTrk485.cbFuelType2.Items.Add((object) (FuelType.LongName + " [" +
                                                                           FuelType.ShortName + "]"));
                    this._panelSmartTrk485.cbFuelType3.Items.Add((object) (FuelType.LongName + " [" +
                                                                           FuelType.ShortName + "]"));
                    this._panelSmartTrk485.cbFuelType4.Items.Add((object) (FuelType.LongName + " [" +
                                                                           FuelType.ShortName + "]"));
                }
                int fuelIndex1 = 0;
                for (int i = 0; i < this.listIdFuel485.Count<long>(); ++i)
                {
                    if (this.listIdFuel485[i] == this.TRK_mechanical.FuelType)
                    {
                        fuelIndex1 = i;
                        break;
                    }
                }

                try
                {
                    this._panelSmartTrk485.cbFuelType1.SelectedIndex = fuelIndex1;
                }
                catch
                {
                }
                int fuelIndex2 = 0;
                for (int i = 0; i < this.listIdFuel485.Count<long>(); ++i)
                {
                    if (this.listIdFuel485[i] == this.SmartTRK.FuelType2)
                    {
                        fuelIndex2 = i;
                        break;
                    }
                }

                try
                {
                    this._panelSmartTrk485.cbFuelType2.SelectedIndex = fuelIndex2;
                }
                catch
                {
                }

                int fuelIndex3 = 0;
                for (int i = 0; i < this.listIdFuel485.Count<long>(); ++i)
                {
                    if (this.listIdFuel485[i] == this.SmartTRK.FuelType3)
                    {
                        fuelIndex3 = i;
                        break;
                    }
                }

                try
                {
                    this._panelSmartTrk485.cbFuelType3.SelectedIndex = fuelIndex3;
                }
                catch
                {
                }

                int fuelIndex4 = 0;
                for (int i = 0; i < this.listIdFuel485.Count<long>(); ++i)
                {
                    if (this.listIdFuel485[i] == this.SmartTRK.FuelType4)
                    {
                        fuelIndex4 = i;
                        break;
                    }
                }

                try
                {
                    this._panelSmartTrk485.cbFuelType4.SelectedIndex = fuelIndex4;
                }
                catch
                {
                }

                // Decides which fuel combos can be edited, and GetDataPanelSmart485 saves only the
                // enabled ones. Loyalty-club mode locks all four and copies the loyalty fuel into
                // them. Sub-type 0 enables combo 1, and any other sub-type enables combos 1 and 2;
                // combos 3 and 4 keep the page's own state. If the work-mode combo has no
                // selection, SelectedItem is null, ToString throws, and the outer catch ends the
                // method.
                if (this._panelSmartTrk485 != null)
                {
                    if (this._panelGeneral.comboBoxModeWork.SelectedItem.ToString() == "SvoyClub")
                    {
                        this._panelSmartTrk485.cbFuelType1.Enabled = false;
                        this._panelSmartTrk485.cbFuelType2.Enabled = false;
                        this._panelSmartTrk485.cbFuelType3.Enabled = false;
                        this._panelSmartTrk485.cbFuelType4.Enabled = false;
                        if (this._panelSvoyClub != null)
                        {
                            this._panelSmartTrk485.cbFuelType1.SelectedIndex =
                                this._panelSvoyClub.comboBoxFuelType.SelectedIndex;
                            this._panelSmartTrk485.cbFuelType2.SelectedIndex =
                                this._panelSvoyClub.comboBoxFuelType.SelectedIndex;
                            this._panelSmartTrk485.cbFuelType3.SelectedIndex =
                                this._panelSvoyClub.comboBoxFuelType.SelectedIndex;
                            this._panelSmartTrk485.cbFuelType4.SelectedIndex =
                                this._panelSvoyClub.comboBoxFuelType.SelectedIndex;
                        }
                    }
                    else if (this._panelSmartTrk485.cbSubTypeTRK.SelectedIndex == 0)
                    {
                        this._panelSmartTrk485.cbFuelType1.Enabled = true;
                    }
                    else
                    {
                        this._panelSmartTrk485.cbFuelType1.Enabled = true;
                        this._panelSmartTrk485.cbFuelType2.Enabled = true;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills the type-4 page: six fuel combos, two party addresses, the party count and the
        /// number of fuel kinds. The fuel-kind count must lie between 1 and 6, otherwise 1 is
        /// shown: a stored 4 shows 4, and a stored 0 or 7 shows 1.
        /// </summary>
        private void InitPanelTRK_Gilbarco()
        {
            try
            {
                this._panelSmartTrkGilbarco.cbTypeTPK.SelectedIndex = (int) this.SmartTRK.Type;
            }
            catch
            {
            }

            this._panelSmartTrkGilbarco.cbSubTypeTRK.SelectedIndex = (int) this.SmartTRK.SubType;
            this._panelSmartTrkGilbarco.labelSpeed.Text = this.SmartTRK.Speed.ToString() + FormConfigController._loc.GetString("_bod");
            this._panelSmartTrkGilbarco.numericUpDownParties1.Value = (Decimal) this.SmartTRK.Address;
            this._panelSmartTrkGilbarco.numericUpDownParties2.Value = (Decimal) this.SmartTRK.Address2;
            this._panelSmartTrkGilbarco.numericUpDownCountTypeFuels.Value =
                (Decimal) ((int) this.SmartTRK.CountTypeFuel >= 1 && (int) this.SmartTRK.CountTypeFuel <= 6
                    ? this.SmartTRK.CountTypeFuel
                    : 1L);
            // A party count of 1 selects index 1, and any other value selects index 0.
            // GetDataPanelSmartGilbarco saves the index itself as CountParty, so index 0 is saved
            // as 0.
            this._panelSmartTrkGilbarco.comboBoxParties.SelectedIndex = this.SmartTRK.CountParty == 1L ? 1 : 0;
            this.listIdFuel485.Clear();
            // Firmware up to this value is fixed at party index 1 and one fuel kind, and both
            // controls are locked.
            if (Controller.FirmwareVersion <= 18093824L)
            {
                this._panelSmartTrkGilbarco.comboBoxParties.SelectedIndex = 1;
                this._panelSmartTrkGilbarco.numericUpDownCountTypeFuels.Value = decimal.One;
                this._panelSmartTrkGilbarco.comboBoxParties.Enabled = false;
                this._panelSmartTrkGilbarco.numericUpDownCountTypeFuels.Enabled = false;
            }
            foreach (DbFuelsType FuelType in this.DataBase.FuelsType.Where(c => c.UseInApp == true).OrderBy(c => c.Id))
            {
                this.listIdFuel485.Add(FuelType.Id);
                this._panelSmartTrkGilbarco.cbFuelType1.Items.Add((object) (FuelType.LongName + " [" +
                                                                            FuelType.ShortName + "]"));
                this._panelSmartTrkGilbarco.cbFuelType2.Items.Add((object) (FuelType.LongName + " [" +
                                                                            FuelType.ShortName + "]"));
                this._panelSmartTrkGilbarco.cbFuelType3.Items.Add((object) (FuelType.LongName + " [" +
                                                                            FuelType.ShortName + "]"));
                this._panelSmartTrkGilbarco.cbFuelType4.Items.Add((object) (FuelType.LongName + " [" +
                                                                            FuelType.ShortName + "]"));
                this._panelSmartTrkGilbarco.cbFuelType5.Items.Add((object) (FuelType.LongName + " [" +
                                                                            FuelType.ShortName + "]"));
                this._panelSmartTrkGilbarco.cbFuelType6.Items.Add((object) (FuelType.LongName + " [" +
                                                                            FuelType.ShortName + "]"));
            }
            // Each fuel combo selects the position of its stored Id in listIdFuel485, or 0 when
            // the Id is absent; fuel 1 comes from TRK_mechanical.FuelType and fuels 2 to 6 from
            // SmartTRK. Example: Ids [3, 6] with FuelType2 6 select index 1 in the second combo.
            int fuelIndex1 = 0;
            for (int i = 0; i < this.listIdFuel485.Count<long>(); ++i)
            {
                if (this.listIdFuel485[i] == this.TRK_mechanical.FuelType)
                {
                    fuelIndex1 = i;
                    break;
                }
            }

            this._panelSmartTrkGilbarco.cbFuelType1.SelectedIndex = fuelIndex1;
            int fuelIndex2 = 0;
            for (int i = 0; i < this.listIdFuel485.Count<long>(); ++i)
            {
                if (this.listIdFuel485[i] == this.SmartTRK.FuelType2)
                {
                    fuelIndex2 = i;
                    break;
                }
            }

            this._panelSmartTrkGilbarco.cbFuelType2.SelectedIndex = fuelIndex2;
            int fuelIndex3 = 0;
            for (int i = 0; i < this.listIdFuel485.Count<long>(); ++i)
            {
                if (this.listIdFuel485[i] == this.SmartTRK.FuelType3)
                {
                    fuelIndex3 = i;
                    break;
                }
            }

            this._panelSmartTrkGilbarco.cbFuelType3.SelectedIndex = fuelIndex3;
            int fuelIndex4 = 0;
            for (int i = 0; i < this.listIdFuel485.Count<long>(); ++i)
            {
                if (this.listIdFuel485[i] == this.SmartTRK.FuelType4)
                {
                    fuelIndex4 = i;
                    break;
                }
            }

            this._panelSmartTrkGilbarco.cbFuelType4.SelectedIndex = fuelIndex4;
            int fuelIndex5 = 0;
            for (int i = 0; i < this.listIdFuel485.Count<long>(); ++i)
            {
                if (this.listIdFuel485[i] == this.SmartTRK.FuelType5)
                {
                    fuelIndex5 = i;
                    break;
                }
            }

            this._panelSmartTrkGilbarco.cbFuelType5.SelectedIndex = fuelIndex5;
            int fuelIndex6 = 0;
            for (int i = 0; i < this.listIdFuel485.Count<long>(); ++i)
            {
                if (this.listIdFuel485[i] == this.SmartTRK.FuelType6)
                {
                    fuelIndex6 = i;
                    break;
                }
            }

            this._panelSmartTrkGilbarco.cbFuelType6.SelectedIndex = fuelIndex6;
        }

        /// <summary>
        /// Fills the type-2 page: type, sub-type, four addresses and four fuel combos.
        /// </summary>
        private void InitPanelTRK_smart()
        {
            try
            {
                this._panelSmartTRK.cbTypeTPK.SelectedIndex = (int) this.SmartTRK.Type;
            }
            catch
            {
            }

            // Firmware above this value and not of the "BS-01" type gets one extra sub-type item
            // at the end of the list. A stored SubType above 5 falls back to 0.
            if (Controller.FirmwareVersion > 18093312L && ConvertUtils.GetTypeController(Controller.FirmwareVersion) != "BS-01")
                this._panelSmartTRK.cbSubTypeTRK.Items.Add(FormConfigController._loc.GetString("CUP47withoutButtonStart"));
            this._panelSmartTRK.cbSubTypeTRK.SelectedIndex = this.SmartTRK.SubType <= 5L ? (int) this.SmartTRK.SubType : 0;
            this._panelSmartTRK.cbAddress1.Text = this.SmartTRK.Address.ToString();
            this._panelSmartTRK.cbAddress2.Text = this.SmartTRK.Address2.ToString();
            this._panelSmartTRK.cbAddress3.Text = this.SmartTRK.Address3.ToString();
            this._panelSmartTRK.cbAddress4.Text = this.SmartTRK.Address4.ToString();
            // Same Id-to-index lookup as the other dispenser pages: the position of the stored Id
            // in listIdFuel485, or 0 when it is absent.
            this.listIdFuel485.Clear();
            foreach (DbFuelsType FuelType in this.DataBase.FuelsType.Where(c => c.UseInApp == true).OrderBy(c => c.Id))
            {
                this.listIdFuel485.Add(FuelType.Id);
                this._panelSmartTRK.cbFuelType1.Items.Add((object) (FuelType.LongName + " [" +
                                                                    FuelType.ShortName + "]"));
                this._panelSmartTRK.cbFuelType2.Items.Add((object) (FuelType.LongName + " [" +
                                                                    FuelType.ShortName + "]"));
                this._panelSmartTRK.cbFuelType3.Items.Add((object) (FuelType.LongName + " [" +
                                                                    FuelType.ShortName + "]"));
                this._panelSmartTRK.cbFuelType4.Items.Add((object) (FuelType.LongName + " [" +
                                                                    FuelType.ShortName + "]"));
            }
            int fuelIndex1 = 0;
            for (int i = 0; i < this.listIdFuel485.Count<long>(); ++i)
            {
                if (this.listIdFuel485[i] == this.TRK_mechanical.FuelType)
                {
                    fuelIndex1 = i;
                    break;
                }
            }

            this._panelSmartTRK.cbFuelType1.SelectedIndex = fuelIndex1;
            int fuelIndex2 = 0;
            for (int i = 0; i < this.listIdFuel485.Count<long>(); ++i)
            {
                if (this.listIdFuel485[i] == this.SmartTRK.FuelType2)
                {
                    fuelIndex2 = i;
                    break;
                }
            }

            this._panelSmartTRK.cbFuelType2.SelectedIndex = fuelIndex2;
            int fuelIndex3 = 0;
            for (int i = 0; i < this.listIdFuel485.Count<long>(); ++i)
            {
                if (this.listIdFuel485[i] == this.SmartTRK.FuelType3)
                {
                    fuelIndex3 = i;
                    break;
                }
            }

            this._panelSmartTRK.cbFuelType3.SelectedIndex = fuelIndex3;
            int fuelIndex4 = 0;
            for (int i = 0; i < this.listIdFuel485.Count<long>(); ++i)
            {
                if (this.listIdFuel485[i] == this.SmartTRK.FuelType4)
                {
                    fuelIndex4 = i;
                    break;
                }
            }

            this._panelSmartTRK.cbFuelType4.SelectedIndex = fuelIndex4;
        }

        /// <summary>
        /// Builds the users grid. Every user from DataManager becomes a ListUsers row, and rows
        /// whose user is linked to this controller in ControllerUsers are marked as members.
        /// _listUser is cleared first, but the grid columns are added on every call, which is why
        /// callers guard this method with InitUsers. ValidateCountUserCar and GetDataPanelUsers
        /// read the member marks from this same list.
        /// </summary>
        private void InitPanelUsers()
        {
            try
            {
                this._listUser.Clear();
                this.Cursor = Cursors.WaitCursor;
                List<DbUsers> usersList = DataManager.Instance.GetUsersList();
                // The links are read through a FendevikDB opened only for this block and disposed
                // at its end.
                using (FendevikDB dataBase = new FendevikDB())
                {
                    Stopwatch stopwatch = new Stopwatch();
                    stopwatch.Start();
                    List<DbControllerUsers> userLinks =
                        dataBase.ControllerUsers.Where(c => c.IdController == this.Controller.Id).ToList<DbControllerUsers>();
                    foreach (DbUsers dbUsers in usersList)
                    {
                        ListUsers listUsers = new ListUsers();
                        listUsers.User = dbUsers;
                        this._listUser.Add(listUsers);
                    }

                    foreach (DbControllerUsers userLink in userLinks)
                    {
                        try
                        {
                            // Only the first row with a matching user Id is marked. A link to a
                            // user not in the list matches nothing and is skipped.
                            List<ListUsers> listUsersList = this._listUser.Where(c => (long) c.UserId == (long) userLink.IdUser).ToList<ListUsers>();
                            if (listUsersList.Count > 0)
                                listUsersList[0].MemberController = true;
                        }
                        catch
                        {
                        }
                    }

                    stopwatch.Stop();
                }

                // Only the member column can be edited; the name and type columns are read-only
                // views of the wrapped user.
                this._panelUsers.bindingSourceUsers.DataSource = this._listUser;
                this._panelUsers.dataGridViewUsers.Columns.Add("FullName", FormConfigController._loc.GetString("Name"));
                this._panelUsers.dataGridViewUsers.Columns["FullName"].DataPropertyName = "UserName";
                this._panelUsers.dataGridViewUsers.Columns["FullName"].ReadOnly = true;
                this._panelUsers.dataGridViewUsers.Columns.Add("UserType", FormConfigController._loc.GetString("Type"));
                this._panelUsers.dataGridViewUsers.Columns["UserType"].DataPropertyName = "UserType";
                this._panelUsers.dataGridViewUsers.Columns["UserType"].ReadOnly = true;
                DataGridViewCheckBoxColumn viewCheckBoxColumn = new DataGridViewCheckBoxColumn();
                viewCheckBoxColumn.Name = "MemberController";
                viewCheckBoxColumn.DataPropertyName = "MemberController";
                viewCheckBoxColumn.HeaderText = FormConfigController._loc.GetString("InUse");
                viewCheckBoxColumn.ReadOnly = false;
                this._panelUsers.dataGridViewUsers.Columns.Add((DataGridViewColumn) viewCheckBoxColumn);
                // Mono's grid fills only the columns it had when it was bound: bound again with them.
                this._panelUsers.dataGridViewUsers.DataSource = null;
                this._panelUsers.dataGridViewUsers.DataSource = this._panelUsers.bindingSourceUsers;
                this._panelUsers.ListUserBuf = this._listUser;
            }
            catch (Exception ex)
            {
                string message = FormConfigController._loc2.GetString("UserListReadError") + "\r\n" + ex.Message;
                FormConfigController._logger.Error(ex, message);
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(message,
                        FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds the organizations grid in the same way: every organization becomes a row, rows
        /// linked to this controller in ControllerOrgs are marked, and the whole page is disabled
        /// while DataManager.Instance.UseOrg is true.
        /// </summary>
        private void InitPanelOrgs()
        {
            try
            {
                if (DataManager.Instance.UseOrg)
                    this._panelOrgs.Enabled = false;
                else
                    this._panelOrgs.Enabled = true;
                this._listOrgs.Clear();
                this.Cursor = Cursors.WaitCursor;
                List<FendevikDbOrganizations> organizationsOnly =
                    DataManager.Instance.GetOrganizationsOnly();
                List<DbControllerOrgs> orgLinks;
                using (FendevikDB dataBase = new FendevikDB())
                {
                    Stopwatch stopwatch = new Stopwatch();
                    stopwatch.Start();
                    orgLinks =
                        dataBase.ControllerOrgs.Where(c => c.IdController == this.Controller.Id).ToList<DbControllerOrgs>();
                    foreach (FendevikDbOrganizations dbOrganization in organizationsOnly)
                    {
                        ListOrganizations listOrganizations = new ListOrganizations();
                        listOrganizations.Org = dbOrganization;
                        this._listOrgs.Add(listOrganizations);
                    }

                    // Every row whose Id matches a link is marked, not only the first one.
                    foreach (DbControllerOrgs dbControllerOrg in orgLinks)
                    {
                        for (int index = 0; index < this._listOrgs.Count; ++index)
                        {
                            if ((long) dbControllerOrg.IdOrg == (long) this._listOrgs[index].OrgId)
                                this._listOrgs[index].MemberController = true;
                        }
                    }

                    stopwatch.Stop();
                }

                this._panelOrgs.dataGridViewOrgs.Columns.Add("FullName", FormConfigController._loc.GetString("Name"));
                this._panelOrgs.dataGridViewOrgs.Columns["FullName"].DataPropertyName = "Name";
                this._panelOrgs.dataGridViewOrgs.Columns["FullName"].ReadOnly = true;
                DataGridViewCheckBoxColumn viewCheckBoxColumn = new DataGridViewCheckBoxColumn();
                viewCheckBoxColumn.Name = "MemberController";
                viewCheckBoxColumn.DataPropertyName = "MemberController";
                viewCheckBoxColumn.HeaderText = FormConfigController._loc.GetString("InUse");
                viewCheckBoxColumn.ReadOnly = false;
                this._panelOrgs.dataGridViewOrgs.Columns.Add((DataGridViewColumn) viewCheckBoxColumn);
                // The binding source gets the list only after the columns exist.
                // _panelOrgs.listOrgs is given the same list object, so ticks made in the grid are
                // the rows that ValidateCountOrgs and GetDataPanelOrgs read.
                this._panelOrgs.bsOrgs.DataSource = this._listOrgs;
                this._panelOrgs.listOrgs = this._listOrgs;
            }
            catch (Exception ex)
            {
                string message = FormConfigController._loc2.GetString("UserListReadError") + "\r\n" + ex.Message;
                FormConfigController._logger.Error(ex, message);
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(message,
                        FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds the cars grid in the same way, with one difference: _listCars is not cleared, and
        /// rows are appended only when its count differs from the number of cars DataManager
        /// returns. On the first call the list is empty, so every car is added.
        /// </summary>
        private void InitPanelCars()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                using (FendevikDB dataBase = new FendevikDB())
                {
                    List<FendevikDbCars> carsList = DataManager.Instance.GetCarsList();
                    Stopwatch stopwatch = new Stopwatch();
                    stopwatch.Start();
                    // The query is deferred and runs when the loop below enumerates it, still
                    // inside the using block.
                    IQueryable<FendevikDbControllerCars> carLinks = dataBase.ControllerCars.Where(c => c.IdController == this.Controller.Id);
                    if (carsList.Count<FendevikDbCars>() != this._listCars.Count<ListCars>())
                    {
                        foreach (FendevikDbCars fendevikDbCars in carsList)
                        {
                            ListCars listCars = new ListCars();
                            listCars.Car = fendevikDbCars;
                            this._listCars.Add(listCars);
                        }
                    }

                    foreach (FendevikDbControllerCars fendevikDbControllerCars in carLinks)
                    {
                        try
                        {
                            // First throws when a linked car is not in the list, and the empty
                            // catch then skips that link.
                            this._listCars.First<ListCars>((Func<ListCars, bool>) (c =>
                                                                                      (long)c.CarId ==
                                                                                      (long)fendevikDbControllerCars.IdCar))
                                .MemberController = true;
                        }
                        catch
                        {
                        }
                    }

                    stopwatch.Stop();
                }

                this._panelCars.bindingSourceCars.DataSource = this._listCars;
                this._panelCars.dataGridViewCars.Columns.Add("Number", FormConfigController._loc.GetString("VehicleNumber"));
                this._panelCars.dataGridViewCars.Columns["Number"].DataPropertyName = "CarNumber";
                this._panelCars.dataGridViewCars.Columns["Number"].ReadOnly = true;
                this._panelCars.dataGridViewCars.Columns.Add("Model", FormConfigController._loc.GetString("VehicleModel"));
                this._panelCars.dataGridViewCars.Columns["Model"].DataPropertyName = "CarModel";
                this._panelCars.dataGridViewCars.Columns["Model"].ReadOnly = true;
                DataGridViewCheckBoxColumn viewCheckBoxColumn = new DataGridViewCheckBoxColumn();
                viewCheckBoxColumn.Name = "MemberController";
                viewCheckBoxColumn.DataPropertyName = "MemberController";
                viewCheckBoxColumn.HeaderText = FormConfigController._loc.GetString("InUse");
                viewCheckBoxColumn.ReadOnly = false;
                this._panelCars.dataGridViewCars.Columns.Add((DataGridViewColumn) viewCheckBoxColumn);
                // The page gets the same list object as BufListCars, so member ticks are shared
                // with ValidateCountUserCar and GetDataPanelCars.
                this._panelCars.BufListCars = this._listCars;
            }
            catch (Exception ex)
            {
                string message = FormConfigController._loc2.GetString("CarListReadError") + "\r\n" + ex.Message;
                FormConfigController._logger.Error(ex, message);
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(message,
                        FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Fills every page once, in an order that matters. The general page comes first because
        /// setting its work-mode combo can add or remove pages and run other fillers. The filling
        /// page comes next because it writes to the general page's interface combo. The
        /// type-specific pages follow. Users and cars are filled only while the work-mode index is
        /// not 3. Each step sets its flag after it runs, so fillers the mode handler has already
        /// run are skipped.
        /// </summary>
        private void InitPanelData()
        {
            if (!this._initPanels.InitGeneral)
            {
                this.InitPanelGeneral();
                this._initPanels.InitGeneral = true;
            }
            // No flag guards this call, so it runs on every InitPanelData call.
            this.InitPanelFilling(this.ControllerInfo.ControllerType);
            switch (this.ControllerInfo.ControllerType)
            {
                case 1:
                    if (!this._initPanels.InitDataDigital)
                    {
                        this.InitPanelDataDigital();
                        this._initPanels.InitDataDigital = true;
                        break;
                    }

                    break;
                case 2:
                    if (!this._initPanels.InitDataLivenka)
                    {
                        this.InitPanelDataLivenka();
                        this._initPanels.InitDataLivenka = true;
                        break;
                    }

                    break;
                case 3:
                    if (!this._initPanels.InitDataRs485)
                    {
                        this.InitPanelDataRs485();
                        this._initPanels.InitDataRs485 = true;
                        break;
                    }

                    break;
                case 4:
                    if (!this._initPanels.InitDataGilbarco)
                    {
                        this.InitPanelDataGilbarco();
                        this._initPanels.InitDataGilbarco = true;
                        break;
                    }

                    break;
                case 5:
                    if (!this._initPanels.InitTRK_smartGO)
                    {
                        this.InitPanelDataSmartGO();
                        this._initPanels.InitTRK_smartGO = true;
                        break;
                    }

                    break;
            }
            // The level-meter page does not exist for the "BS-01" type, as in LoadPanels.
            if (ConvertUtils.GetTypeController(Controller.FirmwareVersion) != "BS-01" && !this._initPanels.InitLevelMeters)
            {
                this.InitPanelLevelMeters();
                this._initPanels.InitLevelMeters = true;
            }

            if (this._panelGeneral.comboBoxModeWork.SelectedIndex != 3)
            {
                if (!this._initPanels.InitUsers)
                {
                    this.InitPanelUsers();
                    this._initPanels.InitUsers = true;
                }
                if (!this._initPanels.InitCars)
                {
                    this.InitPanelCars();
                    this._initPanels.InitCars = true;
                }
            }

            if (!this._initPanels.InitModem)
            {
                this.InitPanelModem();
                this._initPanels.InitModem = true;
            }

            // Same condition LoadPanels uses to add the printer page, so InitPanelPrinter always
            // has a page to fill.
            if (this.ControllerInfo.ControllerType != 4L && ControllerInfo.ControllerType != 3 && ControllerInfo.ControllerType != 2 && ConvertUtils.GetTypeController(Controller.FirmwareVersion) != "BS-01" &&
                !this._initPanels.InitPrinter)
            {
                this.InitPanelPrinter();
                this._initPanels.InitPrinter = true;
            }

            // Runs for every type; InitPanelButton returns before it touches the page for type 4,
            // which has none.
            if (!this._initPanels.InitButton)
            {
                this.InitPanelButton();
                this._initPanels.InitButton = true;
            }

            if (!this._initPanels.InitOpening)
            {
                this.InitPanelOpening();
                this._initPanels.InitOpening = true;
            }
        }

        /// <summary>
        /// Type 1 fillers, each behind its own flag, in the order their pages were added.
        /// </summary>
        private void InitPanelDataDigital()
        {
            if (!this._initPanels.InitPump)
            {
                this.InitPanelPump();
                this._initPanels.InitPump = true;
            }

            if (!this._initPanels.InitValve)
            {
                this.InitPanelValve();
                this._initPanels.InitValve = true;
            }

            if (!this._initPanels.InitFlowRate)
            {
                this.InitPanelFlowRate();
                this._initPanels.InitFlowRate = true;
            }

            if (!this._initPanels.InitMetrolog)
            {
                this.InitPanelMetrolog();
                this._initPanels.InitMetrolog = true;
            }
        }

        /// <summary>
        /// Type 2 has one dispenser page; the flag keeps its combo items from being added twice.
        /// </summary>
        private void InitPanelDataLivenka()
        {
            if (!this._initPanels.InitTRK_smart)
            {
                this.InitPanelTRK_smart();
                this._initPanels.InitTRK_smart = true;
            }
        }

        /// <summary>
        /// Type 3 filler, run once under its flag.
        /// </summary>
        private void InitPanelDataRs485()
        {
            if (!this._initPanels.InitTRK_smart485)
            {
                this.InitPanelTRK_smart485();
                this._initPanels.InitTRK_smart485 = true;
            }
        }

        private void InitPanelDataSmartGO()
        {
            if (!this._initPanels.InitTRK_smartGO)
            {
                this.InitPanelSmartGO();
                this._initPanels.InitTRK_smartGO = true;
            }
        }

        /// <summary>
        /// Type 4 filler, run once under its flag.
        /// </summary>
        private void InitPanelDataGilbarco()
        {
            if (!this._initPanels.InitTRK_Gilbarco)
            {
                this.InitPanelTRK_Gilbarco();
                this._initPanels.InitTRK_Gilbarco = true;
            }
        }

        #endregion
        /// <summary>
        /// Only a close with DialogResult.OK is checked. OKBtn and button1 both set that result,
        /// while Cancel or the window's close button close the form without saving. A failed check
        /// sets e.Cancel, so the form stays open, often on the page the validator selected. GetData
        /// writes the values only after every check has passed.
        /// </summary>
        private void FormConfigController_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult != DialogResult.OK)
                return;
            if (!this.ValidateData())
            {
                e.Cancel = true;
            }
            else
            {
                this.GetData();
            }
        }
        #region Validate

        /// <summary>
        /// Checks the modem page only when ControllerInfo.HasModem is non-zero. In order: APN and
        /// server must not be empty, the port must be a whole number from 1 to 65535, and a ticked
        /// SMS-restart password must be exactly 4 characters. Each of these failures selects the
        /// modem entry (index 10 for type 1, index 7 for type 2, unchanged for other types),
        /// focuses the field, shows a message and returns false.
        /// </summary>
        private bool ValidateDataModem()
        {
            if (ControllerInfo.HasModem == 0L)
                return true;
            if (this._panelModem.textBoxAPN.Text == string.Empty)
            {
                switch (this.ControllerInfo.ControllerType)
                {
                    case 1:
                        this.listBoxGroup.SelectedIndex = 10;
                        break;
                    case 2:
                        this.listBoxGroup.SelectedIndex = 7;
                        break;
                }

                this._panelModem.textBoxAPN.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(
                        FormConfigController._loc2.GetString("AccessPointEmpty"),
                        FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }

                return false;
            }

            if (this._panelModem.textBoxServer.Text == string.Empty)
            {
                switch (this.ControllerInfo.ControllerType)
                {
                    case 1:
                        this.listBoxGroup.SelectedIndex = 10;
                        break;
                    case 2:
                        this.listBoxGroup.SelectedIndex = 7;
                        break;
                }

                this._panelModem.textBoxServer.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(
                        FormConfigController._loc2.GetString("ServerAddressEmpty"),
                        FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }

                return false;
            }

            if (!ValidateUtils.ValidateInt(this._panelModem.textBoxServerPort.Text, 1, 65535))
            {
                switch (this.ControllerInfo.ControllerType)
                {
                    case 1:
                        this.listBoxGroup.SelectedIndex = 10;
                        break;
                    case 2:
                        this.listBoxGroup.SelectedIndex = 7;
                        break;
                }

                this._panelModem.textBoxServerPort.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(
                        FormConfigController._loc2.GetString("PortRangeWrong"),
                        FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }

                return false;
            }

            // Example: "1234" passes and "123" or "12345" fails. The length is tested only while
            // the box is ticked.
            if (this._panelModem.checkBoxIsPwdSMSRestart.Checked &&
                this._panelModem.textBoxPwdSMSRestart.Text.Length != 4)
            {
                switch (this.ControllerInfo.ControllerType)
                {
                    case 1:
                        this.listBoxGroup.SelectedIndex = 10;
                        break;
                    case 2:
                        this.listBoxGroup.SelectedIndex = 7;
                        break;
                }

                this._panelModem.textBoxPwdSMSRestart.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(
                        FormConfigController._loc2.GetString("ErrorPwdSMS"),
                        FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }

                return false;
            }

            // When the general page's selected link has LinkType 1, the controller login and
            // password must not be empty. These two failures show a message but neither switch
            // page nor move the focus.
            if (this._panelGeneral != null && this._panelGeneral.linkTypeSelect != null && this._panelGeneral.linkTypeSelect.LinkType == 1L)
            {
                if (this._panelModem.textBoxControllerLogin.Text == "")
                {
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(FormConfigController._loc2.GetString("ErrorEmptyLoginController"), FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }

                    return false;
                }

                if (this._panelModem.textBoxControllerPassword.Text == "")
                {
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(FormConfigController._loc2.GetString("ErrorEmptyPasswordController"), FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Both loyalty-club server addresses must pass ValidateUtils.IsIpAdress. Without a loyalty
        /// page there is nothing to check.
        /// </summary>
        private bool ValidateDataSvoyClub()
        {
            if (this._panelSvoyClub != null)
            {
                if (!ValidateUtils.IsIpAdress(this._panelSvoyClub.textBoxIpAdress1.Text))
                {
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(
                            FormConfigController._loc2.GetString("SvoyClubIpAdress1"),
                            FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }

                    return false;
                }

                if (!ValidateUtils.IsIpAdress(this._panelSvoyClub.textBoxIpAdress2.Text))
                {
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(
                            FormConfigController._loc2.GetString("SvoyClubIpAdress2"),
                            FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Range checks on the filling texts, in order: maximum dose a whole number from 1 to
        /// 65000, volume before stop 0 to 50 and volume after start 0 to 2 (decimals), delay after
        /// pump off 0 to 20 and last-dose display time 0 to 255 (whole numbers). Failures select
        /// the filling entry (6 for type 1, 4 for type 2) and focus the field. The minimum dose is
        /// not checked here; GetDataPanelFilling uses 5 when it does not parse.
        /// </summary>
        private bool ValidateDataFilling()
        {
            if (!ValidateUtils.ValidateInt(this._panelFilling.cbMaxDoze.Text, 1, 65000))
            {
                switch (this.ControllerInfo.ControllerType)
                {
                    case 1:
                        this.listBoxGroup.SelectedIndex = 6;
                        break;
                    case 2:
                        this.listBoxGroup.SelectedIndex = 4;
                        break;
                }

                this._panelFilling.cbMaxDoze.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(
                        FormConfigController._loc2.GetString("MaxDozeRangeWrong"),
                        FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }

                return false;
            }

            if (!ValidateUtils.ValidateDouble(this._panelFilling.cbFillingLow.Text, 0.0, 50.0))
            {
                switch (this.ControllerInfo.ControllerType)
                {
                    case 1:
                        this.listBoxGroup.SelectedIndex = 6;
                        break;
                    case 2:
                        this.listBoxGroup.SelectedIndex = 4;
                        break;
                }

                this._panelFilling.cbFillingLow.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(
                        FormConfigController._loc2.GetString("EndPumpRangeWrong"),
                        FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }

                return false;
            }

            if (!ValidateUtils.ValidateDouble(this._panelFilling.cbFillingFull.Text, 0.0, 2.0))
            {
                switch (this.ControllerInfo.ControllerType)
                {
                    case 1:
                        this.listBoxGroup.SelectedIndex = 6;
                        break;
                    case 2:
                        this.listBoxGroup.SelectedIndex = 4;
                        break;
                }

                this._panelFilling.cbFillingFull.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(
                        FormConfigController._loc2.GetString("DozeAfterPumpRangeWrong"),
                        FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }

                return false;
            }

            if (!ValidateUtils.ValidateInt(this._panelFilling.cbFillingEndAfterOffPump.Text, 0, 20))
            {
                switch (this.ControllerInfo.ControllerType)
                {
                    case 1:
                        this.listBoxGroup.SelectedIndex = 6;
                        break;
                    case 2:
                        this.listBoxGroup.SelectedIndex = 4;
                        break;
                }

                this._panelFilling.cbFillingEndAfterOffPump.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(
                        FormConfigController._loc2.GetString("EndAfterEndPumpRangeWrong"),
                        FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }

                return false;
            }

            if (!ValidateUtils.ValidateInt(this._panelFilling.cbTimeShowLastDoze.Text, 0, 255))
            {
                switch (this.ControllerInfo.ControllerType)
                {
                    case 1:
                        this.listBoxGroup.SelectedIndex = 6;
                        break;
                    case 2:
                        this.listBoxGroup.SelectedIndex = 4;
                        break;
                }

                this._panelFilling.cbTimeShowLastDoze.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(
                        FormConfigController._loc2.GetString("FillIndicationTimeRangeWrong"),
                        FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }

                return false;
            }

            // This also stores the interface-panel choice while validating, with -1 saved as 0.
            // The write happens before the later checks, so TRK_mechanical keeps the value even
            // when a later check cancels the close.
            try
            {
                if (this._panelGeneral.comboBoxInterfacePanel.Visible)
                {
                    this.TRK_mechanical.InterfacePanel = (byte) (this._panelGeneral.comboBoxInterfacePanel.SelectedIndex == -1 ? 0 : this._panelGeneral.comboBoxInterfacePanel.SelectedIndex);
                }
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Sensor types 3 and 4 skip the impulse-length check and have the length set to "1"; every
        /// other type needs 0.5 to 50. Both waiting times must be whole numbers from 0 to 180.
        /// Failures select list index 3 and focus the field.
        /// </summary>
        private bool ValidateDataFlowRate()
        {
            if (this._panelFlowRate.cbFlowSensorType.SelectedIndex == 3 ||
                this._panelFlowRate.cbFlowSensorType.SelectedIndex == 4)
            {
                this._panelFlowRate.cbFlowSensorImpulseLength.Text = "1";
            }
            else if (!ValidateUtils.ValidateDouble(this._panelFlowRate.cbFlowSensorImpulseLength.Text, 0.5, 50.0))
            {
                this.listBoxGroup.SelectedIndex = 3;
                this._panelFlowRate.cbFlowSensorImpulseLength.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(
                        FormConfigController._loc2.GetString("ImpulseLengthRangeWrong"),
                        FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }

                return false;
            }

            if (!ValidateUtils.ValidateInt(this._panelFlowRate.cbFlowSensorImpulseFirstTime.Text, 0, 180))
            {
                this.listBoxGroup.SelectedIndex = 3;
                this._panelFlowRate.cbFlowSensorImpulseFirstTime.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(
                        FormConfigController._loc2.GetString("FistImpulseWaitRangeWrong"),
                        FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }

                return false;
            }

            if (!ValidateUtils.ValidateInt(this._panelFlowRate.cbFlowSensorImpulseNextTime.Text, 0, 180))
            {
                this.listBoxGroup.SelectedIndex = 3;
                this._panelFlowRate.cbFlowSensorImpulseNextTime.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(
                        FormConfigController._loc2.GetString("NextImpulseWaitRangeWrong"),
                        FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Impulses per litre must be 1 to 400 and the adjusting factor 0.8 to 1.2. The factor is
        /// checked as text before GetDataPanelMetrolog scales it; for example 1.25 passes and is
        /// stored as 12500. This runs only for type 1, through ValidateDataDigital.
        /// </summary>
        private bool ValidateDataMetrolog()
        {
            if (!ValidateUtils.ValidateInt(this._panelMetrolog.cbImpulseOnLitr.Text, 1, 400))
            {
                switch (this.ControllerInfo.ControllerType)
                {
                    case 1:
                        this.listBoxGroup.SelectedIndex = 5;
                        break;
                    case 2:
                        this.listBoxGroup.SelectedIndex = 2;
                        break;
                }

                this._panelMetrolog.cbImpulseOnLitr.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(
                        FormConfigController._loc2.GetString("ImpulsePerLitreRangeWrong"),
                        FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }

                return false;
            }

            if (!ValidateUtils.ValidateDouble(this._panelMetrolog.cbAdjustingFactor.Text, 0.8, 1.2))
            {
                switch (this.ControllerInfo.ControllerType)
                {
                    case 1:
                        this.listBoxGroup.SelectedIndex = 5;
                        break;
                    case 2:
                        this.listBoxGroup.SelectedIndex = 2;
                        break;
                }

                this._panelMetrolog.cbAdjustingFactor.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(
                        FormConfigController._loc2.GetString("AdjustmentFactorRangeWrong"),
                        FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// A level meter whose type combo is at index 0 needs no address; any other type needs an
        /// address from 1 to 255. LevelIndex is the number, counting from 1, that is put into the
        /// message.
        /// </summary>
        private bool ValidateDataOneLevelMeter(int LevelIndex, ComboBox cbLevel, ComboBox cbLevelAddress)
        {
            if (cbLevel.SelectedIndex != 0 && !ValidateUtils.ValidateInt(cbLevelAddress.Text, 1, (int) byte.MaxValue))
            {
                switch (this.ControllerInfo.ControllerType)
                {
                    case 1:
                        this.listBoxGroup.SelectedIndex = 7;
                        break;
                    case 2:
                        this.listBoxGroup.SelectedIndex = 4;
                        break;
                }

                cbLevelAddress.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(
                        FormConfigController._loc2.GetString("LevelSensorAddressWrong1") +
                        string.Format(" {0} ", LevelIndex) +
                        FormConfigController._loc2.GetString("LevelSensorAddressWrong2"),
                        FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the four level meters in order and stops at the first bad one. With no page there
        /// is nothing to check.
        /// </summary>
        private bool ValidateDataLevelMeters()
        {
            if (this._panelLevelMeters != null)
            {
                if (!this.ValidateDataOneLevelMeter(1, this._panelLevelMeters.cbLevel1, this._panelLevelMeters.cbLevelAddress1))
                    return false;
                if (!this.ValidateDataOneLevelMeter(2, this._panelLevelMeters.cbLevel2, this._panelLevelMeters.cbLevelAddress2))
                    return false;
                if (!this.ValidateDataOneLevelMeter(3, this._panelLevelMeters.cbLevel3, this._panelLevelMeters.cbLevelAddress3))
                    return false;
                if (!this.ValidateDataOneLevelMeter(4, this._panelLevelMeters.cbLevel4, this._panelLevelMeters.cbLevelAddress4))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// For type 1 only the flow-rate and metrology texts are checked here; the pump, valve and
        /// button values are combo indices.
        /// </summary>
        private bool ValidateDataDigital()
        {
            if (!this.ValidateDataFlowRate())
                return false;
            if (!this.ValidateDataMetrolog())
                return false;
            return true;
        }

        /// <summary>
        /// Addresses must be 1 to 15: the first always, the others only while their box is enabled,
        /// and failures select list index 1. An enabled fuel combo with no selection fails with no
        /// message and no change of page, so the dialog simply stays open.
        /// </summary>
        private bool ValidateDataRs485()
        {
            if (this._panelSmartTrk485 != null)
            {
                if (!ValidateUtils.ValidateInt(this._panelSmartTrk485.cbAddress1.Text, 1, 15))
                {
                    this.listBoxGroup.SelectedIndex = 1;
                    this._panelSmartTrk485.cbAddress1.Focus();
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(
                            FormConfigController._loc2.GetString("DispenserAddrWrong"),
                            FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }

                    return false;
                }

                if (this._panelSmartTrk485.cbAddress2.Enabled &&
                    !ValidateUtils.ValidateInt(this._panelSmartTrk485.cbAddress2.Text, 1, 15))
                {
                    this.listBoxGroup.SelectedIndex = 1;
                    this._panelSmartTrk485.cbAddress2.Focus();
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(
                            FormConfigController._loc2.GetString("DispenserAddrWrong"),
                            FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }

                    return false;
                }

                if (this._panelSmartTrk485.cbAddress3.Enabled &&
                    !ValidateUtils.ValidateInt(this._panelSmartTrk485.cbAddress3.Text, 1, 15))
                {
                    this.listBoxGroup.SelectedIndex = 1;
                    this._panelSmartTrk485.cbAddress3.Focus();
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(
                            FormConfigController._loc2.GetString("DispenserAddrWrong"),
                            FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }

                    return false;
                }

                if (this._panelSmartTrk485.cbAddress4.Enabled &&
                    !ValidateUtils.ValidateInt(this._panelSmartTrk485.cbAddress4.Text, 1, 15))
                {
                    this.listBoxGroup.SelectedIndex = 1;
                    this._panelSmartTrk485.cbAddress4.Focus();
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(
                            FormConfigController._loc2.GetString("DispenserAddrWrong"),
                            FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }

                    return false;
                }

                if (this._panelSmartTrk485.cbFuelType1.Enabled && this._panelSmartTrk485.cbFuelType1.SelectedIndex == -1)
                    return false;
                if (this._panelSmartTrk485.cbFuelType2.Enabled && this._panelSmartTrk485.cbFuelType2.SelectedIndex == -1)
                    return false;
                if (this._panelSmartTrk485.cbFuelType3.Enabled && this._panelSmartTrk485.cbFuelType3.SelectedIndex == -1)
                    return false;
                if (this._panelSmartTrk485.cbFuelType4.Enabled && this._panelSmartTrk485.cbFuelType4.SelectedIndex == -1)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Checks, in order: a party count is chosen and the first party address is 1 to 16. With
        /// two parties (index 1), the second address must also be 1 to 16 and differ from the
        /// first. Then, for N fuel kinds, combos 1 to N must each have a selection; N = 3 checks
        /// combos 1, 2 and 3 and ignores 4 to 6. Messages include the failing number, and no page
        /// is selected.
        /// </summary>
        private bool ValidateDataGilbarco()
        {
            if (this._panelSmartTrkGilbarco != null)
            {
                if (this._panelSmartTrkGilbarco.comboBoxParties.SelectedIndex == -1)
                {
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(
                            FormConfigController._loc2.GetString("GilbarcoSelectCountParty"),
                            FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }

                    return false;
                }

                if (this._panelSmartTrkGilbarco.numericUpDownParties1.Value < decimal.One ||
                    this._panelSmartTrkGilbarco.numericUpDownParties1.Value > new decimal(16))
                {
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(
                            string.Format(FormConfigController._loc2.GetString("AddressGilbarcoError"), (object) 1),
                            FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }

                    return false;
                }

                // Example: two parties at addresses 3 and 3 fail; addresses 3 and 5 pass. With one
                // party the second address is not checked.
                if (this._panelSmartTrkGilbarco.comboBoxParties.SelectedIndex == 1)
                {
                    if (this._panelSmartTrkGilbarco.numericUpDownParties1.Value ==
                        this._panelSmartTrkGilbarco.numericUpDownParties2.Value)
                    {
                        using (new CenterWinDialog(this))
                        {
                            MessageBox.Show(
                                FormConfigController._loc2.GetString("GilbarcoAddress1EqualAddress2"),
                                FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
                        }

                        return false;
                    }

                    if (this._panelSmartTrkGilbarco.numericUpDownParties2.Value < decimal.One ||
                        this._panelSmartTrkGilbarco.numericUpDownParties2.Value > new decimal(16))
                    {
                        using (new CenterWinDialog(this))
                        {
                            MessageBox.Show(
                                string.Format(FormConfigController._loc2.GetString("AddressGilbarcoError"), (object) 2),
                                FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
                        }

                        return false;
                    }
                }

                if (this._panelSmartTrkGilbarco.numericUpDownCountTypeFuels.Value >= decimal.One &&
                    this._panelSmartTrkGilbarco.cbFuelType1.SelectedIndex == -1)
                {
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(
                            string.Format(FormConfigController._loc2.GetString("GilbarcoRukavTypeTuelNoSelect"),
                                (object) 1), FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }

                    return false;
                }

                if (this._panelSmartTrkGilbarco.numericUpDownCountTypeFuels.Value >= new decimal(2) &&
                    this._panelSmartTrkGilbarco.cbFuelType2.SelectedIndex == -1)
                {
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(
                            string.Format(FormConfigController._loc2.GetString("GilbarcoRukavTypeTuelNoSelect"),
                                (object) 2), FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }

                    return false;
                }

                if (this._panelSmartTrkGilbarco.numericUpDownCountTypeFuels.Value >= new decimal(3) &&
                    this._panelSmartTrkGilbarco.cbFuelType3.SelectedIndex == -1)
                {
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(
                            string.Format(FormConfigController._loc2.GetString("GilbarcoRukavTypeTuelNoSelect"),
                                (object) 3), FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }

                    return false;
                }

                if (this._panelSmartTrkGilbarco.numericUpDownCountTypeFuels.Value >= new decimal(4) &&
                    this._panelSmartTrkGilbarco.cbFuelType4.SelectedIndex == -1)
                {
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(
                            string.Format(FormConfigController._loc2.GetString("GilbarcoRukavTypeTuelNoSelect"),
                                (object) 4), FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }

                    return false;
                }

                if (this._panelSmartTrkGilbarco.numericUpDownCountTypeFuels.Value >= new decimal(5) &&
                    this._panelSmartTrkGilbarco.cbFuelType5.SelectedIndex == -1)
                {
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(
                            string.Format(FormConfigController._loc2.GetString("GilbarcoRukavTypeTuelNoSelect"),
                                (object) 5), FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }

                    return false;
                }

                if (this._panelSmartTrkGilbarco.numericUpDownCountTypeFuels.Value >= new decimal(6) &&
                    this._panelSmartTrkGilbarco.cbFuelType6.SelectedIndex == -1)
                {
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(
                            string.Format(FormConfigController._loc2.GetString("GilbarcoRukavTypeTuelNoSelect"),
                                (object) 6), FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Type 2 addresses must be 1 to 31: the first always, the others only while their box is
        /// enabled. Failures select list index 1 and focus the box.
        /// </summary>
        private bool ValidateDataLivenka()
        {
            if (this._panelSmartTRK != null)
            {
                if (!ValidateUtils.ValidateInt(this._panelSmartTRK.cbAddress1.Text, 1, 31))
                {
                    this.listBoxGroup.SelectedIndex = 1;
                    this._panelSmartTRK.cbAddress1.Focus();
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(
                            FormConfigController._loc2.GetString("DispenserLivenkaAddrWrong"),
                            FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }

                    return false;
                }

                if (this._panelSmartTRK.cbAddress2.Enabled &&
                    !ValidateUtils.ValidateInt(this._panelSmartTRK.cbAddress2.Text, 1, 31))
                {
                    this.listBoxGroup.SelectedIndex = 1;
                    this._panelSmartTRK.cbAddress2.Focus();
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(
                            FormConfigController._loc2.GetString("DispenserLivenkaAddrWrong"),
                            FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }

                    return false;
                }

                if (this._panelSmartTRK.cbAddress3.Enabled &&
                    !ValidateUtils.ValidateInt(this._panelSmartTRK.cbAddress3.Text, 1, 31))
                {
                    this.listBoxGroup.SelectedIndex = 1;
                    this._panelSmartTRK.cbAddress3.Focus();
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(
                            FormConfigController._loc2.GetString("DispenserLivenkaAddrWrong"),
                            FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }

                    return false;
                }

                if (this._panelSmartTRK.cbAddress4.Enabled &&
                    !ValidateUtils.ValidateInt(this._panelSmartTRK.cbAddress4.Text, 1, 31))
                {
                    this.listBoxGroup.SelectedIndex = 1;
                    this._panelSmartTRK.cbAddress4.Focus();
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(
                            FormConfigController._loc2.GetString("DispenserLivenkaAddrWrong"),
                            FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure: filling, the checks for
        /// the controller type (type 5 has none), level meters, the loyalty service-point number,
        /// the user and car count, the organization count, the modem, the external code, and last
        /// the loyalty server addresses. This order decides which message appears first when
        /// several fields are wrong.
        /// </summary>
        private bool ValidateData()
        {
            Stopwatch stopwatchFilling = new Stopwatch();
            stopwatchFilling.Start();
            if (!this.ValidateDataFilling())
                return false;
            stopwatchFilling.Stop();
            Stopwatch stopwatchDispenser = new Stopwatch();
            stopwatchDispenser.Start();
            switch (this.ControllerInfo.ControllerType)
            {
                case 1:
                    if (!this.ValidateDataDigital())
                        return false;
                    break;
                case 2:
                    if (!this.ValidateDataLivenka())
                        return false;
                    break;
                case 3:
                    if (!this.ValidateDataRs485())
                        return false;
                    break;
                case 4:
                    if (!this.ValidateDataGilbarco())
                        return false;
                    break;
            }

            stopwatchDispenser.Stop();
            Stopwatch stopwatchLevelMeters = new Stopwatch();
            stopwatchLevelMeters.Start();
            if (!this.ValidateDataLevelMeters())
                return false;
            stopwatchLevelMeters.Stop();
            // The loyalty service-point number must parse as an int, because GetDataPanelSvoyClub
            // converts it. A failure only moves the focus to the box and shows no message.
            if (this._panelSvoyClub != null && !int.TryParse(this._panelSvoyClub.textBoxNumberTochkaUse.Text, out _))
            {
                this._panelSvoyClub.textBoxNumberTochkaUse.Focus();
                return false;
            }
            Stopwatch stopwatchUsersCars = new Stopwatch();
            stopwatchUsersCars.Start();
            if (!this.ValidateCountUserCar())
                return false;
            stopwatchUsersCars.Stop();
            if (!this.ValidateCountOrgs())
                return false;
            Stopwatch stopwatchModem = new Stopwatch();
            stopwatchModem.Start();
            if (!this.ValidateDataModem())
                return false;
            stopwatchModem.Stop();
            Stopwatch stopwatchExternalCode = new Stopwatch();
            stopwatchExternalCode.Start();
            if (!this.ValidateExternalCode())
                return false;
            stopwatchExternalCode.Stop();
            if (!this.ValidateDataSvoyClub())
                return false;
            return true;
        }

        /// <summary>
        /// CheckExternCode.ValidateExternCode returns an error text, empty when the code is
        /// accepted. It is given a callback that counts controller rows, other than this
        /// controller's Id, that match the lambda's filter for that code. A non-empty result moves
        /// the focus to the box and shows the text.
        /// </summary>
        private bool ValidateExternalCode()
        {
            string output = SolroNor.Source.Utils.CheckExternCode.ValidateExternCode(this._panelGeneral.tbExternCode.Text, externCode =>
            {
                using (FendevikDB dataBase = new FendevikDB())
                {
                    return dataBase.Controllers.Count(o => o.IsDeleted != 0 && o.ExternCode == externCode && o.Id != this.Controller.Id);
                }
            });

            if (!string.IsNullOrEmpty(output))
            {
                this._panelGeneral.tbExternCode.Focus();
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(output, FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Member users and member cars share one limit, MaxUsers from this controller's
        /// ControllerInfo row. Example: MaxUsers 10 with 7 users and 4 cars ticked gives 11 and
        /// fails, while 6 users and 4 cars gives 10 and passes. A failure selects index 8 for type
        /// 1 or 5 for type 2, and the message includes the limit.
        /// </summary>
        private bool ValidateCountUserCar()
        {
            bool withinLimit;
            using (FendevikDB fendevikDb = new FendevikDB())
            {
                int maxUsers = (int) fendevikDb.ControllerInfo.Where(cInfo => cInfo.IdController == this.Controller.Id).First<FendevikDbControllerInfo>().MaxUsers;
                int memberCount = 0;
                foreach (ListUsers listUsers in this._listUser)
                {
                    if (listUsers.MemberController)
                        ++memberCount;
                }

                foreach (ListCars listCars in this._listCars)
                {
                    if (listCars.MemberController)
                        ++memberCount;
                }

                if (memberCount <= maxUsers)
                {
                    withinLimit = true;
                }
                else
                {
                    switch (this.ControllerInfo.ControllerType)
                    {
                        case 1:
                            this.listBoxGroup.SelectedIndex = 8;
                            break;
                        case 2:
                            this.listBoxGroup.SelectedIndex = 5;
                            break;
                    }

                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(string.Format(FormConfigController._loc2.GetString("MaxUserCountExceeded1") + "\r\n" + FormConfigController._loc2.GetString("MaxUserCountExceeded2") + " - {0}.\r\n\r\n" + FormConfigController._loc2.GetString("MaxUserCountExceeded3") + "\r\n" + FormConfigController._loc2.GetString("MaxUserCountExceeded4"), maxUsers), FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }

                    return false;
                }
            }

            return withinLimit;
        }

        /// <summary>
        /// When the organizations page exists, the ticked organizations must not outnumber MaxOrgs
        /// from this controller's ControllerInfo row, and the message shows both numbers. Without
        /// the page the check passes.
        /// </summary>
        private bool ValidateCountOrgs()
        {
            if (this._panelOrgs != null)
            {
                using (FendevikDB fendevikDb = new FendevikDB())
                {
                    int MaxOrgs = (int)fendevikDb.ControllerInfo.Where(cInfo => (long)cInfo.IdController == (long)Controller.Id).First<FendevikDbControllerInfo>().MaxOrgs;
                    int OrgsCount = 0;
                    foreach (ListOrganizations listOrganizations in this._listOrgs)
                    {
                        if (listOrganizations.MemberController)
                            ++OrgsCount;
                    }
                    if (OrgsCount > MaxOrgs)
                    {
                        using (new CenterWinDialog(this))
                        {
                            MessageBox.Show(string.Format(FormConfigController._loc2.GetString("CountOrgsError"), OrgsCount, MaxOrgs), FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        return false;
                    }
                    else
                        return true;
                }
            }
            else
                return true;
        }
        #endregion
        #region GetData

        /// <summary>
        /// Writes the loyalty page back. ValidateData has already checked the service-point number,
        /// and the fuel index maps through listIdFuel to an Id stored as Int16.
        /// </summary>
        private void GetDataPanelSvoyClub()
        {
            if (this._panelSvoyClub != null)
            {
                this.TRK_mechanical.SvoyClubServicePointNumber =
                    Convert.ToInt32(this._panelSvoyClub.textBoxNumberTochkaUse.Text);
                this.TRK_mechanical.SvoyClubServer1 = this._panelSvoyClub.textBoxIpAdress1.Text;
                this.TRK_mechanical.SvoyClubServer2 = this._panelSvoyClub.textBoxIpAdress2.Text;
                this.TRK_mechanical.SvoyClubPort1 = Convert.ToInt32(this._panelSvoyClub.numericUpDownPort1.Value);
                this.TRK_mechanical.SvoyClubPort2 = Convert.ToInt32(this._panelSvoyClub.numericUpDownPort2.Value);
                this.TRK_mechanical.SvoyClubCurrency =
                    Convert.ToByte(this._panelSvoyClub.comboBoxCurrency.SelectedIndex + 1);
                this.TRK_mechanical.SvoyClubTimeoutConnection =
                    Convert.ToByte(this._panelSvoyClub.numericUpDownTimeoutConnection.Value);
                this.TRK_mechanical.SvoyClubTimeoutShowError =
                    Convert.ToByte(this._panelSvoyClub.numericUpDownTimeoutShowError.Value);
                // Rebuilds the interface bit field from the three boxes: items 0, 1 and 2 add 1, 2
                // and 4, so items 0 and 2 checked give 5.
                this.TRK_mechanical.SvoyClubSettingsInterfaceUser = (Convert.ToBoolean(this._panelSvoyClub.checkedListBoxSettingsInterfaceUser.GetItemChecked(0)) ? 1 : 0) + (Convert.ToBoolean(this._panelSvoyClub.checkedListBoxSettingsInterfaceUser.GetItemChecked(1)) ? 2 : 0) + (Convert.ToBoolean(this._panelSvoyClub.checkedListBoxSettingsInterfaceUser.GetItemChecked(2)) ? 4 : 0);

                this.TRK_mechanical.SvoyClubFuelType =
                    Convert.ToInt16(this.listIdFuel[this._panelSvoyClub.comboBoxFuelType.SelectedIndex]);
            }
        }

        private void GetDataPanelPrinter()
        {
            if (this._panelPrinter == null)
                return;
            this.c_printer.Type = this._panelPrinter.comboBoxType.SelectedIndex;
            this.c_printer.Header1 = this._panelPrinter.textBoxHeader1.Text;
            this.c_printer.Header2 = this._panelPrinter.textBoxHeader2.Text;
            this.c_printer.Footer = this._panelPrinter.textBoxFooter.Text;
        }

        /// <summary>
        /// Without a modem every modem text is cleared, the port is set to 0 and bit 0 of
        /// ServerPing is set, so the next load shows the use box unchecked. With a modem the page's
        /// values are copied, the port text having been checked by ValidateDataModem.
        /// </summary>
        private void GetDataPanelModem()
        {
            if (ControllerInfo.HasModem == 0L)
            {
                this.modem.GprsApn = string.Empty;
                this.modem.GprsUser = string.Empty;
                this.modem.GprsPassword = string.Empty;
                this.modem.ServerName = string.Empty;
                this.modem.ServerPort = 0L;
                this.modem.ServerPing |= 1L;
                this.modem.SMSRestartPwd = string.Empty;
            }
            else
            {
                if (this._panelModem == null)
                    return;
                this.modem.GprsApn = this._panelModem.textBoxAPN.Text;
                this.modem.GprsUser = this._panelModem.textBoxUser.Text;
                this.modem.GprsPassword = this._panelModem.textBoxPassword.Text;
                this.modem.ServerName = this._panelModem.textBoxServer.Text;
                this.modem.ServerPort = Convert.ToInt32(this._panelModem.textBoxServerPort.Text);
                // Checked clears bit 0 and unchecked sets it, the reverse of how InitPanelModem
                // reads the bit; for example, checked turns 5 into 4.
                if (this._panelModem.checkBoxModemUse.Checked)
                    this.modem.ServerPing &= 4294967294L;
                else
                    this.modem.ServerPing |= 1L;
                this.modem.SMSRestartPwd = this._panelModem.textBoxPwdSMSRestart.Text;
                // Login and password go into whatever object Controller refers to now.
                // GetDataPanelLevelMeters runs earlier in GetData and may have replaced it with
                // the level-meter page's controller.
                Controller.LoginController = this._panelModem.textBoxControllerLogin.Text;
                Controller.PasswordController = this._panelModem.textBoxControllerPassword.Text;
            }
        }

        /// <summary>
        /// Copies the general page into Controller, SmartTRK and cardReader, reversing the mappings
        /// in InitPanelGeneral: the group and organization combos subtract one for the not-selected
        /// item, the stop-mode box is inverted, and on "BS-01" firmware any non-zero RFID index
        /// becomes mode 3. Address and external code are parsed from text.
        /// </summary>
        private void GetDataPanelGeneral()
        {
            this.Controller.Address = Convert.ToInt32(this._panelGeneral.lbGeneralAddress.Text);
            this.Controller.Description = this._panelGeneral.tbGeneralDescription.Text;
            if (this._panelGeneral.cbModeIntakeFuel.Checked)
                this.Controller.ModeIntake = 1;
            else
                this.Controller.ModeIntake = 0;
            if (this._panelGeneral.cbGeneralNotScanning.Checked)
                this.Controller.DoScanning = 1L;
            else
                this.Controller.DoScanning = 0L;
            // Provisional value: this stores the combo index. GetDataPanelFilling, which GetData
            // calls next, replaces it with the fuel Id, and the dispenser steps for types 2 to 5
            // may replace it again.
            this.TRK_mechanical.FuelType = this._panelFilling.cbFuelType.SelectedIndex;
            // With no selected link, LinkTypeId becomes 0. Otherwise the selected value is cast to
            // a link-type row and its Id is stored.
            if (this._panelGeneral.cbConnectionLinkType.SelectedValue == null)
                this.Controller.LinkTypeId = 0;
            else
                this.Controller.LinkTypeId = (int)((FendevikDbLinkType)this._panelGeneral.cbConnectionLinkType.SelectedValue).Id;
            int selectedIndex = this._panelGeneral.comboBoxGroup.SelectedIndex;
            this.Controller.IdGroup = selectedIndex == 0 ? 0L : (long)this._list_group[selectedIndex - 1].Id;
            if (this._panelGeneral.cbInStopMode.Checked)
                this.Controller.InStopMode = 0L;
            else
                this.Controller.InStopMode = 1L;
            // No selection (-1) is saved as 0.
            this.SmartTRK.ModeFilling = this._panelGeneral.comboBoxModeWork.SelectedIndex == -1 ? 0 : this._panelGeneral.comboBoxModeWork.SelectedIndex;
            if (ConvertUtils.GetTypeController(Controller.FirmwareVersion) == "BS-01")
            {
                if (this._panelGeneral.comboBoxRfid.SelectedIndex != 0)
                {
                    this.SmartTRK.ModeRfid = (long) 3;
                }
                else
                {
                    this.SmartTRK.ModeRfid = (long) 0;

                }
            }
            else
            {
                this.SmartTRK.ModeRfid = (long)this._panelGeneral.comboBoxRfid.SelectedIndex;
            }
            this.SmartTRK.ModeTopaz20 = this._panelGeneral.cbModeFilling.Checked ? 1 : 0;
            int index = this._panelGeneral.comboBoxOrg.SelectedIndex;
            if (index == 0)
                this.Controller.IdOrganization = 0L;
            else
                this.Controller.IdOrganization = list_orgs_ids[index - 1];
            this.Controller.ExternCode = long.Parse(this._panelGeneral.tbExternCode.Text);
            this.cardReader.ApiKey = this._panelGeneral.ApiKey;
            this.cardReader.TerminalInfo = this._panelGeneral.TerminalInfo;
        }

        /// <summary>
        /// Parses the filling texts once ValidateDataFilling has passed them. Decimal inputs accept
        /// a comma or a dot: "1,5" becomes "1.5" and parses with FormMain.formatInfo to 1.5. The
        /// minimum dose is not validated, so it falls back to 5 when it does not parse.
        /// </summary>
        private void GetDataPanelFilling()
        {
            try
            {
                this.TRK_mechanical.DozeMin = Convert.ToInt32(this._panelFilling.cbMinDoze.Text);
            }
            catch
            {
                this.TRK_mechanical.DozeMin = 5L;
            }

            this.TRK_mechanical.DozeMax = Convert.ToUInt32(this._panelFilling.cbMaxDoze.Text);
            this.TRK_mechanical.VolumeBeforeStop = Convert.ToDouble(this._panelFilling.cbFillingLow.Text.Replace(",", "."),
                (IFormatProvider) FormMain.formatInfo);
            this.TRK_mechanical.VolumeAfterStart = Convert.ToDouble(this._panelFilling.cbFillingFull.Text.Replace(",", "."),
                (IFormatProvider) FormMain.formatInfo);
            this.TRK_mechanical.DelayDozeStopAfterPumpOff = Convert.ToInt32(this._panelFilling.cbFillingEndAfterOffPump.Text);
            this.TRK_mechanical.TimeShowLastDoze = Convert.ToInt32(this._panelFilling.cbTimeShowLastDoze.Text);
            if (this._panelFilling.cbFillingErrorFlowSensor.Checked)
                this.TRK_mechanical.StopIfErrorFlowSensor = 1L;
            else
                this.TRK_mechanical.StopIfErrorFlowSensor = 0L;
            // The fuel index maps to an Id through listIdFuel. Type 1 keeps this value, and the
            // dispenser steps for types 2 to 5 may overwrite it.
            this.TRK_mechanical.FuelType = this.listIdFuel[this._panelFilling.cbFuelType.SelectedIndex];
        }

        private void GetDataPanelPump()
        {
            this.TRK_mechanical.PumpControlOutput = this._panelPump.cbControlPumpOutput.SelectedIndex;
            this.TRK_mechanical.PumpTypeControl = this._panelPump.cbControlPumpType.SelectedIndex;
            this.TRK_mechanical.PumpStartDelay = this._panelPump.cbControlPumpDelayOn.SelectedIndex;
        }

        /// <summary>
        /// Valve settings, like pump settings, are stored as the combo indices that the fillers
        /// selected on load.
        /// </summary>
        private void GetDataPanelValve()
        {
            this.TRK_mechanical.ValveGateControl = this._panelValve.cbValveGate.SelectedIndex;
            this.TRK_mechanical.ValveGateOutput = this._panelValve.cbValveGateControl.SelectedIndex;
            this.TRK_mechanical.ValveGateType = this._panelValve.cbValveGateControlType.SelectedIndex;
            this.TRK_mechanical.ValveDecreaseControl = this._panelValve.cbValveDecrease.SelectedIndex;
            this.TRK_mechanical.ValveDecreaseOutput = this._panelValve.cbValveDecreaseControl.SelectedIndex;
            this.TRK_mechanical.ValveDecreaseType = this._panelValve.cbValveDecreaseControlType.SelectedIndex;
        }

        /// <summary>
        /// The impulse length accepts a comma or a dot and is stored as a double; the two timings
        /// are stored as int.
        /// </summary>
        private void GetDataPanelFlowRate()
        {
            this.TRK_mechanical.FlowSensorType = this._panelFlowRate.cbFlowSensorType.SelectedIndex;
            this.TRK_mechanical.FlowSensorCounterType = this._panelFlowRate.cbFlowSensorCounterType.SelectedIndex;
            this.TRK_mechanical.FlowSensorInput1 = this._panelFlowRate.cbFlowSensorInput1.SelectedIndex;
            this.TRK_mechanical.FlowSensorInput2 = this._panelFlowRate.cbFlowSensorInput2.SelectedIndex;
            this.TRK_mechanical.FlowSensorImpulseLength = Convert.ToDouble(
                this._panelFlowRate.cbFlowSensorImpulseLength.Text.Replace(",", "."), (IFormatProvider)FormMain.formatInfo);
            this.TRK_mechanical.FlowSensorImpulseFirstTime =
                Convert.ToInt32(this._panelFlowRate.cbFlowSensorImpulseFirstTime.Text);
            this.TRK_mechanical.FlowSensorImpulseNextTime =
                Convert.ToInt32(this._panelFlowRate.cbFlowSensorImpulseNextTime.Text);
        }

        /// <summary>
        /// Encodes the start-button choice in SmartTRK.RunFromStartButton: box unchecked gives 0;
        /// run type 0 gives 17 with the level-meter option and 1 without it; run type 1 gives 2. If
        /// the run-type combo has no selection while the box is checked, the old code is kept. With
        /// no button page (type 4, or after loyalty-club mode removed it), the code is 0 and type,
        /// input and duration get 0, 2 and 1.
        /// </summary>
        private void GetDataPanelButton()
        {
            if (this._panelButton != null)
            {
                this.TRK_mechanical.ButtonType = this._panelButton.cbButtonType.SelectedIndex;
                this.TRK_mechanical.ButtonInput = this._panelButton.cbButtonInput.SelectedIndex;
                this.TRK_mechanical.ButtonDuration = this._panelButton.cbButtonDuration.SelectedIndex;
                if (this._panelButton.checkBox1.Checked)
                {
                    switch (this._panelButton.comboBoxTypeButtonRun.SelectedIndex)
                    {
                        case 0:
                            if (this._panelButton.checkBoxViewLevelMeter.Checked)
                            {
                                this.SmartTRK.RunFromStartButton = 17L;
                                break;
                            }

                            this.SmartTRK.RunFromStartButton = 1L;
                            break;
                        case 1:
                            this.SmartTRK.RunFromStartButton = 2L;
                            break;
                    }
                }
                else
                    this.SmartTRK.RunFromStartButton = 0L;
            }
            else
            {
                this.SmartTRK.RunFromStartButton = 0L;
                this.TRK_mechanical.ButtonType = 0L;
                this.TRK_mechanical.ButtonInput = 2L;
                this.TRK_mechanical.ButtonDuration = 1L;
            }
        }

        /// <summary>
        /// Stores the opening-sensor type and input as combo indices when the page exists. Errors
        /// are ignored.
        /// </summary>
        private void GetDataPanelIndicators()
        {
            try
            {
                if (this._panelOpenSensor == null)
                    return;
                this.TRK_mechanical.HatchOpenType = this._panelOpenSensor.cbButtonType.SelectedIndex;
                this.TRK_mechanical.HatchOpenInput = this._panelOpenSensor.cbButtonInput.SelectedIndex;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Skipped when there is no metrology page, which is every type but 1. The factor text,
        /// written with a comma or a dot, is multiplied by 10000 and truncated: "1,25" gives 12500.
        /// </summary>
        private void GetDataPanelMetrolog()
        {
            if (this._panelMetrolog == null)
                return;
            this.TRK_mechanical.ImpulseCount = Convert.ToInt32(this._panelMetrolog.cbImpulseOnLitr.Text);
            this.TRK_mechanical.AdjustingFactor = (int) (Convert.ToDouble(this._panelMetrolog.cbAdjustingFactor.Text.Replace(",", "."),
                                                                 (IFormatProvider) FormMain.formatInfo) * 10000.0);
        }

        /// <summary>
        /// Writes the type-2 page. A type SelectedIndex of -1 is stored as 0. Addresses 2 to 4 fall
        /// back to 2, 3 and 4 when their text is 0, so "0" in the third box stores 3. Addresses 5
        /// to 8 are always 5 to 8 and fuels 5 to 8 always 0. The speed is set to 4800 only when
        /// none is stored yet.
        /// </summary>
        private void GetDataPanelSmart()
        {
            try
            {
                this.SmartTRK.Type = (long) this._panelSmartTRK.cbTypeTPK.SelectedIndex;
                if (SmartTRK.Type < 0)
                    this.SmartTRK.Type = 0L;
            }
            catch
            {
            }

            this.SmartTRK.SubType = this._panelSmartTRK.cbSubTypeTRK.SelectedIndex;
            this.SmartTRK.Address = Convert.ToInt32(this._panelSmartTRK.cbAddress1.Text);
            int address = Convert.ToInt32(this._panelSmartTRK.cbAddress2.Text);
            this.SmartTRK.Address2 = address == 0 ? 2L : (long)address;
            address = Convert.ToInt32(this._panelSmartTRK.cbAddress3.Text);
            this.SmartTRK.Address3 = address == 0 ? 3L : (long)address;
            address = Convert.ToInt32(this._panelSmartTRK.cbAddress4.Text);
            this.SmartTRK.Address4 = address == 0 ? 4L : (long)address;
            this.SmartTRK.Address5 = 5L;
            this.SmartTRK.Address6 = 6L;
            this.SmartTRK.Address7 = 7L;
            this.SmartTRK.Address8 = 8L;
            this.TRK_mechanical.FuelType = this.listIdFuel485[this._panelSmartTRK.cbFuelType1.SelectedIndex];
            this.SmartTRK.FuelType2 = this.listIdFuel485[this._panelSmartTRK.cbFuelType2.SelectedIndex];
            this.SmartTRK.FuelType3 = this.listIdFuel485[this._panelSmartTRK.cbFuelType3.SelectedIndex];
            this.SmartTRK.FuelType4 = this.listIdFuel485[this._panelSmartTRK.cbFuelType4.SelectedIndex];
            this.SmartTRK.FuelType5 = 0L;
            this.SmartTRK.FuelType6 = 0L;
            this.SmartTRK.FuelType7 = 0L;
            this.SmartTRK.FuelType8 = 0L;
            if (this.SmartTRK.Speed != 0L)
                return;
            this.SmartTRK.Speed = 4800L;
        }

        /// <summary>
        /// Same encoding for type 3, except that only enabled fuel combos are saved, so locked
        /// combos keep their stored Ids, and the speed is always 4800.
        /// </summary>
        private void GetDataPanelSmart485()
        {
            this.SmartTRK.Type = (long) this._panelSmartTrk485.cbTypeTPK.SelectedIndex;
            if (this.SmartTRK.Type < 0L)
                this.SmartTRK.Type = 0L;
            this.SmartTRK.SubType = this._panelSmartTrk485.cbSubTypeTRK.SelectedIndex;
            this.SmartTRK.Address = Convert.ToInt32(this._panelSmartTrk485.cbAddress1.Text);
            int address = Convert.ToInt32(this._panelSmartTrk485.cbAddress2.Text);
            this.SmartTRK.Address2 = address == 0 ? 2L : (long)address;
            address = Convert.ToInt32(this._panelSmartTrk485.cbAddress3.Text);
            this.SmartTRK.Address3 = address == 0 ? 3L : (long)address;
            address = Convert.ToInt32(this._panelSmartTrk485.cbAddress4.Text);
            this.SmartTRK.Address4 = address == 0 ? 4L : (long)address;
            this.SmartTRK.Address5 = 5L;
            this.SmartTRK.Address6 = 6L;
            this.SmartTRK.Address7 = 7L;
            this.SmartTRK.Address8 = 8L;
            if (this._panelSmartTrk485.cbFuelType1.Enabled)
                this.TRK_mechanical.FuelType = this.listIdFuel485[this._panelSmartTrk485.cbFuelType1.SelectedIndex];
            if (this._panelSmartTrk485.cbFuelType2.Enabled)
                this.SmartTRK.FuelType2 = this.listIdFuel485[this._panelSmartTrk485.cbFuelType2.SelectedIndex];
            if (this._panelSmartTrk485.cbFuelType3.Enabled)
                this.SmartTRK.FuelType3 = this.listIdFuel485[this._panelSmartTrk485.cbFuelType3.SelectedIndex];
            if (this._panelSmartTrk485.cbFuelType4.Enabled)
                this.SmartTRK.FuelType4 = this.listIdFuel485[this._panelSmartTrk485.cbFuelType4.SelectedIndex];
            this.SmartTRK.FuelType5 = 0L;
            this.SmartTRK.FuelType6 = 0L;
            this.SmartTRK.FuelType7 = 0L;
            this.SmartTRK.FuelType8 = 0L;
            this.SmartTRK.Speed = 4800L;
        }

        /// <summary>
        /// Writes the type-4 page. All six fuel combos map through listIdFuel485 and fuels 7 and 8
        /// become 0. The party addresses are stored both as AddressParty1 and AddressParty2 and as
        /// Address and Address2, and CountParty is the party combo's index.
        /// </summary>
        private void GetDataPanelSmartGilbarco()
        {
            try
            {
                this.SmartTRK.Type = (long) this._panelSmartTrkGilbarco.cbTypeTPK.SelectedIndex;
                if (SmartTRK.Type < 0L)
                    this.SmartTRK.Type = 0L;
            }
            catch
            {
            }

            this.SmartTRK.SubType = this._panelSmartTrkGilbarco.cbSubTypeTRK.SelectedIndex;
            this.SmartTRK.Address5 = 5L;
            this.SmartTRK.Address6 = 6L;
            this.SmartTRK.Address7 = 7L;
            this.SmartTRK.Address8 = 8L;
            this.TRK_mechanical.FuelType = this.listIdFuel485[this._panelSmartTrkGilbarco.cbFuelType1.SelectedIndex];
            this.SmartTRK.FuelType2 = this.listIdFuel485[this._panelSmartTrkGilbarco.cbFuelType2.SelectedIndex];
            this.SmartTRK.FuelType3 = this.listIdFuel485[this._panelSmartTrkGilbarco.cbFuelType3.SelectedIndex];
            this.SmartTRK.FuelType4 = this.listIdFuel485[this._panelSmartTrkGilbarco.cbFuelType4.SelectedIndex];
            this.SmartTRK.FuelType5 = this.listIdFuel485[this._panelSmartTrkGilbarco.cbFuelType5.SelectedIndex];
            this.SmartTRK.FuelType6 = this.listIdFuel485[this._panelSmartTrkGilbarco.cbFuelType6.SelectedIndex];
            this.SmartTRK.FuelType7 = 0L;
            this.SmartTRK.FuelType8 = 0L;
            this.SmartTRK.AddressParty1 = Convert.ToInt64(this._panelSmartTrkGilbarco.numericUpDownParties1.Value);
            this.SmartTRK.AddressParty2 = Convert.ToInt64(this._panelSmartTrkGilbarco.numericUpDownParties2.Value);
            this.SmartTRK.CountParty = (long) this._panelSmartTrkGilbarco.comboBoxParties.SelectedIndex;
            this.SmartTRK.CountTypeFuel = Convert.ToInt64(this._panelSmartTrkGilbarco.numericUpDownCountTypeFuels.Value);
            this.SmartTRK.Address = this.SmartTRK.AddressParty1;
            this.SmartTRK.Address2 = this.SmartTRK.AddressParty2;
        }

        /// <summary>
        /// Writes the level-meter page, which needs LevelMetesrList to hold at least four entries.
        /// It first replaces this.Controller with the page's Controller object, so every later
        /// GetData step writes into that object. A meter whose type is index 0 stores address 1;
        /// any other type parses its address text, already checked to be 1 to 255. The page's
        /// parameter list replaces LevelMetersParamList.
        /// </summary>
        private void GetDataPanelLevelMeters()
        {
            if (this._panelLevelMeters != null)
            {
                this.Controller = this._panelLevelMeters.Controller;
                if (this._panelLevelMeters.cbTypeControl.SelectedIndex != -1)
                    this.Controller.ControlLevel = this._panelLevelMeters.cbTypeControl.SelectedIndex;
                this.LevelMetesrList[0].Type = this._panelLevelMeters.cbLevel1.SelectedIndex;
                if (this._panelLevelMeters.cbLevel1.SelectedIndex != 0)
                    this.LevelMetesrList[0].Address = Convert.ToInt32(this._panelLevelMeters.cbLevelAddress1.Text);
                else
                    this.LevelMetesrList[0].Address = 1L;
                this.LevelMetesrList[1].Type = this._panelLevelMeters.cbLevel2.SelectedIndex;
                if (this._panelLevelMeters.cbLevel2.SelectedIndex != 0)
                    this.LevelMetesrList[1].Address = Convert.ToInt32(this._panelLevelMeters.cbLevelAddress2.Text);
                else
                    this.LevelMetesrList[1].Address = 1L;
                this.LevelMetesrList[2].Type = this._panelLevelMeters.cbLevel3.SelectedIndex;
                if (this._panelLevelMeters.cbLevel3.SelectedIndex != 0)
                    this.LevelMetesrList[2].Address = Convert.ToInt32(this._panelLevelMeters.cbLevelAddress3.Text);
                else
                    this.LevelMetesrList[2].Address = 1L;
                this.LevelMetesrList[3].Type = this._panelLevelMeters.cbLevel4.SelectedIndex;
                if (this._panelLevelMeters.cbLevel4.SelectedIndex != 0)
                    this.LevelMetesrList[3].Address = Convert.ToInt32(this._panelLevelMeters.cbLevelAddress4.Text);
                else
                    this.LevelMetesrList[3].Address = 1L;
                this.LevelMetersParamList = this._panelLevelMeters.LevelMetersParamList;
                // A ticked timer box adds 32768 to the timer value, setting bit 15 as a flag: a
                // timer of 60 is stored as 32828 when ticked and as 60 when not.
                if (this._panelLevelMeters.checkBoxTimer.Checked)
                    this.LevelMetersParamList[0].AutoWrite = (long) (32768M +
                                                             this._panelLevelMeters.numericUpDownValueTimer.Value);
                else
                    this.LevelMetersParamList[0].AutoWrite = (long) this._panelLevelMeters.numericUpDownValueTimer.Value;
            }
        }

        /// <summary>
        /// Writes every page back in a fixed order: general, filling, level meters, users, cars,
        /// organizations, modem, printer, opening sensor, then the steps for the controller type
        /// and last the loyalty page. The order matters for shared fields: TRK_mechanical.FuelType
        /// is set by the general step, replaced by the filling step and maybe again by the type
        /// step, and the level-meter step replaces Controller before the modem step writes login
        /// data. User, car and organization rows go to the database at once, and each of those
        /// steps reports its own errors.
        /// </summary>
        private void GetData()
        {
            Stopwatch stopwatchGeneral = new Stopwatch();
            stopwatchGeneral.Start();
            this.GetDataPanelGeneral();
            stopwatchGeneral.Stop();
            Stopwatch stopwatchFilling = new Stopwatch();
            stopwatchFilling.Start();
            this.GetDataPanelFilling();
            stopwatchFilling.Stop();
            Stopwatch stopwatchLevelMeters = new Stopwatch();
            stopwatchLevelMeters.Start();
            this.GetDataPanelLevelMeters();
            stopwatchLevelMeters.Stop();
            Stopwatch stopwatchUsers = new Stopwatch();
            stopwatchUsers.Start();
            this.GetDataPanelUsers();
            stopwatchUsers.Stop();
            Stopwatch stopwatchCars = new Stopwatch();
            stopwatchCars.Start();
            this.GetDataPanelCars();
            stopwatchCars.Stop();
            this.GetDataPanelOrgs();
            Stopwatch stopwatchModem = new Stopwatch();
            stopwatchModem.Start();
            this.GetDataPanelModem();
            stopwatchModem.Stop();
            Stopwatch stopwatchPrinter = new Stopwatch();
            stopwatchPrinter.Start();
            this.GetDataPanelPrinter();
            stopwatchPrinter.Stop();
            Stopwatch stopwatchIndicators = new Stopwatch();
            stopwatchIndicators.Start();
            this.GetDataPanelIndicators();
            stopwatchIndicators.Stop();
            switch (this.ControllerInfo.ControllerType)
            {
                case 1:
                    this.GetDataDigital();
                    break;
                case 2:
                    this.GetDataLivenka();
                    break;
                case 3:
                    this.GetDataRs485();
                    break;
                case 4:
                    this.GetDataGilbarco();
                    break;
                case 5:
                    this.GetDataSmartGO();
                    break;
            }

            this.GetDataPanelSvoyClub();
        }

        /// <summary>
        /// Type 1 writes its four pages and the button page. The variants for types 2 to 5 below
        /// each write their dispenser page and the button page.
        /// </summary>
        private void GetDataDigital()
        {
            this.GetDataPanelPump();
            this.GetDataPanelValve();
            this.GetDataPanelFlowRate();
            this.GetDataPanelButton();
            this.GetDataPanelMetrolog();
        }

        private void GetDataLivenka()
        {
            this.GetDataPanelSmart();
            this.GetDataPanelButton();
        }

        private void GetDataRs485()
        {
            this.GetDataPanelSmart485();
            this.GetDataPanelButton();
        }

        private void GetDataGilbarco()
        {
            this.GetDataPanelSmartGilbarco();
            this.GetDataPanelButton();
        }

        private void GetDataSmartGO()
        {
            this.GetDataPanelSmartGO();
            this.GetDataPanelButton();
        }

        /// <summary>
        /// Type 5 saves only the address and the first fuel; the other values shown on that page
        /// are not written back.
        /// </summary>
        private void GetDataPanelSmartGO()
        {
            this.SmartTRK.Address = (long)this._panelSmartGOTRK.numericUpDownAddress.Value;
            this.TRK_mechanical.FuelType = this.listIdFuel485[this._panelSmartGOTRK.cbFuelType1.SelectedIndex];
        }

        /// <summary>
        /// Rewrites this controller's user links through a FendevikDB of its own: every existing
        /// ControllerUsers row for the controller is deleted, then one row is inserted per ticked
        /// user. Example: with links to users 3 and 5 and only users 5 and 8 ticked, the rows end
        /// up as 5 and 8. A failure calls RollbackTransaction on DataBase, then logs and shows the
        /// error.
        /// </summary>
        private void GetDataPanelUsers()
        {
            try
            {
                if (this._panelUsers == null)
                    return;
                this.Cursor = Cursors.WaitCursor;
                using (FendevikDB fendevikDb = new FendevikDB())
                {
                    fendevikDb.ControllerUsers.Delete(data => data.IdController == this.Controller.Id);
                    foreach (ListUsers listUsers in this._listUser)
                    {
                        if (listUsers.MemberController)
                        {
                            DbControllerUsers dbControllerUsers = new DbControllerUsers();
                            dbControllerUsers.IdController = this.Controller.Id;
                            dbControllerUsers.IdUser = listUsers.UserId;
                            fendevikDb.Insert(dbControllerUsers);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.DataBase.RollbackTransaction();
                string message = FormConfigController._loc2.GetString("UserListUpdateError") + "\r\n" + ex.Message;
                FormConfigController._logger.Error(ex, message);
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(message, FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Same delete-then-insert rewrite for organization links, skipped when there is no
        /// organizations page.
        /// </summary>
        private void GetDataPanelOrgs()
        {
            try
            {
                if (this._panelOrgs == null)
                    return;
                this.Cursor = Cursors.WaitCursor;
                using (FendevikDB fendevikDb = new FendevikDB())
                {
                    fendevikDb.ControllerOrgs.Delete(data => data.IdController == this.Controller.Id);
                    foreach (ListOrganizations listOrganizations in this._listOrgs)
                    {
                        if (listOrganizations.MemberController)
                        {
                            DbControllerOrgs dbControllerOrgs = new DbControllerOrgs();
                            dbControllerOrgs.IdController = this.Controller.Id;
                            dbControllerOrgs.IdOrg = listOrganizations.OrgId;
                            fendevikDb.Insert(dbControllerOrgs);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.DataBase.RollbackTransaction();
                string message = FormConfigController._loc2.GetString("OrgsListUpdateError") + "\r\n" + ex.Message;
                FormConfigController._logger.Error(ex, message);
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(message, FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Updates car links one car at a time through DataBase: for each car in _listCars its link
        /// to this controller is deleted, and a new link is inserted when the car is ticked. Links
        /// to cars that are not in _listCars are left unchanged.
        /// </summary>
        private void GetDataPanelCars()
        {
            try
            {
                if (this._panelCars == null)
                    return;
                this.Cursor = Cursors.WaitCursor;
                FendevikDbControllerCars data = new FendevikDbControllerCars();
                foreach (ListCars car in this._listCars)
                {
                    this.DataBase.ControllerCars.Delete(link => link.IdCar == (long)car.CarId && link.IdController == (long)this.Controller.Id);
                    if (car.MemberController)
                    {
                        data.IdController = this.Controller.Id;
                        data.IdCar = car.CarId;
                        this.DataBase.Insert(data);
                    }
                }
            }
            catch (Exception ex)
            {
                this.DataBase.RollbackTransaction();
                string message = FormConfigController._loc2.GetString("CarListUpdateError") + "\r\n" + ex.Message;
                FormConfigController._logger.Error(ex, message);
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(message, FormConfigController._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Returns every organization from OrganizationManager with a placeholder row (Id 0,
        /// "_NotSet_" text) inserted at index 0. A load failure is reported through
        /// AppNotificationManager, and the result then holds only the placeholder, so there is
        /// always at least one row.
        /// </summary>
        private List<FendevikDbOrganizations> GetOrganizations()
        {
            List<FendevikDbOrganizations> organizationsList = new List<FendevikDbOrganizations>();
            try
            {
                this.Cursor = Cursors.WaitCursor;
                organizationsList.AddRange(DataAccessFactory.Instance.OrganizationManager.GetOrganizationsWithOutAcountState());
            }
            catch (Exception ex)
            {
                string txtException = FormConfigController._loc2.GetString("OrgListLoadError") + "\r\n" + ex.Message;
                SolroNor.Source.Config.AppNotificationManager.Instance.ShowError(txtException, ex, (Form) this);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            FendevikDbOrganizations organization = new FendevikDbOrganizations()
            {
                Id = 0L,
                ShortName = FormConfigController._loc.GetString("_NotSet_"),
                Name = FormConfigController._loc.GetString("_NotSet_")
            };
            organizationsList.Insert(0, organization);
            return organizationsList;
        }

        /// <summary>
        /// The item order is fixed: index 0 is the "WithDoze" text and index 1 the "NoDoze" text,
        /// matching the indices GetDataPanelButton and GetIndexTypeButtonRun use.
        /// </summary>
        private List<string> ListComboBoxTypeRunButton()
        {
            return new List<string>()
            {
                _loc.GetString("WithDoze"),
                _loc.GetString("NoDoze")
            };
        }

        /// <summary>
        /// Enables the run-type label and combo when the start-button box is ticked and the
        /// firmware is at least this value, and disables them otherwise. Unlike
        /// CheckBox1_CheckedChanged, it neither tests for the "BS-01" type nor touches the
        /// level-meter box.
        /// </summary>
        private void EnableTypeButtonStartRun()
        {
            if (this._panelButton.checkBox1.Checked & this.Controller.FirmwareVersion >= 18094080L)
            {
                this._panelButton.labelTypeButtonRun.Enabled = true;
                this._panelButton.comboBoxTypeButtonRun.Enabled = true;
            }
            else
            {
                this._panelButton.labelTypeButtonRun.Enabled = false;
                this._panelButton.comboBoxTypeButtonRun.Enabled = false;
            }
        }
        #endregion
    }
}
