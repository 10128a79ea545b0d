using System.ComponentModel;
using System.Windows.Forms;
using SolroNor.Data;

namespace SolroNor.Config
{
    /// <summary>
    /// Страница "Организации" (v1; в v2 ControlControllerOrganization): организации и отметка,
    /// обслуживает ли их контроллер. Столбцы добавляет окно настройки.
    /// </summary>
    public class ControllerOrganizations : UserControl
    {
        public BindingSource bsOrgs = new BindingSource();
        public DataGridView dataGridViewOrgs;
        /// <summary>
        /// Полный список, который задаёт окно настройки; по нему сохраняется выбор
        /// </summary>
        public BindingList<ListOrganizations> listOrgs;

        public ControllerOrganizations()
        {
            dataGridViewOrgs = new DataGridView() { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false, DataSource = bsOrgs };
            Controls.Add(dataGridViewOrgs);
        }
    }
}
