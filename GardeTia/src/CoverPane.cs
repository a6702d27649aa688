/*
 * Shows a scrollable strip of selectable tiles, one per movie or album cover candidate. Each tile
 * is a ToggleButton whose image is a bitmap drawn here from the cover picture plus the title,
 * year, provider name and the given width and height. AddItem draws that bitmap with CreateImage,
 * keeps the image file name on the bitmap's Tag and a ToggleButtonTagInfo on the button's Tag,
 * then adds the button to the flow panel. Clicking a tile unchecks every other checked tile and
 * raises OnButtonClick with it, while clicking bare panel space unchecks all tiles. Clear disposes
 * the tiles and their images.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace GardeTia
{
    public partial class CoverPane : UserControl
    {
        #region event
        // declare an event delegate for mouse events happening on this control
        public event System.Windows.Forms.MouseEventHandler OnButtonMouseOver;
        /// <summary>
        /// Raised with PaneItemEventArgs for the clicked tile, or with null arguments when the bare
        /// panel is clicked, so handlers must allow for null.
        /// </summary>
        public event PaneItemEventHandler OnButtonClick;

        #endregion

        public CoverPane()
        {
            InitializeComponent();
        }

        /// <summary>
        /// width and height do not size the tile; they are only printed on it as text. The bitmap
        /// is a fixed 230 by 110 and the button is 10 pixels larger each way, 240 by 120.
        /// </summary>
        public void AddItem(System.Drawing.Image image, MovieInfo mi, IMovieProviderExt mp, int width, int height, string sImageFilename)
        {
            // Layout is held until the button has been added, so the flow panel arranges itself
            // once per call instead of after each property change.
            flImageContainer.SuspendLayout();

            System.Drawing.Image imgComposite = CreateImage(image, mi, mp, width, height);
            // The file name travels on the image, because the button's own Tag is taken by the tag
            // info set below.
            imgComposite.Tag = sImageFilename;

            ToggleButton btnImage = new ToggleButton();
            btnImage.Width = imgComposite.Width + 10;
            btnImage.Height = imgComposite.Height + 10;
            btnImage.Image = imgComposite;
            // SelectItem(ToggleButtonTagInfo) later finds tiles by comparing this object's
            // MovieInfo text.
            btnImage.Tag = new ToggleButtonTagInfo(mi, mp.Name);
            btnImage.Margin = new Padding(2);
            btnImage.MouseMove += new MouseEventHandler(btnImage_MouseMove);
            btnImage.Click += new System.EventHandler(btnImage_Click);
            flImageContainer.Controls.Add(btnImage);
            flImageContainer.ResumeLayout();
        }

        /// <summary>
        /// Album form of the method above, with the same tile and button sizes, drawn by the album
        /// CreateImage.
        /// </summary>
        public void AddItem(System.Drawing.Image image, AlbumInfo ai, IMusicProvider mp, int width, int height, string sImageFilename)
        {
            flImageContainer.SuspendLayout();

            System.Drawing.Image imgComposite = CreateImage(image, ai, mp, width, height);
            imgComposite.Tag = sImageFilename;

            ToggleButton btnImage = new ToggleButton();
            btnImage.Width = imgComposite.Width + 10;
            btnImage.Height = imgComposite.Height + 10;
            btnImage.Image = imgComposite;
            btnImage.Tag = new ToggleButtonTagInfo(ai, mp.Name);
            btnImage.Margin = new Padding(2);
            btnImage.MouseMove += new MouseEventHandler(btnImage_MouseMove);
            btnImage.Click += new System.EventHandler(btnImage_Click);
            flImageContainer.Controls.Add(btnImage);
            flImageContainer.ResumeLayout();
        }

        /// <summary>
        /// The clicked button is skipped and its own state is left to the control; each other
        /// checked tile is cleared, so after a click no other tile stays checked.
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
            // sender as ToggleButton yields null if the sender is some other kind of object.
            if (OnButtonClick != null) OnButtonClick(this, new PaneItemEventArgs(sender as ToggleButton));
        }

        /// <summary>
        /// Draws on a fixed 230 by 110 canvas: a vertical gradient with a grey border, the cover
        /// unscaled at (5,5), and a text column starting 10 pixels right of the cover. Text rows
        /// sit at y = 5, 20, 35, 50, 70 and 85; for example a cover 100 pixels wide puts the text
        /// at x = 110. Any part of a cover larger than the canvas is cut off.
        /// </summary>
        private System.Drawing.Image CreateImage(System.Drawing.Image image, MovieInfo mi, IMovieProviderExt mp,
            int orgWidth, int orgHeight)
        {
            int iWidth = 230;
            int iHeight = 110;
            Bitmap imgComposite = new Bitmap(iWidth, iHeight, PixelFormat.Format32bppArgb);
            Graphics gfx = Graphics.FromImage(imgComposite);
            gfx.SmoothingMode = SmoothingMode.AntiAlias;
            // The one-pixel inset keeps the border drawn from this rectangle inside the bitmap: it
            // spans x = 1 to 229 and y = 1 to 109.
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
            gfx.DrawImage(image, 5, 5);
            gfx.DrawString(mi.Title, new Font("Arial", 9, FontStyle.Bold), new SolidBrush(Color.Black), new Point(image.Width + 10, 5));
            gfx.DrawString("(" + mi.OriginalTitle + ")", new Font("Arial", 7, FontStyle.Italic), new SolidBrush(Color.Black), new Point(image.Width + 10, 20));
            gfx.DrawString(string.Format(AppConfig.L["MOVIE_COVER_YEAR"], mi.Year), new Font("Arial", 8), new SolidBrush(Color.Black), new Point(image.Width + 10, 35));
            gfx.DrawString(string.Format(AppConfig.L["MOVIE_COVER_PROVIDER"], mp.Name), new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.Black), new Point(image.Width + 10, 50));
            gfx.DrawString(string.Format(AppConfig.L["MOVIE_COVER_WIDTH"], orgWidth), new Font("Arial", 8), new SolidBrush(Color.Black), new Point(image.Width + 10, 70));
            gfx.DrawString(string.Format(AppConfig.L["MOVIE_COVER_HEIGHT"], orgHeight), new Font("Arial", 8), new SolidBrush(Color.Black), new Point(image.Width + 10, 85));
            // Only the Graphics is released here; the returned bitmap becomes the tile button's
            // image and is disposed in Clear.
            gfx.Dispose();

            return imgComposite;
        }

        /// <summary>
        /// Same layout as the movie version but with no original-title row, so the y = 20 row stays
        /// empty.
        /// </summary>
        private System.Drawing.Image CreateImage(System.Drawing.Image image, AlbumInfo ai, IMusicProvider mp,
            int orgWidth, int orgHeight)
        {
            int iWidth = 230;
            int iHeight = 110;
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
            gfx.DrawImage(image, 5, 5);
            gfx.DrawString(ai.Title, new Font("Arial", 9, FontStyle.Bold), new SolidBrush(Color.Black), new Point(image.Width + 10, 5));
            gfx.DrawString(string.Format(AppConfig.L["MOVIE_COVER_YEAR"], ai.Year), new Font("Arial", 8), new SolidBrush(Color.Black), new Point(image.Width + 10, 35));
            gfx.DrawString(string.Format(AppConfig.L["MOVIE_COVER_PROVIDER"], mp.Name), new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.Black), new Point(image.Width + 10, 50));
            gfx.DrawString(string.Format(AppConfig.L["MOVIE_COVER_WIDTH"], orgWidth), new Font("Arial", 8), new SolidBrush(Color.Black), new Point(image.Width + 10, 70));
            gfx.DrawString(string.Format(AppConfig.L["MOVIE_COVER_HEIGHT"], orgHeight), new Font("Arial", 8), new SolidBrush(Color.Black), new Point(image.Width + 10, 85));
            gfx.Dispose();

            return imgComposite;
        }

        public void Clear()
        {
            // The removed tiles and the images drawn for them are released, as nothing else holds them.
            foreach (ToggleButton btn in GetItems())
            {
                // GetItems returns a separate list, so disposing a button, which takes it out of
                // the panel's Controls, does not disturb this loop.
                btn.Dispose();
                btn.Image.Dispose();
            }
            // Removes whatever is still in the panel, including any control that is not a
            // ToggleButton and was therefore skipped above.
            flImageContainer.Controls.Clear();
        }

        /// <summary>
        /// Unchecks every tile without raising OnButtonClick itself; each control is cast to
        /// ToggleButton, so the panel must hold only tiles added by AddItem.
        /// </summary>
        public void ClearAllItems()
        {
            foreach (Control ctrl in flImageContainer.Controls)
            {
                ((ToggleButton)ctrl).Checked = false;
            }
        }

        /// <summary>
        /// Checks only the first tile whose tag gives the same MovieInfo text as tagInfo, then
        /// stops; other tiles keep whatever state they had.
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
        /// index counts the panel's controls in the order the tiles were added; an index outside
        /// that range throws from the collection indexer.
        /// </summary>
        public void SelectItem(int index)
        {
            ((ToggleButton)flImageContainer.Controls[index]).Checked = true;
        }

        /// <summary>
        /// Scrolls the auto-scrolling panel until c is in view; c is meant to be one of the tiles.
        /// </summary>
        public void EnsureVisible(Control c)
        {
            flImageContainer.ScrollControlIntoView(c);
        }

        /// <summary>
        /// A new list is built on each call, so callers may add, remove or dispose tiles while
        /// looping over it.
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
        /// Returns the checked tiles in panel order; after a click it holds at most one entry
        /// unless SelectItem has checked more.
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
        /// Passes the tile as sender, so handlers can tell which tile the mouse is over.
        /// </summary>
        private void btnImage_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (OnButtonMouseOver != null) OnButtonMouseOver(sender, e);
        }

        /// <summary>
        /// Raises this control's own MouseMove with the panel's arguments; the panel fills the
        /// control from (0,0), so the coordinates match.
        /// </summary>
        private void flImageContainer_MouseMove(object sender, MouseEventArgs e)
        {
            OnMouseMove(e);
        }

        /// <summary>
        /// A click that lands on the panel itself, not on a tile, clears the whole selection.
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
