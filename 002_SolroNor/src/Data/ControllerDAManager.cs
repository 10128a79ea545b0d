/*
 * Reads and writes controller records and their related rows, opening a new FendevikDB context for
 * each call and disposing it before returning. A lazily created shared instance serves list
 * queries that filter controllers by IsDeleted, DoScanning, group and link type. It also serves
 * lookups by Id that end in First, so an absent Id raises an exception. AddController inserts a
 * controller and then its default dependent rows keyed by the new Id, all inside one transaction
 * that is rolled back if any step fails. Apart from the shared instance and a resource manager, no
 * state is kept between calls.
 */
namespace SolroNor.Data {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Resources;
    using SolroNor.Source.Data;

    public class ControllerDAManager {
        #region Singleton

        /// <summary>
        /// Backing field for Instance; it stays null until the first read of Instance.
        /// </summary>
        protected static ControllerDAManager _instance;

        public ControllerDAManager()
        {
        }

        public static ControllerDAManager Instance {
            get {
                // The instance is created on first access. The constructor is public, so other
                // instances can also exist; they share nothing, since every method opens its own
                // context.
                if (_instance == null)
                {
                    _instance = new ControllerDAManager();
                }

                return _instance;
            }
        }
        #endregion Singleton


        /// <summary>
        /// Returns true when no controller with this address has IsDeleted equal to 1, and false as
        /// soon as one such row exists; rows with any other IsDeleted value are ignored.
        /// </summary>
        public bool CheckControllerExistance(int netAddress)
        {
            using ( FendevikDB db = new FendevikDB() ) {
                if ( (from c in db.Controllers
                      where c.Address == netAddress
                        && c.IsDeleted == 1
                      select c.Address).Count() == 0 )
                    return true;
            }
            return false;
        }


        public List< DbController > MakeControllersList()
        {
            List< DbController > controllers = new List< DbController >();
            using ( FendevikDB db = new FendevikDB() ) {
                // Picks only controllers with IdGroup 0, nonzero IsDeleted and DoScanning 0, in Id
                // order. ToList runs the query before the context is disposed.
                controllers = (from controller in db.Controllers
                              where controller.IsDeleted != 0
                                 && controller.DoScanning == 0
                                 && controller.IdGroup == 0
                              orderby controller.Id
                              select controller).ToList();
            }
            return controllers;
        }
        public virtual List< FendevikDbGroups > MakeGroupsList()
        {
            List< FendevikDbGroups > groups = null;
            using ( FendevikDB db = new FendevikDB() ) {
                groups = (from group_controller in db.ControllerGroups
                          orderby group_controller.Id
                          select group_controller).ToList();
            }
            return groups;
        }

        public virtual List< DbController > MakeControllersListByGroup( FendevikDbGroups g )
        {
            List< DbController > controllers = new List< DbController >();
            using ( FendevikDB db = new FendevikDB() ) {
                // Uses the same filter as MakeControllersList but matches group g's Id, so a group
                // whose Id is 0 yields the same list as MakeControllersList.
                controllers = (from controller in db.Controllers
                               where controller.IsDeleted != 0
                                && controller.DoScanning == 0
                                && controller.IdGroup == g.Id
                               orderby controller.Id
                               select controller).ToList();

            }
            return controllers;
        }

        public long GetControllerLinkTypeId(long controllerId)
        {
            // First throws if no controller has this Id.
            using ( FendevikDB db = new FendevikDB() )
                return db.Controllers.Where(c => c.Id == controllerId).First().LinkTypeId;
        }
        public List< DbController > GetControllers( long linkTypeId )
        {
            // Unlike the list methods, this ignores the group and gives no ordering, so grouped
            // and ungrouped controllers of the link type both come back.
            using ( FendevikDB db = new FendevikDB() )
                return db.Controllers.Where(c => c.LinkTypeId == linkTypeId
                    && c.IsDeleted != 0
                    && c.DoScanning == 0).ToList();

        }

        public long[] GetAllIDControllersWithTanks()
        {
            // This is an inner join, so a controller with no Communication row is left out. A
            // controller with several Communication rows appears once per row, so Ids can repeat.
            using ( FendevikDB db = new FendevikDB() )
                return (from c in db.Controllers
                        join com in db.Communication
                        on c.Id equals com.IDController
                        where c.IsDeleted != 0
                        select c.Id).ToArray();

        }

        public DbController GetController( long controllerId )
        {
            using ( FendevikDB db = new FendevikDB() )
                return (from cInfo in db.Controllers
                        where cInfo.Id == controllerId
                        select cInfo).First();
        }

        public long AddController( int netAddress, int linkTypeId )
        {
            IQueryable< DbFuelsType > tmp;
            using ( FendevikDB db = new FendevikDB() ) {
                try {
                    // Every insert and update below shares this transaction; the catch rolls all
                    // of them back and rethrows.
                    db.BeginTransaction();
                    DbController controller = new DbController();
                    controller.Address = netAddress;
                    controller.DateAdd = DateTime.Now.Ticks;
                    controller.DateChangeConfig = DateTime.Now.Ticks;
                    controller.LinkTypeId = linkTypeId;
                    db.Insert( controller );

                    // The new row is found again by the DateAdd ticks set above to read its Id. If
                    // another controller has the same tick value, First takes whichever row comes
                    // first.
                    IQueryable< DbController > controllers = from c in db.Controllers
                                                             where controller.DateAdd == c.DateAdd
                                                             select c;

                    controller = controllers.First();
                    // Appends the Id to the stored description, e.g. "X" with Id 7 becomes "X 7".
                    // The log entry is then written with that text.
                    controller.Description += " " + controller.Id;
                    db.Update( controller );
                    FendevikDbLogActionUser.Insert( FormMain._locAction.GetString("ControllerInsert") + controller.Description );

                    FendevikDbControllerInfo cinfo = new FendevikDbControllerInfo();
                    cinfo.IdController = controller.Id;
                    db.Insert( cinfo );
                    DbTRK_mechanical center = new DbTRK_mechanical();
                    center.IdController = controller.Id;
                    tmp = from fuel in db.FuelsType
                          select fuel;
                    // The mechanical dispenser row takes the first fuel type found. First throws
                    // if FuelsType is empty, which rolls back the whole controller.
                    center.FuelType = tmp.First().Id;
                    center.SvoyClubFuelType = (short)center.FuelType;
                    db.Insert( center );
                    FendevikDbSmartTRK smartTrk = new FendevikDbSmartTRK();
                    smartTrk.IdController = controller.Id;
                    db.Insert( smartTrk );
                    DbLevelMeters lm = new DbLevelMeters();
                    lm.IdController = controller.Id;
                    FendevikDbLevelMeterParams lmp = new FendevikDbLevelMeterParams();

                    // The same lm and lmp objects are reused on each pass, giving four level
                    // meters with IndexOnController 0 to 3 and Address 1 to 4. After each insert
                    // the row is read back by those three fields so its Id can key its params row.
                    for ( var i = 0; i < 4; i++ ) {
                        lm.IndexOnController = i;
                        lm.Address = i + 1;
                        db.Insert( lm );
                        DbLevelMeters lmtmp = db.LevelMeters.Where(c => lm.IdController == c.IdController
                                    && c.IndexOnController == lm.IndexOnController
                                    && c.Address == lm.Address).First();
                        lmp.IdLevelMeter = lmtmp.Id;
                        db.Insert( lmp );

                    }
                    FendevikDbModem modem = new FendevikDbModem();
                    modem.IdController = controller.Id;
                    db.Insert( modem );
                    FendevikDbPrinter printer = new FendevikDbPrinter();
                    printer.IdController = controller.Id;
                    db.Insert( printer );

                    ControllerCardReader cardReader = new ControllerCardReader();
                    cardReader.IdController = controller.Id;
                    db.Insert( cardReader );
                    // When organizations are in use, a second update ties the controller to the
                    // current organization.
                    if ( DataManager.Instance.UseOrg ) {
                        controller.IdOrganization = DataManager.Instance.CurrentOrg.Id;
                        db.Update( controller );
                    }

                    ControllerDates dates = new ControllerDates();
                    dates.IdController = controller.Id;
                    db.Insert( dates );
                    // Commit comes only after the last dependent row, so a failure at any earlier
                    // step leaves no partial controller.
                    db.CommitTransaction();
                    return controller.Id;
                }
                catch ( Exception e ) {
                    db.RollbackTransaction();
                    throw e;
                }
            }
        }
        public void SaveControllerId(long idController, SolroNor.Source.Config.ControllerId cid)
        {
            using (var db = new FendevikDB())
            {
                try
                {
                    // GetController reads through its own separate context; the changed entity is
                    // then written through db.
                    var ctrlrdb = GetController(idController);
                    ctrlrdb.IdCpu1 = cid.IdCpu1;
                    ctrlrdb.IdCpu2 = cid.IdCpu2;
                    ctrlrdb.IdCpu3 = cid.IdCpu3;
                    db.Update(ctrlrdb);
                }
                catch (Exception)
                {
                    db.RollbackTransaction();
                }
            }
        }

        /// <summary>
        /// Reads the controller's stored ModeIntake and returns it without changing it, giving the
        /// same result as GetModeIntake. First throws if the Id is absent.
        /// </summary>
        public int SaveModeIntake( long controllerId )
        {
            using ( FendevikDB db = new FendevikDB() ) {
                int mI = (from c in db.Controllers
                          where c.Id == controllerId
                          select c.ModeIntake).First();
                return mI;
            }
        }

        public int GetModeIntake( long controllerId )
        {
            using ( FendevikDB db = new FendevikDB() ) {
                return (from c in db.Controllers
                        where c.Id == controllerId
                        select c.ModeIntake).First();
            }
        }

        /// <summary>
        /// Resource manager for base name SolroNor.Dialogs, loaded from this class's assembly.
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(ControllerDAManager).Assembly);
    }
}
