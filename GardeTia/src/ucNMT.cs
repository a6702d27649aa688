/*
 * Lets the user view and edit the list of NMT root paths. The list starts from the shared Settings
 * and is changed through the add dialog and the remove button. frmSettings2's OK handler copies
 * the rows back into Settings; nothing here writes to them.
 */
using System;
using System.Windows.Forms;

namespace GardeTia {
    public partial class ucNMT : UserControl {

        private Settings s = AppConfig.Instance.Settings;

        public ucNMT() {
            InitializeComponent();
            SetLanguage();
            foreach (string rootPath in s.nmtRootPaths) {
                lstDevices.Items.Add(rootPath);
            }
            CheckButtonState();
        }

        private void SetLanguage() {
            gbRootPaths.Text = AppConfig.L["OPTIONS_NMT_ROOT_PATHS"];
        }

        /// <summary>
        /// The path is added exactly as typed, so empty or duplicate entries are kept.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e) {
            frmNMTAddRootPath dlg = new frmNMTAddRootPath();
            if (dlg.ShowDialog(this) == DialogResult.OK) {
                lstDevices.Items.Add(dlg.txtRootPath.Text);
            }
        }

        /// <summary>
        /// Remove is enabled only while a row is selected and MultiSelect is off, so
        /// SelectedItems[0] is that single row.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e) {
            lstDevices.Items.RemoveAt(lstDevices.SelectedItems[0].Index);
        }

        private void lstDevices_SelectedIndexChanged(object sender, EventArgs e) {
            CheckButtonState();
        }

        /// <summary>
        /// This is also called from the constructor, so Remove starts disabled while nothing is
        /// selected.
        /// </summary>
        private void CheckButtonState() {
            btnRemove.Enabled = (lstDevices.SelectedItems.Count == 0) ? false : true;
        }

    }
}
