/*
 * Writes the config section beside an empty file named like the running app domain, in a fresh
 * temp folder. It maps the ApplicationData and ApplicationDirectory locations to that folder. It
 * then opens the named log and writes lines of several levels and categories. After
 * UninitializeApplicationLogs, the text file is read back to check which lines were kept and how
 * each one is prefixed.
 */
using System;
using System.IO;
using SyriRen.Logging;
using Xunit;

namespace Core.Tests
{
    public class LoggingTests
    {
        // The section as the program's .config carries it; read here from <ApplicationDirectory>/<FriendlyName>.config
        // (beside a stand-in for the exe), the file Logs falls back to when the exe config has no such section.
        private const string Config = @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <configSections>
    <section name=""SyriRen.Logging.LogSettings"" type=""SyriRen.Logging.LogSettings, SyriRen.Logging"" />
  </configSections>
  <SyriRen.Logging.LogSettings>
    <Logs>
      <Log name=""SyriRen Event Log"">
        <Categories>
          <Category name=""XMPP"" enabled=""true"" />
          <Category name=""RemoteViewing"" enabled=""false"" />
        </Categories>
        <FileLog path=""$(ApplicationData)\SyriRen Event Log.txt"" logLevel=""Info"" useTimeStamp=""false"" />
      </Log>
    </Logs>
  </SyriRen.Logging.LogSettings>
</configuration>";

        [Fact]
        public void NamedLogWritesLevelledCategorisedLinesAndFilters()
        {
            string dir = Path.Combine(Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Named after FriendlyName so that <FriendlyName>.config is found in
            // ApplicationDirectory.
            string exe = Path.Combine(dir, AppDomain.CurrentDomain.FriendlyName);
            File.WriteAllText(exe, "");
            File.WriteAllText(exe + ".config", Config);
            LogLocationDictionary locations = new LogLocationDictionary();
            // Resolves $(ApplicationData) in the FileLog path to the temp folder, where the test
            // later reads the file.
            locations.Add("ApplicationData", dir);
            locations.Add("ApplicationDirectory", dir);

            // Must run before OpenNamedLog so the log named in the section exists.
            Logs.InitializeApplicationLogs(locations);
            ILog log = Logs.OpenNamedLog("SyriRen Event Log");
            log.Write(LogLevel.Exception, "XMPP", "error line");
            log.Write(LogLevel.Information, "XMPP", "info line");
            log.Write(LogLevel.Debug, "XMPP", "verbose line");
            log.Write(LogLevel.Info, "RemoteViewing", "disabled category");
            log.Write(LogLevel.Info, "Other", "unlisted category");
            log.Write("plain line");
            // Closes the logs; the 'Log File Closed' line checked below is written then, and the
            // file is read only after this.
            Logs.UninitializeApplicationLogs();

            string text = File.ReadAllText(Path.Combine(dir, "SyriRen Event Log.txt"));
            // Exception lines start with '* ', others with two spaces; lines end in CRLF with no
            // time stamp since useTimeStamp is false.
            Assert.Contains("* error line\r\n", text);
            Assert.Contains("  info line\r\n", text);
            Assert.Contains("  plain line\r\n", text);
            Assert.Contains("  Log File Closed\r\n", text);
            // Debug is below the file's Info level and is dropped, while both Information and Info
            // pass.
            Assert.DoesNotContain("verbose line", text);
            // Both the disabled and the unlisted category lines contain the word 'category', so
            // one check covers both.
            Assert.DoesNotContain("category", text);
            Directory.Delete(dir, true);
        }
    }
}
