namespace SolroNor.Data
{
    /// <summary>
    /// Доступ к менеджерам данных из одного места. Init вызывается после настройки подключения к БД.
    /// </summary>
    public class DataAccessFactory
    {
        private static DataAccessFactory _instance;

        /// <summary>
        /// Подключение, на котором работает AccountManager; можно заменить новым.
        /// </summary>
        public FendevikDB _db;

        public static DataAccessFactory Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DataAccessFactory();
                }
                return _instance;
            }
        }

        public ControllerDAManager ControllerManager { get; private set; }

        public LinkDAManager LinkManager { get; private set; }

        public DataManager OrganizationManager { get; private set; }

        public AccountDAManager AccountManager
        {
            get { return new AccountDAManager(_db); }
        }

        public void Init()
        {
            _db = new FendevikDB();
            ControllerManager = ControllerDAManager.Instance;
            LinkManager = new LinkDAManager();
            OrganizationManager = DataManager.Instance;
        }
    }
}
