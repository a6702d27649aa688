/*
 * Exercises frmContent and frmMain on a temporary folder built by the constructor: Alien, Heat and
 * Blade each with covers and a MovieInfo, an empty folder, and an icon.tvix at the root. Each test
 * runs inside OnUi, so the forms' background workers post back to the message loop that Pump
 * drives until a condition holds or 30 seconds pass. Private handlers are reached by reflection
 * through Call, so menu, click and drag handlers are invoked directly. The constructor swaps
 * AppConfig's model for a copy whose AfterCreated event touches a marker file, and Dispose
 * restores the model and connection and deletes the folder.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using GardeTia.Common;
using Xunit;

namespace GardeTia.Tests
{
    /// <summary>
    /// The content view's jobs on folders of the tests' own, through frmContent's and frmMain's handlers.
    /// </summary>
    [Collection("WebSites")]
    public class ContentTests : IDisposable
    {
        // Mono's forms work on one thread: xunit runs every test on its one thread (xunit.runner.json, maxParallelThreads 1).
        // The forms' background workers report through the message loop, which the tests pump.
        private static void OnUi(Action action)
        {
            // Saved so the finally block can put it back, leaving the thread's context as it was
            // after each call.
            SynchronizationContext old = SynchronizationContext.Current;
            // BackgroundWorkers started inside action capture this context, so their callbacks are
            // queued to the message loop that Pump drains.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                action();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(old);
            }
        }

        /// <summary>
        /// A new GUID-named folder for each test instance, so tests never share files; Dispose
        /// deletes it recursively.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "contenttest_" + Guid.NewGuid().ToString("N"));
        private frmContent view;
        /// <summary>
        /// Read before the constructor replaces the model, so Dispose can put the original back.
        /// </summary>
        private readonly Model oldModel = AppConfig.Instance.Model;
        /// <summary>
        /// The file the AfterCreated command creates in a title folder; its presence shows the
        /// event fired.
        /// </summary>
        private const string marker = "after.created";

        // The web site stand-in (the default proxy points at it) serves the dragged link.
        public ContentTests(WebSitesFixture sites)
        {
            // Alien (folder.jpg, rating 8.5), Heat (folder.png) and Blade (two .img files) have a cover and MovieInfo; Empty has nothing.
            string[] names = { "Alien", "Heat", "Blade" };
            // One colour per name by index; the tests later check red in Alien's cover and green
            // in Heat's.
            Color[] colours = { Color.DarkRed, Color.DarkGreen, Color.DarkBlue };
            Directory.CreateDirectory(Path.Combine(root, "Empty"));
            // With icon.tvix at the root, the list starts in large icons. The Folder View test
            // checks that unticking removes the file.
            File.WriteAllText(Path.Combine(root, "icon.tvix"), "");
            for (int i = 0; i < names.Length; i++)
            {
                string dir = Path.Combine(root, names[i]);
                Directory.CreateDirectory(dir);
                Picture(Path.Combine(dir, "front_cover.gardetia"), colours[i], ImageFormat.Jpeg);
                // Index 1 (Heat) gets folder.png in PNG, the others folder.jpg.
                Picture(Path.Combine(dir, i == 1 ? "folder.png" : "folder.jpg"), colours[i], i == 1 ? ImageFormat.Png : ImageFormat.Jpeg);
                MovieInfo mi = new MovieInfo();
                mi.Title = names[i];
                // Years run 1979, 1980 and 1981 by index; the HTML export test looks for (1979).
                mi.Year = (1979 + i).ToString();
                mi.Plot = "The plot of " + names[i] + ".";
                // Only Alien is rated, so only its cover should carry a star.
                mi.Rating = i == 0 ? "8.5" : "";
                Helper.SaveMovieInfo(Path.Combine(dir, "MovieInfo.gardetia"), mi, new FileConnection());
            }
            // Two .img files give the IMG-to-ISO rename something to act on.
            File.WriteAllText(Path.Combine(root, "Blade", "disc1.img"), "");
            File.WriteAllText(Path.Combine(root, "Blade", "disc2.img"), "");

            AppConfig.Instance.Connection = new FileConnection();
            AppConfig.Instance.ConnectedDirectory = root;
            AppConfig.Instance.Settings.ShowRatingOnFolderImage = true;
            AppConfig.Instance.Settings.Model = "TViX M-6500A";
            // A copy of the model whose AfterCreated event leaves a file in the title folder.
            Model model = AppConfig.Instance.Models.GetByName("TViX M-6500A");
            // A new Model takes the stock model's name, background and folder settings, so the
            // added event lives on this copy's Events.
            ModelEvent ev = new ModelEvent { Name = "AfterCreated" };
            // The tests find the marker inside each title folder, which shows %TITLEDIRECTORY% is
            // expanded to that folder.
            ev.Commands.Add(new ModelCommand { Program = "touch", Arguments = "\"%TITLEDIRECTORY%/" + marker + "\"" });
            AppConfig.Instance.Model = new Model { Name = model.Name, Background = model.Background, Folder = model.Folder };
            AppConfig.Instance.Model.Events.Add(ev);

            // Created and shown inside OnUi, so the form's workers report through the forms
            // context.
            OnUi(() =>
            {
                view = new frmContent();
                view.Show();
                view.ShowContent(root);
            });
        }

        public void Dispose()
        {
            OnUi(() =>
            {
                // Stops the cover worker before the form closes and its folder is deleted.
                view.StopCoverWorker();
                view.Close();
            });
            AppConfig.Instance.Model = oldModel;
            AppConfig.Instance.Connection = null;
            AppConfig.Instance.ConnectedDirectory = string.Empty;
            Directory.Delete(root, true);
        }

        private static void Picture(string file, Color colour, ImageFormat format)
        {
            // Solid 400x600; the drop test reads the centre pixel (200,300).
            using (Bitmap bmp = new Bitmap(400, 600))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.Clear(colour);
                bmp.Save(file, format);
            }
        }

        private static void Pump(Func<bool> done)
        {
            // The deadline keeps a stuck condition from hanging the run; the final Assert then
            // fails with "timed out".
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!done() && DateTime.Now < end)
                Application.DoEvents();
            Assert.True(done(), "timed out");
        }

        private static object Call(object form, string handler, object sender, EventArgs e)
        {
            // Handlers are private instance methods taking (sender, e). An exception inside one
            // surfaces wrapped in a TargetInvocationException.
            return form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { sender, e });
        }

        private ListViewItem Item(string name)
        {
            // Matches the item's text, the folder name; null when it is not listed.
            foreach (ListViewItem lvi in view.Content.Items)
                if (lvi.Text == name)
                    return lvi;
            return null;
        }

        private void Select(params string[] names)
        {
            // Cleared first, so only the named items stay selected.
            view.Content.SelectedItems.Clear();
            foreach (string name in names)
                Item(name).Selected = true;
        }

        private static Bitmap Load(string file)
        {
            // Reading the bytes into memory keeps the Bitmap from locking the file, so later steps
            // can overwrite or delete it.
            return new Bitmap(new MemoryStream(File.ReadAllBytes(file)));
        }

        private static Size SizeOf(string file)
        {
            using (Image img = Load(file))
                return img.Size;
        }

        [Fact]
        public void FolderViewShowsCoversWithStarsAndTheBackground()
        {
            OnUi(() =>
            {
                Assert.Equal(View.LargeIcon, view.Content.View);
                // Waits until Alien and Heat show images past index 1 while Empty keeps index 1,
                // the image expected for a folder without a cover.
                Pump(() => Item("Alien").ImageIndex > 1 && Item("Heat").ImageIndex > 1 && Item("Empty").ImageIndex == 1);
                using (Bitmap alien = (Bitmap)view.Content.LargeImageList.Images[Item("Alien").ImageIndex])
                using (Bitmap heat = (Bitmap)view.Content.LargeImageList.Images[Item("Heat").ImageIndex])
                {
                    // A star in the corner of the rated cover only (drawn at 1,1 on the full-size cover); the covers' own colours elsewhere.
                    Color star = alien.GetPixel(4, 2), red = alien.GetPixel(alien.Width / 2, alien.Height / 2);
                    Assert.True(star.R > 150 && star.G > 120 && star.B < 100, "no star: " + star);
                    Assert.True(red.R > 100 && red.G < 40, "cover: " + red);
                    // Heat has no rating, so the same corner pixel keeps its dark green.
                    Assert.True(heat.GetPixel(4, 2).G > 60 && heat.GetPixel(4, 2).R < 40);
                }

                // Thumb size 3 should be saved as CoverSize and give a 93x126 image list.
                view.trackBarThumbSize.Value = 3;
                Assert.Equal(3, AppConfig.Instance.Settings.CoverSize);
                Assert.Equal(new Size(93, 126), view.Content.LargeImageList.ImageSize);
                view.cbBgZoom.SelectedValue = "Stretch";
                Assert.Equal("Stretch", AppConfig.Instance.Settings.ContentBgZoomLevel);

                // Unticking Folder View removes icon.tvix and switches to the details view.
                CheckBox folderView = (CheckBox)typeof(frmContent).GetField("chkFolderView", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
                // Checked is set before the click handler is called directly, as a real click
                // would toggle it first.
                folderView.Checked = false;
                Call(view, "chkFolderView_Click", folderView, EventArgs.Empty);
                Assert.False(File.Exists(Path.Combine(root, "icon.tvix")));
                Assert.Equal(View.Details, view.Content.View);

                // A title folder with a rendered background shows it behind the list.
                view.ShowContent(Path.Combine(root, "Alien"));
                // Alien has no rendered background yet; ApplyTemplate renders the Standard 720p
                // one, and the list then shows it.
                Assert.Null(view.Content.BackgroundImage);
                view.ApplyTemplate(LoadTemplate());
                Assert.NotNull(view.Content.BackgroundImage);
            });
        }

        private static GardeTia.Template.Template LoadTemplate()
        {
            GardeTia.Template.Template tpl = new GardeTia.Template.Template();
            // The stock Standard 720p template, which the other tests also expect by name.
            tpl.Load(Path.Combine(AppConfig.Instance.PathTemplatesMovie, "Standard 720p", "template.xml"));
            return tpl;
        }

        [Fact]
        public void TemplatesPaneAndSetTemplateRenderTheBackground()
        {
            OnUi(() =>
            {
                frmTemplates pane = new frmTemplates();
                // Wired as a caller would, so btnApply_Click acts on the view's selection.
                pane.ApplyTemplate += new TemplateEvent(view.ApplyTemplate);
                pane.Show();
                TemplatePane templates = (TemplatePane)typeof(frmTemplates).GetField("templates", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pane);
                // The template list fills in the background, so Pump waits until Standard 720p is
                // listed before its thumbnail is checked.
                Pump(() => templates.GetItems().Exists(t => t.Text == "Standard 720p"));
                Assert.True(File.Exists(Path.Combine(AppConfig.Instance.PathTemplatesMovie, "Standard 720p", "thumbTemplate.jpg")));

                // Apply on two selected folders.
                Select("Alien", "Heat");
                templates.SelectItem(templates.GetItems().FindIndex(t => t.Text == "Standard 720p"));
                // Each selected folder should get a 1280x720 TViX.jpg, the template name in its
                // MovieInfo, and the AfterCreated marker.
                Call(pane, "btnApply_Click", pane, EventArgs.Empty);
                pane.Close();
                pane.Dispose();
                foreach (string name in new string[] { "Alien", "Heat" })
                {
                    string dir = Path.Combine(root, name);
                    Assert.Equal(new Size(1280, 720), SizeOf(Path.Combine(dir, "TViX.jpg")));
                    Assert.Equal("Standard 720p", Helper.LoadMovieInfo(Path.Combine(dir, "MovieInfo.gardetia"), new FileConnection()).Template);
                    Assert.True(File.Exists(Path.Combine(dir, marker)));
                }
                // Blade was not selected, so it must still have no background.
                Assert.False(File.Exists(Path.Combine(root, "Blade", "TViX.jpg")));

                // Set Template › (template) on the current folder, with nothing selected.
                view.ShowContent(Path.Combine(root, "Blade"));
                // With nothing selected, the handler acts on the current folder, and the menu
                // item's text names the template.
                Call(view, "tplOnClick", new ToolStripMenuItem("Standard 720p"), EventArgs.Empty);
                Assert.True(File.Exists(Path.Combine(root, "Blade", "TViX.jpg")));
                Assert.True(File.Exists(Path.Combine(root, "Blade", marker)));
                Assert.Equal("Standard 720p", Helper.LoadMovieInfo(Path.Combine(root, "Blade", "MovieInfo.gardetia"), new FileConnection()).Template);
            });
        }

        [Fact]
        public void FolderEffectMakesFolderPngAndResetRebuildsFolderJpg()
        {
            OnUi(() =>
            {
                Select("Alien");
                // The menu item's text selects the effect.
                Call(view, "folderEffectOnClick", new ToolStripMenuItem("Rounded Reflection"), EventArgs.Empty);
                string dir = Path.Combine(root, "Alien");
                Assert.False(File.Exists(Path.Combine(dir, "folder.jpg")));
                using (Bitmap png = Load(Path.Combine(dir, "folder.png")))
                {
                    // Resized to 256x380, the corners rounded off (transparent), a reflection below.
                    Assert.Equal(256, png.Width);
                    Assert.True(png.Height > 380);
                    Assert.Equal(0, png.GetPixel(0, 0).A);
                    // (128,190) is the centre of the 256x380 cover area, so it stays opaque while
                    // the rounded corner at (0,0) is transparent.
                    Assert.Equal(255, png.GetPixel(128, 190).A);
                }

                Select("Alien");
                // Reset removes folder.png and rebuilds folder.jpg at the model's folder image
                // size.
                Call(view, "folderEffectResetOnClick", new ToolStripMenuItem("Reset"), EventArgs.Empty);
                Assert.False(File.Exists(Path.Combine(dir, "folder.png")));
                Assert.Equal(AppConfig.Instance.Model.Folder.ImageSize, SizeOf(Path.Combine(dir, "folder.jpg")));
            });
        }

        [Fact]
        public void EditMusicInformationSavesTheAlbumAndRendersItsBackground()
        {
            string dir = Path.Combine(root, "Album"), info = Path.Combine(dir, "MusicInfo.gardetia"), bg = Path.Combine(dir, "TViX.jpg");
            Directory.CreateDirectory(dir);
            // Seeded with Old, Band and 1990; the dialog edits the title and year, so Artist must
            // stay Band.
            Helper.SaveAlbumInfo(info, new AlbumInfo { Title = "Old", Artist = "Band", Year = "1990" }, new FileConnection());
            OnUi(() =>
            {
                view.ShowContent(dir);
                // OK runs first, so when Cancel runs, both files already exist, and the snapshots
                // taken just before show that Cancel leaves them byte for byte unchanged.
                foreach (string button in new[] { "btnOK", "btnCancel" })
                {
                    // A missing background counts as no bytes.
                    byte[] before = File.Exists(bg) ? File.ReadAllBytes(bg) : new byte[0];
                    string text = File.ReadAllText(info);
                    // The second delegate is given the dialog form f, fills in title and year, and
                    // presses the button under test.
                    Gui.WithDialogs(() => Call(view, "mnuEditMusicInformation_Click", view, EventArgs.Empty), f =>
                    {
                        f.Controls["txtTitle"].Text = "New " + button;
                        f.Controls["txtYear"].Text = "2001";
                        ((Button)f.Controls[button]).PerformClick();
                    });
                    if (button == "btnCancel")
                    {
                        Assert.Equal(text, File.ReadAllText(info));
                        Assert.Equal(before, File.ReadAllBytes(bg));
                    }
                    else
                    {
                        AlbumInfo saved = Helper.LoadAlbumInfo(info, new FileConnection());
                        // Saving also records Standard 720p as the album's template.
                        Assert.Equal(new[] { "New btnOK", "Band", "2001", "Standard 720p" }, new[] { saved.Title, saved.Artist, saved.Year, saved.Template });
                        Assert.Equal(new Size(1280, 720), SizeOf(bg));
                    }
                }
            });
        }

        private void Drop(string name, DataObject data, DragDropEffects effect)
        {
            // Waits until layout gives the item real bounds, then aims at its centre in screen
            // coordinates, which DragEventArgs carries.
            Pump(() => Item(name).Bounds.Width > 0);
            Rectangle bounds = Item(name).Bounds;
            Point screen = view.Content.PointToScreen(new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
            // Allowed and chosen effects are both the given effect; keyState 0 means no keys or
            // buttons are held.
            DragEventArgs e = new DragEventArgs(data, 0, screen.X, screen.Y, effect, effect);
            // Called in the order the framework raises these events during a real drag.
            Call(view, "lstFolder_DragEnter", view.Content, e);
            Call(view, "lstFolder_DragOver", view.Content, e);
            Call(view, "lstFolder_DragDrop", view.Content, e);
        }

        [Fact]
        public void DroppedFileOrLinkBecomesTheCoverAndBackground()
        {
            OnUi(() =>
            {
                string dropped = Path.Combine(root, "dropped.png");
                // Purple is new to Heat, so a purple centre pixel in front_cover.gardetia shows
                // the dropped file was copied in.
                Picture(dropped, Color.Purple, ImageFormat.Png);
                DataObject file = new DataObject();
                file.SetData(DataFormats.FileDrop, new string[] { dropped });
                Drop("Heat", file, DragDropEffects.Copy);

                string dir = Path.Combine(root, "Heat");
                using (Bitmap cover = Load(Path.Combine(dir, "front_cover.gardetia")))
                    Assert.Equal(Color.Purple.ToArgb(), cover.GetPixel(200, 300).ToArgb());
                Assert.Equal(AppConfig.Instance.Model.Folder.ImageSize, SizeOf(Path.Combine(dir, "folder.jpg")));
                Assert.Equal(new Size(1280, 720), SizeOf(Path.Combine(dir, "TViX.jpg")));
                Assert.True(File.Exists(Path.Combine(dir, marker)));

                // A link from the web site stand-in's image host (the default proxy points there).
                DataObject link = new DataObject();
                // Fetched through the default proxy; the served image should come back as a
                // 400x500 front_cover.gardetia in Empty, along with a folder.jpg.
                link.SetData(DataFormats.StringFormat, "http://images.blu-ray.com/movies/covers/1001_front.jpg");
                Drop("Empty", link, DragDropEffects.Link);
                Assert.Equal(new Size(400, 500), SizeOf(Path.Combine(root, "Empty", "front_cover.gardetia")));
                Assert.Equal(AppConfig.Instance.Model.Folder.ImageSize, SizeOf(Path.Combine(root, "Empty", "folder.jpg")));
            });
        }

        [Fact]
        public void RenameImgToIsoAsksThenRenames()
        {
            OnUi(() =>
            {
                frmMain main = new frmMain();
                // MainView is a private field; it is shown on the root so the menu handler acts on
                // its selection.
                frmContent mainView = (frmContent)typeof(frmMain).GetField("MainView", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
                mainView.Show();
                mainView.ShowContent(root);
                string answered = null;
                // A forms Timer ticks through the message loop, which keeps running while a modal
                // box is open, so it can press the box's button as the handler waits.
                Timer answer = new Timer { Interval = 200 };
                answer.Tick += delegate
                {
                    // Takes the first Yes or OK button outside the main view, with & accelerators
                    // stripped, and records that form's caption.
                    foreach (Form f in Application.OpenForms)
                        foreach (Control c in f.Controls)
                            if (f != mainView && c is Button && (c.Text.Replace("&", "") == "Yes" || c.Text.Replace("&", "") == "OK"))
                            {
                                answered = f.Text;
                                ((Button)c).PerformClick();
                                return;
                            }
                };
                answer.Start();

                foreach (ListViewItem lvi in mainView.Content.Items)
                    lvi.Selected = lvi.Text == "Alien";
                // Alien has no .img files, so the box that comes up is captioned GardeTia.
                Call(main, "mnuRenameIMG2ISO_Click", main, EventArgs.Empty);
                Assert.Equal("GardeTia", answered);

                foreach (ListViewItem lvi in mainView.Content.Items)
                    lvi.Selected = lvi.Text == "Blade" || lvi.Text == "Alien";
                // With Blade selected too, the box is the IMG_ISO_RENAME confirmation, and
                // answering it renames both discs.
                Call(main, "mnuRenameIMG2ISO_Click", main, EventArgs.Empty);
                answer.Stop();
                Assert.Equal(AppConfig.L["IMG_ISO_RENAME"], answered);
                // Sorted because GetFiles gives no set order.
                string[] discs = Array.ConvertAll(Directory.GetFiles(Path.Combine(root, "Blade"), "disc*"), f => Path.GetFileName(f));
                Array.Sort(discs);
                Assert.Equal(new string[] { "disc1.iso", "disc2.iso" }, discs);
                mainView.StopCoverWorker();
                main.Dispose();
            });
        }

        [Fact]
        public void ExportToHtmlListsTheTitlesUnderTheRootPath()
        {
            string xslt = Path.Combine(AppConfig.Instance.PathTemplatesHTML, "Simple List", "index.xslt");
            // Runs without a form; the third argument becomes the base of each title's links in
            // place of root, as the href and src checks show.
            new HTMLExport().Build(root, xslt, "file:///opt/sybhttpd/localhost.drives/HARD_DISK/Movies");

            string html = File.ReadAllText(Path.Combine(root, "index.html"));
            Assert.Contains("Alien", html);
            Assert.Contains("(1979)", html);
            Assert.Contains("The plot of Heat.", html);
            Assert.Contains("href=\"file:///opt/sybhttpd/localhost.drives/HARD_DISK/Movies/Blade/\"", html);
            Assert.Contains("src=\"file:///opt/sybhttpd/localhost.drives/HARD_DISK/Movies/Alien/folder.jpg\"", html);
            // Empty has no MovieInfo, so it is not listed.
            Assert.DoesNotContain("Empty", html);
        }
    }
}
