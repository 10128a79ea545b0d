/*
 * Maps one gsm_modem row holding a controller's GPRS access settings and server connection
 * parameters, bound to columns only through BLToolkit attributes. IdController ties the settings
 * to their controller.
 */
using System;
using System.ComponentModel;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
    /// <summary>
    /// Настройки GSM-модема контроллера (GPRS и сервер).
    /// </summary>
    [TableName("gsm_modem")]
    public class FendevikDbModem
    {
        /// <summary>
        /// Every text column here is NotNull, so a new object starts with empty strings rather than
        /// null; the numeric settings start at 0.
        /// </summary>
        public FendevikDbModem()
        {
            GprsApn = string.Empty;
            GprsUser = string.Empty;
            GprsPassword = string.Empty;
            ServerName = string.Empty;
            SMSRestartPwd = string.Empty;
        }

        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapField("id_controller"), NotNull]
        public long IdController { get; set; }

        [MapField("gprs_apn"), NotNull]
        public string GprsApn { get; set; }

        [MapField("gprs_user"), NotNull]
        public string GprsUser { get; set; }

        [MapField("gprs_password"), NotNull]
        public string GprsPassword { get; set; }

        [MapField("server_name"), NotNull]
        public string ServerName { get; set; }

        [MapField("server_port"), NotNull]
        public long ServerPort { get; set; }

        [MapField("server_ping"), NotNull]
        public long ServerPing { get; set; }

        [MapField("server_param1"), NotNull]
        public long ServerParam1 { get; set; }

        [MapField("server_param2"), NotNull]
        public long ServerParam2 { get; set; }

        [MapField("server_param3"), NotNull]
        public long ServerParam3 { get; set; }

        /// <summary>
        /// Пароль SMS-перезапуска
        /// </summary>
        [MapField("sms_restart_pwd"), NotNull]
        public string SMSRestartPwd { get; set; }

        /// <summary>
        /// This is a shallow copy, but all members are numbers or immutable strings, so changes to
        /// the copy do not reach the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
