/*
 * Shows and edits the calibration table of one level meter, keyed by IdLevelMeter, by loading its
 * LmTable rows from FendevikDB into the grid through bindingSourceTable. The caller must set
 * IdLevelMeter, LevelMeterType, param and CurrentUserAdmin before showing the form, because the
 * Shown handler reads them and loads the data. Adding, removing, clearing and importing points
 * each open their own connection and write the change. They then reload the grid with UpdateData
 * and store the new row count in param through SetCountTochek. A cell edit is written straight
 * back to its row.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SolroNor.Data;
using SolroNor.Utils;
using NLog;
using System.Resources;
using System.Collections.Generic;
using SolroNor.Source.Data;
using SolroNor.Utils.Protocol;
using BLToolkit.Data.Linq;

namespace SolroNor.Source.Config
{
    public partial class FormViewCalibrTable : Form
    {
        /// <summary>
        /// Shared lookups for localized text: _loc holds dialog captions and prompts, and _loc2
        /// holds error and warning texts.
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(FormViewCalibrTable).Assembly);
        public static ResourceManager _loc2 = new ResourceManager("SolroNor.Errors", typeof(FormViewCalibrTable).Assembly);

        static Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Read only when the form is shown, to decide whether Excel import is enabled.
        /// </summary>
        public bool CurrentUserAdmin;

        /// <summary>
        /// Filters every query and is written into each new point, so the form only ever touches
        /// this level meter's rows.
        /// </summary>
        public long IdLevelMeter;
        /// <summary>
        /// The value 2 turns on the point-count check during import.
        /// </summary>
        public long LevelMeterType;

        /// <summary>
        /// Must be non-null before any add, delete or import, since SetCountTochek writes
        /// CalibrChartSize into it and updates the whole record.
        /// </summary>
        public DbLevelMeters param;
        /// <summary>
        /// Replaced by a fresh query result on each UpdateData and bound to the grid.
        /// </summary>
        public List<FendevikDbLevelMeterTable> listLmTable = new List<FendevikDbLevelMeterTable>();

        public FormViewCalibrTable()
        {
            InitializeComponent();
            DoubleBuffer.DoubleBuffered(dataGridViewTable, true);
        }
        
        private void FormViewCalibrTable_Shown(object sender, EventArgs e)
        {
            // Evaluated again each time the form is shown, so a changed admin flag takes effect on
            // the next show.
            tbsExcelImport.Enabled = CurrentUserAdmin ? true : false;
            UpdateData();
        }

        private void UpdateData()
        {
            using (var db = new FendevikDB())
            {
                try
                {
                    // Ordering by IdPoint puts the highest point in the last grid row, which
                    // btnAdd_Click and toolStripButton1_Click read as the end of the chart.
                    var tableLmQuery = db.LmTable.Where(tt => tt.IdLevelMeter == IdLevelMeter).OrderBy(tt => tt.IdPoint);
                    listLmTable = tableLmQuery.ToList();

                    // Clearing the source first and then calling ResetBindings(true) makes the
                    // grid treat the list as new, including its columns.
                    bindingSourceTable.DataSource = null;
                    bindingSourceTable.DataSource = listLmTable;
                    bindingSourceTable.ResetBindings(true);

                    // With no rows the columns are removed, so the index-based column setup below
                    // never runs on an empty grid.
                    if (listLmTable.Count() == 0)
                    {
                        dataGridViewTable.AutoGenerateColumns = false;
                        dataGridViewTable.Columns.Clear();
                    }
                    else
                    {
                        dataGridViewTable.AutoGenerateColumns = true;
                        // Mono's grid makes its columns only when it is bound: bound again while it has none.
                        if (dataGridViewTable.Columns.Count == 0) { dataGridViewTable.DataSource = null; dataGridViewTable.DataSource = bindingSourceTable; }

                        // Column indexes follow the row type's property order as the handlers use
                        // it: 0 Id, 1 IdLevelMeter, 2 IdPoint, 3 Levelmm, 4 Volume. Every column
                        // after Volume is hidden.
                        for (int i = 5; i < dataGridViewTable.Columns.Count; i++)
                        {
                            dataGridViewTable.Columns[i].Visible = false;
                        }

                        // Id and IdLevelMeter are hidden, and IdPoint and Levelmm are shown
                        // read-only, so only the Volume cells can be edited.
                        dataGridViewTable.Columns[0].Visible = false;
                        dataGridViewTable.Columns[1].Visible = false; 
                        dataGridViewTable.Columns[0].ReadOnly = true;
                        dataGridViewTable.Columns[1].ReadOnly = true;
                        dataGridViewTable.Columns[2].ReadOnly = true;
                        dataGridViewTable.Columns[3].ReadOnly = true;

                        for (int i = 0; i < dataGridViewTable.Rows.Count; i++)
                        {
                            dataGridViewTable.Rows[i].Cells[4].ReadOnly = false;
                        }                        
                    }

                    // Export is offered only when at least one point is loaded.
                    tbsExcelExport.Enabled = dataGridViewTable.Rows.Count > 0 ? true : false;
                }
                catch (Exception ex)
                {
                    // On a read failure the error is logged and shown, and the grid keeps whatever
                    // it was bound to before.
                    var err = _loc2.GetString("ChartTableReadDBError") + "\r\n" + ex.Message;
                    _logger.Error(ex, err);
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(err, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private void tbsExcelImport_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() != DialogResult.OK)
                return;

            try
            {
                ExcelImport.FileName = openFileDialog1.FileName;

                List<LevelMeterTableData> list_config;
                List<string> list_error;
                // Reads the file named in ExcelImport.FileName into point rows plus a list of
                // problems. Any problem means nothing is written and only the problems are shown.
                ExcelImport.GetLmTable(out list_config, out list_error);

                if (list_error.Count() == 0)
                {
                    using (new CenterWinDialog(this))
                    {
                        // For type 2, a count outside 100 to 400 is refused. For example, 99 or
                        // 401 points are rejected, while 100 and 400 pass.
                        if (LevelMeterType == 2)
                        {
                            var count = list_config.Count();
                            if (count < 100 || count > 400)
                            {
                                MessageBox.Show(_loc2.GetString("PointsInFileNotEnougth1") +
                                           String.Format(" {0} ", list_config.Count()) +
                                           _loc2.GetString("PointsInFileNotEnougth2"),
                                           _loc.GetString("CAPTION_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }

                        // The user must confirm, with the point count shown, before the existing
                        // table is replaced.
                        if (MessageBox.Show(String.Format(_loc.GetString("DoAddCallibrationChart1") + " {0} " + _loc.GetString("DoAddCallibrationChart2"), list_config.Count()),
                            _loc.GetString("CAPTION_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                            return;
                    }

                    AddTableFromExcel(list_config, out List<string> listError);
                    if (listError.Count != 0)
                    {
                        FormShowListError fsle = new FormShowListError();
                        fsle.textBoxError.Lines = listError.ToArray();
                        fsle.Show(this);
                    }
                }
                else
                {
                    FormShowListError fsle = new FormShowListError();
                    fsle.textBoxError.Lines = list_error.ToArray();
                    fsle.Show(this);
                }
            }
            catch (Exception ex)
            {
                var err = _loc2.GetString("ChartTableImportError") + "\r\n" + ex.Message;
                _logger.Error(ex, err);
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(err, _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // The reload runs after a finished or failed import, but not after a cancelled dialog,
            // a refused count or a declined confirmation, since those return early.
            UpdateData();
        }

        /// <summary>
        /// Replaces all points of this level meter with list_config inside one transaction,
        /// numbering IdPoint from 1 in list order. For example, three rows become points 1, 2 and
        /// 3. One row object is reused for every insert, with all its fields overwritten on each
        /// pass. A failure rolls back to the old table.
        /// </summary>
        public void AddTableFromExcel(List<LevelMeterTableData> list_config, out List<string> list_error)
        {
            list_error = new List<string>();

            using (var db = new FendevikDB())
            {
                var table_lm = new FendevikDbLevelMeterTable();
                try
                {
                    db.BeginTransaction();
                    db.LmTable.Where(tt => tt.IdLevelMeter == IdLevelMeter).Delete();

                    for (int i = 0; i < list_config.Count(); i++)
                    {
                        table_lm.IdLevelMeter = IdLevelMeter;
                        table_lm.IdPoint = i + 1;
                        table_lm.Levelmm = list_config[i].LevelMm;
                        table_lm.Volume = list_config[i].Volume;
                        table_lm.Reserv = list_config[i].Reserv;

                        db.Insert(table_lm);
                    }

                    db.CommitTransaction();

                    // The count is stored only after a successful commit, using its own
                    // connection.
                    SetCountTochek();
                }
                catch (Exception ex)
                {
                    db.RollbackTransaction();
                    var err = _loc2.GetString("ChartTableImportDBError") + "\r\n" + ex.Message;
                    _logger.Error(ex, err);
                    using (new CenterWinDialog(this))
                    {
                        MessageBox.Show(err, _loc.GetString("CAPTION_Error"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the whole chart after a Yes answer. FendevikDbLevelMeterTable.DeleteTable runs on
        /// this connection with IdLevelMeter. The grid is reloaded and the count stored whether or
        /// not the delete threw.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            using (new CenterWinDialog(this))
            {
                var sq = _loc.GetString("DoDeleteCalibrationChart");
                if (MessageBox.Show(sq, _loc.GetString("CAPTION_Confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                using (var db = new FendevikDB())
                {
                    try
                    {
                        FendevikDbLevelMeterTable.DeleteTable(db, IdLevelMeter);
                    }
                    catch (Exception ex)
                    {
                        db.RollbackTransaction();
                        var err = _loc2.GetString("ChartTableDeleteError") + "\r\n" + ex.Message;
                        _logger.Error(ex, err);
                        using (new CenterWinDialog(this))
                        {
                            MessageBox.Show(err, _loc.GetString("CAPTION_Error"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    UpdateData();
                    SetCountTochek();
                }
            }
        }

        /// <summary>
        /// Exports the points in IdPoint order.
        /// </summary>
        private void tbsExcelExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                using (var db = new FendevikDB())
                {
                    try
                    {
                        var list = db.LmTable.Where(tt => tt.IdLevelMeter == IdLevelMeter)
                            .OrderBy(tt => tt.IdPoint).ToList();

                        // ".xlsx" is appended to the name the dialog returns, so "chart" becomes
                        // "chart.xlsx".
                        ExcelExport.FileName = dlg.FileName + ".xlsx";
                        ExcelExport.GetLM(list);
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex, ex.Message);
                        using (new CenterWinDialog(this))
                        {
                            MessageBox.Show(ex.Message, _loc.GetString("CAPTION_Error"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole row from the selected row's cells and updates it by Id, with Reserv
        /// set to 0. With FullRowSelect and MultiSelect off, exactly one row can be selected, and
        /// the first selected row is taken as the edited one.
        /// </summary>
        private void dataGridViewTable_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            using (var db = new FendevikDB())
            {
                var table_lm = new FendevikDbLevelMeterTable();

                table_lm.Id = Convert.ToInt64(dataGridViewTable.SelectedRows[0].Cells[0].Value);
                table_lm.IdLevelMeter = Convert.ToInt64(dataGridViewTable.SelectedRows[0].Cells[1].Value);
                table_lm.IdPoint = Convert.ToInt64(dataGridViewTable.SelectedRows[0].Cells[2].Value);
                table_lm.Levelmm = Convert.ToInt64(dataGridViewTable.SelectedRows[0].Cells[3].Value);
                table_lm.Volume = Convert.ToInt64(dataGridViewTable.SelectedRows[0].Cells[4].Value);
                table_lm.Reserv = 0;
                db.Update(table_lm);
            }
        }

        /// <summary>
        /// Appends a point after the last grid row: IdPoint plus 1, Levelmm plus 10, and the same
        /// Volume. For example, a last row of 7, 350 and 1200 gives 8, 360 and 1200. An empty grid
        /// gives 1, 0 and 0.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            using (var db = new FendevikDB())
            {
                var table_lm = new FendevikDbLevelMeterTable();
                table_lm.IdLevelMeter = IdLevelMeter;
                table_lm.IdPoint = dataGridViewTable.Rows.Count == 0 ? 1 : Convert.ToInt32(dataGridViewTable.Rows[dataGridViewTable.Rows.Count - 1].Cells[2].Value) + 1;
                table_lm.Levelmm = dataGridViewTable.Rows.Count == 0 ? 0 : Convert.ToInt32(dataGridViewTable.Rows[dataGridViewTable.Rows.Count - 1].Cells[3].Value) + 10;
                table_lm.Volume = dataGridViewTable.Rows.Count == 0 ? 0 : Convert.ToInt64(dataGridViewTable.Rows[dataGridViewTable.Rows.Count - 1].Cells[4].Value);
                table_lm.Reserv = 0;
                db.Insert(table_lm);
            }
            UpdateData();
            SetCountTochek();
        }

        /// <summary>
        /// Counts this meter's rows in the database rather than in the grid, stores the count in
        /// param.CalibrChartSize and writes param back.
        /// </summary>
        private void SetCountTochek()
        {
            using (var db = new FendevikDB())
            {
                param.CalibrChartSize = db.LmTable.Where(c => c.IdLevelMeter == IdLevelMeter).ToList().Count();
                db.Update(param);
            }
        }

        /// <summary>
        /// Removes the last grid row, which holds the highest IdPoint, whatever row is selected. On
        /// an empty grid the index Count - 1 is -1 and the row lookup throws. That error, like any
        /// other, ends in the fixed error message below.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            try
            {
                using (var db = new FendevikDB())
                {
                    var table_lm = new FendevikDbLevelMeterTable();
                    table_lm.Id = Convert.ToInt64(dataGridViewTable.Rows[dataGridViewTable.Rows.Count - 1].Cells[0].Value);
                    table_lm.IdLevelMeter = Convert.ToInt64(dataGridViewTable.Rows[dataGridViewTable.Rows.Count - 1].Cells[1].Value);
                    table_lm.IdPoint = Convert.ToInt64(dataGridViewTable.Rows[dataGridViewTable.Rows.Count - 1].Cells[2].Value);
                    table_lm.Levelmm = Convert.ToInt64(dataGridViewTable.Rows[dataGridViewTable.Rows.Count - 1].Cells[3].Value);
                    table_lm.Volume = Convert.ToInt64(dataGridViewTable.Rows[dataGridViewTable.Rows.Count - 1].Cells[4].Value);
                    table_lm.Reserv = 0;
                    db.Delete(table_lm);
                }
                UpdateData();
                SetCountTochek();
            }
            catch (Exception)
            {
                using (new CenterWinDialog(this))
                {
                    MessageBox.Show("Неверно выбрана точка для удаления", _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }   
        }
    }
}
