/*
 * Fetches web pages and pulls plain values out of the returned HTML for scraping. URLGet sends a
 * GET, or a form POST built from the query string, with fixed browser headers. With cookies
 * enabled, it sends the cookies held in the shared static dCookie dictionary and stores the ones
 * the server sets, so successive cookie-enabled calls share one session. StripHTML, Extract,
 * TrimPlot and GetRegexResult turn page text into values, while TransformRating and
 * TransformRuntime normalise scraped ratings and durations. Most failures are swallowed and
 * reported as a default value, false, or an error string.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Configuration;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;

namespace MyMP
{
    public class Utils
    {
        public Utils() { }

        /// <summary> String is a number? </summary>
        public static bool IsNumeric(string sNumeric) { int iVal; return int.TryParse(sNumeric, out iVal); }
        /// <summary> String is a single? </summary>
        public static bool IsSingle(string sSingle) { float iVal; return float.TryParse(sSingle, out iVal); }

        #region URL

        /// <summary>
        /// Cookie name to value, shared by every URLGet call that passes bWithCookies; a later
        /// Set-Cookie for the same name overwrites the stored value.
        /// </summary>
        public static Dictionary<string, string> dCookie = new Dictionary<string, string>();
        private static List<string> lCacheUrlGet = new List<string>();
        private static List<string> lContentUrlGet = new List<string>();

        /// <summary>
        /// Turns on lenient response-header parsing by reflection: it reads the static Section
        /// property of the framework's internal settings type and sets its private
        /// useUnsafeHeaderParsing field to true. The section is static, so the setting applies
        /// process-wide. Returns false, changing nothing, if any of those members can't be found.
        /// </summary>
        private static bool SetAllowUnsafeHeaderParsing()
        {
            Assembly oAssembly = Assembly.GetAssembly(typeof(SettingsSection));
            if (oAssembly != null)
            {
                Type oSettingsType = oAssembly.GetType("System.Net.Configuration.SettingsSectionInternal");
                if (oSettingsType != null)
                {
                    object oSection = oSettingsType.InvokeMember("Section", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetProperty, null, null, new object[0]);
                    if (oSection != null)
                    {
                        FieldInfo oField = oSettingsType.GetField("useUnsafeHeaderParsing", BindingFlags.Instance | BindingFlags.NonPublic);
                        if (oField != null)
                        {
                            oField.SetValue(oSection, true);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Returns true only if the request gets a response without any exception; an HTTP error
        /// status or a bad URL yields false. IsImage is true only when the response content type
        /// begins with "image", in any case. An empty URL is not requested.
        /// </summary>
        public static bool URLFileExists(string Url, WebProxy Proxy, out bool IsImage)
        {
            bool bExists = false;
            IsImage = false;
            if (Url != "")
            {
                try
                {
                    WebRequest objRequest = WebRequest.Create(Url);
                    objRequest.Proxy = Proxy;
                    WebResponse objResponse = objRequest.GetResponse();
                    IsImage = objResponse.ContentType.ToLower().StartsWith("image");
                    objResponse.Close();
                    bExists = true;
                }
                catch
                {
                }
            }
            return bExists;
        }
        public static String URLGet(string sUrl, WebProxy oProxy, Encoding oEncoding, string sReferer, bool bMethodGet, bool bWithCookies)
        {
            string sCookie = "";
            // Applied before every request so that malformed response headers don't make it fail.
            SetAllowUnsafeHeaderParsing();
            WebClient objClient = new WebClient();
            string sResult = "";
            try
            {
                objClient.Proxy = oProxy;
                objClient.Encoding = oEncoding;
                objClient.Headers.Add(HttpRequestHeader.UserAgent, "Mozilla/5.0 (Windows; U; Windows NT 5.1; en-US) AppleWebKit/532.5 (KHTML, like Gecko) Chrome/4.0.249.78 Safari/532.5");
                objClient.Headers.Add(HttpRequestHeader.Accept, "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8");
                // Builds "name=value; name2=value2" from dCookie, trimming the trailing "; "
                // before the header is added.
                if ((bWithCookies) && dCookie.Count > 0)
                {
                    string sCookieValue = "";
                    foreach (string sKey in dCookie.Keys)
                    {
                        dCookie.TryGetValue(sKey, out sCookieValue);
                        sCookie += sKey + "=" + sCookieValue + "; ";
                    }
                    sCookie = sCookie.TrimEnd(' ');
                    sCookie = sCookie.TrimEnd(';');
                    objClient.Headers.Add(HttpRequestHeader.Cookie, sCookie);
                }
                if (sReferer != "") objClient.Headers.Add(HttpRequestHeader.Referer, sReferer);
                if (bMethodGet)
                {
                    sResult = objClient.DownloadString(sUrl);
                }
                else
                {
                    // A pair with no '=' makes the [1] index throw, which ends in the generic
                    // error text below.
                    string sPostData = sUrl.Split('?')[1];
                    NameValueCollection oPostValues = new NameValueCollection();
                    foreach (string sPair in sPostData.Split("&".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                    {
                        oPostValues.Add(sPair.Split('=')[0], HttpUtility.UrlDecode(sPair.Split('=')[1]));
                    }
                    sResult = Encoding.UTF8.GetString(objClient.UploadValues(sUrl.Split('?')[0], "post", oPostValues));
                }
                // Multiple Set-Cookie headers come back joined by commas. A piece that begins with
                // a space is taken as the tail of an Expires date such as "Wed, 09 ..." and
                // skipped, as is a piece without '='. Only the name and the value up to the first
                // ';' are kept, replacing any earlier value for that name.
                sCookie = objClient.ResponseHeaders["Set-Cookie"];
                if ((bWithCookies) && sCookie != null)
                {
                    foreach (string sSetCookie in sCookie.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (!sSetCookie.StartsWith(" ") && sSetCookie.Contains("="))
                        {
                            if (dCookie.ContainsKey(sSetCookie.Split('=')[0])) dCookie.Remove(sSetCookie.Split('=')[0]);
                            dCookie.Add(sSetCookie.Split('=')[0], sSetCookie.Split('=')[1].Split(';')[0]);
                        }
                    }
                }
            }
            catch (WebException WebEx)
            {
                // An HTTP error status still carries a page, and its body, read in oEncoding, is
                // returned as the result.
                if (WebEx.Response != null)
                {
                    Stream myStream = WebEx.Response.GetResponseStream();
                    StreamReader streamRead = new StreamReader(myStream, oEncoding);
                    sResult = streamRead.ReadToEnd();
                    streamRead.Close();
                    streamRead.Dispose();
                    myStream.Close();
                    myStream.Dispose();
                }
                else sResult = "error on url: " + sUrl + Environment.NewLine + WebEx.Message + Environment.NewLine;
            }
            catch (Exception ex)
            {
                sResult = "error on url: " + sUrl + " (through " + oProxy.ToString() + ")" + Environment.NewLine + ex.Message + Environment.NewLine;
            }
            objClient.Dispose();
            return sResult;
        }

        #endregion URL

        #region String

        /// <summary>
        /// Removes tags by repeatedly taking the first "&lt;...&gt;" found by Extract and replacing
        /// every identical copy of it, until none is left. &lt;br&gt;, &lt;br/&gt; and &lt;br /&gt;
        /// become "\n"; the input's own line breaks and tabs were already made spaces. Example:
        /// "a&lt;b&gt;x&lt;/b&gt;&lt;br&gt;" gives "ax&lt;/b&gt;&lt;br&gt;", then "ax&lt;br&gt;",
        /// then "ax\n". An empty "&lt;&gt;" or a '&lt;' with no later '&gt;' stops the loop,
        /// leaving the rest as it is.
        /// </summary>
        public static String StripHTML(string sHTML)
        {
            string sTag = "";
            sHTML = sHTML.Replace("\n"," ").Replace("\r"," ").Replace("\t"," ");
            string sResult = sHTML;
            if (sHTML != "") do
                {
                    if (sTag != "")
                    {
                        if (sTag.ToLower() == "br" || sTag.ToLower() == "br/" || sTag.ToLower() == "br /") sResult = sResult.Replace("<" + sTag + ">", "\n");
                        else sResult = sResult.Replace("<" + sTag + ">", "");
                    }
                    sTag = Extract(sResult, "<", ">", 0);
                }
                while (sTag != "");
            return sResult;
        }
        /// <summary>
        /// Returns the text between the first sBegin and the first sEnd after it, so
        /// Extract("x[ab]y", "[", "]", 0) is "ab". It returns "" when either delimiter is missing.
        /// </summary>
        public static String Extract(string sSource, string sBegin, string sEnd, int iEnd)
        {
            string sExtract = "";
            if (sSource.Contains(sBegin))
            {
                int start = sSource.IndexOf(sBegin) + sBegin.Length;
                string sPartial = sSource.Substring(start);
                if (sPartial.Contains(sEnd))
                {
                    sExtract = sPartial.Substring(0, sPartial.IndexOf(sEnd));
                    iEnd = start + sEnd.Length;
                }
            }
            return sExtract;
        }

        #endregion String

        #region Regex

        /// <summary>
        /// Parses a rating written with either decimal mark, scales it by Ratio and formats it with
        /// the current culture. For example, "7,5" with Ratio 0.5 gives 3.75. Unparsable input
        /// gives "0".
        /// </summary>
        public static String TransformRating(string Rating, float Ratio)
        {
            string sRating = "0";
            float fRating;
            if (float.TryParse(Rating.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out fRating)) sRating = (fRating * Ratio).ToString();
            return sRating;
        }
        /// <summary>
        /// Converts a duration to whole minutes. The text is cut at the first 'm', 'i' or 'n'
        /// character, because the split is per character. Spaces and dots are then dropped, and
        /// HourSeparator is read as 'h'. So "1h 30min" becomes "1h30", giving 60 + 30 = "90"; with
        /// ":" as the separator, "2:15" gives "135". A total of 0 formats as "" because of the "#"
        /// format. A non-numeric part around 'h' throws FormatException.
        /// </summary>
        public static String TransformRuntime(string sRuntime, string HourSeparator)
        {
            string sTemp;
            int iMinutes = 0;
            sRuntime = sRuntime.Split("min".ToCharArray())[0];
            sRuntime = sRuntime.Replace(" ", "").Replace(".", "");
            if (HourSeparator != "") sRuntime = sRuntime.Replace(HourSeparator, "h");
            if (sRuntime.Contains("h"))
            {
                sTemp = sRuntime.Split('h')[0];
                if (sTemp != "") iMinutes = Convert.ToInt32(sTemp) * 60;
                sTemp = sRuntime.Split('h')[1];
                if (sTemp != "") iMinutes += Convert.ToInt32(sTemp);
            }
            else if (sRuntime != "" && Utils.IsNumeric(sRuntime)) iMinutes += Convert.ToInt32(sRuntime);
            return iMinutes.ToString("#");
        }
        /// <summary>
        /// Collapses runs of spaces in eight passes, strips tags and trailing whitespace, and, if
        /// the text is longer than iMaxLength, cuts it there and then back to the last '.' inside
        /// the cut. With a limit of 12, "Hi there. Bye now." becomes "Hi there. By", then "Hi
        /// there.". If there is no '.' after the first character, " ..." is appended, so the result
        /// can be four characters longer than iMaxLength.
        /// </summary>
        public static String TrimPlot(string sPlot, int iMaxLength)
        {
            for (int i = 0; i <= 7; i++)
            {
                sPlot = sPlot.Replace("  ", " ");
            }
            sPlot = StripHTML(sPlot).TrimEnd("\t\n\r ".ToCharArray());
            string sResult = sPlot;
            int iPos = 0;
            if (sResult.Length > iMaxLength)
            {
                sResult = sResult.Substring(0, iMaxLength);
                iPos = sResult.LastIndexOf(".");
                if (iPos > 0) sResult = sResult.Substring(0, iPos) + ".";
                else sResult += " ...";
            }
            return sResult;
        }
        /// <summary>
        /// Returns capture group 1 of match number iIndex. With bMultipleResults, it instead joins
        /// group 1 of every match with ", ", as in "a, b". sDefault is returned when the pattern is
        /// null or empty, nothing matches, the result is empty, or anything throws, such as an
        /// invalid pattern or an iIndex past the last match.
        /// </summary>
        public static String GetRegexResult(string sSource, string sPattern, string sDefault, int iIndex, bool bMultipleResults)
        {
            string sResult = sDefault;
            if ((sPattern != null) && (sPattern != ""))
            {
                try
                {
                    Regex regEx = new Regex(sPattern);
                    string sResultTemp = "";
                    if (regEx.IsMatch(sSource))
                    {
                        if (!bMultipleResults) sResultTemp = regEx.Matches(sSource)[iIndex].Groups[1].Value;
                        else
                        {
                            for (int i = 0; i <= regEx.Matches(sSource).Count - 1; i++)
                            {
                                sResultTemp = sResultTemp + regEx.Matches(sSource)[i].Groups[1].Value + ", ";
                            }
                            if (sResultTemp.Length > 2) sResultTemp = sResultTemp.Remove(sResultTemp.Length - 2);
                        }
                        if (sResultTemp != "") sResult = sResultTemp;
                    }
                }
                catch (Exception)
                {
                }
            }
            return sResult;
        }

        #endregion Regex
    }
}
