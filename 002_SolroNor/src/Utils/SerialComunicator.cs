/*
 * Keeps one serial port object per port name for the whole process, reachable through the Single
 * instance either by name or by any number of link ids bound to it. RegisterPort creates or reuses
 * the port and binds the id; the lookups and Lock/Unlock throw PortWasntSetup for anything not
 * registered. A monitor on the registry guards the dictionaries. Each port carries its own
 * one-slot semaphore, which callers take with Lock and give back with Unlock around an exchange.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace SolroNor.Utils
{
    /// <summary>
    /// Реестр последовательных портов программы: один SerialPortHelper на имя порта, доступ к порту
    /// по имени или по идентификатору связи, с которым порт зарегистрирован. Lock/Unlock не дают
    /// двум обменам идти по одному порту одновременно.
    /// </summary>
    public class SerialComunicator
    {
        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
        private static readonly SerialComunicator _single = new SerialComunicator();

        /// <summary>
        /// Порт не зарегистрирован через RegisterPort.
        /// </summary>
        public class PortWasntSetup : Exception
        {
            public PortWasntSetup(string message) : base(message)
            {
            }
        }

        private class Port
        {
            public SerialPortHelper Helper;
            public SemaphoreSlim Sync = new SemaphoreSlim(1, 1);
        }

        /// <summary>
        /// The comparer is case-insensitive, so "COM3" and "com3" register and find the same port.
        /// </summary>
        private readonly Dictionary<string, Port> _byName = new Dictionary<string, Port>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Several ids may point to one Port; registering an existing id again rebinds it.
        /// </summary>
        private readonly Dictionary<long, Port> _byId = new Dictionary<long, Port>();

        private SerialComunicator()
        {
        }

        public static SerialComunicator Single { get { return _single; } }

        /// <summary>
        /// Регистрирует порт под идентификатором связи; повторная регистрация того же имени
        /// использует уже созданный порт.
        /// </summary>
        public void RegisterPort(string name, long id)
        {
            lock (this)
            {
                Port port;
                if (!_byName.TryGetValue(name, out port))
                {
                    SerialPortSetup setup = new SerialPortSetup();
                    setup.Name = name;
                    port = new Port { Helper = new SerialPortHelper(setup) };
                    _byName[name] = port;
                    _logger.Info("SerialComunicator::RegisterPort " + name + " id " + id);
                }
                // Runs for new and existing names alike, so a second id on a known port shares its
                // helper and its semaphore.
                _byId[id] = port;
            }
        }

        private Port Find(string name)
        {
            lock (this)
            {
                Port port;
                // A null name is reported as an unregistered port instead of reaching the
                // dictionary, which would throw ArgumentNullException.
                if (name == null || !_byName.TryGetValue(name, out port))
                    throw new PortWasntSetup("Порт " + name + " не зарегистрирован.");
                return port;
            }
        }

        private Port Find(long id)
        {
            lock (this)
            {
                Port port;
                if (!_byId.TryGetValue(id, out port))
                    throw new PortWasntSetup("Порт с индексом " + id + " не зарегистрирован.");
                return port;
            }
        }

        public IoDeviceHelper GetPortHelper(string name)
        {
            return Find(name).Helper;
        }

        public IoDeviceHelper GetPortHelper(int index)
        {
            return Find(index).Helper;
        }

        public void Lock(string name)
        {
            // Find releases the registry monitor before Wait, so a thread blocked on a busy port
            // does not hold up lookups of other ports.
            Find(name).Sync.Wait();
        }

        public void Lock(int index)
        {
            Find(index).Sync.Wait();
        }

        public void Unlock(string name)
        {
            // Must follow a matching Lock; a second Release on a free port exceeds the semaphore's
            // maximum of 1 and throws SemaphoreFullException.
            Find(name).Sync.Release();
        }

        public void Unlock(int index)
        {
            Find(index).Sync.Release();
        }
    }
}
