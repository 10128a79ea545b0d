using System.Reflection;
using System.Windows.Forms;

namespace SolroNor.Source.Config
{
    /// <summary>
    /// Включает двойную буферизацию у элемента (свойство DoubleBuffered защищенное): большие таблицы не мерцают при прокрутке.
    /// </summary>
    public static class DoubleBuffer
    {
        public static void DoubleBuffered(Control control, bool setting)
        {
            typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, setting, null);
        }
    }
}
