using System.ComponentModel;
using System.Resources;

namespace SolroNor.Source.Config.Journals.JournalResource {
    /// <summary>
    /// Заголовок столбца журнала по ключу (HeaderJournalConst) из ресурсов журналов; без перевода показывается сам ключ.
    /// </summary>
    public class LocalizedDisplayNameAttributeJournal : DisplayNameAttribute {
        private static readonly ResourceManager _locHeader = new ResourceManager(typeof(LocalizedDisplayNameAttributeJournal));

        public LocalizedDisplayNameAttributeJournal(string displayNameKey) : base(displayNameKey) { }

        public override string DisplayName {
            get { return _locHeader.GetString(base.DisplayName) ?? base.DisplayName; }
        }
    }
}
