/*
 * Exercises camera features of the running program through its own forms and managers. These cover
 * detection and live view, network info, camera numbering, disabling, authentication, digital PTZ,
 * bandwidth and firewall tests, and firmware updates. The tests share one ProgramFixture through
 * the 'Program' collection, so they run one after another against the same program state. Private
 * fields and methods are reached by reflection through F and M, while Ready and
 * ProgramFixture.Wait poll until the program reaches an expected state. OnDialog must be armed
 * before any call that opens a modal dialog, since that call returns only once the dialog closes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Syriren.Core.Types.Products;
using SyriRen.Evrotec;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.PanTiltZoom;
using SyriRen.Evrotec.RemoteViewing;
using SyriRen.Evrotec.XMPP;
using SyriRen.UPnP.Authentication;
using Xunit;

/// <summary>The camera jobs, against the two simulated cameras of the device stand-in (ProgramFixture.Cameras).</summary>
[Collection("Program")]
public class HardwareTests
{
    internal const string FrontDoor = "00-12-AB-00-10-01", Garage = "00-12-AB-00-10-02", GaragePowerline = "00-12-AB-10-10-02"; // Garage has PTZ and a powerline adapter
    /// <summary>
    /// Given by xunit from the collection fixture, so every class in 'Program' sees the same
    /// instance.
    /// </summary>
    private readonly ProgramFixture p;
    public HardwareTests(ProgramFixture p) { this.p = p; }

    /// <summary>
    /// Walks from the runtime type through its base types, since GetField with NonPublic does not
    /// return private fields declared on a base class; throws MissingFieldException when no type in
    /// the chain has the field.
    /// </summary>
    internal static object F(object o, string name)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (f != null) return f.GetValue(o);
        }
        throw new MissingFieldException(o.GetType().Name, name);
    }

    private static void M(object o, string name, params object[] args)
    {
        // Looks the method up by name on the runtime type; an overloaded name throws
        // AmbiguousMatchException, and an exception from the method arrives wrapped in
        // TargetInvocationException.
        o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
    }

    private static Color ScreenPixel(Point at)
    {
        using (var b = new Bitmap(1, 1))
        {
            // Copies the single screen pixel at the given point into a 1×1 bitmap and reads it
            // back.
            using (Graphics g = Graphics.FromImage(b)) g.CopyFromScreen(at, Point.Empty, new Size(1, 1));
            return b.GetPixel(0, 0);
        }
    }

    /// <summary>Both cameras found, authenticated and set up (firmware updates and password changes re-find them).</summary>
    internal static CCamera Ready(string mac)
    {
        // Waits up to 90 seconds for the camera to be found, ready and enabled for live view, then
        // looks it up again for the caller.
        ProgramFixture.Wait(() => { var c = G.CameraMgr.MacAddress2Camera(mac); return c != null && c.UPnPState == CCamera._UPnPState.DetectedAndReady && c.bEnabled_Live; },
            90, "camera " + mac);
        return G.CameraMgr.MacAddress2Camera(mac);
    }

    /// <summary>Acts on the next dialog of the given type as soon as it is shown (modal dialogs block the UI thread).</summary>
    internal static void OnDialog(string typeName, Action<Form> act)
    {
        // Runs on a background thread, so a dialog that never appears does not keep the process
        // alive, and the caller can block in the modal call meanwhile.
        new Thread(() =>
        {
            // 300 tries with 100 ms sleeps between them give up after about 30 seconds without
            // calling act.
            for (int i = 0; i < 300; i++, Thread.Sleep(100))
                try
                {
                    // Matches the exact runtime type name and visible forms only; OpenForms may
                    // change while this thread enumerates it, hence the caught
                    // InvalidOperationException.
                    Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == typeName && x.Visible);
                    // BeginInvoke runs act on the form's own thread, and the loop ends after the
                    // first match.
                    if (f != null) { f.BeginInvoke(new Action(() => act(f))); return; }
                }
                catch (InvalidOperationException) { }
        }) { IsBackground = true }.Start();
    }

    [Fact]
    public void FindsBothCamerasLightsTheirButtonsAndShowsThemLive()
    {
        foreach (string mac in new[] { FrontDoor, Garage })
        {
            CCamera c = Ready(mac);
            sbyte n = c.s8CameraNumber;
            Assert.StartsWith("127.0.0.1", c.strIPAddress);
            Assert.True(c.GetFwVersion() >= new Version(2, 8));
            // The LED check compares the button image by reference with the bitmap the main form
            // keeps in that field.
            ProgramFixture.Wait(() => p.Ui(() => G.WindowMgr.Camera2Window(c) != null && G.MainForm.GetButton_StreamingLed(n).BackgroundImage == F(G.MainForm, "m_Bitmap_LED_Green_On")),
                30, "live video of camera " + n);
            // the picture is on the screen, in the camera's window inside the video area (not the area's black)
            Rectangle window = p.Ui(() => { var w = G.WindowMgr.Camera2Window(c); return w.RectangleToScreen(w.ClientRectangle); });
            // Samples the pixel 8 pixels in from the bottom-right corner of the window's client
            // area.
            ProgramFixture.Wait(() => ScreenPixel(new Point(window.Right - 8, window.Bottom - 8)).ToArgb() != Color.Black.ToArgb(), 20, "the picture of camera " + n);
            p.Ui(() =>
            {
                // The detected button must no longer show this camera's not-detected bitmap.
                Assert.NotSame(F(G.MainForm, "m_Bitmap_NotDet_C" + n), G.MainForm.GetButton_CamDetected(n).BackgroundImage);
                Assert.Same(F(G.MainForm, "m_Bitmap_CamEnabled_On_Active"), G.MainForm.GetButton_CamEnabled_Live(n).BackgroundImage);
            });
        }
    }

    [Fact]
    public void NetworkInfoListsEachCameraWithItsAddresses()
    {
        CCamera c = Ready(FrontDoor);
        Ready(Garage);
        var form = p.Ui(() => { var f = new CCameraNetworkInfoForm { SelectedCamera = c }; f.Show(); return f; });
        try
        {
            // Waits until both cameras are listed.
            ProgramFixture.Wait(() => p.Ui(() => ((ListView)F(form, "m_ListView_CameraInfo")).Items.Count == 2), 20, "the camera list");
            // Takes the row whose first column is the camera number and joins its cells with '|',
            // so Contains can find the address and the MAC.
            string row = p.Ui(() => string.Join("|", ((ListView)F(form, "m_ListView_CameraInfo")).Items.Cast<ListViewItem>()
                .First(i => i.Text == c.s8CameraNumber.ToString()).SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)));
            Assert.Contains(c.strIPAddress, row);
            Assert.Contains(FrontDoor, row);
        }
        finally { p.Ui(() => form.Close()); }
    }

    [Fact]
    public void ChangeCameraNumberSwapsTheNumbers()
    {
        CCamera a = Ready(FrontDoor), b = Ready(Garage);
        sbyte na = a.s8CameraNumber, nb = b.s8CameraNumber;
        // Armed before the call below, which waits for this dialog; it picks the other camera's
        // number and confirms with OK.
        OnDialog("CChangeCameraNumberForm", f => { ((NumericUpDown)F(f, "m_NumericUpDown_NewCamNum")).Value = nb; f.DialogResult = DialogResult.OK; });
        p.Ui(() => G.CameraMgr.ChangeCameraNumber(a, 0));   // as the camera image's right-click menu does
        // Taking a number in use swaps them: a gets b's number and b gets a's.
        Assert.Equal(nb, a.s8CameraNumber);
        Assert.Equal(na, b.s8CameraNumber);
        Assert.Same(a, G.CameraMgr.CameraNumber2Camera(nb));
        // Puts the original numbers back for later tests.
        p.Ui(() => G.CameraMgr.ChangeCameraNumber(a, na));
        Assert.Equal(na, a.s8CameraNumber);
    }

    [Fact]
    public void DisableCamerasTurnsTheCheckedCameraOffForLiveView()
    {
        CCamera c = Ready(Garage);
        sbyte n = c.s8CameraNumber;
        try
        {
            p.Ui(() =>
            {
                using (var form = new CDisableCamerasForm())
                {
                    // The form is never shown; its controls and handlers are used directly.
                    var box = (CheckBox)F(form, "m_CheckBox_Cam" + n);
                    Assert.True(box.Enabled);
                    box.Checked = true;
                    // Setting Checked does not raise Click, so the click handler is called by
                    // hand; it is what enables OK.
                    M(form, "m_CheckBox_Cam_Click", box, EventArgs.Empty);
                    Assert.True(((Button)F(form, "m_Button_OK")).Enabled);
                    M(form, "m_Button_OK_Click", null, EventArgs.Empty);
                }
            });
            // bEnabled_Live is set back to true in finally for the other tests.
            Assert.False(c.bEnabled_Live);
            ProgramFixture.Wait(() => p.Ui(() => G.MainForm.GetButton_CamEnabled_Live(n).BackgroundImage == F(G.MainForm, "m_Bitmap_CamEnabled_Off")), 10, "the off indicator");
        }
        finally { c.bEnabled_Live = true; }
    }

    [Fact]
    public void UPnPAuthenticationRefusesAWrongPasswordAndTakesTheProgramsOwn()
    {
        CCamera c = Ready(FrontDoor);
        var wrong = new ClientAuthentication();
        wrong.StorePassword("NotThePassword");
        // A code made from the wrong password gets this nonzero status.
        Assert.Equal(0x78B, AuthenticationStatus(c, wrong.GenerateAuthenticationCodeString));
        // The program's own password object makes a code the camera takes.
        Assert.Equal(0, AuthenticationStatus(c, G.Password.GenerateAuthenticationCodeString));
    }

    /// <summary>The camera's answer (0: taken) to the code that <paramref name="answer"/> makes from its challenge.</summary>
    internal static int AuthenticationStatus(CCamera c, Func<string, string> answer)
    {
        string challenge; int status;
        // Both calls must succeed, so the returned status is the camera's answer and not a failed
        // call.
        Assert.True(WiUPnPInterface.WiUPnPCPGetChallenge(c.DeviceUDN, out challenge, out status));
        Assert.True(WiUPnPInterface.WiUPnPCPSetClientEnable(c.DeviceUDN, answer(challenge), out status));
        return status;
    }

    [Fact]
    public void PtzUnpaidOffersTheSubscriptionNotice()
    {
        Ready(Garage);
        var ptz = p.Ui(() => (PtzControls)F(G.MainForm, "PanTiltZoomControls"));
        // Without a product, the controls are unavailable.
        Assert.False(ptz.IsPtzControlAvailable);
        bool noticeShown = false;
        // Armed before the click that opens the notice; it records that the notice appeared and
        // closes it.
        OnDialog("PlatinumNoticeForm", f => { noticeShown = true; f.Close(); });
        // a click on the panel's preview, where the panel laid it out
        Rectangle preview = p.Ui(() => ptz.PtzEditAndPreviewControl.Bounds);
        // The point is half way across and 4 pixels below the top edge of the preview, in the
        // coordinates its Bounds uses.
        var click = new MouseEventArgs(MouseButtons.Left, 1, preview.X + preview.Width / 2, preview.Y + 4, 0);
        // Calls the protected mouse handlers directly with that point, down then up, as a click.
        p.Ui(() => { M(ptz, "OnMouseDown", click); M(ptz, "OnMouseUp", click); });
        // noticeShown is read only after the Ui call has returned.
        Assert.True(noticeShown);
    }

    [Fact]
    public void BandwidthTestMeasuresTheCamera()
    {
        CCamera c = Ready(FrontDoor);
        BandwidthTestForm.BwTestCompleteEventArgs result = null;
        var form = p.Ui(() =>
        {
            // A one-second run with a single repeat keeps the test short.
            var f = new BandwidthTestForm { Duration_Seconds = 1, NumRepeats = 1 };
            f.OnCameraBwTestComplete += (s, e) => result = e;
            f.Show();
            // Among cameras 1 to 6, only the tested camera's box is checked.
            foreach (sbyte n in new sbyte[] { 1, 2, 3, 4, 5, 6 }) ((CheckBox)F(f, "m_CheckBox_Cam" + n)).Checked = n == c.s8CameraNumber;
            M(f, "m_button_Run_Individual_Click", null, EventArgs.Empty);
            return f;
        });
        try
        {
            // The completion event sets result, and the wait allows it 20 seconds.
            ProgramFixture.Wait(() => result != null, 20, "the bandwidth result");
            Assert.Equal(BandwidthTestForm.BwTestCompleteEventArgs.ResultCodes.success, result.result);
            Assert.True(result.resultKbps > 0);
        }
        finally { p.Ui(() => form.Close()); }
        // Waits until the camera is ready again before the next test.
        Ready(FrontDoor);
    }

    [Fact]
    public void FirewallTestPassesOnAnOpenLoopback()
    {
        var test = new CFirewallTest();
        CFirewallTest.NonWindowsFirewallTestEventArgs.EventTypes? outcome = null;
        test.OnNonWindowsFirewallTestEvent += (s, e) => outcome = e.EventType;
        // The outcome arrives through the event, and the wait below allows 60 seconds for it.
        test.RunNonWindowsFirewallTests();
        ProgramFixture.Wait(() => outcome != null, 60, "the firewall tests");
        Assert.Equal(CFirewallTest.NonWindowsFirewallTestEventArgs.EventTypes.Success, outcome);
        Assert.Equal(0, test.FwTestResults.FirewallTestFailureCount);
    }

    [Fact]
    public void FirewallScanOfProcessesPassesWhileSomeEnd()
    {
        // Mono reads a process's name only when asked for it: processes that end during the scan have none
        var test = new CFirewallTest();
        bool done = false;
        // Starts and awaits short-lived processes over and over until done is set; Volatile keeps
        // the flag visible across the two threads.
        var churn = new Thread(() => { while (!Volatile.Read(ref done)) using (var q = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("true") { UseShellExecute = false })) q.WaitForExit(); });
        churn.Start();
        // Thirty scans run while processes come and go, and the test passes if none of them
        // throws.
        try { for (int i = 0; i < 30; i++) test.ScanForDetectedBlockers(); }
        finally { Volatile.Write(ref done, true); churn.Join(); }
    }

    [Fact]
    public void FirmwareUpdateShowsProgressAndTheCameraComesBackWithTheNewVersion()
    {
        CCamera c = Ready(FrontDoor);
        // The file name carries the model and version 2.9, and the file sits in the program's
        // start folder.
        string bin = Path.Combine(Application.StartupPath, "FRM-CLC-110i_v2.9.bin");   // Front Door is product 1
        // 100000 bytes counting 0 to 255 over and over.
        File.WriteAllBytes(bin, Enumerable.Range(0, 100000).Select(i => (byte)i).ToArray());
        var statuses = new System.Collections.Generic.List<string>();
        try
        {
            // Rescans so the dialog offers the new file.
            G.FirmwareUpdateCheck.SearchForLatestFirmwareFiles();   // as the setup dialog's firmware button does
            var form = p.Ui(() => { var f = new FirmwareUpdateForm_All(); f.Show(); return f; });
            p.Ui(() =>
            {
                string select = ((DataGridViewColumn)F(form, "SelectedForUpdate")).Name;
                // Each row's Tag holds its camera, and only the tested camera's row is selected.
                foreach (DataGridViewRow r in ((DataGridView)F(form, "m_DataGridView")).Rows) r.Cells[select].Value = r.Tag == c;
                ((Button)F(form, "m_Button_Update")).PerformClick();
                ((FirmwareUpdateManager)F(form, "m_fum")).OnProgressStatusUpdate += (s, e) => { lock (statuses) statuses.AddRange(e.GetStatus().Select(x => x.statusMsg)); };
            });
            // The dialog closing and disposing itself marks the end of the update.
            ProgramFixture.Wait(() => p.Ui(() => form.IsDisposed), 60, "the update and the dialog's close");
        }
        finally { File.Delete(bin); G.FirmwareUpdateCheck.SearchForLatestFirmwareFiles(); }
        // The progress messages gathered by the handler must include the completion text.
        Assert.Contains(SyriRen.Evrotec.Properties.Resources.FirmwareUpdateManager_Status_UpdateComplete, statuses);
        // Ready waits for the camera to come back, now reporting version 2.9.
        Assert.Equal(new Version(2, 9), Ready(FrontDoor).GetFwVersion());
    }

    [Fact]
    public void FirmwareUpdateThatFailsOffersEachVersionOnceAgain()
    {
        CCamera c = Ready(FrontDoor);
        string bin = Path.Combine(Application.StartupPath, "FRM-CLC-110i_v3.1.bin");   // an empty image: the camera's loader refuses it
        File.WriteAllBytes(bin, new byte[0]);
        FirmwareUpdateForm_All form = null;
        try
        {
            G.FirmwareUpdateCheck.SearchForLatestFirmwareFiles();
            form = p.Ui(() => { var f = new FirmwareUpdateForm_All(); f.Show(); return f; });
            var grid = (DataGridView)F(form, "m_DataGridView");
            string newRev = ((DataGridViewColumn)F(form, "NewRev")).Name, select = ((DataGridViewColumn)F(form, "SelectedForUpdate")).Name;
            // Reads the versions offered in the tested camera's row as text, so the list can be
            // compared before and after.
            Func<string[]> offered = () => p.Ui(() => ((DataGridViewComboBoxCell)grid.Rows.Cast<DataGridViewRow>().First(r => r.Tag == c).Cells[newRev]).Items.Cast<object>().Select(i => i.ToString()).ToArray());
            string[] before = offered();
            Assert.Contains("3.1", before);
            p.Ui(() =>
            {
                foreach (DataGridViewRow r in grid.Rows) r.Cells[select].Value = r.Tag == c;
                ((Button)F(form, "m_Button_Update")).PerformClick();
            });
            // the failed update gives the rows back for another try
            ProgramFixture.Wait(() => p.Ui(() => ((Button)F(form, "m_Button_Close")).Enabled), 60, "the failed update");
            // After the failed update, the same versions are offered as before, none dropped or
            // doubled.
            Assert.Equal(before, offered());
        }
        finally
        {
            // Closed only if it was created before a failure.
            if (form != null) p.Ui(() => form.Close());
            File.Delete(bin);
            G.FirmwareUpdateCheck.SearchForLatestFirmwareFiles();
        }
        // Waits for the camera to be ready again.
        Ready(FrontDoor);
    }

    [Fact]
    public void PowerlinePerformanceGradesALinkAboveTheBaseRateExcellent()
    {
        // 14 Mbps is the base rate of a HomePlug 1.0 adapter, 85 of a Turbo one (the diagnostics grade the link as this does)
        Assert.Equal(CCamMaint.PowerlinePerformance.Excellent, G.CameraMgr.GetPowerlinePerformance(16, CCamera.HomePlugDeviceType.HomePlug_1));
        Assert.Equal(CCamMaint.PowerlinePerformance.Excellent, G.CameraMgr.GetPowerlinePerformance(100, CCamera.HomePlugDeviceType.Turbo));
    }
}

/// <summary>Digital PTZ, a paid feature: the products come from the online service (gateway stand-in) after login.</summary>
[Collection("Program")]
public class HardwarePtzTests : IClassFixture<RemoteSite>
{
    private readonly ProgramFixture p;
    private readonly RemoteSite s;
    /// <summary>
    /// ProgramFixture comes from the 'Program' collection, and RemoteSite from this class's own
    /// fixture.
    /// </summary>
    public HardwarePtzTests(ProgramFixture p, RemoteSite s) { this.p = p; this.s = s; }

    [Fact]
    public void PtzWithASubscriptionPansZoomsAndKeepsPresets()
    {
        CCamera c = HardwareTests.Ready(HardwareTests.Garage);
        RemoteSite.LogIn(p);
        // Starts only once the program has no paid product.
        ProgramFixture.Wait(() => !G.RemoteViewing.IsPlatinum, 20, "no product yet");
        var ptz = p.Ui(() => (PtzControls)HardwareTests.F(G.MainForm, "PanTiltZoomControls"));
        var preview = ptz.PtzEditAndPreviewControl;
        Assert.False(ptz.IsPtzControlAvailable);
        try
        {
            // a product as the online service delivers it to the logged-in site
            s.Gateway.SetRegisteredProducts(s.SiteJid.BareJID, new ProductCollection<RegisteredProduct> { new RegisteredProduct { ProductId = Guid.NewGuid(), Name = "Platinum", DateExpires = DateTime.Now.AddDays(30) } });
            // Once set on the gateway, the product reaches the program and PTZ becomes available
            // within 10 seconds.
            ProgramFixture.Wait(() => ptz.IsPtzControlAvailable, 10, "PTZ available");
            // Reads the camera's current view rectangle from the camera itself, to see what each
            // command changed.
            Func<Rectangle> cam = () => { int x, y, w, h; Assert.True(WiUPnPInterface.WiUPnPCPGetPtzPosition(c.DeviceUDN, out x, out y, out w, out h)); return new Rectangle(x, y, w, h); };
            p.Ui(() => ptz.SelectCameraForPtzControl(c));
            Assert.Same(c, p.Ui(() => preview.SelectedPtzCameraButton.Camera));
            Rectangle full = cam();
            p.Ui(() => preview.PerformPtzZoomInStep());
            // Zooming in narrows the view.
            ProgramFixture.Wait(() => cam().Width < full.Width, 10, "zoom in");
            p.Ui(() => preview.PerformPtzRepositionMaxAction(ArrowDirection.Right));
            // Panning fully right puts the view's right edge at the full view's right edge and
            // moves it away from X 0.
            ProgramFixture.Wait(() => cam().Right == full.Right && cam().X > 0, 10, "pan right");
            Rectangle kept = cam();
            // Set, then A, stores the current view in preset A.
            p.Ui(() => { ((PtzWindowlessControl)HardwareTests.F(ptz, "m_presetButtonSet")).OnClick(EventArgs.Empty); ((PtzWindowlessControl)HardwareTests.F(ptz, "m_presetButtonA")).OnClick(EventArgs.Empty); });
            Assert.Equal(kept, ((PtzWindowlessPresetButton)HardwareTests.F(ptz, "m_presetButtonA")).Preset.PtzPosition);
            p.Ui(() => preview.PerformPtzRepositionMaxAction(ArrowDirection.Left));
            // Panned fully left, the view starts at X 0.
            ProgramFixture.Wait(() => cam().X == 0, 10, "pan left");
            // With no preset button selected, clicking A sends the camera back to the stored view.
            p.Ui(() => { ptz.SelectPtzPresetButton(null); ((PtzWindowlessControl)HardwareTests.F(ptz, "m_presetButtonA")).OnClick(EventArgs.Empty); });
            ProgramFixture.Wait(() => cam() == kept, 10, "preset A");
        }
        finally
        {
            // An empty product list returns the program to the unpaid state for later tests.
            s.Gateway.SetRegisteredProducts(s.SiteJid.BareJID, new ProductCollection<RegisteredProduct>());
            ProgramFixture.Wait(() => !ptz.IsPtzControlAvailable, 10, "PTZ unavailable again");
        }
    }

    [Fact]
    public void PtzZoomRangeZoomsAllTheWayInAndShowsTheZoom()
    {
        CCamera c = HardwareTests.Ready(HardwareTests.Garage);
        RemoteSite.LogIn(p);
        var ptz = p.Ui(() => (PtzControls)HardwareTests.F(G.MainForm, "PanTiltZoomControls"));
        var preview = ptz.PtzEditAndPreviewControl;
        var range = (PtzWindowlessZoomRangeControl)HardwareTests.F(ptz, "m_zoomRange");
        try
        {
            s.Gateway.SetRegisteredProducts(s.SiteJid.BareJID, new ProductCollection<RegisteredProduct> { new RegisteredProduct { ProductId = Guid.NewGuid(), Name = "Platinum", DateExpires = DateTime.Now.AddDays(30) } });
            ProgramFixture.Wait(() => ptz.IsPtzControlAvailable, 10, "PTZ available");
            Func<Rectangle> cam = () => { int x, y, w, h; Assert.True(WiUPnPInterface.WiUPnPCPGetPtzPosition(c.DeviceUDN, out x, out y, out w, out h)); return new Rectangle(x, y, w, h); };
            p.Ui(() => ptz.SelectCameraForPtzControl(c));
            // The camera's widest and narrowest views bound the zoom range.
            Size zoomOut = c.PtzZoomOutMaxSize, zoomIn = c.PtzZoomInMaxSize;
            // the zoom range knob dragged half way, as the control hands it on
            p.Ui(() => preview.PerformPtzSetZoomRangePercent(0.5f));
            // Half the range is the width midway between the two, e.g. widths of 640 and 320 give
            // 480.
            ProgramFixture.Wait(() => cam().Width == (zoomOut.Width + zoomIn.Width) / 2, 10, "half the zoom range");
            // The control reports the same fraction, to two decimal places.
            Assert.Equal(0.5f, p.Ui(() => range.ZoomRangePercent), 2);
            // the keypad's * key: all the way in
            p.Ui(() => preview.PerformPtzSetZoomRangePercent(1.0f));
            // 1.0 gives the full zoom-in size, and 0.0 below gives the full zoom-out size.
            ProgramFixture.Wait(() => cam().Size == zoomIn, 10, "the full zoom");
            p.Ui(() => preview.PerformPtzSetZoomRangePercent(0.0f));
            ProgramFixture.Wait(() => cam().Size == zoomOut, 10, "zoom out");
        }
        finally
        {
            s.Gateway.SetRegisteredProducts(s.SiteJid.BareJID, new ProductCollection<RegisteredProduct>());
            ProgramFixture.Wait(() => !ptz.IsPtzControlAvailable, 10, "PTZ unavailable again");
        }
    }
}
