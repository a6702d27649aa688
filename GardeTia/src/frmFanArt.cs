/*
 * Builds a dockable pane whose search box starts a BackgroundWorker. The worker asks each enabled
 * fan-art provider for the trimmed title, downloads a thumbnail for each backdrop found, and
 * reports it to the UI thread, where it is added to the backdrop pane. Apply is enabled only while
 * the pane reports a selected item, and it raises ApplyBackdrop with the first one. Closing by the
 * user only hides the pane.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using GardeTia.Common;
using WeifenLuo.WinFormsUI.Docking;

namespace GardeTia
{
    /// <summary>
    /// Dock pane that searches the fan-art providers for a title and shows the backdrops found; Apply hands the
    /// chosen one to the content view.
    /// </summary>
    public class frmFanArt : DockContent
    {
        /// <summary>
        /// Raised only from btnApply_Click, with the BackDrop read from the Tag of the first
        /// selected item.
        /// </summary>
        public event ApplyBackdropEvent ApplyBackdrop;

        private TextBox txtTitle = new TextBox();
        private Button btnSearch = new Button();
        private Button btnApply = new Button();
        private BackDropPane backdrops = new BackDropPane();
        private BackgroundWorker bgSearch = new BackgroundWorker();

        public frmFanArt()
        {
            InitializeComponent();
            // ReportProgress throws unless this is set, and each thumbnail reaches the pane only
            // through it.
            bgSearch.WorkerReportsProgress = true;
            bgSearch.DoWork += new DoWorkEventHandler(bgSearch_DoWork);
            bgSearch.ProgressChanged += new ProgressChangedEventHandler(bgSearch_ProgressChanged);
            bgSearch.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgSearch_RunWorkerCompleted);
        }

        private void InitializeComponent()
        {
            Panel top = new Panel();
            top.Dock = DockStyle.Top;
            top.Height = 28;
            btnSearch.Text = "...";
            btnSearch.Dock = DockStyle.Right;
            btnSearch.Width = 32;
            btnSearch.Click += new EventHandler(btnSearch_Click);
            txtTitle.Dock = DockStyle.Fill;
            txtTitle.KeyDown += new KeyEventHandler(txtTitle_KeyDown);
            top.Controls.Add(txtTitle);
            top.Controls.Add(btnSearch);
            btnApply.Dock = DockStyle.Bottom;
            btnApply.Enabled = false;
            btnApply.Click += new EventHandler(btnApply_Click);
            backdrops.Dock = DockStyle.Fill;
            backdrops.OnButtonClick += new PaneItemEventHandler(backdrops_OnButtonClick);
            Controls.Add(backdrops);
            Controls.Add(top);
            Controls.Add(btnApply);
            ClientSize = new Size(220, 400);
            DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.Float;
            Text = "FanArt";
            FormClosing += new FormClosingEventHandler(frmFanArt_FormClosing);
        }

        public void SetLanguage()
        {
            btnApply.Text = AppConfig.L["APPLY"];
        }

        private void txtTitle_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                btnSearch_Click(sender, e);
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            // A busy worker would throw on RunWorkerAsync, so a second search is ignored while one
            // runs; a blank title is ignored too.
            if (bgSearch.IsBusy || txtTitle.Text.Trim().Length == 0)
                return;
            // Earlier results are cleared and Apply is disabled until the new search finishes or
            // an item is chosen.
            backdrops.Clear();
            btnApply.Enabled = false;
            bgSearch.RunWorkerAsync(txtTitle.Text.Trim());
        }

        /// <summary>
        /// Every enabled fan-art provider is asked; each backdrop found is reported with its thumbnail.
        /// </summary>
        private void bgSearch_DoWork(object sender, DoWorkEventArgs e)
        {
            foreach (IFanArtProvider provider in AppConfig.Instance.Providers.fanArtProviders)
            {
                if (HelperEx.IsFanArtProviderDisabled(provider.Name))
                    continue;
                try
                {
                    // A failure anywhere in one provider's search, lookup or downloads ends that
                    // provider's results, and the loop goes on with the next.
                    foreach (FanArtSearchResult result in provider.Search((string)e.Argument))
                    {
                        FanArtInfo info = provider.Get(result.Link);
                        if (info == null)
                            continue;
                        foreach (BackDrop backDrop in info.BackDrops)
                        {
                            // A new client is used for each backdrop; when ThumbUrl is empty, the
                            // full-size Url is downloaded instead.
                            using (WebClient client = new WebClient())
                            {
                                // Through the Options proxy, as ApplyBackdrop downloads the backdrop itself.
                                if (AppConfig.Instance.Proxy != null)
                                    client.Proxy = AppConfig.Instance.Proxy;
                                // An image reads its stream until it is drawn (in ProgressChanged), so the stream is kept open.
                                Image thumb = Image.FromStream(new MemoryStream(client.DownloadData(backDrop.ThumbUrl.Length > 0 ? backDrop.ThumbUrl : backDrop.Url)));
                                // The thumbnail, a caption of the form "Title (Year)" and the
                                // BackDrop travel in one object array, unpacked in the same order
                                // by ProgressChanged.
                                bgSearch.ReportProgress(0, new object[] { thumb, info.Title + " (" + info.Year + ")", backDrop });
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Write("ERROR: fan art from " + provider.Name + " (" + ex.Message + ")");
                }
            }
        }

        private void bgSearch_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            object[] item = (object[])e.UserState;
            backdrops.AddItem((Image)item[0], (string)item[1], (BackDrop)item[2]);
        }

        private void bgSearch_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread once every provider is done; Apply is enabled only if the pane
            // already reports a selected item.
            btnApply.Enabled = backdrops.GetSelectedItems().Count > 0;
        }

        private void backdrops_OnButtonClick(object sender, PaneItemEventArgs e)
        {
            btnApply.Enabled = backdrops.GetSelectedItems().Count > 0;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            List<ToggleButton> selected = backdrops.GetSelectedItems();
            if (selected.Count > 0 && ApplyBackdrop != null)
                ApplyBackdrop((BackDrop)selected[0].Tag);
        }

        private void frmFanArt_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closed by the user, the pane only hides; View › FanArt shows it again.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Cancelling the close keeps the pane and its results alive; other close reasons,
                // such as application exit, let it close.
                e.Cancel = true;
                Hide();
            }
        }
    }
}
