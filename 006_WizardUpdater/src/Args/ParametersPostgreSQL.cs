/*
 * Gives the program one shared PostgreSql object, created on first read of Instance or replaced
 * through its setter. It also looks up message text by key in the
 * WizardUpdater.Resources.Descriptions resources of MainForm's assembly. GetConnection builds a
 * connection through the provider factory registered as "Npgsql".
 */
using System.Windows.Forms;
using System.Data.Common;
using System.Resources;
using WizardUpdater.Exceptions;

namespace WizardUpdater.Args
{
    public class ParametersPostgreSQL
    {
        private static PostgreSql _instance = null;

        protected static ResourceManager _loc = new ResourceManager("WizardUpdater.Resources.Descriptions", typeof(MainForm).Assembly);
        public static string GetMessege(string parametr)
        {
            return _loc.GetString(parametr);
        }

        public static PostgreSql Instance
        {
            get
            {
                if (_instance == null) _instance = new PostgreSql();

                return _instance;
            }
            set { _instance = value; }
        }

        public static DbConnection GetConnection()
        {
            DbProviderFactory osqlClient_factory = DbProviderFactories.GetFactory("Npgsql");
            DbConnection connection = osqlClient_factory.CreateConnection();
            // Reads _instance directly, so Instance must have been read or set first.
            connection.ConnectionString = _instance.ConnectionStringPostgreSql();
            return connection;
        }
    }
}
