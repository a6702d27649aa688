using System.Collections.Generic;
using System.Net;

namespace GardeTia
{
    /// <summary>
    /// What every provider plug-in tells about itself.
    /// </summary>
    public interface IProviderBase
    {
        string Name { get; }
        string Language { get; }
        string Homepage { get; }
        WebProxy Proxy { get; set; }
    }

    /// <summary>
    /// Looks movies up on a web site.
    /// </summary>
    public interface IMovieProvider : IProviderBase
    {
        bool SupportsCover { get; }
        bool SupportsPlot { get; }
        bool SupportsRating { get; }
        bool SupportsCastAndDirector { get; }
        MovieInfo Get(string Url);
        List<MovieInfoSearchResult> Search(string Title);
    }

    /// <summary>
    /// A movie provider that tells its author and version (shown by the update manager).
    /// </summary>
    public interface IMovieProviderExt : IMovieProvider, IProviderBase
    {
        string Author { get; }
        string Version { get; }
    }

    /// <summary>
    /// Looks albums up on a web site.
    /// </summary>
    public interface IMusicProvider : IProviderBase
    {
        bool SupportsCover { get; }
        bool SupportsInfo { get; }
        bool SupportsRating { get; }
        AlbumInfo Get(string Url);
        List<AlbumInfoSearchResult> Search(string Artist, string Album);
    }

    /// <summary>
    /// Looks fan art (backdrops) of a movie up on a web site.
    /// </summary>
    public interface IFanArtProvider : IProviderBase
    {
        FanArtInfo Get(string Url);
        List<FanArtSearchResult> Search(string Title);
    }
}
