using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SyriRen.Evrotec;
using Xunit;

[Collection("Program")]
public class StartTests
{
    private readonly ProgramFixture p;
    public StartTests(ProgramFixture p) { this.p = p; }

    [Fact]
    public void StartsToTrayAndMainWindowInLiveView()
    {
        Assert.NotNull(G.SystemTray);
        Assert.True(p.Ui(() => G.MainForm.Visible), "main window shown");
        Assert.False(p.Ui(() => G.SystemTray.Visible), "the tray form out of sight");
        Assert.Equal(DvssModes.LiveView, p.Ui(() => G.MainForm.DvssMode));
        Assert.True(File.Exists(Path.Combine(G.GetSettingsPerApplicationFolder(), "SyriRen Event Log.txt")), "log " + System.Configuration.ConfigurationManager.AppSettings["wsUrl"]);
    }

    [Fact]
    public void PasswordFormStaysOpenWhenTheConfirmationDiffersFromTheCurrentPasswordTypedAsNew()
    {
        HardwareTests.Ready(HardwareTests.FrontDoor);
        HardwareTests.Ready(HardwareTests.Garage);
        ProgramFixture.Wait(() => G.Password.bPasswordIsDefault && G.BkgdErrorChecker.bLocalAdapterPasswordMatch && G.CameraMgr.bAllExpectedCamerasFound, 30, "the default password, matched, all cameras");
        string current = G.Password.GetUserPassword();
        // cameras on the LAN, as the wizard's connection page sets it (no powerline adapter here)
        var connection = G.MainForm.NetworkConnectionType;
        p.Ui(() => G.MainForm.NetworkConnectionType = CMainForm.NetworkConnectionTypes.NonHomePlug);
        G.MainForm.BeginInvoke(new Action(() =>
        {
            G.SetupControls.ShowFormRequest();
            G.SetupControls.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Advanced);
            ((Button)HardwareTests.F(G.SetupControls, "m_Button_ChangePassword")).PerformClick();
        }));
        Form d = null;
        ProgramFixture.Wait(() => (d = p.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(x => x is CPasswordEntryForm && x.Visible))) != null, 30, "the password form");
        try
        {
            p.Ui(() =>
            {
                ((TextBox)HardwareTests.F(d, "m_TextBox_NewPassword")).Text = current;
                ((TextBox)HardwareTests.F(d, "m_TextBox_NewPasswordConfirm")).Text = current + "x";
            });
            ProgramFixture.Wait(() => p.Ui(() => ((Button)HardwareTests.F(d, "m_Button_Accept")).Enabled), 10, "Accept enabled");
            // the mismatch message is answered by the fixture
            p.Ui(() => ((Button)HardwareTests.F(d, "m_Button_Accept")).PerformClick());
            lock (p.Messages) Assert.Contains(p.Messages, m => m.Contains(SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_NotMatch_Msg));
            Assert.True(p.Ui(() => !d.IsDisposed && d.Visible), "the password form stays open for another try");
        }
        finally
        {
            G.MainForm.BeginInvoke(new Action(() => { if (!d.IsDisposed) ((Button)HardwareTests.F(d, "m_Button_Cancel")).PerformClick(); }));
            ProgramFixture.Wait(() => p.Ui(() => d.IsDisposed || !d.Visible), 30, "the password form closed");
            p.Ui(() => G.MainForm.NetworkConnectionType = connection);
        }
    }
}

/// <summary>
/// The jobs that end the program, each run in a process of its own with no cameras (tests/ProgramProcess: it acts as
/// the user and prints what it saw), under its own settings folder.
/// </summary>
public class ProcessEndTests
{
    private static readonly string Settings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SyriRen", "ProgramProcess");
    private static readonly string Log = Path.Combine(Settings, "SyriRen Event Log.txt");

    private static string[] Run(string job, string helpViewer = null, bool again = true)
    {
        var start = new ProcessStartInfo("mono", "\"" + typeof(ProgramProcess).Assembly.Location + "\" " + job)
            { UseShellExecute = false, RedirectStandardOutput = true };
        start.EnvironmentVariables.Remove("SYRIREN_CAMERAS");
        if (helpViewer != null) start.EnvironmentVariables["MONO_HELP_VIEWER"] = helpViewer;
        using (var program = Process.Start(start))
        {
            var output = program.StandardOutput.ReadToEndAsync();
            if (!program.WaitForExit(180000)) program.Kill();
            Assert.True(program.HasExited && output.Wait(10000), job + ": the process ended");
            // a native crash (SIGABRT, SIGSEGV: README, Run) is not the job's verdict, as in .ci/run: the job runs once more
            if (again && (program.ExitCode == 134 || program.ExitCode == 139)) return Run(job, helpViewer, false);
            return output.Result.Split('\n').Where(line => line.StartsWith("restored:") || line.StartsWith("asked:")).ToArray();
        }
    }

    [Fact]
    public void FirstRunCancelAsksThenEndsTheProgram()
    {
        if (Directory.Exists(Settings)) Directory.Delete(Settings, true);
        Assert.Equal(new[] { "asked: " + SyriRen.Evrotec.Properties.Resources.SyrirenSetupWizard }, Run("cancel"));
        Assert.Contains("Command Center Termination Started", File.ReadAllText(Log));
    }

    [Fact]
    public void TrayExitAsksSavesAndEndsTheProcess_AndTheNextStartRestoresItsState()
    {
        if (Directory.Exists(Settings)) Directory.Delete(Settings, true);
        string[] first = Run("exit");
        Assert.Equal("asked: " + SyriRen.Evrotec.Properties.Resources.CommandCenterExitWarningTitle, first.Last());
        // the window was moved and "do not show again" ticked in the prompt: both come back, and Exit no longer asks
        Assert.Equal(new[] { "restored: " + ProgramProcess.Moved + " False" }, Run("exit"));
        // the shutdown ran to its end (the message window let go of its handle under Mono)
        Assert.DoesNotContain("exception while shutting down", File.ReadAllText(Log));
    }

    [Fact]
    public void InfoButtonOpensTheHelpFileInTheViewer() => HelpViewerIsHandedTheHelpFile("help");

    // F1 asks for the window's help topic, in a help file of one page
    [Fact]
    public void F1OpensTheHelpFileInTheViewer() => HelpViewerIsHandedTheHelpFile("f1");

    private static void HelpViewerIsHandedTheHelpFile(string job)
    {
        // the viewer is touch: it marks the file it is handed
        string help = Path.Combine(Path.GetDirectoryName(typeof(ProgramProcess).Assembly.Location), "en-US", "CommandCenter.chm");
        File.SetLastWriteTimeUtc(help, new DateTime(2001, 1, 1));
        Run(job, "touch");
        Assert.True(File.GetLastWriteTimeUtc(help).Year > 2001, "the help viewer was started with the help file");
    }
}
