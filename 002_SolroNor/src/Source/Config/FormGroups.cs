using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BLToolkit.Data.Linq;
using SolroNor.Data;

namespace SolroNor.Source.Config
{
    /// <summary>
    /// Группы контроллеров (таблица group_controllers): добавление, переименование, удаление.
    /// Контроллеры удалённой группы остаются без группы (IdGroup = 0).
    /// </summary>
    public class FormGroups : Form
    {
        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
        private readonly BindingList<FendevikDbGroups> _groups = new BindingList<FendevikDbGroups>();
        private readonly List<FendevikDbGroups> _loaded = new List<FendevikDbGroups>();
        private DataGridView dataGridViewGroups;
        private Button buttonOK;
        private Button buttonCancel;

        public FormGroups()
        {
            InitializeComponent();
            using (FendevikDB db = new FendevikDB())
                foreach (FendevikDbGroups g in db.ControllerGroups.OrderBy(g => g.Id))
                    _groups.Add(g);
            _groups.AllowNew = true;
            dataGridViewGroups.DataSource = _groups;
            // Under Mono the binding completes once before the columns are made
            dataGridViewGroups.DataBindingComplete += (s, e) => { if (dataGridViewGroups.Columns["Id"] != null) dataGridViewGroups.Columns["Id"].ReadOnly = true; };
            // Mono raises no UserDeletingRow for the Delete key: a deleted group is one loaded and gone from the list
            _loaded.AddRange(_groups);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            using (FendevikDB db = new FendevikDB())
            {
                try
                {
                    db.BeginTransaction();
                    foreach (FendevikDbGroups g in _loaded.Where(g => !_groups.Contains(g)))
                    {
                        db.Controllers.Where(c => c.IdGroup == g.Id).Set(c => c.IdGroup, 0L).Update();
                        db.Delete(g);
                    }
                    foreach (FendevikDbGroups g in _groups.Where(g => !string.IsNullOrEmpty(g.Name)))
                    {
                        if (g.Id == 0) db.Insert(g);
                        else db.Update(g);
                    }
                    db.CommitTransaction();
                    DialogResult = DialogResult.OK;
                }
                catch (Exception ex)
                {
                    db.RollbackTransaction();
                    _logger.Error(ex, "Ошибка записи групп контроллеров");
                    MessageBox.Show(ex.Message, FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void InitializeComponent()
        {
            this.dataGridViewGroups = new DataGridView();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            ((ISupportInitialize)(this.dataGridViewGroups)).BeginInit();
            this.SuspendLayout();
            this.dataGridViewGroups.Location = new System.Drawing.Point(12, 12);
            this.dataGridViewGroups.Size = new System.Drawing.Size(360, 260);
            this.dataGridViewGroups.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridViewGroups.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.buttonOK.Location = new System.Drawing.Point(216, 282);
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(297, 282);
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.Text = "Отмена";
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(384, 317);
            this.Controls.AddRange(new Control[] { this.dataGridViewGroups, this.buttonOK, this.buttonCancel });
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Группы контроллеров";
            ((ISupportInitialize)(this.dataGridViewGroups)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
