/*
 * Lets worker threads read or update the status text and check state of album controls held in a
 * shared table panel. When called off the UI thread, each method re-calls itself through the
 * panel's Invoke and returns, so the body runs only on the UI thread.
 */
using System.Windows.Forms;

namespace GardeTia
{
    public static class PanelStatus
    {
	private delegate void SetStatusDelegate(int index, string message);
	private delegate string GetStatusDelegate(int index);
	private delegate void SetCheckedDelegate(int index, bool check);

	/// <summary>
	/// Must be set before any call, and the controls at the indices used must be ucAlbum.
	/// </summary>
	public static TableLayoutPanel panel;

	public static void SetStatus(int index, string message)
	{
	    if (panel.InvokeRequired) {
		SetStatusDelegate d = new SetStatusDelegate(SetStatus);
		panel.Invoke(d, new object[] { index, message });
		return;
	    }
	    ucAlbum album = (ucAlbum)panel.Controls[index];
	    album.StatusMessage = message;
	}

	public static string GetStatus(int index)
	{
	    if (panel.InvokeRequired) {
		GetStatusDelegate d = new GetStatusDelegate(GetStatus);
		return (string)panel.Invoke(d, new object[] { index });
	    }
	    ucAlbum album = (ucAlbum)panel.Controls[index];
	    return album.StatusMessage;
	}

	public static void SetChecked(int index, bool check)
	{
	    if (panel.InvokeRequired) {
		SetCheckedDelegate d = new SetCheckedDelegate(SetChecked);
		panel.Invoke(d, new object[] { index, check });
		return;
	    }
	    ucAlbum album = (ucAlbum)panel.Controls[index];
	    album.Check = check;
	}
    }
}
