namespace WizardUpdater.Args
{
    /// <summary>
    /// Настройки мастера. Language выбирает главный скрипт базы: "ru" - DataBaseCreateScript_PSQL,
    /// "en" - DataBaseCreateScript_PSQL_ENG (DbInitManager.CreateNewDB).
    /// </summary>
    public class ProgrammSettings
    {
        public string Language { get; set; } = "ru";
    }
}
