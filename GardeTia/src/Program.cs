using System;
using System.Reflection;
using System.Windows.Forms;

namespace GardeTia
{
    static class Program
    {
        /// <summary>
        /// Shows the splash, builds the configuration (settings, language, models, providers), then runs the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            SplashScreen.ShowSplash(500);
            SplashScreen.SetStatusText("Loading settings and providers...");
            AppConfig config = AppConfig.Instance;

            Application.Run(new frmMain());
        }

        public static string GetVersionString()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
