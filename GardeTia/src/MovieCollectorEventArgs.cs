namespace GardeTia {
    /// <summary>
    /// Pairs a collector status with the movie it concerns, both fixed at construction.
    /// </summary>
    public class MovieCollectorEventArgs {

        //fields
        private MovieInfo movieInfo;
        private MovieCollectorStatus status;

        //constructor
        public MovieCollectorEventArgs(MovieCollectorStatus Status, MovieInfo mi) {
            this.movieInfo = mi;
            this.status = Status;
        }

        //properties
        public MovieInfo MovieInfo {
            get { return movieInfo; }
        }

        public MovieCollectorStatus Status {
            get { return status; }
        }

    }
}
