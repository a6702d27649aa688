using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace GardeTia
{
    /// <summary>
    /// The fan-art pane: one toggle button per backdrop thumbnail, at most one selected. Each
    /// button's Tag is the BackDrop it shows.
    /// </summary>
    public partial class BackDropPane : UserControl
    {
        public event MouseEventHandler OnButtonMouseOver;
        /// <summary>
        /// Raised with a null event-args object when the empty panel area is clicked.
        /// </summary>
        public event PaneItemEventHandler OnButtonClick;

        /// <summary>
        /// Thumbnails wider than this are scaled down to it, keeping their aspect ratio.
        /// </summary>
        private const int MaxThumbWidth = 160;

        public BackDropPane()
        {
            InitializeComponent();
        }

        public void AddItem(Image image, string caption, BackDrop tag)
        {
            flImageContainer.SuspendLayout();
            Image finalImage = CreateImage(image, caption);
            ToggleButton t = new ToggleButton();
            t.Width = finalImage.Width + 15;
            t.Height = finalImage.Height + 15;
            t.Image = finalImage;
            t.Tag = tag;
            t.Text = caption;
            t.Margin = new Padding(2);
            t.MouseMove += btnImage_MouseMove;
            t.Click += btnImage_Click;
            flImageContainer.Controls.Add(t);
            flImageContainer.ResumeLayout();
        }

        public void Clear()
        {
            // The removed tiles and the images drawn for them are released, as nothing else holds them.
            foreach (ToggleButton t in GetItems())
            {
                t.Dispose();
                t.Image.Dispose();
            }
            flImageContainer.Controls.Clear();
        }

        private void btnImage_Click(object sender, EventArgs e)
        {
            // Unchecks every other checked button so at most one stays selected.
            foreach (ToggleButton t in GetSelectedItems())
            {
                if (t != sender)
                {
                    t.Checked = false;
                }
            }

            if (OnButtonClick != null)
            {
                OnButtonClick(this, new PaneItemEventArgs(sender as ToggleButton));
            }
        }

        public override Color BackColor
        {
            get
            {
                return flImageContainer.BackColor;
            }
            set
            {
                flImageContainer.BackColor = value;
            }
        }

        public void EnsureVisible(Control c)
        {
            flImageContainer.ScrollControlIntoView(c);
        }

        private Image CreateImage(Image image, string caption)
        {
            int thumbWidth = image.Width;
            int thumbHeight = image.Height;
            if (thumbWidth > MaxThumbWidth)
            {
                thumbHeight = thumbHeight * MaxThumbWidth / thumbWidth;
                thumbWidth = MaxThumbWidth;
            }

            // 5 px on each side of the thumbnail, and 25 px below it for the caption.
            int width = thumbWidth + 10;
            int height = thumbHeight + 25;

            Bitmap bmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            bmp.SetResolution(96, 96);
            Graphics g = Graphics.FromImage(bmp);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            Rectangle borderRec = new Rectangle(1, 1, width - 2, height - 2);
            using (var lgb = new System.Drawing.Drawing2D.LinearGradientBrush(borderRec,
                Color.FromArgb(200, 200, 200),
                Color.FromArgb(250, 250, 250),
                System.Drawing.Drawing2D.LinearGradientMode.Vertical))
            {
                g.FillRectangle(lgb, borderRec);
            }

            using (Pen pen = new Pen(Color.FromArgb(170, 170, 170)))
            {
                g.DrawRectangle(pen, borderRec);
            }

            g.DrawImage(image, new Rectangle(5, 5, thumbWidth, thumbHeight));

            using (StringFormat sf = new StringFormat())
            using (Font font = new Font("Arial", 8))
            {
                sf.Alignment = StringAlignment.Center;
                sf.Trimming = StringTrimming.EllipsisCharacter;
                sf.FormatFlags = StringFormatFlags.NoWrap;
                g.DrawString(caption, font, Brushes.Black, new RectangleF(5, thumbHeight + 7, width - 10, height - thumbHeight - 9), sf);
            }

            g.Dispose();

            return bmp;
        }

        /// <summary>
        /// Sets the check directly; other buttons keep their state and OnButtonClick is not raised.
        /// </summary>
        public void SelectItem(int index)
        {
            ((ToggleButton)this.flImageContainer.Controls[index]).Checked = true;
        }

        public List<ToggleButton> GetItems()
        {
            List<ToggleButton> buttons = new List<ToggleButton>();

            ToggleButton button;
            foreach (Control c in this.flImageContainer.Controls)
            {
                button = c as ToggleButton;
                if (button != null)
                {
                    buttons.Add(button);
                }
            }

            return buttons;
        }

        public List<ToggleButton> GetSelectedItems()
        {
            List<ToggleButton> buttons = new List<ToggleButton>();

            foreach (ToggleButton button in GetItems())
            {
                if (button.Checked)
                {
                    buttons.Add(button);
                }
            }

            return buttons;
        }

        private void btnImage_MouseMove(object sender, MouseEventArgs e)
        {
            if (OnButtonMouseOver != null)
            {
                OnButtonMouseOver(sender, e);
            }
        }

        private void flImageContainer_MouseMove(object sender, MouseEventArgs e)
        {
            this.OnMouseMove(e);
        }

        /// <summary>
        /// A click on empty panel space clears every selection and reports a null item.
        /// </summary>
        private void flImageContainer_MouseClick(object sender, MouseEventArgs e)
        {
            foreach (ToggleButton t in GetItems())
            {
                t.Checked = false;
            }

            if (OnButtonClick != null)
            {
                OnButtonClick(this, null);
            }
        }
    }
}
