// The main window and the tray, driven through the handlers their buttons and menu items are wired to.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SyriRen.Evrotec;
using SyriRen.Evrotec.Alerts;
using Xunit;

/// <summary>
/// The "Program" collection gives these tests the one shared ProgramFixture, so every test drives
/// the same running program, and xUnit runs the collection's tests one at a time rather than in
/// parallel; each test therefore puts back what it changes.
/// </summary>
[Collection("Program")]
public class MainWindowTests
{
    /// <summary>
    /// Every read or write of a control goes through this fixture's Ui methods, which marshal onto
    /// the program's UI thread with Control.Invoke and return only when the call has finished.
    /// </summary>
    private readonly ProgramFixture p;
    public MainWindowTests(ProgramFixture p) { this.p = p; }

    /// <summary>
    /// Public and non-public instance members, so that designer fields and event handlers kept
    /// private by the form can be found by name; static members are not searched.
    /// </summary>
    private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

    /// <summary>Calls a button's or menu item's handler on the UI thread.</summary>
    private void Click(object form, string handler, object sender = null) =>
        p.Ui(() => { form.GetType().GetMethod(handler, Any).Invoke(form, new[] { sender ?? form, EventArgs.Empty }); });

    /// <summary>
    /// Reads a field by name on the calling thread; GetField returns null for a wrong name, so a
    /// misspelt field ends in a NullReferenceException. Controls fetched this way are read further
    /// only inside p.Ui.
    /// </summary>
    private T Field<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);

    /// <summary>
    /// Recomputed on each access from the per-application settings folder and the persistence file
    /// name, so it follows the folder the program uses at the time of the call.
    /// </summary>
    private static string Ini => Path.Combine(G.GetSettingsPerApplicationFolder(), CPers.strPersistenceFilename);

    [Fact]
    public void LayoutButtonsSwitchBetweenOneFourAndSixWindows()
    {
        // The front-door camera is brought to the state HardwareTests prepares before any layout
        // is chosen, so there is a camera for the windows to show.
        HardwareTests.Ready(HardwareTests.FrontDoor);
        // Click returns only after the handler has run on the UI thread, so the layout state can
        // be asserted right after it.
        Click(G.MainForm, "m_Button_LayoutSelect_6_Click");
        Assert.Equal(ImageLayoutStyle.SixImages, G.WindowMgr.ActiveLayoutStyleEnum);
        Assert.Equal(6, G.WindowMgr.s8NumWindows);
        Click(G.MainForm, "m_Button_LayoutSelect_1_Click");
        Assert.Equal(1, G.WindowMgr.s8NumWindows);
        // The one window of the one-window layout is kept, to check below what becomes of it once
        // the four-window layout replaces it.
        CImageWindow one = p.Ui(() => G.WindowMgr.WindowIndex2Window(0));
        Click(G.MainForm, "m_Button_LayoutSelect_4_Click");
        Assert.Equal(ImageLayoutStyle.FourImages, G.WindowMgr.ActiveLayoutStyleEnum);
        Assert.Equal(4, G.WindowMgr.s8NumWindows);
        // each window keeps the camera it was given, and an update queued from another thread for the layout
        // no longer shown leaves its window hidden
        Assert.NotNull(p.Ui(() => G.WindowMgr.WindowIndex2Window(0).MyCamera));
        // Called on the test thread, not through p.Ui, so the update takes the path of a call from
        // outside the UI thread.
        one.UpdateWindowState();
        Assert.False(p.Ui(() => one.Visible));
    }

    [Fact]
    public void TurningASecondCameraOnInTheOneWindowLayoutEnlargesItToShowBoth()
    {
        // Both cameras are needed; the current layout is saved so that the finally block can put
        // it back for the later tests.
        CCamera front = HardwareTests.Ready(HardwareTests.FrontDoor), garage = HardwareTests.Ready(HardwareTests.Garage);
        ImageLayoutStyle layout = G.WindowMgr.ActiveLayoutStyleEnum;
        try
        {
            // With the garage camera's live view off, the one-window layout has only the front
            // door to show.
            p.Ui(() => garage.bEnabled_Live = false);
            Click(G.MainForm, "m_Button_LayoutSelect_1_Click");
            Assert.Equal(1, G.WindowMgr.s8NumWindows);
            // Turning it back on must make the program find room for a second camera by itself;
            // that happens asynchronously, so the next line polls for up to 10 seconds until each
            // camera has a window.
            p.Ui(() => garage.bEnabled_Live = true);
            ProgramFixture.Wait(() => p.Ui(() => G.WindowMgr.Camera2Window(front) != null && G.WindowMgr.Camera2Window(garage) != null), 10, "a window for each camera");
            // The two cameras end up in the four-window layout.
            Assert.Equal(ImageLayoutStyle.FourImages, G.WindowMgr.ActiveLayoutStyleEnum);
        }
        finally
        {
            // Runs even when an assertion fails: the garage camera is made live again and the
            // saved layout restored in one UI call.
            p.Ui(() => { garage.bEnabled_Live = true; G.MainForm.UpdateUserSelectedLayout(layout); });
            HardwareTests.Ready(HardwareTests.Garage);
        }
    }

    [Fact]
    public void FullScreenMovesVideoToAScreenSizedFormAndTrayShowBringsItBack()
    {
        // Full screen stays on only inside the try, so the finally block always returns to the
        // normal layout.
        Click(G.MainForm, "m_Button_FullScreen_Click");
        try
        {
            Assert.Equal(WindowLayoutMode.FullScreen, G.WindowMgr.ActiveWindowLayoutMode);
            // The video container's top-level form is the one now holding the video; it must be a
            // VideoWindowContainerForm with the bounds of the screen the main window is on, and
            // the main window must be hidden.
            Form full = p.Ui(() => G.WindowMgr.ActiveWindowLayout.ContainerWindow.TopLevelControl as Form);
            Assert.IsType<CWindowMgr.VideoWindowContainerForm>(full);
            Assert.Equal(p.Ui(() => Screen.FromControl(G.MainForm).Bounds), p.Ui(() => full.Bounds));
            Assert.False(p.Ui(() => G.MainForm.Visible));
        }
        finally
        {
            // The layout mode goes back to Normal before the main window is shown, so the
            // container is back in the main window when the asserts below look at it.
            p.Ui(() => G.WindowMgr.ActiveWindowLayoutMode = WindowLayoutMode.Normal);
            p.Ui(() => G.MainForm.UserRequestedShow());
        }
        Assert.Same(G.MainForm, p.Ui(() => G.WindowMgr.ActiveWindowLayout.ContainerWindow.TopLevelControl));
        Assert.True(p.Ui(() => G.MainForm.Visible));
    }

    [Fact]
    public void CompactModeCutsTheWindowToTheVideoAreaAndItsButtonRestoresIt()
    {
        // The restore button and the video container are fetched as references by reflection;
        // their properties are read only through p.Ui.
        var restore = Field<Control>(G.MainForm, "m_Button_RestoreEvrotecGui");
        var video = Field<Control>(G.MainForm, "VideoWindowContainer");
        // ToggleHiddenControlsMode is invoked with no arguments, so it must stay parameterless for
        // this call to work.
        p.Ui(() => G.MainForm.GetType().GetMethod("ToggleHiddenControlsMode", Any).Invoke(G.MainForm, null));
        Assert.True(p.Ui(() => restore.Visible));
        // The window's Region bounds are measured with a Graphics made for the form and disposed
        // at once; GetBounds returns floats, hence the rounding below.
        RectangleF compact = p.Ui(() => { using (var g = G.MainForm.CreateGraphics()) return G.MainForm.Region.GetBounds(g); });
        // In compact mode the region is 14 pixels wider than the video container: for a 640-pixel
        // container the rounded region width must be 654.
        Assert.Equal(p.Ui(() => video.Width + 14), (int)Math.Round(compact.Width));
        Click(G.MainForm, "m_Button_RestoreEvrotecGui_Click");
        Assert.False(p.Ui(() => restore.Visible));
        RectangleF full = p.Ui(() => { using (var g = G.MainForm.CreateGraphics()) return G.MainForm.Region.GetBounds(g); });
        // After the restore button the region spans the whole form width again.
        Assert.Equal(p.Ui(() => G.MainForm.Width), (int)Math.Round(full.Width));
    }

    [Fact]
    public void LiveSearchButtonSwitchesToPlaybackWithCalendarAndBack()
    {
        var calendar = Field<Control>(G.MainForm, "m_MonthCalendar");
        var button = Field<Control>(G.MainForm, "m_Button_LiveSearch");
        // The button's live-mode caption is kept to prove that the second click restores it.
        string live = p.Ui(() => button.Text);
        try
        {
            // The first click enters Search mode, which must show the month calendar and change
            // the caption; the second click reverses all three.
            Click(G.MainForm, "m_Button_LiveSearch_Click");
            Assert.Equal(DvssModes.Search, p.Ui(() => G.MainForm.DvssMode));
            Assert.True(p.Ui(() => calendar.Visible));
            Assert.NotEqual(live, p.Ui(() => button.Text));
            Click(G.MainForm, "m_Button_LiveSearch_Click");
            Assert.Equal(DvssModes.LiveView, p.Ui(() => G.MainForm.DvssMode));
            Assert.False(p.Ui(() => calendar.Visible));
            Assert.Equal(live, p.Ui(() => button.Text));
        }
        finally { p.Ui(() => G.MainForm.DvssMode = DvssModes.LiveView); }
    }

    [Fact]
    public void TrayHideAsksOnceThenHidesAndTrayShowShowsTheWindowAgain()
    {
        // Posted with BeginInvoke instead of Click: the hide may open a modal warning, and an
        // Invoke would not return until that dialog closed, so the test thread could never answer
        // it.
        G.MainForm.BeginInvoke(new Action(() => G.SystemTray.GetType().GetMethod("HideMainForm", Any).Invoke(G.SystemTray, new object[] { null, EventArgs.Empty })));
        try
        {
            // The warning is expected only while this flag is set; it is read as a plain field off
            // the UI thread.
            if (Field<bool>(G.MainForm, "m_bShowCloseWarning"))
            {
                Form ask = null;
                // Application.OpenForms is polled for up to 20 seconds until the warning dialog
                // appears; ask is assigned inside the lambda.
                ProgramFixture.Wait(() => (ask = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is CDoNotShowAgainDialog)) != null, 20, "the hide warning");
                // Setting DialogResult on the modal dialog, on its own thread, closes it as if OK
                // were pressed.
                ask.Invoke(new Action(() => ask.DialogResult = DialogResult.OK));
            }
            ProgramFixture.Wait(() => !p.Ui(() => G.MainForm.Visible), 20, "the window hidden");
        }
        finally { Click(G.SystemTray, "ShowMainForm"); }
        // ShowMainForm must both show the window and leave it in the Normal window state, not
        // minimized.
        Assert.True(p.Ui(() => G.MainForm.Visible));
        Assert.Equal(FormWindowState.Normal, p.Ui(() => G.MainForm.WindowState));
    }

    [Fact]
    public void TrayIconChangedFromAnotherThreadChangesOnTheTraysThread()
    {
        var middle = CSystemTray.LedIdent.Middle;
        var before = p.Ui(() => Field<CSystemTray.LedColors>(G.SystemTray, "m_LedColor_Middle"));
        // A colour different from the current one is chosen so the change can be seen: Gray
        // becomes Red, any other colour becomes Gray.
        var other = before == CSystemTray.LedColors.Gray ? CSystemTray.LedColors.Red : CSystemTray.LedColors.Gray;
        try
        {
            // while the UI thread is busy here, a pool thread's change waits for it
            var meanwhile = p.Ui(() =>
            {
                // A new thread calls SetIconLedColor and is joined while the UI thread is held
                // inside this callback; if the call waited for the UI thread, Join would never
                // return, so it may only queue the change, and the field read next still holds the
                // old colour.
                var pool = new System.Threading.Thread(() => G.SystemTray.SetIconLedColor(middle, other));
                pool.Start();
                pool.Join();
                return Field<CSystemTray.LedColors>(G.SystemTray, "m_LedColor_Middle");
            });
            Assert.Equal(before, meanwhile);
            // Once the UI thread is free the queued change runs and the field reaches the new
            // colour.
            ProgramFixture.Wait(() => p.Ui(() => Field<CSystemTray.LedColors>(G.SystemTray, "m_LedColor_Middle")) == other, 10, "the change on the tray's thread");
        }
        finally { p.Ui(() => G.SystemTray.SetIconLedColor(middle, before)); }
    }

    [Fact]
    public void TrayMuteAndNotificationItemsFollowThePaidGate()
    {
        // Entries 7 and 8 of the tray menu are the notification-window and mute items, as the
        // handlers below are given them.
        var items = Field<MenuItem[]>(G.SystemTray, "m_MenuItems");
        // The popup handler sets the items' visibility, which is checked against the
        // desktop-alerts gate right after.
        Click(G.SystemTray, "NotifyIconMenu_Popup");
        bool paid = AlertsManager.IsDesktopAlertsEnabled;
        Assert.Equal(paid, p.Ui(() => items[7].Visible && items[8].Visible));
        // The starting values are kept to compare the toggles against and to put them back.
        bool mute = AlertsManager.MuteAllSounds, quiet = AlertsManager.DisableAllNotificationWindows;
        if (!paid)
        {
            // unpaid: both stay forced on, and the items (hidden) change nothing
            Assert.True(mute && quiet);
            // Each handler is called with its own menu item as sender, as the menu would call it.
            Click(G.SystemTray, "MuteAllSounds_Clicked", items[8]);
            Click(G.SystemTray, "DisableAllNotificationWindows_Clicked", items[7]);
            Assert.True(AlertsManager.MuteAllSounds && AlertsManager.DisableAllNotificationWindows);
            return;
        }
        // Paid: each click flips its setting once.
        Click(G.SystemTray, "MuteAllSounds_Clicked", items[8]);
        Click(G.SystemTray, "DisableAllNotificationWindows_Clicked", items[7]);
        Assert.Equal(!mute, AlertsManager.MuteAllSounds);
        Assert.Equal(!quiet, AlertsManager.DisableAllNotificationWindows);
        // Both settings are set back on the UI thread for the later tests.
        p.Ui(() => { AlertsManager.MuteAllSounds = mute; AlertsManager.DisableAllNotificationWindows = quiet; });
    }

    [Fact]
    public void InfoMenuOpensTipOfTheDay()
    {
        // the tip shown after the first-run wizard goes, so that the menu item is what shows it (the fixture ships the tips file)
        p.Ui(() => G.MainForm.ShowTipOfTheDay(false, false, 0));
        // Three new items in a new ContextMenu give the handler a sender that belongs to a menu;
        // the second one, at index 1, is passed.
        var menu = new ContextMenu(new[] { new MenuItem("help"), new MenuItem("tips"), new MenuItem("web") });
        Click(G.MainForm, "HelpContextMenu_Clicked", menu.MenuItems[1]);
        // Polls up to 20 seconds for the tip form; the finally block hides it again with the same
        // call as at the start.
        try { ProgramFixture.Wait(() => p.Ui(() => G.MainForm.bTipOfTheDayFormVisible), 20, "the tip of the day"); }
        finally { p.Ui(() => G.MainForm.ShowTipOfTheDay(false, false, 0)); }
    }

    [Fact]
    public void SaveStateWritesTheSettingsFileAndRestoreStateReadsItBack()
    {
        // Values different from those set before RestoreState below, so the restore can only have
        // got them from the file.
        Point where = new Point(31, 27);
        TimeSpan delay = TimeSpan.FromMinutes(7);
        ImageLayoutStyle layout = G.WindowMgr.ActiveLayoutStyleEnum;
        // Each camera's number before the save, keyed by camera, for putting back at the end.
        var numbers = new[] { HardwareTests.FrontDoor, HardwareTests.Garage }.Select(G.CameraMgr.MacAddress2Camera).ToDictionary(c => c, c => c.s8CameraNumber);
        p.Ui(() =>
        {
            G.MainForm.Location = where;
            G.MainForm.AlertArmExitDelay = delay;
            G.MainForm.UpdateUserSelectedLayout(ImageLayoutStyle.SixImages);
            // SaveState writes the settings file, which is read from the test thread once the
            // Invoke has returned.
            G.MainForm.SaveState();
        });
        string[] lines = File.ReadAllLines(Ini);
        // The first line is a version header; each setting line has the form owner:1:name:value,
        // with the delay in whole minutes (7) and the six-image layout stored as 2.
        Assert.StartsWith("Version:", lines[0]);
        Assert.Contains("MainForm:1:AlertArmExitDelay:7", lines);
        Assert.Contains("WindowMgr:1:SelectedLayoutStyle:2", lines);

        p.Ui(() =>
        {
            // Every saved value is changed first, so the asserts after RestoreState prove that it
            // read them back.
            G.MainForm.Location = new Point(90, 90);
            G.MainForm.AlertArmExitDelay = TimeSpan.Zero;
            G.MainForm.UpdateUserSelectedLayout(ImageLayoutStyle.OneImage);
            G.MainForm.RestoreState();
        });
        // DesktopBounds gives the form's position on the desktop after the restore, compared with
        // the saved point (31, 27).
        Assert.Equal(where, p.Ui(() => G.MainForm.DesktopBounds.Location));
        Assert.Equal(delay, G.MainForm.AlertArmExitDelay);
        Assert.Equal(ImageLayoutStyle.SixImages, G.WindowMgr.ActiveLayoutStyleEnum);
        // Restoring leaves the program in live view.
        Assert.Equal(DvssModes.LiveView, p.Ui(() => G.MainForm.DvssMode));
        // read back into the running cameras, each camera's number collides with itself and a free one is taken
        // (at start the cameras are new): the numbers are put back for the other tests
        p.Ui(() =>
        {
            G.MainForm.UpdateUserSelectedLayout(layout);
            // ChangeCameraNumber sets each camera back to the number it had before the restore.
            foreach (var number in numbers) G.CameraMgr.ChangeCameraNumber(number.Key, number.Value);
        });
    }
}
