/*
 * Renders one controller journal record as text, reading byte 0 of DataMessage as the message
 * class, byte 1 as the subtype and the remaining bytes as payload. The first Parsing overload
 * returns localized text and a colour for display, and passes fuelling bodies to MessageFuelling
 * and level-meter bodies to MessageLevelMeter_v2_1. The second overload returns short English text
 * and, for valve, start-up, level-meter and end-of-fuelling records, a decoded object through
 * pars, with the totalizer and filling id set only when a fuelling ends. Neither overload keeps
 * state; both depend only on their arguments and the static FormMain._loc lookup.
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
    /// Contains only the two static Parsing overloads and no fields, so successive calls do not
    /// affect each other.
    /// </summary>
    public class ParsingMessage_v2_1
    {
        /// <summary>
        /// Парсинг данных входящих с устройства
        /// </summary>
        public static string Parsing(FendevikDbJournalMessage_v2 message, List<DbUsers> listUsers, List<FendevikDbCars> listCars, out Color color, ref FendevikDB db)
        {
            // The colour stays white unless a branch changes it. Reserved gives grey,
            // UpdateAndSetting green-yellow, UpdateRTC orange-red, Error red and Fuelling yellow.
            color = Color.White;
            // Each outer case below, including default, assigns msg again, so what is returned
            // always starts with that case's own prefix.
            string msg = FormMain._loc.GetString("MSG_Unknown");
            // Bytes 0 and 1 are indexed directly, so DataMessage needs at least two bytes. An
            // empty array throws IndexOutOfRangeException.
            switch ((DecivePacketSqlQueryType)message.DataMessage[0])
            {
                /// Зарезервированно                                            (Номер сообщения: 00 ) 
                case DecivePacketSqlQueryType.Reserved:
                    // Reserved records use empty starting text and grey. An unrecognised reserved
                    // subtype returns an empty string.
                    msg = "";
                    color = Color.Gray;
                    switch ((DecivePacketSqlQueryReservedType)message.DataMessage[1])
                    {
                        /// Ошибка   
                        case DecivePacketSqlQueryReservedType.Error:
                            UInt16 errorLine = BitConverter.ToUInt16(message.DataMessage, 2);
                            // The FatalError block is copied from byte 2 with a length of
                            // Marshal.SizeOf(FatalError), so DataMessage must hold two more bytes
                            // than the struct's marshalled size or Array.Copy throws.
                            Int32 buff_size = Marshal.SizeOf(typeof(FatalError));
                            byte[] st = new byte[buff_size];
                            Array.Copy(message.DataMessage, 2, st, 0, buff_size);
                            FatalError fe = FatalError.FromBytes(st);

                            // NUL padding is removed from the fixed-length file name. MSG0 gets
                            // the line, the name and a newline, in that order.
                            msg += String.Format(FormMain._loc.GetString("MSG0"), fe.Line, fe.file.Replace("\0", ""), Environment.NewLine);
                            break;
                        case DecivePacketSqlQueryReservedType.TextComment:
                            // The comment occupies a fixed 48-byte field after the header, so at
                            // least 50 data bytes are needed.
                            byte[] text = new byte[48];
                            Array.Copy(message.DataMessage, 2, text, 0, 48);

                            // Encoding.ASCII maps bytes above 127 to '?'. Removing every NUL turns
                            // "Pump A" followed by 42 zero bytes into "Pump A".
                            msg += Encoding.ASCII.GetString(text).Replace("\0", "");
                            break;
                    }

                    break;
                /// Системные                                                   (Номер сообщения: 01 ) 
                case DecivePacketSqlQueryType.System:
                    // System records start empty and stay white unless a subtype sets a colour. An
                    // unrecognised subtype returns an empty string.
                    msg = "";
                    switch ((DecivePacketSqlQuerySystemType)message.DataMessage[1])
                    {
                        /// Обновление                                                  (Номер сообщения записи в журнале: 01-00) 
                        case DecivePacketSqlQuerySystemType.Updating:
                            msg += FormMain._loc.GetString("MSG1");
                            break;
                        /// Состояние клапана                                           (Номер сообщения записи в журнале: 01-01) 
                        case DecivePacketSqlQuerySystemType.CloseOpenValve:
                            // Byte 2 is printed as a number, and byte 3 selects MSG_Close when it
                            // is zero and MSG_Opening for any other value. For example, 0x02 and
                            // 0x80 both read as opening.
                            msg += string.Format(FormMain._loc.GetString("MSG2"), message.DataMessage[2], message.DataMessage[3] == 0 ? FormMain._loc.GetString("MSG_Close") : FormMain._loc.GetString("MSG_Opening"), Environment.NewLine);
                            break;
                        /// Обновление и настройка                                      (Номер сообщения записи в журнале: 01-02) 
                        case DecivePacketSqlQuerySystemType.UpdateAndSetting:
                            msg += String.Format(FormMain._loc.GetString("MSG3"));
                            color = Color.GreenYellow;
                            // The firmware block is a fixed 48 bytes taken from offset 2, so
                            // DataMessage must hold at least 50 bytes. FirmwareInfoStartUp
                            // produces the rest of the line.
                            byte[] fir = new byte[48];
                            Array.Copy(message.DataMessage, 2, fir, 0, 48);
                            FirmwareInfoStartUp firmware_obj = FirmwareInfoStartUp.FromBytes(fir);
                            msg += firmware_obj.ParsingFirmwareInfo();
                            break;
                        /// Обновление дополнительного контроллера                      (Номер сообщения записи в журнале: 01-03) 
                        case DecivePacketSqlQuerySystemType.UpdateAdditionalController:
                            // The UInt16 comes from bytes 2–3 in host byte order, little-endian on
                            // common platforms. Bytes 0x10 0x00 give 16.
                            UInt16 version2 = BitConverter.ToUInt16(message.DataMessage, 2);
                            msg += String.Format(FormMain._loc.GetString("MSG4"), version2);
                            break;
                        /// Обновление RTC                                              (Номер сообщения записи в журнале: 01-04) 
                        case DecivePacketSqlQuerySystemType.UpdateRTC:
                            color = Color.OrangeRed;
                            // Timers are raw UInt16 values divided by 10000. A stored 5000 shows
                            // as 0.5 and the maximum 65535 as 6.5535.
                            float oldTimer = BitConverter.ToUInt16(message.DataMessage, 2) / 10000f;
                            float newTimer = BitConverter.ToUInt16(message.DataMessage, 4) / 10000f;
                            // After the header come the old timer at 2, new timer at 4, old offset
                            // at 6 and new offset at 8, each two bytes, then a four-byte seconds
                            // count at 10. That needs at least 14 bytes.
                            UInt16 oldOffset = BitConverter.ToUInt16(message.DataMessage, 6);
                            UInt16 newOffset = BitConverter.ToUInt16(message.DataMessage, 8);
                            UInt32 seconds = BitConverter.ToUInt32(message.DataMessage, 10);

                            // The arguments are ordered new timer, old timer, new offset, old
                            // offset, seconds, and MSG5's placeholders must match that order.
                            msg += String.Format(FormMain._loc.GetString("MSG5"), newTimer, oldTimer, newOffset, oldOffset, seconds);
                            break;
                        /// Установка времени                                           (Номер сообщения записи в журнале: 01-05) 
                        case DecivePacketSqlQuerySystemType.InstallationTime:
                            // The two signed 64-bit second counts occupy bytes 2–9 and 10–17, so
                            // DataMessage needs at least 18 bytes.
                            Int64 begin_time = BitConverter.ToInt64(message.DataMessage, 2);
                            Int64 end_time = BitConverter.ToInt64(message.DataMessage, 10);
                            // Seconds are added to 1970-01-01 00:00 with Unspecified kind, so no
                            // zone conversion takes place; 3600 gives 1 January 1970 at 01:00. A
                            // count outside DateTime's range makes AddSeconds throw
                            // ArgumentOutOfRangeException.
                            DateTime beginDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds(begin_time);
                            DateTime endDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds(end_time);
                            // Both moments are shown with the current culture's short-date and
                            // long-time patterns.
                            msg += String.Format(FormMain._loc.GetString("MSG6"), beginDate.ToShortDateString(), beginDate.ToLongTimeString(), endDate.ToShortDateString(), endDate.ToLongTimeString(), Environment.NewLine);
                            break;
                        /// Автосохранение                                              (Номер сообщения записи в журнале: 01-06) 
                        case DecivePacketSqlQuerySystemType.AutoSaveLevelMeter:
                            byte[] stAutoSave = new byte[48];
                            // The payload goes into a zeroed 48-byte buffer, so a shorter payload
                            // leaves trailing zeros. A payload longer than 48 bytes makes
                            // Array.Copy throw ArgumentException.
                            Array.Copy(message.DataMessage, 2, stAutoSave, 0, message.DataMessage.Length - 2);
                            // The auto-save payload is decoded as MessageLevelMeter_v2_1, which
                            // therefore sets the byte layout this record is read with.
                            MessageLevelMeter_v2_1 autosavest = MessageLevelMeter_v2_1.FromBytes(stAutoSave);
                            DbLevelMetersData levelmeteAutoSave = new DbLevelMetersData();
                            msg += String.Format(FormMain._loc.GetString("MSG7"), Environment.NewLine);
                            // The record's timestamp in seconds since 1970 is converted to ticks,
                            // and null stands where the second overload passes the database. Only
                            // the returned text is appended.
                            msg += autosavest.ParsingAutoSave(null, new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds(message.TimeDateMessage).Ticks, message.IdController, out levelmeteAutoSave);
                            break;
                        case DecivePacketSqlQuerySystemType.RtcBatteryStatus:
                            // MSG8 receives byte 3 before byte 2, so the first placeholder shows
                            // byte 3.
                            msg += String.Format(FormMain._loc.GetString("MSG8"), message.DataMessage[3], message.DataMessage[2], Environment.NewLine);
                            break;
                    }
                    break;
                /// Ошибки                                                      (Номер сообщения: 02 ) 
                case DecivePacketSqlQueryType.Error:
                    // Error records begin with the MSG9 prefix in red. An unrecognised error
                    // subtype returns only that prefix.
                    msg = FormMain._loc.GetString("MSG9");
                    color = Color.Red;
                    switch ((DecivePacketSqlQueryErrorType)message.DataMessage[1])
                    {
                        case DecivePacketSqlQueryErrorType.FatalError:
                            msg += FormMain._loc.GetString("MSG10");
                            UInt16 errorLine2 = BitConverter.ToUInt16(message.DataMessage, 2);
                            // The same FatalError layout as the reserved error case is used:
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
                    // A single zeroed 48-byte buffer is filled before the subtype switch and used
                    // by every fuelling subtype. A longer payload throws, and a shorter one is
                    // zero-padded.
                    Array.Copy(message.DataMessage, 2, stFuelling, 0, message.DataMessage.Length - 2);
                    switch ((DecivePacketSqlQueryFuellingType)message.DataMessage[1])
                    {
                        /// Начало заправки                                             (Номер сообщения записи в журнале: 03-00) 
                        case DecivePacketSqlQueryFuellingType.StartFuelling:
                            // Each fuelling subtype writes its heading, then appends
                            // MessageFuelling.Fuelling's text. That method receives the subtype
                            // byte together with the user and car lists.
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
                            // This heading is a fixed English string rather than a _loc lookup, so
                            // it stays English whatever the interface language.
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
                            // Level-meter reports read the shared buffer as
                            // MessageLevelMeter_v2_1. The timestamp is passed as ticks and null as
                            // the database.
                            MessageLevelMeter_v2_1 levMet = MessageLevelMeter_v2_1.FromBytes(stFuelling);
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
                    // Yellow is applied after the subtype switch, so every fuelling record gets
                    // it. An unknown subtype returns empty text in yellow.
                    color = Color.Yellow;
                    break;
                default:
                    // An unknown class shows the raw value of byte 0 through MSG_Unknown2, so a
                    // first byte of 9 fills the template with 9. The colour stays white.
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
            // Defaults are set before the switch so every path leaves the out parameters assigned:
            // pars null, total zero and IdFilling -1. Only the end-of-fuelling cases replace the
            // id.
            string msg = "";
            pars = null;
            total = 0;
            IdFilling = -1;

            // The dispatch is the same as in the display overload, on byte 0 and then byte 1, but
            // the text is fixed English and no colour is returned.
            switch ((DecivePacketSqlQueryType)message.DataMessage[0])
            {
                case DecivePacketSqlQueryType.Reserved:
                    // Reserved records give empty text, and pars remains null.
                    msg = "";
                    break;
                case DecivePacketSqlQueryType.System:
                    // System records yield "Info " plus subtype text. The RTC, time-setting,
                    // battery and extra-controller subtypes have no case here, so they return
                    // "Info " alone with pars null.
                    msg = "Info ";
                    switch ((DecivePacketSqlQuerySystemType)message.DataMessage[1])
                    {
                        case DecivePacketSqlQuerySystemType.Updating: // 01-00 - Обновление
                            msg += "Erasing the log";
                            break;
                        case DecivePacketSqlQuerySystemType.CloseOpenValve: // 01-01 - Состояние клапана 
                            msg += "External sensor";
                            // The valve record becomes a controller event with byte 2 as EventIn
                            // and byte 3 reduced to 1 if non-zero or 0 if zero. Its date is the
                            // record's timestamp converted to ticks from 1970.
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
                            // The power-on event uses byte 2, which is also the first byte of the
                            // firmware block, as EventIn, and the same timestamp conversion as the
                            // valve event.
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
                            // Exactly 48 bytes are copied, so at least 50 data bytes are required.
                            // The database is passed to ParsingAutoSave and the resulting
                            // level-meter data is returned through pars.
                            Array.Copy(message.DataMessage, 2, stAutoSave, 0, 48);
                            MessageLevelMeter_v2_1 autosavest = MessageLevelMeter_v2_1.FromBytes(stAutoSave);
                            DbLevelMetersData levelmeteAutoSave = new DbLevelMetersData();
                            msg += autosavest.ParsingAutoSave(db, new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds(message.TimeDateMessage).Ticks, message.IdController, out levelmeteAutoSave);
                            pars = levelmeteAutoSave;
                            break;
                    }
                    break;
                /// Ошибки
                case DecivePacketSqlQueryType.Error:
                    // Error records produce only "Error ", plus "Fatal" for a fatal error. The
                    // FatalError payload is not decoded here, and pars stays null.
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
                    // A fixed 48-byte copy happens before the subtype switch, so every fuelling
                    // record needs at least 50 bytes, even for subtypes that read no payload.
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
                            // The id comes from the decoded payload, and total is the payload's
                            // totalizer cast to uint.
                            MessageFuelling endFuel = MessageFuelling.FromBytes(stFuelling);
                            IdFilling = endFuel.id;
                            msg += $"Fueling stop{Environment.NewLine}";
                            // GetDbFilling builds the DbFillings record from the raw message, the
                            // database and the mech and smart arguments. The record is handed back
                            // through pars.
                            DbFillings filling = endFuel.GetDbFilling(message, db, mech, smart);
                            pars = filling;
                            total = (uint)endFuel.totalizer;
                            break;
                        /// Конец заправки не подтвержден                               (Номер сообщения записи в журнале: 03-02) 
                        case DecivePacketSqlQueryFuellingType.EndFuellingUnconfirmed:
                            msg += $"Fueling stop unconfirmed{Environment.NewLine}";
                            // An unconfirmed stop is decoded and returned the same way as a
                            // confirmed one; only the text line is different.
                            MessageFuelling endFuelUnc = MessageFuelling.FromBytes(stFuelling);
                            IdFilling = endFuelUnc.id;
                            DbFillings fillingUnc = endFuelUnc.GetDbFilling(message, db, mech, smart);
                            pars = fillingUnc;
                            total = (uint)endFuelUnc.totalizer;
                            break;
                        /// Выдана доза                                                 (Номер сообщения записи в журнале: 03-03)
                        case DecivePacketSqlQueryFuellingType.DropDise:
                            // The dose, start and account-operation subtypes only add text,
                            // leaving IdFilling at -1 and pars null.
                            msg += $"Input dose{Environment.NewLine}";
                            break;
                        /// Отчет датчика уровня                                        (Номер сообщения записи в журнале: 03-04)
                        case DecivePacketSqlQueryFuellingType.LevelMeter:
                            msg += $"Level sensor";
                            MessageLevelMeter_v2_1 levMet = MessageLevelMeter_v2_1.FromBytes(stFuelling);
                            DbLevelMetersData levelmete = new DbLevelMetersData();
                            // The level-meter report is decoded from the shared buffer with the
                            // database passed through, and the data is returned in pars. "Level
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
                    // An unknown class returns English text carrying the raw value of byte 0, such
                    // as "Unknown message [9]". The out parameters keep their defaults.
                    msg = string.Format("Unknown message [{0}]", message.DataMessage[0]);
                    break;
            }

            return msg;
        }
    }
}
