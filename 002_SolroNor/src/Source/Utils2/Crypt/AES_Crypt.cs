using System;
using System.Security.Cryptography;

namespace SolroNor.Source.Utils2.Crypt
{
    /// <summary>
    /// AES-CBC средствами .NET (размер ключа - по длине переданного ключа, 32 байта - AES-256).
    /// Данные дополняются нулями до кратного 16 (PaddingMode.Zeros): длину несут сами данные.
    /// </summary>
    public static class AES_Crypt
    {
        public static Byte[] Encrypt_Aes(Byte[] data, Byte[] key, Byte[] iv)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.Zeros;
                using (ICryptoTransform t = aes.CreateEncryptor(key, iv))
                    return t.TransformFinalBlock(data, 0, data.Length);
            }
        }

        public static Byte[] Decrypt_Aes(Byte[] data, Byte[] key, Byte[] iv)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.Zeros;
                using (ICryptoTransform t = aes.CreateDecryptor(key, iv))
                    return t.TransformFinalBlock(data, 0, data.Length);
            }
        }
    }
}
