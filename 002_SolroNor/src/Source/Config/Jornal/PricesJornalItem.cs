/*
 * Describes one fuel price row for a journal grid. Attributed properties supply localized headers,
 * and DateAdd stays hidden as raw ticks, shown through Date.
 */
using SolroNor.Source.Config.Journals.JournalResource;
using System;
using System.Resources;
using SolroNor.Data;
using System.ComponentModel;

namespace SolroNor.Source.Config.Jornal
{
    public class PricesJornalItem
    {
        [LocalizedDisplayNameAttributeJournal("Fuel")]
        public String FuelType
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

        [LocalizedDisplayNameAttributeJournal("Date")]
        public String Date
        {
            get
            {
                // DateAdd is read as ticks; a value outside DateTime's range throws here.
                DateTime dt = new DateTime(DateAdd);
                return dt.ToShortDateString() + " " + dt.ToLongTimeString();
            }
        }

        [Browsable(false)]
        public long DateAdd
        {
            get; set;
        }
    }
}
