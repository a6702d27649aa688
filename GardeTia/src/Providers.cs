/*
 * Loads provider plug-ins from DLLs. Load clears every list and version table, then instantiates
 * each exported concrete IProviderBase type that has a parameterless constructor and passes it to
 * Add. Add files the provider under every interface it implements and records its version.
 * SetProxy also remembers the proxy, so providers created by a later Load get it as well. The name
 * lookups return the first match, or null when there is none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using GardeTia.Common;

namespace GardeTia
{
    /// <summary>
    /// The provider plug-ins: every movie, music and fan-art provider class found in the DLLs of the providers folder.
    /// </summary>
    public class Providers
    {
        public List<IMovieProviderExt> movieProviders = new List<IMovieProviderExt>();
        public List<IMusicProvider> musicProviders = new List<IMusicProvider>();
        public List<IFanArtProvider> fanArtProviders = new List<IFanArtProvider>();
        /// <summary>
        /// Movie provider name → the file it came from.
        /// </summary>
        public Hashtable movieFiles = new Hashtable();
        /// <summary>
        /// Holds one name-to-version table per provider interface. Load resets all three tables, so
        /// GetVersions for these types returns an empty table, not a missing one, even when the
        /// folder does not exist.
        /// </summary>
        private Dictionary<Type, Hashtable> versions = new Dictionary<Type, Hashtable>();
        private WebProxy proxy;

        /// <summary>
        /// (Re)loads every provider of the folder's DLLs; an uninstalled one (renamed to .del) is not a DLL any more.
        /// </summary>
        public void Load(string folder)
        {
            movieProviders.Clear();
            musicProviders.Clear();
            fanArtProviders.Clear();
            movieFiles.Clear();
            // The tables are replaced rather than cleared, so a table already returned by
            // GetVersions keeps the previous load's entries.
            versions[typeof(IMovieProviderExt)] = new Hashtable();
            versions[typeof(IMusicProvider)] = new Hashtable();
            versions[typeof(IFanArtProvider)] = new Hashtable();
            if (!Directory.Exists(folder))
                return;

            foreach (string file in Directory.GetFiles(folder, "*.dll"))
            {
                try
                {
                    foreach (Type type in Assembly.LoadFrom(file).GetExportedTypes())
                    {
                        // Interfaces and abstract classes count as abstract here.
                        // GetConstructor(Type.EmptyTypes) finds only a public parameterless
                        // constructor, which Activator.CreateInstance needs.
                        if (type.IsAbstract || !typeof(IProviderBase).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
                            continue;
                        // The inner catch keeps one failing constructor from skipping the
                        // remaining types of the same DLL. The outer catch handles files that
                        // cannot be loaded or whose types cannot be listed.
                        try
                        {
                            Add((IProviderBase)Activator.CreateInstance(type), file);
                        }
                        catch (Exception e)
                        {
                            // Activator.CreateInstance wraps a constructor's exception in a
                            // TargetInvocationException, so the inner message is the useful one.
                            Log.Write("Could not create provider " + type.FullName + " (" + (e.InnerException ?? e).Message + ")");
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Write("Could not load '" + file + "' (" + e.Message + ")");
                }
            }
        }

        private void Add(IProviderBase provider, string file)
        {
            provider.Proxy = proxy;
            // This is the version of the provider's assembly. Movie providers record their own
            // Version property instead.
            string version = provider.GetType().Assembly.GetName().Version.ToString();
            // These are separate ifs, not else-ifs: a class implementing several interfaces is
            // added to each matching list. When two providers share a name, the later one
            // overwrites the table entries, but both stay in the lists and Get returns the first.
            if (provider is IMovieProviderExt)
            {
                movieProviders.Add((IMovieProviderExt)provider);
                movieFiles[provider.Name] = file;
                versions[typeof(IMovieProviderExt)][provider.Name] = ((IMovieProviderExt)provider).Version;
            }
            if (provider is IMusicProvider)
            {
                musicProviders.Add((IMusicProvider)provider);
                versions[typeof(IMusicProvider)][provider.Name] = version;
            }
            if (provider is IFanArtProvider)
            {
                fanArtProviders.Add((IFanArtProvider)provider);
                versions[typeof(IFanArtProvider)][provider.Name] = version;
            }
            Log.Write("Provider '" + provider.Name + "' loaded from '" + file + "'");
        }

        public void SetProxy(WebProxy proxy)
        {
            this.proxy = proxy;
            foreach (IProviderBase p in movieProviders) p.Proxy = proxy;
            foreach (IProviderBase p in musicProviders) p.Proxy = proxy;
            foreach (IProviderBase p in fanArtProviders) p.Proxy = proxy;
        }

        public IMovieProviderExt Get(string name)
        {
            return movieProviders.Find(p => p.Name == name);
        }

        public IMusicProvider GetMusicProvider(string name)
        {
            return musicProviders.Find(p => p.Name == name);
        }

        public IFanArtProvider GetFanArtProvider(string name)
        {
            return fanArtProviders.Find(p => p.Name == name);
        }

        /// <summary>
        /// Provider name → version, for the providers of one interface.
        /// </summary>
        public Hashtable GetVersions(Type type)
        {
            return versions.ContainsKey(type) ? versions[type] : new Hashtable();
        }
    }
}
