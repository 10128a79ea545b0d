using System;
using System.ComponentModel;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
    /// <summary>
    /// Журнал запусков программы: компьютер, его адрес, версия программы и время последней работы.
    /// </summary>
    [TableName("monitoring_run_software")]
    public class ComputerSoftwareVersionRun
    {
        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapField("name_computer"), NotNull]
        public string NameComputer { get; set; }

        [MapField("ip_address"), NotNull]
        public string IpAddress { get; set; }

        [MapField("version_software"), NotNull]
        public string VersionSoftware { get; set; }

        /// <summary>
        /// Время последней работы в ticks
        /// </summary>
        [MapField("date_time_end_run"), NotNull]
        public long DateTimeEndRun { get; set; }
    }
}
