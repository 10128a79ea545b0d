namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Тип события контроллера в event_data (FendevikDbControllerEvent.EventType): 2 - запуск.
    /// </summary>
    public enum DbControllerEventType : long
    {
        PowerOn = 2
    }
}
