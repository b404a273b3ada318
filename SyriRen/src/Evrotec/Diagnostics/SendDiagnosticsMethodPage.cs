/*
 * Final wizard step that takes a problem description and a send choice, then on Finish either
 * opens the support URL in the browser or starts the mail handler with a mailto link. The radio
 * buttons write the choice into the shared SendDiagnosticsWizardInfo as they change. OnSetActive
 * pushes the stored choice back into the buttons, so it survives moving Back and forward. A mail
 * handler failure is logged and reported in a message box formatted with the zip file's path.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using SyriRen.Controls;

namespace SyriRen.Evrotec.Diagnostics
{
	/// <summary>
	/// Last wizard page: describe the problem and send the generated file by e-mail or through the support site
	/// (SendDiagnosticsWizardInfo.Method).
	/// </summary>
	public class SendDiagnosticsMethodPage : WizardPage
	{
		private readonly SendDiagnosticsWizardInfo m_wizardInfo;
		private readonly RadioButton m_RadioButton_Email;
		private readonly RadioButton m_RadioButton_SupportSite;
		private readonly TextBox m_TextBox_ProblemDescription;

		public SendDiagnosticsMethodPage(WizardSheet sheet, SendDiagnosticsWizardInfo wizardInfo) : base(sheet)
		{
			m_wizardInfo = wizardInfo;
			Label description = new Label { Text = DiagnosticsResources.SendDiagnosticsMethodPage_ProblemDescription, Location = new Point(20, 12), AutoSize = true };
			m_TextBox_ProblemDescription = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Location = new Point(20, 34), Size = new Size(440, 120) };
			m_RadioButton_Email = new RadioButton { Text = "E-mail", Location = new Point(20, 170), AutoSize = true };
			m_RadioButton_SupportSite = new RadioButton { Text = UrlManager.GetUrlDisplayValue(UrlManager.UrlName.SubmitDiagnosticsToSupport), Location = new Point(20, 200), AutoSize = true };
			// Only the button that becomes checked writes Method; the unchecked button's handler
			// also fires but does nothing, so the last checked button wins.
			m_RadioButton_Email.CheckedChanged += delegate { if (m_RadioButton_Email.Checked) { m_wizardInfo.Method = SendDiagnosticsWizardInfo.SendMethod.Email; } };
			m_RadioButton_SupportSite.CheckedChanged += delegate { if (m_RadioButton_SupportSite.Checked) { m_wizardInfo.Method = SendDiagnosticsWizardInfo.SendMethod.SupportSite; } };
			Controls.AddRange(new Control[] { description, m_TextBox_ProblemDescription, m_RadioButton_Email, m_RadioButton_SupportSite });
		}

		public override int OnSetActive()
		{
			// Any Method other than SupportSite, including a default value, shows Email checked;
			// setting Checked raises the handlers above, so Email is also written back into
			// Method.
			if (m_wizardInfo.Method == SendDiagnosticsWizardInfo.SendMethod.SupportSite) { m_RadioButton_SupportSite.Checked = true; }
			else { m_RadioButton_Email.Checked = true; }
			m_sheet.SetWizardButtons(WizardButtons.Back | WizardButtons.Finish);
			return 0;
		}

		public override bool OnWizardFinish()
		{
			string zipFileName = m_wizardInfo.ZipFileName;
			if (m_wizardInfo.Method == SendDiagnosticsWizardInfo.SendMethod.SupportSite)
			{
				UrlManager.LaunchUrlInWebBrowser(UrlManager.UrlName.SubmitDiagnosticsToSupport);
				return true;
			}
			try
			{
				// Subject and body are percent-escaped so spaces, ampersands and line breaks in
				// the description cannot break the query; the body ends with the zip's file name
				// only, without its folder.
				string mailTo = string.Format(CultureInfo.InvariantCulture, "mailto:?subject={0}&body={1}",
					Uri.EscapeDataString(DiagnosticsResources.SendDiagnosticsWizard_MessageBoxTitle),
					Uri.EscapeDataString(m_TextBox_ProblemDescription.Text + Environment.NewLine + Path.GetFileName(zipFileName)));
				// With no handler registered for mailto, Process.Start throws and the catch below
				// reports it.
				Process.Start(mailTo);
			}
			catch (Exception ex)
			{
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "SendDiagnosticsMethodPage, e-mail client failed: {0}", ex), true);
				MessageBox.Show(this, string.Format(CultureInfo.CurrentCulture, DiagnosticsResources.SendDiagnosticsWizard_EmailFailedMessage, zipFileName),
					DiagnosticsResources.SendDiagnosticsWizard_MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			return true;
		}

		public override bool OnQueryCancel()
		{
			// Shown when generation succeeded or the file has any size, naming the zip path; the
			// box offers only OK, so the return value never depends on the user.
			if (m_wizardInfo.ZipFileGeneratedSuccessfully || m_wizardInfo.ZipFileSize > 0)
			{
				MessageBox.Show(this, string.Format(CultureInfo.CurrentCulture, DiagnosticsResources.SendDiagnosticsWizard_EmailNotSentMessage, m_wizardInfo.ZipFileName),
					DiagnosticsResources.SendDiagnosticsWizard_MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			return false;
		}
	}
}
