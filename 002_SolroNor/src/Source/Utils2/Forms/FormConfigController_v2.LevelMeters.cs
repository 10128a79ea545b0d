using System.Linq;
using System.Windows.Forms;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Forms
{
    public partial class FormConfigController_v2
    {
        #region Настройки уровнемеров
        /// <summary>
        /// Загрузка вкладки уровнемеров; обратное сохранению (GetData уровнемеров). Неизвестный тип
        /// уровнемера показывается как "нет" (позиция 0).
        /// </summary>
        private void LoadLevelMeters()
        {
            if (_control_levelmeters == null)
            {
                _control_levelmeters = new ControlControllerLevelMeters();
                _control_levelmeters.CurrentUserAdmin = _currentUserAdmin;
                AddListGroupControl(FormMain._loc.GetString("SC_levelmeter"), _control_levelmeters);
                _control_levelmeters.Controller = _controller;
                // Уровнемеры контроллера и их параметры (их сохраняет FormMain.ConfigController по индексам 0..3)
                LevelMetesrList = _db.LevelMeters.Where(c => c.IdController == _controller.Id).OrderBy(c => c.IndexOnController).ToList();
                LevelMetersParamList = LevelMetesrList.Select(lm => _db.LevelMetersParams.First(p => p.IdLevelMeter == lm.Id)).ToList();
                _control_levelmeters.LevelMetesrList = LevelMetesrList;
                _control_levelmeters.LevelMetersParamList = LevelMetersParamList;
                SetIndex(_control_levelmeters.cbTypeControl, _controller.ControlLevel);
                ComboBox[] types = { _control_levelmeters.cbLevel1, _control_levelmeters.cbLevel2, _control_levelmeters.cbLevel3, _control_levelmeters.cbLevel4 };
                ComboBox[] addresses = { _control_levelmeters.cbLevelAddress1, _control_levelmeters.cbLevelAddress2, _control_levelmeters.cbLevelAddress3, _control_levelmeters.cbLevelAddress4 };
                // Типы уровнемеров (позиции, которые читает вкладка: 2 - Omnicomm, 3 - TCP/IP); по умолчанию "нет"
                foreach (ComboBox type in types)
                {
                    type.Items.AddRange(new object[] { "Нет", "RS-485", "Omnicomm", "TCP/IP" });
                    type.SelectedIndex = 0;
                }
                for (int i = 0; i < types.Length && i < LevelMetesrList.Count; i++)
                {
                    SetIndex(types[i], LevelMetesrList[i].Type);
                    addresses[i].Text = LevelMetesrList[i].Address.ToString();
                }
                // Бит 15 - таймер включён, младшие биты - его значение
                if (LevelMetersParamList.Count > 0)
                {
                    long autoWrite = LevelMetersParamList[0].AutoWrite;
                    _control_levelmeters.numericUpDownValueTimer.Value = autoWrite & 0x7FFF;
                    _control_levelmeters.checkBoxTimer.Checked = (autoWrite & 32768) != 0;
                }
            }
        }

        private static void SetIndex(ComboBox comboBox, long index)
        {
            comboBox.SelectedIndex = index >= 0 && index < comboBox.Items.Count ? (int)index : (comboBox.Items.Count > 0 ? 0 : -1);
        }
        #endregion
    }
}
