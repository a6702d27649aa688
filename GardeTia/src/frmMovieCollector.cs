/*
 * Shows a dialog where the user picks movie folders, a template and metadata providers, then looks
 * up each checked folder and writes the chosen artwork and details into it. On load, bgPrepare
 * fills the movie list from the Movies table, merging any saved MovieInfo.gardetia, renders
 * template thumbnails and lists enabled providers. Get then rebuilds the table from the checked
 * rows keyed by row index, stores the choices as defaults and starts bgWorker. The worker runs
 * MovieCollector, posts row status, asks the user to choose per folder through frmMovieSelect, and
 * saves images, metadata and a rendered background.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.IO;

using GardeTia.Common;
using GardeTia.Template;


#endregion

namespace GardeTia
{
    public class frmMovieCollector : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView lstMovies;
        private System.Windows.Forms.Button btnGet;
        private ColumnHeader colFolderName;
        private ColumnHeader colCleanName;
        private ColumnHeader colStatus;
        private Button btnCancel;
        private BackgroundWorker bgWorker;
        private ContextMenuStrip menu;
        private ToolStripMenuItem mnuChangeTitle;
        private Template.Template selectedTemplate;
        private Label lblSelectTemplate;
        private Label lblSelectMovie;
        private Label lblCover;
        private Label lblMovieInfo;
        private NiceLine niceLine1;
        private Label lblRating;
        private ListView lstCovers;
        private ColumnHeader columnHeader1;
        private ListView lstMovieInfo;
        private ColumnHeader columnHeader2;
        private ListView lstRating;
        private ColumnHeader columnHeader3;
        private ImageList imgListTemplate;
        private ListView lstCastDirector;
        private ColumnHeader columnHeader4;
        private Label lblCastDirector;
        private TemplatePane lstTemplates2;
        private BackgroundWorker bgPrepare;
        private ListView lstFanArt;
        private ColumnHeader columnHeader5;
        private Label label1;

        /// <summary>
        /// Before Get this holds whatever the caller put in through Movies, and only its values are
        /// read; from Get on its keys are int row indexes of lstMovies and its values the MovieInfo
        /// objects from those rows' tags.
        /// </summary>
        private Hashtable movies = new Hashtable();

        /// <summary>
        /// Union of every movie provider checked in any of the four lists, with one entry per name;
        /// this is the list MovieCollector searches with.
        /// </summary>
        List<IMovieProviderExt> movieProviders = new List<IMovieProviderExt>();
        /// <summary>
        /// Fan-art providers checked for the run; filled in parallel with mpFanArt.
        /// </summary>
        List<IFanArtProvider> fanArtProviders = new List<IFanArtProvider>();

        /// <summary>
        /// Per-category selections; mpFanArt and mpCovers also go to MovieCollector, while all five
        /// are handed to frmMovieSelect so it can group results by the role each provider was
        /// chosen for.
        /// </summary>
        List<IFanArtProvider> mpFanArt = new List<IFanArtProvider>();
        List<IMovieProviderExt> mpCovers = new List<IMovieProviderExt>();
        List<IMovieProviderExt> mpMovieInfo = new List<IMovieProviderExt>();
        List<IMovieProviderExt> mpCastDirector = new List<IMovieProviderExt>();
        List<IMovieProviderExt> mpRating = new List<IMovieProviderExt>();

        /// <summary>
        /// Event wiring is done here rather than in the designer code; bgPrepare is only started
        /// from the Load handler, so everything it needs must exist once the constructor returns.
        /// </summary>
        public frmMovieCollector()
        {
            InitializeComponent();
            SetLanguage();

            bgWorker.DoWork += new DoWorkEventHandler(bgWorker_DoWork);
            bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorker_RunWorkerCompleted);

            // ListViewStatus is pointed at lstMovies, so the int keys passed to its SetStatus,
            // GetStatus and SetChecked calls below are row indexes of this list.
            ListViewStatus.ListView = lstMovies;

            lstTemplates2.OnButtonClick += new EventHandler(lstTemplates2_OnButtonClick);
            bgPrepare.DoWork += new DoWorkEventHandler(bgPrepare_DoWork);
            bgPrepare.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgPrepare_RunWorkerCompleted);
        }

        /// <summary>
        /// Replaces the designer's English captions with strings from AppConfig.L; column headers
        /// are reached through each header's Index so the lookup keeps working if the column order
        /// changes.
        /// </summary>
        private void SetLanguage()
        {
            this.Text = AppConfig.L["MOVIE_COLLECTOR_TEXT"];
            lblSelectMovie.Text = AppConfig.L["MOVIE_COLLECTOR_SELECT_MOVIE"];
            lblSelectTemplate.Text = AppConfig.L["MOVIE_COLLECTOR_SELECT_TEMPLATE"];
            lstMovies.Columns[colCleanName.Index].Text = AppConfig.L["MOVIE_COLLECTOR_COL_TITLE"];
            lstMovies.Columns[colFolderName.Index].Text = AppConfig.L["MOVIE_COLLECTOR_COL_FOLDER"];
            lstMovies.Columns[colStatus.Index].Text = AppConfig.L["MOVIE_COLLECTOR_COL_STATUS"];
            lblCover.Text = AppConfig.L["MOVIE_COLLECTOR_COVER"];
            lblMovieInfo.Text = AppConfig.L["MOVIE_COLLECTOR_MOVIE_INFO"];
            lblRating.Text = AppConfig.L["MOVIE_COLLECTOR_RATING"];
            mnuChangeTitle.Text = AppConfig.L["MOVIE_COLLECTOR_CHANGE_TITLE"];
            btnGet.Text = AppConfig.L["MOVIE_COLLECTOR_GET"];
            btnCancel.Text = AppConfig.L["CANCEL"];
            lblCastDirector.Text = AppConfig.L["MOVIE_COLLECTOR_CAST_DIRECTOR"];
        }

        private delegate void AddListViewItemDelegate(ListView lv, ListViewItem lvi);
        /// <summary>
        /// Callable from any thread: off the UI thread it re-invokes itself through Control.Invoke,
        /// which blocks the caller until the item is added on the thread that owns the list.
        /// </summary>
        public static void AddListViewItem(ListView lv, ListViewItem lvi)
        {
            if (lv.InvokeRequired)
            {
                AddListViewItemDelegate del = new AddListViewItemDelegate(frmMovieCollector.AddListViewItem);
                lv.Invoke(del, new object[] { lv, lvi });
            }
            else
            {
                lv.Items.Add(lvi);
            }
        }

        private delegate void AddTemplatePaneItemDelegate(TemplatePane pane, Image img, string name, Template.Template tpl);
        /// <summary>
        /// Same marshalling pattern as AddListViewItem, for the custom template pane; the worker
        /// waits until the item is in the pane.
        /// </summary>
        public static void AddTemplatePaneItem(TemplatePane pane, Image img, string name, Template.Template tpl)
        {
            if (pane.InvokeRequired)
            {
                AddTemplatePaneItemDelegate del = new AddTemplatePaneItemDelegate(frmMovieCollector.AddTemplatePaneItem);
                pane.Invoke(del, new object[] { pane, img, name, tpl });
            }
            else
            {
                pane.AddItem(img, name,tpl);
            }
        }

        /// <summary>
        /// Runs on a worker thread, so every control change goes through the Invoke helpers above.
        /// Exceptions thrown here reach bgPrepare_RunWorkerCompleted through e.Error and stop the
        /// rest of the preparation.
        /// </summary>
        void bgPrepare_DoWork(object sender, DoWorkEventArgs e)
        {
            foreach (DictionaryEntry DE in this.movies)
            {
                ListViewItem lvi = new ListViewItem();
                MovieInfo movieInfo = (MovieInfo)DE.Value;

                // The clean title is recomputed from the folder name on every open. A previously
                // saved MovieInfo.gardetia does not override it.
                movieInfo.FolderNameClean = Helper.MakeClean(AppConfig.Instance.PathApplication, movieInfo.FolderName);

                // When a saved file exists its contents replace the folder's MovieInfo, but the
                // three path and name values just computed are kept from the current scan.
                if(AppConfig.Instance.Connection.FileExists(Helper.PathCombine(movieInfo.TitleDirectory,"MovieInfo.gardetia")))
                {
                    Log.Write("Loading previously saved MovieInfo file '" + Helper.PathCombine(movieInfo.TitleDirectory, "MovieInfo.gardetia") + "'");
                    MovieInfo tmpMovieInfo = Helper.LoadMovieInfo(Helper.PathCombine(movieInfo.TitleDirectory, "MovieInfo.gardetia"), AppConfig.Instance.Connection);
                    if (tmpMovieInfo != null)
                    {
                        // The three values are saved before the copy overwrites them and written
                        // back afterwards, so a saved file from another location or with an old
                        // clean title does not move or rename the entry. A null result from
                        // LoadMovieInfo leaves the scanned MovieInfo unchanged.
                        string[] strings = { movieInfo.TitleDirectory, movieInfo.FolderName, movieInfo.FolderNameClean };
                        movieInfo = tmpMovieInfo.Copy();
                        movieInfo.TitleDirectory = string.Copy(strings[0]);
                        movieInfo.FolderName = string.Copy(strings[1]);
                        movieInfo.FolderNameClean = string.Copy(strings[2]);
                    }
                }

                // Every folder starts checked, so Get works on all of them unless the user
                // unchecks some.
                lvi.Checked = true;
                lvi.Text = movieInfo.FolderNameClean;
                lvi.SubItems.Add(movieInfo.FolderName);
                // Empty third subitem creates the Status column cell that ListViewStatus writes to
                // later.
                lvi.SubItems.Add("");
                // The tag, not the Movies table entry, is the object btnGet_Click reads, so the
                // loaded copy is the one used in a run.
                lvi.Tag = movieInfo;

                AddListViewItem(lstMovies, lvi);
            }

            {
                // Create a MovieInfo class instance with some data for rendering the template thumbnails.
                MovieInfo mi = new MovieInfo();

                // Fixed sample values fill the template's fields so each thumbnail shows a
                // realistic layout.
                mi.Title = "Test Title";
                mi.OriginalTitle = "Test Original Title";
                mi.Plot = "Some test description of this great movie";
                mi.Rating = "8.0";
                mi.Year = "2008";
                mi.Genres.Add("Action");
                mi.Genres.Add("Adventure");
                mi.Runtime = "90";
                mi.Countries.Add("Sweden");
                mi.Actors.Add("John Sample");
                mi.Directors.Add("John Sample");
                mi.SoundFormats = "DD71";
                mi.Resolutions = "1080P";
                mi.MediaFormats = "BLURAY";

                // The templates have to be loaded before they are displayed in the GUI.
                List<string> templateNames = HelperEx.GetSupportedTemplateNames(ProviderType.Movie);
                foreach (string templateName in templateNames)
                {
                    // Each template lives in its own folder under PathTemplatesMovie, holding
                    // template.xml and the cached thumbTemplate.jpg.
                    string templatePath = Path.Combine(Path.Combine(AppConfig.Instance.PathTemplatesMovie, templateName), "thumbTemplate.jpg");
                    string templateXmlPath = Path.Combine(Path.Combine(AppConfig.Instance.PathTemplatesMovie, templateName), "template.xml");

                    Template.Template template = new Template.Template();
                    template.NoCoverFileName = Path.Combine(AppConfig.Instance.PathIcons, "NoCover.png");
                    template.Load(templateXmlPath);

                    // Only create the thumb if it deos not exist or if the template.xml is newer...
                    if (File.Exists(templatePath))
                    {
                        FileInfo fileInfo = new FileInfo(templatePath);
                        FileInfo templateInfo = new FileInfo(templateXmlPath);
                        
                        // The thumbnail is re-rendered only when template.xml was written after
                        // it; for example, editing template.xml today while the thumbnail dates
                        // from last week forces a new render, otherwise the cached file is reused.
                        if (DateTime.Compare(templateInfo.LastWriteTime, fileInfo.LastWriteTime) > 0)
                        {
                            Helper.RenderBackgroundThumb(mi, template, templatePath, AppConfig.Instance.Settings.BackgroundQuality);
                        }
                    }
                    else
                    {
                        Helper.RenderBackgroundThumb(mi, template, templatePath, AppConfig.Instance.Settings.BackgroundQuality);
                    }

                    // The image is loaded from the path in both branches, so the render above has
                    // to leave a file there.
                    Image img = Image.FromFile(templatePath);

                    AddTemplatePaneItem(lstTemplates2, img, templateName, template);
                }

                // One provider can land in several lists; each capability flag adds it separately,
                // and disabled providers appear in none.
                foreach (IMovieProviderExt mp in AppConfig.Instance.Providers.movieProviders)
                {
                    if (!HelperEx.IsMovieInfoProviderDisabled(mp.Name))
                    {
                        if (mp.SupportsCover)
                            AddListViewItem(lstCovers, new ListViewItem(mp.Name));

                        if (mp.SupportsPlot)
                            AddListViewItem(lstMovieInfo, new ListViewItem(mp.Name));

                        if (mp.SupportsRating)
                            AddListViewItem(lstRating, new ListViewItem(mp.Name));

                        if (mp.SupportsCastAndDirector)
                            AddListViewItem(lstCastDirector, new ListViewItem(mp.Name));
                    }
                }

                foreach (IFanArtProvider fa in AppConfig.Instance.Providers.fanArtProviders)
                {
                    if (!HelperEx.IsFanArtProviderDisabled(fa.Name))
                        AddListViewItem(lstFanArt, new ListViewItem(fa.Name));
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread; even after an error it restores defaults and re-enables the
        /// buttons, so the form stays usable with whatever was listed before the failure.
        /// </summary>
        void bgPrepare_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                MessageBox.Show(e.Error.Message, AppConfig.L["ERROR"], MessageBoxButtons.OK, MessageBoxIcon.Error);
            LoadDefaultValues();
            this.Cursor = Cursors.Default;
            // Get is re-evaluated, not simply enabled, because it needs checked movies, one
            // template and at least one provider.
            EnableCheckButton();
            btnCancel.Enabled = true;
        }

        private void frmMovieCollector2_Load(object sender, EventArgs e)
        {
            // Both buttons stay off until bgPrepare finishes, so no run or close can start while
            // the lists are still being filled.
            btnGet.Enabled = false;
            btnCancel.Enabled = false;

            this.Cursor = Cursors.WaitCursor;

            bgPrepare.RunWorkerAsync();

            // Shrinks the form to end just below the Get button: with Get at Y 536 and 23 high and
            // a caption height of 23, the height becomes 536 + 23 + 23 + 20 = 602.
            this.Height = btnGet.Location.Y + btnGet.Height + SystemInformation.CaptionHeight + 20;
        }

        /// <summary>
        /// Checks the saved template and providers by case-insensitive name match; names with no
        /// matching list item are ignored, and each list scrolls to its first checked entry.
        /// </summary>
        private void LoadDefaultValues()
        {
            foreach (ToggleButton tb in lstTemplates2.GetItems())
            {
                // Only the first template whose text matches is checked; the loop breaks so one
                // template at most is preselected.
                if (string.Compare(tb.Text, AppConfig.Instance.Settings.defaultTemplate, true) == 0)
                {
                    tb.Checked = true;
                    break;
                }
            }

            if (lstTemplates2.GetSelectedItems().Count > 0)
                lstTemplates2.EnsureVisible(lstTemplates2.GetSelectedItems()[0]);

            foreach (ListViewItem lvi in lstFanArt.Items)
            {
                foreach (String name in AppConfig.Instance.Settings.defaultFanArtProviders)
                {
                    if (string.Compare(name, lvi.Text, true) == 0)
                    {
                        lvi.Checked = true;
                        break;
                    }
                }
            }

            if (lstFanArt.CheckedItems.Count > 0)
                lstFanArt.EnsureVisible(lstFanArt.CheckedItems[0].Index);

            foreach (ListViewItem lvi in lstCovers.Items)
            {
                foreach (String name in AppConfig.Instance.Settings.defaultCoverProviders)
                {
                    if (string.Compare(name, lvi.Text, true) == 0)
                    {
                        lvi.Checked = true;
                        break;
                    }
                }
            }
                
            if(lstCovers.CheckedItems.Count > 0)
                lstCovers.EnsureVisible(lstCovers.CheckedItems[0].Index);

            foreach (ListViewItem lvi in lstMovieInfo.Items)
            {
                foreach (String name in AppConfig.Instance.Settings.defaultMovieInfoProviders)
                {
                    if (string.Compare(name, lvi.Text, true) == 0)
                    {
                        lvi.Checked = true;
                        break;
                    }
                }
            }    

            if(lstMovieInfo.CheckedItems.Count > 0)
                lstMovieInfo.EnsureVisible(lstMovieInfo.CheckedItems[0].Index);

            foreach (ListViewItem lvi in lstCastDirector.Items)
            {
                foreach (String name in AppConfig.Instance.Settings.defaultCastDirectorProviders)
                {
                    if (string.Compare(name, lvi.Text, true) == 0)
                    {
                        lvi.Checked = true;
                        break;
                    }
                }
            }

            if(lstCastDirector.CheckedItems.Count > 0)
                lstCastDirector.EnsureVisible(lstCastDirector.CheckedItems[0].Index);

            foreach (ListViewItem lvi in lstRating.Items)
            {
                foreach (String name in AppConfig.Instance.Settings.defaultRatingProviders)
                {
                    if (string.Compare(name, lvi.Text, true) == 0)
                    {
                        lvi.Checked = true;
                        break;
                    }
                }
            }

            if(lstRating.CheckedItems.Count > 0)
                lstRating.EnsureVisible(lstRating.CheckedItems[0].Index);

        }

        /// <summary>
        /// Overwrites every saved default list with the current checks. It reads the first selected
        /// template without a count check, relying on Get being enabled only when exactly one
        /// template is selected.
        /// </summary>
        private void SaveDefaultValues()
        {
            AppConfig.Instance.Settings.defaultTemplate = lstTemplates2.GetSelectedItems()[0].Text;

            AppConfig.Instance.Settings.defaultFanArtProviders.Clear();
            foreach (ListViewItem lvi in lstFanArt.CheckedItems)
                AppConfig.Instance.Settings.defaultFanArtProviders.Add(lvi.Text);

            AppConfig.Instance.Settings.defaultCoverProviders.Clear();
            foreach (ListViewItem lvi in lstCovers.CheckedItems)
                AppConfig.Instance.Settings.defaultCoverProviders.Add(lvi.Text);

            AppConfig.Instance.Settings.defaultMovieInfoProviders.Clear();
            foreach (ListViewItem lvi in lstMovieInfo.CheckedItems)
                AppConfig.Instance.Settings.defaultMovieInfoProviders.Add(lvi.Text);

            AppConfig.Instance.Settings.defaultRatingProviders.Clear();
            foreach (ListViewItem lvi in lstRating.CheckedItems)
                AppConfig.Instance.Settings.defaultRatingProviders.Add(lvi.Text);

            AppConfig.Instance.Settings.defaultCastDirectorProviders.Clear();
            foreach (ListViewItem lvi in lstCastDirector.CheckedItems)
                AppConfig.Instance.Settings.defaultCastDirectorProviders.Add(lvi.Text);
        }

        /// <summary>
        /// Runs on the UI thread and gathers everything bgWorker needs into fields before starting
        /// it, so the worker does not read these controls.
        /// </summary>
        private void btnGet_Click(object sender, EventArgs e)
        {
            EnableControls(false);

            // The table is rebuilt from the checked rows each run, keyed by current row index;
            // lstMovies is disabled during the run, so the indexes stay valid for the status
            // updates.
            movies.Clear();
            foreach (ListViewItem lvi in this.lstMovies.CheckedItems)
                movies.Add(lvi.Index, (MovieInfo)lvi.Tag);

            movieProviders.Clear();
            fanArtProviders.Clear();

            mpFanArt.Clear();
            foreach (ListViewItem lvi in lstFanArt.CheckedItems)
            {
                // Providers are looked up by the displayed name; a name that no longer resolves is
                // skipped without error.
                IFanArtProvider mp = AppConfig.Instance.Providers.GetFanArtProvider(lvi.Text);
                if (mp != null)
                {
                    mpFanArt.Add(mp);
                    fanArtProviders.Add(mp);
                }
            }

            mpCovers.Clear();
            foreach (ListViewItem lvi in lstCovers.CheckedItems)
            {
                IMovieProviderExt mp = AppConfig.Instance.Providers.Get(lvi.Text);
                if (mp != null)
                {
                    mpCovers.Add(mp);
                    // Movie providers also go into the shared union through AddToProviderList, so
                    // a provider checked for both Covers and Rating is searched once but still
                    // listed under both roles.
                    AddToProviderList(mp);
                }
            }

            mpMovieInfo.Clear();
            foreach (ListViewItem lvi in lstMovieInfo.CheckedItems)
            {
                IMovieProviderExt mp = AppConfig.Instance.Providers.Get(lvi.Text);
                if (mp != null)
                {
                    mpMovieInfo.Add(mp);
                    AddToProviderList(mp);
                }
            }

            mpRating.Clear();
            foreach (ListViewItem lvi in lstRating.CheckedItems)
            {
                IMovieProviderExt mp = AppConfig.Instance.Providers.Get(lvi.Text);
                if (mp != null)
                {
                    mpRating.Add(mp);
                    AddToProviderList(mp);
                }
            }

            mpCastDirector.Clear();
            foreach (ListViewItem lvi in lstCastDirector.CheckedItems)
            {
                IMovieProviderExt mp = AppConfig.Instance.Providers.Get(lvi.Text);
                if (mp != null)
                {
                    mpCastDirector.Add(mp);
                    AddToProviderList(mp);
                }
            }

            // The template is read before SaveDefaultValues and before the worker starts; the
            // worker renders with this field.
            selectedTemplate =  (Template.Template)lstTemplates2.GetSelectedItems()[0].Tag;

            SaveDefaultValues();

            bgWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Appends the provider only if no entry with the same name, compared case-insensitively,
        /// is already present, keeping movieProviders free of duplicates.
        /// </summary>
        private void AddToProviderList(IMovieProviderExt MovieProvider)
        {
            foreach (IMovieProviderExt mpe in movieProviders)
            {
                if (string.Compare(mpe.Name, MovieProvider.Name, true) == 0)
                    return;
            }
            movieProviders.Add(MovieProvider);
        }

        /// <summary>
        /// After a run that ends without an error, the Cancel button becomes Done with DialogResult
        /// OK, so closing the dialog then reports OK to the caller.
        /// </summary>
        void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Controls come back in both outcomes so the user can retry after an error.
            EnableControls(true);
            // A run that failed is shown as such and the dialog does not report OK.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, AppConfig.L["ERROR"], MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            btnCancel.Text = AppConfig.L["MOVIE_COLLECTOR_DONE"];
            btnCancel.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Copies the keys into a new list, so callers can sort or iterate it without touching the
        /// table itself.
        /// </summary>
        public static ArrayList GetKeys(Hashtable table)
        {
            return new ArrayList(table.Keys);
        }

        /// <summary>
        /// Handler for collector progress; it turns each event for a folder into one more bar
        /// character in that row's status cell.
        /// </summary>
        void MovieCollector_OnStatusUpdate(object sender, MovieCollectorEventArgs mcs)
        {
            string status = string.Empty;
            switch (mcs.Status)
            {
                case MovieCollectorStatus.Searching:
                    status = AppConfig.L["MOVIE_COLLECTOR_STATUS_SEARCH"];
                    break;
                case MovieCollectorStatus.SearchCompleted:
                    status = AppConfig.L["MOVIE_COLLECTOR_STATUS_COMPLETE"];
                    break;
                case MovieCollectorStatus.DownloadingMovieInfo:
                    status = AppConfig.L["MOVIE_COLLECTOR_STATUS_DOWNLOAD"];
                    break;
                case MovieCollectorStatus.Finished:
                    status = AppConfig.L["MOVIE_COLLECTOR_STATUS_FINISH"];
                    break;
                case MovieCollectorStatus.Error:
                    status = AppConfig.L["MOVIE_COLLECTOR_STATUS_ERROR"];
                    break;
            }

            // Finds the row by case-insensitive folder name; the loop does not stop early, so with
            // duplicate names the last matching key wins, and no match means no update.
            int index = -1;
            foreach (int key in GetKeys(movies))
            {
                if (((MovieInfo)movies[key]).FolderName.Equals(mcs.MovieInfo.FolderName, StringComparison.CurrentCultureIgnoreCase))
                    index = key;
            }
            
            if (index != -1)
            {
                // Text that is not already a bar, such as an earlier status message, is discarded
                // so the bar restarts.
                string s = ListViewStatus.GetStatus(index);
                if (!s.StartsWith("|"))
                    s = string.Empty;

                // The bar grows one character per event and wraps after 40: "|||" becomes "||||",
                // and a 40-character bar resets to "|".
                if (s.Length == 40)
                    s = "|";
                else
                    s += "|";

                ListViewStatus.SetStatus(index, s);
            }
        }

        /// <summary>
        /// Runs on a worker thread after btnGet_Click has filled the fields. Collect gathers all
        /// results first; two passes over the sorted keys then report counts for every row and
        /// afterwards walk the rows in order asking the user to choose.
        /// </summary>
        void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ArrayList al = GetKeys(movies);
            // Sorting the int keys makes processing and logging follow the list's row order.
            al.Sort();

            Log.Write("Started collecting movie information for the following movies", AppEvent.Normal);
            foreach (int key in al)
                Log.Write("Title: " + ((MovieInfo)movies[key]).FolderNameClean, 1);

            MovieCollector movieCollector = new MovieCollector();
            {
                // OnStatusUpdate is subscribed before Collect so progress reaches the rows during
                // the search.
                movieCollector.Threads = AppConfig.Instance.Settings.DownloadThreads;
                movieCollector.OnStatusUpdate += new MovieCollectorEvent(MovieCollector_OnStatusUpdate);

                // Add the list of movies to check.
                foreach (int key in al)
                    movieCollector.Movies.Add((MovieInfo)movies[key]);

                movieCollector.CoverProviders.AddRange(this.mpCovers);
                movieCollector.FanArtProviders.AddRange(this.mpFanArt);

                movieCollector.Providers.AddRange(this.movieProviders);

                DateTime Start = DateTime.Now;
                movieCollector.Collect();
                TimeSpan Duration = DateTime.Now - Start;
                // Only Hours, Minutes and Seconds are formatted, so a run of 3725 seconds logs
                // 01:02:05.
                Log.Write(string.Format("Finished collecting movie information, collecting phase took {0:00}:{1:00}:{2:00}", Duration.Hours, Duration.Minutes, Duration.Seconds), AppEvent.Normal);

                // Process the search results
                foreach (int key in al)
                {
                    // Pick the metadata for this folder from all the served requests (nearly all returned, however some may have timed out and were not returned).
                    MovieInfo movieInfo = (MovieInfo)movies[key];

                    #region Retrieve Search Results

                    // Results are matched to the folder by TitleDirectory, compared
                    // case-insensitively.
                    List<MovieCollectorSearchResult> searchResults = new List<MovieCollectorSearchResult>();
                    foreach (MovieCollectorSearchResult result in movieCollector.SearchResult)
                    {
                        if (result.MovieInfo.TitleDirectory.Equals(movieInfo.TitleDirectory, StringComparison.CurrentCultureIgnoreCase))
                        {
                            searchResults.Add(result);
                        }
                    }

                    List<FanArtCollectorSearchResult> searchResultsFanArt = new List<FanArtCollectorSearchResult>();
                    foreach (FanArtCollectorSearchResult result in movieCollector.SearchResultFanArt)
                    {
                        if (result.MovieInfo.TitleDirectory.Equals(movieInfo.TitleDirectory, StringComparison.CurrentCultureIgnoreCase))
                        {
                            searchResultsFanArt.Add(result);
                        }
                    }

                    if (searchResults.Count == 0 && searchResultsFanArt.Count == 0)
                    {
                        ListViewStatus.SetStatus(key, AppConfig.L["MOVIE_COLLECTOR_STATUS_NOMATCH"]);
                    }
                    else
                    {
                        // The count is movie results plus fan-art results; for example 3 and 2
                        // show as a count of 5.
                        ListViewStatus.SetStatus(key, string.Format(AppConfig.L["MOVIE_COLLECTOR_STATUS_FOUND"], searchResults.Count + searchResultsFanArt.Count));
                    }

                    #endregion
                }

                // Process the search results
                foreach (int key in al)
                {
                    // Pick the metadata for this folder from all the served requests (nearly all returned, however some may have timed out and were not returned).
                    MovieInfo movieInfo = (MovieInfo)movies[key];

                    #region Retrieve Search Results

                    // The same matching as in the first pass, repeated so each folder's lists are
                    // built again for its dialog.
                    List<MovieCollectorSearchResult> searchResults = new List<MovieCollectorSearchResult>();
                    foreach (MovieCollectorSearchResult result in movieCollector.SearchResult)
                    {
                        if (result.MovieInfo.TitleDirectory.Equals(movieInfo.TitleDirectory, StringComparison.CurrentCultureIgnoreCase))
                        {
                            searchResults.Add(result);
                        }
                    }

                    List<FanArtCollectorSearchResult> searchResultsFanArt = new List<FanArtCollectorSearchResult>();
                    foreach (FanArtCollectorSearchResult result in movieCollector.SearchResultFanArt)
                    {
                        if (result.MovieInfo.TitleDirectory.Equals(movieInfo.TitleDirectory, StringComparison.CurrentCultureIgnoreCase))
                        {
                            searchResultsFanArt.Add(result);
                        }
                    }
                    #endregion

                    // Folders with no results are skipped here and keep the no-match status from
                    // the first pass.
                    if (searchResults.Count > 0 || searchResultsFanArt.Count > 0)
                    {
                        frmMovieSelect frm = new frmMovieSelect(movieInfo.FolderNameClean);
                        frm.searchResult = searchResults;
                        frm.searchResultFanArt = searchResultsFanArt;
                        frm.mpCovers = this.mpCovers;
                        frm.mpMovieInfo = this.mpMovieInfo;
                        frm.mpRating = this.mpRating;
                        frm.mpCastDirector = this.mpCastDirector;


                        // The dialog is shown on the UI thread through ShowModalWindow, and the
                        // worker waits on it, so folders are handled one dialog at a time. Any
                        // result other than OK leaves the folder's files untouched.
                        if (ShowModalWindow(frm) == DialogResult.OK)
                        {
                            // Download background

                            if(frm.lstFanArt.GetSelectedItems().Count == 1)
                            {
                                BackDrop backDrop = (BackDrop)frm.lstFanArt.GetSelectedItems()[0].Tag;

                                // The backdrop is downloaded to a temp file, resized to the
                                // selected template's width and height, and then copied through
                                // the connection as fanart.gardetia; if the download fails,
                                // nothing is copied.
                                string downloadedArt = Path.GetTempFileName();

                                ListViewStatus.SetStatus(key, AppConfig.L["MOVIE_COLLECTOR_STATUS_DOWNLOADING_FANART"]);
                                Log.Write("Downloading FanArt (backdrop) '" + backDrop.Url + "' to '" + Helper.PathCombine(movieInfo.TitleDirectory,"fanart.gardetia") + "'");
                                if (WebHelper.DownloadBinaryFile(backDrop.Url, downloadedArt, AppConfig.Instance.Proxy))
                                {
                                    string tempFile = Path.GetTempFileName();

                                    Image img = Image.FromFile(downloadedArt);
                                    Bitmap resizedImage = HelperEx.ResizeImage(img, selectedTemplate.Width, selectedTemplate.Height);
                                    resizedImage.Save(tempFile);

                                    resizedImage.Dispose();
                                    img.Dispose();

                                    AppConfig.Instance.Connection.CopyFile(tempFile, Helper.PathCombine(movieInfo.TitleDirectory, "fanart.gardetia"));

                                    File.Delete(downloadedArt);
                                    File.Delete(tempFile);
                                }
                            }

                            if (frm.lstCovers2.GetSelectedItems().Count == 1)
                            {
                                // The chosen cover's image tag holds the GUID naming a temp file
                                // tmp_<GUID>.jpg that must already exist in the temp folder; it is
                                // copied as front_cover.gardetia.
                                movieInfo.GUID = (string)frm.lstCovers2.GetSelectedItems()[0].Image.Tag;
                                
                                // Copy temporary file
                                AppConfig.Instance.Connection.CopyFile(Helper.PathCombine(Path.GetTempPath(), "tmp_" + movieInfo.GUID + ".jpg"), Helper.PathCombine(movieInfo.TitleDirectory, "front_cover.gardetia"));

                                ListViewStatus.SetStatus(key, AppConfig.L["MOVIE_COLLECTOR_STATUS_GENERATE"]);
                                Log.Write("Generating thumbnail image '" + Helper.PathCombine(movieInfo.TitleDirectory, "folder.jpg") + "' Quality: " + AppConfig.Instance.Settings.CoverQuality);
                                Image img = Image.FromFile(Helper.PathCombine(Path.GetTempPath(),"tmp_" + movieInfo.GUID + ".jpg"));
                                // The thumbnail size and target file name come from the device
                                // model, and the image is saved as JPEG at the configured cover
                                // quality.
                                Bitmap resizedImage = HelperEx.ResizeImage(img, AppConfig.Instance.Model.Folder.ImageSize.Width, AppConfig.Instance.Model.Folder.ImageSize.Height);

                                string tempFile = Path.GetTempFileName();
                                Utility.SaveJpeg(tempFile, resizedImage, AppConfig.Instance.Settings.CoverQuality);
                                
                                resizedImage.Dispose();
                                img.Dispose();

                                // A folder file name ending in .aai gets the JPEG converted to
                                // that format before copying; any other name receives the JPEG
                                // unchanged.
                                if (AppConfig.Instance.Model.Folder.Filename.EndsWith(".aai", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    string tempFile2 = Path.GetTempFileName();
                                    GardeTia.Common.Gfx.ConvertToAAI(tempFile, tempFile2);

                                    AppConfig.Instance.Connection.CopyFile(tempFile2, Helper.PathCombine(movieInfo.TitleDirectory, AppConfig.Instance.Model.Folder.Filename));
                                    File.Delete(tempFile2);
                                }
                                else
                                {
                                    AppConfig.Instance.Connection.CopyFile(tempFile, Helper.PathCombine(movieInfo.TitleDirectory, AppConfig.Instance.Model.Folder.Filename));
                                }

                                try
                                {
                                    File.Delete(tempFile);
                                }
                                catch { }
                            }

                            #region Plot
                            // A movie-info choice replaces all of these fields, including ones
                            // loaded from an earlier MovieInfo.gardetia.
                            if (frm.lstMovieInfo2.GetSelectedItems().Count == 1)
                            {
                                // Each field is taken from the tag of the single selected button;
                                // with no selection the fields stay as loaded.
                                movieInfo.Description = ((ToggleButtonTagInfo)frm.lstMovieInfo2.GetSelectedItems()[0].Tag).MovieInfo.Description;
                                movieInfo.Genres = ((ToggleButtonTagInfo)frm.lstMovieInfo2.GetSelectedItems()[0].Tag).MovieInfo.Genres;
                                movieInfo.OriginalTitle = ((ToggleButtonTagInfo)frm.lstMovieInfo2.GetSelectedItems()[0].Tag).MovieInfo.OriginalTitle;
                                movieInfo.Plot = ((ToggleButtonTagInfo)frm.lstMovieInfo2.GetSelectedItems()[0].Tag).MovieInfo.Plot;
                                movieInfo.Runtime = ((ToggleButtonTagInfo)frm.lstMovieInfo2.GetSelectedItems()[0].Tag).MovieInfo.Runtime;
                                movieInfo.Title = ((ToggleButtonTagInfo)frm.lstMovieInfo2.GetSelectedItems()[0].Tag).MovieInfo.Title;
                                movieInfo.Year = ((ToggleButtonTagInfo)frm.lstMovieInfo2.GetSelectedItems()[0].Tag).MovieInfo.Year;
                                movieInfo.Countries = ((ToggleButtonTagInfo)frm.lstMovieInfo2.GetSelectedItems()[0].Tag).MovieInfo.Countries;
                                movieInfo.Certification = ((ToggleButtonTagInfo)frm.lstMovieInfo2.GetSelectedItems()[0].Tag).MovieInfo.Certification;
                            }
                            #endregion

                            #region Rating

                            // This block runs after the movie-info block, so Runtime, Year,
                            // Countries and Certification from the rating source only fill values
                            // that are still empty; Rating itself always comes from here.
                            if (frm.lstRating2.GetSelectedItems().Count == 1)
                            {
                                MovieInfo selectedMovieInfo = ((ToggleButtonTagInfo)frm.lstRating2.GetSelectedItems()[0].Tag).MovieInfo;

                                movieInfo.Rating = selectedMovieInfo.Rating;

                                if (string.IsNullOrEmpty(movieInfo.Runtime))
                                    movieInfo.Runtime = selectedMovieInfo.Runtime;

                                if (string.IsNullOrEmpty(movieInfo.Year))
                                    movieInfo.Year = selectedMovieInfo.Year;

                                if (movieInfo.Countries == null || movieInfo.Countries.Count < 1)
                                    movieInfo.Countries= selectedMovieInfo.Countries;

                                if (string.IsNullOrEmpty(movieInfo.Certification))
                                    movieInfo.Certification = selectedMovieInfo.Certification;
                            }
                            #endregion

                            #region Cast & Director

                            // Actors and Directors are replaced together from the one selected
                            // source.
                            if (frm.lstCastDirector2.GetSelectedItems().Count == 1)
                            {
                                movieInfo.Actors = ((ToggleButtonTagInfo)frm.lstCastDirector2.GetSelectedItems()[0].Tag).MovieInfo.Actors;
                                movieInfo.Directors= ((ToggleButtonTagInfo)frm.lstCastDirector2.GetSelectedItems()[0].Tag).MovieInfo.Directors;
                            }
                            #endregion

                            // The template name is stored before saving, so MovieInfo.gardetia
                            // records which template rendered this folder's background.
                            movieInfo.Template = selectedTemplate.Name;
                            Helper.SaveMovieInfo(Helper.PathCombine(movieInfo.TitleDirectory, "MovieInfo.gardetia"), movieInfo,AppConfig.Instance.Connection);

                            ListViewStatus.SetStatus(key, AppConfig.L["MOVIE_COLLECTOR_STATUS_RENDER"]);
                            // The background is rendered after the save, from the same movieInfo,
                            // into the model's background file name in the title folder.
                            Helper.RenderBackground(movieInfo, selectedTemplate, Helper.PathCombine(movieInfo.TitleDirectory, AppConfig.Instance.Model.Background.Filename), AppConfig.Instance.Settings.BackgroundQuality, AppConfig.Instance.Connection);


                            AppConfig.Instance.Model.RunEvent(movieInfo, "AfterCreated");

                            Log.Write("Successfully completed", AppEvent.Normal);
                            ListViewStatus.SetStatus(key, AppConfig.L["MOVIE_COLLECTOR_STATUS_SUCCESS"]);
                            // Unchecking the row after success keeps the folder out of the next
                            // run unless the user checks it again.
                            ListViewStatus.SetChecked(key, false);
                        }
                        else
                        {
                            ListViewStatus.SetStatus(key, AppConfig.L["MOVIE_COLLECTOR_STATUS_CANCEL"]);
                        }
                    }
                }

                // After all folders are processed every tmp_*.jpg in the temp folder is removed;
                // files that cannot be deleted are left and the loop continues.
                foreach (string file in Directory.GetFiles(Path.GetTempPath(), "tmp_*.jpg"))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch { }
                }
            }
        }

        public bool ThumbnailCallback()
        {
            return false;
        }

        /// <summary>
        /// The same table the form fills and rebuilds; entries must be added before the form loads,
        /// since Load starts bgPrepare, which reads them, and each value must be a MovieInfo.
        /// </summary>
        public Hashtable Movies
        {
            get { return movies; }
        }

        /// <summary>
        /// Besides enabling, the template pane's back color is switched so the disabled state is
        /// visible.
        /// </summary>
        private void EnableControls(bool enable)
        {
            btnCancel.Enabled = enable;
            btnGet.Enabled = enable;
            lstFanArt.Enabled = enable;
            lstMovies.Enabled = enable;
            if(enable)
                lstTemplates2.BackColor = Color.White;
            else
                lstTemplates2.BackColor = SystemColors.Control;
            lstTemplates2.Enabled = enable;
            lstCovers.Enabled = enable;
            lstMovieInfo.Enabled = enable;
            lstRating.Enabled = enable;
            lstCastDirector.Enabled = enable;
        }

        /// <summary>
        /// Change Title is hidden unless exactly one row is selected, since the handler edits
        /// SelectedItems[0].
        /// </summary>
        private void menu_Opening(object sender, CancelEventArgs e)
        {
            mnuChangeTitle.Visible = (lstMovies.SelectedItems.Count == 1);
        }

        private void mnuChangeTitle_Click(object sender, EventArgs e)
        {
            MovieInfo movieInfo = (MovieInfo)lstMovies.SelectedItems[0].Tag;
            lstMovies.SelectedItems[0].BeginEdit();
        }

        /// <summary>
        /// A null label means the edit was cancelled; an unchanged label is ignored. Otherwise the
        /// new text becomes FolderNameClean, which later appears in the log and the selection
        /// dialog.
        /// </summary>
        private void lstMovies_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            if (e.Label == null)
                return;

            if (e.Label.Equals(((MovieInfo)lstMovies.SelectedItems[0].Tag).FolderNameClean))
                return;

            ((MovieInfo)lstMovies.SelectedItems[0].Tag).FolderNameClean = e.Label;
        }

        private void lstMovies_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            EnableCheckButton();
        }

        /// <summary>
        /// Get needs at least one checked movie, exactly one selected template, and at least one
        /// checked provider among covers, movie info, rating and cast; fan-art providers alone are
        /// not enough.
        /// </summary>
        private void EnableCheckButton()
        {
            if (lstMovies.CheckedItems.Count > 0 && lstTemplates2.GetSelectedItems().Count == 1)
            {
                if ((lstCovers.CheckedItems.Count > 0 || 
                    lstMovieInfo.CheckedItems.Count > 0 || 
                    lstRating.CheckedItems.Count > 0 || 
                    lstCastDirector.CheckedItems.Count > 0))
                {
                    btnGet.Enabled = true;
                }
                else
                {
                    btnGet.Enabled = false;
                }
            }
            else
            {
                btnGet.Enabled = false;
            }
        }

        private void lstTemplates2_OnButtonClick(object sender, EventArgs e)
        {
            EnableCheckButton();
        }
        private void lstTemplates_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableCheckButton();
        }

        private void lstCovers_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            EnableCheckButton();
        }

        /// <summary>
        /// F2 starts editing the selected title, the same as the Change Title menu item.
        /// </summary>
        private void lstMovies_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
                if(lstMovies.SelectedItems.Count > 0)
                    lstMovies.SelectedItems[0].BeginEdit();
        }

        private delegate DialogResult ShowModalWindowDelegate(Form frm);
        /// <summary>
        /// Called from bgWorker; Invoke runs ShowDialog on the UI thread with this form as owner
        /// and hands its result back to the waiting worker.
        /// </summary>
        private DialogResult ShowModalWindow(Form frm)
        {
            if (this.InvokeRequired)
            {
                ShowModalWindowDelegate del = new ShowModalWindowDelegate(this.ShowModalWindow);
                return (DialogResult)this.Invoke(del, new object[] { frm} );
            }
            else
                return frm.ShowDialog(this);
        }

        #region Windows Form Designer generated code

        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		/// <summary>
		/// Designer layout. Movie info, rating and cast lists share lstCovers_ItemChecked, so
		/// checking any of them re-evaluates Get; lstFanArt has no such handler. With ControlBox
		/// off, the Cancel button, also the form's CancelButton, is the way to close the dialog.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lstMovies = new System.Windows.Forms.ListView();
            this.colCleanName = new System.Windows.Forms.ColumnHeader();
            this.colFolderName = new System.Windows.Forms.ColumnHeader();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.menu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuChangeTitle = new System.Windows.Forms.ToolStripMenuItem();
            this.btnGet = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.bgWorker = new System.ComponentModel.BackgroundWorker();
            this.imgListTemplate = new System.Windows.Forms.ImageList(this.components);
            this.lblSelectTemplate = new System.Windows.Forms.Label();
            this.lblSelectMovie = new System.Windows.Forms.Label();
            this.lblCover = new System.Windows.Forms.Label();
            this.lblMovieInfo = new System.Windows.Forms.Label();
            this.lblRating = new System.Windows.Forms.Label();
            this.lstCovers = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.lstMovieInfo = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.lstRating = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.lstCastDirector = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.lblCastDirector = new System.Windows.Forms.Label();
            this.lstTemplates2 = new GardeTia.TemplatePane();
            this.niceLine1 = new GardeTia.NiceLine();
            this.bgPrepare = new System.ComponentModel.BackgroundWorker();
            this.lstFanArt = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.menu.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstMovies
            // 
            this.lstMovies.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstMovies.CheckBoxes = true;
            this.lstMovies.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colCleanName,
            this.colFolderName,
            this.colStatus});
            this.lstMovies.ContextMenuStrip = this.menu;
            this.lstMovies.FullRowSelect = true;
            this.lstMovies.LabelEdit = true;
            this.lstMovies.Location = new System.Drawing.Point(8, 24);
            this.lstMovies.MultiSelect = false;
            this.lstMovies.Name = "lstMovies";
            this.lstMovies.Size = new System.Drawing.Size(674, 184);
            this.lstMovies.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstMovies.TabIndex = 0;
            this.lstMovies.UseCompatibleStateImageBehavior = false;
            this.lstMovies.View = System.Windows.Forms.View.Details;
            this.lstMovies.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstMovies_ItemChecked);
            this.lstMovies.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lstMovies_AfterLabelEdit);
            this.lstMovies.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstMovies_KeyDown);
            // 
            // colCleanName
            // 
            this.colCleanName.Text = "Title";
            this.colCleanName.Width = 150;
            // 
            // colFolderName
            // 
            this.colFolderName.Text = "Folder Name";
            this.colFolderName.Width = 165;
            // 
            // colStatus
            // 
            this.colStatus.Text = "Status";
            this.colStatus.Width = 202;
            // 
            // menu
            // 
            this.menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuChangeTitle});
            this.menu.Name = "menu";
            this.menu.Size = new System.Drawing.Size(142, 26);
            this.menu.Opening += new System.ComponentModel.CancelEventHandler(this.menu_Opening);
            // 
            // mnuChangeTitle
            // 
            this.mnuChangeTitle.Name = "mnuChangeTitle";
            this.mnuChangeTitle.Size = new System.Drawing.Size(141, 22);
            this.mnuChangeTitle.Text = "Change Title";
            this.mnuChangeTitle.Click += new System.EventHandler(this.mnuChangeTitle_Click);
            // 
            // btnGet
            // 
            this.btnGet.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnGet.Enabled = false;
            this.btnGet.Location = new System.Drawing.Point(268, 536);
            this.btnGet.Name = "btnGet";
            this.btnGet.Size = new System.Drawing.Size(75, 23);
            this.btnGet.TabIndex = 1;
            this.btnGet.Text = "&Get";
            this.btnGet.UseVisualStyleBackColor = true;
            this.btnGet.Click += new System.EventHandler(this.btnGet_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(348, 536);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // imgListTemplate
            // 
            this.imgListTemplate.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imgListTemplate.ImageSize = new System.Drawing.Size(140, 80);
            this.imgListTemplate.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // lblSelectTemplate
            // 
            this.lblSelectTemplate.AutoSize = true;
            this.lblSelectTemplate.Location = new System.Drawing.Point(8, 216);
            this.lblSelectTemplate.Name = "lblSelectTemplate";
            this.lblSelectTemplate.Size = new System.Drawing.Size(121, 13);
            this.lblSelectTemplate.TabIndex = 4;
            this.lblSelectTemplate.Text = "Select a template to use";
            // 
            // lblSelectMovie
            // 
            this.lblSelectMovie.AutoSize = true;
            this.lblSelectMovie.Location = new System.Drawing.Point(8, 8);
            this.lblSelectMovie.Name = "lblSelectMovie";
            this.lblSelectMovie.Size = new System.Drawing.Size(185, 13);
            this.lblSelectMovie.TabIndex = 5;
            this.lblSelectMovie.Text = "Select the movies you want to update";
            // 
            // lblCover
            // 
            this.lblCover.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblCover.AutoSize = true;
            this.lblCover.Location = new System.Drawing.Point(142, 389);
            this.lblCover.Name = "lblCover";
            this.lblCover.Size = new System.Drawing.Size(35, 13);
            this.lblCover.TabIndex = 6;
            this.lblCover.Text = "Cover";
            // 
            // lblMovieInfo
            // 
            this.lblMovieInfo.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblMovieInfo.AutoSize = true;
            this.lblMovieInfo.Location = new System.Drawing.Point(278, 389);
            this.lblMovieInfo.Name = "lblMovieInfo";
            this.lblMovieInfo.Size = new System.Drawing.Size(57, 13);
            this.lblMovieInfo.TabIndex = 8;
            this.lblMovieInfo.Text = "Movie Info";
            // 
            // lblRating
            // 
            this.lblRating.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblRating.AutoSize = true;
            this.lblRating.Location = new System.Drawing.Point(550, 389);
            this.lblRating.Name = "lblRating";
            this.lblRating.Size = new System.Drawing.Size(38, 13);
            this.lblRating.TabIndex = 11;
            this.lblRating.Text = "Rating";
            // 
            // lstCovers
            // 
            this.lstCovers.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lstCovers.CheckBoxes = true;
            this.lstCovers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lstCovers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstCovers.Location = new System.Drawing.Point(145, 405);
            this.lstCovers.MultiSelect = false;
            this.lstCovers.Name = "lstCovers";
            this.lstCovers.Size = new System.Drawing.Size(128, 112);
            this.lstCovers.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstCovers.TabIndex = 13;
            this.lstCovers.UseCompatibleStateImageBehavior = false;
            this.lstCovers.View = System.Windows.Forms.View.Details;
            this.lstCovers.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstCovers_ItemChecked);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 119;
            // 
            // lstMovieInfo
            // 
            this.lstMovieInfo.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lstMovieInfo.CheckBoxes = true;
            this.lstMovieInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.lstMovieInfo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstMovieInfo.Location = new System.Drawing.Point(281, 405);
            this.lstMovieInfo.MultiSelect = false;
            this.lstMovieInfo.Name = "lstMovieInfo";
            this.lstMovieInfo.Size = new System.Drawing.Size(128, 112);
            this.lstMovieInfo.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstMovieInfo.TabIndex = 14;
            this.lstMovieInfo.UseCompatibleStateImageBehavior = false;
            this.lstMovieInfo.View = System.Windows.Forms.View.Details;
            this.lstMovieInfo.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstCovers_ItemChecked);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Name";
            this.columnHeader2.Width = 119;
            // 
            // lstRating
            // 
            this.lstRating.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lstRating.CheckBoxes = true;
            this.lstRating.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3});
            this.lstRating.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstRating.Location = new System.Drawing.Point(553, 405);
            this.lstRating.MultiSelect = false;
            this.lstRating.Name = "lstRating";
            this.lstRating.Size = new System.Drawing.Size(128, 112);
            this.lstRating.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstRating.TabIndex = 15;
            this.lstRating.UseCompatibleStateImageBehavior = false;
            this.lstRating.View = System.Windows.Forms.View.Details;
            this.lstRating.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstCovers_ItemChecked);
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Name";
            this.columnHeader3.Width = 119;
            // 
            // lstCastDirector
            // 
            this.lstCastDirector.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lstCastDirector.CheckBoxes = true;
            this.lstCastDirector.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4});
            this.lstCastDirector.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstCastDirector.Location = new System.Drawing.Point(417, 404);
            this.lstCastDirector.MultiSelect = false;
            this.lstCastDirector.Name = "lstCastDirector";
            this.lstCastDirector.Size = new System.Drawing.Size(128, 112);
            this.lstCastDirector.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstCastDirector.TabIndex = 17;
            this.lstCastDirector.UseCompatibleStateImageBehavior = false;
            this.lstCastDirector.View = System.Windows.Forms.View.Details;
            this.lstCastDirector.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstCovers_ItemChecked);
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Name";
            this.columnHeader4.Width = 119;
            // 
            // lblCastDirector
            // 
            this.lblCastDirector.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblCastDirector.AutoSize = true;
            this.lblCastDirector.Location = new System.Drawing.Point(414, 388);
            this.lblCastDirector.Name = "lblCastDirector";
            this.lblCastDirector.Size = new System.Drawing.Size(77, 13);
            this.lblCastDirector.TabIndex = 16;
            this.lblCastDirector.Text = "Cast && Director";
            // 
            // lstTemplates2
            // 
            this.lstTemplates2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstTemplates2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lstTemplates2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstTemplates2.Location = new System.Drawing.Point(8, 232);
            this.lstTemplates2.Name = "lstTemplates2";
            this.lstTemplates2.Size = new System.Drawing.Size(673, 152);
            this.lstTemplates2.TabIndex = 18;
            // 
            // niceLine1
            // 
            this.niceLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.niceLine1.Location = new System.Drawing.Point(0, 517);
            this.niceLine1.Name = "niceLine1";
            this.niceLine1.Size = new System.Drawing.Size(751, 15);
            this.niceLine1.TabIndex = 10;
            // 
            // lstFanArt
            // 
            this.lstFanArt.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lstFanArt.CheckBoxes = true;
            this.lstFanArt.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5});
            this.lstFanArt.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstFanArt.Location = new System.Drawing.Point(9, 405);
            this.lstFanArt.MultiSelect = false;
            this.lstFanArt.Name = "lstFanArt";
            this.lstFanArt.Size = new System.Drawing.Size(128, 112);
            this.lstFanArt.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstFanArt.TabIndex = 20;
            this.lstFanArt.UseCompatibleStateImageBehavior = false;
            this.lstFanArt.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Name";
            this.columnHeader5.Width = 119;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 389);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 19;
            this.label1.Text = "FanArt";
            // 
            // frmMovieCollector
            // 
            this.AcceptButton = this.btnGet;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(690, 574);
            this.ControlBox = false;
            this.Controls.Add(this.lstFanArt);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lstTemplates2);
            this.Controls.Add(this.lstCastDirector);
            this.Controls.Add(this.lblCastDirector);
            this.Controls.Add(this.lstRating);
            this.Controls.Add(this.lstMovieInfo);
            this.Controls.Add(this.lstCovers);
            this.Controls.Add(this.lblRating);
            this.Controls.Add(this.niceLine1);
            this.Controls.Add(this.lblMovieInfo);
            this.Controls.Add(this.lblCover);
            this.Controls.Add(this.lblSelectMovie);
            this.Controls.Add(this.lblSelectTemplate);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnGet);
            this.Controls.Add(this.lstMovies);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(600, 582);
            this.Name = "frmMovieCollector";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Get Movie Information";
            this.Load += new System.EventHandler(this.frmMovieCollector2_Load);
            this.menu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
    }
}
