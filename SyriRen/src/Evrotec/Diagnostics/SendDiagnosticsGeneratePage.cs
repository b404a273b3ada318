using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Diagnostics;
using System.Globalization;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;
using SyriRen.Interop;
using Microsoft.Win32;
using SyriRen.Logging;
using SyriRen.Controls;
using SyriRen.Evrotec;
using SyriRen.Evrotec.Utilities;
using SyriRen.Evrotec.Interop;
using System.Xml.XPath;

namespace SyriRen.Evrotec.Diagnostics
{
	/// <summary>
	/// Wizard page to Generate the wizard file.
	/// </summary>
	public class SendDiagnosticsGeneratePage : WizardPage
	{
		/// <summary> Required designer variable. </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Label	m_Label_Status;
		private System.Windows.Forms.Label m_Label_StatusText;
		private System.Windows.Forms.Label m_Label_Description;
		private const int ERROR_FILE_NOT_FOUND		= 2;
		private const int ERROR_ACCESS_DENIED		= 5;

		private SendDiagnosticsWizardInfo			m_wizardInfo;
		private System.Windows.Forms.ProgressBar	m_ProgressBar;
		private System.Windows.Forms.Label			m_Label_Result;
		private bool								m_isXpOrLater;
		private System.Threading.Thread				m_workerThread;
		private SendDiagnosticsWizardInfo.SendSelection m_lastSelectionGenerated;

		/// <summary>
		/// Initializes a new instance of the <see cref="SendDiagnosticsGeneratePage"/> class.
		/// </summary>
		/// <param name="sheet">The sheet.</param>
		/// <param name="wizardInfo">The wizard info.</param>
		public SendDiagnosticsGeneratePage(WizardSheet sheet, SendDiagnosticsWizardInfo wizardInfo) : base(sheet)
		{
			m_wizardInfo = wizardInfo;
			m_isXpOrLater = Environment.OSVersion.Platform == PlatformID.Win32NT &&
				(Environment.OSVersion.Version.Major > 5 || 
				Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor >= 1);

			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}


		/// <summary>
		/// Called when [set active].
		/// </summary>
		/// <returns></returns>
		public override int OnSetActive() 
		{
			// only regenerate the file if the selections differ from those already generated
			if (m_lastSelectionGenerated != m_wizardInfo.Selection) 
			{
				m_sheet.SetWizardButtons(0);
				m_ProgressBar.Value = 0;
				m_Label_Result.Text = string.Empty;
				m_workerThread = new System.Threading.Thread(new System.Threading.ThreadStart(GenerateZipFile_NewThread));
				m_workerThread.Name = "GenerateZipFile_NewThread";
				lock (G.Lock_ThreadCreation)
				{
					m_workerThread.Start();
				}
			}
			else 
			{
				// The zip file has been generated already so there is nothing to do
				// Simple enable the Back/Next button so the user can navigate at will the wizard
				m_sheet.SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
			}
			return 0;
		}


		/// <summary>
		///	Called when the user chose to cancel the wizard.
		/// </summary>
		/// <returns></returns>
		public override bool OnQueryCancel()
		{
			if( m_workerThread != null ) 
			{
				// Confirm the user really wants to cancel
				DialogResult answer = System.Windows.Forms.MessageBox.Show(this, DiagnosticsResources.SendDiagnosticsWizard_ConfirmCancelMessage, 
					DiagnosticsResources.SendDiagnosticsWizard_MessageBoxTitle, System.Windows.Forms.MessageBoxButtons.YesNo, 
					System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2);
				if( answer == DialogResult.Yes ) 
				{
					// Update the information viewed by the user
					m_Label_StatusText.Text = DiagnosticsResources.DiagnosticsSummaryForm_Status_Cancelling;

					// Abort the working thread
					System.Threading.Thread thread = m_workerThread;
					if (thread != null) 
					{
						thread.Abort();
						thread.Join(20000);	// wait up to 20 seconds for the thread to abort.
					}
					return false;	// allow the wizard to finish/cancel
				}
				else 
				{
					return true;	// don't finish the wizard yet
				}
			}
			return false;	// allow the wizard to finish/cancel
		}


		/// <summary>
		/// Called when [progress message].
		/// </summary>
		/// <param name="workDone">The work done.</param>
		/// <param name="totalWork">The total work.</param>
		/// <param name="statusText">The status text.</param>
		public delegate void OnProgressMessageEventHandler(long workDone, long totalWork, string statusText);
		
		/// <summary>
		/// Called when [progress message].
		/// </summary>
		/// <param name="workDone">The work done.</param>
		/// <param name="totalWork">The total work.</param>
		/// <param name="statusText">The status text.</param>
		public void OnProgress_Message(long workDone, long totalWork, string statusText)
		{
			int workDiff = m_ProgressBar.Maximum - m_ProgressBar.Minimum;
			double progress = (double)workDone / (double)totalWork;
			int nextValue = (int)(progress * workDiff);
			if( nextValue > m_ProgressBar.Maximum ) 
			{
				nextValue = m_ProgressBar.Maximum;
			}
			if( nextValue > m_ProgressBar.Value ) 
			{
				m_ProgressBar.Value = nextValue;
				if( statusText != m_Label_StatusText.Text ) 
				{
					m_Label_StatusText.Text = statusText;
				}
			}
		}
		
		/// <summary>
		/// Called when [thread complete_ abort].
		/// </summary>
		private void OnThreadComplete_Abort()
		{
			m_sheet.SetWizardButtons(WizardButtons.Back);	// only allow the user to go back
			m_Label_StatusText.Text = DiagnosticsResources.DiagnosticsSummaryForm_Status_Cancelled;
			m_ProgressBar.Value = 0;
		}

		/// <summary>
		/// Called when the worker thread ends with an error.
		/// </summary>
		private void OnThreadComplete_Error(string message)
		{
			m_sheet.SetWizardButtons(WizardButtons.Back);	// only allow the user to go back
			m_Label_StatusText.Text = message;
			m_ProgressBar.Value = 0;
		}
		
		/// <summary>
		/// Called when [thread complete_ success].
		/// </summary>
		private void OnThreadComplete_Success( )
		{
			m_sheet.SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
			m_Label_StatusText.Text = DiagnosticsResources.DiagnosticsSummaryForm_Status_Complete;
			if( m_wizardInfo.ZipFileName != null && m_wizardInfo.ZipFileSize > 0 ) 
			{
				m_Label_Result.Text = string.Format( CultureInfo.CurrentCulture, 
					DiagnosticsResources.SendDiagnosticsWizard_DiagnosticsFileSuccessfullyCreated, 
					Path.GetFileName(m_wizardInfo.ZipFileName), Shlwapi.StrFormatByteSize(m_wizardInfo.ZipFileSize));
			}
		}
		
		/// <summary>
		/// Called when [thread complete_ abort].
		/// </summary>
		public delegate void OnThreadCompleteEventHandler();
	
		/// <summary>
		/// Generates the zip file_ new thread.
		/// </summary>
		public void GenerateZipFile_NewThread()
		{
			SyriRenCultureManager.SetThreadCulture();

			long totalWork = 100;
			m_lastSelectionGenerated = SendDiagnosticsWizardInfo.SendSelection.None;
			string zipFileName = m_wizardInfo.ZipFileName;
			ZipOutputStream s = null;
			try 
			{
				// Create the output stream
				this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{0, totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_CreatingDiagnosticsFile});
				FileStream fs = File.Create(zipFileName);
				s = new ZipOutputStream(fs);
				s.SetLevel(9);

				// Set the comment on the outgoing file
				s.SetComment(string.Format(CultureInfo.InvariantCulture, "{0}, computer {1}, user {2}\\{3}", G.GetEvrotecVersionInfo(), 
					Environment.MachineName, Environment.UserDomainName, Environment.UserName));

				// Call the requested generation routines
				SendDiagnosticsWizardInfo.SendSelection sendSelection = m_wizardInfo.Selection;
				if( sendSelection == SendDiagnosticsWizardInfo.SendSelection.Complete ) 
				{
					ZipUserSettings(s, 5, 10, totalWork);
					ZipFRWSettings(s, 10, 15, totalWork);
					CreateAndZipSummaryInfo(s, 15, 20, totalWork);
					ZipDHCPLeases(s, 20, 25, totalWork);
					CreateAndZipDxDiagReport(s, 25, 40, totalWork);
					CreateAndZipInstalledProgramsReport(s, 40, 50, totalWork);
					ZipNetworkRegistryKeys(s, 50, 55, totalWork);
					CreateAndZipSysInfoReport(s, 55, 70, totalWork);
					CreateAndZipAdaptorInfoReport(s, 70, 72, totalWork);
					CreateAndZipNetstatReport(s, 72, 75, totalWork);
					CreateAndZipIpConfigReport(s, 75, 80, totalWork);
					ZipInstallLogFiles(s, 80, 85, totalWork);
					ZipMiniDumpFiles(s, 85, 90, totalWork);
					ZipLogFiles(s, 90, 92, totalWork);
					ZipPlDataFiles(s, 92, 94, totalWork);
					ZipScheduleFile(s, 94, 95, totalWork);
					this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
						{95, totalWork, 
						DiagnosticsResources.SendDiagnosticsWizard_Progress_SavingDiagnosticsFile});
				}
				else if( sendSelection == SendDiagnosticsWizardInfo.SendSelection.SummaryAndLogs ) 
				{
					ZipUserSettings(s, 5, 15, totalWork);
					ZipFRWSettings(s, 15, 25, totalWork);
					CreateAndZipSummaryInfo(s, 25, 50, totalWork);
					ZipInstallLogFiles(s, 50, 60, totalWork);
					ZipLogFiles(s, 60, 80, totalWork);
					ZipPlDataFiles(s, 80, 85, totalWork);
					ZipScheduleFile(s, 85, 87, totalWork);
					this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
						{87, totalWork, 
						DiagnosticsResources.SendDiagnosticsWizard_Progress_SavingDiagnosticsFile});
				}
				else if( sendSelection == SendDiagnosticsWizardInfo.SendSelection.MiniDumps ) 
				{
					ZipMiniDumpFiles(s, 10, 80, totalWork);
					this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
						{80, totalWork, 
						DiagnosticsResources.SendDiagnosticsWizard_Progress_SavingDiagnosticsFile});
				}

				// last step
				s.Finish();
				m_wizardInfo.ZipFileSize = s.Length;
				s.Close();
				s = null;
				
				// Copy the file to the users desktop (for convenience)
				string pathOnDesktop = Path.Combine(Environment.GetFolderPath(
					Environment.SpecialFolder.DesktopDirectory), Path.GetFileName(zipFileName) );
				try 
				{
					File.Copy( zipFileName, pathOnDesktop, true );
				}
				catch(Exception ex)
				{
					G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Exception in SendDiagnosticsGeneratePage::{0}: {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex), true);
				}
				
				// Done!
				this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{100, totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_SavedDiagnosticsFile});
				m_lastSelectionGenerated = sendSelection;
				this.BeginInvoke(new OnThreadCompleteEventHandler(OnThreadComplete_Success));
			}
			
			catch(System.Threading.ThreadAbortException) 
			{
				// Ideally, we were aborted because the user chose to cancel the wizard
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Send info to support worker thread aborted."), true);

				// The zip object needs to be cleaned up and delete the file
				if( s != null ) 
				{
					if( !s.IsFinished ) 
					{
						s.Finish();
					}
					s.Close();
				}
				try 
				{
					if (File.Exists(zipFileName)) 
					{
						File.Delete(zipFileName);
					}
				}
				catch(Exception ex)
				{
					G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Unexpected exception deleting Support Zip file. {0}", ex), true);
				}
			}

			catch(Exception ex)
			{
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Unexpected exception in GenerateZipFile_NewThread. {0}", ex), true);

				// The zip object needs to be cleaned up and delete the file
				try 
				{
					if( s != null ) 
					{
						s.Close();
					}
					if (File.Exists(zipFileName)) 
					{
						File.Delete(zipFileName);
					}
					string errorMessage = ex.Message;
					this.BeginInvoke((MethodInvoker)delegate { OnThreadComplete_Error(errorMessage); });
				}
				catch(Exception cleanupEx)
				{
					G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Unexpected exception deleting Support Zip file. {0}", cleanupEx), true);
				}
			}
			
			finally
			{
				m_workerThread = null;
			}
		}
		
		/// <summary>
		/// Zips DHCP lease files.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="startWork">Start work.</param>
		/// <param name="endWork">End work.</param>
		/// <param name="totalWork">Total work.</param>
		/// <returns>
		///   <c>true</c> if [successful]; otherwise, <c>false</c>.
		/// </returns>
		public bool ZipDHCPLeases(ZipOutputStream s, long startWork, long endWork, long totalWork)
		{
			bool ok = false;
			this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{startWork, totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_AddDhcpLeasesFile});
			string fileName = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", Application.CompanyName, "Dhcp");
			String dhcpLeaseFolderPath = Path.Combine (Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), fileName);
			string dhcpLeaseFilepath = Path.Combine(dhcpLeaseFolderPath, "dhcp_leases.ini");
			AddZipFileEntry(s, dhcpLeaseFilepath);
			return ok;
		}

		/// <summary>
		/// Adds the zip file entry with dir.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="dirName">Name of the dir.</param>
		/// <returns></returns>
		protected bool AddZipFileEntryWithDir(ZipOutputStream s, string fileName, string dirName)
		{
			if( !File.Exists(fileName) ) 
			{
				return false;
			}
			bool ok = false;
			try 
			{
				// Open file and read into buffer
				FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				byte[] bytes = new byte[fs.Length];
				fs.Read(bytes, 0, bytes.Length);

				// Create a zip entry with the correct timestamp for this file
				string entryName = dirName + Path.GetFileName(fileName);
				ZipEntry entry = new ZipEntry(entryName);
				entry.DateTime = File.GetLastWriteTime(fileName);
				entry.Size = bytes.Length;
				fs.Close();
				Crc32 crc32 = new Crc32();
				crc32.Reset();
				crc32.Update(bytes);
				entry.Crc = crc32.Value;
				s.PutNextEntry(entry);

				// Write the file into the zip stream
				s.Write(bytes, 0, bytes.Length);
				s.CloseEntry();
				ok = true;
			}
			catch(Exception ex)
			{
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Exception in SendDiagnosticsGeneratePage::AddZipFileEntry: {0}", ex), true);
			}
			return ok;
		}

		/// <summary>
		/// Adds the zip file entry.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="fileName">Name of the file.</param>
		/// <returns></returns>
		protected bool AddZipFileEntry(ZipOutputStream s, string fileName)
		{
			if( !File.Exists(fileName) ) 
			{
				return false;
			}
			bool ok = false;
			try 
			{
				// Open file and read into buffer
				FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				byte[] bytes = new byte[fs.Length];
				fs.Read(bytes, 0, bytes.Length);

				// Create a zip entry with the correct timestamp for this file
				ZipEntry entry = new ZipEntry( Path.GetFileName(fileName) );
				entry.DateTime = File.GetLastWriteTime(fileName);
				entry.Size = bytes.Length;
				fs.Close();
				Crc32 crc32 = new Crc32();
				crc32.Reset();
				crc32.Update(bytes);
				entry.Crc = crc32.Value;
				s.PutNextEntry(entry);

				// Write the file into the zip stream
				s.Write(bytes, 0, bytes.Length);
				s.CloseEntry();
				ok = true;
			}
			catch(Exception ex)
			{
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Exception in SendDiagnosticsGeneratePage::AddZipFileEntry: {0}", ex), true);
			}
			return ok;
		}
		
		/// <summary>
		/// Zips user settings.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="startWork">Start work.</param>
		/// <param name="endWork">End work.</param>
		/// <param name="totalWork">Total work.</param>
		/// <returns>
		///   <c>true</c> if [successful]; otherwise, <c>false</c>.
		/// </returns>
		public bool ZipUserSettings(ZipOutputStream s, long startWork, long endWork, long totalWork)
		{
			bool ok = false;
			this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{startWork, totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_AddUserSettingsFile});

			// Current work ini file
			string curPath = Path.Combine(G.GetSettingsPerApplicationFolder(), CPers.strPersistenceFilename);
			if( !File.Exists(curPath) ) 
			{
				G.MainForm.SaveState();	// force a save state if the file doesn't exist
			}
			AddZipFileEntry(s, curPath);

			// Old ini file(s)
			string [] iniFilenames = { "Evrotec.old.ini", "Evrotec.ini.old", "Evrotec.old", "Werksold.ini", "OldEvrotec.ini", "Evrotec.old2.ini", 
				"SyriRen.old.ini", "SyriRen.ini.old", "SyriRen.old", "WiLifeold.ini", "OldSyriRen.ini", "SyriRen.old2.ini"};
			foreach( string def in iniFilenames ) 
			{
				string path = Path.Combine(G.GetSettingsPerApplicationFolder(), def);
				AddZipFileEntry(s, path);
			}

			// Custom config file.
			string configXMLPath = Path.Combine(G.GetSettingsPerApplicationFolder(), "CustomConfig.xml");
			AddZipFileEntry(s, configXMLPath);
			
			return ok;
		}

		/// <summary>
		/// Zips FRW settings.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="startWork">Start work.</param>
		/// <param name="endWork">End work.</param>
		/// <param name="totalWork">Total work.</param>
		/// <returns>
		///   <c>true</c> if [successful]; otherwise, <c>false</c>.
		/// </returns>
		public bool ZipFRWSettings(ZipOutputStream s, long startWork, long endWork, long totalWork)
		{
			bool ok = false;
			this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{startWork, totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_AddFirstRunWizardSettingsFile});

			// FRW ini file
			string frwSettingsPath = Path.Combine(G.GetSettingsPerApplicationFolder(), "FRW.ini");
			AddZipFileEntry(s, frwSettingsPath);
			
			return ok;
		}
		
		/// <summary>
		/// Zips log files.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="startWork">Start work.</param>
		/// <param name="endWork">End work.</param>
		/// <param name="totalWork">Total work.</param>
		/// <returns>
		///   <c>true</c> if [successful]; otherwise, <c>false</c>.
		/// </returns>
		public bool ZipLogFiles(ZipOutputStream s, long startWork, long endWork, long totalWork)
		{
			bool ok = false;
			this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{startWork, totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_AddPrimaryEventLog});

			// log file
			string primaryLog = string.Empty;
			string secondaryLog = string.Empty;

			if (G.EvrotecEventLog is FileLog) 
			{
				primaryLog = ((FileLog)G.EvrotecEventLog).FileNamePrimary;
				secondaryLog = ((FileLog)G.EvrotecEventLog).FileNameSecondary;
			}
			else if (G.EvrotecEventLog is NamedLogSet) 
			{
				NamedLogSet namedLog = (NamedLogSet)G.EvrotecEventLog;
				for(int ind = 0; ind < namedLog.LogCount; ++ind) 
				{
					ILog iLog = namedLog.GetLogAtIndex(ind);
					if (iLog is FileLog) 
					{
						primaryLog = ((FileLog)iLog).FileNamePrimary;
						secondaryLog = ((FileLog)iLog).FileNameSecondary;
					}
				}
			}
			AddZipFileEntry(s, primaryLog);
			this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{startWork + ((endWork - startWork) / 2), totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_AddSecondaryEventLog});
			AddZipFileEntry(s, secondaryLog);

			return ok;
		}
		

		/// <summary>
		/// Creates the and zip summary info.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="startWork">Start work.</param>
		/// <param name="endWork">End work.</param>
		/// <param name="totalWork">Total work.</param>
		/// <returns>
		///   <c>true</c> if [successful]; otherwise, <c>false</c>.
		/// </returns>
		public bool CreateAndZipSummaryInfo(ZipOutputStream s, long startWork, long endWork, long totalWork)
		{
			bool ok = false;
			
			// First connect to the ATC service to obtain the summary info. Use the synchronous call
			// to avoid tricky modeless dialog messages.
			this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{startWork, totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_SavingSummaryFile});
			DiagnosticsSummary summary = DiagnosticsSummary.Connect(this, null);
			if( summary != null ) 
			{
				try 
				{	// this is inside the connect/disconnect try block. Be sure the outputStream is closed before disconnecting.
					// Save all the information to the Evrotec configuration directory and "zip" it
					string fullName = string.Empty;
					foreach( CultureInfo lang in summary.Cultures ) 
					{
						fullName = Path.Combine(G.GetSettingsPerApplicationFolder(), DiagnosticsSummary.CulturedFileName(lang));
						summary.SaveToFile( fullName, lang);
						AddZipFileEntry(s, fullName);
					}
					this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
						{startWork + ((endWork - startWork) / 2), totalWork, 
						DiagnosticsResources.SendDiagnosticsWizard_Progress_AddSummaryFile});
					ok = true;
				}
				catch(Exception ex)
				{
					G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Exception in SendDiagnosticsGeneratePage::CreateAndZipSummaryInfo: {0}", ex), true);
				}

				// Disconnect from the ATC service once we have generated the file
				DiagnosticsSummary.Disconnect(this);
			}
			return ok;
		}

		/// <summary>
		/// Zips pl data files.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="startWork">Start work.</param>
		/// <param name="endWork">End work.</param>
		/// <param name="totalWork">Total work.</param>
		/// <returns>
		///   <c>true</c> if [successful]; otherwise, <c>false</c>.
		/// </returns>
		public bool ZipPlDataFiles(ZipOutputStream s, long startWork, long endWork, long totalWork)
		{
			bool ok = true;
			this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{startWork, totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_AddPowerlineDataFiles});

			// Get each file in the settings per app folder
			DirectoryInfo dirInfo = new DirectoryInfo(G.GetSettingsPerApplicationFolder());
			if( dirInfo != null ) 
			{
				FileInfo[] fileInfos = dirInfo.GetFiles();
				if( fileInfos != null ) 
				{
					foreach( FileInfo fileInfo in fileInfos ) 
					{
						if( fileInfo.Name.StartsWith("PLDATA") && !AddZipFileEntry(s, fileInfo.FullName) ) 
						{
							ok = false;
						}
					}
				}
			}
			return ok;
		}

		/// <summary>
		/// Zips Schedule file.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="startWork">Start work.</param>
		/// <param name="endWork">End work.</param>
		/// <param name="totalWork">Total work.</param>
		/// <returns>
		///   <c>true</c> if [successful]; otherwise, <c>false</c>.
		/// </returns>
		public bool ZipScheduleFile(ZipOutputStream s, long startWork, long endWork, long totalWork)
		{
			bool ok = true;
			this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{startWork, totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_AddScheduleFile});

			// Get each file in the settings per app folder
			DirectoryInfo dirInfo = new DirectoryInfo(G.GetSettingsPerApplicationFolder());
			if( dirInfo != null ) 
			{
				FileInfo[] fileInfos = dirInfo.GetFiles();
				if( fileInfos != null ) 
				{
					foreach( FileInfo fileInfo in fileInfos ) 
					{
						if( fileInfo.Name.EndsWith(".wccs") && !AddZipFileEntry(s, fileInfo.FullName) ) 
						{
							ok = false;
						}
					}
				}
			}
			return ok;
		}

		/// <summary>
		/// Runs the process and wait for exit.
		/// </summary>
		/// <param name="startInfo">The start info.</param>
		/// <param name="redirectStdOutFileName">Name of the redirect std out file.</param>
		/// <param name="startWork">Start work.</param>
		/// <param name="endWork">End work.</param>
		/// <param name="totalWork">Total work.</param>
		/// <param name="waitMessage">The wait message.</param>
		/// <param name="startWaitTimeMs">Start wait time ms.</param>
		/// <param name="nextWaitTimeOperand">Next wait time operand.</param>
		/// <param name="processWaitIncrementDivisor">Process wait increment divisor.</param>
		/// <param name="processWaitCountProgressMax">Process wait count progress max.</param>
		/// <returns></returns>
		public bool RunProcessAndWaitForExit(ProcessStartInfo startInfo, string redirectStdOutFileName, 
			long startWork, long endWork, long totalWork, string waitMessage, 
			int startWaitTimeMs, float nextWaitTimeOperand, 
			int processWaitIncrementDivisor, int processWaitCountProgressMax)
		{
			bool ok = false;
			using (Process p = new Process()) 
			{
				try 
				{
					p.StartInfo = startInfo;
					p.Start();
					float incWork = (float)((endWork - startWork) / processWaitIncrementDivisor);

					// If redirecting standard output, read the stream into the file, else wait
					// the designated amount of time, adjust the wait time and try again until the 
					// wait logic or exited has returned
					if( p.StartInfo.RedirectStandardOutput && 
						redirectStdOutFileName != null && redirectStdOutFileName.Length > 0 ) 
					{
						string stdOut = p.StandardOutput.ReadToEnd();
						StreamWriter sw = File.CreateText(redirectStdOutFileName);
						sw.Write(stdOut);
						sw.Flush();
						sw.Close();
						sw = null;
						p.WaitForExit();
					} 
					else 
					{
						bool exited = p.HasExited;
						int waitTimeMs = startWaitTimeMs;
						int waitCount = 0;
						while( !exited ) 
						{
							p.WaitForExit(waitTimeMs);
							waitCount++;
							if( waitCount <= processWaitCountProgressMax )	// last increment may be beyond 100%
							{
								this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
									{(long)(startWork + waitCount * incWork), totalWork, waitMessage});
							}
							waitTimeMs = (int)(waitTimeMs * nextWaitTimeOperand);
							exited = p.HasExited;
						}
					}
					p.Dispose();
					ok = true;
				}
				catch( System.ComponentModel.Win32Exception ex ) 
				{
					G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Exception in SendDiagnosticsGeneratePage::RunProcessAndWaitForExit: {0}", ex), true);
				}
				catch( Exception ex ) 
				{
					G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Exception in SendDiagnosticsGeneratePage::RunProcessAndWaitForExit: {0}", ex), true);
				}
			}
			return ok;
		}

		/// <summary>
		/// Creates the and zip adaptor info report.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="startWork">Start work.</param>
		/// <param name="endWork">End work.</param>
		/// <param name="totalWork">Total work.</param>
		/// <returns></returns>
		public bool CreateAndZipAdaptorInfoReport(ZipOutputStream s, long startWork, long endWork, long totalWork) 
		{
			this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{startWork, totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_CreateAdapterInfoFile});
			string fullName = m_wizardInfo.AdaptorInfoReportFileName;
			CCamMaint.GetAdapterDiagInfo(fullName);
			this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{startWork + (4 * ((endWork - startWork) / 5)), totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_AddAdapterInfoFile});
			return AddZipFileEntry(s, fullName);
		}

		/// <summary>
		/// Creates the and zip installed programs report.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="startWork">Start work.</param>
		/// <param name="endWork">End work.</param>
		/// <param name="totalWork">Total work.</param>
		/// <returns></returns>
		public bool CreateAndZipInstalledProgramsReport(ZipOutputStream s, long startWork, long endWork, long totalWork) 
		{
			this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{startWork, totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_CreateInstalledProgramsReportFile});
			string fullName = m_wizardInfo.InstalledProgramsReportFileName;
			RegistryKey key = Registry.LocalMachine;
			try 
			{
				key = key.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall", false);
			}
			catch( Exception ex )
			{
				G.MsgToEventLog(ex.ToString(), true);
				key.Close();
				return false;
			}
			XmlTextWriter xmlWriter = new XmlTextWriter(fullName, null);
			try
			{
			xmlWriter.WriteStartDocument();
			xmlWriter.Formatting = Formatting.Indented;
			xmlWriter.WriteStartElement("InstalledPrograms");
			foreach( 
				string name in (key != null ? key.GetSubKeyNames() : new string[0]) )
			{
				RegistryKey subKey = key.OpenSubKey(name);
				xmlWriter.WriteStartElement("Program");
				xmlWriter.WriteAttributeString("KeyName", name);
                foreach( string keyValueName in subKey.GetValueNames() ) 
				{
					string name2 = keyValueName.Trim();
					if (!string.IsNullOrEmpty(name2))
					{
						string val = string.Empty;
						RegistryValueKind rvKind = subKey.GetValueKind(keyValueName);
						if( rvKind == RegistryValueKind.Binary ) 
						{
							byte [] b = (byte [])subKey.GetValue(keyValueName);
							val = G.ConvertToBinHex(b);
						}
						else if (rvKind == RegistryValueKind.MultiString) 
						{
							string [] strings = (string [])subKey.GetValue(keyValueName);
							foreach( string a in strings ) 
							{
								val += a + " ";
							}
						}
						else 
						{
							val = subKey.GetValue(keyValueName).ToString();
						}
						xmlWriter.WriteStartElement("KeyValue");
						xmlWriter.WriteAttributeString("Name", keyValueName);
						xmlWriter.WriteAttributeString("Value", val);
						xmlWriter.WriteEndElement();
					}
				}
				xmlWriter.WriteEndElement();
				subKey.Close();
			}
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndDocument();
			}
			finally
			{
				xmlWriter.Close();
				if (key != null)
				{
					key.Close();
				}
			}
			this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{startWork + (4 * ((endWork - startWork) / 5)), totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_AddInstalledProgramsReportFile});
			return AddZipFileEntry(s, fullName);
		}
	
		/// <summary>
		/// Creates the and zip DX diag report.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="startWork">Start work.</param>
		/// <param name="endWork">End work.</param>
		/// <param name="totalWork">Total work.</param>
		/// <returns></returns>
		public bool CreateAndZipDxDiagReport(ZipOutputStream s, long startWork, long endWork, long totalWork) 
		{
			bool ok = false;
			this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{startWork, totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_CreateDxDiagReportFile});
			string fullName = m_wizardInfo.DxDiagReportFileName;
			ProcessStartInfo startInfo = new ProcessStartInfo(@"DxDiag.exe");
			startInfo.WorkingDirectory = Path.GetDirectoryName(fullName);
			startInfo.Arguments = string.Format(CultureInfo.InvariantCulture, "/whql:off /x \"{0}\"", Path.GetFileName(fullName));
			startInfo.CreateNoWindow = true;
			startInfo.UseShellExecute = false;
			startInfo.ErrorDialog = false;
			ok = RunProcessAndWaitForExit(startInfo, null, startWork, endWork, totalWork, 
				DiagnosticsResources.SendDiagnosticsWizard_Progress_CreateDxDiagReportFile, 2000, 1.5f, 10, 8);
			if( ok ) 
			{
				this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
						{startWork + (4 * ((endWork - startWork) / 5)), totalWork, 
						DiagnosticsResources.SendDiagnosticsWizard_Progress_AddDxDiagReportFile});
				ok = AddZipFileEntry(s, fullName);
			}
			return ok;
		}

		/// <summary>
		/// Creates the and zip system info report.
		/// </summary>
		/// <param name="s">The stream.</param>
		/// <param name="startWork">The start work.</param>
		/// <param name="endWork">The end work.</param>
		/// <param name="totalWork">The total work.</param>
		/// <returns></returns>
		protected bool CreateAndZipSysInfoReport(ZipOutputStream s, long startWork, long endWork, long totalWork) 
		{
			bool ok = false;
			this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{startWork, totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_CreateSystemInfoFile});
			string fullName = m_wizardInfo.SysInfoReportFileName;
			string baseName = 
				Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), 
				@"Microsoft Shared\MSInfo\msinfo32.exe");
			ProcessStartInfo startInfo = new ProcessStartInfo(baseName );
			startInfo.WorkingDirectory = Path.GetDirectoryName(fullName);
			startInfo.Arguments = 
				String.Format(CultureInfo.InvariantCulture, 
					"/nfo \"{0}\" /categories {1}", Path.GetFileName(fullName), 
					"+ComponentsDisplay+ComponentsNetwork+ComponentsStorage+ComponentsProblemDevices+ComponentsUSB+SWEnvRunningTasks+SWEnvServices"); // keep this line to ONE LONG line
			startInfo.CreateNoWindow = true;
			startInfo.UseShellExecute = false;
			startInfo.ErrorDialog = false;
			ok = RunProcessAndWaitForExit(startInfo, null, startWork, endWork, totalWork, 
				DiagnosticsResources.SendDiagnosticsWizard_Progress_CreateSystemInfoFile, 1000, 1.5f, 10, 8);
			if( ok ) 
			{
				this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
						{startWork + (4 * ((endWork - startWork) / 5)), totalWork, 
						DiagnosticsResources.SendDiagnosticsWizard_Progress_AddSystemInfoFile});
				ok = AddZipFileEntry(s, fullName);
			}
			return ok;
		}

		/// <summary>
		/// Creates the and zip netstat report.
		/// </summary>
		/// <param name="s">The stream.</param>
		/// <param name="startWork">The start work.</param>
		/// <param name="endWork">The end work.</param>
		/// <param name="totalWork">The total work.</param>
		/// <returns></returns>
		protected bool CreateAndZipNetstatReport(ZipOutputStream s, long startWork, long endWork, long totalWork) 
		{
			bool ok = false;
			this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{startWork, totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_CreateNetworkEndpointReportFile});
			string fullName = m_wizardInfo.NetStatReportFileName;
			ProcessStartInfo startInfo = null;
			if( m_isXpOrLater ) 
			{
				startInfo = new ProcessStartInfo("netstat.exe", "-ano");	// follow the associated process number into the registry if available
			}
			else 
			{
				startInfo = new ProcessStartInfo("netstat.exe", "-an");
			}
			startInfo.WorkingDirectory = Path.GetDirectoryName(fullName);
			startInfo.CreateNoWindow = true;
			startInfo.ErrorDialog = false;
			startInfo.UseShellExecute = false;
			startInfo.RedirectStandardOutput = true;	// this reroutes output to our file
			ok = RunProcessAndWaitForExit(startInfo, fullName, startWork, endWork, totalWork, 
				DiagnosticsResources.SendDiagnosticsWizard_Progress_CreateNetworkEndpointReportFile, 500, 2, 5, 4);
			if( ok ) 
			{
				this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
						{startWork + (4 * ((endWork - startWork) / 5)), totalWork, 
						DiagnosticsResources.SendDiagnosticsWizard_Progress_AddNetworkEndpointReportFile});
				ok = AddZipFileEntry(s, fullName);
			}
			return ok;
		}

		/// <summary>
		/// Creates the and zip ip config report.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="startWork">Start work.</param>
		/// <param name="endWork">End work.</param>
		/// <param name="totalWork">Total work.</param>
		/// <returns></returns>
		protected bool CreateAndZipIpConfigReport(ZipOutputStream s, long startWork, long endWork, long totalWork) 
		{
			bool ok = false;
			this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{startWork, totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_CreateIPConfigReportFile});
			string fullName = m_wizardInfo.IpConfigReportFileName;
			ProcessStartInfo startInfo = new ProcessStartInfo("ipconfig.exe", "/all");
			startInfo.WorkingDirectory = Path.GetDirectoryName(fullName);
			startInfo.CreateNoWindow = true;
			startInfo.ErrorDialog = false;
			startInfo.UseShellExecute = false;
			startInfo.RedirectStandardOutput = true;
			ok = RunProcessAndWaitForExit(startInfo, fullName, startWork, endWork, totalWork, 
				DiagnosticsResources.SendDiagnosticsWizard_Progress_CreateIPConfigReportFile, 500, 2, 5, 4);
			if( ok ) 
			{
				this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
						{startWork + (4 * ((endWork - startWork) / 5)), totalWork, 
						DiagnosticsResources.SendDiagnosticsWizard_Progress_AddIPConfigReportFile});
				ok = AddZipFileEntry(s, fullName);
			}
			return ok;
		}

		/// <summary>
		/// Zips the network registry keys.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="startWork">The start work.</param>
		/// <param name="endWork">The end work.</param>
		/// <param name="totalWork">The total work.</param>
		/// <returns></returns>
		protected bool ZipNetworkRegistryKeys(ZipOutputStream s, long startWork, long endWork, long totalWork)
		{
			bool ok = false;
			this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{startWork, totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_AddNetworkRegistryKeysFile});
			try 
			{
				string subKeyName = @"SYSTEM\CurrentControlSet\Control\Network\";
				XmlDocument regKeys = RegistryHelpers.SaveRegistryBranchAsXml(Registry.LocalMachine, subKeyName);
				if (regKeys != null) 
				{
					XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
					xmlWriterSettings.CloseOutput = true;
					xmlWriterSettings.ConformanceLevel = ConformanceLevel.Document;
					xmlWriterSettings.Encoding = System.Text.Encoding.UTF8;
					xmlWriterSettings.Indent = true;
					xmlWriterSettings.IndentChars = "\t";
					xmlWriterSettings.NewLineChars = "\r\n";
					xmlWriterSettings.NewLineOnAttributes = true;
					using (XmlNodeReader xmlDocReader = new XmlNodeReader(regKeys)) 
					{
						using (XmlWriter xmlWriter = XmlWriter.Create(m_wizardInfo.NetworkRegistrySettingsFileName, xmlWriterSettings)) 
						{
							xmlWriter.WriteNode(xmlDocReader, false);
						}
					}
					ok = AddZipFileEntry(s, m_wizardInfo.NetworkRegistrySettingsFileName);
				}
			} 
			catch(Exception ex) 
			{
				G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0}.{1}: {2}", 
					System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName, System.Reflection.MethodBase.GetCurrentMethod().Name, ex));
			} 
			return ok;
		}

		/// <summary>
		/// Zips the install log file.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="startWork">The start work.</param>
		/// <param name="endWork">The end work.</param>
		/// <param name="totalWork">The total work.</param>
		/// <returns></returns>
		protected bool ZipInstallLogFiles(ZipOutputStream s, long startWork, long endWork, long totalWork) 
		{
			bool ok = false;

			// Add Install Log File Entries
			this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{startWork, totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_AddInstallLogs});
			string [] installFileNames = m_wizardInfo.InstallLogFiles;
			if( installFileNames != null && installFileNames.Length > 0 ) 
			{
				// sorted in reverse order, so the latest is at the top
				for( int ind = installFileNames.Length - 1; ind >= 0; --ind ) 
				{
					AddZipFileEntryWithDir(s, installFileNames[ind], @"Install Logs\"); 
				}
			}
			ok = true;
			return ok;
		}

		/// <summary>
		/// Zips the mini dump files.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="startWork">The start work.</param>
		/// <param name="endWork">The end work.</param>
		/// <param name="totalWork">The total work.</param>
		/// <returns></returns>
		protected bool ZipMiniDumpFiles(ZipOutputStream s, long startWork, long endWork, long totalWork) 
		{
			bool ok = false;

			// Add the minidump files, if any
			this.BeginInvoke(new OnProgressMessageEventHandler(OnProgress_Message), new object[] 
					{startWork, totalWork, 
					DiagnosticsResources.SendDiagnosticsWizard_Progress_AddMiniDumpFiles});
			string [] dumpFileNames = m_wizardInfo.MiniDumpFiles;
			if( dumpFileNames != null && dumpFileNames.Length > 0 ) 
			{
				// sorted in reverse order, so the latest is at the top, oldest at the bottom
				Array.Sort(dumpFileNames);
				int maxNumberLatestFiles = m_wizardInfo.IncludeLatestMiniDumpFilesCount;
				for( int ind = dumpFileNames.Length - 1, howMany = 0; ind >= 0  && howMany < maxNumberLatestFiles; --ind, ++howMany ) 
				{
					AddZipFileEntry(s, dumpFileNames[ind]); 
				}
			}

			// Generate a current minidump file
			if( ReportCrash.GenerateMiniDump(ReportCrash.Options.NoUI | ReportCrash.Options.WriteMiniDump | ReportCrash.Options.Continue, 
				ReportCrash.MiniDumpType.MiniDumpWithThreadInfo) ) 
			{
				string path = ReportCrash.GetLastMiniDumpFileFullPath();
				AddZipFileEntry(s, path);
				G.DeleteFile(path, false);
			}
			ok = true;
			return ok;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed.</param>
		protected override void Dispose(bool disposing)
		{
			if( disposing && components != null ) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendDiagnosticsGeneratePage));
			this.m_Label_Status = new System.Windows.Forms.Label();
			this.m_Label_StatusText = new System.Windows.Forms.Label();
			this.m_Label_Description = new System.Windows.Forms.Label();
			this.m_ProgressBar = new System.Windows.Forms.ProgressBar();
			this.m_Label_Result = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_Label_Status
			// 
			resources.ApplyResources(this.m_Label_Status, "m_Label_Status");
			this.m_Label_Status.Name = "m_Label_Status";
			// 
			// m_Label_StatusText
			// 
			resources.ApplyResources(this.m_Label_StatusText, "m_Label_StatusText");
			this.m_Label_StatusText.Name = "m_Label_StatusText";
			// 
			// m_Label_Description
			// 
			resources.ApplyResources(this.m_Label_Description, "m_Label_Description");
			this.m_Label_Description.Name = "m_Label_Description";
			// 
			// m_ProgressBar
			// 
			resources.ApplyResources(this.m_ProgressBar, "m_ProgressBar");
			this.m_ProgressBar.Name = "m_ProgressBar";
			// 
			// m_Label_Result
			// 
			resources.ApplyResources(this.m_Label_Result, "m_Label_Result");
			this.m_Label_Result.Name = "m_Label_Result";
			// 
			// SendDiagnosticsGeneratePage
			// 
			this.Controls.Add(this.m_Label_Result);
			this.Controls.Add(this.m_ProgressBar);
			this.Controls.Add(this.m_Label_Description);
			this.Controls.Add(this.m_Label_StatusText);
			this.Controls.Add(this.m_Label_Status);
			resources.ApplyResources(this, "$this");
			this.Name = "SendDiagnosticsGeneratePage";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
