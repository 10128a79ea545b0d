/*
 * Maps one row of the controllers table through BLToolkit attributes and adds display text derived
 * from the stored numbers. The setters of FirmwareVersion, InStopMode, the three date fields and
 * IdOrganization rebuild a matching string property on every assignment. Those strings therefore
 * track the numbers, but MapIgnore keeps them out of the table. The firmware version also drives
 * the model name and the protocol checks IsBS_ver1, IsBS_ver2 and IsBS_ver3. Limit columns come in
 * Up, Low and Use triples; ControllerCriticalLevel copies the Up and Low values and leaves the Use
 * flags alone.
 */
using Fendevik.Reports;
using Fendevik.Reports.FendevikDB;
using System;
using System.Linq;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
    [TableName("controllers")]
    public class DbController
    {
        /// <summary>
        /// Values of in_stop_mode. The InStopMode setter compares only against 0, so 1 and any
        /// other non-zero value are handled alike.
        /// </summary>
        public const int CONTROLLER_IN_STOP_MODE = 1;
        public const int CONTROLLER_IN_START_MODE = 0;

        /// <summary>
        /// Backing fields for the properties whose setters refresh a display string.
        /// </summary>
        protected long _dateChangeConfig;
        protected long _dateExchangeConfig2;
        protected long _dateExchangeConfigOK2;
        protected long _firmwareVersion;
        protected long _inStopMode;
        protected long _IdOrganization;

        /// <summary>
        /// Returns a shallow copy typed as object. Every field is a value type or a string, so the
        /// copy shares nothing mutable with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        
        /// <summary>
        /// The assignments go through the property setters. They fill DateChangeConfigString,
        /// DateExchangeConfigString and FirmwareVersionString with the unknown text, and set
        /// FirmwareVersionBSString to BS-01 because the low byte is 0. DateExchangeOk2, InStopMode
        /// and IdOrganization are not assigned here, so their strings stay null until they are set.
        /// </summary>
        public DbController()
        {
            Address = 1;

            DoScanning = 0;
            // A fresh object is written with the deleted column set to 1 unless the caller changes
            // it.
            IsDeleted = 1;
            DateAdd = 0;
            DateChangeConfig = 0;
            DateDelete = 0;
            DateExchangeConfig2 = 0;
            FirmwareVersion = 0;
            ProtocolVersion = 0;
            IdGroup = 0;
            IdCpu1 = 0;
            IdCpu2 = 0;
            IdCpu3 = 0;
            FirstConfigRead = 0;
            ExternCode = 0;
            SerialPortIndex = 0;
            DefaultSettings = 0;
            StatusConnect = -95;
        }

        /// <summary>
        /// NonUpdatable keeps the mapper from writing this column.
        /// </summary>
        [MapField("id"), PrimaryKey, NonUpdatable, System.ComponentModel.DisplayName(@"ID")]
        public long Id { get; set; }

        [MapField("address"), NotNull, System.ComponentModel.DisplayName(@"Адрес")]
        public long Address { get; set; }

        /// <summary>
        /// MapIgnore strings such as this one are never read from or written to the table. This
        /// class fills them from the setters of the stored fields.
        /// </summary>
        [MapIgnore, System.ComponentModel.DisplayName(@"Изменение конфигурации")]
        public string DateChangeConfigString { get; set; }

        [MapIgnore, System.ComponentModel.DisplayName(@"Последний опрос")]
        public string DateExchangeConfigString { get; set; }

        [MapIgnore, System.ComponentModel.DisplayName(@"Последний опрос (успешный)")]
        public string DateExchangeOKConfigString { get; set; }
        
        [MapField("description"), System.ComponentModel.DisplayName(@"Описание")]
        public string Description { get; set; }

        [MapIgnore, System.ComponentModel.DisplayName(@"Версия ПО")]
        public string FirmwareVersionString { get; set; }

        /// <summary>
        /// Модель контроллера по младшему байту версии ПО (см. ConvertUtils.GetTypeController):
        /// 0, 1 - "BS-01", 2 - "BS-02", 3 - "BS-02 GOST", 4 - "BS-02/2 GOST".
        /// </summary>
        [MapIgnore]
        public string FirmwareVersionBSString { get; set; }

        [MapIgnore, System.ComponentModel.DisplayName(@"В работе")]
        public string InStopModeString { get; set; }

        /// <summary>
        /// Every assignment rebuilds both FirmwareVersionString and FirmwareVersionBSString.
        /// </summary>
        [MapField("version_firmware"), NotNull]
        public long FirmwareVersion
        {
            get { return _firmwareVersion; }
            set { _firmwareVersion = value; UpdateFirmwareVersionString(_firmwareVersion); }
        }

        /// <summary>
        /// The setter maps 0 to the localized yes text and every other value to no.
        /// </summary>
        [MapField("in_stop_mode"), NotNull]
        public long InStopMode
        {
            get { return _inStopMode; }
            set
            {
                _inStopMode = value;
                if (InStopMode == CONTROLLER_IN_START_MODE)
                    this.InStopModeString = LocStrings.GetH("yes");
                else
                    this.InStopModeString = LocStrings.GetH("no");
            }
        }

        [MapField("version_protocol"), NotNull]
        public long ProtocolVersion { get; set; }

        /// <summary>
        /// The value is read as DateTime ticks, not seconds, and 0 stands for unknown.
        /// </summary>
        [MapField("date_change_config"), NotNull]
        public long DateChangeConfig
        {
            get { return _dateChangeConfig; }
            set { _dateChangeConfig = value; UpdateDateChangeConfigString(_dateChangeConfig); }
        }

        [MapField("date_exchange"), NotNull]
        public long DateExchangeConfig2
        {
            get { return _dateExchangeConfig2; }
            set { _dateExchangeConfig2 = value; UpdateDateExchangeConfigString(_dateExchangeConfig2); }
        }

        [MapField("date_add"), NotNull]
        public long DateAdd { get; set; }

        [MapField("scanning"), NotNull]
        public long DoScanning { get; set; }

        [MapField("deleted"), NotNull]
        public long IsDeleted { get; set; }

        [MapField("date_delete"), NotNull]
        public long DateDelete { get; set; }

        [MapField("id_group"), NotNull]
        public long IdGroup { get; set; }

        [MapField("cpu_id1"), NotNull]
        public long IdCpu1 { get; set; }

        [MapField("cpu_id2"), NotNull]
        public long IdCpu2 { get; set; }

        [MapField("cpu_id3"), NotNull]
        public long IdCpu3 { get; set; }

        [MapField("first_config_read"), NotNull]
        public long FirstConfigRead { get; set; }

        [MapField("control_level"), NotNull]
        public int ControlLevel { get; set; }

        [MapField("video_server"), NotNull]
        public string VideoServer { get; set; }

        [MapField("video_server_id_camera"), NotNull]
        public int VideoServerIdCamera { get; set; }

        [MapField("video_user"), NotNull]
        public string VideoUser { get; set; }

        [MapField("video_pass"), NotNull]
        public string VideoPassword { get; set; }

        [MapField("date_exchange_ok"), NotNull]
        public long DateExchangeOk2
        {
            get { return _dateExchangeConfigOK2; }
            set { _dateExchangeConfigOK2 = value; UpdateDateExchangeOkConfigString(_dateExchangeConfigOK2); }
        }

        [MapField("mode_intake"), NotNull]
        public int ModeIntake { get; set; }

        [MapField("defaultsettings"), NotNull]
        public int DefaultSettings { get; set; }

        /// <summary>
        /// ControllerCriticalLevel converts the Up and Low values of each quantity to and from
        /// float.
        /// </summary>
        [MapField("levelup"), NotNull]
        public decimal LevelUp { get; set; }

        [MapField("levellow"), NotNull]
        public decimal LevelLow { get; set; }

        [MapField("leveluse"), NotNull]
        public bool LevelUse { get; set; }

        [MapField("temperaturaup"), NotNull]
        public decimal TemperatureUp { get; set; }

        [MapField("temperaturalow"), NotNull]
        public decimal TemperatureLow { get; set; }

        [MapField("temperaturause"), NotNull]
        public bool TemperatureUse { get; set; }

        [MapField("fillup"), NotNull]
        public decimal FillUp { get; set; }

        [MapField("filllow"), NotNull]
        public decimal FillLow { get; set; }

        [MapField("filluse"), NotNull]
        public bool FillUse { get; set; }

        [MapField("allvolumeup"), NotNull]
        public decimal AllVolumeUp { get; set; }

        [MapField("allvolumelow"), NotNull]
        public decimal AllVolumeLow { get; set; }

        [MapField("allvolumeuse"), NotNull]
        public bool AllVolumeUse { get; set; }

        [MapField("massup"), NotNull]
        public decimal MassUp { get; set; }

        [MapField("masslow"), NotNull]
        public decimal MassLow { get; set; }

        [MapField("massuse"), NotNull]
        public bool MassUse { get; set; }

        [MapField("densityup"), NotNull]
        public decimal DensityUp { get; set; }

        [MapField("densitylow"), NotNull]
        public decimal DensityLow { get; set; }

        [MapField("densityuse"), NotNull]
        public bool DensityUse { get; set; }

        [MapField("fuelvolumeup"), NotNull]
        public decimal FuelVolumeUp { get; set; }
        [MapField("fuelvolumelow"), NotNull]
        public decimal FuelVolumeLow { get; set; }

        [MapField("fuelvolumeuse"), NotNull]
        public bool FuelVolumeUse { get; set; }

        [MapField("levelwaterup"), NotNull]
        public decimal LevelWaterUp { get; set; }

        [MapField("levelwaterlow"), NotNull]
        public decimal LevelWaterLow { get; set; }

        [MapField("levelwateruse"), NotNull]
        public bool LevelWaterUse { get; set; }

        /// <summary>
        /// A value of 0 shows the localized unknown text. Any other value is taken as ticks and
        /// formatted with the current culture's short date and long time. A negative value, or one
        /// above DateTime.MaxValue ticks, throws ArgumentOutOfRangeException out of the calling
        /// setter.
        /// </summary>
        void UpdateDateChangeConfigString(long newDate)
        {
            if (newDate == 0)
            {
                DateChangeConfigString = LocStrings.GetH("unknown");
            }
            else
            {
                var date = new DateTime(newDate);
                DateChangeConfigString = date.ToShortDateString() + " " + date.ToLongTimeString();
            }
        }

        /// <summary>
        /// Same rule as UpdateDateChangeConfigString, applied to DateExchangeConfigString.
        /// </summary>
        void UpdateDateExchangeConfigString(long newDate)
        {
            if (newDate == 0)
            {
                DateExchangeConfigString = LocStrings.GetH("unknown");
            }
            else
            {
                var date = new DateTime(newDate);
                DateExchangeConfigString = date.ToShortDateString() + " " + date.ToLongTimeString();
            }
        }

        /// <summary>
        /// Same rule again, applied to DateExchangeOKConfigString.
        /// </summary>
        void UpdateDateExchangeOkConfigString(long newDate)
        {
            if (newDate == 0)
            {
                DateExchangeOKConfigString = LocStrings.GetH("unknown");
            }
            else
            {
                var date = new DateTime(newDate);
                DateExchangeOKConfigString = date.ToShortDateString() + " " + date.ToLongTimeString();
            }
        }

        /// <summary>
        /// The three upper bytes form the dotted text and the low byte picks the model. For
        /// 0x01020304 the text is 1.2.3 and the model is BS-02/2 GOST.
        /// </summary>
        void UpdateFirmwareVersionString(long version)
        {
            if (version == 0)
            {
                FirmwareVersionString = LocStrings.GetH("unknown");
            }
            else
            {
                FirmwareVersionString = string.Format("{0}.{1}.{2}", (version >> 24) & 0xff, (version >> 16) & 0xff, (version >> 8) & 0xff);
            }
            // The model is chosen even when the version is 0, so an unread version still shows
            // BS-01. A low byte above 4 gives an empty model.
            switch (version & 0xff)
            {
                case 0:
                case 1: FirmwareVersionBSString = "BS-01"; break;
                case 2: FirmwareVersionBSString = "BS-02"; break;
                case 3: FirmwareVersionBSString = "BS-02 GOST"; break;
                case 4: FirmwareVersionBSString = "BS-02/2 GOST"; break;
                default: FirmwareVersionBSString = string.Empty; break;
            }
        }

        /// <summary>
        /// BS-01 и BS-02: контроллер работает по протоколу v1 (версия 0 - еще не считана: не v1,
        /// чтобы первое чтение могло перейти к протоколу v2)
        /// </summary>
        public bool IsBS_ver1()
        {
            // Only the low byte is tested, so 0x01020300 counts as v1 while a plain 0 does not.
            return FirmwareVersion != 0 && (FirmwareVersion & 0xff) <= 2;
        }

        /// <summary>
        /// BS-02 GOST: протокол v2, первая редакция
        /// </summary>
        public bool IsBS_ver2()
        {
            // A version of 0 fails this check and IsBS_ver3, and IsBS_ver1 excludes 0 too, so an
            // unread controller matches none of the three.
            return (FirmwareVersion & 0xff) == 3;
        }

        /// <summary>
        /// BS-02/2 GOST: протокол v2, вторая редакция
        /// </summary>
        public bool IsBS_ver3()
        {
            return (FirmwareVersion & 0xff) == 4;
        }

        /// <summary>
        /// Хеш пароля авторизации по протоколу v2 (0 - не задан)
        /// </summary>
        [MapField("hash_v2"), NotNull]
        public long Hash_v2 { get; set; }

        /// <summary>
        /// Счётчики смены и сброса пароля, прочитанные из контроллера (протокол v2)
        /// </summary>
        [MapIgnore]
        public int CountChangePassword_v2 { get; set; }

        [MapIgnore]
        public int CountResetPassword_v2 { get; set; }

        [MapIgnore, System.ComponentModel.DisplayName(@"Организация")]
        public string OrganizationString { get; set; }

        /// <summary>
        /// Each assignment opens a FendevikDBReports context and looks up the organization by id.
        /// When no row matches, OrganizationString keeps the unknown text.
        /// </summary>
        [MapField("id_organization"), NotNull]
        public long IdOrganization
        {
            get { return this._IdOrganization; }
            set
            {
                this._IdOrganization = value;

                using (var DB = new FendevikDBReports())
                {
                    var OrganizationList = from org in DB.Organizations
                                           where org.Id == this._IdOrganization
                                           select org;

                    this.OrganizationString = LocStrings.GetH("unknown");

                    // Count and First run as two separate queries, so a match costs two round
                    // trips. The query has no ordering, so with duplicate ids First takes
                    // whichever row the database returns first.
                    if (OrganizationList.Count() != 0)
                    {
                        this.OrganizationString = OrganizationList.First().Name;
                    }
                }
            }
        }

        [MapField("extern_code")]
        public long ExternCode { get; set; }

        [MapField("serial_port_index")]
        public int SerialPortIndex { get; set; }

        [MapField("link_type_id")]
        public int LinkTypeId { get; set; }

        [MapField("status_connect")]
        public int StatusConnect { get; set; }

        [MapField("login_controller"), NotNull]
        public string LoginController { get; set; }

        [MapField("password_controller"), NotNull]
        public string PasswordController { get; set; }
    }
}
