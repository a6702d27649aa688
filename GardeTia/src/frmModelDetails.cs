/*
 * Displays a read-only dialog listing a Model's name and the file name and pixel size of its
 * background and folder images, with captions taken from the localized text table.
 */
using System;
using System.Windows.Forms;

namespace GardeTia
{
    public partial class frmModelDetails : Form
    {
        /// <summary>
        /// The model to show; it may be null, and then the text box stays empty.
        /// </summary>
        Model m;

        public frmModelDetails(Model model)
        {
            InitializeComponent();

            // Localized captions replace the fixed ones set in InitializeComponent.
            this.Text = AppConfig.L["OPTIONS_MODEL_DETAILS_TEXT"];
            btnOK.Text = AppConfig.L["OK"];

            m = model;
        }

        /// <summary>
        /// Builds the whole text first and appends it once, with blank lines separating the name,
        /// the background group and the folder group.
        /// </summary>
        private void frmModelDetails_Load(object sender, EventArgs e)
        {
            if (m != null)
            {
                string sDetails = string.Empty;

                sDetails += string.Format(AppConfig.L["OPTIONS_MODEL_DETAILS_NAME"], m.Name) + Environment.NewLine;
                sDetails += Environment.NewLine;
                sDetails += string.Format(AppConfig.L["OPTIONS_MODEL_DETAILS_BGROUND_FILENAME"], m.Background.Filename) + Environment.NewLine;
                sDetails += string.Format(AppConfig.L["OPTIONS_MODEL_DETAILS_BGROUND_WIDTH"], m.Background.ImageSize.Width) + Environment.NewLine;
                sDetails += string.Format(AppConfig.L["OPTIONS_MODEL_DETAILS_BGROUND_HEIGHT"], m.Background.ImageSize.Height) + Environment.NewLine;
                sDetails += Environment.NewLine;
                sDetails += string.Format(AppConfig.L["OPTIONS_MODEL_DETAILS_FOLDER_NAME"], m.Folder.Filename) + Environment.NewLine;
                sDetails += string.Format(AppConfig.L["OPTIONS_MODEL_DETAILS_FOLDER_WIDTH"], m.Folder.ImageSize.Width) + Environment.NewLine;
                sDetails += string.Format(AppConfig.L["OPTIONS_MODEL_DETAILS_FOLDER_HEIGHT"], m.Folder.ImageSize.Height) + Environment.NewLine;

                txtDetails.AppendText(sDetails);
            }
        }
    }
}
