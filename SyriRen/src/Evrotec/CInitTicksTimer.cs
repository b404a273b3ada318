/*
 * When constructed, only advances a shown splash screen with the timer message and the next
 * progress step.
 */
namespace SyriRen.Evrotec
{
  public class CInitTicksTimer
  {
    public CInitTicksTimer()
    {
      if( G.bWantSplashScreen )
      {
        G.EvrotecSplashScreen.ChangeProgressText( Evrotec.Properties.Resources.SplashScreenMsg_InitTimer );
        G.EvrotecSplashScreen.UpdateProgress( G.s32InitProgress++,
                                            18 );
      }
    }
  };
}
