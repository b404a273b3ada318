/*
 * Plays an alert sound from a resource stream chosen by a BuiltInAlertSoundId; when no stream is
 * found the player holds none and CanPlaySound stays false.
 */
using System.IO;
using Syriren.Core.Attributes;

namespace SyriRen.Evrotec.Alerts
{
	/// <summary>A sound shipped inside the program as an embedded .wav resource.</summary>
	public class BuiltInAlertSound : AlertSound
	{
		public BuiltInAlertSound(BuiltInAlertSoundId soundId) :
			base(soundId.ToString(), EnumAttributeHelper.GetDescription(soundId, SyriRen.Evrotec.Properties.Resources.ResourceManager))
		{
			Stream stream = ResourceLoader.Current.TryLoadLocalizedStreamResource(EnumAttributeHelper.GetResourceStreamName(soundId), false);
			if (stream != null)
			{
				Player.Stream = stream;
			}
		}

		public override bool CanPlaySound
		{
			get { return Player.Stream != null; }
		}

		protected override void PrepareToPlay()
		{
			base.PrepareToPlay();
			// Rewinds so that each play starts from the beginning of the stream.
			Player.Stream.Position = 0;
		}
	}
}
