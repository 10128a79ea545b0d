/*
 * Groups controllers by their link record into one static list of ConnectionReserve objects, one
 * object per link Id, and builds the protocol used to talk to a controller over that link. In the
 * auto-read task, MakeConnections fills the list through AddConnectionToReserve, the task iterates
 * it, and ClearConnections empties it after each cycle. GetProtocol looks the link up again by Id
 * and picks a serial or TCP/IP data link from its link type, falling back to application settings
 * for other types. CheckConnection compares a per-instance call count with the number of
 * controllers added.
 */
using SolroNor.Source.Utils2.ComPortCheck;
using SolroNor;
using SolroNor.Data;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolroNor.Source.Reserves
{
    public class ConnectionReserve : IReserve
    {
        #region Variables

        /// <summary>
        /// Shared by all instances and the static methods; it holds at most one entry per link Id,
        /// because AddConnectionToReserve is the only place entries are added and it reuses an
        /// existing entry with the same Id.
        /// </summary>
        private static List<ConnectionReserve> connections = new List<ConnectionReserve>();
        private FendevikDbLinkType _connection;
        /// <summary>
        /// Controllers registered on this link; its count is the target that CheckConnection
        /// compares against.
        /// </summary>
        private List<DbController> _cList = new List<DbController>();
        /// <summary>
        /// The enumerator position is static and is reset by GetEnumerator, so only one enumeration
        /// of the list can run at a time.
        /// </summary>
        private static int position = -1;
        /// <summary>
        /// Counts CheckConnection calls for this instance; nothing in this class resets it.
        /// </summary>
        private int reqCounter;

        #endregion

        #region Методы

        /// <summary>
        /// Scans the shared list for an entry with the same link Id and appends the controller to
        /// it, otherwise creates a new entry holding just this controller. For example, three
        /// controllers on link 5 give one entry with three controllers, not three entries. Returns
        /// the entry the controller ended up in.
        /// </summary>
        public static ConnectionReserve AddConnectionToReserve(FendevikDbLinkType newConn, DbController controller)
        {

            foreach (var item in connections)
            {
                if (item._connection.Id == newConn.Id)
                {
                    item.AddControllerToConnection(controller);
                    return item;
                }
            }

            connections.Add(new ConnectionReserve(newConn, controller));
            // The entry was appended on the line above, so Last returns it.
            return connections.Last();
        }

        public static void ClearConnections()
        {
            connections.Clear();
        }

        /// <summary>
        /// Returns the field itself, not a copy, so later Add or Clear calls are visible through
        /// the returned reference.
        /// </summary>
        public static List<ConnectionReserve> GetConnections()
        {
            return connections;
        }

        /// <summary>
        /// Re-reads the link by Id and accepts its ComPortName only if COMPortCheck finds that name
        /// among the recognised USB serial adapters; otherwise it throws with a localized message.
        /// GetProtocol calls this each time it needs the port name, so the check repeats on every
        /// call.
        /// </summary>
        private static string GetPort(long connectionId)
        {
            var conn = DataAccessFactory.Instance.LinkManager.GetLinkType(connectionId);
            var COM_Port = conn.ComPortName;
            var verified = COMPortCheck.IsCheckComPort(COM_Port);

            if (!verified)
            {
                throw new Exception(SolroNor.FormMain._loc.GetString("ComPortFendevikError"));
            }

            return COM_Port;
        }

        
        #endregion

        #region Конструктор
        /// <summary>
        /// Private, so entries come only from AddConnectionToReserve, and each starts with exactly
        /// one controller.
        /// </summary>
        private ConnectionReserve(FendevikDbLinkType conn, DbController controller)
        {
            _connection = conn;
            _cList.Add(controller);
        }

        public long connId
        {
            get {return _connection.Id;}
        }

        /// <summary>
        /// Queries the database directly, not _cList: it takes controllers on the given link with
        /// IsDeleted == 1 and DoScanning == 0. When organizations are in use and the current user
        /// may not see all controllers, it narrows the result to the user's organization.
        /// </summary>
        public List<DbController> Controllers(long idlinkType)
        {
            using (FendevikDB db = new FendevikDB())
            {
                var dbCtrs = db.Controllers.Where(c => c.LinkTypeId == idlinkType && c.IsDeleted == 1 && c.DoScanning == 0).ToList();
                if (DataManager.Instance.UseOrg && DataManager.Instance.CurrentUser.VisibleAllControllers == 0)
                {
                    dbCtrs = dbCtrs.Where(c => c.IdOrganization == DataManager.Instance.CurrentUser.IdOrg).ToList();
                }

                return dbCtrs;
            }
        }

        #endregion

        #region Enumerator

        public Enumerator GetEnumerator()
        {
            // Resets the shared static position, so starting a new foreach restarts any
            // enumeration already in progress.
            position = -1;
            return new Enumerator();
        }

        public class Enumerator : IDisposable
        {
            public bool MoveNext()
            {
                // Advances the shared position and returns true while it is below the current list
                // count. With two entries it returns true, true, then false.
                position++;
                return (position < connections.Count());
            }

            // Declare the Current property on the foreach enumerator
            // class:
            public object Current
            {
                get
                {
                    try
                    {
                        return connections[position];
                    }
                    catch (IndexOutOfRangeException)
                    {
                        throw new InvalidOperationException();
                    }
                }
            }

            public void Dispose()
            {
            }
        }

        #endregion


        private void AddControllerToConnection(DbController controller)
        {
            _cList.Add(controller);
        }


        public bool isGPRS()
        {
            // A missing link object or link record both count as not GPRS.
            if (_connection == null) return false;
            FendevikDbLinkType conn;
            conn = DataAccessFactory.Instance.LinkManager.GetLinkType(_connection.Id);
            if (conn == null) { return false; }
            ControllerLinkType curr_conn = (ControllerLinkType)conn.LinkType;
            // ComPort gives false and Server gives true. Any other type follows the global
            // LinkType setting, where 0 means COM.
            switch (curr_conn)
            {
                case ControllerLinkType.ComPort:
                    return false;
                case ControllerLinkType.Server:
                    return true;
                default:
                    if (Properties.Settings.Default.LinkType == 0) return false;
                    return true;
            }
        }

        public FendevikProtocol GetProtocol(DbController controller)
        {
            // A null return means no link is set; callers must check for it.
            if (_connection == null) { return null; }
            ControllerLinkType curr_conn = (ControllerLinkType)DataAccessFactory.Instance.LinkManager.GetLinkType(_connection.Id).LinkType;
            DataLinkProtocol protocol = null;
            switch (curr_conn)
            {
                case ControllerLinkType.ComPort:
                    // If the serial communicator has not set up the port yet, the port is
                    // registered under this link's Id and construction is retried once. GetPort
                    // validates the port again on each call, so a port that vanished in between
                    // throws here.
                    try
                    {
                        protocol = new DatalinkProtocolSerial(GetPort(_connection.Id));
                    }
                    catch (SerialComunicator.PortWasntSetup)
                    {
                        SerialComunicator.Single.RegisterPort(GetPort(_connection.Id), _connection.Id);
                        protocol = new DatalinkProtocolSerial(GetPort(_connection.Id));
                    }
                    break;

                case ControllerLinkType.Server:
                    // The host and port come from the link record, which is looked up again for
                    // each value.
                    protocol = new DatalinkProtocolTcpIp(new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams(DataAccessFactory.Instance.LinkManager.GetLinkType(_connection.Id).ServerName, (int)DataAccessFactory.Instance.LinkManager.GetLinkType(_connection.Id).ServerPort)));
                    // TCP/IP links get an error-timeout count of 3; serial links keep the
                    // protocol's own value.
                    protocol.CountErrorTimeout = 3;
                    break;
                default:
                    // A setting of 0 uses the controller's own serial port index, and any other
                    // value uses the server from the settings.
                    if (Properties.Settings.Default.LinkType == 0)//COM
                    {
                        protocol = new DatalinkProtocolSerial(controller.SerialPortIndex);
                    }
                    else//Server
                    {
                        protocol = new DatalinkProtocolTcpIp(new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams(Properties.Settings.Default.ServerName, Properties.Settings.Default.ServerPort)));
                        protocol.CountErrorTimeout = 3;
                    }
                    break;
                       
            }
            // The controller's three CPU ids are copied onto the data link before the factory
            // wraps it, and the casts to uint assume non-negative values.
            protocol.IdCpu1 = (uint)controller.IdCpu1;
            protocol.IdCpu2 = (uint)controller.IdCpu2;
            protocol.IdCpu3 = (uint)controller.IdCpu3;

            return FendevikProtocolFactory.GetProtocol(protocol, controller);
        }

        /// <summary>
        /// Проверяем закончили ли все контроллеры соединения работу (по количеству запросов)
        /// </summary>
        /// <returns>Закончил или нет</returns>
        public bool CheckConnection()
        {
            // Returns true only on the call whose count equals the controller count. With three
            // controllers, calls 1 and 2 return false, call 3 returns true, and call 4 returns
            // false again because the counter keeps rising.
            reqCounter++;
            if (reqCounter == _cList.Count())
            {
                return true;
            }
            return false;
        }
    }
}
