/*
 * Computes a seeded 32-bit hash of a byte array. Hash mixes each full 4-byte little-endian block
 * into the running state, then folds in the 1 to 3 leftover bytes. It then XORs in the buffer
 * length and scrambles the result with FMIX32. The helpers keep no state, so calls are
 * independent.
 */
using System.Runtime.CompilerServices;



namespace SolroNor.Utils
{
    internal class MurmurHash
    {
        public class MurmurHash3
        {

            private static uint ROTL32(uint x, byte r)
            {
                // Rotates left by r bits; callers pass 15 or 13, so both shifts stay within 1 to
                // 31.
                return (x << r) | (x >> (32 - r));
            }

            private static uint GetBlock32(byte[] buffer, int off)
            {
                // Assembles four bytes little-endian: bytes 01 02 03 04 at off give 0x04030201,
                // and the caller keeps off+3 inside the buffer.
                uint c1 = (uint)(buffer[off + 0] | (buffer[off + 1] << 8));
                uint c3 = (uint)(c1 | (uint)(buffer[off + 2] << 16));
                uint c4 = (uint)(c3 | ((uint)buffer[off + 3] << 24));
                return c4;
            }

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
                // Only whole 4-byte blocks are mixed here; a 7-byte buffer gets one pass over
                // bytes 0 to 3.
                for (int k = 0; k < buffer.Length / 4; k++)
                {
                    uint k1 = GetBlock32(buffer, k * sizeof(uint));
                    // bmix32 ---

                    k1 *= 0xcc9e2d51;
                    k1 = ROTL32(k1, 15);
                    k1 *= 0x1b873593;

                    h1 ^= k1;
                    h1 = ROTL32(h1, 13);
                    h1 = h1 * 5 + 0xe6546b64;
                }

                // tail

                int bufferOffset = buffer.Length / 4 * 4;
                // For 7 bytes, bufferOffset is 4 and leftover is 3, so case 3 reads bytes 4, 5 and
                // 6; a leftover of 0 skips the switch.
                int leftover = buffer.Length % 4;

                uint k11 = 0;

                switch (leftover)
                {
                    case 3:
                        k11 = (uint)buffer[bufferOffset];
                        k11 |= (uint)(buffer[bufferOffset + 1] << 8);
                        k11 |= (uint)(buffer[bufferOffset + 2] << 16);
                        k11 *= 0xcc9e2d51;
                        k11 = ROTL32(k11, 15);
                        k11 *= 0x1b873593;
                        h1 ^= k11;
                        break;
                    case 2:
                        k11 = (uint)buffer[bufferOffset];
                        k11 |= (uint)(buffer[bufferOffset + 1] << 8);
                        k11 *= 0xcc9e2d51;
                        k11 = ROTL32(k11, 15);
                        k11 *= 0x1b873593;
                        h1 ^= k11;
                        break;
                    case 1:
                        k11 = (uint)buffer[bufferOffset];
                        k11 *= 0xcc9e2d51;
                        k11 = ROTL32(k11, 15);
                        k11 *= 0x1b873593;
                        h1 ^= k11;
                        break;
                }

                // finalization

                h1 ^= (uint)buffer.Length;
                // The length is mixed in before the final scramble, so an empty buffer yields
                // FMIX32(seed).
                h1 = FMIX32(h1);

                return h1;
            }
        }
    }
}
