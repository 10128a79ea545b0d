/*
 * Frames request/response exchanges over a byte device. A request is prefixed with the node
 * address and a packet index, followed by a CRC16 sent low byte first, then byte-stuffed and
 * enclosed in 0x7E flags. ReadAnswer reverses this, checking size, CRC, address and index, and
 * advances the index only after a packet passes every check. DoExchange locks the shared port,
 * pairs SendRequest with ReadAnswer, and keeps separate retry counts for protocol errors and
 * timeouts.
 */
using System;

namespace SolroNor.Utils
{
    public class DatalinkProtocolSerial : DataLinkProtocol
    {
        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Frame flag; together with the escape byte, it never appears unescaped inside a frame.
        /// </summary>
        private const int START_STOP_BYTE = 0x7E;
        private const int ESCAPE_BYTE = 0x7D;
        private const int ESCAPE_START = 0x5E;
        private const int ESCAPE_ESCAPE = 0x5D;
        /// <summary>
        /// Smallest accepted frame after unstuffing: address, index, at least one payload byte and
        /// two CRC bytes.
        /// </summary>
        private const int MIN_SIZE_PACKET = 5;
        public int MaxSizePacket { get; set; }
        protected byte _address { get; set; }
        /// <summary>
        /// Sequence number put into each request and expected back in the reply; as a byte it wraps
        /// from 255 to 0.
        /// </summary>
        public byte indexPacket;
        protected int _deviceIndex;
        protected string _deviceName;
        protected SolroNor.Source.Utils.StructRead _structRead = new SolroNor.Source.Utils.StructRead();
        SerialComunicator _ports = SerialComunicator.Single;

        /// <summary>
        /// Time of the last send slot taken by TimeSleep; it starts at construction time.
        /// </summary>
        public DateTime TimeRead = DateTime.Now;

        System.Diagnostics.Stopwatch stop = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// Takes the device from the shared registry by index; DoExchange then locks the port by
        /// that index, allowing one protocol retry and two timeout retries.
        /// </summary>
        public DatalinkProtocolSerial(int deviceIndex)
        {
            _address = 0x00;
            CountErrorTimeout = 2;
            CountErrorProtocol = 1;
            SleepAfterErrorTimeout = 2000;
            MaxSizePacket = 4096;
            indexPacket = 0;

            _deviceIndex = deviceIndex;
            _device = _ports.GetPortHelper(deviceIndex);
        }

        /// <summary>
        /// Registers the port under its name and takes the helper by name; a _deviceIndex of -1
        /// sends DoExchange to its name-keyed branch.
        /// </summary>
        public DatalinkProtocolSerial(string deviceName)
        {
            _address = 0x00;
            CountErrorTimeout = 1;
            CountErrorProtocol = 3;
            SleepAfterErrorTimeout = 2000;
            MaxSizePacket = 4096;
            indexPacket = 0;

            _deviceName = deviceName;
            _deviceIndex = -1;

            _ports.RegisterPort(deviceName, 0);
            _device = _ports.GetPortHelper(deviceName);
        }

        /// <summary>
        /// Link over a device given by the caller (TCP/IP), without the serial port registry.
        /// </summary>
        protected DatalinkProtocolSerial(IoDeviceHelper device)
        {
            // _address and indexPacket keep their default of zero until Open or ChangeAddress sets
            // the address.
            CountErrorTimeout = 1;
            CountErrorProtocol = 3;
            SleepAfterErrorTimeout = 2000;
            MaxSizePacket = 4096;
            _deviceIndex = -1;
            _device = device;
        }

        /// <summary>
        /// Writes one byte with escaping: 0x7E becomes 0x7D 0x5E, 0x7D becomes 0x7D 0x5D, and every
        /// other byte is written unchanged.
        /// </summary>
        protected void SendByteStuffing(byte data)
        {
            switch (data)
            {
                case START_STOP_BYTE:
                    _device.WriteByte(ESCAPE_BYTE);
                    _device.WriteByte(ESCAPE_START);
                    return;
                case ESCAPE_BYTE:
                    _device.WriteByte(ESCAPE_BYTE);
                    _device.WriteByte(ESCAPE_ESCAPE);
                    return;
            }
            _device.WriteByte(data);
        }

        /// <summary>
        /// Buffer form of the same escaping; returns the escaped length, which can reach twice
        /// lenInBuffer. Example: input 01 7E 7D gives 01 7D 5E 7D 5D, length 5.
        /// </summary>
        protected int DoByteStuffing(int lenInBuffer, byte[] inBuffer, out byte[] outBuffer)
        {
            outBuffer = new byte[MaxSizePacket];
            int offsetOut = 0;

            for (int i = 0; i < lenInBuffer; ++i)
            {
                switch (inBuffer[i])
                {
                    case ESCAPE_BYTE:
                        outBuffer[offsetOut++] = ESCAPE_BYTE;
                        outBuffer[offsetOut++] = ESCAPE_ESCAPE;
                        break;
                    case START_STOP_BYTE:
                        outBuffer[offsetOut++] = ESCAPE_BYTE;
                        outBuffer[offsetOut++] = ESCAPE_START;
                        break;
                    default:
                        outBuffer[offsetOut++] = inBuffer[i];
                        break;
                }
            }
            return offsetOut;
        }

        protected void SendRequest(byte[] sendBuffer, int length)
        {
            // Discards bytes still pending on the device, so a reply left over from an earlier or
            // failed attempt is not read as the answer to this request.
            _device.FlushAll();

            byte[] tmp = new byte[sendBuffer.Length + 4]; // размер как в буфере + узел + crc
            tmp[0] = _address;
            tmp[1] = indexPacket;

            Array.Copy(sendBuffer, 0, tmp, 2, length);
            // The CRC covers address, index and payload. For a 3-byte payload it is computed over
            // 5 bytes and stored in tmp[5] (low byte) and tmp[6] (high byte), giving 7 bytes
            // before escaping.
            UInt16 crc = CrcHelper.CRC16(tmp, length + 2);
            tmp[length + 2] = (byte)crc;
            tmp[length + 3] = (byte)(crc >> 8);

            int length_new = length + 4;
            byte[] new_buffer;
            length_new = DoByteStuffing(length_new, tmp, out new_buffer);

            // The flags are written outside the escaping, so they are the only raw 0x7E bytes on
            // the line.
            _device.WriteByte(START_STOP_BYTE);
            _device.Write(new_buffer, length_new);
            _device.WriteByte(START_STOP_BYTE);
        }

        /// <summary>
        /// Reads one frame into buffer and returns its unescaped length, CRC bytes included,
        /// together with the device's read result. A failed read returns early with the bytes
        /// gathered so far and leaves indexPacket unchanged.
        /// </summary>
        protected (int, bool) ReadAnswer(byte[] buffer, bool check_crc, bool checkIndexPacket = true)
        {
            byte[] one_byte = new byte[1];
            bool result = false;

            int length = 0;
            // Bytes before the first flag are dropped.
            do // find START_STOP_BYTE
            {
                result = _device.Read(one_byte, 1, _structRead);
                if (!result)
                {
                    return (length, result);
                }
            }
            while (one_byte[0] != START_STOP_BYTE);

            while (true) // read answer
            {
                result = _device.Read(one_byte, 1, _structRead);
                if (!result)
                {
                    return (length, result);
                }
                if (one_byte[0] == START_STOP_BYTE)// check end of packet
                    break;

                // Once length reaches MaxSizePacket, the packet is reported as too large through
                // GenerateException with code 4.
                if (length > MaxSizePacket - 1)
                    GenerateException("Входящий пакет слишком большой.", 4);

                // After an escape byte, the next byte decides the value; anything other than 0x5D
                // or 0x5E is reported as a stuffing error.
                if (one_byte[0] == ESCAPE_BYTE)
                {
                    _device.Read(one_byte, 1, _structRead);
                    switch (one_byte[0])
                    {
                        case ESCAPE_ESCAPE:
                            one_byte[0] = ESCAPE_BYTE;
                            break;
                        case ESCAPE_START:
                            one_byte[0] = START_STOP_BYTE;
                            break;
                        default:
                            GenerateException("Ошибка входящего пакета (Byte Stuffing).", 5);
                            break;
                    }
                }
                buffer[length++] = one_byte[0];
            }
            if (length < MIN_SIZE_PACKET)
                GenerateException("Входящий пакет слишком короткий.", 6);

            if (check_crc)
            {
                // The last two bytes hold the CRC, low byte first, matching SendRequest; the CRC
                // is recomputed over every byte before them.
                UInt16 crc1 = (UInt16)(buffer[length - 2] | buffer[length - 1] << 8);
                UInt16 crc2 = CrcHelper.CRC16(buffer, length - 2);
                if (crc2 != crc1)
                    GenerateException(string.Format("Входящий пакет.Не совпала контрольная сумма[{0:X}] - [{1:X}].", crc2, crc1), 7);
            }

            if (buffer[0] != _address)
                GenerateException("Входящий пакет.Получен ответ с другого адреса.", 8);
            // With checkIndexPacket false, a reply is accepted whatever its index, but the index
            // still advances.
            if (checkIndexPacket && buffer[1] != indexPacket)
                GenerateException("Входящий пакет.Получен ответ не на текущий запрос.", 9);

            // Reached only after all checks, so the next request carries a new index.
            indexPacket++;
            return (length, result);
        }

        public override void Open(byte address)
        {
            _address = address;
            _device.Open();
            // The read timeout is 5000 ms when the IsTransceiver setting is on, otherwise 2000 ms.
            if (SolroNor.Properties.Settings.Default.IsTransceiver)
            {
                _device.ReadTimeout(5000);
                return;
            }
            _device.ReadTimeout(2000);
        }

        public override void ChangeAddress(byte address)
        {
            _address = address;
        }

        public override void Close()
        {
            try
            {
                _device.Close();
            }
            catch (Exception ex)
            {
                _logger.Error("DatalinkProtocolSerial::Close " + ex.Message);
            }
        }


        /// <summary>
        /// Paces sends so that at least _time milliseconds pass between calls. Example: with _time
        /// 100 and 30 ms since TimeRead, it sleeps 70 ms; with 120 ms elapsed, it returns at once.
        /// Either way TimeRead is reset to now.
        /// </summary>
        public void TimeSleep(double _time)
        {
            stop.Start();

            DateTime TempTimeRead = DateTime.Now;

            double Rtime = (TempTimeRead - TimeRead).TotalMilliseconds;

            double sleep = _time - (TempTimeRead - TimeRead).TotalMilliseconds;

            if (Rtime >= _time)
            {
                TimeRead = System.DateTime.Now;
                return;
            }

            try
            {
                System.Threading.Thread.Sleep((int)sleep);
                TimeRead = System.DateTime.Now;
            }
            catch (Exception ex)
            {
                _logger.Error("Ошибка при просчете времени перед отправкой команды. " + ex);
            }
        }

        /// <summary>
        /// Runs one request/answer exchange under the port lock and returns the reply length in
        /// inBuffer. Protocol errors and timeouts are retried with their own counters, while any
        /// other exception unlocks and rethrows immediately. Every exit path releases the lock
        /// before leaving.
        /// </summary>
        public override int DoExchange(byte[] outBuffer, int outCount, bool check_crc, byte[] inBuffer, bool wait_answer, out bool result, SolroNor.Source.Utils.StructRead structRead)
        {
            (int, bool) read;
            if (_deviceIndex >= 0)
            {
                _ports.Lock(_deviceIndex);
                read = (0, false);
                result = read.Item2;

                int counterTimeout = 0;
                int counterProtocol = 0;
                while (true)
                {
                    try
                    {
                        // With IsTransceiver on, each attempt waits 20 ms before sending.
                        if (SolroNor.Properties.Settings.Default.IsTransceiver)
                            System.Threading.Thread.Sleep(20);
                        SendRequest(outBuffer, outCount);
                        read = ReadAnswer(inBuffer, check_crc);
                        result = read.Item2;
                        break;
                    }
                    catch (DataLinkProtocolException ex)
                    {
                        _logger.Error("DatalinkProtocolSerial::DoExchange DataLinkProtocolException " + ex.Message);
                        // The counter allows CountErrorProtocol retries. With the index
                        // constructor's value of 1, the first protocol error sleeps
                        // SleepAfterErrorTimeout (2000 ms) and retries; the second is rethrown
                        // after unlocking.
                        if (++counterProtocol > CountErrorProtocol)
                        {
                            _ports.Unlock(_deviceIndex);
                            throw ex;
                        }
                        // ReadAnswer does not advance indexPacket when it leaves by an exception,
                        // so the retry resends the same index.
                        System.Threading.Thread.Sleep(SleepAfterErrorTimeout);
                        continue;
                    }
                    catch (TimeoutException ex)
                    {
                        _logger.Error("DatalinkProtocolSerial::DoExchange Timeout " + ex.Message);
                        if (++counterTimeout > CountErrorTimeout)
                        {
                            _ports.Unlock(_deviceIndex);
                            throw ex;
                        }
                        System.Threading.Thread.Sleep(SleepAfterErrorTimeout);
                        continue;
                    }
                    catch (Exception ex)
                    {
                        _ports.Unlock(_deviceIndex);
                        _logger.Error("DatalinkProtocolSerial::DoExchange Exception " + ex.Message);
                        throw ex;
                    }
                }
                _ports.Unlock(_deviceIndex);
                stop.Stop();
                return read.Item1;
            }
            else
            {
                // Name-keyed branch, taken whenever _deviceIndex is negative; it follows the same
                // retry rules, except that timeouts are retried without a pause.
                _ports.Lock(_deviceName);

                int counterTimeoutCom = 0;
                int counterProtocolCom = 0;
                read = (0, true);
                result = read.Item2;
                while (true)
                {
                    try
                    {
                        if (SolroNor.Properties.Settings.Default.IsTransceiver)
                            System.Threading.Thread.Sleep(20);
                        SendRequest(outBuffer, outCount);
                        read = ReadAnswer(inBuffer, check_crc);
                        result = read.Item2;
                        break;
                    }
                    catch (DataLinkProtocolException ex)
                    {
                        _logger.Error("DatalinkProtocolSerial::DoExchange DataLinkProtocolException " + ex.Message);
                        if (++counterProtocolCom > CountErrorProtocol)
                        {
                            _ports.Unlock(_deviceName);
                            throw ex;
                        }
                        System.Threading.Thread.Sleep(SleepAfterErrorTimeout);
                        continue;
                    }
                    catch (TimeoutException ex)
                    {
                        _logger.Error("DatalinkProtocolSerial::DoExchange Timeout " + ex.Message);
                        if (++counterTimeoutCom > CountErrorTimeout)
                        {
                            _ports.Unlock(_deviceName);
                            throw ex;
                        }
                        // With the name constructor's CountErrorTimeout of 1, the first timeout
                        // retries immediately and the second consecutive timeout is rethrown.
                        continue;
                    }
                    catch (Exception ex)
                    {
                        _logger.Error("DatalinkProtocolSerial::DoExchange Exception " + ex.Message);
                        _ports.Unlock(_deviceName);
                        throw ex;
                    }
                }
                _ports.Unlock(_deviceName);
                return read.Item1;
            }
        }
    }
}
