/*
 * Writes a firmware image to a controller through its bootloader and checks it before rebooting.
 * Controller must be set before DoUpdate is called. DoUpdate connects, reads the current version
 * and CRC32, sends the header followed by the firmware in pages of PageSize bytes, reads the
 * version and CRC32 back, and reboots only when both match the header. Any failure, or closing the
 * window between pages, ends the procedure with an exception before the reboot.
 */
using System;
using System.Windows.Forms;
using NLog;
using SolroNor.Data;
using SolroNor.Utils.Protocol;

namespace SolroNor.Source.Utils.FirmwareUpdate
{
    /// <summary>
    /// Запись прошивки в контроллер через загрузчик (протокол v1, команда 130): образ (заголовок и прошивка)
    /// передаётся постранично, затем загрузчик сообщает версию и CRC32 принятой прошивки, и контроллер перезагружается.
    /// </summary>
    public class FirmwareUpdater
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();

        // Размер страницы, передаваемой загрузчику за одну команду
        public const int PageSize = 1024;

        private FendevikProtocol _protocol;
        private readonly Form _form;
        private readonly FirmwareHeader _header;
        private readonly byte[] _firmware;

        // Вывод сообщений о ходе обновления
        public Action<string> OutString;

        public DbController Controller;

        /// <summary>
        /// Only changes the connection message text here.
        /// </summary>
        public bool ProtocolGPRS;

        public FirmwareUpdater(FendevikProtocol protocol, Form form, FirmwareHeader header, byte[] firmware)
        {
            _protocol = protocol;
            _form = form;
            _header = header;
            _firmware = firmware;
        }

        private void Out(string msg)
        {
            _logger.Info(msg);
            OutString?.Invoke(msg);
        }

        /// <summary>
        /// Процедура обновления: подключение, запись страниц, проверка версии и CRC32, перезагрузка
        /// </summary>
        public void DoUpdate()
        {
            Out("Подключение к контроллеру" + (ProtocolGPRS ? " (GPRS)" : "") + "...");
            _protocol.Open((byte)Controller.Address);
            _protocol.Logon(0);
            // The protocol object returned by reConnect for the reported software version replaces
            // _protocol and serves every later call.
            _protocol = _protocol.reConnect(_protocol.GetVersionSoftware());

            FirmwarePageInfo[] info;
            _protocol.BootloaderGetPageInfo(0, 1, true, out info);
            Out(String.Format("Текущее ПО: версия {0:X8}, CRC32 {1:X8}", info[0].Version, info[0].CRC32));

            // Образ: заголовок, затем прошивка
            byte[] header = FirmwareHeader.GetBytes(_header);
            byte[] image = new byte[header.Length + _firmware.Length];
            Array.Copy(header, image, header.Length);
            Array.Copy(_firmware, 0, image, header.Length, _firmware.Length);

            // Ceiling division: a 36-byte header plus 5000 bytes of firmware make 5036 bytes, so 5
            // pages, with the last holding 940 bytes.
            int countPage = (image.Length + PageSize - 1) / PageSize;
            Out(String.Format("Запись прошивки: {0} байт, {1} страниц", image.Length, countPage));
            for (int i = 0; i < countPage; i++)
            {
                // Окно закрыто - обновление прерывается
                if (_form != null && _form.IsDisposed)
                {
                    // Pages already sent stay written, and no reboot is requested.
                    throw new Exception("Обновление прервано");
                }

                byte[] page = new byte[Math.Min(PageSize, image.Length - i * PageSize)];
                Array.Copy(image, i * PageSize, page, 0, page.Length);
                _protocol.BootloaderWritePage(i, page);
                // Progress is reported every 16 pages and after the last one.
                if ((i + 1) % 16 == 0 || i + 1 == countPage)
                {
                    Out(String.Format("Записано страниц: {0} из {1}", i + 1, countPage));
                }
            }

            // Проверка принятой прошивки
            _protocol.BootloaderGetPageInfo(0, 1, true, out info);
            // The CRC32 read back from the bootloader is checked against FirmwareCryptCRC32, the
            // header's CRC of the encrypted firmware.
            if (info[0].Version != _header.FirmwareVersion || info[0].CRC32 != _header.FirmwareCryptCRC32)
            {
                throw new Exception(String.Format("Ошибка! Прошивка в контроллере не совпадает с файлом: версия {0:X8}, CRC32 {1:X8}.", info[0].Version, info[0].CRC32));
            }
            Out(String.Format("Прошивка записана и проверена: версия {0:X8}, CRC32 {1:X8}", info[0].Version, info[0].CRC32));

            _protocol.BootReboot();
            Out("Контроллер перезагружен. Обновление завершено.");
        }
    }
}
