using System;
using System.Windows.Forms;

namespace GardeTia.Template
{
    public class ChangeMouseEventArgs : EventArgs
    {
        private Cursor cursor;

        public ChangeMouseEventArgs(Cursor cursor)
        {
            this.cursor = cursor;
        }

        public Cursor Cursor
        {
            get { return cursor; }
        }
    }
}
