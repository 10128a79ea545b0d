/*
 * Returns the DateTime of the highest-Id sync row for a controller, or 0 when no row matches or
 * the query throws.
 */
using Fendevik.Reports.FendevikDB;
using System;
using System.Linq;

namespace Fendevik.Reports.DispensingSync
{
    public class SyncDAManager
    {
        public long FindEndDateTime(long id_controller)
        {
            FendevikDBReports db = null;
            try
            {
                using (db = new FendevikDBReports())
                {
                    // ToList runs the query and loads every matching value before FirstOrDefault
                    // takes the first; an empty list gives 0.
                    return db.fendevikDBFuelDispensingSyncs.Where(f => f.Id_controller == id_controller).OrderByDescending(f => f.Id).Select(f => f.DateTime).ToList().FirstOrDefault();
                }
            }catch(Exception)
            {
                return 0;
            }finally
            {
                if (db != null)
                    db.Dispose();
            }
        }
    }
}
