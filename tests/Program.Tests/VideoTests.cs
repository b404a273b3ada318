// Recorded video and playback, through the program's own classes, on the simulated cameras of the
// device stand-in and the video engine stand-in (stubs/DxCam: real segment files; remote streams are accepted
// and timed, but no real WMV stream is produced or sent).
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SyriRen.Evrotec;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.RecordedVideo;
using SyriRen.Evrotec.Scheduler;
using Xunit;

/// <summary>
/// xUnit gives every test of the "Program" collection the same ProgramFixture and never runs two of
/// them at once, so all these tests drive one running program in turn. It also makes a new instance
/// for each test and calls Dispose after it, which puts the program back in live view even when the
/// test failed.
/// </summary>
[Collection("Program")]
public class VideoTests : IDisposable
{
    /// <summary>
    /// The shared fixture. It gives access to the program's UI thread (Ui), the polling Wait helper
    /// and the captured message texts.
    /// </summary>
    private readonly ProgramFixture p;
    public VideoTests(ProgramFixture p) { this.p = p; }
    // back to live view: the program ends badly when the test host closes it in playback mode
    public void Dispose() => Ui(() => G.MainForm.DvssMode = DvssModes.LiveView);

    /// <summary>
    /// The tests' video folder. The motion marker folder and the folder for saved frames and
    /// segments are made under it.
    /// </summary>
    private static readonly string Root = ProgramFixture.VideoFolder;
    /// <summary>
    /// Used by Get, Call and the file dialog helper to reach private and public instance members by
    /// name. Static members are not matched.
    /// </summary>
    private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>Runs on the program's UI thread; a failure there comes back here (and does not reach the program's crash handler).</summary>
    private T Ui<T>(Func<T> f)
    {
        // Any exception from f is caught inside the delegate and held here. It never leaves the
        // delegate on the UI thread.
        Exception err = null;
        T r = p.Ui(() => { try { return f(); } catch (Exception e) { err = e; return default(T); } });
        // The held exception is thrown again on the test thread, wrapped, with the original kept
        // as its inner exception. A test then fails with the UI thread's message.
        if (err != null) throw new InvalidOperationException("on the UI thread: " + err.Message, err);
        return r;
    }
    /// <summary>
    /// An action is wrapped as a function returning 0, so both overloads share the same
    /// catch-and-rethrow path.
    /// </summary>
    private void Ui(Action a) => Ui(() => { a(); return 0; });

    /// <summary>
    /// GetField returns null for an unknown name, so a misspelt field name fails here with a
    /// NullReferenceException, not with a clear message.
    /// </summary>
    private static object Get(object o, string field) => o.GetType().GetField(field, Any).GetValue(o);
    /// <summary>
    /// GetMethod throws AmbiguousMatchException if the name is overloaded. The handlers called
    /// through it each take fixed arguments passed as an object array.
    /// </summary>
    private static object Call(object o, string method, params object[] args) => o.GetType().GetMethod(method, Any).Invoke(o, args);

    /// <summary>The camera with this MAC, once detected and streaming, with the video folder set to the tests' folder.</summary>
    private CCamera Camera(string mac = HardwareTests.FrontDoor)
    {
        // The video folder is set before the wait, so any segment recorded after this lands under
        // Root.
        Ui(ProgramFixture.UseVideoFolder);
        CCamera cam = null;
        // cam is assigned inside the predicate, so the camera returned is the one from the lookup
        // that met all four conditions. Waiting stops after 60 seconds.
        ProgramFixture.Wait(() => (cam = G.CameraMgr.MacAddress2Camera(mac)) != null && cam.UPnPState == CCamera._UPnPState.DetectedAndReady
            && cam.bStreamingActive && cam.bWLSF_DBPL_Active, 60, "camera " + mac + " detected");
        return cam;
    }

    /// <summary>Records by panic record mode (the Ctrl+Shift+R keys' call) for about two seconds; returns the new segment.</summary>
    private VideoSegment Record(CCamera cam)
    {
        // Recording is started from live view. A test that was left in playback mode would
        // otherwise record from the wrong mode.
        Ui(() => G.MainForm.DvssMode = DvssModes.LiveView);
        // The count is taken before recording, so the wait below can tell when one more segment
        // has been indexed.
        int before = cam.VideoSegments.Count;
        Ui(() => G.CameraMgr.PanicRecordMode_AddTime(30));
        ProgramFixture.Wait(() => cam.bRecordingActive, 20, "recording started");
        Thread.Sleep(2000);
        Ui(() => G.CameraMgr.PanicRecordMode_Stop());
        // It waits for both a higher count and recording being off, so the returned segment is
        // closed and indexed. FindLatest is taken to be the segment just made.
        ProgramFixture.Wait(() => cam.VideoSegments.Count > before && !cam.bRecordingActive, 30, "segment indexed");
        return cam.VideoSegments.FindLatest();
    }

    /// <summary>
    /// The path is worked out again from the segment's current state on each call. Protecting a
    /// segment renames its file, so a cached path would go stale.
    /// </summary>
    private static string FileOf(CCamera cam, VideoSegment s) => G.VideoFileManager.GetFullFilePathForVideoSegment(cam, s);

    /// <summary>Playback mode, playing position set to the time (what a click on the timeline asks for).</summary>
    private void PlayAt(CCamera cam, long fileTime)
    {
        Ui(() => G.MainForm.DvssMode = DvssModes.Search);
        // Called off the UI thread, after Search mode was set on it. The wait then checks that a
        // playback segment holding the time was picked.
        G.CameraMgr.Playback_SetToTime(fileTime);
        ProgramFixture.Wait(() => cam.PlaybackSegment != null && cam.PlaybackSegment.ContainsTime(fileTime), 20, "playback of the segment");
        // Pausing keeps the position fixed, so frame saves, mails and jog steps start from a known
        // time.
        Ui(() => { G.MainForm.PlaybackControlState = CMainForm.PlaybackControlStates.Paused_Fwd; CDxCam.PausePlayback(); });
    }

    /// <summary>
    /// A new playback right-click menu is built for each call, and the item whose Tag string
    /// matches is clicked. First throws InvalidOperationException if no item carries that tag.
    /// </summary>
    private void ClickMenu(CCamera cam, VideoSegment s, string item) => Ui(() =>
        new CRightClickMenu_PB(cam.s8CameraNumber, true, cam.VideoSegments, s).RCMenu.MenuItems.Cast<MenuItem>().First(m => m.Tag != null && m.Tag.ToString() == item).PerformClick());

    /// <summary>Answers the next file dialog (Mono's save dialog) with this path.</summary>
    private static void AnswerFileDialog(string path) => new Thread(() =>
    {
        // Polls every 200 ms for up to 20 seconds. If no dialog shows in that time the thread just
        // ends, and the test fails later on the missing file.
        for (DateTime end = DateTime.UtcNow.AddSeconds(20); DateTime.UtcNow < end; Thread.Sleep(200))
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                if (f.GetType().Name == "DialogForm" && f.IsHandleCreated && f.Visible)
                {
                    // Mono's dialog form keeps its FileDialog in the private field owner. The name
                    // box and the save button are then read from FileDialog's own private fields.
                    object fd = f.GetType().GetField("owner", Any).GetValue(f);
                    var name = (ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(fd);
                    var ok = (Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(fd);
                    // The dialog's controls are set through BeginInvoke on the dialog's thread.
                    // Returning here answers only the first dialog found.
                    f.BeginInvoke(new Action(() => { name.Text = path; ok.PerformClick(); }));
                    return;
                }
    }) { IsBackground = true }.Start();

    [Fact]
    public void PanicRecordLeavesSegmentFileInDayFolderAndIndexEntry()
    {
        CCamera cam = Camera();
        VideoSegment s = Record(cam);
        string file = FileOf(cam, s);
        Assert.True(File.Exists(file), file);
        // The file must sit in the camera's directory under year, month and day folders taken from
        // the segment's start time.
        Assert.Equal(Path.Combine(G.VideoFileManager.GetNominalCameraVideoDirectory(cam), s.StartTime.ToString("yyyy"), s.StartTime.ToString("MM"), s.StartTime.ToString("dd")), Path.GetDirectoryName(file));
        Assert.True(s.Duration100ns > 0 && s.FileSizeBytes > 0);
        // The indexes are flushed to VideoSegments.xml first, so the file read next includes the
        // new segment's start attribute.
        Ui(() => G.VideoFileManager.SaveAllSegmentsIndexes(null));
        string xml = File.ReadAllText(Path.Combine(G.VideoFileManager.GetNominalCameraVideoDirectory(cam), "VideoSegments.xml"));
        Assert.Contains("start=\"" + s.StartFileTime + "\"", xml);
    }

    [Fact]
    public void MotionTheEngineReportsRecordsASegmentAndMailsTheArmedAlert()
    {
        CCamera cam = Camera(HardwareTests.Garage);
        string motion = Path.Combine(Root, "motion"), seen = Path.Combine(motion, cam.strMacAddress_Camera);
        Directory.CreateDirectory(motion);
        Environment.SetEnvironmentVariable("SYRIREN_MOTION", motion);
        using (var sink = new SmtpSink())
            try
            {
                // Mail goes to the local sink, with a minimum motion of 1 and a frequency limit of
                // 0, so this single short motion event is enough to send a mail.
                Ui(() =>
                {
                    G.MainForm.DvssMode = DvssModes.LiveView;
                    SchedulerTests.UseMail(sink);
                    cam.AlertAction_Manual = CCamera.AlertActions.SendTextMsg;
                    cam.u16MinMotionForEmail_Manual = 1;
                    cam.u16MaxFrequencyForEmail_Manual = 0; // the other motion test mailed for this camera moments ago
                    G.Scheduler.UserAssignedAlertsMode = UserAssignedAlertsMode.ManuallyArmed;
                });
                // Motion only counts for alerts once the camera reports armed, so the marker file
                // is written after this wait.
                ProgramFixture.Wait(() => cam.bAlertsAreArmed, 10, "arming");
                int before = cam.VideoSegments.Count;
                File.WriteAllText(seen, "");
                ProgramFixture.Wait(() => cam.bRecordingActive, 20, "recording on motion");
                // About two seconds of motion before the marker is removed.
                Thread.Sleep(2000);
                File.Delete(seen);
                ProgramFixture.Wait(() => cam.VideoSegments.Count > before, 40, "motion segment indexed");
                Assert.True(File.Exists(FileOf(cam, cam.VideoSegments.FindLatest())));
                // Waits up to 60 seconds for a mail in the sink that contains both the text and
                // the camera's name.
                ProgramFixture.Wait(() => sink.Has("Motion Detected", cam.strCamNameNotNullOrEmpty), 60, "the motion mail");
            }
            finally
            {
                // The marker is deleted again in case the test stopped early. File.Delete does not
                // throw when the file is already gone.
                File.Delete(seen);
                // Alerts go back to the schedule and the variable is removed, so later tests see
                // neither arming nor motion.
                Ui(() => G.Scheduler.UserAssignedAlertsMode = UserAssignedAlertsMode.UsingSchedule);
                Environment.SetEnvironmentVariable("SYRIREN_MOTION", null);
            }
    }

    [Fact]
    public void IndexRebuildsFromTheFiles()
    {
        CCamera cam = Camera();
        // Reuses the newest segment when there is one, to save a recording.
        VideoSegment s = cam.VideoSegments.FindLatest() ?? Record(cam);
        string day = Path.Combine(G.VideoFileManager.GetNominalCameraVideoDirectory(cam), "2020", "01", "05");
        Directory.CreateDirectory(day);
        File.Copy(FileOf(cam, s), Path.Combine(day, s.FileName), true);
        // Clears any read-only attribute copied from the source file.
        File.SetAttributes(Path.Combine(day, s.FileName), FileAttributes.Normal);
        // Same time of day as the source segment, but on the day of the folder just made. The
        // index cannot know this segment until it is rebuilt.
        var at = new DateTime(2020, 1, 5) + s.StartTime.TimeOfDay;
        Assert.Null(cam.VideoSegments.Find(at));
        // The rebuild runs asynchronously, so the test polls IsRebuilding before looking the
        // copied segment up.
        Ui(() => cam.VideoSegments.Rebuild(null));
        ProgramFixture.Wait(() => !cam.VideoSegments.IsRebuilding, 30, "rebuild");
        VideoSegment found = cam.VideoSegments.Find(at);
        Assert.NotNull(found);
        Assert.NotNull(cam.VideoSegments.Find(s.StartTime));
        // The copied segment is deleted, so later tests do not find an extra segment.
        Ui(() => cam.VideoSegments.Delete(found));
    }

    [Fact]
    public void TimelineShowsSegmentsAndClickPlaysFromThatTime()
    {
        CCamera cam = Camera();
        VideoSegment s = Record(cam);
        CTimeLine tl = G.TimeLine;
        var panel = (Control)Get(tl, "m_Panel_TimeLines");
        // The middle of the segment in 100 ns units. For example, start S with a duration of
        // 20,000,000 gives S + 10,000,000.
        long mid = s.StartFileTime + s.Duration100ns / 2;
        int x = 0, y = 0;
        Color drawn = Ui(() =>
        {
            G.MainForm.DvssMode = DvssModes.Search;
            tl.ChangeChartZoom(0, false, false);
            // Zoom level 0, then the middle time is placed at 50% of the chart, so the segment
            // lies inside the visible panel.
            tl.SetChartStartToPutCursorAtPercent(mid, 50);
            // The window is brought to the front and painted at once, so the pixel copied from the
            // screen below is the timeline's own drawing.
            G.MainForm.BringToFront();
            panel.Refresh();
            x = (int)Call(tl, "FileTime2Pixel", mid);
            // Camera numbers start at 1 and the row table at index 0. The top gap plus 2 pixels
            // puts the point just inside the camera's row.
            y = ((int[])Get(tl, "m_s32DataRow_Y"))[cam.s8CameraNumber - 1] + (int)Get(tl, "m_s32TopGap") + 2;
            // as the screen shows it
            using (var b = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(b)) g.CopyFromScreen(panel.PointToScreen(new Point(x, y)), Point.Empty, new Size(1, 1));
                return b.GetPixel(0, 0);
            }
        });
        // The drawn pixel must be one of two colours.
        Assert.Contains(drawn.ToArgb(), new[] { Color.FromArgb(0, 163, 144).ToArgb(), Color.FromArgb(0, 138, 123).ToArgb() });

        // The panel's private mouse handlers are called directly with the same arguments, standing
        // in for a click at the tested point.
        Ui(() => { var e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0); Call(tl, "Panel_TimeLines_MouseDown", panel, e); Call(tl, "Panel_TimeLines_MouseUp", panel, e); });
        // Either the same segment object or a segment with the same start counts as the clicked
        // one.
        ProgramFixture.Wait(() => s.Equals(cam.PlaybackSegment) || (cam.PlaybackSegment != null && cam.PlaybackSegment.StartFileTime == s.StartFileTime), 20, "playback of the clicked segment");
        Assert.InRange(CDxCam.GetCurrentPbTime(), s.StartFileTime, s.EndFileTime);
    }

    [Fact]
    public void JogControlsMovePlayback()
    {
        CCamera cam = Camera();
        // Two segments, the second recorded after the first, so there is a next and a previous
        // segment to jog between.
        VideoSegment first = Record(cam), second = Record(cam);
        // One unit past the start keeps the position inside the first segment.
        PlayAt(cam, first.StartFileTime + 1);
        CMainForm f = G.MainForm;
        // The play-forward button toggles: this call starts playing and the call at 335 pauses.
        Ui(() => Call(f, "m_Button_Jog_PlayFwd_MouseDown", null, null));
        long t0 = CDxCam.GetCurrentPbTime();
        Thread.Sleep(500);
        Assert.Equal(CMainForm.PlaybackControlStates.Play_Fwd, f.PlaybackControlState);
        // 2,000,000 units is 0.2 s of video within about 0.5 s of waiting.
        Assert.True(CDxCam.GetCurrentPbTime() - t0 > 2000000, "plays");
        Ui(() => Call(f, "m_Button_Jog_PlayFwd_MouseDown", null, null));
        long paused = CDxCam.GetCurrentPbTime();
        Thread.Sleep(300);
        Assert.Equal(paused, CDxCam.GetCurrentPbTime());

        // A full press and release is needed for the frame step to take effect.
        Ui(() => { Call(f, "m_Button_Jog_FrameRight_MouseDown", null, null); Call(f, "m_Button_Jog_FrameRight_MouseUp", null, null); });
        Assert.True(CDxCam.GetCurrentPbTime() > paused, "frame step");

        Ui(() => Call(f, "m_Button_Jog_NextSeg_MouseDown", null, null));
        long next = CDxCam.GetCurrentPbTime();
        // The next-segment jump must land after the first start and no later than the second
        // segment's start.
        Assert.True(next > first.StartFileTime && next <= second.StartFileTime, "next segment");
        Ui(() => Call(f, "m_Button_Jog_PrevSeg_MouseDown", null, null));
        Assert.True(CDxCam.GetCurrentPbTime() < next, "previous segment");

        // Jog wheel position 5 must raise the playback rate above 1.5.
        Ui(() => Call(f, "SetJogWheel", (sbyte)5));
        Assert.True(f.ffPlaybackRate > 1.5);
        Ui(() => Call(f, "m_Button_Jog_PlayFwd_MouseDown", null, null));
        t0 = CDxCam.GetCurrentPbTime();
        Thread.Sleep(500);
        long ran = CDxCam.GetCurrentPbTime() - t0;
        // Pauses and sets the wheel back to 0, so later playback runs at the normal rate.
        Ui(() => { Call(f, "m_Button_Jog_PlayFwd_MouseDown", null, null); Call(f, "SetJogWheel", (sbyte)0); });
        // The threshold is 6,500,000 units, which is 0.65 s of video in about 0.5 s of waiting, so
        // playback must run faster than normal.
        Assert.True(ran > 5000000 * 1.3, "rate " + ran);
    }

    [Fact]
    public void CalendarBoldsDaysWithVideoAndJumpsToDate()
    {
        CCamera cam = Camera();
        VideoSegment s = cam.VideoSegments.FindLatest() ?? Record(cam);
        Ui(() => G.MainForm.DvssMode = DvssModes.Search);
        var other = new DateTime(2019, 3, 3);
        Ui(() => G.MainForm.Calendar.SetDate(other));
        // The cursor must move to the chosen date, even though no segment is expected there.
        ProgramFixture.Wait(() => DateTime.FromFileTime(G.TimeLine.s64CursorTime).Date == other, 10, "jump to date");
        Ui(() => G.MainForm.Calendar.SetDate(s.StartTime.Date));
        ProgramFixture.Wait(() => Ui(() => G.MainForm.Calendar.BoldedDates.Contains(s.StartTime.Date)), 10, "bolded day");
        Assert.Equal(s.StartTime.Date, DateTime.FromFileTime(G.TimeLine.s64CursorTime).Date);
        // Mono's calendar draws no day whose bold text is taller than its cell, which is Font.Height tall
        Font font = Ui(() => G.MainForm.Calendar.Font);
        // A bold "00" is measured against the calendar font's height.
        Assert.True(TextRenderer.MeasureText("00", new Font(font, FontStyle.Bold)).Height <= font.Height, "days drawn at " + font);
    }

    [Fact]
    public void ProtectUnprotectRenamesAndSetsReadOnlyAndDeleteRemovesFileAndEntry()
    {
        CCamera cam = Camera();
        VideoSegment s = Record(cam);
        string plain = FileOf(cam, s);
        // Protecting renames the file and sets it read-only. The path is read again because FileOf
        // depends on the segment's state.
        ClickMenu(cam, s, "ProtectVideoSegment");
        string prot = FileOf(cam, s);
        Assert.True(s.IsProtected && prot != plain && !File.Exists(plain));
        Assert.True(File.GetAttributes(prot).HasFlag(FileAttributes.ReadOnly));
        ClickMenu(cam, s, "UnprotectVideoSegment");
        Assert.False(File.GetAttributes(FileOf(cam, s)).HasFlag(FileAttributes.ReadOnly));
        // Unprotecting must bring the file back to its first name.
        Assert.Equal(plain, FileOf(cam, s));

        ClickMenu(cam, s, "DeleteVideoSegment");
        Assert.False(File.Exists(plain));
        // Deleting removes both the file and the index entry.
        Assert.Null(cam.VideoSegments.Find(s.StartTime));
    }

    [Fact]
    public void SaveFrameWritesImageAndSaveSegmentCopiesFile()
    {
        CCamera cam = Camera();
        VideoSegment s = Record(cam);
        // Pauses at the middle of the segment, so there is a current frame to save.
        PlayAt(cam, s.StartFileTime + s.Duration100ns / 2);
        string dir = Path.Combine(Root, "saved");
        Directory.CreateDirectory(dir);
        // The segment's start time in the file names keeps them apart between runs.
        string jpg = Path.Combine(dir, "frame" + s.StartFileTime + ".jpg"), wmv = Path.Combine(dir, "seg" + s.StartFileTime + ".wmv");
        // The helper thread is started before the click, so it is already polling when the dialog
        // opens.
        AnswerFileDialog(jpg);
        ClickMenu(cam, s, "SaveCurrentFrame");
        using (var img = Image.FromFile(jpg)) Assert.True(img.Width > 0);
        AnswerFileDialog(wmv);
        ClickMenu(cam, s, "SaveCurrentSegment");
        // The saved segment must match the stored file byte for byte.
        Assert.Equal(File.ReadAllBytes(FileOf(cam, s)), File.ReadAllBytes(wmv));
    }

    [Fact]
    public void PropertiesSaveTitleAndDescription()
    {
        CCamera cam = Camera();
        VideoSegment s = cam.VideoSegments.FindLatest() ?? Record(cam);
        Ui(() =>
        {
            using (var f = new VideoSegmentPropertiesForm { Camera = cam, Segment = s })
            {
                f.Show(G.MainForm);
                ((TextBox)Get(f, "TitleTextBox")).Text = "Van at the gate";
                ((TextBox)Get(f, "DescriptionTextBox")).Text = "white van, 2 people";
                ((Button)Get(f, "ApplyButton")).PerformClick();
            }
        });
        // A second, new form reads the segment back, so the check covers what Apply stored and not
        // the first form's text boxes.
        Ui(() =>
        {
            using (var f = new VideoSegmentPropertiesForm { Camera = cam, Segment = s })
            {
                f.Show(G.MainForm);
                Assert.Equal("Van at the gate", ((TextBox)Get(f, "TitleTextBox")).Text);
                Assert.Equal("white van, 2 people", ((TextBox)Get(f, "DescriptionTextBox")).Text);
            }
        });
    }

    [Fact]
    public void PropertiesShowDurationAndMotionRoundedToTheMillisecond()
    {
        CCamera cam = Camera();
        // A clone with changed timings. recorded itself is left unchanged.
        VideoSegment recorded = cam.VideoSegments.FindLatest() ?? Record(cam), s = recorded.Clone();
        s.Duration100ns = 19996000;       // 1.9996 s
        s.AmountOfMotion100ns = 9996000;  // 0.9996 s
        File.Copy(FileOf(cam, recorded), FileOf(cam, s), true); // the file's name carries duration and motion
        try
        {
            Ui(() =>
            {
                using (var f = new VideoSegmentPropertiesForm { Camera = cam, Segment = s })
                {
                    f.Show(G.MainForm);
                    string t = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator, d = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                    // 19,996,000 units is 1.9996 s, which rounds to 02.000 and not 01.999. The
                    // separators come from the current culture.
                    Assert.Equal("00" + t + "00" + t + "02" + d + "000", ((TextBox)Get(f, "DurationTextBox")).Text);
                    Assert.Equal("00" + t + "00" + t + "01" + d + "000", ((TextBox)Get(f, "AmountOfMotionTextBox")).Text);
                }
            });
        }
        finally
        {
            // Removes the file copied for the clone, whether or not the checks passed.
            File.Delete(FileOf(cam, s));
        }
    }

    [Fact]
    public void SendToRecipientQueuesMailWithStillOrSegment()
    {
        CCamera cam = Camera();
        VideoSegment s = Record(cam);
        PlayAt(cam, s.StartFileTime + s.Duration100ns / 2);
        using (var sink = new SmtpSink())
        {
            Ui(() => SchedulerTests.UseMail(sink));
            // Each send mode gets its own new form, once with a still frame and once with the
            // whole segment.
            foreach (string what in new[] { "SendStillFrameRadioButton", "SendEntireSegmentRadioButton" })
                Ui(() =>
                {
                    using (var f = new CSendVideoToRecipientForm(cam))
                    {
                        f.Show(G.MainForm);
                        ((ListBox)Get(f, "RecipientsListBox")).Items.Add("friend@example.test");
                        ((RadioButton)Get(f, what)).PerformClick();
                        // The send handler is called directly.
                        Call(f, "SendButton_Click", null, EventArgs.Empty);
                    }
                });
            ProgramFixture.Wait(() => sink.Has("friend@example.test", ".jpg"), 30, "mail with the still");
            ProgramFixture.Wait(() => sink.Has("friend@example.test", ".wmv"), 30, "mail with the segment");
        }
    }

    [Fact]
    public void DiskUsageFormShowsCameraUseAndAppliesQuotaRebuildAndDelete()
    {
        CCamera cam = Camera();
        Record(cam);
        CDiskUsageForm f = G.DiskUsageForm;
        Ui(() => f.ShowFormRequest());
        var list = (ListView)Get(f, "m_ListView_DiskUsageDetails");
        // The row matches when its Tag is the camera and the count column's Tag equals the segment
        // count. Equals compares the boxed values.
        ProgramFixture.Wait(() => Ui(() => list.Items.Cast<ListViewItem>().Any(i => i.Tag == cam && Equals(i.SubItems[2].Tag, cam.VideoSegments.Count))), 20, "camera row with its count");
        Ui(() => { ((TextBox)Get(f, "m_TextBox_MaxDiskAllocation")).Text = "5000"; ((Button)Get(f, "m_Button_DiskUsage_Apply")).PerformClick(); });
        // The box is in megabytes: 5000 × 1024 × 1024 = 5,242,880,000 bytes. The long literal
        // keeps this above the int range from overflowing.
        Assert.Equal(5000 * 1024L * 1024, G.VideoFileManager.DiskQuotaBytes);
        // The menu handlers read the cameras from their sender's Tag, so a menu item carrying a
        // one-camera collection stands in for the real one.
        var cams = new ToolStripMenuItem { Tag = new CCameraCollection(new[] { cam }) };
        Ui(() => Call(f, "rebuildMenuItem_Click", cams, EventArgs.Empty));
        Assert.True(cam.VideoSegments.Count > 0);
        Ui(() => Call(f, "deleteOnlyUnprotectedMenuItem_Click", cams, EventArgs.Empty));
        // Only protected segments may remain after this delete.
        Assert.Equal(0, cam.VideoSegments.DiskSpaceUsed.UnprotectedBytes);
        Ui(() => f.Hide());
    }

    [Fact]
    public void OldFormatFolderConvertsIntoDayFolderAndIndex()
    {
        CCamera cam = Camera();
        VideoSegment s = cam.VideoSegments.FindLatest() ?? Record(cam);
        // The old layout keeps a camera's files in a folder named by its MAC, directly under the
        // video root.
        string old = Path.Combine(Root, cam.strMacAddress_Camera);
        Directory.CreateDirectory(old);
        File.Copy(FileOf(cam, s), Path.Combine(old, "F_000001.wmv"), true);
        long start = new DateTime(2021, 2, 3, 10, 0, 0).ToFileTime();
        // A single index line for the copied file, with a start time in file-time units and the
        // file's real size.
        File.WriteAllText(Path.Combine(old, "SegmentList.txt"), "1," + start + "," + s.Duration100ns + "," + new FileInfo(Path.Combine(old, "F_000001.wmv")).Length + ",false\r\n");
        CVideoFileFormatConverter c = G.VideoFileFormatConverter;
        Assert.True(c.HasOldVideoFolders());
        // New folders are made before the old files are converted.
        c.CreateNewVideoFolders();
        c.ConvertOldVideoFiles();
        VideoSegment converted = cam.VideoSegments.Find(DateTime.FromFileTime(start));
        Assert.NotNull(converted);
        Assert.True(File.Exists(FileOf(cam, converted)));
        // Conversion moves the file out of the old folder.
        Assert.False(File.Exists(Path.Combine(old, "F_000001.wmv")));
        // The converted segment is deleted, so later tests do not find an extra segment.
        Ui(() => cam.VideoSegments.Delete(converted));
    }
}
