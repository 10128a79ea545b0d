/*
 * Adds the protocol level "Protocol [1.14]", which reads (command 103) and writes (command 102)
 * the settings of the smart dispenser variant. Both methods use the same field order, but fields
 * start at reply byte 6 when reading and at request byte 4 when writing, so a field written at
 * request offset n is read back at n + 2. CountParty is stored on the wire as one more than its
 * value.
 */
using System;
using SolroNor.Data;

namespace SolroNor.Utils.Protocol
{
	class FendevikProtocol_v1_14 : FendevikProtocol_v1_13
	{
		#region ================= Свойства ======================

		public override string NameProtocol { get { return "Protocol [1.14]"; } }

		#endregion

		#region ================= Конструктор ===================

		public FendevikProtocol_v1_14(DataLinkProtocol protocol, DbController controller)
			: base(protocol, controller)
		{ }

		#endregion


		#region ================= API БЛОКА АГРЕГАТОВ SMART версий ДОЗАТОКОВ =================

		/// <summary>
		/// Чтение настроек
		/// </summary>
		/// <param name="config"></param>
		public override void GetConfigTRK_smart(ref FendevikDbSmartTRK config)
		{
			_outBuffer[0] = 103;//Номер команды


			SendCommand(1, 51, "GetConfigTRK_smart_103", true, true);

			// Address, Reserve and Speed are 16-bit little-endian, read through 4-byte reads
			// masked to the low 16 bits; the other fields are single bytes.
			config.Address = (int)(Pack.LE_To_UInt32(_inBuffer, 6) & 0xFFFF);
			config.Reserve = (int)(Pack.LE_To_UInt32(_inBuffer, 8) & 0xFFFF);
			config.Type = (int)(_inBuffer[10]);
			config.SubType = (int)_inBuffer[11];
			config.Speed = (int)(Pack.LE_To_UInt32(_inBuffer, 12) & 0xFFFF);
			config.DataBits = _inBuffer[14];
			config.StopBits = _inBuffer[15];
			config.Parity = _inBuffer[16];

			config.Address2 = (ushort)_inBuffer[17];
			config.Address3 = (ushort)_inBuffer[18];
			config.Address4 = (ushort)_inBuffer[19];

			config.Address5 = (ushort)_inBuffer[20];
			config.Address6 = (ushort)_inBuffer[21];
			config.Address7 = (ushort)_inBuffer[22];
			config.Address8 = (ushort)_inBuffer[23];

			config.ModeFilling = (int)(_inBuffer[24]);
			config.RunFromStartButton = (int)(_inBuffer[25]);
			config.ModeRfid = (int)(_inBuffer[26]);

			config.ModeTopaz20 = (int)(_inBuffer[27]);
			// The wire value is one more than CountParty: a byte of 3 gives 2, and a byte of 0
			// gives -1.
			config.CountParty = (int)(_inBuffer[28] - 1);
			config.CountTypeFuel = (int)(_inBuffer[29]); ;

			return;
		}

		/// <summary>
		/// Запись настроек
		/// </summary>
		/// <param name="config"></param>
		/// <returns></returns>
		public override int SetConfigTRK_smart(FendevikDbSmartTRK config)
		{
			// Clearing the buffer first makes every request byte not set below, up to the 47 sent,
			// zero.
			System.Array.Clear(_outBuffer, 0, _outBuffer.Length);
			_outBuffer[0] = 102;//Номер команды
			_outBuffer[1] = 0;//Режим
			_outBuffer[2] = 0;//Режим
			// Bytes 1–2 are always zero, and the version byte goes at 3.
			_outBuffer[3] = (Byte)config.Version;

			_outBuffer[4] = (Byte)(config.Address & 0xFF);
			_outBuffer[5] = (Byte)((config.Address >> 8) & 0xFF);

			_outBuffer[6] = (Byte)(config.Reserve & 0xFF);
			_outBuffer[7] = (Byte)((config.Reserve >> 8) & 0xFF);
			_outBuffer[8] = (Byte)(config.Type);
			_outBuffer[9] = (Byte)config.SubType;

			_outBuffer[10] = (Byte)(config.Speed & 0xFF);
			_outBuffer[11] = (Byte)((config.Speed >> 8) & 0xFF);
			_outBuffer[12] = (Byte)(config.DataBits);
			_outBuffer[13] = (Byte)(config.StopBits);
			_outBuffer[14] = (Byte)(config.Parity);

			// Address2 to Address8 are sent as one byte each, so only their low 8 bits survive.
			_outBuffer[15] = (Byte)(config.Address2);
			_outBuffer[16] = (Byte)(config.Address3);
			_outBuffer[17] = (Byte)(config.Address4);

			_outBuffer[18] = (Byte)(config.Address5);
			_outBuffer[19] = (Byte)(config.Address6);
			_outBuffer[20] = (Byte)(config.Address7);
			_outBuffer[21] = (Byte)(config.Address8);

			_outBuffer[22] = (Byte)(config.ModeFilling);
			_outBuffer[23] = (Byte)(config.RunFromStartButton);
			_outBuffer[24] = (Byte)(config.ModeRfid);

			_outBuffer[25] = (Byte)(config.ModeTopaz20);
			// Mirrors the read side: CountParty 2 is sent as 3.
			_outBuffer[26] = (Byte)(config.CountParty + 1);
			_outBuffer[27] = (Byte)(config.CountTypeFuel);

			SendCommand(47, 6, "SetConfigTRK_smart_102", true, true);

			// Reply byte 3 is returned unchanged.
			return _inBuffer[3];
		}
		#endregion
	}
}
