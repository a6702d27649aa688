namespace GardeTia.WebAccess
{
    /// <summary>
    /// HTML tag names as the HTML parser gives them (lower case).
    /// </summary>
    public static class HTMLElement
    {
        public const string A = "a";
        public const string DD = "dd";
        public const string DIV = "div";
        public const string DL = "dl";
        public const string DT = "dt";
        public const string EM = "em";
        public const string IMG = "img";
        public const string P = "p";
        public const string SPAN = "span";
        public const string STRONG = "strong";
        public const string TABLE = "table";
        public const string TD = "td";
    }
}
