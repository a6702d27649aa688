using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Xunit;

namespace GardeTia.Tests
{
    /// <summary>
    /// The web site stand-in, started in-process for the tests that reach web sites; the default proxy points at it
    /// too, for code that uses it.
    /// </summary>
    public sealed class WebSitesFixture : IDisposable
    {
        public readonly WebSites.Server Server = WebSites.Server.Start(0);
        public WebProxy Proxy { get { return new WebProxy("http://127.0.0.1:" + Server.Port); } }

        public WebSitesFixture()
        {
            WebRequest.DefaultWebProxy = Proxy;
        }

        /// <summary>
        /// Creates a provider from its plug-in DLL in bin/Providers, as the program's registry does, and points it at the stand-in.
        /// </summary>
        public T Provider<T>(string dll, string name) where T : class, IProviderBase
        {
            Assembly asm = Assembly.LoadFrom(Path.Combine(TestPaths.Providers, dll));
            T provider = asm.GetExportedTypes().Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => (T)Activator.CreateInstance(t)).First(p => p.Name == name);
            provider.Proxy = Proxy;
            return provider;
        }

        /// <summary>
        /// Searches one movie provider for a title the catalogue holds once and gets the one hit.
        /// </summary>
        public MovieInfo SearchAndGet(string dll, string name, string title)
        {
            IMovieProviderExt provider = Provider<IMovieProviderExt>(dll, name);
            List<MovieInfoSearchResult> found = provider.Search(title);
            Assert.Single(found);
            return provider.Get(found[0].Link);
        }

        /// <summary>
        /// Searches one movie provider with the stand-in reachable only through the provider's Proxy, not the default proxy.
        /// </summary>
        public List<MovieInfoSearchResult> SearchThroughProxyOnly(string dll, string name, string title)
        {
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
            try
            {
                return Provider<IMovieProviderExt>(dll, name).Search(title);
            }
            finally
            {
                WebRequest.DefaultWebProxy = Proxy;
            }
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    [CollectionDefinition("WebSites")]
    public class WebSitesCollection : ICollectionFixture<WebSitesFixture> { }
}
