using System.Threading;

namespace SolroNor.Source.Utils
{
    /// <summary>
    /// Состояние чтения из контроллера: текст последней ошибки и источник отмены чтения.
    /// </summary>
    public class StructRead
    {
        public string MessageError = string.Empty;

        public CancellationTokenSource token = new CancellationTokenSource();
    }
}
