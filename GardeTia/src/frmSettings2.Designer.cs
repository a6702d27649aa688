namespace GardeTia {
    partial class frmSettings2 {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            if (disposing) {
                // The pages are kept in the nodes' Tags, outside the panel, so the panel doesn't dispose them.
                foreach (System.Windows.Forms.TreeNode n in new System.Windows.Forms.TreeNode[] { nGeneral, nLanguage, nMovieInfoProviders, nMusicInfoProviders, nFanArtProviders, nImage, nConnection, nNMT }) {
                    ((System.Windows.Forms.Control)n.Tag).Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tree = new System.Windows.Forms.TreeView();
            this.panel = new System.Windows.Forms.Panel();
            this.bgHeader = new System.Windows.Forms.PictureBox();
            this.niceLine1 = new GardeTia.NiceLine();
            ((System.ComponentModel.ISupportInitialize)(this.bgHeader)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(504, 370);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(584, 370);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // tree
            // 
            this.tree.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.tree.HideSelection = false;
            this.tree.Location = new System.Drawing.Point(8, 16);
            this.tree.Name = "tree";
            this.tree.Size = new System.Drawing.Size(144, 338);
            this.tree.TabIndex = 2;
            this.tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tree_AfterSelect);
            // 
            // panel
            // 
            this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel.Location = new System.Drawing.Point(160, 48);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(500, 298);
            this.panel.TabIndex = 3;
            // 
            // bgHeader
            // 
            this.bgHeader.Location = new System.Drawing.Point(160, 16);
            this.bgHeader.Name = "bgHeader";
            this.bgHeader.Size = new System.Drawing.Size(496, 24);
            this.bgHeader.TabIndex = 5;
            this.bgHeader.TabStop = false;
            this.bgHeader.Paint += new System.Windows.Forms.PaintEventHandler(this.bgHeader_Paint);
            // 
            // niceLine1
            // 
            this.niceLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.niceLine1.Location = new System.Drawing.Point(160, 346);
            this.niceLine1.Name = "niceLine1";
            this.niceLine1.Size = new System.Drawing.Size(498, 15);
            this.niceLine1.TabIndex = 6;
            // 
            // frmSettings2
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(670, 408);
            this.Controls.Add(this.niceLine1);
            this.Controls.Add(this.bgHeader);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.tree);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(678, 442);
            this.Name = "frmSettings2";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.Load += new System.EventHandler(this.frmSettings2_Load);
            ((System.ComponentModel.ISupportInitialize)(this.bgHeader)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TreeView tree;
        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.PictureBox bgHeader;
        private GardeTia.NiceLine niceLine1;
    }
}
