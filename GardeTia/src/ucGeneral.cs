using System.Windows.Forms;

namespace GardeTia {
    /// <summary>
    /// Options › General: the player model, the update check at startup and the length of the
    /// open-recent list. frmSettings2 reads the controls back on OK.
    /// </summary>
    public partial class ucGeneral : UserControl {

        private Settings s = AppConfig.Instance.Settings;

        public ucGeneral() {
            InitializeComponent();
            // The items are Model objects (frmSettings2 casts SelectedItem), shown by their names.
            foreach (Model m in AppConfig.Instance.Models) {
                cbModel.Items.Add(m);
                if (string.Compare(m.Name, s.Model, true) == 0) {
                    cbModel.SelectedItem = m;
                }
            }
            if (cbModel.SelectedIndex < 0 && cbModel.Items.Count > 0) {
                cbModel.SelectedIndex = 0;
            }
            chkCheckForUpdatesAtStartup.Checked = s.checkForUpdatesAtStartup;
            txtOpenRecentlyList.Text = s.KeepOpenRecentList.ToString();
        }

        /// <summary>
        /// Only digits can be typed, since frmSettings2 converts the text to a number.
        /// </summary>
        private void txtOpenRecentlyList_KeyPress(object sender, KeyPressEventArgs e) {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar)) {
                e.Handled = true;
            }
        }

    }
}
