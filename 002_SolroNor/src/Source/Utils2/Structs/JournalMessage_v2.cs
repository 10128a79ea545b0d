/*
 * Parses one 64-byte packed journal record (number, error code, time in seconds, and 54 bytes of
 * message data) and rebuilds its bytes. GetMessageDB copies the parsed fields into a database row
 * tagged with the controller id.
 */
using System;
using SolroNor.Data;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Запись журнала (ответы 15.2, 15.4): номер, код ошибки, время (секунды от 1970, местное), данные сообщения (группа, подтип, параметры - их разбирает ParsingMessage_v2).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct JournalMessage_v2
    {
        /// <summary>
        /// Offsets under Pack = 1: IdMessage is 0-3, CodeError is 4-5, TimeInSecond is 6-9 and
        /// DataMessage is 10-63.
        /// </summary>
        public UInt32 IdMessage;
        public UInt16 CodeError;
        public UInt32 TimeInSecond;
        /// <summary>
        /// After FromBytes this is always a 54-byte array. Its first byte is the message group.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 54)] public Byte[] DataMessage;

        /// <summary>
        /// data must hold at least 64 bytes, one whole record.
        /// </summary>
        public static JournalMessage_v2 FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (JournalMessage_v2)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(JournalMessage_v2));
            }
            finally
            {
                handle.Free();
            }
        }

        public static Byte[] ToBytes(JournalMessage_v2 value)
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(JournalMessage_v2))];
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
        /// TimeInSecond is stored as the raw seconds value, not converted to a date. The controller
        /// id comes from the caller because the record itself does not carry one.
        /// </summary>
        public FendevikDbJournalMessage_v2 GetMessageDB(Int64 idController)
        {
            return new FendevikDbJournalMessage_v2
            {
                IdController = idController,
                IdMessage = IdMessage,
                codeError = CodeError,
                TimeDateMessage = TimeInSecond,
                DataMessage = DataMessage
            };
        }
    }
}
