using Neodynamic.SDK;

namespace GardeTia.Template
{
    /// <summary>
    /// Picks the kind of element to add to the template.
    /// </summary>
    public class frmAddElement : frmTypeList
    {
        public System.Windows.Forms.ListView Elements;

        public frmAddElement()
            : base(typeof(Element), "Add Element")
        {
            Elements = List;
        }
    }
}
