using System.Windows.Forms;

namespace SolroNor.Source.Config.Tank
{
    /// <summary>
    /// Страница "Общие" окна резервуара: имя, примечание, координаты, организация, парк и внешний код.
    /// Заполняет и читает её FormTankConfig.
    /// </summary>
    public partial class TankCommonPanel : UserControl
    {
        public TankCommonPanel()
        {
            InitializeComponent();
        }
    }
}
