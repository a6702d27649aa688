/*
 * Shows a scrollable list of rating tiles, one per provider result for a movie or album. Each tile
 * is a ToggleButton holding a 310 by 40 bitmap with the year and title, the provider name at the
 * right, and the rating drawn as up to five stars followed by the text "x/10". AddItem draws that
 * bitmap with CreateImage, keeps the image file name on the bitmap's Tag and a ToggleButtonTagInfo
 * on the button's Tag, then adds the button to the flow panel. Clicking a tile unchecks the other
 * checked tiles and raises OnButtonClick with it, while clicking bare panel space unchecks all
 * tiles.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace GardeTia
{
    public partial class RatingPane : UserControl
    {
        #region event
        // declare an event delegate for mouse events happening on this control
        public event System.Windows.Forms.MouseEventHandler OnButtonMouseOver;
        /// <summary>
        /// Carries the clicked tile in PaneItemEventArgs, but the arguments are null when the click
        /// fell on bare panel space.
        /// </summary>
        public event PaneItemEventHandler OnButtonClick;

        #endregion

        public RatingPane()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The bitmap is a fixed 310 by 40 and the button adds 10 pixels each way, giving 320 by
        /// 50.
        /// </summary>
        public void AddItem(string ProviderName, MovieInfo mi, string sImageFilename)
        {
            // Layout is held until the new button is in place, so the panel arranges itself once.
            flImageContainer.SuspendLayout();

            System.Drawing.Image imgComposite = CreateImage(ProviderName, mi);
            // The file name rides on the image, since the button's Tag is used for the tag info.
            imgComposite.Tag = sImageFilename;

            ToggleButton btnImage = new ToggleButton();
            btnImage.Width = imgComposite.Width + 10;
            btnImage.Height = imgComposite.Height + 10;
            btnImage.Image = imgComposite;
            // SelectItem(ToggleButtonTagInfo) later matches tiles by the MovieInfo text of this
            // tag.
            btnImage.Tag = new ToggleButtonTagInfo(mi, ProviderName);
            btnImage.Margin = new Padding(2);
            btnImage.MouseMove += new MouseEventHandler(btnImage_MouseMove);
            btnImage.Click += new System.EventHandler(btnImage_Click);
            flImageContainer.Controls.Add(btnImage);
            flImageContainer.ResumeLayout();
        }

        /// <summary>
        /// Album form of the method above; only the drawing call and the tag contents differ.
        /// </summary>
        public void AddItem(string ProviderName, AlbumInfo ai, string sImageFilename)
        {
            flImageContainer.SuspendLayout();

            System.Drawing.Image imgComposite = CreateImage(ProviderName, ai);
            imgComposite.Tag = sImageFilename;

            ToggleButton btnImage = new ToggleButton();
            btnImage.Width = imgComposite.Width + 10;
            btnImage.Height = imgComposite.Height + 10;
            btnImage.Image = imgComposite;
            btnImage.Tag = new ToggleButtonTagInfo(ai, ProviderName);
            btnImage.Margin = new Padding(2);
            btnImage.MouseMove += new MouseEventHandler(btnImage_MouseMove);
            btnImage.Click += new System.EventHandler(btnImage_Click);
            flImageContainer.Controls.Add(btnImage);
            flImageContainer.ResumeLayout();
        }

        /// <summary>
        /// Every other checked tile is unchecked and the clicked one is left to the control, so no
        /// two tiles stay checked after a click.
        /// </summary>
        void btnImage_Click(object sender, System.EventArgs e)
        {
            foreach (ToggleButton btn in GetSelectedItems())
            {
                if (btn != sender)
                {
                    btn.Checked = false;
                }
            }
            // sender as ToggleButton gives null if the sender is not a ToggleButton.
            if (OnButtonClick != null) OnButtonClick(this, new PaneItemEventArgs(sender as ToggleButton));
        }

        public void EnsureVisible(Control c)
        {
            flImageContainer.ScrollControlIntoView(c);
        }

        /// <summary>
        /// Draws the gradient background with a grey border inset by one pixel, the bold "(year)
        /// title" at (2,2), and the provider name in parentheses on the same top row, then the
        /// rating on a second row starting at y = 20.
        /// </summary>
        private System.Drawing.Image CreateImage(string ProviderName, MovieInfo mi)
        {
            int iWidth = 310;
            int iHeight = 40;
            Bitmap imgComposite = new Bitmap(iWidth, iHeight, PixelFormat.Format32bppArgb);
            Graphics gfx = Graphics.FromImage(imgComposite);
            gfx.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle rect = new Rectangle(1, 1, iWidth - 2, iHeight - 2);
            using (LinearGradientBrush brush = new LinearGradientBrush(rect,
                Color.FromArgb(223, 236, 250), Color.FromArgb(250, 250, 250), LinearGradientMode.Vertical))
            {
                gfx.FillRectangle(brush, rect);
            }
            using (Pen pen = new Pen(Color.FromArgb(170, 170, 170)))
            {
                gfx.DrawRectangle(pen, rect);
            }
            gfx.DrawString("(" + mi.Year + ") " + mi.Title, new Font("Arial", 9, FontStyle.Bold), new SolidBrush(Color.Black), new Point(2, 2));

            // Far alignment pushes the provider text against the right end of a 307 pixel wide, 12
            // pixel high band that starts at x = 2.
            StringFormat rightFormat = new StringFormat();
            rightFormat.Alignment = StringAlignment.Far;
            gfx.DrawString("(" + ProviderName + ")",
                new Font("Arial", 8), new SolidBrush(Color.Black), new Rectangle(2, 2, iWidth - 3, 12), rightFormat);

            // An empty Rating draws neither stars nor rating text; otherwise Rating must be a
            // number in invariant-culture form such as "7.5", or double.Parse throws.
            if (mi.Rating.Length > 0)
            {
                int iWidthStart = 5;
                int iHeightStart = 20;

                // The star picture is read from the icon folder for each tile and disposed once
                // the stars are drawn; a missing file makes Image.FromFile throw.
                Image fullStar = Image.FromFile(System.IO.Path.Combine(AppConfig.Instance.PathIcons, "star.png"));
                // Halving turns the rating out of 10 into a count of stars, so "10" gives 5 and
                // "7.5" gives 3.75.
                double dblRating = double.Parse(mi.Rating, System.Globalization.CultureInfo.InvariantCulture) / 2;
                // Draws a full star while more than one star remains and a left-hand slice for the
                // last fraction. For "7.5", steps one to three draw full stars and leave 0.75,
                // then step four draws three quarters of a star and stops. For "10", four full
                // stars leave exactly 1.0, which is not below 1, so the fifth star is full too.
                for (int i = 0; i < 5; i++)
                {
                    int iDrawWidth = fullStar.Width;
                    if (dblRating < 1)
                    {
                        // The cast truncates: for a star 16 pixels wide, 0.75 gives 12 pixels, and
                        // a rating of 0 gives a width of 0, so nothing is drawn.
                        iDrawWidth = (int)(fullStar.Width * dblRating);
                    }
                    gfx.DrawImage(fullStar, new Rectangle(iWidthStart, iHeightStart, iDrawWidth, fullStar.Height),
                        new Rectangle(0, 0, iDrawWidth, fullStar.Height), GraphicsUnit.Pixel);

                    // Stopping here leaves iWidthStart at the right edge of the last drawn part; a
                    // rating above 10 never gets here, and the loop simply ends after five full
                    // stars.
                    if (dblRating <= 1)
                    {
                        iWidthStart += iDrawWidth;
                        break;
                    }
                    else
                    {
                        iWidthStart += fullStar.Width;
                        dblRating--;
                    }
                }

                fullStar.Dispose();

                string strRating = mi.Rating + "/10";
                // The rating text goes 5 pixels after the last star, on the same row.
                gfx.DrawString(strRating, new Font("Arial", 9), new SolidBrush(Color.Black), new Point(iWidthStart + 5, iHeightStart));
            }

            // Only the Graphics is released; the bitmap is returned to become the tile's image.
            gfx.Dispose();

            return imgComposite;
        }

        /// <summary>
        /// Same drawing as the movie version, reading year, title and rating from the album.
        /// </summary>
        private System.Drawing.Image CreateImage(string ProviderName, AlbumInfo ai)
        {
            int iWidth = 310;
            int iHeight = 40;
            Bitmap imgComposite = new Bitmap(iWidth, iHeight, PixelFormat.Format32bppArgb);
            Graphics gfx = Graphics.FromImage(imgComposite);
            gfx.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle rect = new Rectangle(1, 1, iWidth - 2, iHeight - 2);
            using (LinearGradientBrush brush = new LinearGradientBrush(rect,
                Color.FromArgb(223, 236, 250), Color.FromArgb(250, 250, 250), LinearGradientMode.Vertical))
            {
                gfx.FillRectangle(brush, rect);
            }
            using (Pen pen = new Pen(Color.FromArgb(170, 170, 170)))
            {
                gfx.DrawRectangle(pen, rect);
            }
            gfx.DrawString("(" + ai.Year + ") " + ai.Title, new Font("Arial", 9, FontStyle.Bold), new SolidBrush(Color.Black), new Point(2, 2));

            StringFormat rightFormat = new StringFormat();
            rightFormat.Alignment = StringAlignment.Far;
            gfx.DrawString("(" + ProviderName + ")",
                new Font("Arial", 8), new SolidBrush(Color.Black), new Rectangle(2, 2, iWidth - 3, 12), rightFormat);

            if (ai.Rating.Length > 0)
            {
                int iWidthStart = 5;
                int iHeightStart = 20;

                Image fullStar = Image.FromFile(System.IO.Path.Combine(AppConfig.Instance.PathIcons, "star.png"));
                double dblRating = double.Parse(ai.Rating, System.Globalization.CultureInfo.InvariantCulture) / 2;
                for (int i = 0; i < 5; i++)
                {
                    int iDrawWidth = fullStar.Width;
                    if (dblRating < 1)
                    {
                        iDrawWidth = (int)(fullStar.Width * dblRating);
                    }
                    gfx.DrawImage(fullStar, new Rectangle(iWidthStart, iHeightStart, iDrawWidth, fullStar.Height),
                        new Rectangle(0, 0, iDrawWidth, fullStar.Height), GraphicsUnit.Pixel);

                    if (dblRating <= 1)
                    {
                        iWidthStart += iDrawWidth;
                        break;
                    }
                    else
                    {
                        iWidthStart += fullStar.Width;
                        dblRating--;
                    }
                }

                fullStar.Dispose();

                string strRating = ai.Rating + "/10";
                gfx.DrawString(strRating, new Font("Arial", 9), new SolidBrush(Color.Black), new Point(iWidthStart + 5, iHeightStart));
            }

            gfx.Dispose();

            return imgComposite;
        }

        public void Clear()
        {
            // The removed tiles and the images drawn for them are released, as nothing else holds them.
            foreach (ToggleButton btn in GetItems())
            {
                // GetItems hands back a separate list, so disposing a button, which takes it out
                // of the panel, leaves this loop intact.
                btn.Dispose();
                btn.Image.Dispose();
            }
            // Also removes any control that is not a ToggleButton, which the loop above skips.
            flImageContainer.Controls.Clear();
        }

        /// <summary>
        /// Unchecks every tile without raising OnButtonClick itself; the cast requires that the
        /// panel hold only ToggleButtons.
        /// </summary>
        public void ClearAllItems()
        {
            foreach (Control ctrl in flImageContainer.Controls)
            {
                ((ToggleButton)ctrl).Checked = false;
            }
        }

        /// <summary>
        /// Only the first tile whose tag has the same MovieInfo text as tagInfo is checked; the
        /// rest are left as they were.
        /// </summary>
        public void SelectItem(ToggleButtonTagInfo tagInfo)
        {
            foreach (Control ctrl in flImageContainer.Controls)
            {
                ToggleButton ptrn = (ToggleButton)ctrl;
                if (((ToggleButtonTagInfo)ptrn.Tag).MovieInfo.ToString() == tagInfo.MovieInfo.ToString())
                {
                    ptrn.Checked = true;
                    break;
                }
            }
        }

        /// <summary>
        /// index follows the order in which tiles were added; a value out of range throws from the
        /// Controls indexer.
        /// </summary>
        public void SelectItem(int index)
        {
            ((ToggleButton)flImageContainer.Controls[index]).Checked = true;
        }

        /// <summary>
        /// Returns a fresh list on each call, so callers may change the panel while looping over
        /// it.
        /// </summary>
        public List<ToggleButton> GetItems()
        {
            List<ToggleButton> btns = new List<ToggleButton>();
            ToggleButton btn = null;
            foreach (Control ctrl in flImageContainer.Controls)
            {
                btn = ctrl as ToggleButton;
                if (btn != null)
                {
                    btns.Add(btn);
                }
            }
            return btns;
        }

        /// <summary>
        /// Checked tiles come back in panel order; after a click there is at most one unless
        /// SelectItem checked more.
        /// </summary>
        public List<ToggleButton> GetSelectedItems()
        {
            List<ToggleButton> btns = new List<ToggleButton>();
            ToggleButton btn = null;
            foreach (Control ctrl in flImageContainer.Controls)
            {
                btn = ctrl as ToggleButton;
                if (btn != null && btn.Checked)
                {
                    btns.Add(btn);
                }
            }
            return btns;
        }

        /// <summary>
        /// The tile is passed on as sender so handlers know which tile is under the mouse.
        /// </summary>
        private void btnImage_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (OnButtonMouseOver != null) OnButtonMouseOver(sender, e);
        }

        /// <summary>
        /// Re-raises the move as this control's own MouseMove; the panel fills the control from
        /// (0,0), so the positions agree.
        /// </summary>
        private void flImageContainer_MouseMove(object sender, MouseEventArgs e)
        {
            OnMouseMove(e);
        }

        /// <summary>
        /// A click on bare panel space, rather than on a tile, drops the whole selection.
        /// </summary>
        private void flImageContainer_MouseClick(object sender, MouseEventArgs e)
        {
            foreach (ToggleButton btn in GetItems())
            {
                btn.Checked = false;
            }

            if (OnButtonClick != null) OnButtonClick(this, null);
        }
    }
}
