/*
 * Restores the main window's saved settings at startup from a line-oriented persistence file. Each
 * field is read in the order the file stores it, and reads are gated on the file's version so that
 * older files, which lack newer lines, do not shift later fields. After its own fields, the same
 * reader is passed in a fixed order to each subsystem's RestoreState, then the video segment
 * indexes are loaded. The rest of the partial class manages the Tip-of-the-Day form's lifetime and
 * two timers. The update timer drives per-second UI and alert-countdown work and re-arms a
 * watchdog on every tick. If the watchdog elapses without being re-armed, the application restarts
 * unless a debugger is attached.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;

using System.Runtime.InteropServices;	// For DllImport

using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using SyriRen.Logging;

using SyriRen.Evrotec.RemoteServices;

using SyriRen.Interop;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.Utilities;
using SyriRen.Evrotec.Scheduler;
using SyriRen.Evrotec.Alerts;


namespace SyriRen.Evrotec
{
	public partial class CMainForm : Form, IMessageFilter
	{


		/// <summary>
		/// Returns true on every path that reaches the end, including a missing file, an empty
		/// file, or a restore aborted by an exception, so callers cannot use the result to detect
		/// failure. Any exception thrown inside the try is logged by the outer catch, and the rest
		/// of the file is then skipped.
		/// </summary>
		public bool RestoreState()
		{
			bool bRtrnVal = false;

			G.MsgToEventLog("RestoreState Started", false);
			FileStream fileStr = null;
			StreamReader strmr = null;

			try
			{
				// The file lives in the per-application settings folder. A missing file is logged
				// and the main form keeps its constructor defaults.
				string path = Path.Combine(G.GetSettingsPerApplicationFolder(), CPers.strPersistenceFilename);

				if (File.Exists(path))
				{
					fileStr = new FileStream(path, FileMode.Open, FileAccess.Read);
					strmr = new StreamReader(fileStr);

					if (strmr.BaseStream.Length > 0)
					{
						//-------------------------------------------------------------------------
						// First get the version number and decide what to read in based on that.
						//-------------------------------------------------------------------------
						string strParam, strIdx, strGain, strParam2;
						// The version must be read first because every CompareFileVersionTo...
						// call below depends on the version this read stores in CPers.
						bool bOK = CPers.ReadVersion(strmr);
						if (false == bOK)
						{
							// Throwing here jumps to the outer catch. That catch sets LiveView
							// mode and logs the error, and the finally block closes both streams.
							throw new Exception("The persistence file has no version number.");
						}

						// Make sure that the version found is not greater than the latest version we are aware of
						if (CPers.CompareFileVersionToLatestVersion() > 0)
						{
							// A file written by a newer build may hold lines this code does not
							// know about, so reading it would misassign fields. The user is told
							// to check for updates, and the throw aborts the whole restore.
							G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Persistence file has version {0}, but we were expecting {1} to be the latest version. A newer version of Command Center must have been run previously. Aborting RestoreState.", CPers.FileVersion, CPers.LatestVersion));
							string msgText = Resources.MainForm_CheckForNewerVersionOfCommandCenter;
							MessageBox.Show(this, msgText, Resources.MainForm_NeedToCheckForUpdates, MessageBoxButtons.OK, MessageBoxIcon.Information);
							throw new Exception(msgText);
						}
						
						G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Settings file version {0}.", CPers.FileVersion), false);

						// Restore the last save time of the settings file (before this instance of CC was started)

						if (CPers.CompareFileVersionToVersion(2,0,50) >= 0)
						{
							// Every GetParamsFromNextLine call reads the next line into the four
							// out values. Only strParam2 is used as the stored value throughout
							// this method.
							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								// The string fields are set before the parse is attempted. If
								// parsing fails, the strings hold the file's text while the
								// DateTime fields keep their previous values.
								this.m_settingsFileLastSaveTimeStringOriginal = strParam2;
								this.m_settingsFileLastSaveTimeString = this.m_settingsFileLastSaveTimeStringOriginal;

								try
								{
									this.m_settingsFileLastSaveTimeOriginal = ConvertSettingsFileSaveTimeToDateTime(this.m_settingsFileLastSaveTimeStringOriginal);
									this.m_settingsFileLastSaveTime = this.m_settingsFileLastSaveTimeOriginal;
								}
								catch (Exception ex)
								{
									G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "{0}.{1} failed to parse the last save time '{2}': {3}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, this.m_settingsFileLastSaveTimeString, ex));
								}
							}

							// Restore the time zone name of the settings file (before this instance of CC was started)

							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								this.m_settingsFileTimeZoneNameOriginal = strParam2;
								this.m_settingsFileTimeZoneName = this.m_settingsFileTimeZoneNameOriginal;
							}
						}

						// Both coordinates default to 0. That default is used if the line is
						// absent or not an integer.
						int MyNewXpos = 0;
						int MyNewYpos = 0;

						//--------------------
						// First the location
						//--------------------
						if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
						{
							try
							{
								MyNewXpos = Convert.ToInt32(strParam2, CultureInfo.InvariantCulture);
							}
							catch (Exception)
							{
							}
						}

						if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
						{
							try
							{
								MyNewYpos = Convert.ToInt32(strParam2, CultureInfo.InvariantCulture);
							}
							catch (Exception)
							{
							}
						}

						//--------------------------------------------------
						// Make sure the window is at least 20 pixels visible
						//--------------------------------------------------
						Rectangle virtualScreen = SystemInformation.VirtualScreen;
						// With a virtual screen at Left 0, Width 1920, Top 0, Height 1080, X is
						// accepted from -20 to 1899 and Y from -20 to 1060. For example, X=1900
						// fails the test, and both coordinates are reset to the origin.
						int MIN = 20;
						bool BaddLocation = false;

						if ((MyNewXpos < (virtualScreen.Left - MIN))
							|| (MyNewXpos >= (virtualScreen.Left + virtualScreen.Width) - MIN)
							)
						{
							BaddLocation = true;
						}
						
						if ((MyNewYpos < (virtualScreen.Top - MIN))
							|| (MyNewYpos > (virtualScreen.Top + virtualScreen.Height) - MIN)
							)
						{
							BaddLocation = true;
						}

						// A single bad axis resets both axes. This avoids pairing a good
						// coordinate with a substituted one.
						if (BaddLocation)
						{
							MyNewXpos = 0;
							MyNewYpos = 0;
						}

						//---------------------------------------------------------------------
						// Now SET the actual Main-Window Location to what we calculated above
						//---------------------------------------------------------------------
						this.StartPosition = FormStartPosition.Manual;
						// StartPosition must be Manual, or WinForms would ignore the assigned
						// Location when the form is first shown.
						this.Location = new Point(MyNewXpos, MyNewYpos);

						//----------------------------------------------------------------------------
						// The system-shutdown-warning bool was newly added in version 2.0.51
						//----------------------------------------------------------------------------
						m_bShowSystemShutdownWarning = true;
						// Both warnings default to shown. Files older than 2.0.51 have no lines
						// for them, and an unparsable value also leaves the default.
						m_bShowUserExitWarning = true;
						if (CPers.CompareFileVersionToVersion(2, 0, 51) >= 0)
						{
							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								try
								{
									m_bShowSystemShutdownWarning = Convert.ToBoolean(strParam2, CultureInfo.InvariantCulture);
								}
								catch (Exception)
								{
								}
							}

							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								try
								{
									m_bShowUserExitWarning = Convert.ToBoolean(strParam2, CultureInfo.InvariantCulture);
								}
								catch (Exception)
								{
								}
							}
						}

						//----------------------------------------------------------
						// The close warning bool has always existed in the pref file
						//----------------------------------------------------------
						m_bShowCloseWarning = true;
						// No version gate applies here, so this line is consumed for every file
						// version. That keeps the following fields aligned.
						if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
						{
							try
							{
								m_bShowCloseWarning = Convert.ToBoolean(strParam2, CultureInfo.InvariantCulture);
							}
							catch (Exception)
							{
							}
						}
						
						//----------------------------------------------------------
						// The standby-mode warning bool has always existed in the pref file
						//----------------------------------------------------------
						m_bShowStandbyPowerWarning = true;
						if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
						{
							try
							{
								m_bShowStandbyPowerWarning = Convert.ToBoolean(strParam2, CultureInfo.InvariantCulture);
							}
							catch (Exception)
							{
							}
						}

						//------------------------------------------------------------------------------------------
						// The new "Power Levels" diagnostic test's warning bool was newly added in version 1.3.12
						//------------------------------------------------------------------------------------------
						m_bShowDiagnosticsTestWarning = true;
						// Files before 1.3.12 have no line for this flag. Skipping the read for
						// them keeps the next line for the chime value.
						if (CPers.CompareFileVersionToVersion(1, 3, 12) >= 0)
						{
							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								try
								{
									m_bShowDiagnosticsTestWarning = Convert.ToBoolean(strParam2, CultureInfo.InvariantCulture);
								}
								catch (Exception)
								{
								}
							}
						}

						// Old, now-unused chime bool
						CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2);

						//-----------------
						// SyncTime stuff
						//----------------- 
						if (CPers.CompareFileVersionToVersion(2, 0, 35) < 0)
						{
							// Files before 2.0.35 stored the restart time as a Windows file time.
							// Neither conversion in this branch is wrapped locally, so a bad value
							// reaches the outer catch and ends the restore.
							CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2);
							m_bAutoRestartEnabled = Convert.ToBoolean(strParam2);

							//----------------------
							// The SyncTime in Local Time
							//----------------------
							CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2);
							m_dtAutoRestartTime = DateTime.FromFileTime(Convert.ToInt64(strParam2));
						}
						else if (CPers.CompareFileVersionToVersion(2, 0, 49) >= 0)
						{
							//--------------------------------
							// Version 2.0.49 and above...HH:mm
							//--------------------------------
							try
							{
								CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2);
								m_bAutoRestartEnabled = Convert.ToBoolean(strParam2);

								CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2);
								// Only the time of day is meaningful. ParseExact with "HH:mm"
								// takes a 24-hour value such as "03:10" and fills in today's date.
								m_dtAutoRestartTime = DateTime.ParseExact(strParam2, "HH:mm", CultureInfo.InvariantCulture);
							}
							catch (Exception)
							{
								// The enabled flag and the time share one try block, so a bad time
								// also turns auto-restart off, even when the flag parsed
								// correctly.
								G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Invalid auto start time of {0} found, defaulting to 3:10 AM", strParam2), false);
								m_bAutoRestartEnabled = false;

								// Only the 03:10 time of day matters to the fallback. It matches
								// the time named in the log message above.
								m_dtAutoRestartTime = new DateTime(2008, 01, 24, 3, 10, 0);  
							}
						}

						//-----------------
						// Remote Viewing stuff
						//-----------------
						if (CPers.CompareFileVersionToVersion(2, 0, 35) < 0)
						{
							// Files before 2.0.35 kept the remote-viewing settings inline here.
							// Later files carry them inside the block read by
							// G.RemoteViewing.RestoreState further down.
							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								G.RemoteViewing.Enabled = Convert.ToBoolean(strParam2, CultureInfo.InvariantCulture);
							}

							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								// The site name and user name are assigned only when they pass
								// validation. A rejected value leaves the existing setting in
								// place.
								if (G.RemoteViewing.ValidateSiteName(strParam2))
								{
									G.RemoteViewing.SiteName = strParam2;
								}
							}

							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								if (G.RemoteViewing.ValidateEmailUsername(strParam2))
								{
									G.RemoteViewing.UserName = strParam2;
								}
							}

							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								G.RemoteViewing.PasswordEncrypted = strParam2;
							}
						}

						//---------------------------------------------------------
						// Refresh Rate of old File-Recording-Queue-System (ignored in Version 2)
						//---------------------------------------------------------
						if (CPers.CompareFileVersionToVersion(2, 0, 9) >= 0)
						{
							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								try
								{
									m_RecordingQueueDepth = Convert.ToUInt16(strParam2, CultureInfo.InvariantCulture);
								}
								catch (Exception)
								{
								}
							}
						}
						else
						{
							// Files before 2.0.9 have no queue-depth line, so a fixed depth of 2
							// is used for them.
							m_RecordingQueueDepth = 2;
						}

						//-------------------
						// Start-Up-Hidden bool
						//-------------------
						// Hide Evrotec at startup? Hint: Uncheck this to turn off the startup "hide" (for sales demos)
						//   return value: True=Hide at the startup; False=Don't Hide at the startup
						if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
						{
							// The line is consumed for every version to stay aligned with the file
							// layout. For files before 2.0.42 its value is discarded and the form
							// never starts hidden.
							if (CPers.CompareFileVersionToVersion(2, 0, 42) < 0)
							{
								m_bStartUpHidden = false;
							}
							else
							{
								try
								{
									m_bStartUpHidden = Convert.ToBoolean(strParam2, CultureInfo.InvariantCulture);
								}
								catch (Exception)
								{
								}
							}
						}

						//-----------------------
						// Start-Up-Fullscreen bool
						//-----------------------
						// Makes the main window fullscreen at startup 2.0.44 version added this
						//   return value: True=Fullscreen at the startup; False=Not fullscreen at the startup
						if (CPers.CompareFileVersionToVersion(2, 0, 44) >= 0)
						{
							if (true == CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								try
								{
									m_bStartUpFullscreen = Convert.ToBoolean(strParam2, CultureInfo.InvariantCulture);
								}
								catch (Exception)
								{
								}
							}
							else
							{
								// A missing line here forces fullscreen off instead of keeping
								// whatever value was there before.
								m_bStartUpFullscreen = false;
							}
						}

						// Only a file of exactly version 2.0.44 contains this extra line. Newer
						// and older files skip the read.
						if (CPers.CompareFileVersionToVersion(2, 0, 44) == 0)
						{
							// Version 2.0.44 stored an additional startup-fullscreen value, which is read and discarded.
							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								try
								{
									bool bDummyValue = Convert.ToBoolean(strParam2, CultureInfo.InvariantCulture);
								}
								catch (Exception)
								{
								}
							}
							else
							{
								m_bStartUpFullscreen = false;
							}
						}

						//--------------------
						// Email/Video send delay
						//--------------------
						if (CPers.CompareFileVersionToVersion(1, 3, 13) >= 0)
						{
							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								try
								{
									m_s32EmailVideoFrameDelay_Msec = Convert.ToInt32(strParam2, CultureInfo.InvariantCulture);
								}
								catch (Exception)
								{
								}
							}
						}

						//--------------------
						// Tip Of The Day
						//--------------------
						if (CPers.CompareFileVersionToVersion(2, 0, 2) >= 0)
						{
							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								try
								{
									m_TipOfTheDay_Mode = (TipOfTheDayMode)Enum.Parse(typeof(TipOfTheDayMode), strParam2, true);
								}
								catch (Exception)
								{
								}
							}

							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								try
								{
									m_s32TipOfTheDay_NextTipToShow = Convert.ToInt32(strParam2, CultureInfo.InvariantCulture);

									// Out-of-range tip numbers wrap back to the first tip. For
									// example, with 30 tips a stored 31 becomes 1. The upper bound
									// is checked only when the Tip form already exists, because
									// the tip count comes from that form.
									if (this.m_s32TipOfTheDay_NextTipToShow < 1 || (null != this.m_TipOfTheDayForm && this.m_s32TipOfTheDay_NextTipToShow > this.m_TipOfTheDayForm.GetTipCount()))
									{
										// Valid range fix
										this.m_s32TipOfTheDay_NextTipToShow = 1;
									}
								}
								catch (Exception)
								{
								}
							}
						}

						//--------------------
						// Preferred Video Renderer
						//--------------------
						if (CPers.CompareFileVersionToVersion(2, 0, 4) >= 0)
						{
							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								try
								{
									// The preferred renderer name is stored without any check. An
									// unknown name is passed on as-is to whatever uses
									// m_preferredRenderer.
									this.m_preferredRenderer = strParam2;
								}
								catch (Exception)
								{
								}
							}
						}

						//------------------------
						// "Net Connection" Type
						//------------------------
						if (CPers.CompareFileVersionToVersion(2, 0, 7) >= 0)
						{
							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								try
								{
									// Enum.Parse here ignores case. An unknown name throws inside
									// the local try, so the current connection type is kept.
									this.NetworkConnectionType = (NetworkConnectionTypes)Enum.Parse(typeof(NetworkConnectionTypes), strParam2, true);
								}
								catch (Exception)
								{
								}
							}
						}

						//------------------------------------------------------------
						// First Run Wizard - has this Wizard been run to completion?
						//------------------------------------------------------------
						if (CPers.CompareFileVersionToVersion(2, 0, 8) >= 0)
						{
							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								try
								{
									m_bFirstRunWizardComplete = Convert.ToBoolean(strParam2, CultureInfo.InvariantCulture);
								}
								catch (Exception)
								{
								}
							}
						}

						//-----------------------------------------------------------------
						// Video Auto-Save Interval (added in version 2.0.12)
						//-----------------------------------------------------------------
						if (CPers.CompareFileVersionToVersion(2, 0, 12) >= 0
							&& CPers.CompareFileVersionToVersion(2, 0, 48) < 0)
						{
							// Version 2.0.48 introduced accurate segment timestamps, so
							// there is no longer a need for the auto save interval.  However,
							// we need to retain the time value here, so we can use it to
							// calculate the initial duration value for our segments if
							// this is a version 2.0.47 -> 2.0.48 upgrade.

							// values are '0'-'99'
							// NOTE: 0 means video saving is disabled
							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								// The value is in minutes, because TimeSpan(0, iValue, 0) takes
								// hours, minutes, seconds; for example, 15 gives 15 minutes. A
								// value of 0 leaves AutoSaveInterval unchanged. A non-numeric
								// value is not caught locally and aborts the restore.
								int iValue = System.Xml.XmlConvert.ToInt32(strParam2);
								if (iValue >= 1)
								{
									G.VideoFileManager.AutoSaveInterval = new TimeSpan(0, iValue, 0); // hours, minutes, seconds
								}
							}
							// The second line in this block is read and ignored. Reading it keeps
							// the following fields aligned.
							CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2);
						}

						//-----------------------------------------------------------------
						// Priview Buffer Oveload Action (was in version 2.0.16 - CPers.MyVersion)
						//-----------------------------------------------------------------
						if (CPers.CompareFileVersionToVersion(2, 0, 16) >= 0)
						{
							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								try
								{
									this.m_PbRenderOverloadAction = (PbRenderOverloadAction)Enum.Parse(typeof(PbRenderOverloadAction), strParam2, true);
								}
								catch (Exception)
								{
								}
							}
							// This call is made even when the line was missing or failed to parse.
							// In that case the field's existing value is pushed to the camera
							// layer.
							CDxCam.SetPbRenderOverloadAction(m_PbRenderOverloadAction);
						}

						//------------------------------------------
						// CD Version 2.0.19 removed two unused bools
						//   automatically fade-in was never implemented
						//   sound chime was a bool and now is "OpenCloseSoundStyle" in Alerts.ini
						//------------------------------------------
						if (CPers.CompareFileVersionToVersion(2, 0, 19) >= 0
							&& CPers.CompareFileVersionToVersion(2, 0, 35) < 0)
						{
							// Files from 2.0.19 up to, but not including, 2.0.35 contain the two
							// retired bools described above. They are read only to skip past them.
							CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2);
							CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2);
						}

						//-----------------------------------------------------------------
						// Alert Arm-Exit Delay (was in version 2.0.27)
						//-----------------------------------------------------------------
						// this will override the default from alert.ini for all alerts
						if (CPers.CompareFileVersionToVersion(2, 0, 27) >= 0)
						{
							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								try
								{
									int s32Minutes = Convert.ToInt32(strParam2, CultureInfo.InvariantCulture);
									// The stored value is a whole number of minutes. For example,
									// 5 gives an exit delay of five minutes.
									this.m_AlertArmExitDelay = TimeSpan.FromMinutes(s32Minutes);
								}
								catch (Exception)
								{
								}
							}
						}

						//-----------------------------------------------------------------
						// m_bCountdownToManualAlertArmingActive (was added in version 2.0.33)
						//-----------------------------------------------------------------
						if (CPers.CompareFileVersionToVersion(2, 0, 33) >= 0)
						{
							if (CPers.GetParamsFromNextLine(strmr, out strParam, out strIdx, out strGain, out strParam2))
							{
								try
								{
									bool s32YesOrNo = Convert.ToBoolean(strParam2, CultureInfo.InvariantCulture);

									// Restart countdown if required
									if (s32YesOrNo)
									{
										G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Arming alerts manually because they were armed at shutdown"), false);

										// Go and re-start the countdown
										this.m_dtCountdownArmTime = DateTime.Now;
										this.m_bCountdownToManualAlertArmingActive = true;
									}
								}
								catch (Exception)
								{
								}
							}
						}

						// Every subsystem reads its own block from the same reader position. This
						// order is therefore fixed by the file layout, and reordering these calls
						// would give each subsystem another's data.
						G.Password.RestoreState(strmr);
						G.RemoteViewing.RestoreState(strmr);
						G.SetupControls.RestoreState(strmr);
						G.DiskUsageForm.RestoreState(strmr);
						G.TimeLine.RestoreState(strmr);
						G.WindowMgr.RestoreState(strmr);
						G.VideoFileManager.RestoreState(strmr);
						G.Mail.RestoreState(strmr);
						SaveImage.RestoreState(strmr);

						EvrotecUpdates.RestoreState(strmr);
						FirmwareDevicesNeedingNewSoftwarePassword.RestoreState(strmr);

						CameraStatusRequestMonitor.RestoreState(strmr);
						G.CameraMgr.RestoreState(strmr);

						// Events collected while the scheduler restores its state are added afterwards
						TempEventsForRestoreState = new List<CScheduleEvent>();
						G.Scheduler.RestoreState(strmr);
						if (TempEventsForRestoreState.Count > 0)
						{
							foreach (CScheduleEvent scheduleEvent in G.MainForm.TempEventsForRestoreState)
							{
								if (null != scheduleEvent)
								{
									// Each collected event is added with false as the second
									// argument and its own recurrence days. SaveChanges then runs
									// once after the whole batch, and only if at least one event
									// was collected.
									G.Scheduler.AddNewEvent(scheduleEvent, false, scheduleEvent.Recurrence.DaysOfWeek);
								}
							}
							TempEventsForRestoreState.Clear();
							G.Scheduler.SaveChanges();
						}
						TempEventsForRestoreState = null;

						AlertSounds.RestoreState(strmr);
						AlertsManager.RestoreState(strmr);

						//--------------------------------------------
						// Now lastly, go see if our save-files exist
						//--------------------------------------------
						if (G.bWantSplashScreen)
						{
							G.EvrotecSplashScreen.ChangeProgressText(Resources.SplashScreenMsg_CheckingVideoFileSystem);
							if (G.VideoFileFormatConverter.HasOldVideoFolders())
							{
								G.VideoFileFormatConverter.CreateNewVideoFolders();
								G.bNeedWorkOnOldFiles = true;
							}
							// Each splash step advances the shared progress counter by one, out of
							// 18 steps.
							G.EvrotecSplashScreen.UpdateProgress(G.s32InitProgress++, 18);
						}

						if (G.bWantSplashScreen)
						{
							G.EvrotecSplashScreen.ChangeProgressText(Resources.SplashScreenMsg_ReadingVideoSegmentList);
							G.EvrotecSplashScreen.UpdateProgress(G.s32InitProgress++, 18);
						}
						G.CameraMgr.Playback_StopAllCameras();
						// All cameras are stopped or temporarily disabled, and the watchdog is
						// switched off, while every segment index loads. The watchdog therefore
						// cannot fire and restart the program during this load, and it is re-armed
						// right after.
						G.MainForm.Enable_Timer_Watchdog(false);
						G.CameraMgr.LiveEnable_TemporaryDisableAllCameras(true);

						G.VideoFileManager.RegisterForExternalEvents();
						G.VideoFileManager.LoadAllSegmentsIndexes(null);

						// The handler is attached only after the indexes are loaded. If no file
						// was read, it is never attached here.
						G.VideoFileManager.LowAvailableFreeSpaceSinceQuotaChange += new EventHandler(VideoFileManager_LowAvailableFreeSpaceSinceQuotaChange);

						G.CameraMgr.LiveEnable_TemporaryDisableAllCameras(false);

						G.MainForm.Enable_Timer_Watchdog(true);
					}
					else
					{
						G.MsgToEventLog("RestoreState, zero-length file", true);
					}
				}
				else
				{
					G.MsgToEventLog("RestoreState, Evrotec.ini file not found", false);
				}

				// LiveView is set on the success path and again in the catch, so the form always
				// ends this method in live view.
				DvssMode = DvssModes.LiveView;
			}
			catch (Exception ex)
			{
				DvssMode = DvssModes.LiveView;
				G.MsgToEventLog(
					string.Format(CultureInfo.InvariantCulture, 
						"CMainForm.RestoreState() error, restore aborted.  {0}",
						ex),
					true);
			}
			finally
			{
				if (null != strmr)
				{
					// Closing happens in finally, so the file is released whether the restore
					// succeeded, returned early, or threw.
					strmr.Close();
					strmr = null;
				}

				if (null != fileStr)
				{
					fileStr.Close();
					fileStr = null;
				}
			}

			// The restore is flagged complete even after an aborted or skipped restore.
			m_bRestoreCompleted = true;

			G.MsgToEventLog("RestoreState Completed", false);
			G.MsgToEventLog("", false);
			bRtrnVal = true;

			return bRtrnVal;
		}

		//-----------------------------
		// m_bStartUpTipOfTheDayShow
		//-----------------------------
		// Show "Tip of the Day" at startup?
		//   return value: True=Do Show ToD at the startup
		//                 False=Don't Show ToD at the startup
		public bool bShowTipOfTheDayAtStartup
		{
			// The && binds before ?:, so this is simply "not starting hidden and mode is
			// ShowAtStartup". Setting the property to true while m_bStartUpHidden is set still
			// reads back false.
			get
			{
				return (!m_bStartUpHidden &&
						this.m_TipOfTheDay_Mode == TipOfTheDayMode.ShowAtStartup ? true:false);
			}
			set
			{
				if(value)
				{
					this.m_TipOfTheDay_Mode = TipOfTheDayMode.ShowAtStartup;
				}
				else
				{
					this.m_TipOfTheDay_Mode = TipOfTheDayMode.DontShow;
				}
			}
		}

		/// <summary>
		/// With bShow false, a visible form is only hidden and is not disposed. With bShow true, a
		/// visible form is left as it is, and otherwise the form is created if needed and shown
		/// after the delay.
		/// </summary>
		public void ShowTipOfTheDay(bool bShow, bool bCheckForCompetingDialogs, int s32DelayMsec)
		{
			if (!bShow)
			{
				if (null == m_TipOfTheDayForm)
					return;

				if (m_TipOfTheDayForm.Visible)
				{
					m_TipOfTheDayForm.Hide();
				}
				return;
			}


			if (null != m_TipOfTheDayForm
				&& m_TipOfTheDayForm.Visible)
			{
				return;
			}

			if (null == m_TipOfTheDayForm)
			{
				// The form is created lazily and starts at the remembered tip number. After it
				// closes, the Closed handler clears the reference, so the next call builds a fresh
				// form that resumes where the user stopped.
				m_TipOfTheDayForm = new CTipOfTheDayForm(m_s32TipOfTheDay_NextTipToShow);
				m_TipOfTheDayForm.Closed += new EventHandler(m_TipOfTheDayForm_Closed);
				m_TipOfTheDayForm.Closing += new CancelEventHandler(m_TipOfTheDayForm_Closing);
				m_TipOfTheDayForm.Owner = this;

				// Center the Tip-of-the-Day Window on the Video-Area of the Main-Window
				//
				m_TipOfTheDayForm.Location =
					new Point((this.Left + VideoWindowContainer.Left + (VideoWindowContainer.Width / 2)) -
								(m_TipOfTheDayForm.Width / 2),
					(this.Top + VideoWindowContainer.Top + (VideoWindowContainer.Height / 2)) -
								(m_TipOfTheDayForm.Height / 2));
			}

			m_TipOfTheDayForm.ShowAfterDelay(s32DelayMsec, bCheckForCompetingDialogs);
		}

		/// <summary>
		/// Closing fires before Closed, so the next tip number is copied here while the form
		/// reference is still valid.
		/// </summary>
		private void m_TipOfTheDayForm_Closing(object sender, CancelEventArgs e)
		{
			if (null != m_TipOfTheDayForm)
			{
				this.m_s32TipOfTheDay_NextTipToShow = m_TipOfTheDayForm.s32NextTipToView;
			}
		}

		private void m_TipOfTheDayForm_Closed(object sender, EventArgs e)
		{
			m_TipOfTheDayForm = null;
		}

		/// <summary>
		/// Reports false when no form exists, so callers need no null check.
		/// </summary>
		public bool bTipOfTheDayFormVisible
		{
			get
			{
				if (null == m_TipOfTheDayForm)
					return false;

				return m_TipOfTheDayForm.Visible;
			}
		}

		/// <summary>
		/// This only sets a flag. The modeless box is actually hidden on the next update-timer
		/// tick, from within Timer_Update_Elapsed.
		/// </summary>
		public void HideModelessDialog()
		{
			this.m_bHideModelessDialog = true;
		}

		/// <summary>
		/// Turning Enabled off and on again restarts the interval from zero. This is how each
		/// update tick postpones the watchdog. A null timer, for example after
		/// Dispose_Timer_Watchdog, makes this a no-op.
		/// </summary>
		public void Enable_Timer_Watchdog(bool bEnable)
		{
			if (null != this.m_Timer_Watchdog)
			{
				if (bEnable)
				{
					this.m_Timer_Watchdog.Enabled = false;
					this.m_Timer_Watchdog.Enabled = true;
					this.m_Timer_Watchdog.Start();
				}
				else
				{
					this.m_Timer_Watchdog.Enabled = false;
					this.m_Timer_Watchdog.Stop();
				}
			}
		}

		/// <summary>
		/// The field is nulled after disposal, so later Enable_Timer_Watchdog calls do nothing
		/// instead of touching a disposed timer.
		/// </summary>
		public void Dispose_Timer_Watchdog()
		{
			if (null != this.m_Timer_Watchdog)
			{
				this.m_Timer_Watchdog.Dispose();
				this.m_Timer_Watchdog = null;
			}
		}

		/// <summary>
		/// Works the same way as Enable_Timer_Watchdog: a restart resets the interval, and a null
		/// timer is ignored.
		/// </summary>
		public void Enable_Timer_Update(bool bEnable)
		{
			if (null != this.m_Timer_Update)
			{
				if (bEnable)
				{
					this.m_Timer_Update.Enabled = false;
					this.m_Timer_Update.Enabled = true;
					this.m_Timer_Update.Start();
				}
				else
				{
					this.m_Timer_Update.Enabled = false;
					this.m_Timer_Update.Stop();
				}
			}
		}

		public void Dispose_Timer_Update()
		{
			if (null != this.m_Timer_Update)
			{
				this.m_Timer_Update.Dispose();
				this.m_Timer_Update = null;
			}
		}

		/// <summary>
		/// Runs on each update-timer tick. The timer is disabled while the work runs and re-enabled
		/// at the end, so ticks do not overlap, and the watchdog is re-armed at both the start and
		/// the end.
		/// </summary>
		private void Timer_Update_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// With a hold-off count of 3, the first two ticks only decrement and re-arm. The third
			// tick reaches 0, logs once, and goes on to do the work.
			if (this.m_s8TimerHoldoffCount > 0)
			{
				// Must wait for things to get setup first....
				if (0 == (--this.m_s8TimerHoldoffCount))
				{
					// Time's up!
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Starting MainForm 1-second timer"), false);
				}
				else
				{
					Enable_Timer_Update(true);
					// We MUST return early during our hold-off period
					return;
				}
			}

			Enable_Timer_Update(false);
			Enable_Timer_Watchdog(true);

			DateTime dtTimeNow = e.SignalTime;

			bool bMinuteHasChanged = false;
			// The tick counter resets to 0 at each minute change and counts up otherwise. Managers
			// receive it so they can spread their work across the ticks of a minute.
			if (dtTimeNow.Minute != this.m_u8PreviousTimerMinute)
			{
				this.m_u8TicksThisMinute = 0;
				this.m_u8PreviousTimerMinute = (byte)dtTimeNow.Minute;
				bMinuteHasChanged = true;

                if (dtTimeNow - this.m_dtTimeOfLastPcTimeCheck > TimeSpan.FromHours(4))
                {
                    // Check the internet time on startup, and every four hours thereafter
                    UpdateNTPTimeChecker();
                }
			}
			else
			{
				this.m_u8TicksThisMinute++;
			}

			G.WindowMgr.Timer_Update(dtTimeNow, m_u8TicksThisMinute);
			G.CameraMgr.Timer_Update(dtTimeNow, m_u8TicksThisMinute);

			// Once the clear time has passed, the info text is blanked and the panel repainted,
			// and this repeats on every later tick until a new clear time is set.
			TimeSpan period = this.m_dtTimeForStatusMsgClear - dtTimeNow;
			if (period.TotalSeconds <= 0)
			{
				this.m_strInfoPanelText = "";
				m_Panel_Info.Invalidate();
			}

			if (this.Visible)
			{
				// The date/time panel is repainted only in live view. In other modes the tick goes
				// to the timeline instead.
				if (DvssModes.LiveView == DvssMode)
				{
					this.m_Panel_DateTime.Invalidate();
				}
				else
				{
					G.TimeLine.Timer_Update(dtTimeNow, m_u8TicksThisMinute);
				}

				// The analog clock is repainted once per minute, or sooner when the force flag has
				// been set.
				if (bMinuteHasChanged || this.m_bAnalogClock_ForceUpdate)
				{
					this.m_bAnalogClock_ForceUpdate = false;
					this.m_Panel_AnalogClock.Invalidate();
				}
			}

			if (this.m_bHideModelessDialog)
			{
				this.m_bHideModelessDialog = false;
				G.ModelessMsgBox.HideMe();
			}

			G.BkgdErrorChecker.Timer_Update();

			// Check countdown for manual arming
			if (m_bCountdownToManualAlertArmingActive)
			{
				TimeSpan tsCountdown = this.m_dtCountdownArmTime - dtTimeNow;
				if (tsCountdown.TotalSeconds <= 0)
				{
					this.m_bCountdownToManualAlertArmingActive = false;

					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Manual alerts arm countdown ended, arming alerts"), false);
					// The scheduler event is terminated first, then events for the current time
					// are processed, and only then is the mode switched to ManuallyArmed.
					G.Scheduler.TerminateSchedulerEvent(null);	// Send NiL targetSchedulerEvent

					// After sending the NiL terminateSchedulerEvent, we can turn the user-switch ON later ("ManuallyArmed")
					G.Scheduler.ProcessEventsForCurrentTime();
					G.Scheduler.UserAssignedAlertsMode = UserAssignedAlertsMode.ManuallyArmed;
				}
				else
				{
					// While the countdown runs, the button shows the disarmed icon and the
					// remaining time, formatted in the user's culture.
					m_ToolStripButton_AlertStatus.Image = MyBitmaps.AlertsMode_Disarmed_32;
					m_ToolStripButton_AlertStatus.Text = String.Format(CultureInfo.CurrentCulture,
						Resources.AlertsArmCountdown,
						G.GetFormattedTimeSpanDuration(tsCountdown, TimeSpan.FromSeconds(0)));
				}
			}
			else if (m_bCountdownToEarlyEventFiringActive)
			{
				TimeSpan tsCountdown = this.m_dtCountdownArmTime - dtTimeNow;
				if (tsCountdown.TotalSeconds <= 0)
				{
					this.m_bCountdownToEarlyEventFiringActive = false;

					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Early event arm countdown ended, firing event"), false);
					// The early event is fired only if both it and the scheduler exist. Either
					// way, the countdown flag is already cleared, so this runs once.
					if ((m_EventToArmAfterCountdown != null)
						&& (G.Scheduler != null)
						)
					{
						G.Scheduler.FireSchedulerEvent(m_EventToArmAfterCountdown);
					}
				}
				else
				{
					m_ToolStripButton_AlertStatus.Text = String.Format(CultureInfo.CurrentCulture,
						Resources.EventArmEarlyCountdown,
						G.GetFormattedTimeSpanDuration(tsCountdown, TimeSpan.FromSeconds(0)));
				}
			}

			Enable_Timer_Watchdog(true);
			Enable_Timer_Update(true);
		}
		
		/// <summary>
		/// Runs only if the watchdog interval passes without an update tick re-arming it. Under a
		/// debugger the restart is skipped, so breakpoints do not kill the process.
		/// </summary>
		private void Timer_Watchdog_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			if (Kernel32.IsDebuggerPresent()
				|| Debugger.IsAttached)
			{
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "DEBUG: The watchdog timer has elapsed.  We normally restart Evrotec at this point, but a debugger is attached, so we won't."), true);
			}
			else
			{
				bool bWantMsgBox = false;
				RestartEvrotec("Watchdog Timer Event", bWantMsgBox);
			}
		}
		
		private void m_ToolStripButton_AlertStatus_TextChanged(object sender, EventArgs e)
		{
			// The toolstrip is re-centered only when the text length changes, which is when its
			// width is likely to change. For example, a panel at X 200 with Width 600 has its
			// center at 500, so a toolstrip of Width 180 goes to left 410.
			if (!string.IsNullOrEmpty(m_ToolStripButton_AlertStatus.Text) && (m_ToolStripButton_AlertStatus.Text.Length != m_lastAlertStatusText.Length))
			{
				int centerPanel = this.m_Panel_Info.Location.X + this.m_Panel_Info.Width / 2;
				int left = centerPanel - m_ToolStrip_Alerts.Width / 2;
				int yOffset = m_ToolStrip_Alerts.Location.Y;

				Point alertPoint = new Point(left, yOffset);
				m_ToolStrip_Alerts.Location = alertPoint;
				// The skin bitmap is copied into a temporary image that is disposed after the
				// cutout is applied. Its background then matches the new toolstrip position.
				using (var tempImage = new Bitmap(MyBitmaps.MainSkin_Evrotec))
				{
					ApplyMainSkinCutoutAsBackgroundImage(tempImage, this.m_ToolStrip_Alerts as Control);
				}
			}
			m_lastAlertStatusText = m_ToolStripButton_AlertStatus.Text;
		}

		private void m_ToolStripButton_AlertStatus_DropDownOpening(object sender, EventArgs e)
		{
			// Entries 0, 1 and 2 map to manual arm, arm next event, and disarm now. Any menu item
			// without a matching entry keeps its previous text, enabled state and tag.
			List<DropDownMenuItemInfo> schedulerMenuItems = GetSchedulerDropDownInfo_Local();
			
			if (schedulerMenuItems.Count >= 1)
			{
				m_ToolStripMenuItem_ManualArmAlerts.Text = schedulerMenuItems[0].Text;
				m_ToolStripMenuItem_ManualArmAlerts.Enabled = schedulerMenuItems[0].Enabled;
				m_ToolStripMenuItem_ManualArmAlerts.Tag = schedulerMenuItems[0].Tag;
			}

			if (schedulerMenuItems.Count >= 2)
			{
				m_ToolStripMenuItem_ArmNextEvent.Text = schedulerMenuItems[1].Text;
				m_ToolStripMenuItem_ArmNextEvent.Enabled = schedulerMenuItems[1].Enabled;
				m_ToolStripMenuItem_ArmNextEvent.Tag = schedulerMenuItems[1].Tag;
			}

			if (schedulerMenuItems.Count >= 3)
			{
				m_ToolStripMenuItem_DisarmNow.Text = schedulerMenuItems[2].Text;
				m_ToolStripMenuItem_DisarmNow.Enabled = schedulerMenuItems[2].Enabled;
				m_ToolStripMenuItem_DisarmNow.Tag = schedulerMenuItems[2].Tag;
			}
		}
	}
}
