using System.ComponentModel;
using System.Windows.Forms;
using SolroNor.Data;

namespace SolroNor.Config
{
    /// <summary>
    /// Страница "Пользователи" (v1; в v2 ControlControllerUsers): пользователи и отметка,
    /// записан ли пользователь в контроллер. Столбцы добавляет окно настройки.
    /// </summary>
    public class ControllerUsersPanel : UserControl
    {
        public BindingSource bindingSourceUsers = new BindingSource();
        public DataGridView dataGridViewUsers;
        /// <summary>
        /// Полный список, который задаёт окно настройки; по нему сохраняется выбор
        /// </summary>
        public BindingList<ListUsers> ListUserBuf;

        public ControllerUsersPanel()
        {
            dataGridViewUsers = new DataGridView() { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false, DataSource = bindingSourceUsers };
            Controls.Add(dataGridViewUsers);
        }
    }
}
