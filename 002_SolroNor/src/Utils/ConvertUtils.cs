/*
 * Static helpers that convert strings to raw UTF-16 bytes and back, trim DateTime values and
 * format a packed version number.
 */
using System;

namespace SolroNor.Utils
{
  public class ConvertUtils
  {
    /// <summary>
    /// Copies two bytes per char in the platform's byte order, with no encoding step.
    /// </summary>
    public static byte[] GetBytesFromString(string str)
    {
      byte[] dest = new byte[str.Length * 2];
      Buffer.BlockCopy((Array) str.ToCharArray(), 0, (Array) dest, 0, dest.Length);
      return dest;
    }

    /// <summary>
    /// bytes must have an even length; an odd length asks BlockCopy for one byte more than the char
    /// array holds.
    /// </summary>
    public static string GetStringFromBytes(byte[] bytes)
    {
      char[] chArray = new char[bytes.Length / 2];
      Buffer.BlockCopy((Array) bytes, 0, (Array) chArray, 0, bytes.Length);
      return new string(chArray);
    }

    public static long GetDateTimeUnspecified(DateTime dateTime)
    {
      return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, DateTimeKind.Unspecified).Ticks;
    }

    /// <summary>
    /// Each byte is one part, high byte first; for example, 0x01050100 gives 1.5.1.0.
    /// </summary>
    public static string GetVersionString(long version) {
        return string.Format(
            "{0}.{1}.{2}.{3}",
            new object[] {
                (version >> 24) & 0xff,
                (version >> 16) & 0xff,
                (version >> 8) & 0xff,
                version & 0xff});
    }

    public static string GetTypeController(long version)
    {
        string typeController = string.Empty;
        // Only the low byte counts; any other value gives an empty string.
        switch (version & 0xFF) {
            case 0: typeController = "BS-01"; break;
            case 1: typeController = "BS-01"; break;
            case 2: typeController = "BS-02"; break;
          }
        return typeController;
    }
  }
}
