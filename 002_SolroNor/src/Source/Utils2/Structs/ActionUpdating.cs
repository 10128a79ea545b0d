namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Действие автообновления плат (команда 13.7, один байт). Значения по порядку, в каком их называет код.
    /// </summary>
    public enum ActionUpdating : byte
    {
        CheckExistUpdater = 0,
        LoadUpdater = 1,
        ApplyUpdater = 2,
        UpdaterModem = 3
    }
}
