using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BLToolkit.Data.Linq;
using SolroNor.Data;
using SolroNor.Source.Data;
using NLog;

namespace SolroNor.Source.Config.Tank
{
    /// <summary>
    /// Страница "Плановое потребление": планы резервуара (plan_tank_fillings) начиная с даты dateTimePicker1.
    /// </summary>
    public partial class TankPlan : UserControl
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        public FormTankConfig owner;
        public bool CurrentUserAdmin;
        private long _tankId;
        private List<DbFuelsType> _fuels = new List<DbFuelsType>();

        /// <summary>
        /// Резервуар, чьи планы показаны; при установке таблица перечитывается.
        /// </summary>
        public long TankId
        {
            get { return _tankId; }
            // Assigning reloads the grid at once, even when the same id is assigned again.
            set { _tankId = value; UpdateDataGridView(); }
        }

        public TankPlan()
        {
            InitializeComponent();
        }

        private void TankPlan_Load(object sender, EventArgs e)
        {
            using (var db = new FendevikDB())
                _fuels = db.FuelsType.OrderBy(f => f.LongName).ToList();
            // Items go in _fuels order, so an index in comboBoxFuel is also an index into _fuels.
            // Keep the two lists in step.
            foreach (var f in _fuels)
                comboBoxFuel.Items.Add(f.LongName);
            if (comboBoxFuel.Items.Count > 0)
                comboBoxFuel.SelectedIndex = 0;
        }

        private void UpdateDataGridView()
        {
            using (var db = new FendevikDB())
            {
                // DateTimePlan is compared as DateTime ticks. The picker's time of day counts too,
                // so plans from earlier in the same day are hidden.
                long from = dateTimePicker1.Value.Ticks;
                dataGridViewPlan.DataSource = db.PlanTankFillings
                    .Where(p => p.IdTank == _tankId && p.DateTimePlan >= from)
                    .OrderBy(p => p.DateTimePlan).ToList();
            }
        }

        private void dateTimePicker1_ValueChanged(object sender, EventArgs e)
        {
            // Zero means no tank has been chosen yet, so there is nothing to query.
            if (_tankId != 0) UpdateDataGridView();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Only admins can add. With no tank or no fuel chosen, the click does nothing.
            if (!CurrentUserAdmin || _tankId == 0 || comboBoxFuel.SelectedIndex < 0) return;
            try
            {
                using (var db = new FendevikDB())
                {
                    db.Insert(new FendevikDbPlanTankFillings
                    {
                        IdTank = _tankId,
                        DateTimePlan = dateTimePicker1.Value.Ticks,
                        LitrePlan = numericUpDownLitre.Value,
                        IdFuelType = _fuels[comboBoxFuel.SelectedIndex].Id
                    });
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "План резервуара не добавлен");
            }
            // The grid is reloaded even after a failed insert. The failure is only logged and is
            // never shown to the user.
            UpdateDataGridView();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (!CurrentUserAdmin || dataGridViewPlan.CurrentRow == null) return;
            // The grid is bound to a list of FendevikDbPlanTankFillings, so a row's item casts to
            // that type.
            var plan = (FendevikDbPlanTankFillings)dataGridViewPlan.CurrentRow.DataBoundItem;
            using (var db = new FendevikDB())
                db.PlanTankFillings.Where(p => p.Id == plan.Id).Delete();
            UpdateDataGridView();
        }
    }
}
