using System.Threading;
using System.Windows.Forms;

namespace SyriRen.Evrotec
{
    //
    // Wrapper around the splash screen, as it is shown/closed/updated on a separate 
    // thread, so all calls to the splash screen need to be proxied.
    //
    public class SplashScreenProxy
    {
        private SplashScreen m_splashScreen;
        private ManualResetEvent m_createdEvent;
        System.Threading.Timer m_closeAfterTimeoutTimer;

        //
        // Constructor for the proxy.  Should only be called from the *main* thread...
        //
        public SplashScreenProxy()
        {

        }

        //
        // This creates and shows the splash screen in a new thread.  Should only be
        // called from the *main* thread.  Sets up the event that signals creation,
        // creates a new thread to show the splash screen in, starts that thread and
        // waits until the splash screen exists.  The thread calls 
        // CreateAndShowSplashScreen_NewThread().
        //
        public void CreateAndShowSplashScreen()
        {
            if (m_splashScreen == null)
            {
                // setup the event that is needed to be triggered before making processing
                m_createdEvent = new ManualResetEvent(false);

                // setup and fire up the new thread where the splash screen will be created
                Thread splashScreenThread = new Thread(
                    new ThreadStart(CreateAndShowSplashScreen_NewThread));

                splashScreenThread.Name = "Splash Screen Thread";

                lock (G.Lock_ThreadCreation)
                {
                    splashScreenThread.Start();
                }

                m_createdEvent.WaitOne(); // Wait until the splash screen has notified us.

                m_createdEvent.Close(); // These can be expensive and we are done with it.
                m_createdEvent = null;
            }
        }

        //
        // This creates a new splash screen, showing it and running it to allow it to 
        // process messages.  Should *only* be called on a *new* thread.
        //
        private void CreateAndShowSplashScreen_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();
            
            // create the splash screen
            m_splashScreen = new SplashScreen();

            // make sure the GUI shows up before we return
            m_createdEvent.Set();

            // start a standard Win32 message loop that drives the GUI interface 
            Application.Run(m_splashScreen);
        }

        // change the text in the progress area
        public void ChangeProgressText(string text)
        {
            if (m_splashScreen != null)
            {
                m_splashScreen.ChangeProgressText_ThreadSafe_Async(text);
            }
        }

        // set the progress value of the progress bar.
        public void UpdateProgress(int progress, int totalProgress)
        {
            if (m_splashScreen != null)
            {
                m_splashScreen.UpdateProgress_ThreadSafe_Async(progress, totalProgress);
            }
        }

        // Call Activate() on the splashscreen to give it focus.
        // Can't call this on a non UI thread, so proxy it.
        public void Activate()
        {
            if (m_splashScreen != null)
            {
                m_splashScreen.Activate_ThreadSafe_Async();
            }
        }

        public void SetTopMost(bool isTopMost)
        {
            if ( null != m_splashScreen )
            {
                m_splashScreen.SetTopMost_ThreadSafe_Sync(isTopMost);
            }
        }

        //
        // close the splash screen.  Calls Close() on the GUI thread.
        //
        public void Close()
        {
            if (m_splashScreen != null)
            {
                m_splashScreen.Close_ThreadSafe_Async();
                m_splashScreen = null;
            }
        }

        public void CloseFadeOut(int timeoutMilliseconds)
        {
            if (m_splashScreen != null)
            {
                // fade out after specified amount of time
                m_closeAfterTimeoutTimer = new System.Threading.Timer(CloseAfterTimeoutCallback,
                                                     null, timeoutMilliseconds, Timeout.Infinite);
            }
        }

        private void CloseAfterTimeoutCallback(object obj)
        {
            SyriRenCultureManager.SetThreadCulture();

            if (m_closeAfterTimeoutTimer != null)
            {
                m_closeAfterTimeoutTimer.Dispose();
                m_closeAfterTimeoutTimer = null;
            }

            Close();
        }
    }
}
