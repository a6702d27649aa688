/*
 * Carries an AlbumCollectorStatus together with the AlbumInfo it concerns. Both values are set
 * once in the constructor and can only be read afterwards.
 */
namespace GardeTia {
    public class AlbumCollectorEventArgs {
        
        //fields
        private AlbumInfo albumInfo;
        private AlbumCollectorStatus status;

        //constructor
        public AlbumCollectorEventArgs(AlbumCollectorStatus Status, AlbumInfo ai) {
            this.albumInfo = ai;
            this.status = Status;
        }

        //properties
        public AlbumInfo AlbumInfo {
            get { return albumInfo; }
        }

        public AlbumCollectorStatus Status {
            get { return status; }
        }

    }
}
