/*
 * Drives the admin-action program through its entry point and checks its exit codes and side
 * effects: folder permissions, adapter settings, firewall entries, USB state, the stored language
 * and the run-at-login value. Each action is a single argument: the action's enum name followed by
 * its fields, all joined with '$'. Most checks call Main inside this process through Run and read
 * Environment.ExitCode. Checks that need a real process status go through RunProcess instead.
 * Registry tests save the prior value first and put it back in finally, so test order does not
 * matter.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Mono.Unix;
using SyriRen.PerformAdminAction;
using Xunit;

namespace Admin.Tests
{
    // One class: Main reports through the process-wide Environment.ExitCode, so these run one at a time.
    public class PerformAdminActionTests
    {
        /// <summary>
        /// Path of the assembly that declares AdminActions; RunProcess starts it under mono.
        /// </summary>
        static readonly string Exe = typeof(AdminActions).Assembly.Location;

        // Main in this process, as the program runs it; the full exit code (a Unix process status keeps only its low byte).
        static ExitCodes Run(params string[] args)
        {
            try
            {
                // Cleared first so a code left by an earlier run cannot be read as this run's
                // result.
                Environment.ExitCode = 0;
                // The string array is wrapped in an object array so Invoke passes it as Main's
                // single parameter instead of spreading it as the parameter list; an exception
                // from Main comes back wrapped in TargetInvocationException.
                typeof(AdminActions).Assembly.EntryPoint.Invoke(null, new object[] { args });
                return (ExitCodes)Environment.ExitCode;
            }
            finally
            {
                // Reset again even on failure, so the test host does not end with the action's
                // code as its own exit code.
                Environment.ExitCode = 0;
            }
        }

        static int RunProcess(string arg)
        {
            // Path and argument are each wrapped in double quotes, so a space in either still
            // reaches the program as one argument.
            var psi = new ProcessStartInfo("mono", "\"" + Exe + "\" \"" + arg + "\"") { UseShellExecute = false };
            using (var p = Process.Start(psi))
            {
                // Waits at most 60 seconds; if the program is still running then, reading ExitCode
                // throws and the test fails.
                p.WaitForExit(60000);
                return p.ExitCode;
            }
        }

        [Fact]
        public void FolderAccessGivesEveryoneFullAccess()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pam-" + Guid.NewGuid().ToString("N"));
            var info = new UnixDirectoryInfo(dir);
            // Created owner-only, so the check below sees the action widen the mode.
            info.Create(FileAccessPermissions.UserReadWriteExecute);
            try
            {
                Assert.Equal(ExitCodes.Success, Run(AdminActions.CreateFolderAccess + "$" + dir));
                // Re-reads the mode from disk, so the check sees it as the action left it.
                info.Refresh();
                // AllPermissions is read, write and execute for owner, group and others.
                Assert.Equal(FileAccessPermissions.AllPermissions, info.FileAccessPermissions);
                // A path that does not exist makes the ownership action fail with the general
                // error code.
                Assert.Equal(ExitCodes.Error_UnspecifiedError, Run(AdminActions.TakeOwnership + "$" + dir + "-missing"));
            }
            finally
            {
                // Non-recursive delete; the action changes only the mode, so the directory is
                // still empty.
                Directory.Delete(dir);
            }
        }

        [Fact]
        public void AdapterSettingsForUnknownAdapterAnswerWithAnAdapterError()
        {
            ExitCodes code = Run(AdminActions.SetAdapterIpSettings + "$9999$True$169.254.10.10$172.16.10.10");
            Assert.NotEqual(ExitCodes.Success, code);
            // Holds only when every bit set in the code also lies inside EnableStaticErrorMask, so
            // the failure must be one of that group's errors.
            Assert.Equal(code, code & ExitCodes.EnableStaticErrorMask);
        }

        [Fact]
        public void FirewallAuthorizeAndRemoveWithoutWindowsFirewallSucceed()
        {
            // One argument chains two actions, each with its own name and path fields; the single
            // exit code must be Success for both.
            Assert.Equal(ExitCodes.Success, Run(AdminActions.FirewallUnblock + "$SyriRen Command Center$/opt/syriren/SyriRen.exe$"
                + AdminActions.WindowsFirewall_Remove + "$SyriRen Command Center$/opt/syriren/SyriRen.exe"));
        }

        [Fact]
        public void EnableUsbWithTheUsbPowerlineAdapterPluggedInSucceeds()
        {
            // the adapter stand-in (CamMaintenance) looks for it once in this process: no other test calls it
            Environment.SetEnvironmentVariable("SYRIREN_PLC_ADAPTER", "02-00-00-00-00-01,00-12-AB-20-00-01,usb");
            Assert.Equal(ExitCodes.Success, Run(AdminActions.SetEnableUsbState + "$True"));
        }

        [Fact]
        public void ActiveLanguageIsStoredAndBadCultureRejected()
        {
            const string keyPath = @"SOFTWARE\SyriRen\Command Center";
            // The null-conditional gives null when the key is missing, which finally treats as
            // nothing to restore.
            object before = Registry.LocalMachine.OpenSubKey(keyPath)?.GetValue("Active Language");
            try
            {
                // The action takes a language number and a version string; for this action,
                // success is reported as ExitCodes.Ok.
                Assert.Equal(ExitCodes.Ok, Run(AdminActions.ActivateLanguage + "$1031$2.1.0"));
                Assert.Equal(1031, Registry.LocalMachine.OpenSubKey(keyPath).GetValue("Active Language"));
                // The bad culture is checked in a child process, comparing its process status with
                // the code cast to int.
                Assert.Equal((int)ExitCodes.UnableToExecute, RunProcess(AdminActions.ActivateLanguage + "$xx-nowhere$2.1.0"));
                // A rejected culture leaves the earlier stored value untouched.
                Assert.Equal(1031, Registry.LocalMachine.OpenSubKey(keyPath).GetValue("Active Language"));
            }
            finally
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(keyPath))
                {
                    // CreateSubKey opens the key writable; with no prior value, DeleteValue with
                    // false does not throw if the value is already gone, otherwise the old value
                    // is written back as a DWORD.
                    if (before == null) key.DeleteValue("Active Language", false);
                    else key.SetValue("Active Language", before, RegistryValueKind.DWord);
                }
            }
        }

        [Fact]
        public void RunAtLoginIsAddedCheckedAndDeleted()
        {
            const string keyPath = @"Software\Microsoft\Windows\CurrentVersion\Run";
            object before = Registry.LocalMachine.OpenSubKey(keyPath)?.GetValue("SyriRen Command Center");
            // DeleteSubKeyTree with false does not throw when the key is absent.
            Registry.LocalMachine.DeleteSubKeyTree(keyPath, false); // as in Mono's registry at first
            try
            {
                // With the key missing, the query answers RunAtLoginFalse rather than an error.
                Assert.Equal(ExitCodes.RunAtLoginFalse, Run(AdminActions.GetStartAtLogin.ToString()));
                Assert.Equal(ExitCodes.Success, Run(AdminActions.CreateStartAtLogin + "$/opt/syriren/SyriRen.exe"));
                // The stored command line is the quoted path followed by the /logon switch.
                Assert.Equal("\"/opt/syriren/SyriRen.exe\" /logon", Registry.LocalMachine.OpenSubKey(keyPath).GetValue("SyriRen Command Center"));
                Assert.Equal(ExitCodes.RunAtLoginTrue, Run(AdminActions.GetStartAtLogin.ToString()));
                Assert.Equal(ExitCodes.Success, Run(AdminActions.DeleteStartAtLogin.ToString()));
                Assert.Equal(ExitCodes.RunAtLoginFalse, Run(AdminActions.GetStartAtLogin.ToString()));
            }
            finally
            {
                // Only a value that existed before is put back; the delete action has already
                // removed the one the test wrote.
                if (before != null)
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyPath, true))
                        key.SetValue("SyriRen Command Center", before);
            }
        }

        [Fact]
        public void UnknownActionAndMissingArgumentsGiveTheirCodes()
        {
            // An action name that does not parse sets two flags at once; the child's status is
            // compared with their combination.
            Assert.Equal((int)(ExitCodes.Error_ActionParsingError | ExitCodes.Error_UnexpectedActionCode), RunProcess("NoSuchAction$1"));
            // An action given without its fields ends with the unhandled-exception code, as does
            // an empty argument list on the next line.
            Assert.Equal(ExitCodes.Exception_UnhandledException, Run(AdminActions.GrantFolderPermission.ToString()));
            Assert.Equal(ExitCodes.Exception_UnhandledException, Run());
        }
    }
}
