/*
 * Shows a modeless message box, with an optional OK button and progress bar, that any thread can
 * show, update and hide. Each public method that touches controls reposts itself to the creating
 * thread with BeginInvoke and returns at once, so calls made from one thread run on the UI thread
 * in the order they were made. m_bIsActive records whether the box should be up: ShowMe sets it on
 * the calling thread, HideMe and the delayed-hide worker clear it, and the VisibleChanged handler
 * hides the box again whenever it becomes visible while the flag is false.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

using System.Drawing;
using System.Windows.Forms;

using SyriRen.Logging;

namespace SyriRen.Evrotec
{
    public class CModelessMsgBox : Form
    {
        private System.Windows.Forms.Button m_ButtonTextEntryOk;
        private System.Windows.Forms.Label m_Label_Text;
        /// <summary>
        /// Delay in milliseconds, handed from HideAfterDelay to its worker thread.
        /// </summary>
        private int m_s32Wait_Msec;
        /// <summary>
        /// Guards m_s32Wait_Msec until the worker started by HideAfterDelay has read it.
        /// </summary>
        private readonly object m_WaitLock = new object();
        private System.Windows.Forms.ProgressBar m_ProgressBar;
        /// <summary>
        /// True from ShowMe until HideMe or the delayed-hide worker runs; read by VisibleChanged to
        /// undo a show that lands after a hide.
        /// </summary>
        private bool m_bIsActive;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
        private System.ComponentModel.Container components;

        public CModelessMsgBox()
        {
            // Implicitly load G, so we can be sure to have access to G.MainForm
            // later, from this window's constructor
            var VisibleFetchOnMainForm = G.MainForm;

            InitializeComponent();

            // On Windows 10 machines, by default, controls are resized when the user's DPI setting 
            // is greater than 100%. The below line of code overrides this behavior, keeping all forms 
            // and controls on Evrotec.exe from being resized when the user has a DPI setting that is 
            // greater than 100%.
            AutoScaleMode = AutoScaleMode.None;

            // Indicate we're not active
            m_bIsActive = false;

            // At first, the progress bar is hidden
            m_ProgressBar.Hide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources        = new System.ComponentModel.ComponentResourceManager(typeof(CModelessMsgBox));
            m_ButtonTextEntryOk  = new System.Windows.Forms.Button();
            m_Label_Text         = new System.Windows.Forms.Label();
            m_ProgressBar        = new System.Windows.Forms.ProgressBar();
            m_tableLayoutPanel   = new System.Windows.Forms.TableLayoutPanel();
            m_tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            resources.ApplyResources(m_ButtonTextEntryOk, "m_ButtonTextEntryOk");
            m_ButtonTextEntryOk.BackColor = System.Drawing.Color.Transparent;
            m_ButtonTextEntryOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            m_ButtonTextEntryOk.Name = "m_ButtonTextEntryOk";
            m_ButtonTextEntryOk.UseVisualStyleBackColor = false;
            m_ButtonTextEntryOk.Click += new System.EventHandler(this.m_ButtonTextEntryOk_Click);
            resources.ApplyResources(m_Label_Text, "m_Label_Text");
            m_Label_Text.BackColor = System.Drawing.Color.Transparent;
            m_Label_Text.MaximumSize = new System.Drawing.Size(316, 0);
            m_Label_Text.Name = "m_Label_Text";
            resources.ApplyResources(m_ProgressBar, "m_ProgressBar");
            m_ProgressBar.Name = "m_ProgressBar";
            resources.ApplyResources(m_tableLayoutPanel, "m_tableLayoutPanel");
            m_tableLayoutPanel.Controls.Add(m_Label_Text, 0, 0);
            m_tableLayoutPanel.Controls.Add(m_ProgressBar, 0, 1);
            m_tableLayoutPanel.Controls.Add(m_ButtonTextEntryOk, 0, 2);
            m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            this.AcceptButton = m_ButtonTextEntryOk;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(m_tableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CModelessMsgBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.VisibleChanged += new System.EventHandler(this.CModelessMsgBox_VisibleChanged);
            this.Load += new System.EventHandler(this.CModelessMsgBox_Load);
            m_tableLayoutPanel.ResumeLayout(false);
            m_tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Makes RemoveMenu treat its second argument as a zero-based item position rather than a
        /// command ID.
        /// </summary>
        const int MF_BYPOSITION = 0x400;

        /// <summary>
        /// Reports the requested state from m_bIsActive, which can differ from Visible while a
        /// queued BeginInvoke has not yet run.
        /// </summary>
        public bool bIsActive { get { return m_bIsActive; } }

        delegate void MyDelegate(String strText, bool bShowOkButton);

        delegate void Delegate_String(String strNewTitle);

        public void SetTitle(String strNewTitle)
        {
            // If we're not on the same thread that created this object ...
            if (InvokeRequired)
            {
                // Activate delegate, to finesse the problem of calling a
                // user interface object from a non-user-interface thread ...
                Delegate_String d = SetTitle;

                Object[] args = new Object[1];
                args[0] = strNewTitle;

                this.BeginInvoke(d, args);
                return;
            }

            // Else, invoke it ourselves
            Text = strNewTitle;
        }

        /// <summary>
        /// With bShowOkButton false the box offers no button to dismiss it, so callers hide it with
        /// HideMe or HideAfterDelay.
        /// </summary>
        public void SetText(String strText, bool bShowOkButton)
        {
            // If we're not on the same thread that created this object ...
            if (InvokeRequired)
            {
                // Activate delegate, to finesse the problem of calling a
                // user interface object from a non-user-interface thread ...
                MyDelegate d = SetText;

                Object[] args = new Object[2];
                args[0] = strText;
                args[1] = bShowOkButton;

                this.BeginInvoke(d, args);
                return;
            }

            // Else, invoke it ourselves
            m_Label_Text.Text = strText;
            m_ButtonTextEntryOk.Visible = bShowOkButton;
        }

        private void m_ButtonTextEntryOk_Click(object sender, EventArgs e)
        {
            // The OK button only hides the form; m_bIsActive stays true, so a later Show() from
            // ProgressBar_SetValue is not undone by VisibleChanged.
            Hide();
        }

        private void CModelessMsgBox_VisibleChanged(object sender, EventArgs e)
        {
            // Setting Visible to false inside this handler raises VisibleChanged again, which then
            // takes this hide branch and activates the owner.
            if (Visible == false)
            {
                // Hide event ...

                // Activate any owner, so that an adjacent object doesn't 
                // remain in the now-inactive state without any visual cues ...
                if (Owner != null)
                    Owner.Activate();
            }
            else
            {
                // Show event ...

                // Deal with a race condition on the Show, between HideAfterDelay_WorkerThread()
                // and invoking this message box from another thread: if we have
                // already been deactivated, don't stay visible
                if (m_bIsActive == false)
                    Visible = false;
            }
        }

        public void ShowMe()
        {
            // Set on the calling thread before reposting, so that a hide which clears the flag
            // before the queued show runs still wins: VisibleChanged then hides the box again.
            m_bIsActive = true;

            // Intercepting the Show function on its calling thread before
            // we actually do it on the GUI thread. This maintains consistency,
            // because when we hide it, we actually go through BeginInvoke()
            if (InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(ShowMe), null);
                return;
            }

            // Setting the Owner keeps this window on the same monitor as the main window
            Owner = G.MainForm;

            if (G.bAppInitializing == false)       
            {
                // Place our window in the center of the parent window
                Point tl;
                tl = new Point();

                Point pl = G.MainForm.Location;

                // Integer centering on G.MainForm: a 600x400 G.MainForm at (0, 0) and a 340x160
                // box give X = 0 + 300 - 170 = 130 and Y = 0 + 200 - 80 = 120.
                tl.X = pl.X + (((G.MainForm.Size.Width) / 2) - (this.Size.Width / 2));
                tl.Y = G.MainForm.Location.Y + ((G.MainForm.Size.Height / 2) - (this.Size.Height / 2));

                // Move our window to compute position
                StartPosition = FormStartPosition.Manual;
                Location = tl;
            }
            else
            {
                // While the application is still initializing, center on the screen instead
                StartPosition = FormStartPosition.CenterScreen;
            }

            // Display the form
            base.Show();

            // Repaint the message text
            m_Label_Text.Refresh();
        }

        /// <summary>
        /// Clears m_bIsActive only on the UI thread, after any show queued earlier by the same
        /// caller has run, so ShowMe followed by HideMe from a worker leaves the box hidden.
        /// </summary>
        public void HideMe()
        {
            // Intercepting the Hide function on its calling thread before
            // we actually do it on the GUI thread
            if (InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(HideMe), null);
                return;
            }

            // Clear the is active flag, now since this is on the right thread
            m_bIsActive = false;

            // Hide the form
            Hide();
        }

        /// <summary>
        /// Returns immediately; each call starts its own worker, and each worker calls HideMe when
        /// its delay ends, even if the box was shown again in between.
        /// </summary>
        public void HideAfterDelay(int s32Msec)
        {
            // Must start a thread, because we don't want to lock out any caller
            lock (m_WaitLock)
            {
            m_s32Wait_Msec = s32Msec;

            Thread thread = new Thread(HideAfterDelay_WorkerThread);

            // The thread is started while holding G.Lock_ThreadCreation, so its start is
            // serialized with other code that takes the same lock.
            lock (G.Lock_ThreadCreation)
            {
                thread.Start();
            }

            // Wait only until the worker has read the delay
            Monitor.Wait(m_WaitLock);
            }
        }

        private void HideAfterDelay_WorkerThread()
        {
            // The deadline is the current DateTime.Now in ticks plus the delay scaled by
            // C.s64_100NS_Per_Millisecond; with a zero delay the deadline is already reached and
            // the loop is skipped.
            long s64_Wait_Ticks; // Exact number of ticks of wait

            // Wait having elapsed s32_Msec ...
            lock (m_WaitLock)
            {
                s64_Wait_Ticks = DateTime.Now.Ticks + (m_s32Wait_Msec * C.s64_100NS_Per_Millisecond);
                Monitor.Pulse(m_WaitLock);
            }
            // Polls every 50 ms instead of sleeping once, so the box hides within about 50 ms of
            // the deadline; a 2000 ms delay takes about 40 polls.
            while (DateTime.Now.Ticks < s64_Wait_Ticks)
            {
                Thread.Sleep(50);
            }

            // Then, after that total elapsed time has passed, close our window

            m_bIsActive = false;

            // Hide the form
            HideMe();
        }

        public void ProgressBar_Show()
        {
            // Must be on the correct thread
            if (InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(ProgressBar_Show), null);
                return;
            }

            // Shows only the bar; the form's own visibility is left as it is.
            m_ProgressBar.Show();
        }

        public void ProgressBar_Hide()
        {
            // Must be on the correct thread
            if (InvokeRequired)
            {
                // Activate delegate, to finesse the problem of calling a
                // user interface object from a non-user-interface thread ...
                this.BeginInvoke(new MethodInvoker(ProgressBar_Hide), null);
                return;
            }

            m_ProgressBar.Hide();
        }

        private delegate void Delegate_Int(int s32Value);

        private delegate void Delegate_Int_Int(int s32Min, int s32Max);

        public void ProgressBar_SetValue(int s32Value)
        {
            // Must be on the correct thread
            if (InvokeRequired)
            {
                // Activate delegate, to finesse the problem of calling a
                // user interface object from a non-user-interface thread ...
                Delegate_Int d = ProgressBar_SetValue;

                Object[] args = new Object[1];
                args[0] = s32Value;

                this.BeginInvoke(d, args);
                return;
            }

            // ProgressBar throws ArgumentOutOfRangeException for a value outside Minimum..Maximum,
            // so call ProgressBar_SetMinMax first; calls queued from one thread keep that order,
            // and the exception is raised on the UI thread, not to the caller.
            m_ProgressBar.Value = s32Value;
            // Show() here skips ShowMe, so it neither sets m_bIsActive nor recenters; if the flag
            // is false, VisibleChanged hides the box again at once.
            if (Visible == false)
                Show();
        }

        public void ProgressBar_SetMinMax(int s32Min, int s32Max)
        {
            // Must be on the correct thread
            if (InvokeRequired)
            {
                // Activate delegate, to finesse the problem of calling a
                // user interface object from a non-user-interface thread ...
                Delegate_Int_Int d = ProgressBar_SetMinMax;

                Object[] args = new Object[2];
                args[0] = s32Min;
                args[1] = s32Max;

                this.BeginInvoke(d, args);
                return;
            }

            // Minimum is set first; ProgressBar itself raises Maximum and Value to a larger
            // Minimum, so moving from 0..100 to 200..300 passes through 200..200 without an
            // exception.
            m_ProgressBar.Minimum = s32Min;
            m_ProgressBar.Maximum = s32Max;
        }

        [DllImport("User32", CallingConvention=CallingConvention.StdCall, ExactSpelling=true, EntryPoint="RemoveMenu")]
                private static extern int RemoveMenu(IntPtr hMenu, int nPosition,
                int wFlags);
        [DllImport("User32", CallingConvention=CallingConvention.StdCall, ExactSpelling=true, EntryPoint="GetSystemMenu")]
                private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
        [DllImport("User32", CallingConvention=CallingConvention.StdCall, ExactSpelling=true, EntryPoint="GetMenuItemCount")]
                private static extern int GetMenuItemCount(IntPtr hWnd);

        private void CModelessMsgBox_Load(object sender, EventArgs e)
        {
            // With bRevert false, GetSystemMenu returns the window's current system menu for
            // editing; Close is the last entry of the standard menu, so removing position cnt - 1
            // also disables the title-bar close button.
            IntPtr hMenu = GetSystemMenu(Handle, false);
            int cnt = GetMenuItemCount(hMenu);

            // Remove the X
            RemoveMenu(hMenu, cnt - 1, MF_BYPOSITION);
        }
    }
}
