using System.Linq;

namespace SolroNor.Source.Config.Jornal
{
    public partial class FillingsJornal
    {
        /// <summary>
        /// Заправки пользователей организации, новые первыми; цена - последняя цена организации на этот вид
        /// топлива, заданная не позже заправки (0, если цены ещё не было).
        /// </summary>
        private IQueryable<FillingsJornalItem> GetData()
        {
            // The inner joins drop fillings whose user or fuel type is missing, while the left
            // join on cars keeps fillings that have no car. The price subquery takes the
            // organization's prices for this fuel with DateAdd not later than the filling and
            // picks the newest one.
            return from f in DB.Fillings
                   join u in DB.Users on f.IdUser equals u.Id
                   join ft in DB.FuelsType on f.IdFuel equals ft.Id
                   from car in DB.Cars.Where(c => c.Id == f.IdCar).DefaultIfEmpty()
                   where u.IdOrg == IdOrg
                   let price = DB.FuelPrices
                       .Where(p => p.IdOrg == IdOrg && p.IdFuelType == f.IdFuel && p.IsDeleted != 0 && p.DateAdd <= f.DateFilling)
                       .OrderByDescending(p => p.DateAdd)
                       .FirstOrDefault()
                   orderby f.DateFilling descending
                   select new FillingsJornalItem
                   {
                       // With no matching price, Price, DateAddPrice and DateDiff are all 0.
                       // Otherwise DateDiff is the filling date minus the price date, e.g. 1000 −
                       // 400 = 600, in the dates' own units.
                       FillingId = f.Id,
                       DateAdd = f.DateFilling,
                       User = u.FullName,
                       Car = car.Number,
                       FuelType = ft.ShortName,
                       Litre = f.Litre,
                       Price = price == null ? 0 : price.Price,
                       DateAddPrice = price == null ? 0 : price.DateAdd,
                       DateDiff = price == null ? 0 : f.DateFilling - price.DateAdd,
                   };
        }

        //Для постраничного перемещения по журналу
        public override int GetDataCount()
        {
            // Counts the same filtered query, so the page count matches what GetData returns.
            return GetData().Count();
        }
    }
}
