/*
 * Describes one search site for MyMP.Search: whether it is used, the URL template, the result
 * pattern, the detail-link templates and the next-page marker.
 */
using System.Collections.Generic;

namespace MyMP
{
    public class Search
    {
        public bool Enabled;
        public string Url;
        public string RegExp;
        public List<string> MoviePlotLink;
        /// <summary>
        /// This is the per-site result cap.
        /// </summary>
        public int MaxResult = 15;
        public string NextPage = "";

        public Search()
        {
            MoviePlotLink = new List<string>();
        }
    }
}
