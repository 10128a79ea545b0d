/*
 * Organisation details (Name, INN, OGRN) stored in org_config.xml in the working directory. Each
 * value is encrypted with Rijndael under one fixed password and kept as Base64 text. Save writes a
 * config root with the three elements and Open reads them back in the same order, so both methods
 * must keep the same element names and password.
 */
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml;
using SolroNor.Key.Crypt;

namespace SolroNor.Key.Data
{
    public class Org
    {
        private string _Name = "";
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        private string _INN = "";
        public string INN
        {
            get
            {
                return _INN;
            }
            set
            {
                _INN = value;
            }
        }

        private string _OGRN = "";
        public string OGRN
        {
            get
            {
                return _OGRN;
            }
            set
            {
                _OGRN = value;
            }
        }

        /// <summary>
        /// Returns false instead of throwing, whether the cause is a missing file, bad XML, bad
        /// Base64 or a failed decryption.
        /// </summary>
        public bool Open()
        {
            try
            {
                string password = "ORG_CONFIG_PASSWORD_PLACEHOLDER";
                XDocument myDoc = XDocument.Load("org_config.xml");

                var xElements = from t in myDoc.Root.Elements("Name") select t;
                // A missing element stops loading here. Fields already read stay changed, so with
                // Name present and INN absent, Name is updated but the method reports false.
                if (xElements.Count() == 0)
                    return false;
                _Name = SolroNor.Key.Crypt.Rijndael.Decrypt(xElements.First().Value, password);

                xElements = from t in myDoc.Root.Elements("INN") select t;
                if (xElements.Count() == 0)
                    return false;
                _INN = SolroNor.Key.Crypt.Rijndael.Decrypt(xElements.First().Value, password);

                xElements = from t in myDoc.Root.Elements("OGRN") select t;
                if (xElements.Count() == 0)
                    return false;
                _OGRN = SolroNor.Key.Crypt.Rijndael.Decrypt(xElements.First().Value, password);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Overwrites the file each time. Unlike Open, I/O errors are not caught and reach the
        /// caller.
        /// </summary>
        public void Save()
        {
            string password = "ORG_CONFIG_PASSWORD_PLACEHOLDER";
            // Создаём XmlTextWriter для записи в файл
            XmlTextWriter textWritter = new XmlTextWriter("org_config.xml", Encoding.UTF8);
            textWritter.WriteStartDocument(true); // Создаём заголовок документа
            textWritter.Formatting = Formatting.Indented; //Разрешаем делать отступы
            textWritter.Indentation = 4; // Размер отступа
            textWritter.WriteStartElement("config"); // Записываем открывающий тэг
            // Empty fields still produce text: one padded 16-byte block, which is 24 Base64
            // characters, and it decrypts back to an empty string.
            string temp = SolroNor.Key.Crypt.Rijndael.Encrypt(_Name, password);
            textWritter.WriteStartElement("Name"); // Записываем открывающий тэг
            textWritter.WriteString(temp); // Записываем значение тэга
            textWritter.WriteEndElement(); // Записываем закрывающий тэг
            temp = SolroNor.Key.Crypt.Rijndael.Encrypt(_INN, password);
            textWritter.WriteStartElement("INN"); // Записываем открывающий тэг
            textWritter.WriteString(temp); // Записываем значение тэга
            textWritter.WriteEndElement(); // Записываем закрывающий тэг
            temp = SolroNor.Key.Crypt.Rijndael.Encrypt(_OGRN, password);
            textWritter.WriteStartElement("OGRN"); // Записываем открывающий тэг
            textWritter.WriteString(temp); // Записываем значение тэга
            textWritter.WriteEndElement(); // Записываем закрывающий тэг
            textWritter.WriteEndElement(); // Записываем закрывающий тэг
            textWritter.WriteEndDocument(); // Заканчиваем запись
            textWritter.Close();
        }
    }
}
