using System;
using System.Collections.Generic;

namespace GardeTia
{
    /// <summary>
    /// What movie, album and fan art information have in common: the found values and where the title lives.
    /// </summary>
    public class InfoBase
    {
        public string Title = string.Empty;
        public string Year = string.Empty;
        public string Link = string.Empty;
        public string CoverLinkFront = string.Empty;
        public string Rating = string.Empty;
        public string TitleDirectory = string.Empty;
        public string FolderName = string.Empty;
        public string FolderNameClean = string.Empty;
        public string GUID = string.Empty;
        public string Template = string.Empty;

        public override string ToString()
        {
            return Link + "|" + Title + "|" + Year + "|" + GUID;
        }
    }

    public class MovieInfo : InfoBase
    {
        public string OriginalTitle = string.Empty;
        public string Runtime = string.Empty;
        public string Plot = string.Empty;
        public string Certification = string.Empty;
        public string IMDBLink = string.Empty;
        public string Description = string.Empty;
        public string ProviderName = string.Empty;
        public string HTML = string.Empty;
        public string SoundFormats = string.Empty;
        public string Resolutions = string.Empty;
        public string MediaFormats = string.Empty;
        public List<string> Genres = new List<string>();
        public List<string> Actors = new List<string>();
        public List<string> Directors = new List<string>();
        public List<string> Countries = new List<string>();
        public List<string> Covers = new List<string>();

        public MovieInfo Copy()
        {
            MovieInfo mi = (MovieInfo)MemberwiseClone();
            mi.Genres = Genres == null ? null : new List<string>(Genres);
            mi.Actors = Actors == null ? null : new List<string>(Actors);
            mi.Directors = Directors == null ? null : new List<string>(Directors);
            mi.Countries = Countries == null ? null : new List<string>(Countries);
            mi.Covers = Covers == null ? null : new List<string>(Covers);
            return mi;
        }
    }

    public class Track
    {
        public string Title = string.Empty;
    }

    public class AlbumInfo : InfoBase
    {
        public string Artist = string.Empty;
        public string Label = string.Empty;
        public List<Track> Tracks = new List<Track>();

        public AlbumInfo Copy()
        {
            AlbumInfo ai = (AlbumInfo)MemberwiseClone();
            ai.Tracks = Tracks == null ? null : new List<Track>(Tracks);
            return ai;
        }
    }

    public class BackDrop
    {
        public string Url = string.Empty;
        public string ThumbUrl = string.Empty;
    }

    public class FanArtInfo : InfoBase
    {
        public List<BackDrop> BackDrops = new List<BackDrop>();
    }

    public class MovieInfoSearchResult
    {
        public string Title = string.Empty;
        public string Link = string.Empty;

        public override string ToString()
        {
            return Title + " (" + Link + ")";
        }
    }

    public class AlbumInfoSearchResult
    {
        public string Title = string.Empty;
        public string Link = string.Empty;
    }

    public class FanArtSearchResult
    {
        public string Title = string.Empty;
        public string Link = string.Empty;
    }

    /// <summary>
    /// The outcome of a provider's lookup.
    /// </summary>
    public enum MovieProviderError
    {
        None,
        NotFound,
        Error
    }
}
