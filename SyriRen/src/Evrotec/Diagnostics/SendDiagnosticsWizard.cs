using System.Windows.Forms;
using SyriRen.Controls;

namespace SyriRen.Evrotec.Diagnostics
{
	/// <summary>
	/// Collects diagnostics into a zip file for support: choose what to include, generate the file, choose how to send it.
	/// </summary>
	public class SendDiagnosticsWizard : WizardSheet
	{
		private readonly SendDiagnosticsWizardInfo m_wizardInfo = new SendDiagnosticsWizardInfo();

		public SendDiagnosticsWizard()
		{
			Text = DiagnosticsResources.SendDiagnosticsWizard_MessageBoxTitle;
			Icon = MyBitmaps.CommandCenterIcon;
			Pages.Add(new SendDiagnosticsSelectionPage(this, m_wizardInfo));
			Pages.Add(new SendDiagnosticsGeneratePage(this, m_wizardInfo));
			Pages.Add(new SendDiagnosticsMethodPage(this, m_wizardInfo));
		}

		public SendDiagnosticsWizardInfo WizardInfo { get { return m_wizardInfo; } }
	}
}
