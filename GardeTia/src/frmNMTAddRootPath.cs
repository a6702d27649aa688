using System;
using System.Windows.Forms;

namespace GardeTia {
    /// <summary>
    /// Asks for one NMT root path (the path under which the player sees the collection); ucNMT
    /// reads txtRootPath after OK.
    /// </summary>
    public partial class frmNMTAddRootPath : Form {

        public frmNMTAddRootPath() {
            InitializeComponent();
            this.Text = AppConfig.L["OPTIONS_NMT_ROOT_PATHS"];
            btnOK.Text = AppConfig.L["OK"];
            btnCancel.Text = AppConfig.L["CANCEL"];
            btnOK.Enabled = false;
        }

        private void txtRootPath_TextChanged(object sender, EventArgs e) {
            btnOK.Enabled = txtRootPath.Text.Trim().Length > 0;
        }

    }
}
