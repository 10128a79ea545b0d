using System.ComponentModel;

namespace SolroNor.Source.Config
{
    /// <summary>
    /// Текст фильтра списка (номер авто или имя пользователя), привязанный к полю ввода; изменение сообщает PropertyChanged.
    /// </summary>
    public class Filter : INotifyPropertyChanged
    {
        private string _number;
        private string _name;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Number
        {
            get { return _number; }
            set { _number = value; OnPropertyChanged("Number"); }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
