namespace SolroNor.Data {
    /// <summary>
    /// Values 3 to 15 are unused; ParamslevelMeter (16) is listed after ButtonWithLevelMeter (17).
    /// </summary>
    public enum TypeButtonRun {
        OffButton                 = 0, //Не поддерживается
        ButtonWithDoze            = 1, //Кнопка на включение с дозированием
        ButtonNoDoze              = 2, //Кнопка на включение без дозирования

        ButtonWithLevelMeter      = 17, //Кнопка на включение по уровнемеру
        ParamslevelMeter          = 16, //Параметры дозирования по уровнемеру
    }
}
