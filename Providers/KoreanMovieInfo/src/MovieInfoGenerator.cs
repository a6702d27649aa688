/*
 * Pulls movie details out of the HTML of a Daum movie page by overriding the field getters of
 * InfoGeneratorBase. The constructor passes the HTML to the base class. Each getter then starts
 * again from the inherited doc field and uses only local variables, so the getters share no state
 * and their call order does not matter. Most of them walk down from the movieinfoDetail div
 * through a fixed chain of child elements, while the plot comes from the synopsis div. When a step
 * in a chain finds nothing, the getter returns an empty string or an empty list.
 */
using System;
using System.Collections.Generic;
using System.Web;
using GardeTia;
using GardeTia.WebAccess;

using HtmlAgilityPack;

namespace KoreanMovieInfo
{
    internal class MovieInfoGenerator: InfoGeneratorBase
    {
        public MovieInfoGenerator(string html) : base(html) { }

        /// <summary>
        /// The path is the movieinfoDetail div, then the header paragraph, then the em with class
        /// sub fs12. If that em contains a link, the link text is returned unchanged. Otherwise
        /// every parenthesis is removed from the em's own text, so (X) comes back as X.
        /// </summary>
        protected override string GetYear()
        {
            HtmlNode divMovieInfoDetail = Utility.FindNode(doc, HTMLElement.DIV, "movieinfoDetail");
            if (divMovieInfoDetail != null)
            {
                HtmlNode pHeader = Utility.FindNodeByClass(divMovieInfoDetail, HTMLElement.P, "header");
                if (pHeader != null)
                {
                    HtmlNode emYear = Utility.FindNodeByClass(pHeader, HTMLElement.EM, "sub fs12");
                    if (emYear != null)
                    {
                        HtmlNode aYear = Utility.FindNode(emYear, HTMLElement.A);
                        if (aYear != null)
                        {
                            return aYear.InnerText;
                        }
                        else
                        {
                            return emYear.InnerText.Replace("(", string.Empty).Replace(")", string.Empty);
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Only the first dd of the cu mainInfo list is searched. Its first span is treated as the
        /// genre block, the next sibling span with class bar acts as the separator, and the node
        /// right after that bar holds the runtime. That node's InnerText is returned untrimmed.
        /// </summary>
        protected override string GetRuntime()
        {
            HtmlNode divMovieInfoDetail = Utility.FindNode(doc, HTMLElement.DIV, "movieinfoDetail");
            if (divMovieInfoDetail != null)
            {
                HtmlNode dlMain = Utility.FindNodeByClass(divMovieInfoDetail, HTMLElement.DL, "cu mainInfo");
                if (dlMain != null)
                {
                    HtmlNode ddMain = Utility.FindNode(dlMain, HTMLElement.DD);
                    if (ddMain != null)
                    {
                        HtmlNode spanGenres = Utility.FindNode(ddMain, HTMLElement.SPAN);
                        if (spanGenres != null)
                        {
                            HtmlNode spanBar = Utility.FindNextSiblingNodeByClass(spanGenres, HTMLElement.SPAN, "bar");
                            if (spanBar != null)
                            {
                                // The sibling is taken whatever its node type, so a plain text
                                // node after the bar is what usually supplies the runtime.
                                HtmlNode runtimeTxt = spanBar.NextSibling;
                                if (runtimeTxt != null)
                                {
                                    return runtimeTxt.InnerText;
                                }
                            }
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the src of the first img in the poster paragraph exactly as written in the page,
        /// so it may be relative. The attribute name is matched with a case-sensitive Equals.
        /// </summary>
        protected override string GetFrontCoverLink()
        {
            HtmlNode divMovieInfoDetail = Utility.FindNode(doc, HTMLElement.DIV, "movieinfoDetail");
            if (divMovieInfoDetail != null)
            {
                HtmlNode pPoster = Utility.FindNodeByClass(divMovieInfoDetail, HTMLElement.P, "poster");
                if (pPoster != null)
                {
                    HtmlNode imgPoster = Utility.FindNode(pPoster, HTMLElement.IMG);
                    if (imgPoster != null)
                    {
                        foreach (HtmlAttribute attr in imgPoster.Attributes)
                        {
                            if (attr.Name.Equals("src"))
                            {
                                return attr.Value;
                            }
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The plot is read from the first td of the first table inside the c block of the synopsis
        /// div.
        /// </summary>
        protected override string GetPlot()
        {
            HtmlNode divSynopsis = Utility.FindNode(doc, HTMLElement.DIV, "synopsis");
            if (divSynopsis != null)
            {
                HtmlNode divContents = Utility.FindNodeByClass(divSynopsis, HTMLElement.DIV, "c");
                if (divContents != null)
                {
                    HtmlNode tblContents = Utility.FindNode(divContents, HTMLElement.TABLE);
                    if (tblContents != null)
                    {
                        HtmlNode tdPlot = Utility.FindNode(tblContents, HTMLElement.TD);
                        // If the cell holds a link, the plot is the node right after that link;
                        // otherwise it is the cell's first child. Only that one node's InnerText
                        // is returned, so text spread over later siblings is not joined.
                        HtmlNode plotTxt = Utility.FindNode(tdPlot, HTMLElement.A);
                        if (plotTxt != null)
                        {                            
                            plotTxt = plotTxt.NextSibling;
                        }
                        else if (tdPlot != null && tdPlot.HasChildNodes)
                        {
                            plotTxt = tdPlot.ChildNodes[0];
                        }

                        if (plotTxt != null)
                        {
                            return plotTxt.InnerText;
                        }

                        return string.Empty;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Walks the dt entries of the cu mainInfo list until one's first strong reads 감독 exactly.
        /// It then hands that dt's next dd sibling with class actors, together with the list, to
        /// GetPeopleInfo. If no dt matches, the list comes back empty.
        /// </summary>
        protected override List<string> GetDirectors()
        {
            List<string> directors = new List<string>();
            HtmlNode divMovieInfoDetail = Utility.FindNode(doc, HTMLElement.DIV, "movieinfoDetail");
            if (divMovieInfoDetail != null)
            {
                HtmlNode dlMain = Utility.FindNodeByClass(divMovieInfoDetail, HTMLElement.DL, "cu mainInfo");
                if (dlMain != null)
                {
                    HtmlNode dtMain = Utility.FindNode(dlMain, HTMLElement.DT);
                    if (dtMain != null)
                    {
                        HtmlNode strongMain = Utility.FindNode(dtMain, HTMLElement.STRONG);
                        while (strongMain != null)
                        {
                            if (strongMain.InnerText.Equals("감독"))
                            {
                                // The directors' dd also carries class actors. If no such sibling
                                // follows, GetPeopleInfo receives null.
                                HtmlNode ddMain = Utility.FindNextSiblingNodeByClass(dtMain, HTMLElement.DD, "actors");
                                GetPeopleInfo(ddMain, directors);
                                break;
                            }
                            else
                            {
                                // If the next dt has no strong, strongMain becomes null and the
                                // walk ends there, even when a later dt would have matched.
                                dtMain = Utility.FindNextSiblingNode(dtMain, HTMLElement.DT);
                                if (dtMain != null)
                                {
                                    strongMain = Utility.FindNode(dtMain, HTMLElement.STRONG);
                                }
                                else
                                {
                                    strongMain = null;
                                }
                            }
                        }
                    }
                }
            }
            return directors;
        }

        /// <summary>
        /// Same walk as GetDirectors, but keyed on the label 출연. The dd looked for after the
        /// matching dt again has class actors.
        /// </summary>
        protected override List<string> GetActors()
        {
            List<string> actors = new List<string>();
            HtmlNode divMovieInfoDetail = Utility.FindNode(doc, HTMLElement.DIV, "movieinfoDetail");
            if (divMovieInfoDetail != null)
            {
                HtmlNode dlMain = Utility.FindNodeByClass(divMovieInfoDetail, HTMLElement.DL, "cu mainInfo");
                if (dlMain != null)
                {
                    HtmlNode dtMain = Utility.FindNode(dlMain, HTMLElement.DT);
                    if (dtMain != null)
                    {
                        HtmlNode strongMain = Utility.FindNode(dtMain, HTMLElement.STRONG);
                        while (strongMain != null)
                        {
                            if (strongMain.InnerText.Equals("출연"))
                            {
                                HtmlNode ddMain = Utility.FindNextSiblingNodeByClass(dtMain, HTMLElement.DD, "actors");
                                GetPeopleInfo(ddMain, actors);
                                break;
                            }
                            else
                            {
                                dtMain = Utility.FindNextSiblingNode(dtMain, HTMLElement.DT);
                                if (dtMain != null)
                                {
                                    strongMain = Utility.FindNode(dtMain, HTMLElement.STRONG);
                                }
                                else
                                {
                                    strongMain = null;
                                }
                            }
                        }
                    }
                }
            }
            return actors;
        }

        /// <summary>
        /// Collects genre links from the first dd of the cu mainInfo list: its first a, then each
        /// later a sibling up to the first span. Non-link siblings are skipped, so the sequence
        /// link Drama, comma, link Comedy, span yields Drama and Comedy.
        /// </summary>
        protected override List<string> GetGenres()
        {
            List<string> genres = new List<string>();
            HtmlNode divMovieInfoDetail = Utility.FindNode(doc, HTMLElement.DIV, "movieinfoDetail");
            if (divMovieInfoDetail != null)
            {
                HtmlNode dlMain = Utility.FindNodeByClass(divMovieInfoDetail, HTMLElement.DL, "cu mainInfo");
                if (dlMain != null)
                {
                    HtmlNode ddMain = Utility.FindNode(dlMain, HTMLElement.DD);
                    if (ddMain != null)
                    {
                        HtmlNode aMain = Utility.FindNode(ddMain, HTMLElement.A);
                        if (aMain != null)
                        {
                            genres.Add(aMain.InnerText);
                            if (aMain != null)
                            {
                                aMain = aMain.NextSibling;
                                for (; aMain != null; aMain = aMain.NextSibling)
                                {
                                    // A span sibling ends the run of genre links. Text nodes and
                                    // other elements before it are passed over.
                                    if (aMain.Name.Equals(HTMLElement.SPAN))
                                    {
                                        break;
                                    }
                                    if (aMain.Name.Equals(HTMLElement.A))
                                    {
                                        genres.Add(aMain.InnerText);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return genres;
        }

        /// <summary>
        /// The original title is the em with class title_AKA in the header paragraph. If it has
        /// children, only the first child's text is returned, so anything after a nested element is
        /// dropped. An em with no children falls back to its own InnerText.
        /// </summary>
        protected override string GetOrgTitle()
        {
            HtmlNode divMovieInfoDetail = Utility.FindNode(doc, HTMLElement.DIV, "movieinfoDetail");
            if (divMovieInfoDetail != null)
            {
                HtmlNode pHeader = Utility.FindNodeByClass(divMovieInfoDetail, HTMLElement.P, "header");
                if (pHeader != null)
                {
                    HtmlNode emOrgTitle = Utility.FindNodeByClass(pHeader, HTMLElement.EM, "title_AKA");
                    if (emOrgTitle != null)
                    {
                        if (emOrgTitle.HasChildNodes)
                        {
                            return emOrgTitle.ChildNodes[0].InnerText;
                        }
                        else
                        {
                            return emOrgTitle.InnerText;
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The Korean title is the untrimmed InnerText of the strong with class title_kor in the
        /// header paragraph.
        /// </summary>
        protected override string GetTitle()
        {
            HtmlNode divMovieInfoDetail = Utility.FindNode(doc, HTMLElement.DIV, "movieinfoDetail");
            if (divMovieInfoDetail != null)
            {
                HtmlNode pHeader = Utility.FindNodeByClass(divMovieInfoDetail, HTMLElement.P, "header");
                if (pHeader != null)
                {
                    HtmlNode strongTitle = Utility.FindNodeByClass(pHeader, HTMLElement.STRONG, "title_kor");
                    if (strongTitle != null)
                    {
                        return strongTitle.InnerText;
                    }
                }
            }
            return string.Empty;
        }
    }
}
