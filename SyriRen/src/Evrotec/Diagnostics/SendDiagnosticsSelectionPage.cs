/*
 * Offers three mutually exclusive contents for the diagnostics file and keeps
 * SendDiagnosticsWizardInfo.Selection in step with them. Each button built by NewRadioButton
 * writes Selected into the shared info when it becomes checked. OnSetActive checks the button
 * matching the stored Selection, which writes the value back. The mini-dump choice is worded from
 * the number of dump files and disabled when there are none.
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using SyriRen.Controls;

namespace SyriRen.Evrotec.Diagnostics
{
	/// <summary>
	/// Wizard page to choose what goes into the diagnostics file (SendDiagnosticsWizardInfo.Selection).
	/// </summary>
	public class SendDiagnosticsSelectionPage : WizardPage
	{
		private readonly SendDiagnosticsWizardInfo m_wizardInfo;
		private readonly RadioButton m_RadioButton_Complete;
		private readonly RadioButton m_RadioButton_SummaryAndLogs;
		private readonly RadioButton m_RadioButton_MiniDumps;

		public SendDiagnosticsSelectionPage(WizardSheet sheet, SendDiagnosticsWizardInfo wizardInfo) : base(sheet)
		{
			m_wizardInfo = wizardInfo;
			m_RadioButton_Complete = NewRadioButton("Complete diagnostics (summary, logs, system and network reports)", 20);
			m_RadioButton_SummaryAndLogs = NewRadioButton("Diagnostics summary and log files only", 50);
			string[] dumps = wizardInfo.MiniDumpFiles;
			int dumpCount = dumps == null ? 0 : dumps.Length;
			// A count of 1 picks the single-file text. A count above
			// IncludeLatestMiniDumpFilesCount picks the most-recent text, for example 7 dumps with
			// a limit of 5. Anything else, including 0, picks the multiple-files text. Format
			// receives the count as {0} and the limit as {1}.
			string dumpText = dumpCount == 1 ? DiagnosticsResources.SendDiagnosticsWizard_IncludeSingleDumpFile
				: dumpCount > wizardInfo.IncludeLatestMiniDumpFilesCount ? DiagnosticsResources.SendDiagnosticsWizard_IncludeMostRecentDumpFiles
				: DiagnosticsResources.SendDiagnosticsWizard_IncludeMultipleDumpFiles;
			m_RadioButton_MiniDumps = NewRadioButton(string.Format(CultureInfo.CurrentCulture, dumpText ?? string.Empty, dumpCount, wizardInfo.IncludeLatestMiniDumpFilesCount), 80);
			m_RadioButton_MiniDumps.Enabled = dumpCount > 0;
			Controls.AddRange(new Control[] { m_RadioButton_Complete, m_RadioButton_SummaryAndLogs, m_RadioButton_MiniDumps });
		}

		private RadioButton NewRadioButton(string text, int top)
		{
			RadioButton radioButton = new RadioButton { Text = text, Location = new Point(20, top), AutoSize = true };
			radioButton.CheckedChanged += delegate
			{
				// Selected is read after the Checked change, so it reports this button's choice.
				if (radioButton.Checked) { m_wizardInfo.Selection = Selected; }
			};
			return radioButton;
		}

		private SendDiagnosticsWizardInfo.SendSelection Selected
		{
			get
			{
				if (m_RadioButton_MiniDumps.Checked) { return SendDiagnosticsWizardInfo.SendSelection.MiniDumps; }
				if (m_RadioButton_SummaryAndLogs.Checked) { return SendDiagnosticsWizardInfo.SendSelection.SummaryAndLogs; }
				return SendDiagnosticsWizardInfo.SendSelection.Complete;
			}
		}

		public override int OnSetActive()
		{
			switch (m_wizardInfo.Selection)
			{
				case SendDiagnosticsWizardInfo.SendSelection.MiniDumps: m_RadioButton_MiniDumps.Checked = true; break;
				case SendDiagnosticsWizardInfo.SendSelection.SummaryAndLogs: m_RadioButton_SummaryAndLogs.Checked = true; break;
				// Any Selection other than the two above, including Complete, checks Complete.
				default: m_RadioButton_Complete.Checked = true; break;
			}
			m_sheet.SetWizardButtons(WizardButtons.Next);
			return 0;
		}
	}
}
