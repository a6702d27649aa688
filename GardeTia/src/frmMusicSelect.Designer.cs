namespace GardeTia
{
  partial class frmMusicSelect
  {
    private System.ComponentModel.IContainer components = null;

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
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.lblSelectCover = new System.Windows.Forms.Label();
      this.lblSelectInfo = new System.Windows.Forms.Label();
      this.lblSelectRating = new System.Windows.Forms.Label();
      this.chkShowExactTitleMatchesOnly = new System.Windows.Forms.CheckBox();
      this.lstCovers = new CoverPane();
      this.lstInfo = new MovieInfoPane();
      this.lstRating = new RatingPane();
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
      this.btnOK.TabIndex = 4;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(463, 480);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 5;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // lblSelectCover
      // 
      this.lblSelectCover.AutoSize = true;
      this.lblSelectCover.Location = new System.Drawing.Point(8, 8);
      this.lblSelectCover.Name = "lblSelectCover";
      this.lblSelectCover.Size = new System.Drawing.Size(68, 13);
      this.lblSelectCover.TabIndex = 6;
      this.lblSelectCover.Text = "Select Cover";
      // 
      // lblSelectInfo
      // 
      this.lblSelectInfo.AutoSize = true;
      this.lblSelectInfo.Location = new System.Drawing.Point(280, 8);
      this.lblSelectInfo.Name = "lblSelectInfo";
      this.lblSelectInfo.Size = new System.Drawing.Size(90, 13);
      this.lblSelectInfo.TabIndex = 7;
      this.lblSelectInfo.Text = "Select Album Info";
      // 
      // lblSelectRating
      // 
      this.lblSelectRating.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblSelectRating.AutoSize = true;
      this.lblSelectRating.Location = new System.Drawing.Point(570, 8);
      this.lblSelectRating.Name = "lblSelectRating";
      this.lblSelectRating.Size = new System.Drawing.Size(71, 13);
      this.lblSelectRating.TabIndex = 8;
      this.lblSelectRating.Text = "Select Rating";
      // 
      // chkShowExactTitleMatchesOnly
      // 
      this.chkShowExactTitleMatchesOnly.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.chkShowExactTitleMatchesOnly.AutoSize = true;
      this.chkShowExactTitleMatchesOnly.Location = new System.Drawing.Point(8, 488);
      this.chkShowExactTitleMatchesOnly.Name = "chkShowExactTitleMatchesOnly";
      this.chkShowExactTitleMatchesOnly.Size = new System.Drawing.Size(170, 17);
      this.chkShowExactTitleMatchesOnly.TabIndex = 3;
      this.chkShowExactTitleMatchesOnly.Text = "&Show exact Title matches only";
      this.chkShowExactTitleMatchesOnly.UseVisualStyleBackColor = true;
      this.chkShowExactTitleMatchesOnly.CheckedChanged += new System.EventHandler(this.chkShowExactTitleMatchesOnly_CheckedChanged);
      // 
      // lstCovers
      // 
      this.lstCovers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
      this.lstCovers.BackColor = System.Drawing.Color.FromArgb(238, 243, 250);
      this.lstCovers.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lstCovers.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lstCovers.Location = new System.Drawing.Point(8, 24);
      this.lstCovers.Name = "lstCovers";
      this.lstCovers.Size = new System.Drawing.Size(264, 448);
      this.lstCovers.TabIndex = 0;
      this.lstCovers.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lst_MouseMove);
      // 
      // lstInfo
      // 
      this.lstInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lstInfo.BackColor = System.Drawing.Color.FromArgb(238, 243, 250);
      this.lstInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lstInfo.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lstInfo.Location = new System.Drawing.Point(280, 24);
      this.lstInfo.Name = "lstInfo";
      this.lstInfo.Size = new System.Drawing.Size(280, 448);
      this.lstInfo.TabIndex = 1;
      this.lstInfo.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lst_MouseMove);
      // 
      // lstRating
      // 
      this.lstRating.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
      this.lstRating.BackColor = System.Drawing.Color.FromArgb(238, 243, 250);
      this.lstRating.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lstRating.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lstRating.Location = new System.Drawing.Point(568, 24);
      this.lstRating.Name = "lstRating";
      this.lstRating.Size = new System.Drawing.Size(344, 448);
      this.lstRating.TabIndex = 2;
      this.lstRating.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lst_MouseMove);
      // 
      // frmMusicSelect
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(929, 519);
      this.Controls.Add(this.chkShowExactTitleMatchesOnly);
      this.Controls.Add(this.lstInfo);
      this.Controls.Add(this.lstRating);
      this.Controls.Add(this.lstCovers);
      this.Controls.Add(this.lblSelectRating);
      this.Controls.Add(this.lblSelectInfo);
      this.Controls.Add(this.lblSelectCover);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(937, 546);
      this.Name = "frmMusicSelect";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Select Album";
      this.Load += new System.EventHandler(this.frmMusicSelect_Load);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMusicSelect_FormClosed);
      this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lst_MouseMove);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Label lblSelectCover;
    private System.Windows.Forms.Label lblSelectInfo;
    private System.Windows.Forms.Label lblSelectRating;
    private System.Windows.Forms.CheckBox chkShowExactTitleMatchesOnly;
    public CoverPane lstCovers;
    public MovieInfoPane lstInfo;
    public RatingPane lstRating;
    private GardeTia.CustomControls.CustomTooltip toolTip;
  }
}
