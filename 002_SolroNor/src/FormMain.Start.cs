using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
using SolroNor.AutoReports;
using SolroNor.Controls.ListBox;
using SolroNor.Config;
using SolroNor.Source;
using SolroNor.Source.Config.MessageInfo;
using SolroNor.Source.Config.Password;
using SolroNor.Source.Data;
using SolroNor.Source.Tasks;
using SolroNor.Source.Utils;
using SolroNor.Source.Utils2.Communicator;
using FormUpdater = SolroNor.Source.Utils2.Forms.FormUpdater;

namespace SolroNor
{
    /// <summary>
    /// Главное окно: создание, загрузка, закрытие и собственные команды окна.
    /// </summary>
    public partial class FormMain : Form, IProgress
    {
        #region Переменные
        /// <summary>
        /// Выбранный в списке контроллер (или резервуар) и его индекс; ставит SelectListBox.
        /// </summary>
        private exListBoxItem selectFormListBox;
        private int selectFormListBoxIndex = -1;

        /// <summary>
        /// Открытые окна заправки с ПК; пока список не пуст, автоопрос и запись не запускаются.
        /// </summary>
        private List<FormFill> _formFillControllers = new List<FormFill>();

        /// <summary>
        /// Открытые окна обновления прошивки.
        /// </summary>
        private List<FormUpdater> _listFormUpdater = new List<FormUpdater>();

        /// <summary>
        /// Очередь записи конфигурации в контроллеры для потока автоопроса.
        /// </summary>
        private List<WriteConfigOfController> _listConfig_Controllers = new List<WriteConfigOfController>();

        /// <summary>
        /// Включён ли автоопрос (кнопка "Автоопрос").
        /// </summary>
        private bool _isAuto;

        /// <summary>
        /// Версии ПО и оборудования с сайта (CheckVersionFendevik).
        /// </summary>
        private FendevikSite _site;

        /// <summary>
        /// Порядок сортировки таблицы контроллеров по Id.
        /// </summary>
        private bool _DataGridSortOrderId;

        /// <summary>
        /// Конец последнего цикла автоопроса (OnThreadAutoStart); следующий - через PeriodAutoRunCaller.
        /// До первого цикла - давно, так что первый опрос идёт сразу после включения автоопроса.
        /// </summary>
        private DateTime tStart = DateTime.MinValue;

        /// <summary>
        /// Токен остановки автоопроса; создаёт OnThreadAutoStart.
        /// </summary>
        private StructRead structRead;

        /// <summary>
        /// Id вошедшего пользователя (для смены своего пароля).
        /// </summary>
        public static long CurrentUserId
        {
            get { return _currentUserId; }
        }
        #endregion

        public FormMain()
        {
            InitializeComponent();

            // Дробные числа читаются с точкой: вызывающие заменяют запятую на точку перед разбором с formatInfo.
            formatInfo.NumberDecimalSeparator = ".";
            stop = new Stopwatch();
            _passwords = new Passwords();
            _infoMessageThread = new MessageInfoFendevikShow();
            ChangeButtonAutoReport = new ChangeButtonImageAutoReport();
            AutoReports.ValueForThreadAutoReport.ButtonAutoReport = ribbonButton64;
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            _logger.Info("Запуск программы. Версия {0}", Application.ProductVersion);
            UpdateIcons();
        }

        /// <summary>
        /// Все рабочие потоки (автоопрос, автоотчёты, статус связи, сообщения, автообновление)
        /// проверяют _isExit и завершаются.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            _isExit = true;
            _isAuto = false;
            try
            {
                structRead?.token?.Cancel();
            }
            catch (Exception)
            {
            }
            FendevikDBConnection.Close();
            _logger.Info("Завершение программы");
        }

        #region Команды главного окна
        private void ExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void AboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox form = new AboutBox();
            form.SiteFendevik = _site;
            form.ShowDialog(this);
        }

        private void updateControllerList_Click(object sender, EventArgs e)
        {
            UpdateListBox();
        }

        /// <summary>
        /// Кнопка "Организации" на панели (картинка Organizations_24x24 в UpdateIcons).
        /// </summary>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            orgsToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Кнопка рядом с "Автоотчётом": настройка автоматического отчёта.
        /// </summary>
        private void toolStripButton2_Click_1(object sender, EventArgs e)
        {
            настройкаАвтоматическогоОтчетаXMLToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Кнопка рядом с проверкой БД: тест выбранного контроллера.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            testToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Пункт меню "Файл" после чтения данных: включение/выключение автоопроса.
        /// </summary>
        private void toolStripMenuItem3_Click(object sender, EventArgs e)
        {
            tsddbReadAuto_Click(sender, e);
        }

        /// <summary>
        /// Проверка чтения списка контроллеров из БД (CheckDataBase), в фоне.
        /// </summary>
        private void toolStripButtonCheckDb_Click(object sender, EventArgs e)
        {
            Task.Run(() => new CheckDataBase().CheckGetListController());
        }

        /// <summary>
        /// "Настройки" в меню "Конфигурация": параметры выбранного контроллера.
        /// </summary>
        private void tsmConfig_Click(object sender, EventArgs e)
        {
            ConfigController();
        }

        /// <summary>
        /// Текст пункта автоопроса по его состоянию.
        /// </summary>
        private void UpdateToolStripMenuItemOnText()
        {
            toolStripMenuItem3.Text = _isAuto ? _loc.GetString("AutoReadStop") : _loc.GetString("AutoReadStart");
            toolStripMenuItem3.Checked = _isAuto;
            tsddbReadAuto.Checked = _isAuto;
        }
        #endregion
    }
}
