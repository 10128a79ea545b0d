/*
 * Decodes the ASCII reply a status server sends for a version-1 controller. The character at index
 * 1 picks the reply kind. An 'E' reply carries an error digit at index 3. An 'N' reply carries
 * space-separated key=value pairs, from which the signal quality is returned and the license dates
 * and service code are put in out parameters.
 */
using SolroNor.Source;
using SolroNor.Source;
using System;
using System.Text;
using NLog;

namespace SolroNor.Source.Config.StatusConnect
{
    public class ParseAnswerStatusServer
    {
        public const string strCSQ = "CSQ =";

        public ParseAnswerStatusServer()
        {
        }

        /// <summary>
        /// Returns either a CSQ value of zero or more or a negative code from
        /// ErrorListStatusConnection. The out values stay at the default DateTime and 0 unless an
        /// 'N' reply supplies them. Bytes 1 and 3 are read whatever count is, so a zero-filled
        /// buffer from an empty read falls to the default branch and gives UnknownAnswer.
        /// </summary>
        public static int ParseAnswer(byte[] answer, int count, out DateTime tEnd, out DateTime tStart, out byte Status)
        {
            Status = 0;
            tEnd = new DateTime();
            tStart = new DateTime();
            switch (Encoding.ASCII.GetString(answer, 1, 1))
            {
                case "E":
                    string st = Encoding.ASCII.GetString(answer, 3, 1);
                    if (st == "1")
                        return ErrorListStatusConnection.ControllerNoRegistrationServer;
                    if(st == "2")
                        return ErrorListStatusConnection.ControllerNoConnectionServer;
                    return ErrorListStatusConnection.UnknownAnswer;
                case "N":
                    // Angle brackets are removed before splitting. Example: "<N CSQ=17
                    // ServiceCode=3>" splits into N, CSQ=17 and ServiceCode=3, so the method
                    // returns 17 with Status 3.
                    string[] Pars = Encoding.ASCII.GetString(answer, 0, count).Replace(">", "").Replace("<", "").Split(' ');
                    string _CSQ = "0";
                    bool fCSQ = false;
                    for (int i = 0; i < Pars.Length; i++)
                    {
                        string[] l = Pars[i].Split('=');
                        // A pair with no '=' or with a value that cannot be converted is skipped
                        // by the empty catch, and values parsed earlier stay in place.
                        try
                        {
                            if (l[0] == "CSQ")
                            {
                                _CSQ = l[1];
                                fCSQ = true;
                            }
                            // The dates arrive as tick counts.
                            if (l[0] == "EndDate")
                                tEnd = new DateTime(Convert.ToInt64(l[1]));
                            if (l[0] == "StartDate")
                                tStart = new DateTime(Convert.ToInt64(l[1]));
                            if (l[0] == "ServiceCode")
                                Status = Convert.ToByte(l[1]);
                        }
                        catch { }
                    }
                        // A reply without a CSQ key counts as a null answer, even if dates were
                        // parsed from it.
                        if (fCSQ)
                            return Convert.ToInt32(_CSQ);
                        else 
                            return ErrorListStatusConnection.SoftNullAnswer;
                default: 
                    return ErrorListStatusConnection.UnknownAnswer;            
            }
        }
    }
}
