using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Версии при запуске контроллера (сообщение журнала 01-02, 48 байт с 2-го байта данных):
    /// микропрограмма основной платы, загрузчик, индикаторы 1 и 2, клавиатуры 1 и 2, модем
    /// (по 4 байта, как FirmwareInfo) и 20 байт резерва.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FirmwareInfoStartUp
    {
        public FirmwareInfo Firmware;
        public FirmwareInfo Loader;
        public FirmwareInfo Indicator1;
        public FirmwareInfo Indicator2;
        public FirmwareInfo Keyboard1;
        public FirmwareInfo Keyboard2;
        public FirmwareInfo Modem;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)] public Byte[] Reserv;

        public static FirmwareInfoStartUp FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (FirmwareInfoStartUp)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(FirmwareInfoStartUp));
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// Строка версий; платы с нулевой версией (нет платы) пропускаются.
        /// </summary>
        public String ParsingFirmwareInfo()
        {
            StringBuilder sb = new StringBuilder();
            Append(sb, "Firmware", Firmware);
            Append(sb, "Loader", Loader);
            Append(sb, "Indicator 1", Indicator1);
            Append(sb, "Indicator 2", Indicator2);
            Append(sb, "Keyboard 1", Keyboard1);
            Append(sb, "Keyboard 2", Keyboard2);
            Append(sb, "Modem", Modem);
            return sb.ToString();
        }

        private static void Append(StringBuilder sb, String name, FirmwareInfo info)
        {
            if (info.Major == 0 && info.Minor == 0 && info.Bugfix == 0)
                return;
            sb.AppendFormat("{0}: {1}{2}", name, info.ParsingFirmwareInfo(), Environment.NewLine);
        }
    }
}
