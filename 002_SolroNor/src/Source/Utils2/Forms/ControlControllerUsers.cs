using SolroNor.Config;

namespace SolroNor.Source.Utils2.Forms
{
    /// <summary>
    /// Вкладка "Пользователи" (v2): страница ControllerUsersPanel (v1); IsEdit - отметки менялись
    /// </summary>
    public class ControlControllerUsers : ControllerUsersPanel
    {
        public bool IsEdit { get; private set; }

        public ControlControllerUsers()
        {
            dataGridViewUsers.CellValueChanged += (s, e) => IsEdit = true;
        }
    }
}
