/*
 * Builds a ready v2 protocol object for one controller. It reads the controller's link record in a
 * short-lived database context and closes that context before any device is touched. It then picks
 * the I/O device, wraps it in a data-link channel that carries the controller's three CPU ids, and
 * passes the channel to the version factory, which chooses the class from the controller's
 * ProtocolVersion.
 */
using System;
using System.Linq;
using System.Threading;
using SolroNor.Data;
using SolroNor.Source.Utils2.ComPortCheck;
using SolroNor.Utils;

namespace SolroNor.Source.Utils2.Protocol
{
	/// <summary>
	/// Канал v2 и протокол v2 для контроллера по записи его связи (как ConnectionReserve для v1):
	/// COM-порт - порт из SerialComunicator, сервер - TcpIpHelper на ServerName:ServerPort записи,
	/// иначе - по настройкам LinkType/ServerName/ServerPort.
	/// </summary>
	public static class ConnectionReserve_v2
	{
		public static FendevikProtocol_v2 GetProtocol(DbController controller, CancellationTokenSource cancel)
		{
			FendevikDbLinkType link;
			using (FendevikDB db = new FendevikDB())
			{
				// FirstOrDefault gives null when no link record matches LinkTypeId, and the code
				// then treats the controller as a Default link.
				link = db.LinkConfigs.Where(c => c.Id == controller.LinkTypeId).FirstOrDefault();
			}

			IoDeviceHelper device;
			// A null record maps to Default, so the ComPort and Server branches, which read fields
			// of link, run only when a record exists.
			ControllerLinkType type = link == null ? ControllerLinkType.Default : (ControllerLinkType)link.LinkType;
			if (type == ControllerLinkType.ComPort)
			{
				// The port is checked before it is registered, so a port that fails the check
				// stops here with the localized error and nothing is registered.
				if (!COMPortCheck.IsCheckComPort(link.ComPortName))
				{
					throw new Exception(FormMain._loc.GetString("ComPortFendevikError"));
				}
				// The port is registered under the link record's Id, and only after that is its
				// helper fetched by name.
				SerialComunicator.Single.RegisterPort(link.ComPortName, link.Id);
				device = SerialComunicator.Single.GetPortHelper(link.ComPortName);
			}
			else if (type == ControllerLinkType.Server)
			{
				device = new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams(link.ServerName, (Int32)link.ServerPort));
			}
			else if (Properties.Settings.Default.LinkType == 0)
			{
				device = SerialComunicator.Single.GetPortHelper(controller.SerialPortIndex);
			}
			else
			{
				device = new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams(Properties.Settings.Default.ServerName, Properties.Settings.Default.ServerPort));
			}

			SolroNor.Source.Utils.DataLinkProtocol protocol = new SolroNor.Source.Utils.DataLinkProtocol(device);
			// Only TCP channels get a CountErrorTimeout of 3. Serial channels keep the channel's
			// own default.
			if (device is TcpIpHelper)
				protocol.CountErrorTimeout = 3;
			protocol.IdCpu1 = (UInt32)controller.IdCpu1;
			protocol.IdCpu2 = (UInt32)controller.IdCpu2;
			protocol.IdCpu3 = (UInt32)controller.IdCpu3;

			// DateTime.MinValue: первая команда без логона сама выполнит логон (OpenConnection).
			return FendevikProtocolFactory_v2.GetProtocol(protocol, controller, cancel, DateTime.MinValue);
		}
	}
}
