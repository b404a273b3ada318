/*
 * Plays a sound file from a path on disk; CanPlaySound checks that the file exists each time it is
 * read, so a moved or deleted file makes it false.
 */
using System.IO;

namespace SyriRen.Evrotec.Alerts
{
	/// <summary>A sound file the user picked on disk.</summary>
	public class CustomAlertSound : AlertSound
	{
		public CustomAlertSound(string soundId, string soundDisplayName, string soundLocation) :
			base(soundId, soundDisplayName)
		{
			Player.SoundLocation = soundLocation;
		}

		public string SoundLocation
		{
			get { return Player.SoundLocation; }
		}

		public override bool CanPlaySound
		{
			get { return File.Exists(Player.SoundLocation); }
		}
	}
}
