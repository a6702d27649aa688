/*
 * Shows image templates as a scrolling row of toggle buttons and reports clicks and mouse moves on
 * them to subscribers. AddItem uses CreateImage to render each source image and its name onto a
 * framed card, then puts the card on a ToggleButton inside the flow panel. Clicking a button
 * unchecks every other checked button, so at most one stays selected; clicking empty panel space
 * unchecks them all. Both cases raise OnButtonClick, and GetItems and GetSelectedItems read the
 * state straight from the panel's controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace GardeTia
{
    public partial class TemplatePane : UserControl
    {
        /// <summary>
        /// Raised with the hovered ToggleButton as sender and the button's own mouse arguments.
        /// </summary>
        public event MouseEventHandler OnButtonMouseOver;
        /// <summary>
        /// Raised with the clicked button as sender, or with this pane and null arguments after a
        /// click on empty space, so handlers must accept a null EventArgs.
        /// </summary>
        public event EventHandler OnButtonClick;

        public TemplatePane()
        {
            InitializeComponent();
        }

        public void AddItem(Image image, string TemplateName)
        {
            AddItem(image, TemplateName, null);
        }
        /// <summary>
        /// Tag is stored on the button so callers can map a selected button back to their own
        /// object. Layout is suspended while the button is added so the panel arranges itself once.
        /// A 100x80 image gives a 110x105 card and a 125x120 button.
        /// </summary>
        public void AddItem(Image image, string TemplateName, object Tag)
        {
            flImageContainer.SuspendLayout();
            Image finalImage=CreateImage(image,TemplateName);
            ToggleButton t=new ToggleButton();
            t.Width =finalImage.Width + 15;
            t.Height = finalImage.Height + 15;
            t.Image = finalImage;
            t.Tag = Tag;
            t.Text=TemplateName;
            t.Margin = new Padding(2);
            t.MouseMove += btnImage_MouseMove;
            t.Click += btnImage_Click;
            flImageContainer.Controls.Add(t);
            flImageContainer.ResumeLayout();
        }
        public void Clear()
        {
            flImageContainer.Controls.Clear();
        }

        private void btnImage_Click(object sender, EventArgs e)
        {
            // Only checked buttons other than the sender are cleared, which keeps the selection
            // single without touching the sender's state.
            foreach (ToggleButton t in GetSelectedItems())
            {
                if (t != sender)
                {
                    t.Checked = false;
                }
            }

            if (OnButtonClick != null)
            {
                OnButtonClick(sender, e);
            }
        }
        /// <summary>
        /// Redirects the colour to the flow panel, which fills the whole control, so the designer's
        /// BackColor assignment also lands on the panel.
        /// </summary>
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
        /// <summary>
        /// Pads the image by 10 pixels across and 25 down to leave room for the caption. The card
        /// gets a grey vertical gradient and a border inset by one pixel, the image is drawn at
        /// (5,5) and the name is centred below it. For an 80-pixel-high image, the text box starts
        /// at y = 87.
        /// </summary>
        private Image CreateImage(Image image,string templateName)
        {
            int width = image.Width + 10;
            int height = image.Height + 25;

            Bitmap bmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            bmp.SetResolution(96, 96);
            Graphics g = Graphics.FromImage(bmp);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            Rectangle borderRec=new Rectangle(1,1,width-2, height-2);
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

            // The source is copied into a new bitmap at 96 DPI so DrawImage paints it at its pixel
            // size rather than scaling by the source resolution.
            Bitmap imgOrig=new Bitmap(image);
            imgOrig.SetResolution(96, 96);
            g.DrawImage(imgOrig, 5, 5);
            imgOrig.Dispose();

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            g.DrawString(templateName, new Font("Arial", 8), new SolidBrush(Color.Black),new Rectangle(5, image.Height+7, width-5, height-2), sf);

            g.Dispose();

            return bmp;
        }

        /// <summary>
        /// Checks the button at that panel position without unchecking others or raising
        /// OnButtonClick. The cast holds because AddItem only ever adds ToggleButtons.
        /// </summary>
        public void SelectItem(int index)
        {
            ((ToggleButton)this.flImageContainer.Controls[index]).Checked=true;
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

            ToggleButton button;
            foreach (Control c in this.flImageContainer.Controls)
            {
                button = c as ToggleButton;
                if (button != null)
                {
                    if (button.Checked)
                    {
                        buttons.Add(button);
                    }
                }
            }

            return buttons;
        }

        private void btnImage_MouseMove(object sender, MouseEventArgs e)
        {
            if (OnButtonMouseOver != null)
            {
                OnButtonMouseOver(sender,e);
            }
        }

        /// <summary>
        /// Forwards panel mouse moves to the pane's own MouseMove so subscribers also get events
        /// over empty space.
        /// </summary>
        private void flImageContainer_MouseMove(object sender, MouseEventArgs e)
        {
            this.OnMouseMove(e);
        }

        /// <summary>
        /// A click that reaches the panel itself lands between buttons, so it clears the whole
        /// selection.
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
