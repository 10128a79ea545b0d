/*
 * Compares controller settings and hardware descriptions held in the local database with a
 * controller over an encrypted request/response link. It reads or writes the controller only when
 * a CRC-32 of locally built structures differs from a hash supplied by the caller. Each method
 * turns database records into fixed-layout structures sized by Marshal.SizeOf and hashes their
 * bytes. On a mismatch it sends a short command through DoExchange and copies the structures out
 * of the reply starting at index 5. The three settings methods share one image: a 14.x header,
 * then GSM, SvoyClub, critical-level, four level-meter, smart, mechanical and printer blocks,
 * hashed without the header.
 */
using Force.Crc32;
using SolroNor.Data;
using SolroNor.FTP;
using SolroNor.Source;
using SolroNor.Source.Utils2;
using SolroNor.Source.Utils2.Crypt;
using SolroNor.Source.Utils2.Packets;
using SolroNor.Source.Utils2.Structs;
using SolroNor.Utils;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace SolroNor.Source.Utils2.Protocol
{
  /// <summary>
  /// Takes its address byte from the controller at construction and overrides the 4.0 base with the
  /// 13.x hardware reads and the 14.x settings read, check and write.
  /// </summary>
  public class FendevikProtocol_v2_Protocol_v5_0 : FendevikProtocol_v2_Protocol_v4_0
  {
    public override string NameProtocol => "Protocol version 3 [5.0]";

    public FendevikProtocol_v2_Protocol_v5_0(
      DbController controller,
      DataLinkProtocol protocol,
      CancellationTokenSource cancel,
      DateTime tStartLogon)
      : base(controller, protocol, cancel, tStartLogon)
    {
      // The cast keeps only the low byte of the address, so for example 258 becomes 2; every
      // request in this class sends this byte, widened back to int, as the target address.
      this._address = (byte) controller.Address;
    }

    /// <summary>
    /// Returns true when the hardware config was read from the controller and written into
    /// controller, info, param and mech, with ID filled by SetInDatabase. Returns false when the
    /// connection cannot be opened, leaving ID empty. It also returns false when the local hash
    /// matches and no read is forced; ID then holds the three CPU ids from the database record.
    /// </summary>
    public override bool GetDataOfController(
      uint hash,
      ref DbController controller,
      ref FendevikDbControllerInfo info,
      ref FendevikDbJournalReadParams param,
      ref DbTRK_mechanical mech,
      bool ReadYesSettings,
      out List<uint> ID)
    {
      ID = new List<uint>();
      // The connection is opened before the hash is checked, so a failed open returns false even
      // when no exchange would have been needed.
      if (!this.OpenConnection())
        return false;
      ControllerHardwareConfig_v2_1 controllerHardwareConfig21 = new ControllerHardwareConfig_v2_1();
      controllerHardwareConfig21.GetInDatabase(controller, info, param, mech);
      // The hash covers exactly the marshalled bytes of the locally built struct, so it can only
      // match a caller hash computed over the same ControllerHardwareConfig_v2_1 layout.
      uint hashOfMyController = Crc32Algorithm.Compute(controllerHardwareConfig21.ToArray());
      // ReadYesSettings forces the read even when the hashes agree; casting both uint values to
      // int keeps the equality test unchanged.
      if ((int) hashOfMyController != (int) hash || ReadYesSettings)
      {
        FormMain._logger.Debug("GetDataOfController hash!={0}, My hash={1}", new object[2]
        {
          hash,
          hashOfMyController
        });
        // Command 13.1 carries no argument bytes; the packet is encrypted with the link's current
        // command index and IV.
        Packet request = new CryptPacket(new CryptInfo((int) this._address, this._dataLinkProtocol.indexCommand, 0, new byte[2]
        {
          (byte) 13,
          (byte) 1
        }, this._dataLinkProtocol.IV));
        // The reply is capped at 64 bytes and must echo 13.1; since the struct is copied from
        // index 5, its marshalled size plus 5 must fit in the returned data or Array.Copy throws.
        int maxResult = 64;
        byte[] expectedAnswer = new byte[2]{ (byte) 13, (byte) 1 };
        byte[] data = this._dataLinkProtocol.DoExchange(request, true, "GetDataOfController - 13.1", maxResult, expectedAnswer).Data;
        byte[] structDevice = new byte[Marshal.SizeOf(typeof (ControllerHardwareConfig_v2_1))];
        Array.Copy(data, 5, structDevice, 0, Marshal.SizeOf(typeof (ControllerHardwareConfig_v2_1)));
        // FromBytes rebuilds the struct from the copied bytes, and SetInDatabase writes it through
        // the ref parameters and assigns a new ID list through its out parameter.
        ControllerHardwareConfig_v2_1.FromBytes(structDevice).SetInDatabase(ref controller, ref info, ref param, ref mech, out ID);
        return true;
      }
      // Hashes matched and no read was forced, so the ids come straight from the database record
      // in the order CPU1, CPU2, CPU3.
      ID.Add(Convert.ToUInt32(controller.IdCpu1));
      ID.Add(Convert.ToUInt32(controller.IdCpu2));
      ID.Add(Convert.ToUInt32(controller.IdCpu3));
      return false;
    }

    /// <summary>
    /// Reads the interface version of one device with command 13.3 when its local hash differs from
    /// the matching field of hash. Returns false only when the connection cannot be opened, and
    /// true otherwise, whether or not anything was read.
    /// </summary>
    public override bool GetFirmwareHardwareInterface(
      Device_ForBs_ver2 device,
      HashGetControllerInfo_2_0 hash,
      ref FendevikDbControllerInfo info,
      ref DbTRK_mechanical mech)
    {
      if (!this.OpenConnection())
        return false;
      ControllerInterfaceVersion_v2_1 interfaceVersionV21 = new ControllerInterfaceVersion_v2_1();
      interfaceVersionV21.GetInDatabase(device, info, mech);
      uint hashOfMyController = Crc32Algorithm.Compute(interfaceVersionV21.ToArray());
      // Indicator and InterfacePanel are both checked against HashInterfacePanelOrIndicator, and
      // KeyBoard against HashKeyboard; any other device value matches no branch, so nothing is
      // sent. For example, KeyBoard with equal keyboard hashes skips the read even if the panel
      // hash differs.
      if (device == Device_ForBs_ver2.Indicator && (int) hashOfMyController != (int) hash.HashInterfacePanelOrIndicator || device == Device_ForBs_ver2.KeyBoard && (int) hashOfMyController != (int) hash.HashKeyboard || device == Device_ForBs_ver2.InterfacePanel && (int) hashOfMyController != (int) hash.HashInterfacePanelOrIndicator)
      {
        FormMain._logger.Debug("GetFirmwareHardwareInterface hash!={0}, My hash={1}", new object[2]
        {
          hash,
          hashOfMyController
        });
        // The device value is the third command byte, so the controller answers for that one
        // device; the reply is capped at 16 bytes but only the 13.3 echo is checked, not the
        // device.
        Packet request = new CryptPacket(new CryptInfo((int) this._address, this._dataLinkProtocol.indexCommand, 0, new byte[3]
        {
          (byte) 13,
          (byte) 3,
          (byte) device
        }, this._dataLinkProtocol.IV));
        int maxResult = 16;
        byte[] expectedAnswer = new byte[2]{ (byte) 13, (byte) 3 };
        byte[] data = this._dataLinkProtocol.DoExchange(request, true, "GetFirmwareHardwareInterface - 13.3", maxResult, expectedAnswer).Data;
        byte[] structDevice = new byte[Marshal.SizeOf(typeof (ControllerInterfaceVersion_v2_1))];
        // The struct starts at index 5 of the reply, as in the other reads here, so the reply must
        // hold 5 plus its marshalled size.
        Array.Copy(data, 5, structDevice, 0, Marshal.SizeOf(typeof (ControllerInterfaceVersion_v2_1)));
        ControllerInterfaceVersion_v2_1.FromBytes(structDevice).SetInDatabase(device, ref info, ref mech);
      }
      return true;
    }

    /// <summary>
    /// Checks, without any exchange, whether the database settings already match the controller. It
    /// builds the same settings image as the other two settings methods and returns true only when
    /// the CRC-32 of its body equals hashConfiguration. The ref parameters are passed on by value
    /// and never reassigned here.
    /// </summary>
    public override bool GetSettingsController_noRun(
      ref DbController controller,
      ref FendevikDbModem modem,
      ref List<FendevikDbSmartTRK> smart,
      ref DbTRK_mechanical mech,
      ref List<DbLevelMeters> listLevelMeters,
      ref List<FendevikDbLevelMeterParams> listLevelMeterParams,
      ref FendevikDbControllerInfo info,
      ref FendevikDbPrinter printer,
      int price,
      uint hashConfiguration)
    {
      if (info.VersionStructConfigaration > 1L && info.VersionStructConfigaration < 0L)
        throw new DataLinkProtocol2Exception("Не верная версия конфигурации для чтения с контроллера. Пожалуйста обновите программу!", 100);
      // Each block is filled from database records and turned into bytes by ToArray; the block
      // order below is the order GetSettingsController parses from the controller's reply.
      ControllerSettingsGSM controllerSettingsGsm = new ControllerSettingsGSM();
      controllerSettingsGsm.SetFromDatabase(modem, info);
      byte[] structGSM = controllerSettingsGsm.ToArray();
      ControllerSettingsSvoyClub controllerSettingsSvoyClub = new ControllerSettingsSvoyClub();
      // Price feeds only the SvoyClub block, but any change to it changes the hash of the whole
      // image.
      controllerSettingsSvoyClub.SetFromDatabase(mech, price);
      byte[] structSvoyClub = controllerSettingsSvoyClub.ToArray();
      ControllerSettingsCriticalLevel settingsCriticalLevel = new ControllerSettingsCriticalLevel();
      settingsCriticalLevel.SetFromDatabase(controller);
      byte[] structCriticalLevel = settingsCriticalLevel.ToArray();
      // The four level meters are packed back to back in slots of Marshal.SizeOf bytes; both lists
      // need at least four entries or the indexer throws. With a 20-byte struct, for example, the
      // slots start at 0, 20, 40 and 60 of an 80-byte buffer.
      int structLevelMeterSize = Marshal.SizeOf(typeof (ControllerSettingsLevelMeter));
      byte[] structLevelMetersBuff = new byte[structLevelMeterSize * 4];
      for (int index = 0; index < 4; ++index)
      {
        ControllerSettingsLevelMeter settingsLevelMeter = new ControllerSettingsLevelMeter();
        settingsLevelMeter.SetFromDatabase(listLevelMeters[index], listLevelMeterParams[index]);
        Array.Copy(settingsLevelMeter.ToArray(), 0, structLevelMetersBuff, index * structLevelMeterSize, structLevelMeterSize);
      }
      ControllerSettingsSmartTRK_v3 controllerSettingsSmartTrkV3 = new ControllerSettingsSmartTRK_v3();
      // The smart block also draws on controller, info and only the first level-meter params
      // entry.
      controllerSettingsSmartTrkV3.SetFromDatabase(mech, smart, controller, listLevelMeterParams[0], info);
      byte[] structSmartTRK = controllerSettingsSmartTrkV3.ToArray();
      ControllerSettingsMechTRK_v2_1 controllerSettingsMechTrkV21 = new ControllerSettingsMechTRK_v2_1();
      controllerSettingsMechTrkV21.SetFromDatabase(mech);
      byte[] structMechTRK = controllerSettingsMechTrkV21.ToArray();
      ControllerSettingsPrinterCheck settingsPrinterCheck = new ControllerSettingsPrinterCheck();
      settingsPrinterCheck.SetFromDatabase(printer);
      byte[] structPrinterCheck = settingsPrinterCheck.ToArray();
      // Size is two header bytes plus every block length, and each block starts where the previous
      // one ends. With GSM, SvoyClub and critical-level blocks of 40, 8 and 4 bytes, GSM fills
      // 2..41, SvoyClub 42..49 and the critical level starts at 50.
      byte[] raw_structSettings = new byte[2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length + structMechTRK.Length + structPrinterCheck.Length];
      // The 14.2 header is dropped again before hashing, so it does not influence the result.
      raw_structSettings[0] = (byte) 14;
      raw_structSettings[1] = (byte) 2;
      Array.Copy(structGSM, 0, raw_structSettings, 2, structGSM.Length);
      Array.Copy(structSvoyClub, 0, raw_structSettings, 2 + structGSM.Length, structSvoyClub.Length);
      Array.Copy(structCriticalLevel, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length, structCriticalLevel.Length);
      Array.Copy(structLevelMetersBuff, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length, structLevelMetersBuff.Length);
      Array.Copy(structSmartTRK, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length, structSmartTRK.Length);
      Array.Copy(structMechTRK, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length, structMechTRK.Length);
      Array.Copy(structPrinterCheck, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length + structMechTRK.Length, structPrinterCheck.Length);
      // For ControllerType 1 the third byte of the smart block is cleared. The block is copied
      // again because the earlier Array.Copy already placed the unmodified bytes, and changing
      // structSmartTRK alone would not change raw_structSettings.
      if (info.ControllerType == 1L)
      {
        structSmartTRK[2] = (byte) 0;
        Array.Copy(structSmartTRK, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length, structSmartTRK.Length);
      }
      // The hash input is everything after the two header bytes, that is the seven blocks as one
      // run.
      byte[] raw_structSettingsNoCommand = new byte[raw_structSettings.Length - 2];
      Array.Copy(raw_structSettings, 2, raw_structSettingsNoCommand, 0, raw_structSettingsNoCommand.Length);
      return (int) Crc32Algorithm.Compute(raw_structSettingsNoCommand) == (int) hashConfiguration;
    }

    /// <summary>
    /// Builds the local settings image and hash exactly as GetSettingsController_noRun does; on a
    /// mismatch it reads command 14.1 and writes every block into the ref parameters. Returns true
    /// when the hashes already agree, and false both after a read and when the connection cannot be
    /// opened.
    /// </summary>
    public override bool GetSettingsController(
      ref DbController controller,
      ref FendevikDbModem modem,
      ref List<FendevikDbSmartTRK> smart,
      ref DbTRK_mechanical mech,
      ref List<DbLevelMeters> listLevelMeters,
      ref List<FendevikDbLevelMeterParams> listLevelMeterParams,
      ref FendevikDbControllerInfo info,
      ref FendevikDbPrinter printer,
      int price,
      uint hashConfiguration)
    {
      ControllerSettingsGSM controllerSettingsGsm = new ControllerSettingsGSM();
      controllerSettingsGsm.SetFromDatabase(modem, info);
      byte[] structGSM = controllerSettingsGsm.ToArray();
      ControllerSettingsSvoyClub controllerSettingsSvoyClub = new ControllerSettingsSvoyClub();
      controllerSettingsSvoyClub.SetFromDatabase(mech, price);
      byte[] structSvoyClub = controllerSettingsSvoyClub.ToArray();
      ControllerSettingsCriticalLevel settingsCriticalLevel = new ControllerSettingsCriticalLevel();
      settingsCriticalLevel.SetFromDatabase(controller);
      byte[] structCriticalLevel = settingsCriticalLevel.ToArray();
      int structLevelMeterSize = Marshal.SizeOf(typeof (ControllerSettingsLevelMeter));
      byte[] structLevelMetersBuff = new byte[structLevelMeterSize * 4];
      for (int index = 0; index < 4; ++index)
      {
        ControllerSettingsLevelMeter settingsLevelMeter = new ControllerSettingsLevelMeter();
        settingsLevelMeter.SetFromDatabase(listLevelMeters[index], listLevelMeterParams[index]);
        Array.Copy(settingsLevelMeter.ToArray(), 0, structLevelMetersBuff, index * structLevelMeterSize, structLevelMeterSize);
      }
      ControllerSettingsSmartTRK_v3 controllerSettingsSmartTrkV3 = new ControllerSettingsSmartTRK_v3();
      controllerSettingsSmartTrkV3.SetFromDatabase(mech, smart, controller, listLevelMeterParams[0], info);
      byte[] structSmartTRK = controllerSettingsSmartTrkV3.ToArray();
      ControllerSettingsMechTRK_v2_1 controllerSettingsMechTrkV21 = new ControllerSettingsMechTRK_v2_1();
      controllerSettingsMechTrkV21.SetFromDatabase(mech);
      byte[] structMechTRK = controllerSettingsMechTrkV21.ToArray();
      ControllerSettingsPrinterCheck settingsPrinterCheck = new ControllerSettingsPrinterCheck();
      settingsPrinterCheck.SetFromDatabase(printer);
      byte[] structPrinterCheck = settingsPrinterCheck.ToArray();
      byte[] raw_structSettings = new byte[2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length + structMechTRK.Length + structPrinterCheck.Length];
      raw_structSettings[0] = (byte) 14;
      // The header here is 14.1, but it is stripped before hashing, so the hash equals the one the
      // check and write methods get for the same data.
      raw_structSettings[1] = (byte) 1;
      Array.Copy(structGSM, 0, raw_structSettings, 2, structGSM.Length);
      Array.Copy(structSvoyClub, 0, raw_structSettings, 2 + structGSM.Length, structSvoyClub.Length);
      Array.Copy(structCriticalLevel, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length, structCriticalLevel.Length);
      Array.Copy(structLevelMetersBuff, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length, structLevelMetersBuff.Length);
      Array.Copy(structSmartTRK, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length, structSmartTRK.Length);
      Array.Copy(structMechTRK, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length, structMechTRK.Length);
      Array.Copy(structPrinterCheck, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length + structMechTRK.Length, structPrinterCheck.Length);
      if (info.ControllerType == 1L)
      {
        structSmartTRK[2] = (byte) 0;
        Array.Copy(structSmartTRK, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length, structSmartTRK.Length);
      }
      byte[] raw_structSettingsNoCommand = new byte[raw_structSettings.Length - 2];
      Array.Copy(raw_structSettings, 2, raw_structSettingsNoCommand, 0, raw_structSettingsNoCommand.Length);
      uint raw_structSettingsNoCommandHash = Crc32Algorithm.Compute(raw_structSettingsNoCommand);
      if ((int) raw_structSettingsNoCommandHash != (int) hashConfiguration)
      {
        FormMain._logger.Debug("GetSettingsController hash!={0}, My hash={1}", new object[2]
        {
          hashConfiguration,
          raw_structSettingsNoCommandHash
        });
        // Unlike the hardware reads, the connection is only opened once a mismatch is known.
        if (!this.OpenConnection())
          return false;
        Packet request = new CryptPacket(new CryptInfo((int) this._address, this._dataLinkProtocol.indexCommand, 0, new byte[2]
        {
          (byte) 14,
          (byte) 1
        }, this._dataLinkProtocol.IV));
        // The answer is capped at 416 bytes and must echo 14.1; 5 plus the sum of all block sizes
        // must fit in the returned data, or an Array.Copy below throws.
        int maxAnswerLength = 416;
        byte[] expectedAnswer = new byte[2]{ (byte) 14, (byte) 1 };
        Packet packet = this._dataLinkProtocol.DoExchange(request, true, "GetSettingsController - 14.1", maxAnswerLength, expectedAnswer);
        // The whole answer and then each block are logged at debug level through GetData before
        // being stored.
        FormMain._logger.Debug("GetSettingsController - 14.1 Answer: " + this.GetData(packet));
        int sizeGSM = Marshal.SizeOf(typeof (ControllerSettingsGSM));
        byte[] raw_GSM = new byte[sizeGSM];
        // Blocks are taken from the reply in the order they are built above, starting at index 5;
        // each offset is the previous offset plus the previous block's marshalled size.
        int offsetGSM = 5;
        Array.Copy(packet.Data, offsetGSM, raw_GSM, 0, sizeGSM);
        FormMain._logger.Debug("GSM" + this.GetData(raw_GSM));
        int offsetSvoyClub = offsetGSM + sizeGSM;
        ControllerSettingsGSM settingsGSM = ControllerSettingsGSM.FromBytes(raw_GSM);
        int sizeSvoyClub = Marshal.SizeOf(typeof (ControllerSettingsSvoyClub));
        byte[] raw_SvoyClub = new byte[sizeSvoyClub];
        Array.Copy(packet.Data, offsetSvoyClub, raw_SvoyClub, 0, sizeSvoyClub);
        FormMain._logger.Debug("SVOYCLUB" + this.GetData(raw_SvoyClub));
        int offsetCriticalLevel = offsetSvoyClub + sizeSvoyClub;
        ControllerSettingsSvoyClub settingsSvoyClub = ControllerSettingsSvoyClub.FromBytes(raw_SvoyClub);
        int sizeCriticalLevel = Marshal.SizeOf(typeof (ControllerSettingsCriticalLevel));
        byte[] raw_CriticalLevel = new byte[sizeCriticalLevel];
        Array.Copy(packet.Data, offsetCriticalLevel, raw_CriticalLevel, 0, sizeCriticalLevel);
        FormMain._logger.Debug("LEVELCRITIC" + this.GetData(raw_CriticalLevel));
        int offset = offsetCriticalLevel + sizeCriticalLevel;
        settingsCriticalLevel = ControllerSettingsCriticalLevel.FromBytes(raw_CriticalLevel);
        structLevelMeterSize = Marshal.SizeOf(typeof (ControllerSettingsLevelMeter));
        ControllerSettingsLevelMeter[] settingsLevelMeterArray = new ControllerSettingsLevelMeter[4];
        byte[] levelMeters_array = new byte[4 * structLevelMeterSize];
        // Offset advances by one level-meter size per pass, so after the loop it points at the
        // smart block.
        for (int index = 0; index < 4; ++index)
        {
          byte[] raw_LevelMeter = new byte[structLevelMeterSize];
          Array.Copy(packet.Data, offset, raw_LevelMeter, 0, structLevelMeterSize);
          Array.Copy(raw_LevelMeter, 0, levelMeters_array, index * structLevelMeterSize, structLevelMeterSize);
          FormMain._logger.Debug("ARRAY LEVEL" + this.GetData(raw_LevelMeter));
          offset += structLevelMeterSize;
          settingsLevelMeterArray[index] = ControllerSettingsLevelMeter.FromBytes(raw_LevelMeter);
        }
        // The smart, mechanical and printer blocks follow in that order, each sized by
        // Marshal.SizeOf of its own struct type.
        int sizeSmartTRK = Marshal.SizeOf(typeof (ControllerSettingsSmartTRK_v3));
        byte[] raw_SmartReader = new byte[sizeSmartTRK];
        Array.Copy(packet.Data, offset, raw_SmartReader, 0, sizeSmartTRK);
        FormMain._logger.Debug("smart" + this.GetData(raw_SmartReader));
        int offsetMech = offset + sizeSmartTRK;
        ControllerSettingsSmartTRK_v3 settingsSmartTRK = ControllerSettingsSmartTRK_v3.FromBytes(raw_SmartReader);
        int sizeMechTRK = Marshal.SizeOf(typeof (ControllerSettingsMechTRK_v2_1));
        byte[] raw_MechReader = new byte[sizeMechTRK];
        Array.Copy(packet.Data, offsetMech, raw_MechReader, 0, sizeMechTRK);
        int offsetPrinter = offsetMech + sizeMechTRK;
        FormMain._logger.Debug("mech" + this.GetData(raw_MechReader));
        ControllerSettingsMechTRK_v2_1 settingsMech = ControllerSettingsMechTRK_v2_1.FromBytes(raw_MechReader);
        FormMain._logger.Debug("ID_FUEL=" + settingsMech.TypeFuel.ToString());
        // This value is read from mech before settingsSvoyClub or settingsMech write into it, so
        // it shows the database value, not the controller's.
        FormMain._logger.Debug("ID_FUEL svoyclub=" + mech.SvoyClubFuelType.ToString());
        // Parsing and storing are interleaved: GSM and SvoyClub are stored here, the printer block
        // after it is parsed, and the remaining blocks after that.
        settingsGSM.SetInDatabase(ref modem, ref info);
        settingsSvoyClub.SetInDatabase(ref mech);
        int sizePrinterCheck = Marshal.SizeOf(typeof (ControllerSettingsPrinterCheck));
        byte[] raw_Printer = new byte[sizePrinterCheck];
        Array.Copy(packet.Data, offsetPrinter, raw_Printer, 0, sizePrinterCheck);
        FormMain._logger.Debug("smart" + this.GetData(raw_SmartReader));
        int offsetEnd = offsetPrinter + sizePrinterCheck;
        settingsPrinterCheck = ControllerSettingsPrinterCheck.FromBytes(raw_Printer);
        settingsPrinterCheck.SetInDatabase(ref printer);
        for (int index = 0; index < 4; ++index)
        {
          // List indexers cannot be passed by ref, so each entry is copied to a local, updated and
          // stored back; without the write-back a value-type entry would keep its old contents.
          DbLevelMeters levelMeter = listLevelMeters[index];
          FendevikDbLevelMeterParams levelMeterParam = listLevelMeterParams[index];
          settingsLevelMeterArray[index].SetInDatabase(ref levelMeter, ref levelMeterParam);
          listLevelMeters[index] = levelMeter;
          listLevelMeterParams[index] = levelMeterParam;
        }
        settingsCriticalLevel.SetInDatabase(ref controller);
        // The first params entry is updated by the smart block after the level-meter loop has
        // already written it, so the smart values win for any field both set.
        FendevikDbLevelMeterParams firstLevelMeterParams = listLevelMeterParams[0];
        settingsSmartTRK.SetInDatabase(ref mech, ref smart, ref controller, ref firstLevelMeterParams, ref info);
        listLevelMeterParams[0] = firstLevelMeterParams;
        // The mechanical block is applied last, after SvoyClub and smart have written mech, so a
        // mech field set by more than one of them ends with the mechanical block's value.
        settingsMech.SetInDatabase(ref mech);
        // False tells the caller the settings were just taken from the controller rather than
        // already matching.
        return false;
      }
      return true;
    }

    /// <summary>
    /// Writes the database settings to the controller with command 14.2 when the CRC-32 of the
    /// built image differs from hashConfiguration. Returns true both when nothing needed sending
    /// and after a send, and false only if the connection cannot be opened.
    /// </summary>
    public override bool SetSettingsController(
      DbController controller,
      FendevikDbModem modem,
      List<FendevikDbSmartTRK> smart,
      DbTRK_mechanical mech,
      List<DbLevelMeters> listLevelMeters,
      List<FendevikDbLevelMeterParams> listLevelMeterParams,
      FendevikDbControllerInfo info,
      FendevikDbPrinter printer,
      int Price,
      out bool isRestart,
      uint hashConfiguration)
    {
      if (info.VersionStructConfigaration > 1L && info.VersionStructConfigaration < 0L)
        throw new DataLinkProtocol2Exception("Не верная конфигурация для записи в контроллер. Пожалуйста обновите программу!", 100);
      // IsRestart is assigned first so it is defined on every return path, including the case
      // where nothing is sent.
      isRestart = false;
      ControllerSettingsGSM controllerSettingsGsm = new ControllerSettingsGSM();
      controllerSettingsGsm.SetFromDatabase(modem, info);
      byte[] structGSM = controllerSettingsGsm.ToArray();
      ControllerSettingsSvoyClub controllerSettingsSvoyClub = new ControllerSettingsSvoyClub();
      controllerSettingsSvoyClub.SetFromDatabase(mech, Price);
      byte[] structSvoyClub = controllerSettingsSvoyClub.ToArray();
      ControllerSettingsCriticalLevel settingsCriticalLevel = new ControllerSettingsCriticalLevel();
      settingsCriticalLevel.SetFromDatabase(controller);
      byte[] structCriticalLevel = settingsCriticalLevel.ToArray();
      int structLevelMeterSize = Marshal.SizeOf(typeof (ControllerSettingsLevelMeter));
      byte[] structLevelMetersBuff = new byte[structLevelMeterSize * 4];
      for (int index = 0; index < 4; ++index)
      {
        ControllerSettingsLevelMeter settingsLevelMeter = new ControllerSettingsLevelMeter();
        settingsLevelMeter.SetFromDatabase(listLevelMeters[index], listLevelMeterParams[index]);
        Array.Copy(settingsLevelMeter.ToArray(), 0, structLevelMetersBuff, index * structLevelMeterSize, structLevelMeterSize);
      }
      ControllerSettingsSmartTRK_v3 controllerSettingsSmartTrkV3 = new ControllerSettingsSmartTRK_v3();
      controllerSettingsSmartTrkV3.SetFromDatabase(mech, smart, controller, listLevelMeterParams[0], info);
      byte[] structSmartTRK = controllerSettingsSmartTrkV3.ToArray();
      ControllerSettingsMechTRK_v2_1 controllerSettingsMechTrkV21 = new ControllerSettingsMechTRK_v2_1();
      controllerSettingsMechTrkV21.SetFromDatabase(mech);
      byte[] structMechTRK = controllerSettingsMechTrkV21.ToArray();
      ControllerSettingsPrinterCheck settingsPrinterCheck = new ControllerSettingsPrinterCheck();
      settingsPrinterCheck.SetFromDatabase(printer);
      byte[] structPrinterCheck = settingsPrinterCheck.ToArray();
      // The image carries the 14.2 header, the same as in GetSettingsController_noRun, so both
      // compute the same hash for the same data.
      byte[] raw_structSettings = new byte[2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length + structMechTRK.Length + structPrinterCheck.Length];
      raw_structSettings[0] = (byte) 14;
      raw_structSettings[1] = (byte) 2;
      Array.Copy(structGSM, 0, raw_structSettings, 2, structGSM.Length);
      Array.Copy(structSvoyClub, 0, raw_structSettings, 2 + structGSM.Length, structSvoyClub.Length);
      Array.Copy(structCriticalLevel, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length, structCriticalLevel.Length);
      Array.Copy(structLevelMetersBuff, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length, structLevelMetersBuff.Length);
      Array.Copy(structSmartTRK, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length, structSmartTRK.Length);
      Array.Copy(structMechTRK, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length, structMechTRK.Length);
      Array.Copy(structPrinterCheck, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length + structMechTRK.Length, structPrinterCheck.Length);
      if (info.ControllerType == 1L)
      {
        // structSmartTRK is changed here, before raw_structSettingsSend is built below, so the packet sent for
        // ControllerType 1 also carries the zeroed third byte, just as the hash did.
        structSmartTRK[2] = (byte) 0;
        Array.Copy(structSmartTRK, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length, structSmartTRK.Length);
      }
      byte[] raw_structSettingsNoCommand = new byte[raw_structSettings.Length - 2];
      Array.Copy(raw_structSettings, 2, raw_structSettingsNoCommand, 0, raw_structSettingsNoCommand.Length);
      uint raw_structSettingsNoCommandHash = Crc32Algorithm.Compute(raw_structSettingsNoCommand);
      if ((int) raw_structSettingsNoCommandHash != (int) hashConfiguration)
      {
        // The send buffer is rebuilt from the same block arrays in the same order, with
        // structSmartTRK already cleared for ControllerType 1, so its bytes equal
        // raw_structSettings, header included.
        byte[] raw_structSettingsSend = new byte[2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length + structMechTRK.Length + structPrinterCheck.Length];
        raw_structSettingsSend[0] = (byte) 14;
        raw_structSettingsSend[1] = (byte) 2;
        Array.Copy(structGSM, 0, raw_structSettingsSend, 2, structGSM.Length);
        Array.Copy(structSvoyClub, 0, raw_structSettingsSend, 2 + structGSM.Length, structSvoyClub.Length);
        Array.Copy(structCriticalLevel, 0, raw_structSettingsSend, 2 + structGSM.Length + structSvoyClub.Length, structCriticalLevel.Length);
        Array.Copy(structLevelMetersBuff, 0, raw_structSettingsSend, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length, structLevelMetersBuff.Length);
        Array.Copy(structSmartTRK, 0, raw_structSettingsSend, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length, structSmartTRK.Length);
        Array.Copy(structMechTRK, 0, raw_structSettingsSend, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length, structMechTRK.Length);
        Array.Copy(structPrinterCheck, 0, raw_structSettingsSend, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length + structMechTRK.Length, structPrinterCheck.Length);
        FormMain._logger.Debug("SetSettingsController hash!={0}, My hash={1}", new object[2]
        {
          hashConfiguration,
          raw_structSettingsNoCommandHash
        });
        if (!this.OpenConnection())
          return false;
        // The whole image, header included, is the encrypted command payload.
        Packet request = new CryptPacket(new CryptInfo((int) this._address, this._dataLinkProtocol.indexCommand, 0, raw_structSettingsSend, this._dataLinkProtocol.IV));
        // The reply is capped at 16 bytes and must echo 14.2.
        int maxAnswerLength = 16;
        byte[] expectedAnswer = new byte[2]{ (byte) 14, (byte) 2 };
        byte[] data = this._dataLinkProtocol.DoExchange(request, true, "SetSettingsController - 14.2", maxAnswerLength, expectedAnswer).Data;
        // A byte of 1 at index 5 of the reply sets isRestart, and any other value leaves it false;
        // the reply must hold at least six bytes or the index throws.
        isRestart = (int) data[5] == 1;
      }
      return true;
    }
  }
}
