using System;
using System.Runtime.InteropServices;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Показания уровнемера в журнале микропрограмм с протоколом 5.0 и новее (48 байт с 2-го байта
    /// данных): как MessageLevelMeter_v2, но после номера уровнемера идет ID пользователя, при
    /// отпуске которого сняты показания.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MessageLevelMeter_v2_1
    {
        public Byte Index;
        public UInt32 IdUser;
        public LevelMeterData_v2 Data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] public Byte[] Reserv;

        public static MessageLevelMeter_v2_1 FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (MessageLevelMeter_v2_1)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(MessageLevelMeter_v2_1));
            }
            finally
            {
                handle.Free();
            }
        }

        public String Parsing(FendevikDB db, Int64 date, Int64 idController, out DbLevelMetersData levelMeterData)
        {
            return MessageLevelMeter_v2.ToText(db, Data, Index, IdUser, 2, date, idController, out levelMeterData);
        }

        public String ParsingAutoSave(FendevikDB db, Int64 date, Int64 idController, out DbLevelMetersData levelMeterData)
        {
            return MessageLevelMeter_v2.ToText(db, Data, Index, IdUser, 1, date, idController, out levelMeterData);
        }
    }
}
