namespace GardeTia.Template
{
    partial class TemplateEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ContextMenuStrip menu;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuViewToolbox;
    
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewToolbox = new System.Windows.Forms.ToolStripMenuItem();
            this.menu.SuspendLayout();
            this.SuspendLayout();
            // 
            // menu
            // 
            this.menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewToolStripMenuItem});
            this.menu.Name = "menu";
            this.menu.Size = new System.Drawing.Size(100, 26);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuViewToolbox});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
            this.viewToolStripMenuItem.Text = "View";
            // 
            // mnuViewToolbox
            // 
            this.mnuViewToolbox.Name = "mnuViewToolbox";
            this.mnuViewToolbox.Size = new System.Drawing.Size(152, 22);
            this.mnuViewToolbox.Text = "Toolbox";
            this.mnuViewToolbox.Click += new System.EventHandler(this.mnuViewToolbox_Click);
            // 
            // TemplateEditor
            //
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(267, 210);
            this.ContextMenuStrip = this.menu;
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "TemplateEditor";
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TemplateEditor_MouseUp);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.TemplateEditor_DragDrop);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TemplateEditor_MouseDown);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.TemplateEditor_DragEnter);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TemplateEditor_MouseMove);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.TemplateEditor_DragOver);
			this.Resize += new System.EventHandler(this.TemplateEditor_Resize);
            this.menu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
