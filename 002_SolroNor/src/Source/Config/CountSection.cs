using System;
using System.Windows.Forms;

namespace SolroNor.Source.Config
{
    /// <summary>
    /// Выбор типа нового резервуара: число секций от 1 до 4 (FormMain.AddTankEventClick).
    /// </summary>
    public partial class CountSection : Form
    {
        public int CountSections
        {
            get { return (int)numericUpDownCount.Value; }
        }

        public CountSection()
        {
            InitializeComponent();
        }
    }
}
