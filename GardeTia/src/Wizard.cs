/*
 * Base control for one wizard page. It holds the header text and the indices of the next and
 * previous pages, and reports button state to its host through the OnNextChanged and
 * OnPreviousChanged events.
 */
using System.Windows.Forms;
using GardeTia.Common;

namespace GardeTia
{
	public delegate void WizardNext(object sender, bool Enabled, int Next, string Text);
	public delegate void WizardPrevious(object sender, bool Enabled);

	public class Wizard : System.Windows.Forms.UserControl
	{
		public UploadData udWizard = new UploadData( );

		private bool bNextEnabled;
		private string sHeader = "";
		private int iNextIndex = 1;
		private int iPrevious = 0;
		private string sNextText = "&Next >>";
		private bool bPreviousEnabled = true;

		public event WizardNext OnNextChanged;
		public event WizardPrevious OnPreviousChanged;


		/// <summary>
		/// Empty hook that derived pages can override to set themselves up.
		/// </summary>
		public virtual void Initialize( )
		{

		}

		public string Header
		{
			get
			{
				return sHeader;
			}
			set
			{
				sHeader = value;
			}
		}

		public bool NextEnabled
		{
			get
			{
				return bNextEnabled;
			}
			set
			{
				bNextEnabled = value;
			}
		}

		public int Next
		{
			get
			{
				return iNextIndex;
			}
			set
			{
				iNextIndex = value;
			}
		}

		public int Previous
		{
			get
			{
				return iPrevious;
			}
			set
			{
				iPrevious = value;
			}
		}

		public void NextChanged( Wizard sender, string Text )
		{
			// A null Text keeps the label from the last call, which starts as "&Next >>".
			if ( Text != null )
			{
				sNextText = Text;
			}
			OnNextChanged( sender, bNextEnabled, iNextIndex, sNextText );
		}

		public void PreviousChanged( Wizard sender, bool Enabled )
		{
			// The event fires only when the enabled state changes. It starts as true, so passing
			// true first raises nothing.
			if ( bPreviousEnabled != Enabled )
			{
				bPreviousEnabled = Enabled;
				OnPreviousChanged( sender, bPreviousEnabled );
			}
		}
	}
}
