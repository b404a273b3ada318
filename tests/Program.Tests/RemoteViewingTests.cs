// Remote viewing, through the program's own classes, against prosody (stubs/prosody), the gateway
// stand-in (stubs/Gateway, started here and stopped at the end: one gateway component at a time) and the
// web-service stand-in (stubs/WebService, on the program's configured loopback port). A remote viewer is a
// second XMPP client (a Coversant Session) that sends its requests to the site's full JID.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core;
using Coversant.SoapBox.Core.IQ;
using Syriren.Core.Interfaces;
using Syriren.Core.Types;
using Syriren.Core.Types.Products;
using Syriren.Core.Types.RemoteViewing;
using Syriren.Core.Types.VideoSearch;
using Syriren.XMPP.Coversant2007.Packets.RemoteViewing;
using SyriRen.Evrotec;
using SyriRen.Evrotec.RecordedVideo;
using SyriRen.Evrotec.RemoteServices.UPnP;
using SyriRen.Evrotec.RemoteServices.UPnPNATInterface;
using SyriRen.Evrotec.RemoteViewing;
using SyriRen.Evrotec.XMPP;
using Xunit;

/// <summary>Accounts in prosody, the gateway and web-service stand-ins, and a logged-in remote viewer.</summary>
public sealed class RemoteSite : IDisposable
{
    /// <summary>
    /// Both the site's and the viewer's accounts are created in prosody by the constructor; only
    /// the site account is also created on the web service.
    /// </summary>
    public const string Email = "site012@example.com", Password = "sitepass012", ViewerEmail = "viewer012@example.com", ViewerPassword = "viewerpass012";
    /// <summary>
    /// Started in the constructor and disposed in Dispose; tests also read and set its per-site
    /// data.
    /// </summary>
    public readonly Syriren.Stubs.Gateway.Gateway Gateway;
    /// <summary>
    /// The second XMPP client, logged in for the class's lifetime; Ask and the one-way messages go
    /// through it.
    /// </summary>
    public readonly Session Viewer;
    /// <summary>
    /// The web-service process, killed in Dispose if it is still running.
    /// </summary>
    private readonly Process _web;

    /// <summary>
    /// The steps run in dependency order: the accounts exist before anyone logs in, the gateway
    /// component is up before the site registers, and the web service answers before the SOAP
    /// account call.
    /// </summary>
    public RemoteSite()
    {
        string dir = Path.GetDirectoryName(typeof(RemoteSite).Assembly.Location);
        while (!File.Exists(Path.Combine(dir, "stubs/prosody/start.sh"))) dir = Path.GetDirectoryName(dir);
        // Runs the script with each account as email:password and blocks until it exits.
        using (Process p = Process.Start(new ProcessStartInfo("bash", Path.Combine(dir, "stubs/prosody/start.sh") + " " + Email + ":" + Password + " " + ViewerEmail + ":" + ViewerPassword) { UseShellExecute = false }))
            p.WaitForExit();
        // The gateway component joins on port 5347 under the name gateway.localhost, with the
        // shared secret taken from SYRIREN_GATEWAY_SECRET when that variable is set.
        Gateway = new Syriren.Stubs.Gateway.Gateway("gateway.localhost", "127.0.0.1", 5347, Environment.GetEnvironmentVariable("SYRIREN_GATEWAY_SECRET") ?? "gateway-secret");
        Gateway.Start();
        // The configuration is read afresh so that AppSettings gives the program's wsUrl, whose
        // port the web service is then started on.
        ProgramFixture.UseProgramConfig();
        string here = Path.GetDirectoryName(typeof(RemoteSite).Assembly.Location), wsUrl = System.Configuration.ConfigurationManager.AppSettings["wsUrl"];
        int port = new Uri(wsUrl).Port;
        // Standard output is redirected so that its first line can be awaited.
        _web = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(here, "WebService.exe") + "\" --port " + port) { UseShellExecute = false, RedirectStandardOutput = true });
        // Blocks until the service writes its first line, taken as the sign that it listens before
        // the SOAP calls below.
        _web.StandardOutput.ReadLine();
        // the same account on the company's web site
        Soap(wsUrl, "CreateUserAccount", "<ticket>" + Soap(wsUrl, "RequestAuthTicket", "") + "</ticket><username>" + Email + "</username><password>" + Password + "</password>");
        // The login completes synchronously by passing BeginLogin's result straight to EndLogin;
        // the email is escaped because an '@' cannot stand in a JID node.
        Viewer = Session.EndLogin(Session.BeginLogin(JabberID.EscapeNode(ViewerEmail), ViewerPassword, "viewer", true, new ConnectionOptions("localhost", 5222), null, null));
        // The viewer session gets the packet types of the remote-viewing packet assembly, so the
        // replies that Ask checks with Assert.IsType can arrive as those types.
        AssemblyPacketScanner.BuildPriorityTrees(typeof(CameraGetSettingsPacket).Assembly, Viewer);
    }

    /// <summary>Logs the site in as the user does: credentials as the wizard stores them, then Connect on the Online settings tab.</summary>
    public static void LogIn(ProgramFixture p, string password = Password)
    {
        // A login already under way is waited out first, so the status checked next is settled.
        ProgramFixture.Wait(() => G.RemoteViewing.LoginStatus != LoginStatus.LoginInProgress, 60, "a login in progress");
        // Already logged in with this password: nothing to do. A different password forces a
        // disconnect and a new login.
        if (G.RemoteViewing.LoginStatus == LoginStatus.LoggedIn && G.RemoteViewing.Password == password) return;
        p.Ui(() =>
        {
            // Disconnect, new credentials, then Connect, all in one UI callback so no other UI
            // work runs between them; the handlers get a null sender.
            RemoteViewingTests.Call(G.SetupControls, "SyriRenOnlineDisconnectButton_Click", null, EventArgs.Empty);
            G.RemoteViewing.SiteName = "Home";
            G.RemoteViewing.UserName = Email;
            G.RemoteViewing.Password = password;
            RemoteViewingTests.Call(G.SetupControls, "SyriRenOnlineConnectButton_Click", null, EventArgs.Empty);
        });
        // Connect returns before the login ends, so the status is polled for up to 60 seconds.
        ProgramFixture.Wait(() => G.RemoteViewing.LoginStatus == LoginStatus.LoggedIn, 60, "remote viewing logged in");
    }

    /// <summary>
    /// Wraps args, inserted as raw XML and not escaped, in a SOAP 1.1 envelope for the named
    /// method, posts it, and returns the text of the method's Result element; First throws
    /// InvalidOperationException when the answer has none.
    /// </summary>
    private static string Soap(string url, string method, string args)
    {
        using (WebClient c = new WebClient())
        {
            c.Headers["Content-Type"] = "text/xml; charset=utf-8";
            string answer = c.UploadString(url, "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><" + method
                + " xmlns=\"http://www.selnevik.com/schemas/werksservice/\">" + args + "</" + method + "></soap:Body></soap:Envelope>");
            return System.Xml.Linq.XDocument.Parse(answer).Descendants().First(e => e.Name.LocalName == method + "Result").Value;
        }
    }

    /// <summary>
    /// The full JID, with the site GUID in the resource, so each request reaches this program's own
    /// connection rather than just the account.
    /// </summary>
    public JabberID SiteJid { get { return new JabberID(JabberID.EscapeNode(Email) + "@localhost/CommandCenter/" + G.GetSiteGuid()); } }

    /// <summary>
    /// The disconnect runs on the UI thread; the finally block still closes the viewer, the gateway
    /// and the web service when it throws, and the process is killed only if it has not already
    /// exited before being waited on.
    /// </summary>
    public void Dispose()
    {
        try { G.MainForm.Invoke(new Action(() => RemoteViewingTests.Call(G.SetupControls, "SyriRenOnlineDisconnectButton_Click", null, EventArgs.Empty))); }
        finally
        {
            Viewer.CloseStream();
            Viewer.Dispose();
            Gateway.Dispose();
            if (!_web.HasExited) _web.Kill();
            _web.WaitForExit();
        }
    }
}

/// <summary>
/// IClassFixture makes one RemoteSite shared by all tests in this class; RemoteSite reads program
/// state through G, so it depends on the program the collection's ProgramFixture started.
/// </summary>
[Collection("Program")]
public class RemoteViewingTests : IClassFixture<RemoteSite>
{
    private const string FrontDoor = HardwareTests.FrontDoor;
    private readonly ProgramFixture p;
    private readonly RemoteSite s;
    public RemoteViewingTests(ProgramFixture p, RemoteSite s) { this.p = p; this.s = s; }

    /// <summary>
    /// Invokes an instance method by name, public or not; exceptions from the method come back
    /// wrapped in TargetInvocationException. Methods that touch controls are called through p.Ui or
    /// BeginInvoke.
    /// </summary>
    public static object Call(object target, string method, params object[] args)
    {
        return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(target, args);
    }

    /// <summary>
    /// Unlike the field reader of the main-window tests, this finds only non-public fields.
    /// </summary>
    private static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
    }

    private void LogIn(string password = RemoteSite.Password) { RemoteSite.LogIn(p, password); }

    /// <summary>
    /// Logs in first (a no-op when already logged in with the default password), addresses the IQ
    /// to the site's full JID and waits for the reply; Assert.IsType fails the test when the reply
    /// is of another type.
    /// </summary>
    private T Ask<T>(IQPacket request) where T : Packet
    {
        LogIn();
        request.To = s.SiteJid;
        return Assert.IsType<T>(s.Viewer.Send(request));
    }

    [Fact]
    public void EnablingInSettingsLogsInRegistersSiteAndCamerasAndShowsState()
    {
        LogIn();
        // The gateway files the site under its full JID, with the name given at login.
        Syriren.Stubs.Gateway.Gateway.Site site = s.Gateway.FindSite(s.SiteJid.ToString());
        Assert.NotNull(site);
        Assert.Equal("Home", site.Name);
        // Cameras register after the login, so their count is polled.
        ProgramFixture.Wait(() => site.Cameras.Count == 2, 60, "both cameras registered");
        Assert.Contains(new MacAddress(FrontDoor), site.Cameras.Keys);
        ProgramFixture.Wait(() => G.RemoteViewing.CurrentStorageSpace != null, 20, "storage space from the gateway");
        // No product is registered at this point, so the storage space from the gateway totals
        // zero bytes and the site is not platinum.
        Assert.Equal(0, G.RemoteViewing.CurrentStorageSpace.TotalBytes);
        Assert.False(G.RemoteViewing.IsPlatinum);
        // The status label changes after login, so its text is polled up to 10 seconds.
        ProgramFixture.Wait(() => p.Ui(() => Field<Label>(G.SetupControls, "m_LinkLabel_RVStatus").Text).StartsWith("Connected"), 10, "status shown");
        Assert.Equal(RemoteSite.Email, p.Ui(() => Field<LinkLabel>(G.SetupControls, "SyriRenOnlineUserNameLinkLabel").Text));
        // while a modal message box of the program's is up (the fixture answers it), Mono disables the other windows
        ProgramFixture.Wait(() => p.Ui(() => Field<Button>(G.SetupControls, "SyriRenOnlineDisconnectButton").Enabled), 10, "the Disconnect button enabled");
    }

    [Fact]
    public void ChangedCredentialsPromptForNewOnesAndABadPasswordIsShownThere()
    {
        LogIn();
        // A one-way message telling the site its credentials changed; the site reacts by opening
        // the prompt, which is polled for.
        s.Viewer.SendAndForget(new UserCredentialsChangedMessagePacket { UserName = RemoteSite.Email, To = s.SiteJid });
        PromptForNewOnlineCredentialsForm prompt = null;
        ProgramFixture.Wait(() => (prompt = p.Ui(() => Application.OpenForms.OfType<PromptForNewOnlineCredentialsForm>().FirstOrDefault())) != null, 20, "credentials prompt");
        try
        {
            Assert.Equal(RemoteSite.Email, p.Ui(() => Field<TextBox>(prompt, "UsernameTextBox").Text));
            // A wrong password is entered and Reconnect pressed, as a user would.
            p.Ui(() => { Field<TextBox>(prompt, "PasswordTextBox").Text = "wrongpass"; Call(prompt, "ReconnectButton_Click", null, EventArgs.Empty); });
            ProgramFixture.Wait(() => p.Ui(() => Field<Label>(prompt, "ErrorLabel").Visible), 40, "the refusal shown on the prompt");
            // The refusal is recorded as a Deny response.
            Assert.Equal(ResponseType.Deny, G.RemoteViewing.LastResponseType);
            // The second attempt starts only after the refused login has ended, so the LoggedIn
            // awaited next can only come from it.
            ProgramFixture.Wait(() => G.RemoteViewing.LoginStatus == LoginStatus.NotLoggedIn, 20, "the refused login ended");
            p.Ui(() => { Field<TextBox>(prompt, "PasswordTextBox").Text = RemoteSite.Password; Call(prompt, "ReconnectButton_Click", null, EventArgs.Empty); });
            ProgramFixture.Wait(() => G.RemoteViewing.LoginStatus == LoginStatus.LoggedIn, 40, "logged in again");
        }
        finally { p.Ui(() => { if (!prompt.IsDisposed) prompt.Close(); }); }
    }

    [Fact]
    public void OnlineSetupWizardRefusesAWrongPasswordForTheExistingAccountAndTakesTheRightOne()
    {
        LogIn();
        // The setup tests' wizard helpers (WaitPage, Next, Frw) drive the pages here.
        SetupTests wizard = new SetupTests(p);
        // Mono's System.Web takes over the configuration when the first SOAP proxy is made: make one, then the program's .config again.
        ((IDisposable)Activator.CreateInstance(Type.GetType("SyriRen.Evrotec.RemoteServices.com.selnevik.services_3.EvrotecService.EvrotecService30, SyriRen.Evrotec.RemoteServices"))).Dispose();
        ProgramFixture.UseProgramConfig();
        // The settings window is shown on its Online tab, where the user-name link lives.
        p.Ui(() => { G.SetupControls.ShowFormRequest(); G.SetupControls.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Online); });
        // Posted rather than invoked, so the test thread is not held while the handler runs; the
        // wizard it opens is found and driven from here.
        G.SetupControls.BeginInvoke(new Action(() => Call(G.SetupControls, "SyriRenOnlineUserNameLinkLabel_LinkClicked", null, null)));
        SyriRen.Evrotec.SetupWizard.CSetupWizardForm rv = null;
        ProgramFixture.Wait(() => (rv = p.Ui(() => Application.OpenForms.OfType<SyriRen.Evrotec.SetupWizard.CSetupWizardForm>().FirstOrDefault(f => f.Visible))) != null, 20, "the online setup wizard");
        wizard.WaitPage(rv, "m_wpSetupRemoteViewing");
        // The existing-account choice is made before Next leaves the remote-viewing page.
        p.Ui(() => Field<RadioButton>(rv, "m_RadioButton_RVUseExistingAccount").Checked = true);
        wizard.Next(rv, "remote viewing");
        wizard.WaitPage(rv, "m_wpRVUseExistingAccount");
        p.Ui(() =>
        {
            Field<TextBox>(rv, "m_TextBox_RV_ExistingAcct_EmailAddress").Text = RemoteSite.Email;
            Field<TextBox>(rv, "m_TextBox_RV_ExistingAcct_Password").Text = "wrongpass";
            Field<TextBox>(rv, "m_TextBox_RV_ExistingAcct_SiteName").Text = "Home";
        });
        wizard.Next(rv, "existing account, wrong password");
        // The refusal shows as the problem tooltip with the localized invalid-parameters title,
        // and the page stays where it was.
        ProgramFixture.Wait(() => p.Ui(() => Field<ToolTip>(rv, "m_ToolTip_Problem").ToolTipTitle) == SetupTests.Frw("FRW_InvalidAccountParameters_Title"), 20, "the refusal on the page");
        wizard.WaitPage(rv, "m_wpRVUseExistingAccount");
        // Only the password is corrected; email and site name stay as entered before.
        p.Ui(() => Field<TextBox>(rv, "m_TextBox_RV_ExistingAcct_Password").Text = RemoteSite.Password);
        wizard.Next(rv, "existing account, right password");
        wizard.WaitPage(rv, "m_wpFinish");
        wizard.Next(rv, "finish");
        ProgramFixture.Wait(() => !p.Ui(() => rv.Visible), 10, "the online wizard to close");
        // Both status and stored password are checked, so the login must be the one made with the
        // account the wizard took.
        ProgramFixture.Wait(() => G.RemoteViewing.LoginStatus == LoginStatus.LoggedIn && G.RemoteViewing.Password == RemoteSite.Password, 60, "logged in with the account");
    }

    [Fact]
    public void ViewerReadsAndSetsCameraSettings()
    {
        CCamera cam = G.CameraMgr.MacAddress2Camera(FrontDoor);
        // The assigned name is kept to put back in the finally block.
        string name = cam.strAssignedName;
        CameraGetSettingsResultResponse got = Ask<CameraGetSettingsResultResponse>(new CameraGetSettingsPacket { Mac = new MacAddress(FrontDoor) });
        Assert.Equal(cam.strCamNameNotNullOrEmpty, got.Name);
        // The allowed frame rates are key-value pairs; the test only requires one whose key is "15
        // fps".
        Assert.Contains(got.AllowedFrameRates, r => r.Key == "15 fps");
        CameraSetSettingsPacket set = new CameraSetSettingsPacket();
        // Every property of the three interfaces is copied from the reply, so the set request
        // carries the camera's current settings and only the name differs.
        foreach (PropertyInfo prop in new[] { typeof(ICamera), typeof(IRegisterCamera), typeof(Syriren.Core.Interfaces.Device.IDevice) }.SelectMany(t => t.GetProperties()))
            prop.SetValue(set, prop.GetValue(got));
        set.Name = "Porch";
        try
        {
            Ask<CameraSetSettingsResultResponse>(set);
            // The new name has reached the camera object by the time the set reply comes back.
            Assert.Equal("Porch", cam.strAssignedName);
        }
        finally { set.Name = name; Ask<CameraSetSettingsResultResponse>(set); }
        // Sent directly, not through Ask, with a MAC of no camera here: the site answers
        // item-not-found, which Send raises as an exception.
        Assert.Throws<ItemNotFoundPacketException>(() => s.Viewer.Send(new CameraGetSettingsPacket { Mac = new MacAddress("00-12-AB-00-99-99"), To = s.SiteJid }));
    }

    [Fact]
    public void ViewerSearchesTheSitesCameras()
    {
        // One latest video is asked per camera; the test checks only the camera names.
        VideoSearchCamerasResultPacket found = Ask<VideoSearchCamerasResultPacket>(new VideoSearchCamerasGetPacket { LatestVideoRequestCount = 1 });
        // Both sides are sorted, so the order of the cameras in the reply does not matter.
        Assert.Equal(new[] { FrontDoor, HardwareTests.Garage }.Select(m => G.CameraMgr.MacAddress2Camera(m).strCamNameNotNullOrEmpty).OrderBy(n => n),
            found.Cameras.Select(c => c.Name).OrderBy(n => n));
    }

    [Fact]
    public void ViewerStartsALiveStreamAndEndsIt()
    {
        // A push stream to an RTMP URL on loopback; the stream name and URL are what the end
        // request quotes later.
        VideoRequestGetPacket request = new VideoRequestGetPacket { StreamName = "live12", Url = new Uri("rtmp://127.0.0.1/live"), RequestIP = IPAddress.Loopback, Stream = StreamType.Push, Width = 320, Height = 240, FrameRate = 10, DataRate = 300 };
        request.Sources = new List<Syriren.Core.Interfaces.RemoteViewing.IVideoSource>();
        // One source: the front-door camera's live picture.
        request.Sources.Add(new VideoSource { StreamFunction = StreamFunctionType.SingleCamera, CameraMac = new MacAddress(FrontDoor) });
        Assert.Equal(StateCodes.Success, Ask<VideoRequestResultResponse>(request).State);
        // While the stream runs, the site reports a push stream.
        Assert.Equal(StreamType.Push, G.RemoteViewing.StreamingStatus);
        // Ending it by the same name and URL brings the status back to None.
        Ask<EndVideoStreamResultResponse>(new EndVideoStreamGetPacket { StreamName = "live12", Url = request.Url });
        Assert.Equal(StreamType.None, G.RemoteViewing.StreamingStatus);
    }

    /// <summary>Records segments on the camera (panic recording) until it has the given number.</summary>
    private void RecordSegments(CCamera cam, int count)
    {
        // Each round panic-records for a little over two seconds and waits until a segment has
        // been added and recording has stopped; rounds repeat until the count is reached, and none
        // run if the camera already has enough.
        while (cam.VideoSegments.Count < count)
        {
            int before = cam.VideoSegments.Count;
            // Panic recording is asked for 30 seconds but stopped after 2.
            p.Ui(() => G.CameraMgr.PanicRecordMode_AddTime(30));
            ProgramFixture.Wait(() => cam.bRecordingActive, 20, "recording started");
            System.Threading.Thread.Sleep(2000);
            p.Ui(() => G.CameraMgr.PanicRecordMode_Stop());
            ProgramFixture.Wait(() => cam.VideoSegments.Count > before && !cam.bRecordingActive, 30, "a recorded segment");
        }
    }

    [Fact]
    public void ViewerEndsAPlaybackStreamOfARecordedVideo()
    {
        CCamera cam = G.CameraMgr.MacAddress2Camera(FrontDoor);
        RecordSegments(cam, 1);
        VideoRequestGetPacket request = new VideoRequestGetPacket { StreamName = "playback12", Url = new Uri("rtmp://127.0.0.1/live"), RequestIP = IPAddress.Loopback, Stream = StreamType.Push, Width = 320, Height = 240, FrameRate = 10, DataRate = 300 };
        request.Sources = new List<Syriren.Core.Interfaces.RemoteViewing.IVideoSource>();
        // The source names a recorded file: the video id of the camera's latest segment.
        request.Sources.Add(new VideoSource { StreamFunction = StreamFunctionType.PlaybackMulti, CameraMac = new MacAddress(FrontDoor), File = cam.VideoSegments.VideoIdFromVideoSegment(cam.VideoSegments.FindLatest()) });
        Assert.Equal(StateCodes.Success, Ask<VideoRequestResultResponse>(request).State);
        Assert.Equal(StreamType.Push, G.RemoteViewing.StreamingStatus);
        // The stream is left running 1.5 seconds, so the duration in the end reply must be at
        // least one second.
        System.Threading.Thread.Sleep(1500);
        // the playback stream itself is stopped: it answers the seconds it ran
        EndVideoStreamResultResponse ended = Ask<EndVideoStreamResultResponse>(new EndVideoStreamGetPacket { StreamName = "playback12", Url = request.Url });
        Assert.True(ended.DurationValid);
        Assert.True(ended.Duration >= TimeSpan.FromSeconds(1));
        Assert.Equal(StreamType.None, G.RemoteViewing.StreamingStatus);
    }

    [Fact]
    public void ViewerPagesThroughTheVideosForwardAndBack()
    {
        // Two segments are needed so that two pages of one item each can differ.
        RecordSegments(G.CameraMgr.MacAddress2Camera(FrontDoor), 2);
        // Builds a query for the front-door camera's videos, one result per page, asking only the
        // start time; the caller sets the paging on the result set, and Single requires exactly
        // one item back.
        Func<Action<VideoSearchResultSet>, string> page = set =>
        {
            VideoSearchQueryGetPacket query = new VideoSearchQueryGetPacket();
            query.ResultSet.Max = 1;
            set(query.ResultSet);
            query.ResultFields.AddNewNameOnlyField(FieldName.StartTime);
            query.CriteriaFields.AddNew(FieldName.CameraMacAddress).Values.Add(FrontDoor);
            return Ask<VideoSearchQueryResultPacket>(query).ResultItems.Single().Id;
        };
        // Pages by index: item 0 and item 1.
        string first = page(r => r.Index = 0), second = page(r => r.Index = 1);
        Assert.NotEqual(first, second);
        // Paging by reference must agree with paging by index: after the first comes the second,
        // and before the second comes the first.
        Assert.Equal(second, page(r => r.After = first));
        Assert.Equal(first, page(r => r.Before = second));
    }

    [Fact]
    public void ViewerReadsAndSetsTheAlertsMode()
    {
        // The scheduler's mode is saved and restored in the finally block.
        SyriRen.Evrotec.Scheduler.UserAssignedAlertsMode before = G.Scheduler.UserAssignedAlertsMode;
        AlertsModeGetResultPacket got = Ask<AlertsModeGetResultPacket>(new AlertsModeGetPacket());
        // The site reports DoNothing as the active mode and offers a manual arm or disarm mode.
        Assert.Equal("DoNothing", got.ActiveAlertsMode);
        Assert.Contains(got.AlertsModes, m => m.Value == "Arm_Manual" || m.Value == "Disarm_Manual");
        string log = Path.Combine(G.GetSettingsPerApplicationFolder(), "SyriRen Event Log.txt");
        // Only what is appended to the event log after this length is searched.
        long logLength = new FileInfo(log).Length;
        try
        {
            // armed, then (no camera has alerts set up) the main window's status update drops the manual arming again
            Ask<AlertsModeSetResultPacket>(new AlertsModeSetPacket { ActiveAlertsMode = "Arm_Manual" });
            ProgramFixture.Wait(() =>
            {
                // FileShare.ReadWrite lets the log be opened while it is open for writing
                // elsewhere; reading starts at the saved length.
                using (FileStream f = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    f.Seek(logLength, SeekOrigin.Begin);
                    return new StreamReader(f).ReadToEnd().Contains("to ManuallyArmed");
                }
            }, 10, "the arming in the log");
            // The same mode in lower case is refused as not acceptable, so mode names are matched
            // case-sensitively.
            Assert.Throws<NotAcceptablePacketException>(() => s.Viewer.Send(new AlertsModeSetPacket { ActiveAlertsMode = "arm_manual", To = s.SiteJid }));
        }
        finally { p.Ui(() => G.Scheduler.UserAssignedAlertsMode = before); }
    }

    [Fact]
    public void DeletedVideosMessageRefreshesStoredVideosAndStorage()
    {
        LogIn();
        bool changed = false;
        // The handler only sets a flag, which the test polls.
        EventHandler<VideoCollectionEventArgs> onChange = (o, e) => changed = true;
        G.RemoteViewing.OnStoredVideosChange += onChange;
        try
        {
            DeletedVideosMessagePacket message = new DeletedVideosMessagePacket { To = s.SiteJid };
            // One deleted file, named by its id.
            message.Files.Add(new VideoFile { Id = "v1" });
            s.Viewer.SendAndForget(message);
            ProgramFixture.Wait(() => changed, 20, "stored videos refreshed from the gateway");
            // After the refresh from the gateway the site holds no stored videos.
            Assert.Empty(G.RemoteViewing.StoredVideos);
        }
        finally { G.RemoteViewing.OnStoredVideosChange -= onChange; }
    }

    [Fact]
    public void RegisteredProductCacheIsWrittenAndReadBack()
    {
        LogIn();
        // The cache file in the per-application settings folder appears some time after login.
        string cache = Path.Combine(G.GetSettingsPerApplicationFolder(), "SyriRen.wccopl");
        ProgramFixture.Wait(() => File.Exists(cache), 10, "product cache written");
        // Reading the cache back succeeds, and the list holds no products, as none are registered
        // with the gateway.
        Assert.True((bool)Call(G.RemoteViewing, "LoadCachedProductList"));
        Assert.Empty(G.RemoteViewing.RegisteredProducts);
    }

    [Fact]
    public void RouterPortMappingIsShownInTheRouterInfoForm()
    {
        // the simulated router is plugged in: the NAT library searches anew
        WiUPnPNATInterface.WiUPnPNATStop();
        // The NAT library is stopped before the variable changes and started after it, so Init
        // reads the new router description.
        Environment.SetEnvironmentVariable("WIUPNPNAT_ROUTER", "Acme|R-1|100|Acme router|1.2|127.0.0.1|198.51.100.7");
        WiUPnPNATInterface.Init();
        // The router-info form is made and shown on the UI thread, owned by the main window.
        RemoteViewingRouterInfoForm form = p.Ui(() => { var f = new RemoteViewingRouterInfoForm(); f.Show(G.MainForm); return f; });
        try
        {
            ListView list = Field<ListView>(form, "m_ListView_RouterInfo");
            // The form fills its list while the port opens, so both are polled for up to 30
            // seconds.
            ProgramFixture.Wait(() => CUPnP_NAT.iOpenPort != 0 && p.Ui(() => list.Items.Count > 1), 30, "router test result");
            // The opened port is the first of remote viewing's video port range.
            Assert.Equal(G.RemoteViewing.RemoteViewingVideoPortAutoStart, CUPnP_NAT.iOpenPort);
            // All subitem texts are joined into one string, in which "Acme" from the router
            // description and the open port must appear.
            string shown = p.Ui(() => string.Join("\n", list.Items.Cast<ListViewItem>().SelectMany(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>()).Select(i => i.Text)));
            Assert.Contains("Acme", shown);
            Assert.Contains(CUPnP_NAT.iOpenPort.ToString(), shown);
        }
        finally
        {
            // The OK button closes the form, and the NAT library is restarted with the variable
            // cleared.
            p.Ui(() => Call(form, "FormOKButton_Click", null, EventArgs.Empty));
            WiUPnPNATInterface.WiUPnPNATStop();
            Environment.SetEnvironmentVariable("WIUPNPNAT_ROUTER", null);
            WiUPnPNATInterface.Init();
        }
    }

    [Fact]
    public void RouterTestClosedWhileAnotherPortOpeningRunsLeavesRemoteViewingsPortMapped()
    {
        LogIn();
        WiUPnPNATInterface.WiUPnPNATStop();
        Environment.SetEnvironmentVariable("WIUPNPNAT_ROUTER", "Acme|R-1|100|Acme router|1.2|127.0.0.1|198.51.100.7");
        WiUPnPNATInterface.Init();
        try
        {
            // remote viewing's own mapping, then another opening that is still running when the test's form is closed
            Assert.True(G.RemoteViewing.EnableUPnPNAT);
            // Remote viewing's video port range is mapped directly.
            Assert.Equal(CUPnP_NAT.ReturnValue.Success, CUPnP_NAT.OpenPortOnUPNPNAT(G.RemoteViewing.RemoteViewingVideoPortAutoStart, G.RemoteViewing.RemoteViewingVideoPortAutoEnd));
            // Marks another port opening as still under way.
            WiUPnPNATInterface.bPortIsOpening = true;
            // The form is shown and closed at once through its OK button; the using block disposes
            // it on the UI thread.
            p.Ui(() => { using (var f = new RemoteViewingRouterInfoForm()) { f.Show(G.MainForm); Call(f, "FormOKButton_Click", null, EventArgs.Empty); } });
            // Closing the form leaves no port recorded as open.
            Assert.Equal(0, CUPnP_NAT.iOpenPort);
            WiUPnPNATInterface.bPortIsOpening = false;
            // Once the other opening is marked finished, remote viewing's own port must be mapped
            // again within 10 seconds.
            ProgramFixture.Wait(() => CUPnP_NAT.iOpenPort == G.RemoteViewing.RemoteViewingVideoPortAutoStart, 10, "remote viewing's port mapped again");
        }
        finally
        {
            WiUPnPNATInterface.bPortIsOpening = false;
            WiUPnPNATInterface.WiUPnPNATStop();
            Environment.SetEnvironmentVariable("WIUPNPNAT_ROUTER", null);
            WiUPnPNATInterface.Init();
        }
    }

    [Fact]
    public void VideoUploadIsRefusedUnpaidAndPostedWithAProduct()
    {
        LogIn();
        CCamera cam = G.CameraMgr.MacAddress2Camera(FrontDoor);
        // A single recording round, as in RecordSegments, only when the camera has no segment yet.
        if (cam.VideoSegments.Count == 0)
        {
            p.Ui(() => G.CameraMgr.PanicRecordMode_AddTime(30));
            System.Threading.Thread.Sleep(2000);
            p.Ui(() => G.CameraMgr.PanicRecordMode_Stop());
            ProgramFixture.Wait(() => cam.VideoSegments.Count > 0, 30, "a recorded segment");
        }
        VideoSegment segment = cam.VideoSegments.FindLatest();
        // A new right-click menu is built on each call, so the upload item's Enabled reflects the
        // paid state at that moment; the item is found by its Tag.
        Func<MenuItem> uploadItem = () => p.Ui(() =>
        {
            CRightClickMenu_PB menu = new CRightClickMenu_PB(cam.s8CameraNumber, true, cam.VideoSegments, segment);
            MenuItem item = Field<ContextMenu>(menu, "m_popUpMenu").MenuItems.Cast<MenuItem>().First(i => i.Tag != null && i.Tag.ToString() == "ProtectAndUploadVideoSegment");
            return item;
        });
        Assert.False(uploadItem().Enabled, "upload offered unpaid");

        ProductCollection<RegisteredProduct> paid = new ProductCollection<RegisteredProduct>();
        paid.Add(new RegisteredProduct { ProductId = Guid.NewGuid(), Name = "Storage", DateExpires = DateTime.Now.AddDays(30) });
        // A 30-day storage product with a limit of 1L << 30 bytes, that is 1,073,741,824.
        paid[0].ProductLimits.Add(new ProductLimit { LimitTypeId = ProductLimitType.Storage, Unit = 1L << 30, UnitId = UnitType.Bytes });
        // The gateway pushes the product list for the site's bare JID.
        s.Gateway.SetRegisteredProducts(s.SiteJid.BareJID, paid);
        try
        {
            // IsPlatinum becomes true once the site has the product.
            ProgramFixture.Wait(() => G.RemoteViewing.IsPlatinum, 20, "the product from the gateway");
            MenuItem item = uploadItem();
            Assert.True(item.Enabled);
            // The upload goes through a SOAP proxy, so the program's configuration is read afresh
            // just before it.
            ProgramFixture.UseProgramConfig();
            // PerformClick on the UI thread runs the menu item's handler, which opens the upload
            // form.
            p.Ui(() => item.PerformClick());
            RemoteVideoUploadProgressForm form = null;
            ProgramFixture.Wait(() => (form = p.Ui(() => Application.OpenForms.OfType<RemoteVideoUploadProgressForm>().FirstOrDefault())) != null, 10, "upload form");
            TextBox error = Field<TextBox>(form, "ErrorMessageTextBox");
            // The error box becomes visible once the web service answers, within 60 seconds.
            ProgramFixture.Wait(() => p.Ui(() => error.Visible), 60, "the web site's answer");
            // the web-service stand-in answers unpaid: it received the upload and refuses it for want of quota
            Assert.Contains("exceeds the online storage quota", p.Ui(() => error.Text));
            p.Ui(() => form.Close());
        }
        finally
        {
            // The products are withdrawn even on failure, and the wait makes sure the site is
            // unpaid again for the later tests.
            s.Gateway.SetRegisteredProducts(s.SiteJid.BareJID, new ProductCollection<RegisteredProduct>());
            ProgramFixture.Wait(() => !G.RemoteViewing.IsPlatinum, 20, "products withdrawn");
        }
    }
}
