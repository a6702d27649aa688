/*
 * A dockable tree of folders that drives directory navigation. Connect adds a root node, and
 * selecting any node raises DirectoryChanged with the full path held in the node's Tag. AddNodes
 * and AddNode fill in children under whichever node is currently selected. SelectNode moves the
 * selection to match a path chosen elsewhere. Closing by the user only hides the panel.
 */
namespace GardeTia
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using GardeTia.Common;
    using WeifenLuo.WinFormsUI.Docking;

    public class frmWindowsExplorer : DockContent {
       private IContainer components;
       public event EventHandler<ChangeDirectoryEventArgs> DirectoryChanged;
       private ImageList imageList;
       private TreeView tree;

       public frmWindowsExplorer() {
          this.InitializeComponent();
          this.SetLanguage();
       }

       /// <summary>
       /// Adds one child under the selected node and expands it, so a node must be selected. Image
       /// 0 is the closed folder and image 1 the open folder shown while the node is selected.
       /// </summary>
       public void AddNode(ListingObject Directory) {
          TreeNode node = new TreeNode(Directory.Name);
          node.ImageIndex = 0;
          node.SelectedImageIndex = 1;
          node.Tag = Directory.FullName;
          this.tree.SelectedNode.Nodes.Add(node);
          this.tree.SelectedNode.Expand();
       }

       /// <summary>
       /// Replaces the selected node's children with only the directory entries from the list.
       /// BeginUpdate and EndUpdate make the tree redraw once.
       /// </summary>
       public void AddNodes(List<ListingObject> Directories) {
          this.tree.BeginUpdate();
          this.tree.SelectedNode.Nodes.Clear();
          foreach (ListingObject obj in Directories) {
             if (obj.IsDirectory) {
                TreeNode node = new TreeNode(obj.Name);
                node.ImageIndex = 0;
                node.SelectedImageIndex = 1;
                node.Tag = obj.FullName;
                this.tree.SelectedNode.Nodes.Add(node);
             }
          }
          this.tree.SelectedNode.Expand();
          this.tree.EndUpdate();
       }

       public void Clear() {
          this.tree.Nodes.Clear();
          this.tree.Refresh();
       }

       /// <summary>
       /// The node's Tag holds the same path, which tree_AfterSelect reports when the root is
       /// selected.
       /// </summary>
       public void Connect(string Path) {
          this.tree.BeginUpdate();
          TreeNode root = new TreeNode(Path);
          root.Tag = Path;
          this.tree.Nodes.Add(root);
          this.tree.EndUpdate();
       }

       protected override void Dispose(bool disposing) {
          if (disposing && (this.components != null)) {
             this.components.Dispose();
          }
          base.Dispose(disposing);
       }

       /// <summary>
       /// A close by the user is cancelled and the panel hidden, so it keeps its tree and can be
       /// shown again. Other close reasons proceed.
       /// </summary>
       private void frmWindowsExplorer_FormClosing(object sender, FormClosingEventArgs e) {
          if (e.CloseReason == CloseReason.UserClosing) {
             e.Cancel = true;
             base.Hide();
          }
       }

       private void InitializeComponent() {
          this.components = new Container();
          ComponentResourceManager resources = new ComponentResourceManager(typeof(frmWindowsExplorer));
          this.tree = new TreeView();
          this.imageList = new ImageList(this.components);
          base.SuspendLayout();
          this.tree.Dock = DockStyle.Fill;
          this.tree.HideSelection = false;
          this.tree.ImageIndex = 0;
          this.tree.ImageList = this.imageList;
          this.tree.Location = new Point(0, 0);
          this.tree.Name = "tree";
          this.tree.SelectedImageIndex = 0;
          this.tree.Size = new Size(154, 428);
          this.tree.TabIndex = 1;
          this.tree.AfterSelect += new TreeViewEventHandler(this.tree_AfterSelect);
          this.imageList.Images.AddRange(new Image[] { (Image)resources.GetObject("XP Folder Close.ico"), (Image)resources.GetObject("XP Folder Open.ico") });
          this.imageList.TransparentColor = Color.Transparent;
          this.imageList.Images.SetKeyName(0, "XP Folder Close.ico");
          this.imageList.Images.SetKeyName(1, "XP Folder Open.ico");
          base.AutoScaleDimensions = new SizeF(6f, 13f);
          base.AutoScaleMode = AutoScaleMode.Font;
          base.ClientSize = new Size(154, 428);
          base.Controls.Add(this.tree);
          base.DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight;
          this.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
          base.Icon = (Icon) resources.GetObject("$this.Icon");
          base.Name = "frmWindowsExplorer";
          this.Text = "Windows Explorer";
          base.FormClosing += new FormClosingEventHandler(this.frmWindowsExplorer_FormClosing);
          base.ResumeLayout(false);
       }

       public void SelectNode(object sender, string Directory) {
          // The current folder itself (Refresh) is loaded again.
          if (string.Compare(Directory, (string) this.tree.SelectedNode.Tag, true) == 0) {
             // Setting SelectedNode to the node already selected raises no AfterSelect, so the
             // handler is called directly.
             this.tree_AfterSelect(this, new TreeViewEventArgs(this.tree.SelectedNode));
             return;
          }
          // Paths are compared ignoring case, and only the selected node's direct children are
          // searched.
          foreach (TreeNode node in this.tree.SelectedNode.Nodes) {
             if (string.Compare(Directory, (string) node.Tag, true) == 0) {
                this.tree.SelectedNode = node;
                return;
             }
          }
          // Any other path is taken as a step up to the parent. Changing SelectedNode raises
          // AfterSelect and so DirectoryChanged.
          this.tree.SelectedNode = this.tree.SelectedNode.Parent;
       }

       /// <summary>
       /// With no root connected, this does nothing.
       /// </summary>
       public void SelectRoot() {
          if (this.tree.Nodes.Count > 0) {
             this.tree.SelectedNode = this.tree.Nodes[0];
          }
       }

       public void SetLanguage() {
          this.Text = AppConfig.L["MAIN_MENU_VIEW_WINDOWS_EXPLORER"];
       }

       private void tree_AfterSelect(object sender, TreeViewEventArgs e) {
          if (this.DirectoryChanged != null) {
             this.DirectoryChanged(this, new ChangeDirectoryEventArgs((string) e.Node.Tag));
          }
       }

    }
}
