/*
 * Builds a firmware file with a valid header and CRCs, opens it in FormUpdateFirmware through its
 * open-file dialog, and starts the update against a Device listening on a local TCP port. The
 * protocol reaches the device through DatalinkProtocolTcpIp. The test pumps the form's messages
 * until its log reports completion, then checks the version the device holds. Each test gets its
 * own temp folder and device, both released in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ControllerDevice;
using SolroNor.Data;
using SolroNor.Source.Utils;
using SolroNor.Source.Utils.FirmwareUpdate;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>Firmware update (v1 bootloader): a file chosen in FormUpdateFirmware's open-file dialog, written to the controller stand-in.</summary>
    public class FirmwareTests : IDisposable
    {
        private readonly Device _device = new Device();
        private readonly DatalinkProtocolTcpIp _link;
        private readonly string _work = Path.Combine(Path.GetTempPath(), "solronor-fw-" + Guid.NewGuid().ToString("N"));

        public FirmwareTests()
        {
            Directory.CreateDirectory(_work);
            // Port 0 lets the device pick a free port, and the port it returns is the one the TCP
            // link connects to.
            int port = _device.Start(0);
            _link = new DatalinkProtocolTcpIp(new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams("127.0.0.1", port)));
            // No pause is taken after a link error, so retries do not slow the test.
            _link.SleepAfterErrorTimeout = 0;
        }

        public void Dispose()
        {
            _device.Stop();
            Directory.Delete(_work, true);
        }

        /// <summary>A firmware file as the bootloader takes it: header (CRCs as the STM32 computes them), then the payload.</summary>
        private static byte[] FirmwareFile(uint version, int size)
        {
            byte[] payload = new byte[size];
            // Seed 1 makes the payload the same on every run.
            new Random(1).NextBytes(payload);
            var header = new FirmwareHeader
            {
                Signature = 1437226410u, VersionFormat = 1, TypeController = 1, CryptAlgoritm = 1, FirmwareVersion = version,
                FirmwareOffset = 36, FirmwareCryptSize = (uint)size, FirmwareCryptCRC32 = CRC.STM32_SoftCRC32(payload, size),
            };
            // The header CRC covers the first 32 bytes, serialised while HeeaderCRC32 is still
            // unset; the header is then serialised again below with the CRC filled in.
            header.HeeaderCRC32 = CRC.STM32_SoftCRC32(FirmwareHeader.GetBytes(header), 32);
            // A 36-byte header, matching FirmwareOffset, is followed by the payload, so 5000 bytes
            // give a 5036-byte file.
            byte[] file = new byte[36 + size];
            FirmwareHeader.GetBytes(header).CopyTo(file, 0);
            payload.CopyTo(file, 36);
            return file;
        }

        [Fact]
        public void FirmwareChosenInTheWindow_IsWrittenVerified_AndRunsAfterReboot()
        {
            string local = Path.Combine(_work, "BS-02_1.23.11.bin");
            File.WriteAllBytes(local, FirmwareFile(0x01170B00, 5000));

            var controller = new DbController { Address = 1 };
            using (var form = new FormUpdateFirmware { Controller = controller, Protocol = FendevikProtocolFactory.GetProtocol(_link, controller) })
            {
                // Reading Handle creates the form's window handle before any button handler runs,
                // as a shown form would have it.
                IntPtr handle = form.Handle;
                // "Открыть файл": the user types the file's path in the open-file dialog and presses its open button
                RefDataFormTests.Press(form, "toolStripButtonOpen_Click", dialog =>
                    dialog.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = local);
                // The update's progress goes to textBoxDebug, which the loop below watches.
                RefDataFormTests.Press(form, "toolStripButtonStart_Click");
                var log = RefDataFormTests.Field<TextBox>(form, "textBoxDebug");
                // Waits up to 1500 × 20 ms, about 30 s, pumping messages so the log's text keeps
                // updating.
                for (int i = 0; i < 1500 && !log.Text.Contains("Обновление завершено"); i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                Assert.Contains("Прошивка записана и проверена", log.Text);
            }
            // The device must now report the written version's bytes, from most to least
            // significant.
            Assert.Equal(new byte[] { 1, 0x17, 0x0B, 0 }, _device.Firmware);
        }
    }
}
