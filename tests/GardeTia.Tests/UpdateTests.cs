/*
 * Drives the program's update paths end to end against a local WebSites.Server that serves a
 * temporary folder of the test's own. The constructor starts the server, points the program's
 * proxy settings at it, compiles a minimal movie provider into a package folder, zips it and
 * writes an updater.xml whose one item names that zip. Dispose removes any installed copy, reloads
 * the providers, stops the server and restores the settings. The helpers run Check for Updates,
 * find the provider's row in the Update Manager, and press Install/Uninstall while answering the
 * dialogs that follow.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Microsoft.CSharp;
using Xunit;

namespace GardeTia.Tests
{
    /// <summary>
    /// Help › Check for Updates and the Update Manager against the update host of the web site stand-in, serving a
    /// folder of the test's own: version.txt, updater.xml and a package holding a provider built here.
    /// </summary>
    public class UpdateTests : IDisposable
    {
        /// <summary>
        /// One name ties everything together: the compiled class name prefix, the DLL and zip file
        /// names, the updater.xml entry and the control name Row searches for.
        /// </summary>
        private const string Name = "UpdateSample";
        /// <summary>
        /// A GUID-named temp folder per test instance, so runs never share files; Dispose deletes
        /// it recursively.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "updatetest_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Where an install lands, in the program's real providers folder; Dispose deletes it and
        /// its .del copy.
        /// </summary>
        private readonly string installed = Path.Combine(AppConfig.Instance.PathProviders, Name + "Provider.dll");
        /// <summary>
        /// A field initializer, so it is created before the constructor body changes any setting;
        /// Dispose disposes it after the server.
        /// </summary>
        private readonly SettingsBackup backup = new SettingsBackup();
        private readonly WebSites.Server server;

        public UpdateTests()
        {
            Directory.CreateDirectory(folder);
            // Port 0 is passed, and the actual port is read back from server.Port when the proxy
            // is configured below.
            server = WebSites.Server.Start(0, folder);
            Settings s = AppConfig.Instance.Settings;
            s.connectionDC = s.connectionUseIE = false;
            s.connectionProxy = true;
            s.connectionProxySrv = "127.0.0.1";
            s.connectionProxyPort = server.Port.ToString();
            AppConfig.Instance.SetProxyForProviders();

            Directory.CreateDirectory(Path.Combine(folder, "package"));
            string dll = Path.Combine(folder, "package", Name + "Provider.dll");
            // References System.dll and the program's GardeTia.Common.dll so the source can see
            // IMovieProviderExt and MovieInfo; the DLL is written straight into the package
            // folder.
            CompilerParameters cp = new CompilerParameters(new[] { "System.dll", Path.Combine(AppConfig.Instance.PathApplication, "GardeTia.Common.dll") }, dll);
            CompilerResults cr = new CSharpCodeProvider().CompileAssemblyFromSource(cp,
                "using System.Collections.Generic; using System.Net; using GardeTia;\n"
                + "public class " + Name + "Provider : IMovieProviderExt {\n"
                + " public WebProxy Proxy { get; set; } public string Name { get { return \"" + Name + "\"; } }\n"
                + " public string Language { get { return \"English\"; } } public string Homepage { get { return \"www.sample.example\"; } }\n"
                + " public string Author { get { return \"tests\"; } } public string Version { get { return \"1.0.0.0\"; } }\n"
                + " public bool SupportsCover { get { return true; } } public bool SupportsPlot { get { return false; } }\n"
                + " public bool SupportsRating { get { return false; } } public bool SupportsCastAndDirector { get { return false; } }\n"
                + " public MovieInfo Get(string url) { return new MovieInfo(); }\n"
                + " public List<MovieInfoSearchResult> Search(string title) { return new List<MovieInfoSearchResult>(); } }\n");
            // Stops the test here if the generated source fails to compile, instead of later when
            // the package turns out to be missing.
            Assert.Empty(cr.Errors);
            // The zip holds only the compiled DLL, at its top level.
            ZipFile.CreateFromDirectory(Path.Combine(folder, "package"), Path.Combine(folder, Name + ".zip"));
            // The item's URL uses the update host's name; the proxy set above sends that request
            // to the local server.
            File.WriteAllText(Path.Combine(folder, "updater.xml"), "<UpdaterList><Item><Name>" + Name + "</Name><Version>1.0.0.0</Version>"
                + "<Homepage>www.sample.example</Homepage><Language>English</Language><Author>tests</Author>"
                + "<URL>http://www.media-enhancer.example/update/" + Name + ".zip</URL><Type>MovieProvider</Type></Item></UpdaterList>");
        }

        public void Dispose()
        {
            // File.Delete does nothing when a file is absent, so this works whether or not the
            // test installed or uninstalled anything.
            File.Delete(installed);
            File.Delete(installed + ".del");
            // Reloading from the cleaned folder drops the test provider from the registry before
            // the next test.
            AppConfig.Instance.Providers.Load(AppConfig.Instance.PathProviders);
            server.Dispose();
            backup.Dispose();
            // The temp folder goes last, after the server that served it has stopped.
            Directory.Delete(folder, true);
        }

        /// <summary>Help › Check for Updates: the form or message box it ends with.</summary>
        private static string CheckForUpdates(frmMain main)
        {
            // Stays null until the dialog handler sees a form, so Pump keeps the message loop
            // running until a result exists.
            string answer = null;
            Gui.WithDialogs(() =>
            {
                Gui.Call(main, "mnuCheckForUpdates_Click");
                Gui.Pump(() => answer != null);
            }, f =>
            {
                // An update form yields its first label's text, which names the offered version;
                // any other form, such as a message box, yields its title.
                answer = f is GardeTia.Windows.Forms.frmUpdateAvailable ? f.Controls.OfType<Label>().First().Text : f.Text;
                f.Close();
            });
            return answer;
        }

        /// <summary>The Update Manager's row of the test provider, after Check for updates; null when it isn't listed.</summary>
        private static UpdatePaneItem Row(frmUpdate frm)
        {
            // Searches all nested controls; FirstOrDefault turns an absent row into null instead
            // of an exception.
            return (UpdatePaneItem)frm.Controls.Find(Name, true).FirstOrDefault();
        }

        /// <summary>Selects the row and presses its Install/Uninstall button, answering OK to the question and No to the restart.</summary>
        private static void InstallOrUninstall(frmUpdate frm, UpdatePaneItem row)
        {
            ((UpdatePane)frm.Controls.Find("upMovie", true)[0]).OnSelection(row, EventArgs.Empty);
            // The handler presses No wherever the dialog has a No button, ignoring & accelerators,
            // and OK otherwise.
            Gui.WithDialogs(() => ((Button)row.Controls.Find("btnInstall", true)[0]).PerformClick(),
                f => Gui.Press(f, f.Controls.OfType<Button>().Any(b => b.Text.Replace("&", "") == "No") ? "No" : "OK"));
        }

        [Fact]
        public void CheckForUpdatesOffersOnlyANewerVersion()
        {
            using (frmMain main = new frmMain())
            {
                // A far higher version is offered in the update form's label.
                File.WriteAllText(Path.Combine(folder, "version.txt"), "99.0.0\n");
                Assert.Contains("GardeTia 99.0.0 is available", CheckForUpdates(main));

                // An older version ends in the box titled with the program name, so nothing is
                // offered.
                File.WriteAllText(Path.Combine(folder, "version.txt"), "1.0\n");
                Assert.Equal("GardeTia", CheckForUpdates(main));
            }
            // With version.txt gone the check reports no update instead of throwing.
            File.Delete(Path.Combine(folder, "version.txt"));
            Assert.False(new ProgramUpdateCheck().UpdateAvailable());
        }

        [Fact]
        public void InstallPutsThePackageIntoTheProvidersAndReloadsThem()
        {
            using (frmUpdate frm = new frmUpdate())
            {
                frm.Show();
                // Before the check the list has no row for the package.
                Assert.Null(Row(frm));
                ((Button)frm.Controls.Find("btnCheckUpdates", true)[0]).PerformClick();
                // After the check the package is listed and marked new, as it is not installed.
                Assert.True(Row(frm).IsNew);
                // The only row the updates-only view shows is the first one Home goes to.
                ((CheckBox)frm.Controls.Find("chkUpdateOnly", true)[0]).Checked = true;
                ((UpdatePane)frm.Controls.Find("upMovie", true)[0]).OnKeyEvent(Row(frm), new KeyEventArgs(Keys.Home));
                // Home moves focus to that row.
                Assert.True(Row(frm).Focused);

                // A damaged package installs nothing.
                File.WriteAllText(Path.Combine(folder, Name + ".zip"), "not a zip");
                // The invalid zip is fetched but nothing installs, so the row stays new.
                InstallOrUninstall(frm, Row(frm));
                Assert.True(Row(frm).IsNew);
                File.Delete(Path.Combine(folder, Name + ".zip"));
                // A valid zip is restored for the real install.
                ZipFile.CreateFromDirectory(Path.Combine(folder, "package"), Path.Combine(folder, Name + ".zip"));

                // The install leaves the DLL in the providers folder, registers the provider and
                // clears the row's new flag.
                InstallOrUninstall(frm, Row(frm));
                Assert.True(File.Exists(installed));
                Assert.NotNull(AppConfig.Instance.Providers.Get(Name));
                Assert.False(Row(frm).IsNew);
            }
        }

        [Fact]
        public void DisableAndEnableSwitchTheProviderInTheSavedSettings()
        {
            // Installed by copying and reloading, so the Update Manager lists the provider as
            // already installed.
            File.Copy(Path.Combine(folder, "package", Name + "Provider.dll"), installed);
            AppConfig.Instance.Providers.Load(AppConfig.Instance.PathProviders);
            string settings = Path.Combine(AppConfig.Instance.PathApplication, "Settings.xml");
            using (frmUpdate frm = new frmUpdate())
            {
                frm.Show();
                Button enable = (Button)Row(frm).Controls.Find("btnEnable", true)[0];
                ((UpdatePane)frm.Controls.Find("upMovie", true)[0]).OnSelection(Row(frm), EventArgs.Empty);
                // The first click disables: the button text flips to Enable and the name is saved
                // in Settings.xml as a string element.
                enable.PerformClick();
                Assert.Equal("Enable", enable.Text);
                Assert.True(HelperEx.IsMovieInfoProviderDisabled(Name));
                Assert.Contains("<string>" + Name + "</string>", File.ReadAllText(settings));
                // The second click enables again and the text returns to Disable.
                enable.PerformClick();
                Assert.Equal("Disable", enable.Text);
                Assert.False(HelperEx.IsMovieInfoProviderDisabled(Name));
            }
            // A language's row has nothing to switch.
            using (frmUpdate frm = new frmUpdate())
            {
                frm.Show();
                // Switches to the languages pane by calling its click handler directly.
                Gui.Call(frm, "btnLanguage_Click");
                UpdatePane languages = (UpdatePane)frm.Controls.Find("upLanguages", true)[0];
                // Takes the first language row from the pane's tplContent layout.
                UpdatePaneItem row = languages.Controls.Find("tplContent", false)[0].Controls.OfType<UpdatePaneItem>().First();
                languages.OnSelection(row, EventArgs.Empty);
                Assert.True(row.Controls.Find("btnInstall", true)[0].Visible);
                Assert.False(row.Controls.Find("btnEnable", true)[0].Visible);
            }
        }

        [Fact]
        public void UninstallMovesTheProviderAsideAndDropsIt()
        {
            File.Copy(Path.Combine(folder, "package", Name + "Provider.dll"), installed);
            AppConfig.Instance.Providers.Load(AppConfig.Instance.PathProviders);
            using (frmUpdate frm = new frmUpdate())
            {
                frm.Show();
                // Uninstall removes the row from the list.
                InstallOrUninstall(frm, Row(frm));
                Assert.Null(Row(frm));
            }
            // The DLL is renamed to .del rather than deleted, and the registry no longer returns
            // the provider.
            Assert.False(File.Exists(installed));
            Assert.True(File.Exists(installed + ".del"));
            Assert.Null(AppConfig.Instance.Providers.Get(Name));
        }
    }
}
