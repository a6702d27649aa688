/*
 * Works out, at construction, whether the process runs as 64-bit and which Windows NT release it
 * is on. It maps the major and minor version numbers to an OSType value.
 */
using System;
using System.Management;

namespace GardeTia
{
    public class OS
    {
        #region Properties
        private OSType os = OSType.Unknown;
        public OSType Type
        {
            get { return os; }
        }

        #endregion             

        public OperatingSystem osvi;
        public Boolean b64bit = false;

        #region Constructors
        public OS()
        {
            Initialize();
        }
        #endregion

        private void Initialize()
        {
 
            // An 8-byte pointer means a 64-bit process, so a 32-bit process running on 64-bit
            // Windows leaves this false.
            if (IntPtr.Size == 8)
            {
                b64bit = true;
            }

            osvi = Environment.OSVersion;
            // The checks go from newest to oldest and stop at the first match; for example, 6.1
            // gives Win7. Any NT version not listed, such as 6.3 or 10.0, and every non-NT
            // platform leave the type as Unknown.
            if (osvi.Platform == PlatformID.Win32NT)
            {
                if ((osvi.Version.Major == 6) && (osvi.Version.Minor == 2))
                {
                    os = OSType.Win8;
                    return;
                }
                if ((osvi.Version.Major == 6) && (osvi.Version.Minor == 1))
                {
                    os = OSType.Win7;
                    return;
                }
                if ((osvi.Version.Major == 6) && (osvi.Version.Minor == 0))
                {
                    os = OSType.WinVista;
                    return;
                }
                if ((osvi.Version.Major == 5) && (osvi.Version.Minor == 2))
                {
                    os = OSType.Win2003;
                    return;
                }
                if ((osvi.Version.Major == 5) && (osvi.Version.Minor == 1))
                {
                    os = OSType.WinXP;
                    return;
                }
                if ((osvi.Version.Major == 5) && (osvi.Version.Minor == 0))
                {
                    os = OSType.Win2K;
                    return;
                }
                if (osvi.Version.Major <= 4)
                {
                    os = OSType.WinNT;
                    return;
                }
                
            }
        }


    }
}
