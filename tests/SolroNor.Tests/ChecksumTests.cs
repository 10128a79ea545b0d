/*
 * Pins two checksums to fixed expected values: a 16-bit CRC whose result on the digits 1 to 9 is
 * the CCITT-FALSE check value, and MurmurHash3 over ASCII text with a seed.
 */
using System.Text;
using SolroNor.Utils;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>The frame CRC of protocol v1 and the MurmurHash3 of controller passwords, against published values.</summary>
    public class ChecksumTests
    {
        [Fact]
        public void Crc16_IsCcittFalse_AndBothOverloadsAgree()
        {
            var data = Encoding.ASCII.GetBytes("x123456789");
            // The leading x makes the offset overload skip one byte, so it must hash just the nine
            // digits; an empty range must leave the start value 0xFFFF unchanged.
            Assert.Equal(0x29B1, CrcHelper.CRC16(data, 1, 9));
            Assert.Equal(CrcHelper.CRC16(data, 1, 9), CrcHelper.CRC16(Encoding.ASCII.GetBytes("123456789"), 9));
            Assert.Equal(0xFFFF, CrcHelper.CRC16(data, 0, 0));
        }

        [Theory]
        [InlineData("hello", 0u, 0x248BFA47u)]
        [InlineData("The quick brown fox jumps over the lazy dog", 0u, 0x2E4FF723u)]
        [InlineData("1234567", 2538058380u, 0x9B9EE9FDu)]
        public void MurmurHash3_GivesReferenceValues(string text, uint seed, uint expected)
        {
            Assert.Equal(expected, MurmurHash.MurmurHash3.Hash(Encoding.ASCII.GetBytes(text), seed));
        }
    }
}
