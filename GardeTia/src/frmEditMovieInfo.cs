/*
 * Fills the designer's text boxes from one MovieInfo. When OK is clicked, it trims every field and
 * writes it back into that same object before closing with OK. List fields pass through JoinLines
 * and SplitLines, one item per line. Cancel closes through the designer's DialogResult without
 * writing anything.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GardeTia
{
    /// <summary>
    /// Edits the information of one movie. The fields are filled from the MovieInfo given and
    /// written back into that same object on OK; Cancel leaves it as it was. Genres, actors and
    /// directors are edited one per line.
    /// </summary>
    public partial class frmEditMovieInfo : Form
    {
        /// <summary>
        /// Holds the caller's object so btnOK_Click can change it in place; the ref parameter is
        /// only read, never reassigned.
        /// </summary>
        private MovieInfo movieInfo;

        public frmEditMovieInfo(ref MovieInfo mi)
        {
            InitializeComponent();
            movieInfo = mi;

            btnOK.Text = AppConfig.L["OK"];
            btnCancel.Text = AppConfig.L["CANCEL"];

            txtTitle.Text = mi.Title;
            txtOriginalTitle.Text = mi.OriginalTitle;
            txtYear.Text = mi.Year;
            txtRuntime.Text = mi.Runtime;
            txtRating.Text = mi.Rating;
            txtPlot.Text = mi.Plot;
            txtGenres.Text = JoinLines(mi.Genres);
            txtDirectors.Text = JoinLines(mi.Directors);
            txtActors.Text = JoinLines(mi.Actors);
        }

        /// <summary>
        /// A null list shows as an empty box rather than throwing.
        /// </summary>
        private static string JoinLines(List<string> items)
        {
            if (items == null)
                return string.Empty;
            return string.Join(Environment.NewLine, items.ToArray());
        }

        /// <summary>
        /// Splitting on both CR and LF and dropping empty entries means a CRLF break leaves no
        /// blank item. Lines of only spaces are dropped too, so "Drama\r\n  \r\n Comedy " gives
        /// [Drama, Comedy].
        /// </summary>
        private static List<string> SplitLines(string text)
        {
            List<string> items = new List<string>();
            foreach (string line in text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (line.Trim().Length > 0)
                    items.Add(line.Trim());
            }
            return items;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            movieInfo.Title = txtTitle.Text.Trim();
            movieInfo.OriginalTitle = txtOriginalTitle.Text.Trim();
            movieInfo.Year = txtYear.Text.Trim();
            movieInfo.Runtime = txtRuntime.Text.Trim();
            movieInfo.Rating = txtRating.Text.Trim();
            movieInfo.Plot = txtPlot.Text.Trim();
            movieInfo.Genres = SplitLines(txtGenres.Text);
            movieInfo.Directors = SplitLines(txtDirectors.Text);
            movieInfo.Actors = SplitLines(txtActors.Text);
            DialogResult = DialogResult.OK;
        }
    }
}
