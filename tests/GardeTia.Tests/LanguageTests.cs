/*
 * Loads two language packs written to temp .lng files and checks names, escapes and fallback
 * lookups.
 */
using System.IO;
using GardeTia.Localization;
using Xunit;

namespace GardeTia.Tests
{
    public class LanguageTests
    {
        private static string WritePack(string name, string text)
        {
            // The file name without .lng becomes the pack's ShortName, as de-DE shows below.
            string file = Path.Combine(Path.GetTempPath(), name + ".lng");
            File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void LoadsPackAndFallsBackForMissingKeys()
        {
            Language english = new Language(WritePack("en-US", "[Language]\nName=English\n[Values]\nOpen=Open\nExit=Exit\nMulti=a\\nb\n"));
            Language german = new Language(WritePack("de-DE", "; comment\n[Language]\nName=Deutsch\n[Values]\nOpen=Öffnen\n"));
            german.SetFallbackLanguage(english);

            Assert.Equal("Deutsch", german.Name);
            Assert.Equal("de-DE", german.ShortName);
            Assert.Equal("Öffnen", german["Open"]);
            // Exit is missing from the German pack and comes from the English fallback; NoSuchKey,
            // missing from both, returns the key itself.
            Assert.Equal("Exit", german["Exit"]);
            // The file holds a backslash followed by n, which the loader turns into
            // Environment.NewLine.
            Assert.Equal("a" + System.Environment.NewLine + "b", english["Multi"]);
            Assert.Equal("NoSuchKey", german["NoSuchKey"]);
        }
    }
}
