/*
 * Holds a pair of names for a zoom level, fixed at construction and exposed read-only.
 */
namespace GardeTia
{
    public class ZoomLevel
    {
        string shortName = string.Empty;
        string longName = string.Empty;

        public ZoomLevel(string shortName, string longName)
        {
            this.shortName = shortName;
            this.longName = longName;
        }

        public string ShortName
        {
            get
            {
                return shortName;
            }
        }

        public string LongName
        {
            get
            {
                return longName;
            }
        }
    }
}
