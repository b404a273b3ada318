using System;

namespace SyriRen.Evrotec.Alerts
{
	/// <summary>Names the AlertTypeExtendedParameterValue class that holds an extended parameter's value.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class AlertTypeExtendedParameterValueClassAttribute : Attribute
	{
		private readonly Type m_classType;

		public AlertTypeExtendedParameterValueClassAttribute(Type classType)
		{
			m_classType = classType;
		}

		public Type ClassTypeAttribute
		{
			get { return m_classType; }
		}
	}
}
