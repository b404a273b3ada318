using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Gui.Wizard
{
	/// <summary>
	/// One page of a <see cref="Wizard"/>; the wizard raises its Close/Show events as the user moves.
	/// </summary>
	public class WizardPage : Panel
	{
		public WizardPage()
		{
			Dock = DockStyle.Fill;
		}

		[DefaultValue(false)]
		public bool IsFinishPage { get; set; }

		public event PageEventHandler CloseFromNext;
		public event PageEventHandler CloseFromBack;
		public event EventHandler ShowFromNext;
		public event EventHandler ShowFromBack;

		internal void OnCloseFromNext(PageEventArgs e) { if (CloseFromNext != null) CloseFromNext(this, e); }
		internal void OnCloseFromBack(PageEventArgs e) { if (CloseFromBack != null) CloseFromBack(this, e); }
		internal void OnShowFromNext() { if (ShowFromNext != null) ShowFromNext(this, EventArgs.Empty); }
		internal void OnShowFromBack() { if (ShowFromBack != null) ShowFromBack(this, EventArgs.Empty); }
	}
}
