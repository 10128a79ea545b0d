using System.Windows.Forms;
using SolroNor.Data;
using SolroNor.Config;
using SolroNor.Source.Config;
using SolroNor.Source.Utils2.Forms;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>
    /// Страницы настройки контроллера: их .resx дают пункты, которые выбирают окна настройки,
    /// вкладка "Параметры ТРК" показывает столько ТРК, сколько задано, а окно критического уровня берет отмеченный режим.
    /// </summary>
    [Collection("Database")] // its critical level test plays a dialog, as the window tests of that collection do
    public class ControllerConfigTests
    {
        [Fact]
        public void V1Rs485PageTakesTheStoredTypeFromItsResources()
        {
            var page = new ControllerSmartTrk485();
            // InitPanelTRK_smart485 selects the stored dispenser type and subtype by position.
            page.cbTypeTPK.SelectedIndex = 1;
            page.cbSubTypeTRK.SelectedIndex = 1;
            Assert.Equal(2, page.cbTypeTPK.Items.Count);
            Assert.Equal("10", page.cbAddress1.Items[9]);
        }

        [Fact]
        public void FillingPageOffersDozesAsNumbers()
        {
            var page = new ControllerFillingPanel();
            // GetDataPanelFilling parses the chosen text as a number.
            page.cbMaxDoze.SelectedIndex = page.cbMaxDoze.Items.Count - 1;
            Assert.True(int.TryParse(page.cbMaxDoze.Text, out _));
        }

        /// <summary>
        /// The level page's critical level window: text that is no number, left in the mode the operator then unticks, is not
        /// read; the ticked mode's value is taken and the other keeps its stored one.
        /// </summary>
        [Fact]
        public void CriticalLevel_TextLeftInTheUntickedMode_IsNotRead()
        {
            var page = new ControllerLevelPanel { Controller = new DbController { LevelUse = true, LevelLow = 100 } };
            using (var host = new Form())
            {
                host.Controls.Add(page);
                host.Show();
                RefDataFormTests.Press(host, "btnConfigCritical_Click", d =>
                {
                    var critical = (CriticalLevelForm)d;
                    critical.textBoxLevelMin.Text = "сто";
                    RefDataFormTests.Field<CheckBox>(critical, "checkBoxFullVolume").Checked = true;
                    critical.textBoxAllVolumeMin.Text = "500";
                }, owner: page);
            }
            Assert.Equal((false, true, 100m, 500m), (page.Controller.LevelUse, page.Controller.AllVolumeUse, page.Controller.LevelLow, page.Controller.AllVolumeLow));
        }

        [Fact]
        public void TabSmartShowsTheFirstDispensersOfItsDevice()
        {
            var tab = new ControlTabSmart();
            for (int i = 0; i < 4; i++)
                tab.smart485Control.Add(new ControlControllerSmart485());
            tab.smartControl.Add(new ControlControllerSmart());
            tab.Device = ControlTabSmart.ControlDevice.Smart485;
            tab.CountDispenser = 3;
            var tabs = Assert.IsType<TabControl>(Assert.Single(tab.Controls));
            Assert.Equal(3, tabs.TabPages.Count);
            Assert.Same(tab.smart485Control[2], tabs.TabPages[2].Controls[0]);
        }

        [Fact]
        public void TabSmartWithoutTabsShowsOneDispenser()
        {
            var tab = new ControlTabSmart();
            tab.smartGOControl.Add(new ControlControllerSmartGO());
            tab.Device = ControlTabSmart.ControlDevice.SmartGO;
            tab.CountDispenser = 1;
            tab.VisibleFalse();
            Assert.Same(tab.smartGOControl[0], Assert.Single(tab.Controls));
        }
    }
}
