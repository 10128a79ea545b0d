namespace SolroNor.Data
{
    /// <summary>
    /// Версия ПО контроллера числом, как DbController.FirmwareVersion: байты старшая.младшая.сборка.модель
    /// (0x01020300 - "1.2.3").
    /// </summary>
    public static class Versions
    {
        public static long ReverseFirmwareVersion(int major, int minor, int build, int model)
        {
            return ((long)major << 24) | ((long)minor << 16) | ((long)build << 8) | (long)model;
        }
    }
}
