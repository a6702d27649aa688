/*
 * Static helpers the provider uses to fetch pages and turn matched HTML into plain values. URLGet
 * downloads a page with browser-like headers, optionally as a form post, and returns error text
 * instead of throwing. GetRegexResult pulls group 1 out of that text. StripHTML, with Extract
 * finding each tag, then cleans the captured strings together with TrimPlot, TransformRuntime and
 * TransformRating. The class has no fields, so no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Sratim.co.il.My;

namespace Sratim.co.il
{
    sealed class mUtils
    {
        /// <summary>
        /// The GET branch decodes the response with oEncoding, while the POST branch decodes the
        /// raw bytes as UTF-8 whatever oEncoding is. The Referer header is added only when sReferer
        /// is non-empty.
        /// </summary>
        public static string URLGet(string sUrl, WebProxy oProxy, Encoding oEncoding, string sReferer = "", bool bMethodGet = true)
        {
            string tempURLGet;
            WebClient oWebClient = new WebClient();
            tempURLGet = null;
            try
            {

                // proxy

                oWebClient.Proxy = oProxy;

                // encoding

                oWebClient.Encoding = oEncoding;

                // headers

                oWebClient.Headers.Add(HttpRequestHeader.UserAgent, "Mozilla/5.0 (Windows; U; Windows NT 5.1; fr; rv:1.9.0.8) Gecko/2009032609 Firefox/3.0.8");
                oWebClient.Headers.Add(HttpRequestHeader.Accept, "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8");
                if (!string.IsNullOrEmpty(sReferer))
                {
                    oWebClient.Headers.Add(HttpRequestHeader.Referer, sReferer);
                }

                // download page

                // get method
                if (bMethodGet)
                {
                    tempURLGet = oWebClient.DownloadString(sUrl);
                }

                // post method
                else
                {
                    // For a post, the query string after the first '?' becomes the form fields and
                    // the part before it is the target. For example, a query "a=1&b=x%20y" posts
                    // a=1 and b="x y". A URL without '?', or a parameter without '=', throws
                    // inside the try and so yields the error text.
                    string sQueryString = sUrl.Split('?')[1];
                    var oPostParameters = new System.Collections.Specialized.NameValueCollection();
                    int i;
                    string[] oParams;
                    string[] oParam;
                    string sParam;

                    oParams = sQueryString.Split("&".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    for (i = 0; i < oParams.Length; i++)
                    {
                        sParam = oParams[i];
                        oParam = sParam.Split('=');
                        // Values are URL-decoded here so they are not encoded twice when
                        // UploadValues form-encodes them.
                        oPostParameters.Add(oParam[0], HttpUtility.UrlDecode(sParam.Split('=')[1]));
                    }

                    tempURLGet = Encoding.UTF8.GetString(oWebClient.UploadValues(sUrl.Split('?')[0], "post", oPostParameters)); // utf8
                }

            }
            catch (Exception ex)
            {
                // Failures are returned as text rather than thrown, so callers receive a string
                // their patterns simply fail to match. The proxy appears through its ToString.
                tempURLGet =  "error on url: " + sUrl + " (through " + oProxy + ")\r\n"
                    + ex.Message + "\r\n";
            }
            oWebClient.Dispose();
            return tempURLGet;
        }

        /// <summary>
        /// Reports whether a request to sUrl gets a response at all, and sets bImage when the
        /// content type begins with "image". An empty URL or any exception returns false with
        /// bImage false.
        /// </summary>
        public static bool URLFileExists(string sUrl, ref bool bImage)
        {
            bool bReturnValue = false;
            bImage = false;
            if (!string.IsNullOrEmpty(sUrl))
            {
                try
                {
                    System.Net.WebResponse myResponse = System.Net.WebRequest.Create(sUrl).GetResponse();
                    bImage = myResponse.ContentType.ToLower().StartsWith("image");
                    myResponse.Close();
                    bReturnValue = true;
                }
                catch (Exception)
                {
                    bReturnValue = false;
                }
            }
            else
            {
                bReturnValue = false;
            }
            return bReturnValue;
        }

        /// <summary>
        /// Tabs and line feeds become spaces first. Then the first tag is found and every copy of
        /// it is removed, and this repeats until none is left. For example,
        /// "a&lt;b&gt;x&lt;/b&gt;&lt;br&gt;y" loses "b", then "/b", then "br" turns into a newline,
        /// giving "ax\ny".
        /// </summary>
        public static string StripHTML(string sHTML)
        {
            string tempStripHTML;
            string sInTag;

            sInTag = "";

            // remove \n \r \t
            sHTML = sHTML.Replace("\n", " ").Replace("\r", " ").Replace("\t", " ");
            tempStripHTML = sHTML;

            if (!string.IsNullOrEmpty(sHTML))
            {
                do
                {
                    if (!string.IsNullOrEmpty(sInTag))
                    {
                        // Only these three spellings of the break tag, in any letter case, become
                        // line breaks. Any other tag text, attributes included, is deleted.
                        if (sInTag.ToLower() == "br" || sInTag.ToLower() == "br/" || sInTag.ToLower() == "br /")
                        {
                            tempStripHTML = tempStripHTML.Replace("<" + sInTag + ">", "\n");
                        }
                        else
                        {
                            // Replace removes every occurrence of the same tag text at once, so
                            // each distinct tag costs one pass.
                            tempStripHTML = tempStripHTML.Replace("<" + sInTag + ">", "");
                        }
                    }
                    int iEnd = 0;
                    // Extract returns null when no '<' is followed by a '>', which ends the loop.
                    // A lone '<' therefore stays in the text.
                    sInTag = Extract(tempStripHTML, "<", ">", ref iEnd);
                }
                while (!string.IsNullOrEmpty(sInTag));
            }

            return tempStripHTML;
        }


        /// <summary>
        /// Returns the text between the first sBegin and the first sEnd after it, or null when
        /// either is absent. iEnd is written only when text is found.
        /// </summary>
        public static string Extract(string sSource, string sBegin, string sEnd, [Optional, DefaultParameterValue(default(int))] ref int iEnd)
        {
            string tempExtract;
            tempExtract = null;
            if (sSource.Contains(sBegin))
            {
                int iBegin = sSource.IndexOf(sBegin) + sBegin.Length;
                if (sSource.Substring(iBegin).Contains(sEnd))
                {
                    tempExtract = sSource.Substring(iBegin, sSource.Substring(iBegin).IndexOf(sEnd));
                    iEnd = iBegin + sEnd.Length;
                }
            }
            return tempExtract;
        }


        /// <summary>
        /// For example, "3,5" with the default ratio 2 parses as 3.5 and returns "7". Text that
        /// does not parse returns "0".
        /// </summary>
        public static string TransformRating(string sRating, float iRatio = 2.0F)
        {
            string tempTransformRating;
            float fRating;
            tempTransformRating = "0";
            // A comma is taken as the decimal separator too; the value is parsed in the invariant culture.
            sRating = sRating.Replace(",", ".");
            if (float.TryParse(sRating, NumberStyles.Float, CultureInfo.InvariantCulture, out fRating))
            {
                tempTransformRating = (fRating * iRatio).ToString();
            }
            return tempTransformRating;
        }

        /// <summary>
        /// Converts runtime text to minutes. For example, "1h 30min" is cut to "1h 30", compacted
        /// to "1h30" and becomes 60 + 30 = 90. "105 min" becomes "105". Text without 'h' that is
        /// not numeric stays at zero.
        /// </summary>
        public static string TransformRuntime(string sRuntime)
        {
            string tempTransformRuntime;
            tempTransformRuntime = "0";
            // Splitting on any of 'm', 'i' or 'n' keeps the text before the first of those
            // letters, which drops a "min" suffix.
            sRuntime = sRuntime.Split('m', 'i', 'n')[0];
            sRuntime = sRuntime.Replace(" ", "").Replace(".", "");
            if (sRuntime.Contains("h"))
            {
                string sTemp;

                sTemp = sRuntime.Split('h')[0];
                if (!string.IsNullOrEmpty(sTemp))
                {
                    tempTransformRuntime = (Conversions.ToInteger(sTemp) * 60).ToString();
                }

                sTemp = sRuntime.Split('h')[1];
                if (!string.IsNullOrEmpty(sTemp))
                {
                    tempTransformRuntime = (int.Parse(tempTransformRuntime) + Conversions.ToInteger(sTemp)).ToString();
                }
            }
            else if (!(sRuntime is null) && Information.IsNumeric(sRuntime))
            {
                tempTransformRuntime = (int.Parse(tempTransformRuntime) + Conversions.ToInteger(sRuntime)).ToString();
            }

            // The "#" format prints zero as an empty string, so a runtime with no minutes returns
            // "" rather than "0".
            return int.Parse(tempTransformRuntime).ToString("#");
        }

        /// <summary>
        /// Normalizes spaces, strips HTML and trailing whitespace, then shortens the text to at
        /// most iMaxLength characters, preferring to end at a sentence.
        /// </summary>
        public static string TrimPlot(string sPlot, int iMaxLength = 724)
        {
            int i;
            string tempTrimPlot;
            string sShortPlot;
            int iLastPeriod;
            for (i = 0; i < 8;  i++)
            {
                // Each pass halves every run of spaces (rounding up), so eight passes reduce any
                // run of up to 256 spaces to a single space.
                sPlot = sPlot.Replace("  ", " ");
            }
            sPlot = StripHTML(sPlot).TrimEnd("\n\r\t ".ToCharArray());

            sShortPlot = sPlot;
            iLastPeriod = 0;
            if (sShortPlot.Length > iMaxLength)
            {
                sShortPlot = sShortPlot.Substring(0, iMaxLength);
                // Cuts back to the last period within the limit and restores it. For example, with
                // a limit of 10, "Abc. Defghijkl" is cut to "Abc. Defgh" and becomes "Abc.". With
                // no period, or one only at index 0, " ..." is appended to the cut text instead,
                // so the result can exceed the limit.
                iLastPeriod = sShortPlot.LastIndexOf(".");
                if (iLastPeriod > 0)
                {
                    sShortPlot = sShortPlot.Substring(0, iLastPeriod) + ".";
                }
                else
                {
                    sShortPlot = sShortPlot + " ...";
                }
            }
            return sShortPlot;
        }


        /// <summary>
        /// Returns sDefault when the pattern is empty, nothing matches, or the captured text is
        /// empty. In single mode it returns group 1 of the match at iIndex. In multiple mode it
        /// joins group 1 of all matches.
        /// </summary>
        public static string GetRegexResult(string sSource, string sPattern, string sDefault = "", int iIndex = 0, bool bMultipleResults = false)
        {
            string tempGetRegexResult;
            tempGetRegexResult = sDefault;
            if (!string.IsNullOrEmpty(sPattern))
            {
                var oRegex = new Regex(sPattern);
                string sResult;

                sResult = "";
                if (oRegex.IsMatch(sSource))
                {

                    // multiple results

                    if (!bMultipleResults)
                    {
                        sResult = oRegex.Matches(sSource)[iIndex].Groups[1].Value;
                    }
                    else
                    {
                        int i;
                        var loopTo = oRegex.Matches(sSource).Count - 1;
                        for (i = 0; i <= loopTo; i++)
                        {
                            // For example, matches capturing "A" and "B" build "A, B, ", which is
                            // trimmed to "A, B".
                            sResult = sResult + oRegex.Matches(sSource)[i].Groups[1].Value + ", ";
                        }
                        // remove the last comma
                        if (sResult.Length > 2)
                        {
                            sResult = sResult.Remove(sResult.Length - 2);
                        }
                    }

                    // An empty capture also falls back to sDefault. This is how Get's original
                    // title reverts to the title.
                    if (!string.IsNullOrEmpty(sResult))
                    {
                        tempGetRegexResult = sResult;
                    }
                }
            }
            return tempGetRegexResult;
        }
    }
}
