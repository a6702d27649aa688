/*
 * Turns one HTML page into a MovieInfo. The constructor parses the HTML into doc once;
 * GenerateInfo then calls the abstract getters, which subclasses implement against doc, cleans
 * their text and fills each field. GetRating and GetPeopleInfo are shared tree-walking helpers
 * built on Utility.
 */
using System;
using System.Collections.Generic;
using GardeTia;
using HtmlAgilityPack;

namespace KoreanMovieInfo
{
    abstract class InfoGeneratorBase
    {
        /// <summary>
        /// Filled in the base constructor, so subclass getters read an already parsed tree.
        /// </summary>
        protected HtmlDocument doc = null;

        protected abstract string GetTitle();
        protected abstract string GetOrgTitle();
        protected abstract string GetYear();
        protected abstract string GetRuntime();
        protected abstract string GetFrontCoverLink();
        protected abstract string GetPlot();

        protected abstract List<string> GetDirectors();
        protected abstract List<string> GetActors();
        protected abstract List<string> GetGenres();

        protected InfoGeneratorBase(string html)
        {
            doc = new HtmlDocument();
            doc.LoadHtml(html);
        }

        public MovieInfo GenerateInfo()
        {
            var info = new MovieInfo();
            // Each string getter's result except the cover link passes through CleanHtmlText, so
            // those getters must not return null.
            info.Title = Utility.CleanHtmlText(GetTitle());
            info.OriginalTitle = Utility.CleanHtmlText(GetOrgTitle());
            // An empty or whitespace-only original title falls back to Title.
            if (info.OriginalTitle.Trim().Equals(string.Empty))
                info.OriginalTitle = info.Title;
            info.Genres = GetGenres();
            info.Actors = GetActors();
            info.Directors = GetDirectors();
            info.Plot = Utility.CleanHtmlText(GetPlot());
            info.CoverLinkFront = GetFrontCoverLink();
            info.Rating = Utility.CleanHtmlText(GetRating());
            info.Runtime = Utility.CleanHtmlText(GetRuntime());
            info.Year = Utility.CleanHtmlText(GetYear());
            return info;
        }

        protected string GetRating()
        {
            // Path is div with id netizenGrade, then a dl with class exactly c, then its first em;
            // any missing step yields an empty string.
            var node = Utility.FindNode(doc, "div", "netizenGrade");
            if (node != null)
            {
                var nodeDl = Utility.FindNodeByClass(node, "dl", "c");
                if (nodeDl != null)
                {
                    var ratingNode = Utility.FindNode(nodeDl, "em");
                    if (ratingNode != null)
                    {
                        return ratingNode.InnerText;
                    }
                }
            }
            return string.Empty;
        }

        protected static void GetPeopleInfo(HtmlNode node, List<string> people)
        {
            // Only the first matching span is found by deep search; later names come from its
            // following siblings, and spans without a link are skipped.
            HtmlNode actorNode = Utility.FindNodeByClass(node, "span", "cast_text");
            while (actorNode != null)
            {
                var linkNode = Utility.FindNode(actorNode, "a");
                if (linkNode != null)
                    people.Add(linkNode.InnerText);
                actorNode = Utility.FindNextSiblingNodeByClass(actorNode, "span", "cast_text");
            }
        }
    }
}
