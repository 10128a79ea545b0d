/*
 * Keeps a controller's configuration in step with the database by comparing CRC-32 values of one
 * byte image. The three public methods build the same image from the database records in the same
 * order: GSM, SvoyClub, critical level, four level meters, smart TRK and mechanical TRK, each
 * turned into bytes by its struct's ToArray, after two header bytes. The CRC of that image without
 * its header is compared with the controller's hashConfiguration. Only on a mismatch does a method
 * open the connection and either read the controller's settings back into the ref records or send
 * the image to the controller.
 */
using Force.Crc32;
using SolroNor.Source.Utils2.Crypt;
using SolroNor.Source.Utils2.Structs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using SolroNor.Data;
using SolroNor.Source.Utils2.Packets;

namespace SolroNor.Source.Utils2.Protocol
{
    /// <summary>
    /// Inherits the connection handling, _dataLinkProtocol, OpenConnection and GetData from the
    /// v3_0 protocol class, and overrides only the configuration reads and writes.
    /// </summary>
    public class FendevikProtocol_v2_Protocol_v4_0 : FendevikProtocol_v2_Protocol_v3_0
    {
        public override string NameProtocol
        {
            get { 
                return "Protocol version 3 [3.0]"; 
            }
        }

        /// <summary>
        /// Passes every argument to the base constructor, then stores the controller address used
        /// in each CryptInfo this class builds.
        /// </summary>
        public FendevikProtocol_v2_Protocol_v4_0(DbController controller, SolroNor.Utils.DataLinkProtocol protocol, CancellationTokenSource cancel, DateTime tStartLogon)
            : base(controller, protocol, cancel, tStartLogon)
        {
            // The cast keeps only the low eight bits, so an address of 300 would be stored as 44.
            _address = (byte)controller.Address;
        }

        /// <summary>
        /// Makes no exchange with the controller: it rebuilds the settings image from the database
        /// and returns true only when its CRC equals hashConfiguration, so a caller can check
        /// whether a read is needed.
        /// </summary>
        public override bool GetSettingsController_noRun(ref DbController controller, ref FendevikDbModem modem, ref List<FendevikDbSmartTRK> smart, ref DbTRK_mechanical mech, ref List<DbLevelMeters> listLevelMeters, ref List<FendevikDbLevelMeterParams> listLevelMeterParams, ref FendevikDbControllerInfo info, ref FendevikDbPrinter printer, int price, uint hashConfiguration)
        {
            if (info.VersionStructConfigaration > 1 && info.VersionStructConfigaration < 0)
            {
                throw new DataLinkProtocol2Exception("Не верная версия конфигурации для чтения с контроллера. Пожалуйста обновите программу!", 100);
            }

            ControllerSettingsGSM settingsGsm = new ControllerSettingsGSM();
            ControllerSettingsSvoyClub settingsSvoyClub = new ControllerSettingsSvoyClub();
            ControllerSettingsCriticalLevel settingsCriticalLevel = new ControllerSettingsCriticalLevel();
            // Each level meter takes a fixed block of this size, so meter i starts at i *
            // sizeLevelSettings inside arrayLevel.
            int sizeLevelSettings = Marshal.SizeOf(typeof(ControllerSettingsLevelMeter));
            // Holds all four meters; if the struct is 20 bytes, this array is 80 bytes and meter 2
            // starts at offset 40.
            byte[] arrayLevel = new byte[sizeLevelSettings * 4];
            ControllerSettingsSmartTRK_v3 settingsSmart = new ControllerSettingsSmartTRK_v3();
            byte[] arraySmart;
            ControllerSettingsMechTRK settingsMech = new ControllerSettingsMechTRK();
            byte[] arrayMech;


            // Each section is serialized by its own struct; its length comes from its ToArray
            // result, and those lengths drive every offset below.
            settingsGsm.SetFromDatabase(modem, info);
            byte[] arrayGSM = settingsGsm.ToArray();

            settingsSvoyClub.SetFromDatabase(mech, price);
            byte[] arraySvoyClub = settingsSvoyClub.ToArray();

            settingsCriticalLevel.SetFromDatabase(controller);
            byte[] arrayCriticalLevel = settingsCriticalLevel.ToArray();

            // Reads indexes 0 to 3, so both meter lists need at least four entries, or the indexer
            // throws ArgumentOutOfRangeException.
            for (int i = 0; i < 4; i++)
            {
                ControllerSettingsLevelMeter settingsLevelSettings = new ControllerSettingsLevelMeter();
                settingsLevelSettings.SetFromDatabase(listLevelMeters[i], listLevelMeterParams[i]);

                Array.Copy(settingsLevelSettings.ToArray(), 0, arrayLevel, i * sizeLevelSettings, sizeLevelSettings);
            }
            // The smart TRK section takes only the first meter's parameters,
            // listLevelMeterParams[0], together with the other records.
            settingsSmart.SetFromDatabase(mech, smart, controller, listLevelMeterParams[0], info);
            arraySmart = settingsSmart.ToArray();

            settingsMech.SetFromDatabase(mech);
            arrayMech = settingsMech.ToArray();

            // Sections are packed back to back after two header bytes, so each offset is 2 plus
            // the lengths of the sections before it: with a 40-byte GSM block, SvoyClub starts at
            // 42.
            byte[] arrayBytes = new byte[2 + arrayGSM.Length + arraySvoyClub.Length + arrayCriticalLevel.Length + arrayLevel.Length + arraySmart.Length + arrayMech.Length];
            // The header bytes 14 and 2 match the 0x0E, 0x02 pair that SetSettingsController
            // expects in its reply.
            arrayBytes[0] = 14;
            arrayBytes[1] = 2;
            Array.Copy(arrayGSM, 0, arrayBytes, 2, arrayGSM.Length);
            Array.Copy(arraySvoyClub, 0, arrayBytes, 2 + arrayGSM.Length, arraySvoyClub.Length);
            Array.Copy(arrayCriticalLevel, 0, arrayBytes, 2 + arrayGSM.Length + arraySvoyClub.Length, arrayCriticalLevel.Length);
            Array.Copy(arrayLevel, 0, arrayBytes, 2 + arrayGSM.Length + arraySvoyClub.Length + arrayCriticalLevel.Length, arrayLevel.Length);
            Array.Copy(arraySmart, 0, arrayBytes, 2 + arrayGSM.Length + arraySvoyClub.Length + arrayCriticalLevel.Length + arrayLevel.Length, arraySmart.Length);
            Array.Copy(arrayMech, 0, arrayBytes, 2 + arrayGSM.Length + arraySvoyClub.Length + arrayCriticalLevel.Length + arrayLevel.Length + arraySmart.Length, arrayMech.Length);

            // The CRC covers only the settings after the two-byte header, so the header never
            // affects the comparison with hashConfiguration.
            byte[] arrayCrc32 = new byte[arrayBytes.Length - 2]; Array.Copy(arrayBytes, 2, arrayCrc32, 0, arrayCrc32.Length);
            if (Crc32Algorithm.Compute(arrayCrc32) != hashConfiguration) { return false; }
            return true;
        }
        /// <summary>
        /// Builds the same image as GetSettingsController_noRun and returns true at once when the
        /// CRCs match. On a mismatch it asks the controller for its settings, writes them into the
        /// ref records and returns false, so false means either the connection failed or the
        /// records were overwritten.
        /// </summary>
        public override bool GetSettingsController(ref DbController controller, ref FendevikDbModem modem, ref List<FendevikDbSmartTRK> smart, ref DbTRK_mechanical mech, ref List<DbLevelMeters> listLevelMeters, ref List<FendevikDbLevelMeterParams> listLevelMeterParams, ref FendevikDbControllerInfo info, ref FendevikDbPrinter printer, int price, uint hashConfiguration)
        {
            ControllerSettingsGSM settingsGsm = new ControllerSettingsGSM();
            ControllerSettingsSvoyClub settingsSvoyClub = new ControllerSettingsSvoyClub();
            ControllerSettingsCriticalLevel settingsCriticalLevel = new ControllerSettingsCriticalLevel();
            int sizeLevelSettings = Marshal.SizeOf(typeof(ControllerSettingsLevelMeter));
            byte[] arrayLevel = new byte[sizeLevelSettings * 4];
            ControllerSettingsSmartTRK_v3 settingsSmart = new ControllerSettingsSmartTRK_v3();
            byte[] arraySmart;
            ControllerSettingsMechTRK settingsMech = new ControllerSettingsMechTRK();
            byte[] arrayMech;


            settingsGsm.SetFromDatabase(modem, info);
            byte[] arrayGSM = settingsGsm.ToArray();

            settingsSvoyClub.SetFromDatabase(mech, price);
            byte[] arraySvoyClub = settingsSvoyClub.ToArray();

            settingsCriticalLevel.SetFromDatabase(controller);
            byte[] arrayCriticalLevel = settingsCriticalLevel.ToArray();

            for (int i = 0; i < 4; i++)
            {
                ControllerSettingsLevelMeter settingsLevelSettings = new ControllerSettingsLevelMeter();
                settingsLevelSettings.SetFromDatabase(listLevelMeters[i], listLevelMeterParams[i]);

                Array.Copy(settingsLevelSettings.ToArray(), 0, arrayLevel, i * sizeLevelSettings, sizeLevelSettings);
            }
            settingsSmart.SetFromDatabase(mech, smart, controller, listLevelMeterParams[0], info);
            arraySmart = settingsSmart.ToArray();

            settingsMech.SetFromDatabase(mech);
            arrayMech = settingsMech.ToArray();

            byte[] arrayBytes = new byte[2 + arrayGSM.Length + arraySvoyClub.Length + arrayCriticalLevel.Length + arrayLevel.Length + arraySmart.Length + arrayMech.Length];
            arrayBytes[0] = 14;
            arrayBytes[1] = 2;
            Array.Copy(arrayGSM, 0, arrayBytes, 2, arrayGSM.Length);
            Array.Copy(arraySvoyClub, 0, arrayBytes, 2 + arrayGSM.Length, arraySvoyClub.Length);
            Array.Copy(arrayCriticalLevel, 0, arrayBytes, 2 + arrayGSM.Length + arraySvoyClub.Length, arrayCriticalLevel.Length);
            Array.Copy(arrayLevel, 0, arrayBytes, 2 + arrayGSM.Length + arraySvoyClub.Length + arrayCriticalLevel.Length, arrayLevel.Length);
            Array.Copy(arraySmart, 0, arrayBytes, 2 + arrayGSM.Length + arraySvoyClub.Length + arrayCriticalLevel.Length + arrayLevel.Length, arraySmart.Length);
            Array.Copy(arrayMech, 0, arrayBytes, 2 + arrayGSM.Length + arraySvoyClub.Length + arrayCriticalLevel.Length + arrayLevel.Length + arraySmart.Length, arrayMech.Length);

            byte[] arrayCrc32 = new byte[arrayBytes.Length - 2]; Array.Copy(arrayBytes, 2, arrayCrc32, 0, arrayCrc32.Length);

            // The computed hash is kept in a variable so the log line can show both values on a
            // mismatch.
            uint hashConfigurationMy = Crc32Algorithm.Compute(arrayCrc32);
            if (hashConfigurationMy != hashConfiguration)
            {
                FormMain._logger.Debug("GetSettingsController hash!={0}, My hash={1}", hashConfiguration, hashConfigurationMy);

                // If the connection can't be opened, the method returns false and leaves all ref
                // records unchanged.
                if (!OpenConnection())
                {
                    return false;
                }

                // The request carries only the two command bytes; indexCommand and IV come from
                // the shared link object, so the request uses that link's current values.
                var packetOpenPK = new CryptPacket
                (new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new byte[] { 0x0E, 0x01 }, _dataLinkProtocol.IV));

                // Passes the label used in log output, the number 304 and the expected pair 0x0E,
                // 0x01 to DoExchange, which returns the reply packet that is parsed below.
                var packet = _dataLinkProtocol.DoExchange(packetOpenPK, true, "GetSettingsController - 14.1", 304, new byte[] { 0x0E, 0x01 });

                FormMain._logger.Debug("GetSettingsController - 14.1 Answer: " + GetData(packet));
                int sizeStruct = Marshal.SizeOf(typeof(ControllerSettingsGSM));
                byte[] arrayDataGSM = new byte[sizeStruct];

                // The settings start at byte 5 of the reply's Data and are read in the same order
                // as the image is built, with each block's size taken from Marshal.SizeOf.
                int index = 5;
                // Array.Copy throws ArgumentException if the reply is shorter than index plus the
                // block size, so a short reply stops the parse before any record is changed.
                Array.Copy(packet.Data, index, arrayDataGSM, 0, sizeStruct);
                
                FormMain._logger.Debug("GSM" + GetData(arrayDataGSM));
                index += sizeStruct;
                ControllerSettingsGSM gsm = ControllerSettingsGSM.FromBytes(arrayDataGSM);

                sizeStruct = Marshal.SizeOf(typeof(ControllerSettingsSvoyClub));
                byte[] arrayDataSvoyClub = new byte[sizeStruct];
                Array.Copy(packet.Data, index, arrayDataSvoyClub, 0, sizeStruct);

                FormMain._logger.Debug("SVOYCLUB" + GetData(arrayDataSvoyClub));
                index += sizeStruct;
                ControllerSettingsSvoyClub svoyClub = ControllerSettingsSvoyClub.FromBytes(arrayDataSvoyClub);

                sizeStruct = Marshal.SizeOf(typeof(ControllerSettingsCriticalLevel));
                byte[] arrayDatacritic = new byte[sizeStruct];
                Array.Copy(packet.Data, index, arrayDatacritic, 0, sizeStruct);

                FormMain._logger.Debug("LEVELCRITIC" + GetData(arrayDatacritic));
                index += sizeStruct;
                ControllerSettingsCriticalLevel critic = ControllerSettingsCriticalLevel.FromBytes(arrayDatacritic);
                sizeStruct = Marshal.SizeOf(typeof(ControllerSettingsLevelMeter));
                // The four meter blocks follow one after another, each of the same size, as in the
                // image built above.
                ControllerSettingsLevelMeter[] list = new ControllerSettingsLevelMeter[4];

                for (int i = 0; i < 4; i++)
                {
                    byte[] arrayData = new byte[sizeStruct];
                    Array.Copy(packet.Data, index, arrayData, 0, sizeStruct);

                    FormMain._logger.Debug("ARRAY LEVEL" + GetData(arrayData));
                    index += sizeStruct;
                    list[i] = ControllerSettingsLevelMeter.FromBytes(arrayData);
                }


                // The smart TRK block uses the v3 struct, so its size and layout must match
                // ControllerSettingsSmartTRK_v3 in the image.
                sizeStruct = Marshal.SizeOf(typeof(ControllerSettingsSmartTRK_v3));
                byte[] arraydataSmart = new byte[sizeStruct];
                Array.Copy(packet.Data, index, arraydataSmart, 0, sizeStruct);

                FormMain._logger.Debug("smart" + GetData(arraydataSmart));
                index += sizeStruct;
                ControllerSettingsSmartTRK_v3 TrkSmart = ControllerSettingsSmartTRK_v3.FromBytes(arraydataSmart);
                sizeStruct = Marshal.SizeOf(typeof(ControllerSettingsMechTRK));
                byte[] arrayDataMech = new byte[sizeStruct];
                Array.Copy(packet.Data, index, arrayDataMech, 0, sizeStruct);
                FormMain._logger.Debug("mech" + GetData(arrayDataMech));

                index += sizeStruct;
                ControllerSettingsMechTRK TrkMech = ControllerSettingsMechTRK.FromBytes(arrayDataMech);
                FormMain._logger.Debug("ID_FUEL=" + TrkMech.TypeFuel);
                FormMain._logger.Debug("ID_FUEL svoyclub=" + mech.SvoyClubFuelType);

                // Nothing is written to the records until every block has been parsed, so a failed
                // parse leaves the database objects as they were.
                gsm.SetInDatabase(ref modem, ref info);
                svoyClub.SetInDatabase(ref mech);
                for (int i = 0; i < 4; i++)
                {
                    // A list element can't be passed by ref, so each entry is copied into a local,
                    // updated, and stored back at the same index.
                    DbLevelMeters settings = listLevelMeters[i];
                    FendevikDbLevelMeterParams settingsParams = listLevelMeterParams[i];
                    list[i].SetInDatabase(ref settings, ref settingsParams);
                    listLevelMeters[i] = settings;
                    listLevelMeterParams[i] = settingsParams;
                }
                // Only the first meter's parameters are passed to the smart TRK, as in the image,
                // and are written back to index 0 after the call.
                critic.SetInDatabase(ref controller);
                FendevikDbLevelMeterParams params_1 = listLevelMeterParams[0];
                TrkSmart.SetInDatabase(ref mech, ref smart, ref controller, ref params_1, ref info);
                listLevelMeterParams[0] = params_1;
                // svoyClub, TrkSmart and TrkMech all write into mech; if two of them set the same
                // field, the value from the later call stays.
                TrkMech.SetInDatabase(ref mech);
                // Returns false after a successful read, which tells the caller that the hashes
                // differed and the database records now hold the controller's values.
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds the image from the given records and sends it only when its CRC differs from
        /// hashConfiguration. It returns false only when the connection fails; isRestart reports
        /// the controller's reply flag.
        /// </summary>
        public override bool SetSettingsController(DbController controller, FendevikDbModem modem, List<FendevikDbSmartTRK> smart, DbTRK_mechanical mech, List<DbLevelMeters> listLevelMeters, List<FendevikDbLevelMeterParams> listLevelMeterParams, FendevikDbControllerInfo info, FendevikDbPrinter printer, int Price, out bool isRestart, uint hashConfiguration)
        {
            if (info.VersionStructConfigaration > 1 && info.VersionStructConfigaration < 0)
            {
                throw new DataLinkProtocol2Exception("Не верная конфигурация для записи в контроллер. Пожалуйста обновите программу!", 100);
            }

            // Set before any other step so that isRestart has a value on every return path,
            // including a match or a failed connection.
            isRestart = false;

            ControllerSettingsGSM settingsGsm = new ControllerSettingsGSM();
            ControllerSettingsSvoyClub settingsSvoyClub = new ControllerSettingsSvoyClub();
            ControllerSettingsCriticalLevel settingsCriticalLevel = new ControllerSettingsCriticalLevel();
            int sizeLevelSettings = Marshal.SizeOf(typeof(ControllerSettingsLevelMeter));
            byte[] arrayLevel = new byte[sizeLevelSettings * 4];
            ControllerSettingsSmartTRK_v3 settingsSmart = new ControllerSettingsSmartTRK_v3();
            byte[] arraySmart;
            ControllerSettingsMechTRK settingsMech = new ControllerSettingsMechTRK();
            byte[] arrayMech;


            settingsGsm.SetFromDatabase(modem, info);
            byte[] arrayGSM = settingsGsm.ToArray();

            settingsSvoyClub.SetFromDatabase(mech, Price);
            byte[] arraySvoyClub = settingsSvoyClub.ToArray();

            settingsCriticalLevel.SetFromDatabase(controller);
            byte[] arrayCriticalLevel = settingsCriticalLevel.ToArray();

            for (int i = 0; i < 4; i++)
            {
                ControllerSettingsLevelMeter settingsLevelSettings = new ControllerSettingsLevelMeter();
                settingsLevelSettings.SetFromDatabase(listLevelMeters[i], listLevelMeterParams[i]);

                Array.Copy(settingsLevelSettings.ToArray(), 0, arrayLevel, i * sizeLevelSettings, sizeLevelSettings);
            }
            settingsSmart.SetFromDatabase(mech, smart, controller, listLevelMeterParams[0],info);
            arraySmart = settingsSmart.ToArray();

            settingsMech.SetFromDatabase(mech);
            arrayMech = settingsMech.ToArray();

            // The image must keep this header and section order, which is the order
            // GetSettingsController reads and the one that gives matching CRCs.
            byte[] arrayBytes = new byte[2 + arrayGSM.Length + arraySvoyClub.Length + arrayCriticalLevel.Length + arrayLevel.Length + arraySmart.Length + arrayMech.Length];
            arrayBytes[0] = 14;
            arrayBytes[1] = 2;
            Array.Copy(arrayGSM, 0, arrayBytes, 2, arrayGSM.Length);
            Array.Copy(arraySvoyClub, 0, arrayBytes, 2 + arrayGSM.Length, arraySvoyClub.Length);
            Array.Copy(arrayCriticalLevel, 0, arrayBytes, 2 + arrayGSM.Length + arraySvoyClub.Length, arrayCriticalLevel.Length);
            Array.Copy(arrayLevel, 0, arrayBytes, 2 + arrayGSM.Length + arraySvoyClub.Length + arrayCriticalLevel.Length, arrayLevel.Length);
            Array.Copy(arraySmart, 0, arrayBytes, 2 + arrayGSM.Length + arraySvoyClub.Length + arrayCriticalLevel.Length + arrayLevel.Length, arraySmart.Length);
            Array.Copy(arrayMech, 0, arrayBytes, 2 + arrayGSM.Length + arraySvoyClub.Length + arrayCriticalLevel.Length + arrayLevel.Length + arraySmart.Length, arrayMech.Length);

            byte[] arrayCrc32 = new byte[arrayBytes.Length - 2]; Array.Copy(arrayBytes, 2, arrayCrc32, 0, arrayCrc32.Length);

            // When the hashes match, the controller already holds this configuration, nothing is
            // sent, and the method returns true.
            uint hashConfigurationMy = Crc32Algorithm.Compute(arrayCrc32);
            if (hashConfigurationMy != hashConfiguration)
            {
                FormMain._logger.Debug("SetSettingsController hash!={0}, My hash={1}", hashConfiguration, hashConfigurationMy);
                if (!OpenConnection())
                {
                    return false;
                }

                // Sends the whole image, header included, while the CRC above covers only the part
                // after the header.
                var settingsPackLevel = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, arrayBytes, _dataLinkProtocol.IV));
                // The expected pair 0x0E, 0x02 matches the image's own header bytes; 16 is passed
                // on to DoExchange as given.
                var packetData = _dataLinkProtocol.DoExchange(settingsPackLevel, true, "SetSettingsController - 14.2", 16, new byte[] { 0x0E, 0x02 });
                // Byte 5 of the reply's Data is the first byte after the same five-byte offset
                // used when reading; a value of 1 sets isRestart, any other value leaves it false.
                isRestart = packetData.Data[5] == 1;
            }

            // Also returned when nothing was sent, so true means only that the controller's hash
            // matched or the write exchange finished.
            return true;
        }
    }
}
