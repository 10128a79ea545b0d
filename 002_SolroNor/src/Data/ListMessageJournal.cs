using SolroNor.Source.Data;
using System.ComponentModel;

namespace SolroNor.Data
{
    /// <summary>
    /// Класс для отображения журнала сообщений на форме
    /// </summary>
    public class ListMessageJournal
    {
        FendevikDbJournalMessage _db_message;
        string _description;
        string _date;
        /// <summary>
        /// Description and date start empty and are set by the caller after construction; the other
        /// columns read straight through to the wrapped record.
        /// </summary>
        public ListMessageJournal(FendevikDbJournalMessage mes)
        {
            _db_message = mes;
            _description = "";
            _date = "";
        }

        /// <summary>
        /// Ключ-значение записи в базе данных
        /// </summary>
        [DisplayName("ID")]
        public long MessageId { get { return _db_message.Id; } }

        /// <summary>
        /// Дата события в виде строки
        /// </summary>
        [LocDisplayName("Date")]
        public string DateMessage { get { return _date; } set { _date = value; } }

        /// <summary>
        /// Ключ-значение из контроллера
        /// </summary>
        [DisplayName("id_message")]
        public long IdMessageInController { get { return _db_message.IdMessage; } }

        /// <summary>
        /// Описание события в виде строки
        /// </summary>
        [LocDisplayName("Message")]
        public string DescriptionMessage { get { return _description; } set { _description = value; } }

        /// <summary>
        /// Код рода
        /// </summary>
        [DisplayName("Major")]
        public long Major { get { return _db_message.TypeMajor; } }

        /// <summary>
        /// Код класса
        /// </summary>
        [DisplayName("Minor")]
        public long Minor { get { return _db_message.TypeMinor; } }

        /// <summary>
        /// ID пользователя
        /// </summary>
        [DisplayName("idUser")]
        public long idUser { get { return _db_message.idUser; } }

        /// <summary>
        /// 1 из 3-х int'ов параметров в контроллере связанные с сообщением
        /// </summary>
        [DisplayName("params_32_0")]
        public long params_32_0 { get { return _db_message.params_32_0; } }

        /// <summary>
        /// 2 из 3-х int'ов параметров в контроллере связанные с сообщением
        /// </summary>
        [DisplayName("params_32_1")]
        public long params_32_1 { get { return _db_message.params_32_1; } }

        /// <summary>
        /// 3 из 3-х int'ов параметров в контроллере связанные с сообщением
        /// </summary>
        [DisplayName("params_32_2")]
        public long params_32_2 { get { return _db_message.params_32_2; } }

        /// <summary>
        /// 1 из 5-ти short'ов параметров в контроллере связанные с сообщением
        /// </summary>
        [DisplayName("params_16_0")]
        public long params_16_0 { get { return _db_message.params_16_0; } }

        /// <summary>
        /// 2 из 5-ти short'ов параметров в контроллере связанные с сообщением
        /// </summary>
        [DisplayName("params_16_1")]
        public long params_16_1 { get { return _db_message.params_16_1; } }

        /// <summary>
        /// 3 из 5-ти short'ов параметров в контроллере связанные с сообщением
        /// </summary>
        [DisplayName("params_16_2")]
        public long params_16_2 { get { return _db_message.params_16_2; } }

        /// <summary>
        /// 4 из 5-ти short'ов параметров в контроллере связанные с сообщением
        /// </summary>
        [DisplayName("params_16_3")]
        public long params_16_3 { get { return _db_message.params_16_3; } }

        /// <summary>
        /// 5 из 5-ти short'ов параметров в контроллере связанные с сообщением
        /// </summary>
        [DisplayName("params_16_4")]
        public long params_16_4 { get { return _db_message.params_16_4; } }

        /// <summary>
        /// идентификатор событие из рода 0x39
        /// </summary>
        [LocDisplayName("Error")]
        public long Error { get { return _db_message.error; } }

        /// <summary>
        /// Positional access for exporters or grids that walk columns by number; the order 0 to 15
        /// matches the property order above and must stay in step with it.
        /// </summary>
        public object this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return MessageId;
                    // A null date or description is returned as an empty string so consumers never
                    // get null for the two text columns; numeric columns are long and cannot be
                    // null.
                    case 1: if (DateMessage == null) { return string.Empty; } return DateMessage;
                    case 2: return IdMessageInController;
                    case 3: if (DescriptionMessage == null) { return string.Empty; } return DescriptionMessage;
                    case 4: return Major;
                    case 5: return Minor;
                    case 6: return idUser;
                    case 7: return params_32_0;
                    case 8: return params_32_1;
                    case 9: return params_32_2;
                    case 10: return params_16_0;
                    case 11: return params_16_1;
                    case 12: return params_16_2;
                    case 13: return params_16_3;
                    case 14: return params_16_4;
                    case 15: return Error;
                    // Any index outside 0 to 15 throws IndexOutOfRangeException rather than
                    // returning null.
                    default: throw new System.IndexOutOfRangeException();
                }
            }
        }
    }
}
