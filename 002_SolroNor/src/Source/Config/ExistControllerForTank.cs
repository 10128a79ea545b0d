using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Resources;
using SolroNor.Data;
using SolroNor.Utils;
using NLog;

namespace SolroNor.Source.Config
{
    /// <summary>
    /// Связь резервуара с уже существующим контроллером: выбранный контроллер получает строку
    /// communication с нулевыми рукавами (рукава задаются на странице "Связь" резервуара).
    /// </summary>
    public partial class ExistControllerForTank : Form
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(ExistControllerForTank).Assembly);
        private readonly DbTanks _tank;
        private List<DbController> _controllers = new List<DbController>();

        public ExistControllerForTank(DbTanks tank)
        {
            _tank = tank;
            InitializeComponent();
        }

        private void ExistControllerForTank_Load(object sender, EventArgs e)
        {
            using (var db = new FendevikDB())
            {
                // Controllers already linked to this tank are left out, so no duplicate link row
                // can be created.
                var linked = db.Communication.Where(c => c.IDTank == _tank.Id).Select(c => c.IDController).ToList();
                _controllers = db.Controllers.Where(c => c.IsDeleted == 1).OrderBy(c => c.Description).ToList()
                    .Where(c => !linked.Contains(c.Id)).ToList();
            }
            // Combo items are added in the same order as _controllers, so SelectedIndex indexes
            // _controllers directly.
            foreach (var c in _controllers)
                comboBoxController.Items.Add(c.Description);
            if (comboBoxController.Items.Count > 0)
                comboBoxController.SelectedIndex = 0;
            // With an empty list OK stays disabled, so OKBtn_Click always sees a valid
            // SelectedIndex.
            OKBtn.Enabled = comboBoxController.Items.Count > 0;
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            try
            {
                using (var db = new FendevikDB())
                {
                    // Only the controller and tank ids are set; all other link fields keep their
                    // defaults.
                    db.Insert(new FendevikDbCommunication
                    {
                        IDController = _controllers[comboBoxController.SelectedIndex].Id,
                        IDTank = _tank.Id
                    });
                }
                // Set only after a successful insert; on failure the dialog stays open for another
                // attempt.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Связь резервуара с контроллером не добавлена");
                using (new CenterWinDialog(this))
                    MessageBox.Show(ex.Message, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
