/*
 * Lets the user tick album folders, pick a template and the providers for covers, album info and
 * ratings, then collects and applies the chosen information to each folder. The Load handler
 * starts bgPrepare, which builds one ucAlbum row per entry in albums, reads MP3 tags and any saved
 * MusicInfo.gardetia file, renders template preview thumbnails and lists the enabled providers.
 * The Get button then rebuilds albums keyed by panel position, resolves the ticked providers and
 * starts bgWorker. bgWorker runs MusicCollector, shows progress through PanelStatus, opens a
 * selection dialog on the UI thread for each album with results, and writes the cover, thumbnail,
 * info file and background. UI changes from the workers go through the Invoke-based helpers, which
 * block the worker until the UI thread has run them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using GardeTia;
using GardeTia.Common;
using GardeTia.Template;

namespace GardeTia
{
    public partial class frmMusicCollector : Form
    {
        /// <summary>
        /// Holds the albums to work on, exposed through Albums. bgPrepare reads whatever it holds
        /// at load. btnGet_Click clears it and refills it keyed by each ticked row's index in
        /// panel.Controls, so the keys double as PanelStatus row indexes.
        /// </summary>
        private Hashtable albums = new Hashtable();

        // these providers might be used by any of the collectors, but will only be collected by the collectors
        List<IMusicProvider> musicProviders = new List<IMusicProvider>();

        // these providers will be used to collect album information
        List<IMusicProvider> mpCovers = new List<IMusicProvider>();
        /// <summary>
        /// Filled in btnGet_Click from the ticked items of the matching list, in list order. These
        /// lists are handed to frmMusicSelect for each album.
        /// </summary>
        List<IMusicProvider> mpAlbumInfo = new List<IMusicProvider>();
        List<IMusicProvider> mpRating = new List<IMusicProvider>();

        /// <summary>
        /// Event wiring happens after InitializeComponent, because the workers and the template
        /// pane must already exist.
        /// </summary>
        public frmMusicCollector()
        {
            InitializeComponent();

            bgWorker.DoWork += new DoWorkEventHandler(bgWorker_DoWork);
            bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorker_RunWorkerCompleted);

            // PanelStatus is static, so this form's panel becomes the target of every later
            // SetStatus/SetChecked call. It must be set before bgWorker reports any status.
            PanelStatus.panel = panel;

            lstTemplates.OnButtonClick += new EventHandler(lstTemplates2_OnButtonClick);
            bgPrepare.DoWork += new DoWorkEventHandler(bgPrepare_DoWork);
            bgPrepare.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgPrepare_RunWorkerCompleted);
        }

        /// <summary>
        /// Called from bgPrepare's worker thread. When off the UI thread, Invoke re-enters this
        /// same method on the panel's thread, where the else branch adds the control, and the
        /// caller waits until that is done.
        /// </summary>
        public static void AddPanelItem(System.Windows.Forms.Panel panel, System.Windows.Forms.Control ctrl)
        {
            if (panel.InvokeRequired)
            {
                panel.Invoke(new AddPanelItemDelegate(AddPanelItem), new object[] { panel, ctrl });
            }
            else
            {
                panel.Controls.Add(ctrl);
            }
        }

        /// <summary>
        /// Same marshalling pattern as AddPanelItem, for adding provider names to the three list
        /// views.
        /// </summary>
        public static void AddListViewItem(System.Windows.Forms.ListView lv, System.Windows.Forms.ListViewItem lvi)
        {
            if (lv.InvokeRequired)
            {
                lv.Invoke(new AddListViewItemDelegate(AddListViewItem), new object[] { lv, lvi });
            }
            else
            {
                lv.Items.Add(lvi);
            }
        }

        /// <summary>
        /// Same marshalling pattern, used to add a rendered template preview to the template pane.
        /// </summary>
        public static void AddTemplatePaneItem(TemplatePane pane, Image img, string name, GardeTia.Template.Template tpl)
        {
            if (pane.InvokeRequired)
            {
                pane.Invoke(new AddTemplatePaneItemDelegate(AddTemplatePaneItem), new object[] { pane, img, name, tpl });
            }
            else
            {
                pane.AddItem(img, name, tpl);
            }
        }

        /// <summary>
        /// Runs on bgPrepare's thread and fills the form. It adds one checked row per album, one
        /// preview per supported template that renders, and each enabled provider to every list
        /// whose capability it has. Errors thrown here surface as e.Error in
        /// bgPrepare_RunWorkerCompleted.
        /// </summary>
        void bgPrepare_DoWork(object sender, DoWorkEventArgs e)
        {
            foreach (DictionaryEntry album in albums)
            {
                // get the album
                AlbumInfo ai = (AlbumInfo)album.Value;
                // FolderNameClean is derived from the folder name relative to the application
                // path. It is later used when logging the selected titles in bgWorker_DoWork.
                ai.FolderNameClean = Helper.MakeClean(AppConfig.Instance.PathApplication, ai.FolderName);

                ucAlbum row = new ucAlbum();
                // The folder name is the fallback shown in the artist box when no file carries
                // album-artist tags.
                row.Artist = ai.FolderName;

                // loop through all music; TagLib reads local files only, so an FTP folder keeps
                // the folder name
                foreach (string filename in ai.TitleDirectory.StartsWith("ftp://") ? new string[0] : Directory.GetFiles(ai.TitleDirectory, "*.mp3"))
                {
                    // Each MP3 is read in turn, so the last file with a non-empty album artist or
                    // album decides the displayed values. A file that fails to parse is logged and
                    // skipped.
                    try
                    {
                        // get the metadata
                        TagLib.File tag = TagLib.File.Create(filename);

                        // if a artist was found, save it and display it                                        
                        if (!String.IsNullOrEmpty(tag.Tag.FirstAlbumArtist))
                        {
                            // Updates both the row text and the AlbumInfo.
                            row.Artist = ai.Artist = tag.Tag.FirstAlbumArtist;
                        }

                        // if a album name was found, save it and display it
                        if (!String.IsNullOrEmpty(tag.Tag.Album))
                        {
                            row.Album = ai.Title = tag.Tag.Album;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the message is logged. The album row is still added.
                        Log.Write("Error preparation: " + ex.Message);
                    }
                }

                // laod existing albuminfo (if exists);
                if (AppConfig.Instance.Connection.FileExists(Helper.PathCombine(ai.TitleDirectory, "MusicInfo.gardetia")))
                {
                    // A saved file, when it loads, replaces the scanned AlbumInfo for this row, so
                    // earlier collected data (template, rating, tracks and so on) is reused.
                    Log.Write("Loading previously saved AlbumInfo file '" + Helper.PathCombine(ai.TitleDirectory, "MusicInfo.gardetia") + "'");
                    AlbumInfo FileAi = Helper.LoadAlbumInfo(Helper.PathCombine(ai.TitleDirectory, "MusicInfo.gardetia"), AppConfig.Instance.Connection);
                    // If loading returns null, the scanned AlbumInfo is kept.
                    if (FileAi != null) {
                        // The three folder fields are kept from the current scan, so the row keeps
                        // pointing at the folder it was found in, whatever the saved file holds.
                        // Artist and title set from tags above are not carried into the copy, but
                        // the row's text still shows them and btnGet_Click copies that text back.
                        string[] tmp = new string[] { ai.TitleDirectory, ai.FolderName, ai.FolderNameClean };
                        ai = FileAi.Copy();
                        ai.TitleDirectory = string.Copy(tmp[0]);
                        ai.FolderName = string.Copy(tmp[1]);
                        ai.FolderNameClean = string.Copy(tmp[2]);
                    }
                }

                // Every album starts ticked. The row's Tag carries the AlbumInfo that btnGet_Click
                // later reads back.
                row.Check = true;
                row.Tag = ai;
                // Ticking or unticking an album re-evaluates whether Get can be enabled.
                row.chk.CheckedChanged += new EventHandler(chk_CheckedChanged);

                AddPanelItem(panel, row);

            }

            // just to have something to render the thumbs with!
            AlbumInfo TestInfo = new AlbumInfo();
            // Fixed sample values used only to render each template's preview thumbnail.
            TestInfo.Artist = "Pink Floyd";
            TestInfo.Title = "Delicate Sound of Thunder";
            TestInfo.Year = "1988";
            TestInfo.Rating = "9.0";

            foreach (String TemplateName in HelperEx.GetSupportedTemplateNames(ProviderType.Music))
            {
                // The preview is written into the template's own folder as thumbTemplate.jpg.
                string image = System.IO.Path.Combine(System.IO.Path.Combine(AppConfig.Instance.PathTemplatesMusic, TemplateName), "thumbTemplate.jpg");

                GardeTia.Template.Template ImageTemplate = new Template.Template();
                ImageTemplate.NoCoverFileName = System.IO.Path.Combine(AppConfig.Instance.PathIcons, "NoCover.png");
                // The no-cover image gives the renderer something to draw in place of a cover,
                // since the sample has none.
                ImageTemplate.Load(System.IO.Path.Combine(System.IO.Path.Combine(AppConfig.Instance.PathTemplatesMusic, TemplateName), "template.xml"));

                // A template whose preview fails to render is left out of the pane, so it cannot
                // be chosen.
                if (Helper.RenderMusicBackgroundThumb(TestInfo, ImageTemplate, image, AppConfig.Instance.Settings.BackgroundQuality))
                {
                    Image img = Image.FromFile(image);
                    AddTemplatePaneItem(lstTemplates, img, TemplateName, ImageTemplate);
                }
            }

            // add providers
            foreach (IMusicProvider mp in AppConfig.Instance.Providers.musicProviders)
            {
                // disabled?; skip this.
                if (HelperEx.IsMusicInfoProviderDisabled(mp.Name))
                    continue;

                // A provider can appear in one, two or all three lists, depending on its Supports
                // flags.
                if (mp.SupportsCover)
                    AddListViewItem(lstCovers, new ListViewItem(mp.Name));

                if (mp.SupportsInfo)
                    AddListViewItem(lstMusicInfo, new ListViewItem(mp.Name));

                if (mp.SupportsRating)
                    AddListViewItem(lstRating, new ListViewItem(mp.Name));
            }
        }

        /// <summary>
        /// Handler for each album row's checkbox.
        /// </summary>
        void chk_CheckedChanged(object sender, EventArgs e)
        {
            EnableCheckButton();
        }

        /// <summary>
        /// Runs on the UI thread once preparation ends, even after an error, so the form always
        /// becomes usable. Defaults are applied only now because the lists and template pane are
        /// filled by then.
        /// </summary>
        void bgPrepare_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                MessageBox.Show(e.Error.Message, AppConfig.L["ERROR"], MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Checking list items here raises ItemChecked, which re-runs EnableCheckButton. The
            // explicit call below also covers the case where nothing is checked.
            LoadDefaultValues();
            this.Cursor = Cursors.Default;
            EnableCheckButton();
            btnCancel.Enabled = true;
        }

        /// <summary>
        /// Both buttons stay disabled and the wait cursor shows until bgPrepare_RunWorkerCompleted
        /// restores them.
        /// </summary>
        private void frmMusicCollector_Load(object sender, EventArgs e)
        {
            btnGet.Enabled = false;
            btnCancel.Enabled = false;
            this.Cursor = Cursors.WaitCursor;

            bgPrepare.RunWorkerAsync();

            // Shrinks the form to end 20 pixels below the Get button. For example, with a 23-pixel
            // caption the height is 536 + 23 + 23 + 20 = 602.
            this.Height = (btnGet.Location.Y + btnGet.Height + SystemInformation.CaptionHeight + 20);
        }

        /// <summary>
        /// Restores the previous choices by case-insensitive name matching. Only the first template
        /// whose text matches is selected. A provider is ticked if its name appears anywhere in the
        /// saved list, and names no longer listed are ignored.
        /// </summary>
        private void LoadDefaultValues()
        {
            // template
            foreach (ToggleButton btn in lstTemplates.GetItems())
            {
                if (String.Compare(btn.Text, AppConfig.Instance.Settings.defaultMusicTemplate, true) == 0)
                {
                    btn.Checked = true;
                    break;
                }
            }

            // ensure that the template is visible
            if (lstTemplates.GetSelectedItems().Count > 0)
                lstTemplates.EnsureVisible(lstTemplates.GetSelectedItems()[0]);

            // cover
            foreach (ListViewItem item in lstCovers.Items)
            {
                foreach (String name in AppConfig.Instance.Settings.defaultMusicCoverProviders)
                {
                    if (String.Compare(name, item.Text, true) == 0)
                    {
                        item.Checked = true;
                        break;
                    }
                }
            }

            // album info
            foreach (ListViewItem item in lstMusicInfo.Items)
            {
                foreach (String name in AppConfig.Instance.Settings.defaultMusicAlbumInfoProviders)
                {
                    if (String.Compare(name, item.Text, true) == 0)
                    {
                        item.Checked = true;
                        break;
                    }
                }
            }

            // rating
            foreach (ListViewItem item in lstRating.Items)
            {
                foreach (String name in AppConfig.Instance.Settings.defaultMusicRatingProviders)
                {
                    if (String.Compare(name, item.Text, true) == 0)
                    {
                        item.Checked = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites, not merges, the saved defaults with the current choices. Indexing [0]
        /// requires a selected template, which EnableCheckButton demands before Get is enabled.
        /// </summary>
        private void SaveDefaultValues()
        {
            AppConfig.Instance.Settings.defaultMusicTemplate = lstTemplates.GetSelectedItems()[0].Text;

            // cover
            AppConfig.Instance.Settings.defaultMusicCoverProviders.Clear();
            foreach (ListViewItem item in lstCovers.CheckedItems)
            {
                AppConfig.Instance.Settings.defaultMusicCoverProviders.Add(item.Text);
            }

            // album info
            AppConfig.Instance.Settings.defaultMusicAlbumInfoProviders.Clear();
            foreach (ListViewItem item in lstMusicInfo.CheckedItems)
            {
                AppConfig.Instance.Settings.defaultMusicAlbumInfoProviders.Add(item.Text);
            }

            // rating
            AppConfig.Instance.Settings.defaultMusicRatingProviders.Clear();
            foreach (ListViewItem item in lstRating.CheckedItems)
            {
                AppConfig.Instance.Settings.defaultMusicRatingProviders.Add(item.Text);
            }
        }

        /// <summary>
        /// Runs on the UI thread. It takes a snapshot of the user's choices into fields that
        /// bgWorker_DoWork reads, then starts the worker. Controls stay disabled until
        /// bgWorker_RunWorkerCompleted.
        /// </summary>
        void btnGet_Click(object sender, EventArgs e)
        {
            EnableControls(false);
            albums.Clear();

            // find the albums that we want to render
            for (int i = 0; i < panel.Controls.Count; i++)
            {
                // Every panel child is a ucAlbum added by bgPrepare. The loop index i becomes the
                // album's key and its PanelStatus row.
                ucAlbum alb = (ucAlbum)panel.Controls[i];
                if (alb.Check)
                {
                    AlbumInfo ai = (AlbumInfo)panel.Controls[i].Tag;

                    // keep the title and artist given
                    ai.Artist = alb.Artist;
                    // The row's text, which the user may have edited, overrides the artist and
                    // title held in the AlbumInfo.
                    ai.Title = alb.Album;

                    albums.Add(i, ai);
                }
            }

            // clear list again
            musicProviders.Clear();

            // add covers
            mpCovers.Clear();
            foreach (ListViewItem item in lstCovers.CheckedItems)
            {
                // Providers are looked up again by display name. A name that resolves to null is
                // skipped.
                IMusicProvider Provider = AppConfig.Instance.Providers.GetMusicProvider(item.Text);
                if (Provider != null)
                {
                    mpCovers.Add(Provider);
                    // The same provider ticked in several lists is added to mpCovers, mpAlbumInfo
                    // and mpRating as needed, but only once to musicProviders.
                    AddToProviderList(Provider);
                }
            }

            // add albuminfo
            mpAlbumInfo.Clear();
            foreach (ListViewItem item in lstMusicInfo.CheckedItems)
            {
                IMusicProvider Provider = AppConfig.Instance.Providers.GetMusicProvider(item.Text);
                if (Provider != null)
                {
                    mpAlbumInfo.Add(Provider);
                    AddToProviderList(Provider);
                }
            }

            // add rating
            mpRating.Clear();
            foreach (ListViewItem item in lstRating.CheckedItems)
            {
                IMusicProvider Provider = AppConfig.Instance.Providers.GetMusicProvider(item.Text);
                if (Provider != null)
                {
                    mpRating.Add(Provider);
                    AddToProviderList(Provider);
                }
            }

            // The pane's selected button carries the loaded Template object in its Tag.
            selectedTemplate = (GardeTia.Template.Template)lstTemplates.GetSelectedItems()[0].Tag;

            // save the options as the default one next time
            SaveDefaultValues();

            bgWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Deduplicates by case-insensitive name. For example, a provider ticked under Cover and
        /// Rating is appended on the first call and ignored on the second.
        /// </summary>
        private void AddToProviderList(IMusicProvider MusicProvider)
        {
            foreach (IMusicProvider Provider in musicProviders)
            {
                if (String.Compare(Provider.Name, MusicProvider.Name, true) == 0)
                    return;
            }
            musicProviders.Add(MusicProvider);
        }

        /// <summary>
        /// Runs on the UI thread after bgWorker_DoWork returns or throws, and re-enables the
        /// controls in both cases.
        /// </summary>
        void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            EnableControls(true);
            // A run that failed is shown as such and the dialog does not report OK.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, AppConfig.L["ERROR"], MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The Cancel button becomes the way to close with DialogResult.OK, so the caller sees
            // OK after a successful run.
            btnCancel.Text = "Done";
            btnCancel.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Copies the keys into a separate ArrayList so the caller can sort or iterate them apart
        /// from the table.
        /// </summary>
        public static ArrayList GetKeys(Hashtable table)
        {
            return new ArrayList(table.Keys);
        }

        /// <summary>
        /// Called from the collector while it runs. It maps the reported album to its panel row by
        /// case-insensitive FolderName, and if several albums match, the last one found wins.
        /// </summary>
        void AlbumCollector_OnStatusUpdate(object sender, AlbumCollectorEventArgs e)
        {
            int index = -1;
            foreach (object key in GetKeys(albums))
            {
                if (((AlbumInfo)albums[key]).FolderName.Equals(e.AlbumInfo.FolderName, StringComparison.CurrentCultureIgnoreCase))
                {
                    index = (int)key;
                }
            }

            if (index != -1)
            {
                string tmp = PanelStatus.GetStatus(index);
                // Draws a growing bar of '|' characters. Any status that is not already a bar is
                // replaced, so "Found 2 album(s)!" becomes "|". A bar of 50 characters restarts at
                // "|", so the bar never exceeds 50.
                if (!tmp.StartsWith("|")) tmp = String.Empty;
                if (tmp.Length == 50)
                    tmp = "|";
                else
                    tmp = tmp + "|";
                PanelStatus.SetStatus(index, tmp);
            }
        }

        // background tasks
        void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Keys are panel indexes, so sorting makes logging, collecting and the dialogs follow
            // the order of the rows on screen.
            ArrayList list = GetKeys(albums);
            list.Sort();
            Log.Write("Started collecting music information for the following albums", AppEvent.Normal);
            foreach (object key in list)
            {
                Log.Write("Title: " + ((AlbumInfo)albums[key]).FolderNameClean, 1);
            }

            // start the show
            MusicCollector mc = new MusicCollector();
            // The thread count comes from the DownloadThreads setting. Status events arrive
            // through AlbumCollector_OnStatusUpdate.
            mc.Threads = AppConfig.Instance.Settings.DownloadThreads;
            mc.OnStatusUpdate += new AlbumCollectorEvent(AlbumCollector_OnStatusUpdate);

            // add albums and providers
            foreach (object key in list)
            {
                mc.Albums.Add((AlbumInfo)albums[key]);
            }
            // Only the cover providers are passed separately. Providers receives the deduplicated
            // union of all three lists.
            mc.CoverProviders.AddRange(mpCovers);
            for (int i = 0; i < musicProviders.Count; i++)
            {
                mc.Providers.Add(musicProviders[i]);
            }

            DateTime dtStart = DateTime.Now;
            // Results are read from mc.SearchResult only after this call returns. The timing
            // around it is logged as hours:minutes:seconds, for example 1 h 2 min 5 s gives
            // "01:02:05".
            mc.Collect();

            TimeSpan ts = DateTime.Now - dtStart;
            Log.Write(String.Format("Finished collecting album information, collecting phase took {0}:{1}:{2}", ts.Hours.ToString("00"), ts.Minutes.ToString("00"), ts.Seconds.ToString("00")), AppEvent.Normal);

            // process results for each album
            foreach (object key in list)
            {

                // get it
                AlbumInfo ai = (AlbumInfo)albums[key];

                // find all the results for this album
                List<AlbumCollectorSearchResult> albumResult = new List<AlbumCollectorSearchResult>();
                // Results are matched to an album by case-insensitive TitleDirectory, so each
                // album gets only the hits found for its own folder.
                foreach (AlbumCollectorSearchResult r in mc.SearchResult)
                {
                    if (r.AlbumInfo.TitleDirectory.Equals(ai.TitleDirectory, StringComparison.CurrentCultureIgnoreCase))
                        albumResult.Add(r);
                }

                // if there are none
                if (albumResult.Count == 0)
                {
                    // This first pass only reports the counts. It runs for every album before any
                    // selection dialog opens.
                    PanelStatus.SetStatus((int)key, "No album(s) found matching your search!");
                    continue;
                }
                else
                {
                    PanelStatus.SetStatus((int)key, "Found " + albumResult.Count.ToString() + " album(s)!");
                }
            }

            // loop through albums again
            foreach (object key in list)
            {

                // get it
                AlbumInfo ai = (AlbumInfo)albums[key];

                // find all the results for this album
                List<AlbumCollectorSearchResult> albumResult = new List<AlbumCollectorSearchResult>();
                // The same matching as the first pass. Albums without results get no dialog.
                foreach (AlbumCollectorSearchResult r in mc.SearchResult)
                {
                    if (r.AlbumInfo.TitleDirectory.Equals(ai.TitleDirectory, StringComparison.CurrentCultureIgnoreCase))
                        albumResult.Add(r);
                }

                // if there are none
                if (albumResult.Count == 0)
                    continue;

                // The dialog receives this album's results and the three provider lists so it can
                // offer choices for each.
                frmMusicSelect frm = new frmMusicSelect(ai.Artist, ai.Title);
                frm.searchResult = albumResult;
                frm.mpCovers = mpCovers;
                frm.mpAlbumInfo = mpAlbumInfo;
                frm.mpRating = mpRating;

                // ShowModalWindow marshals to the UI thread, and this worker thread waits until
                // the user closes the dialog.
                if (ShowModalWindow(frm) == DialogResult.OK)
                {
                    // Each block below applies only if the user picked exactly one item in that
                    // dialog list. Otherwise that part of the AlbumInfo stays as it was.
                    if (frm.lstCovers.GetSelectedItems().Count == 1)
                    {
                        ai.GUID = ((ToggleButtonTagInfo)frm.lstCovers.GetSelectedItems()[0].Tag).AlbumInfo.GUID;
                        // The cover is expected in the local temp folder as tmp_<GUID>.jpg, named
                        // after the chosen result's GUID. It is copied unchanged to
                        // front_cover.gardetia through the connection.
                        AppConfig.Instance.Connection.CopyFile(Helper.PathCombine(Path.GetTempPath(), "tmp_" + ai.GUID + ".jpg"), Helper.PathCombine(ai.TitleDirectory, "front_cover.gardetia"));

                        PanelStatus.SetStatus((int)key, "Generating thumbnail");
                        Log.Write("Generating thumbnail image '" + Helper.PathCombine(ai.TitleDirectory, "folder.jpg") + "' Quality: " + AppConfig.Instance.Settings.CoverQuality);

                        // render folder.jpg
                        Image img = Image.FromFile(Helper.PathCombine(Path.GetTempPath(), "tmp_" + ai.GUID + ".jpg"));
                        // folder.jpg is a copy resized to the model's folder image size, saved at
                        // CoverQuality to a local temp file, then copied through the connection
                        // and deleted locally.
                        Image img2 = HelperEx.ResizeImage(img, AppConfig.Instance.Model.Folder.ImageSize.Width, AppConfig.Instance.Model.Folder.ImageSize.Height);
                        string tmpName = System.IO.Path.GetTempFileName();
                        Utility.SaveJpeg(tmpName, img2, AppConfig.Instance.Settings.CoverQuality);
                        // Both images are disposed before the copy, releasing the file lock that
                        // Image.FromFile holds on the temp cover.
                        img2.Dispose();
                        img.Dispose();

                        AppConfig.Instance.Connection.CopyFile(tmpName, Helper.PathCombine(ai.TitleDirectory, "folder.jpg"));
                        File.Delete(tmpName);
                    }

                    if (frm.lstInfo.GetSelectedItems().Count == 1)
                    {
                        ai.Artist = ((ToggleButtonTagInfo)frm.lstInfo.GetSelectedItems()[0].Tag).AlbumInfo.Artist;
                        ai.Label = ((ToggleButtonTagInfo)frm.lstInfo.GetSelectedItems()[0].Tag).AlbumInfo.Label;
                        ai.Title = ((ToggleButtonTagInfo)frm.lstInfo.GetSelectedItems()[0].Tag).AlbumInfo.Title;
                        ai.Year = ((ToggleButtonTagInfo)frm.lstInfo.GetSelectedItems()[0].Tag).AlbumInfo.Year;
                        // Tracks replace any already present, for example from a loaded MusicInfo
                        // file.
                        ai.Tracks = new List<Track>(((ToggleButtonTagInfo)frm.lstInfo.GetSelectedItems()[0].Tag).AlbumInfo.Tracks);
                    }

                    // The rating is taken from the single selected rating result.
                    if (frm.lstRating.GetSelectedItems().Count == 1)
                    {
                        ai.Rating = ((ToggleButtonTagInfo)frm.lstRating.GetSelectedItems()[0].Tag).AlbumInfo.Rating;
                    }

                    // The template name is stored in the AlbumInfo, so the saved file records
                    // which template was used.
                    ai.Template = selectedTemplate.Name;

                    // The info file is written before rendering. It is the same MusicInfo.gardetia
                    // that bgPrepare loads on the next run.
                    Helper.SaveAlbumInfo(Helper.PathCombine(ai.TitleDirectory, "MusicInfo.gardetia"), ai, AppConfig.Instance.Connection);
                    
                    PanelStatus.SetStatus((int)key, "Rendering background");
                    // The background is rendered into the folder under the model's background file
                    // name, at BackgroundQuality.
                    Helper.RenderBackground(ai, selectedTemplate, Helper.PathCombine(ai.TitleDirectory, AppConfig.Instance.Model.Background.Filename), AppConfig.Instance.Settings.BackgroundQuality, AppConfig.Instance.Connection);

                    Log.Write("Successfully completed", AppEvent.Normal);
                    PanelStatus.SetStatus((int)key, "Successfully completed");
                    // A completed album is unticked, so a second Get skips it unless it is ticked
                    // again.
                    PanelStatus.SetChecked((int)key, false);
                }
                else
                {
                    // Closing the dialog with anything but OK leaves the folder untouched.
                    PanelStatus.SetStatus((int)key, "Skipping, User Canceled!");
                }

            }

            // delete temporaly jpg files
            foreach (string filename in Directory.GetFiles(Path.GetTempPath(), "tmp_*.jpg"))
            {
                // Removes every tmp_*.jpg in the temp folder, including files left by earlier
                // runs. A file that cannot be deleted is ignored.
                try
                {
                    File.Delete(filename);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The live table, not a copy. Changes made here before the form loads decide which rows
        /// bgPrepare builds.
        /// </summary>
        public Hashtable Albums
        {
            get
            {
                return albums;
            }
        }

        /// <summary>
        /// Locks or unlocks every input, including each album row, while bgWorker runs. The
        /// template pane turns grey when disabled.
        /// </summary>
        private void EnableControls(bool enable)
        {
            btnCancel.Enabled = enable;
            btnGet.Enabled = enable;

            foreach (Control c in panel.Controls)
            {
                ucAlbum item = (ucAlbum)c;
                item.Enabled = enable;
            }

            if (enable)
                lstTemplates.BackColor = Color.White;
            else
                lstTemplates.BackColor = SystemColors.Control;

            lstTemplates.Enabled = enable;
            lstCovers.Enabled = enable;
            lstMusicInfo.Enabled = enable;
            lstRating.Enabled = enable;
        }

        // dummy call to say that we don't have a thumbnail callback method (not needed for music)
        public bool ThumbnailCallback()
        {
            return false;
        }

        /// <summary>
        /// Re-evaluates the Get button like the other change handlers.
        /// </summary>
        private void lstMovies_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            EnableCheckButton();
        }

        /// <summary>
        /// Get is enabled only when at least one album is ticked, exactly one template is selected
        /// and at least one provider is ticked in any of the three lists. This matches the
        /// preconditions of btnGet_Click and SaveDefaultValues.
        /// </summary>
        private void EnableCheckButton()
        {
            // count how many checked albums we have
            int count = 0;
            foreach (Control c in panel.Controls)
            {
                ucAlbum item = (ucAlbum)c;
                if (item.Check)
                    count++;
            }

            if ((count > 0) && (lstTemplates.GetSelectedItems().Count == 1))
            {
                if ((lstCovers.CheckedItems.Count > 0) || 
                    (lstMusicInfo.CheckedItems.Count > 0) ||
                    (lstRating.CheckedItems.Count > 0))
                {
                    btnGet.Enabled = true;
                    return;
                }
            }

            btnGet.Enabled = false;
        }


        /// <summary>
        /// The template pane raises OnButtonClick when a template button is toggled, which can
        /// change the single-selection condition.
        /// </summary>
        private void lstTemplates2_OnButtonClick(object sender, EventArgs e)
        {
            EnableCheckButton();
        }

        private void lstTemplates_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableCheckButton();
        }

        /// <summary>
        /// Wired in the designer to all three provider lists, so ticking any provider re-evaluates
        /// Get.
        /// </summary>
        private void lstCovers_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            EnableCheckButton();
        }

        delegate DialogResult ShowModalWindowDelegate(Form frm);
        /// <summary>
        /// Lets bgWorker open a dialog owned by this form. Off the UI thread it re-invokes itself
        /// through Invoke and returns the dialog's result to the waiting worker.
        /// </summary>
        private DialogResult ShowModalWindow(Form frm)
        {
            if (this.InvokeRequired)
                return (DialogResult)this.Invoke(new ShowModalWindowDelegate(ShowModalWindow), new object[] { frm });
            else
                return frm.ShowDialog(this);
        }

        /// <summary>
        /// Delegates matching the helpers' signatures, which Invoke needs to call them back on the
        /// UI thread.
        /// </summary>
        private delegate void AddListViewItemDelegate(System.Windows.Forms.ListView lv, System.Windows.Forms.ListViewItem lvi);
        private delegate void AddPanelItemDelegate(System.Windows.Forms.Panel panel, System.Windows.Forms.Control ctrl);
        private delegate void AddTemplatePaneItemDelegate(TemplatePane pane, Image img, string name, GardeTia.Template.Template tpl);
    }
}
