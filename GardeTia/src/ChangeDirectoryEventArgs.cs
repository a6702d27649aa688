/*
 * Event data carrying one path string, set at construction and exposed read-only.
 */
using System;

namespace GardeTia
{
    public class ChangeDirectoryEventArgs : EventArgs
    {
	private string path = string.Empty;

	public ChangeDirectoryEventArgs(string Path)
	{
	    path = Path;
	}

	public string Path
	{
	    get { return path; }
	}
    } // end ChangeDirectoryEventArgs
}
