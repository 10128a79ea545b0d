using System.Collections.Generic;
using System.Windows.Forms;

namespace SolroNor.Source.Utils2.Forms
{
    /// <summary>
    /// Вкладка "Параметры ТРК" (v2): по странице на каждую ТРК; какие страницы показывать, задают
    /// Device (список того же вида) и CountDispenser (сколько первых из него)
    /// </summary>
    public class ControlTabSmart : UserControl
    {
        public enum ControlDevice
        {
            Smart,
            Smart485,
            Gilbarco,
            SmartGO,
            Tokheim
        }

        public List<ControlControllerSmart> smartControl = new List<ControlControllerSmart>();
        public List<ControlControllerSmart485> smart485Control = new List<ControlControllerSmart485>();
        public List<ControlControllerSmartGilbarco> smartGilbarcoControl = new List<ControlControllerSmartGilbarco>();
        public List<ControlControllerSmartGO> smartGOControl = new List<ControlControllerSmartGO>();
        public List<ControlControllerTokheim> smartTokheimControl = new List<ControlControllerTokheim>();
        public ControlDevice Device;
        private readonly TabControl _tabs = new TabControl() { Dock = DockStyle.Fill };
        private long _countDispenser;
        private bool _withoutTabs;

        public ControlTabSmart()
        {
            Controls.Add(_tabs);
        }

        public long CountDispenser
        {
            get { return _countDispenser; }
            set { _countDispenser = value; ShowDispensers(); }
        }

        /// <summary>
        /// Одна ТРК без заголовков вкладок
        /// </summary>
        public void VisibleFalse()
        {
            _withoutTabs = true;
            ShowDispensers();
        }

        private void ShowDispensers()
        {
            List<UserControl> list = new List<UserControl>();
            switch (Device)
            {
                case ControlDevice.Smart: list.AddRange(smartControl); break;
                case ControlDevice.Smart485: list.AddRange(smart485Control); break;
                case ControlDevice.Gilbarco: list.AddRange(smartGilbarcoControl); break;
                case ControlDevice.SmartGO: list.AddRange(smartGOControl); break;
                case ControlDevice.Tokheim: list.AddRange(smartTokheimControl); break;
            }
            _tabs.TabPages.Clear();
            Controls.Clear();
            if (_withoutTabs && list.Count > 0)
            {
                list[0].Dock = DockStyle.Fill;
                Controls.Add(list[0]);
                return;
            }
            Controls.Add(_tabs);
            for (int i = 0; i < _countDispenser && i < list.Count; i++)
            {
                TabPage page = new TabPage("ТРК " + (i + 1));
                list[i].Dock = DockStyle.Fill;
                page.Controls.Add(list[i]);
                _tabs.TabPages.Add(page);
            }
        }
    }
}
