/*
 * Owner-painted list box whose items are exListBoxItem objects. The constructors store fonts, an
 * image size and a StringFormat, and set ItemHeight from the image height plus the vertical
 * margin. With UserPaint on, OnPaint draws each item: it walks every item whose rectangle meets
 * the clip rectangle and passes it to OnDrawItem. OnDrawItem hands the fonts, format and size to
 * the item's own drawItem.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SolroNor.Controls.ListBox
{
    public class exListBox : System.Windows.Forms.ListBox
    {
        private Size _imageSize;
        private StringFormat _fmt;
        private Font _titleFont;
        private Font _detailsFont;
        public exListBox(Font titleFont, Font detailsFont, Size imageSize, StringAlignment aligment, StringAlignment lineAligment)
        {
            this.SetStyle(
                    ControlStyles.UserPaint, true);
            this.SetStyle(
                    ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(
                    ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);

            _titleFont = titleFont;
            _detailsFont = detailsFont;
            _imageSize = imageSize;
            // Item height is the icon height plus top and bottom margin, e.g. a 32 px image with
            // the default 3 px margins gives 38 px.
            this.ItemHeight = _imageSize.Height + this.Margin.Vertical;
            _fmt = new StringFormat();
            _fmt.Alignment = aligment;
            _fmt.LineAlignment = lineAligment;
        }

        /// <summary>
        /// Uses a 32x32 image size, Near alignment on both axes and two sizes of one font family.
        /// </summary>
        public exListBox()
        {
            _imageSize = new Size(32, 32);
            this.ItemHeight = _imageSize.Height + this.Margin.Vertical;
            _fmt = new StringFormat();
            _fmt.Alignment = StringAlignment.Near;
            _fmt.LineAlignment = StringAlignment.Near;
            _titleFont = new Font("TT Prosto Sans Light", 12, FontStyle.Regular);
            _detailsFont = new Font("TT Prosto Sans Light", 10, FontStyle.Regular);
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint |
                System.Windows.Forms.ControlStyles.ResizeRedraw |
                System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            this.DoubleBuffered = true;
    }


        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            try
            {
                // Any exception while drawing is swallowed, so one bad entry, such as an item that
                // is not an exListBoxItem, leaves its row blank instead of stopping the paint.
                if (Items.Count > 0)
                {
                    exListBoxItem itm = (exListBoxItem)this.Items[e.Index];
                    Console.WriteLine(e.Index);
                    itm.drawItem(e, this.Margin, _titleFont, _detailsFont, _fmt, _imageSize);
                    base.OnDrawItem(e);
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// UserPaint is set, so this replaces the native list drawing. Items outside the clip
        /// rectangle are skipped.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Region iRegion = new Region(e.ClipRectangle);

            if (this.Items.Count > 0)
            {
                for (int i = 0; i < this.Items.Count; ++i)
                {
                    System.Drawing.Rectangle irect = GetItemRectangle(i);
                    if (e.ClipRectangle.IntersectsWith(irect))
                    {
                        // An item counts as selected by SelectedIndex in single mode and by
                        // SelectedIndices in both multi modes. With SelectionMode.None every item
                        // is drawn in the Default state.
                        if ((this.SelectionMode == SelectionMode.One && this.SelectedIndex == i)
                        || (this.SelectionMode == SelectionMode.MultiSimple && this.SelectedIndices.Contains(i))
                        || (this.SelectionMode == SelectionMode.MultiExtended && this.SelectedIndices.Contains(i)))
                        {
                            OnDrawItem(new DrawItemEventArgs
                            (e.Graphics, this.Font, irect, i, DrawItemState.Selected, this.ForeColor, this.BackColor));
                        }
                        else
                        {
                            OnDrawItem(new DrawItemEventArgs
                            (e.Graphics, this.Font, irect, i, DrawItemState.Default, this.ForeColor, this.BackColor));
                        }
                        iRegion.Complement(irect);
                    }
                }
            }

            // Raises the Paint event for any outside handlers after the items are drawn.
            base.OnPaint(e);
        }
    }
}
