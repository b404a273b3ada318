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
        Assert.Equal(DvssModes.LiveView, p.Ui(() => G.MainForm.DvssMode));
        Assert.True(File.Exists(Path.Combine(G.GetSettingsPerApplicationFolder(), "SyriRen Event Log.txt")), "log " + System.Configuration.ConfigurationManager.AppSettings["wsUrl"]);
    }
}
