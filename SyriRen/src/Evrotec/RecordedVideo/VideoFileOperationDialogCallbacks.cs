using System;
using System.Collections.Generic;
using System.Threading;
using System.Security.Permissions;
using System.Security.Principal;
using System.Globalization;

using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.RecordedVideo;

namespace SyriRen.Evrotec.RecordedVideo
{
  #region VideoFileOperationDialog_RebuildSegmentsIndexProgressCallback
  // ********************************************************************************
  //
  /// <summary>
  /// The progess bar shown while rebuilding the segment index files.
  /// </summary>
  public class VideoFileOperationDialog_RebuildSegmentsIndexProgressCallback : IRebuildVideoSegmentsIndexProgress
  {
    //
    // Constants.
    //
    /// <summary> Base percent work is done by starting rebuild. </summary>
    protected const long startupWorkPercent = 1;
    /// <summary> Base percent work is done by leaving rebuild. </summary>
    protected const long finishWorkPercent = 100;
    //
    // Public members.
    //
    /// <summary> Count of files we've worked on. </summary>
    public long FilesProcessed { get { return m_filesProcessed; } }
    /// <summary> Where we write our output indication. </summary>
    public VideoFileOperationDialog VideoFileOperationDlog;
    //
    // Protected members.
    //
    /// <summary> Number of cameras to rebuild. Initial value for progess calculation. </summary>
    protected long m_totalCameraCount = 1;
    /// <summary> Count of files processed so far. </summary>
    protected long m_filesProcessed;
    /// <summary> Date and time we last updated the GUI. </summary>
    protected DateTime m_lastUpdateToGui = DateTime.MinValue;
    /// <summary> Count of cameras we've finished rebuilding. </summary>
    protected int m_camerasProcessed;
    /// <summary> First day of the segment list we're rebuilding. </summary>
    protected DateTime m_startTime;
    /// <summary> Total time the log represents. Calculated after rebuilding the first day's worth of segments. </summary>
    protected TimeSpan m_totalDiffTime;
    /// <summary> Time the current camera's log represents. </summary>
    protected TimeSpan m_cameraDiffTime;
    /// <summary> Flag that we're at the first day of the segment list we're rebuilding. </summary>
    protected bool m_isFirstDay = true;
    /// <summary> Percent of work done since starting rebuilding segment lists. </summary>
    protected long m_workDone;
    /// <summary> Initial percent work is done by starting rebuild. </summary>
    protected long m_startupWorkPercent = startupWorkPercent;
    /// <summary> Progress dialogue's display string. </summary>
    protected string progressText;
    /// <summary> Progress dialogue's display string. </summary>
    protected string cameraText;
    /// <summary> Lock flag to make rebuilding thread safe. </summary>
    protected object m_lock = new object();
    //
    // Constructors and destructors.
    //
    public VideoFileOperationDialog_RebuildSegmentsIndexProgressCallback(int cameraCount, int cameraIndex)
    {
      m_totalCameraCount = cameraCount;
      m_camerasProcessed = cameraIndex;
    } // VideoFileOperationDialog_RebuildSegmentsIndexProgressCallback.
    //
    // Public methods.
    //
    #region Public methods.
    /// <summary>
    /// Called before rebuilding segment index files.
    /// </summary>
    /// <param name="cancel">true if we should stop rebuilding.</param>
    public void OnBeginRebuild(
      ref Boolean cancel)
    {
      cancel = VideoFileOperationDlog.CancelWorkerThread;
      if (!cancel && VideoFileOperationDlog.IsHandleCreated && VideoFileOperationDlog.Visible)
      {
        VideoFileOperationDlog.Invoke(new VideoFileOperationDialog.OnProgressMessageEventHandler(VideoFileOperationDlog.OnProgress_Message), new Object[] {
          m_workDone, finishWorkPercent, Resources.VideoFileManager_RebuildingSegmentList,
          Resources.VideoFileOperationDialog_BeginningCameraSegmentListRebuild });
      }
    } // OnBeginRebuild.

    /// <summary>
    /// Called when we've discovered segment index files to load.
    /// </summary>
    /// <param name="activeCameraCount">Count of actually existing camera directories.</param>
    /// <param name="inactiveCameraCount">Count of not actually existing camera directories.</param>
    /// <param name="cancel">true if we should stop processing files (usually because user wants to quit).</param>
    public void OnDiscoveredCamerasToRebuild(
      Int32 activeCameraCount,
      Int32 inactiveCameraCount,
      ref Boolean cancel)
    {
      cancel = VideoFileOperationDlog.CancelWorkerThread;
      if (!cancel && VideoFileOperationDlog.IsHandleCreated && VideoFileOperationDlog.Visible)
      {        
        lock (m_lock)
        {
          m_totalCameraCount = activeCameraCount + inactiveCameraCount;
        }
        String cameraText = String.Format(CultureInfo.CurrentCulture,
          Resources.VideoFileOperationDialog_Discovered0FilesToProcessFor1Cameras_Format, m_totalCameraCount, activeCameraCount);
        VideoFileOperationDlog.Invoke(new VideoFileOperationDialog.OnProgressMessageEventHandler(VideoFileOperationDlog.OnProgress_Message), new Object[] {
          m_workDone, finishWorkPercent, Resources.VideoFileManager_RebuildingSegmentList, cameraText });
      }
    } // OnDiscoveredCamerasToRebuild.

    /// <summary>
    /// Called after finishing rebuilding segment index files.
    /// </summary>
    public void OnEndRebuild()
    {
      if (!VideoFileOperationDlog.CancelWorkerThread && VideoFileOperationDlog.IsHandleCreated && VideoFileOperationDlog.Visible)
      {
        VideoFileOperationDlog.Invoke(new VideoFileOperationDialog.OnProgressMessageEventHandler(VideoFileOperationDlog.OnProgress_Message), new Object[] {
          finishWorkPercent, finishWorkPercent, Resources.VideoFileManager_RebuildingSegmentList,
          Resources.VideoFileOperationDialog_FinishedRebuildingSegmentListsForCurrentCameras });
      }
    } // OnEndRebuild.
    
    /// <summary>
    /// Called after starting rebuilding a particular camera's mts segment index file.
    /// </summary>
    /// <param name="camera">Camera whose segments we're rebuilding.</param>
    /// <param name="cancel">true if we should stop loading segments.</param>
    public void OnBeginCameraRebuild(
      CCamera camera,
      DateTime startTimeMinInclusive,
      DateTime startTimeMaxInclusive,
      ref Boolean cancel)
    {
      m_workDone = (Int64) ((m_camerasProcessed * 100.0d) / m_totalCameraCount);
      cancel = VideoFileOperationDlog.CancelWorkerThread;
      if (!cancel && VideoFileOperationDlog.IsHandleCreated && VideoFileOperationDlog.Visible)
      {
        String progressText;
        progressText = String.Format(CultureInfo.CurrentCulture,
            Resources.VideoFileOperationDialog_CameraProgress, camera.strCamNameNotNullOrEmpty,
            camera.strMacAddress_Camera, m_camerasProcessed + 1, m_totalCameraCount);
        VideoFileOperationDlog.Invoke(new VideoFileOperationDialog.OnProgressMessageEventHandler(VideoFileOperationDlog.OnProgress_Message),
          new Object[] {
            m_workDone, finishWorkPercent, progressText, Resources.VideoFileOperationDialog_BeginningCameraSegmentListRebuild });
      }
    } // OnBeginCameraRebuild.

    /// <summary>
    /// Called when we've opened a camera segment video file for a day.
    /// </summary>
    /// <param name="camera">Camera whose segment file we found.</param>
    /// <param name="dayDate">Date of the file day we found.</param>
    /// <param name="filesForDay">Count of segment files in the day directory.</param>
    public void OnCameraFilesForDayProcessed(CCamera camera, DateTime dayDate, int filesForDay)
    {
      m_filesProcessed += filesForDay;
      if (!VideoFileOperationDlog.CancelWorkerThread)
      {
        // The first day of recordings is our timeline base line.
        if (m_isFirstDay)
        {
          m_isFirstDay = false;
          m_startTime = dayDate;
          // Calculate the base totals when we start recording the first day.
          m_totalDiffTime = DateTime.Now - m_startTime;
          m_cameraDiffTime = TimeSpan.MinValue;
        }
        // Only update the gui ever 200 milliseconds.
        if ((DateTime.Now - m_lastUpdateToGui).TotalMilliseconds > 200)
        {
          m_cameraDiffTime = dayDate - m_startTime;
          Int64 extraWorkDone = (Int64) ((100.0f * m_cameraDiffTime.TotalDays) / (m_totalCameraCount * m_totalDiffTime.TotalDays));
          Int64 basicWorkDone = (Int64) ((100.0d * m_camerasProcessed) / m_totalCameraCount);
          m_workDone = basicWorkDone + extraWorkDone;
          if (m_workDone > finishWorkPercent)
          {
            m_workDone = finishWorkPercent;
          }
          String progressText = String.Format(CultureInfo.CurrentCulture,
            Resources.VideoFileOperationDialog_CameraProgress, camera.strCamNameNotNullOrEmpty,
            camera.strMacAddress_Camera, m_camerasProcessed + 1, m_totalCameraCount);
          String cameraText = String.Format(CultureInfo.CurrentCulture,
            Resources.VideoFileOperationDialog_RebuiltVideoForDay, dayDate);
          if (!VideoFileOperationDlog.CancelWorkerThread && VideoFileOperationDlog.IsHandleCreated && VideoFileOperationDlog.Visible)
          {
            VideoFileOperationDlog.BeginInvoke(new VideoFileOperationDialog.OnProgressMessageEventHandler(VideoFileOperationDlog.OnProgress_Message), new Object[] {
              m_workDone, finishWorkPercent, progressText, cameraText });
          }
          m_lastUpdateToGui = DateTime.Now;
        }
      }
    } // OnCameraFilesForDayProcessed.

    /// <summary>
    /// Called after finishing rebuilding a particular camera's mts segment index file.
    /// </summary>
    /// <param name="camera">Camera whose segments we're saving.</param>
    public void OnEndCameraRebuild(CCamera camera)
    {
      lock (m_lock)
      {
        m_camerasProcessed++;
      }
      m_isFirstDay = true;
    } // OnEndCameraRebuild.
    #endregion
  } // VideoFileOperationDialog_RebuildSegmentsIndexProgressCallback.
  #endregion
  #region VideoFileOperationDialog_SaveCameraIndexFileProgressCallback
  // ********************************************************************************
  //
  /// <summary>
  /// The progess bar shown while saving the recorded video segments index file.
  /// </summary>
  public class VideoFileOperationDialog_SaveCameraIndexFileProgressCallback : ISaveSegmentsIndexProgress
  {
    //
    // Constants.
    //
    /// <summary> Initial percent work is done by save routine starting. </summary>
    protected const Int64 startupWorkPercent = 3;
    /// <summary> Percent work is done by save routine ending. </summary>
    protected const Int64 finishWorkPercent = 100;
    //
    // Public members.
    //
    /// <summary> Count of files we've worked on. </summary>
    public long FilesProcessed { get { return m_filesProcessed; } }
    /// <summary> Where we write our output indication. </summary>
    public VideoFileOperationDialog VideoFileOperationDlog;
    //
    // Protected members.
    //
    /// <summary> Number of camera file directories. Initial value for progess calculation. </summary>
    protected long m_totalFileCount = 1;
    /// <summary> Number of cameras to save. </summary>
    protected int m_activeCameraCount;
    /// <summary> Count of files we've processed. </summary>
    protected long m_filesProcessed;
    /// <summary> Total count of cameras. </summary>
    protected int m_totalCameraCount = 1;
    /// <summary> Date and time we last updated the GUI. </summary>
    protected DateTime m_lastUpdateToGui = DateTime.MinValue;
    /// <summary> Count of cameras we've finished processing. </summary>
    protected int m_camerasProcessed;
    /// <summary> Count of files processed for the current camera. </summary>
    protected int m_cameraFilesProcessed;
    /// <summary> Percent of work done since starting saving the segments index files. </summary>
    protected Int64 m_workDone;
    /// <summary> Initial percent work is done by save routine starting. </summary>
    protected Int64 m_startupWorkPercent = startupWorkPercent;
    /// <summary> Lock flag to make saving thread safe. </summary>
    protected object m_lock = new object();
    //
    // Constructors and destructors.
    //
    public VideoFileOperationDialog_SaveCameraIndexFileProgressCallback(int cameraCount, int cameraNumber)
    {
      m_totalCameraCount = cameraCount;
      m_camerasProcessed = cameraNumber;
    } // VideoFileOperationDialog_SaveCameraIndexFileProgressCallback.

    //
    // Public methods.
    //
    #region Public methods.
    /// <summary>
    /// Called before saving segments index files.
    /// </summary>
    /// <param name="cancel">true if we should stop saving.</param>
    public void OnBeginSave(ref bool cancel)
    {
      cancel = VideoFileOperationDlog.CancelWorkerThread;
      if (!cancel && VideoFileOperationDlog.IsHandleCreated && VideoFileOperationDlog.Visible)
      {
        VideoFileOperationDlog.Invoke(new VideoFileOperationDialog.OnProgressMessageEventHandler(VideoFileOperationDlog.OnProgress_Message), 
          new Object[] { 0, finishWorkPercent, "", Resources.VideoFileOperationDialog_BeginningSegmentIndexFileSave });
      }
    } // OnBeginSave.

    /// <summary>
    /// Called when we've discovered segment index files to save.
    /// </summary>
    /// <param name="activeCameraCount">Count of actually existing camera directories.</param>
    /// <param name="inactiveCameraCount">Count of not actually existing camera directories.</param>
    /// <param name="totalFileCount">Count of segment files in all cameras' directories.</param>
    /// <param name="cancel">true if we should stop processing files (usually because user wants to quit).</param>
    public void OnDiscoveredSegmentsIndexesToSave(
      Int32 activeCameraCount,
      Int32 inactiveCameraCount,
      long totalFileCount,
      ref Boolean cancel)
    {
      cancel = VideoFileOperationDlog.CancelWorkerThread;
      if (!cancel && VideoFileOperationDlog.IsHandleCreated && VideoFileOperationDlog.Visible)
      {        
        lock (m_lock)
        {
          m_activeCameraCount = activeCameraCount;
          m_totalCameraCount = activeCameraCount + inactiveCameraCount;
        }
        String cameraText = String.Empty;
        if (totalFileCount > 0)
        {
          cameraText = String.Format(CultureInfo.CurrentCulture,
            Resources.VideoFileOperationDialog_Discovered0FilesToProcessFor1Cameras_Format, totalFileCount, activeCameraCount);
        }
        VideoFileOperationDlog.Invoke(new VideoFileOperationDialog.OnProgressMessageEventHandler(VideoFileOperationDlog.OnProgress_Message), new Object[] {
          startupWorkPercent, finishWorkPercent, " ", cameraText });
      }
    } // OnDiscoveredSegmentsIndexesToSave.

    /// <summary>
    /// Called after saving segments index files.
    /// </summary>
    public void OnEndSave()
    {
      if (!VideoFileOperationDlog.CancelWorkerThread && VideoFileOperationDlog.IsHandleCreated && VideoFileOperationDlog.Visible)
      {
        VideoFileOperationDlog.Invoke(new VideoFileOperationDialog.OnProgressMessageEventHandler(VideoFileOperationDlog.OnProgress_Message), new Object[] {
          finishWorkPercent, finishWorkPercent, "", Resources.VideoFileOperationDialog_FinishedSavingIndexFilesForCurrentCameras });
      }
    } // OnEndSave.
    
    /// <summary>
    /// Called before saving a particular camera's segments index file.
    /// </summary>
    /// <param name="camera">Camera whose segments index file we are saving.</param>
    /// <param name="totalSegmentCount">Total number of segments we'll be saving.</param>
    public void OnBeginCameraSegmentsIndexSave(
      CCamera camera,
      long totalSegmentCount,
      ref bool cancel)
    {
      m_cameraFilesProcessed = 0;
      cancel = VideoFileOperationDlog.CancelWorkerThread;
    } // OnBeginCameraSegmentsIndexSave.

    /// <summary>
    /// Called after finding the next segments index file.
    /// </summary>
    /// <param name="camera">Camera whose segments we're saving.</param>
    /// <param name="fileCount">Count of files we've found for this segment index file.</param>
    /// <param name="cancel">'true' if something is trying to stop our work.</param>
    public void OnSegmentsIndexFound(
      CCamera camera,
      long fileCount,
      ref bool cancel)
    {
      m_filesProcessed++;
      m_cameraFilesProcessed++;
      m_totalFileCount += fileCount;
      cancel = VideoFileOperationDlog.CancelWorkerThread;
      if (!cancel)
      {
        // Only update the gui ever 200 milliseconds.
        if ((DateTime.Now - m_lastUpdateToGui).TotalMilliseconds > 200)
        {
          Int64 extraWorkDone = (Int64) (97.0d * (m_filesProcessed * 1.0d / m_totalFileCount));
          Int64 percentDone = startupWorkPercent + extraWorkDone;
          if (percentDone > finishWorkPercent)
          {
            percentDone = finishWorkPercent;
          }
          String progressText = String.Format(CultureInfo.CurrentCulture,
            Resources.LongCameraNameFromCameraNumber, camera.s8CameraNumber);
          String camIndexText;
          if (m_cameraFilesProcessed == fileCount)
          {
            camIndexText = String.Format(CultureInfo.CurrentCulture,
              Resources.VideoFileOperationDialog_0of1FilesProcessed_Format, m_cameraFilesProcessed, 
              fileCount, m_filesProcessed, m_totalFileCount);
          }
          else
          {
            camIndexText = String.Format(CultureInfo.CurrentCulture,
              Resources.VideoFileOperationDialog_0of1FilesForCamera234FilesTotalProcessed_Format, m_cameraFilesProcessed,
              fileCount, m_filesProcessed, m_totalFileCount);
          }
          cancel = VideoFileOperationDlog.CancelWorkerThread;
          if (!cancel && VideoFileOperationDlog.IsHandleCreated && VideoFileOperationDlog.Visible)
          {
            VideoFileOperationDlog.BeginInvoke(new VideoFileOperationDialog.OnProgressMessageEventHandler(VideoFileOperationDlog.OnProgress_Message),
              new Object[] { percentDone, finishWorkPercent, progressText, camIndexText });
          }
          m_lastUpdateToGui = DateTime.Now;
        }
      }
    } // OnSegmentsIndexFound.

    /// <summary>
    /// Called after saving a particular camera's segment index file.
    /// </summary>
    /// <param name="camera">Camera whose segments we're saving.</param>
    /// <param name="segmentsSavedCount">Count of segments saved in the camera's segment index file.</param>
    public void OnEndCameraSegmentsIndexSave(CCamera camera, long segmentsSavedCount)
    {
      lock (m_lock)
      {
        m_camerasProcessed++;
      }
    } // OnEndCameraSegmentsIndexSave.

    #endregion
  } // VideoFileOperationDialog_SaveCameraIndexFileProgressCallback.
  #endregion
  #region VideoFileOperationDialog_LoadSegmentsIndexFileProgressCallback
  // ********************************************************************************
  //
  /// <summary>
  /// The progess bar shown while loading the recorded video segments index file.
  /// </summary>
  public class VideoFileOperationDialog_LoadSegmentsIndexFileProgressCallback : ILoadSegmentsIndexProgress
  {
    //
    // Constants.
    //
    /// <summary> Initial percent work is done by load routine starting. </summary>
    protected const Int64 startupWorkPercent = 3;
    /// <summary> Percent work is done by load routine ending. </summary>
    protected const Int64 finishWorkPercent = 100;
    //
    // Public members.
    //
    /// <summary> Count of lines of routines.ndx files we've worked on. </summary>
    public long LinesProcessed { get { return m_linesProcessed; } }
    /// <summary> Where we write our output indication. </summary>
    public VideoFileOperationDialog VideoFileOperationDlog;
    //
    // Protected members.
    //
    /// <summary> Number of cameras to load. Initial value for progess calculation. </summary>
    protected int m_totalCameraCount = 1;
    /// <summary> Number of actually existing cameras. </summary>
    protected int m_activeCameraCount;
    /// <summary> Count of lines of routines.ndx files we've worked on. </summary>
    protected long m_linesProcessed;
    /// <summary> Total line count to store. </summary>
    protected long m_totalLineCount;
    /// <summary> Number of the camera being loaded. </summary>
    protected int m_cameraNumber;
    /// <summary> Date and time we last updated the GUI. </summary>
    protected DateTime m_lastUpdateToGui = DateTime.MinValue;
    /// <summary> Count of cameras stored so far. </summary>
    protected int m_camerasProcessed;
    /// <summary> Percent of work done since starting storing the segment index files. </summary>
    protected Int64 m_workDone;
    /// <summary> Initial percent work is done by load routine starting. </summary>
    protected Int64 m_startupWorkPercent = startupWorkPercent;
    /// <summary> Lock flag to make storing thread safe. </summary>
    protected object m_lock = new object();
    //
    // Constructors and destructors.
    //
    public VideoFileOperationDialog_LoadSegmentsIndexFileProgressCallback(int cameraCount, int cameraNumber)
    {
      m_totalCameraCount = cameraCount;
      m_cameraNumber = cameraNumber;
    } // VideoFileOperationDialog_LoadSegmentsIndexFileProgressCallback.
    //
    // Public methods.
    //
    #region Public methods.
    /// <summary>
    /// Called before loading segments index files.
    /// </summary>
    /// <param name="cancel">true if we should stop loading.</param>
    public void OnBeginLoad(ref bool cancel)
    {
      cancel = VideoFileOperationDlog.CancelWorkerThread;
      if (!cancel && VideoFileOperationDlog.IsHandleCreated && VideoFileOperationDlog.Visible)
      {
        VideoFileOperationDlog.Invoke(new VideoFileOperationDialog.OnProgressMessageEventHandler(VideoFileOperationDlog.OnProgress_Message), 
          new Object[] { 0, finishWorkPercent, "", Resources.VideoFileOperationDialog_BeginningSegmentIndexFileRestore });
      }
    } // OnBeginLoad.

    /// <summary>
    /// Called when we've discovered segment index files to load.
    /// </summary>
    /// <param name="activeCameraCount">Count of actually existing camera directories.</param>
    /// <param name="inactiveCameraCount">Count of not actually existing camera directories.</param>
    /// <param name="cancel">true if we should stop processing files (usually because user wants to quit).</param>
    public void OnDiscoveredSegmentsIndexesToLoad(
      Int32 activeCameraCount,
      Int32 inactiveCameraCount,
      ref Boolean cancel)
    {
      Int64 totalLineCount = activeCameraCount + inactiveCameraCount;
      cancel = VideoFileOperationDlog.CancelWorkerThread;
      if (!cancel && VideoFileOperationDlog.IsHandleCreated && VideoFileOperationDlog.Visible)
      {        
        lock (m_lock)
        {
          m_activeCameraCount = activeCameraCount;
          m_totalLineCount = totalLineCount;
        }
        String cameraText = "";
        if (totalLineCount > 0)
        {
          cameraText = String.Format(CultureInfo.CurrentCulture,
            Resources.VideoFileOperationDialog_Discovered0FilesToProcessFor1Cameras_Format, totalLineCount, activeCameraCount);
        }
        VideoFileOperationDlog.Invoke(new VideoFileOperationDialog.OnProgressMessageEventHandler(VideoFileOperationDlog.OnProgress_Message),
          new Object[] { 0, finishWorkPercent, "", cameraText });
      }
    } // OnDiscoveredSegmentsIndexesToLoad.

    /// <summary>
    /// Called after storing segments index files.
    /// </summary>
    public void OnEndLoad()
    {
      if (!VideoFileOperationDlog.CancelWorkerThread && VideoFileOperationDlog.IsHandleCreated && VideoFileOperationDlog.Visible)
      {
        VideoFileOperationDlog.Invoke(new VideoFileOperationDialog.OnProgressMessageEventHandler(VideoFileOperationDlog.OnProgress_Message), 
          new Object[] { finishWorkPercent, finishWorkPercent, "", Resources.VideoFileOperationDialog_FinishedSavingIndexFilesForCurrentCameras });
      }
    } // OnEndLoad.
    
    /// <summary>
    /// Called before loading a particular camera's segment index file.
    /// </summary>
    /// <param name="camera">Camera whose segments we're loading.</param>
    public void OnBeginCameraSegmentsIndexLoad(
      CCamera camera,
      ref Boolean cancel)
    {
      cancel = VideoFileOperationDlog.CancelWorkerThread;
    } // OnBeginCameraSegmentsIndexLoad.

    /// <summary>
    /// Called after loading a particular camera's segment index file.
    /// </summary>
    /// <param name="camera">Camera whose segments we're loading.</param>
    public void OnEndCameraSegmentsIndexLoad(CCamera camera)
    {
      lock (m_lock)
      {
        m_camerasProcessed++;
      }
    } // OnEndCameraSegmentsIndexLoad.

    #endregion
  } // VideoFileOperationDialog_LoadSegmentsIndexFileProgressCallback.
  #endregion
  #region VideoFileOperationDialog_DeleteCameraUnprotectedVideoFilesProgressCallback
  // *******************************************************************************
  //
  /// <summary>
  /// The progess bar shown while deleting the unprotected recorded video files.
  /// </summary>
  public class VideoFileOperationDialog_DeleteCameraUnprotectedVideoFilesProgressCallback : IDeleteVideoSegmentsProgress
  {
    //
    // Constants.
    //
    /// <summary> Base percent work is done by starting deletion. </summary>
    protected const int startupWorkPercent = 1;
    /// <summary> Base percent work is done by leaving deletion. </summary>
    protected const int finishWorkPercent = 100;
    //
    // Public members.
    //
    /// <summary> Count of files we've worked on. </summary>
    public long FilesProcessed { get { return m_filesProcessed; } }
    /// <summary> Where we write our output indication. </summary>
    public VideoFileOperationDialog VideoFileOperationDlog;
    /// <summary> Number of camera files to delete. Initial value for progess calculation. </summary>
    protected long m_totalFileCount = 1;
    /// <summary> Number of cameras to delete. Initial value for progess calculation. </summary>
    protected long m_totalCameraCount = 1;
    /// <summary> Lock flag to make deleting thread safe. </summary>
    protected object m_lock = new object();
    /// <summary> Date and time we last updated the GUI. </summary>
    protected DateTime m_lastUpdateToGui = DateTime.MinValue;
    /// <summary> Count of files we've processed. </summary>
    protected long m_filesProcessed;
    /// <summary> Count of cameras we've finished processing. </summary>
    protected int m_camerasProcessed;
    /// <summary> Percent of work done since starting deleting videos. </summary>
    protected long m_workDone = 3;
    /// <summary> Initial percent work is done by starting. </summary>
    protected long m_startupWorkPercent = startupWorkPercent;
    /// <summary> Count of segments to delete. </summary>
    protected int m_segmentsCount = 0;
    /// <summary> Count of segments deleted. </summary>
    protected int m_segmentsDeleted = 0;
    /// <summary> Percent of segments deleted. </summary>
    protected int m_percent = 0;
    
    //
    // Constructors and destructors.
    //
    public VideoFileOperationDialog_DeleteCameraUnprotectedVideoFilesProgressCallback(int totalCameras, int camera)
    {
      m_totalCameraCount = totalCameras;
      m_camerasProcessed = camera;
    } // VideoFileOperationDialog_DeleteCameraUnprotectedVideoFilesProgressCallback.

    #region Public methods.
    /// <summary>
    /// Called before deleting video files.
    /// </summary>
    public void OnBeginDeleteVideoSegments(ref bool cancel)
    {
      cancel = VideoFileOperationDlog.CancelWorkerThread;
      if (!cancel && VideoFileOperationDlog.IsHandleCreated && VideoFileOperationDlog.Visible)
      {
        VideoFileOperationDlog.Invoke(new VideoFileOperationDialog.OnProgressMessageEventHandler(VideoFileOperationDlog.OnProgress_Message),
          new Object[] { m_workDone, finishWorkPercent, Resources.VideoFileOperationDialog_PreparingToDeleteFiles, " " });
        m_totalFileCount = 0;
      }
    } // OnBeginDeleteVideoSegments.
    
    /// <summary>
    /// Called when we've discovered cameras whose video segments we'll be deleting.
    /// </summary>
    /// <param name="activeCameraCount">Count of actually existing camera directories.</param>
    /// <param name="inactiveCameraCount">Count of not actually existing camera directories.</param>
    /// <param name="cancel">true if we should stop processing cameras (usually because user wants to quit).</param>
    public void OnDiscoveredCameras(
      Int32 activeCameraCount,
      Int32 inactiveCameraCount,
      ref Boolean cancel)
    {
      cancel = VideoFileOperationDlog.CancelWorkerThread;
      if (!cancel && VideoFileOperationDlog.IsHandleCreated && VideoFileOperationDlog.Visible)
      {
        lock (m_lock)
        {
        }
        String cameraText = String.Format(CultureInfo.CurrentCulture,
          Resources.VideoFileOperationDialog_Discovered0FilesToProcessFor1Cameras_Format, m_totalCameraCount, activeCameraCount);
        VideoFileOperationDlog.Invoke(new VideoFileOperationDialog.OnProgressMessageEventHandler(VideoFileOperationDlog.OnProgress_Message), 
          new Object[] { m_workDone, finishWorkPercent, Resources.VideoFileManager_Deleting, cameraText });
      }
    } // OnDiscoveredCameras.

    /// <summary>
    /// Called after finishing deleting video files.
    /// </summary>
    public void OnEndDeleteVideoSegments()
    {
      if (!VideoFileOperationDlog.CancelWorkerThread && VideoFileOperationDlog.IsHandleCreated && VideoFileOperationDlog.Visible)
      {
        m_percent = (m_segmentsCount > 0) ? 100 * m_segmentsDeleted / m_segmentsCount : 100;
        String camIndexText = String.Format(CultureInfo.CurrentCulture,
          Resources.VideoFileOperationDialog_0of1Deleted2PctComplete_Format, m_segmentsDeleted, m_segmentsCount, m_percent);
        VideoFileOperationDlog.Invoke(new VideoFileOperationDialog.OnProgressMessageEventHandler(VideoFileOperationDlog.OnProgress_Message), new Object[] {
          finishWorkPercent, finishWorkPercent, Resources.VideoFileManager_Deleting, 
          camIndexText });
      }
    } // OnEndDeleteVideoSegments.
    
    /// <summary>
    /// Called before deleting a particular camera's video segments.
    /// </summary>
    /// <param name="camera">Camera whose segments we're deleting.</param>
    /// <param name="segmentsToDelete">Segments we'll be deleting.</param>
    /// <param name="cancel">true if we should stop deleting segments.</param>
    public void OnBeginCameraDeleteVideoSegments(CCamera camera, List<VideoSegment> segmentsToDelete, ref Boolean cancel)
    {
      cancel = VideoFileOperationDlog.CancelWorkerThread;
      m_segmentsDeleted = 0;
      m_segmentsCount = segmentsToDelete.Count;
      if (!cancel && VideoFileOperationDlog.IsHandleCreated && VideoFileOperationDlog.Visible)
      {
        VideoFileOperationDlog.Invoke(new VideoFileOperationDialog.OnProgressMessageEventHandler(VideoFileOperationDlog.OnProgress_Message),
          new Object[] { 3, finishWorkPercent, camera.strAssignedName, Resources.VideoFileManager_Deleting });
      }
    } // OnBeginCameraDeleteVideoSegments.

    /// <summary>
    /// Called after deleting a particular segment video file.
    /// </summary>
    /// <param name="camera">Camera whose segments we're deleting.</param>
    /// <param name="segment">Seagment we're deleting.</param>
    public void OnVideoSegmentDeleted(CCamera camera, VideoSegment segment)
    {
      m_filesProcessed++;
      m_segmentsDeleted++;
      if (!VideoFileOperationDlog.CancelWorkerThread)
      {
        // Only update the gui ever 200 milliseconds.
        if ((DateTime.Now - m_lastUpdateToGui).TotalMilliseconds > 200)
        {
          m_workDone = startupWorkPercent + (Int64) (99 * ( m_segmentsDeleted * 1.0d / (m_segmentsCount + 1)));
          if (m_workDone > finishWorkPercent)
          {
            m_workDone = finishWorkPercent;
          }
          String progressText = String.Format(CultureInfo.CurrentCulture,
            Resources.VideoFileOperationDialog_CameraProgress, camera.strCamNameNotNullOrEmpty,
            camera.strMacAddress_Camera, m_camerasProcessed + 1, m_totalCameraCount);
          m_percent = (m_segmentsCount > 0) ? 100 * m_segmentsDeleted / m_segmentsCount : 100;
          String camIndexText = String.Format(CultureInfo.CurrentCulture,
            Resources.VideoFileOperationDialog_0of1Deleted2PctComplete_Format, m_segmentsDeleted, m_segmentsCount, m_percent);
          if (!VideoFileOperationDlog.CancelWorkerThread && VideoFileOperationDlog.IsHandleCreated && VideoFileOperationDlog.Visible)
          {
            VideoFileOperationDlog.BeginInvoke(new VideoFileOperationDialog.OnProgressMessageEventHandler(VideoFileOperationDlog.OnProgress_Message),
              new Object[] { m_workDone, finishWorkPercent, progressText, camIndexText });
          }
          m_lastUpdateToGui = DateTime.Now;
        }
      }
    } // OnVideoSegmentDeleted.

    /// <summary>
    /// Called after finishing the deletion of the camera's video segments.
    /// </summary>
    /// <param name="camera">Camera whose segments we deleted.</param>
    public void OnEndCameraDeleteVideoSegments(CCamera camera)
    {
      m_percent = (m_segmentsCount > 0) ? 100 * m_segmentsDeleted / m_segmentsCount : 100;
      if (!VideoFileOperationDlog.CancelWorkerThread && VideoFileOperationDlog.IsHandleCreated && VideoFileOperationDlog.Visible)
      {
        String progressText = String.Format(CultureInfo.CurrentCulture,
          Resources.VideoFileOperationDialog_CameraProgress, camera.strCamNameNotNullOrEmpty,
          camera.strMacAddress_Camera, m_camerasProcessed + 1, m_totalCameraCount);
        String camIndexText = String.Format(CultureInfo.CurrentCulture,
          Resources.VideoFileOperationDialog_0of1Deleted2PctComplete_Format, m_segmentsDeleted, m_segmentsCount, m_percent);
        VideoFileOperationDlog.Invoke(new VideoFileOperationDialog.OnProgressMessageEventHandler(VideoFileOperationDlog.OnProgress_Message), new Object[] {
          finishWorkPercent, finishWorkPercent, progressText, camIndexText });
      }
      lock (m_lock)
      {
        m_camerasProcessed++;
      }
    } // OnEndCameraDeleteVideoSegments.

    #endregion
  } // VideoFileOperationDialog_DeleteCameraUnprotectedVideoFilesProgressCallback.
  #endregion
} // SyriRen.Evrotec.RecordedVideo namespace.
