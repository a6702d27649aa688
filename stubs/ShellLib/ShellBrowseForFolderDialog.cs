// Stand-in for ShellLib (a Windows shell wrapper library, not served): the folder dialog types that GardeTia's
// frmMain calls. The dialog is WinForms' FolderBrowserDialog, since the Windows shell (SHBrowseForFolder and its
// COM callbacks) is not here.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ShellLib
{
    public class ShellBrowseForFolderDialog
    {
        public delegate void InitializedHandler(ShellBrowseForFolderDialog sender, InitializedEventArgs args);
        public delegate void IUnknownHandler(ShellBrowseForFolderDialog sender, IUnknownEventArgs args);
        public delegate int ValidateFailedHandler(ShellBrowseForFolderDialog sender, ValidateFailedEventArgs args);

        public class InitializedEventArgs : EventArgs
        {
            public IntPtr hwnd;
        }

        public class IUnknownEventArgs : EventArgs
        {
            public IntPtr iunknown;
        }

        public class ValidateFailedEventArgs : EventArgs
        {
            public string invalidSel;
        }

        // FolderBrowserDialog has no initialisation, IUnknown or validation callback (it returns only existing
        // folders), so these events are never raised here.
        public event InitializedHandler OnInitialized;
        public event IUnknownHandler OnIUnknown;
        public event ValidateFailedHandler OnValidateFailed;

        public IntPtr hwndOwner;
        public string Title = "";

        /// <summary>Name of the chosen folder; empty after Cancel.</summary>
        public string DisplayName = "";

        /// <summary>Full path of the chosen folder.</summary>
        public string FullName = "";

        public DialogResult ShowDialog()
        {
            DisplayName = "";
            FullName = "";
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = Title;
                dialog.ShowNewFolderButton = false;
                Control owner = Control.FromHandle(hwndOwner);
                DialogResult result = owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();
                if (result == DialogResult.OK && dialog.SelectedPath != "")
                {
                    FullName = dialog.SelectedPath;
                    DisplayName = Path.GetFileName(FullName.TrimEnd(Path.DirectorySeparatorChar));
                    if (DisplayName == "")
                        DisplayName = FullName;
                }
                return result;
            }
        }

        /// <summary>The OK button of FolderBrowserDialog cannot be relabelled, so its own text stays.</summary>
        public void SetOkText(IntPtr hwnd, string text)
        {
        }
    }

    public static class ShellGUIDs
    {
        public static Guid IID_IFolderFilterSite = new Guid("C0A651F5-B48B-11d2-B5ED-006097C686F6");
    }

    public static class ShellFunctions
    {
        public static Type GetFolderFilterSiteType()
        {
            return typeof(IFolderFilterSite);
        }
    }

    [ComImport]
    [Guid("C0A651F5-B48B-11d2-B5ED-006097C686F6")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFolderFilterSite
    {
        void SetFilter([MarshalAs(UnmanagedType.IUnknown)] object punk);
    }

    /// <summary>The folder filter the dialog is given: the file extensions to show.</summary>
    public class FilterByExtension
    {
        public string[] ValidExtension;
    }
}
