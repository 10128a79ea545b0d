namespace SolroNor.Data {
    /// <summary>
    /// Zero means not changed, so a default value starts as unchanged.
    /// </summary>
    public enum TypeLimitChanged {
        NotChanged          = 0, //Не изменены
        Changed             = 1  //Изменены
    }
}
