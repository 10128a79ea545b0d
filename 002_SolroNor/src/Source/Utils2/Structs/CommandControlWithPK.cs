namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Команда управления отпуском с ПК (команда 22.0, один байт). Значения по порядку упоминания.
    /// </summary>
    public enum CommandControlWithPK : byte
    {
        ReadStatus = 0,
        StartFilling = 1,
        StopFilling = 2
    }
}
