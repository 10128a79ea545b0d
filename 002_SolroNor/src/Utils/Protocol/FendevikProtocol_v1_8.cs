/*
 * Protocol 1.8 layer for level-meter configuration and calibration tables. Single-meter settings
 * are read with command 115 and written with command 121. Tables go through command 120, using
 * subcommand 7 to read and 8 to write, and each request carries the start index, the record count
 * and the level-meter number. The table methods can check CRC16 checksums in the reply. They stop
 * at the first bad checksum or rejected status byte, log it and return false.
 */
using SolroNor.Data;
using System;
using System.Diagnostics;

namespace SolroNor.Utils.Protocol
{
    internal class FendevikProtocol_v1_8 : FendevikProtocol_v1_7
    {
        public override string NameProtocol => "Protocol [1.8]";
        public FendevikProtocol_v1_8(DataLinkProtocol protocol, DbController controller) : base(protocol, controller)
        {
        }

        /// <summary>
        /// Static, so every instance shares it; GetConfigLevelMeter resets and restarts it around
        /// each request.
        /// </summary>
        static Stopwatch stop = new Stopwatch();

        public override int GetConfigLevelMeter(int index, out DbLevelMeters configLM, ref FendevikDbLevelMeterParams par)
        {
            stop.Reset();
            stop.Start();
            _outBuffer[0] = 115;
            // The meter index goes out as two little-endian bytes, so values above 65535 lose
            // their high bits.
            _outBuffer[1] = (byte)((index) & 0xff);
            _outBuffer[2] = (byte)(((index) >> 8) & 0xff);
            SendCommand(3, 38, "GetConfigLevelMeter_115");
            stop.Stop();
            configLM = new DbLevelMeters();
            configLM.Type = _inBuffer[8];
            // Address arrives big-endian, with byte 9 as the high byte and byte 10 as the low one;
            // the other 16-bit fields read here are little-endian.
            configLM.Address = _inBuffer[10] | _inBuffer[9] << 8;
            configLM.CalibrChartSize = _inBuffer[24] | _inBuffer[25] << 8;
            par.Param5 = _inBuffer[28] | _inBuffer[29] << 8;
            par.Param6 = _inBuffer[26] | _inBuffer[27] << 8;
            try {
                // Param2 = Param5 / (Param6 / 10) * 1000, so Param5 = 500 and Param6 = 20 give 500
                // / 2 * 1000 = 250000. When Param6 is 0 the division yields infinity or NaN and
                // Convert.ToInt64 throws. The empty catch then leaves Param2 unchanged.
                par.Param2 = Convert.ToInt64((double)par.Param5 / ((double)par.Param6 / 10) * 1000);
            } catch { }
            // Byte 3 of the reply is handed back as the controller's status code.
            return (int)_inBuffer[3];
        }
        public override int SetConfigLevelMeter_1(int index, DbLevelMeters config, int maxVolume, FendevikDbLevelMeterParams par)
        {
            // The request is 31 bytes. The index sits at 1-2, type at 3, address at 5-6, maxVolume
            // as four bytes at 15-18, chart size at 19-20, Param6 at 21-22 and Param5 at 23-24.
            // Every other byte is written as zero.
            _outBuffer[0] = 121;
            _outBuffer[1] = (byte)((index) & 0xff);
            _outBuffer[2] = (byte)(((index) >> 8) & 0xff);

            _outBuffer[3] = (byte)((int)config.Type);
            _outBuffer[4] = 0;
            long tmp = config.Address;
            _outBuffer[5] = (byte)(tmp & 0xFFL);
            _outBuffer[6] = (byte)((tmp >> 8) & 0xFFL);

            tmp = 0;
            _outBuffer[7] = (byte)(tmp & 0xFFL);
            _outBuffer[8] = (byte)((tmp >> 8) & 0xFFL);
            tmp = 0;
            _outBuffer[9] = (byte)(tmp & 0xFFL);
            _outBuffer[10] = (byte)((tmp >> 8) & 0xFFL);
            tmp = 0;
            _outBuffer[11] = (byte)(tmp & 0xFFL);
            _outBuffer[12] = (byte)((tmp >> 8) & 0xFFL);
            _outBuffer[13] = (byte)((tmp >> 16) & 0xFFL);
            _outBuffer[14] = (byte)((tmp >> 24) & 0xFFL);

            tmp = maxVolume;
            _outBuffer[15] = (byte)(tmp & 0xFFL);
            _outBuffer[16] = (byte)((tmp >> 8) & 0xFFL);
            _outBuffer[17] = (byte)((tmp >> 16) & 0xFFL);
            _outBuffer[18] = (byte)((tmp >> 24) & 0xFFL);

            tmp = config.CalibrChartSize;
            _outBuffer[19] = (byte)(tmp & 0xFFL);
            _outBuffer[20] = (byte)((tmp >> 8) & 0xFFL);
            
            tmp = par.Param6;
            _outBuffer[21] = (byte)(tmp & 0xFFL);
            _outBuffer[22] = (byte)((tmp >> 8) & 0xFFL);
            tmp = par.Param5;
            _outBuffer[23] = (byte)(tmp & 0xFFL);
            _outBuffer[24] = (byte)((tmp >> 8) & 0xFFL);


            tmp = 0;
            _outBuffer[25] = (byte)(tmp & 0xFFL);
            _outBuffer[26] = (byte)((tmp >> 8) & 0xFFL);
            _outBuffer[27] = (byte)(tmp & 0xFFL);
            _outBuffer[28] = (byte)((tmp >> 8) & 0xFFL);
            _outBuffer[29] = (byte)((tmp >> 16) & 0xFFL);
            _outBuffer[30] = (byte)((tmp >> 24) & 0xFFL);
            SendCommand(31, 6, "SetConfigLevelMeter_1_121");
            return (int)_inBuffer[3];
        }

        public override bool GroupGetLmTableData2(int index_urov, int index, int count, bool check_crc, out LevelMeterTableData[] table_data)
        {
            _outBuffer[0] = 120;
            _outBuffer[1] = 7;
            _outBuffer[2] = (byte)((index) & 0xff);
            _outBuffer[3] = (byte)(((index) >> 8) & 0xff);
            _outBuffer[4] = (byte)((count) & 0xff);
            _outBuffer[5] = (byte)(((count) >> 8) & 0xff);
            _outBuffer[6] = (byte)index_urov;
            // The reply is a 5-byte header, then 15 bytes per record, then 2 more bytes; for count
            // = 3 that is 5 + 45 + 2 = 52 bytes.
            int answerSize = 5 + count * 15 + 2;
            SendCommand(7, answerSize, "GroupGetLmTableData_120_7", false, true);
            table_data = new LevelMeterTableData[count];
            if (check_crc)
            {
                // The header CRC covers the header's first three bytes and is stored little-endian
                // in bytes 3-4.
                int headerSize = 5;
                ushort crcReceived = (ushort)(_inBuffer[headerSize - 2] | _inBuffer[headerSize - 1] << 8);
                ushort crcCalculated = CrcHelper.CRC16(_inBuffer, headerSize - 2);
                if (crcCalculated != crcReceived)
                {
                    string message = string.Format("Входящий пакет. Не совпала контрольная сумма (заголовок)[{0:X}] - [{1:X}].", crcCalculated, crcReceived);
                    _logger.Error(message);
                    return false;
                }
            }
            for (int i = 0; i < count; i++)
            {
                // Each record begins with a status byte. Its CRC16 covers the first 13 bytes and
                // is stored at offset+13 and offset+14, so for i = 2 the record starts at 35 and
                // its CRC sits at 48-49.
                int offset = 5 + i * 15;
                if (check_crc)
                {
                    int recordEnd = offset + 1 + 12 + 2;
                    ushort crcReceived = (ushort)(_inBuffer[recordEnd - 2] | _inBuffer[recordEnd - 1] << 8);
                    ushort crcCalculated = CrcHelper.CRC16(_inBuffer, offset, 13);
                    if (crcCalculated != crcReceived)
                    {
                        string message = string.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crcCalculated, crcReceived);
                        _logger.Error(message);
                        return false;
                    }
                }
                // Status 4 is only logged and the record is still stored, status 0 passes
                // silently, and any other value aborts the read.
                if (_inBuffer[offset] == 4)
                {
                    string message = string.Format("Входящий пакет. Ошибка CRC сообщения при чтении данных на контроллере [{0}][{1}].", i, _inBuffer[offset]);
                    _logger.Error(message);
                }
                if (_inBuffer[offset] != 0 && _inBuffer[offset] != 4)
                {
                    string message = string.Format("Входящий пакет. Ошибка при чтении данных на контроллере [{0}][{1}].", i, _inBuffer[offset]);
                    _logger.Error(message);
                    // Returning here leaves table_data allocated, with this entry and all later
                    // ones still null.
                    return false;
                }
                table_data[i] = new LevelMeterTableData();
                table_data[i].ErrorCode = _inBuffer[offset];
                // LevelMm keeps only the low 16 bits of the value at offset+3, so the next field
                // starts at offset+5.
                table_data[i].LevelMm = (short)(Pack.LE_To_UInt32(_inBuffer, offset + 3) & 0xFFFF);
                table_data[i].Volume = (int)Pack.LE_To_UInt32(_inBuffer, offset + 5);
                table_data[i].Reserv = (int)Pack.LE_To_UInt32(_inBuffer, offset + 9);
            }
            return true;
        }

        public override bool GroupGetLmTableData(int index_urov, int index, int count, out LevelMeterTableData[] table_data)
        {
            // Same read, with CRC checking turned off.
            return GroupGetLmTableData2(index_urov, index, count, false, out table_data);
        }

        public override bool GroupSetConfigLmTable2(int index_urov, int index, int count, bool check_crc, LevelMeterTableData[] lmTableConfig)
        {
            _outBuffer[0] = 120;
            _outBuffer[1] = 8;
            _outBuffer[2] = (byte)((index) & 0xff);
            _outBuffer[3] = (byte)(((index) >> 8) & 0xff);
            _outBuffer[4] = (byte)((count) & 0xff);
            _outBuffer[5] = (byte)(((count) >> 8) & 0xff);
            _outBuffer[6] = (byte)index_urov;
            // Records start at offset 7 and are spaced 12 bytes apart, so the request length is 7
            // + count * 12.
            int recordSize = 12;
            for (int i = 0; i < count; i++)
            {
                int offset = 7 + i * recordSize;
                Pack.UInt32_To_LE(0u, _outBuffer, offset);
                Pack.UInt32_To_LE((uint)lmTableConfig[i].LevelMm, _outBuffer, offset + 2);
                Pack.UInt32_To_LE((uint)lmTableConfig[i].Volume, _outBuffer, offset + 4);
                Pack.UInt32_To_LE((uint)lmTableConfig[i].Reserv, _outBuffer, offset + 8);
            }
            // The reply holds one status byte per record, starting at offset 5, followed by their
            // CRC16. For count = 4 the statuses are at 5-8, the CRC at 9-10, and answerSize is 13.
            int dataEnd = 5 + count + 2;
            int answerSize = dataEnd + 2;
            SendCommand(7 + count * recordSize, answerSize, "GroupSetConfigLmTable2_120_8", false, true);
            if (check_crc)
            {
                ushort crcReceived = (ushort)(_inBuffer[dataEnd - 2] | _inBuffer[dataEnd - 1] << 8);
                ushort crcCalculated = CrcHelper.CRC16(_inBuffer, 5, count);
                if (crcCalculated != crcReceived)
                {
                    string message = string.Format("Входящий пакет. Не совпала контрольная сумма (данные)[{0:X}] - [{1:X}].", crcCalculated, crcReceived);
                    _logger.Error(message);
                    return false;
                }
            }
            for (int i = 0; i < count; i++)
            {
                // A non-zero status is logged with its record index and makes the whole call
                // return false.
                if (_inBuffer[5 + i] != 0)
                {
                    string message = string.Format("Входящий пакет. Ошибка при записи данных на контроллере [{0}][{1}].", i, _inBuffer[5 + i]);
                    _logger.Error(message);
                    return false;
                }
            }
            return true;
        }

    }
}
