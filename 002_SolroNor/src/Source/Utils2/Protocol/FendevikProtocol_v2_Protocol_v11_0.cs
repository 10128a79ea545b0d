/*
 * Reads and writes controller configuration over the link held in _dataLinkProtocol, sending a
 * request only when the host's copy is out of date. Each read method first rebuilds the
 * controller's binary struct from the database objects, takes its CRC32 and compares it with a
 * hash the controller reported. Only on a mismatch (or when forced) does it call OpenConnection,
 * send an encrypted CryptPacket, and unpack the reply into marshalled structs. The reply payload
 * is read from byte 5 of the answer data, and the structs are written back into the caller's ref
 * objects. The settings block is laid out in one fixed order, and three methods rebuild it
 * identically so that their hashes stay comparable.
 */
using Force.Crc32;
using SolroNor.Data;
using SolroNor.Source.Utils2.Crypt;
using SolroNor.Source.Utils2.Packets;
using SolroNor.Source.Utils2.Structs;
using SolroNor.Utils;
using SolroNor.Source.Utils2.Structs;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace SolroNor.Source.Utils2.Protocol
{
    /// <summary>
    /// Overrides the hardware, interface, hash and settings exchanges of the base protocol class,
    /// using the v2_2 and v3 struct layouts for those blocks.
    /// </summary>
    public class FendevikProtocol_v2_Protocol_v11_0 : FendevikProtocol_v2_Protocol_v10_0
    {
        public override string NameProtocol => "Protocol version 3 [11.0]";
        /// <summary>
        /// Passes the connection objects and logon time to the base class, then caches the
        /// controller address used in every outgoing packet.
        /// </summary>
        public FendevikProtocol_v2_Protocol_v11_0(DbController controller, DataLinkProtocol protocol, CancellationTokenSource cancel, DateTime tStartLogon) : base (controller, protocol, cancel, tStartLogon)
        {
            // The address is narrowed to a byte because CryptInfo takes it as the first argument
            // of each packet this class builds; later address changes through
            // ChangeAddressExtention do not update this field.
            _address = (byte)controller.Address;
        }
     
        /// <summary>
        /// Returns true only when the hardware config was actually read from the controller and
        /// written into controller, info, param and mech. It returns false both when the connection
        /// cannot be opened and when the local hash already matches, so callers cannot tell those
        /// two cases apart by the result alone. ID is always a new list: it is filled by the struct
        /// on a read, with the three stored CPU ids on a match, and left empty on a connection
        /// failure.
        /// </summary>
        public override bool GetDataOfController(UInt32 hash, ref DbController controller, ref FendevikDbControllerInfo info, ref FendevikDbJournalReadParams param, ref DbTRK_mechanical mech, Boolean ReadYesSettings, out List<UInt32> ID)
        {
            ID = new List<UInt32>();
            if (OpenConnection() == false) return false;
            // Serialising the current database state into the same struct layout the controller
            // uses lets a single CRC32 stand for the whole hardware config.
            ControllerHardwareConfig_v2_2 st = new ControllerHardwareConfig_v2_2();
            st.GetInDatabase(controller, info, param, mech);
            uint oHash = Crc32Algorithm.Compute(st.ToArray());
            // ReadYesSettings forces the read even when the hashes agree, for example to refresh
            // the database after an external change.
            if (oHash!=hash || ReadYesSettings==true)
            {
                FormMain._logger.Debug("GetDataOfController hash!={0}, My hash={1}", hash, oHash);

                // Command 13.1 carries no arguments; the packet reuses the link's current command
                // index and IV, so it must be built after OpenConnection has run.
                CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new byte[] { 13, 1 }, _dataLinkProtocol.IV));
                Packet packetAnswerBuff = _dataLinkProtocol.DoExchange(packet, true, "GetDataOfController - 13.1", 64, new byte[] { 13, 1 });

                // The struct starts at byte 5 of the answer data; if the reply is shorter than 5
                // plus the struct size, Array.Copy throws ArgumentException.
                byte[] structDevice = new byte[Marshal.SizeOf(typeof(ControllerHardwareConfig_v2_2))];
                Array.Copy(packetAnswerBuff.Data, 5, structDevice, 0, Marshal.SizeOf(typeof(ControllerHardwareConfig_v2_2)));

                // SetInDatabase overwrites the ref objects and produces the ID list, so the
                // caller's objects reflect the controller only on this path.
                ControllerHardwareConfig_v2_2.FromBytes(structDevice).SetInDatabase(ref controller, ref info, ref param, ref mech, out ID);


                return true;
            }
          
            // On a hash match nothing is read, so the CPU ids come from the values already stored
            // in controller; Convert.ToUInt32 throws if a stored value is negative or too large.
            ID.Add(Convert.ToUInt32(controller.IdCpu1));
            ID.Add(Convert.ToUInt32(controller.IdCpu2));
            ID.Add(Convert.ToUInt32(controller.IdCpu3));
          
            return false;
        }
        /// <summary>
        /// Sends command 12.3 asking the device at current_address to move to new_address. The
        /// result is true whenever the exchange returns, regardless of the reply content.
        /// </summary>
        public override bool ChangeAddressExtention(byte current_address, byte new_address)
        {
            if (OpenConnection() == false) return false;
            // The payload layout is two command bytes followed by the two addresses, for example
            // 0C 03 05 07 to move address 5 to 7.
            byte[] dataSend = new byte[4];
            dataSend[0] = 0x0C;
            dataSend[1] = 0x03;
            dataSend[2] = current_address;
            dataSend[3] = new_address;

            CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, dataSend, _dataLinkProtocol.IV));
            // The answer is not inspected; any error surfaces only if DoExchange itself throws.
            _dataLinkProtocol.DoExchange(packet, true, "ChangeAddressExtention - 12.3", 16, new byte[] { 12, 3 });
            return true;
        }

        /// <summary>
        /// Refreshes the two interface-version records (slots 1 and 2) for one device kind when
        /// either hash differs from the controller's. The method returns false only if the
        /// connection fails; it returns true both after a read and when nothing needed reading.
        /// </summary>
        public override bool GetFirmwareHardwareInterface(Device_ForBs_ver2 device, HashGetControllerInfo_2_0 hash, ref FendevikDbControllerInfo info, ref DbTRK_mechanical mech)
        {
            if (OpenConnection() == false) return false;

            // Both slots are serialised from the database so that each can be hashed separately
            // against its own controller hash.
            ControllerInterfaceVersion_v2_2 st = new ControllerInterfaceVersion_v2_2();
            st.GetInDatabase(device, 1, info, mech);
            ControllerInterfaceVersion_v2_2 stInk2 = new ControllerInterfaceVersion_v2_2();
            stInk2.GetInDatabase(device, 2, info, mech);

            uint oHash = Crc32Algorithm.Compute(st.ToArray());
            uint oHashInk2 = Crc32Algorithm.Compute(stInk2.ToArray());
            // Because && binds tighter than ||, each device kind is tested only against its own
            // hashes: Indicator and KeyBoard compare both slots, while InterfacePanel compares
            // only slot 1. Any other device value never triggers a read.
            if (device==Device_ForBs_ver2.Indicator && (oHash != hash.HashInterfacePanelOrIndicator || oHashInk2 != hash.HashInterfacePanelOrIndicator2)
                || device == Device_ForBs_ver2.KeyBoard && (oHash != hash.HashKeyboard || oHashInk2 != hash.HashKeyboard2)
                || device == Device_ForBs_ver2.InterfacePanel && (oHash != hash.HashInterfacePanelOrIndicator))
            {
                FormMain._logger.Debug("GetFirmwareHardwareInterface hash!={0}, My hash={1}", hash, oHash);

                // The device kind is sent as a third byte, so the reply describes only that
                // device.
                CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new byte[] { 13, 3, (byte)device }, _dataLinkProtocol.IV));
                Packet packetAnswerBuff = _dataLinkProtocol.DoExchange(packet, true, "GetFirmwareHardwareInterface - 13.3", 32, new byte[] { 13, 3 });

                byte[] structDevice = new byte[Marshal.SizeOf(typeof(ControllerInterfaceVersion_v2_2))];
                byte[] structDevice_InkeeperModuleNeuro = new byte[Marshal.SizeOf(typeof(ControllerInterfaceVersion_v2_2))];
                // The reply holds the two structs back to back after the 5-byte prefix; with a
                // struct size of 8, slot 1 occupies bytes 5–12 and slot 2 occupies bytes 13–20.
                Array.Copy(packetAnswerBuff.Data, 5, structDevice, 0, Marshal.SizeOf(typeof(ControllerInterfaceVersion_v2_2)));
                Array.Copy(packetAnswerBuff.Data, 5 + Marshal.SizeOf(typeof(ControllerInterfaceVersion_v2_2)), structDevice_InkeeperModuleNeuro, 0, Marshal.SizeOf(typeof(ControllerInterfaceVersion_v2_2)));

                ControllerInterfaceVersion_v2_2 interfaceVersion = ControllerInterfaceVersion_v2_2.FromBytes(structDevice);
                ControllerInterfaceVersion_v2_2 interfaceVersionInkeeperModuleNeuro = ControllerInterfaceVersion_v2_2.FromBytes(structDevice_InkeeperModuleNeuro);

                // Both slots are written even if only one hash differed, so the database always
                // receives the controller's full pair for this device.
                interfaceVersion.SetInDatabase(device, 1, ref info, ref mech);
                interfaceVersionInkeeperModuleNeuro.SetInDatabase(device, 2, ref info, ref mech);

            }
            
            return true;
        }

        /// <summary>
        /// Fetches the extended hash block with command 13.8 and merges only the two second-slot
        /// hashes into hashes. All other fields the caller already holds are left untouched, so
        /// this must run after the call that fills the primary hashes.
        /// </summary>
        public override bool GetHashControllerInfo2(ref HashGetControllerInfo_2_0 hashes)
        {
            if (OpenConnection() == false) return false;

            CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new byte[] { 13, 8 }, _dataLinkProtocol.IV));
            Packet packetAnswerBuff = _dataLinkProtocol.DoExchange(packet, true, "GetHashControllerInfo2 - 13.8", 16, new byte[] { 13, 8 });

            // The size comes from the marshalled layout, so a layout change in
            // HashGetControllerInfo_ver2_1_0_NEW shifts what is read from the reply without any
            // change here.
            int hashBlock_5_size = Marshal.SizeOf(typeof(HashGetControllerInfo_ver2_1_0_NEW));
            byte[] hashBlock_5 = new byte[hashBlock_5_size];
            Array.Copy(packetAnswerBuff.Data, 5, hashBlock_5, 0, hashBlock_5_size);

            HashGetControllerInfo_ver2_1_0_NEW hashGetControllerInfo_Ver210 = HashGetControllerInfo_ver2_1_0_NEW.FromBytes(hashBlock_5);
            hashes.HashInterfacePanelOrIndicator2 = hashGetControllerInfo_Ver210.HashInterfacePanelOrIndicator2;
            hashes.HashKeyboard2 = hashGetControllerInfo_Ver210.HashKeyboard2;
            return true;
        }

        /// <summary>
        /// Checks whether the database settings already match the controller's configuration hash
        /// without contacting the controller: true means they match, false means they differ. It
        /// builds exactly the same byte image as GetSettingsController and SetSettingsController,
        /// so all three compare against the same hashConfiguration.
        /// </summary>
        public override bool GetSettingsController_noRun(ref DbController controller, ref FendevikDbModem modem, ref List<FendevikDbSmartTRK> smart,
            ref DbTRK_mechanical mech, ref List<DbLevelMeters> listLevelMeters, ref List<FendevikDbLevelMeterParams> listLevelMeterParams,
            ref FendevikDbControllerInfo info, ref FendevikDbPrinter printer, Int32 price, UInt32 hashConfiguration)
        {


            if (info.VersionStructConfigaration > 1 && info.VersionStructConfigaration < 0)
            {
                throw new DataLinkProtocol2Exception("Не верная версия конфигурации для чтения с контроллера. Пожалуйста обновите программу!", 100);
            }

            //gsm
            ControllerSettingsGSM controllerSettingsGSM = new ControllerSettingsGSM();
            // Each section is serialised from the database in the fixed order GSM, SvoyClub,
            // critical level, four level meters, smart reader, mechanical reader, printer. This
            // order must match the controller's layout and the parse order in
            // GetSettingsController.
            controllerSettingsGSM.SetFromDatabase(modem, info);
            byte[] structGSM = controllerSettingsGSM.ToArray();

            //svoyclub
            ControllerSettingsSvoyClub controllerSettingsSvoyClub = new ControllerSettingsSvoyClub();
            controllerSettingsSvoyClub.SetFromDatabase(mech, price);
            byte[] structSvoyClub = controllerSettingsSvoyClub.ToArray();

            //level critical
            ControllerSettingsCriticalLevel controllerSettingsCriticalLevel = new ControllerSettingsCriticalLevel();
            controllerSettingsCriticalLevel.SetFromDatabase(controller);
            byte[] structCriticalLevel = controllerSettingsCriticalLevel.ToArray();


            //level meter
            int structLevelMeterSize = Marshal.SizeOf(typeof(ControllerSettingsLevelMeter));
            // Holds exactly four level-meter structs back to back; with a struct size of 20, meter
            // 2 occupies bytes 40–59.
            byte[] structLevelMetersBuff = new byte[structLevelMeterSize * 4];

            for (int i = 0; i < 4; i++)
            {
                ControllerSettingsLevelMeter controllerSettingsLevelMeter = new ControllerSettingsLevelMeter();
                // Both lists must have at least four entries, or the indexer throws
                // ArgumentOutOfRangeException; entries beyond the fourth are ignored.
                controllerSettingsLevelMeter.SetFromDatabase(listLevelMeters[i], listLevelMeterParams[i]);
                Array.Copy(controllerSettingsLevelMeter.ToArray(), 0, structLevelMetersBuff, i * structLevelMeterSize, structLevelMeterSize);
            }


            //smart reader
            ControllerSettingsSmartTRK_v3 controllerSetingsSmartTRK = new ControllerSettingsSmartTRK_v3();
            // Only the first level-meter parameter set takes part in the smart-reader block.
            controllerSetingsSmartTRK.SetFromDatabase(mech, smart, controller, listLevelMeterParams[0], info);
            byte[] structSmartTRK = controllerSetingsSmartTRK.ToArray();

            //mech reader
            ControllerSettingsMechTRK_v2_2 controllerSettingsMechSMech = new ControllerSettingsMechTRK_v2_2();
            controllerSettingsMechSMech.SetFromDatabase(mech);
            byte[] structMechTRK = controllerSettingsMechSMech.ToArray();

            //printer
            ControllerSettingsPrinterCheck controllerSettingsPrinterCheck = new ControllerSettingsPrinterCheck();
            controllerSettingsPrinterCheck.SetFromDatabase(printer);
            byte[] structPrinterCheck = controllerSettingsPrinterCheck.ToArray();


            // The extra 2 bytes reserve room for the command prefix ahead of the concatenated
            // sections.
            byte[] raw_structSettings = new byte[2 +
                structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length + structMechTRK.Length + structPrinterCheck.Length];

            // The prefix is irrelevant to the result here, because it is stripped before hashing.
            raw_structSettings[0] = 0x0E;
            raw_structSettings[1] = 0x02;
            Array.Copy(structGSM, 0, raw_structSettings, 2, structGSM.Length);
            Array.Copy(structSvoyClub, 0, raw_structSettings, 2 + structGSM.Length, structSvoyClub.Length);
            Array.Copy(structCriticalLevel, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length, structCriticalLevel.Length);
            // Each section's offset is 2 plus the lengths of all earlier sections. For example,
            // with GSM = 10, SvoyClub = 6 and critical level = 4, the level meters start at 22.
            Array.Copy(structLevelMetersBuff, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length, structLevelMetersBuff.Length);
            Array.Copy(structSmartTRK, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length, structSmartTRK.Length);
            Array.Copy(structMechTRK, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length, structMechTRK.Length);
            Array.Copy(structPrinterCheck, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length + structMechTRK.Length, structPrinterCheck.Length);

            // For controller type 1, byte 2 of the smart-reader block is forced to zero and the
            // block is copied over its earlier position. The hash therefore reflects the zeroed
            // byte, and the in-place edit of structSmartTRK persists for any later use of that
            // array.
            if (info.ControllerType == 1)
            {
                structSmartTRK[2] = 0;
                Array.Copy(structSmartTRK, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length, structSmartTRK.Length);
            }

            // Dropping the two command bytes makes the hash independent of whether the image is
            // framed as 14.1 or 14.2, which lets read and write share one configuration hash.
            byte[] raw_structSettingsNoCommand = new byte[raw_structSettings.Length - 2];
            Array.Copy(raw_structSettings, 2, raw_structSettingsNoCommand, 0, raw_structSettingsNoCommand.Length);

            // CRC32 over the section bytes only; any change in a section's serialisation or order
            // changes this value.
            uint raw_structSettingsNoCommandHash = Crc32Algorithm.Compute(raw_structSettingsNoCommand);
            if (raw_structSettingsNoCommandHash != hashConfiguration)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compares the database image with hashConfiguration; if they agree, it returns true
        /// without any traffic. On a mismatch it reads the full settings with command 14.1, writes
        /// every section into the ref arguments, and returns false. It also returns false when the
        /// connection cannot be opened, and in that case no argument is changed.
        /// </summary>
        public override bool GetSettingsController(ref DbController controller, ref FendevikDbModem modem, ref List<FendevikDbSmartTRK> smart,
            ref DbTRK_mechanical mech, ref List<DbLevelMeters> listLevelMeters, ref List<FendevikDbLevelMeterParams> listLevelMeterParams,
            ref FendevikDbControllerInfo info, ref FendevikDbPrinter printer, Int32 price, UInt32 hashConfiguration)
        {


            //gsm
            ControllerSettingsGSM controllerSettingsGSM = new ControllerSettingsGSM();
            controllerSettingsGSM.SetFromDatabase(modem, info);
            byte[] structGSM = controllerSettingsGSM.ToArray();

            //svoyclub
            ControllerSettingsSvoyClub controllerSettingsSvoyClub = new ControllerSettingsSvoyClub();
            controllerSettingsSvoyClub.SetFromDatabase(mech, price);
            byte[] structSvoyClub = controllerSettingsSvoyClub.ToArray();

            //level critical
            ControllerSettingsCriticalLevel controllerSettingsCriticalLevel = new ControllerSettingsCriticalLevel();
            controllerSettingsCriticalLevel.SetFromDatabase(controller);
            byte[] structCriticalLevel = controllerSettingsCriticalLevel.ToArray();


            //level meter
            int structLevelMeterSize = Marshal.SizeOf(typeof(ControllerSettingsLevelMeter));
            byte[] structLevelMetersBuff = new byte[structLevelMeterSize * 4];

            for (int i = 0; i < 4; i++)
            {
                ControllerSettingsLevelMeter controllerSettingsLevelMeter = new ControllerSettingsLevelMeter();
                controllerSettingsLevelMeter.SetFromDatabase(listLevelMeters[i], listLevelMeterParams[i]);
                Array.Copy(controllerSettingsLevelMeter.ToArray(), 0, structLevelMetersBuff, i * structLevelMeterSize, structLevelMeterSize);
            }


            //smart reader
            ControllerSettingsSmartTRK_v3 controllerSetingsSmartTRK = new ControllerSettingsSmartTRK_v3();
            controllerSetingsSmartTRK.SetFromDatabase(mech, smart, controller, listLevelMeterParams[0], info);
            byte[] structSmartTRK = controllerSetingsSmartTRK.ToArray();

            //mech reader
            ControllerSettingsMechTRK_v2_2 controllerSettingsMechSMech = new ControllerSettingsMechTRK_v2_2();
            controllerSettingsMechSMech.SetFromDatabase(mech);
            byte[] structMechTRK = controllerSettingsMechSMech.ToArray();

            //printer
            ControllerSettingsPrinterCheck controllerSettingsPrinterCheck = new ControllerSettingsPrinterCheck();
            controllerSettingsPrinterCheck.SetFromDatabase(printer);
            byte[] structPrinterCheck = controllerSettingsPrinterCheck.ToArray();


            byte[] raw_structSettings = new byte[2 +
                structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length + structMechTRK.Length+ structPrinterCheck.Length];

            raw_structSettings[0] = 0x0E;
            // The 0x0E 0x01 prefix is the only difference from the image built by the other two
            // settings methods, and it is excluded from the hash.
            raw_structSettings[1] = 0x01;
            Array.Copy(structGSM, 0, raw_structSettings, 2, structGSM.Length);
            Array.Copy(structSvoyClub, 0, raw_structSettings, 2 + structGSM.Length, structSvoyClub.Length);
            Array.Copy(structCriticalLevel, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length, structCriticalLevel.Length);
            Array.Copy(structLevelMetersBuff, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length, structLevelMetersBuff.Length);
            Array.Copy(structSmartTRK, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length, structSmartTRK.Length);
            Array.Copy(structMechTRK, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length, structMechTRK.Length);
            Array.Copy(structPrinterCheck, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length + structMechTRK.Length, structPrinterCheck.Length);

            if (info.ControllerType == 1)
            {
                structSmartTRK[2] = 0;
                Array.Copy(structSmartTRK, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length, structSmartTRK.Length);
            }

            byte[] raw_structSettingsNoCommand = new byte[raw_structSettings.Length - 2];
            Array.Copy(raw_structSettings, 2, raw_structSettingsNoCommand, 0, raw_structSettingsNoCommand.Length);

            // Example: if the controller reports hash A and the database image hashes to B, the
            // code below runs and logs both values; if both are A, nothing is sent.
            uint raw_structSettingsNoCommandHash = Crc32Algorithm.Compute(raw_structSettingsNoCommand);
            if (raw_structSettingsNoCommandHash != hashConfiguration)
            {
                FormMain._logger.Debug("GetSettingsController hash!={0}, My hash={1}", hashConfiguration, raw_structSettingsNoCommandHash);

                // The connection is opened only after the local comparison, so a matching
                // configuration never touches the link.
                if (OpenConnection() == false) return false;

                CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new byte[] { 0x0E, 1 }, _dataLinkProtocol.IV));
                // The request is just the two command bytes; the whole configuration comes back in
                // one answer.
                Packet packetAnswerBuff = _dataLinkProtocol.DoExchange(packet, true, "GetSettingsController - 14.1", 416, new byte[] { 0x0E, 1 });

                FormMain._logger.Debug("GetSettingsController - 14.1 Answer: "+GetData(packetAnswerBuff));

                // offset walks the reply payload, starting after the 5-byte prefix and advancing
                // by each section's marshalled size in the same order as the outgoing image.
                int offset = 5, size;
                //GSM
                size = Marshal.SizeOf(typeof(ControllerSettingsGSM));
                byte[] raw_GSM = new byte[size];
                Array.Copy(packetAnswerBuff.Data, offset, raw_GSM, 0, size);
                FormMain._logger.Debug("GSM" + GetData(raw_GSM));

                // Advancing before parsing is harmless because the raw bytes are already copied;
                // what matters is that offset is increased once per section.
                offset += size;
                ControllerSettingsGSM settingsGSM = ControllerSettingsGSM.FromBytes(raw_GSM);

                //SVOYCLUB
                size = Marshal.SizeOf(typeof(ControllerSettingsSvoyClub));
                byte[] raw_SVOYCLUB = new byte[size];
                Array.Copy(packetAnswerBuff.Data, offset, raw_SVOYCLUB, 0, size);
                FormMain._logger.Debug("SVOYCLUB" + GetData(raw_SVOYCLUB));


                offset += size;
                ControllerSettingsSvoyClub settingsSvoyClub = ControllerSettingsSvoyClub.FromBytes(raw_SVOYCLUB);

                //CRITICALLEVEL
                size = Marshal.SizeOf(typeof(ControllerSettingsCriticalLevel));
                byte[] raw_CriticalLevel = new byte[size];


                Array.Copy(packetAnswerBuff.Data, offset, raw_CriticalLevel, 0, size);
                FormMain._logger.Debug("LEVELCRITIC" + GetData(raw_CriticalLevel));
                offset += size;

                ControllerSettingsCriticalLevel settingsCriticalLevel = ControllerSettingsCriticalLevel.FromBytes(raw_CriticalLevel);


                //LEVELMETER
                size = Marshal.SizeOf(typeof(ControllerSettingsLevelMeter));
                // levelMeters_array collects the four raw records, but only the parsed levelMeters
                // array is applied below.
                ControllerSettingsLevelMeter[] levelMeters = new ControllerSettingsLevelMeter[4];
                byte[] levelMeters_array = new byte[4 * size];

                for (int i = 0; i < 4; i++)
                {
                    byte[] raw_LevelMeter = new byte[size];
                    Array.Copy(packetAnswerBuff.Data, offset, raw_LevelMeter, 0, size);
                    Array.Copy(raw_LevelMeter, 0, levelMeters_array, i * size, size);
                    FormMain._logger.Debug("ARRAY LEVEL" + GetData(raw_LevelMeter));
                   
                    offset += size;
                    levelMeters[i] = ControllerSettingsLevelMeter.FromBytes(raw_LevelMeter);
                }

                //SMARTREADER
                size = Marshal.SizeOf(typeof(ControllerSettingsSmartTRK_v3));
                byte[] raw_SmartReader = new byte[size];

                Array.Copy(packetAnswerBuff.Data, offset, raw_SmartReader, 0, size);
                FormMain._logger.Debug("smart" + GetData(raw_SmartReader));
                offset += size;
                ControllerSettingsSmartTRK_v3 settingsSmartTRK = ControllerSettingsSmartTRK_v3.FromBytes(raw_SmartReader);

                //MECHREADER
                size = Marshal.SizeOf(typeof(ControllerSettingsMechTRK_v2_2));
                byte[] raw_MechRreader = new byte[size];

                Array.Copy(packetAnswerBuff.Data, offset, raw_MechRreader, 0, size);
                FormMain._logger.Debug("mech" + GetData(raw_MechRreader));
                offset += size;
                ControllerSettingsMechTRK_v2_2 settingsMech = ControllerSettingsMechTRK_v2_2.FromBytes(raw_MechRreader);
                FormMain._logger.Debug("ID_FUEL=" + settingsMech.TypeFuel.ToString());
                FormMain._logger.Debug("ID_FUEL svoyclub=" + mech.SvoyClubFuelType.ToString());

                // Sections are applied in a different order from the one in which they were
                // parsed. If any of these SetInDatabase calls write the same field of mech,
                // controller or info, the value from the later call remains.
                settingsGSM.SetInDatabase(ref modem, ref info);
                settingsSvoyClub.SetInDatabase(ref mech);
                //Printer
                size = Marshal.SizeOf(typeof(ControllerSettingsPrinterCheck));
                byte[] raw_Printer = new byte[size];

                // The printer block is the last section of the reply, so its offset is the sum of
                // every section before it.
                Array.Copy(packetAnswerBuff.Data, offset, raw_Printer, 0, size);
                FormMain._logger.Debug("smart" + GetData(raw_SmartReader));
                offset += size;
                ControllerSettingsPrinterCheck settingsPrinter = ControllerSettingsPrinterCheck.FromBytes(raw_Printer);
                settingsPrinter.SetInDatabase(ref printer);

                //LEVELMETER
                for (int i = 0; i < 4; i++)
                {
                    // Each element is copied out, updated by ref and stored back. If these types
                    // are structs, the list indexer returns a copy, so without the store the
                    // update would be lost.
                    DbLevelMeters levelMeter = listLevelMeters[i];
                    FendevikDbLevelMeterParams levelMeterParams = listLevelMeterParams[i];

                    levelMeters[i].SetInDatabase(ref levelMeter, ref levelMeterParams);
                    listLevelMeters[i] = levelMeter;
                    listLevelMeterParams[i] = levelMeterParams;
                }

                settingsCriticalLevel.SetInDatabase(ref controller);

                // The smart-reader block updates the first level-meter parameter set through the
                // same copy, update and store pattern.
                FendevikDbLevelMeterParams levelMeterParametres = listLevelMeterParams[0];
                settingsSmartTRK.SetInDatabase(ref mech, ref smart, ref controller, ref levelMeterParametres, ref info);
                listLevelMeterParams[0] = levelMeterParametres;

                // The mechanical block is applied after SvoyClub and the smart reader, both of
                // which also receive mech.
                settingsMech.SetInDatabase(ref mech);

                // false here signals that the database was just refreshed from the controller
                // rather than found to be already in sync.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the database settings to the controller with command 14.2, but only when their
        /// hash differs from hashConfiguration. It returns true when nothing needed sending and
        /// also after a successful send; it returns false only if the connection cannot be opened.
        /// isRestart reports the controller's restart flag from the reply.
        /// </summary>
        public override bool SetSettingsController(DbController controller, FendevikDbModem modem, List<FendevikDbSmartTRK> smart,
            DbTRK_mechanical mech, List<DbLevelMeters> listLevelMeters, List<FendevikDbLevelMeterParams> listLevelMeterParams,
            FendevikDbControllerInfo info, FendevikDbPrinter printer, Int32 Price, out Boolean isRestart, UInt32 hashConfiguration)
        {
            if (info.VersionStructConfigaration > 1 && info.VersionStructConfigaration < 0)
            {
                throw new DataLinkProtocol2Exception("Не верная конфигурация для записи в контроллер. Пожалуйста обновите программу!", 100);
            }
            // isRestart stays false whenever nothing is sent, including when the hashes match or
            // the connection fails.
            isRestart = false;
            //gsm
            ControllerSettingsGSM controllerSettingsGSM = new ControllerSettingsGSM();
            controllerSettingsGSM.SetFromDatabase(modem, info);
            byte[] structGSM = controllerSettingsGSM.ToArray();

            //svoyclub
            ControllerSettingsSvoyClub controllerSettingsSvoyClub = new ControllerSettingsSvoyClub();
            controllerSettingsSvoyClub.SetFromDatabase(mech, Price);
            byte[] structSvoyClub = controllerSettingsSvoyClub.ToArray();

            //level critical
            ControllerSettingsCriticalLevel controllerSettingsCriticalLevel = new ControllerSettingsCriticalLevel();
            controllerSettingsCriticalLevel.SetFromDatabase(controller);
            byte[] structCriticalLevel = controllerSettingsCriticalLevel.ToArray();


            //level meter
            int structLevelMeterSize = Marshal.SizeOf(typeof(ControllerSettingsLevelMeter));
            byte[] structLevelMetersBuff = new byte[structLevelMeterSize * 4];

            for (int i = 0; i < 4; i++)
            {
                ControllerSettingsLevelMeter controllerSettingsLevelMeter = new ControllerSettingsLevelMeter();
                controllerSettingsLevelMeter.SetFromDatabase(listLevelMeters[i], listLevelMeterParams[i]);
                Array.Copy(controllerSettingsLevelMeter.ToArray(), 0, structLevelMetersBuff, i * structLevelMeterSize, structLevelMeterSize);
            }


            //smart reader
            ControllerSettingsSmartTRK_v3 controllerSetingsSmartTRK = new ControllerSettingsSmartTRK_v3();
            controllerSetingsSmartTRK.SetFromDatabase(mech, smart, controller, listLevelMeterParams[0], info);
            byte[] structSmartTRK = controllerSetingsSmartTRK.ToArray();

            //mech reader
            ControllerSettingsMechTRK_v2_2 controllerSettingsMechSMech = new ControllerSettingsMechTRK_v2_2();
            controllerSettingsMechSMech.SetFromDatabase(mech);
            byte[] structMechTRK = controllerSettingsMechSMech.ToArray();

            //printer
            ControllerSettingsPrinterCheck controllerSettingsPrinterCheck = new ControllerSettingsPrinterCheck();
            controllerSettingsPrinterCheck.SetFromDatabase(printer);
            byte[] structPrinterCheck = controllerSettingsPrinterCheck.ToArray();


            byte[] raw_structSettings;
            raw_structSettings = new byte[2 +
                structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length + structMechTRK.Length+ structPrinterCheck.Length];

            raw_structSettings[0] = 0x0E;
            // This image is the actual outgoing payload when a write is needed, so the 0x0E 0x02
            // prefix is the command itself.
            raw_structSettings[1] = 0x02;
            Array.Copy(structGSM, 0, raw_structSettings, 2, structGSM.Length);
            Array.Copy(structSvoyClub, 0, raw_structSettings, 2 + structGSM.Length, structSvoyClub.Length);
            Array.Copy(structCriticalLevel, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length, structCriticalLevel.Length);
            Array.Copy(structLevelMetersBuff, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length, structLevelMetersBuff.Length);
            Array.Copy(structSmartTRK, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length, structSmartTRK.Length);
            Array.Copy(structMechTRK, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length, structMechTRK.Length);
            Array.Copy(structPrinterCheck, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length + structMechTRK.Length, structPrinterCheck.Length);

            if (info.ControllerType == 1)
            {
                // The zeroed byte stays in structSmartTRK, so the image rebuilt below carries the
                // same change.
                structSmartTRK[2] = 0;
                Array.Copy(structSmartTRK, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length, structSmartTRK.Length);
            }

            byte[] raw_structSettingsNoCommand = new byte[raw_structSettings.Length - 2];
            Array.Copy(raw_structSettings, 2, raw_structSettingsNoCommand, 0, raw_structSettingsNoCommand.Length);

            uint raw_structSettingsNoCommandHash = Crc32Algorithm.Compute(raw_structSettingsNoCommand);
            if (raw_structSettingsNoCommandHash != hashConfiguration)
            {
                // The image is rebuilt from the same section arrays before sending. Its content
                // therefore equals the buffer that was hashed, including the zeroed smart-reader
                // byte for controller type 1.
                raw_structSettings = new byte[2 +
                structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length + structMechTRK.Length + structPrinterCheck.Length];

                raw_structSettings[0] = 0x0E;
                raw_structSettings[1] = 0x02;
                Array.Copy(structGSM, 0, raw_structSettings, 2, structGSM.Length);
                Array.Copy(structSvoyClub, 0, raw_structSettings, 2 + structGSM.Length, structSvoyClub.Length);
                Array.Copy(structCriticalLevel, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length, structCriticalLevel.Length);
                Array.Copy(structLevelMetersBuff, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length, structLevelMetersBuff.Length);
                Array.Copy(structSmartTRK, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length, structSmartTRK.Length);
                Array.Copy(structMechTRK, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length, structMechTRK.Length);
                Array.Copy(structPrinterCheck, 0, raw_structSettings, 2 + structGSM.Length + structSvoyClub.Length + structCriticalLevel.Length + structLevelMetersBuff.Length + structSmartTRK.Length + structMechTRK.Length, structPrinterCheck.Length);


                FormMain._logger.Debug("SetSettingsController hash!={0}, My hash={1}", hashConfiguration, raw_structSettingsNoCommandHash);

                if (OpenConnection() == false) return false;

                // The whole buffer, prefix included, goes into the encrypted packet as the command
                // payload.
                CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, raw_structSettings, _dataLinkProtocol.IV));
                Packet packetAnswerBuff = _dataLinkProtocol.DoExchange(packet, true, "SetSettingsController - 14.2", 16, new byte[] { 14, 2 });

                // The first byte after the 5-byte answer prefix equals 1 when the controller
                // reports a restart; any other value leaves isRestart false.
                isRestart = packetAnswerBuff.Data[5] == 1;
            }

            // true is returned both when the settings were written and when they already matched
            // the controller's hash.
            return true;
        }
    }
}
