using System.Linq;
using System.Windows.Forms;
using SolroNor.Data;

namespace SolroNor.Config
{
    public partial class FormConfigController
    {
        /// <summary>
        /// Заполнение страницы уровнемеров; обратное GetDataPanelLevelMeters. Неизвестный тип
        /// уровнемера показывается как "нет" (позиция 0).
        /// </summary>
        private void InitPanelLevelMeters()
        {
            this._panelLevelMeters.Controller = this.Controller;
            // Уровнемеры контроллера и их параметры (их сохраняет FormMain.ConfigController по индексам 0..3)
            this.LevelMetesrList = this.DataBase.LevelMeters.Where(c => c.IdController == this.Controller.Id).OrderBy(c => c.IndexOnController).ToList();
            this.LevelMetersParamList = this.LevelMetesrList.Select(lm => this.DataBase.LevelMetersParams.First(p => p.IdLevelMeter == lm.Id)).ToList();
            this._panelLevelMeters.LevelMetesrList = this.LevelMetesrList;
            this._panelLevelMeters.LevelMetersParamList = this.LevelMetersParamList;
            SetIndex(this._panelLevelMeters.cbTypeControl, this.Controller.ControlLevel);
            ComboBox[] types = { this._panelLevelMeters.cbLevel1, this._panelLevelMeters.cbLevel2, this._panelLevelMeters.cbLevel3, this._panelLevelMeters.cbLevel4 };
            ComboBox[] addresses = { this._panelLevelMeters.cbLevelAddress1, this._panelLevelMeters.cbLevelAddress2, this._panelLevelMeters.cbLevelAddress3, this._panelLevelMeters.cbLevelAddress4 };
            for (int i = 0; i < types.Length && i < this.LevelMetesrList.Count; i++)
            {
                SetIndex(types[i], this.LevelMetesrList[i].Type);
                addresses[i].Text = this.LevelMetesrList[i].Address.ToString();
            }
            // Бит 15 - таймер включён, младшие биты - его значение (см. GetDataPanelLevelMeters)
            if (this.LevelMetersParamList.Count > 0)
            {
                long autoWrite = this.LevelMetersParamList[0].AutoWrite;
                this._panelLevelMeters.numericUpDownValueTimer.Value = autoWrite & 0x7FFF;
                this._panelLevelMeters.checkBoxTimer.Checked = (autoWrite & 32768) != 0;
            }
        }

        private static void SetIndex(ComboBox comboBox, long index)
        {
            comboBox.SelectedIndex = index >= 0 && index < comboBox.Items.Count ? (int)index : (comboBox.Items.Count > 0 ? 0 : -1);
        }
    }
}
