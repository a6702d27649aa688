// Stand-in for the web hosts the providers name: the one small catalogue (catalogue.xml beside the
// exe) that every site renders its pages from and searches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace WebSites
{
    public class Movie
    {
        public string Id, Title, OriginalTitle, Year, Runtime, Plot, Rating, Certification, ImdbId;
        /// <summary>The title on Hebrew and Korean sites (empty when the catalogue has none); Series marks a TV series.</summary>
        public string HebrewTitle, KoreanTitle;
        public bool Series;
        public List<string> Genres = new List<string>();
        public List<string> Actors = new List<string>();
        public List<string> Directors = new List<string>();
        public List<string> Countries = new List<string>();
    }

    public class Album
    {
        public string Id, Artist, Title, Year, Label;
        public List<string> Genres = new List<string>();
        public List<string> Tracks = new List<string>();
    }

    public class Catalogue
    {
        public List<Movie> Movies = new List<Movie>();
        public List<Album> Albums = new List<Album>();

        /// <summary>catalogue.xml beside WebSites.exe (its original place, also when the assembly is shadow-copied).</summary>
        public static string DefaultPath
        {
            get { return Path.Combine(Path.GetDirectoryName(new Uri(typeof(Catalogue).Assembly.CodeBase).LocalPath), "catalogue.xml"); }
        }

        public static Catalogue Load(string path)
        {
            Catalogue catalogue = new Catalogue();
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            foreach (XmlElement e in doc.SelectNodes("/catalogue/movie"))
            {
                Movie movie = new Movie();
                movie.Id = e.GetAttribute("id");
                movie.Title = Text(e, "title");
                movie.OriginalTitle = Text(e, "originalTitle");
                movie.HebrewTitle = Text(e, "hebrewTitle");
                movie.KoreanTitle = Text(e, "koreanTitle");
                movie.Series = Text(e, "series") == "true";
                movie.Year = Text(e, "year");
                movie.Runtime = Text(e, "runtime");
                movie.Plot = Text(e, "plot");
                movie.Rating = Text(e, "rating");
                movie.Certification = Text(e, "certification");
                movie.ImdbId = Text(e, "imdb");
                movie.Genres = List(e, "genre");
                movie.Actors = List(e, "actor");
                movie.Directors = List(e, "director");
                movie.Countries = List(e, "country");
                catalogue.Movies.Add(movie);
            }
            foreach (XmlElement e in doc.SelectNodes("/catalogue/album"))
            {
                Album album = new Album();
                album.Id = e.GetAttribute("id");
                album.Artist = Text(e, "artist");
                album.Title = Text(e, "title");
                album.Year = Text(e, "year");
                album.Label = Text(e, "label");
                album.Genres = List(e, "genre");
                album.Tracks = List(e, "track");
                catalogue.Albums.Add(album);
            }
            return catalogue;
        }

        /// <summary>Movies whose title, original title, Hebrew or Korean title contains the query, ignoring case.</summary>
        public List<Movie> SearchMovies(string query)
        {
            List<Movie> found = new List<Movie>();
            query = (query ?? string.Empty).Trim();
            if (query.Length == 0)
                return found;
            foreach (Movie movie in Movies)
            {
                if (Contains(movie.Title, query) || Contains(movie.OriginalTitle, query) || Contains(movie.HebrewTitle, query) || Contains(movie.KoreanTitle, query))
                    found.Add(movie);
            }
            return found;
        }

        /// <summary>Albums whose artist contains the artist query and whose title contains the album query (when given).</summary>
        public List<Album> SearchAlbums(string artist, string album)
        {
            List<Album> found = new List<Album>();
            artist = (artist ?? string.Empty).Trim();
            album = (album ?? string.Empty).Trim();
            if (artist.Length == 0 && album.Length == 0)
                return found;
            foreach (Album a in Albums)
            {
                if (Contains(a.Artist, artist) && Contains(a.Title, album))
                    found.Add(a);
            }
            return found;
        }

        public Movie FindMovie(string id)
        {
            return Movies.Find(m => m.Id == id);
        }

        public Album FindAlbum(string id)
        {
            return Albums.Find(a => a.Id == id);
        }

        private static bool Contains(string text, string query)
        {
            return text.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static string Text(XmlElement e, string name)
        {
            XmlNode node = e.SelectSingleNode(name);
            return node == null ? string.Empty : node.InnerText.Trim();
        }

        private static List<string> List(XmlElement e, string name)
        {
            List<string> list = new List<string>();
            foreach (XmlNode node in e.SelectNodes(name))
                list.Add(node.InnerText.Trim());
            return list;
        }
    }
}
