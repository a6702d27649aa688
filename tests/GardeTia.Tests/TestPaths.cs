using System.IO;

namespace GardeTia.Tests
{
    /// <summary>
    /// Where the built program lies: the solution's bin folder, where the tests are built too.
    /// </summary>
    internal static class TestPaths
    {
        public static readonly string Bin = Path.GetDirectoryName(typeof(TestPaths).Assembly.Location);
        public static readonly string Providers = Path.Combine(Bin, "Providers");
    }
}
