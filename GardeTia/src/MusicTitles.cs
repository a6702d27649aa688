/*
 * Public fields pair a music provider with an album list.
 */
using System.Collections.Generic;

namespace GardeTia
{
    public class MusicTitles
    {
	public IMusicProvider Provider;
	public List<AlbumInfo> Albums;

	public MusicTitles()
	{
	}
    } // end MusicTitles
}
