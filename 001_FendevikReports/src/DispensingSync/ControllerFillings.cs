/*
 * Groups the data kept for one controller: a record of its id, meter count and four meter flags,
 * plus a list of lists of SyncLevelAndFilling entries. Both fields are created on construction, so
 * neither is null on a new instance.
 */
using System.Collections.Generic;

namespace Fendevik.Reports.DispensingSync
{
    public class ControllerFillings
    {
        public ControllerParamsLevelMeters controllerParamsLevelMeters = new ControllerParamsLevelMeters();
        public List<List<SyncLevelAndFilling>> fillings = new List<List<SyncLevelAndFilling>>();
    }

    public class ControllerParamsLevelMeters
    {
        private long _id_controller;
        private int _count_Level_Meters;
        private bool _hasLevelMeter_1;
        private bool _hasLevelMeter_2;
        private bool _hasLevelMeter_3;
        private bool _hasLevelMeter_4;

        public long id_controller { get { return _id_controller; } set { _id_controller = value; } }
        /// <summary>
        /// The count is stored apart from the four flags, and this class does not keep them in
        /// step, so whoever fills it must set both.
        /// </summary>
        public int count_Level_Meters { get { return _count_Level_Meters; } set { _count_Level_Meters = value; } }
        public bool hasLevelMeter_1 { get { return _hasLevelMeter_1; } set { _hasLevelMeter_1 = value; } }
        public bool hasLevelMeter_2 { get { return _hasLevelMeter_2; } set { _hasLevelMeter_2 = value; } }
        public bool hasLevelMeter_3 { get { return _hasLevelMeter_3; } set { _hasLevelMeter_3 = value; } }
        public bool hasLevelMeter_4 { get { return _hasLevelMeter_4; } set { _hasLevelMeter_4 = value; } }

        /// <summary>
        /// Sets every field to zero or false, which are the values the fields would already hold by
        /// default.
        /// </summary>
        public ControllerParamsLevelMeters()
        {
            id_controller = 0;
            count_Level_Meters = 0;
            hasLevelMeter_1 = false;
            hasLevelMeter_2 = false;
            hasLevelMeter_3 = false;
            hasLevelMeter_4 = false;
        }
    }
}
