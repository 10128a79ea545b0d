namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Подтип системного сообщения (группа 01). Номера - из комментариев разбора (ParsingMessage_v2); у подтипов без номера в
    /// комментарии - следующие свободные по порядку упоминания.
    /// </summary>
    public enum DecivePacketSqlQuerySystemType : byte
    {
        /// <summary>
        /// Обновление
        /// </summary>
        Updating = 0,
        /// <summary>
        /// Состояние клапана
        /// </summary>
        CloseOpenValve = 1,
        /// <summary>
        /// Обновление и настройка
        /// </summary>
        UpdateAndSetting = 2,
        /// <summary>
        /// Обновление дополнительного контроллера
        /// </summary>
        UpdateAdditionalController = 3,
        /// <summary>
        /// Обновление RTC
        /// </summary>
        UpdateRTC = 4,
        /// <summary>
        /// Установка времени
        /// </summary>
        InstallationTime = 5,
        /// <summary>
        /// Автосохранение
        /// </summary>
        AutoSaveLevelMeter = 6,
        RtcBatteryStatus = 7
    }
}
