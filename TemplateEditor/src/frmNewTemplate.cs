using System;
using System.Drawing;
using System.Windows.Forms;

namespace GardeTia.Template
{
    /// <summary>
    /// Asks for the name (the template's folder), the canvas size and the kind of a new template.
    /// </summary>
    public class frmNewTemplate : Form
    {
        public TextBox txtName = new TextBox();
        public NumericUpDown numWidth = new NumericUpDown();
        public NumericUpDown numHeight = new NumericUpDown();
        public ComboBox cboType = new ComboBox();

        public frmNewTemplate()
        {
            Text = "New Template";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 160);
            numWidth.Maximum = numHeight.Maximum = 4096;
            numWidth.Minimum = numHeight.Minimum = 1;
            numWidth.Value = 1280;
            numHeight.Value = 720;
            cboType.DropDownStyle = ComboBoxStyle.DropDownList;
            cboType.Items.AddRange(new object[] { TemplateType.Movie, TemplateType.Music });
            cboType.SelectedIndex = 0;

            string[] labels = { "Name", "Width", "Height", "Type" };
            Control[] boxes = { txtName, numWidth, numHeight, cboType };
            for (int i = 0; i < boxes.Length; i++)
            {
                Controls.Add(new Label { Text = labels[i], Location = new Point(10, 13 + i * 28), AutoSize = true });
                boxes[i].Location = new Point(90, 10 + i * 28);
                boxes[i].Width = 200;
                Controls.Add(boxes[i]);
            }

            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(134, 125), Enabled = false };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(215, 125) };
            // The name becomes a folder name.
            txtName.TextChanged += delegate
            {
                btnOK.Enabled = txtName.Text.Trim().Length > 0 && txtName.Text.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0;
            };
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}
