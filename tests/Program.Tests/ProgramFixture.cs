using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SyriRen.Evrotec;
using SyriRen.Evrotec.Alerts;
using Xunit;

/// <summary>
/// Starts the program once, through its Main (under Xvfb: DISPLAY must be set), on its own UI thread, with two
/// simulated cameras from the device stand-in. Message boxes are answered with their default button and their
/// texts kept in Messages, so that nothing waits on a person. The program's shutdown ends the process, so the
/// tests leave it running; the test host ends with it.
/// </summary>
public class ProgramFixture
{
    public const string Cameras = HardwareTests.FrontDoor + ",Front Door,2.8,1,0;" + HardwareTests.Garage + ",Garage,2.8,2,1,127.0.0.12," + HardwareTests.GaragePowerline;
    public readonly List<string> Messages = new List<string>();

    public ProgramFixture()
    {
        // each run is a first start: the settings the program keeps for the test host (its own folders, not the
        // program's) and the tests' video folder go
        foreach (var folder in new[] { Environment.SpecialFolder.CommonApplicationData, Environment.SpecialFolder.ApplicationData, Environment.SpecialFolder.LocalApplicationData })
        {
            string settings = Path.Combine(Environment.GetFolderPath(folder), Application.CompanyName, Application.ProductName);
            if (Directory.Exists(settings)) Directory.Delete(settings, true);
        }
        if (Directory.Exists(VideoFolder)) Directory.Delete(VideoFolder, true);
        // the tips file ships beside the executable, which here is the test host: it is there before the program
        // starts (the tip of the day shown after the first-run wizard loads it then, and keeps what it found)
        string tips = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Tips.xml");
        if (!File.Exists(tips)) File.Copy(Path.Combine(Path.GetDirectoryName(typeof(G).Assembly.Location), "Tips.xml"), tips);
        Environment.SetEnvironmentVariable("SYRIREN_CAMERAS", Cameras);
        // the program's own .config (log section, service URLs) instead of the test host's
        ((AppDomainSetup)typeof(AppDomain).GetMethod("getSetup", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(AppDomain.CurrentDomain, null)).ConfigurationFile = typeof(G).Assembly.Location + ".config";
        UseProgramConfig();
        var ui = new Thread(() => MainStartup.Main(new string[0])) { IsBackground = true, Name = "Program UI" };
        ui.SetApartmentState(ApartmentState.STA);
        ui.Start();
        new Thread(AnswerMessageBoxes) { IsBackground = true }.Start();
        Wait(() => G.MainForm != null && G.MainForm.IsHandleCreated && !G.bAppInitializing, 180, "the program's start");
        // On a first start the first-run wizard opens (its walk has its own test): the video folder is set as its
        // storage page sets it, and it is closed as finished, not cancelled (which ends the program), so that it
        // does not open later over another test's dialog.
        Wait(() => Ui(() =>
        {
            foreach (Form f in new List<Form>(EnumerateOpenForms()))
                if (f is SyriRen.Evrotec.SetupWizard.CSetupWizardForm && f.Visible)
                {
                    UseVideoFolder();
                    f.DialogResult = DialogResult.OK;
                }
            return G.BkgdErrorChecker.bOneTimeTestsComplete;
        }), 180, "the checks at start");
        // Alert pop-ups are off, as the setup window's notification boxes set it, but in the test that looks at them:
        // each runs on its own UI thread, and libgdiplus (pango) drawing text on two threads at once corrupts the heap.
        Ui(() =>
        {
            var all = new List<Dictionary<AlertType, AlertTypeSettings>>(AlertsManager.CameraAlertSettings.Values) { AlertsManager.SiteAlertSettings };
            foreach (var settings in all)
                foreach (AlertTypeSettings s in settings.Values) s.EnableNotificationAlert = false;
        });
    }

    public static readonly string VideoFolder = Path.Combine(Path.GetTempPath(), "SyriRenVideoTests");

    /// <summary>On the UI thread: the program records into VideoFolder, set as the first-run wizard's storage page sets it.</summary>
    public static void UseVideoFolder()
    {
        Directory.CreateDirectory(VideoFolder);
        if (G.VideoFileManager.RootVideoDirectory == VideoFolder) return;
        G.VideoFileManager.RootVideoDirectory = VideoFolder;
        G.VideoFileManager.LoadAllSegmentsIndexes(null);
    }

    /// <summary>
    /// Reads the configuration (set to the program's .config above) afresh: Mono's web-service proxies replace the
    /// configuration system, so tests that make one call this again afterwards.
    /// </summary>
    public static void UseProgramConfig()
    {
        typeof(System.Configuration.ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null,
            Activator.CreateInstance(typeof(System.Configuration.ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true));
    }

    /// <summary>Runs f on the program's UI thread.</summary>
    public T Ui<T>(Func<T> f) { return (T)G.MainForm.Invoke(f); }
    public void Ui(Action a) { G.MainForm.Invoke(a); }

    public static void Wait(Func<bool> done, int seconds, string what)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(seconds);
        while (!done())
        {
            if (DateTime.UtcNow > end) throw new TimeoutException("waiting for " + what);
            Thread.Sleep(100);
        }
    }

    private void AnswerMessageBoxes()
    {
        while (true)
        {
            Thread.Sleep(200);
            try
            {
                foreach (Form f in new List<Form>(EnumerateOpenForms()))
                    if (f.GetType().Name == "MessageBoxForm" && f.IsHandleCreated)
                    {
                        string text = null;
                        foreach (Control c in f.Controls) text += c.Text + "\n";
                        lock (Messages) Messages.Add(f.Text + ": " + text + GetMessageText(f));
                        f.BeginInvoke(new Action(() => { var ok = f.AcceptButton as Button; if (ok != null) ok.PerformClick(); else f.Close(); }));
                    }
            }
            catch (InvalidOperationException) { }
        }
    }

    private static IEnumerable<Form> EnumerateOpenForms()
    {
        foreach (Form f in Application.OpenForms) yield return f;
    }

    private static string GetMessageText(Form f)
    {
        var field = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        return field == null ? "" : field.GetValue(f) as string;
    }
}

[CollectionDefinition("Program")]
public class ProgramCollection : ICollectionFixture<ProgramFixture> { }
