/*
 * Maps one row of the users table and adds helpers around it. The constructor sets the defaults,
 * LastDate's setter keeps the display-only LastDateString in step, and the MapIgnore string
 * properties turn the stored codes into DataHeaders captions. CreateUser0 and Insert2 let a caller
 * build the service user with Id 0 and write it as SQL text with its Id given explicitly. The
 * static queries each open their own FendevikDB context, take only rows with IsDeleted == 1, order
 * by Id and signal no result differently: with null, with 0 or by throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;
using SolroNor.Source.Data;

namespace SolroNor.Data
{
    /// <summary>
    /// Пользователь (водитель, оператор, администратор) - строка таблицы users.
    /// Даты хранятся в ticks, флаг удаления: 1 - существует, 0 - удалён.
    /// </summary>
    [TableName("users")]
    public class DbUsers
    {
        /// <summary>
        /// The logger is used only by GetUsersToLogin, the one query here that catches its own
        /// errors.
        /// </summary>
        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// _lastDate backs LastDate so the setter can update LastDateString at the same time.
        /// </summary>
        protected long _lastDate;

        /// <summary>
        /// A new user starts as an existing driver who signs in by RFID only, with all four admin
        /// flags set to 1, which for AdminController means the action is forbidden.
        /// </summary>
        public DbUsers()
        {
            FullName = string.Empty;
            ShortName = string.Empty;
            RfidKey = string.Empty;
            TypeAuth = (long)DbUsersTypeAuth.RFID_ONLY;
            UserType = (long)DbUsersTypeUser.DRIVER;
            AdminController = 1;
            AdminFillTank = 1;
            AdminOffSirena = 1;
            AdminViewLevelMeters = 1;
            IsDeleted = 1;
            // LastDate is set through its setter, so LastDateString also starts as an empty string
            // rather than null.
            LastDate = 0;
            AuthAuto = 0;
            InputOdometr = 1;
        }

        /// <summary>
        /// All mapped properties are value types or strings, so this shallow copy is independent of
        /// the original; the result must be cast back to DbUsers.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #region Field

        [MapField("id"), PrimaryKey, NonUpdatable, LocDisplayName("ID")]
        public long Id { get; set; }

        [MapField("full_name"), NotNull, LocDisplayName("NameP")]
        public string FullName { get; set; }

        [MapField("short_name"), NotNull, LocDisplayName("ShortNameP")]
        public string ShortName { get; set; }

        /// <summary>
        /// UserTypeString has no setter and is recomputed from UserType on every read, so it can't
        /// get out of step.
        /// </summary>
        [MapIgnore, LocDisplayName("UserType")]
        public string UserTypeString
        {
            get { return GetUserTypeString(UserType); }
        }

        [MapIgnore, LocDisplayName("Organisation")]
        public string OrgName { get; set; }

        /// <summary>
        /// TypeAuthString is computed on each read the same way, from TypeAuth.
        /// </summary>
        [MapIgnore, LocDisplayName("AutorisationType")]
        public string TypeAuthString
        {
            get { return GetTypeAuthString(TypeAuth); }
        }

        [MapField("rfid_key_size"), NotNull, LocDisplayName("RfidKeySize")]
        public long RfidKeySize { get; set; }

        [MapField("rfid_key"), NotNull, LocDisplayName("RfidNumber")]
        public string RfidKey { get; set; }

        /// <summary>
        /// Права на контроллере: 0 - разрешено, 1 - запрещено
        /// </summary>
        [MapField("admin_controller"), NotNull, LocDisplayName("Admin_controller")]
        public long AdminController { get; set; }

        [MapField("day_limit"), NotNull, LocDisplayName("LimitDay")]
        public long DayLimit { get; set; }

        [MapField("month_limit"), NotNull, LocDisplayName("LimitMonth")]
        public long MonthLimit { get; set; }

        [MapIgnore, LocDisplayName("DateLastFilling")]
        public string LastDateString { get; set; }

        /// <summary>
        /// Тип авторизации (DbUsersTypeAuth)
        /// </summary>
        [MapField("type_auth"), NotNull]
        public long TypeAuth { get; set; }

        /// <summary>
        /// Пароль пользователя на контроллере
        /// </summary>
        [MapField("password"), NotNull]
        public long PasswordController { get; set; }

        /// <summary>
        /// Хеш пароля для входа в программу (MurmurHash3), 0 - не назначен
        /// </summary>
        [MapField("password_soft"), NotNull]
        public long PasswordSoft { get; set; }

        /// <summary>
        /// Как был сменён пароль программы (Passwords.TypeChangePassword)
        /// </summary>
        [MapField("password_change"), NotNull]
        public long PasswordChange { get; set; }

        /// <summary>
        /// Окончание срока действия пароля программы в ticks
        /// </summary>
        [MapField("password_time_end"), NotNull]
        public long PasswordTimeEnd { get; set; }

        /// <summary>
        /// Тип пользователя (DbUsersTypeUser)
        /// </summary>
        [MapField("type"), NotNull]
        public long UserType { get; set; }

        [MapField("admin_fill_tank"), NotNull]
        public long AdminFillTank { get; set; }

        [MapField("admin_off_sirena"), NotNull]
        public long AdminOffSirena { get; set; }

        [MapField("admin_view_level_meters"), NotNull]
        public long AdminViewLevelMeters { get; set; }

        /// <summary>
        /// Тип лимита: 0 - месячный, 1 - абсолютный, 2 - без лимита
        /// </summary>
        [MapField("type_limit"), NotNull]
        public int TypeLimit { get; set; }

        [MapField("absolut_limit"), NotNull]
        public long AbsolutLimit { get; set; }

        /// <summary>
        /// Дата окончания действия в ticks
        /// </summary>
        [MapField("last_date"), NotNull]
        public long LastDate
        {
            // Assigning LastDate also rewrites LastDateString: 0 gives an empty string, and any
            // other value is read as ticks and shown as a short date in the current culture; a
            // value outside the DateTime tick range makes new DateTime throw.
            get { return _lastDate; }
            set
            {
                _lastDate = value;
                LastDateString = value == 0 ? string.Empty : new DateTime(value).ToShortDateString();
            }
        }

        [MapField("deleted"), NotNull]
        public long IsDeleted { get; set; }

        [MapField("date_add"), NotNull]
        public long DateAdd { get; set; }

        [MapField("date_change_config"), NotNull]
        public long DateChangeConfig { get; set; }

        [MapField("date_delete"), NotNull]
        public long DateDelete { get; set; }

        [MapField("auth_auto"), NotNull]
        public long AuthAuto { get; set; }

        [MapField("id_org"), NotNull]
        public long IdOrg { get; set; }

        [MapField("note")]
        public string Note { get; set; }

        [MapField("contract")]
        public string Contract { get; set; }

        [MapField("extern_code"), NotNull]
        public long ExternCode { get; set; }

        [MapField("input_odometr"), NotNull]
        public int InputOdometr { get; set; }

        /// <summary>
        /// 1 - пользователь организации видит все контроллеры
        /// </summary>
        [MapField("visible_all_controllers"), NotNull]
        public int VisibleAllControllers { get; set; }

        #endregion

        /// <summary>
        /// The long is cast straight to DbUsersTypeAuth, so a code outside the three cases, such as
        /// a bad value read from the table, falls through to the unknown caption instead of
        /// throwing.
        /// </summary>
        internal static string GetTypeAuthString(long typeAuth)
        {
            switch ((DbUsersTypeAuth)typeAuth)
            {
                case DbUsersTypeAuth.RFID_ONLY: return DataHeaders.RfidNumber;
                case DbUsersTypeAuth.PASSWORD_ONLY: return DataHeaders.passwordController;
                // The combined mode joins both captions with " + ", so the text reads as the two
                // methods together.
                case DbUsersTypeAuth.RFID_PASSWORD: return DataHeaders.RfidNumber + " + " + DataHeaders.passwordController;
            }
            return DataHeaders.unknown;
        }

        /// <summary>
        /// Same pattern for the role: any code that matches no case gives the unknown caption.
        /// </summary>
        private static string GetUserTypeString(long userType)
        {
            switch ((DbUsersTypeUser)userType)
            {
                case DbUsersTypeUser.DRIVER: return DataHeaders.roleDispUser;
                case DbUsersTypeUser.OPERATOR: return DataHeaders.roleOperator;
                case DbUsersTypeUser.ADMINISTRATOR: return DataHeaders.roleAdmin;
                case DbUsersTypeUser.MAJOR_OPERATOR: return DataHeaders.roleSeniorOperator;
            }
            return DataHeaders.unknown;
        }

        /// <summary>
        /// Служебный пользователь с Id = 0, на которого пишутся заправки без пользователя
        /// </summary>
        public DbUsers CreateUser0()
        {
            Id = 0;
            FullName = "0";
            ShortName = "0";
            RfidKey = string.Empty;
            IsDeleted = 0;
            DateAdd = DateTime.Now.Ticks;
            // DateChangeConfig is copied from DateAdd so both carry the same tick value instead of
            // two readings of the clock.
            DateChangeConfig = DateAdd;
            return this;
        }

        /// <summary>
        /// Текст INSERT со всеми полями, включая Id (запись с заданным Id мимо последовательности).
        /// Строки экранируются, числа пишутся в инвариантной культуре.
        /// </summary>
        public string Insert2()
        {
            // s quotes a string for SQL and doubles each single quote, so O'Neil becomes
            // 'O''Neil'; null turns into the keyword NULL.
            Func<string, string> s = v => v == null ? "NULL" : "'" + v.Replace("'", "''") + "'";
            // n prints numbers with the invariant culture, so the text does not depend on the
            // machine's regional settings; the int fields widen to long to pass through it.
            Func<long, string> n = v => v.ToString(CultureInfo.InvariantCulture);
            // The 31 column names and the 31 values must stay in the same order. FullName,
            // ShortName and RfidKey fall back to an empty string and never become NULL, while Note
            // and Contract can.
            return "INSERT INTO users (id, full_name, short_name, type_auth, rfid_key_size, rfid_key, password, password_soft, password_change, password_time_end, type, " +
                   "admin_controller, admin_fill_tank, admin_off_sirena, admin_view_level_meters, day_limit, month_limit, type_limit, absolut_limit, last_date, deleted, " +
                   "date_add, date_change_config, date_delete, auth_auto, id_org, note, contract, extern_code, input_odometr, visible_all_controllers) VALUES (" +
                   string.Join(", ", new[] { n(Id), s(FullName ?? string.Empty), s(ShortName ?? string.Empty), n(TypeAuth), n(RfidKeySize), s(RfidKey ?? string.Empty),
                       n(PasswordController), n(PasswordSoft), n(PasswordChange), n(PasswordTimeEnd), n(UserType), n(AdminController), n(AdminFillTank), n(AdminOffSirena),
                       n(AdminViewLevelMeters), n(DayLimit), n(MonthLimit), n(TypeLimit), n(AbsolutLimit), n(LastDate), n(IsDeleted), n(DateAdd), n(DateChangeConfig),
                       n(DateDelete), n(AuthAuto), n(IdOrg), s(Note), s(Contract), n(ExternCode), n(InputOdometr), n(VisibleAllControllers) }) + ");";
        }

        /// <summary>
        /// Список пользователей для окна входа: Id существующих пользователей (кроме Id = 0), по порядку Id,
        /// и их полные имена. null - если пользователей нет (пустая БД) или БД недоступна.
        /// </summary>
        public static long[] GetUsersToLogin(out string[] usersNames)
        {
            // An out parameter must be assigned on every path, so it is set to null first; when
            // the method returns null, usersNames is null as well.
            usersNames = null;
            try
            {
                using (var db = new FendevikDB())
                {
                    // Only Id and FullName are selected, so the whole user row is not loaded.
                    var users = (from u in db.Users
                                 where u.IsDeleted == 1 && u.Id != 0
                                 orderby u.Id
                                 select new { u.Id, u.FullName }).ToList();
                    // An empty result gives null, not an empty array, so callers check for null in
                    // both cases.
                    if (users.Count == 0)
                        return null;
                    // Both arrays come from the same ordered list, so they match by index: rows
                    // (3, "A") and (5, "B") give ids [3, 5] and names ["A", "B"].
                    usersNames = users.Select(u => u.FullName).ToArray();
                    return users.Select(u => u.Id).ToArray();
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and returns null, so an unreachable database looks the
                // same to the caller as one with no users.
                _logger.Error(ex, "Ошибка чтения списка пользователей");
                return null;
            }
        }

        /// <summary>
        /// Первый существующий пользователь (Id != 0, наименьший Id): mode 0 - Id его организации, иначе - его Id.
        /// 0 - если такого нет.
        /// </summary>
        public static long GetOrgFirstUser(int mode)
        {
            // No try here, so database errors reach the caller.
            using (var db = new FendevikDB())
            {
                var first = (from u in db.Users
                             where u.IsDeleted == 1 && u.Id != 0
                             orderby u.Id
                             select u).FirstOrDefault();
                if (first == null)
                    return 0;
                // Only mode 0 picks the organisation; any other mode returns the user's Id. If the
                // first user has Id 2 in organisation 7, mode 0 gives 7 and mode 1 gives 2.
                return mode == 0 ? first.IdOrg : first.Id;
            }
        }

        /// <summary>
        /// Id и хеш пароля программы существующих пользователей с данным полным именем: { Id, PasswordSoft }.
        /// </summary>
        public static long[] GetPasswordUser(string fullName)
        {
            using (var db = new FendevikDB())
            {
                // Users are matched on their exact FullName; if two existing users share a name,
                // the one with the lowest Id is taken.
                var user = (from u in db.Users
                            where u.IsDeleted == 1 && u.FullName == fullName
                            orderby u.Id
                            select u).First();
                // The array always has two items: index 0 is the Id and index 1 is PasswordSoft.
                return new[] { user.Id, user.PasswordSoft };
            }
        }

        /// <summary>
        /// Столбец по номеру, в порядке свойств класса (для подгонки ширины столбцов списка).
        /// </summary>
        [MapIgnore]
        public object this[int index]
        {
            // The index is a position in Columns; an index out of range throws
            // IndexOutOfRangeException.
            get { return Columns[index].GetValue(this, null); }
            // Writes to properties without a setter, such as UserTypeString and TypeAuthString,
            // are skipped without error, and a value of the wrong type makes SetValue throw.
            set { if (Columns[index].CanWrite) Columns[index].SetValue(this, value, null); }
        }

        /// <summary>
        /// Properties that take parameters are left out, so the indexer does not list itself; the
        /// array is built once for the type and shared by every instance.
        /// </summary>
        private static readonly System.Reflection.PropertyInfo[] Columns =
            typeof(DbUsers).GetProperties().Where(p => p.GetIndexParameters().Length == 0).ToArray();
    }
}
