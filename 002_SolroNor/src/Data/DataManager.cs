/*
 * Reads and shapes the application's data (organizations with account balances, tanks,
 * controllers, users, cars and pourings) for display and selection lists, through one shared
 * DataManager. Callers set CurrentOrg and CurrentUser through the set/reset methods, and these two
 * properties then decide how the list queries filter. When CurrentOrg is set, most queries filter
 * to that organization. The controller views also read CurrentUser, so it must be set whenever an
 * organization is selected. Balances come from AccountDAManager working on the same open
 * connection, and one method bypasses the ORM with raw SQL through AddDataSet.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SolroNor.Data;
using NLog;
using System.Data;
using SolroNor.Source.Data;
using SolroNor;
using SolroNor.Source.Data;
using SolroNor.Source.Config.StatusConnect;
using X.PagedList;

namespace SolroNor.Data
{
    /// <summary>
    /// Each method opens and disposes its own FendevikDB connection, so every result is fully loaded
    /// before it is returned. When CurrentOrg is set, most lists are limited to that organization.
    /// </summary>
    public class DataManager
    {
        static NLog.Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Backing field for the lazily created shared instance; the public constructor can still
        /// create separate instances, each with its own CurrentOrg and CurrentUser.
        /// </summary>
        protected static DataManager _instance = null;
        public FendevikDbOrganizations CurrentOrg { get; set; } = null;
        public DbUsers CurrentUser { get; set; } = null;
        /// <summary>
        /// True only while an organization is selected; every org filter below depends on this, and
        /// reading CurrentOrg.Id is safe only when it is true.
        /// </summary>
        public bool UseOrg
        {
            get
            {
                return CurrentOrg != null;
            }
        }


        public DataManager()
        {
        }

        /// <summary>
        /// Creates the instance on first access and returns that same object afterwards, so
        /// organization and user selections made through Instance are seen by every caller using
        /// it.
        /// </summary>
        public static DataManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DataManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Loads the organization, including its computed balance, before assigning it; because
        /// GetOrganization uses First, an unknown id throws and CurrentOrg keeps its previous
        /// value.
        /// </summary>
        public void setCurrentOrganization(long orgId)
        {
            CurrentOrg = GetOrganization(orgId);
        }

        /// <summary>
        /// If no user has this id, CurrentUser becomes null, and the controller view methods then
        /// fail when an organization is selected.
        /// </summary>
        public void setCurrentUser(long id)
        {
            CurrentUser = GetCurretUser(id);
        }
        /// <summary>
        /// Clearing the organization turns off every org filter, so later list calls return rows
        /// for all organizations.
        /// </summary>
        public void resetCurrentOrganization()
        {
            CurrentOrg = null;
        }


        /// <summary>
        /// Returns one organization with AcountState filled from its total balance, computed on the
        /// same connection before it is disposed.
        /// </summary>
        public FendevikDbOrganizations GetOrganization(long orgId)
        {
            using (var _db = new FendevikDB())
            {
                // First throws InvalidOperationException when no row has this id, so callers must
                // pass an existing id.
                FendevikDbOrganizations org = _db.Organizations.Where(c => c.Id == orgId).First();
                AccountDAManager accountManager = new AccountDAManager(_db);
                org.AcountState = accountManager.GetTotalOrganizationBalance(org, true);
                return org;
            }
        }

        /// <summary>
        /// Loads every organization whose IsDeleted is nonzero, ordered by name, then fills each
        /// one's balance with a separate AccountDAManager call, ignoring CurrentOrg.
        /// </summary>
        public List<FendevikDbOrganizations> GetOrganizations()
        {
            using (var _db = new FendevikDB())
            {
                List<FendevikDbOrganizations> organizations = _db.Organizations.Where(c => c.IsDeleted != 0L).OrderBy(c => c.Name).ToList();
                AccountDAManager accountManager = new AccountDAManager(_db);
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                for (int i = 0; i < organizations.Count; i++)
                {
                    organizations[i].AcountState = accountManager.GetTotalOrganizationBalance(organizations[i], true);
                }
                stopwatch.Stop();

                if (organizations == null)
                {
                    organizations = new List<FendevikDbOrganizations>();
                }
                return organizations;
            }
        }

        /// <summary>
        /// Same rows and order as GetOrganizations but without balances, so AcountState keeps
        /// whatever the entity loaded with.
        /// </summary>
        public List<FendevikDbOrganizations> GetOrganizationsOnly()
        {
            using (var _db = new FendevikDB())
            {
                return _db.Organizations.Where(c => c.IsDeleted != 0L).OrderBy(c => c.Name).ToList();
            }
        }
        public List<FendevikDbOrganizations> GetOrganizationsWithOutAcountState()
        {
            using (var _db = new FendevikDB())
            {
                List<FendevikDbOrganizations> organizations = _db.Organizations.Where(c => c.IsDeleted != 0L).OrderBy(c => c.Name).ToList();
                AccountDAManager accountManager = new AccountDAManager(_db);
                if (organizations == null)
                {
                    organizations = new List<FendevikDbOrganizations>();
                }
                return organizations;
            }
        }


        /// <summary>
        /// Returns a list holding the matching organization only if its IsDeleted is nonzero,
        /// otherwise an empty list; no balance is computed.
        /// </summary>
        public List<FendevikDbOrganizations> GetOrganizationID(long id)
        {
            using (var _db = new FendevikDB())
            {
                List<FendevikDbOrganizations> organizations = _db.Organizations.Where(c => c.IsDeleted != 0L && c.Id == id).OrderBy(c => c.Name).ToList();
                AccountDAManager accountManager = new AccountDAManager(_db);

                if (organizations == null)
                {
                    organizations = new List<FendevikDbOrganizations>();
                }
                return organizations;
            }
        }

        /// <summary>
        /// Список емкостей(баков)
        /// </summary>
        public List<DbTanks> GetTankList()
        {
            using (var _db = new FendevikDB())
            {
                // Tanks are kept when IsDeleted is nonzero, then narrowed by IdOrganization when
                // an organization is selected.
                var res = _db.Tanks.Where(c => c.IsDeleted != 0L);
                if (UseOrg)
                {
                    res = res.Where(c => c.IdOrganization == CurrentOrg.Id);
                }
                res = res.OrderBy(c => c.Description);

                return res.ToList();
            }
        }



        /// <summary>
        /// Список контролеров
        /// </summary>
        public List<DbController> GetControllersList(DbUsers user)
        {
            using (var _db = new FendevikDB())
            {
                // Keeps controllers linked to the given user through ControllerUsers; when no
                // organization is selected the !UseOrg term passes every row, otherwise
                // IdOrganization must equal the selected organization's id.
                var res = _db.Controllers.Where(c => c.IsDeleted != 0L && (!UseOrg || c.IdOrganization == (UseOrg ? CurrentOrg.Id : 0)) && _db.ControllerUsers.Where(uc => uc.IdUser == user.Id).Select(uc => uc.IdController).Contains(c.Id)).OrderBy(c => c.Id);

                return res.ToList();
            }
        }

        /// <summary>
        /// Unlike the overloads, this returns every controller whose IsDeleted is nonzero, limited
        /// only by the selected organization, ordered by id.
        /// </summary>
        public List<DbController> GetControllersList()
        {
            using (var _db = new FendevikDB())
            {
                IOrderedQueryable<DbController> res;
                if (UseOrg)
                {
                    res = _db.Controllers.Where(c => c.IsDeleted != 0L && c.IdOrganization == CurrentOrg.Id).OrderBy(c => c.Id);
                }
                else
                {
                    res = _db.Controllers.Where(c => c.IsDeleted != 0L).OrderBy(c => c.Id);
                }

                return res.ToList();
            }
        }

        public List<DbController> GetControllersList(FendevikDbCars car)
        {
            using (var _db = new FendevikDB())
            {
                // Same filtering as the user overload but the link table is ControllerCars, so
                // only controllers attached to this car are returned.
                var res = _db.Controllers.Where(c => c.IsDeleted != 0L && (!UseOrg || c.IdOrganization == (UseOrg ? CurrentOrg.Id : 0)) && _db.ControllerCars.Where(uc => uc.IdCar == car.Id).Select(uc => uc.IdController).Contains(c.Id)).OrderBy(c => c.Id);

                return res.ToList();
            }
        }





        /// <summary>
        /// Builds display rows for controllers that have a matching ControllerDates row, since the
        /// inner join drops controllers without one; listConnect must not be null because Find is
        /// called on it for each row.
        /// </summary>
        public List<ControllersView> GetControllersViewList(bool sordById, List<StatusConnectList> listConnect)
        {
            using (var _db = new FendevikDB())
            {
                var controllers2 = _db.Controllers.Select(contoller => contoller);
                // With an organization selected, controllers are narrowed to it unless the user's
                // VisibleAllControllers is exactly 1, so a value of 2 still narrows here while
                // GetControllersView2List does not narrow for it.
                if (UseOrg && CurrentUser.VisibleAllControllers != 1) 
                {
                    controllers2 = controllers2.Where(c => c.IdOrganization == CurrentOrg.Id);
                }
                var result = from contoller in controllers2
                             join controllerView in _db.ControllerDates on contoller.Id equals controllerView.IdController
                             where contoller.IsDeleted != 0L
                             select new { contoller, controllerView };


                var result2 = from h in result
                              select new ControllersView
                              {
                                  Id = h.contoller.Id,
                                  Address = h.contoller.Address,
                                  DateChangeConfigString = h.contoller.DateChangeConfig <= 0L ? LocStrings.GetH("unknown") : ((new DateTime(h.contoller.DateChangeConfig)).ToShortDateString() + " " + (new DateTime(h.contoller.DateChangeConfig)).ToLongTimeString()),
                                  DateExchangeConfigString = h.controllerView.DateExchange > 0L ? new DateTime(h.controllerView.DateExchange).ToShortDateString() + " " + new DateTime(h.controllerView.DateExchange).ToLongTimeString() : LocStrings.GetH("unknown"),
                                  DateExchangeOKConfigString = h.controllerView.DateExchangeOk > 0L ? new DateTime(h.controllerView.DateExchangeOk).ToShortDateString() + " " + new DateTime(h.controllerView.DateExchangeOk).ToLongTimeString() : LocStrings.GetH("unknown"),
                                  Description = h.contoller.Description,
                                  FirmwareVersionString = h.contoller.FirmwareVersionString,
                                  ControllerDb = h.contoller,
                                  InStopModeString = h.contoller.InStopMode != 0 ? LocStrings.GetH("yes") : LocStrings.GetH("no"),
                                  ModeIntake = h.contoller.ModeIntake == 1 ? LocStrings.GetH("yes") : LocStrings.GetH("no"),
                                  StatusConnect = StatusImageConnection.GetImageConnection(h.contoller.Id),
                                  DateEndLicense = StatusImageConnection.GetDateEndLicense(h.contoller.Id),
                                  StatusLic = listConnect.Find(item => item.IdController == h.contoller.Id),
                                  Progress = "",
                              };
                // sordById picks the ordering: true sorts by id, false sorts by the description
                // text.
                if (sordById)
                    return result2.OrderBy(c => c.Id).ToList();
                else
                    return result2.OrderBy(c => c.Description).ToList();
            }
        }

        public List<ControllersView2> GetControllersView2List()
        {
            using (var _db = new FendevikDB())
            {

                var controllers2 = _db.Controllers.Select(contoller => contoller);
                // This reads CurrentUser from the shared Instance rather than from this object,
                // and narrows only when VisibleAllControllers is 0.
                if (UseOrg && Instance.CurrentUser.VisibleAllControllers == 0) 
                {
                    controllers2 = controllers2.Where(c => c.IdOrganization == CurrentOrg.Id);
                }
                // The inner join with ControllerDates is kept even though no date field is
                // projected, so the row set matches GetControllersViewList.
                var result = from contoller in controllers2
                             join controllerView in _db.ControllerDates on contoller.Id equals controllerView.IdController
                             where contoller.IsDeleted != 0L
                             select new { contoller, controllerView };

                var result2 = from h in result
                              select new ControllersView2
                              {
                                  Id = h.contoller.Id,
                                  Description = h.contoller.Description,
                                  FirmwareVersionString = h.contoller.FirmwareVersionString,
                              };

                return result2.ToList();
            }
        }




        /// <summary>
        /// Список doc_scan контролеров
        /// </summary>
        public List<DbController> GetDBControllersList(bool sordById)
        {
            using (var _db = new FendevikDB())
            {
                // Only controllers whose DoScanning is 0 are returned, then org-filtered and
                // ordered the same way as in GetControllersViewList.
                IQueryable<DbController> res = _db.Controllers.Where(contoller => contoller.IsDeleted != 0L && contoller.DoScanning == 0L);
                if (UseOrg)
                {
                    res = res.Where(c => c.IdOrganization == CurrentOrg.Id);
                }
                if (sordById)
                    return res.OrderBy(c => c.Id).ToList();
                else
                    return res.OrderBy(c => c.Description).ToList();
            }
        }

        /// <summary>
        /// Список пользователей
        /// </summary>
        public List<DbUsers> GetUsersList()
        {
            using (var _db = new FendevikDB())
            {
                // Before listing, the user with id 0 is forced to TypeLimit 2 with zero day and
                // month limits, and the entity is handed to Update on this context.
                var adminUser = _db.Users;
                var a = adminUser.Where(u => u.Id == 0L).ToList();
                if(a.Count > 0 && a[0].TypeLimit != 2)
                {
                    a[0].TypeLimit = 2;
                    a[0].DayLimit = 0L;
                    a[0].MonthLimit = 0L;
                    var adm = new DbUsers();
                    adm = a[0];
                    _db.Update(adm);
                }


                var _dbleftPanelUsersList = new Stopwatch();
                _dbleftPanelUsersList.Start();
                // The listing keeps users whose IsDeleted is exactly 1 and whose DateDelete is 0,
                // which is stricter than GetUsersListForConfigController.
                IQueryable <DbUsers> res = _db.Users.Where(c => c.IsDeleted == 1L && c.DateDelete == 0L);
                _dbleftPanelUsersList.Stop();

                if (UseOrg)
                {
                    var _dbleftPanel3 = new Stopwatch();
                    _dbleftPanel3.Start();
                    res = res.Where(c => c.IdOrg == CurrentOrg.Id);
                    _dbleftPanel3.Stop();
                }

                var _dbOrderBy = new Stopwatch();
                _dbOrderBy.Start();
                res = res.OrderBy(c => c.FullName);
                List<DbUsers> users1 = res.ToList();
                _dbOrderBy.Stop();

                return users1;
            }
        }

        public List<DbUsers> GetUsersListForConfigController()
        {
            using (var _db = new FendevikDB())
            {
                // Any nonzero IsDeleted passes here and DateDelete is not checked, so this list
                // can include users that GetUsersList leaves out.
                IQueryable<DbUsers> res = _db.Users.Where(c => c.IsDeleted != 0L);
                if (UseOrg)
                {
                    res = res.Where(c => c.IdOrg == CurrentOrg.Id);
                }
                res = res.OrderBy(c => c.FullName);

                return res.ToList();
            }
        }




        /// <summary>
        /// Список авто
        /// </summary>
        public List<FendevikDbCars> GetCarsList()
        {
            using (var _db = new FendevikDB())
            {
                // Cars are filtered on IdOrg, not IdOrganization, and ordered by number.
                var res = _db.Cars.Where(c => c.IsDeleted != 0L);
                if (UseOrg)
                {
                    res = res.Where(c => c.IdOrg == CurrentOrg.Id);
                }
                res = res.OrderBy(c => c.Number);

                return res.ToList();
            }
        }


        /// <summary>
        /// Список контрагентов
        /// </summary>
        public List<FendevikDbOrganizations> GetOrganizationsList()
        {
            var sw = new Stopwatch();
            sw.Reset();
            sw.Start();
            {
                using (var _db = new FendevikDB())
                {
                    var res = _db.Organizations.Where(c => c.IsDeleted != 0L);
                    if (UseOrg)
                    {
                        res = res.Where(c => c.Id == CurrentOrg.Id);
                    }
                    res = res.OrderBy(c => c.Name);

                    List<FendevikDbOrganizations> organizations = res.ToList();
                    AccountDAManager accountManager = new AccountDAManager(_db);
                    for (int i = 0; i < organizations.Count; i++)
                    {
                        organizations[i].AcountState = accountManager.GetTotalOrganizationBalance(organizations[i], true).ToString();
                    }

                    sw.Stop();
                    return organizations;
                }
            }

        }

        /// <summary>
        /// Same rows and order as GetOrganizationsList but without computing balances.
        /// </summary>
        public List<FendevikDbOrganizations> GetOrganizationsListOnly()
        {
            var stopwatch = new Stopwatch();
            stopwatch.Reset();
            stopwatch.Start();
            {
                using (var _db = new FendevikDB())
                {
                    var res = _db.Organizations.Where(c => c.IsDeleted != 0L);
                    if (UseOrg)
                    {
                        res = res.Where(c => c.Id == CurrentOrg.Id);
                    }
                    res = res.OrderBy(c => c.Name);

                    List<FendevikDbOrganizations> organizations = res.ToList();
                    AccountDAManager accountManager = new AccountDAManager(_db);

                    stopwatch.Stop();
                    return organizations;
                }
            }

        }



        /// <summary>
        /// Same query as GetOrganizationsListOnly.
        /// </summary>
        public List<FendevikDbOrganizations> GetOrganizationsListForUser()
        {
            var _dbOrganizations = new Stopwatch();

            using (var _db = new FendevikDB())
            {
                var res = _db.Organizations.Where(c => c.IsDeleted != 0L);
                if (UseOrg)
                {
                    res = res.Where(c => c.Id == CurrentOrg.Id);
                }
                res = res.OrderBy(c => c.Name);

                return res.ToList();
            }
        }

        /// <summary>
        /// Returns names and ids as two parallel arrays of equal length, so Orgs[i] belongs to
        /// OrgsIds[i]; CurrentOrg is not applied and the SQL has no ORDER BY.
        /// </summary>
        public string[] GetOrganizationsListForController(out long[] OrgsIds)
        {
            var sw = new Stopwatch();
            sw.Reset();
            sw.Start();
            {
                using (var _db = new FendevikDB())
                {
                    try
                    {
                        // Uses raw SQL through AddDataSet rather than the _db context; only rows
                        // with deleted greater than 0 are read.
                        var result = AddDataSet.addDataTable("SELECT organizations.id, organizations.name FROM organizations WHERE organizations.deleted > " + 0L.ToString());
                        string[] Orgs = new string[result.Rows.Count];
                        OrgsIds = new long[result.Rows.Count];
                        for (int i = 0; i < result.Rows.Count; i++)
                        {
                            Orgs[i] = Convert.ToString(result.Rows[i]["name"]);
                            // Convert.ToInt32 throws OverflowException for an id above
                            // int.MaxValue, and the catch then returns null for both the names and
                            // OrgsIds.
                            OrgsIds[i] = Convert.ToInt32(result.Rows[i]["id"]);
                        }
                        sw.Stop();
                        return Orgs;
                    }
                    catch (Exception)
                    {
                        // Any failure leaves both outputs null, so callers must check for null
                        // rather than an empty array.
                        OrgsIds = null;
                        return null;
                    }
                }
            }

        }

        /// <summary>
        /// Returns one page of Pourings2 rows, newest DateTimeOperation first; X.PagedList page
        /// numbers start at 1, so page 3 with size 20 gives rows 41 to 60.
        /// </summary>
        public IPagedList<DbPourings2> GetPourings2(int pageNumber, int pageSize)
        {
            using (var _db = new FendevikDB())
            {
                IQueryable<DbPourings2> res = _db.Pourings2.Select(c => c);
                if (UseOrg)
                {
                    // GetTankList opens its own connection and returns the selected organization's
                    // tanks; their section ids from TankSections then limit the pourings.
                    long[] tanksIds = GetTankList().Select(c => c.Id).ToArray();
                    long[] sectionsIds = _db.TankSections.Where(c => tanksIds.Contains(c.IdTank)).Select(c => c.Id).ToArray();
                    res = res.Where(c => sectionsIds.Contains(c.IdSection));
                }

                res = res.OrderByDescending(c => c.DateTimeOperation);
                // ToPagedList runs its queries here while the context is still open, so the page
                // is loaded before the using block disposes it.
                return res.ToPagedList(pageNumber, pageSize);
            }
        }

        /// <summary>
        /// Same section-based org filtering and paging as GetPourings2, but over Pourings ordered
        /// newest InvoiceDateTime first.
        /// </summary>
        public IPagedList<DbPourings> GetPourings(int pageNumber, int pageSize)
        {
            using (var _db = new FendevikDB())
            {
                IQueryable<DbPourings> res = _db.Pourings.Select(c => c);
                if (UseOrg)
                {
                    long[] tanksIds = GetTankList().Select(c => c.Id).ToArray();
                    long[] sectionsIds = _db.TankSections.Where(c => tanksIds.Contains(c.IdTank)).Select(c => c.Id).ToArray();
                    res = res.Where(c => sectionsIds.Contains(c.IdSection));
                }

                res = res.OrderByDescending(c => c.InvoiceDateTime);
                return res.ToPagedList(pageNumber, pageSize);
            }
        }


        /// <summary>
        /// Returns null when no user has this id, because FirstOrDefault is used instead of First.
        /// </summary>
        public    DbUsers GetCurretUser(long id)
        {
            using (var _db = new FendevikDB())
            {
                return _db.Users.Select(c => c).Where(c => c.Id == id).FirstOrDefault();
            }
        }
    }
}
