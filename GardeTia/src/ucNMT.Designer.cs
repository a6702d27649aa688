namespace GardeTia {
    partial class ucNMT
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucNMT));
            this.gbRootPaths = new System.Windows.Forms.GroupBox();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lstDevices = new System.Windows.Forms.ListView();
            this.colname = new System.Windows.Forms.ColumnHeader();

            this.gbRootPaths.SuspendLayout();
            this.SuspendLayout();

            // gbRootPaths
            this.gbRootPaths.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbRootPaths.Controls.Add(this.btnRemove);
            this.gbRootPaths.Controls.Add(this.btnAdd);
            this.gbRootPaths.Controls.Add(this.lstDevices);
            this.gbRootPaths.Location = new System.Drawing.Point(8, 8);
            this.gbRootPaths.Name = "gbRootPaths";
            this.gbRootPaths.Size = new System.Drawing.Size(474, 184);
            this.gbRootPaths.TabIndex = 3;
            this.gbRootPaths.TabStop = false;
            this.gbRootPaths.Text = "NMT Root Paths";

            // btnRemove
            this.btnRemove.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.btnRemove.Image = ((System.Drawing.Image)(resources.GetObject("btnRemove.Image")));
            this.btnRemove.Location = new System.Drawing.Point(442, 56);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(24, 23);
            this.btnRemove.TabIndex = 11;
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);

            // btnAdd
            this.btnAdd.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.Location = new System.Drawing.Point(442, 32);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(24, 23);
            this.btnAdd.TabIndex = 10;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);

            // lstDevices
            this.lstDevices.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lstDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colname});
            this.lstDevices.FullRowSelect = true;
            this.lstDevices.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstDevices.Location = new System.Drawing.Point(16, 24);
            this.lstDevices.MultiSelect = false;
            this.lstDevices.Name = "lstDevices";
            this.lstDevices.Size = new System.Drawing.Size(418, 144);
            this.lstDevices.TabIndex = 0;
            this.lstDevices.UseCompatibleStateImageBehavior = false;
            this.lstDevices.View = System.Windows.Forms.View.Details;
            this.lstDevices.SelectedIndexChanged += new System.EventHandler(this.lstDevices_SelectedIndexChanged);

            // colname
            this.colname.Text = "Device name";
            this.colname.Width = 392;
            
            // 
            // ucNMT
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbRootPaths);
            this.Name = "ucNMT";
            this.Size = new System.Drawing.Size(493, 260);
            this.gbRootPaths.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


        private System.Windows.Forms.GroupBox gbRootPaths;
        public System.Windows.Forms.ListView lstDevices;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnAdd;

        private System.Windows.Forms.ColumnHeader colname;
    }
}
