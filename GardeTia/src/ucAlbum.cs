using System.Windows.Forms;

namespace GardeTia
{
    /// <summary>
    /// One album row of frmMusicCollector: the check box, the artist and album to search for (both
    /// editable), and the status text that PanelStatus writes.
    /// </summary>
    public partial class ucAlbum : UserControl
    {
        public ucAlbum()
        {
            InitializeComponent();
        }

        public string Artist
        {
            get { return txtArtist.Text; }
            set { txtArtist.Text = value; }
        }

        public string Album
        {
            get { return txtAlbum.Text; }
            set { txtAlbum.Text = value; }
        }

        public bool Check
        {
            get { return chk.Checked; }
            set { chk.Checked = value; }
        }

        public string StatusMessage
        {
            get { return lblStatus.Text; }
            set { lblStatus.Text = value; }
        }
    }
}
