/*
 * Names the extra settings an alert can take, each tagged with the class that holds its value, a
 * time-span value for both.
 */
namespace SyriRen.Evrotec.Alerts
{
    public enum AlertTypeExtendedParameterName
    {
        [AlertTypeExtendedParameterValueClass(typeof(AlertTypeTimeSpanParameterValue))]
        MinimumMotion,

        [AlertTypeExtendedParameterValueClass(typeof(AlertTypeTimeSpanParameterValue))]
        MaximumFrequency,
    }
}
