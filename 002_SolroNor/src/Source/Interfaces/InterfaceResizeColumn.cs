/*
 * Contract for sizing DataGridView columns: SizesColumns returns widths, alongside MessageID and
 * ArrMaxLength arrays and a property count.
 */
using System.Windows.Forms;

namespace SolroNor.Source.Interfaces {
    internal interface InterfaceResizeColumn {
        int CountProperties { get; }
        long[] MessageID { get; set; }
        long[] ArrMaxLength { get; set; }
        DataGridView DataGridView { get; set; }
        BindingSource BindingSource { get; set; }

        int[] SizesColumns();
    }
}
