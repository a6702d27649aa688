/*
 * Shows a fixed dialog saying that a newer GardeTia version exists, next to the running version.
 * It also has a link label that passes its own text to ShellExecute.Run when clicked, and an OK
 * button.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GardeTia.Windows.Forms
{
    /// <summary>
    /// Tells that a newer version is published, with a link to the homepage.
    /// </summary>
    public class frmUpdateAvailable : Form
    {
        private Label lblText = new Label();

        /// <summary>
        /// Write-only, and the label stays empty until this is set. A value of 2.1 gives "GardeTia
        /// 2.1 is available (this is " followed by Program.GetVersionString() and ")."
        /// </summary>
        public string Version
        {
            set { lblText.Text = "GardeTia " + value + " is available (this is " + Program.GetVersionString() + ")."; }
        }

        public frmUpdateAvailable()
        {
            Text = "GardeTia";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(340, 110);
            lblText.SetBounds(12, 12, 316, 36);
            LinkLabel lnkHomepage = new LinkLabel { Text = "http://www.media-enhancer.example/", Location = new Point(12, 50), AutoSize = true };
            lnkHomepage.LinkClicked += delegate { ShellExecute.Run(lnkHomepage.Text); };
            Button btnOK = new Button { Text = AppConfig.L["OK"], DialogResult = DialogResult.OK, Location = new Point(253, 78) };
            Controls.AddRange(new Control[] { lblText, lnkHomepage, btnOK });
            AcceptButton = btnOK;
        }
    }
}
