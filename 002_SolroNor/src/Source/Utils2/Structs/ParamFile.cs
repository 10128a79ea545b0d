using System;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Параметры файла прошивки для запуска обновления (команда 11): размер и хеш SHA-256 или CRC32.
    /// </summary>
    public struct ParamFile
    {
        public Int32 Size;
        public Byte[] HashSha256OrCRC32;
        public Byte[] ArrayOfFile;
    }
}
