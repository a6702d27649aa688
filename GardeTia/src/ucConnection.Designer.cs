using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace GardeTia
{
    public partial class ucConnection : UserControl
    {
        private IContainer components;
        private Label lblProxy;
        private Label lblPort;
        public RadioButton rdIE;
        public RadioButton rdDC;
        public RadioButton rdProxy;
        public TextBox txtProxy;
        public TextBox txtPort;
        private GroupBox gbConnection;
        private GroupBox gbDownload;
        private Label lblDownloads;
        public NumericUpDown numThreads;
        public TextBox txtProxyPassword;
        private Label lblPassword;
        public TextBox txtProxyUsername;
        private Label lblUsername;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.rdIE = new System.Windows.Forms.RadioButton();
            this.rdDC = new System.Windows.Forms.RadioButton();
            this.rdProxy = new System.Windows.Forms.RadioButton();
            this.lblProxy = new System.Windows.Forms.Label();
            this.txtProxy = new System.Windows.Forms.TextBox();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.gbConnection = new System.Windows.Forms.GroupBox();
            this.txtProxyPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtProxyUsername = new System.Windows.Forms.TextBox();
            this.lblUsername = new System.Windows.Forms.Label();
            this.gbDownload = new System.Windows.Forms.GroupBox();
            this.lblDownloads = new System.Windows.Forms.Label();
            this.numThreads = new System.Windows.Forms.NumericUpDown();
            this.gbConnection.SuspendLayout();
            this.gbDownload.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.numThreads ) ).BeginInit();
            this.SuspendLayout();
            // 
            // rdIE
            // 
            this.rdIE.AutoSize = true;
            this.rdIE.Location = new System.Drawing.Point( 24, 32 );
            this.rdIE.Name = "rdIE";
            this.rdIE.Size = new System.Drawing.Size( 219, 17 );
            this.rdIE.TabIndex = 0;
            this.rdIE.TabStop = true;
            this.rdIE.Text = "Use Internet Explorer connection settings";
            this.rdIE.UseVisualStyleBackColor = true;
            this.rdIE.Click += new System.EventHandler( this.rdIE_Click );
            // 
            // rdDC
            // 
            this.rdDC.AutoSize = true;
            this.rdDC.Location = new System.Drawing.Point( 24, 64 );
            this.rdDC.Name = "rdDC";
            this.rdDC.Size = new System.Drawing.Size( 110, 17 );
            this.rdDC.TabIndex = 1;
            this.rdDC.TabStop = true;
            this.rdDC.Text = "Direct Connection";
            this.rdDC.UseVisualStyleBackColor = true;
            this.rdDC.Click += new System.EventHandler( this.rdIE_Click );
            // 
            // rdProxy
            // 
            this.rdProxy.AutoSize = true;
            this.rdProxy.Location = new System.Drawing.Point( 24, 96 );
            this.rdProxy.Name = "rdProxy";
            this.rdProxy.Size = new System.Drawing.Size( 73, 17 );
            this.rdProxy.TabIndex = 2;
            this.rdProxy.TabStop = true;
            this.rdProxy.Text = "Use Proxy";
            this.rdProxy.UseVisualStyleBackColor = true;
            this.rdProxy.Click += new System.EventHandler( this.rdIE_Click );
            // 
            // lblProxy
            // 
            this.lblProxy.Location = new System.Drawing.Point( 27, 123 );
            this.lblProxy.Name = "lblProxy";
            this.lblProxy.Size = new System.Drawing.Size( 93, 13 );
            this.lblProxy.TabIndex = 3;
            this.lblProxy.Text = "Proxy";
            this.lblProxy.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtProxy
            // 
            this.txtProxy.Location = new System.Drawing.Point( 126, 120 );
            this.txtProxy.Name = "txtProxy";
            this.txtProxy.Size = new System.Drawing.Size( 160, 20 );
            this.txtProxy.TabIndex = 4;
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point( 331, 120 );
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size( 56, 20 );
            this.txtPort.TabIndex = 6;
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point( 299, 123 );
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size( 26, 13 );
            this.lblPort.TabIndex = 5;
            this.lblPort.Text = "Port";
            this.lblPort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // gbConnection
            // 
            this.gbConnection.Controls.Add( this.txtProxyPassword );
            this.gbConnection.Controls.Add( this.lblPassword );
            this.gbConnection.Controls.Add( this.txtProxyUsername );
            this.gbConnection.Controls.Add( this.lblUsername );
            this.gbConnection.Controls.Add( this.rdProxy );
            this.gbConnection.Controls.Add( this.txtPort );
            this.gbConnection.Controls.Add( this.rdIE );
            this.gbConnection.Controls.Add( this.lblPort );
            this.gbConnection.Controls.Add( this.rdDC );
            this.gbConnection.Controls.Add( this.txtProxy );
            this.gbConnection.Controls.Add( this.lblProxy );
            this.gbConnection.Location = new System.Drawing.Point( 8, 8 );
            this.gbConnection.Name = "gbConnection";
            this.gbConnection.Size = new System.Drawing.Size( 405, 200 );
            this.gbConnection.TabIndex = 7;
            this.gbConnection.TabStop = false;
            this.gbConnection.Text = "Internet Connection";
            // 
            // txtProxyPassword
            // 
            this.txtProxyPassword.Location = new System.Drawing.Point( 126, 168 );
            this.txtProxyPassword.Name = "txtProxyPassword";
            this.txtProxyPassword.PasswordChar = '*';
            this.txtProxyPassword.Size = new System.Drawing.Size( 160, 20 );
            this.txtProxyPassword.TabIndex = 10;
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new System.Drawing.Point( 24, 171 );
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size( 96, 13 );
            this.lblPassword.TabIndex = 9;
            this.lblPassword.Text = "Password";
            this.lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtProxyUsername
            // 
            this.txtProxyUsername.Location = new System.Drawing.Point( 126, 144 );
            this.txtProxyUsername.Name = "txtProxyUsername";
            this.txtProxyUsername.Size = new System.Drawing.Size( 160, 20 );
            this.txtProxyUsername.TabIndex = 8;
            // 
            // lblUsername
            // 
            this.lblUsername.Location = new System.Drawing.Point( 24, 147 );
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size( 96, 13 );
            this.lblUsername.TabIndex = 7;
            this.lblUsername.Text = "Username";
            this.lblUsername.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // gbDownload
            // 
            this.gbDownload.Controls.Add( this.lblDownloads );
            this.gbDownload.Controls.Add( this.numThreads );
            this.gbDownload.Location = new System.Drawing.Point( 8, 216 );
            this.gbDownload.Name = "gbDownload";
            this.gbDownload.Size = new System.Drawing.Size( 405, 64 );
            this.gbDownload.TabIndex = 8;
            this.gbDownload.TabStop = false;
            this.gbDownload.Text = "Movie Information Download";
            // 
            // lblDownloads
            // 
            this.lblDownloads.AutoSize = true;
            this.lblDownloads.Location = new System.Drawing.Point( 72, 27 );
            this.lblDownloads.Name = "lblDownloads";
            this.lblDownloads.Size = new System.Drawing.Size( 223, 13 );
            this.lblDownloads.TabIndex = 3;
            this.lblDownloads.Text = "Number of concurrent downloads (default: 10)";
            // 
            // numThreads
            // 
            this.numThreads.Location = new System.Drawing.Point( 16, 24 );
            this.numThreads.Maximum = new decimal( new int[] {
            20,
            0,
            0,
            0} );
            this.numThreads.Minimum = new decimal( new int[] {
            1,
            0,
            0,
            0} );
            this.numThreads.Name = "numThreads";
            this.numThreads.Size = new System.Drawing.Size( 48, 20 );
            this.numThreads.TabIndex = 1;
            this.numThreads.Value = new decimal( new int[] {
            10,
            0,
            0,
            0} );
            // 
            // ucConnection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.gbDownload );
            this.Controls.Add( this.gbConnection );
            this.Name = "ucConnection";
            this.Size = new System.Drawing.Size( 532, 402 );
            this.gbConnection.ResumeLayout( false );
            this.gbConnection.PerformLayout();
            this.gbDownload.ResumeLayout( false );
            this.gbDownload.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.numThreads ) ).EndInit();
            this.ResumeLayout( false );

        }

        #endregion
    }
}
