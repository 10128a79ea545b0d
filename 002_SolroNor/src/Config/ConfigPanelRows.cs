using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolroNor.Config
{
    /// <summary>
    /// Раскладка страниц настройки контроллера: подпись и поле строка за строкой.
    /// Список с пунктами (items не null) выбирается по индексу, без пунктов вводится текстом.
    /// </summary>
    internal static class ConfigPanelRows
    {
        public static T Row<T>(Control parent, object caption, T control, object[] items = null) where T : Control
        {
            int y = 10;
            foreach (Control c in parent.Controls) y = Math.Max(y, c.Bottom + 6);
            if (parent is GroupBox && y < 20) y = 20;
            Label label = caption as Label ?? (caption != null ? new Label() { Text = (string)caption } : null);
            if (label != null)
            {
                label.AutoSize = true;
                label.Location = new Point(10, y + 3);
                parent.Controls.Add(label);
            }
            control.Location = new Point(label != null ? 230 : 10, y);
            if (control is ComboBox || control is TextBox || control is NumericUpDown) control.Width = 200;
            else if (control is CheckBox || control is Label) control.AutoSize = true;
            ComboBox cb = control as ComboBox;
            if (cb != null)
            {
                cb.DropDownStyle = items != null ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
                if (items != null) cb.Items.AddRange(items);
            }
            parent.Controls.Add(control);
            return control;
        }

        /// <summary>
        /// Группа под предыдущими строками, по размеру своих полей
        /// </summary>
        public static GroupBox Group(Control parent, GroupBox group, string text)
        {
            int w = 0, h = 0;
            foreach (Control c in group.Controls) { w = Math.Max(w, c.Right); h = Math.Max(h, c.Bottom); }
            group.Text = text;
            group.Size = new Size(w + 10, h + 10);
            return Row(parent, null, group);
        }

        public static object[] Numbers(int from, int to)
        {
            object[] items = new object[to - from + 1];
            for (int i = from; i <= to; i++) items[i - from] = i.ToString();
            return items;
        }
    }
}
