/*
 * Holds one earlier report period: its price records and its start and end times, which begin as
 * an empty list and 0.
 */
using Fendevik.Reports.DataModel;
using System.Collections.Generic;


namespace SolroNor.AutoReports
{
    public class PreviousPeriod
    {
        public List<FillingPrice> FillingPrices { get; set; }
        public long StartTime { get; set; }
        public long EndTime { get; set; }
        public PreviousPeriod()
        {
            FillingPrices = new List<FillingPrice>();
            StartTime = 0;
            EndTime = 0;
        }
    }
}
