namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Строка связи пользователя (или машины) с контроллером, параллельная списку записей для записи
    /// в контроллер: по ней после записи сбрасывается NeedWrite.
    /// </summary>
    public class UserTC
    {
        public long ID;
        public long idController;
        public long idUser;
        public long NeedWrite;
        public bool isUser;
    }
}
