using SolroNor.Data;
using System;
using System.Collections.Generic;
using System.Resources;
using NLog;
using SolroNor.Source.Utils;

namespace SolroNor.Utils.Protocol
{
    /// <summary>
    /// Класс для работы по протоколу с контроллером "Бензоколонка"
    /// </summary>

    #region PUBLIC
    public abstract class FendevikProtocol
    {
        ResourceManager _locErrors = new ResourceManager("SolroNor.Errors", typeof(FendevikProtocol).Assembly);

        /// <summary>
        /// Структура используемая что бы отобразить дальнейшие действия при
        /// считывании данных из контроллера
        /// </summary>
        internal StructRead _structRead = new StructRead();

        /// <summary>
        /// Делегат предназначенный для обработки исключений
        /// </summary>
        public delegate void SetError(string error);

        /// <summary>
        /// Делегат предназначенный для интеграции ошибок на форму верхнего уровня
        /// для отображения счетчика ошибок связи
        /// </summary>
        public delegate void AnErrorOccured(bool _error);

        public event SetError NotifyError;
        /// <summary>
        /// Событие предназначенное для интеграции ошибок на форму верхнего уровня
        /// для изображения статуса связи
        /// </summary>
        public event AnErrorOccured Notify;

        // Это размер буфера на отправку для протокола 2
        public const int MAX_SIZE_PACKET = 4096;

        /// <summary>
        /// These are the batch sizes, in records, for the group read and write commands.
        /// </summary>
        public const int COUNT_READ_USER_LIMIT = 20;
        public const int COUNT_READ_USER_CONFIG_AND_LIMIT = 8;
        public const int COUNT_WRITE_USER_CONFIG_AND_LIMIT = 10;
        public const int COUNT_WRITE_ORG_PRICE_CONFIG = 20;
        public const int COUNT_READ_LOGGER_MESSAGE = 10;
        public const int COUNT_READ_LM_TABLE = 20;

        public enum ErrorGroupGetUserConfigLimit2 : int
        {
            /// <summary>
            /// The values 0 to 3 must stay fixed as they are, because they are numeric error codes.
            /// </summary>
            NOERROR = 0,
            CRCHEAD = 1,
            CRCDATA = 2,
            FLASH = 3,
        };

        public enum Key : int
        {
            /// <summary>
            /// The numeric values 0, 1 and 2 are part of the type's contract; keep them fixed.
            /// </summary>
            Key = 1,
            NotKey = 0,
            /// <summary>
            /// То же самое, что и NotKey, только ключ считан не полностью.
            /// </summary>
            Begin = 2,
        }


        // объект-источник лога
        protected static Logger _logger = LogManager.GetCurrentClassLogger();
        #endregion

        #region INTERNAL-FIELDS
        /// <summary>
        /// Поле хранящее подключенный к объекту контроллер
        /// </summary>
        internal DbController _controller;
        #endregion

        #region PROTECTED-FILEDS

        /// <summary>
        /// Индекс с которого следует начинать заполнять в буфере инструкцию.
        /// </summary>
        protected const int IndexAskNack = 2;
        /// <summary>
        /// Индекс с которого начинаются данные в буфере - отправляемые или получаемые.
        /// </summary>
        protected const int IndexFirstData = 3;
        /// <summary>
        /// Размер в байтах команды без полей данных.
        /// </summary>
        protected const int CountCommand = 5;

        /// <summary>
        /// Буфер для входных данных
        /// </summary>
        protected byte[] _inBuffer;

        /// <summary>
        /// Буфер для выходных данных
        /// </summary>
        protected byte[] _outBuffer;

        /// <summary>
        /// Адрес контроллера
        /// </summary>
        protected byte _address;

        /// <summary>
        /// ID Пользователя
        /// </summary>
        protected UInt32 _userid;

        /// <summary>
        /// Линейно-канальный протокол, обеспечивающий работу контроллера
        /// </summary>
        protected DataLinkProtocol _dataLinkProtocol;

        #endregion

        #region PUBLIC-FIELDS

        /// <summary>
        /// Поле хранящее имя протокола для которого имплементирован класс
        /// </summary>
        public abstract string NameProtocol { get; }

        /// <summary>
        /// Свойство хранящее линейно-канальный набор объектов
        /// </summary>
        public DataLinkProtocol DataLink { get => _dataLinkProtocol; set => _dataLinkProtocol = value; }
        #endregion

        #region PROTECTED-METHODS
        /// <summary>
        /// Метод реализующий поведение по умолчанию (вернее сказать вывод 
        /// предупреждения и дальнейший выход)
        /// </summary>
        protected void BasicBehavior()
        {
            // Every unoverridden device operation ends here, so the default return values after a
            // BasicBehavior call are never returned.
            throw new FendevikProtocolException("Method not implemented");
        }

        /// <summary>
        /// Метод с помощью которого инициализируется исключение класса объекта
        /// </summary>
        /// <param name="message">Сообщение об ошибке прямиком нафарширанное в
        /// объект сгенерированного исключения</param>
        protected void GenerateException(String message)
        {
            throw new FendevikProtocolException(message);
        }

        /// <summary>
        /// Метод для проверки подключения
        /// </summary>
        public bool isGPRS()
        {
            return _dataLinkProtocol.isGPRS();
        }

        /// <summary>
        /// Метод реализующий переподключение к определенному контроллеру на 
        /// определенном протоколе обмена
        /// </summary>
        /// <param name="version">Версия программного обеспечения контроллера для
        /// технологии ГПРС</param>
        public FendevikProtocol reConnect(ControllerSoftwareVersion version)
        {
            // Logout runs before Close so the logoff command can still reach the controller over
            // the open link. In this base class Logout throws, so only a derived class that
            // overrides it can reconnect.
            Logout();
            // Close swallows every exception, so a broken link never stops the reconnect from
            // reaching the factory call.
            Close();
            // The new protocol object reuses the same data link and controller. The caller must
            // use the returned object from now on, not this one.
            FendevikProtocol protocol = FendevikProtocolFactory.GetProtocolExtended(
                 version, _dataLinkProtocol, _controller);
            // The address and user id saved from the earlier Open and Logon are replayed, so the
            // new session targets the same controller as the same user.
            protocol.Open(_address);
            protocol.Logon(_userid);
            return protocol;
        }
        /// <summary>
        /// Метод возвращающий размер выходной посылки
        /// </summary>
        /// <param name="default_count">Размер выходной посылки по умолчанию</param>
        /// <param name="tmp_array">Временный массив который будет частью полной посылки</param>
        /// <returns>Размер выходной посылки</returns>
        protected int CountCopyFromArray(int default_count, byte[] tmp_array)
        {
            // Returns the index of the first zero byte, or default_count if there is none. For
            // example, default 10 with {0x41, 0x42, 0x00, 0x43} gives 2, and an empty array gives
            // 10.
            int count = default_count;
            for (int i = 0; i < tmp_array.Length; i++)
            {
                // Only the first zero counts. Bytes after it are ignored even if they are
                // non-zero.
                if (tmp_array[i] == 0)
                {
                    count = i;
                    break;
                }
            }
            return count;
        }

        /// <summary>
        /// Метод для отсылки команд
        /// </summary>
        /// <param name="Login">Логин</param>
        /// <param name="Password">Пароль</param>
        protected void SendCommand(string Login, string Password)
        {
            // очистка сборного буфера
            Array.Clear(_inBuffer, 0, _inBuffer.Length);

            // The loop makes exactly one pass and returns right after the exchange. The reply is
            // not checked for size, CRC or NACK here.
            int i = 0;
            try
            {
                string strError = string.Empty;
                _structRead.MessageError = string.Empty;
                for (i = 0; i < 1; ++i)
                {
                    _dataLinkProtocol.DoExchange(Login, Password, _inBuffer, true,
                        out bool resultCRC, _structRead);
                    return;
                }
            }
            catch (DataLinkProtocolException exp)
            {
                // Subscribers get the link error text before it is rethrown to the caller.
                NotifyError?.Invoke(exp.Message);
                throw exp;
            }
        }
        /// <summary>
        /// Метод для отсылки команд
        /// </summary>
        /// <param name="sizeOut">Размер посылаемых данных</param>
        /// <param name="sizeIn">Размер входной посылки</param>
        /// <param name="cmdName">Имя встроенной команды</param>
        /// <param name="check_crc">Флаг наличия ошибки</param>
        /// <param name="wait_answer">Флаг ожидания ответа</param>
        protected void SendCommand(int sizeOut, int sizeIn, 
            string cmdName, bool check_crc = true, bool wait_answer = true)
        {
             // очистка сборного буфера
             Array.Clear(_inBuffer, 0, _inBuffer.Length);

            // _inBuffer must already be allocated by a derived class. It is cleared first so that
            // stale bytes from an earlier reply cannot look like a NACK code at IndexAskNack.
            int countRead = 0;
            int i = 0;
            try
            {
                string strError = string.Empty;
                // With a read structure, a bad reply goes through ExceptionsLog, which throws a
                // plain Exception. Without one, it goes through Exceptions, which throws
                // FendevikProtocolException.
                if (_structRead != null)
                {
                    _structRead.MessageError = string.Empty;
                    // The loop body runs once, with i equal to 0.
                    for (i = 0; i < 1; ++i)
                    {
                        countRead = _dataLinkProtocol.DoExchange(_outBuffer, sizeOut, check_crc,
                           _inBuffer, wait_answer, out bool resultCRC, _structRead);
                        // A reply is accepted only when its CRC is good and its byte count exactly
                        // matches sizeIn. A longer reply is rejected just like a shorter one.
                        if (!resultCRC || countRead != sizeIn)
                        {
                            // After cancellation the method returns quietly with no exception and
                            // with MessageError left empty. The caller must check the token to
                            // tell this apart from success.
                            if (_structRead.token.IsCancellationRequested)
                                return;
                            strError = _locErrors.GetString("NoAnswerController");
                            _structRead.MessageError = strError;
                            ExceptionsLog(i, strError, countRead, cmdName, sizeIn);
                        }
                        else
                        {
                            return;
                        }
                    }
                    // This is reached only if ExceptionsLog returned without throwing, and it
                    // carries the localized "no answer" text.
                    throw new Exception(strError);
                }
                else
                {
                    // In this branch _structRead is null and is passed down to the exchange as
                    // null.
                    countRead = _dataLinkProtocol.DoExchange(_outBuffer, sizeOut, check_crc,
                        _inBuffer, wait_answer, out bool resultCRC, _structRead);
                    // проверка CRC
                    if (!resultCRC)
                        strError = _locErrors.GetString("NoAnswerController");
                        
                    // strError stays empty when the CRC is good. Exceptions then still checks the
                    // reply for NACK and size.
                    Exceptions(i, strError, countRead, cmdName, sizeIn);
                    if (!resultCRC)
                        GenerateException(strError);
                }
            }
            catch (DataLinkProtocolException exp)
            {
                NotifyError?.Invoke(exp.Message);
                throw exp;
            }
        }

        private void Exceptions(int index, string message, int countRead, string cmdName, int sizeIn)
        {
            // On the fifth attempt the error is only logged and reported through Notify(true),
            // with no exception. Any other index falls through to the reply checks.
            if ((_structRead != null) && (index == 5))
            {
                _logger.Error($"Ошибка при чтении данных: {message} Количество обращений {5}");
                TrackError(true);
                return;
            }
            // проверка на NACK, NACK2
            if (_inBuffer[IndexAskNack] == 0x1f)
            {
                // The localized "Command" prefix plus cmdName shows which command the controller
                // refused.
                message = _locErrors.GetString("Command") + cmdName + " - NACK. ";
                _logger.Error($"Ошибка при чтении данных: контроллер не понял запрос {message}");
                // GenerateException always throws, so the return below is never reached.
                GenerateException(message);
                return;
            }
            if (_inBuffer[IndexAskNack] == 0x20)
            {
                message = _locErrors.GetString("Command") + cmdName + " - NACK2. ";
                _logger.Error($"Ошибка при чтении данных: программа передала не корректные данные в контроллер {message}");
                GenerateException(message);
                return;
            }

            // проверка количества ответного
            if (countRead != sizeIn)
            {
                string strError =
                            string.Format(_locErrors.GetString("Command") + cmdName + _locErrors.GetString("PacketSizeErrorFendevikProtocol") +
                                "Expected[{0}] - Read[{1}] ", sizeIn, countRead);
                // The hex dump covers only the first countRead bytes. It is built but left out of
                // the logged and thrown message.
                string packet = string.Empty;
                for (int i = 0; i < countRead; ++i)
                    packet += string.Format("[{0:X2}] ", _inBuffer[i]);
                strError = $"Ошибка при чтении данных: кол-во считанных данных не совпадают с ожидаемым {strError}";
                _logger.Error(strError);
                // The protocol name is added only to the thrown message, not to the log entry.
                GenerateException(strError + NameProtocol);
                
                return;
            }
        }
        private void ExceptionsLog(int index, string message, int countRead, string cmdName, int sizeIn)
        {
            // Unlike Exceptions, this path does not raise Notify when the attempt index is 5.
            if ((_structRead != null) && (index == 5))
            {
                _logger.Error($"Ошибка при чтении данных: {message} Количество обращений {5}");
                return;
            }
            // проверка на NACK, NACK2
            if (_inBuffer[IndexAskNack] == 0x1f)
            {
                message = _locErrors.GetString("Command") + cmdName + " - NACK. ";
                _logger.Error("Ошибка при чтении данных: контроллер не понял запрос " + message);
                // A plain Exception, not FendevikProtocolException, is thrown here, so callers
                // catching only the protocol exception type will not catch it.
                throw new Exception(message);
            }
            if (_inBuffer[IndexAskNack] == 0x20)
            {
                message = _locErrors.GetString("Command") + cmdName + " - NACK2. ";
                _logger.Error("Ошибка при чтении данных: программа передала не корректные данные в контроллер " + message);
                throw new Exception(message);
            }

            // проверка количества ответного
            if (countRead != sizeIn)
            {
                string strError =
                            string.Format(_locErrors.GetString("Command") + cmdName + _locErrors.GetString("PacketSizeErrorFendevikProtocol") +
                                "Expected[{0}] - Read[{1}] ", sizeIn, countRead);
                strError = $"Ошибка при чтении данных: кол-во считанных данных не совпадают с ожидаемым {strError}";
                _logger.Error(strError);
                // The logged text carries the expected and actual sizes, while the thrown
                // exception carries the message that was passed in.
                throw new Exception(message);
            }
        }

        /// <summary>
        /// Метод для отсылки команд
        /// </summary>
        /// <param name="sizeOut">Размер посылаемых данных</param>
        /// <param name="cmdName">Имя встроенной команды</param>
        /// <param name="check_crc">Флаг наличия ошибки</param>
        /// <param name="wait_answer">Флаг ожидания ответа</param>
        protected int SendCommand_VarSize(int sizeOut, string cmdName, bool check_crc = true, bool wait_answer = true)
        {
            // очистка сборного буфера
            Array.Clear(_inBuffer, 0, _inBuffer.Length);

            // передача сообщения 
            int countRead = _dataLinkProtocol.DoExchange(_outBuffer, sizeOut, check_crc,
                _inBuffer, wait_answer, out bool resultCRC, _structRead);

            // проверка на NACK, NACK2
            if (_inBuffer[IndexAskNack] == 0x1f)
            {
                // Only NACK codes are checked here. The byte count and CRC result are left to the
                // caller through the returned countRead.
                GenerateException(_locErrors.GetString("Command") + cmdName + " - NACK. ");
            }
            if (_inBuffer[IndexAskNack] == 0x20)
            {
                GenerateException(_locErrors.GetString("Command") + cmdName + " - NACK2. ");
            }

            // This is the raw number of bytes read. The caller must validate it against the length
            // the command expects.
            return countRead;
        }

        #endregion

        #region PUBLIC-METHODS

        /// <summary>
        /// Метод инициализации линейно-канального протокола
        /// </summary>
        /// <param name="address">Адрес контроллера</param>
        public void Open(byte address)
        {
            // The address is kept so that reConnect can reopen the same controller.
            _address = address;
            _dataLinkProtocol.Open(address);
        }

        /// <summary>
        /// Метод изменения адреса
        /// Используется, когда в одно и то же время, разные компьютеры работают с 
        /// одним контроллером, но на разных его адресах (по HTTP)
        /// </summary>
        /// <param name="address">Новый адрес</param>
        public void ChangeAddress(byte address)
        {
            _address = address;
            // Both the stored address and the link's address change, so a later reConnect uses the
            // new one.
            _dataLinkProtocol.ChangeAddress(address);
        }

        /// <summary>
        /// Метод закрывает линейно-канальный протокол
        /// </summary>
        public void Close()
        {
            try
            {
                // Errors while closing are discarded on purpose so that closing can always be used
                // as cleanup.
                _dataLinkProtocol.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Метод проверяет доступность контроллера по адресу
        /// </summary>
        /// <param name="address">Адрес контроллера</param>
        /// <returns>true - контроллер доступен, false - не отвечает</returns>
        public bool IsOpened(byte address)
        {
            // This overwrites the stored address as a side effect. The result reflects only the
            // link state, whatever address is passed.
            _address = address;
            return _dataLinkProtocol.IsOpen;
        }

        /// <summary>
        /// Метод реализующий основную фишку классов-наследников Обработка исключений
        /// </summary>
        /// <param name="_error">признак ошибки</param>
        public void TrackError(bool _error)
        {
            // Subscribers, such as a form's link-error counter, receive true on a communication
            // failure.
            Notify?.Invoke(_error);
        }

        #endregion

        #region VIRTUAL-METHODS

        /// <summary>
        /// Виртуальный метод для входа в контроллер по протоколу IP
        /// </summary>
        /// <param name="Login">Логин</param>
        /// <param name="Password">Пароль</param>
        /// <returns></returns>
        public virtual int AuthenticationUserForControllerForEthernet(string Login, string Password)
        {
            // Unlike other operations, this one returns 0 instead of throwing when it is not
            // overridden.
            return 0;
        }

        /// <summary>
        /// Виртуальный метод возвращающий версию ПО контроллера
        /// </summary>
        /// <returns>Версия ПО</returns>
        public virtual ControllerSoftwareVersion GetVersionSoftware()
        {
            BasicBehavior();
            return new ControllerSoftwareVersion();
        }

        /// <summary>
        /// Виртуальный метод возвращающий метрологические параметры Организации
        /// </summary>
        /// <returns>Хранилище для метрологических параметров</returns>
        public virtual ControllerMetrolog ReadMetrologParam()
        {
            BasicBehavior();
            return new ControllerMetrolog();
        }

        /// <summary>
        /// Виртуальный метод для опроса группы входов (тестер)
        /// </summary>
        /// <returns></returns>
        public virtual ControllerTesterInputs TesterReadInputs(int index)
        {
            BasicBehavior();
            return new ControllerTesterInputs();
        }

        /// <summary>
        /// Виртуальный метод для записи состояния группы выходов
        /// </summary>
        public virtual void TesterWriteOutputs(int index, ControllerTesterOutputs outputs)
        {
            BasicBehavior();
        }

        /// <summary>
        /// Виртуальный метод предназначенный для логона в контроллер
        /// </summary>
        /// <param name="userId">ID Пользователя</param>
        /// <returns>прользователь залогинен</returns>
        public virtual int Logon(UInt32 userId)
        {
            BasicBehavior();
            return 0;
        }

        /// <summary>
        /// Виртуальный метод предназначенный для разлогона в контроллере
        /// </summary>
        public virtual void Logout()
        {
            BasicBehavior();
        }

        /// <summary>
        /// Виртуальный метод для чтения текущего времени из контроллера
        /// </summary>
        /// <returns>текущее время</returns>
        public virtual DateTime ReadDateTime()
        {
            BasicBehavior();
            return new DateTime();
        }

        /// <summary>
        /// Виртуальный метод для установки текущего времени в контроллере
        /// </summary>
        /// <param name="newTime">Устанавливаемое новое время</param>
        /// <returns>1 - успешно</returns>
        public virtual int WriteDateTime(DateTime newTime)
        {
            BasicBehavior();
            return 0;
        }

        /// <summary>
        /// Виртуальный метод для перезагрузки контроллера
        /// </summary>
        public virtual void BootReboot()
        {
            BasicBehavior();
        }

        /// <summary>
        /// Виртуальный метод для загункции строки в контроллер
        /// </summary>
        /// <param name="index">Номер строки</param>
        /// <param name="buffer">Содержимое без crc</param>
        /// <returns>CRC проверен успешно</returns>
        public virtual bool BootloaderWritePage(int index, byte[] buffer)
        {
            BasicBehavior();
            return false;
        }

        public virtual bool BootloaderGetPageInfo(int index, int count, bool check_crc, out FirmwarePageInfo[] pageInfo)
        {
            BasicBehavior();
            pageInfo = null;
            return false;
        }

        /// <summary>
        /// Виртуальный метод для считывания адреса контроллера с интерейса CAN
        /// </summary>
        public virtual int ReadAddress()
        {
            BasicBehavior();
            return 0;
        }

        /// <summary>
        /// Виртуальный метод для записи адреса контроллера по интерфейсу CAN
        /// </summary>
        public virtual void WriteAddress(int address)
        {
            BasicBehavior();
        }

        /// <summary>
        /// Виртуальный метод для считывания серийного номера контроллера
        /// </summary>
        public virtual void ReadID(out Int64 id1, out Int64 id2, out Int64 id3)
        {
            BasicBehavior();
            id1 = 0;
            id2 = 0;
            id3 = 0;
        }

        /// <summary>
        /// Виртуальный метод для запроса состояний входов выходов контроллера
        /// </summary>
        public virtual void ReadPinsState(out uint inputs, out uint outputs)
        {
            BasicBehavior();
            inputs = 0;
            outputs = 0;
        }

        /// <summary>
        /// Виртуальный метод предназначенный для установки новых выходов
        /// </summary>
        /// <param name="pins">элементы которые следует контроллировать</param>
        /// <param name="newState">новое состояние</param>
        public virtual void WritePinsState(ControllerOutput pins, int newState)
        {
            BasicBehavior();
        }

        /// <summary>
        /// Виртуальный метод для управления наливом
        /// </summary>
        public virtual void FillSetDoze(int doze, int dozePlus, Int64 user_id, int CustomPrice, Int16 indexTrk)
        {
            BasicBehavior();
        }

        /// <summary>
        /// Виртуальный метод для запуска налива
        /// </summary>
        public virtual void FillSetStart(bool start)
        {
            BasicBehavior();
        }

        /// <summary>
        /// Виртуальный метод считывания состояния контроллера
        /// </summary>
        public virtual int ReadImpulseCounter(out bool PumpOn, out bool FillComplete)
        {
            BasicBehavior();
            PumpOn = false;
            FillComplete = false;
            return 0;
        }

        /// <summary>
        /// Виртуальный метод для обнуления счетчика импульсов
        /// </summary>
        public virtual void ClearImpulseCounter()
        {
            BasicBehavior();
        }

        /// <summary>
        /// Виртуальный метод для себроса лога на контроллере
        /// </summary>
        public virtual void ResetLogger()
        {
            BasicBehavior();
        }

        /// <summary>
        /// Виртуальный метод для чтения служебной информации лога
        /// </summary>
        /// <param name="loggerInfo">Информация лога</param>
        public virtual void LoggerReadInfo(out LoggerInfo loggerInfo)
        {
            BasicBehavior();
            loggerInfo = new LoggerInfo();
        }

        /// <summary>
        /// Виртуальный метод для считывания группы сообщений лога
        /// </summary>
        public virtual bool GroupGetLogger(int index, int count, bool check_crc, out ControllerLoggerMessage[] messages)
        {
            BasicBehavior();
            messages = null;
            return false;
        }

        /// <summary>
        /// Виртуальный метод для считывания группы сообщений лога
        /// </summary>
        public virtual bool GroupGetLogger2(int index, int count, bool check_crc, out ControllerLoggerMessage[] messages)
        {
            BasicBehavior();
            messages = null;
            return false;
        }

        public virtual bool GroupGetLogger2(UInt32 ID_start, int count, bool check_crc, out ControllerLoggerMessage[] messages)
        {
            BasicBehavior();
            messages = null;
            return false;
        }

        /// <summary>
        /// Виртуальный метод для чтения сообщения из лога
        /// </summary>
        public virtual void LoggerReadMessage(int index, out ControllerLoggerMessage message)
        {
            BasicBehavior();
            message = null;
        }

        /// <summary>
        /// Виртуальный метод для сброса конфигурации пистолетов
        /// </summary>
        public virtual void ResetConfigTRK_mech()
        {
            BasicBehavior();
        }

        /// <summary>
        /// Виртуальный метод для сброса конфигурации пистолетов
        /// </summary>
        public virtual void ResetConfigTRK_smart()
        {
            BasicBehavior();
        }

        /// <summary>
        /// Виртуальный метод для записи конфигурации охранного терминала (механического)
        /// </summary>
        /// <returns></returns>
        public virtual int SetConfigTRK_mechanical(DbTRK_mechanical config, int Price)
        {
            BasicBehavior();
            return 0;
        }
        public virtual void GetConfigTRK_mechanical(ref DbTRK_mechanical config)
        {
            BasicBehavior();
        }
        /// <summary>
        /// Виртуальный метод для проверки конфигурации охранного терминала (механического)
        /// </summary>
        /// <returns></returns>
        public virtual bool CheckConfigTRK_mechanical(DbTRK_mechanical TRK_mech_sample)
        {
            BasicBehavior();
            return false;
        }
        
        /// <summary>
        /// Виртуальный метод для записи конфигурации смарт-пистолетов
        /// </summary>
        /// <returns></returns>
        public virtual int SetConfigTRK_smart(FendevikDbSmartTRK config)
        {
            BasicBehavior();
            return 0;
        }

        public virtual void GetConfigTRK_smart(ref FendevikDbSmartTRK config)
        {
            BasicBehavior();
        }

        /// <summary>
        /// Сброс параметров лицевых счетов и карт доступа
        /// </summary>
        public virtual void ResetUsers()
        {
            BasicBehavior();
        }

        /// <summary>
        /// Сброс конфигурации и параметров лимитов по лицевым счетам
        /// </summary>
        public virtual void ResetUserLimits()
        {
            BasicBehavior();
        }

        /// <summary>
        /// Сброс конфигурации уровнемеров
        /// </summary>
        public virtual void ResetLevelMeters()
        {
            BasicBehavior();
        }

        /// <summary>
        /// Сброс параметров модулей БАРС на контроллерах 1300 и 1307
        /// </summary>
        public virtual void ResetCardReader()
        {
            BasicBehavior();
        }

        /// <summary>
        /// Сброс параметров порта принтера чеков
        /// </summary>
        public virtual void ResetPrinters()
        {
            BasicBehavior();
        }

        /// <summary>
        /// Сброс констант имени организации подразделения лог.сер.номера АЗС устройств
        /// </summary>
        public virtual void ResetConstConfig()
        {
            BasicBehavior();
        }

        /// <summary>
        /// Виртуальный метод для записи конфигурации модуля БАРС
        /// </summary>
        public virtual void WriteConfigCardReader(SolroNor.Source.Data.ControllerCardReader config)
        {
            BasicBehavior();
        }

        /// <summary>
        /// Виртуальный метод для записи конфигурации принтера
        /// </summary>
        public virtual void WriteConfigPrinter(FendevikDbPrinter printerConfig)
        {
            BasicBehavior();
        }

        /// <summary>
        /// Виртуальный метод для записи конфигурации модема
        /// </summary>
        public virtual void WriteModemGprsConfig(ControllerModemGprsConfig modemConfig)
        {
            BasicBehavior();
        }

        /// <summary>
        /// Виртуальный метод для чтения тестового режима контроллера
        /// </summary>
        public virtual void ReadControllerStopMode(out bool inStopMode)
        {
            BasicBehavior();
            inStopMode = false;
        }

        /// <summary>
        /// Виртуальный метод для записи тестового режима контроллера
        /// </summary>
        public virtual void WriteControllerStopMode(bool inStopMode)
        {
            BasicBehavior();
        }

        /// <summary>
        /// Виртуальный метод для записи конфигурации пользователя
        /// </summary>
        public virtual int SetConfigUser(int index, ControllerUser config)
        {
            BasicBehavior();
            return 0;
        }

        /// <summary>
        /// Виртуальный метод для записи конфигурации уровнемера
        /// </summary>
        public virtual int SetConfigLevelMeter_1(int index, DbLevelMeters config,
            int maxVolume, FendevikDbLevelMeterParams par)
        {
            BasicBehavior();
            return 0;
        }

        /// <summary>
        /// Виртуальный метод для записи конфигурации (общей, таблици шаблона и перепускного отверстия) уровнемера
        /// </summary>
        public virtual int SetConfigLevelMeter(int index, DbLevelMeters config)
        {
            BasicBehavior();
            return 0;
        }

        /// <summary>
        /// Метод записи конфигурации уровнемера
        /// </summary>
        /// <param name="index">Номер уровнемера</param>
        /// <param name="section">Данные конфигурации секции</param>
        /// <param name="config">Данные параметров уровнемера</param>
        /// <param name="ControlLevel">Критический уровень</param>
        /// <returns></returns>
        public virtual int SetConfigLevelMeter2(int index, DbTankSections section,
            FendevikDbLevelMeterParams config, int ControlLevel)
        {
            BasicBehavior();
            return 0;
        }

        /// <summary>
        /// Метод чтения конфигурации уровнемера
        /// </summary>
        /// <param name="index">Номер уровнемера</param>
        /// <param name="section">Данные конфигурации секции</param>
        /// <param name="config">Данные параметров уровнемера</param>
        /// <param name="ControlLevel">Критический уровень</param>
        /// <returns></returns>
        public virtual int GetConfigLevelMeter2(int index, out DbTankSections section,
            out FendevikDbLevelMeterParams config, out int ControlLevel)
        {
            BasicBehavior();
            section = null;
            config = null;
            ControlLevel = 0;
            return 0;
        }

        /// <summary>
        /// Виртуальный метод для чтения конфигурации уровнемера
        /// </summary>
        /// <param name="index">Номер уровнемера в группе</param>
        /// <param name="configLM">Общая конфигурация</param>
        /// <param name="par">Конфигурация параметров</param>
        /// <returns></returns>
        public virtual int GetConfigLevelMeter(int index, out DbLevelMeters configLM,
            ref FendevikDbLevelMeterParams par)
        {
            BasicBehavior();
            configLM = null;
            return 0;
        }
        /// <summary>
        /// Виртуальный метод для записи конфигурации пользователя
        /// </summary>
        public virtual int SetConfigUserLimit(int index, ControllerUser config, UserLimit userLimit)
        {
            BasicBehavior();
            return 0;
        }

        /// <summary>
        /// Виртуальный метод для чтения конфигурации пользователя
        /// </summary>
        public virtual int GetConfigUser(int index, out ControllerUser config)
        {
            BasicBehavior();
            config = new ControllerUser();
            return 0;
        }

        /// <summary>
        /// Виртуальный метод для чтения конфигурации пользователя
        /// </summary>
        public virtual int GetConfigUserLimit(int index, out ControllerUser config,
            out UserLimit userLimit)
        {
            BasicBehavior();
            config = new ControllerUser();
            userLimit = null;
            return 0;
        }

        /// <summary>
        /// Виртуальный метод для записи лимита пользователя
        /// </summary>
        public virtual int SetUserLimit(int index, UserLimit userLimit)
        {
            BasicBehavior();
            userLimit = null;
            return 0;
        }

        /// <summary>
        /// Виртуальный метод для чтения группы лимитов пользователя
        /// </summary>
        public virtual bool GroupGetUserLimit(int index, int count, out UserLimit[] userLimit)
        {
            BasicBehavior();
            userLimit = null;
            return false;
        }

        /// <summary>
        /// Виртуальный метод для чтения группы конфигурации и лимита пользователя
        /// </summary>
        public virtual bool GroupGetUserConfigLimit(int index, int count,
            out ControllerUser[] userConfig, out UserLimit[] userLimit, out int errorLimit)
        {
            BasicBehavior();
            userConfig = null;
            userLimit = null;
            errorLimit = 0;
            return false;
        }

        /// <summary>
        /// Виртуальный метод для чтения группы пустых карточек
        /// </summary>
        public virtual bool GroupGetEmptyUsersCount(int index, int count, out int first_empty,
            out int count_empty)
        {
            BasicBehavior();
            first_empty = -1;
            count_empty = -1;
            return false;
        }

        /// <summary>
        /// Записать группу балансов
        /// </summary>
        public virtual bool GroupSetConfigBalance(int index, int count, SectionBalance[] balance)
        {
            BasicBehavior();
            return false;
        }

        /// <summary>
        /// Создать таблици преобразования
        /// </summary>
        public virtual bool GroupSetConfigLmTable(int index_urov, int index, int count, LevelMeterTableData[] lmTableConfig)
        {
            BasicBehavior();
            return false;
        }

        /// <summary>
        /// Виртуальный метод для записи группы конфигурации и лимита пользователя
        /// </summary>
        public virtual bool GroupSetConfigUserLimit(int index, int count,
            ControllerUser[] userConfig, UserLimit[] userLimit)
        {
            BasicBehavior();
            return false;
        }

        /// <summary>
        /// Виртуальный метод для записи "пустой" группы карточек
        /// </summary>
        public virtual bool GroupSetConfigUserTrail(int index, int count)
        {
            BasicBehavior();
            return false;
        }

        /// <summary>
        /// Виртуальный метод для записи группы "не активных карточек"
        /// </summary>
        public virtual bool GroupSetConfigUserEmpty(int index, int count)
        {
            BasicBehavior();
            return false;
        }

        /// <summary>
        /// Виртуальный метод для чтения данных группы баланса
        /// </summary>
        public virtual bool GroupGetBalanceData(int index, int count, out SectionBalance[] balance)
        {
            BasicBehavior();
            balance = null;
            return false;
        }

        /// <summary>
        /// Виртуальный метод реализующий чтение группы показаний
        /// по уровнемерам
        /// </summary>
        /// <param name="index">Индекс уровнемера</param>
        /// <param name="count">Кол-во уровнемеров</param>
        public virtual bool GroupGetLevelMeters(int index, int count, out LevelMeterData[] dataLM)
        {
            BasicBehavior();
            dataLM = null;
            return false;
        }

        /// <summary>
        /// Виртуальный метод для проверки лимита пользователя
        /// </summary>
        public virtual int GetUserLimit(int index, out UserLimit userLimit)
        {
            BasicBehavior();
            userLimit = null;
            return 0;
        }

        /// <summary>
        /// Виртуальный метод предназначенный для проверки показаний уровнемеров
        /// </summary>
        /// <param name="index">Индекс уровнемера в списке</param>
        /// <param name="data">Данные уровнемера</param>
        /// <returns></returns>
        public virtual void LevelMeterReadData(int index, out LevelMeterData data)
        {
            BasicBehavior();
            data = new LevelMeterData();
        }

        /// <summary>
        /// Виртуальный метод реализующий чтение группы таблиц 
        /// </summary>
        /// <param name="index_urov">Индекс уровня</param>
        /// <param name="index">Начальный индекс в таблице</param>
        /// <param name="count">Кол-во элементов</param>
        public virtual bool GroupGetLmTableData(int index_urov, int index, int count,
            out LevelMeterTableData[] table_data)
        {
            BasicBehavior();
            table_data = null;
            return false;
        }

        /// <summary>
        /// Виртуальный метод для чтения ошибок интерфейса
        /// </summary>
        public virtual void ReadInterfaceError(out int error1, out int error2)
        {
            BasicBehavior();
            error1 = error2 = 0;
        }

        /// <summary>
        /// Виртуальный метод для записи конфигурации аппаратного обеспечения контроллера
        /// </summary>
        /// <param name="hardwareConfig"></param>
        public virtual void WriteHardwareConfig(ControllerHardwareConfig hardwareConfig)
        {
            BasicBehavior();
        }

        /// <summary>
        /// Виртуальный метод для записи конфигурации модема сервера
        /// </summary>
        /// <param name="modemConfig"></param>
        public virtual void WriteModemServerConfig(ControllerModemServerConfig modemConfig)
        {
            BasicBehavior();
        }

        /// <summary>
        /// Виртуальный метод для чтения конфигурации модуля чтения карточек
        /// </summary>
        public virtual void ReadCardReaderConfig(out SolroNor.Source.Data.ControllerCardReader config)
        {
            BasicBehavior();
            config = null;
        }

        /// <summary>
        /// Виртуальный метод для чтения конфигурации принтера чеков
        /// </summary>
        public virtual void ReadPrinterConfig(out FendevikDbPrinter printerConfig)
        {
            BasicBehavior();
            printerConfig = null;
        }

        /// <summary>
        /// Виртуальный метод для чтения конфигурации GPRS модема
        /// </summary>
        public virtual void ReadModemGprsConfig(out ControllerModemGprsConfig modemConfig)
        {
            BasicBehavior();
            modemConfig = null;
        }

        /// <summary>
        /// Виртуальный метод для чтения конфигурации модема сервера АЗС
        /// </summary>
        public virtual void ReadModemServerConfig(out ControllerModemServerConfig modemConfig)
        {
            BasicBehavior();
            modemConfig = null;
        }

        /// <summary>
        /// Виртуальный метод для чтения конфигурации аппаратного обеспечения контроллера
        /// </summary>
        /// <param name="hardwareConfig"></param>
        public virtual void ReadHardwareConfig(out ControllerHardwareConfig hardwareConfig)
        {
            BasicBehavior();
            hardwareConfig = null;
        }

        /// <summary>
        /// Метод для записи группы организаций и цен
        /// </summary>
        public virtual bool GroupSetConfigOrganization(int index, int count,
            OrganizationPrice[] orgPrice)
        {
            BasicBehavior();
            return false;
        }

        public virtual MonitoringInfoObject MonitoringIntegration_GetFullInfo()
        {
            BasicBehavior();
            return new MonitoringInfoObject();
        }
        #endregion

        #region DATABASE-METHODS

        /// <summary>
        /// Метод перезаписи в контроллер параметров по-умолчанию
        /// Приводит к потере логов.
        /// </summary>
        /// 
        /// <exception cref="SolroNor.Utils.Protocol.FendevikProtocolException">
        /// В случае ошибки при чтении данных из устройства
        /// </exception>
        public virtual void SetFactoryDefaults()
        {
        }

        /// <summary>
        /// Метод считывающий критический уровень топлива
        /// </summary>
        /// <param name="level">Уровни уведомления</param>
        public virtual void ReadСriticalLevel(ref DbController level)
        {
            BasicBehavior();
            level = null;
        }

        /// <summary>
        /// Метод записывающий критический уровень топлива
        /// </summary>
        /// <param name="level">Уровни уведомления</param>
        public virtual int WriteСriticalLevel(DbController level)
        {
            BasicBehavior();
            return 0;
        }

        /// <summary>
        /// Метод отправляющий ключ клуба в контроллер
        /// </summary>
        /// <param name="key">Состояние считывания ключа</param>
        public virtual KeySvoyClub SendKeySvoyClub(ref Key key)
        {
            BasicBehavior();
            key = FendevikProtocol.Key.NotKey;
            return new KeySvoyClub();
        }

        public virtual void SendServerStatus(out byte[] answer)
        {
            BasicBehavior();
            answer = new byte[256];
        }

        /// <summary>
        /// Метод возвращающий статус текущей конфигурации
        /// </summary>
        /// <param name="max">Локальная переменная для максимального кол-во организаций</param>
        /// <param name="count_orgs">Кол-во организаций в конфигурации</param>
        public virtual bool GetConfigurationsOrgs(out UInt32 max, out UInt32 count_orgs)
        {
            BasicBehavior();
            max = 0;
            count_orgs = 0;
            return false;
        }

        /// <summary>
        /// Метод читает данные о группе организаций
        /// </summary>
        /// <param name="index">Индекс начальной организации</param>
        /// <param name="count_org">Кол-во организаций</param>
        /// <param name="listOrg">Список для хранения данных организаций</param>
        /// <returns></returns>
        public virtual bool ReadGroupOrganizations(UInt32 index, UInt32 count_org, out List<Organisation> listOrg)
        {
            BasicBehavior();
            listOrg = new List<Organisation>();
            // Left unoverridden, this throws before the empty list and true can be returned.
            return true;
        }

        /// <summary>
        /// Метод записывает данные в блок или устройство для передачи организаций по таксировщикам цен
        /// </summary>
        /// <param name="index">Индекс начальной организации</param>
        /// <param name="size">Размер блока</param>
        /// <param name="remain">Остаток блока</param>
        /// <param name="listOrg">Коллекция организаций для записи</param>
        /// <returns></returns>
        public virtual bool WriteGroupOrganizations(int index, int size, int remain, List<Organisation> listOrg)
        {
            BasicBehavior();
            return false;
        }

        /// <summary>
        /// Метод записи групп LimitUser2 пользователей в контроллер
        /// </summary>
        /// <param name="index">Начальный индекс</param>
        /// <param name="count">Кол-во</param>
        /// <param name="check_crc">Флаг проверки CRC</param>
        /// <param name="config">Массив переменных для записи</param>
        /// <param name="userLimit">Массив переменных для записи</param>
        /// <returns>CRC проверен успешно</returns>
        public virtual bool GroupSetConfigUserLimit10(int index, int count, bool check_crc,
            ControllerUser10[] config, UserLimit[] userLimit)
        {
            BasicBehavior();
            return false;
        }

        /// <summary>
        /// Метод чтения групп LimitUser2 пользователей из контроллера
        /// </summary>
        /// <param name="index">Начальный индекс</param>
        /// <param name="count">Кол-во</param>
        /// <param name="check_crc">Флаг проверки CRC</param>
        /// <param name="userLimit">Массив переменных</param>
        /// <returns>CRC проверен успешно</returns>
        public virtual bool GroupGetConfigUserLimit10(int index, int count, bool check_crc, out ControllerUser10[] userConfig, out UserLimit[] userLimit)
        {
            BasicBehavior();
            userConfig = new ControllerUser10[0];
            userLimit = new UserLimit[0];
            return false;
        }

        /// <summary>
        /// Метод для чтения количества LimitUser2 записанных карт
        /// </summary>
        /// <returns>Количество карт или -1 - устройство не прочитано</returns>
        public virtual bool ReadCountUsers(out int count, out byte ok)
        {
            BasicBehavior();
            count = 0;
            ok = 0;
            return false;
        }

        /// <summary>
        /// Метод для записи количества LimitUser2 записанных карт
        /// </summary>
        /// <param name="count">Количество карт</param>
        /// <returns>Записано успешно</returns>
        public virtual bool WriteCountUsers(ushort count)
        {
            BasicBehavior();
            return false;
        }

        #endregion


    }
}
