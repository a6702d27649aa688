/*
 * Renders a hover card for a movie or album result into one bitmap and shows it as the background
 * of a borderless window that does not take the focus. Each CreateBackground overload turns the
 * result's fields into a title, a list of short lines and a longer text (the plot, or the numbered
 * track list). It also loads a cover from a temp file chosen by the key. Draw measures all of
 * this, sizes the bitmap and the window to fit, paints the card and swaps it in, disposing the
 * previous card and the cover copy it was given.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace GardeTia.CustomControls
{
    /// <summary>
    /// A borderless window shown beside the cursor over a result tile: the cover (the thumbnail, or
    /// the downloaded cover at its real size) and the result's information.
    /// </summary>
    public class CustomTooltip : Form
    {
        /// <summary>
        /// This is the fixed width of the text column; the long text below the lines is cut off at
        /// MaxPlotHeight pixels.
        /// </summary>
        private const int TextWidth = 300;
        private const int MaxPlotHeight = 120;

        public CustomTooltip()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.ShowIcon = false;
            this.ControlBox = false;
            this.StartPosition = FormStartPosition.Manual;
            this.BackgroundImageLayout = ImageLayout.None;
            this.BackColor = Color.White;
        }

        /// <summary>
        /// The tooltip never takes the focus from the dialog under it.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// Draws the tooltip for a movie. imageKey names the temp files tmp_&lt;key&gt;.jpg and
        /// tmp_thumb_&lt;key&gt;.jpg; "" (or null) shows no cover.
        /// </summary>
        public void CreateBackground(MovieInfo mi, bool showCoverOriginalSize, string imageKey)
        {
            List<string> lines = new List<string>();
            if (mi.OriginalTitle != "" && mi.OriginalTitle != mi.Title)
                lines.Add("(" + mi.OriginalTitle + ")");
            if (mi.Year != "")
                lines.Add(string.Format(AppConfig.L["MOVIE_COVER_YEAR"], mi.Year));
            if (mi.Runtime != "")
                lines.Add("Runtime: " + mi.Runtime);
            if (mi.Rating != "")
                lines.Add("Rating: " + mi.Rating + "/10");
            if (mi.Genres != null && mi.Genres.Count > 0)
                lines.Add("Genre: " + string.Join(", ", mi.Genres.ToArray()));
            if (mi.Directors != null && mi.Directors.Count > 0)
                lines.Add(string.Format(AppConfig.L["MOVIE_CASTDIRECTORPANE_DIRECTOR"], string.Join(", ", mi.Directors.ToArray())));
            if (mi.Actors != null && mi.Actors.Count > 0)
                lines.Add(string.Format(AppConfig.L["MOVIE_CASTDIRECTORPANE_CAST"], string.Join(", ", mi.Actors.GetRange(0, Math.Min(5, mi.Actors.Count)).ToArray())));

            Draw(mi.Title, lines, mi.Plot, LoadCover(showCoverOriginalSize, imageKey));
        }

        /// <summary>
        /// Draws the tooltip for an album, with the same cover rules as the movie one.
        /// </summary>
        public void CreateBackground(AlbumInfo ai, bool showCoverOriginalSize, string imageKey)
        {
            List<string> lines = new List<string>();
            if (ai.Artist != "")
                lines.Add(ai.Artist);
            if (ai.Year != "")
                lines.Add(string.Format(AppConfig.L["MOVIE_COVER_YEAR"], ai.Year));
            if (ai.Label != "")
                lines.Add("Label: " + ai.Label);
            if (ai.Rating != "")
                lines.Add("Rating: " + ai.Rating + "/10");

            string tracks = string.Empty;
            if (ai.Tracks != null)
            {
                for (int i = 0; i < ai.Tracks.Count; i++)
                {
                    // Numbers the tracks from 1, one per line, as in "1. Intro". The result is
                    // drawn as the long text, so it is capped at MaxPlotHeight as well.
                    tracks += (i + 1) + ". " + ai.Tracks[i].Title + Environment.NewLine;
                }
            }

            Draw(ai.Title, lines, tracks, LoadCover(showCoverOriginalSize, imageKey));
        }

        /// <summary>
        /// Returns a copy of the cover file, so the temp file is not kept open, or null.
        /// </summary>
        private static Image LoadCover(bool originalSize, string imageKey)
        {
            if (string.IsNullOrEmpty(imageKey))
                return null;

            // The flag picks the full-size file or the thumbnail file; for example, key 42 with
            // originalSize false gives tmp_thumb_42.jpg in the temp folder.
            string file = Path.Combine(Path.GetTempPath(), (originalSize ? "tmp_" : "tmp_thumb_") + imageKey + ".jpg");
            if (!File.Exists(file))
                return null;

            try
            {
                // Image.FromFile keeps the file locked while the image lives, so the pixels are
                // copied into a new Bitmap and the loaded image is disposed at once.
                using (Image img = Image.FromFile(file))
                {
                    return new Bitmap(img);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void Draw(string title, List<string> lines, string text, Image cover)
        {
            using (Font fontTitle = new Font("Arial", 10, FontStyle.Bold))
            using (Font fontLine = new Font("Arial", 8))
            using (Bitmap measureBmp = new Bitmap(1, 1))
            using (Graphics measure = Graphics.FromImage(measureBmp))
            {
                // The heights are measured on a throwaway 1×1 bitmap because the card's size must
                // be known before its bitmap can be created.
                float titleHeight = measure.MeasureString(title, fontTitle, TextWidth).Height;
                float linesHeight = 0;
                foreach (string line in lines)
                    linesHeight += measure.MeasureString(line, fontLine, TextWidth).Height;
                float textHeight = 0;
                if (!string.IsNullOrEmpty(text))
                    textHeight = Math.Min(MaxPlotHeight, measure.MeasureString(text, fontLine, TextWidth).Height);

                int coverWidth = cover == null ? 0 : cover.Width + 10;
                // Example: a 100×150 cover gives coverWidth 110 and width 5 + 110 + 300 + 5 = 420,
                // with the text starting at x = 115, 10 px right of the cover. Without a cover the
                // card is 310 wide.
                int width = 5 + coverWidth + TextWidth + 5;
                // Takes the taller of two heights: the cover with 5 px above and below, or the
                // stacked text with its gaps. The cast to int drops the fraction of the measured
                // heights.
                int height = (int)Math.Max(cover == null ? 0 : cover.Height + 10, 5 + titleHeight + 4 + linesHeight + 6 + textHeight + 5);

                Bitmap bmp = new Bitmap(width, height);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    // One pixel smaller than the bitmap, so the right and bottom border lines fall
                    // inside it.
                    Rectangle rect = new Rectangle(0, 0, width - 1, height - 1);
                    using (LinearGradientBrush brush = new LinearGradientBrush(rect, Color.FromArgb(223, 236, 250), Color.FromArgb(250, 250, 250), LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush, rect);
                    }
                    using (Pen pen = new Pen(Color.FromArgb(170, 170, 170)))
                    {
                        g.DrawRectangle(pen, rect);
                    }

                    if (cover != null)
                        g.DrawImage(cover, new Rectangle(5, 5, cover.Width, cover.Height));

                    float x = 5 + coverWidth;
                    float y = 5;
                    g.DrawString(title, fontTitle, Brushes.Black, new RectangleF(x, y, TextWidth, titleHeight));
                    y += titleHeight + 4;
                    foreach (string line in lines)
                    {
                        // Each line advances y by its own wrapped height, so a line that takes two
                        // rows pushes the following lines down.
                        float h = g.MeasureString(line, fontLine, TextWidth).Height;
                        g.DrawString(line, fontLine, Brushes.Black, new RectangleF(x, y, TextWidth, h));
                        y += h;
                    }
                    y += 6;
                    if (textHeight > 0)
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Trimming = StringTrimming.EllipsisWord;
                            g.DrawString(text, fontLine, Brushes.DimGray, new RectangleF(x, y, TextWidth, textHeight), sf);
                        }
                    }
                }

                // The cover is the private copy from LoadCover, so it is released here once it has
                // been drawn.
                if (cover != null)
                    cover.Dispose();

                // The new card is installed before the old one is disposed, so the form never
                // holds a disposed image; ClientSize follows the bitmap so that the window fits
                // the card exactly.
                Image old = this.BackgroundImage;
                this.BackgroundImage = bmp;
                this.ClientSize = bmp.Size;
                if (old != null)
                    old.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.BackgroundImage != null)
            {
                // The image is detached from the form before it is disposed, so the form no longer
                // refers to it.
                Image img = this.BackgroundImage;
                this.BackgroundImage = null;
                img.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
