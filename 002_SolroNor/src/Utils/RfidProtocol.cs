using HidLibrary;
using System;
using System.Threading;

namespace SolroNor.Utils
{
    /// <summary>
    /// Speaks the request/response protocol of one RFID reader through HID feature reports. Each
    /// command fills _outBuffer, sends it, and reads the reply into _inBuffer. Calls must not
    /// overlap, because both buffers and the packet index are shared.
    /// </summary>
    internal class RfidProtocol
    {
        //Первый байт - отчет ReportID, почему не равен 0, преобразователь STM
        private const int REPORT_ID1 = 0x01;
        /// <summary>
        /// Report layout: byte 0 is the report ID, byte 1 the packet index, byte 2 the command,
        /// byte 3 ACK/NACK, and data starts at byte 4. The methods below use these offsets as
        /// literal numbers, so keep both in step.
        /// </summary>
        private const int IndexCommand = 2;
        private const int IndexAskNack = 3;
        private const int IndexFirstData = 4;
        public const int SizeData = 32;

        //Сами  команды, посылаемые и получаеммые устройствами
        //Номер команды - всегда второй байт, остальные в описании
        // Параметры команд - начиная с 3-го байта

        protected const int CMD_GET_VERSION              = 0; //Запросить версию текущей прошивки (3 байта)
        protected const int CMD_GET_UID                  = 1; //Запросить UID метки (10 байт)
        protected const int CMD_CLEAR_UID                = 2; //Установить нулевой UID в новое устройство, либо снять дублирования
                                                              //(при выставлении меток в АЗС старыми ID, в РФИД могут появиться 2 одинаковых кода в базе)
                                                              //После установки - вернуть новый UID - CMD_GET_UID
        protected const int CMD_READ_MODE                = 3; //Прочитать текущий режим работы - обычный или программирования прошивки (1 байт 0 - обычный, 1 - bootload)
        protected const int CMD_SET_MODE                 = 4; //Установить режим  - требуется говорить устройству из основного режима перейти
                                                              //в режим исполнения bootloader и обратно, т.к. находятся в разных секторах ячеек памяти

        protected const int CMD_REBOOT                   = 100;//Просто перезагрузить устройство по софту
        protected const int CMD_ERASE_FIRMWARE           = 101;//Сформировать ответ, что будем программировать в режиме bootloader
        protected const int CMD_VERIFY_ERASE_FIRMWARE    = 102;
        protected const int CMD_READ_FIRMWARE            = 103;
        protected const int CMD_WRITE_FIRMWARE           = 104;
        #region Пустые строки в классе

        /// <summary>
        /// Only NACK in byte 3 raises an error. Any other value in that byte is accepted as
        /// success.
        /// </summary>
        private const int ACK = 0x79;
        private const int NACK = 0x1F;
        #endregion

        public enum WorkMode
        {
            MODE_NORMAL,     //Обычный режим - задача - читать метки  
            MODE_BOOTLOADER  //Режим загрузки прошивки - требуется перезагрузить
        }


        //Общий буфер драйвера для чтения и записи
        //Буфер для записи команд - имеет 1-й байт нулевой, можно и не отправлять его - 
        //если отправить тоже не ошибка - первый нулевой байт после передачи в устройство
        // будет проигнорирован
        private byte[] _inBuffer;
        //Буфер, для исходящих команд
        private byte[] _outBuffer;
        //Устройство через которое ведется работа
        HidDevice _device;

        /// <summary>
        /// Both buffers take the device's feature report length. Every layout below must fit in it:
        /// a firmware write of 32 bytes reaches byte 42.
        /// </summary>
        public RfidProtocol(HidDevice device)
        {
            _device = device;
            //Поскольку мы чтодля каждого нового устройства будем работать с новым классом протокола
            //поэтому сразу определим внутри буфера
            _inBuffer = new byte[_device.Capabilities.FeatureReportByteLength];
            _outBuffer = new byte[_device.Capabilities.FeatureReportByteLength];
            _indexPacket = 0;
        }

        protected void GenerateException(string message)
        {
            throw new RfidProtocolException(message);
        }

        /// <summary>
        /// Отправить на устройство команду - в пакете всегда - только команда и ее параметры.
        /// _indexPacket - номер пакета OUT пакета - он указывается в ответном пакете от РФИД
        /// для IN пакета.
        /// Например, Если с сервера устройству отправлена команда 0x01 (запрос метки)
        /// РФИД формирует данные в ответном пакете, такой же как и запрос OUT пакета
        /// индекс которого и помещается в его первый указанный байт в его ответе (в IN пакете)
        /// И если сервер анализирует этот интересующий его IN пакет сравнивая номер в данном
        /// пакете с посланным в данный момент OUT пакетов - значит ответ отразит данные только на этот
        /// пакет - гарантируя синхронизацию информации.
        /// </summary>
        protected byte _indexPacket;
        /// <summary>
        /// Precondition: the caller has already put _indexPacket in byte 1 and the command in byte
        /// 2. The index is captured here and then advanced, so the request carries the value being
        /// compared. It is a byte, so 255 wraps to 0.
        /// </summary>
        protected void SendCommand(string cmdName, int timeToSleep = 0)
        {
            //С сервера идет OUT пакет - номер пакета в первом байте данных OUT пакета данных
            byte regIndexPacket = _indexPacket++;
            //Сюда из приемного пакета данных обязательно придет ответ
            System.Array.Clear(_inBuffer, 0, _inBuffer.Length);
            //Послали запрос
            if (!_device.WriteFeatureData(_outBuffer))
            {
                GenerateException("Команда " + cmdName + " - ошибка передачи команды.");
            }
            int attempsToRead = 0;
            int attempsToCorrectIndexData = 0;

            // The delay before the first read lets slow commands finish. Erase passes 2500 ms.
            Thread.Sleep(timeToSleep);

            // A reply is matched by its command byte and packet index. Each check allows at most
            // 6 reads, 10 ms apart, and then the method throws.
            while (true)
            {

                //По идее - если протокол выдержан - и запросы приходят последовательный и не шлются 
                //новые до закрытия старого - мухи отдельно - котлеты отдельно
                if (!_device.ReadFeatureData(out _inBuffer, 1))
                {
                    GenerateException("Команда " + cmdName + " - ошибка чтения ответа.");
                }
                if (_inBuffer[2] == _outBuffer[2])
                {
                    if (_inBuffer[1] == regIndexPacket)
                        break;
                    if (++attempsToCorrectIndexData > 5)
                        GenerateException("Входящий пакет. Получен ответ не на текущий запрос.");
                    Thread.Sleep(10);
                    continue;
                }
                if (++attempsToRead > 5)
                {
                    GenerateException("Команда " + cmdName + " - ответ не на текущую команду.");
                }
                else
                    Thread.Sleep(10);
            }

            // NACK is checked only after the command byte matches, so a NACK meant for another
            // command is never taken for this one.
            if (_inBuffer[3] == NACK)
            {
                GenerateException("Команда " + cmdName + " - NACK.");
            }
            //Если данные в пакете не того индекса, который был отправлен
            if (_inBuffer[1] != regIndexPacket)
            {
                if (++attempsToCorrectIndexData > 5)
                {
                    GenerateException("Входящий пакет. Получен ответ не на текущий запрос.");
                }
                else
                    Thread.Sleep(10);
            }
        }

        //Pulic Interface - основной (и единственный для этого класса) публичный интерфейс протокола
        //Получить версию программы устройства
        public RfidReaderSoftwareVersion GetVersionSoftware()
        {
            // Same pattern in every command: the index is written before SendCommand advances it,
            // so byte 1 of the request equals the index expected in the reply.
            _outBuffer[0] = REPORT_ID1;
            _outBuffer[1] = _indexPacket;
            _outBuffer[2] = CMD_GET_VERSION;

            SendCommand("GetVersionSoftware");

            // Version bytes are read from reply bytes 4 to 7.
            return new RfidReaderSoftwareVersion 
            { 
                Major = _inBuffer[4], 
                Minor = _inBuffer[5], 
                Bugfix = _inBuffer[6], 
                Reserv = _inBuffer[7] 
            };
        }
        //Чтение метки
        public RFID_Uid GetUID()
        {
            _outBuffer[0] = REPORT_ID1;
            _outBuffer[1] = _indexPacket;
            _outBuffer[2] = CMD_GET_UID;

            SendCommand("GetUID");

            // Reply layout: byte 4 is the UID length, byte 5 the SAK, and bytes 6 to 15 the UID
            // buffer, always 10 bytes. The reply must therefore be at least 16 bytes long.
            var uid = new RFID_Uid();
            //Начальный байт определяет длину ID метки - 04 - 4 байта - обычные метки Mifare
            uid.Bsize = _inBuffer[4];
            //Определяет тип карты  08 - Mifare (другое не будем).
            uid.Sak = _inBuffer[5];
            //Далее следует данные с чипа
            Array.Copy(_inBuffer, 6, uid.UidByte, 0, 10);
            return uid;
        }
        //Для обнуления записей UID - чтобы не было сбойных дублирований, которые полуаются при перевыставлении старыx карт 
        public void ClearUID()
        {
            _outBuffer[0] = REPORT_ID1;
            _outBuffer[1] = _indexPacket;
            _outBuffer[2] = CMD_CLEAR_UID;

            SendCommand("ClearUID");
        }
        //Узнать текущий режим загрузки в котором сейчас работает устройство - нормальный режим речтения или режим bootloader
        public WorkMode ReadMode()
        {
            _outBuffer[0] = REPORT_ID1;
            _outBuffer[1] = _indexPacket;
            _outBuffer[2] = CMD_READ_MODE;
            SendCommand("ReadMode");
            //Ненулевой байт ответа  - режим bootloader
            if (_inBuffer[4] != 0)
                return WorkMode.MODE_BOOTLOADER;//устройство - режим bootloader
            return WorkMode.MODE_NORMAL;//устройство - обычный режим работы
        }

        //Подготовиться  к принятию firmware - подготовить bootloader память к прошивке устройства
        public bool EraseFirmware()
        {
            _outBuffer[0] = REPORT_ID1;
            _outBuffer[1] = _indexPacket;
            _outBuffer[2] = CMD_ERASE_FIRMWARE;

            SendCommand("EraseFirmware", 2500);
            // The erase status is in byte 4. Zero means success.
            return (_inBuffer[4] == 0);
        }
        //Проверить окончание подготовки памяти для firmware
        public bool VerifyEraseFirmware()
        {
            _outBuffer[0] = REPORT_ID1;
            _outBuffer[1] = _indexPacket;
            _outBuffer[2] = CMD_VERIFY_ERASE_FIRMWARE;

            SendCommand("VerifyEraseFirmware");
            return (_inBuffer[4] == 0);

        }
        //Записать порцию firmware в bootload память по указанному смещению
        //Размер буфера не более 32 байта
        public bool WriteFirmware(int offset, int count, byte[] buffer)
        {
            _outBuffer[0] = REPORT_ID1;
            _outBuffer[1] = _indexPacket;
            _outBuffer[2] = CMD_WRITE_FIRMWARE;
            // The offset goes big-endian in bytes 3 to 6 and the count in bytes 7 to 10, with data
            // from byte 11. For example, offset 64 gives 00 00 00 40. The count must not exceed
            // buffer.Length or the space left in the report.
            Pack.UInt32_To_BE((uint)offset, _outBuffer, 3);
            Pack.UInt32_To_BE((uint)count, _outBuffer, 7);
            for (int i = 0; i < count; ++i)
            {
                _outBuffer[11 + i] = buffer[i];
            }
            SendCommand("WriteFirmware");
            return (_inBuffer[4] == 0);
        }
        //Прочитать порцию firmware по указанному смещению - для контроля записанного результата
        public bool ReadFirmware(int offset, int count, byte[] buffer)
        {
            _outBuffer[0] = REPORT_ID1;
            _outBuffer[1] = _indexPacket;
            _outBuffer[2] = CMD_READ_FIRMWARE;
            Pack.UInt32_To_BE((uint)offset, _outBuffer, 3);
            Pack.UInt32_To_BE((uint)count, _outBuffer, 7);
            SendCommand("ReadFirmware");

            // In the reply, byte 4 is the status and the data starts at byte 5, one byte later
            // than in the request layout. The buffer must hold count bytes.
            for (int i = 0; i < count; ++i)
            {
                buffer[i] = _inBuffer[5 + i];
            }
            return (_inBuffer[4] == 0);
        }

        //Дать установку  какой режим вбить устройству
        public bool SetMode(WorkMode mode)
        {
            _outBuffer[0] = REPORT_ID1;
            _outBuffer[1] = _indexPacket;
            _outBuffer[2] = CMD_SET_MODE;
            // The enum value goes out as is: MODE_NORMAL is 0 and MODE_BOOTLOADER is 1, the same
            // values ReadMode reports in byte 4.
            _outBuffer[3] = (byte)mode;
            SendCommand("SetMode", CMD_REBOOT);
            return (_inBuffer[4] == 0);
        }
        //Перезагрузка устройства для программного обновления памяти
        public void Reboot()
        {
            _outBuffer[0] = REPORT_ID1;
            // No reply is read for reboot, so the index is advanced here instead of in
            // SendCommand. This keeps later commands numbered in sequence.
            _outBuffer[1] = _indexPacket++;
            _outBuffer[2] = CMD_REBOOT;

            if (!_device.WriteFeatureData(_outBuffer))
            {
                GenerateException("Команда Reboot - ошибка передачи команды.");
            }
        }
    }
}
