/*
 * Provides password-based symmetric encryption and a 32-bit non-cryptographic hash. Encrypt and
 * Decrypt derive a 16-byte key from the password with PasswordDeriveBytes and run Rijndael through
 * a CryptoStream over a MemoryStream. The string overloads wrap the byte versions with UTF-8 and
 * Base64. Both decrypt paths share InternalDecrypt, so key setup must stay identical to Encrypt.
 * MurmurHash3.Hash reads the buffer as little-endian 4-byte blocks, folds in up to three trailing
 * bytes, mixes in the length and finishes with FMIX32.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace WizardUpdater.Cryptography
{
    public class Crypt
    {
        /// <summary>
        /// Output length is padded to Rijndael's default 16-byte block under PKCS7, so 20 input
        /// bytes give 32 bytes of ciphertext.
        /// </summary>
        public static byte[] Encrypt(byte[] data, string password)
        {
            ICryptoTransform transform = Rijndael.Create().CreateEncryptor(
                new PasswordDeriveBytes(password, null).GetBytes(16),
                new byte[16]);

            MemoryStream stream = new MemoryStream();
            CryptoStream cs = new CryptoStream(stream, transform, CryptoStreamMode.Write);
            cs.Write(data, 0, data.Length);
            // FlushFinalBlock writes the padded last block; without it stream.ToArray would be
            // missing the final bytes.
            cs.FlushFinalBlock();

            return stream.ToArray();
        }

        /// <summary>
        /// UTF-8 encodes, encrypts, then Base64-encodes so the result can be stored as text;
        /// Decrypt(string, string) reverses these steps.
        /// </summary>
        public static string Encrypt(string data, string password)
        {
            byte[] rawData = Encoding.UTF8.GetBytes(data);
            byte[] encryptedData = Encrypt(rawData, password);
            return Convert.ToBase64String(encryptedData);
        }

        public static byte[] Decrypt(byte[] data, string password)
        {
            CryptoStream cs = InternalDecrypt(data, password);

            // The plaintext is never longer than the ciphertext because padding is stripped, so
            // asking for data.Length bytes reads it all; a wrong password usually throws a
            // CryptographicException on the padding check.
            return new BinaryReader(cs).ReadBytes(data.Length);
        }

        public static string Decrypt(string data, string password)
        {
            byte[] encryptedData = Convert.FromBase64String(data);

            CryptoStream cs = InternalDecrypt(encryptedData, password);
            // StreamReader defaults to UTF-8, which matches the encoding used by Encrypt(string,
            // string).
            return new StreamReader(cs).ReadToEnd();
        }

        /// <summary>
        /// Derives the key exactly as Encrypt does, so changing either side breaks existing
        /// ciphertext; callers read the plaintext from the returned stream.
        /// </summary>
        private static CryptoStream InternalDecrypt(byte[] data, string password)
        {
            ICryptoTransform transform = Rijndael.Create().CreateDecryptor(
                new PasswordDeriveBytes(password, null).GetBytes(16),
                new byte[16]);

            MemoryStream stream = new MemoryStream(data);
            return new CryptoStream(stream, transform, CryptoStreamMode.Read);
        }
    }

    class MurmurHash
    {
        public class MurmurHash3
        {
            /// <summary>
            /// Rotates left by r bits; callers pass only 13 or 15, so the 32 - r shift stays in
            /// range.
            /// </summary>
            private static uint ROTL32(uint x, byte r)
            {
                return (x << r) | (x >> (32 - r));
            }

            /// <summary>
            /// Little-endian assembly: bytes 01 02 03 04 at off give 0x04030201; off + 3 must be
            /// inside the buffer.
            /// </summary>
            private static uint GetBlock32(byte[] buffer, int off)
            {
                int m = buffer[off++];
                m |= (buffer[off++] << 8);
                int x = m | (buffer[off++] << 16);
                return (uint)(x | (buffer[off++] << 24));
            }

            /// <summary>
            /// Final avalanche: the alternating shifts and multiplications spread input bits across
            /// the result, with uint arithmetic wrapping modulo 2^32.
            /// </summary>
            private static uint FMIX32(uint h)
            {
                h ^= h >> 16;
                h *= 0x85ebca6b;
                h ^= h >> 13;
                h *= 0xc2b2ae35;
                h ^= h >> 16;
                return h;
            }

            public static uint Hash(byte[] buffer, uint seed)
            {
                uint h1 = seed;
                const uint c1 = 0xcc9e2d51;
                const uint c2 = 0x1b873593;
                const uint c3 = 0xe6546b64;

                // Processes only whole blocks; a 10-byte buffer runs twice over bytes 0-7 and
                // leaves 2 bytes for the tail.
                for (int i = 0; i < buffer.Length / 4; i++)
                {
                    uint k1 = GetBlock32(buffer, i * 4);

                    k1 *= c1;
                    k1 = ROTL32(k1, 15);
                    k1 *= c2;

                    h1 ^= k1;
                    h1 = ROTL32(h1, 13);
                    h1 = h1 * 5 + c3;
                }

                // Tail length is Length mod 4, so for 10 bytes tail = 2 and tailstart = 8.
                int tail = buffer.Length & 3;
                int tailstart = buffer.Length - tail;

                uint k = 0;

                // Each case builds k from the leftover bytes in little-endian order and mixes it
                // like a block, but without the rotate-and-add on h1; a tail of 0 skips this.
                switch (tail)
                {
                    case 3:
                        k = buffer[tailstart];
                        k |= ((uint)buffer[tailstart + 1]) << 8;
                        k |= ((uint)buffer[tailstart + 2]) << 16;

                        k *= c1;
                        k = ROTL32(k, 15);
                        k *= c2;

                        h1 ^= k;
                        break;
                    case 2:
                        k = buffer[tailstart];
                        k |= ((uint)buffer[tailstart + 1]) << 8;
                        k *= c1;
                        k = ROTL32(k, 15);
                        k *= c2;

                        h1 ^= k;
                        break;
                    case 1:
                        k = buffer[tailstart];
                        k *= c1;
                        k = ROTL32(k, 15);
                        k *= c2;

                        h1 ^= k;
                        break;
                }

                // Mixing in the length keeps buffers that differ only by trailing zero bytes
                // apart, since a zero tail leaves h1 unchanged.
                h1 ^= (uint)buffer.Length;
                h1 = FMIX32(h1);

                return h1;
            }
        }
    }
}
