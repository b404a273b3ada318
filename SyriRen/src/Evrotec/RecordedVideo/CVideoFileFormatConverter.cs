/// Brief Description
///
/// This file contains the implementation for the class CVideoFileFormatConverter.
///
///


using System;
using System.Globalization;
using System.IO;
using System.Collections;
using System.Collections.Generic;//CSDS#358
using System.Reflection;
using System.Threading;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Diagnostics;//CSDS#358
using System.Timers;//CSDS#358

using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.Utilities;
using SyriRen.Evrotec.Properties;

namespace SyriRen.Evrotec.RecordedVideo
{
    /// <summary>
    /// This is a singleton class
    /// </summary>
    public class CVideoFileFormatConverter
    {
        /// <summary>
        /// Moves recorded video out of per-camera directories named like 00-12-AB-01-02-03 under
        /// the video root into the camera folders managed by G.VideoFileManager. HasOldVideoFolders
        /// and SetVideoRootDirectory load m_videoRootDir, which the other passes then require.
        /// ConvertOldVideoFiles runs the passes in order: Segments.xml or SegmentList.txt entries
        /// are fed into each camera's VideoSegmentsIndex, leftover F_ clips are checked and then
        /// integrated or deleted, and junk and leftovers are cleared or moved. A timer pushes file
        /// progress to G.VideoConvertProgressForm. A volatile break flag, checked in every loop,
        /// stops the work and writes unconverted index entries back to disk.
        /// </summary>
        private static object m_doubleCheckedLock = new object();//CSDS#19
        private static CVideoFileFormatConverter m_instance = null;
        /// <summary>
        /// Every pass that touches the old directories takes this lock: CreateNewVideoFolders,
        /// ConvertOld2New, RebuildOldOrphanClips and CleanOldFolders. Two threads therefore never
        /// create, convert, delete or move in the same folders at once; a second caller waits until
        /// the first pass finishes.
        /// </summary>
        private readonly object m_convertLock = new object();//CSDS#358
        private CVideoFileFormatConverter()
        {}

        /// <summary>
        /// Double-checked creation. The outer null test skips the lock once the instance exists.
        /// The inner test stops two threads that both saw null from each building their own
        /// instance, so all callers share one set of progress fields and one conversion lock.
        /// </summary>
        public static CVideoFileFormatConverter GetInstance()
        {
            if (m_instance == null)
            {
                lock (m_doubleCheckedLock)
                {
                    if (m_instance == null)
                    {
                        m_instance = new CVideoFileFormatConverter();
                    }
                }
            }
            return m_instance;
        }

        /// <summary>
        /// A const field for new video file's pattern.
        /// </summary>
        private const string newVideoFilePattern = "WVS S* E.*";

        /// <summary>
        /// A const field for old video directory's search pattern.
        /// </summary>
        private const string oldVideoDirectorySearchPattern = "00-12-AB-*";//CSDS#483
        /// <summary>
        /// A const field for new video directory's search pattern.
        /// </summary>
        private const string newVideoDirectorySearchPattern = "*(00-12-AB-*)";//CSDS#483

        /// <summary>
        /// The start time when we begin to convert old video directory.
        /// </summary>
        private long m_startTime = 0L;


        //CSDS#358 start
        /// <summary>
        /// Flag to let the conversion loops exit
        /// </summary>
        private volatile bool m_bBreakConversion = false;
        /// <summary>
        /// Another thread sets this to true to stop conversion; the volatile backing field makes
        /// the conversion thread see the write at its next check. Nothing in this class sets it
        /// back to false, so once it is set, every later entry point (ConvertOld2New,
        /// RebuildOldOrphanClips, CleanOldFolders) returns at its first test.
        /// </summary>
        public bool bBreakConversion
        {
            get
            {
                return m_bBreakConversion;
            }
            set
            {
                m_bBreakConversion = value;
            }
        }

        /// <summary>
        /// The four overall counters total up work across all directories of one pass and feed the
        /// summary log lines in the finally blocks. ConvertOld2New resets segments, bytes and cost
        /// time. RebuildOldOrphanClips resets clips and cost time again, so overallCostTime only
        /// ever covers the pass that is currently running.
        /// </summary>
        private int overallSegments = 0;
        private long overallBytes = 0L;
        private int overallOldOrphanClips = 0;
        private long overallCostTime = 0L;
        /// <summary>
        /// The string that indicates the camera progress.
        /// </summary>
        private string m_cameraProgressString = String.Format(CultureInfo.CurrentCulture, Resources.Converter_MigratingPreparing);
        /// <summary>
        /// Public property to access m_cameraProgressString.
        /// </summary>
        public string CameraProgressString
        {
            // Holds the resource text for the preparing stage until ConvertOld2New replaces it
            // with a per-camera line, and later with the finished-migrating text.
            get
            {
                string strProgress = String.Empty;
                strProgress = m_cameraProgressString;
                return strProgress;
            }
        }
        /// <summary>
        /// The member variable for m_cameraProgressCount.
        /// </summary>
        private int m_cameraProgressCount = 0;
        /// <summary>
        /// Public property to access m_cameraProgressCount.
        /// </summary>
        public int CameraProgressCount
        {
            // Counts cameras started in the current loop, starting at 1 for the first directory;
            // ConvertOld2New sets it to -1, together with the total, once a loop is finished.
            get
            {
                int iCnt = 0;
                iCnt = m_cameraProgressCount;
                return iCnt;
            }
        }
        /// <summary>
        /// The member variable for m_cameraProgressTotalCount.
        /// </summary>
        private int m_cameraProgressTotalCount = 0;
        /// <summary>
        /// Public property to access m_cameraProgressTotalCount.
        /// </summary>
        public int CameraProgressTotalCount
        {
            get
            {
                int iCnt = 0;
                iCnt = m_cameraProgressTotalCount;
                return iCnt;
            }
        }
        /// <summary>
        /// The member variable for m_fileProgressString.
        /// </summary>
        private string m_fileProgressString = String.Empty;
        /// <summary>
        /// Public property to access m_fileProgressString.
        /// </summary>
        public string FileProgressString
        {
            get
            {
                string strProgress = String.Empty;
                strProgress = m_fileProgressString;
                return strProgress;
            }
        }
        /// <summary>
        /// The member variable for m_fileProgressCount.
        /// </summary>
        private int m_fileProgressCount = 0;
        /// <summary>
        /// Public property to access m_fileProgressCount.
        /// </summary>
        public int FileProgressCount
        {
            // Counts index entries started in the current directory, not entries converted:
            // entries whose video file is missing or whose conversion throws are still counted. It
            // is -1 between directories and after the final one.
            get
            {
                int iCnt = 0;
                iCnt = m_fileProgressCount;
                return iCnt;
            }
        }
        /// <summary>
        /// The member variable for m_fileProgressTotalCount.
        /// </summary>
        private int m_fileProgressTotalCount = 0;
        /// <summary>
        /// Public property to access m_fileProgressTotalCount.
        /// </summary>
        public int FileProgressTotalCount
        {
            get
            {
                int iCnt = 0;
                iCnt = m_fileProgressTotalCount;
                return iCnt;
            }
        }
        //CSDS#358 end


        /// <summary>
        /// The root directory of recorded video.
        /// </summary>
        private string m_videoRootDir = String.Empty;
        /// <summary>
        /// The original current directory path.
        /// </summary>
        private string m_currentDir = String.Empty;

        /// <summary>
        /// These are exact file names, not wildcards: they are joined to a directory with
        /// Path.Combine and tested with File.Exists. The temporary names are listed so that files
        /// left by an interrupted conversion are also removed.
        /// </summary>
        private string[] indexFilePatterns = new string[] { @"TmpSegmentList.txt",
                                                            @"TmpSegments.xml",
                                                            @"SegmentList.txt",
                                                            @"Segments.xml" };
        /// <summary>
        /// These are wildcard patterns for DirectoryInfo.GetFiles, used in CleanOldFolders Step 2.
        /// The plain F_??????.wmv video files are matched by none of them, so any such file still
        /// present survives into the Step 3 move.
        /// </summary>
        private string[] badFilePatterns = new string[] { @"F_*.bad",
                                                           @"Excerpt from *.wmv",
                                                           @"F_*.wmv*.jpg",
                                                           @"F_*_Excerpt.wmv",
                                                           @"Live_*.jpg",
                                                           @"F_*.jpg",
                                                           @"Thumbs.db",
                                                           @"ehthumbs.db" };


        //CSDS#358 start
        /// <summary>
        /// To display the conversion progress.
        /// </summary>
        private System.Timers.Timer ProgressTimer;
        //CSDS#358 end
        private void OnProgessTimedEvent(Object source, ElapsedEventArgs e)
        {
            // Chinese regional setting ERROR FIX (GUI on chinese language OS is messed up - English is used sometimes)
            SyriRenCultureManager.SetThreadCulture();

            // Negative counts are the "no file in progress" sentinel that ConvertOld2New sets
            // after each camera loop, so the timer shows an empty line instead of a text like "-1
            // of -1".
            if (m_fileProgressCount < 0 || m_fileProgressTotalCount < 0)
            {
                m_fileProgressString = string.Empty;
            }
            else
            {
                // The counts are read here on the timer thread while the conversion thread writes
                // them; each tick only takes a snapshot for display.
                m_fileProgressString = String.Format(CultureInfo.CurrentCulture, Resources.Converter_ProcessingVideoFiles, m_fileProgressCount, m_fileProgressTotalCount);
            }

            // File progress is shown while active cameras are converting. It is also shown for
            // inactive cameras, but only when the form is set to display all cameras and the
            // all-cameras flag raised by CreateNewVideoFolders is still set.
            bool bConvertVirtualCams = G.bConvertingActiveCameras || (G.VideoConvertProgressForm != null && G.VideoConvertProgressForm.bDisplayForAllCameras && G.bConvertingAllCameras);
            if (bConvertVirtualCams && G.VideoConvertProgressForm != null && G.VideoConvertProgressForm.bFormVisible)
            {
                // The count is incremented when an entry is started, so count - 1 is the number
                // already finished. For example, while working on the 3rd of 10 entries the form
                // receives 2 and 10.
                G.VideoConvertProgressForm.UpdateProgress_FileInfo(m_fileProgressString, m_fileProgressCount - 1, m_fileProgressTotalCount);
            }
        }


        /// <summary>
        /// Determine whether there are any old video directories. Only do once for each video root folder.
        /// </summary>
        /// <returns></returns>
        public bool HasOldVideoFolders()
        {
            // This also caches the root in m_videoRootDir. CreateNewVideoFolders returns at once
            // if the field is still empty, so this method has to run before it.
            m_videoRootDir = GetRootVideoDirectory();
            if (String.IsNullOrEmpty(m_videoRootDir))
            {
                return false;
            }

                try
                {
                    DirectoryInfo videoRootDirInfo = new DirectoryInfo(m_videoRootDir);
                    // The wildcard pattern also matches names such as 00-12-AB-xyz or ones with
                    // extra characters. IsValidOldDirName then narrows the match to the exact
                    // 17-character dashed hex form.
                    DirectoryInfo[] oldVideoDirInfos = videoRootDirInfo.GetDirectories(oldVideoDirectorySearchPattern);
                    foreach (DirectoryInfo eachDirInfo in oldVideoDirInfos)
                    {
                        // Check whether a old video directory is valid
                        //CSDS#358 start
                        if (IsValidOldDirName(eachDirInfo.Name))
                        {
                            // Returns on the first valid directory found. Whether that directory
                            // holds any files or an index is not checked here.
                            return true;
                        }
                        //CSDS#358 end
                    }//end foreach
                }
                catch (Exception ex) 
                {
                    string strMsg = String.Format(CultureInfo.InvariantCulture, "VideoFileFormatConverter: GetOldVideoDirNum got an unexpected exception in {0}.{1}:\r\n{2}"
                                            , MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, ex);
                    G.MsgToEventLog(strMsg, true);
                }
            return false;
        }

        //CSDS#358
        public void CreateNewVideoFolders()
        {
            // Relies on m_videoRootDir having been filled by HasOldVideoFolders or
            // SetVideoRootDirectory. If neither has run, nothing is created.
            if (String.IsNullOrEmpty(m_videoRootDir))
            {
                return;
            }

            // Holds the conversion lock so that folder creation cannot overlap a conversion or
            // cleanup of the same directories.
            lock (m_convertLock)
            {
                try
                {
                    DirectoryInfo videoRootDirInfo = new DirectoryInfo(m_videoRootDir);
                    // Each directory is handled inside its own try, so a failure in one directory
                    // (for example an access error) skips only that directory and the loop goes
                    // on.
                    DirectoryInfo[] oldVideoDirInfos = videoRootDirInfo.GetDirectories(oldVideoDirectorySearchPattern);
                    string strNewVideoFolder = string.Empty;
                    CCameraCollection ccSnapshot = null;
                    CCamera camera;
                    foreach (DirectoryInfo eachDirInfo in oldVideoDirInfos)
                    {
                        try
                        {
                            // Delete empty folders
                            if (FileSystemHelpers.IsDirectoryEmpty(eachDirInfo))
                            {
                                // An empty old directory is deleted and skipped. If Delete throws,
                                // the code falls through to the later checks, and the "no F_
                                // video" test then skips the directory anyway.
                                try
                                {
                                    eachDirInfo.Delete();
                                    continue;
                                }
                                catch
                                { }
                            }

                            if (!IsValidOldDirName(eachDirInfo.Name))
                            {
                                continue;
                            }//endif

                            // Only directories holding at least one F_ file with a six-character
                            // number (for example F_000042.wmv) need a new folder; the false
                            // argument is passed through to the helper as it stands.
                            if (!FileSystemHelpers.AtLeastOneFileExists(eachDirInfo, "F_??????.wmv", false))
                            {
                                continue;
                            }//endif

                            // The all-cameras flag goes up as soon as any old directory still has
                            // an index file. ConvertOld2New clears it when its passes finish, and
                            // the progress timer reads it to decide what to display.
                            if (!G.bConvertingAllCameras)
                            {
                                if (File.Exists(Path.Combine(eachDirInfo.FullName, "Segments.xml")) ||
                                    File.Exists(Path.Combine(eachDirInfo.FullName, "SegmentList.txt")))
                                {
                                    G.bConvertingAllCameras = true;
                                }
                                
                            }//endif

                            //05-FE-13-6A-FB-AB
                            string strMacAddress = eachDirInfo.Name.Substring(eachDirInfo.Name.IndexOf("00-12-AB-", StringComparison.InvariantCultureIgnoreCase), 17);
                            // The name has already passed IsValidOldDirName, so the prefix is at
                            // index 0 and the 17-character substring is the whole directory name.
                            // The live camera snapshot then tells whether that camera is currently
                            // configured.
                            ccSnapshot = G.CameraMgr.GetCameraCollectionCopy();
                            // The active-cameras flag is raised only for a currently configured
                            // camera whose directory still has an index to convert. ConvertOld2New
                            // clears it after its active-camera loop.
                            if (ccSnapshot.Contains(strMacAddress) && !G.bConvertingActiveCameras)
                            {
                                if (File.Exists(Path.Combine(eachDirInfo.FullName, "Segments.xml")) ||
                                    File.Exists(Path.Combine(eachDirInfo.FullName, @"SegmentList.txt")))
                                {
                                    G.bConvertingActiveCameras = true;
                                }
                            }//end if

                            // GetCameraObject also finds deleted cameras. Only a camera unknown to
                            // both collections falls through to the placeholder branch.
                            camera = this.GetCameraObject(strMacAddress);
                            strNewVideoFolder = string.Empty;
                            if (null != camera)
                            {
                                strNewVideoFolder = G.VideoFileManager.EnsureCameraVideoDirectory(camera);
                            }
                            else
                            {
                                // For an unknown camera, a placeholder CCamera carries the
                                // directory name as its address, so that GetCameraVideoFolderName
                                // can compute a folder path without going through
                                // EnsureCameraVideoDirectory.
                                CCamera fakeCam = new CCamera(-1);
                                fakeCam.strMacAddress_Camera = eachDirInfo.Name;
                                strNewVideoFolder = Path.Combine(m_videoRootDir, VideoFileManager.GetCameraVideoFolderName(fakeCam));
                            }
                            // Needed mainly for the placeholder path, which only computes a name.
                            // For a known camera the folder returned by EnsureCameraVideoDirectory
                            // may already exist, in which case this test simply passes.
                            if (!Directory.Exists(strNewVideoFolder))
                            {
                                Directory.CreateDirectory(strNewVideoFolder);
                            }
                        }
                        catch
                        { }
                    }//end foreach
                }
                catch (Exception ex)
                {
                    string strMsg = String.Format(CultureInfo.InvariantCulture, "VideoFileFormatConverter: CreateNewVideoFolders got an unexpected exception in {0}.{1}:\r\n{2}"
                                            , MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, ex);
                    G.MsgToEventLog(strMsg, true);
                }
            }//end lock(m_convertLock)
        }


        /// <summary>
        /// Converts old video file to new video file.
        /// </summary>
        public void ConvertOldVideoFiles()
        {
            // The order matters. The root and current directory are set first. Indexed files are
            // converted before orphans are rebuilt, so orphans are only the F_ files still present
            // afterwards. CleanOldFolders runs last, because it deletes the index files and moves
            // whatever remains. Each pass catches its own exceptions and returns on the break
            // flag, so RestoreDirectory is still reached.
            SetVideoRootDirectory();
            
            ConvertOld2New();
            RebuildOldOrphanClips();
            CleanOldFolders();

            // Puts the process working directory back. If SetVideoRootDirectory returned early
            // because no root was set, m_currentDir keeps any earlier value or stays empty.
            RestoreDirectory();
        }


        /// <summary>
        /// Sets default rooter directory to recorded video root directory.
        /// </summary>
        private void SetVideoRootDirectory()
        {
            // Refreshes m_videoRootDir, which all later passes use. When the root is empty,
            // m_currentDir is not saved, so the working directory is left untouched by both this
            // method and RestoreDirectory.
            m_videoRootDir = GetRootVideoDirectory();
            if (String.IsNullOrEmpty(m_videoRootDir))
            {
                return;
            }
            
            try
            {
                // The old working directory is saved before it is changed, so RestoreDirectory can
                // return to it. If SetCurrentDirectory throws, the saved value is still restored
                // later.
                m_currentDir = Directory.GetCurrentDirectory();
                //Exception: "Souce file could not be opened"
                Directory.SetCurrentDirectory(m_videoRootDir);
            }
            catch (Exception ex)
            {
                string strMsg = String.Format(CultureInfo.InvariantCulture, "VideoFileFormatConverter: SetVideoRootDirectory got an unexpected exception in {0}.{1}:\r\n{2}"
                                            , MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, ex);
                G.MsgToEventLog(strMsg, true);
            }
        }

        /// <summary>
        /// Restores default rooter directory to original current directory path.
        /// </summary>
        private void RestoreDirectory()
        {
            // An empty value means the working directory was never saved, so there is nothing to
            // restore.
            if (String.IsNullOrEmpty(m_currentDir))
            {
                return;
            }

            try
            {
                //Exception: "Souce file could not be opened"
                Directory.SetCurrentDirectory(m_currentDir);
            }
            catch (Exception ex)
            {
                string strMsg = String.Format(CultureInfo.InvariantCulture, "VideoFileFormatConverter: RestoreDirectory got an unexpected exception in {0}.{1}:\r\n{2}"
                                            , MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, ex);
                G.MsgToEventLog(strMsg, true);
            }
        }


        /// <summary>
        /// Converts old video files (index file and video files) to new files.
        /// </summary>
        private void ConvertOld2New()
        {
            // The totals are reset on every call. The summary in the finally block therefore only
            // reports directories converted by this call.
            overallSegments = 0;
            overallBytes = 0L;
            overallCostTime = 0L;

            // With no root there is nothing to convert, so both progress flags are cleared here;
            // otherwise the timer and the form would keep treating a conversion as running.
            if (String.IsNullOrEmpty(m_videoRootDir))
            {
                G.bConvertingAllCameras = false;
                G.bConvertingActiveCameras = false;
                return;
            }
            // An early break leaves G.bConvertingAllCameras and G.bConvertingActiveCameras as they
            // are, because this return skips the code that clears them.
            if (m_bBreakConversion)//CSDS#358
            {
                return;
            }//endif

            lock (m_convertLock)//CSDS#358
            {
                try
                {
                    // Creates a fresh timer for each call and disposes it in finally. It ticks
                    // every 200 ms on a thread-pool thread, reading the file-progress fields that
                    // CreateNewVideoSegments updates.
                    ProgressTimer = new System.Timers.Timer(200.0d);//CSDS#358
                    ProgressTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnProgessTimedEvent);//CSDS#358
                    ProgressTimer.AutoReset = true;//CSDS#358
                    ProgressTimer.Enabled = true;//CSDS#358
                    ProgressTimer.Start();//CSDS#358

                    DirectoryInfo videoRootDirInfo = new DirectoryInfo(m_videoRootDir);
                    string strNewVideoFolder = string.Empty;
                    string strMacAddress = string.Empty;
                    List<DirectoryInfo> activateCamOldDirInfos = new List<DirectoryInfo>();
                    List<DirectoryInfo> inactivateCamOldDirInfos = new List<DirectoryInfo>();
                    // Splits the valid old directories into those of active cameras and those of
                    // inactive cameras. Directories matching neither camera collection are not
                    // converted by this method.
                    GetCategoryCameraDirInfos(videoRootDirInfo, ref activateCamOldDirInfos, ref inactivateCamOldDirInfos);

                    string strCameraName = String.Empty;
                    string strCameraMacAddress = String.Empty;

                    // The camera counter restarts for each loop. The total is the size of that
                    // loop's list, so the active and inactive passes each count from 1.
                    m_cameraProgressCount = 0;
                    m_cameraProgressTotalCount = activateCamOldDirInfos.Count;
                    foreach (DirectoryInfo eachDirInfo in activateCamOldDirInfos)
                    {
                        // Determine whether we need to jump out of the loop when to exit Evrotec
                        if (m_bBreakConversion)//CSDS#358
                        {
                            return;
                        }//end if

                        // Takes 17 characters starting at the first occurrence of the prefix in
                        // the full path. For example, ...\00-12-AB-01-02-03 gives
                        // 00-12-AB-01-02-03.
                        strCameraMacAddress = eachDirInfo.FullName.Substring(eachDirInfo.FullName.IndexOf("00-12-AB-", StringComparison.InvariantCultureIgnoreCase), 17);
                        CCamera camera = this.GetCameraObject(strCameraMacAddress);
                        if (null != camera)
                        {
                            // The display name prefers the user-assigned name and otherwise builds
                            // one from the camera number; an unknown camera gets an empty name.
                            if (!String.IsNullOrEmpty(camera.strAssignedName))
                            {
                                strCameraName = camera.strAssignedName;
                            }
                            else
                            {
                                strCameraName = String.Format(CultureInfo.CurrentCulture, Resources.LongCameraNameFromCameraNumber, camera.s8CameraNumber);
                            }
                        }
                        else
                        {
                            strCameraName = String.Empty;
                        }
                        // ++ runs before the count is formatted, so the first camera reads as 1 of
                        // N, while the form is given count - 1 finished cameras.
                        this.m_cameraProgressString = String.Format(CultureInfo.CurrentCulture, Resources.Converter_MigratingActiveCameras, strCameraName, strCameraMacAddress, ++m_cameraProgressCount, m_cameraProgressTotalCount);
                        if (G.VideoConvertProgressForm != null && G.VideoConvertProgressForm.bFormVisible)
                        {
                            G.VideoConvertProgressForm.UpdateProgress_CamInfo(m_cameraProgressString, m_cameraProgressCount - 1, m_cameraProgressTotalCount);
                        }

                        // Each directory is timed and logged on its own, and its counts are added
                        // to the overall totals that the finally block reports.
                        ConvertEachDir(eachDirInfo);
                    }//end foreach
                    
                    // The finished texts are pushed right after the active loop only when no
                    // inactive pass will follow on the form. That holds when there are no inactive
                    // directories, or when the form is not showing all cameras. Otherwise they are
                    // sent after the inactive loop.
                    bool bOnlyActiveCams = (inactivateCamOldDirInfos.Count == 0 || G.VideoConvertProgressForm == null || !G.VideoConvertProgressForm.bDisplayForAllCameras);

                    m_fileProgressString = string.Empty;
                    // The -1 values are the sentinel the timer handler turns into an empty file
                    // line, so a stale "x of y" is not redrawn between cameras.
                    m_fileProgressCount = -1;
                    m_fileProgressTotalCount = -1;
                    if (bOnlyActiveCams && G.VideoConvertProgressForm != null && G.VideoConvertProgressForm.bFormVisible)
                    {
                        G.VideoConvertProgressForm.UpdateProgress_FileInfo(m_fileProgressString, m_fileProgressCount, m_fileProgressTotalCount);
                    }

                    m_cameraProgressString = String.Format(CultureInfo.CurrentCulture, Resources.Converter_FinishedMigrating);
                    m_cameraProgressCount = -1;
                    m_cameraProgressTotalCount = -1;
                    if (bOnlyActiveCams && G.VideoConvertProgressForm != null && G.VideoConvertProgressForm.bFormVisible)
                    {
                        G.VideoConvertProgressForm.UpdateProgress_CamInfo(m_cameraProgressString, m_cameraProgressCount, m_cameraProgressTotalCount);
                    }
                    
                    // Clearing this flag switches the timer to showing file progress only when the
                    // form displays all cameras and the all-cameras flag is still set.
                    G.bConvertingActiveCameras = false;


                    // The return still runs the finally block, which stops the timer, adjusts the
                    // disk quota and writes the summary log.
                    if (inactivateCamOldDirInfos.Count == 0)
                    {
                        G.bConvertingAllCameras = false;
                        return;
                    }


                    m_cameraProgressCount = 0;
                    m_cameraProgressTotalCount = inactivateCamOldDirInfos.Count;
                    foreach (DirectoryInfo eachDirInfo in inactivateCamOldDirInfos)
                    {
                        if (m_bBreakConversion)//CSDS#358
                        {
                            return;
                        }//end if

                        strCameraMacAddress = eachDirInfo.FullName.Substring(eachDirInfo.FullName.IndexOf("00-12-AB-", StringComparison.InvariantCultureIgnoreCase), 17);
                        CCamera camera = this.GetCameraObject(strCameraMacAddress);
                        if (null != camera)
                        {
                            if (!String.IsNullOrEmpty(camera.strAssignedName))
                            {
                                strCameraName = camera.strAssignedName;
                            }
                            else
                            {
                                strCameraName = String.Format(CultureInfo.CurrentCulture, Resources.LongCameraNameFromCameraNumber, camera.s8CameraNumber);
                            }
                        }
                        // Unlike the active text, this resource is given the MAC address, the
                        // position within the inactive list and the number of active directories,
                        // but no camera name.
                        this.m_cameraProgressString = String.Format(CultureInfo.CurrentCulture, Resources.Converter_MigratingInactiveCameras, strCameraMacAddress, ++m_cameraProgressCount, m_cameraProgressTotalCount, activateCamOldDirInfos.Count);
                        // Progress for inactive cameras only reaches the form when the form
                        // displays all cameras.
                        if (G.VideoConvertProgressForm != null && G.VideoConvertProgressForm.bDisplayForAllCameras && G.VideoConvertProgressForm.bFormVisible)
                        {
                            G.VideoConvertProgressForm.UpdateProgress_CamInfo(m_cameraProgressString, m_cameraProgressCount - 1, m_cameraProgressTotalCount);
                        }

                        ConvertEachDir(eachDirInfo);
                    }//end foreach


                    m_fileProgressString = string.Empty;
                    m_fileProgressCount = -1;
                    m_fileProgressTotalCount = -1;
                    if (G.VideoConvertProgressForm != null && G.VideoConvertProgressForm.bDisplayForAllCameras && G.VideoConvertProgressForm.bFormVisible)
                    {
                        G.VideoConvertProgressForm.UpdateProgress_FileInfo(m_fileProgressString, m_fileProgressCount, m_fileProgressTotalCount);
                    }

                    m_cameraProgressString = String.Format(CultureInfo.CurrentCulture, Resources.Converter_FinishedMigrating);
                    m_cameraProgressCount = -1;
                    m_cameraProgressTotalCount = -1;
                    if (G.VideoConvertProgressForm != null && G.VideoConvertProgressForm.bDisplayForAllCameras && G.VideoConvertProgressForm.bFormVisible)
                    {
                        G.VideoConvertProgressForm.UpdateProgress_CamInfo(m_cameraProgressString, m_cameraProgressCount, m_cameraProgressTotalCount);
                    }

                    G.bConvertingAllCameras = false;
                }
                catch (Exception ex)
                {
                    string strMsg = String.Format(CultureInfo.InvariantCulture, "VideoFileFormatConverter: ConvertOld2New got an unexpected exception in {0}.{1}:\r\n{2}"
                                            , MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, ex);
                    G.MsgToEventLog(strMsg, true);
                }//end try catch
                finally//CSDS#358
                {
                    // The timer is stopped and disposed whether the method ends normally, returns
                    // early or throws. A timer left running would keep calling the form and hold
                    // on to this instance.
                    if (ProgressTimer != null)
                    {
                        ProgressTimer.Stop();
                        ProgressTimer.Dispose();
                        ProgressTimer = null;
                    }//end if

                    //CSDS#496 start
                    if (G.VideoFileManager.TotalDiskSpaceUsed.TotalBytes > G.VideoFileManager.DiskQuotaBytes)
                    {
                        // Converted files are counted as used space. If usage now exceeds the
                        // quota, the quota is raised to match usage, so the quota is never left
                        // below what is already on disk.
                        G.VideoFileManager.DiskQuotaBytes = G.VideoFileManager.TotalDiskSpaceUsed.TotalBytes;
                    }
                    //CSDS#496 end

                    //CSDS#496 start
                    if (overallCostTime > 0L && overallSegments > 0 && overallBytes > 0L)
                    {
                        // Logged only when time, segments and bytes are all positive, which keeps
                        // the divisions away from zero. For example, 1200 segments, 600,000,000
                        // bytes and 60000 ms give 600.00 MB, 20.0 files/s and 10.00 MB/s.
                        string strMsg = String.Format(CultureInfo.InvariantCulture, "VideoFileFormatConverter: Finished to convert all old video files, {0} segments, {1:F2} MB, took {2} ms, {3:F1} files/s, {4:F2} MB/s"
                                                , overallSegments, (float)(overallBytes / (float)(1000 * 1000)), overallCostTime, ((float)(overallSegments * 1000)) / ((float)overallCostTime), ((float)((overallBytes) / (float)(1000))) / ((float)overallCostTime));
                        G.MsgToEventLog(strMsg, false);
                    }
                    //CSDS#496 end
                }//end finally
            }//end lock(m_convertLock)
        }//end ConvertOld2New()


        private void RebuildOldOrphanClips()
        {
            // Cost time is reset here as well, so the orphan summary covers only this pass and not
            // the conversion before it.
            overallOldOrphanClips = 0;
            overallCostTime = 0L;

            if (String.IsNullOrEmpty(m_videoRootDir))
            {
                return;
            }
            if (m_bBreakConversion)//CSDS#358
            {
                return;
            }//endif

            lock (m_convertLock)//CSDS#358
            {
                try
                {
                    long costTime = 0L;

                    DirectoryInfo videoRootDirInfo = new DirectoryInfo(m_videoRootDir);
                    // The directories are enumerated again after ConvertOld2New. Only F_ files
                    // still left in them are treated as orphans.
                    DirectoryInfo[] oldVideoDirInfos = videoRootDirInfo.GetDirectories(oldVideoDirectorySearchPattern);
                    //05-FE-13-6A-FB-AB
                    foreach (DirectoryInfo eachDirInfo in oldVideoDirInfos)
                    {
                        if (m_bBreakConversion)//CSDS#358
                        {
                            return;
                        }//end if

                        try
                        {
                            if (!IsValidOldDirName((String)eachDirInfo.Name))
                            {
                                continue;
                            }//end if

                            // The timer starts before the F_ check. A skipped directory simply
                            // gets its start time overwritten by the next one.
                            m_startTime = DateTime.Now.ToFileTime();


                            if (!FileSystemHelpers.AtLeastOneFileExists(eachDirInfo, "F_??????.wmv", false))
                            {
                                continue;
                            }

                            string strMacAddress = eachDirInfo.Name.Substring(eachDirInfo.Name.IndexOf("00-12-AB-", StringComparison.InvariantCultureIgnoreCase), 17);
                            if (String.IsNullOrEmpty(strMacAddress))
                            {
                                return;
                            }

                            // Orphans are only rebuilt for cameras listed by VideoFileManager as
                            // active or inactive with a video directory; any other directory is
                            // skipped and left for CleanOldFolders.
                            VideoSegmentsIndex videoSegments = this.GetVideoSegments(strMacAddress);
                            if (null == videoSegments)
                            {
                                continue;
                            }

                            string strMsg = String.Format(CultureInfo.InvariantCulture, "VideoFileFormatConverter: Started to rebuild old orphan clips in old video directory {0}", eachDirInfo.FullName);
                            G.MsgToEventLog(strMsg, false);

                            // Every remaining F_ file with a six-character number is an orphan
                            // candidate. ReBuildOrphanFile either integrates it into the index or
                            // deletes it.
                            FileInfo[] orphanFiles = eachDirInfo.GetFiles("F_??????.wmv");

                            int orphanFileCount = 0;
                            foreach (FileInfo orphanFile in orphanFiles)
                            {
                                // Before returning, the partial count and time for this directory
                                // are added to the totals and logged, and the finally block still
                                // writes the overall summary. The index is not saved on this path.
                                if (m_bBreakConversion)//CSDS#358
                                {
                                    DateTime moment = DateTime.Now;
                                    costTime = (moment.ToFileTime() - m_startTime) / C.s64_100NS_Per_Millisecond;

                                    overallCostTime += costTime;
                                    overallOldOrphanClips += orphanFileCount;

                                    strMsg = String.Format(CultureInfo.InvariantCulture, "VideoFileFormatConverter: Rebuild old orphan clips is interrupted because user exits Evrotec. Already rebuilt old orphan clips in old video directory {0}, {1} clips, took {2} ms, {3:F1} files/s"
                                                            , eachDirInfo.FullName, orphanFileCount, costTime, ((float)(orphanFileCount * 1000)) / ((float)costTime));
                                    G.MsgToEventLog(strMsg, false);

                                    return;//just exit
                                }//end if
                                try
                                {
                                    // The count goes up whenever ReBuildOrphanFile returns
                                    // normally. That includes files it rejected and deleted, so
                                    // the logged number counts files handled, not files
                                    // integrated.
                                    ReBuildOrphanFile(orphanFile, videoSegments);

                                    orphanFileCount++;
                                }
                                catch
                                { }
                            }//end foreach

                            // Saves the index once per directory, after all its orphans are
                            // integrated, rather than once per file.
                            videoSegments.Save(null);
                            //CSDS#358 start
                            DateTime moment2 = DateTime.Now;
                            // FILETIME values are in 100-ns ticks, and dividing by the
                            // per-millisecond constant gives milliseconds. For example, 50 clips
                            // in 2500 ms are logged as 20.0 files/s.
                            costTime = (moment2.ToFileTime() - m_startTime) / C.s64_100NS_Per_Millisecond;

                            overallCostTime += costTime;
                            overallOldOrphanClips += orphanFileCount;

                            strMsg = String.Format(CultureInfo.InvariantCulture, "VideoFileFormatConverter: Succeeded to rebuild old orphan clips in old video directory {0}, {1} clips, took {2} ms, {3:F1} files/s"
                                                    , eachDirInfo.FullName, orphanFileCount, costTime, ((float)(orphanFileCount * 1000)) / ((float)costTime));
                            G.MsgToEventLog(strMsg, false);
                            //CSDS#358 end

                        }
                        catch (Exception ex)
                        {
                            string strMsg = String.Format(CultureInfo.InvariantCulture, "VideoFileFormatConverter: RebuildOldOrphanClips got an unexpected exception in {0}.{1}:\r\n{2}"
                                            , MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, ex);
                            G.MsgToEventLog(strMsg, true);
                        }
                    }//end foreach
                }
                catch (Exception ex)
                {
                    string strMsg = String.Format(CultureInfo.InvariantCulture, "VideoFileFormatConverter: RebuildOldOrphanClips got an unexpected exception in {0}.{1}:\r\n{2}"
                                            , MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, ex);
                    G.MsgToEventLog(strMsg, true);
                }//end try catch
                finally//CSDS#358
                {
                    //CSDS#496 start
                    if (overallOldOrphanClips > 0 && overallCostTime > 0L)
                    {
                        // Only logged when at least one clip was handled and some time was
                        // measured, so the rate never divides by zero.
                        string strMsg = String.Format(CultureInfo.InvariantCulture, "VideoFileFormatConverter: Finished to rebuild all orphan clips, {0} clips, took {1} ms, {2:F1} files/s", overallOldOrphanClips, overallCostTime, ((float)(overallOldOrphanClips * 1000)) / ((float)overallCostTime));
                        G.MsgToEventLog(strMsg, false);
                    }
                    //CSDS#496 end
                }//end finally
            }//end lock(m_convertLock)
        }//end RebuildOldOrphanClips


        private void CleanOldFolders()
        {
            if (String.IsNullOrEmpty(m_videoRootDir))
            {
                return;
            }
            if (m_bBreakConversion)//CSDS#358
            {
                return;
            }//endif

            lock (m_convertLock)//CSDS#358
            {
                try
                {
                    DirectoryInfo videoRootDirInfo = new DirectoryInfo(m_videoRootDir);
                    // Cleanup runs over every valid old directory, including directories of
                    // cameras that were not converted or rebuilt.
                    DirectoryInfo[] oldVideoDirInfos = videoRootDirInfo.GetDirectories(oldVideoDirectorySearchPattern);
                    //05-FE-13-6A-FB-AB
                    foreach (DirectoryInfo eachDirInfo in oldVideoDirInfos)
                    {
                        if (m_bBreakConversion)//CSDS#358
                        {
                            return;
                        }//end if

                        if (!IsValidOldDirName(eachDirInfo.Name))
                        {
                            continue;
                        }//endif

                        try
                        {
                            // Step 1: Remove index files first
                            foreach (string strIndexFilePattern in indexFilePatterns)
                            {
                                // Removes all four index names, including the temporary ones
                                // written when a conversion was interrupted. Once this runs, an
                                // interrupted directory can no longer be resumed from its index.
                                if (File.Exists(Path.Combine(eachDirInfo.FullName, strIndexFilePattern)))
                                {
                                    try
                                    {
                                        FileSystemHelpers.StrongFileDelete(Path.Combine(eachDirInfo.FullName, strIndexFilePattern));
                                    }
                                    catch
                                    { }
                                }
                            }//end foreach

                            // Step 2: Remove bad and thumbnail and jpeg files
                            foreach (string strBadFilePattern in badFilePatterns)
                            {
                                // Determine whether we need to jump out of the loop when to exit Evrotec
                                if (m_bBreakConversion)//CSDS#358
                                {
                                    return;
                                }//end if

                                // Each bad-file pattern is listed and deleted file by file. A file
                                // that cannot be deleted is skipped silently and may be moved in
                                // Step 3.
                                FileInfo[] badFileInfos = eachDirInfo.GetFiles(strBadFilePattern);
                                foreach (FileInfo badFileInfo in badFileInfos)
                                {
                                    // Determine whether we need to jump out of the loop when to exit Evrotec
                                    if (m_bBreakConversion)//CSDS#358
                                    {
                                        return;
                                    }//end if

                                    try
                                    {
                                        // Determine whether we need to jump out of the loop when to exit Evrotec
                                        if (m_bBreakConversion)//CSDS#358
                                        {
                                            return;
                                        }//end if

                                        FileSystemHelpers.StrongFileDelete(badFileInfo.FullName);
                                    }
                                    catch
                                    { }
                                }//end foreach
                            }//end foreach

                            // Step 3: Determine whether to cut the folder tree
                            if (!FileSystemHelpers.IsDirectoryEmpty(eachDirInfo))
                            {
                                // Whatever survives Steps 1 and 2 goes under the camera's new
                                // folder. It uses the same placeholder-camera path as
                                // CreateNewVideoFolders when the address is unknown.
                                string strMacAddress = eachDirInfo.Name.Substring(eachDirInfo.Name.IndexOf("00-12-AB-", StringComparison.InvariantCultureIgnoreCase), 17);
                                CCamera camera = this.GetCameraObject(strMacAddress);
                                string strNewVideoFolder = string.Empty;
                                if (null != camera)
                                {
                                    strNewVideoFolder = G.VideoFileManager.EnsureCameraVideoDirectory(camera);
                                }
                                else
                                {
                                    CCamera fakeCam = new CCamera(-1);
                                    fakeCam.strMacAddress_Camera = eachDirInfo.Name;
                                    strNewVideoFolder = Path.Combine(m_videoRootDir, VideoFileManager.GetCameraVideoFolderName(fakeCam));
                                }
                                if (!System.IO.Directory.Exists(strNewVideoFolder))
                                {
                                    System.IO.Directory.CreateDirectory(strNewVideoFolder);
                                }

                                string otherFilesFolder = Path.Combine(strNewVideoFolder, String.Format(CultureInfo.CurrentCulture, Resources.OtherFilesFolder));
                                // The leftovers go into a subfolder named by the OtherFilesFolder
                                // resource. Overwrite is false, so a file whose name already
                                // exists there stays in the old directory, and the old directory
                                // then survives.
                                SuperDirectoryMove(eachDirInfo.FullName, otherFilesFolder, false);
                            }//endif

                            if (FileSystemHelpers.IsDirectoryEmpty(eachDirInfo))
                            {
                                // To delete empty Old video directory
                                try
                                {
                                    // An old directory is only deleted when it is empty; if the
                                    // delete fails, it is left in place and found again on a later
                                    // run.
                                    eachDirInfo.Delete();
                                }
                                catch
                                { }//endif
                            }//endif
                        }
                        catch
                        {
                        }
                    }//end foreach
                }
                catch (Exception ex)
                {
                    string strMsg = String.Format(CultureInfo.InvariantCulture, "VideoFileFormatConverter: CleanOldFolders got an unexpected exception in {0}.{1}:\r\n{2}"
                                            , MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, ex);
                    G.MsgToEventLog(strMsg, true);
                }
            }//end lock(m_convertLock)
        }//end CleanOldFolders


        /// <summary>
        /// Retrieves root video directory of all recorded video files.
        /// </summary>
        /// <returns></returns>
        private string GetRootVideoDirectory()
        {
            // All passes take the root from the video file manager each time they refresh it,
            // rather than keeping a copy of their own.
            return G.VideoFileManager.RootVideoDirectory;
        }


        /// <summary>
        /// Retrieves a CCamera object from a given mac address.
        /// </summary>
        /// <param name="macAddress"></param>
        /// <returns></returns>
        private CCamera GetCameraObject(string macAddress)
        {
            CCamera camera = null;
            // Searches copies of the live collection first, then the deleted-camera collection, so
            // a live camera wins when an address is in both; it returns null when the address is
            // in neither.
            CCameraCollection ccSnapshot = G.CameraMgr.GetCameraCollectionCopy();
            CCameraCollection ccDeletedSnapshot = G.CameraMgr.GetDeletedCameraCollectionCopy();
            if (ccSnapshot.Contains(macAddress))
            {
                camera = ccSnapshot[macAddress];
            }
            else if (ccDeletedSnapshot.Contains(macAddress))
            {
                camera = ccDeletedSnapshot[macAddress];
            }
            return camera;
        }


        /// <summary>
        /// CSDS#358
        /// </summary>
        private void GetCategoryCameraDirInfos(DirectoryInfo rootDirInfo, ref List<DirectoryInfo> ActivateCamOldDirInfos, ref List<DirectoryInfo> InactivateCamOldDirInfos)
        {
            // The two lists passed in are appended to, not cleared, so the caller must pass empty
            // lists.
            DirectoryInfo[] oldDirInfos = rootDirInfo.GetDirectories(oldVideoDirectorySearchPattern);

            CCameraCollection activeCameras = G.VideoFileManager.ActiveCamerasWithVideoDirectory;
            CCameraCollection inactiveCameras = G.VideoFileManager.InactiveCamerasWithVideoDirectory;
            string s;
            foreach (DirectoryInfo eachDirInfo in oldDirInfos)
            {
                // Determine whether we need to jump out of the loop when to exit Evrotec
                if (m_bBreakConversion)
                {
                    break;
                }//end if

                if (!IsValidOldDirName(eachDirInfo.Name))
                {
                    continue;
                }

                s = eachDirInfo.Name;
                // The collections are looked up by the full directory name. That works because
                // IsValidOldDirName has already confirmed the name is exactly the 17-character
                // address.
                if (activeCameras.Contains(s))
                {
                    ActivateCamOldDirInfos.Add(eachDirInfo);
                }
                else if (inactiveCameras.Contains(s))
                {
                    InactivateCamOldDirInfos.Add(eachDirInfo);
                }
            }//end foreach
        }

        /// <summary>
        /// Retrieves VideoSegments from index file based on macaddress.
        /// </summary>
        /// <param name="macAddress"></param>
        /// <returns></returns>
        private VideoSegmentsIndex GetVideoSegments(string macAddress)
        {
            CCamera camera = null;

            // Uses VideoFileManager's collections of cameras that have a video directory, not
            // CameraMgr's as GetCameraObject does. A camera known only to CameraMgr therefore gets
            // no index here, and its directory is skipped.
            CCameraCollection ccSnapshot = G.VideoFileManager.ActiveCamerasWithVideoDirectory;
            CCameraCollection ccDeletedSnapshot = G.VideoFileManager.InactiveCamerasWithVideoDirectory;
            if (ccSnapshot.Contains(macAddress))
            {
                camera = ccSnapshot[macAddress];
            }
            else if (ccDeletedSnapshot.Contains(macAddress))
            {
                camera = ccDeletedSnapshot[macAddress];
            }
            else
            {
                return null;
            }
            // Returns the camera's own index object, so integrations and the later Save call go
            // straight into that camera's index.
            return camera.VideoSegments;
        }


        /// <summary>
        /// Determines whether a given old directory name (or a directory path) is a valid old directory name (or path).
        /// </summary>
        /// <param name="oldDirName"></param>
        /// <returns></returns>
        private bool IsValidOldDirName(string oldDirName)
        {
            // Accepts only names of the exact form 00-12-AB-hh-hh-hh with hex digits in either
            // case. For example, 00-12-AB-0f-3C-9a passes, while 00-12-AB-0G-3C-9a fails at the G
            // and 00-12-AB-0f-3C fails on length.
            if (String.IsNullOrEmpty(oldDirName))
            {
                return false;
            }

            if (oldDirName.Length != 17)
            {
                return false;
            }

            if (!oldDirName.StartsWith("00-12-AB-", StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            char[] hexNameChars = oldDirName.ToCharArray();
            // The loop re-checks the prefix characters as well. Those checks pass, since
            // StartsWith has already matched them.
            for (int i = 0; i < 17; ++i)
            {
                switch (i)
                {
                    case 2:
                    case 5:
                    case 8:
                    case 11:
                    case 14:
                        {
                            if (hexNameChars[i] == '-')
                            {
                                // continue here belongs to the for loop, so a dash in the right
                                // place moves on to the next character.
                                continue;
                            }
                            return false;
                        }

                    default:
                        {
                            // Any character outside 0-9, a-f and A-F in a non-dash position
                            // rejects the name at once.
                            if ((hexNameChars[i] >= '0' && hexNameChars[i] <= '9' )
                                || (hexNameChars[i] >= 'a' && hexNameChars[i] <= 'f')
                                || (hexNameChars[i] >= 'A' && hexNameChars[i] <= 'F'))
                            {
                            }
                            else
                            {
                                return false;
                            }
                            break;
                        }
                }//end switch
            }//end for

            return true;
        }


        private void ConvertEachDir(DirectoryInfo eachDirInfo)
        {
            // m_startTime is shared with CreateNewVideoSegments, which measures elapsed time from
            // it. It is set again just before each conversion so that the log call is not counted.
            m_startTime = DateTime.Now.ToFileTime();

                try
                {
                    // A directory removed since it was listed is skipped without error.
                    if (eachDirInfo.Exists)
                    {
                        // To check it there are anything else in Old video directory
                        if (FileSystemHelpers.AtLeastOneFileExists(eachDirInfo, "F_??????.wmv", false))
                        {
                            // Read old Segments.xml and get video segments
                            if (File.Exists(Path.Combine(eachDirInfo.FullName, @"Segments.xml")))
                            {
                                string strProgressString = String.Format(CultureInfo.InvariantCulture, "VideoFileFormatConverter: ConvertEachDir started to convert old video files in old video directory {0} by old XML index file", eachDirInfo.FullName);
                                G.MsgToEventLog(strProgressString, false);
                                // Segments.xml takes priority. SegmentList.txt is only read when
                                // no XML index exists, and a directory without F_ video files is
                                // not converted at all.
                                m_startTime = DateTime.Now.ToFileTime();
                                ConvertOldXml2New(eachDirInfo.FullName);

                            }//endif

                            // Read SegmentList.txt and get video segments
                            else if (File.Exists(Path.Combine(eachDirInfo.FullName, @"SegmentList.txt")))
                            {
                                string strProgressString = String.Format(CultureInfo.InvariantCulture, "VideoFileFormatConverter: ConvertEachDir started to convert old old video files in old video directory {0} by old TXT index file", eachDirInfo.FullName);
                                G.MsgToEventLog(strProgressString, false);
                                m_startTime = DateTime.Now.ToFileTime();
                                ConvertOldTxt2New(eachDirInfo.FullName);
                            }//end if
                        }//end if

                        // On an interrupted run the index files are kept, because
                        // CreateNewVideoSegments has rewritten them to hold only the entries not
                        // yet converted, and the next run resumes from them. Otherwise all four
                        // are deleted, including when nothing was converted.
                        if (!m_bBreakConversion)//CSDS#358
                        {
                            // Remove index files
                            foreach (string strIndexFilePattern in indexFilePatterns)
                            {
                                if (File.Exists(Path.Combine(eachDirInfo.FullName, strIndexFilePattern)))
                                {
                                    try
                                    {
                                        FileSystemHelpers.StrongFileDelete(Path.Combine(eachDirInfo.FullName, strIndexFilePattern));
                                    }
                                    catch
                                    { }
                                }
                            }//end foreach
                        }//end if
                    }//endif
                }
                catch (Exception ex)
                {
                    string strMsg = String.Format(CultureInfo.InvariantCulture, "VideoFileFormatConverter: ConvertEachDir got an unexpected exception in {0}.{1}:\r\n{2}"
                                            , MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, ex);
                    G.MsgToEventLog(strMsg, true);
                }
        }


        private void CreateNewVideoSegments(string dirFullName, XPathNodeIterator xIter)
        {
            int segmentCount = 0;
            long totalBytes = 0L;
            long costTime = 0L;

            XmlTextWriter m_xmlWriter = null;

            //Get index file's mac address
            //05-FE-13-6A-FB-AB
            string strMacAddress = dirFullName.Substring(dirFullName.IndexOf("00-12-AB-", StringComparison.InvariantCultureIgnoreCase), 17);
            // Without an index object nothing is converted, and ConvertEachDir still deletes the
            // index files afterwards unless the break flag is set.
            VideoSegmentsIndex videoSegments = this.GetVideoSegments(strMacAddress);
            if (null == videoSegments)
            {
                return;
            }

            //CSDS#358
            m_fileProgressCount = 0;
            // xIter.Count gives the number of matched Segment nodes up front. It is the
            // file-progress total the timer displays.
            m_fileProgressTotalCount = xIter.Count;
            while (xIter.MoveNext())
            {
                try
                {
                    // A missing attribute comes back as an empty string and is treated as 0 below.
                    string strFlags = xIter.Current.GetAttribute("flags", String.Empty);
                    string strNumber = xIter.Current.GetAttribute("number", String.Empty);
                    string strStart = xIter.Current.GetAttribute("start", String.Empty);
                    string strDuration = xIter.Current.GetAttribute("duration", String.Empty);
                    string strAmountOfMotion = xIter.Current.GetAttribute("amountOfMotion", String.Empty);
                    string strSize = xIter.Current.GetAttribute("size", String.Empty);

                    uint tmpFlag = 0;
                    if (!String.IsNullOrEmpty(strFlags))
                    {
                        // XmlConvert throws on text that is not a valid number. The catch at the
                        // end of the loop then skips just this segment.
                        tmpFlag = XmlConvert.ToUInt32(strFlags);
                    }

                    long tmpNumber = 0;
                    if (!String.IsNullOrEmpty(strNumber))
                    {
                        tmpNumber = XmlConvert.ToInt64(strNumber);
                    }

                    long tmpStart = 0;
                    if (!String.IsNullOrEmpty(strStart))
                    {
                        tmpStart = XmlConvert.ToInt64(strStart);
                    }

                    long tmpDuration = 0;
                    if (!String.IsNullOrEmpty(strDuration))
                    {
                        tmpDuration = XmlConvert.ToInt64(strDuration);
                    }

                    long tmpAmountOfMotion = 0;
                    if (!String.IsNullOrEmpty(strAmountOfMotion))
                    {
                        tmpAmountOfMotion = XmlConvert.ToInt64(strAmountOfMotion);
                    }

                    long tmpSize = 0;
                    if (!String.IsNullOrEmpty(strSize))
                    {
                        tmpSize = XmlConvert.ToInt64(strSize);
                    }

                    // The numeric flags value is split into the protected, e-mail alert and
                    // thumbnail flags passed to IntegrateVideoFile.
                    COldXmlVideoSegmentFlags osf = new COldXmlVideoSegmentFlags(tmpFlag);
                
                    // After a break is requested, no more files are integrated. Instead each
                    // remaining entry is copied into TmpSegments.xml, which then replaces
                    // Segments.xml, so the next run resumes with exactly the unconverted entries.
                    if (m_bBreakConversion)//CSDS#358
                    {
                        // The global flag makes sure the interrupted statistics are counted and
                        // logged only once, and it tells the main thread to wait on
                        // WaitRefreshOldIndexFileHandle.
                        if (!G.bNeedWaitRefreshOldIndexFile)
                        {
                            G.bNeedWaitRefreshOldIndexFile = true;//This signal is for Evrotec main thread to wait this thread to close the file handles.
                            
                            DateTime moment = DateTime.Now;
                            long costTime1 = (moment.ToFileTime() - m_startTime) / C.s64_100NS_Per_Millisecond;

                            overallCostTime += costTime1;
                            overallBytes += totalBytes;
                            overallSegments += segmentCount;

                            string strMsg = String.Format(CultureInfo.InvariantCulture, "VideoFileFormatConverter: Conversion is interrupted because user exits Evrotec. Already converted old video directory {0}, {1} segments, {2:F2} MB, took {3} ms, {4:F1} files/s, {5:F2} MB/s"
                                                        , dirFullName, segmentCount, (float)((float)totalBytes / (float)(1000 * 1000)), costTime1, ((float)(segmentCount * 1000)) / ((float)costTime1), ((float)((float)totalBytes / (float)(1000))) / ((float)costTime1));
                            G.MsgToEventLog(strMsg, false);
                        }

                        // The temporary file is only created once a break is seen, and it opens
                        // with the same root element and namespace that ConvertOldXml2New selects.
                        if (m_xmlWriter == null)
                        {
                            //Open a XmlWriter for a new file
                            m_xmlWriter = new XmlTextWriter(Path.Combine(dirFullName, "TmpSegments.xml"), Encoding.UTF8);
                            m_xmlWriter.Namespaces = true;
                            m_xmlWriter.Formatting = Formatting.Indented;
                            m_xmlWriter.IndentChar = '\t';
                            m_xmlWriter.Indentation = 1;
                            m_xmlWriter.QuoteChar = '\"';

                            m_xmlWriter.WriteStartDocument();
                            m_xmlWriter.WriteStartElement("VideoSegments", "urn:syriren-com:evrotec:video:segment-index");//Root element
                        }
                        // The values written are the parsed numbers, not the raw attribute text,
                        // so an entry that failed to parse never reaches this point and is dropped
                        // from the rewritten index.
                        m_xmlWriter.WriteStartElement("Segment", "urn:syriren-com:evrotec:video:segment-index");
                        m_xmlWriter.WriteAttributeString("flags", XmlConvert.ToString(tmpFlag));
                        m_xmlWriter.WriteAttributeString("number", XmlConvert.ToString(tmpNumber));
                        m_xmlWriter.WriteAttributeString("start", XmlConvert.ToString(tmpStart));
                        m_xmlWriter.WriteAttributeString("duration", XmlConvert.ToString(tmpDuration));
                        m_xmlWriter.WriteAttributeString("amountOfMotion", XmlConvert.ToString(tmpAmountOfMotion));
                        m_xmlWriter.WriteAttributeString("size", XmlConvert.ToString(tmpSize));
                        m_xmlWriter.WriteEndElement();
                    }
                    else//CSDS#358
                    {
                        // Counted before the existence check, so entries whose video file is
                        // missing still move the progress forward.
                        m_fileProgressCount++;
                        
                        // The file number is padded to six digits; for example, number 42 gives
                        // F_000042.wmv in the old directory.
                        string strVideo = Path.Combine(dirFullName, String.Format(CultureInfo.InvariantCulture, "F_{0:D6}.wmv", tmpNumber));
                        if (!File.Exists(strVideo))
                        {
                            continue;
                        }
                        //CSDS#325
                        string strSavedPath = String.Empty;
                        // Hands the clip, its timing, size, motion and flags to the camera index;
                        // the saved path it returns is not used here.
                        videoSegments.IntegrateVideoFile(strVideo, VideoSegment.VideoSegmentType.WMV, tmpStart, tmpDuration, tmpAmountOfMotion, tmpSize, osf.bProtected, osf.bTriggeredEmailAlert, osf.bHasThumbnail, out strSavedPath);

                        segmentCount++;
                        totalBytes += tmpSize;
                    }//endif
                }
                catch
                {
                    // Any failure in one entry (parse, XML write or integration) skips only that
                    // entry, and it is neither counted nor copied to the temporary index.
                    ;//To repair video segments index could have an exception, but don't log it.
                }
            }//end while


            // The break flag is checked again after the loop. A break that arrives after the last
            // entry also takes this path and skips saving the index.
            if (m_bBreakConversion)//CSDS#358
            {
                try
                {
                    //TmpSegments
                    if (m_xmlWriter != null)
                    {
                        m_xmlWriter.WriteFullEndElement();
                        m_xmlWriter.WriteEndDocument();
                        m_xmlWriter.Flush();
                        m_xmlWriter.Close();
                        m_xmlWriter = null;
                    }//end if
                    // File.Replace swaps the temporary file in for Segments.xml without keeping a
                    // backup. If no entry remained after the flag was seen, no temporary file
                    // exists, the call throws, and the catch leaves Segments.xml as it was.
                    File.Replace(Path.Combine(dirFullName, @"TmpSegments.xml"), Path.Combine(dirFullName, @"Segments.xml"), null);
                }
                catch
                { }

                // Signals the thread that waited on bNeedWaitRefreshOldIndexFile that the index
                // file is written and its handles are closed.
                G.WaitRefreshOldIndexFileHandle.Set();//CSDS#358

                return;//just exit
            }//end if

            // Save the changed video segments index file
            videoSegments.Save(null);

            //Logging end time
            DateTime endTime = DateTime.Now;
            // Elapsed milliseconds from the FILETIME ticks since ConvertEachDir last set
            // m_startTime; it is added into the totals read by ConvertOld2New's summary.
            costTime = (endTime.ToFileTime() - m_startTime) / C.s64_100NS_Per_Millisecond;

            overallCostTime += costTime;
            overallBytes += totalBytes;
            overallSegments += segmentCount;

            {
                // For example, 300 segments of 150,000,000 bytes in total, converted in 15000 ms,
                // are logged as 150.00 MB, 20.0 files/s and 10.00 MB/s.
                string strMsg = String.Format(CultureInfo.InvariantCulture, "VideoFileFormatConverter: Succeeded to convert old video directory {0}, {1} segments, {2:F2} MB, took {3} ms, {4:F1} files/s, {5:F2} MB/s"
                                        , dirFullName, segmentCount, (float)((float)totalBytes / (float)(1000 * 1000)), costTime, ((float) (segmentCount * 1000))/ ((float)costTime), ((float)((float)totalBytes / (float)(1000))) / ((float)costTime));
                G.MsgToEventLog(strMsg, false);
            }
        }//end CreateNewVideoSegments(string dirFullName, XPathNodeIterator xIter)


        private void CreateNewVideoSegments(string dirFullName, SortedList oldTxtSegmentSortedList)
        {
            int segmentCount = 0;
            OldTxtSegmentParams osp;
            int index = 0;
            long totalBytes = 0L;
            long costTime = 0L;

            StreamWriter txtWriter = null;

            //Get index file's mac address
            //05-FE-13-6A-FB-AB
            string strMacAddress = dirFullName.Substring(dirFullName.IndexOf("00-12-AB-", StringComparison.InvariantCultureIgnoreCase), 17);
            // The same index lookup as the XML overload. A camera with no index leaves the
            // directory unconverted.
            VideoSegmentsIndex videoSegments = this.GetVideoSegments(strMacAddress);
            if (null == videoSegments)
            {
                return;
            }

            //CSDS#358
            m_fileProgressCount = 0;
            m_fileProgressTotalCount = oldTxtSegmentSortedList.Count;
            // The SortedList is walked by index, so entries come out in ascending start-time
            // order.
            for (index = 0; index < oldTxtSegmentSortedList.Count; index++)
            {
                if (m_bBreakConversion)//CSDS#358
                {
                    // As in the XML overload, the first loop pass that sees the break logs partial
                    // statistics once and raises the wait flag for the main thread.
                    if (!G.bNeedWaitRefreshOldIndexFile)
                    {
                        G.bNeedWaitRefreshOldIndexFile = true;//This signal is for Evrotec main thread to wait this thread to close the file handles.
                        
                        DateTime moment = DateTime.Now;
                        long costTime1 = (moment.ToFileTime() - m_startTime) / C.s64_100NS_Per_Millisecond;

                        overallCostTime += costTime1;
                        overallBytes += totalBytes;
                        overallSegments += segmentCount;

                        string strMsg = String.Format(CultureInfo.InvariantCulture, "VideoFileFormatConverter: Conversion is interrupted because user exits Evrotec. Already converted old video directory {0}, {1} segments, {2:F2} MB, took {3} ms, {4:F1} files/s, {5:F2} MB/s"
                                                    , dirFullName, segmentCount, (totalBytes / (float)(1000 * 1000)), costTime1, ((float)(segmentCount * 1000)) / ((float)costTime1), ((float)(totalBytes / (float)(1000))) / ((float)costTime1));
                        G.MsgToEventLog(strMsg, false);
                    }
                    
                    // The temporary list is only created once a break is seen. StreamWriter
                    // creates or overwrites TmpSegmentList.txt in the old directory.
                    if (txtWriter == null)
                    {
                        //Open a Text writer for a new file.
                        txtWriter = new StreamWriter(Path.Combine(dirFullName, "TmpSegmentList.txt"));
                    }
                    osp = (OldTxtSegmentParams)oldTxtSegmentSortedList.GetByIndex(index);
                    string strWiteLine = String.Empty;
                    string strProtect = "False";
                    if (osp.bProtected)
                    {
                        strProtect = "True";
                    }
                    // Writes the same comma-separated layout that ConvertOldTxt2New parses, with
                    // "True" or "False" for protection. For example: 12, 129000000000000000,
                    // 600000000, 1048576, True.
                    strWiteLine = String.Format(CultureInfo.InvariantCulture, @"{0}, {1}, {2}, {3}, {4}"
                                                          , osp.fileNumber
                                                          , osp.startTime
                                                          , osp.duration
                                                          , osp.size
                                                          , strProtect);

                        try
                        {
                            txtWriter.WriteLine(strWiteLine);
                        }
                        catch
                        { }
                }
                else//CSDS#358
                {
                    m_fileProgressCount++;

                    try
                    {
                        // The entry is read inside the try, so a bad cast or a failed integration
                        // skips just this item.
                        osp = (OldTxtSegmentParams)oldTxtSegmentSortedList.GetByIndex(index);
                        string strVideo = Path.Combine(dirFullName, String.Format(CultureInfo.InvariantCulture, "F_{0:D6}.wmv", osp.fileNumber));
                        if (!File.Exists(strVideo))
                        {
                            continue;
                        }
                        //CSDS#325
                        string strSavedPath = String.Empty;
                        // The text index has no motion, e-mail alert or thumbnail data, so 0,
                        // false and false are passed for those.
                        videoSegments.IntegrateVideoFile(strVideo, VideoSegment.VideoSegmentType.WMV, osp.startTime, osp.duration, 0, osp.size, osp.bProtected, false, false, out strSavedPath);

                        segmentCount++;
                        totalBytes += osp.size;
                    }
                    catch
                    {
                        ;//To repair video segments index could have an exception, but don't log it.
                    }
                }//endif
            }//end for


            if (m_bBreakConversion)//CSDS#358
            {
                try
                {
                    //TmpSegmentList.txt
                    if (txtWriter != null)
                    {
                        txtWriter.Flush();
                        txtWriter.Close();
                        txtWriter = null;
                    }
                    // Replaces SegmentList.txt with the list of unconverted entries, keeping no
                    // backup. Any failure is swallowed and the handle is still signalled below.
                    File.Replace(Path.Combine(dirFullName, "TmpSegmentList.txt"), Path.Combine(dirFullName, "SegmentList.txt"), null);
                }
                catch
                {}
            
                G.WaitRefreshOldIndexFileHandle.Set();//CSDS#358

                return;//just exit
            }//end if

            // Save the changed video segments index file
            videoSegments.Save(null);

            //Logging end time
            DateTime endTime = DateTime.Now;
            costTime = (endTime.ToFileTime() - m_startTime) / C.s64_100NS_Per_Millisecond;

            overallCostTime += costTime;
            overallBytes += totalBytes;
            overallSegments += segmentCount;

            {
                string strMsg = String.Format(CultureInfo.InvariantCulture, "VideoFileFormatConverter: Succeeded to convert old video directory {0}, {1} segments, {2:F2} MB, took {3} ms, {4:F1} files/s, {5:F2} MB/s"
                                        , dirFullName, segmentCount, (totalBytes / (float) (1000 * 1000)), costTime, ((float)(segmentCount * 1000)) / ((float)costTime), ((float)(totalBytes / (float)(1000))) / ((float)costTime));
                G.MsgToEventLog(strMsg, false);
            }
        }//end CreateNewVideoSegments(string dirFullName, SortedList oldTxtSegmentSortedList);


        private void ConvertOldXml2New(string dirFullName)
        {
            // Read from xml file
            XPathNodeIterator xIter = null;
            // XPathDocument parses the whole Segments.xml up front, and the iterator built from it
            // is then walked by CreateNewVideoSegments.
            XPathDocument xDoc = new XPathDocument(Path.Combine(dirFullName, @"Segments.xml"));
            XPathNavigator xNav = xDoc.CreateNavigator();
            XmlNamespaceManager nsm = new XmlNamespaceManager(xNav.NameTable);
            nsm.AddNamespace("p", "urn:syriren-com:evrotec:video:segment-index");
            // Builds the path /p:VideoSegments/p:Segment. The p prefix is bound to the
            // segment-index namespace below, so only Segment elements in that namespace under a
            // matching root are selected.
            string strExpression = String.Format("/{0}:{1}/{0}:{2}", "p", "VideoSegments", "Segment");
            XPathExpression expression = xNav.Compile(strExpression);
            expression.SetContext(nsm);
            // The sort is by the start attribute compared as text, so values are ordered character
            // by character; start values with the same number of digits come out in numeric order.
            expression.AddSort("@start", XmlSortOrder.Ascending, XmlCaseOrder.None, string.Empty, XmlDataType.Text);

            xIter = xNav.Select(expression);
            CreateNewVideoSegments(dirFullName, xIter);
        }

        private void ConvertOldTxt2New(string dirFullName)
        {
            // Read from txt file
            OldTxtSegmentParams osp;
            //After read from txt file, we need to sort OldTxtSegmentParams according to startTime.
            SortedList oldTxtSegmentSortedList = new SortedList();

            // The reader is opened outside the try, so if the file cannot be opened the exception
            // goes straight to ConvertEachDir's catch.
            StreamReader txtReader = new StreamReader(Path.Combine(dirFullName, @"SegmentList.txt"));
            string oneLine = String.Empty;
            try
            {
                do
                {
                    // ReadLine returns null at the end of the file. IsValidLineText rejects null,
                    // and the while test then ends the loop.
                    oneLine = txtReader.ReadLine();
                    if (this.IsValidLineText(oneLine))
                    {
                        try
                        {
                            // Expects at least five comma-separated fields: number, start,
                            // duration, size and protected. XmlConvert's numeric conversions
                            // accept the spaces left after each comma, and a short or malformed
                            // line throws and is skipped.
                            string[] allStrings = oneLine.Split(',');
                            osp.fileNumber = XmlConvert.ToInt32(allStrings[0]);
                            osp.startTime = XmlConvert.ToInt64(allStrings[1]);
                            osp.duration = XmlConvert.ToInt64(allStrings[2]);
                            osp.size = XmlConvert.ToInt64(allStrings[3]);
                            // XmlConvert.ToBoolean only accepts lower-case true/false or 1/0, so
                            // "True" from the file has to be lowered first.
                            osp.bProtected = XmlConvert.ToBoolean(allStrings[4].Trim().ToLower());

                            // The start time is the sort key. A second line with the same start
                            // time makes Add throw, and the catch drops that later line.
                            oldTxtSegmentSortedList.Add(osp.startTime, osp);
                        }
                        catch
                        { }
                    }//end if
                }
                while (oneLine != null);//end while
                // The reader is closed before conversion starts, so an interrupted conversion can
                // replace SegmentList.txt while no handle to it is open. The null assignment keeps
                // finally from closing it twice.
                txtReader.Close();
                txtReader = null;

                // Begin to read video file and ProtectedVideoFiles.lst
                CreateNewVideoSegments(dirFullName, oldTxtSegmentSortedList);
            }
            finally
            {
                if (txtReader != null)
                {
                    txtReader.Close();
                    txtReader = null;
                }//End if
            }//end finally
        }//end ConvertOldTxt2New(string dirFullName)


        private bool IsValidLineText(string strLineText)
        {
            // A line is rejected when it is null, empty, or starts with '/', '\\' or ';'. Every
            // other line goes on to parsing, where a malformed one is dropped.
            if (String.IsNullOrEmpty(strLineText))
            {
                return false;
            }

            // A leading slash, backslash or semicolon marks the line as a comment line.
            if (strLineText[0] == '/')
            {
                return false;
            }

            if (strLineText[0] == '\\')
            {
                return false;
            }

            if (strLineText[0] == ';')
            {
                return false;
            }
            return true;
        }


        private void ReBuildOrphanFile(FileInfo fileInfo, VideoSegmentsIndex videoSegments)
        {
            long start = 0L;
            long size = 0L;
            long duration = 0L;
            bool bTriggeredEmailAlert = false;
            bool bHasThumbnail = false;
            long amountOfMotion = 0L;
            string savedPath = String.Empty;
            // A clip whose stats pass CheckOrphanFile is added unprotected. Any other clip,
            // including one whose stats could not be read, is deleted from disk.
            if (CheckOrphanFile(fileInfo, out start, out size, out duration, out bTriggeredEmailAlert, out bHasThumbnail, out amountOfMotion))
            {
                videoSegments.IntegrateVideoFile(fileInfo.FullName, VideoSegment.VideoSegmentType.WMV, start, duration, amountOfMotion, size, false, bTriggeredEmailAlert, bHasThumbnail, out savedPath);
            }
            else
            {
                try
                {
                    // A failed delete is ignored, and the file is then left for CleanOldFolders to
                    // move aside.
                    FileSystemHelpers.StrongFileDelete(fileInfo.FullName);
                }
                catch
                {
                }
            }//end if
        }


        private bool CheckOrphanFile(FileInfo fileInfo, out long start, out long size, out long duration, out bool bTriggeredEmailAlert, out bool bHasThumbnail, out long amountOfMotion)
        {
            start = 0L;
            size = 0L;
            duration = 0L;
            bTriggeredEmailAlert = false;
            bHasThumbnail = false;
            amountOfMotion = 0L;

            try
            {
                uint flags1;
                uint flags2;
                // A positive result from GetRecordedFileStats means the stats were read. Zero or
                // less rejects the file, and so does any exception.
                if (CDxCam.GetRecordedFileStats(fileInfo.FullName, out start, out size, out duration, out flags1, out flags2, out amountOfMotion) > 0)
                {
                    // The reported size is replaced by the file's real length on disk before the
                    // size limits are checked.
                    size = fileInfo.Length;
                    if (flags1 != 0u)
                    {
                        bTriggeredEmailAlert = true;
                    }
                    if (flags2 != 0u)
                    {
                        bHasThumbnail = true;
                    }
                    // Each rule rejects the clip: larger than the maximum size, zero or negative
                    // duration, not larger than the minimum valid size, longer than the maximum
                    // duration, or a start time before the earliest legal FILETIME. Only a clip
                    // passing all five is integrated.
                    if (size > C.s64PitchFilesBiggerThanThis_Bytes)
                    {
                        return false;
                    }
                    if (duration <= 0)
                    {
                        return false;
                    }

                    if (size <= C.s32MinValidWmvFileSize)
                    {
                        return false;
                    }

                    //Sometimes, maybe a file's length value in a xml file is incorrect
                    //If a video segment checked out from xml file is pitched, and then us length value from WMV file itself
                    if (duration > C.s64PitchFilesLongerThanThis_100NS)
                    {
                        return false;
                    }
                    if (start < C.s64EarliestLegalFileTime)
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Any exception counts as an invalid file, which leads ReBuildOrphanFile to delete
                // it.
                return false;
            }
        }

        //CSDS#474 Do not overwrite
        private void SuperDirectoryMove(string rootSourceDir, string rootDestDir, bool bOverwrite)
        {
            if (!Directory.Exists(rootSourceDir))
            {
                return;
            }

            // This is an exact string comparison, so a different spelling or casing of the same
            // path is not caught here.
            if (rootSourceDir == rootDestDir)
            {
                return;
            }

            if (!Directory.Exists(rootDestDir))
            {
                // When the destination is missing, the whole tree moves in one call. This call is
                // not wrapped in a try, so a failure goes to the caller.
                Directory.Move(rootSourceDir, rootDestDir);
                return;
            }

            DirectoryInfo sourceFolderInfo = new DirectoryInfo(rootSourceDir);
            FileInfo[] sourceFileInfos = sourceFolderInfo.GetFiles();
            string newDestFile;
            foreach (FileInfo eachSourceFileInfo in sourceFileInfos)
            {
                // Determine whether we need to jump out of the loop when to exit Evrotec
                if (m_bBreakConversion)
                {
                    return;
                }//end if

                newDestFile = Path.Combine(rootDestDir, eachSourceFileInfo.Name);
                try
                {
                    // A name clash is only resolved when overwrite is requested; CleanOldFolders
                    // passes false, so clashing files stay in the source.
                    if (!File.Exists(newDestFile))
                    {
                        eachSourceFileInfo.MoveTo(newDestFile);
                    }
                    else if (bOverwrite)
                    {
                        FileSystemHelpers.StrongFileDelete(newDestFile);
                        eachSourceFileInfo.MoveTo(newDestFile);
                    }
                }
                catch
                { }
            }//end foreach

            DirectoryInfo[] sourceDirInfos = sourceFolderInfo.GetDirectories();
            string newDestDir;
            foreach (DirectoryInfo eachSourceDirInfo in sourceDirInfos)
            {
                // Determine whether we need to jump out of the loop when to exit Evrotec
                if (m_bBreakConversion)
                {
                    return;
                }//end if

                newDestDir = Path.Combine(rootDestDir, eachSourceDirInfo.Name);
                // A subfolder missing at the destination is moved whole. An existing one is merged
                // recursively under the same overwrite rule.
                if (!Directory.Exists(newDestDir))
                {
                    try
                    {
                        Directory.Move(eachSourceDirInfo.FullName, newDestDir);
                    }
                    catch
                    { }
                }
                else
                {
                    SuperDirectoryMove(eachSourceDirInfo.FullName, newDestDir, bOverwrite);
                }
            }//end foreach

            // The source is deleted only when nothing is left in it. After a partial move, or
            // after an interrupt, it stays with its remaining files.
            if (Directory.Exists(rootSourceDir) && Directory.GetFileSystemEntries(rootSourceDir).Length == 0)
            {
                Directory.Delete(rootSourceDir, true);
            }
        }
    }
}
