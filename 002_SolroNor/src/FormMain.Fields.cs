/*
 * Keeps static state shared by every FormMain instance: a Russian number format, resource managers
 * for dialog and error text, a logger, one auto-read task object and run flags.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using SolroNor;
using System.Globalization;
using NLog;
using SolroNor.Source.Utils2.Communicator;
using SolroNor.Source.Tasks;

namespace SolroNor
{
    public partial class FormMain : Form, IProgress
    {
        public static int CountFormTest = 0;
        /// <summary>
        /// GetCultureInfo returns a read-only format, so Clone gives a writable copy whose edits
        /// leave the cached culture unchanged.
        /// </summary>
        public static NumberFormatInfo formatInfo = (NumberFormatInfo)CultureInfo.GetCultureInfo("ru-RU").NumberFormat.Clone();
        public static ResourceManager _locAction = new ResourceManager("SolroNor.Source.Action.Action", typeof(LocStrings).Assembly);//Словарь языков
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(FormMain).Assembly);
        public static ResourceManager _loc2 = new ResourceManager("SolroNor.Errors", typeof(FormMain).Assembly);
        public static string IpAddress = "";
        public static Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Created once with the static fields, before FormMain is first used, and shared by every
        /// form.
        /// </summary>
        private static CAutoReadTask CallControllersTask = new CAutoReadTask();
        public static bool _isExit = false;
        public static bool _isAutoRun = false;

        public static string App = Application.StartupPath;
        public static string Key = "00";
        public static string Argument = "00";
        public delegate void UpdateControllers();
        /// <summary>
        /// All four fields start as empty strings, not null.
        /// </summary>
        public class FendevikSite { public string Version_PO = ""; public string Version_Hardware = ""; public string Web_file_PO = ""; public string Web_file_Hardware = ""; }
    }
}
