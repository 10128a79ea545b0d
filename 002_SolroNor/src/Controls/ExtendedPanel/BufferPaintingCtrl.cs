/*
 * Panel base class whose protected constructor turns on user painting, painting entirely in
 * WM_PAINT and double buffering, then calls UpdateStyles so subclasses start with them.
 */
using System.Windows.Forms;

namespace SolroNor.Controls.ExtendedPanel
{
    public class BufferPaintingCtrl : Panel
    {
        protected BufferPaintingCtrl()
        {
            SetStyle(
                ControlStyles.UserPaint
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.DoubleBuffer
                | ControlStyles.OptimizedDoubleBuffer,
                true);
            UpdateStyles();
        }
    }
}
