/*
 * Keeps an editing panel's element list, property grids and action list in step with an
 * ImageDraw's Elements collection and each Element's Actions. RefreshToolbox has to run first: it
 * stores the image that the element handlers read and change, fills the list and selects the first
 * row. Each row's Tag holds the Element or Action it shows, so a selection puts that object into a
 * PropertyGrid. The add, remove and move handlers change both the rows and the SDK collection, and
 * a move rebuilds the collection from row order. After an edit the panel raises RenderImage and
 * then MakeDirty, in that order.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Neodynamic.SDK;
using Action = Neodynamic.SDK.Action;

namespace GardeTia.Template
{
    /// <summary>
    /// Dockable panel that edits the elements of an ImageDraw and each element's actions. Each
    /// change raises MakeDirty and RenderImage.
    /// </summary>
    public class Toolbox : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        /// <summary>
        /// Grid for the selected element. btnActionRemove also reads its SelectedObject to find the
        /// element that owns the action being removed.
        /// </summary>
        private PropertyGrid props;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Each row's Tag holds an Element, and row order matches image.Elements. This public field
        /// is also passed by ref to MoveListViewItem.
        /// </summary>
        public ListView Elements;
        private ColumnHeader colName;
        private Label label1;
        private SplitContainer container;
        private Button btnElementRemove;
        private Button btnElementAdd;
        private Button btnElementMoveDown;
        private Button btnElementMoveUp;
        private ColumnHeader colType;
        private Button btnActionRemove;
        private Button btnActionAdd;
        private Button btnActionMoveDown;
        private Button btnActionMoveUp;
        private TabControl tab;
        private TabPage tabPage1;
        private TabPage tabPage2;
        /// <summary>
        /// Each row's Tag holds an Action of the element selected in Elements. The list is rebuilt
        /// whenever that selection changes.
        /// </summary>
        public ListView lstActions;
        private ColumnHeader colActionType;
        /// <summary>
        /// Grid for the selected action. It is set only by lstActions_SelectedIndexChanged and
        /// cleared on element deselection or action removal.
        /// </summary>
        private PropertyGrid actionProps;
        /// <summary>
        /// Null until RefreshToolbox is called. PopulateElementsList, element add, remove and both
        /// element move handlers dereference it.
        /// </summary>
        private ImageDraw image;

        /// <summary>
        /// Raised after elements or actions change so the host redraws the image.
        /// </summary>
        public event EventHandler RenderImage;
        /// <summary>
        /// Raised after every edit, just after RenderImage, with empty EventArgs.
        /// </summary>
        public event EventHandler MakeDirty;
        public event ElementSelectedEvent ElementSelected;
        /// <summary>
        /// Carries the element that is about to be removed. See btnElementRemove_Click for the
        /// timing.
        /// </summary>
        public event ElementRemovedEvent ElementRemoved;

        public Toolbox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the designer container when one exists, then lets the docking base class
        /// release the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a horizontal split whose fixed top panel holds the element list and
        /// its four buttons, and whose bottom panel holds the Properties and Actions tabs. It wires
        /// every grid, list and button event to the handlers below. Layout stays suspended while
        /// controls are added, so the panels lay out once at ResumeLayout.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Toolbox));
            this.props = new PropertyGrid();
            this.Elements = new ListView();
            this.colName = new ColumnHeader();
            this.colType = new ColumnHeader();
            this.label1 = new Label();
            this.container = new SplitContainer();
            this.btnElementRemove = new Button();
            this.btnElementAdd = new Button();
            this.btnElementMoveDown = new Button();
            this.btnElementMoveUp = new Button();
            this.tab = new TabControl();
            this.tabPage1 = new TabPage();
            this.tabPage2 = new TabPage();
            this.actionProps = new PropertyGrid();
            this.btnActionRemove = new Button();
            this.btnActionAdd = new Button();
            this.btnActionMoveDown = new Button();
            this.btnActionMoveUp = new Button();
            this.lstActions = new ListView();
            this.colActionType = new ColumnHeader();
            this.container.Panel1.SuspendLayout();
            this.container.Panel2.SuspendLayout();
            this.container.SuspendLayout();
            this.tab.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // props
            // 
            this.props.Dock = DockStyle.Fill;
            this.props.Location = new System.Drawing.Point(3, 3);
            this.props.Name = "props";
            this.props.Size = new System.Drawing.Size(272, 449);
            this.props.TabIndex = 1;
            this.props.PropertyValueChanged += new PropertyValueChangedEventHandler(this.props_PropertyValueChanged);
            // 
            // Elements
            // 
            this.Elements.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.Elements.Columns.AddRange(new ColumnHeader[] {
                this.colName,
                this.colType});
            this.Elements.FullRowSelect = true;
            this.Elements.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.Elements.HideSelection = false;
            this.Elements.Location = new System.Drawing.Point(4, 24);
            this.Elements.MultiSelect = false;
            this.Elements.Name = "Elements";
            this.Elements.Size = new System.Drawing.Size(250, 144);
            this.Elements.TabIndex = 3;
            this.Elements.UseCompatibleStateImageBehavior = false;
            this.Elements.View = View.Details;
            this.Elements.SelectedIndexChanged += new EventHandler(this.Elements_SelectedIndexChanged);
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 120;
            // 
            // colType
            // 
            this.colType.Text = "Type";
            this.colType.Width = 120;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Elements";
            // 
            // container
            // 
            this.container.Dock = DockStyle.Fill;
            this.container.FixedPanel = FixedPanel.Panel1;
            this.container.Location = new System.Drawing.Point(0, 0);
            this.container.Name = "container";
            this.container.Orientation = Orientation.Horizontal;
            this.container.Panel1.Controls.Add(this.btnElementRemove);
            this.container.Panel1.Controls.Add(this.btnElementAdd);
            this.container.Panel1.Controls.Add(this.btnElementMoveDown);
            this.container.Panel1.Controls.Add(this.btnElementMoveUp);
            this.container.Panel1.Controls.Add(this.label1);
            this.container.Panel1.Controls.Add(this.Elements);
            this.container.Panel2.Controls.Add(this.tab);
            this.container.Size = new System.Drawing.Size(286, 666);
            this.container.SplitterDistance = 181;
            this.container.TabIndex = 6;
            // 
            // btnElementRemove
            // 
            this.btnElementRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnElementRemove.Image = (System.Drawing.Image)resources.GetObject("btnElementRemove.Image");
            this.btnElementRemove.Location = new System.Drawing.Point(257, 96);
            this.btnElementRemove.Name = "btnElementRemove";
            this.btnElementRemove.Size = new System.Drawing.Size(24, 23);
            this.btnElementRemove.TabIndex = 10;
            this.btnElementRemove.UseVisualStyleBackColor = true;
            this.btnElementRemove.Click += new EventHandler(this.btnElementRemove_Click);
            // 
            // btnElementAdd
            // 
            this.btnElementAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnElementAdd.Image = (System.Drawing.Image)resources.GetObject("btnElementAdd.Image");
            this.btnElementAdd.Location = new System.Drawing.Point(257, 72);
            this.btnElementAdd.Name = "btnElementAdd";
            this.btnElementAdd.Size = new System.Drawing.Size(24, 23);
            this.btnElementAdd.TabIndex = 9;
            this.btnElementAdd.UseVisualStyleBackColor = true;
            this.btnElementAdd.Click += new EventHandler(this.btnElementAdd_Click);
            // 
            // btnElementMoveDown
            // 
            this.btnElementMoveDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnElementMoveDown.Image = (System.Drawing.Image)resources.GetObject("btnElementMoveDown.Image");
            this.btnElementMoveDown.Location = new System.Drawing.Point(257, 48);
            this.btnElementMoveDown.Name = "btnElementMoveDown";
            this.btnElementMoveDown.Size = new System.Drawing.Size(24, 23);
            this.btnElementMoveDown.TabIndex = 8;
            this.btnElementMoveDown.UseVisualStyleBackColor = true;
            this.btnElementMoveDown.Click += new EventHandler(this.btnElementMoveDown_Click);
            // 
            // btnElementMoveUp
            // 
            this.btnElementMoveUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnElementMoveUp.Image = (System.Drawing.Image)resources.GetObject("btnElementMoveUp.Image");
            this.btnElementMoveUp.Location = new System.Drawing.Point(257, 24);
            this.btnElementMoveUp.Name = "btnElementMoveUp";
            this.btnElementMoveUp.Size = new System.Drawing.Size(24, 23);
            this.btnElementMoveUp.TabIndex = 7;
            this.btnElementMoveUp.UseVisualStyleBackColor = true;
            this.btnElementMoveUp.Click += new EventHandler(this.btnElementMoveUp_Click);
            // 
            // tab
            // 
            this.tab.Controls.Add(this.tabPage1);
            this.tab.Controls.Add(this.tabPage2);
            this.tab.Dock = DockStyle.Fill;
            this.tab.Location = new System.Drawing.Point(0, 0);
            this.tab.Name = "tab";
            this.tab.SelectedIndex = 0;
            this.tab.Size = new System.Drawing.Size(286, 481);
            this.tab.TabIndex = 2;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.props);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(278, 455);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Properties";
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.actionProps);
            this.tabPage2.Controls.Add(this.btnActionRemove);
            this.tabPage2.Controls.Add(this.btnActionAdd);
            this.tabPage2.Controls.Add(this.btnActionMoveDown);
            this.tabPage2.Controls.Add(this.btnActionMoveUp);
            this.tabPage2.Controls.Add(this.lstActions);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(278, 455);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Actions";
            // 
            // actionProps
            // 
            this.actionProps.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.actionProps.Location = new System.Drawing.Point(6, 120);
            this.actionProps.Name = "actionProps";
            this.actionProps.Size = new System.Drawing.Size(266, 308);
            this.actionProps.TabIndex = 16;
            this.actionProps.PropertyValueChanged += new PropertyValueChangedEventHandler(this.actionProps_PropertyValueChanged);
            // 
            // btnActionRemove
            // 
            this.btnActionRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnActionRemove.Image = (System.Drawing.Image)resources.GetObject("btnActionRemove.Image");
            this.btnActionRemove.Location = new System.Drawing.Point(251, 80);
            this.btnActionRemove.Name = "btnActionRemove";
            this.btnActionRemove.Size = new System.Drawing.Size(24, 23);
            this.btnActionRemove.TabIndex = 15;
            this.btnActionRemove.UseVisualStyleBackColor = true;
            this.btnActionRemove.Click += new EventHandler(this.btnActionRemove_Click);
            // 
            // btnActionAdd
            // 
            this.btnActionAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnActionAdd.Image = (System.Drawing.Image)resources.GetObject("btnActionAdd.Image");
            this.btnActionAdd.Location = new System.Drawing.Point(251, 56);
            this.btnActionAdd.Name = "btnActionAdd";
            this.btnActionAdd.Size = new System.Drawing.Size(24, 23);
            this.btnActionAdd.TabIndex = 14;
            this.btnActionAdd.UseVisualStyleBackColor = true;
            this.btnActionAdd.Click += new EventHandler(this.btnAddAction_Click);
            // 
            // btnActionMoveDown
            // 
            this.btnActionMoveDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnActionMoveDown.Image = (System.Drawing.Image)resources.GetObject("btnActionMoveDown.Image");
            this.btnActionMoveDown.Location = new System.Drawing.Point(251, 32);
            this.btnActionMoveDown.Name = "btnActionMoveDown";
            this.btnActionMoveDown.Size = new System.Drawing.Size(24, 23);
            this.btnActionMoveDown.TabIndex = 13;
            this.btnActionMoveDown.UseVisualStyleBackColor = true;
            this.btnActionMoveDown.Click += new EventHandler(this.btnActionMoveDown_Click);
            // 
            // btnActionMoveUp
            // 
            this.btnActionMoveUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnActionMoveUp.Image = (System.Drawing.Image)resources.GetObject("btnActionMoveUp.Image");
            this.btnActionMoveUp.Location = new System.Drawing.Point(251, 8);
            this.btnActionMoveUp.Name = "btnActionMoveUp";
            this.btnActionMoveUp.Size = new System.Drawing.Size(24, 23);
            this.btnActionMoveUp.TabIndex = 12;
            this.btnActionMoveUp.UseVisualStyleBackColor = true;
            this.btnActionMoveUp.Click += new EventHandler(this.btnActionMoveUp_Click);
            // 
            // lstActions
            // 
            this.lstActions.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lstActions.Columns.AddRange(new ColumnHeader[] {
                this.colActionType});
            this.lstActions.FullRowSelect = true;
            this.lstActions.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lstActions.HideSelection = false;
            this.lstActions.Location = new System.Drawing.Point(2, 8);
            this.lstActions.MultiSelect = false;
            this.lstActions.Name = "lstActions";
            this.lstActions.Size = new System.Drawing.Size(246, 104);
            this.lstActions.TabIndex = 11;
            this.lstActions.UseCompatibleStateImageBehavior = false;
            this.lstActions.View = View.Details;
            this.lstActions.SelectedIndexChanged += new EventHandler(this.lstActions_SelectedIndexChanged);
            // 
            // colActionType
            // 
            this.colActionType.Text = "Type";
            this.colActionType.Width = 150;
            // 
            // Toolbox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(286, 666);
            this.Controls.Add(this.container);
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new System.Drawing.Size(250, 500);
            this.Name = "Toolbox";
            this.ShowInTaskbar = false;
            this.Text = "Toolbox";
            this.FormClosing += new FormClosingEventHandler(this.Toolbox_FormClosing);
            this.container.Panel1.ResumeLayout(false);
            this.container.Panel1.PerformLayout();
            this.container.Panel2.ResumeLayout(false);
            this.container.ResumeLayout(false);
            this.tab.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Loads a new image into the panel. Both grids and the action list are cleared, then the
        /// first element is selected, which fills them again for that element.
        /// </summary>
        public void RefreshToolbox(ImageDraw Image)
        {
            // Every handler below works on this instance until the next refresh.
            image = Image;

            this.PopulateElementsList();
            this.CheckElementButtons();

            this.lstActions.Items.Clear();
            this.CheckActionButtons();

            this.actionProps.SelectedObject = null;
            this.props.SelectedObject = null;
            // PopulateElementsList already selected the first row; unselecting it makes the selection below refill
            // the grid and the action list that were just cleared.
            this.Elements.SelectedItems.Clear();
            // select the first element
            if (this.Elements.Items.Count > 0)
                this.Elements.Items[0].Selected = true;
        }

        /// <summary>
        /// Selects the first row whose text equals Name. The match is ordinal and case-sensitive,
        /// so with duplicate names the earlier row wins. If no row matches, the selection stays as
        /// it was. Because MultiSelect is off, a match replaces the current selection.
        /// </summary>
        public void SelectElement(string Name)
        {
            foreach (ListViewItem item in Elements.Items)
            {
                if (item.Text.Equals(Name))
                {
                    item.Selected = true;
                    item.EnsureVisible();
                    break;
                }
            }
        }

        /// <summary>
        /// Rebuilds one row per element in image.Elements order. The first column is the name and
        /// the second the short type name, and each row keeps its Element in Tag.
        /// </summary>
        private void PopulateElementsList()
        {
            this.Elements.Items.Clear();

            ListViewItem item;
            foreach (Element element in image.Elements)
            {                
                item = new ListViewItem();
                item.Text = element.Name;
                // Shows the type name without the SDK namespace, so "Neodynamic.SDK.X" is listed
                // as "X".
                item.SubItems.Add(element.GetType().ToString().Replace("Neodynamic.SDK.", ""));
                item.Tag = element;
                this.Elements.Items.Add(item);
            }

            // select the first element
            if (this.Elements.Items.Count > 0)
                this.Elements.Items[0].Selected = true;

        }

        /// <summary>
        /// Lists the actions of the selected element in collection order, one row per action, using
        /// the short type name as text. The rebuilt list has no selected row.
        /// </summary>
        private void PopulateActions()
        {

            // Clears the actions list
            lstActions.Items.Clear();

            // populate Actions list (if any) related to the selected Element
            ListViewItem item;
            // Precondition: an element row is selected. Both callers run only in that state.
            foreach (Action action in ((Element)Elements.SelectedItems[0].Tag).Actions)
            {
                item = new ListViewItem();
                item.Text = action.GetType().ToString().Replace("Neodynamic.SDK.", "");
                item.Tag = action;
                lstActions.Items.Add(item);
            }
        }

        /// <summary>
        /// Drives the lower half of the panel from the element selection. With a row selected, that
        /// element goes into the Properties grid and its actions are listed. With none, both grids
        /// and the action list are emptied. In both cases the button states are recomputed
        /// afterwards.
        /// </summary>
        private void Elements_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Elements.SelectedItems.Count > 0)
            {
                // populate properties grid for the selected element
                this.props.SelectedObject = Elements.SelectedItems[0].Tag;

                // populate actions
                PopulateActions();

                // Raised after the grid and the action list are refreshed, so handlers see the
                // panel in a consistent state. The argument is null when nothing is selected.
                if (ElementSelected != null)
                    ElementSelected(this, new ElementEventArgs((Element)Elements.SelectedItems[0].Tag));
            }
            else
            {
                this.props.SelectedObject = null;
                this.actionProps.SelectedObject = null;

                lstActions.Items.Clear();

                if (ElementSelected != null)
                    ElementSelected(this, new ElementEventArgs(null));
            }

            this.CheckElementButtons();
            this.CheckActionButtons();
        }

        /// <summary>
        /// Enables buttons by the selected row's position. For example, with 3 rows and index 2
        /// selected, Remove and Up are on and Down is off. With nothing selected, all three are
        /// off.
        /// </summary>
        private void CheckElementButtons()
        {
            if (Elements.SelectedItems.Count > 0)
            {
                btnElementRemove.Enabled = true;
                // With a single row, index 0 is also Count - 1, so both move buttons are disabled.
                btnElementMoveUp.Enabled = (Elements.SelectedItems[0].Index == 0 ? false : true);
                btnElementMoveDown.Enabled = (Elements.SelectedItems[0].Index == Elements.Items.Count - 1 ? false : true);
            }
            else
            {
                btnElementMoveUp.Enabled = false;
                btnElementMoveDown.Enabled = false;
                btnElementRemove.Enabled = false;
            }
        }

        /// <summary>
        /// Add needs only a selected element. Remove and the move buttons need a selected action
        /// and follow the same edge rules as the element buttons.
        /// </summary>
        private void CheckActionButtons()
        {
            btnActionAdd.Enabled = Elements.SelectedItems.Count > 0;
            if (lstActions.SelectedItems.Count > 0)
            {
                btnActionRemove.Enabled = true;
                btnActionMoveUp.Enabled = (lstActions.SelectedItems[0].Index == 0 ? false : true);
                btnActionMoveDown.Enabled = (lstActions.SelectedItems[0].Index == lstActions.Items.Count - 1 ? false : true);
            }
            else
            {
                btnActionMoveUp.Enabled = false;
                btnActionMoveDown.Enabled = false;
                btnActionRemove.Enabled = false;
            }
        }

        /// <summary>
        /// Handles any property edit in the element grid. The grid changes the element object
        /// directly, so this handler only syncs the list and notifies the host.
        /// </summary>
        private void props_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Only a rename changes the list text. Every edit redraws the image (which also records
            // the size under a new name) and marks the document dirty.
            if (e.ChangedItem.Label == "Name")
            {
                // update the list item name
                Elements.SelectedItems[0].Text = e.ChangedItem.Value.ToString();
            }

            if (RenderImage != null)
                RenderImage(this, new EventArgs());

            if (MakeDirty != null)
                MakeDirty(this, new EventArgs());
        }

        /// <summary>
        /// Shows the selected action in the action grid. When the selection is lost, the grid keeps
        /// showing the last action, but the buttons are still recomputed.
        /// </summary>
        private void lstActions_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstActions.SelectedItems.Count > 0)
                actionProps.SelectedObject = lstActions.SelectedItems[0].Tag;

            CheckActionButtons();
        }

        /// <summary>
        /// The button is enabled only while an action is selected. props.SelectedObject holds the
        /// element that owns that action.
        /// </summary>
        private void btnActionRemove_Click(object sender, EventArgs e)
        {
            // removes the selected action items from both: the Actions ListView Control and the Element Actions
            ((Element)props.SelectedObject).Actions.Remove((Action)this.lstActions.SelectedItems[0].Tag);
            // The row is removed only after the action has left the collection, so both stay in
            // the same order.
            lstActions.Items.Remove(lstActions.SelectedItems[0]);
            actionProps.SelectedObject = null;
            CheckActionButtons();
            if (RenderImage != null)
                RenderImage(this, new EventArgs());

            if (MakeDirty != null)
                MakeDirty(this, new EventArgs());
        }

        /// <summary>
        /// Deletes the selected element from both the image and the list. The button is enabled
        /// only while a row is selected.
        /// </summary>
        private void btnElementRemove_Click(object sender, EventArgs e)
        {
            // Raised before the removal, so handlers run while the element is still in
            // image.Elements and still selected.
            if (ElementRemoved != null)
                ElementRemoved(this, new ElementEventArgs((Element)Elements.SelectedItems[0].Tag));

            // The element is taken from the row's Tag before the row is removed, because removal
            // clears the selection.
            image.Elements.Remove((Element)Elements.SelectedItems[0].Tag);
            // Afterwards nothing is selected in the list.
            Elements.Items.Remove(Elements.SelectedItems[0]);
            if (RenderImage != null)
                RenderImage(this, new EventArgs());

            if (MakeDirty != null)
                MakeDirty(this, new EventArgs());

        }

        private void btnElementAdd_Click(object sender, EventArgs e)
        {
            // Modal picker for the element type. Nothing changes unless it returns OK.
            frmAddElement dlg = new frmAddElement();

            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // The dialog's selected row carries a Type in its Tag. That type needs a public
                // parameterless constructor, and the new element starts with default property
                // values.
                object newElement = Activator.CreateInstance((Type)dlg.Elements.SelectedItems[0].Tag);
                // The new element goes to the end of image.Elements, so it is drawn after all
                // existing elements.
                image.Elements.Add((Element)newElement);

                if (RenderImage != null)
                    RenderImage(this, new EventArgs());
                // Rebuilding the list reselects the first row, not the new element. It follows the render, which
                // records the size of the new element that the selection outline needs.
                this.PopulateElementsList();

                if (MakeDirty != null)
                    MakeDirty(this, new EventArgs());
            }
        }

        /// <summary>
        /// Appends an action of the type chosen in the dialog to the selected element. The button
        /// is enabled only while an element is selected.
        /// </summary>
        private void btnAddAction_Click(object sender, EventArgs e)
        {
            frmAddAction dlg = new frmAddAction();

            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // Same pattern as element creation: the chosen row's Tag is a Type, and it is
                // instantiated with its parameterless constructor.
                object newAction = Activator.CreateInstance((Type)dlg.Actions.SelectedItems[0].Tag);
                ((Element)Elements.SelectedItems[0].Tag).Actions.Add((Action)newAction);
                // The rebuilt list has no selection, so the action buttons follow that.
                PopulateActions();
                CheckActionButtons();
                if (RenderImage != null)
                    RenderImage(this, new EventArgs());

                if (MakeDirty != null)
                    MakeDirty(this, new EventArgs());
            }
        }

        /// <summary>
        /// Moves the selected element one place earlier and rewrites image.Elements from the rows.
        /// For example, with [A, B, C] and C selected, the list becomes [A, C, B], and
        /// image.Elements is rebuilt as [A, C, B].
        /// </summary>
        private void btnElementMoveUp_Click(object sender, EventArgs e)
        {

            // MoveListViewItem returns with the moved row selected at its new index, which the
            // EnsureVisible call below depends on.
            this.MoveListViewItem(ref Elements, true);

            // Update the Elements on the Image object
            image.Elements.Clear();
            foreach (ListViewItem item in Elements.Items)
            {
                image.Elements.Add((Element)item.Tag);
            }
            // Keeps the moved row scrolled into view after the swap.
            Elements.EnsureVisible(Elements.SelectedItems[0].Index);
            if (RenderImage != null)
                RenderImage(this, new EventArgs());

            if (MakeDirty != null)
                MakeDirty(this, new EventArgs());
        }

        /// <summary>
        /// Mirror of the move-up handler. With [A, B, C] and A selected, the list and
        /// image.Elements both become [B, A, C].
        /// </summary>
        private void btnElementMoveDown_Click(object sender, EventArgs e)
        {
            this.MoveListViewItem(ref Elements, false);

            // Update the Elements on the Image object
            image.Elements.Clear();
            foreach (ListViewItem item in Elements.Items)
            {
                image.Elements.Add((Element)item.Tag);
            }
            Elements.EnsureVisible(Elements.SelectedItems[0].Index);
            if (RenderImage != null)
                RenderImage(this, new EventArgs());

            if (MakeDirty != null)
                MakeDirty(this, new EventArgs());
        }

        /// <summary>
        /// Swaps the selected row with its neighbour by moving it (under Mono a row replaced by index
        /// is drawn at its old place), then selects the moved row at its new index so that callers
        /// reading SelectedItems[0] afterwards get its new position. At the top or bottom edge it
        /// returns without changing anything.
        /// </summary>
        private void MoveListViewItem(ref ListView lv, bool moveUp)
        {
            // Example of a move up: index 2 is removed and reinserted at 1, then row 1, which is
            // the same item, is selected. Refresh forces a repaint, and Focus returns keyboard
            // focus to the list after the button click.
            ListViewItem item;
            int index = lv.SelectedItems[0].Index;

            if (moveUp == true)
            {
                if (index == 0)
                    return;

                item = lv.Items[index];
                lv.Items.RemoveAt(index);
                lv.Items.Insert(index - 1, item);

                lv.Items[index - 1].Selected = true;
                lv.Refresh();
                lv.Focus();
            }
            else
            {
                if (index == lv.Items.Count - 1)
                    return;

                item = lv.Items[index];
                lv.Items.RemoveAt(index);
                lv.Items.Insert(index + 1, item);

                lv.Items[index + 1].Selected = true;
                lv.Refresh();
                lv.Focus();
            }
        }

        /// <summary>
        /// Moves the selected action one place earlier in both the list and the selected element's
        /// Actions. For example, with actions [X, Y] and Y selected, both become [Y, X].
        /// </summary>
        private void btnActionMoveUp_Click(object sender, EventArgs e)
        {
            this.MoveListViewItem(ref lstActions, true);

            // Update the Actions from the Element object
            Element element = (Element)Elements.SelectedItems[0].Tag;
            // Refills the element's actions in list order, in the same way the element order is
            // rebuilt.
            element.Actions.Clear();
            foreach (ListViewItem item in lstActions.Items)
            {
                element.Actions.Add((Action)item.Tag);
            }
            lstActions.EnsureVisible(lstActions.SelectedItems[0].Index);
            if (RenderImage != null)
                RenderImage(this, new EventArgs());

            if (MakeDirty != null)
                MakeDirty(this, new EventArgs());
        }

        /// <summary>
        /// Mirror of the action move-up handler, moving the selected action one place later.
        /// </summary>
        private void btnActionMoveDown_Click(object sender, EventArgs e)
        {
            this.MoveListViewItem(ref lstActions, false);

            // Update the Actions from the Element object
            Element element = (Element)Elements.SelectedItems[0].Tag;
            element.Actions.Clear();
            foreach (ListViewItem item in lstActions.Items)
            {
                element.Actions.Add((Action)item.Tag);
            }
            lstActions.EnsureVisible(lstActions.SelectedItems[0].Index);
            if (RenderImage != null)
                RenderImage(this, new EventArgs());

            if (MakeDirty != null)
                MakeDirty(this, new EventArgs());
        }

        /// <summary>
        /// Action edits change the action object in place, so no list text needs updating. The host
        /// is only told to redraw and mark the document dirty.
        /// </summary>
        private void actionProps_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (RenderImage != null)
                RenderImage(this, new EventArgs());
            if (MakeDirty != null)
                MakeDirty(this, new EventArgs());
        }

        private void Toolbox_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing by the user only hides the panel, so it and its event subscribers survive
            // and it can be shown again. Other close reasons close normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
    }
}
