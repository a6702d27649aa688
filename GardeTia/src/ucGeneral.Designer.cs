namespace GardeTia {
    partial class ucGeneral {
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
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            this.gbModel = new System.Windows.Forms.GroupBox();
            this.cbModel = new System.Windows.Forms.ComboBox();
            this.chkCheckForUpdatesAtStartup = new System.Windows.Forms.CheckBox();
            this.lblOpenRecentlyList = new System.Windows.Forms.Label();
            this.txtOpenRecentlyList = new System.Windows.Forms.TextBox();
            this.gbModel.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbModel
            // 
            this.gbModel.Controls.Add(this.cbModel);
            this.gbModel.Location = new System.Drawing.Point(16, 8);
            this.gbModel.Name = "gbModel";
            this.gbModel.Size = new System.Drawing.Size(296, 56);
            this.gbModel.TabIndex = 0;
            this.gbModel.TabStop = false;
            this.gbModel.Text = "Model";
            // 
            // cbModel
            // 
            this.cbModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbModel.Location = new System.Drawing.Point(16, 21);
            this.cbModel.Name = "cbModel";
            this.cbModel.Size = new System.Drawing.Size(264, 21);
            this.cbModel.TabIndex = 0;
            // 
            // chkCheckForUpdatesAtStartup
            // 
            this.chkCheckForUpdatesAtStartup.AutoSize = true;
            this.chkCheckForUpdatesAtStartup.Location = new System.Drawing.Point(16, 80);
            this.chkCheckForUpdatesAtStartup.Name = "chkCheckForUpdatesAtStartup";
            this.chkCheckForUpdatesAtStartup.Size = new System.Drawing.Size(166, 17);
            this.chkCheckForUpdatesAtStartup.TabIndex = 1;
            this.chkCheckForUpdatesAtStartup.Text = "Check for updates at startup";
            this.chkCheckForUpdatesAtStartup.UseVisualStyleBackColor = true;
            // 
            // lblOpenRecentlyList
            // 
            this.lblOpenRecentlyList.AutoSize = true;
            this.lblOpenRecentlyList.Location = new System.Drawing.Point(72, 111);
            this.lblOpenRecentlyList.Name = "lblOpenRecentlyList";
            this.lblOpenRecentlyList.Size = new System.Drawing.Size(191, 13);
            this.lblOpenRecentlyList.TabIndex = 3;
            this.lblOpenRecentlyList.Text = "Folders kept in the Open Recent list";
            // 
            // txtOpenRecentlyList
            // 
            this.txtOpenRecentlyList.Location = new System.Drawing.Point(16, 108);
            this.txtOpenRecentlyList.MaxLength = 2;
            this.txtOpenRecentlyList.Name = "txtOpenRecentlyList";
            this.txtOpenRecentlyList.Size = new System.Drawing.Size(48, 20);
            this.txtOpenRecentlyList.TabIndex = 2;
            this.txtOpenRecentlyList.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOpenRecentlyList_KeyPress);
            // 
            // ucGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtOpenRecentlyList);
            this.Controls.Add(this.lblOpenRecentlyList);
            this.Controls.Add(this.chkCheckForUpdatesAtStartup);
            this.Controls.Add(this.gbModel);
            this.Name = "ucGeneral";
            this.Size = new System.Drawing.Size(432, 318);
            this.gbModel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox gbModel;
        public System.Windows.Forms.ComboBox cbModel;
        public System.Windows.Forms.CheckBox chkCheckForUpdatesAtStartup;
        private System.Windows.Forms.Label lblOpenRecentlyList;
        public System.Windows.Forms.TextBox txtOpenRecentlyList;
    }
}
