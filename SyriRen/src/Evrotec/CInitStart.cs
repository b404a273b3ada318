/*
 * Opens startup when constructed. It sets the initializing flag, then prepares logging and the
 * event log. If a splash screen is wanted, it shows it at progress step 1. It logs whether
 * MainStartup reported an automatic restart.
 */
using System.Globalization;

namespace SyriRen.Evrotec
{
  public class CInitStart
  {
    public CInitStart()
    {
      G.bAppInitializing = true;
      G.InitializeSyriRenLogging();
      G.InitializeEventLog();
      if( G.bWantSplashScreen )
      {
        // The call below posts 1 and leaves 2 for the next step.
        G.s32InitProgress = 1;
        G.EvrotecSplashScreen.CreateAndShowSplashScreen();
        G.EvrotecSplashScreen.ChangeProgressText( Evrotec.Properties.Resources.CreateEventLog );
        G.EvrotecSplashScreen.UpdateProgress( G.s32InitProgress++,
                                            18 );
      }

      // The two flags are tested separately; only the exception case is logged with true.
      if( MainStartup.g_bAutoStartFromExitingInstance_NoException )
        G.MsgToEventLog( string.Format(CultureInfo.InvariantCulture, "System auto restart, no exception encountered"), false );
      if( MainStartup.g_bAutoStartFromExitingInstance_Exception )
        G.MsgToEventLog( string.Format(CultureInfo.InvariantCulture, "System auto restart, exception encountered"), true );
    }
  };
}
