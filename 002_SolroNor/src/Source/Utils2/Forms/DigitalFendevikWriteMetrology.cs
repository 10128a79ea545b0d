using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using SolroNor;

namespace SolroNor.Source.Utils2.Forms
{
    /// <summary>
    /// Форма ввода новых параметров метрологии
    /// </summary>
    public partial class DigitalFendevikWriteMetrology : Form
    {
        /// <summary>
        /// Записать конфигурацию в контроллер, настроенную в форме
        /// </summary>
        private Boolean _write;

        /// <summary>
        /// Записать конфигурацию в контроллер, настроенную в форме
        /// </summary>
        public Boolean IsWrite
        {
            // True only after Apply has passed both checks. The caller tests it together with
            // DialogResult.OK.
            get { return this._write; }
        }
        /// <summary>
        /// Новое параметры метрологии
        /// </summary>
        public System.String CountImpuls1L
        {
            get { return this.textBoxCountImpuls1L.Text; } 
            set { this.textBoxCountImpuls1L.Text = value; }
        }
        /// <summary>
        /// Новое параметры метрологии
        /// </summary>
        public System.String AdjustingFactor
        {
            get { return this.textBoxAdjustingFactor.Text; }
            set { this.textBoxAdjustingFactor.Text = value; }
        }

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public DigitalFendevikWriteMetrology()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Нажата кнопка - Применить
        /// </summary>
        private void buttonApplyEventClick(object sender, EventArgs e)
        {
            // Both checks only test that the text parses under the current culture. Range is not
            // checked, so a negative count or one above 65535 passes. The caller converts with the
            // same Convert calls, so accepted text converts there too.
            try { Convert.ToInt32(this.textBoxCountImpuls1L.Text);  } catch
            {
                MessageBox.Show(FormMain._loc2.GetString("ErrorImpulse1LDigital"), 
                    FormMain._loc.GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            try { Convert.ToDouble(this.textBoxAdjustingFactor.Text);  } catch
            {
                MessageBox.Show(FormMain._loc2.GetString("ErrorInvalidAdjustingCoef"),
                    FormMain._loc.GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            this._write = true;
            // Setting DialogResult closes the modal dialog.
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Нажата кнопка - Закрыть
        /// </summary>
        private void buttonCloseEventClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
