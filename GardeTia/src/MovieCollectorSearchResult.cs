namespace GardeTia {
    /// <summary>
    /// Pairs a movie with the provider it came from; the movie can be replaced later, the provider
    /// cannot.
    /// </summary>
    public class MovieCollectorSearchResult {

        //fields
        private MovieInfo mi;
        private IMovieProviderExt provider;

        //constructor
        public MovieCollectorSearchResult(MovieInfo mi, IMovieProviderExt mp) {
            this.mi = mi;
            this.provider = mp;
        }

        //properties

        public MovieInfo MovieInfo {
            set { this.mi = value; }
            get { return this.mi; }
        }

        public IMovieProviderExt Provider {
            get { return this.provider; }
        }

    }
}
