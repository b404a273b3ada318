using System.Windows.Forms;

namespace SyriRen.Controls
{
	/// <summary>
	/// A page of a <see cref="WizardSheet"/> (property-sheet style wizard).
	/// </summary>
	public class WizardPage : UserControl
	{
		protected WizardSheet m_sheet;

		public WizardPage()
		{
		}

		public WizardPage(WizardSheet sheet)
		{
			m_sheet = sheet;
		}

		/// <summary>Called when the page becomes the current one; returns 0 to accept activation.</summary>
		public virtual int OnSetActive()
		{
			return 0;
		}

		/// <summary>Called when the user leaves with Next; returns false to stay on the page.</summary>
		public virtual bool OnWizardNext()
		{
			return true;
		}

		/// <summary>Called when the user presses Finish; returns false to keep the wizard open.</summary>
		public virtual bool OnWizardFinish()
		{
			return true;
		}

		/// <summary>Called when the user cancels; returns true to refuse the cancel.</summary>
		public virtual bool OnQueryCancel()
		{
			return false;
		}
	}
}
