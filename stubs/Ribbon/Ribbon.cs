// Stand-in for the RibbonWinForms library (Ribbon, RibbonTab, RibbonPanel, RibbonButton, RibbonLabel,
// RibbonOrbMenuItem ... in namespace System.Windows.Forms), which is not served. Only the members SolroNor uses.
// A plain control: one page per tab, a group box per panel, a button per item with its text; a button raises
// its item's Click. Images, themes and the orb menu are kept as values and not drawn.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace System.Windows.Forms
{
    public enum RibbonElementSizeMode { None, Overflow, DropDown, Compact, Medium, Large }
    public enum RibbonArrowDirection { Up, Down, Right, Left }
    public enum RibbonButtonStyle { Normal, DropDown, SplitDropDown, DropDownListItem }
    public enum RibbonWindowMode { InsideWindow, NonClientAreaCustomDrawn, NonClientAreaGlass }
    public enum RibbonOrbStyle { Office_2007, Office_2010, Office_2013 }
    public enum RibbonTheme { Normal, Blue, Green, Purple, JellyBelly, Halloween, Black }

    /// <summary>Element of a panel: its text, images, state and Click.</summary>
    public abstract class RibbonItem : Component
    {
        public enum RibbonItemTextAlignment { Left, Center, Right }

        private string _text = string.Empty;
        private bool _enabled = true, _visible = true, _checked;
        internal ButtonBase View;

        public string Name { get; set; }
        public string ToolTip { get; set; }
        public string Value { get; set; }
        public Image Image { get; set; }
        public Image SmallImage { get; set; }
        public Image LargeImage { get; set; }
        public RibbonElementSizeMode MaxSizeMode { get; set; }
        public RibbonElementSizeMode MinSizeMode { get; set; }
        public RibbonItemTextAlignment TextAlignment { get; set; }

        public event EventHandler Click;

        public string Text
        {
            get => _text;
            set { _text = value ?? string.Empty; if (View != null) View.Text = _text; }
        }

        public bool Enabled
        {
            get => _enabled;
            set { _enabled = value; if (View != null) View.Enabled = value; }
        }

        public bool Visible
        {
            get => _visible;
            set { _visible = value; if (View != null) View.Visible = value; }
        }

        public bool Checked
        {
            get => _checked;
            set { _checked = value; if (View is CheckBox box) box.Checked = value; }
        }

        public void PerformClick() => OnClick(EventArgs.Empty);

        protected virtual void OnClick(EventArgs e) => Click?.Invoke(this, e);

        internal virtual ButtonBase CreateView()
        {
            var box = new CheckBox { Appearance = Appearance.Button, AutoCheck = false, AutoSize = true, Checked = _checked };
            box.Click += (s, e) => OnClick(e);
            return box;
        }
    }

    public class RibbonButton : RibbonItem
    {
        public RibbonButtonStyle Style { get; set; }
        public RibbonArrowDirection DropDownArrowDirection { get; set; }
        public bool DrawDropDownIconsBar { get; set; }
        public bool DropDownResizable { get; set; }
    }

    public class RibbonOrbMenuItem : RibbonButton
    {
    }

    public class RibbonLabel : RibbonItem
    {
        internal override ButtonBase CreateView()
        {
            return new Button { AutoSize = true, FlatStyle = FlatStyle.Flat, Enabled = false };
        }
    }

    public class RibbonItemCollection : Collection<RibbonItem>
    {
    }

    /// <summary>Named group of items on a tab.</summary>
    public class RibbonPanel : Component
    {
        private string _text = string.Empty;
        private bool _enabled = true, _visible = true;
        internal GroupBox View;

        public string Name { get; set; }
        public Image Image { get; set; }
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();

        public string Text
        {
            get => _text;
            set { _text = value ?? string.Empty; if (View != null) View.Text = _text; }
        }

        public bool Enabled
        {
            get => _enabled;
            set { _enabled = value; if (View != null) View.Enabled = value; }
        }

        public bool Visible
        {
            get => _visible;
            set { _visible = value; if (View != null) View.Visible = value; }
        }
    }

    public class RibbonTab : Component
    {
        private string _text = string.Empty;
        internal TabPage View;

        public string Name { get; set; }
        public Collection<RibbonPanel> Panels { get; } = new Collection<RibbonPanel>();

        public string Text
        {
            get => _text;
            set { _text = value ?? string.Empty; if (View != null) View.Text = _text; }
        }
    }

    public class RibbonOrbDropDown
    {
        public int BorderRoundness { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public string Name { get; set; }
        public int TabIndex { get; set; }
        public Collection<RibbonItem> MenuItems { get; } = new Collection<RibbonItem>();
    }

    public class RibbonQuickAccessToolbar
    {
        public RibbonElementSizeMode MaxSizeMode { get; set; }
        public RibbonElementSizeMode MinSizeMode { get; set; }
    }

    /// <summary>The ribbon: its tabs are laid out as pages once the control gets its window.</summary>
    public class Ribbon : Control
    {
        private readonly TabControl _pages = new TabControl { Dock = DockStyle.Fill };

        public Ribbon()
        {
            Controls.Add(_pages);
            Dock = DockStyle.Top;
            Height = 165;
        }

        public Collection<RibbonTab> Tabs { get; } = new Collection<RibbonTab>();
        public RibbonOrbDropDown OrbDropDown { get; } = new RibbonOrbDropDown();
        public RibbonQuickAccessToolbar QuickAccessToolbar { get; } = new RibbonQuickAccessToolbar();
        public RibbonWindowMode BorderMode { get; set; }
        public bool CaptionBarVisible { get; set; }
        public bool Minimized { get; set; }
        public Image OrbImage { get; set; }
        public RibbonOrbStyle OrbStyle { get; set; }
        public bool OrbVisible { get; set; }
        public Font RibbonTabFont { get; set; }
        public int TabSpacing { get; set; }
        public RibbonTheme ThemeColor { get; set; }
        public bool UseAlwaysStandardTheme { get; set; }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Pages are built only once, when the handle is first created, so tabs, panels or
            // items added afterwards never appear in this stub; the RibbonWinForms ribbon lays its
            // collections out again whenever they change.
            if (_pages.TabPages.Count == 0)
                BuildPages();
        }

        private void BuildPages()
        {
            foreach (RibbonTab tab in Tabs)
            {
                tab.View = new TabPage(tab.Text);
                var row = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
                foreach (RibbonPanel panel in tab.Panels)
                {
                    panel.View = new GroupBox { Text = panel.Text, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Visible = panel.Visible, Enabled = panel.Enabled };
                    panel.View.MinimumSize = new Size(TextRenderer.MeasureText(panel.Text, Font).Width + 16, 0);
                    // columns of three items, side by side
                    var items = new FlowLayoutPanel { Location = new Point(3, 16), AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false };
                    FlowLayoutPanel column = null;
                    foreach (RibbonItem item in panel.Items)
                    {
                        // Items are stacked three to a column whatever their size mode, and their
                        // images are not drawn; RibbonWinForms sizes each item from its
                        // MinSizeMode and MaxSizeMode and draws its images.
                        if (column == null || column.Controls.Count == 3)
                        {
                            column = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, FlowDirection = FlowDirection.TopDown, WrapContents = false, Margin = Padding.Empty };
                            items.Controls.Add(column);
                        }
                        item.View = item.CreateView();
                        item.View.Text = item.Text;
                        item.View.Enabled = item.Enabled;
                        item.View.Visible = item.Visible;
                        column.Controls.Add(item.View);
                    }
                    panel.View.Controls.Add(items);
                    row.Controls.Add(panel.View);
                }
                tab.View.Controls.Add(row);
                _pages.TabPages.Add(tab.View);
            }
        }
    }
}
