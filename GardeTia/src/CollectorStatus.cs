namespace GardeTia
{
    /// <summary>
    /// The stage of one movie in MovieCollector, reported through MovieCollectorEventArgs.
    /// </summary>
    public enum MovieCollectorStatus
    {
        Searching,
        SearchCompleted,
        DownloadingMovieInfo,
        Finished,
        Error
    }

    /// <summary>
    /// The stage of one album in MusicCollector; the names are those of MovieCollectorStatus.
    /// </summary>
    public enum AlbumCollectorStatus
    {
        Searching,
        SearchCompleted,
        DownloadingMovieInfo,
        Finished,
        Error
    }

    public delegate void MovieCollectorEvent(object sender, MovieCollectorEventArgs e);

    public delegate void AlbumCollectorEvent(object sender, AlbumCollectorEventArgs e);

    /// <summary>
    /// Raised by the selection panes; e is null when empty space of the pane is clicked.
    /// </summary>
    public delegate void PaneItemEventHandler(object sender, PaneItemEventArgs e);
}
