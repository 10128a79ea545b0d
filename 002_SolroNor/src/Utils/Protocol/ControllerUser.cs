using System;
using System.Runtime.InteropServices;
using SolroNor.Data;

namespace SolroNor.Utils.Protocol
{
    /// <summary>
    /// Пользователь (карта) или транспортное средство в контроллере. Раскладка Pack = 1 совпадает
    /// с записью протокола v1 (48 байт): её размер задаёт смещения в ответах команд 105, 113, 120/3.
    /// Транспортное средство отмечено старшим битом Id.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public class ControllerUser
    {
        public UInt32 Id;
        public byte TypeAuth;
        public byte RfidKeySize;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] RfidKey = new byte[8];
        public UInt32 Password;
        public byte Type;
        public byte AdminController;
        public byte AuthAuto;
        public UInt16 PriceIndex;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
        public byte[] ShortName = new byte[14];
        public Int32 DayLimit;
        public Int32 MonthLimit;
        public byte EndDay;
        public byte EndMonth;
        public byte EndYear;

        /// <summary>
        /// is_dino - прошивки до 1.06.00.16: автоматической авторизации в них нет.
        /// </summary>
        public void SetFromDataBase(DbUsers user, bool is_dino)
        {
            Id = (UInt32)user.Id;
            TypeAuth = (byte)user.TypeAuth;
            SetKey(user.RfidKey, (int)user.RfidKeySize);
            Password = (UInt32)user.PasswordController;
            Type = (byte)user.UserType;
            AdminController = (byte)user.AdminController;
            AuthAuto = is_dino ? (byte)0 : (byte)user.AuthAuto;
            ShortName = SetName(user.ShortName);
            DayLimit = (Int32)user.DayLimit;
            MonthLimit = (Int32)user.MonthLimit;
            SetEndDate(user.LastDate);
        }

        public void SetFromDataBaseCar(FendevikDbCars car)
        {
            Id = 0x80000000 | (UInt32)car.Id;
            TypeAuth = (byte)car.TypeAuth;
            SetKey(car.RfidKey, (int)car.RfidKeySize);
            Password = (UInt32)car.Password;
            ShortName = SetName(car.Number);
            DayLimit = (Int32)car.DayLimit;
            MonthLimit = (Int32)car.MonthLimit;
        }

        /// <summary>
        /// Короткое имя в контроллере: 14 байт в кодировке 1251.
        /// </summary>
        protected static byte[] SetName(string name)
        {
            var bytes = new byte[14];
            var text = System.Text.Encoding.GetEncoding(1251).GetBytes(name ?? string.Empty);
            Array.Copy(text, bytes, Math.Min(text.Length, bytes.Length));
            return bytes;
        }

        /// <summary>
        /// Ключ хранится в базе шестнадцатеричной строкой.
        /// </summary>
        protected void SetKey(string key, int size)
        {
            RfidKey = new byte[8];
            RfidKeySize = (byte)Math.Min(Math.Max(size, 0), 8);
            for (int i = 0; key != null && i < RfidKey.Length && 2 * i + 1 < key.Length; i++)
                RfidKey[i] = Convert.ToByte(key.Substring(2 * i, 2), 16);
        }

        /// <summary>
        /// Последняя дата действия карты: 0 - без срока; иначе тики, год от 2000.
        /// </summary>
        protected void SetEndDate(long ticks)
        {
            if (ticks == 0)
                return;
            DateTime end = new DateTime(ticks);
            EndDay = (byte)end.Day;
            EndMonth = (byte)end.Month;
            EndYear = (byte)(end.Year - 2000);
        }
    }

    /// <summary>
    /// Запись пользователя прошивок 1.10 и новее (54 байта): та же запись с организацией.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public class ControllerUser10 : ControllerUser
    {
        public UInt32 IdOrg;
        public UInt16 Reserv;

        public new void SetFromDataBase(DbUsers user, bool is_dino)
        {
            base.SetFromDataBase(user, is_dino);
            IdOrg = (UInt32)user.IdOrg;
        }

        public new void SetFromDataBaseCar(FendevikDbCars car)
        {
            base.SetFromDataBaseCar(car);
            IdOrg = (UInt32)car.IdOrg;
        }
    }
}
