/*
 * Picks the protocol implementation for a controller by matching the protocol version text from
 * its software version against fixed strings, from "1.1" through "1.16" plus "2.0". Each matched
 * branch passes the same data link protocol and controller into the chosen constructor and returns
 * it as the common FendevikProtocol base type. A null version or any unmatched string gives the
 * default implementation, as does GetProtocol, which ignores versions entirely.
 */
using SolroNor.Data;
using NLog;

namespace SolroNor.Utils.Protocol
{
    public class FendevikProtocolFactory
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Private constructor so the class is reached only through its static methods.
        /// </summary>
        private FendevikProtocolFactory()
        {
        }

        /// <summary>
        /// Matching is an exact, case-sensitive string comparison, so "1.10" and "1.1" stay
        /// distinct and " 1.1" or "1.1.0" match nothing; ProtocolToString is called again for each
        /// branch tested, e.g. sixteen times before "1.16" is found.
        /// </summary>
        public static FendevikProtocol GetProtocolExtended(ControllerSoftwareVersion version, DataLinkProtocol protocol, DbController controller)
        {
            // With no version known, fall back to the default protocol before ProtocolToString
            // would be called on null.
            if (version == null)
            {
                return new FendevikProtocol_default(protocol, controller);
            }
            if (version.ProtocolToString() == "1.1")
            {
                return new FendevikProtocol_v1_1(protocol, controller);
            }
            else if (version.ProtocolToString() == "1.2")
            {
                return new FendevikProtocol_v1_2(protocol, controller);
            }
            else if (version.ProtocolToString() == "1.3")
            {
                return new FendevikProtocol_v1_3(protocol, controller);
            }
            else if (version.ProtocolToString() == "1.4")
            {
                return new FendevikProtocol_v1_4(protocol, controller);
            }
            else if (version.ProtocolToString() == "1.5")
            {
                return new FendevikProtocol_v1_5(protocol, controller);
            }
            else if (version.ProtocolToString() == "1.6")
            {
                return new FendevikProtocol_v1_6(protocol, controller);
            }
            else if (version.ProtocolToString() == "1.7")
            {
                return new FendevikProtocol_v1_7(protocol, controller);
            }
            else if (version.ProtocolToString() == "1.8")
            {
                return new FendevikProtocol_v1_8(protocol, controller);
            }
            else if (version.ProtocolToString() == "1.9")
            {
                return new FendevikProtocol_v1_9(protocol, controller);
            }
            else if (version.ProtocolToString() == "1.10")
            {
                return new FendevikProtocol_v1_10(protocol, controller);
            }
            else if (version.ProtocolToString() == "1.11")
            {
                return new FendevikProtocol_v1_11(protocol, controller);
            }
            else if (version.ProtocolToString() == "1.12")
            {
                return new FendevikProtocol_v1_12(protocol, controller);
            }
            else if (version.ProtocolToString() == "1.13")
            {
                return new FendevikProtocol_v1_13(protocol, controller);
            }
            else if (version.ProtocolToString() == "1.14")
            {
                return new FendevikProtocol_v1_14(protocol, controller);
            }
            else if (version.ProtocolToString() == "1.15")
            {
                return new FendevikProtocol_v1_15(protocol, controller);
            }
            else if (version.ProtocolToString() == "1.16")
            {
                return new FendevikProtocol_v1_16(protocol, controller);
            }
            else if (version.ProtocolToString() == "2.0")
            {
                // Only "2.0" is recognised in the 2.x line; "2.1", for example, falls through to
                // the default below.
                return new FendevikProtocol_v2(protocol, controller);
            }
            else
            {
                // Unrecognised versions still get a protocol object rather than an exception.
                return new FendevikProtocol_default(protocol, controller);
            }
        }


        /// <summary>
        /// Entry point for callers with no software version, always building the default
        /// implementation.
        /// </summary>
        public static FendevikProtocol GetProtocol(DataLinkProtocol protocol, DbController controller)
        {
            return new FendevikProtocol_default(protocol, controller);
        }
    }
}
