using System;
using System.Diagnostics;
using GardeTia.Common;

namespace GardeTia
{
    /// <summary>
    /// Opens a web address, a mail address or a program.
    /// </summary>
    public static class ShellExecute
    {
        public static void Run(string fileOrUrl)
        {
            try
            {
                // Under Mono a .NET program is started through mono.
                if (Type.GetType("Mono.Runtime") != null && fileOrUrl.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                    Process.Start("mono", "\"" + fileOrUrl + "\"");
                else
                    Process.Start(fileOrUrl);
            }
            catch (Exception e)
            {
                Log.Write("Could not open '" + fileOrUrl + "' (" + e.Message + ")");
            }
        }
    }
}
