using System.Windows.Forms;

namespace GardeTia
{
    /// <summary>
    /// Shows the wait cursor while a long job runs.
    /// </summary>
    public static class HourGlass
    {
        public static bool Enabled
        {
            set
            {
                Application.UseWaitCursor = value;
                Cursor.Current = value ? Cursors.WaitCursor : Cursors.Default;
            }
        }
    }
}
