/*
 * Keeps the recorded-video store on disk. Under a root directory each camera has a folder named
 * "<name> (<MAC>)" that holds year\month\day folders of segment files, and new recordings are
 * placed at the top level of that folder. Cameras sit in an active or an inactive list, and each
 * list has a byte total split into protected and unprotected bytes; the totals are kept under
 * m_lockDiskSpaceSync and adjusted by the IVideoFileManagerCallback methods.
 * LoadAllSegmentsIndexes or RebuildAll fills the lists, then starts a worker thread and a one-shot
 * timer. The timer signals the worker to delete the oldest unprotected segments when usage passes
 * the quota or the drive runs low, and the worker also saves the indexes periodically.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Management;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Timers;
using System.Xml;
using Microsoft.Win32;
using Syriren.Core.Types;
using SyriRen.Interop;
using SyriRen.Logging;
using SyriRen.WindowsMedia.MetaData;
using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.Utilities;

namespace SyriRen.Evrotec.RecordedVideo
{
  /// <summary>
  /// The IVideoFileManagerCallback methods near the end receive segment changes for a camera and
  /// keep file names, file attributes and the usage totals in step with them.
  /// </summary>
  public class VideoFileManager : IVideoFileManagerCallback
  {
    /// <summary>
    /// The root of the store. The RootVideoDirectory setter sets it after validation, and
    /// RestoreState writes it directly with no checks and no events.
    /// </summary>
    private String m_rootVideoDirectory;
    /// <summary>
    /// Set while LoadAllSegmentsIndexes runs. While it is true, the segment-added, segment-removed
    /// and protection-changed handlers skip their total updates, because the load adds each index's
    /// DiskSpaceUsed in one step. EnforceDiskQuota also deletes nothing while it is true. It is
    /// volatile because the worker thread reads it.
    /// </summary>
    private volatile bool m_loadingAll;
    /// <summary>
    /// Set while RebuildAll runs; EnforceDiskQuota deletes nothing while it is true.
    /// </summary>
    private volatile bool m_rebuildingAll;
    /// <summary>
    /// The quota in bytes. It cannot stay below C.s64DiskQuota_MinAllowed, because the
    /// DiskQuotaBytes setter replaces smaller values with that minimum.
    /// </summary>
    private long m_diskQuotaBytes               = C.s64DiskQuota_MinAllowed;
    /// <summary>
    /// Active holds cameras from the camera manager's current collection. Inactive holds deleted
    /// cameras and synthesized orphan cameras whose folders still exist. Both lists are looked up
    /// by MAC string and are guarded, together with the two totals, by m_lockDiskSpaceSync.
    /// </summary>
    private CCameraCollection m_activeCamerasWithVideoDirectory    = new CCameraCollection();
    private CCameraCollection m_inactiveCamerasWithVideoDirectory  = new CCameraCollection();
    /// <summary>
    /// Running byte totals per list. A camera's index DiskSpaceUsed is added when the camera joins
    /// a list and subtracted when it leaves, and single-segment callbacks adjust the totals in
    /// between.
    /// </summary>
    private StorageSpace m_activeCameraDiskSpaceUsed               = new StorageSpace(0, 0, 0);
    private StorageSpace m_inactiveCameraDiskSpaceUsed             = new StorageSpace(0, 0, 0);
    /// <summary>
    /// Guards both camera lists and both totals. LoadAllSegmentsIndexes and RebuildAll also take it
    /// around their list swap.
    /// </summary>
    private object m_lockDiskSpaceSync          = new object();
    private int m_maxVideoFileSizeBytes         = C.s32MaxVideoFileSize_Bytes;
    private int m_minTimeBetweenFilesMilliseconds = C.s32MinTimeBetweenFiles_Msec;
    /// <summary>
    /// Serializes RebuildSegmentsIndexFromFiles across cameras, so only one camera's directory tree
    /// is walked at a time.
    /// </summary>
    private object m_cameraRebuildLock          = new object();
    /// <summary>
    /// Cameras waiting for a folder rename after a name or number change. The collection is also
    /// the lock for itself and for m_cameraNameChangeTimer.
    /// </summary>
    private CCameraCollection m_cameraNameChangeList               = new CCameraCollection();
    /// <summary>
    /// One-shot debounce timer for the rename queue; it is null while no rename is pending.
    /// </summary>
    private System.Threading.Timer m_cameraNameChangeTimer       = null;
    private TimeSpan m_autoSaveInterval         = new TimeSpan(0, C.s32SegmentFileAutoSaveInterval_Mins, 0);
    private Thread m_workerThread               = null;
    /// <summary>
    /// Signalled when no worker should run. It starts signalled, so the first StartWorkerThread
    /// finds it set, creates the thread and resets it. Later calls find it reset and do nothing
    /// until StopWorkerThread sets it again.
    /// </summary>
    private ManualResetEvent m_stopWorkerThreadEvent  = new ManualResetEvent(true);
    /// <summary>
    /// Manual-reset signal from the disk check to the worker. The worker must Reset it after
    /// enforcing, or WaitAny would keep returning it at once.
    /// </summary>
    private ManualResetEvent m_enforceDiskQuotaEvent  = new ManualResetEvent(false);
    /// <summary>
    /// Lets LowAvailableFreeSpaceSinceQuotaChange fire only once. It is cleared whenever the quota
    /// or the root directory changes.
    /// </summary>
    private bool m_lowAvailableFreeSpaceSinceQuotaChange = false;
    /// <summary>
    /// Time of the last EnforceDiskQuota pass. Together with the 30-second repeat interval below,
    /// CheckDiskUsage uses it to choose the timer delay.
    /// </summary>
    private DateTime m_enforceDiskQuotaLastDateTime   = DateTime.MinValue;
    private TimeSpan m_enforceDiskQuotaRepeatInterval = new TimeSpan(0, 0, 30);
    /// <summary>
    /// One-shot timer created by the first CheckDiskUsage call. Its Elapsed handler decides whether
    /// to wake the worker.
    /// </summary>
    private System.Timers.Timer m_checkDiskUsageTimer = null;

    private static VideoFileManager s_defaultInstance = null;

    /// <summary>
    /// Upper bound on segments deleted in one EnforceDiskQuota pass. If the quota is still exceeded
    /// afterwards, the worker re-arms the timer for another pass.
    /// </summary>
    private const int _enforceDiskQuotaMaxFilesToDeleteAtOnce = 10;
    /// <summary>
    /// Segment files inside the year\month\day tree, collected by RebuildIndexForCameraDay.
    /// </summary>
    private const string _videoFileSearchPattern          = "WVS S* E.*";
    /// <summary>
    /// New recordings named by GetFullFilePathForNewRecording at a camera folder's top level;
    /// CleanupOldOrphanRecordings searches for these.
    /// </summary>
    private const string _recordedVideoFileSearchPattern  = "WVR S* E.*";
    /// <summary>
    /// Camera folders: any name ending in a parenthesized MAC string that starts with the prefix
    /// given here, which is the form GetCameraVideoFolderName produces for such cameras.
    /// </summary>
    private const string _cameraVideoDirectorySearchPattern = "*(00-12-AB-*)";

    /// <summary>
    /// Raised synchronously before a root change, with the old and new paths; setting Cancel leaves
    /// the root unchanged. RootVideoDirectoryChanged follows asynchronously once the new path is
    /// stored.
    /// </summary>
    public event EventHandler<DirectoryChangingCancelEventArgs> RootVideoDirectoryChanging;
    public event EventHandler<DirectoryChangedEventArgs> RootVideoDirectoryChanged;
    /// <summary>
    /// Raised asynchronously, at most once per quota or root change, when the drive's free space
    /// falls below C.s64FreeSpaceLowerLimit.
    /// </summary>
    public event EventHandler LowAvailableFreeSpaceSinceQuotaChange;
    /// <summary>
    /// Each Loading, Saving and Rebuilding event is raised synchronously before its operation, and
    /// the operation throws OperationCanceledException if a handler sets Cancel. The matching
    /// completion event is raised synchronously afterwards.
    /// </summary>
    public event EventHandler<CancelEventArgs> LoadingAllSegmentsIndexes;
    public event EventHandler LoadedAllSegmentsIndexes;
    public event EventHandler<CancelEventArgs> SavingAllSegmentsIndexes;
    public event EventHandler SavedAllSegmentsIndexes;
    public event EventHandler<CancelEventArgs> RebuildingAllSegmentsIndexes;
    public event EventHandler RebuiltAllSegmentsIndexes;

    public VideoFileManager()
    {
    }

    /// <summary>
    /// Hooks five camera-manager events. The handlers move cameras between the active and inactive
    /// lists and queue folder renames after name or number changes.
    /// </summary>
    public void RegisterForExternalEvents()
    {
      G.CameraMgr.OnCameraObjectCreated          += new CCameraMgr.CameraObjectCreatedEvent(CameraMgr_OnCameraObjectCreated);
      G.CameraMgr.OnCameraObjectCreated_FirstTime += new CCameraMgr.CameraObjectCreatedFirstTimeEvent(CameraMgr_OnCameraObjectCreated_FirstTime);
      G.CameraMgr.OnCameraObjectDestroyed        += new CCameraMgr.CameraObjectDestroyedEvent(CameraMgr_OnCameraObjectDestroyed);
      G.CameraMgr.OnAnyCameraNameChanged         += new CCameraMgr.AnyCameraNameChangedEvent(CameraMgr_OnAnyCameraNameChanged);
      G.CameraMgr.OnAnyCameraNumberChanged       += new CCameraMgr.AnyCameraNumberChangedEvent(CameraMgr_OnAnyCameraNumberChanged);
    }

    /// <summary>
    /// Removing newly built delegates works because delegates compare equal by target and method,
    /// so this detaches the handlers that RegisterForExternalEvents added.
    /// </summary>
    public void UnregisterForExternalEvents()
    {
      G.CameraMgr.OnCameraObjectCreated           -= new CCameraMgr.CameraObjectCreatedEvent(CameraMgr_OnCameraObjectCreated);
      G.CameraMgr.OnCameraObjectCreated_FirstTime -= new CCameraMgr.CameraObjectCreatedFirstTimeEvent(CameraMgr_OnCameraObjectCreated_FirstTime);
      G.CameraMgr.OnCameraObjectDestroyed         -= new CCameraMgr.CameraObjectDestroyedEvent(CameraMgr_OnCameraObjectDestroyed);
      G.CameraMgr.OnAnyCameraNameChanged          -= new CCameraMgr.AnyCameraNameChangedEvent(CameraMgr_OnAnyCameraNameChanged);
      G.CameraMgr.OnAnyCameraNumberChanged        -= new CCameraMgr.AnyCameraNumberChangedEvent(CameraMgr_OnAnyCameraNumberChanged);
    }

    /// <summary>
    /// Creates one shared instance on first read and returns it on every read after that.
    /// </summary>
    public static VideoFileManager Default
    {
      get
      {
        if (s_defaultInstance == null)
        {
          Thread.MemoryBarrier();
          s_defaultInstance = new VideoFileManager();
        }

        return s_defaultInstance;
      }
    }

    /// <summary>
    /// Builds the folder name "&lt;name&gt; (&lt;MAC&gt;)", with the camera name passed through
    /// FileSystemHelpers.SanitizeStringForUseInFileName. ExtractCameraNameAndMacFromFolderName
    /// splits it apart again. A null camera gives null, which GetNominalCameraVideoDirectory turns
    /// into a null path.
    /// </summary>
    public static String GetCameraVideoFolderName(CCamera camera)
    {
      if (camera != null)
      {
        return String.Format(CultureInfo.InvariantCulture, "{0} ({1})", FileSystemHelpers.SanitizeStringForUseInFileName(camera.strCamNameNotNullOrEmpty), camera.strMacAddress_Camera);
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Splits a folder name at its last space. The text before the space is the name, and the text
    /// between the first '(' and the first ')' after it is the MAC; "Back Yard (XX)" gives "Back
    /// Yard" and "XX". It returns false when there is no space or no ordered pair of parentheses
    /// after it, and cameraName may already be set. For example, "Cam (A B)" fails because the last
    /// space falls inside the parentheses.
    /// </summary>
    public static bool ExtractCameraNameAndMacFromFolderName(String directoryName, out String cameraName, out String cameraMacAddress)
    {
      cameraName          = null;
      cameraMacAddress    = null;

      if (!String.IsNullOrEmpty(directoryName))
      {
        int spaceIndex = directoryName.LastIndexOf(' ');

        if (spaceIndex >= 0)
        {
          cameraName = directoryName.Substring(0, spaceIndex);
          int openParenthesisIndex  = directoryName.IndexOf('(', spaceIndex);
          int closeParenthesisIndex = directoryName.IndexOf(')', spaceIndex);

          if ((openParenthesisIndex >= 0) && (closeParenthesisIndex >= 0) && (closeParenthesisIndex > openParenthesisIndex))
          {
            cameraMacAddress = directoryName.Substring(openParenthesisIndex + 1, closeParenthesisIndex - openParenthesisIndex - 1);
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Accepts the root only if a probe file can be created and deleted in the root and in each
    /// subfolder that parses as a camera folder. The first failure returns false. A missing or
    /// empty path is logged and rejected before any probe runs.
    /// </summary>
    public static bool TestRootVideoDirectoryPermissions(String proposedRootVideoDirectoryFullPath)
    {
      if (String.IsNullOrEmpty(proposedRootVideoDirectoryFullPath) || !Directory.Exists(proposedRootVideoDirectoryFullPath))
      {
        ILog log = G.EvrotecEventLog;
        log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "{0} was passed a proposed directory that does not exist: {1}", MethodInfo.GetCurrentMethod().Name, proposedRootVideoDirectoryFullPath));
        return false;
      }

      if (!TestDirectoryPermissions(proposedRootVideoDirectoryFullPath))
      {
        return false;
      }

      DirectoryInfo rootVideoDirectoryInfo = new DirectoryInfo(proposedRootVideoDirectoryFullPath);
      // Only subfolders matching the camera-folder pattern are probed; other folders under the
      // root are ignored.
      var subDirectoryInfos = rootVideoDirectoryInfo.GetDirectories(_cameraVideoDirectorySearchPattern);

      foreach (DirectoryInfo subDirectory in subDirectoryInfos)
      {
        String cameraName;
        String cameraMacAddress;

        if (ExtractCameraNameAndMacFromFolderName(subDirectory.Name, out cameraName, out cameraMacAddress))
        {
          if (!TestDirectoryPermissions(subDirectory.FullName))
          {
            return false;
          }
        }
      }

      G.EvrotecEventLog.Write(LogLevel.vSESS_HIST, String.Format(CultureInfo.InvariantCulture, "{0} succeeded with permission tests.", MethodInfo.GetCurrentMethod().Name));
      return true;
    }

    /// <summary>
    /// Tests write access by creating "Delete Me.txt" and delete access by removing it with
    /// G.DeleteFile; both steps must succeed.
    /// </summary>
    public static bool TestDirectoryPermissions(String proposedDirectoryFullPath)
    {
      if (String.IsNullOrEmpty(proposedDirectoryFullPath) || !Directory.Exists(proposedDirectoryFullPath))
      {
        ILog log = G.EvrotecEventLog;
        log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "{0} was passed a proposed directory that does not exist: {1}", MethodInfo.GetCurrentMethod().Name, proposedDirectoryFullPath));
        return false;
      }

      const String tempFileName = "Delete Me.txt";

      // OpenOrCreate means an existing file with this name is opened and written over from its
      // start rather than replaced. That file is then deleted by the second half of the test.
      String tempFileFullPath = Path.Combine(proposedDirectoryFullPath, tempFileName);

      // Test for create file permissions.
      try
      {
        using (FileStream fileStream = new FileStream(tempFileFullPath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
        {
          using (StreamWriter streamWriter = new StreamWriter(fileStream))
          {
            streamWriter.WriteLine(Properties.Resources.VideoFileManager_DeleteThisFile);
          }
        }
      }
      catch (Exception ex)
      {
        ILog log = G.EvrotecEventLog;
        log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "{0} failed doing file creation for {1}, exception: {2}", MethodInfo.GetCurrentMethod().Name, tempFileFullPath, ex.Message));
        return false;
      }

      // Test for delete file permissions.
      const int maxAttempts = 4;
      // The boolean returned by G.DeleteFile, called with maxAttempts, alone decides the delete
      // test.
      bool success = G.DeleteFile(tempFileFullPath, false, maxAttempts);

      if (!success)
      {
        ILog log = G.EvrotecEventLog;
        log.Write(LogLevel.vERROR, String.Format(CultureInfo.InvariantCulture, "{0} failed to delete '{1}' after {2} attempts, giving up.", MethodInfo.GetCurrentMethod().Name, tempFileFullPath, maxAttempts + 1));
        return false;
      }

      return true;
    }

    /// <summary>
    /// Convenience overload that throws away the warning text.
    /// </summary>
    public static bool IsDriveSupportedForVideoDirectory(DriveInfo driveInfo, bool restrictToFixedDrives)
    {
      String messageDummy;
      return IsDriveSupportedForVideoDirectory(driveInfo, restrictToFixedDrives, out messageDummy);
    }

    /// <summary>
    /// Overload that allows network drives by passing restrictToFixedDrives as false.
    /// </summary>
    public static bool IsDriveSupportedForVideoDirectory(DriveInfo driveInfo, out String warningMessageOut)
    {
      return IsDriveSupportedForVideoDirectory(driveInfo, false, out warningMessageOut);
    }

    /// <summary>
    /// A drive is supported only if it is a ready fixed drive, or a ready network drive when
    /// restrictToFixedDrives is false. Every other type, and a null drive, gets a warning made of
    /// the VideoFileManager_IsNotAValidEntry_Format text plus a reason. A fixed or allowed network
    /// drive that is not ready gets that prefix with no reason appended.
    /// </summary>
    public static bool IsDriveSupportedForVideoDirectory(DriveInfo driveInfo, bool restrictToFixedDrives, out String warningMessageOut)
    {
      warningMessageOut = null;

      bool supported = false;

      StringBuilder sb = new StringBuilder();
      // The message is built up front even for a supported drive; it is handed out only when
      // supported stays false.
      sb.AppendFormat(CultureInfo.CurrentCulture, Resources.VideoFileManager_IsNotAValidEntry_Format, (driveInfo != null) ? driveInfo.Name : null);
      sb.Append("  ");

      if (driveInfo != null)
      {
        switch (driveInfo.DriveType)
        {
          case DriveType.Fixed:
            supported   = driveInfo.IsReady;
            break;
          case DriveType.Network:
            if (!restrictToFixedDrives)
            {
              supported   = driveInfo.IsReady;
            }
            else
            {
              sb.Append(Resources.VideoFileManager_NetworkedDrivesNotSupported);
            }
            break;
          case DriveType.CDRom:
            sb.Append(Resources.VideoFileManager_CDRomDrivesNotSupported);
            break;
          case DriveType.NoRootDirectory:
            sb.Append(Resources.VideoFileManager_DriveNotFound);
            break;
          case DriveType.Ram:
            sb.Append(Resources.VideoFileManager_RAMDrivesNotSupported);
            break;
          case DriveType.Removable:
            sb.Append(Resources.VideoFileManager_RemovableDrivesNotSupported);
            break;
          case DriveType.Unknown:
          default:
            sb.Append(Resources.VideoFileManager_UnknownDriveTypeNotSupported);
            break;
        }
      }

      if (!supported)
      {
        warningMessageOut = sb.ToString();
      }

      return supported;
    }

    /// <summary>
    /// Checks the proposed root in this order: not empty, at least two characters long, not
    /// starting with two backslashes (a UNC path), rooted, and short enough to leave room for the
    /// deepest file below it. Each failure returns false with a resource message. Any exception
    /// raised by the checks returns that exception's message instead.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Easier to simply catch the top level exception and use any messages.")]
    public static bool IsDirectorySupportedForVideoDirectory(String proposedRootVideoDirectory, out String warningMessageOut)
    {
      warningMessageOut = null;

      if (String.IsNullOrEmpty(proposedRootVideoDirectory))
      {
        warningMessageOut = Properties.Resources.VideoFileManager_PleaseEnterADirectoryToStoreVideoSegments;
        return false;
      }
      
      if (proposedRootVideoDirectory.Length < 2)
      {
        warningMessageOut = Properties.Resources.VideoFileManager_CheckYourEntryForErrorsAndTryAgain;
        return false;
      }

      if ((proposedRootVideoDirectory[0] == '\\') && (proposedRootVideoDirectory[1] == '\\'))
      {
        warningMessageOut = Properties.Resources.VideoFileManager_CurrentlyCommandCenterDoesNotSupportUNCPathsForTheVideoDirectory;
        return false;
      }

      try
      {
        if (!Path.IsPathRooted(proposedRootVideoDirectory))
        {
          warningMessageOut = Properties.Resources.VideoFileManager_IsDirectorySupportedForVideoDirectory_AbsolutePathRequired;
          return false;
        }

        const int maxAllowedPath = 260;
        // Reserves room under the root for the camera folder name, the nested date folders and the
        // file name, plus a margin. The sum is C.s8MaxLenCameraName + 83, so the root may be at
        // most 177 - C.s8MaxLenCameraName characters against the 260-character limit.
        int segmentDepth = C.s8MaxLenCameraName
                         + 1
                         + 20    //date
                         + 1
                         + 4     //.wmv
                         + 1
                         + 2     //year
                         + 1
                         + 2     //month
                         + 1
                         + 50;   //Just in case.

        if (proposedRootVideoDirectory.Length > (maxAllowedPath - segmentDepth))
        {
          warningMessageOut = Properties.Resources.VideoFileManager_ThePathIsTooLong_PleaseTryAgainWithAShorterPath;
          return false;
        }
      }
      catch (Exception ex)
      {
        warningMessageOut = ex.Message;
        return false;
      }

      return true;
    }

    /// <summary>
    /// Overload that throws away the segment count.
    /// </summary>
    public static StorageSpace DetectCandidateVideoDirectoryExistingDiskUsage(String proposedRootVideoDirectoryFullPath)
    {
      int segmentCount = 0;
      return DetectCandidateVideoDirectoryExistingDiskUsage(proposedRootVideoDirectoryFullPath, out segmentCount);
    }

    /// <summary>
    /// Adds up what VideoSegmentsIndex.DetectVideoSegmentsIndexDiskUsage reports for each subfolder
    /// that parses as a camera folder, and adds up the segment counts alongside. An empty or
    /// missing path gives zeros. If an exception occurs partway through, it is logged and the
    /// totals gathered so far are returned.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Nothing for us to do if we do get an exception in this code, except to skip it.")]
    public static StorageSpace DetectCandidateVideoDirectoryExistingDiskUsage(String proposedRootVideoDirectoryFullPath, out int segmentCount)
    {
      StorageSpace result = new StorageSpace(0, 0, 0);
      segmentCount = 0;

      if (!String.IsNullOrEmpty(proposedRootVideoDirectoryFullPath))
      {
        try
        {
          DirectoryInfo rootDirectoryInfo = new DirectoryInfo(proposedRootVideoDirectoryFullPath);

          if (rootDirectoryInfo.Exists)
          {
            var cameraVideoSubDirectories = rootDirectoryInfo.GetDirectories(_cameraVideoDirectorySearchPattern);

            foreach (DirectoryInfo cameraVideoSubDirectory in cameraVideoSubDirectories)
            {
              String cameraName;
              String cameraMacAddress;

              if (ExtractCameraNameAndMacFromFolderName(cameraVideoSubDirectory.Name, out cameraName, out cameraMacAddress))
              {
                int subSegmentCount = 0;
                result += VideoSegmentsIndex.DetectVideoSegmentsIndexDiskUsage(cameraVideoSubDirectory.FullName, out subSegmentCount);
                segmentCount += subSegmentCount;
              }
            }
          }
        }
        catch (Exception ex)
        {
          ILog log = G.EvrotecEventLog;
          log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0} with proposedRootVideoDirectoryFullPath='{1}': {2}", MethodInfo.GetCurrentMethod().Name, proposedRootVideoDirectoryFullPath, ex));
        }
      }

      return result;
    }

    public String DefaultVideoFolderName
    {
      get
      {
        return Properties.Resources.VideoFileManager_DefaultVideoFolderName;
      }
    }

    /// <summary>
    /// Takes the ready fixed drives that have at least 100 * C.s64OneMB bytes free and sorts them
    /// with DriveInfoAvailableFreeSpaceComparer(false). It picks the first one and appends
    /// DefaultVideoFolderName to its root. It returns null when no drive qualifies or drive
    /// enumeration failed.
    /// </summary>
    public String RecommendedVideoDirectory
    {
      get
      {
        List<DriveInfo> driveInfos = GetCandidateVideoDrives(100 * C.s64OneMB, true);

        if ((driveInfos != null) && (driveInfos.Count > 0))
        {
          return Path.Combine(driveInfos[0].Name, DefaultVideoFolderName);
        }

        return null;
      }
    }

    public String RootVideoDirectory
    {
      get
      {
        return m_rootVideoDirectory;
      }
      // Setting the current value does nothing. A new value must exist, pass
      // IsDirectorySupportedForVideoDirectory and pass TestDirectoryPermissions, or an exception
      // is thrown before any event fires. If no RootVideoDirectoryChanging handler cancels, the
      // indexes are saved while the old root is still valid, both lists and their totals are
      // cleared, and the low-space flag is reset. The lists then stay empty until
      // LoadAllSegmentsIndexes or RebuildAll fills them.
      set
      {
        if (m_rootVideoDirectory != value)
        {
          if (String.IsNullOrEmpty(value))
          {
            throw new ArgumentNullException();
          }

          if (!Directory.Exists(value))
          {
            throw new DirectoryNotFoundException();
          }

          String warningMessage;
          if (!IsDirectorySupportedForVideoDirectory(value, out warningMessage))
          {
            throw new ArgumentException(warningMessage);
          }

          if (!TestDirectoryPermissions(value))
          {
            throw new UnauthorizedAccessException();
          }

          DirectoryChangingCancelEventArgs eventArgs = new DirectoryChangingCancelEventArgs(m_rootVideoDirectory, value);
          EventHelper.FireCancelableEventSync<EventHandler<DirectoryChangingCancelEventArgs>, DirectoryChangingCancelEventArgs>(RootVideoDirectoryChanging, this, eventArgs, G.EvrotecEventLog);

          if (eventArgs.Cancel)
          {
            // Application opted to cancel the directory change.
            return;
          }

          if (IsRootVideoDirectoryValid)
          {
            SaveAllSegmentsIndexes(null);
          }

          // Must come after the save, because clearing empties each camera's VideoSegments index
          // and would leave nothing to save.
          ClearActiveCamerasWithVideoDirectory();
          ClearInactiveCamerasWithVideoDirectory();
          m_lowAvailableFreeSpaceSinceQuotaChange = false;

          m_rootVideoDirectory = value;

          DirectoryChangedEventArgs changedEventArgs = new DirectoryChangedEventArgs(eventArgs.OldDirectory, eventArgs.NewDirectory);
          EventHelper.FireEventAsync<EventHandler<DirectoryChangedEventArgs>, DirectoryChangedEventArgs>(RootVideoDirectoryChanged, this, changedEventArgs, G.EvrotecEventLog);
        }
      }
    }

    /// <summary>
    /// Checked on every read, so a root removed after it was set reads as invalid.
    /// </summary>
    public bool IsRootVideoDirectoryValid
    {
      get
      {
        return (!String.IsNullOrEmpty(m_rootVideoDirectory) && Directory.Exists(m_rootVideoDirectory));
      }
    }

    public long DiskQuotaBytes
    {
      get
      {
        return m_diskQuotaBytes;
      }
      // A value below C.s64DiskQuota_MinAllowed is replaced by that minimum and logged. Any real
      // change resets the low-space flag, so LowAvailableFreeSpaceSinceQuotaChange can be raised
      // again.
      set
      {
        if (m_diskQuotaBytes != value)
        {
          if (value >= C.s64DiskQuota_MinAllowed)
          {
            m_diskQuotaBytes = value;
            m_lowAvailableFreeSpaceSinceQuotaChange = false;
          }
          else
          {
            m_diskQuotaBytes = C.s64DiskQuota_MinAllowed;
            m_lowAvailableFreeSpaceSinceQuotaChange = false;

            ILog log = G.EvrotecEventLog;
            log.Write(LogLevel.vSESS_HIST, String.Format(CultureInfo.InvariantCulture, "Disk quota set to min allowed value of {0} instead of {1} in DiskQuotaBytes_set", Shlwapi.StrFormatByteSize(C.s64DiskQuota_MinAllowed), Shlwapi.StrFormatByteSize(value)));
          }
        }
      }
    }

    public StorageSpace ActiveCameraDiskSpaceUsed
    {
      get
      {
        return m_activeCameraDiskSpaceUsed;
      }
    }

    public StorageSpace InactiveCameraDiskSpaceUsed
    {
      get
      {
        return m_inactiveCameraDiskSpaceUsed;
      }
    }

    /// <summary>
    /// Adds the two list totals under the lock so both are read consistently. It then overwrites
    /// TotalBytes with the quota, so the result reports usage against the quota.
    /// </summary>
    public StorageSpace TotalDiskSpaceUsed
    {
      get
      {
        StorageSpace result;

        lock (m_lockDiskSpaceSync)
        {
          result = m_activeCameraDiskSpaceUsed + m_inactiveCameraDiskSpaceUsed;
          result.TotalBytes = m_diskQuotaBytes;
        }

        return result;
      }
    }

    public int MaxVideoFileSizeBytes
    {
      get
      {
        return m_maxVideoFileSizeBytes;
      }
    }

    public int MinTimeBetweenFilesMilliseconds
    {
      get
      {
        return m_minTimeBetweenFilesMilliseconds;
      }
    }

    /// <summary>
    /// The worker reads this when it computes the next save time, so a change takes effect once the
    /// current wait ends.
    /// </summary>
    public TimeSpan AutoSaveInterval
    {
      get
      {
        return m_autoSaveInterval;
      }
      set
      {
        m_autoSaveInterval = value;
      }
    }

    /// <summary>
    /// These return the live collections. LoadAllSegmentsIndexes and RebuildAll replace them
    /// outright, so a caller that keeps a reference across a reload holds the old collection, which
    /// the reload empties.
    /// </summary>
    public CCameraCollection ActiveCamerasWithVideoDirectory
    {
      get
      {
        return m_activeCamerasWithVideoDirectory;
      }
    }

    public CCameraCollection InactiveCamerasWithVideoDirectory
    {
      get
      {
        return m_inactiveCamerasWithVideoDirectory;
      }
    }

    /// <summary>
    /// Returns root\&lt;folder name&gt; without touching the disk. It returns null when the root is
    /// invalid (which is logged) or when the camera is null.
    /// </summary>
    public String GetNominalCameraVideoDirectory(CCamera camera)
    {
      bool isRootVideoDirectoryValid = IsRootVideoDirectoryValid;

      if (!isRootVideoDirectoryValid)
      {
        ILog log = G.EvrotecEventLog;
        log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "{0}: Root video directory is unexpectedly invalid.", MethodInfo.GetCurrentMethod().Name));
      }
      else
      {
        String folderName = GetCameraVideoFolderName(camera);

        if (!String.IsNullOrEmpty(folderName))
        {
          return Path.Combine(RootVideoDirectory, folderName);
        }
      }

      return null;
    }

    /// <summary>
    /// Builds a path at the top level of the camera folder named "WVR S&lt;timestamp&gt; E.wmv",
    /// using local time with seven fraction digits and the UTC offset. Removing the colon from the
    /// offset keeps the name usable as a file name; an offset of +01:00 ends the name in "+0100
    /// E.wmv". CleanupOldOrphanRecordings later deletes such top-level files once they are more
    /// than 30 days old. It returns null if the camera folder cannot be ensured.
    /// </summary>
    [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "We're doing lower for valid/supported 3GP.")]
    public String GetFullFilePathForNewRecording(CCamera camera)
    {
      // Get the camera directory we should be creating these files in.
      String cameraVideoDirectory = EnsureCameraVideoDirectory(camera);

      if (!String.IsNullOrEmpty(cameraVideoDirectory))
      {
        String timestamp = DateTime.Now.ToString("yyyy-MM-ddTHHmmss.fffffffzzzz", CultureInfo.InvariantCulture);
        timestamp = timestamp.Replace(":", "");

        return Path.Combine(cameraVideoDirectory, String.Format(CultureInfo.InvariantCulture, "WVR S{0} E.wmv", timestamp));
      }

      return null;
    }

    /// <summary>
    /// Places a segment at &lt;camera folder&gt;\YYYY\MM\DD\&lt;FileName&gt;, using a four-digit
    /// year and two-digit month and day from its StartTime. Only the path is built; nothing is
    /// created or checked on disk. It returns null for a null camera or segment, or an invalid
    /// root. VideoSegmentFromFullFilePath parses this same layout back.
    /// </summary>
    [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "We're doing lower for valid/supported extensions.")]
    public String GetFullFilePathForVideoSegment(CCamera camera, VideoSegment segment)
    {
        if ((camera != null) && (segment != null))
        {
            String cameraVideoDirectory = GetNominalCameraVideoDirectory(camera);

            if (!String.IsNullOrEmpty(cameraVideoDirectory))
            {
                DateTime segmentStartTime = segment.StartTime;
                return Path.Combine(cameraVideoDirectory, segmentStartTime.Year.ToString("D4", CultureInfo.InvariantCulture), segmentStartTime.Month.ToString("D2", CultureInfo.InvariantCulture), segmentStartTime.Day.ToString("D2", CultureInfo.InvariantCulture), segment.FileName);
            }
        }

        return null;
    }

    /// <summary>
    /// Moves a finished file into the day folder for its segment, creating the camera and date
    /// folders as needed, and returns the final path in newFileName. A file already at the target
    /// path counts as success without a move. It fails, with a log entry, when the root is invalid,
    /// the source is missing, the folders cannot be made, or the move throws.
    /// </summary>
    public bool MoveVideoFileIntoFileStructure(String fileName, CCamera camera, VideoSegment segment, out String newFileName)
    {
      newFileName = null;

      if (!IsRootVideoDirectoryValid)
      {
        ILog log = G.EvrotecEventLog;
        log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "{0}: Attempt to move new video file into file structure when root video directory is not valid: {1}", MethodInfo.GetCurrentMethod().Name, fileName));
        return false;
      }

      if (!File.Exists(fileName))
      {
        ILog log = G.EvrotecEventLog;
        log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "{0}: Attempt to move new video file into file structure that doesn't exist: {1}", MethodInfo.GetCurrentMethod().Name, fileName));
        return false;
      }

      String currentVideoSegmentDirectory = EnsureVideoSegmentDirectoryExists(camera, segment);

      if (String.IsNullOrEmpty(currentVideoSegmentDirectory))
      {
        ILog log = G.EvrotecEventLog;
        log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "{0}: Attempt to move new video file into file structure, but failed to ensure the necessary video directory exists or is created for file '{1}'", MethodInfo.GetCurrentMethod().Name, fileName));
        return false;
      }

      String newVideoSegmentFullPath = Path.Combine(currentVideoSegmentDirectory, segment.FileName);

      try
      {
        bool newVideoSegmentFullPathDifferentFromCurrent = (String.CompareOrdinal(fileName, newVideoSegmentFullPath) != 0);

        if (newVideoSegmentFullPathDifferentFromCurrent)
        {
          // Just to be safe.
          if (File.Exists(newVideoSegmentFullPath))
          {
            ILog log = G.EvrotecEventLog;
            log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "{0}: Unexpectedly found a file by the same name that already exists - '{1}'. Deleting file, and renaming {2} to the name.", MethodInfo.GetCurrentMethod().Name, newVideoSegmentFullPath, fileName));
            File.Delete(newVideoSegmentFullPath);
          }

          // The source can disappear after the first check, for instance when
          // EnsureVideoSegmentDirectoryExists has just renamed the camera folder that held it. The
          // same file name is then looked for in the nominal camera folder.
          if (!File.Exists(fileName))
          {
            String cameraVideoDirectory = GetNominalCameraVideoDirectory(camera);
            fileName = Path.Combine(cameraVideoDirectory, Path.GetFileName(fileName));
          }

          // File.Move throws when the destination exists, which is why a file already at the
          // target was deleted above.
          File.Move(fileName, newVideoSegmentFullPath);
        }

        newFileName = newVideoSegmentFullPath;
        return true;
      }
      catch (Exception ex)
      {
        ILog log = G.EvrotecEventLog;
        log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0} when trying to move the new video file '{1}' to '{2}':\r\n{3}", MethodInfo.GetCurrentMethod().Name, fileName, newVideoSegmentFullPath, ex));
      }

      return false;
    }

    /// <summary>
    /// Returns a usable folder for the camera, trying three things in order. First, the nominal
    /// folder if it exists. Second, an existing folder ending in "(&lt;MAC&gt;)", renamed to the
    /// nominal name, which is how a camera's video follows a name change. Third, a newly created
    /// nominal folder. If the rename throws, the old folder is returned while it still exists, and
    /// the next call tries the rename again. It returns null for a null camera, an invalid root, or
    /// when every step fails.
    /// </summary>
    public String EnsureCameraVideoDirectory(CCamera camera)
    {
      String nominalCameraVideoDirectory = GetNominalCameraVideoDirectory(camera);

      if (String.IsNullOrEmpty(nominalCameraVideoDirectory))
      {
        return null;
      }

      if (Directory.Exists(nominalCameraVideoDirectory))
      {
        return nominalCameraVideoDirectory;
      }

      DirectoryInfo directoryInfo   = new DirectoryInfo(RootVideoDirectory);
      String filter                 = String.Format(CultureInfo.InvariantCulture, "*({0})", camera.strMacAddress_Camera);
      var matchingDirectoryInfos    = directoryInfo.GetDirectories(filter);

      int matchingCount = matchingDirectoryInfos.Length;

      if (matchingCount > 0)
      {
        // With several matches, only the first in GetDirectories order is renamed and used; the
        // others stay as they are.
        if (matchingCount > 1)
        {
          ILog log = G.EvrotecEventLog;
          log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "{0}: More than one sub-directory with the Mac address {1} was found. Using the first one found.", MethodInfo.GetCurrentMethod().Name, camera.strMacAddress_Camera));
        }

        DirectoryInfo currentDirectoryInfo = matchingDirectoryInfos[0];

        ILog log1 = G.EvrotecEventLog;
        log1.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "{0}: We were expecting the directory {1}, but found {2}. Renaming to {1}.", MethodInfo.GetCurrentMethod().Name, nominalCameraVideoDirectory, currentDirectoryInfo.Name));

        try
        {
          currentDirectoryInfo.MoveTo(nominalCameraVideoDirectory);

          if (Directory.Exists(nominalCameraVideoDirectory))
          {
            return nominalCameraVideoDirectory;
          }
        }
        catch (Exception ex)
        {
          ILog log = G.EvrotecEventLog;
          log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0} when trying to move the directory '{1}' to '{2}'. Using '{1}' until called again:\r\n{3}", MethodInfo.GetCurrentMethod().Name, currentDirectoryInfo.FullName, nominalCameraVideoDirectory, ex));
          currentDirectoryInfo.Refresh();

          if (currentDirectoryInfo.Exists)
          {
            return currentDirectoryInfo.FullName;
          }
        }
      }
      else
      {
        try
        {
          // Doesn't exist, so create it.
          DirectoryInfo createdDirectoryInfo = Directory.CreateDirectory(nominalCameraVideoDirectory);

          if (createdDirectoryInfo.Exists)
          {
            return nominalCameraVideoDirectory;
          }
        }
        catch (Exception ex)
        {
          ILog log = G.EvrotecEventLog;
          log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0} when trying to create the camera directory '{1}': {2}", MethodInfo.GetCurrentMethod().Name, nominalCameraVideoDirectory, ex));
        }
      }

      return null;
    }

    /// <summary>
    /// Ensures the camera folder first and then the year, month and day folders for the segment's
    /// StartTime. It returns the day folder, or null at the first step that fails.
    /// </summary>
    public String EnsureVideoSegmentDirectoryExists(CCamera camera, VideoSegment segment)
    {
      String currentCameraVideoDirectory = EnsureCameraVideoDirectory(camera);

      if (!String.IsNullOrEmpty(currentCameraVideoDirectory))
      {
        DateTime timestamp = segment.StartTime;
        String videoDirectory = EnsureYearMonthDayVideoDirectory(currentCameraVideoDirectory, timestamp);

        if (!String.IsNullOrEmpty(videoDirectory))
        {
          return videoDirectory;
        }
      }

      return null;
    }

    /// <summary>
    /// Deletes the segment's file, then any day, month and year folders the deletion left empty. A
    /// read-only file is taken as protected: the segment is marked protected in its index and
    /// NotSupportedException is thrown, leaving the file in place. Nothing happens when no path can
    /// be built or the file is already gone.
    /// </summary>
    public void DeleteVideoFile(CCamera camera, VideoSegment segment)
    {
      String videoSegmentFullPath = GetFullFilePathForVideoSegment(camera, segment);

      if (videoSegmentFullPath != null)
      {
        FileInfo fileInfo = new FileInfo(videoSegmentFullPath);

        if (fileInfo.Exists)
        {
          if (fileInfo.IsReadOnly)
          {
            camera.VideoSegments.SetVideoSegmentIsProtected(segment, true);
            throw new NotSupportedException(Resources.VideoFileManager_FileIsReadOnly_MustMakeItWriteable);
          }

          // The deletion runs inside an AllowVideoFileDelete scope for this camera and segment,
          // which is disposed as soon as the file is gone.
          using (AllowVideoFileDelete allow = new AllowVideoFileDelete(camera, segment))
          {
            fileInfo.Delete();
          }

          OnDeletedVideoFile(camera, segment, fileInfo);
        }
      }
    }

    /// <summary>
    /// Replaces both lists with a fresh scan of the root and loads each index that is not loaded
    /// yet. A cancel from the progress callback returns 0 quietly, while a cancel from a
    /// LoadingAllSegmentsIndexes handler throws OperationCanceledException. If a load is already
    /// running, the lists are left alone, but the end callback, Loaded event, worker start and disk
    /// check still run. It returns the sum of what each index's Load returned.
    /// </summary>
    public int LoadAllSegmentsIndexes(ILoadSegmentsIndexProgress progressCallback)
    {
      G.EvrotecEventLog.Write(LogLevel.vSESS_HIST, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name + " called.");
      bool cancel = false;

      if (progressCallback != null)
      {
        progressCallback.OnBeginLoad(ref cancel);

        if (cancel)
        {
          return 0;
        }
      }

      // Application can cancel the load.
      CancelEventArgs eventArgs = new CancelEventArgs(false);
      EventHelper.FireCancelableEventSync<EventHandler<CancelEventArgs>, CancelEventArgs>(LoadingAllSegmentsIndexes, this, eventArgs, G.EvrotecEventLog);

      if (eventArgs.Cancel)
      {
        throw new OperationCanceledException();
      }

      CCameraCollection activeCamerasWithVideoDirectory;
      CCameraCollection inactiveCamerasWithVideoDirectory;
      FindCamerasWithVideoDirectory(out activeCamerasWithVideoDirectory, out inactiveCamerasWithVideoDirectory);

      if (progressCallback != null)
      {
        progressCallback.OnDiscoveredSegmentsIndexesToLoad(activeCamerasWithVideoDirectory.Count, inactiveCamerasWithVideoDirectory.Count, ref cancel);

        if (cancel)
        {
          return 0;
        }
      }

      int loadedCount = 0;

      if (!m_loadingAll)
      {
        // While this is set, the per-segment total handlers do nothing. The totals are built below
        // from each index's DiskSpaceUsed after its Load, so no segment is counted twice.
        m_loadingAll = true;

        // The swap and all loads hold the lock, so other code that takes m_lockDiskSpaceSync waits
        // until the totals are complete.
        lock (m_lockDiskSpaceSync)
        {
          ClearActiveCamerasWithVideoDirectory();
          ClearInactiveCamerasWithVideoDirectory();

          m_activeCamerasWithVideoDirectory   = activeCamerasWithVideoDirectory;
          m_inactiveCamerasWithVideoDirectory = inactiveCamerasWithVideoDirectory;

          foreach (CCamera camera in activeCamerasWithVideoDirectory)
          {
            VideoSegmentsIndex videoSegmentsIndex = camera.VideoSegments;

            // An index that is already loaded is neither reloaded nor added to the totals.
            if (!videoSegmentsIndex.IsLoaded)
            {
              loadedCount += videoSegmentsIndex.Load(progressCallback);

              m_activeCameraDiskSpaceUsed.UnprotectedBytes += videoSegmentsIndex.DiskSpaceUsed.UnprotectedBytes;
              m_activeCameraDiskSpaceUsed.ProtectedBytes   += videoSegmentsIndex.DiskSpaceUsed.ProtectedBytes;
            }

            SubscribeToActiveCameraEvents(camera);
          }

          foreach (CCamera camera in inactiveCamerasWithVideoDirectory)
          {
            VideoSegmentsIndex videoSegmentsIndex = camera.VideoSegments;

            if (!videoSegmentsIndex.IsLoaded)
            {
              loadedCount += videoSegmentsIndex.Load(progressCallback);

              m_inactiveCameraDiskSpaceUsed.UnprotectedBytes += videoSegmentsIndex.DiskSpaceUsed.UnprotectedBytes;
              m_inactiveCameraDiskSpaceUsed.ProtectedBytes   += videoSegmentsIndex.DiskSpaceUsed.ProtectedBytes;
            }

            SubscribeToInactiveCameraEvents(camera);
          }
        }

        m_loadingAll = false;
      }

      if (progressCallback != null)
      {
        progressCallback.OnEndLoad();
      }

      EventHelper.FireEventSync<EventHandler, EventArgs>(LoadedAllSegmentsIndexes, this, EventArgs.Empty, G.EvrotecEventLog);

      // The worker and the disk check start only after the lists and totals are in place, so the
      // first quota check sees the loaded usage.
      StartWorkerThread();
      CheckDiskUsage();

      return loadedCount;
    }

    /// <summary>
    /// Saves the index of every camera in both lists and returns the sum of what each Save
    /// returned. Cancellation works as in LoadAllSegmentsIndexes: a cancel from the progress
    /// callback returns 0, and a cancel from a SavingAllSegmentsIndexes handler throws. The lists
    /// are read without taking m_lockDiskSpaceSync.
    /// </summary>
    public int SaveAllSegmentsIndexes(ISaveSegmentsIndexProgress progressCallback)
    {
      G.EvrotecEventLog.Write(LogLevel.vSESS_HIST, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name + " called.");
      int result = 0;

      bool cancel = false;

      if (progressCallback != null)
      {
        progressCallback.OnBeginSave(ref cancel);

        if (cancel)
        {
          return 0;
        }
      }

      // Application can cancel the save.
      CancelEventArgs eventArgs = new CancelEventArgs(false);
      EventHelper.FireCancelableEventSync<EventHandler<CancelEventArgs>, CancelEventArgs>(SavingAllSegmentsIndexes, this, eventArgs, G.EvrotecEventLog);

      if (eventArgs.Cancel)
      {
        throw new OperationCanceledException();
      }

      {
        // The first pass only counts, for the progress callback: the cameras with at least one
        // segment in each list, and the segment total across both lists.
        int camerasWithActiveSegmentsIndexes      = 0;
        int camerasWithInactiveSegmentsIndexes    = 0;
        long totalSegmentsToSave                  = 0;

        foreach (CCamera camera in m_activeCamerasWithVideoDirectory)
        {
          int segmentsIndexesCount = camera.VideoSegments.Count;
          totalSegmentsToSave += segmentsIndexesCount;

          if (segmentsIndexesCount > 0)
          {
            camerasWithActiveSegmentsIndexes++;
          }
        }

        foreach (CCamera camera in m_inactiveCamerasWithVideoDirectory)
        {
          int segmentsIndexesCount = camera.VideoSegments.Count;
          totalSegmentsToSave += segmentsIndexesCount;

          if (segmentsIndexesCount > 0)
          {
            camerasWithInactiveSegmentsIndexes++;
          }
        }

        if (progressCallback != null)
        {
          progressCallback.OnDiscoveredSegmentsIndexesToSave(camerasWithActiveSegmentsIndexes, camerasWithInactiveSegmentsIndexes, totalSegmentsToSave, ref cancel);

          if (cancel)
          {
            return 0;
          }
        }
      }

      foreach (CCamera camera in m_activeCamerasWithVideoDirectory)
      {
        result += camera.VideoSegments.Save(progressCallback);
      }

      foreach (CCamera camera in m_inactiveCamerasWithVideoDirectory)
      {
        result += camera.VideoSegments.Save(progressCallback);
      }

      if (progressCallback != null)
      {
        progressCallback.OnEndSave();
      }

      EventHelper.FireEventSync<EventHandler, EventArgs>(SavedAllSegmentsIndexes, this, EventArgs.Empty, G.EvrotecEventLog);

      return result;
    }

    /// <summary>
    /// Replaces both lists with a fresh scan, then rebuilds each camera's index from its files
    /// through VideoSegments.Rebuild. Cancellation and re-entry behave as in
    /// LoadAllSegmentsIndexes. Unlike the load, only the list swap holds m_lockDiskSpaceSync, and
    /// the totals zeroed by the clears are not summed here. It returns the sum of what each Rebuild
    /// returned.
    /// </summary>
    public int RebuildAll(IRebuildVideoSegmentsIndexProgress progressCallback)
    {
      G.EvrotecEventLog.Write(LogLevel.vSESS_HIST, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name + " called.");
      bool cancel = false;

      if (progressCallback != null)
      {
        progressCallback.OnBeginRebuild(ref cancel);

        if (cancel)
        {
          return 0;
        }
      }

      // Application can cancel the rebuild.
      CancelEventArgs eventArgs = new CancelEventArgs(false);
      EventHelper.FireCancelableEventSync<EventHandler<CancelEventArgs>, CancelEventArgs>(RebuildingAllSegmentsIndexes, this, eventArgs, G.EvrotecEventLog);

      if (eventArgs.Cancel)
      {
        throw new OperationCanceledException();
      }

      CCameraCollection activeCamerasWithVideoDirectory;
      CCameraCollection inactiveCamerasWithVideoDirectory;
      FindCamerasWithVideoDirectory(out activeCamerasWithVideoDirectory, out inactiveCamerasWithVideoDirectory);

      if (progressCallback != null)
      {
        progressCallback.OnDiscoveredCamerasToRebuild(activeCamerasWithVideoDirectory.Count, inactiveCamerasWithVideoDirectory.Count, ref cancel);

        if (cancel)
        {
          return 0;
        }
      }

      int savedCount = 0;

      if (!m_rebuildingAll)
      {
        // While this is set, EnforceDiskQuota deletes no segments, so quota enforcement does not
        // remove files while the indexes are rebuilt.
        m_rebuildingAll = true;

        lock (m_lockDiskSpaceSync)
        {
          ClearActiveCamerasWithVideoDirectory();
          ClearInactiveCamerasWithVideoDirectory();

          m_activeCamerasWithVideoDirectory   = activeCamerasWithVideoDirectory;
          m_inactiveCamerasWithVideoDirectory = inactiveCamerasWithVideoDirectory;
        }

        foreach (CCamera camera in activeCamerasWithVideoDirectory)
        {
          savedCount += camera.VideoSegments.Rebuild(progressCallback);
          SubscribeToActiveCameraEvents(camera);
        }

        foreach (CCamera camera in inactiveCamerasWithVideoDirectory)
        {
          savedCount += camera.VideoSegments.Rebuild(progressCallback);
          SubscribeToInactiveCameraEvents(camera);
        }

        m_rebuildingAll = false;
      }

      if (progressCallback != null)
      {
        progressCallback.OnEndRebuild();
      }

      EventHelper.FireEventSync<EventHandler, EventArgs>(RebuiltAllSegmentsIndexes, this, EventArgs.Empty, G.EvrotecEventLog);

      StartWorkerThread();
      CheckDiskUsage();

      return savedCount;
    }

    public int RefreshCamerasWithVideoDirectoryLists()
    {
      CCameraCollection newActiveCameras;
      CCameraCollection obsoleteActiveCameras;
      CCameraCollection newInactiveCameras;
      CCameraCollection obsoleteInactiveCameras;

      return RefreshCamerasWithVideoDirectoryLists(out newActiveCameras, out obsoleteActiveCameras, out newInactiveCameras, out obsoleteInactiveCameras);
    }

    /// <summary>
    /// Brings the tracked lists in line with a fresh scan without clearing them. Cameras found only
    /// by the scan are loaded and added, and tracked cameras the scan no longer places are removed.
    /// Each group is reported through the out collections. It returns the total number of cameras
    /// across the four groups, and everything runs under m_lockDiskSpaceSync.
    /// </summary>
    public int RefreshCamerasWithVideoDirectoryLists(out CCameraCollection newActiveCameras, out CCameraCollection obsoleteActiveCameras, out CCameraCollection newInactiveCameras, out CCameraCollection obsoleteInactiveCameras)
    {
      int count = 0;
      newActiveCameras          = new CCameraCollection();
      obsoleteActiveCameras     = new CCameraCollection();
      newInactiveCameras        = new CCameraCollection();
      obsoleteInactiveCameras   = new CCameraCollection();

      lock (m_lockDiskSpaceSync)
      {
        CCameraCollection activeCamerasWithVideoDirectory;
        CCameraCollection inactiveCamerasWithVideoDirectory;
        FindCamerasWithVideoDirectory(out activeCamerasWithVideoDirectory, out inactiveCamerasWithVideoDirectory);

        // Work out which cameras are new and which are obsolete before making any changes to
        // m_activeCamerasWithVideoDirectory or m_inactiveCamerasWithVideoDirectory.
        foreach (CCamera camera in m_activeCamerasWithVideoDirectory)
        {
          // After these two loops, the scan lists hold only cameras not yet tracked in the same
          // list, and the obsolete lists hold tracked cameras that the scan no longer places
          // there.
          if (activeCamerasWithVideoDirectory.Contains(camera.strMacAddress_Camera))
          {
            activeCamerasWithVideoDirectory.Remove(camera.strMacAddress_Camera);
          }
          else
          {
            obsoleteActiveCameras.Add(camera);
          }
        }

        foreach (CCamera camera in m_inactiveCamerasWithVideoDirectory)
        {
          if (inactiveCamerasWithVideoDirectory.Contains(camera.strMacAddress_Camera))
          {
            inactiveCamerasWithVideoDirectory.Remove(camera.strMacAddress_Camera);
          }
          else
          {
            obsoleteInactiveCameras.Add(camera);
          }
        }

        // OnCameraBecomingActive moves a camera out of the inactive list if it is there, carrying
        // its usage across. It also adds the camera and its index usage to the active total, and
        // ensures its folder.
        foreach (CCamera camera in activeCamerasWithVideoDirectory)
        {
          // No thread synchronization necessary, as we aren't subscribed to new camera events yet.
          if (!m_inactiveCamerasWithVideoDirectory.Contains(camera.strMacAddress_Camera))
          {
            // A camera already tracked as inactive keeps its current index instead of being loaded
            // again.
            camera.VideoSegments.Load(null);
          }

          OnCameraBecomingActive(camera);
          newActiveCameras.Add(camera);
        }

        foreach (CCamera camera in inactiveCamerasWithVideoDirectory)
        {
          // No thread synchronization necessary, as we aren't subscribed to new camera events yet.
          if (!m_activeCamerasWithVideoDirectory.Contains(camera.strMacAddress_Camera))
          {
            camera.VideoSegments.Load(null);
          }

          OnCameraBecomingInactive(camera);
          newInactiveCameras.Add(camera);
        }

        // A camera that changed lists above is no longer in its old list, so it is skipped here;
        // only cameras gone from both lists are removed and their usage subtracted. Example: a
        // tracked active camera now found only among deleted cameras is both obsolete-active and
        // new-inactive. OnCameraBecomingInactive has already moved it and its usage, so this loop
        // leaves it alone.
        foreach (CCamera camera in obsoleteActiveCameras)
        {
          if (!m_inactiveCamerasWithVideoDirectory.Contains(camera.strMacAddress_Camera))
          {
            m_activeCamerasWithVideoDirectory.Remove(camera.strMacAddress_Camera);
            m_activeCameraDiskSpaceUsed -= camera.VideoSegments.DiskSpaceUsed;
          }
        }

        foreach (CCamera camera in obsoleteInactiveCameras)
        {
          if (!m_activeCamerasWithVideoDirectory.Contains(camera.strMacAddress_Camera))
          {
            m_inactiveCamerasWithVideoDirectory.Remove(camera.strMacAddress_Camera);
            m_inactiveCameraDiskSpaceUsed -= camera.VideoSegments.DiskSpaceUsed;
          }
        }

        count = newActiveCameras.Count + obsoleteActiveCameras.Count + newInactiveCameras.Count + obsoleteInactiveCameras.Count;
      }

      return count;
    }

    public VideoSegment FindEarliestVideoSegment(out CCamera camera)
    {
      return FindEarliestVideoSegment(false, out camera);
    }

    public VideoSegment FindEarliestUnprotectedVideoSegment(out CCamera camera)
    {
      return FindEarliestVideoSegment(true, out camera);
    }

    /// <summary>
    /// Compares each camera's earliest segment, or earliest unprotected segment, across both lists
    /// and keeps the one with the smallest StartFileTime; ties keep the camera seen first, active
    /// before inactive. Until a non-null segment turns up, each camera replaces the candidate. So
    /// when no camera has a segment, the result is null while camera holds the last camera checked,
    /// and callers test both.
    /// </summary>
    public VideoSegment FindEarliestVideoSegment(bool skipProtected, out CCamera camera)
    {
      camera = null;
      VideoSegment result = null;

      foreach (CCamera activeCamera in m_activeCamerasWithVideoDirectory)
      {
        VideoSegment segment = (skipProtected ? activeCamera.VideoSegments.EarliestUnprotectedVideoSegment : activeCamera.VideoSegments.EarliestVideoSegment);

        if (result == null)
        {
          camera = activeCamera;
          result = segment;
        }
        else if ((segment != null) && (segment.StartFileTime < result.StartFileTime))
        {
          camera = activeCamera;
          result = segment;
        }
      }

      foreach (CCamera inactiveCamera in m_inactiveCamerasWithVideoDirectory)
      {
        VideoSegment segment = (skipProtected ? inactiveCamera.VideoSegments.EarliestUnprotectedVideoSegment : inactiveCamera.VideoSegments.EarliestVideoSegment);

        if (result == null)
        {
          camera = inactiveCamera;
          result = segment;
        }
        else if ((segment != null) && (segment.StartFileTime < result.StartFileTime))
        {
          camera = inactiveCamera;
          result = segment;
        }
      }

      return result;
    }

    /// <summary>
    /// Deletes the oldest unprotected segment through its index's Delete; EnforceDiskQuota calls
    /// this repeatedly. It returns null without deleting when there is nothing to delete, when that
    /// camera's index is loading or rebuilding, or when Delete throws. That null ends
    /// EnforceDiskQuota's loop unless free space is critically low.
    /// </summary>
    public VideoSegment DeleteEarliestUnprotectedVideoSegment(out CCamera camera)
    {
      VideoSegment result = FindEarliestUnprotectedVideoSegment(out camera);

      if ((camera != null) && (result != null))
      {
        VideoSegmentsIndex videoSegmentsIndex = camera.VideoSegments;

        if (!videoSegmentsIndex.IsRebuilding && !videoSegmentsIndex.IsLoading)
        {
          try
          {
            videoSegmentsIndex.Delete(result);
          }
          catch (Exception ex)
          {
            ILog log = G.EvrotecEventLog;
            log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0} trying to delete the earliest video segment '{1}': {2}", MethodInfo.GetCurrentMethod().Name, camera.VideoSegments.VideoIdFromVideoSegment(result), ex));
            result = null;
          }
        }
        else
        {
          ILog log = G.EvrotecEventLog;
          log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "Avoiding deleting the earliest unprotected video segment in {0}, because the index is rebuilding or loading '{1}' (video segment: {2}).", MethodInfo.GetCurrentMethod().Name, camera.strCamNameNotNullOrEmpty, camera.VideoSegments.VideoIdFromVideoSegment(result)));
          result = null;
        }
      }

      return result;
    }

    /// <summary>
    /// Turns a video id into the segment's full path through VideoSegmentFromVideoId and
    /// GetFullFilePathForVideoSegment; it returns null if either step fails.
    /// </summary>
    public String FullPathFromVideoId(String videoId)
    {
      CCamera        dummy1;
      VideoSegmentsIndex dummy2;
      VideoSegment result = VideoSegmentFromVideoId(videoId, out dummy1, out dummy2);

      if ((dummy1 != null) && (result != null))
      {
        return GetFullFilePathForVideoSegment(dummy1, result);
      }
      else
      {
        return null;
      }
    }

    public VideoSegment VideoSegmentFromVideoId(String videoId)
    {
      CCamera         dummy1;
      VideoSegmentsIndex    dummy2;

      return VideoSegmentFromVideoId(videoId, out dummy1, out dummy2);
    }

    public VideoSegment VideoSegmentFromVideoId(String videoId, out VideoSegmentsIndex index)
    {
      index = null;

      CCamera dummy;
      return VideoSegmentFromVideoId(videoId, out dummy, out index);
    }

    public VideoSegment VideoSegmentFromVideoId(String videoId, out CCamera camera)
    {
      camera = null;

      VideoSegmentsIndex dummy;
      return VideoSegmentFromVideoId(videoId, out camera, out dummy);
    }

    /// <summary>
    /// A video id starts with the camera MAC followed by its first '\' or '/'; for "XX\rest" the
    /// MAC is "XX". The MAC is looked up in the active list first, then the inactive one, and the
    /// camera's index resolves the full id. An id with no separator, or with an untracked MAC,
    /// gives null.
    /// </summary>
    public VideoSegment VideoSegmentFromVideoId(String videoId, out CCamera camera, out VideoSegmentsIndex index)
    {
      camera = null;
      index = null;

      if (videoId != null)
      {
        // Extract camera MAC portion from video id.
        String cameraMac;

        int indexOfPathSeparator = videoId.IndexOfAny(new char[] { '\\', '/' });

        if (indexOfPathSeparator >= 0)
        {
          cameraMac = videoId.Substring(0, indexOfPathSeparator);

          if (m_activeCamerasWithVideoDirectory.Contains(cameraMac))
          {
            camera = m_activeCamerasWithVideoDirectory[cameraMac];
          }
          else if (m_inactiveCamerasWithVideoDirectory.Contains(cameraMac))
          {
            camera = m_inactiveCamerasWithVideoDirectory[cameraMac];
          }

          if (camera != null)
          {
            index = camera.VideoSegments;

            if (index != null)
            {
              return index.VideoSegmentFromVideoId(videoId);
            }
          }
        }
      }

      return null;
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is just a best effort; do not throw exceptions.")]
    public VideoSegment VideoSegmentFromFullFilePath(String fullFilePath)
    {
      CCamera       dummy1;
      VideoSegmentsIndex  dummy2;

      return VideoSegmentFromFullFilePath(fullFilePath, out dummy1, out dummy2);
    }

    public VideoSegment VideoSegmentFromFullFilePath(String fullFilePath, out VideoSegmentsIndex index)
    {
      index = null;

      CCamera dummyCamera;
      return VideoSegmentFromFullFilePath(fullFilePath, out dummyCamera, out index);
    }

    public VideoSegment VideoSegmentFromFullFilePath(String fullFilePath, out CCamera camera)
    {
      camera = null;

      VideoSegmentsIndex dummyIndex;
      return VideoSegmentFromFullFilePath(fullFilePath, out camera, out dummyIndex);
    }

    /// <summary>
    /// Reverses GetFullFilePathForVideoSegment. It walks up from the file to the day, month, year,
    /// camera and root folders, requires the root to equal m_rootVideoDirectory ignoring case, and
    /// parses the three date folders. A VideoSegment built from the file and that date supplies a
    /// StartTime, which is looked up in the index of the camera with the folder's MAC. Only the
    /// indexed segment is returned; any miss or exception gives null.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is just a best effort; do not throw exceptions.")]
    public VideoSegment VideoSegmentFromFullFilePath(String fullFilePath, out CCamera camera, out VideoSegmentsIndex index)
    {
      camera = null;
      index = null;

      if (!String.IsNullOrEmpty(fullFilePath))
      {
        try
        {
          String monthDirectoryName = null;
          String dayDirectoryName   = null;
          String yearDirectoryName  = null;
          String cameraDirectoryName = null;
          String recordingDirectoryName = null;

          dayDirectoryName = Path.GetDirectoryName(fullFilePath);

          if (!String.IsNullOrEmpty(dayDirectoryName))
          {
            monthDirectoryName = Path.GetDirectoryName(dayDirectoryName);
          }

          if (!String.IsNullOrEmpty(monthDirectoryName))
          {
            yearDirectoryName = Path.GetDirectoryName(monthDirectoryName);
          }

          if (!String.IsNullOrEmpty(yearDirectoryName))
          {
            cameraDirectoryName = Path.GetDirectoryName(yearDirectoryName);
          }

          if (!String.IsNullOrEmpty(cameraDirectoryName))
          {
            recordingDirectoryName = Path.GetDirectoryName(cameraDirectoryName);
          }

          if (!String.IsNullOrEmpty(recordingDirectoryName))
          {
            if (
              String.Compare(recordingDirectoryName, m_rootVideoDirectory, StringComparison.OrdinalIgnoreCase) == 0)
            {
              int dayNumber = 0;
              int monthNumber = 0;
              int yearNumber = 0;
              String monthString = Path.GetFileName(monthDirectoryName);
              String dayString = Path.GetFileName(dayDirectoryName);
              String yearString = Path.GetFileName(yearDirectoryName);

              // A failed parse stops the later parses, leaving those numbers at 0, so the range
              // check below rejects the path. For example, a day folder named "x" leaves
              // yearNumber at 0.
              bool success = true;

              if (success)
              {
                success = Int32.TryParse(dayString, out dayNumber);
              }

              if (success)
              {
                success = Int32.TryParse(monthString, out monthNumber);
              }

              if (success)
              {
                success = Int32.TryParse(yearString, out yearNumber);
              }

              // The lowest accepted year is the local year of FILETIME zero, matching the lower
              // clamp in RebuildSegmentsIndexFromFiles. The day is only checked against 1 to 31,
              // so a day past the month's end makes the DateTime constructor throw, and the catch
              // below turns that into a null result.
              int minyear = DateTime.FromFileTime(0).Year;
              const int minmonth = 1;
              const int maxmonth = 12;
              const int minday = 1;
              const int maxday = 31;

              if ((yearNumber >= minyear) && (yearNumber <= DateTime.MaxValue.Year) && (monthNumber >= minmonth) && (monthNumber <= maxmonth) && (dayNumber >= minday) && (dayNumber <= maxday))
              {
                DateTime directoryDateTime = new DateTime(yearNumber, monthNumber, dayNumber, 0, 0, 0, 0,
                  CultureInfo.InvariantCulture.Calendar, DateTimeKind.Local);

                VideoSegment videoSegment = VideoSegment.CreateFromFileInfo(new FileInfo(fullFilePath), directoryDateTime);

                if (videoSegment != null)
                {
                  String  cameraName;
                  String  cameraMac;
                  bool    success2 = ExtractCameraNameAndMacFromFolderName(Path.GetFileName(cameraDirectoryName), out cameraName, out cameraMac);

                  if (success2)
                  {
                    CCamera cameraFromMac = null;

                    if (m_activeCamerasWithVideoDirectory.Contains(cameraMac))
                    {
                      cameraFromMac = m_activeCamerasWithVideoDirectory[cameraMac];
                    }
                    else if (m_inactiveCamerasWithVideoDirectory.Contains(cameraMac))
                    {
                      cameraFromMac = m_inactiveCamerasWithVideoDirectory[cameraMac];
                    }

                    if (cameraFromMac != null)
                    {
                      VideoSegment indexedVideoSegment = cameraFromMac.VideoSegments.Find(videoSegment.StartTime);

                      if (indexedVideoSegment != null)
                      {
                        camera = cameraFromMac;
                        index = cameraFromMac.VideoSegments;
                        return indexedVideoSegment;
                      }
                    }
                  }
                }
              }
            }
          }
        }
        catch (Exception ex)
        {
          ILog log = G.EvrotecEventLog;
          log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0}: {1}", MethodInfo.GetCurrentMethod().Name, ex));
        }
      }

      return null;
    }

    /// <summary>
    /// Writes five lines of the form "&lt;object&gt;:1:&lt;name&gt;:&lt;value&gt;", then "/".
    /// RestoreState reads them back by position, so this order must match its reads: quota, root,
    /// maximum file size, minimum time between files, auto-save interval. The interval goes through
    /// XmlConvert so that XmlConvert.ToTimeSpan can parse it back whatever the culture.
    /// </summary>
    public void SaveState(StreamWriter sw)
    {
      String str;
      str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
        /*Obj*/ PersObj.VideoFileManager,
        /*Mode*/ 1,
        /*Via*/ "DiskQuotaBytes",
        /*To*/ DiskQuotaBytes);
      sw.WriteLine(str);

      str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
        /*Obj*/ PersObj.VideoFileManager,
        /*Mode*/ 1,
        /*Via*/ "RootVideoDirectory",
        /*To*/ RootVideoDirectory);
      sw.WriteLine(str);

      str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
        /*Obj*/ PersObj.VideoFileManager,
        /*Mode*/ 1,
        /*Via*/ "MaxVideoFileSizeBytes",
        /*To*/ MaxVideoFileSizeBytes);
      sw.WriteLine(str);

      str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
        /*Obj*/ PersObj.VideoFileManager,
        /*Mode*/ 1,
        /*Via*/ "MinTimeBetweenFilesMilliseconds",
        /*To*/ MinTimeBetweenFilesMilliseconds);
      sw.WriteLine(str);

      str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
        /*Obj*/ PersObj.VideoFileManager,
        /*Mode*/ 1,
        /*Via*/ "AutoSaveInterval",
        /*To*/ XmlConvert.ToString(AutoSaveInterval));
      sw.WriteLine(str);

      sw.WriteLine("/");
    }

    /// <summary>
    /// Reads the settings in SaveState order. It discards lines that only older file versions
    /// wrote, and reads later settings only when CPers reports a file version that has them. The
    /// quota goes through the DiskQuotaBytes setter and is therefore clamped, while the root path
    /// is stored straight into the field, bypassing the setter's checks and events.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "People won't do this kind of thing to their config files if they want it to work.")]
    public void RestoreState(StreamReader sr)
    {
      String cameraName;
      String cameraMac;
      String valueNumber;
      String valueString;

      if (CPers.GetParamsFromNextLine(sr, out valueNumber, out cameraName, out cameraMac, out valueString))
      {
        DiskQuotaBytes = Convert.ToInt64(valueString, CultureInfo.InvariantCulture);
      }

      if (CPers.GetParamsFromNextLine(sr, out valueNumber, out cameraName, out cameraMac, out valueString))
      {
        ILog log = G.EvrotecEventLog;
        log.Write(LogLevel.vSESS_HIST, String.Format(CultureInfo.InvariantCulture, "Setting SyriRen video path to {0}", valueString));
        m_rootVideoDirectory = valueString;
      }

      // Files older than 2.0.46 have two extra lines after the root path; reading and discarding
      // them keeps the following reads aligned.
      if (CPers.CompareFileVersionToVersion(2, 0, 46) < 0)
      {
        CPers.GetParamsFromNextLine(sr, out valueNumber, out cameraName, out cameraMac, out valueString);
        CPers.GetParamsFromNextLine(sr, out valueNumber, out cameraName, out cameraMac, out valueString);
      }

      // A setting missing from an older file version is not read at all, so the field keeps its
      // default.
      if (CPers.CompareFileVersionToVersion(1, 0, 11) >= 0)
      {
        if (CPers.GetParamsFromNextLine(sr, out valueNumber, out cameraName, out cameraMac, out valueString))
        {
          m_maxVideoFileSizeBytes = Convert.ToInt32(valueString, CultureInfo.InvariantCulture);
        }
      }

      if (CPers.CompareFileVersionToVersion(2, 0, 25) >= 0)
      {
        if (CPers.CompareFileVersionToVersion(2, 0, 50) < 0)
        {
          // Obsolete setting; read and discard.
          CPers.GetParamsFromNextLine(sr, out valueNumber, out cameraName, out cameraMac, out valueString);
        }
      }

      if (CPers.CompareFileVersionToVersion(2, 0, 32) >= 0)
      {
        if (CPers.GetParamsFromNextLine(sr, out valueNumber, out cameraName, out cameraMac, out valueString))
        {
          m_minTimeBetweenFilesMilliseconds = Convert.ToInt32(valueString, CultureInfo.InvariantCulture);
        }
      }

      if (CPers.CompareFileVersionToVersion(2, 0, 48) >= 0)
      {
        if (CPers.GetParamsFromNextLine(sr, out valueNumber, out cameraName, out cameraMac, out valueString))
        {
          // An interval that XmlConvert cannot parse is ignored, and the current interval stays.
          try
          {
            AutoSaveInterval = XmlConvert.ToTimeSpan(valueString);
          }
          catch (Exception)
          {
            // Do nothing.
          }
        }
      }

      // Once G.MainForm.bFirstRunWizardComplete is set, an empty root falls back to
      // RecommendedVideoDirectory and a missing root is created. If that fails, including when no
      // recommendation exists, the root becomes null, so IsRootVideoDirectoryValid reports it
      // invalid.
      if (G.MainForm.bFirstRunWizardComplete)
      {
        if (String.IsNullOrEmpty(m_rootVideoDirectory))
        {
          m_rootVideoDirectory = RecommendedVideoDirectory;
        }

        // Try to create the directory, but if someone selects [My] Documents or some other more protected directory, move on.
        try
        {
          if (!Directory.Exists(m_rootVideoDirectory))
          {
            Directory.CreateDirectory(m_rootVideoDirectory);
          }
        }
        catch (Exception ex)
        {
          ILog log = G.EvrotecEventLog;
          log.Write(String.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0} creating the root video directory '{1}'(that didn't exist):\r\n{2}", MethodInfo.GetCurrentMethod().Name, m_rootVideoDirectory, ex));
          m_rootVideoDirectory = null;
        }
      }
    }

    /// <summary>
    /// Lists the drives that IsDriveSupportedForVideoDirectory accepts and that have at least
    /// minSize bytes available, sorted with DriveInfoAvailableFreeSpaceComparer(false). A drive
    /// that throws while being checked is logged and skipped. A failure enumerating the drives
    /// returns null rather than an empty list.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Nothing for us to do if we do get an exception in this code, except to skip it.")]    
    private static List<DriveInfo> GetCandidateVideoDrives(long minSize, bool restrictToFixedDrives)
    {
      List<DriveInfo> result = new List<DriveInfo>();

      try
      {
        foreach (DriveInfo driveInfo in DriveInfo.GetDrives())
        {
          if (driveInfo != null)
          {
            try
            {
              if (IsDriveSupportedForVideoDirectory(driveInfo, restrictToFixedDrives) && (driveInfo.AvailableFreeSpace >= minSize))
              {
                result.Add(driveInfo);
              }
            }
            catch (Exception ex)
            {
              ILog log = G.EvrotecEventLog;
              log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0} for drive {1}, drive skipped: {2}", MethodInfo.GetCurrentMethod().Name, driveInfo.RootDirectory.FullName, ex.Message));
            }
          }
        }

        result.Sort(new DriveInfoAvailableFreeSpaceComparer(false));
      }
      catch (Exception ex)
      {
        ILog log = G.EvrotecEventLog;
        log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0}, exception getting available drives: {1}", MethodInfo.GetCurrentMethod().Name, ex.Message));
        return null;
      }

      return result;
    }

    /// <summary>
    /// Finds or creates &lt;camera&gt;\YYYY\MM\DD one level at a time and stops with null at the
    /// first level that fails. The zero-padded names match GetFullFilePathForVideoSegment, so both
    /// produce the same paths for a given start time.
    /// </summary>
    private String EnsureYearMonthDayVideoDirectory(String cameraVideoDirectoryValidated, DateTime dateTime)
    {
      String year = dateTime.Year.ToString("D4", CultureInfo.InvariantCulture);
      String yearVideoDirectory = EnsureSubDirectory(cameraVideoDirectoryValidated, year);

      if (!String.IsNullOrEmpty(yearVideoDirectory))
      {
        String month = dateTime.Month.ToString("D2", CultureInfo.InvariantCulture);
        String monthVideoDirectory = EnsureSubDirectory(yearVideoDirectory, month);

        if (!String.IsNullOrEmpty(monthVideoDirectory))
        {
          String day = dateTime.Day.ToString("D2", CultureInfo.InvariantCulture);
          String dayVideoDirectory = EnsureSubDirectory(monthVideoDirectory, day);

          if (!String.IsNullOrEmpty(dayVideoDirectory))
          {
            return dayVideoDirectory;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Returns parent\name when it exists or can be created; otherwise it logs the error and
    /// returns null.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Nothing for us to do if we do get an exception in this code, except to skip it.")]
    private String EnsureSubDirectory(String parentDirectoryValidated, String subDirectoryName)
    {
      String subDirectoryFullPath = System.IO.Path.Combine(parentDirectoryValidated, subDirectoryName);

      if (Directory.Exists(subDirectoryFullPath))
      {
        return subDirectoryFullPath;
      }

      DirectoryInfo createdDirectoryInfo = null;

      try
      {
        createdDirectoryInfo = Directory.CreateDirectory(subDirectoryFullPath);

        if (createdDirectoryInfo.Exists)
        {
          return subDirectoryFullPath;
        }
      }
      catch (Exception ex)
      {
        ILog log = G.EvrotecEventLog;
        log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0} when trying to create the sub-directory '{1}': {2}", MethodInfo.GetCurrentMethod().Name, subDirectoryFullPath, ex));
      }

      return null;
    }

    /// <summary>
    /// Empties each camera's VideoSegments index and then the list itself, and restarts the active
    /// total at zero, all under the lock.
    /// </summary>
    private void ClearActiveCamerasWithVideoDirectory()
    {
      lock (m_lockDiskSpaceSync)
      {
        foreach (CCamera camera in m_activeCamerasWithVideoDirectory)
        {
          UnsubscribeFromActiveCameraEvents(camera);
          camera.VideoSegments.Clear();
        }

        m_activeCamerasWithVideoDirectory.Clear();
        m_activeCameraDiskSpaceUsed = new StorageSpace(0, 0, 0);
      }
    }

    private void ClearInactiveCamerasWithVideoDirectory()
    {
      lock (m_lockDiskSpaceSync)
      {
        foreach (CCamera camera in m_inactiveCamerasWithVideoDirectory)
        {
          UnsubscribeFromInactiveCameraEvents(camera);
          camera.VideoSegments.Clear();
        }

        m_inactiveCamerasWithVideoDirectory.Clear();
        m_inactiveCameraDiskSpaceUsed = new StorageSpace(0, 0, 0);
      }
    }

    /// <summary>
    /// Classifies each camera folder under the root by its MAC, visiting names in case-insensitive
    /// current-culture order so the first folder decides when two share a MAC. The MAC of a current
    /// camera goes to the active list, the MAC of a deleted camera to the inactive list, and an
    /// unknown MAC gets a synthesized orphan camera in the inactive list. Each current camera
    /// without a folder is then added to the active list as well. With an invalid root, both lists
    /// come back empty.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Nothing for us to do if we do get an exception in this code, except to skip it.")]
    private int FindCamerasWithVideoDirectory(out CCameraCollection activeCamerasWithVideoDirectory, out CCameraCollection inactiveCamerasWithVideoDirectory)
    {
      activeCamerasWithVideoDirectory   = new CCameraCollection();
      inactiveCamerasWithVideoDirectory = new CCameraCollection();

      CCameraCollection cameras         = G.CameraMgr.GetCameraCollectionCopy();
      CCameraCollection deletedCameras  = G.CameraMgr.GetDeletedCameraCollectionCopy();

      bool isRootVideoDirectoryValid = IsRootVideoDirectoryValid;

      if (!isRootVideoDirectoryValid)
      {
        ILog log = G.EvrotecEventLog;
        log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "{0}: Root video directory is unexpectedly invalid.", MethodInfo.GetCurrentMethod().Name));
      }
      else
      {
        DirectoryInfo rootVideoDirectoryInfo = new DirectoryInfo(RootVideoDirectory);
        var cameraVideoSubDirectoryInfos = rootVideoDirectoryInfo.GetDirectories(_cameraVideoDirectorySearchPattern);
        Array.Sort(cameraVideoSubDirectoryInfos, new DirectoryInfoNameComparer(StringComparison.CurrentCultureIgnoreCase));

        foreach (DirectoryInfo cameraVideoSubDirectoryInfo in cameraVideoSubDirectoryInfos)
        {
          String cameraName;
          String cameraMac;
          bool success = ExtractCameraNameAndMacFromFolderName(cameraVideoSubDirectoryInfo.Name, out cameraName, out cameraMac);

          if (success)
          {
            if (cameras.Contains(cameraMac))
            {
              CCamera camera = cameras[cameraMac];

              if ((!activeCamerasWithVideoDirectory.Contains(cameraMac)) && (!inactiveCamerasWithVideoDirectory.Contains(cameraMac)))
              {
                activeCamerasWithVideoDirectory.Add(camera);

                // EnsureCameraVideoDirectory renames this folder to the camera's current name when
                // no folder with that name exists yet.
                if (camera.strCamNameNotNullOrEmpty != cameraName)
                {
                  // If we don't call this, then this inconsistency will show up as a camera name change.
                  EnsureCameraVideoDirectory(camera);
                }
              }
            }
            else if (deletedCameras.Contains(cameraMac))
            {
              CCamera camera = deletedCameras[cameraMac];

              if ((!activeCamerasWithVideoDirectory.Contains(cameraMac)) && (!inactiveCamerasWithVideoDirectory.Contains(cameraMac)))
              {
                inactiveCamerasWithVideoDirectory.Add(camera);
              }

              if (camera.strCamNameNotNullOrEmpty != cameraName)
              {
                // If we don't call this, then this inconsistency will show up as a camera name change.
                EnsureCameraVideoDirectory(camera);
              }
            }
            else
            {
              // Recorded video exists for a camera we don't know about.  Synthesize a camera with the appropriate Name and MAC address.
              CCamera camera = CreateOrphanCamera(cameraName, cameraMac);

              if ((!activeCamerasWithVideoDirectory.Contains(cameraMac)) && (!inactiveCamerasWithVideoDirectory.Contains(cameraMac)))
              {
                inactiveCamerasWithVideoDirectory.Add(camera);
              }
            }
          }
        }
        
        foreach (CCamera camera in cameras)
        {
          if (!activeCamerasWithVideoDirectory.Contains(camera.strMacAddress_Camera))
          {
            activeCamerasWithVideoDirectory.Add(camera);
          }
        }
      }

      return activeCamerasWithVideoDirectory.Count + inactiveCamerasWithVideoDirectory.Count;
    }

    /// <summary>
    /// Stands in for a camera known only from its folder. It is a CCamera constructed with -1 and
    /// given the folder's MAC and name, so it can carry an index in the inactive list.
    /// </summary>
    private CCamera CreateOrphanCamera(String cameraName, String cameraMacAddress)
    {
      CCamera result = new CCamera(-1);

      result.strMacAddress_Camera = cameraMacAddress;
      result.strAssignedName      = cameraName;

      return result;
    }

    /// <summary>
    /// With an invalid root, or when DriveInfo throws, this returns C.s64FreeSpaceLowerLimit + 1.
    /// That is one above the limit, so the low-space checks, which test for less than the limit, do
    /// not fire.
    /// </summary>
    private long GetRootVideoDirectoryDriveAvailableFreeSpace()
    {
      if (IsRootVideoDirectoryValid)
      {
        try
        {
          DriveInfo driveInfo = new DriveInfo(RootVideoDirectory);
          return driveInfo.AvailableFreeSpace;
        }
        catch (Exception)
        {
        }
      }

      // Invalid root directory.
      return C.s64FreeSpaceLowerLimit + 1;
    }

    /// <summary>
    /// Starts the worker only when m_stopWorkerThreadEvent is signalled, meaning none is running or
    /// the running one has been asked to stop. A thread still stored in m_workerThread gets up to
    /// 2000 ms to exit first. The event is reset before the new thread starts, so the new thread
    /// does not see a stop request at once, and later calls do nothing.
    /// </summary>
    private void StartWorkerThread()
    {
      bool doCreateThread = m_stopWorkerThreadEvent.WaitOne(0, false);

      if (doCreateThread)
      {
        if (m_workerThread != null)
        {
          // The previous worker thread has been asked to exit; wait for it to exit before creating
          // a new worker thread.
          G.EvrotecEventLog.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "Warning: WorkerThreadProc was running while still being signalled to quit.  Waiting for a bit to let it exit."));
          Thread oldWorkerThread = m_workerThread;

          try
          {
            bool success = oldWorkerThread.Join(2000);

            if (success)
            {
              G.EvrotecEventLog.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "Old WorkerThreadProc exited."));
            }
            else
            {
              G.EvrotecEventLog.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "Timed out waiting for old WorkerThreadProc exited."));
            }
          }
          catch (Exception ex)
          {
            ILog log = G.EvrotecEventLog;
            log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "Exception waiting for old WorkerThreadProc to exit.\r\n{0}", ex));
          }
        }

        m_stopWorkerThreadEvent.Reset();
        m_workerThread = new Thread(new ThreadStart(WorkerThreadProc));
        m_workerThread.IsBackground = true;
        m_workerThread.Name = "VideoFileManager Worker Thread";

        lock (G.Lock_ThreadCreation)
        {
          m_workerThread.Start();
        }
      }
    }

    /// <summary>
    /// Signals the worker to leave its wait loop and, when waitForThreadStop is true, blocks until
    /// the thread ends. The worker clears m_workerThread in its finally block.
    /// </summary>
    private void StopWorkerThread(bool waitForThreadStop)
    {
      m_stopWorkerThreadEvent.Set();

      if (waitForThreadStop)
      {
        Thread workerThread = m_workerThread;

        try
        {
          if (workerThread != null)
          {
            workerThread.Join();
          }
        }
        catch (Exception ex)
        {
          String message = String.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0}.{1}:\r\n{2}", MethodInfo.GetCurrentMethod().DeclaringType.FullName, MethodInfo.GetCurrentMethod().Name, ex);
          G.EvrotecEventLog.Write(LogLevel.vEVROTEC, message);
        }
      }
    }

    /// <summary>
    /// Deletes the top-level "WVR S* E.*" files in each tracked camera's nominal folder whose
    /// encoded start time is older than now minus cleanupAgeThreshold. All deleted paths are logged
    /// in one entry. Subfolders are not searched, so files in the date tree are left alone. The
    /// cameras are copied into a list first rather than enumerating the live collections during the
    /// file work.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Nothing for us to do if we do get an exception in this code, except to skip it.")]
    private void CleanupOldOrphanRecordings(TimeSpan cleanupAgeThreshold)
    {
      DateTime cleanupAgeThresholdDateTime = DateTime.Now.Subtract(cleanupAgeThreshold);

      List<String> deletedRecordings = new List<String>();

      try
      {
        List<CCamera> cameras = new List<CCamera>();
        cameras.AddRange(m_activeCamerasWithVideoDirectory);
        cameras.AddRange(m_inactiveCamerasWithVideoDirectory);

        foreach (CCamera camera in cameras)
        {
          String cameraVideoDirectory = GetNominalCameraVideoDirectory(camera);

          if (!String.IsNullOrEmpty(cameraVideoDirectory) && Directory.Exists(cameraVideoDirectory))
          {
            String[] recordingFiles = Directory.GetFiles(cameraVideoDirectory, _recordedVideoFileSearchPattern, SearchOption.TopDirectoryOnly);

            if (recordingFiles != null)
            {
              foreach (String recordingFile in recordingFiles)
              {
                bool deleted = CleanupOldOrphanRecording(recordingFile, cleanupAgeThresholdDateTime);

                if (deleted)
                {
                  deletedRecordings.Add(recordingFile);
                }
              }
            }
          }
        }

        if (deletedRecordings.Count > 0)
        {
          ILog log = G.EvrotecEventLog;
          log.Write(LogLevel.vSESS_HIST, String.Format(CultureInfo.InvariantCulture, "{0}.{1} has deleted the following old orphan recordings that are older than {2:s}:\r\n{3}", MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, cleanupAgeThresholdDateTime, String.Join("\r\n", deletedRecordings.ToArray())));          
        }
      }
      catch (Exception ex)
      {
        String message = String.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0}.{1}:\r\n{2}", MethodInfo.GetCurrentMethod().DeclaringType.FullName, MethodInfo.GetCurrentMethod().Name, ex);
        G.EvrotecEventLog.Write(LogLevel.vEVROTEC, message);
      }
    }

    /// <summary>
    /// Accepts only a name that splits on spaces into at least three parts, with "WVR" first and
    /// "S&lt;timestamp&gt;" second, as GetFullFilePathForNewRecording builds it. A file whose time
    /// parses and is older than the threshold is deleted through G.DeleteFile, passing 2. Any other
    /// file is kept.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Nothing for us to do if we do get an exception in this code, except to skip it.")]
    private static bool CleanupOldOrphanRecording(String fullFileName, DateTime cleanupAgeThresholdDateTime)
    {
      String fileName = Path.GetFileNameWithoutExtension(fullFileName);

      if (fileName.StartsWith("WVR"))
      {
        String[] parts = fileName.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);

        if ((parts != null) && (parts.Length >= 3) && (parts[0] == "WVR"))
        {
          DateTime startTime = DateTime.Now;
          bool success = TryParseStartTimeFromRecordingFileNamePart(parts[1], out startTime);

          if (success)
          {
            if (startTime < cleanupAgeThresholdDateTime)
            {
              return G.DeleteFile(fullFileName, false, 2);
            }
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Strips the leading 'S' and parses the rest with the pattern used when naming, where FFFFFFF
    /// allows up to seven fraction digits. The caller's split drops empty entries, so the token has
    /// a first character to test. Tokens shorter than 22 characters are rejected without parsing.
    /// </summary>
    private static bool TryParseStartTimeFromRecordingFileNamePart(String startTimePart, out DateTime startTime)
    {
      startTime = DateTime.Now;

      if ((startTimePart != null) && (startTimePart[0] == 'S') && (startTimePart.Length >= 22))
      {
        String startTimeStr = startTimePart.Substring(1);
        return DateTime.TryParseExact(startTimeStr, "yyyy-MM-ddTHHmmss.FFFFFFFzzzz", CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault | DateTimeStyles.AssumeLocal, out startTime);
      }

      return false;
    }

    /// <summary>
    /// Arms the one-shot disk check unless one is already pending. The timer is created on first
    /// use with AutoReset off, so each Start gives one Elapsed. The delay is 2000 ms if the last
    /// enforcement is older than m_enforceDiskQuotaRepeatInterval, otherwise the full interval.
    /// With the 30 s interval, a call 10 s after an enforcement pass waits 30 s, not the remaining
    /// 20.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "System.Timers.Timer is actually disposed when needed - true field changes, false field is never called in actual execution.")]
    private void CheckDiskUsage()
    {
      bool initializeTimer = (m_checkDiskUsageTimer == null);

      if (initializeTimer)
      {
        m_checkDiskUsageTimer = new System.Timers.Timer();
        m_checkDiskUsageTimer.AutoReset = false;
        m_checkDiskUsageTimer.Interval  = 2000d;
        m_checkDiskUsageTimer.Enabled   = false;
        m_checkDiskUsageTimer.Elapsed   += new ElapsedEventHandler(CheckDiskUsageTimer_Elapsed);
      }

      if (!m_checkDiskUsageTimer.Enabled)
      {
        // Allow the timer to fire somewhat quickly if it's time to enforce the
        // disk quota again.
        if (DateTime.Now > m_enforceDiskQuotaLastDateTime.Add(m_enforceDiskQuotaRepeatInterval))
        {
          m_checkDiskUsageTimer.Interval  = 2000d;
        }
        else
        {
          m_checkDiskUsageTimer.Interval  = m_enforceDiskQuotaRepeatInterval.TotalMilliseconds;
        }

        m_checkDiskUsageTimer.Start();
      }
    }

    /// <summary>
    /// Runs on a thread-pool thread. It signals the worker when used bytes exceed the quota.
    /// Otherwise, when the root drive's free space is below C.s64FreeSpaceLowerLimit, it raises
    /// LowAvailableFreeSpaceSinceQuotaChange once (not while G.bConvertingAllCameras is set) and
    /// signals the worker anyway, so deletion also responds to a nearly full drive that is under
    /// quota.
    /// </summary>
    private void CheckDiskUsageTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      SyriRenCultureManager.SetThreadCulture();

      // Avoid repeatedly enforcing the disk quota.
      m_checkDiskUsageTimer.Stop();

      long totalUsedBytes = m_activeCameraDiskSpaceUsed.UsedBytes + m_inactiveCameraDiskSpaceUsed.UsedBytes;

      if (totalUsedBytes > m_diskQuotaBytes)
      {
        m_enforceDiskQuotaEvent.Set();
      }
      else
      {
        if (GetRootVideoDirectoryDriveAvailableFreeSpace() < C.s64FreeSpaceLowerLimit)
        {
          if (!m_lowAvailableFreeSpaceSinceQuotaChange && !G.bConvertingAllCameras)
          {
            m_lowAvailableFreeSpaceSinceQuotaChange = true;
            EventHelper.FireEventAsync<EventHandler, EventArgs>(LowAvailableFreeSpaceSinceQuotaChange, this, EventArgs.Empty, G.EvrotecEventLog);
          }

          m_enforceDiskQuotaEvent.Set();
        }
      }
    }

    /// <summary>
    /// Deletes up to maxFilesToDeleteAtOnce of the oldest unprotected segments. When the drive is
    /// above the free-space limit, it stops once used bytes drop under the quota or nothing more
    /// can be deleted. Below the limit, diskQuotaMet stays false, so it keeps deleting until the
    /// maximum is reached. It deletes nothing during a load or rebuild. It returns whether usage is
    /// now under the quota and stores the run time for CheckDiskUsage.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "We use the DeleteEarliestUnprotectedVideoSegment result to determine the low available free space issue is due to a low total free space based solely on videos vs. a full hard drive. And there may be no (unprotected) files to delete so we need to be careful about null values without compromise.")]
    private bool EnforceDiskQuota(int maxFilesToDeleteAtOnce)
    {
      long rootDirectoryAvailableFreeSpace = GetRootVideoDirectoryDriveAvailableFreeSpace();
      bool lowlyLowDiskSpace = (rootDirectoryAvailableFreeSpace < C.s64FreeSpaceLowerLimit);
      bool diskQuotaMet = false;

      if (!lowlyLowDiskSpace)
      {
        diskQuotaMet = (TotalDiskSpaceUsed.UsedBytes < m_diskQuotaBytes);
      }

      if (!m_loadingAll && !m_rebuildingAll)
      {
        // Example: with a quota of 100 GB, 103 GB used and 1 GB segments, a normal pass deletes
        // four segments. After three deletions usage is 100, which is not under 100; the fourth
        // brings it to 99.
        for (int i = 0; (i < maxFilesToDeleteAtOnce) && !diskQuotaMet; i++)
        {
          CCamera camera;
          VideoSegment videoSegment = DeleteEarliestUnprotectedVideoSegment(out camera);

          if (!lowlyLowDiskSpace)
          {
            // If we can't delete the earliest item due to protection status or no segments at all, stop.
            diskQuotaMet = ((videoSegment == null) || (TotalDiskSpaceUsed.UsedBytes < m_diskQuotaBytes));
          }
        }
      }

      m_enforceDiskQuotaLastDateTime = DateTime.Now;

      return (TotalDiskSpaceUsed.UsedBytes < m_diskQuotaBytes);
    }

    /// <summary>
    /// Runs until the stop event or G.EvrotecTerminatingEvent is signalled. It first removes orphan
    /// recordings older than 30 days, then waits for the next auto-save time or a quota signal.
    /// WaitAny reports the lowest signalled index, so a stop wins over a pending quota signal. On a
    /// timeout it saves each index that is not loading or rebuilding. After any save that wrote
    /// something, it pauses up to 10 s and returns early only on a stop.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Nothing for us to do if we do get an exception in this code, except to skip it.")]
    private void WorkerThreadProc()
    {
      SyriRenCultureManager.SetThreadCulture();

      WaitHandle[] waitHandles = new WaitHandle[] {m_stopWorkerThreadEvent, G.EvrotecTerminatingEvent, m_enforceDiskQuotaEvent};

      try
      {
        CleanupOldOrphanRecordings(new TimeSpan(30, 0, 0, 0));

        DateTime saveSegmentsPeriodicallyDue = DateTime.Now.Add(m_autoSaveInterval);

        bool isRunning = true;

        while (isRunning)
        {
          // Clamped at zero, so an overdue save becomes an immediate timeout rather than a
          // negative wait.
          int timeUntilDueMs = Math.Max((int)(saveSegmentsPeriodicallyDue.Subtract(DateTime.Now).TotalMilliseconds), 0);

          switch (WaitHandle.WaitAny(waitHandles, timeUntilDueMs, false))
          {
            case 0:   // m_stopWorkerThreadEvent
            case 1:   // G.EvrotecTerminatingEvent
              // The stop event or application is terminating.
              isRunning = false;
              break;

            case 2:   // m_enforceDiskQuotaEvent
              bool enforcedDiskQuota = EnforceDiskQuota(_enforceDiskQuotaMaxFilesToDeleteAtOnce);

              // When the quota is still exceeded, the timer is re-armed with the repeat interval,
              // so another pass follows 30 s later even if no new segment arrives.
              if (!enforcedDiskQuota)
              {
                if (m_checkDiskUsageTimer != null)
                {
                  m_checkDiskUsageTimer.Stop();
                  m_checkDiskUsageTimer.Interval = m_enforceDiskQuotaRepeatInterval.TotalMilliseconds;
                  m_checkDiskUsageTimer.Start();
                }
              }

              // The manual-reset event must be cleared here, or the next WaitAny would return
              // index 2 at once.
              m_enforceDiskQuotaEvent.Reset();
              break;

            default:
              // Time to use spare time to save some segment files.
              saveSegmentsPeriodicallyDue = DateTime.Now.Add(m_autoSaveInterval);

              // The next due time was set before saving, so the interval is measured from the
              // start of this save round rather than its end.
              try
              {
                // Create a snapshot list of all our cameras rather than use the actual lists:
                // 1) The underlying lists shouldn't be locked while saving files.
                // 2) Applications can ask to remove or add cameras at anytime (on the main thread).
                List<CCamera> cameras = new List<CCamera>();
                cameras.AddRange(m_activeCamerasWithVideoDirectory);
                cameras.AddRange(m_inactiveCamerasWithVideoDirectory);

                foreach (CCamera camera in cameras)
                {
                  VideoSegmentsIndex videoSegmentsIndex = camera.VideoSegments;

                  if (!videoSegmentsIndex.IsLoading && !videoSegmentsIndex.IsRebuilding)
                  {
                    int savedCount = videoSegmentsIndex.Save(null);

                    if (savedCount > 0)
                    {
                      // Give up the processor so a potentially higher priority thread can take over for a period of time.
                      switch (WaitHandle.WaitAny(waitHandles, 10000, false))
                      {
                        // Index 2 (a quota signal) falls through to default here and stays set for
                        // the outer wait; a timeout also just moves on to the next camera.
                        case 0:   // m_stopWorkerThreadEvent
                        case 1:   // G.EvrotecTerminatingEvent
                          // The stop event or application is terminating. Quit now and don't save any other camera's index data right away.
                          isRunning = false;
                          break;

                        default:
                          break;
                      }

                      if (!isRunning)
                      {
                        break;
                      }
                    }
                  }
                }
              }
              catch (Exception ex)
              {
                String message = String.Format(CultureInfo.InvariantCulture, "Unexpected exception (case 2) in {0}.{1}:\r\n{2}", MethodInfo.GetCurrentMethod().DeclaringType.FullName, MethodInfo.GetCurrentMethod().Name, ex);
                G.EvrotecEventLog.Write(LogLevel.vEVROTEC, message);
              }

              break;
          }
        }
      }
      catch (Exception ex)
      {
        String message = String.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0}.{1}:\r\n{2}", MethodInfo.GetCurrentMethod().DeclaringType.FullName, MethodInfo.GetCurrentMethod().Name, ex);
        G.EvrotecEventLog.Write(LogLevel.vEVROTEC, message);
      }
      finally
      {
        // This thread will soon leave.
        m_workerThread = null;

        // Ensure the disk quota timer is stopped.
        if (m_checkDiskUsageTimer != null)
        {
          // Stops the timer so that no check fires while no worker is listening; CheckDiskUsage
          // can re-arm it after a new worker starts.
          if (m_checkDiskUsageTimer.Enabled)
          {
            m_checkDiskUsageTimer.Stop();
          }
        }
      }
    }

    private void OnDeletedVideoFile(CCamera camera, VideoSegment segment, FileInfo deletedFileInfo)
    {
      OnDeletedVideoFile_DeleteEmptyFolders(camera, segment, deletedFileInfo);
    }

    /// <summary>
    /// Removes the day folder if the deletion left it empty, then the month and the year folders in
    /// turn, stopping at the first folder that still holds something. The camera folder itself is
    /// not removed. Errors are logged and otherwise ignored, because the file is already gone.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Nothing for us to do if we do get an exception in this code, except to ignore it.")]
    private void OnDeletedVideoFile_DeleteEmptyFolders(CCamera camera, VideoSegment segment, FileInfo deletedFileInfo)
    {
      try
      {
        DirectoryInfo dayDirectoryInfo = deletedFileInfo.Directory;
        DirectoryInfo monthDirectoryInfo = dayDirectoryInfo.Parent;
        DirectoryInfo yearDirectoryInfo = monthDirectoryInfo.Parent;

        if (dayDirectoryInfo.Exists && FileSystemHelpers.IsDirectoryEmpty(dayDirectoryInfo))
        {
          dayDirectoryInfo.Delete();

          if (monthDirectoryInfo.Exists && FileSystemHelpers.IsDirectoryEmpty(monthDirectoryInfo))
          {
            monthDirectoryInfo.Delete();

            if (yearDirectoryInfo.Exists && FileSystemHelpers.IsDirectoryEmpty(yearDirectoryInfo))
            {
              yearDirectoryInfo.Delete();
            }
          }
        }
      }
      catch (Exception ex)
      {
        ILog log = G.EvrotecEventLog;
        log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0}: {1}", MethodInfo.GetCurrentMethod().Name, ex));
      }
    }

    private void SubscribeToActiveCameraEvents(CCamera activeCamera)
    {
    }

    private void SubscribeToInactiveCameraEvents(CCamera inactiveCamera)
    {
    }

    private void UnsubscribeFromActiveCameraEvents(CCamera activeCamera)
    {
    }

    private void UnsubscribeFromInactiveCameraEvents(CCamera inactiveCamera)
    {
    }

    /// <summary>
    /// Moves the camera from the inactive list to the active list and carries its index's
    /// DiskSpaceUsed from one total to the other. Either step is skipped when already done, so
    /// repeated calls do not double count. It then ensures the camera folder, creating or renaming
    /// it as needed.
    /// </summary>
    private void OnCameraBecomingActive(CCamera camera)
    {
      lock (m_lockDiskSpaceSync)
      {
        String macAddress = camera.strMacAddress_Camera;

        if (m_inactiveCamerasWithVideoDirectory.Contains(macAddress))
        {
          m_inactiveCamerasWithVideoDirectory.Remove(macAddress);
          m_inactiveCameraDiskSpaceUsed -= camera.VideoSegments.DiskSpaceUsed;
        }

        if (!m_activeCamerasWithVideoDirectory.Contains(macAddress))
        {
          m_activeCamerasWithVideoDirectory.Add(camera);
          m_activeCameraDiskSpaceUsed += camera.VideoSegments.DiskSpaceUsed;
        }

        EnsureCameraVideoDirectory(camera);
      }
    }

    /// <summary>
    /// Mirror of OnCameraBecomingActive without the folder step: the camera and its usage move from
    /// the active list to the inactive list.
    /// </summary>
    private void OnCameraBecomingInactive(CCamera camera)
    {
      lock (m_lockDiskSpaceSync)
      {
        String macAddress = camera.strMacAddress_Camera;

        if (m_activeCamerasWithVideoDirectory.Contains(macAddress))
        {
          m_activeCamerasWithVideoDirectory.Remove(macAddress);
          m_activeCameraDiskSpaceUsed -= camera.VideoSegments.DiskSpaceUsed;
        }

        if (!m_inactiveCamerasWithVideoDirectory.Contains(macAddress))
        {
          m_inactiveCamerasWithVideoDirectory.Add(camera);
          m_inactiveCameraDiskSpaceUsed += camera.VideoSegments.DiskSpaceUsed;
        }
      }
    }

    /// <summary>
    /// A created camera whose MAC G.IsValidMA accepts becomes active; the first-time variant below
    /// does the same.
    /// </summary>
    private void CameraMgr_OnCameraObjectCreated(object sender, CCameraMgr.CameraMgrEventArgs e)
    {
      CCamera camera = e.Camera;

      if (camera != null)
      {
        String macAddress = camera.strMacAddress_Camera;

        if (G.IsValidMA(macAddress))
        {
          OnCameraBecomingActive(camera);
        }
      }
    }

    private void CameraMgr_OnCameraObjectCreated_FirstTime(object sender, CCameraMgr.CameraMgrEventArgs e)
    {
      CCamera camera = e.Camera;

      if (camera != null)
      {
        String macAddress = camera.strMacAddress_Camera;

        if (G.IsValidMA(macAddress))
        {
          OnCameraBecomingActive(camera);
        }
      }
    }

    /// <summary>
    /// A destroyed camera moves to the inactive list together with its usage. Its recordings still
    /// count against the quota, and FindEarliestVideoSegment still considers them for deletion.
    /// </summary>
    private void CameraMgr_OnCameraObjectDestroyed(object sender, CCameraMgr.CameraMgrEventArgs e)
    {
      CCamera camera = e.Camera;

      if (camera != null)
      {
        String macAddress = camera.strMacAddress_Camera;

        if (G.IsValidMA(macAddress))
        {
          OnCameraBecomingInactive(camera);
        }
      }
    }

    /// <summary>
    /// Queues the camera and restarts a one-shot 4000 ms timer, so a burst of changes ends in a
    /// single rename pass. Changes at 0, 1 and 3 s, for example, run the callback at about 7 s.
    /// </summary>
    private void CameraMgr_OnAnyCameraNameChanged(object sender, CCamera.CameraEventArgs e)
    {
      CCamera camera = sender as CCamera;

      if (camera != null)
      {
        lock (m_cameraNameChangeList)
        {
          if (!m_cameraNameChangeList.Contains(camera))
          {
            m_cameraNameChangeList.Add(camera);
          }

          if (m_cameraNameChangeTimer == null)
          {
            m_cameraNameChangeTimer = new System.Threading.Timer(new TimerCallback(CameraNameChangeCallback), null, 4000, Timeout.Infinite);
          }
          else
          {
            m_cameraNameChangeTimer.Change(4000, Timeout.Infinite);
          }
        }
      }
    }

    /// <summary>
    /// Only a camera without an assigned name is queued. The timer is then set to 1000 ms, which
    /// also shortens any pending name-change wait to 1 s.
    /// </summary>
    private void CameraMgr_OnAnyCameraNumberChanged(object sender, CCamera.CameraEventArgs e)
    {
      CCamera camera = sender as CCamera;

      if (camera != null)
      {
        lock (m_cameraNameChangeList)
        {
          if (string.IsNullOrEmpty(camera.strAssignedName))
          {
            if (!m_cameraNameChangeList.Contains(camera))
            {
              m_cameraNameChangeList.Add(camera);
            }

            if (m_cameraNameChangeTimer == null)
            {
              m_cameraNameChangeTimer = new System.Threading.Timer(new TimerCallback(CameraNameChangeCallback), null, 1000, Timeout.Infinite);
            }
            else
            {
              m_cameraNameChangeTimer.Change(1000, Timeout.Infinite);
            }
          }
        }
      }
    }

    /// <summary>
    /// Takes the queued cameras and disposes the timer under the lock, so a change that arrives
    /// meanwhile starts a fresh timer. The folder renames then run outside the lock through
    /// EnsureCameraVideoDirectory.
    /// </summary>
    private void CameraNameChangeCallback(Object state)
    {
      SyriRenCultureManager.SetThreadCulture();

      List<CCamera> cameras = null;
      lock (m_cameraNameChangeList)
      {
        cameras = new List<CCamera>(m_cameraNameChangeList);
        m_cameraNameChangeList.Clear();
        if (m_cameraNameChangeTimer != null)
        {
          m_cameraNameChangeTimer.Dispose();
        }
        m_cameraNameChangeTimer = null;
      }

      foreach (CCamera camera in cameras)
      {
        EnsureCameraVideoDirectory(camera);
      }
    }

    /// <summary>
    /// Adds the segment's size to its camera's total. It arms a disk check only when the index is
    /// loaded and not rebuilding, so no check starts while an index is still being filled.
    /// </summary>
    void IVideoFileManagerCallback.OnVideoSegmentAdded(CCamera camera, VideoSegment segment)
    {
      if ((camera == null) || (segment == null))
      {
        return;
      }

      OnVideoSegmentAdded_UpdateDiskUsage(camera, segment);
      OnVideoSegmentOrSegmentsAdded_CheckQuota(camera);
    }

    void IVideoFileManagerCallback.OnVideoSegmentsAdded(CCamera camera, List<VideoSegment> segments)
    {
      if ((camera == null) || (segments == null))
      {
        return;
      }

      OnVideoSegmentsAdded_UpdateDiskUsage(camera, segments);
      OnVideoSegmentOrSegmentsAdded_CheckQuota(camera);
    }

    /// <summary>
    /// Only the totals change on removal; no disk check is armed.
    /// </summary>
    void IVideoFileManagerCallback.OnVideoSegmentRemoved(CCamera camera, VideoSegment segment)
    {
      if ((camera == null) || (segment == null))
      {
        return;
      }

      OnVideoSegmentRemoved_UpdateDiskUsage(camera, segment);
    }

    void IVideoFileManagerCallback.OnVideoSegmentsRemoved(CCamera camera, List<VideoSegment> segments)
    {
      if ((camera == null) || (segments == null))
      {
        return;
      }

      OnVideoSegmentsRemoved_UpdateDiskUsage(camera, segments);
    }

    /// <summary>
    /// Renames the file after HasThumbnail changed. A clone with the flag flipped back gives the
    /// name the file still has on disk (newFileInfo here), and the segment gives the name it should
    /// now have (oldFileInfo here). The rename helper takes them in that order and moves from the
    /// first to the second.
    /// </summary>
    void IVideoFileManagerCallback.OnVideoSegmentHasThumbnailChanged(CCamera camera, VideoSegment segment)
    {
      if ((camera == null) || (segment == null))
      {
        return;
      }

      bool oldFlagValue = segment.HasThumbnail;

      VideoSegment segmentWithOldFlagValue = segment.Clone();
      segmentWithOldFlagValue.HasThumbnail = !oldFlagValue;

      FileInfo oldFileInfo  = new FileInfo(GetFullFilePathForVideoSegment(camera, segment));
      FileInfo newFileInfo  = new FileInfo(GetFullFilePathForVideoSegment(camera, segmentWithOldFlagValue));

      OnVideoSegmentPropertyChanged_RenameForFlagChange(camera, segment, newFileInfo, oldFileInfo);
    }

    /// <summary>
    /// Renames as for the thumbnail flag, then sets the read-only attribute to match
    /// segment.IsProtected. The attribute is set on whichever path holds the file: the new name if
    /// the rename worked, otherwise the old one. Finally the segment's size moves between the
    /// protected and unprotected parts of the camera's total.
    /// </summary>
    void IVideoFileManagerCallback.OnVideoSegmentIsProtectedChanged(CCamera camera, VideoSegment segment)
    {
      if ((camera == null) || (segment == null))
      {
        return;
      }

      bool oldFlagValue = segment.IsProtected;

      VideoSegment segmentWithOldFlagValue = segment.Clone();
      segmentWithOldFlagValue.IsProtected = !oldFlagValue;

      FileInfo    oldFileInfo       = new FileInfo(GetFullFilePathForVideoSegment(camera, segment));
      FileInfo    newFileInfo       = new FileInfo(GetFullFilePathForVideoSegment(camera, segmentWithOldFlagValue));

      bool        renameSuccess     = OnVideoSegmentPropertyChanged_RenameForFlagChange(camera, segment, newFileInfo, oldFileInfo);

      // Must be after a rename so that the file attribute set does not crash/deny due to a read only access.
      OnVideoSegmentIsProtectedChanged_UpdateReadOnly(camera, segment, oldFlagValue, (renameSuccess ? oldFileInfo : newFileInfo));
      OnVideoSegmentIsProtectedChanged_UpdateDiskUsage(camera, segment, oldFlagValue);
    }

    /// <summary>
    /// Renames as for the other flags, then writes the current TriggeredEmailAlert value into the
    /// file's "LukTriggeredEmailAlert" metadata attribute at the path the file now has; only WMV
    /// segments get that metadata update.
    /// </summary>
    void IVideoFileManagerCallback.OnVideoSegmentTriggeredEmailAlertChanged(CCamera camera, VideoSegment segment)
    {
      if ((camera == null) || (segment == null))
      {
        return;
      }

      bool oldFlagValue = segment.TriggeredEmailAlert;

      VideoSegment segmentWithOldFlagValue = segment.Clone();
      segmentWithOldFlagValue.TriggeredEmailAlert = !oldFlagValue;

      FileInfo oldFileInfo  = new FileInfo(GetFullFilePathForVideoSegment(camera, segment));
      FileInfo newFileInfo  = new FileInfo(GetFullFilePathForVideoSegment(camera, segmentWithOldFlagValue));

      bool renameSuccess    = OnVideoSegmentPropertyChanged_RenameForFlagChange(camera, segment, newFileInfo, oldFileInfo);

      OnVideoSegmentPropertyChanged_UpdateMetaDataAtrribute(camera, segment, (renameSuccess ? oldFileInfo : newFileInfo), "LukTriggeredEmailAlert", oldFlagValue);
    }

    void IVideoFileManagerCallback.OnVideoSegmentIsUploadedOnlineChanged(CCamera camera, VideoSegment segment)
    {
      if ((camera == null) || (segment == null))
      {
        return;
      }

      bool oldFlagValue = segment.IsUploadedOnline;

      VideoSegment segmentWithOldFlagValue = segment.Clone();
      segmentWithOldFlagValue.IsUploadedOnline = !oldFlagValue;

      FileInfo oldFileInfo = new FileInfo(GetFullFilePathForVideoSegment(camera, segment));
      FileInfo newFileInfo = new FileInfo(GetFullFilePathForVideoSegment(camera, segmentWithOldFlagValue));

      OnVideoSegmentPropertyChanged_RenameForFlagChange(camera, segment, newFileInfo, oldFileInfo);
    }

    /// <summary>
    /// Renames the file from the name built with oldDuration100ns to the name built with the
    /// current duration.
    /// </summary>
    void IVideoFileManagerCallback.OnVideoSegmentDurationChanged(CCamera camera, VideoSegment segment, long oldDuration100ns)
    {
      if ((camera == null) || (segment == null))
      {
        return;
      }

      VideoSegment segmentWithOldDuration = segment.Clone();
      segmentWithOldDuration.Duration100ns = oldDuration100ns;

      FileInfo oldFileInfo = new FileInfo(GetFullFilePathForVideoSegment(camera, segment));
      FileInfo newFileInfo = new FileInfo(GetFullFilePathForVideoSegment(camera, segmentWithOldDuration));

      OnVideoSegmentPropertyChanged_RenameForFlagChange(camera, segment, newFileInfo, oldFileInfo);
    }

    /// <summary>
    /// Subtracts the camera's whole index usage from the total of the list that holds it; a camera
    /// in neither list changes nothing.
    /// </summary>
    void IVideoFileManagerCallback.OnClearing(CCamera camera)
    {
      if (camera == null)
      {
        return;
      }

      lock (m_lockDiskSpaceSync)
      {
        VideoSegmentsIndex videoSegmentsIndex = camera.VideoSegments;

        if (m_activeCamerasWithVideoDirectory.Contains(camera))
        {
          m_activeCameraDiskSpaceUsed.UnprotectedBytes -= videoSegmentsIndex.DiskSpaceUsed.UnprotectedBytes;
          m_activeCameraDiskSpaceUsed.ProtectedBytes   -= videoSegmentsIndex.DiskSpaceUsed.ProtectedBytes;
        }
        else if (m_inactiveCamerasWithVideoDirectory.Contains(camera))
        {
          m_inactiveCameraDiskSpaceUsed.UnprotectedBytes -= videoSegmentsIndex.DiskSpaceUsed.UnprotectedBytes;
          m_inactiveCameraDiskSpaceUsed.ProtectedBytes   -= videoSegmentsIndex.DiskSpaceUsed.ProtectedBytes;
        }
      }
    }

    /// <summary>
    /// Walks &lt;camera folder&gt;\YYYY\MM\DD in ascending name order and adds to the camera's
    /// index the segment files whose folders overlap [startTimeMinInclusive,
    /// startTimeMaxInclusive]. It returns the count added. The camera folder is ensured first, so a
    /// renamed camera's folder gets its nominal name before the walk. A cancel from
    /// OnBeginCameraRebuild returns 0 without OnEndCameraRebuild; otherwise OnEndCameraRebuild runs
    /// even if the folder is missing.
    /// </summary>
    int IVideoFileManagerCallback.RebuildSegmentsIndexFromFiles(CCamera camera, DateTime startTimeMinInclusive, DateTime startTimeMaxInclusive, IRebuildVideoSegmentsIndexProgress progressCallback)
    {
      if (camera == null)
      {
        return 0;
      }

      int rebuiltCount = 0;
      bool cancel = false;

      if (progressCallback != null)
      {
        progressCallback.OnBeginCameraRebuild(camera, startTimeMinInclusive, startTimeMaxInclusive, ref cancel);

        if (cancel)
        {
          return 0;
        }
      }

      String cameraVideoDirectory = EnsureCameraVideoDirectory(camera);

      DirectoryInfo rootCameraDirectoryInfo = (cameraVideoDirectory != null) ? new DirectoryInfo(cameraVideoDirectory) : null;

      if ((rootCameraDirectoryInfo != null) && rootCameraDirectoryInfo.Exists)
      {
        VideoSegmentsIndex videoSegmentsIndex = camera.VideoSegments;

        lock (m_cameraRebuildLock)
        {
          // Keep the time range to rebuild within the DateTime range that is possible given the resolution/bit depth of the Windows API.
          DateTime absoluteMaximumResolutionStartTimeMin = DateTime.FromFileTime(0);

          // For example, a minimum of DateTime.MinValue is raised to DateTime.FromFileTime(0).
          if (startTimeMinInclusive < absoluteMaximumResolutionStartTimeMin)
          {
            startTimeMinInclusive = absoluteMaximumResolutionStartTimeMin;
          }

          DirectoryInfo[] yearSubDirectoryInfos = rootCameraDirectoryInfo.GetDirectories();
          Array.Sort(yearSubDirectoryInfos, new DirectoryInfoNameComparer(StringComparison.Ordinal));

          foreach (DirectoryInfo yearSubDirectoryInfo in yearSubDirectoryInfos)
          {
            rebuiltCount += RebuildIndexForCameraYear(camera, startTimeMinInclusive, startTimeMaxInclusive, yearSubDirectoryInfo, progressCallback);
          }
        }
      }

      if (progressCallback != null)
      {
        progressCallback.OnEndCameraRebuild(camera);
      }

      return rebuiltCount;
    }

    /// <summary>
    /// Adds FileSizeBytes to the protected or unprotected part of the total for whichever list
    /// holds the camera. A camera in neither list, or a call while m_loadingAll is set, changes
    /// nothing.
    /// </summary>
    private void OnVideoSegmentAdded_UpdateDiskUsage(CCamera camera, VideoSegment segment)
    {
      if (!m_loadingAll)
      {
        lock (m_lockDiskSpaceSync)
        {
          if (segment.IsProtected)
          {
            if (m_activeCamerasWithVideoDirectory.Contains(camera))
            {
              m_activeCameraDiskSpaceUsed.ProtectedBytes += segment.FileSizeBytes;
            }
            else if (m_inactiveCamerasWithVideoDirectory.Contains(camera))
            {
              m_inactiveCameraDiskSpaceUsed.ProtectedBytes += segment.FileSizeBytes;
            }
          }
          else
          {
            if (m_activeCamerasWithVideoDirectory.Contains(camera))
            {
              m_activeCameraDiskSpaceUsed.UnprotectedBytes += segment.FileSizeBytes;
            }
            else if (m_inactiveCamerasWithVideoDirectory.Contains(camera))
            {
              m_inactiveCameraDiskSpaceUsed.UnprotectedBytes += segment.FileSizeBytes;
            }
          }
        }
      }
    }

    private void OnVideoSegmentsAdded_UpdateDiskUsage(CCamera camera, List<VideoSegment> segments)
    {
      foreach (VideoSegment segment in segments)
      {
        OnVideoSegmentAdded_UpdateDiskUsage(camera, segment);
      }
    }

    private void OnVideoSegmentOrSegmentsAdded_CheckQuota(CCamera camera)
    {
      if (!camera.VideoSegments.IsRebuilding && camera.VideoSegments.IsLoaded)
      {
        CheckDiskUsage();
      }
    }

    /// <summary>
    /// Mirror of the add: it subtracts from the part that matches the segment's current
    /// IsProtected.
    /// </summary>
    private void OnVideoSegmentRemoved_UpdateDiskUsage(CCamera camera, VideoSegment segment)
    {
      if (!m_loadingAll)
      {
        lock (m_lockDiskSpaceSync)
        {
          if (segment.IsProtected)
          {
            if (m_activeCamerasWithVideoDirectory.Contains(camera))
            {
              m_activeCameraDiskSpaceUsed.ProtectedBytes -= segment.FileSizeBytes;
            }
            else if (m_inactiveCamerasWithVideoDirectory.Contains(camera))
            {
              m_inactiveCameraDiskSpaceUsed.ProtectedBytes -= segment.FileSizeBytes;
            }
          }
          else
          {
            if (m_activeCamerasWithVideoDirectory.Contains(camera))
            {
              m_activeCameraDiskSpaceUsed.UnprotectedBytes -= segment.FileSizeBytes;
            }
            else if (m_inactiveCamerasWithVideoDirectory.Contains(camera))
            {
              m_inactiveCameraDiskSpaceUsed.UnprotectedBytes -= segment.FileSizeBytes;
            }
          }
        }
      }
    }

    private void OnVideoSegmentsRemoved_UpdateDiskUsage(CCamera camera, List<VideoSegment> segments)
    {
      foreach (VideoSegment segment in segments)
      {
        OnVideoSegmentRemoved_UpdateDiskUsage(camera, segment);
      }
    }

    /// <summary>
    /// Sets or clears the read-only attribute to match isSegmentProtected, touching the file only
    /// when the two differ. A missing file is skipped, and failures are logged.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Users can pre-lllegally set the read only flag of files and we need to manicure through any exceptions seamlessly.")]
    private void OnVideoSegmentIsProtectedChanged_UpdateReadOnly(CCamera camera, VideoSegment segment, bool isSegmentProtected, FileInfo fileInfo)
    {
      try
      {
        if (fileInfo.Exists)
        {
          if (isSegmentProtected && !fileInfo.IsReadOnly)
          {
            fileInfo.IsReadOnly = true;
          }
          else if (!isSegmentProtected && fileInfo.IsReadOnly)
          {
            fileInfo.IsReadOnly = false;
          }
        }
      }
      catch (Exception ex)
      {
        ILog log = G.EvrotecEventLog;
        log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "Unexpected error in {0} trying to set the video file '{1}' to read-only: {2}", MethodInfo.GetCurrentMethod().Name, camera.VideoSegments.VideoIdFromVideoSegment(segment), ex));
      }
    }

    /// <summary>
    /// Moves FileSizeBytes between the two parts of the camera's total, in the direction set by the
    /// segment's current IsProtected. Example: a 50 MB segment that becomes protected, in a total
    /// of 200 MB protected and 800 MB unprotected, gives 250 and 750.
    /// </summary>
    private void OnVideoSegmentIsProtectedChanged_UpdateDiskUsage(CCamera camera, VideoSegment segment, bool isSegmentProtected)
    {
      if (!m_loadingAll)
      {
        lock (m_lockDiskSpaceSync)
        {
          if (segment.IsProtected)
          {
            if (m_activeCamerasWithVideoDirectory.Contains(camera))
            {
              m_activeCameraDiskSpaceUsed.ProtectedBytes += segment.FileSizeBytes;
              m_activeCameraDiskSpaceUsed.UnprotectedBytes -= segment.FileSizeBytes;
            }
            else if (m_inactiveCamerasWithVideoDirectory.Contains(camera))
            {
              m_inactiveCameraDiskSpaceUsed.ProtectedBytes += segment.FileSizeBytes;
              m_inactiveCameraDiskSpaceUsed.UnprotectedBytes -= segment.FileSizeBytes;
            }
          }
          else
          {
            if (m_activeCamerasWithVideoDirectory.Contains(camera))
            {
              m_activeCameraDiskSpaceUsed.ProtectedBytes -= segment.FileSizeBytes;
              m_activeCameraDiskSpaceUsed.UnprotectedBytes += segment.FileSizeBytes;
            }
            else if (m_inactiveCamerasWithVideoDirectory.Contains(camera))
            {
              m_inactiveCameraDiskSpaceUsed.ProtectedBytes -= segment.FileSizeBytes;
              m_inactiveCameraDiskSpaceUsed.UnprotectedBytes += segment.FileSizeBytes;
            }
          }
        }
      }
    }

    /// <summary>
    /// Moves the file at oldFileInfo to newFileInfo's path inside an AllowVideoFileRename scope,
    /// then refreshes newFileInfo. A file already at the target is first deleted through
    /// G.DeleteFile, passing 2. It returns true only when the move happened; a missing source
    /// returns false quietly, and exceptions are logged and return false.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "People won't mess with the file structure while SyriRen is running so we might as well not complicate this code to death with finely grained correct individual failure handling.")]
    private bool OnVideoSegmentPropertyChanged_RenameForFlagChange(CCamera camera, VideoSegment segment, FileInfo oldFileInfo, FileInfo newFileInfo)
    {
      try
      {
        if (newFileInfo.Exists)
        {
          // A file with the target name already exists; remove it so the rename can proceed.
          G.DeleteFile(newFileInfo.FullName, false, 2);
        }

        if (oldFileInfo.Exists)
        {
          using (AllowVideoFileRename allow = new AllowVideoFileRename(camera, segment))
          {
            oldFileInfo.MoveTo(newFileInfo.FullName);
            newFileInfo.Refresh();
            return true;
          }
        }
      }
      catch (Exception ex)
      {
        ILog log = G.EvrotecEventLog;
        log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "Unexpected error in {0} trying to rename the video file from '{1}' to '{2}': {3}", MethodInfo.GetCurrentMethod().Name, oldFileInfo.FullName, newFileInfo.FullName, ex));
      }

      return false;
    }

    /// <summary>
    /// Only WMV segments get the metadata attribute; other types return false without touching the
    /// file.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "People won't mess with the file structure while SyriRen is running so we might as well not complicate this code to death with finely grained correct individual failure handling.")]
    private bool OnVideoSegmentPropertyChanged_UpdateMetaDataAtrribute(CCamera camera, VideoSegment segment, FileInfo fileInfo, String metaDataAttributeName, bool metaDataAttributeValue)
    {
      VideoSegment.VideoSegmentType segmentType = segment.SegmentType;

      if (segmentType == VideoSegment.VideoSegmentType.WMV)
      {
        return OnVideoSegmentPropertyChanged_UpdateMetaDataAtrribute_WMV(camera, segment, fileInfo, metaDataAttributeName, metaDataAttributeValue);
      }

      return false;
    }

    /// <summary>
    /// Opens the file with WMFSDKMetadataEditor inside an AllowVideoFileWrite scope, sets the
    /// boolean attribute and closes the file. It returns false if the file cannot be opened or
    /// anything throws.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "People won't mess with the file structure while SyriRen is running so we might as well not complicate this code to death with finely grained correct individual failure handling.")]
    private bool OnVideoSegmentPropertyChanged_UpdateMetaDataAtrribute_WMV(CCamera camera, VideoSegment segment, FileInfo fileInfo, String metaDataAttributeName, bool metaDataAttributeValue)
    {
      try
      {
        using (AllowVideoFileWrite allow = new AllowVideoFileWrite(camera, segment))
        {
          using (WMFSDKMetadataEditor metaDataEditor = new WMFSDKMetadataEditor(G.EvrotecEventLog))
          {
            if (metaDataEditor.OpenFileForReadWrite(fileInfo.FullName))
            {
              metaDataEditor.SetAttribute(metaDataAttributeName, metaDataAttributeValue);
              metaDataEditor.CloseFile();
              return true;
            }
          }
        }
      }
      catch (Exception ex)
      {
        ILog log = G.EvrotecEventLog;
        log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0} setting the meta-data attribute {1} to {2} for {3}: {4}", MethodInfo.GetCurrentMethod().Name, metaDataAttributeName, metaDataAttributeValue, camera.VideoSegments.VideoIdFromVideoSegment(segment), ex));
      }

      return false;
    }

    /// <summary>
    /// Skips folders whose name is not a number or whose year lies outside the years of the range,
    /// then walks the month folders in ordinal name order.
    /// </summary>
    private int RebuildIndexForCameraYear(CCamera camera, DateTime startTimeMinInclusive, DateTime startTimeMaxInclusive, DirectoryInfo yearSubDirectory, IRebuildVideoSegmentsIndexProgress progressCallback)
    {
      int rebuiltCount = 0;

      int year = 0;
      bool success = Int32.TryParse(yearSubDirectory.Name, out year);

      if (success)
      {
        if ((year >= startTimeMinInclusive.Year) && (year <= startTimeMaxInclusive.Year))
        {
          DirectoryInfo[] monthSubDirectoryInfos = yearSubDirectory.GetDirectories();
          Array.Sort(monthSubDirectoryInfos, new DirectoryInfoNameComparer(StringComparison.Ordinal));

          foreach (DirectoryInfo monthSubDirectoryInfo in monthSubDirectoryInfos)
          {
            rebuiltCount += RebuildIndexForCameraMonth(camera, startTimeMinInclusive, startTimeMaxInclusive, year, monthSubDirectoryInfo, progressCallback);
          }
        }
      }

      return rebuiltCount;
    }

    /// <summary>
    /// Keeps a month whose span overlaps the range; the span runs from the month's first tick to
    /// one tick before the next month. A range from the middle of one month into the next keeps
    /// both months and skips the rest of that year.
    /// </summary>
    private int RebuildIndexForCameraMonth(CCamera camera, DateTime startTimeMinInclusive, DateTime startTimeMaxInclusive, int year, DirectoryInfo monthSubDirectory, IRebuildVideoSegmentsIndexProgress progressCallback)
    {
      int rebuiltCount = 0;

      int month = 0;
      bool success = Int32.TryParse(monthSubDirectory.Name, out month);

      if (success && (month >= 1) && (month <= 12))
      {
        DateTime directoryIntervalMonthMinInclusive = new DateTime(year, month, 1, 0, 0, 0, 0, CultureInfo.InvariantCulture.Calendar, DateTimeKind.Local);
        DateTime directoryIntervalMonthMaxInclusive = directoryIntervalMonthMinInclusive.AddMonths(1).AddTicks(-1);

        if ((directoryIntervalMonthMaxInclusive >= startTimeMinInclusive) && (directoryIntervalMonthMinInclusive <= startTimeMaxInclusive))
        {
          DirectoryInfo[] daySubDirectoryInfos = monthSubDirectory.GetDirectories();
          Array.Sort(daySubDirectoryInfos, new DirectoryInfoNameComparer(StringComparison.Ordinal));

          foreach (DirectoryInfo daySubDirectoryInfo in daySubDirectoryInfos)
          {
            rebuiltCount += RebuildIndexForCameraDay(camera, startTimeMinInclusive, startTimeMaxInclusive, year, month, daySubDirectoryInfo, progressCallback);
          }
        }
      }

      return rebuiltCount;
    }

    /// <summary>
    /// Turns each "WVS S* E.*" file in a day folder inside the range into a segment and syncs the
    /// read-only attribute with protection in both directions. Files whose names differ from the
    /// standard FileName are renamed. Segments that stay in this day go into the index through one
    /// AddSortedRange call and are counted. It returns that bulk count, which leaves out segments
    /// added one by one.
    /// </summary>
    private int RebuildIndexForCameraDay(CCamera camera, DateTime startTimeMinInclusive, DateTime startTimeMaxInclusive, int year, int month, DirectoryInfo daySubDirectory, IRebuildVideoSegmentsIndexProgress progressCallback)
    {
      int rebuiltCount = 0;

      int day = 0;
      bool success = Int32.TryParse(daySubDirectory.Name, out day);

      if (success && (day >= 1) && (day <= 31))
      {
        DateTime directoryIntervalDayMinInclusive = new DateTime(year, month, day, 0, 0, 0, 0, CultureInfo.InvariantCulture.Calendar, DateTimeKind.Local);
        DateTime directoryIntervalDayMaxInclusive = directoryIntervalDayMinInclusive.AddDays(1).AddTicks(-1);

        if ((directoryIntervalDayMaxInclusive >= startTimeMinInclusive) && (directoryIntervalDayMinInclusive <= startTimeMaxInclusive))
        {
          FileInfo[] segmentFileInfos = daySubDirectory.GetFiles(_videoFileSearchPattern);
          Array.Sort(segmentFileInfos, new FileInfoNameComparer(StringComparison.Ordinal));

          List<VideoSegment> savedVideoSegments = new List<VideoSegment>(segmentFileInfos.Length);

          int maxNumberofExceptionMessagesToLog = 1;
          int exceptionCount = 0;

          foreach (FileInfo segmentFileInfo in segmentFileInfos)
          {
            try
            {
              VideoSegment segment = VideoSegment.CreateFromFileInfo(segmentFileInfo, directoryIntervalDayMinInclusive);

              if (segment != null)
              {
                // A read-only file marks the segment as protected.
                if (segmentFileInfo.IsReadOnly)
                {
                  if (!segment.IsProtected)
                  {
                    segment.IsProtected = true;
                  }
                }
                else
                {
                  // File is not read-only; make it read-only if the segment is protected.
                  if (segment.IsProtected)
                  {
                    segmentFileInfo.IsReadOnly = true;
                  }
                }

                // Rename the file if it doesn't match the standard defined for a given start time and possibly other attributes.
                if (String.Compare(segmentFileInfo.Name, segment.FileName, System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                  savedVideoSegments.Add(segment);
                }
                else
                {
                  String newFullFilePath = GetFullFilePathForVideoSegment(camera, segment);

                  try
                  {
                    String newDirectoryFullPath = Path.GetDirectoryName(newFullFilePath);

                    if (!Directory.Exists(newDirectoryFullPath))
                    {
                      Directory.CreateDirectory(newDirectoryFullPath);
                    }

                    segmentFileInfo.MoveTo(newFullFilePath);
                    DateTime segmentStartTime = segment.StartTime;

                    // After the rename the file may sit in another day's folder. An earlier start
                    // time is added to the index on its own right away. A later one is added on
                    // its own only if it lies beyond startTimeMaxInclusive. A start time within
                    // this day joins the bulk list.
                    if (segmentStartTime < directoryIntervalDayMinInclusive)
                    {
                      // It belongs to another day's directory, so add it to the index on its own.
                      camera.VideoSegments.Add(segment);
                    }
                    else if (segmentStartTime > directoryIntervalDayMaxInclusive)
                    {
                      if (segmentStartTime > startTimeMaxInclusive)
                      {
                        // Same as above.
                        camera.VideoSegments.Add(segment);
                      }
                    }
                    else
                    {
                      savedVideoSegments.Add(segment);
                    }
                  }
                  catch (Exception ex)
                  {
                    ILog log = G.EvrotecEventLog;
                    log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "{0}: The video segment needed to be renamed from {1} to {2}, but we were unable to:\r\n{3}", MethodInfo.GetCurrentMethod().Name, segmentFileInfo.FullName, newFullFilePath, ex));
                  }
                }
              }
              else
              {
                ILog log = G.EvrotecEventLog;
                log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "{0}: Failed to create a VideoSegment for the file name '{1}'.", MethodInfo.GetCurrentMethod().Name, segmentFileInfo.FullName));
              }
            }
            catch (Exception ex)
            {
              // Counting continues past the limit, but only one message is logged per day folder.
              if (exceptionCount < maxNumberofExceptionMessagesToLog)
              {
                ILog log = G.EvrotecEventLog;
                log.Write(LogLevel.vEVROTEC, String.Format(CultureInfo.InvariantCulture, "{0}: Failed to create a VideoSegment for the file name '{1}' in the directory for {2}:\r\n{3}", MethodInfo.GetCurrentMethod().Name, segmentFileInfo.Name, directoryIntervalDayMinInclusive, ex));
              }
              exceptionCount++;
            }
          }

          // Add all of the segments in bulk.
          if (savedVideoSegments.Count > 0)
          {
            // If AddSortedRange reports failure, this day counts for nothing and the progress
            // callback is not told about it.
            bool addSuccess = camera.VideoSegments.AddSortedRange(savedVideoSegments);

            if (addSuccess)
            {
              rebuiltCount = savedVideoSegments.Count;

              if (progressCallback != null)
              {
                progressCallback.OnCameraFilesForDayProcessed(camera, directoryIntervalDayMinInclusive, rebuiltCount);
              }
            }
          }
        }
      }

      return rebuiltCount;
    }
  }
}
