using Neodynamic.SDK;

namespace GardeTia.Template
{
    /// <summary>
    /// Picks the kind of action to add to the selected element.
    /// </summary>
    public class frmAddAction : frmTypeList
    {
        public System.Windows.Forms.ListView Actions;

        public frmAddAction()
            : base(typeof(Action), "Add Action")
        {
            Actions = List;
        }
    }
}
