namespace SolroNor.Source.Reserves
{
    /// <summary>
    /// Резерв соединения: канал связи, через который опрашиваются его контроллеры.
    /// </summary>
    public interface IReserve
    {
    }
}
