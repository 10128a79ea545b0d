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
      // The address is kept as one byte, so controller addresses above 255 are cut down to their
      // low byte.
      this._address = (byte) controller.Address;
    }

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
      if (!this.OpenConnection())
        return false;
      ControllerHardwareConfig_v2_1 controllerHardwareConfig21 = new ControllerHardwareConfig_v2_1();
      controllerHardwareConfig21.GetInDatabase(controller, info, param, mech);
      uint num1 = Crc32Algorithm.Compute(controllerHardwareConfig21.ToArray());
      // The hardware block is read when its checksum differs or when ReadYesSettings forces it.
      // True is returned only after a read. False means either no connection or that the stored
      // CPU IDs were reported instead.
      if ((int) num1 != (int) hash || ReadYesSettings)
      {
        FormMain._logger.Debug("GetDataOfController hash!={0}, My hash={1}", new object[2]
        {
          (object) hash,
          (object) num1
        });
        Packet destination = (Packet) new CryptPacket(new CryptInfo((int) this._address, this._dataLinkProtocol.indexCommand, 0, new byte[2]
        {
          (byte) 13,
          (byte) 1
        }, this._dataLinkProtocol.IV));
        int maxResult = 64;
        byte[] expectedAnswer = new byte[2]{ (byte) 13, (byte) 1 };
        byte[] data = this._dataLinkProtocol.DoExchange(destination, true, "GetDataOfController - 13.1", maxResult, expectedAnswer).Data;
        byte[] source = new byte[Marshal.SizeOf(typeof (ControllerHardwareConfig_v2_1))];
        // The struct is taken from offset 5 of the answer. Its size comes from the marshalled
        // layout, so the answer must hold at least 5 plus that many bytes.
        Array.Copy((Array) data, 5, (Array) source, 0, Marshal.SizeOf(typeof (ControllerHardwareConfig_v2_1)));
        ControllerHardwareConfig_v2_1.FromBytes(source).SetInDatabase(ref controller, ref info, ref param, ref mech, out ID);
        return true;
      }
      // When the hash matches, the CPU IDs come from the stored controller record in slots 1 to 3,
      // so callers always get three entries on this path.
      ID.Add(Convert.ToUInt32(controller.IdCpu1));
      ID.Add(Convert.ToUInt32(controller.IdCpu2));
      ID.Add(Convert.ToUInt32(controller.IdCpu3));
      return false;
    }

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
      uint num = Crc32Algorithm.Compute(interfaceVersionV21.ToArray());
      // A version block is fetched only for the device and hash pairing that the condition
      // accepts. In every case the method reports true once the connection is open.
      if (device == Device_ForBs_ver2.Indicator && (int) num != (int) hash.HashInterfacePanelOrIndicator || device == Device_ForBs_ver2.KeyBoard && (int) num != (int) hash.HashKeyboard || device == Device_ForBs_ver2.InterfacePanel && (int) num != (int) hash.HashInterfacePanelOrIndicator)
      {
        FormMain._logger.Debug("GetFirmwareHardwareInterface hash!={0}, My hash={1}", new object[2]
        {
          (object) hash,
          (object) num
        });
        Packet destination = (Packet) new CryptPacket(new CryptInfo((int) this._address, this._dataLinkProtocol.indexCommand, 0, new byte[3]
        {
          (byte) 13,
          (byte) 3,
          (byte) device
        }, this._dataLinkProtocol.IV));
        int maxResult = 16;
        byte[] expectedAnswer = new byte[2]{ (byte) 13, (byte) 3 };
        byte[] data = this._dataLinkProtocol.DoExchange(destination, true, "GetFirmwareHardwareInterface - 13.3", maxResult, expectedAnswer).Data;
        byte[] source = new byte[Marshal.SizeOf(typeof (ControllerInterfaceVersion_v2_1))];
        // As in the hardware read, the payload starts at offset 5 and is cut to the marshalled
        // size of the version struct.
        Array.Copy((Array) data, 5, (Array) source, 0, Marshal.SizeOf(typeof (ControllerInterfaceVersion_v2_1)));
        ControllerInterfaceVersion_v2_1.FromBytes(source).SetInDatabase(device, ref info, ref mech);
      }
      return true;
    }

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
      ControllerSettingsGSM controllerSettingsGsm = new ControllerSettingsGSM();
      controllerSettingsGsm.SetFromDatabase(modem, info);
      byte[] bytes1 = controllerSettingsGsm.ToArray();
      ControllerSettingsSvoyClub controllerSettingsSvoyClub = new ControllerSettingsSvoyClub();
      controllerSettingsSvoyClub.SetFromDatabase(mech, price);
      byte[] bytes2 = controllerSettingsSvoyClub.ToArray();
      ControllerSettingsCriticalLevel settingsCriticalLevel = new ControllerSettingsCriticalLevel();
      settingsCriticalLevel.SetFromDatabase(controller);
      byte[] bytes3 = settingsCriticalLevel.ToArray();
      // There are always exactly four level-meter slots, each of the marshalled struct size.
      // listLevelMeters and listLevelMeterParams must both hold at least four items, or indexing
      // throws.
      int length = Marshal.SizeOf(typeof (ControllerSettingsLevelMeter));
      byte[] destinationArray1 = new byte[length * 4];
      for (int index = 0; index < 4; ++index)
      {
        ControllerSettingsLevelMeter settingsLevelMeter = new ControllerSettingsLevelMeter();
        settingsLevelMeter.SetFromDatabase(listLevelMeters[index], listLevelMeterParams[index]);
        Array.Copy((Array) settingsLevelMeter.ToArray(), 0, (Array) destinationArray1, index * length, length);
      }
      ControllerSettingsSmartTRK_v3 controllerSettingsSmartTrkV3 = new ControllerSettingsSmartTRK_v3();
      // The dispenser block also takes the first level meter's parameters, so slot 0 feeds two
      // blocks.
      controllerSettingsSmartTrkV3.SetFromDatabase(mech, smart, controller, listLevelMeterParams[0], info);
      byte[] bytes5 = controllerSettingsSmartTrkV3.ToArray();
      ControllerSettingsMechTRK_v2_1 controllerSettingsMechTrkV21 = new ControllerSettingsMechTRK_v2_1();
      controllerSettingsMechTrkV21.SetFromDatabase(mech);
      byte[] bytes6 = controllerSettingsMechTrkV21.ToArray();
      ControllerSettingsPrinterCheck settingsPrinterCheck = new ControllerSettingsPrinterCheck();
      settingsPrinterCheck.SetFromDatabase(printer);
      byte[] bytes7 = settingsPrinterCheck.ToArray();
      // The frame is two command bytes followed by the seven settings blocks packed back to back.
      // Each offset is the sum of the lengths before it.
      byte[] destinationArray2 = new byte[2 + bytes1.Length + bytes2.Length + bytes3.Length + destinationArray1.Length + bytes5.Length + bytes6.Length + bytes7.Length];
      destinationArray2[0] = (byte) 14;
      destinationArray2[1] = (byte) 2;
      Array.Copy((Array) bytes1, 0, (Array) destinationArray2, 2, bytes1.Length);
      Array.Copy((Array) bytes2, 0, (Array) destinationArray2, 2 + bytes1.Length, bytes2.Length);
      Array.Copy((Array) bytes3, 0, (Array) destinationArray2, 2 + bytes1.Length + bytes2.Length, bytes3.Length);
      Array.Copy((Array) destinationArray1, 0, (Array) destinationArray2, 2 + bytes1.Length + bytes2.Length + bytes3.Length, destinationArray1.Length);
      Array.Copy((Array) bytes5, 0, (Array) destinationArray2, 2 + bytes1.Length + bytes2.Length + bytes3.Length + destinationArray1.Length, bytes5.Length);
      Array.Copy((Array) bytes6, 0, (Array) destinationArray2, 2 + bytes1.Length + bytes2.Length + bytes3.Length + destinationArray1.Length + bytes5.Length, bytes6.Length);
      Array.Copy((Array) bytes7, 0, (Array) destinationArray2, 2 + bytes1.Length + bytes2.Length + bytes3.Length + destinationArray1.Length + bytes5.Length + bytes6.Length, bytes7.Length);
      if (info.ControllerType == 1L)
      {
        // For ControllerType 1 the third byte of the dispenser block is forced to zero, and the
        // block is copied again over its slot. The checksum therefore covers the zeroed byte,
        // which it has to do to match the controller's hash for that type.
        bytes5[2] = (byte) 0;
        Array.Copy((Array) bytes5, 0, (Array) destinationArray2, 2 + bytes1.Length + bytes2.Length + bytes3.Length + destinationArray1.Length, bytes5.Length);
      }
      // The checksum skips the two command bytes, so 14.1 and 14.2 frames with the same settings
      // give the same hash. For example, a 300-byte frame is hashed over its last 298 bytes.
      byte[] destinationArray3 = new byte[destinationArray2.Length - 2];
      Array.Copy((Array) destinationArray2, 2, (Array) destinationArray3, 0, destinationArray3.Length);
      return (int) Crc32Algorithm.Compute(destinationArray3) == (int) hashConfiguration;
    }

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
      byte[] bytes1 = controllerSettingsGsm.ToArray();
      ControllerSettingsSvoyClub controllerSettingsSvoyClub = new ControllerSettingsSvoyClub();
      controllerSettingsSvoyClub.SetFromDatabase(mech, price);
      byte[] bytes2 = controllerSettingsSvoyClub.ToArray();
      ControllerSettingsCriticalLevel settingsCriticalLevel = new ControllerSettingsCriticalLevel();
      settingsCriticalLevel.SetFromDatabase(controller);
      byte[] bytes3 = settingsCriticalLevel.ToArray();
      // This is the same four-slot level-meter layout as in the write path. Both lists need at
      // least four entries.
      int length = Marshal.SizeOf(typeof (ControllerSettingsLevelMeter));
      byte[] destinationArray1 = new byte[length * 4];
      for (int index = 0; index < 4; ++index)
      {
        ControllerSettingsLevelMeter settingsLevelMeter = new ControllerSettingsLevelMeter();
        settingsLevelMeter.SetFromDatabase(listLevelMeters[index], listLevelMeterParams[index]);
        Array.Copy((Array) settingsLevelMeter.ToArray(), 0, (Array) destinationArray1, index * length, length);
      }
      ControllerSettingsSmartTRK_v3 controllerSettingsSmartTrkV3 = new ControllerSettingsSmartTRK_v3();
      controllerSettingsSmartTrkV3.SetFromDatabase(mech, smart, controller, listLevelMeterParams[0], info);
      byte[] bytes5 = controllerSettingsSmartTrkV3.ToArray();
      ControllerSettingsMechTRK_v2_1 controllerSettingsMechTrkV21 = new ControllerSettingsMechTRK_v2_1();
      controllerSettingsMechTrkV21.SetFromDatabase(mech);
      byte[] bytes6 = controllerSettingsMechTrkV21.ToArray();
      ControllerSettingsPrinterCheck settingsPrinterCheck = new ControllerSettingsPrinterCheck();
      settingsPrinterCheck.SetFromDatabase(printer);
      byte[] bytes7 = settingsPrinterCheck.ToArray();
      byte[] destinationArray2 = new byte[2 + bytes1.Length + bytes2.Length + bytes3.Length + destinationArray1.Length + bytes5.Length + bytes6.Length + bytes7.Length];
      destinationArray2[0] = (byte) 14;
      destinationArray2[1] = (byte) 1;
      Array.Copy((Array) bytes1, 0, (Array) destinationArray2, 2, bytes1.Length);
      Array.Copy((Array) bytes2, 0, (Array) destinationArray2, 2 + bytes1.Length, bytes2.Length);
      Array.Copy((Array) bytes3, 0, (Array) destinationArray2, 2 + bytes1.Length + bytes2.Length, bytes3.Length);
      Array.Copy((Array) destinationArray1, 0, (Array) destinationArray2, 2 + bytes1.Length + bytes2.Length + bytes3.Length, destinationArray1.Length);
      Array.Copy((Array) bytes5, 0, (Array) destinationArray2, 2 + bytes1.Length + bytes2.Length + bytes3.Length + destinationArray1.Length, bytes5.Length);
      Array.Copy((Array) bytes6, 0, (Array) destinationArray2, 2 + bytes1.Length + bytes2.Length + bytes3.Length + destinationArray1.Length + bytes5.Length, bytes6.Length);
      Array.Copy((Array) bytes7, 0, (Array) destinationArray2, 2 + bytes1.Length + bytes2.Length + bytes3.Length + destinationArray1.Length + bytes5.Length + bytes6.Length, bytes7.Length);
      if (info.ControllerType == 1L)
      {
        // This zeroing must stay in step with GetSettingsController_noRun and
        // SetSettingsController, or the three checksums will disagree for ControllerType 1.
        bytes5[2] = (byte) 0;
        Array.Copy((Array) bytes5, 0, (Array) destinationArray2, 2 + bytes1.Length + bytes2.Length + bytes3.Length + destinationArray1.Length, bytes5.Length);
      }
      // The two-byte command prefix is left out of the hash, so this value can be compared with
      // the one computed in GetSettingsController_noRun and SetSettingsController.
      byte[] destinationArray3 = new byte[destinationArray2.Length - 2];
      Array.Copy((Array) destinationArray2, 2, (Array) destinationArray3, 0, destinationArray3.Length);
      uint num = Crc32Algorithm.Compute(destinationArray3);
      // This method returns true when the local settings already match the controller's hash, and
      // it then opens no connection. It returns false both after a successful read and when the
      // connection fails.
      if ((int) num != (int) hashConfiguration)
      {
        FormMain._logger.Debug("GetSettingsController hash!={0}, My hash={1}", new object[2]
        {
          (object) hashConfiguration,
          (object) num
        });
        if (!this.OpenConnection())
          return false;
        Packet destination = (Packet) new CryptPacket(new CryptInfo((int) this._address, this._dataLinkProtocol.indexCommand, 0, new byte[2]
        {
          (byte) 14,
          (byte) 1
        }, this._dataLinkProtocol.IV));
        // The controller's answer may be up to 416 bytes, which must hold the offset 5 header plus
        // all seven settings blocks.
        int maxAnswerLength = 416;
        byte[] expectedAnswer = new byte[2]{ (byte) 14, (byte) 1 };
        Packet packet = this._dataLinkProtocol.DoExchange(destination, true, "GetSettingsController - 14.1", maxAnswerLength, expectedAnswer);
        FormMain._logger.Debug("GetSettingsController - 14.1 Answer: " + this.GetData(packet));
        int sizeOf1 = Marshal.SizeOf(typeof (ControllerSettingsGSM));
        byte[] source1 = new byte[sizeOf1];
        // The settings start at offset 5 of the answer data. The blocks follow one another in the
        // same order used when the frame is built: GSM, loyalty club, critical level, four level
        // meters, dispenser, mechanics and printer. Changing the order or the size of any struct
        // shifts every block after it.
        int sourceIndex = 5;
        Array.Copy((Array) packet.Data, sourceIndex, (Array) source1, 0, sizeOf1);
        FormMain._logger.Debug("GSM" + this.GetData(source1));
        int num1 = sourceIndex + sizeOf1;
        ControllerSettingsGSM fromBytes1 = ControllerSettingsGSM.FromBytes(source1);
        int sizeOf2 = Marshal.SizeOf(typeof (ControllerSettingsSvoyClub));
        byte[] source2 = new byte[sizeOf2];
        Array.Copy((Array) packet.Data, num1, (Array) source2, 0, sizeOf2);
        FormMain._logger.Debug("SVOYCLUB" + this.GetData(source2));
        int num2 = num1 + sizeOf2;
        ControllerSettingsSvoyClub fromBytes2 = ControllerSettingsSvoyClub.FromBytes(source2);
        int sizeOf3 = Marshal.SizeOf(typeof (ControllerSettingsCriticalLevel));
        byte[] source3 = new byte[sizeOf3];
        Array.Copy((Array) packet.Data, num2, (Array) source3, 0, sizeOf3);
        FormMain._logger.Debug("LEVELCRITIC" + this.GetData(source3));
        int num3 = num2 + sizeOf3;
        settingsCriticalLevel = ControllerSettingsCriticalLevel.FromBytes(source3);
        length = Marshal.SizeOf(typeof (ControllerSettingsLevelMeter));
        ControllerSettingsLevelMeter[] settingsLevelMeterArray = new ControllerSettingsLevelMeter[4];
        byte[] destinationArray4 = new byte[4 * length];
        for (int index = 0; index < 4; ++index)
        {
          byte[] source4 = new byte[length];
          Array.Copy((Array) packet.Data, num3, (Array) source4, 0, length);
          Array.Copy((Array) source4, 0, (Array) destinationArray4, index * length, length);
          FormMain._logger.Debug("ARRAY LEVEL" + this.GetData(source4));
          num3 += length;
          settingsLevelMeterArray[index] = ControllerSettingsLevelMeter.FromBytes(source4);
        }
        int sizeOf4 = Marshal.SizeOf(typeof (ControllerSettingsSmartTRK_v3));
        byte[] source5 = new byte[sizeOf4];
        Array.Copy((Array) packet.Data, num3, (Array) source5, 0, sizeOf4);
        FormMain._logger.Debug("smart" + this.GetData(source5));
        int num4 = num3 + sizeOf4;
        ControllerSettingsSmartTRK_v3 fromBytes3 = ControllerSettingsSmartTRK_v3.FromBytes(source5);
        int sizeOf5 = Marshal.SizeOf(typeof (ControllerSettingsMechTRK_v2_1));
        byte[] source6 = new byte[sizeOf5];
        Array.Copy((Array) packet.Data, num4, (Array) source6, 0, sizeOf5);
        int num5 = num4 + sizeOf5;
        FormMain._logger.Debug("mech" + this.GetData(source6));
        ControllerSettingsMechTRK_v2_1 fromBytes4 = ControllerSettingsMechTRK_v2_1.FromBytes(source6);
        FormMain._logger.Debug("ID_FUEL=" + fromBytes4.TypeFuel.ToString());
        FormMain._logger.Debug("ID_FUEL svoyclub=" + mech.SvoyClubFuelType.ToString());
        // The GSM and loyalty club blocks are stored before the printer block is read. If the
        // printer parse throws, the modem and mech changes are already made.
        fromBytes1.SetInDatabase(ref modem, ref info);
        fromBytes2.SetInDatabase(ref mech);
        int sizeOf6 = Marshal.SizeOf(typeof (ControllerSettingsPrinterCheck));
        byte[] source7 = new byte[sizeOf6];
        Array.Copy((Array) packet.Data, num5, (Array) source7, 0, sizeOf6);
        FormMain._logger.Debug("smart" + this.GetData(source5));
        int num6 = num5 + sizeOf6;
        settingsPrinterCheck = ControllerSettingsPrinterCheck.FromBytes(source7);
        settingsPrinterCheck.SetInDatabase(ref printer);
        // Each list element is copied out, updated through ref and written back, because list
        // indexers can't be passed by ref.
        for (int index = 0; index < 4; ++index)
        {
          DbLevelMeters levelMeter = listLevelMeters[index];
          FendevikDbLevelMeterParams levelMeterParam = listLevelMeterParams[index];
          settingsLevelMeterArray[index].SetInDatabase(ref levelMeter, ref levelMeterParam);
          listLevelMeters[index] = levelMeter;
          listLevelMeterParams[index] = levelMeterParam;
        }
        settingsCriticalLevel.SetInDatabase(ref controller);
        // The dispenser block writes into the first level meter's parameters. That is why slot 0
        // is copied out and stored back again.
        FendevikDbLevelMeterParams levelMeterParam1 = listLevelMeterParams[0];
        fromBytes3.SetInDatabase(ref mech, ref smart, ref controller, ref levelMeterParam1, ref info);
        listLevelMeterParams[0] = levelMeterParam1;
        // The mechanics block is applied last, after the dispenser block, so it decides the values
        // wherever both blocks write the same mech fields.
        fromBytes4.SetInDatabase(ref mech);
        // False here means the settings were just read from the controller into the ref arguments.
        return false;
      }
      return true;
    }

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
      isRestart = false;
      ControllerSettingsGSM controllerSettingsGsm = new ControllerSettingsGSM();
      controllerSettingsGsm.SetFromDatabase(modem, info);
      byte[] bytes1 = controllerSettingsGsm.ToArray();
      ControllerSettingsSvoyClub controllerSettingsSvoyClub = new ControllerSettingsSvoyClub();
      controllerSettingsSvoyClub.SetFromDatabase(mech, Price);
      byte[] bytes2 = controllerSettingsSvoyClub.ToArray();
      ControllerSettingsCriticalLevel settingsCriticalLevel = new ControllerSettingsCriticalLevel();
      settingsCriticalLevel.SetFromDatabase(controller);
      byte[] bytes3 = settingsCriticalLevel.ToArray();
      int length = Marshal.SizeOf(typeof (ControllerSettingsLevelMeter));
      byte[] destinationArray1 = new byte[length * 4];
      for (int index = 0; index < 4; ++index)
      {
        ControllerSettingsLevelMeter settingsLevelMeter = new ControllerSettingsLevelMeter();
        settingsLevelMeter.SetFromDatabase(listLevelMeters[index], listLevelMeterParams[index]);
        Array.Copy((Array) settingsLevelMeter.ToArray(), 0, (Array) destinationArray1, index * length, length);
      }
      ControllerSettingsSmartTRK_v3 controllerSettingsSmartTrkV3 = new ControllerSettingsSmartTRK_v3();
      controllerSettingsSmartTrkV3.SetFromDatabase(mech, smart, controller, listLevelMeterParams[0], info);
      byte[] bytes5 = controllerSettingsSmartTrkV3.ToArray();
      ControllerSettingsMechTRK_v2_1 controllerSettingsMechTrkV21 = new ControllerSettingsMechTRK_v2_1();
      controllerSettingsMechTrkV21.SetFromDatabase(mech);
      byte[] bytes6 = controllerSettingsMechTrkV21.ToArray();
      ControllerSettingsPrinterCheck settingsPrinterCheck = new ControllerSettingsPrinterCheck();
      settingsPrinterCheck.SetFromDatabase(printer);
      byte[] bytes7 = settingsPrinterCheck.ToArray();
      byte[] destinationArray3 = new byte[2 + bytes1.Length + bytes2.Length + bytes3.Length + destinationArray1.Length + bytes5.Length + bytes6.Length + bytes7.Length];
      destinationArray3[0] = (byte) 14;
      destinationArray3[1] = (byte) 2;
      Array.Copy((Array) bytes1, 0, (Array) destinationArray3, 2, bytes1.Length);
      Array.Copy((Array) bytes2, 0, (Array) destinationArray3, 2 + bytes1.Length, bytes2.Length);
      Array.Copy((Array) bytes3, 0, (Array) destinationArray3, 2 + bytes1.Length + bytes2.Length, bytes3.Length);
      Array.Copy((Array) destinationArray1, 0, (Array) destinationArray3, 2 + bytes1.Length + bytes2.Length + bytes3.Length, destinationArray1.Length);
      Array.Copy((Array) bytes5, 0, (Array) destinationArray3, 2 + bytes1.Length + bytes2.Length + bytes3.Length + destinationArray1.Length, bytes5.Length);
      Array.Copy((Array) bytes6, 0, (Array) destinationArray3, 2 + bytes1.Length + bytes2.Length + bytes3.Length + destinationArray1.Length + bytes5.Length, bytes6.Length);
      Array.Copy((Array) bytes7, 0, (Array) destinationArray3, 2 + bytes1.Length + bytes2.Length + bytes3.Length + destinationArray1.Length + bytes5.Length + bytes6.Length, bytes7.Length);
      if (info.ControllerType == 1L)
      {
        // bytes5 is changed here, before destinationArray5 is built below, so the packet sent for
        // ControllerType 1 also carries the zeroed third byte, just as the hash did.
        bytes5[2] = (byte) 0;
        Array.Copy((Array) bytes5, 0, (Array) destinationArray3, 2 + bytes1.Length + bytes2.Length + bytes3.Length + destinationArray1.Length, bytes5.Length);
      }
      // The hash covers only the settings blocks, not the 14.2 prefix, so it matches the one
      // compared in the read paths.
      byte[] destinationArray4 = new byte[destinationArray3.Length - 2];
      Array.Copy((Array) destinationArray3, 2, (Array) destinationArray4, 0, destinationArray4.Length);
      uint num = Crc32Algorithm.Compute(destinationArray4);
      // The settings are sent only when the local hash differs from the controller's. Otherwise
      // isRestart stays false and nothing is sent.
      if ((int) num != (int) hashConfiguration)
      {
        byte[] destinationArray5 = new byte[2 + bytes1.Length + bytes2.Length + bytes3.Length + destinationArray1.Length + bytes5.Length + bytes6.Length + bytes7.Length];
        destinationArray5[0] = (byte) 14;
        destinationArray5[1] = (byte) 2;
        Array.Copy((Array) bytes1, 0, (Array) destinationArray5, 2, bytes1.Length);
        Array.Copy((Array) bytes2, 0, (Array) destinationArray5, 2 + bytes1.Length, bytes2.Length);
        Array.Copy((Array) bytes3, 0, (Array) destinationArray5, 2 + bytes1.Length + bytes2.Length, bytes3.Length);
        Array.Copy((Array) destinationArray1, 0, (Array) destinationArray5, 2 + bytes1.Length + bytes2.Length + bytes3.Length, destinationArray1.Length);
        Array.Copy((Array) bytes5, 0, (Array) destinationArray5, 2 + bytes1.Length + bytes2.Length + bytes3.Length + destinationArray1.Length, bytes5.Length);
        Array.Copy((Array) bytes6, 0, (Array) destinationArray5, 2 + bytes1.Length + bytes2.Length + bytes3.Length + destinationArray1.Length + bytes5.Length, bytes6.Length);
        Array.Copy((Array) bytes7, 0, (Array) destinationArray5, 2 + bytes1.Length + bytes2.Length + bytes3.Length + destinationArray1.Length + bytes5.Length + bytes6.Length, bytes7.Length);
        FormMain._logger.Debug("SetSettingsController hash!={0}, My hash={1}", new object[2]
        {
          (object) hashConfiguration,
          (object) num
        });
        // If the connection fails, the method returns false and nothing is written. isRestart was
        // already cleared above.
        if (!this.OpenConnection())
          return false;
        Packet destination = (Packet) new CryptPacket(new CryptInfo((int) this._address, this._dataLinkProtocol.indexCommand, 0, destinationArray5, this._dataLinkProtocol.IV));
        int maxAnswerLength = 16;
        byte[] expectedAnswer = new byte[2]{ (byte) 14, (byte) 2 };
        byte[] data = this._dataLinkProtocol.DoExchange(destination, true, "SetSettingsController - 14.2", maxAnswerLength, expectedAnswer).Data;
        // Byte 5 of the answer is the controller's restart flag, and only the value 1 counts as a
        // restart.
        isRestart = (int) data[5] == 1;
      }
      return true;
    }
  }
}
