using System.ComponentModel;

namespace SolroNor.Data
{
    /// <summary>
    /// Класс для отображения журнала сообщений на форме
    /// </summary>
    public class ListMessageJournalTemp
    {


        /// <summary>
        /// Unlike ListMessageJournal, this row owns all its values and has setters, so it can be
        /// filled column by column without a database record behind it.
        /// </summary>
        string _description;
        string _date;
        long _messageId;
        long _idMessageInController;
        long _major;
        long _minor;
        long _idUser;
        long _params_32_0;
        long _params_32_1;
        long _params_32_2;
        long _params_16_0;
        long _params_16_1;
        long _params_16_2;
        long _params_16_3;
        long _params_16_4;
        long _error;
        /// <summary>
        /// Every field is set to zero or an empty string, so a fresh row reads as blank text and
        /// zero codes before any column is assigned.
        /// </summary>
        public ListMessageJournalTemp()
        {
            _messageId = 0;
            _date = "";
            _idMessageInController = 0;
            _description = "";
            _major = 0;
            _minor = 0;
            _idUser = 0;

            _params_16_0=0;
            _params_16_1 = 0; _params_16_2 = 0; _params_16_3 = 0; _params_16_4 = 0;
            _params_32_0 = 0; _params_32_1 = 0; _params_32_2 = 0;
            _error=0;
        }

        /// <summary>
        /// Ключ-значение записи в базе данных
        /// </summary>
        [DisplayName("ID")]
        public long MessageId { get { return _messageId; } set { _messageId = value; } }

        /// <summary>
        /// Дата события в виде строки
        /// </summary>
        [LocDisplayName("Date")]
        public string DateMessage { get { return _date; } set { _date = value; } }

        /// <summary>
        /// Ключ-значение из контроллера
        /// </summary>
        [DisplayName("id_message")]
        public long IdMessageInController { get { return _idMessageInController; } set { _idMessageInController = value; } }

        /// <summary>
        /// Описание события в виде строки
        /// </summary>
        [LocDisplayName("Message")]
        public string DescriptionMessage { get { return _description; } set { _description = value; } }

        /// <summary>
        /// Код рода
        /// </summary>
        [DisplayName("Major")]
        public long Major { get { return _major; } set { _major = value; } }

        /// <summary>
        /// Код класса
        /// </summary>
        [DisplayName("Minor")]
        public long Minor { get { return _minor; } set { _minor = value; } }

        /// <summary>
        /// ID пользователя
        /// </summary>
        [DisplayName("idUser")]
        public long idUser { get { return _idUser; } set { _idUser = value; } }

        /// <summary>
        /// 1 из 3-х int'ов параметров в контроллере связанные с сообщением
        /// </summary>
        [DisplayName("params_32_0")]
        public long params_32_0 { get { return _params_32_0; } set { _params_32_0 = value; } }

        /// <summary>
        /// 2 из 3-х int'ов параметров в контроллере связанные с сообщением
        /// </summary>
        [DisplayName("params_32_1")]
        public long params_32_1 { get { return _params_32_1; } set { _params_32_1 = value; } }

        /// <summary>
        /// 3 из 3-х int'ов параметров в контроллере связанные с сообщением
        /// </summary>
        [DisplayName("params_32_2")]
        public long params_32_2 { get { return _params_32_2; } set { _params_32_2 = value; } }

        /// <summary>
        /// 1 из 5-ти short'ов параметров в контроллере связанные с сообщением
        /// </summary>
        [DisplayName("params_16_0")]
        public long params_16_0 { get { return _params_16_0; } set { _params_16_0 = value; } }

        /// <summary>
        /// 2 из 5-ти short'ов параметров в контроллере связанные с сообщением
        /// </summary>
        [DisplayName("params_16_1")]
        public long params_16_1 { get { return _params_16_1; } set { _params_16_1 = value; } }

        /// <summary>
        /// 3 из 5-ти short'ов параметров в контроллере связанные с сообщением
        /// </summary>
        [DisplayName("params_16_2")]
        public long params_16_2 { get { return _params_16_2; } set { _params_16_2 = value; } }

        /// <summary>
        /// 4 из 5-ти short'ов параметров в контроллере связанные с сообщением
        /// </summary>
        [DisplayName("params_16_3")]
        public long params_16_3 { get { return _params_16_3; } set { _params_16_3 = value; } }

        /// <summary>
        /// 5 из 5-ти short'ов параметров в контроллере связанные с сообщением
        /// </summary>
        [DisplayName("params_16_4")]
        public long params_16_4 { get { return _params_16_4; } set { _params_16_4 = value; } }

        /// <summary>
        /// идентификатор событие из рода 0x39
        /// </summary>
        [LocDisplayName("Error")]
        public long Error { get { return _error; } set { _error = value; } }

        /// <summary>
        /// The indexer is dynamic so one setter can take both text and numbers; the value is
        /// converted at run time to the target property's type.
        /// </summary>
        public dynamic this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return MessageId;
                    // Null text is still mapped to empty on read, even though the setter lets a
                    // caller store null in either text column.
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
                    default: throw new System.IndexOutOfRangeException();
                }
            }
            set
            {
                switch (index)
                {
                    // Indexes 0 and 2 and 4 to 15 expect a value convertible to long, and 1 and 3
                    // expect a string; a value of the wrong type fails at run time with a binder
                    // exception, not at compile time.
                    case 0: MessageId=value; break;
                    case 1: DateMessage=value; break;
                    case 2: IdMessageInController=value; break;
                    case 3: DescriptionMessage=value; break;
                    case 4: Major=value; break;
                    case 5: Minor=value; break;
                    case 6: idUser=value; break;
                    case 7: params_32_0=value; break;
                    case 8: params_32_1=value; break;
                    case 9: params_32_2=value; break;
                    case 10: params_16_0=value; break;
                    case 11: params_16_1=value; break;
                    case 12: params_16_2=value; break;
                    case 13: params_16_3=value; break;
                    case 14: params_16_4=value; break;
                    case 15: Error=value; break;
                    // Indexes outside 0 to 15 throw on write just as on read, so the two switches
                    // must keep the same column mapping.
                    default: throw new System.IndexOutOfRangeException();
                }
            }
        }
    }
}
