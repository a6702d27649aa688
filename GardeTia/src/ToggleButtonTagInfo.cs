namespace GardeTia
{
  /// <summary>
  /// This class is used to hold <see cref="MovieInfo"/> and other info associated with <see cref="ToggleButton"/> objects .
  /// </summary>
  public class ToggleButtonTagInfo
  {
    #region Constructors

    /// <summary>
    /// Only the movie is stored here, so AlbumInfo stays null for tags built with this constructor.
    /// </summary>
    public ToggleButtonTagInfo(MovieInfo MovieInfo, string ProviderName)
    {
      mi = MovieInfo;
      providerName=ProviderName;
    }

    /// <summary>
    /// Only the album is stored here, so MovieInfo stays null for tags built with this constructor.
    /// </summary>
    public ToggleButtonTagInfo(AlbumInfo AlbumInfo, string ProviderName)
    {
      ai = AlbumInfo;
      providerName=ProviderName;
    }

    #endregion

    #region Member Variables

    MovieInfo mi = null;
    AlbumInfo ai = null;
    string providerName = string.Empty;

    #endregion

    #region Properties

    public MovieInfo MovieInfo
    {
      get { return mi; }
    }

    public AlbumInfo AlbumInfo
    {
      get { return ai; }
    }

    public string ProviderName
    {
      get { return providerName; }
    }

    #endregion

  }

  /// <summary>
  /// This class is used to hold <see cref="ToggleButton"/> objects .
  /// </summary>
  public class PaneItemEventArgs
  {
    #region Constructors

    /// <summary>
    /// ButtonClicked stays null when the args are built with this constructor.
    /// </summary>
    public PaneItemEventArgs()
    {
    }

    public PaneItemEventArgs(ToggleButton ButtonClicked)
    {
      buttonClicked = ButtonClicked;
    }

    #endregion

    #region Member Variables

    ToggleButton buttonClicked = null;

    #endregion

    #region Properties

    public ToggleButton ButtonClicked
    {
      get { return buttonClicked; }
    }

    #endregion

  }

}
