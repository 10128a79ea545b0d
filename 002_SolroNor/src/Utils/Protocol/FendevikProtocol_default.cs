/*
 * Implements the request and answer protocol spoken to a fuel-dispensing controller. Each public
 * method fills the shared _outBuffer with a command code, an optional subcommand and little-endian
 * parameters. It then calls SendCommand with the request length and the expected answer length,
 * and decodes fields at fixed offsets in _inBuffer. Single commands mostly carry a status byte at
 * offset 3, with data after it. Group commands (code 120) and bootloader commands (code 130) carry
 * a start index and a count, and their answers hold per-record status bytes and CRC16 values that
 * are verified here when check_crc is set. Public group methods wrap a worker named with a
 * trailing 2 in a retry loop.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Text;
using SolroNor.Data;
using SolroNor.Source.Data;
using SolroNor.Source.Utils;

namespace SolroNor.Utils.Protocol
	{
	/// <summary>
	/// Subclasses can override the virtual workers whose names end in 2 to change how group answers
	/// are built or parsed. The public wrappers, with their retry loops and check_crc choice, stay
	/// the same.
	/// </summary>
	public class FendevikProtocol_default : FendevikProtocol
	{
		/// <summary>
		/// Fixed label for this protocol variant. Nothing in the shown methods reads it.
		/// </summary>
		public override string NameProtocol { get { return "Protocol [1.0]"; } }
		/// <summary>
		/// Database record of the target controller. Logon reads LoginController and
		/// PasswordController from it, so it must be set before Logon is called.
		/// </summary>
		public SolroNor.Data.DbController Controller { get { return _controller; } set { _controller = value; } }
		/// <summary>
		/// Read-only view of _structRead. GroupGetLogger and GroupGetUserLimit check its token
		/// after a failed attempt and stop retrying once cancellation is requested. Both tolerate
		/// it being null.
		/// </summary>
		public StructRead StructRead { get { return _structRead; } }

		/// <summary>
		/// Command codes that go into byte 0 of a request. Codes missing from the sequence are not
		/// sent by this class. Values 120 and 130 further down open the group and bootloader
		/// command sets.
		/// </summary>
		protected const int READ_VERSION_SOFTWARE = 0;
		protected const int LOGON = 1;
		protected const int LOGOUT = 2;
		protected const int READ_ADDRESS = 3;
		protected const int WRITE_ADDRESS = 4;
		protected const int READ_DATETIME = 5;
		protected const int WRITE_DATETIME = 6;
		protected const int READ_HARDWARE_CONFIG = 8;
		protected const int WRITE_HARDWARE_CONFIG = 9;
		protected const int READ_ID = 10;
		protected const int READ_STOP_CONTROLLER = 11;
		protected const int WRITE_STOP_CONTROLLER = 12;
		protected const int READ_CHANGE_K = 13;
		protected const int READ_PINS_STATE = 20;
		protected const int WRITE_PIN_STATE = 21;
		protected const int READ_IMPULSE_COUNTER = 22;
		protected const int CLEAR_IMPULSE_COUNTER = 23;
		protected const int FUEL_FILL = 24;
		protected const int TESTER_READ_INPUTS = 25;
		protected const int TESTER_WRITE_OUTPUTS = 26;
		protected const int READ_LOG_MESSAGE = 30;
		protected const int READ_LOGGER_INFO = 31;
		protected const int READ_INTERFACE_ERROR = 32;
		protected const int RESET_CONFIG_TRK_MECHANICAL = 40;
		protected const int RESET_CONFIG_TRK_SMART = 41;
		protected const int RESET_CONFIG_USER = 42;
		protected const int RESET_USER_LIMITS = 43;
        protected const int RESET_JOURNAL = 44;
		protected const int RESET_LEVEL_METERS = 45;
		protected const int RESET_CARD_READERS = 46;
		protected const int RESET_PRINTERS = 47;
		protected const int RESET_CONST_CONFIG = 48;
		protected const int LEVEL_METER_READ_DATA = 50;
		protected const int WRITE_CONFIG_TRK_MECHANICAL = 100;
		protected const int READ_CONFIG_TRK_MECHANICAL = 101;
		protected const int WRITE_CONFIG_TRK_SMART = 102;
		protected const int READ_CONFIG_TRK_SMART = 103;
		protected const int WRITE_CONFIG_USER = 104;
		protected const int READ_CONFIG_USER = 105;
		protected const int READ_USER_LIMIT = 106;
		protected const int WRITE_USER_LIMIT = 107;
		protected const int READ_MODEM_CONFIG_GPRS = 108;
		protected const int READ_MODEM_CONFIG_SERVER = 109;
		protected const int WRITE_MODEM_CONFIG_GPRS = 110;
		protected const int WRITE_MODEM_CONFIG_SERVER = 111;
		protected const int WRITE_CONFIG_USER_LIMIT = 112;
		protected const int READ_CONFIG_USER_LIMIT = 113;
		protected const int WRITE_CONFIG_LEVEL_METER = 114;
		protected const int READ_CONFIG_LEVEL_METER = 115;
		protected const int WRITE_CONFIG_PRINTER = 116;
		protected const int READ_CONFIG_PRINTER = 117;
		protected const int WRITE_CONFIG_LEVEL_METER2 = 118;
		protected const int READ_CONFIG_LEVEL_METER2 = 119;
		protected const int WRITE_CONFIG_LEVEL_METER_1 = 121;

		protected const int WRITE_CONFIG_CARD_READER = 122;
		protected const int READ_CONFIG_CARD_READER = 123;
		protected const int WRITE_CRITICAL_LEVEL = 124;
		protected const int READ_CRITICAL_LEVEL = 125;
		protected const int SEND_KEY_SVOYCLUB = 126;

		protected const int READ_CONFIG_ORGANISATIONS = 127;
		protected const int READ_COUNT_USERS = 128;
		protected const int WRITE_COUNT_USERS = 129;


		/// <summary>
		/// Command 130 opens the bootloader command set. Byte 1 of the request then carries one of
		/// the CMD_BOOT_NEW_* subcommands defined below.
		/// </summary>
		protected const int BOOOTLOADER_NEW_COMMANDS = 130;
		protected const int MONITORING_GET_INFO = 150;

		protected const int CMD_MONIT_FULL_INFO = 7;

		/// <summary>
		/// Bootloader subcommands. Their values overlap the group subcommands 1 to 3, so they only
		/// have meaning together with command 130 in byte 0.
		/// </summary>
		protected const int CMD_BOOT_NEW_GET_FIRMWARE_PAGE_INFO = 1;
		protected const int CMD_BOOT_NEW_WRITE_FIRMWARE_PAGE = 2;
		protected const int CMD_BOOT_NEW_REBOOT = 3;

    /// <summary>
    /// Command 120 opens the group command set. Byte 1 is a CMD_GROUP_* subcommand, bytes 2–3 the
    /// first record index and bytes 4–5 the record count, both 16-bit little-endian. Index or count
    /// values above 65535 lose their upper bits.
    /// </summary>
    protected const int CONFIG_GROUP_COMMAND = 120;

    /// <summary>
    /// Group subcommand numbers placed in byte 1 after CONFIG_GROUP_COMMAND. The same small numbers
    /// mean something else under the bootloader command.
    /// </summary>
    protected const int CMD_GROUP_READ_USER_LIMIT = 1;
    protected const int CMD_GROUP_WRITE_USER_LIMIT = 2;
    protected const int CMD_GROUP_READ_USER_CONFIG_LIMIT = 3;
    protected const int CMD_GROUP_WRITE_USER_CONFIG_LIMIT = 4;
    protected const int CMD_GROUP_WRITE_USER_CONFIG_EMPTY = 11;
    protected const int CMD_GROUP_WRITE_USER_CONFIG_TRAIL = 13;

    protected const int CMD_GROUP_READ_LOGGER = 5;
    protected const int CMD_GROUP_READ_LEVEL_METER = 6;
    protected const int CMD_GROUP_READ_LEVEL_METER_TABLE = 7;
    protected const int CMD_GROUP_WRITE_LEVEL_METER_TABLE = 8;
    protected const int CMD_GROUP_WRITE_FUEL_BALANCE = 9;
    protected const int CMD_GROUP_READ_FUEL_BALANCE = 10;

    protected const int CMD_GROUP_SCAN_EMPTY_USERS = 12;

    protected const int CMD_GROUP_WRITE_ORGANIZATION = 14;
    protected const int CMD_GROUP_READ_ORGANIZATIONS = 15;
    protected const int CMD_GROUP_WRITE_ORGANIZATIONS = 16;

    protected const int CMD_GROUP_READ_USERSLIMITS = 17;
    protected const int CMD_GROUP_WRITE_USERSLIMITS = 18;

    protected const int CMD_GROUP_READ_JOURNAL = 19;

		/// <summary>
		/// Expected answer lengths, passed as the second argument of SendCommand. Decoding begins
		/// at offset 3 or 4 of the answer, so these sizes count those leading bytes as well as the
		/// data.
		/// </summary>
		protected const int ReadVersionSoftwareSize = 11;
		protected const int LogonSize = 6;
		protected const int LogoutSize = 5;
		protected const int ReadAddressSize = 6;
		protected const int WriteAddressSize = 5;
		protected const int ReadDateTimeSize = 11;
		protected const int WriteDateTimeSize = 6;
		protected const int ReadHardwareConfigSize = 57;
		protected const int WriteHardwareConfigSize = 6;
		protected const int ReadMetrologParamSize = 42;
		protected const int ReadIdSize = 17;
		protected const int ReadPinsStateSize = 7;
		protected const int WritePinsStateSize = 5;
		protected const int ReadImpulseCounterSize = 11;
		protected const int ClearImpulseCounterSize = 5;
		protected const int ReadLoggerInfoSize = 18;
		protected const int ReadLogMessageSize = 46;
		protected const int ResetConfigAnswerSize = 6;
		protected const int RevelMeterReadDataSize = 45;
		protected const int WriteConfigTRK_mechanicalSize = 6;
		protected const int ReadConfigTRK_mechanicalSize = 48;
		protected const int ReadConfigTRK_service_size = 5;
		protected const int WriteConfigTRK_smartSize = 6;
		protected const int ReadConfigTRK_smartSize = 51;
		protected const int WriteConfigUserSize = 6;
		protected const int ReadConfigUserSize = 54;
		protected const int ReadUserLimitSize = 24;
		protected const int WriteUserLimitSize = 6;
		protected const int ReadModemConfigGprsSize = 62;
		protected const int ReadModemConfigServerSize = 34;
		protected const int WriteModemConfigGprsSize = 6;
		protected const int WriteModemConfigServerSize = 6;
		protected const int WriteConfigUserLimitSize = 6;
		protected const int ReadConfigUserLimitSize = 72;
		protected const int WriteConfigLmSize = 6;
		protected const int ReadConfigLmSize = 38;
		protected const int ReadConfigLmSize2 = 40;
		protected const int WritePrinterConfigSize = 6;
		protected const int ReadPrinterConfigSize = 117;
		protected const int WriteCardReaderSize = 6;
		protected const int ReadCardReaderConfigSize = 106;
		protected const int WriteControllerStopModeSize = 6;
		protected const int ReadControllerStopModeSize = 10;
		protected const int WriteFirmwarePage = 6;
		protected const int BootRebootSize = 6;
		protected const int ReadInterfaceErrorSize = 22;

    protected const int ConfigGroupCommandSize = 5;
    protected const int ReadConfigurationOrganizations = 10;

		/// <summary>
		/// Both buffers are allocated once and reused by every command. Each method must finish
		/// decoding _inBuffer before the next request overwrites both buffers. Methods that leave
		/// gaps in a request call Array.Clear first, so the gaps go out as zeros rather than bytes
		/// left from an earlier command.
		/// </summary>
		public FendevikProtocol_default(DataLinkProtocol protocol, SolroNor.Data.DbController controller)
		{
			_inBuffer = new byte[MAX_SIZE_PACKET];
			_outBuffer = new byte[MAX_SIZE_PACKET];
			_dataLinkProtocol = protocol;
			_controller = controller;
		}

		public override int AuthenticationUserForControllerForEthernet(string Login, string Password)
		{
			// Credentials are sent only when the data link reports a GPRS connection. On other
			// links nothing is sent. Both paths return 0.
			if (_dataLinkProtocol.isGPRS()) { SendCommand(Login, Password); }
			return 0;
		}

		#region общие команды

		public override ControllerSoftwareVersion GetVersionSoftware()
		{
			// Answer bytes 3 to 8 map one to one onto the six version fields. In this answer byte
			// 3 is the major version, not a status byte.
			_outBuffer[0] = READ_VERSION_SOFTWARE;
			SendCommand(1, ReadVersionSoftwareSize, "GetVersionSoftware");
			ControllerSoftwareVersion result = new ControllerSoftwareVersion();
			result.Major = _inBuffer[3];
			result.Minor = _inBuffer[4];
			result.Bugfix = _inBuffer[5];
			result.Reserv = _inBuffer[6];
			result.ProtocolMajor = _inBuffer[7];
			result.ProtocolMinor = _inBuffer[8];
			return result;
		}

		public override ControllerMetrolog ReadMetrologParam()
		{
			// The five fields are read as 32-bit little-endian words and cast to int. The cast
			// keeps the bit pattern, so a raw value above int.MaxValue becomes negative.
			_outBuffer[0] = READ_CHANGE_K;
			SendCommand(1, ReadMetrologParamSize, "ReadMetrologParam");
			ControllerMetrolog result = new ControllerMetrolog();

			// Fields are read at offsets 4 to 20, leaving byte 3 unread.
			result.CountCnahgeK = (int)Pack.LE_To_UInt32(_inBuffer, 4);
			result.MetrologVersion = (int)Pack.LE_To_UInt32(_inBuffer, 8);
			result.MetrologCrc = (int)Pack.LE_To_UInt32(_inBuffer, 12);
			result.ImpulseCount = (int)Pack.LE_To_UInt32(_inBuffer, 16);
			result.AdjustingFactor = (int)Pack.LE_To_UInt32(_inBuffer, 20);

			return result;
		}

		public override ControllerTesterInputs TesterReadInputs(int index)
		{
			// The index is sent as a single byte, keeping only its low 8 bits. The 12-byte answer
			// carries seven flag bytes at offsets 3 to 9, and each nonzero byte reads as true.
			_outBuffer[0] = TESTER_READ_INPUTS;
			_outBuffer[1] = (byte)(index);

			SendCommand(2, 12, "TesterReadInputs");
			ControllerTesterInputs inputs = new ControllerTesterInputs();
			inputs.In1_220 = (_inBuffer[3] != 0);
			inputs.In2_220 = (_inBuffer[4] != 0);
			inputs.In3_220 = (_inBuffer[5] != 0);
			inputs.In1_12 = (_inBuffer[6] != 0);
			inputs.In2_12 = (_inBuffer[7] != 0);
			inputs.In3_12 = (_inBuffer[8] != 0);
			inputs.In4 = (_inBuffer[9] != 0);
			return inputs;
		}

		public override void TesterWriteOutputs(int index, ControllerTesterOutputs outputs)
		{
			// Each output flag becomes a 0 or 1 byte at offsets 2 to 4, after the 1-byte index.
			// The 6-byte answer is not decoded.
			_outBuffer[0] = TESTER_WRITE_OUTPUTS;
			_outBuffer[1] = (byte)(index);
			_outBuffer[2] = (byte)(outputs.Out1 ? 1 : 0);
			_outBuffer[3] = (byte)(outputs.Out2 ? 1 : 0);
			_outBuffer[4] = (byte)(outputs.Out3 ? 1 : 0);

			SendCommand(5, 6, "TesterWriteOutputsInputs");
		}

		public override int Logon(UInt32 userId)
		{
			// Credentials are sent before the logon request. _userid is assigned before
			// SendCommand runs, so it keeps the new id even if that call fails.
			AuthenticationUserForControllerForEthernet(_controller.LoginController, _controller.PasswordController);
			_userid = userId;

			_outBuffer[0] = LOGON;
			// The 32-bit id is split little-endian into bytes 1 to 4. For 0x01020304 the request
			// becomes 01 04 03 02 01.
			_outBuffer[1] = (byte)(userId & 0xFF);
			_outBuffer[2] = (byte)((userId >> 8) & 0xFF);
			_outBuffer[3] = (byte)((userId >> 16) & 0xFF);
			_outBuffer[4] = (byte)((userId >> 24) & 0xFF);

			DateTime now = DateTime.Now;

			// A debug trace of the local time at which the logon request starts. It does not
			// change the request.
			Program._logger.Debug(now.ToString() + "start");
			SendCommand(5, LogonSize, "Logon");

			// The status byte at offset 3 is returned unchanged, for the caller to interpret.
			return _inBuffer[3];
		}

		public override void Logout()
		{
			_outBuffer[0] = LOGOUT;
			SendCommand(1, LogoutSize, "Logout");
		}

		public override DateTime ReadDateTime()
		{
			_outBuffer[0] = READ_DATETIME;
			SendCommand(1, ReadDateTimeSize, "ReadDateTime");
			// Byte 3 holds years since 2000, so a value of N gives year 2000 + N, within the range
			// 2000 to 2255.
			int Year = _inBuffer[3] + 2000;
			byte Month = _inBuffer[4];
			byte Day = _inBuffer[5];
			byte Hours = _inBuffer[6];
			byte Minutes = _inBuffer[7];
			byte Seconds = _inBuffer[8];

			// A controller that reports month or day 0 would make the DateTime constructor throw,
			// so both are raised to 1. Hours, minutes and seconds are passed as received, and
			// out-of-range values still throw.
			int MonthTemp = (Month == 0) ? 1 : Month;
			int DayTemp = (Day == 0) ? 1 : Day;

			return new DateTime(Year, MonthTemp, DayTemp, Hours, Minutes, Seconds, DateTimeKind.Unspecified);
		}

		public override int WriteDateTime(DateTime newTime)
		{
			_outBuffer[0] = WRITE_DATETIME;
			// The year is sent as an offset from 2000 in one byte. The byte cast keeps only the
			// low 8 bits, so years before 2000 or after 2255 wrap around.
			_outBuffer[1] = (byte)(newTime.Year - 2000);
			_outBuffer[2] = (byte)(newTime.Month);
			_outBuffer[3] = (byte)(newTime.Day);
			_outBuffer[4] = (byte)(newTime.Hour);
			_outBuffer[5] = (byte)(newTime.Minute);
			_outBuffer[6] = (byte)(newTime.Second);

			SendCommand(7, WriteDateTimeSize, "WriteDateTime");
			return _inBuffer[3];
		}

		public override void ReadPinsState(out uint inputs, out uint outputs)
		{
			_outBuffer[0] = READ_PINS_STATE;
			SendCommand(1, ReadPinsStateSize, "ReadPinsState");
			// Each value is a single answer byte widened to uint, so both stay within 0 to 255.
			inputs = _inBuffer[3];
			outputs = _inBuffer[4];
		}

		public override void WritePinsState(ControllerOutput pins, int newState)
		{
			_outBuffer[0] = WRITE_PIN_STATE;
			// The enum value is narrowed to one byte. newState also keeps only its low 8 bits.
			_outBuffer[1] = (byte)(int)pins;
			_outBuffer[2] = (byte)newState;
			SendCommand(3, WritePinsStateSize, "WritePinsState");
		}

		public override void FillSetDoze(int doze, int dozePlus, long user_id, int CustomPrice, short indexTrk)
		{
			// Subcommand 2 of the fill command sets the dose. doze, dozePlus and the low 32 bits
			// of user_id are packed little-endian at offsets 2, 6 and 10. For example, doze 1500
			// (0x5DC) becomes DC 05 00 00.
			_outBuffer[0] = FUEL_FILL;
			_outBuffer[1] = 2; /*set  */
			_outBuffer[2] = (byte)((doze) & 0xff);
			_outBuffer[3] = (byte)((doze >> 8) & 0xff);
			_outBuffer[4] = (byte)((doze >> 16) & 0xff);
			_outBuffer[5] = (byte)((doze >> 24) & 0xff);
			_outBuffer[6] = (byte)((dozePlus) & 0xff);
			_outBuffer[7] = (byte)((dozePlus >> 8) & 0xff);
			_outBuffer[8] = (byte)((dozePlus >> 16) & 0xff);
			_outBuffer[9] = (byte)((dozePlus >> 24) & 0xff);
			_outBuffer[10] = (byte)((user_id) & 0xff);
			_outBuffer[11] = (byte)((user_id >> 8) & 0xff);
			_outBuffer[12] = (byte)((user_id >> 16) & 0xff);
			_outBuffer[13] = (byte)((user_id >> 24) & 0xff);
			// The outgoing length is 14: one command byte, one subcommand byte and 12 data bytes.
			SendCommand(14, 5, "FillSetDoze");
		}

		public override void FillSetStart(bool start)
		{
			// Shares command code 24 with FillSetDoze and is told apart by byte 1. Byte 2 is 1 to
			// start and 0 to stop.
			_outBuffer[0] = FUEL_FILL;
			_outBuffer[1] = 1; /*start*/
			_outBuffer[2] = (byte)((start == true) ? 1 : 0);

			SendCommand(3, 5, "FillSetStart");
		}

		public override int ReadImpulseCounter(out bool PumpOn, out bool FillComplete)
		{
			// The out flags get false first, so they are assigned on every path before the answer
			// is decoded.
			PumpOn = false;
			FillComplete = false;
			_outBuffer[0] = READ_IMPULSE_COUNTER;

			SendCommand(1, ReadImpulseCounterSize, "ReadImpulseCounter");
			// This assembles a little-endian 32-bit value from bytes 3 to 6.
			// For example, bytes 10 27 00 00 give 10000.
			int Doze = (int)((_inBuffer[3]) | (_inBuffer[4] << 8) | (_inBuffer[5] << 16) | (_inBuffer[6] << 24));
			PumpOn = (_inBuffer[7] != 0);
			FillComplete = (_inBuffer[8] != 0);
			return Doze;
		}

		public override void ClearImpulseCounter()
		{
			_outBuffer[0] = CLEAR_IMPULSE_COUNTER;
			SendCommand(1, ClearImpulseCounterSize, "ClearImpulseCounter");
		}

		public override void LoggerReadInfo(out LoggerInfo loggerInfo)
		{
			_outBuffer[0] = READ_LOGGER_INFO;
			// The literal 18 matches ReadLoggerInfoSize. MaxCountMessage and IndexLastMessage are
			// cast to int, while IdLastMessage stays a uint.
			SendCommand(1, 18, "LoggerReadInfo");
			loggerInfo = new LoggerInfo();
			loggerInfo.MaxCountMessage = (int)Pack.LE_To_UInt32(_inBuffer, 3);
			loggerInfo.IndexLastMessage = (int)Pack.LE_To_UInt32(_inBuffer, 7);
			loggerInfo.IdLastMessage = Pack.LE_To_UInt32(_inBuffer, 11);
			// Offset 15 is the byte right after the three 4-byte fields at 3, 7 and 11.
			loggerInfo.HasRoll = (_inBuffer[15] != 0);
		}

		public override void LevelMeterReadData(int index, out LevelMeterData data)
		{
			_outBuffer[0] = LEVEL_METER_READ_DATA;
			_outBuffer[1] = (byte)((index) & 0xff);
			_outBuffer[2] = (byte)((index >> 8) & 0xff);
			// The index is sent as 4 bytes little-endian.
			_outBuffer[3] = (byte)((index >> 16) & 0xff);
			_outBuffer[4] = (byte)((index >> 24) & 0xff);

			SendCommand(5, RevelMeterReadDataSize, "LevelMeterReadData");
			data = new LevelMeterData();

			// The answer holds eight little-endian floats at 3, 7, 11, 15, 19, 23, 27 and 31, then
			// critical_level as a uint at 35 and a validity bitmask at 39.
			data.level.data = BitConverter.ToSingle(_inBuffer, 3);
			data.temperature.data = BitConverter.ToSingle(_inBuffer, 7);
			data.fill.data = BitConverter.ToSingle(_inBuffer, 11);
			data.all_volume.data = BitConverter.ToSingle(_inBuffer, 15);
			data.mass.data = BitConverter.ToSingle(_inBuffer, 19);
			data.density.data = BitConverter.ToSingle(_inBuffer, 23);
			data.fuel_volume.data = BitConverter.ToSingle(_inBuffer, 27);
			data.water_level.data = BitConverter.ToSingle(_inBuffer, 31);
			data.critical_level.data = BitConverter.ToUInt32(_inBuffer, 35);

			// Bit n of the validity word marks field n as valid, in the same order as the values
			// above. For example, a mask of 0x105 flags level, fill and critical_level.
			uint valid = BitConverter.ToUInt32(_inBuffer, 39);

			data.level.valid = ((valid & 0x00000001) != 0);
			data.temperature.valid = ((valid & 0x00000002) != 0);
			data.fill.valid = ((valid & 0x00000004) != 0);
			data.all_volume.valid = ((valid & 0x00000008) != 0);
			data.mass.valid = ((valid & 0x00000010) != 0);
			data.density.valid = ((valid & 0x00000020) != 0);
			data.fuel_volume.valid = ((valid & 0x00000040) != 0);
			data.water_level.valid = ((valid & 0x00000080) != 0);
			data.critical_level.valid = ((valid & 0x00000100) != 0);
		}

    public override bool GroupGetLogger(int index, int count, bool check_crc, out ControllerLoggerMessage[] messages) 
    {
      // GroupGetLogger2 is called up to four times: index_try starts at 0, and the loop repeats
      // while the incremented value is at most 3. A CRC or status failure ends one attempt, and
      // the next attempt repeats the whole request. Unlike the other wrappers, this one gives up
      // with false instead of calling GenerateException, and it also stops as soon as the read
      // token is cancelled.
      int index_try = 0;
      do
      {
        //  не ловлю исключения - исключения по таймауту должны приходить сюда, т.е. запросы из более верхних потоков 
        if (GroupGetLogger2(index, count, check_crc, out messages))
          return true;

        if (_structRead != null && _structRead.token.IsCancellationRequested)
          return false;

      } while (++index_try <= 3);

      return false;
    }
		
		public override bool GroupGetLmTableData(int index_urov, int index, int count, out LevelMeterTableData[] table_data)
		{
      // This overload never verifies CRCs and makes a single attempt, returning whatever
      // GroupGetLmTableData2 reports.
      return GroupGetLmTableData2(index_urov, index, count, false, out table_data);
		}
		
    public virtual bool GroupGetLmTableData2(int index_urov, int index, int count, bool check_crc, out LevelMeterTableData[] table_data)
    {
      // Each table record in the answer is 15 bytes: a status byte, 12 data bytes and a 2-byte
      // CRC16 over the first 13. The answer is 5 leading bytes plus count records, so a count of
      // 10 expects 5 + 10 × 15 = 155 bytes.
      int size_oneinfo = 15;
			_outBuffer[0] = CONFIG_GROUP_COMMAND;
			_outBuffer[1] = CMD_GROUP_READ_LEVEL_METER_TABLE;
			_outBuffer[2] = (byte)((index) & 0xff);
			_outBuffer[3] = (byte)((index >> 8) & 0xff);
			_outBuffer[4] = (byte)((count) & 0xff);
			_outBuffer[5] = (byte)((count >> 8) & 0xff);
      SendCommand(6, 5 + count * size_oneinfo, "GroupGetLmTableData", false);

      table_data = new LevelMeterTableData[count];

	    if (check_crc)
	    {
		    // Offsets 3 and 4 hold a little-endian CRC16 of the first 3 answer bytes. With b set
		    // to 5, b - 2 is both the CRC position and the length being checked.
		    int b = 5;
		    ushort _crcin = (ushort)(_inBuffer[b - 2] | (_inBuffer[b - 1] << 8));
		    ushort crcCalc = CrcHelper.CRC16(_inBuffer, b - 2);
		    if (crcCalc != _crcin)
		    {
			    string Message = String.Format("Входящий пакет. Не совпала контрольная сумма (заголовок)[{0:X}] - [{1:X}].", crcCalc, _crcin);
			    _logger.Error(Message);
			    return false;
		    }
	    }

	    for (int i = 0; i < count; i++)
	    {
		    // Record i starts at 5 + 15·i. For i = 2 that is 35, and its CRC sits at 48 and 49.
		    int k = 5 + (i * size_oneinfo);

		    if (check_crc)
		    {
			    int n = k + 1 + 12;
			    ushort _crcin = (ushort)(_inBuffer[n] | (_inBuffer[n + 1] << 8));
			    ushort crcCalc = CrcHelper.CRC16(_inBuffer, k, 13);

			    if (crcCalc != _crcin)
			    {
				    string Message = String.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crcCalc, _crcin);
				    _logger.Error(Message);
				    return false;
			    }
		    }

		    // Status 4 is logged but accepted, so its record is still decoded. Any other nonzero
		    // status aborts the whole read with false, and none of the later records are decoded.
		    if (_inBuffer[k] == 4)
		    {
			    string Message = String.Format("Входящий пакет. Ошибка CRC сообщения при чтении данных на контроллере [{0}][{1}].", i, _inBuffer[k]);
			    _logger.Error(Message);
		    }

		    if (_inBuffer[k] != 0 && _inBuffer[k] != 4)
		    {
			    string Message = String.Format("Входящий пакет. Ошибка при чтении данных на контроллере [{0}][{1}].", i, _inBuffer[k]);
			    _logger.Error(Message);
			    return false;
		    }

		    table_data[i] = new LevelMeterTableData();
		    table_data[i].ErrorCode = _inBuffer[k];

		    // Bytes k+1 and k+2 are skipped. LevelMm is the low 16 bits at k+3, and Volume and
		    // Reserv are full 32-bit words at k+5 and k+9, ending at k+12 just before the record
		    // CRC.
		    table_data[i].LevelMm = (short)(Pack.LE_To_UInt32(_inBuffer, k + 3) & 0xFFFF);
		    table_data[i].Volume = (int)(Pack.LE_To_UInt32(_inBuffer, k + 5));
		    table_data[i].Reserv = (int)(Pack.LE_To_UInt32(_inBuffer, k + 9));
	    }

	    return true;
    }

		public override void BootReboot()
		{
			// Reboot is subcommand 3 of bootloader command 130 and carries no parameters. The
			// 6-byte answer is not decoded.
			_outBuffer[0] = BOOOTLOADER_NEW_COMMANDS;
			_outBuffer[1] = CMD_BOOT_NEW_REBOOT;
			SendCommand(2, BootRebootSize, "BootReboot");
		}

    public bool BootloaderWritePage2(int index, byte[] buffer)
    {
			// The request is command 130, subcommand 2, a 16-bit page index at 2–3, two zero bytes
			// at 4–5, and then the page bytes from offset 6. buffer.Length must therefore fit
			// within MAX_SIZE_PACKET minus 6.
			_outBuffer[0] = BOOOTLOADER_NEW_COMMANDS;
			_outBuffer[1] = CMD_BOOT_NEW_WRITE_FIRMWARE_PAGE;
			_outBuffer[2] = (byte)((index) & 0xff);
			_outBuffer[3] = (byte)((index >> 8) & 0xff);
			_outBuffer[4] = (byte)((0) & 0xff);
			_outBuffer[5] = (byte)((0 >> 8) & 0xff);

			for (int i = 0; i < buffer.Length; i++)
				_outBuffer[6 + i] = (byte)buffer[i];

			// The answer is not inspected. The method returns true once SendCommand returns.
			SendCommand(6 + buffer.Length, WriteFirmwarePage, "BootloaderWritePage");
			return true;
    }

		public override bool BootloaderWritePage(int index, byte[] buffer)
		{
			// The loop repeats only while BootloaderWritePage2 returns false. An exception thrown
			// by SendCommand leaves the loop at once. GenerateException is reached after four
			// false results.
			int i = 0;

			do
			{
				if (BootloaderWritePage2(index, buffer))
					return true;

			} while (++i <= 3);

			GenerateException("Ошибка при записи страницы ПО контроллера!");
			return false;
		}

	  public virtual bool BootloaderGetPageInfo2(int index, int count, bool check_crc, out FirmwarePageInfo[] pageInfo)
	  {
		  // Page-info records are 11 bytes: status at k, a 32-bit Version at k+1, a 32-bit CRC32
		  // at k+5, and a CRC16 at k+9 over the 9 bytes before it. The record status byte is not
		  // checked here, unlike in the logger and table reads.
		  int size_oneinfo = 11;
		  _outBuffer[0] = BOOOTLOADER_NEW_COMMANDS;
		  _outBuffer[1] = CMD_BOOT_NEW_GET_FIRMWARE_PAGE_INFO;
		  _outBuffer[2] = (byte) ((index) & 0xff);
		  _outBuffer[3] = (byte) ((index >> 8) & 0xff);
		  _outBuffer[4] = (byte) ((count) & 0xff);
		  _outBuffer[5] = (byte) ((count >> 8) & 0xff);
		  SendCommand(6, 5 + count * size_oneinfo, "BootloaderGetPageInfo", false);

	    pageInfo = new FirmwarePageInfo[count];

	    if (check_crc)
	    {
		    // Same header check as the other group reads: a CRC16 of bytes 0 to 2, compared with
		    // the little-endian value stored at 3 and 4.
		    int k = 5;
		    ushort _crcin = (ushort) (_inBuffer[k - 2] | (_inBuffer[k - 1] << 8));
		    ushort crcCalc = CrcHelper.CRC16(_inBuffer, k - 2);
		    if (crcCalc != _crcin)
		    {
			    string Message = String.Format("Входящий пакет. Не совпала контрольная сумма (заголовок)[{0:X}] - [{1:X}].", crcCalc, _crcin);
			    _logger.Error(Message);
			    return false;
		    }
	    }

	    for (int i = 0; i < count; i++)
	    {
		    int k = 5 + (i * size_oneinfo);
		    if (check_crc)
		    {
			    int n = k + 1 + 8;
			    ushort _crcin = (ushort) (_inBuffer[n] | (_inBuffer[n + 1] << 8));
			    ushort crcCalc = CrcHelper.CRC16(_inBuffer, k, 9);

			    if (crcCalc != _crcin)
			    {
				    string Message = String.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crcCalc, _crcin);
				    _logger.Error(Message);
				    return false;
			    }
		    }

		    pageInfo[i] = new FirmwarePageInfo();
		    pageInfo[i].Version = Pack.LE_To_UInt32(_inBuffer, k + 1);
		    pageInfo[i].CRC32 = Pack.LE_To_UInt32(_inBuffer, k + 5);
	    }

	    return true;
    }

		public override bool BootloaderGetPageInfo(int index, int count, bool check_crc, out FirmwarePageInfo[] pageInfo)
		{
			// Up to four attempts. The check_crc setting comes from the caller, not from the link
			// type. The return false after GenerateException is reached only if that call returns.
			int i = 0;

			do
			{
				if (BootloaderGetPageInfo2(index, count, check_crc, out pageInfo))
					return true;

			} while (++i <= 3);

			GenerateException("Ошибка при чтении информации о текущем ПО контроллера!");
			return false;
		}

    public override bool GroupGetLogger2(int index, int count, bool check_crc, out ControllerLoggerMessage[] messages)
		{
      // A logger record is 43 bytes: status at k, 40 data bytes, and a CRC16 at k+41 over the 41
      // bytes from k. For count 3 the expected answer is 5 + 3 × 43 = 134 bytes.
      int size_oneinfo = 43;
		  _outBuffer[0] = CONFIG_GROUP_COMMAND;
		  _outBuffer[1] = CMD_GROUP_READ_LOGGER;
		  _outBuffer[2] = (byte) ((index) & 0xff);
		  _outBuffer[3] = (byte) ((index >> 8) & 0xff);
		  _outBuffer[4] = (byte) ((count) & 0xff);
		  _outBuffer[5] = (byte) ((count >> 8) & 0xff);
      SendCommand(6, 5 + count * size_oneinfo, "GroupGetLogger", false);

			messages = new ControllerLoggerMessage[count];

      if (check_crc)
      {
        int k = 5;
        ushort _crcin = (ushort)(_inBuffer[k - 2] | (_inBuffer[k - 1] << 8));
        ushort crcCalc = CrcHelper.CRC16(_inBuffer, k - 2);
        if (crcCalc != _crcin)
        {
          string Message = String.Format("Входящий пакет. Не совпала контрольная сумма (заголовок)[{0:X}] - [{1:X}].", crcCalc, _crcin);
          _logger.Error(Message);
          return false;
        }
      }

      for (int i = 0; i < count; i++)
      {
        // Record i begins at 5 + 43·i. For i = 2, k is 91 and its CRC sits at 132 and 133.
        int k = 5 + (i * size_oneinfo);

        if (check_crc)
        {
          int n = k + 1 + 40;
          ushort _crcin = (ushort)(_inBuffer[n] | (_inBuffer[n + 1] << 8));
          ushort crcCalc = CrcHelper.CRC16(_inBuffer, k, 41);

          if (crcCalc != _crcin)
          {
            string Message = String.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crcCalc, _crcin);
            _logger.Error(Message);
            return false;
          }
        }

        // Status 4 is only logged, and the record is still decoded. Other nonzero statuses abort
        // the batch, so GroupGetLogger retries the whole range rather than the single record.
        if (_inBuffer[k] == 4)
        {
          string Message = String.Format("Входящий пакет. Ошибка CRC сообщения при чтении данных на контроллере [{0}][{1}].", i, _inBuffer[k]);
          _logger.Error(Message);
        }

        if (_inBuffer[k] != 0 && _inBuffer[k] != 4)
        {
          string Message = String.Format("Входящий пакет. Ошибка при чтении данных на контроллере [{0}][{1}].", i, _inBuffer[k]);
          _logger.Error(Message);
          return false;
        }

				messages[i] = new ControllerLoggerMessage();
        messages[i].ErrorCode = _inBuffer[k];

        // Offsets inside a record are k+1 crc16, k+3 time, k+7 id, k+11 and k+13 codes, k+15 user,
        // k+19, k+23 and k+27 the 32-bit params, and k+31 to k+39 the 16-bit params.
        messages[i].m_crc16 = (ushort)(Pack.LE_To_UInt32(_inBuffer, k + 1) & 0xFFFF);
				messages[i].m_time = Pack.LE_To_UInt32(_inBuffer, k + 3);
				messages[i].m_msgId = Pack.LE_To_UInt32(_inBuffer, k + 7);
				messages[i].m_codeMajor = (ushort)(Pack.LE_To_UInt32(_inBuffer, k + 11) & 0xFFFF);
				messages[i].m_codeMinor = (ushort)(Pack.LE_To_UInt32(_inBuffer, k + 13) & 0xFFFF);
				messages[i].m_userId = Pack.LE_To_UInt32(_inBuffer, k + 15);
				messages[i].m_params_32_0 = Pack.LE_To_UInt32(_inBuffer, k + 19);
				messages[i].m_params_32_1 = Pack.LE_To_UInt32(_inBuffer, k + 23);
				messages[i].m_params_32_2 = Pack.LE_To_UInt32(_inBuffer, k + 27);
				messages[i].m_params_16_0 = (ushort)(Pack.LE_To_UInt32(_inBuffer, k + 31) & 0xFFFF);
				messages[i].m_params_16_1 = (ushort)(Pack.LE_To_UInt32(_inBuffer, k + 33) & 0xFFFF);
				messages[i].m_params_16_2 = (ushort)(Pack.LE_To_UInt32(_inBuffer, k + 35) & 0xFFFF);
				messages[i].m_params_16_3 = (short)(Pack.LE_To_UInt32(_inBuffer, k + 37) & 0xFFFF);
				messages[i].m_params_16_4 = (ushort)(Pack.LE_To_UInt32(_inBuffer, k + 39) & 0xFFFF);
			}

			return true;
		}

		public override void LoggerReadMessage(int index, out ControllerLoggerMessage message)
		{
			// The index is sent as a full 32-bit little-endian value, unlike the 16-bit indices of
			// the group commands. No CRC is checked on this answer.
			_outBuffer[0] = READ_LOG_MESSAGE;
			_outBuffer[1] = (byte)((index) & 0xff);
			_outBuffer[2] = (byte)((index >> 8) & 0xff);
			_outBuffer[3] = (byte)((index >> 16) & 0xff);
			_outBuffer[4] = (byte)((index >> 24) & 0xff);
			SendCommand(5, ReadLogMessageSize, "LoggerReadMessage");
			message = new ControllerLoggerMessage();
			// The single-message layout is the group record shifted by 3. Its status is at 3 and
			// its fields at 4 to 42.
			message.ErrorCode = _inBuffer[3];
      message.m_crc16 = (ushort)(Pack.LE_To_UInt32(_inBuffer, 4) & 0xFFFF);
			message.m_time = Pack.LE_To_UInt32(_inBuffer, 6);
			message.m_msgId = Pack.LE_To_UInt32(_inBuffer, 10);
			message.m_codeMajor = (ushort)(Pack.LE_To_UInt32(_inBuffer, 14) & 0xFFFF);
			message.m_codeMinor = (ushort)(Pack.LE_To_UInt32(_inBuffer, 16) & 0xFFFF);
			message.m_userId = Pack.LE_To_UInt32(_inBuffer, 18);
			message.m_params_32_0 = Pack.LE_To_UInt32(_inBuffer, 22);
			message.m_params_32_1 = Pack.LE_To_UInt32(_inBuffer, 26);
			message.m_params_32_2 = Pack.LE_To_UInt32(_inBuffer, 30);
			message.m_params_16_0 = (ushort)(Pack.LE_To_UInt32(_inBuffer, ReadModemConfigServerSize) & 0xFFFF);
			message.m_params_16_1 = (ushort)(Pack.LE_To_UInt32(_inBuffer, 36) & 0xFFFF);
			message.m_params_16_2 = (ushort)(Pack.LE_To_UInt32(_inBuffer, ReadConfigLmSize) & 0xFFFF);
			message.m_params_16_3 = (short)(Pack.LE_To_UInt32(_inBuffer, 40) & 0xFFFF);
			message.m_params_16_4 = (ushort)(Pack.LE_To_UInt32(_inBuffer, 42) & 0xFFFF);
		}

		#endregion

		#region команды ТРК

		#region механические

		public override int SetConfigTRK_mechanical(DbTRK_mechanical TRK_mech, int Price)
		{
			// The database record is converted to the fixed v1_0 layout and serialized. Its bytes
			// follow the command code, so the request length is data.Length + 1, and the status at
			// offset 3 is returned.
			ControllerTRK_mechanical_v1_0 trk = new ControllerTRK_mechanical_v1_0();
			trk.SetFromDataBase(TRK_mech);
			byte[] data = ControllerTRK_mechanical_v1_0.GetBytes(trk);
			_outBuffer[0] = WRITE_CONFIG_TRK_MECHANICAL;
			Array.Copy(data, 0, _outBuffer, 1, data.Length);
			SendCommand(data.Length + 1, WriteConfigTRK_mechanicalSize, "SetConfigTRK_mechanical_100");
			return _inBuffer[3];
		}

		public override void GetConfigTRK_mechanical(ref DbTRK_mechanical TRK_mech)
		{
			_outBuffer[0] = READ_CONFIG_TRK_MECHANICAL;
			SendCommand(1, ReadConfigTRK_mechanicalSize, "GetConfigTRK_mechanical_101");
			ControllerTRK_mechanical_v1_0 trk = new ControllerTRK_mechanical_v1_0();
			byte[] bufferTRK_mech = new byte[MAX_SIZE_PACKET];
			// Exactly Marshal.SizeOf(trk) bytes from offset 3 are copied into a zeroed scratch
			// buffer of MAX_SIZE_PACKET bytes, so FromBytes sees the answer payload followed by
			// zeros. SetToDataBase then writes the values into TRK_mech.
			Array.Copy(_inBuffer, 3, bufferTRK_mech, 0, Marshal.SizeOf(trk));
			trk = ControllerTRK_mechanical_v1_0.FromBytes(bufferTRK_mech);
			trk.SetToDataBase(TRK_mech);
		}

		/// <summary>
		/// Проверка соответствия конфигурации ТРК конфигурации,записанной в БД
		/// </summary>
		/// <param name="TRK_mech_sample"></param>
		/// <returns></returns>
		public override bool CheckConfigTRK_mechanical(DbTRK_mechanical TRK_mech_sample)
		{
		  // A fresh record is filled from the controller. Both records then pass through the same
		  // SetFromDataBase and GetBytes steps, so only the fields the v1_0 layout carries are
		  // compared, and values that pack to the same bytes count as equal.
		  DbTRK_mechanical TRK_mech_read = new DbTRK_mechanical();
		  GetConfigTRK_mechanical(ref TRK_mech_read);

			ControllerTRK_mechanical_v1_0 trk_sample = new ControllerTRK_mechanical_v1_0();
			ControllerTRK_mechanical_v1_0 trk_read = new ControllerTRK_mechanical_v1_0();

			trk_sample.SetFromDataBase(TRK_mech_sample);
      trk_read.SetFromDataBase(TRK_mech_read);

			byte[] data_sample = ControllerTRK_mechanical_v1_0.GetBytes(trk_sample);
			byte[] data_read = ControllerTRK_mechanical_v1_0.GetBytes(trk_read);

			// Both arrays come from the same struct type, so they have equal length. The first
			// differing byte returns false.
			for (int i = 0; i < data_sample.Length; i++)
			{
				if (data_sample[i] != data_read[i])
				{
					return false;
				}
			}
			return true;
		}
		#endregion
		#region электронные
		private const byte READ = 0x00;
		private const byte WRITE = 0x80;
		public override int SetConfigTRK_smart(FendevikDbSmartTRK config)
		{
			// Clearing first keeps bytes left from earlier commands out of the request. Address,
			// Reserve and Speed are 16-bit little-endian, and the other fields take one byte each,
			// so larger values lose their upper bits.
			Array.Clear(_outBuffer, 0, _outBuffer.Length);
			_outBuffer[0] = WRITE_CONFIG_TRK_SMART;
			_outBuffer[1] = 0;
			_outBuffer[2] = 0;
			_outBuffer[3] = (byte)(config.Version);
			_outBuffer[4] = (byte)((config.Address) & 0xff);
			_outBuffer[5] = (byte)((config.Address >> 8) & 0xff);
			_outBuffer[6] = (byte)((config.Reserve) & 0xff);
			_outBuffer[7] = (byte)((config.Reserve >> 8) & 0xff);
			_outBuffer[8] = (byte)(config.Type);
			_outBuffer[9] = (byte)(config.SubType);
			_outBuffer[10] = (byte)((config.Speed) & 0xff);
			_outBuffer[11] = (byte)((config.Speed >> 8) & 0xff);
			_outBuffer[12] = (byte)(config.DataBits);
			_outBuffer[13] = (byte)(config.StopBits);
			_outBuffer[14] = (byte)(config.Parity);
			_outBuffer[15] = (byte)(config.Address2);
			_outBuffer[16] = (byte)(config.Address3);
			_outBuffer[17] = (byte)(config.Address4);
			_outBuffer[18] = (byte)(config.Address5);
			_outBuffer[19] = (byte)(config.Address6);
			_outBuffer[20] = (byte)(config.Address7);
			_outBuffer[21] = (byte)(config.Address8);
			_outBuffer[22] = (byte)(config.ModeFilling);
			_outBuffer[23] = (byte)(config.RunFromStartButton);
			_outBuffer[24] = (byte)(config.ModeRfid);
			_outBuffer[25] = (byte)(config.ModeTopaz20);
			// The outgoing length is 47. Bytes 26 to
			// 46 are the zeros left by the clear.
			SendCommand(47, WriteConfigTRK_smartSize, "SetConfigTRK_smart_102");
			return _inBuffer[3];
		}

		public override void GetConfigTRK_smart(ref FendevikDbSmartTRK config)
		{
			_outBuffer[0] = READ_CONFIG_TRK_SMART;
			SendCommand(1, ReadConfigTRK_smartSize, "GetConfigTRK_smart_103");
			// The answer fields sit two bytes after their request positions: Address is written at
			// 4 but read at 6, and Type is written at 8 but read at 10. Version is not read back,
			// so config keeps whatever Version it already had.
			config.Address = (int)(Pack.LE_To_UInt32(_inBuffer, 6) & 0xFFFF);
			config.Reserve = (int)(Pack.LE_To_UInt32(_inBuffer, 8) & 0xFFFF);
			config.Type = _inBuffer[10];
			config.SubType = _inBuffer[11];
			config.Speed = (int)(Pack.LE_To_UInt32(_inBuffer, 12) & 0xFFFF);
			config.DataBits = _inBuffer[14];
			config.StopBits = _inBuffer[15];
			config.Parity = _inBuffer[16];
			config.Address2 = _inBuffer[17];
			config.Address3 = _inBuffer[18];
			config.Address4 = _inBuffer[19];
			config.Address5 = _inBuffer[20];
			config.Address6 = _inBuffer[21];
			config.Address7 = _inBuffer[22];
			config.Address8 = _inBuffer[23];
			config.ModeFilling = _inBuffer[24];
			config.RunFromStartButton = _inBuffer[25];
			config.ModeRfid = _inBuffer[26];
			config.ModeTopaz20 = _inBuffer[27];
		}
		#endregion

		public override int SetConfigUser(int index, ControllerUser config)
		{
			ControllerUser_v1_0 user = new ControllerUser_v1_0();
			user.InitFromControllerUser(config);

			// The user is serialized through the v1_0 layout and placed after a 16-bit slot index
			// at bytes 1 and 2. The request length is that data length plus 3.
			byte[] data = ByteUtils<ControllerUser_v1_0>.GetBytes(user);
			_outBuffer[0] = WRITE_CONFIG_USER;
			_outBuffer[1] = (byte)(((index) & 0xff));
			_outBuffer[2] = (byte)(((index >> 8) & 0xff));
			Array.Copy(data, 0, _outBuffer, 3, data.Length);

			SendCommand((data.Length + 3), WriteConfigUserSize, "SetConfigUser_104");
			return _inBuffer[3];
		}

		public override int SetConfigLevelMeter_1(int index, DbLevelMeters config, int maxVolume, FendevikDbLevelMeterParams par)
		{
			_outBuffer[0] = WRITE_CONFIG_LEVEL_METER_1;
			_outBuffer[1] = (byte)(((index) & 0xff));
			_outBuffer[2] = (byte)(((index >> 8) & 0xff));

			_outBuffer[3] = (byte)((config.Type) & 0xff);
			_outBuffer[4] = 0;
			_outBuffer[5] = (byte)((config.Address) & 0xff);
			_outBuffer[6] = (byte)((config.Address >> 8) & 0xff);
			_outBuffer[7] = (byte)((0) & 0xff);
			_outBuffer[8] = (byte)((0 >> 8) & 0xff);
			_outBuffer[9] = (byte)((0) & 0xff);
			_outBuffer[10] = (byte)((0 >> 8) & 0xff);
			_outBuffer[11] = (byte)((0) & 0xff);
			_outBuffer[12] = (byte)((0 >> 8) & 0xff);
			// Bytes 7 to 14 are sent as zero.
			_outBuffer[13] = (byte)((0 >> 16) & 0xff);
			_outBuffer[14] = (byte)((0 >> 24) & 0xff);
			// maxVolume is sent as a full 32-bit little-endian value at bytes 15 to 18. For
			// example, 50000 (0xC350) becomes 50 C3 00 00.
			_outBuffer[15] = (byte)((maxVolume) & 0xff);
			_outBuffer[16] = (byte)((maxVolume >> 8) & 0xff);
			_outBuffer[17] = (byte)((maxVolume >> 16) & 0xff);
			_outBuffer[18] = (byte)((maxVolume >> 24) & 0xff);

			// Zero3, Zero4 and Zero5 fill three more 32-bit slots at bytes 19 to 30 with zeros.
			int Zero3 = 0;
			_outBuffer[19] = (byte)((Zero3) & 0xff);
			_outBuffer[20] = (byte)((Zero3 >> 8) & 0xff);
			_outBuffer[21] = (byte)((Zero3 >> 16) & 0xff);
			_outBuffer[22] = (byte)((Zero3 >> 24) & 0xff);

			int Zero4 = 0;
			_outBuffer[23] = (byte)((Zero4) & 0xff);
			_outBuffer[24] = (byte)((Zero4 >> 8) & 0xff);
			_outBuffer[25] = (byte)((Zero4 >> 16) & 0xff);
			_outBuffer[26] = (byte)((Zero4 >> 24) & 0xff);

			int Zero5 = 0;
			_outBuffer[27] = (byte)((Zero5) & 0xff);
			_outBuffer[28] = (byte)((Zero5 >> 8) & 0xff);
			_outBuffer[29] = (byte)((Zero5 >> 16) & 0xff);
			_outBuffer[30] = (byte)((Zero5 >> 24) & 0xff);
			// The outgoing length is 31, covering bytes 0 to 30. The
			// config.Type and Address values are truncated to 8 and 16 bits.
			SendCommand(31, WriteConfigLmSize, "SetConfigLevelMeter_1_121");
			return _inBuffer[3];
		}

		public override int SetConfigLevelMeter(int index, DbLevelMeters config)
		{
			// Only the low bytes of Type and Address are sent, at offsets 3 and 4, which makes a
			// 5-byte request. The answer is read with the same size as the longer level-meter
			// write.
			_outBuffer[0] = WRITE_CONFIG_LEVEL_METER;
			_outBuffer[1] = (byte)(((index) & 0xff));
			_outBuffer[2] = (byte)(((index >> 8) & 0xff));

			_outBuffer[3] = (byte)((config.Type) & 0xff);
			_outBuffer[4] = (byte)((config.Address) & 0xff);
			SendCommand(5, WriteConfigLmSize, "SetConfigLevelMeter_114");
			return _inBuffer[3];
		}

		public override int SetConfigLevelMeter2(int index, DbTankSections section, FendevikDbLevelMeterParams config, int ControlLevel)
		{
			_outBuffer[0] = WRITE_CONFIG_LEVEL_METER2;
			_outBuffer[1] = (byte)(((index) & 0xff));
			_outBuffer[2] = (byte)(((index >> 8) & 0xff));
			// Each value is cast to int, and only its low 16 bits are sent, little-endian, at
			// bytes 3 to 24. Param3 alone gets all 32 bits at 25 to 28, which gives the 29-byte
			// request.
			int value = (int)section.LevelHeightLow;
			_outBuffer[3] = (byte)((value) & 0xff);
			_outBuffer[4] = (byte)((value >> 8) & 0xff);
			value = (int)section.VolumeLow;
			_outBuffer[5] = (byte)((value) & 0xff);
			_outBuffer[6] = (byte)((value >> 8) & 0xff);
			value = (int)config.DelayAfterFilling;
			_outBuffer[7] = (byte)((value) & 0xff);
			_outBuffer[8] = (byte)((value >> 8) & 0xff);
			value = (int)config.AutoWrite;
			_outBuffer[9] = (byte)((value) & 0xff);
			_outBuffer[10] = (byte)((value >> 8) & 0xff);
			value = (int)config.VolumeDown;
			_outBuffer[11] = (byte)((value) & 0xff);
			_outBuffer[12] = (byte)((value >> 8) & 0xff);
			value = (int)config.LevelDown;
			_outBuffer[13] = (byte)((value) & 0xff);
			_outBuffer[14] = (byte)((value >> 8) & 0xff);
			value = (int)(config.DestinyChange);
			_outBuffer[15] = (byte)((value) & 0xff);
			_outBuffer[16] = (byte)((value >> 8) & 0xff);
			value = (int)(config.TemperatureChange);
			_outBuffer[17] = (byte)((value) & 0xff);
			_outBuffer[18] = (byte)((value >> 8) & 0xff);
			value = (int)(config.WaterLevelChange);
			_outBuffer[19] = (byte)((value) & 0xff);
			_outBuffer[20] = (byte)((value >> 8) & 0xff);
			// ControlLevel replaces config.Param1 before packing, so the control level travels in
			// the Param1 slot at bytes 21 and 22.
			config.Param1 = ControlLevel;
			value = (int)(config.Param1);
			_outBuffer[21] = (byte)((value) & 0xff);
			_outBuffer[22] = (byte)((value >> 8) & 0xff);
			value = (int)(config.Param2);
			_outBuffer[23] = (byte)((value) & 0xff);
			_outBuffer[24] = (byte)((value >> 8) & 0xff);
			value = (int)(config.Param3);
			_outBuffer[25] = (byte)((value) & 0xff);
			_outBuffer[26] = (byte)((value >> 8) & 0xff);
			_outBuffer[27] = (byte)((value >> 16) & 0xff);
			_outBuffer[28] = (byte)((value >> 24) & 0xff);
			SendCommand(29, WriteConfigLmSize, "SetConfigLevelMeter2_118");
			return _inBuffer[3];
		}

    public override int GetConfigLevelMeter2(int index, out DbTankSections section, out FendevikDbLevelMeterParams config, out int ControlLevel)
		{
			_outBuffer[0] = READ_CONFIG_LEVEL_METER2;
			_outBuffer[1] = (byte)(((index) & 0xff));
			_outBuffer[2] = (byte)(((index >> 8) & 0xff));
			SendCommand(3, ReadConfigLmSize2, "GetConfigLevelMeter2_119");
			config = new FendevikDbLevelMeterParams();
			section = new DbTankSections();
			// Decoding starts at offset 12, nine bytes past the request's field start at 3, and
			// takes 2 bytes per field in the order SetConfigLevelMeter2 packs them. Bytes 0x10
			// 0x27 decode to 10000. Param3 is the only 4-byte field.
			int i = 12;
			section.LevelHeightLow = _inBuffer[i] | (_inBuffer[i + 1] << 8);
			i += 2;
			section.VolumeLow = _inBuffer[i] | (_inBuffer[i + 1] << 8);
			i += 2;
			config.DelayAfterFilling = _inBuffer[i] | (_inBuffer[i + 1] << 8);
			i += 2;
			config.AutoWrite = _inBuffer[i] | (_inBuffer[i + 1] << 8);
			i += 2;
			config.VolumeDown = _inBuffer[i] | (_inBuffer[i + 1] << 8);
			i += 2;
			config.LevelDown = _inBuffer[i] | (_inBuffer[i + 1] << 8);  
			i += 2;
			config.DestinyChange = _inBuffer[i] | (_inBuffer[i + 1] << 8);  
			i += 2;
			config.TemperatureChange = _inBuffer[i] | (_inBuffer[i + 1] << 8);  
			i += 2;
			config.WaterLevelChange = _inBuffer[i] | (_inBuffer[i + 1] << 8);  
			i += 2;
			config.Param1 = _inBuffer[i] | (_inBuffer[i + 1] << 8);  
			i += 2;
			config.Param2 = _inBuffer[i] | (_inBuffer[i + 1] << 8);  
			i += 2;
			config.Param3 = _inBuffer[i] | (_inBuffer[i + 1] << 8) | (_inBuffer[i + 2] << 16) | (_inBuffer[i + 3] << 24);  
			// ControlLevel is read back from the Param1 slot, which is where SetConfigLevelMeter2
			// stores it.
			ControlLevel = Convert.ToInt32(config.Param1);
			return _inBuffer[3];
		}

		public override int GetConfigLevelMeter(int index, out DbLevelMeters configLM, ref FendevikDbLevelMeterParams par)
		{
			_outBuffer[0] = READ_CONFIG_LEVEL_METER;
			_outBuffer[1] = (byte)(((index) & 0xff));
			_outBuffer[2] = (byte)(((index >> 8) & 0xff));
			SendCommand(3, ReadConfigLmSize, "GetConfigLevelMeter_115");
			configLM = new DbLevelMeters();
			// Type is byte 8. Address is built with byte 9 as the high byte and byte 10 as the low
			// byte, so 01 2C gives 300. This is the reverse of the little-endian order used
			// elsewhere.
			configLM.Type = _inBuffer[8];
			configLM.Address = _inBuffer[9] << 8 | _inBuffer[10];
			return _inBuffer[3];
		}

		public override int SetConfigUserLimit(int index, ControllerUser config, UserLimit userLimit)
		{
			ControllerUser_v1_0 user = new ControllerUser_v1_0();
			user.InitFromControllerUser(config);
			// The limit block follows the serialized user at index1 = 3 + buffUser.Length. Limits
			// are sent in hundredths and truncated, so 12.345 becomes 1234.
			byte[] buffUser = ByteUtils<ControllerUser_v1_0>.GetBytes(user);
			_outBuffer[0] = WRITE_CONFIG_USER_LIMIT;
			_outBuffer[1] = (byte)(((index) & 0xff));
			_outBuffer[2] = (byte)(((index >> 8) & 0xff));
			Array.Copy(buffUser, 0, _outBuffer, 3, buffUser.Length);
			uint day_limit = (uint)(userLimit.DayLimit * 100);
			uint month_limit = (uint)(userLimit.MonthLimit * 100);
			uint year_last = (uint)(userLimit.DateLastFilling.Year - 2000);
			uint month_last = (uint)(userLimit.DateLastFilling.Month);
			uint day_last = (uint)(userLimit.DateLastFilling.Day);
			int index1 = 3 + buffUser.Length;
			Pack.UInt32_To_LE(userLimit.UserId, _outBuffer, index1);
			Pack.UInt32_To_LE(day_limit, _outBuffer, index1 + 4);
			Pack.UInt32_To_LE(month_limit, _outBuffer, index1 + 8);
			// Year, month and day are written as 4-byte values only 2 bytes apart, so each write
			// overwrites the upper half of the previous one. The result is three 16-bit fields at
			// index1+12, +14 and +16, which matches the 0xFFFF masks on the read side. The 18
			// counted bytes end after the day's low 16 bits.
			Pack.UInt32_To_LE(year_last, _outBuffer, index1 + 12);
			Pack.UInt32_To_LE(month_last, _outBuffer, index1 + 14);
			Pack.UInt32_To_LE(day_last, _outBuffer, index1 + 16);
			SendCommand(buffUser.Length + 3 + 18, WriteConfigUserLimitSize, "SetConfigUserLimit_112");
			return _inBuffer[3];
		}

		public override int GetConfigUser(int index, out ControllerUser config)
		{
			_outBuffer[0] = READ_CONFIG_USER;
			_outBuffer[1] = (byte)(((index) & 0xff));
			_outBuffer[2] = (byte)(((index >> 8) & 0xff));
			SendCommand(3, ReadConfigUserSize, "GetConfigUser_105");
			config = new ControllerUser();
			byte[] buff = new byte[MAX_SIZE_PACKET];
			// The user block starts at offset 4, right after the status byte at 3. It is copied
			// into a zeroed scratch buffer of MAX_SIZE_PACKET bytes before it is deserialized.
			Array.Copy(_inBuffer, 4, buff, 0, Marshal.SizeOf(config));
			ControllerUser_v1_0 user = ByteUtils<ControllerUser_v1_0>.FromBytes(buff);
			user.CopyToControllerUser(ref config);
			return _inBuffer[3];
		}

		public override int GetConfigUserLimit(int index, out ControllerUser config, out UserLimit userLimit )
		{
			_outBuffer[0] = READ_CONFIG_USER_LIMIT;
			_outBuffer[1] = (byte)(((index) & 0xff));
			_outBuffer[2] = (byte)(((index >> 8) & 0xff));
			SendCommand(3, ReadConfigUserLimitSize, "GetConfigUserLimit_113");
			config = new ControllerUser();
			byte[] buff = new byte[MAX_SIZE_PACKET];
			Array.Copy(_inBuffer, 4, buff, 0, Marshal.SizeOf(config));
			ControllerUser_v1_0 user = ByteUtils<ControllerUser_v1_0>.FromBytes(buff);
			user.CopyToControllerUser(ref config);
			userLimit = new UserLimit();
			// index1 is 3 plus the user block size, and the limit fields are read from index1 + 1
			// onward, directly after the block that began at 4. Amounts are divided by 100 as
			// decimals, so 1234 becomes 12.34. A stored month or day of 0 makes the DateTime
			// constructor throw.
			int index1 = 3 + Marshal.SizeOf(config);
			userLimit.UserId = Pack.LE_To_UInt32(_inBuffer, index1 + 1);
			userLimit.DayLimit = Convert.ToDecimal(Pack.LE_To_UInt32(_inBuffer, index1 + 5) / (decimal)100);
			userLimit.MonthLimit = Convert.ToDecimal(Pack.LE_To_UInt32(_inBuffer, index1 + 9) / (decimal)100);
			int year_last = 2000 + ((int)Pack.LE_To_UInt32(_inBuffer, index1 + 13) & 0xFFFF);
			int month_last = ((int)Pack.LE_To_UInt32(_inBuffer, index1 + 15) & 0xFFFF);
			int day_last = ((int)Pack.LE_To_UInt32(_inBuffer, index1 + 17) & 0xFFFF);
			userLimit.DateLastFilling = new DateTime(year_last, month_last, day_last);
			return _inBuffer[3];
		}

		public override int SetUserLimit(int index, UserLimit userLimit)
		{
			_outBuffer[0] = WRITE_USER_LIMIT;
			_outBuffer[1] = (byte)(((index) & 0xff));
			_outBuffer[2] = (byte)(((index >> 8) & 0xff));
			// Uses the same encoding as the limit block of SetConfigUserLimit, but at fixed
			// offsets: UserId at 3, limits at 7 and 11, and the overlapping date writes at 15, 17
			// and 19, which leave 16-bit year, month and day.
			uint day_limit = (uint)(userLimit.DayLimit * 100);
			uint month_limit = (uint)(userLimit.MonthLimit * 100);
			int year_last = (userLimit.DateLastFilling.Year - 2000);
			uint month_last = (uint)(userLimit.DateLastFilling.Month);
			uint day_last = (uint)(userLimit.DateLastFilling.Day);
			Pack.UInt32_To_LE(userLimit.UserId, _outBuffer, 3);
			Pack.UInt32_To_LE((uint)day_limit, _outBuffer, 7);
			Pack.UInt32_To_LE((uint)month_limit, _outBuffer, 11);
			Pack.UInt32_To_LE((uint)year_last, _outBuffer, 15);
			Pack.UInt32_To_LE(month_last, _outBuffer, 17);
			Pack.UInt32_To_LE(day_last, _outBuffer, 19);
			// The outgoing length is 21, covering bytes 0 to 20. The
			// last Pack call writes up to byte 22.
			SendCommand(21, WriteUserLimitSize, "SetUserLimit_107");
			return _inBuffer[3];
		}

	  /// <summary>
	  /// Writes count balance records starting at slot index, so balance must hold at least count
	  /// elements. The 6-byte answer is not decoded, and the method returns true once SendCommand
	  /// returns.
	  /// </summary>
	  private bool GroupSetConfigBalance2(int index, int count, SectionBalance[] balance)
	  {
		  _outBuffer[0] = CONFIG_GROUP_COMMAND;
		  _outBuffer[1] = CMD_GROUP_WRITE_FUEL_BALANCE;
		  _outBuffer[2] = (byte) ((index) & 0xff);
		  _outBuffer[3] = (byte) ((index >> 8) & 0xff);
		  _outBuffer[4] = (byte) ((count) & 0xff);
		  _outBuffer[5] = (byte) ((count >> 8) & 0xff);
          
		  // Each balance record is 28 bytes: seven 4-byte little-endian fields. The two balance
		  // amounts are sent in hundredths, as the read side divides by 100; smaller fractions
		  // are truncated.
		  int size_oneinfo = 28;
		  for (int i = 0; i < count; i++)
		  {
			  int j = 6 + (i * size_oneinfo);

			  // Record i starts at 6 + 28·i. For count 3 the request is 6 + 84 = 90 bytes.
			  Pack.UInt32_To_LE((uint) balance[i]._useBalance, _outBuffer, j);
			  Pack.UInt32_To_LE((uint) (balance[i]._balanceInvoice * 100), _outBuffer, j + 4);
			  Pack.UInt32_To_LE((uint) (balance[i]._balanceReal * 100), _outBuffer, j + 8);
			  Pack.UInt32_To_LE((uint) balance[i]._volumeLowInvoice, _outBuffer, j + 12);
			  Pack.UInt32_To_LE((uint) balance[i]._volumeDelta, _outBuffer, j + 16);
			  Pack.UInt32_To_LE((uint) balance[i]._reserv3, _outBuffer, j + 20);
			  Pack.UInt32_To_LE((uint) balance[i]._reserv4, _outBuffer, j + 24);
		  }

		  int sizeoutput = 6;
		  SendCommand(6 + (count * size_oneinfo), sizeoutput, "GroupSetConfigBalance_120_9", false);
		  return true;
	  }

		public override bool GroupSetConfigBalance(int index, int count, SectionBalance[] balance)
		{
			// Up to four attempts, then a call to GenerateException with a message describing the
			// failed balance write.
			int i = 0;

			do
	    {
				if (GroupSetConfigBalance2(index, count, balance))
					return true;

			} while (++i <= 3);

			GenerateException("Ошибка при записи остатков топлива (групповой запрос)!");
			return false;
		}

    public virtual bool GroupSetConfigLmTable2(int index_urov, int index, int count, bool check_crc, LevelMeterTableData[] lmTableConfig)
    {
      _outBuffer[0] = CONFIG_GROUP_COMMAND;
      _outBuffer[1] = CMD_GROUP_WRITE_LEVEL_METER_TABLE;
      _outBuffer[2] = (byte)((index) & 0xff);
      _outBuffer[3] = (byte)((index >> 8) & 0xff);
      _outBuffer[4] = (byte)((count) & 0xff);
      _outBuffer[5] = (byte)((count >> 8) & 0xff);
      // Each 12-byte row is built from overlapping 4-byte writes. The zero at j is cut to 2 bytes
      // by LevelMm at j+2, which is in turn cut to 2 bytes by Volume at j+4. This leaves a 2-byte
      // zero, a 16-bit LevelMm, a 32-bit Volume and a 32-bit Reserv, the same order
      // GroupGetLmTableData2 parses after a record's status byte.
      int size_oneinfo = 12;
      for (int i = 0; i < count; i++)
      {
        int j = 6 + (i * size_oneinfo);
        Pack.UInt32_To_LE((uint)0, _outBuffer, j);
        Pack.UInt32_To_LE((uint)lmTableConfig[i].LevelMm, _outBuffer, j + 2);
        Pack.UInt32_To_LE((uint)lmTableConfig[i].Volume, _outBuffer, j + 4);
        Pack.UInt32_To_LE((uint)lmTableConfig[i].Reserv, _outBuffer, j + 8);
      }

      // The answer holds one status byte per row, from offset 5 up to 4 + count, followed by a
      // CRC16 over those count bytes. For count 4 it is 5 + 4 + 2 = 11 bytes, with the CRC at 9
      // and 10.
      int size_answer = 5 + count + 2;
      SendCommand(6 + (count * size_oneinfo), size_answer, "GroupSetConfigLmTable2_120_8", false);

      if (check_crc)
      {
        int k = size_answer;
        ushort _crcin = (ushort)(_inBuffer[k - 2] | (_inBuffer[k - 1] << 8));
        ushort crcCalc = CrcHelper.CRC16(_inBuffer, 5, count);

        if (crcCalc != _crcin)
        {
          string Message = String.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crcCalc, _crcin);
          _logger.Error(Message);
          return false;
        }
      }

      for (int i = 0; i < count; i++)
      {
        // Any nonzero row status fails the whole write, and the wrapper then resends every row.
        if (_inBuffer[5 + i] != 0)
        {
          string Message = String.Format("Входящий пакет. Ошибка при записи данных на контроллере [{0}][{1}].", i, _inBuffer[i]);
          _logger.Error(Message);
          return false;
        }
      }

      return true;
    }

    public override bool GroupSetConfigLmTable(int index_urov, int index, int count, LevelMeterTableData[] lmTableConfig)
		{
      int index_try = 0;
      // CRCs are checked only on non-GPRS links. Every group wrapper that computes check_crc makes
      // the same choice.
      bool check_crc = !_dataLinkProtocol.isGPRS();

      do
      {
        if (GroupSetConfigLmTable2(index_urov, index, count, check_crc, lmTableConfig))
          return true;

      } while (++index_try <= 3);

			GenerateException("Ошибка при записи градуировочной таблицы (групповой запрос)!");
			return false;
		}

		public override bool GroupSetConfigUserLimit(int index, int count, ControllerUser[] userConfig, UserLimit[] userLimit)
	  {
		  int index_try = 0;
		  bool check_crc = !_dataLinkProtocol.isGPRS();

		  do
		  {
			  if (GroupSetConfigUserLimit2(index, count, check_crc, userConfig, userLimit))
				  return true;

		  } while (++index_try <= 3);

		  GenerateException(
			  "Ошибка при записи конфигурации и лимита пользователя (групповой запрос)!");
		  return false;
	  }

    public virtual bool GroupSetConfigUserLimit2(int index, int count, bool check_crc, ControllerUser[] config, UserLimit[] userLimit)
    {
      _outBuffer[0] = CONFIG_GROUP_COMMAND;
      _outBuffer[1] = CMD_GROUP_WRITE_USER_CONFIG_LIMIT;
      _outBuffer[2] = (byte)((index) & 0xff);
      _outBuffer[3] = (byte)((index >> 8) & 0xff);
      _outBuffer[4] = (byte)((count) & 0xff);
      _outBuffer[5] = (byte)((count >> 8) & 0xff);

      ControllerUser_v1_0 user;
      byte[] buffUser;
      // Each 66-byte record is the serialized user followed by the 18-byte limit block at offset +
      // Marshal.SizeOf(user), packed with the same overlapping 16-bit date writes as
      // SetConfigUserLimit. config and userLimit must each hold count entries.
      int size_oneinfo = 66;
      for (int i = 0; i < count; i++)
      {
        int offset = 6 + (i * size_oneinfo);

        user = new ControllerUser_v1_0();
        user.InitFromControllerUser(config[i]);
        buffUser = ByteUtils<ControllerUser_v1_0>.GetBytes(user);
        Array.Copy(buffUser, 0, _outBuffer, offset, buffUser.Length);

        uint day_limit = (uint)(userLimit[i].DayLimit * 100);
        uint month_limit = (uint)(userLimit[i].MonthLimit * 100);
        int year_last = (userLimit[i].DateLastFilling.Year - 2000);
        uint month_last = (uint)(userLimit[i].DateLastFilling.Month);
        uint day_last = (uint)(userLimit[i].DateLastFilling.Day);

        int index1 = offset + Marshal.SizeOf(user);
        Pack.UInt32_To_LE((uint)userLimit[i].UserId, _outBuffer, index1);
        Pack.UInt32_To_LE((uint)day_limit, _outBuffer, index1 + 4);
        Pack.UInt32_To_LE((uint)month_limit, _outBuffer, index1 + 8);
        Pack.UInt32_To_LE((uint)year_last, _outBuffer, index1 + 12);
        Pack.UInt32_To_LE((uint)month_last, _outBuffer, index1 + 14);
        Pack.UInt32_To_LE((uint)day_last, _outBuffer, index1 + 16);
      }

      // The answer has the same layout as the level-meter table write: count status bytes from
      // offset 5, followed by a CRC16 over them.
      int size_answer = 5 + count + 2;
      SendCommand(6 + (count * size_oneinfo), size_answer, "SetConfigUserLimit_120_4", false);

      if (check_crc)
      {
        int k = size_answer;
        ushort _crcin = (ushort)(_inBuffer[k - 2] | (_inBuffer[k - 1] << 8));
        ushort crcCalc = CrcHelper.CRC16(_inBuffer, 5, count);

        if (crcCalc != _crcin)
        {
          string Message = String.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crcCalc, _crcin);
          _logger.Error(Message);
          return false;
        }
      }

      for (int i = 0; i < count; i++)
      {
        if (_inBuffer[5 + i] != 0)
        {
          string Message = String.Format("Входящий пакет. Ошибка при записи данных на контроллере [{0}][{1}].", i, _inBuffer[i]);
          _logger.Error(Message);
          return false;
        }
      }

      return true;
    }

    public override bool GroupSetConfigUserTrail(int index, int count)
    {
      int index_try = 0;
      bool check_crc = !_dataLinkProtocol.isGPRS();

      do
      {
        if (GroupSetConfigUserTrail2(index, count, check_crc))
          return true;

      } while (++index_try <= 3);

      GenerateException("Ошибка при записи пустых конфигураций и лимитов пользователей (групповой запрос)!");
      return false;
    }

    public virtual bool GroupSetConfigUserTrail2(int index, int count, bool check_crc)
    {
      _outBuffer[0] = CONFIG_GROUP_COMMAND;
      _outBuffer[1] = CMD_GROUP_WRITE_USER_CONFIG_TRAIL;
      _outBuffer[2] = (byte)((index) & 0xff);
      _outBuffer[3] = (byte)((index >> 8) & 0xff);
      _outBuffer[4] = (byte)((count) & 0xff);
      _outBuffer[5] = (byte)((count >> 8) & 0xff);

      // The answer holds a single status byte at 5, so the CRC below covers that one byte.
      int size_answer = (byte)1 + (byte)5 + (byte)2;
      SendCommand(6, size_answer, "SetConfigUserTrail_120_13", false);

      if (check_crc)
      {
        int k = size_answer;
        ushort _crcin = (ushort)(_inBuffer[k - 2] | (_inBuffer[k - 1] << 8));
        ushort crcCalc = CrcHelper.CRC16(_inBuffer, 5, 1);

        if (crcCalc != _crcin)
        {
          string Message = String.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crcCalc, _crcin);
          _logger.Error(Message);
          return false;
        }
      }
      
      // Only the single status byte is checked. A nonzero value fails the attempt, and the wrapper
      // resends the request.
      if (_inBuffer[5] != 0)
      {
        string Message = String.Format("Входящий пакет. Ошибка при записи данных на контроллере [{0}].", _inBuffer[5]);
        _logger.Error(Message);
        return false;
      }
      
      return true;
    }

    public override bool GroupSetConfigUserEmpty(int index, int count)
    {
      int index_try = 0;
      bool check_crc = !_dataLinkProtocol.isGPRS();

      do
      {
        if (GroupSetConfigUserEmpty2(index, count, check_crc))
          return true;

      } while (++index_try <= 3);

      GenerateException("Ошибка при записи пустых конфигураций и лимитов пользователей (групповой запрос)!");
      return false;
    }

    public virtual bool GroupSetConfigUserEmpty2(int index, int count, bool check_crc)
    {
      _outBuffer[0] = CONFIG_GROUP_COMMAND;
      _outBuffer[1] = CMD_GROUP_WRITE_USER_CONFIG_EMPTY;
      _outBuffer[2] = (byte)((index) & 0xff);
      _outBuffer[3] = (byte)((index >> 8) & 0xff);
      _outBuffer[4] = (byte)((count) & 0xff);
      _outBuffer[5] = (byte)((count >> 8) & 0xff);

      // No user data is sent, only the range. The answer has a status byte per slot, as for the
      // other group writes, so size_answer grows with count.
      int size_answer = 5 + count + 2;
      SendCommand(6, size_answer, "SetConfigUserEmpty_120_11", false);

      if (check_crc)
      {
        int k = size_answer;
        ushort _crcin = (ushort)(_inBuffer[k - 2] | (_inBuffer[k - 1] << 8));
        ushort crcCalc = CrcHelper.CRC16(_inBuffer, 5, count);

        if (crcCalc != _crcin)
        {
          string Message = String.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crcCalc, _crcin);
          _logger.Error(Message);
          return false;
        }
      }

      for (int i = 0; i < count; i++)
      {
        if (_inBuffer[5 + i] != 0)
        {
          string Message = String.Format("Входящий пакет. Ошибка при записи данных на контроллере [{0}][{1}].", i, _inBuffer[i]);
          _logger.Error(Message);
          return false;
        }
      }

      return true;
    }

    public virtual bool GroupGetEmptyUsersCount2(int index, int count, bool check_crc, out int first_empty, out int count_empty)
    {
      _outBuffer[0] = CONFIG_GROUP_COMMAND;
      _outBuffer[1] = CMD_GROUP_SCAN_EMPTY_USERS;
      _outBuffer[2] = (byte)((index) & 0xff);
      _outBuffer[3] = (byte)((index >> 8) & 0xff);
      _outBuffer[4] = (byte)((count) & 0xff);
      _outBuffer[5] = (byte)((count >> 8) & 0xff);

      // The answer is 11 bytes: first_empty and count_empty as 16-bit values at offsets 5 and 7,
      // then a CRC16 over those 4 bytes at 9 and 10.
      int size_answer = 5 + 4 + 2;
      SendCommand(6, size_answer, "GetEmptyUsersCount_120_12", false);

      // The out values are zeroed before the CRC check, so a failed attempt still leaves them
      // assigned.
      first_empty = 0;
      count_empty = 0;

      if (check_crc)
      {
        int k = size_answer;
        ushort _crcin = (ushort)(_inBuffer[k - 2] | (_inBuffer[k - 1] << 8));
        ushort crcCalc = CrcHelper.CRC16(_inBuffer, 5, 4);

        if (crcCalc != _crcin)
        {
          string Message = String.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crcCalc, _crcin);
          _logger.Error(Message);
          return false;
        }
      }

      first_empty  = (int)((uint)Pack.LE_To_UInt16(_inBuffer, 5)) & 0xFFFF;
      count_empty = (int)((uint)Pack.LE_To_UInt16(_inBuffer, 7)) & 0xFFFF;

      return true;
    }

    public override bool GroupGetEmptyUsersCount(int index, int count, out int first_empty, out int count_empty)
    {
      int index_try = 0;
      bool check_crc = !_dataLinkProtocol.isGPRS();

      do
      {
        if (GroupGetEmptyUsersCount2(index, count, check_crc, out first_empty, out count_empty))
        {
          // 65535 is treated as no empty slot in the range and is replaced by the first slot after
          // the range. For index 100 and count 50 the result is 150.
          if (first_empty == 65535)
            first_empty = index + count;

          return true;
        }

      } while (++index_try <= 3);
      
      GenerateException("Ошибка при записи пустых конфигураций и лимитов пользователей (групповой запрос)!");
      return false;
    }

		private bool GroupGetBalanceData2(int index, int count, out SectionBalance[] balance)
	  {
		  // Record i is read at 4 + 28·i, with the answer sized 6 + 28·count. Fields are signed
		  // 32-bit values, and the two balance amounts are hundredths, so 123456 becomes 1234.56.
		  // No status or CRC is checked, so the method returns true whenever SendCommand returns.
		  int size_oneinfo = 28;

		  _outBuffer[0] = CONFIG_GROUP_COMMAND;
		  _outBuffer[1] = CMD_GROUP_READ_FUEL_BALANCE;
		  _outBuffer[2] = (byte) ((index) & 0xff);
		  _outBuffer[3] = (byte) ((index >> 8) & 0xff);
		  _outBuffer[4] = (byte) ((count) & 0xff);
		  _outBuffer[5] = (byte) ((count >> 8) & 0xff);

		  SendCommand(6, 6 + count * size_oneinfo, "GroupGetBalanceData_120_10", false);

		  balance = new SectionBalance[count];
		  for (int i = 0; i < count; i++)
		  {
			  SectionBalance bal = new SectionBalance();
			  int j = 4 + size_oneinfo * i;

			  bal._useBalance = BitConverter.ToInt32(_inBuffer, j);
			  bal._balanceInvoice = (decimal) BitConverter.ToInt32(_inBuffer, j + 4) / (decimal) 100;
			  bal._balanceReal = (decimal) BitConverter.ToInt32(_inBuffer, j + 8) / (decimal) 100;
			  bal._volumeLowInvoice = BitConverter.ToInt32(_inBuffer, j + 12);
			  bal._volumeDelta = BitConverter.ToInt32(_inBuffer, j + 16);
			  bal._reserv3 = BitConverter.ToInt32(_inBuffer, j + 20);
			  bal._reserv4 = BitConverter.ToInt32(_inBuffer, j + 24);

			  balance[i] = bal;
		  }
		  return true;
	  }

		public override bool GroupGetBalanceData(int index, int count, out SectionBalance[] balance)
		{
			int i = 0;

			do
			{
				if (GroupGetBalanceData2(index, count, out balance))
					return true;

			} while (++i <= 3);

			GenerateException("Ошибка при чтении остатков топлива (групповой запрос)!");
			return false;
		}

		/// <summary>
		/// No status byte or CRC is checked in these 40-byte records, so the method returns true
		/// whenever SendCommand returns.
		/// </summary>
		private bool GroupGetLevelMeters2(int index, int count, out LevelMeterData[] dataLM)
	  {
		  int size_oneinfo = 40;

		  _outBuffer[0] = CONFIG_GROUP_COMMAND;
		  _outBuffer[1] = CMD_GROUP_READ_LEVEL_METER;
		  _outBuffer[2] = (byte) ((index) & 0xff);
		  _outBuffer[3] = (byte) ((index >> 8) & 0xff);
		  _outBuffer[4] = (byte) ((count) & 0xff);
		  _outBuffer[5] = (byte) ((count >> 8) & 0xff);

		  SendCommand(6, 6 + count * size_oneinfo, "GroupGetLevelMeters_120_6", false);

		  dataLM = new LevelMeterData[count];
		  for (int i = 0; i < count; i++)
		  {
				LevelMeterData data = new LevelMeterData();
				// Records are 40 bytes: eight floats, critical_level as a uint at j+32
				// and a validity mask at j+36.
				int j = 4 + size_oneinfo * i;

				// The validity mask at j+36 uses the same bit order as LevelMeterReadData: bit 0
				// for level through bit 8 for critical_level.
				uint valid_data = BitConverter.ToUInt32(_inBuffer, j+36);

				data.level.valid = ((valid_data & 0x00000001) != 0);
				data.temperature.valid = ((valid_data & 0x00000002) != 0);
				data.fill.valid = ((valid_data & 0x00000004) != 0);
				data.all_volume.valid = ((valid_data & 0x00000008) != 0);
				data.mass.valid = ((valid_data & 0x00000010) != 0);
				data.density.valid = ((valid_data & 0x00000020) != 0);
				data.fuel_volume.valid = ((valid_data & 0x00000040) != 0);
				data.water_level.valid = ((valid_data & 0x00000080) != 0);
				data.critical_level.valid = ((valid_data & 0x00000100) != 0);

				if (data.temperature.data > 128)
					data.temperature.data -= 256;
				
				data.level.data = BitConverter.ToSingle(_inBuffer, j);
				data.temperature.data = BitConverter.ToSingle(_inBuffer, j + 4);
				data.fill.data = BitConverter.ToSingle(_inBuffer, j + 8);
				data.all_volume.data = BitConverter.ToSingle(_inBuffer, j + 12);
				data.mass.data = BitConverter.ToSingle(_inBuffer, j + 16);
				data.density.data = BitConverter.ToSingle(_inBuffer, j + 20);
				data.fuel_volume.data = BitConverter.ToSingle(_inBuffer, j + 24);
				data.water_level.data = BitConverter.ToSingle(_inBuffer, j + 28);
				data.critical_level.data = BitConverter.ToUInt32(_inBuffer, j + 32);

				dataLM[i] = data;
			}

			return true;
		}

		public override bool GroupGetLevelMeters(int index, int count, out LevelMeterData[] dataLM)
		{
			int i = 0;

			do
			{
				if (GroupGetLevelMeters2(index, count, out dataLM))
					return true;

			} while (++i <= 3);

			GenerateException("Ошибка при чтении показаний уровнемеров (групповой запрос)!");
			return false;
		}

    public override bool GroupGetUserLimit(int index, int count, out UserLimit[] userLimit)
    {
      int index_try = 0;
      // Like GroupGetLogger, this wrapper stops early on cancellation. That early exit returns
      // false without calling GenerateException, while using up all four attempts does call it.
      bool check_crc = !_dataLinkProtocol.isGPRS();

      do
      {
        if (GroupGetUserLimit2(index, count, check_crc, out userLimit))
          return true;

        if (_structRead != null && _structRead.token.IsCancellationRequested)
          return false;

      } while (++index_try <= 3);

      GenerateException("Ошибка при чтении данных лимита пользователя (групповой запрос)!");
      return false;
    }

    public override bool GroupGetUserConfigLimit(int index, int count, out ControllerUser[] userConfig, out UserLimit[] userLimit, out int errorLimit2)
    {
      int index_try = 0;
      // errorLimit2 keeps the code from the last attempt: 1 for a header CRC mismatch, 2 for a
      // record CRC mismatch, 3 for a nonzero controller status, and 0 on success.
      bool check_crc = !_dataLinkProtocol.isGPRS();

      do
      {
        if (GroupGetUserConfigLimit2(index, count, check_crc, out userConfig, out userLimit, out errorLimit2))
          return true;

      } while (++index_try <= 3);

      GenerateException("Ошибка при чтении данных конфигурации и лимита пользователя (групповой запрос)!");
      return false;
    }

    public virtual bool GroupGetUserConfigLimit2(int index, int count, bool check_crc, out ControllerUser[] userConfig, out UserLimit[] userLimit, out int errorLimit2)
    {
      // Each answer record is 69 bytes: a status byte, the 66-byte user-and-limit block, and a
      // CRC16 over the first 67 bytes. For count 2 the expected answer is 5 + 2 × 69 = 143 bytes.
      int size_oneinfo = 66;
      _outBuffer[0] = CONFIG_GROUP_COMMAND;
      _outBuffer[1] = CMD_GROUP_READ_USER_CONFIG_LIMIT;
      _outBuffer[2] = (byte)((index) & 0xff);
      _outBuffer[3] = (byte)((index >> 8) & 0xff);
      _outBuffer[4] = (byte)((count) & 0xff);
      _outBuffer[5] = (byte)((count >> 8) & 0xff);
      SendCommand(6, 5 + count * ((byte)1 + size_oneinfo + (byte)2), "GroupGetUserLimit_120_3", false);

      userConfig = new ControllerUser[count];
      userLimit = new UserLimit[count];
      ControllerUser_v1_0 user;
      ControllerUser userTemplate;
      byte[] buffUser;

      if (check_crc)
      {
        int n = 5;
        ushort _crcin = (ushort)(_inBuffer[n - 2] | (_inBuffer[n - 1] << 8));
        ushort crcCalc = CrcHelper.CRC16(_inBuffer, n - 2);
        if (crcCalc != _crcin)
        {
          string Message = String.Format("Входящий пакет. Не совпала контрольная сумма (заголовок)[{0:X}] - [{1:X}].", crcCalc, _crcin);
          _logger.Error(Message);
          errorLimit2 = 1;
          return false;
        }
      }

      buffUser = new byte[MAX_SIZE_PACKET];
      userTemplate = new ControllerUser();

      for (int i = 0; i < count; i++)
      {
        // Record i starts at 5 + 69·i. Its CRC lies at offset + 67 and offset + 68.
        int offset = 5 + (i * ((byte)1 + size_oneinfo + (byte) 2));

        if (check_crc)
        {
          int n = offset + 1 + size_oneinfo + 2;
          ushort _crcin = (ushort)(_inBuffer[n - 2] | (_inBuffer[n - 1] << 8));
          ushort crcCalc = CrcHelper.CRC16(_inBuffer, offset, 1 + size_oneinfo);
          if (crcCalc != _crcin)
          {
            string Message = String.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crcCalc, _crcin);
            _logger.Error(Message);
            errorLimit2 = 2;
            return false;
          }
        }

        if (_inBuffer[offset] != 0)
        {
          string Message = String.Format("Входящий пакет. Ошибка при чтении данных на контроллере [{0}][{1}].", i, _inBuffer[offset]);
          _logger.Error(Message);
          errorLimit2 = 3;
          return false;
        }

        // The user block is read from offset + 1. Advancing offset by 48 puts the limit fields at
        // the original offset + 49 onward, so the user block takes 48 of the 66 bytes.
        // userTemplate only supplies the copy length.
        Array.Copy(_inBuffer, offset + 1, buffUser, 0, Marshal.SizeOf(userTemplate));
        user = ByteUtils<ControllerUser_v1_0>.FromBytes(buffUser);
        user.CopyToControllerUser(ref userConfig[i]);
        offset += 48;
        userLimit[i] = new UserLimit();

        userLimit[i].UserId = Pack.LE_To_UInt32(_inBuffer, offset + 1);
        userLimit[i].DayLimit = Convert.ToDecimal(Pack.LE_To_UInt32(_inBuffer, offset + 5) / (decimal)100);
        userLimit[i].MonthLimit = Convert.ToDecimal(Pack.LE_To_UInt32(_inBuffer, offset + 9) / (decimal)100);

        // A stored date that DateTime rejects, such as month 0, is replaced by a fixed fallback
        // date instead of failing the batch.
        try
        {
          int year_last = 2000 + ((int)Pack.LE_To_UInt32(_inBuffer, offset + 13) & 0xFFFF);
          int month_last = ((int)Pack.LE_To_UInt32(_inBuffer, offset + 15) & 0xFFFF);
          int day_last = ((int)Pack.LE_To_UInt32(_inBuffer, offset + 17) & 0xFFFF);
          userLimit[i].DateLastFilling = new DateTime(year_last, month_last, day_last);
        }
        catch
        {
          userLimit[i].DateLastFilling = new DateTime(2014, 1, 1);
        }
      }

      errorLimit2 = 0;
      return true;
    }

    public virtual bool GroupGetUserLimit2(int index, int count, bool check_crc, out UserLimit[] userLimit)
    {
      _outBuffer[0] = CONFIG_GROUP_COMMAND;
      _outBuffer[1] = CMD_GROUP_READ_USER_LIMIT;
      _outBuffer[2] = (byte)((index) & 0xff);
      _outBuffer[3] = (byte)((index >> 8) & 0xff);
      _outBuffer[4] = (byte)((count) & 0xff);
      _outBuffer[5] = (byte)((count >> 8) & 0xff);
      // Records are 21 bytes: status, then 18 data bytes (UserId, day limit, month limit, then
      // 16-bit year, month and day), then a CRC16 at k+19 over the first 19 bytes.
      SendCommand(6, 5 + count * 21, "GroupGetUserLimit_120_1", false);

      userLimit = new UserLimit[count];

      if (check_crc)
      {
        int n = 5;
        ushort _crcin = (ushort)(_inBuffer[n - 2] | (_inBuffer[n - 1] << 8));
        ushort crcCalc = CrcHelper.CRC16(_inBuffer, n - 2);
        if (crcCalc != _crcin)
        {
          string Message = String.Format("Входящий пакет. Не совпала контрольная сумма (заголовок)[{0:X}] - [{1:X}].", crcCalc, _crcin);
          _logger.Error(Message);
          return false;
        }
      }

      for (int i = 0; i < count; i++)
      {
        int k = 5 + (i * 21);

        if (check_crc)
        {
          int n = k + 1 + 18;
          ushort _crcin = (ushort)(_inBuffer[n] | (_inBuffer[n + 1] << 8));
          ushort crcCalc = CrcHelper.CRC16(_inBuffer, k, 18 + 1);
          if (crcCalc != _crcin)
          {
            string Message = String.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crcCalc, _crcin);
            _logger.Error(Message);
            return false;
          }
        }

        if (_inBuffer[k] != 0)
        {
          string Message = String.Format("Входящий пакет. Ошибка при чтении данных на контроллере [{0}][{1}].", i, _inBuffer[k]);
          _logger.Error(Message);
          return false;
        }

        userLimit[i] = new UserLimit();
        userLimit[i].UserId = Pack.LE_To_UInt32(_inBuffer, k + 1);
        userLimit[i].DayLimit = Convert.ToDecimal(Pack.LE_To_UInt32(_inBuffer, k + 5) / (decimal)100);
        userLimit[i].MonthLimit = Convert.ToDecimal(Pack.LE_To_UInt32(_inBuffer, k + 9) / (decimal)100);
        int year_last = 2000 + ((int)Pack.LE_To_UInt32(_inBuffer, k + 13) & 0xFFFF);
        int month_last = ((int)Pack.LE_To_UInt32(_inBuffer, k + 15) & 0xFFFF);
        int day_last = ((int)Pack.LE_To_UInt32(_inBuffer, k + 17) & 0xFFFF);
        // There is no fallback here, unlike GroupGetUserConfigLimit2, so an invalid stored date
        // throws out of the method.
        userLimit[i].DateLastFilling = new DateTime(year_last, month_last, day_last);
      }

      return true;
    }

		public override int GetUserLimit(int index, out UserLimit userLimit)
		{
			// Status is at offset 3 and the 18-byte limit block starts at 4, with the same field
			// order and scaling as the group read.
			_outBuffer[0] = READ_USER_LIMIT;
			_outBuffer[1] = (byte)(((index) & 0xff));
			_outBuffer[2] = (byte)(((index >> 8) & 0xff));
			SendCommand(3, ReadUserLimitSize, "GetUserLimit_106");
			userLimit = new UserLimit();
			userLimit.UserId = Pack.LE_To_UInt32(_inBuffer, 4);
			userLimit.DayLimit = Convert.ToDecimal(Pack.LE_To_UInt32(_inBuffer, 8) / (decimal)100);
			userLimit.MonthLimit = Convert.ToDecimal(Pack.LE_To_UInt32(_inBuffer, 12) / (decimal)100);
			int year_last = 2000 + ((int)Pack.LE_To_UInt32(_inBuffer, 16) & 0xFFFF);
			int month_last = ((int)Pack.LE_To_UInt32(_inBuffer, 18) & 0xFFFF);
			int day_last = ((int)Pack.LE_To_UInt32(_inBuffer, 20) & 0xFFFF);
			userLimit.DateLastFilling = new DateTime(year_last, month_last, day_last);
			return _inBuffer[3];
		}
		#endregion

		#region общие настройки

		public override int  ReadAddress()
		{
			_outBuffer[0] = READ_ADDRESS;
			// The address is returned from byte 3, the position where other commands carry a
			// status.
			SendCommand(1, ReadAddressSize, "ReadAddress_3");
			return _inBuffer[3];
		}

		public override void WriteAddress(int address)
		{
			_outBuffer[0] = WRITE_ADDRESS;
			// Only the low 8 bits of address are sent.
			_outBuffer[1] = (byte)address;
			SendCommand(2, WriteAddressSize, "WriteAddress_4");
		}

		public override void ReadID(out long id1, out long id2, out long id3)
		{
			_outBuffer[0] = READ_ID;
			SendCommand(1, ReadIdSize, "ReadID_10");
			// Each 32-bit word is cast to int and then masked with a long constant, which restores
			// the unsigned value. For example, 0xFFFFFFFF becomes int -1 and then 4294967295.
			id1 = (int)Pack.LE_To_UInt32(_inBuffer, 3) & 0xFFFFFFFFL;
			id2 = (int)Pack.LE_To_UInt32(_inBuffer, 7) & 0xFFFFFFFFL;
			id3 = (int)Pack.LE_To_UInt32(_inBuffer, 11) & 0xFFFFFFFFL;
		}

		public override void ResetConfigTRK_mech()
		{
			// The reset commands are one-byte requests that differ only in their code. Each
			// expects the 6-byte answer given by ResetConfigAnswerSize, which is not decoded.
			_outBuffer[0] = RESET_CONFIG_TRK_MECHANICAL;
			SendCommand(1, ResetConfigAnswerSize, "ResetConfigTRK_mech_40");
		}

		public override void ResetConfigTRK_smart()
		{
			_outBuffer[0] = RESET_CONFIG_TRK_SMART;
			SendCommand(1, ResetConfigAnswerSize, "ResetConfigTRK_smart_41");
		}

		public override void ResetLogger()
		{
			_outBuffer[0] = RESET_JOURNAL;
			SendCommand(1, ResetConfigAnswerSize, "ResetLogger_44");
		}

		public override void ResetUsers()
		{
			_outBuffer[0] = RESET_CONFIG_USER;
			SendCommand(1, ResetConfigAnswerSize, "ResetUsers_42");
		}

		public override void ResetUserLimits()
		{
			_outBuffer[0] = RESET_USER_LIMITS;
			SendCommand(1, ResetConfigAnswerSize, "ResetUserLimits_43");
		}

		public override void ResetLevelMeters()
		{
			_outBuffer[0] = RESET_LEVEL_METERS;
			SendCommand(1, ResetConfigAnswerSize, "ResetLevelMeters_45");
		}

		public override void ResetCardReader()
		{
			_outBuffer[0] = RESET_CARD_READERS;
			SendCommand(1, ResetConfigAnswerSize, "ResetCardReader_46");
		}

		public override void ResetPrinters()
		{
			_outBuffer[0] = RESET_PRINTERS;
			SendCommand(1, ResetConfigAnswerSize, "ResetPrinters_47");
		}

		public override void ResetConstConfig()
		{
			_outBuffer[0] = RESET_CONST_CONFIG;
			SendCommand(1, ResetConfigAnswerSize, "ResetConstConfig_48");
		}

		public override void WriteHardwareConfig(ControllerHardwareConfig hardwareConfig)
		{
			// Clearing means unused bytes, including the rest of the serial slot, go out as zeros.
			// The 36-byte request holds fields at 1 to 14 and the serial from 15, with at most 19
			// bytes copied, so bytes 34 and 35 stay zero.
			Array.Clear(_outBuffer, 0, _outBuffer.Length);
			_outBuffer[0] = WRITE_HARDWARE_CONFIG;
			_outBuffer[1] = (byte)(hardwareConfig.RevisionMajor);
			_outBuffer[2] = (byte)(hardwareConfig.RevisionMinor);
			_outBuffer[3] = (byte)(hardwareConfig.Type);
			// HasModem goes out as 255 or 0. ReadHardwareConfig treats any nonzero byte as true.
			if (hardwareConfig.HasModem)
			{
				_outBuffer[4] = (byte)(255);
			}
			else
			{
				_outBuffer[4] = (byte)(0);
			}
			_outBuffer[5] = (byte)(hardwareConfig.FlashType);
			_outBuffer[6] = (byte)(hardwareConfig.FlashSize);
			_outBuffer[7] = (byte)(hardwareConfig.FramType);
			_outBuffer[8] = (byte)(hardwareConfig.FramSize);
			// MaxUsers and the year are 16-bit little-endian at bytes 9–10 and 11–12.
			// ReadHardwareConfig finds them at 13 and 15, four bytes further on.
			_outBuffer[9] = (byte)((hardwareConfig.MaxUsers) & 0xFF);
			_outBuffer[10] = (byte)((hardwareConfig.MaxUsers) >> 8);
			int year = hardwareConfig.DateManufacture.Year;
			_outBuffer[11] = (byte)((year) & 0xFF);
			_outBuffer[12] = (byte)((year) >> 8);
			_outBuffer[13] = (byte)(hardwareConfig.DateManufacture.Month);
			// The day is sent in byte 14. ReadHardwareConfig turns a day of 0 into 1.
			if (hardwareConfig.DateManufacture.Day != 0)
			{
				_outBuffer[14] = (byte)(hardwareConfig.DateManufacture.Day);
			}
			else
			{
				_outBuffer[14] = (byte)0;
			}

			// Serial is encoded as ASCII, so characters outside that range become question marks,
			// and it is cut to 19 bytes.
			byte[] temps = Encoding.ASCII.GetBytes(hardwareConfig.Serial);
			int count = temps.Length;
			if (count > 19)
				count = 19;

			Array.Copy(temps, 0, _outBuffer, 15, count);
			SendCommand(36, WriteHardwareConfigSize, "WriteHardwareConfig_9");
		}

		public override void WriteModemServerConfig(ControllerModemServerConfig modemConfig)
		{
			Array.Clear(_outBuffer, 0, _outBuffer.Length);
			_outBuffer[0] = WRITE_MODEM_CONFIG_SERVER;
			// ServerName is copied from byte 1 with no length check. The port follows at 21, so
			// the name slot is 20 bytes wide, the same width ReadModemServerConfig decodes. Port
			// and ping are 32-bit little-endian, and the request is 29 bytes.
			byte[] temp = Encoding.ASCII.GetBytes(modemConfig.ServerName);
			Array.Copy(temp, 0, _outBuffer, 1, temp.Length);
			Pack.UInt32_To_LE((uint)(modemConfig.ServerPort), _outBuffer, 21);
			Pack.UInt32_To_LE((uint)(modemConfig.ServerPing), _outBuffer, 25);
			SendCommand(21 + 8, WriteModemConfigServerSize, "WriteModemServerConfig_111");
		}

		public override void WriteConfigCardReader(ControllerCardReader config)
		{
			Array.Clear(_outBuffer, 0, _outBuffer.Length);
			_outBuffer[0] = WRITE_CONFIG_CARD_READER;
			// Strings use Windows code page 1251. ApiKey starts at 5 and TerminalInfo at 37, which
			// leaves bytes 1 to 4 zero from the clear and a 32-byte key slot, the width
			// ReadCardReaderConfig decodes.
			byte[] temp = System.Text.Encoding.GetEncoding(1251).GetBytes(config.ApiKey);
			Array.Copy(temp, 0, _outBuffer, 5, temp.Length);
			temp = System.Text.Encoding.GetEncoding(1251).GetBytes(config.TerminalInfo);
			Array.Copy(temp, 0, _outBuffer, 37, temp.Length);
			SendCommand(101, WriteCardReaderSize, "WriteConfigCardReader_122");
		}

		public override void WriteConfigPrinter(FendevikDbPrinter printerConfig)
		{
			Array.Clear(_outBuffer, 0, _outBuffer.Length);
			_outBuffer[0] = WRITE_CONFIG_PRINTER;
			// Type sits at byte 9, with bytes 1 to 8 left zero. The three 30-byte text slots start
			// at 10, 40 and 70 and are encoded in code page 1251. The request is 112 bytes.
			_outBuffer[9] = (byte)printerConfig.Type;
			byte[] temp = System.Text.Encoding.GetEncoding(1251).GetBytes(printerConfig.Header1);
			Array.Copy(temp, 0, _outBuffer, 10, temp.Length);
			temp = System.Text.Encoding.GetEncoding(1251).GetBytes(printerConfig.Header2);
			Array.Copy(temp, 0, _outBuffer, 40, temp.Length);
			temp = System.Text.Encoding.GetEncoding(1251).GetBytes(printerConfig.Footer);
			Array.Copy(temp, 0, _outBuffer, 70, temp.Length);
			SendCommand(112, WritePrinterConfigSize, "WriteConfigPrinter_116");
		}

		public override void WriteModemGprsConfig(ControllerModemGprsConfig modemConfig)
		{
			Array.Clear(_outBuffer, 0, _outBuffer.Length);
			_outBuffer[0] = WRITE_MODEM_CONFIG_GPRS;

			// The APN, user and password are copied at 1, 25 and 41 without length limits.
			byte[] data = Encoding.ASCII.GetBytes(modemConfig.APN);
			Array.Copy(data, 0, _outBuffer, 1, data.Length);

			data = Encoding.ASCII.GetBytes(modemConfig.User);
			Array.Copy(data, 0, _outBuffer, 25, data.Length);

			data = Encoding.ASCII.GetBytes(modemConfig.Password);
			Array.Copy(data, 0, _outBuffer, 41, data.Length);

			// The 57 bytes cover the code plus slots of 24, 16 and 16 bytes, matching what
			// ReadModemGprsConfig decodes.
			SendCommand(57, WriteModemConfigGprsSize, "WriteModemGprsConfig_110");
		}

		public override void ReadControllerStopMode(out bool inStopMode)
		{
			Array.Clear(_outBuffer, 0, _outBuffer.Length);
			_outBuffer[0] = READ_STOP_CONTROLLER;
			// Two bytes are sent although only the code is set, so byte 1 is zero from the clear.
			// Any nonzero 32-bit value at offset 4 means the controller is in stop mode.
			SendCommand(2, ReadControllerStopModeSize, "ReadControllerStopMode_11");

			if (Pack.LE_To_UInt32(_inBuffer, 4) == 0)
			{
				inStopMode = false;
			}
			else
			{
				inStopMode = true;
			}
		}

		public override void WriteControllerStopMode(bool inStopMode)
		{
			Array.Clear(_outBuffer, 0, _outBuffer.Length);
			_outBuffer[0] = WRITE_STOP_CONTROLLER;
			// Stop mode is sent as 1 and normal mode as 0, in byte 1. The clear leaves every other
			// byte zero.
			if (inStopMode == false)
				_outBuffer[1] = (byte)(0);
			else
				_outBuffer[1] = (byte)(1);

			SendCommand(2, WriteControllerStopModeSize, "WriteControllerStopMode_12");
		}

		public override void ReadCardReaderConfig(out ControllerCardReader config)
		{
			config = new ControllerCardReader();
			_outBuffer[0] = READ_CONFIG_CARD_READER;
			SendCommand(1, ReadCardReaderConfigSize, "ReadCardReaderConfig_123");
			// The copy lengths come from other size constants: 10 + 22 gives 32 bytes of ApiKey
			// from offset 8, and 6 + 10 gives 16 bytes of TerminalInfo from offset 40. Both
			// offsets are three bytes after the request offsets 5 and 37.
			byte[] temp = new byte[60];
			Array.Copy(_inBuffer, 8, temp, 0, ReadControllerStopModeSize + 22);
			config.ApiKey = System.Text.Encoding.GetEncoding(1251).GetString(temp, 0, CountCopyFromArray(32, temp));
			Array.Copy(_inBuffer, 8 + 32, temp, 0, WriteDateTimeSize + 10);
			config.TerminalInfo = System.Text.Encoding.GetEncoding(1251).GetString(temp, 0, CountCopyFromArray(16, temp));
		}

		public override void ReadPrinterConfig(out FendevikDbPrinter printerConfig)
		{
			printerConfig = new FendevikDbPrinter();
			_outBuffer[0] = READ_CONFIG_PRINTER;
			SendCommand(1, ReadPrinterConfigSize, "ReadPrinterConfig_117");

			byte[] temp = new byte[60];
			// Every field sits 3 bytes after its request position: Type at 12, and the 30-byte
			// text slots at 13, 43 and 73. The four Param values are not in the answer and are set
			// to 0.
			printerConfig.Type = _inBuffer[3 + 9];
			Array.Copy(_inBuffer, 3 + 10, temp, 0, 30);
			printerConfig.Header1 = System.Text.Encoding.GetEncoding(1251).GetString(temp, 0, CountCopyFromArray(30, temp));
			Array.Copy(_inBuffer, 3 + 40, temp, 0, 30);
			printerConfig.Header2 = System.Text.Encoding.GetEncoding(1251).GetString(temp, 0, CountCopyFromArray(30, temp));
			Array.Copy(_inBuffer, 3 + 70, temp, 0, 30);
			printerConfig.Footer = System.Text.Encoding.GetEncoding(1251).GetString(temp, 0, CountCopyFromArray(30, temp));

			printerConfig.Param1 = 0;
			printerConfig.Param2 = 0;
			printerConfig.Param3 = 0;
			printerConfig.Param4 = 0;
		}

		public override void ReadModemGprsConfig(out ControllerModemGprsConfig modemConfig)
		{
			modemConfig = new ControllerModemGprsConfig();
			_outBuffer[0] = READ_MODEM_CONFIG_GPRS;
			SendCommand(1, ReadModemConfigGprsSize, "ReadModemGprsConfig_108");

			byte[] temp = new byte[60];
			// The slots start 3 bytes after their request positions: APN is 24 bytes from 4, User
			// 16 bytes from 28, and Password 16 bytes from 44.
			Array.Copy(_inBuffer, 4, temp, 0, 24);
			modemConfig.APN = Encoding.ASCII.GetString(temp, 0, CountCopyFromArray(24, temp));

			Array.Copy(_inBuffer, 4 + 24, temp, 0, 16);
			modemConfig.User = Encoding.ASCII.GetString(temp, 0, CountCopyFromArray(16, temp));

			Array.Copy(_inBuffer, 4 + 40, temp, 0, 16);
			modemConfig.Password = Encoding.ASCII.GetString(temp, 0, CountCopyFromArray(16, temp));
		}

		public override void ReadInterfaceError(out int error1, out int error2)
		{
			error1 = error2 = 0;
			_outBuffer[0] = READ_INTERFACE_ERROR;
			SendCommand(1, ReadInterfaceErrorSize, "ReadInterfaceError_32");
			// Two 32-bit counters are read at offsets 4 and 8. The all-ones mask leaves each value
			// unchanged, so counts above int.MaxValue show as negative.
			error1 = (int)Pack.LE_To_UInt32(_inBuffer, 4) & unchecked((int)0xFFFFFFFF);
			error2 = (int)Pack.LE_To_UInt32(_inBuffer, 8) & unchecked((int)0xFFFFFFFF);
		}

		public override void ReadModemServerConfig(out ControllerModemServerConfig modemConfig)
		{
			_outBuffer[0] = READ_MODEM_CONFIG_SERVER;
			SendCommand(1, ReadModemConfigServerSize, "ReadModemServerConfig_109");
			modemConfig = new ControllerModemServerConfig();
			byte[] temp = new byte[60];
			// The name is read from offset 4 in a 20-byte slot, the port from 24 and the ping from
			// 28, each 3 bytes after the request layout.
			Array.Copy(_inBuffer, 4, temp, 0, 20);
			modemConfig.ServerName = Encoding.ASCII.GetString(temp, 0, CountCopyFromArray(20, temp));
			modemConfig.ServerPort = (int)Pack.LE_To_UInt32(_inBuffer, 24) & unchecked((int)0xFFFFFFFF);
			modemConfig.ServerPing = (int)Pack.LE_To_UInt32(_inBuffer, 28) & unchecked((int)0xFFFFFFFF);
		}

		public override void ReadHardwareConfig(out ControllerHardwareConfig hardwareConfig)
		{
			_outBuffer[0] = READ_HARDWARE_CONFIG;
			SendCommand(1, ReadHardwareConfigSize, "ReadHardwareConfig_8");
			hardwareConfig = new ControllerHardwareConfig();

			// Bytes 3 and 4 carry version numbers that WriteHardwareConfig does not send. The
			// written fields follow from offset 5.
			hardwareConfig.MajorVersion = _inBuffer[3];
			hardwareConfig.MinorVersion = _inBuffer[4];
			hardwareConfig.RevisionMajor = _inBuffer[5];
			hardwareConfig.RevisionMinor = _inBuffer[6];
			hardwareConfig.Type = _inBuffer[7];
			if (_inBuffer[8] == 0) hardwareConfig.HasModem = false;
			else hardwareConfig.HasModem = true;
			hardwareConfig.FlashType = _inBuffer[9];
			hardwareConfig.FlashSize = _inBuffer[10];
			hardwareConfig.FramType = _inBuffer[11];
			hardwareConfig.FramSize = _inBuffer[12];
			hardwareConfig.MaxUsers = (int)Pack.LE_To_UInt32(_inBuffer, 13) & 0xFFFF;
			// The year is a 16-bit value at 15. A zero year or
			// month, or an invalid day, makes the DateTime constructor throw.
			int year = (int)Pack.LE_To_UInt32(_inBuffer, 15) & 0xFFFF;
			byte month = _inBuffer[17];
			byte day = _inBuffer[18];
			if (day == 0) day = 1;
			hardwareConfig.DateManufacture = new DateTime(year, month, day);
			byte[] mm = new byte[20];
			// The 20-byte serial slot is read from offset 19. The writer puts at most 19 bytes
			// into it.
			Array.Copy(_inBuffer, 19, mm, 0, 20);
			hardwareConfig.Serial = Encoding.ASCII.GetString(mm, 0, CountCopyFromArray(20, mm));
		}

		public override void SetFactoryDefaults()
		{
		}
		#endregion
	}
}
