/*
 * Defines the common shape of a journal view over one organization's data. Subclasses return a
 * page of rows, a count for paging, date-range exports and a localized title. The base class holds
 * the organization id, the database context and the dialog resources. GetFuelsType builds the list
 * used to filter by fuel type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

using SolroNor.Data;

namespace SolroNor.Source.Config.Jornal
{
    public abstract class BaseJornal
    {
        protected long IdOrg { get; set; }
        protected FendevikDB DB { get; set; }
        protected ResourceManager _formName = new ResourceManager("SolroNor.Localization.FormNames", typeof(BaseJornal).Assembly);
        protected ResourceManager _locDialogs = new ResourceManager("SolroNor.Localization.FormNames", typeof(BaseJornal).Assembly);

        public BaseJornal(long idOrg, FendevikDB db, ResourceManager locDialogs)
        {
            IdOrg = idOrg;
            DB = db;
            // This replaces the initializer's value, so dialog strings come from the caller's
            // manager, while _formName keeps its own.
            _locDialogs = locDialogs;
        }

        public abstract IList GetData(int pageNum, int pageSize);

        //Для выгрузки отчета в MS Excel
        public abstract IList GetData(DateTime from, DateTime to);

        //Для выгрузки отчета в MS Excel с фильтром по виду топлива
        public virtual IList GetData(DateTime from, DateTime to, long idFuel)
        {
            throw new NotImplementedException("Не реализовано в дочернем классе");
        }

        //Для постраничного перемещения по журналу
        public abstract int GetDataCount();

        public abstract string GetJornalName();

        public IList<DbFuelsType> GetFuelsType()
        {
            List<DbFuelsType> ListFuels = (from c in DB.FuelsType
                                          where c.UseInApp == true
                                          orderby c.ShortName
                                          select c).ToList();

            // Id 0 marks the "all" entry; the fuel-filtered GetData treats idFuel 0 as no filter.
            DbFuelsType AllList = new DbFuelsType { Id = 0, ShortName = _locDialogs.GetString("_All_") };

            // Inserted after sorting, so it always comes first.
            ListFuels.Insert(0, AllList);

            return ListFuels;
        }
    }
}
