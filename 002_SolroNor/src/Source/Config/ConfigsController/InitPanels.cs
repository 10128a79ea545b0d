/*
 * Holds a set of independent on/off flags, one per settings area, each readable and writable
 * through a matching property and all false after construction. The class never reads or changes
 * them after that, so any meaning they carry and any order in which they are set come entirely
 * from the code that holds an instance.
 */
using SolroNor.Config;
using SolroNor.Data;
using SolroNor.Config;
using System.Resources;
using System.Windows.Forms;

namespace SolroNor.Source.Config.ConfigsController
{
    /// <summary>
    /// A plain state holder with no methods besides the constructor. Every flag is an instance
    /// field, so two instances share nothing.
    /// </summary>
    public class InitPanels
    {
        /// <summary>
        /// There are twenty-three backing fields, one per property below. Each property passes
        /// straight through to its field with no checks or side effects, so a value set through the
        /// property and a read of the field always agree.
        /// </summary>
        bool _initCars;
        bool _initUsers;
        bool _initButton;
        bool _initOpening;
        bool _initPump;
        bool _initValve;
        bool _initFlowRate;
        bool _initMetrolog;
        bool _initTRK_smart;
        bool _initTRK_smart485;
        bool _initTRK_smartGO;
        bool _initPrinter;
        bool _initTRK_Gilbarco;
        bool _initLevelMeters;
        bool _initDataGilbarco;
        bool _initDataDigital;
        bool _initFilling;
        bool _initGeneral;
        bool _initOrgs;
        bool _initSvoyClub;
        bool _initDataLivenka;
        bool _initDataRs485;
        bool _initModem;

        /// <summary>
        /// The properties are listed in a slightly different order from the fields, with a few
        /// adjacent pairs swapped. This has no effect, because each property maps by name to its
        /// own field.
        /// </summary>
        public bool InitCars { get => _initCars; set => _initCars = value; }
        public bool InitUsers { get => _initUsers; set => _initUsers = value; }
        public bool InitButton { get => _initButton; set => _initButton = value; }
        public bool InitOpening { get => _initOpening; set => _initOpening = value; }
        public bool InitPump { get => _initPump; set => _initPump = value; }
        public bool InitValve { get => _initValve; set => _initValve = value; }
        public bool InitFlowRate { get => _initFlowRate; set => _initFlowRate = value; }
        public bool InitMetrolog { get => _initMetrolog; set => _initMetrolog = value; }
        public bool InitTRK_smart { get => _initTRK_smart; set => _initTRK_smart = value; }
        public bool InitTRK_smartGO { get => _initTRK_smartGO; set => _initTRK_smartGO = value; }
        public bool InitTRK_smart485 { get => _initTRK_smart485; set => _initTRK_smart485 = value; }
        public bool InitTRK_Gilbarco { get => _initTRK_Gilbarco; set => _initTRK_Gilbarco = value; }
        public bool InitPrinter { get => _initPrinter; set => _initPrinter = value; }
        public bool InitLevelMeters { get => _initLevelMeters; set => _initLevelMeters = value; }
        public bool InitDataGilbarco { get => _initDataGilbarco; set => _initDataGilbarco = value; }
        public bool InitDataDigital { get => _initDataDigital; set => _initDataDigital = value; }
        public bool InitFilling { get => _initFilling; set => _initFilling = value; }
        public bool InitGeneral { get => _initGeneral; set => _initGeneral = value; }
        public bool InitOrgs { get => _initOrgs; set => _initOrgs = value; }
        public bool InitSvoyClub { get => _initSvoyClub; set => _initSvoyClub = value; }
        public bool InitDataLivenka { get => _initDataLivenka; set => _initDataLivenka = value; }
        public bool InitDataRs485 { get => _initDataRs485; set => _initDataRs485 = value; }
        public bool InitModem { get => _initModem; set => _initModem = value; }

        /// <summary>
        /// Assigns false to every one of the 23 fields. That is the value a bool field already has
        /// by default, so a new instance starts with all flags cleared either way.
        /// </summary>
        public InitPanels()
        {
            _initCars = false;
            _initUsers = false;
            _initButton = false;
            _initOpening = false;
            _initPump = false;
            _initValve = false;
            _initFlowRate = false;
            _initMetrolog = false;
            _initTRK_smart = false;
            _initTRK_smart485 = false;
            _initTRK_smartGO = false;
            _initPrinter = false;
            _initTRK_Gilbarco = false;
            _initLevelMeters = false;
            _initDataGilbarco = false;
            _initDataDigital = false;
            _initFilling = false;
            _initGeneral = false;
            _initOrgs = false;
            _initSvoyClub = false;
            _initDataLivenka = false;
            _initDataRs485 = false;
            _initModem = false;
        }

    }
}
