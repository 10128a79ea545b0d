/*
 * Validates an external code: returns an error message, or an empty string when the code is
 * acceptable. Uniqueness is decided by the caller's count function.
 */
using System;

using SolroNor.Data;

namespace SolroNor.Source.Utils
{
    public class CheckExternCode
    {
        public static string ValidateExternCode(string externCodeStr, Func<long, int> uniqCountFunc)
        {
            long externCode;
            // Text that does not parse as a long, including values out of range, is rejected.
            if (!long.TryParse(externCodeStr, out externCode))
            {
                return "Внешний код должен быть числом не более 18 символов";
            };
            // Zero skips the uniqueness check. A nonzero code is rejected when the count is above
            // 0.
            if (externCode != 0)
            {
                using (FendevikDB db = new FendevikDB())
                {
                    if (uniqCountFunc(externCode) > 0)
                    {
                        return "Внешний код должен быть уникальным или 0";
                    }
                }
            };
            return "";
        }
    }
}
