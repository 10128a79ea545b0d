/*
 * Error codes stored in place of a signal-quality value, with a localized message for each. The
 * codes are all negative, so they can share one int with CSQ readings, which are zero or more.
 * Callers test answer > -1 to tell the two apart and journal the negated code.
 */
namespace SolroNor.Source.Config.StatusConnect
{
    public static class ErrorListStatusConnection
    {
        /// <summary>
        /// -1 and -2 match the controller's own error numbers 1 and 2 after negation. The rest (-93
        /// to -99) are set by this program; for example, NoData (-95) is journaled as ErrorConnect
        /// 95.
        /// </summary>
        public const int NoRunServer = -93, RS485 = -94, NoData = -95, UnknownAnswer = -96, SoftNullAnswer = -97, SoftNoInternet = -98,
            ControllerNoReadConfig = -99, ControllerNoConnectionServer = -2, ControllerNoRegistrationServer = -1;
        public static string NoRunServerString
        {
            // This is the one message looked up with LocStrings.Get2; the others use
            // LocStrings.Get.
            get{return LocStrings.Get2("GsmErrorNoRunServer");}
        }
        public static string StrRS485
        {
            get { return LocStrings.Get("ConnectionRS485"); }
        }
        public static string StrNoData
        {
            get { return LocStrings.Get("GSMNoData"); }
        }
        public static string StrUnknownAnswer
        {
            get { return LocStrings.Get("GSMUnknownAnswer"); }
        }
        public static string StrSoftNullAnswer
        {
            get { return LocStrings.Get("GSMSoftNullAnswer"); }
        }
        public static string StrSoftNoInternet
        {
            get { return LocStrings.Get("GSMSoftNoInternet"); }
        }
        public static string StrControllerNoReadConfig
        {
            get { return LocStrings.Get("GSMControllerNoReadConfig"); }
        }
        public static string StrControllerNoConnectionServer
        {
            get { return LocStrings.Get("GSMControllerNoConnectionServer"); }
        }
        public static string StrControllerNoRegistrationServer
        {
            get { return LocStrings.Get("GSMControllerNoRegistrationServer"); }
        }
    }
}
