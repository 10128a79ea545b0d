/*
 * Data types for talking to a controller: firmware and protocol versions, logger records, user
 * limits, hardware and modem settings, tester inputs and outputs, metrology values and level-meter
 * readings. Most are public-field containers with no behaviour, no shared state and no required
 * call order. ControllerSoftwareVersion unpacks packed version integers into byte fields, formats
 * them and packs them again. UserLimit copies and compares itself field by field. LevelMeterData
 * starts with every reading marked invalid and converts stored values into other units.
 */
using System;

namespace SolroNor.Utils.Protocol
{
    /// <summary>
    /// Fixed counts (4 and 200) shared as constants; nothing in this file checks values against
    /// them.
    /// </summary>
    public class FendevikControllerConst
    {
        public const int MAX_COUNT_LEVEL_METERS = 4;
        public const int MAX_COUNT_LEVEL_METERS_TABLE_POINTS = 200;
    }

	public class ControllerSoftwareVersion
	{
		public int Major;
		public int Minor;
		public int Bugfix;
		public int Reserv;

		public int ProtocolMajor;
		public int ProtocolMinor;

		/// <summary>
		/// Версии прошивки (VersionToUint32), с которых контроллер принимает пользователей с лимитами
		/// (AllLimits, 1.05.08) и лимиты в новом формате (NewRealLimits, 1.06.00).
		/// </summary>
		public enum VersionLimits : uint
		{
			/// <summary>
			/// Compared against VersionToUint32 results, so 1.05.08 is written byte by byte as
			/// 0x01050800 and 1.06.00 as 0x01060000.
			/// </summary>
			AllLimits = 0x01050800,
			NewRealLimits = 0x01060000,
		}

		public ControllerSoftwareVersion()
		{
			Major = 0;
			Minor = 0;
			Bugfix = 0;
			Reserv = 0;

			ProtocolMajor = 0;
			ProtocolMinor = 0;
		}

		public ControllerSoftwareVersion(long firmwareVersion, long protocolVersion)
		{
			Major = (int)(firmwareVersion >> 24) & 0xFF;
			Minor = (int)(firmwareVersion >> 16) & 0xFF;
			Bugfix = (int)(firmwareVersion >> 8) & 0xFF;
			Reserv = (int)(firmwareVersion) & 0xFF;

			ProtocolMajor = (int)(protocolVersion >> 8) & 0xFF;
			ProtocolMinor = (int)(protocolVersion) & 0xFF;
		}

		override public string ToString()
		{
			return String.Format("{0}.{1}.{2}.{3} [{4}.{5}]", Major, Minor, Bugfix, Reserv, ProtocolMajor, ProtocolMinor);
		}

		public string ProtocolToString()
		{
			return String.Format("{0}.{1}", ProtocolMajor, ProtocolMinor);
		}

        public UInt32 VersionToUint32()
        {
            return (UInt32)((Major<< 24) | (Minor << 16) | (Bugfix << 8) | Reserv);
        }
	}

	public class LoggerInfo
	{
		public int MaxCountMessage;
		public int IndexLastMessage;
		public UInt32 IdLastMessage;
		public bool HasRoll;
	}

	public class ControllerLoggerMessage
	{
		/// <summary>
		/// Kept apart from the record fields below the divider. It is not compared or set anywhere
		/// in this file.
		/// </summary>
		public int ErrorCode;
		//-------------------------
		public UInt16 m_crc16;
		public UInt32 m_time;								// Время записи события
		public UInt32 m_msgId;								// Идентификатор записи. т.е. счетчик записей

        public UInt16 m_codeMajor;							// Код основной 
        public UInt16 m_codeMinor;							// Код дополнительный	

        public UInt32 m_userId;                             // ИД пользователя и транзакции
        // Параметры события 
        public UInt32 m_params_32_0;
        public UInt32 m_params_32_1;
        public UInt32 m_params_32_2;
        public UInt16 m_params_16_0;
        public UInt16 m_params_16_1;
        public UInt16 m_params_16_2;
        public Int16 m_params_16_3;
        public UInt16 m_params_16_4;
	}

    public class UserLimit
    {
        public UInt32 UserId;
        public decimal DayLimit;
        public decimal MonthLimit;
        public DateTime DateLastFilling;
		public Int64 LimitChanged;
		public int TypeLimit;
		public decimal AbsolutLimit;

        /// <summary>
        /// Every field starts at zero except DateLastFilling, which gets a fixed non-default date
        /// instead of DateTime.MinValue.
        /// </summary>
        public UserLimit()
        {
            UserId = 0;
            DayLimit = 0;
            MonthLimit = 0;
            DateLastFilling = new DateTime(2014, 1, 1);
            LimitChanged = 0;
			TypeLimit = 0;
			AbsolutLimit = 0;
        }
        /// <summary>
        /// A memberwise copy is fully independent here, because every field is a value type
        /// (integers, decimals, DateTime).
        /// </summary>
        public UserLimit Clone()
        {
            return (UserLimit)MemberwiseClone();
        }
		/// <summary>
		/// Compares all seven fields and returns false for null. Decimal equality ignores scale, so
		/// 1.0m and 1.00m count as equal.
		/// </summary>
		public bool ObjectEquals(UserLimit other)
		{
			if (other == null)
			{
				return false;
			}
			else
			{
				return (UserId == other.UserId)
					&& (DayLimit == other.DayLimit)
					&& (MonthLimit == other.MonthLimit)
					&& (DateLastFilling == other.DateLastFilling)
					&& (LimitChanged == other.LimitChanged)
					&& (TypeLimit == other.TypeLimit)
					&& (AbsolutLimit == other.AbsolutLimit);
			}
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
        public int ModeFilling2;

	}

	public class ControllerModemGprsConfig
	{
		public string APN;
		public string User;
		public string Password;
		public string SMS;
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

    public class ControllerTesterOutputs
    {
        public bool Out1;
        public bool Out2;
        public bool Out3;
    }

    public class ControllerTesterInputs
    {
        public bool In1_220;
        public bool In2_220;
        public bool In3_220;
        public bool In1_12;
        public bool In2_12;
        public bool In3_12;
        public bool In4;
    }

    public class ControllerMetrolog
    {
        public int CountCnahgeK;                         // Количество перемеминых K (управление счетчиками)
        public int MetrologVersion;                      // Версия на сколько НЕСОВМЕСТИМЫХ с предыдущими изменений метрологий настроен контроллер

        public int MetrologCrc;
        public int AdjustingFactor;                      // Приведение витка на заводе в норму 
        public  int ImpulseCount;                        // Используемое в данный момент количество импульсов. 
        public  ulong Summator;						     // Суммарный объём перекачанный контроллером, сумма за все время 
    }

    // Информация о странице по адресу 
    public class FirmwarePageInfo
    {
        public UInt32 Version;                          // Версия програмного обеспечения 
        public UInt32 CRC32;                            // Контрольная сумма всей файла в целом 
    }



    public class LevelMeterData
    {
        public LevelMeterParamDouble level;                 // Уровень резервуара в метрах                          
        public LevelMeterParamDouble temperature;           // Средняя температура в резервуаре
        public LevelMeterParamDouble fill;                  // Объём заливки - Доперечет УР до полного в метрах кубических 
        public LevelMeterParamDouble all_volume;            // Объём топлива или масломатериала в резервуаре в метрах кубических 
        public LevelMeterParamDouble mass;                  // Масса топлива 
        public LevelMeterParamDouble density;               // Плотность топлива в резервуаре
        public LevelMeterParamDouble fuel_volume;           // Объём общий минус обьем подтоварной воды 
        public LevelMeterParamDouble water_level;           // Уровень подтоварной воды 
        public LevelMeterParamUInt32 critical_level;        // Код критической ситуации уровнемера, описано в Protocol.h 
     
        /// <summary>
        /// Every reading starts invalid, so a consumer sees no data until the code that fills a
        /// reading also sets its valid flag.
        /// </summary>
        public LevelMeterData()
        {
            level.valid             = false;            
            temperature.valid       = false;            
            fill.valid              = false;            
            all_volume.valid        = false;            
            mass.valid              = false;            
            density.valid           = false;            
            fuel_volume.valid       = false;            
            water_level.valid       = false;            
            critical_level.valid    = false;   
                 
        }

        /// <summary>
        /// None of these getters checks the valid flag; they scale data whatever its state. For
        /// example, a level of 1.25 m returns 125.
        /// </summary>
        public float GetLevelCm()
        {
            return level.data * 100.0f;
        }

        /// <summary>
        /// Cubic metres times 1000 gives litres, so 2.5 returns 2500.
        /// </summary>
        public float GetAllVolumeLitre()
        {
            return all_volume.data * 1000.0f;
        }

        /// <summary>
        /// Scales the stored mass by 1000.
        /// </summary>
        public float GetMassKg()
        {
            return mass.data * 1000.0f;
        }

        /// <summary>
        /// Scales the stored density by 1000.
        /// </summary>
        public float GetDensityKgM()
        {
            return density.data * 1000.0f;
        }

        /// <summary>
        /// Converts the same way as GetAllVolumeLitre, but for the fuel-only volume.
        /// </summary>
        public float GetFuelvolumeLitre()
        {
            return fuel_volume.data * 1000.0f;
        }

        public float GetWaterLevelMetre()
        {
            // Multiplies the stored water level by 100, the same factor GetLevelCm uses.
            return water_level.data * 100.0f;
        }


    }
}
