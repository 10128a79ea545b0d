/*
 * Plain data holders for controller data: firmware version, logger state and records, per-user
 * limits, hardware and modem settings, and level-meter readings. Apart from version packing,
 * UserLimit copy and compare, and level-meter unit scaling, they carry no logic.
 */
using System;

namespace SolroNor.Utils
{
    public class ControllerSoftwareVersion
    {        
        public int Major;
        public int Minor;
        public int Bugfix;
        public int Reserv;
        
        public int ProtocolMajor;
        public int ProtocolMinor;

        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}.{3} [{4}.{5}]", Major, Minor, Bugfix, Reserv, ProtocolMajor, ProtocolMinor);
        }

        public uint VersionToUint32()
        {
            return (uint)((Major << 24) | (Minor << 16) | (Bugfix << 8) | (Reserv));           
        }
    }

    public class LoggerInfo
    {
        public int MaxCountMessage;
        public int IndexLastMessage;
        public uint IdLastMessage;
        public bool HasRoll;
    }

    public class ControllerLoggerMessage
    {
        public int ErrorCode;

        public ushort m_crc16;

        public uint m_time;
        public uint m_msgId;
        public ushort m_codeMajor;
        public ushort m_codeMinor;
        public uint m_userId;

        public uint m_params_32_0;
        public uint m_params_32_1;
        public uint m_params_32_2;

        public ushort m_params_16_0;
        public ushort m_params_16_1;
        public ushort m_params_16_2;
        public short m_params_16_3;
        public ushort m_params_16_4;

    }

    public class UserLimit
    {
        public uint UserId;
        public double DayLimit;
        public double MonthLimit;
        public DateTime DateLastFilling;
        public long LimitChanged;

        /// <summary>
        /// Every field starts at zero except DateLastFilling, which gets a fixed non-default date.
        /// </summary>
        public UserLimit()
        {
            UserId = 0;
            DayLimit = 0;
            MonthLimit = 0;
            DateLastFilling = new DateTime(2014, 1, 1);
            LimitChanged = 0;
        }

        /// <summary>
        /// Every field is a value type, so the shallow copy shares nothing with the original.
        /// </summary>
        public UserLimit Clone()
        {
            return (UserLimit)this.MemberwiseClone();
        }

        /// <summary>
        /// Compares field by field, and null gives false. The limits are doubles compared exactly,
        /// so values reached by different arithmetic may not match.
        /// </summary>
        public bool ObjectEquals(UserLimit other)
        {
            if (other == null) return false;
            return (UserId == other.UserId) && (DayLimit == other.DayLimit)
                && (MonthLimit == other.MonthLimit) && (DateLastFilling == other.DateLastFilling)
                && (LimitChanged == other.LimitChanged);
        }
    }

    public class ControllerHardwareConfig
    {
        public int MajorVersion;
        public int MinorVersion;
        public int RevisionMajor;
        public int RevisionMinor;
        public int Type;
        public bool HasModem;
        public int FlashType;
        public int FlashSize;
        public int FramType;
        public int FramSize;
        public int MaxUsers;
        public DateTime DateManufacture;
        public string Serial;
        public int ModeFilling;
    }

    public class ControllerModemGprsConfig
    {
        public string APN;
        public string User;
        public string Password;
    }

    public class ControllerModemServerConfig
    {
        public string ServerName;
        public int ServerPort;
        public int ServerPing;
    }

    public class LevelMeterTableData
    {
        public int ErrorCode;
        
        public int LevelMm;
        public int Volume;
        public int Reserv;
    }

    /// <summary>
    /// Each reading pairs a value with a valid flag. The Get helpers below scale data without
    /// looking at valid, so check the flag first.
    /// </summary>
    public class LevelMeterData
    {
        public LevelMeterParamDouble level;
        public LevelMeterParamDouble temperature;
        public LevelMeterParamDouble fill;
        public LevelMeterParamDouble all_volume;
        public LevelMeterParamDouble mass;
        public LevelMeterParamDouble density;
        public LevelMeterParamDouble fuel_volume;
        public LevelMeterParamDouble water_level;
        public LevelMeterParamUInt32 critical_level;

        /// <summary>
        /// Marks every reading invalid until a caller fills it in. The fields are structs, so valid
        /// is assigned in place.
        /// </summary>
        public LevelMeterData()
        {
            level.valid = false;
            temperature.valid = false;
            fill.valid = false;
            all_volume.valid = false;
            mass.valid = false;
            density.valid = false;
            fuel_volume.valid = false;
            water_level.valid = false;
            critical_level.valid = false;
        }

        /// <summary>
        /// Multiplies by 100: 1.25 in data gives 125.
        /// </summary>
        public double GetLevelCm()
        {
            return level.data * 100;
        }

        /// <summary>
        /// Multiplies by 1000: 2.5 becomes 2500.
        /// </summary>
        public double GetAllVolumeLitre()
        {
            return all_volume.data * 1000;
        }

        /// <summary>
        /// Same factor of 1000 as the volume: 0.8 gives 800.
        /// </summary>
        public double GetMassKg()
        {
            return mass.data * 1000;
        }

        public double GetDensityKgM()
        {
            return (this.density.data * 1000);
        }

        public double GetFuelvolumeLitre()
        {
            return (this.fuel_volume.data * 1000);
        }

        /// <summary>
        /// Scales by 100, like GetLevelCm: 0.05 gives 5.
        /// </summary>
        public double GetWaterLevelMetre()
        {
            return (this.water_level.data * 100);
        }
    }    
}
