namespace SolroNor.Data {
    /// <summary>
    /// Used is 0, so a zeroed value means TPK is used.
    /// </summary>
    public enum ControllerTPK_Used {
        Used                = 0, //Использовать ТПК
        NotUsed             = 1  //Не использовать ТПК
    }
}
