/*
 * Password-based Rijndael encryption for byte arrays and for strings. The string forms wrap the
 * byte forms with UTF-8 and Base64. Encrypt and InternalDecrypt derive the key and IV the same
 * way, which decryption depends on.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace Fendevik.Reports
{
	public class Utils
	{
		public class CryptString
		{
            public static byte[] Encrypt(byte[] data, string password)
			{
                var algorithm = Rijndael.Create();
                // With no salt, the same password always yields the same 16-byte key, giving
                // 128-bit Rijndael.
                PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, (byte[])null);
                algorithm.Key = pdb.GetBytes(16);
                algorithm.IV = new byte[16];
                var transformer = algorithm.CreateEncryptor();
				MemoryStream msout = new MemoryStream();
				CryptoStream crypto = new CryptoStream(msout, transformer, CryptoStreamMode.Write);
                crypto.Write(data, 0, data.Length);
                // FlushFinalBlock writes the padded last block, so output length rounds up to a
                // multiple of 16; 20 input bytes become 32.
                crypto.FlushFinalBlock();
                return msout.ToArray();
            }

			public static string Encrypt(string data, string password)
			{
				byte[] valueBytes = Encoding.UTF8.GetBytes(data);
				return Convert.ToBase64String(Encrypt(valueBytes, password));
			}

			public static byte[] Decrypt(byte[] data, string password)
			{
                var crypto = InternalDecrypt(data, password);
                var reader = new BinaryReader(crypto);
                // Asks for the ciphertext length, which is at least the plaintext length. The
                // stream stops at the unpadded end, so a 32-byte input of 20 plaintext bytes
                // returns 20.
                byte[] valueBytes = reader.ReadBytes(data.Length);				
				return valueBytes;
			}

			public static string Decrypt(string data, string password)
			{
                var crypto = InternalDecrypt(Convert.FromBase64String(data), password);
                // StreamReader decodes the decrypted bytes back into the text that Encrypt took as
                // UTF-8.
                var reader = new StreamReader(crypto);
                var str = reader.ReadToEnd();
				return str;		 	
			}
			
			private static CryptoStream InternalDecrypt(byte[] data, string password)
			{
                var algorithm = Rijndael.Create();
                PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, (byte[])null);
                algorithm.Key = pdb.GetBytes(16);
                algorithm.IV = new byte[16];
                var transformer = algorithm.CreateDecryptor();
				MemoryStream msin = new MemoryStream(data);
				CryptoStream crypto = new CryptoStream(msin, transformer, CryptoStreamMode.Read);
				return crypto;
			}
		}
    }
}
