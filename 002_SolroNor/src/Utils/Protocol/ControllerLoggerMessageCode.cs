namespace SolroNor.Utils.Protocol
{
    /// <summary>
    /// Ranges: below 100 are service and error events, 100 to 107 are fillings, 110 to 113 are
    /// modem, 200 is the clock set from the PC. Codes 40, 42 to 54, 57 to 99, 108 to 109 and 114 to
    /// 199 have no member; casting one yields an unnamed value.
    /// </summary>
    public enum ControllerLoggerMessageCode
    {
        MSG_START = 0,//Код сообщения жернала при первом старте контроллера
        MSG_SET_RTC = 1,//Код сообщения жернала при установке даты и времени в контроллере
        MSG_FORMAT_FRAM = 2,//Код сообщения жернала при форматировании
        MSG_WRITE_DEFAULT_CONFIG = 3,//Код сообщения жернала при записи по умолчанию
        /// <summary>
        /// Codes 4 to 6 apply only to firmware before 4.01, as their comments state.
        /// </summary>
        MSG_WRITE_DEFAULT_CONFIG2 = 4,//Код сообщения жернала при записи по умолчанию < 4.01 прошивки
        MSG_ERROR_READ_HEADER = 5,//Код сообщения ошибки чтения заголовка< 4.01 прошивки
        MSG_ERROR_READ_USART_UP = 6,//Код сообщения ошибки чтения юсарта < 4.01 прошивки
        MSG_ERROR_READ_TRK_MECH = 7,//Код сообщения ошибки чтения ТРК
        MSG_ERROR_READ_USER = 8,//Код сообщения ошибки чтения пользователя
        MSG_ERROR_READ_LEVEL_METER = 9,//Код сообщения ошибки чтения уровнемер
        MSG_ERROR_READ_TRK_SMART = 10,//Код сообщения ошибки чтения ТРК ЛИВЕНКА
        MSG_ERROR_READ_MODEM = 11,//Код сообщения ошибки чтения модем
        MSG_ERROR_READ_PRINTER = 12,//Код сообщения ошибки чтения принтера
        MSG_ERROR_READ_LEVEL_METER2 = 13,//Код сообщения ошибки чтения уровнемер
        MSG_ERROR_READ_LEVEL_METER_TABLE = 14,//Код сообщения ошибки чтения таблицы уровнемера
        MSG_ERROR_READ_USER_LIMIT = 15,//Код сообщения ошибки чтения таблицы лимитов
        MSG_ERROR_READ_INVOICE_BALANCE = 16,//Код сообщения ошибки чтения счетов
        MSG_ERROR_WRITE_INVOICE_BALANCE = 17,//Код сообщения ошибки записи 
		MSG_ERROR_LINK_TRK = 18, //Код сообщения ошибки отсутствия линка таймера
        MSG_LIVENKA_SUM = 19, //Код сообщения ошибки    
        MSG_ERROR_READ_CARD_READER = 20, //Код сообщения ошибки чтения 
        MSG_WRITE_METROLOGY_DATA = 21, //Сохранение данных об изменении конфигурации контроллера
        MSG_ERASE_LOG_DATA = 22, //Очистка журнала операций
        MSG_RESTORE_CONFIG_TRK_MECH = 23, //Восстановление конфигурации MSG_ERROR_READ_TRK_MECH
        MSG_RESTORE_CONFIG_TRK_SMART = 24, //Восстановление конфигурации MSG_ERROR_READ_TRK_SMART

        MSG_FENDEVIK_NFC_CARD_READER_INFO = 25, //Воссоздание считывателя карт
        MSG_ERROR_READ_CRITICAL_LEVELS = 26, //Код ошибки таблица критических уровнеймера
        MSG_FRAM_STATUS_REGISTER = 27, //Код сообщения ошибки регистра фрам
        MSG_FENDEVIK_NFC_CARD_READER_ERROR = 28, //Сообщение об ошибки при работе с картонриадером
        MSG_LEVEL_METER_READ_ERROR = 29, //Код сообщения ошбки
        MSG_LEVEL_METER_DATA_ERROR = 30, //Код сообщения об ошибке работы с данными уровнемера
        MSG_FORMAT_CONFIG_TO_HEADER_VER = 31, //Восстановление блока конфигурации и заголовка
        MSG_REBOOT_FROM_FW_UPDATE = 32, //Перезапуск в обновление прошивки

        MSG_ORGANIZATIONS_CRC_ERROR = 33, //Ошибка CRC блока организаций
        MSG_FORMAT_FRAM1 = 34, //Форматирование FRAM массива (lib 5.02+)
        MSG_USERS_COUNT_CRC_ERROR = 35, //Ошибка CRC массива кол-ва учетных записей
        MSG_USER_DATA_CONFIG_ERROR = 36, //Ошибка данных учетных записей
        MSG_USER_DATA_LIMITS_ERROR = 37, //Ошибка данных лимитов учетных записей
        MSG_WRITE_USER_DATA = 38, //Запись учетных записей
        MSG_WRITE_USER_DATA_EMPTY = 39, //Запись пустой учетной записи

        /// <summary>
        /// 40 has no member, so 41 follows 39.
        /// </summary>
        MSG_FENDEVIK_NFC_CARD_READER_RESET = 41,  //Сброс/инициализация Fendevik мастер-кардридер устройства

        MSG_HATCH_WAS_OPENED = 55, //Дверь открыта
        MSG_HATCH_WAS_CLOSED = 56, //Дверь закрыта

        MSG_FILLING = 100, //Код сообщения журнала о завершении заправки
        MSG_FILLING_POWER_OFF = 101, //Код сообщения журнала об отключении питания рздатчика во время заправки
        MSG_LEVEL_METER_DATA = 102, //Код сообщения журнала об передаче данных уровнемера
        MSG_FILL_TANK = 103, //Код сообщения журнала о заправке резервуара
        MSG_FILLING_WITH_ERROR = 104, //Код сообщения журнала при окончании заправки по превышению порога погрешности
        MSG_FILLING_START = 105, //Код сообщения журнала при начале заправки
        MSG_FILLING_START_PK = 106, //Код сообщения журнала при начале заправки по ПК
        MSG_FILLING_PK = 107, //Код сообщения журнала о заправке по ПК

        MSG_GSM_ERROR = 110, //Код сообщения журнала об ошибке работы модуля Thales
        MSG_SMS_REBOOT = 111, //Код сообщения журнала при приёме SMS с кодом перезагрузки

        MSG_INCOMING_SMS = 112, //Код сообщения при приёме SMS в формате [AH<password>]
        MSG_INCOMING_CALL = 113, //Код сообщения при входящем звонке
		/// <summary>
		/// 200 stands alone; nothing between 114 and 199 is assigned.
		/// </summary>
		MSG_SET_RTC_FROM_PC = 200, //Код сообщения журнала при установке даты и времени с ПК
      
    }
	//новое исполнение "Свой клуб"
    public enum ControllerLoggerMessageCodeSvoyClub
    {
        /// <summary>
        /// These values reuse 0 to 5 from ControllerLoggerMessageCode with different meanings: 0
        /// here is Fuelling_start, there MSG_START. Decode each code with the matching enum.
        /// </summary>
        Fuelling_start = 0,
        Fuelling_stop = 1,
        Level_meter = 2,
        Transaction_Debit = 3,
        Transaction_Return = 4,
        Fuelling_input_dose = 5,
    }
}
