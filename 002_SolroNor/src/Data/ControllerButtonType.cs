namespace SolroNor.Data {
    /// <summary>
    /// Numbering matches TypeButtonStart value for value; keep both in step.
    /// </summary>
    public enum ControllerButtonType {
        NotInstall              = 0, //Не установлена
        ButtonDisconnection     = 1, //Кнопка размыкающая
        ButtonConnection        = 2, //Кнопка замыкающая
        GunDisconnection        = 3, //Пистолет размыкающий
        GunConnection           = 4  //Пистолет замыкающий
    }
}
