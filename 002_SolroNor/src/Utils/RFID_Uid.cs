namespace SolroNor.Utils
{
    /// <summary>
    /// UID метки, как его отдает RFID считыватель (RfidProtocol.GetUID): длина, тип карты и 10 байт данных чипа.
    /// </summary>
    public class RFID_Uid
    {
        //Длина ID метки - 04 - 4 байта - обычные метки Mifare, 0 - метка не найдена
        public byte Bsize;
        //Тип карты  08 - Mifare
        public byte Sak;
        //Данные с чипа, всегда 10 байт
        public byte[] UidByte = new byte[10];
    }
}
