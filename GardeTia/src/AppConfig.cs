/*
 * Holds the program's shared state in one instance, built when the class is first used: paths
 * derived from the assembly's folder, settings and recent folders read from XML, the language, the
 * player models and the providers. The constructor's order matters, because each step reads what
 * an earlier one loaded. The settings choose the language, the model and the proxy, and the
 * providers must exist before the proxy is handed to them. A missing or unreadable file falls back
 * to defaults, and SaveSettings and SaveOpenRecent write the current objects back over the same
 * files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using GardeTia.Common;
using GardeTia.Localization;

namespace GardeTia
{
    /// <summary>
    /// The program's state: paths, settings, language, player models, providers, the open connection and the
    /// recent folders. Built completely on first use, before the main form.
    /// </summary>
    public class AppConfig
    {
        /// <summary>
        /// Set by LoadLanguage, which the constructor calls, so it is filled once Instance exists
        /// and is replaced whenever the language is reloaded.
        /// </summary>
        public static Language L;
        public static readonly AppConfig Instance = new AppConfig();

        public string PathApplication { get; private set; }
        public string PathIcons { get { return Path.Combine(PathApplication, "Icons"); } }
        public string PathLanguages { get { return Path.Combine(PathApplication, "Languages"); } }
        public string PathTemplatesMovie { get { return Path.Combine(PathApplication, "Templates", "Movie"); } }
        public string PathTemplatesMusic { get { return Path.Combine(PathApplication, "Templates", "Music"); } }
        public string PathTemplatesHTML { get { return Path.Combine(PathApplication, "Templates", "HTML"); } }
        public string PathFolderEffects { get { return Path.Combine(PathApplication, "FolderEffects"); } }
        public string PathProviders { get { return Path.Combine(PathApplication, "Providers"); } }
        public string PathTempFanArt { get { return Path.Combine(Path.GetTempPath(), "GardeTiaFanArt"); } }

        private string SettingsFile { get { return Path.Combine(PathApplication, "Settings.xml"); } }
        private string OpenRecentFile { get { return Path.Combine(PathApplication, "OpenRecent.xml"); } }

        public Settings Settings { get; private set; }
        public Models Models { get; private set; }
        public Model Model { get; set; }
        public Providers Providers { get; private set; }
        public WebProxy Proxy { get; private set; }
        public Connection Connection { get; set; }
        public string ConnectedDirectory { get; set; }
        public List<string> OpenRecent { get; private set; }

        private AppConfig()
        {
            // Every path property below is derived from this folder, so it must be set before
            // anything is loaded.
            PathApplication = Path.GetDirectoryName(typeof(AppConfig).Assembly.Location);
            ConnectedDirectory = string.Empty;
            Directory.CreateDirectory(PathTempFanArt);

            // When the file cannot be read, Load gives null and a new default object takes its
            // place; Settings comes first because the language, the model and the proxy all read
            // it.
            Settings = Load<Settings>(SettingsFile) ?? new Settings();
            OpenRecent = Load<List<string>>(OpenRecentFile) ?? new List<string>();
            LoadLanguage();

            Models = Load<Models>(Path.Combine(PathApplication, "Models.xml")) ?? new Models();
            // Uses the model named in the settings, else the first model, else null when
            // Models.xml gave no models.
            Model = Models.GetByName(Settings.Model) ?? (Models.Count > 0 ? Models[0] : null);

            Providers = new Providers();
            // The providers must be loaded before SetProxyForProviders passes the proxy to them.
            Providers.Load(PathProviders);
            SetProxyForProviders();
        }

        /// <summary>
        /// Any failure, not only a missing file, is logged and returned as null so that the caller
        /// can substitute a default.
        /// </summary>
        private static T Load<T>(string file) where T : class
        {
            try
            {
                using (FileStream stream = File.OpenRead(file))
                    return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
            catch (Exception e)
            {
                Log.Write("Could not read '" + file + "' (" + e.Message + ")");
                return null;
            }
        }

        /// <summary>
        /// File.Create overwrites an existing file; unlike Load, errors here reach the caller.
        /// </summary>
        private static void Save<T>(string file, T value)
        {
            using (FileStream stream = File.Create(file))
                new XmlSerializer(typeof(T)).Serialize(stream, value);
        }

        public void SaveSettings()
        {
            Save(SettingsFile, Settings);
        }

        public void SaveOpenRecent()
        {
            Save(OpenRecentFile, OpenRecent);
        }

        /// <summary>
        /// Puts the folder at the top of the recent list, once, and keeps KeepOpenRecentList entries.
        /// </summary>
        public void OpenRecentAdd(string dir)
        {
            // Example with KeepOpenRecentList 2 and the list [A, B, C]: adding B removes it,
            // leaving [A, C], then inserts it first, giving [B, A, C], then trims the tail to [B,
            // A]. A negative setting counts as 0 and empties the list.
            OpenRecent.Remove(dir);
            OpenRecent.Insert(0, dir);
            while (OpenRecent.Count > Math.Max(Settings.KeepOpenRecentList, 0))
                OpenRecent.RemoveAt(OpenRecent.Count - 1);
        }

        /// <summary>
        /// Loads the language of the settings, with English for the keys it lacks.
        /// </summary>
        public void LoadLanguage()
        {
            // English is always loaded; when the setting is en-US the same object serves as the
            // language, so the reference check below does not make English its own fallback.
            Language english = LoadLanguage("en-US");
            Language language = Settings.language == "en-US" ? english : LoadLanguage(Settings.language);
            if (language != english)
                language.SetFallbackLanguage(english);
            L = language;
        }

        private Language LoadLanguage(string shortName)
        {
            Language language = new Language();
            try
            {
                // A failure is logged and the new Language is still returned, so callers never
                // receive null.
                language.Load(Path.Combine(PathLanguages, shortName + ".lng"));
            }
            catch (Exception e)
            {
                Log.Write("Could not load language '" + shortName + "' (" + e.Message + ")");
            }
            return language;
        }

        /// <summary>
        /// Builds the proxy from the connection settings (none for the system's default) and hands it to every provider.
        /// </summary>
        public void SetProxyForProviders()
        {
            // Reset first so that, with both options off, Proxy is null, which the download
            // helpers treat as using the default proxy.
            Proxy = null;
            if (Settings.connectionDC)
            {
                // This option takes precedence over connectionProxy and gives a WebProxy with no
                // address rather than null.
                Proxy = new WebProxy();
            }
            else if (Settings.connectionProxy)
            {
                int port;
                // A port that does not parse leaves port at 0.
                int.TryParse(Settings.connectionProxyPort, out port);
                Proxy = new WebProxy(Settings.connectionProxySrv, port);
                if (Settings.connectionProxyUsername.Length > 0)
                    Proxy.Credentials = new NetworkCredential(Settings.connectionProxyUsername, Settings.connectionProxyPassword);
            }
            // Runs on every branch, so the providers also receive null when neither option is set.
            Providers.SetProxy(Proxy);
        }
    }
}
