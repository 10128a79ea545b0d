/*
 * Builds the entries of a two-part settings view: a list box of localized group captions and a
 * container panel that holds one UserControl per group. Each AddItem method follows the same
 * steps: add the caption from the shared resource manager, create the group's panel, place it in
 * the container docked to fill it, hide it, and append it to the caller's panel list. Each call
 * adds one caption and one panel, or neither, so a caption's position in the list box matches its
 * panel's position in the list as long as both are filled only through these methods. Callers
 * decide which groups exist, and in what order, by which methods they call.
 */
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using SolroNor.Config;
using SolroNor.Data;
using SolroNor.Config;

namespace SolroNor.Source.Config.ConfigsController
{
    /// <summary>
    /// Holds no state apart from the static resource manager, so one instance can be reused for
    /// every group.
    /// </summary>
    public class LoadItems
    {
        /// <summary>
        /// Looks up captions in the SolroNor.Dialogs resources embedded in this assembly. GetString
        /// picks the string for the current UI culture, so the list box holds translated text
        /// rather than the resource key.
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(LoadItems).Assembly);

        
        /// <summary>
        /// The panel argument is passed by ref so that the caller's variable receives the new
        /// instance. The list box, container and list are only changed, never replaced. This is the
        /// only panel built with a database controller, which it receives through its constructor.
        /// </summary>
        public void AddItemGeneral(ref ListBox listBoxGroup, ref Panel OptionPanelContainer, ref ControllerGeneralPanel _panelGeneral, ref List<UserControl> _panels, DbController controller)
        {
            // The caption is added before the panel is created, so if the panel constructor
            // throws, the list box keeps a caption that has no matching panel.
            listBoxGroup.Items.Add(_loc.GetString("General"));
            _panelGeneral = new ControllerGeneralPanel(controller);
            OptionPanelContainer.Controls.Add(_panelGeneral);
            _panelGeneral.Dock = DockStyle.Fill;
            // The panel is hidden on creation so that adding a group never changes what is on
            // screen. Every AddItem method repeats this step.
            _panelGeneral.Visible = false;
            _panels.Add(_panelGeneral);
        }

        public void AddItemFilling(ref ListBox listBoxGroup, ref Panel OptionPanelContainer, ref ControllerFillingPanel _panelFilling, ref List<UserControl> _panels, FendevikDbControllerInfo ControllerInfo)
        {
            listBoxGroup.Items.Add(_loc.GetString("FuelIssuance"));
            _panelFilling = new ControllerFillingPanel();
            OptionPanelContainer.Controls.Add(_panelFilling);
            _panelFilling.Dock = DockStyle.Fill;
            _panelFilling.Visible = false;
            _panels.Add(_panelFilling);
            #region Если пульт
            // When ControllerType equals 2, four filling options are disabled after the panel is
            // built, so they are visible but cannot be changed. Their checked state is left as the
            // panel sets it. Any other value leaves all options enabled.
            if (ControllerInfo.ControllerType == 2)
            {
                _panelFilling.cbFillingLow.Enabled = false;
                _panelFilling.cbFillingFull.Enabled = false;
                _panelFilling.cbFillingEndAfterOffPump.Enabled = false;
                _panelFilling.cbFillingErrorFlowSensor.Enabled = false;
            }
            #endregion
        }

        public void AddItemLevelMeters(ref ListBox listBoxGroup, ref Panel OptionPanelContainer, ref ControllerLevelPanel _panelLevelMeters, ref List<UserControl> _panels, bool CurrentUserAdmin)
        {
            listBoxGroup.Items.Add(_loc.GetString("LevelSensors"));
            _panelLevelMeters = new ControllerLevelPanel();
            OptionPanelContainer.Controls.Add(_panelLevelMeters);
            _panelLevelMeters.Dock = DockStyle.Fill;
            _panelLevelMeters.Visible = false;
            // The panel receives the admin flag as it stands at call time, before the panel enters
            // the list. Later changes to the caller's variable do not reach it.
            _panelLevelMeters.CurrentUserAdmin = CurrentUserAdmin;
            _panels.Add(_panelLevelMeters);
        }

        public void AddItemModem(ref ListBox listBoxGroup, ref Panel OptionPanelContainer, ref ControllerModemPanel _panelModem, ref List<UserControl> _panels)
        {
            listBoxGroup.Items.Add(_loc.GetString("GSMModem"));
            _panelModem = new ControllerModemPanel();
            OptionPanelContainer.Controls.Add(_panelModem);
            _panelModem.Dock = DockStyle.Fill;
            _panelModem.Visible = false;
            _panels.Add(_panelModem);
        }

        public void AddItemButton(ref ListBox listBoxGroup, ref Panel OptionPanelContainer, ref ControllerButtonPanel _panelButton, ref List<UserControl> _panels)
        {
            listBoxGroup.Items.Add(_loc.GetString("StartStopButton"));
            _panelButton = new ControllerButtonPanel();
            OptionPanelContainer.Controls.Add(_panelButton);
            _panelButton.Dock = DockStyle.Fill;
            _panelButton.Visible = false;
            _panels.Add(_panelButton);
        }

        public void AddItemPrinter(ref ListBox listBoxGroup, ref Panel OptionPanelContainer, ref ControllerPrinterPanel _panelPrinter, ref List<UserControl> _panels)
        {
            listBoxGroup.Items.Add(_loc.GetString("CheckPrinter"));
            _panelPrinter = new ControllerPrinterPanel();
            OptionPanelContainer.Controls.Add(_panelPrinter);
            _panelPrinter.Dock = DockStyle.Fill;
            _panelPrinter.Visible = false;
            _panels.Add(_panelPrinter);
        }

        public void AddItemOpenSensor(ref ListBox listBoxGroup, ref Panel OptionPanelContainer, ref ControllerOpeningPanel _panelOpenSensor, ref List<UserControl> _panels)
        {
            listBoxGroup.Items.Add(_loc.GetString("Indicators"));
            _panelOpenSensor = new ControllerOpeningPanel();
            OptionPanelContainer.Controls.Add(_panelOpenSensor);
            _panelOpenSensor.Dock = DockStyle.Fill;
            _panelOpenSensor.Visible = false;
            _panels.Add(_panelOpenSensor);
        }

        /// <summary>
        /// Unlike most AddItem methods, this one first scans the list box for an entry whose text
        /// exactly equals the localized Users caption. It returns at the first match, adding
        /// nothing and leaving the caller's panel variable unchanged. For example, with General,
        /// Pump and Users already present, the loop stops at index 2, so calling this method twice
        /// still yields one entry and one panel.
        /// </summary>
        public void AddItemUsers(ref ListBox listBoxGroup, ref Panel OptionPanelContainer, ref ControllerUsersPanel _panelUsers, ref List<UserControl> _panels)
        {
            for (int i = 0; i < listBoxGroup.Items.Count; i++)
            {
                if (listBoxGroup.Items[i].ToString() == _loc.GetString("Users"))
                {
                    return;
                }
            }

            listBoxGroup.Items.Add(_loc.GetString("Users"));
            _panelUsers = new ControllerUsersPanel();
            OptionPanelContainer.Controls.Add(_panelUsers);
            _panelUsers.Dock = DockStyle.Fill;
            _panelUsers.Visible = false;
            _panels.Add(_panelUsers);
        }

        /// <summary>
        /// Uses the same duplicate guard as AddItemUsers, keyed on the Vehicles caption. The
        /// comparison is exact ordinal text, so it only matches entries added under the same UI
        /// culture.
        /// </summary>
        public void AddItemCars(ref ListBox listBoxGroup, ref Panel OptionPanelContainer, ref ControllerAutoPanel _panelCars, ref List<UserControl> _panels)
        {
            for (int i = 0; i < listBoxGroup.Items.Count; i++)
            {
                if (listBoxGroup.Items[i].ToString() == _loc.GetString("Vehicles"))
                {
                    return;
                }
            }

            listBoxGroup.Items.Add(_loc.GetString("Vehicles"));
            _panelCars = new ControllerAutoPanel();
            OptionPanelContainer.Controls.Add(_panelCars);
            _panelCars.Dock = DockStyle.Fill;
            _panelCars.Visible = false;
            _panels.Add(_panelCars);
        }

        public void AddItemOrgs(ref ListBox listBoxGroup, ref Panel OptionPanelContainer, ref ControllerOrganizations _panelOrgs, ref List<UserControl> _panels)
        {
            listBoxGroup.Items.Add(_loc.GetString("Organisations"));
            _panelOrgs = new ControllerOrganizations();
            OptionPanelContainer.Controls.Add(_panelOrgs);
            _panelOrgs.Dock = DockStyle.Fill;
            _panelOrgs.Visible = false;
            _panels.Add(_panelOrgs);
        }

        public void AddItemPump(ref ListBox listBoxGroup, ref Panel OptionPanelContainer, ref ControllerPumpPanel _panelPump, ref List<UserControl> _panels)
        {
            listBoxGroup.Items.Add(_loc.GetString("Pump"));
            _panelPump = new ControllerPumpPanel();
            OptionPanelContainer.Controls.Add(_panelPump);
            _panelPump.Dock = DockStyle.Fill;
            _panelPump.Visible = false;
            _panels.Add(_panelPump);
        }

        public void AddItemValves(ref ListBox listBoxGroup, ref Panel OptionPanelContainer, ref ControllerValvePanel _panelValve, ref List<UserControl> _panels)
        {
            listBoxGroup.Items.Add(_loc.GetString("Valves"));
            _panelValve = new ControllerValvePanel();
            OptionPanelContainer.Controls.Add(_panelValve);
            _panelValve.Dock = DockStyle.Fill;
            _panelValve.Visible = false;
            _panels.Add(_panelValve);
        }

        public void AddItemFlowSensor(ref ListBox listBoxGroup, ref Panel OptionPanelContainer, ref ControllerFlowRatePanel _panelFlowRate, ref List<UserControl> _panels)
        {
            listBoxGroup.Items.Add(_loc.GetString("FlowSensor"));
            _panelFlowRate = new ControllerFlowRatePanel();
            OptionPanelContainer.Controls.Add(_panelFlowRate);
            _panelFlowRate.Dock = DockStyle.Fill;
            _panelFlowRate.Visible = false;
            _panels.Add(_panelFlowRate);
        }

        public void AddItemMetrolog(ref ListBox listBoxGroup, ref Panel OptionPanelContainer, ref ControllerMetrologPanel _panelMetrolog, ref List<UserControl> _panels)
        {
            listBoxGroup.Items.Add(_loc.GetString("Metrology"));
            _panelMetrolog = new ControllerMetrologPanel();
            OptionPanelContainer.Controls.Add(_panelMetrolog);
            _panelMetrolog.Dock = DockStyle.Fill;
            _panelMetrolog.Visible = false;
            _panels.Add(_panelMetrolog);
        }

        /// <summary>
        /// The four dispenser-parameter methods all add the same DispencerParams caption and differ
        /// only in the panel type they create. If more than one is called, the list shows identical
        /// captions that can be told apart only by position.
        /// </summary>
        public void AddItemParamsCurrentLoop(ref ListBox listBoxGroup, ref Panel OptionPanelContainer, ref ControllerSmartTRK _panelSmartTRK, ref List<UserControl> _panels)
        {
            listBoxGroup.Items.Add(_loc.GetString("DispencerParams"));
            _panelSmartTRK = new ControllerSmartTRK();
            OptionPanelContainer.Controls.Add(_panelSmartTRK);
            _panelSmartTRK.Dock = DockStyle.Fill;
            _panelSmartTRK.Visible = false;
            _panels.Add(_panelSmartTRK);
        }

        public void AddItemParamsTrk485(ref ListBox listBoxGroup, ref Panel OptionPanelContainer, ref ControllerSmartTrk485 _panelSmartTrk485, ref List<UserControl> _panels)
        {
            listBoxGroup.Items.Add(_loc.GetString("DispencerParams"));
            _panelSmartTrk485 = new ControllerSmartTrk485();
            OptionPanelContainer.Controls.Add(_panelSmartTrk485);
            _panelSmartTrk485.Dock = DockStyle.Fill;
            _panelSmartTrk485.Visible = false;
            _panels.Add(_panelSmartTrk485);
        }

        public void AddItemParamsGilbarco(ref ListBox listBoxGroup, ref Panel OptionPanelContainer, ref ControllerSmartTrkGilbarco _panelSmartTrkGilbarco, ref List<UserControl> _panels)
        {
            listBoxGroup.Items.Add(_loc.GetString("DispencerParams"));
            _panelSmartTrkGilbarco = new ControllerSmartTrkGilbarco();
            OptionPanelContainer.Controls.Add(_panelSmartTrkGilbarco);
            _panelSmartTrkGilbarco.Dock = DockStyle.Fill;
            _panelSmartTrkGilbarco.Visible = false;
            _panels.Add(_panelSmartTrkGilbarco);
        }

        /// <summary>
        /// As in the other methods, the new entry's index equals the list box count before the
        /// call, and the caller's SmartGO panel variable is set here.
        /// </summary>
        public void AddItemParamsSmartGO(ref ListBox listBoxGroup, ref Panel OptionPanelContainer, ref ControllerSmartGOTRK _panelSmartGO, ref List<UserControl> _panels)
        {
            listBoxGroup.Items.Add(_loc.GetString("DispencerParams"));
            _panelSmartGO = new ControllerSmartGOTRK();
            OptionPanelContainer.Controls.Add(_panelSmartGO);
            _panelSmartGO.Dock = DockStyle.Fill;
            _panelSmartGO.Visible = false;
            _panels.Add(_panelSmartGO);
        }



    }
}
