using System;
using SolroNor.Data;
using System.Runtime.InteropServices;



namespace SolroNor.Utils.Protocol
{

	//----------------------------------------------------
	//-------Бензоаппарат АЗС протокол версии 1.5---------
	//----------------------------------------------------
	class FendevikProtocol_v1_5 : FendevikProtocol_v1_4
	{
		/// <summary>
		/// Возвращает название протокола.
		/// </summary>
		public override String NameProtocol
		{
			get { return "Protocol [1.5]"; }
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="protocol">Протокол соединения.</param>
		/// <param name="controller">Параметры контроллера.</param>
		public FendevikProtocol_v1_5(DataLinkProtocol protocol, DbController controller)
			: base(protocol, controller)
		{
		}

		//Команды контроллера==========================================================
		//Команда 100	
		//формат команды	
		//1 байт (код команды)[100]
		//sizeof(ControllerTRK_mechanical_v1_5) байт ControllerTRK_mechanical_v1_5
		//3 байта контрольной суммы

		//формат ответа:
		//1 байт (код команды)[100]
		//код возврата 3 байта (0-ок; 1-пароль не верен)
		//1 байт Price
		//3 байт контрольной суммы
		//===========================================================

		public override int SetConfigTRK_mechanical(DbTRK_mechanical TRK_mech, int Price)
		{
			// Database values are packed into the controller layout. The reply byte at offset 3 is
			// handed back to the caller as the result code.
			var ctrl_obj = new ControllerTRK_mechanical_v1_5();
			ctrl_obj.SetFromDataBase(TRK_mech);
			var data = ControllerTRK_mechanical_v1_5.GetBytes(ctrl_obj);

			_outBuffer[0] = 100;
			data.CopyTo(_outBuffer, 1);

            SendCommand(data.Length, 6, "SetConfigTRK_mechanical_100");
			return _inBuffer[3];
		}


		//Команда 101	
		//размер команды	
		//1 байт (код команды)[101]
		//3 байт контрольной суммы

		//Размер ответа
		//4 байта
		//1 байт (код команды)[101]
		//код возврата 3 байта (0-ок; 1-пароль не верен)

		//+sizeof(ControllerTRK_mechanical_v1_5) байт
		//+3 байта контрольной суммы

		public override void GetConfigTRK_mechanical(ref DbTRK_mechanical TRK_mech)
		{
			ControllerTRK_mechanical_v1_5 val = new ControllerTRK_mechanical_v1_5();
			_outBuffer[0] = 101;
			// The reply is 3 bytes followed by the struct, which is copied from offset 3 using its
			// marshalled size.
			SendCommand(1, 3 + Marshal.SizeOf(val), "GetConfigTRK_mechanical_101");
			var data = new byte[MAX_SIZE_PACKET];
			Array.Copy(_inBuffer, 3, data, 0, Marshal.SizeOf(val));
            val = ControllerTRK_mechanical_v1_5.FromBytes(data);
			val.SetToDataBase(TRK_mech);
		}

		/// <summary>Сравнение с образцом (поля, участвующие в сравнении, могут быть не определены)</summary>
		public override bool CheckConfigTRK_mechanical(DbTRK_mechanical TRK_mech_sample)
		{
			// This call sends command 101 to the controller. The sample and the read-back both go
			// through SetFromDataBase and GetBytes, so both arrays have the same length and only
			// what survives that round trip is compared.
			var trk = new DbTRK_mechanical();
			GetConfigTRK_mechanical(ref trk);
			var c_sample = new ControllerTRK_mechanical_v1_5(); c_sample.SetFromDataBase(TRK_mech_sample);
			var trk_v1_5 = new ControllerTRK_mechanical_v1_5(); trk_v1_5.SetFromDataBase(trk);

			var arr_resample = ControllerTRK_mechanical_v1_5.GetBytes(c_sample);
			var arr_received = ControllerTRK_mechanical_v1_5.GetBytes(trk_v1_5);

			//compare
			for (int i = 0; i < arr_resample.Length; i++)
			{
				if (arr_resample[i] != arr_received[i])
				{
					return false;
				}
			}
			return true;
		}

		public override void SetFactoryDefaults()
		{
			//формат команды	
			//1 байт (код команды)[60]
			//3 байта контрольной суммы

			//формат ответа:
			//1 байт (код команды)[60]
			//код возврата 3 байта (0-ок; 1-пароль не верен)
			//3 байта контрольной суммы

			_outBuffer[0] = 60;
			// The reply is not inspected, so the caller gets no result code.
			SendCommand(1, 6, "SetFactoryDefaults_60");
		}

	}
}
