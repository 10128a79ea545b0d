/*
 * Holds the state that every v2 version shares: the controller record, the v2 data-link channel,
 * the cancellation source, the logon start time and the frame address. Version subclasses
 * implement the abstract commands. The shared commands in this class follow one path:
 * OpenConnection, then a byte request of command, subcommand and payload, which Exchange wraps in
 * a CryptPacket using the channel's current command index and IV, then fields read from the answer
 * starting at byte 5.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using SolroNor.Data;
using SolroNor.Source.Utils2.Communicator;
using SolroNor.Source.Utils2.Crypt;
using SolroNor.Source.Utils2.Packets;
using SolroNor.Source.Utils2.Structs;

namespace SolroNor.Source.Utils2.Protocol
{
	/// <summary>
	/// Основа протокола v2 (блоки сопряжения BS-02 и новее): контроллер, канал v2, отмена и время
	/// последнего логона. Команды реализуют версии FendevikProtocol_v2_Protocol_v1_0 и далее;
	/// команды, которых нет в ранних версиях, здесь отвечают NotSupportedException.
	/// </summary>
	public abstract class FendevikProtocol_v2
	{
		protected static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

		protected DbController _controller;
		protected SolroNor.Source.Utils.DataLinkProtocol _dataLinkProtocol;
		public CancellationTokenSource cancel;
		/// <summary>
		/// Set only by the constructor from the factory's tStartLogon argument, and exposed
		/// read-only through StartLogonDate.
		/// </summary>
		protected DateTime _logonStartDate;
		/// <summary>
		/// The frame address put into every CryptInfo built here. The constructor takes it from
		/// controller.Address, and Open replaces it.
		/// </summary>
		protected Byte _address;

		/// <summary>
		/// Команда управления отпуском с ПК (22.0, один байт). Значения по порядку, в каком их называет код.
		/// </summary>
		public enum CommandControlWithPK : byte
		{
			ReadStatus = 0,
			StartFilling = 1,
			StopFilling = 2
		}

		/// <summary>
		/// Пользователь при логоне (Logon(userId)): оператор-наладчик входит как пользователь 0, как и остальные вызовы Logon.
		/// </summary>
		public enum UserPermissions : uint
		{
			OperaterHeg = 0
		}

		public abstract String NameProtocol { get; }

		/// <summary>
		/// Версии называют канал и через SolroNor.Utils (v1_0), и через Source.Utils (v4_0): канал
		/// v2 наследует канал v1, а сюда всегда приходит канал v2 (его строит ConnectionReserve_v2).
		/// </summary>
		protected FendevikProtocol_v2(DbController controller, SolroNor.Utils.DataLinkProtocol protocol, CancellationTokenSource cancel, DateTime tStartLogon)
		{
			_controller = controller;
			// The cast requires the channel passed in to be a
			// SolroNor.Source.Utils.DataLinkProtocol. Any other DataLinkProtocol instance throws
			// InvalidCastException here, before the object exists.
			_dataLinkProtocol = (SolroNor.Source.Utils.DataLinkProtocol)protocol;
			this.cancel = cancel;
			_logonStartDate = tStartLogon;
			// Casting to Byte keeps only the low 8 bits of controller.Address.
			_address = (Byte)controller.Address;
		}

		public DbController Controller { get { return _controller; } }

		public SolroNor.Source.Utils.DataLinkProtocol DataLink { get { return _dataLinkProtocol; } }

		public DateTime StartLogonDate { get { return _logonStartDate; } }

		public CancellationTokenSource Cancel { get { return cancel; } }

		public Boolean isGPRS()
		{
			return _dataLinkProtocol.isGPRS();
		}

		public void Open(Byte address)
		{
			// The new address is stored before the channel is opened, so every later packet from
			// this object uses it.
			_address = address;
			_dataLinkProtocol.Open(address);
		}

		public void Close()
		{
			_dataLinkProtocol.Close();
		}

		/// <summary>
		/// Ожидаемая длина ответа: зашифрованное тело кратно 16 байтам.
		/// </summary>
		protected Int32 CalcAnswer(Int32 length)
		{
			// Rounds up to the next multiple of 16. For example, 17 becomes 32, 16 stays 16, 5
			// becomes 16, and 0 stays 0.
			return (length + 15) / 16 * 16;
		}

		public String GetData(Packet packet)
		{
			return GetData(packet.Data);
		}

		protected String GetData(Byte[] data)
		{
			// Each byte takes three characters, two lowercase hex digits and a space, so bytes 0A
			// FF print as "0a ff " with a trailing space.
			StringBuilder sb = new StringBuilder(data.Length * 3);
			foreach (Byte b in data)
				sb.AppendFormat("{0:x2} ", b);
			return sb.ToString();
		}

		/// <summary>
		/// Every shared command in the region below calls this first. A false result ends that
		/// command with its fallback value, and no packet is sent.
		/// </summary>
		protected abstract Boolean OpenConnection();
		public abstract Boolean LogonEthernet(String login, String password);
		public abstract Boolean Logon(UInt32 userId = 0, Boolean read_authorize = false);
		public abstract Boolean GetInfoEthernet(out CSQInfo CSQ, out List<Int64> time);
		protected abstract Boolean AuthorizationEthernet(String login, String password);
		public abstract Boolean Logout();
		public abstract Boolean GetLoader(Int32 typeDevice, Byte address, out FirmwareInfo firmwareInfo);
		public abstract Boolean GetVersion(out FirmwareInfo firmwareInfo);
		public abstract Boolean Reboot(Int32 Timeout);
		public abstract Boolean EraseInsertion(Int32 Timeout);
		public abstract Boolean CheckErase();
		public abstract Boolean ReadParamStorageInsertion(out ParamStorage storage);
		public abstract Boolean WriteInsertionPage(Int32 index, Byte[] array);
		public abstract Boolean RunUpdaterInsertion(ParamFile fileParam, int TypePlate);
		public abstract Boolean SetSpeedComPort(Int32 speed);
		public abstract Boolean ChangeAddress(Byte address);
		public abstract Boolean GetDataOfController(UInt32 hash, ref DbController controller, ref FendevikDbControllerInfo info, ref FendevikDbJournalReadParams param, ref DbTRK_mechanical mech, Boolean ReadYesSettings, out List<UInt32> ID);
		public abstract Boolean GetDataExpandedOfController(UInt32 hash, ref FendevikDbControllerInfo info);
		public abstract Boolean GetFirmwareHardwareInterface(Device_ForBs_ver2 device, HashGetControllerInfo_2_0 hash, ref FendevikDbControllerInfo info, ref DbTRK_mechanical mech);
		public abstract Boolean GetHashControllerInfo(out HashGetControllerInfo_2_0 hashes, out Boolean isReadJournal);
		public abstract Boolean GetSettingsController_noRun(ref DbController controller, ref FendevikDbModem modem, ref List<FendevikDbSmartTRK> smart, ref DbTRK_mechanical mech, ref List<DbLevelMeters> listLevelMeters, ref List<FendevikDbLevelMeterParams> listLevelMeterParams, ref FendevikDbControllerInfo info, ref FendevikDbPrinter printer, Int32 price, UInt32 hashConfiguration);
		public abstract Boolean GetSettingsController(ref DbController controller, ref FendevikDbModem modem, ref List<FendevikDbSmartTRK> smart, ref DbTRK_mechanical mech, ref List<DbLevelMeters> listLevelMeters, ref List<FendevikDbLevelMeterParams> listLevelMeterParams, ref FendevikDbControllerInfo info, ref FendevikDbPrinter printer, Int32 price, UInt32 hashConfiguration);
		public abstract Boolean SetSettingsController(DbController controller, FendevikDbModem modem, List<FendevikDbSmartTRK> smart, DbTRK_mechanical mech, List<DbLevelMeters> listLevelMeters, List<FendevikDbLevelMeterParams> listLevelMeterParams, FendevikDbControllerInfo info, FendevikDbPrinter printer, Int32 Price, out Boolean isRestart, UInt32 hashConfiguration);
		public abstract Boolean ResetSettingsController(out Boolean isRestart);
		public abstract Boolean SetConfigurationTrk(Int32 indexTrk, out Boolean isRestart);
		public abstract Boolean JournalGetIdLast(out UInt32 id);
		public abstract Boolean JournalGetData(UInt32 id, ushort count, out List<JournalMessage_v2> list);
		public abstract Boolean JournalGetDataGroup(UInt32 id, ushort count, IProgress progress, out List<JournalMessage_v2> list);
		public abstract Boolean GetTime(out UInt64 time);
		public abstract Boolean SetTime(UInt64 time);
		public abstract Packet Test(byte[] array, Int32 count);
		public abstract Boolean GetLevelMeterData(Boolean[] levelMeter, out List<LevelMeterData_v2_1> listLevelMeterData);
		public abstract Boolean GetGradTable(Int32 indexLevelMeter, Int32 indexStart, Int32 count, out List<uint> listVolume);
		public abstract Boolean SetGradTable(Int32 indexLevelMeter, Int32 indexStart, Int32 count, List<uint> listVolume);
		public abstract Boolean ReadCountUsers(out Int32 count);
		public abstract Boolean WriteCountUsers(Int32 count);
		public abstract Boolean ReadHashUsers(Int32 indexStart, Int32 count, out List<uint> listCRC32);
		public abstract Boolean ReadHashUsersGroup(Int32 indexStart, Int32 count, IProgress progress, out List<uint> list);
		public abstract Boolean WriteUserConfig(Int32 indexStart, Int32 count, List<UserConfig_v2> listUserLimitConfig);
		public abstract Boolean WriteUserLimit(Int32 indexStart, Int32 count, List<UserLimit_v2> listUserLimitConfig);
		public abstract Boolean ReadCountOrgs(out Int32 count);
		public abstract Boolean WriteCountOrgs(Int32 count);
		public abstract Boolean WriteOrganizationConfig(Int32 start_index, Int32 count, List<OrganizationConfig_v2> listOrgs);
		public abstract Boolean ControlExternalCircuits(Boolean[] array_input, out Boolean[] array_output, out UInt16[] arrayModem);
		public abstract Boolean QualityInterface20_2(out QualityInterface q);
		public abstract Boolean GetSummator(ref DbTRK_mechanical mech);
		public abstract Boolean ControlWithPK(CommandControlWithPK command, UInt32 UserID, UInt16 Volume, out RemoteControl control);

		/// <summary>
		/// Версии без проверки пароля по хешу (1.0, 3.0-5.0) пускают без неё.
		/// </summary>
		public virtual Boolean IsAuthorize(UInt32 hash)
		{
			// Used as-is by every version that does not override it, so any hash is accepted.
			return true;
		}

		/// <summary>
		/// Смена пароля (команда 23.2): текущий и новый хеш. Одна на все версии: её наследуют 2.0 и линия 3.0-13.0 (через 1.0).
		/// </summary>
		public virtual Boolean IsChangePasswordAuthorize(UInt32 current_hash, UInt32 new_hash)
		{
			// The request is 10 bytes: 23, 2, the current hash as 4 bytes and the new hash as 4
			// bytes, in BitConverter byte order.
			byte[] array = new byte[10];
			array[0] = 23;
			array[1] = 2;
			Array.Copy(BitConverter.GetBytes(current_hash), 0, array, 2, 4);
			Array.Copy(BitConverter.GetBytes(new_hash), 0, array, 6, 4);
			CryptPacket packet = new CryptPacket(new CryptInfo((int)this._address, this._dataLinkProtocol.indexCommand, 0, array, this._dataLinkProtocol.IV));
			// The 16 passed here is the answer length already rounded to one AES block. The
			// command pair 23, 2 is passed along with it.
			Packet answer = this._dataLinkProtocol.DoExchange(packet, true, "IsChangePasswordAuthorize - 0x23", 16, new byte[]{23,2});
			// Byte 5 of the answer is the status. Any nonzero value throws, so this method returns
			// true or throws and never returns false.
			if (answer.Data[5] != 0)
			{
				throw new Exception("Неверный текущий пароль");
			}
			return true;
		}

		public virtual Boolean ChangeAddressExtention(Byte current_address, Byte new_address)
		{
			throw new NotSupportedException(NameProtocol + ": ChangeAddressExtention");
		}

		public virtual Boolean GetHashControllerInfo2(ref HashGetControllerInfo_2_0 hashes)
		{
			throw new NotSupportedException(NameProtocol + ": GetHashControllerInfo2");
		}

		/// <summary>
		/// До версии 6.0 контроллер состояния не сообщает: пустое состояние.
		/// </summary>
		public virtual StatusController StatusOfController()
		{
			return new StatusController();
		}

		public virtual StatusAutoUpdating StatusAutoUpdater()
		{
			throw new NotSupportedException(NameProtocol + ": StatusAutoUpdater");
		}

		public virtual Boolean RunActionUpdating(ActionUpdating action)
		{
			throw new NotSupportedException(NameProtocol + ": RunActionUpdating");
		}

		#region Команды, кадров которых код не называет
		// Взяты свободные коды таблицы команд v2: 21.2 (второй сумматор, ответ как у 21.1) и группа 24
		// (цифровой контроллер ГОСТ): 24.1 данные, 24.2 авторизация, 24.3 запись метрологии,
		// 24.4 смена пароля, 24.5 сервисный код, 24.6 сброс пароля. Пароль - 16 байт ASCII,
		// дополненных нулями; данные ответа - с 5-го байта, как у остальных команд.

		private Packet Exchange(String name, Int32 answer, Byte[] request)
		{
			// Every call builds its packet from the channel's current indexCommand and IV. The
			// answer length is rounded with CalcAnswer, and the request's first two bytes are
			// passed as the command pair.
			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, request, _dataLinkProtocol.IV));
			return _dataLinkProtocol.DoExchange(packet, true, name, CalcAnswer(answer), new Byte[] { request[0], request[1] });
		}

		private static Byte[] Request(Byte command, Byte subCommand, params Byte[][] parts)
		{
			// Concatenates the command, the subcommand and the parts in order. For example,
			// Request(24, 2, Password("abc")) gives 18 bytes: 24, 2 and the 16 password bytes.
			List<Byte> list = new List<Byte> { command, subCommand };
			foreach (Byte[] part in parts)
				list.AddRange(part);
			return list.ToArray();
		}

		private static Byte[] Password(String password)
		{
			Byte[] array = new Byte[16];
			// A null password becomes all zeros. Characters outside ASCII are replaced by the
			// encoder.
			Byte[] text = Encoding.ASCII.GetBytes(password ?? "");
			// Text longer than 16 bytes is cut to its first 16. Shorter text keeps the zero
			// padding from the new array.
			Array.Copy(text, array, Math.Min(text.Length, 16));
			return array;
		}

		private static AuthorizationDigitalFendevik ToAuthorization(Packet answer)
		{
			// The status is byte 5 and the counter is the UInt16 at bytes 6 and 7. This matches
			// the 5 + 3 answer length the callers request.
			return new AuthorizationDigitalFendevik { Status = answer.Data[5], Counter = BitConverter.ToUInt16(answer.Data, 6) };
		}

		/// <summary>
		/// Сумматор прошивки BS-02 GOST: 21.2, ответ как у 21.1 (сумматор 8 байт, счетчик изменений К 4 байта).
		/// </summary>
		public Boolean GetSummator2(ref DbTRK_mechanical mech)
		{
			if (OpenConnection() == false)
				return false;
			// The request is 21.2 with two zero payload bytes. An answer of 5 + 12 = 17 bytes is
			// rounded to 32.
			Packet result = Exchange("GetSummator2 - 21.2", 5 + 12, Request(0x15, 0x02, new Byte[2]));
			// The 8 summator bytes at offsets 5 to 12 are read as UInt64 and reinterpreted as
			// Int64. The change counter is at offsets 13 to 16.
			mech.Summator = (Int64)BitConverter.ToUInt64(result.Data, 5);
			mech.CountChangeK = BitConverter.ToUInt32(result.Data, 13);
			return true;
		}

		public DataDigitFendevik GetDataDigitFendevik()
		{
			DataDigitFendevik data = new DataDigitFendevik();
			// When the connection can't be opened, the caller gets a default-filled object rather
			// than false or an exception.
			if (OpenConnection() == false)
				return data;
			// The offsets below fill bytes 5 to 31 without gaps: 2+2+4+4+1+4+1+1+4+4 = 27 bytes.
			// The answer of 32 bytes is already a multiple of 16.
			Byte[] d = Exchange("GetDataDigitFendevik - 24.1", 5 + 27, Request(24, 1)).Data;
			data.AdjustingFactor = BitConverter.ToUInt16(d, 5);
			data.CountImpulses1L = BitConverter.ToUInt16(d, 7);
			data.CountK = BitConverter.ToUInt32(d, 9);
			data.CurrentCountImpulses = BitConverter.ToUInt32(d, 13);
			data.DirectionFuel = d[17];
			data.SpeedFuel = BitConverter.ToUInt32(d, 18);
			data.StatusController = d[22];
			data.StatusData = d[23];
			data.Summator = BitConverter.ToUInt32(d, 24);
			data.Summator_Id_Row = BitConverter.ToUInt32(d, 28);
			return data;
		}

		public AuthorizationDigitalFendevik GetDataDigitFendevikAuthorization(String password)
		{
			if (OpenConnection() == false)
				return new AuthorizationDigitalFendevik { Status = 255 };
			return ToAuthorization(Exchange("GetDataDigitFendevikAuthorization - 24.2", 5 + 3, Request(24, 2, Password(password))));
		}

		public Boolean WriteMetrologyDataGost(UInt16 countImpulses1L, UInt16 adjustingFactor)
		{
			if (OpenConnection() == false)
				return false;
			// The request is 24, 3, then two bytes of impulses per litre and two bytes of the
			// factor. The answer body is not read, so success means only that the exchange
			// returned.
			Exchange("WriteMetrologyDataGost - 24.3", 5, Request(24, 3, BitConverter.GetBytes(countImpulses1L), BitConverter.GetBytes(adjustingFactor)));
			return true;
		}

		public AuthorizationDigitalFendevik GetDataDigitFendevikChangePassword(String currentPassword, String newPassword)
		{
			if (OpenConnection() == false)
				return new AuthorizationDigitalFendevik { Status = 255 };
			// The request is 34 bytes: the command pair, then the current password and the new
			// password, 16 bytes each.
			return ToAuthorization(Exchange("GetDataDigitFendevikChangePassword - 24.4", 5 + 3, Request(24, 4, Password(currentPassword), Password(newPassword))));
		}

		public Byte[] GetDataDigitFendevikServiceCode()
		{
			// The array starts zero-filled, so a failed connection returns 16 zero bytes.
			Byte[] code = new Byte[16];
			if (OpenConnection() == false)
				return code;
			// The 16 bytes are copied from answer offset 5. The answer of 5 + 16 = 21 bytes is
			// rounded to 32.
			Array.Copy(Exchange("GetDataDigitFendevikServiceCode - 24.5", 5 + 16, Request(24, 5)).Data, 5, code, 0, 16);
			return code;
		}

		public AuthorizationDigitalFendevik GetDataDigitFendevikResetPassword(String newPassword, Byte[] serviceCode)
		{
			if (OpenConnection() == false)
				return new AuthorizationDigitalFendevik { Status = 255 };
			// serviceCode is appended unchanged, and its length is not checked. A null serviceCode
			// makes Request throw ArgumentNullException from List.AddRange.
			return ToAuthorization(Exchange("GetDataDigitFendevikResetPassword - 24.6", 5 + 3, Request(24, 6, Password(newPassword), serviceCode)));
		}
		#endregion
	}
}
