/*
 * Builds a fixed-size dialog with five labelled text boxes for host, port, user, password and
 * folder, plus OK and Cancel buttons that close it with the matching DialogResult. The boxes are
 * public, so code outside the form can read what was typed. The port starts at 21 and the password
 * is masked.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GardeTia.Windows.Forms
{
    /// <summary>
    /// Asks for the FTP server, login and folder to open.
    /// </summary>
    public class frmOpenFTP : Form
    {
        public TextBox txtUser = new TextBox();
        public TextBox txtPassword = new TextBox();
        public TextBox txtHost = new TextBox();
        public TextBox txtPort = new TextBox();
        public TextBox txtFolder = new TextBox();

        public frmOpenFTP()
        {
            // Every ampersand is removed, since the menu caption's mnemonic mark would otherwise
            // show literally in the title bar.
            Text = AppConfig.L["MAIN_MENU_FILE_OPEN_FTP"].Replace("&", "");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 190);
            txtPort.Text = "21";
            txtPassword.UseSystemPasswordChar = true;

            string[] labels = { "Host", "Port", "User", "Password", "Folder" };
            TextBox[] boxes = { txtHost, txtPort, txtUser, txtPassword, txtFolder };
            // Row i sits 28 pixels below row i-1, and its label is 3 pixels lower than its box so
            // the text lines up. For example, row 2 (User) puts the label at y 69 and the box at y
            // 66.
            for (int i = 0; i < boxes.Length; i++)
            {
                Controls.Add(new Label { Text = labels[i], Location = new Point(10, 13 + i * 28), AutoSize = true });
                boxes[i].Location = new Point(90, 10 + i * 28);
                boxes[i].Width = 200;
                Controls.Add(boxes[i]);
            }

            Button btnOK = new Button { Text = AppConfig.L["OK"], DialogResult = DialogResult.OK, Location = new Point(134, 155) };
            Button btnCancel = new Button { Text = AppConfig.L["CANCEL"], DialogResult = DialogResult.Cancel, Location = new Point(215, 155) };
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            // Enter presses OK and Esc presses Cancel, each closing the dialog with its
            // DialogResult.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}
