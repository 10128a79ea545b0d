/*
 * Row models for a controller table: each property holds a display value labelled by a resource
 * key, and AutoUpdaterGenericText turns two status structs into one status line. A call stores
 * both structs behind read-only properties and rebuilds TextAutoUpdater from scratch: first an
 * updater phrase chosen by StatusMotherboard, then a tab, then a filling phrase chosen by
 * StatusFilling. ControllersView2 is a narrower row with only id, description and firmware
 * version.
 */
using SolroNor.Data;
using System;
using System.ComponentModel;
using System.Drawing;

namespace SolroNor.Source.Data {
    public class ControllersView {
        [DisplayName("ID")]
        public long Id { get; set; }
        /// <summary>
        /// The keys passed to LocDisplayName here (Address, ConfigChange, LastSurvey and the rest)
        /// match resource names in DataHeaders, while Id uses a plain DisplayName with a fixed
        /// text.
        /// </summary>
        [LocDisplayName("Address")]
        public long Address { get; set; }
        [LocDisplayName("ConfigChange")]
        public string DateChangeConfigString { get; set; }
        [LocDisplayName("LastSurvey")]
        public string DateExchangeConfigString { get; set; }
        [LocDisplayName("LastSurveySuccess")]
        public string DateExchangeOKConfigString { get; set; }
        [LocDisplayName("Description")]
        public string Description { get; set; }
        [LocDisplayName("FirmwareVersion")]
        public string FirmwareVersionString { get; set; }
        [LocDisplayName("Working")]
        public string InStopModeString { get; set; }
        [LocDisplayName("ModeIntake")]
        public string ModeIntake { get; set; }
        [LocDisplayName("StatusConnect")]
        public Bitmap StatusConnect { get; set; }
        [LocDisplayName("DateEndLicense")]
        public string DateEndLicense { get; set; }
        /// <summary>
        /// Unlike its neighbours, StatusLic carries no display-name attribute.
        /// </summary>
        public Source.Config.StatusConnect.StatusConnectList StatusLic { get; set; }
        [LocDisplayName("ProcessUpdater")]
        public string Progress { get; set; }

        /// <summary>
        /// Assigned only in AutoUpdaterGenericText, so StatusAutoUpdater and StatusController
        /// expose whatever the last call passed in.
        /// </summary>
        private Utils2.Structs.StatusAutoUpdating _status;
        public Utils2.Structs.StatusAutoUpdating StatusAutoUpdater { get => _status; }
        private Utils2.Structs.StatusController _status2;
        public Utils2.Structs.StatusController StatusController { get => _status2; }
        /// <summary>
        /// The updater region assigns TextAutoUpdater with = rather than +=, so each call discards
        /// the previous text. Example: StatusMotherboard 5, StatusProgress 40 and StatusFilling 6
        /// give "Обновление: 40%", a tab, then "Статус заправки: Отпуск топлива".
        /// </summary>
        public void AutoUpdaterGenericText(Utils2.Structs.StatusAutoUpdating status, Utils2.Structs.StatusController status2) {
            _status = status;
            _status2 = status2;
            #region Autoupdater

            // When IsNull() reports true, the updater part is empty and the result starts with the
            // tab.
            if (!status.IsNull()) {
                switch (status.StatusMotherboard) {
                    case 0://Без изменений
                        TextAutoUpdater = "Обновлений нет";
                        break;
                    case 1://Новое обновление. Ожидет загрузки обновленного файла
                        TextAutoUpdater = "Доступно новое обновление";
                        break;
                    case 2://Ожидет проверки файла на портале
                        TextAutoUpdater = "Проверка данных обновления";
                        break;
                    case 3://Обновление загружается
                        TextAutoUpdater = "Загрузка обновления";
                        break;
                    case 4://Обменник мамки завершил успешную загрузку всех файлов
                        TextAutoUpdater = "Новое обновление загружено и готово к применению";
                        break;
                    case 5://Обновляется
                        // The progress value is joined to the text as it stands, so 40 gives
                        // "Обновление: 40%".
                        TextAutoUpdater = "Обновление: "+status.StatusProgress+"%";
                        break;
                    case 6://Ошибка доступа к порталу 1
                        TextAutoUpdater = "Сервер обновлений не доступен";
                        break;
                    case 7://Ошибка отсутствует конфигурационый файл
                        TextAutoUpdater = "Отсутствует конфигурационый файл";
                        break;
                    case 8://Ошибка структуры конфигурационного файла
                        TextAutoUpdater = "Ошибка структуры конфигурационного файл";
                        break;
                    case 9://Отсутствует файл прошивки
                        TextAutoUpdater = "Отсутствует файл прошивки";
                        break;
                    // Codes outside 0 to 9 leave the updater part empty, but the filling part is
                    // still appended.
                    default:
                        TextAutoUpdater = "";
                        break;
                }
            } else
                TextAutoUpdater = "";
            #endregion
            // The tab is always appended, even after an empty updater part, and it separates the
            // two halves.
            TextAutoUpdater += "\t";
            // Only codes 1 to 8 and 255 add a phrase here, each prefixed with "Статус заправки: ".
            switch (status2.StatusFilling) {
                #region Автомат заправки
                case 1://В режиме ожидания
                    TextAutoUpdater += "Статус заправки: Ожидание карты";
                    break;
                case 2://Ожидание Истема Лимиты
                    TextAutoUpdater += "Статус заправки: Пользователь (Лимиты)";
                    break;
                case 3:
                    TextAutoUpdater += "Статус заправки: Администратор (Меню)";
                    break;
                case 4://Снят кран, режим ожидания ввода дозы
                    TextAutoUpdater += "Статус заправки: Ожидание/ввод дозы";
                    break;
                case 5:
                    TextAutoUpdater += "Статус заправки: Ожидание снятия крана";
                    break;
                case 6://Идет заправка
                    TextAutoUpdater += "Статус заправки: Отпуск топлива";
                    break;
                case 7:
                    TextAutoUpdater += "Статус заправки: Завершение отпуска топлива";
                    break;
                case 8:
                    TextAutoUpdater += "Статус заправки: Ошибка";
                    break;
                case 255:
                    TextAutoUpdater += "Статус заправки: Контроллер занят";
                    break;
                // Any other code, 0 included, adds nothing, so the text then ends with the tab.
                default:
                    break;
                #endregion
            }
        }
        /// <summary>
        /// Publicly settable, but AutoUpdaterGenericText overwrites it on every call.
        /// </summary>
        public string TextAutoUpdater { get; set; }
        public DbController ControllerDb { get; set; }
    }

    public class ControllersView2 {
        [DisplayName("ID")]
        public long Id { get; set; }
        [LocDisplayName("Description")]
        public string Description { get; set; }
        [LocDisplayName("FirmwareVersion")]
        public string FirmwareVersionString { get; set; }
    }
}
