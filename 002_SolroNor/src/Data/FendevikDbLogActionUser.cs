/*
 * Records audit entries for edits made in the program. Each Update method compares an object's
 * state before and after an edit, builds a multi-line localized message that lists only the fields
 * that differ, and hands it to Insert. Insert stores one row in log_action_users, stamped with the
 * current user, IP address and local time. Every method except UpdatePrice stores only when
 * something differs. When a row is stored, the same text also goes to the Telegram bot if the bot
 * library is detected, the matching setting is on and the bot instance exists. UpdatePrice
 * compares nothing, always stores and never sends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using BLToolkit.DataAccess;
using BLToolkit.Data;
using BLToolkit.Data.Linq;
using BLToolkit.Mapping;
using System.Windows.Forms;
using SolroNor.TelegramBot;
using System.Resources;
namespace SolroNor.Data
{
    /// <summary>
    /// Row type for the log_action_users table. The five mapped properties at the end of the class
    /// are the columns. The static methods create and store instances of this same type, so the
    /// class is both the record and the code that writes it.
    /// </summary>
    [TableName("log_action_users")]
    public class FendevikDbLogActionUser
    {
        /// <summary>
        /// Формирует сообщение и записывает его в таблицу лог действия пользователя
        /// </summary>
        /// <param name="desc">Описание действия</param>
        public static void Insert(String desc)
        {

            // The time is read once, before the connection is opened, so any delay in connecting
            // does not move the stamp. It is local time (DateTime.Now, not UTC) and is later
            // stored as Ticks, the count of 100-nanosecond intervals since 0001-01-01. An action
            // one second later gets a value larger by 10,000,000.
            DateTime datetimeaction = DateTime.Now;

            // A new connection is opened for every entry and disposed when the using block ends.
            // Nothing is kept between calls, so any Update method can call Insert without
            // preparing anything first.
            using (FendevikDB DataContext = new FendevikDB())
            {
                // There is no catch here, so a failed insert is passed on to the caller after the
                // finally block closes the connection. In the Update methods, that means the
                // Telegram send placed after Insert is not reached, and the user sees whatever the
                // caller does with the exception.
                try
                {
                    // The record is filled from the argument and from static state read at the
                    // moment of the call. Id is left unassigned.
                    FendevikDbLogActionUser logAction = new FendevikDbLogActionUser();
                    logAction.Description = desc;
                    // User id and IP address come from FormMain's static members, not from the
                    // arguments. The entry is therefore attributed to whoever the main form holds
                    // as current when Insert runs. Both columns are marked NotNull in the mapping
                    // below.
                    logAction.idUser = FormMain.CurrentUserId;
                    logAction.IpAdress = FormMain.IpAddress;

                    logAction.Description = desc;
                    // Only the Int64 tick count is stored. new DateTime(value) turns it back into
                    // the same local time for display.
                    logAction.DateTimeAction = datetimeaction.Ticks;

                    // The mapper writes the object to the table named by TableName, using the
                    // column names given by the MapField attributes on the properties.
                    DataContext.Insert(logAction);

                }
                finally
                {
                    // Close runs even when Insert throws. The using block then disposes the same
                    // object.
                    DataContext.Close();
                }
            }
           

        }
        /// <summary>
        /// Формирует сообщение и записывает его в таблицу лог действия пользователя
        /// </summary>
        /// <param name="UserDO">Пользователь до обновления</param>
        /// <param name="UserPosle">Пользователь после обновления</param>
        public static void UpdateUser(DbUsers UserDO, DbUsers UserPosle)
        {
            // changeStr and msg both start as the same header: the localized UserUpdate text, a
            // space and the old full name. Each field that differs appends a line break, a
            // localized label and the old and new values in quotes. For example, renaming FullName
            // from "A" to "B" with nothing else changed gives the header, a line break, then the
            // ChangeName label followed by ("A" - "B"). The test at the end relies on msg growing
            // only through these appends. Both arguments must be non-null, because they are read
            // without checks.
            String changeStr = String.Format( FormMain._locAction.GetString("UserUpdate")+" "+UserDO.FullName);
            String msg = String.Format(FormMain._locAction.GetString("UserUpdate") + " " + UserDO.FullName);
            // The order of these checks sets the order of the lines in the stored message and in
            // the Telegram text. A new field added here appears in the message at the position
            // where its check is placed.
            if (UserDO.FullName != UserPosle.FullName)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeName") + " (\"{0}\" - \"{1}\")", UserDO.FullName, UserPosle.FullName);
            if (UserDO.ShortName != UserPosle.ShortName)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeShortName") + " (\"{0}\" - \"{1}\")", UserDO.ShortName, UserPosle.ShortName);
            if (UserDO.RfidKey != UserPosle.RfidKey)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeRFID") + " (\"{0}\" - \"{1}\")", UserDO.RfidKey, UserPosle.RfidKey);
            // Password changes, for both the controller password and the program password, add
            // only a label line. Neither value is written to the message, the database or
            // Telegram.
            if (UserDO.PasswordController != UserPosle.PasswordController)
                msg += "\r\n" + FormMain._locAction.GetString("ChangePasswordController");
            if (UserDO.PasswordSoft != UserPosle.PasswordSoft)
                msg += "\r\n" + FormMain._locAction.GetString("ChangePasswordSoft");
            // Organization is compared by IdOrg but shown by OrgName. An id change therefore
            // always adds a line, even if both organizations carry the same name and the line
            // shows two equal names.
            if (UserDO.IdOrg != UserPosle.IdOrg)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeOrg") + " (\"{0}\" - \"{1}\")", UserDO.OrgName, UserPosle.OrgName);
            // Same pattern: the raw UserType decides whether the line is added, and UserTypeString
            // supplies the readable text.
            if (UserDO.UserType != UserPosle.UserType)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeTypeUser") + " (\"{0}\" - \"{1}\")", UserDO.UserTypeString, UserPosle.UserTypeString);
            if (UserDO.DayLimit != UserPosle.DayLimit)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeLimit1") + " (\"{0}\" - \"{1}\")", UserDO.DayLimit, UserPosle.DayLimit);
            if (UserDO.MonthLimit != UserPosle.MonthLimit)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeLimit2") + " (\"{0}\" - \"{1}\")", UserDO.MonthLimit, UserPosle.MonthLimit);
            // The four role flags below are each compared on their own and shown with their values
            // as String.Format renders them, so several rights changed in one edit give several
            // lines.
            if (UserDO.AdminController != UserPosle.AdminController)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeRightRoleAdminTRK") + " (\"{0}\" - \"{1}\")", UserDO.AdminController, UserPosle.AdminController);
            if (UserDO.AdminFillTank != UserPosle.AdminFillTank)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeRightRoleFuelIntake") + " (\"{0}\" - \"{1}\")", UserDO.AdminFillTank, UserPosle.AdminFillTank);
            if (UserDO.AdminViewLevelMeters != UserPosle.AdminViewLevelMeters)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeRightRolePreviewLevelMeters") + " (\"{0}\" - \"{1}\")", UserDO.AdminViewLevelMeters, UserPosle.AdminViewLevelMeters);
            if (UserDO.AdminOffSirena != UserPosle.AdminOffSirena)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeRightRoleOffSirena") + " (\"{0}\" - \"{1}\")", UserDO.AdminOffSirena, UserPosle.AdminOffSirena);

            // Equal strings mean no comparison appended anything, so an edit that changed no
            // listed field is neither stored nor sent. A change only to a field not compared above
            // is also silent.
            if (changeStr != msg)
            {
                // Insert runs before the send. If storing fails, the exception leaves the method
                // and nothing is sent to Telegram.
                Insert(msg);
                // All three conditions must hold before sending: the bot library is detected, the
                // TelegramChangedUsersCarsOrgsSettings setting is on, and SingletonTelegram.Bot is
                // not null. The text sent is exactly the text stored.
                if(SolroNor.Source.Config.ProgramConfigTelegramBot.IsDllTelegramBot())// если библиотека обнаружена
                    if (SolroNor.Properties.Settings.Default.TelegramChangedUsersCarsOrgsSettings)//отсылать ли сообщение в Telegram
                        if(SingletonTelegram.Bot!=null)
                            SingletonTelegram.Bot.SendText(msg);
            }
        }
        /// <summary>
        /// Формирует сообщение и записывает его в таблицу лог действия пользователя
        /// </summary>
        /// <param name="carDo">Автомобиль до обновления</param>
        /// <param name="carPosle">Автомобиль после обновления</param>
        public static void UpdateCar(FendevikDbCars carDo, FendevikDbCars carPosle)
        {
            // The header carries the old number. After a number change, the entry is therefore
            // found under the previous number, and its ChangeNumber line gives the new one.
            String changeStr = String.Format(FormMain._locAction.GetString("CarUpdate") + " " + carDo.Number);
            String msg = String.Format(FormMain._locAction.GetString("CarUpdate") + " " + carDo.Number);
            if (carDo.Number != carPosle.Number)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeNumber") + " (\"{0}\" - \"{1}\")", carDo.Number, carPosle.Number);
            // Model and RFID key changes follow the same pattern, with old and new values in
            // quotes on their own lines.
            if (carDo.Model != carPosle.Model)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeModel") + " (\"{0}\" - \"{1}\")", carDo.Model, carPosle.Model);
            if (carDo.RfidKey != carPosle.RfidKey)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeRFID") + " (\"{0}\" - \"{1}\")", carDo.RfidKey, carPosle.RfidKey);
            // A password change adds a label only; no value is written.
            if (carDo.Password != carPosle.Password)
                msg += "\r\n" + FormMain._locAction.GetString("ChangePassword");
            // Compared by IdOrg and shown by OrgName, as for users.
            if (carDo.IdOrg != carPosle.IdOrg)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeOrg") + " (\"{0}\" - \"{1}\")", carDo.OrgName, carPosle.OrgName);
            if (carDo.DayLimit != carPosle.DayLimit)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeLimit1") + " (\"{0}\" - \"{1}\")", carDo.DayLimit, carPosle.DayLimit);
            if (carDo.MonthLimit != carPosle.MonthLimit)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeLimit2") + " (\"{0}\" - \"{1}\")", carDo.MonthLimit, carPosle.MonthLimit);

            // Cars use the same Telegram setting as users and organizations.
            if (changeStr != msg)
            {
                Insert(msg);
                if (SolroNor.Source.Config.ProgramConfigTelegramBot.IsDllTelegramBot())// если библиотека обнаружена
                    if (SolroNor.Properties.Settings.Default.TelegramChangedUsersCarsOrgsSettings)//отсылать ли сообщение в Telegram
                        if (SingletonTelegram.Bot != null)
                            SingletonTelegram.Bot.SendText(msg);
            }

        }
        /// <summary>
        /// Формирует сообщение и записывает его в таблицу лог действия пользователя
        /// </summary>
        /// <param name="link1">Подключение до обновления</param>
        /// <param name="link2">Подключение после обновления</param>
        public static void UpdateLink(FendevikDbLinkType link1, FendevikDbLinkType link2)
        {
            // The header is only the localized LinkUpdate text, with no name. link1 is the
            // connection before the edit and link2 the connection after it.
            String changeStr = String.Format(FormMain._locAction.GetString("LinkUpdate"));
            String msg = String.Format(FormMain._locAction.GetString("LinkUpdate"));
            if (link1.Description != link2.Description)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("LinkName") + " (\"{0}\" - \"{1}\")", link1.Description, link2.Description);
            // When the type changes, one line shows both types. The new connection's details
            // follow on that same line: the COM port name when the new type is 0, otherwise
            // server, port and user. The old connection's details are not shown in this case.
            if (link1.LinkType != link2.LinkType)
            {
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("LinkType") + " (\"{0}\" - \"{1}\")", link1.LinkType, link2.LinkType);
                // link2.LinkType, the new type, decides which set of details follows.
                if (link2.LinkType == 0)
                    msg += String.Format("(COM Port={0})", link2.ComPortName);
                else
                    msg += String.Format("(Server={0}, Port={1}, User={2})", link2.ServerName, link2.ServerPort, link2.ServerUserName);
            }
            else
                if (link2.LinkType == 0)
                {
                    // Type 0 with the type unchanged compares only the COM port name and reports
                    // old and new on a new line. For any other unchanged type, server, port, user
                    // and password are compared. On any difference, old and new server, port and
                    // user are appended to the header line without a line break. The password
                    // takes part in the check but is never printed. A password-only change
                    // therefore gives two identical groups, such as (Server=s, Port=1, User=u)
                    // (Server=s, Port=1, User=u), which still differs from changeStr and is
                    // logged.
                    if (link1.ComPortName != link2.ComPortName)
                        msg += "\r\n" + String.Format(" (COM Port={0} - {1})", link1.ComPortName, link2.ComPortName);
                }
                else if (link1.ServerName != link2.ServerName ||
                    link1.ServerPort != link2.ServerPort ||
                    link1.ServerUserName != link2.ServerUserName ||
                    link1.ServerUserPasswd != link2.ServerUserPasswd)
                    msg += String.Format("(Server={0}, Port={1}, User={2}) (Server={3}, Port={4}, User={5})", link1.ServerName, link1.ServerPort, link1.ServerUserName, link2.ServerName, link2.ServerPort, link2.ServerUserName);

            // Links use the users, cars and organizations Telegram setting.
            if (changeStr != msg)
            {
                Insert(msg);
                if (SolroNor.Source.Config.ProgramConfigTelegramBot.IsDllTelegramBot())// если библиотека обнаружена
                    if (SolroNor.Properties.Settings.Default.TelegramChangedUsersCarsOrgsSettings)//отсылать ли сообщение в Telegram
                        if (SingletonTelegram.Bot != null)
                            SingletonTelegram.Bot.SendText(msg);
            }
        }
        /// <summary>
        /// Формирует сообщение и записывает его в таблицу лог действия пользователя
        /// </summary>
        /// <param name="orgDo">Организация до обновления</param>
        /// <param name="orgPosle">Организация после обновления</param>
        public static void UpdateOrg(FendevikDbOrganizations orgDo, FendevikDbOrganizations orgPosle)
        {
            // The header carries the old organization name. Each differing field adds one line
            // with old and new values in quotes.
            String changeStr = String.Format(FormMain._locAction.GetString("OrgUpdate") + " " + orgDo.Name);
            String msg = String.Format(FormMain._locAction.GetString("OrgUpdate") + " " + orgDo.Name);
            if (orgDo.Name != orgPosle.Name)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeName") + " (\"{0}\" - \"{1}\")", orgDo.Name, orgPosle.Name);
            if (orgDo.ShortName != orgPosle.ShortName)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeShortName") + " (\"{0}\" - \"{1}\")", orgDo.ShortName, orgPosle.ShortName);
            // INN and KPP are compared and shown as stored, with no reformatting.
            if (orgDo.Inn != orgPosle.Inn)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeINN") + " (\"{0}\" - \"{1}\")", orgDo.Inn, orgPosle.Inn);
            if (orgDo.Kpp != orgPosle.Kpp)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeKPP") + " (\"{0}\" - \"{1}\")", orgDo.Kpp, orgPosle.Kpp);
            // The account limit and account state are reported with their values as String.Format
            // renders them.
            if (orgDo.AcountLimit != orgPosle.AcountLimit)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangePorog") + " (\"{0}\" - \"{1}\")", orgDo.AcountLimit, orgPosle.AcountLimit);
            if (orgDo.AcountState != orgPosle.AcountState)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeAcountState") + " (\"{0}\" - \"{1}\")", orgDo.AcountState, orgPosle.AcountState);

            // Organizations share the TelegramChangedUsersCarsOrgsSettings setting.
            if (changeStr != msg)
            {
                Insert(msg);
                if (SolroNor.Source.Config.ProgramConfigTelegramBot.IsDllTelegramBot())// если библиотека обнаружена
                    if (SolroNor.Properties.Settings.Default.TelegramChangedUsersCarsOrgsSettings)//отсылать ли сообщение в Telegram
                        if (SingletonTelegram.Bot != null)
                            SingletonTelegram.Bot.SendText(msg);
            }
        
        }
       
        /// <summary>
        /// Формирует сообщение и записывает его в таблицу лог действия пользователя
        /// </summary>
        /// <param name="tank1">Резервуар до обновления</param>
        /// <param name="tank2">Резервуар после обновления</param>
        public static void UpdateTank(DbTanks tank1, DbTanks tank2)
        {
            // Only the description and the organization are compared, so edits to other tank
            // fields produce no entry. The header uses the old description.
            String changeStr = String.Format(FormMain._locAction.GetString("TankUpdate") + " " + tank1.Description);
            String msg = String.Format(FormMain._locAction.GetString("TankUpdate") + " " + tank1.Description);
            if (tank1.Description != tank2.Description)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeName") + " (\"{0}\" - \"{1}\")", tank1.Description, tank2.Description);
            // Organization is compared by IdOrganization and shown through OrganizationString.
            if (tank1.IdOrganization != tank2.IdOrganization)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeOrg") + " (\"{0}\" - \"{1}\")", tank1.OrganizationString, tank2.OrganizationString);

            // Tanks use the same Telegram setting as users, cars and organizations.
            if (changeStr != msg)
            {
                Insert(msg);
                if (SolroNor.Source.Config.ProgramConfigTelegramBot.IsDllTelegramBot())// если библиотека обнаружена
                    if (SolroNor.Properties.Settings.Default.TelegramChangedUsersCarsOrgsSettings)//отсылать ли сообщение в Telegram
                        if (SingletonTelegram.Bot != null)
                            SingletonTelegram.Bot.SendText(msg);
            }
        }
        /// <summary>
        /// Формирует сообщение и записывает его в таблицу лог действия пользователя
        /// </summary>
        /// <param name="prices">Цена</param>
        /// <param name="org">Организация</param>
        public static void UpdatePrice(FendevikDbFuelPrices prices, FendevikDbOrganizations org)
        {
            // There is no before/after comparison: every call stores exactly one entry. The header
            // is the localized PriceUpdate text, followed by the organization name when org is not
            // null. A null org gives a price entry with no organization named. prices must be
            // non-null.
            String msg = String.Format(FormMain._locAction.GetString("PriceUpdate") );
            if (org != null)
                msg += " " + org.Name;
            // The second line holds the Price label, " = ", the price value and the fuel type name
            // in brackets. A price of 52.3 gives a line like this: <Price label> = 52.3 (<fuel
            // name>).
            msg += "\r\n" + String.Format(FormMain._locAction.GetString("Price") ) + " = " + prices.Price.ToString() + " (" + prices.FuelTypeName + ")";
            // The entry is stored only; this method has no Telegram step.
            Insert(msg);
        }

        /// <summary>
        /// Формирует сообщение и записывает его в таблицу лог действия пользователя
        /// </summary>
        /// <param name="sec1">Секция до</param>
        /// <param name="sec2">Секция после</param>
        public static void UpdateSection(DbTankSections sec1, DbTankSections sec2)
        {
            // The header is only the localized SectionUpdate text, without the section name, so
            // the ChangeName line is the only place a name appears.
            String changeStr = String.Format(FormMain._locAction.GetString("SectionUpdate") );
            String msg = String.Format(FormMain._locAction.GetString("SectionUpdate"));
            if (sec1.Description != sec2.Description)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ChangeName") + " (\"{0}\" - \"{1}\")", sec1.Description, sec2.Description);
            // Fuel type is shown by its IdFuelType id, not by a name.
            if (sec1.IdFuelType != sec2.IdFuelType)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("FuelType") + " (\"{0}\" - \"{1}\")", sec1.IdFuelType, sec2.IdFuelType);
            // Height, the low and high levels, the low and high volumes, full volume, peak volume
            // and VolumeLowInvoice are each compared and reported separately, in this order.
            if (sec1.Height2 != sec2.Height2)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SectionHeight") + " (\"{0}\" - \"{1}\")", sec1.Height2, sec2.Height2);
            if (sec1.LevelHeightLow != sec2.LevelHeightLow)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("LevelLow") + " (\"{0}\" - \"{1}\")", sec1.LevelHeightLow, sec2.LevelHeightLow);
            if (sec1.LevelHeightUp != sec2.LevelHeightUp)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("LevelUp") + " (\"{0}\" - \"{1}\")", sec1.LevelHeightUp, sec2.LevelHeightUp);
            if (sec1.VolumeLow != sec2.VolumeLow)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("VolumeLow") + " (\"{0}\" - \"{1}\")", sec1.VolumeLow, sec2.VolumeLow);
            if (sec1.VolumeUp != sec2.VolumeUp)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("VolumeUp") + " (\"{0}\" - \"{1}\")", sec1.VolumeUp, sec2.VolumeUp);
            if (sec1.Volume != sec2.Volume)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("VolumeFull") + " (\"{0}\" - \"{1}\")", sec1.Volume, sec2.Volume);
            if (sec1.PeakVolume != sec2.PeakVolume)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("PeackVolume") + " (\"{0}\" - \"{1}\")", sec1.PeakVolume, sec2.PeakVolume);
            if (sec1.VolumeLowInvoice != sec2.VolumeLowInvoice)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("VolumeLowInvoice") + " (\"{0}\" - \"{1}\")", sec1.VolumeLowInvoice, sec2.VolumeLowInvoice);

            // Sections use the same Telegram setting as users, cars and organizations.
            if (changeStr != msg)
            {
                Insert(msg);
                if (SolroNor.Source.Config.ProgramConfigTelegramBot.IsDllTelegramBot())// если библиотека обнаружена
                    if (SolroNor.Properties.Settings.Default.TelegramChangedUsersCarsOrgsSettings)//отсылать ли сообщение в Telegram
                        if (SingletonTelegram.Bot != null)
                            SingletonTelegram.Bot.SendText(msg);
            }
        }
        /// <summary>
        /// Формирует сообщение и записывает его в таблицу лог действия пользователя
        /// </summary>
        /// <param name="controller1">Контроллер до</param>
        /// <param name="controller2">Контроллер после</param>
        /// <param name="mech1">ТРК механика до</param>
        /// <param name="mech2">ТРК механика после</param>
        /// <param name="smart1">ТРК умная до</param>
        /// <param name="smart2">ТРК умная после</param>
        /// <param name="modem1">Модем до</param>
        /// <param name="modem2">Модем после</param>
        /// <param name="pr1">Принтер до</param>
        /// <param name="pr2">Принтер после</param>
        /// <param name="oldLevelM">Уровнемеры до</param>
        /// <param name="newLevelM">Уровнемеры после</param>
        public static void UpdateController(DbController controller1, DbController controller2,
           DbTRK_mechanical mech1, DbTRK_mechanical mech2, FendevikDbSmartTRK smart1, FendevikDbSmartTRK smart2,
           FendevikDbModem modem1, FendevikDbModem modem2, FendevikDbPrinter pr1, FendevikDbPrinter pr2,
           List<DbLevelMeters> oldLevelM, List<DbLevelMeters> newLevelM)
        {
            // The header carries the old controller description. controller1/2, smart1/2 and
            // modem1/2 are read without checks, so they must be non-null. mech1 and mech2 are
            // checked just below, and the printers are optional.
            String changeStr = String.Format(FormMain._locAction.GetString("ControllerUpdate") + " " + controller1.Description);
            String msg = String.Format(FormMain._locAction.GetString("ControllerUpdate") + " " + controller1.Description);

            // If either mechanical settings object is null, the method returns before any
            // comparison. Nothing is stored or sent, even when the controller or modem settings
            // differ.
            if (mech1 == null || mech2 == null)
                return;

            // Lines in this group start with the SettingsMenuMain label and three spaces, naming
            // the settings page the field belongs to. Later groups use their own prefixes in the
            // same way: fuel issuance, modem, indicator, metrology, pump, printer, button, valve,
            // flow sensor and SvoyClub.
            if (controller1.Description != controller2.Description)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsMenuMain")  + "   " + FormMain._locAction.GetString("ChangeName") + " (\"{0}\" - \"{1}\")", controller1.Description, controller2.Description);
            if (controller1.IdOrganization != controller2.IdOrganization)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsMenuMain") + "   " + FormMain._locAction.GetString("ChangeOrg") + " (\"{0}\" - \"{1}\")", controller1.OrganizationString, controller2.OrganizationString);

            // The main-menu group draws on two sources: the mode fields come from smart1/smart2,
            // and the interface panel comes from mech1/mech2.
            if (smart1.ModeFilling != smart2.ModeFilling)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsMenuMain") + "   " + FormMain._locAction.GetString("ModeWork") + " (\"{0}\" - \"{1}\")", smart1.ModeFilling,smart2.ModeFilling);
            if (smart1.ModeRfid != smart2.ModeRfid)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsMenuMain") + "   " + FormMain._locAction.GetString("ModeRfid") + " (\"{0}\" - \"{1}\")", smart1.ModeRfid,smart2.ModeRfid);
            if (mech1.InterfacePanel != mech2.InterfacePanel)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsMenuMain") + "   " + FormMain._locAction.GetString("InterfacePanel") + " (\"{0}\" - \"{1}\")", mech1.InterfacePanel, mech2.InterfacePanel);
            if (smart1.ModeTopaz20 != smart2.ModeTopaz20)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsMenuMain") + "   " + FormMain._locAction.GetString("Topaz2_0") + " (\"{0}\" - \"{1}\")", smart1.ModeTopaz20,smart2.ModeTopaz20);
           
            // The controller threshold lines have no section prefix. Each measured quantity has a
            // Use flag and Up and Low limits, and each of the three is compared separately. Level,
            // temperature, fill, total volume, mass, density, fuel volume and water level all
            // follow this pattern.
            if (controller1.LevelUse != controller2.LevelUse)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerLevelUse") + " (\"{0}\" - \"{1}\")", controller1.LevelUse, controller2.LevelUse);
            if (controller1.LevelUp != controller2.LevelUp)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerLevelUp") + " (\"{0}\" - \"{1}\")", controller1.LevelUp, controller2.LevelUp);
            if (controller1.LevelLow != controller2.LevelLow)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerLevelLow") + " (\"{0}\" - \"{1}\")", controller1.LevelLow, controller2.LevelLow);

            if (controller1.TemperatureUse != controller2.TemperatureUse)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerTemperaturaUse") + " (\"{0}\" - \"{1}\")", controller1.TemperatureUse, controller2.TemperatureUse);
            if (controller1.TemperatureUp != controller2.TemperatureUp)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerTemperaturaUp") + " (\"{0}\" - \"{1}\")", controller1.TemperatureUp, controller2.TemperatureUp);
            if (controller1.TemperatureLow != controller2.TemperatureLow)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerTemperaturaLow") + " (\"{0}\" - \"{1}\")", controller1.TemperatureLow, controller2.TemperatureLow);
            if (controller1.FillUse != controller2.FillUse)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerFillUse") + " (\"{0}\" - \"{1}\")", controller1.FillUse, controller2.FillUse);
            if (controller1.FillUp != controller2.FillUp)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerFillUp") + " (\"{0}\" - \"{1}\")", controller1.FillUp, controller2.FillUp);
            if (controller1.FillLow != controller2.FillLow)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerFillLow") + " (\"{0}\" - \"{1}\")", controller1.FillLow, controller2.FillLow);
            if (controller1.AllVolumeUse != controller2.AllVolumeUse)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerAllVolumeUse") + " (\"{0}\" - \"{1}\")", controller1.AllVolumeUse, controller2.AllVolumeUse);
            if (controller1.AllVolumeUp != controller2.AllVolumeUp)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerAllVolumeUp") + " (\"{0}\" - \"{1}\")", controller1.AllVolumeUp, controller2.AllVolumeUp);
            if (controller1.AllVolumeLow != controller2.AllVolumeLow)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerAllVolumeLow") + " (\"{0}\" - \"{1}\")", controller1.AllVolumeLow, controller2.AllVolumeLow);
            if (controller1.MassUse != controller2.MassUse)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerMassUse") + " (\"{0}\" - \"{1}\")", controller1.MassUse, controller2.MassUse);
            if (controller1.MassUp != controller2.MassUp)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerMassUp") + " (\"{0}\" - \"{1}\")", controller1.MassUp, controller2.MassUp);
            if (controller1.MassLow != controller2.MassLow)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerMassLow") + " (\"{0}\" - \"{1}\")", controller1.MassLow, controller2.MassLow);
            if (controller1.DensityUse != controller2.DensityUse)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerDensityUse") + " (\"{0}\" - \"{1}\")", controller1.DensityUse, controller2.DensityUse);
            if (controller1.DensityUp != controller2.DensityUp)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerDensityUp") + " (\"{0}\" - \"{1}\")", controller1.DensityUp, controller2.DensityUp);
            if (controller1.DensityLow != controller2.DensityLow)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerDensityLow") + " (\"{0}\" - \"{1}\")", controller1.DensityLow, controller2.DensityLow);
            if (controller1.FuelVolumeUse != controller2.FuelVolumeUse)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerFuelVolumeUse") + " (\"{0}\" - \"{1}\")", controller1.FuelVolumeUse, controller2.FuelVolumeUse);
            if (controller1.FuelVolumeUp != controller2.FuelVolumeUp)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerFuelVolumeUp") + " (\"{0}\" - \"{1}\")", controller1.FuelVolumeUp, controller2.FuelVolumeUp);
            if (controller1.FuelVolumeLow != controller2.FuelVolumeLow)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerFuelVolumeLow") + " (\"{0}\" - \"{1}\")", controller1.FuelVolumeLow, controller2.FuelVolumeLow);
            if (controller1.LevelWaterUse != controller2.LevelWaterUse)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerLevelWaterUse") + " (\"{0}\" - \"{1}\")", controller1.LevelWaterUse, controller2.LevelWaterUse);
            if (controller1.LevelWaterUp != controller2.LevelWaterUp)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerLevelWaterUp") + " (\"{0}\" - \"{1}\")", controller1.LevelWaterUp, controller2.LevelWaterUp);
            if (controller1.LevelWaterLow != controller2.LevelWaterLow)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("ControllerLevelWaterLow") + " (\"{0}\" - \"{1}\")", controller1.LevelWaterLow, controller2.LevelWaterLow);

            // Fuel issuance group, all taken from the mechanical settings: fuel type, minimum and
            // maximum dose, start and stop volumes, stop delay and the flow-sensor error stop.
            if (mech1.FuelType != mech2.FuelType)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsMenuFuelIssuance") + "   " + FormMain._locAction.GetString("FuelType") + " (\"{0}\" - \"{1}\")", mech1.FuelType, mech2.FuelType);
            if (mech1.DozeMin != mech2.DozeMin)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsMenuFuelIssuance") + "   " + FormMain._locAction.GetString("MinDoze") + " (\"{0}\" - \"{1}\")", mech1.DozeMin, mech2.DozeMin);
            if (mech1.DozeMax != mech2.DozeMax)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsMenuFuelIssuance") + "   " + FormMain._locAction.GetString("MaxDoze") + " (\"{0}\" - \"{1}\")", mech1.DozeMax, mech2.DozeMax);
            if (mech1.VolumeBeforeStop != mech2.VolumeBeforeStop)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsMenuFuelIssuance") + "   " + FormMain._locAction.GetString("VolumeBeforeStop") + " (\"{0}\" - \"{1}\")", mech1.VolumeBeforeStop, mech2.VolumeBeforeStop);
            if (mech1.VolumeAfterStart != mech2.VolumeAfterStart)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsMenuFuelIssuance") + "   " + FormMain._locAction.GetString("VolumeAfterStart") + " (\"{0}\" - \"{1}\")", mech1.VolumeAfterStart, mech2.VolumeAfterStart);
            if (mech1.DelayDozeStopAfterPumpOff != mech2.DelayDozeStopAfterPumpOff)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsMenuFuelIssuance") + "   " + FormMain._locAction.GetString("DelayDozeStopAfterPumpOff") + " (\"{0}\" - \"{1}\")", mech1.DelayDozeStopAfterPumpOff, mech2.DelayDozeStopAfterPumpOff);
            if (mech1.StopIfErrorFlowSensor != mech2.StopIfErrorFlowSensor)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsMenuFuelIssuance") + "   " + FormMain._locAction.GetString("StopIfErrorFlowSensor") + " (\"{0}\" - \"{1}\")", mech1.StopIfErrorFlowSensor, mech2.StopIfErrorFlowSensor);
            
            // Modem group: ServerPing, server, port, APN and GPRS user are shown with their
            // values.
            if (modem1.ServerPing != modem2.ServerPing)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsModem") + "   " + FormMain._locAction.GetString("ModemUse") + " (\"{0}\" - \"{1}\")", modem1.ServerPing, modem2.ServerPing);
            if (modem1.ServerName != modem2.ServerName)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsModem") + "   " + FormMain._locAction.GetString("ModemServer") + " (\"{0}\" - \"{1}\")", modem1.ServerName, modem2.ServerName);
            if (modem1.ServerPort != modem2.ServerPort)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsModem") + "   " + FormMain._locAction.GetString("ModemPort") + " (\"{0}\" - \"{1}\")", modem1.ServerPort, modem2.ServerPort);
            if (modem1.GprsApn != modem2.GprsApn)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsModem") + "   " + FormMain._locAction.GetString("ModemGprsApn") + " (\"{0}\" - \"{1}\")", modem1.GprsApn, modem2.GprsApn);
            if (modem1.GprsUser != modem2.GprsUser)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsModem") + "   " + FormMain._locAction.GetString("ModemGprsUsername") + " (\"{0}\" - \"{1}\")", modem1.GprsUser, modem2.GprsUser);
            // The GPRS password and the SMS restart password add only a label line; their values
            // are never written.
            if (modem1.GprsPassword != modem2.GprsPassword)
                msg += "\r\n" + FormMain._locAction.GetString("SettingsModem") + "   " + FormMain._locAction.GetString("ModemGprsPass");
            if (modem1.SMSRestartPwd != modem2.SMSRestartPwd)
                msg += "\r\n" + FormMain._locAction.GetString("SettingsModem") + "   " + FormMain._locAction.GetString("ModemSmsPassRestart");
            
            // Indicator group: hatch open type and input, taken from mech.
            if (mech1.HatchOpenType != mech2.HatchOpenType)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsIndicator") + "   " + FormMain._locAction.GetString("HatchOpenType") + " (\"{0}\" - \"{1}\")", mech1.HatchOpenType, mech2.HatchOpenType);
            if (mech1.HatchOpenInput != mech2.HatchOpenInput)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsIndicator") + "   " + FormMain._locAction.GetString("HatchOpenInput") + " (\"{0}\" - \"{1}\")", mech1.HatchOpenInput, mech2.HatchOpenInput);
            
            // Metrology group: impulse count and adjusting factor, both from mech.
            if (mech1.ImpulseCount != mech2.ImpulseCount)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsMetrology") + "   " + FormMain._locAction.GetString("ImpulseCount") + " (\"{0}\" - \"{1}\")", mech1.ImpulseCount, mech2.ImpulseCount);
            if (mech1.AdjustingFactor != mech2.AdjustingFactor)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsMetrology") + "   " + FormMain._locAction.GetString("AdjustingFactor") + " (\"{0}\" - \"{1}\")", mech1.AdjustingFactor, mech2.AdjustingFactor);
            
            // Pump group: control output, control type and start delay, from mech.
            if (mech1.PumpControlOutput != mech2.PumpControlOutput)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsPump") + "   " + FormMain._locAction.GetString("PumpControlOutput") + " (\"{0}\" - \"{1}\")", mech1.PumpControlOutput, mech2.PumpControlOutput);
            if (mech1.PumpTypeControl != mech2.PumpTypeControl)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsPump") + "   " + FormMain._locAction.GetString("ControlPumpType") + " (\"{0}\" - \"{1}\")", mech1.PumpTypeControl, mech2.PumpTypeControl);
            if (mech1.PumpStartDelay != mech2.PumpStartDelay)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsPump") + "   " + FormMain._locAction.GetString("ControlPumpDelayOn") + " (\"{0}\" - \"{1}\")", mech1.PumpStartDelay, mech2.PumpStartDelay);
            
            // Printer settings are compared only when both printer objects exist. If either is
            // null the printer group is skipped and the remaining groups are still checked.
            if (pr1 != null && pr2 != null)
            {
                if (pr1.Type != pr2.Type)
                    msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsPrinter") + "   " + FormMain._locAction.GetString("PrinterType") + " (\"{0}\" - \"{1}\")", pr1.Type, pr2.Type);
                if (pr1.Header1 != pr2.Header1)
                    msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsPrinter") + "   " + FormMain._locAction.GetString("PrinterHeader1") + " (\"{0}\" - \"{1}\")", pr1.Header1, pr2.Header1);
                if (pr1.Header2 != pr2.Header2)
                    msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsPrinter") + "   " + FormMain._locAction.GetString("PrinterHeader2") + " (\"{0}\" - \"{1}\")", pr1.Header2, pr2.Header2);
                if (pr1.Footer != pr2.Footer)
                    msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsPrinter") + "   " + FormMain._locAction.GetString("PrinterFooter") + " (\"{0}\" - \"{1}\")", pr1.Footer, pr2.Footer);
            }
            // Button group: RunFromStartButton comes from the smart objects, the other three
            // button fields from mech.
            if (smart1.RunFromStartButton != smart2.RunFromStartButton)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsButton") + "   " + FormMain._locAction.GetString("RunFromStartButton") + " (\"{0}\" - \"{1}\")", smart1.RunFromStartButton, smart2.RunFromStartButton);
            // These three fields are compared after conversion to sbyte, while the message prints
            // the values as they are.
            if ((sbyte)mech1.ButtonType != (sbyte)mech2.ButtonType)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsButton") + "   " + FormMain._locAction.GetString("ButtonType") + " (\"{0}\" - \"{1}\")", mech1.ButtonType, mech2.ButtonType);
            if ((sbyte)mech1.ButtonInput != (sbyte)mech2.ButtonInput)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsButton") + "   " + FormMain._locAction.GetString("ButtonInput") + " (\"{0}\" - \"{1}\")", mech1.ButtonInput, mech2.ButtonInput);
            if ((sbyte)mech1.ButtonDuration != (sbyte)mech2.ButtonDuration)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsButton") + "   " + FormMain._locAction.GetString("ButtonDuration") + " (\"{0}\" - \"{1}\")", mech1.ButtonDuration, mech2.ButtonDuration);

            // Valve group: gate control, output and type, then decrease control and type, all from
            // mech.
            if (mech1.ValveGateControl != mech2.ValveGateControl)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsValve") + "   " + FormMain._locAction.GetString("ValveGate") + " (\"{0}\" - \"{1}\")", mech1.ValveGateControl, mech2.ValveGateControl);
            if (mech1.ValveGateOutput != mech2.ValveGateOutput)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsValve") + "   " + FormMain._locAction.GetString("ValveGateControl") + " (\"{0}\" - \"{1}\")", mech1.ValveGateOutput, mech2.ValveGateOutput);
            if (mech1.ValveGateType != mech2.ValveGateType)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsValve") + "   " + FormMain._locAction.GetString("ValveGateControlType") + " (\"{0}\" - \"{1}\")", mech1.ValveGateType, mech2.ValveGateType);
            if (mech1.ValveDecreaseControl != mech2.ValveDecreaseControl)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsValve") + "   " + FormMain._locAction.GetString("ValveDecrease") + " (\"{0}\" - \"{1}\")", mech1.ValveDecreaseControl, mech2.ValveDecreaseControl);
            if (mech1.ValveDecreaseType != mech2.ValveDecreaseType)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsValve") + "   " + FormMain._locAction.GetString("ValveDecreaseControl") + " (\"{0}\" - \"{1}\")", mech1.ValveDecreaseType, mech2.ValveDecreaseType);
            
            // Flow sensor group: type, counter type, both inputs and the impulse timing values,
            // from mech.
            if (mech1.FlowSensorType != mech2.FlowSensorType)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsFlowSensor") + "   " + FormMain._locAction.GetString("FlowSensor") + " (\"{0}\" - \"{1}\")", mech1.FlowSensorType, mech2.FlowSensorType);
            if (mech1.FlowSensorCounterType != mech2.FlowSensorCounterType)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsFlowSensor") + "   " + FormMain._locAction.GetString("FlowSensorCounterType") + " (\"{0}\" - \"{1}\")", mech1.FlowSensorCounterType, mech2.FlowSensorCounterType);
            if (mech1.FlowSensorInput1 != mech2.FlowSensorInput1)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsFlowSensor") + "   " + FormMain._locAction.GetString("FlowSensorInput1") + " (\"{0}\" - \"{1}\")", mech1.FlowSensorInput1, mech2.FlowSensorInput1);
            if (mech1.FlowSensorInput2 != mech2.FlowSensorInput2)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsFlowSensor") + "   " + FormMain._locAction.GetString("FlowSensorInput2") + " (\"{0}\" - \"{1}\")", mech1.FlowSensorInput2, mech2.FlowSensorInput2);

            if (mech1.FlowSensorImpulseLength != mech2.FlowSensorImpulseLength)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsFlowSensor") + "   " + FormMain._locAction.GetString("FlowSensorImpulseLength") + " (\"{0}\" - \"{1}\")", mech1.FlowSensorImpulseLength, mech2.FlowSensorImpulseLength);
            if (mech1.FlowSensorImpulseFirstTime != mech2.FlowSensorImpulseFirstTime)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsFlowSensor") + "   " + FormMain._locAction.GetString("FlowSensorImpulseFirstTime") + " (\"{0}\" - \"{1}\")", mech1.FlowSensorImpulseFirstTime, mech2.FlowSensorImpulseFirstTime);
            if (mech1.FlowSensorImpulseNextTime != mech2.FlowSensorImpulseNextTime)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SettingsFlowSensor") + "   " + FormMain._locAction.GetString("FlowSensorImpulseNextTime") + " (\"{0}\" - \"{1}\")", mech1.FlowSensorImpulseNextTime, mech2.FlowSensorImpulseNextTime);
          
            // SvoyClub group: service point number, two server and port pairs, fuel type,
            // currency, error timeout and the user interface setting, all taken from mech.
            if (mech1.SvoyClubServicePointNumber != mech2.SvoyClubServicePointNumber)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SvoyClub") + "   " + FormMain._locAction.GetString("SvoyClubServicePointNumber") + " (\"{0}\" - \"{1}\")", mech1.SvoyClubServicePointNumber, mech2.SvoyClubServicePointNumber);
            if (mech1.SvoyClubServer1 != mech2.SvoyClubServer1)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SvoyClub") + "   " + FormMain._locAction.GetString("SvoyClubServiceServer1") + " (\"{0}\" - \"{1}\")", mech1.SvoyClubServer1, mech2.SvoyClubServer1);
            if (mech1.SvoyClubPort1 != mech2.SvoyClubPort1)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SvoyClub") + "   " + FormMain._locAction.GetString("SvoyClubServicePort1") + " (\"{0}\" - \"{1}\")", mech1.SvoyClubPort1, mech2.SvoyClubPort1);
            if (mech1.SvoyClubServer2 != mech2.SvoyClubServer2)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SvoyClub") + "   " + FormMain._locAction.GetString("SvoyClubServiceServer2") + " (\"{0}\" - \"{1}\")", mech1.SvoyClubServer2, mech2.SvoyClubServer2);
            if (mech1.SvoyClubPort2 != mech2.SvoyClubPort2)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SvoyClub") + "   " + FormMain._locAction.GetString("SvoyClubServicePort2") + " (\"{0}\" - \"{1}\")", mech1.SvoyClubPort2, mech2.SvoyClubPort2);
            if (mech1.SvoyClubFuelType != mech2.SvoyClubFuelType)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SvoyClub") + "   " + FormMain._locAction.GetString("FuelType") + " (\"{0}\" - \"{1}\")", mech1.SvoyClubFuelType, mech2.SvoyClubFuelType);
            if (mech1.SvoyClubCurrency != mech2.SvoyClubCurrency)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SvoyClub") + "   " + FormMain._locAction.GetString("Currency") + " (\"{0}\" - \"{1}\")", mech1.SvoyClubCurrency, mech2.SvoyClubCurrency);
            if (mech1.SvoyClubTimeoutShowError != mech2.SvoyClubTimeoutShowError)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SvoyClub") + "   " + FormMain._locAction.GetString("SvoyClubTimeoutShowError") + " (\"{0}\" - \"{1}\")", mech1.SvoyClubTimeoutShowError, mech2.SvoyClubTimeoutShowError);
            
            if (mech1.SvoyClubSettingsInterfaceUser != mech2.SvoyClubSettingsInterfaceUser)
                msg += "\r\n" + String.Format(FormMain._locAction.GetString("SvoyClub") + "   " + FormMain._locAction.GetString("SvoyClubSettingsInterfaceUser") + " (\"{0}\" - \"{1}\")", mech1.SvoyClubSettingsInterfaceUser, mech2.SvoyClubSettingsInterfaceUser);
           
            // Level meters are matched by position. Entry i of oldLevelM is compared with entry i
            // of newLevelM and reported with the 1-based number i + 1. The loop runs over
            // oldLevelM.Count, so newLevelM needs at least that many entries, and any extra new
            // entries are not compared. For example, a second meter whose address changes from 3
            // to 5 gives a line with the LevelMeter label, " 2", the Address label and "3" - "5".
            for (int i = 0; i < oldLevelM.Count; i++)
            {
                // The label, the meter number and the Type text are joined directly, followed by
                // the old and new values in quotes.
                if (oldLevelM[i].Type != newLevelM[i].Type)
                    msg += "\r\n" + String.Format(FormMain._locAction.GetString("LevelMeter")) + " " + (i + 1).ToString() + String.Format(FormMain._locAction.GetString("Type") + String.Format(" \"{0}\" - \"{1}\"", oldLevelM[i].Type, newLevelM[i].Type));
              
                if (oldLevelM[i].Address != newLevelM[i].Address)
                    msg += "\r\n" + String.Format(FormMain._locAction.GetString("LevelMeter")) + " " + (i + 1).ToString() + String.Format(FormMain._locAction.GetString("Address") + String.Format(" \"{0}\" - \"{1}\"", oldLevelM[i].Address, newLevelM[i].Address));
              
            }

            // Controllers use their own Telegram setting, TelegramChangedControllersSettings,
            // separate from the one shared by users, cars, organizations, links, tanks and
            // sections.
            if (changeStr != msg)
            {
                Insert(msg);
                if (SolroNor.Source.Config.ProgramConfigTelegramBot.IsDllTelegramBot())// если библиотека обнаружена
                    if (SolroNor.Properties.Settings.Default.TelegramChangedControllersSettings)//отсылать ли сообщение в Telegram
                        if (SingletonTelegram.Bot != null)
                            SingletonTelegram.Bot.SendText(msg);
            }
            

        }

        /// <summary>
        /// Primary key. It is marked NonUpdatable and Insert never assigns it.
        /// </summary>
        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public Int64 Id { get; set; }

        /// <summary>
        /// Holds FormMain.IpAddress at the time of logging. The property is spelled IpAdress and
        /// maps to the column ip_address, so code using the property must use that spelling.
        /// </summary>
        [MapField("ip_address"), NotNull, LocDisplayName("IpAddress")]
        public String IpAdress { get; set; }

        /// <summary>
        /// Numeric user id taken from FormMain.CurrentUserId. Showing a user name needs a separate
        /// lookup.
        /// </summary>
        [MapField("id_user"), NotNull, LocDisplayName("UserName")]
        public Int64 idUser { get; set; }

        /// <summary>
        /// Local DateTime ticks captured at the start of Insert.
        /// </summary>
        [MapField("date_time_action"), NotNull, LocDisplayName("Date")]
        public Int64 DateTimeAction { get; set; }

        /// <summary>
        /// The full message: the header first, then one line per detected change, separated by
        /// \r\n.
        /// </summary>
        [MapField("description"), NotNull, LocDisplayName("Description")]
        public String Description { get; set; }

    }
}
