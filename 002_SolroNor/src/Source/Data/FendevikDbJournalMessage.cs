using BLToolkit.DataAccess;
using BLToolkit.Mapping;
using System.ComponentModel;
using System.Data;

namespace SolroNor.Source.Data
{
    /// <summary>
    /// One event message sent by a controller, holding its major and minor types and fixed
    /// parameter slots.
    /// </summary>
    [TableName("journal")]
    public class FendevikDbJournalMessage
    {
        /// <summary>
        /// Nothing is initialised here; every property keeps its default of zero.
        /// </summary>
        public FendevikDbJournalMessage()
        {
        }

        [MapField("id")]
        [PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        /// <summary>
        /// Автомат от которого сообщение пришло
        /// </summary>
        [MapField("id_controller"), NotNull]
        public long IdController { get; set; }

        /// <summary>
        /// Номер сообщения
        /// </summary>
        [MapField("id_message"), NotNull]
        public long IdMessage { get; set; }

        /// <summary>
        /// Дата и время события
        /// </summary>
        [MapField("date_time"), NotNull]
        public long DateMessage { get; set; }

        /// <summary>
        /// Основной(главный) тип сообщения
        /// </summary>
        [MapField("major"), NotNull]
        public long TypeMajor { get; set; }

        /// <summary>
        /// Дополнительный(вспомогательный) тип сообщения
        /// </summary>
        [MapField("minor"), NotNull]
        public long TypeMinor { get; set; }

        /// <summary>
        /// No summary is given for this column; it is NotNull and defaults to zero.
        /// </summary>
        [MapField("iduser"), NotNull]
        public long idUser { get; set; }

        /// <summary>
        /// 32 разрядный параметр #1 в сообщении
        /// </summary>
        [MapField("params_32_0"), NotNull]
        public long params_32_0 { get; set; }

        /// <summary>
        /// 32 разрядный параметр #2 в сообщении
        /// </summary>
        [MapField("params_32_1"), NotNull]
        public long params_32_1 { get; set; }

        /// <summary>
        /// 32 разрядный параметр #3 в сообщении
        /// </summary>
        [MapField("params_32_2"), NotNull]
        public long params_32_2 { get; set; }

        /// <summary>
        /// 16 разрядный параметр #1 в сообщении
        /// </summary>
        [MapField("params_16_0"), NotNull]
        public long params_16_0 { get; set; }

        /// <summary>
        /// 16 разрядный параметр #2 в сообщении
        /// </summary>
        [MapField("params_16_1"), NotNull]
        public long params_16_1 { get; set; }

        /// <summary>
        /// 16 разрядный параметр #3 в сообщении
        /// </summary>
        [MapField("params_16_2"), NotNull]
        public long params_16_2 { get; set; }

        /// <summary>
        /// 16 разрядный параметр #4 в сообщении
        /// </summary>
        [MapField("params_16_3"), NotNull]
        public long params_16_3 { get; set; }

        /// <summary>
        /// 16 разрядный параметр #5 в сообщении
        /// </summary>
        [MapField("params_16_4"), NotNull]
        public long params_16_4 { get; set; }

        /// <summary>
        /// 0 - нет ошибки
        /// 1 - Неправильный тип параметров
        /// 4 - Нет такого сообщения
        /// </summary>
        [MapField("error"), NotNull]
        public long error { get; set; }

        /// <summary>
        /// Returns the number of duplicate rows deleted from the journal.
        /// </summary>
        public static int DeleteTwoMessages()
        {
            // Uses the shared static connection rather than a FendevikDB context, so it depends on
            // Connection having been assigned.
            IDbConnection BDC = FendevikDBConnection.Connection;
            // Opens the connection only when needed, but always closes it at the end, even if a
            // caller had opened it.
            if (BDC.State != ConnectionState.Open)
            {
                BDC.Open();
            }
            IDbCommand DeleteTwoMessage = BDC.CreateCommand();

            // Rows sharing date_time, id_controller and id_message count as duplicates; each one
            // with a larger id than another in its group goes, leaving only the lowest id. DELETE
            // ... USING is PostgreSQL syntax.
            DeleteTwoMessage.CommandText = "DELETE FROM journal a USING journal b WHERE a.id > b.id AND a.date_time = b.date_time AND a.id_controller = b.id_controller AND a.id_message = b.id_message";

            // If this throws, the Close below is skipped and the command is never disposed.
            int RecordCount = DeleteTwoMessage.ExecuteNonQuery();

            BDC.Close();

            return RecordCount;
        }
    }
}
