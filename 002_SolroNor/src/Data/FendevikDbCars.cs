/*
 * Maps one cars row for BLToolkit and adds display-only text derived from it. Columns bind through
 * MapField, while the MapIgnore properties OrgName, TypeAuthString, LastDateString and
 * DateChangeConfigString are never read from or written to the table. The LastDate and
 * DateChangeConfig setters refresh their text twins whenever a value arrives, whether from the
 * mapper or from code. Insert turns the current values into one SQL INSERT statement that carries
 * the Id explicitly.
 */
using System;
using System.ComponentModel;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;
using System.Globalization;

namespace SolroNor.Data
{
    /// <summary>
    /// Автомобиль (топливная карта автомобиля). Даты в ticks, флаг удаления: 1 - существует, 0 - удалён.
    /// </summary>
    [TableName("cars")]
    public class FendevikDbCars
    {
        /// <summary>
        /// The defaults give the NotNull text columns empty strings instead of null and mark the
        /// car as existing (IsDeleted = 1); the numeric limits and dates start at 0.
        /// </summary>
        public FendevikDbCars()
        {
            Number = string.Empty;
            Model = string.Empty;
            RfidKey = string.Empty;
            TypeAuth = 0;
            IsDeleted = 1;
        }

        [MapField("id"), PrimaryKey, NonUpdatable, LocDisplayName("ID")]
        public long Id { get; set; }

        [MapField("number"), NotNull, LocDisplayName("NumberPlate")]
        public string Number { get; set; }

        [MapField("model"), NotNull, LocDisplayName("VehicleModel")]
        public string Model { get; set; }

        [MapIgnore, LocDisplayName("Organisation")]
        public string OrgName { get; set; }

        [MapIgnore, LocDisplayName("AutorisationType")]
        public string TypeAuthString
        {
            // Computed on every read from TypeAuth, so it always follows the current value and
            // never needs setting.
            get { return DbUsers.GetTypeAuthString(TypeAuth); }
        }

        [MapField("day_limit"), NotNull, LocDisplayName("LimitDay")]
        public long DayLimit { get; set; }

        [MapField("month_limit"), NotNull, LocDisplayName("LimitMonth")]
        public long MonthLimit { get; set; }

        [MapIgnore, LocDisplayName("DateLastFilling")]
        public string LastDateString { get; set; }

        [MapIgnore, LocDisplayName("DateChange")]
        public string DateChangeConfigString { get; set; }

        [MapField("rfid_key_size"), NotNull, LocDisplayName("RfidKeySize")]
        public long RfidKeySize { get; set; }

        [MapField("rfid_key"), NotNull, LocDisplayName("RfidNumber")]
        public string RfidKey { get; set; }

        [MapField("password"), NotNull, LocDisplayName("password")]
        public long Password { get; set; }

        /// <summary>
        /// 0 - месячный лимит, 1 - абсолютный, 2 - без лимита
        /// </summary>
        [MapField("type_limit"), NotNull, LocDisplayName("TypeLimit")]
        public int TypeLimit { get; set; }

        [MapField("absolut_limit"), NotNull, LocDisplayName("Absolut_Limit")]
        public long AbsolutLimit { get; set; }

        [MapField("deleted"), NotNull]
        public long IsDeleted { get; set; }

        [MapField("date_add"), NotNull]
        public long DateAdd { get; set; }

        [MapField("date_delete"), NotNull]
        public long DateDelete { get; set; }

        [MapField("id_org"), NotNull]
        public long IdOrg { get; set; }

        [MapField("contract"), LocDisplayName("Agreement")]
        public string Contract { get; set; }

        [MapField("extern_code"), NotNull, LocDisplayName("ExternalCode")]
        public long ExternCode { get; set; }

        /// <summary>
        /// This is a shallow copy, but every member is a number or an immutable string, so editing
        /// the copy leaves the original unchanged.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        protected long _lastDate;
        protected long _dateChangeConfig;

        /// <summary>
        /// Тип авторизации (DbUsersTypeAuth)
        /// </summary>
        [MapField("type_auth"), NotNull]
        public long TypeAuth { get; set; }

        /// <summary>
        /// Дата окончания действия в ticks
        /// </summary>
        [MapField("last_date"), NotNull]
        public long LastDate
        {
            get { return _lastDate; }
            // Zero stands for no date and gives an empty string; any other value is read as ticks
            // and shown as a short date in the current culture, with no time part.
            set { _lastDate = value; LastDateString = value == 0 ? string.Empty : new DateTime(value).ToShortDateString(); }
        }

        [MapField("date_change_config"), NotNull]
        public long DateChangeConfig
        {
            get { return _dateChangeConfig; }
            set
            {
                _dateChangeConfig = value;
                // Follows the same zero rule as LastDate, but the text adds the long time after
                // the date, separated by one space.
                DateChangeConfigString = value == 0 ? string.Empty : new DateTime(value).ToShortDateString() + " " + new DateTime(value).ToLongTimeString();
            }
        }

        /// <summary>
        /// Текст INSERT со всеми полями, включая Id. Строки экранируются, числа пишутся в инвариантной культуре.
        /// </summary>
        public string Insert()
        {
            // Builds a text literal: null becomes the keyword NULL, and any other value is wrapped
            // in single quotes with each inner quote doubled, so it's becomes 'it''s'.
            Func<string, string> s = v => v == null ? "NULL" : "'" + v.Replace("'", "''") + "'";
            // Numbers are formatted with the invariant culture, so the statement text does not
            // depend on the machine's regional settings.
            Func<long, string> n = v => v.ToString(CultureInfo.InvariantCulture);
            // The values must stay in the same order as the column list. Number, Model and RfidKey
            // are turned from null into empty text to match their NotNull columns, while a null
            // Contract is written as NULL. TypeLimit, an int, widens to long for the number
            // formatter.
            return "INSERT INTO cars (id, number, model, type_auth, rfid_key_size, rfid_key, password, day_limit, month_limit, type_limit, absolut_limit, last_date, " +
                   "deleted, date_add, date_change_config, date_delete, id_org, contract, extern_code) VALUES (" +
                   string.Join(", ", new[] { n(Id), s(Number ?? string.Empty), s(Model ?? string.Empty), n(TypeAuth), n(RfidKeySize), s(RfidKey ?? string.Empty), n(Password),
                       n(DayLimit), n(MonthLimit), n(TypeLimit), n(AbsolutLimit), n(LastDate), n(IsDeleted), n(DateAdd), n(DateChangeConfig), n(DateDelete), n(IdOrg),
                       s(Contract), n(ExternCode) }) + ");";
        }
    }
}
