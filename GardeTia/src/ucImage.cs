/*
 * Shows the image-quality and display options page. The constructor labels the controls from
 * AppConfig.L and fills them from the shared Settings, and frmSettings2's OK handler later reads
 * the public controls back.
 */
using System.Windows.Forms;

namespace GardeTia {
    public partial class ucImage : UserControl {

        private Settings s = AppConfig.Instance.Settings;

        /// <summary>
        /// Setting Value throws ArgumentOutOfRangeException if a stored quality falls outside the
        /// updowns' default 0–100 range.
        /// </summary>
        public ucImage() {
            InitializeComponent();
            SetLanguage();
            numCoverQuality.Value = s.CoverQuality;       
            numBgQuality.Value = s.BackgroundQuality;
            chkShowRating.Checked = s.ShowRatingOnFolderImage;
            chkBgAutoResize.Checked = s.BgAutoResize;
            chkShowCoverRealSize.Checked = s.showCoverRealSize;
        }

        private void SetLanguage() {
            //groupboxes
            this.gbCover.Text = AppConfig.L["OPTIONS_IMAGE_COVER"];
            this.lblCoverQuality.Text = AppConfig.L["OPTIONS_IMAGE_COVER_QUALITY"];
            this.gbBackground.Text = AppConfig.L["OPTIONS_IMAGE_BACKGROUND"];
            this.lblBackgroundQuality.Text = AppConfig.L["OPTIONS_IMAGE_BACKGROUND_QUALITY"];
            this.chkBgAutoResize.Text = AppConfig.L["OPTIONS_IMAGE_AUTORESIZE"];
            this.chkShowRating.Text = AppConfig.L["OPTIONS_IMAGE_SHOW_RATING"];
            this.chkShowCoverRealSize.Text = AppConfig.L["OPTIONS_IMAGE_SHOW_REAL_SIZE"];
        }

    }
}
