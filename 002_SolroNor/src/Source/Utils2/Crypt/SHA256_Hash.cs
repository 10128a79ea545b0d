using System;
using System.Security.Cryptography;

namespace SolroNor.Source.Utils2.Crypt
{
    /// <summary>
    /// Хеш SHA-256 файла прошивки (запуск обновления материнской платы, команда 11).
    /// </summary>
    public static class SHA256_Hash
    {
        public static Byte[] SHA256_Hash_FILE(Byte[] data)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return sha.ComputeHash(data);
            }
        }
    }
}
