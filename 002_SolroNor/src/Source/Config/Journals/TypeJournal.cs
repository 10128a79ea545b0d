/*
 * Holds the kinds of journal the Journal form can show.
 */
namespace SolroNor.Source.Config.Journals {
    public class TypeJournal {

        public enum TypesJournal
        {
            JournalConnect = 1,
        }
    }
}
