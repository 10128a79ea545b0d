/*
 * Maps one controller_info row describing a controller's hardware and its add-on modules, bound to
 * columns only through BLToolkit attributes. SetFrom copies the values delivered by the hardware
 * configuration read into the matching properties. The module flags and versions,
 * KeyBoardInterface, MaxOrgs, Volt, the GSM details and IP_Address are not touched there and keep
 * whatever the object already held. HasModem is an int column, and SetFrom writes 1 or 0 into it.
 */
using System;
using System.ComponentModel;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
    /// <summary>
    /// Сведения об аппаратной части контроллера и его модулях (индикаторы, клавиатуры, интерфейсная панель).
    /// </summary>
    [TableName("controller_info")]
    public class FendevikDbControllerInfo
    {
        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapField("id_controller"), NotNull]
        public long IdController { get; set; }

        [MapField("controller_type"), NotNull]
        public long ControllerType { get; set; }

        [MapField("version_family_config"), NotNull]
        public long VersionFamilyConfig { get; set; }

        [MapField("version_struct_config"), NotNull]
        public long VersionStructConfigaration { get; set; }

        [MapField("hardware_revision_major"), NotNull]
        public long HardwareRevisionMajor { get; set; }

        [MapField("hardware_revision_minor"), NotNull]
        public long HardwareRevisionMinor { get; set; }

        [MapField("has_modem"), NotNull]
        public int HasModem { get; set; }

        [MapField("flash_type")]
        public string FlashType { get; set; }

        [MapField("flash_size"), NotNull]
        public long FlashSize { get; set; }

        [MapField("fram_type")]
        public string FramType { get; set; }

        [MapField("fram_size"), NotNull]
        public long FramSize { get; set; }

        [MapField("max_users"), NotNull]
        public long MaxUsers { get; set; }

        [MapField("max_orgs"), NotNull]
        public long MaxOrgs { get; set; }

        /// <summary>
        /// Дата сборки в ticks
        /// </summary>
        [MapField("date_manufacture"), NotNull]
        public long DateManufacture { get; set; }

        [MapField("version_loader"), NotNull]
        public long VersionLoader { get; set; }

        /// <summary>
        /// Питание: 1 - 220 В, 2 - 12-24 В
        /// </summary>
        [MapField("volt"), NotNull]
        public long Volt { get; set; }

        [MapField("gsm_type")]
        public string GsmType { get; set; }

        [MapField("gsm_version")]
        public string GsmVersion { get; set; }

        [MapField("ip_address"), NotNull]
        public long IP_Address { get; set; }

        /// <summary>
        /// Each module has a presence flag and a pair of firmware and hardware versions. Indicators
        /// and keyboards come in two sets, the plain one and the one suffixed 2, with a separate
        /// module type for each kind.
        /// </summary>
        [MapField("is_interface_panel"), NotNull]
        public int IsInterfacePanel { get; set; }

        [MapField("interface_version_firmware"), NotNull]
        public long InterfaceVersionFirmware { get; set; }

        [MapField("interface_version_hardware"), NotNull]
        public long InterfaceVersionHardware { get; set; }

        [MapField("is_indicator"), NotNull]
        public int IsIndicator { get; set; }

        [MapField("indicator_version_firmware"), NotNull]
        public long IndicatorVersionFirmware { get; set; }

        [MapField("indicator_version_hardware"), NotNull]
        public long IndicatorVersionHardware { get; set; }

        [MapField("is_indicator2"), NotNull]
        public int IsIndicator2 { get; set; }

        [MapField("indicator_version_firmware2"), NotNull]
        public long IndicatorVersionFirmware2 { get; set; }

        [MapField("indicator_version_hardware2"), NotNull]
        public long IndicatorVersionHardware2 { get; set; }

        [MapField("type_module_indicator"), NotNull]
        public long TypeModuleIndicator { get; set; }

        [MapField("is_keyboard"), NotNull]
        public int IsKeyBoard { get; set; }

        [MapField("keyboard_version_firmware"), NotNull]
        public long KeyboardVersionFirmware { get; set; }

        [MapField("keyboard_version_hardware"), NotNull]
        public long KeyboardVersionHardware { get; set; }

        [MapField("is_keyboard2"), NotNull]
        public int IsKeyBoard2 { get; set; }

        [MapField("keyboard_version_firmware2"), NotNull]
        public long KeyboardVersionFirmware2 { get; set; }

        [MapField("keyboard_version_hardware2"), NotNull]
        public long KeyboardVersionHardware2 { get; set; }

        [MapField("type_module_keyboard"), NotNull]
        public long TypeModuleKeyboard { get; set; }

        /// <summary>
        /// This is a single byte, unlike the other numeric columns, which are long or int.
        /// </summary>
        [MapField("keyboard_interface"), NotNull]
        public byte KeyBoardInterface { get; set; }

        /// <summary>
        /// Заполняет сведения, прочитанные из контроллера командой чтения аппаратной конфигурации
        /// </summary>
        public void SetFrom(SolroNor.Utils.Protocol.ControllerHardwareConfig hardwareConfig)
        {
            // The configuration's major version goes into the family column and its minor version
            // into the structure version column.
            VersionFamilyConfig = hardwareConfig.MajorVersion;
            VersionStructConfigaration = hardwareConfig.MinorVersion;
            HardwareRevisionMajor = hardwareConfig.RevisionMajor;
            HardwareRevisionMinor = hardwareConfig.RevisionMinor;
            ControllerType = hardwareConfig.Type;
            // The column is an int, so the boolean flag is written as 1 or 0.
            HasModem = hardwareConfig.HasModem ? 1 : 0;
            // The flash and FRAM types are kept in their text form, while their sizes stay
            // numeric.
            FlashType = hardwareConfig.FlashType.ToString();
            FlashSize = hardwareConfig.FlashSize;
            FramType = hardwareConfig.FramType.ToString();
            FramSize = hardwareConfig.FramSize;
            MaxUsers = hardwareConfig.MaxUsers;
            // The date is stored as ticks, like the other dates here. Nothing after this line is
            // set, so every field outside this list stays as it was.
            DateManufacture = hardwareConfig.DateManufacture.Ticks;
        }
    }
}
