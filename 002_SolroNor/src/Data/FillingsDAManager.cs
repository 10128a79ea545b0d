using System;
using System.Collections.Generic;
using System.Linq;
using BLToolkit.Data.Linq;
using BLToolkit.Data;
using System.Windows.Forms;
using SolroNor;
using System.Resources;
using System.Linq.Expressions;
using SolroNor;

namespace SolroNor.Data
{
    /// <summary>
    /// Both methods that link fillings to level readings write the chosen reading ids back into the
    /// filling row.
    /// </summary>
    public class FillingsDAManager
    {

        public static System.Resources.ResourceManager _loc = new System.Resources.ResourceManager("SolroNor.Dialogs", typeof(LinkDAManager).Assembly);

        public FillingsDAManager() { }

        /// <summary>
        /// Привязывает (обновляет) поля DbFillings.leveldataStart и DbFillings.leveldataEnd (id записей из таблицы bz_levelmetersdata)
        /// по всей таблице fillings, только для заправок из период start_date &lt;= fill.DateFilling &lt;= end_date 
        /// Ищется до получаса назад от заправки
        /// </summary>
        public void LinkAllFillingsWithLevelData(long start_date, long end_date)
        {
            using (FendevikDB db = new FendevikDB())
            {
                // The matching fillings are loaded in full, oldest first, before linking begins.
                // Each link call opens its own connection and updates rows while this one is still
                // open.
                foreach (DbFillings fill in db.Fillings.Where(f=>f.DateFilling >= start_date && f.DateFilling <= end_date).OrderBy(f=>f.DateFilling).ToList())
                {
                    LinkFillingWithLevelData(fill);
                }
            }

        }

        /// <summary>
        /// Возвращает экземпляр класса DbFilling по его id 
        /// </summary>
        public DbFillings GetFilling(long fillId)
        {
            DbFillings filing;
            using (FendevikDB db = new FendevikDB())
            {
                // Null when no filling has this id. The overload of LinkFillingWithLevelData that
                // takes an id passes that null on, and it is ignored there.
                filing = db.Fillings.Where(f => f.Id == fillId)
                .FirstOrDefault();
            }
            return filing;
        }

        /// <summary>
        /// Проверяет - многорукавная ТРК или одно рукавная 
        /// </summary>
        public static bool IsManySleeve(FendevikDB db, DbController controller)
        {
            // First throws when the controller has no ControllerInfo row or no SmartTRK row. Both
            // rows are required.
            FendevikDbControllerInfo inf = db.ControllerInfo.Where(lm => lm.IdController == controller.Id).First();
            FendevikDbSmartTRK trk = db.SmartTRK.Where(s => s.IdController == controller.Id).First();
            // A pair counts as multi-hose only if it matches one of the type/subtype combinations
            // below. Type 4 counts regardless of subtype.
            if (inf.ControllerType == 2L && trk.SubType == 2L)
                return true;
            if (inf.ControllerType == 3L && trk.SubType == 1L)
                return true;
            if (inf.ControllerType == 4L)
                return true;
            return false;
        }

        /// <summary>
        /// Проверяет - многорукавная ТРК или одно рукавная 
        /// </summary>
        public static bool IsManySleeve2(FendevikDB db, DbController controller)
        {
            FendevikDbControllerInfo inf = db.ControllerInfo.Where(lm => lm.IdController == controller.Id).First();
            FendevikDbSmartTRK trk = db.SmartTRK.Where(s => s.IdController == controller.Id).First();
            // This uses a different type/subtype table from IsManySleeve, so the two methods can
            // disagree for the same controller.
            if (inf.ControllerType == 1L && trk.SubType == 2L)
                return true;
            if (inf.ControllerType == 2L && trk.SubType == 1L)
                return true;
            if (inf.ControllerType == 3L)
                return true;
            return false;
        }

        /// <summary>
        /// Проверяет тип топлива, заправленный на контроллере
        /// </summary>
        public static long GetFuelType(FendevikDB db, DbController controller)
        {
            // First throws when the controller has no mechanical TRK row.
            DbTRK_mechanical trk = db.TRK_mechanical
                .Where(f => controller.Id == f.IdController).First();

            return trk.FuelType;
        }




#region "Привязка б.м. уровня к заправке"
        /// <summary>
        /// Привязывает (обновляет) поля DbFillings.leveldataStart и DbFillings.leveldataEnd (id записей из таблицы bz_levelmetersdata)
        /// при известном контроллере DbFilling.idController, к полученной записи о заправке, по крайнему времени
        /// Ищется до получаса назад от заправки
        /// </summary>
        public static void LinkFillingWithLevelData(DbFillings fill)
        {
            // Skips null fillings and fillings with Id 0, so that Update always targets an
            // existing row.
            if(fill == null || fill.Id==0) return;

            int minutesBeforeFilling = 30;
            // DateFilling holds DateTime ticks. The search window is (fill − 30 min, fill]. For
            // example, a filling at 10:00 uses readings after 9:30 and up to 10:00 inclusive.
            DateTime TimeBeforeFilling = new DateTime(fill.DateFilling, DateTimeKind.Local);
            TimeBeforeFilling = TimeBeforeFilling.AddMinutes(-minutesBeforeFilling);

            DateTime TimeFillingEnd = new DateTime(fill.DateFilling, DateTimeKind.Local);
            using (FendevikDB db = new FendevikDB())
            {
                // Only readings with the same controller and the same user as the filling are
                // taken, newest first.
                List<DbLevelMetersData> lmDataList = db.LevelMetersData
                                        .Where(lmd => lmd.IdController == fill.IdController 
                                            && lmd.DateMeasure <= TimeFillingEnd.Ticks 
                                            && lmd.DateMeasure > TimeBeforeFilling.Ticks
                                                && lmd.IdUser == fill.IdUser)
                                        .OrderByDescending(lmd => lmd.DateMeasure)
                                        .ToList();

                // At least two readings are needed. The newest becomes the end level and the one
                // just before it becomes the start level. With fewer than two readings the filling
                // is left unchanged.
                if (lmDataList.Count > 1)
                {
                    fill.LevelDataEnd = lmDataList[0].Id;
                    fill.LevelDataStart = lmDataList[1].Id;
                    try
                    {
                        // A failed update is ignored, but the in-memory fill still carries the new
                        // ids.
                        db.Update(fill);
                    }
                    catch
                    {

                    }
                }
                
            }
        }

        /// <summary>
        /// Привязывает (обновляет) поля DbFillings.leveldataStart и DbFillings.leveldataEnd (id записей из таблицы bz_levelmetersdata)
        /// при на вход может быть только fillId - идентификатор заправки из таблицы bz_fillings (DbFilling.Id)
        /// Ищется до получаса назад от заправки
        /// </summary>
        public void LinkFillingWithLevelData(long fillId)
        {
            LinkFillingWithLevelData(GetFilling(fillId));            
        }

#endregion

    }
}
