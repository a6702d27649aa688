using System;
using System.IO;
using System.Web;
using System.Xml;
using System.Net;
using System.Net.Sockets;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Collections.Generic;
using WeifenLuo.WinFormsUI.Docking;
using GardeTia.Template;
using GardeTia.Common;

namespace GardeTia
{
	/// <summary>
	/// Docked list of the current folder. ilIcons keeps fixed images at 0 (cover search in
	/// progress), 1 (no cover) and 2 (up folder, added only below the connected root). Covers
	/// fetched by bgRating are appended after them. Covers are fetched only in folder view.
	/// </summary>
	public class frmContent : DockContent
	{
		#region Fields

		/// <summary>
		/// The item DragOver last found under the cursor; DragDrop writes its cover.
		/// </summary>
		private ListViewItem lviDragDropSelected;
		/// <summary>
		/// The item count taken before the worker starts; the worker never reads past it.
		/// </summary>
		private int totalItems;
		/// <summary>
		/// The decoded background of currentDir. It is disposed and nulled when the folder changes
		/// or its background is rendered again.
		/// </summary>
		private Image imgBg;
		/// <summary>
		/// Empty until the first ShowContent; the menu and the trackbar check for that.
		/// </summary>
		private string currentDir = string.Empty;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListView lstView;
		private System.Windows.Forms.ImageList ilIcons;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.ContextMenuStrip menu;
		private System.Windows.Forms.Label lblCoverSize;
		private System.Windows.Forms.CheckBox chkFolderView;
		private System.Windows.Forms.ColumnHeader colName;
		public System.Windows.Forms.TrackBar trackBarThumbSize;
		public System.Windows.Forms.ListView Content;
		private System.ComponentModel.BackgroundWorker bgRating;
		private System.Windows.Forms.ToolStripMenuItem mnuSetFolderEffect;
		private System.Windows.Forms.ToolStripSeparator mnuSep1;
		private System.Windows.Forms.ToolStripMenuItem mnuRefresh;
		private System.Windows.Forms.ToolStripMenuItem mnuMovieInformation;
		private System.Windows.Forms.ToolStripMenuItem mnuGetMovieInformation;
		private System.Windows.Forms.ToolStripMenuItem mnuEditMovieInformation;
		private System.Windows.Forms.ToolStripMenuItem mnuSetTemplate;
		private System.Windows.Forms.ToolStripMenuItem mnuMusicInformation;
		private System.Windows.Forms.ToolStripMenuItem mnuGetMusicInformation;
		private System.Windows.Forms.ToolStripMenuItem mnuEditMusicInformation;
		private System.Windows.Forms.ToolStripMenuItem mnuSetTemplateMusicInformation;
		private System.Windows.Forms.Label lblBackgroundZoom;
		public System.Windows.Forms.ComboBox cbBgZoom;

		#endregion

		#region ctor and Event Listeners

		public event ContentEvent DirectoryChanged;

		public frmContent ()
		{
			InitializeComponent ();
			
			// Setup event listeners for background worker
			bgRating.DoWork += new DoWorkEventHandler(bgRating_DoWork);
			bgRating.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgRating_RunWorkerCompleted);

			// These must be set before PopulateZoomLevels binds the data source.
			cbBgZoom.DisplayMember = "LongName";
			cbBgZoom.ValueMember = "ShortName";

			PopulateZoomLevels();
			SetLanguage ();
		}
		/// <summary>
		/// Generates the list for Background Zoom Level Combo Box
		/// With these values:
		/// Normal
		/// Stretch
		/// Stretch_Keep_AR = Stretch while keeping Aspect Ratio
		/// </summary>
		private void PopulateZoomLevels()
		{
			BindingList<ZoomLevel> zoomLevels = new BindingList<ZoomLevel>();
			string zoom = AppConfig.Instance.Settings.ContentBgZoomLevel;
			// Binding selects this empty entry, so a stored zoom level that matches none of the
			// real values leaves it selected. cbBgZoom_SelectedIndexChanged ignores the empty
			// value, so the padding never overwrites the setting. It is removed once the selection
			// is made, leaving the three real modes.
			zoomLevels.Add( new ZoomLevel("", "") ); // We need this manual padding to always have an item removable
			zoomLevels.Add( new ZoomLevel("Normal", "Normal") );
			zoomLevels.Add( new ZoomLevel("Stretch", "Stretch") );
			zoomLevels.Add( new ZoomLevel("Stretch_Keep_AR", "Stretch (Keep AR)") );

			cbBgZoom.Items.Clear();

			cbBgZoom.DataSource = zoomLevels;
			cbBgZoom.SelectedValue = zoom;

			// remove the first item, since that was only used to handle a wrong setting
			zoomLevels.RemoveAt(0);
			// Mono selects "Normal" (writing it to the setting) and then nothing on the removal, so the stored level is selected again.
			cbBgZoom.SelectedValue = zoom;
		}
		/// <summary>
		/// Update Labels and MenuItems
		/// </summary>
		public void SetLanguage ()
		{
			chkFolderView.Text = AppConfig.L["CONTENT_FOLDER_VIEW"];
			lblBackgroundZoom.Text = AppConfig.L["CONTENT_BACKGROUND_ZOOM"];
			lblCoverSize.Text = AppConfig.L["CONTENT_COVER_SIZE"];

			mnuMovieInformation.Text = AppConfig.L["MAIN_POPUP_MOVIE_INFORMATION"];
			mnuGetMovieInformation.Text = AppConfig.L["MAIN_POPUP_GET_MOVIE_INFORMATION"];
			mnuEditMovieInformation.Text = AppConfig.L["MAIN_POPUP_EDIT_MOVIE_INFORMATION"];
			mnuSetTemplate.Text = AppConfig.L["MAIN_POPUP_SET_TEMPLATE"];
			mnuMusicInformation.Text = AppConfig.L["MAIN_POPUP_MUSIC_INFORMATION"];
			mnuGetMusicInformation.Text = AppConfig.L["MAIN_POPUP_GET_MUSIC_INFORMATION"];
			mnuEditMusicInformation.Text = AppConfig.L["MAIN_POPUP_EDIT_MUSIC_INFORMATION"];
			mnuSetTemplateMusicInformation.Text = AppConfig.L["MAIN_POPUP_SET_TEMPLATE"];
			mnuSetFolderEffect.Text = AppConfig.L["MAIN_POPUP_SET_FOLDER_EFFECT"];
			mnuRefresh.Text = AppConfig.L["MAIN_POPUP_REFRESH"];
		}

		/// <summary>
		/// Finishes the background worker progress
		/// </summary>
		private void bgRating_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Raised on the UI thread, because the worker was started there.
			this.Cursor = Cursors.Default;
		}

		#endregion

		#region Delegates

		private delegate void SetImageDelegate(int index, int imageIndex);
		private delegate void AddImageDelegate(int index, Image img);
		private delegate ListViewItem GetItemDelegate(int index);

		#endregion

		#region Cross-Threading Area Begin

		/// <summary>
		/// Gets the given ListItem from the content view
		/// </summary>
		private ListViewItem GetItem(int index)
		{
			// Runs the lookup on the UI thread and blocks the calling worker until it returns.
			if (Content.InvokeRequired)
			{
				object[] args = { index };
				return (ListViewItem)Content.Invoke(new GetItemDelegate(GetItem), args);
			}
			else
			{
				return Content.Items[index];
			}

		}


		/// <summary>
		/// Sets the overview images
		/// FYI: We cannot insert images possibly by the BackgroundWorker, having a 
		/// cross-threading exception. You need to set the item's ImageIndex "remotely"
		/// </summary>
		private void AddImage (int index, Image img)
		{
			if (Content.InvokeRequired)
			{
				object[] args = { index, img };
				Content.Invoke(new AddImageDelegate(AddImage), args);
			}
			else
			{
				// This check runs on the UI thread because StopCoverWorker may have cleared
				// Content.Items and ilIcons after the worker asked. The stored index would then
				// point at a missing or different item.
				if (!bgRating.CancellationPending)
				{
					ilIcons.Images.Add(new Bitmap(img));
					Content.Items[index].ImageIndex = ilIcons.Images.Count - 1;
				}
			}
		}

		/// <summary>
		/// Sets the overview images
		/// FYI: We cannot set the image, possibly by the BackgroundWorker, 
		/// having a cross-threading exception. You need to set the ImageIndex "remotely"
		/// </summary>
		private void SetImage(int index, int imageIndex)
		{
			if (Content.InvokeRequired)
			{
				object[] args = { index, imageIndex };
				Content.Invoke(new SetImageDelegate(SetImage), args);
			}
			else
			{
				if (!bgRating.CancellationPending)
				{
					Content.Items[index].ImageIndex = imageIndex;
				}
			}
		}

		/// <summary>
		/// Cross-Threading Area End
		/// </summary>
		#endregion

		#region Progress Events for overview images

		/// <summary>
		/// This event triggers our background worker to request an overview 
		/// image in "background" and cache it
		/// </summary>
		private void bgRating_DoWork(object sender, DoWorkEventArgs e)
		{
			// totalItems was counted before the worker started. Items are read by position through
			// GetItem on the UI thread. Each item's exception is swallowed, so one unreadable
			// cover doesn't end the loop.
			for (int i = 0; (!bgRating.CancellationPending) && (i < totalItems); i++)
			{
				try
				{

					ListViewItem lviItem = GetItem(i);

					if (bgRating.CancellationPending)
					{
						e.Cancel = true;
						break;
					}

					// The ".." entry carries the currentDir string as its Tag, not a
					// ListingObject. It must be skipped before AddCoverPicture casts the Tag.
					if (lviItem.Tag != null && lviItem.Text != "..")
					{
						AddCoverPicture(lviItem, i);
					}

				}
				catch (Exception)
				{
					// ignore potential cross-threading exception
				}
			}
		}

		#endregion

		/// <summary>
		/// Adds the folder.jpg (or folder.png) cover to the given index of the Content
		/// </summary>
		/// <param name="lviItem"></param>
		/// <param name="index"></param>
		private void AddCoverPicture(ListViewItem lviItem, int index)
		{
			bool bFound = false;
			string folder = ((ListingObject)(lviItem.Tag)).FullName;
			string[] files = 
                {
                    Helper.PathCombine(folder, "folder.jpg"),
                    Helper.PathCombine(folder, "folder.png")
                };

			// folder.jpg is tried before folder.png, and the first one that exists ends the
			// search.
			foreach (string file in files)
			{
				Image imgCover = null;

				// Avoid loading images when we found it already - we might end with a loaded folder.jpg, 
				// although there is a front_cover.gardetia as folder.png
				if (lviItem.ImageIndex > 2)
				{
					bFound = true;
					break;
				}

				if (AppConfig.Instance.Connection.FileExists(file))
				{
					// Image.FromFile needs a local path, so FTP covers are first copied to a temp
					// file with the matching extension.
					if (folder.StartsWith("ftp://"))
					{
						string tmpFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "tmp_" + Guid.NewGuid().ToString());
						if (file.EndsWith(".jpg", StringComparison.CurrentCultureIgnoreCase))
							tmpFile += ".jpg";
						else
							tmpFile += ".png";

						AppConfig.Instance.Connection.CopyFile(file, tmpFile);
						imgCover = Image.FromFile(tmpFile);
					}
					else
					{
						imgCover = Image.FromFile(file);
					}

					if (imgCover != null)
					{
						// Check if we should print the movie rating at the folder.jpg / folder.png
						string movieInfoFilePath = Helper.PathCombine(folder, "MovieInfo.gardetia");
						if (AppConfig.Instance.Settings.ShowRatingOnFolderImage && AppConfig.Instance.Connection.FileExists(movieInfoFilePath))
						{
							MovieInfo mi = Helper.LoadMovieInfo(movieInfoFilePath, AppConfig.Instance.Connection);
							if (mi != null && mi.Rating.Length > 0)
							{
								Image imgRating = Image.FromFile(System.IO.Path.Combine(AppConfig.Instance.PathIcons, "star.png"));
								Graphics gp = Graphics.FromImage(imgCover);
								gp.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
								int iPosX = 1;
								int iPosY = 1;
								// The rating is parsed with a dot as decimal separator and halved
								// into stars. "7.5" gives 3.75: three full stars plus the left 75%
								// of a fourth. "8" gives four full stars and "10" gives five. A
								// rating that fails to parse throws before AddImage, so the item
								// keeps its in-progress icon.
								double dRating = double.Parse(mi.Rating, CultureInfo.InvariantCulture) / 2;
								for (int i = 0; i < 5; i++)
								{
									int iImgWidth = imgRating.Width;
									if (dRating < 1)
									{
										// cut the star
										iImgWidth = (int)(imgRating.Width * dRating);
									}
									gp.DrawImage(imgRating, new Rectangle(iPosX, iPosY, iImgWidth, imgRating.Height), new Rectangle(0, 0, iImgWidth, imgRating.Height), GraphicsUnit.Pixel);
									// A value of 1 or less means the star just drawn is the last
									// one. For "8" the fourth star is drawn full and the loop ends
									// here.
									if (dRating <= 1)
									{
										break;
									}
									iPosX += iImgWidth;
									dRating--;
								}

								imgRating.Dispose();
								gp.Dispose();
							}
						}

						// AddImage runs on the UI thread. imgCover is disposed once it returns.
						AddImage(index, imgCover);
						imgCover.Dispose();
					}
					// Always break here - we have found a file that exists
					bFound = true;
					break;
				}
			}
			if (!bFound)
			{
				// No cover file was found, so the no-cover icon is shown.
				SetImage(index, 1);
			}
		}
		#region user threaded overview images

		/// <summary>
		/// Starts the cover fetching of the background worker thread
		/// </summary>
		public void StartCoverWorker()
		{
			// RunWorkerAsync throws while the worker is still busy, so any earlier run is stopped
			// first.
			StopCoverWorker();
			this.Cursor = Cursors.AppStarting;
			bgRating.RunWorkerAsync();
		}

		/// <summary>
		/// Stops the cover fetching of the background worker thread
		/// </summary>
		public void StopCoverWorker()
		{
			bgRating.CancelAsync();
			// The worker blocks inside Content.Invoke until the UI thread handles the call, so a
			// plain wait here would deadlock. DoEvents keeps the message loop running until the
			// worker sees CancellationPending and ends. Other UI events can run re-entrantly while
			// this loop spins.
			while (bgRating.IsBusy)
			{
				Application.DoEvents();
			}
		}

		#endregion

		#region content

		/// <summary>
		/// Shows the given content of the directory
		/// </summary>
		public void ShowContent(string Directory)
		{
			ShowContent(Directory, AppConfig.Instance.Connection.GetDirectoryListing(Directory), true);
		}

		/// <summary>
		/// Shows the given content of the directory, forcing overview images to be reloaded
		/// </summary>
		public void ShowContent(string Directory, bool bRefreshAll)
		{
			ShowContent(Directory, AppConfig.Instance.Connection.GetDirectoryListing(Directory), bRefreshAll);
		}

		/// <summary>
		/// Shows the given content by the directory listing passed
		/// </summary>
		public void ShowContent(string Directory, List<ListingObject> DirectoryObjects, bool bRefreshAll)
		{
			try
			{
				// Stop overview image fetching, since we want to change the content
				StopCoverWorker();

				if (bRefreshAll)
				{
					this.Cursor = Cursors.AppStarting;
					// Clear old content listing
					Content.Items.Clear();
					ilIcons.Images.Clear();

					// In Normal zoom, Content.BackgroundImage is imgBg itself, so it is detached
					// right after the dispose.
					if (imgBg != null)
						imgBg.Dispose();

					imgBg = null;

					Content.BackgroundImage = null;

					// These icons must be added in this order after clearing: in progress at 0, no
					// cover at 1, up folder at 2. AddIcon, SetImage and AddCoverPicture depend on
					// these indices. Mono's ImageList keeps the image it is given, so it gets a copy.
					Image icon = Image.FromFile(Path.Combine(AppConfig.Instance.PathIcons, "CoverSearchInProgress.png"));
					ilIcons.Images.Add(new Bitmap(icon));
					icon.Dispose();
					icon = Image.FromFile(Path.Combine(AppConfig.Instance.PathIcons, "NoCover.png"));
					ilIcons.Images.Add(new Bitmap(icon));
					icon.Dispose();

					// Save current dir
					currentDir = Directory;
					CheckFolderView();

					// At the connected root, neither the ".." entry nor image 2 is added.
					if (!IsRoot())
					{
						string path = String.Empty;
						// A folder's own upfolder.png replaces the bundled back icon.
						if (AppConfig.Instance.Connection.FileExists(Helper.PathCombine(currentDir, "upfolder.png")))
						{
							path = Helper.PathCombine(currentDir, "upfolder.png");
							// Image.FromFile needs a local path, so an FTP upfolder.png is copied first.
							if (currentDir.StartsWith("ftp://"))
							{
								string tmpFile = Path.Combine(Path.GetTempPath(), "tmp_" + Guid.NewGuid().ToString() + ".png");
								AppConfig.Instance.Connection.CopyFile(path, tmpFile);
								path = tmpFile;
							}
						}
						else
						{
							path = Path.Combine(AppConfig.Instance.PathIcons, @"folderback.png");

						}
						icon = Image.FromFile(path);
						ilIcons.Images.Add(new Bitmap(icon));
						icon.Dispose();

						// Add ".."
						AddIcon("..", 2);
					}

					// Add folders before any file (WinXP's default behaviour), each by name; the list
					// keeps this order (no Sorting).
					DirectoryObjects.Sort(delegate(ListingObject x, ListingObject y) { return string.Compare(x.Name, y.Name, StringComparison.CurrentCultureIgnoreCase); });
					foreach (GardeTia.Common.ListingObject obj in DirectoryObjects)
					{
						if (obj.IsDirectory)
							AddIcon(obj, 0);

					}

					// Files are listed only in details view. In folder view the cover worker
					// therefore sees only directories and "..".
					if (!chkFolderView.Checked)
					{
						// Add files
						foreach (GardeTia.Common.ListingObject obj in DirectoryObjects)
						{
							if (!obj.IsDirectory)
							{
								ListViewItem lvi = new ListViewItem(obj.Name);
								lvi.Tag = obj;
								Content.Items.Add(lvi);
							}
						}
					}

				}

				// Scale background - we do this here, since we need it after(re-)load AND after resizing 
				// We do this before every StartCoverWorker() call, since we cannot add images 
				// to Background.Image at an arbirtary time.
				FitBackgroundImage(AppConfig.Instance.Settings.BgAutoResize);

				// Do a livecount since we are able to change the content/items of 'Content' while fetching overview images
				totalItems = Content.Items.Count;

				// Start worker thread
				if (chkFolderView.Checked)
					StartCoverWorker();
				else
					this.Cursor = Cursors.Default;
			}
			catch (Exception ex)
			{
				// On failure the listing stays as far as it got. Only the message and the inner
				// message are logged.
				this.Cursor = Cursors.Default;
				Log.Write("Error (ShowContent): " + ex.Message);
				if (ex.InnerException != null)
					Log.Write("InnerExceptionError (ShowContent): " + ex.InnerException.Message);
			}
		}

		/// <summary>
		/// Adds an icon to the content
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void AddIcon(string name, int index)
		{
			ListViewItem lvi = new ListViewItem(name, index);
			// The Tag is the directory string, not a ListingObject. Any code that casts Tag must
			// skip "..".
			lvi.Tag = currentDir;

			Content.Items.Add(lvi);
		}

		/// <summary>
		/// Adds an icon to the content
		/// </summary>
		/// <param name="item"></param>
		/// <param name="index"></param>
		private void AddIcon(GardeTia.Common.ListingObject item, int index)
		{
			ListViewItem lvi = new ListViewItem(item.Name, index);
			lvi.Tag = item;

			Content.Items.Add(lvi);
		}



		#endregion

		#region trackbar

		/// <summary>
		/// Lets us zoom the content overview images
		/// </summary>
		private void trackBarThumbSize_ValueChanged(object sender, EventArgs e)
		{
			// 31x42, 62x84, 93x126, 124x169, 155x211, 186x253
			ilIcons.ImageSize = new System.Drawing.Size(31 * trackBarThumbSize.Value, Convert.ToInt16(31 * trackBarThumbSize.Value * 1.36));

			// Width is 31 px per step and height is 1.36 times that, rounded by Convert.ToInt16.
			// Step 5 gives 155x211 (210.8 rounded). Reloading the listing fills ilIcons again at
			// the new size.
			if (currentDir != string.Empty)
				ShowContent(currentDir);

			AppConfig.Instance.Settings.CoverSize = trackBarThumbSize.Value;
		}

		#endregion

		#region Popup-Menu

		/// <summary>
		/// Configurates the popup menu
		/// </summary>
		private void menu_Opening(object sender, CancelEventArgs e)
		{
			// Don't show the menu if we don't have any 'current dir'-listing - 
			// e.g. temporary losing the connection to the network
			if (string.IsNullOrEmpty(currentDir))
			{
				e.Cancel = true;
				return;
			}

			mnuMovieInformation.Visible = false;
			mnuMusicInformation.Visible = false;
			mnuEditMovieInformation.Visible = false;
			mnuEditMusicInformation.Visible = false;
			mnuGetMovieInformation.Visible = false;
			mnuGetMusicInformation.Visible = false;
			mnuSetTemplate.Visible = false;
			mnuSetTemplateMusicInformation.Visible = false;
			mnuSetFolderEffect.Visible = false;

			// A lone ".." selection gets no menu at all, not even Refresh.
			if (Content.SelectedItems.Count == 1 && Content.SelectedItems[0].Text == "..")
			{
				e.Cancel = true;
				return;
			}

			// With nothing selected, the entries act on the current folder. They appear only if
			// the folder has MovieInfo.gardetia or MusicInfo.gardetia, and Get stays hidden.
			if (Content.SelectedItems.Count == 0 && AppConfig.Instance.Connection.FileExists(Helper.PathCombine(currentDir, "MovieInfo.gardetia")))
			{
				BuildTemplateMenu();

				mnuMovieInformation.Visible = true;
				mnuSetTemplate.Visible = true;
				mnuEditMovieInformation.Visible = true;
			}
			if (Content.SelectedItems.Count == 0 && AppConfig.Instance.Connection.FileExists(Helper.PathCombine(currentDir, "MusicInfo.gardetia")))
			{
				BuildTemplateMenu();

				mnuMusicInformation.Visible = true;
				mnuSetTemplateMusicInformation.Visible = true;
				mnuEditMusicInformation.Visible = true;
			}

			if (Content.SelectedItems.Count > 0)
			{
				mnuMovieInformation.Visible = true;
				mnuMusicInformation.Visible = true;
				mnuGetMovieInformation.Visible = true;
				mnuGetMusicInformation.Visible = true;

				BuildTemplateMenu();
				mnuSetTemplate.Visible = true;
				mnuSetTemplateMusicInformation.Visible = true;

				BuildFolderEffectMenu();
				mnuSetFolderEffect.Visible = true;
			}
		}

		/// <summary>
		/// Hide unnecessary separator (e.g. if we only show "Refresh" in the context menu)
		/// </summary>
		private void menu_Opened(object sender, EventArgs e)
		{
			int nrOfVisibleMenus = 0;
			foreach (ToolStripItem item in menu.Items)
			{
				if (item.Visible && item != mnuSep1)
				{
					nrOfVisibleMenus++;
				}
			}
			if (nrOfVisibleMenus == 1)
			{
				// no need for a separator if there is just the refresh menu
				mnuSep1.Visible = false;
			}
			else
			{
				mnuSep1.Visible = true;
			}
		}

		/// <summary>
		/// Each effect is an XML file in PathFolderEffects, listed by name without extension.
		/// folderEffectOnClick appends ".xml" to the clicked text to find it again. "Reset" is
		/// always the last entry.
		/// </summary>
		private void BuildFolderEffectMenu()
		{
			mnuSetFolderEffect.DropDown.Items.Clear();

			DirectoryInfo di = new DirectoryInfo(AppConfig.Instance.PathFolderEffects);
			foreach (FileInfo fi in di.GetFiles("*.xml"))
			{
				mnuSetFolderEffect.DropDownItems.Add(Path.GetFileNameWithoutExtension(fi.Name), null, new EventHandler(folderEffectOnClick));
			}
			mnuSetFolderEffect.DropDownItems.Add(new ToolStripSeparator());
			mnuSetFolderEffect.DropDownItems.Add("Reset", null, new EventHandler(folderEffectResetOnClick));
		}

		/// <summary>
		/// Lets us change the template
		/// </summary>
		private void BuildTemplateMenu()
		{
			mnuSetTemplate.DropDown.Items.Clear();

			string[] tplMovies = HelperEx.GetSupportedTemplateNames(ProviderType.Movies).ToArray();
			foreach (string tpl in tplMovies)
			{
				mnuSetTemplate.DropDownItems.Add(tpl, null, new EventHandler(tplOnClick));
			}

			// Music
			mnuSetTemplateMusicInformation.DropDown.Items.Clear();
			string[] tplMusic = HelperEx.GetSupportedTemplateNames(ProviderType.Music).ToArray();
			foreach (string tpl in tplMusic)
			{
				mnuSetTemplateMusicInformation.DropDownItems.Add(tpl, null, new EventHandler(tplMusicOnClick));
			}
		}

		/// <summary>
		/// Rebuilds folder.jpg from front_cover.gardetia at the model's folder size for each selected
		/// item. Items without front_cover.gardetia are left untouched.
		/// </summary>
		private void folderEffectResetOnClick(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;

			foreach (ListViewItem lvi in Content.SelectedItems)
			{
				string backcoverFile = Helper.PathCombine(Helper.PathCombine(currentDir, lvi.Text), "front_cover.gardetia");
				if (AppConfig.Instance.Connection.FileExists(backcoverFile))
				{
					string folderPath = Helper.PathCombine(Helper.PathCombine(currentDir, lvi.Text), "folder.jpg");
					// Local temp files in between, so FTP folders work as well.
					string tmpCover = Path.GetTempFileName(), tmpFolder = Path.GetTempFileName();
					AppConfig.Instance.Connection.CopyFile(backcoverFile, tmpCover);
					Image backcover = Image.FromFile(tmpCover);
					Image imgFolder = HelperEx.ResizeImage(backcover, AppConfig.Instance.Model.Folder.ImageSize.Width, AppConfig.Instance.Model.Folder.ImageSize.Height);
					Utility.SaveJpeg(tmpFolder, imgFolder, AppConfig.Instance.Settings.CoverQuality);
					AppConfig.Instance.Connection.CopyFile(tmpFolder, folderPath);
					File.Delete(tmpFolder);

					// Delete old folder.png, since we don't need it anymore and even worse, it lets options - folder.png perferred - fail
					try
					{
						AppConfig.Instance.Connection.DeleteFile(Helper.PathCombine(Helper.PathCombine(currentDir, lvi.Text), "folder.png"));
					}
					catch
					{
					}
				}
			}

			ShowContent(currentDir);
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Loads the chosen effect once and applies its /Actions node to every selected folder that
		/// has front_cover.gardetia, writing folder.png.
		/// </summary>
		private void folderEffectOnClick(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;

			XmlDocument xd = new XmlDocument();
			xd.Load(Helper.PathCombine(AppConfig.Instance.PathFolderEffects, ((ToolStripItem)sender).Text + ".xml"));

			foreach (ListViewItem lvi in Content.SelectedItems)
			{
				string backcoverFile = Helper.PathCombine(Helper.PathCombine(currentDir, lvi.Text), "front_cover.gardetia");
				string folderPath = Helper.PathCombine(Helper.PathCombine(currentDir, lvi.Text), "folder.png");
				if (AppConfig.Instance.Connection.FileExists(backcoverFile))
				{
					// Delete old folder.jpg, since folder.png will be honored as first and we don't
					// want to have a set folder.jpg be used "as is"
					try
					{
						AppConfig.Instance.Connection.DeleteFile(Helper.PathCombine(Helper.PathCombine(currentDir, lvi.Text), "folder.jpg"));

					}
					catch
					{
					}
					// Local temp files in between, so FTP folders work as well.
					string tmpCover = Path.GetTempFileName(), tmpPng = Path.GetTempFileName();
					AppConfig.Instance.Connection.CopyFile(backcoverFile, tmpCover);
					Helper.GenerateFolderEffect(tmpCover, tmpPng, xd.SelectSingleNode("/Actions"));
					AppConfig.Instance.Connection.CopyFile(tmpPng, folderPath);
					File.Delete(tmpCover);
					File.Delete(tmpPng);
				}
			}

			ShowContent(currentDir);
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Acts only on the current folder, and only when nothing is selected and MovieInfo.gardetia
		/// exists. Otherwise nothing happens. Failures are logged, and the hour glass is reset in
		/// finally.
		/// </summary>
		public void ApplyBackdrop (BackDrop backdrop)
		{
			try 
			{
				// Avoid cross-threading by stopping our folder overview list generation
				StopCoverWorker ();

				// Let the user know he has to wait
				HourGlass.Enabled = true;

				// Only apply a template to the corresponding directory if the user hasn't selected any 
				// movies before
				if (Content.SelectedItems.Count == 0 && 
					AppConfig.Instance.Connection.FileExists(Helper.PathCombine(currentDir, "MovieInfo.gardetia")))
				{
					// Load the movie info
					MovieInfo mi = Helper.LoadMovieInfo(
						Helper.PathCombine(currentDir, "MovieInfo.gardetia"), AppConfig.Instance.Connection);

					// Check if we have loaded the movie info correctly
					if (mi != null)
					{
						mi.TitleDirectory = currentDir;

						// Load specified template of the movie info
						GardeTia.Template.Template tpl = new GardeTia.Template.Template();
						tpl.Load(Path.Combine(Path.Combine(AppConfig.Instance.PathTemplatesMovie, mi.Template), "template.xml"));

						// Download fanart
						Uri uri = new System.Uri (backdrop.Url);
						// The temp name is the last path segment of the URL, so a URL ending in
						// /poster.jpg is saved as poster.jpg in PathTempFanArt.
						string strSourceFileName = Path.Combine (AppConfig.Instance.PathTempFanArt, uri.Segments[uri.Segments.Length-1]);

						Log.Write ("Downloading backdrop '" + backdrop.Url + "' to '" + strSourceFileName + "'");
						if (WebHelper.DownloadBinaryFile (backdrop.Url, strSourceFileName, AppConfig.Instance.Proxy))
						{
							// Load our resource
							Image imgSrc = Image.FromFile (strSourceFileName);

							// Convert image size to the specified template
							Image imgRes = HelperEx.ResizeImage (imgSrc, tpl.Width, tpl.Height);

							// gardetia connections still do not support raw IO, so we need to cache manually
							if (AppConfig.Instance.ConnectedDirectory.StartsWith ("ftp://", StringComparison.CurrentCultureIgnoreCase))
							{
								string tmpFile = Path.GetTempFileName ();
								imgRes.Save (tmpFile);
								imgRes.Dispose ();
								AppConfig.Instance.Connection.CopyFile (tmpFile, Helper.PathCombine (mi.TitleDirectory, "fanart.gardetia"));
								File.Delete (tmpFile);
							}
							else
							{
								// Save the resized image into the target folder
								imgRes.Save (Helper.PathCombine (mi.TitleDirectory, "fanart.gardetia"));
								imgRes.Dispose ();
							}

							imgSrc.Dispose ();

							// Derive the folder name from the title directory
							mi.FolderName = mi.TitleDirectory.Substring(mi.TitleDirectory.LastIndexOfAny (new char[] { '\\', '/' }) +1);
							mi.FolderNameClean = Helper.MakeClean(AppConfig.Instance.PathApplication, mi.FolderName);

							// Avoid locking the old backdrop, enabling us to overwrite it easily
							if (imgBg != null)
								imgBg.Dispose();

							// Render and copy the template's background
							Helper.RenderBackground(
								mi, tpl, 
								Helper.PathCombine (mi.TitleDirectory, AppConfig.Instance.Model.Background.Filename), 
								AppConfig.Instance.Settings.BackgroundQuality, AppConfig.Instance.Connection);

							// Save MovieInfo Class and display the new template result files
							Helper.SaveMovieInfo (Helper.PathCombine(currentDir, "MovieInfo.gardetia"), mi, AppConfig.Instance.Connection);
							AppConfig.Instance.Model.RunEvent (mi, "AfterCreated");
							// ShowContent with a full refresh nulls the disposed imgBg before the
							// background is fitted again.
							ShowContent(currentDir);
						}
					}
				}

			}
			catch (Exception oEx)
			{
				Log.Write ("ERROR Setting template (" + oEx.Message + ")");
			}
			finally
			{
				// Avoid 'self locking' the HourGlass(until the next action is done/the code is exited)
				HourGlass.Enabled = false;
			}
		}
		/// <summary>
		/// Changes the selected/current movie template
		/// </summary>
		/// <param name="tpl"></param>
		public void ApplyTemplate(GardeTia.Template.Template tpl)
		{
			// With no selection, the template goes to the current folder if it has
			// MovieInfo.gardetia. Otherwise it goes to each selected folder. Nothing selected and no
			// MovieInfo.gardetia means no change.
			try
			{
				// Avoid cross-threading by stopping our folder overview list generation
				StopCoverWorker();

				// Let the user know he has to wait
				HourGlass.Enabled = true;

				// Only apply a template to the corresponding directory if the user hasn't selected any 
				// movies before
				if (Content.SelectedItems.Count == 0 && AppConfig.Instance.Connection.FileExists(Helper.PathCombine(currentDir, "MovieInfo.gardetia")))
				{
					MovieInfo mi = Helper.LoadMovieInfo(Helper.PathCombine(currentDir, "MovieInfo.gardetia"), AppConfig.Instance.Connection);
					if (mi != null)
					{
						mi.Template = tpl.Name;
						mi.TitleDirectory = currentDir;

						// The folder name is the text after the last backslash or slash: D:\Movies\Alien
						// and ftp://host/Movies/Alien give Alien.
						mi.FolderName = mi.TitleDirectory.Substring(mi.TitleDirectory.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
						mi.FolderNameClean = Helper.MakeClean(AppConfig.Instance.PathApplication, mi.FolderName);

						// Avoid locking the old backdrop, enabling us to overwrite it easily
						if (imgBg != null)
							imgBg.Dispose();


						Helper.RenderBackground(mi, tpl, Helper.PathCombine(mi.TitleDirectory, AppConfig.Instance.Model.Background.Filename), AppConfig.Instance.Settings.BackgroundQuality, AppConfig.Instance.Connection);
						Helper.SaveMovieInfo(Helper.PathCombine(currentDir, "MovieInfo.gardetia"), mi, AppConfig.Instance.Connection);
						AppConfig.Instance.Model.RunEvent(mi, "AfterCreated");

						ShowContent(currentDir);
					}
				}
				else
				{
					// Folders whose MovieInfo.gardetia can't be loaded are skipped. This branch
					// doesn't refresh the listing.
					foreach (ListViewItem lvi in Content.SelectedItems)
					{
						MovieInfo mi = Helper.LoadMovieInfo(Helper.PathCombine(Helper.PathCombine(currentDir, lvi.Text), "MovieInfo.gardetia"), AppConfig.Instance.Connection);
						if (mi != null)
						{
							mi.Template = tpl.Name;
							mi.TitleDirectory = Helper.PathCombine(currentDir, lvi.Text);

							mi.FolderName = mi.TitleDirectory.Substring(mi.TitleDirectory.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
							mi.FolderNameClean = Helper.MakeClean(AppConfig.Instance.PathApplication, mi.FolderName);

							Helper.RenderBackground(mi, tpl, Helper.PathCombine(mi.TitleDirectory, AppConfig.Instance.Model.Background.Filename), AppConfig.Instance.Settings.BackgroundQuality, AppConfig.Instance.Connection);
							Helper.SaveMovieInfo(Helper.PathCombine(mi.TitleDirectory, "MovieInfo.gardetia"), mi, AppConfig.Instance.Connection);
							AppConfig.Instance.Model.RunEvent(mi, "AfterCreated");
						}
					}
				}
			}
			catch (Exception oEx)
			{
				Log.Write("ERROR Setting template (" + oEx.Message + ")");
			}
			finally
			{
				// Avoid 'self locking' the HourGlass(until the next action is done/the code is exited)
				HourGlass.Enabled = false;
			}

		}

		/// <summary>
		/// The clicked text is a template folder under PathTemplatesMovie that contains
		/// template.xml.
		/// </summary>
		private void tplOnClick(object sender, EventArgs e)
		{
			try
			{
				GardeTia.Template.Template tpl = new GardeTia.Template.Template();
				tpl.Load(Path.Combine(AppConfig.Instance.PathTemplatesMovie, ((ToolStripItem)sender).Text + "\\template.xml"));

				ApplyTemplate(tpl);
			}
			catch (Exception oEx)
			{
				Log.Write("ERROR loading template (" + oEx.Message + ")");
			}
		}

		/// <summary>
		/// The clicked text is a template folder under PathTemplatesMusic. It is applied to the
		/// current folder when nothing is selected, otherwise to each selected folder.
		/// </summary>
		private void tplMusicOnClick(object sender, EventArgs e)
		{
			try
			{
				StopCoverWorker();
				HourGlass.Enabled = true;

				GardeTia.Template.Template tpl = new GardeTia.Template.Template();
				tpl.Load(Path.Combine(Path.Combine(AppConfig.Instance.PathTemplatesMusic, ((ToolStripItem)sender).Text), "template.xml"));

				if (Content.SelectedItems.Count == 0)
					ApplyMusicTemplate(tpl, currentDir);
				foreach (ListViewItem lvi in Content.SelectedItems)
					ApplyMusicTemplate(tpl, Helper.PathCombine(currentDir, lvi.Text));

				ShowContent(currentDir);
			}
			catch (Exception oEx)
			{
				Log.Write("ERROR Setting template (" + oEx.Message + ")");
			}
			finally
			{
				HourGlass.Enabled = false;
			}
		}

		/// <summary>
		/// Renders the music template as the background of an album folder that has
		/// MusicInfo.gardetia, and saves the template's name in it. Other folders are skipped.
		/// </summary>
		private void ApplyMusicTemplate(GardeTia.Template.Template tpl, string dir)
		{
			string infoFile = Helper.PathCombine(dir, "MusicInfo.gardetia");
			if (!AppConfig.Instance.Connection.FileExists(infoFile))
				return;
			AlbumInfo ai = Helper.LoadAlbumInfo(infoFile, AppConfig.Instance.Connection);
			if (ai == null)
				return;

			ai.Template = tpl.Name;
			ai.TitleDirectory = dir;
			Helper.RenderBackground(ai, tpl, Helper.PathCombine(dir, AppConfig.Instance.Model.Background.Filename), AppConfig.Instance.Settings.BackgroundQuality, AppConfig.Instance.Connection);
			Helper.SaveAlbumInfo(infoFile, ai, AppConfig.Instance.Connection);
		}

		/// <summary>
		/// Fills the collector with one MovieInfo per selected folder, keyed by list index. Files
		/// are rejected with a message, and ".." is ignored.
		/// </summary>
		private void mnuGetMovieInformation_Click(object sender, EventArgs e)
		{
			StopCoverWorker();
            frmMovieCollector frm = new frmMovieCollector();

			foreach (ListViewItem lvi in Content.SelectedItems)
			{
				if (lvi.Text != "..")
				{
					if (lvi.Tag is ListingObject && ((ListingObject)lvi.Tag).IsDirectory == false)
					{
						string msg = string.Format("WARNING: Title {0} is not a directory, GardeTia only works with directories", System.IO.Path.Combine(currentDir, lvi.Text));
						Log.Write(msg);
						msg = string.Format("{0} is not a directory, GardeTia only works with directories.", System.IO.Path.Combine(currentDir, lvi.Text));
						MessageBox.Show(msg, "GardeTia", MessageBoxButtons.OK, MessageBoxIcon.Error);
						continue;
					}

					MovieInfo mi = new MovieInfo();
					mi.FolderName = lvi.Text;
					mi.TitleDirectory = Helper.PathCombine(currentDir, lvi.Text);
					frm.Movies.Add(lvi.Index, mi);
				}
			}

			DialogResult iResult = frm.ShowDialog(this);
			if (iResult != DialogResult.Cancel)
			{
				// Index 1 is below the already-found threshold. ShowContent with bRefreshAll false
				// then reloads covers for these items only and keeps the rest.
				foreach (ListViewItem lvi in Content.SelectedItems)
				{
					lvi.ImageIndex = 1;
				}
				ShowContent(currentDir, false);
			}
		}

		#endregion

		#region Folder view

		/// <summary>
		/// Checks if we have to show the current folder in Folder View
		/// </summary>
		private void CheckFolderView()
		{
			// The presence of icon.tvix in the folder decides folder view; no setting is involved.
			// ToggleFolderView creates or deletes that file.
			string folderView = Helper.PathCombine(currentDir, "icon.tvix");
			if (AppConfig.Instance.Connection.FileExists(folderView))
			{
				chkFolderView.Checked = true;
			}
			else
			{
				chkFolderView.Checked = false;
			}

			if (chkFolderView.Checked)
			{
				Content.View = View.LargeIcon;
			}
			else
			{
				Content.View = View.Details;
			}
		}

		/// <summary>
		/// Toggles the folder view
		/// </summary>
		private void ToggleFolderView(bool enable)
		{
			this.Cursor = Cursors.WaitCursor;

			string folderView = Helper.PathCombine(currentDir, "icon.tvix");
			try
			{
				if (enable)
				{
					AppConfig.Instance.Connection.CreateEmptyFile(folderView);
					// The worker uses totalItems from the last ShowContent.
					StartCoverWorker();
				}
				else
				{
					StopCoverWorker();
					AppConfig.Instance.Connection.DeleteFile(folderView);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		#endregion

		#region List view

		private void chkFolderView_Click(object sender, EventArgs e)
		{
			// Click is raised after the check box toggles, so Checked already holds the new state.
			ToggleFolderView(chkFolderView.Checked);
			if (chkFolderView.Checked)
			{
				Content.View = View.LargeIcon;
			}
			else
			{
				Content.View = View.Details;
			}
		}

		private void lstFolder_ItemActivate(object sender, EventArgs e)
		{
		}

		private void lstFolder_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;

			if (Content.SelectedItems.Count > 0)
			{
				// NavigateToFolder reads SelectedItems[0] itself and resolves ".." there.
				NavigateToFolder(Helper.PathCombine(currentDir, Content.SelectedItems[0].Text));
			}

		}

		#endregion

		#region Keyboard view of ListView

		/// <summary>
		/// Lets us use Enter/Return like double click does at the ListView
		/// </summary>
		public void lstFolder_KeyDown(Object sender, KeyEventArgs e)
		{
			// Select all, also in big icon mode
			if (e.KeyCode == Keys.A && e.Control)
			{
				foreach (ListViewItem lvi in Content.Items)
				{
					lvi.Selected = true;
				}
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.F5 && AppConfig.Instance.Connection != null)
			{
				StopCoverWorker();
				mnuRefresh_Click(sender, e);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Back)
			{
				StopCoverWorker();
				MoveUp();
			}
			else if (e.KeyCode == Keys.Return)
			{
				if (Content.SelectedItems.Count > 0)
				{
					NavigateToFolder(Helper.PathCombine(currentDir, Content.SelectedItems[0].Text));
				}
			}
		}

		#endregion

		#region Drag 'n Drop - Cover Images

		/// <summary>
		/// Accepts the drag operation to start off the drop process
		/// </summary>
		private void lstFolder_DragEnter(object sender, DragEventArgs e)
		{
			// A Link drag is accepted whatever it carries and in either view. A file drop needs
			// exactly one file and folder view.
			if ((e.AllowedEffect & DragDropEffects.Link) == DragDropEffects.Link)
			{
				string drag = (string)e.Data.GetData(DataFormats.StringFormat);
				e.Effect = DragDropEffects.Copy | DragDropEffects.Link;
			}
			else if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
			{
				if (e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					Array arrSrc = (Array)e.Data.GetData(DataFormats.FileDrop);
					if ((arrSrc.Length == 1) && (chkFolderView.Checked == true))
					{
						// Only allow one file to be dropped
						e.Effect = DragDropEffects.Copy;
					}
					else
					{
						e.Effect = DragDropEffects.None;
					}
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
			}
		}

		/// <summary>
		/// Dropped a file onto a ListViewItem
		/// </summary>
		private void lstFolder_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
				StopCoverWorker();
				// DragOver sets the effect to None away from items, so the drop targets the item
				// it last recorded.
				string gardetiaFile = Helper.PathCombine(Helper.PathCombine(currentDir, lviDragDropSelected.Text), "front_cover.gardetia");
				string folderPath = Helper.PathCombine(Helper.PathCombine(currentDir, lviDragDropSelected.Text), AppConfig.Instance.Model.Folder.Filename);

				// tmpFile holds the full image for front_cover.gardetia, and tmpFileFolder holds the
				// resized copy for the model's folder file.
				string tmpFile = Path.GetTempFileName();
				string tmpFileFolder = Path.GetTempFileName();

				string pictureURL = null;
				if ((e.Effect & DragDropEffects.Link) == DragDropEffects.Link)
				{
					pictureURL = (string)e.Data.GetData(DataFormats.StringFormat);
					if (pictureURL != null && pictureURL.StartsWith("http://", StringComparison.CurrentCultureIgnoreCase))
					{
						WebClient wc = new WebClient();
						Stream imageStream = wc.OpenRead(pictureURL);
						Image img = Image.FromStream(imageStream);
						img.Save(tmpFile);
						img.Dispose();
						imageStream.Close();
						imageStream.Dispose();
					}
				}

				if (((e.Effect & DragDropEffects.Copy) == DragDropEffects.Copy) && (pictureURL == null))
				{
					Array arrSrc = (Array)e.Data.GetData(DataFormats.FileDrop);
					// Each file overwrites tmpFile, so with several files the last one wins.
					// DragEnter admits only one.
					foreach (String localPath in arrSrc)
					{
						File.Copy(localPath, tmpFile, true);
					}
				}

				Image imgCover = Image.FromFile(tmpFile);
				Image imgFolder = HelperEx.ResizeImage(imgCover, AppConfig.Instance.Model.Folder.ImageSize.Width, AppConfig.Instance.Model.Folder.ImageSize.Height);
				Utility.SaveJpeg(tmpFileFolder, imgFolder, AppConfig.Instance.Settings.CoverQuality);
				imgFolder.Dispose();
				imgCover.Dispose();
				// Models whose folder image ends in .aai get it in that format, as the collector writes it.
				if (folderPath.EndsWith(".aai", StringComparison.CurrentCultureIgnoreCase))
					Gfx.ConvertToAAI(tmpFileFolder, tmpFileFolder);

				// Index 1 lets ShowContent(false) reload this item's new cover.
				lviDragDropSelected.ImageIndex = 1;

				AppConfig.Instance.Connection.CopyFile(tmpFile, gardetiaFile);
				AppConfig.Instance.Connection.CopyFile(tmpFileFolder, folderPath);

				// Re-Render the template bg
				MovieInfo mi = Helper.LoadMovieInfo(Helper.PathCombine(Helper.PathCombine(currentDir, lviDragDropSelected.Text), "MovieInfo.gardetia"), AppConfig.Instance.Connection);
				if (mi != null)
				{
					mi.TitleDirectory = Helper.PathCombine(currentDir, lviDragDropSelected.Text);
					string tplName = mi.Template;
					// An empty name or a missing template.xml falls back to "Standard 720p".
					if (tplName == string.Empty || (!File.Exists(Path.Combine(AppConfig.Instance.PathTemplatesMovie, tplName + "\\template.xml"))))
					{
						tplName = "Standard 720p";
					}

					GardeTia.Template.Template tpl = new GardeTia.Template.Template();
					tpl.Load(Path.Combine(AppConfig.Instance.PathTemplatesMovie, tplName + "\\template.xml"));

					Helper.RenderBackground(mi, tpl, Helper.PathCombine(mi.TitleDirectory, AppConfig.Instance.Model.Background.Filename), AppConfig.Instance.Settings.BackgroundQuality, AppConfig.Instance.Connection);
					AppConfig.Instance.Model.RunEvent(mi, "AfterCreated");
				}

				ShowContent(currentDir, false);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Shows the drop effect
		/// </summary>
		private void lstFolder_DragOver(object sender, DragEventArgs e)
		{
			bool bResult = false;
			// The drag coordinates are in screen space.
			Point pos = Content.PointToClient(new Point(e.X, e.Y));
			ListViewHitTestInfo info = Content.HitTest(pos);

			if (info.Item != null)
			{
				if (lviDragDropSelected != info.Item)
				{
					lviDragDropSelected = info.Item;
				}
				bResult = true;
			}

			if (bResult)
			{
				if (e.Effect == DragDropEffects.None)
				{
					e.Effect = DragDropEffects.Copy;
				}
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}


		}
		#endregion

		#region Edit...

		/// <summary>
		/// Allows us to change the current MovieInfo.gardetia
		/// </summary>
		private void mnuEditMovieInformation_Click(object sender, EventArgs e)
		{
			string infoFile = Helper.PathCombine(currentDir, "MovieInfo.gardetia");
			MovieInfo movieInfo = Helper.LoadMovieInfo(infoFile, AppConfig.Instance.Connection);
			if (movieInfo == null)
			{
				Log.Write("ERROR Loading MovieInfo for " + infoFile);
				return;
			}

            movieInfo.TitleDirectory = currentDir;

            frmEditMovieInfo frmEditMovies = new frmEditMovieInfo(ref movieInfo);
            if (frmEditMovies.ShowDialog() == DialogResult.OK)
            {
                this.Cursor = Cursors.WaitCursor;
                Helper.SaveMovieInfo(infoFile, movieInfo, AppConfig.Instance.Connection);

                // Re-Render the template bg
                string tplName = movieInfo.Template;
                // Only an empty name falls back. A missing template shows a warning after the
                // edited info has already been saved.
                if (tplName == string.Empty)
                {
                    tplName = "Standard 720p";
                }

                if (File.Exists(Path.Combine(AppConfig.Instance.PathTemplatesMovie, tplName + @"\template.xml")))
                {
                    GardeTia.Template.Template tpl = new GardeTia.Template.Template();
                    tpl.Load(Path.Combine(AppConfig.Instance.PathTemplatesMovie, tplName + @"\template.xml"));

                    // imgBg is dropped so FitBackgroundImage below reloads the newly rendered
                    // file.
                    if (imgBg != null) imgBg.Dispose();
                    imgBg = null;

                    Helper.RenderBackground(movieInfo, tpl, Helper.PathCombine(movieInfo.TitleDirectory, AppConfig.Instance.Model.Background.Filename), AppConfig.Instance.Settings.BackgroundQuality, AppConfig.Instance.Connection);

                    AppConfig.Instance.Model.RunEvent(movieInfo, "AfterCreated");
                    FitBackgroundImage(AppConfig.Instance.Settings.BgAutoResize);
                }
                else
                {
                    MessageBox.Show(AppConfig.L["ERROR_TEMPLATE_NOT_FOUND"], "GardeTia", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                this.Cursor = Cursors.Default;
            }
		}

		/// <summary>
		/// Allows us to change the current MusicInfo.gardetia, and renders the background again with the album's template
		/// </summary>
		private void mnuEditMusicInformation_Click(object sender, EventArgs e)
		{
			string infoFile = Helper.PathCombine(currentDir, "MusicInfo.gardetia");
			AlbumInfo albumInfo = Helper.LoadAlbumInfo(infoFile, AppConfig.Instance.Connection);
			if (albumInfo == null)
			{
				Log.Write("ERROR Loading MusicInfo for " + infoFile);
				return;
			}

			frmEditMusicInfo frmEditMusic = new frmEditMusicInfo(ref albumInfo);
			if (frmEditMusic.ShowDialog() == DialogResult.OK)
			{
				this.Cursor = Cursors.WaitCursor;
				Helper.SaveAlbumInfo(infoFile, albumInfo, AppConfig.Instance.Connection);

				string tplFile = Path.Combine(Path.Combine(AppConfig.Instance.PathTemplatesMusic, albumInfo.Template == string.Empty ? "Standard 720p" : albumInfo.Template), "template.xml");
				if (File.Exists(tplFile))
				{
					GardeTia.Template.Template tpl = new GardeTia.Template.Template();
					tpl.Load(tplFile);

					if (imgBg != null) imgBg.Dispose();
					imgBg = null;

					ApplyMusicTemplate(tpl, currentDir);
					FitBackgroundImage(AppConfig.Instance.Settings.BgAutoResize);
				}
				else
				{
					MessageBox.Show(AppConfig.L["ERROR_TEMPLATE_NOT_FOUND"], "GardeTia", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				this.Cursor = Cursors.Default;
			}
		}

		#endregion

		#region Scaling the background image after resizing

		/// <summary>
		/// Scale background image after resizing
		/// </summary>
		private void lstFolder_Resize(object sender, EventArgs e)
		{
			// Avoid calling OnResize when we don't have an background image set yet
			if (Content.BackgroundImage != null && AppConfig.Instance.Settings.BgAutoResize)
				FitBackgroundImage(AppConfig.Instance.Settings.BgAutoResize);
		}

		/// <summary>
		/// Scales the background image to the listview over/under-sized
		/// </summary>
		/// <param name="resize"></param>
		public void FitBackgroundImage(bool resize)
		{
			try
			{
				// imgBg is loaded once per folder and reused on resize or zoom change. It is
				// released whenever the folder has no background file.
				if (AppConfig.Instance.Connection.FileExists(Helper.PathCombine(currentDir, AppConfig.Instance.Model.Background.Filename)))
				{
					// We need to clean up the old image if it does exist
					if (imgBg == null)
					{
						// Clone the original image, avoiding resize problems when using the original image again
						Image img = null;
						// FTP backgrounds are copied to a local temp .jpg before decoding,
						// whatever the model's extension. .aai files are converted only for local
						// folders.
						if (currentDir.StartsWith ("ftp://"))
						{
							string tmpFile = System.IO.Path.Combine (System.IO.Path.GetTempPath (), "tmp_" + Guid.NewGuid ().ToString () + ".jpg");
							AppConfig.Instance.Connection.CopyFile (Helper.PathCombine (currentDir, AppConfig.Instance.Model.Background.Filename), tmpFile);
							img = Image.FromFile (tmpFile);
						}
						else if (AppConfig.Instance.Model.Background.Filename.EndsWith (".aai", StringComparison.CurrentCultureIgnoreCase))
						{
							img = Gfx.ConvertAaiToJpeg (Helper.PathCombine (currentDir, AppConfig.Instance.Model.Background.Filename));
						}
						else
						{
							img = Image.FromFile (Helper.PathCombine (currentDir, AppConfig.Instance.Model.Background.Filename));
						}

						// img is disposed right after copying, so only imgBg is kept. A Clone of a decoded
						// JPEG paints nothing as a list background on Mono; a new Bitmap does.
						imgBg = new Bitmap (img);
						img.Dispose ();
					}

					// Mono paints the image it is given (no copy), so a resized one is disposed only once replaced.
					Image shown = Content.BackgroundImage;
					// Show according to config selection
					if (AppConfig.Instance.Settings.ContentBgZoomLevel == "Stretch")
					{
						// Stretch fills the list exactly, and Stretch_Keep_AR scales width-based.
						// Any other value shows imgBg unscaled.
						Image imgRes = Gfx.ResizeImage (imgBg, Content.Width, Content.Height);
						Content.BackgroundImage = imgRes;
					}
					else if (AppConfig.Instance.Settings.ContentBgZoomLevel == "Stretch_Keep_AR")
					{
						Image imgRes = Gfx.ResizeImage (imgBg, Content.Width, Content.Height, Neodynamic.SDK.LockAspectRatio.WidthBased);
						Content.BackgroundImage = imgRes;
					}
					else
					{
						// Show normal
						Content.BackgroundImage = imgBg;
					}
					if (shown != null && shown != imgBg && shown != Content.BackgroundImage)
						shown.Dispose ();
				}
				else
				{
					// b/c we are no longer using this image
					Content.BackgroundImage = null;

					if (imgBg != null)
						imgBg.Dispose();

					imgBg = null;
				}
			}
			catch
			{
			}
		}

		#endregion

		#region Refreshing the current content listing

		/// <summary>
		/// Reloads the current folder the way navigation does, so the tree's children follow the listing too.
		/// </summary>
		private void mnuRefresh_Click(object sender, EventArgs e)
		{
			if (DirectoryChanged != null)
				DirectoryChanged(this, currentDir);
		}

		#endregion

		#region Navigation and helpers

		/// <summary>
		/// Needs at least one selected item. When it is "..", dir is replaced by the parent of
		/// currentDir. For FTP a trailing '/' is trimmed and the last segment cut, so
		/// .../movies/alien/ becomes .../movies. Locally DirectoryInfo.Parent is used, and with no
		/// parent the passed path stays.
		/// </summary>
		private void NavigateToFolder(string dir)
		{
			// A file is not opened: the tree would take it for ".." and select the parent.
			if (Content.SelectedItems[0].Tag is ListingObject && !((ListingObject)Content.SelectedItems[0].Tag).IsDirectory)
				return;
			if (Content.SelectedItems[0].Text == "..")
			{
				if (currentDir.StartsWith ("ftp://"))
				{
					char [] trimChars = { '/' };
					dir = currentDir.TrimEnd (trimChars);
					dir = dir.Substring (0, dir.LastIndexOf ('/'));
				}
				else
				{
					DirectoryInfo di = new DirectoryInfo (currentDir);
					// Only move up if we have a parent - e.g. we are not located in the root
					if (di.Parent != null)
						dir = di.Parent.FullName;
				}
			}
			StopCoverWorker();
			if (DirectoryChanged != null)
			{
				DirectoryChanged(this, dir);
			}
		}

		private void MoveUp()
		{
			if (IsRoot())
				return;

			string dir = string.Empty;
			if (currentDir.StartsWith ("ftp://"))
			{
				char [] trimChars = { '/' };
				dir = currentDir.TrimEnd (trimChars);
				dir = dir.Substring (0, dir.LastIndexOf ('/'));
			}
			else
			{
				DirectoryInfo di = new DirectoryInfo (currentDir);
				// Only move up if we have a parent - e.g. we are not located in the root
				if (di.Parent != null)
					dir = di.Parent.FullName;
			}

			if (DirectoryChanged != null)
			{
				DirectoryChanged(this, dir);
			}

		}

		/// <summary>
		/// Root means currentDir equals ConnectedDirectory, ignoring case only. A difference in a
		/// trailing separator makes them unequal.
		/// </summary>
		private bool IsRoot()
		{
			return currentDir.Equals(AppConfig.Instance.ConnectedDirectory, StringComparison.CurrentCultureIgnoreCase);
		}

		#endregion

		#region Music Information

		/// <summary>
		/// Builds one AlbumInfo per selected entry except "..", keyed by list index. Any result but
		/// Cancel reloads the whole listing.
		/// </summary>
		private void mnuGetMusicInformation_Click(object sender, EventArgs e)
		{
			StopCoverWorker();
			frmMusicCollector frm = new frmMusicCollector();

			foreach (ListViewItem lvi in Content.SelectedItems)
			{
				if (lvi.Text != "..")
				{
					AlbumInfo mi = new AlbumInfo();
					mi.FolderName = lvi.Text;
					mi.TitleDirectory = Helper.PathCombine(currentDir, lvi.Text);
					frm.Albums.Add(lvi.Index, mi);
				}
			}

			DialogResult iResult = frm.ShowDialog(this);
			if (iResult != DialogResult.Cancel)
			{
				ShowContent(currentDir);
			}
		}



		#endregion

		private void lstFolder_MouseUp(object sender, MouseEventArgs e)
        {
            // XButton1 is the mouse back button and mirrors Backspace.
            if (e.Button == MouseButtons.XButton1)
            {
                MoveUp();
            }
        }

		private void cbBgZoom_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The padding entry from PopulateZoomLevels has an empty value, and skipping it (or no
			// selection) keeps the stored setting.
			if (string.IsNullOrEmpty((string)cbBgZoom.SelectedValue))
				return;

			AppConfig.Instance.Settings.ContentBgZoomLevel = (string)cbBgZoom.SelectedValue;
			FitBackgroundImage(AppConfig.Instance.Settings.BgAutoResize);
		}

		#region Designer

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lstView = new System.Windows.Forms.ListView();
			this.Content = new System.Windows.Forms.ListView();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.menu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuMovieInformation = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuGetMovieInformation = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuEditMovieInformation = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSetTemplate = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMusicInformation = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuGetMusicInformation = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuEditMusicInformation = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSetTemplateMusicInformation = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSetFolderEffect = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSep1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuRefresh = new System.Windows.Forms.ToolStripMenuItem();
			this.ilIcons = new System.Windows.Forms.ImageList(this.components);
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.lblBackgroundZoom = new System.Windows.Forms.Label();
			this.cbBgZoom = new System.Windows.Forms.ComboBox();
			this.chkFolderView = new System.Windows.Forms.CheckBox();
			this.lblCoverSize = new System.Windows.Forms.Label();
			this.trackBarThumbSize = new System.Windows.Forms.TrackBar();
			this.bgRating = new System.ComponentModel.BackgroundWorker();
			this.menu.SuspendLayout();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarThumbSize)).BeginInit();
			this.SuspendLayout();
			// 
			// lstView
			// 
			this.lstView.Location = new System.Drawing.Point(0, 32);
			this.lstView.Name = "lstView";
			this.lstView.Size = new System.Drawing.Size(248, 296);
			this.lstView.TabIndex = 0;
			this.lstView.UseCompatibleStateImageBehavior = false;
			// 
			// Content
			// 
			this.Content.AllowDrop = true;
			this.Content.BackColor = System.Drawing.Color.Black;
			this.Content.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.colName});
			this.Content.ContextMenuStrip = this.menu;
			this.Content.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Content.ForeColor = System.Drawing.Color.White;
			this.Content.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.Content.HideSelection = false;
			this.Content.LabelEdit = false;
			this.Content.LargeImageList = this.ilIcons;
			this.Content.Location = new System.Drawing.Point(0, 0);
			this.Content.Name = "Content";
			this.Content.Size = new System.Drawing.Size(583, 314);
			this.Content.Sorting = System.Windows.Forms.SortOrder.None;
			this.Content.TabIndex = 0;
			this.Content.UseCompatibleStateImageBehavior = false;
			this.Content.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstFolder_MouseDoubleClick);
			this.Content.ItemActivate += new System.EventHandler(this.lstFolder_ItemActivate);
			this.Content.Resize += new System.EventHandler(this.lstFolder_Resize);
			this.Content.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lstFolder_MouseUp);
			this.Content.DragDrop += new System.Windows.Forms.DragEventHandler(this.lstFolder_DragDrop);
			this.Content.DragEnter += new System.Windows.Forms.DragEventHandler(this.lstFolder_DragEnter);
			this.Content.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstFolder_KeyDown);
			this.Content.DragOver += new System.Windows.Forms.DragEventHandler(this.lstFolder_DragOver);
			// 
			// colName
			// 
			this.colName.Text = "Name";
			this.colName.Width = 400;
			// 
			// menu
			// 
			this.menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.mnuMovieInformation,
				this.mnuMusicInformation,
				this.mnuSetFolderEffect,
				this.mnuSep1,
				this.mnuRefresh});
			this.menu.Name = "menu";
			this.menu.Size = new System.Drawing.Size(174, 98);
			this.menu.Opened += new System.EventHandler(this.menu_Opened);
			this.menu.Opening += new System.ComponentModel.CancelEventHandler(this.menu_Opening);
			// 
			// mnuMovieInformation
			// 
			this.mnuMovieInformation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.mnuGetMovieInformation,
				this.mnuEditMovieInformation,
				this.mnuSetTemplate});
			this.mnuMovieInformation.Name = "mnuMovieInformation";
			this.mnuMovieInformation.Size = new System.Drawing.Size(173, 22);
			this.mnuMovieInformation.Text = "Movie Information";
			// 
			// mnuGetMovieInformation
			// 
			this.mnuGetMovieInformation.Name = "mnuGetMovieInformation";
			this.mnuGetMovieInformation.Size = new System.Drawing.Size(205, 22);
			this.mnuGetMovieInformation.Text = "Get Movie Information...";
			this.mnuGetMovieInformation.Click += new System.EventHandler(this.mnuGetMovieInformation_Click);
			// 
			// mnuEditMovieInformation
			// 
			this.mnuEditMovieInformation.Name = "mnuEditMovieInformation";
			this.mnuEditMovieInformation.Size = new System.Drawing.Size(205, 22);
			this.mnuEditMovieInformation.Text = "Edit Movie Information...";
			this.mnuEditMovieInformation.Click += new System.EventHandler(this.mnuEditMovieInformation_Click);
			// 
			// mnuSetTemplate
			// 
			this.mnuSetTemplate.Name = "mnuSetTemplate";
			this.mnuSetTemplate.Size = new System.Drawing.Size(205, 22);
			this.mnuSetTemplate.Text = "Set Template";
			// 
			// mnuMusicInformation
			// 
			this.mnuMusicInformation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.mnuGetMusicInformation,
				this.mnuEditMusicInformation,
				this.mnuSetTemplateMusicInformation});
			this.mnuMusicInformation.Name = "mnuMusicInformation";
			this.mnuMusicInformation.Size = new System.Drawing.Size(173, 22);
			this.mnuMusicInformation.Text = "Music Information";
			this.mnuMusicInformation.Visible = false;
			// 
			// mnuGetMusicInformation
			// 
			this.mnuGetMusicInformation.Name = "mnuGetMusicInformation";
			this.mnuGetMusicInformation.Size = new System.Drawing.Size(204, 22);
			this.mnuGetMusicInformation.Text = "Get Music Information...";
			this.mnuGetMusicInformation.Click += new System.EventHandler(this.mnuGetMusicInformation_Click);
			// 
			// mnuEditMusicInformation
			// 
			this.mnuEditMusicInformation.Name = "mnuEditMusicInformation";
			this.mnuEditMusicInformation.Size = new System.Drawing.Size(204, 22);
			this.mnuEditMusicInformation.Text = "Edit Music Information...";
			this.mnuEditMusicInformation.Click += new System.EventHandler(this.mnuEditMusicInformation_Click);
			// 
			// mnuSetTemplateMusicInformation
			// 
			this.mnuSetTemplateMusicInformation.Name = "mnuSetTemplateMusicInformation";
			this.mnuSetTemplateMusicInformation.Size = new System.Drawing.Size(204, 22);
			this.mnuSetTemplateMusicInformation.Text = "Set Template";
			// 
			// mnuSetFolderEffect
			// 
			this.mnuSetFolderEffect.Name = "mnuSetFolderEffect";
			this.mnuSetFolderEffect.Size = new System.Drawing.Size(173, 22);
			this.mnuSetFolderEffect.Text = "Set Folder Effect";
			// 
			// mnuSep1
			// 
			this.mnuSep1.Name = "mnuSep1";
			this.mnuSep1.Size = new System.Drawing.Size(170, 6);
			// 
			// mnuRefresh
			// 
			this.mnuRefresh.Name = "mnuRefresh";
			this.mnuRefresh.Size = new System.Drawing.Size(173, 22);
			this.mnuRefresh.Text = "Refresh";
			this.mnuRefresh.Click += new System.EventHandler(this.mnuRefresh_Click);
			// 
			// ilIcons
			// 
			this.ilIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.ilIcons.ImageSize = new System.Drawing.Size(155, 211);
			this.ilIcons.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// splitContainer
			// 
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer.IsSplitterFixed = true;
			this.splitContainer.Location = new System.Drawing.Point(0, 0);
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer.Panel1.Controls.Add(this.lblBackgroundZoom);
			this.splitContainer.Panel1.Controls.Add(this.cbBgZoom);
			this.splitContainer.Panel1.Controls.Add(this.chkFolderView);
			this.splitContainer.Panel1.Controls.Add(this.lblCoverSize);
			this.splitContainer.Panel1.Controls.Add(this.trackBarThumbSize);
			this.splitContainer.Panel2.Controls.Add(this.Content);
			this.splitContainer.Size = new System.Drawing.Size(583, 358);
			this.splitContainer.SplitterDistance = 40;
			this.splitContainer.TabIndex = 1;
			// 
			// lblBackgroundZoom
			// 
			this.lblBackgroundZoom.Location = new System.Drawing.Point(104, 12);
			this.lblBackgroundZoom.Name = "lblBackgroundZoom";
			this.lblBackgroundZoom.Size = new System.Drawing.Size(106, 13);
			this.lblBackgroundZoom.TabIndex = 4;
			this.lblBackgroundZoom.Text = "Background Zoom";
			this.lblBackgroundZoom.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cbBgZoom
			// 
			this.cbBgZoom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBgZoom.FormattingEnabled = true;
			this.cbBgZoom.Location = new System.Drawing.Point(216, 9);
			this.cbBgZoom.Name = "cbBgZoom";
			this.cbBgZoom.Size = new System.Drawing.Size(112, 21);
			this.cbBgZoom.TabIndex = 3;
			this.cbBgZoom.SelectedIndexChanged += new System.EventHandler(this.cbBgZoom_SelectedIndexChanged);
			// 
			// chkFolderView
			// 
			this.chkFolderView.AutoSize = true;
			this.chkFolderView.Location = new System.Drawing.Point(16, 11);
			this.chkFolderView.Name = "chkFolderView";
			this.chkFolderView.Size = new System.Drawing.Size(81, 17);
			this.chkFolderView.TabIndex = 2;
			this.chkFolderView.Text = "Folder &View";
			this.chkFolderView.UseVisualStyleBackColor = true;
			this.chkFolderView.Click += new System.EventHandler(this.chkFolderView_Click);
			// 
			// lblCoverSize
			// 
			this.lblCoverSize.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lblCoverSize.Location = new System.Drawing.Point(334, 12);
			this.lblCoverSize.Name = "lblCoverSize";
			this.lblCoverSize.Size = new System.Drawing.Size(132, 13);
			this.lblCoverSize.TabIndex = 1;
			this.lblCoverSize.Text = "Cover Size";
			this.lblCoverSize.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// trackBarThumbSize
			// 
			this.trackBarThumbSize.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.trackBarThumbSize.AutoSize = false;
			this.trackBarThumbSize.Location = new System.Drawing.Point(467, 4);
			this.trackBarThumbSize.Maximum = 6;
			this.trackBarThumbSize.Minimum = 1;
			this.trackBarThumbSize.Name = "trackBarThumbSize";
			this.trackBarThumbSize.Size = new System.Drawing.Size(112, 36);
			this.trackBarThumbSize.TabIndex = 0;
			this.trackBarThumbSize.TabStop = false;
			this.trackBarThumbSize.Value = 5;
			this.trackBarThumbSize.ValueChanged += new System.EventHandler(this.trackBarThumbSize_ValueChanged);
			// 
			// bgRating
			// 
			this.bgRating.WorkerSupportsCancellation = true;
			// 
			// frmContent
			// 
			this.ClientSize = new System.Drawing.Size(583, 358);
			this.Controls.Add(this.splitContainer);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "frmContent";
			this.menu.ResumeLayout(false);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel1.PerformLayout();
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.trackBarThumbSize)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
