using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.IO;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Drawing;
using System.Drawing.Imaging;
using System.Resources;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Globalization;
using System.Management;

using SyriRen;
using SyriRen.Interop;
using SyriRen.Logging;
using SyriRen.UPnP;

using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.Scheduler;
using SyriRen.Evrotec.Utilities;
using SyriRen.Evrotec.RecordedVideo;


namespace SyriRen.Evrotec
{
	public partial class CCamera
	{
		/// <summary>
		/// Requests the camera to prompt the user to save an image from the current video.
		/// </summary>
		/// <param name="dialogOwner">Control owning the file screen dialog used for saving</param>
		public void PromptToSaveCurrentImage( Control dialogOwner )
		{
			string fileNameWritten = null;
			Bitmap bmp = null;
			IntPtr hbitmap = IntPtr.Zero;
			DvssModes dvssMode = G.MainForm.DvssMode;
			try
			{
				DateTime currentTime;
				if( dvssMode == DvssModes.Search )
				{
					Monitor.Enter( m_PlaybackSegmentLock );
					if( m_PbSegment == null )
					{
						return;
					}
					currentTime = DateTime.FromFileTime( CDxCam.GetCurrentPbTime() );
				}
				else
				{
					currentTime = DateTime.Now;
				}

				// Now retrieve the image from the camera (this is a clone, so no issues with Locking videos)
				string defaultFileName = String.Format(
					CultureInfo.CurrentCulture,
					Properties.Resources.Camera_FileName_ImageFromVideo,
					FileSystemHelpers.SanitizeStringForUseInFileName( strCamNameNotNullOrEmpty ),
					currentTime
					);

				hbitmap = CDxCam.VMR_GetCurrentImage_AsBitmap( s8Index, G.MainForm.DvssMode );
				if( hbitmap != IntPtr.Zero )
				{
					bmp = Image.FromHbitmap( hbitmap );
					fileNameWritten = SaveImage.PromptToSaveImage( dialogOwner, defaultFileName, bmp );
				}
			}
			catch( Exception err )
			{
				G.MsgToEventLog( String.Format( CultureInfo.InvariantCulture, "Cam {0}, exception in PromptToSaveCurrentImage, {1}, {2} /H{3}", m_s8CameraNumber, fileNameWritten, err, m_s8CamIndex), false );
				G.MainForm.ShowModalMessageBox( Properties.Resources.Camera_SaveImage_SaveCurrentFrameOperationFailed + err.Message );
			}
			finally
			{
				if( dvssMode == DvssModes.Search )
				{
					Monitor.Exit( m_PlaybackSegmentLock );
				}
				if( bmp != null )
				{
					bmp.Dispose( );
				}
				if( hbitmap != IntPtr.Zero )
				{
					Gdi32.DeleteObject( hbitmap );
					hbitmap = IntPtr.Zero;
				}
			}
		}

		/// <summary>
		/// Called when the user requests to save the currently playing segment from the timeline.
		/// </summary>
		/// <param name="dialogOwner">Owner of the dialog that will be used.</param>
		public void PromptToSaveCurrentSegment( Control dialogOwner )
		{
			string fileNameWritten = null;
			try
			{
				string sourceFileName = null;
				object segmentStartTime = null;
				bool bHaveSegment = false;
				lock( m_PlaybackSegmentLock )
				{
					if( m_PbSegment != null )
					{
						sourceFileName = G.VideoFileManager.GetFullFilePathForVideoSegment( this, m_PbSegment );
						segmentStartTime = m_PbSegment.StartTime;
						bHaveSegment = true;
					}
				}
				if( bHaveSegment )
				{
					{

						SaveFileDialog sfd = new SaveFileDialog( );
						if( sfd != null )
						{
							sfd.InitialDirectory = SaveImage.LastSaveImageDirectory;
							string defaultFileName = String.Format(
								CultureInfo.CurrentCulture,
								"{0} {1:yyyy-MM-dd HHmmss}",
								FileSystemHelpers.SanitizeStringForUseInFileName( strCamNameNotNullOrEmpty ),
								segmentStartTime );
							sfd.FileName = defaultFileName;
							sfd.AddExtension = true;
							sfd.DefaultExt = String.Format( CultureInfo.InvariantCulture, ".wmv" ); ;
							sfd.CheckFileExists = false;
							sfd.OverwritePrompt = true;
							sfd.Filter = Properties.Resources.Camera_Save_WindowsMedia9VideoFileWmvWmv;
							DialogResult res = sfd.ShowDialog( dialogOwner );
							if( res == DialogResult.OK )
							{
								string destFileName = sfd.FileName;
								SaveImage.LastSaveImageDirectory = Path.GetDirectoryName( destFileName );
								G.DeleteFile( destFileName, false );
								File.Copy( sourceFileName, destFileName );
							}
						}
					}
				}				
			}
			catch( Exception err )
			{
				G.MsgToEventLog( String.Format( CultureInfo.InvariantCulture, "Cam {0}, exception in CurrentSegment_SaveAs, {1}, {2}, /H{3}", m_s8CameraNumber, fileNameWritten, err.Message, m_s8CamIndex ), false );
				G.MainForm.ShowModalMessageBox( Properties.Resources.Camera_SaveSegment_SaveCurrentSegmentOperationFailed + fileNameWritten );
			}
		}

		/// <summary>
		/// Used to save a JPEG version of the current image in the camera's video directory
		/// </summary>
		/// <param name="quality">0 to 100.</param>
		/// <returns>Full Path to saved file, or null if failed.</returns>
		public string CreateJpegFromCurrentImage( uint quality )
		{
			string fileNameWritten = null;
			Bitmap bmp = null;
			IntPtr hbitmap = IntPtr.Zero;
			DvssModes dvssMode = G.MainForm.DvssMode;
			try
			{
				DateTime currentTime;
				if( dvssMode == DvssModes.Search )
				{
					Monitor.Enter( m_PlaybackSegmentLock );
					if( m_PbSegment == null )
					{
						return null;
					}
					currentTime = DateTime.FromFileTime( CDxCam.GetCurrentPbTime( ) );
				}
				else
				{
					currentTime = DateTime.Now;
				}

				string defaultFileName = String.Format(
					CultureInfo.CurrentCulture,
					Properties.Resources.Camera_FileName_ImageFromVideo,
					FileSystemHelpers.SanitizeStringForUseInFileName( strCamNameNotNullOrEmpty ),
					currentTime );

				string dir = G.VideoFileManager.EnsureCameraVideoDirectory( this );
				if( !String.IsNullOrEmpty( dir ) )
				{
					fileNameWritten = Path.Combine( dir, defaultFileName + ".jpg" );

					hbitmap = CDxCam.VMR_GetCurrentImage_AsBitmap( s8Index, G.MainForm.DvssMode );
					if( hbitmap != IntPtr.Zero )
					{
						bmp = Image.FromHbitmap( hbitmap );
						SaveImage.SaveImageAsJpeg( fileNameWritten, bmp, PixelFormat.Undefined, quality );
					}
					else
					{
						fileNameWritten = null;
					}
				}
			}
			catch( Exception err )
			{
				G.MsgToEventLog( String.Format( CultureInfo.InvariantCulture, "Cam {0}, exception in CreateJpegFromCurrentImage, {1}, {2} /H{3}", m_s8CameraNumber, fileNameWritten, err, m_s8CamIndex ), false );
				fileNameWritten = null;
			}
			finally
			{
				if( dvssMode == DvssModes.Search )
				{
					Monitor.Exit( m_PlaybackSegmentLock );
				}
				if( bmp != null )
				{
					bmp.Dispose( );
				}
				if( hbitmap != IntPtr.Zero )
				{
					Gdi32.DeleteObject( hbitmap );
					hbitmap = IntPtr.Zero;
				}
			}

			return fileNameWritten;
		}

		private void MD_Init( )
		{
			m_MotDetRectColor_Normal = Color.Aqua;
			m_bgrMotDetRectColor_Normal = G.ConvertColorToBgr( m_MotDetRectColor_Normal );
			m_MotDetRectColor_Selected = Color.Magenta;
			m_bgrMotDetRectColor_Selected = G.ConvertColorToBgr( m_MotDetRectColor_Selected );

			CDxCam.Overlay_SetMotionZoneColors( m_s8CamIndex, m_bgrMotDetRectColor_Normal, m_bgrMotDetRectColor_Selected );
			CDxCam.Overlay_SetMotionZoneReferenceSize( m_s8CamIndex, 640, 480 );

			m_s8MotDetArray_GrowBy = 4;
			m_s8MotDetRects_ArraySize = 0;
			m_s8MotDetRects_ArraySize_Default = 4;

			MD_ArrayInit( m_s8MotDetRects_ArraySize_Default );
			m_u16ZoneRectsToDraw = 0;
			m_s8NumMotDetRects = 0;
			m_AlertAction_Manual = AlertActions.DoNothing;
			m_bCurrentRecordingIsDueToMotionEvent = false;
			m_bEmailNotificationsEnabled = false;
			m_u16MinMotionForEmail_Manual = 1;
			m_u16MaxFrequencyForEmail_Manual = 300;

			m_u16MotDet_ZoneBits_Prev = 0;
			m_u16NumFramesThisRecordEvent = 0;
			m_bMotDet_DisplayRectsUponMotion = true;

			m_NegMotState = _NegativeMotionState.Inactive;

			m_Timer_MotionRecording = new System.Timers.Timer( );
			m_Timer_MotionRecording.SynchronizingObject = G.MainForm;
			m_Timer_MotionRecording.Interval = G.CameraMgr.dRecordTimeAfterMotion_Msec; 
			m_Timer_MotionRecording.Enabled = false;
			m_Timer_MotionRecording.AutoReset = false;
			m_Timer_MotionRecording.Elapsed += new System.Timers.ElapsedEventHandler( m_Timer_MotionRecording_Elapsed );
		}

		public _NegativeMotionState NegativeMotionState
		{
			get
			{
				return m_NegMotState;
			}
			set
			{
				m_NegMotState = value;
			}
		}

		public void NegativeMotionAlert_ItemEnd( )
		{
			if( G.Scheduler.bEditingSchedule )
			{
				return;
			}

			if( NegativeMotionState == _NegativeMotionState.Armed_NotSatisfied )
			{
				if( G.Scheduler.UserAssignedAlertsMode != UserAssignedAlertsMode.ManuallyDisabled )
				{
					// Gather the data for the message
					DateTime dt = DateTime.Now;
					string strSubject = Properties.Resources.Mail_SyriRenMotionDetected;

					string strShortMessage = string.Format( CultureInfo.CurrentCulture, Properties.Resources.Camera_Email_NoMotionAlertMessage_Format, EmailSubject_CameraAndSiteName, dt.ToShortTimeString() );
					StringBuilder strMessageMain = new StringBuilder();
					strMessageMain.AppendFormat( CultureInfo.CurrentCulture, Properties.Resources.Camera_Email_Camera0NOMOTIONHasBeenDetectedDuringTheTimePeriodYouSpecified_Format,
						EmailSubject_CameraAndSiteName );
					strMessageMain.AppendFormat( CultureInfo.CurrentCulture, Properties.Resources.Camera_DateTime + dt.ToLongDateString() + " " + dt.ToLongTimeString());
					strMessageMain.Append( Environment.NewLine );

					AppendRemoteViewingLoginLinkToEmail( strMessageMain, null );

					string strSms = string.Format( CultureInfo.CurrentCulture, Properties.Resources.Camera_Email_NoMotionAlertMessage_Format, EmailSubject_CameraAndSiteName, dt.ToShortTimeString() );
					SyriRenMailMessageInfo mi = new SyriRenMailMessageInfo( strShortMessage, strSubject, strMessageMain.ToString(), strSms, null, null, CMail.RecipientsType.AlertsRecipients, false );
					try
					{
						G.Mail.QueueUpMessageToSend( mi );
					}
					catch( Exception )
					{
						G.Mail.PromptUserToFixEmailSetupProblems();
					}
				}
				else
				{
					G.MsgToEventLog( String.Format( CultureInfo.InvariantCulture, "Cam {0} negative motion alert not sent, alerts manually disabled, /H{1}", m_s8CameraNumber, m_s8CamIndex ), false );
				}
			}

			NegativeMotionState = _NegativeMotionState.Inactive;
		}

		private void m_Timer_MotionRecording_Elapsed( object sender, System.Timers.ElapsedEventArgs e )
		{
			m_u16ZoneRectsToDraw = 0;
			m_bRecordingWantedDueToMotionDetection = false;
			UpdateRecordState();			

			for(sbyte i = 0; i < m_s8NumMotDetRects; i++)
			{
				m_MotDetRects[i].bHasMotion = 0;
			}
			CDxCam.Overlay_ClearMotionForAllMotionZones( m_s8CamIndex );

			EventHelper.FireEventAsync<CCamera.CameraMDRectsChangedEvent, CCamera.CameraEventArgs>( OnCameraMDRectsChanged, this, null, G.EvrotecEventLog );
		}

		// Call whenever the camera is initialized
		// returns true if successful
		private bool MD_ArrayInit( sbyte s8ArraySize ) // s8ArraySize is the total number of elements the array is to hold
		{
			sbyte s8MotDetRects_ArraySize = s8ArraySize;

			// allocate the array
			if( s8MotDetRects_ArraySize < m_s8MotDetRects_ArraySize_Default )
			{
				s8MotDetRects_ArraySize = m_s8MotDetRects_ArraySize_Default;
			}

			if( s8MotDetRects_ArraySize != m_s8MotDetRects_ArraySize )
			{
				m_s8MotDetRects_ArraySize = s8MotDetRects_ArraySize;
				m_MotDetRects = new MDRect[m_s8MotDetRects_ArraySize];
			}

			m_s8NumMotDetRects = 0;
			m_s8SelectedMotDetID = -1;

			for( sbyte i = 0; i < s8MotDetRects_ArraySize; i++ )
			{
				m_MotDetRects[i].s16RectId = -1;
				m_MotDetRects[i].bHasMotion = 0; // false
				m_MotDetRects[i].bIsSelected = 0; // false
			}

			return( true );
		}

		// Returns the active number of rectangles in the array
		public sbyte s8NumMotDetRects
		{
			get
			{
				return( m_s8NumMotDetRects );
			}
		}

		public bool bMotDet_DisplayRectsUponMotion
		{
			get
			{
				return( m_bMotDet_DisplayRectsUponMotion );
			}
			set
			{
				if( m_bMotDet_DisplayRectsUponMotion != value )
				{
					m_bMotDet_DisplayRectsUponMotion = value;				
					CDxCam.Overlay_HideMotionZones( m_s8CamIndex, !m_bMotDet_DisplayRectsUponMotion );
					EventHelper.FireEventAsync<CCamera.CameraMDRectsChangedEvent, CCamera.CameraEventArgs>( OnCameraMDRectsChanged, this, null, G.EvrotecEventLog );
				}
			}
		}

		/// <summary>
		/// Property for AlertAction_Manual to be used instead of the AlertAction_1 through 4 depending on 
		/// what the scheduler decides is the current action
		/// </summary>
		public AlertActions AlertAction_Manual
		{
			get
			{
				return m_AlertAction_Manual;
			}

			set
			{				
				if( m_AlertAction_Manual != value )
				{
					CMail.EmailSetupResult result = G.Mail.ValidateEmailValues( CMail.RecipientsType.AlertsRecipients, true );
					if( result != CMail.EmailSetupResult.NoErrors )
					{
						m_AlertAction_Manual = AlertActions.DoNothing;
						if( value != AlertActions.DoNothing )
						{
							EventHelper.FireEventAsync<EventHandler, EventArgs>( OnAlertActionChanged, this, EventArgs.Empty, G.EvrotecEventLog );
							throw new Exception( Properties.Resources.Camera_Email_EmailSetupException );
						}
					}					

					m_AlertAction_Manual = value;

					EventHelper.FireEventAsync<EventHandler, EventArgs>( OnAlertActionChanged, this, EventArgs.Empty, G.EvrotecEventLog );
				}
			}	
		}		

		/// <summary>
		/// Helper function to combine 'alerts' sections from the user settings panel and the scheduler. 
		/// This is the internal representation of the 'alerts' section. We wran from the scheduler 
		/// if there is more than one active event... the first one is taken, the rest are discared.
		/// Note that in the schedule each camera can have different settings.  So this method will return the 
		/// current alert settings for the scheduled for this camera was we as un-scheduled alert settings
		/// that are global for all cameras.
		/// </summary>
		/// <returns>null in one of the scheduled alerts not found</returns>
		public PerCameraAlertSettings PerCameraAlertSettingsFromScheduler_AlertsEvents
		{
			get
			{
				if( (G.Scheduler.ActiveEvents_Alerts.Count > 0) && (G.Scheduler.UserAssignedAlertsMode == UserAssignedAlertsMode.UsingSchedule) )
				{					
					CScheduleEvent sched = G.Scheduler.ActiveEvents_Alerts[0];
					if( sched != null )
					{
						// Get the alert settings for this camera, null if not found.
						PerCameraAlertSettings alert = sched.GetPerCamAlertSettingsForCam( this );
						return alert;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// MD_GetRectsCopy()
		/// Returns a copy of the array of MDRect structs holding the current motion detector zones.
		/// </summary>
		/// <param name="MDRects">receives the copy of the array</param>
		/// <returns>number of active motion detection zones</returns>
		public sbyte MD_GetRectsCopy( out MDRect[] MDRects )
		{
			if( m_MotDetRects != null )
			{
				MDRects = ( MDRect[] )m_MotDetRects.Clone( );
			}
			else
			{
				MDRects = new MDRect[0];
			}
			return m_s8NumMotDetRects;
		}

		// Removes all motion detection rectangles
		public void MD_ClearAllRects( )
		{
			if (DeviceUDN == null)
			{
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in MD_ClearAllRects, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
				return;
			}
			// Initializes array back to the default size
			MD_ArrayInit( m_s8MotDetRects_ArraySize_Default );
			WiUPnPInterface.WiUPnPCPClearAllMotionDetectionRects(DeviceUDN, 1);
			CDxCam.Overlay_ClearAllMotionZones( m_s8CamIndex );
			EventHelper.FireEventAsync<CCamera.CameraMDRectsChangedEvent, CCamera.CameraEventArgs>( OnCameraMDRectsChanged, this, null, G.EvrotecEventLog );
		}

		// Returns an index into array of free slot
		// return values of -1 indicates no free slots in the array
		sbyte MD_GetNextAvailableArrayIndex( )
		{
			if( m_s8MotDetRects_ArraySize > m_s8NumMotDetRects )
			{
				return( m_s8NumMotDetRects );
			}
			else
			{
				return( -1 );
			}
		}

		// Returns the next available s16RectId number. This will never be -1. If no unused ID is
		// found it assigns it to one higher than the highest assigned.
		short MD_GetNextAvailableRectID( )
		{
			List<int> motDetIds = new List<int>( m_s8NumMotDetRects );
			for( sbyte i = 0; i < m_s8NumMotDetRects; i++ )
			{
				motDetIds.Add( m_MotDetRects[i].s16RectId );
			}

			// Now scan for the first available ID. That means that it should start at 1 and go counting up.
			// If 1 is not in the list of motion detection Ids then it will choose 1. If 2 is not in the
			// list then it will choose 2, and so on.
			motDetIds.Sort();
			int s16RectId = 1; // start with the lowest ID
			foreach( int val in motDetIds )
			{
				if( val != s16RectId )
				{
					return (short)s16RectId;
				}
				s16RectId++;
			}

			// If we made it all the way through the loop without finding the first available ID 
			// then s16RectId is one higher than the last Id in the list (the highest).
			return (short)s16RectId;
		}

		// return values are the array index of the grown area. The array has been grown by m_s8MotDetArray_GrowBy,
		// and users can fill in the next m_s8MotDetArray_GrowBy spots starting at the returned array index (including
		// the returned array index.
		sbyte MD_GrowArray( ) // returns first the first re-allocated array index in the new array
		{
			if( m_s8MotDetRects_ArraySize >= C.s8MaxMotDetZones )
			{
				G.MsgToEventLog( String.Format( CultureInfo.InvariantCulture, "Cam {0}, MD array already at max size, /H{1}", m_s8CameraNumber, m_s8CamIndex ), true );
				return -1;
			}
			sbyte NewSizeArray = (sbyte)( m_s8MotDetRects_ArraySize + m_s8MotDetArray_GrowBy );
			if( NewSizeArray > C.s8MaxMotDetZones )
			{
				NewSizeArray = C.s8MaxMotDetZones;
			}

			// allocate a new array to replace the orginal array
			G.MsgToEventLog( String.Format( CultureInfo.InvariantCulture, "Cam {0}, growing MD array from {1} to {2}, /H{3}", m_s8CameraNumber, m_MotDetRects.GetLength(0), NewSizeArray, m_s8CamIndex ), false );
			MDRect[] newRectArray = new MDRect[NewSizeArray];
			sbyte i;
			sbyte s8FirstReallocatedIndex = -1;


			for( i = 0; i < NewSizeArray; i++ )
			{
				if( i < m_s8MotDetRects_ArraySize )
				{
					newRectArray[i] = m_MotDetRects[i];
				}
				else
				{
					if( s8FirstReallocatedIndex == -1 )
					{
						s8FirstReallocatedIndex = i;
					}
					newRectArray[i].s16RectId = -1;
				}
			}

			// assign the old variable name to the new array
			m_MotDetRects = newRectArray;
			m_s8MotDetRects_ArraySize = NewSizeArray;

			return s8FirstReallocatedIndex;

		} // End of MD_GrowArray


		public bool MD_AddRect( System.Drawing.Rectangle NewRect, sbyte s8RectId, bool bSendToCamera, bool bUpdateGui ) // automatically assigns the Id
		{
			bool bRet = true;

			// find the array insertion point
			sbyte ArrayIndex = MD_GetNextAvailableArrayIndex();
			if( ArrayIndex == -1 ) // grow the array and it should then assume larger
			{
				ArrayIndex = MD_GrowArray();
			}

			if( ( ArrayIndex != -1 ) && ( ArrayIndex < m_MotDetRects.GetLength(0) ) ) // for thread safety control only 1
			{
				m_MotDetRects[ArrayIndex].s16X1 = (short)NewRect.X;
				m_MotDetRects[ArrayIndex].s16X2 = (short)( NewRect.X + NewRect.Width - 1 ); // right most coordinate is not included in the rect
				m_MotDetRects[ArrayIndex].s16Y1 = (short)NewRect.Y;
				m_MotDetRects[ArrayIndex].s16Y2 = (short)( NewRect.Y + NewRect.Height - 1 );
				m_MotDetRects[ArrayIndex].bHasMotion = 0; // false
				m_MotDetRects[ArrayIndex].bIsSelected = 0; // false

				if( s8RectId < 0 )
				{
					 m_MotDetRects[ArrayIndex].s16RectId = MD_GetNextAvailableRectID();
				}
				else if( MD_RectId2ArrayIndex( s8RectId ) < 0 ) // if rectId is really free
				{
					m_MotDetRects[ArrayIndex].s16RectId = s8RectId;
				}
				else // try to fall back onto the default behavior
				{
					m_MotDetRects[ArrayIndex].s16RectId = MD_GetNextAvailableRectID();
					bRet = false;
				}				

				// defining the zone
				bool bVideoRecordMotionDetection = false; // we are going to use an event generated from RipVideo code instead
				bool bGenerateEvents = false;
				CDxCam.Overlay_AddNewMotionZoneRect( m_s8CamIndex, m_MotDetRects[ArrayIndex].s16RectId, 
					m_MotDetRects[ArrayIndex].s16X1, m_MotDetRects[ArrayIndex].s16Y1, m_MotDetRects[ArrayIndex].s16X2, m_MotDetRects[ArrayIndex].s16Y2, 
					bVideoRecordMotionDetection, bGenerateEvents );

				m_s8NumMotDetRects++;
			}
			else
			{
				bRet = false;
			}

			if( bSendToCamera )
			{
				if( bRet == true )
				{
					// m_s8NumMotDetRects updated in MD_AddRect
					MDRect[] newMds = new MDRect[1];
					newMds[0] = m_MotDetRects[ArrayIndex];
					// appends via the net
					SendMotionDetectionRects( 1, newMds );				
				}
			}

			if( bUpdateGui )
			{
				EventHelper.FireEventAsync<CCamera.CameraMDRectsChangedEvent, CCamera.CameraEventArgs>( OnCameraMDRectsChanged, this, null, G.EvrotecEventLog );
			}
			return( bRet );

		} // end of MD_AddRect

		sbyte MD_RectId2ArrayIndex( sbyte s8RectID ) // return s8ArrayIndex, -1 if not found
		{
			for( sbyte i = 0; i < m_s8NumMotDetRects; i++ )
			{
				if( m_MotDetRects[i].s16RectId == s8RectID )
				{
					return( i );
				}
			}
			return( -1 );
		}

		// Called from the GUI, should send the updated list of short structures to all of the recording
		// engines. Delete the rect given the s8RectId. The array index is figured out using the Rectid.
		// returns: true on success, false on failure
		public bool MD_DeleteRect( sbyte s8RectID )
		{
			if( m_s8SelectedMotDetID == s8RectID )
			{
				m_s8SelectedMotDetID = -1;
			}

			sbyte s8ArrayIndex = MD_RectId2ArrayIndex( s8RectID );
			if( s8ArrayIndex < 0 ) // it is not in the array
			{
				return false;
			}

			// if deleting the last rect then just decrement the number of rects
			bool bRetValue = false;
			if( s8ArrayIndex == ( m_s8NumMotDetRects - 1 ) ) // if last iten in the array
			{
				if( m_s8NumMotDetRects <= m_s8MotDetRects_ArraySize ) // if deleting a valid item
				{
					m_MotDetRects[m_s8NumMotDetRects - 1].s16RectId = -1;
					m_MotDetRects[m_s8NumMotDetRects - 1].bHasMotion = 0; // false
					m_MotDetRects[m_s8NumMotDetRects - 1].bIsSelected = 0; // false
				}
				m_s8NumMotDetRects--;
				bRetValue = true;
			}
			else if( s8ArrayIndex < ( m_s8NumMotDetRects - 1 ) ) // if not the last, but in the array
			{
				// move all the rects subsequent to it down one spot
				for( sbyte i = (sbyte)( s8ArrayIndex + 1 ); i < m_s8NumMotDetRects; i++ )
				{
					m_MotDetRects[i - 1] = m_MotDetRects[i];
				}

				if( m_s8NumMotDetRects <= m_s8MotDetRects_ArraySize ) // if deleting a valid item
				{
					m_MotDetRects[m_s8NumMotDetRects - 1].s16RectId = -1;
					m_MotDetRects[m_s8NumMotDetRects - 1].bHasMotion = 0; // false
					m_MotDetRects[m_s8NumMotDetRects - 1].bIsSelected = 0; // false
				}
				m_s8NumMotDetRects--;
				bRetValue = true;
			}

			// Delete rect from lower level
			CDxCam.Overlay_DeleteMotionZone( m_s8CamIndex, s8RectID );
			EventHelper.FireEventAsync<CCamera.CameraMDRectsChangedEvent, CCamera.CameraEventArgs>( OnCameraMDRectsChanged, this, null, G.EvrotecEventLog );

			// Must send a full update to the camera now. We delete one, the array gets rearranged, and we must send the entire array.
			if (DeviceUDN == null)
			{
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in MD_ClearAllRects, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
				return false;
			}
			WiUPnPInterface.WiUPnPCPClearAllMotionDetectionRects(DeviceUDN, 1);
			SendMotionDetectionRects( m_s8NumMotDetRects, m_MotDetRects );

			return bRetValue; // operation concluded

		} // End of MD_DeleteRect

		// Defines which zone is a selected zone. -1 indicates no selection.
		public sbyte MD_s8SelectedRectID
		{
			get
			{
				return( m_s8SelectedMotDetID );
			}
			set
			{
				if( m_s8SelectedMotDetID != value )
				{
					m_s8SelectedMotDetID = value;
					// sets all the bIsSelected fields in the rect array.
					for( sbyte i = 0; i < m_s8NumMotDetRects; i++ )
					{
						bool bSelectOn = ( m_MotDetRects[i].s16RectId == m_s8SelectedMotDetID );
						m_MotDetRects[i].bIsSelected = ( bSelectOn ? (byte)1 : (byte)0 );
						CDxCam.Overlay_SetMotionZoneSelected( m_s8CamIndex, m_MotDetRects[i].s16RectId, bSelectOn );
					}
					EventHelper.FireEventAsync<CCamera.CameraSelectedMDRectChangedEvent, CCamera.CameraEventArgs>( OnCameraSelectedMDRectChanged, this, null, G.EvrotecEventLog );
				}
			}
		} // End of MD_s8SelectedRectID

		#region Motion Zone Monitoring

		/// <summary>
		/// Handles a change of the motion zone status mask reported for this camera.
		/// </summary>
		/// <param name="motionZoneMask"></param>
		private void MD_ZoneStatusChange( uint motionZoneMask )
		{
			ushort u16MD_ZoneStatusMask = (ushort)( motionZoneMask & 0xFFFF ); // rephrase the 32 bit mask into a 16 bit mask

			bool bRefreshDead = false; // true upon no motion
			bool bDoRedraw = false;
			if( u16MD_ZoneStatusMask == 0x0 && m_u16MotDet_ZoneBits_Prev == 0x0 )
			{
				// case 1: no motion now and none before, nothing to do.
			}
			else
			{
				if( u16MD_ZoneStatusMask != 0x0 && m_u16MotDet_ZoneBits_Prev != 0x0 )
				{
					bRefreshDead = true;
					if( u16MD_ZoneStatusMask != m_u16MotDet_ZoneBits_Prev )
					{
						bDoRedraw = true;
					}
					m_u16NumFramesThisRecordEvent++;
				}
				else if( u16MD_ZoneStatusMask == 0x0 && m_u16MotDet_ZoneBits_Prev != 0x0 ) 
				{
					// case 2: no motion but we just lost some motion.
					bRefreshDead = false;
					bDoRedraw = true;
				}
				else if( u16MD_ZoneStatusMask != 0x0 && m_u16MotDet_ZoneBits_Prev == 0x0 ) 
				{
					// case 3: we didn't have motion and now we do
					bRefreshDead = true;
					bDoRedraw = true;
					m_u16NumFramesThisRecordEvent++;
				}
			}

			long approximateFrameDuration = C.s64_100NS_Per_Second / 15; // when no frame rate defined just assume the fastest it can go
			if( u16FrameRateX10 > 0 )
			{
				approximateFrameDuration = ( 10 * C.s64_100NS_Per_Second ) / u16FrameRateX10;
			}

			TimeSpan recordingDurSinceEventMotionDetected = new TimeSpan( m_u16NumFramesThisRecordEvent * approximateFrameDuration );
			if( !m_triggeredMotionDetectionEventForRecording )
			{
				if( recordingDurSinceEventMotionDetected > m_minMotionForMotionDetectedEvent )
				{
					m_triggeredMotionDetectionEventForRecording = true;

					G.EvrotecEventLog.Write( LogLevel.Debug, String.Format( CultureInfo.InvariantCulture, "Cam {0}, minimum motion since record start detected for '{1}' ({2}). Firing event. /H{3}", m_s8CameraNumber, strAssignedName, m_minMotionForMotionDetectedEvent, s8Index ) );
					FireOnCameraMinimumMotionDetectedForRecording( m_u16NumFramesThisRecordEvent, recordingDurSinceEventMotionDetected, DateTime.Now );
				}
			}


			m_u16MotDet_ZoneBits_Prev = u16MD_ZoneStatusMask;

			// Used to provide no motion detection if the detetor itself is not configured to send motion detection the
			// motion LED will go off and we won't record.
			if( bRefreshDead ) // if this is false, any motion icon or recording breaks are handled elsewhere
			{
				m_bCameraReportingMotion = true;

				// This is something that happens irrespective of whether we are recording, since blinking soon after recording
				// stops would be confusing to the user.
				G.SetupControls.RestartMotionLedTimer();

				if( m_bCurrentRecordingIsDueToMotionEvent == false )
				{
					m_bCurrentRecordingIsDueToMotionEvent = true;
				}

				// Note we do not put the code for setting m_bCurrentRecordingIsDueToMotionEvent = false here. The events
				// for stop are sent from other places (eg ProcessNotifyMessage, directly by the player, etc).
				if( !m_Timer_MotionRecording.Enabled )
				{
					m_Timer_MotionRecording.Enabled = true;
				}

				// We get here on every motion detection event, so go ahead and keep the timer going.
				// If the value has not changed the timer will not restart.
				m_Timer_MotionRecording.Interval = G.CameraMgr.dRecordTimeAfterMotion_Msec;
			}
			else
			{
				m_bCameraReportingMotion = false;
			}

			// Add new motion to the motion zones
			if( bDoRedraw )
			{
				// is a new rect in this event
				if( m_bMotDet_DisplayRectsUponMotion && (u16MD_ZoneStatusMask & m_u16ZoneRectsToDraw) != u16MD_ZoneStatusMask )
				{
					// add new rect to the m_u16ZoneRectsToDraw mask
					m_u16ZoneRectsToDraw |= u16MD_ZoneStatusMask;

					// Update the has motion field of each rect. If a rect is in the m_u16ZoneRectsToDraw mask then
					// it should be marked as having motion so the AiMotionDetectRender option has a chance to draw
					// it correctly
					bool bRectChange = false;
					for( sbyte i = 0; i < m_s8NumMotDetRects; i++ )
					{
						sbyte s8ZoneNumber = (sbyte)m_MotDetRects[i].s16RectId; // 0 means none selected, non zeros are the zone Ids
						if( s8ZoneNumber > 0 )
						{
							ushort u16ZoneBit = (ushort)( 1 << ( s8ZoneNumber - 1 ) ); // zone bits are given in terms of the 0 indexed powers of two
							if( ( m_u16ZoneRectsToDraw & u16ZoneBit ) != 0 )
							{
								bRectChange = true;
								m_MotDetRects[i].bHasMotion = 1; // (byte)true
								// Note this zone may be marked by both the video processing engine and by the camera processing engine. 
								CDxCam.Overlay_SetMotionZoneHasMotion( m_s8CamIndex, s8ZoneNumber, true );
							}
						}
					} // end for

					// Gui updates
					if( bRectChange )
					{
						EventHelper.FireEventAsync<CCamera.CameraMDRectsChangedEvent, CCamera.CameraEventArgs>( OnCameraMDRectsChanged, this, null, G.EvrotecEventLog );
					}
				}
			}

			// Start/Stop recording as needed
			if( bRefreshDead != m_bRecordingWantedDueToMotionDetection ) // only restart recording if it has changed
			{
				if( bRefreshDead )
				{
					m_bRecordingWantedDueToMotionDetection = true;
					m_Timer_MotionRecording.Start();
				}
				UpdateRecordState();
			}

		} // end of MD_ZoneStatusChange()

		#endregion

	} // eof



} // eon
