/*
 * Runs one long video library job on a worker thread behind a small modal progress dialog, and
 * returns only when the job ends or the dialog is closed. A static CreateAndShowDialog_ method
 * marshals itself onto the UI thread when needed, builds the dialog, records the chosen Action and
 * its inputs through a matching InitializeFor method, and shows it modally. The Load handler lays
 * out the controls for that Action, starts the matching _NewThread worker and blocks until the
 * worker signals m_threadInitialized. Workers post progress back with BeginInvoke or through
 * progress callback objects, then post OnThreadComplete_Success, which ends the dialog with OK.
 * Closing the dialog early sets the volatile cancel flag and waits up to two seconds for the
 * worker.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using SyriRen.Interop;

namespace SyriRen.Evrotec.RecordedVideo
{
    public partial class VideoFileOperationDialog : System.Windows.Forms.Form
    {
        #region Private Varables
        /// <summary>
        /// Static, so one flag covers every instance: the constructor sets it and the Closing
        /// handler clears it, and OperationInProgress exposes it to the rest of the app while a
        /// dialog exists.
        /// </summary>
        static bool s_operationInProgress = false;

        /// <summary>
        /// Written on the UI thread (Closing handler, ButtonCancel_Click, CancelWorkerThread) and
        /// read by the worker; volatile makes each worker read see the latest write without a lock.
        /// The quota loop checks it on every pass, while the other workers check it only before
        /// posting completion.
        /// </summary>
        volatile bool m_cancelThread = false;
        /// <summary>
        /// Handshake between Load and the worker: every _NewThread method must call Set early,
        /// because Load waits on it with no timeout and would freeze the UI thread otherwise. Load
        /// closes it and sets it to null afterward, so it serves one start only.
        /// </summary>
        ManualResetEvent m_threadInitialized = new System.Threading.ManualResetEvent(false);
        /// <summary>
        /// Stays null for Action.Unknown, which is how Load knows not to start anything;
        /// OnThreadComplete_Success and the Closing handler null it again so later checks skip the
        /// join.
        /// </summary>
        System.Threading.Thread m_workerThread;
        /// <summary>
        /// Size of the library when the job was requested; the quota worker copies it and lowers
        /// only its copy, so this field keeps the starting value.
        /// </summary>
        long m_totalBytesInUse = 0;
        /// <summary>
        /// Filled in Load as bytes in use minus quota, before the worker starts, and used as the
        /// denominator for delete progress. Example: 50 GB in use with a 40 GB quota gives 10 GB.
        /// </summary>
        long m_totalBytesToDelete = 0;
        /// <summary>
        /// Written only by OnProgress_Delete on the UI thread from throttled reports; the worker
        /// keeps its own running total.
        /// </summary>
        long m_totalBytesDeleted = 0;
        long m_diskQuotaInBytes = 0;
        /// <summary>
        /// Files deleted so far for the quota job, set from progress reports, or the count the last
        /// progress callback reported for rebuild, save and load jobs.
        /// </summary>
        long m_filesEffected = 0;
        sbyte m_cameraCount = 0;
        CCamera m_camera = null;
        CCameraCollection m_cameras = null;
        /// <summary>
        /// Set only for the span of the modal ShowDialog call, so the Closing handler, which runs
        /// inside that call, can still reach the owner.
        /// </summary>
        Control m_owner = null;
        /// <summary>
        /// Chosen by one InitializeFor method before the dialog is shown; Load switches on it to
        /// pick the worker thread and the layout.
        /// </summary>
        Action m_operationAction = Action.Unknown;
        /// <summary>
        /// Starts true, so ReenableOwner leaves the owner enabled unless this value is changed
        /// before the dialog closes.
        /// </summary>
        private bool m_enableOwnerRestoreValue = true;

        #endregion

        #region Public Enums

        /// <summary>
        /// The action to perform on the video library
        /// </summary>
        public enum Action
        {
            /// <summary>
            /// The default until an InitializeFor method runs; Load disposes the dialog without
            /// starting a worker for it.
            /// </summary>
            Unknown = 0,
            DeleteFilesForQuota,
            RebuildAllCameraSegmentsIndex,
            RebuildListOfCameraSegmentsIndex,
            SaveAllCameraIndexFiles,
            SaveListOfCameraIndexFiles,
            LoadAllCameraIndexFiles,
            LoadListOfCameraIndexFiles,
            DeleteListOfCameraUnprotectedVideoFiles,
        }

        #endregion

        #region Public Delegates

        /// <summary>
        /// Progress handler for delete operations
        /// </summary>
        public delegate void OnProgressDeleteEventHandler(long workDone, long totalWork, string fileName, DateTime fileTime, long fileCount);

        /// <summary>
        /// Progress handler for operations reporting a message
        /// </summary>
        public delegate void OnProgressMessageEventHandler(long workDone, long totalWork, string currentItem, string message);

        /// <summary>
        /// Handler called when the worker thread completes
        /// </summary>
        public delegate void OnThreadCompleteEventHandler();

        #endregion

        #region Public Constructors and Static Properties

        /// <summary>
        /// Construct the dialog
        /// </summary>
        public VideoFileOperationDialog()
        {
            // Raised before any layout work, so OperationInProgress turns true as soon as a dialog
            // is constructed, even before it is shown; the Closing handler lowers it again.
            VideoFileOperationDialog.s_operationInProgress = true;
            InitializeComponent();
        }

        /// <summary>
        /// True while a video file operation dialog is active
        /// </summary>
        public static bool OperationInProgress
        {
            get { return s_operationInProgress; }
        }

        /// <summary>
        /// Used internally to show the dialog on the UI thread
        /// </summary>
        /// <param name="owner">the parent window of the Form</param>
        /// <returns>A <see cref="System.Windows.Forms.DialogResult"/>.</returns>
        private delegate DialogResult
            CreateAndShowDialog_DeleteFilesForQuota_Delegate
            (Control owner, Icon icon, string text, long bytesInUse, long diskQuotaInBytes);

        /// <summary>
        /// Creates and shows a modal version of the "DeleteFilesForQuota" form.
        /// The form does not return until the operation completes or is cancelled.
        /// This function can be called from any thread.
        /// </summary>
        /// <param name="owner">the parent window of the Form</param>
        /// <returns>A <see cref="System.Windows.Forms.DialogResult"/>.</returns>
        public static DialogResult 
        CreateAndShowDialog_DeleteFilesForQuota(Control owner, Icon icon, string text, long bytesInUse, long diskQuotaInBytes)
        {
            // The fallback to G.MainForm is used only to decide whether to marshal; the original
            // owner, which may be null, is still what reaches ShowDialog.
            Control mainForm = owner;
            if (mainForm == null)
                mainForm = G.MainForm;

            // Marshal the call onto the UI thread if needed.
            if (mainForm != null && mainForm.InvokeRequired)
            {
                // Invoke runs this same method on the UI thread and blocks the caller until the
                // modal dialog there has closed, so a background caller still receives the final
                // DialogResult. The original owner is passed along, so the second pass takes the
                // same fallback but now finds InvokeRequired false. If neither the owner nor
                // G.MainForm exists, no marshalling happens and the dialog is built on the calling
                // thread.
                return (DialogResult)mainForm.Invoke(
                    new CreateAndShowDialog_DeleteFilesForQuota_Delegate(CreateAndShowDialog_DeleteFilesForQuota),
                    new object[] { owner, icon, text, bytesInUse, diskQuotaInBytes });
            }

            // Initialize form
            VideoFileOperationDialog dlog = new VideoFileOperationDialog();

            // Icon and caption come from the caller; the initialize step only stores the action
            // and the two byte counts, so no work starts until Load.
            dlog.Icon = icon;
            dlog.Text = text;
            // Must run before ShowDialog, because Load reads the action and both byte counts when
            // the form first appears and derives BytesToDelete from them.
            dlog.InitializeForDeleteFilesForQuota(bytesInUse, diskQuotaInBytes);

            // Show the form modally
            return dlog.ShowDialog(owner);
        }


        /// <summary>
        /// Used internally to show the dialog on the UI thread
        /// </summary>
        /// <param name="owner">the parent window of the Form</param>
        /// <returns>A <see cref="System.Windows.Forms.DialogResult"/>.</returns>
        private delegate DialogResult
            CreateAndShowDialog_RebuildAllCameraSegmentsIndex_Delegate
            (Control owner, Icon icon, string text);

        /// <summary>
        /// Creates and shows a modal version of the "RebuildAllCameraSegmentsIndex" form.
        /// The form does not return until the operation completes.
        /// This function can be called from any thread.
        /// </summary>
        /// <param name="owner">the parent window of the Form</param>
        /// <returns>A <see cref="System.Windows.Forms.DialogResult"/>.</returns>
        public static DialogResult
        CreateAndShowDialog_RebuildAllCameraSegmentsIndex(Control owner, Icon icon, string text)
        {
            // Same marshalling pattern as the quota method; this variant takes no camera list
            // because its initialize step gathers the cameras itself.
            Control mainForm = owner;
            if (mainForm == null)
                mainForm = G.MainForm;

            // Marshal the call onto the UI thread if needed.
            if (mainForm != null && mainForm.InvokeRequired)
            {
                // Blocks the calling thread until the UI-thread call returns, which includes the
                // whole rebuild and the life of its modal dialog.
                return (DialogResult)mainForm.Invoke(
                    new CreateAndShowDialog_RebuildAllCameraSegmentsIndex_Delegate(CreateAndShowDialog_RebuildAllCameraSegmentsIndex),
                    new object[] { owner, icon, text });
            }

            // Initialize form
            VideoFileOperationDialog dlog = new VideoFileOperationDialog();

            dlog.Icon = icon;
            dlog.Text = text;
            // Reads the camera manager's collection here, on the UI thread, before the worker
            // thread exists.
            dlog.InitializeForRebuildAllCameraSegmentsIndex();

            // Show the form modally
            return dlog.ShowDialog(owner);
        }




        /// <summary>
        /// Used internally to show the dialog on the UI thread
        /// </summary>
        /// <param name="owner">the parent window of the Form</param>
        /// <param name="cameras">the cameras to operate on</param>
        /// <returns>A <see cref="System.Windows.Forms.DialogResult"/>.</returns>
        private delegate DialogResult
            CreateAndShowDialog_RebuildListOfCameraSegmentsIndex_Delegate
            (Control owner, Icon icon, string text, CCameraCollection cameras);

        /// <summary>
        /// Creates and shows a modal version of the "RebuildListOfCameraSegmentsIndex" form.
        /// The form does not return until the operation completes.
        /// This function can be called from any thread.
        /// </summary>
        /// <param name="owner">the parent window of the Form</param>
        /// <param name="cameras">the cameras to operate on</param>
        /// <returns>A <see cref="System.Windows.Forms.DialogResult"/>.</returns>
        public static DialogResult
        CreateAndShowDialog_RebuildListOfCameraSegmentsIndex(Control owner, Icon icon, string text, CCameraCollection cameras)
        {
            // Same marshalling pattern; the cameras argument travels through Invoke unchanged, so
            // the UI-thread pass works on the caller's list.
            Control mainForm = owner;
            if (mainForm == null)
                mainForm = G.MainForm;

            // Marshal the call onto the UI thread if needed.
            if (mainForm != null && mainForm.InvokeRequired)
            {
                return (DialogResult)mainForm.Invoke(
                    new CreateAndShowDialog_RebuildListOfCameraSegmentsIndex_Delegate(CreateAndShowDialog_RebuildListOfCameraSegmentsIndex),
                    new object[] { owner, icon, text, cameras });
            }

            // Initialize form
            VideoFileOperationDialog dlog = new VideoFileOperationDialog();

            dlog.Icon = icon;
            dlog.Text = text;
            // Only the listed cameras are rebuilt, one after another in collection order.
            dlog.InitializeForRebuildListOfCameraSegmentsIndex(cameras);

            // Show the form modally
            return dlog.ShowDialog(owner);
        }




        /// <summary>
        /// Used internally to show the dialog on the UI thread
        /// </summary>
        /// <param name="owner">the parent window of the Form</param>
        /// <returns>A <see cref="System.Windows.Forms.DialogResult"/>.</returns>
        private delegate DialogResult
            CreateAndShowDialog_SaveAllCameraSegmentsIndex_Delegate
            (Control owner, Icon icon, string text);

        /// <summary>
        /// Creates and shows a modal version of the "SaveAllCameraSegmentsIndex" form.
        /// The form does not return until the operation completes.
        /// This function can be called from any thread.
        /// </summary>
        /// <param name="owner">the parent window of the Form</param>
        /// <returns>A <see cref="System.Windows.Forms.DialogResult"/>.</returns>
        public static DialogResult
        CreateAndShowDialog_SaveAllCameraSegmentsIndex(Control owner, Icon icon, string text)
        {
            // Same marshalling pattern; saving for all cameras needs no list from the caller.
            Control mainForm = owner;
            if (mainForm == null)
                mainForm = G.MainForm;

            // Marshal the call onto the UI thread if needed.
            if (mainForm != null && mainForm.InvokeRequired)
            {
                return (DialogResult)mainForm.Invoke(
                    new CreateAndShowDialog_SaveAllCameraSegmentsIndex_Delegate(CreateAndShowDialog_SaveAllCameraSegmentsIndex),
                    new object[] { owner, icon, text });
            }

            // Initialize form
            VideoFileOperationDialog dlog = new VideoFileOperationDialog();

            dlog.Icon = icon;
            dlog.Text = text;
            // Gathers the cameras here; the save worker reads m_cameras[0] for its callback, so it
            // expects at least one camera in the manager.
            dlog.InitializeForSaveAllCameraIndexFiles();

            // Show the form modally
            return dlog.ShowDialog(owner);
        }


        /// <summary>
        /// Used internally to show the dialog on the UI thread
        /// </summary>
        /// <param name="owner">the parent window of the Form</param>
        /// <returns>A <see cref="System.Windows.Forms.DialogResult"/>.</returns>
        private delegate DialogResult
            CreateAndShowDialog_SaveListOfCameraSegmentsIndex_Delegate
            (Control owner, Icon icon, string text, CCameraCollection cameras);

        /// <summary>
        /// Creates and shows a modal version of the "SaveListOfCameraSegmentsIndex" form.
        /// The form does not return until the operation completes.
        /// This function can be called from any thread.
        /// </summary>
        /// <param name="owner">the parent window of the Form</param>
        /// <param name="cameras">the cameras to save index files for</param>
        /// <returns>A <see cref="System.Windows.Forms.DialogResult"/>.</returns>
        public static DialogResult
        CreateAndShowDialog_SaveListOfCameraSegmentsIndex(Control owner, Icon icon, string text, CCameraCollection cameras)
        {
            // Same marshalling pattern; the camera list is forwarded with the other arguments.
            Control mainForm = owner;
            if (mainForm == null)
                mainForm = G.MainForm;

            // Marshal the call onto the UI thread if needed.
            if (mainForm != null && mainForm.InvokeRequired)
            {
                return (DialogResult)mainForm.Invoke(
                    new CreateAndShowDialog_SaveListOfCameraSegmentsIndex_Delegate(CreateAndShowDialog_SaveListOfCameraSegmentsIndex),
                    new object[] { owner, icon, text, cameras });
            }

            // Initialize form
            VideoFileOperationDialog dlog = new VideoFileOperationDialog();

            dlog.Icon = icon;
            dlog.Text = text;
            // Stores the caller's list for the worker; Load then chooses the worker from whichever
            // action this step records.
            dlog.InitializeForSaveListOfCameraIndexFiles(cameras);

            // Show the form modally
            return dlog.ShowDialog(owner);
        }

        /// <summary>
        /// Used internally to show the dialog on the UI thread
        /// </summary>
        /// <param name="owner">the parent window of the Form</param>
        /// <returns>A <see cref="System.Windows.Forms.DialogResult"/>.</returns>
        private delegate DialogResult
            CreateAndShowDialog_LoadAllCameraIndexFiles_Delegate
            (Control owner, Icon icon, string text);

        /// <summary>
        /// Shows the dialog to load saved index files for all cameras.
        /// This function can be called from any thread.
        /// </summary>
        /// <param name="owner">the parent window of the Form</param>
        /// <returns>A <see cref="System.Windows.Forms.DialogResult"/>.</returns>
        public static DialogResult
        CreateAndShowDialog_LoadAllCameraIndexFiles(Control owner, Icon icon, string text)
        {
            // Same marshalling pattern, here for loading every camera's saved index.
            Control mainForm = owner;
            if (mainForm == null)
                mainForm = G.MainForm;

            // Marshal the call onto the UI thread if needed.
            if (mainForm != null && mainForm.InvokeRequired)
            {
                return (DialogResult)mainForm.Invoke(
                    new CreateAndShowDialog_LoadAllCameraIndexFiles_Delegate(CreateAndShowDialog_LoadAllCameraIndexFiles),
                    new object[] { owner, icon, text });
            }

            // Initialize form
            VideoFileOperationDialog dlog = new VideoFileOperationDialog();

            dlog.Icon = icon;
            dlog.Text = text;
            // The load worker reads m_cameras[0] for its callback, so this expects at least one
            // camera in the manager.
            dlog.InitializeForLoadAllCameraIndexFiles();

            // Show the form modally
            return dlog.ShowDialog(owner);
        }



        /// <summary>
        /// Used internally to show the dialog on the UI thread
        /// </summary>
        /// <param name="owner">the parent window of the Form</param>
        /// <returns>A <see cref="System.Windows.Forms.DialogResult"/>.</returns>
        private delegate DialogResult
            CreateAndShowDialog_LoadListOfCameraIndexFile_Delegate
            (Control owner, Icon icon, string text, CCameraCollection cameras);

        /// <summary>
        /// Shows the dialog to load saved index files for a list of cameras.
        /// This function can be called from any thread.
        /// </summary>
        /// <param name="owner">the parent window of the Form</param>
        /// <param name="cameras">the cameras to operate on</param>
        /// <returns>A <see cref="System.Windows.Forms.DialogResult"/>.</returns>
        public static DialogResult
        CreateAndShowDialog_LoadListOfCameraIndexFile(Control owner, Icon icon, string text, CCameraCollection cameras)
        {
            // Same marshalling pattern; the list is forwarded unchanged to the UI-thread pass.
            Control mainForm = owner;
            if (mainForm == null)
                mainForm = G.MainForm;

            // Marshal the call onto the UI thread if needed.
            if (mainForm != null && mainForm.InvokeRequired)
            {
                return (DialogResult)mainForm.Invoke(
                    new CreateAndShowDialog_LoadListOfCameraIndexFile_Delegate(CreateAndShowDialog_LoadListOfCameraIndexFile),
                    new object[] { owner, icon, text, cameras });
            }

            // Initialize form
            VideoFileOperationDialog dlog = new VideoFileOperationDialog();

            dlog.Icon = icon;
            dlog.Text = text;
            // The load worker walks this list and also reads its first entry for the callback and
            // the final log line, so it expects at least one camera.
            dlog.InitializeForLoadListOfCameraIndexFile(cameras);

            // Show the form modally
            return dlog.ShowDialog(owner);
        }


        /// <summary>
        /// Used internally to show the dialog on the UI thread
        /// </summary>
        /// <param name="owner">the parent window of the Form</param>
        /// <returns>A <see cref="System.Windows.Forms.DialogResult"/>.</returns>
        private delegate DialogResult
            CreateAndShowDialog_DeleteListOfCameraUnprotectedVideoFiles_Delegate
            (Control owner, Icon icon, string text, CCameraCollection cameras);

        /// <summary>
        /// Creates and shows a modal version of the "DeleteListOfCameraUnprotectedVideoFiles" form.
        /// This function can be called from any thread.
        /// </summary>
        /// <param name="owner">the parent window of the Form</param>
        /// <param name="cameras">the cameras to operate on</param>
        /// <returns>A <see cref="System.Windows.Forms.DialogResult"/>.</returns>
        public static DialogResult
        CreateAndShowDialog_DeleteListOfCameraUnprotectedVideoFiles(Control owner, Icon icon, string text, CCameraCollection cameras)
        {
            // Same marshalling pattern; unlike the rebuild, save and load variants, this action
            // keeps the cancel button visible.
            Control mainForm = owner;
            if (mainForm == null)
                mainForm = G.MainForm;

            // Marshal the call onto the UI thread if needed.
            if (mainForm != null && mainForm.InvokeRequired)
            {
                return (DialogResult)mainForm.Invoke(
                    new CreateAndShowDialog_DeleteListOfCameraUnprotectedVideoFiles_Delegate(CreateAndShowDialog_DeleteListOfCameraUnprotectedVideoFiles),
                    new object[] { owner, icon, text, cameras });
            }

            // Initialize form
            VideoFileOperationDialog dlog = new VideoFileOperationDialog();

            dlog.Icon = icon;
            dlog.Text = text;
            // Each listed camera is processed in order by DeleteUnprotectedVideoFiles_NewThread.
            dlog.InitializeForDeleteListOfCameraUnprotectedVideoFiles(cameras);

            // Show the form modally
            return dlog.ShowDialog(owner);
        }

        #endregion Constructors and Statics

        #region Private Member Functions

        /// <summary>
        /// Initialize for DeleteFilesForQuota call
        /// </summary>
        /// <param name="bytesInUse">total bytes in use by video files</param>
        /// <param name="diskQuotaInBytes">target of total bytes in use (quota)</param>
        void InitializeForDeleteFilesForQuota(long bytesInUse, long diskQuotaInBytes)
        {
            // Only the quota action sets the byte fields; every other action leaves both at zero,
            // so Load's subtraction yields a BytesToDelete of zero for them.
            m_operationAction = Action.DeleteFilesForQuota;

            // Both values are taken as given. If bytesInUse is already at or below the quota, for
            // example 30 GB in use against 40 GB, BytesToDelete becomes −10 GB and the worker loop
            // exits on its first check without deleting anything.
            m_totalBytesInUse = bytesInUse;
            m_diskQuotaInBytes = diskQuotaInBytes;
        }

        /// <summary>
        /// Initialize for RebuildAllCameraSegmentsIndex call
        /// </summary>
        void InitializeForRebuildAllCameraSegmentsIndex()
        {
            m_operationAction = Action.RebuildAllCameraSegmentsIndex;
            // The collection comes from the camera manager at setup time on the UI thread; the
            // worker uses its count for the progress callback.
            m_cameras = G.CameraMgr.GetCameraCollectionCopy();
            m_cameraCount = (sbyte)m_cameras.Count;
        }



        /// <summary>
        /// Initialize for RebuildListOfCameraSegmentsIndex call
        /// </summary>
        /// <param name="cameras">the cameras to operate on</param>
        void InitializeForRebuildListOfCameraSegmentsIndex(CCameraCollection cameras)
        {
            // Uses the caller's collection as given instead of asking the camera manager.
            m_operationAction = Action.RebuildListOfCameraSegmentsIndex;
            m_cameras = cameras;
            m_cameraCount = (sbyte)m_cameras.Count;
        }


        /// <summary>
        /// Initialize for SaveListOfCameraIndexFile call
        /// </summary>
        /// <param name="cameras">the cameras to operate on</param>
        void InitializeForSaveListOfCameraIndexFile(CCameraCollection cameras)
        {
            m_operationAction = Action.SaveListOfCameraIndexFiles;
            m_cameras = cameras;
            m_cameraCount = (sbyte)m_cameras.Count;
        }


        /// <summary>
        /// Initialize for the SaveAllCameraIndexFiles call
        /// </summary>
        void InitializeForSaveAllCameraIndexFiles()
        {
            m_operationAction = Action.SaveAllCameraIndexFiles;
            // Read here on the UI thread before the worker starts; the save worker needs its count
            // and its first camera's number.
            m_cameras = G.CameraMgr.GetCameraCollectionCopy();
            m_cameraCount = (sbyte)m_cameras.Count;
        }

        /// <summary>
        /// Initialize for the SaveListOfCameraIndexFiles call
        /// </summary>
        /// <param name="cameras">the cameras to operate on</param>
        void InitializeForSaveListOfCameraIndexFiles(CCameraCollection cameras)
        {
            m_operationAction = Action.SaveListOfCameraIndexFiles;
            // The caller's list is stored for the worker, and the action recorded above decides
            // which worker Load starts.
            m_cameras = cameras;
            m_cameraCount = (sbyte)m_cameras.Count;
        }



        /// <summary>
        /// Initialize for the LoadAllCameraIndexFiles call
        /// </summary>
        void InitializeForLoadAllCameraIndexFiles()
        {
            m_operationAction = Action.LoadAllCameraIndexFiles;
            // Read here on the UI thread; the load worker takes the count and the first camera's
            // number from it.
            m_cameras = G.CameraMgr.GetCameraCollectionCopy();
            m_cameraCount = (sbyte)m_cameras.Count;
        }

        /// <summary>
        /// Initialize for the LoadListOfCameraIndexFile call
        /// </summary>
        /// <param name="cameras">the cameras to operate on</param>
        void InitializeForLoadListOfCameraIndexFile(CCameraCollection cameras)
        {
            m_operationAction = Action.LoadListOfCameraIndexFiles;
            // The caller's list, walked camera by camera by the load worker.
            m_cameras = cameras;
            m_cameraCount = (sbyte)m_cameras.Count;
        }

        /// <summary>
        /// Initialize for the DeleteListOfCameraUnprotectedVideoFiles call
        /// </summary>
        /// <param name="cameras">the cameras to operate on</param>
        void InitializeForDeleteListOfCameraUnprotectedVideoFiles(CCameraCollection cameras)
        {
            m_operationAction = Action.DeleteListOfCameraUnprotectedVideoFiles;
            // The caller's list, walked by index by the delete worker, which gives each camera a
            // callback carrying its position.
            m_cameras = cameras;
            m_cameraCount = (sbyte)m_cameras.Count;
        }

        /// <summary>
        /// Show the form as a modal dialog, with an optional owner
        /// </summary>
        /// <param name="owner">the parent <see cref="IWin32Window"/></param>
        /// <returns>A <see cref="System.Windows.Forms.DialogResult"/>.</returns>
        private DialogResult ShowDialog(IWin32Window owner)
        {
            return ShowDialog((Control)owner);
        }

        /// <summary>
        /// Show the form as a modal dialog, with an optional owner
        /// </summary>
        /// <param name="owner">the parent <see cref="Control"/></param>
        /// <returns>A <see cref="System.Windows.Forms.DialogResult"/>.</returns>
        private DialogResult ShowDialog(Control owner)
        {
            // Kept in a field so the Closing handler, which runs during the modal call below, can
            // re-enable the owner.
            m_owner = owner;

            if (m_owner != null)
            {
                // base.ShowDialog runs a modal message loop and returns only after the form has
                // closed; by then the Closing handler has already used m_owner, so it can be
                // cleared.
                DialogResult ret = base.ShowDialog(m_owner);
                m_owner = null;
                return ret;
            }

            // With no owner the form is shown modally without a parent and nothing is stored, so
            // the Closing handler skips the re-enable step.
            return base.ShowDialog(owner);
        }

        /// <summary>
        /// Disables the form parent
        /// </summary>
        private void DisableOwner()
        {
            m_enableOwnerRestoreValue = m_owner.Enabled;
            m_owner.Enabled = false;
        }

        /// <summary>
        /// (Re)Enables the form parent
        /// </summary>
        private void ReenableOwner()
        {
            // Called through Invoke from the Closing handler; because m_enableOwnerRestoreValue
            // starts true, this normally ends with the owner enabled.
            m_owner.Enabled = m_enableOwnerRestoreValue;
        }

        #endregion

        #region Public Properties and Worker Thread

        /// <summary>
        /// Accessor for total bytes in use by video library
        /// </summary>
        public long BytesInUse
        {
            // Returns the starting value; the quota worker counts down a local copy, never this
            // field.
            get { return m_totalBytesInUse; }
        }

        /// <summary>
        /// Accessor for total number of bytes to delete
        /// </summary>
        public long BytesToDelete
        {
            // Meaningful only after Load has run, since Load is where it is computed.
            get { return m_totalBytesToDelete; }
        }

        /// <summary>
        /// Accessor for total bytes deleted from video library
        /// </summary>
        public long TotalBytesDeleted
        {
            // Reflects the last progress report the UI thread handled; reports are throttled to
            // one per 200 ms, so it can trail the worker's local total.
            get { return m_totalBytesDeleted; }
        }

        /// <summary>
        /// Accessor for the video library disk quota
        /// </summary>
        public long DiskQuotaInBytes
        {
            get { return m_diskQuotaInBytes; }
        }

        /// <summary>
        /// Accessor for number of files deleted
        /// </summary>
        public long FilesEffected
        {
            // For deletions this is set from progress reports on the UI thread; for rebuild, save
            // and load it is written by the worker once each callback's work returns.
            get { return m_filesEffected; }
        }

        /// <summary>
        /// Accessor for the Action performed
        /// </summary>
        public Action OperationAction
        {
            // Returns the action recorded by the InitializeFor step.
            get { return m_operationAction; }
        }

        /// <summary>
        /// Accessor for the flag that cancels the worker thread
        /// </summary>
        public bool CancelWorkerThread
        {
            // Setting true stops the quota loop at its next check and keeps any worker from
            // posting OnThreadComplete_Success.
            get { return m_cancelThread; }
            set { m_cancelThread = value; }
        }

        /// <summary>
        /// DeleteFilesForQuota on a new thread
        /// This operation will delete the oldest files first until the
        /// bytes used by the video library is less than the 
        /// specified disk quota.  It will not delete any 
        /// protected files.
        /// </summary>
        private void DeleteFilesForQuota_NewThread()
        {
            // Called first on every worker, before this thread formats any text for the log or the
            // progress labels.
            SyriRenCultureManager.SetThreadCulture();

            // snapshot of global vars
            long totalBytesInUse = m_totalBytesInUse;
            // Local copies: the worker counts down its own totals, while the shared
            // m_totalBytesDeleted is written only on the UI thread by OnProgress_Delete, so the
            // two threads never write the same field. m_totalBytesToDelete already holds its value
            // because Load computes it before starting this thread.
            long diskQuotaInBytes = m_diskQuotaInBytes;
            long totalBytesToDelete = m_totalBytesToDelete;
            long totalBytesDeleted = m_totalBytesDeleted;
            // Start of the first 200 ms throttle window for progress posts.
            DateTime lastCall = DateTime.Now;

            // inform the class that caused the call that we started
            VideoFileManager videoMgr = G.VideoFileManager;
            // Releases Load, which is blocked on this event; everything after this runs
            // concurrently with the dialog's message loop.
            m_threadInitialized.Set();
            
            // local vars
            VideoSegment oldestSegment = null;
            // Counts files deleted by this run only; it is passed as fileCount with each progress
            // post.
            long filesDeleted = 0;

            try
            {

                // Cancellation is checked once per pass: a segment being deleted when the flag is
                // set still finishes, and no further one is started.
                while (!m_cancelThread)
                {
                    // if we are done, leave the loop
                    if (totalBytesInUse <= diskQuotaInBytes)
                        break;

                    // delete next files
                    CCamera camera = null;
                    // Each pass removes one segment and subtracts its size from the local total.
                    // Example: 50 GB in use, a 40 GB quota and 1 GB segments take ten passes,
                    // after which the check above ends the loop because 40 GB is not more than 40
                    // GB.
                    oldestSegment = videoMgr.DeleteEarliestUnprotectedVideoSegment(out camera);
                    // A null return means no segment could be deleted, so the else branch ends the
                    // loop even though the quota has not been reached.
                    if (oldestSegment != null)
                    {
                        // just delete a file
                        string deletedFileName = System.IO.Path.GetFileName(oldestSegment.FileName);
                        // Name, count and size all come from the segment object the delete call
                        // returned.
                        filesDeleted++;
                        totalBytesDeleted += oldestSegment.FileSizeBytes;
                        totalBytesInUse -= oldestSegment.FileSizeBytes;

                        // No reports are posted once the flag is set, since the dialog is then
                        // closing.
                        if (m_cancelThread == false)
                        {
                            // BeginInvoke needs a created window handle; reports are also skipped
                            // while the form is not visible.
                            if (this.IsHandleCreated && this.Visible == true)
                            {
                                // At most one progress post per 200 ms, so deleting many small
                                // files does not flood the UI message queue; deletions in between
                                // still count and appear in the next post's totals.
                                if ((DateTime.Now - lastCall).TotalMilliseconds > 200d)
                                {
                                    // EndFileTime is a Windows file time; FromFileTime turns it
                                    // into local time for the label.
                                    DateTime dt = DateTime.FromFileTime(oldestSegment.EndFileTime);
                                    // BeginInvoke returns at once, so the worker never waits for
                                    // the UI; the long values are boxed into the argument array
                                    // here, so later changes to the locals do not alter this
                                    // report.
                                    this.BeginInvoke(new OnProgressDeleteEventHandler(OnProgress_Delete), new object[] { totalBytesDeleted, totalBytesToDelete, deletedFileName, dt, filesDeleted });
                                    lastCall = DateTime.Now;
                                }
                            }
                        }
                    }
                    else
                    {
                        break; // if all files are protected, break out.
                    }
                }
            }
            catch (System.Exception e)
            {
                // Any exception ends the deletion loop; the full exception text goes to the event
                // log first, then a message box is shown.
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, @"{0}, {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, e), true);

                // ShowModalMessageBox marshals onto the UI thread with Invoke, so this worker
                // waits here until the user dismisses the box.
                ShowModalMessageBox(Properties.Resources.VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToDeleteOldVideoFiles,
                                    Properties.Resources.VideoFileOperationDialog_ErrorDeletingFiles,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
            }

            // Reached after both a normal finish and a caught exception; StrFormatByteSize renders
            // the byte counts as readable sizes.
            G.MsgToEventLog(
                    String.Format(
                    CultureInfo.InvariantCulture,
                    @"Deleted {0} of video files. {1} remain.",
                    Shlwapi.StrFormatByteSize(totalBytesDeleted),
                    Shlwapi.StrFormatByteSize(totalBytesInUse)
                    ),
                    false);

            // Completion is posted only when not cancelled; a set flag means the dialog is already
            // closing and its handler is waiting on this thread.
            if (m_cancelThread == false)
            {
                // The handle check keeps BeginInvoke from being called on a form whose window is
                // gone.
                if (IsHandleCreated)
                    BeginInvoke(new OnThreadCompleteEventHandler(this.OnThreadComplete_Success));
            }
        }





        /// <summary>
        /// RebuildAllCameraSegmentsIndex on a new thread
        /// This operation will rebuild the segment cache from disk.
        /// </summary>
        private void RebuildAllCameraSegmentsIndex_NewThread()
        {
            // First call on this worker, before any text is formatted on the thread.
            SyriRenCultureManager.SetThreadCulture();

            // inform the class that caused the call that we started
            VideoFileManager videoMgr = G.VideoFileManager;
            // Signals Load right after fetching the manager and before any rebuild work, so the
            // dialog can appear and process progress messages.
            m_threadInitialized.Set();

            try
            {
                // One callback serves the whole job, built with the camera count and index 0; the
                // next line hands it this dialog, and RebuildAll reports through it.
                VideoFileOperationDialog_RebuildSegmentsIndexProgressCallback pcb = new VideoFileOperationDialog_RebuildSegmentsIndexProgressCallback(m_cameras.Count, 0);
                pcb.VideoFileOperationDlog = this;

                // Runs synchronously on this thread for all cameras; nothing here reads the cancel
                // flag, and Load hides the cancel button for this action.
                videoMgr.RebuildAll(pcb);

                // Read after RebuildAll returns, so it holds the callback's final count.
                m_filesEffected = pcb.FilesProcessed;
            }
            catch (System.Exception e)
            {
                // The log gets message and stack trace; the user sees the localized message box
                // next.
                G.MsgToEventLog(
                    String.Format(
                    CultureInfo.InvariantCulture,
                    @"An unexpected error occurred attempting to rebuild the video segment list. {0}, {1}",
                    e.Message,
                    e.StackTrace
                    ),
                    true);

                ShowModalMessageBox(Properties.Resources.VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToRebuildTheVideoSegmentList,
                                    Properties.Resources.VideoFileOperationDialog_ErrorRebuildingSegmentList,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
            }

            // Logged after both a normal finish and a caught exception.
            G.MsgToEventLog(
                string.Format(CultureInfo.InvariantCulture, @"Finished rebuilding segment list for all cameras."),
                false);

            // Skipped when the flag is set, because the dialog is then already closing.
            if (m_cancelThread == false)
            {
                if (IsHandleCreated)
                    BeginInvoke(new OnThreadCompleteEventHandler(this.OnThreadComplete_Success));
            }
        }




        /// <summary>
        /// RebuildListOfCameraSegmentsIndex on a new thread
        /// This operation will rebuild the segment cache from disk for a list of cameras.
        /// </summary>
        private void RebuildListOfCameraSegmentsIndex_NewThread()
        {
            // First call on this worker, before it signals Load.
            SyriRenCultureManager.SetThreadCulture();

            // inform the class that caused the call that we started
            m_threadInitialized.Set();

            try
            {
                VideoFileOperationDialog_RebuildSegmentsIndexProgressCallback pcb;

                // Rebuilds cameras one at a time in collection order; each gets a fresh callback
                // carrying its position out of the total, so the third of five cameras gets (5,
                // 2).
                for (int i = 0; i < m_cameras.Count; i++)
                {
                    pcb = new VideoFileOperationDialog_RebuildSegmentsIndexProgressCallback(m_cameras.Count, i);
                    pcb.VideoFileOperationDlog = this;

                    // Each camera rebuilds its own segment list through its VideoSegments,
                    // reporting through this pass's callback.
                    m_cameras[i].VideoSegments.Rebuild(pcb);

                    // Overwritten on every pass, so after the loop it holds the last camera's
                    // count rather than a sum.
                    m_filesEffected = pcb.FilesProcessed;
                }
            }
            catch (System.Exception e)
            {
                // An exception from any camera ends the loop, so the cameras after it are not
                // rebuilt.
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, @"{0}, {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, e), true);

                ShowModalMessageBox(Properties.Resources.VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToRebuildTheVideoSegmentList,
                                    Properties.Resources.VideoFileOperationDialog_ErrorRebuildingSegmentList,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
            }

            // GetCurrentMethod supplies this method's name for the log line.
            G.MsgToEventLog(
                string.Format(CultureInfo.InvariantCulture, @"{0}, finished", System.Reflection.MethodBase.GetCurrentMethod().Name),
                false);

            // Completion is posted only when not cancelled and the window still exists.
            if (m_cancelThread == false)
            {
                if (IsHandleCreated)
                    BeginInvoke(new OnThreadCompleteEventHandler(this.OnThreadComplete_Success));
            }
        }




        /// <summary>
        /// SaveAllCameraIndexFiles on a new thread
        /// This operation will save the segment cache to disk.
        /// </summary>
        private void SaveAllCameraIndexFiles_NewThread()
        {
            // First call on this worker, before it signals Load.
            SyriRenCultureManager.SetThreadCulture();

            // inform the class that caused the call that we started
            m_threadInitialized.Set();

            try
            {
                // Built from the camera count and the first camera's number;
                // SaveAllSegmentsIndexes then saves through this single callback.
                VideoFileOperationDialog_SaveCameraIndexFileProgressCallback pcb = new VideoFileOperationDialog_SaveCameraIndexFileProgressCallback(m_cameras.Count, m_cameras[0].s8CameraNumber);
                pcb.VideoFileOperationDlog = this;

                // Runs synchronously on this worker; the cancel button is hidden for this action,
                // so the job runs to the end.
                G.VideoFileManager.SaveAllSegmentsIndexes(pcb);

                // Read after the save returns, so it holds the callback's final count.
                m_filesEffected = pcb.FilesProcessed;
            }
            catch (System.Exception e)
            {
                // The log gets message and stack trace; the message box below then blocks this
                // worker until dismissed.
                G.MsgToEventLog(
                    String.Format(
                    CultureInfo.InvariantCulture,
                    @"An unexpected error occurred attempting to run SaveAllCameraIndexFiles_NewThread. {0}, {1}",
                    e.Message,
                    e.StackTrace
                    ),
                    true);

                ShowModalMessageBox(Properties.Resources.VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToSaveTheSegmentIndexFile,
                                    Properties.Resources.VideoFileOperationDialog_ErrorSavingOrRestoringSegmentList,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
            }

            // Logged whether or not the catch ran.
            G.MsgToEventLog(
                string.Format(CultureInfo.InvariantCulture, @"Finished saving segment list for all cameras.."),
                false);

            // Completion is posted only when not cancelled and the window still exists.
            if (m_cancelThread == false)
            {
                if (IsHandleCreated)
                    BeginInvoke(new OnThreadCompleteEventHandler(this.OnThreadComplete_Success));
            }
        }



        /// <summary>
        /// SaveListOfCameraIndexFiles on a new thread
        /// This operation will save the segment cache to disk.
        /// </summary>
        private void SaveListOfCameraIndexFiles_NewThread()
        {
            // First call on this worker, before it signals Load.
            SyriRenCultureManager.SetThreadCulture();

            // inform the class that caused the call that we started
            m_threadInitialized.Set();

            try
            {
                // One pass per listed camera, each with its own callback carrying that camera's
                // number, and each pass calls the manager's save with it.
                foreach (CCamera camera in m_cameras)
                {
                    VideoFileOperationDialog_SaveCameraIndexFileProgressCallback pcb = new VideoFileOperationDialog_SaveCameraIndexFileProgressCallback(m_cameras.Count, camera.s8CameraNumber);
                    pcb.VideoFileOperationDlog = this;

                    G.VideoFileManager.SaveAllSegmentsIndexes(pcb);

                    // Overwritten every pass, so it ends with the last pass's count.
                    m_filesEffected = pcb.FilesProcessed;
                }
            }
            catch (System.Exception e)
            {
                // One failure stops the remaining passes, which are then not saved.
                G.MsgToEventLog(
                    String.Format(
                    CultureInfo.InvariantCulture,
                    @"An unexpected error occurred attempting to run SaveAllCameraIndexFiles_NewThread. {0}, {1}",
                    e.Message,
                    e.StackTrace
                    ),
                    true);

                ShowModalMessageBox(Properties.Resources.VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToSaveTheSegmentIndexFile,
                                    Properties.Resources.VideoFileOperationDialog_ErrorSavingOrRestoringSegmentList,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
            }

            G.MsgToEventLog(
                string.Format(CultureInfo.InvariantCulture, @"Finished saving segment list for all cameras.."),
                false);

            // Completion is posted only when not cancelled and the window still exists.
            if (m_cancelThread == false)
            {
                if (IsHandleCreated)
                    BeginInvoke(new OnThreadCompleteEventHandler(this.OnThreadComplete_Success));
            }
        }




        /// <summary>
        /// LoadAllCameraIndexFiles on a new thread
        /// This operation will load the segment cache from disk.
        /// </summary>
        private void LoadAllCameraIndexFiles_NewThread()
        {
            // First call on this worker, before it signals Load.
            SyriRenCultureManager.SetThreadCulture();

            // inform the class that caused the call that we started
            m_threadInitialized.Set();

            try
            {
                // Built from the camera count and the first camera's number;
                // LoadAllSegmentsIndexes reports through this one callback.
                VideoFileOperationDialog_LoadSegmentsIndexFileProgressCallback pcb = new VideoFileOperationDialog_LoadSegmentsIndexFileProgressCallback(m_cameras.Count, m_cameras[0].s8CameraNumber);
                pcb.VideoFileOperationDlog = this;

                G.VideoFileManager.LoadAllSegmentsIndexes(pcb);

                // Load callbacks count lines rather than files, and that line count is what
                // FilesEffected returns for this action.
                m_filesEffected = pcb.LinesProcessed;
            }
            catch (System.Exception e)
            {
                // The log gets message and stack trace before the user sees the message box.
                G.MsgToEventLog(
                    String.Format(
                    CultureInfo.InvariantCulture,
                    @"An unexpected error occurred attempting to run LoadAllCameraIndexFiles_NewThread. {0}, {1}",
                    e.Message,
                    e.StackTrace
                    ),
                    true);

                ShowModalMessageBox(Properties.Resources.VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToLoadTheVideoSegmentList,
                                    Properties.Resources.VideoFileOperationDialog_ErrorSavingOrLoadingSegmentList,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
            }

            G.MsgToEventLog(
                string.Format(CultureInfo.InvariantCulture, @"Finished loading segment indexes for all cameras."),
                false);

            // Completion is posted only when not cancelled and the window still exists.
            if (m_cancelThread == false)
            {
                if (IsHandleCreated)
                    BeginInvoke(new OnThreadCompleteEventHandler(this.OnThreadComplete_Success));
            }
        }





        /// <summary>
        /// LoadListOfCameraIndexFile on a new thread
        /// This operation will load segment cache for a list of cameras from their
        /// index files.
        /// </summary>
        private void LoadListOfCameraIndexFile_NewThread()
        {
            // First call on this worker, before it signals Load.
            SyriRenCultureManager.SetThreadCulture();

            // inform the class that caused the call that we started
            m_threadInitialized.Set();

            try
            {
                // Each listed camera loads its own segment index through VideoSegments.Load, in
                // collection order, with a fresh callback.
                foreach (CCamera camera in m_cameras)
                {
                    VideoFileOperationDialog_LoadSegmentsIndexFileProgressCallback pcb = new VideoFileOperationDialog_LoadSegmentsIndexFileProgressCallback(m_cameras.Count, camera.s8CameraNumber);
                    pcb.VideoFileOperationDlog = this;

                    camera.VideoSegments.Load(pcb);

                    // Overwritten every pass, so it ends with the last camera's line count.
                    m_filesEffected = pcb.LinesProcessed;
                }
            }
            catch (System.Exception e)
            {
                // The whole exception, including its stack, is logged under this method's name.
                G.MsgToEventLog(
                    String.Format(
                    CultureInfo.InvariantCulture,
                    @"{0}, {1}",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    e),
                true);

                ShowModalMessageBox(
                    Properties.Resources.VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToLoadTheSegmentIndexFile0_Format,
                    Properties.Resources.VideoFileOperationDialog_ErrorLoadingSegmentList,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            // Logs the first camera through its string conversion, after both success and failure.
            G.MsgToEventLog(
                string.Format(CultureInfo.InvariantCulture, @"Finished loading index file for camera {0}.", m_cameras[0]),
                false);

            if (m_cancelThread == false)
            {
                if (IsHandleCreated)
                    BeginInvoke(new OnThreadCompleteEventHandler(this.OnThreadComplete_Success));
            }
        }




        /// <summary>
        /// DeleteUnprotectedVideoFiles on a new thread
        /// This operation will delete all files from a list of cameras that are not protected
        /// </summary>
        private void DeleteUnprotectedVideoFiles_NewThread()
        {
            // First call on this worker, before it signals Load.
            SyriRenCultureManager.SetThreadCulture();

            // inform the class that caused the call that we started
            m_threadInitialized.Set();

            try
            {
                // Walks the cameras in order, giving each a callback that carries its position i
                // out of the total count.
                for (int i = 0; i < m_cameras.Count; i++)
                {
                    VideoFileOperationDialog_DeleteCameraUnprotectedVideoFilesProgressCallback pcb = new VideoFileOperationDialog_DeleteCameraUnprotectedVideoFilesProgressCallback(m_cameras.Count, i);
                    pcb.VideoFileOperationDlog = this;

                    // The range passed runs from the earliest representable date to the moment
                    // this call starts, so no earlier start date could widen it.
                    m_cameras[i].VideoSegments.DeleteInDateRange(DateTime.MinValue, DateTime.Now, pcb);
                }
            }
            catch (System.Exception e)
            {
                // One failure ends the loop, leaving later cameras untouched.
                G.MsgToEventLog(
                    String.Format(
                    CultureInfo.InvariantCulture,
                    @"An unexpected error occurred attempting to delete all unprotected video segments. {0}, {1}",
                    e.Message,
                    e.StackTrace
                    ),
                    true);

                ShowModalMessageBox(Properties.Resources.VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToDeleteOldVideoFiles,
                                    Properties.Resources.VideoFileOperationDialog_ErrorDeletingFiles,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
            }

            G.MsgToEventLog(
                string.Format(CultureInfo.InvariantCulture, @"Finished deleting unprotected segments for all cameras."),
                false);

            // Completion is posted only when not cancelled; the cancel button for this action
            // closes the dialog and sets the flag in the Closing handler.
            if (m_cancelThread == false)
            {
                if (IsHandleCreated)
                    BeginInvoke(new OnThreadCompleteEventHandler(this.OnThreadComplete_Success));
            }
        }

        #endregion
        #region Thread Management Overrides

        #region UI Handlers

        /// <summary>
        /// Handler for the Load event from the VideoFileOperationDialog class.  This is where
        /// we setup the controls defaults and start executing the requested operation.
        /// </summary>
        private void VideoFileOperationDialog_Load(object sender, EventArgs e)
        {
            // set the progress bar
            this.Progress.Minimum = 0;
            // The bar runs from 0 to 100, so both progress handlers map work directly onto a
            // percentage.
            this.Progress.Maximum = 100;
            this.Progress.Value = 0;
            // Computed for every action, though only the quota action has nonzero inputs; it is
            // done before the worker starts so the quota worker's snapshot reads the final value.
            m_totalBytesToDelete = m_totalBytesInUse - m_diskQuotaInBytes;

            switch (m_operationAction)
            {
                case Action.Unknown:
                    // No InitializeFor ran, so the dialog disposes itself and m_workerThread stays
                    // null, which skips the start and wait below.
                    this.Dispose();
                    break;
                case Action.DeleteFilesForQuota:
                    this.LabelCurrentProgress.Text = Properties.Resources.VideoFileOperationDialog_PreparingToDeleteFiles;
                    // The quota delete keeps its cancel button, since its loop reads the cancel
                    // flag on each pass.
                    m_workerThread = new Thread(new ThreadStart(this.DeleteFilesForQuota_NewThread));
                    m_workerThread.Name = "DeleteFilesForQuota_NewThread";
                    break;
                case Action.RebuildAllCameraSegmentsIndex:
                    // Hidden and disabled because this worker does not read the cancel flag while
                    // it works.
                    this.ButtonCancel.Enabled = false;
                    this.ButtonCancel.Visible = false;
                    // Widens the bar into the space the hidden button used. Example: bar right
                    // edge at 250, button left at 260 and button width 75: the width grows by 10 +
                    // 75 = 85, so the bar now ends at 335, where the button ended.
                    this.Progress.Width += (ButtonCancel.Left - Progress.Right) + ButtonCancel.Width;
                    this.LabelCurrentProgress.Text = Properties.Resources.VideoFileOperationDialog_PreparingToRebuildSegmentChain;
                    m_workerThread = new Thread(new ThreadStart(this.RebuildAllCameraSegmentsIndex_NewThread));
                    m_workerThread.Name = "RebuildAllCameraSegmentsIndex_NewThread";
                    break;
                case Action.RebuildListOfCameraSegmentsIndex:
                    // Same no-cancel layout as the rebuild-all case.
                    this.ButtonCancel.Enabled = false;
                    this.ButtonCancel.Visible = false;
                    this.Progress.Width += (ButtonCancel.Left - Progress.Right) + ButtonCancel.Width;
                    this.LabelCurrentProgress.Text = Properties.Resources.VideoFileOperationDialog_PreparingToRebuildSegmentChain;
                    m_workerThread = new Thread(new ThreadStart(this.RebuildListOfCameraSegmentsIndex_NewThread));
                    m_workerThread.Name = "RebuildListOfCameraSegmentsIndex_NewThread";
                    break;
                case Action.SaveAllCameraIndexFiles:
                    // Index saves use the same no-cancel layout and widened bar.
                    this.ButtonCancel.Enabled = false;
                    this.ButtonCancel.Visible = false;
                    this.Progress.Width += (ButtonCancel.Left - Progress.Right) + ButtonCancel.Width;
                    this.LabelCurrentProgress.Text = Properties.Resources.VideoFileOperationDialog_PreparingToProcessIndexFile;
                    m_workerThread = new Thread(new ThreadStart(this.SaveAllCameraIndexFiles_NewThread));
                    m_workerThread.Name = "SaveAllCameraIndexFiles_NewThread";
                    break;
                case Action.SaveListOfCameraIndexFiles:
                    this.ButtonCancel.Enabled = false;
                    this.ButtonCancel.Visible = false;
                    this.Progress.Width += (ButtonCancel.Left - Progress.Right) + ButtonCancel.Width;
                    this.LabelCurrentProgress.Text = Properties.Resources.VideoFileOperationDialog_PreparingToProcessIndexFile;
                    m_workerThread = new Thread(new ThreadStart(this.SaveListOfCameraIndexFiles_NewThread));
                    m_workerThread.Name = "SaveListOfCameraIndexFiles_NewThread";
                    break;
                case Action.LoadAllCameraIndexFiles:
                    // Index loads use the same no-cancel layout and widened bar.
                    this.ButtonCancel.Enabled = false;
                    this.ButtonCancel.Visible = false;
                    this.Progress.Width += (ButtonCancel.Left - Progress.Right) + ButtonCancel.Width;
                    this.LabelCurrentProgress.Text = Properties.Resources.VideoFileOperationDialog_PreparingToLoadIndexFiles;
                    m_workerThread = new Thread(new ThreadStart(this.LoadAllCameraIndexFiles_NewThread));
                    m_workerThread.Name = "LoadAllCameraIndexFiles_NewThread";
                    break;
                case Action.LoadListOfCameraIndexFiles:
                    this.ButtonCancel.Enabled = false;
                    this.ButtonCancel.Visible = false;
                    this.Progress.Width += (ButtonCancel.Left - Progress.Right) + ButtonCancel.Width;
                    this.LabelCurrentProgress.Text = Properties.Resources.VideoFileOperationDialog_PreparingToLoadIndexFiles;
                    m_workerThread = new Thread(new ThreadStart(this.LoadListOfCameraIndexFile_NewThread));
                    m_workerThread.Name = "LoadListOfCameraIndexFile_NewThread";
                    break;
                case Action.DeleteListOfCameraUnprotectedVideoFiles:
                    // Deleting a camera's video keeps the cancel button, as the quota delete does.
                    this.LabelCurrentProgress.Text = Properties.Resources.VideoFileOperationDialog_PreparingToDeleteFiles;
                    m_workerThread = new Thread(new ThreadStart(this.DeleteUnprotectedVideoFiles_NewThread));
                    m_workerThread.Name = "DeleteUnprotectedVideoFiles_NewThread";
                    break;

            }

            // Null only for Unknown, where the dialog has already disposed itself.
            if (m_workerThread != null)
            {
                // The start is made under the shared G.Lock_ThreadCreation, so it is serialized
                // with any other code holding that lock.
                lock (G.Lock_ThreadCreation)
                {
                    m_workerThread.Start();
                }

                // Wait for it..
                m_threadInitialized.WaitOne();
                // The wait above holds the UI thread only until the worker's early Set call; the
                // event is then closed and dropped because each dialog starts one worker.
                m_threadInitialized.Close();
                m_threadInitialized = null;
            }

        }

        // this is called before the form is disposed
        private void VideoFileOperationDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Wired to FormClosing in the designer, so it runs on the UI thread during the modal
            // call; Invoke from the owner's own thread runs ReenableOwner at once.
            if (m_owner != null
            && m_owner.IsHandleCreated)
                m_owner.Invoke(new MethodInvoker(ReenableOwner));

            // ask the worker thread to stop if it is still running
            if (m_workerThread != null && m_workerThread.IsAlive == true)
            {
                // A live worker here means the dialog is closing before the job finished, for
                // instance through the cancel button, whose DialogResult closes the form.
                G.MsgToEventLog(String.Format(
               CultureInfo.InvariantCulture,
               @"VideoFileOperationDialog_Closing: Worker thread still running but dialog closing."),
               true);
                // Asks the worker to stop; only the quota loop reads the flag mid-job, the others
                // read it just before posting completion.
                m_cancelThread = true;
            }

            if (m_workerThread != null && m_workerThread.IsAlive == true)
            {
                // Waits at most 2000 ms on the UI thread; if the worker has not stopped by then,
                // closing continues anyway with only a log entry.
                bool bRet = m_workerThread.Join(2000);
                if (bRet == false)
                {
                    G.MsgToEventLog(String.Format(
                    CultureInfo.InvariantCulture,
                    @"VideoFileOperationDialog_Closing: Worker thread failed to stop after 2 seconds."),
                    true);
                }
            }

            // Cleared here on every close path, so OperationInProgress turns false once any dialog
            // closes.
            VideoFileOperationDialog.s_operationInProgress = false;
            m_workerThread = null;
        }

        /// <summary>
        /// Handles the cancel button click event -- this call is very simple: it sets a flag.
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            m_cancelThread = true;
        }

        /// <summary>
        /// Handle progress changed events
        /// </summary>
        /// <param name="workDone"></param>
        /// <param name="totalWork"></param>
        /// <param name="currentItem"></param>
        /// <param name="message"></param>
        public void OnProgress_Message(long workDone, long totalWork, string currentItem, string message)
        {
            // Scales workDone over totalWork onto the bar's range: with a range of 100, 3 of 8
            // gives 0.375 × 100 = 37.5, truncated to 37.
            int progressrange = this.Progress.Maximum - this.Progress.Minimum;
            double dblpctdone = ((double)workDone) / ((double)totalWork);
            int intpctdone = (int)(dblpctdone * (double)progressrange);
            // Clamp for work reported past the total, which keeps the bar at its maximum.
            if (intpctdone > this.Progress.Maximum)
                intpctdone = this.Progress.Maximum;
            this.Progress.Value = intpctdone;

            if (currentItem != LabelCurrentItem.Text)
                LabelCurrentItem.Text = currentItem;

            if (message != LabelCurrentProgress.Text)
                LabelCurrentProgress.Text = message;
        }

        /// <summary>
        /// Handle progress changed events for deletion
        /// </summary>
        /// <param name="workDone"></param>
        /// <param name="totalWork"></param>
        /// <param name="fileName"></param>
        /// <param name="fileTime"></param>
        /// <param name="fileCount"></param>
        public void OnProgress_Delete(long workDone, long totalWork, string fileName, DateTime fileTime, long fileCount)
        {
            // The only writes to deleted bytes and file count during a delete, done on the UI
            // thread, so the public properties follow the last report handled.
            m_totalBytesDeleted = workDone;
            m_filesEffected = fileCount;
            
            // Example: 2.5 GB deleted out of 10 GB to delete gives 0.25 × 100 = 25.
            int progressrange = this.Progress.Maximum - this.Progress.Minimum;
            double dblpctdone = ((double)workDone) / ((double)totalWork);
            int intpctdone = (int)(dblpctdone * (double)progressrange);
            // The last segment can overshoot the target: with 1000 bytes to delete and a 1200-byte
            // segment, 1.2 × 100 = 120 is clamped to 100.
            if (intpctdone > this.Progress.Maximum)
                intpctdone = this.Progress.Maximum;
            this.Progress.Value = intpctdone;


            // The item label is updated only when a file name was passed; it shows the name and
            // the segment's end time.
            if(fileName != null)
                LabelCurrentItem.Text = String.Format(CultureInfo.CurrentCulture, Properties.Resources.VideoFileOperationDialog_Deleted0Dated1D1T_Format, (object)fileName, (object)fileTime);

            // The progress text pairs the deleted and target sizes, formatted by
            // StrFormatByteSize, with the bar's percentage set just above.
            LabelCurrentProgress.Text =
                String.Format
                    (CultureInfo.CurrentCulture,
                    Properties.Resources.VideoFileOperationDialog_0of1Deleted2PctComplete_Format,
                    (object)Shlwapi.StrFormatByteSize(m_totalBytesDeleted),
                    (object)Shlwapi.StrFormatByteSize(m_totalBytesToDelete),
                    (object)this.Progress.Value);
        }


        /// <summary>
        /// Called on the UI thread when the worker thread completes successfully
        /// </summary>
        private void OnThreadComplete_Success()
        {
            // Nulled before closing so the Closing handler, which checks IsAlive while this worker
            // may still be returning from BeginInvoke, skips the cancel flag, the log entry and
            // the join.
            m_workerThread = null;
            // Setting DialogResult ends the modal ShowDialog with OK, and Dispose then releases
            // the form.
            this.DialogResult = DialogResult.OK;
            this.Dispose();
        }

        #endregion
        #endregion

        /// <summary>
        /// Used internally to show a message box on the UI thread
        /// </summary>
        private delegate DialogResult ShowModalMessageBox_Delegate(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton);

        /// <summary>
        /// Display a modal message box on this form.  This is a thread-safe version that will run on the
        /// UI thread.  It can be called from any thread.  It will block until the user closes the messagebox.
        /// 
        /// Note that since it blocks until the user makes a choice it is not suitable for status notifications,
        /// since it is done on the UI thread.
        /// </summary>
        public DialogResult ShowModalMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            // From a worker thread, Invoke reruns this method on the UI thread and waits for the
            // user's choice; the cast hands the box's result back to the caller.
            if (this.InvokeRequired)
                return (DialogResult)this.Invoke(new ShowModalMessageBox_Delegate(this.ShowModalMessageBox),
                            new object[] { text, caption, buttons, icon, defaultButton });

            // Passing this form as owner keeps the message box in front of the dialog.
            return MessageBox.Show(this, text, caption, buttons, icon, defaultButton);
        }

        /// <summary>
        /// Display a modal message box on this form.  This is a thread-safe version that will run on the
        /// UI thread.  It can be called from any thread.  It will block until the user closes the messagebox.
        /// 
        /// Note that since it blocks until the user makes a choice it is not suitable for status notifications,
        /// since it is done on the UI thread.
        /// </summary>
        public DialogResult ShowModalMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Fills in the first button as default.
            return ShowModalMessageBox(text, caption, buttons, icon, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Display a modal message box on this form.  This is a thread-safe version that will run on the
        /// UI thread.  It can be called from any thread.  It will block until the user closes the messagebox.
        /// 
        /// Note that since it blocks until the user makes a choice it is not suitable for status notifications,
        /// since it is done on the UI thread.
        /// </summary>
        public DialogResult ShowModalMessageBox(string text, string caption, MessageBoxButtons buttons)
        {
            // Fills in no icon and the first button as default.
            return ShowModalMessageBox(text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Display a modal message box on this form.  This is a thread-safe version that will run on the
        /// UI thread.  It can be called from any thread.  It will block until the user closes the messagebox.
        /// 
        /// Note that since it blocks until the user makes a choice it is not suitable for status notifications,
        /// since it is done on the UI thread.
        /// </summary>
        public DialogResult ShowModalMessageBox(string text, string caption)
        {
            // Fills in an OK button, no icon and the first button as default.
            return ShowModalMessageBox(text, caption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Display a modal message box on this form.  This is a thread-safe version that will run on the
        /// UI thread.  It can be called from any thread.  It will block until the user closes the messagebox.
        /// 
        /// Note that since it blocks until the user makes a choice it is not suitable for status notifications,
        /// since it is done on the UI thread.
        /// </summary>
        public DialogResult ShowModalMessageBox(string text)
        {
            // Uses the application's resource string as caption, with an OK button and no icon.
            return ShowModalMessageBox(text, Properties.Resources.SyriRenCommandCenter, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Handler for the FormClosing event
        /// </summary>
        private void VideoFileOperationDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_owner != null
            && m_owner.IsHandleCreated)
                m_owner.Invoke(new MethodInvoker(ReenableOwner));

            // ask the worker thread to stop if it is still running
            if (m_workerThread != null && m_workerThread.IsAlive == true)
            {
                G.MsgToEventLog(String.Format(
               CultureInfo.InvariantCulture,
               @"VideoFileOperationDialog_Closing: Worker thread still running but dialog closing."),
               true);
                m_cancelThread = true;
            }

            if (m_workerThread != null && m_workerThread.IsAlive == true)
            {
                bool bRet = m_workerThread.Join(2000);
                if (bRet == false)
                {
                    G.MsgToEventLog(String.Format(
                    CultureInfo.InvariantCulture,
                    @"VideoFileOperationDialog_Closing: Worker thread failed to stop after 2 seconds."),
                    true);
                }
            }

            m_workerThread = null;
        }
    }
}
