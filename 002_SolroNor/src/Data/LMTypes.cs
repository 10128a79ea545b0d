namespace SolroNor.Data
{
    /// <summary>
    /// Тип уровнемера (level_meters.type, индекс в списке типов настроек уровнемеров контроллера).
    /// LS_0372 - уровнемер со своей градуировочной таблицей: для него открываются параметры и таблица
    /// (ControllerLevelPanel, ControlControllerLevelMeters) и пишется/читается таблица (Comunicator_v1_05_37).
    /// </summary>
    public enum LMTypes
    {
        LS_0372 = 2
    }
}
