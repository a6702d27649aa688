using System.Drawing;

namespace GardeTia {
    /// <summary>
    /// One backdrop found for a movie: the movie searched, the fan art it belongs to, the backdrop,
    /// its downloaded thumbnail and the provider it came from.
    /// </summary>
    public class FanArtCollectorSearchResult {

        //fields
        private MovieInfo mi;
        private FanArtInfo fanArtInfo;
        private BackDrop backDrop;
        private Image imageThumb;
        private IFanArtProvider provider;

        //constructor
        public FanArtCollectorSearchResult(MovieInfo mi, FanArtInfo fa, BackDrop bd, Image thumb, IFanArtProvider p) {
            this.mi = mi;
            this.fanArtInfo = fa;
            this.backDrop = bd;
            this.imageThumb = thumb;
            this.provider = p;
        }

        //properties

        public MovieInfo MovieInfo {
            get { return this.mi; }
        }

        public FanArtInfo FanArtInfo {
            get { return this.fanArtInfo; }
        }

        public BackDrop BackDrop {
            get { return this.backDrop; }
        }

        public Image ImageThumb {
            get { return this.imageThumb; }
        }

        public IFanArtProvider Provider {
            get { return this.provider; }
        }

    }
}
