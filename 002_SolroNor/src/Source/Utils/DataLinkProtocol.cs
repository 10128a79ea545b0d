using System;
using System.Collections.Generic;
using System.Threading;
using SolroNor.Source.Utils2.Communicator;
using SolroNor.Source.Utils2.Crypt;
using SolroNor.Source.Utils2;
using SolroNor.Source.Utils2.Packets;
using SolroNor.Utils;

namespace SolroNor.Source.Utils
{
    /// <summary>
    /// Канал протокола v2 (блоки сопряжения BS-02 и новее) поверх тех же устройств, что и v1
    /// (TcpIpHelper, порт из SerialComunicator). Наследует канал v1, поэтому его принимают и
    /// версии протокола, что называют канал SolroNor.Utils.DataLinkProtocol.
    /// Кадр (длина задана, без байт-стаффинга):
    ///   0x7E | адрес | индекс (2 байта, LE) | тип | длина тела (2 байта, LE) | 1 - тело зашифровано | тело | CRC-16 (LE)
    /// CRC-16/CCITT (0x1021, как в v1) от адреса до конца тела, начальное значение Packet.StartCRC.
    /// Тип: 0 - команда контроллеру; 1..n - команда серверу связи (GPRS): 1 - сведения, 2 - авторизация.
    /// Тело ответа контроллера (у CryptPacket расшифрованное):
    ///   команда | подкоманда | код результата (0 - успех) | длина данных (2 байта, LE) | данные
    /// Тело ответа сервера: команда | подкоманда (0 - успех) | данные.
    /// Ответ логона (NoCryptPacket) несёт в данных IV сеанса (16 байт).
    /// </summary>
    public class DataLinkProtocol : SolroNor.Utils.DataLinkProtocol
    {
        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
        private const Byte START_BYTE = 0x7E;
        private const Int32 HEADER_SIZE = 8;

        private Byte _address;
        private Int32 _readTimeout = 2000;

        /// <summary>
        /// Индекс команды: растёт после каждого принятого ответа.
        /// </summary>
        public UInt16 indexCommand;

        /// <summary>
        /// Вектор инициализации сеанса (из ответа на логон).
        /// </summary>
        public Byte[] IV = new Byte[16];

        /// <summary>
        /// Ключ AES канала. В коде программы ключа нет; по умолчанию пустой массив 32 байта, как
        /// FormUpdater.Key. Задаётся снаружи.
        /// </summary>
        public Byte[] Key = new Byte[32];

        public DataLinkProtocol(IoDeviceHelper device)
        {
            _device = device;
            CountErrorTimeout = 1;
            CountErrorProtocol = 3;
            SleepAfterErrorTimeout = 2000;
        }

        public override void Open(Byte address)
        {
            _address = address;
            _device.Open();
            _readTimeout = SolroNor.Properties.Settings.Default.IsTransceiver ? 5000 : 2000;
            _device.ReadTimeout(_readTimeout);
        }

        public override void Close()
        {
            try
            {
                _device.Close();
            }
            catch (Exception ex)
            {
                _logger.Error("DataLinkProtocol(v2)::Close " + ex.Message);
            }
        }

        public override void ChangeAddress(Byte address)
        {
            _address = address;
        }

        public override Boolean isGPRS()
        {
            return _device is TcpIpHelper;
        }

        /// <summary>
        /// Обмен с контроллером: ответ должен повторить команду и подкоманду reps и уложиться в
        /// maxLength байт тела.
        /// </summary>
        public Packet DoExchange(Packet packet, Boolean calcCrc, String nameOperation, Int32 maxLength, Byte[] reps)
        {
            return DoExchange(packet, calcCrc, _readTimeout, nameOperation, maxLength, reps);
        }

        public Packet DoExchange(Packet packet, Boolean calcCrc, Int32 timeout, String nameOperation, Int32 maxLength, Byte[] reps)
        {
            Packet answer = Exchange(packet, 0, calcCrc, timeout, nameOperation, maxLength);
            CheckAnswer(answer, nameOperation, reps, true);
            if (packet.Info != null && packet.Info.IsLogon)
            {
                Array.Copy(answer.Data, 5, IV, 0, 16);
            }
            return answer;
        }

        /// <summary>
        /// Обмен с сервером связи (GPRS): command - тип кадра, subCommand - ожидаемый код
        /// успеха во втором байте ответа.
        /// </summary>
        public Packet DoExchange(Packet packet, Boolean calcCrc, Boolean toServer, Int32 command, Int32 subCommand, Byte[] reps)
        {
            Packet answer = Exchange(packet, toServer ? (Byte)command : (Byte)0, calcCrc, _readTimeout, "Server " + command + "." + subCommand, 4096);
            CheckAnswer(answer, "Server " + command, reps, !toServer);
            return answer;
        }

        /// <summary>
        /// Групповое чтение: на один запрос контроллер шлёт пакеты подряд, пока не передаст
        /// count записей по sizeStruct байт (или пока не придёт пакет без данных). Принятое до
        /// ошибки возвращается, ошибка - в exception.
        /// </summary>
        public List<Packet> DoExchange(Packet packet, Int32 count, CancellationTokenSource cancel, Int32 sizeStruct, IProgress progress, String description,
            String nameOperation, Byte[] reps, String progressText, ref Exception exception)
        {
            List<Packet> list = new List<Packet>();
            try
            {
                SendFrame(packet, 0);
                Int32 received = 0;
                while (received < count)
                {
                    if (cancel != null && cancel.IsCancellationRequested)
                        break;
                    Packet answer = ReadFrame(packet, true, 4096);
                    CheckAnswer(answer, nameOperation, reps, true);
                    Int32 records = (answer.Lenght - 5) / sizeStruct;
                    if (records == 0)
                        break;
                    list.Add(answer);
                    received += records;
                    if (progress != null)
                        progress.Progress(String.Format(progressText, received, count), count == 0 ? 100 : received * 100 / count, description);
                }
                indexCommand++;
            }
            catch (Exception ex)
            {
                _logger.Error("DataLinkProtocol(v2)::" + nameOperation + " " + ex.Message);
                exception = ex;
            }
            return list;
        }

        private Packet Exchange(Packet packet, Byte type, Boolean calcCrc, Int32 timeout, String nameOperation, Int32 maxLength)
        {
            Int32 counterTimeout = 0;
            Int32 counterProtocol = 0;
            while (true)
            {
                try
                {
                    _device.Open();
                    _device.ReadTimeout(timeout);
                    SendFrame(packet, type);
                    Packet answer = ReadFrame(packet, calcCrc, maxLength);
                    indexCommand++;
                    return answer;
                }
                catch (DataLinkProtocol2Exception ex)
                {
                    _logger.Error("DataLinkProtocol(v2)::" + nameOperation + " " + ex.Message);
                    if (++counterProtocol > CountErrorProtocol)
                        throw;
                    Thread.Sleep(SleepAfterErrorTimeout);
                }
                catch (TimeoutException ex)
                {
                    _logger.Error("DataLinkProtocol(v2)::" + nameOperation + " timeout " + ex.Message);
                    if (++counterTimeout > CountErrorTimeout)
                        throw;
                }
                finally
                {
                    if (timeout != _readTimeout)
                        _device.ReadTimeout(_readTimeout);
                }
            }
        }

        private void SendFrame(Packet packet, Byte type)
        {
            Byte[] body = packet.GetBody(Key);
            Byte[] frame = new Byte[HEADER_SIZE + body.Length + 2];
            frame[0] = START_BYTE;
            frame[1] = packet.Info != null ? (Byte)packet.Info.Address : _address;
            Array.Copy(BitConverter.GetBytes(packet.Info != null ? packet.Info.Index : indexCommand), 0, frame, 2, 2);
            frame[4] = packet.Info != null && packet.Info.Type != 0 ? (Byte)packet.Info.Type : type;
            Array.Copy(BitConverter.GetBytes((UInt16)body.Length), 0, frame, 5, 2);
            frame[7] = (Byte)(packet is CryptPacket ? 1 : 0);
            Array.Copy(body, 0, frame, HEADER_SIZE, body.Length);
            UInt16 crc = Crc16(packet.StartCRC, frame, 1, HEADER_SIZE - 1 + body.Length);
            Array.Copy(BitConverter.GetBytes(crc), 0, frame, HEADER_SIZE + body.Length, 2);
            _device.FlushInput();
            _device.Write(frame, frame.Length);
        }

        /// <summary>
        /// Читает кадр ответа: тот же адрес и индекс, верный CRC; тело расшифровывается, если
        /// запрос был зашифрован.
        /// </summary>
        private Packet ReadFrame(Packet request, Boolean calcCrc, Int32 maxLength)
        {
            Byte[] header = new Byte[HEADER_SIZE];
            Byte[] tail = new Byte[HEADER_SIZE - 1];
            do
            {
                _device.Read(header, 1);
            } while (header[0] != START_BYTE);
            _device.Read(tail, tail.Length);
            Array.Copy(tail, 0, header, 1, tail.Length);
            Int32 length = BitConverter.ToUInt16(header, 5);
            if (length > Math.Max(maxLength, 16) + 16)
                throw new DataLinkProtocol2Exception("Длина ответа больше ожидаемой: " + length, 3);
            Byte[] rest = new Byte[length + 2];
            _device.Read(rest, rest.Length);
            Byte[] frame = new Byte[HEADER_SIZE + length];
            Array.Copy(header, frame, HEADER_SIZE);
            Array.Copy(rest, 0, frame, HEADER_SIZE, length);
            if (calcCrc && Crc16(request.StartCRC, frame, 1, frame.Length - 1) != BitConverter.ToUInt16(rest, length))
                throw new DataLinkProtocol2Exception("Ошибка CRC в ответе", 7);
            Byte address = request.Info != null ? (Byte)request.Info.Address : _address;
            UInt16 index = request.Info != null ? request.Info.Index : indexCommand;
            if (header[1] != address || BitConverter.ToUInt16(header, 2) != index)
                throw new DataLinkProtocol2Exception("Ответ не на этот запрос (адрес/индекс)", 4);
            Byte[] body = new Byte[length];
            Array.Copy(rest, 0, body, 0, length);
            if (header[7] == 1)
                body = AES_Crypt.Decrypt_Aes(body, Key, request is CryptPacket ? ((CryptInfo)request.Info).IV : IV);
            Packet answer = new Packet();
            answer.Data = body;
            answer.Lenght = (UInt16)(header[4] == 0 && body.Length >= 5 ? 5 + BitConverter.ToUInt16(body, 3) : body.Length);
            return answer;
        }

        /// <summary>
        /// Ответ должен повторить команду/подкоманду запроса (иначе код 5). У ответа сервера
        /// второй байт - код результата: 1 - контроллер не зарегистрирован на сервере, 2 - нет
        /// связи с контроллером, 25 - неверный логин/пароль (так их разбирают StatusConnect и
        /// FormReadInfo). У ответа контроллера ненулевой третий байт - код ошибки.
        /// </summary>
        private static void CheckAnswer(Packet answer, String nameOperation, Byte[] reps, Boolean controller)
        {
            if (answer.Data.Length < 3 || answer.Data[0] != reps[0] || (controller && answer.Data[1] != reps[1]))
                throw new DataLinkProtocol2Exception(nameOperation + ": ответ на другую команду (" + (answer.Data.Length > 0 ? answer.Data[0] : 0) + ")", 5);
            if (!controller && answer.Data[1] != reps[1])
                throw new DataLinkProtocol2Exception(nameOperation + ": отказ сервера (" + answer.Data[1] + ")", answer.Data[1]);
            if (controller && answer.Data[2] != 0)
                throw new DataLinkProtocol2Exception(nameOperation + ": контроллер вернул ошибку " + answer.Data[2], answer.Data[2]);
        }

        private static UInt16 Crc16(UInt16 start, Byte[] buffer, Int32 offset, Int32 length)
        {
            UInt16 crc = start;
            for (Int32 i = 0; i < length; i++)
            {
                crc ^= (UInt16)(buffer[offset + i] << 8);
                for (Int32 j = 0; j < 8; j++)
                    crc = (crc & 0x8000) != 0 ? (UInt16)((crc << 1) ^ 0x1021) : (UInt16)(crc << 1);
            }
            return crc;
        }
    }
}
