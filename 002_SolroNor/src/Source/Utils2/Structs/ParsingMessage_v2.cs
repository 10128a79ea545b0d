/*
 * Turns one journal record received from a controller into text. Byte 0 of DataMessage picks the
 * message class, byte 1 picks the subtype, and the payload starts at byte 2. The first Parsing
 * overload builds a localized line and a display colour, and hands fuelling and level-meter
 * payloads to MessageFuelling and MessageLevelMeter_v2 for their own text. The second overload
 * writes fixed English text and, for some subtypes, also returns a decoded record through out
 * parameters: a controller event, a filling or level-meter data, together with a totalizer and a
 * filling id. Both overloads are static and read only their arguments plus the shared
 * FormMain._loc lookup.
 */
using SolroNor.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Holds only the two static Parsing overloads and no fields, so calls share no state with each
    /// other.
    /// </summary>
    public class ParsingMessage_v2
    {
        /// <summary>
        /// Парсинг данных входящих с устройства
        /// </summary>
        public static string Parsing(FendevikDbJournalMessage_v2 message, List<DbUsers> listUsers, List<FendevikDbCars> listCars, out Color color, ref FendevikDB db)
        {
            // White is kept unless a branch overrides it. Reserved sets grey, UpdateAndSetting
            // green-yellow, UpdateRTC orange-red, Error red and Fuelling yellow.
            color = Color.White;
            // Every outer case below, default included, assigns msg afresh, so the returned text
            // always starts with whatever that case sets.
            string msg = FormMain._loc.GetString("MSG_Unknown");
            // DataMessage must hold at least two bytes because bytes 0 and 1 are indexed directly.
            // An empty array throws IndexOutOfRangeException here.
            switch ((DecivePacketSqlQueryType)message.DataMessage[0])
            {
                /// Зарезервированно                                            (Номер сообщения: 00 ) 
                case DecivePacketSqlQueryType.Reserved:
                    // Reserved records start from empty text in grey. An unrecognised reserved
                    // subtype therefore returns an empty string.
                    msg = "";
                    color = Color.Gray;
                    switch ((DecivePacketSqlQueryReservedType)message.DataMessage[1])
                    {
                        /// Ошибка   
                        case DecivePacketSqlQueryReservedType.Error:
                            UInt16 errorLine = BitConverter.ToUInt16(message.DataMessage, 2);
                            // The FatalError block starts at byte 2 and its length comes from
                            // Marshal.SizeOf, so the copy follows the struct's marshalled size.
                            // DataMessage must hold two more bytes than that size or Array.Copy
                            // throws.
                            Int32 buff_size = Marshal.SizeOf(typeof(FatalError));
                            byte[] st = new byte[buff_size];
                            Array.Copy(message.DataMessage, 2, st, 0, buff_size);
                            FatalError fe = FatalError.FromBytes(st);

                            // The NUL padding of the fixed-size file name is removed before
                            // formatting. MSG0 receives the line, the file name and a newline, in
                            // that order.
                            msg += String.Format(FormMain._loc.GetString("MSG0"), fe.Line, fe.file.Replace("\0", ""), Environment.NewLine);
                            break;
                        case DecivePacketSqlQueryReservedType.TextComment:
                            // A comment is a fixed 48-byte field after the two header bytes, so
                            // this subtype needs at least 50 bytes of data.
                            byte[] text = new byte[48];
                            Array.Copy(message.DataMessage, 2, text, 0, 48);

                            // Encoding.ASCII turns any byte above 127 into '?'. Removing every NUL
                            // turns "Tank 2" followed by 42 zero bytes into just "Tank 2".
                            msg += Encoding.ASCII.GetString(text).Replace("\0", "");
                            break;
                    }

                    break;
                /// Системные                                                   (Номер сообщения: 01 ) 
                case DecivePacketSqlQueryType.System:
                    // System records start from empty text and stay white unless the subtype sets
                    // a colour. An unrecognised subtype returns an empty string.
                    msg = "";
                    switch ((DecivePacketSqlQuerySystemType)message.DataMessage[1])
                    {
                        /// Обновление                                                  (Номер сообщения записи в журнале: 01-00) 
                        case DecivePacketSqlQuerySystemType.Updating:
                            msg += FormMain._loc.GetString("MSG1");
                            break;
                        /// Состояние клапана                                           (Номер сообщения записи в журнале: 01-01) 
                        case DecivePacketSqlQuerySystemType.CloseOpenValve:
                            // Byte 2 is printed as a number and byte 3 picks the word. Zero gives
                            // the MSG_Close text and any other value gives MSG_Opening, so 0x01
                            // and 0xFF read the same.
                            msg += string.Format(FormMain._loc.GetString("MSG2"), message.DataMessage[2], message.DataMessage[3] == 0 ? FormMain._loc.GetString("MSG_Close") : FormMain._loc.GetString("MSG_Opening"), Environment.NewLine);
                            break;
                        /// Обновление и настройка                                      (Номер сообщения записи в журнале: 01-02) 
                        case DecivePacketSqlQuerySystemType.UpdateAndSetting:
                            msg += String.Format(FormMain._loc.GetString("MSG3"));
                            color = Color.GreenYellow;
                            // The firmware block is a fixed 48 bytes from offset 2, so DataMessage
                            // needs at least 50 bytes. FirmwareInfoStartUp supplies the rest of
                            // the text.
                            byte[] fir = new byte[48];
                            Array.Copy(message.DataMessage, 2, fir, 0, 48);
                            FirmwareInfoStartUp firmware_obj = FirmwareInfoStartUp.FromBytes(fir);
                            msg += firmware_obj.ParsingFirmwareInfo();
                            break;
                        /// Обновление дополнительного контроллера                      (Номер сообщения записи в журнале: 01-03) 
                        case DecivePacketSqlQuerySystemType.UpdateAdditionalController:
                            // The UInt16 is read from bytes 2–3 in the host's byte order, which is
                            // little-endian on common platforms. Bytes 0x05 0x01 give 261.
                            UInt16 version2 = BitConverter.ToUInt16(message.DataMessage, 2);
                            msg += String.Format(FormMain._loc.GetString("MSG4"), version2);
                            break;
                        /// Обновление RTC                                              (Номер сообщения записи в журнале: 01-04) 
                        case DecivePacketSqlQuerySystemType.UpdateRTC:
                            color = Color.OrangeRed;
                            // Each timer is a raw UInt16 divided by 10000, so a stored 12345 shows
                            // as 1.2345 and the largest value, 65535, shows as 6.5535.
                            float oldTimer = BitConverter.ToUInt16(message.DataMessage, 2) / 10000f;
                            float newTimer = BitConverter.ToUInt16(message.DataMessage, 4) / 10000f;
                            // The layout after the header is old timer at 2, new timer at 4, old
                            // offset at 6 and new offset at 8, each two bytes, then a four-byte
                            // seconds count at 10. The record therefore needs at least 14 bytes.
                            UInt16 oldOffset = BitConverter.ToUInt16(message.DataMessage, 6);
                            UInt16 newOffset = BitConverter.ToUInt16(message.DataMessage, 8);
                            UInt32 seconds = BitConverter.ToUInt32(message.DataMessage, 10);

                            // The arguments go new before old: new timer, old timer, new offset,
                            // old offset, then seconds. MSG5's placeholders must follow that
                            // order.
                            msg += String.Format(FormMain._loc.GetString("MSG5"), newTimer, oldTimer, newOffset, oldOffset, seconds);
                            break;
                        /// Установка времени                                           (Номер сообщения записи в журнале: 01-05) 
                        case DecivePacketSqlQuerySystemType.InstallationTime:
                            // Two signed 64-bit second counts sit at bytes 2–9 and 10–17, so
                            // DataMessage needs at least 18 bytes.
                            Int64 begin_time = BitConverter.ToInt64(message.DataMessage, 2);
                            Int64 end_time = BitConverter.ToInt64(message.DataMessage, 10);
                            // Seconds are added to 1970-01-01 00:00 with Unspecified kind, so no
                            // time-zone shift is applied; 86400 gives 2 January 1970 at midnight.
                            // A count that lands outside DateTime's range makes AddSeconds throw
                            // ArgumentOutOfRangeException.
                            DateTime beginDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds(begin_time);
                            DateTime endDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds(end_time);
                            // The short-date and long-time patterns of the current culture decide
                            // how both moments look.
                            msg += String.Format(FormMain._loc.GetString("MSG6"), beginDate.ToShortDateString(), beginDate.ToLongTimeString(), endDate.ToShortDateString(), endDate.ToLongTimeString(), Environment.NewLine);
                            break;
                        /// Автосохранение                                              (Номер сообщения записи в журнале: 01-06) 
                        case DecivePacketSqlQuerySystemType.AutoSaveLevelMeter:
                            byte[] stAutoSave = new byte[48];
                            // The payload after the header goes into a zeroed 48-byte buffer, so a
                            // shorter payload leaves zeros at the end. A payload longer than 48
                            // bytes makes Array.Copy throw ArgumentException.
                            Array.Copy(message.DataMessage, 2, stAutoSave, 0, message.DataMessage.Length - 2);
                            MessageLevelMeter_v2 autosavest = MessageLevelMeter_v2.FromBytes(stAutoSave);
                            DbLevelMetersData levelmeteAutoSave = new DbLevelMetersData();
                            msg += String.Format(FormMain._loc.GetString("MSG7"), Environment.NewLine);
                            // The record's timestamp, seconds since 1970, is turned into DateTime
                            // ticks for the level-meter parser, and null is passed where the
                            // second overload passes the database. Only the returned text is
                            // appended to msg.
                            msg += autosavest.ParsingAutoSave(null, new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds(message.TimeDateMessage).Ticks, message.IdController, out levelmeteAutoSave);
                            break;
                        case DecivePacketSqlQuerySystemType.RtcBatteryStatus:
                            // Byte 3 is passed to MSG8 ahead of byte 2, so the template's first
                            // placeholder shows byte 3.
                            msg += String.Format(FormMain._loc.GetString("MSG8"), message.DataMessage[3], message.DataMessage[2], Environment.NewLine);
                            break;
                    }
                    break;
                /// Ошибки                                                      (Номер сообщения: 02 ) 
                case DecivePacketSqlQueryType.Error:
                    // Error records begin with the MSG9 prefix in red. An unrecognised error
                    // subtype returns just that prefix.
                    msg = FormMain._loc.GetString("MSG9");
                    color = Color.Red;
                    switch ((DecivePacketSqlQueryErrorType)message.DataMessage[1])
                    {
                        case DecivePacketSqlQueryErrorType.FatalError:
                            msg += FormMain._loc.GetString("MSG10");
                            UInt16 errorLine2 = BitConverter.ToUInt16(message.DataMessage, 2);
                            // This uses the same FatalError layout as the reserved error case:
                            // Marshal.SizeOf bytes from offset 2, with the file name's NUL padding
                            // trimmed before output.
                            Int32 buff_size2 = Marshal.SizeOf(typeof(FatalError));
                            byte[] st2 = new byte[buff_size2];
                            Array.Copy(message.DataMessage, 2, st2, 0, buff_size2);
                            FatalError fe2 = FatalError.FromBytes(st2);
                            msg += String.Format(FormMain._loc.GetString("MSG11"), fe2.Line, fe2.file.Replace("\0", ""), Environment.NewLine);
                            break;
                    }
                    break;
                /// Операции                                                    (Номер сообщения: 03 ) 
                case DecivePacketSqlQueryType.Fuelling:
                    msg = "";
                    byte[] stFuelling = new byte[48];
                    // One zeroed 48-byte buffer is filled before the subtype switch and shared by
                    // every fuelling subtype. A payload past 48 bytes throws, and a shorter one is
                    // zero-padded.
                    Array.Copy(message.DataMessage, 2, stFuelling, 0, message.DataMessage.Length - 2);
                    switch ((DecivePacketSqlQueryFuellingType)message.DataMessage[1])
                    {
                        /// Начало заправки                                             (Номер сообщения записи в журнале: 03-00) 
                        case DecivePacketSqlQueryFuellingType.StartFuelling:
                            // Each fuelling subtype adds its own heading first. It then appends
                            // the body from MessageFuelling.Fuelling, which receives the subtype
                            // byte and the user and car lists.
                            msg += String.Format(FormMain._loc.GetString("MSG12"), Environment.NewLine);
                            MessageFuelling startFuel = MessageFuelling.FromBytes(stFuelling);
                            msg += startFuel.Fuelling(message.DataMessage[1], listUsers, listCars);
                            break;
                        /// Конец заправки                                              (Номер сообщения записи в журнале: 03-01) 
                        case DecivePacketSqlQueryFuellingType.EndFuelling:
                            msg += String.Format(FormMain._loc.GetString("MSG13"), Environment.NewLine);
                            MessageFuelling endFuel = MessageFuelling.FromBytes(stFuelling);
                            msg += endFuel.Fuelling(message.DataMessage[1], listUsers, listCars);
                            break;
                        /// Конец заправки не подтвержден                               (Номер сообщения записи в журнале: 03-02) 
                        case DecivePacketSqlQueryFuellingType.EndFuellingUnconfirmed:
                            // This heading is a fixed English string, not a _loc lookup, so it
                            // does not change with the interface language.
                            msg += $"Fuelling stop unconfirmed{Environment.NewLine}";
                            MessageFuelling endFuelUnc = MessageFuelling.FromBytes(stFuelling);
                            msg += endFuelUnc.Fuelling(message.DataMessage[1], listUsers, listCars);
                            break;
                        /// Выдана доза                                                 (Номер сообщения записи в журнале: 03-03) 
                        case DecivePacketSqlQueryFuellingType.DropDise:
                            msg += String.Format(FormMain._loc.GetString("MSG14"), Environment.NewLine);
                            MessageFuelling dropDose = MessageFuelling.FromBytes(stFuelling);
                            msg += dropDose.Fuelling(message.DataMessage[1], listUsers, listCars);
                            break;
                        /// Отчет датчика уровня                                        (Номер сообщения записи в журнале: 03-04) 
                        case DecivePacketSqlQueryFuellingType.LevelMeter:
                            msg += String.Format(FormMain._loc.GetString("MSG15"), Environment.NewLine);
                            // Level-meter reports decode the shared buffer as MessageLevelMeter_v2
                            // instead of MessageFuelling. They pass the timestamp as ticks and
                            // null in place of a database.
                            MessageLevelMeter_v2 levMet = MessageLevelMeter_v2.FromBytes(stFuelling);
                            DbLevelMetersData levelmete = new DbLevelMetersData();
                            msg += levMet.Parsing(null, new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds(message.TimeDateMessage).Ticks, message.IdController, out levelmete);
                            break;
                        /// Транзакция SvoyClub Debit (подтверждение)                   (Номер сообщения записи в журнале: 03-05) 
                        case DecivePacketSqlQueryFuellingType.AccountOperationDebit:
                            msg += String.Format(FormMain._loc.GetString("MSG16"), Environment.NewLine);
                            MessageFuelling dropAccounOperation = MessageFuelling.FromBytes(stFuelling);
                            msg += dropAccounOperation.Fuelling(message.DataMessage[1], listUsers, listCars);
                            break;
                        /// Транзакция SvoyClub Return (подтверждение)                  (Номер сообщения записи в журнале: 03-06) 
                        case DecivePacketSqlQueryFuellingType.AccountOperationReturn:
                            msg += String.Format(FormMain._loc.GetString("MSG17"), Environment.NewLine);
                            MessageFuelling ReturnAccounOperation = MessageFuelling.FromBytes(stFuelling);
                            msg += ReturnAccounOperation.Fuelling(message.DataMessage[1], listUsers, listCars);
                            break;
                    }
                    // Yellow is set after the subtype switch, so it applies to every fuelling
                    // record. That includes unknown subtypes, which return an empty string.
                    color = Color.Yellow;
                    break;
                default:
                    // An unknown class reports the raw value of byte 0 through MSG_Unknown2, so a
                    // first byte of 7 fills the template with 7. The colour stays white.
                    msg = string.Format(FormMain._loc.GetString("MSG_Unknown2"), message.DataMessage[0]);
                    break;
            }

            return msg;
        }

        /// <summary>
        /// Парсинг нежно для старых версий микропрограммы и пульта
        /// </summary>
        public static string Parsing(FendevikDbJournalMessage_v2 message, DbTRK_mechanical mech, FendevikDbSmartTRK smart, out object pars, FendevikDB db, out uint total, out long IdFilling)
        {
            // All out parameters get defaults first so every path leaves them assigned: no parsed
            // object, a zero total, and -1 as the filling id. Only the two end-of-fuelling cases
            // replace the id.
            string msg = "";
            pars = null;
            total = 0;
            IdFilling = -1;

            // Dispatch uses the same byte-0 class and byte-1 subtype as the display overload, but
            // the text is fixed English and no colour is produced.
            switch ((DecivePacketSqlQueryType)message.DataMessage[0])
            {
                case DecivePacketSqlQueryType.Reserved:
                    // Reserved records yield empty text, and pars stays null.
                    msg = "";
                    break;
                case DecivePacketSqlQueryType.System:
                    // System records produce "Info " followed by subtype text. The RTC,
                    // time-setting, battery and extra-controller subtypes are not listed here, so
                    // they return "Info " alone with pars null.
                    msg = "Info ";
                    switch ((DecivePacketSqlQuerySystemType)message.DataMessage[1])
                    {
                        case DecivePacketSqlQuerySystemType.Updating: // 01-00 - Обновление
                            msg += "Erasing the log";
                            break;
                        case DecivePacketSqlQuerySystemType.CloseOpenValve: // 01-01 - Состояние клапана 
                            msg += "External sensor";
                            // The valve state becomes a controller event. Byte 2 is stored as
                            // EventIn and byte 3 becomes 1 when non-zero and 0 otherwise, dated by
                            // the record's timestamp in ticks from 1970.
                            FendevikDbControllerEvent controllerEvent1 = new FendevikDbControllerEvent()
                            {
                                EventDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds(message.TimeDateMessage).Ticks,
                                EventIn = message.DataMessage[2],
                                EventType = message.DataMessage[3] > 0 ? 1 : 0,
                                IdController = message.IdController,
                            };
                            pars = controllerEvent1;
                            break;
                        case DecivePacketSqlQuerySystemType.UpdateAndSetting: // 01-02 - Запуск
                            msg += "Turning on the controller ";
                            byte[] fir = new byte[48];
                            Array.Copy(message.DataMessage, 2, fir, 0, 48);
                            FirmwareInfoStartUp firmware_obj = FirmwareInfoStartUp.FromBytes(fir);
                            msg += firmware_obj.ParsingFirmwareInfo();
                            // The power-on event stores byte 2, which is also the first byte of
                            // the firmware block, as EventIn. It uses the same timestamp
                            // conversion as the valve event.
                            FendevikDbControllerEvent controllerEvent2 = new FendevikDbControllerEvent()
                            {
                                EventDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds(message.TimeDateMessage).Ticks,
                                EventIn = message.DataMessage[2],
                                EventType = (long)DbControllerEventType.PowerOn,
                                IdController = message.IdController,
                            };
                            pars = controllerEvent2;
                            break;
                        case DecivePacketSqlQuerySystemType.AutoSaveLevelMeter:
                            byte[] stAutoSave = new byte[48];
                            // Exactly 48 bytes are copied, so DataMessage must hold at least 50
                            // bytes. Here the database is passed to ParsingAutoSave and the
                            // level-meter record it produces is returned through pars.
                            Array.Copy(message.DataMessage, 2, stAutoSave, 0, 48);
                            MessageLevelMeter_v2 autosavest = MessageLevelMeter_v2.FromBytes(stAutoSave);
                            DbLevelMetersData levelmeteAutoSave = new DbLevelMetersData();
                            msg += autosavest.ParsingAutoSave(db, new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds(message.TimeDateMessage).Ticks, message.IdController, out levelmeteAutoSave);
                            pars = levelmeteAutoSave;
                            break;
                    }
                    break;
                /// Ошибки
                case DecivePacketSqlQueryType.Error:
                    // Error records give only "Error ", plus "Fatal" for a fatal error. The
                    // FatalError payload is not decoded on this path, and pars stays null.
                    msg = "Error ";
                    switch ((DecivePacketSqlQueryErrorType)message.DataMessage[1])
                    {
                        case DecivePacketSqlQueryErrorType.FatalError:
                            msg += "Fatal";
                            break;
                    }
                    break;
                /// Операции                                                    (Номер сообщения: 03 ) 
                case DecivePacketSqlQueryType.Fuelling:
                    msg = "Fuelling. ";
                    byte[] stFuelling = new byte[48];
                    // A fixed 48-byte copy is made before the subtype switch, so every fuelling
                    // record needs at least 50 bytes, even one whose subtype reads no payload.
                    Array.Copy(message.DataMessage, 2, stFuelling, 0, 48);
                    switch ((DecivePacketSqlQueryFuellingType)message.DataMessage[1])
                    {
                        /// Начало заправки                                             (Номер сообщения записи в журнале: 03-00) 
                        case DecivePacketSqlQueryFuellingType.StartFuelling:
                            msg += $"Fuelling start{Environment.NewLine}";
                            break;
                        /// Конец заправки                                              (Номер сообщения записи в журнале: 03-01) 
                        case DecivePacketSqlQueryFuellingType.EndFuelling:
                            // Only the two end-of-fuelling subtypes set IdFilling, total and pars.
                            // The id comes from the decoded payload and total is its totalizer
                            // cast to uint.
                            MessageFuelling endFuel = MessageFuelling.FromBytes(stFuelling);
                            IdFilling = endFuel.id;
                            msg += $"Fueling stop{Environment.NewLine}";
                            // GetDbFilling receives the raw message, the database and the mech and
                            // smart arguments, and builds the DbFillings record that is returned
                            // through pars.
                            DbFillings filling = endFuel.GetDbFilling(message, db, mech, smart);
                            pars = filling;
                            total = (uint)endFuel.totalizer;
                            break;
                        /// Конец заправки не подтвержден                               (Номер сообщения записи в журнале: 03-02) 
                        case DecivePacketSqlQueryFuellingType.EndFuellingUnconfirmed:
                            msg += $"Fueling stop unconfirmed{Environment.NewLine}";
                            // An unconfirmed stop is decoded and returned exactly like a confirmed
                            // one; only the text line differs.
                            MessageFuelling endFuelUnc = MessageFuelling.FromBytes(stFuelling);
                            IdFilling = endFuelUnc.id;
                            DbFillings fillingUnc = endFuelUnc.GetDbFilling(message, db, mech, smart);
                            pars = fillingUnc;
                            total = (uint)endFuelUnc.totalizer;
                            break;
                        /// Выдана доза                                                 (Номер сообщения записи в журнале: 03-03)
                        case DecivePacketSqlQueryFuellingType.DropDise:
                            // The dose, start and account-operation subtypes add text only, so
                            // IdFilling stays -1 and pars stays null.
                            msg += $"Input dose{Environment.NewLine}";
                            break;
                        /// Отчет датчика уровня                                        (Номер сообщения записи в журнале: 03-04)
                        case DecivePacketSqlQueryFuellingType.LevelMeter:
                            msg += $"Level sensor";
                            MessageLevelMeter_v2 levMet = MessageLevelMeter_v2.FromBytes(stFuelling);
                            DbLevelMetersData levelmete = new DbLevelMetersData();
                            // The level-meter report is decoded from the shared buffer with the
                            // database passed through, and the result is returned in pars. "Level
                            // sensor" has no trailing newline, so the parser's text follows it
                            // directly.
                            msg += levMet.Parsing(db, new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds(message.TimeDateMessage).Ticks, message.IdController, out levelmete);
                            pars = levelmete;
                            break;
                        /// Транзакция SvoyClub Debit (подтверждение)                   (Номер сообщения записи в журнале: 03-05)
                        case DecivePacketSqlQueryFuellingType.AccountOperationDebit:
                            msg += $"SvoyClub transaction debit{Environment.NewLine}";
                            break;
                        /// Транзакция SvoyClub Return (подтверждение)                  (Номер сообщения записи в журнале: 03-06)
                        case DecivePacketSqlQueryFuellingType.AccountOperationReturn:
                            msg += $"SvoyClub transaction return{Environment.NewLine}";
                            break;
                    }
                    break;
                default:
                    // An unknown class gets English text with the raw value of byte 0, such as
                    // "Unknown message [7]". The out parameters keep their defaults.
                    msg = string.Format("Unknown message [{0}]", message.DataMessage[0]);
                    break;
            }

            return msg;
        }
    }
}
