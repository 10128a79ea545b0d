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
        /// Derived protocols set this device; IoDevice only exposes it.
        /// </summary>
        protected IoDeviceHelper _device;
        
        public IoDeviceHelper IoDevice { get { return _device; } }

        /// <summary>
        /// ACK and NACK are fixed byte values on the link; changing them breaks exchange with the
        /// controller.
        /// </summary>
        public const int ACK = 121;
        public const int NACK = 31;
        /// <summary>
        /// Always throws, so code after a call to it does not run.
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
        /// The base implementation sends nothing and returns 0; each concrete protocol overrides
        /// it.
        /// </summary>
        public virtual int DoExchange(byte[] outBuffer, int outCount, bool check_crc, byte[] inBuffer)
        {
            return 0;
        }
    }
}
