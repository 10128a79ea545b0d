namespace SolroNor.Source.Action {
    using System;
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью средства, например ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str, или перестройте свой VS-проект.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Action {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Action() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SolroNor.Source.Action.Action", typeof(Action).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        internal static string AdjustingFactor {
            get {
                return ResourceManager.GetString("AdjustingFactor", resourceCulture);
            }
        }
        
        internal static string ButtonDuration {
            get {
                return ResourceManager.GetString("ButtonDuration", resourceCulture);
            }
        }
        
        internal static string ButtonInput {
            get {
                return ResourceManager.GetString("ButtonInput", resourceCulture);
            }
        }
        
        internal static string ButtonType {
            get {
                return ResourceManager.GetString("ButtonType", resourceCulture);
            }
        }
        
        internal static string CarDelete {
            get {
                return ResourceManager.GetString("CarDelete", resourceCulture);
            }
        }
        
        internal static string CarInsert {
            get {
                return ResourceManager.GetString("CarInsert", resourceCulture);
            }
        }
        
        internal static string CarUpdate {
            get {
                return ResourceManager.GetString("CarUpdate", resourceCulture);
            }
        }
        
        internal static string ChangeAcountState {
            get {
                return ResourceManager.GetString("ChangeAcountState", resourceCulture);
            }
        }
        
        internal static string ChangeINN {
            get {
                return ResourceManager.GetString("ChangeINN", resourceCulture);
            }
        }
        
        internal static string ChangeKPP {
            get {
                return ResourceManager.GetString("ChangeKPP", resourceCulture);
            }
        }
        
        internal static string ChangeLimit1 {
            get {
                return ResourceManager.GetString("ChangeLimit1", resourceCulture);
            }
        }
        
        internal static string ChangeLimit2 {
            get {
                return ResourceManager.GetString("ChangeLimit2", resourceCulture);
            }
        }
        
        internal static string ChangeModel {
            get {
                return ResourceManager.GetString("ChangeModel", resourceCulture);
            }
        }
        
        internal static string ChangeName {
            get {
                return ResourceManager.GetString("ChangeName", resourceCulture);
            }
        }
        
        internal static string ChangeNumber {
            get {
                return ResourceManager.GetString("ChangeNumber", resourceCulture);
            }
        }
        
        internal static string ChangeOrg {
            get {
                return ResourceManager.GetString("ChangeOrg", resourceCulture);
            }
        }
        
        internal static string ChangePasswordController {
            get {
                return ResourceManager.GetString("ChangePasswordController", resourceCulture);
            }
        }
        
        internal static string ChangePasswordSoft {
            get {
                return ResourceManager.GetString("ChangePasswordSoft", resourceCulture);
            }
        }
        
        internal static string ChangePorog {
            get {
                return ResourceManager.GetString("ChangePorog", resourceCulture);
            }
        }
        
        internal static string ChangeRFID {
            get {
                return ResourceManager.GetString("ChangeRFID", resourceCulture);
            }
        }
        
        internal static string ChangeRightRoleAdminTRK {
            get {
                return ResourceManager.GetString("ChangeRightRoleAdminTRK", resourceCulture);
            }
        }
        
        internal static string ChangeRightRoleFuelIntake {
            get {
                return ResourceManager.GetString("ChangeRightRoleFuelIntake", resourceCulture);
            }
        }
        
        internal static string ChangeRightRoleOffSirena {
            get {
                return ResourceManager.GetString("ChangeRightRoleOffSirena", resourceCulture);
            }
        }
        
        internal static string ChangeRightRolePreviewLevelMeters {
            get {
                return ResourceManager.GetString("ChangeRightRolePreviewLevelMeters", resourceCulture);
            }
        }
        
        internal static string ChangeShortName {
            get {
                return ResourceManager.GetString("ChangeShortName", resourceCulture);
            }
        }
        
        internal static string ChangeTypeUser {
            get {
                return ResourceManager.GetString("ChangeTypeUser", resourceCulture);
            }
        }
        
        internal static string ControllerAllVolumeLow {
            get {
                return ResourceManager.GetString("ControllerAllVolumeLow", resourceCulture);
            }
        }
        
        internal static string ControllerAllVolumeUp {
            get {
                return ResourceManager.GetString("ControllerAllVolumeUp", resourceCulture);
            }
        }
        
        internal static string ControllerAllVolumeUse {
            get {
                return ResourceManager.GetString("ControllerAllVolumeUse", resourceCulture);
            }
        }
        
        internal static string ControllerDelete {
            get {
                return ResourceManager.GetString("ControllerDelete", resourceCulture);
            }
        }
        
        internal static string ControllerDensityLow {
            get {
                return ResourceManager.GetString("ControllerDensityLow", resourceCulture);
            }
        }
        
        internal static string ControllerDensityUp {
            get {
                return ResourceManager.GetString("ControllerDensityUp", resourceCulture);
            }
        }
        
        internal static string ControllerDensityUse {
            get {
                return ResourceManager.GetString("ControllerDensityUse", resourceCulture);
            }
        }
        
        internal static string ControllerFillLow {
            get {
                return ResourceManager.GetString("ControllerFillLow", resourceCulture);
            }
        }
        
        internal static string ControllerFillUp {
            get {
                return ResourceManager.GetString("ControllerFillUp", resourceCulture);
            }
        }
        
        internal static string ControllerFillUse {
            get {
                return ResourceManager.GetString("ControllerFillUse", resourceCulture);
            }
        }
        
        internal static string ControllerFuelVolumeLow {
            get {
                return ResourceManager.GetString("ControllerFuelVolumeLow", resourceCulture);
            }
        }
        
        internal static string ControllerFuelVolumeUp {
            get {
                return ResourceManager.GetString("ControllerFuelVolumeUp", resourceCulture);
            }
        }
        
        internal static string ControllerFuelVolumeUse {
            get {
                return ResourceManager.GetString("ControllerFuelVolumeUse", resourceCulture);
            }
        }
        
        internal static string ControllerInsert {
            get {
                return ResourceManager.GetString("ControllerInsert", resourceCulture);
            }
        }
        
        internal static string ControllerLevelLow {
            get {
                return ResourceManager.GetString("ControllerLevelLow", resourceCulture);
            }
        }
        
        internal static string ControllerLevelUp {
            get {
                return ResourceManager.GetString("ControllerLevelUp", resourceCulture);
            }
        }
        
        internal static string ControllerLevelUse {
            get {
                return ResourceManager.GetString("ControllerLevelUse", resourceCulture);
            }
        }
        
        internal static string ControllerLevelWaterLow {
            get {
                return ResourceManager.GetString("ControllerLevelWaterLow", resourceCulture);
            }
        }
        
        internal static string ControllerLevelWaterUp {
            get {
                return ResourceManager.GetString("ControllerLevelWaterUp", resourceCulture);
            }
        }
        
        internal static string ControllerLevelWaterUse {
            get {
                return ResourceManager.GetString("ControllerLevelWaterUse", resourceCulture);
            }
        }
        
        internal static string ControllerMassLow {
            get {
                return ResourceManager.GetString("ControllerMassLow", resourceCulture);
            }
        }
        
        internal static string ControllerMassUp {
            get {
                return ResourceManager.GetString("ControllerMassUp", resourceCulture);
            }
        }
        
        internal static string ControllerMassUse {
            get {
                return ResourceManager.GetString("ControllerMassUse", resourceCulture);
            }
        }
        
        internal static string ControllerTemperaturaLow {
            get {
                return ResourceManager.GetString("ControllerTemperaturaLow", resourceCulture);
            }
        }
        
        internal static string ControllerTemperaturaUp {
            get {
                return ResourceManager.GetString("ControllerTemperaturaUp", resourceCulture);
            }
        }
        
        internal static string ControllerTemperaturaUse {
            get {
                return ResourceManager.GetString("ControllerTemperaturaUse", resourceCulture);
            }
        }
        
        internal static string ControllerUpdate {
            get {
                return ResourceManager.GetString("ControllerUpdate", resourceCulture);
            }
        }
        
        internal static string ControlPumpDelayOn {
            get {
                return ResourceManager.GetString("ControlPumpDelayOn", resourceCulture);
            }
        }
        
        internal static string ControlPumpType {
            get {
                return ResourceManager.GetString("ControlPumpType", resourceCulture);
            }
        }
        
        internal static string Currency {
            get {
                return ResourceManager.GetString("Currency", resourceCulture);
            }
        }
        
        internal static string DelayDozeStopAfterPumpOff {
            get {
                return ResourceManager.GetString("DelayDozeStopAfterPumpOff", resourceCulture);
            }
        }
        
        internal static string FlowSensor {
            get {
                return ResourceManager.GetString("FlowSensor", resourceCulture);
            }
        }
        
        internal static string FlowSensorCounterType {
            get {
                return ResourceManager.GetString("FlowSensorCounterType", resourceCulture);
            }
        }
        
        internal static string FlowSensorImpulseFirstTime {
            get {
                return ResourceManager.GetString("FlowSensorImpulseFirstTime", resourceCulture);
            }
        }
        
        internal static string FlowSensorImpulseLength {
            get {
                return ResourceManager.GetString("FlowSensorImpulseLength", resourceCulture);
            }
        }
        
        internal static string FlowSensorImpulseNextTime {
            get {
                return ResourceManager.GetString("FlowSensorImpulseNextTime", resourceCulture);
            }
        }
        
        internal static string FlowSensorInput1 {
            get {
                return ResourceManager.GetString("FlowSensorInput1", resourceCulture);
            }
        }
        
        internal static string FlowSensorInput2 {
            get {
                return ResourceManager.GetString("FlowSensorInput2", resourceCulture);
            }
        }
        
        internal static string FuelType {
            get {
                return ResourceManager.GetString("FuelType", resourceCulture);
            }
        }
        
        internal static string FuelTypeDelete {
            get {
                return ResourceManager.GetString("FuelTypeDelete", resourceCulture);
            }
        }
        
        internal static string FuelTypeInsert {
            get {
                return ResourceManager.GetString("FuelTypeInsert", resourceCulture);
            }
        }
        
        internal static string GroupControllersDelete {
            get {
                return ResourceManager.GetString("GroupControllersDelete", resourceCulture);
            }
        }
        
        internal static string GroupControllersInsert {
            get {
                return ResourceManager.GetString("GroupControllersInsert", resourceCulture);
            }
        }
        
        internal static string GroupTanksDelete {
            get {
                return ResourceManager.GetString("GroupTanksDelete", resourceCulture);
            }
        }
        
        internal static string GroupTanksInsert {
            get {
                return ResourceManager.GetString("GroupTanksInsert", resourceCulture);
            }
        }
        
        internal static string HatchOpenInput {
            get {
                return ResourceManager.GetString("HatchOpenInput", resourceCulture);
            }
        }
        
        internal static string HatchOpenType {
            get {
                return ResourceManager.GetString("HatchOpenType", resourceCulture);
            }
        }
        
        internal static string ImpulseCount {
            get {
                return ResourceManager.GetString("ImpulseCount", resourceCulture);
            }
        }
        
        internal static string InterfacePanel {
            get {
                return ResourceManager.GetString("InterfacePanel", resourceCulture);
            }
        }
        
        internal static string LevelLow {
            get {
                return ResourceManager.GetString("LevelLow", resourceCulture);
            }
        }
        
        internal static string LevelMeter {
            get {
                return ResourceManager.GetString("LevelMeter", resourceCulture);
            }
        }
        
        internal static string LevelUp {
            get {
                return ResourceManager.GetString("LevelUp", resourceCulture);
            }
        }
        
        internal static string LinkName {
            get {
                return ResourceManager.GetString("LinkName", resourceCulture);
            }
        }
        
        internal static string LinkType {
            get {
                return ResourceManager.GetString("LinkType", resourceCulture);
            }
        }
        
        internal static string LinkTypeDelete {
            get {
                return ResourceManager.GetString("LinkTypeDelete", resourceCulture);
            }
        }
        
        internal static string LinkTypeInsert {
            get {
                return ResourceManager.GetString("LinkTypeInsert", resourceCulture);
            }
        }
        
        internal static string LinkUpdate {
            get {
                return ResourceManager.GetString("LinkUpdate", resourceCulture);
            }
        }
        
        internal static string LogonNoRightPassword {
            get {
                return ResourceManager.GetString("LogonNoRightPassword", resourceCulture);
            }
        }
        
        internal static string LogonProgram {
            get {
                return ResourceManager.GetString("LogonProgram", resourceCulture);
            }
        }
        
        internal static string MaxDoze {
            get {
                return ResourceManager.GetString("MaxDoze", resourceCulture);
            }
        }
        
        internal static string MinDoze {
            get {
                return ResourceManager.GetString("MinDoze", resourceCulture);
            }
        }
        
        internal static string ModemGprsApn {
            get {
                return ResourceManager.GetString("ModemGprsApn", resourceCulture);
            }
        }
        
        internal static string ModemGprsPass {
            get {
                return ResourceManager.GetString("ModemGprsPass", resourceCulture);
            }
        }
        
        internal static string ModemGprsUsername {
            get {
                return ResourceManager.GetString("ModemGprsUsername", resourceCulture);
            }
        }
        
        internal static string ModemPort {
            get {
                return ResourceManager.GetString("ModemPort", resourceCulture);
            }
        }
        
        internal static string ModemServer {
            get {
                return ResourceManager.GetString("ModemServer", resourceCulture);
            }
        }
        
        internal static string ModemSmsPassRestart {
            get {
                return ResourceManager.GetString("ModemSmsPassRestart", resourceCulture);
            }
        }
        
        internal static string ModemUse {
            get {
                return ResourceManager.GetString("ModemUse", resourceCulture);
            }
        }
        
        internal static string ModeRfid {
            get {
                return ResourceManager.GetString("ModeRfid", resourceCulture);
            }
        }
        
        internal static string ModeWork {
            get {
                return ResourceManager.GetString("ModeWork", resourceCulture);
            }
        }
        
        internal static string OilDepotsDelete {
            get {
                return ResourceManager.GetString("OilDepotsDelete", resourceCulture);
            }
        }
        
        internal static string OilDepotsInsert {
            get {
                return ResourceManager.GetString("OilDepotsInsert", resourceCulture);
            }
        }
        
        internal static string OrganizationDelete {
            get {
                return ResourceManager.GetString("OrganizationDelete", resourceCulture);
            }
        }
        
        internal static string OrganizationInsert {
            get {
                return ResourceManager.GetString("OrganizationInsert", resourceCulture);
            }
        }
        
        internal static string OrgUpdate {
            get {
                return ResourceManager.GetString("OrgUpdate", resourceCulture);
            }
        }
        
        internal static string PeackVolume {
            get {
                return ResourceManager.GetString("PeackVolume", resourceCulture);
            }
        }
        
        internal static string Price {
            get {
                return ResourceManager.GetString("Price", resourceCulture);
            }
        }
        
        internal static string PriceUpdate {
            get {
                return ResourceManager.GetString("PriceUpdate", resourceCulture);
            }
        }
        
        internal static string PrinterFooter {
            get {
                return ResourceManager.GetString("PrinterFooter", resourceCulture);
            }
        }
        
        internal static string PrinterHeader1 {
            get {
                return ResourceManager.GetString("PrinterHeader1", resourceCulture);
            }
        }
        
        internal static string PrinterHeader2 {
            get {
                return ResourceManager.GetString("PrinterHeader2", resourceCulture);
            }
        }
        
        internal static string PrinterType {
            get {
                return ResourceManager.GetString("PrinterType", resourceCulture);
            }
        }
        
        internal static string PumpControlOutput {
            get {
                return ResourceManager.GetString("PumpControlOutput", resourceCulture);
            }
        }
        
        internal static string RunFromStartButton {
            get {
                return ResourceManager.GetString("RunFromStartButton", resourceCulture);
            }
        }
        
        internal static string SectionHeight {
            get {
                return ResourceManager.GetString("SectionHeight", resourceCulture);
            }
        }
        
        internal static string SectionUpdate {
            get {
                return ResourceManager.GetString("SectionUpdate", resourceCulture);
            }
        }
        
        internal static string SettingsButton {
            get {
                return ResourceManager.GetString("SettingsButton", resourceCulture);
            }
        }
        
        internal static string SettingsFlowSensor {
            get {
                return ResourceManager.GetString("SettingsFlowSensor", resourceCulture);
            }
        }
        
        internal static string SettingsIndicator {
            get {
                return ResourceManager.GetString("SettingsIndicator", resourceCulture);
            }
        }
        
        internal static string SettingsMenuFuelIssuance {
            get {
                return ResourceManager.GetString("SettingsMenuFuelIssuance", resourceCulture);
            }
        }
        
        internal static string SettingsMenuMain {
            get {
                return ResourceManager.GetString("SettingsMenuMain", resourceCulture);
            }
        }
        
        internal static string SettingsMetrology {
            get {
                return ResourceManager.GetString("SettingsMetrology", resourceCulture);
            }
        }
        
        internal static string SettingsModem {
            get {
                return ResourceManager.GetString("SettingsModem", resourceCulture);
            }
        }
        
        internal static string SettingsPrinter {
            get {
                return ResourceManager.GetString("SettingsPrinter", resourceCulture);
            }
        }
        
        internal static string SettingsPump {
            get {
                return ResourceManager.GetString("SettingsPump", resourceCulture);
            }
        }
        
        internal static string SettingsValve {
            get {
                return ResourceManager.GetString("SettingsValve", resourceCulture);
            }
        }
        
        internal static string StopIfErrorFlowSensor {
            get {
                return ResourceManager.GetString("StopIfErrorFlowSensor", resourceCulture);
            }
        }
        
        internal static string SvoyClub {
            get {
                return ResourceManager.GetString("SvoyClub", resourceCulture);
            }
        }
        
        internal static string SvoyClubServicePointNumber {
            get {
                return ResourceManager.GetString("SvoyClubServicePointNumber", resourceCulture);
            }
        }
        
        internal static string SvoyClubServicePort1 {
            get {
                return ResourceManager.GetString("SvoyClubServicePort1", resourceCulture);
            }
        }
        
        internal static string SvoyClubServicePort2 {
            get {
                return ResourceManager.GetString("SvoyClubServicePort2", resourceCulture);
            }
        }
        
        internal static string SvoyClubServiceServer1 {
            get {
                return ResourceManager.GetString("SvoyClubServiceServer1", resourceCulture);
            }
        }
        
        internal static string SvoyClubServiceServer2 {
            get {
                return ResourceManager.GetString("SvoyClubServiceServer2", resourceCulture);
            }
        }
        
        internal static string SvoyClubSettingsInterfaceUser {
            get {
                return ResourceManager.GetString("SvoyClubSettingsInterfaceUser", resourceCulture);
            }
        }
        
        internal static string SvoyClubTimeoutShowError {
            get {
                return ResourceManager.GetString("SvoyClubTimeoutShowError", resourceCulture);
            }
        }
        
        internal static string TankDelete {
            get {
                return ResourceManager.GetString("TankDelete", resourceCulture);
            }
        }
        
        internal static string TankInsert {
            get {
                return ResourceManager.GetString("TankInsert", resourceCulture);
            }
        }
        
        internal static string TankUpdate {
            get {
                return ResourceManager.GetString("TankUpdate", resourceCulture);
            }
        }
        
        internal static string TimeShowLastDoze {
            get {
                return ResourceManager.GetString("TimeShowLastDoze", resourceCulture);
            }
        }
        
        internal static string Topaz2_0 {
            get {
                return ResourceManager.GetString("Topaz2_0", resourceCulture);
            }
        }
        
        internal static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        internal static string UserDelete {
            get {
                return ResourceManager.GetString("UserDelete", resourceCulture);
            }
        }
        
        internal static string UserInsert {
            get {
                return ResourceManager.GetString("UserInsert", resourceCulture);
            }
        }
        
        internal static string UserUpdate {
            get {
                return ResourceManager.GetString("UserUpdate", resourceCulture);
            }
        }
        
        internal static string ValveDecrease {
            get {
                return ResourceManager.GetString("ValveDecrease", resourceCulture);
            }
        }
        
        internal static string ValveDecreaseControl {
            get {
                return ResourceManager.GetString("ValveDecreaseControl", resourceCulture);
            }
        }
        
        internal static string ValveDecreaseControlType {
            get {
                return ResourceManager.GetString("ValveDecreaseControlType", resourceCulture);
            }
        }
        
        internal static string ValveGate {
            get {
                return ResourceManager.GetString("ValveGate", resourceCulture);
            }
        }
        
        internal static string ValveGateControl {
            get {
                return ResourceManager.GetString("ValveGateControl", resourceCulture);
            }
        }
        
        internal static string ValveGateControlType {
            get {
                return ResourceManager.GetString("ValveGateControlType", resourceCulture);
            }
        }
        
        internal static string VolumeAfterStart {
            get {
                return ResourceManager.GetString("VolumeAfterStart", resourceCulture);
            }
        }
        
        internal static string VolumeBeforeStop {
            get {
                return ResourceManager.GetString("VolumeBeforeStop", resourceCulture);
            }
        }
        
        internal static string VolumeFull {
            get {
                return ResourceManager.GetString("VolumeFull", resourceCulture);
            }
        }
        
        internal static string VolumeLow {
            get {
                return ResourceManager.GetString("VolumeLow", resourceCulture);
            }
        }
        
        internal static string VolumeLowInvoice {
            get {
                return ResourceManager.GetString("VolumeLowInvoice", resourceCulture);
            }
        }
        
        internal static string VolumeUp {
            get {
                return ResourceManager.GetString("VolumeUp", resourceCulture);
            }
        }
    }
}
