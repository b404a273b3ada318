/*
 * Decides whether to launch this camera's playback graph, builds it, and also prints the current
 * frame and turns recording on or off. Playback_LaunchGraphBuild checks session and mode gates and
 * takes m_Mutex_PB_State. Under m_Lock_PbState it starts Playback_LaunchGraph_WorkerThread only
 * when PB_State is State_NoFile, the graph is GS_Init and no worker exists. The worker holds
 * m_Lock_Playback_LaunchGraph and m_PlaybackSegmentLock while it resolves and opens the segment's
 * file. It then polls PB_State until the state is State_PositionedAndReady or State_NoFile, or a
 * deadline passes. On each worker exit, m_Playback_LaunchGraph_WorkerThread is cleared and
 * SetHoldoffStatusForCamera is called with all false.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Windows.Forms;

using Syriren.Core;
using SyriRen.Interop;
using SyriRen.Logging;
using SyriRen.Evrotec;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.RecordedVideo;
using SyriRen.Evrotec.Utilities;


namespace SyriRen.Evrotec

{
    public partial class CCamera

    {
        #region Syriren Specific Methods
        #region Video Playback

        /// <summary>
        /// Launch the playback graph for a selected video segment, in a Thread, because we can't block the timer thread.
        /// </summary>

        public void Playback_LaunchGraphBuild(bool bHighPriority)
        {
            bool bLocked = false;

            try
            {

                // While the timeline is scrolling, no graph is built. This return and the two
                // after it happen before the mutex is taken, so they only clear the holdoff status
                // and need no release.
                if (G.TimeLine != null && G.TimeLine.bIsScrolling == true)
                {
                    CDxCam.SetHoldoffStatusForCamera(m_s8CamIndex, false, false, false);
                    return;
                }

                // && binds tighter than ||, so this is true when the session is locked, when it is
                // neither console nor remote, or when the screen saver runs.
                if (G.SystemEventsHandler.IsSessionLocked == true ||
                   G.SystemEventsHandler.IsSessionConsole == false && G.SystemEventsHandler.IsSessionRemote == false ||
                   G.SystemEventsHandler.IsScreenSaverRunning == true)
                {
                    CDxCam.SetHoldoffStatusForCamera(m_s8CamIndex, false, false, false);
                    return;
                }

                if (G.MainForm.DvssMode != DvssModes.Search)
                {
                    CDxCam.SetHoldoffStatusForCamera(m_s8CamIndex, false, false, false);
                    return;
                }

                bool bWorkerThreadStarted = false;

                // The wait is capped at 3000 ms. On a timeout the method logs and goes on without
                // the mutex. bLocked records whether ReleaseMutex is owed later.
                int s32Timeout = 3000;
                try
                {
                    bLocked = m_Mutex_PB_State.WaitOne(s32Timeout, false);
                }
                catch (AbandonedMutexException)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, got mutex in Playback_LaunchGraphBuild() that had been abandoned, segment {1:f}, /H{2}", m_s8CameraNumber, m_PbSegment.StartTime,m_s8CamIndex),true);
                    // AbandonedMutexExceptions still lock the mutex, apparently
                    bLocked = true;
                }
                catch (Exception e)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, exception waiting on mutex in Playback_LaunchGraphBuild(): {1}, segment {2:f}, /H{3}", m_s8CameraNumber, e.Message, m_PbSegment.StartTime,m_s8CamIndex),true);
                    bLocked = false;
                }

                if (!bLocked)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, mutex timeout in Playback_LaunchGraphBuild(), segment {1:f}, /H{2}", m_s8CameraNumber, m_PbSegment.StartTime,m_s8CamIndex),true);
                }

                // The graph state is read once and not read again after a reinitialization. A call
                // that finds GS_Error therefore only reinitializes, and its value fails the
                // GS_Init test below, so no worker starts until a later call.
                GraphState state = CDxCam.GetGraphState(m_s8CamIndex,GraphID.Playback);

                if (state == GraphState.GS_Error)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, playback graph state GS_Error, reinitializing playback graph, /H{1}",m_s8CameraNumber,m_s8CamIndex),true);
                    Playback_StopAndInitDx();
                }

                //Monitor does not require the exposed mutex handle to work or wait on, which we're going to need to acquire
                //  for the bWork and ReleaseMutex dance - so switch to that.

                lock (m_Lock_PbState)
                {

                    // All three conditions guard against a second worker. While a worker runs, the
                    // thread field is non-null, and once it opens a file PB_State has left
                    // State_NoFile.
                    if (PB_State == PlaybackState.State_NoFile && 
                        state == GraphState.GS_Init &&
                        m_Playback_LaunchGraph_WorkerThread == null)
                    {
                        #region Launch worker thread...
                        
                        m_Playback_LaunchGraph_WorkerThread =
                            new Thread(Playback_LaunchGraph_WorkerThread);
                        m_Playback_LaunchGraph_WorkerThread.Name =
                            string.Format(CultureInfo.InvariantCulture, "WorkerThread_LaunchPlaybackGraph_19");

                        //22-Dec-12 : Bug 16212 - SyriRen: minor bug with recompensing the playhead after manual seek
                        //  Playback_LaunchGraphBuild is only called-OnPaint, but OnPaint is also called
                        //  during the thumbwheel recomping, requiring the bHighPriority parameter
                        if (bHighPriority == true)
                        {
                            m_Playback_LaunchGraph_WorkerThread.Priority = ThreadPriority.AboveNormal;
                        }

                        // Thread start happens inside G.Lock_ThreadCreation, so it is serialized
                        // with other code that takes that same lock.
                        lock (G.Lock_ThreadCreation)
                        {
                            m_Playback_LaunchGraph_WorkerThread.Start();
                        }

                        bWorkerThreadStarted = true;
                        #endregion
                    }
                }
    
                // If a worker was started, clearing the holdoff status is left to the worker,
                // which clears it on each of its exit paths. Otherwise it is cleared here.
                if (bWorkerThreadStarted == false)
                {
                    CDxCam.SetHoldoffStatusForCamera(m_s8CamIndex, false, false, false);
                }
                
                // bLocked is set to false before ReleaseMutex. If the release throws, the catch
                // below then does not try to release a second time.
                if (bLocked == true)
                {
                    bLocked = false;
                    m_Mutex_PB_State.ReleaseMutex();
                }
            }
            catch (Exception e)
            {
                // Any exception clears the holdoff status. The mutex is released only if this call
                // still holds it.
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, exception in Playback_LaunchGraphBuild, {1}, /H{2}", m_s8CameraNumber, e.Message,m_s8CamIndex), false);
                CDxCam.SetHoldoffStatusForCamera(m_s8CamIndex, false, false, false);
                if (bLocked == true)
                {
                    m_Mutex_PB_State.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// The body is empty, so a call with any caller id has no effect.
        /// </summary>
        public void TimerUpdate_Playback(int s32CallerId)
        {
        }

        /// <summary>
        /// This is true from the moment Playback_LaunchGraphBuild assigns the worker thread until
        /// the worker clears the field on its way out.
        /// </summary>
        public bool bWorkerThread_LaunchPlaybackGraph_Active
        {
            get
            {
                return (m_Playback_LaunchGraph_WorkerThread != null);
            }

        }

        //----- WorkerThread_LaunchPlaybackGraph -------------------------------
        private void Playback_LaunchGraph_WorkerThread()
        {
            SyriRenCultureManager.SetThreadCulture();
            // If the launch lock cannot be taken within 2000 ms, the worker logs, clears its
            // thread field and falls through to the final holdoff reset.
            if (Monitor.TryEnter(m_Lock_Playback_LaunchGraph, 2000) == true)
            {
                try
                {
                    // m_PlaybackSegmentLock stays held through the file open and the whole wait
                    // loop, so m_PbSegment cannot be swapped by code that takes this lock during
                    // the build.
                    lock (m_PlaybackSegmentLock)
                    {
                        // The session gates are checked again because conditions can change
                        // between the launch request and the moment this thread runs.
                        if (G.SystemEventsHandler.IsSessionLocked == true ||
                           G.SystemEventsHandler.IsSessionConsole == false && G.SystemEventsHandler.IsSessionRemote == false ||
                           G.SystemEventsHandler.IsScreenSaverRunning == true)
                        {
                            m_Playback_LaunchGraph_WorkerThread = null; //Clear this before exiting...
                            Monitor.Exit(m_Lock_Playback_LaunchGraph);
                            CDxCam.SetHoldoffStatusForCamera(m_s8CamIndex, false, false, false);

                            return;
                        }


                        // Each early return here follows the same order: clear the thread field,
                        // exit the launch lock, then clear the holdoff status.
                        if (PB_State == PlaybackState.State_PositionedAndReady)
                        {
                            m_Playback_LaunchGraph_WorkerThread = null; //Clear this before exiting...
                            Monitor.Exit(m_Lock_Playback_LaunchGraph);
                            CDxCam.SetHoldoffStatusForCamera(m_s8CamIndex, false, false, false);
                            return;
                        }

                        GraphState state = CDxCam.GetGraphState(m_s8CamIndex, GraphID.Playback);

                        // Together with the check above, the worker goes on only if PB_State is
                        // State_NoFile or the graph is GS_Init. For example, State_GraphLaunched
                        // with a running graph exits here, but State_GraphLaunched with a GS_Init
                        // graph goes on.
                        if (m_PB_State != PlaybackState.State_PositionedAndReady && m_PB_State != PlaybackState.State_NoFile && state != GraphState.GS_Init)
                        {
                            m_Playback_LaunchGraph_WorkerThread = null; //Clear this before exiting...
                            Monitor.Exit(m_Lock_Playback_LaunchGraph);
                            CDxCam.SetHoldoffStatusForCamera(m_s8CamIndex, false, false, false);
                            return;
                        }


                        // With no segment selected there is nothing to open, so the state drops
                        // back to State_NoFile.
                        if (m_PbSegment == null)
                        {
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, WorkerThread_LaunchPlaybackGraph aborted, /H{1}", m_s8CameraNumber,m_s8CamIndex),
                                            true);
                            PB_State = PlaybackState.State_NoFile;

                            m_Playback_LaunchGraph_WorkerThread = null; //Clear this before exiting...
                            Monitor.Exit(m_Lock_Playback_LaunchGraph);
                            CDxCam.SetHoldoffStatusForCamera(m_s8CamIndex, false, false, false);
                            return;
                        }

                        string strFileName = G.VideoFileManager.GetFullFilePathForVideoSegment(this, m_PbSegment);

                        // A missing file gets two chances. The first miss records the name. A miss
                        // on the same name in the very next attempt removes the segment from
                        // m_videoSegments. For example, A missing then A missing removes A, but A,
                        // B, A never removes either, because the stored name changes each time.
                        if (File.Exists(strFileName) == false)
                        {

                            if (m_lastPlaybackFileMissingFileName == strFileName)
                            {
                                G.EvrotecEventLog.Write(LogLevel.ERROR,string.Format(CultureInfo.InvariantCulture, "Cam {0}, the file selected for playback ({1}) does not exist.  Playback skipped, and file removed from index, /H{2}", m_s8CameraNumber, strFileName,m_s8CamIndex));
                                m_videoSegments.Remove(m_PbSegment);
                            }
                            else
                            {
                                G.EvrotecEventLog.Write(LogLevel.ERROR,string.Format(CultureInfo.InvariantCulture, "Cam {0}, the file selected for playback ({1}) does not currently exist.  Playback skipped, but giving it one more chance before removing it, /H{2}", m_s8CameraNumber, strFileName, m_s8CamIndex));
                            }
                            m_lastPlaybackFileMissingFileName = strFileName;

                            //finish this playback, so system can refresh
                            Playback_TerminateSegmentPlayback();
                            // All windows are refreshed and the timelines invalidated so the
                            // terminated playback, and any removed segment, show up on screen.
                            G.WindowMgr.UpdateWindowState_AllWindows();

                            m_Playback_LaunchGraph_WorkerThread = null; //Clear this before exiting...
                            Monitor.Exit(m_Lock_Playback_LaunchGraph);
                            G.TimeLine.InvalidateTimelines();
                            CDxCam.SetHoldoffStatusForCamera(m_s8CamIndex, false, false, false);
                            return;
                        }
                        else
                        {
                            // Finding the file resets the miss record, so a later miss starts the
                            // two-chance count again.
                            m_lastPlaybackFileMissingFileName = null;
                        }

                        // PB_State leaves State_NoFile before the open call.
                        // Playback_LaunchGraphBuild's launch condition then fails while this build
                        // is in progress.
                        PB_State = PlaybackState.State_GraphLaunched;
                        UpdateOverlayInfo(false);

                        // A negative return from OpenFileForPlayback is treated as failure. The
                        // playback is terminated and windows are refreshed before exiting.
                        if (CDxCam.OpenFileForPlayback(m_s8CamIndex, strFileName, m_PbSegment.StartFileTime, m_PbSegment.Duration100ns) < 0)
                        {
                            Playback_TerminateSegmentPlayback();
                            
                            G.WindowMgr.UpdateWindowState_AllWindows();

                            m_Playback_LaunchGraph_WorkerThread = null; //Clear this before exiting...
                            Monitor.Exit(m_Lock_Playback_LaunchGraph);
                            CDxCam.SetHoldoffStatusForCamera(m_s8CamIndex, false, false, false);
                            return;
                        }

                        // The current playback file name is recorded only after the open succeeds.
                        m_strCurrentPBFileName = strFileName;

                        #region wait for this PB camera to reach ready state

                        DateTime now = DateTime.Now;
                        // The deadline is five times C.s64_100NS_Per_Second past now, in DateTime
                        // tick units. The loop sleeps 100 ms per pass until it is done or
                        // Now.Ticks reaches the deadline.
                        long liDone_Direct = now.Ticks + (5 * C.s64_100NS_Per_Second);
                        // The switch acts on the state seen at the end of the previous pass, read
                        // from m_PB_State. A transition made elsewhere is handled on the next
                        // pass.
                        PlaybackState state_last = m_PB_State;
                        bool bDone = false;

                        do
                        {

                            state = CDxCam.GetGraphState(m_s8CamIndex, GraphID.Playback);
                            // A graph error at any point in the wait clears the segment through
                            // the PlaybackSegment property and ends the build in State_NoFile.
                            if (state == GraphState.GS_Error)
                            {
                                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, WorkerThread_LaunchPlaybackGraph aborted (GraphState = GS_Error), /H{1}",m_s8CameraNumber,m_s8CamIndex),true);
   
                                PlaybackSegment = null;
                                PB_State = PlaybackState.State_NoFile;

                                m_Playback_LaunchGraph_WorkerThread = null; //Clear this before exiting...
                                Monitor.Exit(m_Lock_Playback_LaunchGraph);
                                CDxCam.SetHoldoffStatusForCamera(m_s8CamIndex, false, false, false);
                                return;
                            }

                            switch (state_last)
                            {
                                // Once the graph reports init done, the current playback time
                                // decides the next step. A time inside the segment and more than
                                // 10 × C.s64_100NS_Per_Millisecond past its StartFileTime triggers
                                // a seek. A smaller offset goes straight to post-position actions.
                                // A time outside the segment counts as already positioned.
                                case PlaybackState.State_InitGraphDone:
                                    if (m_PbSegment == null)

                                    {
                                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, LaunchPlaybackGraph_NewThread, Null segment, playback aborted, /H{1}", m_s8CameraNumber,m_s8CamIndex),true);
                                        Playback_TerminateSegmentPlayback();
                                        break;
                                    }

                                    // GetCurrentPbTime takes no camera index, unlike the other
                                    // CDxCam calls here.
                                    long pos = CDxCam.GetCurrentPbTime();
                                    if (m_PbSegment.ContainsTime(pos) == true)
                                    {
                                        long l = pos - m_PbSegment.StartFileTime;
                                        if (l > (C.s64_100NS_Per_Millisecond * 10))
                                        {
                                            PB_State = PlaybackState.State_InitialPositionInProgress;
                                            Playback_SetRelativeFilePosition(pos);
                                        }
                                        else
                                        {
                                            PB_State = PlaybackState.State_DoPostPositionActions;
                                        }
                                    }
                                    else
                                    {
                                        PB_State = PlaybackState.State_PositionedAndReady;
                                    }
                                    break;

                                case PlaybackState.State_DoPostPositionActions:
                                     // Post-position handling depends on the main form's playback
                                     // control state. Play_Fwd maps the graph state: paused or
                                     // running becomes ready, init becomes State_NoFile, and
                                     // anything else is logged and treated as ready.
                                     if (m_MyWindow != null)
                                    {
                                        if (G.MainForm.PlaybackControlState == CMainForm.PlaybackControlStates.Play_Fwd)
                                        {
                                            state = CDxCam.GetGraphState(m_s8CamIndex, GraphID.Playback);

                                            if (state == GraphState.GS_Paused)
                                            {
                                                PB_State = PlaybackState.State_PositionedAndReady; 
                                            }
                                            else if (state == GraphState.GS_Running)
                                            {
                                                PB_State = PlaybackState.State_PositionedAndReady; 
                                            }
                                            else if (state == GraphState.GS_Init)
                                            {
                                                PB_State = PlaybackState.State_NoFile; 
                                            }
                                            else
                                            {
                                                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, LaunchPlaybackGraph_NewThread, unexpected graph state of {1}, /H{2}", m_s8CameraNumber,state,m_s8CamIndex),true);
                                                PB_State = PlaybackState.State_PositionedAndReady;
                                            }

                                            m_MyWindow.UpdateWindowState();
                                        }
                                        else if (G.MainForm.PlaybackControlState == CMainForm.PlaybackControlStates.Paused_Fwd)
                                        {
                                            PB_State = PlaybackState.State_PositionedAndReady;
                                            if (MyWindow != null) { MyWindow.UpdateWindowState(); }

                                            CDxCam.OnPaint(m_s8CamIndex, DvssModes.Search);

                                        }
                                        else if (G.MainForm.PlaybackControlState == CMainForm.PlaybackControlStates.Stopped)
                                        {
                                            PB_State = PlaybackState.State_PositionedAndReady;
                                            if (MyWindow != null) { MyWindow.UpdateWindowState(); }

                                            CDxCam.OnPaint(m_s8CamIndex, DvssModes.Search);
                                        }
                                        else
                                        {
                                            // Any other control state terminates this segment's
                                            // playback.
                                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, unexpected Playback State in LaunchPlaybackGraph_NewThread, /H{1}",m_s8CameraNumber, m_s8CamIndex), true);
                                            Playback_TerminateSegmentPlayback();
                                        }
                                    }
                                    else
                                    {
                                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, null window in LaunchPlaybackGraph_NewThread, /H{1}",m_s8CameraNumber,m_s8CamIndex),
                                         true);
                                        Playback_TerminateSegmentPlayback();
                                    }
                                    break;

                                // These states, and any others, wait for the next pass without
                                // action.
                                case PlaybackState.State_NoFile:         
                                case PlaybackState.State_GraphLaunched: 
                                    break;

                                default:
                                    break;
                            }

                            // Only State_PositionedAndReady or State_NoFile ends the loop.
                            state_last = m_PB_State;
                            if (state_last == PlaybackState.State_PositionedAndReady)
                            {
                                bDone = true;
                            }
                            else if (state_last == PlaybackState.State_NoFile)
                            {
                                bDone = true;
                            }

                            // The sleep is skipped once done, so a finished build exits without
                            // the extra 100 ms.
                            if (bDone == false) { Thread.Sleep(100); } // 28-Apr-11 : Bug 17171 - multiplayback performance issue
                            if (true == bDone) { break; }

                            now = DateTime.Now;
                        } while (now.Ticks < liDone_Direct);

                        // A timeout is only logged. PB_State is left wherever it was, and the
                        // worker finishes normally.
                        if (bDone == false)
                        {
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, timeout waiting for camera to reach ready state in playback (was {1}), /H{2}",m_s8CameraNumber,state_last,m_s8CamIndex),
                                true);
                        }

                        #endregion

                        // On normal completion the thread field is cleared while both locks are
                        // still held. The launch lock is exited and the holdoff status reset after
                        // the try block.
                        m_Playback_LaunchGraph_WorkerThread = null;
                    }
                }
                catch (ThreadAbortException)
                {
                    // An aborted worker clears the segment, resets to State_NoFile and releases
                    // the launch lock itself, because the normal exit below is skipped.
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, WorkerThread_LaunchPlaybackGraph aborted (expected exception), /H{1}",m_s8CameraNumber,m_s8CamIndex), false);
                    PlaybackSegment = null;

                    m_Playback_LaunchGraph_WorkerThread = null;
                    PB_State = PlaybackState.State_NoFile;
                    CDxCam.SetHoldoffStatusForCamera(m_s8CamIndex, false, false, false);

                    Monitor.Exit(m_Lock_Playback_LaunchGraph);
                    return;

                }
                catch (Exception e)
                {
                    // Any other exception gets the same cleanup as an abort, and the full
                    // exception is logged.
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, WorkerThread_LaunchPlaybackGraph aborted, {1}, /H{2}",m_s8CameraNumber,e,m_s8CamIndex), false);

                    PlaybackSegment = null;

                    m_Playback_LaunchGraph_WorkerThread = null;
                    PB_State = PlaybackState.State_NoFile;
                    CDxCam.SetHoldoffStatusForCamera(m_s8CamIndex, false, false, false);

                    Monitor.Exit(m_Lock_Playback_LaunchGraph);
                    return;

                }

                Monitor.Exit(m_Lock_Playback_LaunchGraph);
            }
            else
            {
                // The launch lock was never taken here, so only the thread field is cleared before
                // the shared holdoff reset below.
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, Playback_LaunchGraph_WorkerThread TryEnter failed, /H{1}",m_s8CameraNumber,m_s8CamIndex),true);

                m_Playback_LaunchGraph_WorkerThread = null;
            }

            // This is reached after a normal finish and after a failed TryEnter. Early returns and
            // catch paths reset the holdoff status themselves.
            CDxCam.SetHoldoffStatusForCamera(m_s8CamIndex, false, false, false);
        }

        /// <summary>
        /// Sends a ReleaseAndInit_PB() call on the Xdcam Thread
        /// </summary>
        public void ReleaseAndInit_PB()
        {
            // The waiting flag is set before the request is sent, and this method does not clear
            // it.
            m_bWaitingForReleaseAndInitComplete_Playback = true;
            CDxCam.ReleaseAndInit_PB(m_s8CamIndex);
            return;
        }

        //----- PromptToPrintCurrentImage -------------------------------
        public void PromptToPrintCurrentImage(Control dialogOwner)
        {
            Bitmap bmpInUse = null;
            IntPtr hBitmap = IntPtr.Zero;

            try
            {
                // The frame is fetched for the current DvssMode, so the image comes from whichever
                // view the main form is showing.
                hBitmap = CDxCam.VMR_GetCurrentImage_AsBitmap(s8Index, G.MainForm.DvssMode);

                if (hBitmap != IntPtr.Zero)
                {
                    // Image.FromHbitmap creates a managed Bitmap from the GDI handle. The handle
                    // stays the caller's to free, which the finally block does with DeleteObject.
                    bmpInUse = Image.FromHbitmap(hBitmap);
                    PrintImage.PromptToPrintImage(dialogOwner,bmpInUse);
                }

            }
            catch (Exception e)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, exception in PromptToPrintCurrentImage, {1} /H{2}",m_s8CameraNumber,e,m_s8CamIndex), false);
                // A failure is shown to the user through the localized resource format, filled
                // with the exception message.
                G.MainForm.ShowModalMessageBox(string.Format(CultureInfo.CurrentCulture, Resources.Camera_PrintCurrentFrameOperationFailed, e.Message));
            }
            finally
            {
                // The managed bitmap and the GDI handle are freed separately. Each is freed only
                // if it was created, so an early failure frees only what exists.
                if (bmpInUse != null)
                    bmpInUse.Dispose();

                if (hBitmap != IntPtr.Zero)
                {
                    Gdi32.DeleteObject(hBitmap);
                    hBitmap = IntPtr.Zero;
                }
            }
        }

        #region Recording

        /// <summary>
        /// The getter reports false whenever streaming is off, whatever the stored flag says. The
        /// setter writes the stored flag regardless of streaming.
        /// </summary>
        public bool bRecordingActive
        {
              get
            {
                if (m_bStreamingActive == false) return false;
                return m_bRecordingActive;
            }

            set
            {
                // The event fires asynchronously and only on an actual change. For example,
                // setting true twice raises it once.
                if (m_bRecordingActive != value)
                {
                    m_bRecordingActive = value;
                    EventHelper.FireEventAsync<CameraRecordingStatusChangedEvent, CameraEventArgs>(OnCameraRecordingStatusChanged, this, null, G.EvrotecEventLog);
                }
            }
        }

        /// <summary>
        /// Chooses between stopping and starting recording from the scheduler state, motion
        /// detection, panic mode and the camera's readiness. Stopping is checked first, so each
        /// call does at most one of the two.
        /// </summary>
        private void UpdateRecordState()
        {
            SyriRenCultureManager.SetThreadCulture();

            UpdateSchedulerState_Recording();

            // ForceOff overrides every other reason: an active recording is stopped and nothing
            // can start.
            if (m_SchedulerState_Recording == _SchedulerState_Recording.ForceOff)
            {
                if (m_bRecordingActive == true)
                {
                    Record_Stop(true);
                }
                return;
            }
            else
            {
                // Recording stops only when no reason to record remains: no motion request, no
                // panic mode, and the scheduler not ForceOn. This test reads the stored
                // m_bRecordingActive, not the property that also depends on streaming.
                if (
                     m_bRecordingWantedDueToMotionDetection == false &&
	                 G.CameraMgr.bPanicRecordModeActive == false &&
                     m_bRecordingActive == true &&
                     m_SchedulerState_Recording != _SchedulerState_Recording.ForceOn
                   )
                {
	                Record_Stop(true);
                }
                else if (
                            m_bRecordingActive == false &&
				            m_UPnPState == _UPnPState.DetectedAndReady &&
				            m_bWLSF_DBPL_Active == true &&
				            bEnabled_Live &&
                            (m_bRecordingWantedDueToMotionDetection || 
                                G.CameraMgr.bPanicRecordModeActive || 
                                m_SchedulerState_Recording == _SchedulerState_Recording.ForceOn)
                        )
                {
                    GraphState state;
                    state = CDxCam.GetGraphState(m_s8CamIndex, GraphID.Record);
                    // A record graph that is already running, or a start already in progress,
                    // blocks a second Record_Start.
                    if (state != GraphState.GS_Running && m_bRecordStartPending == false)
                    {
                   	    // The pending flag is held only for the duration of Record_Start. A call
                   	    // that reaches this point while Record_Start is still running skips the
                   	    // start.
                   	    m_bRecordStartPending = true;
                        Record_Start();
                        m_bRecordStartPending = false;
                    }
                }
	        }
        }
        #endregion
        #endregion
        #endregion
    }
}
