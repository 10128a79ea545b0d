/*
 * Holds the program's run settings and loads them from an XML file whose root has the children
 * run_many, doze, user, password, autologon, timeout, autoread and language. ProgramRunConfig
 * stores the login and reading values. ProgramRunConfigXml wraps one instance of it, passes its
 * properties through to it, and adds RunMany, Doze and Language. ReadConfig fills all of these
 * from the file and sets Valid only when every required element was found and parsed. ReadConfig
 * loads the file without checking that it exists, so ConfigExist can be called first.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SolroNor.Source.Config
{
    class ProgramRunConfig
    {
        /// <summary>
        /// Resetting here means User and Password start as empty strings rather than null.
        /// </summary>
        public ProgramRunConfig()
        {
            ResetDefault();
        }

        public void ResetDefault()
        {
            User = string.Empty;
            Password = string.Empty;
            AutoLogon = false;
            Timeout = 0;
            AutoRead = false;
        }

        public string User;
        public string Password;
        public bool AutoLogon;
        public int Timeout;
        public bool AutoRead;
    }

    class ProgramRunConfigXml
    {
        public const string XmlConfigName = "program_config.xml";

        /// <summary>
        /// Owned instance: the User, Password, AutoLogon, Timeout and AutoRead properties read and
        /// write its fields directly.
        /// </summary>
        private ProgramRunConfig _config = new ProgramRunConfig();
        private bool _valid = false;
        private double _doze;
        private bool _runMany;
        private string _lang;

        public bool RunMany
        {
            get { return _runMany; }
            set { _runMany = value; }
        }

        public double Doze
        {
            get { return _doze; }
            set { _doze = value; }
        }

        public string User
        {
            get { return _config.User; }
            set { _config.User = value; }
        }

        public string Password
        {
            get { return _config.Password; }
            set { _config.Password = value; }
        }

        public bool AutoLogon
        {
            get { return _config.AutoLogon; }
            set { _config.AutoLogon = value; }
        }

        public int Timeout
        {
            get { return _config.Timeout; }
            set { _config.Timeout = value; }
        }

        public bool AutoRead
        {
            get { return _config.AutoRead; }
            set { _config.AutoRead = value; }
        }

        public bool Valid
        {
            get { return _valid; }
            set { _valid = value; }
        }

        /// <summary>
        /// Clears the wrapped settings and Valid, but leaves RunMany, Doze and Language unchanged.
        /// </summary>
        public void ResetDefault()
        {
            _config.ResetDefault();
            _valid = false;
        }

        /// <summary>
        /// Язык по умолчанию
        /// </summary>
        public string Language
        {
            get { return _lang; }
            set { _lang = value; }
        }

        /// <summary>
        /// GetPathToConfig returns the name unchanged, so a relative name is checked against the
        /// current working directory.
        /// </summary>
        public bool ConfigExist(string name_config)
        {
            var fi = new FileInfo(GetPathToConfig(name_config));
            return fi.Exists;
        }

        public bool ReadConfig()
        {
            // Cleared first so that any early false return leaves Valid false, while values
            // assigned before that return keep their new values.
            _valid = false;

            XDocument doc = XDocument.Load(GetPathToConfig(XmlConfigName));
            var enumerator = doc.Root.Elements("run_many").Select(t => t);

            // If run_many is missing, RunMany becomes false. If it is present but not an integer,
            // the read fails; any nonzero value such as "2" gives true, and "0" gives false.
            if (enumerator.Count() == 0)
            {
                RunMany = false;
            }
            else
            {
                int ret;
                if (!int.TryParse(enumerator.First().Value, out ret))
                    return false;

                RunMany = ret != 0;
            }

            enumerator = doc.Root.Elements("doze").Select(t => t);

            // doze is optional. A value that does not parse as a double in the current culture is
            // ignored, and Doze keeps its previous value.
            if (enumerator.Count() != 0)
            {
                double ret;
                if (double.TryParse(enumerator.First().Value, out ret))
                {
                    Doze = ret;
                }
            }

            // user, password, autologon, timeout and language are required, and if any of them is
            // missing the method returns false.
            enumerator = doc.Root.Elements("user").Select(t => t);

            if (enumerator.Count() == 0)
                return false;

            User = enumerator.First().Value;

            enumerator = doc.Root.Elements("password").Select(t => t);
            if (enumerator.Count() == 0)
                return false;

            Password = enumerator.First().Value;

            enumerator = doc.Root.Elements("autologon").Select(t => t);
            if (enumerator.Count() == 0)
                return false;

            int n;
            if (!int.TryParse(enumerator.First().Value, out n))
                return false;

            AutoLogon = n != 0;

            enumerator = doc.Root.Elements("timeout").Select(t => t);
            if (enumerator.Count() == 0)
                return false;

            if (!int.TryParse(enumerator.First().Value, out n))
                return false;

            Timeout = n;

            enumerator = doc.Root.Elements("autoread").Select(t => t);
            // autoread is optional, but if it is present it must be an integer or the whole read
            // fails.
            if (enumerator.Count() != 0)
            {
                if (!int.TryParse(enumerator.First().Value, out n))
                    return false;

                AutoRead = n != 0;
            }

            enumerator = doc.Root.Elements("language").Select(t => t);
            if (enumerator.Count() == 0)
                return false;
            Language = enumerator.First().Value;

            // Reached only when every required element was present and every integer field parsed.
            _valid = true;
            return true;
        }

        private string GetPathToConfig(string name_config)
        {
            return name_config;
        }
    }
}
