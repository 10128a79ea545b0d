/*
 * Holds a section's balance figures as public fields with no logic. Every field starts at zero.
 */
using BLToolkit.Data.DataProvider;
using BLToolkit.Mapping;
using BLToolkit.Reflection.Emit;
using BLToolkit.TypeBuilder;

namespace SolroNor.Data
{
  public class SectionBalance
  {
    public int _useBalance;
    public decimal _balanceInvoice;
    public decimal _balanceReal;
    public int _volumeLowInvoice;
    public int _volumeDelta;
    public int _reserv3;
    public int _reserv4;

  }
}
