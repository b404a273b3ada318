/*
 * Manages one camera's recording lifecycle, per-recording metadata and connection statistics.
 * Record_Start gathers camera and site settings into metadata strings and asks CDxCam to record to
 * a new file. When the graph reports a finished file, RecordStop_DxCamCallback finds it and passes
 * it to a pool thread. That thread stamps the amount of motion into the file and the snapshot,
 * adds the file to m_videoSegments and dispatches motion actions. Per-recording fields (motion
 * flag, motion frame count, active file name) are shared across these calls and reset once each
 * recording is finished or abandoned.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using System.Globalization;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Management;

using SyriRen.Logging;
using ICSharpCode.SharpZipLib.Zip;

using SyriRen.Evrotec.RecordedVideo;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.Utilities;
using SyriRen.WindowsMedia.MetaData;

namespace SyriRen.Evrotec
{
  public partial class CCamera
	{
    /// <summary>
    /// StartRecording
    /// </summary>
    public bool Record_Start()
    {
      FirmwareDeviceType dt = DeviceType;

      // A recording is refused while the segment index is missing, loading or rebuilding, because
      // the finished file must later be integrated into that index.
      if( m_videoSegments == null || m_videoSegments.IsRebuilding || m_videoSegments.IsLoading )
      {
        G.EvrotecEventLog.Write( LogLevel.Warning, string.Format( CultureInfo.InvariantCulture, "Cam {0}, Record_Start() aborted, video segments null, or rebuilding or loading video segments in progress, /H{1}", m_s8CameraNumber, m_s8CamIndex ) );
        return false;
      }

      // Global inhibit and an invalid video root both refuse silently, without logging.
      if( G.CameraMgr.bInhibitNewRecordings )
      {
        return false;
      }

      if( !G.VideoFileManager.IsRootVideoDirectoryValid )
      {
        return false;
      }

      if( null == m_strEvrotecVersion )
      {
        Assembly assembly = Assembly.GetExecutingAssembly();
        AssemblyName assemblyName = assembly.GetName();
        m_strEvrotecVersion = string.Format( CultureInfo.InvariantCulture, "{0}.{1}.{2}", assemblyName.Version.Major, assemblyName.Version.Minor, assemblyName.Version.Build );
      }

      // encode the motion detect rectangles
      StringBuilder sb = new StringBuilder();
      // Each active motion rectangle becomes "<x1,y1,x2,y2> " with a trailing space, e.g.
      // (10,20,110,220) gives "<10,20,110,220> ". Entries whose id is -1 are skipped.
      foreach( MDRect aRect in m_MotDetRects )
      {
        if( aRect.s16RectId != -1 )
        {
          sb.AppendFormat( CultureInfo.InvariantCulture, @"<{0},{1},{2},{3}> ", aRect.s16X1, aRect.s16Y1, aRect.s16X2, aRect.s16Y2 );
        }
      }

      // Substituted for any metadata field that would otherwise be empty, so every item passed to
      // StartRecording carries some text.
      string strDefaultXmlItemIfInvalid = string.Format( CultureInfo.InvariantCulture, "Error" );
      {
        // If no rectangle is active the builder is empty and the field becomes "Error".
        string strMotDetRects = (string.IsNullOrEmpty( sb.ToString() )) ? strDefaultXmlItemIfInvalid : sb.ToString();

        // The model string is computed once from DeviceType and cached for later recordings.
        if( null == m_strCameraModel )
        {
          m_strCameraModel = DeviceType.ToString();
          if( string.IsNullOrEmpty( m_strCameraModel ) )
          {
            m_strCameraModel = strDefaultXmlItemIfInvalid;
          }
        }

        // The clause follows m_bCurrentRecordingIsDueToMotionEvent as it stands now; the finish
        // thread clears that flag after the recording ends.
        string strRecordingClause = (m_bCurrentRecordingIsDueToMotionEvent ) ? ( string.Format( CultureInfo.InvariantCulture, "Motion Triggered" ) ) : ( string.Format( CultureInfo.InvariantCulture, "Scheduled" ) );
			              
        string strCamMacAddress = (string.IsNullOrEmpty( m_strMacAddress_Camera ) ) ? strDefaultXmlItemIfInvalid : m_strMacAddress_Camera;
        string strInetnMacAddress = (string.IsNullOrEmpty( strMacAddress_Intellon) ) ? strDefaultXmlItemIfInvalid : m_strMacAddress_Intellon;
        string strCameraIPAddress = (string.IsNullOrEmpty( strIPAddress ) ) ? strDefaultXmlItemIfInvalid : strIPAddress;
        string strSiteName = ( string.IsNullOrEmpty( G.RemoteViewing.SiteName) ) ? ( strDefaultXmlItemIfInvalid ) : ( G.RemoteViewing.SiteName );
        string strImageFlip = ( bImageFlip ).ToString( CultureInfo.InvariantCulture );
        if( string.IsNullOrEmpty( strImageFlip ) ) strImageFlip = strDefaultXmlItemIfInvalid;
        string strImageMirror = ( bImageMirror ).ToString( CultureInfo.InvariantCulture );
        if( string.IsNullOrEmpty( strImageMirror ) ) strImageMirror = strDefaultXmlItemIfInvalid;
        string strTargetBitrateKbps = ( u16TargetBitrateKbps ).ToString( CultureInfo.InvariantCulture );
        if( string.IsNullOrEmpty( strTargetBitrateKbps ) ) strTargetBitrateKbps = strDefaultXmlItemIfInvalid;
        // Frame rate is stored times ten and divided with integer division, so 125 is written as
        // "12".
        string strTargetFramerate = ( u16FrameRateX10 / 10 ).ToString( CultureInfo.InvariantCulture );
        if( string.IsNullOrEmpty( strTargetFramerate ) ) strTargetFramerate = strDefaultXmlItemIfInvalid;
        string strCameraContrast = ( u16CameraContrast ).ToString( CultureInfo.InvariantCulture );
        if( string.IsNullOrEmpty( strCameraContrast ) ) strCameraContrast = strDefaultXmlItemIfInvalid;
        string strCameraBrightness = ( u16CameraBrightness ).ToString( CultureInfo.InvariantCulture );
        if( string.IsNullOrEmpty( strCameraBrightness ) ) strCameraBrightness = strDefaultXmlItemIfInvalid;
        string strAutoBrightness = ( bAutoBrightness ).ToString( CultureInfo.InvariantCulture );
        if( string.IsNullOrEmpty( strAutoBrightness ) ) strAutoBrightness = strDefaultXmlItemIfInvalid;

        try
        {
          // Re-checked inside the try even though the first guard already tested for null.
          if( null == m_videoSegments )
          {
            G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "Cam {0}, Record_Start() aborted (null segments index), /H{1}", m_s8CameraNumber, m_s8CamIndex ), true );
            return false;
          }

          // The name is kept in m_strActiveRecordingFileName, exposed by
          // strActiveRecordingFileName, until the finish thread clears it.
          m_strActiveRecordingFileName = G.VideoFileManager.GetFullFilePathForNewRecording( this );

          if( null == m_strActiveRecordingFileName )
          {
            G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "Cam {0}, Record_Start() failed (null filename) /H{1}", m_s8CameraNumber, m_s8CamIndex ), true );
            return false;
          }

          NTPTimeChecker.PcTimeCheckInfo info = G.MainForm.NTPTimeCheckInfo;

          String strPcTimeError = "Invalid";
          // When the time check is valid, this holds the time elapsed since the PC clock was
          // sampled. Otherwise it stays "Invalid".
          if( info.bValid )
          {
            strPcTimeError = (DateTime.Now - info.dtLocalTime_PC).ToString();
          }

          // All metadata strings are passed in this fixed positional order, and the return code
          // decides the outcome below.
          int iStartRecordReturn = CDxCam.StartRecording( m_s8CamIndex, m_strActiveRecordingFileName, strCamNameNotNullOrEmpty, m_strEvrotecVersion, strCamMacAddress, strFirmwareVersion, m_strCameraModel, G.GetSiteGuid(), strInetnMacAddress, strCameraIPAddress, strSiteName, strMotDetRects, strRecordingClause, strImageFlip, strImageMirror, strTargetBitrateKbps, strTargetFramerate, strCameraContrast, strCameraBrightness, strAutoBrightness, info.strPcTimeZoneOffset_Invariant, info.strPcTimeError_Invariant, strPcTimeError );

          // A return of 2 deletes the new file and clears m_bRecordStartPending, yet still reports
          // success to the caller.
          if( 2 == iStartRecordReturn )
          {
            // delete the file
            G.DeleteFile( m_strActiveRecordingFileName, false );
            m_bRecordStartPending = false;
            return true;
          }

          // Any other positive return means recording started and the file is kept.
          if( iStartRecordReturn > 0 )
          {
            return true;
          }

          // Zero or negative means failure, so the file that was already named is deleted.
          G.DeleteFile( m_strActiveRecordingFileName, false );
          return false;

        }
        catch( Exception ex )
        {
          // Exceptions are logged with the method name and fall through to return false.
          G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "{0}, {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex ), true );
        }
        return false;
      }
    }

    public String strActiveRecordingFileName
    {
      get
      {
        return m_strActiveRecordingFileName;
      }
    }

    /// <summary>
    /// Stops the recording graph, optionally on a key frame. The stop is skipped when the graph is
    /// still in GS_Init, i.e. never started.
    /// </summary>
    public void Record_Stop( bool bStopOnKeyFrame )
    {


      try
      {
        GraphState state = CDxCam.GetGraphState( m_s8CamIndex, GraphID.Record );
        if( state != GraphState.GS_Init )
        {
          CDxCam.StopRecording( m_s8CamIndex, bStopOnKeyFrame );
        }
      }
      catch( Exception )
      {
        // Any exception from the graph calls is logged and swallowed, so callers never see a
        // failure.
        G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "Camera.cs:Record_Stop() exception" ), true );
      }
    }

    /// <summary>
    /// called from the DirectShow graph manager's event thread, so it should return ASAP.  Process the file finalization on another thread, which sends the next event, triggers a processing (unless colliding with a processing action in progress)
    /// </summary>
    public void RecordStop_DxCamCallback( string fullRecordingFileName, [In]long s64FileStartTime, [In]long s64FileDuration100NSec, [In]long s64FileSizeBytes )
    {
      // Runs on the graph manager's event thread, so this thread's culture is set before any
      // formatting.
      SyriRenCultureManager.SetThreadCulture();

      bool fileExists = System.IO.File.Exists( fullRecordingFileName );

      // If the reported path is missing, the same file name is looked up in the camera's current
      // video directory. A directory that cannot be ensured or does not exist skips this second
      // lookup.
      if( !fileExists )
      {
        // try finding the file in the current camera video directory
        string cameraVideoDirectory = G.VideoFileManager.EnsureCameraVideoDirectory( this );
        if( !String.IsNullOrEmpty( cameraVideoDirectory ) && Directory.Exists( cameraVideoDirectory ) )
        {
          string altFileName = Path.Combine( cameraVideoDirectory, Path.GetFileName( fullRecordingFileName ) );
          fileExists = File.Exists( altFileName );
          if( fileExists )
          {
            G.EvrotecEventLog.Write( LogLevel.Info, string.Format( CultureInfo.InvariantCulture, "{0}: New recording not found by provided name '{1}', but was found when double checking camera directory: '{2}', /H{3}", System.Reflection.MethodBase.GetCurrentMethod().Name, fullRecordingFileName, altFileName, m_s8CamIndex ) );
            // The found path replaces the reported one, so later processing uses the real
            // location.
            fullRecordingFileName = altFileName;
          }
          else
          {
            G.EvrotecEventLog.Write( LogLevel.Warning, string.Format( CultureInfo.InvariantCulture, "{0}: New recording not found by provided name '{1}', and not found when double checking camera directory: '{2}', /H{3}", System.Reflection.MethodBase.GetCurrentMethod().Name, fullRecordingFileName, altFileName, m_s8CamIndex ) );
          }
        }
      }

      if( fileExists )
      {
        // The heavy work is started on a thread-pool thread through the delegate's BeginInvoke.
        // This callback then returns at once instead of blocking the graph thread.
        RSDCC_NT RecordStopCallback = new RSDCC_NT( RecordStop_DxCamCallback_NewThread );

        RecordStopCallback.BeginInvoke( fullRecordingFileName, s64FileStartTime, s64FileDuration100NSec, s64FileSizeBytes, null, null );
        return;
      }

      // A file that cannot be found is not integrated. The per-recording motion state is still
      // reset so the next recording starts clean.
      G.EvrotecEventLog.Write( LogLevel.Warning, string.Format( CultureInfo.InvariantCulture, "{0} gave up looking for file {1}. Abandon the new recording, and let a later process clean it up if its still around. /H{2}", System.Reflection.MethodBase.GetCurrentMethod().Name, fullRecordingFileName, m_s8CamIndex ) );
      m_bCurrentRecordingIsDueToMotionEvent = false;
      m_u16NumFramesThisRecordEvent = 0;
      m_triggeredMotionDetectionEventForRecording = false;
      UpdateRecordState();
    }

    /// <summary>
    /// actually process the recording finish event, on a separate thread
    /// </summary>
    void RecordStop_DxCamCallback_NewThread( string strFileName, [In]long s64FileStartTime, [In] long s64FileDuration100NSec, [In] long s64FileSizeBytes )
    {
      // Runs on a pool thread, so the culture must be set again here.
      SyriRenCultureManager.SetThreadCulture();

      // Without a segment index the file cannot be integrated. The method returns without
      // resetting the per-recording state.
      if( m_videoSegments == null )
      {
        G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "Cam {0}, RecordStop_DxCamCallback_NewThread(), null segment index for camera, /H{1}", m_s8CameraNumber, m_s8CamIndex ), true );
        return;
      }

      // get actual recording file size, seems to work better than using the value from the Wraith Graph Manager
      FileInfo fileInfo = new FileInfo( strFileName );
      // The on-disk length, when the file exists, replaces the size reported by the callback.
      if( null != fileInfo && fileInfo.Exists )
      {
        s64FileSizeBytes = fileInfo.Length;
      }

      // Used only for the log messages below.
      float fFileSizeMB = (float)s64FileSizeBytes / (float)C.s64OneMB;

      // Despite its name, this holds the duration of one frame in 100 ns units. It defaults to one
      // fifteenth of a second when the frame rate is unknown.
      long s64CurrentVideoRecordingFPS_In_100NS = C.s64_100NS_Per_Second/15;
      if( u16FrameRateX10 > 0 )
      {
        // With u16FrameRateX10 = 150 (15 fps), this is 10 seconds / 150 = one fifteenth of a
        // second per frame.
        s64CurrentVideoRecordingFPS_In_100NS = (10*C.s64_100NS_Per_Second)/(long)u16FrameRateX10;
      }

      // Motion time is the count of motion frames times the frame duration, e.g. 30 frames at 15
      // fps gives 2 seconds.
      long s64MotInSegmentIn100NS = m_u16NumFramesThisRecordEvent*s64CurrentVideoRecordingFPS_In_100NS;

      TimeSpan amountOfMotion = new TimeSpan( s64MotInSegmentIn100NS );
      // Metadata is written before the file is integrated. Its success result is ignored.
      UpdateFinishedRecordingWithAmountOfMotionMetaData( strFileName, amountOfMotion );

      bool bZeroMotion = false;
      bool bMagneticEvent = false;

      bool bShouldPlaybackSegment = true;

      // Cleared before integration, so strActiveRecordingFileName returns null from here on.
      m_strActiveRecordingFileName = null;

      string strFileFullPath;
      // The motion amount and file facts are handed to the segment index. It returns the new
      // segment, or null on failure, and gives the file's final path through strFileFullPath.
      VideoSegment newVidSegment = m_videoSegments.IntegrateVideoFile( strFileName, SyriRen.Evrotec.RecordedVideo.VideoSegment.VideoSegmentType.WMV, s64FileStartTime, s64FileDuration100NSec, s64MotInSegmentIn100NS, s64FileSizeBytes, bZeroMotion, bMagneticEvent, bShouldPlaybackSegment, out strFileFullPath );

      if( newVidSegment != null )
      {
        // Listeners are notified asynchronously, so this thread does not wait on their handlers.
        EventHelper.FireEventAsync( OnCameraNewSegmentCreated, this, new CameraEventArgs( newVidSegment ), G.EvrotecEventLog );

        // motion detect event triggered the recording event, go ahead and take motion detect related actions
        if( m_bCurrentRecordingIsDueToMotionEvent )   
        {
          // The flag is cleared before dispatch so the motion actions run only once for this
          // recording.
          m_bCurrentRecordingIsDueToMotionEvent = false;
          MD_DispatchActionForNewMotionEvent( newVidSegment, strFileFullPath, s64FileStartTime, amountOfMotion );
        }

        // largely for debug purposes
        G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "{0}, record stop event, file {1}, Size {2:f2} MB, Camera Used {3} MB, Motion frames {4}, /H{5}", strCamNameNotNullOrEmpty, newVidSegment.FileName, fFileSizeMB, m_videoSegments.DiskSpaceUsed.UsedBytes/C.s64OneMB, m_u16NumFramesThisRecordEvent, m_s8CamIndex ), false );
      }
      else
      {
        // largely for debug purposes
        G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "{0}, record stop event, failed to integrate file {1}, Size {2:f2} MB, Start Time {3} (File Time, 100ns), Duration {4} (100ns), Motion frames {5}, /H{6}", strCamNameNotNullOrEmpty, strFileName, fFileSizeMB, s64FileStartTime, s64FileDuration100NSec, m_u16NumFramesThisRecordEvent, m_s8CamIndex ), true );
      }

      // Per-recording motion state is reset whether or not integration succeeded.
      m_bCurrentRecordingIsDueToMotionEvent = false;
      m_u16NumFramesThisRecordEvent = 0;
      m_triggeredMotionDetectionEventForRecording = false;
      UpdateRecordState();

      // Playback is queued only when nothing is currently being played. A failed integration
      // passes a null segment here.
      if( null == PlaybackSegment )
      {
        // segment playback queue should be empty, so we can start playback
        Playback_QueueUpNextSegment( newVidSegment );
      }
    }

    /// <summary>
    /// Records the motion time both in the recording's metadata and in the latest snapshot in the
    /// same folder. Returns false only if an exception occurs.
    /// </summary>
    private bool UpdateFinishedRecordingWithAmountOfMotionMetaData( string recordingFileName, TimeSpan amountOfMotion )
    {
      try
      {
        using( var mdEditor = new WMFSDKMetadataEditor( G.EvrotecEventLog ) )
        {
          if( mdEditor.OpenFileForReadWrite( recordingFileName ) )
          {
            // The attribute holds the motion time in ticks (100 ns units) as an unsigned 64-bit
            // value.
            mdEditor.SetAttribute( string.Format( CultureInfo.InvariantCulture, "SyriRenAmountOfMotion" ), (UInt64)amountOfMotion.Ticks );
            mdEditor.CloseFile();
          }
        }

        // The snapshot is optional; if it is absent only the video metadata is updated.
        string snapShotFileName = System.IO.Path.Combine( System.IO.Path.GetDirectoryName( recordingFileName ), "LatestRecordingSnapShot.jpg" );
        if( System.IO.File.Exists( snapShotFileName ) )
        {
          // The edited image is saved to a side file first, because GDI+ keeps the source file
          // locked while the Image is open.
          string snapShotFileSaveTemp = snapShotFileName + ".save";
          bool bSnapShotFileUpdatedOk = false;
          using( Image snapShotFile = Image.FromFile( snapShotFileName ) )
          {
            // Image.GetPropertyItem throws when the image lacks this property id. The outer catch
            // then logs it and the method returns false.
            PropertyItem dtOriginal = snapShotFile.GetPropertyItem( 0x9286 );
            if( null != dtOriginal )
            {
              // Only a non-empty value is extended, so a zero-length property leaves the snapshot
              // untouched.
              int iCharInfoFromOriginal = dtOriginal.Len;
              if( iCharInfoFromOriginal > 0 )
              {
                Byte[] oldValue = dtOriginal.Value;
                // The text is appended after the existing bytes, e.g. 2 seconds of motion adds
                // "\r\nAmountOfMotion100NS:20000000".
                Byte[] additionalValue = System.Text.Encoding.UTF8.GetBytes( string.Format( CultureInfo.InvariantCulture, "\r\nAmountOfMotion100NS:{0}", amountOfMotion.Ticks ) );
                Byte[] valueNew = new Byte[oldValue.Length + additionalValue.Length];
                System.Buffer.BlockCopy( oldValue, 0, valueNew, 0, oldValue.Length );
                System.Buffer.BlockCopy( additionalValue, 0, valueNew, oldValue.Length, additionalValue.Length );

                dtOriginal.Value = valueNew;
                // Len must match the new byte count or the saved property would be truncated.
                dtOriginal.Len = ( valueNew.Length );
                snapShotFile.SetPropertyItem( dtOriginal );
                snapShotFile.Save( snapShotFileSaveTemp );
                bSnapShotFileUpdatedOk = true;
              }
            }
          }   // using releases snapShotFile, allowing File.Replace to work

          // File.Replace swaps the saved copy over the original only after the image was disposed,
          // and ignores metadata merge errors.
          if( bSnapShotFileUpdatedOk )
          {
            System.IO.File.Replace( snapShotFileSaveTemp, snapShotFileName, null, true );
          }
        } 
        // Success is reported even when no snapshot exists or the property was empty.
        return true;

      }
      catch( Exception e )
      {
        G.EvrotecEventLog.Write( LogLevel.Warning, string.Format( CultureInfo.InvariantCulture, "{0}.{1}: Unexpected exception: {2}", MethodInfo.GetCurrentMethod().DeclaringType.FullName, MethodInfo.GetCurrentMethod().Name, e ) );
      }
      return false;
    }

    /// <summary>
    /// Empties the stats history. Every slot is marked invalid with a tick count of
    /// UInt32.MaxValue, and the newest index goes back to -1 so the next sample lands in slot 0.
    /// </summary>
    public void ResetTimeAveragedStats()
    {
      m_s8NumStatsInAverage = 0;
      m_s8ConnectionStats_MostRecentIndex = -1;
      for( sbyte s8II = 0; s8II < C.k_GraphStats_History_Num_Entries; s8II++ )
      {
        m_GraphStats[s8II].u32TickCount = UInt32.MaxValue;  // flag invalid entry
      }
    }

    /// <summary>
    /// Stores each graph stats sample in a ring buffer of C.k_GraphStats_History_Num_Entries slots.
    /// It builds an aligned text table of incremental and averaged rates and raises
    /// OnCameraStatsUpdate with it.
    /// </summary>
    private void UpdateStatsPropertyPage_Connection( WL_GRAPH_STATS Stats )
    {
      // The first call after stats start being displayed clears old history, so averages use only
      // fresh samples.
      if( false == m_bStatsBeingDisplayed )
      {
        m_bStatsBeingDisplayed = true;
        ResetTimeAveragedStats();
      }

      sbyte s8II, s8JJ;
      sbyte s8Least_Recent_Stats_Index;
      
      // Keeps the previous newest slot, or -1 after a reset, for the since-last-sample figures.
      s8Least_Recent_Stats_Index = m_s8ConnectionStats_MostRecentIndex;
      // Advances the newest index and wraps to 0 after the last slot.
      if( m_s8ConnectionStats_MostRecentIndex < (C.k_GraphStats_History_Num_Entries-1) )
      {
        m_s8ConnectionStats_MostRecentIndex++;
      }
      else
      {
        m_s8ConnectionStats_MostRecentIndex = 0;
      }

      m_s8NumStatsInAverage = 0;
      // Starting one past the new slot, invalid slots are skipped to find the oldest valid sample.
      // With 4 slots, slots 0 and 1 valid and slot 2 now newest, slot 3 is skipped and s8II stops
      // at 0.
      s8II = (sbyte)(m_s8ConnectionStats_MostRecentIndex + 1);
      if( s8II > ( C.k_GraphStats_History_Num_Entries - 1 ) )
      {
        s8II = 0;
      }
      while( m_GraphStats[s8II].u32TickCount == UInt32.MaxValue && m_s8NumStatsInAverage <= C.k_GraphStats_History_Num_Entries )
      {
        m_s8NumStatsInAverage++;
        s8II++;
        if( s8II > (C.k_GraphStats_History_Num_Entries - 1) )
        {
          s8II = 0;
        }
      }

      // store the new entry
      m_GraphStats[m_s8ConnectionStats_MostRecentIndex] = Stats;
      
      UInt32 u32_Now_vs_Last_Stats_Diff_In_Frames = 0;
      Int64 s64_Now_vs_Last_Stats_Diff_In_Bytes = 0;
      float fFramesPerSec_Now_vs_Last = 0.0f;
      float fAveFramesPerSec = 0.0f;
      UInt32 u32_Now_Vs_Ave_Stats_KBitsPerSec = 0;
      UInt32 u32_Now_Vs_Ave_Stats_KBitsPerSec_Diff = 0;
      // Since-last-sample figures need a previous sample. Tick counts are milliseconds, so 30
      // frames over 2000 ms gives 15.0 fps.
      if( s8Least_Recent_Stats_Index >= 0 )
      {
        u32_Now_vs_Last_Stats_Diff_In_Frames = (Stats.u32FrameCount) - m_GraphStats[s8Least_Recent_Stats_Index].u32FrameCount;
        s64_Now_vs_Last_Stats_Diff_In_Bytes = (Stats.s64ByteCount - m_GraphStats[s8Least_Recent_Stats_Index].s64ByteCount);
        
        UInt32 u32DiffTicks = Stats.u32TickCount - m_GraphStats[s8Least_Recent_Stats_Index].u32TickCount;
        if( u32DiffTicks > 0 )
        {
          fFramesPerSec_Now_vs_Last = 1000.0f * ((float)u32_Now_vs_Last_Stats_Diff_In_Frames / (float)u32DiffTicks);
        }
        u32_Now_Vs_Ave_Stats_KBitsPerSec = (UInt32)s64_Now_vs_Last_Stats_Diff_In_Bytes * 8 / 1000;
      }
      // The average spans from the oldest valid sample found above to the new one.
      if( s8II >= 0 )
      {
        UInt32 u32_Now_vs_Ave_Stats_Diff_In_Frames = (Stats.u32FrameCount) - m_GraphStats[s8II].u32FrameCount;
        UInt32 u32_Now_vs_Ave_Stats_Diff_In_ms = Stats.u32TickCount - m_GraphStats[s8II].u32TickCount;
        Int64 s64_Now_vs_Ave_Stats_Diff_In_Bytes = (Stats.s64ByteCount - m_GraphStats[s8II].s64ByteCount);
        if( u32_Now_vs_Ave_Stats_Diff_In_ms > 0 )
        {
          fAveFramesPerSec = 1000.0f * ((float)u32_Now_vs_Ave_Stats_Diff_In_Frames / (float)u32_Now_vs_Ave_Stats_Diff_In_ms);
        }

        u32_Now_Vs_Ave_Stats_KBitsPerSec_Diff = (UInt32)s64_Now_vs_Ave_Stats_Diff_In_Bytes * 8 / 10000;
      }

      // Connection times are converted from millisecond ticks to seconds.
      float fSecondsStreaming_ThisConnection = ( (float)Stats.u32TickCount - (float)Stats.u32TicksAtCurrentConnect ) / 1000.0f;
      float fSecondsStreaming_Total_History = ( (float)Stats.u32TickCount - (float)Stats.u32TicksAtFirstConnect ) / 1000.0f;

      // if the ave framerate is over 100, the FPS is too low, or frames were not coming in, probably startup condition, and the sample average stats are irrelevant (from previous data).
      if( fAveFramesPerSec > (float)100.0 )
      {
        fAveFramesPerSec = fFramesPerSec_Now_vs_Last;
      }

      // Right shift by 10 converts bytes to KB of 1024. The first value uses the byte difference
      // from the previous sample.
      Int64 cummulativeRecvedKBytesThisConn = s64_Now_vs_Last_Stats_Diff_In_Bytes >> 10;
      Int64 cummulativeRecvedKBytesTotalHistory = Stats.s64ByteCount >> 10;

      // The widest label length is computed once and cached. Resetting it to 0 in the catch below
      // forces it to be computed again.
      if( m_s32StatsStrings_MaxLength == 0 )
      {
        if( Properties.Resources.Camera_Stats_FramesSecIncrAve.Length > m_s32StatsStrings_MaxLength ) m_s32StatsStrings_MaxLength = Properties.Resources.Camera_Stats_FramesSecIncrAve.Length;
        if( Properties.Resources.Camera_Stats_BitrateKbpsIncrAve.Length > m_s32StatsStrings_MaxLength ) m_s32StatsStrings_MaxLength = Properties.Resources.Camera_Stats_BitrateKbpsIncrAve.Length;
        if( Properties.Resources.Camera_Stats_RcvDFramesIncrTot.Length > m_s32StatsStrings_MaxLength ) m_s32StatsStrings_MaxLength = Properties.Resources.Camera_Stats_RcvDFramesIncrTot.Length;
        if( Properties.Resources.Camera_Stats_RcvDKBytesIncrTot.Length > m_s32StatsStrings_MaxLength ) m_s32StatsStrings_MaxLength = Properties.Resources.Camera_Stats_RcvDKBytesIncrTot.Length;
        if( Properties.Resources.Camera_Stats_RcvDKeyFramesTot.Length > m_s32StatsStrings_MaxLength ) m_s32StatsStrings_MaxLength = Properties.Resources.Camera_Stats_RcvDKeyFramesTot.Length;
        if( Properties.Resources.Camera_Stats_ConnTimeSecThisTot.Length > m_s32StatsStrings_MaxLength ) m_s32StatsStrings_MaxLength = Properties.Resources.Camera_Stats_ConnTimeSecThisTot.Length;
        if( Properties.Resources.Camera_Stats_MaxFrameSize.Length > m_s32StatsStrings_MaxLength ) m_s32StatsStrings_MaxLength = Properties.Resources.Camera_Stats_MaxFrameSize.Length;
        if( Properties.Resources.Camera_Stats_MissedFrames.Length > m_s32StatsStrings_MaxLength ) m_s32StatsStrings_MaxLength = Properties.Resources.Camera_Stats_MissedFrames.Length;
        if( Properties.Resources.Camera_Stats_FramesInCameraQueue.Length > m_s32StatsStrings_MaxLength ) m_s32StatsStrings_MaxLength = Properties.Resources.Camera_Stats_FramesInCameraQueue.Length;
      }
      // Each label is padded with spaces to this width so the values line up in a second column.
      int s32LeftColWidth = m_s32StatsStrings_MaxLength + 2;   // two spaces
      StringBuilder sb = new StringBuilder();
      {
        string s = null;
        try
        {
          s = Properties.Resources.Camera_Stats_FramesSecIncrAve;
          sb.Append( s );
          // A negative padding count makes new String throw, which lands in the catch below and
          // leaves the table partly built.
          sb.Append( new String( ' ', s32LeftColWidth - s.Length ) );
          sb.Append( fFramesPerSec_Now_vs_Last.ToString( "f1", CultureInfo.CurrentCulture ) );
          sb.Append( "/" );
          sb.Append( fAveFramesPerSec.ToString( "f1", CultureInfo.CurrentCulture ) );
          sb.Append( System.Environment.NewLine );

          s = Properties.Resources.Camera_Stats_BitrateKbpsIncrAve;
          sb.Append( s );
          sb.Append( new String( ' ', s32LeftColWidth - s.Length ) );
          sb.Append( u32_Now_Vs_Ave_Stats_KBitsPerSec.ToString( "n0", CultureInfo.CurrentCulture ) );
          sb.Append( "/" );
          sb.Append( u32_Now_Vs_Ave_Stats_KBitsPerSec_Diff.ToString( "n0", CultureInfo.CurrentCulture ) );
          sb.Append( System.Environment.NewLine );

          s = Properties.Resources.Camera_Stats_RcvDFramesIncrTot;
          sb.Append( s );
          sb.Append( new String( ' ', s32LeftColWidth - s.Length ) );
          sb.Append( u32_Now_vs_Last_Stats_Diff_In_Frames.ToString( "n0", CultureInfo.CurrentCulture ) );
          sb.Append( "/" );
          sb.Append( Stats.u32FrameCount.ToString( "n0", CultureInfo.CurrentCulture ) );
          sb.Append( System.Environment.NewLine );

          s = Properties.Resources.Camera_Stats_RcvDKBytesIncrTot;
          sb.Append( s );
          sb.Append( new String( ' ', s32LeftColWidth - s.Length ) );
          sb.Append( cummulativeRecvedKBytesThisConn.ToString( "n0", CultureInfo.CurrentCulture )  );
          sb.Append( "/" );
          sb.Append( cummulativeRecvedKBytesTotalHistory.ToString( "n0", CultureInfo.CurrentCulture ) );
          sb.Append( System.Environment.NewLine );

          s = Properties.Resources.Camera_Stats_RcvDKeyFramesTot;
          sb.Append( s );
          sb.Append( new String( ' ', s32LeftColWidth - s.Length ) );
          sb.Append( Stats.u32KeyFrameCount.ToString( "n0", CultureInfo.CurrentCulture ) );
          sb.Append( System.Environment.NewLine );

          s = Properties.Resources.Camera_Stats_ConnTimeSecThisTot;
          sb.Append( s );
          sb.Append( new String( ' ', s32LeftColWidth - s.Length ) );
          sb.Append( fSecondsStreaming_ThisConnection.ToString( "f0", CultureInfo.CurrentCulture ) );
          sb.Append( "/" );
          sb.Append( fSecondsStreaming_Total_History.ToString( "f0", CultureInfo.CurrentCulture ) );
          sb.Append( System.Environment.NewLine );

          s = Properties.Resources.Camera_Stats_MaxFrameSize;
          sb.Append( s );
          sb.Append( new String( ' ', s32LeftColWidth - s.Length ) );
          sb.Append( Stats.u32MaxFrameSize.ToString( "n0", CultureInfo.CurrentCulture ) );
          sb.Append( System.Environment.NewLine );

          s = Properties.Resources.Camera_Stats_MissedFrames;
          sb.Append( s );
          sb.Append( new String( ' ', s32LeftColWidth - s.Length ) );
          sb.Append( Stats.u32MissedFrameCount.ToString( "n0", CultureInfo.CurrentCulture ) );
          sb.Append( System.Environment.NewLine );

          // The camera-queue row appears only for frame header versions above 1.
          if( m_u8FrameHeaderVersion > 1 )
          {
            s = Properties.Resources.Camera_Stats_FramesInCameraQueue;
            sb.Append( s );
            sb.Append( new String( ' ', s32LeftColWidth - s.Length ) );
            sb.Append( Stats.u32FramesInCameraQueue.ToString( "n0", CultureInfo.CurrentCulture ) );
            sb.Append( System.Environment.NewLine );
          }
        }
        catch( Exception )
        {
          G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "m_s32StatsStrings_MaxLength={0}, s32LeftColWidth={1}, s.Length={2}", m_s32StatsStrings_MaxLength, s32LeftColWidth, s.Length ), true );
          // Clearing the cached width makes the next call re-measure the label strings.
          m_s32StatsStrings_MaxLength = 0;
        }
      }


      // The text, possibly partial after an exception, is delivered to listeners asynchronously.
      EventHelper.FireEventAsync( OnCameraStatsUpdate, this, new CamStatsEventArgs( sb.ToString() ), G.EvrotecEventLog );
    }

    /// <summary>
    /// Combines the live-view flags into one bit set. DetectedAndReady and DetectedButDisabled are
    /// exclusive, since both come from the same UPnP state.
    /// </summary>
    public CCamera.LiveGuiStateBits GetLiveGuiState()
    {
      CCamera.LiveGuiStateBits aResult = CCamera.LiveGuiStateBits.Clear;
      if( bEnabled_Live )
      {
        aResult |= CCamera.LiveGuiStateBits.Enabled;
      }
      if( m_UPnPState == _UPnPState.DetectedAndReady )
      {
        aResult |= CCamera.LiveGuiStateBits.DetectedAndReady;
      }
      if( m_UPnPState == _UPnPState.DetectedButDisabled )
      {
        aResult |= CCamera.LiveGuiStateBits.DetectedButDisabled;
      }
      if( m_bStreamingActive )
      {
        aResult |= CCamera.LiveGuiStateBits.GraphActiveLive;
      }
      if( bRecordingActive )
      {
        aResult |= CCamera.LiveGuiStateBits.RecordingActive;
      }
      if( m_bEmailNotificationsEnabled )
      {
        aResult |= CCamera.LiveGuiStateBits.EmailNotificationEnabled;
      }
      return aResult;
    }

    /// <summary>
    /// The live view is updated on every tick. Playback is updated only in Search mode, with
    /// playback enabled and not corrupt, and only when a window is attached.
    /// </summary>
    public void Timer_Update( DateTime dtNow, byte u8TicksThisMinute )
    {
      Timer_Update_Live( dtNow, u8TicksThisMinute );

      if( G.MainForm.DvssMode == DvssModes.Search 
        && bEnabledAndNotCorrupt_Playback
        && m_MyWindow != null
        )
      {
        // Playback advances by one step per timer tick.
        TimerUpdate_Playback( 1 );
      }
    }
  }
}
