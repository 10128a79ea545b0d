/*
 * Holds an empty AutoLauncher class and ControllerCallInfo, which pairs a controller id with the
 * time of that controller's last call.
 */
using System;
using System.Windows.Forms;

namespace SolroNor
{
    class AutoLauncher
    {   
        public AutoLauncher()
        {
        }
    }

    class ControllerCallInfo
    {
        public Int64 Id;
        public DateTime DateLastCall;

        public ControllerCallInfo()
        {
            Id = 0;
            // Without arguments, the id is 0 and the last-call time is a fixed early date.
            DateLastCall = new DateTime(2000, 1, 1);
        }

        public ControllerCallInfo(Int64 id, DateTime dateTime)
        {
            Id = id;
            this.DateLastCall = dateTime;
        }
    }
}
