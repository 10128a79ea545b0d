using System;
using System.Runtime.InteropServices;
using System.Threading;
using SolroNor.Data;
using SolroNor.Source.Utils2.Crypt;
using SolroNor.Source.Utils2.Packets;
using SolroNor.Source.Utils2.Structs;

namespace SolroNor.Source.Utils2.Protocol
{
	/// <summary>
	/// Протокол 6.0: к командам 5.0 добавлены проверка пароля по хешу (после 3.0 её не было) и чтение состояния контроллера и автообновления; фабрика выбирает эту версию для ProtocolVersion 6.
	/// </summary>
	public class FendevikProtocol_v2_Protocol_v6_0 : FendevikProtocol_v2_Protocol_v5_0
	{
		public override string NameProtocol => "Protocol version 3 [6.0]";

		public FendevikProtocol_v2_Protocol_v6_0(DbController controller, SolroNor.Utils.DataLinkProtocol protocol, CancellationTokenSource cancel, DateTime tStartLogon) : base(controller, protocol, cancel, tStartLogon)
		{
			_address = (byte)controller.Address;
		}

		/// <summary>
		/// Проверка пароля по хешу (команда 23.1, как в версии 2.0): в ответе с байта 5 статус
		/// (0 - принят), счётчики смены и сброса пароля.
		/// </summary>
		public override bool IsAuthorize(uint hash)
		{
			byte[] array = new byte[6];
			array[0] = 23;
			array[1] = 1;
			Array.Copy(BitConverter.GetBytes(hash), 0, array, 2, 4);
			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, array, _dataLinkProtocol.IV));
			Packet answer = _dataLinkProtocol.DoExchange(packet, true, "IsAuthorize - 23.1", 16, new byte[] { 23, 1 });
			_controller.CountChangePassword_v2 = BitConverter.ToUInt16(answer.Data, 6);
			_controller.CountResetPassword_v2 = BitConverter.ToUInt16(answer.Data, 8);
			return answer.Data[5] == 0;
		}

		/// <summary>
		/// Состояние контроллера. Код команды в вызывающем коде не назван: взята свободная
		/// подкоманда группы 13 (сведения о контроллере) - 13.5.
		/// </summary>
		public override StatusController StatusOfController()
		{
			if (OpenConnection() == false)
				return new StatusController();
			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new byte[] { 13, 5 }, _dataLinkProtocol.IV));
			Packet answer = _dataLinkProtocol.DoExchange(packet, true, "StatusOfController - 13.5", 16, new byte[] { 13, 5 });
			byte[] data = new byte[Marshal.SizeOf(typeof(StatusController))];
			Array.Copy(answer.Data, 5, data, 0, data.Length);
			return StatusController.FromBytes(data);
		}

		/// <summary>
		/// Состояние автообновления плат: подкоманда 13.6 (выбрана так же, как 13.5).
		/// </summary>
		public override StatusAutoUpdating StatusAutoUpdater()
		{
			if (OpenConnection() == false)
				return new StatusAutoUpdating();
			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new byte[] { 13, 6 }, _dataLinkProtocol.IV));
			Packet answer = _dataLinkProtocol.DoExchange(packet, true, "StatusAutoUpdater - 13.6", 16, new byte[] { 13, 6 });
			byte[] data = new byte[Marshal.SizeOf(typeof(StatusAutoUpdating))];
			Array.Copy(answer.Data, 5, data, 0, data.Length);
			return StatusAutoUpdating.FromBytes(data);
		}

		/// <summary>
		/// Действие автообновления: 13.7, байт действия (код выбран так же, как 13.5 и 13.6).
		/// </summary>
		public override Boolean RunActionUpdating(ActionUpdating action)
		{
			if (OpenConnection() == false)
				return false;
			CryptPacket packet = new CryptPacket(new CryptInfo(_address, _dataLinkProtocol.indexCommand, 0, new byte[] { 13, 7, (byte)action }, _dataLinkProtocol.IV));
			_dataLinkProtocol.DoExchange(packet, true, "RunActionUpdating - 13.7", 16, new byte[] { 13, 7 });
			return true;
		}
	}
}
