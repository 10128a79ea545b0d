/*
 * Loads, for one controller, the rows of Pourings and of Pourings2 whose section's level meter
 * belongs to that controller, by joining each row through TankSections and LevelMeters. Each
 * method opens its own database context and materializes the result with ToList before the context
 * is disposed.
 */
using System.Collections.Generic;
using System.Linq;
using SolroNor.Data;

namespace SolroNor.Source.Config.Synchronization
{
    /// <summary>
    /// Записи прихода топлива контроллера: секции, чьи уровнемеры стоят на этом контроллере
    /// (так же SaveMessageFillTankLog находит секцию по уровнемеру).
    /// </summary>
    internal partial class FuelArrivalSync
    {
        private List<DbPourings> GetPourings(long idController)
        {
            using (FendevikDB db = new FendevikDB())
            {
                // These are inner joins, so a pouring whose section or level meter has no matching
                // row is left out.
                return (from p in db.Pourings
                        join s in db.TankSections on p.IdSection equals s.Id
                        join lm in db.LevelMeters on s.IdLevelMeter equals lm.Id
                        where lm.IdController == idController
                        select p).ToList();
            }
        }

        private List<DbPourings2> GetPourings2(long idController)
        {
            using (FendevikDB db = new FendevikDB())
            {
                // Same filter as GetPourings, applied to the second table.
                return (from p in db.Pourings2
                        join s in db.TankSections on p.IdSection equals s.Id
                        join lm in db.LevelMeters on s.IdLevelMeter equals lm.Id
                        where lm.IdController == idController
                        select p).ToList();
            }
        }
    }
}
