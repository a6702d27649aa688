using System;
using Neodynamic.SDK;

namespace GardeTia.Template
{
    public class ElementEventArgs : EventArgs
    {
        private Element element;

        /// <summary>
        /// A null element means that none is selected.
        /// </summary>
        public ElementEventArgs(Element element)
        {
            this.element = element;
        }

        public Element Element
        {
            get { return element; }
        }
    }
}
