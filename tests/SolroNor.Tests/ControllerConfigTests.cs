using System.Windows.Forms;
using SolroNor.Config;
using SolroNor.Source.Config;
using SolroNor.Source.Utils2.Forms;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>
    /// Страницы настройки контроллера: их .resx дают пункты, которые выбирают окна настройки,
    /// а вкладка "Параметры ТРК" показывает столько ТРК, сколько задано.
    /// </summary>
    public class ControllerConfigTests
    {
        [Fact]
        public void V1Rs485PageTakesTheStoredTypeFromItsResources()
        {
            var page = new ControllerSmartTrk485();
            // InitPanelTRK_smart485 selects the stored dispenser type and subtype by position.
            page.cbTypeTPK.SelectedIndex = 1;
            // The page's .resx must give at least two items, otherwise setting index 1 throws
            // ArgumentOutOfRangeException.
            page.cbSubTypeTRK.SelectedIndex = 1;
            Assert.Equal(2, page.cbTypeTPK.Items.Count);
            // The address list starts at "1", so index 9 holds "10".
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

        [Fact]
        public void TabSmartShowsTheFirstDispensersOfItsDevice()
        {
            var tab = new ControlTabSmart();
            for (int i = 0; i < 4; i++)
                tab.smart485Control.Add(new ControlControllerSmart485());
            tab.smartControl.Add(new ControlControllerSmart());
            tab.Device = ControlTabSmart.ControlDevice.Smart485;
            tab.CountDispenser = 3;
            // When tabs are shown, the only child is the TabControl.
            var tabs = Assert.IsType<TabControl>(Assert.Single(tab.Controls));
            Assert.Equal(3, tabs.TabPages.Count);
            // Tab page n holds the n-th control of the list for the chosen Device. The
            // smartControl entry is never shown for Smart485.
            Assert.Same(tab.smart485Control[2], tabs.TabPages[2].Controls[0]);
        }

        [Fact]
        public void TabSmartWithoutTabsShowsOneDispenser()
        {
            var tab = new ControlTabSmart();
            tab.smartGOControl.Add(new ControlControllerSmartGO());
            tab.Device = ControlTabSmart.ControlDevice.SmartGO;
            tab.CountDispenser = 1;
            // Without tabs, the first control of the device's list is put straight into the tab,
            // with no TabControl around it.
            tab.VisibleFalse();
            Assert.Same(tab.smartGOControl[0], Assert.Single(tab.Controls));
        }
    }
}
