using System;
using System.Windows.Forms;
using SolroNor.Config;
using SolroNor.Data;
using SolroNor.Source.Utils2.Communicator;

namespace SolroNor
{
    /// <summary>
    /// Справочники: команды, у которых в окне не было обработчика (виды топлива из меню "Справочники" и ленты, лимиты).
    /// </summary>
    public partial class FormMain : Form, IProgress
    {
        //Виды топлива: окно работает на своем подключении, пока открыто
        private void tsmiFuel_Click(object sender, EventArgs e)
        {
            using (FendevikDB DB = new FendevikDB())
            {
                FormFuelTypes form = new FormFuelTypes();
                form._db = DB;
                form.CurrentUserAdmin = (CurrentUser == 2) || (CurrentUser == 3);
                form.ShowDialog(this);
            }
        }

        //Лимиты пользователей - отчет
        private void toolStripButtonUserLimit_Click(object sender, EventArgs e)
        {
            ReportManager.Instance.ShowReportLimitsUsers();
        }

        //Изменить лимит - лимиты меняются в карточке пользователя
        private void toolStripButtonChangeLimit_Click(object sender, EventArgs e)
        {
            ShowUsers();
        }
    }
}
