using Syriren.Core.Attributes;

namespace SyriRen.Evrotec.Scheduler
{
	/// <summary>
	/// Who decides whether alerts are armed: the schedule, or the user by hand. Saved by name.
	/// </summary>
	public enum UserAssignedAlertsMode
	{
		Undefined,
		[Description("UserAssignedAlertsMode_UsingSchedule_Description", "Using Schedule")]
		UsingSchedule,
		[Description("UserAssignedAlertsMode_ManuallyArmed_Description", "Manually Armed")]
		ManuallyArmed,
		[Description("UserAssignedAlertsMode_ManuallyDisabled_Description", "Manually Disabled")]
		ManuallyDisabled,
	}
}
