namespace SolroNor.Data {
    /// <summary>
    /// Numbering matches ControllerButtonType value for value; keep both in step.
    /// </summary>
    public enum TypeButtonStart {
        NotConnected        = 0, //Не подключена
        OpeningButton       = 1, //Кнопка размыкающая
        ClosingButton       = 2, //Кнопка замыкающая
        OpeningPistol       = 3, //Пистолет размыкающий
        ClosingPistol       = 4, //Пистолет замыкающий
        
    }
}
