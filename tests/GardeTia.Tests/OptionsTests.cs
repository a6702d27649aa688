/*
 * Drives the Options dialog and the status-bar language menu through frmMain's private handlers,
 * answering each dialog with Gui.WithDialogs. The tests check both the saved Settings.xml and the
 * live effects: proxy, disabled providers, language texts, model and templates. Each test starts
 * from English, no disabled providers and a fixed model, and SettingsBackup afterwards restores
 * the in-memory settings, model, language, proxy and settings file. Offered opens the movie
 * collector to see which providers or templates it lists. Gui holds the reflection and
 * message-pumping helpers that the collector tests use too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xunit;

namespace GardeTia.Tests
{
    /// <summary>
    /// Tools › Options… and the status-bar language menu, through frmMain's handlers and frmSettings2's own OK.
    /// </summary>
    public class OptionsTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the backup holds the settings as
        /// they were before the constructor changes them.
        /// </summary>
        private readonly SettingsBackup backup = new SettingsBackup();
        private readonly frmMain main;
        /// <summary>
        /// File.Delete does nothing for a missing file, so Dispose can delete the pack after every
        /// test, whether or not the test wrote it.
        /// </summary>
        private readonly string pack = Path.Combine(AppConfig.Instance.PathLanguages, "xx-XX.lng");

        public OptionsTests()
        {
            AppConfig.Instance.Settings.language = "en-US";
            AppConfig.Instance.Settings.disabledMovieInfoProviders.Clear();
            AppConfig.Instance.Settings.Model = "TViX M-6500A";
            AppConfig.Instance.Model = AppConfig.Instance.Models.GetByName("TViX M-6500A");
            // The texts are reloaded for en-US before frmMain is built, so its menus start in
            // English.
            AppConfig.Instance.LoadLanguage();
            main = new frmMain();
        }

        public void Dispose()
        {
            // The main form is disposed first, then the pack is deleted; the settings restore
            // comes last and reloads the language as well.
            main.Dispose();
            File.Delete(pack);
            backup.Dispose();
        }

        /// <summary>Opens Tools › Options…, lets change set the pages (found by their tree node), then presses OK.</summary>
        private void Options(Action<Func<string, string, Control>> change)
        {
            // Only the first new form to show gets the callback, so Options is expected to open a
            // single dialog. The lookup passed to change finds a tree node by name, takes its Tag
            // as the page control and finds the named control on it; a missing node or control
            // makes the indexing throw.
            Gui.WithDialogs(() => Gui.Call(main, "mnuOptions_Click"), f =>
            {
                TreeView tree = (TreeView)f.Controls.Find("tree", true)[0];
                change((node, name) => ((Control)tree.Nodes.Find(node, true)[0].Tag).Controls.Find(name, true)[0]);
                ((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
            });
        }

        /// <summary>What the movie collector offers in one of its lists, once it has filled them.</summary>
        private static List<string> Offered(string list)
        {
            // A fresh collector dialog is shown each time, so the lists reflect the settings as
            // they are now.
            using (frmMovieCollector frm = new frmMovieCollector())
            {
                frm.Show();
                Control cancel = frm.Controls.Find("btnCancel", true)[0];
                // The Cancel button is enabled once the lists are filled, and Pump fails the test
                // after 60 seconds.
                Gui.Pump(() => cancel.Enabled);
                Control c = frm.Controls.Find(list, true)[0];
                // Provider lists are ListViews and template lists are TemplatePanes; in both, the
                // item texts are the names.
                List<string> names = c is ListView
                    ? ((ListView)c).Items.Cast<ListViewItem>().Select(i => i.Text).ToList()
                    : ((TemplatePane)c).GetItems().Select(b => b.Text).ToList();
                frm.Close();
                return names;
            }
        }

        private ToolStripItem StatusItem(string name)
        {
            // Looks up an item of the main form's status strip by its name.
            return ((StatusStrip)main.Controls.Find("status", true)[0]).Items[name];
        }

        [Fact]
        public void OkWritesTheSettingsAppliesTheProxyAndDisablesAProvider()
        {
            // The current value is kept to show that clearing its box does not change it.
            int keep = AppConfig.Instance.Settings.KeepOpenRecentList;
            // As a baseline, the provider is offered for ratings before it is disabled.
            Assert.Contains("IMDB", Offered("lstRating"));

            Options(page =>
            {
                page("General", "txtOpenRecentlyList").Text = "";
                ((NumericUpDown)page("Image", "numCoverQuality")).Value = 61;
                ((RadioButton)page("Connection", "rdProxy")).Checked = true;
                page("Connection", "txtProxy").Text = "127.0.0.1";
                page("Connection", "txtPort").Text = "18999";
                // Every provider but one is ticked, so the disabled list should hold just that one
                // name.
                foreach (ListViewItem lvi in ((ListView)page("Movie", "lstProviders")).Items)
                    lvi.Checked = lvi.Text != "IMDB";
            });

            Settings saved;
            // The file is deserialized to check what OK wrote to disk, not only the in-memory
            // settings.
            using (FileStream fs = File.OpenRead(Path.Combine(AppConfig.Instance.PathApplication, "Settings.xml")))
                saved = (Settings)new XmlSerializer(typeof(Settings)).Deserialize(fs);
            Assert.Equal(61, saved.CoverQuality);
            Assert.Equal("18999", saved.connectionProxyPort);
            Assert.Equal(new List<string> { "IMDB" }, saved.disabledMovieInfoProviders);
            Assert.Equal(keep, saved.KeepOpenRecentList);
            // The new port reaches both the shared proxy and another registry provider's own
            // Proxy, so OK reapplies the proxy to the providers.
            Assert.Equal(18999, AppConfig.Instance.Proxy.Address.Port);
            Assert.Equal(18999, ((IProviderBase)AppConfig.Instance.Providers.Get("Blu-ray.com")).Proxy.Address.Port);
            // The disabled provider drops out of the collector's rating list while the others
            // stay.
            Assert.DoesNotContain("IMDB", Offered("lstRating"));
            Assert.Contains("Blu-ray.com", Offered("lstRating"));
        }

        [Fact]
        public void ALanguagePackIsChosenFromTheFlagMenuAndFallsBackToEnglish()
        {
            // The pack gives a name and three texts; every key it lacks is expected to fall back
            // to English.
            File.WriteAllText(pack, "[Language]\nName=Testish\nVersion=1.0\nAuthor=tests\n[Values]\nMAIN_MENU_FILE=&Fichier\n"
                + "MAIN_MENU_VIEW_TEMPLATES=Modeles\nMAIN_STATUSBAR_MODEL=Modele\n");
            ToolStripDropDownButton flag = (ToolStripDropDownButton)StatusItem("tsbtnLanguage");
            // The drop-down items are filled by the opening handler, so it is called first; the
            // pack appears under its Name.
            Gui.Call(main, "tsbtnLanguage_DropDownOpening");
            flag.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Testish").PerformClick();

            // The setting takes the pack's file name without its extension.
            Assert.Equal("xx-XX", AppConfig.Instance.Settings.language);
            Assert.Equal("&Fichier", main.MainMenuStrip.Items["mnuFile"].Text);
            // The help menu's key is not in the pack, so its English text stays.
            Assert.Equal("&Help", main.MainMenuStrip.Items["mnuHelp"].Text);
            // The status text is the pack's word followed by ": " and then the model name.
            Assert.StartsWith("Modele: ", StatusItem("statusModel").Text);
            // The templates form, held in a private field, takes its caption from the pack too.
            Assert.Equal("Modeles", ((Form)typeof(frmMain).GetField("Templates", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main)).Text);
            // After the switch the flag button is hidden; choosing English in Options below brings
            // it back.
            Assert.False(flag.Available);

            // Back to English in Options › Language: the flag button comes back.
            Options(page =>
            {
                // Selecting the item whose Language tag has the en-US short name picks English,
                // and OK applies it.
                foreach (ListViewItem lvi in ((ListView)page("Language", "Languages")).Items)
                    lvi.Selected = ((GardeTia.Localization.Language)lvi.Tag).ShortName == "en-US";
            });
            Assert.Equal("en-US", AppConfig.Instance.Settings.language);
            Assert.Equal("&File", main.MainMenuStrip.Items["mnuFile"].Text);
            Assert.True(flag.Available);
        }

        [Fact]
        public void AnotherModelChangesTheStatusBarTheDetailsAndTheTemplates()
        {
            // A changed model followed by Cancel must leave the setting untouched.
            string model = AppConfig.Instance.Settings.Model;
            Gui.WithDialogs(() => Gui.Call(main, "mnuOptions_Click"), f =>
            {
                ((ComboBox)f.Controls.Find("cbModel", true)[0]).SelectedItem = AppConfig.Instance.Models.GetByName("NMT");
                ((Button)f.Controls.Find("btnCancel", true)[0]).PerformClick();
            });
            Assert.Equal(model, AppConfig.Instance.Settings.Model);

            // OK with another model changes the live model, the status text and what the details
            // dialog shows.
            Options(page => ((ComboBox)page("General", "cbModel")).SelectedItem = AppConfig.Instance.Models.GetByName("TViX M-5100SH"));

            Assert.Equal("TViX M-5100SH", AppConfig.Instance.Model.Name);
            Assert.EndsWith(": TViX M-5100SH", StatusItem("statusModel").Text);
            string details = null;
            // statusModel_Click opens the details dialog; the callback reads its text and closes
            // it so the handler returns.
            Gui.WithDialogs(() => Gui.Call(main, "statusModel_Click"), f =>
            {
                details = f.Controls.Find("txtDetails", true)[0].Text;
                f.Close();
            });
            Assert.Contains("TViX M-5100SH", details);
            Assert.Contains(": 480", details);
            // This model offers none of the previous model's "Standard 720p" templates, neither in
            // the collector nor in the templates form's pane, which is reached through two private
            // fields.
            Assert.DoesNotContain("Standard 720p", Offered("lstTemplates2"));
            TemplatePane pane = (TemplatePane)typeof(frmTemplates).GetField("templates", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(typeof(frmMain).GetField("Templates", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main));
            Assert.Empty(pane.GetItems());

            // Switching back offers the template again, and Pump waits until the templates pane
            // has refilled.
            Options(page => ((ComboBox)page("General", "cbModel")).SelectedItem = AppConfig.Instance.Models.GetByName("TViX M-6500A"));
            Assert.Contains("Standard 720p", Offered("lstTemplates2"));
            Gui.Pump(() => pane.GetItems().Count > 0);
        }
    }

    /// <summary>
    /// Keeps the settings (in memory and bin/Settings.xml) as they were before a test, and puts them back after it.
    /// </summary>
    internal sealed class SettingsBackup : IDisposable
    {
        private readonly string file = Path.Combine(AppConfig.Instance.PathApplication, "Settings.xml");
        /// <summary>
        /// The file's bytes, or null when there was no file, so Dispose knows to delete the file
        /// instead.
        /// </summary>
        private readonly byte[] saved;
        /// <summary>
        /// The XML round trip makes a deep copy, so later changes to the live Settings don't reach
        /// it.
        /// </summary>
        private readonly Settings copy;
        private readonly Model model = AppConfig.Instance.Model;

        public SettingsBackup()
        {
            saved = File.Exists(file) ? File.ReadAllBytes(file) : null;
            XmlSerializer xs = new XmlSerializer(typeof(Settings));
            StringWriter sw = new StringWriter();
            xs.Serialize(sw, AppConfig.Instance.Settings);
            copy = (Settings)xs.Deserialize(new StringReader(sw.ToString()));
        }

        public void Dispose()
        {
            Settings s = AppConfig.Instance.Settings;
            // Values are copied back into the same Settings object rather than replacing it, so
            // code holding that instance sees them; indexers and properties that can't be both
            // read and written are skipped.
            foreach (FieldInfo f in typeof(Settings).GetFields(BindingFlags.Public | BindingFlags.Instance))
                f.SetValue(s, f.GetValue(copy));
            foreach (PropertyInfo p in typeof(Settings).GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                    p.SetValue(s, p.GetValue(copy));
            // After the values are restored, the model, the language texts and the providers'
            // proxy are reapplied from them.
            AppConfig.Instance.Model = model;
            AppConfig.Instance.LoadLanguage();
            AppConfig.Instance.SetProxyForProviders();
            // The file is restored byte for byte, or removed when the test created it.
            if (saved != null)
                File.WriteAllBytes(file, saved);
            else
                File.Delete(file);
        }
    }

    /// <summary>
    /// Driving the program's forms: private handlers (the job's real start), pumping, and answering the dialogs they open.
    /// </summary>
    internal static class Gui
    {
        public static object Call(object form, string handler)
        {
            // Invokes a private instance handler by name, with the form as sender and empty
            // EventArgs. If no method has that name, GetMethod returns null and the call throws.
            return form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        /// <summary>
        /// Pumps messages without sleeping until done holds or 60 seconds pass, then asserts done,
        /// so a timeout fails the test.
        /// </summary>
        public static void Pump(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!done() && DateTime.Now < end)
                Application.DoEvents();
            Assert.True(done(), "timed out");
        }

        /// <summary>Runs act; every form it opens (a dialog or a message box) is handed to answer once it shows.</summary>
        public static void WithDialogs(Action act, Action<Form> answer)
        {
            // Forms already open count as seen, so only forms opened while act runs are answered.
            List<Form> seen = Application.OpenForms.Cast<Form>().ToList();
            // This is the Windows Forms timer, so Tick runs on the UI thread and only while
            // messages are pumped, for example inside a modal dialog that act opens.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // Each tick answers at most one new visible form; a form not yet visible waits for
                // a later tick.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (!seen.Contains(f) && f.Visible)
                    {
                        seen.Add(f);
                        answer(f);
                        return;
                    }
            };
            timer.Start();
            try
            {
                act();
            }
            finally
            {
                // Stopping the timer in finally keeps it from answering forms that a later test
                // opens.
                timer.Stop();
                timer.Dispose();
            }
        }

        /// <summary>Presses the message box's button with this text ("OK", "No", …).</summary>
        public static void Press(Form box, string button)
        {
            // Ampersands are removed before comparing, so "&OK" matches "OK"; First throws if no
            // button has the text.
            box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
        }
    }
}
