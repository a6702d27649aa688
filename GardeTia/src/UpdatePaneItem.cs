/*
 * Builds one selectable row with a collapsed and an expanded layout. Every state setter calls
 * UpdateState, which recomputes the colour, button texts, button visibility and height, so each
 * change shows at once. Clicking anywhere on the row, tabbing into it, or pressing one of its
 * buttons raises OnSelected. A button then raises its own event afterwards. Nothing in the row
 * sets Selected itself; that is left to whoever handles OnSelected.
 */
namespace GardeTia
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// One row of UpdatePane: icon, name, version and description. The selected row shows its
    /// buttons: Install (Uninstall once installed), Enable/Disable, and Update when a newer
    /// version is published. Every event has the row as sender.
    /// </summary>
    public class UpdatePaneItem : UserControl
    {
        /// <summary>
        /// The collapsed height of 40 fits the 32-pixel icon at y 4. The expanded height of 66 adds
        /// the button row: buttons at y 38 that are 23 high end at 61.
        /// </summary>
        private const int HeightCollapsed = 40;
        private const int HeightExpanded = 66;

        private PictureBox picIcon;
        private Label lblName;
        private Label lblVersion;
        private Label lblDescription;
        private Button btnEnable;
        private Button btnInstall;
        private Button btnUpdate;

        private bool isUpdatable;
        private bool isNew;
        private bool isEnabled = true;
        private bool canEnable = true;
        private bool selected;
        /// <summary>
        /// The row only carries this value for the event handlers and never reads it itself.
        /// </summary>
        private UpdateItem updateInfo;

        public event EventHandler OnSelected;
        public event EventHandler OnEnableClick;
        public event EventHandler OnInstallClick;
        public event EventHandler OnUpdateClick;

        public UpdatePaneItem(string name, string version, string description, Image icon)
        {
            // The labels and buttons are created in InitializeComponent, so it must run before any
            // text is set.
            this.InitializeComponent();
            this.lblName.Text = name;
            this.lblVersion.Text = version;
            this.lblDescription.Text = description;
            this.ImageIcon = icon;
            // Applies the defaults: not selected, so the row is white, 40 high, and shows no
            // buttons.
            this.UpdateState();
        }

        /// <summary>
        /// iconFile "" (or a missing file) shows no icon.
        /// </summary>
        public UpdatePaneItem(string name, string version, string description, string iconFile)
            : this(name, version, description, LoadIcon(iconFile))
        {
        }

        private static Image LoadIcon(string iconFile)
        {
            // An empty path or a missing file yields null, which leaves the PictureBox blank.
            if (string.IsNullOrEmpty(iconFile) || !File.Exists(iconFile))
            {
                return null;
            }
            // A copy, so the file is not kept open.
            using (Image img = Image.FromFile(iconFile))
            {
                return new Bitmap(img);
            }
        }

        public bool IsUpdatable
        {
            get { return this.isUpdatable; }
            set { this.isUpdatable = value; this.UpdateState(); }
        }

        public bool IsNew
        {
            get { return this.isNew; }
            set { this.isNew = value; this.UpdateState(); }
        }

        public bool IsEnabled
        {
            get { return this.isEnabled; }
            set { this.isEnabled = value; this.UpdateState(); }
        }

        /// <summary>
        /// False for a row with nothing to switch on or off (a language): it offers no Enable/Disable button.
        /// </summary>
        public bool CanEnable
        {
            get { return this.canEnable; }
            set { this.canEnable = value; this.UpdateState(); }
        }

        public bool Selected
        {
            get { return this.selected; }
            set { this.selected = value; this.UpdateState(); }
        }

        /// <summary>
        /// Unlike the flag setters, this setter does not call UpdateState; it only swaps the image.
        /// </summary>
        public Image ImageIcon
        {
            get { return this.picIcon.Image; }
            set { this.picIcon.Image = value; }
        }

        public UpdateItem UpdateInfo
        {
            get { return this.updateInfo; }
            set { this.updateInfo = value; }
        }

        private void UpdateState()
        {
            this.SuspendLayout();
            this.BackColor = this.selected ? Color.LightSteelBlue : Color.White;
            this.btnInstall.Text = this.isNew ? AppConfig.L["UPDATER_INSTALL"] : AppConfig.L["UPDATER_UNINSTALL"];
            this.btnEnable.Text = this.isEnabled ? "Disable" : "Enable";
            this.btnInstall.Visible = this.selected;
            // For example, a selected, installed row with CanEnable true shows Install and
            // Enable/Disable. A selected new row shows only Install, plus Update when IsUpdatable
            // is true.
            this.btnEnable.Visible = this.selected && !this.isNew && this.canEnable;
            this.btnUpdate.Visible = this.selected && this.isUpdatable;
            this.Height = this.selected ? HeightExpanded : HeightCollapsed;
            this.ResumeLayout();
        }

        private void RaiseSelected()
        {
            if (this.OnSelected != null)
            {
                this.OnSelected(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Focus follows the selection so that keys reach the row afterwards.
        /// </summary>
        private void Item_MouseDown(object sender, MouseEventArgs e)
        {
            this.RaiseSelected();
            this.Focus();
        }

        /// <summary>
        /// Enter covers selecting the row by keyboard, when focus tabs into it.
        /// </summary>
        private void Item_Enter(object sender, EventArgs e)
        {
            this.RaiseSelected();
        }

        /// <summary>
        /// Forwards key presses from a focused button to the row's own KeyDown, so handlers
        /// attached to the row still see them.
        /// </summary>
        private void Button_KeyDown(object sender, KeyEventArgs e)
        {
            this.OnKeyDown(e);
        }

        /// <summary>
        /// The row is selected before the action is raised, so the handler acts on the row that was
        /// just selected.
        /// </summary>
        private void btnEnable_Click(object sender, EventArgs e)
        {
            this.RaiseSelected();
            if (this.OnEnableClick != null)
            {
                this.OnEnableClick(this, e);
            }
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            this.RaiseSelected();
            if (this.OnInstallClick != null)
            {
                this.OnInstallClick(this, e);
            }
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            this.RaiseSelected();
            if (this.OnUpdateClick != null)
            {
                this.OnUpdateClick(this, e);
            }
        }

        private void InitializeComponent()
        {
            this.picIcon = new PictureBox();
            this.lblName = new Label();
            this.lblVersion = new Label();
            this.lblDescription = new Label();
            this.btnEnable = new Button();
            this.btnInstall = new Button();
            this.btnUpdate = new Button();
            ((System.ComponentModel.ISupportInitialize)this.picIcon).BeginInit();
            this.SuspendLayout();
            this.picIcon.Location = new Point(4, 4);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new Size(32, 32);
            this.picIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            this.picIcon.TabStop = false;
            this.picIcon.MouseDown += new MouseEventHandler(this.Item_MouseDown);
            this.lblName.AutoSize = true;
            this.lblName.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblName.Location = new Point(42, 4);
            this.lblName.Name = "lblName";
            this.lblName.MouseDown += new MouseEventHandler(this.Item_MouseDown);
            this.lblVersion.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblVersion.Location = new Point(288, 4);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new Size(100, 14);
            this.lblVersion.TextAlign = ContentAlignment.TopRight;
            this.lblVersion.MouseDown += new MouseEventHandler(this.Item_MouseDown);
            this.lblDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblDescription.AutoEllipsis = true;
            this.lblDescription.Location = new Point(42, 20);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new Size(346, 14);
            this.lblDescription.MouseDown += new MouseEventHandler(this.Item_MouseDown);
            this.btnEnable.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnEnable.BackColor = SystemColors.Control;
            this.btnEnable.Location = new Point(144, 38);
            this.btnEnable.Name = "btnEnable";
            this.btnEnable.Size = new Size(80, 23);
            this.btnEnable.TabIndex = 0;
            this.btnEnable.Click += new EventHandler(this.btnEnable_Click);
            this.btnEnable.KeyDown += new KeyEventHandler(this.Button_KeyDown);
            this.btnInstall.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnInstall.BackColor = SystemColors.Control;
            this.btnInstall.Location = new Point(226, 38);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new Size(80, 23);
            this.btnInstall.TabIndex = 1;
            this.btnInstall.Click += new EventHandler(this.btnInstall_Click);
            this.btnInstall.KeyDown += new KeyEventHandler(this.Button_KeyDown);
            this.btnUpdate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnUpdate.BackColor = SystemColors.Control;
            this.btnUpdate.Location = new Point(308, 38);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new Size(80, 23);
            this.btnUpdate.TabIndex = 2;
            this.btnUpdate.Text = AppConfig.L["UPDATER_UPDATE"];
            this.btnUpdate.Click += new EventHandler(this.btnUpdate_Click);
            this.btnUpdate.KeyDown += new KeyEventHandler(this.Button_KeyDown);
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.btnEnable);
            this.Controls.Add(this.btnInstall);
            this.Controls.Add(this.btnUpdate);
            this.BackColor = Color.White;
            this.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Size = new Size(392, HeightCollapsed);
            this.TabStop = true;
            this.MouseDown += new MouseEventHandler(this.Item_MouseDown);
            this.Enter += new EventHandler(this.Item_Enter);
            ((System.ComponentModel.ISupportInitialize)this.picIcon).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
