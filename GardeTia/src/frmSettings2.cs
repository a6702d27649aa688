/*
 * Runs the Options dialog. The constructor builds a tree in which every node except "Providers"
 * holds a settings page control in its Tag. Selecting a node swaps that page into the panel and
 * repaints the gradient header with the node's text. Each page is created once and kept for the
 * dialog's lifetime, so edits survive switching between nodes. Only btnOK_Click copies the pages'
 * values into the shared Settings object; Cancel has no handler, so closing that way writes
 * nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GardeTia.Localization;



namespace GardeTia {
    public partial class frmSettings2 : Form {

        /// <summary>
        /// The nodes are kept as fields so btnOK_Click and Dispose can reach each page through its
        /// Tag without searching the tree.
        /// </summary>
        private TreeNode nGeneral;
        private TreeNode nLanguage;
        private TreeNode nConnection;
        private TreeNode nImage;
        private TreeNode nMovieInfoProviders;
        private TreeNode nMusicInfoProviders;
        private TreeNode nFanArtProviders;
        private TreeNode nNMT;
        /// <summary>
        /// This is the shared Settings instance, so every assignment in btnOK_Click takes effect
        /// directly in AppConfig.Instance.Settings.
        /// </summary>
        private Settings s = AppConfig.Instance.Settings;

        public frmSettings2() {
            InitializeComponent();

            nGeneral = new TreeNode("General");
            nGeneral.Name = "General";
            nGeneral.Tag = new ucGeneral();
            tree.Nodes.Add(nGeneral);

            nLanguage = new TreeNode("Language");
            nLanguage.Name = "Language";
            nLanguage.Tag = new ucLanguage();
            tree.Nodes.Add(nLanguage);

            // This grouping node has no Tag, so selecting it leaves the panel empty and shows only
            // the header.
            TreeNode nProviders = new TreeNode("Providers");
            nProviders.Name = "Providers";
            tree.Nodes.Add(nProviders);

            nMovieInfoProviders = new TreeNode("Movie");
            nMovieInfoProviders.Name = "Movie";
            nMovieInfoProviders.Tag = new ucMovieInfoProviders();
            nProviders.Nodes.Add(nMovieInfoProviders);

            nMusicInfoProviders = new TreeNode("Music");
            nMusicInfoProviders.Name = "Music";
            nMusicInfoProviders.Tag = new ucMusicInfoProviders();
            nProviders.Nodes.Add(nMusicInfoProviders);

            nFanArtProviders = new TreeNode("FanArt");
            nFanArtProviders.Name = "FanArt";
            nFanArtProviders.Tag = new ucFanArtProviders();
            nProviders.Nodes.Add(nFanArtProviders);

            nProviders.Expand();

            nImage = new TreeNode("Image");
            nImage.Name = "Image";
            nImage.Tag = new ucImage();
            tree.Nodes.Add(nImage);

            nConnection = new TreeNode("Connection");
            nConnection.Name = "Connection";
            nConnection.Tag = new ucConnection();
            tree.Nodes.Add(nConnection);

            nNMT = new TreeNode("NMT");
            nNMT.Name = "NMT";
            nNMT.Tag = new ucNMT();
            tree.Nodes.Add(nNMT);

            // SetLanguage looks nodes up by their Name strings, so it must run after every node is
            // added and the names must match exactly. A missing name returns null and throws when
            // its Text is set.
            SetLanguage();
            tree.ExpandAll();
        }

        private void SetLanguage() {
            //this
            this.Text = AppConfig.L["OPTIONS_TEXT"];
            //nodes
            tree.Nodes["General"].Text = AppConfig.L["OPTIONS_TREE_GENERAL"];
            tree.Nodes["Language"].Text = AppConfig.L["OPTIONS_TREE_LANGUAGE"];
            tree.Nodes["Providers"].Text = AppConfig.L["OPTIONS_TREE_PROVIDERS"];
            tree.Nodes["Providers"].Nodes["Movie"].Text = AppConfig.L["OPTIONS_TREE_PROVIDERS_MOVIE"];
            tree.Nodes["Providers"].Nodes["Music"].Text = AppConfig.L["OPTIONS_TREE_PROVIDERS_MUSIC"];
            tree.Nodes["Image"].Text = AppConfig.L["OPTIONS_TREE_IMAGE"];
            tree.Nodes["Connection"].Text = AppConfig.L["OPTIONS_TREE_CONNECTION"];
            tree.Nodes["NMT"].Text = AppConfig.L["OPTIONS_TREE_NMT"];
            //buttons
            this.btnOK.Text = AppConfig.L["OK"];
            this.btnCancel.Text = AppConfig.L["CANCEL"];
        }

        /// <summary>
        /// Setting SelectedNode raises AfterSelect, so the General page is placed in the panel
        /// before the dialog first appears.
        /// </summary>
        private void frmSettings2_Load(object sender, EventArgs e) {
            tree.SelectedNode = nGeneral;
        }

        /// <summary>
        /// Controls.Clear detaches the previous page without disposing it; the page stays in its
        /// node's Tag with its values intact. Refresh is needed so the header redraws with the
        /// newly selected node's text.
        /// </summary>
        private void tree_AfterSelect(object sender, TreeViewEventArgs e) {
            panel.Controls.Clear();
            if (e.Node.Tag != null) {
                Control c = (Control)e.Node.Tag;
                c.Dock = DockStyle.Fill;
                panel.Controls.Add(c);
            }
            bgHeader.Refresh();
        }

        /// <summary>
        /// Each Tag cast must match the page type created in the constructor, or it throws
        /// InvalidCastException. The pages are read in order, and each list setting is rebuilt from
        /// the controls rather than merged.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) {
            //general
            s.Model = ((Model)((ucGeneral)nGeneral.Tag).cbModel.SelectedItem).Name;
            // The model name is resolved back through Models.GetByName, so the active model is the
            // instance held in that collection.
            AppConfig.Instance.Model = AppConfig.Instance.Models.GetByName(s.Model);
            s.checkForUpdatesAtStartup = ((ucGeneral)nGeneral.Tag).chkCheckForUpdatesAtStartup.Checked;
            // An empty or non-numeric box keeps the current length.
            short keepOpenRecent;
            // Int16 also rejects out-of-range text, so "70000" keeps the current length as well.
            if (Int16.TryParse(((ucGeneral)nGeneral.Tag).txtOpenRecentlyList.Text, out keepOpenRecent)) {
                s.KeepOpenRecentList = keepOpenRecent;
            }
            //language
            // The rows are asked: Mono gives no SelectedItems while the page has never been shown.
            s.language = "en-US";
            foreach (ListViewItem lvi in ((ucLanguage)nLanguage.Tag).Languages.Items) {
                if (lvi.Selected) {
                    s.language = ((Language)lvi.Tag).ShortName;
                }
            }
            //movie providers
            s.disabledMovieInfoProviders.Clear();
            foreach (ListViewItem lvi in ((ucMovieInfoProviders)nMovieInfoProviders.Tag).lstProviders.Items) {
                if (lvi.Checked == false) {
                    s.disabledMovieInfoProviders.Add(lvi.Text);
                }
            }
            //music providers
            s.disabledMusicInfoProviders.Clear();
            foreach (ListViewItem lvi in ((ucMusicInfoProviders)nMusicInfoProviders.Tag).lstProviders.Items) {
                if (lvi.Checked == false) {
                    s.disabledMusicInfoProviders.Add(lvi.Text);
                }
            }
            //fanart providers
            s.disabledFanArtProviders.Clear();
            foreach (ListViewItem lvi in ((ucFanArtProviders)nFanArtProviders.Tag).lstProviders.Items) {
                if (lvi.Checked == false) {
                    s.disabledFanArtProviders.Add(lvi.Text);
                }
            }
            //images
            s.CoverQuality = Convert.ToInt16(((ucImage)nImage.Tag).numCoverQuality.Value);
            s.BackgroundQuality = Convert.ToInt16(((ucImage)nImage.Tag).numBgQuality.Value);
            s.ShowRatingOnFolderImage = ((ucImage)nImage.Tag).chkShowRating.Checked;
            s.BgAutoResize = ((ucImage)nImage.Tag).chkBgAutoResize.Checked;
            s.showCoverRealSize = ((ucImage)nImage.Tag).chkShowCoverRealSize.Checked;
            //connection
            s.connectionUseIE = ((ucConnection)nConnection.Tag).rdIE.Checked;
            s.connectionDC = ((ucConnection)nConnection.Tag).rdDC.Checked;
            s.connectionProxy = ((ucConnection)nConnection.Tag).rdProxy.Checked;
            // Server and port are stored exactly as typed. The port stays a string and is not
            // checked here.
            s.connectionProxySrv = ((ucConnection)nConnection.Tag).txtProxy.Text;
            s.connectionProxyPort = ((ucConnection)nConnection.Tag).txtPort.Text;
            s.connectionProxyUsername = ((ucConnection)nConnection.Tag).txtProxyUsername.Text;
            s.connectionProxyPassword = ((ucConnection)nConnection.Tag).txtProxyPassword.Text;
            s.DownloadThreads = Convert.ToInt16(((ucConnection)nConnection.Tag).numThreads.Value);
            //nmt
            s.nmtRootPaths.Clear();
            foreach (ListViewItem lvi in ((ucNMT)nNMT.Tag).lstDevices.Items) {
                s.nmtRootPaths.Add(lvi.Text);
            }
            //close the form
            this.Close();
        }

        private void bgHeader_Paint(object sender, PaintEventArgs e) {
            UpdateHeader(e.Graphics, e.ClipRectangle);
        }

        /// <summary>
        /// Fills the rectangle with a horizontal gradient from a fixed blue to the form's
        /// BackColor, then draws the selected node's text in white 14-point Arial at (2,1). Any
        /// exception is swallowed. Examples are a paint before any node is selected, when
        /// SelectedNode is null, or a zero-size rectangle, which LinearGradientBrush rejects.
        /// </summary>
        private void UpdateHeader(Graphics g, Rectangle r) {
            try {
                System.Drawing.Drawing2D.LinearGradientBrush lgb = new System.Drawing.Drawing2D.LinearGradientBrush(r, ColorTranslator.FromHtml("#9EB8D2"), this.BackColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                g.FillRectangle(lgb, r);
                lgb.Dispose();
                using (Font title = new Font("Arial", 14)) {
                    g.DrawString(tree.SelectedNode.Text, title, Brushes.White, new PointF(2, 1));
                }
            } catch {

            }
        }

    }
}
