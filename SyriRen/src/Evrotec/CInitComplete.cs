/*
 * Performs the last startup stage when constructed. It sets up native locks and Winsock, registers
 * for window events and finalizes the main form. Success clears the initializing flag; failure
 * signals termination, disposes the tray icon and closes the form. The splash screen is then
 * completed and faded out.
 */
using SyriRen.Evrotec.Interop;
using System.Globalization;

namespace SyriRen.Evrotec
{
  public class CInitComplete
  {
    public CInitComplete()
    {
      // Native locks are set up first, before the Winsock call below.
      CCamMaint.CamMaintenanceLocksInit();

      // A Winsock failure is only logged, and startup carries on.
      if( ! CCamMaint.WinSockInit() )
        G.MsgToEventLog( string.Format(CultureInfo.InvariantCulture, "WinSockInit failed" ), true );
      G.WindowMgr.RegisterForEventNotifications();


      if( G.MainForm.FinalizeInitialization() )
      {
        G.bAppInitializing = false;
      }
      else
      {
        G.EvrotecTerminatingEvent.Set();
        if( G.SystemTray != null )
          G.SystemTray.Dispose();
        G.MainForm.Close();
      }

      // Runs after either outcome above, so the splash also closes on the failure path.
      if( G.bWantSplashScreen )
      {
        G.EvrotecSplashScreen.ChangeProgressText( Evrotec.Properties.Resources.SplashScreenMsg_InitDone );
        // The current progress value is posted and then incremented; 18 is passed at every splash
        // step in these files.
        G.EvrotecSplashScreen.UpdateProgress( G.s32InitProgress++,
                                            18 );
        G.bWantSplashScreen = false;
        G.EvrotecSplashScreen.CloseFadeOut(2000);
      }

      if (G.bFirmwareUpdateTortureTest)
      {
            G.futt = new SyriRen.Evrotec.FirmwareUpdateTortureTest();
      }
    }
  }
}
