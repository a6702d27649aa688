/*
 * Shows a list of installable items, one per row in a single-column table kept sorted by name:
 * movie providers, providers offered for download, and languages. Callers add rows through the Add
 * methods, mark rows updatable, then pick a filter with DisplayUpdates or DisplayAll. Clicking a
 * row makes it the one selected item, and the install, update and enable buttons on any row act on
 * that selection. Installing downloads a zip, extracts it into the providers folder and may
 * restart the application. Uninstalling renames the provider file with a ".del" suffix and removes
 * its row.
 */
namespace GardeTia
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using GardeTia.Common;
    using GardeTia.Localization;

    public class UpdatePane : UserControl
    {
        /// <summary>
        /// The single selected row, set by OnSelection. The button handlers act on it, so each
        /// expects a row to have been selected first.
        /// </summary>
        private UpdatePaneItem itmSelected;
        /// <summary>
        /// The row being built by an Add method. It must be assigned before AddItemToTable, which
        /// reads it instead of taking a parameter.
        /// </summary>
        private UpdatePaneItem itmTmp;
        private IContainer components;
        private TableLayoutPanel tplContent;
        /// <summary>
        /// Resized to the table's top and height after each layout change, so it spans the same
        /// vertical extent as the rows.
        /// </summary>
        private PictureBox picNull;
        private ImageList imlUpdate;

        public UpdatePane()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Finds the first row whose Name equals the update item's name and stores the update info
        /// on it, which the install and update buttons later read. Unmatched names change nothing.
        /// The update icon is set only when marking a row updatable, so passing false leaves the
        /// current icon.
        /// </summary>
        public void SetMovieProviderUpdatable(UpdateItem SetUpdateItem, bool IsUpdatable)
        {
            foreach (Control control in this.tplContent.Controls)
            {
                if (control.Name == SetUpdateItem.Name)
                {
                    ((UpdatePaneItem)control).IsUpdatable = IsUpdatable;
                    if (IsUpdatable)
                    {
                        ((UpdatePaneItem)control).ImageIcon = this.imlUpdate.Images["movie_provider_upd"];
                    }
                    ((UpdatePaneItem)control).UpdateInfo = SetUpdateItem;
                    break;
                }
            }
        }

        /// <summary>
        /// Matches by Name, like SetMovieProviderUpdatable. oItem is null whenever the result is
        /// false.
        /// </summary>
        public bool ItemExists(UpdateItem uiCompare, out UpdatePaneItem oItem)
        {
            bool exists = false;
            oItem = null;
            foreach (Control control in this.tplContent.Controls)
            {
                if (control.Name == uiCompare.Name)
                {
                    exists = true;
                    oItem = (UpdatePaneItem)control;
                    break;
                }
            }
            return exists;
        }

        /// <summary>
        /// Hides every row that is neither updatable nor new, so only rows with work to do remain.
        /// Focus goes to the control at row 0 if one exists.
        /// </summary>
        public void DisplayUpdates()
        {
            this.SuspendLayout();
            foreach (Control control in this.tplContent.Controls)
            {
                control.Visible = ((UpdatePaneItem)control).IsUpdatable || ((UpdatePaneItem)control).IsNew;
            }
            if (this.tplContent.GetControlFromPosition(0, 0) != null)
            {
                this.tplContent.GetControlFromPosition(0, 0).Focus();
            }
            this.ResumeLayout();
            // picNull follows the table's new height once layout has resumed.
            this.picNull.Top = this.tplContent.Top;
            this.picNull.Height = this.tplContent.Height;
        }

        public void DisplayAll()
        {
            this.SuspendLayout();
            foreach (Control control in this.tplContent.Controls)
            {
                control.Visible = true;
            }
            this.ResumeLayout();
            this.picNull.Top = this.tplContent.Top;
            this.picNull.Height = this.tplContent.Height;
        }

        /// <summary>
        /// Appends itmTmp as the last row, then moves it up by swapping it with the row above while
        /// its name sorts before that row's name. This single insertion-sort pass keeps the rows
        /// ordered as long as every earlier add did the same. Example: with rows "A" and "C", a new
        /// "B" lands at row 2. "B" sorts before "C", so they swap; "B" does not sort before "A", so
        /// the loop stops, leaving "A", "B", "C".
        /// </summary>
        private void AddItemToTable()
        {
            this.itmTmp.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.itmTmp.Margin = new Padding(0);
            this.itmTmp.KeyDown += new KeyEventHandler(this.OnKeyEvent);
            this.itmTmp.OnSelected += new EventHandler(this.OnSelection);
            this.itmTmp.OnEnableClick += new EventHandler(this.btnEnable_Click);
            this.itmTmp.OnInstallClick += new EventHandler(this.btnInstall_Click);
            this.itmTmp.OnUpdateClick += new EventHandler(this.btnUpdate_Click);
            // Controls.Count is read before the add, so the new row index equals the old row
            // count. Rows stay numbered 0 to n-1 with no gaps, which the GetControlFromPosition
            // loops rely on.
            this.tplContent.Controls.Add(this.itmTmp, 0, this.tplContent.Controls.Count);
            for (int i = this.tplContent.Controls.Count - 1; i > 0; i--)
            {
                // CompareTo is a culture-sensitive string comparison. Equal names stop the move,
                // so a duplicate lands after the existing row.
                if (this.tplContent.GetControlFromPosition(0, i).Name.CompareTo(this.tplContent.GetControlFromPosition(0, i - 1).Name) >= 0)
                {
                    break;
                }
                Control current = this.tplContent.GetControlFromPosition(0, i);
                int currentRow = this.tplContent.GetRow(current);
                Control previous = this.tplContent.GetControlFromPosition(0, i - 1);
                int previousRow = this.tplContent.GetRow(previous);
                this.tplContent.SetRow(current, previousRow);
                this.tplContent.SetRow(previous, currentRow);
            }
            // Rows size to their items instead of keeping the designer's single percent row.
            foreach (RowStyle style in this.tplContent.RowStyles)
            {
                style.SizeType = SizeType.AutoSize;
            }
            this.picNull.Top = this.tplContent.Top;
            this.picNull.Height = this.tplContent.Height;
            
            // Tab order is renumbered from 1 in row order after each insert, so Tab moves through
            // the rows as they are sorted.
            for (int i = 0; i < this.tplContent.Controls.Count; i++)
            {
                this.tplContent.GetControlFromPosition(0, i).TabIndex = i + 1;
            }
        }

        /// <summary>
        /// Tag keeps the provider object and Name holds its name. The name is also the key for
        /// sorting, for matching and for the disabled-provider list.
        /// </summary>
        public void AddMovieProvider(IMovieProviderExt oMIP)
        {
            this.itmTmp = new UpdatePaneItem(oMIP.Name, oMIP.Version, string.Format(AppConfig.L["UPDATER_PANE_DESCRIPTION"], oMIP.Homepage, oMIP.Language, oMIP.Author), this.imlUpdate.Images["movie_provider"]);
            this.SuspendLayout();
            this.itmTmp.Tag = oMIP;
            this.itmTmp.Name = oMIP.Name;
            this.itmTmp.IsEnabled = !HelperEx.IsMovieInfoProviderDisabled(oMIP.Name);
            this.AddItemToTable();
            this.ResumeLayout();
        }

        /// <summary>
        /// A provider offered for download but not installed. IsNew makes DisplayUpdates show it
        /// and sends the install button down the install path instead of the uninstall path.
        /// </summary>
        public void AddNewMovieProvider(UpdateItem oItem)
        {
            this.itmTmp = new UpdatePaneItem(oItem.Name, oItem.Version, string.Format(AppConfig.L["UPDATER_PANE_DESCRIPTION"], oItem.Homepage, oItem.Language, oItem.Author), this.imlUpdate.Images["movie_provider_add"]);
            this.SuspendLayout();
            this.itmTmp.Tag = oItem;
            this.itmTmp.Name = oItem.Name;
            this.itmTmp.IsUpdatable = false;
            this.itmTmp.IsNew = true;
            this.itmTmp.IsEnabled = false;
            this.AddItemToTable();
            this.ResumeLayout();
        }

        public void AddTemplate()
        {
        }

        /// <summary>
        /// Language rows get CanEnable false, so enabling does not apply to them.
        /// </summary>
        public void AddLanguage(Language oLng, string sImageFile)
        {
            this.itmTmp = new UpdatePaneItem(oLng.Name, oLng.Version, "Author : " + oLng.Author, sImageFile);
            this.SuspendLayout();
            this.itmTmp.Tag = oLng;
            this.itmTmp.Name = oLng.Name;
            this.itmTmp.CanEnable = false;
            this.AddItemToTable();
            this.ResumeLayout();
        }

        /// <summary>
        /// Handlers are detached before the rows are removed, so dropped rows no longer call back
        /// into this pane. The selection is reset because its row is gone.
        /// </summary>
        public void Clear()
        {
            foreach (Control control in this.tplContent.Controls)
            {
                control.KeyDown -= new KeyEventHandler(this.OnKeyEvent);
                ((UpdatePaneItem)control).OnSelected -= new EventHandler(this.OnSelection);
                ((UpdatePaneItem)control).OnEnableClick -= new EventHandler(this.btnEnable_Click);
                ((UpdatePaneItem)control).OnInstallClick -= new EventHandler(this.btnInstall_Click);
                ((UpdatePaneItem)control).OnUpdateClick -= new EventHandler(this.btnUpdate_Click);
            }
            this.tplContent.Controls.Clear();
            this.itmSelected = null;
        }

        /// <summary>
        /// Needs a selected row. Each row below the removed one moves up by one: with rows 0 to 3
        /// and row 1 removed, rows 2 and 3 become 1 and 2, so the numbering stays contiguous. The
        /// loop bound uses the count before removal, which still includes the removed row.
        /// </summary>
        public void RemoveSelectedItem()
        {
            int row = this.tplContent.GetRow(this.itmSelected);
            this.itmSelected.KeyDown -= new KeyEventHandler(this.OnKeyEvent);
            this.itmSelected.OnSelected -= new EventHandler(this.OnSelection);
            this.itmSelected.OnEnableClick -= new EventHandler(this.btnEnable_Click);
            this.itmSelected.OnInstallClick -= new EventHandler(this.btnInstall_Click);
            this.itmSelected.OnUpdateClick -= new EventHandler(this.btnUpdate_Click);
            for (int i = row + 1; i < this.tplContent.Controls.Count; i++)
            {
                Control controlFromPosition = this.tplContent.GetControlFromPosition(0, i);
                this.tplContent.SetRow(controlFromPosition, i - 1);
            }
            this.itmSelected.Selected = false;
            this.tplContent.Controls.Remove(this.itmSelected);
            this.itmSelected.Selected = false;
            this.itmSelected = null;
        }

        /// <summary>
        /// Keeps at most one row marked selected. The previous row is cleared before the sender
        /// takes its place, and reselecting the current row does nothing.
        /// </summary>
        public void OnSelection(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            if ((control != null) && (this.itmSelected != (UpdatePaneItem)control))
            {
                this.SuspendLayout();
                if (this.itmSelected != null)
                {
                    this.itmSelected.Selected = false;
                }
                this.itmSelected = (UpdatePaneItem) control;
                this.itmSelected.Selected = true;
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Home starts the search at row 0 and moves down; End starts at the last row and moves up.
        /// Any other key leaves index at -1, and nothing happens.
        /// </summary>
        public void OnKeyEvent(object sender, KeyEventArgs e)
        {
            int index = -1;
            if (e.KeyCode == Keys.Home)
            {
                index = 0;
            }
            else if (e.KeyCode == Keys.End)
            {
                index = this.tplContent.Controls.Count - 1;
            }
            if (index >= 0)
            {
                this.SuspendLayout();
                // Rows hidden by the updates-only view are passed over to the first or last row shown.
                for (int step = (index == 0) ? 1 : -1; index >= 0 && index < this.tplContent.Controls.Count; index += step)
                {
                    Control control = this.tplContent.GetControlFromPosition(0, index);
                    if (control != null && control.Visible)
                    {
                        control.Focus();
                        break;
                    }
                }
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Handles three cases for the selected row. A new row is installed after confirmation, and
        /// the provider list is then reloaded from the providers folder. An installed provider with
        /// a known file is uninstalled. Anything else only shows a message that it cannot be
        /// uninstalled.
        /// </summary>
        private void btnInstall_Click(object sender, EventArgs e)
        {
            if (this.itmSelected != null)
            {
                UpdateItem updateInfo = this.itmSelected.UpdateInfo;
                if (this.itmSelected.IsNew)
                {
                    if ((updateInfo != null) && (MessageBox.Show(string.Format(AppConfig.L["UPDATER_INSTALL_MSGBOX"], updateInfo.Name, updateInfo.Version), AppConfig.L["UPDATER_INSTALL"], MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK))
                    {
                        this.ExecUpdater(updateInfo);
                        AppConfig.Instance.Providers.Load(AppConfig.Instance.PathProviders);
                    }
                }
                else if (AppConfig.Instance.Providers.movieFiles.ContainsKey(this.itmSelected.Name))
                {
                    if (MessageBox.Show(string.Format(AppConfig.L["UPDATER_UNINSTALL_MSGBOX"], this.itmSelected.Name), AppConfig.L["UPDATER_UNINSTALL"], MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        String xmlPath = AppConfig.Instance.Providers.movieFiles[this.itmSelected.Name].ToString();
                        if (File.Exists(xmlPath))
                        {
                            // File.Move fails when the target exists, so an earlier ".del" copy is
                            // deleted first.
                            if (File.Exists(xmlPath + ".del"))
                            {
                                File.Delete(xmlPath + ".del");
                            }
                       
                            // The provider file is renamed rather than deleted. The provider is
                            // then taken out of both provider collections and its row is removed.
                            File.Move(xmlPath, xmlPath + ".del");
                            int removeIndex = -1;
                            for (int i = 0; i < AppConfig.Instance.Providers.movieProviders.Count; i++)
                            {
                                if (AppConfig.Instance.Providers.movieProviders[i].Name == this.itmSelected.Name)
                                {
                                    removeIndex = i;
                                    break;
                                }
                            }
                            AppConfig.Instance.Providers.movieProviders.RemoveAt(removeIndex);
                            AppConfig.Instance.Providers.movieFiles.Remove(this.itmSelected.Name);
                            this.RemoveSelectedItem();
                        } 
                    }
                }
                else
                {
                    MessageBox.Show(AppConfig.L["UPDATER_CANT_UNINSTALL"], AppConfig.L["UPDATER_UNINSTALL"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// After the user confirms the new version, this runs the same download and extraction as
        /// installing. Rows without update info do nothing.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (this.itmSelected != null)
            {
                UpdateItem updateInfo = this.itmSelected.UpdateInfo;
                if ((updateInfo != null) && (MessageBox.Show(string.Format(AppConfig.L["UPDATER_UPDATE_MSGBOX"], updateInfo.Version), AppConfig.L["UPDATER_UPDATE"], MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK))
                {
                    this.ExecUpdater(updateInfo);
                }
            }
        }


        /// <summary>
        /// The pane is disabled with a wait cursor for the whole download and extraction, and is
        /// re-enabled at the end on both paths. An empty path from DownloadFile counts as failure.
        /// On success the row shows as installed, neither new nor updatable, and the selection is
        /// dropped before the restart question.
        /// </summary>
        private void ExecUpdater(UpdateItem uCurrent)
        {
            this.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            string file = Web.DownloadFile(uCurrent.URL);
            if (file != "" && this.ExtractZip(uCurrent, file))
            {
                this.itmSelected.ImageIcon = this.imlUpdate.Images["movie_provider"];
                this.itmSelected.IsNew = false;
                this.itmSelected.IsUpdatable = false;
                this.itmSelected.Selected = false;
                this.itmSelected = null;
                if (MessageBox.Show(AppConfig.L["UPDATER_RESTART_QUESTION"], AppConfig.L["UPDATER_RESTART"], MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Application.Restart();
                    // Mono's Restart closes the forms but leaves this process running from inside a dialog.
                    Environment.Exit(0);
                }
            }
            else
            {
                MessageBox.Show(AppConfig.L["UPDATER_FAILED"], AppConfig.L["ERROR"]);
            }
            this.Cursor = Cursors.Default;
            this.Enabled = true;
        }

        /// <summary>
        /// Only plugin, movie provider and NPM types are extracted; any other type returns true
        /// with nothing extracted. Each entry is written under the providers folder, with an
        /// existing file renamed to ".del" first as in uninstall. The zip is deleted after all
        /// entries are extracted. Any exception is logged and returns false, which ExecUpdater
        /// reports as a failed update.
        /// </summary>
        private bool ExtractZip(UpdateItem uCurrent, string sZip)
        {
            if (uCurrent.Type == UploadType.Plugin.ToString() || uCurrent.Type == UploadType.MovieProvider.ToString() || uCurrent.Type == UploadType.NPM.ToString())
            {
                try
                {
                    ZipStorer storer = ZipStorer.Open(sZip, FileAccess.Read);
                    List<ZipStorer.ZipFileEntry> list = storer.ReadCentralDir();
                    string path = "";
                    foreach (ZipStorer.ZipFileEntry entry in list)
                    {
                        path = Helper.PathCombine(AppConfig.Instance.PathProviders, entry.FilenameInZip);
                        // An entry whose combined path resolves outside the providers folder, for
                        // example through ".." segments, is logged and not extracted.
                        if (!IsInsideFolder(AppConfig.Instance.PathProviders, path))
                        {
                            Log.Write("update error: entry outside providers folder skipped (" + entry.FilenameInZip + ")");
                            continue;
                        }
                        if (File.Exists(path))
                        {
                            if (File.Exists(path + ".del"))
                            {
                                File.Delete(path + ".del");
                            }
                            File.Move(path, path + ".del");
                        }
                        storer.ExtractStoredFile(entry, path);
                    }
                    storer.Close();
                    File.Delete(sZip);
                }
                catch (Exception exception)
                {
                    Log.Write("update error: " + exception.Message + ")");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Makes both paths absolute and compares them by prefix, ignoring case. The separator
        /// appended to the root keeps a sibling such as "Providers2" from matching the folder
        /// "Providers". An empty or null folder means the current directory.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Needs a selected row. The row's current state decides the change: an enabled provider is
        /// added to the disabled list and a disabled one is removed from it. The flag then flips
        /// and the settings are saved.
        /// </summary>
        private void btnEnable_Click(object sender, EventArgs e)
        {
            // The same setting as Options › Movie, saved as Options saves it.
            if (this.itmSelected.IsEnabled)
            {
                AppConfig.Instance.Settings.disabledMovieInfoProviders.Add(this.itmSelected.Name);
            }
            else
            {
                AppConfig.Instance.Settings.disabledMovieInfoProviders.Remove(this.itmSelected.Name);
            }
            this.itmSelected.IsEnabled = !this.itmSelected.IsEnabled;
            AppConfig.Instance.SaveSettings();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UpdatePane));
            this.tplContent = new TableLayoutPanel();
            this.imlUpdate = new ImageList(this.components);
            this.picNull = new PictureBox();
            ((ISupportInitialize)this.picNull).BeginInit();
            this.SuspendLayout();
            this.tplContent.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tplContent.AutoSize = true;
            this.tplContent.ColumnCount = 1;
            this.tplContent.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.tplContent.Location = new Point(0, 0);
            this.tplContent.Margin = new Padding(0);
            this.tplContent.Name = "tplContent";
            this.tplContent.RowCount = 1;
            this.tplContent.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            this.tplContent.Size = new Size(392, 20);
            this.tplContent.TabIndex = 0;
            this.imlUpdate.Images.AddRange(new Image[] { (Image)resources.GetObject("movie_provider_add"), (Image)resources.GetObject("movie_provider"), (Image)resources.GetObject("movie_provider_upd") });
            this.imlUpdate.TransparentColor = Color.Transparent;
            this.imlUpdate.Images.SetKeyName(0, "movie_provider_add");
            this.imlUpdate.Images.SetKeyName(1, "movie_provider");
            this.imlUpdate.Images.SetKeyName(2, "movie_provider_upd");
            this.picNull.Location = new Point(10, 10);
            this.picNull.Name = "picNull";
            this.picNull.Size = new Size(10, 10);
            this.picNull.TabIndex = 1;
            this.picNull.TabStop = false;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = Color.White;
            this.BorderStyle = BorderStyle.Fixed3D;
            this.Controls.Add(this.tplContent);
            this.Controls.Add(this.picNull);
            this.DoubleBuffered = true;
            this.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Name = "UpdatePane";
            this.Size = new Size(393, 75);
            ((ISupportInitialize)this.picNull).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The values are distinct powers of two, so they can be combined as flags.
        /// </summary>
        public enum UpdatePaneButtons
        {
            DISABLE = 8,
            ENABLE = 4,
            INSTALL = 1,
            UNINSTALL = 2,
            UPDATE = 16
        }
    }
}
