/*
 * Draws an etched separator across the middle of the control as two one-pixel rows: a dark one at
 * half the height and a light one just below it. ResizeRedraw repaints it whenever the size
 * changes, so the line always spans the current width.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GardeTia
{
    /// <summary>
    /// A horizontal etched separator drawn across the middle of the control.
    /// </summary>
    public class NiceLine : UserControl
    {
        public NiceLine()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            // The line never takes focus or a tab stop, so keyboard navigation passes over it.
            SetStyle(ControlStyles.Selectable, false);
            this.TabStop = false;
            this.Size = new Size(200, 15);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // With the default height of 15, y is 7, so the rows are drawn at 7 and 8.
            int y = this.Height / 2;
            using (Pen dark = new Pen(SystemColors.ControlDark))
            {
                e.Graphics.DrawLine(dark, 0, y, this.Width - 1, y);
            }
            using (Pen light = new Pen(SystemColors.ControlLightLight))
            {
                e.Graphics.DrawLine(light, 0, y + 1, this.Width - 1, y + 1);
            }
        }
    }
}
