using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SolroNor.Source.Data
{
    /// <summary>
    /// Параметры подключения к PostgreSQL из postgresql_config.xml (рядом с программой):
    /// &lt;config&gt;&lt;address/&gt;&lt;port/&gt;&lt;user/&gt;&lt;password/&gt;&lt;base/&gt;&lt;/config&gt;.
    /// Отсутствующий элемент оставляет значение по умолчанию PostgreConfig.
    /// </summary>
    class PostgreXmlConfig
    {
        public const string XmlConfigName = "postgresql_config.xml";

        /// <summary>
        /// The public properties only forward to this object, and ReadConfig resets it before
        /// reading.
        /// </summary>
        private PostgreConfig _config = new PostgreConfig();

        public string PostgreSQLAddress
        {
            get { return _config.PostgreSQLAddress; }
            set { _config.PostgreSQLAddress = value; }
        }

        public int PostgreSQLPort
        {
            get { return _config.PostgreSQLPort; }
            set { _config.PostgreSQLPort = value; }
        }

        public string PostgreSQLUser
        {
            get { return _config.PostgreSQLUser; }
            set { _config.PostgreSQLUser = value; }
        }

        public string PostgreSQLPassword
        {
            get { return _config.PostgreSQLPassword; }
            set { _config.PostgreSQLPassword = value; }
        }

        public string PostgreSQLBase
        {
            get { return _config.PostgreSQLBase; }
            set { _config.PostgreSQLBase = value; }
        }

        public bool ConfigExist(string name_config)
        {
            return File.Exists(GetPathToConfig(name_config));
        }

        /// <summary>
        /// Нет файла или неверный XML - исключение; порт не числом - исключение FormatException.
        /// </summary>
        public void ReadConfig()
        {
            // The reset comes first so that values from an earlier read do not survive when the
            // file lacks an element.
            _config.ResetDefault();
            XDocument doc = XDocument.Load(GetPathToConfig(XmlConfigName));
            PostgreSQLAddress = Read(doc, "address") ?? PostgreSQLAddress;
            string port = Read(doc, "port");
            if (port != null)
                PostgreSQLPort = int.Parse(port);
            PostgreSQLUser = Read(doc, "user") ?? PostgreSQLUser;
            PostgreSQLPassword = Read(doc, "password") ?? PostgreSQLPassword;
            PostgreSQLBase = Read(doc, "base") ?? PostgreSQLBase;
        }

        private static string Read(XDocument doc, string name)
        {
            // Only the first element with the name counts. An empty element gives "" rather than
            // null, so it replaces the default with an empty string.
            return doc.Root.Elements(name).Select(t => t.Value.Trim()).FirstOrDefault();
        }

        private string GetPathToConfig(string name_config)
        {
            // The file is looked up in the application's base directory, not in the working
            // directory.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name_config);
        }
    }
}
