/*
 * Holds one process-wide table of alert sounds keyed by id. The static constructor adds a
 * BuiltInAlertSound for each BuiltInAlertSoundId, and RestoreState adds or replaces
 * CustomAlertSound entries. SaveState writes a count line, then three lines per custom sound (Id,
 * DisplayName and SoundLocation), each as four colon-separated fields with the value last, and
 * ends with a "/" line. RestoreState reads the same lines in that order and takes param4 as the
 * value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

namespace SyriRen.Evrotec.Alerts
{
	/// <summary>
	/// Adds an indexer that takes BuiltInAlertSoundId and uses its ToString() name as the key; the
	/// string indexer only forwards to the base.
	/// </summary>
	public class AvailableAlertSoundDictionary : Dictionary<string, AlertSound>
	{
		public new AlertSound this[string key]
		{
			get
			{
				return base[key];
			}
			set
			{
				base[key] = value;
			}
		}

		public AlertSound this[BuiltInAlertSoundId key]
		{
			get
			{
				return base[key.ToString()];
			}
			set
			{
				base[key.ToString()] = value;
			}
		}
	}

	public class AlertSounds
	{
		private const string _customAlertSoundCount = "CustomAlertSoundCount";
		private const string _customAlertSound = "CustomAlertSound";

		private static AvailableAlertSoundDictionary m_availableAlertSounds;

		static AlertSounds()
		{
			m_availableAlertSounds = new AvailableAlertSoundDictionary();
			InititalizeBuiltInSounds();
		}

		private static void InititalizeBuiltInSounds()
		{
			foreach (string enumName in Enum.GetNames(typeof(BuiltInAlertSoundId)))
			{
				BuiltInAlertSoundId soundId = (BuiltInAlertSoundId)Enum.Parse(typeof(BuiltInAlertSoundId), enumName);
				BuiltInAlertSound sound = new BuiltInAlertSound(soundId);
				// Add throws on a duplicate Id, which here would fail the static constructor and
				// leave AlertSounds unusable with a TypeInitializationException.
				m_availableAlertSounds.Add(sound.Id, sound);
			}
		}

		public static AvailableAlertSoundDictionary AvailableAlertSounds
		{
			get
			{
				return m_availableAlertSounds;
			}
		}

		public static void RestoreState(StreamReader sr)
		{
			// Nothing is read unless CPers.CompareFileVersionToVersion(2, 0, 20) is zero or more;
			// otherwise the table is left as it is.
			if (CPers.CompareFileVersionToVersion(2, 0, 20) >= 0)
			{
				string param1, param2, param3, param4;
				int numCustomSounds = 0;
				if (CPers.GetParamsFromNextLine(sr, out param1, out param2, out param3, out param4))
				{
					// A missing count line leaves 0 custom sounds, a null param4 also gives 0, and
					// non-numeric text throws FormatException.
					numCustomSounds = Convert.ToInt32(param4, CultureInfo.InvariantCulture);
				}
				for (int i = 0; i < numCustomSounds; i++)
				{
					string id = null;
					string displayName = null;
					string soundLocation = null;
					if (CPers.GetParamsFromNextLine(sr, out param1, out param2, out param3, out param4))
					{
						id = param4;
					}
					if (CPers.GetParamsFromNextLine(sr, out param1, out param2, out param3, out param4))
					{
						displayName = param4;
					}
					if (CPers.GetParamsFromNextLine(sr, out param1, out param2, out param3, out param4))
					{
						soundLocation = param4;
					}
					if (!string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(displayName) && !string.IsNullOrEmpty(soundLocation))
					{
						// Assignment rather than Add, so a restored id replaces an existing entry,
						// built-in ones included; a triple with any null or empty part is skipped.
						m_availableAlertSounds[id] = new CustomAlertSound(id, displayName, soundLocation);
					}
				}
			}
		}

		public static void SaveState(StreamWriter sw)
		{
			string writeContents;
			Dictionary<string, CustomAlertSound> customSounds = new Dictionary<string, CustomAlertSound>();
			foreach (string soundId in m_availableAlertSounds.Keys)
			{
				AlertSound sound = m_availableAlertSounds[soundId];
				if (sound is CustomAlertSound)
				{
					customSounds[soundId] = sound as CustomAlertSound;
				}
			}
			// RestoreState uses only the fourth field, the custom-sound count, to size its loop.
			writeContents = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", PersObj.AlertSounds, 1, _customAlertSoundCount, customSounds.Count);
			sw.WriteLine(writeContents);
			// Numbers the triples 0, 1, 2 in the second field; reading relies on line order, not
			// on this index.
			int customSoundIndex = 0;
			foreach (string soundId in customSounds.Keys)
			{
				CustomAlertSound customSound = customSounds[soundId];
				writeContents = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					_customAlertSound, 
					customSoundIndex,
					"Id", 
					customSound.Id);
				sw.WriteLine(writeContents);
				writeContents = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					_customAlertSound, 
					customSoundIndex,
					"DisplayName", 
					customSound.DisplayName);
				sw.WriteLine(writeContents);
				writeContents = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
					_customAlertSound, 
					customSoundIndex, 
					"SoundLocation", 
					customSound.SoundLocation);
				sw.WriteLine(writeContents);
				customSoundIndex++;
			}
			sw.WriteLine("/");
		}
	}
}
