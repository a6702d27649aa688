namespace GardeTia
{
  partial class frmMovieSelect
  {
    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.imgCovers = new System.Windows.Forms.ImageList(this.components);
      this.lblSelectCover = new System.Windows.Forms.Label();
      this.lblSelectMovieInfo = new System.Windows.Forms.Label();
      this.lblSelectRating = new System.Windows.Forms.Label();
      this.lblSelectCastDirectors = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.chkShowExactTitleMatchesOnly = new System.Windows.Forms.CheckBox();
      this.lstFanArt = new BackDropPane();
      this.lstMovieInfo2 = new MovieInfoPane();
      this.lstCastDirector2 = new CastDirectorPane();
      this.lstRating2 = new RatingPane();
      this.lstCovers2 = new CoverPane();
      this.SuspendLayout();
      // 
      // btnOK
      // 
      this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Enabled = false;
      this.btnOK.Location = new System.Drawing.Point(383, 480);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(75, 23);
      this.btnOK.TabIndex = 1;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(463, 480);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 2;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // imgCovers
      // 
      this.imgCovers.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      this.imgCovers.ImageSize = new System.Drawing.Size(74, 100);
      this.imgCovers.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // lblSelectCover
      // 
      this.lblSelectCover.AutoSize = true;
      this.lblSelectCover.Location = new System.Drawing.Point(8, 8);
      this.lblSelectCover.Name = "lblSelectCover";
      this.lblSelectCover.Size = new System.Drawing.Size(68, 13);
      this.lblSelectCover.TabIndex = 7;
      this.lblSelectCover.Text = "Select Cover";
      // 
      // lblSelectMovieInfo
      // 
      this.lblSelectMovieInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblSelectMovieInfo.AutoSize = true;
      this.lblSelectMovieInfo.Location = new System.Drawing.Point(280, 8);
      this.lblSelectMovieInfo.Name = "lblSelectMovieInfo";
      this.lblSelectMovieInfo.Size = new System.Drawing.Size(90, 13);
      this.lblSelectMovieInfo.TabIndex = 8;
      this.lblSelectMovieInfo.Text = "Select Movie Info";
      // 
      // lblSelectRating
      // 
      this.lblSelectRating.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblSelectRating.AutoSize = true;
      this.lblSelectRating.Location = new System.Drawing.Point(570, 280);
      this.lblSelectRating.Name = "lblSelectRating";
      this.lblSelectRating.Size = new System.Drawing.Size(71, 13);
      this.lblSelectRating.TabIndex = 9;
      this.lblSelectRating.Text = "Select Rating";
      // 
      // lblSelectCastDirectors
      // 
      this.lblSelectCastDirectors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblSelectCastDirectors.AutoSize = true;
      this.lblSelectCastDirectors.Location = new System.Drawing.Point(570, 8);
      this.lblSelectCastDirectors.Name = "lblSelectCastDirectors";
      this.lblSelectCastDirectors.Size = new System.Drawing.Size(115, 13);
      this.lblSelectCastDirectors.TabIndex = 10;
      this.lblSelectCastDirectors.Text = "Select Cast && Directors";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(8, 264);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(71, 13);
      this.label1.TabIndex = 15;
      this.label1.Text = "Select FanArt";
      // 
      // chkShowExactTitleMatchesOnly
      // 
      this.chkShowExactTitleMatchesOnly.AutoSize = true;
      this.chkShowExactTitleMatchesOnly.Location = new System.Drawing.Point(8, 488);
      this.chkShowExactTitleMatchesOnly.Name = "chkShowExactTitleMatchesOnly";
      this.chkShowExactTitleMatchesOnly.Size = new System.Drawing.Size(170, 17);
      this.chkShowExactTitleMatchesOnly.TabIndex = 17;
      this.chkShowExactTitleMatchesOnly.Text = "&Show exact Title matches only";
      this.chkShowExactTitleMatchesOnly.UseVisualStyleBackColor = true;
      this.chkShowExactTitleMatchesOnly.CheckedChanged += new System.EventHandler(this.chkShowExactTitleMatchesOnly_CheckedChanged);
      // 
      // lstFanArt
      // 
      this.lstFanArt.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lstFanArt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lstFanArt.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lstFanArt.Location = new System.Drawing.Point(8, 280);
      this.lstFanArt.Name = "lstFanArt";
      this.lstFanArt.Size = new System.Drawing.Size(264, 192);
      this.lstFanArt.TabIndex = 16;
      // 
      // lstMovieInfo2
      // 
      this.lstMovieInfo2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
      this.lstMovieInfo2.BackColor = System.Drawing.Color.FromArgb(238, 243, 250);
      this.lstMovieInfo2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lstMovieInfo2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lstMovieInfo2.Location = new System.Drawing.Point(280, 24);
      this.lstMovieInfo2.Name = "lstMovieInfo2";
      this.lstMovieInfo2.Size = new System.Drawing.Size(280, 448);
      this.lstMovieInfo2.TabIndex = 14;
      this.lstMovieInfo2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lst_MouseMove);
      // 
      // lstCastDirector2
      // 
      this.lstCastDirector2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lstCastDirector2.BackColor = System.Drawing.Color.FromArgb(238, 243, 250);
      this.lstCastDirector2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lstCastDirector2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lstCastDirector2.Location = new System.Drawing.Point(568, 24);
      this.lstCastDirector2.Name = "lstCastDirector2";
      this.lstCastDirector2.Size = new System.Drawing.Size(344, 248);
      this.lstCastDirector2.TabIndex = 13;
      this.lstCastDirector2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lst_MouseMove);
      // 
      // lstRating2
      // 
      this.lstRating2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
      this.lstRating2.BackColor = System.Drawing.Color.FromArgb(238, 243, 250);
      this.lstRating2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lstRating2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lstRating2.Location = new System.Drawing.Point(568, 296);
      this.lstRating2.Name = "lstRating2";
      this.lstRating2.Size = new System.Drawing.Size(344, 176);
      this.lstRating2.TabIndex = 12;
      this.lstRating2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lst_MouseMove);
      // 
      // lstCovers2
      // 
      this.lstCovers2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lstCovers2.BackColor = System.Drawing.Color.FromArgb(238, 243, 250);
      this.lstCovers2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lstCovers2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lstCovers2.Location = new System.Drawing.Point(8, 24);
      this.lstCovers2.Name = "lstCovers2";
      this.lstCovers2.Size = new System.Drawing.Size(264, 232);
      this.lstCovers2.TabIndex = 11;
      this.lstCovers2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lst_MouseMove);
      // 
      // frmMovieSelect
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(929, 519);
      this.Controls.Add(this.chkShowExactTitleMatchesOnly);
      this.Controls.Add(this.lstFanArt);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.lstMovieInfo2);
      this.Controls.Add(this.lstCastDirector2);
      this.Controls.Add(this.lstRating2);
      this.Controls.Add(this.lstCovers2);
      this.Controls.Add(this.lblSelectCastDirectors);
      this.Controls.Add(this.lblSelectRating);
      this.Controls.Add(this.lblSelectMovieInfo);
      this.Controls.Add(this.lblSelectCover);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(937, 546);
      this.Name = "frmMovieSelect";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Select Title";
      this.Load += new System.EventHandler(this.frmMovieSelect_Load);
      this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lst_MouseMove);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.ImageList imgCovers;
    private System.Windows.Forms.Label lblSelectCover;
    private System.Windows.Forms.Label lblSelectMovieInfo;
    private System.Windows.Forms.Label lblSelectRating;
    private System.Windows.Forms.Label lblSelectCastDirectors;
    public CoverPane lstCovers2;
    public RatingPane lstRating2;
    public CastDirectorPane lstCastDirector2;
    public MovieInfoPane lstMovieInfo2;
    private System.Windows.Forms.Label label1;
    public BackDropPane lstFanArt;
    private System.Windows.Forms.CheckBox chkShowExactTitleMatchesOnly;
    private GardeTia.CustomControls.CustomTooltip toolTip;
  }
}
