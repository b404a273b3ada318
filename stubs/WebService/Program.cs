/*
 * Stand-in for the company's web services (no such server can be had): the SOAP 1.1 account service
 * (EvrotecService30: RequestAuthTicket, CheckAccountAvailability, CheckAccountValidity, CreateUserAccount),
 * the ConnectionTest service (ConnectivityTest: connects back to the caller's video port), and the video
 * upload site (forms login, multipart upload). One HttpListener on 127.0.0.1:<port> answers every path, so
 * the program's wsUrl, wsConnectionTestUrl, ServiceLoginUrl and VideoUploadUrl all point at it.
 * Accounts live in memory. It answers unpaid: no account has online storage.
 * Usage: mono WebService.exe --port N [--prosody-host HOST]   (HOST: also register created accounts with prosodyctl)
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;

class Program
{
    const string Ns = "http://www.selnevik.com/schemas/werksservice/";
    static readonly TimeSpan TicketLifetime = TimeSpan.FromMinutes(20);
    static readonly ConcurrentDictionary<string, string> Accounts = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    static readonly ConcurrentDictionary<string, DateTime> Tickets = new ConcurrentDictionary<string, DateTime>();
    static readonly ConcurrentDictionary<string, string> Sessions = new ConcurrentDictionary<string, string>();
    static string prosodyHost;

    static void Main(string[] args)
    {
        int port = 0;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--prosody-host") prosodyHost = args[i + 1];
        }
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("Listening on http://127.0.0.1:" + port + "/");
        while (true)
        {
            HttpListenerContext ctx = listener.GetContext();
            System.Threading.ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
        }
    }

    static void Handle(HttpListenerContext ctx)
    {
        try
        {
            string contentType = ctx.Request.ContentType ?? "";
            if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase)) Upload(ctx);
            else if (contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase)) Login(ctx);
            else Soap(ctx);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
            try { Reply(ctx, 500, "text/plain", e.Message); } catch (Exception) { }
        }
    }

    static void Reply(HttpListenerContext ctx, int status, string type, string body)
    {
        byte[] data = Encoding.UTF8.GetBytes(body);
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = type;
        ctx.Response.ContentLength64 = data.Length;
        ctx.Response.OutputStream.Write(data, 0, data.Length);
        ctx.Response.Close();
    }

    static void Soap(HttpListenerContext ctx)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(ctx.Request.InputStream);
        XmlNamespaceManager nm = new XmlNamespaceManager(doc.NameTable);
        nm.AddNamespace("soap", "http://schemas.xmlsoap.org/soap/envelope/");
        nm.AddNamespace("w", Ns);
        XmlElement call = (XmlElement)doc.SelectSingleNode("/soap:Envelope/soap:Body/w:*", nm);
        Func<string, string> arg = name => { XmlNode n = call?.SelectSingleNode("w:" + name, nm); return n?.InnerText; };
        string method = call?.LocalName, result, extra = "";
        switch (method)
        {
            case "RequestAuthTicket":
                // The request carries the site's sealed ticket request; its key is not part of this build, so it may be empty.
                result = Guid.NewGuid().ToString("N");
                Tickets[result] = DateTime.UtcNow;
                break;
            case "CheckAccountAvailability":
                result = CheckTicket(arg("ticket")) ?? (string.IsNullOrEmpty(arg("username")) ? "EMAIL_ARGUMENT_NULL"
                    : Accounts.ContainsKey(arg("username")) ? "ALREADY_EXISTS" : "SUCCESS");
                break;
            case "CheckAccountValidity":
                // an unknown account or a wrong password: INVALID_SITE_CONFIGURATION, the refusal the wizard takes
                result = CheckTicket(arg("ticket")) ?? (ValidLogin(arg("username"), arg("password")) ? "SUCCESS" : "INVALID_SITE_CONFIGURATION");
                break;
            case "CreateUserAccount":
                result = CheckTicket(arg("ticket")) ?? CreateAccount(arg("username"), arg("password"));
                break;
            case "ConnectivityTest":
                result = "ServiceResponseOK";
                extra = "<videoOpen>" + (CanConnect(ctx.Request.RemoteEndPoint.Address, int.Parse(arg("videoPort"))) ? "true" : "false") + "</videoOpen>";
                break;
            default:
                Reply(ctx, 500, "text/xml; charset=utf-8", "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><soap:Fault><faultcode>soap:Client</faultcode><faultstring>Unknown method " + SecurityElementEscape(method) + "</faultstring></soap:Fault></soap:Body></soap:Envelope>");
                return;
        }
        Reply(ctx, 200, "text/xml; charset=utf-8", "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><"
            + method + "Response xmlns=\"" + Ns + "\"><" + method + "Result>" + SecurityElementEscape(result) + "</" + method + "Result>" + extra
            + "</" + method + "Response></soap:Body></soap:Envelope>");
    }

    static string SecurityElementEscape(string s) { return System.Security.SecurityElement.Escape(s ?? ""); }

    static string CheckTicket(string ticket)
    {
        DateTime issued;
        if (string.IsNullOrEmpty(ticket) || !Tickets.TryGetValue(ticket, out issued)) return "MissingOrInvalidTicket";
        return DateTime.UtcNow - issued > TicketLifetime ? "TICKET_EXPIRES" : null;
    }

    static bool ValidLogin(string user, string password)
    {
        string stored;
        return user != null && Accounts.TryGetValue(user, out stored) && stored == password;
    }

    static string CreateAccount(string user, string password)
    {
        if (string.IsNullOrEmpty(user)) return "EMAIL_ARGUMENT_NULL";
        if (string.IsNullOrEmpty(password)) return "PASSWORD_ARGUMENT_NULL";
        int at = user.IndexOf('@');
        if (at < 1 || at == user.Length - 1) return "INVALID_EMAIL";
        if (!Accounts.TryAdd(user, password)) return "ALREADY_EXISTS";
        if (prosodyHost != null)
        {
            StringBuilder node = new StringBuilder();
            foreach (char c in user.ToLowerInvariant())
                node.Append(" \"&'/:<>@\\".IndexOf(c) >= 0 ? "\\" + ((int)c).ToString("x2") : c.ToString());
            ProcessStartInfo psi = new ProcessStartInfo("prosodyctl") { UseShellExecute = false };
            // the running server's config (stubs/prosody, beside this program's build folder), so the account goes into its data
            string config = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../prosody/prosody.cfg.lua"));
            psi.Arguments = "--config \"" + config + "\" register \"" + node + "\" " + prosodyHost + " \"" + password.Replace("\"", "\\\"") + "\"";
            using (Process p = Process.Start(psi)) p.WaitForExit();
        }
        return "SUCCESS";
    }

    static bool CanConnect(IPAddress address, int port)
    {
        using (TcpClient client = new TcpClient(address.AddressFamily))
        {
            try { return client.ConnectAsync(address, port).Wait(5000) && client.Connected; }
            catch (AggregateException) { return false; }
        }
    }

    static void Login(HttpListenerContext ctx)
    {
        string body;
        using (StreamReader r = new StreamReader(ctx.Request.InputStream)) body = r.ReadToEnd();
        System.Collections.Specialized.NameValueCollection form = System.Web.HttpUtility.ParseQueryString(body);
        if (!ValidLogin(form["UserName"], form["Password"]))
        {
            ctx.Response.StatusDescription = "Invalid user name or password";
            Reply(ctx, 200, "text/plain", "Invalid user name or password");
            return;
        }
        string session = Guid.NewGuid().ToString("N");
        Sessions[session] = form["UserName"];
        ctx.Response.SetCookie(new Cookie("auth", session, "/"));
        Reply(ctx, 200, "text/plain", "OK");
    }

    static void Upload(HttpListenerContext ctx)
    {
        Cookie auth = ctx.Request.Cookies["auth"];
        long size = 0;
        byte[] buffer = new byte[65536];
        for (int n; (n = ctx.Request.InputStream.Read(buffer, 0, buffer.Length)) > 0; ) size += n;
        if (auth == null || !Sessions.ContainsKey(auth.Value))
        {
            ctx.Response.RedirectLocation = "/Login";
            Reply(ctx, 302, "text/plain", "");
            return;
        }
        // Unpaid: no account here holds a storage product, so its quota is 0 bytes.
        const long quota = 0;
        string message = size > quota
            ? "<Message type=\"error\">The upload (" + size + " bytes) exceeds the online storage quota (" + quota + " bytes).</Message>"
            : "<Message type=\"success\"/>";
        Reply(ctx, 200, "text/xml; charset=utf-8", "<?xml version=\"1.0\" encoding=\"utf-8\"?><VideoFileUploadResponse xmlns=\"urn:syriren.com:video:upload:response\">" + message + "</VideoFileUploadResponse>");
    }
}
