using System;
using System.IO;

namespace GardeTia.Tests
{
    /// <summary>
    /// Where the built program lies: the solution's bin folder.
    /// </summary>
    internal static class TestPaths
    {
        public static readonly string Bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "bin"));
        public static readonly string Providers = Path.Combine(Bin, "Providers");
    }
}
