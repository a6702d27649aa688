using System;

namespace GardeTia.Template
{
    public class DirtyEventArgs : EventArgs
    {
        private bool isDirty;

        public DirtyEventArgs(bool isDirty)
        {
            this.isDirty = isDirty;
        }

        public bool IsDirty
        {
            get { return isDirty; }
        }
    }
}
