using System;
using System.ComponentModel;
using System.Windows.Forms;
using GardeTia.Common;

namespace GardeTia
{
    partial class ucFanArtProviders : UserControl
    {
        // store the Settings object in a temporary object
        private Settings s = AppConfig.Instance.Settings;

        public ucFanArtProviders()
        {
            InitializeComponent();
            SetLanguage();

            ListViewItem li;
            foreach ( IFanArtProvider p in AppConfig.Instance.Providers.fanArtProviders )
            {
                // Sub-items must follow the column order Name, Language, Version, Homepage,
                // because mnuVisitHomepage_Click reads the homepage at index 3.
                li = new ListViewItem( p.Name );
                li.SubItems.Add( p.Language );
                li.SubItems.Add( (string)AppConfig.Instance.Providers.GetVersions( typeof( IFanArtProvider ) )[p.Name] );
                li.SubItems.Add( p.Homepage );
                // A checked row means the provider is not disabled.
                li.Checked = !HelperEx.IsFanArtProviderDisabled(p.Name);
                this.lstProviders.Items.Add( li );
            }
        }

        private void SetLanguage()
        {
            this.colName.Text       = AppConfig.L["OPTIONS_MUSIC_PROVIDER_NAME"];
            this.colLanguage.Text   = AppConfig.L["OPTIONS_MUSIC_PROVIDER_LANGUAGE"];
            this.colVersion.Text    = AppConfig.L["OPTIONS_MUSIC_PROVIDER_VERSION"];
            this.colHomepage.Text   = AppConfig.L["OPTIONS_MUSIC_PROVIDER_HOMEPAGE"];
        }

        #region Popup Menu Events

        private void mnuVisitHomepage_Click( object sender, EventArgs e )
        {
            ShellExecute.Run( "http://" + lstProviders.SelectedItems[0].SubItems[3].Text );
        }

        private void menu_Opening( object sender, CancelEventArgs e )
        {
            // Cancelling on empty space keeps the menu closed, so SelectedItems[0] in
            // mnuVisitHomepage_Click always has an item.
            if ( lstProviders.SelectedItems.Count == 0 )
            { e.Cancel = true; }
        }
        #endregion
    }
}
