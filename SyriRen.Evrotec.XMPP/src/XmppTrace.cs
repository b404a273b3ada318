using System.Windows.Forms;
using Coversant.Trace;

namespace SyriRen.Evrotec.XMPP
{
    /// <summary>
    /// Controls debugging features for any Evrotec related to remote viewing.
    /// </summary>
    public class XmppTrace
    {
        #region Fields

        #region Protected Static Fields

        /// <summary>
        /// All of the XMPP trace output will be routed to this object.
        /// </summary>
        protected static WTraceDisplay s_traceDisplay;

        #endregion

        #endregion

        #region Properties

        #region Public Static Properties

        /// <summary>
        /// Indicates whether or not the trace display window has been opened.
        /// </summary>
        public static bool TraceWindowInitialized
        {
            get
            {
                return s_traceDisplay != null;
            }
        }

        #endregion

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Opens a window displaying the XMPP diagnostic logs.
        /// </summary>
        /// <param name="ownerWindow">The form that should own the log window.</param>
        public static void InitializeTraceWindow(Form ownerWindow)
        {
            if (s_traceDisplay == null)
            {
                // We only want to enable this functionality if specifically requested
                bool xmppTraceDisplayEnabled = Properties.Settings.Default.XmppTraceDisplayEnabled;
                if (xmppTraceDisplayEnabled &&
                    ownerWindow != null &&
                    ownerWindow.IsHandleCreated)
                {
                    ownerWindow.Invoke(new MethodInvoker(EnableXmppTraceDisplay));
                }
            }
        }

        /// <summary>
        /// Closes the window displaying the XMPP diagnostic logs.
        /// </summary>
        public static void UninitializeTraceWindow()
        {
            if (s_traceDisplay != null)
            {
                // Close the trace display window
                WTraceDisplay tmpTraceDisplay = s_traceDisplay;
                s_traceDisplay = null;

                if (tmpTraceDisplay.IsHandleCreated)
                {
                    tmpTraceDisplay.Close();
                    tmpTraceDisplay.Dispose();
                }
            }
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Enables the display of the trace window and ensures that trace classes
        /// that are run get enabled.
        /// </summary>
        private static void EnableXmppTraceDisplay()
        {
            s_traceDisplay = new WTraceDisplay();
            s_traceDisplay.Show();
            s_traceDisplay.FormClosed += TraceDisplay_FormClosed;
            s_traceDisplay.Listener.TraceableClassLoad += TraceDisplay_TraceableClassLoad;
            s_traceDisplay.Listener.TraceLevelSettings.SetGlobalLevel(TraceLevel.Debug);
            s_traceDisplay.Listener.TraceLevelSettings.SetLevel("Coversant.Caching.Cache", TraceLevel.Info);
        }

        /// <summary>
        /// Called when a new traceable class is loaded.
        /// </summary>
        static void TraceDisplay_TraceableClassLoad(System.Type t, TraceLevel defaultLevel)
        {
            // Let's make sure that we allow all trace levels
            if (s_traceDisplay != null)
            {
                TraceSetting ts = s_traceDisplay.Listener.TraceLevelSettings.GetSetting(t.FullName);
                ts.Level = TraceLevel.Debug;
            }
        }

        /// <summary>
        /// Removes the TraceDisplay instance if the form closes without UninitializeTraceWindow being called,
        /// allowing the TraceDisplay to get garbage collected.
        /// </summary>
        static void TraceDisplay_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            s_traceDisplay = null;
        } 

        #endregion 
    }
}
