/*
 * Reads reference lists and auto-report settings for the reports UI. It can limit results to one
 * organization through OrgId. Queries run through two kinds of context. ReportContext is built by
 * GetReportContext from the constructor's connection string and provider type. FendevikDBReports
 * is created with no arguments. Each auto-report configuration row keeps the chosen users, cars,
 * controllers, tanks and organizations as string fields. The LoadConfigAuto and Check methods take
 * such ids as string arrays and set Checked on the matching entities. Several list methods prepend
 * an entry with Id 0 and the localized "All" label, so filter lists offer an all option.
 */
using Fendevik.Reports.FendevikDB;
using Fendevik.Reports.DataModel;
using BLToolkit.Data.Linq;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Transaction = Fendevik.Reports.DataModel.Transaction;
using DataSet = System.Data.DataSet;
using System.Resources;
using FendevikDbReportsConfigAuto = SolroNor.Source.Data.FendevikDbConfigAutoReport;
using SolroNor.Source.Data;

namespace Fendevik.Reports {
    public class DataAccessManager {

        /// <summary>
        /// Looks up localized labels by key from the Labels resources embedded in this assembly.
        /// This file reads the keys "No" and "All".
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("Fendevik.Reports.Labels", typeof(DataAccessManager).Assembly);

        private string _connectionString;
        private ReportContext _context;
        /// <summary>
        /// Set only by the constructor or a subclass. Null, zero or a negative value means no
        /// organization limit.
        /// </summary>
        public long? OrgId { get; protected set; }
        /// <summary>
        /// True only for a positive id. For example, OrgId 5 gives true, while null or 0 gives
        /// false and every org-aware query returns rows of all organizations.
        /// </summary>
        public bool UseOrg => OrgId.HasValue && OrgId.Value > 0;
        private DBTypes _type;

        public enum DBTypes
        {
            Postgresql,
            SQLite,
            MSSQL
        }

        /// <summary>
        /// The filters below keep rows whose flag is 1, which is the Exist value here.
        /// </summary>
        public enum DeletedStates
        {
            Exist = 1,
            Deleted = 0
        }

        /// <summary>
        /// The context is built before OrgId is set, but GetReportContext reads only the connection
        /// string and type.
        /// </summary>
        public DataAccessManager(string connectionStr, DBTypes type, long? orgId)
        {
            _connectionString = connectionStr;
            _type = type;
            _context = GetReportContext();
            OrgId = orgId;
        }

        /// <summary>
        /// Picks the provider by _type. Postgresql maps to Npgsql, and every other value, SQLite
        /// and MSSQL alike, maps to the SQLite provider name.
        /// </summary>
        public ReportContext GetReportContext() {
            // Each call opens a new provider connection and also stores it in the static
            // FendevikDBConnection.Connection, so the most recent call always replaces the shared
            // connection. The strings are ADO.NET provider invariant names, and the provider must
            // be registered for the factory lookup to succeed.
            DbProviderFactory f = DbProviderFactories.GetFactory(_type == DBTypes.Postgresql ? "Npgsql" : "System.Data.SQLite.EF6");
            System.Data.Common.DbConnection c = f.CreateConnection();
            c.ConnectionString = _connectionString;
            FendevikDBConnection.Connection = c;
            return new ReportContext(c);
        }
        public static int Shag = 1;
        /// <summary>
        /// Counts the valid level readings of one controller between StartDate and EndDate, both
        /// ends included, and turns the count into a step of at least 1.
        /// </summary>
        public int GetShagLevelMeters(long IDController, long StartDate, long EndDate) {
            using var reportContext = GetReportContext();


            int ls = reportContext.LevelMeters.Where(c => c.IdController == IDController && c.LevelValid == true && c.DateMeasure >= StartDate && c.DateMeasure <= EndDate).Count();

            // Up to 30 readings, including none, give a step of 1.
            if (ls <= 30) return 1;

            // Float division followed by Convert.ToInt32 rounds half to even. For example, 45
            // readings give 1.5 and a step of 2, 75 give 2.5 and a step of 2, and 100 give 3.33
            // and a step of 3.
            int q = Convert.ToInt32((ls / 30f));
            return q;
        }
        //Получает время заправки 
        public long TimeFillings(long id_fillings_end)
        {
            using var reportContext = new FendevikDBReports();
            // Takes the DateFilling value of the filling whose Id matches. If several rows
            // matched, the first one returned would be used.
            List<long> datelist = reportContext.Fillings.Where(c => c.Id == id_fillings_end).Select(c => c.DateFilling).ToList();
            if(datelist != null) {
                if (datelist.Count > 0) {
                    return datelist[0];
                }
            }
            // No matching filling gives 0, the same value a stored zero date would give.
            return 0;
        }

        public string GetConnectionString(){
            return _connectionString;
        }
        public List<FuelsType> GetFuelsList()
        {
            using var reportContext = new FendevikDBReports();
            // Only Id and MeasurementUnits are filled, so other FuelsType properties keep their
            // defaults. The list is ordered by Id.
            return reportContext.FuelsType
                .Select(c => new FuelsType { Id = c.Id, MeasurementUnits = c.MeasurementUnits })
                .OrderBy(c => c.Id)
                .ToList();
        }
        /// <summary>
        /// Заправки с ценами (вид vw_fillingprices) по условию.
        /// </summary>
        public List<FillingPrice> GetFillingPrices(System.Linq.Expressions.Expression<Func<FillingPrice, bool>> where)
        {
            using var reportContext = new FendevikDBReports();
            // The condition is an expression tree, so the query provider translates it. Conditions
            // that only .NET code can evaluate may fail at run time.
            return reportContext.FillingPrices.Where(where).ToList();
        }
        /// <summary>
        /// Показания уровнемеров по условию.
        /// </summary>
        public List<LevelMeter> GetLevelMeters(System.Linq.Expressions.Expression<Func<SolroNor.Data.DbLevelMetersData, bool>> where)
        {
            using var reportContext = new FendevikDBReports();
            // The condition applies to the raw level data rows before projection. Only the listed
            // fields are copied into each LevelMeter.
            return reportContext.LevelMetersData.Where(where).Select(c => new LevelMeter { Id = c.Id, IdController = c.IdController, IdUser = c.IdUser, DateMeasure = c.DateMeasure, LevelValid = c.LevelValid, Density = c.Density }).ToList();
        }
        public FendevikDbReportsConfigAuto GetConfig(long idConfig) {
            using var reportContext = new FendevikDBReports();
            // First throws when no row has this id. The catch turns that, and any other failure
            // such as a lost connection, into null, so callers must check for null.
            try {
                FendevikDbReportsConfigAuto config = reportContext.fendevikDbConfigAutoReports
                    .Where(c => c.Id == idConfig)
                    .First();
                return config;
            }
            catch {
                return null;
            }
        }
        public List<Tank> GetTankList()
        {
            using var reportContext = GetReportContext();
            // The query stays deferred, so the organization filter and ordering run in the
            // database when ToList executes.
            var query = reportContext.Tanks.Select(c => c);
            if (UseOrg)
                query = query.Where(c => c.IdOrganization == OrgId.Value);
            query = query.OrderBy(c => c.Id);
            return query.ToList<Tank>();
        }
        public List<Controller> GetAllControllers()
        {
            using var reportContext = GetReportContext();
            var controllers = reportContext.Controllers
                .Select(c => c)
                .OrderBy(c => c.Id)
                .ToList();
            // Drops the synthetic Id 0 "All" entry that GetControllersGroups adds. A controller
            // with GroupID 0 therefore gets the "No" label rather than "All". ToDictionary throws
            // if two groups share an Id.
            var groups = GetControllersGroups().Where(c => c.Id > 0).ToDictionary(c => c.Id, c => c.Name);
            controllers.ForEach(c =>
            {
                // A controller whose GroupID matches no remaining group, for example a removed
                // group, is shown with the localized "No" label.
                c.GroupName = groups.ContainsKey(c.GroupID) ? groups[c.GroupID] : _loc.GetString("No");
            });
            return controllers;
        }

        /// <summary>
        /// Unlike GetAllControllers, this builds new Controller objects with only the projected
        /// fields and may limit them by organization depending on the user.
        /// </summary>
        public List<Controller> GetControllers(long IdUserAuthorize)
        {
            using var reportContext = new FendevikDBReports();
            // First throws when no user has IdUserAuthorize, so an unknown user ends the call with
            // an exception.
            User Auth_user = reportContext.Users.Where(c1 => c1.Id == IdUserAuthorize).Select(c1 => new User { Id = c1.Id, VisibleAllControllers = c1.VisibleAllControllers }).First();
            var query = reportContext.Controllers.Select(c => new Controller { Id = c.Id, Description = c.Description, Deleted = c.IsDeleted, GroupID = c.IdGroup, Id_org = c.IdOrganization });
            // The organization limit applies only when OrgId is positive and the user's
            // VisibleAllControllers flag is not 1. With OrgId 5 and flag 0, only controllers of
            // organization 5 remain. With flag 1, all controllers are returned.
            if (UseOrg && Auth_user.VisibleAllControllers != 1)
                query = query.Where(con => con.Id_org == OrgId.Value);
            List<Controller> controllers = query.OrderBy(c => c.Id).ToList();
            var groups = GetControllersGroups().Where(c => c.Id > 0).ToDictionary(c => c.Id, c => c.Name);
            controllers.ForEach(c =>
            {
                c.GroupName = groups.ContainsKey(c.GroupID) ? groups[c.GroupID] : _loc.GetString("No");
            });
            return controllers;
        }

        public List<ControllersGroup> GetControllersGroups()
        {
            using var reportContext = new FendevikDBReports();
            // Groups are sorted by Name in the database before the "All" entry is added.
            var query = reportContext.ControllerGroups.Select(c => new ControllersGroup { Id = c.Id, Name = c.Name }).OrderBy(c => c.Name);
            var count = query.Count();
            var result = query.ToList();
            // Inserting at index 0 keeps "All" first regardless of the name sort. Its Id 0 is the
            // value that callers filter out when they want only real groups.
            result.Insert(0, new ControllersGroup()
            {
                Id = 0,
                Name = _loc.GetString("All")
            });
            return result;
        }
        public string GetNameGroup(long IdConfig) {
            using var reportContext = new FendevikDBReports();
            // First throws when the configuration id is unknown. GetNameOrg and GetNameConfig
            // below behave the same way.
            var query = reportContext.fendevikDbConfigAutoReports.Where(c => c.Id == IdConfig).Select(c => c.NameGroupFilter).First();
            return query;
        }
        public string GetNameOrg(long IdConfig) {
            using var reportContext = new FendevikDBReports();
            var query = reportContext.fendevikDbConfigAutoReports.Where(c => c.Id == IdConfig).Select(c => c.NameOrgFilter).First();
            return query;
        }
        /// <summary>
        /// Turns id strings into longs in the same order. For example, {"12","7"} gives [12, 7]. A
        /// non-numeric element throws FormatException, and a null element becomes 0.
        /// </summary>
        public List<long> GetIdsAslong(string[] List)
        {
            List<long> newlist = new List<long>();
            for (int i=0; i < List.Length; i++)
            {
                newlist.Add(Convert.ToInt64(List[i]));
            }
            return newlist;
        }

        public List<User> GetUsers()
        {
            using var reportContext = new FendevikDBReports();
            var query = reportContext.Users.Select(c => new User { Id = c.Id, FullName = c.FullName, DayLimit = (int)c.DayLimit, MonthLimit = (int)c.MonthLimit, Deleted = c.IsDeleted, IdOrg = c.IdOrg, VisibleAllControllers = c.VisibleAllControllers });
            if (UseOrg)
                query = query.Where(c => c.IdOrg == OrgId.Value);
            query = query.OrderBy(c => c.FullName);
            return query.ToList<User>();
        }
        /// <summary>
        /// Writes the given configuration object back to its row through the library's Update,
        /// matched by the object's key.
        /// </summary>
        public void UpdateConfig(FendevikDbReportsConfigAuto Config) {
            using var reportContext = new FendevikDBReports();
            reportContext.Update(Config);
        }
        public string GetNameConfig(long IdConfig) {
            using var reportContext = new FendevikDBReports();
            var query = reportContext.fendevikDbConfigAutoReports.Where(c => c.Id == IdConfig).Select(c => c.NameConfig).First();
            return query;
        }
        /// <summary>
        /// Marks every element as checked. The elements are the caller's own objects, and the same
        /// list instance is returned.
        /// </summary>
        public List<User> CheckAllUsers(List<User> users) {
            using var reportContext = GetReportContext();
            for(int i=0; i < users.Count; i++) {
                users.ToList().ForEach(c => {
                    c.Checked = true;
                });
            }
            return users;
        }
        public List<Tank> CheckAllTanks(List<Tank> users) {
            using var reportContext = GetReportContext();
            for(int i=0; i < users.Count; i++) {
                users.ToList().ForEach(c => {
                    c.Checked = true;
                });
            }
            return users;
        }
        public List<Car> CheckAllCars(List<Car> cars) {
            using var reportContext = GetReportContext();
            for(int i=0; i < cars.Count; i++) {
                cars.ToList().ForEach(c => {
                    c.Checked = true;
                });
            }
            return cars;
        }
        /// <summary>
        /// Marks the cars whose Id appears in arrayCars and leaves the others unchanged, so flags
        /// set earlier stay set. For example, ids {"3","8"} mark cars 3 and 8. Any id that is not a
        /// number throws.
        /// </summary>
        public List<Car> CheckCars(List<Car> cars, string[] arrayCars) {
            using var reportContext = GetReportContext();
            for(int i=0; i < cars.Count; i++) {
                for(int j=0; j < arrayCars.Count(); j++) {
                    if(Convert.ToInt64(arrayCars[j]) == cars[i].Id) {
                        cars[i].Checked = true;
                    }
                }
            }
            return cars;
        }
        public List<Organization> CheckAllOrgs(List<Organization> orgs) {
            using var reportContext = GetReportContext();
            for(int i=0; i < orgs.Count; i++) {
                orgs.ToList().ForEach(c => {
                    c.Checked = true;
                });
            }
            return orgs;
        }
        /// <summary>
        /// Works like CheckCars for organizations: it only ever sets Checked to true and parses
        /// every id string once per organization.
        /// </summary>
        public List<Organization> CheckOrgs(List<Organization> orgs, string[] arrayOrgs) {
            using var reportContext = GetReportContext();
            for(int i=0; i < orgs.Count; i++) {
                for(int j=0; j < arrayOrgs.Count(); j++) {
                    if(Convert.ToInt64(arrayOrgs[j]) == orgs[i].Id) {
                        orgs[i].Checked = true;
                    }
                }
            }
            return orgs;
        }
        public string GetConfigAuto_users(long IdConfig) {
            using var reportContext = new FendevikDBReports();
            return reportContext.fendevikDbConfigAutoReports
                .Where(c => c.Id == IdConfig)
                .Select(c => c.UsersID).First();
        }
        public string GetConfigAuto_cars(long IdConfig) {
            using var reportContext = new FendevikDBReports();
            return reportContext.fendevikDbConfigAutoReports
                .Where(c => c.Id == IdConfig)
                .Select(c => c.CarsID).First();
        }
        public string GetConfigAuto_controller(long IdConfig) {
            using var reportContext = new FendevikDBReports();
            return reportContext.fendevikDbConfigAutoReports
                .Where(c => c.Id == IdConfig)
                .Select(c => c.ControllersID).First();
        }
        public string GetConfigAuto_tanks(long IdConfig) {
            using var reportContext = new FendevikDBReports();
            // Besides the id, this requires TypeReports to equal 6. A configuration of any other
            // type makes First throw, just as an unknown id does.
            return reportContext.fendevikDbConfigAutoReports
                .Where(c => c.Id == IdConfig && c.TypeReports == 6)
                .Select(c => c.TanksID).First();
        }
        public string GetConfigAuto_org(long IdConfig) {
            using var reportContext = new FendevikDBReports();
            return reportContext.fendevikDbConfigAutoReports
                .Where(c => c.Id == IdConfig)
                .Select(c => c.OrgsID).First();
        }
        public string GetConfigAuto_sumorg(long IdConfig) {
            using var reportContext = new FendevikDBReports();
            return reportContext.fendevikDbConfigAutoReports
                .Where(c => c.Id == IdConfig)
                .Select(c => c.OrgSum).First();
        }
        public string GetConfigAuto_orgtransaction(long IdConfig) {
            using var reportContext = new FendevikDBReports();
            return reportContext.fendevikDbConfigAutoReports
                .Where(c => c.Id == IdConfig)
                .Select(c => c.OrgIDTransaction).First();
        }
        public int GetIDSumOrg(long IdConfig) {
            using var reportContext = new FendevikDBReports();
            return reportContext.fendevikDbConfigAutoReports
                .Where(c => c.Id == IdConfig)
                .Select(c => c.IdFilterSum).First();
        }
        /// <summary>
        /// Loads the users whose Deleted flag is 1 and marks those listed in the array. Ids that
        /// match no loaded user are ignored, so a removed user simply drops out of the selection.
        /// </summary>
        public List<User> LoadConfigAuto_users(string[] list) {
            List<User> users = new List<User>();
            using (var reportContext = GetReportContext()) {
                users = reportContext.Users.Where(ct => ct.Deleted == 1).ToList();
                for(int i = 0; i < list.Length; i++) { // пройти по каждому id
                    long id = Convert.ToInt64(list[i]);
                    for(int j=0; j < users.Count; j++) { // найти значение 
                        if (users[j].Id == id) {
                            users[j].Checked = true;
                            // Ids are unique, so the scan stops at the first match. For a list
                            // {"4","9"}, users 4 and 9 are checked and all others keep Checked
                            // false.
                            break;
                        }
                    }
                }
                return users;
            }
        }
        /// <summary>
        /// Uses the same pattern for tanks, keeping tanks whose IsDeleted flag is 1.
        /// </summary>
        public List<Tank> LoadConfigAuto_tanks(string[] list) {
            List<Tank> users = new List<Tank>();
            using (var reportContext = GetReportContext()) {
                users = reportContext.Tanks.Where(ct => ct.IsDeleted == 1).ToList();
                for(int i = 0; i < list.Length; i++) { // пройти по каждому id
                    long id = Convert.ToInt64(list[i]);
                    for(int j=0; j < users.Count; j++) { // найти значение 
                        if (users[j].Id == id) {
                            users[j].Checked = true;
                            break;
                        }
                    }
                }
                return users;
            }
        }
        /// <summary>
        /// Uses the same pattern for controllers, keeping those whose Deleted flag is 1. Each
        /// listed id is matched once.
        /// </summary>
        public List<Controller> LoadConfigAuto_controller(string[] list) {
            List<Controller> cars = new List<Controller>();
            using (var reportContext = GetReportContext()) {
                cars = reportContext.Controllers.Where(c => c.Deleted == 1).ToList();
                for(int i = 0; i < list.Length; i++) { // пройти по каждому id
                    long id = Convert.ToInt64(list[i]);
                    for(int j=0; j < cars.Count; j++) { // найти значение 
                        if (cars[j].Id == id) {
                            cars[j].Checked = true;
                            break;
                        }
                    }
                }
                return cars;
            }
        }
        /// <summary>
        /// Uses the same pattern for cars, keeping those whose Deleted flag is 1.
        /// </summary>
        public List<Car> LoadConfigAuto_cars(string[] list) {
            List<Car> cars = new List<Car>();
            using (var reportContext = GetReportContext()) {
                cars = reportContext.Cars.Where(c => c.Deleted == 1).ToList();
                for(int i = 0; i < list.Length; i++) { // пройти по каждому id
                    long id = Convert.ToInt64(list[i]);
                    for(int j=0; j < cars.Count; j++) { // найти значение 
                        if (cars[j].Id == id) {
                            cars[j].Checked = true;
                            break;
                        }
                    }
                }
                return cars;
            }
        }
        /// <summary>
        /// Uses the same pattern for organizations, keeping those whose IsDeleted flag is 1.
        /// </summary>
        public List<Organization> LoadConfigAuto_orgs(string[] list) {
            List<Organization> orgs = new List<Organization>();
            using (var reportContext = GetReportContext()) {
                orgs = reportContext.Organizations.Where(c => c.IsDeleted == 1).ToList();
                for(int i = 0; i < list.Length; i++) { // пройти по каждому id
                    long id = Convert.ToInt64(list[i]);
                    for(int j=0; j < orgs.Count; j++) { // найти значение 
                        if (orgs[j].Id == id) {
                            orgs[j].Checked = true;
                            break;
                        }
                    }
                }
                return orgs;
            }
        }
        /// <summary>
        /// Unlike the methods above, this returns only the listed organizations, in list order and
        /// with no deleted-flag filter. A repeated id appears twice, and an unknown id makes First
        /// throw.
        /// </summary>
        public List<Organization> LoadConfigAuto_sumorgs(string[] list) {
            List<Organization> orgs = new List<Organization>();
            using (var reportContext = GetReportContext()) {
                for(int i=0; i < list.Length; i++) {
                    // ToList reads all organizations before the in-memory filter, so each id in
                    // the list loads the table again.
                    var filterSum = (reportContext.Organizations.ToList().Where(c => c.Id == Convert.ToInt64(list[i])));
                    orgs.Add(filterSum.First());
                }
                return orgs;
            }
        }
        /// <summary>
        /// Follows the same steps as LoadConfigAuto_sumorgs for the organization list used by
        /// transaction reports.
        /// </summary>
        public List<Organization> LoadConfigAuto_orgtransactions(string[] list) {
            List<Organization> orgs = new List<Organization>();
            using (var reportContext = GetReportContext()) {
                for(int i=0; i < list.Length; i++) {
                    var filterSum = (reportContext.Organizations.ToList().Where(c => c.Id == Convert.ToInt64(list[i])));
                    orgs.Add(filterSum.First());
                }
                return orgs;
            }
        }
        /// <summary>
        /// Reads the same IdFilterSum column as GetIDSumOrg and throws from First for an unknown
        /// id.
        /// </summary>
        public int GetIdFilterSum(long id) {
            using (var reportContext = new FendevikDBReports()) {
                return reportContext.fendevikDbConfigAutoReports.Where(c => c.Id == id).Select(c => c.IdFilterSum).First();
            }
        }
        public List<Controller> CheckAllController(List<Controller> controllers) {
            using var reportContext = GetReportContext();
            for(int i=0; i < controllers.Count; i++) {
                controllers.ToList().ForEach(c => {
                    c.Checked = true;
                });
            }
            return controllers;
        }
        /// <summary>
        /// Both tables are read fully into memory, and the join, sort and organization filter then
        /// run in process.
        /// </summary>
        public List<Car> GetCars()
        {
            using var reportContext = new FendevikDBReports();
            IEnumerable<Car> cars = reportContext.Cars.Select(c => new Car { Id = c.Id, Number = c.Number, Model = c.Model, DayLimit = c.DayLimit, MonthLimit = c.MonthLimit, Deleted = c.IsDeleted, IdOrg = c.IdOrg }).OrderBy(c => c.Number).ToList();
            IEnumerable<Organization> orgs = reportContext.Organizations.Select(c => new Organization { Id = c.Id, Name = c.Name, ShortName = c.ShortName, IsDeleted = c.IsDeleted }).ToList();
            // The group join followed by DefaultIfEmpty is a left join, so every car is kept. A
            // car whose IdOrg matches no organization gets an empty OrganizationName, and deleted
            // organizations still supply names.
            var query = cars
                .GroupJoin(orgs, c => c.IdOrg, org => org.Id, (c, gj) => new { c = c, gj = gj })
                .SelectMany(c => c.gj.DefaultIfEmpty(), (c, sub) => new { c = c, sub = sub })
                .OrderBy(c => c.c.c.Number)
                .Select(c => new Car
                {
                    Id = c.c.c.Id,
                    Number = c.c.c.Number,
                    Model = c.c.c.Model,
                    OrganizationName = (c.sub == null ? String.Empty : c.sub.ShortName),
                    IdOrg = c.c.c.IdOrg,
                    DayLimit = c.c.c.DayLimit,
                    MonthLimit = c.c.c.MonthLimit,
                    Deleted = c.c.c.Deleted
                });
            // This filter runs in memory on the already loaded cars, by the car's own IdOrg.
            if (UseOrg)
                query = query.Where(c => c.IdOrg == OrgId.Value);
            return query.ToList();
        }

        public List<Organization> GetOrgs()
        {
            using var reportContext = new FendevikDBReports();
            // Only organizations with IsDeleted equal to 1 are kept. With UseOrg, the list shrinks
            // to the single organization matching OrgId, or to nothing if it is flagged otherwise.
            var query = reportContext.Organizations.Select(c => new Organization { Id = c.Id, Name = c.Name, ShortName = c.ShortName, IsDeleted = c.IsDeleted }).Where(c => c.IsDeleted == 1);
            if (UseOrg)
                query = query.Where(c => c.Id == OrgId.Value);
            query = query.OrderBy(c => c.ShortName);
            return query.ToList();
        }
        public string GetLogoPathOrg(string nameOrg) {
            try {
                // The non-short-circuit & still evaluates all three comparisons, which is harmless
                // for strings. Empty, null and the literal all label return an empty path without
                // a query.
                if (nameOrg != "" & nameOrg != "Все" & nameOrg != null) {
                    using var reportContext = GetReportContext();
                    var query = reportContext.Organizations.Select(c => c).Where(c => c.Name == nameOrg);
                    // Matches on the full Name, not ShortName. No match makes First throw, and the
                    // catch returns an empty string, as it does for any other error.
                    return query.First().ReportLogoPath;
                }
                else return "";
            }catch {
                return "";
            }
        }
        public List<Organization> GetOrgsForFilter()
        {
            var list = GetOrgs();
            // The Id 0 "All" choice is offered only when results are not limited to one
            // organization, because a limited user sees a single organization anyway.
            if (!UseOrg)
            {
                var _org = new Organization();
                _org.Id = 0;
                _org.Name = _loc.GetString("All");
                _org.ShortName = _loc.GetString("All");
                list.Insert(0, _org);
            }
            return list;
        }

        public List<Tank> GetTanks()
        {
            using var reportContext = new FendevikDBReports();
            // Unlike GetTankList, this reads through FendevikDBReports, keeps deleted tanks, and
            // sorts by Description rather than Id.
            var query = reportContext.fendevikDBTanks.Select(c => new Tank { Id = c.Id, Description = c.Description, IsDeleted = c.IsDeleted, DateDelete = c.DateDelete, IdOrganization = c.IdOrganization });
            if (UseOrg)
                query = query.Where(c => c.IdOrganization == OrgId.Value);
            query = query.OrderBy(c => c.Description);
            return query.ToList();
        }

        public bool CheckNewCountChangeK()
        {
            using var reportContext = GetReportContext();
            // Returns true when at least one journal entry has Major 1, Minor 21 and a non-null
            // Params32_2.
            if (reportContext.Journals.Select(c => c).Where(c => c.Major == 1
                                                                 && c.Minor == 21
                                                                 && c.Params32_2 != null).Count() != 0)
                return true;
            return false;
        }


        /// <summary>
        /// Counts the sync records of the selected controllers and maps the total to a tier value:
        /// under 100 gives 0, 101 to 2000 gives 0, 2001 to 5000 gives 3, 5001 to 7000 gives 30, and
        /// above 7000 gives 60.
        /// </summary>
        public int CountSyncRecords(IList<Controller> selectedControllers)
        {
            int result = 1;
            

            try
            {
                long[] idsControllers = selectedControllers.Select(c => c.Id).ToArray<long>();
                var fuelrecords = new List<long>();
                    using (var reportContext = new FendevikDBReports())
                    {
                        // Runs one query per controller and collects the ids, so the total is the
                        // sum of the per-controller counts. An empty selection gives 0 records and
                        // a result of 0.
                        for (int i = 0; i <= idsControllers.Length - 1; i++)
                        {
                            var query = reportContext.fendevikDBFuelDispensingSyncs.Where(f => f.Id_controller == idsControllers[i])
                                                      .Select(f => f.Id);
                            fuelrecords.AddRange(query.ToList());
                        }
                        

                    }
                
                // Exactly 100 records matches no branch, so the result stays at its initial 1. For
                // example, 3000 records give 3.
                if (fuelrecords.Count() < 100) result = 0;
                else if (fuelrecords.Count() > 100 & fuelrecords.Count() <= 2000) result = 0;
                else if (fuelrecords.Count() > 2000 & fuelrecords.Count() <= 5000) result = 3;
                else if (fuelrecords.Count() > 5000 & fuelrecords.Count() <= 7000) result = 30;
                else if (fuelrecords.Count() > 7000) result = 60;
                return result;
            }
            catch (Exception)
            {
                // Any failure, including a null selection, also gives 1.
                return 1;
            }
        }


        /// <summary>
        /// Uses the same tiers as CountSyncRecords, but counts transactions of the selected
        /// organizations through ReportContext, and totals above 7000 give 50.
        /// </summary>
        public int CountCashInflowRecords(IEnumerable<Organization> selectedOrgs)
        {
            int result = 1;

            

            try
            {
                long[] idsOrgs = selectedOrgs.Select(c => c.Id).ToArray<long>();
                var cashInflowRecords = new List<decimal>();
                using (var reportContext = GetReportContext())
                {
                    for (int i = 0; i <= idsOrgs.Length - 1; i++)
                    {
                        var query = reportContext.Transactions
                            .Where(f => f.id_org == idsOrgs[i]).Select(f => f.sum);
                        cashInflowRecords.AddRange(query.ToList());
                    }
                }
                // The conditions are separate ifs, but their ranges do not overlap, so at most one
                // applies. Exactly 100 again leaves the result at 1.
                if (cashInflowRecords.Count() < 100)
                    result = 0;
                if (cashInflowRecords.Count() > 100 & cashInflowRecords.Count() <= 2000)
                    result = 0;
                if (cashInflowRecords.Count() > 2000 & cashInflowRecords.Count() <= 5000)
                    result = 3;
                if (cashInflowRecords.Count() > 5000 & cashInflowRecords.Count() <= 7000)
                    result = 30;
                if (cashInflowRecords.Count() > 7000)
                    result = 50;
                return result;
            }
            catch (Exception)
            {
                return 1;
            }
        }
        /// <summary>
        /// Copies the selection strings and filter settings from config into a new configuration
        /// row and inserts it.
        /// </summary>
        public void AddNewConfig(ConfigConfiguration config) {
            using var reportContext = new FendevikDBReports();
            var query = new FendevikDbReportsConfigAuto();
            query.NameConfig = config.NameConfig;
            query.TypeReports = config.TypeReports;
            query.UsersID = config.UsersID;
            query.ControllersID = config.ControllersID;
            query.CarsID = config.CarsID;
            query.OrgsID = config.OrgsID;
            query.OrgSum = config.OrgSum;
            query.Is_All = config.is_all;
            query.OrgIDTransaction = config.OrgIDTransaction;
            query.NameGroupFilter = config.NameGroupFilter;
            query.NameOrgFilter = config.NameOrgFilter;
            query.IdFilterSum = config.IdFilterSum;
            // The source and target names differ here: OrgConfigID maps to IdOrgConfig, TankID to
            // TanksID, and is_all to Is_All.
            query.IdOrgConfig = config.OrgConfigID;
            query.TanksID = config.TankID;
            int id = reportContext.Insert(query);
            FendevikDbReportsConfigAuto result = query;
            result.Id = id;

        }
        /// <summary>
        /// Builds a fresh configuration object rather than loading the stored row, so every value
        /// written comes from config.
        /// </summary>
        public void UpdateConfig(ConfigConfiguration config) {
            using var reportContext = new FendevikDBReports();
            var query = new FendevikDbReportsConfigAuto();
            // config.Id chooses which stored row Update changes. The remaining fields use the same
            // renames as AddNewConfig.
            query.Id = config.Id;
            query.NameConfig = config.NameConfig;
            query.TypeReports = config.TypeReports;
            query.UsersID = config.UsersID;
            query.ControllersID = config.ControllersID;
            query.CarsID = config.CarsID;
            query.OrgsID = config.OrgsID;
            query.Is_All = config.is_all;
            query.OrgSum = config.OrgSum;
            query.OrgIDTransaction = config.OrgIDTransaction;
            query.NameGroupFilter = config.NameGroupFilter;
            query.NameOrgFilter = config.NameOrgFilter;
            query.IdFilterSum = config.IdFilterSum;
            query.IdOrgConfig = config.OrgConfigID;
            query.TanksID = config.TankID;
            reportContext.Update(query);
        }
    }
}
