/*
 * Immutable menu tree node: a button caption, an optional value, and an optional child list copied
 * into a new List, or left null when no children are given.
 */
namespace SolroNor.TelegramBot
{
    using System.Collections.Generic;
    using System.Linq;

    public class MenuButtonModel
    {
        public MenuButtonModel(string text, string value = null, IEnumerable<MenuButtonModel> childrenItems = null)
        {
            this.Text = text;
            this.Value = value;
            // A null argument leaves ChildrenItems null rather than empty.
            this.ChildrenItems = childrenItems?.ToList();
        }

        public string Text { get; }
       

        public string Value { get; }

        public List<MenuButtonModel> ChildrenItems { get; }
    }
}
