/*
 * Edits one controller's settings in a form with a list of setting groups on the left and one
 * docked user control per group on the right. On load it reads the fuel types marked for use, then
 * LoadData calls a set of Load* methods chosen by controller type. Each Load* method builds its
 * control once and registers it through AddListGroupControl, which keeps list items and
 * _listControls at matching indexes. A change of work mode adds or removes some groups while the
 * form is open. Save runs the Valid* checks and stops at the first failure; Get* methods then copy
 * values back into the record objects the caller supplied, rewrite user, car and organisation
 * links in the database, and set DialogResult.OK.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Collections.Generic;
using SolroNor;
using SolroNor.Data;
using SolroNor.Utils;
using BLToolkit.Data.Linq;
using System.ComponentModel;
using System.Collections;

namespace SolroNor.Source.Utils2.Forms
{
    //настройки контроллера
    public partial class FormConfigController_v2 : Form
    {
        /// <summary>
        /// Controller record supplied by the caller. Its firmware strings decide which tabs and
        /// combo items exist, and its Id selects the user, car and organisation links. GetGeneral,
        /// GetLevelMeters and GetModem write edited values back into this object.
        /// </summary>
        private DbController _controller;
        /// <summary>
        /// Record with the mechanical dispenser settings. Most Load* methods take their starting
        /// values from it, and the matching Get* methods overwrite those fields in place. For
        /// controller type 5 it also holds the fuel of address slot 1. On newer firmware its
        /// CountDispenser sets how many type 2 dispenser controls are in use.
        /// </summary>
        private DbTRK_mechanical _trk_mech;
        /// <summary>
        /// Modem record. LoadModem reads it whenever the modem group is built, which happens for
        /// admins of every controller type, and GetModem rewrites its fields on save.
        /// </summary>
        private FendevikDbModem _modem;
        /// <summary>
        /// Controller info record. ControllerType picks the branch in LoadData and changes how
        /// LoadFilling and LoadGeneral set up their controls. HasModem, MaxUsers and MaxOrgs feed
        /// the modem group and the count checks at save.
        /// </summary>
        private FendevikDbControllerInfo _info;
        /// <summary>
        /// Receipt printer record. LoadPrintCheck reads it, GetDataPanelPrinter writes it, and the
        /// flow sensor handler may reset its Type at once when the user agrees to its warning.
        /// </summary>
        private FendevikDbPrinter _printer;
        /// <summary>
        /// Database context supplied by the caller. It gives the fuel types and controller groups
        /// during load and takes the link deletes and inserts in GetUsers, GetCars and GetOrgs. The
        /// user, car and organisation loaders open their own context instead.
        /// </summary>
        private FendevikDB _db;
        /// <summary>
        /// When false, most Load* methods build nothing. A non-admin still gets the groups built
        /// without this check, such as general, users, cars, organisations and the type 4 and type
        /// 5 device tabs.
        /// </summary>
        private bool _currentUserAdmin;
        /// <summary>
        /// Index into _listControls of the control now shown. It starts at 0, so the first
        /// selection hides control 0 (already hidden by AddListGroupControl) and then shows the
        /// chosen one.
        /// </summary>
        private int _indexCurrentPanel;

        /// <summary>
        ///     Контрол главных настроек контроллера
        /// </summary>
        private ControlControllerGeneral _control_general;

        /// <summary>
        ///     Контрол кнопок старт/стоп
        /// </summary>
        private ControlControllerButton _control_button;

        /// <summary>
        ///     Контрол пользователей
        /// </summary>
        private ControlControllerUsers _control_user;

        /// <summary>
        ///     Контрол клапанов
        /// </summary>
        private ControlControllerValve _control_valve;

        /// <summary>
        ///     Контрол ТС
        /// </summary>
        private ControlControllerCars _control_car;

        /// <summary>
        ///     Контрол настроек заправки
        /// </summary>
        private ControlControllerFilling _control_filling;

        /// <summary>
        ///     Контрол и расходомерами
        /// </summary>
        private ControlControllerFlowRate _control_flowrate;

        /// <summary>
        ///     Контрол уровнемеров
        /// </summary>
        private ControlControllerLevelMeters _control_levelmeters;

        /// <summary>
        ///     Контрол метрологии
        /// </summary>
        private ControlControllerMetrology _control_metrology;

        /// <summary>
        ///     Контрол модема
        /// </summary>
        private ControlControllerModem _control_modem;

        /// <summary>
        ///     Контрол активных организаций
        /// </summary>
        private ControlControllerOrganization _control_org;

        /// <summary>
        ///     Контрол насоса
        /// </summary>
        private ControlControllerPump _control_pump;

        /// <summary>
        ///     Контрол Свой-Клуб
        /// </summary>
        private ControlControllerSvoyClub _control_svoyclub;

        /// <summary>
        ///     Контрол открытия
        /// </summary>
        private ControlControllerOpening _control_opening;

        /// <summary>
        ///     Контрол принтера
        /// </summary>
        private ControlControllerPrintCheck _control_printcheck;

        /// <summary>
        ///     Контрол ТРК гильбарко
        /// </summary>
        private ControlControllerMetrology2 _control_metrology2;

        /// <summary>
        ///     Контрол для Smart RS485 до 4 ТРК
        /// </summary>
        private ControlTabSmart _tab_smart;

        /// <summary>
        /// Settings rows, one per dispenser. The device tabs map dispenser control i to row i, both
        /// when they fill their controls and when the Get* methods write values back.
        /// </summary>
        private List<FendevikDbSmartTRK> _trk_smart = new List<FendevikDbSmartTRK>();

        /// <summary>
        ///     Массив контролов объявленной панели выбора контролов
        /// </summary>
        private List<UserControl> _listControls = new List<UserControl>();

        /// <summary>
        ///     Массив ID организаций с контроллера
        /// </summary>
        private long[] _OrgsIds;

        /// <summary>
        ///     Список организаций
        /// </summary>
        private BindingList<ListOrganizations> _listOrgs = new BindingList<ListOrganizations>();

        /// <summary>
        ///     Список пользователей
        /// </summary>
        private BindingList<ListUsers> _listUser = new BindingList<ListUsers>();

        /// <summary>
        ///     Список машин
        /// </summary>
        private BindingList<ListCars> _listCars = new BindingList<ListCars>();

        /// <summary>
        ///     Список всех уровнемеров
        /// </summary>
        public List<DbLevelMeters> LevelMetesrList = new List<DbLevelMeters>();

        /// <summary>
        ///     Список всех уровнемеров
        /// </summary>
        public List<FendevikDbLevelMeterParams> LevelMetersParamList = new List<FendevikDbLevelMeterParams>();

        /// <summary>
        ///     Список всех видов топлива
        /// </summary>
        private List<DbFuelsType> _fuels = new List<DbFuelsType>();

        /// <summary>
        ///     Список всех резервуаров
        /// </summary>
        private List<DbTanks> _list_tanks = new List<DbTanks>();

        /// <summary>
        /// Groups read in LoadGeneral. The group combo shows a not-selected entry at index 0 and
        /// then these groups in the same order, so combo index n stands for _list_group[n - 1].
        /// GetGeneral relies on that offset.
        /// </summary>
        private List<FendevikDbGroups> _list_group = new List<FendevikDbGroups>();

        /// <summary>
        /// These two values are parsed by ValidFillings through its out arguments and stored by
        /// GetFillings. They are set only during validation, so GetFillings must run after
        /// ValidFillings in the same save, as btnSaveEventClick arranges.
        /// </summary>
        private double cbFillingLow;
        private double cbFillingFull;

        /// <summary>
        /// Конструктор окна
        /// </summary>
        public FormConfigController_v2()
        {
            // The caller must set DB, FendevikController, FendevikInfo, FendevikTRKMechanical and
            // FendevikTRKSmart before the form loads. FendevikModem and PrinterCheck are needed for
            // the modem and printer tabs. FendevikTRKSmart needs at least one row, since the mode,
            // RFID and start-button settings live in row 0.
            InitializeComponent();
        }

        #region Местные переменные

        /// <summary>
        ///     Данные об администраторе 
        /// </summary>
        public bool CurrentUserAdmin
        {
            get { return _currentUserAdmin; }
            // The loaders read this flag, including the ones the work mode handler calls after
            // load. It should therefore be set before the form loads.
            set { _currentUserAdmin = value; }
        }

        /// <summary>
        /// Класс базы данных
        /// </summary>
        public FendevikDB DB
        {
            get { return _db; }
            // Used for the fuel and group queries during load and for the link rewrites in
            // GetUsers, GetCars and GetOrgs.
            set { _db = value; }
        }

        /// <summary>
        /// Настроки принтера
        /// </summary>
        public FendevikDbPrinter PrinterCheck
        {
            get { return _printer; }
            // Read when the print check group is built and written back by GetDataPanelPrinter on
            // save.
            set { _printer = value; }
        }

        /// <summary>
        /// Данные о контроллере
        /// </summary>
        public DbController FendevikController
        {
            get { return _controller; }
            set { _controller = value; }
        }

        /// <summary>
        /// Данные о Колонке
        /// </summary>
        public DbTRK_mechanical FendevikTRKMechanical
        {
            get { return _trk_mech; }
            set { _trk_mech = value; }
        }

        /// <summary>
        /// Данные о Колонке
        /// </summary>
        public List<FendevikDbSmartTRK> FendevikTRKSmart
        {
            get { return _trk_smart; }
            // Replaces the list created with the field. The Get* methods write into the rows of
            // whichever list is set here, and the device tabs index it by dispenser number.
            set { _trk_smart = value; }
        }

        /// <summary>
        /// Данные о модеме
        /// </summary>
        public FendevikDbModem FendevikModem
        {
            get { return _modem; }
            set { _modem = value; }
        }

        /// <summary>
        /// Данные о контроллере
        /// </summary>
        public FendevikDbControllerInfo FendevikInfo
        {
            get { return _info; }
            set { _info = value; }
        }
        #endregion

        #region Инициализация данных на форме

        /// <summary>
        ///     Событие инициализации данных
        /// </summary>
        private void FormConfigController_v2EventLoad(object sender, EventArgs e)
        {
            // Keeps only fuel types flagged for use, ordered by Id. Every fuel combo in the form
            // lists them in this order, so combo index k maps back to _fuels[k].Id when saving.
            // Example: ids 3, 5 and 9 fill a combo with three items, and index 2 saves as 9.
            _fuels = _db.FuelsType.Where(c => c.UseInApp == true).OrderBy(c => c.Id).ToList();
            // Must follow the fuel query, because every fuel combo built during load is filled
            // from _fuels.
            LoadData();
        }

        /// <summary>
        ///     Загрузка основных данных
        /// </summary>
        private void LoadData()
        {
            // BS firmware string. It goes into the title, and controller type 0 also compares it
            // with a fixed string to decide whether to build the metrology and print check groups.
            var version = _controller.FirmwareVersionBSString;
            // Controller types 0 to 5 each build a fixed set of groups. Any other value builds
            // none, so the group list stays empty and the title keeps its designer text.
            switch (_info.ControllerType)
            {
                case 0: //модель электромеханика
                    // Appends the localised model name, a dash and the BS version to the title set
                    // in the designer.
                    Text = Text + FormMain._loc.GetString("_ElectroMechDispencer") + " - " + version;
                    // LoadGeneral comes first in every branch. Setting its work mode selection
                    // raises ComboBoxModeWork_SelectedIndexChanged, which builds the start button,
                    // users, cars and organisations groups, or the settings group of the special
                    // mode, before the device tabs. The type 2 tab later reads the work mode combo
                    // that LoadGeneral creates.
                    LoadGeneral();
                    LoadPump(); //Настройки насоса
                    LoadValve(); //Настройки клапанов
                    LoadOpening(); //Настройки внешних входов
                    LoadFlowRate(); //Настройки расходомера
                    // When the BS string equals this fixed value, the metrology group is not
                    // built. The print check group below is skipped by the same test.
                    if (_controller.FirmwareVersionBSString != "BS-02 GOST") LoadMetrology(); //Настройки метрологических параметров
                    // LoadFilling runs after the mode handler has already fired, so the handler
                    // found no filling control to disable at that point. LoadFilling copies the
                    // fuel from the special mode's group itself when that group exists.
                    LoadFilling(); //настройки доз и времени заправок
                    LoadLevelMeters(); //Настойки уровнемеров
                    LoadModem(); //Настройки модема
                    if (_controller.FirmwareVersionBSString != "BS-02 GOST") LoadPrintCheck(); //настройки печати чеков            
                    break;
                case 1: //модель сенсорного следящего дозатора
                    Text = Text + FormMain._loc.GetString("_LivenkaDispencer") + " - " + version;

                    LoadGeneral();
                    // The type 1 device tab needs admin rights. Without them no device tab is
                    // built for this type.
                    LoadSmart();
                    LoadFilling(); //настройки доз и времени заправок               
                    LoadLevelMeters(); //Настойки уровнемеров
                    LoadModem(); //Настройки модема
                    LoadOpening(); //Настройки внешних входов
                    break;
                case 2:
                    Text = Text + FormMain._loc.GetString("_RS485Dispencer") + " - " + version;
                    LoadGeneral();
                    // Fills its fuel combos according to the work mode LoadGeneral has just
                    // selected, so it has to come after LoadGeneral.
                    LoadSmart485();
                    LoadFilling(); //настройки доз и времени заправок
                    LoadLevelMeters(); //Настойки уровнемеров
                    LoadModem(); //Настройки модема
                    LoadOpening(); //Настройки внешних входов
                    break;
                case 3:
                    Text = Text + FormMain._loc.GetString("_GilbarcoDispencer") + " - " + version;
                    LoadGeneral();
                    LoadSmartGilbarco();
                    // Type 3 uses the second metrology group, which shows only the summator.
                    LoadMetrology2(); //Настройки метрологических параметров
                    LoadFilling(); //настройки доз и времени заправок      
                    LoadLevelMeters(); //Настойки уровнемеров
                    LoadModem(); //Настройки модема
                    LoadOpening(); //Настройки внешних входов
                    break;
                case 4:
                    Text = Text + FormMain._loc.GetString("_TokheimDispencer") + " - " + version;
                    LoadGeneral();
                    // The type 4 device tab is built for every user, not only admins.
                    LoadSmartTokheim();
                    LoadFilling(); //настройки доз и времени заправок               
                    LoadLevelMeters(); //Настойки уровнемеров
                    LoadModem(); //Настройки модема
                    LoadOpening(); //Настройки внешних входов
                    break;
                case 5:
                    // The model name here is a fixed string rather than a localised one.
                    Text = Text + "Smart GO" + " - " + version;

                    LoadGeneral();
                    // Like type 4, the type 5 device tab is built without an admin check.
                    LoadSmartGO();
                    LoadFilling(); //настройки доз и времени заправок
                    LoadLevelMeters(); //Настойки уровнемеров
                    LoadModem(); //Настройки модема
                    LoadOpening(); //Настройки внешних входов
                    break;
            }

            // Selecting index 0 raises listBoxGroup_SelectedIndexChanged, which shows the first
            // registered control. For types 0 to 5 that is the general group, because LoadGeneral
            // registers it before anything else.
            listBoxGroup.SelectedIndex = (listBoxGroup.Items.Count > 0) ? 0 : -1;
        }

        #endregion

        /// <summary>
        ///     Настройки клапанов
        /// </summary>
        #region Настройки клапанов

        private void LoadValve()
        {
            // Built once and only for admins. Item 0 and item 1 are added in that order, so a
            // stored value of 0 or 1 is used directly as the combo index. Any other value leaves
            // the combo empty, and ValidValve then blocks the save until a choice is made.
            if (_currentUserAdmin && _control_valve == null)
            {
                _control_valve = new ControlControllerValve();
                AddListGroupControl(FormMain._loc.GetString("SC_valve"), _control_valve);
                //Настройки клапанов
                _control_valve.cbValveGate.Items.Add(FormMain._loc.GetString("SC_valve_notconnection"));
                _control_valve.cbValveGate.Items.Add(FormMain._loc.GetString("SC_valve_connection"));
                _control_valve.cbValveDecrease.Items.Add(FormMain._loc.GetString("SC_valve_notconnection"));
                _control_valve.cbValveDecrease.Items.Add(FormMain._loc.GetString("SC_valve_connection"));
                // Example: a ValveGateControl of 1 selects the second item, while 7 or -1 selects
                // nothing.
                _control_valve.cbValveGate.SelectedIndex = ((_trk_mech.ValveGateControl < 0) || (_trk_mech.ValveGateControl >= _control_valve.cbValveGate.Items.Count)) ? -1 : (int)_trk_mech.ValveGateControl;
                _control_valve.cbValveDecrease.SelectedIndex = ((_trk_mech.ValveDecreaseControl < 0) || (_trk_mech.ValveDecreaseControl >= _control_valve.cbValveDecrease.Items.Count)) ? -1 : (int)_trk_mech.ValveDecreaseControl;
            }
        }

        #endregion

        #region Настройка печати чеков

        private void LoadPrintCheck()
        {
            // Needs admin rights, firmware 3.3.0 or later, and no existing group. The Version
            // constructor throws when the firmware string is not in version form.
            if (_currentUserAdmin && new Version(_controller.FirmwareVersionString) >= new Version("3.3.0") && _control_printcheck == null)
            {
                _control_printcheck = new ControlControllerPrintCheck();
                AddListGroupControl(FormMain._loc.GetString("SC_printcheck"), _control_printcheck);
                // The handler stops the printer type and the flow sensor type from being set to
                // the pair it warns about.
                _control_printcheck.PrinterCheckTypeEvent += _control_printcheck_PrinterCheckTypeEvent;
                // Any exception here stops filling at that line and is ignored. Fields set before
                // it keep their values, and the rest keep the control's defaults.
                try
                {
                    _control_printcheck.textBoxHeader1.Text = _printer.Header1;
                    _control_printcheck.textBoxHeader2.Text = _printer.Header2;
                    _control_printcheck.textBoxFooter.Text = _printer.Footer;
                    // Type is used directly as the combo index, so a value with no matching item
                    // throws and ends in the catch.
                    _control_printcheck.comboBoxType.SelectedIndex = (int)_printer.Type;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Raised when the printer type changes. It checks the flow sensor group only if that group
        /// exists, and asks the user when a non-zero printer type meets the type 5 flow sensor.
        /// </summary>
        private void _control_printcheck_PrinterCheckTypeEvent(int index)
        {
            if (_control_flowrate != null)
            {
                var TypeSensor5 = FormMain._loc.GetString("SC_flowrate_type5");
                // Compares item text rather than index, because the type 5 item exists only on
                // some firmware and its position in the list can change.
                if (index != 0 && _control_flowrate.cbFlowSensorType.SelectedItem.ToString() == TypeSensor5)
                {
                    // Yes moves the flow sensor to the second item, the single impulse channel. No
                    // puts the printer type back to index 0.
                    if (MessageBox.Show(FormMain._loc.GetString("MessagePrinterCheck"), FormMain._loc.GetString("Warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                        _control_flowrate.cbFlowSensorType.SelectedIndex = 1;
                    else
                        _control_printcheck.comboBoxType.SelectedIndex = 0;
                }
            }
        }

        #endregion

        #region Настройки модели Tokheim

        /// <summary>
        ///     Загрузка параметров ТРК SMART
        /// </summary>
        private void LoadSmartTokheim()
        {
            // Builds the type 4 device tab once. It holds one dispenser control, which shows the
            // type, subtype, two sleeve addresses and two fuels from row 0 of _trk_smart.
            if (_tab_smart == null)
            {
                _tab_smart = new ControlTabSmart();

                // Creates a single dispenser control. CountDispenser below is set to 1 to match,
                // and the check and save methods loop over these controls or that count.
                for (int i = 0; i < 1; i++)
                    _tab_smart.smartTokheimControl.Add(new ControlControllerTokheim());

                _tab_smart.Device = ControlTabSmart.ControlDevice.Tokheim;
                _tab_smart.CountDispenser = 1;
                AddListGroupControl(FormMain._loc.GetString("SC_parametr_trk"), _tab_smart);

                //Данные для формы
                for (int i = 0; i < 1; i++)
                {
                    // Type is used as the combo index. An index the combo cannot take is ignored
                    // by the empty catch and leaves the combo unselected.
                    try
                    {
                        _tab_smart.smartTokheimControl[i].cbTypeTPK.SelectedIndex = (int)_trk_smart[i].Type;
                    }
                    catch
                    {
                    }

                    // Stored subtype 1 shows as index 1 and subtype 2 as index 0. Other values
                    // leave the combo empty, which the save check rejects. GetSmartTokheim
                    // reverses the mapping.
                    if (_trk_smart[i].SubType == 1)
                        _tab_smart.smartTokheimControl[i].cbSubTypeTRK.SelectedIndex = 1;
                    else if (_trk_smart[i].SubType == 2)
                        _tab_smart.smartTokheimControl[i].cbSubTypeTRK.SelectedIndex = 0;

                    // The two sleeve addresses go into the numeric boxes as stored. The save check
                    // later requires each to be between 1 and 255 and the two to differ.
                    _tab_smart.smartTokheimControl[i].numericUpDownAddressSleeve1.Value = _trk_smart[i].Address;
                    _tab_smart.smartTokheimControl[i].numericUpDownAddressSleeve2.Value = _trk_smart[i].Address2;

                    // Both fuel combos list _fuels in order, so combo index k stands for
                    // _fuels[k].
                    foreach (DbFuelsType type in _fuels)
                    {
                        _tab_smart.smartTokheimControl[i].cbFuelType1.Items.Add(type.LongName + " [" + type.ShortName + "]");
                        _tab_smart.smartTokheimControl[i].cbFuelType2.Items.Add(type.LongName + " [" + type.ShortName + "]");
                    }
                    // Finds the position of the stored fuel id in _fuels. If no id matches, cnd
                    // stays 0 and the first fuel is selected. Example: ids 3, 5 and 9 with
                    // FuelType1 9 give index 2.
                    int cnd = 0;
                    for (int k = 0; k < _fuels.Count(); k++)
                    {
                        if (_fuels[k].Id == _trk_smart[i].FuelType1)
                        {
                            cnd = k;
                            break;
                        }
                    }

                    _tab_smart.smartTokheimControl[i].cbFuelType1.SelectedIndex = cnd;
                    // Reset before the second search so that a missing id falls back to the first
                    // fuel again and does not keep the previous match.
                    cnd = 0;

                    for (int k = 0; k < _fuels.Count(); k++)
                    {
                        if (_fuels[k].Id == _trk_smart[i].FuelType2)
                        {
                            cnd = k;
                            break;
                        }
                    }
                    _tab_smart.smartTokheimControl[i].cbFuelType2.SelectedIndex = cnd;
                }
            }
        }

        #endregion

        #region Настройки модели Smart GO

        /// <summary>
        ///     Загрузка параметров ТРК SMART
        /// </summary>
        private void LoadSmartGO()
        {
            // Builds the type 5 device tab once, without an admin check. Stored addresses are used
            // directly as combo indexes, and GetSmartGO writes the indexes back. Index 0 therefore
            // round-trips as address 0, which the save check treats as an unused slot.
            if (_tab_smart == null)
            {
                _tab_smart = new ControlTabSmart();

                for (int i = 0; i < 1; i++)
                    _tab_smart.smartGOControl.Add(new ControlControllerSmartGO());

                _tab_smart.Device = ControlTabSmart.ControlDevice.SmartGO;
                _tab_smart.CountDispenser = 1;
                _tab_smart.VisibleFalse();
                AddListGroupControl(FormMain._loc.GetString("SC_parametr_trk"), _tab_smart);

                //Данные для формы
                for (int i = 0; i < 1; i++)
                {
                    // Each of the eight stored addresses is used unchanged as the index of its
                    // combo.
                    _tab_smart.smartGOControl[i].comboBoxAddress1.SelectedIndex = (int)_trk_smart[i].Address;
                    _tab_smart.smartGOControl[i].comboBoxAddress2.SelectedIndex = (int)_trk_smart[i].Address2;
                    _tab_smart.smartGOControl[i].comboBoxAddress3.SelectedIndex = (int)_trk_smart[i].Address3;
                    _tab_smart.smartGOControl[i].comboBoxAddress4.SelectedIndex = (int)_trk_smart[i].Address4;
                    _tab_smart.smartGOControl[i].comboBoxAddress5.SelectedIndex = (int)_trk_smart[i].Address5;
                    _tab_smart.smartGOControl[i].comboBoxAddress6.SelectedIndex = (int)_trk_smart[i].Address6;
                    _tab_smart.smartGOControl[i].comboBoxAddress7.SelectedIndex = (int)_trk_smart[i].Address7;
                    _tab_smart.smartGOControl[i].comboBoxAddress8.SelectedIndex = (int)_trk_smart[i].Address8;

                    // All eight fuel combos list _fuels in the same order, so the same index means
                    // the same fuel in every slot.
                    foreach (DbFuelsType type in _fuels)
                    {
                        _tab_smart.smartGOControl[i].comboBoxFuel1.Items.Add(type.LongName + " [" + type.ShortName + "]");
                        _tab_smart.smartGOControl[i].comboBoxFuel2.Items.Add(type.LongName + " [" + type.ShortName + "]");
                        _tab_smart.smartGOControl[i].comboBoxFuel3.Items.Add(type.LongName + " [" + type.ShortName + "]");
                        _tab_smart.smartGOControl[i].comboBoxFuel4.Items.Add(type.LongName + " [" + type.ShortName + "]");
                        _tab_smart.smartGOControl[i].comboBoxFuel5.Items.Add(type.LongName + " [" + type.ShortName + "]");
                        _tab_smart.smartGOControl[i].comboBoxFuel6.Items.Add(type.LongName + " [" + type.ShortName + "]");
                        _tab_smart.smartGOControl[i].comboBoxFuel7.Items.Add(type.LongName + " [" + type.ShortName + "]");
                        _tab_smart.smartGOControl[i].comboBoxFuel8.Items.Add(type.LongName + " [" + type.ShortName + "]");
                    }

                    // Slot 1 is matched against the mechanical record's FuelType, not the row's
                    // FuelType1. GetSmartGO writes slot 1 back to that same field, so the value
                    // round-trips through _trk_mech.
                    int cnd = 0;
                    for (int k = 0; k < _fuels.Count(); k++)
                    {
                        if (_fuels[k].Id == _trk_mech.FuelType)
                        {
                            cnd = k;
                            break;
                        }
                    }
                    _tab_smart.smartGOControl[i].comboBoxFuel1.SelectedIndex = cnd;
                    cnd = 0;
                    // Slots 2 to 8 use FuelType2 to FuelType8 of the row. Each falls back to the
                    // first fuel when its id is not found.
                    for (int k = 0; k < _fuels.Count(); k++)
                    {
                        if (_fuels[k].Id == _trk_smart[i].FuelType2)
                        {
                            cnd = k;
                            break;
                        }
                    }
                    _tab_smart.smartGOControl[i].comboBoxFuel2.SelectedIndex = cnd;
                    cnd = 0;

                    for (int k = 0; k < _fuels.Count(); k++)
                    {
                        if (_fuels[k].Id == _trk_smart[i].FuelType3)
                        {
                            cnd = k;
                            break;
                        }
                    }
                    _tab_smart.smartGOControl[i].comboBoxFuel3.SelectedIndex = cnd;
                    cnd = 0;

                    for (int k = 0; k < _fuels.Count(); k++)
                    {
                        if (_fuels[k].Id == _trk_smart[i].FuelType4)
                        {
                            cnd = k;
                            break;
                        }
                    }
                    _tab_smart.smartGOControl[i].comboBoxFuel4.SelectedIndex = cnd;
                    cnd = 0;

                    for (int k = 0; k < _fuels.Count(); k++)
                    {
                        if (_fuels[k].Id == _trk_smart[i].FuelType5)
                        {
                            cnd = k;
                            break;
                        }
                    }
                    _tab_smart.smartGOControl[i].comboBoxFuel5.SelectedIndex = cnd;
                    cnd = 0;

                    for (int k = 0; k < _fuels.Count(); k++)
                    {
                        if (_fuels[k].Id == _trk_smart[i].FuelType6)
                        {
                            cnd = k;
                            break;
                        }
                    }
                    _tab_smart.smartGOControl[i].comboBoxFuel6.SelectedIndex = cnd;
                    cnd = 0;

                    for (int k = 0; k < _fuels.Count(); k++)
                    {
                        if (_fuels[k].Id == _trk_smart[i].FuelType7)
                        {
                            cnd = k;
                            break;
                        }
                    }
                    _tab_smart.smartGOControl[i].comboBoxFuel7.SelectedIndex = cnd;
                    cnd = 0;

                    for (int k = 0; k < _fuels.Count(); k++)
                    {
                        if (_fuels[k].Id == _trk_smart[i].FuelType8)
                        {
                            cnd = k;
                            break;
                        }
                    }
                    _tab_smart.smartGOControl[i].comboBoxFuel8.SelectedIndex = cnd;
                }
            }
        }

        #endregion

        #region Настройки модели Gilbarco

        /// <summary>
        ///     Загрузка параметров ТРК Gilbarco
        /// </summary>
        private void LoadSmartGilbarco()
        {
            // Builds the type 3 device tab once, for admins only. It holds one dispenser control,
            // and the loop body runs once, so the tab is registered a single time.
            if (_currentUserAdmin && _tab_smart == null)
            {
                _tab_smart = new ControlTabSmart();
                _tab_smart.Device = ControlTabSmart.ControlDevice.Gilbarco;

                for (int i = 0; i < 1; i++)
                    _tab_smart.smartGilbarcoControl.Add(new ControlControllerSmartGilbarco());

                _tab_smart.CountDispenser = 1;

                for (int i = 0; i < 1; i++)
                {
                    AddListGroupControl(FormMain._loc.GetString("SC_parametr_trk"), _tab_smart);

                    //Данные для формы
                    try
                    {
                        // Type is used as the combo index. A failed assignment is ignored and
                        // leaves the combo unselected.
                        _tab_smart.smartGilbarcoControl[i].cbTypeTPK.SelectedIndex = (int)_trk_smart[i].Type;
                    }
                    catch
                    {
                    }

                    // SubType is used directly as the combo index. GetSmartGilbarco writes the
                    // index back, so stored value and position correspond one to one.
                    _tab_smart.smartGilbarcoControl[i].cbSubTypeTRK.SelectedIndex = (int)_trk_smart[i].SubType;
                    // The speed label is fixed text and is not read from the row's Speed.
                    _tab_smart.smartGilbarcoControl[i].labelSpeed.Text = "5787 " + FormMain._loc.GetString("_bod");
                    _tab_smart.smartGilbarcoControl[i].numericUpDownParties1.Value = _trk_smart[i].Address;
                    _tab_smart.smartGilbarcoControl[i].numericUpDownParties2.Value = _trk_smart[i].Address2;
                    // InterfaceTrk keeps the party count in bit 0 and the fuel count in bits 1 to
                    // 3. Example: 9 (binary 1001) gives (9 >> 1) & 7 = 4 fuels. Counts outside 1
                    // to 6 are shown as 1.
                    var dozeType = (int)(_trk_smart[i].InterfaceTrk >> 1 & 0x07);
                    _tab_smart.smartGilbarcoControl[i].numericUpDownCountTypeFuels.Value = (dozeType >= 1 && dozeType <= 6) ? dozeType : 1;
                    // Bit 0 set selects the second parties item. GetSmartGilbarco stores parties
                    // index + fuel count * 2, which this decoding reverses: index 1 with 4 fuels
                    // is 1 + 8 = 9.
                    _tab_smart.smartGilbarcoControl[i].comboBoxParties.SelectedIndex = (_trk_smart[i].InterfaceTrk & 1) == 1 ? 1 : 0;

                    // The six fuel combos list _fuels in the same order. Each slot below selects
                    // the stored fuel, or the first fuel when its id is not found.
                    foreach (DbFuelsType type in _fuels)
                    {
                        _tab_smart.smartGilbarcoControl[i].cbFuelType1.Items.Add(type.LongName + " [" + type.ShortName + "]");
                        _tab_smart.smartGilbarcoControl[i].cbFuelType2.Items.Add(type.LongName + " [" + type.ShortName + "]");
                        _tab_smart.smartGilbarcoControl[i].cbFuelType3.Items.Add(type.LongName + " [" + type.ShortName + "]");
                        _tab_smart.smartGilbarcoControl[i].cbFuelType4.Items.Add(type.LongName + " [" + type.ShortName + "]");
                        _tab_smart.smartGilbarcoControl[i].cbFuelType5.Items.Add(type.LongName + " [" + type.ShortName + "]");
                        _tab_smart.smartGilbarcoControl[i].cbFuelType6.Items.Add(type.LongName + " [" + type.ShortName + "]");
                    }

                    int cnd = 0;
                    for (int k = 0; k < _fuels.Count(); k++)
                    {
                        if (_fuels[k].Id == _trk_smart[i].FuelType1)
                        {
                            cnd = k;
                            break;
                        }
                    }
                    _tab_smart.smartGilbarcoControl[i].cbFuelType1.SelectedIndex = cnd;
                    cnd = 0;
                    for (int k = 0; k < _fuels.Count(); k++)
                    {
                        if (_fuels[k].Id == _trk_smart[i].FuelType2)
                        {
                            cnd = k;
                            break;
                        }
                    }
                    _tab_smart.smartGilbarcoControl[i].cbFuelType2.SelectedIndex = cnd;
                    cnd = 0;

                    for (int k = 0; k < _fuels.Count(); k++)
                    {
                        if (_fuels[k].Id == _trk_smart[i].FuelType3)
                        {
                            cnd = k;
                            break;
                        }
                    }
                    _tab_smart.smartGilbarcoControl[i].cbFuelType3.SelectedIndex = cnd;
                    cnd = 0;

                    for (int k = 0; k < _fuels.Count(); k++)
                    {
                        if (_fuels[k].Id == _trk_smart[i].FuelType4)
                        {
                            cnd = k;
                            break;
                        }
                    }
                    _tab_smart.smartGilbarcoControl[i].cbFuelType4.SelectedIndex = cnd;
                    cnd = 0;

                    for (int k = 0; k < _fuels.Count(); k++)
                    {
                        if (_fuels[k].Id == _trk_smart[i].FuelType5)
                        {
                            cnd = k;
                            break;
                        }
                    }
                    _tab_smart.smartGilbarcoControl[i].cbFuelType5.SelectedIndex = cnd;
                    cnd = 0;

                    for (int k = 0; k < _fuels.Count(); k++)
                    {
                        if (_fuels[k].Id == _trk_smart[i].FuelType6)
                        {
                            cnd = k;
                            break;
                        }
                    }
                    _tab_smart.smartGilbarcoControl[i].cbFuelType6.SelectedIndex = cnd;
                }
            }
        }

        #endregion

        #region Настройки модели RS485
        /// <summary>
        ///     Заполним вкладки ТРК через цикл
        /// </summary>
        private void LoadSmart485()
        {
            // Builds the type 2 device tab once, for admins only, always with four dispenser
            // controls. On firmware 3.2.0 and later the number in use comes from
            // _trk_mech.CountDispenser, otherwise it is 1. The check and save methods loop only
            // over that count.
            if (_currentUserAdmin && _tab_smart == null)
            {
                _tab_smart = new ControlTabSmart();

                for (int i = 0; i < 4; i++)
                    _tab_smart.smart485Control.Add(new ControlControllerSmart485());

                _tab_smart.Device = ControlTabSmart.ControlDevice.Smart485;
                
                if (new Version(_controller.FirmwareVersionString) >= new Version("3.2.0"))
                    _tab_smart.CountDispenser = _trk_mech.CountDispenser;
                else
                    _tab_smart.CountDispenser = 1;

                AddListGroupControl(FormMain._loc.GetString("SC_parametr_trk"), _tab_smart);

                // Row i of _trk_smart fills control i. An exception not caught by the inner try
                // blocks ends the whole loop here, and later controls stay as created.
                try
                {
                    //Данные для формы
                    for (int i = 0; i < _trk_smart.Count; i++)
                    {
                        try
                        {
                            // SubType is the combo index, and GetSmart485 writes the index back.
                            _tab_smart.smart485Control[i].cbSubTypeTRK.SelectedIndex = (int)_trk_smart[i].SubType;
                        }
                        catch
                        {
                        }
                        // Addresses go in as text. The save check later parses them and requires 1
                        // to 15 in the first box and in every other enabled box.
                        _tab_smart.smart485Control[i].cbAddress1.Text = _trk_smart[i].Address.ToString();
                        _tab_smart.smart485Control[i].cbAddress2.Text = _trk_smart[i].Address2.ToString();
                        _tab_smart.smart485Control[i].cbAddress3.Text = _trk_smart[i].Address3.ToString();
                        _tab_smart.smart485Control[i].cbAddress4.Text = _trk_smart[i].Address4.ToString();
                        // Shows the row's stored speed followed by the localised baud unit.
                        _tab_smart.smart485Control[i].labelSpeed.Text = _trk_smart[i].Speed.ToString() + FormMain._loc.GetString("_bod");

                        foreach (DbFuelsType type in _fuels)
                        {
                            _tab_smart.smart485Control[i].cbFuelType1.Items.Add(type.LongName + " [" + type.ShortName + "]");
                            _tab_smart.smart485Control[i].cbFuelType2.Items.Add(type.LongName + " [" + type.ShortName + "]");
                            _tab_smart.smart485Control[i].cbFuelType3.Items.Add(type.LongName + " [" + type.ShortName + "]");
                            _tab_smart.smart485Control[i].cbFuelType4.Items.Add(type.LongName + " [" + type.ShortName + "]");
                        }

                        // Looks up the stored fuel id as in the other tabs, with a fallback to
                        // index 0. The try around each selection ignores a failed assignment.
                        int cnd = 0;
                        for (int k = 0; k < _fuels.Count(); k++)
                        {
                            if (_fuels[k].Id == _trk_smart[i].FuelType1)
                            {
                                cnd = k;
                                break;
                            }
                        }

                        try
                        {
                            _tab_smart.smart485Control[i].cbFuelType1.SelectedIndex = cnd;
                        }
                        catch
                        {
                        }

                        cnd = 0;
                        for (int k = 0; k < _fuels.Count(); k++)
                        {
                            if (_fuels[k].Id == _trk_smart[i].FuelType2)
                            {
                                cnd = k;
                                break;
                            }
                        }
                        try
                        {
                            _tab_smart.smart485Control[i].cbFuelType2.SelectedIndex = cnd;
                        }
                        catch
                        {
                        }

                        cnd = 0;
                        for (int k = 0; k < _fuels.Count(); k++)
                        {
                            if (_fuels[k].Id == _trk_smart[i].FuelType3)
                            {
                                cnd = k;
                                break;
                            }
                        }
                        try
                        {
                            _tab_smart.smart485Control[i].cbFuelType3.SelectedIndex = cnd;
                        }
                        catch
                        {
                        }

                        cnd = 0;
                        for (int k = 0; k < _fuels.Count(); k++)
                        {
                            if (_fuels[k].Id == _trk_smart[i].FuelType4)
                            {
                                cnd = k;
                                break;
                            }
                        }
                        try
                        {
                            _tab_smart.smart485Control[i].cbFuelType4.SelectedIndex = cnd;
                        }
                        catch
                        {
                        }

                        // Reads the work mode combo that LoadGeneral filled. When the selected
                        // item's text equals the fixed mode literal, all four fuel combos are
                        // disabled. The save check and GetSmart485 skip disabled combos, so the
                        // stored fuel types stay as loaded.
                        if (_control_general.comboBoxModeWork.SelectedItem.ToString() == "SvoyClub")
                        {
                            _tab_smart.smart485Control[i].cbFuelType1.Enabled = false;
                            _tab_smart.smart485Control[i].cbFuelType2.Enabled = false;
                            _tab_smart.smart485Control[i].cbFuelType3.Enabled = false;
                            _tab_smart.smart485Control[i].cbFuelType4.Enabled = false;
                            // When the special mode's group exists, all four combos copy its fuel
                            // index. Both lists follow _fuels order, so equal indexes mean the
                            // same fuel.
                            if (_control_svoyclub != null)
                            {
                                _tab_smart.smart485Control[i].cbFuelType1.SelectedIndex = _control_svoyclub.comboBoxFuelType.SelectedIndex;
                                _tab_smart.smart485Control[i].cbFuelType2.SelectedIndex = _control_svoyclub.comboBoxFuelType.SelectedIndex;
                                _tab_smart.smart485Control[i].cbFuelType3.SelectedIndex = _control_svoyclub.comboBoxFuelType.SelectedIndex;
                                _tab_smart.smart485Control[i].cbFuelType4.SelectedIndex = _control_svoyclub.comboBoxFuelType.SelectedIndex;
                            }
                        }
                        else
                        {
                            // Outside that mode, subtype index 0 enables the first fuel combo and
                            // any other subtype enables the first two.
                            if (_tab_smart.smart485Control[i].cbSubTypeTRK.SelectedIndex == 0)
                                _tab_smart.smart485Control[i].cbFuelType1.Enabled = true;
                            else
                            {
                                _tab_smart.smart485Control[i].cbFuelType1.Enabled = true;
                                _tab_smart.smart485Control[i].cbFuelType2.Enabled = true;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }
        #endregion

        #region Настройки модели Smart
        /// <summary>
        ///     Заполним вкладки ТРК через цикл
        /// </summary>
        private void LoadSmart()
        {
            // Builds the type 1 device tab once, for admins only, with one dispenser control. It
            // decodes the row's subtype, addresses and the packed InterfaceTrk bits into separate
            // controls. GetSmart packs them again on save.
            if (_currentUserAdmin && _tab_smart == null)
            {
                _tab_smart = new ControlTabSmart();
                for (int i = 0; i < 1; i++)
                    _tab_smart.smartControl.Add(new ControlControllerSmart());

                _tab_smart.Device = ControlTabSmart.ControlDevice.Smart;
                _tab_smart.CountDispenser = 1;
                AddListGroupControl(FormMain._loc.GetString("SC_parametr_trk"), _tab_smart);

                //Данные для формы
                for (int i = 0; i < 1; i++)
                {
                    try
                    {
                        _tab_smart.smartControl[i].cbTypeTPK.SelectedIndex = (int)_trk_smart[i].Type;
                    }
                    catch
                    {
                    }

                    // Maps stored subtype codes to combo positions: 1 to 0, 3 to 1, 0x10 to 2,
                    // 0x20 to 3, 0x30 to 4 and 0xFF to 5. Any other code leaves the combo as it
                    // was. GetSmart writes no SubType back.
                    switch (_trk_smart[i].SubType)
                    {
                        case 1:
                            _tab_smart.smartControl[i].cbSubTypeTRK.SelectedIndex = 0;
                            break;
                        case 3:
                            _tab_smart.smartControl[i].cbSubTypeTRK.SelectedIndex = 1;
                            break;
                        case 0x10:
                            _tab_smart.smartControl[i].cbSubTypeTRK.SelectedIndex = 2;
                            break;
                        case 0x20:
                            _tab_smart.smartControl[i].cbSubTypeTRK.SelectedIndex = 3;
                            break;
                        case 0x30:
                            _tab_smart.smartControl[i].cbSubTypeTRK.SelectedIndex = 4;
                            break;
                        case 0xFF:
                            _tab_smart.smartControl[i].cbSubTypeTRK.SelectedIndex = 5;
                            break;
                    }

                    // The byte cast keeps only the low eight bits, so a stored 300 shows as 44.
                    // GetSmart writes the box values back unchanged.
                    _tab_smart.smartControl[i].numericUpDownAddress1.Value = (byte)_trk_smart[i].Address;
                    _tab_smart.smartControl[i].numericUpDownAddress2.Value = (byte)_trk_smart[i].Address2;
                    _tab_smart.smartControl[i].numericUpDownAddress3.Value = (byte)_trk_smart[i].Address3;
                    _tab_smart.smartControl[i].numericUpDownAddress4.Value = (byte)_trk_smart[i].Address4;
                    _tab_smart.smartControl[i].numericUpDownAddress5.Value = (byte)_trk_smart[i].Address5;
                    _tab_smart.smartControl[i].numericUpDownAddress6.Value = (byte)_trk_smart[i].Address6;
                    _tab_smart.smartControl[i].numericUpDownAddress7.Value = (byte)_trk_smart[i].Address7;
                    _tab_smart.smartControl[i].numericUpDownAddress8.Value = (byte)_trk_smart[i].Address8;
                    // Bit 0 of InterfaceTrk is used directly as the parties index, either 0 or 1.
                    _tab_smart.smartControl[i].comboBoxParties.SelectedIndex = (int)(_trk_smart[i].InterfaceTrk & 1);

                    try
                    {
                        // Bits 1 to 3 hold the fuel count minus one. Example: InterfaceTrk 53
                        // (binary 110101) gives (53 >> 1) & 7 = 2, so 3 fuels. Bit 0 gives parties
                        // index 1, and bits 4 and 5 tick both boxes below.
                        _tab_smart.smartControl[i].numericUpDownCountTypeFuels.Value = (int)((((_trk_smart[i].InterfaceTrk >> 1) & 0x07)) + 1);
                    }
                    catch
                    {
                    }

                    try
                    {
                        // Bit 4 drives this checkbox. GetSmart puts it back with a shift by 4.
                        _tab_smart.smartControl[i].checkBoxGerkon.Checked = Convert.ToBoolean((_trk_smart[i].InterfaceTrk >> 4) & 1);
                    }
                    catch
                    {
                    }

                    try
                    {
                        // Bit 5 drives the start button checkbox. GetSmart puts it back with a
                        // shift by 5, so 53 is rebuilt as 1 + 4 + 16 + 32.
                        _tab_smart.smartControl[i].checkBoxButtonStart.Checked = Convert.ToBoolean((_trk_smart[i].InterfaceTrk >> 5) & 1);
                    }
                    catch
                    {
                    }

                    foreach (DbFuelsType type in _fuels)
                    {
                        _tab_smart.smartControl[i].cbFuelType1.Items.Add(type.LongName + " [" + type.ShortName + "]");
                        _tab_smart.smartControl[i].cbFuelType2.Items.Add(type.LongName + " [" + type.ShortName + "]");
                        _tab_smart.smartControl[i].cbFuelType3.Items.Add(type.LongName + " [" + type.ShortName + "]");
                        _tab_smart.smartControl[i].cbFuelType4.Items.Add(type.LongName + " [" + type.ShortName + "]");
                    }

                    // Same fuel lookup as the other tabs: the index of the stored id in _fuels, or
                    // 0 if it is not found.
                    int cnd = 0;
                    for (int k = 0; k < _fuels.Count(); k++)
                    {
                        if (_fuels[k].Id == _trk_smart[i].FuelType1)
                        {
                            cnd = k;
                            break;
                        }
                    }
                    _tab_smart.smartControl[i].cbFuelType1.SelectedIndex = cnd;
                    cnd = 0;

                    for (int k = 0; k < _fuels.Count(); k++)
                    {
                        if (_fuels[k].Id == _trk_smart[i].FuelType2)
                        {
                            cnd = k;
                            break;
                        }
                    }
                    _tab_smart.smartControl[i].cbFuelType2.SelectedIndex = cnd;
                    cnd = 0;

                    for (int k = 0; k < _fuels.Count(); k++)
                    {
                        if (_fuels[k].Id == _trk_smart[i].FuelType3)
                        {
                            cnd = k;
                            break;
                        }
                    }
                    _tab_smart.smartControl[i].cbFuelType3.SelectedIndex = cnd;
                    cnd = 0;

                    for (int k = 0; k < _fuels.Count(); k++)
                    {
                        if (_fuels[k].Id == _trk_smart[i].FuelType4)
                        {
                            cnd = k;
                            break;
                        }
                    }
                    _tab_smart.smartControl[i].cbFuelType4.SelectedIndex = cnd;
                }
            }
        }
        #endregion

        #region Кнопки старт/стоп

        /// <summary>
        /// Built for admins only, and only when the work mode handler asks for it. The setting
        /// lives in row 0 of _trk_smart. Stored 0 means the box is unticked; 1 and 17 select the
        /// with-dose item; any other non-zero value selects the second item.
        /// </summary>
        private void LoadButton()
        {
            if (_currentUserAdmin && _control_button == null)
            {
                _control_button = new ControlControllerButton();
                AddListGroupControl(FormMain._loc.GetString("SC_button_start_stop"), _control_button);
                _control_button.comboBoxTypeButtonRun.Items.Add(FormMain._loc.GetString("SC_button_with_dose"));
                _control_button.comboBoxTypeButtonRun.Items.Add(FormMain._loc.GetString("SC_button_without_dose"));
                // Any non-zero code ticks the enable box. GetButton writes 0 when the box is
                // cleared.
                _control_button.checkBox1.Checked = _trk_smart[0].RunFromStartButton != 0;
                if ((_trk_smart[0].RunFromStartButton == 1) || (_trk_smart[0].RunFromStartButton == 17))
                    _control_button.comboBoxTypeButtonRun.SelectedIndex = 0;
                else
                    _control_button.comboBoxTypeButtonRun.SelectedIndex = 1;
                // Only 17 ticks the level meter box. GetButton writes 17 back only when this box
                // is ticked and the with-dose item is selected, and writes 1 otherwise for that
                // item or 2 for the second.
                _control_button.checkBoxViewLevelMeter.Checked = _trk_smart[0].RunFromStartButton == 17;
            }
        }

        #endregion

        #region Настройки метрологии

        /// <summary>
        /// Built once for admins. The mechanical record keeps the adjusting factor as an integer
        /// scaled by 10000 and the summator in hundredths; the text boxes show them as decimals.
        /// </summary>
        private void LoadMetrology()
        {
            if (_currentUserAdmin && _control_metrology == null)
            {
                _control_metrology = new ControlControllerMetrology();
                AddListGroupControl(FormMain._loc.GetString("SC_metrologia"), _control_metrology);
                _control_metrology.cbImpulseOnLitr.Text = _trk_mech.ImpulseCount.ToString();
                // Four decimal places in the current culture. Example: 10250 / 10000.0 shows as
                // 1.0250, or 1,0250 with a comma culture. GetMetrology turns a comma back into a
                // dot before parsing.
                string factorString = string.Format("{0:0.0000}", _trk_mech.AdjustingFactor / 10000.0);
                _control_metrology.cbAdjustingFactor.Text = factorString;
                _control_metrology.textBoxCountChangeK.Text = _trk_mech.CountChangeK.ToString();
                // Example: a summator of 123456 shows as 1234.56. GetMetrology does not write the
                // summator back.
                _control_metrology.textBoxSummator.Text = ((float)_trk_mech.Summator / 100).ToString();
            }
        }

        #endregion

        #region Настройки метрологии

        /// <summary>
        /// Shows only the summator, in the same hundredths as LoadMetrology. btnSaveEventClick
        /// calls no Get method for this group.
        /// </summary>
        private void LoadMetrology2()
        {
            if (_currentUserAdmin && _control_metrology2 == null)
            {
                _control_metrology2 = new ControlControllerMetrology2();
                AddListGroupControl(FormMain._loc.GetString("SC_metrologia"), _control_metrology2);
                _control_metrology2.textBoxSummator.Text = ((float)_trk_mech.Summator / 100).ToString();
            }
        }

        #endregion

        #region Основные настройки контроллера

        /// <summary>
        /// Built once for every user, because the work mode and RFID settings in it are needed by
        /// the other groups and by GetGeneral. Admin rights only change which fields are editable.
        /// </summary>
        private void LoadGeneral()
        {
            if (_control_general == null)
            {
                _control_general = new ControlControllerGeneral(_controller);
                AddListGroupControl(FormMain._loc.GetString("SC_general"), _control_general);

                // добавляем типы считывателей и режимы работы
                _control_general.comboBoxRfid.Items.Add(FormMain._loc.GetString("SC_general_rfid_nfc"));

                // The second RFID item exists only on firmware 3.4.0 and later, so older firmware
                // can show just the first item.
                var firmwareVersion = new Version(_controller.FirmwareVersionString);
                if (firmwareVersion >= new Version("3.4.0"))
                    _control_general.comboBoxRfid.Items.Add(FormMain._loc.GetString("SC_general_rfid_emarine"));

                // Two work modes are always listed, and a third from firmware 3.5.11. The selected
                // index is stored as ModeFilling in row 0.
                _control_general.comboBoxModeWork.Items.Add(FormMain._loc.GetString("SC_general_filling1"));
                _control_general.comboBoxModeWork.Items.Add(FormMain._loc.GetString("SC_general_filling2"));
                if (firmwareVersion >= new Version("3.5.11"))
                    _control_general.comboBoxModeWork.Items.Add(FormMain._loc.GetString("SC_general_filling3"));

                _control_general.cbConnectionLinkType.SelectedIndex = _control_general.FindConnectionTypeIndex(_controller.LinkTypeId);
                _control_general.lbGeneralAddress.Text = _controller.Address.ToString();
                _control_general.tbGeneralDescription.Text = _controller.Description;
                // DoScanning 1 ticks the box, and GetGeneral writes 1 or 0 back the same way.
                _control_general.cbGeneralNotScanning.Checked = (_controller.DoScanning == 1);
                _control_general.cbModeIntakeFuel.Checked = (_controller.ModeIntake == 0);
                // Subscribed before the work mode index is set further down, so that assignment
                // raises the handler during load and builds the mode-dependent groups.
                _control_general.comboBoxModeWork.SelectedIndexChanged += ComboBoxModeWork_SelectedIndexChanged;

                try
                {
                    // Stored RFID mode 1 selects the second item, and 3 or any other value selects
                    // the first. GetGeneral maps index 0 back to 3 and index 1 to 1, so a stored
                    // value other than 1 or 3 is saved as 3.
                    switch (_trk_smart[0].ModeRfid)
                    {
                        case 1:
                            _control_general.comboBoxRfid.SelectedIndex = 1;
                            break;
                        case 3:
                            _control_general.comboBoxRfid.SelectedIndex = 0;
                            break;
                        default:
                            _control_general.comboBoxRfid.SelectedIndex = 0;
                            break;
                    }
                }
                catch
                {
                }

                // The stop-mode box is forced on and locked, so GetGeneral always stores
                // InStopMode 0 from it.
                _control_general.cbInStopMode.Checked = true;
                _control_general.cbInStopMode.Enabled = false;
                _control_general.label6.Enabled = false;

                // Loads every controller group. The combo gets a not-selected entry at index 0 and
                // then the groups in list order.
                var g = from gr in _db.ControllerGroups select gr;
                _list_group = g.ToList();
                _control_general.comboBoxGroup.Items.Add(FormMain._loc.GetString("NotSelectedF"));
                _control_general.comboBoxGroup.SelectedIndex = 0;
                for (int i = 0; i < _list_group.Count(); i++)
                {
                    _control_general.comboBoxGroup.Items.Add(_list_group[i].Name);
                    // Example: if the controller's IdGroup equals _list_group[2].Id, the combo
                    // shows index 3. GetGeneral maps 3 back to _list_group[2].Id and index 0 to 0.
                    if (_controller.IdGroup == _list_group[i].Id) _control_general.comboBoxGroup.SelectedIndex = i + 1;
                }
                // The names come back with their ids in _OrgsIds in the same order. The same +1
                // offset for the not-selected entry applies, and GetGeneral reads _OrgsIds[index -
                // 1].
                var orgsNames = DataManager.Instance.GetOrganizationsListForController(out _OrgsIds);
                _control_general.comboBoxOrg.Items.Add(FormMain._loc.GetString("NotSelectedF"));
                _control_general.comboBoxOrg.SelectedIndex = 0;
                for (int i = 0; i < orgsNames.Count(); i++)
                {
                    _control_general.comboBoxOrg.Items.Add(orgsNames[i]);
                    if (_controller.IdOrganization == _OrgsIds[i]) _control_general.comboBoxOrg.SelectedIndex = i + 1;
                }
                // The organisation choice is locked when the data manager's UseOrg flag is set.
                _control_general.comboBoxOrg.Enabled = !DataManager.Instance.UseOrg;


                // This assignment is the one that remains: ModeIntake 0 clears the box and any
                // other value ticks it. This matches GetGeneral, which writes 1 for ticked and 0
                // for cleared.
                if (_controller.ModeIntake == 0)
                    _control_general.cbModeIntakeFuel.Checked = false;
                else _control_general.cbModeIntakeFuel.Checked = true;
                // Enabled for types 0, 1 and 2 here. The assignments at the end of this method set
                // it again.
                _control_general.comboBoxModeWork.Enabled = ((_info.ControllerType == 0) || (_info.ControllerType == 2) || (_info.ControllerType == 1));
                try
                {
                    // ModeFilling is used as the index. If it fails, index 0 is used. Either way
                    // the index moves off -1, so the mode handler fires at least once during load.
                    _control_general.comboBoxModeWork.SelectedIndex = (int)_trk_smart[0].ModeFilling;
                }
                catch
                {
                    _control_general.comboBoxModeWork.SelectedIndex = 0;
                }

                // Non-admins lose edit access to these fields. The two assignments below enable
                // the mode and RFID combos again for every user and type.
                if (!_currentUserAdmin)
                {
                    _control_general.comboBoxRfid.Enabled = false;
                    _control_general.comboBoxModeWork.Enabled = false;
                    _control_general.tbGeneralDescription.Enabled = false;
                    _control_general.cbModeIntakeFuel.Enabled = false;
                    _control_general.comboBoxGroup.Enabled = false;
                    _control_general.comboBoxOrg.Enabled = false;
                }
                _control_general.comboBoxModeWork.Enabled = true;
                _control_general.comboBoxRfid.Enabled = true;

                // The combined indicator and key option is shown only from firmware 3.9.0.
                // GetGeneral writes OnIndAndKey from the checkbox whether or not it is shown.
                if (new Version(_controller.FirmwareVersionString) >= new Version("3.9.0"))
                {
                    _control_general.checkBoxOn2IndAndKey.Visible = true;
                    _control_general.checkBoxOn2IndAndKey.Checked = _trk_mech.OnIndAndKey == 1;
                }
                else
                    _control_general.checkBoxOn2IndAndKey.Visible = false;
            }
        }

        /// <summary>
        /// Adds and removes groups to match the selected work mode. The special mode drops the
        /// start button, users, cars and organisations groups and shows its own settings. Any other
        /// mode does the reverse. Removed controls are disposed and their fields cleared, so
        /// switching back rebuilds them with fresh data.
        /// </summary>
        private void ComboBoxModeWork_SelectedIndexChanged(object sender, EventArgs e)
        {
            // проверяем выбранный индекс модели работы контроллера, если Свой-Клуб - скрываем 
            // все остальные контроллы
            var name = _control_general.comboBoxModeWork.SelectedItem as string;
            // Compares the item text with a fixed literal. The mode items come from localised
            // strings, so this branch runs only when one of them reads exactly that.
            if (name != null && name == "SvoyClub")
            {
                // прячем кнопку старта/стопа - на сервере свой-клуба всегда выдача заранее 
                if (_control_button != null)
                {
                    // A ref argument must have exactly the parameter's type, so the field is first
                    // copied into a UserControl variable. RemoveListGroupControl clears only that
                    // variable, which is why the field is set to null on the next line.
                    UserControl t = _control_button;
                    RemoveListGroupControl(FormMain._loc.GetString("SC_button_start_stop"), ref t);
                    _control_button = null;
                }

                // прячем пользователей - не нужны
                if (_control_user != null)
                {
                    UserControl t2 = _control_user;
                    RemoveListGroupControl(FormMain._loc.GetString("SC_users"), ref t2);
                    _control_user = null;
                }

                // прячем ТС - не нужны
                if (_control_car != null)
                {
                    UserControl t3 = _control_car;
                    RemoveListGroupControl(FormMain._loc.GetString("SC_cars"), ref t3);
                    _control_car = null;
                }

                // прячем активные организации - не нужны
                if (_control_org != null)
                {
                    UserControl t4 = _control_org;
                    RemoveListGroupControl(FormMain._loc.GetString("SC_orgs"), ref t4);
                    _control_org = null;
                }

                // показываем вкладку c настройками Свой-Клуба
                if (_control_svoyclub == null) LoadSvoyClub();

                // если есть настройки заправки - рекомендуем выставить тип нефтепродукта, 
                // так как режим Свой-Клуб работает со всеми настройками
                if (_control_filling != null)
                {
                    _control_filling.cbFuelType.Enabled = false;
                    _control_filling.cbMaxDoze.Enabled = false;
                }

                // Tests the ModeFilling stored in row 0, not the new selection. The notice
                // therefore appears whenever the saved record does not hold 3, even when the user
                // has just chosen this mode.
                if (_trk_smart[0].ModeFilling != 3)
                {
                    using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                    {
                        MessageBox.Show(FormMain._loc2.GetString("SvoyClubErrorCheck"),
                            FormMain._loc.GetString("CAPTION_Info"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                }
            }
            else
            {
                // прячем вкладку настроек - для данного режима не нужны
                if (_control_svoyclub != null)
                {
                    // Removed by the same literal text that LoadSvoyClub used when it registered
                    // the group, because Items.Remove matches by value.
                    UserControl t = _control_svoyclub;
                    RemoveListGroupControl("SvoyClub", ref t);
                    _control_svoyclub = null;
                }

                // The filling fields locked by the special mode become editable again. The start
                // button, users, cars and organisations groups are then rebuilt. Of those, only
                // the start button group needs admin rights, and each new group is added at the
                // end of the list.
                if (_control_filling != null)
                {
                    _control_filling.cbFuelType.Enabled = true;
                    _control_filling.cbMaxDoze.Enabled = true;
                }

                // показываем вкладку кнопок старта/стопа
                if (_control_button == null) LoadButton();

                // показываем вкладку пользователей
                if (_control_user == null) LoadUsers();

                // показываем вкладку ТС
                if (_control_car == null) LoadCars();

                // показываем вкладку активные организации
                if (_control_org == null) LoadOrganization();
            }
        }
        #endregion

        #region Настройка расходомера

        /// <summary>
        /// Загрузка вкладки настроек расходомера.
        /// </summary>
        private void LoadFlowRate()
        {
            // Built once for admins. The sensor type list depends on firmware, so stored sensor
            // codes are matched to items by their text and not by position.
            if (_currentUserAdmin && _control_flowrate == null)
            {
                _control_flowrate = new ControlControllerFlowRate();
                // The handler keeps the printer type, the sensor type and the external input
                // choices consistent when the user changes the sensor type.
                _control_flowrate.FlowSensorTypeEvent += _control_flowrateEventFlowSensorTypeEvent;
                AddListGroupControl(FormMain._loc.GetString("SC_flowrate"), _control_flowrate);

                //Настройки расходомера
                _control_flowrate.cbFlowSensorType.Items.Add(FormMain._loc.GetString("SC_flowrate_notconnection"));
                _control_flowrate.cbFlowSensorType.Items.Add(FormMain._loc.GetString("SC_flowrate_impulsonechannel"));
                var version = new Version(_controller.FirmwareVersionString);
                // The type 5 item needs firmware 3.3.0 or later and one specific BS string, and
                // the two-channel item needs 3.4.6 or later. Example: firmware 3.4.6 with another
                // BS string lists none, one channel, two channel, so two-channel sits at index 2
                // and not 3.
                if (version >= new Version("3.3.0") && _controller.FirmwareVersionBSString == "BS-02/2 GOST") _control_flowrate.cbFlowSensorType.Items.Add(FormMain._loc.GetString("SC_flowrate_type5"));
                if (version >= new Version("3.4.6")) _control_flowrate.cbFlowSensorType.Items.Add(FormMain._loc.GetString("SC_flowrate_twochannel"));
                _control_flowrate.cbFlowSensorCounterType.Items.Add(FormMain._loc.GetString("SC_flowrate_countertype1"));
                _control_flowrate.cbFlowSensorCounterType.Items.Add(FormMain._loc.GetString("SC_flowrate_countertype2"));
                try
                {
                    // The stored address goes into the numeric box; an out-of-range value is
                    // ignored by the empty catch and the box keeps its default.
                    _control_flowrate.numericUpDownAddressFlowrate.Value = (decimal)_trk_mech.address_flowrate;
                }
                catch
                {
                }

                try
                {
                    string flow0 = FormMain._loc.GetString("SC_flowrate_notconnection");
                    string flow1 = FormMain._loc.GetString("SC_flowrate_impulsonechannel");
                    string flow5 = FormMain._loc.GetString("SC_flowrate_type5");
                    string flow2 = FormMain._loc.GetString("SC_flowrate_twochannel");
                    // Stored codes map to item texts: 0 none, 1 one channel, 5 type 5, 2 two
                    // channel. Any other code selects index 0. GetFlowrate maps the texts back to
                    // the same codes.
                    long fsensor = _trk_mech.FlowSensorType;
                    switch (fsensor)
                    {
                        case 0:
                            _control_flowrate.cbFlowSensorType.SelectedItem = flow0;
                            break;
                        case 1:
                            _control_flowrate.cbFlowSensorType.SelectedItem = flow1;
                            break;
                        case 5:
                            _control_flowrate.cbFlowSensorType.SelectedItem = flow5;
                            // A stored type 5 sensor locks the combo, so the user cannot change it
                            // in this form.
                            _control_flowrate.cbFlowSensorType.Enabled = false;
                            break;
                        case 2:
                            _control_flowrate.cbFlowSensorType.SelectedItem = flow2;
                            break;
                        default:
                            _control_flowrate.cbFlowSensorType.SelectedIndex = 0;
                            break;
                    }
                }
                catch
                {
                    _control_flowrate.cbFlowSensorType.SelectedIndex = 0;
                }
                // The counter type is used as the index of the two counter items. Any value
                // outside 0 to 1 leaves it unselected.
                _control_flowrate.cbFlowSensorCounterType.SelectedIndex = ((_trk_mech.FlowSensorCounterType < 0) || (_trk_mech.FlowSensorCounterType >= _control_flowrate.cbFlowSensorCounterType.Items.Count)) ? -1 : (int)_trk_mech.FlowSensorCounterType;
                _control_flowrate.cbFlowSensorImpulseFirstTime.Text = _trk_mech.FlowSensorImpulseFirstTime.ToString();
                _control_flowrate.cbFlowSensorImpulseNextTime.Text = _trk_mech.FlowSensorImpulseNextTime.ToString();
            }
        }

        /// <summary>
        /// Raised when the sensor type changes. Type 5 may clear the printer type after a warning.
        /// One channel and two channel reduce some external inputs to a single fixed item, and none
        /// restores the four base choices on input 1.
        /// </summary>
        private void _control_flowrateEventFlowSensorTypeEvent(int index)
        {
            var flow0 = FormMain._loc.GetString("SC_flowrate_notconnection");
            var flow1 = FormMain._loc.GetString("SC_flowrate_impulsonechannel");
            var flow5 = FormMain._loc.GetString("SC_flowrate_type5");
            var flow2 = FormMain._loc.GetString("SC_flowrate_twochannel");
            // Works on the item text because item positions differ between firmware versions.
            var flowSelected = _control_flowrate.cbFlowSensorType.SelectedItem.ToString();
            if (flowSelected == flow5)
            {
                if (_control_printcheck != null)
                {
                    if (_control_printcheck.comboBoxType.SelectedIndex != 0)
                    {
                        if (MessageBox.Show(FormMain._loc.GetString("MessageFlowRate"), FormMain._loc.GetString("Warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                        {
                            _control_printcheck.comboBoxType.SelectedIndex = 0;
                            // Writes the printer record at once, not at save, so the reset stays
                            // in the record even if the dialog is then cancelled.
                            _printer.Type = 0;
                        }
                        else
                            _control_flowrate.cbFlowSensorType.SelectedIndex = 1;
                    }
                }
            }
            else if (flowSelected == flow1)
            {
                // Input 1 gets a single fixed item, index 0, and is locked. LoadData builds the
                // external inputs group before the flow sensor group for type 0, so
                // _control_opening is in place when this runs.
                _control_opening.comboBox_external_type_in1.Items.Clear();
                _control_opening.comboBox_external_type_in1.Items.Add(FormMain._loc.GetString("SC_external_in1_1"));
                _control_opening.comboBox_external_type_in1.SelectedIndex = 0;
                _control_opening.comboBox_external_type_in1.Enabled = false;
            }
            else if (flowSelected == flow0)
            {
                // Gives input 1 back its four base items with index 0 selected. The two extra
                // items that LoadOpening adds for firmware 3.6.0 and later are not added here.
                _control_opening.comboBox_external_type_in1.Items.Clear();
                _control_opening.comboBox_external_type_in1.Items.Add(FormMain._loc.GetString("SC_external_in1"));
                _control_opening.comboBox_external_type_in1.Items.Add(FormMain._loc.GetString("SC_external_in2"));
                _control_opening.comboBox_external_type_in1.Items.Add(FormMain._loc.GetString("SC_external_in3"));
                _control_opening.comboBox_external_type_in1.Items.Add(FormMain._loc.GetString("SC_external_in4"));
                _control_opening.comboBox_external_type_in1.SelectedIndex = 0;
                _control_opening.comboBox_external_type_in1.Enabled = true;
            }
            else if (flowSelected == flow2)
            {
                // Two channel locks inputs 1 and 2 to the single fixed item and gives inputs 3 and
                // 4 the four base items, each reset to index 0.
                _control_opening.comboBox_external_type_in1.Items.Clear();
                _control_opening.comboBox_external_type_in1.Items.Add(FormMain._loc.GetString("SC_external_in1_1"));
                _control_opening.comboBox_external_type_in1.SelectedIndex = 0;
                _control_opening.comboBox_external_type_in1.Enabled = false;

                _control_opening.comboBox_external_type_in2.Items.Clear();
                _control_opening.comboBox_external_type_in2.Items.Add(FormMain._loc.GetString("SC_external_in1_1"));
                _control_opening.comboBox_external_type_in2.SelectedIndex = 0;
                _control_opening.comboBox_external_type_in2.Enabled = false;

                _control_opening.comboBox_external_type_in3.Items.Clear();
                _control_opening.comboBox_external_type_in3.Items.Add(FormMain._loc.GetString("SC_external_in1"));
                _control_opening.comboBox_external_type_in3.Items.Add(FormMain._loc.GetString("SC_external_in2"));
                _control_opening.comboBox_external_type_in3.Items.Add(FormMain._loc.GetString("SC_external_in3"));
                _control_opening.comboBox_external_type_in3.Items.Add(FormMain._loc.GetString("SC_external_in4"));
                _control_opening.comboBox_external_type_in3.SelectedIndex = 0;
                _control_opening.comboBox_external_type_in3.Enabled = true;

                _control_opening.comboBox_external_type_in4.Items.Clear();
                _control_opening.comboBox_external_type_in4.Items.Add(FormMain._loc.GetString("SC_external_in1"));
                _control_opening.comboBox_external_type_in4.Items.Add(FormMain._loc.GetString("SC_external_in2"));
                _control_opening.comboBox_external_type_in4.Items.Add(FormMain._loc.GetString("SC_external_in3"));
                _control_opening.comboBox_external_type_in4.Items.Add(FormMain._loc.GetString("SC_external_in4"));
                _control_opening.comboBox_external_type_in4.SelectedIndex = 0;
                _control_opening.comboBox_external_type_in4.Enabled = true;
            }
        }
        #endregion

        #region Настройка заправки

        /// <summary>
        ///     Загрузка вкладки настроек заправки.
        /// </summary>
        private void LoadFilling()
        {
            // Built once for admins. It shows dose limits, volumes, timings and the fuel type from
            // the mechanical record. Which fields are editable depends on the controller type.
            if (_currentUserAdmin && _control_filling == null)
            {
                _control_filling = new ControlControllerFilling();
                AddListGroupControl(FormMain._loc.GetString("SC_filling"), _control_filling);
                // Every type except 0 locks the fuel type, the two volume fields and the flow
                // sensor error option. The end-after-pump-off delay stays editable only for type
                // 1.
                if (_info.ControllerType != 0)
                {
                    _control_filling.labelFuelType.Enabled = false;
                    _control_filling.cbFuelType.Enabled = false;
                    _control_filling.cbFillingLow.Enabled = false;
                    _control_filling.cbFillingFull.Enabled = false;
                    if (_info.ControllerType != 1)
                        _control_filling.cbFillingEndAfterOffPump.Enabled = false;
                    else _control_filling.cbFillingEndAfterOffPump.Enabled = true;
                    _control_filling.cbFillingErrorFlowSensor.Enabled = false;
                }
                // The minimum dose is set as text. On save, the filling check needs the typed
                // value to match an item of that combo.
                try
                {
                    _control_filling.cbMinDoze.Text = _trk_mech.DozeMin.ToString();
                }
                catch
                {
                }
                _control_filling.cbMaxDoze.Text = _trk_mech.DozeMax.ToString();
                _control_filling.cbFillingLow.Text = _trk_mech.VolumeBeforeStop.ToString();
                _control_filling.cbFillingFull.Text = _trk_mech.VolumeAfterStart.ToString();
                _control_filling.cbFillingEndAfterOffPump.Text = _trk_mech.DelayDozeStopAfterPumpOff.ToString();
                _control_filling.cbTimeShowLastDoze.Text = _trk_mech.TimeShowLastDoze.ToString();
                // Any non-zero StopIfErrorFlowSensor ticks the box; GetFillings writes 1 or 0.
                _control_filling.cbFillingErrorFlowSensor.Checked = _trk_mech.StopIfErrorFlowSensor != 0;
                var cnd = -1;
                var i = 0;
                foreach (var type in _fuels)
                {
                    // Lists each fuel with its measurement unit in _fuels order. The loop has no
                    // break, so if several ids matched, the last one would be selected.
                    _control_filling.cbFuelType.Items.Add(type.LongName + " [" + DbFuelsType.GetMeasurementUnits(type.MeasurementUnits) + "]");
                    if (type.Id == _trk_mech.FuelType) cnd = i;
                    i++;
                }

                // A stored fuel id not found in _fuels falls back to the first fuel.
                if (cnd == -1)
                    _control_filling.cbFuelType.SelectedIndex = 0;
                else
                    _control_filling.cbFuelType.SelectedIndex = cnd;

                // Type 3 hides the fuel type. GetFillings still saves the hidden combo's
                // selection.
                if (_info.ControllerType == 3)
                {
                    _control_filling.cbFuelType.Visible = false;
                    _control_filling.labelFuelType.Visible = false;
                }

                //если продукты свой-клуба - копируем тип нефтепродукта из настроек свой-клуба
                if (_control_svoyclub != null) _control_filling.cbFuelType.SelectedIndex = _control_svoyclub.comboBoxFuelType.SelectedIndex;
            }
        }

        #endregion

        #region Настройка пользователей

        private void LoadUsers()
        {
            // Builds the full user list, ticks the users linked to this controller, and binds the
            // list to the grid. It opens its own FendevikDB connection rather than using DB. On any
            // error a message is shown and logged, and the tab stays, empty or half filled.
            if (_control_user == null)
            {
                _control_user = new ControlControllerUsers();
                AddListGroupControl(FormMain._loc.GetString("SC_users"), _control_user);
                try
                {
                    // _listUser is reused when the work mode handler rebuilds this group, so the
                    // old entries are cleared first.
                    _listUser.Clear();

                    Cursor = Cursors.WaitCursor;

                    // The full user list comes from the data manager. Only the links to this
                    // controller are read from the database below.
                    var users = DataManager.Instance.GetUsersList();

                    using (var db = new FendevikDB())
                    {
                        var stopWatch = new System.Diagnostics.Stopwatch();
                        stopWatch.Start();

                        // список пользователей с контроллера 
                        var controllerUsers = db.ControllerUsers.Where(c => c.IdController == _controller.Id).ToList();

                        // сбор пользователей
                        foreach (var user in users)
                        {
                            var lu = new ListUsers();
                            lu.User = user;
                            _listUser.Add(lu);
                        }

                        // проставляем галочки у тех пользователей, которые есть на контроллере
                        foreach (var controllerUser in controllerUsers)
                        {
                            try
                            {
                                // Ticks the first list entry whose id matches the link. Each link
                                // scans the whole list, so the cost grows with users times links.
                                var lu = _listUser.Where(c => c.UserId == controllerUser.IdUser).ToList();
                                if (lu.Count > 0) lu[0].MemberController = true;
                            }
                            catch
                            {
                                // не обращаем внимания на возможную ошибку неразрешенных данных
                            }
                        }

                        stopWatch.Stop();
                    }

                    // The grid is bound through the control's binding source. Columns are added by
                    // hand and bound by property name to each ListUsers entry.
                    _control_user.bindingSourceUsers.DataSource = _listUser;

                    _control_user.dataGridViewUsers.Columns.Add("FullName", FormMain._loc.GetString("Name"));
                    _control_user.dataGridViewUsers.Columns["FullName"].DataPropertyName = "UserName";
                    _control_user.dataGridViewUsers.Columns["FullName"].ReadOnly = true;
                    _control_user.dataGridViewUsers.Columns.Add("UserType", FormMain._loc.GetString("Type"));
                    _control_user.dataGridViewUsers.Columns["UserType"].DataPropertyName = "UserType";
                    _control_user.dataGridViewUsers.Columns["UserType"].ReadOnly = true;

                    // The only editable column. Ticking it changes MemberController on the bound
                    // ListUsers object, which is what the user count check and GetUsers read on
                    // save.
                    var addCheckBox = new DataGridViewCheckBoxColumn();
                    addCheckBox.Name = "MemberController";
                    addCheckBox.DataPropertyName = "MemberController";
                    addCheckBox.HeaderText = FormMain._loc.GetString("InUse");
                    addCheckBox.ReadOnly = false;
                    _control_user.dataGridViewUsers.Columns.Add(addCheckBox);

                    _control_user.ListUserBuf = _listUser;
                }
                catch (Exception exception)
                {
                    // The error text combines a localised prefix with the exception message. The
                    // same text is logged and shown.
                    var error = FormMain._loc2.GetString("UserListReadError") + "\r\n" + exception.Message;
                    FormMain._logger.Error(exception, error);
                    using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                    {
                        MessageBox.Show(error, FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                finally
                {
                    // Resets the wait cursor whether the load succeeded or failed.
                    Cursor = Cursors.Default;
                }
            }
        }

        #endregion

        #region Настройка ТС

        private void LoadCars()
        {
            if (_control_car == null)
            {
                // Built for every user when the work mode handler asks for it. It lists all cars
                // and ticks those linked to this controller, as LoadUsers does for users.
                _control_car = new ControlControllerCars();
                AddListGroupControl(FormMain._loc.GetString("SC_cars"), _control_car);
                try
                {
                    Cursor = Cursors.WaitCursor;

                    // The link query below is not materialised with ToList, so it runs while the
                    // foreach enumerates it, inside this open context.
                    using (var db = new FendevikDB())
                    {
                        List<FendevikDbCars> carsAll = DataManager.Instance.GetCarsList();
                        _listCars.Clear();

                        var stopWatch = new System.Diagnostics.Stopwatch();
                        stopWatch.Start();

                        // список ТС с контроллера 
                        var carsController = db.ControllerCars.Where(c => c.IdController == _controller.Id);

                        // сбор ТС
                        foreach (var car in carsAll)
                        {
                            var lu = new ListCars();
                            lu.Car = car;
                            _listCars.Add(lu);
                        }

                        // проставляем галочки у тех ТС, которые есть на контроллере
                        foreach (var controllerCar in carsController)
                        {
                            try
                            {
                                // Ticks the first car whose id matches the link. A failing
                                // comparison is skipped and the remaining links are still
                                // processed.
                                var lu = _listCars.Where(c1 => c1.CarId == controllerCar.IdCar).ToList();
                                if (lu.Count > 0) lu[0].MemberController = true;
                            }
                            catch { }
                        }

                        stopWatch.Stop();
                    }

                    // Bound through the control's binding source. The number and model columns are
                    // read-only, and only the membership column can be edited.
                    _control_car.bindingSourceCars.DataSource = _listCars;

                    _control_car.dataGridViewCars.Columns.Add("Number", FormMain._loc.GetString("VehicleNumber"));
                    _control_car.dataGridViewCars.Columns["Number"].DataPropertyName = "CarNumber";
                    _control_car.dataGridViewCars.Columns["Number"].ReadOnly = true;
                    _control_car.dataGridViewCars.Columns.Add("Model", FormMain._loc.GetString("VehicleModel"));
                    _control_car.dataGridViewCars.Columns["Model"].DataPropertyName = "CarModel";
                    _control_car.dataGridViewCars.Columns["Model"].ReadOnly = true;

                    var addCheckBox = new DataGridViewCheckBoxColumn();
                    addCheckBox.Name = "MemberController";
                    addCheckBox.DataPropertyName = "MemberController";
                    addCheckBox.HeaderText = FormMain._loc.GetString("InUse");
                    addCheckBox.ReadOnly = false;
                    _control_car.dataGridViewCars.Columns.Add(addCheckBox);

                    // Hands the same list object to the control, so ticks made in the grid and the
                    // list read on save stay one list.
                    _control_car.BufListCars = _listCars;
                }
                catch (Exception exception)
                {
                    var error = FormMain._loc2.GetString("CarListReadError") + "\r\n" + exception.Message;
                    FormMain._logger.Error(exception, error);
                    using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                    {
                        MessageBox.Show(error, FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }
        #endregion

        #region Настройка организаций
        /// <summary>
        ///     Загрузка списка организаций
        /// </summary>
        private void LoadOrganization()
        {
            // Built for every user when the work mode handler asks for it. It lists all
            // organisations and ticks those linked to this controller.
            if (_control_org == null)
            {
                _control_org = new ControlControllerOrganization();

                AddListGroupControl(FormMain._loc.GetString("SC_orgs"), _control_org);
                try
                {
                    _listOrgs.Clear();

                    Cursor = Cursors.WaitCursor;

                    // Organisations come from the data manager. Only the controller's links are
                    // read from the database.
                    var orgList = DataManager.Instance.GetOrganizationsOnly();

                    using (var db = new FendevikDB())
                    {
                        var stopWatch = new System.Diagnostics.Stopwatch();
                        stopWatch.Start();

                        // список организаций с контроллера 
                        var controllerOrgs = db.ControllerOrgs.Where(c => c.IdController == _controller.Id).ToList();

                        // сбор организаций
                        foreach (var org in orgList)
                        {
                            var lu = new ListOrganizations();
                            lu.Org = org;
                            _listOrgs.Add(lu);
                        }

                        // Ticks every list entry whose id matches a link. Unlike the user and car
                        // loaders, it does not stop at the first match.
                        foreach (var controllerOrg in controllerOrgs)
                        {
                            for (var i = 0; i < _listOrgs.Count; i++)
                                if (controllerOrg.IdOrg == _listOrgs[i].OrgId)
                                    _listOrgs[i].MemberController = true;
                        }

                        stopWatch.Stop();
                    }

                    // заполняем грид
                    _control_org.dataGridViewOrgs.Columns.Add("FullName", FormMain._loc.GetString("Name"));
                    // The name column binds to the Name property of each ListOrganizations entry
                    // and is read-only.
                    _control_org.dataGridViewOrgs.Columns["FullName"].DataPropertyName = "Name";
                    _control_org.dataGridViewOrgs.Columns["FullName"].ReadOnly = true;

                    var addCheckBox = new DataGridViewCheckBoxColumn();
                    addCheckBox.Name = "MemberController";
                    addCheckBox.DataPropertyName = "MemberController";
                    addCheckBox.HeaderText = FormMain._loc.GetString("InUse");
                    addCheckBox.ReadOnly = false;
                    _control_org.dataGridViewOrgs.Columns.Add(addCheckBox);

                    _control_org.listOrgs = _listOrgs;
                    // Unlike users and cars, the grid is bound directly to the list, after the
                    // columns are added.
                    _control_org.dataGridViewOrgs.DataSource = _listOrgs;
                }
                catch (Exception exception)
                {
                    var error = FormMain._loc2.GetString("UserListReadError") + "\r\n" + exception.Message;
                    FormMain._logger.Error(exception, error);
                    using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                    {
                        MessageBox.Show(error, FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }
        #endregion

        #region Событие
        /// <summary>
        ///     Событие открытия
        /// </summary>

        private void LoadOpening()
        {
            // Built once for admins. Each of the four inputs gets the same choices: four base
            // items, plus two more on firmware 3.6.0 and later. The stored input codes are used
            // directly as indexes.
            if (_currentUserAdmin && _control_opening == null)
            {
                _control_opening = new ControlControllerOpening();
                AddListGroupControl(FormMain._loc.GetString("SC_external_inputs"), _control_opening);
                _control_opening.DBValueDurationButton = (int)_trk_mech.ButtonDuration;

                //Настройки входов
                _control_opening.comboBox_external_type_in1.Items.Add(FormMain._loc.GetString("SC_external_in1"));
                _control_opening.comboBox_external_type_in1.Items.Add(FormMain._loc.GetString("SC_external_in2"));
                _control_opening.comboBox_external_type_in1.Items.Add(FormMain._loc.GetString("SC_external_in3"));
                _control_opening.comboBox_external_type_in1.Items.Add(FormMain._loc.GetString("SC_external_in4"));
                _control_opening.comboBox_external_type_in2.Items.Add(FormMain._loc.GetString("SC_external_in1"));
                _control_opening.comboBox_external_type_in2.Items.Add(FormMain._loc.GetString("SC_external_in2"));
                _control_opening.comboBox_external_type_in2.Items.Add(FormMain._loc.GetString("SC_external_in3"));
                _control_opening.comboBox_external_type_in2.Items.Add(FormMain._loc.GetString("SC_external_in4"));
                _control_opening.comboBox_external_type_in3.Items.Add(FormMain._loc.GetString("SC_external_in1"));
                _control_opening.comboBox_external_type_in3.Items.Add(FormMain._loc.GetString("SC_external_in2"));
                _control_opening.comboBox_external_type_in3.Items.Add(FormMain._loc.GetString("SC_external_in3"));
                _control_opening.comboBox_external_type_in3.Items.Add(FormMain._loc.GetString("SC_external_in4"));
                _control_opening.comboBox_external_type_in4.Items.Add(FormMain._loc.GetString("SC_external_in1"));
                _control_opening.comboBox_external_type_in4.Items.Add(FormMain._loc.GetString("SC_external_in2"));
                _control_opening.comboBox_external_type_in4.Items.Add(FormMain._loc.GetString("SC_external_in3"));
                _control_opening.comboBox_external_type_in4.Items.Add(FormMain._loc.GetString("SC_external_in4"));

                // Firmware decides whether the fifth and sixth choices exist, so a stored code of
                // 4 or 5 has a matching item only on 3.6.0 and later.
                var version = new Version(_controller.FirmwareVersionString);

                if (version >= new Version("3.6.0"))
                {
                    _control_opening.comboBox_external_type_in1.Items.Add(FormMain._loc.GetString("SC_external_in5"));
                    _control_opening.comboBox_external_type_in2.Items.Add(FormMain._loc.GetString("SC_external_in5"));
                    _control_opening.comboBox_external_type_in3.Items.Add(FormMain._loc.GetString("SC_external_in5"));
                    _control_opening.comboBox_external_type_in4.Items.Add(FormMain._loc.GetString("SC_external_in5"));
                    _control_opening.comboBox_external_type_in1.Items.Add(FormMain._loc.GetString("SC_external_in6"));
                    _control_opening.comboBox_external_type_in2.Items.Add(FormMain._loc.GetString("SC_external_in6"));
                    _control_opening.comboBox_external_type_in3.Items.Add(FormMain._loc.GetString("SC_external_in6"));
                    _control_opening.comboBox_external_type_in4.Items.Add(FormMain._loc.GetString("SC_external_in6"));
                }

                // Codes from 0 to 5 become the index, and anything else leaves the input
                // unselected, which ValidOpening then rejects.
                _control_opening.comboBox_external_type_in1.SelectedIndex = (_trk_mech.IN_1 < 0) || (_trk_mech.IN_1 > 5) ? -1 : (int)_trk_mech.IN_1;
                _control_opening.comboBox_external_type_in2.SelectedIndex = (_trk_mech.IN_2 < 0) || (_trk_mech.IN_2 > 5) ? -1 : (int)_trk_mech.IN_2;
                _control_opening.comboBox_external_type_in3.SelectedIndex = (_trk_mech.IN_3 < 0) || (_trk_mech.IN_3 > 5) ? -1 : (int)_trk_mech.IN_3;
                _control_opening.comboBox_external_type_in4.SelectedIndex = (_trk_mech.IN_4 < 0) || (_trk_mech.IN_4 > 5) ? -1 : (int)_trk_mech.IN_4;

                // Counts inputs set to the third choice or later. The button duration is shown
                // only when exactly one input has such a choice, and ValidOpening allows at most
                // one.
                int indexMayRunningCounterDose = 0;
                if (_control_opening.comboBox_external_type_in1.SelectedIndex > 1)
                    indexMayRunningCounterDose++;
                if (_control_opening.comboBox_external_type_in2.SelectedIndex > 1)
                    indexMayRunningCounterDose++;
                if (_control_opening.comboBox_external_type_in3.SelectedIndex > 1)
                    indexMayRunningCounterDose++;
                if (_control_opening.comboBox_external_type_in4.SelectedIndex > 1)
                    indexMayRunningCounterDose++;

                // Example: input 1 at index 2 and the others at 0 give a count of 1, so a stored
                // duration of 300 is shown. With a count of 0 or 2 the box shows 0.
                if (indexMayRunningCounterDose == 1)
                    _control_opening.cbButtonDuration.Value = _trk_mech.ButtonDuration;
                else
                    _control_opening.cbButtonDuration.Value = 0;
            }
        }

        #endregion

        #region Настройка Свой-Клуб

        /// <summary>Загрузка Свой-Клуб
        /// 
        /// </summary>
        private void LoadSvoyClub()
        {
            // Built once for admins when the special work mode is selected. It shows the service
            // point, two servers and ports, the fuel, currency, timeouts and three interface
            // options from the mechanical record.
            if (_currentUserAdmin && _control_svoyclub == null)
            {
                _control_svoyclub = new ControlControllerSvoyClub();
                AddListGroupControl("SvoyClub", _control_svoyclub);
                _control_svoyclub.Controller = _controller;
                // The service point number is shown as text. ValidSvoyClub requires it to parse as
                // an integer before GetSvoyClub converts it.
                _control_svoyclub.textBoxNumberTochkaUse.Text = _trk_mech.SvoyClubServicePointNumber.ToString();
                _control_svoyclub.textBoxIpAdress1.Text = _trk_mech.SvoyClubServer1;
                _control_svoyclub.textBoxIpAdress2.Text = _trk_mech.SvoyClubServer2;

                // A port outside the numeric box's range is ignored by the empty catch, and the
                // box keeps its previous value.
                try
                {
                    _control_svoyclub.numericUpDownPort1.Value = _trk_mech.SvoyClubPort1;
                }
                catch
                {
                }

                try
                {
                    _control_svoyclub.numericUpDownPort2.Value = _trk_mech.SvoyClubPort2;
                }
                catch
                {
                }

                // cnd stays -1 when the stored fuel id is not in _fuels. The combo is then left
                // empty, and ValidSvoyClub asks for a choice on save.
                var cnd = -1;
                var i = 0;

                // заполняем типы нефтепродуктов
                foreach (var type in _fuels)
                {
                    _control_svoyclub.comboBoxFuelType.Items.Add(type.LongName + " [" + DbFuelsType.GetMeasurementUnits(type.MeasurementUnits) + "]");
                    if (type.Id == _trk_mech.SvoyClubFuelType) cnd = i;
                    i++;
                }

                // The fuel list follows _fuels order. LoadFilling and the type 2 tab copy this
                // index into their own fuel combos.
                _control_svoyclub.comboBoxFuelType.SelectedIndex = cnd;
                // Currency is stored one-based: stored 1 selects index 0. GetSvoyClub adds 1 back.
                _control_svoyclub.comboBoxCurrency.SelectedIndex = _trk_mech.SvoyClubCurrency - 1;
                _control_svoyclub.numericUpDownTimeoutConnection.Value = _trk_mech.SvoyClubTimeoutConnection;
                _control_svoyclub.numericUpDownTimeoutShowError.Value = _trk_mech.SvoyClubTimeoutShowError;
                // Splits the settings value into bits and ticks items 0 to 2 from bits 0 to 2.
                // Example: 5 (binary 101) ticks the first and third items. GetSvoyClub rebuilds
                // the value as 1 + 2 + 4 for ticked items.
                var bits = new BitArray(BitConverter.GetBytes(_trk_mech.SvoyClubSettingsInterfaceUser));
                _control_svoyclub.checkedListBoxSettingsInterfaceUser.SetItemChecked(0, bits[0]);
                _control_svoyclub.checkedListBoxSettingsInterfaceUser.SetItemChecked(1, bits[1]);
                _control_svoyclub.checkedListBoxSettingsInterfaceUser.SetItemChecked(2, bits[2]);
            }
        }

        #endregion

        #region Настройка насоса

        /// <summary>
        ///     Загрузка вкладки настроек насоса.
        /// </summary>
        private void LoadPump()
        {
            // Built once for admins. It shows which output drives the pump and the start delay.
            if (_currentUserAdmin && _control_pump == null)
            {
                _control_pump = new ControlControllerPump();
                AddListGroupControl(FormMain._loc.GetString("SC_pump"), _control_pump);
                //Настройки насоса
                _control_pump.cbControlPumpOutput.Items.Add(FormMain._loc.GetString("SC_pump_exit1"));
                _control_pump.cbControlPumpOutput.Items.Add(FormMain._loc.GetString("SC_pump_rele1"));
                // The delay items are the numbers 0 to 10 in order, so each index equals its
                // delay. Example: PumpStartDelay 4 selects "4", and GetPump stores the index 4
                // back.
                _control_pump.cbControlPumpDelayOn.Items.Add("0");
                _control_pump.cbControlPumpDelayOn.Items.Add("1");
                _control_pump.cbControlPumpDelayOn.Items.Add("2");
                _control_pump.cbControlPumpDelayOn.Items.Add("3");
                _control_pump.cbControlPumpDelayOn.Items.Add("4");
                _control_pump.cbControlPumpDelayOn.Items.Add("5");
                _control_pump.cbControlPumpDelayOn.Items.Add("6");
                _control_pump.cbControlPumpDelayOn.Items.Add("7");
                _control_pump.cbControlPumpDelayOn.Items.Add("8");
                _control_pump.cbControlPumpDelayOn.Items.Add("9");
                _control_pump.cbControlPumpDelayOn.Items.Add("10");
                // Values outside the item range leave the combo empty, and ValidPump then blocks
                // the save.
                _control_pump.cbControlPumpOutput.SelectedIndex = ((_trk_mech.PumpControlOutput < 0) || (_trk_mech.PumpControlOutput >= _control_pump.cbControlPumpOutput.Items.Count)) ? -1 : (int)_trk_mech.PumpControlOutput;
                _control_pump.cbControlPumpDelayOn.SelectedIndex = ((_trk_mech.PumpStartDelay < 0) || (_trk_mech.PumpStartDelay >= _control_pump.cbControlPumpDelayOn.Items.Count)) ? -1 : (int)_trk_mech.PumpStartDelay;
            }
        }

        #endregion

        #region Настройка модема
        /// <summary>
        /// Загрузка вкладки настроек модема
        /// </summary>
        private void LoadModem()
        {
            // Built once for admins. It shows the GPRS, server, SMS restart and controller login
            // settings.
            if (_currentUserAdmin && _control_modem == null)
            {
                _control_modem = new ControlControllerModem();
                AddListGroupControl(FormMain._loc.GetString("SC_modem"), _control_modem);
                // HasModem 0 clears the use box and locks the server fields. ValidModem skips
                // every check while the box is clear.
                if (_info.HasModem == 0)
                    EnablePanelModem(false);
                else EnablePanelModem(true);
                _control_modem.textBoxAPN.Text = _modem.GprsApn;
                _control_modem.textBoxUser.Text = _modem.GprsUser;
                _control_modem.textBoxPassword.Text = _modem.GprsPassword;
                _control_modem.textBoxServer.Text = _modem.ServerName;
                _control_modem.textBoxServerPort.Text = _modem.ServerPort.ToString();
                // A non-empty SMS restart password ticks its box and unlocks the field. An empty
                // one leaves both off.
                if (_modem.SMSRestartPwd != "")
                {
                    _control_modem.checkBoxIsPwdSMSRestart.Checked = true;
                    _control_modem.textBoxPwdSMSRestart.Text = _modem.SMSRestartPwd;
                    _control_modem.textBoxPwdSMSRestart.Enabled = true;
                }
                else
                {
                    _control_modem.checkBoxIsPwdSMSRestart.Checked = false;
                    _control_modem.textBoxPwdSMSRestart.Enabled = false;
                }

                _control_modem.groupBox1.Enabled = false;
                // The controller login and password live on the controller record. GetModem writes
                // them back there whether or not the modem is used.
                _control_modem.textBoxControllerLogin.Text = _controller.LoginController;
                _control_modem.textBoxControllerPassword.Text = _controller.PasswordController;
                _control_modem.groupBox3.Visible = true;
            }
        }

        #endregion

        #region Методы

        /// <summary>
        /// Добавляем группу в список и её контрол на панель
        /// </summary>
        private void AddListGroupControl(string text, UserControl control)
        {
            // Registration order matters: the new list item and the new entry in _listControls get
            // the same index. listBoxGroup_SelectedIndexChanged relies on that to pick the control
            // for a selected item.
            listBoxGroup.Items.Add(text);
            // Fills panel1 and stays hidden until its group is selected, so only one control is
            // visible at a time.
            control.Dock = DockStyle.Fill;
            control.Visible = false;
            _listControls.Add(control);
            panel1.Controls.Add(control);
        }

        /// <summary>
        /// Удаляем группу из списка и её контрол с панели
        /// </summary>
        private void RemoveListGroupControl(string text, ref UserControl control)
        {
            // Items.Remove drops the first item equal to the text, and _listControls.Remove drops
            // the control by reference. Later groups shift down by one in both lists, so their
            // indexes stay paired.
            listBoxGroup.Items.Remove(text);

            _listControls.Remove(control);
            panel1.Controls.Remove(control);
            // The control is disposed here. The caller's ref variable is set to null, but the
            // field that held the control must be cleared by the caller.
            control.Dispose();
            control = null;
        }

        /// <summary>
        ///     Заблокировать/разблокировать элементы управления модема
        /// </summary>
        protected void EnablePanelModem(bool flag)
        {
            // Ticks the use box and sets whether the server name and port fields can be edited.
            _control_modem.checkBoxModemUse.Checked = flag;
            _control_modem.textBoxServer.Enabled = flag;
            _control_modem.textBoxServerPort.Enabled = flag;
        }

        /// <summary>
        /// Shows the control at the selected index and hides the one shown before, using the index
        /// kept in _indexCurrentPanel. The caption label takes the group's text.
        /// </summary>
        private void listBoxGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            OptionsPanelPath.Text = listBoxGroup.Items[listBoxGroup.SelectedIndex].ToString();
            _listControls[_indexCurrentPanel].Visible = false;
            _indexCurrentPanel = listBoxGroup.SelectedIndex;
            _listControls[_indexCurrentPanel].Visible = true;
        }
        #endregion

        protected void SetVisibleControl(bool visible, Control control)
        {
            if (control != null) control.Visible = visible;
        }

        /// <summary>
        /// Selects the first group whose list text equals the given name. That raises the selection
        /// handler, so a check can switch to the right group before it focuses the failing field.
        /// Nothing happens if no item matches.
        /// </summary>
        protected void PressGroup(String group)
        {
            for (int i = 0; i < listBoxGroup.Items.Count; i++)
                if (listBoxGroup.Items[i].ToString() == group)
                {
                    listBoxGroup.SelectedIndex = i;
                    break;
                }
        }

        #region Проверка введенных данных
        /// <summary>
        ///     Валидация данных по настройкам активных групп
        /// </summary>
        /// 
        private bool ValidValve()
        {
            // Both valve choices must be made. A missing one switches to the valve group and
            // focuses it, without a message box.
            if (_control_valve != null)
            {
                string group = FormMain._loc.GetString("SC_valve");

                using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                {
                    if (_control_valve.cbValveGate.SelectedIndex == -1)
                    {
                        PressGroup(group);
                        _control_valve.cbValveGate.Focus();
                        return false;
                    }

                    if (_control_valve.cbValveDecrease.SelectedIndex == -1)
                    {
                        PressGroup(group);
                        _control_valve.cbValveDecrease.Focus();
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Checks the special mode's group in this order: both server addresses, the fuel, the
        /// currency, then a whole-number service point. The first failure switches to the group,
        /// focuses the field and stops.
        /// </summary>
        private bool ValidSvoyClub()
        {
            if (_control_svoyclub != null)
            {
                string group = "SvoyClub";
                using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                {
                    if (!ValidateUtils.IsIpAdress(_control_svoyclub.textBoxIpAdress1.Text))
                    {
                        PressGroup(group);
                        _control_svoyclub.textBoxIpAdress1.Focus();
                        MessageBox.Show(FormMain._loc2.GetString("SvoyClubIpAdress1"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    if (!ValidateUtils.IsIpAdress(_control_svoyclub.textBoxIpAdress2.Text))
                    {
                        PressGroup(group);
                        _control_svoyclub.textBoxIpAdress2.Focus();
                        MessageBox.Show(FormMain._loc2.GetString("SvoyClubIpAdress2"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    if (_control_svoyclub.comboBoxFuelType.SelectedIndex == -1)
                    {
                        PressGroup(group);
                        _control_svoyclub.comboBoxFuelType.Focus();
                        return false;
                    }
                    if (_control_svoyclub.comboBoxCurrency.SelectedIndex == -1)
                    {
                        PressGroup(group);
                        _control_svoyclub.comboBoxCurrency.Focus();
                        return false;
                    }
                    int servicePointNumber;
                    // GetSvoyClub converts this text with Convert.ToInt32, so it must parse here
                    // first.
                    if (!int.TryParse(_control_svoyclub.textBoxNumberTochkaUse.Text, out servicePointNumber))
                    {
                        PressGroup(group);
                        _control_svoyclub.textBoxNumberTochkaUse.Focus();
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Runs only when the device tab was built for type 4. Each dispenser needs a subtype, two
        /// sleeve addresses from 1 to 255 that differ, and both fuels.
        /// </summary>
        private bool ValidSmartTokheim()
        {
            if (_tab_smart != null && _tab_smart.Device == ControlTabSmart.ControlDevice.Tokheim)
            {
                string group = FormMain._loc.GetString("SC_parametr_trk");

                for (int i = 0; i < _tab_smart.smartTokheimControl.Count; i++)
                {
                    using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                    {
                        if (_tab_smart.smartTokheimControl[i].cbSubTypeTRK.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartTokheimControl[i].cbSubTypeTRK.Focus();
                            return false;
                        }

                        if (_tab_smart.smartTokheimControl[i].numericUpDownAddressSleeve1.Value < 1 || _tab_smart.smartTokheimControl[i].numericUpDownAddressSleeve1.Value > 255)
                        {
                            PressGroup(group);
                            _tab_smart.smartTokheimControl[i].numericUpDownAddressSleeve1.Focus();
                            return false;
                        }

                        if (_tab_smart.smartTokheimControl[i].numericUpDownAddressSleeve2.Value < 1 || _tab_smart.smartTokheimControl[i].numericUpDownAddressSleeve2.Value > 255)
                        {
                            PressGroup(group);
                            _tab_smart.smartTokheimControl[i].numericUpDownAddressSleeve2.Focus();
                            return false;
                        }

                        // Example: sleeves 3 and 3 fail with a message and focus on sleeve 1;
                        // sleeves 3 and 4 pass.
                        if (_tab_smart.smartTokheimControl[i].numericUpDownAddressSleeve1.Value == _tab_smart.smartTokheimControl[i].numericUpDownAddressSleeve2.Value)
                        {
                            PressGroup(group);
                            _tab_smart.smartTokheimControl[i].numericUpDownAddressSleeve1.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("EqualSleeve12"), 1), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartTokheimControl[i].cbFuelType1.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartTokheimControl[i].cbFuelType1.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("GilbarcoRukavTypeTuelNoSelect"), 1), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartTokheimControl[i].cbFuelType2.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartTokheimControl[i].cbFuelType2.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("GilbarcoRukavTypeTuelNoSelect"), 2), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Runs only when the device tab was built for type 3. It checks the parties choice and
        /// addresses from 1 to 16, then one fuel per counted fuel type.
        /// </summary>
        private bool ValidSmartGilbarco()
        {
            if (_tab_smart != null && _tab_smart.Device == ControlTabSmart.ControlDevice.Gilbarco)
            {
                string group = FormMain._loc.GetString("SC_parametr_trk");

                for (int i = 0; i < _tab_smart.CountDispenser; i++)
                {
                    using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                    {
                        if (_tab_smart.smartGilbarcoControl[i].comboBoxParties.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGilbarcoControl[i].comboBoxParties.Focus();
                            MessageBox.Show(FormMain._loc2.GetString("GilbarcoSelectCountParty"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartGilbarcoControl[i].numericUpDownParties1.Value < 1 || _tab_smart.smartGilbarcoControl[i].numericUpDownParties1.Value > 16)
                        {
                            PressGroup(group);
                            _tab_smart.smartGilbarcoControl[i].numericUpDownParties1.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("AddressGilbarcoError"), 1), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        // Index 1 means two parties. Only then must the second address differ from
                        // the first and lie in 1 to 16.
                        if (_tab_smart.smartGilbarcoControl[i].comboBoxParties.SelectedIndex == 1)
                        {
                            if (_tab_smart.smartGilbarcoControl[i].numericUpDownParties1.Value == _tab_smart.smartGilbarcoControl[i].numericUpDownParties2.Value)
                            {
                                PressGroup(group);
                                _tab_smart.smartGilbarcoControl[i].numericUpDownParties1.Focus();
                                MessageBox.Show(FormMain._loc2.GetString("GilbarcoAddress1EqualAddress2"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                            else
                            {
                                if (_tab_smart.smartGilbarcoControl[i].numericUpDownParties2.Value < 1 || _tab_smart.smartGilbarcoControl[i].numericUpDownParties2.Value > 16)
                                {
                                    PressGroup(group);
                                    _tab_smart.smartGilbarcoControl[i].numericUpDownParties2.Focus();
                                    MessageBox.Show(string.Format(FormMain._loc2.GetString("AddressGilbarcoError"), 2), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }
                            }
                        }
                        // The fuel count sets how many slots must be chosen. Example: a count of 3
                        // checks slots 1 to 3 and ignores 4 to 6. GetSmartGilbarco still reads all
                        // six slots, which LoadSmartGilbarco has already given a selection.
                        if (_tab_smart.smartGilbarcoControl[i].numericUpDownCountTypeFuels.Value >= 1 && _tab_smart.smartGilbarcoControl[i].cbFuelType1.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGilbarcoControl[i].cbFuelType1.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("GilbarcoRukavTypeTuelNoSelect"), 1), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartGilbarcoControl[i].numericUpDownCountTypeFuels.Value >= 2 && _tab_smart.smartGilbarcoControl[i].cbFuelType2.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGilbarcoControl[i].cbFuelType2.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("GilbarcoRukavTypeTuelNoSelect"), 2), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartGilbarcoControl[i].numericUpDownCountTypeFuels.Value >= 3 && _tab_smart.smartGilbarcoControl[i].cbFuelType3.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGilbarcoControl[i].cbFuelType3.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("GilbarcoRukavTypeTuelNoSelect"), 3), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartGilbarcoControl[i].numericUpDownCountTypeFuels.Value >= 4 && _tab_smart.smartGilbarcoControl[i].cbFuelType4.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGilbarcoControl[i].cbFuelType4.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("GilbarcoRukavTypeTuelNoSelect"), 4), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartGilbarcoControl[i].numericUpDownCountTypeFuels.Value >= 5 && _tab_smart.smartGilbarcoControl[i].cbFuelType5.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGilbarcoControl[i].cbFuelType5.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("GilbarcoRukavTypeTuelNoSelect"), 5), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartGilbarcoControl[i].numericUpDownCountTypeFuels.Value >= 6 && _tab_smart.smartGilbarcoControl[i].cbFuelType6.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGilbarcoControl[i].cbFuelType6.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("GilbarcoRukavTypeTuelNoSelect"), 6), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Runs only when the device tab was built for type 5. All eight address slots must be
        /// chosen, each slot with a non-zero address must have a fuel, and non-zero addresses must
        /// not repeat.
        /// </summary>
        private bool ValidSmartGO()
        {
            if (_tab_smart != null && _tab_smart.Device == ControlTabSmart.ControlDevice.SmartGO)
            {
                string group = FormMain._loc.GetString("SC_parametr_trk");

                for (int i = 0; i < _tab_smart.CountDispenser; i++)
                {
                    using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                    {
                        if (_tab_smart.smartGOControl[i].comboBoxAddress1.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGOControl[i].comboBoxAddress1.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("AddressSmartGO"), 1), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartGOControl[i].comboBoxAddress2.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGOControl[i].comboBoxAddress2.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("AddressSmartGO"), 2), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartGOControl[i].comboBoxAddress3.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGOControl[i].comboBoxAddress3.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("AddressSmartGO"), 3), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartGOControl[i].comboBoxAddress4.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGOControl[i].comboBoxAddress4.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("AddressSmartGO"), 4), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartGOControl[i].comboBoxAddress5.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGOControl[i].comboBoxAddress5.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("AddressSmartGO"), 5), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartGOControl[i].comboBoxAddress6.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGOControl[i].comboBoxAddress6.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("AddressSmartGO"), 6), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartGOControl[i].comboBoxAddress7.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGOControl[i].comboBoxAddress7.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("AddressSmartGO"), 7), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartGOControl[i].comboBoxAddress8.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGOControl[i].comboBoxAddress8.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("AddressSmartGO"), 8), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        // Index 0 marks an unused slot, so its fuel is not required. GetSmartGO
                        // then saves the first fuel for it.
                        if (_tab_smart.smartGOControl[i].comboBoxAddress1.SelectedIndex != 0 && _tab_smart.smartGOControl[i].comboBoxFuel1.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGOControl[i].comboBoxFuel1.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("FuelSmartGO"), 1), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartGOControl[i].comboBoxAddress2.SelectedIndex != 0 && _tab_smart.smartGOControl[i].comboBoxFuel2.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGOControl[i].comboBoxFuel2.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("FuelSmartGO"), 2), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartGOControl[i].comboBoxAddress3.SelectedIndex != 0 && _tab_smart.smartGOControl[i].comboBoxFuel3.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGOControl[i].comboBoxFuel3.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("FuelSmartGO"), 3), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartGOControl[i].comboBoxAddress4.SelectedIndex != 0 && _tab_smart.smartGOControl[i].comboBoxFuel4.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGOControl[i].comboBoxFuel4.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("FuelSmartGO"), 4), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartGOControl[i].comboBoxAddress5.SelectedIndex != 0 && _tab_smart.smartGOControl[i].comboBoxFuel5.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGOControl[i].comboBoxFuel5.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("FuelSmartGO"), 5), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartGOControl[i].comboBoxAddress6.SelectedIndex != 0 && _tab_smart.smartGOControl[i].comboBoxFuel6.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGOControl[i].comboBoxFuel6.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("FuelSmartGO"), 6), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartGOControl[i].comboBoxAddress7.SelectedIndex != 0 && _tab_smart.smartGOControl[i].comboBoxFuel7.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGOControl[i].comboBoxFuel7.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("FuelSmartGO"), 7), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        if (_tab_smart.smartGOControl[i].comboBoxAddress8.SelectedIndex != 0 && _tab_smart.smartGOControl[i].comboBoxFuel8.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smartGOControl[i].comboBoxFuel8.Focus();
                            MessageBox.Show(string.Format(FormMain._loc2.GetString("FuelSmartGO"), 8), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                }

                // Groups the eight address indexes of the first control and keeps values that
                // occur more than once.
                var result = new List<int>
                {
                    _tab_smart.smartGOControl[0].comboBoxAddress1.SelectedIndex,
                    _tab_smart.smartGOControl[0].comboBoxAddress2.SelectedIndex,
                    _tab_smart.smartGOControl[0].comboBoxAddress3.SelectedIndex,
                    _tab_smart.smartGOControl[0].comboBoxAddress4.SelectedIndex,
                    _tab_smart.smartGOControl[0].comboBoxAddress5.SelectedIndex,
                    _tab_smart.smartGOControl[0].comboBoxAddress6.SelectedIndex,
                    _tab_smart.smartGOControl[0].comboBoxAddress7.SelectedIndex,
                    _tab_smart.smartGOControl[0].comboBoxAddress8.SelectedIndex
                }.GroupBy(x => x)
                    .Where(g => g.Count() > 1)
                    .ToList();

                // Repeats of 0 are allowed because 0 marks unused slots. Example: addresses 1, 2,
                // 2, 0, 0, 0, 0, 0 fail on the repeated 2.
                for (int i = 0; i < result.Count(); i++)
                    if (result[i].Key != 0)
                    {
                        using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                        {
                            PressGroup(group);
                            _tab_smart.smartGOControl[0].comboBoxFuel1.Focus();
                            MessageBox.Show("Есть повторяющие адреса");
                            return false;
                        }
                    }
            }

            return true;
        }

        /// <summary>
        /// Runs only when the device tab was built for type 2, for each dispenser in use. Address 1
        /// must be 1 to 15. Addresses 2 to 4 and all four fuels are checked only when their
        /// controls are enabled.
        /// </summary>
        private bool ValidSmart485()
        {
            if (_tab_smart != null && _tab_smart.Device == ControlTabSmart.ControlDevice.Smart485)
            {
                string group = FormMain._loc.GetString("SC_parametr_trk");

                for (int i = 0; i < _tab_smart.CountDispenser; i++)
                {
                    using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                    {
                        if (!ValidateUtils.ValidateInt(_tab_smart.smart485Control[i].cbAddress1.Text, 1, 15))
                        {
                            PressGroup(group);
                            _tab_smart.smart485Control[i].cbAddress1.Focus();
                            MessageBox.Show(FormMain._loc2.GetString("DispenserAddrWrong"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        if (_tab_smart.smart485Control[i].cbAddress2.Enabled && !ValidateUtils.ValidateInt(_tab_smart.smart485Control[i].cbAddress2.Text, 1, 15))
                        {
                            PressGroup(group);
                            _tab_smart.smart485Control[i].cbAddress2.Focus();
                            MessageBox.Show(FormMain._loc2.GetString("DispenserAddrWrong"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        if (_tab_smart.smart485Control[i].cbAddress3.Enabled && !ValidateUtils.ValidateInt(_tab_smart.smart485Control[i].cbAddress3.Text, 1, 15))
                        {
                            PressGroup(group);
                            _tab_smart.smart485Control[i].cbAddress3.Focus();
                            MessageBox.Show(FormMain._loc2.GetString("DispenserAddrWrong"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        if (_tab_smart.smart485Control[i].cbAddress4.Enabled && !ValidateUtils.ValidateInt(_tab_smart.smart485Control[i].cbAddress4.Text, 1, 15))
                        {
                            PressGroup(group);
                            _tab_smart.smart485Control[i].cbAddress4.Focus();
                            MessageBox.Show(FormMain._loc2.GetString("DispenserAddrWrong"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        if (_tab_smart.smart485Control[i].cbFuelType1.Enabled && _tab_smart.smart485Control[i].cbFuelType1.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smart485Control[i].cbFuelType1.Focus();
                            return false;
                        }
                        if (_tab_smart.smart485Control[i].cbFuelType2.Enabled && _tab_smart.smart485Control[i].cbFuelType2.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smart485Control[i].cbFuelType2.Focus();
                            return false;
                        }
                        if (_tab_smart.smart485Control[i].cbFuelType3.Enabled && _tab_smart.smart485Control[i].cbFuelType3.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smart485Control[i].cbFuelType3.Focus();
                            return false;
                        }
                        if (_tab_smart.smart485Control[i].cbFuelType4.Enabled && _tab_smart.smart485Control[i].cbFuelType4.SelectedIndex == -1)
                        {
                            PressGroup(group);
                            _tab_smart.smart485Control[i].cbFuelType4.Focus();
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        private bool ValidSmart()
        {
            if (_tab_smart != null && _tab_smart.Device == ControlTabSmart.ControlDevice.Smart)
            {
                string group = FormMain._loc.GetString("SC_parametr_trk");

                using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                {
                }
            }

            return true;
        }

        /// <summary>
        /// Both impulse wait times must be whole numbers from 0 to 180. GetFlowrate converts them
        /// with Convert.ToInt64.
        /// </summary>
        private bool ValidFlowrate()
        {
            if (_control_flowrate != null)
            {
                string group = FormMain._loc.GetString("SC_flowrate");

                using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                {
                    if (!ValidateUtils.ValidateInt(_control_flowrate.cbFlowSensorImpulseFirstTime.Text, 0, 180))
                    {
                        PressGroup(group);
                        _control_flowrate.cbFlowSensorImpulseFirstTime.Focus();
                        MessageBox.Show(FormMain._loc2.GetString("FistImpulseWaitRangeWrong"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    if (!ValidateUtils.ValidateInt(_control_flowrate.cbFlowSensorImpulseNextTime.Text, 0, 180))
                    {
                        PressGroup(group);
                        _control_flowrate.cbFlowSensorImpulseNextTime.Focus();
                        MessageBox.Show(FormMain._loc2.GetString("NextImpulseWaitRangeWrong"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Both pump choices must be made. A missing one switches to the pump group and focuses it,
        /// without a message box.
        /// </summary>
        private bool ValidPump()
        {
            if (_control_pump != null)
            {
                string group = FormMain._loc.GetString("SC_pump");

                using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                {
                    if (_control_pump.cbControlPumpOutput.SelectedIndex == -1)
                    {
                        PressGroup(group);
                        _control_pump.cbControlPumpOutput.Focus();
                        return false;
                    }
                    if (_control_pump.cbControlPumpDelayOn.SelectedIndex == -1)
                    {
                        PressGroup(group);
                        _control_pump.cbControlPumpDelayOn.Focus();
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// When the use box is clear, the modem group always passes. Otherwise the server name must
        /// be set, the port must be 1 to 65535, and a ticked SMS restart option needs a password of
        /// exactly four characters.
        /// </summary>
        private bool ValidModem()
        {
            if (_control_modem != null)
            {
                string group = FormMain._loc.GetString("SC_modem");

                if (!_control_modem.checkBoxModemUse.Checked)
                    return true;

                using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                {
                    if (_control_modem.textBoxServer.Text == string.Empty)
                    {
                        PressGroup(group);
                        _control_modem.textBoxServer.Focus();
                        MessageBox.Show(FormMain._loc2.GetString("ServerAddressEmpty"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    if (!ValidateUtils.ValidateInt(_control_modem.textBoxServerPort.Text, 1, 65535))
                    {
                        PressGroup(group);
                        _control_modem.textBoxServerPort.Focus();
                        MessageBox.Show(FormMain._loc2.GetString("PortRangeWrong"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    if (_control_modem.checkBoxIsPwdSMSRestart.Checked && _control_modem.textBoxPwdSMSRestart.Text.Length != 4)
                    {
                        PressGroup(group);
                        _control_modem.textBoxPwdSMSRestart.Focus();
                        MessageBox.Show(FormMain._loc2.GetString("ErrorPwdSMS"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    // When the general group's selected link type has LinkType 1, the controller
                    // login and password must both be non-empty.
                    if (_control_general != null)
                        if (_control_general.linkTypeSelect != null)
                        {
                            if (_control_general.linkTypeSelect.LinkType == 1)
                            {
                                if (_control_modem.textBoxControllerLogin.Text == "")
                                {
                                    using (CenterWinDialog dialogPosition2 = new CenterWinDialog(this))
                                    {
                                        MessageBox.Show(FormMain._loc2.GetString("ErrorEmptyLoginController"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    return false;
                                }

                                if (_control_modem.textBoxControllerPassword.Text == "")
                                {
                                    using (CenterWinDialog dialogPosition2 = new CenterWinDialog(this))
                                    {
                                        MessageBox.Show(FormMain._loc2.GetString("ErrorEmptyPasswordController"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    return false;
                                }
                            }
                        }
                }
            }

            return true;
        }
        /// <summary>
        /// Counts organisations ticked in the grid. Example: MaxOrgs 3 with four ticked fails, and
        /// the message shows 4 and 3.
        /// </summary>
        private bool ValidOrgs()
        {
            if (_control_org != null)
            {
                string group = FormMain._loc.GetString("SC_orgs");
                var countOrgs = 0;

                foreach (ListOrganizations lo in _listOrgs)
                {
                    if (lo.MemberController)
                        countOrgs += 1;
                }

                if (countOrgs > _info.MaxOrgs)
                {
                    PressGroup(group);

                    using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                    {
                        MessageBox.Show(string.Format(FormMain._loc2.GetString("CountOrgsError"), countOrgs, _info.MaxOrgs), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    return false;
                }
            }
            return true;
        }



        /// <summary>
        /// Checks the four level meter rows in turn through ValidateDataOneLevelMeter, then needs a
        /// control type. The first failure switches to the level meter group.
        /// </summary>
        private bool ValidLevelMeters()
        {
            if (_control_levelmeters != null)
            {
                string group = FormMain._loc.GetString("SC_levelmeter");

                if (!ValidateDataOneLevelMeter(1, _control_levelmeters.cbLevel1, _control_levelmeters.cbLevelAddress1))
                {
                    PressGroup(group);
                    return false;
                }

                if (!ValidateDataOneLevelMeter(2, _control_levelmeters.cbLevel2, _control_levelmeters.cbLevelAddress2))
                {
                    PressGroup(group);
                    return false;
                }

                if (!ValidateDataOneLevelMeter(3, _control_levelmeters.cbLevel3, _control_levelmeters.cbLevelAddress3))
                {
                    PressGroup(group);
                    return false;
                }

                if (!ValidateDataOneLevelMeter(4, _control_levelmeters.cbLevel4, _control_levelmeters.cbLevelAddress4))
                {
                    PressGroup(group);
                    return false;
                }

                if (_control_levelmeters.cbTypeControl.SelectedIndex == -1)
                {
                    PressGroup(group);
                    _control_levelmeters.cbTypeControl.Focus();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A row must have a type. Index 0 passes with no address check. Any other type needs an
        /// address from 1 to 255, and the message names the row number.
        /// </summary>
        private bool ValidateDataOneLevelMeter(int LevelIndex, ComboBox cbLevel, ComboBox cbLevelAddress)
        {
            string group = FormMain._loc.GetString("SC_levelmeter");

            if (cbLevel.SelectedIndex == -1)
            {
                PressGroup(group);
                cbLevel.Focus();
                return false;
            }

            if (cbLevel.SelectedIndex == 0)
            {
                return true;
            }

            if (!ValidateUtils.ValidateInt(cbLevelAddress.Text, 1, 255))
            {
                PressGroup(group);
                cbLevelAddress.Focus();
                using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                {
                    MessageBox.Show(FormMain._loc2.GetString("LevelSensorAddressWrong1") +
                                    string.Format(" {0} ", LevelIndex) +
                                    FormMain._loc2.GetString("LevelSensorAddressWrong2"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs before ValidFilling in the save chain. Besides checking ranges, it stores the
        /// parsed low and full volumes in the two fields that GetFillings saves.
        /// </summary>
        private bool ValidFillings()
        {
            if (_control_filling != null)
            {
                string group = FormMain._loc.GetString("SC_filling");

                using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                {
                    // The minimum dose passes only when its text matches a combo item, so a typed
                    // value not in the list fails.
                    if (_control_filling.cbMinDoze.SelectedIndex == -1)
                    {
                        PressGroup(group);
                        _control_filling.cbMinDoze.Focus();
                        MessageBox.Show(FormMain._loc2.GetString("MinDozeRangeWrong"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    if (!ValidateUtils.ValidateInt(_control_filling.cbMaxDoze.Text, 1, 65000))
                    {
                        PressGroup(group);
                        _control_filling.cbMaxDoze.Focus();
                        MessageBox.Show(FormMain._loc2.GetString("MaxDozeRangeWrong"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    // Range 0 to 20. The parsed value goes straight into cbFillingLow, so
                    // GetFillings does not parse the text again.
                    if (!ValidateUtils.ValidateDouble(_control_filling.cbFillingLow.Text, 0, 20, out cbFillingLow))
                    {
                        PressGroup(group);
                        _control_filling.cbFillingLow.Focus();
                        MessageBox.Show(FormMain._loc2.GetString("EndPumpRangeWrong"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    // Range 0 to 2. The parsed value goes into cbFillingFull for GetFillings.
                    if (!ValidateUtils.ValidateDouble(_control_filling.cbFillingFull.Text, 0, 2, out cbFillingFull))
                    {
                        PressGroup(group);
                        _control_filling.cbFillingFull.Focus();
                        MessageBox.Show(FormMain._loc2.GetString("DozeAfterPumpRangeWrong"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    if (!ValidateUtils.ValidateInt(_control_filling.cbFillingEndAfterOffPump.Text, 0, 20))
                    {
                        PressGroup(group);
                        _control_filling.cbFillingEndAfterOffPump.Focus();
                        MessageBox.Show(FormMain._loc2.GetString("EndAfterEndPumpRangeWrong"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    if (!ValidateUtils.ValidateInt(_control_filling.cbTimeShowLastDoze.Text, 0, 255))
                    {
                        PressGroup(group);
                        _control_filling.cbTimeShowLastDoze.Focus();
                        MessageBox.Show(FormMain._loc2.GetString("FillIndicationTimeRangeWrong"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Runs only when both the users and cars groups exist. Ticked users and ticked cars count
        /// toward one limit. Example: MaxUsers 100 with 80 users and 25 cars gives 105 and fails.
        /// </summary>
        private bool ValidUsersAndCars()
        {
            if (_control_car != null && _control_user != null)
            {
                var countUsersAndCars = 0;

                foreach (ListUsers lu in _listUser)
                {
                    if (lu.MemberController)
                        countUsersAndCars +=1;
                }

                foreach (ListCars lu in _listCars)
                {
                    if (lu.MemberController)
                        countUsersAndCars += 1;
                }

                if (countUsersAndCars > _info.MaxUsers)
                {
                    PressGroup(FormMain._loc.GetString("SC_users"));

                    using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                    {
                        MessageBox.Show(string.Format(FormMain._loc2.GetString("MaxUserCountExceeded1") +
                                                        "\r\n" + FormMain._loc2.GetString("MaxUserCountExceeded2") +
                                                        " - {0}[{1}].\r\n\r\n" + FormMain._loc2.GetString("MaxUserCountExceeded3") +
                                                        "\r\n" + FormMain._loc2.GetString("MaxUserCountExceeded4"), _info.MaxUsers, countUsersAndCars),
                        FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }
            }
            return true;
        }

        private bool ValidButton()
        {
            if (_control_button != null)
            {
                string group = FormMain._loc.GetString("SC_button_start_stop");
            }
            return true;
        }

        /// <summary>
        /// Impulses per litre must be 1 to 400, and the adjusting factor must be 0.8 to 1.2.
        /// GetMetrology stores the factor times 10000.
        /// </summary>
        private bool ValidMetrology()
        {
            if (_control_metrology != null)
            {
                string group = FormMain._loc.GetString("SC_metrologia");

                using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                {
                    if (!ValidateUtils.ValidateInt(_control_metrology.cbImpulseOnLitr.Text, 1, 400))
                    {
                        PressGroup(group);
                        _control_metrology.cbImpulseOnLitr.Focus();
                        MessageBox.Show(FormMain._loc2.GetString("ImpulsePerLitreRangeWrong"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    if (!ValidateUtils.ValidateFloat(_control_metrology.cbAdjustingFactor.Text, 0.8f, 1.2f))
                    {
                        PressGroup(group);
                        _control_metrology.cbAdjustingFactor.Focus();
                        MessageBox.Show(FormMain._loc2.GetString("AdjustmentFactorRangeWrong"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Runs after ValidFillings in the save chain. It adds the check that a fuel type is shown,
        /// and repeats the same range checks on the dose, volume and time fields.
        /// </summary>
        private bool ValidFilling()
        {
            if (_control_filling != null)
            {
                string group = FormMain._loc.GetString("SC_filling");

                if (_control_filling.cbFuelType.Text == string.Empty)
                {
                    PressGroup(group);
                    _control_filling.cbFuelType.Focus();
                    using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                    {
                        MessageBox.Show(FormMain._loc2.GetString("ErrorFuelTypeChange"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }

                if (!ValidateUtils.ValidateInt(_control_filling.cbMaxDoze.Text, 1, 65000))
                {
                    PressGroup(group);
                    _control_filling.cbMaxDoze.Focus();
                    using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                    {
                        MessageBox.Show(FormMain._loc2.GetString("MaxDozeRangeWrong"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }

                if (!ValidateUtils.ValidateDouble(_control_filling.cbFillingLow.Text, 0, 20))
                {
                    PressGroup(group);
                    _control_filling.cbFillingLow.Focus();
                    using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                    {
                        MessageBox.Show(FormMain._loc2.GetString("EndPumpRangeWrong"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }

                if (!ValidateUtils.ValidateDouble(_control_filling.cbFillingFull.Text, 0, 2))
                {
                    PressGroup(group);
                    _control_filling.cbFillingFull.Focus();
                    using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                    {
                        MessageBox.Show(FormMain._loc2.GetString("DozeAfterPumpRangeWrong"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }

                if (!ValidateUtils.ValidateInt(_control_filling.cbFillingEndAfterOffPump.Text, 0, 20))
                {
                    PressGroup(group);
                    _control_filling.cbFillingEndAfterOffPump.Focus();
                    using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                    {
                        MessageBox.Show(FormMain._loc2.GetString("EndAfterEndPumpRangeWrong"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }

                if (!ValidateUtils.ValidateInt(_control_filling.cbTimeShowLastDoze.Text, 0, 255))
                {
                    PressGroup(group);
                    _control_filling.cbTimeShowLastDoze.Focus();
                    using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                    {
                        MessageBox.Show(FormMain._loc2.GetString("FillIndicationTimeRangeWrong"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// All four inputs need a choice. At most one input may use the third choice or later, and
        /// when one does, the button duration must be a non-zero multiple of 100.
        /// </summary>
        private bool ValidOpening()
        {
            if (_control_opening != null)
            {
                string group = FormMain._loc.GetString("SC_external_inputs");
                int indexMayRunningCounterDose = 0;
                using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                {
                    if (_control_opening.comboBox_external_type_in1.SelectedIndex == -1)
                    {
                        PressGroup(group);
                        _control_opening.comboBox_external_type_in1.Focus();
                        return false;
                    }

                    if (_control_opening.comboBox_external_type_in2.SelectedIndex == -1)
                    {
                        PressGroup(group);
                        _control_opening.comboBox_external_type_in2.Focus();
                        return false;
                    }

                    if (_control_opening.comboBox_external_type_in3.SelectedIndex == -1)
                    {
                        PressGroup(group);
                        _control_opening.comboBox_external_type_in3.Focus();
                        return false;
                    }

                    if (_control_opening.comboBox_external_type_in4.SelectedIndex == -1)
                    {
                        PressGroup(group);
                        _control_opening.comboBox_external_type_in4.Focus();
                        return false;
                    }

                    if (_control_opening.comboBox_external_type_in1.SelectedIndex > 1)
                        indexMayRunningCounterDose++;
                    if (_control_opening.comboBox_external_type_in2.SelectedIndex > 1)
                        indexMayRunningCounterDose++;
                    if (_control_opening.comboBox_external_type_in3.SelectedIndex > 1)
                        indexMayRunningCounterDose++;
                    if (_control_opening.comboBox_external_type_in4.SelectedIndex > 1)
                        indexMayRunningCounterDose++;
                    if (indexMayRunningCounterDose > 1)
                    {
                        PressGroup(group);
                        MessageBox.Show(FormMain._loc2.GetString("ErrorOpenningComboBoxExternalTypeIn"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    
                    // Example: a duration of 250 fails the multiple-of-100 test, 0 fails the
                    // non-zero test, and 300 passes.
                    if (indexMayRunningCounterDose == 1)
                    {
                        var BD = Convert.ToInt32(_control_opening.cbButtonDuration.Text);
                        if (BD % 100 != 0)
                        {
                            PressGroup(group);
                            _control_opening.cbButtonDuration.Focus();
                            MessageBox.Show(FormMain._loc2.GetString("ErrorButtonDuration"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        if (BD == 0)
                        {
                            PressGroup(group);
                            _control_opening.cbButtonDuration.Focus();
                            MessageBox.Show(FormMain._loc2.GetString("ErrorButtonDurationNotNull"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The work mode and RFID mode must both be chosen. GetGeneral maps both into row 0 of
        /// _trk_smart.
        /// </summary>
        private bool ValidGeneral()
        {
            if (_control_general != null)
            {
                string group = FormMain._loc.GetString("SC_general");

                using (CenterWinDialog dialogPosition = new CenterWinDialog(this))
                {
                    if (_control_general.comboBoxModeWork.SelectedIndex == -1)
                    {
                        PressGroup(group);
                        _control_general.comboBoxModeWork.Focus();
                        MessageBox.Show(FormMain._loc2.GetString("ErrorChangeModeWorkController"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    if (_control_general.comboBoxRfid.SelectedIndex == -1)
                    {
                        PressGroup(group);
                        _control_general.comboBoxRfid.Focus();
                        MessageBox.Show(FormMain._loc2.GetString("ErrorChangeRfidController"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion

        #region Взятие информации с формы
        /// <summary>
        ///     Взятие информации с формы по кнопкам Старт/Стоп
        /// </summary>
        private void GetButton()
        {
            // Writes row 0's start button code: 0 when the enable box is clear, 1 or 17 for the
            // with-dose item depending on the level meter box, and 2 for the second item.
            if (_control_button != null)
            {
                if (_control_button.checkBox1.Checked)
                    switch (_control_button.comboBoxTypeButtonRun.SelectedIndex)
                    {
                        case 0:
                            if (_control_button.checkBoxViewLevelMeter.Checked)
                                _trk_smart[0].RunFromStartButton = 17;
                            else
                                _trk_smart[0].RunFromStartButton = 1;
                            break;
                        case 1:
                            _trk_smart[0].RunFromStartButton = 2;
                            break;
                    }
                else
                    _trk_smart[0].RunFromStartButton = 0;
            }
        }

        /// <summary>
        ///     Взятие информации с формы по клапанам
        /// </summary>
        private void GetValve()
        {
            // The combo indexes are stored as the valve control codes. ValidValve has already
            // rejected -1.
            if (_control_valve != null)
            {
                _trk_mech.ValveGateControl = _control_valve.cbValveGate.SelectedIndex;
                _trk_mech.ValveDecreaseControl = _control_valve.cbValveDecrease.SelectedIndex;
            }
        }

        /// <summary>
        ///     Взятие информации с формы по настройкам насоса.
        /// </summary>
        private void GetPump()
        {
            if (_control_pump != null)
            {
                _trk_mech.PumpControlOutput = _control_pump.cbControlPumpOutput.SelectedIndex;
                _trk_mech.PumpStartDelay = _control_pump.cbControlPumpDelayOn.SelectedIndex;
            }
        }

        /// <summary>
        ///     Взятие информации с формы по настройкам заправки.
        /// </summary>
        private void GetFillings()
        {
            // Converts the text fields, stores the volumes parsed by ValidFillings, and maps the
            // fuel index to its id in _fuels.
            if (_control_filling != null)
            {
                _trk_mech.DozeMin = Convert.ToInt64(_control_filling.cbMinDoze.Text);
                _trk_mech.DozeMax = Convert.ToInt64(_control_filling.cbMaxDoze.Text);
                _trk_mech.VolumeBeforeStop = cbFillingLow;
                _trk_mech.VolumeAfterStart = cbFillingFull;
                _trk_mech.DelayDozeStopAfterPumpOff = Convert.ToInt64(_control_filling.cbFillingEndAfterOffPump.Text);
                _trk_mech.TimeShowLastDoze = Convert.ToInt64(_control_filling.cbTimeShowLastDoze.Text);
                _trk_mech.StopIfErrorFlowSensor = _control_filling.cbFillingErrorFlowSensor.Checked ? 1 : 0;
                // The combo index maps to _fuels. For type 5, GetSmartGO runs later in the save
                // and overwrites this FuelType with the fuel of address slot 1.
                _trk_mech.FuelType = _fuels[_control_filling.cbFuelType.SelectedIndex].Id;
            }
        }

        /// <summary>
        ///     Взятие информации с формы по настройкам расходомера.
        /// </summary>
        private void GetFlowrate()
        {
            // Maps the selected item text back to the sensor code: none 0, one channel 1, type 5
            // gives 5, two channel 2. Any other text is saved as 0.
            if (_control_flowrate != null)
            {
                var flow0 = FormMain._loc.GetString("SC_flowrate_notconnection"); // отсутствует
                var flow1 = FormMain._loc.GetString("SC_flowrate_impulsonechannel"); // 1 канал импульсный
                var flow5 = FormMain._loc.GetString("SC_flowrate_type5"); // Тип 5
                var flow2 = FormMain._loc.GetString("SC_flowrate_twochannel"); // 2-х канальный
                var flowSelected = _control_flowrate.cbFlowSensorType.SelectedItem.ToString();
                if (flowSelected == flow0) _trk_mech.FlowSensorType = 0;
                else if (flowSelected == flow1) _trk_mech.FlowSensorType = 1;
                else if (flowSelected == flow5) _trk_mech.FlowSensorType = 5;
                else if (flowSelected == flow2) _trk_mech.FlowSensorType = 2;
                else _trk_mech.FlowSensorType = 0;
                _trk_mech.FlowSensorCounterType = _control_flowrate.cbFlowSensorCounterType.SelectedIndex;
                _trk_mech.FlowSensorImpulseFirstTime = Convert.ToInt64(_control_flowrate.cbFlowSensorImpulseFirstTime.Text);
                _trk_mech.FlowSensorImpulseNextTime = Convert.ToInt64(_control_flowrate.cbFlowSensorImpulseNextTime.Text);
                _trk_mech.address_flowrate = (long)_control_flowrate.numericUpDownAddressFlowrate.Value;
            }
        }

        /// <summary>
        ///     Чтение информации по уровнемерам
        /// </summary>

        private void GetLevelMeters()
        {
            // Expects LevelMetesrList to hold at least four entries, one per meter row. A row with
            // type index 0 is saved with address 1 and its address box is not parsed.
            if (_control_levelmeters != null)
            {
                LevelMetesrList[0].Type = _control_levelmeters.cbLevel1.SelectedIndex;
                if (_control_levelmeters.cbLevel1.SelectedIndex != 0)
                    LevelMetesrList[0].Address = Convert.ToInt32(_control_levelmeters.cbLevelAddress1.Text);
                else LevelMetesrList[0].Address = 1;
                LevelMetesrList[1].Type = _control_levelmeters.cbLevel2.SelectedIndex;
                if (_control_levelmeters.cbLevel2.SelectedIndex != 0)
                    LevelMetesrList[1].Address = Convert.ToInt32(_control_levelmeters.cbLevelAddress2.Text);
                else LevelMetesrList[1].Address = 1;
                LevelMetesrList[2].Type = _control_levelmeters.cbLevel3.SelectedIndex;
                if (_control_levelmeters.cbLevel3.SelectedIndex != 0)
                    LevelMetesrList[2].Address = Convert.ToInt32(_control_levelmeters.cbLevelAddress3.Text);
                else LevelMetesrList[2].Address = 1;
                LevelMetesrList[3].Type = _control_levelmeters.cbLevel4.SelectedIndex;
                if (_control_levelmeters.cbLevel4.SelectedIndex != 0)
                    LevelMetesrList[3].Address = Convert.ToInt32(_control_levelmeters.cbLevelAddress4.Text);
                else LevelMetesrList[3].Address = 1;
                // Takes the control's parameter list as the new LevelMetersParamList. AutoWrite
                // below is set on entry 0 of that list.
                LevelMetersParamList = _control_levelmeters.LevelMetersParamList;
                _controller.ControlLevel = _control_levelmeters.cbTypeControl.SelectedIndex;

                // A ticked timer adds 32768 to the timer value. Example: 60 is saved as 32828 when
                // ticked and as 60 when not.
                if (_control_levelmeters.checkBoxTimer.Checked)
                    LevelMetersParamList[0].AutoWrite = (long)(32768M + _control_levelmeters.numericUpDownValueTimer.Value);
                else
                    LevelMetersParamList[0].AutoWrite = (long)_control_levelmeters.numericUpDownValueTimer.Value;
            }
        }

        /// <summary>
        ///     Взятие информации с формы по настройкам метрологии.
        /// </summary>
        private void GetMetrology()
        {
            if (_control_metrology != null)
            {
                _trk_mech.ImpulseCount = Convert.ToInt64(_control_metrology.cbImpulseOnLitr.Text);
                // Turns a comma into a dot, parses with the form's number format and scales by
                // 10000. Example: 1,0250 becomes 1.025 and then 10250.
                _trk_mech.AdjustingFactor = Convert.ToInt64(Convert.ToDouble(_control_metrology.cbAdjustingFactor.Text.Replace(",", "."), FormMain.formatInfo) * 10000);
            }
        }

        /// <summary>
        ///     Взятие информации с формы по настройкам модема.
        /// </summary>
        private void GetModem()
        {
            if (_control_modem != null)
            {
                // HasModem follows the use box. When the box is clear, the GPRS fields and SMS
                // password are emptied and bit 0 of ServerPing is set. Server name and port are
                // kept.
                _info.HasModem = _control_modem.checkBoxModemUse.Checked ? 1 : 0;
                if (_info.HasModem == 0)
                {
                    _modem.GprsApn = string.Empty;
                    _modem.GprsUser = string.Empty;
                    _modem.GprsPassword = string.Empty;
                    _modem.ServerPing = _modem.ServerPing | 1;
                    _modem.SMSRestartPwd = string.Empty;
                }
                else
                {
                    _modem.GprsApn = _control_modem.textBoxAPN.Text;
                    _modem.GprsUser = _control_modem.textBoxUser.Text;
                    _modem.GprsPassword = _control_modem.textBoxPassword.Text;
                    _modem.ServerName = _control_modem.textBoxServer.Text;
                    _modem.ServerPort = Convert.ToInt32(_control_modem.textBoxServerPort.Text);

                    // Clears bit 0 of ServerPing with the mask, leaving the other bits unchanged.
                    if (_control_modem.checkBoxModemUse.Checked)
                        _modem.ServerPing = _modem.ServerPing & 0xFFFFFFFE;
                    else
                        _modem.ServerPing = _modem.ServerPing | 1;

                    _modem.SMSRestartPwd = _control_modem.textBoxPwdSMSRestart.Text;
                }

                // The controller login and password are saved in both branches, so they are stored
                // even when the modem is unused.
                _controller.LoginController = _control_modem.textBoxControllerLogin.Text;
                _controller.PasswordController = _control_modem.textBoxControllerPassword.Text;
            }
        }

        /// <summary>
        ///     Взятие информации с формы по настройкам событий.
        /// </summary>
        /// 
        private void GetOpening()
        {
            if (_control_opening != null)
            {
                // Input choices are stored as their indexes, the same codes LoadOpening used as
                // indexes.
                _trk_mech.IN_1 = _control_opening.comboBox_external_type_in1.SelectedIndex;
                _trk_mech.IN_2 = _control_opening.comboBox_external_type_in2.SelectedIndex;
                _trk_mech.IN_3 = _control_opening.comboBox_external_type_in3.SelectedIndex;
                _trk_mech.IN_4 = _control_opening.comboBox_external_type_in4.SelectedIndex;
                // A zero duration keeps the stored ButtonDuration. Only a non-zero value replaces
                // it.
                var BD = Convert.ToInt32(_control_opening.cbButtonDuration.Text);
                if (BD != 0)
                    _trk_mech.ButtonDuration = BD;
            }
        }
        /// <summary>
        ///  Взятие информации с формы по настройкам ТРК SMART
        /// </summary>
        private void GetSmart()
        {
            // Runs only for the type 1 tab. For each dispenser in use it saves fuel ids, the
            // packed InterfaceTrk, eight addresses and a fixed speed of 4800.
            if (_tab_smart != null && _tab_smart.Device == ControlTabSmart.ControlDevice.Smart)
            {
                _trk_mech.CountDispenser = _tab_smart.CountDispenser;

                for (var i = 0; i < _tab_smart.CountDispenser; i++)
                {
                    _trk_smart[i].FuelType1 = _fuels[_tab_smart.smartControl[i].cbFuelType1.SelectedIndex].Id;
                    _trk_smart[i].FuelType2 = _fuels[_tab_smart.smartControl[i].cbFuelType2.SelectedIndex].Id;
                    _trk_smart[i].FuelType3 = _fuels[_tab_smart.smartControl[i].cbFuelType3.SelectedIndex].Id;
                    _trk_smart[i].FuelType4 = _fuels[_tab_smart.smartControl[i].cbFuelType4.SelectedIndex].Id;
                    // Packs bit 0 = parties index, bits 1 to 3 = fuel count minus one, bit 4 and
                    // bit 5 = the two checkboxes. Example: parties 1, 3 fuels and both boxes
                    // ticked give 1 + 4 + 16 + 32 = 53.
                    _trk_smart[i].InterfaceTrk = _tab_smart.smartControl[i].comboBoxParties.SelectedIndex +
                                                   (byte)((((int)_tab_smart.smartControl[i].numericUpDownCountTypeFuels.Value - 1)) << 1) +
                                                   (byte)(Convert.ToInt32(_tab_smart.smartControl[i].checkBoxGerkon.Checked) << 4) +
                                                   (byte)(Convert.ToInt32(_tab_smart.smartControl[i].checkBoxButtonStart.Checked) << 5);
                    _trk_smart[i].Address = (long)_tab_smart.smartControl[i].numericUpDownAddress1.Value;
                    _trk_smart[i].Address2 = (long)_tab_smart.smartControl[i].numericUpDownAddress2.Value;
                    _trk_smart[i].Address3 = (long)_tab_smart.smartControl[i].numericUpDownAddress3.Value;
                    _trk_smart[i].Address4 = (long)_tab_smart.smartControl[i].numericUpDownAddress4.Value;
                    _trk_smart[i].Address5 = (long)_tab_smart.smartControl[i].numericUpDownAddress5.Value;
                    _trk_smart[i].Address6 = (long)_tab_smart.smartControl[i].numericUpDownAddress6.Value;
                    _trk_smart[i].Address7 = (long)_tab_smart.smartControl[i].numericUpDownAddress7.Value;
                    _trk_smart[i].Address8 = (long)_tab_smart.smartControl[i].numericUpDownAddress8.Value;
                    _trk_smart[i].Speed = 4800;
                }
            }
        }
        /// <summary>
        /// Runs only for the type 2 tab, for each dispenser in use. It saves the subtype index and
        /// four addresses, zeroes addresses and fuels 5 to 8, and fixes the speed at 4800.
        /// </summary>
        private void GetSmart485()
        {
            if (_tab_smart != null && _tab_smart.Device == ControlTabSmart.ControlDevice.Smart485)
            {
                _trk_mech.CountDispenser = _tab_smart.CountDispenser;
                for (var i = 0; i < _tab_smart.CountDispenser; i++)
                {
                    _trk_smart[i].SubType = _tab_smart.smart485Control[i].cbSubTypeTRK.SelectedIndex;

                    _trk_smart[i].Address = Convert.ToInt32(_tab_smart.smart485Control[i].cbAddress1.Text);
                    _trk_smart[i].Address2 = Convert.ToInt32(_tab_smart.smart485Control[i].cbAddress2.Text);
                    _trk_smart[i].Address3 = Convert.ToInt32(_tab_smart.smart485Control[i].cbAddress3.Text);
                    _trk_smart[i].Address4 = Convert.ToInt32(_tab_smart.smart485Control[i].cbAddress4.Text);
                    _trk_smart[i].Address5 = 0;
                    _trk_smart[i].Address6 = 0;
                    _trk_smart[i].Address7 = 0;
                    _trk_smart[i].Address8 = 0;
                    // Disabled fuel combos are skipped, so their stored fuel ids stay as loaded.
                    // That is the case for all four combos in the special work mode.
                    if (_tab_smart.smart485Control[i].cbFuelType1.Enabled)
                        _trk_smart[i].FuelType1 = _fuels[_tab_smart.smart485Control[i].cbFuelType1.SelectedIndex].Id;
                    if (_tab_smart.smart485Control[i].cbFuelType2.Enabled)
                        _trk_smart[i].FuelType2 = _fuels[_tab_smart.smart485Control[i].cbFuelType2.SelectedIndex].Id;
                    if (_tab_smart.smart485Control[i].cbFuelType3.Enabled)
                        _trk_smart[i].FuelType3 = _fuels[_tab_smart.smart485Control[i].cbFuelType3.SelectedIndex].Id;
                    if (_tab_smart.smart485Control[i].cbFuelType4.Enabled)
                        _trk_smart[i].FuelType4 = _fuels[_tab_smart.smart485Control[i].cbFuelType4.SelectedIndex].Id;
                    _trk_smart[i].FuelType5 = 0;
                    _trk_smart[i].FuelType6 = 0;
                    _trk_smart[i].FuelType7 = 0;
                    _trk_smart[i].FuelType8 = 0;
                    _trk_smart[i].Speed = 4800;
                }
            }
        }
        /// <summary>
        /// Runs only for the type 3 tab. It stores fixed values 5 to 8 in addresses 5 to 8, six
        /// fuel ids, and the party addresses, which are also copied into Address and Address2.
        /// </summary>
        private void GetSmartGilbarco()
        {
            if (_tab_smart != null && _tab_smart.Device == ControlTabSmart.ControlDevice.Gilbarco)
            {
                _trk_mech.CountDispenser = _tab_smart.CountDispenser;
                for (var i = 0; i < _tab_smart.CountDispenser; i++)
                {
                    _trk_smart[i].Type = _tab_smart.smartGilbarcoControl[i].cbTypeTPK.SelectedIndex;
                    _trk_smart[i].SubType = _tab_smart.smartGilbarcoControl[i].cbSubTypeTRK.SelectedIndex;

                    _trk_smart[i].Address5 = 5;
                    _trk_smart[i].Address6 = 6;
                    _trk_smart[i].Address7 = 7;
                    _trk_smart[i].Address8 = 8;
                    _trk_smart[i].FuelType1 = _fuels[_tab_smart.smartGilbarcoControl[i].cbFuelType1.SelectedIndex].Id;
                    _trk_smart[i].FuelType2 = _fuels[_tab_smart.smartGilbarcoControl[i].cbFuelType2.SelectedIndex].Id;
                    _trk_smart[i].FuelType3 = _fuels[_tab_smart.smartGilbarcoControl[i].cbFuelType3.SelectedIndex].Id;
                    _trk_smart[i].FuelType4 = _fuels[_tab_smart.smartGilbarcoControl[i].cbFuelType4.SelectedIndex].Id;
                    _trk_smart[i].FuelType5 = _fuels[_tab_smart.smartGilbarcoControl[i].cbFuelType5.SelectedIndex].Id;
                    _trk_smart[i].FuelType6 = _fuels[_tab_smart.smartGilbarcoControl[i].cbFuelType6.SelectedIndex].Id;
                    _trk_smart[i].FuelType7 = 0;
                    _trk_smart[i].FuelType8 = 0;
                    
                    _trk_smart[i].AddressParty1 = Convert.ToInt64(_tab_smart.smartGilbarcoControl[i].numericUpDownParties1.Value);
                    _trk_smart[i].AddressParty2 = Convert.ToInt64(_tab_smart.smartGilbarcoControl[i].numericUpDownParties2.Value);
                    _trk_smart[i].CountParty = _tab_smart.smartGilbarcoControl[i].comboBoxParties.SelectedIndex;
                    _trk_smart[i].CountTypeFuel = Convert.ToInt64(_tab_smart.smartGilbarcoControl[i].numericUpDownCountTypeFuels.Value);
                    // Packs the parties index in bit 0 and the fuel count times 2 above it.
                    // Example: two parties (index 1) and 3 fuels give 1 + 6 = 7, which
                    // LoadSmartGilbarco decodes back to 3 fuels and index 1.
                    _trk_smart[i].InterfaceTrk = _tab_smart.smartGilbarcoControl[i].comboBoxParties.SelectedIndex + (int)_tab_smart.smartGilbarcoControl[i].numericUpDownCountTypeFuels.Value * 2;
                    _trk_smart[i].Address = _trk_smart[i].AddressParty1;
                    _trk_smart[i].Address2 = _trk_smart[i].AddressParty2;
                }
            }
        }
        /// <summary>
        /// Runs only for the type 4 tab. Subtype index 0 is saved as SubType 2 with InterfaceTrk 1,
        /// and index 1 as SubType 1 with InterfaceTrk 0, the reverse of the load mapping.
        /// </summary>
        private void GetSmartTokheim()
        {
            if (_tab_smart != null && _tab_smart.Device == ControlTabSmart.ControlDevice.Tokheim)
            {
                _trk_mech.CountDispenser = _tab_smart.CountDispenser;
                for (var i = 0; i < _tab_smart.CountDispenser; i++)
                {
                    switch (_tab_smart.smartTokheimControl[i].cbSubTypeTRK.SelectedIndex)
                    {
                        case 0:
                            _trk_smart[i].SubType = 2;
                            _trk_smart[i].InterfaceTrk = 1;
                            break;
                        case 1:
                            _trk_smart[i].SubType = 1;
                            _trk_smart[i].InterfaceTrk = 0;
                            break;
                    }

                    _trk_smart[i].Address5 = 5;
                    _trk_smart[i].Address6 = 6;
                    _trk_smart[i].Address7 = 7;
                    _trk_smart[i].Address8 = 8;
                    _trk_smart[i].Address = (long)_tab_smart.smartTokheimControl[i].numericUpDownAddressSleeve1.Value;
                    _trk_smart[i].Address2 = (long)_tab_smart.smartTokheimControl[i].numericUpDownAddressSleeve2.Value;
                    _trk_smart[i].FuelType1 = _fuels[_tab_smart.smartTokheimControl[i].cbFuelType1.SelectedIndex].Id;
                    _trk_smart[i].FuelType2 = _fuels[_tab_smart.smartTokheimControl[i].cbFuelType2.SelectedIndex].Id;
                    _trk_smart[i].FuelType7 = 0;
                    _trk_smart[i].FuelType8 = 0;
                }
            }
        }
        /// <summary>
        /// Runs only for the type 5 tab. The dispenser count comes from the first dispenser
        /// control, the eight address indexes are stored as addresses, and each slot's fuel is
        /// saved.
        /// </summary>
        private void GetSmartGO()
        {
            if (_tab_smart != null && _tab_smart.Device == ControlTabSmart.ControlDevice.SmartGO)
            {
                _trk_mech.CountDispenser = _tab_smart.smartGOControl[0].CountDispencer;
                for (var i = 0; i < _tab_smart.CountDispenser; i++)
                {
                    _trk_smart[i].Address = _tab_smart.smartGOControl[i].comboBoxAddress1.SelectedIndex;
                    _trk_smart[i].Address2 = _tab_smart.smartGOControl[i].comboBoxAddress2.SelectedIndex;
                    _trk_smart[i].Address3 = _tab_smart.smartGOControl[i].comboBoxAddress3.SelectedIndex;
                    _trk_smart[i].Address4 = _tab_smart.smartGOControl[i].comboBoxAddress4.SelectedIndex;
                    _trk_smart[i].Address5 = _tab_smart.smartGOControl[i].comboBoxAddress5.SelectedIndex;
                    _trk_smart[i].Address6 = _tab_smart.smartGOControl[i].comboBoxAddress6.SelectedIndex;
                    _trk_smart[i].Address7 = _tab_smart.smartGOControl[i].comboBoxAddress7.SelectedIndex;
                    _trk_smart[i].Address8 = _tab_smart.smartGOControl[i].comboBoxAddress8.SelectedIndex;

                    // Slot 1's fuel goes to the mechanical record's FuelType, matching
                    // LoadSmartGO. Any slot with address index 0 is saved with the first fuel in
                    // _fuels.
                    if (_tab_smart.smartGOControl[i].comboBoxAddress1.SelectedIndex == 0)
                    {
                        _trk_mech.FuelType = _fuels[0].Id;
                    }
                    else
                    {
                        _trk_mech.FuelType = _fuels[_tab_smart.smartGOControl[i].comboBoxFuel1.SelectedIndex].Id;
                    }

                    if (_tab_smart.smartGOControl[i].comboBoxAddress2.SelectedIndex == 0)
                    {
                        _trk_smart[i].FuelType2 = _fuels[0].Id;
                    }
                    else
                    {
                        _trk_smart[i].FuelType2 = _fuels[_tab_smart.smartGOControl[i].comboBoxFuel2.SelectedIndex].Id;
                    }

                    if (_tab_smart.smartGOControl[i].comboBoxAddress3.SelectedIndex == 0)
                    {
                        _trk_smart[i].FuelType3 = _fuels[0].Id;
                    }
                    else
                    {
                        _trk_smart[i].FuelType3 = _fuels[_tab_smart.smartGOControl[i].comboBoxFuel3.SelectedIndex].Id;
                    }

                    if (_tab_smart.smartGOControl[i].comboBoxAddress4.SelectedIndex == 0)
                    {
                        _trk_smart[i].FuelType4 = _fuels[0].Id;
                    }
                    else
                    {
                        _trk_smart[i].FuelType4 = _fuels[_tab_smart.smartGOControl[i].comboBoxFuel4.SelectedIndex].Id;
                    }

                    if (_tab_smart.smartGOControl[i].comboBoxAddress5.SelectedIndex == 0)
                    {
                        _trk_smart[i].FuelType5 = _fuels[0].Id;
                    }
                    else
                    {
                        _trk_smart[i].FuelType5 = _fuels[_tab_smart.smartGOControl[i].comboBoxFuel5.SelectedIndex].Id;
                    }

                    if (_tab_smart.smartGOControl[i].comboBoxAddress6.SelectedIndex == 0)
                    {
                        _trk_smart[i].FuelType6 = _fuels[0].Id;
                    }
                    else
                    {
                        _trk_smart[i].FuelType6 = _fuels[_tab_smart.smartGOControl[i].comboBoxFuel6.SelectedIndex].Id;
                    }

                    if (_tab_smart.smartGOControl[i].comboBoxAddress7.SelectedIndex == 0)
                    {
                        _trk_smart[i].FuelType7 = _fuels[0].Id;
                    }
                    else
                    {
                        _trk_smart[i].FuelType7 = _fuels[_tab_smart.smartGOControl[i].comboBoxFuel7.SelectedIndex].Id;
                    }

                    if (_tab_smart.smartGOControl[i].comboBoxAddress8.SelectedIndex == 0)
                    {
                        _trk_smart[i].FuelType8 = _fuels[0].Id;
                    }
                    else
                    {
                        _trk_smart[i].FuelType8 = _fuels[_tab_smart.smartGOControl[i].comboBoxFuel8.SelectedIndex].Id;
                    }
                }
            }
        }

        /// <summary>
        ///     Взятие информации с формы по настройкам Свой-Клуб.
        /// </summary>
        private void GetSvoyClub()
        {
            // Converts the group's fields into the mechanical record's fields. ValidSvoyClub has
            // already ensured that the service point parses and that fuel and currency are chosen.
            if (_control_svoyclub != null)
            {
                _trk_mech.SvoyClubServicePointNumber = Convert.ToInt32(_control_svoyclub.textBoxNumberTochkaUse.Text);
                _trk_mech.SvoyClubServer1 = _control_svoyclub.textBoxIpAdress1.Text;
                _trk_mech.SvoyClubServer2 = _control_svoyclub.textBoxIpAdress2.Text;
                _trk_mech.SvoyClubPort1 = Convert.ToInt32(_control_svoyclub.numericUpDownPort1.Value);
                _trk_mech.SvoyClubPort2 = Convert.ToInt32(_control_svoyclub.numericUpDownPort2.Value);
                _trk_mech.SvoyClubCurrency = Convert.ToByte(_control_svoyclub.comboBoxCurrency.SelectedIndex + 1);
                _trk_mech.SvoyClubTimeoutConnection = Convert.ToByte(_control_svoyclub.numericUpDownTimeoutConnection.Value);
                _trk_mech.SvoyClubTimeoutShowError = Convert.ToByte(_control_svoyclub.numericUpDownTimeoutShowError.Value);
                // Rebuilds the settings value from the three checked items: item 0 adds 1, item 1
                // adds 2, item 2 adds 4.
                _trk_mech.SvoyClubSettingsInterfaceUser =
                    (Convert.ToBoolean(_control_svoyclub.checkedListBoxSettingsInterfaceUser.GetItemChecked(0)) ? 1 : 0) +
                    (Convert.ToBoolean(_control_svoyclub.checkedListBoxSettingsInterfaceUser.GetItemChecked(1)) ? 2 : 0) +
                    (Convert.ToBoolean(_control_svoyclub.checkedListBoxSettingsInterfaceUser.GetItemChecked(2)) ? 4 : 0);

                // выбранный тип нефтепродукта для Свой-Клуба находим по ID типа, который соответсвует индексу в БД
                _trk_mech.SvoyClubFuelType = Convert.ToInt16(_fuels[_control_svoyclub.comboBoxFuelType.SelectedIndex].Id);
            }
        }

        /// <summary>
        ///     Взятие информации с формы по настройкам пользователей
        /// </summary>
        private void GetUsers()
        {
            // Rewrites links only when the control reports IsEdit. It deletes every user link of
            // this controller, then inserts one link for each ticked user with NeedWrite set to 1.
            if (_control_user != null)
            {
                // An exception ends the rewrite and is ignored. Links inserted before it stay, and
                // the rest are not written.
                try
                {
                    if (_control_user.IsEdit)
                    {
                        // мы сделали изменения в таблице пользователей
                        // удаляем всех пользователей с этого контроллера
                        DB.ControllerUsers.Delete(data => data.IdController == _controller.Id);
                        // простовляем необходимых пользователей по списку
                        foreach (var lu in _listUser)
                        {
                            if (lu.MemberController)
                            {
                                var newControllerUser = new DbControllerUsers();
                                newControllerUser.IdController = _controller.Id;
                                newControllerUser.IdUser = lu.UserId;
                                newControllerUser.NeedWrite = 1;
                                DB.Insert(newControllerUser);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        ///     Взятие информации с формы по настройкам ТС
        /// </summary>
        private void GetCars()
        {
            // Rewrites car links the same way as GetUsers. It runs when either the cars or the
            // users grid reports IsEdit.
            if (_control_car != null)
            {
                try
                {
                    if (_control_car.IsEdit || _control_user.IsEdit)
                    {
                        // мы сделали изменения в таблице ТС
                        // удаляем всех с этого контроллера
                        DB.ControllerCars.Delete(data => data.IdController == _controller.Id);
                        // простовляем необходимых по списку
                        foreach (var lc in _listCars)
                        {
                            if (lc.MemberController)
                            {
                                var newControllerCar = new FendevikDbControllerCars();
                                newControllerCar.IdController = _controller.Id;
                                newControllerCar.IdCar = lc.CarId;
                                newControllerCar.NeedWrite = 1;
                                DB.Insert(newControllerCar);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Runs when the cars group exists and rewrites the organisation links on every save,
        /// without an edit check. The new links carry no NeedWrite value.
        /// </summary>
        private void GetOrgs()
        {
            if (_control_car != null)
            {
                try
                {
                    DB.ControllerOrgs.Delete(data => data.IdController == _controller.Id);

                    foreach(var org in _listOrgs)
                    {
                        if(org.MemberController)
                        {
                            var newControllerCar = new DbControllerOrgs();
                            newControllerCar.IdController = _controller.Id;
                            newControllerCar.IdOrg = org.OrgId;
                            DB.Insert(newControllerCar);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Copies the printer type index and the three text lines into the printer record.
        /// </summary>
        private void GetDataPanelPrinter()
        {
            if (_control_printcheck != null)
            {
                _printer.Type = _control_printcheck.comboBoxType.SelectedIndex;
                _printer.Header1 = _control_printcheck.textBoxHeader1.Text;
                _printer.Header2 = _control_printcheck.textBoxHeader2.Text;
                _printer.Footer = _control_printcheck.textBoxFooter.Text;
            }
        }

        /// <summary>
        ///     Взятие информации с формы по настройкам контроллера
        /// </summary>
        private void GetGeneral()
        {
            if (_control_general != null)
            {
                // The controller address is parsed back from the label text that LoadGeneral
                // filled.
                _controller.Address = Convert.ToInt32(_control_general.lbGeneralAddress.Text);
                _controller.Description = _control_general.tbGeneralDescription.Text;
                if (_control_general.cbModeIntakeFuel.Checked)
                    _controller.ModeIntake = 1;
                else _controller.ModeIntake = 0;
                if (_control_general.cbGeneralNotScanning.Checked)
                    _controller.DoScanning = 1;
                else _controller.DoScanning = 0;
                // With no link type selected, 0 is stored. Otherwise the selected value is read as
                // a FendevikDbLinkType.
                if (_control_general.cbConnectionLinkType.SelectedValue == null) _controller.LinkTypeId = 0;
                else _controller.LinkTypeId = (int)((FendevikDbLinkType)_control_general.cbConnectionLinkType.SelectedValue).Id;

                // Index 0 is the not-selected entry and saves IdGroup 0. Any other index n saves
                // _list_group[n - 1].Id.
                var gir = _control_general.comboBoxGroup.SelectedIndex;
                _controller.IdGroup = gir == 0 ? 0 : _list_group[gir - 1].Id;

                if (_control_general.cbInStopMode.Checked)
                    _controller.InStopMode = 0;
                else _controller.InStopMode = 1;
                // An unselected work mode is saved as 0. ValidGeneral normally rejects that case
                // before this point.
                _trk_smart[0].ModeFilling = _control_general.comboBoxModeWork.SelectedIndex == -1 ? 0 : _control_general.comboBoxModeWork.SelectedIndex;
                // RFID index 0 saves 3, index 1 saves 1, and anything else saves 0. This is the
                // reverse of the load mapping.
                switch (_control_general.comboBoxRfid.SelectedIndex)
                {
                    case 0: _trk_smart[0].ModeRfid = 3;
                        break;
                    case 1: _trk_smart[0].ModeRfid = 1;
                        break;
                    default: _trk_smart[0].ModeRfid = 0;
                        break;
                }

                // Same offset as the group combo: index 0 saves 0, index n saves _OrgsIds[n - 1].
                var gir1 = _control_general.comboBoxOrg.SelectedIndex;
                _controller.IdOrganization = gir1 == 0 ? 0 : _OrgsIds[gir1 - 1];

                _trk_mech.OnIndAndKey = _control_general.checkBoxOn2IndAndKey.Checked ? 1 : 0;
            }
        }
        #endregion

        #region События кнопок

        /// <summary>
        /// Событие для кнопки сохранения - если все валидно - сохраняем
        /// </summary>
        private void btnSaveEventClick(object sender, EventArgs e)
        {
            // The || chain stops at the first failing check, so the user sees one problem at a
            // time. ValidFillings must stay ahead of any Get method because it sets the two volume
            // fields that GetFillings saves.
            if (!ValidGeneral() || !ValidButton() || !ValidFillings() || !ValidFlowrate() || !ValidFilling() ||
                !ValidLevelMeters() || !ValidMetrology() || !ValidModem() || !ValidOpening() || !ValidPump() || !ValidSmart() || !ValidSmart485() || !ValidSmartGilbarco() ||
                !ValidSvoyClub() || !ValidValve() || !ValidUsersAndCars() || !ValidOrgs() || !ValidSmartTokheim() || !ValidSmartGO()) return;
            // Every Get method checks whether its own control exists, so groups that were never
            // built leave their record fields untouched.
            GetGeneral();
            GetButton();
            GetValve();
            GetPump();
            // For type 5, GetSmartGO further down overwrites the FuelType written here, so
            // GetSmartGO has to stay after GetFillings.
            GetFillings();
            GetFlowrate();
            GetLevelMeters();
            GetMetrology();
            GetModem();
            GetOpening();
            GetSmart();
            GetSmart485();
            GetSmartGilbarco();
            GetSmartTokheim();
            GetSmartGO();
            GetSvoyClub();
            // The link rewrites go straight to the database. The other Get methods only change the
            // record objects supplied by the caller.
            GetUsers();
            GetCars();
            GetOrgs();
            GetDataPanelPrinter();
            // Setting DialogResult closes a form shown modally and reports OK. The cancel button
            // closes with Cancel and runs none of the Get methods.
            DialogResult = DialogResult.OK;
        }

        #endregion
    }
}
