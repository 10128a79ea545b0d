// Stands in for a newer fuel controller (BS-02 and later, protocol v2) behind its GPRS/Ethernet server: answers the
// v2 frames SolroNor's v2 link sends (SolroNor.Source.Utils.DataLinkProtocol): 0x7E | address | index (2, LE) | type |
// body length (2, LE) | 1 = body encrypted | body | CRC-16/CCITT (LE, seeded as the request was). Encrypted bodies are
// AES-CBC with the device's AesKey and the session IV it hands out in the logon reply. It keeps in memory what is written
// to it (time, address, users and limits, organisations, grading tables, settings) and serves the journal loaded into it
// and the level meters' levels given to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

namespace ControllerDevice
{
    public partial class Device
    {
        /// <summary>Speak protocol v2 instead of v1.</summary>
        public bool V2;
        /// <summary>AES key of the link (SolroNor's v2 link uses an empty 32-byte key unless one is set).</summary>
        public byte[] AesKey = new byte[32];
        /// <summary>Controller password hash (IsAuthorize, command 23.1); 0 accepts any.</summary>
        public uint PasswordHash;
        public ushort CountChangePassword, CountResetPassword;
        /// <summary>Address of the extension module (command 12.3 moves it).</summary>
        public byte ExtensionAddress;
        private uint _qualityReads;
        /// <summary>Dispenser configuration set by 14.4 (the type index of the install window).</summary>
        public byte ConfigurationTrk;
        /// <summary>Last auto-update action (13.7). GOST digital controller (24.x): password (16 ASCII bytes, zero-padded),
        /// service code, metrology (impulses per litre, adjusting factor x10000) written after an authorisation.</summary>
        public int LastActionUpdating = -1;
        public byte[] GostPassword = new byte[16], GostServiceCode = new byte[16];
        public ushort GostImpulses1L, GostAdjustingFactor;
        private bool _gostAuthorized;
        private byte _fillStatusV2 = 4;
        private ushort _fillDoseV2;
        public readonly SortedDictionary<int, byte[]> UsersV2 = new SortedDictionary<int, byte[]>();
        public readonly SortedDictionary<int, byte[]> LimitsV2 = new SortedDictionary<int, byte[]>();
        public readonly SortedDictionary<int, byte[]> OrgsV2 = new SortedDictionary<int, byte[]>();
        public ushort CountUsersV2, CountOrgsV2;
        /// <summary>Firmware (major, minor, fix, board: 4 = BS-02/2 GOST) and protocol version reported by 13.1.</summary>
        public byte[] FirmwareV2 = { 3, 5, 0, 4 };
        public byte ProtocolV2 = 6;
        /// <summary>Size of the settings block (14.1/14.2): 263 bytes, 403 from protocol 11 (larger dispenser and printer blocks).</summary>
        public int SettingsSizeV2 { get { return ProtocolV2 >= 11 ? 403 : 263; } }
        /// <summary>Record sizes of a user (UserConfig_v2), a limit (UserLimit_v2), an organisation (OrganizationConfig_v2).</summary>
        public const int UserSizeV2 = 24, LimitSizeV2 = 13, OrgSizeV2 = 14;
        /// <summary>Size of a journal record (JournalMessage_v2).</summary>
        public const int JournalSizeV2 = 64;

        /// <summary>The settings written (14.2), zeros until then.</summary>
        private byte[] SettingsV2 { get { return _blobsV2.ContainsKey("14") ? _blobsV2["14"] : new byte[SettingsSizeV2]; } }

        private readonly Dictionary<int, uint[]> _gradTables = new Dictionary<int, uint[]>();
        private readonly Dictionary<string, byte[]> _blobsV2 = new Dictionary<string, byte[]>();
        private uint _journalRead;
        /// <summary>Session IV handed out by the last logon (1.0). The program's v2 link keeps it over its reconnects and goes on
        /// numbering its frames, while a new session numbers them from 0 with a zero IV: so a connection whose first frame is
        /// numbered 0 speaks with a zero IV until its logon, any other with the kept one.</summary>
        private byte[] _ivV2 = new byte[16];

        private void ServeV2(TcpClient client)
        {
            byte[] iv = null;
            bool refused = false;
            try
            {
                var stream = client.GetStream();
                while (!refused)
                {
                    int b;
                    do { b = stream.ReadByte(); if (b < 0) return; } while (b != 0x7E);
                    byte[] head = ReadExact(stream, 7);
                    int len = head[4] | head[5] << 8;
                    byte[] rest = ReadExact(stream, len + 2);
                    byte[] frame = new byte[8 + len];
                    frame[0] = 0x7E;
                    Array.Copy(head, 0, frame, 1, 7);
                    Array.Copy(rest, 0, frame, 8, len);
                    ushort crc = (ushort)(rest[len] | rest[len + 1] << 8);
                    ushort seed;
                    if (Crc16(0xFFFF, frame, 1, frame.Length - 1) == crc) seed = 0xFFFF;
                    else if (Crc16(0, frame, 1, frame.Length - 1) == crc) seed = 0;
                    else continue; // a damaged request gets no answer
                    if (head[0] != Address) continue;
                    if (iv == null) iv = head[1] == 0 && head[2] == 0 ? new byte[16] : _ivV2;
                    byte type = head[3];
                    bool crypt = head[6] == 1;
                    byte[] body = new byte[len];
                    Array.Copy(frame, 8, body, 0, len);
                    if (crypt) body = Aes(body, iv, false);

                    byte[] reply;
                    if (!crypt && len == 6 && body[0] == 1 && body[1] == 0)
                    {
                        new Random().NextBytes(iv = _ivV2 = new byte[16]); // logon: a new session IV
                        reply = Result(1, 0, 0, iv);
                    }
                    else if (!crypt)
                        reply = Result(1, 0, 0, new byte[0]); // the raw first packet of a GPRS session
                    else if (type == 2)
                    {
                        refused = Login != null && (Text(body, 0, 17) != Login || Text(body, 17, 17) != (Password ?? ""));
                        reply = new byte[] { 2, (byte)(refused ? 25 : 0) };
                    }
                    else if (type != 0)
                        reply = new byte[] { type, 0 };
                    else
                    {
                        if (Fault(ref NackNext)) body[0] ^= 0x40; // answers another command (tests of the error path)
                        List<byte[]> replies;
                        lock (this) replies = AnswerV2(body);
                        foreach (var r in replies)
                            WriteFrameV2(stream, head, type, r, iv, crypt, seed);
                        continue;
                    }
                    WriteFrameV2(stream, head, type, reply, iv, crypt, seed);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            finally { client.Close(); }
        }

        private void WriteFrameV2(Stream stream, byte[] head, byte type, byte[] reply, byte[] iv, bool crypt, ushort seed)
        {
            if (Fault(ref SilentNext)) return;
            byte[] body = crypt ? Aes(reply, iv, true) : reply;
            byte[] f = new byte[8 + body.Length + 2];
            f[0] = 0x7E; f[1] = head[0]; f[2] = head[1]; f[3] = head[2]; f[4] = type;
            PutU16(f, 5, (ushort)body.Length);
            f[7] = (byte)(crypt ? 1 : 0);
            Array.Copy(body, 0, f, 8, body.Length);
            PutU16(f, 8 + body.Length, Crc16(seed, f, 1, 7 + body.Length));
            stream.Write(f, 0, f.Length);
        }

        /// <summary>Controller reply body: command, sub-command, result (0 = done), data length, data.</summary>
        private static byte[] Result(byte cmd, byte sub, byte status, byte[] data)
        {
            byte[] r = new byte[5 + data.Length];
            r[0] = cmd; r[1] = sub; r[2] = status;
            PutU16(r, 3, (ushort)data.Length);
            Array.Copy(data, 0, r, 5, data.Length);
            return r;
        }

        private List<byte[]> AnswerV2(byte[] p)
        {
            byte cmd = p[0], sub = p[1];
            var one = new List<byte[]>();
            Func<byte[], List<byte[]>> ok = d => { one.Add(Result(cmd, sub, 0, d)); return one; };
            switch (cmd << 8 | sub)
            {
                case 0x0200: return ok(new byte[0]); // logout
                case 0x0C02: // change address (takes effect with the reply)
                    var r = ok(new byte[0]);
                    Address = p[2];
                    return r;
                case 0x0D04: // hashes and status
                    byte[] h = new byte[29];
                    PutU32(h, 8, Crc32(Join(UsersV2)));
                    PutU32(h, 12, Crc32(Join(OrgsV2)));
                    h[28] = (byte)(_journalRead < Journal.Count ? 2 : 0);
                    return ok(h);
                case 0x0D01: // controller data: CPU id, firmware, protocol, type, revision, structure, capacities, loader, date, journal, posts
                    byte[] hw = new byte[ProtocolV2 >= 11 ? 41 : 38]; // from protocol 11: family, indicator and keyboard module types (0)
                    for (int i = 0; i < 3; i++) PutU32(hw, 4 * i, IdCpu[i]);
                    PutU32(hw, 12, (uint)(FirmwareV2[0] << 24 | FirmwareV2[1] << 16 | FirmwareV2[2] << 8 | FirmwareV2[3]));
                    hw[16] = ProtocolV2; hw[17] = 2; hw[18] = 1; hw[19] = 0; hw[20] = 1;
                    PutU16(hw, 21, 1000); PutU16(hw, 23, MaxOrgs);
                    PutU32(hw, 25, 0x010000); PutU32(hw, 29, (uint)(new DateTime(2024, 1, 15) - new DateTime(1970, 1, 1)).TotalSeconds);
                    // dispensers: from protocol 11 the count the settings hold (mechanical block, byte 271 of the 403; none at first)
                    PutU32(hw, 33, (uint)MaxLogMessages); hw[37] = ProtocolV2 >= 11 ? SettingsV2[271] : (byte)1;
                    return ok(hw);
                case 0x0D02: // expanded data: flash and FRAM sizes, supply voltage (mV), modem (in use unless the settings written
                    // turn it off: bit 0 of ServerPing, bytes 50-51 of the settings), GSM module type and version
                    byte[] expanded = new byte[43];
                    PutU32(expanded, 0, 8 << 20); PutU32(expanded, 4, 32 << 10); PutU16(expanded, 8, 12000);
                    expanded[10] = (byte)((SettingsV2[50] & 1) == 1 ? 0 : 1);
                    Encoding.ASCII.GetBytes("SIM800").CopyTo(expanded, 11);
                    Encoding.ASCII.GetBytes("1418B05").CopyTo(expanded, 27);
                    return ok(expanded);
                case 0x0D03: // interface board p[2]: present, firmware, hardware version (from protocol 11: module type, then a second module)
                    byte[] board = new byte[ProtocolV2 >= 11 ? 20 : 9];
                    board[0] = 1; PutU32(board, 1, (uint)(0x010200 + p[2])); PutU32(board, 5, 1);
                    return ok(board);
                case 0x0D08: // CRC-32 of the second indicator and keyboard module as 13.3 gives them (none: 10 zero bytes each)
                    if (ProtocolV2 < 11) goto default;
                    byte[] second = new byte[8];
                    PutU32(second, 0, Crc32(new byte[10])); PutU32(second, 4, Crc32(new byte[10]));
                    return ok(second);
                case 0x0D05: return ok(new byte[] { 0, 0 }); // controller status: no error, no filling
                case 0x0D06: return ok(new byte[6]); // auto-update status: nothing running
                case 0x0E02: _blobsV2["14"] = Tail(p, 2, SettingsSizeV2); return ok(new byte[] { 0 }); // 0: no restart needed
                case 0x0E01: return ok(SettingsV2);
                case 0x0E04: ConfigurationTrk = p[2]; return ok(new byte[] { 0 }); // dispenser configuration (type); 0: no restart needed
                case 0x0F01: return ok(BitConverter.GetBytes((uint)Journal.Count));
                case 0x0F02: // count records, empty slots (time 0) after the last one
                    byte[] rec = JournalV2(U32(p, 2), U16(p, 6));
                    Array.Resize(ref rec, U16(p, 6) * JournalSizeV2);
                    return ok(rec);
                case 0x0F04: // the same records in packets of up to 20, an empty packet closes a short transfer
                    byte[] all = JournalV2(U32(p, 2), U16(p, 6));
                    int count = U16(p, 6), sent = 0;
                    for (int i = 0; i < all.Length; i += 20 * JournalSizeV2, sent += 20)
                        one.Add(Result(cmd, sub, 0, Tail(all, i, Math.Min(20 * JournalSizeV2, all.Length - i))));
                    if (all.Length / JournalSizeV2 < count) one.Add(Result(cmd, sub, 0, new byte[0]));
                    return one;
                case 0x1001: // time: seconds since 1970 (local), big-endian
                    ulong t = (ulong)(Now - new DateTime(1970, 1, 1)).TotalSeconds;
                    byte[] be = BitConverter.GetBytes(t);
                    Array.Reverse(be);
                    return ok(be);
                case 0x1002:
                    SetTime(new DateTime(1970, 1, 1).AddSeconds(BitConverter.ToUInt64(p, 2)));
                    return ok(new byte[0]);
                case 0x1101: // level meters of the mask, 37 bytes each
                    var lm = new List<byte>();
                    for (int i = 0; i < 4; i++)
                        if ((p[2] >> i & 1) == 1) lm.AddRange(LevelMeterV2(i));
                    return ok(lm.ToArray());
                case 0x1102:
                    uint[] table = Grad(p[2]);
                    byte[] vols = new byte[p[5] * 4];
                    for (int i = 0; i < p[5]; i++) PutU32(vols, 4 * i, table[U16(p, 3) + i]);
                    return ok(vols);
                case 0x1103:
                    uint[] w = Grad(p[2]);
                    for (int i = 0; i < p[5]; i++) w[U16(p, 3) + i] = U32(p, 6 + 4 * i);
                    return ok(new byte[0]);
                case 0x1201: return ok(BitConverter.GetBytes(CountUsersV2));
                case 0x1202: CountUsersV2 = U16(p, 2); return ok(new byte[0]);
                case 0x1203:
                case 0x1206:
                    byte[] hs = new byte[U16(p, 4) * 4];
                    for (int i = 0; i < U16(p, 4); i++)
                        PutU32(hs, 4 * i, UsersV2.ContainsKey(U16(p, 2) + i) ? Crc32(UsersV2[U16(p, 2) + i]) : 0);
                    return ok(hs);
                case 0x1204: Store(UsersV2, p, UserSizeV2); return ok(new byte[0]);
                case 0x1205: Store(LimitsV2, p, LimitSizeV2); return ok(new byte[0]);
                case 0x1301: return ok(BitConverter.GetBytes(CountOrgsV2));
                case 0x1302: CountOrgsV2 = U16(p, 2); return ok(new byte[0]);
                case 0x1303: Store(OrgsV2, p, OrgSizeV2); return ok(new byte[0]);
                case 0x1701: // password hash check: status, password changes, resets
                    byte[] a = new byte[5];
                    a[0] = (byte)(PasswordHash == 0 || U32(p, 2) == PasswordHash ? 0 : 1);
                    PutU16(a, 1, CountChangePassword);
                    PutU16(a, 3, CountResetPassword);
                    return ok(a);
                case 0x1600: // fill from the PC: command (0 status, 1 start with the dose in litres, 2 stop); reply: status
                    // (4 waiting for a dose, 6 dispensing, 7 done), error, dispensed (hundredths), pump on, dose set (litres)
                    if (p[2] == 1 && U16(p, 7) > 0) { _fillDoseV2 = U16(p, 7); _fillCounter = 0; _fillStatusV2 = 6; }
                    else if (p[2] == 2 && _fillStatusV2 == 6) _fillStatusV2 = 7;
                    else if (p[2] == 0 && _fillStatusV2 == 6) { _fillCounter = Math.Min(_fillDoseV2 * 100, _fillCounter + FillStep); if (_fillCounter == _fillDoseV2 * 100) _fillStatusV2 = 7; }
                    else if (p[2] == 0 && _fillStatusV2 == 7) _fillStatusV2 = 4;
                    byte[] fill = new byte[9];
                    fill[0] = _fillStatusV2; PutU32(fill, 2, (uint)_fillCounter); fill[6] = (byte)(_fillStatusV2 == 6 ? 1 : 0); PutU16(fill, 7, _fillDoseV2);
                    return ok(fill);
                case 0x1702: // password change: current hash, new hash; status 0 = changed
                    bool known = PasswordHash == 0 || U32(p, 2) == PasswordHash;
                    if (known) { PasswordHash = U32(p, 6); CountChangePassword++; }
                    return ok(new byte[] { (byte)(known ? 0 : 1) });
                case 0x0D07: LastActionUpdating = p[2]; return ok(new byte[0]); // auto-update action
                case 0x1401: // external circuits: outputs of the mask sent, read back as its state; modem A, K, F
                    byte[] circuits = new byte[8];
                    PutU16(circuits, 0, U16(p, 2));
                    return ok(circuits);
                case 0x1402: // interface quality: packets received and sent on interfaces 1..3 (interface 1 counts these reads)
                    byte[] quality = new byte[24];
                    PutU32(quality, 0, ++_qualityReads); PutU32(quality, 4, _qualityReads);
                    return ok(quality);
                case 0x1801: // GOST data: factor u16, impulses/l u16, K u32, counter u32, direction, speed u32, status, data status, summator u32, row u32
                    byte[] gost = new byte[27];
                    PutU16(gost, 0, GostAdjustingFactor); PutU16(gost, 2, GostImpulses1L);
                    return ok(gost);
                case 0x1802: // GOST authorisation: password; status 0 = authorised, counter of changes
                    _gostAuthorized = Tail(p, 2, 16).SequenceEqual(GostPassword);
                    return ok(new byte[] { (byte)(_gostAuthorized ? 0 : 1), (byte)CountChangePassword, 0 });
                case 0x1803: // GOST metrology: impulses/l, factor (needs the authorisation)
                    if (!_gostAuthorized) { one.Add(Result(cmd, sub, 1, new byte[0])); return one; }
                    GostImpulses1L = U16(p, 2); GostAdjustingFactor = U16(p, 4);
                    return ok(new byte[0]);
                case 0x1804: // GOST password change: current, new
                case 0x1806: // GOST password reset: new, service code
                    bool gostOk = sub == 4 ? Tail(p, 2, 16).SequenceEqual(GostPassword) : Tail(p, 18, 16).SequenceEqual(GostServiceCode);
                    if (gostOk) GostPassword = Tail(p, sub == 4 ? 18 : 2, 16);
                    return ok(new byte[] { (byte)(gostOk ? 0 : 1), 0, 0 });
                case 0x1805: return ok(GostServiceCode);
                case 0x0C03: // extension module address: current, new
                    if (p[2] != ExtensionAddress) { one.Add(Result(cmd, sub, 1, new byte[0])); return one; }
                    ExtensionAddress = p[3];
                    return ok(new byte[0]);
                default:
                    byte[] fw = FirmwareV2Answer(p);
                    if (fw != null) return ok(fw);
                    one.Add(Result(cmd, sub, 1, new byte[0])); // not supported
                    return one;
            }
        }

        /// <summary>Records from id (1-based) on: IdMessage u32, error u16, time u32 (seconds since 1970), 54 data bytes
        /// (group = major, subtype = minor, user u32, three u32 and five u16 parameters).</summary>
        private byte[] JournalV2(uint id, int count)
        {
            var o = new List<byte>();
            for (int n = (int)Math.Max(1, id) - 1; n < Journal.Count && o.Count < count * JournalSizeV2; n++)
            {
                byte[] m = Journal[n], v = new byte[JournalSizeV2];
                PutU32(v, 0, (uint)(n + 1));
                PutU32(v, 6, U32(m, 2));
                v[10] = (byte)U16(m, 10);
                v[11] = (byte)U16(m, 12);
                Array.Copy(m, 14, v, 12, 26);
                o.AddRange(v);
                _journalRead = (uint)(n + 1);
            }
            return o.ToArray();
        }

        /// <summary>Level meter n (17.1): valid mask, the values as v1 gives them, critical code. Its grading table (17.3) holds
        /// litres at 10 mm, 20 mm ... up to the last point written.</summary>
        private byte[] LevelMeterV2(int n)
        {
            var table = new List<KeyValuePair<int, long>>();
            uint[] grad;
            if (_gradTables.TryGetValue(n, out grad))
            {
                int last = Array.FindLastIndex(grad, x => x != 0);
                for (int i = 0; i <= last; i++) table.Add(new KeyValuePair<int, long>(10 * (i + 1), grad[i]));
            }
            uint valid;
            float[] v = LevelMeterValues(n, table, out valid);
            byte[] r = new byte[37];
            r[0] = (byte)valid;
            for (int i = 0; i < v.Length; i++) Array.Copy(BitConverter.GetBytes(v[i]), 0, r, 1 + 4 * i, 4);
            return r;
        }

        private uint[] Grad(int levelMeter)
        {
            uint[] t;
            if (!_gradTables.TryGetValue(levelMeter, out t)) _gradTables[levelMeter] = t = new uint[4000];
            return t;
        }

        /// <summary>Records start u16, count u16, then count records of the given size (the body is padded to 16).</summary>
        private static void Store(SortedDictionary<int, byte[]> to, byte[] p, int size)
        {
            int start = U16(p, 2), count = U16(p, 4);
            for (int i = 0; i < count; i++) to[start + i] = Tail(p, 6 + i * size, size);
        }

        private void SetTime(DateTime time)
        {
            lock (this) _timeOffset = time - DateTime.Now;
        }

        private byte[] Aes(byte[] data, byte[] iv, bool encrypt)
        {
            using (var aes = System.Security.Cryptography.Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.Zeros;
                using (var t = encrypt ? aes.CreateEncryptor(AesKey, iv) : aes.CreateDecryptor(AesKey, iv))
                    return t.TransformFinalBlock(data, 0, data.Length);
            }
        }

        private static byte[] ReadExact(Stream s, int n)
        {
            byte[] b = new byte[n];
            for (int o = 0; o < n;)
            {
                int k = s.Read(b, o, n - o);
                if (k <= 0) throw new IOException("closed");
                o += k;
            }
            return b;
        }

        private static byte[] Tail(byte[] b, int from, int count = -1)
        {
            byte[] r = new byte[count < 0 ? b.Length - from : count];
            Array.Copy(b, from, r, 0, r.Length);
            return r;
        }

        private static byte[] Join(SortedDictionary<int, byte[]> d)
        {
            var o = new List<byte>();
            foreach (var v in d.Values) o.AddRange(v);
            return o.ToArray();
        }

        private static ushort Crc16(ushort seed, byte[] b, int offset, int length)
        {
            ushort crc = seed;
            for (int i = 0; i < length; i++)
            {
                crc ^= (ushort)(b[offset + i] << 8);
                for (int j = 0; j < 8; j++) crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            return crc;
        }

        /// <summary>CRC-32 (IEEE, as Crc32.NET computes it).</summary>
        private static uint Crc32(byte[] b)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte x in b)
            {
                crc ^= x;
                for (int j = 0; j < 8; j++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }
    }
}
