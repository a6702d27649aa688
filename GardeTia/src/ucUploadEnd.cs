/*
 * Last page of a wizard, where the user starts the upload. Clicking Upload and confirming turns
 * off the Back step, enables and relabels Next as Close, disables the Upload button, then calls
 * udWizard.Upload and shows udWizard.UploadMessage in the label.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace GardeTia
{
    public class ucUploadEnd : Wizard
    {
        private System.ComponentModel.IContainer components;
        #region Destroyers
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Button btnUpload;
        private System.Windows.Forms.Label lblUpload;
        #region Wizard generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucUploadEnd));
            this.lblDescription = new System.Windows.Forms.Label();
            this.btnUpload = new System.Windows.Forms.Button();
            this.lblUpload = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(4, 4);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(593, 69);
            this.lblDescription.TabIndex = 0;
            this.lblDescription.Text = resources.GetString("lblDescription.Text");
            // 
            // btnUpload
            // 
            this.btnUpload.Location = new System.Drawing.Point(78, 76);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Size = new System.Drawing.Size(80, 45);
            this.btnUpload.TabIndex = 1;
            this.btnUpload.Text = "&Upload...";
            this.btnUpload.UseVisualStyleBackColor = true;
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // lblUpload
            // 
            this.lblUpload.Location = new System.Drawing.Point(164, 76);
            this.lblUpload.Name = "lblUpload";
            this.lblUpload.Size = new System.Drawing.Size(345, 138);
            this.lblUpload.TabIndex = 2;
            // 
            // ucUploadEnd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblUpload);
            this.Controls.Add(this.btnUpload);
            this.Controls.Add(this.lblDescription);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ucUploadEnd";
            this.Size = new System.Drawing.Size(600, 225);
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// PreviousIndex goes to Previous, and Next starts disabled, so the user can only go
        /// forward once an upload has been started.
        /// </summary>
        public ucUploadEnd(int PreviousIndex)
        {
            InitializeComponent();
            this.Header = "Last step";
            this.NextEnabled = false;
            this.Previous = PreviousIndex;
        }
        private void btnUpload_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Proceed with upload?", "Upload", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK) {
                this.PreviousChanged(this, false);
                this.NextEnabled = true;
                this.NextChanged(this, "&Close");
                // Disabling the button before calling Upload keeps a second click from starting
                // another upload.
                this.btnUpload.Enabled = false;
                // Both branches put the same message in the label, so the text alone reports
                // success or failure.
                if (udWizard.Upload()) {
                    this.lblUpload.Text = udWizard.UploadMessage;
                }
                else {
                    this.lblUpload.Text = udWizard.UploadMessage;
                }
            }
        }
    }
}
