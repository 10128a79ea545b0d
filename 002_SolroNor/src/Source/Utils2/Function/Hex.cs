using System;
using System.Linq;

namespace SolroNor.Source.Utils2.Function
{
    /// <summary>
    /// Шестнадцатеричная запись байтов: текст "0A 1B" (пробелы не обязательны) в байты и обратно.
    /// </summary>
    public class Hex
    {
        private readonly byte[] _bytes;

        public Hex(string text)
        {
            var digits = new string((text ?? "").Where(c => !char.IsWhiteSpace(c)).ToArray());
            if (digits.Length % 2 != 0)
                throw new FormatException("Odd number of hex digits");
            _bytes = digits.Length == 0 ? null : Enumerable.Range(0, digits.Length / 2)
                .Select(i => Convert.ToByte(digits.Substring(i * 2, 2), 16)).ToArray();
        }

        public Hex(byte[] bytes)
        {
            _bytes = bytes;
        }

        /// <summary>Байты записи; пустая запись даёт null.</summary>
        public byte[] ToBytes()
        {
            return _bytes;
        }

        public override string ToString()
        {
            return _bytes == null ? "" : string.Join(" ", _bytes.Select(b => b.ToString("X2")));
        }
    }
}
