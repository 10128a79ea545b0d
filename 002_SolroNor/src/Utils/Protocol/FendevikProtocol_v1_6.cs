/*
 * Protocol 1.6 layer that changes how the modem GPRS settings travel; everything else comes from
 * the 1.5 layer. Reading sends command 108 and cuts the 67-byte reply into fixed-width ASCII
 * fields. Writing packs the same four fields into command 110 at offsets three bytes lower than
 * where they are read. Both methods exchange data only through the shared _outBuffer and _inBuffer
 * around SendCommand.
 */
using SolroNor.Data;
using System;
using System.Text;

namespace SolroNor.Utils.Protocol
{
    class FendevikProtocol_v1_6 : FendevikProtocol_v1_5
    {
        public override string NameProtocol => "Protocol [1.6]";
        public FendevikProtocol_v1_6(DataLinkProtocol protocol, DbController controller) : base(protocol, controller)
        {
        }

        public override void ReadModemGprsConfig(out ControllerModemGprsConfig modemConfig)
        {
            modemConfig = new ControllerModemGprsConfig();
            _outBuffer[0] = 108;
            SendCommand(1, 67, "ReadModemGprsConfig_108");
            // One 60-byte scratch array is reused for every field, and CountCopyFromArray gets
            // that field's width (24, 16, 16 or 5) to size each decoded string.
            byte[] nStr = new byte[60];
            Array.Copy(_inBuffer, 4, nStr, 0, 24);
            modemConfig.APN = Encoding.ASCII.GetString(nStr, 0, CountCopyFromArray(24, nStr));

            Array.Copy(_inBuffer, 28, nStr, 0, 16);
            modemConfig.User = Encoding.ASCII.GetString(nStr, 0, CountCopyFromArray(16, nStr));

            Array.Copy(_inBuffer, 44, nStr, 0, 16);
            modemConfig.Password = Encoding.ASCII.GetString(nStr, 0, CountCopyFromArray(16, nStr));

            Array.Copy(_inBuffer, 60, nStr, 0, 5);
            modemConfig.SMS = Encoding.ASCII.GetString(nStr, 0, CountCopyFromArray(5, nStr));
        }

        public override void WriteModemGprsConfig(ControllerModemGprsConfig modemConfig)
        {
            // Clearing first leaves the unused bytes of each fixed field at zero, so shorter
            // strings go out zero-padded.
            Array.Clear(_outBuffer, 0, _outBuffer.Length);
            _outBuffer[0] = 110;
            byte[] nStr = Encoding.ASCII.GetBytes(modemConfig.APN);
            Array.Copy(nStr, 0, _outBuffer, 1, nStr.Length);
            nStr = Encoding.ASCII.GetBytes(modemConfig.User);
            Array.Copy(nStr, 0, _outBuffer, 25, nStr.Length);
            nStr = Encoding.ASCII.GetBytes(modemConfig.Password);
            Array.Copy(nStr, 0, _outBuffer, 41, nStr.Length);
            // The SMS value is sent only when it has exactly four characters; otherwise bytes
            // 57-60 stay zero from the clear.
            if (modemConfig.SMS != "" && modemConfig.SMS.Length == 4)
            {
                nStr = Encoding.ASCII.GetBytes(modemConfig.SMS);
                Array.Copy(nStr, 0, _outBuffer, 57, 4);
            }
            SendCommand(62, 6, "WriteModemGprsConfig_110");
        }
    }
}
