/*
 * Provides HtmlAgilityPack search helpers and text cleanup used by the info generators. The
 * document overloads return null for a null document and otherwise delegate to the node overloads,
 * which search descendants depth-first and return the first match in document order; the sibling
 * helpers scan only later siblings of a node. Tag names match case-insensitively, while class
 * values must equal the whole attribute.
 */
using System;
using HtmlAgilityPack;

namespace KoreanMovieInfo
{
    class Utility
    {
        internal static HtmlNode FindNode(HtmlDocument doc, string nodeType)
        {
            if (doc == null)
                return null;
            return FindNode(doc.DocumentNode, nodeType);
        }

        internal static HtmlNode FindNode(HtmlDocument doc, string nodeType, string id)
        {
            if (doc == null)
                return null;
            return FindNode(doc.DocumentNode, nodeType, id);
        }

        internal static HtmlNode FindNodeByClass(HtmlDocument doc, string nodeType, string cls)
        {
            if (doc == null)
                return null;
            return FindNodeByClass(doc.DocumentNode, nodeType, cls);
        }

        /// <summary>
        /// A node matches only when its whole class attribute equals cls, so class "a b" is not
        /// found by "a"; the attribute name compare is case-sensitive.
        /// </summary>
        internal static HtmlNode FindNodeByClass(HtmlNode node, string nodeType, string cls)
        {
            if (node == null)
                return null;
            // The starting node itself is never tested, only its descendants.
            foreach (HtmlNode child in node.ChildNodes)
            {
                if (child.Name.Equals(nodeType, StringComparison.CurrentCultureIgnoreCase))
                {
                    foreach (HtmlAttribute attribute in child.Attributes)
                    {
                        if (attribute.Name.Equals("class") && attribute.Value.Equals(cls))
                            return child;
                    }
                }
                // Recursing into a child before its later siblings gives preorder: in
                // <div><p><a/></p><a/></div>, searching div for a returns the a inside p.
                var result = FindNodeByClass(child, nodeType, cls);
                if (result != null)
                    return result;
            }
            return null;
        }

        internal static HtmlNode FindNode(HtmlNode node, string nodeType, string id)
        {
            if (node == null)
                return null;
            foreach (HtmlNode child in node.ChildNodes)
            {
                // The id must match exactly; the null check guards the comparison.
                if (child.Name.Equals(nodeType, StringComparison.CurrentCultureIgnoreCase)
                       && child.Id != null && child.Id.Equals(id))
                    return child;
                var result = FindNode(child, nodeType, id);
                if (result != null)
                    return result;
            }
            return null;
        }

        internal static HtmlNode FindNode(HtmlNode node, string nodeType)
        {
            if (node == null)
                return null;
            foreach (HtmlNode child in node.ChildNodes)
            {
                if (child.Name.Equals(nodeType, StringComparison.CurrentCultureIgnoreCase))
                    return child;
                var result = FindNode(child, nodeType);
                if (result != null)
                    return result;
            }
            return null;
        }

        internal static HtmlNode FindNextSiblingNode(HtmlNode node, string nodeType)
        {
            if (node == null)
                return null;
            // Starts after node and never looks into the children of siblings.
            HtmlNode sibling = node.NextSibling;
            while (sibling != null)
            {
                if (sibling.Name.Equals(nodeType, StringComparison.CurrentCultureIgnoreCase))
                    return sibling;
                sibling = sibling.NextSibling;
            }
            return null;
        }

        /// <summary>
        /// Same class rule as FindNodeByClass: the whole class value must equal cls.
        /// </summary>
        internal static HtmlNode FindNextSiblingNodeByClass(HtmlNode node, string nodeType, string cls)
        {
            if (node == null)
                return null;
            HtmlNode sibling = node.NextSibling;
            while (sibling != null)
            {
                if (sibling.Name.Equals(nodeType, StringComparison.CurrentCultureIgnoreCase))
                {
                    foreach (HtmlAttribute attribute in sibling.Attributes)
                    {
                        if (attribute.Name.Equals("class") && attribute.Value.Equals(cls))
                            return sibling;
                    }
                }
                sibling = sibling.NextSibling;
            }
            return null;
        }

        internal static string CleanHtmlText(string text)
        {
            // Removes the literal two-character sequences backslash-r and backslash-n, then trims
            // surrounding whitespace; a null text throws.
            return text.Replace("\\r", string.Empty).Replace("\\n", string.Empty).Trim();
        }

        /// <summary>
        /// Returns the value of the first attribute whose name equals p exactly, or an empty string
        /// when linkNode is null or has no such attribute.
        /// </summary>
        internal static string GetAttribute(HtmlNode linkNode, string p)
        {
            if (linkNode != null)
            foreach (HtmlAttribute attribute in linkNode.Attributes)
            {
                if (attribute.Name.Equals(p))
                    return attribute.Value;
            }
            return string.Empty;
        }
    }
}
