using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Операция отпуска в журнале (сообщения 03-00..03-06, 48 байт с 2-го байта данных): номер
    /// отпуска, пользователь, ТС, объем (сотые литра), импульсы, сумматор (сотые литра), номер
    /// рукава, состояние завершения, признак отключения питания, ошибка ТРК, резерв.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MessageFuelling
    {
        public UInt32 id;
        public UInt32 idUser;
        public UInt32 idCar;
        public UInt32 volume;
        public UInt32 impulse;
        public UInt64 totalizer;
        public Byte sleeve;
        public Byte stateEnd;
        public Byte powerOff;
        public Byte trkError;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public Byte[] Reserv;

        public static MessageFuelling FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (MessageFuelling)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(MessageFuelling));
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// Строка журнала: пользователь и ТС (по спискам, иначе ID), объем; для окончания отпуска
        /// (03-01, 03-02) также сумматор.
        /// </summary>
        public String Fuelling(Byte type, List<DbUsers> listUsers, List<FendevikDbCars> listCars)
        {
            UInt32 user = idUser, car = idCar;
            DbUsers u = listUsers == null ? null : listUsers.FirstOrDefault(c => c.Id == user);
            FendevikDbCars c2 = listCars == null ? null : listCars.FirstOrDefault(c => c.Id == car);
            String msg = String.Format("User: {0}{1}", u != null ? u.FullName : "ID " + idUser, Environment.NewLine);
            if (idCar != 0)
                msg += String.Format("Car: {0}{1}", c2 != null ? c2.Number : "ID " + idCar, Environment.NewLine);
            msg += String.Format("Volume: {0:0.00}{1}", volume / 100.0, Environment.NewLine);
            if (type == (Byte)DecivePacketSqlQueryFuellingType.EndFuelling || type == (Byte)DecivePacketSqlQueryFuellingType.EndFuellingUnconfirmed)
                msg += String.Format("Totalizer: {0:0.00}{1}", totalizer / 100.0, Environment.NewLine);
            return msg;
        }

        /// <summary>
        /// Запись отпуска для базы: топливо и метрология - из настроек ТРК контроллера (mech);
        /// ТС, которого нет в базе, заменяется на 0, как в SaveMessages.
        /// </summary>
        public DbFillings GetDbFilling(FendevikDbJournalMessage_v2 message, FendevikDB db, DbTRK_mechanical mech, FendevikDbSmartTRK smart)
        {
            Int64 car = idCar;
            if (car != 0 && db != null && db.Cars.Count(c => c.Id == car) == 0)
                car = 0;
            return new DbFillings
            {
                IdController = message.IdController,
                IdUser = idUser,
                IdCar = car,
                IdFuel = mech != null ? mech.FuelType : 0,
                DateFilling = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds(message.TimeDateMessage).Ticks,
                Litre = volume / 100.0,
                Impulse = impulse,
                ImpulsePerLitre = mech != null ? mech.ImpulseCount : 0,
                AdjustingFactor = mech != null ? mech.AdjustingFactor : 0,
                PowerOff = powerOff,
                StateEnd = stateEnd,
                TrkError = trkError,
                Sleeve = sleeve,
            };
        }
    }
}
