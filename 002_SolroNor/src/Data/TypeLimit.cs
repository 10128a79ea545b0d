namespace SolroNor.Data {
    /// <summary>
    /// Default (0) draws from the shared limit, so a zeroed value does too.
    /// </summary>
    public enum TypeLimit {
        Default             = 0, //0 - Default – из общего лимита
        Absolut             = 1, //1 - Absolut – конкретный абсолютный лимит
        Unlimited           = 2  //2 - Unlimited -  без лимита, постоянный
    }
}
