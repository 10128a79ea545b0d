/*
 * Builds one display row for a controller journal message. The constructor turns the stored
 * seconds count into date text and renders the raw payload bytes as hex. It then hands the
 * message, with the user and car lists, to ParsingCommunicator, which returns the decoded text and
 * a highlight colour. The remaining properties read straight from the stored record.
 */
using SolroNor.Source.Utils2.Structs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace SolroNor.Data
{
    /// <summary>
    /// Класс для отображения журнала сообщений на форме
    /// </summary>
    public class ListMessageJournal_v2
    {
        FendevikDbJournalMessage_v2 _db_message;
        string _description;
        string _date;
        string _parsing_message = "";
        public int index;
        /// <summary>
        /// Starts as white, and the constructor overwrites it with whatever colour the parser
        /// returns through its out argument.
        /// </summary>
        public Color color = Color.White;

        /// <summary>
        /// yes is true only when the parser returned a colour other than white. db is passed by
        /// reference on to the parser.
        /// </summary>
        public ListMessageJournal_v2(DbController controller, int Index, FendevikDbJournalMessage_v2 mes, List<DbUsers> listUsers, List<FendevikDbCars> listCars, ref FendevikDB db, out bool yes)
        {
            yes = false;
            index = Index;
            _db_message = mes;
            _description = "";
            DateTime date1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);

            // TimeDateMessage counts seconds from 1 January 1970 with no time-zone conversion, so
            // 86400 gives 2 January 1970, 00:00:00.
            DateTime _newDate = date1970.AddSeconds(mes.TimeDateMessage);
            _date = _newDate.ToLongDateString() + " " + _newDate.ToLongTimeString();
            _description = Hex(mes.DataMessage);

            _parsing_message = ParsingCommunicator.Parsing(controller,mes, listUsers, listCars,out color,ref db);
            if (color != Color.White) yes = true;
        }

        /// <summary>
        /// Writes each byte as two uppercase hex digits followed by a space. For example, {0x0A,
        /// 0xFF} gives "0A FF " with a trailing space, and an empty array gives an empty string.
        /// </summary>
        private string Hex(byte[] p)
        {
            string data = "";
            for (int i = 0; i < p.Length; i++)
            {
                if (i % 3 == 0 && i > 0)
                    data += string.Format("{0:X2} ", p[i]);
                else
                    data += string.Format("{0:X2} ", p[i]);
            }
            return data;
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
        /// разбор сообщения
        /// </summary>
        [LocDisplayName("ParsingMessage")]
        public string MessageParsing { get { return _parsing_message; } }


    

        /// <summary>
        /// идентификатор события
        /// </summary>
        [DisplayName("ErrorCode")]
        public long ErrorCode { get { return _db_message.codeError; } }

        /// <summary>
        /// Описание события в виде строки
        /// </summary>
        [LocDisplayName("Message")]
        public string DescriptionMessage { get { return _description; } set { _description = value; } }
    }
}
