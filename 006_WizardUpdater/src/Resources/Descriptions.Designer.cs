namespace WizardUpdater.Resources {
    /// <summary>
    ///   Класс s, містить, наприклад: зарезервований <see cref="string"/> ресурса...
    /// </summary>
    // Цей клас було автоматично створено інструментарієм StronglyTypedResourceBuilder
    // за допомогою таких інструментів як ResGen або Visual Studio.
    // Щоб внести зміни, змініть файл .ResX, а потім перезапустіть ResGen
    // з параметром /str або перебудуйте проєкт VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Descriptions {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Descriptions() {
        }
        
        /// <summary>
        ///   Повертає зарезервований кешований екземпляр ResourceManager, що використовується цим класом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(
                        "WizardUpdater.Resources.Descriptions", typeof(Descriptions).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перевизначає властивість CurrentUICulture поточного потоку для всіх
        ///   здійснених операцій пошуку ресурсів з використанням цього класу ресурсів із строгою типізацією.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Наявність актуальної версії структури бази даних.&apos;.
        /// </summary>
        public static string AvailableVersionDatabase {
            get {
                return ResourceManager.GetString("AvailableVersionDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Назад&apos;.
        /// </summary>
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Відміна&apos;.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Перевірка версії бази даних {0}.&apos;.
        /// </summary>
        public static string CheckingPostgreSQLDatabaseVersion {
            get {
                return ResourceManager.GetString("CheckingPostgreSQLDatabaseVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Перевірка структури бази даних {0}.&apos;.
        /// </summary>
        public static string CreatingDatabaseStructure {
            get {
                return ResourceManager.GetString("CreatingDatabaseStructure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Структура бази даних {0} відсутня.&apos;.
        /// </summary>
        public static string CurrentDatabaseEmpty {
            get {
                return ResourceManager.GetString("CurrentDatabaseEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Поточна версія бази даних: {0}.&apos;.
        /// </summary>
        public static string CurrentVersionDatabase {
            get {
                return ResourceManager.GetString("CurrentVersionDatabase", resourceCulture);
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;База даних {0} порожня.&apos;.
        /// </summary>
        public static string DatabaseEmpty {
            get {
                return ResourceManager.GetString("DatabaseEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Завершити&apos;.
        /// </summary>
        public static string End {
            get {
                return ResourceManager.GetString("End", resourceCulture);
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Помилка!&apos;.
        /// </summary>
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Помилка підключення до сервера бази даних. Перевірте введені параметри підключення!&apos;.
        /// </summary>
        public static string ErrorConnectionToDatabase {
            get {
                return ResourceManager.GetString("ErrorConnectionToDatabase", resourceCulture);
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Натискання &quot;Оновити&quot; приведе до додавання, зміни та видалення таблиць, функцій, тригерів у базі даних та перезапису файлів.&apos;.
        /// </summary>
        public static string FinishUpdate {
            get {
                return ResourceManager.GetString("FinishUpdate", resourceCulture);
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Для продовження роботи введіть обліковий запис. Без введення облікового запису робота не буде можлива.&apos;.
        /// </summary>
        public static string InputUserName {
            get {
                return ResourceManager.GetString("InputUserName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Найвища доступна версія для оновлення: {0}.&apos;.
        /// </summary>
        public static string LastAvailableUpgradeVersion {
            get {
                return ResourceManager.GetString("LastAvailableUpgradeVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Перевірте правильність введення параметрів підключення!&apos;.
        /// </summary>
        public static string LoginOrPasswordIncorrect {
            get {
                return ResourceManager.GetString("LoginOrPasswordIncorrect", resourceCulture);
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Вперед&apos;.
        /// </summary>
        public static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Вибраний користувач {0} не є адміністратором.&apos;.
        /// </summary>
        public static string NoAdmin {
            get {
                return ResourceManager.GetString("NoAdmin", resourceCulture);
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Параметри адміністратора&apos;.
        /// </summary>
        public static string PageAdminPanelCaption {
            get {
                return ResourceManager.GetString("PageAdminPanelCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Введіть обліковий запис користувача Postgres з правами &quot;SUPERUSER CREATEDB CREATEROLE&quot;.&apos;.
        /// </summary>
        public static string PageAdminPanelDescription {
            get {
                return ResourceManager.GetString("PageAdminPanelDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Закінчення оновлення.&apos;.
        /// </summary>
        public static string PageFinishCaption {
            get {
                return ResourceManager.GetString("PageFinishCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Для виходу натисніть &quot;Завершити&quot;&apos;.
        /// </summary>
        public static string PageFinishDescription {
            get {
                return ResourceManager.GetString("PageFinishDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Інформація про оновлення&apos;.
        /// </summary>
        public static string PageInfoCaption {
            get {
                return ResourceManager.GetString("PageInfoCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Оновлення полягає у додаванні, зміні і видалені таблиць, функцій, тригерів у базу даних. &apos; +
        ///&apos;Оновлення може зайняти тривалий час.&apos;.
        /// </summary>
        public static string PageInfoDescription {
            get {
                return ResourceManager.GetString("PageInfoDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Оновлення&apos;.
        /// </summary>
        public static string PageInstallCaption {
            get {
                return ResourceManager.GetString("PageInstallCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Зачекайте поки встановлюються оновлення.&apos;.
        /// </summary>
        public static string PageInstallDescription {
            get {
                return ResourceManager.GetString("PageInstallDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Параметри PostgreSQL&apos;.
        /// </summary>
        public static string PageSettingsCaption {
            get {
                return ResourceManager.GetString("PageSettingsCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Вкажіть параметри підключення до PostgreSQL&apos;.
        /// </summary>
        public static string PageSettingsDescription {
            get {
                return ResourceManager.GetString("PageSettingsDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Ласкаво просимо&apos;.
        /// </summary>
        public static string PageWelcomeCaption {
            get {
                return ResourceManager.GetString("PageWelcomeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Зачекайте поки програма перевірить наявність оновлень. Для переходу до наступного кроку натисніть &quot;Вперед&quot;.&apos;.
        /// </summary>
        public static string PageWelcomeDescription {
            get {
                return ResourceManager.GetString("PageWelcomeDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Вкажіть налаштування підключення до сервера PostgreSQL!&apos;.
        /// </summary>
        public static string PleaseSettingsMainProgram {
            get {
                return ResourceManager.GetString("PleaseSettingsMainProgram", resourceCulture);
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Оновити до версії: {0}.&apos;.
        /// </summary>
        public static string UpdateToTheVersion {
            get {
                return ResourceManager.GetString("UpdateToTheVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Оновлення структури бази даних не потребується.&apos;.
        /// </summary>
        public static string UpdatingNotRequired {
            get {
                return ResourceManager.GetString("UpdatingNotRequired", resourceCulture);
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Для продовження роботи задайте обліковий запис користувача в налаштуваннях клієнта та спробуйте ще раз.&apos;.
        /// </summary>
        public static string UsernameEmpty {
            get {
                return ResourceManager.GetString("UsernameEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Версія структури бази даних: {0}.&apos;.
        /// </summary>
        public static string VersionDatabase {
            get {
                return ResourceManager.GetString("VersionDatabase", resourceCulture);
            }
        }

        /// <summary>
        ///   Пошук локалізованого рядка, подібного до &apos;Версія базы даних {0} не актуальна.&apos;.
        /// </summary>
        public static string VersionDatabaseNotUpdate {
            get {
                return ResourceManager.GetString("VersionDatabaseNotUpdate", resourceCulture);
            }
        }

        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
    }
}
