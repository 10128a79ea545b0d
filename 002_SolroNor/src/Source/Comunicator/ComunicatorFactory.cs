/*
 * Chooses the Comunicator class for a controller from its firmware version value and builds it
 * with the stored controller, protocol and resource manager. SetProtocol changes the protocol only
 * for communicators created afterwards, because each one keeps the reference it was given.
 */
using SolroNor.Data;
using SolroNor.Utils.Protocol;
using System.Resources;

namespace SolroNor.Source.Comunicator
{
    public class ComunicatorFactory
    {
        private DbController _controller;
        private FendevikProtocol _protocol;
        private ResourceManager _loc;

        public ComunicatorFactory(DbController controller, FendevikProtocol protocol, ResourceManager loc)
        {
            _controller = controller;
            _protocol = protocol;
            _loc = loc;
        }
        public void SetProtocol(FendevikProtocol protocol)
        {
            _protocol = protocol;
        }
        public Comunicator GetComunicator()
        {
            return new Comunicator(_controller, _protocol, _loc);
        }

        /// <summary>
        /// A null version gives the base Comunicator. Otherwise the checks compare VersionToUint32
        /// against descending thresholds, and the first one met wins.
        /// </summary>
        public Comunicator GetComunicator(ControllerSoftwareVersion version)
        {
            if (version == null)
            {
                return GetComunicator();
            }
            // Masking keeps only the upper 16 bits, so any value from 0x010B0000 to 0x010BFFFF
            // selects v1_11. This check runs before the >= 0x010A0000 branch, which would
            // otherwise also match. For example, 0x010B0500 becomes 0x010B0000 after masking.
            if ((version.VersionToUint32() & 0xFFFF0000) == 0x010B0000) //1.11
            {
                return new Comunicator_v1_11(_controller, _protocol, _loc);
            }
            else if (version.VersionToUint32() >= 0x01142600)
            {
                return new Comunicator_v1_14(_controller, _protocol, _loc);
            }
            else if (version.VersionToUint32() >= 0x01140400)
            {
                return new Comunicator_v1_13(_controller, _protocol, _loc);
            }
            else if (version.VersionToUint32() >= 0x01140000)
            {
                return new Comunicator_v1_12(_controller, _protocol, _loc);
            }
            else if (version.VersionToUint32() >= 0x010A0000)
            {
                return new Comunicator_v1_10(_controller, _protocol, _loc);
            }
            else if (version.VersionToUint32() >= 0x01060900)
            {
                return new Comunicator_v1_06_9(_controller, _protocol, _loc);
            }
            else if (version.VersionToUint32() >= 0x01060500)
            {
                return new Comunicator_v1_06_5(_controller, _protocol, _loc);
            }
            // Every earlier branch returns, so this plain if continues the same descending chain.
            if (version.VersionToUint32() >= 0x01060300)
            {
                return new Comunicator_v1_06_3(_controller, _protocol, _loc);
            }
            else if (version.VersionToUint32() >= 0x01052500)
            {
                return new Comunicator_v1_05_37(_controller, _protocol, _loc);
            }
            else if (version.VersionToUint32() >= 0x01052000)
            {
                return new Comunicator_v1_05_32(_controller, _protocol, _loc);
            }
            else if (version.VersionToUint32() >= 0x01051900)
            {
                return new Comunicator_v1_05_25(_controller, _protocol, _loc);
            }
            else if (version.VersionToUint32() >= 0x01051100)
            {
                return new Comunicator_v1_05_17(_controller, _protocol, _loc);
            }
            else if (version.VersionToUint32() >= 0x01050C00)
            {
                return new Comunicator_v1_05_12(_controller, _protocol, _loc);
            }
            else if (version.VersionToUint32() >= 0x01050800)
            {
                return new Comunicator_v1_05_8(_controller, _protocol, _loc);
            }
            else if (version.VersionToUint32() >= 0x01050000)
            {
                return new Comunicator_v1_05_0(_controller, _protocol, _loc);
            }
            else if (version.VersionToUint32() >= 0x01040200)
            {
                return new Comunicator_v1_04_2(_controller, _protocol, _loc);
            }
            else
            {
                return new Comunicator(_controller, _protocol, _loc);
            }
        }
    }
}
