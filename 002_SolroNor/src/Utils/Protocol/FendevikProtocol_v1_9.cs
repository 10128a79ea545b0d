/*
 * Protocol 1.9 layer that moves the TRK_mechanical configuration to the
 * ControllerTRK_mechanical_v1_9 layout and adds a key command. Writing serialises the database
 * record and the price into command 100 and returns reply byte 3. Reading takes a 116-byte block
 * from offset 3 of the command 101 reply and copies it into the database record. SendKeySvoyClub
 * forwards one key code with command 126.
 */
using SolroNor.Data;
using static SolroNor.Utils.Protocol.FendevikProtocol;

namespace SolroNor.Utils.Protocol
{
    class FendevikProtocol_v1_9 : FendevikProtocol_v1_8
    {
        public override string NameProtocol => "Protocol [1.9]";
        public FendevikProtocol_v1_9(DataLinkProtocol protocol, DbController controller) : base(protocol, controller)
        {
        }

        public override int SetConfigTRK_mechanical(DbTRK_mechanical TRK_mech, int Price)
        {
            ControllerTRK_mechanical_v1_9 trk_mech = new ControllerTRK_mechanical_v1_9();
            trk_mech.SetFromDataBase(TRK_mech, Price);
            byte[] bytes = ControllerTRK_mechanical_v1_9.GetBytes(trk_mech);
            _outBuffer[0] = 100;
            System.Array.Copy(bytes, 0, _outBuffer, 1, bytes.Length);
            SendCommand(bytes.Length, 6, "SetConfigTRK_mechanical_100");
            return (int)_inBuffer[3];
        }

        public override void GetConfigTRK_mechanical(ref DbTRK_mechanical TRK_mech)
        {
            ControllerTRK_mechanical_v1_9 TRK_mech_contr = new ControllerTRK_mechanical_v1_9();
            _outBuffer[0] = 101;
            SendCommand(1, 116, "GetConfigTRK_mechanical_101");
            byte[] data = new byte[MAX_SIZE_PACKET];
            System.Array.Copy(_inBuffer, 3, data, 0, 116);
            TRK_mech_contr = ControllerTRK_mechanical_v1_9.FromBytes(data);
            TRK_mech_contr.SetToDataBase(TRK_mech);
        }

        public override KeySvoyClub SendKeySvoyClub(ref Key key)
        {
            _outBuffer[0] = 126;
            _outBuffer[1] = (byte)key;
            // The caller's key is set to Key.NotKey before the request goes out, so the caller
            // sees NotKey after the call whatever the reply holds.
            key = Key.NotKey;
            SendCommand(2, 8, "SendKeySvoyClub_126");
            // Message is reply byte 3, and Error is a little-endian 16-bit value from bytes 4-5;
            // for example 0x10 and 0x02 give 16 + 2 * 256 = 528.
            return new KeySvoyClub()
            {
                Message = _inBuffer[3],
                Error = _inBuffer[4] + _inBuffer[5] * 256
            };
        }
    }
}
