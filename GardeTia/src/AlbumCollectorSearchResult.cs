/*
 * Pairs an AlbumInfo with an IMusicProvider. The album can be replaced later through its setter,
 * while the provider stays fixed once the object is constructed.
 */
namespace GardeTia {
    public class AlbumCollectorSearchResult {
               
        //fields
        private AlbumInfo ai;
        private IMusicProvider provider;

        //constructor
        public AlbumCollectorSearchResult(AlbumInfo ai, IMusicProvider mp) {            
            this.ai = ai;
            this.provider = mp;
        }

        //properties

        public AlbumInfo AlbumInfo {
            set { this.ai = value; }
            get { return this.ai; }
        }

        public IMusicProvider Provider {
            get { return this.provider; }
        }

    }
}
