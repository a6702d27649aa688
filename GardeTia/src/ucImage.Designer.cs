namespace GardeTia {
    partial class ucImage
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
        private void InitializeComponent()
        {
            this.gbCover = new System.Windows.Forms.GroupBox();
            this.lblCoverQuality = new System.Windows.Forms.Label();
            this.numCoverQuality = new System.Windows.Forms.NumericUpDown();
            this.gbBackground = new System.Windows.Forms.GroupBox();
            this.lblBackgroundQuality = new System.Windows.Forms.Label();
            this.numBgQuality = new System.Windows.Forms.NumericUpDown();
            this.chkShowRating = new System.Windows.Forms.CheckBox();
            this.chkBgAutoResize = new System.Windows.Forms.CheckBox();
            this.chkShowCoverRealSize = new System.Windows.Forms.CheckBox();
            this.gbCover.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCoverQuality)).BeginInit();
            this.gbBackground.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numBgQuality)).BeginInit();
            this.SuspendLayout();
            // 
            // gbCover
            // 
            this.gbCover.Controls.Add(this.lblCoverQuality);
            this.gbCover.Controls.Add(this.numCoverQuality);
            this.gbCover.Location = new System.Drawing.Point(16, 8);
            this.gbCover.Name = "gbCover";
            this.gbCover.Size = new System.Drawing.Size(296, 56);
            this.gbCover.TabIndex = 0;
            this.gbCover.TabStop = false;
            this.gbCover.Text = "Cover Image";
            // 
            // lblCoverQuality
            // 
            this.lblCoverQuality.AutoSize = true;
            this.lblCoverQuality.Location = new System.Drawing.Point(72, 24);
            this.lblCoverQuality.Name = "lblCoverQuality";
            this.lblCoverQuality.Size = new System.Drawing.Size(135, 13);
            this.lblCoverQuality.TabIndex = 1;
            this.lblCoverQuality.Text = "image quality (default: 75%)";
            // 
            // numCoverQuality
            // 
            this.numCoverQuality.Location = new System.Drawing.Point(16, 21);
            this.numCoverQuality.Name = "numCoverQuality";
            this.numCoverQuality.Size = new System.Drawing.Size(48, 20);
            this.numCoverQuality.TabIndex = 0;
            // 
            // gbBackground
            // 
            this.gbBackground.Controls.Add(this.lblBackgroundQuality);
            this.gbBackground.Controls.Add(this.numBgQuality);
            this.gbBackground.Location = new System.Drawing.Point(16, 72);
            this.gbBackground.Name = "gbBackground";
            this.gbBackground.Size = new System.Drawing.Size(296, 56);
            this.gbBackground.TabIndex = 0;
            this.gbBackground.TabStop = false;
            this.gbBackground.Text = "Background Image";
            // 
            // lblBackgroundQuality
            // 
            this.lblBackgroundQuality.AutoSize = true;
            this.lblBackgroundQuality.Location = new System.Drawing.Point(72, 27);
            this.lblBackgroundQuality.Name = "lblBackgroundQuality";
            this.lblBackgroundQuality.Size = new System.Drawing.Size(135, 13);
            this.lblBackgroundQuality.TabIndex = 3;
            this.lblBackgroundQuality.Text = "image quality (default: 75%)";
            // 
            // numBgQuality
            // 
            this.numBgQuality.Location = new System.Drawing.Point(16, 24);
            this.numBgQuality.Name = "numBgQuality";
            this.numBgQuality.Size = new System.Drawing.Size(48, 20);
            this.numBgQuality.TabIndex = 1;
            // 
            // chkShowRating
            // 
            this.chkShowRating.AutoSize = true;
            this.chkShowRating.Location = new System.Drawing.Point(16, 168);
            this.chkShowRating.Name = "chkShowRating";
            this.chkShowRating.Size = new System.Drawing.Size(263, 17);
            this.chkShowRating.TabIndex = 1;
            this.chkShowRating.Text = "Show rating on folder image (visible in GardeTia only)";
            this.chkShowRating.UseVisualStyleBackColor = true;
            // 
            // chkBgAutoResize
            // 
            this.chkBgAutoResize.AutoSize = true;
            this.chkBgAutoResize.Location = new System.Drawing.Point(16, 144);
            this.chkBgAutoResize.Name = "chkBgAutoResize";
            this.chkBgAutoResize.Size = new System.Drawing.Size(230, 17);
            this.chkBgAutoResize.TabIndex = 3;
            this.chkBgAutoResize.Text = "Automatically re-size the background image";
            this.chkBgAutoResize.UseVisualStyleBackColor = true;
            this.chkBgAutoResize.Visible = false;
            // 
            // chkShowCoverRealSize
            // 
            this.chkShowCoverRealSize.AutoSize = true;
            this.chkShowCoverRealSize.Location = new System.Drawing.Point(16, 192);
            this.chkShowCoverRealSize.Name = "chkShowCoverRealSize";
            this.chkShowCoverRealSize.Size = new System.Drawing.Size(296, 17);
            this.chkShowCoverRealSize.TabIndex = 4;
            this.chkShowCoverRealSize.Text = "Show cover in real size in the cover search result window";
            this.chkShowCoverRealSize.UseVisualStyleBackColor = true;
            // 
            // ucImage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkShowCoverRealSize);
            this.Controls.Add(this.chkBgAutoResize);
            this.Controls.Add(this.chkShowRating);
            this.Controls.Add(this.gbBackground);
            this.Controls.Add(this.gbCover);
            this.Name = "ucImage";
            this.Size = new System.Drawing.Size(432, 318);
            this.gbCover.ResumeLayout(false);
            this.gbCover.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCoverQuality)).EndInit();
            this.gbBackground.ResumeLayout(false);
            this.gbBackground.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numBgQuality)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox gbCover;
        private System.Windows.Forms.Label lblCoverQuality;
        private System.Windows.Forms.GroupBox gbBackground;
        private System.Windows.Forms.Label lblBackgroundQuality;
        public System.Windows.Forms.NumericUpDown numCoverQuality;
        public System.Windows.Forms.NumericUpDown numBgQuality;
        public System.Windows.Forms.CheckBox chkShowRating;
        public System.Windows.Forms.CheckBox chkBgAutoResize;
        public System.Windows.Forms.CheckBox chkShowCoverRealSize;

    }
}
