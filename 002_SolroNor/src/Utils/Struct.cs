/*
 * Shared enums and small value types for controller logger messages and level-meter readings.
 */
namespace SolroNor.Utils
{
    /// <summary>
    /// Сообщение логгера контроллера
    /// </summary>
	public enum ControllerLoggerMessageCode
	{
		/// <summary>
		/// Codes are explicit and not contiguous: 8 is followed by 16, and 19 by 100. A numeric
		/// code that has no member still casts to the enum without error.
		/// </summary>
		MSG_START               = 0,
		MSG_SET_RTC             = 1,
		MSG_FORMAT_FRAM         = 2,
		MSG_WRITE_DEFAULT_CONFIG= 3,
		MSG_WRITE_DEFAULT_CONFIG2= 4,
		MSG_ERROR_READ_HEADER   = 5,
		MSG_ERROR_READ_USART_UP = 6,
		MSG_ERROR_READ_TRK_MECH = 7,
		MSG_ERROR_READ_USER     = 8,
		MSG_ERROR_READ_INVOICE_BALANCE = 16,
		MSG_ERROR_WRITE_INVOICE_BALANCE = 17,
		MSG_ERROR_LINK_TRK		= 18,
        MSG_LIVENKA_SUM         = 19,

		MSG_FILLING             = 100,
		MSG_FILLING_POWER_OFF   = 101,
		MSG_LEVEL_METER_DATA    = 102,
        MSG_FILL_TANK           = 103,
		      
        MSG_GSM_ERROR           = 110,            
        MSG_SET_RTC_FROM_PC = 200,

    }

    /// <summary>
    /// Тип сообщения
    /// </summary>
	public enum ControllerLoggerMessageType
	{
		DEBUG   = 0,
		INFO    = 1,
		ERROR   = 2,
		FATAL   = 3,
        FILLING = 4,
	}

	/// <summary>
	/// Holds a reading plus its validity; the default value has valid false.
	/// </summary>
	public struct LevelMeterParamDouble
	{
		public double data;
		public bool valid;
	}

    public struct LevelMeterParamUInt32
    {
        public uint data;
        public bool valid;
    }

    public interface IDataLinkProtocolMessage
    {
        void AddTextMessage();
    }

}
