/*
 * Gives the protocol layer a device-neutral byte channel. IoDeviceHelper has do-nothing virtual
 * open, flush, read and write methods for subclasses to fill, and SerialPortSetup holds serial
 * line settings with their defaults.
 */
using System.IO.Ports;

namespace SolroNor.Utils
{
    public abstract class IoDeviceHelper
    {
        public IoDeviceHelper()
        {
        }

        public virtual void Open()
        {
        }

        public virtual void Close()
        {
        }

        public virtual void FlushOutput()
        {
        }

        public virtual void FlushInput()
        {
        }

        /// <summary>
        /// Base always answers true, so the protocol's IsOpen then depends only on a device being
        /// set.
        /// </summary>
        public virtual bool IsConnected()
        {
            return true;
        }

        /// <summary>
        /// Input is flushed before output; both are no-ops unless overridden.
        /// </summary>
        public void FlushAll()
        {
            this.FlushInput();
            this.FlushOutput();
        }

        public virtual void Write(byte[] buffer, int count)
        {
        }

        public virtual void WriteByte(byte data)
        {
        }

        public virtual void Read(byte[] buffer, int count)
        {
        }

        /// <summary>
        /// Читает count байт; false - чтение отменено через structRead.token. По таймауту - TimeoutException.
        /// </summary>
        public virtual bool Read(byte[] buffer, int count, SolroNor.Source.Utils.StructRead structRead)
        {
            // Cancellation is checked only once, before reading. A read already under way is not
            // interrupted here, and a null structRead skips the check.
            if (structRead != null && structRead.token.IsCancellationRequested)
                return false;
            Read(buffer, count);
            return true;
        }

        public virtual void ReadTimeout(int timeout)
        {
        }
    }


    public class SerialPortSetup
    {
        public string Name { get; set; }
        public int Speed { get; set; }
        public int CountDataBits { get; set; }
        public Parity Parity { get; set; }
        public StopBits CountStopBits { get; set; }
        public int TimeoutRead { get; set; }
        public int TimeoutWrite { get; set; }

        /// <summary>
        /// Defaults are COM1 at 9600, with 8 data bits, no parity and one stop bit.
        /// </summary>
        public SerialPortSetup()
        {
            Name = "COM1";
            Speed = 9600;
            CountDataBits = 8;
            Parity = Parity.None;
            CountStopBits = StopBits.One;
            TimeoutRead = 1500;
            TimeoutWrite = 500;
        }
    }
}
