namespace GardeTia
{
    partial class frmUpdate
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUpdate));
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.lblMovieProviders = new System.Windows.Forms.ToolStripLabel();
            this.lblTemplates = new System.Windows.Forms.ToolStripLabel();
            this.lblLanguages = new System.Windows.Forms.ToolStripLabel();
            this.btnCheckUpdates = new System.Windows.Forms.Button();
            this.chkUpdateOnly = new System.Windows.Forms.CheckBox();
            this.upMovie = new UpdatePane();
            this.upLanguages = new UpdatePane();
            this.upTemplates = new UpdatePane();
            this.tsMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsMain
            // 
            this.tsMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tsMain.AutoSize = false;
            this.tsMain.BackColor = System.Drawing.Color.White;
            this.tsMain.Dock = System.Windows.Forms.DockStyle.None;
            this.tsMain.GripMargin = new System.Windows.Forms.Padding(0);
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.ImageScalingSize = new System.Drawing.Size(48, 48);
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator2,
            this.lblMovieProviders,
            this.lblTemplates,
            this.lblLanguages});
            this.tsMain.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.tsMain.Location = new System.Drawing.Point(0, -1);
            this.tsMain.Name = "tsMain";
            this.tsMain.Padding = new System.Windows.Forms.Padding(0);
            this.tsMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsMain.Size = new System.Drawing.Size(502, 55);
            this.tsMain.TabIndex = 0;
            this.tsMain.Text = "toolStrip1";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.AutoSize = false;
            this.toolStripSeparator2.ForeColor = System.Drawing.Color.White;
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(12, 55);
            // 
            // lblMovieProviders
            // 
            this.lblMovieProviders.AutoSize = false;
            this.lblMovieProviders.Image = ((System.Drawing.Image)(resources.GetObject("lblMovieProviders.Image")));
            this.lblMovieProviders.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lblMovieProviders.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.lblMovieProviders.ImageTransparentColor = System.Drawing.Color.White;
            this.lblMovieProviders.Margin = new System.Windows.Forms.Padding(2, 0, 2, 1);
            this.lblMovieProviders.Name = "lblMovieProviders";
            this.lblMovieProviders.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblMovieProviders.Size = new System.Drawing.Size(85, 55);
            this.lblMovieProviders.Text = "Movie Providers";
            this.lblMovieProviders.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.lblMovieProviders.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.lblMovieProviders.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.lblMovieProviders.Click += new System.EventHandler(this.btnProvider_Click);
            // 
            // lblTemplates
            // 
            this.lblTemplates.AutoSize = false;
            this.lblTemplates.BackColor = System.Drawing.Color.White;
            this.lblTemplates.Image = ((System.Drawing.Image)(resources.GetObject("lblTemplates.Image")));
            this.lblTemplates.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lblTemplates.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.lblTemplates.ImageTransparentColor = System.Drawing.Color.White;
            this.lblTemplates.Margin = new System.Windows.Forms.Padding(2, 0, 2, 1);
            this.lblTemplates.Name = "lblTemplates";
            this.lblTemplates.Size = new System.Drawing.Size(75, 55);
            this.lblTemplates.Text = "Templates";
            this.lblTemplates.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.lblTemplates.Visible = false;
            this.lblTemplates.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.lblTemplates.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.lblTemplates.Click += new System.EventHandler(this.btnTemplate_Click);
            // 
            // lblLanguages
            // 
            this.lblLanguages.AutoSize = false;
            this.lblLanguages.BackColor = System.Drawing.Color.White;
            this.lblLanguages.Image = ((System.Drawing.Image)(resources.GetObject("lblLanguages.Image")));
            this.lblLanguages.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lblLanguages.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.lblLanguages.ImageTransparentColor = System.Drawing.Color.White;
            this.lblLanguages.Margin = new System.Windows.Forms.Padding(2, 0, 2, 1);
            this.lblLanguages.Name = "lblLanguages";
            this.lblLanguages.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblLanguages.Size = new System.Drawing.Size(75, 55);
            this.lblLanguages.Text = "Languages";
            this.lblLanguages.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.lblLanguages.Visible = false;
            this.lblLanguages.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.lblLanguages.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.lblLanguages.Click += new System.EventHandler(this.btnLanguage_Click);
            // 
            // btnCheckUpdates
            // 
            this.btnCheckUpdates.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCheckUpdates.Location = new System.Drawing.Point(331, 362);
            this.btnCheckUpdates.Name = "btnCheckUpdates";
            this.btnCheckUpdates.Size = new System.Drawing.Size(145, 22);
            this.btnCheckUpdates.TabIndex = 1;
            this.btnCheckUpdates.Text = "&Check for updates...";
            this.btnCheckUpdates.UseVisualStyleBackColor = true;
            this.btnCheckUpdates.Click += new System.EventHandler(this.btnCheckUpdates_Click);
            // 
            // chkUpdateOnly
            // 
            this.chkUpdateOnly.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkUpdateOnly.AutoSize = true;
            this.chkUpdateOnly.Location = new System.Drawing.Point(12, 366);
            this.chkUpdateOnly.Name = "chkUpdateOnly";
            this.chkUpdateOnly.Size = new System.Drawing.Size(172, 17);
            this.chkUpdateOnly.TabIndex = 3;
            this.chkUpdateOnly.Text = "&Show only newer or updatable";
            this.chkUpdateOnly.UseVisualStyleBackColor = true;
            this.chkUpdateOnly.CheckedChanged += new System.EventHandler(this.chkUpdateOnly_CheckedChanged);
            // 
            // upMovie
            // 
            this.upMovie.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.upMovie.AutoScroll = true;
            this.upMovie.BackColor = System.Drawing.Color.White;
            this.upMovie.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.upMovie.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.upMovie.Location = new System.Drawing.Point(10, 65);
            this.upMovie.Name = "upMovie";
            this.upMovie.Size = new System.Drawing.Size(479, 286);
            this.upMovie.TabIndex = 2;
            // 
            // upLanguages
            // 
            this.upLanguages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.upLanguages.AutoScroll = true;
            this.upLanguages.BackColor = System.Drawing.Color.White;
            this.upLanguages.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.upLanguages.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.upLanguages.Location = new System.Drawing.Point(10, 65);
            this.upLanguages.Name = "upLanguages";
            this.upLanguages.Size = new System.Drawing.Size(479, 286);
            this.upLanguages.TabIndex = 4;
            this.upLanguages.Visible = false;
            // 
            // upTemplates
            // 
            this.upTemplates.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.upTemplates.AutoScroll = true;
            this.upTemplates.BackColor = System.Drawing.Color.White;
            this.upTemplates.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.upTemplates.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.upTemplates.Location = new System.Drawing.Point(10, 65);
            this.upTemplates.Name = "upTemplates";
            this.upTemplates.Size = new System.Drawing.Size(479, 286);
            this.upTemplates.TabIndex = 3;
            this.upTemplates.Visible = false;
            // 
            // frmUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(499, 393);
            this.Controls.Add(this.chkUpdateOnly);
            this.Controls.Add(this.upMovie);
            this.Controls.Add(this.btnCheckUpdates);
            this.Controls.Add(this.tsMain);
            this.Controls.Add(this.upLanguages);
            this.Controls.Add(this.upTemplates);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "frmUpdate";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Update Manager";
            this.Load += new System.EventHandler(this.frmUpdate_Load);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip tsMain;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel lblMovieProviders;
        private System.Windows.Forms.ToolStripLabel lblTemplates;
        private System.Windows.Forms.ToolStripLabel lblLanguages;
        private System.Windows.Forms.Button btnCheckUpdates;
        private UpdatePane upMovie;
        private UpdatePane upTemplates;
        private UpdatePane upLanguages;
        private System.Windows.Forms.CheckBox chkUpdateOnly;
    }
}
