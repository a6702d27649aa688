using System;
using System.Windows.Forms;

namespace GardeTia
{
    /// <summary>
    /// Edits the information of one album, as frmEditMovieInfo does for a movie. The fields are filled from the
    /// AlbumInfo given and written back into that same object on OK; Cancel leaves it as it was.
    /// </summary>
    public partial class frmEditMusicInfo : Form
    {
        private AlbumInfo albumInfo;

        public frmEditMusicInfo(ref AlbumInfo ai)
        {
            InitializeComponent();
            albumInfo = ai;

            btnOK.Text = AppConfig.L["OK"];
            btnCancel.Text = AppConfig.L["CANCEL"];

            txtTitle.Text = ai.Title;
            txtArtist.Text = ai.Artist;
            txtYear.Text = ai.Year;
            txtLabel.Text = ai.Label;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            albumInfo.Title = txtTitle.Text.Trim();
            albumInfo.Artist = txtArtist.Text.Trim();
            albumInfo.Year = txtYear.Text.Trim();
            albumInfo.Label = txtLabel.Text.Trim();
            DialogResult = DialogResult.OK;
        }
    }
}
