namespace SolroNor.Source.Utils2.Communicator
{
    /// <summary>
    /// Отображение хода операции с контроллером: текст, процент, имя контроллера.
    /// </summary>
    public interface IProgress
    {
        void Progress(string text, int Prozent, string nameController);
    }
}
