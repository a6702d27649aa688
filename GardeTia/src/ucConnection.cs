/*
 * Fills the connection options page from AppConfig.Instance.Settings. The constructor localizes
 * the captions, copies each setting into its control, and enables the proxy server, port, username
 * and password boxes only while the proxy option is chosen.
 */
using System;
using System.Windows.Forms;

namespace GardeTia
{
    public partial class ucConnection : UserControl
    {
        /// <summary>
        /// The settings object is read only by the constructor.
        /// </summary>
        Settings s = AppConfig.Instance.Settings;

        public ucConnection()
        {
            InitializeComponent();
            SetLanguage();

            rdIE.Checked = s.connectionUseIE;
            rdDC.Checked = s.connectionDC;
            rdProxy.Checked = s.connectionProxy;
            txtProxy.Text = s.connectionProxySrv;
            txtPort.Text = s.connectionProxyPort;
            txtProxyUsername.Text = s.connectionProxyUsername;
            txtProxyPassword.Text = s.connectionProxyPassword;

            // The proxy fields start out enabled or disabled to match rdProxy; rdIE_Click keeps
            // them in step afterwards.
            txtProxy.Enabled = rdProxy.Checked;
            txtPort.Enabled = rdProxy.Checked;
            txtProxyUsername.Enabled = rdProxy.Checked;
            txtProxyPassword.Enabled = rdProxy.Checked;

            // numThreads accepts 1 to 20, so a DownloadThreads value outside that range makes the
            // Value setter throw ArgumentOutOfRangeException.
            numThreads.Value = s.DownloadThreads;
        }
        
        private void SetLanguage()
        {
            this.gbConnection.Text      = AppConfig.L["OPTIONS_CONNECTION_INTERNET"];
            this.rdIE.Text              = AppConfig.L["OPTIONS_CONNECTION_USE_IE"];
            this.rdDC.Text              = AppConfig.L["OPTIONS_CONNECTION_USE_DIRECT"];
            this.rdProxy.Text           = AppConfig.L["OPTIONS_CONNECTION_USE_PROXY"];
            this.lblProxy.Text          = AppConfig.L["OPTIONS_CONNECTION_PROXY"];
            this.lblPort.Text           = AppConfig.L["OPTIONS_CONNECTION_PORT"];
            this.lblUsername.Text       = AppConfig.L["OPTIONS_CONNECTION_USERNAME"];
            this.lblPassword.Text       = AppConfig.L["OPTIONS_CONNECTION_PASSWORD"];
            this.gbDownload.Text        = AppConfig.L["OPTIONS_CONNECTION_DOWNLOAD"];
            this.lblDownloads.Text      = AppConfig.L["OPTIONS_CONNECTION_CONCURRENT"];
        }

        /// <summary>
        /// The designer wires this handler to the Click of all three radio buttons, so choosing any
        /// of them re-evaluates the proxy fields.
        /// </summary>
        private void rdIE_Click( object sender, EventArgs e )
        {
            txtProxy.Enabled = rdProxy.Checked;
            txtPort.Enabled = rdProxy.Checked;
            txtProxyUsername.Enabled = rdProxy.Checked;
            txtProxyPassword.Enabled = rdProxy.Checked;
        }
    }
}
