using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using SolroNor.Data;

namespace SolroNor.Source.Config
{
    /// <summary>
    /// Добавление контроллера: сетевой адрес и тип связи (строка таблицы типов связи).
    /// FormMain.AddController передаёт Address и ConnectionType в ControllerDAManager.AddController.
    /// </summary>
    public class FormAddController : Form
    {
        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
        private List<FendevikDbLinkType> _links = new List<FendevikDbLinkType>();
        private NumericUpDown numericUpDownAddress;
        private ComboBox comboBoxLink;
        private Label labelAddress;
        private Label labelLink;
        private Button buttonOK;
        private Button buttonCancel;

        /// <summary>
        /// Сетевой адрес контроллера
        /// </summary>
        public int Address
        {
            get { return (int)numericUpDownAddress.Value; }
            set { numericUpDownAddress.Value = value; }
        }

        /// <summary>
        /// Id выбранного типа связи (LinkTypeId контроллера)
        /// </summary>
        public int ConnectionType { get; private set; }

        public FormAddController()
        {
            InitializeComponent();
        }

        private void FormAddController_Load(object sender, EventArgs e)
        {
            try
            {
                _links = DataAccessFactory.Instance.LinkManager.GetAllLinkTypes();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Ошибка чтения типов связи");
            }
            foreach (FendevikDbLinkType link in _links)
                comboBoxLink.Items.Add(link.Name);
            if (comboBoxLink.Items.Count > 0)
                comboBoxLink.SelectedIndex = 0;
            buttonOK.Enabled = comboBoxLink.Items.Count > 0;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            ConnectionType = (int)_links[comboBoxLink.SelectedIndex].Id;
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.labelAddress = new Label();
            this.numericUpDownAddress = new NumericUpDown();
            this.labelLink = new Label();
            this.comboBoxLink = new ComboBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress)).BeginInit();
            this.SuspendLayout();
            this.labelAddress.AutoSize = true;
            this.labelAddress.Location = new System.Drawing.Point(12, 15);
            this.labelAddress.Text = "Адрес контроллера";
            this.numericUpDownAddress.Location = new System.Drawing.Point(160, 12);
            this.numericUpDownAddress.Minimum = 1;
            this.numericUpDownAddress.Maximum = 255;
            this.numericUpDownAddress.Size = new System.Drawing.Size(80, 20);
            this.labelLink.AutoSize = true;
            this.labelLink.Location = new System.Drawing.Point(12, 45);
            this.labelLink.Text = "Тип связи";
            this.comboBoxLink.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxLink.Location = new System.Drawing.Point(160, 42);
            this.comboBoxLink.Size = new System.Drawing.Size(200, 21);
            this.buttonOK.Location = new System.Drawing.Point(204, 80);
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(285, 80);
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "Отмена";
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(374, 115);
            this.Controls.AddRange(new Control[] { this.labelAddress, this.numericUpDownAddress, this.labelLink, this.comboBoxLink, this.buttonOK, this.buttonCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Добавить контроллер";
            this.Load += new EventHandler(this.FormAddController_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
