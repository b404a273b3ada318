namespace SyriRen.Evrotec.Alerts
{
	/// <summary>The value of one extended alert parameter, kept as text in the settings file.</summary>
	public abstract class AlertTypeExtendedParameterValue
	{
		public abstract void SetValueFromString(string value);

		public abstract string GetValueAsString();

		public abstract T GetValue<T>();
	}
}
