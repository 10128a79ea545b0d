//------------------------------------------------------------------------------
// Параметры программы (user scope, хранятся в user.config). Written by hand in the form of a generated
// Settings.Designer.cs: one property per setting the code reads, default = the value the code implies.
//------------------------------------------------------------------------------

namespace SolroNor.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AuthenticationUsersType {
            get {
                return ((int)(this["AuthenticationUsersType"]));
            }
            set {
                this["AuthenticationUsersType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AuthenticationUsersAdmins {
            get {
                return ((string)(this["AuthenticationUsersAdmins"]));
            }
            set {
                this["AuthenticationUsersAdmins"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NoPassword {
            get {
                return ((bool)(this["NoPassword"]));
            }
            set {
                this["NoPassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LinkType {
            get {
                return ((int)(this["LinkType"]));
            }
            set {
                this["LinkType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("COM1")]
        public string SerialPortName {
            get {
                return ((string)(this["SerialPortName"]));
            }
            set {
                this["SerialPortName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("server.example")]
        public string ServerName {
            get {
                return ((string)(this["ServerName"]));
            }
            set {
                this["ServerName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2030")]
        public int ServerPort {
            get {
                return ((int)(this["ServerPort"]));
            }
            set {
                this["ServerPort"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public string ServerUser {
            get {
                return ((string)(this["ServerUser"]));
            }
            set {
                this["ServerUser"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public string ServerPassword {
            get {
                return ((string)(this["ServerPassword"]));
            }
            set {
                this["ServerPassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        public int MaxUsersRead {
            get {
                return ((int)(this["MaxUsersRead"]));
            }
            set {
                this["MaxUsersRead"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        public int PeriodAutoRunCaller {
            get {
                return ((int)(this["PeriodAutoRunCaller"]));
            }
            set {
                this["PeriodAutoRunCaller"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoPollSaveLevelMeterData {
            get {
                return ((bool)(this["AutoPollSaveLevelMeterData"]));
            }
            set {
                this["AutoPollSaveLevelMeterData"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsTransceiver {
            get {
                return ((bool)(this["IsTransceiver"]));
            }
            set {
                this["IsTransceiver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsVideo {
            get {
                return ((bool)(this["IsVideo"]));
            }
            set {
                this["IsVideo"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int RfidType {
            get {
                return ((int)(this["RfidType"]));
            }
            set {
                this["RfidType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LivenkaChangeK {
            get {
                return ((bool)(this["LivenkaChangeK"]));
            }
            set {
                this["LivenkaChangeK"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PrinterCheckName {
            get {
                return ((string)(this["PrinterCheckName"]));
            }
            set {
                this["PrinterCheckName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int PrinterCodePage {
            get {
                return ((int)(this["PrinterCodePage"]));
            }
            set {
                this["PrinterCodePage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ReportImageHeaderFile {
            get {
                return ((string)(this["ReportImageHeaderFile"]));
            }
            set {
                this["ReportImageHeaderFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TelegramChangedControllersSettings {
            get {
                return ((bool)(this["TelegramChangedControllersSettings"]));
            }
            set {
                this["TelegramChangedControllersSettings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TelegramChangedUsersCarsOrgsSettings {
            get {
                return ((bool)(this["TelegramChangedUsersCarsOrgsSettings"]));
            }
            set {
                this["TelegramChangedUsersCarsOrgsSettings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TelegramToken {
            get {
                return ((string)(this["TelegramToken"]));
            }
            set {
                this["TelegramToken"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public long TelegramChatId {
            get {
                return ((long)(this["TelegramChatId"]));
            }
            set {
                this["TelegramChatId"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TelegramBotApiUrl {
            get {
                return ((string)(this["TelegramBotApiUrl"]));
            }
            set {
                this["TelegramBotApiUrl"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MessageInfoID {
            get {
                return ((string)(this["MessageInfoID"]));
            }
            set {
                this["MessageInfoID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MessageInfoCount {
            get {
                return ((int)(this["MessageInfoCount"]));
            }
            set {
                this["MessageInfoCount"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0,1,2,3")]
        public string VisibleColumnsJournal {
            get {
                return ((string)(this["VisibleColumnsJournal"]));
            }
            set {
                this["VisibleColumnsJournal"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PathAutoReports {
            get {
                return ((string)(this["PathAutoReports"]));
            }
            set {
                this["PathAutoReports"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public long VersionTypeAutoReport {
            get {
                return ((long)(this["VersionTypeAutoReport"]));
            }
            set {
                this["VersionTypeAutoReport"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoReportUser {
            get {
                return ((bool)(this["AutoReportUser"]));
            }
            set {
                this["AutoReportUser"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoReportCars {
            get {
                return ((bool)(this["AutoReportCars"]));
            }
            set {
                this["AutoReportCars"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoReportOrg {
            get {
                return ((bool)(this["AutoReportOrg"]));
            }
            set {
                this["AutoReportOrg"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoReportSumOrg {
            get {
                return ((bool)(this["AutoReportSumOrg"]));
            }
            set {
                this["AutoReportSumOrg"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoReportPrice {
            get {
                return ((bool)(this["AutoReportPrice"]));
            }
            set {
                this["AutoReportPrice"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoReportFuelSupply {
            get {
                return ((bool)(this["AutoReportFuelSupply"]));
            }
            set {
                this["AutoReportFuelSupply"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AutoReportIdConfigUser {
            get {
                return ((int)(this["AutoReportIdConfigUser"]));
            }
            set {
                this["AutoReportIdConfigUser"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AutoReportIdConfigCars {
            get {
                return ((int)(this["AutoReportIdConfigCars"]));
            }
            set {
                this["AutoReportIdConfigCars"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AutoReportIdConfigOrg {
            get {
                return ((int)(this["AutoReportIdConfigOrg"]));
            }
            set {
                this["AutoReportIdConfigOrg"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AutoReportIdConfigSumOrg {
            get {
                return ((int)(this["AutoReportIdConfigSumOrg"]));
            }
            set {
                this["AutoReportIdConfigSumOrg"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AutoReportIdConfigPrice {
            get {
                return ((int)(this["AutoReportIdConfigPrice"]));
            }
            set {
                this["AutoReportIdConfigPrice"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AutoReportIdConfigFuelSupply {
            get {
                return ((int)(this["AutoReportIdConfigFuelSupply"]));
            }
            set {
                this["AutoReportIdConfigFuelSupply"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public long AutoReportUsersEndFillings {
            get {
                return ((long)(this["AutoReportUsersEndFillings"]));
            }
            set {
                this["AutoReportUsersEndFillings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public long AutoReportCarsEndFillings {
            get {
                return ((long)(this["AutoReportCarsEndFillings"]));
            }
            set {
                this["AutoReportCarsEndFillings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public long AutoReportOrgsEndFillings {
            get {
                return ((long)(this["AutoReportOrgsEndFillings"]));
            }
            set {
                this["AutoReportOrgsEndFillings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public long AutoReportUsersEndIdFuelSupply {
            get {
                return ((long)(this["AutoReportUsersEndIdFuelSupply"]));
            }
            set {
                this["AutoReportUsersEndIdFuelSupply"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int PeriodAutoReportUser {
            get {
                return ((int)(this["PeriodAutoReportUser"]));
            }
            set {
                this["PeriodAutoReportUser"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int PeriodAutoReportCars {
            get {
                return ((int)(this["PeriodAutoReportCars"]));
            }
            set {
                this["PeriodAutoReportCars"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int PeriodAutoReportOrg {
            get {
                return ((int)(this["PeriodAutoReportOrg"]));
            }
            set {
                this["PeriodAutoReportOrg"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int PeriodAutoReportOrgSum {
            get {
                return ((int)(this["PeriodAutoReportOrgSum"]));
            }
            set {
                this["PeriodAutoReportOrgSum"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int PeriodAutoReportTransaction {
            get {
                return ((int)(this["PeriodAutoReportTransaction"]));
            }
            set {
                this["PeriodAutoReportTransaction"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int PeriodAutoReportFuelSupply {
            get {
                return ((int)(this["PeriodAutoReportFuelSupply"]));
            }
            set {
                this["PeriodAutoReportFuelSupply"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InformationFormLocation {
            get {
                return ((string)(this["InformationFormLocation"]));
            }
            set {
                this["InformationFormLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FormUsersLocation {
            get {
                return ((string)(this["FormUsersLocation"]));
            }
            set {
                this["FormUsersLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FormCarsLocation {
            get {
                return ((string)(this["FormCarsLocation"]));
            }
            set {
                this["FormCarsLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FormOrgsLocation {
            get {
                return ((string)(this["FormOrgsLocation"]));
            }
            set {
                this["FormOrgsLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FormTanksLocation {
            get {
                return ((string)(this["FormTanksLocation"]));
            }
            set {
                this["FormTanksLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FormFuelsLocation {
            get {
                return ((string)(this["FormFuelsLocation"]));
            }
            set {
                this["FormFuelsLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FormFillingsLocation {
            get {
                return ((string)(this["FormFillingsLocation"]));
            }
            set {
                this["FormFillingsLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FormHatchOpensLocation {
            get {
                return ((string)(this["FormHatchOpensLocation"]));
            }
            set {
                this["FormHatchOpensLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FormGsmLogLocatilon {
            get {
                return ((string)(this["FormGsmLogLocatilon"]));
            }
            set {
                this["FormGsmLogLocatilon"] = value;
            }
        }
    }
}
