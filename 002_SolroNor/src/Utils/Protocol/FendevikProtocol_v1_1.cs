/*
 * Implements version 1.1 of the controller's binary commands on top of the default protocol class.
 * It covers group read and write of user configuration together with per-user limits, group write
 * of organization records, and the set-doze command. Each group operation has a public wrapper
 * that makes up to four attempts through its worker. CRCs are checked unless the data link reports
 * GPRS, and GenerateException is raised once every attempt has failed. Workers fill the shared
 * _outBuffer with a command byte, a subcommand, and a 16-bit little-endian start index and count,
 * then call SendCommand and parse the reply from the shared _inBuffer, so each reply must be read
 * before the next command is sent.
 */
using System;
using System.Runtime.InteropServices;
using SolroNor.Data;
using NLog;

namespace SolroNor.Utils.Protocol;

internal class FendevikProtocol_v1_1 : FendevikProtocol_default
{
    public override string NameProtocol => "Protocol [1.1]";

    public FendevikProtocol_v1_1(DataLinkProtocol protocol, DbController controller)
        : base(protocol, controller)
    {
    }

    /// <summary>
    /// Retries the read worker. i starts at 0 and the loop continues while i &lt;= 3 after the
    /// increment, so the worker runs at most four times (i = 0..3).
    /// </summary>
    public override bool GroupGetUserConfigLimit(int index, int count, out ControllerUser[] userConfig, out UserLimit[] userLimit, out int errorLimit)
    {
        int i = 0;
        // Over GPRS the worker skips every CRC comparison and relies only on the per-record status
        // bytes.
        bool check_crc = !_dataLinkProtocol.isGPRS();
        do
        {
            if (GroupGetUserConfigLimit2(index, count, check_crc, out userConfig, out userLimit, out errorLimit))
            {
                return true;
            }
            // Cancellation is checked only between failed attempts, and only in this read wrapper;
            // the write wrappers below always use all four attempts.
            if (_structRead != null && _structRead.token.IsCancellationRequested)
            {
                return false;
            }
            i++;
        }
        while (i <= 3);
        GenerateException("Ошибка при чтении данных конфигурации и лимита пользователя (групповой запрос)!");
        return false;
    }

    public override bool GroupGetUserConfigLimit2(int index, int count, bool check_crc, out ControllerUser[] userConfig, out UserLimit[] userLimit, out int errorLimit)
    {
        // Each record carries 68 data bytes: 50 bytes of user configuration followed by 18 bytes
        // of limit data.
        int sizeTrans = 68;
        _outBuffer[0] = 120;
        _outBuffer[1] = 3;
        _outBuffer[2] = (byte)(index & 0xFF);
        _outBuffer[3] = (byte)((index >> 8) & 0xFF);
        _outBuffer[4] = (byte)(count & 0xFF);
        _outBuffer[5] = (byte)((count >> 8) & 0xFF);
        // Expected reply is a 5-byte header plus, per user, a status byte, 68 data bytes and a
        // 2-byte CRC. For count = 2 that is 5 + 2 * 71 = 147 bytes.
        SendCommand(6, 5 + count * (1 + sizeTrans + 2), "GroupGetUserLimit_120_3", false, true);
        userConfig = new ControllerUser[count];
        userLimit = new UserLimit[count];
        if (check_crc)
        {
            int pos = 5;
            // The header CRC sits in bytes 3 and 4, little-endian, and covers only header bytes
            // 0..2.
            ushort crc_orig = (ushort)(_inBuffer[pos - 2] | (_inBuffer[pos - 1] << 8));
            ushort crc_calc = CrcHelper.CRC16(_inBuffer, pos - 2);
            if (crc_calc != crc_orig)
            {
                string msg = $"Входящий пакет. Не совпала контрольная сумма (заголовок)[{crc_calc:X}] - [{crc_orig:X}].";
                FendevikProtocol._logger.Error(msg);
                errorLimit = 1;
                return false;
            }
        }
        byte[] buffUser = new byte[MAX_SIZE_PACKET];
        ControllerUser controllerUser = new ControllerUser();
        for (int i = 0; i < count; i++)
        {
            // Record i starts after the header at 5 + i * 71. For i = 1 that is offset 76, with
            // its CRC at bytes 145 and 146.
            int offset = 5 + i * (1 + sizeTrans + 2);
            if (check_crc)
            {
                int end_pos = offset + 1 + sizeTrans + 2;
                ushort crc_orig = (ushort)(_inBuffer[end_pos - 2] | (_inBuffer[end_pos - 1] << 8));
                // The record CRC covers the status byte and the 68 data bytes, 69 bytes in all.
                ushort crc_calc = CrcHelper.CRC16(_inBuffer, offset, 1 + sizeTrans);
                if (crc_calc != crc_orig)
                {
                    string msg = $"Входящий пакет. Не совпала контрольная сумма (данные)[{crc_calc:X}] - [{crc_orig:X}].";
                    FendevikProtocol._logger.Error(msg);
                    errorLimit = 2;
                    return false;
                }
            }
            // A non-zero status byte means the controller failed to read that user. The whole
            // batch is rejected, and the wrapper then retries it.
            if (_inBuffer[offset] != 0)
            {
                string msg = $"Входящий пакет. Ошибка при чтении данных на контроллере [{i}][{_inBuffer[offset]}].";
                FendevikProtocol._logger.Error(msg);
                errorLimit = 3;
                return false;
            }
            Array.Copy(_inBuffer, offset + 1, buffUser, 0, Marshal.SizeOf(controllerUser));
            ControllerUser_v1_1 user = ByteUtils<ControllerUser_v1_1>.FromBytes(buffUser);
            user.CopyToControllerUser(ref userConfig[i]);
            // Moves past the 50 configuration bytes, so the limit fields below start at offset + 1
            // (after the status byte).
            offset += 50;
            userLimit[i] = new UserLimit();
            userLimit[i].UserId = Pack.LE_To_UInt32(_inBuffer, offset + 1);
            // Limits arrive as whole hundredths. A raw 12345 becomes 123.45.
            userLimit[i].DayLimit = Convert.ToDecimal(Pack.LE_To_UInt32(_inBuffer, offset + 1 + 4) / 100.0);
            userLimit[i].MonthLimit = Convert.ToDecimal(Pack.LE_To_UInt32(_inBuffer, offset + 1 + 4 + 4) / 100.0);
            try
            {
                // The year, month and day are 16-bit little-endian fields at +13, +15 and +17.
                // Each is read as 4 bytes and masked to its low 16 bits, and the year is stored as
                // an offset from 2000.
                int year = 2000 + (int)(Pack.LE_To_UInt32(_inBuffer, offset + 1 + 4 + 4 + 4) & 0xFFFF);
                int month = (int)(Pack.LE_To_UInt32(_inBuffer, offset + 1 + 4 + 4 + 4 + 2) & 0xFFFF);
                int day = (int)(Pack.LE_To_UInt32(_inBuffer, offset + 1 + 4 + 4 + 4 + 2 + 2) & 0xFFFF);
                userLimit[i].DateLastFilling = new DateTime(year, month, day);
            }
            catch
            {
                // An out-of-range date, such as month 0 or day 31 in a 30-day month, makes the
                // DateTime constructor throw. The fallback date is used instead, so one bad date
                // never fails the batch.
                userLimit[i].DateLastFilling = new DateTime(2014, 1, 1);
            }
        }
        // errorLimit is 3 here as well as on a status error, so only the return value tells
        // success apart.
        errorLimit = 3;
        return true;
    }

    public override bool GroupSetConfigUserLimit(int index, int count, ControllerUser[] userConfig, UserLimit[] userLimit)
    {
        int i = 0;
        bool check_crc = !_dataLinkProtocol.isGPRS();
        do
        {
            if (GroupSetConfigUserLimit2(index, count, check_crc, userConfig, userLimit))
            {
                return true;
            }
            i++;
        }
        while (i <= 3);
        GenerateException("Ошибка при записи конфигурации и лимита пользователя (групповой запрос)!");
        return false;
    }

    /// <summary>
    /// Writes count user records starting at index. The request body uses the same 68-byte layout
    /// that GroupGetUserConfigLimit2 parses.
    /// </summary>
    public override bool GroupSetConfigUserLimit2(int index, int count, bool check_crc, ControllerUser[] config, UserLimit[] userLimit)
    {
        _outBuffer[0] = 120;
        _outBuffer[1] = 4;
        _outBuffer[2] = (byte)(index & 0xFF);
        _outBuffer[3] = (byte)((index >> 8) & 0xFF);
        _outBuffer[4] = (byte)(count & 0xFF);
        _outBuffer[5] = (byte)((count >> 8) & 0xFF);
        // The reply is a 5-byte header, one status byte per user and a 2-byte CRC. For count = 3
        // that is 10 bytes, with statuses at 5..7 and the CRC at 8..9.
        int size_answer = 5 + count + 2;
        int size_oneinfo = 68;
        for (int i = 0; i < count; i++)
        {
            int offset = 6 + i * size_oneinfo;
            ControllerUser_v1_1 user = default(ControllerUser_v1_1);
            user.InitFromControllerUser(config[i]);
            byte[] bytes = ByteUtils<ControllerUser_v1_1>.GetBytes(user);
            Array.Copy(bytes, 0, _outBuffer, offset, bytes.Length);
            // Limits are sent in hundredths. The decimal-to-uint cast drops any fraction beyond
            // cents (1.239 becomes 123) and throws OverflowException for negative values.
            uint day_limit = (uint)(userLimit[i].DayLimit * 100m);
            uint month_limit = (uint)(userLimit[i].MonthLimit * 100m);
            int year = userLimit[i].DateLastFilling.Year - 2000;
            uint month = (uint)userLimit[i].DateLastFilling.Month;
            uint day = (uint)userLimit[i].DateLastFilling.Day;
            int limit_pos = offset + Marshal.SizeOf(user);
            Pack.UInt32_To_LE(userLimit[i].UserId, _outBuffer, limit_pos);
            Pack.UInt32_To_LE(day_limit, _outBuffer, limit_pos + 4);
            Pack.UInt32_To_LE(month_limit, _outBuffer, limit_pos + 8);
            // Each 4-byte write lands 2 bytes after the previous one. Because the year offset,
            // month and day fit in 16 bits, each write's zero high half is overwritten by the next
            // field, leaving three 16-bit fields; this relies on writing them in ascending order.
            Pack.UInt32_To_LE((uint)year, _outBuffer, limit_pos + 12);
            Pack.UInt32_To_LE(month, _outBuffer, limit_pos + 12 + 2);
            Pack.UInt32_To_LE(day, _outBuffer, limit_pos + 12 + 2 + 2);
        }
        SendCommand(6 + count * size_oneinfo, size_answer, "SetConfigUserLimit_120_4", false, true);
        if (check_crc)
        {
            int end_pos = size_answer;
            ushort crc_orig = (ushort)(_inBuffer[end_pos - 2] | (_inBuffer[end_pos - 1] << 8));
            // Only the per-user status bytes are covered by the CRC; the header is not checked on
            // writes.
            ushort crc_calc = CrcHelper.CRC16(_inBuffer, 5, count);
            if (crc_calc != crc_orig)
            {
                string msg = $"Входящий пакет. Не совпала контрольная сумма (данные)[{crc_calc:X}] - [{crc_orig:X}].";
                FendevikProtocol._logger.Error(msg);
                return false;
            }
        }
        // Any non-zero status rejects the whole batch, even if earlier records were written.
        for (int j = 0; j < count; j++)
        {
            if (_inBuffer[5 + j] != 0)
            {
                string msg = $"Входящий пакет. Ошибка при записи данных на контроллере [{j}][{_inBuffer[5 + j]}].";
                FendevikProtocol._logger.Error(msg);
                return false;
            }
        }
        return true;
    }

    public override bool GroupSetConfigOrganization(int index, int count, OrganizationPrice[] orgPrice)
    {
        int i = 0;
        bool check_crc = !_dataLinkProtocol.isGPRS();
        do
        {
            if (GroupSetConfigOrganization2(index, count, check_crc, orgPrice))
            {
                return true;
            }
            i++;
        }
        while (i <= 3);
        GenerateException("Ошибка при записи конфигурации организации (групповой запрос)!");
        return false;
    }

    /// <summary>
    /// Same request and reply framing as GroupSetConfigUserLimit2, but with subcommand 14 and
    /// 18-byte organization records built from OrgPrice_v1_0.
    /// </summary>
    private bool GroupSetConfigOrganization2(int index, int count, bool check_crc, OrganizationPrice[] orgPrice)
    {
        _outBuffer[0] = 120;
        _outBuffer[1] = 14;
        _outBuffer[2] = (byte)(index & 0xFF);
        _outBuffer[3] = (byte)((index >> 8) & 0xFF);
        _outBuffer[4] = (byte)(count & 0xFF);
        _outBuffer[5] = (byte)((count >> 8) & 0xFF);
        int size_oneinfo = 18;
        for (int i = 0; i < count; i++)
        {
            int offset = 6 + i * size_oneinfo;
            OrgPrice_v1_0 org = default(OrgPrice_v1_0);
            org.InitFromOrganisationPrice(orgPrice[i]);
            byte[] bytes = ByteUtils<OrgPrice_v1_0>.GetBytes(org);
            Array.Copy(bytes, 0, _outBuffer, offset, bytes.Length);
        }
        // For count = 4 the reply is 5 + 4 + 2 = 11 bytes, with statuses at 5..8 and the CRC at
        // 9..10.
        int size_answer = 5 + count + 2;
        SendCommand(6 + count * size_oneinfo, size_answer, "SetConfigOrganization_120_14", false, true);
        if (check_crc)
        {
            int end_pos = size_answer;
            ushort crc_orig = (ushort)(_inBuffer[end_pos - 2] | (_inBuffer[end_pos - 1] << 8));
            ushort crc_calc = CrcHelper.CRC16(_inBuffer, 5, count);
            if (crc_calc != crc_orig)
            {
                string msg = $"Входящий пакет. Не совпала контрольная сумма (данные)[{crc_calc:X}] - [{crc_orig:X}].";
                FendevikProtocol._logger.Error(msg);
                return false;
            }
        }
        for (int j = 0; j < count; j++)
        {
            if (_inBuffer[5 + j] != 0)
            {
                string msg = $"Входящий пакет. Ошибка при записи данных на контроллере [{j}][{_inBuffer[5 + j]}].";
                FendevikProtocol._logger.Error(msg);
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Builds the 19-byte set-doze request. doze, dozePlus, user_id and CustomPrice are each sent
    /// as 4 little-endian bytes, and indexTrk as a single byte.
    /// </summary>
    public override void FillSetDoze(int doze, int dozePlus, long user_id, int CustomPrice, short indexTrk)
    {
        _outBuffer[0] = 24;
        _outBuffer[1] = 2;
        _outBuffer[2] = (byte)((uint)doze & 0xFFu);
        _outBuffer[3] = (byte)(((uint)doze >> 8) & 0xFFu);
        _outBuffer[4] = (byte)(((uint)doze >> 16) & 0xFFu);
        _outBuffer[5] = (byte)(((uint)doze >> 24) & 0xFFu);
        _outBuffer[6] = (byte)((uint)dozePlus & 0xFFu);
        _outBuffer[7] = (byte)(((uint)dozePlus >> 8) & 0xFFu);
        _outBuffer[8] = (byte)(((uint)dozePlus >> 16) & 0xFFu);
        _outBuffer[9] = (byte)(((uint)dozePlus >> 24) & 0xFFu);
        // Only the low 32 bits of user_id are sent, so larger ids are truncated.
        _outBuffer[10] = (byte)(user_id & 0xFF);
        _outBuffer[11] = (byte)((user_id >> 8) & 0xFF);
        _outBuffer[12] = (byte)((user_id >> 16) & 0xFF);
        _outBuffer[13] = (byte)((user_id >> 24) & 0xFF);
        _outBuffer[14] = (byte)((uint)CustomPrice & 0xFFu);
        _outBuffer[15] = (byte)(((uint)CustomPrice >> 8) & 0xFFu);
        _outBuffer[16] = (byte)(((uint)CustomPrice >> 16) & 0xFFu);
        _outBuffer[17] = (byte)(((uint)CustomPrice >> 24) & 0xFFu);
        // Only the low byte of indexTrk is sent, so values above 255 wrap.
        _outBuffer[18] = (byte)(indexTrk & 0xFF);
        // No reply parsing follows; this method leaves the 5-byte answer in _inBuffer without
        // checking its content itself.
        SendCommand(19, 5, "FillSetDoze_24", true, true);
    }
}
