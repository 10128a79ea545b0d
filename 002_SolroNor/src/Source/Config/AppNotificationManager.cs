/*
 * Shows a modal message box to the user after logging the message with NLog. Callers go through
 * the lazily created Instance: ShowError logs at Error level with the exception, ShowInfo at Info
 * level. Both take their caption from the SolroNor.Dialogs resources and pass it to Show.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using NLog;
using SolroNor.Utils;

namespace SolroNor.Source.Config
{
    /// <summary>
    /// Сообщения пользователю: ошибка (с записью в журнал) и информация, окно по центру владельца.
    /// </summary>
    public class AppNotificationManager
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(AppNotificationManager).Assembly);
        private static AppNotificationManager _instance;

        public static AppNotificationManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AppNotificationManager();
                }
                return _instance;
            }
        }

        public void ShowError(string message, Exception ex, Form owner)
        {
            _logger.Error(ex, message);
            Show(message, _loc.GetString("CAPTION_Error"), MessageBoxIcon.Error, owner);
        }

        public void ShowInfo(string message, Form owner)
        {
            _logger.Info(message);
            Show(message, _loc.GetString("CAPTION_Info"), MessageBoxIcon.Information, owner);
        }

        private static void Show(string message, string caption, MessageBoxIcon icon, Form owner)
        {
            // Without an owner form, the box is shown unowned and no centring object is created.
            if (owner == null)
            {
                MessageBox.Show(message, caption, MessageBoxButtons.OK, icon);
                return;
            }
            // The CenterWinDialog object is disposed as soon as the box closes, so it exists only
            // while this dialog is open.
            using (new CenterWinDialog(owner))
            {
                MessageBox.Show(owner, message, caption, MessageBoxButtons.OK, icon);
            }
        }
    }
}
