/*
 * Builds the 24-byte user or vehicle record sent to the controller and checks a stored CRC32
 * against it. SetFromDatabase fills the fields from a user row or a car row, and SetKey turns the
 * hex string into the fixed eight-byte key. CheckCRC32 hashes the bytes from ToBytes, so changing
 * any field or the layout changes every hash.
 */
using System;
using System.Runtime.InteropServices;
using Force.Crc32;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Запись пользователя (или машины) в контроллере (команда 18.4): id, организация, способ
    /// авторизации, RFID-ключ (до 8 байт из шестнадцатеричной строки), пароль, тип и права.
    /// Контроллер хранит CRC32 каждой записи (18.3/18.6); по ним программа решает, что переписать.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct UserConfig_v2
    {
        public UInt32 Id;
        public UInt32 IdOrganization;
        public Byte TypeAuth;
        public Byte RfidKeySize;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)] public Byte[] RfidKey;
        public UInt32 Password;
        public Byte UserType;
        /// <summary>
        /// Права: бит 0 - администратор контроллера, 1 - приём топлива, 2 - отключение сирены,
        /// 3 - просмотр уровнемеров, 7 - запись машины.
        /// </summary>
        public Byte Rights;

        public void SetFromDatabase(DbUsers user)
        {
            Id = (UInt32)user.Id;
            IdOrganization = (UInt32)user.IdOrg;
            TypeAuth = (Byte)user.TypeAuth;
            SetKey(user.RfidKey, user.RfidKeySize);
            Password = (UInt32)user.PasswordController;
            UserType = (Byte)user.UserType;
            // Each flag maps to one bit. For example, setting AdminController and
            // AdminViewLevelMeters gives 1 | 8 = 9.
            Rights = (Byte)((user.AdminController != 0 ? 1 : 0) | (user.AdminFillTank != 0 ? 2 : 0)
                | (user.AdminOffSirena != 0 ? 4 : 0) | (user.AdminViewLevelMeters != 0 ? 8 : 0));
        }

        public void SetFromDatabase(FendevikDbCars car)
        {
            Id = (UInt32)car.Id;
            IdOrganization = (UInt32)car.IdOrg;
            TypeAuth = (Byte)car.TypeAuth;
            SetKey(car.RfidKey, car.RfidKeySize);
            Password = (UInt32)car.Password;
            UserType = 0;
            // A vehicle gets none of bits 0 to 3, so Rights is exactly 0x80.
            Rights = 0x80;
        }

        private void SetKey(String key, Int64 size)
        {
            RfidKey = new Byte[8];
            // The key is always eight bytes. The size byte is capped at 8 and does not depend on
            // how many hex pairs the string holds.
            RfidKeySize = (Byte)Math.Min(size, 8);
            key = key ?? String.Empty;
            // Reads hex pairs left to right, so "0A1B2C" gives 0A 1B 2C followed by five zero
            // bytes. A trailing odd character and pairs past the eighth are ignored, and an
            // unparsable pair leaves its byte zero.
            for (Int32 i = 0; i < RfidKey.Length && 2 * i + 1 < key.Length; i++)
            {
                Byte b;
                if (Byte.TryParse(key.Substring(2 * i, 2), System.Globalization.NumberStyles.HexNumber, null, out b))
                    RfidKey[i] = b;
            }
        }

        public static Boolean CheckCRC32(UserConfig_v2 config, UInt32 hash)
        {
            // The hash covers all 24 bytes, including the key bytes past RfidKeySize.
            return Crc32Algorithm.Compute(ToBytes(config)) == hash;
        }

        public static Byte[] ToBytes(UserConfig_v2 value)
        {
            // A struct not filled by SetKey has a null key. This copy gets eight zero bytes so it
            // serializes like an empty key, and the caller's struct is unchanged.
            if (value.RfidKey == null)
                value.RfidKey = new Byte[8];
            Byte[] data = new Byte[Marshal.SizeOf(typeof(UserConfig_v2))];
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            return data;
        }
    }
}
