/*
 * Maps one row of the controller_card_reader table to an object through BLToolkit attributes. Each
 * row links a controller id to an API key string and a terminal information string.
 */
using BLToolkit.DataAccess;
using BLToolkit.Mapping;
using System.ComponentModel;

namespace SolroNor.Source.Data
{
    [TableName("controller_card_reader")]
    public class ControllerCardReader
    {
        [MapField("id")]
        [PrimaryKey, NonUpdatable]
        [DisplayName("ID")]
        public long Id { get; set; }

        /// <summary>
        /// id контроллера
        /// </summary>
        [MapField("id_controller"), NotNull]
        public long IdController { get; set; }

        /// <summary>
        /// Пароль (API_KEY)
        /// </summary>
        [MapField("api_key"), NotNull]
        public string ApiKey { get; set; }

        /// <summary>
        /// Информация о терминале
        /// </summary>
        [MapField("term_info"), NotNull]
        public string TerminalInfo { get; set; }

        public ControllerCardReader()
        {
            // Both string columns are marked NotNull, so the constructor starts them as empty
            // strings rather than null before any value is assigned.
            ApiKey = string.Empty;
            TerminalInfo = string.Empty;
        }
    }
}
