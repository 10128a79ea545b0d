using System;
using System.Runtime.InteropServices;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Организация в контроллере (команда 19.3): id, тип лимита, абсолютный лимит и остаток
    /// (сотые доли литра), вид топлива контроллера.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct OrganizationConfig_v2
    {
        public UInt32 Id;
        public Byte TypeLimit;
        public Int32 LimitAbsolut;
        public Int32 BalanceLimit;
        public Byte FuelType;

        /// <summary>
        /// Заполняет запись из строки организации (имя метода - как его зовёт Communicator).
        /// </summary>
        public void SetInDatabase(FendevikDbOrganizations org, DbController controller, FendevikDB db, Int64 fuelType)
        {
            Id = (UInt32)org.Id;
            TypeLimit = (Byte)org.Type_limit;
            LimitAbsolut = (Int32)(org.Limit_Absolut * 100);
            BalanceLimit = (Int32)(org.Balance_limit * 100);
            FuelType = (Byte)fuelType;
        }

        public Byte[] ToArray()
        {
            return ToArray(this);
        }

        public static Byte[] ToArray(OrganizationConfig_v2 value)
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(OrganizationConfig_v2))];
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
