namespace SolroNor.Data {
    /// <summary>
    /// Единица лимита водителя/автомобиля (значение поля TypeLimit при сверке с контроллером).
    /// </summary>
    public enum LimitType {
        LimitType_kg        = 1  //1 - лимит в килограммах
    }
}
