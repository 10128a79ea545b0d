/*
 * Builds, for one controller, its list of fuel types in hose order from the controller, dispenser
 * and fuel tables of the held context. The mechanical dispenser supplies the first fuel, and some
 * controller types and sub-types add a second fuel from the smart dispenser row.
 */
using BLToolkit.DataAccess;
using BLToolkit.Mapping;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SolroNor.Data;
using NLog;

namespace SolroNor.Data
{
    public class TrkConfigManager
    {
        private FendevikDB _db;
        public FendevikDB DB
        { get { return _db; } }

        /// <summary>
        /// Keeps the context as given, and every query in this class runs through it.
        /// </summary>
        public TrkConfigManager(FendevikDB db)
        {
            _db = db;
        }

        public List<DbFuelsType> getFuelTypesOrderedByHoseIndex(long controllerId)
        {
            List<long> fuelTypes = new List<long>();
            //1 - механические ТРК
            //2 - электронные ТРК
            //3 - SMART колонки
            long controllerType = _db.ControllerInfo.Where(info => info.IdController == controllerId).First().ControllerType;
            var trkMech = _db.TRK_mechanical.Where(mech => mech.IdController == controllerId);
            // First throws when the controller has no mechanical row, and that row's fuel becomes
            // entry 0.
            fuelTypes.Add(trkMech.First().FuelType);
            // Every type other than 1 needs a SmartTRK row, even when it adds no fuel.
            if(controllerType != 1)
            {
                var trkSmart = _db.SmartTRK.Where(smart => smart.IdController == controllerId).First();
                if(controllerType == 3)
                {
                    if(trkSmart.SubType == 1)//9-9-9
                    {
                        fuelTypes.Add((long)trkSmart.FuelType2);
                    }//если 6-6-12, то один головной пистолет
                }
                else if(controllerType == 2)
                {
                    if (trkSmart.SubType == 2)//8-8-8
                    {
                        fuelTypes.Add((long)trkSmart.FuelType2);
                    }//если 12-12, то один головной пистолет
                }

            }
            var fuelTypesList = new List<DbFuelsType>();
            // Example: type 3 with SubType 1 yields the mechanical fuel then FuelType2, while type
            // 2 with SubType 1 yields one entry.
            foreach (long fi in fuelTypes)
            {
                var fuelT = _db.FuelsType.Where(ft => ft.Id == fi);
                fuelTypesList.Add(fuelT.First());
            }
            return fuelTypesList;
        }

        #region NLog
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        #endregion
    }
}
