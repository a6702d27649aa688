
/*
 * A wizard step with no controls of its own; the constructor titles it "Template upload", starts
 * it with Next disabled and records the given preceding step index.
 */
namespace GardeTia
{
    public class ucUploadTemplate : Wizard
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The step starts with Next disabled. PreviousIndex is stored as Previous.
        /// </summary>
        public ucUploadTemplate(int PreviousIndex)
        {
            InitializeComponent();

            Header = "Template upload";
            NextEnabled = false;
            Previous = PreviousIndex;
        }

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
        /// Only the name, the 600x225 size and font-based scaling are set here, and no child
        /// controls are added.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ucUploadTemplate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ucUploadTemplate";
            this.Size = new System.Drawing.Size(600, 225);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
