/*
 * Wrapper rows that expose GSM log entries, organizations and users as flat properties for lists
 * or grids. Each class holds one record object in a field and reads identifying values such as Id
 * and name straight through it, while the other values are kept locally. Setters report changes
 * through a private helper that raises PropertyChanged only when someone is subscribed. In
 * ListOrganizations and ListUsers, an IsNotify flag can suppress those events.
 */
using System;
using System.ComponentModel;
using Timer = System.Threading.Timer;

namespace SolroNor.Data
{
    /// <summary>
    /// Row for a GSM log record. It declares PropertyChanged but does not implement
    /// INotifyPropertyChanged, so binding code that checks for that interface will not see its
    /// events.
    /// </summary>
    internal class ListGsmMessage
    {
        /// <summary>
        /// The wrapped record. It is left unset by the constructor, so MessageId cannot be read
        /// until GsmDbMessage has been assigned.
        /// </summary>
        private FendevikDbGsmLogger _gsm_db_message;
        private string _dateFilling;
        private string _error;
        private string _error_cme;
        private string _error_modem;
        private string _error_state;
        private string _error_count;

        /// <summary>
        /// Every text column starts as an empty string rather than null, so a row with no error
        /// shows blank cells.
        /// </summary>
        public ListGsmMessage()
        {
            _dateFilling = string.Empty;
            _error = string.Empty;
            _error_cme = string.Empty;
            _error_modem = string.Empty;
            _error_state = string.Empty;
            _error_count = string.Empty;
        }

        [DisplayName("ID")]
        public long MessageId
        {
            // Reads straight through the wrapped record with no null check.
            get { return _gsm_db_message.Id; }
        }

        [LocDisplayName("Date")]
        public string DateMessage
        {
            // The date is kept as preformatted text, not as a DateTime.
            get { return _dateFilling; }
            set { _dateFilling = value; }
        }

        [LocDisplayName("Error")]
        public string Error
        {
            // Error, ErrorCme, ErrorModem, ErrorState and ErrorCount are plain text holders whose
            // setters raise no event, so a bound view only shows new values when it reloads the
            // row.
            get { return _error; }
            set { _error = value; }
        }

        [LocDisplayName("ErrorCME")]
        public string ErrorCme
        {
            get { return _error_cme; }
            set { _error_cme = value; }
        }

        [LocDisplayName("ErrorModem")]
        public string ErrorModem
        {
            get { return _error_modem; }
            set { _error_modem = value; }
        }

        [LocDisplayName("State")]
        public string ErrorState
        {
            get { return _error_state; }
            set { _error_state = value; }
        }

        [LocDisplayName("ErrorCount")]
        public string ErrorCount
        {
            get { return _error_count; }
            set { _error_count = value; }
        }

        public FendevikDbGsmLogger GsmDbMessage
        {
            get { return _gsm_db_message; }
            // This is the only setter in the class that raises PropertyChanged.
            set
            {
                _gsm_db_message = value;
                NotifyPropertyChanged("GsmDbMessage");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String name)
        {
            // The handler is checked for null before the call, so raising with no subscribers does
            // nothing.
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// Класс для списка организаций, которые будут печататься
    /// </summary>
    public class ListOrganizations : INotifyPropertyChanged
    {
        private bool _memberController;
        private FendevikDbOrganizations _org;
        /// <summary>
        /// Starts true, so events are raised until a caller turns them off.
        /// </summary>
        private bool _isNotify = true;

        public ListOrganizations()
        {
            // A new row starts as not selected for the commission.
            _memberController = false;
        }

        /// <summary>
        /// Организация
        /// </summary>
        public FendevikDbOrganizations Org
        {
            get { return _org; }
            // Whether an event is raised depends on IsNotify.
            set
            {
                _org = value;
                if (_isNotify) NotifyPropertyChanged("User");
            }
        }

        /// <summary>
        /// Id организации
        /// </summary>
        public long OrgId
        {
            // OrgId and Name read through Org without a null check, so Org must be assigned before
            // either is read or bound.
            get { return _org.Id; }
        }

        /// <summary>
        /// Имя
        /// </summary>
        public string Name
        {
            get { return _org.Name; }
        }

        /// <summary>
        /// Член комиссии
        /// </summary>
        public bool MemberController
        {
            get { return _memberController; }
            set
            {
                _memberController = value;
                // Skipped while IsNotify is false; the change is still stored.
                if (_isNotify) NotifyPropertyChanged("MemberController");
            }
        }

        /// <summary>
        /// Вкл/выкл NotifyPropertyChanged
        /// </summary>
        public bool IsNotify
        {
            // With this set to false, Org and MemberController change silently. Switching it back
            // does not replay the missed events, so a caller that toggles it must refresh the view
            // itself.
            get { return _isNotify; }
            set { _isNotify = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String name)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// Класс для хранения сотрудников, которые у которых есть права доступа к выбранной кассе или выбранному клиенту
    /// </summary>
    public class ListUsers : INotifyPropertyChanged
    {
        private bool _memberController;
        private DbUsers _user;
        /// <summary>
        /// Shared gate for the User and MemberController setters, as in ListOrganizations.
        /// </summary>
        private bool _isNotify = true; // можно нотифаить об изменении

        public ListUsers()
        {
            _memberController = false;
        }

        /// <summary>
        /// Пользователь
        /// </summary>
        public DbUsers User
        {
            get { return _user; }
            set
            {
                _user = value;
                if (_isNotify) NotifyPropertyChanged("User");
            }
        }

        /// <summary>
        /// ФИО пользователя
        /// </summary>
        public string UserName
        {
            // UserName, UserType and UserId all read through _user without a null check, so User
            // must be assigned first.
            get { return _user.FullName; }
        }

        /// <summary>
        /// Код должности пользователя
        /// </summary>
        public string UserType
        {
            get { return _user.UserTypeString; }
        }

        /// <summary>
        /// Id пользователя
        /// </summary>
        public long UserId
        {
            get { return _user.Id; }
        }

        /// <summary>
        /// Член комиссии
        /// </summary>
        public bool MemberController
        {
            get { return _memberController; }
            set
            {
                _memberController = value;
                // Suppressed while IsNotify is false, so a caller can update many rows at once
                // without a flood of events.
                if (_isNotify) NotifyPropertyChanged("MemberController");
            }
        }

        /// <summary>
        /// Вкл/выкл NotifyPropertyChanged
        /// </summary>
        public bool IsNotify
        {
            get { return _isNotify; }
            set { _isNotify = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String name)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// Класс для списка пользователей для учета заправки в спец. команде
    /// </summary>
    public class ListUsers2 : INotifyPropertyChanged
    {
        private DbUsers _user;
        /// <summary>
        /// The month fields are litre counts held as long values.
        /// </summary>
        private long _limitMonth;   // лимит за месяц
        private long _dozeMonth;    // заправлено за март
        private long _limitApril;   // лимит за апрель
        /// <summary>
        /// _limitApril and _litreApril are not set in the constructor and rely on the default of 0
        /// for long.
        /// </summary>
        private long _litreApril;   // сколько уже заправлено в апреле

        public ListUsers2()
        {
            _limitMonth = 0;
            _dozeMonth = 0;
        }

        /// <summary>
        /// ID пользователя
        /// </summary>
        [DisplayName("ID")]
        public long UserId
        {
            get { return _user.Id; }
        }

        /// <summary>
        /// Имя пользователя
        /// </summary>
        [DisplayName("Имя")]
        public string UserName
        {
            get { return _user.FullName; }
        }

        /// <summary>
        /// Лимит литров за месяц
        /// </summary>
        [DisplayName("Лимит (месяц)")]
        public long LimitMonth
        {
            get { return _limitMonth; }
            set
            {
                // Unlike ListUsers, this class has no IsNotify gate, so every setter raises its
                // event.
                _limitMonth = value;
                NotifyPropertyChanged("LimitMonth");
            }
        }

        /// <summary>
        /// Кол-во заправленных литров в марте
        /// </summary>
        [DisplayName("Заправлено (март)")]
        public long DozeMonth
        {
            get { return _dozeMonth; }
            set
            {
                // Only "DozeMonth" is announced here. DeltaMonth depends on this value but gets no
                // event of its own.
                _dozeMonth = value;
                NotifyPropertyChanged("DozeMonth");
            }
        }

        /// <summary>
        /// Разница между лимитом и заправленным
        /// </summary>
        [DisplayName("Разница")]
        public long DeltaMonth
        {
            // Recomputed on every read rather than stored. For example, a limit of 100 with 30
            // filled gives 70, and 120 filled gives -20, so a negative value means the limit has
            // been exceeded.
            get { return _limitMonth - _dozeMonth; }
        }

        /// <summary>
        /// Лимит литров за апрель
        /// </summary>
        [DisplayName("Лимит (апрель)")]
        public long LimitApril
        {
            // The April pair stands apart from DeltaMonth, and no difference is computed for it.
            get { return _limitApril; }
            set
            {
                _limitApril = value;
                NotifyPropertyChanged("LimitApril");
            }
        }

        /// <summary>
        /// Сколько литров уже заправлено в апреле
        /// </summary>
        [DisplayName("Уже заправлено (за апрель)")]
        public long LitreApril
        {
            get { return _litreApril; }
            set
            {
                _litreApril = value;
                NotifyPropertyChanged("LitreApril");
            }
        }

        /// <summary>
        /// Пользователь
        /// </summary>
        public DbUsers User
        {
            get { return _user; }
            set
            {
                _user = value;
                // Every assignment raises an event, even if the same user object is assigned
                // again.
                NotifyPropertyChanged("User");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String name)
        {
            // Each setter in this class calls this after storing its value, so handlers see the
            // new value when they read the property.
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
