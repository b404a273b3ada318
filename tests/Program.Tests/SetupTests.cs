using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SyriRen.Evrotec;
using SyriRen.Evrotec.Alerts;
using SyriRen.Evrotec.Diagnostics;
using SyriRen.Evrotec.SetupWizard;
using Syriren.Core.Types.Products;
using Xunit;

/// <summary>Setup jobs: the first-run wizard, the setup window's tabs, diagnostics, the language choice.</summary>
[Collection("Program")]
public class SetupTests
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
    private readonly ProgramFixture p;
    public SetupTests(ProgramFixture p) { this.p = p; }

    static object F(object o, string name)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, Any);
            if (f != null) return f.GetValue(o);
        }
        throw new MissingFieldException(name);
    }
    static T F<T>(object o, string name) { return (T)F(o, name); }
    internal static string Frw(string name)
    {
        return (string)typeof(G).Assembly.GetType("SyriRen.Evrotec.FirstRunWizard.FirstRunWizardResources")
            .GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
    }
    internal static void Call(object o, string name, params object[] args) { o.GetType().GetMethod(name, Any).Invoke(o, args); }

    /// <summary>The web-service stand-in on the port that SyriRen.exe.config's wsUrl names (null: one already answers there).</summary>
    static Process StartWebService()
    {
        using (var c = new System.Net.Sockets.TcpClient())
            try { c.Connect("127.0.0.1", 8089); return null; } catch (System.Net.Sockets.SocketException) { }
        string dir = Path.GetDirectoryName(typeof(SetupTests).Assembly.Location);
        while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir);
        var ws = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "stubs/WebService/bin/Debug/net48/WebService.exe") + "\" --port 8089")
            { UseShellExecute = false, RedirectStandardOutput = true });
        Assert.StartsWith("Listening", ws.StandardOutput.ReadLine());
        return ws;
    }

    internal void Next(Form w, string page, int seconds = 30)
    {
        var wiz = F<Gui.Wizard.Wizard>(w, "m_MyWizard");
        ProgramFixture.Wait(() => p.Ui(() => wiz.btnNext.Enabled), seconds, "Next on " + page);
        p.Ui(() => wiz.btnNext.PerformClick());
    }

    internal void WaitPage(Form w, string page, int seconds = 30)
    {
        var wiz = F<Gui.Wizard.Wizard>(w, "m_MyWizard");
        object target = F(w, page);
        ProgramFixture.Wait(() => p.Ui(() => wiz.Page == target), seconds, page);
    }

    /// <summary>The program's own first-run wizard, started the program's way.</summary>
    internal CSetupWizardForm OpenFirstRunWizard()
    {
        Func<CSetupWizardForm> find = () => p.Ui(() => Application.OpenForms.OfType<CSetupWizardForm>().FirstOrDefault(f => f.Visible));
        // as at a first start, the background checks wait while the wizard is open (else, with a powerline adapter, their
        // password check could open its own mismatch warning and password form over the wizard)
        ((CBackgroundErrorChecker.CTestState)typeof(CBackgroundErrorChecker).GetField("m_Test_FirstRunWizard", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(G.BkgdErrorChecker)).bTestCompleted = false;
        p.Ui(() => G.MainForm.bFirstRunWizardComplete = false);
        new Thread(G.BkgdErrorChecker.DoFirstRunWizard_NewThread) { IsBackground = true }.Start();
        ProgramFixture.Wait(() => find() != null, 60, "the first-run wizard");
        return find();
    }

    [Fact]
    public void FirstRunWizard_WalksToFinish_AndOnlineSetupWizardRefusesTakenName()
    {
        string root = G.VideoFileManager.RootVideoDirectory;
        long quota = G.VideoFileManager.DiskQuotaBytes;
        byte expected = G.CameraMgr.u8NumCamerasExpected;
        string video = Path.Combine(Path.GetTempPath(), "frw-video-" + Guid.NewGuid().ToString("N"));
        string email = "frw" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
        using (Process ws = StartWebService())
        try
        {
            CSetupWizardForm w = OpenFirstRunWizard();
            WaitPage(w, "m_wpWelcome");
            Next(w, "welcome");

            // video storage folder and quota
            WaitPage(w, "m_wpSetupEvrotecVideoStorage");
            ProgramFixture.Wait(() => F<bool>(w, "m_bDiskSpaceValuesValid"), 30, "disk space values");
            p.Ui(() =>
            {
                F<TextBox>(w, "m_TextBox_VideoPath").Text = video;
                Call(w, "m_TextBox_VideoPath_Validating", null, new CancelEventArgs());
                var bar = F<TrackBar>(w, "m_TrackBar_MaxSpaceAdjust");
                bar.Value = bar.Maximum / 2;
                Call(w, "m_TrackBar_MaxSpaceAdjust_Scroll", null, EventArgs.Empty);
            });
            Next(w, "video storage");
            WaitPage(w, "m_wpSetupRemoteViewing");
            Assert.True(Directory.Exists(video));
            Assert.Equal(video, G.VideoFileManager.RootVideoDirectory);
            Assert.Equal(F<long>(w, "m_s64TotalEvrotecAlloc_Bytes"), G.VideoFileManager.DiskQuotaBytes);

            // online account through the web-service stand-in: an empty e-mail is refused, a free one goes on.
            // Mono's System.Web takes over the configuration when the first SOAP proxy is made: make one, then the program's .config again.
            ((IDisposable)Activator.CreateInstance(Type.GetType("SyriRen.Evrotec.RemoteServices.com.selnevik.services_3.EvrotecService.EvrotecService30, SyriRen.Evrotec.RemoteServices"))).Dispose();
            ProgramFixture.UseProgramConfig();
            p.Ui(() => F<RadioButton>(w, "m_RadioButton_RVSetupNewAccount").Checked = true);
            Next(w, "remote viewing");
            ProgramFixture.Wait(() => F(w, "m_RemoteAdaptorWS") != null, 20, "the web-service adapter");
            Assert.Equal("http://127.0.0.1:8089/EvrotecService30.asmx", F<string>(F(w, "m_RemoteAdaptorWS"), "_wsUrl"));
            WaitPage(w, "m_wpRVCreateNewAccount_P1");
            p.Ui(() =>
            {
                F<TextBox>(w, "m_TextBox_RV_NewAcct_FirstName").Text = "Ada";
                F<TextBox>(w, "m_TextBox_RV_NewAcct_LastName").Text = "Lovelace";
                F<TextBox>(w, "m_TextBox_RV_NewAcct_SiteName").Text = "Home";
            });
            Next(w, "new account 1");
            WaitPage(w, "m_wpRVCreateNewAccount_P2");
            p.Ui(() =>
            {
                foreach (string tb in new[] { "EmailAddress", "ConfirmEmailAddress" }) F<TextBox>(w, "m_TextBox_RV_NewAcct_" + tb).Text = "";
                foreach (string tb in new[] { "EnterPassword", "ConfirmPassword" }) F<TextBox>(w, "m_TextBox_RV_NewAcct_" + tb).Text = "Secret123";
                F<TextBox>(w, "m_TextBox_RV_NewAcct_SecretQuestion").Text = "Pet?";
                F<TextBox>(w, "m_TextBox_RV_NewAcct_SecretAnswer").Text = "Cat";
                F<CheckBox>(w, "m_Checkbox_AgreeToPrivacyPolicy").Checked = true;
                F<CheckBox>(w, "m_CheckBox_RV_NewAcct_EnableRV").Checked = false;
            });
            Next(w, "new account 2, empty e-mail");
            WaitPage(w, "m_wpRVCreateNewAccount_P2");
            Assert.Equal(Frw("FRW_NewAccountInvalidEmail_Title"), p.Ui(() => F<ToolTip>(w, "m_ToolTip_Problem").ToolTipTitle));
            p.Ui(() =>
            {
                F<TextBox>(w, "m_TextBox_RV_NewAcct_EmailAddress").Text = email;
                F<TextBox>(w, "m_TextBox_RV_NewAcct_ConfirmEmailAddress").Text = email;
                F<TextBox>(w, "m_TextBox_RV_NewAcct_EnterPassword").Text = "Secret123";
                F<TextBox>(w, "m_TextBox_RV_NewAcct_ConfirmPassword").Text = "Secret123";
            });
            Next(w, "new account 2");

            // find cameras: computer checks, then the two simulated cameras
            WaitPage(w, "m_wpFindMyCameras_GetConfig");
            p.Ui(() =>
            {
                F<RadioButton>(w, "m_RadioButton_Connection_OtherLAN").Checked = true;
                F<NumericUpDown>(w, "m_NumericUpDown_HowManyCameras").Value = 3;   // one more than there are
            });
            Next(w, "camera count");
            WaitPage(w, "m_wpFindMyCameras_ComputerSetup");
            Next(w, "computer checks", 60);
            foreach (string check in new[] { "ConfigureWindowsFirewall", "CheckOtherFirewalls", "Conflicting169AdapterCheck" })
                Assert.Equal("a", p.Ui(() => F<Label>(w, "m_Label_ComputerSetup_" + check + "_Status").Text));
            WaitPage(w, "m_wpFindMyCameras_SearchForCameras");
            // a camera missing: the search also looks with the default password, then Next leads to troubleshooting
            Next(w, "camera search", 150);
            WaitPage(w, "m_wpFindMyCameras_Troubleshooting_1");
            Assert.False(G.Password.bSearchingForDefaultCams);
            p.Ui(() => F<RadioButton>(w, "m_RadioButton_CameraTroubleshooting1_NeverMind").Checked = true);
            Next(w, "troubleshooting");
            // name cameras: each camera's box opens with its picture and name, and takes a new name
            WaitPage(w, "m_wpNameMyCameras");
            ProgramFixture.Wait(() => p.Ui(() => Enumerable.Range(1, 2).All(n => F<TextBox>(w, "m_TextBox_CameraName_" + n).Enabled
                && F<TextBox>(w, "m_TextBox_CameraName_" + n).Text == G.CameraMgr.CameraNumber2Camera((sbyte)n).strCamNameNotNullOrEmpty)), 60, "the cameras' pictures and names");
            Assert.Equal(2, G.CameraMgr.u8NumCameras_Detected);
            p.Ui(() => { F<TextBox>(w, "m_TextBox_CameraName_1").Text = "Porch"; F<TextBox>(w, "m_TextBox_CameraName_2").Text = "Yard"; });
            Next(w, "name cameras");
            WaitPage(w, "m_wpFinish");
            Next(w, "finish");
            ProgramFixture.Wait(() => !p.Ui(() => w.Visible), 10, "the wizard to close");
            Assert.Equal(DialogResult.OK, w.DialogResult);
            Assert.True(G.MainForm.bFirstRunWizardComplete);
            Assert.Equal("Yard", G.CameraMgr.CameraNumber2Camera(2).strAssignedName);
            ProgramFixture.Wait(() => G.RemoteViewing.UserName == email, 20, "the account created");

            // Online tab: its user-name link runs the Setup Remote Viewing wizard; the name now taken is refused;
            // Cancel (after the disk page) goes to the Finish page and leaves the account as it was.
            p.Ui(() => { G.SetupControls.ShowFormRequest(); G.SetupControls.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Online); });
            Assert.Equal(email, p.Ui(() => F<LinkLabel>(G.SetupControls, "SyriRenOnlineUserNameLinkLabel").Text));
            G.SetupControls.BeginInvoke(new Action(() => Call(G.SetupControls, "SyriRenOnlineUserNameLinkLabel_LinkClicked", null, null)));
            ProgramFixture.Wait(() => p.Ui(() => Application.OpenForms.OfType<CSetupWizardForm>().Any(f => f != w && f.Visible)), 20, "the online setup wizard");
            CSetupWizardForm rv = p.Ui(() => Application.OpenForms.OfType<CSetupWizardForm>().First(f => f != w && f.Visible));
            WaitPage(rv, "m_wpSetupRemoteViewing");
            p.Ui(() => F<RadioButton>(rv, "m_RadioButton_RVSetupNewAccount").Checked = true);
            Next(rv, "remote viewing");
            WaitPage(rv, "m_wpRVCreateNewAccount_P1");
            Next(rv, "new account 1");
            WaitPage(rv, "m_wpRVCreateNewAccount_P2");
            p.Ui(() =>
            {
                foreach (string tb in new[] { "EmailAddress", "ConfirmEmailAddress" }) F<TextBox>(rv, "m_TextBox_RV_NewAcct_" + tb).Text = email;
                foreach (string tb in new[] { "EnterPassword", "ConfirmPassword" }) F<TextBox>(rv, "m_TextBox_RV_NewAcct_" + tb).Text = "Other123";
                F<TextBox>(rv, "m_TextBox_RV_NewAcct_SecretQuestion").Text = "Pet?";
                F<TextBox>(rv, "m_TextBox_RV_NewAcct_SecretAnswer").Text = "Dog";
                F<CheckBox>(rv, "m_Checkbox_AgreeToPrivacyPolicy").Checked = true;
            });
            Next(rv, "new account 2, taken e-mail");
            ProgramFixture.Wait(() => p.Ui(() => F<ToolTip>(rv, "m_ToolTip_Problem").ToolTipTitle) == Frw("FRW_NewAccountEmailUsed_Title"), 20, "the taken-name message");
            p.Ui(() => F<Gui.Wizard.Wizard>(rv, "m_MyWizard").btnCancel.PerformClick());
            WaitPage(rv, "m_wpFinish");
            Next(rv, "finish");
            ProgramFixture.Wait(() => !p.Ui(() => rv.Visible), 10, "the online wizard to close");
            Assert.Equal(email, G.RemoteViewing.UserName);
        }
        finally
        {
            if (ws != null) ws.Kill();
            for (sbyte n = 1; n <= 2; n++) G.CameraMgr.CameraNumber2Camera(n).strAssignedName = "";
            G.VideoFileManager.DiskQuotaBytes = quota;
            G.VideoFileManager.RootVideoDirectory = root;
            G.CameraMgr.u8NumCamerasExpected = expected;
        }
    }

    [Fact]
    public void SetupWindow_OpensOnEachTab_AndAppliesItsChanges()
    {
        CSetupControls s = G.SetupControls;
        p.Ui(() => s.ShowFormRequest());
        ProgramFixture.Wait(() => p.Ui(() => s.Visible && s.SelectedCamera != null && s.SelectedCamera.bIsDetected_UPnP), 60, "setup window with a camera");
        CCamera cam = s.SelectedCamera;
        foreach (CSetupControls.TabPageIndex tab in Enum.GetValues(typeof(CSetupControls.TabPageIndex)))
        {
            if (tab == CSetupControls.TabPageIndex.Whoops) continue;
            p.Ui(() => s.SetActiveTabPageIndex(tab));
            Assert.Equal((int)tab, p.Ui(() => F<TabControl>(s, "m_TabControl").SelectedIndex));
        }

        // camera tab: a changed setting is applied to the camera
        bool led = cam.bEnableMotionLED;
        p.Ui(() => { s.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Camera); F<CheckBox>(s, "m_CheckBox_EnableMotionLED").Checked = !led; });
        p.Ui(() => F<Button>(s, "m_Button_ApplyCameraChanges").PerformClick());
        Assert.True(cam.bEnableMotionLED == !led, "motion LED applied");

        // recording tab: motion detection on/off reaches the camera
        bool md = cam.MD_bEnabledInCamera;
        p.Ui(() => { s.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Recording); F<CheckBox>(s, "m_CheckBox_MD_Enabled").Checked = !md; });
        Assert.True(cam.MD_bEnabledInCamera == !md, "motion detection");
        p.Ui(() => F<CheckBox>(s, "m_CheckBox_MD_Enabled").Checked = md);

        // alerts tab: the camera's motion alert sound on/off
        var alert = AlertsManager.CameraAlertSettings[cam.strMacAddress_Camera][AlertType.MotionDetected];
        bool sound = alert.EnableSoundAlert;
        p.Ui(() => { s.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Alerts); F<CheckBox>(s, "MotionDetectionPlaySoundCheckBox").Checked = !sound; });
        Assert.True(alert.EnableSoundAlert == !sound, "motion alert sound");
        p.Ui(() => F<CheckBox>(s, "MotionDetectionPlaySoundCheckBox").Checked = sound);

        // online tab: Disconnect turns remote viewing off
        p.Ui(() => { s.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Online); Call(s, "SyriRenOnlineDisconnectButton_Click", null, EventArgs.Empty); });
        Assert.False(G.RemoteViewing.Enabled);
        Assert.True(p.Ui(() => F<Button>(s, "SyriRenOnlineConnectButton").Enabled));
    }

    [Fact]
    public void SetupWindow_AlertsTab_MuteAllSoundsStaysOnUnpaid()
    {
        // unpaid, sounds stay muted: the box is disabled like the notification-window box beside it (a click threw)
        CSetupControls s = G.SetupControls;
        Assert.False(G.RemoteViewing.IsPlatinum);
        p.Ui(() => { s.ShowFormRequest(); s.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Alerts); });
        ProgramFixture.Wait(() => p.Ui(() => !F<CheckBox>(s, "MuteAllSoundsCheckBox").Enabled), 10, "the mute box disabled");
        Assert.True(p.Ui(() => F<CheckBox>(s, "MuteAllSoundsCheckBox").Checked));
    }

    [Fact]
    public void SetupWindow_AsksAboutCameraChangesOnlyWhenMade_NamingTheCamera()
    {
        CSetupControls s = G.SetupControls;
        p.Ui(() => { s.ShowFormRequest(); s.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Camera); });
        ProgramFixture.Wait(() => p.Ui(() => s.Visible && s.SelectedCamera != null && s.SelectedCamera.bIsDetected_UPnP), 60, "setup window with a camera");
        CCamera cam = s.SelectedCamera;
        string text = (string)typeof(G).Assembly.GetType("SyriRen.Evrotec.Properties.Resources")
            .GetProperty("SetupControls_ApplyChangesBeforeChangingTheSelectedTab", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        Func<string[]> asked = () => { lock (p.Messages) return p.Messages.Where(m => m.Contains(text.Substring(0, text.IndexOf('{')))).ToArray(); };
        int before = asked().Length;
        p.Ui(() => s.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Recording));
        Assert.Equal(before, asked().Length);

        // a change left unapplied is asked about, the camera named; the default answer (Yes) applies it
        bool led = cam.bEnableMotionLED;
        p.Ui(() => { s.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Camera); F<CheckBox>(s, "m_CheckBox_EnableMotionLED").Checked = !led; });
        p.Ui(() => s.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Recording));
        Assert.Contains(string.Format(text, cam.strCamNameNotNullOrEmpty), Assert.Single(asked().Skip(before)));
        Assert.Equal(!led, cam.bEnableMotionLED);
        p.Ui(() => { s.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Camera); F<CheckBox>(s, "m_CheckBox_EnableMotionLED").Checked = led; F<Button>(s, "m_Button_ApplyCameraChanges").PerformClick(); });
    }

    [Fact]
    public void Diagnostics_SummaryShowsResults_AndSendWritesItsZip()
    {
        // its modal notice (tested below) would stay up over the next tests' windows until its countdown ends
        p.Ui(() => G.MainForm.bShowDiagnosticsTestWarning = false);
        DiagnosticsSummaryForm d = p.Ui(() => { var f = new DiagnosticsSummaryForm(); f.Show(G.MainForm); return f; });
        try
        {
            ProgramFixture.Wait(() => p.Ui(() => F<ListView>(d, "m_ListView_Summary").Items.Count) > 0, 30, "summary rows");

            // the send wizard runs from the open summary (its Send button), whose data it zips
            string zip = Path.Combine(SendDiagnosticsWizardInfo.DefaultFileLocation, SendDiagnosticsWizardInfo.DefaultFileName);
            DateTime before = DateTime.Now.AddSeconds(-2);
            SendDiagnosticsWizard sw = p.Ui(() => { var f = new SendDiagnosticsWizard(); f.Show(d); return f; });
            try
            {
                p.Ui(() => F<Button>(sw, "m_nextButton").PerformClick());
                ProgramFixture.Wait(() => sw.WizardInfo.ZipFileSize > 0, 120, "the diagnostics zip");
                Assert.Equal(zip, sw.WizardInfo.ZipFileName);
                Assert.True(File.GetLastWriteTime(zip) > before && new FileInfo(zip).Length > 0);
                using (var z = new ICSharpCode.SharpZipLib.Zip.ZipFile(zip)) Assert.True(z.Count > 0);
            }
            finally { p.Ui(() => sw.Close()); }
        }
        finally { p.Ui(() => d.Close()); }
    }

    /// <summary>With remote viewing off and not logged in, the summary shows the online login status as disabled, not as an error.</summary>
    [Fact]
    public void Diagnostics_ShowsTheOnlineLoginDisabled_WhenRemoteViewingIsOff()
    {
        p.Ui(() => Call(G.SetupControls, "SyriRenOnlineDisconnectButton_Click", null, EventArgs.Empty));
        Assert.False(G.RemoteViewing.Enabled);
        Assert.NotEqual(SyriRen.Evrotec.XMPP.LoginStatus.LoggedIn, G.RemoteViewing.LoginStatus);
        p.Ui(() => G.MainForm.bShowDiagnosticsTestWarning = false);
        DiagnosticsSummaryForm d = p.Ui(() => { var f = new DiagnosticsSummaryForm(); f.Show(G.MainForm); return f; });
        try
        {
            Func<ListViewItem> login = () => p.Ui(() => F<ListView>(d, "m_ListView_Summary").Items.Cast<ListViewItem>()
                .FirstOrDefault(i => i.Text == DiagnosticsResources.DiagnosticsSummary_SyriRenOnline_Status));
            ProgramFixture.Wait(() => login() != null, 30, "the online login status row");
            Assert.Equal(System.Drawing.SystemColors.GrayText, p.Ui(() => login().SubItems[1].ForeColor));
        }
        finally { p.Ui(() => d.Close()); }
    }

    /// <summary>The "video disabled temporarily" notice closes itself at the end of its countdown and
    /// leaves the Diagnostics window usable (Mono left the owner of a hidden modal dialog disabled).</summary>
    [Fact]
    public void Diagnostics_IsUsableAgainAfterItsNoticeClosesItself()
    {
        p.Ui(() => G.MainForm.bShowDiagnosticsTestWarning = true);
        DiagnosticsSummaryForm d = p.Ui(() => { var f = new DiagnosticsSummaryForm(); f.Show(G.MainForm); return f; });
        try
        {
            Form notice = null;
            ProgramFixture.Wait(() => (notice = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is CDoNotShowAgainDialog)) != null, 20, "the notice");
            ProgramFixture.Wait(() => p.Ui(() => notice.IsDisposed), 40, "the notice's countdown");
            Assert.True(p.Ui(() => d.Enabled));
        }
        finally { p.Ui(() => d.Close()); }
    }

    /// <summary>The choice goes through PerformAdminAction (it writes the registry value the next start reads; Mono's
    /// registry keeps this process's copy of that key, so the test checks the pending culture).</summary>
    [Fact]
    public void LanguageChoice_SwitchesTheCulture()
    {
        CultureInfo was = SyriRenCultureManager.PendingUICulture, de = new CultureInfo("de-DE");
        try
        {
            SyriRenCultureManager.PendingUICulture = de;
            p.Ui(() =>
            {
                using (var f = new SetupLanguageChoiceForm())
                {
                    f.Show(G.MainForm);
                    F<ComboBox>(f, "UILanguageComboBox").SelectedItem = SyriRenCultureManager.AvailableUICultures.First(c => c.Name == "en-US");
                    F<Button>(f, "FormOkButton").PerformClick();
                    Assert.Equal(DialogResult.OK, f.DialogResult);
                }
            });
            Assert.Equal("en-US", SyriRenCultureManager.PendingUICulture.Name);
        }
        finally { SyriRenCultureManager.PendingUICulture = was; }
    }
}

/// <summary>The setup window's password protection (its paid part needs a product from the online service).</summary>
[Collection("Program")]
public class SetupPasswordTests : IClassFixture<RemoteSite>
{
    private readonly ProgramFixture p;
    private readonly RemoteSite s;
    public SetupPasswordTests(ProgramFixture p, RemoteSite s) { this.p = p; this.s = s; }

    const string DefaultPassword = "SelneVik"; // the program's own default (CPassword)

    static T F<T>(object o, string name) { return (T)HardwareTests.F(o, name); }

    /// <summary>The shown dialog of the given type (a modal one runs its own loop on the program's UI thread).</summary>
    Form Shown(string typeName)
    {
        Form f = null;
        ProgramFixture.Wait(() => (f = p.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == typeName && x.Visible))) != null, 30, typeName);
        return f;
    }

    /// <summary>Change Password on the setup window, the boxes filled in, Accept once it is enabled.</summary>
    void ChangePassword(string oldPassword, string newPassword, Action<Form> more = null)
    {
        G.MainForm.BeginInvoke(new Action(() =>
        {
            G.SetupControls.ShowFormRequest();
            G.SetupControls.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Advanced);
            F<Button>(G.SetupControls, "m_Button_ChangePassword").PerformClick();
        }));
        Form d = Shown("CPasswordEntryForm");
        p.Ui(() =>
        {
            if (oldPassword != null) F<TextBox>(d, "m_TextBox_OldPassword").Text = oldPassword;
            F<TextBox>(d, "m_TextBox_NewPassword").Text = F<TextBox>(d, "m_TextBox_NewPasswordConfirm").Text = newPassword;
            if (more != null) more(d);
        });
        ProgramFixture.Wait(() => p.Ui(() => F<Button>(d, "m_Button_Accept").Enabled), 10, "Accept enabled");
        G.MainForm.BeginInvoke(new Action(() => F<Button>(d, "m_Button_Accept").PerformClick()));
        ProgramFixture.Wait(() => p.Ui(() => !d.Visible), 30, "the password form closed");
    }

    /// <summary>Whether a camera takes the given password in the UPnP challenge-response.</summary>
    static bool CameraTakes(CCamera c, string password)
    {
        var client = new SyriRen.UPnP.Authentication.ClientAuthentication();
        client.StorePassword(password);
        return HardwareTests.AuthenticationStatus(c, client.GenerateAuthenticationCodeString) == 0;
    }

    [DllImport("libWiUPnP.so")] static extern bool sim_network_key(string mac, StringBuilder hex);

    /// <summary>The powerline network key the simulated camera holds and the one the local adapter holds, as hex.</summary>
    static string[] NetworkKeys()
    {
        var camera = new StringBuilder(17);
        Assert.True(sim_network_key(HardwareTests.GaragePowerline, camera));
        byte[] adapter = new byte[8];
        Assert.True(CIntellonUtils.GetCurrentNEK(true, ref adapter));
        return new[] { camera.ToString(), Hex(adapter) };
    }

    static string Hex(byte[] key) { return BitConverter.ToString(key).Replace("-", ""); }

    [Fact]
    public void PowerlinePassword_ItsKeyReachesTheCameraAndTheUsbAdapter_AndResets()
    {
        HardwareTests.Ready(HardwareTests.Garage);
        var connection = G.MainForm.NetworkConnectionType;
        // a USB powerline adapter is plugged in (the HomePlug stand-in looks for it at each library start)
        Environment.SetEnvironmentVariable("SYRIREN_PLC_ADAPTER", "02-00-00-00-00-01,00-12-AB-20-00-01,usb");
        p.Ui(() => G.MainForm.NetworkConnectionType = CMainForm.NetworkConnectionTypes.NonHomePlug);
        p.Ui(() => G.MainForm.NetworkConnectionType = CMainForm.NetworkConnectionTypes.SyriRenUSB);
        const string secret = "Powerline1";
        byte[] key = new byte[8];
        CIntellonUtils.GenerateIntellonNEK(secret, ref key);
        try
        {
            ProgramFixture.Wait(() => CIntellonUtils.bWiUsbIntellonDevice && CIntellonUtils.bIntellonApiReady, 30, "the USB adapter");
            ChangePassword(null, secret);
            ProgramFixture.Wait(() => NetworkKeys().All(k => k == Hex(key)), 60, "the new key on the camera and the adapter");
            // the library started again, as Find My Cameras' computer checks start it: the adapter keeps its key
            CIntellonUtils.IntellonApi_Close();
            Thread.Sleep(1000);
            CIntellonUtils.InitIntellonApi();
            ProgramFixture.Wait(() => CIntellonUtils.bWiUsbIntellonDevice && CIntellonUtils.bIntellonApiReady, 30, "the USB adapter again");
            Assert.Equal(CPassword.LocalAdapterPasswordMatchResult.Match, G.Password.UserPasswordMatchesLocalAdapterPassword());
        }
        finally
        {
            ResetPowerline(secret, connection);
        }
    }

    /// <summary>The cameras, booted out by a key switch, found again; the default password's key back on them and the adapter, then
    /// the adapter's factory key (it keeps a key while the program runs); no adapter.</summary>
    void ResetPowerline(string secret, CMainForm.NetworkConnectionTypes connection)
    {
        HardwareTests.Ready(HardwareTests.FrontDoor);
        HardwareTests.Ready(HardwareTests.Garage);
        if (G.Password.bUsingPrivatePassword) ChangePassword(secret, "");
        byte[] key = new byte[8];
        CIntellonUtils.GenerateIntellonNEK(DefaultPassword, ref key);
        ProgramFixture.Wait(() => NetworkKeys().All(k => k == Hex(key)), 60, "the default password's key on the camera and the adapter");
        SyriRen.Evrotec.Interop.CCamMaint.ResetIntellon_LocalDevice();
        p.Ui(() => G.MainForm.NetworkConnectionType = connection);
        Environment.SetEnvironmentVariable("SYRIREN_PLC_ADAPTER", null);
    }

    [Fact]
    public void FirstRunWizard_UsbConnection_PassesItsChecks_AndItsPasswordPageSendsThePowerlineKey()
    {
        HardwareTests.Ready(HardwareTests.Garage);
        var connection = G.MainForm.NetworkConnectionType;
        bool complete = G.MainForm.bFirstRunWizardComplete;
        var wizard = new SetupTests(p);
        const string secret = "Powerline2";
        byte[] key = new byte[8];
        CIntellonUtils.GenerateIntellonNEK(secret, ref key);
        // a USB powerline adapter is plugged in (the HomePlug stand-in looks for it at each library start), its DHCP set up as at a start
        Environment.SetEnvironmentVariable("SYRIREN_PLC_ADAPTER", "02-00-00-00-00-01,00-12-AB-20-00-01,usb");
        p.Ui(() => G.MainForm.NetworkConnectionType = CMainForm.NetworkConnectionTypes.NonHomePlug);
        p.Ui(() => G.MainForm.NetworkConnectionType = CMainForm.NetworkConnectionTypes.SyriRenUSB);
        ProgramFixture.Wait(() => CIntellonUtils.bWiUsbIntellonDevice && CIntellonUtils.bIntellonApiReady, 30, "the USB adapter");
        CIntellonUtils.SetupDhcpServer();
        CSetupWizardForm w = wizard.OpenFirstRunWizard();
        try
        {
            wizard.WaitPage(w, "m_wpWelcome");
            wizard.Next(w, "welcome");
            wizard.WaitPage(w, "m_wpSetupEvrotecVideoStorage");
            p.Ui(() => { F<TextBox>(w, "m_TextBox_VideoPath").Text = ProgramFixture.VideoFolder; SetupTests.Call(w, "m_TextBox_VideoPath_Validating", null, new CancelEventArgs()); });
            wizard.Next(w, "video storage");
            wizard.WaitPage(w, "m_wpSetupRemoteViewing");
            p.Ui(() => F<RadioButton>(w, "m_RadioButton_RVSetupLater").Checked = true);
            wizard.Next(w, "remote viewing");
            wizard.WaitPage(w, "m_wpFindMyCameras_GetConfig");
            p.Ui(() => { F<RadioButton>(w, "m_RadioButton_Connection_SyriRenUSB").Checked = true; F<NumericUpDown>(w, "m_NumericUpDown_HowManyCameras").Value = 2; });
            // the USB adapter is plugged in: no page asks for it
            foreach (string page in new[] { "m_wpFindMyCameras_GetConfig", "m_wpFindMyCameras_PlugInCamerasReminder" })
            {
                wizard.WaitPage(w, page);
                wizard.Next(w, page);
            }
            wizard.WaitPage(w, "m_wpFindMyCameras_ComputerSetup");
            wizard.Next(w, "computer checks", 60);
            Assert.Equal("a", p.Ui(() => F<Label>(w, "m_Label_ComputerSetup_ConfigureUsb_Status").Text));
            // the adapter still has its factory key: the wizard asks for the powerline password and sends its key
            wizard.WaitPage(w, "m_wpUsbPasswordMismatch");
            p.Ui(() => F<TextBox>(w, "m_TextBox_NewUsbPassword").Text = F<TextBox>(w, "m_TextBox_NewUsbPasswordConfirm").Text = secret);
            wizard.Next(w, "powerline password");
            ProgramFixture.Wait(() => NetworkKeys().All(k => k == Hex(key)), 60, "the new key on the camera and the adapter");
            wizard.WaitPage(w, "m_wpFindMyCameras_SearchForCameras", 60);
        }
        finally
        {
            p.Ui(() => { w.DialogResult = DialogResult.OK; G.MainForm.bFirstRunWizardComplete = complete; });
            ResetPowerline(secret, connection);
        }
    }

    [Fact]
    public void PasswordProtection_SetsTheCamerasPassword_GuardsSetupWhenPaid_AndResets()
    {
        HardwareTests.Ready(HardwareTests.FrontDoor);
        HardwareTests.Ready(HardwareTests.Garage);
        RemoteSite.LogIn(p);
        ProgramFixture.Wait(() => !G.RemoteViewing.IsPlatinum, 20, "no product yet");
        // cameras on the LAN, as the wizard's connection page sets it (no powerline adapter here)
        var connection = G.MainForm.NetworkConnectionType;
        p.Ui(() => G.MainForm.NetworkConnectionType = CMainForm.NetworkConnectionTypes.NonHomePlug);
        const string secret = "Secret12";
        try
        {
            // unpaid: the protections stay off, the new password reaches the cameras
            bool protectionsOffered = true;
            ChangePassword(null, secret, d => protectionsOffered = F<CheckBox>(d, "m_CheckBox_SetupOptions").Enabled);
            Assert.False(protectionsOffered);
            ProgramFixture.Wait(() => G.Password.bUsingPrivatePassword, 30, "the private password");
            ProgramFixture.Wait(() => CameraTakes(HardwareTests.Ready(HardwareTests.FrontDoor), secret), 90, "the camera on the new password");
            Assert.False(CameraTakes(HardwareTests.Ready(HardwareTests.FrontDoor), DefaultPassword));

            // paid: setup options protected; showing the setup window asks for the password
            s.Gateway.SetRegisteredProducts(s.SiteJid.BareJID, new ProductCollection<RegisteredProduct> { new RegisteredProduct { ProductId = Guid.NewGuid(), Name = "Platinum", DateExpires = DateTime.Now.AddDays(30) } });
            ProgramFixture.Wait(() => G.RemoteViewing.IsPlatinum, 20, "the product");
            ChangePassword(secret, secret, d => F<CheckBox>(d, "m_CheckBox_SetupOptions").Checked = true);
            Assert.True(G.Password.AccessControlObject.ProtectSetupOptions);
            p.Ui(() => G.SetupControls.Hide());
            G.Password.AccessControlObject.AutoAuthenticateTimer_Stop();
            G.MainForm.BeginInvoke(new Action(() => G.SetupControls.ShowFormRequest()));
            Form ask = Shown("CTextEntryDialog");
            p.Ui(() => { ((CTextEntryDialog)ask).SetText(secret); F<Button>(ask, "m_Button2").PerformClick(); });
            ProgramFixture.Wait(() => p.Ui(() => G.SetupControls.Visible), 30, "the setup window after the password");

            // unpaid again: the protections go back to the free settings
            s.Gateway.SetRegisteredProducts(s.SiteJid.BareJID, new ProductCollection<RegisteredProduct>());
            ProgramFixture.Wait(() => !G.Password.AccessControlObject.ProtectSetupOptions, 20, "the free settings");
        }
        finally
        {
            if (G.RemoteViewing.IsPlatinum) s.Gateway.SetRegisteredProducts(s.SiteJid.BareJID, new ProductCollection<RegisteredProduct>());
            // reset: the old password and empty new ones bring back the default (its warning is answered OK)
            if (G.Password.bUsingPrivatePassword) ChangePassword(secret, "");
            ProgramFixture.Wait(() => G.Password.bPasswordIsDefault, 30, "the default password");
            ProgramFixture.Wait(() => CameraTakes(HardwareTests.Ready(HardwareTests.FrontDoor), DefaultPassword), 90, "the camera on the default password");
            p.Ui(() => { G.SetupControls.Hide(); G.MainForm.NetworkConnectionType = connection; });
        }
    }
}
