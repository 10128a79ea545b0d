/*
 * Checks a 12-digit identifier by its check digit: GetNumb parses the text into the static array
 * bin, GetSum computes a weighted mod-11 checksum of the first eleven digits, and IIN compares
 * that checksum with the twelfth digit.
 */
using System;

namespace SolroNor.Source.Utils
{
    public class CheckBIN
    {
        /// <summary>
        /// Shared by all calls and overwritten on each parse, so GetSum only reflects the text from
        /// the last successful GetNumb call.
        /// </summary>
        static int[] bin = new int[12];
        public static bool IIN(string text_bin)
        {
            if (!GetNumb(text_bin)) return false;

            int kod = GetSum();

            if(kod==bin[11])
                return true;

            return false;
        }

        private static int GetSum()
        {
            int code = (bin[0] + bin[1] * 2 + bin[2] * 3 + bin[3] * 4 + bin[4] * 5 + bin[5] * 6 + bin[6] * 7 + bin[7] * 8 + bin[8] * 9 + bin[9] * 10 + bin[10] * 11) % 11;
            // A remainder of 10 gets a second pass with shifted weights. If that is also 10, no
            // digit can match, so IIN returns false. Example: 000000000010 gives 1*11 = 11, 11 %
            // 11 = 0, matching the final 0.
            if (code == 10)
            {
                code = (bin[0] * 3 + bin[1] * 4 + bin[2] * 5 + bin[3] * 6 + bin[4] * 7 + bin[5] * 8 + bin[6] * 9 + bin[7] * 10 + bin[8] * 11 + bin[9] + bin[10] * 2) % 11;
            }
            return code;
        }

        private static bool GetNumb(string text)
        {
            char[] chars = text.ToCharArray();

            // The length is checked before parsing. Any non-digit character then makes
            // the check return false.
            if (chars.Length != 12) return false;

            for (int i = 0; i < 12; i++)
            {
                if (chars[i] < '0' || chars[i] > '9') return false;
                bin[i] = Convert.ToInt32(chars[i].ToString());
            }
            return true;
        }
    }
}
