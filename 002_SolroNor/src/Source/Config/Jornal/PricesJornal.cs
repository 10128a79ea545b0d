/*
 * Reads one organization's fuel price records, joined to their fuel type. Only rows whose
 * IsDeleted is nonzero and whose fuel type has UseInApp set are kept. The rows are projected into
 * PricesJornalItem, sorted by fuel name and then newest first. The paged GetData and GetDataCount
 * use the same conditions, so the count matches the pages. The date-range overloads compare the
 * stored DateAdd ticks with DateTime.Ticks.
 */
using System;
using System.Collections;
using System.Linq;
using System.Resources;

using SolroNor.Data;

namespace SolroNor.Source.Config.Jornal
{
    public class PricesJornal : BaseJornal
    {
        public PricesJornal(long idOrg, FendevikDB db, ResourceManager locDialogs) : base(idOrg, db, locDialogs)
        {
        }
        public override IList GetData(int pageNum, int pageSize)
        {
            // pageNum is zero-based: with pageNum 2 and pageSize 20, 40 rows are skipped and rows
            // 41 to 60 are returned. A page past the end gives an empty list.
            return (from c in DB.FuelPrices
                    join ff in DB.FuelsType
                    on c.IdFuelType equals ff.Id
                    where c.IsDeleted != 0 && c.IdOrg == IdOrg && ff.UseInApp == true
                    orderby ff.ShortName, c.DateAdd descending
                    select new PricesJornalItem
                    {
                        DateAdd = c.DateAdd,
                        Price = c.Price,
                        FuelType = ff.ShortName,
                    }).Skip(pageNum * pageSize).Take(pageSize).ToList();      
        }

        //Для выгрузки отчета в MS Excel
        public override IList GetData(DateTime fromDate, DateTime toDate)
        {
            // Both bounds are inclusive tick comparisons, so a toDate at midnight leaves out the
            // rest of that day.
            return (from c in DB.FuelPrices
                    join ff in DB.FuelsType
                    on c.IdFuelType equals ff.Id
                    where c.IsDeleted != 0 && c.IdOrg == IdOrg && c.DateAdd >= fromDate.Ticks && c.DateAdd <= toDate.Ticks && ff.UseInApp == true
                    orderby ff.ShortName, c.DateAdd descending
                    select new PricesJornalItem
                    {
                        DateAdd = c.DateAdd,
                        Price = c.Price,
                        FuelType = ff.ShortName,
                    }).ToList();
        }

        public override IList GetData(DateTime fromDate, DateTime toDate, long idFuel)
        {
            // When idFuel is 0, every fuel passes, which matches the "all" entry from
            // GetFuelsType. Any other value keeps only that fuel type.
            return (from c in DB.FuelPrices
                    join ff in DB.FuelsType
                    on c.IdFuelType equals ff.Id
                    where c.IsDeleted != 0 && c.IdOrg == IdOrg && c.DateAdd >= fromDate.Ticks && c.DateAdd <= toDate.Ticks && (ff.Id == idFuel || idFuel == 0) && ff.UseInApp == true
                    orderby ff.ShortName, c.DateAdd descending
                    select new PricesJornalItem
                    {
                        DateAdd = c.DateAdd,
                        Price = c.Price,
                        FuelType = ff.ShortName,
                    }).ToList();
        }

        //Для постраничного перемещения по журналу
        public override int GetDataCount()
        {
            // The ordering has no effect on the count, only the filter does.
            return (from c in DB.FuelPrices
                    join ff in DB.FuelsType
                    on c.IdFuelType equals ff.Id
                    where c.IsDeleted != 0 && c.IdOrg == IdOrg && ff.UseInApp == true
                    orderby c.DateAdd descending
                    select c).Count();
        }

        public override string GetJornalName()
        {
            // The title is read from _formName, not from the resources passed to the constructor.
            return _formName.GetString("JournalChangesPrices");
        }
    }
}
