/*
 * Comparison ordering albums by year, newest first, by swapping operands.
 */
namespace GardeTia
{
    public static class SortAlbum
    {
	public static int Year(AlbumInfo x, AlbumInfo y)
	{
	    return y.Year.CompareTo(x.Year);
	}
    } //end SortAlbum
}
