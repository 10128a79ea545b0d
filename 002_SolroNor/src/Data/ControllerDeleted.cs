namespace SolroNor.Data {
    /// <summary>
    /// Deleted is 0, so a default or zeroed value reads as deleted.
    /// </summary>
    public enum ControllerDeleted {
        Deleted             = 0, //Удаленные
        NotDeleted          = 1  //Не удаленные
    }
}
