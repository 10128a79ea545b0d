/*
 * Builds random passwords from four character groups: lowercase, uppercase, digits and symbols.
 * Both random sources are cryptographic generators from .NET. For each output position, a random
 * byte picks the character within a group, and a separate random draw from the shared generator
 * picks which group to use.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SolroNor.Source.Config.Password
{
    public static class PasswordGenerator
    {
        /// <summary>
        /// A single generator is shared by all callers. The lock in NextIndex serializes access to
        /// it across threads.
        /// </summary>
        static readonly RandomNumberGenerator _rand = RandomNumberGenerator.Create();

        static int NextIndex(int maxValue)
        {
            var bytes = new byte[4];
            lock (_rand)
            {
                _rand.GetBytes(bytes);
            }
            // Takes an unsigned 32-bit random value modulo maxValue. For example, maxValue 4 gives
            // 0 to 3. A maxValue of 0 would throw DivideByZeroException.
            return (int)(BitConverter.ToUInt32(bytes, 0) % (uint)maxValue);
        }

        public static string Generate(int length = 24)
        {
            // One random byte per output character, so the output length equals length, and a
            // length of 0 gives an empty string.
            var buffer = new byte[length];
            new RNGCryptoServiceProvider().GetBytes(buffer);
            var result = new StringBuilder();

            foreach (var b in buffer)
            {
                // The group is chosen independently for each character, so no group is guaranteed
                // to appear in the result.
                switch (NextIndex(4))
                {
                    case 0:
                        // The byte modulo 26 picks the letter. For example, b = 200 gives 200 % 26
                        // = 18, which is 's'.
                        result.Append("abcdefghijklmnopqrstuvwxyz"[b % "abcdefghijklmnopqrstuvwxyz".Count()]);
                        break;
                    case 1:
                        result.Append("ABCDEFGHIJKLMNOPQRSTUVWXYZ"[b % "ABCDEFGHIJKLMNOPQRSTUVWXYZ".Count()]);
                        break;
                    case 2:
                        result.Append("1234567890"[b % "1234567890".Count()]);
                        break;
                    case 3:
                        result.Append("!@#$%^&*_-=+"[b % "!@#$%^&*_-=+".Count()]);
                        break;
                }
            }
            return result.ToString();
        }
    }
}
