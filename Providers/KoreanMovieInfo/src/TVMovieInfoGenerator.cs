/*
 * Extracts title, original title, year, running time, cover link, plot, directors, actors and
 * genres from the HTML of one TV page. Each getter starts again from the parsed document held by
 * the base class and works down from the "tvInfoDetail" div, or from the "synopsis" div for the
 * plot. The getters share no other state, so they can run in any order, and each one falls through
 * to an empty string or an empty list when a lookup fails. Running time, directors and genres are
 * found differently from the film parser: by heading text or by the category bar.
 */
using System;
using System.Collections.Generic;
using System.Web;
using GardeTia;
using GardeTia.WebAccess;

using HtmlAgilityPack;

namespace KoreanMovieInfo
{
    /// <summary>
    /// Reads the details of one TV page. It uses the same selectors as the film parser but rooted
    /// at "tvInfoDetail", and it also returns empty values on missing nodes.
    /// </summary>
    internal class TVMovieInfoGenerator: InfoGeneratorBase
    {
        /// <summary>
        /// Passes the raw page HTML to the base class. The doc field that every getter below
        /// searches comes from there, since this class declares no fields.
        /// </summary>
        public TVMovieInfoGenerator(string html) : base(html) { }

        /// <summary>
        /// The title is the inner text of the strong with class "title_kor" inside the header
        /// paragraph. It is returned untrimmed, so whitespace around it in the markup stays in the
        /// result.
        /// </summary>
        protected override string GetTitle()
        {
            HtmlNode divTVInfoDetail = Utility.FindNode(doc, HTMLElement.DIV, "tvInfoDetail");
            if (divTVInfoDetail != null)
            {
                HtmlNode pHeader = Utility.FindNodeByClass(divTVInfoDetail, HTMLElement.P, "header");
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

        protected override string GetOrgTitle()
        {
            HtmlNode divTVInfoDetail = Utility.FindNode(doc, HTMLElement.DIV, "tvInfoDetail");
            if (divTVInfoDetail != null)
            {
                HtmlNode pHeader = Utility.FindNodeByClass(divTVInfoDetail, HTMLElement.P, "header");
                if (pHeader != null)
                {
                    HtmlNode emOrgTitle = Utility.FindNodeByClass(pHeader, HTMLElement.EM, "title_AKA");
                    if (emOrgTitle != null)
                    {
                        // This finds the first span anywhere under the em. Whether a span is
                        // present decides between the combined form and the plain text below.
                        HtmlNode emYear = Utility.FindNode(emOrgTitle, HTMLElement.SPAN);
                        if (emYear != null)
                        {
                            // The em's first child is the title and the span holds the year, so
                            // "Title <span>2001</span>" gives "Title (2001)".
                            return emOrgTitle.ChildNodes[0].InnerText + "(" + emYear.InnerText + ")";
                        }
                        else
                        {
                            // With no span, the whole text of the em is returned, nested content
                            // included. The film parser's GetOrgTitle keeps only the first child.
                            return emOrgTitle.InnerText;
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Same lookup as the film parser's GetYear, but rooted at "tvInfoDetail". A linked year is
        /// returned as the link text, unchanged.
        /// </summary>
        protected override string GetYear()
        {
            HtmlNode divTVInfoDetail = Utility.FindNode(doc, HTMLElement.DIV, "tvInfoDetail");
            if (divTVInfoDetail != null)
            {
                HtmlNode pHeader = Utility.FindNodeByClass(divTVInfoDetail, HTMLElement.P, "header");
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
                            // Replace removes every bracket, not just an outer pair, so "(2001 ~
                            // 2003)" becomes "2001 ~ 2003".
                            return emYear.InnerText.Replace("(", string.Empty).Replace(")", string.Empty);
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Unlike the film parser, which uses the first dd by position, this finds the running time
        /// by the "요약정보" heading. It then scans the text after the first "bar" span in the next dd.
        /// </summary>
        protected override string GetRuntime()
        {
            HtmlNode divTVInfoDetail = Utility.FindNode(doc, HTMLElement.DIV, "tvInfoDetail");
            if (divTVInfoDetail != null)
            {
                HtmlNode dlMain = Utility.FindNodeByClass(divTVInfoDetail, HTMLElement.DL, "cu mainInfo");
                if (dlMain != null)
                {
                    HtmlNode dtMain = Utility.FindNode(dlMain, HTMLElement.DT);
                    while (dtMain != null)
                    {
                        HtmlNode strongMain = Utility.FindNode(dtMain, HTMLElement.STRONG);
                        // Only the dt headed "요약정보" is used. After it is found the loop stops,
                        // even when no running time comes out of its dd.
                        if (strongMain != null && strongMain.InnerText.Equals("요약정보"))
                        {
                            // This takes the nearest following dd sibling whatever its class, not
                            // a dd with a particular class as the people lookups do.
                            HtmlNode ddMain = Utility.FindNextSiblingNode(dtMain, HTMLElement.DD);
                            if (ddMain != null)
                            {
                                HtmlNode spanBar = Utility.FindNodeByClass(ddMain, HTMLElement.SPAN, "bar");
                                if (spanBar != null)
                                {
                                    HtmlNode runtimeTxt = spanBar.NextSibling;
                                    // Skips blank and other nodes after the bar and returns the
                                    // first text that contains "총 " (with the space), trimmed.
                                    while (runtimeTxt != null)
                                    {
                                        // Whitespace-only nodes fail the first test. A node such
                                        // as " 총 16부 " passes both tests and is returned as "총
                                        // 16부".
                                        if (!runtimeTxt.InnerText.Trim().Equals(string.Empty) &&
                                            runtimeTxt.InnerText.Contains("총 "))
                                        {
                                            return runtimeTxt.InnerText.Trim();
                                        }
                                        runtimeTxt = runtimeTxt.NextSibling;
                                    }
                                }
                            }
                            // The loop ends here once the "요약정보" heading is seen, so a later
                            // heading with the same text is never read.
                            break;
                        }
                        else
                        {
                            // A dt that has no strong is skipped and the walk goes on. GetActors
                            // instead stops at such a dt.
                            dtMain = Utility.FindNextSiblingNode(dtMain, HTMLElement.DT);
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Same poster lookup as the film parser. Only an attribute named exactly "src" in lower
        /// case on the first img in the "poster" paragraph counts.
        /// </summary>
        protected override string GetFrontCoverLink()
        {
            HtmlNode divTVInfoDetail = Utility.FindNode(doc, HTMLElement.DIV, "tvInfoDetail");
            if (divTVInfoDetail != null)
            {
                HtmlNode pPoster = Utility.FindNodeByClass(divTVInfoDetail, HTMLElement.P, "poster");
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
        /// Same plot rule as the film parser. Only the node after the cell's leading link, or else
        /// the cell's first child, gives the text, so a plot split over several nodes is cut short.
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
        /// Directors come from the dd after the first dt headed "제작", not from a "감독" heading as on
        /// film pages.
        /// </summary>
        protected override List<string> GetDirectors()
        {
            List<string> directors = new List<string>();
            HtmlNode divTVInfoDetail = Utility.FindNode(doc, HTMLElement.DIV, "tvInfoDetail");
            if (divTVInfoDetail != null)
            {
                HtmlNode dlMain = Utility.FindNodeByClass(divTVInfoDetail, HTMLElement.DL, "cu mainInfo");
                if (dlMain != null)
                {
                    //get the '제작' info
                    HtmlNode dtProduction = Utility.FindNode(dlMain, HTMLElement.DT);
                    while(dtProduction != null)
                    {
                        HtmlNode strongProduction = Utility.FindNode(dtProduction, HTMLElement.STRONG);
                        if (strongProduction != null && strongProduction.InnerText.Equals("제작"))
                        {
                            HtmlNode ddProduction = Utility.FindNextSiblingNode(dtProduction, HTMLElement.DD);
                            if (ddProduction != null)
                            {
                                // The loop keeps overwriting barIndex, so the last "bar" span
                                // wins. For children [a, text, bar, text, bar, text], barIndex
                                // ends as 4 and children 0 to 3 are scanned. That range includes
                                // the first bar and the text after it.
                                int barIndex = 0;
                                // The last "bar" span sets the cut-off. Only the children before
                                // it are read as directors.
                                for (int i = 0; i < ddProduction.ChildNodes.Count; i++)
                                {
                                    if (ddProduction.ChildNodes[i].Name.Equals(HTMLElement.SPAN))
                                    {
                                        string cls = ddProduction.ChildNodes[i].GetAttributeValue("class", string.Empty);
                                        if (cls.Equals("bar"))
                                        {
                                            barIndex = i;
                                        }
                                    }
                                }

                                // A bar at index 0 is treated the same as no bar, and then every
                                // child is scanned.
                                if (barIndex == 0)
                                {
                                    // Setting the limit to the child count means a dd with no bar,
                                    // or whose only bar is its first child, is scanned to the end.
                                    barIndex = ddProduction.ChildNodes.Count;
                                }

                                // A child in range is kept only when it is a link, or when its
                                // tag-stripped text carries the "(연출)" marker. Any other text in
                                // range is ignored.
                                for (int i = 0; i < barIndex; i++)
                                {
                                    //in site '001_전원일기_04.htm' the prodution info don't have a.
                                    if (ddProduction.ChildNodes[i].Name.Equals(HTMLElement.A))
                                    {
                                        // A link's text loses the "(연출)" marker and is trimmed, so
                                        // "Name(연출)" becomes "Name". A link is added even when it
                                        // has no marker.
                                        directors.Add(ddProduction.ChildNodes[i].InnerText.Replace("(연출)", string.Empty).Trim());
                                    }
                                    else if (GardeTia.Utility.RemoveHTMLTags(ddProduction.ChildNodes[i].InnerText.Trim()).Contains("(연출)") &&
                                        !(GardeTia.Utility.RemoveHTMLTags(ddProduction.ChildNodes[i].InnerText.Trim()).Contains("명")))
                                    {
                                        // A plain node counts only when its tag-stripped text has
                                        // "(연출)" and does not contain "명". The stored value is
                                        // stripped again, the marker removed and the result
                                        // trimmed, so " Name(연출) " becomes "Name".
                                        directors.Add(GardeTia.Utility.RemoveHTMLTags(ddProduction.ChildNodes[i].InnerText).Replace("(연출)", string.Empty).Trim());
                                    }
                                }
                            }
                            // The walk stops after the first "제작" heading, even when its dd is
                            // missing or yields no director.
                            break;
                        }
                        else
                        {
                            dtProduction = Utility.FindNextSiblingNode(dtProduction, HTMLElement.DT);
                        }
                    }
                }
            }
            return directors;
        }

        /// <summary>
        /// Same walk as the film parser's GetActors. The first dt without a strong ends the search,
        /// so a "출연" heading after it is never reached.
        /// </summary>
        protected override List<string> GetActors()
        {
            List<string> actors = new List<string>();
            HtmlNode divTVInfoDetail = Utility.FindNode(doc, HTMLElement.DIV, "tvInfoDetail");
            if (divTVInfoDetail != null)
            {
                HtmlNode dlMain = Utility.FindNodeByClass(divTVInfoDetail, HTMLElement.DL, "cu mainInfo");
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
                                // Only a dd with class "actors" is passed on for reading names,
                                // which may be a dd further along than the one directly after the
                                // heading.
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
        /// Genres come from the category navigation paragraph, not from the main info list as on
        /// film pages.
        /// </summary>
        protected override List<string> GetGenres()
        {
            List<string> genres = new List<string>();
            HtmlNode divTVInfoDetail = Utility.FindNode(doc, HTMLElement.DIV, "tvInfoDetail");
            if (divTVInfoDetail != null)
            {
                // The walk starts at the first p found under the detail div and moves through its
                // p siblings until one has a class beginning with "cateNavi".
                HtmlNode pCateNavi = Utility.FindNode(divTVInfoDetail, HTMLElement.P);
                while (pCateNavi != null)
                {
                    string cls = pCateNavi.GetAttributeValue("class", string.Empty);
                    // GetAttributeValue returns the given default, never null, so an element
                    // without a class is skipped through StartsWith.
                    if (cls != null && cls.StartsWith("cateNavi"))
                    {
                        HtmlNode aCate = Utility.FindNode(pCateNavi, HTMLElement.A);
                        // Jumps to the last link in the category bar and adds only that one, so
                        // the result holds at most one genre.
                        while (aCate != null)
                        {
                            HtmlNode aNextCate = Utility.FindNextSiblingNode(aCate, HTMLElement.A);
                            if (aNextCate != null)
                            {
                                // The loop moves through the link siblings only to reach the last
                                // one. None of the earlier links are added.
                                aCate = aNextCate;
                            }
                            else
                            {
                                genres.Add(aCate.InnerText.Trim());
                                break;
                            }
                        }
                        // Only the first "cateNavi" paragraph is read. If it has no link, the list
                        // stays empty and later paragraphs are not tried.
                        break;
                    }
                    else
                    {
                        // A paragraph without a matching class is skipped and the next p sibling
                        // is tried. When no sibling is left, the loop ends with an empty list.
                        pCateNavi = Utility.FindNextSiblingNode(pCateNavi, HTMLElement.P);
                    }
                }
            }
            return genres;
        }
    }
}
