/*
 * Defines the base contract for talking to a controller over an IoDeviceHelper: subclasses open
 * and close the link, run request/answer exchanges and report errors by throwing
 * DataLinkProtocolException through GenerateException. Most virtuals here do nothing or return
 * fixed values until a subclass overrides them.
 */
namespace SolroNor.Utils
{
    public abstract class DataLinkProtocol
    {
        public uint IdCpu1 { get; set; }

        public uint IdCpu2 { get; set; }

        public uint IdCpu3 { get; set; }

        public int CountErrorTimeout { get; set; }

        public int CountErrorProtocol { get; set; }

        public int SleepAfterErrorTimeout { get; set; }

        /// <summary>
        /// Set by subclasses; IsOpen treats null as closed.
        /// </summary>
        protected IoDeviceHelper _device;
        
        public IoDeviceHelper IoDevice { get { return _device; } }

        public const int ACK = 121;
        public const int NACK = 31;
        /// <summary>
        /// Never returns normally: it always throws, so code after a call to it does not run.
        /// </summary>
        protected void GenerateException(string message, int ErrorCode)
        {
            throw new DataLinkProtocolException(message, ErrorCode);
        }

        public virtual void Open(byte address)
        {
        }

        public virtual void Close()
        {
        }

        /// <summary>
        /// Base returns 0 and touches neither buffer.
        /// </summary>
        public virtual int DoExchange(byte[] outBuffer, int outCount, bool check_crc, byte[] inBuffer)
        {
            return 0;
        }

        /// <summary>
        /// Base sets result false and returns 0, so callers see a failed exchange unless a subclass
        /// overrides it.
        /// </summary>
        public virtual int DoExchange(byte[] outBuffer, int outCount, bool check_crc, byte[] inBuffer, bool wait_answer, out bool result, SolroNor.Source.Utils.StructRead structRead)
        {
            result = false;
            return 0;
        }

        /// <summary>
        /// Передача логина и пароля контроллеру (только по GPRS/Ethernet).
        /// </summary>
        public virtual int DoExchange(string login, string password, byte[] inBuffer, bool check_crc, out bool result, SolroNor.Source.Utils.StructRead structRead)
        {
            // Base reports success without sending anything, unlike the overload above, which
            // reports failure.
            result = true;
            return 0;
        }

        /// <summary>
        /// True only when a device is attached and reports connected; the base IoDeviceHelper
        /// always answers true.
        /// </summary>
        public virtual bool IsOpen { get { return _device != null && _device.IsConnected(); } }

        public virtual bool isGPRS()
        {
            return false;
        }

        public virtual void ChangeAddress(byte address)
        {
        }
    }
}
