/*
 * Fills the 13-byte limit record from a user limit row, a car limit row or no row, then serializes
 * it. Limits are multiplied by 100 before the Int32 cast, so 150 litres is sent as 15000.
 */
using System;
using System.Runtime.InteropServices;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Лимит пользователя (или машины) в контроллере (команда 18.5): тип лимита и лимиты на день,
    /// месяц и абсолютный, в сотых долях литра.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct UserLimit_v2
    {
        public Byte TypeLimit;
        public Int32 LimitDay;
        public Int32 LimitMonth;
        public Int32 AbsolutLimit;

        /// <summary>
        /// Без строки лимита: лимитов нет (все нули).
        /// </summary>
        public void SetFromDatabase()
        {
            TypeLimit = 0;
            LimitDay = 0;
            LimitMonth = 0;
            AbsolutLimit = 0;
        }

        public void SetFromDatabase(DbFendevikDbUsersLimit2 limit)
        {
            // The user and car overloads convert in the same way, so a change to one conversion
            // has to be made in both.
            TypeLimit = (Byte)limit.TypeLimit;
            LimitDay = (Int32)(limit.LimitDay * 100);
            LimitMonth = (Int32)(limit.LimitMonth * 100);
            AbsolutLimit = (Int32)(limit.AbsolutLimit * 100);
        }

        public void SetFromDatabase(FendevikDbCarsLimit2 limit)
        {
            TypeLimit = (Byte)limit.TypeLimit;
            LimitDay = (Int32)(limit.LimitDay * 100);
            LimitMonth = (Int32)(limit.LimitMonth * 100);
            AbsolutLimit = (Int32)(limit.AbsolutLimit * 100);
        }

        /// <summary>
        /// Returns 13 bytes: the type, then the day, month and absolute limits, each four bytes
        /// with no padding.
        /// </summary>
        public static Byte[] ToBytes(UserLimit_v2 value)
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(UserLimit_v2))];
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
