/*
 * Checks identifier strings by format and check digit. IsINN tests 10- or 12-digit numbers against
 * weighted mod-11 checksums. check_KPP matches a fixed nine-character pattern. check_OGRN compares
 * the last digit with the preceding digits modulo 11 or 13.
 */
using System;

namespace SolroNor.Source.Utils
{
  public class CheckINN
  {
    /// <summary>
    /// Weights for the 10-digit form; the check digit is the tenth character.
    /// </summary>
    private static readonly int[] arrMul10 = new int[9]
    {
      2,
      4,
      10,
      3,
      5,
      9,
      4,
      6,
      8
    };
    /// <summary>
    /// Weights for the second pass of the 12-digit form: ten digits checked against the eleventh.
    /// </summary>
    private static readonly int[] arrMul121 = new int[10]
    {
      7,
      2,
      4,
      10,
      3,
      5,
      9,
      4,
      6,
      8
    };
    /// <summary>
    /// Weights for the first pass of the 12-digit form: eleven digits checked against the twelfth.
    /// </summary>
    private static readonly int[] arrMul122 = new int[11]
    {
      3,
      7,
      2,
      4,
      10,
      3,
      5,
      9,
      4,
      6,
      8
    };

    public static bool IsINN(string value)
    {
      // An 11-character value passes only with a leading 'F', which is dropped before the length
      // check.
      if (value.Length == 11)
      {
        if (value[0] != 'F')
          return false;
        value = value.Remove(0, 1);
      }
      if (value.Length != 10 && value.Length != 12)
        return false;
      try
      {
        int length = value.Length;
        int[] multipliers = length == 10 ? CheckINN.arrMul10 : CheckINN.arrMul122;
        while (true)
        {
          long sum = 0;
          for (int index = 0; index < multipliers.Length; ++index)
            sum += (long) byte.Parse(value[index].ToString()) * (long) multipliers[index];
          // A remainder of 10 becomes 0; e.g. sum 32 gives 32 % 11 = 10, so the check digit must
          // be 0.
          long checkDigit = sum % 11L % 10L;
          if (checkDigit != (long) byte.Parse(value[multipliers.Length].ToString()))
            return false;
          if (length == 12)
          {
            multipliers = CheckINN.arrMul121;
            // Clearing length makes the second pass the last one.
            length = 0;
          }
          else
            break;
        }
        return true;
      }
      catch
      {
        // byte.Parse throws on non-digit characters, so they end here as false.
        return false;
      }
    }

    public static bool check_KPP(string KPPstring)
    {
      return new System.Text.RegularExpressions.Regex("\\A\\d{4}[\\dA-Z][\\dA-Z]\\d{3}\\z").IsMatch(KPPstring);
    }

    public static bool check_OGRN(string OGRNstring)
    {
      long result;
      try
      {
        result = long.Parse(OGRNstring);
      }
      catch
      {
        return false;
      }
      if (OGRNstring.Length != 13 && OGRNstring.Length != 15)
        return false;
      if (OGRNstring.Length == 13)
      {
        // Dividing by 10 makes the check digit a fraction that Floor drops, leaving the first
        // twelve digits modulo 11.
        int remainder = (int) Math.Floor((double) result / 10.0 % 11.0);
        int checkDigit = -1;
        if (remainder == 10)
          checkDigit = 0;
        else
          checkDigit = remainder;
        return int.Parse(OGRNstring.Substring(12, 1)) == checkDigit;
      }
      // The first fourteen digits modulo 13, reduced to one digit.
      return int.Parse(OGRNstring.Substring(14, 1)) == (int) Math.Floor((double) result / 10.0 % 13.0) % 10;
    }
  }
}
