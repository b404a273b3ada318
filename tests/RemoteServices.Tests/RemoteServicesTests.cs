/*
 * Checks the remote-account web-service adapter and the router port-mapping code against a web
 * service that runs as a child process, reading each result from the events the adapter raises. A
 * class fixture writes the service URLs into configuration, starts the service on a free loopback
 * port and waits for its first output line, then enables the router mapping interface once for the
 * whole class. Each asynchronous account call is wrapped in Await, which blocks until
 * CreateAccountEvent fires. The one test that stops the service restarts it in finally, so the
 * other tests still find it running.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SyriRen.Evrotec.RemoteServices;
using SyriRen.Evrotec.RemoteServices.UPnP;
using SyriRen.Evrotec.RemoteServices.UPnPNATInterface;
using SyriRen.Evrotec.RemoteServices.com.selnevik.services_3.EvrotecService;
using Xunit;

public sealed class WebServiceFixture : IDisposable
{
    /// <summary>
    /// Chosen once per fixture, so a Start after Stop listens on the same port the written
    /// configuration already names.
    /// </summary>
    readonly int _port = FreePort();
    Process _process;

    public WebServiceFixture()
    {
        // The URLs are written before any proxy exists, because configuration is read once a proxy
        // is created; a later write would not be seen.
        WriteConfig("http://127.0.0.1:" + _port + "/");
        Start();
        // The simulated router that the NAT stand-in finds (stubs/native/WiUPnPNAT.c).
        Environment.SetEnvironmentVariable("WIUPNPNAT_ROUTER", "Acme|R-1|100|Acme router|1.2|127.0.0.1|198.51.100.7");
        WiUPnPNATInterface.Init();
        WiUPnPNATInterface.bEnableUPnPNAT = true;
    }

    public void Start()
    {
        string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebService.exe");
        // UseShellExecute must be false for RedirectStandardOutput to work, and the redirected
        // output is what the next line reads.
        _process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" --port " + _port) { UseShellExecute = false, RedirectStandardOutput = true });
        // Blocks until the service prints its first line; a line that does not start with
        // "Listening", or null when the process exits silently, fails the fixture before any test
        // runs.
        Assert.StartsWith("Listening", _process.StandardOutput.ReadLine());
    }

    public void Stop()
    {
        // WaitForExit lets the killed process go fully away, so a following Start does not race
        // the old process for the port.
        _process.Kill();
        _process.WaitForExit();
        _process.Dispose();
    }

    public static int FreePort()
    {
        // Port 0 lets the operating system pick an unused port; the listener is stopped straight
        // away so the caller can bind that number itself.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>
    /// Writes the program's appSettings as its configuration file. The test host has no entry assembly, so once a
    /// web-service proxy exists Mono's System.Web configuration reads them from System.Web.dll.config in the base directory.
    /// </summary>
    static void WriteConfig(string serviceBaseUrl)
    {
        string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>" +
            "<add key=\"wsUrl\" value=\"" + serviceBaseUrl + "EvrotecService30.asmx\"/>" +
            "<add key=\"wsConnectionTestUrl\" value=\"" + serviceBaseUrl + "ConnectionTest.asmx\"/>" +
            "<add key=\"ServiceLoginUrl\" value=\"" + serviceBaseUrl + "Login\"/>" +
            "<add key=\"VideoUploadUrl\" value=\"" + serviceBaseUrl + "Upload\"/>" +
            "</appSettings></configuration>";
        File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "System.Web.dll.config"), xml);
        // The Mono.Runtime type exists only under Mono; on any other runtime the settings also go
        // into the test host's own configuration file, and RefreshSection makes
        // ConfigurationManager reread them rather than use a cached section.
        if (Type.GetType("Mono.Runtime") == null)
        {
            File.WriteAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, xml);
            ConfigurationManager.RefreshSection("appSettings");
        }
    }

    public void Dispose()
    {
        Stop();
    }
}

public class RemoteServicesTests : IClassFixture<WebServiceFixture>
{
    readonly WebServiceFixture _service;

    public RemoteServicesTests(WebServiceFixture service)
    {
        _service = service;
    }

    static RemoteAdapterWS NewAdapter()
    {
        return new RemoteAdapterWS("SelneVik", "NotAPassword", Guid.NewGuid(), 20570, 20599, 1, 0, 0, 0, "none");
    }

    /// <summary>
    /// The handler is attached before the call, so an event raised before the call returns is not
    /// lost; it is detached afterwards so a later event on the same adapter does not Set an event
    /// that is already disposed.
    /// </summary>
    static CreateAccountEventArgs Await(RemoteAdapterWS ws, Action call)
    {
        CreateAccountEventArgs result = null;
        using (ManualResetEvent done = new ManualResetEvent(false))
        {
            RemoteAdapterWS.CreateAccountEventHandler handler = (s, e) => { result = e; done.Set(); };
            ws.CreateAccountEvent += handler;
            call();
            Assert.True(done.WaitOne(20000), "no CreateAccountEvent");
            ws.CreateAccountEvent -= handler;
        }
        return result;
    }

    static RemoteAdapterWS WithTicket()
    {
        RemoteAdapterWS ws = NewAdapter();
        // The ticket result is not checked here; it only leaves the adapter in the state the
        // account calls follow.
        Await(ws, ws.GetAuthorizationTicket);
        return ws;
    }

    static string NewUser()
    {
        return Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
    }

    [Fact]
    public void AuthTicketIsGrantedForThePlaceholderSealedRequest()
    {
        RemoteAdapterWS ws = NewAdapter();
        CreateAccountEventArgs e = Await(ws, ws.GetAuthorizationTicket);
        Assert.Null(e.Error);
        Assert.Equal(CreateAccountEventArgs.EventTypes.GetTicketResult, e.EventType);
        Assert.Equal(AccountResponse.SUCCESS, e.Result);
    }

    [Fact]
    public void CreateAccount()
    {
        RemoteAdapterWS ws = WithTicket();
        string user = NewUser();
        CreateAccountEventArgs e = Await(ws, () => ws.CreateUserAccount("Ann", "Lee", user, "pw1", "q", "a", true, false, ""));
        Assert.Equal(CreateAccountEventArgs.EventTypes.CreateAccountResult, e.EventType);
        Assert.Equal(AccountResponse.SUCCESS, e.Result);
        // The same address a second time is refused with ALREADY_EXISTS.
        Assert.Equal(AccountResponse.ALREADY_EXISTS, Await(ws, () => ws.CreateUserAccount("Ann", "Lee", user, "pw1", "q", "a", true, false, "")).Result);
    }

    [Fact]
    public void AvailabilityAndValidityAnswerFromTheAccounts()
    {
        RemoteAdapterWS ws = WithTicket();
        string user = NewUser();
        // Availability answers SUCCESS while the account is free and ALREADY_EXISTS once it has
        // been created.
        Assert.Equal(AccountResponse.SUCCESS, Await(ws, () => ws.CheckAccountAvailability(user)).Result);
        Await(ws, () => ws.CreateUserAccount("Ann", "Lee", user, "pw1", "q", "a", true, false, ""));

        CreateAccountEventArgs taken = Await(ws, () => ws.CheckAccountAvailability(user));
        Assert.Equal(CreateAccountEventArgs.EventTypes.CheckIfAccountExistsResult, taken.EventType);
        Assert.Equal(AccountResponse.ALREADY_EXISTS, taken.Result);
        CreateAccountEventArgs valid = Await(ws, () => ws.CheckAccountValidity(user, "pw1"));
        Assert.Equal(CreateAccountEventArgs.EventTypes.CheckIfValidCredentialsResult, valid.EventType);
        Assert.Equal(AccountResponse.SUCCESS, valid.Result);
        // A wrong password is answered with INVALID_SITE_CONFIGURATION, not with a separate
        // credentials code.
        Assert.Equal(AccountResponse.INVALID_SITE_CONFIGURATION, Await(ws, () => ws.CheckAccountValidity(user, "wrong")).Result);
    }

    [Fact]
    public void CallWhileServiceIsDownReportsTheError()
    {
        RemoteAdapterWS ws = NewAdapter();
        bool accountEvent = false;
        // A failed call must be reported only through ExceptionEvent, so this flag has to stay
        // false.
        ws.CreateAccountEvent += (s, e) => accountEvent = true;
        _service.Stop();
        try
        {
            // The completion handler reads the failed call's Result, which throws: the adapter reports ExceptionEvent
            // (the wizard's "unable to contact server" path).
            using (ManualResetEvent failed = new ManualResetEvent(false))
            {
                ws.ExceptionEvent += (s, e) => failed.Set();
                ws.CheckAccountAvailability(NewUser());
                Assert.True(failed.WaitOne(20000), "no ExceptionEvent");
            }
            Assert.False(accountEvent);
        }
        finally
        {
            // Restarts on the same port even when an assertion above fails.
            _service.Start();
        }
    }

    [Fact]
    public void RouterPortMappingAddListRemove()
    {
        WiUPnPNATInterface.WiUPnPNATStart();
        string udn, host, routerIp, make, model, number, name;
        int major, minor;
        Assert.True(WiUPnPNATInterface.WiUPnPNATGetSelectedRouter(out udn, out host, out routerIp, out make, out model, out number, out name, out major, out minor));
        // A free local port is the base of the range start to start+3 used below.
        int start = WebServiceFixture.FreePort();
        // Another host holds the first port and an old mapping of ours is left behind: opening skips the one and cleans the other.
        Assert.Equal(0, WiUPnPNATInterface.WiUPnPNATAddPortMapping(udn, "", (ushort)start, "TCP", (ushort)start, "192.0.2.9", 1, "other", 0));
        Assert.Equal(0, WiUPnPNATInterface.WiUPnPNATAddPortMapping(udn, "", (ushort)(start + 2), "TCP", (ushort)(start + 2), host, 1, "SyriRen Remote Viewing", 0));

        // Worked through: start is mapped to another client and is skipped, start+1 is opened, and
        // the stale start+2 mapping is removed, leaving start and start+1 mapped.
        Assert.Equal(CUPnP_NAT.ReturnValue.Success, CUPnP_NAT.OpenPortOnUPNPNAT(start, start + 3));
        Assert.Equal(start + 1, CUPnP_NAT.iOpenPort);
        Assert.True(CUPnP_NAT.CheckCurrentPort());
        Assert.Equal(new[] { start, start + 1 }, MappedPorts(udn));

        // Closing removes only the port this code opened; the other client's mapping at start is
        // left and deleted by the test itself.
        CUPnP_NAT.ClosePortOnUPNPNAT();
        Assert.Equal(0, CUPnP_NAT.iOpenPort);
        Assert.Equal(new[] { start }, MappedPorts(udn));
        WiUPnPNATInterface.WiUPnPNATDeletePortMapping(udn, "", (ushort)start, "TCP");
    }

    static int[] MappedPorts(string udn)
    {
        // Reads entries from index 0 until the call returns nonzero, then sorts them so the
        // comparison does not depend on the router's order.
        System.Collections.Generic.List<int> ports = new System.Collections.Generic.List<int>();
        string remoteHost, protocol, client, description;
        ushort external, internalPort;
        int enabled;
        uint lease;
        for (ushort i = 0; WiUPnPNATInterface.WiUPnPNATGetGenericPortMappingEntry(udn, i, out remoteHost, out external, out protocol, out internalPort, out client, out enabled, out description, out lease) == 0; i++)
            ports.Add(external);
        ports.Sort();
        return ports.ToArray();
    }

    [Fact]
    public void ConnectivityTestMapsThePortAndReachesIt()
    {
        int port = WebServiceFixture.FreePort();
        ConnectionTestEventArgs result = null;
        using (ManualResetEvent done = new ManualResetEvent(false))
        {
            IncomingConnection.ConnectionTestEventHandler handler = (s, e) => { result = e; done.Set(); };
            // The test may use ports port to port+5; the handler is attached after this call but
            // before the test starts.
            IncomingConnection.SetIncomingConnection(NewUser(), "pw", Guid.NewGuid(), port, port + 5);
            IncomingConnection.ConnectionTestEvent += handler;
            IncomingConnection.PerformConnectivityTest();
            Assert.True(done.WaitOne(30000), "no ConnectionTestEvent");
            IncomingConnection.ConnectionTestEvent -= handler;
        }
        // The mapping is closed before the asserts, so it is removed even when one of them fails.
        CUPnP_NAT.ClosePortOnUPNPNAT();
        Assert.Equal(ResponseType.ServiceResponseOK, result.Response);
        Assert.True(result.FirewallConfigured);
        Assert.Equal(port, result.VideoPort);
        Assert.True(result.VideoOpen);
    }
}
