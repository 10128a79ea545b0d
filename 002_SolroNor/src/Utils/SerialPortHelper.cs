/*
 * Wraps a System.IO.Ports.SerialPort, built from a SerialPortSetup, as an IoDeviceHelper that
 * opens on demand and reads exactly the requested byte count.
 */
using System;
using System.IO.Ports;

namespace SolroNor.Utils
{
    /// <summary>
    /// Последовательный порт (RS232/USB-адаптер) как устройство обмена с контроллером.
    /// </summary>
    public class SerialPortHelper : IoDeviceHelper
    {
        private readonly SerialPort _port;

        public SerialPortHelper(SerialPortSetup setup)
        {
            _port = new SerialPort(setup.Name, setup.Speed, setup.Parity, setup.CountDataBits, setup.CountStopBits);
            _port.ReadTimeout = setup.TimeoutRead;
            _port.WriteTimeout = setup.TimeoutWrite;
        }

        public override void Open()
        {
            // Skipping an already open port lets callers call Open before every exchange.
            if (!_port.IsOpen)
                _port.Open();
        }

        public override void Close()
        {
            if (_port.IsOpen)
                _port.Close();
        }

        public override void FlushOutput()
        {
            // SerialPort throws InvalidOperationException when discarding on a closed port, so
            // both flushes do nothing in that case.
            if (_port.IsOpen)
                _port.DiscardOutBuffer();
        }

        public override void FlushInput()
        {
            if (_port.IsOpen)
                _port.DiscardInBuffer();
        }

        public override bool IsConnected()
        {
            return _port.IsOpen;
        }

        public override void Write(byte[] buffer, int count)
        {
            _port.Write(buffer, 0, count);
        }

        public override void WriteByte(byte data)
        {
            _port.Write(new byte[] { data }, 0, 1);
        }

        /// <summary>
        /// По таймауту порта бросает TimeoutException.
        /// </summary>
        public override void Read(byte[] buffer, int count)
        {
            int offset = 0;
            while (offset < count)
                offset += _port.Read(buffer, offset, count - offset);
        }


        public override void ReadTimeout(int timeout)
        {
            // Takes effect on the next Read.
            _port.ReadTimeout = timeout;
        }
    }
}
