/*
 * Numbered variant of a menu node that carries a page number and records, on each child, the value
 * of the node that contains it.
 */
namespace SolroNor.TelegramBot
{
    using System.Collections.Generic;
    using System.Linq;

    internal class MenuButtonNumberModel : MenuButtonModel
    {
        public MenuButtonNumberModel(
            string text,
            int numberPage,
            string value = null,
            IEnumerable<MenuButtonNumberModel> childrenItems = null) : base(text, value)
        {
            this.NumberPage = numberPage;
            var items = childrenItems?.ToList();
            // Children with a null parent value get an empty string instead. Each child is tagged
            // before the list is stored.
            items?.ForEach(
                x => x.ParentItemValue = value ?? string.Empty);

            // This property hides the base ChildrenItems. The base constructor gets no children,
            // so the list is null when read through a MenuButtonModel reference.
            this.ChildrenItems = items;
        }

        public List<MenuButtonNumberModel> ChildrenItems { get; }

        public int NumberPage { get; }

        public string ParentItemValue { get; private set; }
    }
}
