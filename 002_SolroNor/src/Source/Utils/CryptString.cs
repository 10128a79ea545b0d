/*
 * Encrypts and decrypts bytes or Base64 text with Rijndael, deriving a 16-byte key from the
 * password. Both directions build the key and IV the same way, so data decrypts only with the
 * password it was encrypted with.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace SolroNor.Source.Utils
{
	public class CryptString
	{
		#region Encryption
		private static byte[] _key = new byte[16];
		public static byte[] Encrypt(byte[] data, string password)
		{
			// The 16-byte derived key gives 128-bit Rijndael; _key is passed as the IV.
			var cryptoTransform = Rijndael.Create().CreateEncryptor(new PasswordDeriveBytes(password, null).GetBytes(16), _key);
			using (var ms = new MemoryStream())
			{
				using (var cs = new CryptoStream(ms, cryptoTransform, CryptoStreamMode.Write))
				{
					cs.Write(data, 0, data.Length);
					// Pads and writes the final block before the buffer is read.
					cs.FlushFinalBlock();
					return ms.ToArray();
				}
			}
		}

		public static string Encrypt(string data, string password)
		{
			// Text is UTF-8 encoded before encryption, and the ciphertext is Base64-encoded.
			return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(data), password));
		}

		public static byte[] Decrypt(byte[] data, string password)
		{
			// Padded ciphertext is never shorter than its plaintext, so data.Length bounds the
			// read.
			return new BinaryReader(InternalDecrypt(data, password)).ReadBytes(data.Length);
		}

		public static string Decrypt(string data, string password)
		{
			return new StreamReader(InternalDecrypt(Convert.FromBase64String(data), password)).ReadToEnd();
		}

		private static CryptoStream InternalDecrypt(byte[] data, string password)
		{
			var cryptoTransform = Rijndael.Create().CreateDecryptor(new PasswordDeriveBytes(password, null).GetBytes(16), _key);
			return new CryptoStream(new MemoryStream(data), cryptoTransform, CryptoStreamMode.Read);
		}
		#endregion
	}
}
