/*
 * Holds the application's settings with their defaults, plus a string converter that offers a
 * fixed list of model names. The public properties carry Category and Description attributes, so a
 * property grid can group and describe them. The many public fields, such as connection, provider
 * and template choices, are plain values that a property grid does not list, since it shows
 * properties only.
 */
using System.Collections.Generic;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace GardeTia
{
    [DefaultProperty("Settings")]
    public class Settings
    {
        private string model = "TViX M-6500A";
        public string Model
        {
          get { return model; }
          set { model = value; }
        }


        public bool checkForUpdatesAtStartup = true;

        #region Misc.
        private bool keepCoverPicture = true;
        [Category("Misc")]
        [Description("When updating movie info from provider, do not overwrite current cover picture")]
        public bool KeepCoverPicture
        {
            set { keepCoverPicture = value; }
            get { return keepCoverPicture; }
        }

        private bool showRatingOnFolderImage = true;
        [Category("Misc")]
        [Description("Shows the movie rating in the upper-left corner on the folder, the rating is just showed at runtime, it's not being saved to folder.jpg")]
        public bool ShowRatingOnFolderImage
        {
            set { showRatingOnFolderImage = value; }
            get { return showRatingOnFolderImage; }
        }

        private int keepOpenRecentList = 4;
        [Category("Misc")]
        [TypeConverter(typeof(SettingsCoverSize))]
        [Description("How many items should be saved in Open Recent list, default is 4")]
        public int KeepOpenRecentList
        {
            set { keepOpenRecentList = value; }
            get { return keepOpenRecentList; }
        }

        private int coverSize = 5;
        [Category("Misc")]
        [TypeConverter(typeof(SettingsCoverSize))]
        [Description("Size of cover in folder view")]
        public int CoverSize
        {
            set { coverSize = value; }
            get { return coverSize; }
        }
        #endregion

        #region Images
        /// <summary>
        /// The setter stores any value unchanged, so keeping it within the 0-100 range in the
        /// description is left to callers.
        /// </summary>
        private int coverQuality = 75;

        #region Cover.jpg

        [Category("Images")]
        [Description("Picture quality of folder.jpg (valid values are 0-100 and default is set to 75)")]
        public int CoverQuality
        {
            set { coverQuality = value; }
            get { return coverQuality; }
        }

        #endregion

        #region Background.jpg
        private int backgroundQuality = 75;

        [Category("Images")]
        [Description("Picture quality of TViX.jpg (valid values are 0-100 and default is set to 75)")]
        public int BackgroundQuality
        {
            set { backgroundQuality = value; }
            get { return backgroundQuality; }
        }

        /// <summary>
        /// BgAutoResize is a public field, so unlike the quality properties around it, it has no
        /// grid category or description.
        /// </summary>
        public bool BgAutoResize = true;
        #endregion
        #endregion


        public bool connectionDC = false;
        public bool connectionProxy = false;

        public bool connectionUseIE = true;
        public string connectionProxySrv = string.Empty;
        public string connectionProxyPort = string.Empty;
        public string connectionProxyUsername = string.Empty;
        public string connectionProxyPassword = string.Empty;



        /// <summary>
        /// The disabled lists hold provider entries as strings, kept separately for movie info,
        /// music info and fan art, and all start empty.
        /// </summary>
        public List<string> disabledMovieInfoProviders = new List<string>();
        public List<string> disabledMusicInfoProviders = new List<string>();
        public List<string> disabledFanArtProviders = new List<string>();



        public string language = "en-US";
        public string defaultTemplate = "Standard 720p";
        /// <summary>
        /// Every default provider list starts empty, and movie and music choices are kept in
        /// separate lists.
        /// </summary>
        public List<string> defaultFanArtProviders = new List<string>();
        public List<string> defaultCoverProviders = new List<string>();
        public List<string> defaultMovieInfoProviders = new List<string>();
        public List<string> defaultRatingProviders = new List<string>();
        public List<string> defaultCastDirectorProviders = new List<string>();




        /// <summary>
        /// The music template default has the same value as the movie template default above.
        /// </summary>
        public string defaultMusicTemplate = "Standard 720p";
        public List<string> defaultMusicCoverProviders = new List<string>();
        public List<string> defaultMusicAlbumInfoProviders = new List<string>();
        public List<string> defaultMusicRatingProviders = new List<string>();
        public bool showCoverRealSize = false;


        public int DownloadThreads = 10;

        public List<string> nmtRootPaths = new List<string>();

        public string ContentBgZoomLevel = "Stretch_Keep_AR";
    }

    /// <summary>
    /// Supplies a drop-down of four model strings for a property grid. Because the list is not
    /// exclusive, a user can still type any other value.
    /// </summary>
    public class SettingsModel : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            string[] values = { "M-7000A", "M-6500A", "M-5100SH", "M-4100SH" };
            return new StandardValuesCollection(values);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }
    }
}
