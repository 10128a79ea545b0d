/*
 * Holds one refill journal row for display. Date formats the stored DateAdd ticks as a short date
 * plus a long time, and DateAdd itself is hidden from grids.
 */
using SolroNor.Source.Config.Journals.JournalResource;
using System;
using System.ComponentModel;

namespace SolroNor.Source.Config.Jornal
{
    public class RefillJornalItem
    {
        [LocalizedDisplayNameAttributeJournal("Date")]
        public string Date
        {
            get
            {
                DateTime dt = new DateTime(DateAdd);
                return dt.ToShortDateString() + " " + dt.ToLongTimeString();
            }
        }

        [Browsable(false)]
        public long DateAdd { get; set; }

        [LocalizedDisplayNameAttributeJournal("Summ")]
        public decimal Sum { get; set; }

        [LocalizedDisplayNameAttributeJournal("Comment")]
        public string Comment { get; set; }
    }
}
