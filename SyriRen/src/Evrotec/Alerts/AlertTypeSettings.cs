using System;
using System.Collections.Generic;

namespace SyriRen.Evrotec.Alerts
{
	/// <summary>
	/// What one alert type does when it fires: show a notification window (with its background), play a
	/// sound, run an application; plus the type's extra parameters (such as minimum motion and maximum
	/// frequency) and when it last fired.
	/// </summary>
	public class AlertTypeSettings
	{
		private Dictionary<AlertTypeExtendedParameterName, AlertTypeExtendedParameterValue> m_extendedParameters =
			new Dictionary<AlertTypeExtendedParameterName, AlertTypeExtendedParameterValue>();

		public AlertTypeSettings() : this(true, true, false)
		{
		}

		public AlertTypeSettings(bool enableNotificationAlert, bool enableSoundAlert, bool enableRunAppAlert)
		{
			EnableNotificationAlert = enableNotificationAlert;
			EnableSoundAlert = enableSoundAlert;
			EnableRunAppAlert = enableRunAppAlert;
			NotificationBackground = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.EvrotecGeneral];
			ApplicationPath = string.Empty;
			ApplicationArguments = string.Empty;
		}

		public bool EnableNotificationAlert { get; set; }
		public bool EnableSoundAlert { get; set; }
		public bool EnableRunAppAlert { get; set; }
		public AlertSound Sound { get; set; }
		public NotificationWindowBackground NotificationBackground { get; set; }
		public string ApplicationPath { get; set; }
		public string ApplicationArguments { get; set; }
		public DateTime LastAlertTime { get; set; }

		public Dictionary<AlertTypeExtendedParameterName, AlertTypeExtendedParameterValue> ExtendedParameters
		{
			get { return m_extendedParameters; }
		}

		public bool HasExtendedParameters
		{
			get { return m_extendedParameters.Count > 0; }
		}

		/// <summary>The parameter's value, or <paramref name="defaultValue"/> when the parameter is not set.</summary>
		public T GetExtendedParameterValue<T>(AlertTypeExtendedParameterName name, T defaultValue)
		{
			AlertTypeExtendedParameterValue value;
			if (m_extendedParameters.TryGetValue(name, out value) && value != null)
			{
				return value.GetValue<T>();
			}
			return defaultValue;
		}

		/// <summary>A copy whose extended parameters are copies too, so changing one leaves the other alone.</summary>
		public AlertTypeSettings Clone()
		{
			AlertTypeSettings copy = (AlertTypeSettings)MemberwiseClone();
			copy.m_extendedParameters = new Dictionary<AlertTypeExtendedParameterName, AlertTypeExtendedParameterValue>();
			foreach (KeyValuePair<AlertTypeExtendedParameterName, AlertTypeExtendedParameterValue> pair in m_extendedParameters)
			{
				copy.m_extendedParameters[pair.Key] = pair.Value == null ? null :
					AlertTypeAttributeHelpers.CreateAlertTypeExtendedParameterValueClass(pair.Key, pair.Value.GetValueAsString());
			}
			return copy;
		}
	}
}
