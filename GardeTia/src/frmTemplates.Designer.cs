namespace GardeTia
{
    partial class frmTemplates
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.templates = new GardeTia.TemplatePane();
            this.btnApply = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // templates
            // 
            this.templates.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.templates.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.templates.Location = new System.Drawing.Point( 0, 0 );
            this.templates.Name = "templates";
            this.templates.Size = new System.Drawing.Size( 288, 312 );
            this.templates.TabIndex = 0;
            this.templates.OnButtonClick += new System.EventHandler( this.templates_OnButtonClick );
            // 
            // btnApply
            // 
            this.btnApply.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnApply.Enabled = false;
            this.btnApply.Location = new System.Drawing.Point( 105, 320 );
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size( 75, 23 );
            this.btnApply.TabIndex = 1;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler( this.btnApply_Click );
            // 
            // frmTemplates
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 284, 354 );
            this.Controls.Add( this.btnApply );
            this.Controls.Add( this.templates );
            this.DockAreas = ( (WeifenLuo.WinFormsUI.Docking.DockAreas)( ( ( ( ( WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft )
                        | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight )
                        | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop )
                        | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom ) ) );
            this.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.Name = "frmTemplates";
            this.ShowIcon = false;
            this.Text = "Templates";
            this.Load += new System.EventHandler( this.frmTemplates_Load );
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.frmTemplates_FormClosing );
            this.ResumeLayout( false );

        }

        #endregion

        private GardeTia.TemplatePane templates;
        private System.Windows.Forms.Button btnApply;
    }
}
