using System;
using System.Linq;
using System.Windows.Forms;
using SolroNor.Data;
using NLog;

namespace SolroNor.Source.Config.Tank
{
    /// <summary>
    /// Страница "Остаток топлива": остатки секций резервуара по учёту программы и по контроллеру.
    /// Только просмотр; у нового резервуара (Id 0) секций в базе ещё нет и таблица пуста.
    /// </summary>
    public partial class TankBalancePanel2 : UserControl
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly long _idTank;

        public TankBalancePanel2(long idTank)
        {
            _idTank = idTank;
            InitializeComponent();
        }

        private void TankBalancePanel2_Load(object sender, EventArgs e)
        {
            try
            {
                using (var db = new FendevikDB())
                {
                    foreach (var s in db.TankSections.Where(c => c.IdTank == _idTank && c.IsDeleted != 0).OrderBy(c => c.IndexOfSection))
                    {
                        dataGridViewBalance.Rows.Add(s.Description, s.FuelBalance, s.FuelBalanceController,
                            s.DateReadController == 0 ? "" : new DateTime(s.DateReadController).ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Остатки секций резервуара не прочитаны");
            }
        }
    }
}
