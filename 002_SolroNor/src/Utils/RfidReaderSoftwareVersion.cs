namespace SolroNor.Utils
{
    /// <summary>
    /// Версия прошивки RFID считывателя (ответ на CMD_GET_VERSION, байты 4-7).
    /// </summary>
    public class RfidReaderSoftwareVersion
    {
        public byte Major;
        public byte Minor;
        public byte Bugfix;
        public byte Reserv;
    }
}
