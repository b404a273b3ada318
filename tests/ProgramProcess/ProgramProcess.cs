using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SyriRen.Evrotec;

/// <summary>
/// The program in a process of its own (no cameras), for the start tests whose jobs end the process: its Main runs on
/// this thread and a background thread acts as the user. "cancel": Cancel in the first-run wizard, answered Yes.
/// "exit": the wizard closed as finished, the state the start restored printed ("restored: location, exit
/// prompt on"), the window moved, then Exit from the tray menu, its prompt (if on) printed ("asked: ...") and
/// answered OK with "do not show again" ticked. "help": as "exit", after a click on the Info button; "f1": as "exit",
/// after F1 pressed in the window (the key as the message loop hands it to the window's filter).
/// Message boxes are answered with their default button. The process ends only when the program ends it.
/// </summary>
public static class ProgramProcess
{
    public static readonly Point Moved = new Point(44, 33);
    private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

    [STAThread]
    public static void Main(string[] args)
    {
        new Thread(() => Act(args[0])) { IsBackground = true }.Start();
        MainStartup.Main(new string[0]);
    }

    private static void Act(string job)
    {
        Form wizard = WaitFor(f => f is SyriRen.Evrotec.SetupWizard.CSetupWizardForm && f.Visible);
        if (job == "cancel")
        {
            var steps = Field<Gui.Wizard.Wizard>(wizard, "m_MyWizard");
            wizard.BeginInvoke(new Action(() => steps.btnCancel.PerformClick()));
            Form yesNo = WaitFor(f => f.GetType().Name == "MessageBoxForm" && f.IsHandleCreated);
            Console.WriteLine("asked: " + yesNo.Text);
            yesNo.BeginInvoke(new Action(() => ((Button)yesNo.AcceptButton).PerformClick()));
            WaitFor(f => f == wizard && steps.Page == Field<object>(wizard, "m_wpFinish"));
            wizard.BeginInvoke(new Action(() => steps.btnNext.PerformClick()));
            return;
        }
        G.MainForm.Invoke(new Action(() => wizard.DialogResult = DialogResult.OK));
        while (G.bAppInitializing) Thread.Sleep(100);
        if (job == "help")
            G.MainForm.Invoke(new Action(() => G.MainForm.GetType().GetMethod("m_Button_InfoButton_MouseDown", Any)
                .Invoke(G.MainForm, new object[] { G.MainForm, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) })));
        if (job == "f1")
            G.MainForm.Invoke(new Action(() =>
            {
                G.MainForm.Focus();
                var key = Message.Create(G.MainForm.Handle, 0x100, (IntPtr)Keys.F1, IntPtr.Zero);
                G.MainForm.PreFilterMessage(ref key);
            }));
        bool ask = G.MainForm.bShowUserExitWarning;
        G.MainForm.Invoke(new Action(() =>
        {
            Console.WriteLine("restored: {0} {1}", G.MainForm.DesktopBounds.Location, ask);
            G.MainForm.Location = Moved;
        }));
        var tray = Field<ContextMenu>(G.SystemTray, "m_NotifyIconMenu");
        G.MainForm.BeginInvoke(new Action(() => tray.MenuItems[tray.MenuItems.Count - 1].PerformClick()));
        if (!ask) return;
        Form prompt = WaitFor(f => f is CDoNotShowAgainDialog && f.IsHandleCreated);
        Console.WriteLine("asked: " + prompt.Text);
        prompt.BeginInvoke(new Action(() =>
        {
            Field<CheckBox>(prompt, "m_CheckBoxDoNotShowAgain").Checked = true;
            ((Button)prompt.AcceptButton).PerformClick();
        }));
    }

    /// <summary>Waits for an open form that matches, answering message boxes meanwhile (but one that is looked for).</summary>
    private static Form WaitFor(Func<Form, bool> match)
    {
        while (true)
        {
            Thread.Sleep(200);
            try
            {
                foreach (Form f in new List<Form>(EnumerateOpenForms()))
                {
                    if (match(f)) return f;
                    if (f.GetType().Name == "MessageBoxForm" && f.IsHandleCreated)
                        f.BeginInvoke(new Action(() => ((Button)f.AcceptButton)?.PerformClick()));
                }
            }
            catch (InvalidOperationException) { }
        }
    }

    private static IEnumerable<Form> EnumerateOpenForms()
    {
        foreach (Form f in Application.OpenForms) yield return f;
    }

    private static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);
}
