/*
 * Symmetric encryption helpers built on the framework Rijndael class. Both directions derive the
 * key from the password through PasswordDeriveBytes and set the same IV, so data decrypts only
 * with the exact password used to encrypt it. The string overloads add UTF-8 encoding and Base64
 * on top of the byte versions.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.IO;
using System.Text;

namespace SolroNor.Key.Crypt
{
    class Rijndael
    {
        public static byte[] Encrypt(byte[] data, string password)
        {
            System.Security.Cryptography.Rijndael rijndael = System.Security.Cryptography.Rijndael.Create();
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, null);
            // Takes 16 derived bytes, giving a 128-bit key. InternalDecrypt derives it
            // identically, and the two must stay in step.
            rijndael.Key = pdb.GetBytes(16);
            rijndael.IV = new byte[16];

            var memoryStream = new MemoryStream();
            var cryptoStream = new CryptoStream(memoryStream, rijndael.CreateEncryptor(), CryptoStreamMode.Write);
            cryptoStream.Write(data, 0, data.Length);// write data into the cryptoStream
            // Writes the final padded block. Without it the last block is missing and decryption
            // fails. Even empty input yields one 16-byte block.
            cryptoStream.FlushFinalBlock();
            return memoryStream.ToArray();
        }

        public static string Encrypt(string data, string password)
        {
            return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(data), password));  // return encrypted text
        }

        /// <summary>
        /// Reads at most lenght decrypted bytes. Fewer come back if the plaintext is shorter.
        /// </summary>
        public static byte[] Decrypt(byte[] data, string password, int lenght)
        {
            var cryptoStream = InternalDecrypt(data, password);
            var reader = new BinaryReader(cryptoStream);// read decrypted data
            return reader.ReadBytes(lenght);
        }

        public static string Decrypt(string data, string password)
        {
            // An empty string returns empty without decoding. Any other text must be valid Base64
            // or FormatException is thrown.
            if (data == "")
                return "";
            else
            {
                var cryptoStream = InternalDecrypt(Convert.FromBase64String(data), password);
                var reader = new StreamReader(cryptoStream);// read decrypted data
                // A wrong password or corrupted data usually surfaces here as a
                // CryptographicException during padding removal.
                return reader.ReadToEnd();
            }
        }
        /// <summary>
        /// Returns an unread stream, so decryption happens while the caller reads from it.
        /// </summary>
        private static CryptoStream InternalDecrypt(byte[] data, string password)
        {
            System.Security.Cryptography.Rijndael rijndael = System.Security.Cryptography.Rijndael.Create();
            var pdb = new PasswordDeriveBytes(password, null);
            rijndael.Key = pdb.GetBytes(16);
            rijndael.IV = new byte[16];
            return new CryptoStream(new MemoryStream(data), rijndael.CreateDecryptor(), CryptoStreamMode.Read);
        }
    }
}
