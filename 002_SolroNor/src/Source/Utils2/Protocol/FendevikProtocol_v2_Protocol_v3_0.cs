/*
 * Runs the protocol 3.0 session, which adds settings sync on top of the 1.0 session. The same code
 * in all three methods packs the database objects into one buffer. The blocks go in a fixed order:
 * GSM, SvoyClub, critical level, four level meters, the first smart TRK and the mechanical TRK,
 * behind the 2-byte prefix 14, 2. The CRC32 of that buffer without the prefix is compared with
 * hashConfiguration to see whether the controller already holds the same settings.
 * GetSettingsController_noRun only compares. On a mismatch, GetSettingsController reads the block
 * back with 14.1 and overwrites the ref objects, while SetSettingsController sends the buffer with
 * 14.2.
 */
using Force.Crc32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using SolroNor.Data;
using SolroNor.Source.Utils2.Crypt;
using SolroNor.Source.Utils2.Packets;
using SolroNor.Source.Utils2.Structs;
using ControllerSettingsSmartTRK_v2 = SolroNor.Source.Utils2.Structs.ControllerSettingsSmartTRK; // the 3.0 block holds the same 27-byte record
using SolroNor.Utils;

namespace SolroNor.Source.Utils2.Protocol
{
	public class FendevikProtocol_v2_Protocol_v3_0 : FendevikProtocol_v2_Protocol_v1_0
	{
		public override string NameProtocol
		{
			get
			{
				return "Protocol version 3 [3.0]";
			}
		}

		public FendevikProtocol_v2_Protocol_v3_0(DbController controller, DataLinkProtocol protocol, CancellationTokenSource cancel, DateTime tStartLogon) : base(controller, protocol, cancel, tStartLogon)
		{
			this._address = (byte)controller.Address;
		}

		/// <summary>
		/// Builds the same buffer as the other two methods and compares its CRC32 with
		/// hashConfiguration. No exchange with the controller takes place. A true result means the
		/// local settings already match.
		/// </summary>
		public override bool GetSettingsController_noRun(ref DbController controller, ref FendevikDbModem modem, ref List<FendevikDbSmartTRK> smart, ref DbTRK_mechanical mech, ref List<DbLevelMeters> listLevelMeters, ref List<FendevikDbLevelMeterParams> listLevelMeterParams, ref FendevikDbControllerInfo info, ref FendevikDbPrinter printer, int price, uint hashConfiguration)
		{
			if (info.VersionStructConfigaration > 1L && info.VersionStructConfigaration < 0L)
			{
				throw new DataLinkProtocol2Exception("Не верная версия конфигурации для чтения с контроллера. Пожалуйста обновите программу!", 100);
			}
			// The packing order must match the block layout on the controller, because the hash
			// and the 14.1 parser both depend on it.
			ControllerSettingsGSM gsm = default(ControllerSettingsGSM);
			gsm.SetFromDatabase(modem, info);
			byte[] gsmBuff = gsm.ToArray();
			ControllerSettingsSvoyClub svoyClub = default(ControllerSettingsSvoyClub);
			svoyClub.SetFromDatabase(mech, price);
			byte[] svoyClubBuff = svoyClub.ToArray();
			ControllerSettingsCriticalLevel levelCritic = default(ControllerSettingsCriticalLevel);
			levelCritic.SetFromDatabase(controller);
			byte[] levelCriticBuff = levelCritic.ToArray();
			// The four level meter records sit back to back, and each is Marshal.SizeOf bytes
			// long. With a 20-byte record, for example, meter 2 would start at offset 40.
			// listLevelMeters and listLevelMeterParams need at least four entries, or the indexer
			// throws.
			int size = Marshal.SizeOf(typeof(ControllerSettingsLevelMeter));
			byte[] levelMeterPumpBuff = new byte[size * 4];
			for (int i = 0; i < 4; i++)
			{
				ControllerSettingsLevelMeter levelMeterPump = default(ControllerSettingsLevelMeter);
				levelMeterPump.SetFromDatabase(listLevelMeters[i], listLevelMeterParams[i]);
				Array.Copy(levelMeterPump.ToArray(), 0, levelMeterPumpBuff, i * size, size);
			}
			ControllerSettingsSmartTRK_v2 smart2 = default(ControllerSettingsSmartTRK_v2);
			// Only smart[0] and listLevelMeterParams[0] go into the smart block. Any further smart
			// TRK entries are not packed.
			smart2.SetFromDatabase(smart[0], controller, listLevelMeterParams[0], info);
			byte[] smartBuff = smart2.ToArray();
			ControllerSettingsMechTRK mmech = default(ControllerSettingsMechTRK);
			mmech.SetFromDatabase(mech);
			byte[] mechBuff = mmech.ToArray();
			// Total length is 2 prefix bytes plus the length of every block.
			byte[] buff = new byte[2 + gsmBuff.Length + svoyClubBuff.Length + levelCriticBuff.Length + levelMeterPumpBuff.Length + smartBuff.Length + mechBuff.Length];
			buff[0] = 14;
			buff[1] = 2;
			Array.Copy(gsmBuff, 0, buff, 2, gsmBuff.Length);
			Array.Copy(svoyClubBuff, 0, buff, 2 + gsmBuff.Length, svoyClubBuff.Length);
			Array.Copy(levelCriticBuff, 0, buff, 2 + gsmBuff.Length + svoyClubBuff.Length, levelCriticBuff.Length);
			Array.Copy(levelMeterPumpBuff, 0, buff, 2 + gsmBuff.Length + svoyClubBuff.Length + levelCriticBuff.Length, levelMeterPumpBuff.Length);
			Array.Copy(smartBuff, 0, buff, 2 + gsmBuff.Length + svoyClubBuff.Length + levelCriticBuff.Length + levelMeterPumpBuff.Length, smartBuff.Length);
			Array.Copy(mechBuff, 0, buff, 2 + gsmBuff.Length + svoyClubBuff.Length + levelCriticBuff.Length + levelMeterPumpBuff.Length + smartBuff.Length, mechBuff.Length);
			// The 2-byte command prefix is left out of the CRC, so only the settings bytes are
			// hashed.
			byte[] buffCheckHash = new byte[buff.Length - 2];
			Array.Copy(buff, 2, buffCheckHash, 0, buffCheckHash.Length);
			uint hash = Crc32Algorithm.Compute(buffCheckHash);
			return hash == hashConfiguration;
		}

		public override bool GetSettingsController(ref DbController controller, ref FendevikDbModem modem, ref List<FendevikDbSmartTRK> smart, ref DbTRK_mechanical mech, ref List<DbLevelMeters> listLevelMeters, ref List<FendevikDbLevelMeterParams> listLevelMeterParams, ref FendevikDbControllerInfo info, ref FendevikDbPrinter printer, int price, uint hashConfiguration)
		{
			// The buffer is built exactly as in GetSettingsController_noRun, so both methods
			// produce the same hash for the same data.
			ControllerSettingsGSM gsm = default(ControllerSettingsGSM);
			gsm.SetFromDatabase(modem, info);
			byte[] gsmBuff = gsm.ToArray();
			ControllerSettingsSvoyClub svoyClub = default(ControllerSettingsSvoyClub);
			svoyClub.SetFromDatabase(mech, price);
			byte[] svoyClubBuff = svoyClub.ToArray();
			ControllerSettingsCriticalLevel levelCritic = default(ControllerSettingsCriticalLevel);
			levelCritic.SetFromDatabase(controller);
			byte[] levelCriticBuff = levelCritic.ToArray();
			int size = Marshal.SizeOf(typeof(ControllerSettingsLevelMeter));
			byte[] levelMeterPumpBuff = new byte[size * 4];
			for (int i = 0; i < 4; i++)
			{
				ControllerSettingsLevelMeter levelMeterPump = default(ControllerSettingsLevelMeter);
				levelMeterPump.SetFromDatabase(listLevelMeters[i], listLevelMeterParams[i]);
				Array.Copy(levelMeterPump.ToArray(), 0, levelMeterPumpBuff, i * size, size);
			}
			ControllerSettingsSmartTRK_v2 smart2 = default(ControllerSettingsSmartTRK_v2);
			smart2.SetFromDatabase(smart[0], controller, listLevelMeterParams[0], info);
			byte[] smartBuff = smart2.ToArray();
			ControllerSettingsMechTRK mmech = default(ControllerSettingsMechTRK);
			mmech.SetFromDatabase(mech);
			byte[] mechBuff = mmech.ToArray();
			byte[] buff = new byte[2 + gsmBuff.Length + svoyClubBuff.Length + levelCriticBuff.Length + levelMeterPumpBuff.Length + smartBuff.Length + mechBuff.Length];
			buff[0] = 14;
			buff[1] = 2;
			Array.Copy(gsmBuff, 0, buff, 2, gsmBuff.Length);
			Array.Copy(svoyClubBuff, 0, buff, 2 + gsmBuff.Length, svoyClubBuff.Length);
			Array.Copy(levelCriticBuff, 0, buff, 2 + gsmBuff.Length + svoyClubBuff.Length, levelCriticBuff.Length);
			Array.Copy(levelMeterPumpBuff, 0, buff, 2 + gsmBuff.Length + svoyClubBuff.Length + levelCriticBuff.Length, levelMeterPumpBuff.Length);
			Array.Copy(smartBuff, 0, buff, 2 + gsmBuff.Length + svoyClubBuff.Length + levelCriticBuff.Length + levelMeterPumpBuff.Length, smartBuff.Length);
			Array.Copy(mechBuff, 0, buff, 2 + gsmBuff.Length + svoyClubBuff.Length + levelCriticBuff.Length + levelMeterPumpBuff.Length + smartBuff.Length, mechBuff.Length);
			byte[] buffCheckHash = new byte[buff.Length - 2];
			Array.Copy(buff, 2, buffCheckHash, 0, buffCheckHash.Length);
			uint hash = Crc32Algorithm.Compute(buffCheckHash);
			// Nothing is read from the controller when the hashes match.
			if (hash != hashConfiguration)
			{
				FormMain._logger.Debug("GetSettingsController hash!={0}, My hash={1}", new object[]
				{
					hashConfiguration,
					hash
				});
				// If OpenConnection fails, the method returns false and leaves every ref argument
				// unchanged.
				if (!this.OpenConnection())
				{
					return false;
				}
				// The read request is just the encrypted 2-byte payload 14, 1.
				CryptPacket packet = new CryptPacket(new CryptInfo((int)this._address, this._dataLinkProtocol.indexCommand, 0, new byte[]{14, 1}, this._dataLinkProtocol.IV));
				Packet answer = this._dataLinkProtocol.DoExchange(packet, true, "GetSettingsController - 14.1", 272, new byte[]{14, 1});
				FormMain._logger.Debug("GetSettingsController - 14.1 Answer: " + base.GetData(answer));
				size = Marshal.SizeOf(typeof(ControllerSettingsGSM));
				byte[] gsm2Buf = new byte[size];
				// Parsing starts at Data[5]. Each block is cut at its marshalled size, and
				// indexBuf moves forward by that size, in the same order used for packing. If the
				// answer is shorter than the sum of the sizes, Array.Copy throws.
				int indexBuf = 5;
				Array.Copy(answer.Data, indexBuf, gsm2Buf, 0, size);
				FormMain._logger.Debug("GSM" + base.GetData(gsm2Buf));
				indexBuf += size;
				ControllerSettingsGSM gsm2 = ControllerSettingsGSM.FromBytes(gsm2Buf);
				size = Marshal.SizeOf(typeof(ControllerSettingsSvoyClub));
				byte[] svoy = new byte[size];
				Array.Copy(answer.Data, indexBuf, svoy, 0, size);
				FormMain._logger.Debug("SVOYCLUB" + base.GetData(svoy));
				indexBuf += size;
				ControllerSettingsSvoyClub svoyClub2 = ControllerSettingsSvoyClub.FromBytes(svoy);
				size = Marshal.SizeOf(typeof(ControllerSettingsCriticalLevel));
				byte[] levelCriticBuf = new byte[size];
				Array.Copy(answer.Data, indexBuf, levelCriticBuf, 0, size);
				FormMain._logger.Debug("LEVELCRITIC" + base.GetData(levelCriticBuf));
				indexBuf += size;
				ControllerSettingsCriticalLevel levelCritic2 = ControllerSettingsCriticalLevel.FromBytes(levelCriticBuf);
				size = Marshal.SizeOf(typeof(ControllerSettingsLevelMeter));
				ControllerSettingsLevelMeter[] levelMeters = new ControllerSettingsLevelMeter[4];
				for (int i = 0; i < 4; i++)
				{
					byte[] levelMeterBuf = new byte[size];
					Array.Copy(answer.Data, indexBuf, levelMeterBuf, 0, size);
					FormMain._logger.Debug("ARRAY LEVEL" + base.GetData(levelMeterBuf));
					indexBuf += size;
					levelMeters[i] = ControllerSettingsLevelMeter.FromBytes(levelMeterBuf);
				}
				// This type is the same struct as the ControllerSettingsSmartTRK_v2 alias, so the
				// size used here matches the smart block in the packed buffer.
				size = Marshal.SizeOf(typeof(ControllerSettingsSmartTRK));
				byte[] smartBuf = new byte[size];
				Array.Copy(answer.Data, indexBuf, smartBuf, 0, size);
				FormMain._logger.Debug("smart" + base.GetData(smartBuf));
				indexBuf += size;
				ControllerSettingsSmartTRK_v2 smart3 = ControllerSettingsSmartTRK_v2.FromBytes(smartBuf);
				size = Marshal.SizeOf(typeof(ControllerSettingsMechTRK));
				byte[] mechBuf = new byte[size];
				Array.Copy(answer.Data, indexBuf, mechBuf, 0, size);
				FormMain._logger.Debug("mech" + base.GetData(mechBuf));
				indexBuf += size;
				ControllerSettingsMechTRK mech2 = ControllerSettingsMechTRK.FromBytes(mechBuf);
				FormMain._logger.Debug("ID_FUEL=" + mech2.TypeFuel.ToString());
				FormMain._logger.Debug("ID_FUEL svoyclub=" + mech.SvoyClubFuelType.ToString());
				// The values read back only overwrite the in-memory objects passed by ref. This
				// method does no database write.
				gsm2.SetInDatabase(ref modem, ref info);
				svoyClub2.SetInDatabase(ref mech);
				// A List indexer cannot be passed by ref. Each element is therefore copied to a
				// local, updated, and stored back into the list.
				for (int i = 0; i < 4; i++)
				{
					DbLevelMeters lm = listLevelMeters[i];
					FendevikDbLevelMeterParams lmp = listLevelMeterParams[i];
					levelMeters[i].SetInDatabase(ref lm, ref lmp);
					listLevelMeters[i] = lm;
					listLevelMeterParams[i] = lmp;
				}
				// The critical level values are written into controller before smart3 receives
				// that same controller by ref.
				levelCritic2.SetInDatabase(ref controller);
				// The smart block updates smart[0] and listLevelMeterParams[0] through locals, and
				// both are put back into their lists afterwards.
				FendevikDbLevelMeterParams levelMeterPump = listLevelMeterParams[0];
				FendevikDbSmartTRK smart2s = smart[0];
				smart3.SetInDatabase(ref smart2s, ref controller, ref levelMeterPump, ref info);
				smart[0] = smart2s;
				listLevelMeterParams[0] = levelMeterPump;
				mech2.SetInDatabase(ref mech);
				// Returning false after a read tells the caller the local settings were replaced
				// from the controller. True means the hashes matched and nothing changed.
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Packs the local settings and compares their CRC32 with hashConfiguration. The full
		/// buffer is sent only when the two differ.
		/// </summary>
		public override bool SetSettingsController(DbController controller, FendevikDbModem modem, List<FendevikDbSmartTRK> smart, DbTRK_mechanical mech, List<DbLevelMeters> listLevelMeters, List<FendevikDbLevelMeterParams> listLevelMeterParams, FendevikDbControllerInfo info, FendevikDbPrinter printer, int Price, out bool isRestart, uint hashConfiguration)
		{
			if (info.VersionStructConfigaration > 1L && info.VersionStructConfigaration < 0L)
			{
				throw new DataLinkProtocol2Exception("Не верная конфигурация для записи в контроллер. Пожалуйста обновите программу!", 100);
			}
			// isRestart stays false unless a write exchange actually takes place.
			isRestart = false;
			ControllerSettingsGSM gsm = default(ControllerSettingsGSM);
			gsm.SetFromDatabase(modem, info);
			byte[] gsmBuff = gsm.ToArray();
			ControllerSettingsSvoyClub svoyClub = default(ControllerSettingsSvoyClub);
			svoyClub.SetFromDatabase(mech, Price);
			byte[] svoyClubBuff = svoyClub.ToArray();
			ControllerSettingsCriticalLevel levelCritic = default(ControllerSettingsCriticalLevel);
			levelCritic.SetFromDatabase(controller);
			byte[] levelCriticBuff = levelCritic.ToArray();
			int size = Marshal.SizeOf(typeof(ControllerSettingsLevelMeter));
			byte[] levelMeterPumpBuff = new byte[size * 4];
			for (int i = 0; i < 4; i++)
			{
				ControllerSettingsLevelMeter levelMeterPump = default(ControllerSettingsLevelMeter);
				levelMeterPump.SetFromDatabase(listLevelMeters[i], listLevelMeterParams[i]);
				Array.Copy(levelMeterPump.ToArray(), 0, levelMeterPumpBuff, i * size, size);
			}
			ControllerSettingsSmartTRK_v2 smart2 = default(ControllerSettingsSmartTRK_v2);
			smart2.SetFromDatabase(smart[0], controller, listLevelMeterParams[0], info);
			byte[] smartBuff = smart2.ToArray();
			ControllerSettingsMechTRK mmech = default(ControllerSettingsMechTRK);
			mmech.SetFromDatabase(mech);
			byte[] mechBuff = mmech.ToArray();
			byte[] buff = new byte[2 + gsmBuff.Length + svoyClubBuff.Length + levelCriticBuff.Length + levelMeterPumpBuff.Length + smartBuff.Length + mechBuff.Length];
			buff[0] = 14;
			buff[1] = 2;
			Array.Copy(gsmBuff, 0, buff, 2, gsmBuff.Length);
			Array.Copy(svoyClubBuff, 0, buff, 2 + gsmBuff.Length, svoyClubBuff.Length);
			Array.Copy(levelCriticBuff, 0, buff, 2 + gsmBuff.Length + svoyClubBuff.Length, levelCriticBuff.Length);
			Array.Copy(levelMeterPumpBuff, 0, buff, 2 + gsmBuff.Length + svoyClubBuff.Length + levelCriticBuff.Length, levelMeterPumpBuff.Length);
			Array.Copy(smartBuff, 0, buff, 2 + gsmBuff.Length + svoyClubBuff.Length + levelCriticBuff.Length + levelMeterPumpBuff.Length, smartBuff.Length);
			Array.Copy(mechBuff, 0, buff, 2 + gsmBuff.Length + svoyClubBuff.Length + levelCriticBuff.Length + levelMeterPumpBuff.Length + smartBuff.Length, mechBuff.Length);
			byte[] buffCheckHash = new byte[buff.Length - 2];
			Array.Copy(buff, 2, buffCheckHash, 0, buffCheckHash.Length);
			uint hash = Crc32Algorithm.Compute(buffCheckHash);
			if (hash != hashConfiguration)
			{
				FormMain._logger.Debug("SetSettingsController hash!={0}, My hash={1}", new object[]
				{
					hashConfiguration,
					hash
				});
				if (!this.OpenConnection())
				{
					return false;
				}
				// The whole buffer, including the 14, 2 prefix, is the encrypted payload.
				CryptPacket packet = new CryptPacket(new CryptInfo((int)this._address, this._dataLinkProtocol.indexCommand, 0, buff, this._dataLinkProtocol.IV));
				Packet answer = this._dataLinkProtocol.DoExchange(packet, true, "SetSettingsController - 14.2", 16, new byte[]{14,2});
				// The controller signals a restart with Data[5] equal to 1. Any other value leaves
				// isRestart false.
				isRestart = (answer.Data[5] == 1);
			}
			// The result is true both when the hashes already matched and after the 14.2 exchange
			// returns.
			return true;
		}
	}
}
