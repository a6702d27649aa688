/*
 * Holds the language name that the Daum provider reports through IProviderBase.Language.
 */
namespace KoreanMovieInfo
{
    internal class Constants
    {
        internal static readonly string Language = "Korean";
    }
}
