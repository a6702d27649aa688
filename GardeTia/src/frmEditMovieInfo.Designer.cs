namespace GardeTia
{
    partial class frmEditMovieInfo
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.lblOriginalTitle = new System.Windows.Forms.Label();
            this.txtOriginalTitle = new System.Windows.Forms.TextBox();
            this.lblYear = new System.Windows.Forms.Label();
            this.txtYear = new System.Windows.Forms.TextBox();
            this.lblRuntime = new System.Windows.Forms.Label();
            this.txtRuntime = new System.Windows.Forms.TextBox();
            this.lblRating = new System.Windows.Forms.Label();
            this.txtRating = new System.Windows.Forms.TextBox();
            this.lblPlot = new System.Windows.Forms.Label();
            this.txtPlot = new System.Windows.Forms.TextBox();
            this.lblGenres = new System.Windows.Forms.Label();
            this.txtGenres = new System.Windows.Forms.TextBox();
            this.lblDirectors = new System.Windows.Forms.Label();
            this.txtDirectors = new System.Windows.Forms.TextBox();
            this.lblActors = new System.Windows.Forms.Label();
            this.txtActors = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(8, 11);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Title";
            // 
            // txtTitle
            // 
            this.txtTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTitle.Location = new System.Drawing.Point(104, 8);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(360, 20);
            this.txtTitle.TabIndex = 1;
            // 
            // lblOriginalTitle
            // 
            this.lblOriginalTitle.AutoSize = true;
            this.lblOriginalTitle.Location = new System.Drawing.Point(8, 37);
            this.lblOriginalTitle.Name = "lblOriginalTitle";
            this.lblOriginalTitle.TabIndex = 2;
            this.lblOriginalTitle.Text = "Original title";
            // 
            // txtOriginalTitle
            // 
            this.txtOriginalTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOriginalTitle.Location = new System.Drawing.Point(104, 34);
            this.txtOriginalTitle.Name = "txtOriginalTitle";
            this.txtOriginalTitle.Size = new System.Drawing.Size(360, 20);
            this.txtOriginalTitle.TabIndex = 3;
            // 
            // lblYear
            // 
            this.lblYear.AutoSize = true;
            this.lblYear.Location = new System.Drawing.Point(8, 63);
            this.lblYear.Name = "lblYear";
            this.lblYear.TabIndex = 4;
            this.lblYear.Text = "Year";
            // 
            // txtYear
            // 
            this.txtYear.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtYear.Location = new System.Drawing.Point(104, 60);
            this.txtYear.Name = "txtYear";
            this.txtYear.Size = new System.Drawing.Size(360, 20);
            this.txtYear.TabIndex = 5;
            // 
            // lblRuntime
            // 
            this.lblRuntime.AutoSize = true;
            this.lblRuntime.Location = new System.Drawing.Point(8, 89);
            this.lblRuntime.Name = "lblRuntime";
            this.lblRuntime.TabIndex = 6;
            this.lblRuntime.Text = "Runtime";
            // 
            // txtRuntime
            // 
            this.txtRuntime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRuntime.Location = new System.Drawing.Point(104, 86);
            this.txtRuntime.Name = "txtRuntime";
            this.txtRuntime.Size = new System.Drawing.Size(360, 20);
            this.txtRuntime.TabIndex = 7;
            // 
            // lblRating
            // 
            this.lblRating.AutoSize = true;
            this.lblRating.Location = new System.Drawing.Point(8, 115);
            this.lblRating.Name = "lblRating";
            this.lblRating.TabIndex = 8;
            this.lblRating.Text = "Rating (0-10)";
            // 
            // txtRating
            // 
            this.txtRating.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRating.Location = new System.Drawing.Point(104, 112);
            this.txtRating.Name = "txtRating";
            this.txtRating.Size = new System.Drawing.Size(360, 20);
            this.txtRating.TabIndex = 9;
            // 
            // lblPlot
            // 
            this.lblPlot.AutoSize = true;
            this.lblPlot.Location = new System.Drawing.Point(8, 141);
            this.lblPlot.Name = "lblPlot";
            this.lblPlot.TabIndex = 10;
            this.lblPlot.Text = "Plot";
            // 
            // txtPlot
            // 
            this.txtPlot.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPlot.Location = new System.Drawing.Point(104, 138);
            this.txtPlot.AcceptsReturn = true;
            this.txtPlot.Multiline = true;
            this.txtPlot.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtPlot.Name = "txtPlot";
            this.txtPlot.Size = new System.Drawing.Size(360, 80);
            this.txtPlot.TabIndex = 11;
            // 
            // lblGenres
            // 
            this.lblGenres.AutoSize = true;
            this.lblGenres.Location = new System.Drawing.Point(8, 229);
            this.lblGenres.Name = "lblGenres";
            this.lblGenres.TabIndex = 12;
            this.lblGenres.Text = "Genres";
            // 
            // txtGenres
            // 
            this.txtGenres.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtGenres.Location = new System.Drawing.Point(104, 226);
            this.txtGenres.AcceptsReturn = true;
            this.txtGenres.Multiline = true;
            this.txtGenres.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtGenres.Name = "txtGenres";
            this.txtGenres.Size = new System.Drawing.Size(360, 60);
            this.txtGenres.TabIndex = 13;
            // 
            // lblDirectors
            // 
            this.lblDirectors.AutoSize = true;
            this.lblDirectors.Location = new System.Drawing.Point(8, 297);
            this.lblDirectors.Name = "lblDirectors";
            this.lblDirectors.TabIndex = 14;
            this.lblDirectors.Text = "Directors";
            // 
            // txtDirectors
            // 
            this.txtDirectors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDirectors.Location = new System.Drawing.Point(104, 294);
            this.txtDirectors.AcceptsReturn = true;
            this.txtDirectors.Multiline = true;
            this.txtDirectors.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDirectors.Name = "txtDirectors";
            this.txtDirectors.Size = new System.Drawing.Size(360, 60);
            this.txtDirectors.TabIndex = 15;
            // 
            // lblActors
            // 
            this.lblActors.AutoSize = true;
            this.lblActors.Location = new System.Drawing.Point(8, 365);
            this.lblActors.Name = "lblActors";
            this.lblActors.TabIndex = 16;
            this.lblActors.Text = "Actors";
            // 
            // txtActors
            // 
            this.txtActors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtActors.Location = new System.Drawing.Point(104, 362);
            this.txtActors.AcceptsReturn = true;
            this.txtActors.Multiline = true;
            this.txtActors.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtActors.Name = "txtActors";
            this.txtActors.Size = new System.Drawing.Size(360, 92);
            this.txtActors.TabIndex = 17;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(308, 464);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 18;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(389, 464);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 19;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmEditMovieInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(472, 495);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.txtTitle);
            this.Controls.Add(this.lblOriginalTitle);
            this.Controls.Add(this.txtOriginalTitle);
            this.Controls.Add(this.lblYear);
            this.Controls.Add(this.txtYear);
            this.Controls.Add(this.lblRuntime);
            this.Controls.Add(this.txtRuntime);
            this.Controls.Add(this.lblRating);
            this.Controls.Add(this.txtRating);
            this.Controls.Add(this.lblPlot);
            this.Controls.Add(this.txtPlot);
            this.Controls.Add(this.lblGenres);
            this.Controls.Add(this.txtGenres);
            this.Controls.Add(this.lblDirectors);
            this.Controls.Add(this.txtDirectors);
            this.Controls.Add(this.lblActors);
            this.Controls.Add(this.txtActors);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 534);
            this.Name = "frmEditMovieInfo";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Movie Information";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.Label lblOriginalTitle;
        private System.Windows.Forms.TextBox txtOriginalTitle;
        private System.Windows.Forms.Label lblYear;
        private System.Windows.Forms.TextBox txtYear;
        private System.Windows.Forms.Label lblRuntime;
        private System.Windows.Forms.TextBox txtRuntime;
        private System.Windows.Forms.Label lblRating;
        private System.Windows.Forms.TextBox txtRating;
        private System.Windows.Forms.Label lblPlot;
        private System.Windows.Forms.TextBox txtPlot;
        private System.Windows.Forms.Label lblGenres;
        private System.Windows.Forms.TextBox txtGenres;
        private System.Windows.Forms.Label lblDirectors;
        private System.Windows.Forms.TextBox txtDirectors;
        private System.Windows.Forms.Label lblActors;
        private System.Windows.Forms.TextBox txtActors;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
