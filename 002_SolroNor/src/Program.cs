using System;
using System.Threading;
using System.Windows.Forms;
using NLog;
using SolroNor.Source.Config;

namespace SolroNor
{
    static class Program
    {
        public static Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Параметры запуска из program_config.xml (автовход, автоопрос, язык, несколько копий).
        /// </summary>
        public static ProgramRunConfigXml ProgramRunСonfig = new ProgramRunConfigXml();

        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                ProgramRunСonfig.ReadConfig();
            }
            catch (Exception ex)
            {
                // Нет файла или он неверный: Valid остаётся false, язык по умолчанию.
                _logger.Error(ex, "Не прочитан {0}", ProgramRunConfigXml.XmlConfigName);
            }

            // Одна копия программы, если run_many не разрешает несколько.
            using (Mutex mutex = new Mutex(true, "SolroNor.Program", out bool createdNew))
            {
                if (!createdNew && !ProgramRunСonfig.RunMany)
                {
                    _logger.Info("Программа уже запущена");
                    return;
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FormMain());
            }
        }
    }
}
