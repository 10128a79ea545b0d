/*
 * Protocol 1.7 layer that adds the critical-level exchange. The write path converts a DbController
 * into a ControllerCriticalLevel, serialises it into command 124 and returns reply byte 3. The
 * read path sends command 125, rebuilds the struct from the reply and copies it back into the
 * DbController.
 */
using SolroNor.Data;
using Fendevik.Reports.FendevikDB;
using System.Runtime.InteropServices;

namespace SolroNor.Utils.Protocol
{
    internal class FendevikProtocol_v1_7 : FendevikProtocol_v1_6
    {
        public override string NameProtocol => "Protocol [1.7]";
        public FendevikProtocol_v1_7(DataLinkProtocol protocol, DbController controller) : base(protocol, controller)
        {
        }

        public override int WriteСriticalLevel(DbController level)
        {
            ControllerCriticalLevel crLevel = new ControllerCriticalLevel();
            crLevel.SetFromDataBase(level);
            byte[] bytes = ControllerCriticalLevel.GetBytes(crLevel);
            _outBuffer[0] = 124;
            System.Array.Copy(bytes, 0, _outBuffer, 3, bytes.Length);
            SendCommand(bytes.Length + 3, 6, "WriteCriticalLevel_124");
            return (int)_inBuffer[3];
        }

        public override void ReadСriticalLevel(ref DbController level)
        {
            ControllerCriticalLevel crLevel = new ControllerCriticalLevel();
            _outBuffer[0] = 125;
            // The expected reply is 8 bytes plus the marshalled struct size, and the struct itself
            // starts at reply offset 6.
            SendCommand(1, 8 + Marshal.SizeOf(crLevel), "ReadCriticalLevel_125");
            byte[] data = new byte[MAX_SIZE_PACKET];
            System.Array.Copy(_inBuffer, 6, data, 0, Marshal.SizeOf(crLevel));
            crLevel = ControllerCriticalLevel.FromBytes(data);
            crLevel.SetToDataBase(level);
        }
    }
}
