using System.Windows.Forms;
using SolroNor.Data;

namespace SolroNor.Source.Config.Tank
{
    /// <summary>
    /// Страница секции резервуара: размеры, уровни, объёмы, вид топлива и уровнемер.
    /// Пороги аварийных уровней секции (SectionCrit) переносятся через окно без изменений.
    /// </summary>
    public partial class TankSectionPanel : UserControl
    {
        public FormTankConfig Owner;
        public SectionCriticalLevel SectionCrit = new SectionCriticalLevel();
        /// <summary>
        /// true, пока FormTankConfig не заполнил страницу данными секции.
        /// </summary>
        public bool FirstShow = true;

        public TankSectionPanel()
        {
            InitializeComponent();
        }
    }
}
