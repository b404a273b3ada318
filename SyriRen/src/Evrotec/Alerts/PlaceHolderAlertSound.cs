/*
 * An alert sound that keeps an id and a display name but never makes a sound.
 */
namespace SyriRen.Evrotec.Alerts
{
    public class PlaceHolderAlertSound : AlertSound
    {
        #region member Methods

        public PlaceHolderAlertSound(string soundId, string soundDisplayName) :
            base(soundId, soundDisplayName)
        {
        }

        #endregion Members Methods

        #region Properties

        /// <summary>
        /// Always false, so callers that check this property first can skip playing.
        /// </summary>
        public override bool CanPlaySound
        {
            get
            {
                return false;
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Both play methods return at once and do nothing.
        /// </summary>
        public override void PlaySync()
        {
            
        }

        public override void PlayAsync()
        {
        }

        #endregion Public Methods
    }
}
