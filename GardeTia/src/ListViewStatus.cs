/*
 * Reads and writes the third-column text and the checked state of rows in one shared ListView,
 * addressed by row index. Each method checks whether it is off the UI thread and, if so, re-enters
 * itself through Invoke so the control is only touched on the thread that owns it.
 */
using System.Windows.Forms;

namespace GardeTia
{
    public static class ListViewStatus
    {
        private delegate string GetStatusDelegate(int index);
        private delegate void SetStatusDelegate(int index, string message);
        private delegate void SetCheckedDelegate(int index, bool check);
        /// <summary>
        /// Must be assigned before any method is called, since every method dereferences it.
        /// </summary>
        public static ListView ListView;

        public static string GetStatus(int index)
        {
            //not all callers are UI thread capable
            if (ListView.InvokeRequired)
            {
                // Invoke blocks until the UI thread reruns GetStatus, where InvokeRequired is
                // false, and hands back its string.
                return (string)ListView.Invoke(new GetStatusDelegate(GetStatus), index);
            }
            lock (ListView)
            {
                // SubItems[2] is the third column; an index outside Items throws.
                return ListView.Items[index].SubItems[2].Text;
            }
        }

        public static void SetStatus(int index, string message)
        {
            if (ListView.InvokeRequired)
            {
                // Returning after Invoke keeps the update from also running on the calling thread.
                ListView.Invoke(new SetStatusDelegate(SetStatus), index, message);
                return;
            }
            lock (ListView)
            {
                ListView.Items[index].SubItems[2].Text = message;
            }
        }
        
        public static void SetChecked(int index, bool check)
        {
            if (ListView.InvokeRequired)
            {
                ListView.Invoke(new SetCheckedDelegate(SetChecked), index, check);
                return;
            }
            ListView.Items[index].Checked = check;
        }

    }
}
