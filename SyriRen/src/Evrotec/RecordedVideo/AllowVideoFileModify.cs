/*
 * Wraps one rename, write or delete of a recorded video segment file in a using block. The
 * constructor stops this camera's playback of the segment when the main form is in search mode,
 * and clears the file's read-only flag unless the action is a rename. Dispose undoes both, driven
 * by the two flags the constructor records, so it must run on the same instance after the file
 * action. The three subclasses only fix the action passed to the base constructor.
 */
using System;
using System.Globalization;
using System.IO;

namespace SyriRen.Evrotec.RecordedVideo
{
    // This class is intended to be used in a using block to allow the caller to do exactly one of:
    // * Rename a video file
    // * Write to a video file
    // * Delete a video file
    // The constructor starts the action and the Dispose method restores video file attributes.

    public class AllowVideoFileModify : IDisposable
    {
        // Constructors

        public AllowVideoFileModify(CCamera camera, VideoSegment segment, Action action)
        {
            m_camera = camera;
            m_segment = segment;
            m_fileRestoreReadOnly = false;
            m_fileOpenForPlayback = false;

            // If we are in search mode and this camera is playing back the segment be closed
            // we need to call Playback_TerminateSegmentPlayback. 

            if (G.MainForm.DvssMode == DvssModes.Search)
            {
                if (m_camera.PlaybackSegment == m_segment)
                {
                    // A delete removes the segment for good, so playback is marked for resumption
                    // only for a write or a rename.
                    if (action != Action.Delete)
                    {
                        m_fileOpenForPlayback = true;
                    }
                    m_camera.Playback_TerminateSegmentPlayback();
                }
            }

            // A rename leaves the attribute alone, so m_fileInfo stays null and Dispose has
            // nothing to restore.
            if (action != Action.Rename)
            {
                try
                {
                    string fileName = G.VideoFileManager.GetFullFilePathForVideoSegment(m_camera, m_segment);
                    m_fileInfo = new FileInfo(fileName);
                    if (m_fileInfo.Exists)
                    {
                        if (m_fileInfo.IsReadOnly)
                        {
                            // For a delete the flag is cleared and not put back.
                            if (action != Action.Delete)
                            {
                                m_fileRestoreReadOnly = true;
                            }
                        }
                        // The flag is cleared whether or not it was set, so the attribute does not
                        // block the caller's write or delete.
                        m_fileInfo.IsReadOnly = false;
                    }
                }
                catch (Exception e)
                {
                    // Failures are only logged, so the constructor still returns and the caller's
                    // action runs against the file's current attributes.
                    G.EvrotecEventLog.Write(Logging.LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Unexpected exception in AllowVideoFileModify constructor: {0}", e));
                }
            }
        }

        // IDisposable

        public void Dispose()
        {
            if (m_fileOpenForPlayback)
            {
                // The mode is checked again here, so playback is not resumed if the main form has
                // left search mode in the meantime.
                if (G.MainForm.DvssMode == DvssModes.Search)
                {
                    m_camera.Playback_ResumeCurrentSegmentPlayback();
                }
            }

            if (m_fileRestoreReadOnly)
            {
                try
                {
                    if (m_fileInfo != null)
                    {
                        m_fileInfo.IsReadOnly = true;
                    }
                }
                catch (Exception e)
                {
                    G.EvrotecEventLog.Write(Logging.LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Unexpected exception in AllowVideoFileModify Dispose: {0}", e));
                }
            }
        }

        // Types

        public enum Action
        {
            Write,
            Rename,
            Delete
        }

        // Data

        CCamera m_camera;
        VideoSegment m_segment;
        FileInfo m_fileInfo;
        /// <summary>
        /// This is true only for a write to a file that was read-only before the constructor
        /// cleared the flag.
        /// </summary>
        bool m_fileRestoreReadOnly;
        /// <summary>
        /// This is true only for a write or a rename of the segment this camera was playing in
        /// search mode.
        /// </summary>
        bool m_fileOpenForPlayback;
    }

    // The classes below have the same semantics as above, we cannot alias the version for "Write" because
    // we need a different name for the constructor AllowVideoFileModify.

    public class AllowVideoFileWrite : AllowVideoFileModify
    {
        public AllowVideoFileWrite(CCamera camera, VideoSegment segment)
            : base(camera, segment, AllowVideoFileModify.Action.Write)
        {
        }
    }

    public class AllowVideoFileRename : AllowVideoFileModify
    {
        public AllowVideoFileRename(CCamera camera, VideoSegment segment)
            : base(camera, segment, AllowVideoFileModify.Action.Rename)
        {
        }
    }

    public class AllowVideoFileDelete : AllowVideoFileModify
    {
        public AllowVideoFileDelete(CCamera camera, VideoSegment segment)
            : base(camera, segment, AllowVideoFileModify.Action.Delete)
        {
        }
    }
}
