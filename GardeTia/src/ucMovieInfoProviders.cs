using System;
using System.ComponentModel;
using System.Windows.Forms;
using GardeTia.Common;

namespace GardeTia
{
    partial class ucMovieInfoProviders : UserControl
    {
        // store the Settings object in a temporary object
        private Settings s = AppConfig.Instance.Settings;

        public ucMovieInfoProviders()
        {
            InitializeComponent();
            SetLanguage();

            ListViewItem li;
            foreach ( IMovieProviderExt p in AppConfig.Instance.Providers.movieProviders )
            {
                // Sub-items must follow the column order Name, Language, Version, Homepage, Cover,
                // Plot, Rating, Cast, because mnuVisitHomepage_Click reads the homepage at index 3.
                li = new ListViewItem( p.Name );
                li.SubItems.Add( p.Language );
                li.SubItems.Add( p.Version );
                li.SubItems.Add( p.Homepage );
                li.SubItems.Add( p.SupportsCover ? "●" : "" );
                li.SubItems.Add( p.SupportsPlot ? "●" : "" );
                li.SubItems.Add( p.SupportsRating ? "●" : "" );
                li.SubItems.Add( p.SupportsCastAndDirector ? "●" : "" );
                // A checked row means the provider is not disabled.
                li.Checked = !HelperEx.IsMovieInfoProviderDisabled(p.Name);
                this.lstProviders.Items.Add( li );
            }
        }

        private void SetLanguage()
        {
            this.colName.Text       = AppConfig.L["OPTIONS_MUSIC_PROVIDER_NAME"];
            this.colLanguage.Text   = AppConfig.L["OPTIONS_MUSIC_PROVIDER_LANGUAGE"];
            this.colVersion.Text    = AppConfig.L["OPTIONS_MUSIC_PROVIDER_VERSION"];
            this.colHomepage.Text   = AppConfig.L["OPTIONS_MUSIC_PROVIDER_HOMEPAGE"];
            this.colCover.Text      = AppConfig.L["OPTIONS_MUSIC_PROVIDER_COVER"];
            this.colPlot.Text       = AppConfig.L["OPTIONS_MUSIC_PROVIDER_PLOT"];
            this.colRating.Text     = AppConfig.L["OPTIONS_MUSIC_PROVIDER_RATING"];
            // The text is a label's, where "&&" shows one "&"; a column header shows it as typed.
            this.colCastDirector.Text = AppConfig.L["MOVIE_COLLECTOR_CAST_DIRECTOR"].Replace( "&&", "&" );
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
