/*
 * Exercises program start-up against the process-wide AppConfig singleton: loading a language, the
 * model and provider registries, a Providers instance loaded from a temporary folder, proxy
 * settings pushed to providers, and the main form connecting to local folders. Because
 * AppConfig.Instance is shared, each test saves the settings it changes and writes them back at
 * the end. Controls are reached through a recursive walk over each form's control tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GardeTia.Common;
using Xunit;

namespace GardeTia.Tests
{
    /// <summary>
    /// The program's start: the configuration, the provider registry and opening a local folder.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void ConfigurationIsBuiltAndMainWindowCreated()
        {
            AppConfig config = AppConfig.Instance;
            // The current language is kept so that it can be set back and reloaded at the end.
            string language = config.Settings.language;
            config.Settings.language = "en-US";
            // Changing the setting alone is not enough. LoadLanguage must run afterwards for
            // AppConfig.L to return English strings.
            config.LoadLanguage();

            Assert.Equal("&File", AppConfig.L["MAIN_MENU_FILE"]);
            Assert.Equal("TViX.jpg", config.Models.GetByName("TViX M-6500A").Background.Filename);
            // The currently selected model must be one of the registered models.
            Assert.Contains(config.Model, config.Models);
            Assert.NotNull(config.Providers.Get("IMDB"));
            Assert.True(Directory.Exists(config.PathTempFanArt));

            using (frmMain frm = new frmMain())
                Assert.Equal("&File", Find<MenuStrip>(frm).First().Items[0].Text);
            config.Settings.language = language;
            config.LoadLanguage();
        }

        [Fact]
        public void RegistryLoadsPluginsSkipsUninstalledAndSetsProxy()
        {
            // A GUID in the folder name keeps runs from colliding with each other or with
            // leftovers.
            string dir = Path.Combine(Path.GetTempPath(), "providers_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(TestPaths.Providers, "CDONSEProvider.dll"), Path.Combine(dir, "CDONSEProvider.dll"));
            // The second DLL is copied under a ".del" suffix, and the asserts below expect no
            // provider to be registered from it.
            File.Copy(Path.Combine(TestPaths.Providers, "IMDBProvider.dll"), Path.Combine(dir, "IMDBProvider.dll.del"));
            Providers providers = new Providers();
            providers.Load(dir);
            // The folder is removed right after Load. The path check below compares only the
            // stored string, not a file on disk.
            Directory.Delete(dir, true);

            Assert.NotNull(providers.Get("CDON.SE"));
            // One DLL registers both a movie and a music provider under the same name.
            Assert.NotNull(providers.GetMusicProvider("CDON.SE"));
            Assert.Null(providers.Get("IMDB"));
            // movieFiles maps a provider name to the file it was loaded from.
            Assert.Equal(Path.Combine(dir, "CDONSEProvider.dll"), providers.movieFiles["CDON.SE"].ToString());

            Providers all = AppConfig.Instance.Providers;
            // The shared registry does have the provider missing above, so its absence there comes
            // from the ".del" name and not from a missing plugin.
            Assert.NotNull(all.Get("IMDB"));
            Assert.NotEmpty(all.fanArtProviders);
            Settings s = AppConfig.Instance.Settings;
            // All four connection settings are saved before they change so that finally can
            // restore them.
            bool dc = s.connectionDC, proxy = s.connectionProxy;
            string srv = s.connectionProxySrv, port = s.connectionProxyPort;
            try
            {
                s.connectionDC = false;
                s.connectionProxy = true;
                s.connectionProxySrv = "127.0.0.1";
                s.connectionProxyPort = "8123";
                AppConfig.Instance.SetProxyForProviders();
                // One of each kind (Daum's provider discards the proxy it is given).
                IProviderBase[] each = { all.Get("IMDB"), all.GetMusicProvider("CDON.SE"), all.fanArtProviders[0] };
                Assert.All(each, p => Assert.Equal(new Uri("http://127.0.0.1:8123/"), p.Proxy.Address));
            }
            finally
            {
                s.connectionDC = dc;
                s.connectionProxy = proxy;
                s.connectionProxySrv = srv;
                s.connectionProxyPort = port;
                // Applying again after the restore puts the providers back on the original proxy
                // settings.
                AppConfig.Instance.SetProxyForProviders();
            }
        }

        [Fact]
        public void ConnectListsLocalFolderAndKeepsItFirstInRecentList()
        {
            string root = Path.Combine(Path.GetTempPath(), "connecttest_" + Guid.NewGuid().ToString("N"));
            foreach (string name in new[] { "Alien (1979)", "Heat (1995)", "Other" })
                Directory.CreateDirectory(Path.Combine(root, name));
            File.WriteAllText(Path.Combine(root, "readme.txt"), "");
            AppConfig config = AppConfig.Instance;
            // OpenRecent is copied into a new list because the connects below change it in place.
            // The finally block refills it with Clear and AddRange.
            List<string> recent = new List<string>(config.OpenRecent);
            int keep = config.Settings.KeepOpenRecentList;
            bool check = config.Settings.checkForUpdatesAtStartup;
            try
            {
                // The limit of 2 is below the three connects that follow. Connecting Other, then
                // Heat, then root leaves [root, Heat] with the newest first, and Other is dropped.
                config.Settings.KeepOpenRecentList = 2;
                config.Settings.checkForUpdatesAtStartup = false;
                using (frmMain frm = new frmMain())
                {
                    // Shown, so that the panes are docked into it; disposed without closing, so nothing is saved.
                    frm.Show();
                    frm.Connect(Path.Combine(root, "Other"));
                    frm.Connect(Path.Combine(root, "Heat (1995)"));
                    frm.Connect(root);

                    Assert.IsType<FileConnection>(config.Connection);
                    Assert.Equal(root, config.ConnectedDirectory);
                    Assert.Equal(new[] { root, Path.Combine(root, "Heat (1995)") }, config.OpenRecent);
                    ListView list = Find<ListView>(frm).First(l => l.Name == "Content");
                    // The content list shows the root's folders and its file by name, with the
                    // file after the folders here.
                    Assert.Equal(new[] { "Alien (1979)", "Heat (1995)", "Other", "readme.txt" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                    Assert.Equal(Helper.PathCombine(root, "Alien (1979)"), ((ListingObject)list.Items[0].Tag).FullName);
                    // The tree's root node gets only the three folders as children; readme.txt is
                    // not a tree node.
                    Assert.Equal(3, Find<TreeView>(frm).First().Nodes[0].Nodes.Count);

                    // F5 lists a folder made since in the tree too, so that it opens.
                    Directory.CreateDirectory(Path.Combine(root, "Gamma", "inside"));
                    frmContent view = Find<frmContent>(frm).First();
                    // The key handler is called directly with F5 to reread the folder.
                    view.lstFolder_KeyDown(list, new KeyEventArgs(Keys.F5));
                    list.Items.Cast<ListViewItem>().First(i => i.Text == "Gamma").Selected = true;
                    // The double-click handler is non-public, so it is called by reflection. It
                    // opens the selected Gamma item, and Gamma's subfolder then appears in the
                    // list.
                    typeof(frmContent).GetMethod("lstFolder_MouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { list, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0) });
                    Assert.Contains("inside", list.Items.Cast<ListViewItem>().Select(i => i.Text));
                }
            }
            finally
            {
                config.Settings.KeepOpenRecentList = keep;
                config.Settings.checkForUpdatesAtStartup = check;
                config.OpenRecent.Clear();
                config.OpenRecent.AddRange(recent);
                // Clearing the connection and directory leaves the singleton unconnected, as it
                // was assumed to be before the test.
                config.Connection = null;
                config.ConnectedDirectory = string.Empty;
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Walks the control tree depth first: each direct child is yielded if it matches and then
        /// searched in turn. The parent itself is never yielded, so First() returns the earliest
        /// match in that pre-order.
        /// </summary>
        private static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T)
                    yield return (T)c;
                foreach (T t in Find<T>(c))
                    yield return t;
            }
        }
    }
}
