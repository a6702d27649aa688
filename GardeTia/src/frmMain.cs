/*
 * Runs the main window: it points the shared AppConfig connection at a local or FTP folder, feeds
 * each directory listing to both the explorer tree and the content view, and hosts the menus for
 * recent folders, HTML export, .img renaming, options, languages and update checks.
 * AppConfig.Instance is the shared state; the timer, the menus and the panes read its Connection,
 * ConnectedDirectory and Settings. The constructor wires the four panes together. Load restores
 * layout and position and may start a silent background update check. On closing, FormClosing
 * writes the layout and position files and clears temporary fan art, then FormClosed saves the
 * settings and the recent list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Xsl;
using ShellLib;
using GardeTia.Common;
using GardeTia.Localization;
using GardeTia.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace GardeTia
{
	/// <summary>
	/// The main window. It creates the four dock panes once and reuses the same instances for the
	/// whole session, including layout restore and the View menu.
	/// </summary>
	public class frmMain : Form
    {

        /// <summary>
        /// Shared by the worker thread, which fills its Version while checking, and by the
        /// completion handler, which reads that Version for the update dialog.
        /// </summary>
        private ProgramUpdateCheck puc = new ProgramUpdateCheck();
        /// <summary>
        /// Set when the user asks for a check while one is already running; the completion handler
        /// merges it into the result and then clears it.
        /// </summary>
        private bool updateCheckAsked;
        /// <summary>
        /// The four panes are created with the form and never replaced, so the View menu and
        /// GetContentFromPersistString always hand out these same instances.
        /// </summary>
        private frmContent MainView = new frmContent();
        private frmWindowsExplorer Explorer = new frmWindowsExplorer();
        private frmTemplates Templates = new frmTemplates();
        private frmFanArt FanArt = new frmFanArt();
        /// <summary>
        /// Callback the dock panel uses to turn the pane names stored in a layout file back into
        /// pane instances while that file is loaded.
        /// </summary>
        private DeserializeDockContent deserializeDockContent;
        /// <summary>
        /// Window position read in Load; null when no usable saved position exists, and created in
        /// FormClosing if it is still null then.
        /// </summary>
        private WindowPosition winPos;

        private System.ComponentModel.IContainer components;
        private MenuStrip menu;
        private ToolStripMenuItem mnuFile;
        private ToolStripMenuItem mnuExit;
        private ImageList ilIcons;
        private StatusStrip status;
        private ToolStripStatusLabel statusFilename;
        private ToolStripMenuItem mnuHelp;
        private ToolStripMenuItem mnuAbout;
        private FolderBrowserDialog fbd;
        private ToolStripStatusLabel statusEmpty;
        private ToolStripStatusLabel statusModel;
        private ToolStripMenuItem mnuTools;
        private ToolStripMenuItem mnuOptions;
        /// <summary>
        /// Ticks every 5000 ms, but only after Load enables it, so no free-space lookup runs before
        /// the form is loaded.
        /// </summary>
        private System.Windows.Forms.Timer timerFreeSpace;
        private ToolStripStatusLabel statusFreeSpace;
        private ToolStripMenuItem mnuOpen;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem mnuRenameIMG2ISO;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem mnuOpenRecent;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem mnuClear;
        private ToolStripMenuItem mnuHomepage;
        private ToolStripSeparator toolStripSeparator4;
        /// <summary>
        /// Runs the version query off the UI thread; a busy worker cannot be started a second time,
        /// which mnuCheckForUpdates_Click guards against.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bgUpdateCheck;
        private ToolStripMenuItem mnuCheckForUpdates;
        private ToolStripMenuItem mnuOpenFTP;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem mnuExportToHTML;
        private ToolStripMenuItem mnuTemplateEditor;
        private DockPanel dockPanel;
        private ToolStripMenuItem mnuView;
        private ToolStripMenuItem mnuViewWindowsExplorer;
        private ToolStripMenuItem mnuViewTemplates;
        private ToolStripDropDownButton tsbtnLanguage;
        private ToolStripMenuItem mnuUpload;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem mnuUpdater;
        private ToolStripMenuItem mnuViewFanArt;
        private ToolStripMenuItem mnuDonate;

		/// <summary>
		/// The pane wiring must exist before any pane is shown. The explorer reports folder changes
		/// to this form, the content view drives tree selection back, and the template and fan art
		/// panes act on the content view.
		/// </summary>
		public frmMain()
		{
			// The designer controls must exist before the pane events are wired and the menu texts
			// are set below.
			InitializeComponent();
            
            // A folder chosen in the explorer tree reaches DirectoryChanged, which reads the
            // listing once and fills both the tree and the content view.
            Explorer.DirectoryChanged += new EventHandler<ChangeDirectoryEventArgs>(DirectoryChanged);
            // Navigation inside the content view is reported back so the explorer selects the node
            // of the new folder.
            MainView.DirectoryChanged += new ContentEvent(Explorer.SelectNode);
            // The cover-size slider and the background zoom box start from the saved settings; a
            // slider value outside the slider's range throws.
            MainView.trackBarThumbSize.Value = AppConfig.Instance.Settings.CoverSize;
            MainView.cbBgZoom.SelectedValue = AppConfig.Instance.Settings.ContentBgZoomLevel;
            // Applying a template or a backdrop in the side panes acts on the content view.
            Templates.ApplyTemplate += new TemplateEvent(MainView.ApplyTemplate);
            FanArt.ApplyBackdrop += new ApplyBackdropEvent(MainView.ApplyBackdrop);

            // The dock layout loader in frmMain_Load needs this callback, so it must be assigned
            // before Load runs.
            this.deserializeDockContent = new DeserializeDockContent(this.GetContentFromPersistString);

            // Menu and pane texts come from the language currently loaded into AppConfig.L.
            SetLanguage();
        }

        /// <summary>
        /// Also relocalizes all four panes. Call it only after AppConfig.LoadLanguage when the
        /// language changes.
        /// </summary>
        private void SetLanguage()
        {
            //  --  Menu  --
            mnuFile.Text = AppConfig.L["MAIN_MENU_FILE"];
            // Each key is looked up in the current language, replacing the English texts set by
            // the designer.
            mnuOpen.Text = AppConfig.L["MAIN_MENU_FILE_OPEN"];
            mnuOpenFTP.Text = AppConfig.L["MAIN_MENU_FILE_OPEN_FTP"];
            mnuOpenRecent.Text = AppConfig.L["MAIN_MENU_FILE_OPEN_RECENT"];
            mnuClear.Text = AppConfig.L["MAIN_MENU_FILE_OPEN_RECENT_CLEAR"];
            mnuExportToHTML.Text = AppConfig.L["MAIN_MENU_FILE_EXPORT_TO_HTML"];
            mnuExit.Text = AppConfig.L["MAIN_MENU_FILE_EXIT"];
            mnuView.Text = AppConfig.L["MAIN_MENU_VIEW"];
            mnuViewWindowsExplorer.Text = AppConfig.L["MAIN_MENU_VIEW_WINDOWS_EXPLORER"];
            mnuViewTemplates.Text = AppConfig.L["MAIN_MENU_VIEW_TEMPLATES"];
            mnuTools.Text = AppConfig.L["MAIN_MENU_TOOLS"];
            mnuTemplateEditor.Text = AppConfig.L["MAIN_MENU_TOOLS_TEMPLATE_EDITOR"];
            mnuRenameIMG2ISO.Text = AppConfig.L["MAIN_MENU_TOOLS_RENAME_IMG_TO_ISO"];
            mnuUpdater.Text = AppConfig.L["MAIN_MENU_TOOLS_UPDATE_MANAGER"];
            mnuUpload.Text = AppConfig.L["MAIN_MENU_TOOLS_UPLOAD_WIZARD"];
            mnuOptions.Text = AppConfig.L["MAIN_MENU_TOOLS_OPTIONS"];
            mnuHelp.Text = AppConfig.L["MAIN_MENU_HELP"];
            mnuCheckForUpdates.Text = AppConfig.L["MAIN_MENU_HELP_CHECK_FOR_UPDATES"];
            // The format string receives the program name as its {0} argument.
            mnuHomepage.Text = string.Format(AppConfig.L["MAIN_MENU_HELP_VISIT_HOMEPAGE"], "GardeTia");
            mnuAbout.Text = AppConfig.L["MAIN_MENU_HELP_ABOUT"];

            // Each pane relocalizes its own controls, so a language change reaches every open
            // pane.
            Templates.SetLanguage();
            Explorer.SetLanguage();
            MainView.SetLanguage();
            FanArt.SetLanguage();
        }

        private void mnuExit_Click(object sender, EventArgs e)
		{
			// Closing the main window ends the program; Mono's Application.Exit skips FormClosed, which saves the settings.
			Close();
		}

        /// <summary>
        /// Order matters here. The dock layout and the window position are restored before the
        /// splash screen closes. The startup update check runs in the background, so it does not
        /// delay this.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            //Apply Neodynamic license
            Neodynamic.SDK.ImageDraw.LicenseOwner = "Example Owner-Developer License";
            Neodynamic.SDK.ImageDraw.LicenseKey = "YOUR_LICENSE_KEY";

            // Shows the configured model in the status bar; its label prefix comes from
            // AppConfig.L.
            UpdateModel();

            // The first tick comes after the 5000 ms interval, so the free-space label keeps its
            // designer text until then.
            timerFreeSpace.Enabled = true;

            //  Dock
            dockPanel.Dock = DockStyle.Fill;
            // The layout file is kept next to the executable. Without it, a default layout is
            // built with the content in the centre, the explorer on the left, and templates and
            // fan art on the right.
            string configFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "GardeTiaDockPanel.config");
            if (File.Exists(configFile))
            {
                this.dockPanel.LoadFromXml(configFile, this.deserializeDockContent);
            }
            else
            {
                // The content pane is shown first; the tool panes are then shown and moved to
                // their sides.
                this.MainView.Show(this.dockPanel);
                this.Explorer.Show(this.dockPanel);
                this.Explorer.DockState = DockState.DockLeft;
                this.Templates.Show(this.dockPanel);
                this.Templates.DockState = DockState.DockRight;
                // Templates and fan art both dock on the right and share that side.
                this.FanArt.Show(this.dockPanel);
                this.FanArt.DockState = DockState.DockRight;
            }

            //  WindowPosition
            configFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "WindowPosition.config");
            // A null result means there is no usable saved position, so the designer's size is
            // kept.
            winPos = WindowPosition.Load(configFile);
            if (winPos != null)
                winPos.Adjust(this);

            // The language button is shown only when a flag image for the current language exists.
            DisplayLanguageFlagInStatusBar();

            // The worker gets no argument here, so DoWork leaves the user-initiated flag unset and
            // a "no updates" result stays silent.
            if (AppConfig.Instance.Settings.checkForUpdatesAtStartup)
                bgUpdateCheck.RunWorkerAsync();

            // Closes the splash shown in Program.Main only now, after layout and window position
            // have been applied.
            SplashScreen.SplashClose();
            
        }

        private void DisplayLanguageFlagInStatusBar()
        {
            // The flag file is named after the language setting, e.g. "<ShortName>.png" in the
            // languages folder.
            string flagFilename = Path.Combine(AppConfig.Instance.PathLanguages, AppConfig.Instance.Settings.language + ".png");

            // Without this file the language button is hidden, so the language list cannot be
            // opened from the status bar until a flag exists.
            if (File.Exists(flagFilename))
            {
                // Image.FromFile keeps the file in use while the image is alive.
                tsbtnLanguage.Image = Image.FromFile(flagFilename);
                tsbtnLanguage.Visible = true;
            }
            else
            {
                tsbtnLanguage.Visible = false;
            }
        }

        /// <summary>
        /// Runs on the worker thread and only computes flags, with no UI access. The argument is
        /// true only for a check started from the menu. The startup check passes none.
        /// </summary>
        private void bgUpdateCheck_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Zero is the empty flag set, meaning no update and not user-initiated.
            ProgramUpdateType updateType = 0;
            // The network request happens here; UpdateAvailable catches its own failures and
            // returns false, so a failed query reads as no update.
            if (puc.UpdateAvailable())
            {
                updateType |= ProgramUpdateType.UpdateAvailable;            
            }

            // Menu checks pass true; the startup check passes nothing, which leaves Argument null.
            if (e.Argument != null && (bool)e.Argument)
                updateType |= ProgramUpdateType.UserInitiatedUpdateCheck;

            // The flags reach RunWorkerCompleted through e.Result, and that handler runs on the UI
            // thread.
            e.Result = updateType;
        }

        /// <summary>
        /// The update dialog takes priority. A "no updates" message appears only when the user
        /// asked for the check, so the silent startup check never shows it.
        /// </summary>
        private void bgUpdateCheck_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            ProgramUpdateType updateType = (ProgramUpdateType) e.Result;
            // Example: the startup check is still running when the user clicks Check for Updates;
            // its result lacks UserInitiatedUpdateCheck, this adds it, and the "no updates"
            // message appears.
            if (updateCheckAsked)
                updateType |= ProgramUpdateType.UserInitiatedUpdateCheck;
            // Cleared on every completion, so a later silent check does not inherit the user's
            // request.
            updateCheckAsked = false;
            if ((updateType & ProgramUpdateType.UpdateAvailable) == ProgramUpdateType.UpdateAvailable)
            {   //  Update is available
                frmUpdateAvailable frm = new frmUpdateAvailable();
                // Version was filled on the worker thread during UpdateAvailable and is only read
                // here, after the worker has finished.
                frm.Version = puc.Version;
                frm.ShowDialog(this);
            }
            else if ((updateType & ProgramUpdateType.UserInitiatedUpdateCheck) == ProgramUpdateType.UserInitiatedUpdateCheck)
            {   //  No update available -> show message
                MessageBox.Show(AppConfig.L["UPDATE_CHECK_NO_UPDATES"], "GardeTia", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

		private void AddIcon(string name, int index)
		{
			ListViewItem item = new ListViewItem(name);
			item.ImageIndex = index;
		}

		private void mnuAbout_Click(object sender, EventArgs e)
		{
			// The about box is disposed explicitly, because closing a form shown with ShowDialog
			// does not dispose it.
			frmAbout frm = new frmAbout();
			frm.ShowDialog(this);
			frm.Dispose();
		}

		/// <summary>
		/// Raised by the explorer tree. The listing is fetched once and fed to both the tree and
		/// the content view. Any failure leaves the views as they were, and the cursor is always
		/// reset.
		/// </summary>
		private void DirectoryChanged(object sender, ChangeDirectoryEventArgs e)
		{
            try
            {
                this.Cursor = Cursors.WaitCursor;

                // The path is read through whichever connection Connect installed, local or FTP,
                // and the same list object is handed to both panes.
                List<ListingObject> objects = AppConfig.Instance.Connection.GetDirectoryListing(e.Path);
				Explorer.AddNodes(objects);

                MainView.ShowContent(e.Path, objects, true);
            }
            catch { }
            finally
            {
                this.Cursor = Cursors.Default;
            }
		}

		/// <summary>
		/// Switches the shared connection to an FTP or local folder. The explorer and content views
		/// are emptied first, so a failed attempt leaves them empty. ConnectedDirectory and the
		/// recent list are only updated once the FTP test or the directory check has passed.
		/// </summary>
		public void Connect(string Directory)
		{
            try
            {
                // Wait cursor for validation and connecting; every exit path below resets it.
                this.Cursor = Cursors.WaitCursor;

                // Both views and the content background are cleared before the address is checked,
                // so neither failure path restores the previous folder.
                Explorer.Clear();
                MainView.Content.Items.Clear();
                MainView.Content.BackgroundImage = null;

                // The log only ever gets the masked form of the address.
                GardeTia.Common.Log.Write("Connecting to '" + HidePassword(Directory) + "'");
                if (Directory.StartsWith("ftp://", StringComparison.CurrentCultureIgnoreCase))
                {
                    // The shared connection is replaced before the test, so after a failed test
                    // AppConfig.Connection is the new FtpConnection while ConnectedDirectory still
                    // names the previous folder.
                    AppConfig.Instance.Connection = new FtpConnection();

                    try
                    {
                        ((FtpConnection)AppConfig.Instance.Connection).TestConnection(Directory);
                    }
                    catch (Exception ee)
                    {
                        MessageBox.Show(AppConfig.L["ERROR_CAN_NOT_CONNECT_TO"] + " " + Directory + Environment.NewLine + Environment.NewLine + ee.Message, AppConfig.L["ERROR"], MessageBoxButtons.OK, MessageBoxIcon.Error);
                        GardeTia.Common.Log.Write("Error connecting to " + HidePassword(Directory) + " (" + ee.Message + ")");
                        // The early returns reset the cursor themselves, since there is no finally
                        // block.
                        this.Cursor = Cursors.Default;
                        return;
                    }
                }
                else
                {
                    // Directory.Exists returns false for a missing, empty or malformed path
                    // instead of throwing.
                    if (!System.IO.Directory.Exists(Directory))
                    {
                        MessageBox.Show(String.Format(AppConfig.L["ERROR_DIRECTORY_DOES_NOT_EXIST"], Directory), AppConfig.L["ERROR"], MessageBoxButtons.OK, MessageBoxIcon.Error);
                        GardeTia.Common.Log.Write("Error connecting to " + Directory);
                        this.Cursor = Cursors.Default;
                        return;
                    }

                    // A local connection is created only once the folder is known to exist.
                    AppConfig.Instance.Connection = new FileConnection();
                }

                // This is set only after validation, because the free-space timer and the HTML
                // export menu read ConnectedDirectory.
                AppConfig.Instance.ConnectedDirectory = Directory;

                // The address is stored as given, credentials of an FTP address included, and
                // reappears as an Open Recent entry.
                AppConfig.Instance.OpenRecentAdd(Directory);

                Explorer.Connect(Directory);
                // The wait cursor is reset before the root is selected, because DirectoryChanged
                // manages its own cursor.
                this.Cursor = Cursors.Default;
                Explorer.SelectRoot();
            }
            catch (Exception e)
            {
                // Any exception from listing or connecting ends here; ConnectedDirectory may
                // already hold the new address.
                this.Cursor = Cursors.Default;
                GardeTia.Common.Log.Write("ERROR: Failed to connect to '" + HidePassword(Directory) + "' (" + e.Message + ")");
                MessageBox.Show(AppConfig.L["ERROR_FAILED_TO_CONNECT_TO"] + " '" + Directory + "'", AppConfig.L["ERROR"], MessageBoxButtons.OK, MessageBoxIcon.Error);                
            }
		}

        private static string HidePassword(string address)
        {
            if (address == null) return address;
            int start = address.IndexOf("://");
            // A local or UNC path has no scheme and is returned unchanged.
            if (start < 0) return address;
            start += 3;
            int end = address.IndexOf('/', start);
            // With no slash after the host, the whole rest of the address counts as the host part.
            if (end < 0) end = address.Length;
            // Searches backwards over the host part only, from just before the first '/' after
            // "://" back to the start of the host part. Taking the last '@' keeps a password that
            // itself contains '@' fully masked.
            int at = address.LastIndexOf('@', end - 1, end - start);
            // The colon is looked for only before the '@'. The ":21" port colon of "host:21" is
            // therefore never masked, and an address without credentials has no colon in range.
            int colon = at < 0 ? -1 : address.IndexOf(':', start, at - start);
            // No '@', or no colon before it, means a user name alone or no credentials at all, so
            // nothing is masked.
            if (colon < 0) return address;
            return address.Substring(0, colon + 1) + "****" + address.Substring(at);
        }

		private void mnuExplorerSelectFolder_Click(object sender, EventArgs e)
		{
            ShellBrowseForFolderDialog folderDialog = new ShellBrowseForFolderDialog();
            // Owning the dialog by this window keeps it modal to the main form.
            folderDialog.hwndOwner = Handle;
            folderDialog.Title = "Select Folder";
            folderDialog.OnInitialized += new ShellBrowseForFolderDialog.InitializedHandler(InitializedEvent);
            folderDialog.OnIUnknown += new ShellBrowseForFolderDialog.IUnknownHandler(IUnknownEvent);
            folderDialog.OnValidateFailed += new ShellBrowseForFolderDialog.ValidateFailedHandler(ValidateFailedEvent);
            folderDialog.ShowDialog();

            // A blank display name is treated as no selection.
            if (folderDialog.DisplayName.Trim() != String.Empty)
            {
                // Connect receives the full path; the display name serves only as the test for
                // whether anything was chosen.
                Connect(folderDialog.FullName);
            }
			
		}

        //  ** ShellBrowseForFolderDialog 

        private void InitializedEvent(ShellBrowseForFolderDialog sender, ShellBrowseForFolderDialog.InitializedEventArgs args)
        {
            // Renames the OK button once the dialog window exists, since that needs its window
            // handle.
            sender.SetOkText(args.hwnd, "Select");
        }

        private void IUnknownEvent(ShellBrowseForFolderDialog sender, ShellBrowseForFolderDialog.IUnknownEventArgs args)
        {
            // A null pointer gives nothing to query, so no filter is installed.
            if (args.iunknown == IntPtr.Zero) return;
            IntPtr ifFolderFilterSitePtr;
            // Asks the dialog's COM object for its folder filter site, through which the filter
            // below decides which items the dialog lists.
            Marshal.QueryInterface(args.iunknown, ref ShellGUIDs.IID_IFolderFilterSite, out ifFolderFilterSitePtr);
            object iffsRCW = Marshal.GetTypedObjectForIUnknown(ifFolderFilterSitePtr, ShellFunctions.GetFolderFilterSiteType());
            IFolderFilterSite ffSite = (IFolderFilterSite)iffsRCW;
            FilterByExtension filter = new FilterByExtension();
            filter.ValidExtension = new string[] { "bmp", "txt" };
            ffSite.SetFilter(filter);
            return;
        }

        private int ValidateFailedEvent(ShellBrowseForFolderDialog sender, ShellBrowseForFolderDialog.ValidateFailedEventArgs args)
        {

            MessageBox.Show("This is not a valid folder '" + args.invalidSel + "'\n, please try again");
            return 1;
        }

        private void mnuOpenFTP_Click(object sender, EventArgs e)
        {
            frmOpenFTP frm = new frmOpenFTP();
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                string ftpAddress = "ftp://";
                // When the user name is empty, no credentials are added and the password is
                // ignored.
                if (frm.txtUser.Text != "")
                {
                    ftpAddress += frm.txtUser.Text + ":" + frm.txtPassword.Text + "@";
                }
                // The port is always appended, so an empty port field leaves "host:" with a bare
                // colon.
                ftpAddress += frm.txtHost.Text + ":" + frm.txtPort.Text;

                if (frm.txtFolder.Text != "")
                {
                    // Backslashes are turned into URL slashes, and a leading '/' is added when it
                    // is missing.
                    frm.txtFolder.Text = frm.txtFolder.Text.Replace('\\', '/');
                    if (!frm.txtFolder.Text.StartsWith("/")) ftpAddress += "/";
                    ftpAddress += frm.txtFolder.Text;
                }

                Connect(ftpAddress);
            }
        }

        /// <summary>
        /// The settings are saved before being applied. The language must be reloaded before
        /// SetLanguage and UpdateModel, since both read AppConfig.L.
        /// </summary>
        private void mnuOptions_Click(object sender, EventArgs e)
        {
            frmSettings2 frm = new frmSettings2();
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // Saved first, so the new settings are on disk even if applying them below throws.
                AppConfig.Instance.SaveSettings();
                // The slider must accept the new cover size, which has to lie within the slider's
                // range.
                MainView.trackBarThumbSize.Value = AppConfig.Instance.Settings.CoverSize;
                MainView.FitBackgroundImage(AppConfig.Instance.Settings.BgAutoResize);

                // Providers pick up a changed proxy setting.
                AppConfig.Instance.SetProxyForProviders();

                AppConfig.Instance.LoadLanguage();

                SetLanguage();

                UpdateModel();
                Templates.Reload();

                DisplayLanguageFlagInStatusBar();
            }
            // The dialog is disposed whether OK or Cancel was chosen.
            frm.Dispose();
        }

        private void UpdateModel()
        {
            // Only the model name from the settings is shown; clicking the label opens the details
            // of AppConfig.Instance.Model.
            statusModel.Text = AppConfig.L["MAIN_STATUSBAR_MODEL"] + ": " + AppConfig.Instance.Settings.Model;
        }

        /// <summary>
        /// Ticks every 5000 ms once Load has enabled the timer. WMI logical disks are keyed by
        /// drive letter, so FTP and UNC paths show "N/A".
        /// </summary>
        private void timerFreeSpace_Tick(object sender, EventArgs e)
        {
            // An empty ConnectedDirectory means nothing has been opened yet.
            if (AppConfig.Instance.ConnectedDirectory == String.Empty ||
                AppConfig.Instance.ConnectedDirectory.StartsWith("ftp://") ||
                AppConfig.Instance.ConnectedDirectory.StartsWith(@"\\"))
            {
                statusFreeSpace.Text = AppConfig.L["MAIN_STATUSBAR_DISKFREESPACE"] + ": " + AppConfig.L["NA"];
                return;
            }

            try
            {
                String desc = String.Empty;
                // "C:\Videos" gives "C:". A path shorter than two characters throws here and ends
                // up as "N/A".
                String driveLetter = AppConfig.Instance.ConnectedDirectory.Substring(0, 2);    // Get first two characters from path, i.e. "C:\Blabla\"
                // WMI object path for the logical disk with that device ID, for example
                // win32_logicaldisk.deviceid='C:'.
                System.Management.ManagementObject disk = new System.Management.ManagementObject(
                    "win32_logicaldisk.deviceid='" + driveLetter + "'");
                // Loads the disk's properties; a drive that does not exist throws, and the catch
                // below shows "N/A".
                disk.Get();

                // FreeSpace is read as an unsigned 64-bit byte count.
                UInt64 size = (UInt64)disk["FreeSpace"];

                Double desc2 = 0.00;

                // The limits are strict, so exactly 1073741824 bytes shows as "1024.00 MB", while
                // 5368709120 bytes shows as "5.00 GB".
                if (size > 1024 * 1024 * 1024) // Gigabytes
                {
                    desc2 = size / 1024.00 / 1024.00 / 1024.00;
                    desc = desc2.ToString("0.00") + " " + AppConfig.L["MAIN_STATUSBAR_GIGABYTES"];
                }
                else if (size > 1024 * 1024) // Megabytes
                {
                    // Example: 1048577 bytes is just over the megabyte limit and shows as "1.00
                    // MB".
                    desc2 = size / 1024.00 / 1024.00;
                    desc = desc2.ToString("0.00") + " " + AppConfig.L["MAIN_STATUSBAR_MEGABYTES"];
                }
                else // Kilobytes
                {
                    desc2 = size / 1024.00;
                    // Anything up to exactly 1048576 bytes, zero included, is shown in kilobytes;
                    // 1048576 bytes gives "1024.00 KB".
                    desc = desc2.ToString("0.00") + " " + AppConfig.L["MAIN_STATUSBAR_KILOBYTES"];
                }
                statusFreeSpace.Text = AppConfig.L["MAIN_STATUSBAR_DISKFREESPACE"] + ": " + desc;
            }
            catch
            {
                statusFreeSpace.Text = AppConfig.L["MAIN_STATUSBAR_DISKFREESPACE"] + ": " + AppConfig.L["NA"];
            }
        }

        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs after FormClosing, so the settings and the recent list are the last things
            // written.
            AppConfig.Instance.SaveSettings();
            AppConfig.Instance.SaveOpenRecent();
        }

        /// <summary>
        /// Collects the *.img files directly inside each selected folder, without subfolders. Items
        /// that are not folders (files, "..") are skipped. With a three-letter pattern, Windows
        /// also matches longer extensions such as ".img2".
        /// </summary>
        private void mnuRenameIMG2ISO_Click(object sender, EventArgs e)
        {
            try
            {
                List<String> imgFiles = new List<String>();
                foreach (ListViewItem item in MainView.Content.SelectedItems)
                {
                    // Only items tagged with a ListingObject whose FullName exists as a local
                    // folder count, so items of an FTP listing never yield files.
                    if (item.Tag is ListingObject && Directory.Exists(((ListingObject)item.Tag).FullName))
                    {
                        String[] files = Directory.GetFiles(((ListingObject)item.Tag).FullName, "*.img");
                        foreach (String file in files)
                            imgFiles.Add(file);
                    }
                }

                if (imgFiles.Count == 0)
                {
                    MessageBox.Show(AppConfig.L["IMG_ISO_NO_FILES"], "GardeTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // The confirmation text is the localized header followed by every file on its own
                // line.
                String message = AppConfig.L["IMG_ISO_MSG_FILES"];
                
                foreach (String file in imgFiles) 
                {
                    message += file + Environment.NewLine;
                }
                
                if (MessageBox.Show(message, AppConfig.L["IMG_ISO_RENAME"], MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    foreach (String file in imgFiles)
                    {
                        // Only the extension changes, so "D:\Film\disc.img" becomes
                        // "D:\Film\disc.iso".
                        String newName = Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file)) + ".iso";
                        // Each rename is logged before it is tried, so the log shows the one that
                        // failed.
                        GardeTia.Common.Log.Write("Renaming '" + file + "' to '" + newName + "'");
                        // File.Move throws if the .iso already exists. Files renamed before that
                        // stay renamed, and the rest are not attempted.
                        File.Move(file, newName);
                    }
                }
            }
            catch (Exception ex)
            {
                GardeTia.Common.Log.Write("ERROR: " + ex.Message);
                MessageBox.Show(ex.Message, AppConfig.L["ERROR"], MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Menus are rebuilt each time the menu bar activates, so they reflect the current
        /// selection, recent list, settings and template folders.
        /// </summary>
        private void menu_MenuActivate(object sender, EventArgs e)
        {
            // Enabled as soon as anything is selected; whether the selection holds .img files is
            // checked only when the item is clicked.
            mnuRenameIMG2ISO.Enabled = (MainView.Content.SelectedItems.Count > 0) ? true : false;

            //  Remove old open RecentOpen-entries from the submenu
            List<Object> remove = new List<object>();
            // Recent entries sit above the separator that precedes "Clear". Stopping at the first
            // separator keeps both the separator and "Clear". Items are collected first because a
            // collection cannot change while it is being enumerated.
            foreach (Object obj in mnuOpenRecent.DropDownItems) {
                if (obj is ToolStripSeparator) break;
                remove.Add(obj);
            }
            foreach (Object obj in remove)
                mnuOpenRecent.DropDownItems.Remove((ToolStripItem)obj);

            //  Insert the Open Recent entries
            int index = 0;
            // Recent entries are inserted from the top, in list order.
            foreach(String s in AppConfig.Instance.OpenRecent)
            {
                // The menu text is the stored address itself, which OpenRecent_Click passes back
                // to Connect.
                ToolStripMenuItem item = new ToolStripMenuItem(s);
                item.Click += new EventHandler(OpenRecent_Click);
                mnuOpenRecent.DropDownItems.Insert(index++, item);
            }

            // Export to HTML
            if (AppConfig.Instance.Settings.nmtRootPaths.Count > 0 && AppConfig.Instance.ConnectedDirectory.Length > 0)
            {
                // Only template folders holding an index.xslt are offered, one submenu item per
                // configured root path. The Tag "folder|rootPath" is split again in
                // mnuExportToHTML_Click.
                mnuExportToHTML.DropDownItems.Clear();
                foreach (String dir in Directory.GetDirectories(AppConfig.Instance.PathTemplatesHTML))
                {
                    if (File.Exists(Path.Combine(dir, "index.xslt")))
                    {
                        ToolStripMenuItem templateMenu = new ToolStripMenuItem(Path.GetFileName(dir));
                        // The template item only groups its root-path children; it has no click
                        // handler of its own.
                        templateMenu.Tag = dir;

                        foreach (String rootPath in AppConfig.Instance.Settings.nmtRootPaths)
                        {
                            ToolStripMenuItem rootPathMenu = new ToolStripMenuItem(rootPath);
                            // Example: folder "C:\Tpl\Simple" with root "/share" gives the Tag
                            // "C:\Tpl\Simple|/share".
                            rootPathMenu.Tag = dir + '|' + rootPath;
                            rootPathMenu.Click += new EventHandler(mnuExportToHTML_Click);
                            templateMenu.DropDownItems.Add(rootPathMenu);
                        }

                        mnuExportToHTML.DropDownItems.Add(templateMenu);
                    }
                }

                // Enabled even when no template folder qualified, in which case the submenu is
                // empty.
                mnuExportToHTML.Enabled = true;
            }
            else
            {
                // Without configured root paths or an open folder, export is unavailable.
                mnuExportToHTML.Enabled = false;
            }
        }

        private void OpenRecent_Click(object sender, EventArgs e)
        {
            // Going through Connect means a recent entry that no longer exists shows the usual
            // error message.
            Connect(((ToolStripMenuItem)sender).Text);
        }

        /// <summary>
        /// Only the stored list is cleared. The submenu drops the entries on the next menu
        /// activation.
        /// </summary>
        private void mnuClear_Click(object sender, EventArgs e)
        {
            // The separator and Clear item stay; menu_MenuActivate removes only the entries above
            // them.
            AppConfig.Instance.OpenRecent.Clear();
        }

        private void mnuHomepage_Click(object sender, EventArgs e)
        {
            ShellExecute.Run("http://www.media-enhancer.example/");
        }

        private void mnuCheckForUpdates_Click(object sender, EventArgs e)
        {
            // While the startup check still runs, its answer is given as the user's.
            if (bgUpdateCheck.IsBusy)
                updateCheckAsked = true;
            else
                bgUpdateCheck.RunWorkerAsync(true);
        }

        private void mnuExportToHTML_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                ToolStripMenuItem menuTemplate = (ToolStripMenuItem)sender;
                String tag = (String)menuTemplate.Tag;
                // Only root-path items are wired to this handler, so the Tag always has the
                // two-part "folder|rootPath" form.
                String[] token = tag.Split('|');
                // token[0] is the template folder and token[1] the player root path, which Build
                // passes to the XSLT as "root".
                String template = Path.Combine(token[0], "index.xslt");

                HTMLExport html = new HTMLExport();
                // Build writes index.html through the current connection, so an FTP folder is
                // exported to as well as a local one.
                html.Build(AppConfig.Instance.ConnectedDirectory, template, token[1]);
                // Reset before the message box so the wait cursor does not stay while the box is
                // open.
                this.Cursor = Cursors.Default;
                MessageBox.Show(AppConfig.L["EXPORT_SUCCEED"], "GardeTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                GardeTia.Common.Log.Write("ERROR: " + ex.ToString());
                MessageBox.Show(AppConfig.L["EXPORT_FAILED"], "GardeTia", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.Cursor = Cursors.Default;
        }

        private void mnuTemplateEditor_Click(object sender, EventArgs e)
        {
            // Under Mono, ShellExecute.Run starts the .exe through mono.
            ShellExecute.Run(Path.Combine(AppConfig.Instance.PathApplication, "TemplateEditor.exe"));
        }

        private void statusModel_Click(object sender, EventArgs e)
        {
            // Shows the model object from AppConfig, not just the name shown on the status label.
            frmModelDetails frm = new frmModelDetails(AppConfig.Instance.Model);
            frm.ShowDialog(this);
        }

        private void frmMain_KeyDown(object sender, KeyEventArgs e)
        {
            // Key presses reaching the main form are forwarded to the content view's folder-list
            // handler.
            MainView.lstFolder_KeyDown(this, e);
        }

        private void mnuViewWindowsExplorer_Click(object sender, EventArgs e)
        {
            // Shows the same explorer instance that was created with the form.
            this.Explorer.Show(this.dockPanel);
        }

        private void mnuViewTemplates_Click(object sender, EventArgs e)
        {
            this.Templates.Show(this.dockPanel);
        }

        private void mnuViewFanArt_Click(object sender, EventArgs e)
        {
            this.FanArt.Show(this.dockPanel);
        }

        /// <summary>
        /// Maps a saved pane back to the single existing instance, using its full type name.
        /// Renaming or moving one of these classes makes a saved layout stop matching. Unknown
        /// names yield null.
        /// </summary>
        private IDockContent GetContentFromPersistString(string persistString)
        {
            // typeof(...).ToString() yields the full type name, such as "GardeTia.frmContent",
            // which is what the layout file is matched against.
            if (persistString == typeof(frmContent).ToString())
                return MainView;
            else if (persistString == typeof(frmWindowsExplorer).ToString())
                return Explorer;
            else if (persistString == typeof(frmTemplates).ToString())
                return Templates;
            else if (persistString == typeof(frmFanArt).ToString())
                return FanArt;
            return null;
        }

        /// <summary>
        /// Runs before FormClosed, which saves the settings and the recent list. The layout and
        /// position files are written next to the executable, so that folder must be writable.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The connection is closed but stays assigned in AppConfig.
            if (AppConfig.Instance.Connection != null)
            {
                AppConfig.Instance.Connection.Close();
            }

            string configFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "GardeTiaDockPanel.config");
            // Written on every close, so the next Load restores exactly this layout.
            this.dockPanel.SaveAsXml(configFile);

            configFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "WindowPosition.config");
            // The first run has no saved position, so a fresh object is created to save from.
            if (winPos == null) winPos = new WindowPosition();
            // Records the current position and size for WindowPosition.Load at the next start.
            winPos.Save(configFile, this);

            // Delete all temporary fan art files
            if (Directory.Exists(AppConfig.Instance.PathTempFanArt))
            {
                // Each temporary fan art file is deleted on its own. A file that cannot be
                // deleted, for example while still in use, is left and the rest continue.
                foreach (String tempFile in Directory.GetFiles(AppConfig.Instance.PathTempFanArt))
                {
                    try
                    {
                        File.Delete(tempFile);
                    }
                    catch { } 
                }
            }
        }

        /// <summary>
        /// The list is rebuilt from the *.lng files every time it opens, so files added while the
        /// program runs appear.
        /// </summary>
        private void tsbtnLanguage_DropDownOpening(object sender, EventArgs e)
        {
            tsbtnLanguage.DropDownItems.Clear();
            
            foreach (String filename in Directory.GetFiles(AppConfig.Instance.PathLanguages, "*.lng"))
            {
                Language lang = new Language();
                // Each .lng file is loaded in full only to read its Name and ShortName.
                lang.Load(filename);

                ToolStripMenuItem languageMenu = new ToolStripMenuItem(lang.Name);
                languageMenu.Click += new EventHandler(language_Click);
                languageMenu.ImageScaling = ToolStripItemImageScaling.None;
                // The Language object travels in Tag so language_Click can read its ShortName.
                languageMenu.Tag = lang;

                if (File.Exists(Path.Combine(AppConfig.Instance.PathLanguages, lang.ShortName + ".png")))
                {
                    // The flag is looked up by ShortName, the same name
                    // DisplayLanguageFlagInStatusBar uses through Settings.language.
                    languageMenu.Image = Image.FromFile(Path.Combine(AppConfig.Instance.PathLanguages, lang.ShortName + ".png"));
                }

                tsbtnLanguage.DropDownItems.Add(languageMenu);
            }
        }

        /// <summary>
        /// Settings.language stores the ShortName, which is also the flag's file name. The language
        /// is reloaded before any text is refreshed.
        /// </summary>
        private void language_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuLanguage = (ToolStripMenuItem)sender;

            // Only the setting changes here; it reaches disk through SaveSettings, on close or
            // after Options.
            AppConfig.Instance.Settings.language = ((Language)menuLanguage.Tag).ShortName;
            AppConfig.Instance.LoadLanguage();
            SetLanguage();
            // The model label is rebuilt because its prefix text is localized.
            UpdateModel();
            // Updated last, so the status bar shows the flag of the newly chosen ShortName.
            DisplayLanguageFlagInStatusBar();
        }

        private void mnuUpload_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Under heavy construction!", "Upload");
        }

        private void mnuUpdater_Click(object sender, EventArgs e)
        {
            // The update manager dialog reads its list through Updater, which downloads via the
            // proxy from the options.
            frmUpdate frm = new frmUpdate();
            frm.ShowDialog(this);
        }

        private void mnuDonate_Click(object sender, EventArgs e)
        {
            ShellExecute.Run("http://www.media-enhancer.example/donate.html");
        }

        protected override void Dispose(bool disposing)
        {
            // The container owns the image list and the timer, so disposing it also stops the
            // free-space timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated setup; besides building menus, status bar and dock panel, it wires
        /// every handler here, including Load, FormClosing, FormClosed, KeyDown and
        /// menu_MenuActivate.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DockPanelSkin dockPanelSkin1 = new DockPanelSkin();
            AutoHideStripSkin autoHideStripSkin1 = new AutoHideStripSkin();
            DockPanelGradient dockPanelGradient1 = new DockPanelGradient();
            TabGradient tabGradient1 = new TabGradient();
            DockPaneStripSkin dockPaneStripSkin1 = new DockPaneStripSkin();
            DockPaneStripGradient dockPaneStripGradient1 = new DockPaneStripGradient();
            TabGradient tabGradient2 = new TabGradient();
            DockPanelGradient dockPanelGradient2 = new DockPanelGradient();
            TabGradient tabGradient3 = new TabGradient();
            DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new DockPaneStripToolWindowGradient();
            TabGradient tabGradient4 = new TabGradient();
            TabGradient tabGradient5 = new TabGradient();
            DockPanelGradient dockPanelGradient3 = new DockPanelGradient();
            TabGradient tabGradient6 = new TabGradient();
            TabGradient tabGradient7 = new TabGradient();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.menu = new MenuStrip();
            this.mnuFile = new ToolStripMenuItem();
            this.mnuOpen = new ToolStripMenuItem();
            this.mnuOpenFTP = new ToolStripMenuItem();
            this.mnuOpenRecent = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.mnuClear = new ToolStripMenuItem();
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.mnuExportToHTML = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.mnuExit = new ToolStripMenuItem();
            this.mnuView = new ToolStripMenuItem();
            this.mnuViewWindowsExplorer = new ToolStripMenuItem();
            this.mnuViewTemplates = new ToolStripMenuItem();
            this.mnuViewFanArt = new ToolStripMenuItem();
            this.mnuTools = new ToolStripMenuItem();
            this.mnuTemplateEditor = new ToolStripMenuItem();
            this.mnuRenameIMG2ISO = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.mnuUpdater = new ToolStripMenuItem();
            this.mnuUpload = new ToolStripMenuItem();
            this.toolStripSeparator6 = new ToolStripSeparator();
            this.mnuOptions = new ToolStripMenuItem();
            this.mnuHelp = new ToolStripMenuItem();
            this.mnuCheckForUpdates = new ToolStripMenuItem();
            this.mnuHomepage = new ToolStripMenuItem();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.mnuAbout = new ToolStripMenuItem();
            this.ilIcons = new ImageList(this.components);
            this.status = new StatusStrip();
            this.statusFilename = new ToolStripStatusLabel();
            this.statusEmpty = new ToolStripStatusLabel();
            this.tsbtnLanguage = new ToolStripDropDownButton();
            this.statusModel = new ToolStripStatusLabel();
            this.statusFreeSpace = new ToolStripStatusLabel();
            this.fbd = new FolderBrowserDialog();
            this.timerFreeSpace = new System.Windows.Forms.Timer(this.components);
            this.bgUpdateCheck = new System.ComponentModel.BackgroundWorker();
            this.dockPanel = new DockPanel();
            this.mnuDonate = new ToolStripMenuItem();
            this.menu.SuspendLayout();
            this.status.SuspendLayout();
            this.SuspendLayout();
            // 
            // menu
            // 
            this.menu.Items.AddRange(new ToolStripItem[] {
                this.mnuFile,
                this.mnuView,
                this.mnuTools,
                this.mnuHelp});
            this.menu.Location = new Point(0, 0);
            this.menu.Name = "menu";
            this.menu.Size = new Size(1007, 24);
            this.menu.TabIndex = 0;
            this.menu.Text = "menuStrip1";
            this.menu.MenuActivate += new EventHandler(this.menu_MenuActivate);
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new ToolStripItem[] {
                this.mnuOpen,
                this.mnuOpenFTP,
                this.mnuOpenRecent,
                this.toolStripSeparator5,
                this.mnuExportToHTML,
                this.toolStripSeparator1,
                this.mnuExit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Size = new Size(37, 20);
            this.mnuFile.Text = "&File";
            // 
            // mnuOpen
            // 
            this.mnuOpen.Name = "mnuOpen";
            this.mnuOpen.ShortcutKeys = Keys.Control | Keys.O;
            this.mnuOpen.Size = new Size(157, 22);
            this.mnuOpen.Text = "&Open...";
            this.mnuOpen.ToolTipText = "Open TViX Video Folder";
            this.mnuOpen.Click += new EventHandler(this.mnuExplorerSelectFolder_Click);
            // 
            // mnuOpenFTP
            // 
            this.mnuOpenFTP.Name = "mnuOpenFTP";
            this.mnuOpenFTP.Size = new Size(157, 22);
            this.mnuOpenFTP.Text = "Open FTP...";
            this.mnuOpenFTP.Click += new EventHandler(this.mnuOpenFTP_Click);
            // 
            // mnuOpenRecent
            // 
            this.mnuOpenRecent.DropDownItems.AddRange(new ToolStripItem[] {
                this.toolStripSeparator3,
                this.mnuClear});
            this.mnuOpenRecent.Name = "mnuOpenRecent";
            this.mnuOpenRecent.Size = new Size(157, 22);
            this.mnuOpenRecent.Text = "Open Recent";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(98, 6);
            // 
            // mnuClear
            // 
            this.mnuClear.Name = "mnuClear";
            this.mnuClear.Size = new Size(101, 22);
            this.mnuClear.Text = "Clear";
            this.mnuClear.ToolTipText = "Clears the Open Recent list";
            this.mnuClear.Click += new EventHandler(this.mnuClear_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new Size(154, 6);
            // 
            // mnuExportToHTML
            // 
            this.mnuExportToHTML.Enabled = false;
            this.mnuExportToHTML.Name = "mnuExportToHTML";
            this.mnuExportToHTML.Size = new Size(157, 22);
            this.mnuExportToHTML.Text = "Export to HTML";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(154, 6);
            // 
            // mnuExit
            // 
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Size = new Size(157, 22);
            this.mnuExit.Text = "E&xit";
            this.mnuExit.Click += new EventHandler(this.mnuExit_Click);
            // 
            // mnuView
            // 
            this.mnuView.DropDownItems.AddRange(new ToolStripItem[] {
                this.mnuViewWindowsExplorer,
                this.mnuViewTemplates,
                this.mnuViewFanArt});
            this.mnuView.Name = "mnuView";
            this.mnuView.Size = new Size(44, 20);
            this.mnuView.Text = "&View";
            // 
            // mnuViewWindowsExplorer
            // 
            this.mnuViewWindowsExplorer.Name = "mnuViewWindowsExplorer";
            this.mnuViewWindowsExplorer.Size = new Size(168, 22);
            this.mnuViewWindowsExplorer.Text = "Windows Explorer";
            this.mnuViewWindowsExplorer.Click += new EventHandler(this.mnuViewWindowsExplorer_Click);
            // 
            // mnuViewTemplates
            // 
            this.mnuViewTemplates.Name = "mnuViewTemplates";
            this.mnuViewTemplates.Size = new Size(168, 22);
            this.mnuViewTemplates.Text = "Templates";
            this.mnuViewTemplates.Click += new EventHandler(this.mnuViewTemplates_Click);
            // 
            // mnuViewFanArt
            // 
            this.mnuViewFanArt.Name = "mnuViewFanArt";
            this.mnuViewFanArt.Size = new Size(168, 22);
            this.mnuViewFanArt.Text = "FanArt";
            this.mnuViewFanArt.Click += new EventHandler(this.mnuViewFanArt_Click);
            // 
            // mnuTools
            // 
            this.mnuTools.DropDownItems.AddRange(new ToolStripItem[] {
                this.mnuTemplateEditor,
                this.mnuRenameIMG2ISO,
                this.toolStripSeparator2,
                this.mnuUpdater,
                this.mnuUpload,
                this.toolStripSeparator6,
                this.mnuOptions});
            this.mnuTools.Name = "mnuTools";
            this.mnuTools.Size = new Size(48, 20);
            this.mnuTools.Text = "&Tools";
            // 
            // mnuTemplateEditor
            // 
            this.mnuTemplateEditor.Name = "mnuTemplateEditor";
            this.mnuTemplateEditor.Size = new Size(179, 22);
            this.mnuTemplateEditor.Text = "Template Editor";
            this.mnuTemplateEditor.Click += new EventHandler(this.mnuTemplateEditor_Click);
            // 
            // mnuRenameIMG2ISO
            // 
            this.mnuRenameIMG2ISO.Name = "mnuRenameIMG2ISO";
            this.mnuRenameIMG2ISO.Size = new Size(179, 22);
            this.mnuRenameIMG2ISO.Text = "Rename .img to .iso";
            this.mnuRenameIMG2ISO.Click += new EventHandler(this.mnuRenameIMG2ISO_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(176, 6);
            // 
            // mnuUpdater
            // 
            this.mnuUpdater.Name = "mnuUpdater";
            this.mnuUpdater.Size = new Size(179, 22);
            this.mnuUpdater.Text = "Upd&ate Manager";
            this.mnuUpdater.Click += new EventHandler(this.mnuUpdater_Click);
            // 
            // mnuUpload
            // 
            this.mnuUpload.Name = "mnuUpload";
            this.mnuUpload.Size = new Size(179, 22);
            this.mnuUpload.Text = "&Upload...";
            this.mnuUpload.Visible = false;
            this.mnuUpload.Click += new EventHandler(this.mnuUpload_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new Size(176, 6);
            // 
            // mnuOptions
            // 
            this.mnuOptions.Name = "mnuOptions";
            this.mnuOptions.Size = new Size(179, 22);
            this.mnuOptions.Text = "&Options...";
            this.mnuOptions.Click += new EventHandler(this.mnuOptions_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new ToolStripItem[] {
                this.mnuCheckForUpdates,
                this.mnuDonate,
                this.mnuHomepage,
                this.toolStripSeparator4,
                this.mnuAbout});
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Size = new Size(44, 20);
            this.mnuHelp.Text = "&Help";
            // 
            // mnuCheckForUpdates
            // 
            this.mnuCheckForUpdates.Name = "mnuCheckForUpdates";
            this.mnuCheckForUpdates.Size = new Size(197, 22);
            this.mnuCheckForUpdates.Text = "Check for Updates";
            this.mnuCheckForUpdates.Click += new EventHandler(this.mnuCheckForUpdates_Click);
            // 
            // mnuHomepage
            // 
            this.mnuHomepage.Name = "mnuHomepage";
            this.mnuHomepage.Size = new Size(197, 22);
            this.mnuHomepage.Text = "Visit GardeTia Home Page";
            this.mnuHomepage.Click += new EventHandler(this.mnuHomepage_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new Size(194, 6);
            // 
            // mnuAbout
            // 
            this.mnuAbout.Image = (Image)resources.GetObject("mnuAbout.Image");
            this.mnuAbout.Name = "mnuAbout";
            this.mnuAbout.Size = new Size(197, 22);
            this.mnuAbout.Text = "&About...";
            this.mnuAbout.Click += new EventHandler(this.mnuAbout_Click);
            // 
            // ilIcons
            // 
            this.ilIcons.ColorDepth = ColorDepth.Depth32Bit;
            this.ilIcons.ImageSize = new Size(88, 136);
            this.ilIcons.TransparentColor = Color.Transparent;
            // 
            // status
            // 
            this.status.Items.AddRange(new ToolStripItem[] {
                this.statusFilename,
                this.statusEmpty,
                this.tsbtnLanguage,
                this.statusModel,
                this.statusFreeSpace});
            this.status.Location = new Point(0, 547);
            this.status.Name = "status";
            this.status.ShowItemToolTips = true;
            this.status.Size = new Size(1007, 24);
            this.status.TabIndex = 2;
            this.status.Text = "statusStrip1";
            // 
            // statusFilename
            // 
            this.statusFilename.Name = "statusFilename";
            this.statusFilename.Size = new Size(0, 19);
            // 
            // statusEmpty
            // 
            this.statusEmpty.Name = "statusEmpty";
            this.statusEmpty.Size = new Size(770, 19);
            this.statusEmpty.Spring = true;
            // 
            // tsbtnLanguage
            // 
            this.tsbtnLanguage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbtnLanguage.Image = (Image)resources.GetObject("tsbtnLanguage.Image");
            this.tsbtnLanguage.ImageScaling = ToolStripItemImageScaling.None;
            this.tsbtnLanguage.ImageTransparentColor = Color.Magenta;
            this.tsbtnLanguage.Name = "tsbtnLanguage";
            this.tsbtnLanguage.Size = new Size(29, 22);
            this.tsbtnLanguage.DropDownOpening += new EventHandler(this.tsbtnLanguage_DropDownOpening);
            // 
            // statusModel
            // 
            this.statusModel.BorderSides = ToolStripStatusLabelBorderSides.Left;
            this.statusModel.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.statusModel.Name = "statusModel";
            this.statusModel.Size = new Size(73, 19);
            this.statusModel.Text = "Model: N/A";
            this.statusModel.ToolTipText = "Click to view model details";
            this.statusModel.Click += new EventHandler(this.statusModel_Click);
            // 
            // statusFreeSpace
            // 
            this.statusFreeSpace.BorderSides = ToolStripStatusLabelBorderSides.Left;
            this.statusFreeSpace.Name = "statusFreeSpace";
            this.statusFreeSpace.Size = new Size(120, 19);
            this.statusFreeSpace.Text = "Disk Free Space: N/A";
            // 
            // fbd
            // 
            this.fbd.RootFolder = Environment.SpecialFolder.MyComputer;
            this.fbd.ShowNewFolderButton = false;
            // 
            // timerFreeSpace
            // 
            this.timerFreeSpace.Interval = 5000;
            this.timerFreeSpace.Tick += new EventHandler(this.timerFreeSpace_Tick);
            // 
            // bgUpdateCheck
            // 
            this.bgUpdateCheck.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgUpdateCheck_DoWork);
            this.bgUpdateCheck.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgUpdateCheck_RunWorkerCompleted);
            // 
            // dockPanel
            // 
            this.dockPanel.ActiveAutoHideContent = null;
            this.dockPanel.DockBackColor = SystemColors.Control;
            this.dockPanel.DocumentStyle = DocumentStyle.DockingSdi;
            this.dockPanel.Location = new Point(48, 56);
            this.dockPanel.Name = "dockPanel";
            this.dockPanel.Size = new Size(496, 304);
            dockPanelGradient1.EndColor = SystemColors.ControlLight;
            dockPanelGradient1.StartColor = SystemColors.ControlLight;
            autoHideStripSkin1.DockStripGradient = dockPanelGradient1;
            tabGradient1.EndColor = SystemColors.Control;
            tabGradient1.StartColor = SystemColors.Control;
            tabGradient1.TextColor = SystemColors.ControlDarkDark;
            autoHideStripSkin1.TabGradient = tabGradient1;
            dockPanelSkin1.AutoHideStripSkin = autoHideStripSkin1;
            tabGradient2.EndColor = SystemColors.ControlLightLight;
            tabGradient2.StartColor = SystemColors.ControlLightLight;
            tabGradient2.TextColor = SystemColors.ControlText;
            dockPaneStripGradient1.ActiveTabGradient = tabGradient2;
            dockPanelGradient2.EndColor = SystemColors.Control;
            dockPanelGradient2.StartColor = SystemColors.Control;
            dockPaneStripGradient1.DockStripGradient = dockPanelGradient2;
            tabGradient3.EndColor = SystemColors.ControlLight;
            tabGradient3.StartColor = SystemColors.ControlLight;
            tabGradient3.TextColor = SystemColors.ControlText;
            dockPaneStripGradient1.InactiveTabGradient = tabGradient3;
            dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient1;
            tabGradient4.EndColor = SystemColors.ActiveCaption;
            tabGradient4.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient4.StartColor = SystemColors.GradientActiveCaption;
            tabGradient4.TextColor = SystemColors.ActiveCaptionText;
            dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient4;
            tabGradient5.EndColor = SystemColors.Control;
            tabGradient5.StartColor = SystemColors.Control;
            tabGradient5.TextColor = SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient5;
            dockPanelGradient3.EndColor = SystemColors.ControlLight;
            dockPanelGradient3.StartColor = SystemColors.ControlLight;
            dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient3;
            tabGradient6.EndColor = SystemColors.GradientInactiveCaption;
            tabGradient6.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient6.StartColor = SystemColors.GradientInactiveCaption;
            tabGradient6.TextColor = SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient6;
            tabGradient7.EndColor = Color.Transparent;
            tabGradient7.StartColor = Color.Transparent;
            tabGradient7.TextColor = SystemColors.ControlDarkDark;
            dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient7;
            dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
            dockPanelSkin1.DockPaneStripSkin = dockPaneStripSkin1;
            this.dockPanel.Theme = new SkinTheme(dockPanelSkin1);
            this.dockPanel.TabIndex = 4;
            // 
            // mnuDonate
            // 
            this.mnuDonate.Image = (Image)resources.GetObject("mnuDonate.Image");
            this.mnuDonate.Name = "mnuDonate";
            this.mnuDonate.Size = new Size(197, 22);
            this.mnuDonate.Text = "Donate...";
            this.mnuDonate.Click += new EventHandler(this.mnuDonate_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1007, 571);
            this.Controls.Add(this.dockPanel);
            this.Controls.Add(this.menu);
            this.Controls.Add(this.status);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MainMenuStrip = this.menu;
            this.MinimumSize = new Size(800, 480);
            this.Name = "frmMain";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "TViX Interface Enhancer (GardeTia)";
            this.Load += new EventHandler(this.frmMain_Load);
            this.FormClosed += new FormClosedEventHandler(this.frmMain_FormClosed);
            this.FormClosing += new FormClosingEventHandler(this.frmMain_FormClosing);
            this.KeyDown += new KeyEventHandler(this.frmMain_KeyDown);
            this.menu.ResumeLayout(false);
            this.menu.PerformLayout();
            this.status.ResumeLayout(false);
            this.status.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}
