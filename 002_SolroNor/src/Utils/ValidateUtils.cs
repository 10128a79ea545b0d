/*
 * Checks text from input fields: integers and decimals within inclusive bounds, dotted IPv4
 * addresses and hex-only strings. Each check returns false rather than throwing.
 */
using System.Globalization;
using System.Linq;
using System.Net;

namespace SolroNor.Utils
{
    /// <summary>
    /// Проверка текста полей ввода перед записью: число в диапазоне (границы включаются), IP адрес, hex строка.
    /// Дробное число принимается и с точкой, и с запятой: так, как его затем читает Convert.ToDouble(text.Replace(",", "."), FormMain.formatInfo).
    /// </summary>
    public static class ValidateUtils
    {
        public static bool IsNullOrWhiteSpace(string value)
        {
            return value == null || value.Trim().Length == 0;
        }

        public static bool ValidateInt(string text, int min, int max)
        {
            int value;
            // int.TryParse uses the current culture and allows surrounding spaces and a sign. For
            // example, ValidateInt("10", 1, 10) is true and ValidateInt("11", 1, 10) is false.
            return int.TryParse(text, out value) && value >= min && value <= max;
        }

        public static bool ValidateUint32(string text, uint min, uint max)
        {
            uint value;
            return uint.TryParse(text, out value) && value >= min && value <= max;
        }

        public static bool ValidateDouble(string text, double min, double max)
        {
            double value;
            return ValidateDouble(text, min, max, out value);
        }

        public static bool ValidateDouble(string text, double min, double max, out double value)
        {
            return TryParseDouble(text, out value) && value >= min && value <= max;
        }

        public static bool ValidateFloat(string text, float min, float max)
        {
            // The float bounds widen to double, so the value is checked at double precision.
            return ValidateDouble(text, min, max);
        }

        public static bool IsIpAdress(string text)
        {
            IPAddress address;
            // The four-part test rejects short forms such as "10.1", which IPAddress.TryParse
            // accepts, and it also rejects IPv6 text.
            return text != null && text.Split('.').Length == 4 && IPAddress.TryParse(text, out address);
        }

        public static bool OnlyHexInString(string text)
        {
            // An empty string passes, since All is true when there are no characters.
            return text != null && text.All(c => (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F'));
        }

        private static bool TryParseDouble(string text, out double value)
        {
            value = 0;
            if (text == null)
                return false;
            // The comma becomes a dot, so "2,5" is parsed exactly as "2.5".
            return double.TryParse(text.Replace(",", "."), NumberStyles.Float | NumberStyles.AllowThousands, FormMain.formatInfo, out value);
        }
    }
}
