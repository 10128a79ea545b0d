/*
 * Adds a batched logger read on top of the 1.9 protocol. One request asks the controller for a run
 * of logger records. The reply is checked and unpacked into ControllerLoggerMessage objects. The
 * parsing reads the shared _inBuffer by fixed offsets after the inherited SendCommand returns.
 */
using SolroNor.Data;
using System;
using System.Text;

namespace SolroNor.Utils.Protocol
{
    class FendevikProtocol_v1_10 : FendevikProtocol_v1_9
    {
        public override string NameProtocol => "Protocol [1.10]";

        public FendevikProtocol_v1_10(DataLinkProtocol protocol, DbController controller) : base(protocol, controller)
        {
        }

        /// <summary>
        /// Returns false on a bad header CRC, a bad record CRC or an unknown record error code.
        /// Even then messages is assigned, and the entries from the failing record onward stay
        /// null.
        /// </summary>
        public override bool GroupGetLogger2(int index, int count, bool check_crc, out ControllerLoggerMessage[] messages)
        {
            _outBuffer[0] = 0x78;
            _outBuffer[1] = 0x05;

            // The index bytes come from BitConverter, so their order follows the host's
            // endianness, while count below is packed low byte first by hand.
            var index_b = BitConverter.GetBytes(index);
            _outBuffer[2] = index_b[0];
            _outBuffer[3] = index_b[1];
            _outBuffer[4] = index_b[2];
            _outBuffer[5] = index_b[3];

            _outBuffer[6] = (byte)(count & 0x00FF);
            _outBuffer[7] = (byte)((count >> 8) & 0x00FF);

            // The reply is a 5-byte header, 43 bytes per record and a 2-byte trailer; for example,
            // count 2 gives 5 + 86 + 2 = 93 bytes.
            int length = 5 + count * 43 + 2;

            SendCommand(8, length, "GroupGetLogger_120_5", false, true);

            var error_count = _inBuffer[2];
            messages = new ControllerLoggerMessage[count];

            
            if (check_crc)
            {
                // The header CRC sits in bytes 3 and 4, low byte first, and is checked against a
                // CRC computed over the three bytes before it.
                int position = 5;
                var crc16_in = (UInt16)(_inBuffer[position - 2] | (_inBuffer[position - 1] << 8));
                var crc16 = CrcHelper.CRC16(_inBuffer, position - 2);

                if (crc16 != crc16_in)
                {
                    var text = $"Входящий пакет. Не совпала контрольная сумма (заголовок)[{crc16:X}] - [{crc16_in:X}].";
                    _logger.Error(text);
                    return false;
                }

                position = length;
                var crc = (UInt16)(_inBuffer[position - 2] | (_inBuffer[position - 1] << 8));

                var calced = CrcHelper.CRC16(_inBuffer, position - 2);
            }

            for (int i = 0; i < count; i++)
            {                
                // Records start at byte 5 with a 43-byte stride, so record 0 begins at 5 and
                // record 1 at 48.
                int position = 5 + i * 43;

                if (check_crc)
                {
                    // The offset reduces to position + 41: each record keeps its CRC in its last
                    // two bytes and checks it over the 41 bytes before them, error code included.
                    var crc16_in = (UInt16)(_inBuffer[position + 1 + 40 + 2 - 2] | (_inBuffer[position + 1 + 40 + 2 - 1] << 8));
                    var crc16 = CrcHelper.CRC16(_inBuffer, position, 41);

                    if (crc16 != crc16_in)
                    {
                        var text = $"Входящий пакет. Не совпала контрольная сумма (данные)[{crc16:X}] - [{crc16_in:X}].";
                        _logger.Error(text);
                        return false;
                    }
                }

                // Code 0x04 reports a CRC failure on the controller side; it is only logged, and
                // the record is still parsed and returned.
                if (_inBuffer[position] == 0x04)
                {
                    var text = $"Входящий пакет. Ошибка CRC сообщения при чтении данных на контроллере [{i}][{_inBuffer[position]}].";
                    _logger.Error(text);
                }

                if (_inBuffer[position] != 0x00 && _inBuffer[position] != 0x04)
                {
                    var text = $"Входящий пакет. Ошибка при чтении данных на контроллере [{i}][{_inBuffer[position]}].";
                    _logger.Error(text);
                    return false;
                }

                messages[i] = new ControllerLoggerMessage();
                messages[i].ErrorCode = _inBuffer[position];
                // Fields are read as 32-bit little-endian words and masked to 16 bits where only
                // two bytes belong. So the read at +39 also spans the record's CRC bytes, which
                // the mask then drops.
                messages[i].m_crc16 =  (UInt16)(Pack.LE_To_UInt32(_inBuffer, 1 + position) & 0xFFFF);

                messages[i].m_time     = Pack.LE_To_UInt32(_inBuffer, position + 3);
                messages[i].m_msgId    = Pack.LE_To_UInt32(_inBuffer, position + 7);
                messages[i].m_codeMajor= (UInt16)(Pack.LE_To_UInt32(_inBuffer, position + 11) & 0xFFFF);
                messages[i].m_codeMinor= (UInt16)(Pack.LE_To_UInt32(_inBuffer, position + 13) & 0xFFFF);
                messages[i].m_userId   = Pack.LE_To_UInt32(_inBuffer, position + 15);

                messages[i].m_params_32_0 = Pack.LE_To_UInt32(_inBuffer, position + 19);
                messages[i].m_params_32_1 = Pack.LE_To_UInt32(_inBuffer, position + 23);
                messages[i].m_params_32_2 = Pack.LE_To_UInt32(_inBuffer, position + 27);

                messages[i].m_params_16_0 = (UInt16)(Pack.LE_To_UInt32(_inBuffer, position + 31) & 0xFFFF);
                messages[i].m_params_16_1 = (UInt16)(Pack.LE_To_UInt32(_inBuffer, position + 33) & 0xFFFF);
                messages[i].m_params_16_2 = (UInt16)(Pack.LE_To_UInt32(_inBuffer, position + 35) & 0xFFFF);
                // Only this parameter is cast to a signed 16-bit value; the other 16-bit fields
                // are unsigned.
                messages[i].m_params_16_3 = (Int16)(Pack.LE_To_UInt32(_inBuffer, position + 37) & 0xFFFF);
                messages[i].m_params_16_4 = (UInt16)(Pack.LE_To_UInt32(_inBuffer, position + 39) & 0xFFFF);
            }

            return true;
        }
    }
}
