using SolroNor.Data;
using SolroNor.Utils.Protocol;

namespace SolroNor.Source.Reserves
{
    /// <summary>
    /// Резерв соединения: канал связи, через который опрашиваются его контроллеры.
    /// </summary>
    public interface IReserve
    {
        bool isGPRS();

        FendevikProtocol GetProtocol(DbController controller);

        bool CheckConnection();
    }
}
