/*
 * Presents fuel filling records as a journal with localized column headers. Both the paged and the
 * date-range queries filter the sequence from the parameterless GetData overload.
 * FillingsJornalItem describes one row: attributed properties become visible columns, while
 * Browsable(false) properties carry raw tick dates and ids kept out of the grid.
 */
using SolroNor.Source.Config.Journals;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Text;
using SolroNor.Data;
using System.ComponentModel;
using SolroNor.Source.Config.Journals.JournalResource;

namespace SolroNor.Source.Config.Jornal
{
    public partial class FillingsJornal : BaseJornal
    {
        public FillingsJornal(long idOrg, FendevikDB db, ResourceManager locDialogs) : base(idOrg, db, locDialogs) { }

        public override IList GetData(int pageNum, int pageSize)
        {
            // pageNum is zero-based: pageNum 2 with pageSize 10 skips 20 items and returns items
            // 21–30; a page past the end gives an empty list.
            return GetData().Skip(pageNum * pageSize).Take(pageSize).ToList();
        }
        public override string GetJornalName()
        {
            // A missing resource key makes ResourceManager.GetString return null.
            return _formName.GetString("JournalExpenseTransactions");
        }

        public override IList GetData(DateTime fromDate, DateTime toDate)
        {
            // Both bounds are inclusive and compared as ticks, so a toDate at midnight excludes
            // fillings later that same day.
            return GetData().Where(c => c.DateAdd >= fromDate.Ticks && c.DateAdd <= toDate.Ticks).ToList();
        }
    }

    public class FillingsJornalItem
    {
        [LocalizedDisplayNameAttributeJournal("Date")]
        public String Date
        {
            // Formats with the current culture; DateAdd must be a valid tick count or the DateTime
            // constructor throws.
            get { DateTime dt = new DateTime(DateAdd); return dt.ToShortDateString() + " " + dt.ToLongTimeString(); }
        }

        [LocalizedDisplayNameAttributeJournal("User")]
        public String User
        {
            set;
            get;
        }

        [LocalizedDisplayNameAttributeJournal("Car")]
        public String Car
        {
            set;
            get;
        }

        [LocalizedDisplayNameAttributeJournal("Fuel")]
        public String FuelType
        {
            set;
            get;
        }

        [LocalizedDisplayNameAttributeJournal("Litres")]
        public Double Litre
        {
            set;
            get;
        }

        [LocalizedDisplayNameAttributeJournal("Price")]
        public Double Price
        {
            set;
            get;
        }

        [LocalizedDisplayNameAttributeJournal("Cost")]
        public double Sum
        {
            // Computed on each read, not stored: Price 1.5 with Litre 40 gives 60.
            get { return Price * Litre; }
        }

        [Browsable(false)]
        public long DateAdd
        {
            get; set;
        }

        [Browsable(false)]
        public long DateDiff
        {
            get; set;
        }

        [Browsable(false)]
        public long DateAddPrice
        {
            get;
            set;
        }

        [Browsable(false)]
        public long FillingId
        {
            get; set;
        }
    }
}
