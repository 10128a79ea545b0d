namespace SolroNor.Data
{
    /// <summary>
    /// Уровни доступа вошедшего пользователя (FormMain.CurrentUser - его тип, DbUsersTypeUser).
    /// </summary>
    public static class Security
    {
        public enum SecurityVariables
        {
            Admin = (int)DbUsersTypeUser.ADMINISTRATOR
        }
    }
}
