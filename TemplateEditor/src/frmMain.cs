/*
 * Hosts one TemplateEditor document and one Toolbox in a dock panel, with File and View menus that
 * drive the editor. New, Open and Save each call into the editor and then UpdateTitle, and the
 * editor's DocumentDirty event calls UpdateTitle too. UpdateTitle is the one place that syncs the
 * window caption, the tab text, the Save item and the toolbox's enabled state with the editor's
 * file name and dirty flag.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace GardeTia.Template
{
    /// <summary>
    /// The template editor's window: one TemplateEditor document and the Toolbox in a DockPanel.
    /// New templates go to &lt;program folder&gt;/Templates/Movie|Music/&lt;name&gt;/template.xml, where GardeTia reads them.
    /// </summary>
    public class frmMain : Form
    {
        private DockPanel dockPanel;
        private MenuStrip menu;
        private ToolStripMenuItem mnuFile;
        private ToolStripMenuItem mnuNew;
        private ToolStripMenuItem mnuOpen;
        private ToolStripMenuItem mnuSave;
        private ToolStripMenuItem mnuExit;
        private ToolStripMenuItem mnuView;
        private ToolStripMenuItem mnuViewToolbox;
        private TemplateEditor editor = new TemplateEditor();
        private Toolbox toolbox = new Toolbox();

        public frmMain()
        {
            InitializeComponent();

            editor.SetToolbox(toolbox);
            editor.NoCoverFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Icons", "NoCover.png");
            editor.DocumentDirty += new EventHandler<DirtyEventArgs>(editor_DocumentDirty);
            editor.CloseButtonVisible = false;
            // Closing the toolbox only hides it, so the same instance can be shown again from View
            // > Toolbox.
            toolbox.HideOnClose = true;
            editor.Show(dockPanel, DockState.Document);
            toolbox.Show(dockPanel, DockState.DockRight);
            // Runs last so that Save and the toolbox start enabled only if the editor already has
            // a file name.
            UpdateTitle();
        }

        public static string PathTemplates
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates"); }
        }

        private void UpdateTitle()
        {
            // The name shown is the template's folder, not the file:
            // ".../Templates/Movie/Dark/template.xml" gives "Dark". An empty FileName means no
            // template is open, which disables Save and the toolbox.
            string name = editor.FileName.Length > 0 ? Path.GetFileName(Path.GetDirectoryName(editor.FileName)) : string.Empty;
            editor.Text = name;
            Text = "Template Editor" + (name.Length > 0 ? " - " + name : "") + (editor.IsDirty ? " *" : "");
            mnuSave.Enabled = name.Length > 0;
            toolbox.Enabled = name.Length > 0;
        }

        private void editor_DocumentDirty(object sender, DirtyEventArgs e)
        {
            UpdateTitle();
        }

        private void mnuNew_Click(object sender, EventArgs e)
        {
            frmNewTemplate dlg = new frmNewTemplate();
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;

            // Type "Movie" and name " Dark " give Templates/Movie/Dark/template.xml. The same
            // SelectedItem is cast to TemplateType below, so the combo's items must be
            // TemplateType values.
            string file = Path.Combine(PathTemplates, dlg.cboType.SelectedItem.ToString(), dlg.txtName.Text.Trim(), "template.xml");
            // The prompt appears only when the file already exists, and any answer but Yes
            // cancels.
            if (File.Exists(file) && MessageBox.Show(this, "Replace the template " + dlg.txtName.Text.Trim() + "?", Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            editor.NewTemplate(file, (int)dlg.numWidth.Value, (int)dlg.numHeight.Value, (TemplateType)dlg.cboType.SelectedItem);
            UpdateTitle();
        }

        private void mnuOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Template (template.xml)|template.xml|XML files (*.xml)|*.xml";
            dlg.InitialDirectory = PathTemplates;
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;

            editor.LoadTemplate(dlg.FileName);
            UpdateTitle();
        }

        private void mnuSave_Click(object sender, EventArgs e)
        {
            editor.SaveTemplate();
            UpdateTitle();
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void mnuViewToolbox_Click(object sender, EventArgs e)
        {
            toolbox.Show(dockPanel);
        }

        private void InitializeComponent()
        {
            DockPanelSkin dockPanelSkin1 = new DockPanelSkin();
            AutoHideStripSkin autoHideStripSkin1 = new AutoHideStripSkin();
            DockPanelGradient dockPanelGradient1 = new DockPanelGradient();
            TabGradient tabGradient1 = new TabGradient();
            DockPaneStripSkin dockPaneStripSkin1 = new DockPaneStripSkin();
            DockPaneStripGradient dockPaneStripGradient1 = new DockPaneStripGradient();
            TabGradient tabGradient2 = new TabGradient();
            DockPanelGradient dockPanelGradient2 = new DockPanelGradient();
            TabGradient tabGradient3 = new TabGradient();
            DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new DockPaneStripToolWindowGradient();
            TabGradient tabGradient4 = new TabGradient();
            TabGradient tabGradient5 = new TabGradient();
            DockPanelGradient dockPanelGradient3 = new DockPanelGradient();
            TabGradient tabGradient6 = new TabGradient();
            TabGradient tabGradient7 = new TabGradient();
            this.menu = new MenuStrip();
            this.mnuFile = new ToolStripMenuItem();
            this.mnuNew = new ToolStripMenuItem();
            this.mnuOpen = new ToolStripMenuItem();
            this.mnuSave = new ToolStripMenuItem();
            this.mnuExit = new ToolStripMenuItem();
            this.mnuView = new ToolStripMenuItem();
            this.mnuViewToolbox = new ToolStripMenuItem();
            this.dockPanel = new DockPanel();
            this.menu.SuspendLayout();
            this.SuspendLayout();
            // 
            // menu
            // 
            this.menu.Items.AddRange(new ToolStripItem[] { this.mnuFile, this.mnuView });
            this.menu.Name = "menu";
            this.mnuFile.DropDownItems.AddRange(new ToolStripItem[] { this.mnuNew, this.mnuOpen, this.mnuSave, new ToolStripSeparator(), this.mnuExit });
            this.mnuFile.Text = "&File";
            this.mnuNew.Text = "&New...";
            this.mnuNew.ShortcutKeys = Keys.Control | Keys.N;
            this.mnuNew.Click += new EventHandler(this.mnuNew_Click);
            this.mnuOpen.Text = "&Open...";
            this.mnuOpen.ShortcutKeys = Keys.Control | Keys.O;
            this.mnuOpen.Click += new EventHandler(this.mnuOpen_Click);
            this.mnuSave.Text = "&Save";
            this.mnuSave.ShortcutKeys = Keys.Control | Keys.S;
            this.mnuSave.Click += new EventHandler(this.mnuSave_Click);
            this.mnuExit.Text = "E&xit";
            this.mnuExit.Click += new EventHandler(this.mnuExit_Click);
            this.mnuView.DropDownItems.AddRange(new ToolStripItem[] { this.mnuViewToolbox });
            this.mnuView.Text = "&View";
            this.mnuViewToolbox.Text = "&Toolbox";
            this.mnuViewToolbox.Click += new EventHandler(this.mnuViewToolbox_Click);
            // 
            // dockPanel (the skin of GardeTia's main window)
            // 
            this.dockPanel.Dock = DockStyle.Fill;
            this.dockPanel.DockBackColor = SystemColors.Control;
            this.dockPanel.DocumentStyle = DocumentStyle.DockingSdi;
            this.dockPanel.Name = "dockPanel";
            dockPanelGradient1.EndColor = SystemColors.ControlLight;
            dockPanelGradient1.StartColor = SystemColors.ControlLight;
            autoHideStripSkin1.DockStripGradient = dockPanelGradient1;
            tabGradient1.EndColor = SystemColors.Control;
            tabGradient1.StartColor = SystemColors.Control;
            tabGradient1.TextColor = SystemColors.ControlDarkDark;
            autoHideStripSkin1.TabGradient = tabGradient1;
            dockPanelSkin1.AutoHideStripSkin = autoHideStripSkin1;
            tabGradient2.EndColor = SystemColors.ControlLightLight;
            tabGradient2.StartColor = SystemColors.ControlLightLight;
            tabGradient2.TextColor = SystemColors.ControlText;
            dockPaneStripGradient1.ActiveTabGradient = tabGradient2;
            dockPanelGradient2.EndColor = SystemColors.Control;
            dockPanelGradient2.StartColor = SystemColors.Control;
            dockPaneStripGradient1.DockStripGradient = dockPanelGradient2;
            tabGradient3.EndColor = SystemColors.ControlLight;
            tabGradient3.StartColor = SystemColors.ControlLight;
            tabGradient3.TextColor = SystemColors.ControlText;
            dockPaneStripGradient1.InactiveTabGradient = tabGradient3;
            dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient1;
            tabGradient4.EndColor = SystemColors.ActiveCaption;
            tabGradient4.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient4.StartColor = SystemColors.GradientActiveCaption;
            tabGradient4.TextColor = SystemColors.ActiveCaptionText;
            dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient4;
            tabGradient5.EndColor = SystemColors.Control;
            tabGradient5.StartColor = SystemColors.Control;
            tabGradient5.TextColor = SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient5;
            dockPanelGradient3.EndColor = SystemColors.ControlLight;
            dockPanelGradient3.StartColor = SystemColors.ControlLight;
            dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient3;
            tabGradient6.EndColor = SystemColors.GradientInactiveCaption;
            tabGradient6.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient6.StartColor = SystemColors.GradientInactiveCaption;
            tabGradient6.TextColor = SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient6;
            tabGradient7.EndColor = Color.Transparent;
            tabGradient7.StartColor = Color.Transparent;
            tabGradient7.TextColor = SystemColors.ControlDarkDark;
            dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient7;
            dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
            dockPanelSkin1.DockPaneStripSkin = dockPaneStripSkin1;
            this.dockPanel.Theme = new SkinTheme(dockPanelSkin1);
            // 
            // frmMain
            // 
            this.ClientSize = new Size(1000, 640);
            this.Controls.Add(this.dockPanel);
            this.Controls.Add(this.menu);
            this.MainMenuStrip = this.menu;
            this.Name = "frmMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.menu.ResumeLayout(false);
            this.menu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
