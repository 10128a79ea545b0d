using System.ComponentModel;

namespace SolroNor.Data
{
    /// <summary>
    /// Класс для отображения лога действий пользователей на форме
    /// </summary>
    public class ListMessageAction
    {
        private FendevikDbLogActionUser _db_message;
        private string _date;
        private string _user;
        /// <summary>
        /// Date and user start empty and are filled by the caller through the setters, because the
        /// record itself holds only a user reference, not a login.
        /// </summary>
        public ListMessageAction(FendevikDbLogActionUser mes)
        {
            _db_message = mes;
            _date = "";
            _user = "";
        }

        /// <summary>
        /// Ключ-значение записи в базе данных
        /// </summary>
        [DisplayName("ID")]
        public long MessageId { get { return _db_message.Id; } }

        /// <summary>
        /// Дата действия последовательности в виде строки
        /// </summary>
        [LocDisplayName("Date")]
        public string DateMessage { get { return _date; } set { _date = value; } }

        [LocDisplayName("Message")]
        public string DescriptionMessage
        {
            get
            {
                // Bare line feeds are widened to CRLF so multiline descriptions break in Windows
                // Forms cells; when there is no line feed the original string is returned without
                // copying. A null description throws here.
                return _db_message.Description.IndexOf('\n') == -1 ? _db_message.Description : _db_message.Description.Replace("\n", "\r\n");
            }
        }

        /// <summary>
        /// IP адрес компьютера
        /// </summary>
        [LocDisplayName("IpAddress")]
        public string IP { get { return _db_message.IpAdress; } }

        /// <summary>
        /// Логин пользователя
        /// </summary>
        [LocDisplayName("User")]
        public string UserName { get { return _user; } set { _user = value; } }
    }
}
