/*
 * Saves the main form's settings and every subsystem's state into a temporary file, then puts that
 * file in place of the real settings file only if the whole save succeeded. The form writes its
 * own records first, each line shaped "object:instance:subobject:value". It then passes the same
 * StreamWriter to each subsystem's SaveState in a fixed order, which sets the order of sections in
 * the file. The recorded-segment indexes are saved last, with the watchdog paused. Errors are
 * logged and swallowed so that shutdown can go on, and in that case the previous settings file is
 * left untouched.
 */
using System;
using System.IO;
using System.Globalization;
using System.Windows.Forms;

using Syriren.Core;

using SyriRen.Logging;

using SyriRen.Evrotec.Alerts;
using SyriRen.Evrotec.Scheduler;
using SyriRen.Evrotec.Utilities;
using SyriRen.Evrotec.Properties;

namespace SyriRen.Evrotec
{
	public partial class CMainForm : Form
	{
        /// <summary>
        /// Also updates m_settingsFileLastSaveTime, its string form and m_settingsFileTimeZoneName,
        /// so these fields describe this save even when the save later fails.
        /// </summary>
        public void SaveState()
		{
			// Stays false unless every write, every subsystem save and the segment-index save
			// finish and the streams close cleanly; only then is the temporary file promoted.
			bool bAllRecordedSegmentsIndividuallySaved	= false;

			G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
				"SaveState Started"));

			// Writing to the persistence filename plus ".tmp" in the same folder keeps the current
			// settings file intact until the final replace.
			string sTmpSettingsFileFullPath = Path.Combine(
				G.GetSettingsPerApplicationFolder(),
				CPers.strPersistenceFilename + ".tmp");

			FileStream fs = null;
			StreamWriter sw = null;			

			try
			{
				// Overwrite any existing temporary settings file.

				fs = new FileStream(sTmpSettingsFileFullPath, FileMode.Create, FileAccess.Write);
				sw = new StreamWriter(fs);

				// The version header comes before any record.
				CPers.WriteVersion(sw);

				// Will update current file save time in local timezone.

				m_settingsFileLastSaveTime = DateTime.Now;
				// The string from ConvertSettingsFileSaveTimeToString is what gets written; the
				// DateTime field keeps the same moment unformatted.
				m_settingsFileLastSaveTimeString = ConvertSettingsFileSaveTimeToString(m_settingsFileLastSaveTime);

				// The value part can itself contain colons, as the save-time and restart-time
				// strings may, so only the first three colons separate fields.
				string sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.LastSaveTime, m_settingsFileLastSaveTimeString);
				sw.WriteLine(sOut);

				// Current timezone determines whether to write the standard timezone
				// name for the current time zone or the daylight time savings timezone name.
				m_settingsFileTimeZoneName = DateTime.Now.IsDaylightSavingTime() ?
					TimeZone.CurrentTimeZone.DaylightName : TimeZone.CurrentTimeZone.StandardName;

				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.TimeZoneName, m_settingsFileTimeZoneName);
				sw.WriteLine(sOut);

				// Only the left and top of DesktopBounds are stored, so the form's size is not
				// persisted here.
				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.WinLoc_X, DesktopBounds.Left);
				sw.WriteLine(sOut);
				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.WinLoc_Y, DesktopBounds.Top);
				sw.WriteLine(sOut);

				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.ShowSystemShutdownWarning, m_bShowSystemShutdownWarning);
				sw.WriteLine(sOut);
				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.ShowUserExitWarning, m_bShowUserExitWarning);
				sw.WriteLine(sOut);
				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.ShowCloseWarning, m_bShowCloseWarning);
				sw.WriteLine(sOut);

				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.ShowStandbyWarning, m_bShowStandbyPowerWarning);
				sw.WriteLine(sOut);

				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.ShowDiagnosticsTestWarning, m_bShowDiagnosticsTestWarning);
				sw.WriteLine(sOut);

				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.DvssMode, m_DvssMode);
				sw.WriteLine(sOut);

				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.AutoRestartEnabled, m_bAutoRestartEnabled);
				sw.WriteLine(sOut);

				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.AutoRestartTime, m_dtAutoRestartTime.ToString("HH:mm"));
				sw.WriteLine(sOut);

				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.RecordingQueueDepth, G.MainForm.m_RecordingQueueDepth);
				sw.WriteLine(sOut);

				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.StartUpHidden, m_bStartUpHidden);
				sw.WriteLine(sOut);

				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.StartUpFullscreen, m_bStartUpFullscreen);
				sw.WriteLine(sOut);

				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.EmailVideoFrameDelay, m_s32EmailVideoFrameDelay_Msec);
				sw.WriteLine(sOut);

				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.TipOfTheDayMode, m_TipOfTheDay_Mode);
				sw.WriteLine(sOut);

				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.TipOfTheDayNextTip, m_s32TipOfTheDay_NextTipToShow);
				sw.WriteLine(sOut);

				// Lines starting with "/" carry no record; this one lists the renderer names
				// accepted for the record that follows.
				sOut =
					String.Format(CultureInfo.InvariantCulture, "/ {0}:  VMR7-Windowless, VMR9-Windowless, VMR7-CustomAllocatorPresenter",
					Resources.MainForm_PreferredRendererTypes);
				sw.WriteLine(sOut);
				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.PreferredRenderer, m_preferredRenderer);
				sw.WriteLine(sOut);

				// This rule changes live state, not just the file: when the connection type is
				// undefined and the USB device flag is set, the NetworkConnectionType property is
				// assigned before m_NetworkConnectionType is written.
				if ((m_NetworkConnectionType == NetworkConnectionTypes.Undefined)
					&& CIntellonUtils.bWiUsbIntellonDevice)
				{
					NetworkConnectionType = NetworkConnectionTypes.SyriRenUSB;
				}

				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.NetworkConnectionType, m_NetworkConnectionType);
				sw.WriteLine(sOut);

				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.FirstRunWizardComplete, m_bFirstRunWizardComplete);
				sw.WriteLine(sOut);

				sOut =
					String.Format(CultureInfo.InvariantCulture, "/ {0}: ReduceSpeed or KeyFrameOnly",
					Resources.MainForm_PlaybackOverloadRendererActionTypes);
				sw.WriteLine(sOut);
				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.PbRenderOverloadAction, m_PbRenderOverloadAction);
				sw.WriteLine(sOut);

				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.AlertArmExitDelay, m_AlertArmExitDelay.Minutes);
				sw.WriteLine(sOut);

				// A countdown toward manual arming that is still running counts as armed, so a
				// save made during the countdown records true.
				bool bAlertsManuallyArmed = (G.Scheduler.UserAssignedAlertsMode == UserAssignedAlertsMode.ManuallyArmed)
					|| m_bCountdownToManualAlertArmingActive;
				sOut =
					String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					m_PersObj, m_u8InstanceNum,
					PersSubObj.AlertsManuallyArmedOnShutdown, bAlertsManuallyArmed);
				sw.WriteLine(sOut);

				// A bare "/" line ends the form's own records; the subsystem sections follow.
				sw.WriteLine("/");

				// Each subsystem appends its own lines to the shared writer, and this call order
				// is the order of sections in the file.
				G.Password.SaveState(sw);
				G.RemoteViewing.SaveState(sw);
				G.SetupControls.SaveState(sw);
				G.DiskUsageForm.SaveState(sw);
				G.TimeLine.SaveState(sw);
				G.WindowMgr.SaveState(sw);
				G.VideoFileManager.SaveState(sw);
				G.Mail.SaveState(sw);
				SaveImage.SaveState(sw);
				EvrotecUpdates.SaveState(sw);

				// Display warning to user that saving recorded segments for some cameras has not finished.
				if ((G.bAppTerminating == true)
					&& (bRestartRequest == false))
				{
					TextToInfoPanel(Resources.MainForm_VerifyingSavingRecordedSegments,
						false, 60);
				}

				FirmwareDevicesNeedingNewSoftwarePassword.SaveState(sw);

				CameraStatusRequestMonitor.SaveState(sw);

				G.CameraMgr.SaveState(sw);

				G.Scheduler.SaveState(sw);

				AlertSounds.SaveState(sw);
                AlertsManager.SaveState(sw);

                // Temporarily disable the watchdog timer to allow a (possibly) lengthy save operation without triggering
                // a watchdog reset.
                G.MainForm.Enable_Timer_Watchdog(false);
                try
                {
                    // The finally block turns the watchdog back on even when this save throws, and
                    // the exception then reaches the outer catch.
                    G.VideoFileManager.SaveAllSegmentsIndexes(null);
                }
                finally
                {
                    G.MainForm.Enable_Timer_Watchdog(true);
                }

				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
					"SaveState Completed"));
                // Reached only when nothing above threw.
                bAllRecordedSegmentsIndividuallySaved = true;
			}
			catch (Exception e)
			{
				// The flag stays false here, so the temporary file is not promoted and the
				// existing settings file stays as it was.
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
					"CMainForm.SaveState() error:  {0}", e), true);
				// Swallow any exceptions and continue to shutdown
			}
			finally
			{
				// The writer is flushed before the stream so buffered text reaches the file. The
				// nested finally blocks close the writer and then the stream, so the stream is
				// still closed if a flush or the writer's close throws.
				try
				{
					try
					{
						if (sw != null)
						{
							sw.Flush();
						}
						if (fs != null)
						{
							fs.Flush();
						}
					}
					finally
					{
						try
						{
							if (sw != null)
							{
								sw.Close();
								sw = null;
							}
						}
						finally
						{
							if (fs != null)
							{
								fs.Close();
								fs = null;
							}
						}
					}
				}
				catch (Exception e)
				{
					// A failed flush or close may leave the temporary file incomplete, so it must
					// not replace the settings file.
					bAllRecordedSegmentsIndividuallySaved = false;
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
						"CMainForm.SaveState() error:  {0}", e), true);
				}

				//  If no errors thrown and return prior to this point,
				//  then replace the current settings file with the new one.
				if (bAllRecordedSegmentsIndividuallySaved)
				{
					try
					{
						// The final file sits in the same folder and has the same name as the
						// temporary file, minus ".tmp".
						string sPersFileNameFullPath = Path.Combine(
							G.GetSettingsPerApplicationFolder(), CPers.strPersistenceFilename);

						if (File.Exists(sPersFileNameFullPath))
						{
							// File.Replace needs the destination to exist, which is why a first
							// save falls back to File.Move. The null argument means no backup copy
							// is kept, and true tells it to ignore metadata merge errors.
							File.Replace(sTmpSettingsFileFullPath, sPersFileNameFullPath,
								null, true);
						}
						else
						{
							File.Move(sTmpSettingsFileFullPath, sPersFileNameFullPath);
						}
					}
					// We've failed to replace the original file with our new one, so, we won't alert the user;
					// the (preserved) old settings file remains in place.
					// Just silently swallow this exception.
					catch (Exception) { }
				}
			}
        }

	}
}
