namespace GardeTia
{
    partial class TemplatePane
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
            this.flImageContainer = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flImageContainer
            // 
            this.flImageContainer.AutoScroll = true;
            this.flImageContainer.BackColor = System.Drawing.Color.White;
            this.flImageContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flImageContainer.Location = new System.Drawing.Point(0, 0);
            this.flImageContainer.Name = "flImageContainer";
            this.flImageContainer.Size = new System.Drawing.Size(381, 120);
            this.flImageContainer.TabIndex = 2;
            this.flImageContainer.MouseMove += new System.Windows.Forms.MouseEventHandler(this.flImageContainer_MouseMove);
            this.flImageContainer.MouseClick += new System.Windows.Forms.MouseEventHandler(this.flImageContainer_MouseClick);
            // 
            // TemplatePane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.flImageContainer);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "TemplatePane";
            this.Size = new System.Drawing.Size(381, 120);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.FlowLayoutPanel flImageContainer;
    }
}
