/*
 * Wraps one ComputerSoftwareVersionRun record as a read-only row for a display grid. It passes
 * through the record's id, computer name, IP address and software version, and formats the run's
 * end time once when the row is built.
 */
using System;
using System.ComponentModel;

namespace SolroNor.Data
{
    public class ListJournalMonitoringSoftwareRun
    {
        ComputerSoftwareVersionRun _db_message;

        string _date;
        public ListJournalMonitoringSoftwareRun(ComputerSoftwareVersionRun mes)
        {
            _db_message = mes;
            // DateTimeEndRun is read as a tick count. The text is built here, so every DateMessage
            // read returns the same string, with the time first and then the date.
            DateTime t = new DateTime(_db_message.DateTimeEndRun);
            _date = t.ToLongTimeString() + " " + t.ToLongDateString();
        }

        [DisplayName("ID")]
        public long ID { get { return _db_message.Id; } }

        [LocDisplayName("DateEndRunSoftware")]
        public string DateMessage { get { return _date; } }

        [LocDisplayName("NameComputer")]
        public string NameComputer
        {
            get
            {
                return _db_message.NameComputer;
            }
        }

        [LocDisplayName("IpAddress")]
        public string IpAddress
        {
            get
            {
                return _db_message.IpAddress;
            }
        }

        [LocDisplayName("VersionSoftware")]
        public string VersionSoftware
        {
            get
            {
                return _db_message.VersionSoftware;
            }
        }
    }
}
