/*
 * Extends the 29-byte hash record with three hashes for second modules, making 41 packed bytes.
 * FromBytes and ToBytes marshal it through a pinned array. From_v1_0 builds it from the older
 * 29-byte struct by copying the shared fields. Because the first 29 bytes share one layout, code
 * comparing hashes can work on a single type whichever reply was received.
 */
using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Хеши сведений, настроек, пользователей, организаций и плат контроллера (программа сравнивает с CRC32 своих данных) и состояние настроек и журнала.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HashGetControllerInfo_2_0
    {
        /// <summary>
        /// The first 29 bytes match HashGetControllerInfo field for field, so both structs parse
        /// the same prefix of a buffer identically.
        /// </summary>
        public UInt32 HashGetData;
        public UInt32 HashConfigurationController;
        public UInt32 HashDataUsers;
        public UInt32 HashDataOrganizations;
        public UInt32 HashExtendedData;
        public UInt32 HashInterfacePanelOrIndicator;
        public UInt32 HashKeyboard;
        public Byte StatusConfigAndJournal;
        /// <summary>
        /// At offset 29, directly after the status byte and unaligned under Pack = 1. The three
        /// hashes here bring the size to 41 bytes.
        /// </summary>
        public UInt32 HashExtendedData2;
        public UInt32 HashInterfacePanelOrIndicator2;
        public UInt32 HashKeyboard2;

        /// <summary>
        /// data must hold at least 41 bytes. A 29-byte buffer belongs to HashGetControllerInfo,
        /// which can then go through From_v1_0.
        /// </summary>
        public static HashGetControllerInfo_2_0 FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (HashGetControllerInfo_2_0)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(HashGetControllerInfo_2_0));
            }
            finally
            {
                handle.Free();
            }
        }

        public static Byte[] ToBytes(HashGetControllerInfo_2_0 value)
        {
            // The buffer is the marshalled size, 41 bytes.
            Byte[] data = new Byte[Marshal.SizeOf(typeof(HashGetControllerInfo_2_0))];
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

        /// <summary>
        /// Хеши прежнего ответа 13.4; хешей вторых модулей в нём нет (их читает 13.8).
        /// </summary>
        public static HashGetControllerInfo_2_0 From_v1_0(HashGetControllerInfo hash)
        {
            // The three second-module hashes are not assigned and stay 0.
            return new HashGetControllerInfo_2_0
            {
                HashGetData = hash.HashGetData,
                HashConfigurationController = hash.HashConfigurationController,
                HashDataUsers = hash.HashDataUsers,
                HashDataOrganizations = hash.HashDataOrganizations,
                HashExtendedData = hash.HashExtendedData,
                HashInterfacePanelOrIndicator = hash.HashInterfacePanelOrIndicator,
                HashKeyboard = hash.HashKeyboard,
                StatusConfigAndJournal = hash.StatusConfigAndJournal
            };
        }
    }
}
