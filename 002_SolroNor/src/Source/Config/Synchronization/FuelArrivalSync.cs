/*
 * Turns controller journal messages into tank arrival rows in Pourings2 and shows progress in a
 * modal sync dialog. SyncArrival goes through every controller that has tanks. For each message,
 * SaveMessageFillTankLog maps it to a tank section through its level meter, then either starts a
 * new arrival or completes a cached one, and SetArrivalDB writes the result. _listMessageFillTank
 * links a start message to its later end message, so it is the state shared across those calls.
 * Afterwards, arrivals that duplicate an operation time, or match an existing pouring, are
 * deleted.
 */
using SolroNor.Source.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using SolroNor;
using SolroNor.Data;
using SolroNor.Utils;
using BLToolkit.Data;
using BLToolkit.Data.Linq;
namespace SolroNor.Source.Config.Synchronization {
    /// <summary>
    /// Sends notifications to a FormSampleSync built around the caller's cancellation source. The
    /// same dialog shows the text and progress and holds the token that SyncArrival polls.
    /// </summary>
    public class LoadingNotifier : SolroNor.Source.Notification.INotifier
    {
        private FormSampleSync _loading;
        public FormSampleSync loading
        {
            get { return _loading; }
            set { _loading = value; }
        }

        public LoadingNotifier(System.Threading.CancellationTokenSource token)
        {
            _loading = new FormSampleSync(token);

        }

        public void Notify(string message)
        {
            _loading.SetTextLabelInfo(message);
        }

        public void ReportProgress(int percentProgress)
        {
            _loading.SetProgressBarValue(percentProgress);

        }
        /// <summary>
        /// userState is cast directly to string, so any other type throws here.
        /// </summary>
        public void ReportProgress(int percentProgress, object userState)
        {
            _loading.SetProgressBarValue(percentProgress);
            _loading.SetTextLabelInfo(((string)userState));
        }
    }
    internal partial class FuelArrivalSync
    {
        /// <summary>
        /// SyncArrival shows this dialog, polls it for cancellation and closes it when done.
        /// </summary>
        private LoadingNotifier _loadingNotifier;

        /// <summary>
        /// Holds the arrivals built or loaded so far, matched by DateFirst and IdSection. It is
        /// kept across calls so an end message can find the arrival its start message created.
        /// </summary>
        List<DbPourings2> _listMessageFillTank = new List<DbPourings2>();

        public FuelArrivalSync(LoadingNotifier loadingNotifier)
        {
            _loadingNotifier = loadingNotifier;
        }

        /// <summary>
        /// Opens its own connection and returns every journal message with major type 4 and minor
        /// type 103 for this controller. No ordering is applied.
        /// </summary>
        public List<FendevikDbJournalMessage> GetMessagesArrivalController(long idcontroller)
        {
            using (FendevikDB db = new FendevikDB())
            {
                return (from p in db.JournalMessages
                        where p.TypeMajor == 4 && p.TypeMinor == 103 && p.IdController == idcontroller
                        select p).ToList();
            }
        }

        /// <summary>
        /// Counts the same message type across all controllers whose IsDeleted is nonzero.
        /// SyncArrival uses this count only as the progress denominator.
        /// </summary>
        public int CountMessageArrivals()
        {
            using (FendevikDB db = new FendevikDB())
            {
                return (from p in db.JournalMessages
                        join c in db.Controllers on p.IdController equals c.Id
                        where p.TypeMajor == 4 && p.TypeMinor == 103 && c.IsDeleted != 0
                        select p).Count();
            }
        }
        /// <summary>
        /// Shows the dialog through ShowDialog on a background task, so this loop keeps running.
        /// Controllers are then handled one at a time. Any exception is logged and the token is
        /// cancelled instead of rethrowing.
        /// </summary>
        public void SyncArrival() {
            try
            {
                var _controllers = new ControllerDAManager();
                var list_IdController = _controllers.GetAllIDControllersWithTanks();
                var countTotalMess = CountMessageArrivals();

                var task = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    _loadingNotifier.loading.ShowDialog();
                });
                 
                for (int i = 0; i < list_IdController.Length; i++) {
                    var pourings = GetPourings(list_IdController[i]);
                    var messages = GetMessagesArrivalController(list_IdController[i]);

                    if (_loadingNotifier != null)
                    {
                        if (_loadingNotifier.loading.Token.IsCancellationRequested)
                        {
                            return;
                        }
                        // Progress is the controller index divided by the total message count: i =
                        // 2 with 50 messages gives 4, and with no messages it stays 0.
                        // Cancellation is checked before each controller's messages, and a cancel
                        // returns without closing the dialog.
                        _loadingNotifier.ReportProgress(countTotalMess > 0 ? i * 100 / countTotalMess : 0);
                    }

                    foreach (var message in messages) {
                        SolroNor.Data.DbPourings2 messageFillTank;
                        // Because of short-circuiting, SetArrivalDB runs only after the message
                        // was mapped. The first failure stops the remaining messages of this
                        // controller, but the loop moves on to the next controller.
                        if (!SaveMessageFillTankLog(message, out messageFillTank, list_IdController[i]) || !SetArrivalDB(messageFillTank))
                        {
                            break;
                        }
                    }
                    // Re-reads the stored arrivals after writing. When two share a
                    // DateTimeOperation, the current one is deleted and the list is reloaded,
                    // while the foreach keeps walking the list it started with.
                    var arrivalsPourings = GetPourings2(list_IdController[i]);
                    foreach (var pour2 in arrivalsPourings)
                    {
                        if (arrivalsPourings.Where(p => p.DateTimeOperation == pour2.DateTimeOperation).ToList().Count > 1)
                        {
                            using (FendevikDB db = new FendevikDB())
                            {
                                db.Delete(pour2);
                                arrivalsPourings = GetPourings2(list_IdController[i]);
                            }

                        }
                    }
                        
                    // Compares every pair and deletes each stored arrival whose operation time
                    // equals that of an entry in pourings.
                    foreach (var p in pourings) {
                        foreach (var a in arrivalsPourings)
                        {
                            if (p.DateTimeOperation == a.DateTimeOperation)
                            {
                                using (FendevikDB db = new FendevikDB())
                                {
                                    db.Delete(a);
                                } 
                            }
                        }
                    }
                }
                // Reached only after all controllers finish. The token is cancelled before the
                // dialog is closed.
                _loadingNotifier.ReportProgress(100);
                _loadingNotifier.loading.Token.Cancel();
                _loadingNotifier.loading.Close();
                
            }
            catch (Exception ex)
            {
                FormMain._logger.Error("Ошибка при синхронизации поступления топлива. " + ex.Message);
                _loadingNotifier.loading.Token.Cancel();
            }
        }
        /// <summary>
        /// Removes any row with the same section and operation time, inserts the new one, then
        /// reads it back by those keys to get its generated Id. That Id is stored as the invoice
        /// number through an update. On any exception it shows an error box, logs the error and
        /// returns false.
        /// </summary>
        private bool SetArrivalDB(SolroNor.Data.DbPourings2 messageFillTank)
        {
            try
            {
                using (FendevikDB db = new FendevikDB())
                {
                    db.Pourings2.Where(message => messageFillTank.IdSection == message.IdSection && messageFillTank.DateTimeOperation == message.DateTimeOperation).Delete();
                    db.Insert(messageFillTank);
                    var id = db.Pourings2.Where(c => messageFillTank.IdSection == c.IdSection && messageFillTank.DateTimeOperation == c.DateTimeOperation).First();
                    messageFillTank.Id = id.Id;
                    messageFillTank.InvoiceNumber = (messageFillTank.Id).ToString();
                    db.Update(messageFillTank);
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при синхронизации поступления топлива. Запись в БД",
                    LocStrings.Get("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                FormMain._logger.Error("Ошибка при синхронизации поступления топлива. " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Returns false when the user is missing, when no level meter matches the controller with
        /// params_16_1 as its index, or when that meter has no tank section. In those cases
        /// messageFill stays a fresh empty row. Otherwise it fills messageFill and returns true.
        /// </summary>
        private bool SaveMessageFillTankLog(FendevikDbJournalMessage message, out DbPourings2 messageFill, long idController)
        {
            messageFill = new DbPourings2();
            using (FendevikDB db = new FendevikDB())
            {
                if (db.Users.Where(user => user.Id == message.idUser).Count() == 0)
                {
                    string logUserError = string.Format("Прием топлива. Пользователь с ID[{0}] не найден.", message.idUser);
                    FormMain._logger.Error(logUserError);
                    return false;
                }
                var queryLm = db.LevelMeters.Where(lm => (idController == lm.IdController) && (message.params_16_1 == lm.IndexOnController));
                if (queryLm.Count() == 0)
                {
                    string logLmError = string.Format("Прием топлива. Уровнемер с номером[{0}] не найден на контроллере с ID[{1}].",
                            message.params_16_4, idController);
                    FormMain._logger.Error(logLmError);
                    return false;
                }

                var querySection = db.TankSections.Where(section => section.IdLevelMeter == queryLm.First().Id);
                if (querySection.Count() == 0)
                {
                    string logSectionError = string.Format("Прием топлива. Для секции не найден уровнемер с ID[{0}]", queryLm.First().Id);
                    FormMain._logger.Error(logSectionError);
                    return false;
                }

                // Joins two 16-bit fields into one 32-bit value, with params_16_0 low and
                // params_16_4 high. For example, 0x0010 and 0x0001 give 0x10010, which is 65552. A
                // new arrival stores this value as DateFirst.
                ulong funame = (uint)(message.params_16_0 | (message.params_16_4 << 16));

                ulong time_first = (ulong)message.params_32_0;
                var idSection = querySection.First().Id;
                // Decides whether this is a start or an end message. No match in the list and none
                // in the database means a new arrival. A database match is cached and completed by
                // this message, and a list match is also completed, since new_insert stays false.
                var pourings_list = _listMessageFillTank.Where(pourings => pourings.DateFirst == (long)time_first && pourings.IdSection == idSection);
                var new_insert = false;
                if (pourings_list.Count() == 0)
                {
                    var query = db.Pourings2.Where(pourings_list => pourings_list.DateFirst == (long)time_first && pourings_list.IdSection == (long)querySection.First().Id);
                    if (query.Count() == 0)
                    {
                        new_insert = true;
                    }
                    else {
                        _listMessageFillTank.Add(query.First());
                        new_insert = false;
                    }
                    
                }

                if (new_insert)
                {
                    messageFill.IdSection = querySection.First().Id;
                    messageFill.OperationType = 0;

                    // params_32_0 is taken as seconds after the epoch and stored as ticks with no
                    // time zone kind. For example, 86400 adds exactly one day.
                    DateTime dateTimeOperation = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds(message.params_32_0);
                    messageFill.DateTimeOperation = dateTimeOperation.Ticks;
                    messageFill.IdUser = message.idUser;
                    messageFill.OperationSource = 0;
                    messageFill.OperationLocation = 1;
                    messageFill.InvoiceNumber = string.Empty;
                    

                    messageFill.InvoiceDateTime = 0;
                    messageFill.InvoiceDensity = 0.0;
                    messageFill.InvoiceTemperature = 0.0;
                    messageFill.InvoiceMass = 0.0;

                    // Начало приема топлива
                    messageFill.StartDateTime = dateTimeOperation.Ticks;
                    // Level and temperature arrive in tenths, so 1234 becomes 123.4.
                    messageFill.StartLevel = Convert.ToDouble(message.params_16_2 / 10.0);
                    messageFill.StartVolume = message.params_32_2;
                    messageFill.StartDensity = message.params_32_1;
                    messageFill.StartTemperature = Convert.ToDouble(message.params_16_3 / 10.0);

                    // Информация об автоцистерне
                    messageFill.TankTruckInfo = string.Empty;
                    messageFill.TankTruckDriver = string.Empty;
                    messageFill.TankTruckFullVolume = 0.0;
                    messageFill.TankTruckVolume = 0.0;
                    messageFill.TankTruckDensity = 0.0;

                    // Фактические показатели
                    messageFill.FactLitre = 0.0;
                    messageFill.FactKg = 0.0;
                    messageFill.FactDensity = 0.0;

                    messageFill.DateTimeCorrection = ConvertUtils.GetDateTimeUnspecified(DateTime.Now);
                    // Стоимость товара, не используется тут
                    messageFill.Price = 0.0;

                    // Флаг гоаторности операции
                    messageFill.ArrivalReady = 1;
                    messageFill.DateFirst = (long)funame; 
                    _listMessageFillTank.Add(messageFill);

                } else
                {
                    // The end message completes the latest arrival in the list with the same
                    // start time and section.
                    int indexFill = _listMessageFillTank.FindLastIndex(pourings => pourings.DateFirst == (long)time_first && pourings.IdSection == idSection);
                    // The index is always found here, because this branch runs only after a row
                    // with this DateFirst and section was found in the list or just added from the
                    // database.
                    messageFill = _listMessageFillTank[indexFill];

                    // Uses the same 16-bit join as funame: a low part of 100 and a high part of 0
                    // give 100. The real volume starts equal to it.
                    messageFill.InvoiceVolume = message.params_16_0 | (message.params_16_4 << 16);
                    messageFill.InvoiceVolumeReal = messageFill.InvoiceVolume;
                    messageFill.InvoiceVolumeDelta = 0;

                    messageFill.FirstEdit = false;
                    {
                        DateTime dateTimeOperation = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).AddSeconds(message.params_32_0);
                        messageFill.EndDateTime = dateTimeOperation.Ticks;
                        messageFill.EndLevel = Convert.ToDouble(message.params_16_2 / 10.0);
                        messageFill.EndVolume = message.params_32_2;
                        messageFill.EndDensity = message.params_32_1;
                        messageFill.EndTemperature = Convert.ToDouble(message.params_16_3 / 10.0);

                        // Actual litres are end volume minus start volume, for example 5200 - 1200
                        // = 4000.
                        messageFill.FactLitre = messageFill.EndVolume - messageFill.StartVolume;

                        messageFill.DateTimeCorrection = ConvertUtils.GetDateTimeUnspecified(DateTime.Now);
                        messageFill.ArrivalReady = 0;
                        messageFill.InvoiceNumber = "Fendevik BS-02";
                        // Writing the row back to the list lets a later message with the same
                        // start time see the completed values.
                        _listMessageFillTank[indexFill] = messageFill;
                    }
                }

            }
            return true;
        }
        /// <summary>
        /// Returns a two-item setup checklist; the English and Lithuanian methods below give the
        /// same list.
        /// </summary>
        public static string InfoSyncArrivalRus()
        {
            return "Для успешной синхронизации необходимо проверить следующие настройки:\n" +
                    "1.Должен быть настроен резервуар, с уровнемером;\n" +
                    "2.В настройках контроллера должен быть настроен уровнемер;\n";

        }

        public static string InfoSyncArrivalEn()
        {
            return "For successful synchronization, you need to check the following settings:\n" +
                   "1.The tank must be configured, with a level gauge;\n" +
                   "2.The level gauge must be configured in the controller settings;\n";

        }

        public static string InfoSyncArrivalLt()
        {
            return "Kad sinchronizavimas būtų sėkmingas, turite patikrinti šiuos nustatymus:\n" +
                    "1.Bakas turi būti sukonfigūruotas, su lygio matuokliu;\n" +
                    "2.Lygio matuoklis turi būti sukonfigūruotas valdiklio nustatymuose;";
        }
    }
}
