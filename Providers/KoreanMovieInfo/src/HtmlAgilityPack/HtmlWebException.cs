using System;
using System.Xml.XPath;

namespace KoreanMovieInfo.HtmlAgilityPack
{
    /// <summary>
    /// Carries only a message; no inner exception is attached.
    /// </summary>
    public class HtmlWebException : Exception
    {
        public HtmlWebException(string message)
            :
            base(message)
        {
        }
     }
}
