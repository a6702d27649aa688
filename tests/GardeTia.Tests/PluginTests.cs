using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace GardeTia.Tests
{
    public class PluginTests
    {
        [Fact]
        public void ProviderIsCreatedByReflectionFromItsDll()
        {
            Assembly asm = Assembly.LoadFrom(Path.Combine(TestPaths.Providers, "CDONSEProvider.dll"));
            var providers = asm.GetTypes().Where(t => typeof(IProviderBase).IsAssignableFrom(t))
                .Select(t => (IProviderBase)Activator.CreateInstance(t)).ToList();

            Assert.Contains(providers, p => p is IMovieProviderExt && p.Name == "CDON.SE");
            Assert.Contains(providers, p => p is IMusicProvider && p.Name == "CDON.SE");
        }
    }
}
