/*
 * Keeps the FendevikDB passed to its constructor in a private property.
 */
using SolroNor.Data;

namespace SolroNor.Source.Config.Jornal
{
    public class XMLExportAddon
    {
        private const string empty = "";
        private FendevikDB DB { get; set; }
        public XMLExportAddon(FendevikDB db)
        {
            DB = db;
        }
    }
}
