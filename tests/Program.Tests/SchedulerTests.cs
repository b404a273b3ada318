/*
 * Drives the running program's scheduler, alert and mail features through xUnit facts that share
 * the program fixture, so they run in one collection and touch the same global state. The helpers
 * build schedule blocks, call private WinForms handlers by reflection, find open forms by polling,
 * and briefly swap in a registered product so paid-only paths are taken. The tests hand UI work to
 * the fixture's UI thread with p.Ui, or queue it with BeginInvoke when a modal form would block,
 * then poll from the test thread for the result. SmtpSink is a loopback SMTP server that records
 * each message so the tests can check what was mailed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MindFusion.Scheduling;
using Syriren.Core.Types.Products;
using SyriRen.Evrotec;
using SyriRen.Evrotec.Alerts;
using SyriRen.Evrotec.Scheduler;
using Xunit;

/// <summary>Schedule editing and running, manual arming, the paid gate, alerts and e-mail.</summary>
[Collection("Program")]
public class SchedulerTests
{
    /// <summary>
    /// Binding flags for the private instance handlers and fields reached by reflection in Handler
    /// and UseMail.
    /// </summary>
    private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
    private readonly ProgramFixture p;
    public SchedulerTests(ProgramFixture p) { this.p = p; }

    /// <summary>
    /// The number is cast to sbyte, so it must lie between -128 and 127.
    /// </summary>
    private static CCamera Cam(int n) { return G.CameraMgr.CameraNumber2Camera((sbyte)n); }

    /// <summary>
    /// Builds an unsaved block of the given type and time span, with the defaults a new event gets.
    /// </summary>
    private static CScheduleEvent Block(CScheduleEvent.ScheduleEvents type, DateTime start, DateTime end)
    {
        var ev = new CScheduleEvent { StartTime = start, EndTime = end, ScheduleEventType = type };
        ev.SetDefaultPropertiesForNewEvent();
        return ev;
    }

    /// <summary>
    /// Calls a private instance handler as if its event fired, with a null sender. GetMethod
    /// returns null if the name does not match, and the call then throws NullReferenceException.
    /// </summary>
    private static void Handler(object target, string name, EventArgs e)
    {
        target.GetType().GetMethod(name, Private).Invoke(target, new object[] { null, e });
    }

    /// <summary>Points the mail settings at the sink: EmailServers.xml in the settings folder, re-read, then the account.</summary>
    internal static void UseMail(SmtpSink sink)
    {
        // Writes a server list that points SMTP at SmtpSink.Port on loopback without SSL, then
        // reloads the private config object so the new file takes effect before the account fields
        // are set.
        File.WriteAllText(Path.Combine(G.GetSettingsPerApplicationFolder(), "EmailServers.xml"),
            "<EmailServers xmlns=\"urn:syriren-com:configuration:e-mail:servers\" revision=\"2\"><EmailServer defaultDomain=\"example.test\">" +
            "<Smtp serverAddress=\"127.0.0.1\" port=\"" + SmtpSink.Port + "\" useSsl=\"false\"/></EmailServer></EmailServers>");
        ((XmlConfigurationFile)typeof(CMail).GetField("m_emailServersAutoConfig", Private).GetValue(G.Mail)).Load();
        G.Mail.strEmailServer = "localhost";
        G.Mail.strEmailServer = "127.0.0.1";
        G.Mail.strMyEmailAddress = "cc@example.test";
        G.Mail.strEmailAccountName = "cc";
        G.Mail.strEmailPassword = "s3cret";
        // The alert destination list is replaced with a single recipient, so mails go only to this
        // address.
        G.Mail.EmailDestinations_AlertsList = new MailAddressCollection { "owner@example.test" };
    }

    /// <summary>
    /// Runs f with one registered product that expires in 30 days, then restores the earlier list,
    /// or an empty collection if there was none. The generic return lets callers pass a lambda that
    /// returns a dummy 0.
    /// </summary>
    private static T Paid<T>(Func<T> f)
    {
        var before = G.RemoteViewing.RegisteredProducts ?? new ProductCollection<RegisteredProduct>();
        // A product still 30 days from expiry is the condition the paid gate is tested against
        // here.
        SetProducts(new ProductCollection<RegisteredProduct> { new RegisteredProduct { DateExpires = DateTime.Now.AddDays(30) } });
        try { return f(); }
        finally { SetProducts(before); }
    }

    /// <summary>The handler the XMPP session calls with the site's products; with remote viewing off (no session) it keeps the
    /// list and then fails on the session's storage query.</summary>
    private static void SetProducts(ProductCollection<RegisteredProduct> products)
    {
        // The exception filter swallows NullReferenceException only when no client session exists.
        // Any other failure still propagates.
        try { G.RemoteViewing.HandleRegisteredProductsMessage(products); }
        catch (NullReferenceException) when (G.RemoteViewing.ClientSession == null) { }
    }

    /// <summary>
    /// Polls for up to 20 s for a visible form whose type has this name, and returns it.
    /// </summary>
    private static Form OpenForm(string typeName)
    {
        Form found = null;
        ProgramFixture.Wait(() =>
        {
            // Application.OpenForms is read from the test thread while the UI thread may open or
            // close forms. Enumeration can then throw InvalidOperationException, and that poll is
            // just retried.
            try { found = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typeName && f.Visible); }
            catch (InvalidOperationException) { }
            return found != null;
        }, 20, typeName);
        return found;
    }

    [Fact]
    public void EditedScheduleIsSavedAndLoadedBack()
    {
        p.Ui(() =>
        {
            // Two separate scheduler instances: one edits and saves, the other only loads the
            // file, so the check covers what was written to disk.
            using (var editor = new CScheduler(false))
            using (var loaded = new CScheduler(false))
            {
                DateTime mon = editor.GetDateTimeForDayInDisplayedWeek(DayOfWeek.Monday);
                var kept = Block(CScheduleEvent.ScheduleEvents.ForceContinuousRecording, mon.AddHours(10), mon.AddHours(11));
                // Set so the reload can confirm this flag survives the save.
                kept.bAffectsAllCameras = true;
                var dropped = Block(CScheduleEvent.ScheduleEvents.TurnRecordingAndAlertsOff, mon.AddHours(12), mon.AddHours(13));
                editor.AddNewEvent(kept, false, DaysOfWeek.None);
                editor.AddNewEvent(dropped, false, DaysOfWeek.None);
                Assert.Equal(2, editor.MyCalendar.Schedule.Items.Count);

                // drag Monday's occurrence to Wednesday, delete the other block
                Item occurrence = editor.MyCalendar.Schedule.GetAllItems(mon, mon.AddDays(7)).Cast<Item>().Single(i => i.Id == kept.Id);
                // Moving both ends by two days keeps the one-hour length. The Monday 10:00–11:00
                // occurrence becomes Wednesday 10:00–11:00.
                occurrence.StartTime = occurrence.StartTime.AddDays(2);
                occurrence.EndTime = occurrence.EndTime.AddDays(2);
                // The handlers run as if the calendar control had raised the events, so the editor
                // applies its own move and delete logic.
                Handler(editor, "m_Calendar_EventModified", new MindFusion.Scheduling.WinForms.ItemModifiedEventArgs(occurrence));
                Handler(editor, "m_Calendar_EventDeleted", new MindFusion.Scheduling.WinForms.ItemEventArgs(dropped));
                editor.SaveChanges();

                Assert.Equal(Path.Combine(G.GetSettingsPerApplicationFolder(), "SyriRen Schedule.wccs"), editor.ScheduleFileName);
                Assert.True(loaded.LoadScheduleFromFile(editor.ScheduleFileName));
                var back = Assert.IsType<CScheduleEvent>(Assert.Single(loaded.MyCalendar.Schedule.Items.Cast<Item>()));
                Assert.Equal(kept.Id, back.Id);
                Assert.Equal(CScheduleEvent.ScheduleEvents.ForceContinuousRecording, back.ScheduleEventType);
                Assert.Equal(mon.AddDays(2).AddHours(10), back.StartTime);
                // The move changes the recurrence day as well as the start: Monday plus two days
                // is Wednesday.
                Assert.Equal(DaysOfWeek.Wednesday, back.Recurrence.DaysOfWeek);
                Assert.True(back.bAffectsAllCameras);
            }
        });
    }

    [Fact]
    public void BlocksStartAndEndRecordingAndAlertArmingAtTheirTime()
    {
        // Camera 1 is ticked only on the recording block. Camera 2 is checked for the alert arming
        // that the ArmAlerts block gives every camera.
        CCamera cam1 = Cam(1), cam2 = Cam(2);
        using (var sink = new SmtpSink())
            Paid(() =>
            {
                try
                {
                    p.Ui(() =>
                    {
                        UseMail(sink);
                        G.Scheduler.UserAssignedAlertsMode = UserAssignedAlertsMode.UsingSchedule;
                        using (var editor = new CScheduler(false))
                        {
                            // Start is now cut to the minute, less two minutes. For example,
                            // 14:37:20 gives a start of 14:35:00 and an end of 14:38:05, so both
                            // blocks are already running and end within a minute. At minute 0 or
                            // 1, AddMinutes with a negative value goes back into the previous
                            // hour.
                            DateTime now = DateTime.Now, start = now.Date.AddHours(now.Hour).AddMinutes(now.Minute - 2), end = now.AddSeconds(45);
                            var rec = Block(CScheduleEvent.ScheduleEvents.ForceContinuousRecording, start, end);
                            rec.GetPerCamAlertSettingsForCam(cam1).bCheckboxChecked = true;
                            editor.AddNewEvent(rec, false, DaysOfWeek.None);
                            editor.AddNewEvent(Block(CScheduleEvent.ScheduleEvents.ArmAlerts, start, end), false, DaysOfWeek.None);
                            editor.SaveChanges();
                            // Any running scheduler event is ended first, so the new schedule
                            // starts from no active blocks.
                            G.Scheduler.TerminateSchedulerEvent(null);
                            Assert.True(G.Scheduler.ChangeToSchedule(editor.ScheduleFileName));
                        }
                    });
                    ProgramFixture.Wait(() => cam1.bRecordingActive && cam2.AlertsArmedStatus == CCamera.AlertsArmed.ArmedBySchedulerEvent, 30, "the blocks' start");
                    // The end wait is longer than the 45 s the blocks still have, to allow for the
                    // scheduler's timing.
                    ProgramFixture.Wait(() => !cam1.bRecordingActive && cam2.AlertsArmedStatus == CCamera.AlertsArmed.NotArmed_NoActiveEvent, 90, "the blocks' end");
                }
                finally
                {
                    // Clearing and saving an empty schedule leaves no blocks for later tests.
                    p.Ui(() => { G.Scheduler.Schedule_ClearAllEvents(); G.Scheduler.SaveChanges(); });
                }
                return 0;
            });
    }

    /// <summary>A recording block made as the user makes it (New Item, this hour and today alone in its form, OK) begins when the
    /// schedule is taken up, though the new block's start keeps the displayed week's Monday (not caught on a Monday).</summary>
    [Fact]
    public void BlockMadeInTheFormForTodayAloneBeginsRecording()
    {
        CScheduler editor = null;
        try
        {
            // The editor is shown here, but the menu click is queued with BeginInvoke: the
            // properties form it opens would hold p.Ui, and the test thread must stay free to find
            // that form.
            p.Ui(() => { editor = new CScheduler(false); editor.Show(); });
            editor.BeginInvoke(new Action(() => Handler(editor, "m_ToolStripMenuItem_ForceContinuousRecording_Click", EventArgs.Empty)));
            Form form = OpenForm("CScheduleEventPropertiesForm");
            // Controls are found by name anywhere in the form. Single throws if a name is missing
            // or appears twice.
            Func<string, Control> c = name => form.Controls.Find(name, true).Single();
            // the re-sync begins a block that is still running 20 s ahead: not in the hour's last half minute
            ProgramFixture.Wait(() => DateTime.Now.Minute < 59 || DateTime.Now.Second < 30, 40, "the hour's last half minute to pass");
            p.Ui(() =>
            {
                var start = (DateTimePicker)c("m_DateTimePicker_StartTime");
                // The start keeps the picker's date and sets the time to the current whole hour.
                // The end is one hour later.
                DateTime hour = start.Value.Date.AddHours(DateTime.Now.Hour);
                start.Value = hour;
                ((DateTimePicker)c("m_DateTimePicker_EndTime")).Value = hour.AddHours(1);
                foreach (DayOfWeek d in Enum.GetValues(typeof(DayOfWeek)))
                    ((CheckBox)c("m_Checkbox_" + d)).Checked = d == DateTime.Now.DayOfWeek;
                ((Button)c("m_Button_OK")).PerformClick();
                editor.SaveChanges();
                G.Scheduler.TerminateSchedulerEvent(null);
                Assert.True(G.Scheduler.ChangeToSchedule(editor.ScheduleFileName));
                // The block must be active as soon as the schedule is taken up, before any timer
                // fires.
                Assert.Single(G.Scheduler.ActiveEvents_Recording);
            });
            ProgramFixture.Wait(() => Cam(1).bRecordingActive, 30, "the block's start");
        }
        finally
        {
            // Closing the editor and clearing the schedule runs even on failure, so no block stays
            // running for later tests.
            p.Ui(() => { editor?.Close(); G.Scheduler.TerminateSchedulerEvent(null); G.Scheduler.Schedule_ClearAllEvents(); G.Scheduler.SaveChanges(); });
        }
    }

    /// <summary>A recording block running when the editor opens (as the program opens it, before the active schedule's
    /// reminder check has seen the block) ends, stays ended through that check and the re-sync with the clock, and once
    /// deleted in the editor stays ended after it closes.</summary>
    [Fact]
    public void OpeningTheEditorEndsARunningBlockAndADeletedOneStaysEnded()
    {
        CScheduleEvent block = null;
        CScheduler editor = null;
        int began = 0;
        try
        {
            // The whole setup is queued on the main form so EditSchedule runs right after
            // ChangeToSchedule, on the same UI pass, before the reminder check has seen the block.
            // The test thread meanwhile waits for the editor form.
            G.MainForm.BeginInvoke(new Action(() =>
            {
                using (var made = new CScheduler(false))
                {
                    // The block runs from 2 minutes ago to 5 minutes ahead, so it is active when
                    // the schedule is taken up.
                    block = Block(CScheduleEvent.ScheduleEvents.ForceContinuousRecording, DateTime.Now.AddMinutes(-2), DateTime.Now.AddMinutes(5));
                    made.AddNewEvent(block, false, DaysOfWeek.None);
                    made.SaveChanges();
                    G.Scheduler.ChangeToSchedule(made.ScheduleFileName);
                }
                // The count is taken before the editor opens. The assert on 1 shows the block did
                // begin.
                began = G.Scheduler.ActiveEvents_Recording.Count;
                G.Scheduler.EditSchedule();
            }));
            editor = (CScheduler)OpenForm("CScheduler");
            Assert.Equal(1, began);
            // Each call repeats a path that could begin the block again while the editor is open.
            p.Ui(() => G.Scheduler.MyCalendar.Schedule.CheckReminders(DateTime.Now)); // as its timer does every 15 s
            p.Ui(() => G.Scheduler.ProcessEventsForCurrentTime()); // as the end of a manual arming countdown does
            ProgramFixture.Wait(() => !Cam(1).bRecordingActive && G.Scheduler.ActiveEvents_Recording.Count == 0, 20, "the block's end");
            p.Ui(() =>
            {
                // The block is looked up again in the editor by Id, since the editor holds its own
                // copy of the schedule.
                Handler(editor, "m_Calendar_EventDeleted", new MindFusion.Scheduling.WinForms.ItemEventArgs(editor.GetEventById(block.Id)));
                editor.SaveChanges();
                editor.Close();
            });
            ProgramFixture.Wait(() => !G.Scheduler.bEditingSchedule, 20, "the editor's close");
            // Gives the scheduler time after the close to begin the block again if it would,
            // before the final checks.
            Thread.Sleep(3000);
            Assert.Empty(G.Scheduler.ActiveEvents_Recording);
            Assert.False(Cam(1).bRecordingActive);
        }
        finally
        {
            // The editor is closed only if still open. The wait then lets the close finish before
            // the schedule is cleared.
            p.Ui(() => { if (G.Scheduler.bEditingSchedule) editor?.Close(); });
            ProgramFixture.Wait(() => !G.Scheduler.bEditingSchedule, 20, "the editor's close");
            p.Ui(() => { G.Scheduler.TerminateSchedulerEvent(null); G.Scheduler.Schedule_ClearAllEvents(); G.Scheduler.SaveChanges(); });
        }
    }

    /// <summary>A recording block that ended a few seconds ago is not begun again when the schedule is taken up (its re-sync
    /// with the clock), since no end trigger would come to end it.</summary>
    [Fact]
    public void BlockThatJustEndedIsNotBegunAgainByTheResync()
    {
        try
        {
            // p.Ui returns the count from the UI thread, so it is read right after
            // ChangeToSchedule with no timer in between.
            int began = p.Ui(() =>
            {
                using (var made = new CScheduler(false))
                {
                    // The block ended 5 s ago, so its end is past but close to the re-sync time.
                    made.AddNewEvent(Block(CScheduleEvent.ScheduleEvents.ForceContinuousRecording, DateTime.Now.AddMinutes(-2), DateTime.Now.AddSeconds(-5)), false, DaysOfWeek.None);
                    made.SaveChanges();
                    G.Scheduler.TerminateSchedulerEvent(null);
                    G.Scheduler.ChangeToSchedule(made.ScheduleFileName);
                }
                return G.Scheduler.ActiveEvents_Recording.Count;
            });
            Assert.Equal(0, began);
        }
        finally
        {
            p.Ui(() => { G.Scheduler.TerminateSchedulerEvent(null); G.Scheduler.Schedule_ClearAllEvents(); G.Scheduler.SaveChanges(); });
        }
    }

    [Fact]
    public void ManualArmingCountsDownThenDisarms()
    {
        CCamera cam = Cam(1);
        using (var sink = new SmtpSink())
        {
            // Mail is set up and the camera's manual action set to text message before a 3 s
            // countdown is started.
            p.Ui(() => { UseMail(sink); cam.AlertAction_Manual = CCamera.AlertActions.SendTextMsg; G.MainForm.ArmManualAlertsCountdown(TimeSpan.FromSeconds(3)); });
            // The mode stays UsingSchedule while the countdown runs. It changes only when the
            // countdown ends.
            Assert.Equal(UserAssignedAlertsMode.UsingSchedule, G.Scheduler.UserAssignedAlertsMode);
            ProgramFixture.Wait(() => cam.AlertsArmedStatus == CCamera.AlertsArmed.ArmedManually, 20, "the countdown");
            Assert.Equal(UserAssignedAlertsMode.ManuallyArmed, G.Scheduler.UserAssignedAlertsMode);
            // Disarming must return the mode to UsingSchedule as well as clearing the camera's
            // armed state.
            p.Ui(() => G.MainForm.DisarmAlerts());
            ProgramFixture.Wait(() => !cam.bAlertsAreArmed, 10, "disarming");
            Assert.Equal(UserAssignedAlertsMode.UsingSchedule, G.Scheduler.UserAssignedAlertsMode);
        }
    }

    [Fact]
    public void UnpaidKeepsScheduledAndDesktopAlertsOff()
    {
        // Without a product the site is not platinum, and all desktop alerts start disabled.
        Assert.False(G.RemoteViewing.IsPlatinum);
        Assert.True(AlertsManager.DisableAllNotificationWindows && AlertsManager.MuteAllSounds && AlertsManager.DisableAllApplicationAlerts);
        AlertsManager.MuteAllSounds = true;
        // Setting a flag to true is allowed, but clearing it without a paid product throws.
        Assert.Throws<UnauthorizedAccessException>(() => AlertsManager.MuteAllSounds = false);
        p.Ui(() =>
        {
            // An ArmAlerts block that covers now is fired directly, and it must not become active.
            G.Scheduler.FireSchedulerEvent(Block(CScheduleEvent.ScheduleEvents.ArmAlerts, DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(5)));
            Assert.Empty(G.Scheduler.ActiveEvents_Alerts);
        });
        // Queued because the menu handler shows the notice form, which would block p.Ui. The test
        // thread then finds the form and closes it.
        G.MainForm.BeginInvoke(new Action(() => G.MainForm.m_ToolStripMenuItem_ArmNextEvent_Click(null, EventArgs.Empty)));
        Form notice = OpenForm("PlatinumNoticeForm");
        p.Ui(() => notice.Close());
    }

    /// <summary>
    /// An alert sound that records it was played before playing the given file.
    /// </summary>
    private class FlaggedSound : AlertSound
    {
        /// <summary>
        /// Volatile because the flag is set where the alert plays and read by the test thread's
        /// polling.
        /// </summary>
        public volatile bool Played;
        public FlaggedSound(string wav) { Player.SoundLocation = wav; }
        public override void PlayAsync() { Played = true; base.PlayAsync(); }
    }

    [Fact]
    public void PaidMotionAlertPopsUpSoundsRunsProgramAndMails()
    {
        CCamera cam = Cam(1);
        // A unique temp path for the marker, with the script and the wav beside it.
        string marker = Path.Combine(Path.GetTempPath(), "syriren-alert-" + Guid.NewGuid().ToString("N")), script = marker + ".sh";
        // The script writes its first argument into the marker file, so the test can read back
        // what the program passed.
        File.WriteAllText(script, "#!/bin/sh\necho \"$1\" > " + marker + "\n");
        Process.Start("chmod", "+x " + script).WaitForExit();
        var wav = new MemoryStream();
        using (var b = new BinaryWriter(wav, Encoding.ASCII, true))
        {
            // A standard RIFF WAVE header for mono 8-bit PCM at 8000 samples per second. The chunk
            // size is 36 plus the 800 data bytes.
            b.Write(Encoding.ASCII.GetBytes("RIFF")); b.Write(36 + 800); b.Write(Encoding.ASCII.GetBytes("WAVEfmt ")); b.Write(16); b.Write((short)1); b.Write((short)1);
            // The data is 800 samples of 128, the 8-bit midpoint, so 0.1 s of silence.
            b.Write(8000); b.Write(8000); b.Write((short)1); b.Write((short)8); b.Write(Encoding.ASCII.GetBytes("data")); b.Write(800); b.Write(Enumerable.Repeat((byte)128, 800).ToArray());
        }
        File.WriteAllBytes(marker + ".wav", wav.ToArray());
        var sound = new FlaggedSound(marker + ".wav");
        using (var sink = new SmtpSink())
            Paid(() =>
            {
                try
                {
                    p.Ui(() =>
                    {
                        UseMail(sink);
                        // The three flags are cleared, which is allowed only because Paid has set
                        // a product.
                        AlertsManager.DisableAllNotificationWindows = AlertsManager.MuteAllSounds = AlertsManager.DisableAllApplicationAlerts = false;
                        AlertsManager.EnableMotionDetectedNotification(cam.strMacAddress_Camera, true);
                        AlertTypeSettings s = AlertsManager.CameraAlertSettings[cam.strMacAddress_Camera][AlertType.MotionDetected];
                        s.EnableSoundAlert = s.EnableRunAppAlert = true;
                        s.Sound = sound;
                        s.ApplicationPath = script;
                        // The argument holds a placeholder. The assert at the marker expects it to
                        // be replaced by the camera's name.
                        s.ApplicationArguments = "$(CameraName)";
                        // Cleared so that no earlier alert time is on record for this camera and
                        // type.
                        s.LastAlertTime = DateTime.MinValue;
                        cam.AlertAction_Manual = CCamera.AlertActions.SendTextMsg;
                        cam.u16MinMotionForEmail_Manual = 1;
                        cam.u16MaxFrequencyForEmail_Manual = 0; // the other motion test mailed for this camera moments ago
                        G.Scheduler.UserAssignedAlertsMode = UserAssignedAlertsMode.ManuallyArmed;
                    });
                    ProgramFixture.Wait(() => cam.bAlertsAreArmed, 10, "arming");
                    // the program's UI thread waits while the pop-up shows on its own UI thread: only one draws text (see ProgramFixture)
                    p.Ui(() =>
                    {
                        // Motion is reported 60 times, 20 ms apart (about 1.2 s), then cleared
                        // with 0.
                        for (int i = 0; i < 60; i++) { cam.QueueMotionZoneStatusChange(1); Thread.Sleep(20); }
                        cam.QueueMotionZoneStatusChange(0);
                        Form popUp = OpenForm("NotificationWindow");
                        // The pop-up is closed on the thread that owns it, through Invoke.
                        popUp.Invoke(new Action(popUp.Close));
                    });
                    ProgramFixture.Wait(() => sound.Played && File.Exists(marker), 20, "the sound and the program");
                    Assert.Equal(cam.strCamNameNotNullOrEmpty, File.ReadAllText(marker).Trim());
                    // The mail check has the longest wait of the three alert outputs.
                    ProgramFixture.Wait(() => sink.Has("Motion Detected"), 60, "the motion mail");
                }
                finally
                {
                    p.Ui(() =>
                    {
                        // These restore the values the unpaid test asserts as the starting state.
                        G.Scheduler.UserAssignedAlertsMode = UserAssignedAlertsMode.UsingSchedule;
                        AlertsManager.DisableAllNotificationWindows = AlertsManager.MuteAllSounds = AlertsManager.DisableAllApplicationAlerts = true;
                    });
                }
                return 0;
            });
    }

    [Fact]
    public void EmailSetupValidatesSendsTestMailAndKeepsPasswordEncrypted()
    {
        using (var sink = new SmtpSink())
        {
            p.Ui(() => UseMail(sink));
            // Queued because the configuration form runs on the UI thread until it closes, and the
            // test thread must find it.
            G.MainForm.BeginInvoke(new Action(() => { using (var f = new EmailConfigurationForm()) f.ShowFormRequest(G.MainForm); }));
            Form form = OpenForm("EmailConfigurationForm");
            Func<string, Control> c = name => form.Controls.Find(name, true).Single();
            p.Ui(() =>
            {
                ((ListBox)c("m_ListBox_EmailDestinations")).Items.Clear();
                ((Button)c("m_Button_OK")).PerformClick();
                // With no recipients, OK refuses and moves focus to the Add button.
                Assert.Same(c("m_Button_EmailDestAdd"), form.ActiveControl);
                ((ListBox)c("m_ListBox_EmailDestinations")).Items.Add("owner@example.test");
                c("m_TextBox_MyEmailAddress").Text = "not an address";
                ((Button)c("m_Button_OK")).PerformClick();
                // An invalid sender address keeps focus on that box, and the stored address is
                // unchanged.
                Assert.Same(c("m_TextBox_MyEmailAddress"), form.ActiveControl);
                Assert.Equal("cc@example.test", G.Mail.strMyEmailAddress);
                c("m_TextBox_MyEmailAddress").Text = "home@example.test";
                ((Button)c("m_Button_EmailTest")).PerformClick();
            });
            ProgramFixture.Wait(() => sink.Has("successful test message", "home@example.test"), 30, "the test mail");
            // The fixture's Messages list gathers message box texts. It is locked because message
            // boxes add to it from another thread.
            ProgramFixture.Wait(() => { lock (p.Messages) return p.Messages.Any(m => m.Contains("Message Successfully Sent")); }, 10, "the success box");
            p.Ui(() => form.Close());

            // The mail state is saved to memory and the stream left open, so it can be read back
            // after the password is cleared.
            var saved = new MemoryStream();
            using (var w = new StreamWriter(saved, Encoding.UTF8, 1024, true)) G.Mail.SaveState(w);
            string text = Encoding.UTF8.GetString(saved.ToArray());
            // The plain password must not appear in the saved text, but restoring must bring it
            // back.
            Assert.DoesNotContain("s3cret", text);
            G.Mail.strEmailPassword = "";
            saved.Position = 0;
            using (var r = new StreamReader(saved)) G.Mail.RestoreState(r);
            Assert.Equal("s3cret", G.Mail.strEmailPassword);
        }
    }

    /// <summary>After the "invalid address" box the recipient dialog stays open, and the corrected
    /// address is added to the list.</summary>
    [Fact]
    public void RecipientDialogKeepsTheCorrectedAddressAfterTheInvalidAddressBox()
    {
        G.MainForm.BeginInvoke(new Action(() => { using (var f = new EmailConfigurationForm()) f.ShowFormRequest(G.MainForm); }));
        Form form = OpenForm("EmailConfigurationForm");
        Func<Form, string, Control> c = (f, name) => f.Controls.Find(name, true).Single();
        var list = (ListBox)c(form, "m_ListBox_EmailDestinations");
        try
        {
            // Clearing the list means the later Contains check can only pass through the dialog's
            // add.
            p.Ui(() => list.Items.Clear());
            // Queued on the form because the Add button opens a modal dialog.
            form.BeginInvoke(new Action(() => ((Button)c(form, "m_Button_EmailDestAdd")).PerformClick()));
            Form dialog = OpenForm("SetupEmailAddressForm");
            p.Ui(() => { c(dialog, "m_TextBox_Email").Text = "not an address"; ((Button)c(dialog, "m_Button_OK")).PerformClick(); });
            // Gives the invalid address box time to come up and be answered before the dialog is
            // checked.
            Thread.Sleep(500);
            p.Ui(() =>
            {
                Assert.True(dialog.Visible);
                c(dialog, "m_TextBox_Email").Text = "friend@example.test";
                ((Button)c(dialog, "m_Button_OK")).PerformClick();
            });
            // The list is read on the UI thread on each poll.
            ProgramFixture.Wait(() => p.Ui(() => list.Items.Contains("friend@example.test")), 10, "the corrected address in the list");
        }
        finally { p.Ui(() => form.Close()); }
    }
}

/// <summary>A loopback SMTP server just large enough for the program's SmtpClient; keeps each DATA block.</summary>
public sealed class SmtpSink : IDisposable
{
    /// <summary>
    /// A fixed port, so only one sink can listen at a time. A second one would fail to bind while
    /// the first is open.
    /// </summary>
    public const int Port = 2525;
    /// <summary>
    /// Every message kept, shared by the accept thread and Has, and guarded by locking this list.
    /// </summary>
    private readonly List<string> received = new List<string>();
    private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, Port);

    public SmtpSink()
    {
        // Listening starts in the constructor, so the port is ready before the program sends. The
        // background thread serves clients one at a time until Stop ends AcceptTcpClient with an
        // exception.
        listener.Start();
        new Thread(() =>
        {
            try { while (true) Serve(listener.AcceptTcpClient()); }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Answers enough SMTP for one session: a greeting, 250 to every command except DATA and QUIT,
    /// and 221 on QUIT.
    /// </summary>
    private void Serve(TcpClient client)
    {
        using (client)
        using (var r = new StreamReader(client.GetStream()))
        using (var w = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
        {
            w.WriteLine("220 sink");
            for (string line; (line = r.ReadLine()) != null;)
            {
                string verb = line.Split(' ')[0].ToUpperInvariant();
                if (verb == "QUIT") { w.WriteLine("221 bye"); return; }
                if (verb != "DATA") { w.WriteLine("250 ok"); continue; }
                w.WriteLine("354 go on");
                var data = new StringBuilder();
                // Lines are kept as read until the lone "." that ends DATA, or until the stream
                // ends.
                for (string l; (l = r.ReadLine()) != null && l != ".";) data.AppendLine(l);
                lock (received) received.Add(Decode(data.ToString()));
                w.WriteLine("250 kept");
            }
        }
    }

    /// <summary>The headers as sent plus the base64 body parts decoded.</summary>
    private static string Decode(string raw)
    {
        // The result starts with the whole raw text and adds decoded parts after it, so Has
        // matches both headers and plain bodies.
        var text = new StringBuilder(raw);
        // Each part after a blank line is cut at its first MIME boundary and tried as base64.
        // Parts that are not base64 throw FormatException and add nothing.
        foreach (string part in raw.Split(new[] { "\r\n\r\n" }, StringSplitOptions.None))
            try { text.Append(Encoding.UTF8.GetString(Convert.FromBase64String(part.Split(new[] { "\r\n--" }, StringSplitOptions.None)[0]))); }
            catch (FormatException) { }
        return text.ToString();
    }

    /// <summary>
    /// True when a single kept message contains every given text. With no texts, any kept message
    /// matches.
    /// </summary>
    public bool Has(params string[] texts) { lock (received) return received.Any(m => texts.All(m.Contains)); }

    /// <summary>
    /// Stopping the listener ends the accept thread. Open sessions run to their close.
    /// </summary>
    public void Dispose() { listener.Stop(); }
}
