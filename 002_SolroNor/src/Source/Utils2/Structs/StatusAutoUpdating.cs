/*
 * Holds the 7-byte auto-update status reply, one byte per board or progress value, and converts it
 * to and from bytes through a pinned array. IsNull separates an unread status from a real one,
 * because a default instance has every byte zero.
 */
using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Состояние автообновления плат (ответ 13.6): основной платы, ход, индикаторы и клавиатуры (255 - нет сведений), модем (1 - есть обновление).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct StatusAutoUpdating
    {
        public byte StatusMotherboard;
        public byte StatusProgress;
        public byte StatusIndicator1;
        public byte StatusIndicator2;
        public byte StatusKeyboard1;
        public byte StatusKeyboard2;
        public byte StatusModem;

        /// <summary>
        /// Состояние не прочитано (пустое, как без связи с контроллером).
        /// </summary>
        public Boolean IsNull()
        {
            // True only when all seven bytes are zero. A single nonzero byte, such as StatusModem
            // = 1, makes the status count as read.
            return StatusMotherboard == 0 && StatusProgress == 0 && StatusIndicator1 == 0 && StatusIndicator2 == 0 && StatusKeyboard1 == 0 && StatusKeyboard2 == 0 && StatusModem == 0;
        }

        /// <summary>
        /// Expects at least 7 bytes, and later bytes are ignored.
        /// </summary>
        public static StatusAutoUpdating FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (StatusAutoUpdating)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(StatusAutoUpdating));
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// Always returns exactly 7 bytes in field order.
        /// </summary>
        public static Byte[] ToBytes(StatusAutoUpdating value)
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(StatusAutoUpdating))];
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
