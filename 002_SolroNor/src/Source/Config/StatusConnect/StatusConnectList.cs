/*
 * One controller's result from a status pass. CSQ holds either a signal value of zero or more or a
 * negative code from ErrorListStatusConnection. The license dates are tick-based DateTime values:
 * they are left at the default when not supplied, and are set to 1 or 2 ticks in the RS485 and
 * no-config cases.
 */
using System;

namespace SolroNor.Source.Config.StatusConnect
{
    public class StatusConnectList
    {
        public long IdController
        {
            get;
            set;
        }

        public int CSQ
        {
            get;
            set;
        }

        /// <summary>
        /// 1 for server-polled controllers, 2 for those queried through FendevikProtocol_v2.
        /// </summary>
        public int VersionController
        {
            get;
            set;
        }

        public string ModeWork
        {
            get;
            set;
        }

        public string Operator
        {
            get;
            set;
        }

        public DateTime EndLicense
        {
            get;
            set;
        }

        public DateTime StartLicense
        {
            get;
            set;
        }

        public byte Status
        {
            get;
            set;
        }
    }
}
